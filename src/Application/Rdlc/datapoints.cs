/*
 * Wraps the DataPoints element under a chart-series node and leads on to a single data point.
 * After setparent and xmlnamespace, load passes the parent and the DataPoints markup to
 * xmlutil.appendnode and keeps the returned node in obj_dpsnode. getdatapoint parents a new
 * datapoint on that node and loads it.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class DataPoints : IDisposable
    {
        #region Class level Declarations..
        XmlNode obj_parent = null;
        XmlNode obj_dpsnode = null;
        private bool IsDisposed = false;
        XmlNamespaceManager obj_ns = null;
        #endregion

        #region constructor...
        public DataPoints()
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
            xmlutil.appendnode(obj_ns, obj_parent, "<DataPoints/>", "DataPoints", true, out obj_dpsnode);
        }
        #endregion

        #region Public Properties..
        /// <summary>
        /// Checks obj_parent rather than obj_dpsnode, so it is true after setparent even if load
        /// has not run.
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
        /// Each read creates, parents and loads a new datapoint over obj_dpsnode. A setup exception
        /// is logged and the wrapper is returned anyway; the caller owns it.
        /// </summary>
        public datapoint getdatapoint
        {
            get
            {
                datapoint obj_sample = new datapoint();
                try
                {
                    obj_sample.setparent = obj_dpsnode;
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
        /// Only a call from Dispose() clears the references and sets IsDisposed; the finalizer
        /// passes false and changes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_dpsnode = null;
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

        ~DataPoints()
        {
            Dispose(false);
        }
        #endregion
    }
}
