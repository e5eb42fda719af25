using Fendetec.Util;
using System;
using System.Data;
using System.Xml;



namespace Fendetec.Security
{
    /// <summary>
    /// this class encapsulates the properties for a group object and 
    /// provides methods for add/delete operations.
    /// It is the responsibility of the user of this class
    /// to call this dispose method to clear resources.
    /// </summary>
    public class group : IDisposable
    {
        /// <summary>
        /// db must be assigned before any load, add, edit or delete call, because every query
        /// dereferences it and is scoped to its tenantid.
        /// </summary>
        karomidb obj_db;
        user obj_user;
        /// <summary>
        /// Holds the currently loaded group. Its first table's first row is what ifexists, the
        /// getters, raisevent and export read.
        /// </summary>
        DataSet obj_dataset;

        public group()
        {
           
        }

        public karomidb db
        {
            get 
            {
                return this.obj_db;
            }
            set 
            {
                this.obj_db = value;
            }
        }

        public user loggedinuser
        {
            get
            {
                return this.obj_user;
            }
            set
            {
                this.obj_user = value;
            }
        }
        /// <summary>
        /// Clone copies only the parent's schema, and ImportRow copies this one row into it. The
        /// group therefore holds a single-row dataset independent of the parent's rows. The parent
        /// must have at least one table.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// Returns whether the group exists.
        /// </summary>
        public bool ifexists
        {
            get
            {
                // An empty table counts as not existing, so the getters below return null or 0
                // instead of indexing a missing Rows[0].
                if ((obj_dataset != null) && (obj_dataset.Tables[0].Rows.Count > 0))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Returns the group name.
        /// </summary>
        public string groupname
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                else
                    return null;
            }
        }


        /// <summary>
        /// Returns the group id.
        /// </summary>
        public string groupid
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// Returns the global/local flag of the group.
        /// </summary>
        public int groupglobal
        {
            get
            {
                // group_global must hold an integer. A DBNull value turns into an empty string
                // here, and Convert.ToInt32 rejects that with a FormatException.
                if (ifexists)
                    return System.Convert.ToInt32(obj_dataset.Tables[0].Rows[0][2].ToString());
                else
                    return 0;
            }
        }

