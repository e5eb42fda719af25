/*
 * Builds a new RDLC report definition or opens one from disk as an XmlDocument, then hands out
 * wrapper objects tied to its root Report element. Either loadfromfile followed by loadnamespace,
 * or add on its own, must run first, because together they set the document, report node and
 * namespace manager that every other member reads. Accessors such as body, pageheader and
 * ReportParameters create a fresh wrapper on each read, pass it the report node and namespace
 * manager, and call its load. Exceptions in those accessors are logged, not thrown, so a caller
 * can get back a wrapper that never finished loading.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Xml;
using System.Xml.Xsl;

using Fendetec.Util;

namespace Fendetec.Application.Rdlc
{
    public class rdlcreport : IDisposable
    {
        /// <summary>
        /// Stays null until loadfromfile or add runs; ifexists tests only this field.
        /// </summary>
        XmlDocument obj_xmldoc = null;
        /// <summary>
        /// Root Report element; getvalue, setvalue and every child wrapper use it as their parent.
        /// </summary>
        XmlNode obj_reportnode = null;
        XmlNamespaceManager obj_ns = null;

        public rdlcreport()
        {

        }

        /// <summary>
        /// Leaves the report node and namespace manager unset, so loadnamespace must run next. With
        /// XmlResolver set to null, Load does not fetch external resources the file refers to.
        /// </summary>
        public void loadfromfile(string str_path)
        {
            obj_xmldoc = new XmlDocument();
            obj_xmldoc.XmlResolver = null;
            obj_xmldoc.Load(str_path);
        }

        public void loadnamespace()
        {
            // Finds a top-level element named Report that has no namespace. If the file declares a
            // default namespace, nothing matches and Item(0) gives null, so the report node stays
            // null.
            obj_reportnode = obj_xmldoc.SelectNodes("Report").Item(0);
            // No prefixes are added to this manager, so the XPath lookups that use it match only
            // names with no namespace.
            obj_ns = new XmlNamespaceManager(obj_xmldoc.NameTable);
            obj_reportnode = obj_xmldoc.SelectNodes("Report", obj_ns).Item(0);
        }

        public XmlDocument getdocument
        {
            get
            {
                return obj_xmldoc;
            }
        }

        public XmlNode getnode
        {
            get
            {
                return obj_xmldoc.DocumentElement;
            }
        }

        /// <summary>
        /// Builds an empty skeleton; elements appear in the order of the concatenation. Body starts
        /// with a Height of 4.375in. The Report element carries no xmlns here, so the unprefixed
        /// "Report" lookup below finds it.
        /// </summary>
        public void add()
        {
            string str_static = "";
            str_static = str_static + "<Report>";
            str_static = str_static + "<DataSources/>";
            str_static = str_static + "<InteractiveHeight></InteractiveHeight>";
            str_static = str_static + "<InteractiveWidth></InteractiveWidth>";
            str_static = str_static + "<RightMargin></RightMargin> <LeftMargin></LeftMargin><BottomMargin></BottomMargin>";
            str_static = str_static + "<DataSets/>";
            str_static = str_static + "<Width></Width>";
            str_static = str_static + "<PageHeader/>";
            str_static = str_static + "<Body><Height>4.375in</Height></Body>";
            str_static = str_static + "<Language/>";
            str_static = str_static + "<TopMargin></TopMargin>";
            str_static = str_static + "</Report>";

            obj_xmldoc = new XmlDocument();
            obj_xmldoc.LoadXml(str_static);
            obj_reportnode = obj_xmldoc.SelectNodes("Report").Item(0);
            obj_ns = new XmlNamespaceManager(obj_xmldoc.NameTable);
            obj_reportnode = obj_xmldoc.SelectNodes("Report", obj_ns).Item(0);
        }

        /// <summary>
        /// Writes the report-definition namespace onto the Report element through
        /// xmlutil.setattribute; the report node must already be set by add or loadnamespace.
        /// </summary>
        public void setnamespace()
        {
            xmlutil.setattribute(obj_ns, obj_reportnode, "xmlns", "http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition");
        }

        public void savetofile(string str_path)
        {
            obj_xmldoc.Save(str_path);
        }

        /// <summary>
        /// This wrapper gets only its parent: no namespace manager and no load call, unlike the
        /// other accessors.
        /// </summary>
        public displayconfig displayconfig
        {
            get
            {
                displayconfig obj_display = new displayconfig();
                try
                {
                    obj_display.setparent = obj_reportnode;
                }
                catch (Exception ex)
                {
                    errorlogger.logerror(ex);
                }
                return obj_display;
            }
        }

        /// <summary>
        /// Each read builds a new wrapper and calls its load again; what load does when the element
        /// already exists is decided inside reportparameters.
        /// </summary>
        public reportparameters ReportParameters
        {
            get
            {
                reportparameters obj_repparam = new reportparameters();
                try
                {
                    obj_repparam.setparent = obj_reportnode;
                    obj_repparam.xmlnamespace = obj_ns;
                    obj_repparam.load();
                }
                catch (Exception ex)
                {
                    errorlogger.logerror(ex);
                }
                return obj_repparam;
            }
        }

        public body body
        {
            get
            {
                body obj_body = new body();
                try
                {
                    obj_body.xmlnamespace = obj_ns;
                    obj_body.setparent = obj_reportnode;
                    obj_body.load();
                }
                catch (Exception ex)
                {
                    errorlogger.logerror(ex);
                }
                return obj_body;
            }
        }

        /// <summary>
        /// The pageheader wrapper looks up the existing PageHeader element with xmlutil.getnode and
        /// does not create one. The skeleton from add includes an empty PageHeader, so that lookup
        /// finds it.
        /// </summary>
        public pageheader pageheader
        {
            get
            {
                pageheader obj_head = new pageheader();
                try
                {
                    obj_head.xmlnamespace = obj_ns;
                    obj_head.setparent = obj_reportnode;
                    obj_head.load();
                }
                catch (Exception ex)
                {
                    errorlogger.logerror(ex);
                }
                return obj_head;
            }
        }

        /// <summary>
        /// True once a document exists, even if the report node itself is null.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_xmldoc != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }


        /// <summary>
        /// Reads and writes the text of the Language child of Report.
        /// </summary>
        public string language
        {
            get
            {
                return getvalue("Language");
            }
            set
            {
                setvalue("Language", value);
            }
        }



        public void adddatasource(string str_name, out datasource obj_source)
        {
            XmlNode obj_new;
            datasource obj_datasource = null;
            XmlNode obj_datasources;
            xmlutil.getnode(obj_ns, obj_reportnode, "DataSources", out obj_datasources);

            if (obj_datasources != null)
            {
                xmlutil.appendnode(obj_ns, obj_datasources, "<DataSource Name=\"" + str_name + "\"><ConnectionProperties><DataProvider>SQL</DataProvider><ConnectString /> </ConnectionProperties></DataSource>", "DataSource[@Name=\"" + str_name + "\"]", true, out obj_new);
                if (obj_new != null)
                {
                    // The wrapper's parent is DataSources, not the new node; loadbyname finds the
                    // new node by its name.
                    obj_datasource = new datasource();
                    obj_datasource.setparent = obj_datasources;
                    obj_datasource.xmlnamespace = obj_ns;
                    obj_datasource.loadbyname(str_name);
                }
            }
            obj_source = obj_datasource;
            obj_datasources = null;
        }

        /// <summary>
        /// Returns a wrapper whenever DataSources exists, even if no DataSource has that name; how
        /// that case ends depends on datasource.loadbyname.
        /// </summary>
        public void getdatasource(string str_name, out datasource obj_source)
        {
            XmlNode obj_datasources;
            xmlutil.getnode(obj_ns, obj_reportnode, "DataSources", out obj_datasources);

            datasource obj_datasource = null;
            if (obj_datasources != null)
            {
                obj_datasource = new datasource();
                obj_datasource.setparent = obj_datasources;
                obj_datasource.xmlnamespace = obj_ns;
                obj_datasource.loadbyname(str_name);
            }
            obj_source = obj_datasource;
        }

        /// <summary>
        /// Works like adddatasource, but each new DataSet starts with an empty Fields element.
        /// </summary>
        public void adddataset(string str_name, out dataset obj_source)
        {
            string str_dataset = "<DataSet Name=\"" + str_name + "\"><Fields/></DataSet>";
            XmlNode obj_dataset, obj_datasets;

            xmlutil.getnode(obj_ns, obj_reportnode, "DataSets", out obj_datasets);
            obj_source = null;
            if (obj_datasets != null)
            {
                xmlutil.appendnode(obj_ns, obj_datasets, str_dataset, "DataSet[@Name=\"" + str_name + "\"]", true, out obj_dataset);
                if (obj_dataset != null)
                {
                    obj_source = new dataset();
                    obj_source.setparent = obj_datasets;
                    obj_source.xmlnamespace = obj_ns;
                    obj_source.loadbyname(str_name);
                }
            }
            obj_datasets = null;

        }

        /// <summary>
        /// Returns null only when the DataSets element is missing; otherwise the wrapper searches
        /// by name inside loadbyname.
        /// </summary>
        public void getdataset(string str_name, out dataset obj_source)
        {
            XmlNode obj_datasets;
            xmlutil.getnode(obj_ns, obj_reportnode, "DataSets", out obj_datasets);

            dataset obj_dataset = null;

            if (obj_datasets != null)
            {
                obj_dataset = new dataset();
                obj_dataset.setparent = obj_datasets;
                obj_dataset.xmlnamespace = obj_ns;
                obj_dataset.loadbyname(str_name);
            }
            obj_source = obj_dataset;
            obj_datasets = null;
        }

        //=============generic methods===================
        string getvalue(string str_name)
        {
            // Returns an empty string when no document has been created or loaded.
            string str_value = "";
            if (ifexists)
            {
                xmlutil.getvalue(obj_ns, obj_reportnode, str_name, out str_value);
            }
            return str_value;
        }

        void setvalue(string str_name, string str_value)
        {
            // Writes are dropped silently when there is no document, so setting language before
            // add or loadfromfile has no effect.
            if (ifexists == false)
            {
                return;
            }
            xmlutil.setvalue(obj_ns, obj_reportnode, str_name, str_value);
        }
        //=============generic methods===================

        #region "Dispose"
        bool IsDisposed;
        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposedStatus)
        {
            // Check to see if Dispose has already been called.
            if (!this.IsDisposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposedStatus)
                {
                    // Dispose managed resources.
                    obj_xmldoc = null;
                    // Only clears references, and only on the explicit Dispose path; after that,
                    // IsDisposed makes any later call do nothing.
                    obj_reportnode = null;
                    obj_ns = null;
                    IsDisposed = true;
                }
            }
        }

        // This Dispose method is needed to implement the IDisposable
        // interface.
        public void Dispose()
        {

            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Calls Dispose(false), which does nothing here because only the disposing branch clears
        /// fields.
        /// </summary>
        ~rdlcreport()
        {
            Dispose(false);
        }
        #endregion
    }
}
