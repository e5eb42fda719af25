/*
 * Wraps one ReportParameter element, exposing its Name attribute and its child values as string or
 * bool properties. Those child values are DataType, Prompt, Nullable, AllowBlank and one also
 * named ReportParameter. setparent and xmlnamespace must be set before load, which stores the node
 * that all getters and setters act on. Reads go through getvalue, which returns an empty string
 * when load has not produced a node. Writes go straight to xmlutil.setvalue with no such check.
 */
namespace Fendetec.Application.Rdlc
{
    using System;
    using System.Xml;
    using Fendetec.Util;

    public class reportparameter
    {
        private XmlNode obj_parent;
        private XmlNode obj_reportparameter;
        private XmlNamespaceManager obj_ns;
        private bool IsDisposed = false;

        public reportparameter()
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
        /// Reads and writes a child element named ReportParameter inside this ReportParameter node,
        /// not the node itself.
        /// </summary>
        public string ReportParam
        {
            get
            {
                return this.getvalue("ReportParameter");
            }
            set
            {
                this.setvalue("ReportParameter", value);
            }
        }

        /// <summary>
        /// Name is an XML attribute, so it goes through getattribute and setattribute rather than
        /// getvalue and setvalue, and it skips the ifexists check.
        /// </summary>
        public string name
        {
            get
            {
                string str;
                xmlutil.getattribute(this.obj_ns, this.obj_reportparameter, "Name", out str);
                return str;
            }
            set
            {
                xmlutil.setattribute(this.obj_ns, this.obj_reportparameter, "Name", value);
            }
        }

        public string DataType
        {
            get
            {
                return this.getvalue("DataType");
            }
            set
            {
                this.setvalue("DataType", value);
            }
        }

        /// <summary>
        /// Only the exact text "true" counts as true; "True", "1" or a missing value all read as
        /// false. The setter always writes lowercase "true" or "false", so a value written here
        /// reads back the same.
        /// </summary>
        public bool AllowBlank
        {
            get
            {
                if (this.getvalue("AllowBlank") == "true")
                {
                    return true;
                }
                return false;
            }
            set
            {
                if (value)
                {
                    this.setvalue("AllowBlank", "true");
                }
                else
                {
                    this.setvalue("AllowBlank", "false");
                }
            }
        }

        public string Prompt
        {
            get
            {
                return this.getvalue("Prompt");
            }
            set
            {
                this.setvalue("Prompt", value);
            }
        }

        /// <summary>
        /// Kept as free text rather than bool, so whatever string is stored is returned unchanged.
        /// </summary>
        public string Nullable
        {
            get
            {
                return this.getvalue("Nullable");
            }
            set
            {
                this.setvalue("Nullable", value);
            }
        }

        /// <summary>
        /// reportparameters.addreportparameter and its ReportParameter property call this with the
        /// ReportParameters node as parent.
        /// </summary>
        public void load()
        {
            xmlutil.appendnode(this.obj_ns, this.obj_parent, "<ReportParameter/>", "ReportParameter", true, out this.obj_reportparameter);
        }

        public bool ifexists
        {
            get
            {
                if (this.obj_reportparameter != null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// ret starts empty and is returned as-is when no node is loaded. Otherwise
        /// xmlutil.getvalue assigns it through its out parameter.
        /// </summary>
        private string getvalue(string str_name)
        {
            string ret = "";
            if (this.ifexists)
            {
                xmlutil.getvalue(this.obj_ns, this.obj_reportparameter, str_name, out ret);
            }
            return ret;
        }

        private void setvalue(string str_name, string str_value)
        {
            xmlutil.setvalue(this.obj_ns, this.obj_reportparameter, str_name, str_value);
        }

        /// <summary>
        /// Only the Dispose() path, which passes true, clears the references. The finalizer's false
        /// call changes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed && disposedStatus)
            {
                this.obj_reportparameter = null;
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

        ~reportparameter()
        {
            this.Dispose(false);
        }
    }
}
