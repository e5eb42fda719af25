/*
 * Wraps a MatrixColumns element and hands out matrixcolumn wrappers nested in it. A caller sets
 * the parent and namespace manager, then load stores the node from xmlutil.appendnode in
 * obj_matrixcolsnode. matrix.getmatrixcolumns builds and loads instances of this class under a
 * Matrix node.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class matrixcolumns : IDisposable
    {
        private XmlNode obj_parent;
        /// <summary>
        /// The wrapped MatrixColumns node; null until load and again after Dispose(true).
        /// </summary>
        private XmlNode obj_matrixcolsnode;
        private XmlNamespaceManager obj_ns;
        #region for disposing

        bool IsDisposed = false;

        #endregion

        public matrixcolumns() { }

        #region Properties


        public XmlNode setparent
        {
            set
            {
                this.obj_parent = value;
            }
        }


        public XmlNamespaceManager xmlnamespace
        {
            set
            {
                this.obj_ns = value;
            }
        }


        /// <summary>
        /// Indicates if the node exists.
        /// </summary>
        public bool ifexists
        {
            get
            {
                // Reports only whether load stored a node.
                if (this.obj_matrixcolsnode != null)
                {
                    return true;
                }
                return false;
            }
        }

        #endregion
        

        #region methods

        public void load()
        {

            // The namespace manager must be set first; the returned node replaces any earlier one.
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<MatrixColumns/>", "MatrixColumns", true, out this.obj_matrixcolsnode);

        }



        /// <summary>
        /// Adds node Column In List.
        /// </summary>
        public matrixcolumn getmatrixcolumn
        {
            get
            {
                // Each read makes and loads a new matrixcolumn under obj_matrixcolsnode.
                matrixcolumn obj = new matrixcolumn();
                try
                {                    
                    obj.setparent = this.obj_matrixcolsnode;
                    obj.xmlnamespace = this.obj_ns;
                    obj.load();
                }
                catch (Exception ex)
                {
                    // The error is logged and the wrapper is still returned, so callers should
                    // check its ifexists.
                    errorlogger.logerror(ex);
                }
                return obj;
            }
        }

        #endregion



        #region Destructor


        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                // Only the explicit Dispose path clears the references.
                if (disposedStatus)
                {
                    this.obj_matrixcolsnode = null;
                    this.obj_parent = null;
                    this.obj_ns = null;
                    IsDisposed = true;
                }

            }
        }



        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~matrixcolumns()
        {
            Dispose(false);
        }


        #endregion
    }
}