        /// <summary>
        /// Returns group domain in which the group is configured.
        /// </summary>
        public string groupdomain
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// Returns the group creation time.
        /// </summary>
        public string groupcreateddate
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// Returns the selected Columns
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                // The column order here fixes the Rows[0][n] indexes the getters read: 0
                // group_name, 1 group_id, 2 group_global, 3 group_domain, 4 group_created_date.
                // Reorder this list and those indexes together. The spaces at both ends let the
                // list be put between "Select" and "from" with no extra spacing.
                return " group_name,group_id,group_global,group_domain,group_created_date "; 
            }
        }

        /// <summary>
        /// loads the group by group id
        /// </summary>
        /// <param name="str_groupid">group id</param>
        /// <returns>result of load</returns>
        public int loadbyid(string str_groupid)
        {
            string str_sql = "";

            // Single quotes are doubled so the id stays one T-SQL string literal, e.g. O'B becomes
            // 'O''B'. A null id throws before any query runs. A successful load replaces the whole
            // current group.
            str_sql = "Select " + this.selectedcolumns + " from " + obj_db.datadb + "portal_admin_ab_group " + obj_db.nolock + " Where group_id = '"
                                    + str_groupid.Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "'";

            // The database result code is passed through unchanged, and callers treat 0 as
            // success.
            return obj_db.GetDataSet(str_sql, out this.obj_dataset);
        }

        /// <summary>
        /// load a group by its name.
        /// </summary>
        /// <param name="str_groupname">name of the group to be extracted.</param>
        /// <returns>result of load</returns>
        public int loadbyname(string str_groupname)
        {
            string str_sql = "";

            // The N prefix makes the name a Unicode literal so non-ASCII characters survive the
            // comparison.
            str_sql = "Select " + this.selectedcolumns + " from " + obj_db.datadb + "portal_admin_ab_group " + obj_db.nolock + " Where group_name = N'"
                                    + str_groupname.Replace("'", "''") 
                                    + "' and tenant_id='" + obj_db.tenantid + "'";



            return obj_db.GetDataSet(str_sql, out this.obj_dataset);
        }

        /// <summary>
        /// load group users of a group.
        /// </summary>
        /// <param name="str_groupid">group id specifying the group for which users are to be loaded</param>
        /// <param name="obj_dataset">returns users of the group.</param>
        /// <returns>result of load</returns>
        public int loadusergroup(string str_groupid, out DataSet obj_dataset)
        {
            // This out parameter hides the field of the same name, so the loaded group is left
            // untouched.
            obj_dataset = null;
    	    string str_sql = "";
            // Membership comes from datadb and the last name from sessiondb. The inner join drops
            // member kids that have no portal_user row.
            str_sql = " Select portal_admin_ab_user.user_kid ,portal_user.user_lastname From "
                + obj_db.datadb 
                + "portal_admin_ab_user Inner Join " 
                + obj_db.sessiondb 
                + "portal_user on portal_admin_ab_user.user_kid = portal_user.user_kid where portal_admin_ab_user.group_id= '"
                            + str_groupid.Replace("'", "''") 
                            + "' and portal_admin_ab_user.tenant_id='" + obj_db.tenantid + "'";
            return obj_db.GetDataSet(str_sql, out obj_dataset);
        }

        /// <summary>
        /// load all global groups.
        /// </summary>
        /// <returns>result of load</returns>
        public int loadglobal()
        {
            string str_sql = "";

            // This replaces the loaded group with all global groups. ifexists and the getters then
            // describe only the first one returned.
            str_sql = "Select  " + this.selectedcolumns+ " from " + obj_db.datadb + "portal_admin_ab_group " + obj_db.nolock + " Where group_global =1 and tenant_id='" + obj_db.tenantid + "' ";
            
            
            return obj_db.GetDataSet(str_sql, out this.obj_dataset);
        }


        /// <summary>
        /// resolve the group to the set of users.
        /// </summary>
        /// <param name="obj_ds">returns the user kids of the group.</param>
        /// <returns>result of load</returns>
        public int resolve(out DataSet obj_ds)
        {
         
            int int_result = -1;
            string str_sql = "";
            
            obj_ds = null;

            // Without a loaded group the result is -1 and obj_ds stays null.
            if (!this.ifexists)
            {
                return int_result;
            }

            obj_ds = null;
            
            
            // The first branch returns every row of portal_user when this group is global, because
            // the EXISTS test does not depend on the outer row. The second branch adds the
            // explicit members. UNION ALL keeps duplicates, so a global group with explicit
            // members lists those users twice.
            str_sql = "select portal_user.user_kid from " + obj_db.sessiondb 
                    + "portal_user portal_user " + obj_db.nolock 
                    + " where exists (select group_id from " + obj_db.datadb + "portal_admin_ab_group portal_admin_ab_group  " 
                    + obj_db.nolock + " where portal_admin_ab_group.group_id='" 
                    + (this.groupid ?? "").Replace("'", "''") + "' and portal_admin_ab_group.group_global=1) Union All " 
                    + " select portal_admin_ab_user.user_kid from " + obj_db.datadb 
                    + "portal_admin_ab_user portal_admin_ab_user  " + obj_db.nolock 
                    + " where portal_admin_ab_user.group_id='" + (this.groupid ?? "").Replace("'", "''") + "'";

            int_result = obj_db.GetDataSet(str_sql, out obj_ds);
            
            return int_result;
        }

        /// <summary>
        /// get all groups.
        /// </summary>
        /// <param name="obj_dataset">dataset returning all groups</param>
        /// <returns>result of load</returns>
        public int getgroups(out DataSet obj_dataset)
        {
            string str_sql = "";
            obj_dataset = null;
            int int_result = -1;
            try
            {
                str_sql = "select " + this.selectedcolumns + " from " + obj_db.datadb + "portal_admin_ab_group " + obj_db.nolock 
                        + " where tenant_id='" + obj_db.tenantid + "' order by group_name ";
                int_result = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception obj_exception)
            {
                // On an exception the result stays -1 and obj_dataset stays null.
                obj_db.logerror(obj_exception, "Fendetec.Security.group.getgroups", str_sql);
            }
            return int_result;
        }

        /// <summary>
        /// add a new group, this method is used when admin is configuring the group using administration system.
        /// </summary>
        public int addgroup(string str_groupid, string str_groupname, string str_groupglobal, string str_groupdomain)
        {
            string str_sql = "";
            string str_count = "";
            int int_count = 0;
            int int_result = -1;

            try
            {
                // Counts other groups in this tenant that already use the name. Excluding the same
                // id lets a group be re-added under its own name.
                str_sql = "select count(*) from " + obj_db.datadb + "portal_admin_ab_group " + obj_db.nolock + " where  group_id <> '" + str_groupid.Replace("'", "''") + "' and group_name = N'" + str_groupname.Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "'";
                int_result = obj_db.GetSingleValue(str_sql, 0, out str_count);
                if (int_result != 0)
                    return int_result;

                // A count that is not a number gives -1, and a count above 0 gives 3002. In both
                // cases nothing is inserted.
                if (int.TryParse(str_count, out int_count))
                {
                    if (int_count == 0)
                    {
                        int int_groupglobal = 0;
                        // groupglobal must parse as an integer, otherwise -1 is returned before
                        // the insert.
                        if (!int.TryParse(str_groupglobal, out int_groupglobal))
                            return -1;

                        // DateTime.Now.Date has its time set to midnight and is concatenated using
                        // the current culture's date format.
                        str_sql = "insert into " + obj_db.datadb + "portal_admin_ab_group (group_name,group_id,group_global,group_domain,group_created_date,tenant_id) values (N'" + str_groupname.Replace("'", "''") + "','" + str_groupid.Replace("'", "''") + "'," + int_groupglobal + ",N'"
                                    + str_groupdomain.Replace("'", "''") + "','" + DateTime.Now.Date + "','" + obj_db.tenantid + "')";
                        int_result = obj_db.Execute(str_sql);

                        // The new row is reloaded into obj_dataset because raisevent reads Rows[0]
                        // and groupid from it.
                        if (int_result == 0)
                        {
                            // load the group from the database.
                            int_result = loadbyid(str_groupid);
                            if (int_result != 0)
                                return int_result;

                            // raise an event.
                            int_result = raisevent("00E0007");
                        }
                    }
                    else
                        int_result = 3002;
                }
                else
                {
                    int_result = -1;
                }
            }
            catch (Exception obj_exception)
            {
                // Log Error if any
                obj_db.logerror(obj_exception, "Fendetec.Security.group.addgroup", str_sql);
                int_result = -1;

            }
            return int_result;
        }

        /// <summary>
        /// add a group when the group is created using the groups applet.
        /// </summary>
        public int addgroup(string str_groupname, string str_groupglobal, string str_groupdomain, out string str_groupid)
        {
            str_groupid = "";
            int int_result = -1;
            try
            {
                // generate a unique number to be used as group id.
                str_groupid = glbfunctions.getuniquenumber(obj_user.user_kid);

                // add a group.
                int_result = this.addgroup(str_groupid, str_groupname, str_groupglobal, str_groupdomain); 
                
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception, "Fendetec.Security.group.addgroup", "");
                int_result = -1;
            }

            return int_result;
        }

        /// <summary>
        /// add a new user to a group using the user kid, this method is used by admin system to assign users to a group.
        /// </summary>
        /// <param name="str_userkid">kid of the user to be added.</param>
        /// <returns>result of add</returns>
        public int adduser(string str_userkid)
        {
            string str_sql = "";
            string str_count = "";
            bool bool_userexist = false;

            int int_result = -1;

            try
            {
                // The kid "000" skips the portal_user lookup and is always added.
                if (str_userkid == "000")
                {
                    bool_userexist = true;
                }
                else
                {
                    str_sql = "select count(*) from " + obj_db.sessiondb + "portal_user " + obj_db.nolock + " where user_kid='" + str_userkid.Replace("'", "''") + "'";
                    int_result = obj_db.GetSingleValue(str_sql, 0, out str_count);
                    if (int_result != 0)
                        return int_result;
                    int int_count = 0;
                    // A count that cannot be parsed counts as 0. The user is then treated as
                    // unknown, skipped without an insert, and the result stays 0.
                    if (!int.TryParse(str_count, out int_count))
                        int_count = 0;
                    if (int_count > 0)
                        bool_userexist = true;
                }

                str_count = "";
                
                if (bool_userexist)
                {
                    // If the membership already exists, nothing is inserted and the result stays
                    // 0, so adding a user twice does nothing.
                    str_sql = "select count(*) from " + obj_db.datadb + "portal_admin_ab_user " + obj_db.nolock + " where  group_id = '" + (this.groupid ?? "").Replace("'", "''") + "' and user_kid='" + str_userkid.Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "'";
                    int_result = obj_db.GetSingleValue(str_sql, 0, out str_count);
                    if (int_result != 0)
                        return int_result;

                    int int_count = 0;
                    if (!int.TryParse(str_count, out int_count))
                        int_count = 0;

                    if (int_count == 0)
                    {
                        // if the user is not assigned to the group add the user
                        str_sql = "insert into " + obj_db.datadb + "portal_admin_ab_user " + obj_db.rowlock 
                            + " (group_id,user_kid,tenant_id) values('" + (this.groupid ?? "").Replace("'", "''") + "','" + str_userkid.Replace("'", "''") + "','" 
                            + obj_db.tenantid + "')";
                        int_result = obj_db.Execute(str_sql);

                    }
                        
                }
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception, "Fendetec.Security.group.adduser", str_sql);
            }
            return int_result;
        }

        /// <summary>
        /// deletes all users from a group.
        /// </summary>
        /// <returns>result of delete</returns>
        public int deleteuser()
        {
            
            string str_sql = "";
            string str_count = "";

            int int_result = -1;

            try
            {
                str_sql = "select count(*) from " + obj_db.datadb + "portal_admin_ab_user " + obj_db.nolock 
                        + " where  group_id <> '" + (this.groupid ?? "").Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "'";
                // A failing count query stops the method before any delete.
                int_result = obj_db.GetSingleValue(str_sql, 0, out str_count);
                if (int_result != 0)
                    return int_result;

                // if the group is present in the database.
                if (this.ifexists)
                {
                    // Delete all members from table PORTAL_ADMIN_AB_USER.
                    str_sql = "Delete from " + obj_db.datadb + "portal_admin_ab_user " + obj_db.rowlock
                        + " where group_id='" + this.groupid.Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "'";
                    int_result = obj_db.Execute(str_sql);
                }
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception, "Fendetec.Security.group.deleteuser", str_sql);
                int_result = -1;
            }
            return int_result;

       }



        /// <summary>
        /// update the name of the group.
        /// </summary>
        /// <param name="str_groupname">new name of the group.</param>
        /// <returns>result of update</returns>
        public int editgroup(string str_groupname)
        {
            int int_result = -1;
            int int_count = 0;
            string str_querystring = "";
            string str_sql = "";


            try
            {
                // A name already used by another group in this tenant gives 3002. Renaming a group
                // to its current name is allowed.
                str_sql = "select count(*) from " + obj_db.datadb + "portal_admin_ab_group " + obj_db.nolock + " where group_id<>'" + (this.groupid ?? "").Replace("'", "''") + "' and  group_name = N'" + str_groupname.Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "'";
                int_result = obj_db.GetSingleValue(str_sql, 0, out str_querystring);
                if (int_result != 0)
                    return int_result;

                // Check if the new name has been already assigned to another group
                if (int.TryParse(str_querystring, out int_count))
                {
                    if (int_count == 0)
                    {
                        //  Update the group in table PORTAL_ADMIN_AB_GROUP
                        str_sql = "Update  " + obj_db.datadb + "portal_admin_ab_group " + obj_db.rowlock + " Set " + " group_name = N'" + str_groupname.Replace("'", "''") + "' Where group_id = '" + (this.groupid ?? "").Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "'";
                        int_result = obj_db.Execute(str_sql);

                        if (int_result == 0)
                        {
                            // reload the group and raise an event.
                            int_result = this.loadbyid(this.groupid);
                            if (int_result == 0)
                                int_result = raisevent("00E0008");
                        }
                    }
                    else
                        int_result = 3002;
                }
                else
                    int_result = -1;
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception, "Fendetec.Security.group.editgroup", str_sql);
                int_result = -1;

            }
            return int_result;
        }

        /// <summary>
        /// delete a group from a database.
        /// </summary>
        /// <returns>result of delete</returns>
        public int deletegroup()
        {
            
            string str_sql = "";
            string str_count = "";
            int int_result = -1;

            try
            {
                str_sql = "select count(*) from " + obj_db.datadb + "portal_admin_ab_group " + obj_db.nolock 
                        + " where  group_id <> '" + (this.groupid ?? "").Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "'";
                // A failing count query stops the method before any delete.
                int_result = obj_db.GetSingleValue(str_sql, 0, out str_count);
                if (int_result != 0)
                    return int_result;

                // if the group is present in the database.
                if (this.ifexists)
                {
                    // Delete the group record in table PORTAL_ADMIN_AB_GROUP.
                    str_sql = "Delete from " + obj_db.datadb + "portal_admin_ab_group " + obj_db.rowlock 
                        + " where group_id='" + this.groupid.Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "'";
                    // The group row is removed before its membership rows. obj_dataset still holds
                    // the deleted row in memory, so groupid keeps resolving here and raisevent can
                    // still serialize it afterwards.
                    int_result = obj_db.Execute(str_sql);

                    // Delete all members from table PORTAL_ADMIN_AB_USER.
                    str_sql = "Delete from " + obj_db.datadb + "portal_admin_ab_user " + obj_db.rowlock 
                        + " where group_id='" + this.groupid.Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "'";
                    int_result = obj_db.Execute(str_sql);

                    // Only the result of the membership delete decides whether the 00E0009 event
                    // is raised.
                    if (int_result == 0)
                    {
                        // raise an event.
                        int_result = raisevent("00E0009");
                    }
                }
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception, "Fendetec.Security.group.deletegroup", str_sql);
                int_result = -1;
            }
            return int_result;
        }

        /// <summary>
        /// raise a configuration event
        /// </summary>
        /// <param name="str_actionid">action id of the event.</param>
        public int raisevent(string str_actionid)
        {
            // A loaded group is required, because the group's first row is serialized and groupid
            // is embedded in the event. The object type 0014 is the same value export writes for
            // groups.
            int int_result = -1;

            string str_groupxml;
            DataSet obj_dataset;
            bool bool_flag = false;

            // get xml for the group object.

            xform.converttoxform(this.obj_dataset.Tables[0].Rows[0], "group", out str_groupxml);
            
            // Raise a configuration event
            string str_eventdetail = "<Event><source><objectid>" + this.groupid + "</objectid><objecttype>0014</objecttype><actionid>" + str_actionid + "</actionid><model>" + str_groupxml + "</model></source></Event>";

            // get all users of the group.
            this.loadusergroup(this.groupid, out obj_dataset);

            // add the event.
            Fendetec.Messaging.eventms obj_ms = null;
            Fendetec.Messaging.eventms obj_eventtemp = new Fendetec.Messaging.eventms();
            obj_eventtemp.db = this.obj_db;
            obj_eventtemp.loggedinuser = this.obj_user;
            int_result = obj_eventtemp.addevent("0", this.groupid, "0014", str_actionid, 3, "", str_eventdetail, out obj_ms, out bool_flag);
            if (int_result != 0)
            {
                // Any nonzero result from addevent is reported as 221071.
                int_result = 221071; // error in raising event
                return int_result;
            }


            if (obj_dataset != null) obj_dataset.Dispose();
            if (obj_ms != null) obj_ms.Dispose();
            obj_ms = null;
            obj_eventtemp.Dispose();
            obj_eventtemp = null;

            return int_result;
        }

        /// <summary>
        /// exports the group into a xml file named as group id in the specified path.
        /// </summary>
        /// <param name="str_path">folder in which the file is written.</param>
        /// <returns>always 0</returns>
        public int export(string str_path)
        {
            string str_xml = "";
            string str_filename = "";
            try
            {
                // get the group xml.
                this.export(out str_xml);
                str_filename = str_path + @"\" + this.groupid + ".xml";

                // the file has to stay within the specified folder.
                string str_basefolder = System.IO.Path.GetFullPath(str_path + @"\");
                // Path.GetFullPath may drop or keep the trailing backslash depending on the
                // platform separator, so the separator is added back when it is missing.
                if (!str_basefolder.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                    str_basefolder += System.IO.Path.DirectorySeparatorChar;
                string str_fullname = System.IO.Path.GetFullPath(str_filename);
                // The comparison ignores case so that differently cased spellings of the same
                // Windows folder still match.
                if (!str_fullname.StartsWith(str_basefolder, StringComparison.OrdinalIgnoreCase))
                    throw new ArgumentException("the group id does not name a file within the export folder.", "str_path");

                this.addfile(str_fullname, str_xml);
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception, "Fendetec.Security.group.export(path)", "");
            }
            // The result is always 0. Failures, including the folder check above, are only logged.
            return 0;
        }
        public int import(string str_xml)
        {
            int int_result = -1;
            string str_groupid = "";

            try
            {
                // load this document using XPATH.
                XmlDocument obj_xmldoc = new XmlDocument();
                obj_xmldoc.LoadXml(str_xml);

                // the xml is in the form as given below:
                /*
                * <Object id="groupid" type="0014">
                *   <Group groupname =""     
                *         groupglobal=""    
                *         groupdomain=""    
                *         groupcreateddate="">                                    
                *     <users>
                *       <user userkid="admin"></user>
                *       ...
                *     </users>
                *   </Group> 
                * </Object>
                * 
                * where in the attributes within <Group> indicate the properties of the group object.
                * <users> element within <Group> indicates the users of the group.
                */
                // get the group id
                XmlNode obj_xmlnode = obj_xmldoc.SelectSingleNode("//Object");
                // The group id is taken only from the id attribute on Object. The groupid
                // attribute on Group is ignored.
                xmlutil.getattribute(null, obj_xmlnode, "id", out str_groupid);

                //   if the group does not exist create a new one. 
                // otherwise replace existing group with new details.
                int_result = this.loadbyid(str_groupid);
                if (int_result != 0)
                    return int_result;

                if (this.ifexists)
                {
                    // the name from the xml is checked before the existing group is removed.
                    string str_newname = "";
                    DataSet obj_names = null;
                    xmlutil.getattribute(null, obj_xmldoc.SelectSingleNode("//Object/Group"), "groupname", out str_newname);
                    // The new name is checked before the existing group is deleted. If the name
                    // clashes with another group in this tenant, the old group stays in place and
                    // USER_GROUPNAMEEXIST is returned, not 3002. Deleting first and then hitting
                    // the name clash in addgroup would leave no group at all.
                    dbparameters.getdataset(obj_db, "select count(*) from " + obj_db.datadb + "portal_admin_ab_group " + obj_db.nolock + " where group_id<>? and group_name=? and tenant_id=?", out obj_names, str_groupid, str_newname, obj_db.tenantid);
                    int int_count = Convert.ToInt32(obj_names.Tables[0].Rows[0][0]);
                    obj_names.Dispose();
                    if (int_count > 0)
                        return userconstants.USER_GROUPNAMEEXIST;
                    // deletegroup also removes the members and raises its own event. A nonzero
                    // result stops the import before anything is re-added.
                    int_result = this.deletegroup();
                    if (int_result != 0)
                        return int_result;
                }
                // add the group details to the database.
                int_result = this.addgroupdetails(obj_xmldoc, str_groupid);

                // clear resources.
                obj_xmldoc = null;
                obj_xmlnode = null;
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception, "Fendetec.Security.group.import(xml)", "");
                int_result = -1;
            }
            return int_result;
        }

        private int addgroupdetails(XmlDocument obj_xmldoc, string str_groupid)
        {
            int int_result = -1;
            try
            {

                // add group details to the database.
                int_result = this.getgroupdetails(obj_xmldoc, str_groupid);
                if (int_result != 0)
                    return int_result;

            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception, "Fendetec.Security.group.addgroupdetails", "");
                int_result = -1;
            }
            return int_result;
        }

        private int getgroupdetails(XmlDocument obj_xmldoc, string str_groupid)
        {
            int int_result = -1;
            string str_groupname = "";
            string str_groupglobal = "";
            string str_groupdomain = "";
            string str_groupcreateddate = "";


            try
            {
                // get group name
                XmlNode obj_xmlnode = obj_xmldoc.SelectSingleNode("//Object/Group");
                xmlutil.getattribute(null, obj_xmlnode, "groupname", out str_groupname);

                // groupglobal must parse as an integer, otherwise addgroup returns -1 and no users
                // are added.
                xmlutil.getattribute(null, obj_xmlnode, "groupglobal", out str_groupglobal);
                xmlutil.getattribute(null, obj_xmlnode, "groupdomain", out str_groupdomain);
                xmlutil.getattribute(null, obj_xmlnode, "groupcreateddate", out str_groupcreateddate);


                // add group.
                obj_xmlnode = null;
                int_result = this.addgroup(str_groupid, str_groupname, str_groupglobal, str_groupdomain);
                if (int_result != 0)
                    return int_result;
                // reload the group.
                int_result = this.loadbyid(str_groupid);


                // replace user's details used in the group.
                int_result = this.addgroupuser(ref obj_xmldoc);
                if (int_result != 0)
                    return int_result;
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception, "Fendetec.Security.group.getgroupdetails", "");
                int_result = -1;
            }
            return int_result;

        }

        /// <summary>
        /// Add users to a group.
        /// </summary>
        /// <param name="obj_xmldoc">xml document holding the users of the group.</param>
        /// <returns>result of add</returns>
        private int addgroupuser(ref XmlDocument obj_xmldoc)
        {
            // Starting at 0 means a Group with no users imports as a success.
            int int_result = 0;
            int int_resulttemp = -1;

            string str_userkid = "";

            // extract the users of the group.
            try
            {
                XmlNodeList obj_xmlnodelist = obj_xmldoc.SelectNodes("//Object/Group/users/user");
                if ((obj_xmlnodelist != null) && (obj_xmlnodelist.Count > 0))
                {
                    foreach (XmlNode obj_xmlnode in obj_xmlnodelist)
                    {
                        // adduser skips kids that are not found in portal_user, except "000".
                        xmlutil.getattribute(null, obj_xmlnode, "userkid", out str_userkid);

                        // add the user to the group.
                        int_resulttemp = this.adduser(str_userkid);
                        // A failing user does not stop the loop. The last nonzero result is what
                        // gets returned.
                        if (int_resulttemp != 0)
                            int_result = int_resulttemp;
                    }
                }
                obj_xmlnodelist = null;
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception, "Fendetec.Security.group.addgroupuser", "");
                int_resulttemp = -1;
            }
            return int_result;
        }


        /// <summary>
        /// export the group xml.
        /// </summary>
        /// <param name="str_xml">returns the group xml.</param>
        /// <returns>result of export</returns>
        public int export(out string str_xml)
        {
            str_xml = "";
            int int_result = -1;
            string str_groupxml = "";
            try
            {
                // This is the shape import reads back: Object with id and type, then Group with
                // attributes, then users/user with userkid.
                str_xml = "<Object" + " id=\"" + glbfunctions.encodexml(this.groupid) + "\"" + " type=\"" + glbfunctions.encodexml("0014") + "\">";

                // add the group xml.
                this.getgroupxml(out str_groupxml);
                str_xml += str_groupxml;


                str_xml += "</Object>";

                int_result = 0;


                // send an event.
                int_result = this.raisevent("00E0025");
                if (int_result != 0)
                    return int_result;

            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception, "Fendetec.Security.group.export(xml)", "");
                int_result = -1;
            }
            return int_result;
        }
        /// <summary>
        /// gets the group user xml.
        /// </summary>
        /// <param name="str_groupuserxml">returns the xml of the group users.</param>
        /// <returns>always 0</returns>
        private int getgroupuserxml(out string str_groupuserxml)
        {
            str_groupuserxml = "";
            DataSet obj_ds = null;
            int int_result = 0;

            // <users></users>
            str_groupuserxml = "<users>";
            // If the query fails, obj_ds is null and the result is an empty <users></users>
            // element.
            this.getgroupuser(out obj_ds);
 
            if (obj_ds != null)
            {
                if (obj_ds.Tables[0].Rows.Count > 0) 
                {
                    for (int i = 0; i < obj_ds.Tables[0].Rows.Count; i++) 
                    {
                        // <user userkid=""></user>
                        str_groupuserxml += "<user userkid=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][0].ToString()) + "\"></user>";
                    }
                }
                obj_ds.Clear();
                obj_ds.Dispose();
            }
            obj_ds = null;
            str_groupuserxml += "</users>";


            return int_result;
        }

        private int getgroupuser(out DataSet obj_ds)
        {
            obj_ds = null;
            int int_result = -1;

            string str_sql = "";

            try
            {
                // Lists member kids straight from the membership table, with no check against
                // portal_user.
                str_sql = "select user_kid from " + obj_db.datadb + "portal_admin_ab_user " + obj_db.nolock + " where group_id='" + (this.groupid ?? "").Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "'";
                int_result = this.obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception, "Fendetec.Security.group.getgroupuser()", "");
                int_result = -1;
            }

            return int_result;

        }

        /// <summary>
        /// gets the group xml.
        /// </summary>
        /// <param name="str_groupxml">returns the group xml.</param>
        /// <returns>always 0</returns>
        private int getgroupxml(out string str_groupxml)
        {
            str_groupxml = "";
            string str_groupuserxml = "";
            int int_result = 0;
            
            // <Group ...>
            str_groupxml = "<Group" + " groupname=\"" + glbfunctions.encodexml(this.groupname) + "\"" + " groupid=\"" + glbfunctions.encodexml(this.groupid) + "\"" + "  groupglobal=\"" + glbfunctions.encodexml(this.groupglobal.ToString()) + "\" " + "groupdomain=\"" + glbfunctions.encodexml(this.groupdomain) + "\"" + " groupcreateddate=\"" + glbfunctions.encodexml(this.groupcreateddate) + "\"" + ">";
            // add xml for groupusers.
            this.getgroupuserxml(out str_groupuserxml);
            str_groupxml += str_groupuserxml;
            str_groupxml += "</Group>";

            return int_result;
        }

        /// <summary>
        /// add xml to a file.
        /// </summary>
        /// <param name="str_filename">name of the file.</param>
        /// <param name="str_xml">xml to be written.</param>
        /// <returns>result of write</returns>
        private int addfile(string str_filename, string str_xml)
        {
       		int int_result = 0;
            
	        try
	        {
                // Null or empty xml writes nothing and still returns 0.
                if ((str_xml != null) && (str_xml != ""))
                {
                    // FileMode.CreateNew throws if the file already exists, so any earlier export
                    // with the same group id is deleted first.
                    if (System.IO.File.Exists(str_filename))
                        System.IO.File.Delete(str_filename);

                    System.IO.FileStream fs = new System.IO.FileStream(str_filename, System.IO.FileMode.CreateNew, System.IO.FileAccess.Write);

                    System.IO.StreamWriter outstream = new System.IO.StreamWriter(fs);
                    outstream.BaseStream.Seek(0, System.IO.SeekOrigin.End);
                    outstream.Write(str_xml);

                    // The writer is flushed before closing so buffered text reaches the stream.
                    // Closing the writer also closes fs, and closing a closed stream again has no
                    // effect.
                    outstream.Flush();
                    outstream.Close();
                    outstream.Dispose();

                    fs.Close();
                    fs.Dispose();
                }
	        }
	        catch (Exception obj_exception)
	        {
                //  Log Error if any
                obj_db.logerror(obj_exception, "Fendetec.Security.group.addfile", "");
                int_result = -1;
	        }
		    return int_result;
        }

        bool IsDisposed = false;
        /// <summary>
        /// dispose the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already released everything, so the finalizer is not needed after
            // an explicit Dispose.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// dispose the object.
        /// used by class user.
        /// </summary>
        /// <param name="disposedStatus"></param>
        protected virtual void Dispose(bool disposedStatus)
        {
            // Managed fields are cleared only when called from Dispose(). The finalizer path
            // leaves them alone, and IsDisposed stays false there.
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_db = null;
                    obj_user = null;
                    
                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;

                    IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// destructor.
        /// </summary>
        ~group()
        {
            Dispose(false);    
        }
    }
}
