/*
 * Wraps one row of the portal_importdata_template table, plus that template's rights rows in
 * portal_importdata_templaterights. An instance keeps its row in a private one-table DataSet,
 * filled by load, loadbyname or datarow. The property getters read that row by column position,
 * and edit, delete, updatexml, the rights methods and export all act on the template id taken from
 * it. db and loggedinuser must be set before any database call. Most methods return an int code,
 * with 0 treated as success and 3001-3006 for validation failures, and they log exceptions through
 * db.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Portal
{
    /// <summary>
    /// The caller that creates or receives an instance, including through the out parameter of add,
    /// is responsible for disposing it; disposing also disposes the held DataSet.
    /// </summary>
    public class importdatatemplate : IDisposable
    {
        karomidb obj_db;
        user obj_user;
        /// <summary>
        /// Private copy of the loaded row. It is null until load, loadbyname or datarow runs, and
        /// each later load replaces it. ifexists and every column getter read Tables[0].Rows[0] of
        /// it.
        /// </summary>
        DataSet obj_dataset;
        /// <summary>
        /// Set only by Dispose(true), so repeated Dispose calls do nothing.
        /// </summary>
        bool IsDisposed;

        public importdatatemplate() { }

        public karomidb db
        {
            get { return this.obj_db; }
            set { this.obj_db = value; }
        }

        public user loggedinuser
        {
            get { return this.obj_user; }
            set { this.obj_user = value; }
        }

        /// <summary>
        /// Used by importdatatemplatelist to wrap each row of a list query. Clone copies only the
        /// schema and ImportRow copies the row into it, so this instance owns a one-row table and
        /// the parent DataSet can be disposed afterwards. The parent must have the selectedcolumn
        /// layout, because the getters read by position.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// Column 0 in selectedcolumn order. Like the other getters, this returns null when nothing
        /// is loaded, and a DBNull value reads as an empty string.
        /// </summary>
        public string id
        {
            get
            {
                if (this.ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][0].ToString();
                return null;
            }
        }

        public string name
        {
            get
            {
                if (this.ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][1].ToString();
                return null;
            }
        }

        public string objectid
        {
            get
            {
                if (this.ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][2].ToString();
                return null;
            }
        }

        public string createdby
        {
            get
            {
                if (this.ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][3].ToString();
                return null;
            }
        }

        public string createddate
        {
            get
            {
                if (this.ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][4].ToString();
                return null;
            }
        }

        public string templatexml
        {
            get
            {
                if (this.ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][5].ToString();
                return null;
            }
        }

        /// <summary>
        /// Parsed from column 6. A value that does not parse, such as the empty string from DBNull,
        /// gives 0 because TryParse sets its out value to 0 on failure: "3" gives 3, "" gives 0. It
        /// is also 0 when nothing is loaded, so 0 alone cannot tell a missing row from a stored
        /// zero.
        /// </summary>
        public int constraints
        {
            get
            {
                if (this.ifexists)
                {
                    int int_temp;
                    int.TryParse(this.obj_dataset.Tables[0].Rows[0][6].ToString(), out int_temp);
                    return int_temp;
                }
                return 0;
            }
        }

        public string objecttype
        {
            get
            {
                if (this.ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][7].ToString();
                return null;
            }
        }

        public string processorid
        {
            get
            {
                if (this.ifexists)
                    return this.obj_dataset.Tables[0].Rows[0][8].ToString();
                return null;
            }
        }


        /// <summary>
        /// True only when a DataSet is held and its first table has at least one row. delete leaves
        /// the held row in place, so this stays true after a delete.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (this.obj_dataset != null)
                {
                    if (this.obj_dataset.Tables[0].Rows.Count > 0)
                        return true;
                }
                return false;
            }
        }


        //---------------------------------- SELECTED COLUMN---------------------------------------//		

        public string selectedcolumn
        {
            // The order here fixes the positions the getters read (template_id is 0, processor_id
            // is 8). Reordering or inserting a column shifts every getter. importdatatemplatelist
            // also builds its queries from this list.
            get
            {
                return " template_id,"
                        + "template_name,"
                        + "object_id,"
                        + "created_by,"
                        + "created_date,"
                        + "template_xml,"
                        + "constraints,"
                        + "object_type,"
                        + "processor_id ";
            }
        }

        /// <summary>
        /// Replaces the held row with the one whose template_id matches. Single quotes are doubled
        /// before embedding, so O'Brien becomes O''Brien inside the literal. Returns GetDataSet's
        /// code, or -1 if building or running the query throws; the exception is logged with the
        /// query text.
        /// </summary>
        public int load(string str_templateid)
        {
            string str_query = "";
            int int_return = -1;
            try
            {
                // The table is aliased to its own name so the qualified column name in the where
                // clause resolves.
                str_query = " select " + this.selectedcolumn + " from " + this.obj_db.configdb + "portal_importdata_template portal_importdata_template " + this.obj_db.nolock
                                + " where portal_importdata_template.template_id = '" + str_templateid.Replace("'", "''") + "'";
                int_return = this.obj_db.GetDataSet(str_query, out this.obj_dataset);
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Portal.importdatatemplate.load", str_query);
            }
            return int_return;
        }

        /// <summary>
        /// Same as load but matches template_name, using an N'' literal so the name is compared as
        /// Unicode text, the way add and edit store it.
        /// </summary>
        public int loadbyname(string str_templatename)
        {
            string str_query = "";
            int int_return = -1;
            try
            {
                str_query = " select " + this.selectedcolumn + " from " + this.obj_db.configdb + "portal_importdata_template portal_importdata_template " + this.obj_db.nolock
                                + " where portal_importdata_template.template_name = N'" + str_templatename.Replace("'", "''") + "'";
                int_return = this.obj_db.GetDataSet(str_query, out this.obj_dataset);
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Portal.importdatatemplate.loadbyname", str_query);
            }
            return int_return;
        }

        //--------------------------------wrapper functions with in parameters -------------------------//

        public int add(string str_templatename, string str_objectid, string str_createdby, string str_templatexml, int int_constraints, string str_objecttype, string str_processorid, out importdatatemplate obj_template)
        {
            // The template id is generated here, so callers cannot choose it; import goes through
            // the private overload instead so it can keep an existing id.
            obj_template = null;
            string str_query = "";
            int int_return = -1;
            try
            {
                // The id comes from glbfunctions.getuniquenumber with the logged-in user's key, so
                // loggedinuser must be set. If it is null, the exception is logged and -1 is
                // returned.
                str_query = glbfunctions.getuniquenumber(this.obj_user.user_kid);
                int_return = this.add(str_query, str_templatename, str_objectid, str_createdby, str_templatexml, int_constraints, str_objecttype, str_processorid, out obj_template);
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Portal.importdatatemplate.add(out str_templateid)", "");
            }
            return int_return;
        }

        #region Main add function

        /// <summary>
        /// Does the work for both the public add and import. Validation runs in this order and
        /// stops at the first failure: name 3001, object id 3003, object type 3002, constraints
        /// 3004. A name already used by another template then gives 3005. created_by is whatever
        /// the caller passes, not the logged-in user.
        /// </summary>
        private int add(string str_templateid, string str_templatename, string str_objectid, string str_createdby, string str_templatexml, int int_constraints, string str_objecttype, string str_processorid, out importdatatemplate obj_template)
        {
            obj_template = null;
            string str_query = "";
            string str_return = "";
            int int_return = -1;
            try
            {
                if (!glbfunctions.ValidateParameter(str_templatename, true, true, false, 100))
                    return 3001;

                if (!glbfunctions.ValidateParameter(str_objectid, true, false, true, 30))
                    return 3003;

                if (!glbfunctions.ValidateParameter(str_objecttype, true, true, true, 30))
                    return 3002;

                if (!glbfunctions.ValidateParameter(int_constraints.ToString(), true, true, true, 1))
                    return 3004;

                //check value exists
                str_query = "select count(template_name) from " + this.obj_db.configdb + "portal_importdata_template " + this.obj_db.nolock
                                + " where template_name = N'" + str_templatename.Replace("'", "''") + "'";
                // Counts rows with exactly this name across all templates. Any count above 0
                // returns 3005 before the insert is attempted.
                int_return = this.obj_db.GetSingleValue(str_query, 0, out str_return);
                if (Convert.ToInt32(str_return) > 0)
                    return 3005;

                // created_date comes from the server's getdate(), so no caller value is stored
                // there, and constraints is written as a bare number. Each text value has its
                // single quotes doubled; only the name uses an N'' literal.
                str_query = "insert into " + this.obj_db.configdb + "portal_importdata_template " + this.obj_db.rowlock + " (template_id,template_name,object_id,created_by,"
                                + "created_date,template_xml,constraints,object_type,processor_id) values "
                                + "('" + str_templateid.Replace("'", "''") + "',"
                                + "N'" + str_templatename.Replace("'", "''") + "',"
                                + "'" + str_objectid.Replace("'", "''")  + "',"
                                + "'" + str_createdby.Replace("'", "''")  + "',"
                                + "getdate(),"
                                + "'" + str_templatexml.Replace("'", "''") + "',"
                                + int_constraints + ","
                                + "'" + str_objecttype.Replace("'", "''") + "','" + str_processorid.Replace("'", "''") + "')";
                int_return = this.obj_db.Execute(str_query);
                // A nonzero Execute result is returned as is, and obj_template stays null.
                if (int_return != 0)
                    return int_return;

                // The new row is read back into a separate instance handed to the caller through
                // obj_template, so its getters show what the database stored, including the
                // server-set date. This instance's own held row is unchanged. The caller owns and
                // must dispose the new instance.
                obj_template = new importdatatemplate();
                obj_template.db = this.obj_db;
                obj_template.loggedinuser = this.obj_user;
                int_return = obj_template.load(str_templateid);
                // Grants the global group access to the new template. Its result does not change
                // the returned code, which is load's.
                obj_template.addeveryone();
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Portal.importdatatemplate.add()", str_query);
            }
            return int_return;
        }

        #endregion

        #region Main edit function

        /// <summary>
        /// Updates the held template by its id. It needs a prior load (3006 otherwise) and applies
        /// the same checks and codes as add. created_by and created_date are left as they are. The
        /// held DataSet is not refreshed, so the getters return the old values until load runs
        /// again.
        /// </summary>
        public int edit(string str_objecttype, string str_templatename, string str_objectid, string str_templatexml, int int_constraints, string str_processorid)
        {
            int int_return = -1;
            string str_query = "";
            string str_value = "";
            try
            {
                if (!this.ifexists)
                    return 3006;

                if (!glbfunctions.ValidateParameter(str_templatename, true, true, false, 100))
                    return 3001;

                if (!glbfunctions.ValidateParameter(str_objectid, true, false, true, 30))
                    return 3003;

                if (!glbfunctions.ValidateParameter(str_objecttype, true, true, true, 30))
                    return 3002;

                if (!glbfunctions.ValidateParameter(int_constraints.ToString(), true, true, true, 1))
                    return 3004;

                //check value exists
                str_query = "select count(template_name) from " + this.obj_db.configdb + "portal_importdata_template  " + this.obj_db.nolock
                                + " where template_name = N'" + str_templatename.Replace("'", "''") + "' and template_id != '" + this.id + "'";
                // The duplicate-name check excludes this template's own id, so keeping the current
                // name passes. Renaming template T1 to its present name counts 0 rows and goes on
                // to the update; taking a name used by T2 counts 1 and returns 3005.
                int_return = this.obj_db.GetSingleValue(str_query, 0, out str_value);
                if (Convert.ToInt32(str_value) > 0)
                    return 3005;

                str_query = "update " + this.obj_db.configdb + "portal_importdata_template " + this.obj_db.rowlock + "  set template_name = "
                                + "N'" + str_templatename.Replace("'", "''") + "',"
                                + "object_id = '" + str_objectid.Replace("'", "''") + "',"
                                + "template_xml = '" + str_templatexml.Replace("'", "''") + "',"
                                + "constraints = " + int_constraints + ","
                                + "object_type = '" + str_objecttype.Replace("'", "''") + "',processor_id='" + str_processorid.Replace("'", "''") + "' where template_id = '" + this.id + "'";
                int_return = this.obj_db.Execute(str_query);
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Portal.importdatatemplate.edit", str_query);
            }
            return int_return;
        }
        #endregion

        #region Main delete function

        /// <summary>
        /// Removes the template row matching the held id; returns 3006 if nothing is loaded. Rights
        /// rows are not part of this statement. The held DataSet is kept, so ifexists and the
        /// getters still report the deleted row afterwards, which import relies on.
        /// </summary>
        public int delete()
        {
            string str_query = "";
            int int_return = -1;
            try
            {
                if (!this.ifexists)
                    return 3006;

                str_query = "delete from " + this.obj_db.configdb + "portal_importdata_template  " + this.obj_db.rowlock + " where template_id ='" + this.id + "'";
                int_return = this.obj_db.Execute(str_query);
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Portal.importdatatemplate.delete", str_query);
            }
            return int_return;
        }

        #endregion

        #region function to update xml

        /// <summary>
        /// Replaces only template_xml for the held id; returns 3006 if nothing is loaded. As with
        /// edit, the held row keeps its old templatexml until load is called again.
        /// </summary>
        public int updatexml(string str_templatexml)
        {
            int int_return = -1;
            string str_query = "";
            try
            {
                if (!this.ifexists)
                    return 3006;

                str_query = "update " + this.obj_db.configdb + "portal_importdata_template " + this.obj_db.rowlock + " set template_xml = '" + str_templatexml.Replace("'", "''") + "' where template_id = '" + this.id + "'";
                int_return = this.obj_db.Execute(str_query);
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Portal.importdatatemplate.updatexml", str_query);
            }
            return int_return;
        }
        #endregion

        #region function to get all templates for a given objectid

        /// <summary>
        /// Lists the id and name of every template for the given object id and type, with no rights
        /// filter; importdatatemplatelist.getauthorisedtemplates is the rights-filtered query. Only
        /// db is used, so no template needs to be loaded.
        /// </summary>
        public int getalltemplates(string str_objectid, string str_objecttype,out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sqlselect = "";
            int int_return = -1;
            try
            {
                str_sqlselect = "select template_id,template_name from " + this.obj_db.configdb + "portal_importdata_template portal_importdata_template " + this.obj_db.nolock
                                        + " where object_id ='" + str_objectid.Replace("'", "''") + "' and object_type ='" + str_objecttype.Replace("'", "''") + "'";
                int_return = this.obj_db.GetDataSet(str_sqlselect, out obj_ds);
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Portal.importdatatemplate.getalltemplates", str_sqlselect);
            }
            return int_return;
        }

        #endregion

        #region function to get bytearray for datatemplates

        /// <summary>
        /// Reads the file at the given path through glbfunctions.readByteArrayFromFile and returns
        /// its bytes. It touches no field of this instance.
        /// </summary>
        public byte[] gettemplatecontent(string str_path)
        {
            byte[] buf = glbfunctions.readByteArrayFromFile(str_path);
            return buf;
        }

        #endregion

        #region rights function

        #region rights function

        /// <summary>
        /// Replaces the held template's rights with one row per items/item element of the XML. The
        /// insert's column list is built from the modules returned by usermodulelist.getmodules.
        /// Each module's columnprimary is both a column name and the attribute read from every
        /// item, e.g. &lt;items&gt;&lt;item type="g" value="G1" .../&gt;&lt;/items&gt;. Returns the
        /// result of the last insert run, or deletetemplaterights' code if that fails, which is -1
        /// when no template is loaded.
        /// </summary>
        public int addrights(string str_xml)
        {
            XmlNode xmlnode_node;
            XmlNodeList xmlnodel_nodelist;
            XmlDocument xmldoc_xmldoc = new System.Xml.XmlDataDocument();
            // A null resolver keeps LoadXml from fetching external DTDs or entities.
            xmldoc_xmldoc.XmlResolver = null;
            usermodulelist obj_usermodulelist = null;
            string str_type; string str_value = "";
            string str_query = "";
            string str_execute; string str_instanceid;
            string str_columnvalues = "";
            string str_check = "";
            int int_return = -1;

            try
            {
                obj_usermodulelist = new usermodulelist();
                obj_usermodulelist.db = this.obj_db;
                obj_usermodulelist.loggedinuser = this.obj_user;
                obj_usermodulelist.getmodules();

                str_query = "Insert into " + this.obj_db.configdb + "portal_importdata_templaterights " + this.obj_db.rowlock + " (template_id,user_group_id,user_type,instance_id";

                foreach (usermodules obj_usermodules in obj_usermodulelist)
                {
                    str_query = str_query + "," + obj_usermodules.columnprimary;
                    obj_usermodules.Dispose();
                }

                str_query = str_query + ",tenant_id) values ";

                // The XML is parsed before the old rights are deleted, so malformed input throws
                // here and leaves the existing rights in place.
                xmldoc_xmldoc.LoadXml(str_xml);
                xmlnodel_nodelist = xmldoc_xmldoc.SelectNodes("items/item");

                // Existing rights for this template and tenant are removed first. A nonzero result
                // stops before anything is inserted, and an empty item list ends with this code.
                int_return = deletetemplaterights();
                if (int_return != 0)
                    return int_return;

                if (xmlnodel_nodelist.Count > 0)
                {
                    for (int int_forrow = 0; int_forrow < xmlnodel_nodelist.Count; int_forrow++)
                    {
                        xmlnode_node = xmlnodel_nodelist.Item(int_forrow);

                        //get the instance
                        str_instanceid = glbfunctions.getuniquenumber(this.obj_user.user_kid);

                        // Each item gets its own instance id. A type of "u" maps the value through
                        // checkUserId; any other type, such as "g", stores the value unchanged.
                        xmlutil.getattribute(null, xmlnode_node, "type", out str_type);
                        xmlutil.getattribute(null, xmlnode_node, "value", out str_value);
                        //if the type is u then get the default creater
                        if (str_type == "u")
                            str_check = checkUserId(str_value);
                        else
                            str_check = str_value;

                        // Each values tuple opens with the template id, the resolved group or user
                        // id and the type. Module attribute values follow in the same order as the
                        // column list built above, then the tenant id.
                        str_columnvalues = "('" + this.id.Replace("'", "''") + "','" + str_check.Replace("'", "''") + "','" + str_type.Replace("'", "''") + "','" + str_instanceid + "'";

                        if (obj_usermodulelist != null)
                        {
                            string str_modulevalue = "";
                            foreach (usermodules obj_usermodules in obj_usermodulelist)
                            {
                                xmlutil.getattribute(null, xmlnode_node, obj_usermodules.columnprimary, out str_modulevalue);

                                str_columnvalues = str_columnvalues + ",'" + str_modulevalue.Replace("'", "''") + "'";

                                obj_usermodules.Dispose();
                            }
                        }
                        str_columnvalues = str_columnvalues + ",'" + this.obj_db.tenantid + "')";

                        str_execute = str_query + str_columnvalues;

                        // Items whose resolved id is empty are skipped, including a "u" value for
                        // which checkUserId returned an empty string or failed.
                        if (str_check != "")
                            int_return = addviewrights(str_execute);
                    }
                }

                xmlnode_node = null;
                xmlnodel_nodelist = null;
                xmldoc_xmldoc = null;

                obj_usermodulelist.Dispose();
                obj_usermodulelist = null;
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Portal.importdatatemplate.addrights", str_query);
            }
            finally
            {
                // Disposes the module list when the early return or an exception left it
                // undisposed in the try block.
                if (obj_usermodulelist != null)
                    obj_usermodulelist.Dispose();
                obj_usermodulelist = null;

                xmlnodel_nodelist = null;
                xmldoc_xmldoc = null;
            }
            return int_return;
        }
        #endregion

        #region delete security function

        /// <summary>
        /// Deletes the held template's rights rows for the current tenant. It counts them first and
        /// runs the delete only when the count is nonzero. Returns -1 without touching the database
        /// when no template is loaded, 0 when there is nothing to delete, and otherwise the
        /// delete's code.
        /// </summary>
        public int deletetemplaterights()
        {
            string str_query = "";
            string str_returnvalue = "";
            int int_return = -1;
            try
            {
                if (this.ifexists)
                {
                    str_query = "Select Count(*) from " + this.obj_db.configdb + "portal_importdata_templaterights" + this.obj_db.nolock + " Where template_id ='" + this.id + "' and tenant_id='" + this.obj_db.tenantid + "'";
                    int_return = this.obj_db.GetSingleValue(str_query, 0, out str_returnvalue);
                    if (int_return == 0 && Convert.ToInt32(str_returnvalue) != 0)
                    {
                        str_query = "Delete from " + this.obj_db.configdb + "portal_importdata_templaterights " + this.obj_db.rowlock + " Where template_id ='" + this.id + "' and tenant_id='" + this.obj_db.tenantid + "'";
                        int_return = this.obj_db.Execute(str_query);
                        if (int_return != 0)
                            return int_return;
                    }
                }
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Portal.importdatatemplate.deletetemplaterights", str_query);
            }
            return int_return;
        }
        #endregion

        #region successview rights

        /// <summary>
        /// Runs an already built insert statement as given and returns Execute's code; addrights
        /// and addeveryone both send their inserts through it. An exception is logged without the
        /// statement text and gives -1.
        /// </summary>
        public int addviewrights(string str_sqlinsert)
        {
            int int_return = -1;
            try
            {
                int_return = obj_db.Execute(str_sqlinsert);
                if (int_return != 0)
                    return int_return;
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Portal.importdatatemplate.addviewrights", "");
            }
            return int_return;
        }
        #endregion

        /// <summary>
        /// Maps a user id to the value from obj_user.getdefaultcreator. On an exception it logs and
        /// returns an empty string, which makes addrights skip that item.
        /// </summary>
        private string checkUserId(string str_userid)
        {
            string str_return = "";
            try
            {
                str_return = this.obj_user.getdefaultcreator(str_userid);
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Portal.importdatatemplate.checkUserId", "");
            }
            return str_return;
        }

        #endregion

        //function to get xmlfor rights
        public int getaccessxml(out string str_securityxml)
        {
            // Delegates to usermodules.getsetsecurityxml with this template's table, rights table,
            // id column and held id, and returns its code and the rights XML it produces. No load
            // check is made, so an unloaded instance passes a null id.
            str_securityxml = "";
            int int_return = -1;
            try
            {
                usermodules obj_usermodules = new usermodules();
                obj_usermodules.db = obj_db;
                obj_usermodules.loggedinuser = obj_user;
                int_return = obj_usermodules.getsetsecurityxml(obj_db.configdb, "portal_importdata_template", "portal_importdata_templaterights", "", obj_db.configdb, "user_group_id", "user_type", "template_id",
                                        this.id, "", out str_securityxml);
                obj_usermodules.Dispose();
 
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Portal.importdatatemplate.getaccessxml", "");
            }
            return int_return;
        }

        //function to add the group everone by default
        public int addeveryone()
        {
            // Makes sure the global group from group.loadglobal has a 'g' rights row for the held
            // template in the current tenant, inserting one only when the count is 0, so calling
            // it twice leaves a single row. int_return starts at 0, so an unloaded instance
            // returns 0 rather than 3006.
            int int_return = 0;
            string str_sqlquery = "";
            string str_groupid = ""; string str_count;
            string str_instanceid = "";
            try
            {
                if (this.ifexists)
                {
                    //get the group id
                    group obj_group = new group();
                    obj_group.db = this.obj_db;
                    obj_group.loadglobal();
                    str_groupid = obj_group.groupid;
                    obj_group.Dispose();

                    //get the instance id
                    str_instanceid = glbfunctions.getuniquenumber(this.obj_user.user_kid);

                    //check if already default is assined
                    str_sqlquery = "select count(*) from  " + this.obj_db.configdb + "portal_importdata_templaterights portal_importdata_templaterights " + this.obj_db.nolock
                                    + " where template_id='" + this.id.Replace("'", "''") + "' and user_group_id='" + str_groupid + "' and user_type='g' and tenant_id='" + this.obj_db.tenantid + "'";
                    // A failed count query returns its code before any insert.
                    int_return = this.obj_db.GetSingleValue(str_sqlquery, 0, out str_count);
                    if (int_return != 0)
                        return int_return;

                    if (Convert.ToInt32(str_count) == 0)
                    {
                        str_sqlquery = "Insert into " + this.obj_db.configdb + "portal_importdata_templaterights " + this.obj_db.rowlock + " (template_id,user_group_id,user_type,instance_id,tenant_id) values('" + this.id + "','" + str_groupid + "','g','" + str_instanceid + "','" + this.obj_db.tenantid + "')";
                        int_return = this.addviewrights(str_sqlquery);
                    }
                }
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Portal.importdatatemplate.addeveryone", str_sqlquery);
            }
            return int_return;
        }

        #region export function

        /// <summary>
        /// Serialises the held template as an Object element with type "23", wrapping a Template
        /// element whose attributes carry the columns and a Templatexml child. This is the shape
        /// import and addtemplate read back. Every value passes through glbfunctions.encodexml.
        /// int_return never changes, so this returns 0 even when an exception is caught and logged,
        /// with str_xml holding whatever was built so far.
        /// </summary>
        public int export(out string str_xml)
        {
            str_xml = "";
            int int_return = 0;
            try
            {
                str_xml = "<Object id=\"" + glbfunctions.encodexml(this.id) + "\" type=\"" + glbfunctions.encodexml("23") + "\">";
                str_xml = str_xml + "<Template name=\"" + glbfunctions.encodexml(this.name) + "\" id=\"" + glbfunctions.encodexml(this.id) + "\" createdby=\"" + glbfunctions.encodexml(this.createdby)
                                  + "\" constraints=\"" + glbfunctions.encodexml(this.constraints.ToString())
                                  + "\" createddate=\"" + glbfunctions.encodexml(this.createddate) + "\" objectid=\"" + glbfunctions.encodexml(this.objectid)
                                  + "\" objecttype=\"" + glbfunctions.encodexml(this.objecttype) + "\" processorid=\"" + glbfunctions.encodexml(this.processorid) + "\" >";                                  
                str_xml = str_xml + "<Templatexml>" + glbfunctions.encodexml(this.templatexml) + "</Templatexml></Template>";
                str_xml = str_xml + "</Object>";
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Portal.importdatatemplate.export", "");
            }
            return int_return;
        }
        #endregion

        #region import function

        /// <summary>
        /// Recreates a template from export's XML under the id it carries. Empty or null input, or
        /// an Object type other than "23", returns -1 with no changes. A template already stored
        /// under that id is loaded and deleted before the new one is added; on success the result
        /// is addtemplate's 0.
        /// </summary>
        public int import(string str_xml)
        {
            int int_return = -1;
            string str_id = "";
            string str_type = "";
            try
            {
                if (str_xml != "" && str_xml != null)
                {
                    XmlDocument xmldoc_document = new XmlDocument();
                    xmldoc_document.XmlResolver = null;
                    xmldoc_document.LoadXml(str_xml);

                    XmlNode xmln_doc = xmldoc_document.SelectSingleNode("//Object");

                    xmlutil.getattribute(null, xmln_doc, "id", out str_id);
                    xmlutil.getattribute(null, xmln_doc, "type", out str_type);

                    if (str_type == "23")
                    {
                        // load replaces this instance's held row. When nothing matches, ifexists
                        // is false, so neither the delete nor the restore below runs.
                        int_return = this.load(str_id);
                        if (int_return != 0)
                            return int_return;

                        if (this.ifexists)
                        {
                            // The old row is deleted before add validates the new one. If add
                            // rejects it, for example with 3005 for a name used by another
                            // template, the values still held here are inserted again under the
                            // old id, with a new created_date.
                            int_return = this.delete();
                            if (int_return != 0)
                                return int_return;
                        }

                        // addtemplate takes the id from the Template element, not from Object;
                        // export writes the same value to both.
                        int_return = this.addtemplate(xmldoc_document);
                        if (int_return != 0)
                        {
                            if (this.ifexists)
                            {
                                importdatatemplate obj_restored = null;
                                // The restore's own result is discarded; the caller gets
                                // addtemplate's failure code, and the instance the restore creates
                                // is disposed at once.
                                this.add(this.id, this.name, this.objectid, this.createdby, this.templatexml, this.constraints, this.objecttype, this.processorid, out obj_restored);
                                if (obj_restored != null)
                                    obj_restored.Dispose();
                            }
                            return int_return;
                        }
                    }
                    xmln_doc = null;
                    xmldoc_document = null;
                }
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Portal.importdatatemplate.import", "");
            }
            return int_return;
        }

        /// <summary>
        /// Reads the Template element's attributes and the Templatexml text and passes them to the
        /// private add. The imported id and created_by are kept, and add's validation codes come
        /// back unchanged. A missing Templatexml element throws, is logged, and gives -1.
        /// </summary>
        private int addtemplate(XmlDocument obj_doc)
        {
            int int_return = -1;
            importdatatemplate obj_template = null;
            string str_id = "";
            string str_name = "";
            string str_objectid = "";
            string str_objecttype = "";
            string str_constraints = "";
            string str_createdby = "";
            string str_createddate = "";
            int int_constraints = 0;
            string str_xml = "";
            string str_processorid = "";

            try
            {
                XmlNode xmln_doc = obj_doc.SelectSingleNode("//Object/Template");
                xmlutil.getattribute(null, xmln_doc, "name", out str_name);
                xmlutil.getattribute(null, xmln_doc, "id", out str_id);
                xmlutil.getattribute(null, xmln_doc, "objectid", out str_objectid);
                xmlutil.getattribute(null, xmln_doc, "objecttype", out str_objecttype);
                xmlutil.getattribute(null, xmln_doc, "constraints", out str_constraints);
                xmlutil.getattribute(null, xmln_doc, "createdby", out str_createdby);
                xmlutil.getattribute(null, xmln_doc, "createddate", out str_createddate);
                xmlutil.getattribute(null, xmln_doc, "processorid", out str_processorid);
                str_xml = obj_doc.SelectSingleNode("//Object/Template/Templatexml").InnerText;
                // A constraints value that is absent or not an integer becomes 0, e.g. "x" gives
                // 0.
                if (!int.TryParse(str_constraints, out int_constraints))
                    int_constraints = 0;

                xmln_doc = null;
                
                int_return = this.add(str_id, str_name, str_objectid, str_createdby, str_xml, int_constraints, str_objecttype,str_processorid, out obj_template);
                // The created instance is only needed for add's reload and grant, so it is
                // disposed here.
                if (obj_template != null)
                    obj_template.Dispose();
                obj_template = null;
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Portal.importdatatemplate.addtemplate", "");
            }
            return int_return;
        }
        #endregion

        /// <summary>
        /// Releases the references and the held DataSet only when called with true. The finalizer's
        /// false call does nothing, and because IsDisposed is set only on the true path, a second
        /// Dispose() is a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    this.obj_user = null;
                    this.obj_db = null;
                    if (this.obj_dataset != null)
                        this.obj_dataset.Dispose();
                    this.obj_dataset = null;

                    this.IsDisposed = true;
                }
            }
        }

        public void Dispose()//(overlaoded::Main Dispose Function)
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~importdatatemplate()
        {
            this.Dispose(false);
        }

    }

}
