/*
 * Wraps a ReportItems element in an RDLC report definition and lets callers add or find named
 * chart, matrix, textbox and table items under it. A caller sets setparent and xmlnamespace, then
 * calls load, which gets the ReportItems node through xmlutil.appendnode. Every add method and
 * getchart then work against that stored node. Each add method appends a named element and, when a
 * node comes back, builds the matching wrapper, points it at the same ReportItems node and
 * namespace manager, and hands it out through an out parameter.
 */
namespace Fendetec.Application.Rdlc
{
    using System;
    using System.Xml;
    using Fendetec.Util;

    public class reportitems : IDisposable
    {
        /// <summary>
        /// Node that ReportItems is placed under. Only load reads it.
        /// </summary>
        private XmlNode obj_parent;
        /// <summary>
        /// Set by load and null until then. Every add method and getchart use it as the parent for
        /// new items, so load must come first.
        /// </summary>
        private XmlNode obj_reportitems;
        private XmlNamespaceManager obj_ns;
        private bool IsDisposed = false;

        public reportitems()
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

        public void load()
        {
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<ReportItems/>", "ReportItems", true, out this.obj_reportitems);
        }

        /// <summary>
        /// Clears references only when called from Dispose(). The finalizer passes false, so that
        /// path leaves the fields as they are. IsDisposed makes a second Dispose a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed && disposedStatus)
            {
                this.obj_reportitems = null;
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

        public void addchart(string str_name, out chart obj_outchart)
        {
            XmlNode node;
            chart chart = null;
            obj_outchart = null;
            xmlutil.appendnode(this.obj_ns, this.obj_reportitems, "<Chart Name=\"" + str_name + "\"></Chart>", "Chart[@Name=\"" + str_name + "\"]", true, out node);
            if (node != null)
            {
                chart = new chart();
                chart.setparent = this.obj_reportitems;
                chart.xmlnamespace = this.obj_ns;
                chart.loadbyname(str_name);
                // A new chart also gets its legend loaded. The legend wrapper is only needed for
                // that call, so it is disposed right away.
                legend legend = chart.legend;
                legend.load();
                legend.Dispose();
            }
            obj_outchart = chart;
            node = null;
        }

        public void addmatrix(string str_name, out matrix obj_outmatrix)
        {
            XmlNode node;
            matrix matrix = null;
            obj_outmatrix = null;
            xmlutil.appendnode(this.obj_ns, this.obj_reportitems, "<Matrix Name=\"" + str_name + "\"></Matrix>", "Matrix[@Name=\"" + str_name + "\"]", true, out node);
            if (node != null)
            {
                matrix = new matrix();
                matrix.setparent = this.obj_reportitems;
                matrix.xmlnamespace = this.obj_ns;
                matrix.loadbyname(str_name);
            }
            obj_outmatrix = matrix;
            node = null;
        }

        /// <summary>
        /// Textboxes differ from the other items: instead of calling loadbyname, this sets the name
        /// through textboxname and then calls load.
        /// </summary>
        public void addtextbox(string str_name, out textbox obj_outtextbox)
        {
            XmlNode node;
            textbox textbox = null;
            obj_outtextbox = null;
            xmlutil.appendnode(this.obj_ns, this.obj_reportitems, "<Textbox Name=\"" + str_name + "\"></Textbox>", "Textbox[@Name=\"" + str_name + "\"]", true, out node);
            if (node != null)
            {
                textbox = new textbox();
                textbox.setparent = this.obj_reportitems;
                textbox.xmlnamespace = this.obj_ns;
                textbox.textboxname = str_name;
                textbox.load();
            }
            obj_outtextbox = textbox;
            node = null;
        }

        public void addtable(string str_name, out table obj_outtable)
        {
            XmlNode node;
            table table = null;
            obj_outtable = null;
            xmlutil.appendnode(this.obj_ns, this.obj_reportitems, "<Table Name=\"" + str_name + "\"></Table>", "Table[@Name=\"" + str_name + "\"]", true, out node);
            if (node != null)
            {
                table = new table();
                table.setparent = this.obj_reportitems;
                table.xmlnamespace = this.obj_ns;
                table.loadbyname(str_name);
            }
            obj_outtable = table;
            node = null;
        }

        /// <summary>
        /// Only looks up; unlike addchart, nothing is appended. The wrapper is returned whether or
        /// not a Chart with that name exists.
        /// </summary>
        public chart getchart(string str_chartname)
        {
            chart chart = new chart {
                setparent = this.obj_reportitems,
                xmlnamespace = this.obj_ns
            };
            chart.loadbyname(str_chartname);
            return chart;
        }

        ~reportitems()
        {
            this.Dispose(false);
        }
    }
}
