/*
 * Keeps a typed list of workflowform objects for one workflow instance or one workitem, built from
 * the form entries in the shared workflowscripts model. The caller sets db and loggedinuser (and
 * instanceid for instance loads), then calls initialise_workfunction and then initialise_scripts,
 * and then one of the loadby methods. A load may first run a SQL query through
 * karomidb.getmodelxml and merge the resulting XML into the model with addform. After that,
 * initforms reads the matching model nodes and turns each one into a workflowform that shares this
 * list's db, user, scripts and workfunction. Every method returns 0 on success, passes on a
 * nonzero code from a callee, or logs the exception and returns -1.
 */
using System;
using System.Data.OleDb;
using System.Collections;
using Fendetec.Util;
namespace Fendetec.Workflow.Client
{
    public class workflowformlist : CollectionBase, IDisposable
    {
        private karomidb obj_db;
        private Security.user obj_user;
        /// <summary>
        /// Guards Dispose(bool) so that the release work runs at most once.
        /// </summary>
        private bool IsDisposed = false;
        private workfunction obj_workfunction;
        private workflowscripts obj_scripts;
        /// <summary>
        /// Set only by initialise_workfunction, so Dispose releases a workfunction only when this
        /// list created it; one assigned through the functions or workfunction setters is left to
        /// its owner.
        /// </summary>
        private bool bool_functioninit = false;
        /// <summary>
        /// Set only by initialise_scripts, with the same ownership rule for the scripts object.
        /// </summary>
        private bool bool_scriptinit = false;
        /// <summary>
        /// Used by loadby_instance both as the SQL filter and inside the XPath that locates the
        /// merged instance node.
        /// </summary>
        private string instance_id = "";
        public workflowformlist()
        {
        }

        public karomidb db
        {
            set { obj_db = value; }
            get { return obj_db; }
        }
        public Security.user loggedinuser
        {
            set { obj_user = value; }
            get { return obj_user; }
        }
        public workfunction functions
        {
            set { obj_workfunction = value; }
            get { return obj_workfunction; }
        }
        public workflowscripts scripts
        {
            set { obj_scripts = value; }
            get { return obj_scripts; }
        }
        /// <summary>
        /// Returns the current model XML of the scripts object, or an empty string when no scripts
        /// object is set.
        /// </summary>
        public string modelxml
        {
            get
            {
                string str_xml = "";
                if (obj_scripts != null)
                {
                    str_xml = obj_scripts.model_xml;
                }
                return str_xml;
            }
        }
        /// <summary>
        /// Write-only alias that stores into the same field as functions; like that setter, it
        /// leaves bool_functioninit untouched.
        /// </summary>
        public workfunction workfunction
        {
            set { obj_workfunction = value; }
        }
        public string instanceid
        {

            set { instance_id = value; }
        }
        #region "init section"
        /// <summary>
        /// Copies db and loggedinuser at call time, so both must be set beforehand; setting them
        /// later does not reach the workfunction.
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
            catch (Exception errobj)
            {
                obj_workfunction.logerror(errobj, "");
                int_return = -1;
            }
            return int_return;
        }
        /// <summary>
        /// Passes the current obj_workfunction to the scripts object, so initialise_workfunction
        /// has to run first; the catch block also logs through that workfunction.
        /// </summary>
        public int initialise_scripts(string str_definitionid, string str_defversionid)
        {
            int int_return = 0;
            try
            {
                obj_scripts = new workflowscripts(str_definitionid, str_defversionid);
                obj_scripts.db = obj_db;
                obj_scripts.functions = obj_workfunction;
                obj_scripts.loggedinuser = obj_user;
                obj_scripts.loadxml("");
                bool_scriptinit = true;
            }
            catch (Exception errobj)
            {
                obj_workfunction.logerror(errobj, "");
                int_return = -1;
            }
            return int_return;
        }
        #endregion

        #region "load section"

