using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps the TableColumns element of a table; each addtablecolumn appends one TableColumn.
    /// </summary>
    public class tablecolumns : IDisposable
    {
        private XmlNode obj_parent;
        private XmlNode obj_tablecolumns;
        private XmlNamespaceManager obj_ns;

        public XmlNode setparent
        {
            set { this.obj_parent = value; }
        }

        public XmlNamespaceManager xmlnamespace
        {
            set { this.obj_ns = value; }
        }

        public void load()
        {
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<TableColumns/>", "TableColumns", true, out this.obj_tablecolumns);
        }

        /// <summary>
        /// An exception from load reaches the caller, as in reportparameters.addreportparameter.
        /// </summary>
        public void addtablecolumn(out tablecolumn obj_outcolumn)
        {
            tablecolumn obj_column = new tablecolumn();
            obj_column.setparent = this.obj_tablecolumns;
            obj_column.xmlnamespace = this.obj_ns;
            obj_column.load();
            obj_outcolumn = obj_column;
        }

        public void Dispose()
        {
            this.obj_tablecolumns = null;
            this.obj_parent = null;
            this.obj_ns = null;
        }
    }
}
