/*
 * Wraps a GroupExpressions element and exposes only its GroupExpression child value. The caller
 * sets the parent and namespace manager, then load asks xmlutil.appendnode for the node and stores
 * it in obj_grpngxprns. grouping.getgrpngexprsns creates and loads instances of this class under a
 * Grouping element.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class groupingexprns : IDisposable
    {
        private XmlNode obj_parent;

        /// <summary>
        /// The wrapped element; set by load, cleared by Dispose(true).
        /// </summary>
        private XmlNode obj_grpngxprns;

        private XmlNamespaceManager obj_ns;

        #region for disposing

        bool IsDisposed = false;

        #endregion
        public groupingexprns() { }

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
                this.obj_ns = value;
            }
        }

        public string GroupExpression
        {
            // Each get or set goes straight to the GroupExpression child of obj_grpngxprns through
            // getvalue or setvalue.
            get { return this.getvalue("GroupExpression"); }

            set { this.setvalue("GroupExpression", value); }
        }

        public void load()
        {

            // Uses the same element name as groupexpressions.load; any node returned here
            // overwrites the stored one.
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<GroupExpressions/>", "GroupExpressions", true, out this.obj_grpngxprns);

        }
        /// <summary>
        /// Indicates if the node exists.
        /// </summary>
        public bool ifexists
        {
            get
            {
                // True only after load has stored a node and before Dispose(true) clears it.
                if (this.obj_grpngxprns != null)
                {
                    return true;
                }
                return false;
            }
        }


        #endregion

        #region reused

        /// <summary>
        /// Returns the value for single element by name.
        /// </summary>
        /// <param name="str_name">Name of node</param>
        /// <returns>Requested node value</returns>
        private string getvalue(string str_name)
        {
            string s = "";
            
            // No ifexists check, so before load this passes a null node to xmlutil.getvalue.
            xmlutil.getvalue(this.obj_ns, this.obj_grpngxprns, str_name, out s);
            
            return s;
        }

        /// <summary>
        /// Saves the specified node to memory.
        /// </summary>
        /// <param name="str_name">Name of the node.</param>
        /// <param name="str_value">The value.</param>
        private void setvalue(string str_name, string str_value)
        {

            // Writes are unguarded as well, so a write before load reaches xmlutil with a null
            // node.
            xmlutil.setvalue(this.obj_ns, this.obj_grpngxprns, str_name, str_value);

        }



        #endregion



        #region Destructor


        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                // Runs the clearing only when called from Dispose(), not from the finalizer.
                if (disposedStatus)
                {
                    this.obj_grpngxprns = null;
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

        ~groupingexprns()
        {
            Dispose(false);
        }


        #endregion
    }
}
