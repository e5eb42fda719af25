/*
 * Builds a collection of workflowexception objects for one workflow instance, each sharing the
 * list's database, user, scripts model, workfunction and instance. load_byinstance reuses
 * exception rows already in the scripts model for instance_id. Otherwise it fetches every
 * exception defined for the instance's current package version with get_ins_exceptions and adds
 * them to the model. initexceptions then walks those model rows, and add_collection creates and
 * loads one workflowexception per exceptionid. Set db, loggedinuser, instanceid, scripts (or
 * initialise_scripts) and a workfunction before loading, since every catch block logs through the
 * workfunction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using Fendetec.Util;

using System.Xml.XPath;
using Fendetec.Security;
namespace Fendetec.Workflow.Client
{
    /// <summary>
    /// Summary description for  WorkflowException
    /// </summary>
    public class workflowexceptionlist:CollectionBase,IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        /// <summary>
        /// Guards Dispose so a second call does nothing.
        /// </summary>
        private bool IsDisposed;
        private workfunction obj_workfunction;
        private workflowinstance obj_instance;
        private workflowscripts obj_scripts;
        /// <summary>
        /// These flags mark helpers this list created itself, so Dispose disposes only those.
        /// </summary>
        private bool bool_functioninit;
        private bool bool_scriptinit;
        /// <summary>
        /// The instance key used for the model lookup, the database query and the XPath in
        /// load_byinstance, and copied into each item as its instanceid.
        /// </summary>
        private string instance_id = "";

        /// <summary>
        /// Constructor
        /// </summary>
        public workflowexceptionlist()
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
        /// loggedin user object
        /// </summary>
        /// <value></value>
        public user loggedinuser
        {
            set { obj_user = value; }
            get { return obj_user; }
        }
        /// <summary>
        /// Function Object
        /// </summary>
        /// <value></value>
        public workfunction functions
        {
            // The functions and workfunction setters both assign the same field.
            set { obj_workfunction = value; }
        }

        /// <summary>
        /// Script Object
        /// </summary>
        /// <value></value>
        public workflowscripts scripts
        {
            set { obj_scripts = value; }
            get { return obj_scripts; }
        }
        /// <summary>
        /// Model xml
        /// </summary>
        /// <value></value>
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
        /// Instanceid of exceptionl list object
        /// </summary>
        /// <value></value>
        public string instanceid
        {
            // Write-only. Set it before load_byinstance, because it drives every lookup.
            set { instance_id = value; }
        }
        /// <summary>
        /// WorkItem Object
        /// </summary>
        /// <value></value>
        public workfunction workfunction
        {
            set { obj_workfunction = value; }
        }
        /// <summary>
        /// Instance Object
        /// </summary>
        /// <value></value>
        public workflowinstance instance
        {
            // Passed on to every item, so items use this instance for mails instead of loading
            // their own.
            set { obj_instance = value; }
        }
        /// <summary>
        /// Initialises the workfunction object
        /// </summary>
        /// <returns></returns>
        public int initialise_workfunction()
        {
            int int_retval = 0;
            try
            {

                    // Built from the current db and user, so set those first. Returns -1 after
                    // logging on failure.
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
        /// Initialises the workflowscript object
        /// </summary>
        /// <param name="str_definitionid"></param>
        /// <param name="str_defversionid"></param>
        /// <returns></returns>
        public int initialise_scripts(string str_definitionid, string str_defversionid)
        {
            int int_retval = 0;
            try
            {

                    // Gets the current workfunction, so set or initialise it before this call.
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
        /// Load Exception list by instanceid
        /// </summary>
        /// <param name="bool_overwrite"></param>
        /// <returns>int</returns>
        public int load_byinstance(bool bool_overwrite)
        {
            int int_retval = 0;
            string str_exceptionxml = null;

            bool bool_exist = false;
            LantaNia.form obj_scriptexception = null;
            try
            {

                // Without overwrite, exception rows already in the model for this instance are
                // reused and no query runs.
                if (!bool_overwrite && obj_scripts != null)
                {
                    int_retval = obj_scripts.instanceexist("exception", "instanceid", instance_id, out bool_exist);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                    // When rows exist, the collection is built from the model and initexceptions'
                    // code is returned.
                    if (bool_exist == true)
                    {
                        int_retval = initexceptions();
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }
                        return int_retval;
                    }
                }
                #region

                // Reached with overwrite, when the model has no rows, or when no scripts object is
                // set.
                int_retval = this.get_ins_exceptions(instance_id, out str_exceptionxml, out bool_exist);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                // When the query returns no rows, nothing is added and the method returns 0 with
                // an empty collection.
                if (bool_exist == true)
                {
                    // The first argument names the model instances for this instance_id, matching
                    // the formsbyname lookup in initexceptions.
                    int_retval = obj_scripts.addform("/model/instance[@id='exception' and instanceid[.='" + instance_id + "']]", str_exceptionxml, "/model", false, "", out obj_scriptexception);

                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                    // The collection is filled from the model after the add. Its code is the
                    // method's result.
                    int_retval = initexceptions();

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
        /// Add Exception
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int Add(workflowexception item)
        {
            // Returns the index of the added item, as CollectionBase's List.Add does.
            return (List.Add(item));
        }

        /// <summary>
        /// Removes exception
        /// </summary>
        /// <param name="item"></param>
        public void Remove(workflowexception item)
        {
            List.Remove(item);
        }

        /// <summary>
        /// Asserts existence of exception object
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Contains(workflowexception item)
        {
            return (List.Contains(item));
        }

        /// <summary>
        /// Gets the collection index of the exception object
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int IndexOf(workflowexception item)
        {
            return (List.IndexOf(item));
        }

        /// <summary>
        /// Copies exception object.
        /// </summary>
        /// <param name="array"></param>
        /// <param name="index"></param>
        public void CopyTo(workflowexception[] array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Collection  indexer
        /// </summary>
        /// <param name="index"></param>
        /// <value></value>
        public workflowexception this[int index]
        {
            get { return (workflowexception)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Collection items
        /// </summary>
        /// <value></value>
        public ICollection items
        {
            // Exposes the underlying list itself rather than a copy.
            get { return List; }
        }
      

        /// <summary>
        /// Add Exception object to collection
        /// </summary>
        /// <param name="exception_id"></param>
        /// <returns></returns>
        private int add_collection(string exception_id)
        {
            int int_retval = 0;

            workflowexception obj_workflowexception = null;
            try
            {
                // Each item gets the list's own db, user, scripts, workfunction and instance. Its
                // own init flags stay false, so disposing an item does not dispose these shared
                // objects.
                obj_workflowexception = new workflowexception();
                obj_workflowexception.db = obj_db;
                obj_workflowexception.loggedinuser = obj_user;
                obj_workflowexception.scripts = obj_scripts;
                obj_workflowexception.instanceid = this.instance_id;
                obj_workflowexception.exceptionid = exception_id;
                obj_workflowexception.workfunction = obj_workfunction;
                obj_workflowexception.instance = obj_instance;
                // loadexception(false) checks the model first. The rows were just placed there, so
                // an item whose row is found binds without its own query.
                int_retval = obj_workflowexception.loadexception(false);
                if (int_retval != 0)
                {
                    // A failing item is not added and the code is passed up.
                    return int_retval;
                }


                Add(obj_workflowexception);
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_retval = -1;
            }
            return int_retval;
        }
        /// <summary>
        /// Initialises Exception Collection
        /// </summary>
        /// <returns></returns>
        private int initexceptions()
        {
            int int_retval = 0;
            string exception_id = "";
            int int_count = 0;
            LantaNia.form obj_scriptexception = null;
            try
            {
                // Returns one model row per exception of this instance.
                obj_scriptexception = obj_scripts.formsbyname("exception", "instanceid", instance_id, "");
                int_count = obj_scriptexception.items.Count;
                if (int_count > 0)
                {
                    // Stops at the first failure and keeps the items added so far. For example,
                    // with three rows and a failing second one, the collection holds one item and
                    // the error code is returned.
                    for (int int_a = 0; int_a < int_count; int_a++)
                    {
                        exception_id = obj_scriptexception.items[int_a].elements["exceptionid"].value;
                        int_retval = add_collection(exception_id);
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }
                        // Each row wrapper is disposed once its item is built. The item looked up
                        // its row through its own formbyname call.
                        obj_scriptexception.items[int_a].Dispose();
                    }
                }
                obj_scriptexception.Dispose();
                obj_scriptexception = null;
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_retval = -1;
            }
            return int_retval;
        }
        /// <summary>
        /// Retrieves instance Exception List
        /// </summary>
        /// <param name="instance_id"></param>
        /// <param name="str_xml"></param>
        /// <param name="bool_exist"></param>
        /// <returns></returns>
        public int get_ins_exceptions(string instance_id, out string str_xml, out bool bool_exist)
        {
            str_xml = "";
            bool_exist = false;
            int int_retval = 0;
            string str_sql = "";
            try
            {
                // A throwaway workflowexception supplies selectedcolumns, so both queries select
                // the same aliases that the item getters read.
                workflowexception obj_workflowexception = new workflowexception();
                string str_cols = obj_workflowexception.selectedcolumns;
                obj_workflowexception.Dispose();
                // The same quote doubling as workflowexception's sqlvalue, with null mapped to "".
                string str_instancevalue = instance_id == null ? "" : instance_id.Replace("'", "''");
                // The same joins as workflowexception.get_exception but without an exception_id
                // filter, so every exception of the package's current version and the instance's
                // process comes back.
                str_sql = "select " + str_cols + " from " + obj_db.datadb + "wf_instance wf_instance " + obj_db.nolock + " inner join " + obj_db.datadb + "wf_package wf_package " + obj_db.nolock + " on wf_instance.instance_id='" + str_instancevalue + "' and wf_instance.package_id=wf_package.package_id  inner join " + obj_db.configdb + "wf_defver_exception wf_defver_exception " + obj_db.nolock + " on wf_package.cur_versionid=wf_defver_exception.def_versionid  and wf_instance.process_id=wf_defver_exception.process_id";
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
                    // Only the helpers this list created are disposed. The items held in the
                    // collection are not touched here.
                    if (this.bool_functioninit == true && obj_workfunction != null)
                    {
                        obj_workfunction.Dispose();
                    }
                    if (this.bool_scriptinit == true && obj_scripts != null)
                    {
                        obj_scripts.Dispose();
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
        /// <summary>
        /// Destructor
        /// </summary>
        ~workflowexceptionlist()
        {
            // The finalizer passes false, which skips every release step.
            Dispose(false);
        }
    }
}
