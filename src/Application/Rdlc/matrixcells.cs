using System;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps the MatrixCells element of a matrix row. Set the parent (normally the node loaded by
    /// matrixrow) and the namespace manager, then call load. obj_matrixcellsnode stays null until
    /// then, and ifexists reports that.
    /// </summary>
    public class matrixcells : IDisposable
    {
        XmlNode obj_parent;
        XmlNode obj_matrixcellsnode;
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
                if (obj_matrixcellsnode != null)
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

        public matrixcells()
        {

        }

        public void load()
        {
            xmlutil.appendnode(obj_ns, obj_parent, "<MatrixCells/>", "MatrixCells", true, out obj_matrixcellsnode);
        }

        /// <summary>
        /// Every read creates and loads a new matrixcell under this node. Errors are logged, not
        /// thrown, so the returned wrapper may have ifexists false.
        /// </summary>
        public matrixcell getmatrixcell
        {
            get
            {                
                matrixcell obj_matrixcell=new matrixcell();
                try
                {
                    obj_matrixcell.setparent = obj_matrixcellsnode;
                    obj_matrixcell.xmlnamespace = obj_ns;
                    obj_matrixcell.load();
                }
                catch (Exception ex)
                {
                    errorlogger.logerror(ex);
                }
                return obj_matrixcell;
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
                    obj_matrixcellsnode = null;
                    // Clearing these references does not remove the MatrixCells element from the
                    // document.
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

        ~matrixcells()
        {
            Dispose(false);
        }
        #endregion
    }
}