        /// <summary>
        /// When bool_override is false, the database is read only if the scripts model has no
        /// "form" instance yet; otherwise the list is built from the model as it stands. For
        /// example, with override false and an existing instance, only the else branch runs.
        /// </summary>
        public int loadby_instance(bool bool_override)
        {
            int int_return = 0;
            string str_xml = null;
            bool bool_exist = false;
            bool bool_new = false;
            LantaNia.form parentobj = null;
            try
            {
                if (bool_override == false)
                {
                    // bool_exist is reused below as the out value of get_instance_forms, so from
                    // here on it refers to the query result, not the model check.
                    obj_scripts.instanceexist("form", "", "", out bool_exist);
                    if (bool_exist == false)
                    {
                        bool_new = true;
                    }
                }

                if (bool_override == true || bool_new == true) //never loaded modelxml ,load it from DB ..
                {
                    int_return = get_instance_forms(instance_id, out str_xml, out bool_exist);
                    if (int_return != 0)
                    {
                        return int_return;
                    }
                    // When getmodelxml reports no data, nothing is merged and no forms are added,
                    // yet the method still returns 0.
                    if (bool_exist == true)
                    {
                        // Merges the query XML under /model and keeps a handle to the new parent
                        // node; the XPath names the instance node that has id 'form' and this
                        // instanceid.
                        int_return = obj_scripts.addform("/model/instance[@id='form' and instanceid[.='" + instance_id + "']]", str_xml, "/model", false, "", out parentobj);
                        if (int_return != 0)
                        {
                            return int_return;
                        }
                        int_return = initforms("instanceid", instance_id, "form");
                        // Disposed and nulled here so that the finally block does not dispose it a
                        // second time.
                        if (parentobj != null)
                        {
                            parentobj.Dispose();
                        }
                        parentobj = null;
                    }
                }
                else
                {
                    int_return = initforms("instanceid", instance_id, "form");
                }
            }
            catch (Exception errobj)
            {
                obj_workfunction.logerror(errobj, "");
                int_return = -1;
            }
            finally
            {
                if (parentobj != null)
                {
                    parentobj.Dispose();
                }
                parentobj = null;
            }

            return int_return;
        }
        /// <summary>
        /// Unlike loadby_instance, there is no check for existing data: without override the list
        /// comes only from workitemform nodes already in the model, and with override the database
        /// is always read and merged.
        /// </summary>
        public int loadby_workitem(string workitem_id, bool bool_override)
        {
            int int_return = 0;
            LantaNia.form parentobj = null;
            try
            {
                string str_xml = "";
                bool bool_exist = false;
                if (bool_override == true)
                {
                    int_return = get_workitem_forms(workitem_id, out str_xml, out bool_exist);
                    if (int_return != 0)
                    {
                        return int_return;
                    }
                    if (bool_exist == true)
                    {
                        int_return = obj_scripts.addform("/model/instance[@id='workitemform' and workitemid[.='" + workitem_id + "']]", str_xml, "/model", false, "", out parentobj);
                        if (int_return != 0)
                        {
                            return int_return;
                        }
                        int_return = initforms("workitemid", workitem_id, "workitemform");
                        if (parentobj != null)
                        {
                            parentobj.Dispose();
                        }
                        parentobj = null;
                    }
                }
                else
                {
                    int_return = initforms("workitemid", workitem_id, "workitemform");
                }
            }
            catch (Exception errobj)
            {
                obj_workfunction.logerror(errobj, "");
                int_return = -1;
            }
            finally
            {
                if (parentobj != null)
                {
                    parentobj.Dispose();
                }
                parentobj = null;
            }
            return int_return;
        }
        #endregion

