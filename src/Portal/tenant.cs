/*
 * Reads, provisions, switches on or off, lists and removes tenants through the karomidb the caller
 * assigns to db. load or datarow fills a private DataSet, and the read-only properties read its
 * first row by column position, so those positions must follow the order in selectedcolumns.
 * Creating a tenant is a sequence: add writes the tenant_master and tenant_db rows and reloads the
 * new row, and only then can addadmin run, because it and configuredefaultdata build their SQL
 * from id. Methods return an int flag, with 0 meaning success, and most of them stop at the first
 * step that returns anything else, logging caught exceptions through the db's logerror.
 */
using Fendetec.Security;
using Fendetec.Util;
using System;
using System.Data;

namespace Fendetec.Portal
{
    public class tenant : IDisposable
    {
        /// <summary>
        /// Database helper supplied by the caller through db; every query and error log goes
        /// through it. Dispose only drops the reference and never disposes it, so the caller keeps
        /// ownership.
        /// </summary>
        private Fendetec.Util.karomidb obj_db;
        /// <summary>
        /// Holds at most the one tenant row that load or datarow put there; null until then, which
        /// makes ifexists false and every getter return its empty value.
        /// </summary>
        private DataSet obj_dataset;

        /// <summary>
        /// Guards Dispose(true) so the release work runs only once per instance.
        /// </summary>
        private Boolean IsDisposed;
        public tenant()
        {
        }

        public Fendetec.Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        /// <summary>
        /// Clone copies only the parent's schema, with no rows, and ImportRow then adds this single
        /// row, so the instance can describe one tenant taken from a list without a further query.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref  DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// Every getter checks this first, so they return null or 0 instead of throwing when
        /// nothing is loaded or the query matched no tenant.
        /// </summary>
        public Boolean ifexists
        {
            get
            {
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Column 0 is tenant_id. add, addadmin, configuredefaultdata and rollbacktenant all put
        /// this value into their SQL, so a tenant must be loaded before any of them runs.
        /// </summary>
        public string id
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                else
                    return null;
            }
        }

        public string name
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
        /// int.Parse throws a FormatException when the column is empty or DBNull, because
        /// DBNull.ToString() gives an empty string. tenanttype and maxusers parse in the same way.
        /// </summary>
        public int is_activated
        {
            get
            {
                if (ifexists)
                    return int.Parse(obj_dataset.Tables[0].Rows[0][2].ToString());
                else
                    return 0;
            }
        }

        public int tenanttype
        {
            get
            {
                if (ifexists)
                    return int.Parse(obj_dataset.Tables[0].Rows[0][3].ToString());
                else
                    return 0;
            }
        }

        public int maxusers
        {
            get
            {
                if (ifexists)
                    return int.Parse(obj_dataset.Tables[0].Rows[0][4].ToString());
                else
                    return 0;
            }
        }

