/*
 * Queries form definitions and their versions from the configuration database and exports selected
 * forms to disk. Each query method builds SQL text by joining the db object's configdb, sessiondb,
 * defaultdb and nolock strings with table names. Caller values are embedded after sqlsafe doubles
 * their single quotes, and the text goes to db.GetDataSet, whose status code the method returns.
 * The methods that return form-version lists share the column layout from allobjectscolumn. load
 * fills a private DataSet that the read-only properties, such as id, formxml and latestversionno,
 * index by column position. Set db before any query, and set loggedinuser before getobjects or
 * getobject, which read isadmin.
 */
using System;
using System.Linq;
using Fendetec.Util;
using Fendetec.Security;
using System.Data;

namespace Fendetec.Forms
{
    public class karomiforms : IDisposable, Global.IFendetecObject
    {
        private karomidb obj_db = null;
        private user obj_user = null;
        /// <summary>
        /// Result of load. Row 0 of its first table feeds every property from ifexists to
        /// formscript, and through id and latestversionno it also feeds latestversion. It stays
        /// null until load runs.
        /// </summary>
        private DataSet obj_dataset = null;
        private bool IsDisposed = false;
        /// <summary>
        /// Get/Set property
        /// set the karomidb Property
        /// </summary>
        public karomidb db
        {
            set
            {
                this.obj_db = value;
            }
            get
            {
                return this.obj_db;
            }
        }

        /// <summary>
        /// Get/Set property
        /// set the user Property
        /// </summary>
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
        /// <summary>
        /// Shared by getobjects, getobject, getallobjects and getitems so their result sets carry
        /// the same aliases in the same order: column 0 is the form id and column 1 the version id.
        /// createdby is always an empty string, mode and module_linked are converted to int, and
        /// objecttype and moduleid are fixed text constants rather than table values.
        /// </summary>
        public string allobjectscolumn
        {
            get
            {
                string str_objectcolumns = "";

                str_objectcolumns = "form_master.form_id \"primaryid\",form_version.version_id \"objectid\",form_master.form_name \"objectname\",form_master.display_name \"displayname\",'' \"createdby\",form_master.form_createdate \"createddate\",convert(int,form_master.form_mode) \"mode\",convert(int,form_master.module_linked) \"module_linked\",cast('1702' as varchar(20)) \"objecttype\",cast('17' as varchar(20)) \"moduleid\"";

                return str_objectcolumns;
            }
        }

        /// <summary>
        /// Prepares a value for use inside a single-quoted SQL literal by doubling each single
        /// quote, so O'Neil becomes O''Neil. A null value becomes an empty string, so the query
        /// then compares against ''.
        /// </summary>
        private static string sqlsafe(string str_value)
        {
            if (str_value == null)
            {
                return "";
            }
            return str_value.Replace("'", "''");
        }

