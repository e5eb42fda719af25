/*
 * Wraps a SortBy element and exposes its SortExpression and Direction child values as strings.
 * setparent and xmlnamespace must be set, then load stores the node. Reads return an empty string
 * when no node was obtained, while writes go to xmlutil.setvalue without that check.
 */
namespace Fendetec.Application.Rdlc
{
    using System;
    using System.Xml;
    using Fendetec.Util;

    public class sortby : IDisposable
    {
        private XmlNode obj_parent;
        private XmlNode obj_sortby;
        private XmlNamespaceManager obj_ns;
        private bool IsDisposed = false;

        public sortby()
        {
        }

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
        /// Stored as the text of a SortExpression child of SortBy. The string is neither parsed nor
        /// checked here.
        /// </summary>
        public string sortexpression
        {
            get
            {
                return this.getvalue("SortExpression");
            }
            set
            {
                this.setvalue("SortExpression", value);
            }
        }

        /// <summary>
        /// Free text: nothing limits it to particular direction words, so whatever is written is
        /// stored as given.
        /// </summary>
        public string direction
        {
            get
            {
                return this.getvalue("Direction");
            }
            set
            {
                this.setvalue("Direction", value);
            }
        }

        public void load()
        {
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<SortBy/>", "SortBy", true, out this.obj_sortby);
        }

        public bool ifexists
        {
            get
            {
                if (this.obj_sortby != null)
                {
                    return true;
                }
                return false;
            }
        }

        private string getvalue(string str_name)
        {
            string ret = "";
            // This guard makes a read before load, or after a failed load, return "" instead of
            // passing a null node to xmlutil.
            if (this.ifexists)
            {
                xmlutil.getvalue(this.obj_ns, this.obj_sortby, str_name, out ret);
            }
            return ret;
        }

        private void setvalue(string str_name, string str_value)
        {
            xmlutil.setvalue(this.obj_ns, this.obj_sortby, str_name, str_value);
        }

        /// <summary>
        /// Only Dispose() clears the fields. The finalizer's false call leaves them.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed && disposedStatus)
            {
                this.obj_sortby = null;
                this.obj_parent = null;
                this.obj_ns = null;
                this.IsDisposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~sortby()
        {
            this.Dispose(false);
        }
    }
}
