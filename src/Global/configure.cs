/*
 * Resolves how a parameter id should be shown as an input element. load looks the id up first in
 * portal_sys_parameters and, only when that query succeeds and finds nothing, in form_parameter
 * joined to its form_version row. The first matching row goes to configureportalparam or
 * configureformparam, which turn display and element types into an element type number and a data
 * object code, plus an optional view id, value field, text field or option XML. For text lookups,
 * assignforlookup reads the view settings from the bind node in the form model XML. db must be set
 * before load, because every query and every caught exception goes through it.
 */
using System;
using System.Linq;
using System.Data;
using System.Xml;

namespace Fendetec.Global
{
    /// <summary>
    /// Instances keep no lookup results between calls: every output of load is rebuilt from its own
    /// queries, so one instance can resolve several ids in turn.
    /// </summary>
    public class configure : IDisposable
    {
        /// <summary>
        /// Used for both queries and for logging in every catch block, so it must be assigned
        /// through db before load is called.
        /// </summary>
        private Fendetec.Util.karomidb obj_db;
        private Fendetec.Security.user obj_user;
        /// <summary>
        /// Set only by Dispose(true), so repeated Dispose calls skip the cleanup.
        /// </summary>
        Boolean IsDisposed;

        public configure()
        {
        }

        // Public properties.
        public Fendetec.Util.karomidb db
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
        /// Returns the status of the last query that ran, or -1 when an exception was caught first.
        /// All outputs start at 0 or empty and keep those values when neither table has the id, so
        /// a caller sees element type 0 for an unknown parameter. Example: an id missing from
        /// portal_sys_parameters but found in form_parameter returns the checkformparam status with
        /// all six outputs filled.
        /// </summary>
        public int load(string str_parameterid, out int int_elementtype,out string str_dataobject, out string str_viewid, out string str_valuefield, out string str_textfield, out string str_additemxml)
        {
            int_elementtype = 0;
            str_dataobject = "";
            str_viewid = "";
            str_valuefield = "";
            str_textfield = "";
            str_additemxml = "";

            DataSet obj_dsparam = null;
            Boolean bool_isportalparam = false;
            Boolean bool_isformparam = false;

            int wl_functionreturn_ = -1;

            try
            {
                // Portal parameters take precedence. The form table is queried only when this call
                // returns 0 and finds no row; any nonzero status ends the lookup and is returned
                // as is.
                wl_functionreturn_ = checkportalparam(str_parameterid, out bool_isportalparam, out obj_dsparam);
                if (wl_functionreturn_ == 0)
                {
                    if (bool_isportalparam == true)
                    {
                        configureportalparam(ref obj_dsparam, out int_elementtype, out str_dataobject, out str_viewid, out str_valuefield, out str_textfield);
                    }
                    else
                    //Checking if the parameter is in form configuration
                    {
                        // The out argument replaces obj_dsparam with the form query's DataSet, so
                        // only this result is released at the end.
                        wl_functionreturn_ = checkformparam(str_parameterid, out bool_isformparam, out obj_dsparam);
                        if (wl_functionreturn_ == 0 && bool_isformparam == true)
                        {
                            configureformparam(ref obj_dsparam, out int_elementtype, out str_dataobject, out str_viewid, out str_valuefield, out str_textfield, out str_additemxml);
                        }
                    }
                }
                // The outputs are plain strings and an int by now, so the DataSet can be released
                // before returning.
                if (obj_dsparam != null) obj_dsparam.Dispose();
                obj_dsparam = null;
            }
            catch (System.Exception ex)
            {
                // The exception is logged and not rethrown; the caller gets whatever status had
                // been reached, -1 if no query finished.
                obj_db.logerror(ex, "Fendetec.Global.configure.load", "");
            }
            return wl_functionreturn_;
        }

