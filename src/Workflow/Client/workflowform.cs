/*
 * Binds one form of a workflow instance or work item inside the shared scripts XML model and
 * exposes its fields. The key chooses how getxsl matches the form row: "form" (the constructor
 * default) matches on instanceid, and any other key matches on workitemid, both also on instanceno
 * and formversionid. loadform_instance reuses a matching model row or fetches one with
 * get_instance_form and adds it. check_scriptform then binds obj_scriptform and, for key "form",
 * makes sure the form's data model exists under an instance named after the form and numbered by
 * instance_no. Set db, loggedinuser, a workfunction, scripts and the ids before loading.
 */
using System;
using System.Data.SqlClient;
using System.Xml;
using Fendetec.Util;

using System.Xml.XPath;
using Fendetec.Security;

namespace Fendetec.Workflow.Client
{
    /// <summary>
    /// Summary description for  WorkflowForm
    /// </summary>
    public class workflowform:IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        /// <summary>
        /// Guards Dispose so a second call does nothing.
        /// </summary>
        private bool IsDisposed;
        private workfunction obj_workfunction;
        /// <summary>
        /// The version key used in getxsl and the queries. The form_versionid getter reads the
        /// model row instead.
        /// </summary>
        private string form_version_id = "";
        /// <summary>
        /// Backs ifexists. It is set by check_scriptform and by get_instance_form through its out
        /// parameter.
        /// </summary>
        private bool bool_exists;
        private workflowscripts obj_scripts;
        /// <summary>
        /// "form" or another key such as "workitemform". It decides the getxsl filter, whether a
        /// data model is ensured, and whether Visible reads the visible element.
        /// </summary>
        private string str_key = "";
        /// <summary>
        /// Model row bound by check_scriptform, read by the property getters.
        /// </summary>
        private LantaNia.form obj_scriptform = null;
        /// <summary>
        /// These flags mark helpers this object created, so Dispose disposes only those.
        /// </summary>
        private bool bool_functioninit;
        private bool bool_scriptinit;
        private string instance_no = "";
        private string workitem_id = "";
        private string instance_id = "";
       
