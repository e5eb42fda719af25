/*
 * Wraps a single workflow workitem. Its database row is read into the shared script model as a
 * "workitem" instance, and almost every property reads one column back from that node. The caller
 * sets db and loggedinuser, then either supplies the work-function and script objects or builds
 * them with initialise_workfunction followed by initialise_scripts. The caller then sets
 * workitemid and calls loadworkitem; until ifexists is true, the getters return defaults.
 * Activation checks the instance, package, instance count, incoming transitions and start mode,
 * then runs scripts, stores the status, saves forms and does type-specific work such as
 * participants, applications, subflows, child packages or excel imports. Completion runs post
 * scripts, then stores status, events, model and history, and may move the instance to its next
 * workitem. Failures come back as nonzero int codes, and exceptions are logged through the
 * work-function helper.
 */
using System;
using System.Diagnostics;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Data;
using System.Collections;
using Fendetec.Util;
using LantaNia;
using Fendetec.Security;



namespace Fendetec.Workflow.Client
{
    /// <summary>
    /// Dispose releases only the helpers this class created itself, as tracked by the three init
    /// flags, plus the workitem form. Objects handed in through the db, scripts, functions and
    /// instance properties remain with the caller.
    /// </summary>
    public class workflowworkitem : IDisposable
    {
        /// <summary>
        /// Database object copied into every helper this class creates. Its datadb, configdb and
        /// logdb prefixes pick the database that each query or procedure targets, and nolock and
        /// rowlock supply table hints.
        /// </summary>
        Fendetec.Util.karomidb obj_db;
        /// <summary>
        /// Logged-in user passed to every helper. Its user_kid seeds the unique ids generated for
        /// participants and history rows, and it is sent to forward and to createworkflow.
        /// </summary>
        Fendetec.Security.user obj_user;
        /// <summary>
        /// Set by Dispose(true) so that a second Dispose call changes nothing.
        /// </summary>
        private bool IsDisposed;
        /// <summary>
        /// Workitem key used in SQL filters and in the XPath that finds this workitem inside the
        /// script model. The package/process/activity overload of loadworkitem writes it from the
        /// row it finds.
        /// </summary>
        string str_workitemid = "";
        /// <summary>
        /// Script model holding all loaded xml: the workitem node, its forms and any nodes added
        /// under it. Pre, post and post-active scripts also run against it.
        /// </summary>
        workflowscripts obj_scripts;
        /// <summary>
        /// Work-function helper that every catch block in this class logs through. It needs to be
        /// assigned, either through functions or through initialise_workfunction, before the other
        /// methods run.
        /// </summary>
        workfunction obj_workfunction;
        /// <summary>
        /// Owning workflow instance. check_scriptworkitem loads it only while it is still null, so
        /// a caller can pass in an instance that is already loaded.
        /// </summary>
        workflowinstance obj_instance;
        /// <summary>
        /// Form over the "workitem" instance in the script model. Every column getter reads its
        /// element values from this form, and it is fetched again after nodes are added under that
        /// instance.
        /// </summary>
        LantaNia.form obj_scriptworkitem;
        /// <summary>
        /// Result of the last existence check or row read. ifexists exposes it, and nearly every
        /// member returns a default or does nothing while it is false.
        /// </summary>
        bool bool_exists;
        /// <summary>
        /// Each init flag is set only when this class created the matching object; Dispose disposes
        /// that object only when its flag is true.
        /// </summary>
        bool bool_functioninit;
        bool bool_scriptinit;
        bool bool_instanceinit;

        ///<summary>
        ///constructor of workflowworkitem
        ///</summary>
        public workflowworkitem()
        {

        }


        ///<summary>
        ///Holds database object
        ///</summary>
        public Fendetec.Util.karomidb db
        {
            // Each helper gets a copy of the database object when it is created, so assign it
            // before initialise_workfunction, initialise_scripts and loadworkitem.
            set
            {
                obj_db = value;
            }
            get
            {
                return obj_db;
            }
        }


        ///<summary>
        ///Holds user object
        ///</summary>
        public Fendetec.Security.user loggedinuser
        {
            // Assign before the initialise methods, because helpers pick up the user when they are
            // built. addparticipant, insert_workitemhistory, forward and queue_revoke read its
            // user_kid.
            set
            {
                obj_user = value;
            }
            get
            {
                return obj_user;
            }
        }
        /// <summary>
        /// Lets a caller share an existing script model. A model set here leaves bool_scriptinit
        /// false, so Dispose does not release it.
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

        /// <summary>
        /// Returns the whole script model as xml, or an empty string when no script model is set.
        /// addtoprocessor embeds this text in its settings xml, and activatesubflow passes it to
        /// get_instance_model.
        /// </summary>
        public string modelxml
        {
            get
            {
                string str = "";
                if (obj_scripts != null)
                {
                    str = obj_scripts.model_xml;

                }
                return str;
            }
        }

        /// <summary>
        /// Set this before loadworkitem(bool). The value is used verbatim inside XPath filters and,
        /// with quotes doubled, inside SQL literals.
        /// </summary>
        public string workitemid
        {
            get
            {
                return str_workitemid;
            }
            set
            {
                str_workitemid = value;
            }
        }
        /// <summary>
        /// Supplying the helper here leaves bool_functioninit false, so Dispose leaves it to
        /// whoever created it.
        /// </summary>
        public workfunction functions
        {
            set
            {
                obj_workfunction = value;

            }
        }

        /// <summary>
        /// Setting an already loaded instance here stops check_scriptworkitem from loading another
        /// one. Because bool_instanceinit stays false, Dispose will not release it.
        /// </summary>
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
        /// Creates and owns a new work-function helper with the current database and user. Call it
        /// after db and loggedinuser are set and before initialise_scripts, which hands this helper
        /// to the script model. Returns 0, or -1 after logging.
        /// </summary>
        public int initialise_workfunction()
        {
            int int_return = 0;
            try
            {

                obj_workfunction = new workfunction();
                obj_workfunction.db = obj_db;
                obj_workfunction.loggedinuser = obj_user;
                bool_functioninit = true;


            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }
            return int_return;
        }

