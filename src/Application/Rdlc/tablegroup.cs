using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps one TableGroup element: its Grouping, Sorting, Header and Footer. Each child getter
    /// builds and loads a new wrapper on every read; a load error is logged and the wrapper is
    /// still returned.
    /// </summary>
    public class tablegroup : IDisposable
    {
        private XmlNode obj_parent;
        private XmlNode obj_tablegroup;
        private XmlNamespaceManager obj_ns;

        public XmlNode setparent
        {
            set { this.obj_parent = value; }
        }

        public XmlNamespaceManager xmlnamespace
        {
            set { this.obj_ns = value; }
        }

        /// <summary>
        /// Only looks up the TableGroup whose Grouping carries this Name; never appends one.
        /// </summary>
        public void loadbyname(string str_name)
        {
            xmlutil.getnode(this.obj_ns, this.obj_parent, "TableGroup[Grouping/@Name=\"" + str_name + "\"]", out this.obj_tablegroup);
        }

        public grouping getgrouping
        {
            get
            {
                grouping obj = new grouping();
                try { obj.setparent = this.obj_tablegroup; obj.xmlnamespace = this.obj_ns; obj.load(); }
                catch (Exception ex) { errorlogger.logerror(ex); }
                return obj;
            }
        }

        public sorting getsorting
        {
            get
            {
                sorting obj = new sorting();
                try { obj.setparent = this.obj_tablegroup; obj.xmlnamespace = this.obj_ns; obj.load(); }
                catch (Exception ex) { errorlogger.logerror(ex); }
                return obj;
            }
        }

        public header getheader
        {
            get
            {
                header obj = new header();
                try { obj.setparent = this.obj_tablegroup; obj.xmlnamespace = this.obj_ns; obj.load(); }
                catch (Exception ex) { errorlogger.logerror(ex); }
                return obj;
            }
        }

        public footer getfooter
        {
            get
            {
                footer obj = new footer();
                try { obj.setparent = this.obj_tablegroup; obj.xmlnamespace = this.obj_ns; obj.load(); }
                catch (Exception ex) { errorlogger.logerror(ex); }
                return obj;
            }
        }

        public void Dispose()
        {
            this.obj_tablegroup = null;
            this.obj_parent = null;
            this.obj_ns = null;
        }
    }
}