        #region "collection functions"
        public int Add(workflowform item) { return List.Add(item); }
        public void Remove(workflowform item) { List.Remove(item); }
        public bool Contains(workflowform item) { return List.Contains(item); }
        public int IndexOf(workflowform item) { return List.IndexOf(item); }
        public void CopyTo(workflowform[] array, int index)
        {
            List.CopyTo(array, index);
        }
        /// <summary>
        /// The cast assumes every entry is a workflowform, which holds while entries are added only
        /// through Add and the indexer setter.
        /// </summary>
        public workflowform this[int index]
        {
            get { return (workflowform)List[index]; }
            set { List[index] = value; }
        }
        public ICollection items
        {
            get { return (ICollection)List; }
        }
        public int Count()
        {
            return List.Count;
        }
        /// <summary>
        /// Builds one workflowform and loads its instance data before adding it, so a form whose
        /// load throws never enters the list. Example: ("abc", "workitemform", "", "W7") gives
        /// instanceno "0" and workitemid "W7", with instanceid not set.
        /// </summary>
        private int add_collection(string form_version_id, string str_key1, string instance_no, string str_dataid)
        {
            int int_return = 0;
            workflowform item = null;
            try
            {
                item = new workflowform();
                item.db = obj_db;
                item.loggedinuser = obj_user;
                item.form_versionid = form_version_id;
                item.scripts = obj_scripts;
                item.workfunction = obj_workfunction;
                item.key = str_key1;
                // An empty or null instance number becomes "0".
                if (instance_no == "" || instance_no == null)
                {
                    item.instanceno = "0";
                }
                else
                {
                    item.instanceno = instance_no;
                }
                // Only the key "form" routes the data id to instanceid; any other key, including
                // "workitemform", routes it to workitemid.
                if (str_key1 == "form")
                {
                    item.instanceid = str_dataid;
                }
                else
                {
                    item.workitemid = str_dataid;
                }
                item.loadform_instance(false);
                this.Add(item);
            }
            catch (Exception errobj)
            {
                obj_workfunction.logerror(errobj, "");
                int_return = -1;
            }
            return int_return;
        }
        /// <summary>
        /// Reads each node returned by formsbyname for the given key and id, taking its
        /// formversionid and instanceno elements. It stops at the first failed add_collection and
        /// returns that code, and forms added before the failure stay in the list.
        /// </summary>
        private int initforms(string str_key, string data_id, string str_key1)
        {
            int int_return = 0;
            string str_version = "";
            string instance_no = "";
            int int_count = 0;
            LantaNia.form parentobj = null;
            try
            {
                parentobj = obj_scripts.formsbyname(str_key1, str_key, data_id, "");
                if (parentobj != null)
                {
                    int_count = parentobj.items.Count;
                    if (int_count > 0)
                    {
                        for (int i = 0; i < int_count; i++)
                        {
                            str_version = parentobj.items[i].elements["formversionid"].value;
                            instance_no = parentobj.items[i].elements["instanceno"].value;
                            int_return = add_collection(str_version, str_key1, instance_no, data_id);
                            if (int_return != 0)
                            {
                                // parentobj is still set on this early return, so the finally
                                // block disposes it.
                                return int_return;
                            }
                            // Each node is disposed once its values have been copied into the new
                            // workflowform.
                            parentobj.items[i].Dispose();
                        }
                    }
                    // Nulled after disposal so that the finally block skips it.
                    parentobj.Dispose();
                    parentobj = null;
                }
            }
            catch (Exception errobj)
            {
                obj_workfunction.logerror(errobj, "");
                int_return = -1;
            }
            finally
            {
                if (parentobj != null)
                {
                    parentobj.Dispose();
                }
                parentobj = null;
            }
            return int_return;
        }
        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted SQL literal, and turns
        /// null into an empty string; for example, a'b becomes a''b.
        /// </summary>
        private static string sql_escape(string str_value)
        {
            if (str_value == null)
            {
                return "";
            }
            return str_value.Replace("'", "''");
        }
        private int get_workitem_forms(string workitem_id, out string str_xml, out bool bool_exist)
        {
            str_xml = "";
            bool_exist = false;
            int int_return = 0;
            string str_query = "";
            try
            {
                // Both formid and formversionid come from version_id, and dataid is a constant
                // empty string. The datadb and configdb prefixes and the nolock text are inserted
                // as they are, without escaping.
                str_query = "select form_version.version_id as formid,form_version.version_id as formversionid,wf_workitem_form.workitem_id as workitemid,wf_workitem_form.visible as visible,form_master.form_name as name,wf_workitem_form.instance_no as instanceno,'' as dataid  from " + obj_db.datadb + "wf_workitem_form wf_workitem_form " + obj_db.nolock + " inner join " + obj_db.configdb + "form_version form_version " + obj_db.nolock + " ";
                str_query = str_query + " on wf_workitem_form.workitem_id='" + sql_escape(workitem_id) + "' and wf_workitem_form.form_version_id=form_version.version_id  inner join " + obj_db.configdb + "form_master form_master " + obj_db.nolock + "  on form_version.form_id=form_master.form_id";
                // The root name "workitemform" matches the @id in the XPath used by
                // loadby_workitem and the key that initforms searches.
                int_return = obj_db.getmodelxml(str_query, "workitemform", out str_xml, out bool_exist);
            }
            catch (Exception errobj)
            {
                obj_workfunction.logerror(errobj, "");
                int_return = -1;
            }
            return int_return;

        }
        /// <summary>
        /// The parameter hides the instance_id field; loadby_instance passes the field's value.
        /// </summary>
        private int get_instance_forms(string instance_id, out string str_xml, out bool bool_exist)
        {
            str_xml = "";
            bool_exist = false;
            int int_return = 0;
            string str_query = "";
            try
            {
                str_query = "select form_version.form_id as formid,form_version.version_id as formversionid,";
                str_query += "wf_instance_form.instance_id as instanceid,form_master.form_name as name,";
                str_query += "wf_instance_form.display_name as displayname,";
                str_query += "wf_instance_form.instance_no as instanceno,";
                str_query += "wf_formdatalink.master_id as dataid,";
                str_query += "link_parent as linkparent,";
                str_query += "newversion as newversion from " + obj_db.datadb + "wf_instance_form wf_instance_form " + obj_db.nolock + " ";
                str_query += " inner join " + obj_db.configdb + "form_version form_version " + obj_db.nolock;
                str_query += " on wf_instance_form.instance_id='" + sql_escape(instance_id) + "' and wf_instance_form.form_version_id=form_version.version_id";
                str_query += " inner join " + obj_db.configdb + "form_master form_master " + obj_db.nolock;
                str_query += " on form_version.form_id=form_master.form_id";
                str_query += " inner join " + obj_db.datadb + "wf_instance wf_instance " + obj_db.nolock + " on wf_instance_form.instance_id=wf_instance.instance_id";
                // Because this is a left outer join, a form with no matching data link row is
                // still returned, with a null dataid. A match needs the instance's package id,
                // item_type 1, the same form version and the same instance_no.
                str_query += " left outer join " + obj_db.datadb + "wf_formdatalink wf_formdatalink " + obj_db.nolock + " on wf_instance.package_id=wf_formdatalink.item_id";
                str_query += " and wf_formdatalink.item_type=" + 1 + " and wf_formdatalink.form_version_id=form_version.version_id ";
                str_query += " and wf_instance_form.instance_no=wf_formdatalink.instance_no";


                // The root name "form" matches the @id in the XPath used by loadby_instance and
                // the key passed to initforms.
                int_return = obj_db.getmodelxml(str_query, "form", out str_xml, out bool_exist);
            }
            catch (Exception errobj)
            {
                obj_workfunction.logerror(errobj, "");
                int_return = -1;
            }
            return int_return;

        }
        #endregion
        //Implement IDisposable.
        public void Dispose()
        {
            // Suppressing finalization after the managed release means the finalizer does not run
            // again later.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed path (true) releases the owned objects, clears all references and sets
        /// IsDisposed. A call with false does nothing, and any call after the first does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    if (bool_functioninit == true && obj_workfunction != null)
                    {
                        obj_workfunction.Dispose();
                    }
                    if (bool_scriptinit == true && obj_scripts != null)
                    {
                        obj_scripts.Dispose();
                    }
                    obj_scripts = null;
                    obj_workfunction = null;
                    obj_db = null;
                    obj_user = null;
                    IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Runs only when Dispose was never called, and with false it leaves the managed references
        /// untouched.
        /// </summary>
        ~workflowformlist()
        {
            // Simply call Dispose(false).
            Dispose(false);
        }
    }
}
