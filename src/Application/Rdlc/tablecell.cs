/*
 * Wraps a TableCell element, exposing its ColSpan value and a ReportItems container for the cell's
 * content. setparent and xmlnamespace are set, then load stores the cell node. getreportitems uses
 * that node as parent, and colspan reads and writes under it.
 */
namespace Fendetec.Application.Rdlc
{
    using System;
    using System.Xml;
    using Fendetec.Util;

    public class tablecell : IDisposable
    {
        private XmlNode obj_parent;
        private XmlNode obj_tablecell;
        private XmlNamespaceManager obj_ns;
        private bool IsDisposed = false;

        public tablecell()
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

        public bool ifexists
        {
            get
            {
                if (this.obj_tablecell != null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Stored as text, such as "2", not as a number. The string is written as given and reads
        /// back as "" when no cell node exists.
        /// </summary>
        public string colspan
        {
            get
            {
                return this.getvalue("ColSpan");
            }
            set
            {
                this.setvalue("ColSpan", value);
            }
        }

        /// <summary>
        /// Passes false as the last appendnode argument, where the other wrappers here pass true.
        /// What that flag selects is decided inside xmlutil.
        /// </summary>
        public void load()
        {
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<TableCell/>", "TableCell", false, out this.obj_tablecell);
        }

        private string getvalue(string str_name)
        {
            string ret = "";
            if (this.ifexists)
            {
                xmlutil.getvalue(this.obj_ns, this.obj_tablecell, str_name, out ret);
            }
            return ret;
        }

        private void setvalue(string str_name, string str_value)
        {
            xmlutil.setvalue(this.obj_ns, this.obj_tablecell, str_name, str_value);
        }

        /// <summary>
        /// Each read builds a new reportitems under the cell node and runs its load. Exceptions are
        /// logged, and the wrapper is returned anyway.
        /// </summary>
        public reportitems getreportitems
        {
            get
            {
                reportitems items = new reportitems();
                try
                {
                    items.setparent = this.obj_tablecell;
                    items.xmlnamespace = this.obj_ns;
                    items.load();
                }
                catch (Exception exception)
                {
                    errorlogger.logerror(exception);
                }
                return items;
            }
        }

        /// <summary>
        /// Clearing happens only through Dispose(); the finalizer passes false.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed && disposedStatus)
            {
                this.obj_tablecell = null;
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

        ~tablecell()
        {
            this.Dispose(false);
        }
    }
}
