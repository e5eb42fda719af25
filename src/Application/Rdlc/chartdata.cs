/*
 * Wraps the ChartData element under a chart node and leads on to its chart-series part. After
 * setparent and xmlnamespace, load passes the parent and the ChartData markup to
 * xmlutil.appendnode and keeps the returned node in obj_cdnode. getchartseries then parents a new
 * chartseries on that node, so reading it before load parents the series on null.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class chartdata : IDisposable
    {
        #region Class level Declarations..
        XmlNode obj_parent = null;
        XmlNode obj_cdnode = null;
        private bool IsDisposed = false;
        XmlNamespaceManager obj_ns = null;
        #endregion

        #region constructor...
        public chartdata()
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
            xmlutil.appendnode(obj_ns, obj_parent, "<ChartData/>", "ChartData", true, out obj_cdnode);
        }
        #endregion

        #region Public Properties..
        /// <summary>
        /// Checks obj_parent rather than obj_cdnode, so it is true as soon as a parent is set, even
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
        /// Builds and loads a new chartseries over obj_cdnode on each read. Setup exceptions are
        /// logged and the wrapper is returned anyway; the caller owns it.
        /// </summary>
        public chartseries getchartseries
        {
            get
            {
                chartseries obj_sample = new chartseries();
                try
                {
                    obj_sample.setparent = obj_cdnode;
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
        /// References are cleared and IsDisposed set only when this is called from Dispose(); the
        /// finalizer passes false and does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_cdnode = null;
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

        ~chartdata()
        {
            Dispose(false);
        }
        #endregion
    }
}
