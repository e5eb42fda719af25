using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps the TableCells element of a table row. Each gettablecell read appends a new TableCell
    /// (see tablecell.load), so cells come in the order they are asked for.
    /// </summary>
    public class tablecells : IDisposable
    {
        private XmlNode obj_parent;
        private XmlNode obj_tablecells;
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
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<TableCells/>", "TableCells", true, out this.obj_tablecells);
        }

        public tablecell gettablecell
        {
            get
            {
                tablecell obj_cell = new tablecell();
                try
                {
                    obj_cell.setparent = this.obj_tablecells;
                    obj_cell.xmlnamespace = this.obj_ns;
                    obj_cell.load();
                }
                catch (Exception ex)
                {
                    errorlogger.logerror(ex);
                }
                return obj_cell;
            }
        }

        public void Dispose()
        {
            this.obj_tablecells = null;
            this.obj_parent = null;
            this.obj_ns = null;
        }
    }
}
