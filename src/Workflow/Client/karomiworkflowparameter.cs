/*
 * Loads the design-time parameters of one workflow instance from the database and wraps each one
 * as a workflowparameter that reads and writes values on the instance's forms through the scripts
 * object. workflowparameterlist.load_byinstance runs get_instance_parameters, then turns each
 * result row into a workflowparameter through add_collection, which copies the list's db, user,
 * scripts, function object and instance id into it and stores it under its parameter id. Parameter
 * ids are dot-separated: form.element for single parameters and form.repeat.element for multiple
 * ones, and the accessors split them to find the form and element. Before loading, db, instance,
 * instanceid, scripts and the function object must be set, because the query reads the instance's
 * access_type and the db's table prefixes, and caught errors are logged through the function
 * object. Methods return 0 on success and -1 after a caught error.
 */
using Fendetec.Util;
using Fendetec.Workflow;
using System;
using System.Data;
using System.Security;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Fendetec.Security;

namespace Fendetec.Workflow.Client
{
    public class workflowparameter : IDisposable        
    {
        #region global_declarations
        
        karomidb obj_db = null;
        user obj_user=null;
        bool IsDisposed = false;
        workflowscripts obj_scripts = null;
        /// <summary>
        /// Set to true only by loaded(). It gates elementid, param_value, setattribute and the
        /// param_xml getter, and nothing resets it.
        /// </summary>
        bool bool_exists = false;
        string str_instanceid = "";
        workfunction obj_workfunction = null;
        /// <summary>
        /// These four codes are copied unchanged from the query row. The code itself tests only
        /// parametertype against 1 and ismultiple against 0 and 1.
        /// </summary>
        int int_parammode = 0;
        int int_paramdatatype = 0;
        int int_parametertype = 0;
        int int_paramismultiple = 0;

        /// <summary>
        /// Dot-separated id whose parts give the form, repeat and element, e.g. "orders.amount" or
        /// "orders.lines.qty". Several accessors call IndexOf or Split on it, so it must not be set
        /// to null.
        /// </summary>
        string str_parameterid = "";
        /// <summary>
        /// Returned by formname only when parametertype is 1. For every other type the form name
        /// comes from parameterid instead.
        /// </summary>
        string str_paramformname  = "";
        #endregion
        public workflowparameter()
        {

        }
        #region properties
        public karomidb db
        {
            get
            {
                return this.obj_db;
            }
            set
            {
                this.obj_db = value;
            }
        }
        public user loggedinuser
        {
            set
            {
                this.obj_user = value;
            }
            get
            {
                return this.obj_user;
            }
        }
        public workfunction functions
        {
            get
            {
                return this.obj_workfunction;
            }
            set
            {
                this.obj_workfunction = value;
            }
        }
        public string instanceid
        {
            set
            {
                this.str_instanceid = value;
            }
        }
       
