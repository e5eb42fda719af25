using System;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps one MatrixCell element inside MatrixCells. It needs setparent and xmlnamespace before
    /// load, and its node is null until load has run.
    /// </summary>
    public class matrixcell : IDisposable
    {
        XmlNode obj_parent;
        XmlNode obj_matrixcellnode;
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
                if (obj_matrixcellnode != null)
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

        public matrixcell()
        {

        }

        public void load()
        {
            xmlutil.appendnode(obj_ns, obj_parent, "<MatrixCell/>", "MatrixCell", true, out obj_matrixcellnode);
        }

        /// <summary>
        /// A new reportitems wrapper is built on each read, parented to this cell's node and
        /// loaded. If load throws, the error is logged and the wrapper is returned anyway.
        /// </summary>
        public reportitems getreportitems
        {
            get
            {
                reportitems obj_reportitem = new reportitems();
                try
                {
                    obj_reportitem.setparent = obj_matrixcellnode;
                    obj_reportitem.xmlnamespace = obj_ns;
                    obj_reportitem.load();
                }
                catch (Exception ex)
                {
                    errorlogger.logerror(ex);
                }
                return obj_reportitem;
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
                    obj_matrixcellnode = null;
                    // Only the wrapper's references are cleared. The MatrixCell element remains
                    // part of the report.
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

        ~matrixcell()
        {
            Dispose(false);
        }
        #endregion
    }
}
