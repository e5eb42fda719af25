/*
 * Wraps the Corner element under a given parent and gives access to the report items inside it.
 * load must run after setparent and xmlnamespace, because it passes both to xmlutil.appendnode and
 * keeps the returned node in obj_cornernode. getreportitems uses that node as the parent for a
 * fresh reportitems wrapper.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class corner : IDisposable
    {
        #region Class level Declarations..
        XmlNode obj_parent = null;
        XmlNode obj_cornernode = null;
        private bool IsDisposed = false;
        XmlNamespaceManager obj_ns = null;
        #endregion

        #region constructor...
        public corner()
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
            xmlutil.appendnode(obj_ns, obj_parent, "<Corner/>", "Corner", true, out obj_cornernode);
        }
        #endregion

        #region Public Properties..

        /// <summary>
        /// Each read builds and loads a new reportitems over obj_cornernode. Exceptions are logged
        /// and the wrapper is still returned; the caller owns it and disposes it.
        /// </summary>
        public reportitems getreportitems
        {
            get
            {
                reportitems obj_sample = new reportitems();
                try
                {
                    obj_sample.setparent = obj_cornernode;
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
        /// Clears the references only when called from Dispose(); the finalizer passes false, so
        /// nothing changes on that path.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_cornernode = null;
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

        ~corner()
        {
            Dispose(false);
        }
        #endregion
    }
}