        /// <summary>
        /// Get versions of all forms
        /// </summary>
        /// <param name="obj_dataset"></param>
        /// <returns></returns>
        public int getversions(out DataSet obj_dataset)
        {
            string SQLString = "";
            int int_Result = -1;
            try
            {
                // Lists every version of every form, one row per version. Rows are sorted by
                // display name and then version number, so the versions of one form sit together.
                SQLString = "select form_version.version_id,form_master.display_name,form_version.version_no from " + this.db.configdb + "form_master form_master " + this.db.nolock + " inner join " + this.db.configdb + "form_version form_version " + this.db.nolock + " on form_master.form_id = form_version.form_id order by display_name,version_no ";
                int_Result = this.db.GetDataSet(SQLString, out obj_dataset);


            }
            catch (Exception exp)
            {
                // Logs the exception with the failing SQL text, then rethrows it unchanged, so the
                // caller receives the exception and not a status code.
                this.db.logerror(exp, "Fendetec.Forms.karomiforms.getversions", SQLString);
                int_Result = -1;
                throw;
            }
            return int_Result;
        }
        public int getparameters(string str_versionid, out DataSet obj_dataset)
        {
            string SQLString = "";
            int int_Result = -1;
            try
            {
                // Union of two row sets whose columns must match by position. The first is the
                // version's own form_parameter rows, given fixed param_type 0, searchable and
                // viewable 1, and display_name reused as param_module. The second is the distinct
                // system parameters of object type 1702 that are searchable or viewable and have a
                // portal_sys_columns row. The second part ignores str_versionid, so it appears for
                // every version. Adding or reordering a column on one side needs the same change
                // on the other.
                SQLString = "select parameter_id,display_name,0 as param_type,display_name as param_module,parameter_datatype as datatype,1 as searchable,1 as viewable,form_parameter.element_id as element_id,form_parameter.element_type as element_type,display_type from " + this.db.configdb + "form_parameter " + this.db.nolock + " where form_version_id='" + sqlsafe(str_versionid) + "'  union all  select distinct portal_sys_parameters.parameter_id,portal_sys_parameters.display_name,CAST(portal_sys_parameters.param_type as int) as 'param_type',param_module,portal_sys_parameters.parameter_datatype as datatype,CAST(portal_sys_parameters.searchable as int) as 'searchable',CAST(portal_sys_parameters.viewable as int) as 'viewable',portal_sys_parameters.element_id,'' as element_type,portal_sys_parameters.parameter_datatype as display_type  from " + this.db.defaultdb + "portal_sys_parameters as portal_sys_parameters " + this.db.nolock + "  inner join " + this.db.defaultdb + "portal_sys_columns as portal_sys_columns " + this.db.nolock + " on  portal_sys_parameters.object_type='1702' and (portal_sys_parameters.searchable=1 or portal_sys_parameters.viewable=1) and  portal_sys_parameters.parameter_id=portal_sys_columns.parameter_id";
                int_Result = this.db.GetDataSet(SQLString, out obj_dataset);


            }
            catch (Exception exp)
            {
                this.db.logerror(exp, "Fendetec.Forms.karomiforms.getparameters", SQLString);
                int_Result = -1;
                throw;
            }
            return int_Result;
        }

