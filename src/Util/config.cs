/*
 * Reads one company's settings from a server.xml file under a given install path and exposes them
 * as properties and methods, which also build folder paths, URLs and HTML fragments from them. The
 * constructor loads the document and picks the first company element whose id attribute matches
 * the given company id. It copies connection strings and database names from that element into
 * fields. When a tenant database id is given, it opens the session connection and runs a stored
 * procedure that may replace the data connection, data database and log database. Most getters
 * re-read the chosen company node on each call and return an empty string or a default when no
 * company matched. settenantdetails fills the locale, storage and tenant fields from a dataset the
 * caller supplies; until it runs, tenantid, tenantname and tenanttype keep their defaults.
 */
using System;
using System.Web;
using System.Data;
using System.Data.OleDb;
using System.Xml;
using System.Text.RegularExpressions;

namespace Fendetec.Util
{
    /// <summary>
    /// Holds the loaded document and the chosen company node for the object's whole life; Dispose
    /// only drops these two references.
    /// </summary>
    public class config : IDisposable
    {
        /// <summary>
        /// Whole parsed server.xml; install-wide values such as the install directory and the
        /// solrurl element are read from its document element rather than from the company node.
        /// </summary>
        private XmlDocument obj_xmldoc;
        /// <summary>
        /// Company element chosen in the constructor, or null when none matched; ifexist tests
        /// this, and most getters fall back to an empty string or a default when it is null.
        /// </summary>
        private XmlNode obj_node;

        /// <summary>
        /// These fields are filled once, in the constructor or in settenantdetails, and returned as
        /// they stand by the matching properties; each starts empty, so an unmatched company leaves
        /// empty strings rather than null.
        /// </summary>
        string str_session_conn = "";
        string str_data_conn = "";
        string str_dmsconn = "";
        string str_session_db = "";
        string str_config_db = "";
        string str_data_db = "";
        string str_log_db = "";
        string str_default_db = "";
        string str_localeid = "";
        string str_locale = "";
        string str_title = "";
        string str_storagepath = "";
        string str_tenantname = "";
        string str_serviceuser = "";
        /// <summary>
        /// Kept as given to the constructor, with null turned into an empty string, whether or not
        /// a company matched.
        /// </summary>
        string str_tenantdbid = "";
        /// <summary>
        /// Set only by settenantdetails and exposed as tenantid, which solrtenanturl appends to the
        /// base URL.
        /// </summary>
        string str_logtenantid = "";

        private bool IsDisposed;
        /// <summary>
        /// Stays 0 until settenantdetails parses column 7 of its first row.
        /// </summary>
        private int int_tenanttype;

        //Constructor for Fendetec config file
        public config(string str_karomienterprisepath, string str_tenantdbid, string str_companyid)
        {
            // The later tenant check tests the parameter, not this field, because the parameter
            // has the same name and hides it inside the constructor.
            this.str_tenantdbid = str_tenantdbid ?? "";
            obj_xmldoc = new XmlDocument();
            // XmlDocument.Load throws when the file cannot be read or parsed, so construction
            // fails instead of leaving an empty document.
            obj_xmldoc.Load(str_karomienterprisepath + @"\config\server.xml");
            obj_node = null;
            // A null company id is compared as an empty string, so it matches only a company whose
            // id attribute is empty.
            string str_match_companyid = str_companyid ?? "";
            // Scans the company elements in document order and keeps the first match; later
            // elements with the same id are never seen.
            foreach (XmlNode obj_companynode in obj_xmldoc.SelectNodes("//server/company"))
            {
                // Company elements without an id attribute are skipped instead of throwing.
                if (obj_companynode.Attributes != null && obj_companynode.Attributes["id"] != null && obj_companynode.Attributes["id"].Value == str_match_companyid)
                {
                    obj_node = obj_companynode;
                    break;
                }
            }
            // With no matching company every field but tenantdbid keeps its empty-string default,
            // and the tenant lookup is skipped even when a tenant id is given.
            if (this.ifexist)
            {
                // These values are copied once; edits made afterwards to the document through
                // basenode do not reach these fields, unlike the getters that read the node on
                // each call.
                xmlutil.getvalue(obj_node, "session_conn", out str_session_conn);
                xmlutil.getvalue(obj_node, "data_conn", out str_data_conn);
                xmlutil.getvalue(obj_node, "dms_conn", out str_dmsconn);
                xmlutil.getvalue(obj_node, "session_db", out str_session_db);
                xmlutil.getvalue(obj_node, "config_db", out str_config_db);
                xmlutil.getvalue(obj_node, "data_db", out str_data_db);
                xmlutil.getvalue(obj_node, "log_db", out str_log_db);
                xmlutil.getvalue(obj_node, "default_db", out str_default_db);
                // title and user are overwritten later when settenantdetails receives a row.
                xmlutil.getvalue(obj_node, "title", out str_title);
                xmlutil.getvalue(obj_node, "user", out str_serviceuser);

                // A null or empty tenant database id skips the database round trip and leaves the
                // values read from the XML in place.
                if (str_tenantdbid != "" && str_tenantdbid != null)
                {
                    // The lookup runs over the session connection string just read from the XML,
                    // so session_conn must be read before this point.
                    OleDbConnection obj_con = new OleDbConnection();
                    obj_con.ConnectionString = str_session_conn;
                    obj_con.Open();

                    // The return value is not used; failures arrive as rethrown exceptions.
                    this.gettenantdbdetails(ref obj_con, str_tenantdbid);

                    obj_con.Close();
                    obj_con.Dispose();
                    obj_con = null;
                }
            }
        }

