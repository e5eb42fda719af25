/*
 * Loads a workflow mail template into the script model of a workflow instance and, when triggered,
 * works out its To and Cc recipients and queues a mail event that carries the instance's form XML
 * and the template's attachments. A caller sets db and loggedinuser, calls initialise_workfunction
 * and then initialise_scripts, sets instanceid and mailid, calls loadmail, and finally calls
 * activate; each step reads state that the earlier steps left in the private fields. loadmail
 * copies the template row from the database into the script model, and check_scriptmail then finds
 * that form and the instance and sets the bool_exists flag, which gates the getters, the recipient
 * lists and activate. activate hands the recipient lists to addmailto and addmailcc, which map
 * each entry type to literal ids, role lookups or workflow parameter values, and service_createxml
 * builds the event from the results. Methods return 0 on success, -1 after logging a caught
 * exception, or a nonzero code passed up from a callee.
 */
using System;   
using System.Data;  
using Fendetec.Util;
using LantaNia;  

namespace Fendetec.Workflow.Client
{
    /// <summary>
    /// Disposes a child object only when the matching init flag shows that this object created it,
    /// either through an initialise method or, for the instance, through getinstance. Every catch
    /// block logs through obj_workfunction, so initialise_workfunction (or the functions setter)
    /// should run before any other method.
    /// </summary>
    public class workflowmail : IDisposable
    {
        /// <summary>
        /// Database handle used by every query here and copied into each child object at the moment
        /// the child is created, so setting db later does not change children that already exist.
        /// </summary>
        private karomidb obj_db = null;
        private Fendetec.Security.user obj_user = null;
        /// <summary>
        /// Mail id as stored by the mailid setter. It is used to find the mail form in the model
        /// and to query the template. The mailid getter does not return this value; it returns the
        /// id held in the loaded form.
        /// </summary>
        private string str_mailid = "";
        /// <summary>
        /// Instance id as stored by the instanceid setter. get_mail queries with it and the
        /// recipient lists receive it. The instanceid getter returns the form's value instead.
        /// </summary>
        private string str_instanceid = "";
        /// <summary>
        /// Set at the end of Dispose(true) so that the cleanup body runs at most once.
        /// </summary>
        private  bool IsDisposed;
        private workfunction obj_workfunction = null;
        private workflowscripts obj_scripts = null;
        /// <summary>
        /// Whether the mail form is present. instanceexist in check_scriptmail writes it, and so
        /// does get_mail for a short time inside loadmail. ifexists exposes it, and it guards every
        /// read of obj_scriptmail.
        /// </summary>
        private bool bool_exists = false;
        private workflowinstance obj_instance = null;
        /// <summary>
        /// The mail form found in the script model for str_mailid. It is the source of the
        /// instanceid, mailid, subject and body values, and it is null until check_scriptmail finds
        /// the form.
        /// </summary>
        private form obj_scriptmail = null;
        /// <summary>
        /// Set by initialise_workfunction, initialise_scripts and getinstance. A child that was
        /// only supplied through a setter leaves its flag false, and Dispose then leaves that child
        /// alone.
        /// </summary>
        private bool bool_functioninit = false;
        private bool bool_scriptinit = false;
        private bool bool_instanceinit = false;
        /// <summary>
        /// Does nothing; all state arrives through the property setters and the initialise methods.
        /// </summary>
        public workflowmail()
        {

        }
        public karomidb db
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
        /// Assigning here skips initialise_scripts, so bool_scriptinit keeps its earlier value and
        /// decides whether Dispose releases the object assigned here.
        /// </summary>
        public workflowscripts scripts
        {
            get
            {
                return obj_scripts;
            }
            set
            {
                obj_scripts = value;
            }
        }
        public workfunction functions
        {
            get
            {
                return obj_workfunction;
            }
            set
            {
                obj_workfunction = value;
            }
        }
        /// <summary>
        /// Returns an empty string instead of throwing when the script model has not been created
        /// yet.
        /// </summary>
        public string modelxml
        {
            get
            {
                string str_modelxml = "";
                if (obj_scripts != null)
                {
                    str_modelxml = obj_scripts.model_xml;
                }
                return str_modelxml;
            }
        }
        public workflowinstance instance
        {
            get
            {
                return obj_instance;
            }
            set
            {
                obj_instance = value;
            }
        }
        /// <summary>
        /// Creates a new workfunction bound to the current db and user. Run it after setting db and
        /// loggedinuser and before initialise_scripts, because the scripts object copies
        /// obj_workfunction when it is created.
        /// </summary>
        public int initialise_workfunction()
        {
            int retval = 0;
            try
            {
                obj_workfunction = new workfunction();
                obj_workfunction.db = obj_db;
                obj_workfunction.loggedinuser = obj_user;
                // Marks the workfunction as owned so that Dispose releases it.
                bool_functioninit = true;
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                retval = -1;
            }
            return retval;
        }
        /// <summary>
        /// Creates the script model for the given definition and definition version, wires in the
        /// current db, workfunction and user, and loads the model XML. loadmail later inserts the
        /// mail form into this model.
        /// </summary>
        public int initialise_scripts(string str_definitionid, string str_defversionid)
        {
            int retval = 0;
            try
            {
                obj_scripts = new workflowscripts(str_definitionid, str_defversionid);
                obj_scripts.db = obj_db;
                // obj_workfunction must already exist at this point, or the scripts object
                // receives null as its functions.
                obj_scripts.functions = obj_workfunction;
                obj_scripts.loggedinuser = obj_user;
                obj_scripts.loadxml("");
                bool_scriptinit = true;
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                retval = -1;
            }
            return retval;
        }
        /// <summary>
        /// Column list for the query in get_mail. The aliases instanceid, mailid, subject and body
        /// match the element names the getters read from the mail form. cur_versionid is the only
        /// column without an alias.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                return "instance_id as instanceid,mail_id as mailid,mail_subject as subject,mail_body as body,wf_package.cur_versionid";
            }
        }
        /// <summary>
        /// Looks up the mail form for str_mailid in the script model and sets bool_exists through
        /// the out argument. When the form is found it caches it in obj_scriptmail and, if no
        /// instance is set yet, loads one through getinstance. With no scripts object it returns 0
        /// and leaves bool_exists false.
        /// </summary>
        private int check_scriptmail()
        {
            int retval = 0;
            try
            {
                // Reset first, so that a missing scripts object reads as not found instead of
                // keeping a true value from an earlier call.
                bool_exists = false;
                if (obj_scripts != null)
                {
                    // A nonzero code from the lookup returns at once, before any form or instance
                    // is touched.
                    retval = obj_scripts.instanceexist("mail", "mailid", str_mailid, out bool_exists);
                    if (retval != 0)
                    {
                        return retval;
                    }
                    if (ifexists == true)
                    {
                        obj_scriptmail = obj_scripts.formbyname("mail", "mailid", str_mailid);
                        if (obj_instance == null)
                        {
                            // Passes the field itself as the out argument, so getinstance writes
                            // straight into obj_instance. getinstance only builds an instance when
                            // bool_exists is true, which this branch ensures.
                            retval = getinstance(out obj_instance);
                            if (retval != 0)
                            {
                                return retval;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                retval = -1;
            }
            return retval;
        }
        /// <summary>
        /// Makes sure the mail form is in the script model. Without overwrite it checks the model
        /// first and stops if the form is already there. Otherwise, or with overwrite, it queries
        /// the template, inserts it as a new form, and runs check_scriptmail again so that
        /// obj_scriptmail, bool_exists and the instance match the inserted form.
        /// </summary>
        public int loadmail(bool bool_overwrite)
        {
            int retval = 0;
            form obj_addform = null;
            try
            {
                string str_xml = null;
                if (bool_overwrite == false)
                {
                    // On this path a form that already exists wins and the database is not
                    // queried; pass true to force a reload from the template.
                    retval = check_scriptmail();
                    if (retval != 0)
                    {
                        return retval;
                    }
                    if (ifexists == true)
                    {
                        return retval;
                    }
                }
                // Queries with the ids stored by the setters. bool_exists here only says whether
                // the query produced a mail, and check_scriptmail below recomputes it from the
                // model.
                retval = get_mail(str_instanceid, str_mailid, out str_xml, out bool_exists);
                if (retval != 0)
                {
                    return retval;
                }
                if (bool_exists == true)
                {
                    // Inserts the template XML into the model under /model. The XPath selects the
                    // instance element whose id is 'mail' and whose mailid child equals
                    // str_mailid.
                    retval = obj_scripts.addform("/model/instance[@id='mail' and mailid[.='" + str_mailid + "']]", str_xml, "/model", false, "", out obj_addform);
                    if (retval != 0)
                    {
                        return retval;
                    }
                    // The code from this second check becomes the method's result, since no later
                    // step changes retval.
                    retval = check_scriptmail();
                    if(obj_addform != null)
                    {
                        // Disposed and then set to null, so the finally block, which also runs
                        // after early returns and exceptions, does not dispose it a second time.
                        obj_addform.Dispose();
                    }
                    obj_addform = null;
                }
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                retval = -1;
            }
            finally
            {
                // Covers the early return after a failed addform and any exception thrown between
                // addform and the dispose above.
                if (obj_addform != null)
                {
                    obj_addform.Dispose();
                }
                obj_addform = null;
            }
            return retval;
        }
        /// <summary>
        /// True only after a check found the mail. While it is false, the string getters return ""
        /// and the list getters return null.
        /// </summary>
        public bool ifexists
        {
            get
            {
                return bool_exists;
            }
        }
        /// <summary>
        /// Builds and loads a workflowinstance for the id stored in the mail form (the instanceid
        /// getter, not str_instanceid) and shares this object's db, user, functions and scripts
        /// with it. Returns 0 and a null instance when the mail does not exist.
        /// </summary>
        private int getinstance(out workflowinstance obj_instance)
        {
            // This out parameter hides the field of the same name. check_scriptmail passes the
            // field, so the assignments below reach the field through the reference.
            obj_instance = null;
            int retval = 0;
            try
            {
                if (ifexists == true)
                {
                    obj_instance = new workflowinstance();
                    obj_instance.db = obj_db;
                    obj_instance.loggedinuser = obj_user;
                    obj_instance.functions = obj_workfunction;
                    obj_instance.instanceid = instanceid;
                    obj_instance.scripts = obj_scripts;
                    retval = obj_instance.loadinstance(false);
                    // The flag is set before the return code is checked, so Dispose releases the
                    // instance even when loadinstance reported a failure.
                    bool_instanceinit = true;
                    if (retval != 0)
                    {
                        return retval;
                    }
                }
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                retval = -1;
            }
            return retval;
        }
        /// <summary>
        /// The getter reads the instanceid element of the loaded mail form, or returns "" when
        /// there is none. The setter only stores the id that loadmail queries with, so reading
        /// right after setting returns "" until loadmail succeeds.
        /// </summary>
        public string instanceid
        {
            get
            {
                string str_retval = "";
                if (ifexists == true)
                {
                    str_retval = obj_scriptmail.elements["instanceid"].value;
                }
                return str_retval;
            }
            set
            {
                str_instanceid = value;
            }
        }
        /// <summary>
        /// Same split as instanceid: the setter feeds the lookup and the template query, and the
        /// getter reads the form. getattachmentxml queries attachments with the getter's value.
        /// </summary>
        public string mailid
        {
            get
            {
                string str_retval = "";
                if (ifexists == true)
                {
                    str_retval = obj_scriptmail.elements["mailid"].value;
                }
                return str_retval;
            }
            set
            {
                str_mailid = value;
            }
        }
        /// <summary>
        /// Read from the mail form. service_createxml uses it twice, XML-encoded in the subject
        /// element and raw in the event description.
        /// </summary>
        public string subject
        {
            get
            {
                string str_retval = "";
                if (ifexists == true)
                {
                    str_retval = obj_scriptmail.elements["subject"].value;
                }
                return str_retval;
            }
        }
        /// <summary>
        /// Read from the mail form and XML-encoded when service_createxml places it in the event
        /// body.
        /// </summary>
        public string body
        {
            get
            {
                string str_retval = "";
                if (ifexists == true)
                {
                    str_retval = obj_scriptmail.elements["body"].value;
                }
                return str_retval;
            }
        }
        /// <summary>
        /// Builds and loads a new to-list on every read, so each access queries again and returns a
        /// separate object; service_createxml disposes the one it reads. The list receives this
        /// mail object and the ids stored by the setters, and the getter returns null when the mail
        /// does not exist.
        /// </summary>
        public workflowmailtolist mailtos
        {
            get
            {
                workflowmailtolist obj_retval = null;
                if (ifexists == true)
                {
                    obj_retval = new workflowmailtolist();
                    obj_retval.db = obj_db;
                    obj_retval.loggedinuser = obj_user;
                    obj_retval.functions = obj_workfunction;
                    obj_retval.scripts = obj_scripts;
                    obj_retval.mail = this;
                    obj_retval.instanceid = str_instanceid;
                    obj_retval.mailid = str_mailid;
                    obj_retval.load_bymail(false);
                }
                return obj_retval;
            }
        }
        /// <summary>
        /// Works like mailtos but for the cc list: a new list is built and loaded on every read,
        /// and null is returned when the mail does not exist.
        /// </summary>
        public workflowmailcclist mailcc
        {
            get
            {
                workflowmailcclist obj_retval = null;
                if (ifexists == true)
                {
                    obj_retval = new workflowmailcclist();
                    obj_retval.db = obj_db;
                    obj_retval.loggedinuser = obj_user;
                    obj_retval.functions = obj_workfunction;
                    obj_retval.scripts = obj_scripts;
                    obj_retval.mail = this;
                    obj_retval.instanceid = str_instanceid;
                    obj_retval.mailid = str_mailid;
                    obj_retval.load_bymail(false);
                }
                return obj_retval;
            }
        }
        /// <summary>
        /// Appends the value or values of a named parameter of the current instance to a
        /// comma-separated list. For a multiple parameter it walks each item of the form named by
        /// formname; under each item, every sub-item of the mul_repeatid element adds its
        /// mul_elementid value if that value is not empty. A single parameter adds param_value. For
        /// example, str_tos "a" with the values "b" and "c" becomes "a,b,c".
        /// </summary>
        private int resolveparameter(ref string str_tos, string str_parameter)
        {
            int retval = 0;
            string str_elementid = null;
            string str_repeatid = null;
            form obj_repeatform = null;
            elementitems obj_resitems = null;
            field obj_field = null;
            int int_self = 0;
            int int_num = 0;
            string str_countquery = null;
            workflowparameter obj_workflowparameter = null;
            try
            {
                // Reads from obj_instance, so the instance must already have been loaded by
                // check_scriptmail.
                obj_workflowparameter = obj_instance.parameters(str_parameter);
                str_countquery = obj_workflowparameter.formname;
                if (obj_workflowparameter.ismultiple == 1)
                {
                    str_repeatid = obj_workflowparameter.mul_repeatid;
                    str_elementid = obj_workflowparameter.mul_elementid;
                    // Looked up by form name alone, with the key and value arguments left empty,
                    // unlike the participant lookups that filter by workitemid.
                    obj_repeatform = obj_scripts.formsbyname(str_countquery, "", "", "");
                    if (obj_repeatform != null)
                    {
                        int_self = obj_repeatform.items.Count;
                        if (int_self > 0)
                        {
                            for (int int_item = 0; int_item < int_self; int_item++)
                            {
                                obj_resitems = obj_repeatform.items[int_item].elements[str_repeatid].items;
                                int_num = obj_resitems.Count;
                                if (int_num > 0)
                                {
                                    for (int int_resitem = 0; int_resitem < int_num; int_resitem++)
                                    {
                                        obj_field = obj_resitems[int_resitem].elements[str_elementid];
                                        // Empty values are skipped, so no empty entry appears
                                        // between two commas.
                                        if (obj_field.value != "")
                                        {
                                            // A comma is added only when something is already in
                                            // the list, so the list never starts with a separator.
                                            if (str_tos != "")
                                            {
                                                str_tos = str_tos + ",";
                                            }
                                            str_tos = str_tos + obj_field.value;
                                        }
                                        obj_field = null;
                                    }
                                }
                                obj_resitems = null;
                            }
                        }
                    }
                    obj_repeatform = null;
                }
                else
                {
                    // Unlike the multiple branch, this branch adds param_value even when it is
                    // empty.
                    if (str_tos != "")
                    {
                        str_tos = str_tos + ",";
                    }
                    str_tos = str_tos + obj_workflowparameter.param_value;
                }
                obj_workflowparameter = null;
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                retval = -1;
            }
            return retval;
        }
        /// <summary>
        /// Fetches the role-condition rows of the logged-in user through obj_user.role_parameter.
        /// The dataset comes back through the out argument and may be null, in which case
        /// role_parameter skips its column work.
        /// </summary>
        private int getusermodules(out DataSet obj_dsrolecond)
        {
            obj_dsrolecond = null;
            int retval = 0;
            try
            {
                Fendetec.Security.user obj_moduleuser = new Fendetec.Security.user();
                obj_moduleuser.db = obj_db;
                retval = obj_user.role_parameter( out obj_dsrolecond);
                obj_moduleuser.Dispose();
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                retval = -1;
            }
            return retval;
        }        
        //gets the literal for role
        private int role_parameter(out DataSet obj_dsrolecond, form obj_scriptmail)
        {
            int retval = 0;
            obj_dsrolecond = null;
            try
            {
                if (ifexists == true)
                {
                    retval=getusermodules(out obj_dsrolecond);
                    if (obj_dsrolecond != null)
                    {
                        DataColumn obj_colvalue = new DataColumn();
                        string str_colvalue = "Param_valuedisplay";
                        obj_colvalue.ColumnName = str_colvalue;
                        // The columns are added before the row loop so that every row can be
                        // filled. If table 0 already had either name, Add would throw and the
                        // method would return -1.
                        obj_dsrolecond.Tables[0].Columns.Add(obj_colvalue);
                        obj_colvalue.Dispose();
                        obj_colvalue = null;
                        obj_colvalue = new DataColumn();
                        str_colvalue = "Param_iddisplay";
                        obj_colvalue.ColumnName = str_colvalue;
                        obj_dsrolecond.Tables[0].Columns.Add(obj_colvalue);
                        obj_colvalue.Dispose();
                        obj_colvalue = null;
                        if (obj_dsrolecond.Tables[0].Rows.Count > 0)
                        {
                            for (int int_ind = 0; int_ind < obj_dsrolecond.Tables[0].Rows.Count; int_ind++)
                            {
                                string str_varcode = (obj_dsrolecond.Tables[0].Rows[int_ind][6].ToString());
                                string str_col_column = (obj_dsrolecond.Tables[0].Rows[int_ind][2].ToString());
                                string str_col_column1 = (obj_dsrolecond.Tables[0].Rows[int_ind][3].ToString());
                                // obj_scriptmail here is the parameter, the recipient's form
                                // passed in by addmailto or addmailcc, and not the field of the
                                // same name.
                                string str_colvalue1 = obj_scriptmail.elements[str_col_column].value;
                                string str_colvalue2 = obj_scriptmail.elements[str_col_column1].value;
                                obj_dsrolecond.Tables[0].Rows[int_ind]["Param_iddisplay"] = str_colvalue2;
                                obj_dsrolecond.Tables[0].Rows[int_ind]["Param_valuedisplay"] = str_colvalue1;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                retval = -1;
            }
            return retval;
        }
    //adds a the mailto list
        private int addmailto(workflowmailtolist obj_mailsto, string workitem_id, int activity_status, out string str_tos)
        {
            int retval = 0;
            str_tos = "";
            int int_self = 0;
            int int_num = 0;
            string str_elementid = null;
            form obj_scriptparticipant = null;
            workflowparameter obj_workflowparameter = null;
            DataSet obj_ds = null;
            DataSet obj_dsrolecond = null;
            DataSet obj_dsuser = null;
            string str_columns = "";
            try
            {
                str_tos = "";
                foreach (workflowmailto obj_mailto in obj_mailsto)
                {
                    // Each entry is loaded before its type and ids are read.
                    obj_mailto.loadmailto_instance();
                    int_self = obj_mailto.mailto_type;
                    if (int_self == 5 || int_self == 7)
                    {
                        if (str_tos != "")
                        {
                            str_tos = str_tos + ",";
                        }
                        str_tos = str_tos + obj_mailto.userrole_id;
                    }
                    else if (int_self == 3)
                    {
                        // With role id "0", the resolver receives the names of this work item's
                        // wf_participant rows with participant_type 5. Otherwise it receives the
                        // user's role conditions, filled in from this recipient's form.
                        if (obj_mailto.userrole_id == "0")
                        {
                            // workitem_id goes through sqlvalue so that a quote in it cannot end
                            // the string literal.
                            str_columns = "select participant_name from " + obj_db.datadb + "wf_participant wf_participant " + obj_db.nolock + " where workitem_id='" + sqlvalue(workitem_id) + "' and participant_type=5";
                            retval = obj_db.GetDataSet(str_columns, out obj_dsuser);
                            if (retval != 0)
                            {
                                return retval;
                            }
                        }
                        else
                        {
                            retval = role_parameter(out obj_dsrolecond, obj_mailto.scriptmailto);
                            if (retval != 0)
                            {
                                return retval;
                            }
                        }
                        // obj_dsuser is never reset inside the loop, so a dataset fetched for an
                        // earlier "0" entry is also passed for later entries. obj_dsrolecond, by
                        // contrast, is disposed and set to null after each type 3 entry.
                        retval = obj_workfunction.participant_resolverole(int_self, obj_mailto.userrole_id, obj_mailto.location, obj_mailto.department, obj_dsrolecond, false, obj_dsuser, out obj_ds);
                        if (retval != 0)
                        {
                            return retval;
                        }
                        if (obj_dsrolecond != null)
                        {
                            obj_dsrolecond.Dispose();
                        }
                        obj_dsrolecond = null;
                        //resolve role here
                        if ((obj_ds != null) && (obj_ds.Tables[0].Rows.Count > 0))
                        {
                            // Only the first column of each resolved row is added to the list.
                            for (int int_cnt = 0; int_cnt < obj_ds.Tables[0].Rows.Count; int_cnt++)
                            {
                                if (str_tos != "")
                                {
                                    str_tos = str_tos + ",";
                                }
                                str_tos = str_tos + obj_ds.Tables[0].Rows[int_cnt][0].ToString();

                            }
                        }
                    }
                    else if (int_self == 4)
                    {
                        // Type 4 passes empty location and department together with whatever
                        // obj_dsrolecond and obj_dsuser hold at this point.
                        retval = obj_workfunction.participant_resolverole(4, obj_mailto.userrole_id, "", "", obj_dsrolecond, false, obj_dsuser, out obj_ds);
                        if (retval != 0)
                        {
                            return retval;
                        }
                        if ((obj_ds != null) && (obj_ds.Tables[0].Rows.Count > 0))
                        {
                            for (int int_cnt = 0; int_cnt < obj_ds.Tables[0].Rows.Count; int_cnt++)
                            {
                                if (str_tos != "")
                                {
                                    str_tos = str_tos + ",";
                                }
                                str_tos = str_tos + obj_ds.Tables[0].Rows[int_cnt][0].ToString();

                            }
                        }
                    }
                    else if(int_self==2)
                    {
                        // Here userrole_id holds the name of an instance parameter, not a user or
                        // role id.
                        obj_workflowparameter = obj_instance.parameters(obj_mailto.userrole_id);
                        // A parameter kept on the participant form is expanded once per
                        // participant of this work item. Any other parameter goes straight to
                        // resolveparameter.
                        if (obj_workflowparameter.formname == "participant")
                        {
                            obj_ds = null;
                            str_elementid = obj_workflowparameter.elementid;
                            obj_scriptparticipant = obj_scripts.formsbyname("participant", "workitemid", workitem_id, "");
                            if (obj_scriptparticipant != null)
                            {
                                int_num = obj_scriptparticipant.items.Count;
                                if (int_num > 0)
                                {
                                    for (int int_resitem = 0; int_resitem < int_num;int_resitem++ )
                                    {
                                        // Reset for each participant. Types 5 and the parameter
                                        // branch do not assign obj_ds, so without this reset the
                                        // rows of an earlier participant would be added again
                                        // below.
                                        obj_ds = null;
                                        string str_userid = obj_scriptparticipant.items[int_resitem].elements["userid"].value;
                                        // A type value that is not numeric throws, and the method
                                        // logs it and returns -1. A null value converts to 0 and
                                        // falls through to the parameter branch.
                                        int int_type = System.Convert.ToInt32(obj_scriptparticipant.items[int_resitem].elements["type"].value);
                                        if (int_type == 3)
                                        {
                                            retval = obj_workfunction.participant_resolverole(3, str_userid, obj_scriptparticipant.items[int_resitem].elements["participantlocation"].value, obj_scriptparticipant.items[int_resitem].elements["participantdepartment"].value, null, false, null, out obj_ds);
                                            if (retval != 0)
                                            {
                                                return retval;
                                            }
                                        }
                                        else if (int_type == 4)
                                        {
                                            retval = obj_workfunction.participant_resolverole(4, str_userid, "", "", null, false, null, out obj_ds);
                                            if (retval != 0)
                                            {
                                                return retval;
                                            }
                                        }
                                        else if (int_type == 5)
                                        {
                                            if (str_tos != "")
                                            {
                                                str_tos = str_tos + ",";
                                            }
                                            // Type 5 adds the participant's own element value
                                            // directly, with no lookup.
                                            str_tos = str_tos + obj_scriptparticipant.items[int_resitem].elements[str_elementid].value;
                                        }
                                        else
                                        {
                                            // For the remaining types the element value is taken
                                            // as the name of another parameter and expanded by
                                            // resolveparameter.
                                            string str_parameter = "";
                                            str_parameter = obj_scriptparticipant.items[int_resitem].elements[str_elementid].value;
                                            retval = resolveparameter(ref str_tos, str_parameter);
                                            if(retval!=0)
                                            {
                                                return retval;
                                            }
                                        }
                                        //resolve role here
                                        if ((obj_ds != null) && (obj_ds.Tables[0].Rows.Count > 0))
                                        {
                                            for (int int_cnt = 0; int_cnt < obj_ds.Tables[0].Rows.Count; int_cnt++)
                                            {
                                                if (str_tos != "")
                                                {
                                                    str_tos = str_tos + ",";
                                                }
                                                str_tos = str_tos + obj_ds.Tables[0].Rows[int_cnt][0].ToString();

                                            }
                                        }
                                    }
                                }
                            }
                            obj_scriptparticipant = null;
                        }
                        else
                        {
                            retval = resolveparameter(ref str_tos, obj_mailto.userrole_id);
                            if (retval != 0)
                            {
                                return retval;
                            }
                        }
                        obj_workflowparameter = null;
                        obj_dsrolecond = null;
                    }
                }
                // Final check: a one-character result is cleared and rejected with -1; for
                // example, a single type 5 entry with id "7" fails here. An empty result returns
                // 0.
                if (str_tos != "")
                {
                    if (str_tos.Length > 1)
                    {
                        retval = 0;
                    }
                    else
                    {
                        str_tos = "";
                        retval = -1;
                    }
                }
                // Releases the datasets still held when the loop ends. The early returns inside
                // the loop leave before reaching this point.
                if (obj_ds != null)
                {
                    obj_ds.Clear();
                    obj_ds.Dispose();
                }
                obj_ds = null;
                if (obj_dsuser != null)
                {
                    obj_dsuser.Clear();
                    obj_dsuser.Dispose();
                }
                obj_dsuser = null;
                if (obj_dsrolecond != null)
                {
                    obj_dsrolecond.Clear();
                    obj_dsrolecond.Dispose();
                }
                obj_dsrolecond = null;
                obj_scriptparticipant = null;
                obj_workflowparameter = null;
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                retval = -1;
            }
            return retval;
        }
        //adds a the mailcc list
        private int addmailcc(workflowmailcclist obj_mailscc, string workitem_id, int activity_status, out string str_cc)
        {
            int retval = 0;
            str_cc = "";
            int int_self = 0;
            int int_num = 0;
            string str_elementid = null;
            form obj_scriptparticipant = null;
            workflowparameter obj_workflowparameter = null;
            DataSet obj_ds = null;
            DataSet obj_dsrolecond = null;
            DataSet obj_dsuser = null;
            string str_columns = "";
            try
            {
                str_cc = "";
                foreach (workflowmailcc obj_mailcc in obj_mailscc)
                {
                    obj_mailcc.loadmailcc_instance();
                    int_self = obj_mailcc.mailcc_type;
                    if (int_self == 5 || int_self == 7)
                    {
                        if (str_cc != "")
                        {
                            str_cc = str_cc + ",";
                        }
                        str_cc = str_cc + obj_mailcc.userrole_id;
                    }
                    else if (int_self == 3)
                    {
                        // As in the to-list, a role id of "0" draws the names of the work item's
                        // type 5 participants instead of the user's role conditions.
                        if (obj_mailcc.userrole_id == "0")
                        {
                            str_columns = "select participant_name from " + obj_db.datadb + "wf_participant wf_participant " + obj_db.nolock + " where workitem_id='" + sqlvalue(workitem_id) + "' and participant_type=5";
                            retval = obj_db.GetDataSet(str_columns, out obj_dsuser);
                            if (retval != 0)
                            {
                                return retval;
                            }
                        }
                        else
                        {
                            retval = role_parameter(out obj_dsrolecond, obj_mailcc.scriptmail);
                            if (retval != 0)
                            {
                                return retval;
                            }
                        }
                        // obj_dsuser keeps any dataset fetched for an earlier cc entry, just as in
                        // addmailto.
                        retval = obj_workfunction.participant_resolverole(int_self, obj_mailcc.userrole_id, obj_mailcc.location, obj_mailcc.department, obj_dsrolecond, false, obj_dsuser, out obj_ds);
                        if (retval != 0)
                        {
                            return retval;
                        }
                        if (obj_dsrolecond != null)
                        {
                            obj_dsrolecond.Dispose();
                        }
                        obj_dsrolecond = null;
                        //resolve role here
                        if ((obj_ds != null) && (obj_ds.Tables[0].Rows.Count > 0))
                        {
                            for (int int_cnt = 0; int_cnt < obj_ds.Tables[0].Rows.Count; int_cnt++)
                            {
                                if (str_cc != "")
                                {
                                    str_cc = str_cc + ",";
                                }
                                str_cc = str_cc + obj_ds.Tables[0].Rows[int_cnt][0].ToString();

                            }
                        }
                    }
                    else if (int_self == 4)
                    {
                        retval = obj_workfunction.participant_resolverole(4, obj_mailcc.userrole_id, "", "", obj_dsrolecond, false, obj_dsuser, out obj_ds);
                        if (retval != 0)
                        {
                            return retval;
                        }
                        if ((obj_ds != null) && (obj_ds.Tables[0].Rows.Count > 0))
                        {
                            for (int int_cnt = 0; int_cnt < obj_ds.Tables[0].Rows.Count; int_cnt++)
                            {
                                if (str_cc != "")
                                {
                                    str_cc = str_cc + ",";
                                }
                                str_cc = str_cc + obj_ds.Tables[0].Rows[int_cnt][0].ToString();

                            }
                        }
                    }
                    else if(int_self==2)
                    {
                        obj_workflowparameter = obj_instance.parameters(obj_mailcc.userrole_id);
                        if (obj_workflowparameter.formname == "participant")
                        {
                            obj_ds = null;
                            str_elementid = obj_workflowparameter.elementid;
                            obj_scriptparticipant = obj_scripts.formsbyname("participant", "workitemid", workitem_id, "");
                            if (obj_scriptparticipant != null)
                            {
                                int_num = obj_scriptparticipant.items.Count;
                                if (int_num > 0)
                                {
                                    for (int int_resitem = 0; int_resitem < int_num; int_resitem++)
                                    {
                                        // Reset for each participant so that role rows from the
                                        // previous participant are not added twice.
                                        obj_ds = null;
                                        string str_userid = obj_scriptparticipant.items[int_resitem].elements["userid"].value;
                                        // Non-numeric type text throws and yields -1; null
                                        // converts to 0 and takes the parameter branch.
                                        int int_type = System.Convert.ToInt32(obj_scriptparticipant.items[int_resitem].elements["type"].value);
                                        if (int_type == 3)
                                        {
                                            retval = obj_workfunction.participant_resolverole(3, str_userid, obj_scriptparticipant.items[int_resitem].elements["participantlocation"].value, obj_scriptparticipant.items[int_resitem].elements["participantdepartment"].value, null, false, null, out obj_ds);
                                            if (retval != 0)
                                            {
                                                return retval;
                                            }
                                        }
                                        else if (int_type == 4)
                                        {
                                            retval = obj_workfunction.participant_resolverole(4, str_userid, "", "", null, false, null, out obj_ds);
                                            if (retval != 0)
                                            {
                                                return retval;
                                            }
                                        }
                                        else if (int_type == 5)
                                        {
                                            if (str_cc != "")
                                            {
                                                str_cc = str_cc + ",";
                                            }
                                            str_cc = str_cc + obj_scriptparticipant.items[int_resitem].elements[str_elementid].value;
                                        }
                                        else
                                        {
                                            string str_parameter = "";
                                            str_parameter = obj_scriptparticipant.items[int_resitem].elements[str_elementid].value;
                                            retval = resolveparameter(ref str_cc, str_parameter);
                                            if (retval != 0)
                                            {
                                                return retval;
                                            }
                                        }
                                        //resolve role here
                                        if ((obj_ds != null) && (obj_ds.Tables[0].Rows.Count > 0))
                                        {
                                            for (int int_cnt = 0; int_cnt < obj_ds.Tables[0].Rows.Count; int_cnt++)
                                            {
                                                if (str_cc != "")
                                                {
                                                    str_cc = str_cc + ",";
                                                }
                                                str_cc = str_cc + obj_ds.Tables[0].Rows[int_cnt][0].ToString();

                                            }
                                        }
                                    }
                                }
                            }
                            obj_scriptparticipant = null;
                        }
                        else
                        {
                            retval = resolveparameter(ref str_cc, obj_mailcc.userrole_id);
                            if (retval != 0)
                            {
                                return retval;
                            }
                        }
                        obj_workflowparameter = null;
                        obj_dsrolecond = null;
                    }
                }
                // The same one-character rejection as the to-list: a single character clears
                // str_cc and returns -1, and an empty list returns 0.
                if (str_cc != "")
                {
                    if (str_cc.Length > 1)
                    {
                        retval = 0;
                    }
                    else
                    {
                        str_cc = "";
                        retval = -1;
                    }
                }
                if (obj_ds != null)
                {
                    obj_ds.Clear();
                    obj_ds.Dispose();
                }
                obj_ds = null;
                if (obj_dsuser != null)
                {
                    obj_dsuser.Clear();
                    obj_dsuser.Dispose();
                }
                obj_dsuser = null;
                if (obj_dsrolecond != null)
                {
                    obj_dsrolecond.Clear();
                    obj_dsrolecond.Dispose();
                }
                obj_dsrolecond = null;
                obj_scriptparticipant = null;
                obj_workflowparameter = null;
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                retval = -1;
            }
            return retval;
        }
        /// <summary>
        /// Joins the model fragments sent with the event in this order: every form of the instance,
        /// then the workflow, instance and this work item's forms, then each participant item of
        /// the work item. With no instance forms it returns an empty string and 0 without reading
        /// the script model.
        /// </summary>
        private int getinstancexml(string workitem_id, workflowformlist obj_forms, out string str_formxml)
        {
            int retval = 0;
            form obj_scriptparticipant = null;
            int int_participants = 0;
            int int_pnum = 0;
            str_formxml = "";
            try
            {
                if (obj_forms.items.Count > 0)
                {
                    foreach (workflowform obj_workflowform in obj_forms)
                    {
                        str_formxml = str_formxml + obj_workflowform.form_xml;
                    }
                    // Each formbyname result's xml is read directly, so the workflow, instance and
                    // work item forms must exist in the model.
                    str_formxml = str_formxml + obj_scripts.formbyname("workflow", "", "").xml;
                    str_formxml = str_formxml + obj_scripts.formbyname("instance", "", "").xml;
                    str_formxml = str_formxml + obj_scripts.formbyname("workitem", "workitemid", workitem_id).xml;
                    // Only the participants of this work item are included, selected by
                    // workitemid.
                    obj_scriptparticipant = obj_scripts.formsbyname("participant", "workitemid", workitem_id, "");
                    if (obj_scriptparticipant != null)
                    {
                        int_participants = obj_scriptparticipant.items.Count;
                        if (int_participants > 0)
                        {
                            for (int_pnum = 0; int_pnum < int_participants; int_pnum++)
                            {
                                str_formxml = str_formxml + obj_scriptparticipant.items[int_pnum].xml;
                            }
                        }
                    }
                    obj_scriptparticipant = null;
                }
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                retval = -1;
            }
            return retval;
        }
        /// <summary>
        /// Builds one empty attachment element for each wf_definition_attachment row of this mail,
        /// with object id and object type as XML-encoded attributes. For example, rows (A, B) and
        /// (C, D) give two elements in row order; no rows give an empty string.
        /// </summary>
        private int getattachmentxml(out string str_attachxml)
        {
            int retval = 0;
            string str_attachments = "";
            DataSet obj_dsattachment = null;
            str_attachxml = "";
            try
            {
                // Queries with the mailid getter, which is "" when the mail does not exist, and
                // reads from the configdb prefix rather than datadb.
                str_attachments = "select object_id,object_type from " + obj_db.configdb + "wf_definition_attachment wf_definition_attachment " + obj_db.nolock + " where mail_id='" + sqlvalue(mailid) + "'";
                retval = obj_db.GetDataSet(str_attachments, out obj_dsattachment);
                if (retval != 0)
                {
                    return retval;
                }
                if (obj_dsattachment != null)
                {
                    if (obj_dsattachment.Tables[0].Rows.Count > 0)
                    {
                        for (int int_ind = 0; int_ind < obj_dsattachment.Tables[0].Rows.Count; int_ind++)
                        {
                            str_attachxml = str_attachxml + "<attachment objectid=\"" + glbfunctions.encodexml(obj_dsattachment.Tables[0].Rows[int_ind][0].ToString()) + "\" objecttype=\"" + glbfunctions.encodexml(obj_dsattachment.Tables[0].Rows[int_ind][1].ToString()) + "\" />";
                        }
                    }
                    // The dataset is cleared and disposed only when it came back non-null; the
                    // reference is set to null either way.
                    obj_dsattachment.Clear();
                    obj_dsattachment.Dispose();
                }
                obj_dsattachment = null;
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                retval = -1;
            }
            return retval;
        }
        /// <summary>
        /// Assembles and queues the mail event. Nothing is queued unless the to-list has at least
        /// one entry; the cc list may be empty. The steps run attachments, to, cc, forms, then the
        /// event XML, and the first nonzero code from addmailto, addmailcc or getinstancexml ends
        /// the method before the event is queued.
        /// </summary>
        private int service_createxml(string event_id, string workitem_id, int activity_status)
        {
            int retval = 0;
            string str_tos = "";
            string str_cc = "";
            string str_attachxml = "";
            string str_formsxml = "";
            workflowmailtolist obj_mailsto = null;
            workflowmailcclist obj_mailscc = null;
            try
            {
                string str_eventxml = null;
                // Each property read loads a fresh list. activate calls this method only when the
                // mail exists, so both lists are non-null here.
                obj_mailsto = this.mailtos;
                obj_mailscc = this.mailcc;
                if (obj_mailsto.Count > 0)
                {
                    str_attachxml = "";
                    // str_attachxml stays empty when the mail has no attachment rows.
                    getattachmentxml(out str_attachxml);
                    retval = addmailto(obj_mailsto, workitem_id, activity_status, out str_tos);
                    if (retval != 0)
                    {
                        return retval;
                    }
                    retval = addmailcc(obj_mailscc, workitem_id, activity_status, out str_cc);
                    if (retval != 0)
                    {
                        return retval;
                    }
                    // Reads the forms of obj_instance, which check_scriptmail loaded.
                    retval = getinstancexml(workitem_id, obj_instance.forms, out str_formsxml);
                    if (retval != 0)
                    {
                        return retval;
                    }
                    // The source element carries the work item id and its model XML. The
                    // concatenated form XML goes in as markup, while the text fields below are
                    // XML-encoded.
                    str_eventxml = "<Event><source><objectid>" + workitem_id + "</objectid><objecttype>9091</objecttype><actionid></actionid>";
                    str_eventxml = str_eventxml + "<model>" + str_formsxml + "</model></source>";
                    str_eventxml = str_eventxml + "<destination><objectid></objectid><objecttype>2205</objecttype><actionid></actionid>";
                    str_eventxml = str_eventxml + "<Mail>";
                    // The sender comes from the server configuration and is inserted without
                    // encoding.
                    str_eventxml = str_eventxml + "<from>" + obj_db.serverconfig.mailsendor + "</from>";
                    str_eventxml = str_eventxml + "<subject>" + glbfunctions.encodexml(subject) + "</subject>";
                    str_eventxml = str_eventxml + "<body>" + glbfunctions.encodexml(body) + "</body>";
                    // The comma-joined recipient strings are encoded as whole strings, so the
                    // commas remain the separators.
                    str_eventxml = str_eventxml + "<to>" + glbfunctions.encodexml(str_tos) + "</to>";
                    str_eventxml = str_eventxml + "<cc>" + glbfunctions.encodexml(str_cc) + "</cc>";
                    str_eventxml = str_eventxml + "<bcc></bcc>";
                    str_eventxml = str_eventxml + "<attachments>" + str_attachxml + "</attachments>";
                    str_eventxml = str_eventxml + "</Mail>";
                    str_eventxml = str_eventxml + "</destination>";
                    str_eventxml = str_eventxml + "</Event>";
                    // Queued under the current user's key with the work item id and the same type
                    // code used in the source element; the description embeds the subject without
                    // encoding.
                    retval = obj_workfunction.messaging_addevent("9E0205", obj_user.user_kid, workitem_id, "9091", "Email Template " + this.subject + " invoked ", str_eventxml, 1);
                    if (retval != 0)
                    {
                        return retval;
                    }
                }
                // Disposes the to-list read above, but only on the path without an early return.
                if(obj_mailsto!=null)
                {
                    obj_mailsto.Dispose();
                }
                obj_mailsto = null;
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                retval = -1;
            }
            return retval;
        }
        /// <summary>
        /// Entry point once loadmail has run. It does nothing and returns 0 when the mail was not
        /// found; otherwise it builds and queues the event for the given work item. activity_status
        /// is passed down to addmailto and addmailcc.
        /// </summary>
        public int activate(string event_id, string workitem_id, int activity_status)
        {
            int retval = 0;
            try
            {
                if (ifexists == true)
                {
                    retval = service_createxml(event_id, workitem_id, activity_status);
                    if (retval != 0)
                    {
                        return retval;
                    }
                }
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                retval = -1;
            }
            return retval;
        }
        /// <summary>
        /// Fetches the template for an instance. It joins the instance to its package to get the
        /// current definition version, then picks the wf_defver_mail row with that version, the
        /// instance's process and the mail id. getmodelxml turns the result into 'mail' XML and
        /// sets bool_exist; loadmail passes the bool_exists field here.
        /// </summary>
        private int get_mail(string str_instanceid, string str_mailid, out string str_xml, out bool bool_exist)
        {
            int retval = 0;
            string str_query = "";
            str_xml = "";
            bool_exist = false;
            try
            {
                // Both ids go through sqlvalue. The instance and package tables use the datadb
                // prefix, while the mail definition table uses configdb.
                str_query = "select " + selectedcolumns + " from " + obj_db.datadb + "wf_instance wf_instance " + obj_db.nolock + " inner join " + obj_db.datadb + "wf_package wf_package " + obj_db.nolock + " on wf_instance.instance_id='" + sqlvalue(str_instanceid) + "' and wf_instance.package_id=wf_package.package_id  inner join " + obj_db.configdb + "wf_defver_mail wf_defver_mail " + obj_db.nolock + " on wf_package.cur_versionid=wf_defver_mail.def_versionid  and wf_instance.process_id=wf_defver_mail.process_id and wf_defver_mail.mail_id='" + sqlvalue(str_mailid) + "'";
                retval = obj_db.getmodelxml(str_query, "mail", out str_xml, out bool_exist);
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                retval = -1;
            }
            return retval;
        }
        /// <summary>
        /// Doubles each single quote so a value can sit inside a SQL string literal; for example,
        /// it's becomes it''s. Null becomes an empty string.
        /// </summary>
        private static string sqlvalue(string str_value)
        {
            if (str_value == null)
            {
                return "";
            }
            return str_value.Replace("'", "''");
        }
        #region "destructor"

        /// <summary>
        /// Runs the cleanup and suppresses the finalizer, since nothing is left for it to do.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);

        }
        /// <summary>
        /// Releases the instance, workfunction and scripts that this object created, in that order,
        /// then clears all references. IsDisposed makes the body run once. Dispose(false) does
        /// nothing, not even set IsDisposed, because all the work sits under disposedStatus.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    if ((bool_instanceinit == true) && (obj_instance != null))
                    {
                        obj_instance.Dispose();
                    }
                    if ((bool_functioninit == true) && (obj_workfunction != null))
                    {
                        obj_workfunction.Dispose();
                    }
                    if ((bool_scriptinit == true) && (obj_scripts != null))
                    {
                        obj_scripts.Dispose();
                    }
                    obj_scriptmail = null;
                    obj_instance = null;
                    obj_scripts = null;
                    obj_workfunction = null;
                    obj_db = null;
                    obj_user = null;
                    IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Reaches only Dispose(false), which releases nothing, so child objects are freed only
        /// when Dispose() is called explicitly.
        /// </summary>
        ~workflowmail()
        {
            Dispose(false);
        }
        #endregion
    }
}
