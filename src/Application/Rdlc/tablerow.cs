/*
 * Gives access to one TableRow of an RDLC table. setparent and xmlnamespace must be set before
 * load, which either reuses the first row or appends a new one. After load, Height and
 * gettablecells work on that row node, and ifexists tells whether load produced a node at all.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps one TableRow element: its Height and its TableCells.
    /// </summary>
    public class tablerow : IDisposable
    {
        private XmlNode obj_parent;
        private XmlNode obj_tablerow;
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
            get { return this.obj_tablerow != null; }
        }

        /// <summary>
        /// With bool_append a new TableRow is always appended; otherwise the first one is found or
        /// created.
        /// </summary>
        public void load(bool bool_append)
        {
            // The flag passed to appendnode is the negation of bool_append. With false, the first
            // existing TableRow is reused or one is created; with true, a new row is added even
            // when rows already exist.
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<TableRow/>", "TableRow", !bool_append, out this.obj_tablerow);
        }

        /// <summary>
        /// Kept as text with its unit, e.g. "0.25in".
        /// </summary>
        public string Height
        {
            get
            {
                string str_value = "";
                // Before load, or when no node came back, Height reads as empty text instead of
                // touching a null node.
                if (this.ifexists)
                {
                    xmlutil.getvalue(this.obj_ns, this.obj_tablerow, "Height", out str_value);
                }
                return str_value;
            }
            // Only the getter checks ifexists, so a write needs a loaded row.
            set { xmlutil.setvalue(this.obj_ns, this.obj_tablerow, "Height", value); }
        }

        public tablecells gettablecells
        {
            get
            {
                tablecells obj_cells = new tablecells();
                try
                {
                    obj_cells.setparent = this.obj_tablerow;
                    obj_cells.xmlnamespace = this.obj_ns;
                    // Each read builds a new wrapper, but its load finds or adds the TableCells
                    // element, so repeated reads share one TableCells.
                    obj_cells.load();
                }
                catch (Exception ex)
                {
                    // The error is logged and the wrapper is still returned, so callers always get
                    // an object back.
                    errorlogger.logerror(ex);
                }
                return obj_cells;
            }
        }

        /// <summary>
        /// Dispose only drops references; the nodes stay in the XML document.
        /// </summary>
        public void Dispose()
        {
            this.obj_tablerow = null;
            this.obj_parent = null;
            this.obj_ns = null;
        }
    }
}