        public workflowscripts scripts
        {
            get
            {
                return this.obj_scripts;
            }
            set
            {
                this.obj_scripts = value;
            }
        }       
        /// <summary>
        /// Marks the parameter as present so that the value and xml accessors act on it; the result
        /// is always true. add_collection calls it right after the id is assigned.
        /// </summary>
        public Boolean loaded()
        {
            this.bool_exists = true;           
            return true;
        }
        public string parameterid
        {
            get
            {
                return this.str_parameterid;
            }
            set
            {
                this.str_parameterid = value;
            }
        }
        /// <summary>
        /// This property can be used in filter, report, action and subaction form/parameter field. It returns designed mode of parameter like view only,mandtoty(If parameter is multiple type than its vlaue will be comes from data type)
        /// </summary>
        public int mode
        {
            get
            {
                return this.int_parammode;
            }
            set
            {
                this.int_parammode = value;
            }
        }
        /// <summary>
        ///  This property can be used in filter, report, action and subaction  form/parameter field. It returns designed data type of parameter (Text,Number ,Date etc).
        /// </summary>
        public int datatype
        {
            get
            {
                return this.int_paramdatatype;
            }
            set
            {
                this.int_paramdatatype = value;
            }
        }
        /// <summary>
        ///  This property can be used in filter, report, action and subaction  form/parameter field. It returns design time parameter type (form, text field, alert text field). 
        /// </summary>
        public int parametertype
        {
            get
            {
                return this.int_parametertype;
            }
            set
            {
                this.int_parametertype = value;
            }
        }
        /// <summary>
        ///  This property can be used in filter, report, action and subaction form/parameter field. It returns weather the selected parameter is multiple parameter or not (1 or 0). 
        /// </summary>
        public int ismultiple
        {
            get
            {
                return this.int_paramismultiple;
            }
            set
            {
                this.int_paramismultiple = value;
            }
        }
        /// <summary>
        ///  This property can be used in filter, report, action and subaction form/parameter field. It returns name of form name (if form parameter). 
        /// </summary>
        public string formname
        {
            get
            {
                string str_return=this.str_paramformname;
                // For any parametertype other than 1, the stored name is ignored and the text
                // before the first dot is used. For example, "orders.amount" gives "orders". An id
                // with no dot, or one that starts with a dot (index 0 fails the > 0 test), gives
                // "".
                if(this.parametertype!=1)
                {
                    int int_char_index=this.str_parameterid.IndexOf(".");
                    if(int_char_index>0)
                    {
                        str_return = this.str_parameterid.Substring(0, int_char_index);
                    }
                    else
                    {
                        str_return = "";
                    }
                }
                return str_return;
            }
            set
            {
                this.str_paramformname = value;
            }
        }
       
        /// <summary>
        /// Returns true if parameter is existing in selected forms, reports ,subaction etc. Mainly Used for integration.
        /// </summary>
        public bool ifexists
        {
            get
            {
                return this.bool_exists;
            }
        }

        /// <summary>
        /// Returns element id of the selected parameter from form/filter/control/userinfo etc.t.
        /// </summary>
        public string elementid
        {
            get
            {
                string return_str = "";
                int k = 0;
                // Returns "" when loaded() has not been called.
                if (ifexists)
                {
                    // IndexOf returns -1 when there is no dot, so k becomes 0 and the whole id is
                    // used. For "orders.amount", IndexOf is 6, k is 7 and Substring(7, 13 - 7)
                    // gives "amount". For a multiple id such as "orders.lines.qty" the result is
                    // "lines.qty".
                    k = this.parameterid.IndexOf(".", 0) + 1;
                    if (k > 0)
                    {
                        return_str = this.parameterid.Substring(k, this.parameterid.Length - k);
                    }
                    else
                    {
                        return_str = this.parameterid;
                    }
                }
                return return_str;
            }
        }
        public string mul_repeatid
        {
            get
            {
                string return_str = "";
                string[] str_arr = null;
                // Returns "" for single parameters. For multiple ones, the id must split into
                // exactly three parts: "orders.lines.qty" gives "lines", while ids with two or
                // four parts give "".
                if(this.ismultiple==0)
                {
                    return "";
                }
                str_arr = this.parameterid.Split(new char[] { '.' });
                if (str_arr.Length == 3)
                {
                    return_str = str_arr[1];
                }
                return return_str;
            }
        }
        public string mul_elementid
        {
            get
            {
                string return_str = "";
                string[] str_arr = null;
                // Same three-part rule as mul_repeatid, but takes the last part:
                // "orders.lines.qty" gives "qty".
                if(this.ismultiple==0)
                {
                    return "";
                }
                str_arr = this.parameterid.Split(new char[] { '.' });
                if (str_arr.Length == 3)
                {
                    return_str = str_arr[2];
                }
                return return_str;
            }
        }
        /// <summary>
        /// Returns parameter value. This pro[erty can be used in form/field formula to get the user updated data.
        /// </summary>
        public string param_value
        {
            get
            {
                string str_value = "";
                string str_form = "";
                string str_element = "";
                // Resolves the form by formname through scripts.formbyname, passing two empty
                // strings, and reads the element keyed by elementid. There is no try block, so an
                // unknown form or element, or unset scripts, throws to the caller. When ifexists
                // is false the result is "".
                if (ifexists)
                {
                    str_form = this.formname;
                    str_element = this.elementid;
                    LantaNia.form objForm = obj_scripts.formbyname(str_form, "", "");
                    str_value = objForm.elements[str_element].value;
                }
                return str_value;
            }
        }
        /// <summary>
        /// This method can be used for setting xml attribute to selected form or repeatform.
        /// </summary>
        /// <param name="str_attribute">attribute name</param>
        /// <param name="str_value">attribue value</param>
        public void setattribute(string str_attribute, string str_value)
        {
            try
            {
                // Uses the same lookup as param_value. Any exception is logged through errorlogger
                // and swallowed, so the caller gets no signal that the attribute was not set.
                if (ifexists)
                {
                    LantaNia.form objForm = obj_scripts.formbyname(this.formname, "", "");
                    objForm.elements[this.elementid].setattribute(str_attribute, str_value);
                }
            }
            catch(Exception ex)
            {
                Util.errorlogger.logerror(ex, "set attribute " + str_attribute);
            }
        }


