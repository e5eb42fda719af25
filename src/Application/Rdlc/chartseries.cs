/*
 * Wraps the ChartSeries element under a chart-data node and leads on to its data points. After
 * setparent and xmlnamespace, load passes the parent and the ChartSeries markup to
 * xmlutil.appendnode and keeps the returned node in obj_csnode. getdatapoints then parents a new
 * DataPoints wrapper on that node, so it needs load to have run first.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class chartseries : IDisposable
    {
        #region Class level Declarations..
        XmlNode obj_parent = null;
        XmlNode obj_csnode = null;
        private bool IsDisposed = false;
        XmlNamespaceManager obj_ns = null;
        #endregion

        #region constructor...
        public chartseries()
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
            xmlutil.appendnode(obj_ns, obj_parent, "<ChartSeries/>", "ChartSeries", true, out obj_csnode);
        }
        #endregion

        #region Public Properties..
        /// <summary>
        /// Checks obj_parent rather than obj_csnode, so it reports true once a parent is set, even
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
        /// Builds and loads a new DataPoints over obj_csnode on each read. An exception during
        /// setup is logged and the wrapper is still returned for the caller to own and dispose.
        /// </summary>
        public DataPoints getdatapoints
        {
            get
            {
                DataPoints obj_sample = new DataPoints();
                try
                {
                    obj_sample.setparent = obj_csnode;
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
        /// Only the explicit Dispose path clears the references and marks the object disposed; the
        /// finalizer passes false and leaves the fields untouched.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_csnode = null;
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

        ~chartseries()
        {
            Dispose(false);
        }
        #endregion
    }
}
