/*
 * Wraps a Grouping element: it exposes its Name attribute and its Label child value and builds a
 * groupingexprns wrapper inside it. The caller sets the parent and namespace manager, and load
 * then obtains obj_grpng through xmlutil.appendnode. All accessors act on that node.
 * dynamiccategories and dynamicseries hand out instances of this class already loaded under their
 * own elements.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class grouping : IDisposable
    {
        private XmlNode obj_parent;
        /// <summary>
        /// The Grouping node; assigned only through load's out argument.
        /// </summary>
        private XmlNode obj_grpng;
        private XmlNamespaceManager obj_ns;
        #region for disposing

        bool IsDisposed = false;

        #endregion
        public grouping() { }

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

      

        public void load()
        {

            // The namespace manager and parent must both be set before this call, since both are
            // passed straight through.
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<Grouping/>", "Grouping", true, out this.obj_grpng);

        }

        /// <summary>
        /// Indicates if the node exists.
        /// </summary>
        public bool ifexists
        {
            get
            {
                // Shows only whether load stored a node, not whether that node is still attached
                // to a document.
                if (this.obj_grpng != null)
                {
                    return true;
                }
                return false;
            }
        }

        public string name
        {

            get
            {
                string s;
                // Name is stored as an attribute of the Grouping element, read with getattribute,
                // while label below is a child element read through getvalue.
                xmlutil.getattribute(this.obj_ns, this.obj_grpng, "Name", out s);
                return s;
            }

            set
            {
                // Writes the Name attribute directly on obj_grpng; there is no ifexists check
                // first.
                xmlutil.setattribute(this.obj_ns, this.obj_grpng, "Name", value);
            }

        }

        public string label
        {
            get { return this.getvalue("Label"); }

            set { this.setvalue("Label", value); }
        }
      

        public groupingexprns getgrpngexprsns
        {
            get
            {
                // A fresh groupingexprns is built and loaded on every read, so holding on to one
                // returned instance avoids repeated loads.
                groupingexprns obj = new groupingexprns();
                
                try
                {                    
                    obj.setparent = this.obj_grpng;
                    obj.xmlnamespace = this.obj_ns;
                    obj.load();
                }
                catch (Exception ex)
                {
                    // Exceptions from the child's load are logged and swallowed; the wrapper is
                    // still returned.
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
            // No ifexists check, so before load the null obj_grpng goes to xmlutil.
            xmlutil.getvalue(this.obj_ns, this.obj_grpng, str_name, out s);
            return s;
        }

        /// <summary>
        /// Saves the specified node to memory.
        /// </summary>
        /// <param name="str_name">Name of the node.</param>
        /// <param name="str_value">The value.</param>
        private void setvalue(string str_name, string str_value)
        {
            xmlutil.setvalue(this.obj_ns, this.obj_grpng, str_name, str_value);
        }



        #endregion

        #region Destructor


        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                // Only the explicit path clears the fields; the finalizer's false argument leaves
                // everything as is.
                if (disposedStatus)
                {
                    this.obj_grpng = null;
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

        ~grouping()
        {
            Dispose(false);
        }


        #endregion
    }
}
