/*
 * Exposes a Title element under a chart or an axis. load finds or adds the Title under the parent
 * set through setparent. caption then reads and writes its Caption child, and getstyle hands out a
 * style wrapper bound to the same Title node.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps the Title element of a chart or an axis: its Caption and its Style.
    /// </summary>
    public class title : IDisposable
    {
        private XmlNode obj_parent;
        private XmlNode obj_title;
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
            get { return this.obj_title != null; }
        }

        public void load()
        {
            // The true flag reuses an existing Title, so repeated loads do not add a second one.
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<Title/>", "Title", true, out this.obj_title);
        }

        public string caption
        {
            get
            {
                string str_value = "";
                // Reads as empty text before load, or when no Title node came back.
                if (this.ifexists)
                {
                    xmlutil.getvalue(this.obj_ns, this.obj_title, "Caption", out str_value);
                }
                return str_value;
            }
            set { xmlutil.setvalue(this.obj_ns, this.obj_title, "Caption", value); }
        }

        public style getstyle
        {
            get
            {
                style obj_style = new style();
                // A new style is built on every read; if its load fails, the error is logged and
                // the wrapper is still returned.
                try { obj_style.setparent = this.obj_title; obj_style.xmlnamespace = this.obj_ns; obj_style.load(); }
                catch (Exception ex) { errorlogger.logerror(ex); }
                return obj_style;
            }
        }

        public void Dispose()
        {
            this.obj_title = null;
            this.obj_parent = null;
            this.obj_ns = null;
        }
    }
}
