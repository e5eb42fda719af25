/*
 * Turns a stored workflow definition into a running workflow package. load reads the definition
 * row into a DataSet, and the read-only properties index that row by column position.
 * createworkflow then loads scripts from model XML and inserts a package row. It expands the root
 * process into an instance with work items, transitions and deadlines by copying definition tables
 * through INSERT ... SELECT statements, recursing into subflow processes, and then activates the
 * start activity. The db, user, workfunction and scripts objects are shared with every helper
 * created here, and each step returns 0, passes on a nonzero database code, or logs the exception
 * and returns -1.
 */
using System;
using Fendetec.Util;
using Fendetec.Security;
using System.Data;
using System.Xml;

namespace Fendetec.Workflow.Client
{
    /// <summary>
    /// Holds one definition between calls. Callers set db and loggedinuser, create or hand in a
    /// workfunction, call load, and then read the properties or call createworkflow. Dispose
    /// releases only the helpers this object built itself.
    /// </summary>
    public class workflowdefinition : IDisposable
    {
        /// <summary>
        /// Database wrapper handed in by the caller. Every query here runs through it, and it is
        /// passed to each helper created here (workfunction, scripts, participant, package);
        /// Dispose only drops the reference.
        /// </summary>
        private karomidb obj_db;
        /// <summary>
        /// Logged-in user. Its user_kid seeds every id drawn from glbfunctions.getuniquenumber
        /// (packages, instances, work items, participants, transitions, deadlines), and the user is
        /// handed to each helper created here.
        /// </summary>
        private user obj_user;
        /// <summary>
        /// Set at the end of Dispose(true), so a second Dispose call finds it true and does
        /// nothing.
        /// </summary>
        private bool IsDisposed;
        /// <summary>
        /// Workfunction used for model lookup, planned-time calculation, associations and error
        /// logging. Every catch block except those of initialise_workfunction and load logs through
        /// it, so it must be set before the other methods run.
        /// </summary>
        private workfunction obj_workfunction;
        /// <summary>
        /// Result of load. Table 0 holds the definition row, with columns in the order of load's
        /// select, and the properties below read them by index 0 to 4.
        /// </summary>
        private DataSet obj_definition;
        /// <summary>
        /// Scripts object built on first use by initialise_scripts. It is then handed to the
        /// participant and package objects that createworkflow creates, so they all work on the
        /// same loaded model.
        /// </summary>
        private workflowscripts obj_scripts;
        /// <summary>
        /// Read by pkg_activatestart. When true the start participant is completed right after it
        /// is loaded; when false its forms may be saved instead, depending on int_linkparent.
        /// </summary>
        private bool bool_complete;
        /// <summary>
        /// Only the value 1 has an effect. It makes pkg_activatestart sink the submitted XML into
        /// the forms, and it enables link_parentchildforms for child packages.
        /// </summary>
        private int int_linkparent;
        /// <summary>
        /// Default XML given to the workfunction's process model lookup when model_xml builds the
        /// scripts.
        /// </summary>
        private string str_defaultxml;
        /// <summary>
        /// Ownership flags, set only when this class built the matching helper. Dispose disposes a
        /// helper only when its flag is true, so objects handed in through the setters are left for
        /// the caller to release.
        /// </summary>
        private bool bool_functioninit;
        private bool bool_scriptinit;

        /// <summary>
        /// Leaves every field at its default. db, loggedinuser and a workfunction must be supplied
        /// before load, model_xml or createworkflow is used.
        /// </summary>
        public workflowdefinition()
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

        /// <summary>
        /// User passed to every helper this class creates; it must be set before
        /// initialise_workfunction, initialise_scripts or createworkflow, because they read it at
        /// that moment.
        /// </summary>
        public user loggedinuser 
        {
            get {
                return obj_user;
            }
            set {
                obj_user=value;
                }
        }

        /// <summary>
        /// Stores into the same field as the workfunction setter below. It does not set the
        /// ownership flag, so Dispose will not dispose an object supplied here.
        /// </summary>
        public workfunction functions 
        {
            set {
                obj_workfunction=value;
                }
        }

        /// <summary>
        /// Write-only switch read by pkg_activatestart during createworkflow; set it before that
        /// call.
        /// </summary>
        public bool completepackage
        {
            set {
                bool_complete=value;
            }
        }

        /// <summary>
        /// Consumed only by model_xml, which hands it to getmodelxml when building scripts.
        /// </summary>
        public string defaultxml
        {
            set {
                str_defaultxml = value;
            }
        }

        /// <summary>
        /// Write-only; 1 turns on parent linking and form sinking, and any other value leaves both
        /// off.
        /// </summary>
        public int linkparent
        {
            set {
                int_linkparent=value;
            }
        }

        public workflowscripts scripts
        {
            get 
            {
             return obj_scripts;
            }
        }

        /// <summary>
        /// Second setter for the same field as functions, with the same ownership rule.
        /// </summary>
        public workfunction workfunction
        {
            set
            {
                obj_workfunction = value;
            }
        }

        //register workfunction object

        public int initialise_workfunction()
        {
            int int_return = 0;
            try
            {
                // The new workfunction is given the current db and user references, so both must
                // be set before this call.
                obj_workfunction = new workfunction();
                obj_workfunction.db = obj_db;
                obj_workfunction.loggedinuser = obj_user;
                // Marks the workfunction as owned, so Dispose will dispose it.
                bool_functioninit = true;
            }
            catch (Exception ex)
            {
                // Logs through obj_db rather than the workfunction, since the workfunction may not
                // have been built when the failure happened.
                obj_db.logerror(ex, "Fendetec.Workflow.Client.workflowdefinition.initialise_workfunction()", "");
                int_return = -1;
            }
            return int_return;
        }

        //instantiate workflowscripts
        public string definition_model_xml
        {
            // Every path returns an empty string. The getter's only effect is that, when no
            // scripts exist yet, it builds them for the loaded definition and its current version
            // with empty model XML.
            get
            {
                int int_return = 0;
                if (obj_scripts != null)
                {
                    return "";
                }
                int_return = this.initialise_scripts(definition_id, cur_versionid,"");
                if (int_return != 0)
                {
                    return "";
                }
                 return "";
                
            }
            
        }

