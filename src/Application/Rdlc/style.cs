/*
 * Wraps a Style element and maps each formatting setting to a string property backed by a child
 * element of the same name. The settings are colors, gradient, font, format, text decoration,
 * alignment and padding. After setparent and xmlnamespace are set, load stores the Style node.
 * Every property reads through getvalue, which returns "" if no node exists, and writes through
 * setvalue. Border settings are not plain values: getborderstyle, getbordercolor and
 * getborderwidth each build a borderstyle wrapper under the Style node, given an element name
 * through tagname.
 */
namespace Fendetec.Application.Rdlc
{
    using System;
    using System.Xml;
    using Fendetec.Util;

    public class style : IDisposable
    {
        private XmlNode obj_parent;
        /// <summary>
        /// Set by load. All property accessors and all three border getters work on this node.
        /// </summary>
        private XmlNode obj_style;
        private XmlNamespaceManager obj_ns;
        private bool IsDisposed = false;

        public style()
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

        /// <summary>
        /// Property values are kept as strings and passed through unchanged. Colors, sizes and
        /// keywords are not checked or converted here, so a padding of "2pt" is stored exactly as
        /// written.
        /// </summary>
        public string backgroundcolor
        {
            get
            {
                return this.getvalue("BackgroundColor");
            }
            set
            {
                this.setvalue("BackgroundColor", value);
            }
        }

        public string backgroundGradientType
        {
            get
            {
                return this.getvalue("BackgroundGradientType");
            }
            set
            {
                this.setvalue("BackgroundGradientType", value);
            }
        }

        public string backgroundGradientEndColor
        {
            get
            {
                return this.getvalue("BackgroundGradientEndColor");
            }
            set
            {
                this.setvalue("BackgroundGradientEndColor", value);
            }
        }

        public string fontstyle
        {
            get
            {
                return this.getvalue("FontStyle");
            }
            set
            {
                this.setvalue("FontStyle", value);
            }
        }

        public string fontfamily
        {
            get
            {
                return this.getvalue("FontFamily");
            }
            set
            {
                this.setvalue("FontFamily", value);
            }
        }

        /// <summary>
        /// Font size is text too, so a value such as "10pt" keeps its unit in the stored string.
        /// </summary>
        public string fontsize
        {
            get
            {
                return this.getvalue("FontSize");
            }
            set
            {
                this.setvalue("FontSize", value);
            }
        }

        public string fontweight
        {
            get
            {
                return this.getvalue("FontWeight");
            }
            set
            {
                this.setvalue("FontWeight", value);
            }
        }

        /// <summary>
        /// Holds a format string as text; this wrapper applies no formatting itself.
        /// </summary>
        public string format
        {
            get
            {
                return this.getvalue("Format");
            }
            set
            {
                this.setvalue("Format", value);
            }
        }

        public string textdecoration
        {
            get
            {
                return this.getvalue("TextDecoration");
            }
            set
            {
                this.setvalue("TextDecoration", value);
            }
        }

        public string textalign
        {
            get
            {
                return this.getvalue("TextAlign");
            }
            set
            {
                this.setvalue("TextAlign", value);
            }
        }

        public string verticalalign
        {
            get
            {
                return this.getvalue("VerticalAlign");
            }
            set
            {
                this.setvalue("VerticalAlign", value);
            }
        }

        public string color
        {
            get
            {
                return this.getvalue("Color");
            }
            set
            {
                this.setvalue("Color", value);
            }
        }

        /// <summary>
        /// Each padding side is a separate child element, so setting paddingleft leaves the other
        /// three untouched.
        /// </summary>
        public string paddingleft
        {
            get
            {
                return this.getvalue("PaddingLeft");
            }
            set
            {
                this.setvalue("PaddingLeft", value);
            }
        }

        public string paddingright
        {
            get
            {
                return this.getvalue("PaddingRight");
            }
            set
            {
                this.setvalue("PaddingRight", value);
            }
        }

        public string paddingtop
        {
            get
            {
                return this.getvalue("PaddingTop");
            }
            set
            {
                this.setvalue("PaddingTop", value);
            }
        }

        public string paddingbottom
        {
            get
            {
                return this.getvalue("PaddingBottom");
            }
            set
            {
                this.setvalue("PaddingBottom", value);
            }
        }

        /// <summary>
        /// Must come before any property read or write and before the border getters, since they
        /// all use the node stored here.
        /// </summary>
        public void load()
        {
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<Style/>", "Style", true, out this.obj_style);
        }

        public bool ifexists
        {
            get
            {
                if (this.obj_style != null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// All three border getters use the same borderstyle class and differ only in tagname.
        /// tagname is assigned before load in each one; keep that order when adding another. Each
        /// read builds a new wrapper, and a failure is logged with the wrapper returned anyway.
        /// </summary>
        public borderstyle getborderstyle
        {
            get
            {
                borderstyle borderstyle = new borderstyle();
                try
                {
                    borderstyle.setparent = this.obj_style;
                    borderstyle.xmlnamespace = this.obj_ns;
                    borderstyle.tagname = "BorderStyle";
                    borderstyle.load();
                }
                catch (Exception exception)
                {
                    errorlogger.logerror(exception);
                }
                return borderstyle;
            }
        }

        /// <summary>
        /// Same as getborderstyle, with tagname "BorderColor".
        /// </summary>
        public borderstyle getbordercolor
        {
            get
            {
                borderstyle borderstyle = new borderstyle();
                try
                {
                    borderstyle.setparent = this.obj_style;
                    borderstyle.xmlnamespace = this.obj_ns;
                    borderstyle.tagname = "BorderColor";
                    borderstyle.load();
                }
                catch (Exception exception)
                {
                    errorlogger.logerror(exception);
                }
                return borderstyle;
            }
        }

        /// <summary>
        /// Same as getborderstyle, with tagname "BorderWidth".
        /// </summary>
        public borderstyle getborderwidth
        {
            get
            {
                borderstyle borderstyle = new borderstyle();
                try
                {
                    borderstyle.setparent = this.obj_style;
                    borderstyle.xmlnamespace = this.obj_ns;
                    borderstyle.tagname = "BorderWidth";
                    borderstyle.load();
                }
                catch (Exception exception)
                {
                    errorlogger.logerror(exception);
                }
                return borderstyle;
            }
        }

        /// <summary>
        /// When ifexists is false, every property getter returns "" rather than calling xmlutil.
        /// </summary>
        private string getvalue(string str_name)
        {
            string ret = "";
            if (this.ifexists)
            {
                xmlutil.getvalue(this.obj_ns, this.obj_style, str_name, out ret);
            }
            return ret;
        }

        /// <summary>
        /// No existence check: a setter used before load passes a null node to xmlutil.setvalue.
        /// </summary>
        private void setvalue(string str_name, string str_value)
        {
            xmlutil.setvalue(this.obj_ns, this.obj_style, str_name, str_value);
        }

        /// <summary>
        /// Only Dispose() clears the fields; IsDisposed stops a second pass.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed && disposedStatus)
            {
                this.obj_style = null;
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

        ~style()
        {
            this.Dispose(false);
        }
    }
}
