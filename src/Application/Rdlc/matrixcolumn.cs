/*
 * Wraps a single MatrixColumn element and exposes its Width child value as raw text. The caller
 * sets the parent and namespace manager, then load stores the node from xmlutil.appendnode in
 * obj_matrixcolnode. matrixcolumns.getmatrixcolumn builds and loads instances of this class under
 * a MatrixColumns element.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class matrixcolumn : IDisposable
    {
        private XmlNode obj_parent;
        /// <summary>
        /// The wrapped MatrixColumn node; set by load, cleared by Dispose(true).
        /// </summary>
        private XmlNode obj_matrixcolnode;
        private XmlNamespaceManager obj_ns;
        #region for disposing

        bool IsDisposed = false;

        #endregion
        public matrixcolumn() { }

        #region properties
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
                // Needed before load, which passes it straight into xmlutil.appendnode.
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
                // True only while load has left a node here.
                if (this.obj_matrixcolnode != null)
                {
                    return true;
                }
                return false;
            }
        }


        public void load()
        {

            // The returned node overwrites any earlier obj_matrixcolnode.
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<MatrixColumn/>", "MatrixColumn", true, out this.obj_matrixcolnode);

        }



        public string width
        {
            // Raw text of the Width child, such as whatever size string the XML holds; no parsing
            // or validation.
            get { return this.getvalue("Width"); }

            set { this.setvalue("Width", value); }
        }

        #endregion

        #region methods


        /// <summary>
        /// Returns the value for single element by name.
        /// </summary>
        /// <param name="str_name">Name of node</param>
        /// <returns>Requested node value</returns>
        private string getvalue(string str_name)
        {
            string s = "";
            // No ifexists guard, so before load a null node is passed to xmlutil.
            xmlutil.getvalue(this.obj_ns, this.obj_matrixcolnode, str_name, out s);
            return s;
        }

        /// <summary>
        /// Saves the specified node to memory.
        /// </summary>
        /// <param name="str_name">Name of the node.</param>
        /// <param name="str_value">The value.</param>
        private void setvalue(string str_name, string str_value)
        {
            // Writes are not guarded either; a write before load also passes a null node.
            xmlutil.setvalue(this.obj_ns, this.obj_matrixcolnode, str_name, str_value);
        }



        #endregion

        #region Destructor


        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                // The fields are cleared only when Dispose() is called explicitly.
                if (disposedStatus)
                {
                    this.obj_matrixcolnode = null;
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

        ~matrixcolumn()
        {
            Dispose(false);
        }


        #endregion
    }
}
