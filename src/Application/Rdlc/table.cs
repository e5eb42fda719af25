/*
 * Wraps one Table element, found by name, and exposes its layout values and its structural parts.
 * Unlike the container wrappers, it does not append its own node. setparent and xmlnamespace are
 * set, then loadbyname looks up Table[@Name="..."] under the parent; reportitems.addtable does
 * this right after appending that element. Scalar values go through getvalue and setvalue on the
 * found node, and reads return "" when no table was found. details, tablegroups, header, footer
 * and tablecolumns are each created on demand by a getter that parents them on the table node and
 * runs their load.
 */
namespace Fendetec.Application.Rdlc
{
    using System;
    using System.Xml;
    using Fendetec.Util;

    public class table : IDisposable
    {
        /// <summary>
        /// The ReportItems node the table sits under; loadbyname searches its children.
        /// </summary>
        private XmlNode obj_parent;
        /// <summary>
        /// Set by loadbyname. It stays null when no Table with the requested name exists, which
        /// makes ifexists false.
        /// </summary>
        private XmlNode obj_table;
        private XmlNamespaceManager obj_ns;
        private bool IsDisposed = false;

        public table()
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
        /// The child element written is "DataSetName", with a capital S, while the property is
        /// spelled DatasetName. Keep the string as it is.
        /// </summary>
        public string DatasetName
        {
            get
            {
                return this.getvalue("DataSetName");
            }
            set
            {
                this.setvalue("DataSetName", value);
            }
        }

        /// <summary>
        /// Position and size are kept as text, such as "0.25in", and are not parsed.
        /// </summary>
        public string top
        {
            get
            {
                return this.getvalue("Top");
            }
            set
            {
                this.setvalue("Top", value);
            }
        }

        /// <summary>
        /// Only the exact text "true" reads as true. The setter writes lowercase "true" or "false".
        /// </summary>
        public bool KeepTogether
        {
            get
            {
                if (this.getvalue("KeepTogether") == "true")
                {
                    return true;
                }
                return false;
            }
            set
            {
                if (value)
                {
                    this.setvalue("KeepTogether", "true");
                }
                else
                {
                    this.setvalue("KeepTogether", "false");
                }
            }
        }

        public string height
        {
            get
            {
                return this.getvalue("Height");
            }
            set
            {
                this.setvalue("Height", value);
            }
        }

        /// <summary>
        /// Read from and written to the Name attribute of the table node, not a child element. No
        /// ifexists check is made here.
        /// </summary>
        public string name
        {
            get
            {
                string str;
                xmlutil.getattribute(this.obj_ns, this.obj_table, "Name", out str);
                return str;
            }
            set
            {
                xmlutil.setattribute(this.obj_ns, this.obj_table, "Name", value);
            }
        }

        public void loadbyname(string str_name)
        {
            xmlutil.getnode(this.obj_ns, this.obj_parent, "Table[@Name=\"" + str_name + "\"]", out this.obj_table);
        }

        /// <summary>
        /// Each part getter builds a new wrapper on every read, passes the table node and namespace
        /// manager, runs load, and logs rather than throws on failure. Call loadbyname first, or
        /// the parts get a null parent.
        /// </summary>
        public details getdetails
        {
            get
            {
                details details = new details();
                try
                {
                    details.setparent = this.obj_table;
                    details.xmlnamespace = this.obj_ns;
                    details.load();
                }
                catch (Exception exception)
                {
                    errorlogger.logerror(exception);
                }
                return details;
            }
        }

        public tablegroups gettablegroups
        {
            get
            {
                tablegroups groups = new tablegroups();
                try
                {
                    groups.setparent = this.obj_table;
                    groups.xmlnamespace = this.obj_ns;
                    groups.load();
                }
                catch (Exception exception)
                {
                    errorlogger.logerror(exception);
                }
                return groups;
            }
        }

        public header getheader
        {
            get
            {
                header header = new header();
                try
                {
                    header.setparent = this.obj_table;
                    header.xmlnamespace = this.obj_ns;
                    header.load();
                }
                catch (Exception exception)
                {
                    errorlogger.logerror(exception);
                }
                return header;
            }
        }

        public footer getfooter
        {
            get
            {
                footer footer = new footer();
                try
                {
                    footer.setparent = this.obj_table;
                    footer.xmlnamespace = this.obj_ns;
                    footer.load();
                }
                catch (Exception exception)
                {
                    errorlogger.logerror(exception);
                }
                return footer;
            }
        }

        public tablecolumns gettablecolumns
        {
            get
            {
                tablecolumns columns = new tablecolumns();
                try
                {
                    columns.setparent = this.obj_table;
                    columns.xmlnamespace = this.obj_ns;
                    columns.load();
                }
                catch (Exception exception)
                {
                    errorlogger.logerror(exception);
                }
                return columns;
            }
        }

        public bool ifexists
        {
            get
            {
                if (this.obj_table != null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The guard returns "" when loadbyname found nothing.
        /// </summary>
        private string getvalue(string str_name)
        {
            string ret = "";
            if (this.ifexists)
            {
                xmlutil.getvalue(this.obj_ns, this.obj_table, str_name, out ret);
            }
            return ret;
        }

        private void setvalue(string str_name, string str_value)
        {
            xmlutil.setvalue(this.obj_ns, this.obj_table, str_name, str_value);
        }

        /// <summary>
        /// Only the Dispose() path clears references; the finalizer call is a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed && disposedStatus)
            {
                this.obj_table = null;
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

        ~table()
        {
            this.Dispose(false);
        }
    }
}