        /// <summary>
        /// Returns xml string of selecte parameter (If  Data grid or Repeat Form)
        /// </summary>
        public string param_xml
        {
            get
            {
                string str_value = "";
                string str_form = "";
                string str_element = "";
                // Reads the element's xml rather than its value. This is the form used for data
                // grid or repeat form elements, per the summary above.
                if (ifexists)
                {                    
                    str_form = this.formname;
                    str_element = this.elementid;
                    LantaNia.form objForm = obj_scripts.formbyname(str_form, "", "");
                    str_value = objForm.elements[str_element].xml;
                }
                return str_value;
            }
            set
            {
                string str_form = "";
                string str_element = "";

                // Unlike the getter, the setter does not consult ifexists and has no try block.
                // The lookup runs on every assignment, and any failure reaches the caller.
                str_form = this.formname;
                str_element = this.elementid;
                LantaNia.form objForm = obj_scripts.formbyname(str_form, "", "");
                objForm.elements[str_element].xml = value;
            }
        }
        /// <summary>
        /// Returns number of parameter (In case of multiple parameter e.g. repeat form than returns repeat finished so far).
        /// </summary>
        public int parametercount
        {
            get
            {
                int return_value = 0;
                string str_form = "";
                string str_repeat = "";
                string str_element = "";
                LantaNia.form objForm=null;
                // Only ismultiple equal to 1 takes the counting path; every other value returns 1.
                // Here the form is fetched with formsbyname (four arguments), and the count is the
                // number of items in the repeat element of the form's first item. For example, if
                // "orders.lines.qty" has three rows in "lines", the result is 3.
                if(this.ismultiple==1)
                {
                    str_form = this.formname;
                    str_repeat = this.mul_repeatid;
                    str_element = this.mul_elementid;
                    objForm = obj_scripts.formsbyname(str_form, "", "", "");
                    // A null form, or a form with no items, leaves the count at 0.
                    if(objForm!=null)
                    {
                        if(objForm.items.Count>0)
                        { 
                            return_value=objForm.items[0].elements[str_repeat].items.Count;
                        }
                    }
                    objForm = null;
                }
                else
                {
                    return_value = 1;
                }
                if(objForm!=null)
                {
                    objForm.Dispose();
                }
                objForm = null;
                return return_value;
            }
        }
        #endregion

        #region idisposable
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Work happens only on the first call with disposedStatus true: references are cleared and
        /// IsDisposed is set, so later calls do nothing. A call with false leaves fields and
        /// IsDisposed untouched.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    this.obj_scripts=null;
                    this.obj_workfunction=null;
                    this.obj_db=null;
                    this.obj_user=null;
                    this.IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Clears the scripts and function references directly, then calls Dispose(false), which
        /// does not set IsDisposed.
        /// </summary>
        ~workflowparameter()
        {
            this.obj_scripts = null;
            this.obj_workfunction = null;
            this.Dispose(false);
        }
        #endregion
    }
    /// <summary>
    /// A DictionaryBase keyed by parameter id string, with workflowparameter values. The backing
    /// Hashtable does not keep insertion order, so the integer indexer's order follows the
    /// dictionary's key order, not the order in which rows were loaded.
    /// </summary>
    public class workflowparameterlist : System.Collections.DictionaryBase, IDisposable
    {
        #region Global_declaration
        karomidb obj_db = null;
        user obj_user = null;
        bool IsDisposed = false;
        workflowscripts obj_scripts = null;
        string str_instanceid = "";
        string str_modelxml = "";
        Fendetec.Workflow.Client.workflowinstance obj_instance = null;
        workfunction obj_workfunction = null;
        #endregion
        #region constructor
        public workflowparameterlist()
        {
            
        }
        #endregion

