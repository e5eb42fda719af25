/*
 * Wraps a MatrixRows element and hands out matrixrow wrappers nested in it. A caller sets the
 * parent and namespace manager, then load stores the node from xmlutil.appendnode in
 * obj_matrixrowsnode. matrix.addmatrixrows creates and loads instances of this class under a
 * Matrix node.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class matrixrows : IDisposable
    {
        private XmlNode obj_parent;
        /// <summary>
        /// The wrapped MatrixRows node; set by load, cleared by Dispose(true).
        /// </summary>
        private XmlNode obj_matrixrowsnode;
        private XmlNamespaceManager obj_ns;
        #region for disposing

        bool IsDisposed = false;

        #endregion


        public matrixrows() { }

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
                // True only while load has stored a node.
                if (this.obj_matrixrowsnode != null)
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

            // Needs the namespace manager already set; the returned node replaces any earlier one.
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<MatrixRows/>", "MatrixRows", true, out this.obj_matrixrowsnode);

        }

        /// <summary>
        /// Adds node Matrix Row In List.
        /// </summary>
        public matrixrow getmatrixrow
        {
            get
            {
                // A new matrixrow is built and loaded on every read, parented on
                // obj_matrixrowsnode.
                matrixrow obj = new matrixrow();

                try
                {
                    obj.setparent = this.obj_matrixrowsnode;
                    obj.xmlnamespace = this.obj_ns;
                    obj.load();
                }
                catch (Exception ex)
                {
                    // Logged and swallowed, so the returned row may not have a node; check its
                    // ifexists.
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
                // The fields are cleared only on the explicit path; the finalizer leaves them as
                // they are.
                if (disposedStatus)
                {
                    this.obj_matrixrowsnode = null;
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

        ~matrixrows()
        {
            Dispose(false);
        }


        #endregion
    }
}
