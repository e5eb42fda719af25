/*
 * Builds and runs the SQL for DMS access rights. It loads the current user's rights on a box,
 * folder or file, produces subqueries that list the child objects the user may see, and reads,
 * writes, copies and switches inheritance of the rights rows in kb_rights_user that kb_rights
 * links to objects. Callers must set db and loggedinuser, and dmsassociated for box, folder and
 * file work, before calling anything; the usermodules and usermodulelist helpers are created on
 * first use and shared until Dispose. Writes flow through setsecurity: XML items become fresh
 * kb_rights_user rows, their ids are attached to the object, and old local rows no longer linked
 * are deleted. setinheritance and copysecurity reuse parts of that path.
 */
using System;
using System.Xml;
using Fendetec.Security;
using Fendetec.Util;
using Fendetec.DMS.SqlStorage;
using System.Collections;
using System.Data;
using System.IO;
using System.Web;
using Fendetec;

namespace Fendetec.DMS
{
    /// <summary>
    /// Holds the database handle, current user and associated context that every query here depends
    /// on, plus two lazily created module helpers that the managed Dispose path releases.
    /// </summary>
    public class dmssecurity : IDisposable
    {
        #region variables
        /// <summary>
        /// Supplies schema prefixes (defaultdb, datadb), lock hints (nolock, rowlock), tenantid and
        /// the query calls; nearly every method dereferences it, so it must be assigned through db
        /// first.
        /// </summary>
        private karomidb obj_db;
        /// <summary>
        /// Its user_kid is embedded in generated SQL as owner or creator and seeds every new
        /// security id from getuniquenumber.
        /// </summary>
        private user obj_user;
        /// <summary>
        /// Only handed on to the box, folder and file loaders; nothing in this class reads it
        /// otherwise.
        /// </summary>
        private dmsassociated obj_associated;
        /// <summary>
        /// Created by loadmodules on first use and kept for the object's lifetime; it builds the
        /// rights subqueries and security XML.
        /// </summary>
        private usermodules obj_modules;
        /// <summary>
        /// Created and filled by loadmodulelist; its items add one extra column per module to every
        /// rights insert.
        /// </summary>
        private usermodulelist obj_modulelist;
        /// <summary>
        /// Set only on the managed dispose path, so a second Dispose() call does nothing.
        /// </summary>
        private bool IsDisposed;

        /// <summary>
        /// Column names in kb_rights_config holding the thresholds that sec_value must reach for
        /// reading content and reading properties; getchildobjectsql splices them into its
        /// comparisons.
        /// </summary>
        private string DMS_SECURITY_READCONTENT_COl="readcontent";
        private string DMS_SECURITY_READPROP_COl = "readprop";
        #endregion

        /// <summary>
        /// Does no setup; the properties must be assigned before any other call.
        /// </summary>
        public dmssecurity()
        {
        }

        /// <summary>
        /// Calls Dispose(false), which only acts on the true branch, so finalization releases
        /// nothing and leaves IsDisposed unset.
        /// </summary>
        ~dmssecurity()
        {
            Dispose(false);
        }

        #region functions

        #region memeber management

