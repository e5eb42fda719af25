/*
 * Wraps a SortExpression element and exposes a SortExpression value inside it. After setparent and
 * xmlnamespace are set, load stores the node. The sortexpression property then reads and writes a
 * child of the same name under it.
 */
namespace Fendetec.Application.Rdlc
{
    using System;
    using System.Xml;
    using Fendetec.Util;

    public class sortexp : IDisposable
    {
        private XmlNode obj_parent;
        private XmlNode obj_sortexpnode;
        private XmlNamespaceManager obj_ns;
        private bool IsDisposed = false;

        public sortexp()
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
        /// Note the nesting: this targets a SortExpression child of the SortExpression node held in
        /// obj_sortexpnode, not that node's own text.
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

        public void load()
        {
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<SortExpression/>", "SortExpression", true, out this.obj_sortexpnode);
        }

        /// <summary>
        /// No existence check here, and the class has no ifexists, so reads go to xmlutil even when
        /// load produced no node.
        /// </summary>
        private string getvalue(string str_name)
        {
            string ret = "";
            xmlutil.getvalue(this.obj_ns, this.obj_sortexpnode, str_name, out ret);
            return ret;
        }

        private void setvalue(string str_name, string str_value)
        {
            xmlutil.setvalue(this.obj_ns, this.obj_sortexpnode, str_name, str_value);
        }

        /// <summary>
        /// Clearing happens only through Dispose(); IsDisposed makes repeats harmless.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed && disposedStatus)
            {
                this.obj_sortexpnode = null;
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

        ~sortexp()
        {
            this.Dispose(false);
        }
    }
}
