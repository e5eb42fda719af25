/*
 * Turns a record naming recipients (a user, a role, a group or a parameter) into a dataset of user
 * rows with their location, department and role-hierarchy columns, and maintains role records and
 * their user assignments. resolveuser reads a type column of a DataRow and branches on it. Roles
 * and groups are expanded through role and group objects that get its database handle and
 * logged-in user. Parameters are read from XML or from an input dataset. Each branch yields a
 * comma-separated list of quoted keys, which is fed to one large joined SELECT, while values not
 * of length 3 or 7 come back unqueried in an "others" string. role keeps one loaded
 * portal_role_master row, so load or datarow must run before the members that read roleid, and db
 * must be set on either class before any query method runs.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web;
using System.Data;

namespace Fendetec.Security
{
    /// <summary>
    /// Holds no query results between calls, so one instance can resolve many rows in turn once db
    /// and loggedinuser are set.
    /// </summary>
    public  class resolveuser:IDisposable
    {
        /// <summary>
        /// Every SQL string built here reads its sessiondb, datadb, nolock and tenantid, and the
        /// same handle is handed to the role and group helpers; it is cleared by Dispose.
        /// </summary>
        private Fendetec.Util.karomidb obj_db;
        /// <summary>
        /// Never read by resolveuser itself; it is only passed on to the role and group objects it
        /// creates.
        /// </summary>
        private Fendetec.Security.user obj_user;
        /// <summary>
        /// Makes a second Dispose call do nothing; it is set only on the explicit Dispose path.
        /// </summary>
        private bool IsDisposed;

        public resolveuser()
        {
        }

        #region properties
        /// <summary>
        /// No check on assignment; a null handle only fails later, when a method first builds SQL
        /// from it.
        /// </summary>
        public Fendetec.Util.karomidb db
        {
            get
            {
                return obj_db;
            }
            set
            {
                obj_db = value;

            }
        }

        public Fendetec.Security.user loggedinuser
        {
            get
            {
                return obj_user;
            }
            set
            {
                obj_user = value;
            }
        }

        #endregion properties

        /// <summary>
        /// Doubles each single quote so the value can sit between quotes in a SQL literal, e.g.
        /// O'Neil becomes O''Neil; null is returned unchanged. role calls it too, which is why it
        /// is internal static.
        /// </summary>
        internal static string sqlvalue(string str_value)
        {
            if (str_value == null)
            {
                return str_value;
            }
            return str_value.Replace("'", "''");
        }

             /// <summary>
             /// Splits column 0 of every row of the first table by length. Values of length 3 or 7
             /// are quoted, escaped and comma-joined into str_userids; all others are comma-joined
             /// raw into str_others. Rows "ab1", "x", "abc1234" give 'ab1','abc1234' and "x". A
             /// null dataset leaves both strings empty.
             /// </summary>
             private void getuserids(ref DataSet obj_dataset,out string str_userids,out string str_others)
        {
               str_userids = "";
               str_others = "";
               string str_user = "";

                    if(obj_dataset != null)
                    {
                        if (obj_dataset.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                            {
                                str_user = obj_dataset.Tables[0].Rows[i][0].ToString();
                                bool bool_valid = false;
                                if (str_user.Length == 3 || str_user.Length == 7)
                                {
                                    bool_valid = true;
                                }
                                if (bool_valid == true)
                                {
                                    // The comma goes in only after the first entry, so the list
                                    // never starts with one.
                                    if (str_userids != "")
                                    {
                                        str_userids = str_userids + ",";
                                    }
                                    str_userids = str_userids + "'" + sqlvalue(str_user) + "'";
                                }
                                else
                                {
                                    if (str_others != "")
                                    {
                                        str_others = str_others + ",";
                                    }
                                    // Left unquoted and unescaped because this list never goes
                                    // into the SELECT; it is only handed back to the caller.
                                    str_others = str_others + str_user;
                                }
                                
                            }
                        }
                    }

        }
        /// <summary>
        /// Does the same length split as the dataset overload, on a comma-separated string, and
        /// skips empty entries. For example, "ab1,,team" gives 'ab1' and "team". An empty input
        /// returns two empty strings.
        /// </summary>
        private void getuserids(string str_inputuserids, out string str_userids, out string str_others)
        {
            str_userids = "";
            str_others = "";
            string str_user = "";

            if (str_inputuserids != "")
            {
                bool bool_valid = false;
                string[] strarr_array;
                strarr_array = str_inputuserids.Split(',');
                if (strarr_array.Length > 0)
                {
                    for (int i = 0; i < strarr_array.Length; i++)
                    {
                        str_user = strarr_array[i];
                        if (str_user != "")
                        {
                            // Reset on each entry, because the flag is declared outside the loop.
                            bool_valid = false;
                            if (str_user.Length == 3 || str_user.Length == 7)
                            {
                                bool_valid = true;
                            }
                            if (bool_valid == true)
                            {
                                if (str_userids != "")
                                {
                                    str_userids = str_userids + ",";
                                }
                                str_userids = str_userids + "'" + sqlvalue(str_user) + "'";
                            }
                            else
                            {
                                if (str_others != "")
                                {
                                    str_others = str_others + ",";
                                }
                                str_others = str_others + str_user;
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Loads the role, lets role.resolve find its users for this row, then splits their keys by
        /// length. The returned -1 reaches a caller of resolve only when no user keys come back,
        /// because the SELECT there overwrites it.
        /// </summary>
        private int resolverole(DataRow obj_row, string str_roleid, int int_userindex, out string str_userids, out string str_others)
        {
            DataSet obj_dataset = null;
            str_userids = "";
            str_others = "";
    
            int int_ret = -1;
            Fendetec.Security.role obj_role = new role();
            obj_role.db = this.obj_db;
            obj_role.loggedinuser = this.obj_user;
            // Must run before role.resolve: without a loaded row, role.resolve returns -1 and
            // leaves the dataset null, which getuserids turns into two empty strings.
            obj_role.load(str_roleid);
            // The row column at int_userindex holds the role id here, so role.resolve reads the
            // same value again to filter portal_roleuser.
            obj_role.resolve(obj_row, int_userindex, out obj_dataset);
            getuserids(ref obj_dataset, out str_userids, out str_others);
            obj_role.Dispose();


            // The dataset is disposed here because only the extracted strings leave this method.
            if(obj_dataset != null)
            {
                obj_dataset.Dispose();
            }
            obj_dataset = null;

            return int_ret;
        }

        /// <summary>
        /// The group counterpart of resolverole: loadbyid, then resolve, then the same length split
        /// and disposal. It also returns -1, which the SELECT replaces when keys are found.
        /// </summary>
        private int resolvegroup(string str_groupid, out string str_userids, out string str_others)
        {
            DataSet obj_dataset = null;
            str_userids = "";
            str_others = "";

            int int_ret = -1;
            Fendetec.Security.group obj_group = new group();
            obj_group.db = this.obj_db;
            obj_group.loggedinuser = this.obj_user;
            obj_group.loadbyid(str_groupid);
            obj_group.resolve(out obj_dataset);
            getuserids(ref obj_dataset, out str_userids, out str_others);
            obj_group.Dispose();
            if (obj_dataset != null)
            {
                obj_dataset.Dispose();
            }
            obj_dataset = null;

            return int_ret;
        }

        /// <summary>
        /// Passes a null input dataset and int_todatatype 1, so parameter records on this path are
        /// always read from str_dataxml.
        /// </summary>
        public int resolve(DataRow obj_row, string str_dataxml, int int_userindex, int int_typeindex, out DataSet obj_ds, out string str_others)
        {
            obj_ds = null;
            str_others = "";
            return resolve(obj_row, str_dataxml, int_userindex, int_typeindex,(DataSet)null,1, out obj_ds, out str_others);
        }

        /// <summary>
        /// Returns 0 with a null dataset when obj_row is null. Otherwise the type column picks the
        /// branch: "u" uses the record itself as one user key with no length check, "r" a role, "g"
        /// a group, and "p" a parameter id read from XML when int_todatatype is 1, or from
        /// obj_inputdataset otherwise. Any other type leaves the key list empty, so 0 comes back
        /// with no dataset.
        /// </summary>
        public int resolve(DataRow obj_row, string str_dataxml, int int_userindex, int int_typeindex, DataSet obj_inputdataset, int int_todatatype, out DataSet obj_ds, out string str_others)
        {

            int int_ret = 0;
            obj_ds = null;
            str_others = "";
            string str_sql = "";
            string str_recordtype = "";
            string str_record = "";
            string str_userids = "";
            string str_otherids = "";

            if (obj_row == null)
            {
                return int_ret;
            }

            str_recordtype = obj_row[int_typeindex].ToString();
            str_record = obj_row[int_userindex].ToString();
            if (str_recordtype == "u")
            {
                // A "u" record is quoted directly, so str_others stays empty on this path.
                str_userids = "'" + sqlvalue(str_record) + "'";
            }
            else if (str_recordtype == "r")
            {
                int_ret = resolverole(obj_row, str_record, int_userindex , out str_userids, out str_others);
            }
            else if (str_recordtype == "g")
            {
                int_ret = resolvegroup(str_record, out str_userids, out str_others);
            }
            else if (str_recordtype == "p")
            {
                if (int_todatatype == 1)
                {
                    resolveparameter(str_dataxml, str_record, out str_userids, out str_others);
                }
                else
                {
                    resolveparameter(ref obj_inputdataset, str_record, out str_userids, out str_others);
                }
            }

            // Only queries when at least one key was found; otherwise obj_ds stays null and the
            // branch's own return value is passed back.
            if (str_userids != "" && str_userids != null)
            {
                // The column list is positional. portal_user.user_kid appears twice, and b.role_id
                // and c.user_kid come from the parent node. Because all joins are left outer
                // joins, DISTINCT removes only exact duplicates: a user with several nodes,
                // locations or departments still yields several rows.
                str_sql = "SELECT distinct portal_user.user_kid, portal_user.user_id_nt,portal_user.user_lastname,portal_user.user_mailid, portal_location.location_name,portal_department.department_name,portal_location.location_id,portal_department.department_id,portal_roles.role_id,b.role_id,c.user_kid,portal_user.user_kid , portal_role_master.role_name,portal_user.employeeid,portal_roles.node_level,portal_user.sex ";
                // portal_user comes from the sessiondb prefix and every other table from datadb;
                // the nolock text follows each alias.
                str_sql = str_sql + " fROM " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock;

                str_sql = str_sql + " left outer JOIN " + obj_db.datadb + "portal_nodeusers portal_nodeusers " + obj_db.nolock;
                str_sql = str_sql + " ON portal_user.user_kid = portal_nodeusers.user_kid and portal_user.tenant_id='" + obj_db.tenantid + "' ";

                str_sql = str_sql + " left outer join " + obj_db.datadb + "portal_roles portal_roles " + obj_db.nolock;
                str_sql = str_sql + " on portal_nodeusers.node_id=portal_roles.node_id and portal_roles.tenant_id='" + obj_db.tenantid + "' ";

                str_sql = str_sql + " left outer JOIN  " + obj_db.datadb + "portal_role_master portal_role_master " + obj_db.nolock;
                str_sql = str_sql + " ON portal_roles.role_id = portal_role_master.role_id and portal_role_master.tenant_id='" + obj_db.tenantid + "' ";

                // Alias b is the portal_roles row of the parent node, reached through
                // node_parentid of the user's own node.
                str_sql = str_sql + " left outer join " + obj_db.datadb + "portal_roles b " + obj_db.nolock;
                str_sql = str_sql + " on portal_roles.node_parentid=b.node_id and b.tenant_id='" + obj_db.tenantid + "' ";

                // Alias c lists the users assigned to that parent node, so c.user_kid gives the
                // users one level up.
                str_sql = str_sql + " left outer join " + obj_db.datadb + "portal_nodeusers c " + obj_db.nolock;
                str_sql = str_sql + " on b.node_id=c.node_id ";


                str_sql = str_sql + " LEFT OUTER Join " + obj_db.datadb + "portal_userlocation portal_userlocation " + obj_db.nolock;
                str_sql = str_sql + " ON  portal_user.user_kid = portal_userlocation.user_kid and portal_userlocation.tenant_id='" + obj_db.tenantid + "' ";

                str_sql = str_sql + " left outer join " + obj_db.datadb + "portal_location portal_location " + obj_db.nolock;
                str_sql = str_sql + " on portal_userlocation.location_id=portal_location.location_id and portal_location.tenant_id='" + obj_db.tenantid + "' ";

                str_sql = str_sql + " LEFT OUTER Join " + obj_db.datadb + "portal_userdepartment portal_userdepartment " + obj_db.nolock;
                str_sql = str_sql + " on portal_user.user_kid = portal_userdepartment.user_kid  and portal_userdepartment.tenant_id='" + obj_db.tenantid + "' ";

                str_sql = str_sql + " left outer JOIN " + obj_db.datadb + "portal_department portal_department " + obj_db.nolock;
                str_sql = str_sql + " ON portal_userdepartment.department_id=portal_department.department_id  and portal_department.tenant_id='" + obj_db.tenantid + "' ";

                // str_userids is already quoted and escaped by sqlvalue, so it is inserted as is
                // into the IN list.
                str_sql = str_sql + " where portal_user.user_kid in (" + str_userids + ")  and portal_user.tenant_id='" + obj_db.tenantid + "'";

                // The result of GetDataSet becomes the return value, replacing whatever the role
                // or group branch returned.
                int_ret = obj_db.GetDataSet(str_sql, out obj_ds);
            }

            return int_ret;
        }


        /// <summary>
        /// Takes a raw comma-separated key list instead of a DataRow and runs the same SELECT, so
        /// any change to the column list or joins must be made in both overloads to keep their
        /// result shapes equal. An empty input returns 0 with a null dataset.
        /// </summary>
        public int resolve(string str_inputuserids, out DataSet obj_ds, out string str_others)
        {

            int int_ret = 0;
            obj_ds = null;
            str_others = "";
            string str_sql = "";
            string str_userids = "";

            // Keys not of length 3 or 7 go straight to the caller's str_others.
            getuserids(str_inputuserids, out str_userids, out str_others);
            if (str_userids != "" && str_userids != null)
            {
                str_sql = "SELECT distinct portal_user.user_kid, portal_user.user_id_nt,portal_user.user_lastname,portal_user.user_mailid, portal_location.location_name,portal_department.department_name,portal_location.location_id,portal_department.department_id,portal_roles.role_id,b.role_id,c.user_kid,portal_user.user_kid , portal_role_master.role_name,portal_user.employeeid,portal_roles.node_level,portal_user.sex ";
                str_sql = str_sql + " fROM " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock;

                str_sql = str_sql + " left outer JOIN " + obj_db.datadb + "portal_nodeusers portal_nodeusers " + obj_db.nolock;
                str_sql = str_sql + " ON portal_user.user_kid = portal_nodeusers.user_kid and portal_user.tenant_id='" + obj_db.tenantid + "' ";

                str_sql = str_sql + " left outer join " + obj_db.datadb + "portal_roles portal_roles " + obj_db.nolock;
                str_sql = str_sql + " on portal_nodeusers.node_id=portal_roles.node_id and portal_roles.tenant_id='" + obj_db.tenantid + "' ";

                str_sql = str_sql + " left outer JOIN  " + obj_db.datadb + "portal_role_master portal_role_master " + obj_db.nolock;
                str_sql = str_sql + " ON portal_roles.role_id = portal_role_master.role_id and portal_role_master.tenant_id='" + obj_db.tenantid + "' ";

                str_sql = str_sql + " left outer join " + obj_db.datadb + "portal_roles b " + obj_db.nolock;
                str_sql = str_sql + " on portal_roles.node_parentid=b.node_id and b.tenant_id='" + obj_db.tenantid + "' ";

                str_sql = str_sql + " left outer join " + obj_db.datadb + "portal_nodeusers c " + obj_db.nolock;
                str_sql = str_sql + " on b.node_id=c.node_id ";


                str_sql = str_sql + " LEFT OUTER Join " + obj_db.datadb + "portal_userlocation portal_userlocation " + obj_db.nolock;
                str_sql = str_sql + " ON  portal_user.user_kid = portal_userlocation.user_kid and portal_userlocation.tenant_id='" + obj_db.tenantid + "' ";

                str_sql = str_sql + " left outer join " + obj_db.datadb + "portal_location portal_location " + obj_db.nolock;
                str_sql = str_sql + " on portal_userlocation.location_id=portal_location.location_id and portal_location.tenant_id='" + obj_db.tenantid + "' ";

                str_sql = str_sql + " LEFT OUTER Join " + obj_db.datadb + "portal_userdepartment portal_userdepartment " + obj_db.nolock;
                str_sql = str_sql + " on portal_user.user_kid = portal_userdepartment.user_kid  and portal_userdepartment.tenant_id='" + obj_db.tenantid + "' ";

                str_sql = str_sql + " left outer JOIN " + obj_db.datadb + "portal_department portal_department " + obj_db.nolock;
                str_sql = str_sql + " ON portal_userdepartment.department_id=portal_department.department_id  and portal_department.tenant_id='" + obj_db.tenantid + "' ";

                str_sql = str_sql + " where portal_user.user_kid in (" + str_userids + ")  and portal_user.tenant_id='" + obj_db.tenantid + "'";

                int_ret = obj_db.GetDataSet(str_sql, out obj_ds);
            }

            return int_ret;
        }

        /// <summary>
        /// Looks up one parameter in the given XML through Fendetec.Global.resolveparameter and
        /// splits its value by length. The value is taken whole and is not split on commas. A
        /// missing value leaves both strings empty, and the method returns 0 in every case.
        /// </summary>
        public int resolveparameter(string str_xml, string str_parameterid, out string str_userids, out string str_others)
        {
            str_userids = "";
            str_others = "";
            string str_user = "";
            Fendetec.Global.resolveparameter obj_resolve = new Fendetec.Global.resolveparameter();
            // The XML must be loaded before loadparameter, which looks the parameter up in it.
            obj_resolve.loadxml(str_xml);
            obj_resolve.loadparameter(str_parameterid);
            if (obj_resolve.valueexists == true)
            {
                str_user = obj_resolve.value;
                if (str_user.Length == 3 || str_user.Length == 7)
                {
                    str_userids = "'" + sqlvalue(str_user) + "'";
                }
                else
                {
                    str_others = str_user;
                }
                   
            }
            obj_resolve.Dispose();
            obj_resolve = null;

            return 0;
        }
        
        /// <summary>
        /// Reads the column named by str_parameterid from the first table of the input dataset.
        /// ToTable(true, column) keeps distinct values only, so "ab1", "ab1", "team" across three
        /// rows give 'ab1' and "team". Empty values are skipped, and the method returns 0 whatever
        /// it finds.
        /// </summary>
        public int resolveparameter(ref DataSet obj_inputdataset, string str_parameterid, out string str_userids, out string str_others)
        {
            str_userids = "";
            str_others = "";

            if (obj_inputdataset != null)
            {
                if (obj_inputdataset.Tables[0].Rows.Count > 0)
                {
                    DataTable obj_datatable = new DataTable();
                    // The distinct table has that single column, which is why values are read at
                    // index 0 below.
                    obj_datatable = obj_inputdataset.Tables[0].DefaultView.ToTable(true, str_parameterid);
                    if (obj_datatable.Rows.Count > 0)
                    {
                        for (int i = 0; i < obj_datatable.Rows.Count; i++)
                        {
                            string str_value = obj_datatable.Rows[i][0].ToString();
                            if (str_value != null && str_value != "")
                            {
                                string str_userids_searchable = "";
                                string str_userids_other = "";
                                // Each value is placed in exactly one of the two temporaries, and
                                // the joins below then append it to its list.
                                if (str_value.Length == 3 || str_value.Length == 7)
                                {
                                    str_userids_searchable = "'" + sqlvalue(str_value) + "'";
                                }
                                else
                                {
                                    str_userids_other = str_value;
                                }

                                if (str_userids_searchable != "")
                                {
                                    if (str_userids != "")
                                    {
                                        str_userids = str_userids + ",";
                                    }
                                    str_userids = str_userids + str_userids_searchable;
                                }
                                if (str_userids_other != "")
                                {
                                    if (str_others != "")
                                    {
                                        str_others = str_others + ",";
                                    }
                                    str_others = str_others + str_userids_other;
                                }
                            }
                        }
                    }
                    obj_datatable.Dispose();
                    obj_datatable = null;
                }
                
            
            }

            return 0;
        }

        #region disposing
        /// <summary>
        /// Standard dispose pattern. It only drops references to the handle and the user and does
        /// not dispose them, because the caller still owns both.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the true branch does work, and IsDisposed is set inside it, so a finalizer call
        /// leaves the object unchanged.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (IsDisposed == false)
            {
                if (disposedStatus == true)
                {
                    obj_db = null;
                    obj_user = null;

                    IsDisposed = true;
                }
            }
        }

        ~resolveuser()
        {
            Dispose(false);
        }
        #endregion

    }

    /// <summary>
    /// Wraps one portal_role_master row in obj_dataset, in the column order given by
    /// selectedcolumns. Its accessors read that row by position, and its update and delete methods
    /// use the loaded roleid.
    /// </summary>
    public class role:IDisposable
    {
       private  Fendetec.Util.karomidb obj_db;
       private Fendetec.Security.user obj_user;
       /// <summary>
       /// Owned by this instance: it is replaced by load or datarow and disposed in Dispose.
       /// </summary>
       private DataSet obj_dataset;
       private bool IsDisposed;

        public role()
        {
        }

        #region properties
        public Fendetec.Util.karomidb db
        {
            get
            {
                return obj_db;
            }
            set
            {
                obj_db = value;

            }
        }

        public Fendetec.Security.user loggedinuser
        {
            get
            {
                return obj_user;
            }
            set
            {
                obj_user = value;
            }
        }

         /// <summary>
         /// Builds the role from a row already fetched, for example from getroles, without another
         /// query. Clone copies only the schema, and ImportRow then adds the one row. The parent
         /// must use the selectedcolumns order, because the accessors read positions 0 to 3.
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
                // Every accessor checks this first, so without a loaded row they return null or 0
                // instead of throwing.
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        public string rolename
        {
            get
            {
                if (ifexists == true)
                {
                    // Position 1 is role_name in the selectedcolumns order.
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                return null;
            }
        }

        public string roleid
        {
            get
            {
                if (ifexists == true)
                {
                    // Position 0 is role_id.
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                return null;
            }
        }


        public string selectedcolumns
        {
            get
            {
                // The accessors, export and datarow all depend on this order: role_id 0, role_name
                // 1, role_full_name 2, leafnode 3.
                return  " role_id,role_name,role_full_name,leafnode ";
            }
        }

        /// <summary>
        /// 1 when nodes of this role take no child nodes.
        /// </summary>
        public int leafnode
        {
            get
            {
                int int_leafnode = 0;
                if (ifexists == true)
                {
                    // A value that does not parse, such as an empty string from a null column,
                    // leaves int_leafnode at 0.
                    int.TryParse(obj_dataset.Tables[0].Rows[0][3].ToString(), out int_leafnode);
                }
                return int_leafnode;
            }
        }

        #endregion properties

        /// <summary>
        /// Replaces obj_dataset with the query result; if no row matches, ifexists turns false and
        /// the dependent members treat the role as absent.
        /// </summary>
        public int load(string str_roleid)
        {
            string str_strquery = "";
            str_strquery = "Select " + selectedcolumns + " from " + obj_db.datadb + "portal_role_master " + obj_db.nolock + " where role_id = '" +
                resolveuser.sqlvalue(str_roleid) + "' and tenant_id='" + obj_db.tenantid + "'";

            return obj_db.GetDataSet(str_strquery, out obj_dataset);

        }

        /// <summary>
        /// Returns the user_kid values assigned in portal_roleuser to the role id found in
        /// obj_row[int_roleindex], not the loaded roleid. For each module, when the row holds a
        /// value X in that module's primary column, an inner join keeps only users whose row in the
        /// module's user table has that column equal to X. Each filled column narrows the result.
        /// The row must contain every module's primary column.
        /// </summary>
        public int resolve(DataRow obj_row, int int_roleindex, out DataSet obj_ds)
        {
            int int_ret = -1;
            string str_strsql = "";
            System.Collections.ICollection obj_coll;
            string str_columnname = "";
            string str_pcolumnname;
            string str_primarycolumn = "";
            obj_ds = null;
            // A loaded role is required even though the query takes its id from the row.
            if (ifexists == false)
            {
                return int_ret;
            }
           

            Fendetec.Security.usermodulelist obj_modulelist = new Fendetec.Security.usermodulelist();
            obj_modulelist.db = obj_db;
            obj_modulelist.loggedinuser = obj_user;
            // Fills items; the collection is read only after this call.
            obj_modulelist.getmodules();

            
            obj_coll = obj_modulelist.items;

            str_pcolumnname = obj_row[int_roleindex].ToString();

            str_strsql = "select portal_user.user_kid from " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " inner join " + obj_db.datadb + "portal_roleuser portal_roleuser " + obj_db.nolock +
            " on portal_roleuser.role_id='" + resolveuser.sqlvalue(str_pcolumnname) + "' and portal_roleuser.user_kid=portal_user.user_kid  and portal_roleuser.tenant_id='" + obj_db.tenantid + "' and portal_roleuser.tenant_id=portal_user.tenant_id";
            


            if (obj_coll != null)
            {
                foreach (Fendetec.Security.usermodules obj_module in obj_coll)
                {
                    str_primarycolumn = obj_module.columnprimary;
                    str_columnname = obj_row[str_primarycolumn].ToString();
                    // Empty module columns add no join, so they do not restrict the users.
                    if (str_columnname != null && str_columnname != "")
                    {
                        str_strsql = str_strsql + " inner join " + obj_db.datadb + obj_module.usertable + " " + obj_module.usertable + " " + obj_db.nolock + " on " + obj_module.usertable + "." + obj_module.columnprimary + "='" + resolveuser.sqlvalue(str_columnname) + "' and " + obj_module.usertable + ".user_kid=portal_roleuser.user_kid and " + obj_module.usertable + ".tenant_id='" + obj_db.tenantid + "'"; 
                    }
                }
            }
            obj_coll = null;
            obj_modulelist.Dispose();
            obj_modulelist = null;

            int_ret = obj_db.GetDataSet(str_strsql, out obj_ds);
            obj_row = null;
            return int_ret;
        }

        /// <summary>
        /// Lists every role of the tenant ordered by role_name, in the selectedcolumns order, so
        /// each row can be passed to datarow. An exception is logged with the query text, and -1 is
        /// returned.
        /// </summary>
        public int getroles(out DataSet obj_dataset)
        {
            string str_strquery = "";
            obj_dataset = null;
            int int_ret = -1;
            try
            {
                str_strquery = "select " + selectedcolumns + " from " + obj_db.datadb + "portal_role_master " + obj_db.nolock + " where tenant_id='" + obj_db.tenantid + "' order by role_name ";
                int_ret = obj_db.GetDataSet(str_strquery, out obj_dataset);
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Security.role.getroles" ,str_strquery);
            }
            return int_ret;
        }

        /// <summary>
        /// Adds the listed users to the loaded role. When bool_delete is true, it also removes the
        /// role's other users. With assignments {A,B} and list "B,C" where C is activated, the
        /// insert adds C and the delete removes A, leaving {B,C}; without delete, the result is
        /// {A,B,C}. A list with no non-empty keys runs nothing and returns -1.
        /// </summary>
        public int updateusersforparam(string str_users, bool bool_delete)
        {
            string str_strsql = "";
            string str_useridnos = "";
            int int_ret = -1;

            try
            {
                string[] strarr_users = str_users.Split(',');

                for (int i = 0; i < strarr_users.Length; i++)
                {
                    string str_userkid = strarr_users[i];
                    if (str_userkid != "" && str_userkid != null)
                    {
                        if (str_useridnos != "")
                        {
                            str_useridnos = str_useridnos + ",";
                        }
                        str_useridnos = str_useridnos + "'" + resolveuser.sqlvalue(str_userkid) + "'";
                    }
                }
           

                if (str_useridnos != "")
                {
                    // The select from portal_user inserts only activated users of this tenant, and
                    // the NOT IN subquery skips users already assigned, so repeated calls add no
                    // duplicate pairs.
                    str_strsql = "insert into " + obj_db.datadb + "portal_roleuser " + obj_db.rowlock + "(user_kid,role_id,tenant_id) select portal_user.user_kid ,'" +
                        resolveuser.sqlvalue(roleid) + "','" + obj_db.tenantid + "' from " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " where tenant_id='" + obj_db.tenantid + "' and user_kid in (" + str_useridnos + ") and portal_user.user_isactivated=1 and " +
                        " user_kid not in (select user_kid from " + obj_db.datadb + "portal_roleuser " + obj_db.nolock + " where role_id='" + resolveuser.sqlvalue(roleid) + "' and tenant_id='" + obj_db.tenantid + "')";

                    int_ret = obj_db.Execute(str_strsql);
                    // A nonzero result ends the method, so the delete never runs after a failed
                    // insert.
                    if (int_ret != 0)
                    {
                        return int_ret;
                    }

                    if (bool_delete == true)
                    {
                        // Removes the role's assignments whose user key is not in the list just
                        // inserted.
                        str_strsql = "delete from " + obj_db.datadb + "portal_roleuser " + obj_db.rowlock + "where role_id='" + resolveuser.sqlvalue(roleid) + "' and "+
                        " user_kid not in (" + str_useridnos + ")  and tenant_id='" + obj_db.tenantid + "'";
                        int_ret = obj_db.Execute(str_strsql);
                        if (int_ret != 0)
                        {
                            return int_ret;
                        }

                    }
                }
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Security.role.updateusersforparam",str_strsql);
            }
            return int_ret;

        }

        /// <summary>
        /// Removes every user assignment of the loaded role within the tenant; it returns -1 if an
        /// exception was logged.
        /// </summary>
        public int deleteassignedusers()
        {
            string str_strsql = "";
            int int_ret = -1;
            try
            {
                str_strsql = "delete from " + obj_db.datadb + "portal_roleuser" + obj_db.rowlock + "where role_id='" + resolveuser.sqlvalue(roleid) + "' and tenant_id='" + obj_db.tenantid + "'";
                int_ret = obj_db.Execute(str_strsql);
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Security.role.deleteassignedusers", str_strsql);
            }
            return int_ret;
        }

        /// <summary>
        /// Sets one user's roles to the comma-separated list. Each listed role is inserted only
        /// when a count shows no existing row, so a repeated id is inserted once. Afterwards every
        /// role of the user not in the list is deleted. If the user has R1 and R2 and the list is
        /// "R2,R3", R3 is added and R1 removed. A list with no ids deletes all of the user's roles.
        /// </summary>
        public int updateparamforuser(string str_dataids, string str_user)
        {
            string str_strsql = "";
            int int_ret = -1;

            try
            {
                if (str_user != "")
                {
                    string[] strarr_array = str_dataids.Split(',');
                    foreach (string str_comparepdid in strarr_array)
                    {
                        if (str_comparepdid != "" && str_comparepdid != null)
                        {
                            string str_strcount = "";
                            int int_count = 0;
                            int_ret = obj_db.GetSingleValue("select count(*) from " + obj_db.datadb + "portal_roleuser portal_roleuser " + obj_db.nolock + " where user_kid='" + resolveuser.sqlvalue(str_user) + "' and role_id='" + resolveuser.sqlvalue(str_comparepdid) + "'  and tenant_id='" + obj_db.tenantid + "'", 0, out str_strcount);
                            // A count that does not parse is treated as 0, so the insert is
                            // attempted.
                            if (int.TryParse(str_strcount, out int_count) == false)
                            {
                                int_count = 0;
                            }
                            if (int_count == 0)
                            {
                                int_ret = obj_db.Execute("insert into " + obj_db.datadb + "portal_roleuser " + obj_db.rowlock + " (role_id,user_kid,tenant_id) values ('" + resolveuser.sqlvalue(str_comparepdid) + "','" + resolveuser.sqlvalue(str_user) + "','" + obj_db.tenantid + "')");
                            }
                            if (str_strsql != "")
                            {
                                str_strsql = str_strsql + ",";
                            }
                            // Every listed id is collected, whether or not it was inserted,
                            // because the delete below keeps exactly this set.
                            str_strsql = str_strsql + "'" + resolveuser.sqlvalue(str_comparepdid) + "'";

                        }
                    }

                }


                // int_ret ends up holding only the result of this last delete; earlier insert
                // results are overwritten.
                if (str_strsql != "")
                {
                    int_ret = obj_db.Execute("delete from " + obj_db.datadb + "portal_roleuser " + obj_db.rowlock + " where user_kid='" + resolveuser.sqlvalue(str_user) + "' and role_id not in (" + str_strsql + ")  and tenant_id='" + obj_db.tenantid + "'");
                }
                else
                {
                    int_ret = obj_db.Execute("delete from " + obj_db.datadb + "portal_roleuser " + obj_db.rowlock + " where user_kid='" + resolveuser.sqlvalue(str_user) + "'  and tenant_id='" + obj_db.tenantid + "'");
                }

               
              
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Security.role.updateparamforuser","");
            }
            return int_ret;

        }
        /// <summary>
        /// The loaded role as &lt;Object id type="0008"&gt;&lt;Role rolename rolefullname leafnode/&gt;&lt;/Object&gt;.
        /// </summary>
        public int export(out string str_xml)
        {
            str_xml = "";
            // Without a loaded role, the string stays empty and -1 is returned.
            if (ifexists == false)
            {
                return -1;
            }
            // Position 2 supplies role_full_name. The text values go through
            // glbfunctions.encodexml before being placed in attributes, while leafnode is an int
            // written as is.
            str_xml = "<Object id=\"" + Fendetec.Util.glbfunctions.encodexml(roleid) + "\" type=\"0008\"><Role rolename=\"" + Fendetec.Util.glbfunctions.encodexml(rolename) +
                "\" rolefullname=\"" + Fendetec.Util.glbfunctions.encodexml(obj_dataset.Tables[0].Rows[0][2].ToString()) + "\" leafnode=\"" + leafnode + "\"/></Object>";
            return 0;
        }

        /// <summary>
        /// Adds the role of an exported xml, replacing a role of the same id.
        /// </summary>
        public int import(string str_xml)
        {
            // Reads the format produced by export. The existing row with that id is deleted, and
            // the insert runs only when the delete returns 0. The loaded obj_dataset is not
            // refreshed.
            int int_ret = -1;
            try
            {
                System.Xml.XmlDocument obj_xmldoc = new System.Xml.XmlDocument();
                // With no resolver set, LoadXml does not fetch external DTDs or entities named in
                // the input.
                obj_xmldoc.XmlResolver = null;
                obj_xmldoc.LoadXml(str_xml);
                // //Object matches the first Object element anywhere in the document, while Role
                // must be its direct child. If either is missing, the cast yields null and the
                // next access throws, which the catch logs as -1.
                System.Xml.XmlElement obj_object = (System.Xml.XmlElement)obj_xmldoc.SelectSingleNode("//Object");
                System.Xml.XmlElement obj_role = (System.Xml.XmlElement)obj_object.SelectSingleNode("Role");
                int int_leafnode = 0;
                // A missing or non-numeric leafnode attribute imports as 0.
                int.TryParse(obj_role.GetAttribute("leafnode"), out int_leafnode);
                // paramsql.run fills the ? markers in order from the arguments that follow, so
                // their order must match the SQL.
                int_ret = paramsql.run(obj_db, "delete from " + obj_db.datadb + "portal_role_master " + obj_db.rowlock + " where role_id=? and tenant_id=?", obj_object.GetAttribute("id"), obj_db.tenantid);
                if (int_ret == 0)
                {
                    int_ret = paramsql.run(obj_db, "insert into " + obj_db.datadb + "portal_role_master " + obj_db.rowlock + " (role_id,role_name,role_full_name,leafnode,tenant_id) values (?,?,?,?,?)",
                        obj_object.GetAttribute("id"), obj_role.GetAttribute("rolename"), obj_role.GetAttribute("rolefullname"), int_leafnode, obj_db.tenantid);
                }
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Security.role.import", "");
                int_ret = -1;
            }
            return int_ret;
        }

        #region disposing
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unlike resolveuser, this also disposes the loaded dataset, which the instance owns.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (IsDisposed == false)
            {
                if (disposedStatus == true)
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

        ~role()
        {
            Dispose(false);
        }
        #endregion
    }

}