        /// <summary>
        /// Must be set before use; Dispose(true) clears it to null, after which any method call
        /// throws.
        /// </summary>
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }
        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }
        public dmsassociated dmsassociated
        {
            get { return obj_associated; }
            set { obj_associated = value; }
        }

        #endregion

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null becomes an empty string, so a null id matches the literal ''.
        /// </summary>
        private static string escapesql(string str_value)
        {
            if (str_value == null)
                return "";
            return str_value.Replace("'", "''");
        }

        #region Modules
        /// <summary>
        /// Creates the helper once and copies the current user and db into it; assigning db or
        /// loggedinuser later does not reach a helper that already exists.
        /// </summary>
        public void loadmodules()
        {
            if (obj_modules == null)
            {
                obj_modules = new usermodules();
                obj_modules.loggedinuser = obj_user;
                obj_modules.db = obj_db;
            }
        }
        /// <summary>
        /// Like loadmodules, but it calls getmodules right away, so items is filled before
        /// addsecurity_items and addinherited iterate it.
        /// </summary>
        public void loadmodulelist()
        {
            if (obj_modulelist == null)
            {
                obj_modulelist = new usermodulelist();
                obj_modulelist.db = obj_db;
                obj_modulelist.loggedinuser = obj_user;
                obj_modulelist.getmodules();
            }
        }
        #endregion

        /// <summary>
        /// dmssingleobject returns a subquery of the rights rows that apply to the user on one
        /// object; it is joined to kb_rights_config and the rows are handed to a dmschecksecurity.
        /// Returns GetDataSet's code, or -1 on an exception, in which case obj_checksecurity stays
        /// null if the exception came before it was created.
        /// </summary>
        public int loadsecurity(string str_boxid, string str_objectid, string str_objecttype, bool bool_localrightsset,string str_securityfolder,
            out dmschecksecurity obj_checksecurity)
        {
            int int_result = -1;
            string str_security = "";
            string str_sql = "";
            DataSet obj_ds = null;
            // The out parameter has to be assigned before the try, so the catch path still leaves
            // it defined.
            obj_checksecurity = null;
            try
            {
                loadmodules();
                obj_modules.dmssingleobject(str_boxid,obj_user.user_kid, str_objectid, str_objecttype, bool_localrightsset,str_securityfolder,
                                                            out str_security);

                // Sorting by sec_deny desc, then sec_value desc, puts deny rows (1) before allow
                // rows (0), each group highest value first, so a reader scanning top-down meets
                // denials before grants.
                str_sql = " select a.sec_value,a.sec_deny,"
                        + "kb_rights_config.* from " + obj_db.defaultdb + "kb_rights_config kb_rights_config " + obj_db.nolock + " inner join (" + str_security + ") as a on a.config_id=kb_rights_config.config_id "
                        + " order by sec_deny desc,sec_value desc";


                // Its return code is passed back unchanged; the checker below is created whatever
                // the code is.
                int_result = obj_db.GetDataSet(str_sql, out obj_ds);

                obj_checksecurity = new dmschecksecurity();
                obj_checksecurity.db = obj_db;
                obj_checksecurity.loggedinuser = obj_user;
                obj_checksecurity.obj_rightsecurity = obj_ds;

            }
            catch (Exception exc)
            {
                // The logged SQL is empty when dmssingleobject itself threw, since str_sql is only
                // built afterward.
                obj_db.logerror(exc, "Fendetec.DMS.dmssecurity.loadsecurity", str_sql);
                int_result = -1;
            }

            return int_result;
        }
        /// <summary>
        /// Removes one kb_rights_user row by security_id within the current tenant and returns
        /// Execute's result; a null id throws inside the try and yields -1.
        /// </summary>
        public int deleteright(string str_security)
        {
            int int_result = -1;
            string str_sql = "";

            try
            {

                str_sql = "delete from " + obj_db.datadb + "kb_rights_user " + obj_db.rowlock + " where " +
                                    "security_id='" + str_security.Replace("'", "''") + "'" +
                                    " and tenant_id='" + obj_db.tenantid + "'";


                int_result = obj_db.Execute(str_sql);
                if (int_result != 0)
                {
                    return int_result;
                }



            }
            catch (Exception exc)
            {
                obj_db.logerror(exc, "Fendetec.DMS.dmssecurity.deleteright", str_sql);
                int_result = -1;
            }

            return int_result;
        }
        /// <summary>
        /// Runs the managed cleanup, then suppresses the finalizer so Dispose(false) never runs
        /// later.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Take this object off the finalization queue and prevent 
            // finalization code for this object from executing a 
            // second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the true branch does work: it disposes both module helpers, drops every reference
        /// and marks the object disposed; a false call leaves state untouched.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    //any disposable objects for that class can be called here
                    if (obj_modules != null)
                        obj_modules.Dispose();
                    obj_modules = null;


                    if (obj_modulelist != null)
                        obj_modulelist.Dispose();
                    obj_modulelist = null;

                    obj_associated = null;
                    obj_db = null;
                    obj_user = null;
                    IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Builds SQL that yields the object_ids of the children of one object the user may see.
        /// The base rows come from dmssecuritysql in mode 2, joined to kb_rights_config, and a
        /// type-specific filter is appended. It has no try block, so helper exceptions reach the
        /// caller; otherwise it always returns 0.
        /// </summary>
        public int getchildobjectsql(string str_boxid, string str_objectid, string str_objecttype, out string str_sql)
        {
            str_sql = "";

                loadmodules();
                string str_parent;
                obj_modules.dmssecuritysql(str_boxid,obj_user.user_kid, str_objectid, str_objecttype, 2, out str_parent);


            // Text appended after this line starts with " and", so the rights filter extends the
            // join's ON clause rather than forming a WHERE clause.
            str_sql = "select a.object_id from " + obj_db.defaultdb + "kb_rights_config kb_rights_config " + obj_db.nolock +
                  " inner join (" + str_parent + ") as a on a.config_id=kb_rights_config.config_id ";


                // For type 2002, allow rows whose sec_value reaches readcontent pass, and a value
                // of exactly 1 also needs lastpublishedversion>0; deny rows pass at the same
                // threshold. The HAVING sum(sec_deny)=0 then drops any object with a matching deny
                // row. Files in that folder owned by the user with binflag=0 are added by UNION
                // ALL regardless of rights.
                if (str_objecttype == "2002")
                    //File has not been pushlished so even if there is rights file should not be displayed
                    str_sql = str_sql + " and (((a.sec_value=1 and kb_file.lastpublishedversion>0 and a.sec_value>=kb_rights_config." + DMS_SECURITY_READCONTENT_COl + ") " +
                        "or (a.sec_value>1 and a.sec_value>=kb_rights_config." + DMS_SECURITY_READCONTENT_COl + ")  and a.sec_deny=0) or ((a.sec_value>=kb_rights_config." + DMS_SECURITY_READCONTENT_COl + ") and a.sec_deny=1)) group by a.object_id " +
                          "having sum(a.sec_deny)=0  union all select kb_file.fileid from " + obj_db.datadb + "kb_file kb_file " + obj_db.nolock + " where folderid='" + escapesql(str_objectid) +
                          "' and owner_id='" + obj_user.user_kid + "' and binflag=0";
                else
                {
                    // A row passes when its value reaches either readcontent or readprop, whether
                    // it allows or denies, so only the HAVING decides. Example: readprop 2 and an
                    // allow row of 2 pass, but a deny row of 2 on the same object makes the sum 1
                    // and removes it.
                    str_sql = str_sql + " and (((a.sec_value>=kb_rights_config." + DMS_SECURITY_READCONTENT_COl + " or a.sec_value>=kb_rights_config." + DMS_SECURITY_READPROP_COl + ") and a.sec_deny=0) " +
                                        "or ((a.sec_value>=kb_rights_config." + DMS_SECURITY_READCONTENT_COl + " or a.sec_value>=kb_rights_config." + DMS_SECURITY_READPROP_COl + ") and a.sec_deny=1))  " +
                                                " group by a.object_id " +
                                                "having sum(a.sec_deny)=0";
                    
                    // Type 2003 adds folders whose parent_folder is this object, owned by the user
                    // and with binflag=0; UNION ALL can return an id twice if rights also matched
                    // it.
                    if (str_objecttype == "2003")
                        str_sql = str_sql + " union all select kb_folder.folderid from " + obj_db.datadb + "kb_folder kb_folder " + obj_db.nolock +
                                " where  kb_folder.parent_folder='" + escapesql(str_objectid) +
                                "'  and kb_folder.owner_id='" + obj_user.user_kid + "' and binflag=0";
                    else if (str_objecttype == "2024")
                    {
                        // Type 2024 adds the user's boxes in the given repository; with an empty
                        // or null id it adds every box the user owns.
                        if (str_objectid != "" && str_objectid != null)
                            str_sql = str_sql + " union all select kb_box.box_id from " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock +
                                    " where kb_box.repository_id='" + escapesql(str_objectid) + "' and " +
                                    " kb_box.ownerid='" + obj_user.user_kid + "'";
                        else
                            str_sql = str_sql + " union all select kb_box.box_id from " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock +
                                    " where " + 
                                    " kb_box.ownerid='" + obj_user.user_kid + "'";
                    }

                }
            return 0;
        }
        /// <summary>
        /// Returns the SQL from dmsallobjectsecuritysql unchanged. View type 2 passes the
        /// repository id; any other view type passes a box id from the boxid query string, or the
        /// repository's default box when that is missing or empty, so HttpContext.Current must
        /// exist then.
        /// </summary>
        public int getallchildobjectsql(int int_viewtype, string str_repositoryid, out string str_sql)
        {
            str_sql = "";
            loadmodules();
            string str_parent;
            if (int_viewtype == 2)
                obj_modules.dmsallobjectsecuritysql(int_viewtype, obj_user.user_kid, str_repositoryid, out str_parent);
            else
            {
                string str_boxid=System.Web.HttpContext.Current.Request.QueryString["boxid"];
                if(str_boxid==null)
                    str_boxid="";
                if (str_boxid == "" || str_boxid==null)
                {
                    sqlrepository obj_repository = new sqlrepository();
                    obj_repository.db = obj_db;
                    obj_repository.loggedinuser = obj_user;
                    obj_repository.load(str_repositoryid);
                    // If the repository is not found, str_boxid stays empty and is passed on as
                    // such.
                    if (obj_repository.ifexists)
                        str_boxid = obj_repository.defaultboxid;
                    obj_repository.Dispose();
                    obj_repository = null;
                }
                obj_modules.dmsallobjectsecuritysql(int_viewtype, obj_user.user_kid, str_boxid, out str_parent);
            }
            str_sql = str_parent;
            return 0;
        }
        #region security set, getsecurity, deletesecurity

        /// <summary>
        /// Fixed config_id used for default rights and for any XML item whose config_id is not
        /// exactly 16 characters.
        /// </summary>
        public string configid
        {
            get { return "0010U8XP2FFF151Y"; }
        }

        /// <summary>
        /// Gives a box two default allow rows, the admin user at sec_value 4 and the global group
        /// at 2, and then attaches both ids as the box's local rights. The inserts run first, so
        /// the attached ids already refer to existing rows.
        /// </summary>
        internal void adddefaultrights(string str_boxid)
        {
            string str_sql = "";
            string str_userid = "";
            string str_groupid = "";
            string str_userparameter = "";
            string str_groupparameter = "";


            int int_userrights = 0;
            int int_grouprights = 0;
            int int_deny = 0;

            sqlbox obj_box = new sqlbox();


            // Two separate ids are generated so the user row and the group row each get their own
            // security_id; they are later joined as "userid,groupid".
            str_userparameter = glbfunctions.getuniquenumber(obj_user.user_kid);
            str_groupparameter = glbfunctions.getuniquenumber(obj_user.user_kid);

            int_userrights = 4;
            int_grouprights = 2;
            int_deny = 0;



            //Add user's default rights
            user obj_selecteduser=new user();
            obj_selecteduser.db=obj_db;
            // The admin's key becomes user_group_id with user_type 'u'; the group row below uses
            // 'g'.
            obj_selecteduser.loadadmin();
            str_userid=obj_selecteduser.user_kid;
            obj_selecteduser.Dispose();

            Fendetec.Security.group obj_selectedgroup=new Fendetec.Security.group();
            obj_selectedgroup.db=obj_db;
            obj_selectedgroup.loadglobal();
            str_groupid=obj_selectedgroup.groupid;
            obj_selectedgroup.Dispose();


            str_sql = @"Insert into " + obj_db.datadb + @"kb_rights_user
					" + obj_db.rowlock + @" (security_id,created_by,created_date,config_id,user_group_id,user_type,user_isdefault,sec_value,sec_deny,
					tenant_id) values ('" + str_userparameter + @"','" + obj_user.user_kid + "',getdate(),'" + configid +
                 @"','" + str_userid + "','u',0," + int_userrights + "," + int_deny + ",'" + obj_db.tenantid + @"')";

            obj_db.Execute(str_sql);

            //Add group's default rights
            str_sql = @"Insert into " + obj_db.datadb + @"kb_rights_user
					" + obj_db.rowlock + @" (security_id,created_by,created_date,config_id,user_group_id,user_type,user_isdefault,sec_value,sec_deny,
					tenant_id) values ('" + str_groupparameter + @"','" + obj_user.user_kid + "',getdate(),'" + configid +
                @"','" + str_groupid + "','g',0," + int_grouprights + "," + int_deny + ",'" + obj_db.tenantid + @"')";

            obj_db.Execute(str_sql);

            obj_box.db = obj_db;
            obj_box.loggedinuser = obj_user;
            obj_box.dmsassociated = obj_associated;
            obj_box.load(str_boxid);
            obj_box.addlocalrights(str_userparameter + "," + str_groupparameter);
            obj_box.Dispose();
            obj_box = null;
        }

        /// <summary>
        /// Returns every rights row on the object, allow and deny together, as one XML string; the
        /// sort flag is discarded.
        /// </summary>
        public void getallsecurityxml(string str_objectid, string str_objecttype,  out string str_totalxml)
        {
           
            str_totalxml = "";
            bool bool_denysort = false;


            try
            {
                loadmodules();
                

                    obj_modules.getsetsecurityxml(obj_db.datadb, "kb_rights", "kb_rights_user",
                             "sec_value as \"security\",sec_deny as \"deny\"",
                             obj_db.datadb, "user_group_id", "user_type", "security_id",
                             "", "kb_rights.object_id='" + escapesql(str_objectid) + "' and kb_rights.object_type='" + escapesql(str_objecttype) + "' " +
                                               "and kb_rights.security_id=kb_rights_user.security_id ",
                             out str_totalxml, out bool_denysort);
                

            }
            catch (Exception exc)
            {
                errorlogger.logerror(exc);
                // A bare throw rethrows after logging and keeps the original stack trace.
                throw;
            }
        }
        /// <summary>
        /// This function has to be used for _details_ view
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="str_objecttype"></param>
        /// <param name="str_securityfolder"></param>
        /// <param name="str_inheritxml"></param>
        /// <param name="str_allowxml"></param>
        /// <param name="str_denyxml"></param>
        public void getsecurityxml(string str_objectid, string str_objecttype, string str_securityfolder, out string str_inheritxml, out string str_allowxml, out string str_denyxml)
        {
            str_inheritxml = "";
            str_allowxml = "";
            str_denyxml = "";
            bool bool_denysort = false;
            bool bool_allowsort = false;
            bool bool_inheritsort = false;
            try
            {
                // Makes three lookups: local (inherit=0) allow rows, local deny rows, and
                // inherited rows. Including security_id in the allow and deny output lets
                // setsecurity reuse those ids when the XML comes back.
                loadmodules();
                //Used for Folder Details, File details
                //All security for localsecurity
                obj_modules.getsetsecurityxml(obj_db.datadb, "kb_rights", "kb_rights_user",
                                "kb_rights_user.security_id,sec_value as \"security\",sec_deny as \"deny\"",
                                obj_db.datadb, "user_group_id", "user_type", "security_id",
                                "", "kb_rights.object_id='" + escapesql(str_objectid) + "' and kb_rights.object_type='" + escapesql(str_objecttype) + "' and kb_rights.inherit=0" +
                                                " and kb_rights.security_id=kb_rights_user.security_id and kb_rights_user.sec_deny=0 ",
                                out str_allowxml, out bool_allowsort);

                // Same as the allow query but keeps only rows with sec_deny=1.
                obj_modules.getsetsecurityxml(obj_db.datadb, "kb_rights", "kb_rights_user",
                                "kb_rights_user.security_id,sec_value as \"security\",sec_deny as \"deny\"",
                                obj_db.datadb, "user_group_id", "user_type", "security_id",
                                "", "kb_rights.object_id='" + escapesql(str_objectid) + "' and kb_rights.object_type='" + escapesql(str_objecttype) + "' and kb_rights.inherit=0" +
                                                " and kb_rights.security_id=kb_rights_user.security_id and kb_rights_user.sec_deny=1 ",
                                out str_denyxml, out bool_denysort);
                // When the object is its own security folder, inherited rows are its own inherit=1
                // rows; otherwise every row on the security folder read as type 2003 is shown.
                // copysecurity passes an empty folder, so this branch then looks up object_id ''
                // and only the allow and deny results matter.
                if (str_objectid == str_securityfolder)
                    obj_modules.getsetsecurityxml(obj_db.datadb, "kb_rights", "kb_rights_user",
                                "kb_rights_user.sec_value as \"security\",sec_deny as \"deny\"",
                                obj_db.datadb, "user_group_id", "user_type", "security_id",
                                "", "kb_rights.object_id='" + escapesql(str_objectid) + "' and kb_rights.object_type='" + escapesql(str_objecttype) + "' and kb_rights.inherit=1" +
                                                " and kb_rights.security_id=kb_rights_user.security_id ",
                                out str_inheritxml, out bool_inheritsort);
                else
                    obj_modules.getsetsecurityxml(obj_db.datadb, "kb_rights", "kb_rights_user",
                                "kb_rights_user.sec_value as \"security\",sec_deny as \"deny\"",
                                obj_db.datadb, "user_group_id", "user_type", "security_id",
                                "", "kb_rights.object_id='" + escapesql(str_securityfolder) + "' and kb_rights.object_type='2003' " +
                                                " and kb_rights.security_id=kb_rights_user.security_id ",
                                out str_inheritxml, out bool_inheritsort);
                        
            }
            catch (Exception exc)
            {
                errorlogger.logerror(exc);
                throw;
            }
        }

        /// <summary>
        /// Loads the box, then checks access on the box itself (2024) or on the folder (2003) or
        /// file (2002) fetched through it, also reading that item's securityfolder and
        /// localsecurity. Unknown types or missing items give false, with the outs left as "" and
        /// 0.
        /// </summary>
        private bool checksecurity(string str_boxid, string str_objectid, string str_objecttype, out string str_securityfolder, out int int_localrights)
        {
            bool bool_result = false;
            str_securityfolder = "";
            int_localrights = 0;

            sqlfile obj_file;
            sqlfolder obj_folder;
            sqlbox obj_box = new sqlbox();
            obj_box.db = obj_db;
            obj_box.loggedinuser = obj_user;
            obj_box.dmsassociated = obj_associated;
            obj_box.load(str_boxid);
            if (str_objecttype == "2024")
            {
                bool_result = obj_box.hasaccess(18);
            }
            else if (str_objecttype == "2003")
            {

                obj_folder = obj_box.getfolder(str_objectid);
                if (obj_folder != null)
                {
                    bool_result = obj_folder.hasaccess(18);
                    str_securityfolder = obj_folder.securityfolder;
                    int_localrights = obj_folder.localsecurity;
                    obj_folder.Dispose();
                }
            }
            else if (str_objecttype == "2002")
            {
                obj_file = obj_box.getfile(str_objectid);
                if (obj_file != null)
                {
                    str_securityfolder = obj_file.securityfolder;
                    int_localrights = obj_file.localsecurity;
                    bool_result = obj_file.hasaccess(18);
                    obj_file.Dispose();
                }
            }

            obj_box.Dispose();
            obj_box = null;
            obj_file = null;
            obj_folder = null;

            return bool_result;
        }

        /// <summary>
        /// Collects the ids of the object's local (inherit=0) rights into a quoted, comma-separated
        /// list for an SQL IN clause, e.g. rows A1 and B2 give 'A1','B2'; with no rows it returns
        /// "".
        /// </summary>
        private string getlocalsetproperty(string str_objectid, string str_objecttype)
        {
            DataSet ds;
            string str_securityid;
            string str_securityids = "";
            obj_db.GetDataSet("select security_id from " + obj_db.datadb + "kb_rights kb_rights " + obj_db.nolock + " where object_id='" + escapesql(str_objectid) + "' and object_type='" + escapesql(str_objecttype) + "' and inherit=0 " +
                                    "and tenant_id='" + obj_db.tenantid + "'", out ds);


            // Assumes GetDataSet always fills ds with at least one table; otherwise this indexing
            // throws.
            if (ds.Tables[0].Rows.Count > 0)
            {
                for (int jcount = 0; jcount < ds.Tables[0].Rows.Count; jcount++)
                {
                    str_securityid = ds.Tables[0].Rows[jcount][0].ToString();
                    if (str_securityids != "")
                        str_securityids = str_securityids + ",";
                    str_securityids = str_securityids + "'" + str_securityid + "'";
                }
            }
            ds.Dispose();
            ds = null;
            return str_securityids;

        }

        /// <summary>
        /// After the new rights are attached, deletes kb_rights_user rows that were in the old
        /// local set but are no longer linked from kb_rights with inherit=0 on this object.
        /// Example: old 'A','B' with B reused leaves A deleted. An empty or null list deletes
        /// nothing and returns 0.
        /// </summary>
        private int deleteunwanted(string str_objectid, string str_objecttype, string str_localsecurity)
        {
            string str_sql = "";

            int int_result = 0;


            if (str_localsecurity != "" && str_localsecurity != null)
            {
                str_sql = "delete from " + obj_db.datadb + "kb_rights_user " + obj_db.rowlock + " where security_id in (" + str_localsecurity + ")" +
                    "  and security_id not in (select security_id from " + obj_db.datadb + "kb_rights kb_rights " + obj_db.nolock + " where object_id='" + escapesql(str_objectid) + "' and object_type='" + escapesql(str_objecttype) + "' and inherit=0 " +
                                    "and tenant_id='" + obj_db.tenantid + "') and tenant_id='" + obj_db.tenantid + "'";


                int_result = obj_db.Execute(str_sql);
            }
            return int_result;
        }
        /// <summary>
        /// Replaces an object's local rights. The old ids are read first, because addsecurity
        /// relinks the object; then allow items are inserted with deny 0 and deny items with deny
        /// 1, the ids are attached, and the leftovers are pruned. int_newinstance 1 forces fresh
        /// ids. Pruning runs only when addsecurity returns 0.
        /// </summary>
        public int setsecurity(string str_boxid, string str_objectid, string str_objecttype, string str_allowxml, string str_denyxml,int int_newinstance)
        {
            int int_result = -1;
            string str_boxsecurity = "";
            string str_security = "";
            string str_localsecurity = "";


            try
            {
                loadmodulelist();

                str_localsecurity = getlocalsetproperty(str_objectid, str_objecttype);
                // Passing the list as obj_modules makes addsecurity_items add one extra column per
                // module item.
                str_security = addsecurity_items(str_allowxml, 0, obj_modulelist,int_newinstance);
                if (str_security != "")
                    str_boxsecurity = str_security;
                // Deny ids are appended after allow ids, so the attached list reads allow ids
                // first, e.g. "A1,A2,D1".
                str_security = addsecurity_items(str_denyxml, 1, obj_modulelist, int_newinstance);
                if (str_security != "")
                {
                    if (str_boxsecurity != "")
                        str_boxsecurity += ",";
                    str_boxsecurity += str_security;
                }
                int_result = addsecurity(str_boxid, str_objectid, str_objecttype, str_boxsecurity);
                if (int_result == 0)
                    int_result = deleteunwanted(str_objectid, str_objecttype, str_localsecurity);
            }

            catch (Exception exc)
            {
                errorlogger.logerror(exc);
                throw exc;
            }


            return int_result;

        }


        /// <summary>
        /// Turns items/item XML into kb_rights_user inserts and returns the inserted ids
        /// comma-separated. The columns are the fixed ones, one per module columnprimary, then
        /// sec_value, sec_deny and tenant_id, and each value list follows that same order.
        /// </summary>
        private string addsecurity_items(string str_xml, int int_deny, usermodulelist obj_modules, int int_newinstance)
        {
            XmlNode xn;
            XmlNodeList xnl;
            XmlDocument xmldoc = new XmlDataDocument();
            string str_type;
            string str_id = "";
            string str_name;
            string str_sql = "";
            string str_insert;
            string str_newsecurityid;
            int int_value;
            string str_insertvalues;
            string str_allowsecurity = "";
            string str_security_id = "";
            string str_config_id = "";

            ICollection iC;
            try
            {

                iC = obj_modules.items;

                str_insert = "Insert into " + obj_db.datadb + "kb_rights_user " + obj_db.rowlock + " (security_id,created_by,config_id,user_group_id,user_type," +
                            "user_isdefault";

                if (iC != null)
                {
                    foreach (usermodules obj_module in iC)
                    {
                        str_insert = str_insert + "," + obj_module.columnprimary;
                    }

                }
                str_insert = str_insert + ",sec_value,sec_deny,tenant_id) values ";


                xmldoc.LoadXml(str_xml);
                xnl = xmldoc.SelectNodes("items/item");
                if (xnl.Count > 0)
                {
                    for (int j = 0; j < xnl.Count; j++)
                    {
                        int_value = 0;
                        str_config_id = "";
                        xn = xnl.Item(j);
                        xmlutil.getattribute(null, xn, "type", out str_type);
                        xmlutil.getattribute(null, xn, "value", out str_id);
                        xmlutil.getattribute(null, xn, "security", out str_name);
                        xmlutil.getattribute(null, xn, "security_id", out str_security_id);
                        xmlutil.getattribute(null, xn, "config_id", out str_config_id);
                        // An existing id 16 to 30 characters long is reused when int_newinstance
                        // is 0; otherwise a new one is generated. A 16-character id from
                        // getsecurityxml is kept by setsecurity but replaced by copysecurity.
                        if (str_security_id.Length >= 16 && str_security_id.Length <= 30 && int_newinstance == 0)
                            str_newsecurityid = str_security_id;
                        else
                            str_newsecurityid = glbfunctions.getuniquenumber(obj_user.user_kid);

                        // A config_id that is missing or not exactly 16 characters falls back to
                        // the fixed configid.
                        if (str_config_id.Length != 16)
                            str_config_id = configid;


                        // The "security" attribute becomes sec_value; missing, empty or "0" leaves
                        // 0, and non-numeric text throws FormatException, which is logged and
                        // rethrown.
                        if (str_name != null && str_name != "" && str_name!="0")
                            int_value = System.Convert.ToInt32(str_name);

                        // The fifth value is user_type from the "type" attribute, and the trailing
                        // 0 fills user_isdefault.
                        str_insertvalues = "('" + str_newsecurityid.Replace("'", "''") + "','" + obj_user.user_kid.Replace("'", "''") + "','" + str_config_id.Replace("'", "''") + "' ,'" + str_id.Replace("'", "''") + "','" + str_type.Replace("'", "''") + "',0";

                        if (iC != null)
                        {

                            foreach (usermodules obj_module in iC)
                            {
                                string str_value;
                                // A module column with no attribute on the item is written as ''
                                // rather than NULL.
                                xmlutil.getattribute(null, xn, obj_module.columnprimary, out str_value);
                                if (str_value == null)
                                    str_value = "";
                                str_insertvalues = str_insertvalues + ",'" + str_value.Replace("'", "''") + "'";
                            }
                        }
                        // sec_value and sec_deny are sent as quoted strings, leaving the
                        // conversion to the database.
                        str_insertvalues = str_insertvalues + ",'" + int_value.ToString() + "','" + int_deny.ToString() + "','" + obj_db.tenantid + "'";

                        str_insertvalues = str_insertvalues + ")";

                        str_sql = str_insert + str_insertvalues;

                        // Deleting the id first makes a reused id replace its row instead of
                        // adding a second one. This also runs for items skipped below, so a reused
                        // id whose value is 0 is removed and not inserted again.
                        deleteright(str_newsecurityid);

                        // Only items naming a user or group and carrying a positive level are
                        // inserted and counted in the returned list.
                        if (str_id != "" && int_value > 0)
                        {
                            obj_db.Execute(str_sql);
                            if (str_allowsecurity != "")
                                str_allowsecurity = str_allowsecurity + ",";

                            str_allowsecurity = str_allowsecurity + str_newsecurityid;
                        }
                    }
                }
                return str_allowsecurity;
            }
            catch (Exception exc)
            {
                errorlogger.logerror(exc);
                throw exc;
            }
            finally
            {
                iC = null;
                xn = null;
                xnl = null;
                xmldoc = null;
            }


        }

        /// <summary>
        /// Attaches the comma-separated security ids to a box (2024), folder (2003) or file (2002)
        /// through internal_addlocalrights; the box is loaded by object id, not box id. A missing
        /// object or unknown type returns 0, which setsecurity treats as success.
        /// </summary>
        private int addsecurity(string str_boxid, string str_objectid, string str_objecttype, string str_securityids)
        {
            int int_result = 0;
            if (str_objecttype == "2024")
            {
                sqlbox obj_box = new sqlbox();
                obj_box.db = obj_db;
                obj_box.loggedinuser = obj_user;
                obj_box.dmsassociated = obj_associated;
                obj_box.load(str_objectid);
                if (obj_box.ifexists)
                {
                    int_result = obj_box.internal_addlocalrights(str_securityids);
                }
                obj_box.Dispose();
                obj_box = null;
            }
            if (str_objecttype == "2003")
            {
                sqlfolder obj_folder = new sqlfolder();
                obj_folder.db = obj_db;
                obj_folder.loggedinuser = obj_user;
                obj_folder.dmsassociated = obj_associated;
                obj_folder.loadfolder(str_objectid);
                if (obj_folder.ifexists)
                {
                    int_result = obj_folder.internal_addlocalrights(str_securityids);
                }
                obj_folder.Dispose();
                obj_folder = null;
            }
            else if (str_objecttype == "2002")
            {
                sqlfile obj_file = new sqlfile();
                obj_file.db = obj_db;
                obj_file.loggedinuser = obj_user;
                obj_file.dmsassociated = obj_associated;
                obj_file.load(str_objectid);
                if (obj_file.ifexists)
                {
                    int_result = obj_file.internal_addlocalrights(str_securityids);
                }
                obj_file.Dispose();
                obj_file = null;
            }

            return int_result;
        }

        /// <summary>
        /// Switches inheritance on a folder or file fetched through the box. For a folder being
        /// switched on, it also calls inheritrights and then sinkinternalrights in that order. A
        /// box type, an unknown type or a missing item leaves -1.
        /// </summary>
        private int change_inheritance(string str_boxid, string str_objectid, string str_objecttype, bool bool_inheritance)
        {
            int int_result = -1;
            sqlfile obj_file;
            sqlfolder obj_folder;
            sqlbox obj_box = new sqlbox();
            obj_box.db = obj_db;
            obj_box.loggedinuser = obj_user;
            obj_box.dmsassociated = obj_associated;
            obj_box.load(str_boxid);

            if (str_objecttype == "2003")
            {

                obj_folder = obj_box.getfolder(str_objectid);
                if (obj_folder != null)
                {
                    int_result = obj_folder.change_inheritance(bool_inheritance);
                    if (bool_inheritance)
                    {
                        obj_folder.inheritrights();
                        obj_folder.sinkinternalrights();
                    }
                    obj_folder.Dispose();
                }
            }
            else if (str_objecttype == "2002")
            {

                obj_file = obj_box.getfile(str_objectid);
                if (obj_file != null)
                {
                    int_result = obj_file.change_inheritance(bool_inheritance);
                    obj_file.Dispose();
                }
            }

            obj_box.Dispose();
            obj_box = null;
            obj_file = null;
            obj_folder = null;

            return int_result;
        }


        /// <summary>
        /// Copies the parent's rights into new local rows, so the object keeps the same access once
        /// inheritance is switched off. Each kb_rights_user row on the security folder is
        /// duplicated under a new id with INSERT ... SELECT, and the object's current local ids are
        /// appended; the combined comma list is returned.
        /// </summary>
        protected string addinherited(usermodulelist obj_modules, string str_objectid, string str_objecttype, string str_securityfolder, int int_localrights)
        {
            string str_allowsecurity = "";
            string str_security_id = "";
            string str_parents = "";
            string str_duplicate_sec_col = "";
            string str_securityids = "";
            string str_inheritquery = "";
            DataSet obj_ds = null;

            ICollection iC;

            try
            {

                iC = obj_modules.items;

                str_allowsecurity = "insert into " + obj_db.datadb + "kb_rights_user " + obj_db.rowlock + " (security_id,created_by,config_id,user_group_id,user_type,user_isdefault";

                str_duplicate_sec_col = " created_by,config_id,user_group_id,user_type,user_isdefault";
                if (iC != null)
                {
                    foreach (usermodules obj_module in iC)
                    {
                        str_allowsecurity = str_allowsecurity + "," + obj_module.columnprimary;
                        str_duplicate_sec_col = str_duplicate_sec_col + "," + obj_module.columnprimary;
                    }

                }
                str_allowsecurity = str_allowsecurity + ",sec_value,sec_deny,tenant_id) ";
                // The SELECT list mirrors the insert columns after security_id, with the tenant id
                // as a literal so copies land in this tenant.
                str_duplicate_sec_col = str_duplicate_sec_col + ",sec_value,sec_deny,'" + obj_db.tenantid + "'";
                
                str_parents = "";

                // With int_localrights 1 only the folder's inherited rows are copied; any other
                // value copies all its rows, local and inherited.
                if (int_localrights == 1)
                    str_inheritquery = " and inherit=1";

                //This query retrieves the security related to parent folder object based on the inheritance attribute
                str_parents = "select security_id from " + obj_db.datadb + "kb_rights kb_rights " + obj_db.nolock + " where object_id='" + escapesql(str_securityfolder) + "' and object_type='2003' " + str_inheritquery +
                                    " and tenant_id='" + obj_db.tenantid + "'";



                //This query retrieves the security available in the parent folder and create a copy of it to be set on the current folder
                obj_db.GetDataSet(str_parents, out obj_ds);

                if (obj_ds.Tables[0].Rows.Count > 0)
                {
                    for (int jcount = 0; jcount < obj_ds.Tables[0].Rows.Count; jcount++)
                    {
                        str_parents = obj_ds.Tables[0].Rows[jcount][0].ToString();
                        str_security_id = glbfunctions.getuniquenumber(obj_user.user_kid);
                        // str_inheritquery is reused to hold the insert; the new id is selected
                        // first to match the security_id column.
                        str_inheritquery = str_allowsecurity + " select '" + str_security_id + "'," + str_duplicate_sec_col + " from " + obj_db.datadb + "kb_rights_user kb_rights_user " + obj_db.nolock + " where security_id='" + str_parents + "' and tenant_id='" + obj_db.tenantid + "'";
                        obj_db.Execute(str_inheritquery);
                        if (str_securityids != "")
                            str_securityids = str_securityids + ",";
                        str_securityids = str_securityids + str_security_id;
                    }
                }
                obj_ds.Dispose();

                //This query retrieves the security from the current folder
                obj_db.GetDataSet("select security_id from " + obj_db.datadb + "kb_rights kb_rights " + obj_db.nolock + " where object_id='" + escapesql(str_objectid) + "' and object_type='" + escapesql(str_objecttype) + "' and inherit=0 " +
                                        "and tenant_id='" + obj_db.tenantid + "'", out obj_ds);
                // The object's existing local ids are appended after the copies, so, for example,
                // two copies and one local row give "N1,N2,L1".
                if (obj_ds.Tables[0].Rows.Count > 0)
                {
                    for (int jcount = 0; jcount < obj_ds.Tables[0].Rows.Count; jcount++)
                    {
                        str_security_id = obj_ds.Tables[0].Rows[jcount][0].ToString();
                        if (str_securityids != "")
                            str_securityids = str_securityids + ",";
                        str_securityids = str_securityids + str_security_id;
                    }
                }
                obj_ds.Dispose();
                obj_ds = null;
                return str_securityids;

            }
            catch (Exception exc)
            {
                errorlogger.logerror(exc);
                throw exc;
            }
            finally
            {
                iC = null;
            }
        }

        /// <summary>
        /// Returns 208018 without changing anything when checksecurity fails. Switching inheritance
        /// off first copies the inherited rights plus the existing local ids onto the object, and
        /// only then flips the flag; switching on only flips it. The result is
        /// change_inheritance's, and addsecurity's result is ignored.
        /// </summary>
        public int setinheritance(string str_boxid, string str_objectid, string str_objecttype, bool bool_inherit)
        {
            string str_security = "";
            string str_securityids = "";
            string str_securityfolder;
            int int_localrights;
            if (!checksecurity(str_boxid, str_objectid, str_objecttype, out str_securityfolder, out int_localrights))
                return 208018;

            try
            {
                if (!bool_inherit)
                {
                    loadmodulelist();
                    str_security = addinherited(obj_modulelist, str_objectid, str_objecttype, str_securityfolder, int_localrights);
                    if (str_security != "")
                        str_securityids = str_security;
                    addsecurity(str_boxid, str_objectid, str_objecttype, str_securityids);
                }
                return change_inheritance(str_boxid, str_objectid, str_objecttype, bool_inherit);
            }
            catch (Exception exc)
            {
                errorlogger.logerror(exc);
                throw exc;
            }


        }

        /// <summary>
        /// Reads the source object's local allow and deny rights as XML and writes them to the
        /// target through setsecurity with int_newinstance 1. The copies therefore get new ids, the
        /// source rows stay untouched, and the target's previous local rights that are not relinked
        /// are pruned.
        /// </summary>
        public int copysecurity(string str_boxid, string str_copyobjectid, string str_copyobjecttype, string str_objectid, string str_objecttype)
        {
            string str_parentxml;
            string str_denyxml;
            string str_allowxml;
            getsecurityxml(str_copyobjectid,str_copyobjecttype,"", out str_parentxml, out str_allowxml, out str_denyxml);


            return setsecurity(str_boxid,str_objectid, str_objecttype, str_allowxml, str_denyxml,1);

        }
        #endregion
        #endregion
    }
}