        /// <summary>
        /// Builds the scripts object on the first call with the given definition and version ids,
        /// wiring in db, workfunction and user. Later calls reuse it whatever ids they pass and
        /// only reload the model XML. Returns 0, or -1 after logging through the workfunction.
        /// </summary>
        public int initialise_scripts(string str_definitionid,string str_defversionid,string str_modelxml)
        {
            int int_return = 0;
            try
            {
                if (obj_scripts == null)
                {
                    obj_scripts = new workflowscripts(str_definitionid, str_defversionid);
                    obj_scripts.db = obj_db;
                    obj_scripts.functions = obj_workfunction;
                    obj_scripts.loggedinuser = obj_user;
                    // Marks the scripts as owned so Dispose releases them.
                    bool_scriptinit = true;
                }
                // Runs on every call, so each caller's model XML replaces what the scripts held
                // before.
                obj_scripts.loadxml(str_modelxml);
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;
        }

        //escape a value for use inside a sql string literal
        private static string sqlescape(string str_value)
        {
            // Doubles every single quote so the value fits inside a '...' SQL literal; for example
            // ab'c becomes ab''c. Null stays null, and string concatenation then adds nothing
            // between the quotes.
            if (str_value == null)
            {
                return null;
            }
            return str_value.Replace("'", "''");
        }

        //load workflow definition
        public int load(String str_definitionid)
        {
            string str_sql = "";
            int int_return = -1;
            try
            {
                // The column order here fixes the indexes read by definition_id (0),
                // definition_name (1), definition_creator (2), definition_versionno (3) and
                // cur_versionid (4). Changing the select order changes what those properties
                // return.
                str_sql = "select definition_id,definition_name,definition_creator,definition_version,cur_versionid from " + obj_db.configdb + "wf_definition "+obj_db.nolock+"  where definition_id='" + sqlescape(str_definitionid) + "'";
                // The GetDataSet code is returned as is. A zero result means the query ran, not
                // that a row was found, so callers check ifexists.
                int_return = obj_db.GetDataSet(str_sql, out obj_definition);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Client.workflowdefinition.load", str_sql);
                int_return = -1;
            }
            return int_return; 
        }

        //definition Exist or not
        public bool ifexists
        {
            get
            {
                // True only once load has produced a table with at least one row. Before load, or
                // when the id matched nothing, the string properties below return null and
                // definition_versionno returns 0.
                if (obj_definition != null && obj_definition.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                return false;
            }

        }
        //definition id
        public String definition_id
        {
            get
            {
                if (this.ifexists)
                {
                // Column 0 of the load query, definition_id. createworkflow also uses it as the
                // process id of the root instance.
                return obj_definition.Tables[0].Rows[0][0].ToString();
                }
                return null;
            }

        }
        //definition name
        public String definition_name
        {
            get
            {
                if (this.ifexists)
                {
                return obj_definition.Tables[0].Rows[0][1].ToString();
                }
                return null;
            }

        }
        //definition creator
        public String definition_creator
        {
            get
            {
                if (this.ifexists)
                {
                return obj_definition.Tables[0].Rows[0][2].ToString();
                }
                return null;
            }

        }
        //definition version
        public int definition_versionno
        {
            get
            {
                int int_tmp = 0;
                if (this.ifexists)
                {
                    // A missing or non-numeric version leaves int_tmp at 0, so 0 stands both for
                    // no definition and for an unparseable value.
                    Int32.TryParse(obj_definition.Tables[0].Rows[0][3].ToString(), out int_tmp);
                }
                return int_tmp;
            }

        }
        //definition version id
        public String cur_versionid
        {
            get
            {
                if (this.ifexists)
                {
                    // Column 4 of the load query. initialise_scripts receives it as the definition
                    // version id.
                    return obj_definition.Tables[0].Rows[0][4].ToString();
                }
                return null;
            }

        }

        public DataSet disabled_elements
        {
            get
            {
                DataSet obj_dataset = null;
                // The definition id serves as the process id and "1" as the start activity,
                // matching how def_createpackage builds the root instance. When no definition is
                // loaded the query is skipped and null comes back, and a failed query also gives
                // null.
                if (this.ifexists && def_get_diabledlements(this.definition_id, "1", out obj_dataset) != 0)
                {
                    return null;
                }
                return obj_dataset;
            }
        }

        /// <summary>
        /// Asks the workfunction for the process model of the loaded definition, seeded with the
        /// given default XML. On an exception it logs and returns an empty string, which
        /// initialise_scripts then loads unchanged.
        /// </summary>
        private string getmodelxml(String str_defaultxml)
        {
            string str_modelxml = "";
            try
            {
                obj_workfunction.get_process_model(str_defaultxml, this.definition_id, out str_modelxml);
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
            }
            return str_modelxml;
        }

        //get package model xml
        public string model_xml
        {
            // Builds scripts from the process model, runs the start activity's pre script, and
            // returns the form XML of the model instances other than the one with id 'workflow'.
            // Returns an empty string when no definition is loaded or when the scripts fail to
            // initialise.
            get
            {
                string str_result = "";
                if (!this.ifexists)
                {
                    return "";
                }
                try
                {
                    // Because initialise_scripts reuses an existing scripts object, a second read
                    // only reloads the model XML into it.
                    int int_return = this.initialise_scripts(this.definition_id,this.cur_versionid,this.getmodelxml(str_defaultxml));
                    if (int_return != 0)
                    {
                        return "";
                    }
                    // Name of the start activity's pre script. For definition id 42 it is
                    // activity_42_1_pre.
                    string str_functionname = "activity_" + this.definition_id + "_1_pre";
                obj_scripts.executecode(str_functionname);
                }
                catch (Exception ex)
                {
                    // An exception while running the script is only logged. The form XML is still
                    // read below from whatever state the scripts reached.
                    obj_workfunction.logerror(ex, "");
                }
                
                // The XPath keeps every model instance except the one whose id is 'workflow'.
                obj_scripts.model_formxml("/model/instance[@id!='workflow']",out str_result);
                return str_result;
            }
        }

        //get package xml
        public string getstartactivityxml()
        {
            // Exceptions escaping model_xml are logged and turned into an empty string.
            try
            {
                return this.model_xml;
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
            }
                return "";
        }
        //add workitem subflows
        private int activity_addsubflows(string package_id,string process_id, string instance_id, string activity_id, String workitem_id)
        {
            // For each subflow process configured on the activity, builds a full child instance
            // through pkg_addinstance with the current instance as parent, then records the
            // subflow against the work item. A subflow whose own activities have subflows expands
            // further the same way, until the configured tree ends.
            int int_return = 0;
            DataSet obj_ds = null;
            int int_count = 0;
            string str_subflow_instanceid = "";
            try
            {
                // Without a workfunction nothing is added and 0 is returned.
                if (obj_workfunction != null)
                {
                    int_return = this.get_def_activity_subflows(process_id, activity_id, out obj_ds);
                    if (int_return != 0)
                    {
                        return int_return;
                    }
                    if (obj_ds != null)
                    {
                        int_count = obj_ds.Tables[0].Rows.Count;
                        for (int int_i = 0; int_i < int_count; int_i++)
                        {
                            // Column 0 is subflow_process_id from get_def_activity_subflows. The
                            // child instance id comes back in str_subflow_instanceid.
                            int_return = this.pkg_addinstance(package_id,obj_ds.Tables[0].Rows[int_i][0].ToString(), instance_id,out str_subflow_instanceid);
                            if (int_return != 0)
                            {
                                return int_return;
                            }
                            // Must follow pkg_addinstance, because the subflow row stores the
                            // child instance id that call just produced.
                            int_return = this.def_addsubflow(process_id, activity_id, workitem_id, obj_ds.Tables[0].Rows[int_i][0].ToString(), str_subflow_instanceid);
                            if (int_return != 0)
                            {
                                return int_return;
                            }
                        }
                        obj_ds.Clear();
                        obj_ds.Dispose();
                    }
                    obj_ds = null;
                }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;

        }
        //add workitem performer
        private int activity_addparticipant(string package_id,string process_id,string activity_id,string workitem_id)
        {
            // Adds one wf_participant row per performer defined for the activity on this process,
            // each with its own participant instance id. Returns the first nonzero insert code,
            // else 0.
            int int_return=0;
            DataSet obj_ds=null;
            string str_perf_instanceid="";
            try
            {
            if(obj_workfunction != null)
            {
                int_return=this.get_def_activity_performer(process_id,activity_id,out obj_ds);
                if(int_return !=0)
                {
                    return int_return;
                }
                if(obj_ds != null)
                {
                    if(obj_ds.Tables[0].Rows.Count > 0)
                    {
                    for(int int_i=0;int_i<obj_ds.Tables[0].Rows.Count;int_i++)
                    {
                        // A fresh id is drawn for every performer row, keyed on the current user.
                        str_perf_instanceid = glbfunctions.getuniquenumber(obj_user.user_kid, obj_db);
                        int_return = this.def_addperformer(process_id, workitem_id, obj_ds.Tables[0].Rows[int_i][0].ToString(), str_perf_instanceid);
                    if(int_return !=0)
                    {
                        return int_return;
                    }
                    }
                    }
                    obj_ds.Clear();
                    obj_ds.Dispose();
                }
                obj_ds=null;
            }
            // Reached only after every insert returned 0, or when there was nothing to insert, so
            // success is set explicitly.
            int_return = 0;
            return int_return;
            }
            catch(Exception ex)
            {
            obj_workfunction.logerror(ex,"");
            int_return=-1;
            }
            return int_return;
        }

        //add workitem tool
        private int activity_addapplication(string process_id,string instance_id,string activity_id,String workitem_id)
        {
            // Wraps def_activity_addapplication so its exceptions are logged and turned into -1.
            int int_return = 0;
           try
           {
                int_return = this.def_activity_addapplication(process_id, instance_id, activity_id, workitem_id);
           }
           catch (Exception ex)
           {
               obj_workfunction.logerror(ex, "");
               int_return = -1;
           }
           return int_return;
        }

        //add work item
        private int ins_addworkitem(string package_id,string process_id,String instance_id)
        {
            // Creates one work item per activity of the process. For activities whose
            // activity_type is 3 it adds extras chosen by activity_implementation: 1 adds
            // performers, 2 adds tools only when activity_tool_type is 1, 3 expands subflows, and
            // 4 records child definitions. Other types or implementation values get the bare work
            // item.
            int int_return = 0;
            string str_workitemid = "";
            DataSet obj_ds = null;
            string str_activity_id="";
            try
            {
            if(obj_workfunction != null)
            {
                    // Columns come back as activity_id, activity_type, activity_implementation and
                    // activity_tool_type, in the index order the checks below read.
                    int_return = this.get_activities(process_id, out obj_ds);
                   if(int_return !=0)
                   {
                           return int_return;
                   }
                    if (obj_ds != null)
                    {
                        if (obj_ds.Tables[0].Rows.Count > 0)
                        {
                            for (int int_index = 0; int_index < obj_ds.Tables[0].Rows.Count; int_index++)
                            {
                                // The id is generated before the insert so the same id can go to
                                // the performer, tool, subflow and child-definition helpers for
                                // this activity.
                                str_workitemid = glbfunctions.getuniquenumber(obj_user.user_kid, obj_db);
                                str_activity_id = obj_ds.Tables[0].Rows[int_index][0].ToString();
                                // The first nonzero code ends the loop and is returned to
                                // pkg_addinstance.
                                int_return = this.def_addworkitem(process_id, package_id, instance_id, str_activity_id, str_workitemid);
                                if (int_return != 0)
                                {
                                    return int_return;
                                }

                                // Convert.ToInt32 throws on an empty or non-numeric value. That
                                // exception is caught below, and the method returns -1.
                                int int_activitytype=Convert.ToInt32(obj_ds.Tables[0].Rows[int_index][1].ToString());

                                //add performer
                                if (int_activitytype == 3)
                                {
                                        // Example: a row (act5, 3, 2, 1) has type 3,
                                        // implementation 2 and tool type 1, so the branch below
                                        // copies tools for the work item. The same row with tool
                                        // type 0 gets no tools.
                                        if (Convert.ToInt32(obj_ds.Tables[0].Rows[int_index][2].ToString()) == 1)
                                    {
                                            int_return = this.activity_addparticipant(package_id, process_id, str_activity_id, str_workitemid);
                                        if (int_return != 0)
                                        {
                                            return int_return;
                                        }
                                    }
                                    else if (Convert.ToInt32(obj_ds.Tables[0].Rows[int_index][2].ToString()) == 2)
                                    {
                                        if (Convert.ToInt32(obj_ds.Tables[0].Rows[int_index][3].ToString()) == 1)
                                        {
                                                int_return = this.activity_addapplication(process_id, instance_id, str_activity_id, str_workitemid);
                                            if (int_return != 0)
                                            {
                                                return int_return;
                                            }
                                        }
                                    }
                                        else if (Convert.ToInt32(obj_ds.Tables[0].Rows[int_index][2].ToString()) == 3)
                                    {
                                        int_return = this.activity_addsubflows(package_id, process_id, instance_id, str_activity_id, str_workitemid);
                                        if (int_return != 0)
                                        {
                                            return int_return;
                                        }
                                    }
                                        else if (Convert.ToInt32(obj_ds.Tables[0].Rows[int_index][2].ToString()) == 4)
                                        {
                                            int_return = this.activity_adddefinition(process_id, str_activity_id, str_workitemid);
                                            if (int_return != 0)
                                            {
                                                return int_return;
                                            }
                                        }
                                }
                            }
                            
                        }
                        obj_ds.Clear();
                        obj_ds.Dispose();
                    }
                    obj_ds = null;
                }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;
        }

        //add deadlines
        private int ins_adddeadline(string package_id,string process_id,String instance_id,int int_process_type)
        {
            // Adds the instance deadlines, one call per deadline defined for the process, each
            // with its own deadline instance id. It must run after ins_addworkitem, because
            // def_adddeadline joins against the instance's work items.
            int int_return = 0;
            string str_deadlineid = "";
            DataSet obj_ds = null;
            try
            {
                if (obj_workfunction != null)
                {
                   int_return= this.get_def_deadline(process_id,out obj_ds);
                   if (int_return != 0)
                   {
                       return int_return;
                   }
                    
                    if (obj_ds != null)
                    {
                        if (obj_ds.Tables[0].Rows.Count > 0)
                        {
                            for (int int_i = 0; int_i < obj_ds.Tables[0].Rows.Count; int_i++)
                            {
                                // A new deadline instance id is drawn for each definition
                                // deadline, and def_adddeadline shares it across that deadline's
                                // work-item rows.
                                str_deadlineid = glbfunctions.getuniquenumber(obj_user.user_kid, obj_db);
                                int_return = this.def_adddeadline(process_id, instance_id, str_deadlineid, obj_ds.Tables[0].Rows[int_i][0].ToString());
                                if (int_return != 0)
                                {
                                    return int_return;
                                }
                            }
                        }
                        obj_ds.Clear();
                        obj_ds.Dispose();
                    }
                    obj_ds = null;
                }
                // Success and database-error codes return here; the return after the catch only
                // carries -1.
                return int_return;
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;
        }

        //add transitions
        private int ins_addtransition(string package_id,string process_id,String instance_id,int int_process_type)
        {
            // Copies each transition defined for the process into the instance, with a new
            // transition instance id each. It runs after the work items exist, because
            // def_addtransition resolves the from and to activities to work item ids.
            int int_return = 0;
            string str_transitionid = "";
            DataSet obj_ds = null;
            try
            {
                if (obj_workfunction != null)
                {
                    int_return = this.get_def_transition(process_id,out obj_ds);
                    if (int_return != 0)
                    {
                        return int_return;
                    }
                    
                    if (obj_ds != null)
                    {
                        if (obj_ds.Tables[0].Rows.Count > 0)
                        {
                            for (int int_i = 0; int_i < obj_ds.Tables[0].Rows.Count; int_i++)
                            {
                                
                                str_transitionid = glbfunctions.getuniquenumber(obj_user.user_kid,obj_db);
                                // Column 0 is the definition transition_id. It is passed as
                                // def_transition_id, so one definition transition is copied per
                                // call.
                                int_return = this.def_addtransition(process_id, str_transitionid, instance_id, obj_ds.Tables[0].Rows[int_i][0].ToString());
                                if (int_return != 0)
                                {
                                    return int_return;
                                }                              
                            }
                        }
                        obj_ds.Clear();
                        obj_ds.Dispose();
                    }
                    obj_ds = null;
                }
                return int_return;
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;
        }

         //add package instance
        private int pkg_addinstance(string package_id, string process_id, string parent_intance_id,out string instance_id)
        {
            // Creates one process instance and all its parts in a fixed order. The instance row
            // and its forms come first, then work items, which may recurse into subflow instances.
            // Transitions and deadlines follow, since both look up work item ids. instance_id is
            // assigned first, so the caller receives it even when a later step fails.
            instance_id = "";
            int int_return = 0;
            int int_processtype = 0;
            try
            {
                instance_id = glbfunctions.getuniquenumber(obj_user.user_kid, obj_db);
                // The process type read here is passed on to the transition and deadline steps; a
                // missing or non-numeric value gives 0.
                int_return = this.get_process_type(process_id, out int_processtype);
                if (int_return != 0)
                {
                    return int_return;
                }
                int_processtype = Convert.ToInt32(int_processtype);
                // parent_intance_id is "0" for the root instance from def_createpackage, and the
                // enclosing instance id for subflow instances.
                int_return = this.def_addinstance(process_id, package_id, instance_id, parent_intance_id);
                if (int_return != 0)
                {
                    return int_return;
                }

            //generate work items
                int_return = this.ins_addworkitem(package_id,process_id, instance_id);
                if (int_return != 0)
                {
                    return int_return;
                }
            //generate transitions
                int_return = this.ins_addtransition(package_id, process_id, instance_id, int_processtype);
                if (int_return != 0)
                {
                    return int_return;
                }

                //generatedeadlines
                int_return = this.ins_adddeadline(package_id, process_id, instance_id, int_processtype);
                if (int_return != 0)
                {
                    return int_return;
                }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;

        }
        //add dependson
        private int ins_add_depends_on(string package_id,string process_id,string instance_id)
        {
            // Copies the dependency rules of the instance's process into wf_instance_dependson in
            // one statement. On each side, type 1 resolves the definition id to the instance's
            // work item for that activity, and type 2 to the instance group with that group id.
            // Because of the left joins, an unmatched side, or any other type, yields a null id
            // rather than dropping the row.
            int int_return = 0;
            string str_query = "";
            try
            {
                str_query = "insert into "+obj_db.datadb+"wf_instance_dependson "+obj_db.rowlock+" (parent_id,parent_type,child_id,child_type)select CASE WHEN parent_type=1 then a.workitem_id "+
                "WHEN parent_type=2 then c.group_instanceid End ,parent_type,CASE WHEN child_type=1 then b.workitem_id " +
                "WHEN child_type=2 then d.group_instanceid End ,child_type " +
                "from "+obj_db.datadb+"wf_instance wf_instance "+obj_db.nolock+" " +
                "inner join "+obj_db.configdb+"wf_definition_dependson wf_definition_dependson "+obj_db.nolock+" "+
                "on wf_instance.instance_id='" + instance_id + "' and wf_instance.process_id=wf_definition_dependson.process_id "+
                "left outer join "+obj_db.datadb+"wf_workitem a "+obj_db.nolock+" "+ //input workitem
                "on wf_instance.instance_id=a.instance_id and wf_definition_dependson.parent_id=a.activity_id "+
                "left outer join "+obj_db.datadb+"wf_workitem b "+obj_db.nolock+" " +//output workitem
                "on wf_instance.instance_id=b.instance_id and wf_definition_dependson.child_id=b.activity_id " +
                "left outer join "+obj_db.datadb+"wf_instance_group c "+obj_db.nolock+" " + //input group
                "on wf_instance.instance_id=c.instance_id and wf_definition_dependson.parent_id=c.group_id  "+
                "left outer join "+obj_db.datadb+"wf_instance_group d "+obj_db.nolock+" " +//output group
                "on wf_instance.instance_id=d.instance_id and wf_definition_dependson.child_id=d.group_id";
                // The Execute code is returned unchanged.
                int_return = obj_db.Execute(str_query);

            }
            catch(Exception ex)
            {
                obj_workfunction.logerror(ex,"");
                int_return=-1;
            }
            return int_return;
        
        
        }

        //add start participant
        private int pkg_insertstart(string creator,string instance_id,string participant_instance_id)
        {
            // Thin wrapper that adds the start participant through db_addstartparticipant.
            int int_return = 0;
            try
            {
                int_return=this.db_addstartparticipant(instance_id,creator,participant_instance_id);
                if (int_return != 0)
                {
                    return int_return;
                }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;
        }
        
        //add start participant to db
        private int db_addstartparticipant(string instance_id,string creator,string participant_instance_id)
        {
            int int_return = 0;
            try
            {
                // Calls the wf_startparticipant procedure with the instance id, creator and
                // participant instance id as quoted literals, in that order.
                int_return = obj_db.ExecuteProcedure(obj_db.datadb + "wf_startparticipant", "'" + instance_id + "','" + sqlescape(creator) + "','"+participant_instance_id+"'");
                if (int_return != 0)
                {
                    return int_return;
                }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;
        }

        //activate start activity
        private int pkg_activatestart(string creator,string package_id,string instance_id,string str_xml)
        {
            // Starts the new package. It adds a start participant with a fresh id, then loads it
            // as a workflowparticipant sharing this object's db, user, scripts and workfunction.
            // int_linkparent and bool_complete then decide whether the submitted XML is sunk into
            // the forms, the participant completed, or the forms just saved.
            int int_return = 0;
            workflowparticipant obj_participant=null;
            string str_dataid="";
            string str_participantinstanceid = "";
            try
            {
                str_participantinstanceid = glbfunctions.getuniquenumber(obj_user.user_kid, obj_db);
                // Looks up the work item of activity "1" in the instance. A failed lookup stops
                // activation before any participant is added.
                int_return = this.get_workitem_byactivity(instance_id, "1", out str_dataid);
                if (int_return != 0)
                {
                    return int_return;
                }
                
                 //add start participant
                int_return=this.pkg_insertstart(creator,instance_id,str_participantinstanceid);
                if(int_return !=0)
                {
                    return int_return;
                }

                obj_participant = new workflowparticipant();
                obj_participant.db = obj_db;
                obj_participant.loggedinuser = obj_user;
                obj_participant.participant_instanceid = str_participantinstanceid;
                obj_participant.scripts = obj_scripts;
                obj_participant.functions = obj_workfunction;
                // The participant has to load before its workitem and instance are reached below.
                int_return = obj_participant.loadparticipant(true);
                if (int_return != 0)
                {
                    return int_return;
                }
                // With int_linkparent 1 the submitted XML is pushed into the scripts, and every
                // form of the instance is saved before any completion.
                if (this.int_linkparent == 1)
                {
                    workflowinstance obj_instance = obj_participant.workitem.instance;
                    obj_scripts.sinkform(str_xml);
                    int_return = obj_instance.saveallforms();
                    if (int_return != 0)
                    {
                        return int_return;
                    }
                }
                // Combined effect: linkparent 1 with complete false saves once, above. linkparent
                // 0 with complete false saves in the else branch. With complete true nothing is
                // saved here, and only complete("") runs.
                if (bool_complete)
                {
                    int_return = obj_participant.complete("");
                    if (int_return != 0)
                    {
                        return int_return;
                    }
                }else{
                    if (int_linkparent!=1)
                    {
                        int_return = obj_participant.workitem.instance.saveallforms();
                        if (int_return != 0)
                        {
                            return int_return;
                        }
                    }
                }
                
                obj_participant.Dispose();
                obj_participant=null;
            }
                catch(Exception ex)
            {
                obj_workfunction.logerror(ex,"");
                int_return=-1;
            }
            return int_return;
        }

        //get work item
        private int get_workitem_byactivity(string instance_id,string activity_id,out string data_id)
        {
            // data_id starts empty and receives column 0 of the single-value query, the
            // workitem_id for that activity in the instance.
            data_id="";
            int int_return=0;
            try
            {
            int_return=obj_db.GetSingleValue("select workitem_id from "+obj_db.datadb+"wf_workitem "+obj_db.nolock+"  where instance_id='"+instance_id+"' and activity_id='"+activity_id+"'",0,out data_id);
            }
            catch(Exception ex)
            {
            obj_workfunction.logerror(ex,"");
            int_return=-1;
            }
            return int_return;
        }
        
        //udpate change to link form instance to package
        private int def_changeforminstance(string package_id, string str_xml)
        {
            // For each instance element directly under the root whose no attribute is not '0',
            // renumbers the package's instance forms and work item forms for that form name from
            // instance_no 0 to the given number. For example, <model><instance id="order"
            // no="3"/></model> sets instance_no 3 on order rows still at 0. Elements without a no
            // attribute fail the XPath test and are skipped.
            int int_return = 0;
            XmlDocument obj_doc = null;
            string str_formid;
            string str_instanceno;
            string str_sql;
            try
            {
                obj_doc = new XmlDocument();
                obj_doc.LoadXml(str_xml);
                if (obj_doc.HasChildNodes)
                {
                    foreach (XmlElement obj_Element in obj_doc.DocumentElement.SelectNodes("instance[@no!='0']"))
                    {
                        // The id attribute is matched against form_master.form_name, not a form
                        // id.
                        str_formid = sqlescape(obj_Element.GetAttribute("id"));
                        str_instanceno = sqlescape(obj_Element.GetAttribute("no"));

                        // Only rows still at instance_no 0 change, so a second run with another
                        // number leaves the first number in place.
                        str_sql = "update " + obj_db.datadb + "wf_instance_form " + obj_db.rowlock + " set instance_no=N'" + str_instanceno + "' "
                                + "where form_version_id in (select version_id from " + obj_db.configdb + "form_version form_version "+obj_db.nolock+","+obj_db.configdb+"form_master form_master "+obj_db.nolock+" where form_master.form_name='" +str_formid + "' and form_master.form_id=form_version.form_id) " +
                                "and instance_no=N'0' and instance_id in (select instance_id from " + obj_db.datadb + "wf_instance wf_instance "+obj_db.nolock+" where package_id='" + package_id + "')";
                        int_return = obj_db.Execute(str_sql);
                        if (int_return != 0)
                        {
                            return int_return;
                        }

                        // Same renumbering for work item forms, reached through the work items of
                        // every instance in the package.
                        str_sql = "update " + obj_db.datadb + "wf_workitem_form " + obj_db.rowlock + " set instance_no=N'" + str_instanceno + "' "
                                + "where form_version_id in (select version_id from " + obj_db.configdb + "form_version form_version "+obj_db.nolock+","+obj_db.configdb+"form_master form_master "+obj_db.nolock+" where form_master.form_name='" + str_formid + "' and form_master.form_id=form_version.form_id) " +
                                "and instance_no=N'0' and workitem_id in (select workitem_id from " + obj_db.datadb + "wf_instance wf_instance "+obj_db.nolock+" inner join "+obj_db.datadb+"wf_workitem wf_workitem "+obj_db.nolock+" on  package_id='" + package_id + "' and wf_instance.instance_id=wf_workitem.instance_id)";
                        int_return = obj_db.Execute(str_sql);
                        if (int_return != 0)
                        {
                            return int_return;
                        }
                    }
                    obj_doc = null;
                }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;
        }
        
        //update data link
        private int link_documents(string package_id, string str_instanceid, XmlElement obj_element)
        {
            // Inserts one wf_documentlink row tying the package, as item_type 1, to the object
            // named in the link element. A link without an objectid, or with an empty one, adds
            // nothing and returns 0.
            int int_return = 0;
            string str_objectid = "";
            string str_objectype = "";
            string str_sql = "";
            try
            {
                // getnodevalue never returns null, so Replace can run directly; single quotes are
                // doubled for the literals below.
                str_objectid = getnodevalue(obj_element, "objectid").Replace("'","''");
                str_objectype = getnodevalue(obj_element, "objecttype").Replace("'", "''");
                if (str_objectid != "" && str_objectid != null)
                {
                    
                        str_sql = "insert into " + obj_db.datadb + "wf_documentlink " + obj_db.rowlock + " (item_id,item_type,object_id,object_type) values  ('" + package_id + "',1,'" + str_objectid + "','" + str_objectype + "')";
                        int_return = obj_db.Execute(str_sql);
                        if (int_return != 0)
                        {
                            return int_return;
                        }
                }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;
        }

        
        //update data link
        private int link_forms(string package_id, string str_instanceid, XmlElement obj_element)
        {
            // Adds a wf_formdatalink row for the package only when the given instance already
            // holds that form version with the same instance number. For example, objectid v7 with
            // instanceno 2 inserts only if wf_instance_form has a row for this instance, v7 and 2.
            int int_return = 0;
            string str_objectid = "";
            string str_objectype = "";
            string str_mastervid = "";
            string str_versionvid = "";
            string str_instanceno = "";
            string str_sql = "";
            string str_count="";
            int int_count = 0;
            try
            {
                str_objectid = getnodevalue(obj_element, "objectid").Replace("'", "''");
                str_objectype = getnodevalue(obj_element, "objecttype").Replace("'", "''");
                str_mastervid = getnodevalue(obj_element, "masterid").Replace("'", "''");
                str_versionvid = getnodevalue(obj_element, "versionid").Replace("'", "''");
                str_instanceno = getnodevalue(obj_element, "instanceno").Replace("'", "''");
                if (str_objectid != "" && str_objectid != null)
                {
                    str_sql = "select count(*) from " + obj_db.datadb + "wf_instance_form  wf_instance_form "+obj_db.nolock+" where instance_id='" + str_instanceid + "' and form_version_id='" + str_objectid + "' and instance_no='"+str_instanceno+"'";
                    int_return = obj_db.GetSingleValue(str_sql,0,out str_count);
                    if (int_return != 0)
                    {
                        return int_return;
                    }
                    // A count that does not parse is treated as 0, so no link is made.
                    if (!int.TryParse(str_count, out int_count))
                    {
                        int_count = 0;
                    }
                    if (int_count > 0)
                    {
                        str_sql = "insert into " + obj_db.datadb + "wf_formdatalink " + obj_db.rowlock + " (item_id,form_version_id,item_type,instance_no,master_id) values  ('" + package_id + "','" + str_objectid + "',1,'" + str_instanceno + "','" + str_mastervid + "')";
                        int_return = obj_db.Execute(str_sql);
                        if (int_return != 0)
                        {
                            return int_return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;
        }

        //get node value
        private string getnodevalue(XmlElement obj_element, string str_node)
        {
            // Returns the inner text of the first node matching the XPath. When nothing matches,
            // or the lookup throws, it returns an empty string, never null; callers depend on that
            // when they call Replace on the result.
            string str_tmp = "";
            XmlNodeList obj_nodelist = null;
            try
            {
                obj_nodelist = obj_element.SelectNodes(str_node);
                if (obj_nodelist.Count > 0)
                {
                    str_tmp = obj_nodelist[0].InnerText;
                }
                obj_nodelist = null;
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
            }
            return str_tmp;
        }

        //linking external data
        private int link_externaldata(string package_id,string str_instanceid, string str_linkxml)
        {
            // Parses the link XML and handles each /source/links/link by its moduleid: "17" goes
            // to link_forms, "2" to link_documents, and other values are skipped. The first
            // nonzero code stops the loop.
            int int_return = 0;
            XmlDocument obj_doc = null;
            XmlNodeList obj_nodelist = null;
            string str_moduleid = "";
            try
            {
                obj_doc = new XmlDocument();
                obj_doc.LoadXml(str_linkxml);
                if (obj_doc.HasChildNodes)
                {
                    obj_nodelist = obj_doc.SelectNodes("/source/links/link");
                    if (obj_nodelist.Count > 0)
                    {
                        foreach (XmlElement obj_element in obj_nodelist)
                        {
                            // The comparison is an exact string match on the moduleid text, so
                            // surrounding whitespace makes the link fall through both branches.
                            str_moduleid = this.getnodevalue(obj_element, "moduleid");
                            if (str_moduleid == "17")
                            {
                                int_return = this.link_forms(package_id,str_instanceid, obj_element);
                                if (int_return != 0)
                                {
                                    return int_return;
                                }
                            }
                            else if (str_moduleid == "2")
                            {
                                int_return = this.link_documents(package_id,str_instanceid, obj_element);
                                if (int_return != 0)
                                {
                                    return int_return;
                                }
                            }
                        }
                    }
                    obj_nodelist = null;
                }
                obj_doc = null;
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;
        }

        //create work flow
        private int def_createpackage(string package_id, string package_name, string package_desc, string package_creator, int int_package_type, string parent_id, bool bool_child, string str_xml,string str_parentworkitemid,string str_linkxml)
        {
            // Builds the whole package in order: package row, root instance (process id equal to
            // the definition id, parent "0"), planned times, parent form links for child packages,
            // external data links, form instance renumbering, then start activation. The linking
            // and renumbering steps update form rows of the package's instances, so the instance
            // tree must exist first.
            int int_return = 0;
            string str_instanceid = "";
            try
            {
                //add package
            int_return=this.def_addpackage(package_id,definition_id,package_name,package_creator,package_desc,int_package_type);
            if(int_return !=0)
            {
            return int_return;
            }
            //add instance
                int_return = this.pkg_addinstance(package_id, definition_id, "0",out str_instanceid);
            if (int_return != 0)
            {
                return int_return;
            }

            //calculate planned time
            int_return = this.obj_workfunction.calculate_planned(package_id, 1);
            if (int_return != 0)
            {
                return int_return;
            }
                //add link
            if (bool_child)
            {
                int_return = this.link_parentchildforms(Convert.ToString(parent_id), package_id, str_parentworkitemid);
                if (int_return != 0)
                {
                    return int_return;
                }
            }
                //link external data
            if (str_linkxml != "" && str_linkxml != null)
            {
                int_return = link_externaldata(package_id, str_instanceid, str_linkxml);
                if (int_return != 0)
                {
                    return int_return;
                }
            }
            // str_xml is the model XML passed to createworkflow; def_changeforminstance reads its
            // instance numbers.
            if (str_xml != "" && str_xml != null)
            {
                int_return = this.def_changeforminstance(package_id, str_xml);
                if (int_return != 0)
                {
                    return int_return;
                }
            }
            //add start participant and complete it.
            int_return = this.pkg_activatestart(package_creator, package_id, str_instanceid, str_xml);
            if (int_return != 0)
            {
                return int_return;
            }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;
        }

        //create work flow
        public int createworkflow(string package_name, string package_desc, string package_creator, string str_model_xml, string parent_id, string workitem_id, string association_id, string str_linkxml, out workflowpackage obj_package)
                {
                    // Public entry point. With a loaded definition it loads scripts from
                    // str_model_xml, marks activity "1" as current, creates a package id and
                    // records an association when parent_id is given. It then builds the package,
                    // loads it into obj_package, applies updatechange when the package loads, and
                    // raises the package event. With no definition loaded nothing happens: it
                    // returns 0 and obj_package stays null.
                    int int_return = 0;
                    string str_packageid = "";
                    bool bool_child = false;
                    obj_package = null;
                    try
                    {
                        if (this.ifexists)
                        {
                            int_return = this.initialise_scripts(definition_id, cur_versionid, str_model_xml);
                            if (int_return != 0)
                            {
                                return int_return;
                            }

                           // Activity "1" is treated as the start activity throughout this class.
                           obj_scripts.activityid = "1";
                            str_packageid = glbfunctions.getuniquenumber(obj_user.user_kid, obj_db);
                            // A non-empty parent_id marks the new package as a child. The
                            // association is recorded before any package rows are inserted.
                            if (parent_id != null && parent_id != "")
                            {
                                //add association
                                obj_workfunction.add_assoc_id(parent_id, association_id, str_packageid, workitem_id);
                                bool_child = true;
                            }
                            int_return = this.def_createpackage(str_packageid, package_name, package_desc, package_creator, 1, parent_id, bool_child, str_model_xml, workitem_id, str_linkxml);
                            if (int_return != 0)
                            {
                                return int_return;
                            }

                            //update package
                            obj_package = new workflowpackage();
                            obj_package.db = obj_db;
                            obj_package.loggedinuser = obj_user;
                            obj_package.functions = obj_workfunction;
                            obj_package.scripts = obj_scripts;
                            obj_package.packageid = str_packageid;
                            // Whether the package row was found is judged by ifexists below, not
                            // by this return code.
                            int_return = obj_package.loadpackage(false);
                            if(obj_package.ifexists)
                            {
                            int_return = obj_package.updatechange();
                            if (int_return != 0)
                            {
                                return int_return;
                            }
                            }
                            
                            //raise event
                            int_return = obj_package.raisevent("9E0201");
                            if (int_return != 0)
                            {
                                return int_return;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        obj_workfunction.logerror(ex, "");
                        int_return = -1;
                    }
                    return int_return;
                }
        //link parent child forms
        private int link_parentchildforms(string parent_id, string package_id, string str_parentworkitemid)
        {
            // Acts only when int_linkparent is 1. It first flags forms of the new package with
            // link_parent=1. With a parent work item id, the flagged forms are those of the parent
            // work item found through wf_assoc_pack; without one, those of the package's instances
            // with access_type 1. It then copies the parent package's form data links for the
            // flagged forms.
            int int_return = 0;
            string str_sql = "";
            try
            {
                if (int_linkparent == 1)
                {
                   
                    if (str_parentworkitemid != "" && str_parentworkitemid != null)
                    {
                        str_sql = "update " + obj_db.datadb + "wf_instance_form "+obj_db.rowlock+" set link_parent=1 where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance wf_instance "+obj_db.nolock+" where package_id='"+package_id+"') " +
                           "and form_version_id in " +
                           "(select form_version_id from " + obj_db.datadb + "wf_workitem_form "+obj_db.nolock+" where workitem_id in " +
                           " (select workitemid from " + obj_db.datadb + "wf_assoc_pack "+obj_db.nolock+" where packageid='" + package_id + "')) ";
                        int_return = obj_db.Execute(str_sql);
                        if (int_return != 0)
                        {
                            return int_return;
                        }

                        //copy the work item forms to created package
                        int_return = obj_db.ExecuteProcedure(obj_db.datadb + "wf_updateparentlink", "'" + package_id + "','" + sqlescape(str_parentworkitemid) + "'");
                        if (int_return != 0)
                        {
                            return int_return;
                        }
                    }
                    else
                    {
                        str_sql = "update " + obj_db.datadb + "wf_instance_form "+obj_db.rowlock+" set link_parent=1 where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance wf_instance "+obj_db.nolock+" where package_id='" + package_id + "')" +
                        " and form_version_id in " +
                        "(select form_version_id from " + obj_db.datadb + "wf_instance_form "+obj_db.nolock+" where instance_id in " +
                        " (select instance_id from " + obj_db.datadb + "wf_instance "+obj_db.nolock+" where package_id='" + package_id + "' and access_type=1))";
                       
                        int_return = obj_db.Execute(str_sql);
                        if (int_return != 0)
                        {
                            return int_return;
                        }
                    }

                    //update formdatalink table
                    str_sql = "insert into " + obj_db.datadb + "wf_formdatalink " + obj_db.rowlock + " (item_id,form_version_id,item_type,instance_no,master_id) select distinct '" + package_id + "' as item_id,wf_instance_form.form_version_id,item_type,wf_instance_form.instance_no,wf_formdatalink.master_id from " + obj_db.datadb + "wf_instance_form wf_instance_form " + obj_db.nolock + " " +
                                       "inner join " + obj_db.datadb + "wf_instance wf_instance " + obj_db.nolock + " on  wf_instance.package_id='" + package_id + "' and wf_instance.instance_id=wf_instance_form.instance_id and wf_instance_form.link_parent=1 " +
                                       "inner join " + obj_db.datadb + "wf_formdatalink wf_formdatalink " + obj_db.nolock + " on   wf_formdatalink.item_id='" + sqlescape(parent_id) + "' and wf_instance_form.form_version_id=wf_formdatalink.form_version_id and wf_instance_form.instance_no=wf_formdatalink.instance_no";
                    int_return = obj_db.Execute(str_sql);
                    if (int_return != 0)
                    {
                        return int_return;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;
        }



        // get disabled elements
        private int def_get_diabledlements(string process_id, string activity_id, out DataSet obj_dataset)
        {
            // Reads the parameter_id values of one activity of a process; disabled_elements calls
            // it with the start activity.
            obj_dataset=null;
            int int_return=0;
            try
            {
                int_return=obj_db.GetDataSet("select parameter_id from "+obj_db.configdb+"wf_def_activity_parameter "+obj_db.nolock+"  where process_id='"+process_id+"' and activity_id='"+activity_id+"'",out obj_dataset);
            }
            catch(Exception ex)
            {
                obj_workfunction.logerror(ex,"");
                int_return=-1;
            }
            return int_return;
        }

        //get transitions
        private int get_def_transition(string process_id,out DataSet obj_dataset)
        {
            // One row per transition defined for the process, column 0 being transition_id.
            obj_dataset=null;
            int int_return=0;
            try
            {
            int_return=obj_db.GetDataSet("select transition_id  from "+obj_db.configdb+"wf_definition_transition "+obj_db.nolock+"  where process_id='"+process_id+"'",out obj_dataset);
            }
            catch(Exception ex)
            {
            obj_workfunction.logerror(ex,"");
            int_return=-1;
            }
            return int_return;
        }

        //add transition to instance 
        private int def_addtransition(string process_id,string transition_instance_id,string instance_id,string def_transition_id)
        {
            int int_return = 0;
            string str_sql = "";
            try
            {
                // Copies one definition transition into the instance, resolving from_activity_id
                // and to_activity_id to the instance's work items a and b. When either activity
                // has no work item in the instance, the join yields no row and nothing is
                // inserted.
                str_sql = "insert into " + obj_db.datadb + "wf_transition " + obj_db.rowlock + " (instance_id,from_workitem_id,to_workitem_id,transition_id,transition_instance_id,transition_name,condition_type,parse_type,display_name,confirm_message,loopback,transit_url,hascondition,extended_attr,transit_type)  " +
                    "select '" + instance_id + "',a.workitem_id,b.workitem_id,'" + def_transition_id + "','" + transition_instance_id + "',transition_name,condition_type,parse_type,display_name,confirm_message,loopback,transit_url,hascondition,extended_attr,transit_type from " + obj_db.configdb + "wf_definition_transition "+obj_db.nolock+"," + obj_db.datadb + "wf_workitem a "+obj_db.nolock+"," + obj_db.datadb + "wf_workitem b "+obj_db.nolock+" " +
                                     "where  wf_definition_transition.transition_id='" + def_transition_id + "'  and a.instance_id='" + instance_id + "' and b.instance_id='" + instance_id + "' and a.activity_id=wf_definition_transition.from_activity_id and b.activity_id=wf_definition_transition.to_activity_id";
                int_return = obj_db.Execute(str_sql);
                
                
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;
        }
        //get process type
        private int get_process_type(string process_id,out int data_id)
        {
            int int_return=0;
            data_id=0;
            string str_statuscode="";
            try
            {
                int_return=obj_db.GetSingleValue("select process_type from "+obj_db.configdb+"wf_definition_process "+obj_db.nolock+"  where process_id='"+process_id+"'",0,out str_statuscode);
                // A missing or non-numeric process_type leaves data_id at 0, while the return code
                // still reflects only the query.
                Int32.TryParse(str_statuscode, out data_id);
            }
            catch(Exception ex)
            {
            obj_workfunction.logerror(ex,"");
            int_return=-1;
            }
            return int_return;
        }

        // get deadlines
        private int get_def_deadline(string process_id, out DataSet obj_dataset)
        {
            obj_dataset = null;
            int int_return = 0;
            try
            {
                // One row per deadline defined for the process, column 0 being deadline_id.
                int_return = obj_db.GetDataSet("select deadline_id from " + obj_db.configdb + "wf_definition_deadline "+obj_db.nolock+"  where process_id='" + process_id + "'", out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;
        }

        //add deadline template to instance
        private int def_adddeadline(string process_id, string instance_id, string deadline_instance_id,string def_deadline_id)
        {
            int int_return = 0;
            try
            {
                // Inserts one deadline row per work item of the instance whose activity matches
                // the definition deadline. All these rows share deadline_instance_id and start
                // with isactivated 0, and exception_id is stored as exception_instance_id.
                string str_sql = "insert into " + obj_db.datadb + "wf_deadline " + obj_db.rowlock + " (instance_id,workitem_id,deadline_instance_id,deadline_id,exception_instance_id,deadline_name,execution_type,deadline_type,deadline_relative,deadline_condition,deadline_condition_unit,deadline_fixeddate,isactivated) " +
                       "select '" + instance_id + "',wf_workitem.workitem_id,'" + deadline_instance_id + "',deadline_id,exception_id,deadline_name,wf_definition_deadline.execution_type,deadline_type,deadline_relative,deadline_condition,deadline_condition_unit,deadline_fixeddate,0 as 'isactivated' " +
                       "from " + obj_db.configdb + "wf_definition_deadline wf_definition_deadline "+obj_db.nolock+" "+
                       "inner join " + obj_db.datadb + "wf_workitem wf_workitem "+obj_db.nolock+" "+
                       "on wf_workitem.instance_id='" + instance_id + "' and wf_definition_deadline.deadline_id='" + def_deadline_id + "' "+ 
                       "and wf_definition_deadline.activity_id=wf_workitem.activity_id";
                int_return = obj_db.Execute(str_sql);
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;
        }

        //add workitem definition

        private int activity_adddefinition(string process_id, string activity_id, String workitem_id)
        {
            int int_return = 0;
             try
             {
                 // Records every workflow_process_id configured for the activity against the work
                 // item in wf_child_definition; with no configured rows nothing is inserted.
                 string str_sql1 = "insert into " + obj_db.datadb + "wf_child_definition " + obj_db.rowlock + " (workitem_id,definition_id) select '" + workitem_id + "',workflow_process_id from " + obj_db.configdb + "wf_definition_workflows "+obj_db.nolock+"  where process_id='" + process_id + "' and activity_id='" + activity_id + "'";
                 int_return = obj_db.Execute(str_sql1);
             }
             catch (Exception ex)
             {
                 obj_workfunction.logerror(ex, "");
                 int_return = -1;
             }
             return int_return;
        }
        
        
        
        // get work item on definition
        private int get_activities(string process_id, out DataSet obj_dataset)
        {
            obj_dataset = null;
            int int_return = 0;
            try
            {
                // The column order matters: ins_addworkitem reads these four values by index 0 to
                // 3.
                string str_sql = "select activity_id,activity_type,activity_implementation,activity_tool_type from "+obj_db.configdb+"wf_definition_activity "+obj_db.nolock+"  where process_id='" + process_id + "'";
                
                int_return = obj_db.GetDataSet(str_sql, out obj_dataset);
                
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;
        }
        //add workitem to instance
        private int def_addworkitem(string process_id,string package_id, string instance_id, string activity_id, string workitem_id)
        {
            int int_return = 0;
            try
            {
                // Copies the activity's definition row into wf_workitem under the given work item
                // id. Status 0, instance_no 0 and min_occurance 1 are set here rather than copied,
                // and activity_type becomes workitem_type.
                string str_sql = "insert into " + obj_db.datadb + "wf_workitem " + obj_db.rowlock + " (instance_id,activity_id,workitem_id,workitem_status,activity_name,activity_description,workitem_type,workitem_startmode,workitem_endmode,workitem_implementation,workitem_limit,workitem_duration_unit,workitem_priority,workitem_extended_attr,participant_action_type,workitem_join_transition,workitem_split_transition,activity_tool_type,max_instance,instance_no,ismilestone,execution_type,isqueue,isreplicate,data_update,hasreadonly,hasdeadline,hasform,ingroup,min_occurance,autocomplete) " +
                     "select '" + instance_id + "','" + activity_id + "','" + workitem_id + "',0,activity_name,activity_description,activity_type,activity_startmode,activity_endmode,activity_implementation,activity_limit,activity_duration_unit,activity_priority,activity_extended_attr,participant_action_type,activity_join_transition,activity_split_transition,activity_tool_type,max_instance,0,ismilestone,execution_type,isqueue,isreplicate,data_update,hasreadonly,hasdeadline,hasform,ingroup,1,autocomplete from " + obj_db.configdb + "wf_definition_activity wf_definition_activity "+obj_db.nolock+" where process_id='" + process_id + "' and activity_id='" + activity_id + "'";

                int_return = obj_db.Execute(str_sql);
                if (int_return != 0)
                {
                    return int_return;
                }
                //add forms
                str_sql = "insert into " + obj_db.datadb + "wf_workitem_form " + obj_db.rowlock + " (workitem_id,form_version_id,update_db,form_orderid) " +
                     "select '" + workitem_id + "',form_version_id,update_db,form_orderid from " + obj_db.configdb + "wf_def_activity_form wf_def_activity_form "+obj_db.nolock+" where process_id='" + process_id + "' and activity_id='" + activity_id + "'";
                // The activity's forms are copied only after the work item insert returned 0.
                int_return = obj_db.Execute(str_sql);
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;
        }
        //add tools
        private int def_activity_addapplication(string process_id,string instance_id,string activity_id,string workitem_id)
        {
            int int_return = 0;
            try
            {
                string str_sql = "";
                string str_tmp = "";
                // Counts the tools already on the work item. The insert below runs only when the
                // count text is exactly "0", so repeated calls do not duplicate tools.
                int_return = obj_db.GetSingleValue("select count(*) as 'count' from " + obj_db.datadb + "wf_workitem_tools wf_workitem_tools " + obj_db.nolock + " where workitem_id='" + workitem_id + "'", 0, out str_tmp);
                if (int_return != 0)
                {
                    return int_return;
                }
                if (str_tmp == "0")
                {
                    str_sql = "insert into " + obj_db.datadb + "wf_workitem_tools " + obj_db.rowlock + " (workitem_id,application_instance_id)  select '" +
                        workitem_id + "',wf_definition_tools.application_id from  " + obj_db.configdb + "wf_definition_tools wf_definition_tools "+obj_db.nolock+" where  wf_definition_tools.process_id='" + process_id + "' and wf_definition_tools.activity_id='" + activity_id + "'";
                    int_return = obj_db.Execute(str_sql);
                    if (int_return != 0)
                    {
                        return int_return;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;
        }
      


        //add performers
        private int def_addperformer(string process_id, string workitem_id,string participant_id,string participant_instance_id)
        {
            int int_return = 0;
            string str_sql = "";
            try
            {
                // Copies the participant's definition row into wf_participant for the work item,
                // adding the given participant instance id.
                str_sql = "insert into " + obj_db.datadb + "wf_participant " + obj_db.rowlock + " (workitem_id,participant_id,participant_name,participant_type,participant_description,location_id,department_id,participant_instance_id,isldap) " +
                                       "select '" + workitem_id + "',participant_id,participant_name,participant_type,participant_description,location_id,department_id,'" + participant_instance_id + "',isldap from " + obj_db.configdb + "wf_definition_participant wf_definition_participant "+obj_db.nolock+" where process_id='" + process_id + "' and participant_id='" + participant_id + "'";
                int_return = obj_db.Execute(str_sql);
               
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;
        }
        
       
        //get subflow definition for activity
        private int get_def_activity_subflows(string process_id, string activity_id, out DataSet obj_dataset)
        {
            obj_dataset = null;
            int int_return = 0;
            try
            {
                // One row per subflow process configured on the activity, column 0 being
                // subflow_process_id.
                int_return = obj_db.GetDataSet("select subflow_process_id from " + obj_db.configdb + "wf_definition_subflows "+obj_db.nolock+"  where process_id='" + process_id + "' and activity_id='" + activity_id + "'", out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;
        }

        //get performers
        private int get_def_activity_performer(string process_id, string activity_id, out  DataSet obj_dataset)
        {
            obj_dataset = null;
            int int_return = 0;
            try
            {
                // Joins participants of the process with performers of the activity on
                // participant_id. The process filter applies to the participant table and the
                // activity filter to the performer table.
                int_return = obj_db.GetDataSet("select wf_definition_participant.participant_id from " + obj_db.configdb + "wf_definition_participant wf_definition_participant "+obj_db.nolock+"  " +
                           "inner join  " + obj_db.configdb + "wf_definition_performer wf_definition_performer "+obj_db.nolock+"  on wf_definition_participant.process_id='" + process_id + "' and wf_definition_performer.activity_id='" + activity_id + "' and wf_definition_performer.participant_id=wf_definition_participant.participant_id", out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;
        }
        
        

        //add subflow
        private int def_addsubflow(string process_id,string activity_id,string workitem_id,string subflow_process_id,string subflow_instance_id)
        {
            int int_return = 0;
            string str_sql = "";
            try
            {
                // Copies subflow_type and sink_type from the definition and stores the child
                // instance id made by pkg_addinstance.
                str_sql = "insert into " + obj_db.datadb + "wf_subflows " + obj_db.rowlock + " (workitem_id,subflow_process_id,subflow_type,subflow_instance_id,sink_type) select '" + workitem_id + "',subflow_process_id,subflow_type,'" + subflow_instance_id + "',sink_type from " + obj_db.configdb + "wf_definition_subflows wf_definition_subflows "+obj_db.nolock+"  where process_id='" + process_id + "'  and activity_id='" + activity_id + "' and subflow_process_id='" + subflow_process_id + "'";
                int_return = obj_db.Execute(str_sql);
                if (int_return != 0)
                {
                    return int_return;
                }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;
        }

        
        //add instance
        private int def_addinstance(String process_id, String package_id, String instance_id,String parent_intance_id)
        {
            int int_return = 0;
            string str_sql1;

            try
            {
                // Inserts the instance from the process definition with status 0, instance_type
                // taken from process_type and access_type copied. link_parentchildforms later
                // filters on that access_type.
                int_return = obj_db.Execute("insert into " + obj_db.datadb + "wf_instance "+obj_db.rowlock+" (package_id,process_id,process_name,instance_id,parent_instance_id,instance_status,instance_type,access_type) select '" + package_id + "',process_id,process_name,'" + instance_id + "','"+parent_intance_id+"',0,process_type,access_type from " + obj_db.configdb + "wf_definition_process wf_definition_process "+obj_db.nolock+" where process_id='" + process_id + "'");
                if (int_return != 0)
                {
                    return int_return;
                }
                // Copies the process's forms for the instance, taking display_name from
                // form_master through form_version; forms without a matching version or master row
                // are left out by the inner joins.
                str_sql1 = "insert into " + obj_db.datadb + "wf_instance_form " + obj_db.rowlock + " (instance_id,form_version_id,display_name,pform_orderid) select '" + instance_id + "',"+
                    "form_version_id,form_master.display_name,pform_orderid "+
                    " from " + obj_db.configdb + "wf_definition_form  wf_definition_form " + obj_db.nolock + " inner join " + obj_db.configdb + "form_version form_version " +obj_db.nolock+" on process_id='" + process_id + "' and wf_definition_form.form_version_id=form_version.version_id"+
                    " inner join "+obj_db.configdb+"form_master form_master "+obj_db.nolock+" on  form_version.form_id=form_master.form_id";
                int_return = obj_db.Execute(str_sql1);
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;
        }
        
        
        


        //add package
        private int def_addpackage(String package_id, String definition_id, String package_name, String package_creater, String package_desc, int flow_type)
        {
            int int_return = 0;
            try
            {
                // Name and description are quote-doubled with Replace, so a null name or
                // description throws and the method returns -1 after logging. Duration, category
                // and current version come from the definition row. Status 1, edit flag 1, limit 0
                // and the db's tenant id are set here.
                int_return = obj_db.Execute("insert into " + obj_db.datadb + "wf_package " + obj_db.rowlock + " (package_name,package_description,package_createddate,package_creator,package_status,package_id,package_workflowtype,definition_id,package_editflag,package_limit,package_duration,package_duration_unit,package_category,cur_versionid,tenant_id) " +
                                        "select N'" + package_name.Replace("'", "''") + "',N'" + package_desc.Replace("'", "''") + "',getdate(),'" + sqlescape(package_creater) + "',1,'" + package_id + "'," + flow_type + ",'" + definition_id + "',1,0,definition_duration,definition_duration_unit,def_category,cur_versionid,'"+obj_db.tenantid+"' " +
                                        "from " + obj_db.configdb + "wf_definition wf_definition "+obj_db.nolock+" where definition_id='" + definition_id + "'");
                
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_return = -1;
            }
            return int_return;
        }

        //IDisposable interface
        public void Dispose()
        {
            // Releases owned helpers now and suppresses the finalizer, which would have nothing
            // left to do.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposedStatus)
        {
            // IsDisposed makes repeated calls do nothing. The finalizer's false path changes
            // nothing, because every release sits under disposedStatus.
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // Only helpers this class constructed are disposed. Ones handed in through
                    // setters are dropped by reference below but left for their owner.
                    if (bool_functioninit && obj_workfunction != null)
                    {
                        obj_workfunction.Dispose();
                    }
                    if (bool_scriptinit && obj_scripts != null)
                    {
                        obj_scripts.Dispose();
                    }
                    if (obj_definition != null)
                    {
                        obj_definition.Clear();
                        obj_definition.Dispose();
                    }
                    obj_scripts = null;
                    obj_workfunction = null;
                    // The shared db and user are only unreferenced, not disposed, since the caller
                    // supplied them.
                    obj_db = null;
                    obj_user = null;
                    obj_definition = null;
                    IsDisposed = true;
                }
            }
        }
        ~workflowdefinition()
        {
            // Passes false, which skips all releases in Dispose(bool).
            Dispose(false);
        }



    }
}
