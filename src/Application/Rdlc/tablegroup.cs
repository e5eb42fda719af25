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
                grouping obj_grouping = new grouping();
                try { obj_grouping.setparent = this.obj_tablegroup; obj_grouping.xmlnamespace = this.obj_ns; obj_grouping.load(); }
                catch (Exception ex) { errorlogger.logerror(ex); }
                return obj_grouping;
            }
        }

        public sorting getsorting
        {
            get
            {
                sorting obj_sorting = new sorting();
                try { obj_sorting.setparent = this.obj_tablegroup; obj_sorting.xmlnamespace = this.obj_ns; obj_sorting.load(); }
                catch (Exception ex) { errorlogger.logerror(ex); }
                return obj_sorting;
            }
        }

        public header getheader
        {
            get
            {
                header obj_header = new header();
                try { obj_header.setparent = this.obj_tablegroup; obj_header.xmlnamespace = this.obj_ns; obj_header.load(); }
                catch (Exception ex) { errorlogger.logerror(ex); }
                return obj_header;
            }
        }

        public footer getfooter
        {
            get
            {
                footer obj_footer = new footer();
                try { obj_footer.setparent = this.obj_tablegroup; obj_footer.xmlnamespace = this.obj_ns; obj_footer.load(); }
                catch (Exception ex) { errorlogger.logerror(ex); }
                return obj_footer;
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
