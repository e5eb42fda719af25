/*
 * Loads one workflow exception definition for a workflow instance into a shared scripts XML model
 * and acts on it when the exception is raised. loadexception first looks for the exception row in
 * the model (check_scriptexception) and, only when it is absent or overwrite is asked, queries the
 * database (get_exception), adds the result with addform and binds again. The bound row in
 * obj_scriptexception backs ifexists and the read-only properties. activate then escalates the
 * work item's participants, when the work item's status is 1, and fires the exception's configured
 * mails, keyed by the exceptionid and curversionid read from that row. Set db, loggedinuser,
 * instanceid, exceptionid, scripts (or initialise_scripts) and a workfunction first, since every
 * catch block logs through the workfunction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Fendetec.Util;

using System.Xml.XPath;
using Fendetec.Security;
namespace Fendetec.Workflow.Client
{
    /// <summary>
    /// Summary description for  WorkflowException
    /// </summary>
    public class workflowexception:IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        /// <summary>
        /// Guards Dispose so a second call does nothing.
        /// </summary>
        private bool IsDisposed;
        private workfunction obj_workfunction;
        private workflowscripts obj_scripts;
        /// <summary>
        /// Backs ifexists. It is written both by check_scriptexception and by get_exception through
        /// its out parameter, so a database miss clears it as well.
        /// </summary>
        private bool bool_exists;

        private workflowinstance obj_instance;
        private workflowworkitem obj_workitem;
        /// <summary>
        /// Lookup key set through the exceptionid setter. The exceptionid getter instead reads the
        /// bound model row.
        /// </summary>
        private string str_exceptionid = "";
        /// <summary>
        /// Instance id set by the caller, used for the database query and for getinstance. It is
        /// not read back by the instanceid getter.
        /// </summary>
        private string str_instanceid = "";
        /// <summary>
        /// Model row for this exception, bound by check_scriptexception and read by every property
        /// getter.
        /// </summary>
        private LantaNia.form obj_scriptexception;
        /// <summary>
        /// These three flags record which helpers this object created itself, so Dispose disposes
        /// only those and leaves objects passed in through setters alone.
        /// </summary>
        private bool bool_instanceinit;
        private bool bool_functioninit;
        private bool bool_scriptinit;
        /// <summary>
        /// Constructor
        /// </summary>
        public workflowexception()
        {

        }
        /// <summary>
        /// Database object refrence
        /// </summary>
        /// <value></value>
        public karomidb db
        {
            set { obj_db = value; }
            get { return obj_db; }
        }
        /// <summary>
        /// Logined user object
        /// </summary>
        /// <value></value>
        public user loggedinuser
        {
            set { obj_user = value; }
            get { return obj_user; }
        }

        /// <summary>
        /// Workflow script object
        /// </summary>
        /// <value></value>
        public workflowscripts scripts
        {
            set { obj_scripts = value; }
            get { return obj_scripts; }
        }

        /// <summary>
        /// Workflow workitem object
        /// </summary>
        /// <value></value>
        public workflowworkitem workitem
        {
            // Write-only. activate and escalate_participants need it to read the work item status
            // and to resolve participants.
            set { obj_workitem = value; }
        }

        /// <summary>
        /// Function object
        /// </summary>
        /// <value></value>
        public workfunction functions
        {
            // The functions and workfunction setters both assign the same field.
            set { obj_workfunction = value; }
            get { return obj_workfunction; }
        }
        /// <summary>
        /// Model xml
        /// </summary>
        /// <value></value>
        public string modelxml
        {
            get
            {
                // Returns "" when no scripts object has been set or initialised.
                string str = "";
                if (obj_scripts != null)
                {
                    str = obj_scripts.model_xml;
                }
                return str;
            }
        }
        /// <summary>
        /// Function Object
        /// </summary>
        /// <value></value>
        public workfunction workfunction
        {
            set { obj_workfunction = value; }
        }
        /// <summary>
        /// Initialises the workfunction object.
        /// </summary>
        /// <returns></returns>
        public int initialise_workfunction()
        {
            // Builds a new workfunction from the current db and user, so set those first. Returns
            // 0 on success, or -1 after logging.
            int int_retval = 0;
            try
            {

                    obj_workfunction = new workfunction();
                    obj_workfunction.db = obj_db;
                    obj_workfunction.loggedinuser = obj_user;
                    bool_functioninit = true;

            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_retval = -1;

            }
            return int_retval;
        }
        /// <summary>
        /// Initialises the workflowscript object.
        /// </summary>
        /// <param name="str_definitionid"></param>
        /// <param name="str_defversionid"></param>
        /// <returns></returns>
        public int initialise_scripts(string str_definitionid, string str_defversionid)
        {
            int int_retval = 0;
            try
            {

                    // Wires in the current db, workfunction and user, so set or initialise the
                    // workfunction before this call.
                    obj_scripts = new workflowscripts(str_definitionid, str_defversionid);
                    obj_scripts.db = obj_db;
                    obj_scripts.functions = obj_workfunction;
                    obj_scripts.loggedinuser = obj_user;
                    obj_scripts.loadxml("");
                    bool_scriptinit = true;

            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_retval = -1;

            }
            return int_retval;
        }
        /// <summary>
        /// Check for workflowscript object exception exist
        /// </summary>
        /// <returns></returns>
        private int check_scriptexception()
        {
            int int_retval = 0;
            try
            {


                // Cleared first so that any path that returns early, including a missing scripts
                // object, leaves ifexists false.
                bool_exists = false;
                if (obj_scripts != null)
                {
                    // instanceexist writes the existence flag straight into bool_exists. A
                    // non-zero code is returned before anything is bound.
                    int_retval = obj_scripts.instanceexist("exception", "exceptionid", str_exceptionid.ToString(), out bool_exists);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                    if (this.ifexists == true)
                    {
                        // Binds the model row that all property getters read.
                        obj_scriptexception = obj_scripts.formbyname("exception", "exceptionid", str_exceptionid);
                        // The workflow instance is loaded only when the caller has not supplied
                        // one through the instance setter. Its load code becomes this method's
                        // result.
                        if (obj_instance == null)
                        {
                            int_retval = this.getinstance(out obj_instance);
                            return int_retval;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_retval = -1;
            }
            return int_retval;
        }
        /// <summary>
        /// Load Exception object by ExceptionID
        /// </summary>
        /// <param name="bool_overwrite"></param>
        /// <returns>int</returns>
        public int loadexception(bool bool_overwrite)
        {
            int int_retval = 0;
            
            string str_exceptionxml = "";
            // This local hides the field of the same name. Only the form returned by addform is
            // disposed below, while the field bound by check_scriptexception stays in place.
            LantaNia.form obj_scriptexception = null;
            try
            {

                // Without overwrite, a row already in the model is reused and no query is run.
                if (!bool_overwrite)
                {
                    int_retval = check_scriptexception();
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                    if (this.ifexists == true)
                    {
                        return 0;
                    }
                }
                #region
                
                // get_exception writes bool_exists. If the database has no matching row, ifexists
                // becomes false and the method returns 0 with nothing added.
                int_retval = this.get_exception(str_instanceid, str_exceptionid, out str_exceptionxml, out bool_exists);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                if (this.ifexists == true)
                {
                    // The first argument names the model instance for this exceptionid, matching
                    // what check_scriptexception looks up afterwards.
                    int_retval = obj_scripts.addform("/model/instance[@id='exception' and exceptionid[.='" + str_exceptionid + "']]", str_exceptionxml, "/model", false, "", out obj_scriptexception);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                    // Runs the model lookup again to bind obj_scriptexception and load the
                    // instance. Its code is what the method returns.
                    int_retval = check_scriptexception();

                    if (obj_scriptexception != null)
                    {
                        obj_scriptexception.Dispose();
                    }
                    obj_scriptexception = null;
                }
                #endregion
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_retval = -1;
            }
            finally
            {
                if (obj_scriptexception != null)
                {
                    obj_scriptexception.Dispose();
                }
                obj_scriptexception = null;
            }
            return int_retval;
        }
        /// <summary>
        /// Instance Object
        /// </summary>
        /// <value></value>
        public workflowinstance instance
        {
            // Supplying an instance here stops check_scriptexception from loading its own. An
            // instance supplied this way is not disposed by Dispose.
            set { obj_instance = value; }
            get { return obj_instance; }
        }
        /// <summary>
        /// Indicates ifexists
        /// </summary>
        /// <value></value>
        public bool ifexists
        {
            get { return bool_exists; }
        }
        /// <summary>
        /// Gets instance object
        /// </summary>
        /// <param name="obj_instance"></param>
        /// <returns></returns>
        private int getinstance(out workflowinstance obj_instance)

        {
            int int_retval = 0;
            // The out value starts as null, so when the exception does not exist the method
            // returns 0 with no instance.
            obj_instance = null;
            try
            {

                if (this.ifexists == true)
                {

                    obj_instance = new workflowinstance();
                    obj_instance.db = obj_db;
                    obj_instance.loggedinuser = obj_user;
                    obj_instance.functions = obj_workfunction;
                    // Uses the instance id set by the caller, not the one stored in the model row.
                    obj_instance.instanceid = str_instanceid;
                    obj_instance.scripts = obj_scripts;
                    int_retval = obj_instance.loadinstance(false);
                    // The flag is set even when loadinstance returns a non-zero code, so Dispose
                    // still releases the instance.
                    bool_instanceinit = true;
                }

            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_retval = -1;
            }
            return int_retval;
        }
        /// <summary>
        /// InstanceID of the exception object
        /// </summary>
        /// <value></value>
        public string instanceid
        {
            set { str_instanceid = value; }
            get
            {
                string str_val = "";

                    // Returns "" until a load has found the exception. After that it returns the
                    // model value, not the value given to the setter.
                    if (this.ifexists == true)
                    {
                        str_val = obj_scriptexception.elements["instanceid"].value;
                    }


                return str_val;
            }
        }
        /// <summary>
        /// ExceptionID of the exception object
        /// </summary>
        /// <value></value>
        public string exceptionid
        {
            set { str_exceptionid = value; }
            get
            {
                string str_val = "";

                    if (this.ifexists == true)
                    {
                        str_val = obj_scriptexception.elements["exceptionid"].value;
                    }


                return str_val;
            }
        }
        /// <summary>
        /// Exception name
        /// </summary>
        /// <value></value>
        public string name
        {
            get
            {
                string str_val = "";

                    if (this.ifexists == true)
                    {
                        str_val = obj_scriptexception.elements["name"].value;
                    }


                return str_val;
            }
        }
        /// <summary>
        /// Exception description
        /// </summary>
        /// <value></value>
        public string description
        {
            get
            {
                string str_val = "";

                    if (this.ifexists == true)
                    {
                        str_val = obj_scriptexception.elements["description"].value;
                    }

                return str_val;
            }
        }
        /// <summary>
        /// Exception current versionid
        /// </summary>
        /// <value></value>
        public string curversionid
        {
            get
            {
                string str_val = "";

                    if (this.ifexists == true)
                    {
                        // The version id of the package's current definition version.
                        // escalate_participants and get_exceptionmail use it to find
                        // version-specific settings.
                        str_val = obj_scriptexception.elements["cur_versionid"].value;
                    }


                return str_val;
            }
        }
        /// <summary>
        /// Escapes a value for a quoted sql literal
        /// </summary>
        /// <param name="str_value"></param>
        /// <returns></returns>
        private static string sqlvalue(string str_value)
        {
            // Doubles single quotes and maps null to "", so O'Neil becomes O''Neil inside a quoted
            // literal.
            return str_value == null ? "" : str_value.Replace("'", "''");
        }
        /// <summary>
        /// Escalate Exception TO Participant
        /// </summary>
        /// <param name="workitem_id"></param>
        /// <returns></returns>
        private int escalate_participants(string workitem_id)
        {
            int int_retval = 0;
            DataSet dset = null;
            string str_instanceid;
            string str_sql = "";
            try
            {

                // Finds the participants configured to receive escalation for this exception in
                // the package's current definition version.
                str_sql = "select participant_id from " + obj_db.configdb + "wf_defver_escalate_performer " + obj_db.nolock + " where exception_id='" + sqlvalue(this.exceptionid) + "' and def_versionid='" + sqlvalue(this.curversionid) + "'";
                // The query is executed only when a workfunction is set. Otherwise the method
                // returns 0 without changes.
                if (obj_workfunction != null)
                {
                    int_retval = obj_db.GetDataSet(str_sql, out dset);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                    if (dset != null)
                    {
                        if (dset.Tables[0].Rows.Count > 0)
                        {
                            // Runs only when at least one escalation performer exists. All current
                            // participants of the work item are flagged deleted and set to status
                            // 0 before the escalated ones are inserted.
                            str_sql = "update " + obj_db.datadb + "wf_participant " + obj_db.rowlock + "  set deleteflag=1,participant_status=0 where workitem_id='" + sqlvalue(workitem_id) + "'";
                            int_retval = obj_db.Execute(str_sql);
                            if (int_retval != 0)
                            {
                                return int_retval;
                            }
                            // One insert per performer row. For example, two rows give two
                            // inserts, each with its own participant instance id.
                            for (int int_a = 0; int_a < dset.Tables[0].Rows.Count; int_a++)
                            {
                                // A new unique number is drawn per row from the user's kid and the
                                // database.
                                str_instanceid = glbfunctions.getuniquenumber(obj_user.user_kid, obj_db);
                                // Copies the participant's details from the definition version. A
                                // performer with no matching definition row inserts nothing.
                                str_sql = "insert into " + obj_db.datadb + "wf_participant " + obj_db.rowlock + " (workitem_id,participant_id,participant_name,participant_type,participant_description,location_id,department_id,participant_instance_id,participant_status) select '" + sqlvalue(workitem_id) + "',participant_id,participant_name,participant_type,participant_description,location_id,department_id,'" + str_instanceid + "',0 from " + obj_db.configdb + "wf_defver_participant where def_versionid='" + sqlvalue(this.curversionid) + "' and participant_id='" + sqlvalue(dset.Tables[0].Rows[int_a][0].ToString()) + "'";
                                int_retval = obj_db.Execute(str_sql);
                                if (int_retval != 0)
                                {
                                    return int_retval;
                                }

                            }


                            if (int_retval != 0)
                            {
                                return int_retval;
                            }

                            // Participants are resolved and activated only for a work item that is
                            // not queued or whose queue is activated (queueactivated equals 1).
                            if (obj_workitem.isqueue == false || obj_workitem.queueactivated == 1)
                            {
                                // Any non-zero code from resolving stops the method before
                                // activateparticipants runs.
                                int_retval = obj_workitem.resolveparticipants(2);
                                if (int_retval != 0)
                                {
                                    return int_retval;
                                }
                                int_retval = obj_workitem.activateparticipants();

                                if (int_retval != 0)
                                {
                                    return int_retval;
                                }
                            }
                        }
                        dset.Clear();
                        dset.Dispose();
                    }
                    dset = null;
                }

            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_retval = -1;
            }
            return int_retval;
        }
        /// <summary>
        /// Activate exception Mails
        /// </summary>
        /// <param name="event_id"></param>
        /// <param name="workitem_id"></param>
        /// <returns></returns>
        private int activate_mails(string event_id, string workitem_id)
        {
            int int_retval = 0;
            workflowmaillist obj_mails = null;
            System.Data.DataSet dset = null;
            try
            {

                // get_exceptionmail builds its query from this.exceptionid and this.curversionid,
                // so both must come from a loaded exception.
                int_retval = get_exceptionmail(str_instanceid, exceptionid, out dset);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                if (dset != null)
                {
                    if (dset.Tables[0].Rows.Count > 0)
                    {
                        // The mail list comes from the workflow instance, which therefore must be
                        // loaded or supplied before activate.
                        obj_mails = obj_instance.mails;

                        foreach (System.Data.DataRow drow in dset.Tables[0].Rows)
                        {
                            // Each row holds a mail id, used as the key into the instance's mail
                            // list.
                            workflowmail obj_mail = obj_mails[drow[0].ToString()];
                            // Passes the work item's current status along with the event and work
                            // item ids. A failing mail stops the loop, and later mails are not
                            // sent.
                            int_retval = obj_mail.activate(event_id, workitem_id, obj_workitem.workitem_status);
                            if (int_retval != 0)
                            {
                                return int_retval;
                            }
                            obj_mail.Dispose();
                            obj_mail = null;
                        }
                    }
                    if (obj_mails != null)
                    {
                        obj_mails.Dispose();
                    }
                    obj_mails = null;
                    dset.Clear();
                    dset.Dispose();

                }
                dset = null;

            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_retval = -1;
            }
            return int_retval;
        }
        /// <summary>
        /// Activate Exception
        /// </summary>
        /// <param name="event_id"></param>
        /// <param name="workitem_id"></param>
        /// <returns></returns>
        public int activate(string event_id, string workitem_id)
        {
            int int_retval = 0;
            try
            {
                // Does nothing and returns 0 when no exception was loaded.
                if (ifexists)
                {

                    // Escalation needs a work item with status 1. Its failure stops the mails from
                    // being sent.
                    if (obj_workitem != null && obj_workitem.workitem_status == 1)
                    {
                        int_retval = escalate_participants(workitem_id);
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }
                    }

                    int_retval = activate_mails(event_id, workitem_id);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_retval = -1;
            }
            return int_retval;
        }
        /// <summary>
        /// Exception selected columns
        /// </summary>
        /// <value></value>
        public string selectedcolumns
        {
            // The aliases are the names the property getters look up in the model row (instanceid,
            // name, description, exceptionid, cur_versionid), so renaming one means renaming the
            // other. workflowexceptionlist reuses this list for its own query.
            get { return @" instance_id as instanceid,exception_name as name,exception_desc as description,exception_id as exceptionid,wf_package.cur_versionid"; }
        }
        /// <summary>
        /// Gets Exception from DataBase
        /// </summary>
        /// <param name="str_instanceid"></param>
        /// <param name="str_exceptionid"></param>
        /// <param name="str_xml"></param>
        /// <param name="bool_exist"></param>
        /// <returns></returns>
        private int get_exception(string str_instanceid, string str_exceptionid, out string str_xml, out bool bool_exist)
        {
            int int_retval = 0;
            str_xml = "";
            bool_exist = false;
            string str_sql = "";
            try
            {

                // Starts from the instance, finds its package, then the exception defined for the
                // package's current version and the instance's process, filtered to one exception
                // id.
                str_sql = "select " + this.selectedcolumns + " from " + obj_db.datadb + "wf_instance wf_instance " + obj_db.nolock + " inner join " + obj_db.datadb + "wf_package wf_package " + obj_db.nolock + " on wf_instance.instance_id='" + sqlvalue(str_instanceid) + "' and wf_instance.package_id=wf_package.package_id  inner join " + obj_db.configdb + "wf_defver_exception wf_defver_exception " + obj_db.nolock + " on wf_package.cur_versionid=wf_defver_exception.def_versionid  and wf_instance.process_id=wf_defver_exception.process_id and wf_defver_exception.exception_id='" + sqlvalue(str_exceptionid) + "'";
                // Turns the rows into model XML under the name "exception" and reports through
                // bool_exist whether any row came back.
                int_retval = obj_db.getmodelxml(str_sql, "exception", out str_xml, out bool_exist);


            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_retval = -1;
            }
            return int_retval;
        }
        /// <summary>
        /// Gets exception Mail from database
        /// </summary>
        /// <param name="str_instanceid"></param>
        /// <param name="str_exceptionid"></param>
        /// <param name="obj_dataset"></param>
        /// <returns></returns>
        private int get_exceptionmail(string str_instanceid, string str_exceptionid, out System.Data.DataSet obj_dataset)
        {
            obj_dataset = null;
            int int_retval = 0;
            string str_sql = "";
            try
            {

                // Selects the mail ids configured for this exception in the current definition
                // version. The instance id parameter does not appear in the query.
                str_sql = "select wf_defver_exceptionmail.mail_id from " + obj_db.configdb + "wf_defver_exceptionmail wf_defver_exceptionmail " + obj_db.nolock + " where wf_defver_exceptionmail.exception_id='" + sqlvalue(this.exceptionid) + "' and wf_defver_exceptionmail.def_versionid='" + sqlvalue(this.curversionid) + "'";
                int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);
                if (int_retval != 0)
                {
                    return int_retval;
                }



            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_retval = -1;
            }
            return int_retval;
        }

        /// <summary>
        /// Release
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Release
        /// </summary>
        /// <param name="disposedStatus"></param>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // Disposes only helpers created by initialise_workfunction, initialise_scripts
                    // or getinstance. Shared objects are released by dropping the reference.
                    if (this.bool_instanceinit == true && obj_instance != null)
                    {
                        obj_instance.Dispose();
                    }
                    if (this.bool_functioninit == true && obj_workfunction != null)
                    {
                        obj_workfunction.Dispose();
                    }
                    if (this.bool_scriptinit == true && obj_scripts != null)
                    {
                        obj_scripts.Dispose();
                    }
                    obj_workitem = null;
                    obj_instance = null;
                    obj_scriptexception = null;
                    obj_scripts = null;
                    obj_workfunction = null;
                    obj_db = null;
                    obj_user = null;
                    IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Destructor
        /// </summary>
        ~workflowexception()
        {
            // The finalizer passes false, which skips every release step, so only an explicit
            // Dispose frees anything.
            Dispose(false);
        }
    }
}
