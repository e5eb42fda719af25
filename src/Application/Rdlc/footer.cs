/*
 * Wraps a Footer element and exposes its RepeatOnNewPage flag as a bool plus a tablerows wrapper
 * anchored on it. A caller sets the parent and namespace manager, calls load to obtain obj_footer
 * from xmlutil.appendnode, and only then reads or writes through it. Reads are guarded by ifexists
 * and yield an empty string, and so false, when no node is held. Writes carry no such guard.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class footer : IDisposable
    {
        private XmlNode obj_parent;
        /// <summary>
        /// The wrapped Footer node; set by load's out argument and cleared by Dispose(true).
        /// </summary>
        private XmlNode obj_footer;

        private XmlNamespaceManager obj_ns;

        #region for disposing

        bool IsDisposed = false;

        #endregion
        public footer() { }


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


        /// <summary>
        /// Text and bool map one to one only for the lowercase literals: a stored "true" reads as
        /// true, while "True", "1", "" or a missing value all read as false.
        /// </summary>
        public bool RepeatOnNewpage
        {
            get
            {
                if (getvalue("RepeatOnNewPage") == "true")
                    return true;
                else
                    return false;
            }
            set
            {
                // Always writes the lowercase text "true" or "false", so a value set here reads
                // back unchanged.
                if (value)
                    setvalue("RepeatOnNewPage", "true");
                else
                    setvalue("RepeatOnNewPage", "false");
            }
        }


        public void load()
        {

            // Passes the namespace manager, the parent, an empty <Footer/> template and the
            // element name; the node returned through out replaces obj_footer.
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<Footer/>", "Footer", true, out this.obj_footer);

        }
        /// <summary>
        /// Indicates if the node exists.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (this.obj_footer != null)
                {
                    return true;
                }
                return false;
            }
        }

        public tablerows gettablerows
        {
            get
            {
                // Each read makes and loads a fresh tablerows wrapper on obj_footer, and the
                // caller receives it even if load failed.
                tablerows obj = new tablerows();
                try
                {                   
                    obj.setparent = this.obj_footer;
                    obj.xmlnamespace = this.obj_ns;
                    obj.load();
                }
                catch (Exception ex)
                {
                    // Logged and swallowed; check the returned wrapper's ifexists to see whether
                    // it got a node.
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
            // When no node is held, xmlutil is skipped and "" is returned, so RepeatOnNewpage
            // reads false before load.
            if (ifexists)
            {
                xmlutil.getvalue(this.obj_ns, this.obj_footer, str_name, out s);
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

            // Unlike getvalue there is no ifexists check, so writing before load hands a null node
            // to xmlutil.setvalue.
            xmlutil.setvalue(this.obj_ns, this.obj_footer, str_name, str_value);

        }



        #endregion

        #region Destructor


        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                // Only the explicit Dispose path clears the references and marks the object
                // disposed.
                if (disposedStatus)
                {
                    this.obj_footer = null;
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

        ~footer()
        {
            Dispose(false);
        }


        #endregion
    }
}
