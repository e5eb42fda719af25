/*
 * Loads a single dashboard record from appl_dashboard_master into a private DataSet and exposes
 * its columns through getters that read the row by column position, in the order set by
 * selectedcolumns. The db and loggedinuser properties must be set first. load, or datarow for a
 * row taken from another result, then supplies the row whose id keys edit, delete, the condition
 * and rights methods, export and raisevent. Each write is built as an SQL string with apostrophes
 * doubled and run through karomidb. A zero status means success, and exceptions in methods with a
 * try block are logged through logerror. export writes the dashboard, its rights and its filter
 * conditions into one Object XML document. import reads that document back: it removes any
 * dashboard with the same id, recreates it through version.adddashboard, raises an event, then
 * adds the rights and conditions again.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.Data;
using Microsoft.Win32;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Messaging;
using System.Xml;
namespace Fendetec.Application
{
    /// <summary>
    /// An instance holds at most one dashboard row at a time. Calling load with another id replaces
    /// that row, and import relies on this when it reloads the newly created dashboard partway
    /// through.
    /// </summary>
    public class dashboard : Fendetec.Global.IFendetecObject, IDisposable
    {
        /// <summary>
        /// Runs every query and also logs errors. Most catch blocks call obj_db.logerror, so if db
        /// was never set, the exception raised in such a block escapes the method instead of
        /// becoming a status code.
        /// </summary>
        Fendetec.Util.karomidb obj_db = null;
        Fendetec.Security.user obj_user = null;
        /// <summary>
        /// Table 0, row 0 of this DataSet is the current dashboard. It is replaced by load and
        /// datarow, and released by Dispose, after which ifexists reports false.
        /// </summary>
        DataSet obj_dataset = null;
        public karomidb db
        {
            set { obj_db = value; }
            get { return obj_db; }
        }
        /// <summary>
        /// The user's user_kid seeds the instance ids for new rights rows. The same object resolves
        /// user entries in addrights and is passed on to the security, event and version helpers.
        /// </summary>
        public Fendetec.Security.user loggedinuser
        {
            set { obj_user = value; }
            get { return obj_user; }
        }
        /// <summary>
        /// Binds this instance to a row taken from a larger result set without querying again. The
        /// parent table's columns must follow the selectedcolumns order, because every getter reads
        /// by position.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // DataSet.Clone copies only the schema, so the next line leaves exactly one row, the
            // imported one, in table 0.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        /// <summary>
        /// True only when a DataSet is held and its first table has at least one row. Every getter
        /// and most write methods check this first.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if ((obj_dataset != null) && (obj_dataset.Tables[0].Rows.Count > 0))
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// This getter and the other string getters return column N of row 0 as text, or null when
        /// no row is loaded. A database null comes back as an empty string through ToString, so
        /// null and empty mean different things here.
        /// </summary>
        public string itemid
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                return null;
            }
        }

        public string id
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                return null;
            }
        }
        public string name
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                return null;
            }
        }
        public string createdbyid
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// After load, column 4 is the literal '' from selectedcolumns rather than the user's last
        /// name, so this returns an empty string. The joined portal_user name only appears in
        /// allobjectscolumn results.
        /// </summary>
        public string createdbyname
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                }
                return null;
            }
        }
        public string createdbydate
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][5].ToString();
                }
                return null;
            }
        }
        public string relationshipid
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][6].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// The int getters parse their column with int.TryParse, which sets 0 on failure. For
        /// example, "3" gives 3, while a database null ("") or "abc" gives 0. A missing row also
        /// gives 0, so callers cannot tell an unloaded dashboard from a stored 0.
        /// </summary>
        public int dashboardtype
        {
            get
            {
                int int_count = 0;
                if (ifexists == true)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][7].ToString(), out int_count);
                }
                return int_count;
            }
        }
        public int iscustom
        {
            get
            {
                int int_iscustom = 0;
                if (ifexists == true)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][8].ToString(), out int_iscustom);
                }
                return int_iscustom;
            }
        }
        public string customurl
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][9].ToString();
                }
                return null;
            }
        }
        public int openin
        {
            get
            {
                int int_count = 0;
                if (ifexists == true)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][10].ToString(), out int_count);
                }
                return int_count;
            }
        }
        public string xml
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][11].ToString();
                }
                return null;
            }
        }
        public string objecttype
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][12].ToString();
                }
                return null;
            }
        }
        public int defaultcount
        {
            get
            {
                int int_count = 0;
                if (ifexists == true)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][13].ToString(), out int_count);
                }
                return int_count;
            }
        }
        /// <summary>
        /// An unparseable value gives 0, the same as in the other int getters. On import,
        /// adddashboard turns a 0 or missing access type into 1.
        /// </summary>
        public int accesstype
        {
            get
            {
                int int_count = 0;
                if (ifexists == true)
                {
                    if (!int.TryParse(obj_dataset.Tables[0].Rows[0][14].ToString(), out int_count))
                    {
                        int_count = 0;
                    }
                }
                return int_count;
            }
        }
        public string tenantid
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][15].ToString();
                }
                return null;
            }
        }
        public string dashlocaleid
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][16].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// The order of these seventeen expressions is the contract with the getters above, which
        /// read them as indexes 0 to 16. Inserting a column at position 7, for example, would make
        /// dashboardtype parse the new column and iscustom read dashboard_type. New columns belong
        /// at the end.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                return "appl_dashboard_master.item_id,appl_dashboard_master.dashboard_id,appl_dashboard_master.dashboard_name," +
                "appl_dashboard_master.created_by,'' as user_lastname,appl_dashboard_master.created_date,appl_dashboard_master.relationship_id," +
                "appl_dashboard_master.dashboard_type,appl_dashboard_master.iscustom,appl_dashboard_master.cust_url,appl_dashboard_master.openin," +
                "appl_dashboard_master.dashboard_xml,appl_dashboard_master.object_type,appl_dashboard_master.default_count,appl_dashboard_master.access_type," +
                "appl_dashboard_master.tenant_id,appl_dashboard_master.dash_localedid";
            }
        }
        /// <summary>
        /// Maps dashboard columns onto the generic aliases used by getobjects. mode and
        /// module_linked are constant 0, objecttype and moduleid are the constant '2112' cast to
        /// varchar(20), and createdby is the joined user_lastname rather than an id.
        /// </summary>
        public string allobjectscolumn
        {
            get
            {
                return "appl_dashboard_master.dashboard_id \"primaryid\",appl_dashboard_master.dashboard_id \"objectid\",appl_dashboard_master.dashboard_name \"objectname\"" +
                   ",appl_dashboard_master.dashboard_name \"displayname\",portal_user.user_lastname \"createdby\",appl_dashboard_master.created_date \"createddate\"," +
                   "0 \"mode\",0 \"module_linked\",cast('2112' as varchar(20)) \"objecttype\",cast('2112' as varchar(20)) \"moduleid\"";
            }
        }
        /// <summary>
        /// Replaces the held row with the dashboard whose dashboard_id matches, and returns
        /// GetDataSet's status. Because of the inner join on portal_user, a dashboard whose
        /// created_by has no portal_user row produces no row, so ifexists is false afterwards.
        /// </summary>
        public int load(string str_dashboardid)
        {
            string str_sql = "";
            int int_status = -1;
            try
            {
                // A null id is treated as an empty string, so it matches nothing instead of
                // throwing. The id filter sits in the join's ON clause, which gives the same rows
                // as a WHERE clause for an inner join.
                str_sql = "select " + selectedcolumns + " from " + obj_db.configdb + "appl_dashboard_master appl_dashboard_master " + obj_db.nolock +
                    "inner join " + obj_db.sessiondb + "portal_user portal_user" + obj_db.nolock + "on portal_user.user_kid = appl_dashboard_master.created_by " +
                    "and appl_dashboard_master.dashboard_id = '" + (str_dashboardid ?? "").Replace("'", "''") + "'";
                int_status = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception, "Fendetec.Application.dashboard.load", str_sql);
            }
            return int_status;
        }
        /// <summary>
        /// Builds the starting dashboard document: a Dashboard root with name and id attributes, a
        /// Header holding ObjectId, ObjectType, RelationshipId and a Type element with its
        /// CustomURL, and an empty DashboardData with SelectCriteria and Charts. updatexml falls
        /// back to this when it produces no merged result.
        /// </summary>
        public string initialxml(string str_dashboardid, string str_dashboardname, string str_objectid, string str_objecttype, string str_relationshipid, int int_dashboardtype, string str_customurl)
        {
            string str_initialxml = "";
            StringBuilder objsb = null;
            try
            {
                objsb = new StringBuilder();
                // Apostrophes in each text value are doubled before encodexml is applied. If any
                // of these arguments is null, the Replace call throws, the catch logs it, and an
                // empty string is returned.
                objsb.Append("<Dashboard name=\"" + Fendetec.Util.glbfunctions.encodexml(str_dashboardname.Replace("'", "''")) + "\" id=\"" + Fendetec.Util.glbfunctions.encodexml(str_dashboardid.Replace("'", "''")) + "\">");
                objsb.Append("<Header>");
                objsb.Append("<ObjectId>" + Fendetec.Util.glbfunctions.encodexml(str_objectid.Replace("'", "''")) + "</ObjectId>");
                objsb.Append("<ObjectType>" + Fendetec.Util.glbfunctions.encodexml(str_objecttype.Replace("'", "''")) + "</ObjectType>");
                objsb.Append("<RelationshipId>" + Fendetec.Util.glbfunctions.encodexml(str_relationshipid.Replace("'", "''")) + "</RelationshipId>");
                // The type number is written as-is, e.g. 2 gives <Type id="2">.
                objsb.Append("<Type id=\"" + int_dashboardtype + "\">");
                // The custom URL is only passed through encodexml; its apostrophes are not doubled
                // as the other values are.
                objsb.Append("<CustomURL>" + Fendetec.Util.glbfunctions.encodexml((str_customurl)) + "</CustomURL>");
                objsb.Append("</Type>");
                objsb.Append("</Header>");
                objsb.Append("<DashboardData>");
                objsb.Append("<SelectCriteria/>");
                objsb.Append("<Charts/>");
                objsb.Append("</DashboardData>");
                objsb.Append("</Dashboard>");
                str_initialxml = objsb.ToString();
                objsb = null;
            }
            catch (Exception obj_exception)
            {
                // At this point str_initialxml is still empty, because it is assigned only after
                // the whole document has been built.
                obj_db.logerror(obj_exception, "Fendetec.Application.dashboard.initialxml", str_initialxml);
            }
            return str_initialxml;
        }
        /// <summary>
        /// Validates in this order and returns the first matching code: 2509 when no row is loaded,
        /// 2501 for the name, 2503 for the object id, 2504 for the relationship id. The object type
        /// is not validated and is not stored in a column; it only goes into the Header of the XML.
        /// A null custom URL makes the Replace in the SQL throw, so -1 is returned.
        /// </summary>
        public int edit(string str_dashboardname, string str_objectid, string str_objecttype, string str_relationshipid, int int_dashboardtype, int int_iscustom, string str_customurl, int int_openin, int int_defaultcount, int int_accesstype)
        {
            String str_sql = "";
            String str_xml = "";
            int int_status = -1;
            try
            {
                if (ifexists == false)
                {
                    return 2509;
                }
                // The last ValidateParameter argument differs per field: 50 for the name here, 30
                // for the two ids below.
                if (glbfunctions.ValidateParameter(str_dashboardname, true, true, false, 50) == false)
                {
                    return 2501;
                }
                if (glbfunctions.ValidateParameter(str_objectid, true, true, true, 30) == false)
                {
                    return 2503;
                }
                if (glbfunctions.ValidateParameter(str_relationshipid, false, false, true, 30) == false)
                {
                    return 2504;
                }
                // The merged XML has to exist before the statement is built, because it is
                // embedded in the same UPDATE as the scalar columns.
                str_xml = updatexml(str_dashboardname, str_objectid, str_objecttype, str_relationshipid, int_dashboardtype, str_customurl);
                // Overwrites name, item, relationship, type, custom flag and URL, XML, openin,
                // default count and access type in one statement, keyed by the loaded row's id.
                // object_type, created_by, created_date and tenant_id are left unchanged.
                str_sql = "update " + obj_db.configdb + "appl_dashboard_master" + obj_db.rowlock + "set dashboard_name=N'" + str_dashboardname.Replace("'", "''") + "',item_id='" + str_objectid.Replace("'", "''") + "',relationship_id='" + str_relationshipid.Replace("'", "''") + "',dashboard_type=" + int_dashboardtype + ",iscustom=" + int_iscustom + ",cust_url=N'" + str_customurl.Replace("'", "''") + "',dashboard_xml='" + str_xml.Replace("'", "''") + "',openin=" + int_openin + ", default_count=" + int_defaultcount + ",access_type=" + int_accesstype + " where dashboard_id='" + this.id.Replace("'", "''") + "'";
                int_status = obj_db.Execute(str_sql);
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception, "Fendetec.Application.dashboard.edit", str_sql);
            }
            return int_status;
        }
        /// <summary>
        /// Merges new header values into the stored dashboard XML, keeping its DashboardData
        /// (criteria and charts). It returns the merged text, the initialxml document if nothing
        /// was produced, or an empty string if parsing throws.
        /// </summary>
        private string updatexml(string str_dashboardname, string str_objectid, string str_objecttype, string str_relationshipid, int int_dashboardtype, string str_customurl)
        {
            XmlDocument objoldxmldoc = null;
            XmlDocument objnewxmldoc = null;
            XmlNode objdashboardelement = null;
            XmlNode objimportnode = null;
            string str_result = "";
            string str_editxml = "";
            try
            {
                objnewxmldoc = new XmlDocument();
                // Parses the currently loaded xml column. Text that LoadXml rejects, including an
                // empty string, throws here, and the catch then returns an empty string.
                objnewxmldoc.LoadXml(this.xml);
                if (objnewxmldoc.HasChildNodes)
                {
                    str_editxml = geteditxml(str_dashboardname, str_objectid, str_objecttype, str_relationshipid, int_dashboardtype, str_customurl);
                    objoldxmldoc = new XmlDocument();
                    objoldxmldoc.LoadXml(str_editxml);
                    // Removes every Header under any Dashboard element, so repeated edits never
                    // leave more than the one new Header.
                    foreach (XmlNode objn in objnewxmldoc.SelectNodes("//Dashboard/Header"))
                    {
                        objn.ParentNode.RemoveChild(objn);
                    }
                    // Only the first Dashboard element in the document receives the new Header.
                    objdashboardelement = objnewxmldoc.SelectNodes("//Dashboard").Item(0);
                    // Only the local parameter is overwritten by the stored name attribute. The
                    // root's name and id attributes are not changed by an edit.
                    xmlutil.getattribute(null, objdashboardelement, "name", out str_dashboardname);
                    // ImportNode copies the Header built in the second document into this one,
                    // because XmlNode.AppendChild rejects a node owned by a different XmlDocument.
                    objimportnode = objnewxmldoc.ImportNode(objoldxmldoc.DocumentElement, true);
                    if (objimportnode != null)
                    {
                        // The Header is appended as the last child. For example,
                        // <Dashboard><Header/><DashboardData/></Dashboard> becomes
                        // <Dashboard><DashboardData/><Header>…</Header></Dashboard>.
                        objdashboardelement.AppendChild(objimportnode);
                    }
                    str_result = objnewxmldoc.InnerXml;
                }
                objnewxmldoc = null;
                objoldxmldoc = null;
                // Reached only after successful parsing produced no text. The fresh document then
                // uses the dashboard's current id with the caller's values.
                if ((str_result == "") || (str_result == null))
                {
                    str_result = this.initialxml(this.id, str_dashboardname, str_objectid, str_objecttype, str_relationshipid, int_dashboardtype, str_customurl);
                }
            }
            catch (Exception objexception)
            {
                obj_db.logerror(objexception, "Fendetec.Application.dashboard.updatexml", "");
            }
            return str_result;
        }
        /// <summary>
        /// Builds the same Header fragment that initialxml writes, with identical escaping. The two
        /// must stay in step so that edited and newly created documents have the same shape.
        /// </summary>
        private string geteditxml(string str_dashboardname, string str_objectid, string str_objecttype, string str_relationshipid, int int_dashboardtype, string str_customurl)
        {
            string str_xml = "";
            try
            {
                StringBuilder objreturnsb = new StringBuilder();
                objreturnsb.Append("<Header>");
                objreturnsb.Append("<ObjectId>" + Fendetec.Util.glbfunctions.encodexml(str_objectid.Replace("'", "''")) + "</ObjectId>");
                objreturnsb.Append("<ObjectType>" + Fendetec.Util.glbfunctions.encodexml(str_objecttype.Replace("'", "''")) + "</ObjectType>");
                objreturnsb.Append("<RelationshipId>" + Fendetec.Util.glbfunctions.encodexml(str_relationshipid.Replace("'", "''")) + "</RelationshipId>");
                objreturnsb.Append("<Type id=\"" + int_dashboardtype + "\">");
                objreturnsb.Append("<CustomURL>" + Fendetec.Util.glbfunctions.encodexml((str_customurl)) + "</CustomURL>");
                objreturnsb.Append("</Type>");
                objreturnsb.Append("</Header>");
                str_xml = objreturnsb.ToString();
            }
            catch (Exception objexception)
            {
                obj_db.logerror(objexception, "Fendetec.Application.dashboard.geteditxml", "");
            }
            return str_xml;
        }
        /// <summary>
        /// Stores str_xml verbatim in dashboard_xml for the loaded dashboard, without parsing or
        /// merging it. import uses this to restore the exported XML after recreating the row.
        /// </summary>
        public int update_dashboardxml(string str_xml)
        {
            string str_sql = "";
            int int_status = -1;
            try
            {
                System.Xml.XmlDocument objxmldoc = new System.Xml.XmlDocument();
                foreach (System.Xml.XmlNode objn in objxmldoc.SelectNodes("//Dashboard/DashboardData"))
                {
                    objn.ParentNode.RemoveChild(objn);
                }
                // This reads this.id without an ifexists check. With no row loaded, id is null,
                // the Replace throws, and -1 is returned.
                str_sql = "update " + obj_db.configdb + "appl_dashboard_master" + obj_db.rowlock + "set dashboard_xml = '" + str_xml.Replace("'", "''") + "' where dashboard_id = '" + this.id.Replace("'", "''") + "'";
                int_status = obj_db.Execute(str_sql);
            }
            catch (Exception objexception)
            {
                obj_db.logerror(objexception, "Fendetec.Application.dashboard.update_dashboardxml", str_sql);
            }
            return int_status;
        }
        /// <summary>
        /// Removes the dashboard and its dependents in a fixed order: conditions, rights, link
        /// data, then the master row. It returns the first non-zero status, so a failure leaves the
        /// later tables untouched and the master row in place.
        /// </summary>
        public int delete()
        {
            string str_sql = "";
            int int_status = -1;
            try
            {
                if (ifexists == false)
                {
                    return 2509;
                }
                int_status = delete_condition();
                if (int_status != 0)
                {
                    return int_status;
                }
                // deletedashboardrights returns 0 when the dashboard has no rights rows, so a
                // dashboard without rights still continues to the next step.
                int_status = deletedashboardrights();
                if (int_status != 0)
                {
                    return int_status;
                }
                // Only link rows with object_type '2112' whose link_data is this id are removed.
                str_sql = ("delete from " + obj_db.configdb + "appl_link_data  " + obj_db.rowlock + "  where object_type='2112' and link_data ='" + this.id.Replace("'", "''") + "'");
                int_status = obj_db.Execute(str_sql);
                if (int_status != 0)
                {
                    return int_status;
                }
                str_sql = "delete from " + obj_db.configdb + "appl_dashboard_master" + obj_db.rowlock + "where dashboard_id = '" + this.id.Replace("'", "''") + "'";
                int_status = obj_db.Execute(str_sql);
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception, "Fendetec.Application.dashboard.delete", str_sql);
            }
            return int_status;
        }
        /// <summary>
        /// Deletes every appl_dashboard_condition row for the loaded id. It returns 2509 when no
        /// row is loaded; otherwise it returns the status of the delete.
        /// </summary>
        public int delete_condition()
        {
            string str_sql = "";
            int int_status = -1;
            try
            {
                if (ifexists == false)
                {
                    return 2509;
                }
                str_sql = "delete from " + obj_db.configdb + "appl_dashboard_condition" + obj_db.rowlock + "where dashboard_id = '" + this.id.Replace("'", "''") + "'";
                int_status = obj_db.Execute(str_sql);
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception, "Fendetec.Application.dashboard.delete_condition", str_sql);
            }
            return int_status;

        }
        /// <summary>
        /// Inserts one filter row for the loaded dashboard. The parameters map to columns as
        /// follows: operator to condition_type, variable to condition_text, andor to
        /// condition_extend, customcondtion to cond_exttype, configure to searchable. data_object
        /// and view_id start as empty strings, and the other configuration columns are filled by
        /// update_configurefilter.
        /// </summary>
        public int fill_condition(string str_parameterid, string str_cond_operator, string str_cond_variable, string str_andor, int int_order, string str_customcondtion, int int_isdefault, string str_condsql, int int_condtype, int int_configure)
        {
            String str_sql = "";
            int int_status = -1;
            try
            {
                if (ifexists == false)
                {
                    return 2509;
                }
                // The parameter id is checked with a last argument of 250; failure returns 2501
                // before anything is written.
                if(glbfunctions.ValidateParameter(str_parameterid,true,true,true,250) == false)
                {
                    return 2501;
                }
                // Text values are written as N'' literals. No existing row is checked first, so
                // inserting the same parameter id twice creates two rows, which later updates and
                // exports then both include.
                str_sql = "Insert into " + obj_db.configdb + "appl_dashboard_condition" + obj_db.rowlock + "(dashboard_id,parameter_id,condition_type,condition_text,condition_extend,condition_order,cond_exttype,isdefault,cond_sql,cond_type,searchable,data_object,view_id) Values ('" + id.Replace("'", "''") + "',N'" + str_parameterid.Replace("'", "''") + "',N'" + str_cond_operator.Replace("'", "''") + "',N'" + str_cond_variable.Replace("'", "''") + "',N'" + str_andor.Replace("'", "''") + "'," + int_order + ",N'" + str_customcondtion.Replace("'", "''") + "'," + int_isdefault + ",N'" + str_condsql.Replace("'", "''") + "'," + int_condtype + "," + int_configure + ",'','')";
                int_status = obj_db.Execute(str_sql);
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception, "Fendetec.Application.dashboard.fill_condition", str_sql);
            }
            return int_status;
        }
        /// <summary>
        /// Sets the element index, data object, view, value and text fields and the add-item XML on
        /// the condition rows matching this dashboard and parameter id. There is no ifexists check,
        /// so with no row loaded the Replace on a null id throws and -1 is returned.
        /// </summary>
        public int update_configurefilter(string str_parameterid, int int_elemeindex, string str_dataobject, string str_viewid, string str_valuefield, string str_textfield, string str_additemxml)
        {
            String str_sql = "";
            int int_status = -1;
            try
            {
                // value_field and text_field are written as N'' literals, while data_object,
                // view_id and additem_xml use plain quoted literals.
                str_sql = "update " + obj_db.configdb + "appl_dashboard_condition " + obj_db.rowlock + " set elemindex = " + int_elemeindex + ",data_object = '" + str_dataobject.Replace("'", "''") + "',view_id = '" + str_viewid.Replace("'", "''") + "',value_field = N'" + str_valuefield.Replace("'", "''") + "',text_field = N'" + str_textfield.Replace("'", "''") + "',additem_xml='" + str_additemxml.Replace("'", "''") + "' where dashboard_id = '" + this.id.Replace("'", "''") + "' and parameter_id = '" + str_parameterid.Replace("'", "''") + "' ";
                int_status = obj_db.Execute(str_sql);
            }
            catch (Exception objexception)
            {
                obj_db.logerror(objexception, "Fendetec.Application.dashboard.update_configurefilter", str_sql);
            }
            return int_status;
        }
        /// <summary>
        /// Returns the dashboard's condition rows with nineteen columns in a fixed order.
        /// getdashboardconditions reads them by index, e.g. 10 is from_date and 18 is additem_xml,
        /// so this column list and that reader must change together.
        /// </summary>
        public int getfilter(out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = "";
            int int_status = -1;
            try
            {
                if (ifexists == false)
                {
                    return 2509;
                }
                str_sql = "select dashboard_id,parameter_id,condition_type,condition_text,condition_extend,condition_order,cond_exttype,isdefault,cond_sql,cond_type,from_date,to_date,searchable,elemindex,data_object,view_id,value_field,text_field,additem_xml from " + obj_db.configdb + "appl_dashboard_condition" + obj_db.nolock + "where dashboard_id='" + id.Replace("'", "''") + "'";
                int_status = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception, "Fendetec.Application.dashboard.getfilter", str_sql);
            }
            return int_status;
        }
        /// <summary>
        /// Reads version_id from the dashboard's appl_link_data row, filtered to object_type
        /// '2112'. getlinkdata does not apply that filter.
        /// </summary>
        public int getdashboardversion(out String str_versionid)
        {
            str_versionid = "";
            string str_sql = "";
            int int_status = -1;
            try
            {
                if (ifexists == false)
                {
                    return 2509;
                }
                str_sql = "select version_id from " + obj_db.configdb + "appl_link_data " + obj_db.nolock + " where link_data='" + this.id.Replace("'", "''") + "' and object_type='2112'";
                int_status = obj_db.GetSingleValue(str_sql, 0, out str_versionid);
            }
            catch (Exception objexception)
            {
                obj_db.logerror(objexception, "Fendetec.Application.dashboard.getdashboardversion", str_sql);
            }
            return int_status;
        }
        /// <summary>
        /// The out string is produced by usermodules.getsetsecurityxml. export wraps it in a
        /// Security element, and import hands the same content back to addrights, so its root must
        /// be items, with item children.
        /// </summary>
        public int getaccessxml(out string str_securityxml)
        {
            str_securityxml = string.Empty;
            int int_status = -1;

            try
            {
                Fendetec.Security.usermodules obj_form = new Fendetec.Security.usermodules();
                obj_form.db = this.obj_db;
                obj_form.loggedinuser = this.obj_user;
                // Passes the config database, the master and rights table names, the datadb
                // prefix, the user_group_id, user_type and dashboard_id column names, and this
                // dashboard's id.
                int_status = obj_form.getsetsecurityxml(obj_db.configdb, "appl_dashboard_master", "appl_dashboard_rights", "", obj_db.datadb, "user_group_id", "user_type", "dashboard_id", this.id, "", out str_securityxml);
                obj_form.Dispose();
            }
            catch (Exception objexception)
            {
                obj_db.logerror(objexception, "Fendetec.Application.dashboard.getsecurityxml", "");
            }
            return int_status;
        }
        /// <summary>
        /// Replaces the dashboard's rights with the entries of an &lt;items&gt;&lt;item
        /// …/&gt;&lt;/items&gt; document. Each item has a type attribute, a value attribute, and
        /// one attribute named after each module's columnprimary. Each item with a non-empty
        /// resolved id becomes one INSERT, and the status returned is that of the last insert run.
        /// </summary>
        public int addrights(string str_xml)
        {

            System.Xml.XmlNode result;
            System.Xml.XmlNodeList resultlist;
            System.Xml.XmlDocument obj_xmldoc = new System.Xml.XmlDataDocument();
            string str_usertype;
            string str_userid = "";
            string str_sql;
            int int_status = -1;
            string str_insertsql, str_appendsql, str_instanceid;
            string str_hostuserid = "";
            System.Collections.ICollection obj_modulelist;
            Fendetec.Security.usermodulelist obj_modulelists = new Fendetec.Security.usermodulelist();
            try
            {
                obj_modulelists.db = this.obj_db;
                obj_modulelists.loggedinuser = this.obj_user;
                obj_modulelists.getmodules();
                obj_modulelist = obj_modulelists.items;
                // The column list is built once: the four fixed columns, then one per module from
                // usermodulelist in its enumeration order, then tenant_id. Each row's values below
                // are appended in that same module order.
                str_sql = "Insert into " + obj_db.datadb + "appl_dashboard_rights (dashboard_id,user_group_id,user_type,instance_id";
                if (obj_modulelist != null)
                {
                    foreach (Fendetec.Security.usermodules obj_module in obj_modulelist)
                    {
                        str_sql = str_sql + "," + obj_module.columnprimary;
                    }
                }
                str_sql += ",tenant_id) values ";
                // The document is parsed before any rights are deleted, so XML that fails to parse
                // throws into the catch and leaves the existing rights untouched.
                obj_xmldoc.LoadXml(str_xml);
                resultlist = obj_xmldoc.SelectNodes("items/item");
                // Existing rights are removed before any insert, making this a replace rather than
                // a merge. The status of the delete is not checked.
                deletedashboardrights();
                if (resultlist.Count > 0)
                {
                    for (int i = 0; i < resultlist.Count; i++)
                    {
                        result = resultlist.Item(i);
                        // Each item gets its own instance id, generated from the logged-in user's
                        // user_kid.
                        str_instanceid = Fendetec.Util.glbfunctions.getuniquenumber(this.obj_user.user_kid);
                        xmlutil.getattribute(null, result, "type", out str_usertype);
                        xmlutil.getattribute(null, result, "value", out str_userid);
                        // Entries of type "u" are mapped through checkUserId to the id returned by
                        // getdefaultcreator. Any other type, such as "g", keeps its value
                        // unchanged.
                        if (str_usertype == "u")
                        {
                            str_hostuserid = this.checkUserId(str_userid);
                        }
                        else
                        {
                            str_hostuserid = str_userid;
                        }
                        // For example, with modules whose columnprimary values are colA and colB,
                        // the item <item type="g" value="G1" colA="1" colB="0"/> for dashboard D1
                        // produces values ('D1','G1','g','<instance>','1','0','<tenant>').
                        str_appendsql = "('" + id.Replace("'", "''") + "','" + str_hostuserid.Replace("'", "''") + "','" + str_usertype.Replace("'", "''") + "','" + str_instanceid + "'";
                        if (obj_modulelist != null)
                        {
                            string str_defaultvalue = "";
                            foreach (Fendetec.Security.usermodules obj_module in obj_modulelist)
                            {
                                xmlutil.getattribute(null, result, obj_module.columnprimary, out str_defaultvalue);
                                str_appendsql = str_appendsql + ",'" + str_defaultvalue.Replace("'", "''") + "'";
                            }
                        }
                        str_appendsql = str_appendsql + ",'" + obj_db.tenantid + "')";
                        str_insertsql = str_sql + str_appendsql;
                        // An empty resolved id, e.g. when checkUserId failed, skips the item; the
                        // remaining items are still processed.
                        if (str_hostuserid != "")
                        {
                            int_status = this.adddashboardrights(str_insertsql);
                        }
                    }
                }
                // The module list is disposed and set to null here, so the null check in finally
                // avoids disposing it a second time on the normal path.
                obj_modulelist = null;
                obj_modulelists.Dispose();
                obj_modulelists = null;
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception, "Fendetec.Application.dashboard.addrights", "");
                result = null;
                resultlist = null;
            }
            finally
            {
                // On an exception the module list has not yet been disposed, so finally does it.
                if (obj_modulelists != null)
                {
                    obj_modulelists.Dispose();
                }
                obj_modulelists = null;
                result = null;
                resultlist = null;
                obj_xmldoc = null;
            }
            return int_status;

        }
        /// <summary>
        /// Has no try block. If the count cannot be converted, the exception goes to the caller's
        /// catch. With no row loaded it returns -1.
        /// </summary>
        public int deletedashboardrights()
        {
            string str_sql;
            String str_count = "";
            int int_status = -1;
            if (ifexists == true)
            {
                // Counts the dashboard's rights rows across all tenants.
                str_sql = "Select Count(*) from " + obj_db.datadb + "appl_dashboard_rights  " + obj_db.nolock + " where dashboard_id ='" + this.id.Replace("'", "''") + "'";
                int_status = obj_db.GetSingleValue(str_sql, 0, out str_count);
                // When the count is 0, no delete runs and the successful count status 0 is
                // returned.
                if ((Convert.ToInt32(int_status) == 0) && (Convert.ToInt32(str_count) != 0))
                {
                    // The delete is limited to the current tenant, so rights rows stored under
                    // another tenant_id remain.
                    str_sql = "Delete from " + obj_db.datadb + "appl_dashboard_rights  " + obj_db.rowlock + " where dashboard_id ='" + this.id.Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "'";
                    int_status = obj_db.Execute(str_sql);
                    return int_status;
                }
            }
            return int_status;
        }
        /// <summary>
        /// Resolves a user entry through the logged-in user's getdefaultcreator. On an exception it
        /// logs and returns an empty string, which makes addrights skip that item.
        /// </summary>
        private string checkUserId(string str_userid)
        {
            string str_userkid = "";
            try
            {
                str_userkid = obj_user.getdefaultcreator(str_userid);
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception, "Fendetec.Application.dashboard.checkUserId", "");
            }
            return str_userkid;
        }
        /// <summary>
        /// Executes one complete rights INSERT built by addrights and returns its status.
        /// </summary>
        public int adddashboardrights(string str_sqlinsert)
        {
            int int_status = -1;
            try
            {
                int_status = obj_db.Execute(str_sqlinsert);
                if (int_status != 0)
                {
                    return int_status;
                }
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception, "Fendetec.Application.dashboard.adddashboardrights", str_sqlinsert);

            }
            return int_status;

        }
        /// <summary>
        /// Produces &lt;Object id type versionid&gt;&lt;Dashboard
        /// …&gt;&lt;Security&gt;…&lt;/Security&gt;&lt;Conditions&gt;…&lt;/Conditions&gt;&lt;/Dashboard&gt;&lt;/Object&gt;.
        /// The statuses of the helper calls are not checked, and str_result is assigned only after
        /// the last append, so an exception in this method returns an empty string.
        /// </summary>
        public string export()
        {
            string str_result = string.Empty;
            string str_getsecurityxml = string.Empty;
            string str_versionid = string.Empty;
            string str_objecttype = string.Empty;
            try
            {
                StringBuilder objsbpivot = new StringBuilder();
                // If the link query finds no row, getlinkdata's own catch leaves the type and
                // version id empty, and the export continues with empty attributes.
                getlinkdata(out str_versionid, out str_objecttype);
                objsbpivot.Append("<Object id=\"" + Fendetec.Util.glbfunctions.encodexml(this.id) + "\" type=\"" + Fendetec.Util.glbfunctions.encodexml(str_objecttype) + "\" versionid=\"" + Fendetec.Util.glbfunctions.encodexml(str_versionid) + "\">");
                objsbpivot.Append(getdashboardxml());
                getsecurityxml(out str_getsecurityxml);
                objsbpivot.Append(str_getsecurityxml);
                objsbpivot.Append(getdashboardconditions());
                // Closes the Dashboard element whose opening tag getdashboardxml returned.
                // Security and Conditions therefore end up inside Dashboard, which is where
                // addsecurity and addcondition look for them.
                objsbpivot.Append("</Dashboard>");
                objsbpivot.Append("</Object>");
                str_result = objsbpivot.ToString();
                objsbpivot.Remove(0, objsbpivot.Length);
                objsbpivot = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.dashboard.export", "");
            }
            return str_result;
        }
        /// <summary>
        /// Returns a Conditions element with one Condition per filter row. It returns an empty
        /// string, with no Conditions element at all, when getfilter does not return 0 or gives no
        /// DataSet.
        /// </summary>
        private string getdashboardconditions()
        {
            String str_result = string.Empty;
            DataSet obj_getdataset = null;
            string str_parameterid = string.Empty;
            string str_condtype = string.Empty;
            string str_conditiontext = string.Empty;
            string str_conditionextend = string.Empty;
            string str_conditionorder = string.Empty;
            string str_cond_exttype = string.Empty;
            string str_isdefault = string.Empty;
            string str_cond_sql = string.Empty;
            string str_cond_type = string.Empty;
            string str_from_date = string.Empty;
            string str_to_date = string.Empty;
            string str_searchable = string.Empty;
            string str_elemindex = string.Empty;
            string str_data_object = string.Empty;
            string str_view_id = string.Empty;
            string str_value_field = string.Empty;
            string str_text_field = string.Empty;
            string str_additem_xml = string.Empty;

            // getfilter returns 2509 when no row is loaded, so this branch is skipped in that
            // case.
            if (getfilter(out obj_getdataset) == 0)
            {
                if (obj_getdataset != null)
                {
                    str_result = str_result + "<Conditions>";
                    if (obj_getdataset.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < obj_getdataset.Tables[0].Rows.Count; i++)
                        {
                            str_parameterid = obj_getdataset.Tables[0].Rows[i][1].ToString();
                            str_condtype = obj_getdataset.Tables[0].Rows[i][2].ToString();
                            str_conditiontext = obj_getdataset.Tables[0].Rows[i][3].ToString();
                            str_conditionextend = obj_getdataset.Tables[0].Rows[i][4].ToString();
                            str_conditionorder = obj_getdataset.Tables[0].Rows[i][5].ToString();
                            str_cond_exttype = obj_getdataset.Tables[0].Rows[i][6].ToString();
                            str_isdefault = obj_getdataset.Tables[0].Rows[i][7].ToString();
                            str_cond_sql = obj_getdataset.Tables[0].Rows[i][8].ToString();
                            str_cond_type = obj_getdataset.Tables[0].Rows[i][9].ToString();
                            str_from_date = obj_getdataset.Tables[0].Rows[i][10].ToString();
                            str_to_date = obj_getdataset.Tables[0].Rows[i][11].ToString();
                            str_searchable = obj_getdataset.Tables[0].Rows[i][12].ToString();
                            str_elemindex = obj_getdataset.Tables[0].Rows[i][13].ToString();
                            str_data_object = obj_getdataset.Tables[0].Rows[i][14].ToString();
                            str_view_id = obj_getdataset.Tables[0].Rows[i][15].ToString();
                            str_value_field = obj_getdataset.Tables[0].Rows[i][16].ToString();
                            str_text_field = obj_getdataset.Tables[0].Rows[i][17].ToString();
                            str_additem_xml = obj_getdataset.Tables[0].Rows[i][18].ToString();
                            // Every value is passed through encodexml before being placed in an
                            // attribute. accesstype here is the dashboard's own value, repeated on
                            // each condition; addcondition does not read it back.
                            str_result = str_result + "<Condition parameterid = \"" + Fendetec.Util.glbfunctions.encodexml(str_parameterid) + "\" conditiontype = \"" + Fendetec.Util.glbfunctions.encodexml(str_condtype) + "\" conditiontext = \"" + Fendetec.Util.glbfunctions.encodexml(str_conditiontext) + "\" conditionextend = \"" + Fendetec.Util.glbfunctions.encodexml(str_conditionextend) + "\" conditionorder = \"" + Fendetec.Util.glbfunctions.encodexml(str_conditionorder) + "\" condexttype = \"" + Fendetec.Util.glbfunctions.encodexml(str_cond_exttype) + "\" isdefault = \"" + Fendetec.Util.glbfunctions.encodexml(str_isdefault) + "\" condsql = \"" + Fendetec.Util.glbfunctions.encodexml(str_cond_sql) + "\" condtype = \"" + Fendetec.Util.glbfunctions.encodexml(str_cond_type) + "\" fromdate = \"" + Fendetec.Util.glbfunctions.encodexml(str_from_date) + "\" todate = \"" + Fendetec.Util.glbfunctions.encodexml(str_to_date) + "\" searchable = \"" + Fendetec.Util.glbfunctions.encodexml(str_searchable) + "\" elemindex = \"" + Fendetec.Util.glbfunctions.encodexml(str_elemindex) + "\" dataobject = \"" + Fendetec.Util.glbfunctions.encodexml(str_data_object) + "\" viewid = \"" + Fendetec.Util.glbfunctions.encodexml(str_view_id) + "\" valuefield = \"" + Fendetec.Util.glbfunctions.encodexml(str_value_field) + "\" textfield = \"" + Fendetec.Util.glbfunctions.encodexml(str_text_field) + "\" additemxml = \"" + Fendetec.Util.glbfunctions.encodexml(str_additem_xml) + "\" accesstype=\"" + Fendetec.Util.glbfunctions.encodexml(accesstype.ToString()) + "\"/>";
                        }
                    }
                    str_result = str_result + "</Conditions>";
                }
            }
            return str_result;

        }
        /// <summary>
        /// Returns only the opening Dashboard tag with the row's values as encoded attributes;
        /// export supplies the closing tag. The id is not included because the enclosing Object
        /// element carries it.
        /// </summary>
        private string getdashboardxml()
        {
            string str_xml = string.Empty;
            // The whole stored dashboard document goes into the dashboardxml attribute, escaped by
            // encodexml. adddashboard reads it back out of that attribute.
            str_xml = "<Dashboard itemid = \"" + Fendetec.Util.glbfunctions.encodexml(itemid) + "\" createdby = \"" + Fendetec.Util.glbfunctions.encodexml(createdbyid) + "\" createddate = \"" + Fendetec.Util.glbfunctions.encodexml(createdbydate) + "\" dashboardname = \"" + Fendetec.Util.glbfunctions.encodexml(name) + "\" relationshipid = \"" + Fendetec.Util.glbfunctions.encodexml(relationshipid) + "\" dashboardtype = \"" + Fendetec.Util.glbfunctions.encodexml(dashboardtype.ToString()) + "\" iscustom = \"" + Fendetec.Util.glbfunctions.encodexml(iscustom.ToString()) + "\" customurl = \"" + Fendetec.Util.glbfunctions.encodexml(customurl) + "\" openin = \"" + Fendetec.Util.glbfunctions.encodexml(openin.ToString()) + "\" dashboardxml= \"" + Fendetec.Util.glbfunctions.encodexml(xml) + "\" objecttype = \"" + Fendetec.Util.glbfunctions.encodexml(objecttype) + "\" defaultcount = \"" + Fendetec.Util.glbfunctions.encodexml(defaultcount.ToString()) + "\" accesstype = \"" + Fendetec.Util.glbfunctions.encodexml(accesstype.ToString()) + "\">";
            return str_xml;

        }
        /// <summary>
        /// Reads version_id and object_type from the first appl_link_data row whose link_data
        /// equals this id, with no object_type filter.
        /// </summary>
        private int getlinkdata(out string str_versionid, out string str_objecttype)
        {
            str_versionid = string.Empty;
            str_objecttype = string.Empty;
            int int_status = -1;
            string str_sql = string.Empty;
            // This local obj_dataset hides the field of the same name, so reading link data never
            // replaces the loaded dashboard row.
            DataSet obj_dataset = null;
            try
            {
                str_sql = "Select version_id,object_type from " + obj_db.configdb + "appl_link_data " + obj_db.nolock + " Where link_data = '" + this.id.Replace("'", "''") + "'";
                int_status = obj_db.GetDataSet(str_sql, out obj_dataset);
                if (obj_dataset != null)
                {
                    // With no matching row, Rows[0] throws. The catch logs it, and both out values
                    // stay empty.
                    str_versionid = obj_dataset.Tables[0].Rows[0][0].ToString();
                    str_objecttype = obj_dataset.Tables[0].Rows[0][1].ToString();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception objexception)
            {
                obj_db.logerror(objexception, "Fendetec.Application.dashboard.getlinkdata", str_sql);
            }
            return int_status;
        }
        /// <summary>
        /// Wraps the output of getaccessxml in a Security element and returns getaccessxml's
        /// status.
        /// </summary>
        private int getsecurityxml(out string str_securityxml)
        {
            str_securityxml = string.Empty;
            int int_status = -1;
            try
            {
                string str_comsecurityxml = string.Empty;
                str_securityxml = "<Security>";
                int_status = getaccessxml(out str_comsecurityxml);
                str_securityxml = str_securityxml + str_comsecurityxml;
                str_securityxml = str_securityxml + "</Security>";
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception, "Fendetec.Application.dashboard.getsecurityxml", "");
            }
            return int_status;
        }
        /// <summary>
        /// Rebuilds a dashboard from an export document. It reads the id and version id from the
        /// first Object element, deletes any existing dashboard with that id, recreates it, raises
        /// an event, then adds rights and conditions. It returns at the first non-zero status.
        /// </summary>
        public int import(string str_xml)
        {
            int int_status = -1;
            try
            {
                string str_getversionid = "";
                string str_dashboardid = "";
                System.Xml.XmlDocument obj_xmldoc = new XmlDocument();
                obj_xmldoc.LoadXml(str_xml);
                System.Xml.XmlNode objdashboardnode = obj_xmldoc.SelectSingleNode("//Object");
                xmlutil.getattribute(null, objdashboardnode, "id", out str_dashboardid);
                xmlutil.getattribute(null, objdashboardnode, "versionid", out str_getversionid);
                // load replaces the held row. A non-zero status stops the import, while a zero
                // status with no row means there is nothing to delete.
                int_status = load(str_dashboardid);
                if (int_status != 0)
                {
                    return int_status;
                }
                if (this.ifexists == true)
                {
                    // The existing dashboard is removed completely, including its conditions,
                    // rights and link rows, before the copy is added.
                    int_status = this.delete();
                    if (int_status != 0)
                    {
                        return int_status;
                    }
                }
                // adddashboard leaves this instance bound to the newly created row, which
                // raisevent and the later steps use through id.
                int_status = adddashboard(obj_xmldoc, str_getversionid, str_dashboardid);
                if (int_status != 0)
                {
                    return int_status;
                }

                // The event is raised before rights and conditions exist, so a failure here
                // (221071) stops the import with only the dashboard row created.
                int_status = raisevent("21E0109");
                if (int_status != 0)
                {
                    return int_status;
                }
                // Rights are added before conditions; if adding rights fails, addcondition never
                // runs.
                int_status = addsecurity(obj_xmldoc);
                if (int_status != 0)
                {
                    return int_status;
                }
                int_status = addcondition(obj_xmldoc);
                objdashboardnode = null;
                obj_xmldoc = null;

            }

            catch (Exception objException)
            {
                obj_db.logerror(objException, "Fendetec.Application.dashboard.import", "");
            }
            return int_status;
        }
        /// <summary>
        /// Reads the Dashboard attributes, creates the dashboard through the version named by
        /// versionid, and then writes the exported XML over whatever document that created. It
        /// returns the status of version.adddashboard; the reload and XML update that follow are
        /// not checked.
        /// </summary>
        private int adddashboard(XmlDocument obj_xmldoc, string str_versionid, string str_dashboardid)
        {
            dashboard obj_dashboard = null;
            int int_status = -1;
            string str_itemid = "";
            string str_createdby = "";
            string str_createddate = "";
            string str_dashboardname = "";
            string str_relationshipid = "";
            string str_dashboardtype = "";
            string str_iscustom = "";
            string str_customurl = "";
            string str_openin = "";
            string str_objecttype = "";
            string str_defaultcount = "";
            string str_accesstype = "";
            int int_dashboardtype;
            int int_iscustom;
            int int_openin; int int_defaultcount;
            int int_accesstype = 0;
            string str_dashboardxml = "";
            try
            {
                XmlNode objxmlnode = obj_xmldoc.SelectSingleNode("//Object/Dashboard");
                xmlutil.getattribute(null, objxmlnode, "itemid", out str_itemid);
                xmlutil.getattribute(null, objxmlnode, "createdby", out str_createdby);
                xmlutil.getattribute(null, objxmlnode, "createddate", out str_createddate);
                xmlutil.getattribute(null, objxmlnode, "dashboardname", out str_dashboardname);
                xmlutil.getattribute(null, objxmlnode, "relationshipid", out str_relationshipid);
                xmlutil.getattribute(null, objxmlnode, "dashboardtype", out str_dashboardtype);
                xmlutil.getattribute(null, objxmlnode, "iscustom", out str_iscustom);
                xmlutil.getattribute(null, objxmlnode, "customurl", out str_customurl);
                xmlutil.getattribute(null, objxmlnode, "openin", out str_openin);
                xmlutil.getattribute(null, objxmlnode, "dashboardxml", out str_dashboardxml);
                xmlutil.getattribute(null, objxmlnode, "objecttype", out str_objecttype);
                xmlutil.getattribute(null, objxmlnode, "defaultcount", out str_defaultcount);
                xmlutil.getattribute(null, objxmlnode, "accesstype", out str_accesstype);
                objxmlnode = null;
                // Each failed parse leaves 0, e.g. a missing openin attribute gives openin 0.
                int.TryParse(str_dashboardtype, out int_dashboardtype);
                int.TryParse(str_iscustom, out int_iscustom);
                int.TryParse(str_openin, out int_openin);
                int.TryParse(str_defaultcount, out int_defaultcount);

                // Access type gets a default of 1 on import. For example, "" or "x" fails to parse
                // and becomes 1, "0" becomes 1, and "2" stays 2.
                if (!int.TryParse(str_accesstype, out int_accesstype))
                {
                    int_accesstype = 1;
                }
                if (int_accesstype == 0)
                {
                    int_accesstype = 1;
                }
                version obj_ver = new version();
                obj_ver.db = this.obj_db;
                obj_ver.loggedinuser = this.obj_user;
                obj_ver.load(str_versionid);
                // The createdby and createddate attributes are read above but not passed on here.
                int_status = obj_ver.adddashboard(str_dashboardid, str_dashboardname, str_itemid, str_objecttype, str_relationshipid, int_dashboardtype, int_iscustom, str_customurl, int_openin, int_defaultcount, 1, int_accesstype, out obj_dashboard);
                // Reloading by the returned id rebinds this instance to the new row.
                // update_dashboardxml needs that row's id, and it throws into this catch if
                // obj_dashboard is null.
                this.load(obj_dashboard.id);
                // The restored XML replaces the document version.adddashboard stored, so the
                // imported dashboard keeps its exported criteria and charts.
                this.update_dashboardxml(str_dashboardxml);
                obj_ver.Dispose();
            }
            catch (Exception objexception)
            {
                obj_db.logerror(objexception, "Fendetec.Application.dashboard.adddashboard", "");
            }
            return int_status;
        }
        /// <summary>
        /// Passes the inner XML of Object/Dashboard/Security to addrights. If that element is
        /// missing, SelectSingleNode returns null, the property access throws, and -1 is returned.
        /// </summary>
        private int addsecurity(XmlDocument obj_xmldoc)
        {
            string str_securityxml = "";
            int int_status = -1;
            try
            {
                // InnerXml is the content produced by getaccessxml during export, without the
                // Security wrapper itself.
                str_securityxml = obj_xmldoc.SelectSingleNode("//Object/Dashboard/Security").InnerXml.ToString();
                int_status = this.addrights(str_securityxml);
            }
            catch (Exception objexception)
            {
                obj_db.logerror(objexception, "Fendetec.Application.dashboard.addsecurity", "");
            }
            return int_status;
        }
        /// <summary>
        /// Recreates each exported condition in three writes: fill_condition inserts the row,
        /// update_configurefilter adds the configuration columns, and a parameterised update sets
        /// the dates. A failed insert returns at once; a failed configuration update skips the date
        /// update but does not stop the loop.
        /// </summary>
        private int addcondition(XmlDocument obj_xmldoc)
        {
            string str_parameterid = "";
            string str_cond_operator = "";
            string str_cond_variable = "";
            string str_andor = "";
            string str_order = "";
            string str_customcondtion = "";
            string str_isdefault = "";
            string str_condsql = "";
            string str_condtype = "";
            string str_fromdate = "";
            string str_todate = "";
            string str_searchable = "";
            string str_elemindex = "";
            string str_dataobject = "";
            string str_viewid = "";
            string str_valuefied = "";
            string str_textfield = "";
            string str_additemxml = "";
            int int_order, int_isdefault, int_condtype, int_searchable, int_elemindex;
            int int_status = -1;
            try
            {
                XmlNodeList objxmlnodelist = obj_xmldoc.SelectNodes("//Object/Dashboard/Conditions/Condition");
                if (objxmlnodelist.Count > 0)
                {
                    foreach (XmlNode objxmlnode in objxmlnodelist)
                    {
                        // The values are cleared for each node so an attribute missing on one
                        // Condition does not carry over from the previous one.
                        str_parameterid = "";
                        str_cond_operator = "";
                        str_cond_variable = "";
                        str_andor = "";
                        str_order = "";
                        str_customcondtion = "";
                        str_isdefault = "";
                        str_condsql = "";
                        str_condtype = "";
                        str_fromdate = "";
                        str_todate = "";
                        str_searchable = "";
                        str_elemindex = "";
                        str_dataobject = "";
                        str_viewid = "";
                        str_valuefied = "";
                        str_textfield = "";
                        str_additemxml = "";
                        xmlutil.getattribute(null, objxmlnode, "parameterid", out str_parameterid);
                        xmlutil.getattribute(null, objxmlnode, "conditiontype", out str_cond_operator);
                        xmlutil.getattribute(null, objxmlnode, "conditiontext", out str_cond_variable);
                        xmlutil.getattribute(null, objxmlnode, "conditionextend", out str_andor);
                        xmlutil.getattribute(null, objxmlnode, "conditionorder", out str_order);
                        xmlutil.getattribute(null, objxmlnode, "condexttype", out str_customcondtion);
                        xmlutil.getattribute(null, objxmlnode, "isdefault", out str_isdefault);
                        xmlutil.getattribute(null, objxmlnode, "condsql", out str_condsql);
                        xmlutil.getattribute(null, objxmlnode, "condtype", out str_condtype);
                        xmlutil.getattribute(null, objxmlnode, "fromdate", out str_fromdate);
                        xmlutil.getattribute(null, objxmlnode, "todate", out str_todate);
                        xmlutil.getattribute(null, objxmlnode, "searchable", out str_searchable);
                        xmlutil.getattribute(null, objxmlnode, "elemindex", out str_elemindex);
                        xmlutil.getattribute(null, objxmlnode, "dataobject", out str_dataobject);
                        xmlutil.getattribute(null, objxmlnode, "viewid", out str_viewid);
                        xmlutil.getattribute(null, objxmlnode, "valuefield", out str_valuefied);
                        xmlutil.getattribute(null, objxmlnode, "textfield", out str_textfield);
                        xmlutil.getattribute(null, objxmlnode, "additemxml", out str_additemxml);
                        // Unparseable or missing numbers become 0 through TryParse.
                        int.TryParse(str_order, out int_order);
                        int.TryParse(str_isdefault, out int_isdefault);
                        int.TryParse(str_condtype, out int_condtype);
                        int.TryParse(str_searchable, out int_searchable);
                        int.TryParse(str_elemindex, out int_elemindex);
                        // The exported searchable value goes into fill_condition's int_configure
                        // argument, which writes it to the searchable column, so the value returns
                        // to the same column.
                        int_status = fill_condition(str_parameterid, str_cond_operator, str_cond_variable, str_andor, int_order, str_customcondtion, int_isdefault, str_condsql, int_condtype, int_searchable);
                        if (int_status != 0)
                        {
                            return int_status;
                        }
                        // This updates every row for this dashboard with the same parameter id, so
                        // a duplicated parameter id causes all its rows to receive this node's
                        // values.
                        int_status = update_configurefilter(str_parameterid, int_elemindex, str_dataobject, str_viewid, str_valuefied, str_textfield, str_additemxml);
                        // fill_condition leaves from_date and to_date null, so the exported date
                        // range is written to the same row here; an empty date stays null.
                        if (int_status == 0 && (str_fromdate != "" || str_todate != ""))
                        {
                            int_status = -1;
                            // The four values are passed in the order of the four ? markers: from
                            // date, to date, dashboard id, parameter id.
                            int_status = Fendetec.Util.dbparameters.execute(obj_db, "update " + obj_db.configdb + "appl_dashboard_condition " + obj_db.rowlock + " set from_date = ?, to_date = ? where dashboard_id = ? and parameter_id = ?",
                                str_fromdate == "" ? (object)DBNull.Value : str_fromdate, str_todate == "" ? (object)DBNull.Value : str_todate, id, str_parameterid);
                        }
                    }
                }
                objxmlnodelist = null;

            }
            catch (Exception objexception)
            {
                obj_db.logerror(objexception, "Fendetec.Application.dashboard.addcondition", "");
            }
            return int_status;
        }
        /// <summary>
        /// Reads the first column of each row in obj_ds as a dashboard id and returns those
        /// dashboards, in allobjectscolumn form and sorted by name, in obj_dashds. If the input
        /// table has no rows, no query runs, obj_dashds stays null, and -1 is returned.
        /// </summary>
        public int getobjects(ref DataSet obj_ds, out DataSet obj_dashds)
        {
            obj_dashds = null;
            string str_sql = "";
            string str_searchid = "";
            int int_status = -1;
            try
            {
                if (obj_ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < obj_ds.Tables[0].Rows.Count; i++)
                    {
                        if (i == 0)
                        {
                            // For example, rows "D1" and "O'B" build the list 'D1' , 'O''B' for
                            // the IN clause.
                            str_searchid = "'" + obj_ds.Tables[0].Rows[i][0].ToString().Replace("'", "''") + "'";
                        }
                        else if (i != 0)
                        {
                            str_searchid = str_searchid + " , '" + obj_ds.Tables[0].Rows[i][0].ToString().Replace("'", "''") + "'";
                        }
                    }
                }
                if (obj_ds.Tables[0].Rows.Count > 0)
                {
                    // The inner join on portal_user drops any requested dashboard whose creator
                    // has no portal_user row.
                    str_sql = "select " + allobjectscolumn + " from " + obj_db.configdb + "appl_dashboard_master appl_dashboard_master" + obj_db.nolock + "inner join " + obj_db.sessiondb + "portal_user portal_user" + obj_db.nolock + "on portal_user.user_kid = appl_dashboard_master.created_by and appl_dashboard_master.dashboard_id in (" + str_searchid + ") order by appl_dashboard_master.dashboard_name";
                    int_status = obj_db.GetDataSet(str_sql, out obj_dashds);
                    if (int_status != 0)
                    {
                        return int_status;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.dashboard", str_sql);
                int_status = -1;
            }
            return int_status;
        }
        /// <summary>
        /// Grants the global group a 'g' rights row on the loaded dashboard if it does not already
        /// have one, so calling it repeatedly adds no duplicates. With no row loaded nothing is
        /// written, and the initial 0 is returned.
        /// </summary>
        public int addeveryone()
        {
            int int_status = 0;
            string str_groupid = "";
            string str_sql = "";
            string str_instanceid = "";
            try
            {
                if (ifexists == true)
                {
                    Fendetec.Security.group obj_grp = new Fendetec.Security.group();
                    obj_grp.db = obj_db;
                    // loadglobal supplies the group whose id receives the grant.
                    obj_grp.loadglobal();
                    str_groupid = obj_grp.groupid;
                    obj_grp.Dispose();
                    str_instanceid = glbfunctions.getuniquenumber(obj_user.user_kid);
                    // The existence check matches on dashboard, group and user type 'g', but not
                    // on tenant.
                    str_sql = "select count(*) from  " + obj_db.datadb + "appl_dashboard_rights appl_dashboard_rights " + obj_db.nolock + " where dashboard_id='" + this.id.Replace("'", "''") + "' and user_group_id='" + str_groupid.Replace("'", "''") + "' and user_type='g'";
                    string str_count;
                    int_status = obj_db.GetSingleValue(str_sql, 0, out str_count);
                    if (int_status != 0)
                    {
                        return int_status;
                    }
                    // The instance id generated above is used only if an insert is actually
                    // needed.
                    if (System.Convert.ToInt32(str_count) == 0)
                    {
                        str_sql = "Insert into " + obj_db.datadb + "appl_dashboard_rights (dashboard_id,user_group_id,user_type,instance_id,tenant_id) values('" + id.Replace("'", "''") + "','" + str_groupid.Replace("'", "''") + "','g','" + str_instanceid.Replace("'", "''") + "','" + obj_db.tenantid + "')";
                        int_status = obj_db.Execute(str_sql);
                        if (int_status != 0)
                        {
                            return int_status;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.dashboard", str_sql);
                int_status = -1;
            }
            return int_status;
        }
        /// <summary>
        /// Raises an event through eventms, with the loaded row converted by xform as its model.
        /// Any non-zero status from addevent is reported as 221071.
        /// </summary>
        public int raisevent(String str_actionid)
        {
            int int_status = -1;
            string str_model;
            // There is no try block and no ifexists check, so calling this without a loaded row
            // throws to the caller.
            xform.converttoxform(this.obj_dataset.Tables[0].Rows[0], "dashboard", out str_model);
            bool bol_raiseexception = false;
            // The id and action id are inserted into the event XML without encoding, and the model
            // text is inserted unchanged.
            string str_eventxml = "<Event><source><objectid>" + id + "</objectid><objecttype>2112</objecttype><actionid>" + str_actionid + "</actionid><model>" + str_model + "</model></source></Event>";
            eventms obj_event = null;
            eventms obj_eventms = new eventms();
            obj_eventms.db = this.obj_db;
            obj_eventms.loggedinuser = this.obj_user;
            int_status = obj_eventms.addevent("21", this.id, "2112", str_actionid, 3, "", str_eventxml, out obj_event, out bol_raiseexception);
            if (int_status != 0)
            {
                int_status = 221071;
                return int_status;
            }
            if (obj_event != null)
            {
                obj_event.Dispose();
            }
            obj_event = null;
            obj_eventms.Dispose();
            obj_eventms = null;
            return int_status;
        }
        /// <summary>
        /// True when the security query that usermodules.securitysql builds for the current
        /// user_kid, limited to this dashboard's id, returns at least one row. A query that fails
        /// or returns nothing gives false.
        /// </summary>
        public bool hasaccess
        {
            get
            {
                bool blnHasAccess = false;
                string sqlSecurity = "";
                usermodules objsec = new usermodules();
                objsec.loggedinuser = obj_user;
                objsec.db = this.obj_db;
                // A null id is treated as an empty string, so the filter matches no dashboard and
                // the result is false.
                objsec.securitysql(this.obj_user.user_kid, "appl_dashboard_rights", "dashboard_id", this.obj_db.datadb, "user_group_id", "user_type", "appl_dashboard_rights.dashboard_id='" + (this.id ?? "").Replace("'", "''") + "'", out sqlSecurity);
                objsec.Dispose();
                // This local variable hides the field, so checking access leaves the loaded
                // dashboard row unchanged.
                DataSet obj_dataset = null;
                this.obj_db.GetDataSet(sqlSecurity, out obj_dataset);
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        blnHasAccess = true;
                    }
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
                return blnHasAccess;
            }
        }
        /// <summary>
        /// Set only by Dispose(true). A finalizer call leaves it false and changes nothing.
        /// </summary>
        private bool IsDisposed = false;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Managed cleanup runs only when called through Dispose(). It releases the DataSet and
        /// drops the db and user references, after which ifexists is false and the database methods
        /// can no longer run.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Calls Dispose(false), which does nothing, because this class's managed references are
        /// not touched during finalisation.
        /// </summary>
        ~dashboard()
        {
            this.Dispose(false);
        }
    }
}
