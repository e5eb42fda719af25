/*
 * Wraps the element named by tagname under a chart and gives access to the axis inside it. getAxis
 * builds a new axis bound to the loaded holder on every read.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps a chart axis holder whose element name is tagname ("CategoryAxis" or "ValueAxis");
    /// the Axis itself sits inside it. Set tagname, setparent and xmlnamespace before load.
    /// </summary>
    public class xyaxis : IDisposable
    {
        private XmlNode obj_parent;
        private XmlNode obj_xyaxis;
        private XmlNamespaceManager obj_ns;
        /// <summary>
        /// Must be set before load, because it supplies both the markup to add and the path to look
        /// up.
        /// </summary>
        private string str_tagname = "";

        public XmlNode setparent
        {
            set { this.obj_parent = value; }
        }

        public XmlNamespaceManager xmlnamespace
        {
            set { this.obj_ns = value; }
        }

        public string tagname
        {
            get { return this.str_tagname; }
            set { this.str_tagname = value; }
        }

        public void load()
        {
            // One tag name serves as both markup and lookup path. With tagname "ValueAxis", an
            // existing ValueAxis is reused instead of a second one being appended.
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<" + this.str_tagname + "/>", this.str_tagname, true, out this.obj_xyaxis);
        }

        public axis getAxis
        {
            get
            {
                axis obj_axis = new axis();
                // A load error is logged and the axis wrapper is returned anyway.
                try { obj_axis.setparent = this.obj_xyaxis; obj_axis.xmlnamespace = this.obj_ns; obj_axis.load(); }
                catch (Exception ex) { errorlogger.logerror(ex); }
                return obj_axis;
            }
        }

        public void Dispose()
        {
            this.obj_xyaxis = null;
            this.obj_parent = null;
            this.obj_ns = null;
        }
    }
}
