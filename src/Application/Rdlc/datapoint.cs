/*
 * Wraps one DataPoint element and gives access to its three parts: data values, marker and data
 * label. After setparent and xmlnamespace, load keeps the node from xmlutil.appendnode in
 * obj_dpnode. Each part getter builds a new wrapper parented on that node, sets the namespace and
 * loads it. Reading a part before load therefore parents it on null.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class datapoint : IDisposable
    {
        #region Class level Declarations..
        XmlNode obj_parent = null;
        XmlNode obj_dpnode = null;
        private bool IsDisposed = false;
        XmlNamespaceManager obj_ns = null;
        #endregion

        #region constructor...
        public datapoint()
        {
        }
        #endregion

        #region PublicProperties..
        public XmlNode setparent
        {
            set
            {
                obj_parent = value;
            }
        }
        public XmlNamespaceManager xmlnamespace
        {
            set
            {
                obj_ns = value;
            }
        }
        #endregion

        #region Public Functions..
        public void load()
        {
            xmlutil.appendnode(obj_ns, obj_parent, "<DataPoint/>", "DataPoint", true, out obj_dpnode);
        }
        #endregion

        #region Public Properties..
        /// <summary>
        /// Checks obj_parent rather than obj_dpnode, so it turns true as soon as a parent is set.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_parent != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Returns a new datavalues on each read. Exceptions during setup are logged and the
        /// wrapper is returned regardless. The same holds for getmarker and getdatalabel below, and
        /// the caller owns whatever is returned.
        /// </summary>
        public datavalues getdatavalues
        {
            get
            {
                datavalues obj_sample = new datavalues();
                try
                {
                    obj_sample.setparent = obj_dpnode;
                    obj_sample.xmlnamespace = obj_ns;
                    obj_sample.load();
                }
                catch (Exception exp)
                {
                    errorlogger.logerror(exp);
                }
                return obj_sample;
            }
        }
        public marker getmarker
        {
            get
            {
                marker obj_sample = new marker();
                try
                {
                    obj_sample.setparent = obj_dpnode;
                    obj_sample.xmlnamespace = obj_ns;
                    obj_sample.load();
                }
                catch (Exception exp)
                {
                    errorlogger.logerror(exp);
                }
                return obj_sample;
            }
        }
        /// <summary>
        /// The returned datalabel guards its reads and writes on this node being non-null. A
        /// datapoint used before load therefore yields a label whose getters return an empty string
        /// and false, and whose setters do nothing.
        /// </summary>
        public datalabel getdatalabel
        {
            get
            {
                datalabel obj_sample = new datalabel();
                try
                {
                    obj_sample.setparent = obj_dpnode;
                    obj_sample.xmlnamespace = obj_ns;
                    obj_sample.load();
                }
                catch (Exception exp)
                {
                    errorlogger.logerror(exp);
                }
                return obj_sample;
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// References are cleared only on the explicit Dispose path; the finalizer passes false and
        /// leaves them set.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_dpnode = null;
                    obj_parent = null;
                    obj_ns = null;
                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~datapoint()
        {
            Dispose(false);
        }
        #endregion
    }
}
