using System;
using System.Linq;
using LantaNia;
namespace Fendetec.Workflow.Client
{
    /// <summary>
    /// This contain the implementation class of workflow transition.
    /// </summary>
    /// <remarks>Workflow transition contain the information about each transitions between activities.</remarks>
    public class workflowtransition : IDisposable
    {
        //******************************************************************************************        
        // Declare all variables necessary to help OP to get data.
        //******************************COMMON VARIABLES *******************************************
        private Fendetec.Util.karomidb obj_db;
        private Fendetec.Security.user obj_user;
        LantaNia.form obj_scripttransition = null;
        private string str_transitioninstanceid = "";
        /// <summary>
        /// Set by check_scripttransit and get_transition. While it is false, every accessor returns
        /// an empty string or 0.
        /// </summary>
        private bool bool_exists = false;
        private bool IsDisposed = false;
        /// <summary>
        /// These flags mark objects this class created itself. Dispose releases only those, so
        /// objects handed in through properties remain the caller's to release.
        /// </summary>
        private bool bool_functioninit = false;
        private bool bool_scriptinit = false;
        private bool bool_instanceinit = false;
        private workflowinstance obj_instance;
        private workfunction obj_workfunction;
        private workflowscripts obj_scripts;
        //******************************************************************************************

        /// <summary>
        /// The default class constructor.
        /// </summary>
        public workflowtransition()
        {

        }

        //*********************************************************************************************
        public Fendetec.Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        public Fendetec.Security.user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }
        //*********************************************************************************************

        public workflowscripts scripts
        {
            get { return obj_scripts; }
            set { obj_scripts = value; }
        }

        public workfunction functions
        {
            get { return obj_workfunction; }
            set { obj_workfunction = value; }
        }
        //**************************************************************************************

        //this is to instantiate the scripts class
        public int initialise_scripts(string str_definitionid, string str_defversionid)
        {
            // Creates scripts for the definition and version, then loads them. Returns 0 on
            // success and -1 when an exception was logged. obj_workfunction is passed on as it is,
            // so initialise_workfunction or the functions property should run first.
            int i = 0;
            try
            {
                obj_scripts = new workflowscripts(str_definitionid, str_defversionid);
                obj_scripts.db = obj_db;
                obj_scripts.functions = obj_workfunction;        
                obj_scripts.loggedinuser = obj_user;
                obj_scripts.loadxml("");
                // Set only after loadxml returns. Dispose then releases scripts created here,
                // while scripts set through the property are left alone.
                bool_scriptinit = true;
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;
            }
            return i;
        }

        /// <summary>
        /// Empty string when no scripts object is attached.
        /// </summary>
        public string modelxml
        {
            get
            {
                string xml = "";
                if (obj_scripts != null)
                {
                    xml = obj_scripts.model_xml;
                }
                return xml;
            }
        }
        //*************************************************************************************

        /// <summary>
        /// This property is returning the instance id of loaded workitem.
        /// </summary>
        public string transition_instanceid
        { get { return str_transitioninstanceid; } set { str_transitioninstanceid = value; } }

        public workflowinstance instance
        { get { return obj_instance; } set { obj_instance = value; } }

        public int initialise_workfunction()
        {
            // The workfunction created here is owned by this object, and Dispose releases it
            // because bool_functioninit is set below.
            int i = 0;
            try
            {
                //this is to instantiate the workfunction class
                obj_workfunction = new workfunction();
                obj_workfunction.db = obj_db;               
                obj_workfunction.loggedinuser = obj_user;
                bool_functioninit = true;
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;
            }
            return i;
        }