        #region properties
        public karomidb db
        {
            get
            {
                return this.obj_db;
            }
            set
            {
                this.obj_db = value;
            }
        }
        public user loggedinuser
        {
            set
            {
                this.obj_user = value;
            }
            get
            {
                return this.obj_user;
            }
        }
        public workfunction functions
        {
            get
            {
                return this.obj_workfunction;
            }
            set
            {
                this.obj_workfunction = value;
            }
        }
       
        public workflowscripts scripts
        {
            get
            {
                return this.obj_scripts;
            }
            set
            {
                this.obj_scripts = value;
            }
        }
        /// <summary>
        /// Reads the model xml from the scripts object at each call and returns "" when scripts has
        /// not been set.
        /// </summary>
        public string modelxml
        {
            get
            {
                string str_return="";
                if (this.obj_scripts != null)
                {
                    str_return=this.obj_scripts.model_xml ;
                }
                return str_return;
            }
        }
        public string instanceid
        {
            set
            {
                this.str_instanceid = value;
            }
        }
        /// <summary>
        /// Write-only. get_instance_parameters reads its access_type, so it must be set before
        /// load_byinstance.
        /// </summary>
        public Fendetec.Workflow.Client.workflowinstance instance
        {
            set
            {
                this.obj_instance = value;
            }
        }
        /// <summary>
        /// Writes the same field as the functions property.
        /// </summary>
        public workfunction workfunction
        {
            set
            {
                this.obj_workfunction = value;
            }
        }
        #endregion
        #region methods
        public int load_byinstance()
        {
            int return_val = 0;
            DataSet obj_data=null;
            try
            {
                // Any non-zero code from the query step, including -1 for a caught error, is
                // returned at once before any rows are read.
                return_val = get_instance_parameters(this.str_instanceid, out obj_data);
                if (return_val != 0)
                {
                    return return_val;
                }
                // A null dataset adds nothing and returns 0. The code assumes at least one table
                // whenever a dataset comes back.
                if (obj_data != null)
                {
                    if (obj_data.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < obj_data.Tables[0].Rows.Count; i++)
                        {
                            string str_param_id = "";
                            int int_mode = 0;
                            int int_datatype = 0;
                            string str_dataversion = "";
                            int param_type = 0;
                            int ismultiple = 0;
                            string form_name = "";
                            // Column ordinals follow the select list in get_instance_parameters: 0
                            // parameterid, 1 mode, 2 datatype, 3 formversionid, 4 parametertype, 5
                            // ismultiple and 9 formname. Columns 6 to 8 are not read. TryParse
                            // leaves 0 for empty or non-numeric cells, including database nulls,
                            // which convert to "".
                            str_param_id = obj_data.Tables[0].Rows[i][0].ToString();
                            int.TryParse(obj_data.Tables[0].Rows[i][1].ToString(),out int_mode);
                            int.TryParse(obj_data.Tables[0].Rows[i][2].ToString(), out int_datatype);
                            str_dataversion = obj_data.Tables[0].Rows[i][3].ToString();
                            int.TryParse(obj_data.Tables[0].Rows[i][4].ToString(), out param_type);
                            int.TryParse(obj_data.Tables[0].Rows[i][5].ToString(), out ismultiple);
                            form_name = obj_data.Tables[0].Rows[i][9].ToString();
                            
                            // Stops at the first row that fails to add and returns -1. Parameters
                            // added before that row stay in the collection, and the clear and
                            // dispose below are skipped on this path.
                            return_val = this.add_collection(str_param_id, int_mode, int_datatype, str_dataversion, param_type,ismultiple,form_name);
                            if (return_val != 0)
                            {
                                return return_val;
                            }
                        }
                    }
                    obj_data.Clear();
                    obj_data.Dispose();
                }

                obj_data = null;
            }
            catch(Exception ex)
            {
                this.obj_workfunction.logerror(ex, "");
                return_val = -1;
            }
            return return_val;
        }
        