        /// <summary>
        /// Constructor
        /// </summary>
        public workflowform()
        {
            // The default key selects matching by instanceid.
            str_key = "form";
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
        /// Script Object
        /// </summary>
        /// <value></value>
        public workflowscripts scripts
        {
            set { obj_scripts = value; }
            get { return obj_scripts; }
        }

        /// <summary>
        /// Function  object
        /// </summary>
        /// <value></value>
        public workfunction functions
        {
            set { obj_workfunction = value; }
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
        /// Formversionid of form object
        /// </summary>
        /// <value></value>
        public string form_versionid
        {
            set { form_version_id = value; }
            // Unlike the other getters, this one and the three below read the bound row with no
            // ifexists check, so use them only after a load has found the form.
            get { return obj_scriptform.elements["formversionid"].value; }
        }
        /// <summary>
        /// Instance Number of form object
        /// </summary>
        /// <value></value>
        public string instanceno
        {
            set { instance_no = value; }
            get { return obj_scriptform.elements["instanceno"].value; }
        }
        /// <summary>
        /// Instanceid of form object
        /// </summary>
        /// <value></value>
        public string instanceid
        {
            set { instance_id = value; }
            get { return obj_scriptform.elements["instanceid"].value; }
        }
        /// <summary>
        /// Workitemid of form object
        /// </summary>
        /// <value></value>
        public string workitemid
        {
            set { workitem_id = value; }
            get { return obj_scriptform.elements["workitemid"].value; }
        }
        /// <summary>
        /// key of form object
        /// </summary>
        /// <value></value>
        public string key
        {
            // Write-only. Set it before loading, since getxsl and check_scriptform branch on it.
            set { str_key = value; }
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
        /// Initialise workfunction object
        /// </summary>
        /// <returns></returns>
        public int initialise_workfunction()
        {
            int int_retval = 0;
            try
            {

                    // Built from the current db and user, so set those first.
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
        /// Checks for forms object to script xml
        /// </summary>
        /// <returns></returns>
        private int check_scriptform()
        {
            int int_retval = 0;
            string strxml = "";
            bool exist = false;
            LantaNia.form obj_xml = null;
            try
            {
                // Cleared first so a missing scripts object or row leaves ifexists false.
                bool_exists = false;
                if (obj_scripts != null)
                {
                    obj_scriptform = obj_scripts.formbyname_xsl(getxsl);
                    if (obj_scriptform != null)
                    {
                        bool_exists = true;
                      
                        // Only the "form" key ensures a data model. Other keys stop after binding
                        // the row.
                        if (str_key == "form")
                        {
                            // For a form named order with instance_no 2, this tests
                            // /model/instance[@id='order' and @no='2'].
                            int_retval = obj_scripts.instanceexist_xsl("/model/instance[@id='" + this.name + "' and @no='" + instance_no + "']", out exist);
                            if (int_retval != 0)
                            {
                                return int_retval;
                            }
                            if (exist == false)
                            {
                                // Loads the form's model XML for this version from the
                                // configuration database, with the version id quote-escaped.
                                int_retval = obj_db.GetSingleValue("select form_model from " + obj_db.configdb + "form_version where version_id='" + form_version_id.Replace("'", "''") + "'", 0, out strxml);
                                if (int_retval != 0)
                                {
                                    return int_retval;
                                }
                                int_retval = obj_scripts.addform("/model/instance[@id='" + this.name + "' and @no='" + instance_no + "']", strxml, "/model", false, "/model/instance", out obj_xml);

                                if (int_retval != 0)
                                {
                                    return int_retval;
                                }
                                if (obj_xml != null)
                                {
                                    // Stamps @no with instance_no, the attribute the check above
                                    // tests, so the next call finds this data model.
                                    obj_xml.setattribute("no", instance_no);
                                    obj_xml.Dispose();
                                }
                                obj_xml = null;
                            }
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
        /// Load form workflow model xml
        /// </summary>
        /// <param name="bool_overwrite"></param>
        /// <returns></returns>
        public int loadform_instance(bool bool_overwrite)
        {
            int int_retval = 0;

            string str_formxml = "";
            // This local hides the field of the same name. Only the form returned by addform is
            // disposed, while the field bound by check_scriptform stays.
            LantaNia.form obj_scriptform = null;
            try
            {

                // Without overwrite, a row already in the model is reused and no query runs.
                if (!bool_overwrite)
                {
                    int_retval = check_scriptform();
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                    if (this.ifexists == true)
                    {
                        return int_retval;
                    }
                }
                #region
                // Queries by instance_id and instance_no whatever the key is. bool_exists is
                // written here, so a database miss makes ifexists false and the method returns 0.
                int_retval = this.get_instance_form(instance_id, form_version_id, out str_formxml, out bool_exists);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                if (this.ifexists == true)
                {
                    // The first argument names the model instance by formversionid only.
                    int_retval = obj_scripts.addform("/model/instance[@id='form' and formversionid[.='" + form_version_id + "']]", str_formxml, "/model", false, "", out obj_scriptform);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                    // Binds the row and ensures the data model. Its code is the method's result.
                    int_retval = check_scriptform();




                    if (obj_scriptform != null)
                    {
                        obj_scriptform.Dispose();
                    }
                    obj_scriptform = null;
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
                if (obj_scriptform != null)
                {
                    obj_scriptform.Dispose();
                }
                obj_scriptform = null;
            }
            return int_retval;
        }
       
        /// <summary>
        /// Reflect if form object exist
        /// </summary>
        /// <value></value>
        public bool ifexists
        {
            get { return bool_exists; }
        }
        /// <summary>
        /// Xsl
        /// </summary>
        /// <value></value>
        private string getxsl
        {

            get
            {
                string str_val = "";
                if (str_key == "form")
                {
                    // For example, instance 10, number 1 and version 5 give
                    // /model/instance[@id='form' and instanceid[.='10'] and instanceno[.='1'] and
                    // formversionid[.='5']].
                    str_val = "/model/instance[@id='" + str_key + "' and instanceid[.='" + instance_id + "'] and instanceno[.='" + instance_no + "'] and formversionid[.='" + form_version_id + "']]";
                }
                else
                {
                    // Any other key matches on workitemid in place of instanceid.
                    str_val = "/model/instance[@id='" + str_key +  "' and workitemid[.='" + workitem_id + "'] and instanceno[.='" + instance_no + "'] and formversionid[.='" + form_version_id + "']]";
                }

                return str_val;
            }
        }
        /// <summary>
        /// Form New Version
        /// </summary>
        /// <value></value>
        public int newversion
        {
            get
            {
                string str_val = "";
                int int_val = 0;

                    if (ifexists)
                    {
                        str_val = obj_scriptform.elements["newversion"].value;
                        // Returns 0 when the form is missing, the value is empty, or the value is
                        // not an integer.
                        if (str_val != "" && str_val != null)
                        {
                            int.TryParse(str_val, out int_val);
                        }
                    }


                return int_val;
            }
        }
        /// <summary>
        /// Form displayname
        /// </summary>
        /// <value></value>
        public string form_displayname
        {
            get
            {
                string str_val = "";

                    if (ifexists)
                    {
                        str_val = obj_scriptform.elements["displayname"].value;
                    }


                return str_val;
            }
        }
      
        /// <summary>
        /// Form Name
        /// </summary>
        /// <value></value>
        public string name
        {
            get
            {
                string str_val = "";

                    if (ifexists)
                    {
                        str_val = obj_scriptform.elements["name"].value;
                    }


                return str_val;
            }
        }
        /// <summary>
        /// Form Id
        /// </summary>
        /// <value></value>
        public string form_id
        {
            get
            {
                string str_val = "";

                    if (ifexists)
                    {
                        str_val = obj_scriptform.elements["formid"].value;
                    }


                return str_val;
            }
        }
      
        /// <summary>
        /// Form linkparent
        /// </summary>
        /// <value></value>
        public int linkparent
        {
            get
            {
                string str_val = "";
                int int_val = 0;

                    if (ifexists)
                    {
                        str_val = obj_scriptform.elements["linkparent"].value;
                        // Returns 0 when the form is missing, the value is empty, or the value is
                        // not an integer.
                        if (str_val != "" && str_val != null)
                        {
                            int.TryParse(str_val, out int_val);
                        }
                    }


                return int_val;
            }
        }

        /// <summary>
        /// Form masterid
        /// </summary>
        /// <value></value>
        public string form_masterid
        {
            get
            {
                // The getter always returns "". The setter writes the value into the dataid
                // element of a loaded form and ignores it otherwise.
                return "";
            }
            set
            {

                if (ifexists)
                {
                    obj_scriptform.elements["dataid"].value = (value);
                }


            }
        }
        /// <summary>
        /// FormVisible
        /// </summary>
        /// <value></value>
        public bool Visible
        {
            get
            {
                string str_val = "";
                bool bool_val = true;

                    if (ifexists)
                    {
                       
                        // Only the workitemform key reads the visible element. Any other key, or
                        // an empty value, gives true.
                        if (str_key == "workitemform")
                        {
                            str_val = obj_scriptform.elements["visible"].value;
                        }
                        bool_val = true;
                        if (str_val != "" && str_val != null)
                        {
                            int int_val = 0;
                            int.TryParse(str_val, out int_val);
                            // "0" and non-numeric text both parse to 0, so "abc" hides the form,
                            // while "1" keeps it visible.
                            if (int_val == 0)
                            {

                                bool_val = false;
                            }
                        }
                    }


                return bool_val;
            }
        }
        /// <summary>
        /// Form Xml
        /// </summary>
        /// <value></value>
        public string form_xml
        {
            get
            {
                string str_xml = "";

                    if (ifexists)
                    {
                        // Reads the data model XML stored under the form's name and instance_no.
                        // It returns "" when no form is bound.
                        obj_scripts.getformxml(this.name, instance_no, out str_xml);
                    }


                return str_xml;
            }
            set
            {
                LantaNia.form obj_xml = null;
                try
                {
                    if (ifexists)
                    {
                        // Adds the given XML at the data model path named by the form's name and
                        // instance_no. Errors are logged and not rethrown, so a caller cannot see
                        // a failure.
                        obj_scripts.addform("/model/instance[@id='" + this.name + "' and @no='" + instance_no + "']", value, "/model", false, "", out obj_xml);
                    }
                    if (obj_xml != null)
                    {
                        obj_xml.Dispose();
                    }
                    obj_xml = null;
                }
                catch (Exception ex)
                {
                    obj_workfunction.logerror(ex, "");
                }
                finally
                {
                    if (obj_xml != null)
                    {
                        obj_xml.Dispose();
                    }
                    obj_xml = null;
                }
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
        /// Gets from object by instanceid
        /// </summary>
        /// <param name="data_keyid"></param>
        /// <param name="form_version_id"></param>
        /// <param name="str_xml"></param>
        /// <param name="bool_exist"></param>
        /// <returns></returns>
        private int get_instance_form(
            string data_keyid
             , string form_version_id
            , out string str_xml
            , out bool bool_exist)
        {
            int int_retval = 0;
            str_xml = "";
            bool_exist = false;
            string str_sql = "";
            try
            {
                // Aliases match the element names the getters read. The left outer join to
                // wf_formdatalink (item_type 1, same version and instance_no) keeps forms that
                // have no data link, leaving dataid empty.
                str_sql = "select form_version.form_id as formid,form_version.version_id as formversionid,wf_instance_form.instance_id as instanceid,form_master.form_name as name,wf_instance_form.display_name as displayname,wf_instance_form.instance_no as instanceno,wf_formdatalink.master_id as dataid,link_parent as linkparent  from " +
                    obj_db.datadb + "wf_instance_form wf_instance_form " + obj_db.nolock + "  inner join " +
                    obj_db.configdb + "form_version form_version " + obj_db.nolock + "  on wf_instance_form.instance_id='" + sqlvalue(data_keyid) + "' and wf_instance_form.form_version_id='" + sqlvalue(form_version_id) + "' and wf_instance_form.form_version_id=form_version.version_id and wf_instance_form.instance_no='" + sqlvalue(instance_no) + "'  inner join " +
                    obj_db.configdb + "form_master form_master " + obj_db.nolock + " on form_version.form_id=form_master.form_id inner join " +
                    obj_db.datadb + "wf_instance wf_instance " + obj_db.nolock + " on wf_instance_form.instance_id=wf_instance.instance_id  left outer join " +
                    obj_db.datadb + "wf_formdatalink wf_formdatalink " + obj_db.nolock + " on wf_instance.package_id=wf_formdatalink.item_id and wf_formdatalink.item_type=" + 1 + " and wf_formdatalink.form_version_id=form_version.version_id  and wf_instance_form.instance_no=wf_formdatalink.instance_no";
                // Turns the rows into model XML under the name "form" and reports through
                // bool_exist whether any row came back.
                int_retval = obj_db.getmodelxml(str_sql, "form", out str_xml, out bool_exist);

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
                    // Disposes only the helpers created by initialise_workfunction or
                    // initialise_scripts. Shared objects are released by dropping the reference.
                    if (this.bool_functioninit == true && obj_workfunction != null)
                    {
                        obj_workfunction.Dispose();                       
                    }
                    if (this.bool_scriptinit == true && obj_scripts != null)
                    {
                        obj_scripts.Dispose();
                    }
                    obj_scriptform = null;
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
        ~workflowform()
        {
            // The finalizer passes false, which skips every release step.
            Dispose(false);
        }
    }
}
