/*
 * Represents one web service record from the portal_webservice table and manages those records:
 * loading by id or all at once, inserting, updating, deleting, listing with a tenant filter, and
 * carrying a record through an XML document. The record is held as a single-row DataSet that the
 * accessors read. It arrives either from load(string) or from datarow, which webservicelist uses
 * to give each list entry its own copy of a row. db must be set before any database or logging
 * call, and loggedinuser before the add overload that generates an id. import chains load, delete,
 * add and load, and reinserts the previous row if the new one cannot be added.
 */
using System;
using System.Linq;
using System.Xml;
using System.IO;
using System.Data;
namespace Fendetec.Webservice
{
    public class clientwebservice : IDisposable
    {

        private Fendetec.Util.karomidb obj_db = null;
        private Fendetec.Security.user obj_user = null;
        /// <summary>
        /// The current record: replaced by load(string) and datarow, read by every accessor, and
        /// put back by import when an insert fails.
        /// </summary>
        private DataSet obj_dataset = null;

        private bool IsDisposed = false;


        public clientwebservice()
        {

        }

        public Fendetec.Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        public Fendetec.Security.user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }

        /// <summary>
        /// Clone copies the parent's tables and columns but no rows, and ImportRow then adds a copy
        /// of the given row. This object therefore owns a one-row table independent of the parent,
        /// which can be disposed afterwards. The parent's first table must have the column layout
        /// the accessors expect.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {

            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        public bool ifexists
        {
            get
            {
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                    return true;
                else
                    return false;
            }
        }

        public string id
        {
            get
            {
                // Positional reads rely on selectedcolumns: 0 webservice_id, 1 webservice_uri, 2
                // webservice_name, 3 time_out, 4 auth_type, 5 method, 6 username, 7 password, 8
                // domain, 9 isactive; access_type and tenant_id are read by name below.
                if (ifexists == true)
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                else
                    return null;
            }
        }

        public string webserviceuri
        {
            get
            {
                if (ifexists == true)
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                else
                    return null;
            }
        }

        public string webservicename
        {
            get
            {
                if (ifexists == true)
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                else
                    return null;
            }
        }

