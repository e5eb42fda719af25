/*
 * Wraps a GroupExpressions element, reading and writing its GroupExpression child value and
 * building a cate_grouping wrapper inside it. Usage follows the usual order: set the parent and
 * the namespace manager, call load so xmlutil.appendnode supplies obj_grpngexprns, then use the
 * properties. The groupingexprns class in this namespace targets the same element name but offers
 * no child accessor. Disposal only releases the held references.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class groupexpressions : IDisposable
    {
        private XmlNode obj_parent;
        /// <summary>
        /// Null until load assigns it through the out argument, and null again after Dispose(true).
        /// </summary>
        private XmlNode obj_grpngexprns;

        private XmlNamespaceManager obj_ns;

        #region for disposing

        bool IsDisposed = false;

        #endregion
        public groupexpressions() { }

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
            // Must be set before load, because load passes it straight to xmlutil.appendnode.
            set { this.obj_ns = value; }
        }


        public void load()
        {

            // Both the template text and the element name are GroupExpressions; the node xmlutil
            // returns replaces any earlier one.
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<GroupExpressions/>", "GroupExpressions", true, out this.obj_grpngexprns);

        }
        /// <summary>
        /// Indicates if the node exists.
        /// </summary>
        public bool ifexists
        {
            get
            {
                // True only while load has left a node in obj_grpngexprns.
                if (this.obj_grpngexprns != null)
                {
                    return true;
                }
                return false;
            }
        }

        public string GroupExpression
        {
            // Reads and writes the GroupExpression child of the wrapped element on each access;
            // nothing is cached.
            get { return this.getvalue("GroupExpression"); }
            set { this.setvalue("GroupExpression", value); }
        }

        public cate_grouping getGrouping
        {

            get
            {
                // A new cate_grouping is made and loaded on every read, parented on
                // obj_grpngexprns and sharing obj_ns.
                cate_grouping obj = new cate_grouping();
                try
                {                 
                    obj.setparent = this.obj_grpngexprns;
                    obj.xmlnamespace = this.obj_ns;
                    obj.load();
                }
                catch (Exception ex)
                {
                    // The failure is logged and the partly set up wrapper is still returned.
                    errorlogger.logerror(ex);
                }
                return obj;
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
            xmlutil.getvalue(this.obj_ns, this.obj_grpngexprns, str_name, out s);
            
            return s;
        }

        /// <summary>
        /// Saves the specified node to memory.
        /// </summary>
        /// <param name="str_name">Name of the node.</param>
        /// <param name="str_value">The value.</param>
        private void setvalue(string str_name, string str_value)
        {

            xmlutil.setvalue(this.obj_ns, this.obj_grpngexprns, str_name, str_value);

        }



        #endregion

        #region Destructor


        protected virtual void Dispose(bool disposedStatus)
        {
            // A second Dispose call finds IsDisposed set and skips everything.
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    this.obj_grpngexprns = null;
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

        ~groupexpressions()
        {
            Dispose(false);
        }


        #endregion
    }
}
