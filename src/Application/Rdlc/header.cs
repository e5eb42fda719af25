/*
 * Wraps a Header element, mapping its RepeatOnNewPage and FixedHeader values to bools and handing
 * out a tablerows wrapper anchored on it. A caller sets the parent and namespace manager, then
 * load obtains obj_header through xmlutil.appendnode. Reads check ifexists and return "" when no
 * node is held, so both flags read false before load. Writes are not guarded that way.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class header : IDisposable
    {
        private XmlNode obj_parent;
        /// <summary>
        /// The wrapped Header node; set only through load's out argument.
        /// </summary>
        private XmlNode obj_header;

        private XmlNamespaceManager obj_ns;

        #region for disposing

        bool IsDisposed = false;

        #endregion

        public header() { }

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


        public bool RepeatOnNewpage
        {
            get
            {
                // Only the exact lowercase text "true" gives true; "True", "1", an empty string or
                // a missing value all give false.
                if (getvalue("RepeatOnNewPage") == "true")
                    return true;
                else
                    return false;
            }
            set
            {
                // Writes lowercase "true" or "false", matching the comparison in the getter so
                // values round-trip.
                if (value)
                    setvalue("RepeatOnNewPage", "true");
                else
                    setvalue("RepeatOnNewPage", "false");
            }
        }

        public bool fixedheader
        {
            get
            {
                // Works like RepeatOnNewpage but on the FixedHeader child; for example, a stored
                // "false" or "" reads as false.
                if (getvalue("FixedHeader") == "true")
                    return true;
                else
                    return false;
            }
            set
            {
                if (value)
                    setvalue("FixedHeader", "true");
                else
                    setvalue("FixedHeader", "false");
            }
        }

        public void load()
        {

            // The node xmlutil returns through out replaces any obj_header held before.
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<Header/>", "Header", true, out this.obj_header);

        }
        /// <summary>
        /// Indicates if the node exists.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (this.obj_header != null)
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
                // Every read makes and loads a new tablerows under obj_header, sharing the same
                // namespace manager.
                tablerows obj = new tablerows();
                try
                {                   
                    obj.setparent = this.obj_header;
                    obj.xmlnamespace = this.obj_ns;
                    obj.load();
                }
                catch (Exception ex)
                {
                    // Logged and swallowed, so the caller receives a wrapper whose ifexists may be
                    // false.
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
            // Skips xmlutil entirely when no node is held, so the method returns "".
            if (ifexists)
            {
                xmlutil.getvalue(this.obj_ns, this.obj_header, str_name, out s);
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

            // There is no ifexists guard here, unlike getvalue, so a write before load passes a
            // null node on.
            xmlutil.setvalue(this.obj_ns, this.obj_header, str_name, str_value);

        }



        #endregion



        #region Destructor


        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                // Clears the references and sets IsDisposed only on the explicit path.
                if (disposedStatus)
                {
                    this.obj_header = null;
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

        ~header()
        {
            Dispose(false);
        }

        #endregion
    }
}