        public int timeout
        {
            get
            {
                // The column value is converted from its string form, so a stored 30 yields 30;
                // with no row loaded the result is 0 rather than null.
                if (ifexists == true)
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][3].ToString());
                else
                    return 0;
            }
        }

        public int authtype
        {
            get
            {
                if (ifexists == true)
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][4].ToString());
                else
                    return 0;
            }
        }

        public string method
        {
            get
            {
                if (ifexists == true)
                    return obj_dataset.Tables[0].Rows[0][5].ToString();
                else
                    return null;
            }
        }

        public string username
        {
            get
            {
                if (ifexists == true)
                    return obj_dataset.Tables[0].Rows[0][6].ToString();
                else
                    return null;
            }
        }

        public string password
        {
            get
            {
                if (ifexists == true)
                    return obj_dataset.Tables[0].Rows[0][7].ToString();
                else
                    return null;
            }
        }

        public string domain
        {
            get
            {
                if (ifexists == true)
                    return obj_dataset.Tables[0].Rows[0][8].ToString();
                else
                    return null;
            }
        }

        public int isactive
        {
            get
            {
                if (ifexists == true)
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][9].ToString());
                else
                    return 0;
            }
        }

        public int accesstype
        {
            get
            {
                if (ifexists == true)
                {
                    int int_accesstype = 0;
                    // TryParse leaves 0 when the value is empty or not numeric, so this accessor
                    // yields 0 in that case instead of throwing.
                    int.TryParse(obj_dataset.Tables[0].Rows[0]["access_type"].ToString(), out int_accesstype);

                    return int_accesstype;
                }
                else
                    return 0;
            }
        }

        public string tenantid
        {
            get
            {
                if (ifexists == true)
                    return obj_dataset.Tables[0].Rows[0]["tenant_id"].ToString();
                else
                    return null;
            }
        }



        public string selectedcolumns
        {
            get
            {
                // The order here fixes the indexes used by the positional accessors; add, edit and
                // the XML methods list the same columns by name.
                return @"webservice_id,webservice_uri,webservice_name,time_out,auth_type,method,username,password,domain,isactive,access_type,tenant_id";
            }
        }

        private string gettenantcondition()
        {
            string str_cond = "";

            // Tenant type 5 sees its own access_type 1 rows plus every access_type 2 row; any
            // other tenant type also sees every access_type 3 row. For tenant T1 of type 2, a T2
            // row with access_type 3 is included, while a type 5 tenant does not see that row.
            if (obj_db.tenanttype == 5)
            {
                str_cond = @"((portal_webservice.tenant_id='" + obj_db.tenantid + @"' and access_type=1) or access_type=2)";
            }
            else
            {
                str_cond = @"((portal_webservice.tenant_id='" + obj_db.tenantid + @"' and access_type=1) or access_type in (2,3) )";
            }

            return str_cond;
        }

        public int load(string str_webserviceid)
        {
            string str_sql = "";
            int int_err = -1;
            try
            {
                // Replaces the held record with the row for this id. If none matches, ifexists
                // turns false and the accessors return null or 0.
                str_sql = "select " + this.selectedcolumns + " from " + obj_db.configdb + "portal_webservice  " + obj_db.nolock +
                    " where webservice_id='" + str_webserviceid.Replace("'", "''") + "'";


                int_err = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (System.Exception e)
            {
                obj_db.logerror(e, "", str_sql);
            }

            return int_err;
        }
        /// <summary>
        /// The out parameter shares the field's name, so this overload fills the caller's DataSet
        /// with every row, without the tenant filter, and leaves the held record untouched.
        /// </summary>
        public int load(out DataSet obj_dataset)
        {
            int int_err = -1;
            obj_dataset = null;
            string str_sql = "";
            try
            {
                str_sql = "select " + this.selectedcolumns + " from " + obj_db.configdb + "portal_webservice " + obj_db.nolock;


                int_err = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (System.Exception e)
            {
                obj_db.logerror(e, "", str_sql);
            }

            return int_err;
        }

        public int add(string str_webservice_uri, string str_webservice_name, int int_time_out, int int_auth_type, string str_method,
            string str_username, string str_password, string str_domain, int int_isactive, int int_accesstype)
        {
            int int_err = -1;
            string str_webserviceid = "";
            try
            {
                // Reads obj_user.user_kid, so loggedinuser must be set. Otherwise the exception is
                // logged and -1 is returned without inserting.
                str_webserviceid = Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid);

                int_err = add(str_webserviceid, str_webservice_uri, str_webservice_name, int_time_out, int_auth_type, str_method, str_username, str_password,
                    str_domain, int_isactive, int_accesstype);
            }
            catch (System.Exception e)
            {
                obj_db.logerror(e, "", "");
            }
            return int_err;
        }
        public int add(string str_webserviceid, string str_webservice_uri, string str_webservice_name, int int_time_out, int int_auth_type, string str_method,
            string str_username, string str_password, string str_domain, int int_isactive, int int_accesstype)
        {
            int int_err = -1;
            string str_sql = "";
            try
            {
                // tenant_id always comes from db.tenantid, so a record belongs to the tenant whose
                // db inserts it. String values have single quotes doubled, and integers are
                // written as decimal text.
                str_sql = "insert into " + obj_db.configdb + "portal_webservice" + obj_db.rowlock + "(webservice_id,webservice_uri,webservice_name,time_out,auth_type,method,username,password,domain,isactive,access_type,tenant_id )" +
                "values('" + str_webserviceid.Replace("'", "''") + "','" + str_webservice_uri.Replace("'", "''") + "','" + str_webservice_name.Replace("'", "''") +
                "'," + int_time_out + "," + int_auth_type + ",'" + str_method.Replace("'", "''") + "','" + str_username.Replace("'", "''") + "','" + str_password.Replace("'", "''") +
                "','" + str_domain.Replace("'", "''") + "'," + int_isactive + "," + int_accesstype + ",'" + obj_db.tenantid + "')";


                int_err = obj_db.Execute(str_sql);
            }
            catch (System.Exception e)
            {
                obj_db.logerror(e, "", "");
            }
            return int_err;
        }


        public int edit(string str_webserviceid, string str_webservice_uri, string str_webservice_name, int int_time_out, int int_auth_type, string str_method,
            string str_username, string str_password, string str_domain, int int_isactive, int int_accesstype)
        {
            int int_err = -1;
            string str_sql = "";
            try
            {
                // Updates every column except webservice_id and tenant_id, so an edit never moves
                // a record to another tenant.
                str_sql = "update " + obj_db.configdb + "portal_webservice" + obj_db.rowlock +
                    "set webservice_uri = '" + str_webservice_uri.Replace("'", "''") + "'" +
                    ",webservice_name = '" + str_webservice_name.Replace("'", "''") + "'" +
                    ",time_out =  " + int_time_out + "" +
                    ",auth_type =  " + int_auth_type + "" +
                    ",method = '" + str_method.Replace("'", "''") + "'" +
                    ",username = '" + str_username.Replace("'", "''") + "'" +
                    ",password = '" + str_password.Replace("'", "''") + "'" +
                    ",domain = '" + str_domain.Replace("'", "''") + "'" +
                    ",isactive =  " + int_isactive + "" +
                    ",access_type =  " + int_accesstype + "" +
                    "where webservice_id= '" + str_webserviceid.Replace("'", "''") + "'";


                int_err = obj_db.Execute(str_sql);
            }
            catch (System.Exception e)
            {
                obj_db.logerror(e, "", "");
            }
            return int_err;
        }

        public int delete()
        {
            int int_err = -1;
            string str_sql = "";
            try
            {
                // Deletes the row whose id is held in this object, so a record must be loaded
                // first. With none loaded, id is null, the Replace call throws, and the exception
                // is logged with -1 returned.
                str_sql = "delete from " + obj_db.configdb + "portal_webservice" +
                    " where webservice_id= '" + this.id.Replace("'", "''") + "'";

                int_err = obj_db.Execute(str_sql);
            }
            catch (System.Exception e)
            {
                obj_db.logerror(e, "", str_sql);
            }
            return int_err;
        }

        public int getitems(out DataSet obj_ds)
        {
            int int_err = -1;
            obj_ds = null;
            string str_sql = "";
            try
            {
                // Unlike load(out DataSet), this listing applies gettenantcondition and returns
                // only records visible to the current tenant.
                str_sql = "select " + this.selectedcolumns + " from " + obj_db.configdb + "portal_webservice portal_webservice " + obj_db.nolock +
                "where " + gettenantcondition();


                int_err = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (System.Exception e)
            {
                obj_db.logerror(e, "Fendetec.Webservice.clientwebservice", str_sql);
            }
            return int_err;
        }

        #region Export Import



        public int export(string str_path)//during export
        {
            string str_xml = "";
            string str_file = "";
            try
            {
                export(out str_xml);
                // The file is named after the record id inside the given folder; for example,
                // folder exp and id 42 give exp\42.xml. The method returns 0 whatever happens;
                // failures only reach the log.
                str_file = str_path + "\\" + this.id + ".xml";
                addfile(str_file, str_xml);
            }
            catch (System.Exception e)
            {
                obj_db.logerror(e, "Fendetec.Webservice.client.export(path)", "");
            }

            return 0;
        }
        public int export(out string str_xml)
        {
            str_xml = "";
            int int_err = -1;
            string str_webxml = "";
            try
            {
                // The record id travels as the id attribute of the outer Object element, which
                // import reads to decide whether it replaces an existing row; the record's fields
                // go in a nested Webservice element.
                str_xml = "<Object id=\"" + Fendetec.Util.glbfunctions.encodexml(this.id) + "\" type=\"" + Fendetec.Util.glbfunctions.encodexml("2403") + "\">";
                getwebservicexml(out str_webxml);
                str_xml = str_xml + str_webxml;
                str_xml = str_xml + "</Object>";
                int_err = 0;
            }
            catch (System.Exception e)
            {
                obj_db.logerror(e, "Fendetec.Webservice.clientwebservice.export(xml)", "");
                int_err = -1;
            }
            return int_err;
        }
        private int getwebservicexml(out string str_webxml)
        {
            int int_err = 0;
            str_webxml = "";
            // Attribute names here must match those read in getwebservicedetails, including
            // time_out and auth_type with underscores. Neither the id nor tenant_id is written in
            // this element, so import takes the tenant from the importing db.
            str_webxml = "<Webservice webserviceuri=\"" + Fendetec.Util.glbfunctions.encodexml(this.webserviceuri) + "\" webservicename=\"" + Fendetec.Util.glbfunctions.encodexml(this.webservicename) +
                        "\" time_out=\"" + Fendetec.Util.glbfunctions.encodexml(this.timeout.ToString()) +
                        "\" auth_type=\"" + Fendetec.Util.glbfunctions.encodexml(this.authtype.ToString()) +
                        "\" method=\"" + Fendetec.Util.glbfunctions.encodexml(this.method) + "\" username=\"" + Fendetec.Util.glbfunctions.encodexml(this.username) +
                        "\" password=\"" + Fendetec.Util.glbfunctions.encodexml(this.password) + "\" domain=\"" + Fendetec.Util.glbfunctions.encodexml(this.domain) +
                        "\" isactive=\"" + Fendetec.Util.glbfunctions.encodexml(this.isactive.ToString()) +
                        "\" accesstype=\"" + Fendetec.Util.glbfunctions.encodexml(this.accesstype.ToString()) + "\" ></Webservice>";

            return int_err;
        }
        private int addfile(string str_filename, string str_xml)
        {
            int int_err = 0;
            System.IO.FileStream fs;
            System.IO.StreamWriter ts;

            try
            {
                // Empty or null XML writes nothing and still returns 0.
                if (str_xml != null && str_xml != "")
                {
                    // FileMode.CreateNew fails if the file already exists, so any earlier export
                    // of the same record is deleted first.
                    if (System.IO.File.Exists(str_filename))
                    {
                        System.IO.File.Delete(str_filename);
                    }
                    fs = new System.IO.FileStream(str_filename, System.IO.FileMode.CreateNew, System.IO.FileAccess.Write);
                    ts = new System.IO.StreamWriter(fs);
                    ts.BaseStream.Seek(0, System.IO.SeekOrigin.End);
                    ts.Write(str_xml.ToString());
                    ts.Flush();
                    ts.Close();
                    ts.Dispose();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Webservice.clientwebservice.addfile", "");
                int_err = -1;
            }

            return int_err;
        }
        public int import(string str_xml)//import
        {
            int int_err = -1;
            string xmlnewid = "";

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external DTDs or entities referenced by the document are not
                // fetched while parsing.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(str_xml);
                XmlNode xmlMainNode = xmlDoc.SelectSingleNode("//Object");
                Fendetec.Util.xmlutil.getattribute(null, xmlMainNode, "id", out xmlnewid);

                // Loading the incoming id first tells whether this import replaces an existing
                // record.
                int_err = this.load(xmlnewid);
                if (int_err != 0)
                    return int_err;

                // A record with that id belonging to another tenant is left as is, and the import
                // returns -1.
                if (this.ifexists == true && this.tenantid != obj_db.tenantid)
                    return -1;

                bool bln_existed = this.ifexists;
                // Keeps the existing row's DataSet. Later loads only reassign the field, so this
                // reference still holds the old values if they must be reinserted.
                DataSet obj_olddataset = obj_dataset;

                if (this.ifexists == true)
                {
                    int_err = this.delete();
                    if (int_err != 0)
                        return int_err;
                }

                // Deleting before inserting lets the same id be reused. If the insert fails for a
                // record that existed, the saved row is put back and reinserted with its old
                // values, yet the method still returns the insert's failure code.
                int_err = addwebservice(xmlDoc, xmlnewid);

                if (int_err != 0 && bln_existed == true)
                {
                    obj_dataset = obj_olddataset;
                    this.add(this.id, this.webserviceuri, this.webservicename, this.timeout, this.authtype, this.method, this.username, this.password,
                        this.domain, this.isactive, this.accesstype);
                }


                xmlDoc = null;
                xmlMainNode = null;

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Webservice.clientwebservice.import(xml)", "");
                int_err = -1;
            }
            return int_err;
        }
        /// <summary>
        /// Only forwards to getwebservicedetails, adding its own error logging.
        /// </summary>
        private int addwebservice(XmlDocument obj_xmldoc, string str_webserviceid)
        {
            int int_err = -1;

            try
            {

                int_err = getwebservicedetails(obj_xmldoc, str_webserviceid);
                if (int_err != 0)
                    return int_err;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Portal.webservice.addwebservice", "");
                int_err = -1;
            }

            return int_err;
        }

        private int getwebservicedetails(XmlDocument obj_xmldoc, string str_webserviceid)
        {

            int int_err = -1;

            string webservicename = "";
            string webserviceuri = "";

            string time_out = "";
            string auth_type = "";
            string method = "";
            string username = "";
            string password = "";
            string domain = "";
            string isactive = "";
            string accesstype = "";


            // int.TryParse writes 0 to its out argument whenever parsing fails, so these starting
            // values are replaced: a missing auth_type or isactive ends up 0, not 1.
            int time_outoutput = 0;
            int auth_typeoutput = 1;
            int isactiveoutput = 1;
            int accesstypeoutput = 0;


            try
            {

                XmlNode xmlNode = obj_xmldoc.SelectSingleNode("//Object/Webservice");

                Fendetec.Util.xmlutil.getattribute(null, xmlNode, "webservicename", out webservicename);
                Fendetec.Util.xmlutil.getattribute(null, xmlNode, "webserviceuri", out webserviceuri);


                Fendetec.Util.xmlutil.getattribute(null, xmlNode, "time_out", out time_out);
                Fendetec.Util.xmlutil.getattribute(null, xmlNode, "auth_type", out auth_type);
                Fendetec.Util.xmlutil.getattribute(null, xmlNode, "method", out method);
                Fendetec.Util.xmlutil.getattribute(null, xmlNode, "username", out username);
                Fendetec.Util.xmlutil.getattribute(null, xmlNode, "password", out password);
                Fendetec.Util.xmlutil.getattribute(null, xmlNode, "domain", out domain);
                Fendetec.Util.xmlutil.getattribute(null, xmlNode, "isactive", out isactive);
                Fendetec.Util.xmlutil.getattribute(null, xmlNode, "accesstype", out accesstype);

                xmlNode = null;

                int.TryParse(time_out, out time_outoutput);
                int.TryParse(auth_type, out auth_typeoutput);
                int.TryParse(isactive, out isactiveoutput);
                if (int.TryParse(accesstype, out accesstypeoutput) == false)
                    accesstypeoutput = 1;

                // access_type 0 is never stored: an empty, non-numeric or zero value becomes 1,
                // while a value such as 3 stays 3.
                if (accesstypeoutput == 0)
                    accesstypeoutput = 1;

                // Uses the id from the Object element and the importing db's tenant.
                int_err = this.add(str_webserviceid, webserviceuri, webservicename, time_outoutput, auth_typeoutput, method, username, password, domain, isactiveoutput, accesstypeoutput);

                if (int_err != 0)
                    return int_err;
                // Reloads the inserted row so the accessors reflect the imported record.
                int_err = this.load(str_webserviceid);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Webservice.clientwebservice.getwebservicedetails", "");
                int_err = -1;
            }
            return int_err;
        }


        #endregion

        #region IDisposable Members


        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only drops references and disposes the held DataSet; db and the user object are not
        /// disposed here. Passing false does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_db = null;
                    obj_user = null;
                    if (obj_dataset != null)
                        obj_dataset.Dispose();

                    obj_dataset = null;

                    this.IsDisposed = true;
                }
            }
        }

        #endregion
    }
}