        /// <summary>
        /// Runs the tenant_getdbdetails stored procedure for one tenant database id. When the first
        /// row's column 2 is 0 or does not parse as a number, columns 0, 1 and 3 replace the data
        /// connection, data database and log database. For example, a row whose column 2 is "5"
        /// leaves the XML values untouched, while "0" or an empty value switches to the row's
        /// values. Returns 0 on success; errors are logged and rethrown, so the initial -1 is never
        /// returned.
        /// </summary>
        private int gettenantdbdetails(ref OleDbConnection obj_con, string str_tenantdbid)
        {
            DataSet dataset_result = null;
            OleDbDataAdapter adp_result = null;
            int int_return_value = -1;

            int int_tenant_to_replicate = 0;
            try
            {
                dataset_result = new DataSet();
                OleDbCommand obj_cmd = new OleDbCommand("tenant_getdbdetails", obj_con);
                obj_cmd.CommandType = CommandType.StoredProcedure;
                // OleDb passes stored procedure parameters by position rather than by name, so
                // this value always binds to the procedure's first parameter.
                obj_cmd.Parameters.AddWithValue("@tenantdbid", str_tenantdbid);
                adp_result = new OleDbDataAdapter(obj_cmd);
                // Fill leaves an already open connection open, and the constructor opened this one
                // beforehand.
                adp_result.Fill(dataset_result);
                if (adp_result != null)
                {
                    adp_result.Dispose();
                }
                // Clearing the reference after disposal keeps the finally block from disposing the
                // adapter a second time.
                adp_result = null;

                if (dataset_result != null)
                {
                    // Expects at least one result set from the procedure; when the first table has
                    // no rows nothing is changed and the method still returns 0.
                    if (dataset_result.Tables[0].Rows.Count > 0)
                    {
                        if (!Int32.TryParse(dataset_result.Tables[0].Rows[0][2].ToString(), out int_tenant_to_replicate))
                        {
                            int_tenant_to_replicate = 0; //Default if empty
                        }

                        // Only a zero flag replaces the values; any other number keeps the ones
                        // read from the XML.
                        if (int_tenant_to_replicate == 0)
                        {
                            str_data_conn = "";
                            str_data_db = "";
                            str_log_db = "";
                            str_data_conn = dataset_result.Tables[0].Rows[0][0].ToString();
                            str_data_db = dataset_result.Tables[0].Rows[0][1].ToString();
                            str_log_db = dataset_result.Tables[0].Rows[0][3].ToString();
                        }
                    }
                    dataset_result.Dispose();
                }
                dataset_result = null;

                int_return_value = 0;
                return int_return_value;
            }
            catch (Exception e)
            {
                dataset_result = null;
                // Logs under a fixed location string, then rethrows the same exception with its
                // original stack.
                errorlogger.logerror(e, "Fendetec.Util.karomidb.gettenantdbdetails");

                throw;
            }
            finally
            {
                // Disposes the adapter only when an exception struck between its creation and the
                // normal disposal above.
                if (adp_result != null)
                {
                    adp_result.Dispose();
                }
                adp_result = null;
            }
        }

        /// <summary>
        /// Copies columns 0 to 7 of the first row of the first table into the locale id, locale,
        /// storage path, title, service user, log tenant id, tenant name and tenant type fields. It
        /// is internal, so only callers in the same assembly can supply the dataset. A null dataset
        /// or an empty first table changes nothing, and title and user then keep their XML values.
        /// </summary>
        internal void settenantdetails(DataSet obj_dataset)
        {
            if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
            {
                str_localeid = obj_dataset.Tables[0].Rows[0][0].ToString();
                str_locale = obj_dataset.Tables[0].Rows[0][1].ToString();
                str_storagepath = obj_dataset.Tables[0].Rows[0][2].ToString();
                str_title = obj_dataset.Tables[0].Rows[0][3].ToString();
                str_serviceuser = obj_dataset.Tables[0].Rows[0][4].ToString();
                str_logtenantid = obj_dataset.Tables[0].Rows[0][5].ToString();
                str_tenantname = obj_dataset.Tables[0].Rows[0][6].ToString();

                // A non-numeric type column leaves tenanttype at 0; for example "2" gives 2, while
                // "" gives 0.
                if (!Int32.TryParse(obj_dataset.Tables[0].Rows[0][7].ToString(), out int_tenanttype))
                {
                    int_tenanttype = 0; //Default if empty
                }
            }
        }