        /// <summary>
        /// Maps the isdisplay column of the first row. Display types 5, 6, 7, 8, 15, 16, 17, 25,
        /// 26, 27 and 28 give element type 2 with data object 0032. Type 4 gives element type 1
        /// with an empty data object, and every other value gives element type 3 with 0030.
        /// Example: isdisplay "4" gives 1 and ""; "x" fails TryParse, leaves 0 and so gives 3 and
        /// "0030". View, value and text fields are always empty here.
        /// </summary>
        private void configureportalparam(ref System.Data.DataSet obj_ds, out int int_elementtype, out string str_dataobject, out string str_viewid, out string str_valuefield, out string str_textfield)
        {
            int_elementtype = 0;
            str_dataobject = "";
            str_viewid = "";
            str_valuefield = "";
            str_textfield = "";
            try
            { 
                int int_displaytype = 0;

                // Only row 0 is read. load calls this only after checkportalparam reported at
                // least one row.
                int.TryParse(obj_ds.Tables[0].Rows[0]["isdisplay"].ToString(), out int_displaytype);
                if (int_displaytype == 8 || int_displaytype == 7 || int_displaytype == 28 || int_displaytype == 26
                    || int_displaytype == 25 || int_displaytype == 16 || int_displaytype == 17 || int_displaytype == 27 || int_displaytype == 5 || int_displaytype == 6 || int_displaytype == 15)
                {
                    int_elementtype = 2;
                    str_dataobject = "0032";
                    str_viewid = "";
                    str_valuefield = "";
                    str_textfield = "";
                }
                else
                {
                    switch (int_displaytype)
                    {
                        case (4):
                            {
                                //This would be a background field
                                int_elementtype = 1;
                                str_dataobject = "";
                                str_viewid = "";
                                str_valuefield = "";
                                str_textfield = "";
                                break;
                            }
                        default:
                            {
                                int_elementtype = 3;
                                str_dataobject = "0030";
                                str_viewid = "";
                                str_valuefield = "";
                                str_textfield = "";
                                break;
                            }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Each branch sets all outputs together, so after an exception they keep the
                // defaults from the top of the method.
                obj_db.logerror(ex, "Fendetec.Global.configure.configureportalparam", "");
            }
        }
        /// <summary>
        /// Checks the first form_parameter row in a fixed order. The display_type list shared with
        /// the portal mapping comes first, then element_type "select", then "textlookup", and then
        /// any other type that has option XML. Any path that leaves element type 0 falls back to 3
        /// and 0030 at the end. str_additemxml is not cleared by that fallback. Example: a
        /// textlookup whose bind has no view attribute still returns its local_optionxml, but ends
        /// as 3/0030.
        /// </summary>
        private void configureformparam(ref System.Data.DataSet obj_ds, out int int_elementtype, out string str_dataobject, out string str_viewid, out string str_valuefield, out string str_textfield, out string str_additemxml)
        {
            int_elementtype = 0;
            str_dataobject = "";
            str_viewid = "";
            str_valuefield = "";
            str_textfield = "";
            str_additemxml = "";

            try
            {
                int int_displaytype = 0;
                string str_elementtype = "";

                // A non-numeric or empty display_type leaves 0, which is not in the list below.
                int.TryParse(obj_ds.Tables[0].Rows[0]["display_type"].ToString(), out int_displaytype);
                str_elementtype = obj_ds.Tables[0].Rows[0]["element_type"].ToString();

                
                // These display types win over element_type, so a select element with one of them
                // never reads dataset_id or option XML.
                if (int_displaytype == 8 || int_displaytype == 7 || int_displaytype == 28 || int_displaytype == 26
                    || int_displaytype == 25 || int_displaytype == 16 || int_displaytype == 17 || int_displaytype == 27 || int_displaytype == 5 || int_displaytype == 6 || int_displaytype == 15)
                {
                    int_elementtype = 2;
                    str_dataobject = "0032";
                    str_viewid = "";
                    str_valuefield = "";
                    str_textfield = "";
                }
                else if (str_elementtype == "select")
                {
                    string str_dynamicdataset = "";
                    str_dynamicdataset = obj_ds.Tables[0].Rows[0]["dataset_id"].ToString();
                    // For select elements a named dataset takes precedence. local_optionxml is
                    // consulted only when dataset_id is empty, and when both are empty the element
                    // falls back to 3/0030.
                    if (str_dynamicdataset != "" && str_dynamicdataset != null)
                    {
                        int_elementtype = 2;
                        str_dataobject = "2101";
                        // The dataset id doubles as the view id. The value and text fields are
                        // copied from parameter_value and parameter_text of the same row.
                        str_viewid = str_dynamicdataset;
                        str_valuefield = obj_ds.Tables[0].Rows[0]["parameter_value"].ToString();
                        str_textfield = obj_ds.Tables[0].Rows[0]["parameter_text"].ToString();
                    }
                    else
                    {
                        str_additemxml = obj_ds.Tables[0].Rows[0]["local_optionxml"].ToString();
                        if (str_additemxml != null && str_additemxml != "")
                        {
                            int_elementtype = 2;
                            str_dataobject = "0031";
                        }
                    }
                }
                else if (str_elementtype == "textlookup")
                {
                    string str_formmodel = "";
                    string str_elementid = "";

                    str_formmodel = obj_ds.Tables[0].Rows[0]["form_model"].ToString();
                    str_elementid = obj_ds.Tables[0].Rows[0]["element_id"].ToString();


                    // Captured before the lookup, so the option XML is returned whatever
                    // assignforlookup finds.
                    str_additemxml = obj_ds.Tables[0].Rows[0]["local_optionxml"].ToString();
                    // assignforlookup resets every output it receives to 0 or empty first. A
                    // failed lookup therefore leaves element type 0 and triggers the fallback
                    // below.
                    assignforlookup(str_formmodel, str_elementid, out int_elementtype, out str_dataobject, out str_viewid, out str_valuefield, out str_textfield);

                }
                else
                {
                    str_additemxml = obj_ds.Tables[0].Rows[0]["local_optionxml"].ToString();
                    if (str_additemxml != null && str_additemxml != "")
                    {
                        int_elementtype = 2;
                        str_dataobject = "0031";
                    }
                }

                //At default assign as a textbox
                if (int_elementtype == 0)
                {
                    int_elementtype = 3;
                    str_dataobject = "0030";
                    str_viewid = "";
                    str_valuefield = "";
                    str_textfield = "";
                }
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.configure.configureformparam", "");
            }
        }
        /// <summary>
        /// Parses the form model and finds a bind element under model whose nodeset equals the
        /// element id. If that bind has a view attribute, the result is element type 4 and data
        /// object 2101, with the view as view id and view_param_id, when present, as the value
        /// field. The text field stays empty. Example: &lt;model&gt;&lt;bind nodeset='e1' view='v9'
        /// view_param_id='p2'/&gt;&lt;/model&gt; with id e1 gives 4, 2101, v9, p2.
        /// </summary>
        private void assignforlookup(string str_formmodel,string str_elementid, out int int_elementtype,out string str_dataobject, out string str_viewid, out string str_valuefield, out string str_textfield)
        {
            int_elementtype = 0;
            str_dataobject = "";
            str_viewid = "";
            str_valuefield = "";
            str_textfield = "";

            XmlDocument xmlDoc = null;

            try
            {
                xmlDoc = new XmlDocument();

                // LoadXml throws on empty or malformed text. The catch logs it and the outputs
                // stay 0 and empty, so configureformparam falls back to element type 3.
                xmlDoc.LoadXml(str_formmodel);

                // When several bind elements share the nodeset, only the first view found is used.
                XmlNodeList xmlListOfMapField = xmlDoc.SelectNodes("//model/bind[@nodeset='" + str_elementid + "']/@view");

                if (xmlListOfMapField.Count > 0)
                {
                    int_elementtype = 4;
                    str_dataobject = "2101";
                    str_viewid = xmlListOfMapField[0].Value;

                    // Queries the same bind again for its view_param_id. A missing attribute
                    // leaves the value field empty but keeps element type 4.
                    xmlListOfMapField = xmlDoc.SelectNodes("//model/bind[@nodeset='" + str_elementid + "']/@view_param_id");
                    if (xmlListOfMapField.Count > 0)
                    {
                        str_valuefield = xmlListOfMapField[0].Value;
                    }
                    xmlListOfMapField = null;
                }
                xmlListOfMapField = null;
                xmlDoc = null;
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.configure.assignforlookup", "");
            }
        }

        /// <summary>
        /// Queries portal_sys_parameters for the id, doubling single quotes before placing it in
        /// the literal. The table and hint fragments come from obj_db's defaultdb and nolock.
        /// bool_isexist is true when at least one row returns, and the status is GetDataSet's own,
        /// or -1 if the call throws.
        /// </summary>
        private int checkportalparam(string str_parameterid, out Boolean bool_isexist, out System.Data.DataSet obj_ds)
        {
            bool_isexist = false;
            obj_ds = null;
            string str_query = "";
            int wl_functionreturn_ = -1;
            try
            {
                str_query = "select object_type,parameter_id,parameter_datatype,display_name,isdisplay,param_module,param_type,ifquery,query_name,searchable,viewable,element_id from " + obj_db.defaultdb + "portal_sys_parameters " + obj_db.nolock + " where parameter_id='" + str_parameterid.Replace("'", "''") + "'";
                wl_functionreturn_ = obj_db.GetDataSet(str_query, out obj_ds);
                // The status is stored before this line. If obj_ds has no table, the exception is
                // logged and the stored status is still returned with bool_isexist false.
                if (obj_ds.Tables[0].Rows.Count > 0) bool_isexist = true;
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.configure.checkportalparam", str_query);
            }
            return wl_functionreturn_;
        }

        /// <summary>
        /// Same pattern as checkportalparam, but against configdb tables. The inner join keeps only
        /// parameters whose form_version_id matches an existing version and brings in that
        /// version's form_model.
        /// </summary>
        private int checkformparam(string str_parameterid, out Boolean bool_isexist, out System.Data.DataSet obj_ds)
        {
            bool_isexist = false;
            obj_ds = null;
            string str_query = "";
            int wl_functionreturn_ = -1;
            try
            {
                // Of these columns, the mapping reads display_type, element_type, dataset_id,
                // parameter_value, parameter_text, element_id, form_model and local_optionxml.
                str_query = "select form_parameter.form_version_id,form_parameter.parameter_id,form_parameter.parameter_datatype,form_parameter.isrequired,form_parameter.isrepeat,form_parameter.db_datatype,form_parameter.parent,form_parameter.display_name,form_parameter.column_name,form_parameter.element_id,form_parameter.dataset_id,form_parameter.parameter_value,form_parameter.parameter_text,form_parameter.element_type,form_parameter.appl_id,form_parameter.autoincrement,form_parameter.precison,form_parameter.view_id,form_parameter.lookup_mapfield,form_parameter.data_overwrite,form_parameter.readonly,form_parameter.maxlength,form_parameter.minoccurs,form_parameter.maxoccurs,form_parameter.docadd_option,form_parameter.docview_option,form_parameter.docupdate_option,form_parameter.docdelete_option,form_parameter.docproperty_option,form_parameter.ope_priority,form_parameter.isprimary,form_parameter.display_type,form_parameter.unique_field,form_version.form_model,form_parameter.local_optionxml from " + obj_db.configdb + "form_parameter form_parameter " + obj_db.nolock + " inner join " + obj_db.configdb + "form_version form_version " + obj_db.nolock + " on form_version.version_id = form_parameter.form_version_id where form_parameter.parameter_id='" + str_parameterid.Replace("'", "''") + "'";
                wl_functionreturn_ = obj_db.GetDataSet(str_query, out obj_ds);
                if (obj_ds.Tables[0].Rows.Count > 0) bool_isexist = true;
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Global.configure.checkformparam", str_query);
            }
            return wl_functionreturn_;
        }



        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only drops references, because no DataSet outlives a load call. The finalizer path
        /// passes false, so it does nothing and leaves IsDisposed unset.
        /// </summary>
        protected virtual void Dispose(Boolean disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus == true)
                {
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }

        ~configure()
        {
            Dispose(false);
        }
    }
}
