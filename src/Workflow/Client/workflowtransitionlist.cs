using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using LantaNia;
namespace Fendetec.Workflow.Client
{
    /// <summary>
    /// This contain the implementation class of workflow transition list.
    /// </summary>
    /// <remarks>Workflow transition list contain list of multiple transition.</remarks>
    public class workflowtransitionlist : CollectionBase,IDisposable
    {
        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // The bulk of the clean-up code is implemented in Dispose(bool)
        protected virtual void Dispose(bool disposedStatus)
        {
            // Same ownership rule as in workflowtransition: only objects this list created are
            // disposed. The workflowtransition items held in the list are not disposed here.
            if (!this.IsDisposed)
            {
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
                    obj_instance = null;
                    obj_scripts = null;
                    obj_workfunction = null;
                    obj_db = null;
                    obj_user = null;
                    IsDisposed = true;
                }
            }
        }

        //Use C# destructor syntax for finalization code.
        //This destructor will run only if the Dispose method 
        //does not get called.
        ~workflowtransitionlist()
        {
            Dispose(false);
        }
        #endregion

        //******************************COMMON VARIABLES *******************************************
        private Fendetec.Util.karomidb obj_db;
        private Fendetec.Security.user obj_user;
        private bool IsDisposed = false;
        private bool bool_functioninit = false;
        private bool bool_scriptinit = false;
        private bool bool_instanceinit = false;
        private workflowinstance obj_instance;
        private workfunction obj_workfunction;
        private workflowscripts obj_scripts;
        //******************************************************************************************
        private string instance_id = "";
        /// <summary>
        /// The class default constructor.
        /// </summary>
        public workflowtransitionlist()
        {

        }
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

        /// <summary>
        /// Write-only. The value is handed to each transition the list creates.
        /// </summary>
        public workfunction functions
        {
            set { obj_workfunction = value; }
        }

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

        public workflowscripts scripts
        {
            get { return obj_scripts; }
            set { obj_scripts = value; }
        }

        public string instanceid
        {
            get { return null; } set { }
        }

        /// <summary>
        /// Write-only. When set, every transition in the list shares this instance; otherwise each
        /// transition loads its own when its link is found.
        /// </summary>
        public workflowinstance instance
        { set { obj_instance = value; } }

        private int initialise_workfunction()
        {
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
                obj_workfunction.logerror(ex,"");
                i = -1;
            }