        /// <summary>
        /// Each new parameter shares the list's db, user, scripts and function object rather than
        /// copies made for it. The loaded() call is what lets its value and xml accessors act.
        /// </summary>
        int add_collection(string str_parameterid,int mode,int datatype,string form_version,int param_type,int ismultiple,string form_name)
        {
            int return_val = 0;
            try
            {
                Fendetec.Workflow.Client.workflowparameter obj_param = new workflowparameter();
                obj_param.db = this.obj_db;
                obj_param.loggedinuser = this.obj_user;
                obj_param.scripts = this.obj_scripts;
                obj_param.parameterid = str_parameterid;
                obj_param.functions = obj_workfunction;
                obj_param.instanceid = this.str_instanceid;
                obj_param.loaded();
                obj_param.mode = mode;
                obj_param.datatype = datatype;
                obj_param.parametertype = param_type;
                obj_param.ismultiple = ismultiple;
                obj_param.formname = form_name;
                // Ids must be unique across rows. A duplicate id makes Dictionary.Add throw, which
                // is logged here and turned into -1, and that stops load_byinstance.
                this.Add(str_parameterid, obj_param);
                
            }
            catch (Exception ex)
            {
                this.obj_workfunction.logerror(ex, "");
                return_val = -1;
            }
            return return_val;
        }
        #endregion
        #region collection
        /// <summary>
        /// Add an Item to the collection
        /// </summary>
        /// <param name="str_id"></param>
        /// <param name="item"></param>
        public void Add(string str_id, workflowparameter item)
        {
            this.Dictionary.Add(str_id, item);
        }

