using System;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps the PlotArea element. Its node is null until load runs against a parent set through
    /// setparent, with xmlnamespace also set.
    /// </summary>
    public class plotarea : IDisposable
    {
        XmlNode obj_parent;
        XmlNode obj_plotareanode;
        XmlNamespaceManager obj_ns;

        #region "properties"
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
        public bool ifexists
        {
            get
            {
                if (obj_plotareanode != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        #endregion

        public plotarea()
        {

        }

        public void load()
        {
            xmlutil.appendnode(obj_ns, obj_parent, "<PlotArea/>", "PlotArea", true, out obj_plotareanode);
        }

        /// <summary>
        /// A new style wrapper is created and loaded under PlotArea on each read. Exceptions are
        /// logged, so a wrapper with no node can come back.
        /// </summary>
        public style getstyle
        {
            get
            {
                style obj_style = new style();
                try
                {
                    obj_style.setparent = obj_plotareanode;
                    obj_style.xmlnamespace = obj_ns;
                    obj_style.load();
                }
                catch (Exception ex)
                {
                    errorlogger.logerror(ex);
                }

                return obj_style;
            }

        }

        #region "Dispose"
        bool IsDisposed;
        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposedStatus)
        {
            // Check to see if Dispose has already been called.
            if (!this.IsDisposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposedStatus)
                {
                    // Dispose managed resources.
                    obj_plotareanode = null;
                    // The PlotArea element is left in the document; only this wrapper's references
                    // go.
                    obj_parent = null;
                    obj_ns = null;
                    IsDisposed = true;
                }
            }
        }

        // This Dispose method is needed to implement the IDisposable
        // interface.
        public void Dispose()
        {

            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        ~plotarea()
        {
            Dispose(false);
        }
        #endregion

        
    }
}