        /// <summary>
        /// Get list of forms against the input dataset list of objects
        /// </summary>
        /// <param name="obj_ds"></param>
        /// <param name="obj_formds"></param>
        /// <returns></returns>
        public int getobjects(ref DataSet obj_ds, out DataSet obj_formds)
        {
            int int_Result = -1;
            string SQLString = "";
            string str_objects = "";

            obj_formds = null;
            try
            {
                // Builds a quoted, comma-separated IN list from column 0 of every row in the
                // input's first table; rows a and b give 'a' , 'b'.
                if (obj_ds.Tables[0].Rows.Count > 0)
                {
                    for (int int_ccount = 0; int_ccount < Convert.ToInt32(obj_ds.Tables[0].Rows.Count); int_ccount++)
                    {
                        if (int_ccount == 0)
                        {
                            str_objects = "'" + sqlsafe(obj_ds.Tables[0].Rows[int_ccount][0].ToString()) + "'";
                        }
                        else if (int_ccount != 0)
                        {
                            str_objects = str_objects + " , '" + sqlsafe(obj_ds.Tables[0].Rows[int_ccount][0].ToString()) + "'";
                        }
                    }
                }

                // With an empty input table no query runs, obj_formds stays null and the method
                // returns -1.
                if (obj_ds.Tables[0].Rows.Count > 0)
                {
                    if (obj_user.isadmin)
                    {
                        SQLString = " select " + allobjectscolumn + " from " + this.db.configdb + "form_master form_master " + this.db.nolock + "  inner join " + this.db.configdb + "form_version form_version " + this.db.nolock + " on form_version.form_id = form_master.form_id  where form_version.version_id in (" + str_objects + ") order by display_name";
                    }
                    else
                    {
                        // The extra inner join keeps only versions whose form has a frm_creator
                        // matching some portal_user row. It does not filter by the logged-in user.
                        SQLString = " select " + allobjectscolumn + " from " + this.db.configdb + "form_master form_master " + this.db.nolock + "  inner join " + this.db.configdb + "form_version form_version " + this.db.nolock + " on form_version.form_id = form_master.form_id  inner join " + this.db.sessiondb + "portal_user portal_user " + this.db.nolock + " on portal_user.user_kid = form_master.frm_creator  where form_version.version_id in  (" + str_objects + ") order by display_name";
                    }
                    int_Result = this.db.GetDataSet(SQLString, out obj_formds);
                    // Any non-zero status from GetDataSet is replaced by the fixed code 172402; a
                    // successful query returns 0.
                    if (int_Result != 0)
                    {
                        int_Result = 172402;
                        return int_Result;
                    }

                }
                else
                {
                    int_Result = -1;
                }
            }
            catch (Exception exp)
            {
                this.db.logerror(exp, "Fendetec.Forms.karomiforms.getobjects", SQLString);
                int_Result = -1;
                throw;
            }
            return int_Result;

        }
        public int exportobjects(string str_path, ref DataSet obj_ds)
        {
            int int_Result = -1;
            DataSet obj_formds = null;
            try
            {
                // Whether anything is exported depends only on obj_formds holding rows, not on
                // this status. The status is passed back to the caller unless an exception occurs.
                int_Result = getobjects(ref obj_ds, out obj_formds);
                if (obj_formds != null)
                {
                    if (obj_formds.Tables[0].Rows.Count > 0)
                    {
                        // The Forms subfolder is deleted with all its contents and recreated, so
                        // each export starts from an empty folder. This happens only when at least
                        // one form row was found; otherwise an existing folder is left as it is.
                        if (System.IO.Directory.Exists(str_path + @"\Forms"))
                        {
                            System.IO.Directory.Delete(str_path + @"\Forms", true);

                        }
                        System.IO.Directory.CreateDirectory(str_path + @"\Forms");
                        str_path = str_path + @"\Forms";

                        // One publishform instance, sharing this object's db and user, is reloaded
                        // for each row before it exports.
                        Forms.publishform obj_form = new publishform();
                        obj_form.db = this.obj_db;
                        obj_form.loggedinuser = this.obj_user;

                        for (int int_Counter = 0; int_Counter < obj_formds.Tables[0].Rows.Count; int_Counter++)
                        {
                            // Column 0 is primaryid, which is form_master.form_id. If two versions
                            // of the same form are selected, loadby_form and export run twice with
                            // the same id.
                            obj_form.loadby_form(obj_formds.Tables[0].Rows[int_Counter][0].ToString());

                            obj_form.export(str_path);
                        }
                        obj_form.Dispose();
                        obj_form = null;

                    }
                    // On the normal path the dataset is disposed and nulled here, so the finally
                    // block finds nothing left to do. The finally block covers the exception path.
                    obj_formds.Dispose();

                }
                obj_formds = null;



            }
            catch (Exception exp)
            {
                this.db.logerror(exp, "Fendetec.Forms.karomiforms.exportobjects", "");
                int_Result = -1;
                throw;
            }
            finally
            {
                if (obj_formds != null)
                {
                    obj_formds.Dispose();
                }
                obj_formds = null;
            }
            return int_Result;
        }
        /// <summary>
        /// Get details of a form version against version id input
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="obj_formds"></param>
        /// <returns></returns>
        public int getobject(string str_objectid, out DataSet obj_formds)
        {
            int int_Result = -1;
            string SQLString = "";
            obj_formds = null;
            try
            {

                // A null or empty id skips the query and returns -1 with obj_formds null.
                if (str_objectid != null && str_objectid != "")
                {
                    if (obj_user.isadmin)
                    {
                        SQLString = " select " + allobjectscolumn + " from " + this.db.configdb + "form_master form_master " + this.db.nolock + "  inner join " + this.db.configdb + "form_version form_version " + this.db.nolock + " on form_version.form_id = form_master.form_id  where form_version.version_id = '" + sqlsafe(str_objectid) + "'";
                    }
                    else
                    {

                        SQLString = " select " + allobjectscolumn + " from " + this.db.configdb + "form_master form_master " + this.db.nolock + "  inner join " + this.db.configdb + "form_version form_version " + this.db.nolock + " on form_version.form_id = form_master.form_id  inner join " + this.db.sessiondb + "portal_user portal_user " + this.db.nolock + " on portal_user.user_kid = form_master.frm_creator  where form_version.version_id = '" + sqlsafe(str_objectid) + "'";
                    }
                    int_Result = this.db.GetDataSet(SQLString, out obj_formds);
                }

            }
            catch (Exception exp)
            {
                this.db.logerror(exp, "Fendetec.Forms.karomiforms.getobject", SQLString);
                int_Result = -1;
                throw;
            }
            return int_Result;
        }






