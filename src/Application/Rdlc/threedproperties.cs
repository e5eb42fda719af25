/*
 * Maps typed properties onto the child elements of a chart's ThreeDProperties node. load finds or
 * adds that node under the parent given through setparent, resolving names with the namespace
 * manager. Each property then reads or writes one named child through the shared getvalue and
 * setvalue helpers, so adding a property means one more pair of calls with its element name. Reads
 * before a successful load return empty text.
 */
using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps the ThreeDProperties element of a chart. Every value is kept as the text given;
    /// enabled is written as "true" or "false" and only "true" reads as true.
    /// </summary>
    public class threedproperties : IDisposable
    {
        private XmlNode obj_parent;
        private XmlNode obj_3dprop;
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
            get { return this.obj_3dprop != null; }
        }

        public void load()
        {
            // Passing true reuses an existing ThreeDProperties, so loading twice on one chart does
            // not add a second element.
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<ThreeDProperties/>", "ThreeDProperties", true, out this.obj_3dprop);
        }

        public bool enabled
        {
            // The comparison is exact, so "True", "1" or an empty value all read as false.
            get { return this.getvalue("Enabled") == "true"; }
            set { this.setvalue("Enabled", value ? "true" : "false"); }
        }

        /// <summary>
        /// This value and those below are stored as text without any check, so the caller supplies
        /// a valid range or unit.
        /// </summary>
        public string rotation
        {
            get { return this.getvalue("Rotation"); }
            set { this.setvalue("Rotation", value); }
        }

        public string inclination
        {
            get { return this.getvalue("Inclination"); }
            set { this.setvalue("Inclination", value); }
        }

        public string perspective
        {
            get { return this.getvalue("Perspective"); }
            set { this.setvalue("Perspective", value); }
        }

        public string wallthickness
        {
            get { return this.getvalue("WallThickness"); }
            set { this.setvalue("WallThickness", value); }
        }

        public string shading
        {
            get { return this.getvalue("Shading"); }
            set { this.setvalue("Shading", value); }
        }

        public string drawingstyle
        {
            get { return this.getvalue("DrawingStyle"); }
            set { this.setvalue("DrawingStyle", value); }
        }

        /// <summary>
        /// Returns empty text when load produced no node, so reading a property never works on a
        /// null node.
        /// </summary>
        private string getvalue(string str_name)
        {
            string str_value = "";
            if (this.ifexists)
            {
                xmlutil.getvalue(this.obj_ns, this.obj_3dprop, str_name, out str_value);
            }
            return str_value;
        }

        private void setvalue(string str_name, string str_value)
        {
            // Writes are not guarded by ifexists the way reads are, so they need load to have run
            // first.
            xmlutil.setvalue(this.obj_ns, this.obj_3dprop, str_name, str_value);
        }

        /// <summary>
        /// Dispose clears references only; the element stays in the document.
        /// </summary>
        public void Dispose()
        {
            this.obj_3dprop = null;
            this.obj_parent = null;
            this.obj_ns = null;
        }
    }
}