        /// <summary>
        /// Determines if an item exists in a collection. 
        /// If so, it returns true otherwise it returns false
        /// </summary>
        /// <param name="key"></param>
        /// <returns>bool</returns>
        public bool Contains(string key)
        {
            return this.Dictionary.Contains(key);
        }
        /// <summary>
        /// Return an item with the specified key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public workflowparameter this[string key]
        {
            get
            {
                // Both a missing key and any failure during lookup surface as a plain Exception
                // carrying the key in its message.
                try
                {
                    if (this.Dictionary.Contains(key))
                    {
                        return (workflowparameter)this.Dictionary[key];
                    }
                    else
                    {
                        throw new Exception("Unable to retereive parameter with id:" + key);
                    }
                }
                catch (Exception)
                {
                    throw new Exception("Unable to retereive parameter with id:" + key);
                }
            }
        }
        /// <summary>
        /// This property will be used for getting the parameter with index number
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public workflowparameter this[int index]
        {
            get
            {
                try
                {
                    // Copies all keys into a new array on every access, so each call costs time
                    // proportional to the collection size. An index outside 0 to Count - 1 is
                    // rethrown as a plain Exception naming the index.
                    string[] keyarray = new string[this.Dictionary.Count];
                    this.Dictionary.Keys.CopyTo(keyarray, 0);
                    string key = keyarray[index];
                    return (workflowparameter)this.Dictionary[key];
                }
                catch (Exception)
                {
                    throw new Exception("Unable to retereive parameter in index:" + index.ToString());
                }
            }
        }
        public void Remove(string str_id)
        {
            this.Dictionary.Remove(str_id);
        }
        #endregion
        #region queries
        public int get_instance_parameters(string instance_id, out DataSet obj_data)
        {
            obj_data = null;
            int return_val = 0;
            string str_query = "";
            try
            {
                // A null instance id becomes "", and single quotes are doubled because the value
                // is placed inside a quoted SQL literal below.
                string str_safe_instanceid = (instance_id ?? "").Replace("'", "''");
                str_query = "select distinct parameterid,\"mode\",datatype,formversionid,parametertype,ismultiple,isdataparam,isglobal,initialvalue,formname from (";
                str_query = str_query + " select parameter_id as parameterid,parameter_mode as \"mode\",parameter_datatype as datatype,";
                str_query = str_query + " wf_definition_parameter.form_version_id as formversionid,wf_definition_parameter.parameter_type as parametertype,wf_definition_parameter.ismultiple as ismultiple,wf_definition_parameter.isdataparam as isdataparam,wf_definition_parameter.isglobal as isglobal,wf_definition_parameter.initial_value as initialvalue,form_master.form_name as formname from ";
                // configdb and datadb are table-name prefixes and nolock is a table hint, all
                // supplied by the db object. Definition parameters are matched to the instance
                // through process_id, and the form version and form master left joins supply
                // formname, which stays null when a parameter has no form version.
                str_query = str_query + "" + this.obj_db.configdb + "wf_definition_parameter wf_definition_parameter " + this.obj_db.nolock + " ";
                str_query = str_query + " inner join " + this.obj_db.datadb + "wf_instance wf_instance " + this.obj_db.nolock + " on wf_instance.instance_id='" + str_safe_instanceid + "' and wf_instance.process_id=wf_definition_parameter.process_id ";
                str_query = str_query + "left outer join " + this.obj_db.configdb + "form_version form_version " + this.obj_db.nolock + " on  wf_definition_parameter.form_version_id = form_version.version_id ";
                str_query = str_query + " left outer join " + this.obj_db.configdb + "form_master form_master " + this.obj_db.nolock + " ";
                str_query = str_query + " on form_version.form_id = form_master.form_id ";

                // When the instance's access_type is 2, the union adds the global parameters
                // (isglobal = 1) of the processes of other instances in the same package that have
                // access_type 1. Those rows carry an empty form name. The outer select distinct
                // removes only rows identical in all ten columns.
                if (this.obj_instance.access_type == 2)
                {
                    str_query = str_query + " Union All select parameter_id as parameterid,parameter_mode as \"mode\",parameter_datatype as datatype,";
                    str_query = str_query + " wf_definition_parameter.form_version_id as formversionid,wf_definition_parameter.parameter_type as parametertype,wf_definition_parameter.ismultiple as ismultiple,wf_definition_parameter.isdataparam as isdataparam,wf_definition_parameter.isglobal as isglobal,wf_definition_parameter.initial_value as initialvalue,N'' as formname from ";
                    str_query = str_query + "" + this.obj_db.configdb + "wf_definition_parameter wf_definition_parameter " + this.obj_db.nolock + " ";
                    str_query = str_query + " inner join " + this.obj_db.datadb + "wf_instance wf_instance " + this.obj_db.nolock + " on wf_instance.instance_id='" + str_safe_instanceid + "' and wf_instance.access_type=2 inner join " + this.obj_db.datadb + "wf_instance b " + this.obj_db.nolock + " ";
                    str_query = str_query + " on wf_instance.package_id=b.package_id  and b.access_type=1  and b.process_id=wf_definition_parameter.process_id and wf_definition_parameter.isglobal=1";
                }
                str_query = str_query + ") as a";
                // The dataset and return code come straight from GetDataSet. The caller treats any
                // non-zero code as failure.
                return_val = this.obj_db.GetDataSet(str_query, out obj_data);
            }
            catch (Exception ex)
            {
                this.obj_workfunction.logerror(ex, "");
                return_val = -1;
            }
            return return_val;
        }
        #endregion
        #region idisposable
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Clears the shared references only. Stored parameters are neither disposed nor removed
        /// from the dictionary.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    this.obj_instance = null;
                    this.obj_scripts = null;
                    this.obj_workfunction = null;
                    this.obj_db = null;
                    this.obj_user = null;
                    this.IsDisposed = true;
                }
            }
        }
        ~workflowparameterlist()
        {
            this.Dispose(false);
        }
        #endregion
    }
}