        //creating model for worklfowscript
        public int initialise_scripts(string str_definitionid, string str_defversionid)
        {
            // Builds and owns the script model for the given definition and version. The database,
            // work-function helper and user are wired in before loadxml runs, so all three must be
            // ready first. Returns 0, or -1 after logging.
            int int_return = 0;
            try
            {
                obj_scripts = new workflowscripts(str_definitionid, str_defversionid);
                obj_scripts.db = obj_db;
                obj_scripts.functions = obj_workfunction;
                obj_scripts.loggedinuser = obj_user;
                // Loads the model from an empty xml argument; the workitem node itself is added
                // later by loadworkitem.
                obj_scripts.loadxml("");
                bool_scriptinit = true;


            }

            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }
            return int_return;

        }
        /// <summary>
        /// Returns the same select list as the query by workitem id in get_workitem, minus the
        /// initialxml and loadexcel columns. Each alias, such as status or tooltype, becomes the
        /// element name that a getter reads.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                return "wf_workitem.instance_id instanceid,wf_workitem.activity_id activityid,wf_workitem.workitem_id workitemid,wf_workitem.workitem_status status, wf_workitem.workitem_psd  plannedstartdate,wf_workitem.workitem_ped plannedenddate,wf_workitem.workitem_esd  estimatedstartdate,wf_workitem.workitem_eed  estimatedenddate, wf_workitem.workitem_asd  actualstartdate,wf_workitem.workitem_aed actualenddate,wf_workitem.activity_name name,wf_workitem.activity_description description,wf_workitem.workitem_type type,wf_workitem.workitem_startmode startmode,wf_workitem.workitem_endmode finishmode,wf_workitem.workitem_implementation implementation,wf_workitem.workitem_limit limit,wf_workitem.workitem_duration_unit durationunit,wf_workitem.workitem_priority priority,workitem_extended_attr extendedattribute,wf_workitem.participant_action_type participantactiontype, wf_workitem.workitem_join_transition incomingtransition,wf_workitem.workitem_split_transition outgoingtransition,wf_workitem.activity_tool_type tooltype,wf_workitem.model_xml formxml,wf_workitem.max_instance maxinstanceno,wf_workitem.instance_no instanceno,wf_workitem.ismilestone milestone,wf_workitem.execution_type execution_type,wf_workitem.isqueue isqueue,wf_workitem.queue_activated queue_isactivated, wf_workitem.data_update dataupdate,wf_workitem.isreplicate,wf_workitem.replicated,wf_workitem.hasreadonly,wf_workitem.hasdeadline,wf_workitem.hasform,wf_definitionver_scripts.pre_script_text prescripttext,wf_definitionver_scripts.pre_script_language prescriptlanguage,wf_definitionver_scripts.post_script_text postscripttext,wf_definitionver_scripts.post_script_language  postscriptlanguage,wf_definitionver_scripts.post_active_text postactivescripttext,wf_definitionver_scripts.post_active_lang postactivescriptlanguage, wf_defver_activity_replicate.replicate_max,wf_defver_activity_replicate.replicate_cond,wf_defver_activity_replicate.replicate_lang,wf_defver_activity_replicate.rep_key,wf_defver_activity_replicate.parameter, wf_workitem.time_taken timetaken,1 minoccurance,accepted_date accepteddate,wf_instance.process_id as 'process_id',wf_package.definition_id as definition_id,wf_package.cur_versionid as cur_versionid";
            }

        }

        /// <summary>
        /// Checks whether the model already holds a "workitem" instance for workitemid and sets
        /// bool_exists from the answer. When it does, it binds obj_scriptworkitem, loads the owning
        /// instance if needed, and adds an applicationid or subflowinstanceid node. It also loads
        /// participants, deadlines and forms. Returns 0, the first nonzero step code, or -1 after
        /// logging.
        /// </summary>
        private int check_scriptworkitem()
        {
            int int_return = 0;
            string str_applicationid = "";
            int int_implementation = 0;
            LantaNia.form objscript_workitem = null;
            workflowformlist objforms = null;
            try
            {

                // Cleared first, so a missing script model or a failed lookup leaves the workitem
                // reported as absent.
                bool_exists = false;
                if (obj_scripts != null)
                {
                    // Looks for an instance with id "workitem" whose workitemid child equals this
                    // key. The out argument writes straight into bool_exists.
                    int_return = obj_scripts.instanceexist("workitem", "workitemid", workitemid, out bool_exists);
                    if (int_return != 0)
                    {
                        return int_return;
                    }
                    if (ifexists == true)//if workitem exists
                    {

                        //set the workitem object


                        // load  associated instance and forms
                        if (obj_scriptworkitem != null)
                            obj_scriptworkitem.Dispose();
                        // Any form bound earlier is disposed and replaced, so the getters below
                        // read this workitem's current node.
                        obj_scriptworkitem = null;
                        obj_scriptworkitem = obj_scripts.formbyname("workitem", "workitemid", workitemid);

                        // getinstance reads instanceid from obj_scriptworkitem, so the form has to
                        // be bound before this point.
                        if (obj_instance == null)
                        {
                            int_return = getinstance(out obj_instance);
                            if (int_return != 0)
                            {
                                return int_return;
                            }
                        }
                        //load applications and subflows
                        if (tooltype == 1)
                        {
                            // Tool type 1: the application instance id is read from
                            // wf_workitem_tools and stored as an applicationid child of the
                            // workitem node. The applicationid and application members read it
                            // back from there.
                            int_return = get_workitem_application(this.workitemid, out str_applicationid);
                            if (int_return != 0)
                            {
                                return int_return;
                            }
                            // Example for workitem "W1" and application "A9": the node path is
                            // /model/instance[@id='workitem' and
                            // workitemid[.='W1']]/applicationid. The data is
                            // <data><applicationid>A9</applicationid></data>, and the parent path
                            // is the same instance without the last step.
                            int_return = obj_scripts.addform("/model/instance[@id='" + "workitem" + "' and " + "workitemid" + "[." + "='" + workitemid + "']" + "]" + "/" + "applicationid", "<data><" + "applicationid" + ">" + str_applicationid + "</applicationid></data>", "/model" + "/" + "instance[@id='" + "workitem" + "' and " + "workitemid" + "[." + "='" + workitemid + "']" + "]", false, "", out objscript_workitem);
                            if (int_return != 0)
                            {
                                return int_return;
                            }
                        }
                        else if (atype == (int)ActivityType.Operative)
                        {
                            // Operative activities branch on the implementation code. 3 stores the
                            // subflow instance id found in wf_subflows, 1 loads participants, and
                            // any other value adds nothing.
                            int_implementation = this.implementation;
                            switch (int_implementation)
                            {
                                case (3):
                                    {
                                        // One value is read from wf_subflows for this workitem and
                                        // reused in the data xml, with the local variable name
                                        // kept from the application branch.
                                        int_return = get_workitem_subflowid(this.workitemid, out str_applicationid);
                                        if (int_return != 0)
                                        {
                                            return int_return;
                                        }
                                        // Adds a subflowinstanceid child under the same workitem
                                        // node; subflow_id reads it back later.
                                        int_return = obj_scripts.addform("/model/instance[@id='" + "workitem" + "' and " + "workitemid" + "[." + "='" + workitemid + "']" + "]" + "/" + "subflowinstanceid", "<data><" + "subflowinstanceid" + ">" + str_applicationid + "</subflowinstanceid></data>", "/model" + "/" + "instance[@id='" + "workitem" + "' and " + "workitemid" + "[." + "='" + workitemid + "']" + "]", false, "", out objscript_workitem);
                                        if (int_return != 0)
                                        {
                                            return int_return;
                                        }

                                        break;

                                    }
                                case (1):
                                    {
                                        // Participants are loaded here only for implementation
                                        // code 1.
                                        int_return = loadparticipants();
                                        if (int_return != 0)
                                        {
                                            return int_return;
                                        }
                                        break;
                                    }
                            }
                        }


                        //load deadlines
                        loaddeadlines();

                        //reset the forms
                        if (obj_scriptworkitem != null)
                            obj_scriptworkitem.Dispose();
                        // Fetched again after the nodes above were added, so that getters such as
                        // applicationid and subflow_id read a form that includes them.
                        obj_scriptworkitem = null;
                        obj_scriptworkitem = obj_scripts.formbyname("workitem", "workitemid", workitemid);


                        //load forms
                        get_forms(true, out objforms);
                        // Forms were loaded with the overwrite flag set. The returned list is only
                        // needed for that load, so it is disposed immediately.
                        if (objforms != null)
                            objforms.Dispose();
                        objforms = null;
                    }


                }
                // The form returned by addform is released here and again in finally; setting it
                // to null stops the second release from repeating.
                if (objscript_workitem != null)
                    objscript_workitem.Dispose();
                objscript_workitem = null;
            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }
            finally
            {
                if (objscript_workitem != null)
                    objscript_workitem.Dispose();
                objscript_workitem = null;
            }
            return int_return;
        }
        //load the participants
        private int loadparticipants()
        {
            // Loads the participant list with override value 2. Only the return code is passed on;
            // the list itself is not kept.
            int int_return = 0;
            workflowparticipantlist objparticipant_list = null;
            try
            {
                int_return = getparticipants(2, out objparticipant_list);
                objparticipant_list = null;
            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }
            return int_return;

        }
        //load deadlines
        private int loaddeadlines()
        {
            // Reading the deadlines property builds a deadline list and loads it for this
            // workitem. The list is not stored anywhere.
            int int_return = 0;
            try
            {

                workflowdeadlinelist objdeadlines = this.deadlines;

            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }
            return int_return;

        }

        ///<summary>
        /// get xml for the forms related to the workitem
        ///</summary>
        ///<returns> error/success</returns>
        ///<param name="str_xml"> xml of the form</param>
        private int getworkitem_formxml(workflowformlist obj_forms, out string str_xml)
        {
            // str_xml stays empty when the list is null, has no items, or has no visible form.
            str_xml = "";
            int int_return = 0;
            string xslxml = "";
            try
            {
                if (obj_forms == null)
                {
                    return int_return;
                }
                if (obj_forms.items.Count <= 0)
                {
                    return int_return;
                }

                xslxml = "";
                // Builds an XPath union of the visible forms. For forms invoice/1 and notes/2 it
                // is (@id='invoice' and @no='1') or (@id='notes' and @no='2'); hidden forms are
                // left out.
                foreach (workflowform objform in obj_forms.items)
                {
                    if (objform.Visible == true)
                    {
                        if (xslxml != "")
                        {
                            xslxml += " or ";
                        }
                        xslxml += "(@id='" + objform.name + "' and @no='" + objform.instanceno + "')";
                    }
                }
                if (xslxml != "")
                {
                    // Wrapped as /model/instance[...] and passed to model_formxml, which returns
                    // the matching form instances from the script model as xml.
                    xslxml = "/model/instance[" + xslxml + "]";
                    obj_scripts.model_formxml(xslxml, out str_xml);
                }


            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }
            return int_return;
        }


        ///<summary>
        /// load the model from the table. If the instance exists it will overwrite
        ///</summary>
        ///<returns> error/success</returns>
        public int loadworkitem(bool bool_overwrite)
        {
            // Loads the workitem into the script model, either found already there or read from
            // the database. Returns 0, a nonzero step code, or -1 after logging.
            int int_return = 0;
            LantaNia.form objscript_workitem = null;
            string str_modelxml = null;

            try
            {
                // Without overwrite, the model is searched first; if the workitem is already
                // there, no database read happens.
                if (bool_overwrite == false)
                {
                    int_return = check_scriptworkitem();
                    if (int_return != 0)
                    {
                        return int_return;
                    }
                }
                // When bool_overwrite is true the check above is skipped. This branch then runs
                // whenever bool_exists is false from the last load, which it always is on a fresh
                // object.
                if (ifexists == false)
                {
                    // Reads the row by workitem id as model xml; the out argument updates
                    // bool_exists.
                    int_return = get_workitem(this.workitemid, out str_modelxml, out bool_exists);
                    if (int_return != 0)
                    {
                        return int_return;
                    }
                    // Inserts the row xml under /model. For workitem "W1" the node is keyed by
                    // /model/instance[@id='workitem' and workitemid[.='W1']].
                    int_return = obj_scripts.addform("/model/instance[@id='" + "workitem" + "' and " + "workitemid" + "[.=" + "'" + workitemid + "']" + "]", str_modelxml, "/model", false, "", out objscript_workitem);
                    if (int_return != 0)
                    {
                        return int_return;
                    }
                }


                // Runs the check again so that the node just added is bound to obj_scriptworkitem,
                // and the instance, extra nodes, participants, deadlines and forms load with it.
                if (ifexists == true)//if workitem exists
                {
                    //if exists load
                    int_return = check_scriptworkitem();


                }
                if (objscript_workitem != null)
                    objscript_workitem.Dispose();
                objscript_workitem = null;

            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }
            finally
            {
                if (objscript_workitem != null)
                    objscript_workitem.Dispose();
                objscript_workitem = null;

            }


            return int_return;
        }

        /// <summary>
        /// Finds the workitem of one activity in one process of a package and loads it into the
        /// model only when a row exists. Unlike the other overload, it never searches the model
        /// first.
        /// </summary>
        public int loadworkitem(string str_packageid, string str_processid, string str_activityid)
        {
            int int_return = 0;
            LantaNia.form objscript_workitem = null;
            string str_xmldata = null;

            try
            {
                // The row's workitem id is written straight into the field through the out
                // argument. workitemid therefore changes before the node is added, and stays empty
                // when no row exists.
                int_return = get_workitem(str_packageid, str_processid, str_activityid, out str_xmldata, out bool_exists, out this.str_workitemid);
                if (int_return != 0)
                {
                    return int_return;
                }

                if (ifexists == true)//if instance exists
                {
                    // Same node key as in the other overload, built from the id just read.
                    int_return = obj_scripts.addform("/model/instance[@id='" + "workitem" + "' and " + "workitemid" + "[." + "='" + workitemid + "']" + "]", str_xmldata, "/model", false, "", out objscript_workitem);
                    if (int_return != 0)
                    {
                        return int_return;
                    }
                    //if exists load
                    int_return = check_scriptworkitem();
                    if (int_return != 0)
                    {
                        return int_return;
                    }

                }
                if (objscript_workitem != null)
                    objscript_workitem.Dispose();
                objscript_workitem = null;

            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }
            finally
            {
                if (objscript_workitem != null)
                    objscript_workitem.Dispose();
                objscript_workitem = null;

            }


            return int_return;
        }

        ///<summary>
        ///holds information if the workitem exists or not
        ///</summary>
        public bool ifexists
        {
            // Gate for nearly every member. It is true only after a successful existence check or
            // row read.
            get
            {
                return bool_exists;
            }
        }

        //get the associated instance for the workitem
        private int getinstance(out workflowinstance obj_instance)
        {
            // The out parameter shares the field's name, and check_scriptworkitem passes the field
            // itself, so the loaded instance lands on this object. Nothing is created while
            // ifexists is false.
            int int_return = 0;
            obj_instance = null;
            try
            {
                if (ifexists == true)
                {
                    obj_instance = new workflowinstance();
                    obj_instance.db = this.obj_db;
                    obj_instance.loggedinuser = this.obj_user;
                    obj_instance.functions = this.obj_workfunction;
                    // instanceid comes from obj_scriptworkitem, so the workitem form must already
                    // be bound.
                    obj_instance.instanceid = this.instanceid;
                    obj_instance.scripts = obj_scripts;

                    int_return = obj_instance.loadinstance(false);
                    // Set even when loadinstance returns nonzero, so Dispose still releases the
                    // instance created here.
                    bool_instanceinit = true;
                }




            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }
            return int_return;
        }

        //get the forms
        private int get_forms(bool bool_overwrite, out workflowformlist obj_forms)
        {
            // Builds a form list only when the workitem exists and its hasform column reads "1";
            // otherwise the list stays null and 0 is returned. The caller owns the list and
            // disposes it.
            int int_return = 0;
            obj_forms = null;
            if (ifexists == true)
            {
                if (obj_forms == null)
                {
                    if (this.hasform == true)
                    {
                        obj_forms = new workflowformlist();
                        obj_forms.db = obj_db;
                        obj_forms.loggedinuser = obj_user;
                        obj_forms.instanceid = instanceid;
                        obj_forms.functions = obj_workfunction;
                        obj_forms.scripts = this.obj_scripts;

                        // bool_overwrite is passed straight to the form load. check_scriptworkitem
                        // passes true and the other callers in this class pass false.
                        int_return = obj_forms.loadby_workitem(this.workitemid, bool_overwrite);
                        return int_return;
                    }
                    return int_return;

                }

                return int_return;

            }
            return int_return;
        }
        ///<summary>
        ///get the forms
        ///</summary>
        public workflowformlist forms
        {
            // Every read builds and loads a new list. Nothing here keeps or disposes it.
            get
            {
                workflowformlist obj_forms = null;
                if (ifexists == true)
                {
                    get_forms(false, out obj_forms);
                }
                return obj_forms;
            }
        }
        ///<summary>
        ///holds instanceid associated with the workitem
        ///</summary>
        public string instanceid
        {
            // Read from the instanceid column of the loaded row. getinstance, get_forms, deadlines
            // and insert_workitemhistory rely on it.
            get
            {

                string str_instanceid = "";
                if (ifexists == true)
                {


                    str_instanceid = obj_scriptworkitem.elements["instanceid"].value;
                }
                return str_instanceid;
            }
        }

        ///<summary>
        ///holds activityid associated with the workitem
        ///</summary>
        public string activityid
        {
            // Activity id as text. "1" and "2" get special handling in activateworkitem, isstart
            // and activate_nextactivity.
            get
            {

                string str_activityid = "";
                if (ifexists == true)
                {
                    str_activityid = obj_scriptworkitem.elements["activityid"].value;
                }
                return str_activityid;
            }
        }


        ///<summary>
        ///holds processid associated with the workitem
        ///</summary>
        public string processid
        {
            // Taken from the process_id alias of the joined instance row. It becomes part of the
            // script element names built by the run_*_scripts methods and a filter in
            // getdbreadonly.
            get
            {

                string str_processid = "";
                if (ifexists == true)
                {
                    str_processid = obj_scriptworkitem.elements["process_id"].value;
                }
                return str_processid;
            }
        }

        ///<summary>
        ///holds plannedstartdate alotted to the workitem
        ///</summary>
        public string planned_startdate
        {
            get
            {

                string plannedstartdate = "";
                if (ifexists == true)
                {
                    plannedstartdate = obj_scriptworkitem.elements["plannedstartdate"].value;
                }
                return plannedstartdate;
            }
        }
        ///<summary>
        ///holds plannedenddate alotted to the workitem
        ///</summary>
        public string planned_enddate
        {
            get
            {

                string plannedenddate = "";
                if (ifexists == true)
                {
                    plannedenddate = obj_scriptworkitem.elements["plannedenddate"].value;
                }
                return plannedenddate;
            }
        }

        ///<summary>
        ///holds workitem is the start node of the flow
        ///</summary>
        public bool isstart
        {
            // True only for activity "1" in an instance that is not itself a subflow. obj_instance
            // must be loaded, which check_scriptworkitem ensures.
            get
            {

                bool bool_return = false;
                if (ifexists == true)
                {
                    if (activityid == "1" && obj_instance.issubflow == false)
                    {
                        bool_return = true;

                    }
                }
                return bool_return;
            }
        }

        ///<summary>
        ///holds the participant action type of the workitem
        ///</summary>
        public int participant_action
        {
            // int.TryParse writes 0 when the value is empty or not a number, so such values read
            // as 0. checkparticipants switches on this number.
            get
            {
                int int_action = 0;
                if (ifexists == true)
                {

                    int.TryParse(obj_scriptworkitem.elements["participantactiontype"].value, out int_action);

                }
                return int_action;
            }
            set
            {
            }
        }
        ///<summary>
        ///holds name of the workitem 
        ///</summary>
        public string name
        {
            // Used in the error messages thrown by activateworkitem and completeworkitem.
            get
            {

                string str_name = "";
                if (ifexists == true)
                {
                    str_name = obj_scriptworkitem.elements["name"].value;
                }
                return str_name;
            }
            set
            {

            }
        }

        ///<summary>
        ///holds definition id of the workitem
        ///</summary>
        public string definitionid
        {
            // From the package's definition_id column. activatesubflow uses it to initialise the
            // subflow's scripts.
            get
            {

                string defid = "";
                if (ifexists == true)
                {

                    defid = obj_scriptworkitem.elements["definition_id"].value;

                }
                return defid;
            }
        }

        ///<summary>
        ///holds definitionversionid of the workitem
        ///</summary>
        public string definitionversionid
        {
            // From the package's cur_versionid column. activatesubflow and getdbreadonly use it.
            get
            {

                string defid = "";
                if (ifexists == true)
                {

                    defid = obj_scriptworkitem.elements["cur_versionid"].value;

                }
                return defid;
            }
        }
        ///<summary>
        ///holds durationunit weiter it will be hour/day/week/minute
        ///</summary>
        public int durationunit
        {
            // Returns 0 when the workitem is not loaded or the value is not an integer.
            // calculateestimatedenddate switches on it.
            get
            {

                string dur = "";
                int int_dur = 0;
                if (ifexists == true)
                {
                    dur = obj_scriptworkitem.elements["durationunit"].value;
                }
                if (int.TryParse(dur, out int_dur) == false)
                {
                    int_dur = 0;
                }

                return int_dur;


            }
            set
            {
            }
        }

        ///<summary>
        ///holds time limit for the completion of the workitem
        ///</summary>
        public int limit
        {
            // Number of duration units allowed. It is 0 when missing or non-numeric, and the
            // estimated end date then falls one minute after activation.
            get
            {

                string dur = "";
                int int_limit = 0;
                if (ifexists == true)
                {
                    dur = obj_scriptworkitem.elements["limit"].value;
                }
                if (int.TryParse(dur, out int_limit) == false)
                {
                    int_limit = 0;
                }
                return int_limit;
            }

            set
            {
            }


        }

        ///<summary>
        ///holds activity type of the workitem
        ///</summary>
        public int atype
        {
            // Activity type parsed from the "type" column. activiate_by_activitytype and
            // check_scriptworkitem branch on it.
            get
            {

                int int_atype = 0;
                if (ifexists == true)
                {
                    int.TryParse(obj_scriptworkitem.elements["type"].value, out int_atype);
                }
                return int_atype;
            }
            set
            {
            }
        }

        ///<summary>
        ///holds value if isqueue
        ///</summary>
        public bool isqueue
        {
            // True only when the value parses to exactly 1; any other value, or an unloaded
            // workitem, gives false.
            get
            {

                bool bool_return = false;
                int int_isqueue = 0;

                if (ifexists == true)
                {
                    int.TryParse(obj_scriptworkitem.elements["isqueue"].value, out int_isqueue);

                }
                if (int_isqueue == 1)
                {
                    bool_return = true;
                }
                return bool_return;

            }

        }

        ///<summary>
        ///holds value of execution_type
        ///</summary>
        public int execution_type
        {
            // Type 1 makes activateworkitem move on to the next activity right after activation.
            // Any other value makes completeworkitem move on instead, so the instance advances
            // once per workitem either way.
            get
            {

                int int_exectype = 0;
                if (ifexists == true)
                {
                    int.TryParse(obj_scriptworkitem.elements["execution_type"].value, out int_exectype);

                }

                return int_exectype;

            }

        }

        ///<summary>
        ///holds value queueactivated
        ///</summary>
        public int queueactivated
        {
            // Integer flag. queue_activated sets it to "1", while queue_revoke and a status 2
            // update reset it to "0". resolveparticipants and activateparticipants test it.
            get
            {

                int bool_return = 0;


                if (ifexists == true)
                {
                    int.TryParse(obj_scriptworkitem.elements["queue_isactivated"].value, out bool_return);

                }

                return bool_return;

            }

        }

        ///<summary>
        ///holds value if milestone
        ///</summary>
        public int ismilestone
        {
            get
            {

                int bool_return = 0;


                if (ifexists == true)
                {
                    int.TryParse(obj_scriptworkitem.elements["milestone"].value, out bool_return);

                }

                return bool_return;

            }

        }
        ///<summary>
        ///holds value of the instanceno 
        ///</summary>
        public int instanceno
        {
            // Counts activations. witem_addevent raises it for status 1, and activateworkitem
            // compares it with max_instanceno before anything else runs.
            get
            {

                int str_return = 0;
                if (ifexists == true)
                {
                    int.TryParse(obj_scriptworkitem.elements["instanceno"].value, out str_return);

                }
                return str_return;
            }

        }

        ///<summary>
        ///holds startmode of the workitem ,weither switch/manual
        ///</summary>
        public int startmode
        {
            // check_startmode lets the non-intervention activation path through only for the
            // manual value.
            get
            {

                int int_startmode = 0;
                if (ifexists == true)
                {
                    int.TryParse(obj_scriptworkitem.elements["startmode"].value, out int_startmode);

                }
                return int_startmode;
            }
            set
            {
            }
        }

        ///<summary>
        ///holds finishmode of the workitem ,weither switch/manual
        ///</summary>
        public int finishmode
        {
            get
            {

                int int_finishmode = 0;
                if (ifexists == true)
                {
                    int.TryParse(obj_scriptworkitem.elements["finishmode"].value, out int_finishmode);

                }
                return int_finishmode;
            }
            set
            {

            }
        }

        ///<summary>
        ///holds priority of the workitem 
        ///</summary>
        public string priority
        {
            get
            {

                string str_priority = "";
                if (ifexists == true)
                {
                    str_priority = obj_scriptworkitem.elements["priority"].value;
                }
                return str_priority;
            }
            set
            {
            }
        }

        ///<summary>
        ///holds description of the workitem 
        ///</summary>
        public string description
        {
            get
            {

                string str_description = "";
                if (ifexists == true)
                {
                    str_description = obj_scriptworkitem.elements["description"].value;
                }
                return str_description;
            }
            set
            {
            }
        }

        ///<summary>
        ///holds the implemenation type of the worktiem
        ///</summary>
        public int implementation
        {
            // Implementation code. The literal 3 is taken as a subflow by check_scriptworkitem,
            // subflow_id and issubflow, and activate_by_implementation switches on the named
            // values.
            get
            {

                int int_return = 0;

                if (ifexists == true)
                {
                    int.TryParse(obj_scriptworkitem.elements["implementation"].value, out int_return);
                }
                return int_return;
            }
            set
            {

            }
        }

        ///<summary>
        ///holds value of ifreplicate
        ///</summary>
        public bool isreplicate
        {
            // True only when the column parses to 1. activateworkitem then hands the activation to
            // workflowreplicate.
            get
            {
                int int_return = 0;
                bool bol_return = false;

                if (ifexists == true)
                {
                    int.TryParse(obj_scriptworkitem.elements["isreplicate"].value, out int_return);
                    if (int_return == 1)
                    {
                        bol_return = true;
                    }
                }
                return bol_return;
            }
            set
            {

            }
        }

        ///<summary>
        ///holds value replicate condition
        ///</summary>
        public string replicate_cond
        {
            get
            {
                string str_cond = "";


                if (ifexists == true)
                {
                    str_cond = obj_scriptworkitem.elements["replicate_cond"].value;
                }
                return str_cond;
            }

        }

        ///<summary>
        ///holds value replicate_max
        ///</summary>
        public int replicate_max
        {
            // Returns 0 unless the workitem is replicated, whatever the column holds.
            get
            {
                int int_max = 0;


                if (ifexists == true && isreplicate == true)
                {
                    int.TryParse(obj_scriptworkitem.elements["replicate_max"].value, out int_max);
                }
                return int_max;
            }

        }

        ///<summary>
        ///holds value replicate language
        ///</summary>
        public string replicate_lang
        {
            get
            {
                string str_cond = "";


                if (ifexists == true)
                {
                    str_cond = obj_scriptworkitem.elements["replicate_lang"].value;
                }
                return str_cond;
            }

        }
        ///<summary>
        ///holds value replicate parameters 
        ///</summary>
        public string replicate_parameter
        {
            get
            {
                string str_cond = "";


                if (ifexists == true)
                {
                    str_cond = obj_scriptworkitem.elements["parameter"].value;
                }
                return str_cond;
            }

        }


        ///<summary>
        ///holds value replicate_key
        ///</summary>
        public int replicate_key
        {
            get
            {
                int int_max = 0;


                if (ifexists == true)
                {
                    int.TryParse(obj_scriptworkitem.elements["rep_key"].value, out int_max);
                }
                return int_max;
            }

        }

        ///<summary>
        ///holds value of the max_instanceno 
        ///</summary>
        public int max_instanceno
        {
            // An empty or non-numeric value reads as 0. activateworkitem then throws on every
            // attempt, since an instanceno of 0 or more already reaches the limit.
            get
            {

                int str_return = 0;
                if (ifexists == true)
                {
                    int.TryParse(obj_scriptworkitem.elements["maxinstanceno"].value, out str_return);

                }
                return str_return;
            }

        }

        /// <summary>
        ///  holds value of the loadexcel file ,is set to true ,function will laod the excel file
        /// </summary>
        public int loadexcelfile
        {
            // Defaults to 1 only while the workitem is not loaded. Once loaded, a failed parse
            // gives 0 because int.TryParse writes 0, but both select queries return the constant 1
            // here.
            get
            {

                int int_return = 1;
                if (ifexists == true)
                {
                    int.TryParse(obj_scriptworkitem.elements["loadexcel"].value, out int_return);

                }
                return int_return;
            }

        }



        ///<summary>
        ///holds value of the tooltype 
        ///</summary>
        public int tooltype
        {
            // Tool type 1 is the literal that check_scriptworkitem, applicationid and application
            // test.
            get
            {

                int int_return = 0;
                if (ifexists == true)
                {
                    int.TryParse(obj_scriptworkitem.elements["tooltype"].value, out int_return);

                }
                return int_return;
            }
            set
            {

            }
        }

        ///<summary>
        ///holds instanceid of the application ,if the activity is automated
        ///</summary>
        public string applicationid
        {
            // Meaningful only for tool type 1, whose applicationid node check_scriptworkitem adds
            // under the workitem. Other tool types return an empty string.
            get
            {

                string str_return = "";
                if (ifexists == true)
                {
                    if (this.tooltype == 1)
                    {
                        str_return = obj_scriptworkitem.elements["applicationid"].value;

                    }
                }
                return str_return;
            }

            set
            {
            }
        }

        ///<summary>
        ///holds application attached to the workitem
        ///</summary>
        public workflowapplication application
        {
            // Builds and loads a new application object on every read, wired to this workitem, its
            // instance and the shared helpers. Returns null unless the workitem is loaded with
            // tool type 1, and the caller receives the new object.
            get
            {
                workflowapplication obj_application = null;

                if (ifexists == true)
                {
                    if (this.tooltype == 1)
                    {

                        obj_application = new workflowapplication();
                        obj_application.db = this.obj_db;
                        obj_application.loggedinuser = this.obj_user;
                        obj_application.instance = this.obj_instance;
                        obj_application.workitem = this;
                        obj_application.functions = this.obj_workfunction;
                        obj_application.scripts = this.obj_scripts;
                        obj_application.applicationid = applicationid;
                        obj_application.instanceid = instanceid;
                        obj_application.loadapplication(false);

                    }

                }
                return obj_application;
            }


        }


        ///<summary>
        ///holds subflow instanceid attached to the workitem
        ///</summary>
        public string subflow_id
        {
            // Read from the subflowinstanceid node that check_scriptworkitem adds for
            // implementation 3; empty for every other implementation.
            get
            {

                string str_return = "";
                if (ifexists == true)
                {
                    if (this.implementation == 3)
                    {
                        str_return = obj_scriptworkitem.elements["subflowinstanceid"].value;

                    }
                }
                return str_return;
            }


        }

        ///<summary>
        ///holds the value if the task is subflow
        ///</summary>
        public bool issubflow
        {
            // Shares the implementation-3 test with subflow_id. activateworkitem uses it to re-run
            // activatesubflow for a workitem that is already running.
            get
            {
                bool bool_return = false;

                if (ifexists == true)
                {
                    if (this.implementation == 3)
                    {
                        bool_return = true;

                    }
                }
                return bool_return;
            }


        }

        ///<summary>
        ///holds extended attribute value 
        ///</summary>
        public string extendedattribute
        {
            get
            {

                string str_return = "";
                if (ifexists == true)
                {
                    str_return = obj_scriptworkitem.elements["extendedattribute"].value;
                }
                return str_return;
            }




        }


        ///<summary>
        ///holds incoming transition to the workitem
        ///</summary>
        public int incoming_transition
        {
            // Join type of the incoming transitions. check_incoming compares it with the AllIncome
            // and SingleIncome values.
            get
            {

                int int_return = 0;


                if (ifexists == true)
                {
                    int.TryParse(obj_scriptworkitem.elements["incomingtransition"].value, out int_return);


                }
                return int_return;
            }
            set
            {

            }
        }

        ///<summary>
        ///holds outgoing transition to the workitem
        ///</summary>
        public int outgoing_transition
        {
            get
            {

                int int_return = 0;


                if (ifexists == true)
                {
                    int.TryParse(obj_scriptworkitem.elements["outgoingtransition"].value, out int_return);


                }
                return int_return;
            }
            set
            {

            }
        }
        ///<summary>
        ///holds initial formxml attached to the workitem
        ///</summary>
        public string intialformxml
        {
            // The query by workitem id selects model_xml twice, as formxml and as initialxml.
            // savemodel and saveform overwrite only formxml, so this keeps the xml as loaded, and
            // comparexml diffs against it.
            get
            {

                string str_return = "";

                if (ifexists == true)
                {
                    str_return = obj_scriptworkitem.elements["initialxml"].value;


                }

                return str_return;
            }
            set
            {
            }
        }

        ///<summary>
        ///holds formxml attached to the workitem
        ///</summary>
        public string formxml
        {
            // Rewritten by savemodel and saveform with the xml of the visible forms.
            get
            {

                string str_return = "";

                if (ifexists == true)
                {
                    str_return = obj_scriptworkitem.elements["formxml"].value;


                }

                return str_return;
            }
            set
            {
            }
        }

        ///<summary>
        ///holds pre script attached to the workitem
        ///</summary>
        public string pre_script_text
        {
            // run_pre_scripts executes only when this text is non-empty. The text comes from the
            // left join to wf_definitionver_scripts for this version, process and activity.
            get
            {

                string str_return = "";

                if (ifexists == true)
                {
                    str_return = obj_scriptworkitem.elements["prescripttext"].value;


                }

                return str_return;
            }
        }

        ///<summary>
        ///holds post script attached to the workitem
        ///</summary>
        public string post_script_text
        {
            // run_post_scripts executes only when this text is non-empty.
            get
            {

                string str_return = "";

                if (ifexists == true)
                {
                    str_return = obj_scriptworkitem.elements["postscripttext"].value;


                }

                return str_return;
            }
        }

        ///<summary>
        ///holds pre script language attached to the workitem
        ///</summary>
        public string pre_script_language
        {
            get
            {

                string str_return = "";

                if (ifexists == true)
                {
                    str_return = obj_scriptworkitem.elements["prescriptlanguage"].value;


                }

                return str_return;
            }
        }

        ///<summary>
        ///holds post script language attached to the workitem
        ///</summary>
        public string post_script_language
        {
            get
            {

                string str_return = "";

                if (ifexists == true)
                {
                    str_return = obj_scriptworkitem.elements["postscriptlanguage"].value;


                }

                return str_return;
            }
        }
        ///<summary>
        ///holds post active script attached to the workitem
        ///</summary>
        public string postactive_script_text
        {
            // run_postactive_scripts executes only when this text is non-empty. It is shared by
            // deadline activation, queue actions, forwarding and re-activation, which each set a
            // different current action.
            get
            {

                string str_return = "";

                if (ifexists == true)
                {
                    str_return = obj_scriptworkitem.elements["postactivescripttext"].value;


                }

                return str_return;
            }
        }
        ///<summary>
        ///holds post active script language attached to the workitem
        ///</summary>
        public string postactive_script_language
        {
            get
            {

                string str_return = "";

                if (ifexists == true)
                {
                    str_return = obj_scriptworkitem.elements["postactivescriptlanguage"].value;


                }

                return str_return;
            }
        }

        /// <summary>
        /// hasdeadline attached
        /// </summary>
        public bool hasdeadline
        {
            // Compared as the string "1". witem_addevent looks for relative deadlines only when
            // this is true.
            get
            {
                bool bool_deadline = false;
                if (ifexists == true && obj_scriptworkitem.elements["hasdeadline"].value == "1")
                {
                    bool_deadline = true;
                }
                return bool_deadline;
            }

        }

        /// <summary>
        /// hasform attached
        /// </summary>
        public bool hasform
        {
            // Compared as the string "1". get_forms and savemodel do nothing with forms unless it
            // holds.
            get
            {
                bool bool_form = false;
                if (ifexists == true && obj_scriptworkitem.elements["hasform"].value == "1")
                {
                    bool_form = true;
                }
                return bool_form;
            }

        }




        /// <summary>
        /// hasreadonly dbparameter
        /// </summary>
        public bool hasreadonly
        {
            // Compared as the string "1", like hasdeadline and hasform.
            get
            {
                bool bool_readonly = false;
                if (ifexists == true && obj_scriptworkitem.elements["hasreadonly"].value == "1")
                {
                    bool_readonly = true;
                }
                return bool_readonly;
            }

        }


        ///<summary>
        ///holds deadline attached to the workitem
        ///</summary>
        public workflowdeadlinelist deadlines
        {
            // Builds a new list on every read and loads it with load_byworkitem for this workitem.
            // Returns null while the workitem is not loaded.
            get
            {
                workflowdeadlinelist obj_return = null;

                if (ifexists == true)
                {
                    obj_return = new workflowdeadlinelist();
                    obj_return.db = this.obj_db;
                    obj_return.loggedinuser = this.obj_user;
                    obj_return.instance = this.obj_instance;
                    obj_return.instanceid = this.instanceid;
                    obj_return.functions = this.obj_workfunction;
                    obj_return.scripts = this.obj_scripts;
                    obj_return.workitem = this;
                    obj_return.load_byworkitem(this.workitemid, false);



                }

                return obj_return;
            }
        }


        ///<summary>
        ///get a particular deadline instance attached to the workitem
        ///</summary>
        public int deadline(string deadline_instanceid, out workflowdeadline obj_deadline)
        {
            // Loads one deadline instance by id, with the shared helpers and this workitem as its
            // owner. obj_deadline stays null and 0 is returned when the workitem is not loaded.
            int int_return = 0;
            obj_deadline = null;
            try
            {
                if (ifexists == true)
                {
                    obj_deadline = new workflowdeadline();
                    obj_deadline.db = this.obj_db;
                    obj_deadline.loggedinuser = this.obj_user;
                    obj_deadline.scripts = this.scripts;
                    obj_deadline.deadline_instanceid = deadline_instanceid;
                    obj_deadline.functions = this.obj_workfunction;
                    obj_deadline.instance = this.obj_instance;
                    obj_deadline.workitem = this;
                    int_return = obj_deadline.loaddeadline(false);

                }



                return int_return;
            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;

        }

        ///<summary>
        ///activate a particular deadline instance attached to the workitem
        ///</summary>
        public int activate_deadline(string deadline_instance_id)
        {
            // Runs the post-active script twice around the deadline's own activation: first under
            // the action preactivatedeadline, then under postactivatedeadline. The action is
            // cleared only after all three steps return 0.
            int int_return = 0;
            workflowdeadline obj_deadline = null;
            try
            {

                //get deadline
                int_return = deadline(deadline_instance_id, out obj_deadline);
                if (int_return != 0)
                {
                    return int_return;
                }

                // The deadline becomes the script's current object, so both script runs work on
                // it.
                obj_scripts.setcurrentobject(obj_deadline.deadlineobject);
                obj_scripts.setcurrentaction("preactivatedeadline");
                int_return = run_postactive_scripts();
                if (int_return != 0)
                {
                    return int_return;
                }
                // A nonzero code from the deadline's activate stops before the second script
                // phase.
                int_return = obj_deadline.activate();
                if (int_return != 0)
                {
                    return int_return;
                }

                obj_scripts.setcurrentaction("postactivatedeadline");
                int_return = run_postactive_scripts();
                if (int_return != 0)
                {
                    return int_return;
                }

                obj_scripts.setcurrentaction("");




                if (obj_deadline != null)
                    obj_deadline.Dispose();
                obj_deadline = null;

            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }



            return int_return;

        }

        /// <summary>
        /// add participant to the workitem
        /// </summary>
        public int addparticipant(string participant_name, int participant_type, string participant_description, string participant_location, string participant_department)
        {
            // Does nothing and returns 0 while the workitem is not loaded. Otherwise it generates
            // a new participant instance id from the user's key and stores the participant through
            // the wf_createparticpant procedure.
            int int_return = 0;
            string participant_instance_id = "";
            try
            {
                if (ifexists == true)
                {
                    participant_instance_id = Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid, obj_db);
                    int_return = db_addparticipant(this.workitemid, participant_name, participant_type, participant_description, participant_department, participant_location, participant_instance_id);

                }


            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }
            return int_return;
        }


        /// <summary>
        /// add form to the workitem
        /// </summary>
        public int addform(string form_id)
        {
            // Links a form to this workitem through wf_witem_addform. The script model is not
            // touched.
            int int_return = 0;

            try
            {
                if (ifexists == true)
                {
                    int_return = witem_addform(this.workitemid, form_id);

                }



            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }

        ///<summary>
        ///gets the participant
        ///</summary>
        public int getparticipant(string participant_instance_id, out workflowparticipant obj_participant)
        {
            // Loads one participant by instance id, with this workitem as its owner.
            // obj_participant stays null while the workitem is not loaded.
            int int_return = 0;
            obj_participant = null;
            try
            {
                if (ifexists == true)
                {
                    obj_participant = new workflowparticipant();
                    obj_participant.db = this.obj_db;
                    obj_participant.loggedinuser = this.obj_user;
                    obj_participant.participant_instanceid = participant_instance_id;
                    obj_participant.scripts = this.obj_scripts;
                    obj_participant.functions = this.obj_workfunction;
                    obj_participant.workitem = this;
                    int_return = obj_participant.loadparticipant(false);

                }



            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }

        ///<summary>
        ///gets the participants attached to the workitems
        ///</summary>
        public int getparticipants(int int_override, out workflowparticipantlist obj_participants)
        {
            // int_override is passed unchanged to load_byworkitem. Within this class, 2 is used
            // when loading or reloading and 3 when resolving or activating.
            int int_return = 0;


            obj_participants = null;
            try
            {
                if (ifexists == true)
                {

                    obj_participants = new workflowparticipantlist();
                    obj_participants.db = this.obj_db;
                    obj_participants.loggedinuser = this.obj_user;
                    obj_participants.workitemid = this.workitemid;
                    obj_participants.functions = this.obj_workfunction;
                    obj_participants.scripts = this.obj_scripts;
                    obj_participants.workitem = this;
                    int_return = obj_participants.load_byworkitem(int_override);

                }
            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }
            return int_return;
        }

        ///<summary>
        ///Holds current workitem status
        ///</summary>

        public int workitem_status
        {
            // Parsed from the status element; 0 when the workitem is not loaded. updatestatus
            // writes this element before calling the database.
            get
            {
                int int_status = 0;
                string str_status = "";
                if (ifexists == true)
                {
                    str_status = obj_scriptworkitem.elements["status"].value;
                }
                int.TryParse(str_status, out int_status);
                return int_status;

            }
        }

        /// <summary>
        /// Computes now, plus one minute, plus limit units of durationunit, and writes the result
        /// only into the model's estimatedenddate element. For limit 2 in days this gives now + 1
        /// minute + 2 days; a unit matching no case leaves now + 1 minute. Failures are logged and
        /// swallowed.
        /// </summary>
        private void calculateestimatedenddate()
        {

            try
            {
                string str_edndate = "";
                DateTime dt_startdate = System.DateTime.Now;
                DateTime dt_enddate = dt_startdate.AddMinutes(1);

                switch (durationunit)
                {
                    case ((int)Durationunit.day):
                        {
                            dt_enddate = dt_enddate.AddDays(limit);
                            break;
                        }
                    case ((int)Durationunit.hour):
                        {
                            dt_enddate = dt_enddate.AddHours(limit);

                            break;
                        }
                    case ((int)Durationunit.minute):
                        {
                            dt_enddate = dt_enddate.AddMinutes(limit);

                            break;
                        }
                    case ((int)Durationunit.week):
                        {
                            dt_enddate = dt_enddate.AddDays(limit * 7);
                            break;
                        }

                }
                // DateTime.ToString without a format uses the current culture's date pattern.
                str_edndate = dt_enddate.ToString();
                obj_scriptworkitem.elements["estimatedenddate"].value = str_edndate;
            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
            }

        }

        //funtion will add event to the workitem
        private int witem_addevent(int status_id)
        {
            // Status 1 picks one relative-deadline event code and raises instanceno in the model,
            // so "3" becomes "4" and empty becomes "1". Status 2 picks the other code, and any
            // other status leaves the code empty. With hasdeadline set, every DEADLINE_RELATIVE
            // deadline bound to that code is activated.
            int int_return = 0;
            string event_id = "";
            int int_instanceno = 0;
            string str_deadline_id = "";
            DataSet obj_ds = null;

            try
            {
                if (status_id == 1)//if activated ,the instance  no will  be increased
                {
                    event_id = "09003";
                    int.TryParse(obj_scriptworkitem.elements["instanceno"].value, out int_instanceno);
                    int_instanceno = int_instanceno + 1;
                    // Only the model changes here; the new count reaches the database through
                    // later saves or procedures.
                    obj_scriptworkitem.elements["instanceno"].value = int_instanceno.ToString();
                }
                else if (status_id == 2)
                {
                    event_id = "09004";
                }

                if (hasdeadline == true)
                {
                    int_return = get_witem_deadlineid(this.workitemid, event_id, out obj_ds);
                    if (int_return != 0)
                    {
                        return int_return;
                    }
                    if (obj_ds != null)
                    {
                        // Each row holds a deadline instance id in its first column, and empty ids
                        // are skipped.
                        for (int i = 0; i < obj_ds.Tables[0].Rows.Count; i++)
                        {
                            str_deadline_id = obj_ds.Tables[0].Rows[i][0].ToString();
                            if (str_deadline_id != "" && str_deadline_id != null)
                            {
                                int_return = activate_deadline(str_deadline_id);

                            }
                        }
                        // The dataset is cleared and disposed once all its deadlines have been
                        // activated.
                        obj_ds.Clear();
                        obj_ds.Dispose();
                    }
                    obj_ds = null;

                }
            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;

        }



        // update workitem status
        private int updatestatus(int status_id, string transition_id)
        {
            // Writes the status into the model before calling the database, so the getters see the
            // new value even if the procedure fails. Sends an empty estimated date. Status 2 also
            // resets the model's queue flag to "0".
            int int_return = 0;
            string estimateddate = "";
            try
            {
                obj_scriptworkitem.elements["status"].value = status_id.ToString();
                int_return = update_workitem_status(obj_instance.instanceid, workitemid, status_id, estimateddate, transition_id);
                if (status_id == 2)
                    obj_scriptworkitem.elements["queue_isactivated"].value = "0";
            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;


        }

        /// <summary>
        /// update the notes,forms if any
        /// </summary>
        public int savemodel()
        {
            // In compare mode, where workflowcomparexml() returns 1, the workitem save inside
            // savemodel is skipped. completeworkitem then writes the compared xml through
            // updateworkitemxml. Otherwise the form xml is also saved to the workitem.
            int int_return = 0;
            if (obj_db.serverconfig.workflowcomparexml() == 1)
            {
                int_return = savemodel(false);
            }
            else
            {
                int_return = savemodel(true);
            }

            return int_return;

        }

        /// <summary>
        /// update the notes,forms if any
        /// </summary>
        public int savemodel(bool bool_saveworkitem)
        {
            // Copies the xml of all visible forms from the script model into the formxml element
            // and may persist it with workitem_savemodel. Then it tags each visible form node with
            // Sform. Nothing happens while the workitem is not loaded or has no forms.
            int int_return = 0;
            string str_modelxml = "";
            workflowformlist obj_forms = null;
            try
            {
                if (ifexists == true)
                {
                    // Both the form list load and the xml build depend on hasform; without forms
                    // the formxml element keeps its loaded value.
                    if (this.hasform == true)
                    {
                        //save the forms
                        int_return = get_forms(false, out obj_forms);
                        // save the active xml
                        int_return = getworkitem_formxml(obj_forms, out str_modelxml);
                        if (int_return != 0)
                        {
                            return int_return;
                        }
                        obj_scriptworkitem.elements["formxml"].value = str_modelxml;
                        obj_scriptworkitem.elements["formxml"].setattribute("Update", "0");
                        // Empty form xml skips both the workitem save and the tagging.
                        if (str_modelxml != "" && str_modelxml != null)
                        {
                            // The work-function helper is given this object's database and user
                            // right before the save call.
                            obj_workfunction.db = this.obj_db;
                            obj_workfunction.loggedinuser = this.obj_user;
                            if (bool_saveworkitem == true)
                            {
                                int_return = obj_workfunction.workitem_savemodel(this.workitemid, str_modelxml);
                                if (int_return != 0)
                                {
                                    return int_return;
                                }
                            }
                            str_modelxml = "";
                            // save_modeltotable only tags nodes in the model, and it runs whether
                            // or not bool_saveworkitem allowed the workitem save.
                            int_return = save_modeltotable(obj_forms);
                        }
                    }
                }

                if (obj_forms != null)
                {
                    obj_forms.Dispose();
                }
                obj_forms = null;


            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }

        ///<summary>
        ///Save the form xml
        ///</summary>
        public int saveform(string form_versionid, string instance_no, string str_modelxml)
        {
            // Replaces the xml of one form instance, found by version and instance number under
            // the owning instance. It then rebuilds this workitem's formxml element from all
            // visible forms. The workitem row is not saved here; updateforms calls savemodel
            // afterwards.
            int int_return = 0;
            workflowform obj_form = null;
            string str_formxml = "";
            workflowformlist objforms = null;
            try
            {
                if (ifexists == true)
                {
                    // The form list is loaded first so that getworkitem_formxml below can rebuild
                    // the union from it.
                    get_forms(false, out objforms);

                    //load the form
                    obj_form = new workflowform();
                    obj_form.db = this.obj_db;
                    obj_form.loggedinuser = this.obj_user;
                    obj_form.functions = this.obj_workfunction;
                    obj_form.scripts = this.obj_scripts;
                    obj_form.form_versionid = form_versionid;
                    obj_form.instanceno = instance_no;
                    // The form is keyed to the owning instance, so obj_instance has to be loaded.
                    obj_form.instanceid = obj_instance.instanceid;
                    int_return = obj_form.loadform_instance(false);
                    if (int_return != 0)
                    {
                        return int_return;
                    }
                    obj_form.form_xml = str_modelxml;
                    obj_form = null;



                    // The rebuilt xml reflects the form just changed, because getworkitem_formxml
                    // reads from the live script model.
                    int_return = getworkitem_formxml(objforms, out str_formxml);
                    obj_scriptworkitem.elements["formxml"].value = str_formxml;
                }
                if (objforms != null)
                {
                    objforms.Dispose();
                }
                objforms = null;

            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }

        ///<summary>
        ///activates the workitem
        ///</summary>
        public int activate()
        {
            // Activates with intervention, skipping the transition and start-mode checks. Does
            // nothing while the workitem is not loaded.
            int int_return = 0;
            try
            {
                if (this.ifexists == true)
                {
                    int_return = activateworkitem(true, "");



                }
            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }

        //start the workitem in the work flow
        public int activateworkitem(bool bool_intervention, string incoming_transition_id)
        {
            // Activates this workitem when the instance and package are running and the instance
            // count allows it; bool_intervention true skips the transition and start-mode checks.
            // Returns 0, a nonzero step code, or -1 after logging. The three checks that throw
            // also end in -1.
            int int_return = 0;
            bool bool_return = false;
            string int_activityid = "";
            bool incomingflag = false;
            bool startmodeflag = false;
            int int_minoccure = 0;

            try
            {
                if (ifexists == true)
                {

                    // Both status checks throw; the catch below logs the message and turns it into
                    // -1.
                    if (obj_instance.instance_status != (int)workflowinstance.WorkflowStatus.Running)
                    {
                        throw new Exception("Error No : 10308. Unable to activate the workitem named " + this.name + ",the instance is currently inactive");
                    }
                    // validate package status
                    if (obj_instance.package.package_status != (int)workflowpackage.PackageStatus.Running)
                    {
                        throw new Exception("Error No : 10308. Unable to activate the workitem named " + this.name + ",the package is currently inactive");
                    }
                    int int_instno = 0;
                    // Example: with maxinstanceno 1, a workitem whose instanceno already reads 1
                    // throws here, while one reading 0 passes.
                    int.TryParse(obj_scriptworkitem.elements["instanceno"].value, out int_instno);

                    if (int_instno >= this.max_instanceno)
                    {
                        //raise a error max instance no crossed
                        throw new Exception("Error No : 10308. Activity named " + this.name + ", has crossed maximum no of instance");


                    }

                    // A workitem that is already running runs its post-active script under the
                    // action activateworkitempost and, if it is a subflow, activates the subflow
                    // again. Execution then continues into the normal path below.
                    if (workitem_status == (int)workflowstatus.Running)
                    {
                        obj_scripts.setcurrentaction("activateworkitempost");
                        int_return = run_postactive_scripts();
                        if (int_return != 0)
                        {
                            return int_return;
                        }
                        obj_scripts.setcurrentaction("");


                        //check if the activity contains subflow
                        if (this.issubflow == true)
                        {
                            int_return = activatesubflow();
                            if (int_return != 0)
                            {
                                return int_return;
                            }
                        }
                    }


                    int_activityid = this.activityid;

                    // An intervention or the start activity "1" always proceeds. Any other
                    // activity needs its incoming transitions satisfied and a manual start mode.
                    if (bool_intervention == true)
                    {
                        bool_return = true;
                    }
                    else if (int_activityid == "1")
                    {
                        bool_return = true;
                    }
                    else
                    {
                        int_return = check_incomingtransition(out incomingflag);
                        if (int_return != 0)
                        {
                            return int_return;
                        }
                        //check startmode
                        int_return = check_startmode(out startmodeflag);
                        if (int_return != 0)
                        {
                            return int_return;
                        }
                        //check join criteria to be all
                        if (incomingflag == true && startmodeflag == true)
                        {
                            bool_return = true;
                        }

                    }
                    if (bool_return == true)
                    {
                        // Replicated activities are handed to workflowreplicate and skip the rest
                        // of the activation here.
                        if (isreplicate == true)
                        {
                            //activate all
                            int_return = replicate_activity();
                            if (int_return != 0)
                            {
                                return int_return;
                            }
                        }
                        else
                        {
                            // The estimated end date and pre scripts come before any status
                            // change, so a failing pre script leaves the stored status untouched.
                            calculateestimatedenddate();

                            int_return = run_pre_scripts();
                            if (int_return != 0)
                            {
                                return int_return;
                            }

                            // Both select queries return the constant 1 for minoccurance. A value
                            // of 0 or less would skip every status change and go straight to the
                            // next activity with loopback bypassed.
                            int.TryParse(obj_scriptworkitem.elements["minoccurance"].value, out int_minoccure);
                            if (int_minoccure > 0)
                            {
                                // Activity "1" inside a subflow instance and activity "2" are
                                // completed at once with intervention, so they never stay in the
                                // running state.
                                if (int_activityid == "1" && isstart == false)
                                {
                                    //complete the workitem even if quee
                                    int_return = completeworkitem(true, "");
                                }
                                else if (int_activityid == "2")
                                {
                                    //complete the workitem even if quee
                                    int_return = completeworkitem(true, "");

                                }
                                else
                                {
                                    // Reached for activity "1" only when isstart is true, so the
                                    // instance is marked running together with its start workitem.
                                    if (int_activityid == "1" && isstart == true)
                                    {
                                        int_return = obj_instance.updatestatus((int)workflowstatus.Running);
                                    }

                                    // The status is stored first. The model is then saved before
                                    // and after the type-specific work and the activation event,
                                    // so form changes from either step are kept.
                                    int_return = updatestatus((int)workflowstatus.Running, incoming_transition_id);
                                    if (int_return != 0)
                                    {
                                        return int_return;
                                    }

                                    int_return = savemodel(true);
                                    if (int_return != 0)
                                    {
                                        return int_return;
                                    }


                                    // depending upon the activity type.
                                    int_return = activiate_by_activitytype();
                                    if (int_return != 0)
                                    {
                                        return int_return;
                                    }

                                    //adding an event to the workitem upon activation
                                    int_return = witem_addevent((int)Workitemevents.Activated);
                                    if (int_return != 0)
                                    {
                                        return int_return;
                                    }
                                    int_return = savemodel(true);
                                    if (int_return != 0)
                                    {
                                        return int_return;
                                    }

                                    // Execution type 1 advances the instance here at activation
                                    // time; completeworkitem advances only for other types.
                                    if (this.execution_type == 1)
                                    {
                                        // activate the next activity

                                        int_return = activate_nextactivity(false, "");
                                        if (int_return != 0)
                                        {
                                            return int_return;
                                        }

                                    }
                                }
                            }

                            else
                            {
                                // Moves on with bypassloopback true and no transition.
                                int_return = activate_nextactivity(true, "");
                            }
                        }
                    }



                }
            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;

        }
        // activate the  replicate
        private int replicate_activity()
        {
            // Delegates to workflowreplicate with this workitem as parent. Returns its code, or 0
            // while the workitem is not loaded.
            int int_return = 0;
            try
            {
                if (ifexists == true)
                {
                    workflowreplicate objrep = new workflowreplicate();
                    objrep.db = this.obj_db;
                    objrep.loggedinuser = this.obj_user;
                    objrep.functions = this.obj_workfunction;
                    objrep.scripts = this.obj_scripts;
                    objrep.parent_workitem = this;
                    objrep.parent_workitemid = this.workitemid;
                    int_return = objrep.checkreplicate();


                }

            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }

        ///<summary>
        ///completes the workitem
        ///</summary>
        public int complete(string transition_instance_id)
        {
            // Completes with intervention, so the finish-mode check cannot hold completion back.
            // Does nothing while the workitem is not loaded.
            int int_return = 0;
            try
            {
                if (ifexists == true)
                {
                    int_return = completeworkitem(true, transition_instance_id);



                }
            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }

        ///<summary>
        ///completes the workitem
        ///</summary>
        public int subflow_complete(string subflow_instance_id, string str_xml)
        {
            // Sinks the xml returned by a finished subflow into this script model, then completes
            // this workitem through complete(""). A failed sink stops before completion.
            int int_return = 0;
            try
            {
                if (ifexists == true)
                {
                    int_return = obj_scripts.sinkform(str_xml);
                    if (int_return != 0)
                    {
                        return int_return;
                    }
                    int_return = complete("");



                }
            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }

        ///<summary>
        ///completes  the workitem in the workflow given the transition_id
        ///</summary>
        ///<returns>error/success</returns>
        public int completebytransitionid(bool bool_intervention, string str_transitionid)
        {
            // Looks up the transition instance that leaves this workitem with the given transition
            // id, then completes with that instance id and the caller's intervention flag.
            int int_return = 0;
            try
            {
                if (ifexists == true)
                {
                    string str_sql = "select transition_instance_id from " + obj_db.datadb + "wf_transition wf_transition where from_workitem_id='" + sqlsafe(workitemid) + "' and transition_id='" + sqlsafe(str_transitionid) + "'";
                    string str_transitioninstanceid = "";
                    obj_db.GetSingleValue(str_sql, 0, out str_transitioninstanceid);
                    int_return = completeworkitem(bool_intervention, str_transitioninstanceid);




                }
            }

            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }

        ///<summary>
        ///gets dbreadonly fields 
        ///</summary>
        public void getdbreadonly(out System.Data.DataSet obj_dbreadonly)
        {
            // Returns, for each form linked to this workitem, the parameters that the definition
            // version marks as database parameters for this process and activity. Each row holds
            // the parameter id, element id and form name. obj_dbreadonly stays null if the query
            // throws.
            obj_dbreadonly = null;
            try
            {
                string sqlstr = "select form_parameter.parameter_id,form_parameter.element_id,form_master.form_name from " + obj_db.datadb + "wf_workitem_form wf_workitem_form " + obj_db.nolock + " inner join " + obj_db.configdb + "form_parameter  form_parameter " + obj_db.nolock + " on  wf_workitem_form.workitem_id='" + sqlsafe(this.workitemid) + "' and  wf_workitem_form.form_version_id=form_parameter.form_version_id  inner join " + obj_db.configdb + "form_version  form_version " + obj_db.nolock + " on form_parameter.form_version_id=form_version.version_id  inner join " + obj_db.configdb + "form_master  form_master " + obj_db.nolock + " on form_version.form_id=form_master.form_id inner join " + obj_db.configdb + "wf_defver_activity_dbparameter wf_defver_activity_dbparameter " + obj_db.nolock + " on   wf_defver_activity_dbparameter.def_versionid='" + sqlsafe(this.definitionversionid) + "' and wf_defver_activity_dbparameter.process_id='" + sqlsafe(this.processid) + "' and wf_defver_activity_dbparameter.activity_id='" + sqlsafe(this.activityid) + "' and wf_defver_activity_dbparameter.parameter_id=form_parameter.parameter_id ";

                obj_db.GetDataSet(sqlstr, out obj_dbreadonly);
            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);

            }


        }

        ///<summary>
        ///gets the current form xml
        ///</summary>
        public string getcurrentformxml()
        {
            // Extracts the current xml of every form of this workitem from the script model,
            // visible or not. Returns an empty string when there is no form list.
            string str_returnxml = "";
            string str_xml = "";

            try
            {
                str_returnxml = formxsl();
                if (str_returnxml != "")
                {
                    obj_scripts.model_formxml(str_returnxml, out str_xml);

                }
                else
                {
                    str_xml = "";
                }

            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);

            }
            return str_xml;

        }

        //compare the two nodes
        private void comparenodes(XmlNode obj_initialnode, XmlNode obj_currentnode)
        {
            // Marks removed rows first, then added rows. Both steps match rows by their guid
            // attribute within the same group element.
            checkremovednodes(obj_initialnode, obj_currentnode);
            checkaddednodes(obj_initialnode, obj_currentnode);


        }
        //check the removed nodes
        private void checkremovednodes(XmlNode obj_initialnode, XmlNode obj_currentnode)
        {
            // For each row of the initial form whose guid is gone from the same group of the
            // current form, appends a copy of the old row into that group, marked rowdel="1".
            // Example: initial rows a and b, current rows b and c, so a is copied back with
            // rowdel="1".
            string str_nodename = "";
            string str_guid = "";
            XmlNode obj_child = null;
            XmlNodeList obj_nodes = obj_initialnode.SelectNodes("*/row");
            XmlNodeList obj_xmllist = null;
            XmlNode obj_insert = null;
            XmlNode obj_insert1 = null;
            if (obj_nodes.Count > 0)
            {
                for (int i = 0; i < obj_nodes.Count; i++)
                {
                    obj_child = obj_nodes[i];
                    str_nodename = obj_child.ParentNode.Name;
                    Fendetec.Util.xmlutil.getattribute(null, obj_child, "guid", out str_guid);
                    if (obj_currentnode.SelectNodes(str_nodename + "/row[@guid='" + str_guid + "']").Count == 0)
                    {
                        obj_xmllist = obj_currentnode.SelectNodes(str_nodename);
                        // When the current form has no element for that group, the removed row is
                        // not recorded.
                        if (obj_xmllist.Count > 0)
                        {
                            obj_insert = obj_xmllist[0];
                            Fendetec.Util.xmlutil.appendnode(null, obj_insert, obj_child.OuterXml, "", false, out obj_insert1);
                            if (obj_insert1 != null)
                            {
                                Fendetec.Util.xmlutil.setattribute(null, obj_insert1, "rowdel", "1");
                            }
                            obj_insert = null;
                            obj_insert1 = null;
                        }
                        obj_xmllist = null;

                    }

                }

            }
            obj_nodes = null;

        }
        //check the added nodes
        private void checkaddednodes(XmlNode obj_initialnode, XmlNode obj_currentnode)
        {

            // Marks rows of the current form whose guid is missing from the same group of the
            // initial form with rowadd="1"; in the example above, c is marked. Rows copied back by
            // checkremovednodes carry guids from the initial form, so they are not marked.
            string str_nodename = "";
            string str_guid = "";

            XmlNode obj_child = null;
            XmlNodeList obj_nodes = obj_currentnode.SelectNodes("*/row");

            if (obj_nodes.Count > 0)
            {
                for (int i = 0; i < obj_nodes.Count; i++)
                {
                    obj_child = obj_nodes[i];
                    str_nodename = obj_child.ParentNode.Name;

                    Fendetec.Util.xmlutil.getattribute(null, obj_child, "guid", out str_guid);
                    if (obj_initialnode.SelectNodes(str_nodename + "/row[@guid='" + str_guid + "']").Count == 0)
                    {
                        Fendetec.Util.xmlutil.setattribute(null, obj_child, "rowadd", "1");
                    }
                }

            }
            obj_nodes = null;
        }


        ///<summary>
        ///compares the initial and the current form xml
        ///</summary>
        public string comparexml()
        {

            // Returns the current form xml with rowadd and rowdel marks for each form instance.
            // With no initial xml or no form list, the current xml is returned unchanged, and
            // errors leave whatever was assigned before them.
            string str_returnxml = "";
            workflowformlist obj_forms = null;
            try
            {
                string insitialxml = "";
                string currentxml = "";
                insitialxml = intialformxml;
                currentxml = getcurrentformxml();
                str_returnxml = currentxml;
                if (insitialxml != "" && currentxml != null)
                {
                    XmlDocument intialform = new XmlDocument();
                    // XmlResolver is null on both documents, so no external DTDs or entities are
                    // fetched while parsing.
                    intialform.XmlResolver = null;
                    XmlDocument currentform = new XmlDocument();
                    currentform.XmlResolver = null;

                    obj_forms = forms;
                    if (obj_forms != null)
                    {
                        intialform.LoadXml(insitialxml);
                        currentform.LoadXml(currentxml);

                        //loop thru instanceids and compare each form
                        foreach (workflowform obj_form in obj_forms)
                        {
                            string str_name = obj_form.name;
                            string str_instanceno = obj_form.instanceno;
                            // Each form is matched by id and instance number in both documents; a
                            // form missing from either side is left unmarked.
                            XmlNodeList obj_xmllist = intialform.SelectNodes("//instance[@id='" + str_name + "' and @no='" + str_instanceno + "']");
                            XmlNodeList obj_xmllist1 = currentform.SelectNodes("//instance[@id='" + str_name + "' and @no='" + str_instanceno + "']");
                            if (obj_xmllist.Count > 0 && obj_xmllist1.Count > 0)
                            {
                                XmlNode obj_initialnode = obj_xmllist[0];
                                XmlNode obj_currentnode = obj_xmllist1[0];
                                comparenodes(obj_initialnode, obj_currentnode);

                            }
                            obj_xmllist = null;
                            obj_xmllist1 = null;

                        }
                        // The marks were made on currentform's nodes, so its OuterXml carries
                        // them.
                        str_returnxml = currentform.OuterXml;

                    }
                    obj_forms = null;

                }

            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);

            }
            return str_returnxml;

        }

        //update the workitemxml
        private int updateworkitemxml(string str_xml)
        {
            // Overwrites the workitem row's model_xml with the given xml. Single quotes are
            // doubled, and an N'' literal keeps Unicode characters.
            int int_return = 0;
            string strsql = "";
            try
            {


                strsql = "update " + obj_db.datadb + "wf_workitem " + obj_db.rowlock + " set model_xml=N'" + str_xml.Replace("'", "''") + "' where workitem_id='" + sqlsafe(workitemid) + "'";
                int_return = obj_db.Execute(strsql);

            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }
        /// <summary>
        ///complete the workitem
        /// </summary>
        public int completeworkitem(bool bool_intervention, string transition_instance_id)
        {
            // Throws, and so returns -1, when the instance is not running, even before the
            // existence check. Proceeds when bool_intervention is true or when the finish-mode
            // check allows it.
            int int_return = 0;
            bool bool_return = false;
            bool bool_finish = false;
            string estimateddate = "";


            try
            {

                if (obj_instance.instance_status != (int)workflowinstance.WorkflowStatus.Running)
                {
                    throw new Exception("Error No:10308, Unable to complete the workitem named " + this.name + ", the instance is currently inactive");
                }
                string str_name = this.name;
                if (ifexists == true)
                {
                    bool_return = false;

                    //check the finishmode
                    int_return = check_finishmode(out bool_finish);
                    if (int_return != 0)
                    {
                        return int_return;
                    }
                    if (bool_intervention == true)
                    {
                        //go ahead complete the activity
                        bool_return = true;
                    }
                    else if (bool_finish == true)
                    {
                        bool_return = true;
                    }

                    if (bool_return == true)
                    {

                        //run post scripts
                        int_return = run_post_scripts();
                        // Post scripts run before any status change, so a failing post script
                        // leaves the workitem as it was.
                        if (int_return != 0)
                        {
                            return int_return;
                        }

                        bool bolsave = true;
                        // Compare mode writes the annotated xml straight to the row, then saves
                        // the model with bool_saveworkitem false, which skips workitem_savemodel.
                        if (obj_db.serverconfig.workflowcomparexml() == 1)
                        {
                            string strxml = "";
                            strxml = comparexml();
                            updateworkitemxml(strxml);
                            bolsave = false;

                        }
                        // update status to complete
                        int_return = updatestatus((int)workflowstatus.Completed, transition_instance_id);
                        if (int_return != 0)
                        {
                            return int_return;
                        }

                        //update the workitem event no
                        int_return = witem_addevent((int)Workitemevents.Completed);
                        if (int_return != 0)
                        {
                            return int_return;
                        }


                        // bolsave is true unless compare mode already wrote the row above.
                        int_return = savemodel(bolsave);
                        if (int_return != 0)
                        {
                            return int_return;
                        }

                        //insert into history table
                        int_return = insert_workitemhistory(estimateddate);
                        if (int_return != 0)
                        {
                            return int_return;
                        }
                        // if the execution is queueu activate next activity
                        if (this.execution_type != 1)
                        {
                            // activate the next activity

                            int_return = activate_nextactivity(false, transition_instance_id);


                        }
                    }
                }
            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }


        //activates the next activity
        private int activate_nextactivity(bool bypassloopback, string transition_instance_id)
        {
            // Activity "2" completes the whole instance. Any other activity asks the instance for
            // the workitem that follows this one along the given transition.
            int int_return = 0;
            try
            {

                if (this.activityid == "2")
                {

                    int_return = instance_activate((int)workflowstatus.Completed, (int)workflowinstance.InstanceActivateType.Complete, "", bypassloopback, "");

                }
                else
                {
                    int_return = instance_activate((int)workflowstatus.Running, (int)workflowinstance.InstanceActivateType.Next, workitemid, bypassloopback, transition_instance_id);

                }

            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;

        }
        /// <summary>
        /// Ignores the value passed in: a new history id is generated from the user's key and sent
        /// with the instance and workitem ids to the history procedure.
        /// </summary>
        private int insert_workitemhistory(string workitem_history_id)
        {
            int int_return = 0;

            try
            {
                workitem_history_id = Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid, obj_db);
                int_return = insert_workitem_history(this.instanceid, workitemid, workitem_history_id);

            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }

        //check the incoming for to permit execution satisfied completed
        private int check_incoming(int incoming_trans_type, out bool bool_incoming)
        {
            // Loads the transitions that end at this workitem. Under AllIncome the result is true
            // only when every transition has transit_status 1; any other join type is true as soon
            // as one transition exists. No incoming transitions gives false. Example: statuses 1,
            // 0, 1 under AllIncome give false.
            bool_incoming = false;
            int int_return = 0;
            int int_transtatus = 0;
            ICollection obj_transitioncollection = null;

            try
            {
                workflowtransitionlist obj_transitionlist = new workflowtransitionlist();
                obj_transitionlist.db = this.obj_db;
                obj_transitionlist.loggedinuser = this.obj_user;
                obj_transitionlist.functions = this.obj_workfunction;
                obj_transitionlist.instance = obj_instance;
                obj_transitionlist.scripts = obj_scripts;
                obj_transitionlist.instanceid = this.instanceid;
                int_return = obj_transitionlist.load_byincominglinks(this.workitemid);
                obj_transitioncollection = obj_transitionlist.transitions;
                if (obj_transitioncollection.Count > 0)
                {
                    bool_incoming = true;
                    foreach (workflowtransition objtransition in obj_transitioncollection)
                    {
                        int_transtatus = objtransition.transit_status;
                        if (incoming_trans_type == ((int)IncomingTransition.AllIncome))
                        {
                            if (int_transtatus != 1)
                            {
                                bool_incoming = false;
                                // Clearing the local does not stop the foreach, which holds its
                                // own enumerator. Later transitions cannot turn the flag back to
                                // true under AllIncome.
                                obj_transitioncollection = null;

                            }

                        }
                        else if (incoming_trans_type == ((int)IncomingTransition.SingleIncome))
                        {
                            bool_incoming = true;
                        }
                    }

                }
                obj_transitioncollection = null;




            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }
            return int_return;
        }


        //check if incoming condition is satisfied
        private int check_incomingtransition(out bool bool_incoming)
        {
            // Reads the join type from the model and passes it to check_incoming; the result is
            // copied out unchanged.
            bool_incoming = false;
            int int_return = 0;
            int int_incoming = 0;
            bool bool_return = false;
            try
            {
                int_incoming = this.incoming_transition;

                int_return = check_incoming(int_incoming, out bool_return);
                bool_incoming = bool_return;


            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;

        }

        //check the outgoing transitions
        private int check_outgoingtransition(bool bool_outgoing)
        {
            bool_outgoing = false;
            int int_outgoing = 0;
            int int_return = 0;
            try
            {
                int_outgoing = this.outgoing_transition;

            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }
            return int_return;

        }

        //check the start mode for authorised use
        private int check_startmode(out bool bool_startmode)
        {
            // Automatic start mode and any unknown value report false; only the manual value
            // reports true. activateworkitem needs true on its non-intervention path.
            bool_startmode = false;
            int int_contintue = 0;
            int int_return = 0;
            bool bool_return = false;


            try
            {
                int_contintue = startmode;

                if (int_contintue == ((int)ActivityMode.AutomaticOperation))
                {

                    bool_return = false;
                }
                else if (int_contintue == ((int)ActivityMode.ManualOperation))
                {

                    bool_return = true;
                }


                bool_startmode = bool_return;



            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }
            return int_return;

        }

        //check the finish mode
        private int check_finishmode(out bool bool_finish)
        {

            int int_return = 0;

            bool_finish = true;
            int int_contintue = 0;


            try
            {


                int_contintue = finishmode;



                // The finish mode read above does not affect the result; completion is allowed for
                // every mode.
                bool_finish = true;




            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }
            return int_return;

        }

        //activates an workitem complete depending upon activiytype
        private int activiate_by_activitytype()
        {
            // A milestone is completed at once without intervention, and an operative activity
            // continues by implementation. Other activity types need no further work here.
            int int_return = 0;
            int int_activity = 0;

            try
            {
                int_activity = atype;
                switch (int_activity)
                {
                    case ((int)ActivityType.Milestone):
                        {
                            int_return = completeworkitem(false, "");
                            if (int_return != 0)
                            {
                                return int_return;
                            }
                            break;
                        }
                    case ((int)ActivityType.Operative):
                        {

                            int_return = activate_by_implementation();
                            if (int_return != 0)
                            {
                                return int_return;
                            }
                            break;
                        }

                }
            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }

            return int_return;


        }
        // get the lookups for the internal link
        private int getimportlookup(string str_packageid, out System.Data.DataSet obj_ds)
        {
            // Returns one row per form data link of the package whose parameter is a repeating
            // importlink element. Each row holds form name, element id, form version, master id,
            // instance number and import template id. Errors are logged through the database
            // object under the given label.
            string str_sql = "";
            obj_ds = null;
            int int_return = 0;
            try
            {
                str_sql = "select form_master.form_name,form_parameter.element_id,wf_formdatalink.form_version_id,wf_formdatalink.master_id,wf_formdatalink.instance_no,form_parameter.import_templateid from  " + obj_db.datadb + "wf_formdatalink  wf_formdatalink " + obj_db.nolock + " inner join " + obj_db.configdb + "form_parameter form_parameter " + obj_db.nolock + "  on wf_formdatalink.item_id='" + sqlsafe(str_packageid) + "' and wf_formdatalink.form_version_id=form_parameter.form_version_id  and isrepeat=1" +
                    " and element_type='importlink' inner join " + obj_db.configdb + "form_version form_version " + obj_db.nolock + " on form_version.version_id=form_parameter.form_version_id " +
                    " inner join " + obj_db.configdb + "form_master form_master  " + obj_db.nolock + " on form_master.form_id=form_version.form_id";
                int_return = obj_db.GetDataSet(str_sql, out obj_ds);


            }
            catch (Exception objexception)
            {
                obj_db.logerror(objexception, "Fendetec.Workflow.package.getlockeddocumentlookup", str_sql);
            }
            return int_return;

        }


        /// <summary>
        /// For each import-link repeat in the package's forms, sends every row of that repeat to an
        /// import processor through addtoprocessor. Returns the first nonzero code from
        /// check_formchanges or the lookup.
        /// </summary>
        private int parseinternalimport()
        {
            int int_return = 0;
            string str_filesettingid = "";
            string str_fileversionsettingid = "";
            System.Data.DataSet obj_ds = null;


            try
            {
                string str_formxml1 = obj_instance.model_formxml;

                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                // The instance's form xml is parsed before check_formchanges runs, and the rows
                // below are read from this parsed copy.
                xmldoc.LoadXml(str_formxml1);
                int_return = obj_instance.check_formchanges();
                if (int_return != 0)
                {
                    return int_return;
                }




                int_return = getimportlookup(obj_instance.packageid, out obj_ds);
                if (int_return != 0)
                {
                    return int_return;
                }


                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < obj_ds.Tables[0].Rows.Count; i++)
                        {
                            // Column positions follow the select list in getimportlookup; rows
                            // with an empty form name are skipped.
                            string formname = obj_ds.Tables[0].Rows[i][0].ToString();
                            string repeatname = obj_ds.Tables[0].Rows[i][1].ToString();
                            string formversionid = obj_ds.Tables[0].Rows[i][2].ToString();
                            string masterid = obj_ds.Tables[0].Rows[i][3].ToString();
                            string instanceno = obj_ds.Tables[0].Rows[i][4].ToString();
                            string importid = obj_ds.Tables[0].Rows[i][5].ToString();
                            if (formname != "" && formname != null)
                            {

                                // Selects the rows of the repeat. For form "order", instance 1 and
                                // repeat "lines" the path is //model/instance[@id='order' and
                                // @no='1']/lines/row.
                                XmlNodeList obj_xmllist = xmldoc.SelectNodes("//model/instance[@id='" + formname + "' and @no='" + instanceno + "']" + "/" + repeatname + "/row");
                                //insert the details into excel table along with file
                                if (obj_xmllist.Count > 0)
                                {

                                    for (int k = 0; k < obj_xmllist.Count; k++)
                                    {
                                        XmlNode obj_row = obj_xmllist[k];
                                        // Each row stores its file id and file version id under
                                        // <repeat>_id and <repeat>_vid, for example lines_id and
                                        // lines_vid.
                                        Fendetec.Util.xmlutil.getvalue(null, obj_row, repeatname + "_id", out str_filesettingid);
                                        Fendetec.Util.xmlutil.getvalue(null, obj_row, repeatname + "_vid", out str_fileversionsettingid);
                                        //get the importtemplxml

                                        Fendetec.Portal.importdatatemplate objimporttempl = new Fendetec.Portal.importdatatemplate();
                                        objimporttempl.db = obj_db;
                                        objimporttempl.loggedinuser = obj_user;
                                        // The template is loaded again for every row, and only its
                                        // xml and processorid are kept before it is disposed.
                                        objimporttempl.load(importid);
                                        string str_templatexml = objimporttempl.templatexml;
                                        string str_masterid = objimporttempl.processorid;
                                        objimporttempl.Dispose();

                                        // k is the row's position within the selection, and it
                                        // picks the matching repeat item when the import id is
                                        // written back.
                                        addtoprocessor(masterid,
                    str_masterid, str_filesettingid, str_fileversionsettingid, importid, str_templatexml, formversionid,
                    instanceno, formname, repeatname, k, obj_row, repeatname + "_importid", obj_instance.packageid);
                                    }
                                }
                            }

                        }
                    }
                    obj_ds.Dispose();

                }
                obj_ds = null;
                xmldoc = null;

            }
            catch (Exception objexception)
            {
                obj_db.logerror(objexception, "Fendetec.Workflow.package.parseinternalimport", "");
            }

            return int_return;
        }
        /// <summary>
        /// Registers one import for a file, records its id in the row's &lt;repeat&gt;_importid
        /// element when that element is present, stores a settings xml holding the whole model and
        /// the mapping, and queues it. The data link's master id arrives as str_masterid and the
        /// template's processorid as str_processor.
        /// </summary>
        private int addtoprocessor(string str_masterid, string str_processor, string str_fileid, string str_fileversionid, string str_importemplateid, string str_mappingxml, string str_formversionid, string str_instanceno, string str_formname, string str_repeatname, int int_repeatindex, XmlNode obj_node, string str_elemname, string str_packageid)
        {
            int int_return = 0;
            string str_lockeddocumentid = "";


            Fendetec.Portal.excelimport objexcelimport = new Fendetec.Portal.excelimport();
            objexcelimport.db = obj_db;
            objexcelimport.loggedinuser = obj_user;
            // add returns the new import through the same variable, replacing the object created
            // above. Nothing else happens when it comes back null.
            objexcelimport.add(str_masterid, str_fileid, str_fileversionid, str_importemplateid, workitemid, 1, str_packageid, out objexcelimport);
            if (objexcelimport != null)
            {


                //load the queue
                str_lockeddocumentid = objexcelimport.id;
                //update the node importid
                if (obj_node.SelectNodes(str_elemname).Count > 0)
                {
                    // Walks the model to the form instance, then to repeat item int_repeatindex,
                    // and sets its import-id element. For repeat "lines" and index 2 this is
                    // items[2].elements["lines_importid"].
                    obj_scripts.formbyname_xsl("/model/instance[@id='" + str_formname + "' and @no='" + str_instanceno + "']").elements[str_repeatname].items[int_repeatindex].elements[str_elemname].value = str_lockeddocumentid;

                }
                // Settings layout: <excelimport id="ID"><data>whole model xml</data>mapping
                // xml</excelimport>.
                string str_xml = "<excelimport id=\"" + str_lockeddocumentid + "\"><data>" + modelxml + "</data>" + str_mappingxml + "</excelimport>";

                objexcelimport.updatesettingxml(str_xml);
                //add to queue
                objexcelimport.addtoqueue("00E0070", str_processor, "2401", "24E0101");
                objexcelimport.Dispose();


            }
            objexcelimport = null;

            return int_return;
        }
        //activate by implementations
        private int activate_by_implementation()
        {
            // Dispatches on the implementation code to participants, tools, subflow, child package
            // or excel import. An unlisted code returns 0 without doing anything.
            int int_return = 0;
            int int_implementation = 0;
            try
            {
                string str_activityname = name;
                int_implementation = this.implementation;
                switch (int_implementation)
                {
                    case ((int)Implementation.Resolved):
                        {

                            // Participants are resolved with override 3 before being activated, so
                            // activation works on the resolved list.
                            int_return = resolveparticipants(3);
                            if (int_return != 0)
                            {
                                return int_return;
                            }

                            // activate the participatns if any
                            int_return = activateparticipants();
                            if (int_return != 0)
                            {
                                return int_return;
                            }

                            break;
                        }
                    case ((int)Implementation.Tool):
                        {

                            int_return = activate_by_tools();
                            if (int_return != 0)
                            {
                                return int_return;
                            }
                            break;
                        }
                    case ((int)Implementation.Subflow):
                        {

                            int_return = activatesubflow();
                            if (int_return != 0)
                            {
                                return int_return;
                            }

                            break;

                        }
                    case ((int)Implementation.Package):
                        {
                            int_return = createworkflow();
                            if (int_return != 0)
                            {
                                return int_return;
                            }

                            break;
                        }
                    // The internal excel link runs only when loadexcelfile reads 1, which both
                    // select queries supply as a constant.
                    case ((int)Implementation.InternalExcelLink):
                        {
                            if (this.loadexcelfile == 1)
                            {
                                int_return = parseinternalimport();
                                if (int_return != 0)
                                {
                                    return int_return;
                                }
                            }

                            break;
                        }

                }
            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }

            return int_return;


        }

        //activate tools assigned to the activity 
        private int activate_by_tools()
        {
            // Only the Application tool type has work here; other tool types return 0 without
            // effect.
            int int_return = 0;
            int int_tooltype = 0;
            try
            {

                int_tooltype = this.tooltype;
                switch (int_tooltype)
                {
                    case ((int)Tooltype.Application):
                        {
                            int_return = activate_application();
                            if (int_return != 0)
                            {
                                return int_return;
                            }
                            break;
                        }

                }


            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }

            return int_return;


        }

        //  activate the xprocess created in designer
        private int activate_application()
        {
            // Loads the application and builds its input xml from the In and InOut parameters,
            // then runs it. Out and InOut parameters are mapped back from its output xml when
            // there are any, and the workitem is completed without intervention.
            int int_return = 0;
            string str_outputxml = "";
            string str_inputxml = "";
            string str_applicationid = "";
            DataSet obj_inputdataset = null;
            DataSet obj_outputdataset = null;
            try
            {
                // This default is replaced by param_ipmapping, which empties its output before
                // mapping.
                str_inputxml = "<model />";
                workflowapplication obj_application = this.application;
                str_applicationid = obj_application.applicationid;

                // get the parameters
                int_return = get_witemappl_parameter(str_applicationid, workitemid, out obj_inputdataset, out obj_outputdataset);

                if (int_return != 0)
                {
                    return int_return;
                }
                // get the input xml
                int_return = param_ipmapping(obj_inputdataset, out str_inputxml);
                if (int_return != 0)
                {
                    return int_return;
                }
                if (obj_application != null)
                {
                    obj_application.activate(str_inputxml, out str_outputxml);

                    // update the outputxml
                    if (obj_outputdataset != null)
                    {
                        if (obj_outputdataset.Tables[0].Rows.Count > 0)
                        {
                            // param_opmapping rejects output that does not parse as xml with child
                            // nodes.
                            int_return = param_opmapping(obj_outputdataset, str_outputxml);
                            if (int_return != 0)
                            {
                                return int_return;
                            }
                        }
                    }

                    int_return = completeworkitem(false, "");
                    if (int_return != 0)
                    {
                        return int_return;
                    }

                }
                if (obj_inputdataset != null)
                {
                    // Both parameter datasets are cleared and disposed after the run.
                    obj_inputdataset.Clear();
                    obj_inputdataset.Dispose();
                }
                obj_inputdataset = null;
                if (obj_outputdataset != null)
                {
                    obj_outputdataset.Clear();
                    obj_outputdataset.Dispose();
                }
                obj_outputdataset = null;





            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }

            return int_return;
        }


        //converts the forms to xml
        public string formxsl()
        {
            // Builds an XPath union over all forms of the workitem, visible or not, such as
            // /model/instance[(@id='invoice' and @no='1') or (@id='notes' and @no='2')]. Returns
            // an empty string when there is no form list. Each form and the list are disposed
            // while the string is built.
            string str_return = "";
            workflowformlist obj_forms = null;

            try
            {
                obj_forms = this.forms;
                if (obj_forms != null)
                {
                    str_return = "";
                    foreach (workflowform objform in obj_forms)
                    {
                        if (str_return == "")
                        {
                            str_return = "(@id=" + "'" + objform.name + "'" + " and " + "@no=" + "'" + objform.instanceno + "'" + ")";
                        }
                        else
                        {
                            str_return = str_return + " or " + "(@id=" + "'" + objform.name + "'" + " and " + "@no=" + "'" + objform.instanceno + "'" + ")";
                        }
                        objform.Dispose();
                    }
                    str_return = "/model/instance" + "[" + str_return + "]";
                    obj_forms.Dispose();
                }
                obj_forms = null;
            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);

            }
            return str_return;
        }

        //create subworkflow
        private int createworkflow()
        {
            // Starts a child package from the definition linked to this workitem, seeding it with
            // this workitem's visible form xml. It then copies the child's versions of the same
            // forms back into this model and completes the workitem if the child package reports
            // status 2.
            int int_return = 0;
            string str_definitionid = "";
            string str_xml = "";
            string str_formxml = "";
            string str_inputxml = "";
            int int_linkchild = 0;
            string xslxml = "";

            workflowformlist obj_forms = null;
            workflowpackage obj_package = null;
            try
            {
                //update the node with the data if any and calculate the form's value
                int_return = updatechange();
                if (int_return != 0)
                {
                    return int_return;
                }

                // Reads the child definition id and link_parent flag from wf_child_definition.
                // With no row the id stays empty and nothing is created.
                int_return = get_witem_definitionid(this.workitemid, out str_definitionid, out int_linkchild);
                if (int_return != 0)
                {
                    return int_return;
                }
                if (str_definitionid != "" && str_definitionid != null)
                {
                    //get the form xml
                    get_forms(false, out obj_forms);
                    int_return = getworkitem_formxml(obj_forms, out str_formxml);
                    if (int_return != 0)
                    {
                        return int_return;
                    }
                    if (obj_forms != null)
                    {
                        obj_forms.Dispose();
                    }
                    obj_forms = null;

                    workflowdefinition obj_def = new workflowdefinition();
                    obj_def.db = obj_db;
                    obj_def.loggedinuser = this.loggedinuser;
                    obj_def.functions = obj_workfunction;
                    // link_parent and completepackage are set on the definition before load, and
                    // the visible form xml is given as its default xml.
                    obj_def.linkparent = int_linkchild;
                    obj_def.completepackage = true;
                    obj_def.defaultxml = str_formxml;


                    obj_def.load(str_definitionid);
                    str_xml = obj_def.model_xml;
                    // Form instances in the definition model are replaced by this workitem's
                    // copies of the same id before the package is created.
                    appendXML(str_formxml, str_xml, out str_inputxml);
                    // The parent package id, this workitem id and the user's key are passed to the
                    // new package.
                    int_return = obj_def.createworkflow("", "", loggedinuser.user_kid, str_inputxml, obj_instance.packageid, workitemid, "", "", out obj_package);
                    if (int_return == 0)
                    {
                        // calculate the form's value and set the value in the parents xml
                        xslxml = "";
                        xslxml = formxsl();
                        if (xslxml != "")
                        {
                            // The XPath built from this workitem's forms is applied to the child
                            // package's model, and the result is sunk into this model.
                            obj_package.scripts.model_formxml(xslxml, out str_formxml);
                            //sink the xml
                            int_return = scripts.sinkform(str_formxml);
                            if (int_return != 0)
                            {
                                return int_return;
                            }

                        }

                        if (obj_package.package_status == 2)
                        {
                            // if the package has been completed complete the activity

                            int_return = complete("");
                            if (int_return != 0)
                            {
                                return int_return;
                            }

                        }
                        if (obj_package != null)
                        {
                            obj_package.Dispose();
                        }
                    }
                    obj_package = null;

                }



            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }

            return int_return;
        }



        /// <summary>
        /// Replaces each model/instance of to_xml with the same-id instance from from_xml, when one
        /// exists, and returns the result. Instances without a match are kept as they were. On a
        /// parse error the output stays empty and the error is logged.
        /// </summary>
        public void appendXML(string from_xml, string to_xml, out string str_outputxml)
        {


            XmlDocument xmldoc = null;
            XmlDocument xmldoc1 = null;
            XmlNodeList xmllist = null;
            XmlNodeList xmllist1 = null;
            XmlElement element = null;
            string str_formgroup = "";
            string str_path = "";
            string str_id = "";
            str_outputxml = "";
            try
            {

                str_formgroup = "model/instance";

                xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.LoadXml(to_xml);
                if (xmldoc.HasChildNodes == true)
                {
                    xmldoc1 = new XmlDocument();
                    xmldoc1.XmlResolver = null;
                    xmldoc1.LoadXml(from_xml);

                    xmllist = xmldoc.SelectNodes(str_formgroup);
                    if (xmllist.Count > 0)
                    {
                        foreach (XmlElement obj_node in xmllist)
                        {
                            str_id = obj_node.GetAttribute("id");
                            // Matching is by the id attribute alone, so the instance number plays
                            // no part here.
                            str_path = "model/instance" + "[@id='" + str_id + "']";
                            xmllist1 = xmldoc1.SelectNodes(str_path);
                            if (xmllist1.Count > 0)
                            {
                                element = (XmlElement)obj_node.ParentNode;
                                element.RemoveChild(obj_node);
                                XmlNode obj_appendnode = null;
                                Fendetec.Util.xmlutil.appendnode(null, element, xmllist1.Item(0), out obj_appendnode);
                                obj_appendnode = null;
                                element = null;



                            }
                        }
                    }
                    xmldoc1 = null;
                }


                str_outputxml = xmldoc.OuterXml;
                xmldoc = null;
                xmllist = null;


            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);

            }
        }

        //activates the sub_flow and sets the forms for the sublow
        private int activatesubflow()
        {
            // Loads the subflow instance recorded for this workitem and gives it the parts of this
            // model its forms need, then activates it. It then either sinks the subflow's form xml
            // back while it runs, or completes this workitem once the subflow has completed. Does
            // nothing when no subflow id is recorded.
            int int_return = 0;
            workflowinstance obj_subinstance = null;
            string str_subflowid = "";
            string str_instancexml = "";



            try
            {


                //get the subflow object
                str_subflowid = subflow_id;
                if (str_subflowid != "" && str_subflowid != null)
                {


                    //update the node with the data if any and calculate the form's value
                    int_return = updatechange();
                    if (int_return != 0)
                    {
                        return int_return;
                    }

                    //load a dummy instance object
                    obj_subinstance = new workflowinstance();
                    obj_subinstance.db = this.obj_db;
                    obj_subinstance.loggedinuser = this.loggedinuser;
                    obj_subinstance.functions = this.obj_workfunction;
                    obj_subinstance.instanceid = str_subflowid;

                    // The subflow's scripts start from a model holding only this model's
                    // "workflow" instance, under this workitem's definition and version.
                    obj_subinstance.initialise_scripts(definitionid, definitionversionid, "<model>" + obj_scripts.formbyname("workflow", "", "").xml + "</model>");

                    int_return = obj_subinstance.loadinstance(false);
                    if (int_return != 0)
                    {
                        return int_return;
                    }
                    // get the modelxml of the intance
                    string str_outputsubinstancexml = obj_subinstance.model_formxml;
                    //calculate the sinkin xml
                    int_return = get_instance_model(str_subflowid, this.modelxml, str_outputsubinstancexml, out str_instancexml);
                    if (int_return != 0)
                    {
                        return int_return;
                    }
                    if (str_instancexml != "" && str_instancexml != null)
                    {
                        //parse the instancemode
                        int_return = obj_subinstance.initialise_formxml(str_instancexml);
                        if (int_return != 0)
                        {
                            return int_return;
                        }
                    }
                    //set the instance activated to 1 so that the initial instance will not be executed
                    obj_subinstance.instanceactivated = 1;


                    int_return = obj_subinstance.activate();
                    if (int_return != 0)
                    {
                        return int_return;
                    }

                    int_return = obj_subinstance.updatechange();
                    if (int_return != 0)
                    {
                        return int_return;
                    }
                    //SINK THE SUBFLOW MODEL
                    if (obj_subinstance.instance_status == (int)workflowpackage.PackageStatus.Running)
                    {
                        string str_outputstr_subinstancemodel = "";
                        obj_subinstance.functions.get_formandpackagexml(obj_subinstance.modelxml, out str_outputstr_subinstancemodel);
                        if (str_outputstr_subinstancemodel != "" && str_outputstr_subinstancemodel != null)
                        {
                            obj_scripts.sinkform(str_outputstr_subinstancemodel);
                            if (int_return != 0)
                            {
                                return int_return;
                            }
                        }



                    }
                    else if (obj_subinstance.instance_status == (int)workflowpackage.PackageStatus.Completed)
                    {
                        string str_outputsubinstancemodel = "";
                        obj_subinstance.functions.get_formandpackagexml(obj_subinstance.modelxml, out str_outputsubinstancemodel);
                        //complete the parent also.
                        int_return = subflow_complete(obj_subinstance.instanceid, str_outputsubinstancemodel);

                    }
                    obj_subinstance.Dispose();
                    obj_subinstance = null;


                }


            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }
            return int_return;

        }

        //gets the model to be passed to the subflow instance
        private int get_instance_model(string str_instanceid, string str_xml, string str_existingxml, out string str_model)
        {
            // Queries the form names and instance numbers of the given instance from
            // wf_instance_form. Passes them with both xml strings to getsinkform_xml, whose code
            // becomes the return value.
            int int_return = 0;
            str_model = "";
            DataSet obj_ds = null;
            try
            {
                //seek the forms and its instance no.
                string str_sql = "select form_master.form_name,wf_instance_form.instance_no from " + obj_db.datadb + "wf_instance_form wf_instance_form " + obj_db.nolock + "  inner join " + obj_db.configdb + "form_version form_version " + obj_db.nolock + " on wf_instance_form.instance_id='" + str_instanceid.Replace("'", "''") + "' and wf_instance_form.form_version_id=form_version.version_id" + " inner join " + obj_db.configdb + "form_master form_master " + obj_db.nolock + " on form_version.form_id=form_master.form_id";
                int_return = obj_db.GetDataSet(str_sql, out obj_ds);
                if (int_return != 0)
                {
                    return int_return;
                }


                //now get the model which needs to be passed for the instance.
                return obj_workfunction.getsinkform_xml(obj_ds, str_xml, str_existingxml, out str_model);


            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }
            return int_return;

        }


        //activates the procssor containing the instance
        private int instance_activate(int status_id, int activate_type, string from_workitemid, bool bypassloopback, string transition_id)
        {
            // Next asks the instance for the workitem after from_workitemid. Complete with status
            // Completed completes the instance, passing false when instanceactivated is 1 and true
            // otherwise; any other status calls the parent activity. Other activate types do
            // nothing and return 0.
            int int_return = 0;

            try
            {

                if (activate_type == ((int)workflowinstance.InstanceActivateType.Next))
                {

                    int_return = obj_instance.nextworkitem(from_workitemid, bypassloopback, transition_id);
                    if (int_return != 0)
                    {

                        return int_return;
                    }
                }
                else if (activate_type == ((int)workflowinstance.InstanceActivateType.Complete))
                {
                    if (status_id == ((int)workflowstatus.Completed))
                    {
                        if (obj_instance.instanceactivated == 1)
                        {
                            int_return = obj_instance.completeinstance("", false);
                        }
                        else
                        {
                            int_return = obj_instance.completeinstance("", true);
                        }
                    }
                    else
                    {
                        int_return = obj_instance.callparent_activity();
                    }

                    if (int_return != 0)
                    {
                        return int_return;
                    }


                }
            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }


            return int_return;


        }

        //resolves all the participants
        internal int resolveparticipants(int int_override)
        {
            // Resolves each participant whose delstatus is 0. For a queue that has not been
            // accepted, only group participants are resolved; otherwise every participant except
            // queue-type ones. Example: an unaccepted queue with group G and user U resolves only
            // G.
            int int_return = 0;
            workflowparticipantlist obj_participants = null;
            bool bolreload = false;
            try
            {

                int_return = getparticipants(int_override, out obj_participants);
                if (int_return != 0)
                {
                    return int_return;
                }
                if (obj_participants != null)
                {
                    foreach (workflowparticipant obj_par in obj_participants)
                    {
                        if (obj_par.delstatus == 0)
                        {
                            if (this.isqueue == true && this.queueactivated == 0)
                            {
                                if (obj_par.participant_type == ((int)workflowparticipant.usertype.Group))
                                {
                                    //resolve only groups.
                                    int_return = obj_par.resolve_participants(0);
                                    if (int_return != 0)
                                    {
                                        return int_return;
                                    }
                                    bolreload = true;
                                }

                            }
                            else if (obj_par.participant_type != ((int)workflowparticipant.usertype.Queue))
                            {
                                int_return = obj_par.resolve_participants(0);
                                if (int_return != 0)
                                {
                                    return int_return;
                                }
                                bolreload = true;

                            }
                        }
                    }

                    //load the participants collections again.
                    if (bolreload == true)
                    {
                        // The list is reloaded through loadparticipants, which asks for override 2
                        // regardless of int_override, and only when something was resolved.
                        int_return = loadparticipants();
                    }




                }
                obj_participants = null;



            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }

            return int_return;



        }
        //activates all the participants
        public int activateparticipants()
        {
            // Runs only for non-queue workitems or accepted queues. Loads participants with
            // override 3 and activates each non-deleted participant of type Queue, stopping at the
            // first nonzero code.
            int int_return = 0;
            workflowparticipantlist obj_participants = null;
            try
            {
                if (this.isqueue == false || this.queueactivated == 1)
                {
                    int_return = getparticipants(3, out obj_participants);
                    if (int_return != 0)
                    {
                        return int_return;
                    }

                    if (obj_participants != null)
                    {
                        foreach (workflowparticipant obj_par in obj_participants)
                        {
                            if (obj_par.participant_type == ((int)workflowparticipant.usertype.Queue))
                            {
                                if (obj_par.delstatus == 0)
                                {
                                    int_return = obj_par.activate();
                                    if (int_return != 0)
                                    {
                                        return int_return;
                                    }
                                }


                            }
                        }
                        obj_participants.Dispose();

                    }
                    obj_participants = null;
                }


            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }

            return int_return;



        }

        /// <summary>
        /// bool_complete becomes false when another queue-type participant of this workitem is on a
        /// different transition or on none. It stays true when the query returns no dataset.
        /// </summary>
        private int check_otherparticipants(string transition_instance_id, out bool bool_complete)
        {
            int int_return = 0;
            bool_complete = true;
            DataSet obj_ds = null;

            try
            {
                int_return = get_par_othertransit(this.workitemid, transition_instance_id, (int)workflowparticipant.usertype.Queue, out obj_ds);
                if (int_return != 0)
                {
                    return int_return;
                }
                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        bool_complete = false;
                    }
                    obj_ds.Clear();
                    obj_ds.Dispose();
                }
                obj_ds = null;



            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }

            return int_return;



        }


        /// <summary>
        ///check  the participants actions
        /// </summary>
        public int checkparticipants(out bool bool_workitem, string transition_instance_id)
        {
            // Decides whether the participants' actions complete the workitem. FirstComplete with
            // a transition completes only when check_otherparticipants finds no other queue
            // participant elsewhere. FirstComplete without a transition, AllMustComplete and any
            // other action value all complete with intervention.
            int int_return = 0;
            int int_participantaction = 0;
            bool bool_return = true;
            bool_workitem = false;

            try
            {

                int_participantaction = this.participant_action;
                switch (int_participantaction)
                {
                    case ((int)ParticipantAction.FirstComplete):
                        {
                            if (transition_instance_id != "" && transition_instance_id != null)
                            {

                                int_return = check_otherparticipants(transition_instance_id, out bool_return);
                                if (int_return != 0)
                                {
                                    return int_return;

                                }
                            }
                            break;

                        }
                    case ((int)ParticipantAction.AllMustComplete):
                        {
                            bool_return = true;

                            break;

                        }


                }
                if (bool_return == true)
                {
                    int_return = completeworkitem(true, transition_instance_id);
                    if (int_return != 0)
                    {
                        return int_return;
                    }
                }

            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }
            return int_return;
        }

        //sets the comparexml
        public void setcomparexml()
        {
            // Records the current values of each form as previous values in the script document.
            // run_pre_scripts calls it in compare mode before the pre script runs.
            workflowformlist obj_forms = null;
            try
            {
                obj_forms = forms;
                if (obj_forms != null)
                {
                    foreach (workflowform obj_form in obj_forms)
                    {
                        LantaNia.form objform = obj_scripts.getdocument.form_getform(obj_form.name, obj_form.instanceno);
                        obj_scripts.getdocument.setpreviousvalue(objform);
                        objform = null;
                    }
                }
                obj_forms = null;

            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);

            }
        }

        //run the pre scripts
        private int run_pre_scripts()
        {
            int int_return = 0;
            // Script element name: activity_<processid>_<activityid>_pre, for example
            // activity_P7_4_pre for process P7 and activity 4. Nothing runs when there is no
            // script text or no model.
            string str_elementname = "activity_" + this.processid + "_" + this.activityid + "_pre";
            try
            {
                // Compare mode snapshots the forms before the pre script can change them.
                if (obj_db.serverconfig.workflowcomparexml() == 1)
                {
                    setcomparexml();
                }

                string str_code = pre_script_text;
                if (obj_scripts != null && str_code != "")
                {
                    // The current workitem is set first, so the script executes against this
                    // workitem.
                    obj_scripts.setcurrentworkitem(this.workitemid);
                    int_return = obj_scripts.executecode(str_elementname);


                }


            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }
            return int_return;
        }

        //run the post active scripts
        private int run_postactive_scripts()
        {
            int int_return = 0;
            // Same pattern with the _postactive suffix. Callers set the current action before the
            // call and clear it afterwards, so one script serves every action.
            string str_elementname = "activity_" + this.processid + "_" + this.activityid + "_postactive";
            try
            {

                string str_code = postactive_script_text;
                if (obj_scripts != null && str_code != "")
                {
                    obj_scripts.setcurrentworkitem(this.workitemid);
                    int_return = obj_scripts.executecode(str_elementname);


                }


            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }
            return int_return;
        }

        //run the post scripts
        private int run_post_scripts()
        {
            int int_return = 0;
            // Same pattern with the _post suffix; completeworkitem runs it before the status
            // changes.
            string str_elementname = "activity_" + this.processid + "_" + this.activityid + "_post";
            try
            {

                string str_code = post_script_text;
                if (obj_scripts != null && str_code != "")
                {
                    obj_scripts.setcurrentworkitem(this.workitemid);
                    int_return = obj_scripts.executecode(str_elementname);


                }


            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }
            return int_return;
        }


        //returns the mapped xml
        private int param_ipmapping(DataSet obj_dataset, out string str_inputopxml)
        {
            // Builds the application's input xml from the input parameter rows through
            // workflowmapping, which is disposed right after.
            int int_return = 0;
            str_inputopxml = "";

            try
            {
                workflowmapping obj_mapping = new workflowmapping();
                obj_mapping.db = this.obj_db;
                obj_mapping.loggedinuser = this.obj_user;
                obj_mapping.instance = obj_instance;
                obj_mapping.scripts = this.obj_scripts;
                obj_mapping.functions = this.obj_workfunction;
                int_return = obj_mapping.get_inputxml( obj_dataset, out str_inputopxml);
                obj_mapping.Dispose();

            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }
            return int_return;
        }

        //check weither the outputxml is valid xml
        private bool validatexml(string str_outputxml)
        {
            // True only when the text parses as xml with at least one child node; any parse
            // exception gives false.
            bool bool_return = false;
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.LoadXml(str_outputxml);
                if (xmldoc.HasChildNodes == true)
                {
                    bool_return = true;
                }

            }

            catch (Exception)
            {
                bool_return = false;

            }
            return bool_return;

        }


        //maps the parameter
        private int param_opmapping(DataSet obj_output, string str_outputxml)
        {
            // Invalid output throws, and the catch logs the text and turns it into -1.
            int int_return = 0;
            try
            {
                if (validatexml(str_outputxml) == false)
                {
                    throw (new Exception("Output xml invalid: " + str_outputxml));
                }

                workflowmapping obj_mapping = new workflowmapping();
                obj_mapping.db = this.obj_db;
                obj_mapping.loggedinuser = this.obj_user;
                obj_mapping.instance = obj_instance;
                obj_mapping.scripts = this.obj_scripts;
                obj_mapping.functions = this.obj_workfunction;
                int_return = obj_mapping.setoutputxml(obj_output, str_outputxml);
                obj_mapping.Dispose();

            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }
            return int_return;
        }

        /// <summary>
        /// update the change count
        /// </summary>
        public int updatechange()
        {
            // Delegates to the owning instance while the workitem is loaded; returns 0 otherwise.
            int int_return = 0;
            try
            {
                if (ifexists == true)
                {
                    string str_modelxml = modelxml;
                    int_return = obj_instance.updatechange();
                }
            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;

        }


        //gets the workitem
        private int get_workitem(string workitem_id, out string str_xml, out bool bool_exist)
        {
            // Builds the workitem's model xml from its row joined to instance and package, limited
            // to the current tenant, with optional script and replicate settings from the
            // definition version. getmodelxml returns the xml and whether a row exists.
            str_xml = "";
            bool_exist = false;
            int strreturn = 0;
            String str_sql = "";

            try
            {

                //load the workitem

                str_sql = "select wf_workitem.instance_id instanceid,wf_workitem.activity_id activityid,wf_workitem.workitem_id workitemid,wf_workitem.workitem_status status, wf_workitem.workitem_psd  plannedstartdate,wf_workitem.workitem_ped plannedenddate,wf_workitem.workitem_esd  estimatedstartdate,wf_workitem.workitem_eed  estimatedenddate, wf_workitem.workitem_asd  actualstartdate,wf_workitem.workitem_aed actualenddate,wf_workitem.activity_name name,wf_workitem.activity_description description,wf_workitem.workitem_type type,wf_workitem.workitem_startmode startmode,wf_workitem.workitem_endmode finishmode,wf_workitem.workitem_implementation implementation,wf_workitem.workitem_limit limit,wf_workitem.workitem_duration_unit durationunit,wf_workitem.workitem_priority priority,workitem_extended_attr extendedattribute,wf_workitem.participant_action_type participantactiontype, wf_workitem.workitem_join_transition incomingtransition,wf_workitem.workitem_split_transition outgoingtransition,wf_workitem.activity_tool_type tooltype,wf_workitem.model_xml formxml,wf_workitem.model_xml initialxml,wf_workitem.max_instance maxinstanceno,wf_workitem.instance_no instanceno,wf_workitem.ismilestone milestone,wf_workitem.execution_type execution_type,wf_workitem.isqueue isqueue,wf_workitem.queue_activated queue_isactivated, wf_workitem.data_update dataupdate,wf_workitem.isreplicate,wf_workitem.replicated,wf_workitem.hasreadonly,wf_workitem.hasdeadline,wf_workitem.hasform,wf_definitionver_scripts.pre_script_text prescripttext,wf_definitionver_scripts.pre_script_language prescriptlanguage,wf_definitionver_scripts.post_script_text postscripttext,wf_definitionver_scripts.post_script_language  postscriptlanguage,wf_definitionver_scripts.post_active_text postactivescripttext,wf_definitionver_scripts.post_active_lang postactivescriptlanguage, wf_defver_activity_replicate.replicate_max,wf_defver_activity_replicate.replicate_cond,wf_defver_activity_replicate.replicate_lang,wf_defver_activity_replicate.rep_key,wf_defver_activity_replicate.parameter, wf_workitem.time_taken timetaken,1 minoccurance,accepted_date accepteddate,wf_instance.process_id as 'process_id',wf_package.definition_id as definition_id,wf_package.cur_versionid as cur_versionid,1 as 'loadexcel' from " + obj_db.datadb + "wf_workitem wf_workitem " + obj_db.nolock + " inner join " + obj_db.datadb + "wf_instance wf_instance " + obj_db.nolock
                    + " on wf_workitem.workitem_id='" + sqlsafe(workitem_id) + "' and wf_workitem.instance_id=wf_instance.instance_id " 
                    + " inner join " + obj_db.datadb + "wf_package wf_package " + obj_db.nolock 
                    + " on wf_instance.package_id=wf_package.package_id and wf_package.tenant_id='" + obj_db .tenantid +"' " 
                    + " left outer join " + obj_db.configdb + "wf_definitionver_scripts wf_definitionver_scripts " + obj_db.nolock + " on  wf_package.cur_versionid=wf_definitionver_scripts.def_versionid and wf_definitionver_scripts.process_id=wf_instance.process_id and wf_definitionver_scripts.activity_id=wf_workitem.activity_id "
                    + "  left outer join " + obj_db.configdb + "wf_defver_activity_replicate wf_defver_activity_replicate " + obj_db.nolock + " on  wf_package.cur_versionid=wf_defver_activity_replicate.def_versionid and wf_defver_activity_replicate.process_id=wf_instance.process_id and wf_defver_activity_replicate.activity_id=wf_workitem.activity_id ";

                // Column aliases become element names in the xml, so renaming an alias breaks the
                // getter that reads it.
                strreturn = obj_db.getmodelxml(str_sql, "workitem", out str_xml, out bool_exist);

            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                strreturn = -1;
            }
            return strreturn;


        }

        //gets the workitem
        private int get_workitem(string str_packageid, string str_processid, string str_activityid, out string str_xml, out bool bool_exist, out string str_workid)
        {
            // Finds the workitem of the given activity in the instance of the given process within
            // the given package. The select list has no initialxml column, and getmodelxml also
            // returns the row's workitemid value.
            str_xml = "";
            str_workid = "";
            bool_exist = false;
            int strreturn = 0;
            String str_sql = "";

            try
            {
                str_sql = "select wf_workitem.instance_id instanceid,wf_workitem.activity_id activityid,wf_workitem.workitem_id workitemid,wf_workitem.workitem_status status, wf_workitem.workitem_psd  plannedstartdate,wf_workitem.workitem_ped plannedenddate,wf_workitem.workitem_esd  estimatedstartdate,wf_workitem.workitem_eed  estimatedenddate, wf_workitem.workitem_asd  actualstartdate,wf_workitem.workitem_aed actualenddate,wf_workitem.activity_name name,wf_workitem.activity_description description,wf_workitem.workitem_type type,wf_workitem.workitem_startmode startmode,wf_workitem.workitem_endmode finishmode,wf_workitem.workitem_implementation implementation,wf_workitem.workitem_limit limit,wf_workitem.workitem_duration_unit durationunit,wf_workitem.workitem_priority priority,workitem_extended_attr extendedattribute,wf_workitem.participant_action_type participantactiontype, wf_workitem.workitem_join_transition incomingtransition,wf_workitem.workitem_split_transition outgoingtransition,wf_workitem.activity_tool_type tooltype,wf_workitem.model_xml formxml,wf_workitem.max_instance maxinstanceno,wf_workitem.instance_no instanceno,wf_workitem.ismilestone milestone,wf_workitem.execution_type execution_type,wf_workitem.isqueue isqueue,wf_workitem.queue_activated queue_isactivated, wf_workitem.data_update dataupdate,wf_workitem.isreplicate,wf_workitem.replicated,wf_workitem.hasreadonly,wf_workitem.hasdeadline,wf_workitem.hasform,wf_definitionver_scripts.pre_script_text prescripttext,wf_definitionver_scripts.pre_script_language prescriptlanguage,wf_definitionver_scripts.post_script_text postscripttext,wf_definitionver_scripts.post_script_language  postscriptlanguage,wf_definitionver_scripts.post_active_text postactivescripttext,wf_definitionver_scripts.post_active_lang postactivescriptlanguage, wf_defver_activity_replicate.replicate_max,wf_defver_activity_replicate.replicate_cond,wf_defver_activity_replicate.replicate_lang,wf_defver_activity_replicate.rep_key,wf_defver_activity_replicate.parameter, wf_workitem.time_taken timetaken,1 minoccurance,accepted_date accepteddate,wf_instance.process_id as 'process_id',wf_package.definition_id as definition_id,wf_package.cur_versionid as cur_versionid,1 as 'loadexcel' from "
                    + " " + obj_db.datadb + "wf_package wf_package " + obj_db.nolock + " inner join "
                    + " " + obj_db.datadb + "wf_instance wf_instance " + obj_db.nolock + " on wf_package.package_id='" + sqlsafe(str_packageid) + "' and wf_package.package_id=wf_instance.package_id and wf_instance.process_id='" + sqlsafe(str_processid) + "' inner join " + obj_db.datadb + "wf_workitem wf_workitem " + obj_db.nolock + " on wf_instance.instance_id=wf_workitem.instance_id and wf_workitem.activity_id='" + sqlsafe(str_activityid) + "' "
                    + " left outer join " + obj_db.configdb + "wf_definitionver_scripts wf_definitionver_scripts " + obj_db.nolock + " on  wf_package.cur_versionid=wf_definitionver_scripts.def_versionid and wf_definitionver_scripts.process_id=wf_instance.process_id and wf_definitionver_scripts.activity_id=wf_workitem.activity_id "
                    + " left outer join " + obj_db.configdb + "wf_defver_activity_replicate wf_defver_activity_replicate " + obj_db.nolock + " on  wf_package.cur_versionid=wf_defver_activity_replicate.def_versionid and wf_defver_activity_replicate.process_id=wf_instance.process_id and wf_defver_activity_replicate.activity_id=wf_workitem.activity_id ";
                strreturn = obj_db.getmodelxml(str_sql, "workitem", "workitemid", out str_xml, out bool_exist, out str_workid);

            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                strreturn = -1;
            }
            return strreturn;


        }

        //insert the workitem hyistory
        private int insert_workitem_history(string instance_id, string workitem_id, string workitem_history_id)
        {
            // Calls the history procedure in the log database with the instance, workitem and
            // history ids. The data database prefix goes as the last plain argument.
            int int_return = 0;
            string str_procname = "";
            try
            {
                str_procname = obj_db.logdb + "wf_workitem_insert_history";
                int_return = obj_db.ExecuteProcedure(str_procname, "'" + sqlsafe(instance_id) + "','" + sqlsafe(workitem_id) + "','" + sqlsafe(workitem_history_id) + "','" + obj_db.datadb + "'");


            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }

        //gets the subflow instance associated with the workitem
        private int get_workitem_subflowid(string workitem_id, out string data_id)
        {
            // Reads one subflow instance id for the workitem from wf_subflows; data_id stays empty
            // if the lookup throws.
            data_id = "";
            int int_return = 0;

            try
            {

                int_return = obj_db.GetSingleValue("select subflow_instance_id from " + obj_db.datadb + "wf_subflows " + obj_db.nolock + "  where workitem_id='" + sqlsafe(workitem_id) + "'", 0, out data_id);


            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }

        //gets the other participants of the workitem
        private int get_par_othertransit(string workitem_id, string transition_instance_id, int user_type, out System.Data.DataSet obj_dataset)
        {
            // Selects participants of the given type on this workitem whose transition differs
            // from the given one or is null.
            obj_dataset = null;
            int int_return = 0;
            string str_sql = "";
            try
            {
                str_sql = "select participant_instance_id from " + obj_db.datadb + "wf_participant " + obj_db.nolock + "  where workitem_id='" + sqlsafe(workitem_id) + "'  and participant_type=" + user_type + " and (transition_instance_id<>'" + sqlsafe(transition_instance_id) + "' or transition_instance_id is null)";
                int_return = obj_db.GetDataSet(str_sql, out obj_dataset);

            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }

        //updates the workitem status
        private int update_workitem_status(string instance_id, string workitem_id, int status_id, string estimated_date, string transition_id)
        {
            // Null and empty transition ids are both sent as an empty string, and status_id goes
            // in as a bare number.
            int int_return = 0;
            string str_transid = "";
            try
            {
               
                if ((transition_id == "" || transition_id == null))
                {
                    str_transid = "";
                }
                else
                {
                    str_transid = transition_id;
                }

                int_return = obj_db.ExecuteProcedure(obj_db.datadb + "wf_updateworkitem_status", "'" + sqlsafe(instance_id) + "','" + sqlsafe(workitem_id) + "'," + status_id + ",'" + sqlsafe(estimated_date) + "','" + sqlsafe(str_transid) + "'");


            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }
        //add a form to the workitem
        private int witem_addform(string workitem_id, string form_id)
        {
            // Calls wf_witem_addform with the workitem and form ids, quotes doubled.
            int int_return = 0;

            try
            {

                int_return = obj_db.ExecuteProcedure(obj_db.datadb + "wf_witem_addform", "'" + sqlsafe(workitem_id) + "','" + sqlsafe(form_id) + "'");


            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }

        //get the associated application id of the form 
        private int get_workitem_application(string workitem_id, out string data_id)
        {
            // Reads one application instance id for the workitem from wf_workitem_tools; data_id
            // stays empty if the lookup throws.
            int int_return = 0;
            string str_sql = "";
            data_id = "";
            try
            {
                str_sql = "select application_instance_id applicationinstanceid from  " + obj_db.datadb + "wf_workitem_tools wf_workitem_tools " + obj_db.nolock + "  where  wf_workitem_tools.workitem_id='" + sqlsafe(workitem_id) + "'";

                int_return = obj_db.GetSingleValue(str_sql, 0, out data_id);

            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }

        //gets the associated parmeters
        private int get_witemappl_parameter(string application_instanceid, string workitem_id, out DataSet obj_inputdataset, out DataSet obj_outputdataset)
        {
            // Runs two queries over the application's parameters in the instance's definition
            // version. In and InOut rows feed the input dataset, Out and InOut rows feed the
            // output dataset, so InOut parameters appear in both.
            obj_inputdataset = null;
            obj_outputdataset = null;
            int int_return = 0;
            string str_sql = "";
            try
            {
                str_sql = "select form_master.form_name,wf_defver_appl_parameter.parameter_id,wf_defver_appl_parameter.parameter_mode,form_parameter.element_id  from " + obj_db.configdb + "wf_defver_appl_parameter wf_defver_appl_parameter " + obj_db.nolock + " inner join " + obj_db.configdb + "form_parameter form_parameter " + obj_db.nolock + " on  wf_defver_appl_parameter.application_id='" + sqlsafe(application_instanceid) + "' and wf_defver_appl_parameter.def_versionid='" + sqlsafe(obj_instance.definitionversionid) + "' and  wf_defver_appl_parameter.parameter_mode in (" + (int)workflowmapping.parametermode.InOut + "," + (int)workflowmapping.parametermode.In + ") and wf_defver_appl_parameter.parameter_id=form_parameter.parameter_id " + " inner join " + obj_db.configdb + "form_version form_version " + obj_db.nolock + " on form_parameter.form_version_id = form_version.version_id" + " inner join " + obj_db.configdb + "form_master form_master " + obj_db.nolock + " on form_version.form_id=form_master.form_id";

                int_return = obj_db.GetDataSet(str_sql, out obj_inputdataset);
                str_sql = "select form_master.form_name,wf_defver_appl_parameter.parameter_id,wf_defver_appl_parameter.parameter_mode,form_parameter.element_id  from " + obj_db.configdb + "wf_defver_appl_parameter wf_defver_appl_parameter " + obj_db.nolock + " inner join " + obj_db.configdb + "form_parameter form_parameter " + obj_db.nolock + " on  wf_defver_appl_parameter.application_id='" + sqlsafe(application_instanceid) + "' and wf_defver_appl_parameter.def_versionid='" + sqlsafe(obj_instance.definitionversionid) + "' and  wf_defver_appl_parameter.parameter_mode in (" + (int)workflowmapping.parametermode.Out + "," + (int)workflowmapping.parametermode.InOut + ") and wf_defver_appl_parameter.parameter_id=form_parameter.parameter_id " + " inner join " + obj_db.configdb + "form_version form_version " + obj_db.nolock + " on form_parameter.form_version_id = form_version.version_id" + " inner join " + obj_db.configdb + "form_master form_master " + obj_db.nolock + " on form_version.form_id=form_master.form_id";

                int_return = obj_db.GetDataSet(str_sql, out obj_outputdataset);
            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }

        //gets the associated deadlines
        private int get_witem_deadlineid(string workitem_id, string event_id, out System.Data.DataSet obj_ds)
        {
            // Selects relative deadlines of the workitem whose relative event equals event_id.
            int int_return = 0;
            obj_ds = null;
            string str_sql = "";
            try
            {
                str_sql = "select deadline_instance_id from " + obj_db.datadb + "wf_deadline " + obj_db.nolock + "  where workitem_id='" + sqlsafe(workitem_id) + "' and deadline_type=" + wfconstants.DEADLINE_RELATIVE + " and deadline_relative='" + sqlsafe(event_id) + "'";
                int_return = obj_db.GetDataSet(str_sql, out obj_ds);

            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }

        //gets The workitem definitionid
        private int get_witem_definitionid(string workitem_id, out string data_id, out int int_linkchild)
        {
            // Only the first row is used. link_parent parses to 0 when it is empty or not numeric.
            int_linkchild = 0;
            data_id = "";
            int int_return = 0;
            string str_sql = "";
            DataSet obj_ds = null;

            try
            {
                str_sql = "select wf_child_definition.definition_id,link_parent from " + obj_db.datadb + "wf_child_definition " + obj_db.nolock + "  inner join " + obj_db.configdb + "wf_definition " + obj_db.nolock + " on wf_child_definition.workitem_id='" + sqlsafe(workitem_id) + "' and wf_child_definition.definition_id=wf_definition.definition_id";
                int_return = obj_db.GetDataSet(str_sql, out obj_ds);
                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        data_id = obj_ds.Tables[0].Rows[0][0].ToString();
                        int.TryParse(obj_ds.Tables[0].Rows[0][1].ToString(), out int_linkchild);

                    }
                    obj_ds.Clear();
                    obj_ds.Dispose();


                }
                obj_ds = null;
            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }

        /// <summary>
        ///activated the queue
        /// </summary>
        public int queue_activated()
        {
            // Marks the queue as accepted and records the acceptance time in the model only. It
            // then runs the post-active script under the action activatequeue and clears the
            // action when it succeeds.
            int int_return = 0;


            try
            {
                //update the status 
                obj_scriptworkitem.elements["queue_isactivated"].value = "1";
                obj_scriptworkitem.elements["accepteddate"].value = System.DateTime.Now.ToString();
                //set the present workitem
                obj_scripts.setcurrentworkitem(this.workitemid);
                // trigger activate action on the the queue
                obj_scripts.setcurrentaction("activatequeue");
                int_return = run_postactive_scripts();
                if (int_return != 0)
                {
                    return int_return;
                }
                obj_scripts.setcurrentaction("");

            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }
        /// <summary>
        /// forward the queue
        /// </summary>
        public int forward(string participant_id)
        {
            // Writes a forward history row through the log database procedure with a new history
            // id and the acting user's key. It then runs the post-active script under forwarduser.
            int int_return = 0;
            string str_historyid = "";


            try
            {
                str_historyid = glbfunctions.getuniquenumber(obj_user.user_kid, obj_db);
                int_return = obj_db.ExecuteProcedure(obj_db.logdb + "wf_workitem_history_forward", "'" + sqlsafe(obj_instance.instanceid) + "','" + sqlsafe(this.workitemid) + "','" + sqlsafe(str_historyid) + "','" + sqlsafe(participant_id) + "','" + obj_db.datadb + "','" + sqlsafe(obj_user.user_kid) + "'");
                //execeute the postactive
                //set the present workitem
                obj_scripts.setcurrentworkitem(this.workitemid);
                obj_scripts.setcurrentaction("forwarduser");
                int_return = run_postactive_scripts();
                if (int_return != 0)
                {
                    return int_return;
                }
                obj_scripts.setcurrentaction("");
            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }

        /// <summary>
        /// revoke the queue
        /// </summary>
        public int queue_revoke(string str_participantname)
        {
            // Resets the queue flag in the model and writes a revoke history row with a new
            // history id. It then runs the post-active script under revokequeue.
            int int_return = 0;
            string str_historyid = "";


            try
            {
                //update the status 
                obj_scriptworkitem.elements["queue_isactivated"].value = "0";
                str_historyid = glbfunctions.getuniquenumber(obj_user.user_kid, obj_db);
                int_return = obj_db.ExecuteProcedure(obj_db.logdb + "wf_workitem_history_revoke", "'" + sqlsafe(obj_instance.instanceid) + "','" + sqlsafe(this.workitemid) + "','" + sqlsafe(str_historyid) + "','" + sqlsafe(str_participantname) + "','" + obj_db.datadb + "'");
                //execeute the postactive

                //set the present workitem
                obj_scripts.setcurrentworkitem(this.workitemid);
                obj_scripts.setcurrentaction("revokequeue");
                int_return = run_postactive_scripts();
                if (int_return != 0)
                {
                    return int_return;
                }
                obj_scripts.setcurrentaction("");
            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }
        #region databased
        //add a participant
        private int db_addparticipant(string workitem_id, string participant_name, int participant_type, string participant_desc, string department, string location, string participant_instance_id)
        {
            // The description goes in as an N'' literal. The other text values go through sqlsafe,
            // and the type is sent as a bare number.
            int int_return = 0;
            try
            {
                int_return = (obj_db.ExecuteProcedure(obj_db.datadb + "wf_createparticpant", "'" + sqlsafe(this.workitemid) + "','" + sqlsafe(participant_name) + "'," + participant_type + ",N'" + sqlsafe(participant_desc) + "','" + sqlsafe(department) + "','" + sqlsafe(location) + "','" + sqlsafe(participant_instance_id) + "'"));
            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;
            }
            return int_return;
        }

        //escapes the quotes of a value pasted into sql
        private static string sqlsafe(string str_value)
        {
            // Doubles single quotes for use inside a quoted SQL literal, so it's becomes it''s.
            // Null is returned as null.
            if (str_value == null)
            {
                return str_value;
            }
            return str_value.Replace("'", "''");
        }
        #endregion

        //save form to database
        private int save_modeltotable(workflowformlist obj_forms)
        {
            // Writes nothing to the database. It tags each visible form's node in the script model
            // with Sform="1", finding nodes by instance id, instance number and form version.
            int int_return = 0;

            try
            {
                if (obj_forms == null)
                {
                    return int_return;
                }
                if (obj_forms.items.Count <= 0)
                {
                    return int_return;
                }

                foreach (workflowform objform in obj_forms.items)
                {
                    if (objform.Visible == true)
                    {
                        obj_scripts.formbyname_xsl("/model/instance[@id='" + "form" + "' and " + "instanceid" + "[." + "='" + obj_instance.instanceid + "']" + " and " + "instanceno" + "[." + "='" + objform.instanceno + "']" + " and " + "formversionid" + "[." + "='" + objform.form_versionid + "']" + "]").setattribute("Sform", "1");

                    }
                }

            }
            catch (Exception objexception)
            {
                obj_workfunction.logerror(objexception);
                int_return = -1;

            }
            return int_return;

        }
        // update the form change if any
        public int updateforms(string str_formmodel)
        {
            // Splits a combined form model into per-form xml, saves each form, then saves the
            // workitem model in the mode chosen by workflowcomparexml. An empty or null model does
            // nothing.
            int int_return = 0;
            int int_retvalue = 0;
            string strxml = "";
            try
            {
                if (str_formmodel == "" || str_formmodel==null)
                {
                    return int_return;
                }
                workflowformlist objform_list = null;
                if (this.ifexists == true)
                {
                    objform_list = this.forms;
                    if (objform_list != null)
                    {
                        foreach (workflowform objform in objform_list.items)
                        {
                            string formversionid = objform.form_versionid;
                            string instanceno = objform.instanceno;
                            string name = objform.name;
                            // Extracts one form instance's xml from the combined model by form
                            // name and instance number, then wraps it in a model element for
                            // saveform.
                            strxml = glbfunctions.getinstancexml(str_formmodel, name, instanceno,true);
                            strxml = "<model>" + strxml + "</model>";
                            Fendetec.Util.Log.Debug("updating form " + name + " and xml is " + strxml);
                            // A failure is remembered in int_retvalue, and the loop goes on to the
                            // next form.
                            int_return = saveform(formversionid, instanceno, strxml);
                            if (int_return != 0)
                            {
                                int_retvalue = int_return;
                            }
                            objform.Dispose();
                        }
                        objform_list.Dispose();
                        // Only the last form's code decides whether the model save is skipped,
                        // while an earlier failure still makes the method return nonzero. Example:
                        // form A returns -1 and form B returns 0, so the model is saved and -1 is
                        // returned.
                        if(int_return !=0)
                        {
                            return int_return;
                        }

                        if(this.obj_db.serverconfig.workflowcomparexml()==1)
                        {
                            int_return = this.savemodel(false);
                        }
                        else
                        {
                            int_return = this.savemodel(true);
                        }
                        if (int_return != 0)
                        {
                            int_retvalue = int_return;
                        }
                      
                    }
                    objform_list = null;
                }

            }
            catch (Exception objexception)
            {
                obj_db.logerror(objexception, "Fendetec.Workflow.client.workflowworkitem.updateforms", "");
                int_retvalue = -1;
            }
            return int_retvalue;
        }

        #region Dispose methods

        /// <summary>
        /// Releases owned objects and removes this object from finalization.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// All work happens in the disposing branch, so the finalizer path does nothing and leaves
        /// IsDisposed false.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // Released managed resources 
                    if (bool_instanceinit == true && obj_instance != null)
                    {
                        obj_instance.Dispose();
                    }
                    if (bool_functioninit == true && obj_workfunction != null)
                    {
                        obj_workfunction.Dispose();
                    }
                    if (bool_scriptinit == true && obj_scripts != null)
                    {
                        obj_scripts.Dispose();
                    }
                    // The workitem form is disposed whatever its origin, and all references are
                    // cleared afterwards.
                    if (obj_scriptworkitem != null)
                        obj_scriptworkitem.Dispose();
                    obj_scriptworkitem = null;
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
        /// Calls Dispose(false), which releases nothing.
        /// </summary>
        ~workflowworkitem()
        {
            Dispose(false);
        }
        #endregion




    }
}