            return i;
        }

        //this is to instantiate the scripts class
        public int initialise_scripts(string str_definitionid, string str_defversionid)
        {
            int i = 0;
            try
            {
                // As in workflowtransition, scripts created here are flagged for Dispose only
                // after loadxml returns. The list's transitions then share them.
                obj_scripts = new workflowscripts(str_definitionid, str_defversionid);
                obj_scripts.db = obj_db;
                obj_scripts.functions = obj_workfunction;
                obj_scripts.loggedinuser = obj_user;
                obj_scripts.loadxml("");
                bool_scriptinit = true;
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex,"");
                i = -1;
            }
            return i;
        }

        public int get_instance(workflowinstance obj_instance)
        {
            int i = 0;
            try
            {
                this.obj_instance = new workflowinstance();
                this.obj_instance.db = obj_db;               
                this.obj_instance.loggedinuser = obj_user;
                this.obj_instance.functions = obj_workfunction;
                this.obj_instance.instanceid = instance_id;
                this.obj_instance.scripts = obj_scripts;
                bool_instanceinit = true;
                i = this.obj_instance.loadinstance(false);
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex,"");
                i = -1;
            }
            return i;
        }


        /// <summary>
        /// This is to load all the transition data based on  value of "from_workitem_id" column in wf_transition DataTable.
        /// </summary>
        /// <param name="workitem_id">It is a workitemid value of the workitem.</param>
        /// <param name="bypassloopback">It is a value of the loopback column of the workitem.</param>
        /// <returns>It will return int If the appologize occur ,0 -success and -1 !=0</returns>
        public int load_byoutgoinglinks(string workitem_id, bool bypassloopback)
        {
            // Fills the list with every link leaving the step. When there are no rows, the list is
            // left as it was and 0 is returned. On a failing link, the links added before it stay
            // in the list.
            int i = 0;
            string xml = null;
            bool bool_statusexist = true;
            LantaNia.form obj_scripttransition = null;

            try
            {
                //from wf_transition table
                i = get_outgoinglinks(workitem_id, bypassloopback, out xml, out bool_statusexist);
                if (i != 0)
                {
                    return i;
                }

                if (bool_statusexist)
                {
                    //ADD TO FENDETEC ARRAY
                    i = obj_scripts.addform("/model/instance[@id='link' and fromworkitemid[.=" + xpathliteral(workitem_id) + "]]", xml, "/model", false, "", out obj_scripttransition);
                    if (i != 0)
                    {
                        return i;
                    }
                    //GET THE TRANSITION DETAILS AND PROCESS USING FENDETEC ARRAY
                    i = inittransitions("fromworkitemid", workitem_id);
                    if (obj_scripttransition != null)
                    {
                        obj_scripttransition.Dispose();
                    }
                    obj_scripttransition = null;
                }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex,"");
                i = -1;
            }
            finally
            {
                if (obj_scripttransition != null)
                {
                    obj_scripttransition.Dispose();
                }
                obj_scripttransition = null;
            }

            return i;
        }

        /// <summary>
        /// This is to load all the transition data based on  value of "to_workitem_id" column in wf_transition DataTable.
        /// </summary>
        /// <param name="workitem_id">It is a workitemid value of the workitem.</param>
        /// <returns>It will return int If the appologize occur ,0 -success and -1 !=0</returns>
        public int load_byincominglinks(string workitem_id)
        {
            // Works like load_byoutgoinglinks, but for links arriving at the step. The query
            // leaves out links whose source step is a replicate.
            int i = 0;
            string xml = null;
            bool bool_statusexist = true;
            LantaNia.form obj_scripttransition = null;
            try
            {
                //from wf_transition table
                i = get_incominglinks(workitem_id, out xml, out bool_statusexist);
                if (i != 0)
                {
                    return i;
                }
                if (bool_statusexist)
                {
                    //ADD TO FENDETEC ARRAY
                    i = obj_scripts.addform("/model/instance[@id='link' and toworkitemid[.=" + xpathliteral(workitem_id) + "]]", xml, "/model", false, "", out obj_scripttransition);
                    if (i != 0)
                    {
                        return i;
                    }

                    //GET THE TRANSITION DETAILS AND PROCESS USING FENDETEC ARRAY
                    i = inittransitions("toworkitemid", workitem_id);

                    if (obj_scripttransition != null)
                    {
                        obj_scripttransition.Dispose();
                    }
                    obj_scripttransition = null;
                }
            }

            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;
            }
            finally
            {
                if (obj_scripttransition != null)
                {
                    obj_scripttransition.Dispose();
                }
                obj_scripttransition = null;
            }

            return i;
        }

        /// <summary>
        /// This is to populate the transition data into the transition list.
        /// </summary>
        /// <param name="transition_id">The transition instance id to be populate to transition list.</param>
        /// <returns>It will return int If the appologize occur ,0 -success and -1 !=0</returns> 
        private int add_collection(string transition_id)
        {
            // The transition shares db, user, scripts, instance and functions with the list and
            // owns none of them. It is added even when loadtransition returns non-zero, and that
            // code is passed back, so inittransitions stops right after it.
            int i = 0;
            workflowtransition obj_transition = null;
            try
            {

                obj_transition = new workflowtransition();
                obj_transition.db = obj_db;
                obj_transition.loggedinuser = obj_user;
                obj_transition.transition_instanceid = transition_id;
                obj_transition.scripts = obj_scripts;
                obj_transition.instance = obj_instance;
                obj_transition.functions = obj_workfunction;
                // The link was just added to scripts, so loadtransition(false) can find it in
                // memory instead of querying again.
                i = obj_transition.loadtransition(false);
                if (obj_transition != null)
                {
                    Add(obj_transition);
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
        /// This is to initialise the transition list from the loaded transition forms.
        /// </summary>
        /// <param name="str_key">It is parameter string key to get all transition records based on type of key in function.</param>
        /// <param name="workitem_id">It is a workitemid value of the workitem to be matched with the key. </param>
        /// <returns>It will return int If the appologize occur ,0 -success and -1 !=0</returns>
        private int inittransitions(string str_key, string workitem_id)
        {
            // Reads every link form in scripts whose str_key element equals the step id and loads
            // one transition per form, in the order formsbyname returns them. It stops at the
            // first failing link.
            int i = 0;
            string str_transitionid = "";
            int inttranscount = 0;
            LantaNia.form xml_transition = null;

            try
            {
                //Select transition forms by key
                xml_transition = obj_scripts.formsbyname("link", str_key, workitem_id, "");
                inttranscount = xml_transition.items.Count;

                //check out transition forms
                if (inttranscount > 0)
                {
                    for (int j = 0; j < inttranscount; j++)
                    {
                        // Only the transition instance id is taken here; each transition reads its
                        // own fields.
                        str_transitionid = xml_transition.items[j].elements["transitioninstanceid"].value;

                        //add transition into collection
                        i = add_collection(str_transitionid);
                        if (i != 0)
                        {
                            return i;
                        }
                        // Each item is released after its id is read.
                        xml_transition.items[j].Dispose();
                    }
                }
                xml_transition.Dispose();
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex,"");
                i = -1;
            }
            return i;
        }
        /// <summary>
        /// This is to retrive the information of list of transition.
        /// </summary>
        /// <param name="index">The collection index points to the transitionlist</param>
        [System.Runtime.CompilerServices.IndexerName("TransitionItem")]
        public workflowtransition this[int index]
        {
            // IndexerName gives this indexer the name TransitionItem for languages that call it by
            // name.
            get
            {
                return (workflowtransition)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// This is to add the information of transition list into CollectionBase list..
        /// </summary>
        /// <param name="item">The item points to the instance of workflowtransition.</param>
        public int Add(workflowtransition item)
        {
            // Returns the position at which the item was added.
            return List.Add(item);
        }

        /// <summary>
        /// This is to remove the information of transition list from CollectionBase list.
        /// </summary>
        /// <param name="item">The item points to the instance of workflowtransition.</param>
        public void Remove(workflowtransition item)
        {
            List.Remove(item);
        }

        /// <summary>
        /// This is to check the information of transition list in CollectionBase list.
        /// </summary>
        /// <param name="item">The item points to the instance of workflowtransition.</param>
        /// <returns>It will return the boolean of contains item</returns>
        public bool Contains(workflowtransition item)
        {
            return List.Contains(item);
        }

        /// <summary>
        /// This is to search the information of transition list in CollectionBase list.
        /// </summary>
        /// <param name="item">The item points to the instance of workflowtransition to search in CollectionBase list.</param>
        /// <returns>It will return the index of item.</returns>
        public int IndexOf(workflowtransition item)
        {
            return List.IndexOf(item);
        }

        /// <summary>
        /// This is to copy the information of transition list into CollectionBase list.
        /// </summary>
        /// <param name="array">The array points to the array of instance of workflowtransition to copy.</param>
        /// <param name="index">The index points to where to copy in CollectionBase list.</param>
        public void CopyTo(workflowtransition[] array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// items and transitions expose the same underlying list, so changes made through one show
        /// in the other.
        /// </summary>
        public System.Collections.ICollection items
        {
            get { return List; }
        }
        public System.Collections.ICollection transitions
        {
            get { return List; }
        }
        /// <summary>
        /// This is to retrieve the information of list of transition to get count of transition list.
        /// </summary>
        /// <returns>It will return the count of transition list.</returns>
        public int Count()
        {
            return List.Count;
        }

        /// <summary>
        /// This is to write a value as an xpath string literal.
        /// </summary>
        /// <param name="value">The value to be written.</param>
        /// <returns>The xpath expression that yields the value.</returns>
        private static string xpathliteral(string value)
        {
            // Same rules as workflowtransition.xpathliteral: single quotes unless the value holds
            // one, double quotes unless it holds both, and concat otherwise.
            if (value == null)
            {
                value = "";
            }
            if (!value.Contains("'"))
            {
                return "'" + value + "'";
            }
            if (!value.Contains("\""))
            {
                return "\"" + value + "\"";
            }
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        /// <summary>
        /// This code snippet is to retrieve from DataBase the records in transition DataTable based on "to_workitem_id" column equivalent to from_workitem_id .
        /// </summary>
        /// <param name="from_workitem_id">It is the value of "to_workitem_id" column in wf_transition Datatable.</param>
        /// <param name="str_xml">It is a xml string of the result to be return.</param>
        /// <returns>It will return int If the appologize occur ,0 -success and -1 !=0</returns>
        private int get_incominglinks(string from_workitem_id, out string str_xml, out bool bool_exist)
        {
            str_xml = "";
            bool_exist = false;
            int i = 0;

            string ansqq = "";
            string columns = "";
            try
            {
                //Declare transition object to get the selected columns
                workflowtransition wf_template = new workflowtransition();
                wf_template.db = obj_db;
                wf_template.loggedinuser = obj_user;
                columns = wf_template.selectedcolumns;
                wf_template.Dispose();

                //Get the information of isreplicate from wf_workitem table
                ansqq = @"select " + columns + " from " + obj_db.datadb + @"wf_transition wf_transition " + obj_db.nolock + " inner join " + obj_db.datadb + @"wf_workitem wf_workitem " + obj_db.nolock + "  on wf_transition.to_workitem_id='" + workflowtransition.escapesql(from_workitem_id) + "' and  wf_transition.from_workitem_id=wf_workitem.workitem_id and wf_workitem.isreplicate=0  inner join " + obj_db.datadb + @"wf_instance " + obj_db.nolock + " on  wf_transition.instance_id=wf_instance.instance_id";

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
        /// This code snippet is to retrieve from DataBase the records in transition DataTable based on "from_workitem_id" column equivalent to from_workitem_id .
        /// </summary>
        /// <param name="from_workitem_id">It is the value of "from_workitem_id" column in wf_transition Datatable.</param>
        /// <param name="bypassloopback">If true, loopback transitions are left out.</param>
        /// <param name="str_xml">It is a xml string of the result to be return.</param>
        /// <returns>It will return int If the appologize occur ,0 -success and -1 !=0</returns> 
        private int get_outgoinglinks(string from_workitem_id, bool bypassloopback, out string str_xml, out bool bool_exist)
        {
            str_xml = "";
            bool_exist = false;
            int i = 0;

            string ansqq = "";
            string and_loopback = null;
            string columnname = "";
            try
            {

                // Links with loopback set to 1 are left out only when bypassloopback is true.
                // Otherwise and_loopback stays null and adds nothing to the query.
                if (bypassloopback)
                {
                    //loopback transitions will be not executed
                    and_loopback = " and loopback<>1 ";
                }
                //Declare transition object to get the selected columns
                workflowtransition wf_template = new workflowtransition();
                wf_template.db = obj_db;
                wf_template.loggedinuser = obj_user;
                columnname = wf_template.selectedcolumns;
                wf_template.Dispose();

                // As in get_transition, the filters sit in the inner join condition.
                ansqq = @"select " + columnname + " from " + obj_db.datadb + @"wf_transition " + obj_db.nolock + "  inner join " + obj_db.datadb + @"wf_instance " + obj_db.nolock + " on  wf_transition.from_workitem_id='" + workflowtransition.escapesql(from_workitem_id) + "' " + and_loopback + " and wf_transition.instance_id=wf_instance.instance_id";
                i = obj_db.getmodelxml(ansqq, "link", out str_xml, out bool_exist);
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex,"");
                i = -1;
            }
            return i;
        }
    }
}
