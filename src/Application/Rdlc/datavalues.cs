/*
 * Wraps the DataValues element under a data-point node and leads on to a single data value. After
 * setparent and xmlnamespace, load passes the parent and the DataValues markup to
 * xmlutil.appendnode and keeps the returned node in obj_dvsnode. getdatavalue parents a new
 * datavalue on that node and loads it.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class datavalues : IDisposable
    {
        #region Class level Declarations..
        XmlNode obj_parent = null;
        XmlNode obj_dvsnode = null;
        private bool IsDisposed = false;
        XmlNamespaceManager obj_ns = null;
        #endregion

        #region constructor...
        public datavalues()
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
            xmlutil.appendnode(obj_ns, obj_parent, "<DataValues/>", "DataValues", true, out obj_dvsnode);
        }
        #endregion

        #region Public Properties..
        /// <summary>
        /// Checks obj_parent rather than obj_dvsnode, so it reports true after setparent even
        /// before load.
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
        /// Each read builds and loads a new datavalue over obj_dvsnode. An exception during setup
        /// is logged and the wrapper is still returned; the caller owns it.
        /// </summary>
        public datavalue getdatavalue
        {
            get
            {
                datavalue obj_sample = new datavalue();
                try
                {
                    obj_sample.setparent = obj_dvsnode;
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
        /// changes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_dvsnode = null;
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

        ~datavalues()
        {
            Dispose(false);
        }
        #endregion
    }
}
