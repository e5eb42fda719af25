/*
 * Wraps a MajorGridLines element, mapping its ShowGridLines value to a bool and handing out a
 * style wrapper anchored on it. A caller sets the parent and namespace manager, then load stores
 * the node that xmlutil.appendnode returns in obj_mjrgridlines. The property and the style
 * accessor both work on that node, so load comes first. Dispose(true) releases the held
 * references.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class majorgridlines : IDisposable
    {
        private XmlNode obj_parent;
        /// <summary>
        /// The wrapped element; set through load's out argument, cleared by Dispose(true).
        /// </summary>
        private XmlNode obj_mjrgridlines;


        private XmlNamespaceManager obj_ns;

        #region for disposing

        bool IsDisposed = false;

        #endregion

        public majorgridlines() { }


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
                // Must be assigned before load, which passes it straight to xmlutil.appendnode.
                obj_ns = value;
            }
        }


        public bool Showgridlines
        {
            get
            {
                // Only a stored lowercase "true" reads as true; any other text, including "True"
                // or an empty value, reads as false.
                if (getvalue("ShowGridLines") == "true")
                    return true;
                else
                    return false;
            }
            set
            {
                // Writes lowercase "true" or "false", which the getter reads back correctly.
                if (value)
                    setvalue("ShowGridLines", "true");
                else
                    setvalue("ShowGridLines", "false");
            }
        }

        public void load()
        {

            // The node that xmlutil returns through out replaces any node held before.
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<MajorGridLines/>", "MajorGridLines", true, out this.obj_mjrgridlines);

        }

        /// <summary>
        /// Indicates if the node exists.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (this.obj_mjrgridlines != null)
                {
                    return true;
                }
                return false;
            }
        }
       

        public style getstyle
        {
            get
            {
                // Each read creates and loads a separate style wrapper under obj_mjrgridlines.
                style obj = new style();
                try
                {                    
                    obj.setparent = this.obj_mjrgridlines;
                    obj.xmlnamespace = this.obj_ns;
                    obj.load();
                }
                catch (Exception ex)
                {
                    // The exception is logged and not rethrown, so a half-built style can be
                    // returned; check its ifexists.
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
            // Unlike legend, there is no ifexists guard, so before load this reaches xmlutil with
            // a null node.
            xmlutil.getvalue(this.obj_ns, this.obj_mjrgridlines, str_name, out s);
            return s;
        }

        /// <summary>
        /// Saves the specified node to memory.
        /// </summary>
        /// <param name="str_name">Name of the node.</param>
        /// <param name="str_value">The value.</param>
        private void setvalue(string str_name, string str_value)
        {
            xmlutil.setvalue(this.obj_ns, this.obj_mjrgridlines, str_name, str_value);
        }



        #endregion

        #region Destructor


        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                // Only a true argument clears state; Dispose(false) from the finalizer returns at
                // once.
                if (disposedStatus)
                {
                    this.obj_mjrgridlines = null;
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

        ~majorgridlines()
        {
            Dispose(false);
        }


        #endregion
    }
}
