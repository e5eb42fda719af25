using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps the TableRows element of a Header, Details or Footer. gettablerow finds or creates the
    /// first TableRow; addtablerow always appends a new one.
    /// </summary>
    public class tablerows : IDisposable
    {
        private XmlNode obj_parent;
        private XmlNode obj_tablerows;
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
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<TableRows/>", "TableRows", true, out this.obj_tablerows);
        }

        public tablerow gettablerow
        {
            get { return this.newrow(false); }
        }

        public tablerow addtablerow
        {
            get { return this.newrow(true); }
        }

        /// <summary>
        /// A load error is logged and the wrapper is still returned; check its ifexists.
        /// </summary>
        private tablerow newrow(bool bool_append)
        {
            tablerow obj_row = new tablerow();
            try
            {
                obj_row.setparent = this.obj_tablerows;
                obj_row.xmlnamespace = this.obj_ns;
                obj_row.load(bool_append);
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return obj_row;
        }

        public void Dispose()
        {
            this.obj_tablerows = null;
            this.obj_parent = null;
            this.obj_ns = null;
        }
    }
}
