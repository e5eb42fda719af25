using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps the TableGroups element of a table. A TableGroup has no name of its own; it is found
    /// by the Name of the Grouping inside it.
    /// </summary>
    public class tablegroups : IDisposable
    {
        private XmlNode obj_parent;
        private XmlNode obj_tablegroups;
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
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<TableGroups/>", "TableGroups", true, out this.obj_tablegroups);
        }

        /// <summary>
        /// Finds or appends the TableGroup whose Grouping is named str_name. obj_outgroup comes back
        /// null when no node comes back from appendnode.
        /// </summary>
        public void addtablegroup(string str_name, out tablegroup obj_outgroup)
        {
            XmlNode obj_node;
            obj_outgroup = null;
            xmlutil.appendnode(this.obj_ns, this.obj_tablegroups, "<TableGroup><Grouping Name=\"" + str_name + "\"/></TableGroup>", "TableGroup[Grouping/@Name=\"" + str_name + "\"]", true, out obj_node);
            if (obj_node != null)
            {
                obj_outgroup = new tablegroup();
                obj_outgroup.setparent = this.obj_tablegroups;
                obj_outgroup.xmlnamespace = this.obj_ns;
                obj_outgroup.loadbyname(str_name);
            }
        }

        public void Dispose()
        {
            this.obj_tablegroups = null;
            this.obj_parent = null;
            this.obj_ns = null;
        }
    }
}