        /// <summary>
        /// Get list of all form versions
        /// </summary>
        /// <param name="obj_formds"></param>
        /// <returns></returns>
        public int getallobjects(out DataSet obj_formds)
        {
            int int_Result = -1;
            string SQLString = "";
            obj_formds = null;
            try
            {

                // Always applies the portal_user join, for admins too, so forms whose frm_creator
                // has no portal_user row are left out.
                SQLString = " select " + allobjectscolumn + " from " + this.db.configdb + "form_master form_master " + this.db.nolock + "  inner join " + this.db.configdb + "form_version form_version " + this.db.nolock + " on form_version.form_id = form_master.form_id  inner join " + this.db.sessiondb + "portal_user portal_user " + this.db.nolock + " on portal_user.user_kid = form_master.frm_creator order by display_name";
                int_Result = this.db.GetDataSet(SQLString, out obj_formds);
            }
            catch (Exception exp)
            {
                this.db.logerror(exp, "Fendetec.Forms.karomiforms.getallobjects", SQLString);
                int_Result = -1;
                throw;
            }
            return int_Result;
        }
        /// <summary>
        /// Load details of form against input form id
        /// </summary>
        /// <param name="str_id"></param>
        /// <returns></returns>
        public int load(string str_id)
        {
            string SQLString = "";
            int int_Result = -1;
            try
            {


                // The properties below read these columns by position, for example form_version at
                // 3 feeds latestversionno and form_xml at 4 feeds formxml. Reordering the list
                // changes what each property returns. Each call replaces the loaded dataset
                // through the out parameter.
                SQLString = " select form_master.form_name,form_master.form_id,form_master.form_mode,form_master.form_version,form_master.form_xml,form_master.form_model,form_master.display_name,form_master.form_script " +
                        " from  " + this.db.configdb + "form_master form_master " + this.db.nolock +
                        " where form_master.form_id = '" + sqlsafe(str_id) + "'";
                int_Result = this.db.GetDataSet(SQLString, out obj_dataset);
                if (int_Result != 0)
                {

                    return int_Result;
                }

            }
            catch (Exception exp)
            {
                this.db.logerror(exp, "Fendetec.Forms.karomiforms.load", SQLString);
                int_Result = -1;
                throw;
            }
            return int_Result;

        }