        /// <summary>
        /// Returns the live document, so edits callers make through it affect later getters that
        /// read from it.
        /// </summary>
        public XmlDocument basenode
        {
            get
            {
                return obj_xmldoc;
            }
        }

        /// <summary>
        /// Null when no company matched the constructor's id.
        /// </summary>
        public XmlNode companynode
        {
            get
            {
                return obj_node;
            }
        }

        /// <summary>
        /// Reads any named child value of the company node on demand; returns an empty string when
        /// no company matched.
        /// </summary>
        public string getnodevalue(string str_name)
        {
            string str_name_result = "";
            if (this.ifexist)
            {
                xmlutil.getvalue(obj_node, str_name, out str_name_result);
            }
            return str_name_result;
        }

        /// <summary>
        /// True only when the constructor found a company element with a matching id and Dispose
        /// has not run.
        /// </summary>
        public bool ifexist
        {
            get
            {
                if (obj_node != null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Reads the id attribute of the chosen element, which is the value it was matched on;
        /// solrcompanyurl appends this.
        /// </summary>
        public string companyid
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getattribute(null, obj_node, "id", out str_return_value);
                }
                return str_return_value;
            }
        }

        /// <summary>
        /// Reads the name attribute, which is separate from the name child element that bannerpath
        /// uses.
        /// </summary>
        public string companyname
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getattribute(null, obj_node, "name", out str_return_value);
                }
                return str_return_value;
            }
        }

        public string licensefilepath
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "licensefile", out str_return_value);
                }
                return str_return_value;
            }
        }
        

        /// <summary>
        /// The getters from here read one named child value of the company node on each call and
        /// return an empty string when no company matched.
        /// </summary>
        public string databasetype
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "databasetype", out str_return_value);
                }
                return str_return_value;
            }
        }
        public string dbdateformat
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "dbdateformat", out str_return_value);
                }
                return str_return_value;
            }
        }
        public string dbdatesep
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "dbdatesep", out str_return_value);
                }
                return str_return_value;
            }
        }
        public string disdateformat
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "disdateformat", out str_return_value);
                }
                return str_return_value;
            }
        }

        public string extdisplayformat
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "extdisplayformat", out str_return_value);
                }
                return str_return_value;
            }
        }

        public string extgriddatedisplayformat
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "extgriddatedisplayformat", out str_return_value);

                    // An empty or null value falls back to a fixed format string, but only when a
                    // company matched; with no match the result stays empty.
                    if (str_return_value == "" || str_return_value == null) str_return_value = "F j, Y"; //For compatibility
                }
                return str_return_value;
            }
        }

        public string domainname
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "domainname", out str_return_value);
                    if (str_return_value.IndexOf(":") <= 0)
                    {
                        str_return_value = "http://" + str_return_value;   //Append protocol if protocol not defined in the config
                    }
                }
                return str_return_value;
            }
        }
        public string website
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "website", out str_return_value);
                    // An empty website falls back to domainname, which already adds the http
                    // prefix when needed.
                    if (str_return_value=="" || str_return_value==null) str_return_value = domainname;
                }
                return str_return_value;
            }
        }

        public string dsnname
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "dsnname", out str_return_value);
                }
                return str_return_value;
            }
        }
        public string inputdateformat
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "inputdateformat", out str_return_value);
                }
                return str_return_value;
            }
        }
        public string inputdatesep
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "inputdatesep", out str_return_value);
                }
                return str_return_value;
            }
        }
        public string installdir
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    // The install directory comes from the document root and already ends in a
                    // backslash, so the result looks like "<install>\karomiweb\"; the ifexist
                    // guard still returns empty when no company matched.
                    str_return_value = karomienterprisedirectory();
                    str_return_value = str_return_value + @"karomiweb\";
                }
                return str_return_value;
            }
        }
        public string ldisdateformat
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "ldisdateformat", out str_return_value);
                }
                return str_return_value;
            }
        }
        /// <summary>
        /// Reads the company node's localeid element on each call, independent of the value
        /// settenantdetails stores.
        /// </summary>
        public string localeid
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "localeid", out str_return_value);
                }
                return str_return_value;
            }
        }
        public string patch
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "patch", out str_return_value);
                }
                return str_return_value;
            }
        }
        public string securitytype
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "securitytype", out str_return_value);
                }
                return str_return_value;
            }
        }
        public string smtp
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "smtp", out str_return_value);
                }
                return str_return_value;
            }
        }
        public string virtualfolder
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "virtualfolder", out str_return_value);
                }
                return str_return_value;
            }
        }
        public string webdavuri
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "webdavuri", out str_return_value);
                }
                return str_return_value;
            }
        }
        public string locale
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "locale", out str_return_value);
                }
                return str_return_value;
            }
        }
        /// <summary>
        /// Returns the service user read in the constructor, or the one settenantdetails wrote
        /// afterwards.
        /// </summary>
        public string user
        {
            get
            {
                return str_serviceuser;
            }
        }

        public string company_db
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "company_db", out str_return_value);
                }
                return str_return_value;
            }
        }
        /// <summary>
        /// Returns the title read in the constructor, or the one settenantdetails wrote afterwards.
        /// </summary>
        public string title
        {
            get
            {
                return str_title;
            }
        }

        /// <summary>
        /// The thumbnail getters read elements whose names differ from the property names:
        /// iconthumb, gridthumb, hoverthumb and viewthumb.
        /// </summary>
        public string thumbnail_icon
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "iconthumb", out str_return_value);
                }
                return str_return_value;
            }
        }
        public string thumbnail_grid
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "gridthumb", out str_return_value);
                }
                return str_return_value;
            }
        }

        public string mailpickupfolder
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "mailpickup", out str_return_value);

                    // Default folder - C:\Inetpub\mailroot\Pickup\
                    if (str_return_value == "" || str_return_value == null) str_return_value = @"C:\Inetpub\mailroot\Pickup\";

                }
                return str_return_value;
            }
        }

        public string mailsendor
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "mailsendor", out str_return_value);
                }
                return str_return_value;
            }
        }




        /// <summary>
        /// Missing, empty or non-numeric values give 1, even when no company matched, because the
        /// parse runs outside the ifexist guard; an explicit 0 is kept.
        /// </summary>
        public int refreshsession
        {
            get
            {
                string str_return_value = "";
                int int_return_value = 0;
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "refreshsession", out str_return_value);
                }
                if (!Int32.TryParse(str_return_value, out int_return_value))
                {
                    int_return_value = 1; //Default is 1
                }
                return int_return_value;
            }
        }
        /// <summary>
        /// Reads the element spelled dmsubscribe; parsing and the default of 1 work as in
        /// refreshsession.
        /// </summary>
        public int dmssubscribe
        {
            get
            {
                string str_return_value = "";
                int int_return_value = 0;
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "dmsubscribe", out str_return_value);
                }
                if (!Int32.TryParse(str_return_value, out int_return_value))
                {
                    int_return_value = 1; //Default is 1
                }
                return int_return_value;
            }
        }
        public string thumbnail_mouseover
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "hoverthumb", out str_return_value);
                }
                return str_return_value;
            }
        }

        public string thumbnail_fullscreen
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "viewthumb", out str_return_value);
                }
                return str_return_value;
            }
        }
        public int maxocrservices
        {
            get
            {
                string str_return_value = "";
                int int_return_value = 0;
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "maxocrservices", out str_return_value);
                    Int32.TryParse(str_return_value, out int_return_value);
                }
                // A failed parse and an explicit 0 both give 1, so the result is never 0; a
                // negative value such as -2 is kept.
                if (int_return_value == 0) int_return_value = 1;
                return int_return_value;
            }
        }

        public string bannerphysicalpath
        {
            get
            {
                string str_return_value = "fendetec";
                // Uses a fixed folder name rather than the company's name element, and is not
                // guarded by ifexist, so with no match only the relative tail after the empty
                // installdir remains.
                return installdir + @"\company\" + str_return_value + @"\header\";
            }
        }
        public string bannerpath
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    string str_tmp = "";
                    xmlutil.getvalue(obj_node, "name", out str_tmp);
                    // Builds a site-relative path from the company's name child element; for
                    // example a name of "north" gives "/company/north/header/".
                    str_return_value = "/company/" + str_tmp + "/header/";
                }
                return str_return_value;
            }
        }

        public string getauthenticationtype
        {
            get
            {
                // With no matched company this initial "1" survives and the result is DATABASE.
                string str_return_value = "1";
                string str_return = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "authtype", out str_return_value);
                }
                // "1" maps to DATABASE, "2" to NTLM, "3" to BASIC, and any other value the lookup
                // yields becomes CUSTOM.
                if (str_return_value == "1")
                {
                    str_return = "DATABASE";
                }
                else if (str_return_value == "2")
                {
                    str_return = "NTLM";
                }
                else if (str_return_value == "3")
                {
                    str_return = "BASIC";
                }
                else
                {
                    str_return = "CUSTOM";
                }
                return str_return;
            }
        }

        /// <summary>
        /// Reads the assemblypath attribute of the authtype child element; empty when the company
        /// or that element is missing. customassemblyname reads the name attribute of the same
        /// element.
        /// </summary>
        public string customassemblypath
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    XmlNode obj_authtypenode = obj_node.SelectSingleNode("authtype");
                    if (obj_authtypenode != null)
                    {
                        xmlutil.getattribute(null, obj_authtypenode, "assemblypath", out str_return_value);
                    }
                    obj_authtypenode = null;
                }
                return str_return_value;
            }
        }

        public string customassemblyname
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    XmlNode obj_authtypenode = obj_node.SelectSingleNode("authtype");
                    if (obj_authtypenode != null)
                    {
                        xmlutil.getattribute(null, obj_authtypenode, "name", out str_return_value);
                    }
                    obj_authtypenode = null;
                }
                return str_return_value;
            }
        }

        public string tempfolderpath()
        {
            string str_return_value = "";
            if (this.ifexist)
            {
                // Appends to installdir, which ends in a backslash, giving
                // "<install>\karomiweb\temp"; this and the paths built from it carry no trailing
                // backslash, so their sub-folders are added with a leading one.
                str_return_value = installdir + @"temp";
            }
            return str_return_value;
        }


        public string importfolderpath()
        {
            string str_return_value = "";
            if (this.ifexist)
            {
                str_return_value = tempfolderpath() + @"\import";
            }
            return str_return_value;
        }
        /// <summary>
        /// Temp folder directly under the install directory, separate from the web temp folder that
        /// tempfolderpath returns.
        /// </summary>
        public string karomienterprisetemppath()
        {
            string str_return_value = "";
            if (this.ifexist)
            {
                str_return_value = karomienterprisedirectory() + @"temp";
            }
            return str_return_value;
        }

        public string addonfolderpath()
        {
            string str_return_value = "";
            if (this.ifexist)
            {
                str_return_value = karomienterprisedirectory() + @"Addons";
            }
            return str_return_value;
        }

        /// <summary>
        /// Storage root under the install directory; the watchlist, views, flash report, flash
        /// template and search paths are built beneath it.
        /// </summary>
        public string storagefolderpath()
        {
            string str_return_value = "";
            if (this.ifexist)
            {
                str_return_value = karomienterprisedirectory() + @"storage";
            }
            return str_return_value;
        }

        public string watchliststoragepath()
        {
            string str_return_value = "";
            if (this.ifexist)
            {
                str_return_value = storagefolderpath() + @"\watchlist";
            }
            return str_return_value;
        }

        public string form_displaytopbutton
        {
            get
            {
                string str_return_value = "";
                if (this.ifexist)
                {
                    xmlutil.getvalue(obj_node, "form_displaytopbutton", out str_return_value);
                }
                return str_return_value;
            }
        }

        public string viewstoragepath()
        {
            string str_return_value = "";
            if (this.ifexist)
            {
                str_return_value = storagefolderpath() + @"\views";
            }
            return str_return_value;
        }

        public string flashstoragepath()
        {
            string str_return_value = "";
            if (this.ifexist)
            {
                str_return_value = storagefolderpath() + @"\flashreport";
            }
            return str_return_value;
        }

        public string flashtemplatepath()
        {
            string str_return_value = "";
            if (this.ifexist)
            {
                str_return_value = storagefolderpath() + @"\flashtemplate";
            }
            return str_return_value;
        }

        

        public string searchstoragepath()
        {
            string str_return_value = "";
            if (this.ifexist)
            {
                str_return_value = storagefolderpath() + @"\search";
            }
            return str_return_value;
        }

        /// <summary>
        /// Storage under the web folder, unlike storagefolderpath, which is under the install
        /// directory.
        /// </summary>
        public string webstoragefolderpath()
        {
            string str_return_value = "";
            if (this.ifexist)
            {
                str_return_value = installdir + @"storage";
            }
            return str_return_value;
        }
        /// <summary>
        /// DMS folder directly under the install directory; empty when no company matched.
        /// </summary>
        public string dmsenterprisedirectory()
        {
            string str_return_value = "";

            if (this.ifexist)
            {
                str_return_value = karomienterprisedirectory() + @"DMS";
            }
            return str_return_value;
        }
        /// <summary>
        /// Reads the karomienterprise element from the document root, not from the company node,
        /// and always adds a trailing backslash, which the callers rely on when they append names
        /// with no separator. It has no ifexist check, so it answers even when no company matched;
        /// an empty value yields a lone backslash.
        /// </summary>
        public string karomienterprisedirectory()
        {
            string str_return_value = "";

            xmlutil.getvalue(obj_xmldoc.DocumentElement, "karomienterprise", out str_return_value);
            str_return_value = str_return_value + @"\";

            return str_return_value;
        }

        

        public string solrurl()
        {
            string str_return_value = "";

            xmlutil.getvalue(obj_xmldoc.DocumentElement, "solrurl", out str_return_value);
            // A null from the lookup becomes an empty string, so callers can test against "".
            if(str_return_value==null) str_return_value ="";
            

            return str_return_value;
        }

        public string solrcompanyurl()
        {
            string str_return_value = "";
            string str_solrurl = solrurl();
            if(str_solrurl!="")
            {
                str_return_value = str_solrurl + @"/" + companyid;
            }

            return str_return_value;
        }

        /// <summary>
        /// Uses tenantid, which stays empty until settenantdetails runs; the URL then ends in a
        /// bare slash.
        /// </summary>
        public string solrtenanturl()
        {
            string str_return_value = "";
            string str_solrurl = solrurl();
            if (str_solrurl != "")
            {
                str_return_value = str_solrurl + @"/" + tenantid;
            }

            return str_return_value;
        }

        /// <summary>
        /// Returns the same value as installdir.
        /// </summary>
        public string webdirectory()
        {
            return installdir;
        }

        /// <summary>
        /// Always starts with a slash; for example virtualfolder "app" gives "/app", and
        /// helpfolderpath then gives "/app/help".
        /// </summary>
        public string virtualfolderpath
        {
            get
            {
                return "/" + virtualfolder;
            }
        }
        public string helpfolderpath
        {
            get
            {
                return virtualfolderpath + "/" + "help";
            }
        }
        /// <summary>
        /// Reports true in every case.
        /// </summary>
        public bool isvirtual
        {
            get
            {
                return true;

            }
        }

        /// <summary>
        /// Outside a web request the URL is returned unchanged. Inside one, it is prefixed with
        /// virtualfolderpath and given a kid query parameter that holds the session id. With folder
        /// "app", "/page.aspx" becomes "/app/page.aspx?kid=&lt;id&gt;", and "/page.aspx?a=1"
        /// becomes "/app/page.aspx?a=1&amp;kid=&lt;id&gt;". The URL is appended directly, so it
        /// needs its own leading slash.
        /// </summary>
        public string createurl(string str_url)
        {
            string str_return_url = "";
            str_return_url = str_url;
            if (HttpContext.Current != null)
            {
                string str_sessionid = glbfunctions.getsessionid();
                if (str_url.IndexOf("?") > 0)
                {
                    str_return_url = virtualfolderpath + str_url + "&kid=" + str_sessionid;
                }
                else
                {
                    str_return_url = virtualfolderpath + str_url + "?kid=" + str_sessionid;
                }
            }
            return str_return_url;
        }

        public string createlink(string str_url, string str_title)
        {
            // Wraps the result of createurl in an anchor, followed by a separator glyph in a
            // LinkSeperator font element.
            return "<a href=\"" + createurl(str_url) + "\">" + str_title + "</a>"
                                    + "<font class=\"LinkSeperator\"> &#187; </font>";
        }

        /// <summary>
        /// Missing or non-numeric values give 0, 0 and 1 are kept, and any other number such as 5
        /// becomes 1; securityquestion, showdiff, showdownloadoriginal and setserversession clamp
        /// the same way.
        /// </summary>
        public int flashupload()
        {
            int int_return = 0;
            string str_return = "";
            if (this.ifexist)
            {
                xmlutil.getvalue(obj_node, "flashupload", out str_return);
            }
            if (!Int32.TryParse(str_return, out int_return))
            {
                int_return = 0;
            }
            if (int_return != 0 && int_return != 1) int_return = 1;
            return int_return;
        }

        public int workflowcomparexml()
        {
            int int_return = 0;
            string str_return = "";
            if (this.ifexist)
            {
                xmlutil.getvalue(obj_node, "workflowcomparexml", out str_return);
            }
            if (!Int32.TryParse(str_return, out int_return))
            {
                int_return = 0;
            }
            // Unlike the other flags, only an exact 1 gives 1; 5 or any non-numeric value gives 0.
            if (int_return != 1) int_return = 0;
            return int_return;
        }

        public int securityquestion()
        {
            int int_return = 0;
            string str_return = "";
            if (this.ifexist)
            {
                xmlutil.getvalue(obj_node, "securityquestion", out str_return);
            }
            if (!Int32.TryParse(str_return, out int_return))
            {
                int_return = 0;
            }
            if (int_return != 0 && int_return != 1) int_return = 1;
            return int_return;
        }

        public int showdiff()
        {
            int int_return = 0;
            string str_return = "";
            if (this.ifexist)
            {
                xmlutil.getvalue(obj_node, "showdiff", out str_return);
            }
            if (!Int32.TryParse(str_return, out int_return))
            {
                int_return = 0;
            }
            if (int_return != 0 && int_return != 1) int_return = 1;
            return int_return;
        }

        /// <summary>
        /// Defaults to 1 when the value is missing or non-numeric, and keeps any number given,
        /// including values other than 0 and 1.
        /// </summary>
        public int supportdbstorage()
        {
            int int_return = 1;
            string str_return = "";
            if (this.ifexist)
            {
                xmlutil.getvalue(obj_node, "supportdbstorage", out str_return);
            }
            if (!Int32.TryParse(str_return, out int_return))
            {
                int_return = 1;
            }
            return int_return;
        }

        /// <summary>
        /// Defaults to 0 and returns the parsed number without clamping; logonlyauditedevent and
        /// debugmode work the same way.
        /// </summary>
        public int supportallextension()
        {
            int int_return = 0;
            string str_return = "";
            if (this.ifexist)
            {
                xmlutil.getvalue(obj_node, "supportallextension", out str_return);
            }
            if (!Int32.TryParse(str_return, out int_return))
            {
                int_return = 0;
            }
            return int_return;
        }

        

        public int logonlyauditedevent()
        {
            int int_return = 0;
            string str_return = "";
            if (this.ifexist)
            {
                xmlutil.getvalue(obj_node, "logonlyauditedevent", out str_return);
            }
            if (!Int32.TryParse(str_return, out int_return))
            {
                int_return = 0;
            }
            return int_return;
        }


        public int showdownloadoriginal()
        {
            int int_return = 0;
            string str_return = "";
            if (this.ifexist)
            {
                xmlutil.getvalue(obj_node, "showdownloadoriginal", out str_return);
            }
            if (!Int32.TryParse(str_return, out int_return))
            {
                int_return = 0;
            }
            if (int_return != 0 && int_return != 1) int_return = 1;
            return int_return;
        }
        public int setserversession()
        {
            int int_return = 0;
            string str_return = "";
            if (this.ifexist)
            {
                xmlutil.getvalue(obj_node, "setserversession", out str_return);
            }
            if (!Int32.TryParse(str_return, out int_return))
            {
                int_return = 0;
            }
            if (int_return != 0 && int_return != 1) int_return = 1;
            return int_return;
        }




        


        /// <summary>
        /// Redirects to the data error page when a required value is null or blank, or when a
        /// non-empty value holds anything but ASCII letters and digits; for example "abc123"
        /// passes, while "a-b" or " " redirects. It needs a current HTTP context. Response.Redirect
        /// with one argument ends the request, so the second check is not reached after the first
        /// redirect.
        /// </summary>
        public void checkinput(string str_data,bool bool_isempty)
        {
            string str_redirect_url = "/fendetec/error/dataerror.aspx";
            if (bool_isempty)
            {
                if (str_data == null || str_data.Trim() == "")
                {
                    HttpContext.Current.Response.Redirect(str_redirect_url);
                }
            }

            if (str_data != "" && str_data != null && !Regex.IsMatch(str_data, "^[a-zA-Z0-9]+$"))
            {
                HttpContext.Current.Response.Redirect(str_redirect_url);
            }
        }

        public int debugmode()
        {
            int int_return = 0;
            string str_return = "";
            if (this.ifexist)
            {
                xmlutil.getvalue(obj_node, "debug", out str_return);
            }
            if (!Int32.TryParse(str_return, out int_return))
            {
                int_return = 0;
            }
            return int_return;
        }


        /// <summary>
        /// "css" gives only the stylesheet link, "js" only the two script tags, and any other type,
        /// including null or empty, gives all three. A null or empty culture becomes en-US; for
        /// example "fr-FR" points at lang.fr-FR.js under the virtual folder.
        /// </summary>
        public string extjsincludes(string str_type, string str_userculture)
        {
            string str_strinclude = "";

            if (str_type == null || str_type == "") str_type = "both";
            if (str_userculture == null || str_userculture == "") str_userculture = "en-US";

            if (str_type == "css")
            {
                str_strinclude = str_strinclude + @"<link rel=""stylesheet"" href=""" + virtualfolderpath + @"/extjs/compressed/extjs.css"" />";
            }
            else if (str_type == "js")
            {
                str_strinclude = str_strinclude + "\n\t" + @"<script type=""text/javascript"" src=""" + virtualfolderpath + @"/extjs/compressed/extjs.js""></script>";
                str_strinclude = str_strinclude + "\n\t" + @"<script type=""text/javascript"" src=""" + virtualfolderpath + @"/extjs/language/lang." + str_userculture + ".js\"></script>";
            }
            else
            {
                str_strinclude = str_strinclude + @"<link rel=""stylesheet"" href=""" + virtualfolderpath + @"/extjs/compressed/extjs.css"" />";
                str_strinclude = str_strinclude + "\n\t" + @"<script type=""text/javascript"" src=""" + virtualfolderpath + @"/extjs/compressed/extjs.js""></script>";
                str_strinclude = str_strinclude + "\n\t" + @"<script type=""text/javascript"" src=""" + virtualfolderpath + @"/extjs/language/lang." + str_userculture + ".js\"></script>";

            }

            return str_strinclude;
        }

        public string weburi
        {
            get
            {
                string str_return_value = "";
                if (HttpContext.Current != null)
                {
                    string str_servername;
                    string str_serverport = "";
                    str_servername = HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString();
                    str_serverport = HttpContext.Current.Request.ServerVariables["SERVER_PORT"].ToString();
                    if (HttpContext.Current.Request.ServerVariables["HTTPS"].ToString() != "off")
                    {
                        str_return_value = "https://" + str_servername;
                    }
                    else
                    {
                        str_return_value = "http://" + str_servername;
                    }
                    if (str_serverport != "" && str_serverport != "80")
                    {
                        str_return_value = str_return_value + ":" + str_serverport;
                    }
                }
                return str_return_value;
            }
        }

        private string AuthNegotiateMethod(int AuthLength)
        {
            //disabled NTLM
            return "";
        }

        /// <summary>
        /// The connection and database properties from here return the values fixed in the
        /// constructor; data_conn, data_db and log_db may instead hold the values
        /// gettenantdbdetails wrote.
        /// </summary>
        public string session_conn
        {
            get
            {
                return str_session_conn;
            }
        }
        public string data_conn
        {
            get
            {
                return str_data_conn;
            }
        }

        public string dms_conn
        {
            get
            {
                return str_dmsconn;
            }
        }

        public string session_db
        {
            get
            {
                return str_session_db;
            }
        }
        public string config_db
        {
            get
            {
                return str_config_db;
            }
        }
        public string data_db
        {
            get
            {
                return str_data_db;
            }
        }
        public string log_db
        {
            get
            {
                return str_log_db;
            }
        }

        public string default_db
        {
            get
            {
                return str_default_db;
            }
        }

        /// <summary>
        /// Returns the log tenant id from settenantdetails, not the tenant database id given to the
        /// constructor.
        /// </summary>
        public string tenantid
        {
            get
            {
                return str_logtenantid;
            }
        }
        public string tenantname
        {
            get
            {
                return str_tenantname;
            }
        }

        /// <summary>
        /// The id given to the constructor, or an empty string when null was passed.
        /// </summary>
        public string tenantdbid
        {
            get
            {
                return str_tenantdbid;
            }
        }
        public int tenanttype
        {
            get
            {
                return int_tenanttype;
            }
        }
        public string getkaromidllpath()
        {
            string str_returnpath = "";
            // When devserver() returns 1, returns the location of the last loaded assembly whose
            // full name starts with "App_Code.", or empty if there is none.
            if(glbfunctions.devserver()==1)
            {
                // GetAssemblies is called again on each pass, and later matches overwrite earlier
                // ones.
                for (int i = 0; i < AppDomain.CurrentDomain.GetAssemblies().Length; i++)
                {
                        if (AppDomain.CurrentDomain.GetAssemblies()[i].FullName.StartsWith("App_Code."))
                        {
                        str_returnpath= AppDomain.CurrentDomain.GetAssemblies()[i].Location;
                        }
                }
            }
            else
            {
                // installdir already ends in a backslash, giving "...\karomiweb\bin\Fendetec.dll".
                str_returnpath = this.installdir + @"bin\Fendetec.dll";
            }
            return str_returnpath;
        }
        public string servername()
        {
            // Returns a fixed name that does not depend on the configuration.
            return "FendetecV4";
        }
        /// <summary>
        /// After this runs the node is null, so getters guarded by ifexist return their defaults.
        /// </summary>
        public void Dispose()
        {
            // Dispose of unmanaged resources. 
            Dispose(true);
            // Suppress finalization
            GC.SuppressFinalize(this);
            
        }

        /// <summary>
        /// Clears the references only once and only on the explicit Dispose path; the finalizer
        /// passes false, which does nothing here.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_node = null;
                    obj_xmldoc = null;
                    this.IsDisposed = true;

                }
            }
        }
        ~config()
        {
            Dispose(false);
        }
    }
}