        public int getinstance(out workflowinstance obj_instance)
        {
            // The out parameter hides the field of the same name. It stays null, with 0 returned,
            // when no link is loaded, because the instance id is read from the link form.
            obj_instance = null;
            int i = 0;
            try
            {
                if (ifexists)
                {
                    obj_instance = new workflowinstance();
                    obj_instance.db = obj_db;                 
                    obj_instance.loggedinuser = obj_user;
                    obj_instance.functions =obj_workfunction;
                    // This reads the instanceid property of this class, which is the instance id
                    // stored on the link form.
                    obj_instance.instanceid = instanceid; 
                    obj_instance.scripts = obj_scripts;
                    i = obj_instance.loadinstance(false);
                    // Flagged before the load result is checked, so Dispose releases this instance
                    // even when loadinstance returns non-zero.
                    bool_instanceinit = true;
                    if (i != 0)
                    {
                        return i;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;
            }
            return i;
        }

        /// <summary>
        /// It is to check if then transition form exists within xml document in Typed Dataset.
        /// </summary>
        /// <returns>It will return int If the appologize occur ,0 -success and -1 !=0</returns>
        private int check_scripttransit()
        {
            // Looks the link up in the scripts held in memory. When it is found,
            // obj_scripttransition points at it and a workflow instance is made available. The
            // method also returns 0 when nothing is found, and ifexists tells the two cases apart.
            int i = 0;
            try
            {
                // Reset first, so that with no scripts or after an exception ifexists reads false
                // and no accessor reads a stale form.
                bool_exists = false;
                if (obj_scripts != null)
                {
                    //EXECUTING IN FENDETEC ARRAY - IMPROVE PERFORMANCE
                    obj_scripts.instanceexist("link", "transitioninstanceid", transition_instanceid, out bool_exists);
                    if (ifexists)
                    {
                        //REMOVE THE FORM AND ITEMS
                        if (obj_scripttransition != null)
                        {
                            // The previous form is released before it is replaced, since this
                            // object owns the form it fetched.
                            obj_scripttransition.Dispose();
                        }
                        obj_scripttransition = null;

                        //FENDETEC ARRAY
                        obj_scripttransition = obj_scripts.formbyname("link", "transitioninstanceid", transition_instanceid);
                        
                        // An instance set by the caller is reused, and one is loaded only when
                        // none was given. getinstance reads instanceid from the form, so this must
                        // follow formbyname.
                        if (obj_instance == null)
                        {
                            i = getinstance(out obj_instance);
                            if (i != 0)
                            {
                                return i;
                            }
                        }
                    }
                }                
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;
            }
            return i;
        }

        /// <summary>
        /// This is to load the data stored in form named transition in wf_transition DataTable to Typed Dataset if does not exists.
        /// </summary>
        /// <param name="bool_overwrite">boolean parameter to allow us to manipulate data stored in Typed Dataset as we want.if true,overwrite the existing data and if false,use the existing data</param>
        /// <returns>It will return int If the appologize occur ,0 -success and -1 !=0</returns>
        public int loadtransition(bool bool_overwrite)
        {
            // Without overwrite, a link already in scripts is used and the database is not read.
            // Otherwise, or when the link is not there, the row is read, added to scripts and
            // looked up again.
            int i = 0;
            string xml;
            LantaNia.form obj_transition = null;
            try
            {
                if (!bool_overwrite)
                {
                    i = check_scripttransit();
                    if (i != 0)
                    {
                        return i;
                    }
                    // The link is already in memory, so there is nothing to read.
                    if (ifexists)
                    {
                        return i;
                    }
                }

                // bool_exists is replaced by the database result. With no matching row, ifexists
                // is false and 0 is still returned.
                i = get_transition(transition_instanceid, out xml, out bool_exists);
                if (i != 0)
                {
                    return i;
                }

                if (ifexists)
                {
                    //ADD TO FENDETEC ARRAY
                    i = obj_scripts.addform("/model/instance[@id='link' and transitioninstanceid[.=" + xpathliteral(transition_instanceid) + "]]", xml, "/model", false, "", out obj_transition);
                    if (i != 0)
                    {
                        return i;
                    }
                    // Looked up again so that obj_scripttransition is the form now held in scripts
                    // and the instance gets loaded. The accessors read that form, not the one
                    // returned by addform.
                    i = check_scripttransit();
                    if (i != 0)
                    {
                        return i;
                    }
                }

                // Released here and again in finally. Setting it to null keeps the finally block
                // from disposing it twice.
                if (obj_transition != null)
                {
                    obj_transition.Dispose();
                }
                obj_transition = null;
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;
            }
            finally
            {
                if (obj_transition != null)
                {
                    obj_transition.Dispose();
                }
                obj_transition = null;
            }
            return i;
        }

        /// <summary>
        /// This property is returning the existence status of transition form.
        /// </summary>
        public bool ifexists
        { get { return bool_exists; } }

        /// <summary>
        /// This property is returning the current instanceid of transition form.
        /// </summary>       
        public string instanceid
        {
            get
            {
                //transition instance id
                string transitioninstanceid = "";
                if (ifexists)
                {
                    transitioninstanceid = obj_scripttransition.elements["instanceid"].value;
                }
                return transitioninstanceid;
            }
        }

        /// <summary>
        /// This is to return to_workitemid of the current transition form.
        /// </summary>
        public string to_workitemid
        {
            get
            {
                string toworkitemidx = "";
                if (ifexists)
                {
                    toworkitemidx = obj_scripttransition.elements["toworkitemid"].value;
                }
                return toworkitemidx;
            }
        }

        /// <summary>
        /// This is to return from_workitemid of the loaded transition form.
        /// </summary>
        public string from_workitemid
        {
            get
            {
                string fromworkitemidx = "";
                if (ifexists)
                {
                    fromworkitemidx = obj_scripttransition.elements["fromworkitemid"].value;
                }
                return fromworkitemidx;
            }

        }

        /// <summary>
        /// This is to return a processid of the current workitem.
        /// </summary>
        public string processid
        {
            get
            {
                string process_idx = "";
                if (ifexists)
                {
                    process_idx = obj_scripttransition.elements["process_id"].value;
                }
                return process_idx;
            }
        }

        /// <summary>
        /// This is to get status from current transition form.
        /// </summary>
        public int transit_status
        {
            get
            {
                string str_status = "";
                int i_status = 0;
                if (ifexists)
                {
                    str_status = obj_scripttransition.elements["status"].value;
                }
                // A missing link and a non-numeric value both read as 0. update_transit_status
                // writes 1 once the link has been taken.
                if (!int.TryParse(str_status, out i_status))
                {
                    i_status = 0;
                }
                return i_status;
            }
        }

        /// <summary>
        /// This is to load the to workitem of the current transition.
        /// </summary>
        /// <param name="obj_workitem">It is a workflowworkitem representing the loaded workitem</param>
        /// <returns>It will return int If the appologize occur ,0 -success and -1 !=0</returns>
        public int getto_workitem(workflowworkitem obj_workitem)
        {
            int i = 0;
            try
            {
                if (ifexists)
                {
                    if (obj_workitem == null)
                    {
                        obj_workitem = new workflowworkitem();
                    }
                    obj_workitem.db = obj_db;                
                    obj_workitem.loggedinuser = obj_user;
                    obj_workitem.functions = obj_workfunction;
                    obj_workitem.workitemid = to_workitemid;
                    obj_workitem.scripts = obj_scripts;
                    obj_workitem.instance = obj_instance;

                    i = obj_workitem.loadworkitem(false);
                    if (i != 0)
                    {
                        return i;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;
            }
            return i;
        }

        /// <summary>
        /// This is to load the from workitem of the current transition.
        /// </summary>
        /// <param name="obj_workitem">It is a workflowworkitem representing the loaded workitem</param>
        /// <returns>It will return int If the appologize occur ,0 -success and -1 !=0</returns>
        public int getfrom_workitem(workflowworkitem obj_workitem)
        {
            int i = 0;
            try
            {
                if (ifexists)
                {
                    if (obj_workitem == null)
                    {
                        obj_workitem = new workflowworkitem();
                    }
                    obj_workitem.db = obj_db;                    
                    obj_workitem.loggedinuser = obj_user;
                    obj_workitem.functions = obj_workfunction;
                    obj_workitem.workitemid = from_workitemid;
                    obj_workitem.scripts = obj_scripts;
                    i = obj_workitem.loadworkitem(false);
                    if (i != 0)
                    {
                        return i;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;
            }
            return i;
        }

        /// <summary>
        /// This is to return transition name.
        /// </summary>
        public string name
        {
            get
            {
                string str_name = "";
                if (ifexists)
                {
                    str_name = obj_scripttransition.elements["name"].value;
                }
                return str_name;
            }
        }

        /// <summary>
        /// This is to return workitem parsetype. The parsetype can be either and, or      xor.
        /// </summary>
        public int parse_type
        {
            get
            {
                int parse_type = 0;
                string strparse_type = "";
                if (ifexists)
                {
                    strparse_type = obj_scripttransition.elements["parsetype"].value;
                }
                // A missing link and a non-numeric value both read as 0.
                if (!int.TryParse(strparse_type, out parse_type))
                {
                    parse_type = 0;

                }
                return parse_type;
            }
        }

        /// <summary>
        /// This is to check if the current transition is connected to the condition or not.
        /// </summary>
        public bool hascondition
        {
            get
            {
                bool bool_haswhen = false;

                // Only the exact text "1" counts. Any other value, or no loaded link, means no
                // condition.
                if (ifexists && obj_scripttransition.elements["hascondition"].value == "1")
                {
                    bool_haswhen = true;
                }

                return bool_haswhen;
            }
        }

        /// <summary>
        /// This is to return transition id of the current transition form.
        /// </summary>
        public string transition_id
        {
            get
            {
                string transitionidx = "";
                if (ifexists)
                {
                    transitionidx = obj_scripttransition.elements["transitionid"].value;
                }
                return transitionidx;
            }
        }

        /// <summary>
        /// This code snippet is to activate the current transition form.
        /// </summary>
        /// <returns>It will return int If the appologize occur ,0 -success and -1 !=0</returns>
        internal int template_activate(bool bool_override)
        {
            // With bool_override false the link's condition decides, and with true it is skipped.
            // When the condition is false or no link is loaded, 0 is returned and neither the
            // status nor the target step changes.
            int i = 0;
            try
            {
                if (ifexists)
                {
                    bool bool_check = false;
                    if (!bool_override)
                    {
                        i = checkfunction(transition_instanceid, out bool_check);
                        if (i != 0)
                        {
                            return i;
                        }
                    }
                    else
                    {
                        bool_check = true;
                    }

                    if (bool_check)
                    {
                        // The status is written before the target is activated. A failing
                        // activation therefore still leaves the link marked 1, both in memory and
                        // in the database.
                        i = updatestatus(1);
                        if (i != 0)
                        {
                            return i;
                        }
                        i = activateworkitem(from_workitemid, to_workitemid, transition_instanceid);
                        if (i != 0)
                        {
                            return i;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;
            }
            return i;
        }

        /// <summary>
        /// This is to update a status of current transition form.
        /// </summary>
        /// <returns>It will return int If the appologize occur ,0 -success and -1 !=0</returns>
        private int updatestatus(int status_id)
        {
            int i = 0;
            try
            {
                // The in-memory form is changed first so that transit_status sees the new value at
                // once. If the database update then fails, the form still holds it.
                obj_scripttransition.elements["status"].value = status_id.ToString();

                i = update_transit_status(transition_instanceid, status_id);
                if (i != 0)
                {
                    return i;
                }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;
            }
            return i;
        }

        /// <summary>
        /// This code snippet is to activate the workitem dynamically.
        /// </summary>
        /// <param name="from_workitemid">It is a from workitemid to be activated dynamically</param>
        /// <param name="to_workitem_id">It is a to workitemid to be activated dynamically.</param>
        /// <returns>It will return int If the appologize occur ,0 -success and -1 !=0</returns>
        public int dynamic_activate(string from_workitemid, string to_workitem_id)
        {
            int i = 0;
            try
            {
                // Unlike template_activate, no condition is checked here. The steps come from the
                // arguments rather than from the link row, and only the status update uses this
                // link's id.
                if (ifexists)
                {
                    i = updatestatus(1);
                    if (i != 0)
                    {
                        return i;
                    }
                    i = activateworkitem(from_workitemid, to_workitem_id, transition_instanceid);
                    if (i != 0)
                    {
                        return i;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;
            }
            return i;
        }

        /// <summary>
        /// This code snippet is to activate the workitem by using workflowworkitem class instance.
        /// </summary>
        /// <param name="from_workitem_id">It is a from workitemid used to initial class instance of workflowworkitem.</param>
        /// <param name="to_workitem_id">It is a to workitemid used to initial class instance of workflowworkitem.</param>
        /// <returns>It will return int If the appologize occur ,0 -success and -1 !=0</returns>
        private int activateworkitem(string from_workitem_id, string to_workitem_id, string transition_instance_id)
        {
            int i = 0;
            workflowworkitem obj_workitem = null;
            try
            {
                // The target step shares this object's db, user, instance, functions and scripts.
                // It is loaded before it is activated, and the link's instance id is passed on
                // with the activation.
                obj_workitem = new workflowworkitem();
                obj_workitem.db = obj_db;                
                obj_workitem.loggedinuser = obj_user;
                obj_workitem.instance = obj_instance;
                obj_workitem.functions = obj_workfunction;
                obj_workitem.workitemid = to_workitem_id;
                obj_workitem.scripts = obj_scripts;
                i = obj_workitem.loadworkitem(false);
                if (i != 0)
                {
                    return i;
                }
                i = obj_workitem.activateworkitem(false, transition_instance_id);
                if (i != 0)
                {
                    return i;
                }
                obj_workitem.Dispose();
                obj_workitem = null;
                
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;
            }
            return i;
        }

        /// <summary>
        /// This code snippet is to check a transition condition in the current transition form.
        /// </summary>
        /// <param name="bool_checkbool">boolean condition to check the semantic of expression in condition form and it's value will be return to the parameter of function</param>
        /// <returns>It will return int If the appologize occur ,0 -success and -1 !=0</returns>
        private int checkfunction(string transition_instance_id, out bool bool_checkbool)
        {
            bool_checkbool = false;
            int i = 0;
            try
            {
                // A link without a condition always passes.
                if (!hascondition)
                {
                    bool_checkbool = true;
                    return i;
                }

                // Example: processid P1 and transition_id T2 give the form name
                // transition_P1_T2_condition.
                string formname = "transition_" + processid + "_" + transition_id + "_condition";
                i = obj_scripts.executecondition(formname, out bool_checkbool);
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;
            }
            return i;
        }

        public string selectedcolumns
        {
            // Each alias must match the element name an accessor reads and the names used in the
            // xpath and formbyname lookups. workflowtransitionlist builds its queries from this
            // same list, so each of those queries must join tables named wf_transition and
            // wf_instance.
            get
            {
                //transition columns
                string columns = "wf_transition.instance_id as instanceid,wf_transition.from_workitem_id as fromworkitemid,wf_transition.to_workitem_id as toworkitemid,wf_transition.transition_id as transitionid,wf_transition.transition_instance_id as transitioninstanceid,wf_transition.transition_name as name,wf_transition.condition_type as conditiontype,wf_transition.parse_type as parsetype,wf_transition.transition_status as status,wf_transition.hascondition,wf_instance.process_id as process_id";

                return columns;
            }
        }

        /// <summary>
        /// This is to make a value safe to be placed inside a quoted sql literal.
        /// </summary>
        /// <param name="value">The value to be quoted.</param>
        /// <returns>The value with single quotes doubled.</returns>
        internal static string escapesql(string value)
        {
            // null is returned as is, and string concatenation then turns it into an empty literal
            // ''.
            if (value == null)
            {
                return value;
            }
            // Doubles each single quote so the value stays inside one quoted literal. Example: a'b
            // becomes a''b.
            return value.Replace("'", "''");
        }

        /// <summary>
        /// This is to write a value as an xpath string literal.
        /// </summary>
        /// <param name="value">The value to be written.</param>
        /// <returns>The xpath expression that yields the value.</returns>
        private static string xpathliteral(string value)
        {
            // null is treated as empty and gives ''.
            if (value == null)
            {
                value = "";
            }
            // XPath 1.0 string literals have no escape character, so the quote kind chosen is the
            // one the value does not contain.
            if (!value.Contains("'"))
            {
                return "'" + value + "'";
            }
            if (!value.Contains("\""))
            {
                return "\"" + value + "\"";
            }
            // When the value holds both quote kinds, it is split at each apostrophe and rejoined
            // with concat. Example: a'b"c becomes concat('a',"'",'b"c').
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        /// <summary>
        /// This code snippet is to retrieve a transition's information from DataBase transition DataTable.
        /// </summary>
        /// <param name="transition_instance_id">The transition instance id to be retrieved from DataBase transition DataTable.</param>
        /// <param name="str_xml">It is a transition xml retrieved from database.</param>
        /// <param name="bool_exist">To know if the data is exist or not.</param>
        /// <returns>It will return int If the appologize occur ,0 -success and -1 !=0</returns>
        private int get_transition(string transition_instance_id, out string str_xml, out bool bool_exist)
        {
            int i = 0;
            str_xml = "";
            bool_exist = false;
            string ansqq = "";
            try
            {
                // The filter sits in the inner join condition, which returns the same rows as a
                // where clause would. datadb prefixes each table name and nolock follows it. Rows
                // come back as link instances shaped by selectedcolumns.
                ansqq = @"select " + selectedcolumns + @"  from " + obj_db.datadb + @"wf_transition " + obj_db.nolock + @"  inner join " + obj_db.datadb + @"wf_instance " + obj_db.nolock + " on wf_transition.transition_instance_id='" + escapesql(transition_instance_id) + @"' and wf_transition.instance_id=wf_instance.instance_id";

                i = obj_db.getmodelxml(ansqq, "link", out str_xml, out bool_exist);
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;
            }
            return i;
        }

        /// <summary>
        /// This code snippet is to update the status of transition form in DataBase.
        /// </summary>
        /// <param name="transition_id">The transition instance id of the transition form in DataBase wf_transition DataTable.</param>
        /// <param name="status_id">The value of status. "0" means not executed yet "1" means executed.</param>
        /// <returns>It will return int If the appologize occur, 0 -success and -1 !=0</returns>
        public int update_transit_status(string transition_id, int status_id)
        {
            int i = 0;
            string ans = "";
            try
            {
                // status_id is an int, so it goes into the statement unquoted, while the id is
                // quoted and escaped.
                ans = @"update " + obj_db.datadb + @"wf_transition " + obj_db.rowlock + " set " + " transition_status=" + status_id + " where transition_instance_id='" + escapesql(transition_id) + "'";
                i = obj_db.Execute(ans);
                // Only a negative result counts as failure here. Any other value from Execute is
                // returned unchanged.
                if (i < 0)
                {
                    return i;
                }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;
            }
            return i;

        }
        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            // After a full dispose the finalizer would have nothing left to do.
            GC.SuppressFinalize(this);
        }

        // The bulk of the clean-up code is implemented in Dispose(bool)
        protected virtual void Dispose(bool disposedStatus)
        {
            // Runs once. It disposes only the objects the init flags show this class created, plus
            // the link form, which is always fetched here.
            if (!this.IsDisposed)
            {
                // From the finalizer nothing is touched, since the referenced objects may already
                // have been finalized.
                if (disposedStatus)
                {
                    if (bool_instanceinit && obj_instance != null)
                    {
                        obj_instance.Dispose();
                    }
                    if (bool_functioninit && obj_workfunction != null)
                    {
                        obj_workfunction.Dispose();
                    }
                    if (bool_scriptinit)
                    {
                        if (obj_scripts != null)
                        {
                            obj_scripts.Dispose();
                        }
                    }

                    if (obj_scripttransition != null)
                    {
                        obj_scripttransition.Dispose();
                    }
                    obj_instance = null;
                    obj_scripts = null;
                    obj_workfunction = null;
                    obj_scripttransition = null;
                    obj_db = null;
                    obj_user = null;
                    IsDisposed = true;
                }
            }
        }

        //Use C# destructor syntax for finalization code.
        //This destructor will run only if the Dispose method 
        //does not get called.
        ~workflowtransition()
        {
            Dispose(false);
        }
        #endregion
    }
}
