using System;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    /// <summary>
    /// Wraps one Textbox element of a ReportItems node. reportitems.addtextbox sets textboxname and
    /// calls load, which finds or appends the Textbox of that name; name renames it afterwards.
    /// </summary>
    public class textbox : IDisposable
    {
        private XmlNode obj_parent;
        private XmlNode obj_textbox;
        private XmlNamespaceManager obj_ns;
        private string str_textboxname = "";

        public XmlNode setparent
        {
            set { this.obj_parent = value; }
        }

        public XmlNamespaceManager xmlnamespace
        {
            set { this.obj_ns = value; }
        }

        /// <summary>
        /// The name load looks for; held in this object only.
        /// </summary>
        public string textboxname
        {
            get { return this.str_textboxname; }
            set { this.str_textboxname = value; }
        }

        public bool ifexists
        {
            get { return this.obj_textbox != null; }
        }

        public void load()
        {
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<Textbox Name=\"" + this.str_textboxname + "\"/>", "Textbox[@Name=\"" + this.str_textboxname + "\"]", true, out this.obj_textbox);
        }

        /// <summary>
        /// The Name attribute of the element.
        /// </summary>
        public string name
        {
            get
            {
                string str_name;
                xmlutil.getattribute(this.obj_ns, this.obj_textbox, "Name", out str_name);
                return str_name;
            }
            set { xmlutil.setattribute(this.obj_ns, this.obj_textbox, "Name", value); }
        }

        public string value
        {
            get { return this.getvalue("Value"); }
            set { this.setvalue("Value", value); }
        }

        public string zindex
        {
            get { return this.getvalue("ZIndex"); }
            set { this.setvalue("ZIndex", value); }
        }

        /// <summary>
        /// Written as "true" or "false"; only "true" reads as true.
        /// </summary>
        public bool cangrow
        {
            get { return this.getvalue("CanGrow") == "true"; }
            set { this.setvalue("CanGrow", value ? "true" : "false"); }
        }

        public style getstyle
        {
            get
            {
                style obj_style = new style();
                try { obj_style.setparent = this.obj_textbox; obj_style.xmlnamespace = this.obj_ns; obj_style.load(); }
                catch (Exception ex) { errorlogger.logerror(ex); }
                return obj_style;
            }
        }

        public action getaction
        {
            get
            {
                action obj_action = new action();
                try { obj_action.setparent = this.obj_textbox; obj_action.xmlnamespace = this.obj_ns; obj_action.load(); }
                catch (Exception ex) { errorlogger.logerror(ex); }
                return obj_action;
            }
        }

        /// <summary>
        /// The same Action as getaction, under the name the drillthrough callers use.
        /// </summary>
        public action actionclass
        {
            get { return this.getaction; }
        }

        private string getvalue(string str_name)
        {
            string str_value = "";
            if (this.ifexists)
            {
                xmlutil.getvalue(this.obj_ns, this.obj_textbox, str_name, out str_value);
            }
            return str_value;
        }

        private void setvalue(string str_name, string str_value)
        {
            xmlutil.setvalue(this.obj_ns, this.obj_textbox, str_name, str_value);
        }

        public void Dispose()
        {
            this.obj_textbox = null;
            this.obj_parent = null;
            this.obj_ns = null;
        }
    }
}