        /// <summary>
        /// Returned as the provider's text form of the date, which checkexpirydate then places
        /// inside a SQL string literal.
        /// </summary>
        public string expirydate
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][5].ToString();
                else
                    return null;
            }
        }

        public string addeddate
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][6].ToString();
                else
                    return null;
            }
        }

        public string tenantdbid
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][7].ToString();
                else
                    return null;
            }
        }
        /// <summary>
        /// Unlike the getters above, TryParse leaves int_value at 0 when the text is empty or not a
        /// number, so a missing flag reads as 0 instead of throwing. pharmacode works the same way.
        /// </summary>
        public int cfrflag
        {
            get
            {
                if (ifexists)
                {
                    int int_value = 0;
                    int.TryParse(obj_dataset.Tables[0].Rows[0][8].ToString(), out int_value);
                    return int_value;
                }
                else
                    return 0;
            }
        }

        public int pharmacode
        {
            get
            {
                if (ifexists)
                {
                    int int_value = 0;
                    int.TryParse(obj_dataset.Tables[0].Rows[0][9].ToString(), out int_value);
                    return int_value;
                }
                else
                    return 0;
            }
        }

        /// <summary>
        /// The comma-separated order here fixes the index each getter reads: tenant_id is 0,
        /// tenantdbid is 7 and pharmacodeflag is 9. Reordering or inserting a column shifts every
        /// getter after it.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                return "tenant_master.tenant_id,tenant_master.tenant_name,tenant_master.tenant_isactivated,tenant_master.tenant_type,tenant_master.maxusers,tenant_master.expirydate,tenant_master.tenant_addeddate,tenant_db.tenantdbid,tenant_master.cfrflag,tenant_master.pharmacodeflag";
            }
        }

        ////GET A TENANT BY ID
        public int load(string str_tenantid)
        {
            string str_sql = "";
            int int_flag = -1;
            try
            {
                // The inner join means a tenant_master row without a matching tenant_db row
                // returns nothing, and ifexists is then false. Single quotes in the id are doubled
                // so that it stays inside the SQL literal.
                str_sql = "select " + selectedcolumns + " from " + obj_db.sessiondb + "tenant_master tenant_master" + obj_db.nolock + " inner join " + obj_db.sessiondb + "tenant_db tenant_db on tenant_db.tenant_id = tenant_master.tenant_id and tenant_master.tenant_id = '" + str_tenantid.Replace("'", "''") + "'";
                // GetDataSet writes straight into obj_dataset, replacing any row loaded before;
                // the flag it returns becomes the result of load.
                int_flag = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.tenant.load", str_sql);
            }
            return int_flag;
        }

        ///CHECK WHETHER THE TENANT HAS EXPIRED
        public int checkexpirydate(out Boolean bool_isexpired)
        {
            // Starts as expired, so a failed query or an unparsable result reports the tenant as
            // expired.
            bool_isexpired = true;
            string str_sql = "";
            string str_count = "";
            Int32 int_days = -1;
            int int_flag = -1;
            try
            {
                // datediff(day, getdate(), expiry) counts the days from now until the expiry date.
                // If no tenant is loaded, expirydate is null and Replace throws; the catch logs it
                // and the method returns -1 with the tenant still counted as expired.
                str_sql = "select datediff(day,getdate(),'" + expirydate.Replace("'", "''") + "')";
                int_flag = obj_db.GetSingleValue(str_sql, 0, out str_count);
                if (int_flag == 0)
                {
                    if (Int32.TryParse(str_count, out int_days))
                    {
                        // Worked example: an expiry of tomorrow gives 1 and today gives 0, so both
                        // count as not expired; yesterday gives -1, which counts as expired.
                        if (int_days >= 0)
                        {
                            bool_isexpired = false;
                        }
                        else
                        {
                            bool_isexpired = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.tenant.checkexpirydate", str_sql);
            }
            return int_flag;
        }

        ///TENANT NAME SHOULD NOT ALREADY EXIST
        private int checktenantnameexist(string str_name)
        {
            string str_sql = "";
            string str_count = "";
            Int32 int_count = -1;
            int int_flag = -1;
            try
            {
                // The N prefix keeps Unicode characters in the name when comparing it with
                // tenant_name.
                str_sql = "select count(*) from " + obj_db.sessiondb + "tenant_master" + obj_db.nolock + "where tenant_name = N'" + str_name.Replace("'", "''") + "'";
                int_flag = obj_db.GetSingleValue(str_sql, 0, out str_count);
                // When the count parses, its result replaces the flag from GetSingleValue: any
                // existing row gives 71 and none gives 0. A result that does not parse gives -1.
                if (Int32.TryParse(str_count, out int_count))
                {
                    if (int_count > 0)
                        return 71;//duplicate tenant name
                    else
                        return 0;
                }
                else
                {
                    return -1;//Generic error
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.tenant.checktenantexist", str_sql);
            }
            return int_flag;
        }

        ///USER SHOULD NOT ALREADY EXIST WITH THE EMAIL OR MOBILE NUMBER
        private int checkuserdetails(string str_mailid, string str_mobileno)
        {
            Fendetec.Security.user obj_user = null;
            int int_flag = -1;
            try
            {
                obj_user = new Fendetec.Security.user();
                obj_user.db = obj_db;
                // The email is checked first, and the mobile number only when that check returns 0
                // and a number was given, so an empty mobile number skips its check.
                int_flag = obj_user.checkemailid(str_mailid);
                if (int_flag == 0)
                {
                    if (!string.IsNullOrEmpty(str_mobileno))
                        int_flag = obj_user.checkmobilenumber(str_mobileno);
                }

                // Dispose is skipped when a check throws, because the catch does not release
                // obj_user.
                obj_user.Dispose();
                obj_user = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.tenant.checkuserdetails", "");
            }
            return int_flag;
        }

        public int add(string str_name, int int_tenanttype, string str_tenantdbid, string str_lastname,
            string str_password, int int_kusertype, string str_mailid, string str_mobileno, string str_question,
            string str_answer, string str_country, string str_locationid, string str_departmentid, string str_roleid, int int_noofusers,int int_cfrflag,int int_pharmacodeflag,
            out string str_id)
        {
            str_id = "";
            string str_sql = "";
            int int_flag = -1;
            try
            {
                // A name that fails validation returns 73 before any id is reserved or any query
                // runs.
                if (!glbfunctions.ValidateParameter(str_name, true, true, true, 100))
                    return 73;//Invalid tenantname

                ///RESERVE UNIQUE ID
                str_id = glbfunctions.getuniquenumber("001");

                //TENANT NAME SHOULD'NT ALREADY EXIST
                int_flag = checktenantnameexist(str_name);
                // Checks run in this order: name validation, duplicate name, then email and
                // mobile. Each one returns on its first non-zero flag, so nothing is written while
                // any check fails.
                if (int_flag != 0)
                {
                    return int_flag;
                }

                ////USER SHOULD NOT ALREADY EXIST WITH THE EMAIL OR MOBILE NUMBER
                int_flag = checkuserdetails(str_mailid, str_mobileno);
                if (int_flag != 0)
                {
                    return int_flag;
                }
                // New tenants start activated with tenant_isactivated = 1, and their expiry is set
                // by the database clock to 29 days after insertion. int_noofusers goes into
                // maxusers.
                str_sql = "insert into " + obj_db.sessiondb + "tenant_master" + obj_db.rowlock + "(tenant_id,tenant_name,tenant_isactivated,tenant_type,expirydate,maxusers,tenant_addeddate,cfrflag,pharmacodeflag) " +
                    "values ('" + str_id.Replace("'", "''") + "',N'" + str_name.Replace("'", "''") + "',1," + int_tenanttype +
                    ",dateadd(dd,29,getdate())," + int_noofusers + ",getdate()," + int_cfrflag + "," + int_pharmacodeflag + ")";
                int_flag = obj_db.Execute(str_sql);
                if (int_flag != 0)
                {
                    return int_flag; ///insert tenant details in tenant table
                }

                // Reloading the tenant just inserted fills obj_dataset, so id returns str_id for
                // the tenant_db insert below and for any later call to addadmin on this instance.
                int_flag = load(str_id);
                if (int_flag != 0)
                {
                    return int_flag;
                }

                // Copies localeid, locale and storage_path from the tenant_global_db template
                // whose tenantdbid was passed in, appending a backslash and the tenant id to the
                // path, and stores a single space as service_user until addadmin replaces it. If
                // no template row matches, the insert adds no row.
                str_sql = "insert into " + obj_db.sessiondb + "tenant_db " + obj_db.rowlock + "(tenant_id,tenantdbid,localeid,locale,storage_path,title,service_user) " +
                    "select '" + id + "',tenantdbid,localeid,locale,storage_path+'\\" + id + "','" + str_name.Replace("'", "''") + "',' ' as service_user from " + obj_db.sessiondb + "tenant_global_db " + obj_db.nolock + "where tenantdbid='" + str_tenantdbid.Replace("'", "''") + "'";
                int_flag = obj_db.Execute(str_sql);
                if (int_flag != 0)
                {
                    return int_flag;  ///insert tenant details in tenant_db table
                }

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.tenant.add", str_sql);
            }
            return int_flag;
        }

        public int addpasswordpolicy(string str_expirein, string str_history,
            string str_length, string str_alpanumeric, string str_uppercase, string str_specialchar,
            string str_incorrectattempt, string str_pwdresetattempts)
        {
            int int_flag = -1;
            try
            {
                // The password policy object shares this tenant's db and is released straight
                // after its add call.
                Fendetec.Security.passwordpolicy objpasspolicy = new Fendetec.Security.passwordpolicy() { db = obj_db };
                int_flag = objpasspolicy.add(str_expirein, str_history, str_length,
                    str_alpanumeric, str_uppercase, str_specialchar, str_incorrectattempt, str_pwdresetattempts);
                objpasspolicy.Dispose();
                if (int_flag != 0)
                    return int_flag;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.tenant.addpasswordpolicy", "");
            }
            return int_flag;
        }

        /// <summary>
        /// Must run on an instance whose tenant row is loaded, normally the one that has just run
        /// add, because the update and configuredefaultdata key their rows on id.
        /// </summary>
        public int addadmin(string str_name, int int_tenanttype, string str_tenantdbid, string str_lastname,
           string str_password, int int_kusertype, string str_mailid, string str_mobileno, string str_question,
           string str_answer, string str_country, string str_locationid, string str_departmentid, string str_roleid, int int_noofusers, string str_geo,
           out string str_userkid)
        {
            string str_sql = "";
            str_userkid = "";
            int int_flag = -1;
            try
            {
                // The password is checked against the stored policy before any user is created, so
                // a rejected password leaves no new rows.
                int_flag = checkpasswordcomplexity(str_password);
                if (int_flag != 0)
                {
                    return int_flag;
                }

                //add tanant admin that will defaultly have all roles
                int_flag = adduser(str_lastname, str_password, int_kusertype, str_mailid, str_mobileno,
                    str_question, str_answer, str_country, str_locationid, str_departmentid, str_roleid, str_geo, out str_userkid);
                if (int_flag != 0)
                    return int_flag;

                ///UPDATE TENANTDB TABLE WITH SERVICE USER I.E ADMIN
                str_sql = "update " + obj_db.sessiondb + "tenant_db " + obj_db.rowlock +
                " set service_user='" + str_userkid.Replace("'", "''") + "' where tenant_id='" + id + "'";
                int_flag = obj_db.Execute(str_sql);
                if (int_flag != 0)
                {
                    return int_flag;
                }


                //configure users data i.e roles,tabs groups etc.
                int_flag = configuredefaultdata(str_userkid, int_tenanttype);
                if (int_flag != 0)
                {
                    return int_flag;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.tenant.addadmin", str_sql);
            }
            return int_flag;

        }
        private int checkpasswordcomplexity(string str_password)
        {
            Fendetec.Security.passwordpolicy obj_passwordpolicy = null;
            int int_flag = -1;
            try
            {
                obj_passwordpolicy = new Fendetec.Security.passwordpolicy();
                obj_passwordpolicy.db = obj_db;

                ////LOAD PASSWORD POLICY FOR THIS TENANT
                obj_passwordpolicy.load();
                // When no policy row is found, the password is accepted with 0 and is not checked
                // at all.
                if (obj_passwordpolicy.ifexists)
                {
                    ////CHECK THAT PASSWORD CONFORMS TO POLICY

                    int_flag = obj_passwordpolicy.checkcomplexity(str_password);
                }
                else
                {
                    int_flag = 0;
                }

                obj_passwordpolicy.Dispose();
                obj_passwordpolicy = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.Tenant.checkpasswordcomplexity", "");
            }
            return int_flag;

        }
        /// <summary>
        /// Runs a fixed series of inserts, each tagged with this tenant's id, and returns at the
        /// first one that fails. Rows inserted before that point are left in place.
        /// </summary>
        private int configuredefaultdata(string str_userkid, int int_tenanttype)
        {
            string str_sql = "";
            string str_group_id = "";
            string str_tab_id = "";
            string str_taginstanceid = "";
            int int_flag = -1;
            try
            {
                ////CONFIGURE ROLES OF THAT TENANT
                str_sql = "insert into " + obj_db.datadb + "portal_admin_tenant_roles " + obj_db.rowlock +
                "(role_id,tenant_id,order_id) " +
                "select role_id,'" + id + "' as tenant_id,tenant_order from " + obj_db.defaultdb + "portal_admin_roles portal_admin_roles " + obj_db.nolock +
                " where tenant_default=1";
                // Copies every role marked tenant_default = 1 from the default database into this
                // tenant's role list, keeping each role's tenant_order as order_id.
                int_flag = obj_db.Execute(str_sql);
                if (int_flag != 0)
                {
                    return int_flag;
                }

                ////CONFIGURE ADMIN USER
                str_sql = "insert into " + obj_db.datadb + "portal_admin_role_user " + obj_db.rowlock +
                " (role_id,role_user_group_id,role_user_type,role_user_isdefault,tenant_id ) " +
                "values(0 ,'" + str_userkid.Replace("'", "''") + "','u',1,'" + id + "')";
                // Links the admin user to role_id 0 as a user entry of type 'u', marked as the
                // default.
                int_flag = obj_db.Execute(str_sql);
                if (int_flag != 0)
                {
                    return int_flag;
                }

                ////CONFIGURE EVERYONE USER GROUP
                str_group_id = "0010000000000001";
                str_sql = "insert into " + obj_db.datadb + "portal_admin_ab_group " + obj_db.rowlock + " (group_name,group_id,group_global,group_domain,tenant_id ) " +
                     "values('everyone' , '" + str_group_id.Replace("'", "''") + "' , 1 , 'everyone','" + id + "' ) ";
                int_flag = obj_db.Execute(str_sql);
                if (int_flag != 0)
                {
                    return int_flag;
                }

                ////ADD DEFAULT ADMIN USER AS SYSTEM ADMIN
                str_sql = "insert into " + obj_db.datadb + "portal_admin_ab_user " + obj_db.rowlock + " (group_id,user_kid,tenant_id ) " +
                     "values('" + str_group_id.Replace("'", "''") + "', '000','" + id + "') ";

                int_flag = obj_db.Execute(str_sql);
                if (int_flag != 0)
                {
                    return int_flag;
                }

                ////CONFIGURE ADMIN TAB

                str_tab_id = glbfunctions.getuniquenumber("001");
                // The administration tab gets a new id from getuniquenumber, records the admin as
                // its creator and has customizing switched off.
                str_sql = "  insert into " + obj_db.configdb + "portal_tabs " + obj_db.rowlock +
                " (tab_name,tab_id,tab_created_date,tab_creator,tab_display_type,tab_url,tab_type_id,tab_isdefault,tab_order_id,tab_customizable,istag,tenant_id) " +
                "values('PORTAL_TAB_ADMINISTRATION' , '" + str_tab_id.Replace("'", "''") + "' ,getdate(), '" + str_userkid.Replace("'", "''") + "' , 1 , '' , 11 , 1 , 3 , 0,1,'" + id + "')";
                int_flag = obj_db.Execute(str_sql);
                if (int_flag != 0)
                {
                    return int_flag;
                }

                // A separate unique number is generated for the tab instance that links the tab to
                // the admin user; location and department are left empty.
                str_taginstanceid = glbfunctions.getuniquenumber("001");
                str_sql = " insert into " + obj_db.datadb + "portal_tab_users " + obj_db.rowlock + " (tab_id,tab_user_group_id,tab_user_type,tab_user_isdefault,tab_instance_id,location_id,department_id,tenant_id) " +
                "values('" + str_tab_id.Replace("'", "''") + "' , '" + str_userkid.Replace("'", "''") + "' ,'u',1,'" + str_taginstanceid.Replace("'", "''") + "','','','" + id + "') ";
                int_flag = obj_db.Execute(str_sql);
                if (int_flag != 0)
                {
                    return int_flag;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.tenant.configuredefaultdata", str_sql);            }
            return int_flag;
        }

        ///ADD DEFAULT ADMIN USER FOR THE TENANT
        private int adduser(string str_lastname, string str_password, int int_kusertype, string str_mailid,
            string str_mobileno, string str_question, string str_answer, string str_country,
            string str_locationid, string str_departmentid, string str_roleid, string str_geo, out string str_userkid)
        {
            str_userkid = "";
            int int_flag = -1;
            try
            {
                Fendetec.Security.user objuser = new Fendetec.Security.user();
                objuser.db = obj_db;
                // The new user is tied to this tenant by passing id; the out parameter receives
                // the user kid that addadmin later writes into tenant_db.
                int_flag = objuser.add("", str_lastname, str_password, str_mailid, str_lastname,
                    str_roleid, str_locationid, str_departmentid, "", "", "", "", "", str_geo, int_kusertype, id, out str_userkid);
                if (int_flag == 0)
                {
                    // Each follow-up step runs only if the one before it returned 0: load the new
                    // user, set the security question, then update the mobile number, but only
                    // when one was given.
                    int_flag = objuser.loaduser(str_userkid);
                    if (int_flag == 0)
                    {
                        ///SET SECURITY QUESTION AND ANSWER
                        int_flag = objuser.setsecurityquestion(str_question, str_answer);
                        if (int_flag == 0)
                        {
                            if (!string.IsNullOrEmpty(str_mobileno))
                            {
                                int_flag = objuser.updatemobileno(str_mobileno);
                            }
                        }
                    }
                }
                objuser.Dispose();
                objuser = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.tenant.adduser", "");
            }
            return int_flag;
        }


        /// <summary>
        /// Switches a tenant off only when exactly one tenant_master row has that id. With no match
        /// it changes nothing and returns the 0 from the count query.
        /// </summary>
        public int deactivatetenant(string str_tenantid)
        {
            int int_flag = -1;
            string str_sql = "";
            string str_count = "";
            try
            {
                str_sql = "select count(*) from " + obj_db.sessiondb + "tenant_master tenant_master " + obj_db.nolock + " where tenant_id='" + str_tenantid.Replace("'", "''") + "'";
                int_flag = obj_db.GetSingleValue(str_sql, 0, out str_count);
                if (int_flag != 0)
                {
                    return int_flag;
                }

                // Convert.ToInt32 throws if the count text is not numeric; the catch logs it and
                // the method returns the flag from the count query.
                if (Convert.ToInt32(str_count) == 1)
                {
                    str_sql = "update " + obj_db.sessiondb + "tenant_master " + obj_db.rowlock +
                    " set tenant_isactivated = 0 where tenant_id='" + str_tenantid.Replace("'", "''") + "'";
                    int_flag = obj_db.Execute(str_sql);
                    if (int_flag != 0)
                    {
                        return int_flag;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.tenant.deactivatetenant", str_sql);
            };
            return int_flag;
        }

        /// <summary>
        /// Mirrors deactivatetenant but sets tenant_isactivated to 1, again only when exactly one
        /// row matches.
        /// </summary>
        public int activatetenant(string str_tenantid)
        {
            int int_flag = -1;
            string str_sql = "";
            string str_count = "";
            try
            {
                str_sql = "select count(*) from " + obj_db.sessiondb + "tenant_master tenant_master " + obj_db.nolock + " where tenant_id='" + str_tenantid.Replace("'", "''") + "'";
                int_flag = obj_db.GetSingleValue(str_sql, 0, out str_count);
                if (int_flag != 0)
                {
                    return int_flag;
                }

                if (Convert.ToInt32(str_count) == 1)
                {
                    str_sql = "update " + obj_db.sessiondb + "tenant_master " + obj_db.rowlock +
                    " set tenant_isactivated = 1 where tenant_id='" + str_tenantid.Replace("'", "''") + "'";
                    int_flag = obj_db.Execute(str_sql);
                    if (int_flag != 0)
                    {
                        return int_flag;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.tenant.deactivatetenant", str_sql);
            };
            return int_flag;
        }

        public int gettenantdbid(out DataSet obj_ds)
        {
            string str_sql = "";
            int int_flag = -1;
            obj_ds = null;
            try
            {
                // Lists each tenant database id once, however many tenants share it.
                str_sql = "select distinct tenantdbid from " + obj_db.sessiondb + "tenant_db tenant_db " + obj_db.nolock;
                int_flag = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.tenant.gettenantdbid", "");
            }
            return int_flag;
        }

        public int gettenants(string str_tenantdbid, out DataSet obj_ds)
        {
            string str_sql = "";
            int int_flag = -1;
            obj_ds = null;
            try
            {
                // Returns only activated tenants in the given tenant database, with the locale,
                // storage path, title and service user each one needs.
                str_sql = "select tenant_master.tenant_id,localeid,locale,storage_path,title,service_user from " + obj_db.sessiondb + "tenant_db tenant_db " + obj_db.nolock +
                    " inner join  " + obj_db.sessiondb + "tenant_master tenant_master " + obj_db.nolock + " on tenant_db.tenantdbid='" + str_tenantdbid.Replace("'", "''") + "'";
                str_sql += " and tenant_db.tenant_id=tenant_master.tenant_id and tenant_isactivated=1";
                int_flag = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.tenant.gettenants", "");
            }
            return int_flag;
        }

        /// <summary>
        /// Lists each activated tenant in the given tenant database that has at least one row in
        /// portal_adapterqueue, with distinct giving one row per tenant.
        /// </summary>
        public int getservicetenants(string str_tenantdbid, string str_processorid, out DataSet obj_ds)
        {
            string str_sql = "";
            int int_flag = -1;
            obj_ds = null;
            try
            {
                str_sql = "select distinct portal_adapterqueue.tenant_id,tenant_db.localeid,tenant_db.locale,tenant_db.storage_path,tenant_db.title,tenant_db.service_user from " + obj_db.datadb + "portal_adapterqueue portal_adapterqueue " + obj_db.nolock;
                // The portal_eventprocessor join is added only when a processor id is given, and
                // it narrows the queue rows to those whose objectid equals that processor.
                if (!string.IsNullOrEmpty(str_processorid))
                {
                    str_sql = str_sql + "inner join " + obj_db.defaultdb + "portal_eventprocessor portal_eventprocessor " + obj_db.nolock + " on portal_adapterqueue.objectid=portal_eventprocessor.processor_id and portal_adapterqueue.objectid='" + str_processorid.Replace("'", "''") + "'";
                }
                str_sql = str_sql + " inner join " + obj_db.sessiondb + "tenant_db tenant_db " + obj_db.nolock + " on portal_adapterqueue.tenant_id=tenant_db.tenant_id and tenant_db.tenantdbid='" + str_tenantdbid.Replace("'", "''") + "' inner join  " + obj_db.sessiondb + "tenant_master tenant_master " + obj_db.nolock + " on tenant_db.tenant_id=tenant_master.tenant_id and tenant_master.tenant_isactivated=1";
                int_flag = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.tenant.getservicetenants", "");
            }
            return int_flag;
        }

        public int getindextenants(string str_tenantdbid, out DataSet obj_ds)
        {
            string str_sql = "";
            int int_flag = -1;
            obj_ds = null;
            try
            {
                // Same columns as gettenants, but the inner join with portal_search_queue keeps
                // only tenants with queued entries. There is no distinct, so a tenant appears once
                // for each of its queue rows.
                str_sql = "select tenant_master.tenant_id,localeid,locale,storage_path,title,service_user from " + obj_db.sessiondb + "tenant_db tenant_db " + obj_db.nolock +
                    " inner join " + obj_db.sessiondb + "tenant_master tenant_master " + obj_db.nolock + " on tenant_db.tenantdbid='" + str_tenantdbid.Replace("'", "''") + "'" +
                    " and tenant_db.tenant_id=tenant_master.tenant_id and tenant_isactivated=1 " +
                    " inner join " + obj_db.datadb + "portal_search_queue portal_search_queue " + obj_db.nolock + " on tenant_master.tenant_id=portal_search_queue.tenant_id";
                int_flag = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.tenant.getindextenants", "");
            }
            return int_flag;
        }

        /// <summary>
        /// Deletes the loaded tenant's password policy, tenant_db and tenant_master rows, in that
        /// order.
        /// </summary>
        public int rollbacktenant()
        {
            string str_sql = "";
            int int_flag = -1;
            try
            {

                // Each delete runs whatever the flag of the one before it, so the value returned
                // is the result of the tenant_master delete.
                str_sql = "delete from " + obj_db.sessiondb + "portal_passwordpolicy " + obj_db.rowlock + " where tenant_id='" + id + "'";
                int_flag = obj_db.Execute(str_sql);

                str_sql = "delete from " + obj_db.sessiondb + "tenant_db " + obj_db.rowlock + " where tenant_id='" + id + "'";
                int_flag = obj_db.Execute(str_sql);

                str_sql = "delete from " + obj_db.sessiondb + "tenant_master " + obj_db.rowlock + " where tenant_id='" + id + "'";
                int_flag = obj_db.Execute(str_sql);


            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.tenant.rollbacktenant", "");
            }
            return int_flag;

        }

        #region Cleanup
        /// <summary>
        /// Work is done only for an explicit Dispose(true); when called from the finalizer with
        /// false, nothing is released and IsDisposed stays false.
        /// </summary>
        protected virtual void Dispose(Boolean disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {

                    // The db is only dereferenced, not disposed, because the caller that assigned
                    // it still owns it.
                    this.obj_db = null;
                    if (this.obj_dataset != null)
                    {
                        this.obj_dataset.Clear();
                        this.obj_dataset.Dispose();
                    }
                    this.obj_dataset = null;
                    this.IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Dispose has already run, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }
        ~tenant()
        {
            this.Dispose(false);
        }
        #endregion
    }
}
