using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps one TableColumn element and its Width.
    /// </summary>
    public class tablecolumn : IDisposable
    {
        private XmlNode obj_parent;
        private XmlNode obj_tablecolumn;
        private XmlNamespaceManager obj_ns;

        public XmlNode setparent
        {
            set { this.obj_parent = value; }
        }

        public XmlNamespaceManager xmlnamespace
        {
            set { this.obj_ns = value; }
        }

        public bool ifexists
        {
            get { return this.obj_tablecolumn != null; }
        }

        /// <summary>
        /// Like tablecell.load, always appends a new TableColumn: a table has one per column.
        /// </summary>
        public void load()
        {
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<TableColumn/>", "TableColumn", false, out this.obj_tablecolumn);
        }

        /// <summary>
        /// Kept as text with its unit, e.g. "2in".
        /// </summary>
        public string width
        {
            get
            {
                string str_value = "";
                if (this.ifexists)
                {
                    xmlutil.getvalue(this.obj_ns, this.obj_tablecolumn, "Width", out str_value);
                }
                return str_value;
            }
            set { xmlutil.setvalue(this.obj_ns, this.obj_tablecolumn, "Width", value); }
        }

        public void Dispose()
        {
            this.obj_tablecolumn = null;
            this.obj_parent = null;
            this.obj_ns = null;
        }
    }
}
