/*
 * Wraps a Legend element: it exposes Position, Layout and InsidePlotArea as raw text and Visible
 * as a bool, and hands out a style wrapper anchored on the legend. The caller sets the parent and
 * namespace manager, then load stores the node returned by xmlutil.appendnode in obj_legend. Reads
 * check ifexists first and return "" without a node, so visible reads false before load. Writes go
 * to xmlutil with no check.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class legend : IDisposable
    {
        private XmlNode obj_parent;
        /// <summary>
        /// The wrapped Legend node; null until load and again after Dispose(true).
        /// </summary>
        private XmlNode obj_legend;

        private XmlNamespaceManager obj_ns;

        #region for disposing

        bool IsDisposed = false;

        #endregion

        public legend() { }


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

        public string position
        {
            // Passed through as raw text; no value is checked or converted.
            get { return this.getvalue("Position"); }

            set { this.setvalue("Position", value); }
        }

        public bool visible
        {
            get
            {
                // Exact match on lowercase "true"; any other stored text, including "True" or an
                // empty value, reads as false.
                if (getvalue("Visible") == "true")
                    return true;
                else
                    return false;
            }

            set
            {
                // Writes the lowercase text that the getter compares against, so a value set here
                // reads back the same.
                if (value)
                    setvalue("Visible", "true");
                else
                    setvalue("Visible", "false");
            }
        }

        public string layout
        {
            get { return this.getvalue("Layout"); }

            set { this.setvalue("Layout", value); }
        }

        public string insideplotarea
        {
            // Kept as a string rather than mapped to a bool as visible is, so any text stored in
            // the XML comes back unchanged.
            get { return this.getvalue("InsidePlotArea"); }

            set { this.setvalue("InsidePlotArea", value); }
        }

      

        public void load()
        {

            // The namespace manager must be set first because it is passed straight through; the
            // returned node overwrites obj_legend.
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<Legend/>", "Legend", true, out this.obj_legend);

        }
        /// <summary>
        /// Indicates if the node exists.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (this.obj_legend != null)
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
                // A new style is created and loaded on every read, parented on obj_legend.
                style obj = new style();
                try
                {                    
                    obj.setparent = this.obj_legend;
                    obj.xmlnamespace = this.obj_ns;
                    obj.load();
                }
                catch (Exception ex)
                {
                    // The exception is logged and not rethrown; the wrapper is returned either
                    // way.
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
            // Without a node, xmlutil is never called and "" is returned.
            if (ifexists)
            {
                xmlutil.getvalue(this.obj_ns, this.obj_legend, str_name, out s);
            }
            return s;
        }

        /// <summary>
        /// Saves the specified node to memory.
        /// </summary>
        /// <param name="str_name">Name of the node.</param>
        /// <param name="str_value">The value.</param>
        private void setvalue(string str_name, string str_value)
        {            
            xmlutil.setvalue(this.obj_ns, this.obj_legend, str_name, str_value);
        }



        #endregion

        #region Destructor


        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                // Only the explicit Dispose path clears the fields and marks the object disposed.
                if (disposedStatus)
                {
                    this.obj_legend = null;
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

        ~legend()
        {
            Dispose(false);
        }


        #endregion
    }
}