        /// <summary>
        /// Indicates whether the form details were loaded
        /// </summary>
        public bool ifexists
        {
            get
            {
                // True only after load has produced a dataset whose first table holds at least one
                // row. Every property below returns null or 0 otherwise.
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        return true;

                    }
                }
                return false;


            }
        }
        public string formname
        {
            get
            {
                if (ifexists)
                {
                    // formname and name both read column 0, form_name.
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                return null;
            }
        }
        public string name
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                return null;
            }
        }
        public string id
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                return null;


            }
        }
        public int formmode
        {
            get
            {
                if (ifexists)
                {
                    // The cell is converted through its text. A database null becomes an empty
                    // string, which Convert.ToInt32 rejects with a FormatException.
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][2].ToString());
                }
                return 0;
            }
        }
        public int latestversionno
        {
            get
            {
                if (ifexists)
                {
                    // Column 3 is form_master.form_version, the number used here as the latest
                    // version.
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][3].ToString());
                }
                return 0;
            }
        }
        public string formxml
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                }
                return null;
            }
        }
        public string formmodel
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][5].ToString();
                }
                return null;
            }
        }
        public string displayname
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][6].ToString();
                }
                return null;
            }
        }
        public string formscript
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][7].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// Load latest version of a form
        /// </summary>
        /// <returns></returns>
        public formversion latestversion
        {
            get
            {
                if (!ifexists)
                {
                    return null;
                }

                // Each read creates a new formversion and loads it with this form's id and latest
                // version number.
                formversion obj_version = new formversion(){db = this.obj_db,loggedinuser = this.obj_user};

                obj_version.loadbyno(this.id, this.latestversionno);
                return obj_version;
            }
        }
        /// <summary>
        /// Get list of forms for the input search
        /// </summary>
        /// <param name="str_search"></param>
        /// <param name="obj_formds"></param>
        /// <returns></returns>
        public int getitems(string str_search, out DataSet obj_formds)
        {
            int int_Result = -1;
            string SQLString = "";
            string str_searchqry = "";
            obj_formds = null;
            try
            {
                // When a search text is given, it is matched anywhere in form_name or display_name
                // as an N-prefixed Unicode literal with single quotes doubled; ab matches both Tab
                // and abc.
                if (str_search != "" && str_search != null)
                {
                    str_searchqry = " where (form_master.form_name like N'%" + str_search.Replace("'", "''") + "%' or form_master.display_name like N'%" + str_search.Replace("'", "''") + "%' )";
                }

                // Uses the same portal_user join as getallobjects. The filter clause, when
                // present, sits between the joins and the order by.
                SQLString = " select " + allobjectscolumn + " from " + this.db.configdb + "form_master form_master " + this.db.nolock + "  inner join " + this.db.configdb + "form_version form_version " + this.db.nolock + " on form_version.form_id = form_master.form_id  inner join " + this.db.sessiondb + "portal_user portal_user " + this.db.nolock + " on portal_user.user_kid = form_master.frm_creator " + str_searchqry + "order by display_name";
                int_Result = this.db.GetDataSet(SQLString, out obj_formds);

            }
            catch (Exception exp)
            {
                this.db.logerror(exp, "Fendetec.Forms.karomiforms.getitems", SQLString);
                int_Result = -1;
                throw;
            }
            return int_Result;
        }

        /// <summary>
        /// Get list of all forms with search filter
        /// </summary>
        /// <param name="str_searchvalue"></param>
        /// <param name="obj_frmlistds"></param>
        /// <returns></returns>
        public int get_formlist(string str_searchvalue, out System.Data.DataSet obj_frmlistds)
        {
            int int_Result = -1;
            obj_frmlistds = null;
            string SQLString = "";

            try
            {
                // Joining on form_version = version_no gives one row per form: the version whose
                // number equals form_master's current version. The condition from gettenantquery
                // then keeps only versions the current tenant can see.
                SQLString = "select form_master.form_name,form_master.form_id,form_master.form_createdate,form_master.form_mode,form_master.frm_creator,form_master.edit_userid,form_master.form_version,form_master.display_name,form_version.version_id from " + this.db.configdb + "form_master  form_master " + this.db.nolock + " inner join " + this.db.configdb + "form_version  form_version " + this.db.nolock + " on form_master.form_id=form_version.form_id and form_master.form_version=form_version.version_no  and " + gettenantquery() + " ";
                if (!string.IsNullOrEmpty(str_searchvalue))
                {
                    SQLString = SQLString + " and (form_master.display_name like N'%" + str_searchvalue.Replace("'", "''") + "%' or form_master.form_name like N'%" + str_searchvalue.Replace("'", "''") + "%') ";
                }
                SQLString = SQLString + " order by form_master.display_name asc";
                int_Result = this.db.GetDataSet(SQLString, out obj_frmlistds);
            }
            catch (Exception exp)
            {
                // A failure here is logged and reported as -1 instead of being rethrown.
                this.db.logerror(exp, "Fendetec.Forms.karomiforms.get_formlist", SQLString);
                int_Result = -1;
            }
            return int_Result;


        }

        /// <summary>
        /// Returns a bracketed condition that refers to the outer query's form_version alias, so it
        /// only works inside a query that joins form_version under that name. It passes when the
        /// version's tenant_id equals db.tenantid. It also passes when an appl_link_data row of
        /// object type 1702 links the version to an application version that appl_tenant_map maps
        /// to the tenant. For tenant 5 the text starts (form_version.tenant_id='5' or exists (.
        /// </summary>
        private string gettenantquery()
        {

            string str_innerquery = "select appl_link_data.link_data from " + db.configdb + "appl_tenant_map appl_tenant_map " + db.nolock + " inner join " + db.configdb + "appl_version appl_version " + db.nolock + " on appl_tenant_map.tenant_id='" + sqlsafe(Convert.ToString(db.tenantid)) + "' and " +
             " appl_tenant_map.appl_versionid=appl_version.version_id inner join " + db.configdb + "appl_link_data appl_link_data " + db.nolock + " on appl_version.version_id=appl_link_data.version_id and appl_link_data.object_type='1702' and appl_link_data.link_data=form_version.version_id";

            str_innerquery = "(form_version.tenant_id='" + sqlsafe(Convert.ToString(db.tenantid)) + "' or exists (" + str_innerquery + "))";


            return str_innerquery;
        }
        /// <summary>
        /// Only an explicit Dispose releases anything: it drops the db and user references and
        /// disposes the loaded dataset. The finalizer passes false, which does nothing. IsDisposed
        /// is set only on the explicit path, so a second Dispose call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    this.obj_user = null;
                    this.obj_db = null;
                    if (this.obj_dataset != null)
                    {
                        this.obj_dataset.Dispose();
                    }
                    this.obj_dataset = null;
                    this.IsDisposed = true;

                }
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        ~karomiforms()
        {
            this.Dispose(false);
        }
    }
}
