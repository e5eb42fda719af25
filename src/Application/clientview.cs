using System;
using System.Data;
using Fendetec.Security;
using Fendetec.Util;
using System.Text;
using System.Collections;
using System.Web;
using System.Management;
using Fendetec.Global;
namespace Fendetec.Application
{
    /// <summary>
    /// Enables to view linking and extending fendetec 
    /// dataset
    /// </summary>
    public class clientview : IDisposable
    {
        string str_extracondition = "";
        string str_extraorderparameter = "";
        string str_extraorderdirection = "";
        string str_viewdisplayurl = "";
        bool bool_hasaccess;
        public clientview()
        {
           
        }

        /// <summary>
        /// gets or sets the db property values
        /// </summary>
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        } 

        /// <summary>
        /// gets or sets the loggedinuser property values
        /// </summary>
        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }
        /// <summary>
        /// sets the value to the obj_arrinputvariables private variable
        /// </summary>
        public ArrayList inputvariables
        {
            set
            {
                // The list is stored by reference and passed to external view queries. Dispose
                // clears it.
                arr_inputvariables = value; 
            }
        }
        /// <summary>
        /// sets the value to the wheresql private variable
        /// </summary>
        public string wheresql
        {
            set
            {
                // The value goes into {W1} wrapped in parentheses, and empty means no extra
                // filter. It is also searched for {fmastertable} when variables are set.
                str_extracondition = value;
            }
        }

        /// <summary>
        /// sets the value to the viewdisplayurl private variable
        /// </summary>
        public string viewdisplayurl
        {
            set
            {
                str_viewdisplayurl = value;
            }
        }
        /// <summary>
        /// sets the value to the str_extraorderparameter private variable
        /// </summary>
        public string externalorderparameter
        {
            set
            {
                // This is a parameter id. Internal ordering resolves it to a column name, while
                // external ordering quotes it as given. A blank value lets the view's stored order
                // apply.
                str_extraorderparameter = value;
            }
        }
        /// <summary>
        /// sets the value to the str_extraorderdirection private variable
        /// </summary>
        public string externalorderdirection
        {
            set
            {
                str_extraorderdirection = value;
            }
        }
        /// <summary>
        /// gets the group by parameter of the loaded view
        /// </summary>
        public string groupbyparam
        {
            get
            {
                // Runs a query on every read.
                return getgroupbyparameter();
            }
        }
        
        

        /// <summary>
        /// sets the value to the str_versionid  private variable
        /// </summary>
        public string versionid
        {
            set
            {
                str_versionid = value;
            }
        }
        /// <summary>
        /// sets the value to the str_moduleid  private variable
        /// </summary>
        public string moduleid
        {
            set
            {
                str_moduleid = value;
            }
        }

        #region override functions and variables
        Fendetec.Util.karomidb obj_db;
        DataSet obj_dataset;
        user obj_user;
        Hashtable obj_table;
        clientglobaltag obj_globaltag;
        ArrayList arr_inputvariables;
        private bool IsDisposed;
        string str_moduleid;
        string str_versionid;

        /// <summary>
        /// adds the key ,value pair to the private hashtable
        /// </summary>
        /// <param name="str_keyid">key to be added</param>
        /// <param name="str_dataid">value to be added</param>
        public void addvariables(string str_keyid, string str_dataid)
        {
            if (obj_table == null)
            {
                obj_table = new Hashtable();
            }
            // Hashtable.Add throws ArgumentException when the key is already present, so each key
            // can be added only once per instance. A null key also throws.
            obj_table.Add(str_keyid, str_dataid);
        }

        /// <summary>
        /// sets a dataset by importing the values
        /// from a different dataset
        /// </summary>
        /// <param name="obj_parentdataset">Original dataset
        /// the value has to be assigned </param>
        /// <param name="obj_row">the row from the dataset 
        /// that has to be assigned</param>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Clone copies the schema without any rows, so after the import this instance holds
            // exactly the given row, and every getter reads it as Rows[0]. The parent must have at
            // least one table. Access and the global tag are not loaded here; access comes only
            // through setaccess.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        #endregion
        #region properties
        #region singleparameter

        /// <summary>
        /// gets the columns that has to be selected
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                // The order of this column list fixes the positional index every getter reads from
                // Rows[0], from 0 for object_type up to 35 for view_localeid. Adding, removing or
                // moving a column shifts every later index, so the getters must be renumbered with
                // it. Status maps view_mode 2 to 'Created - Published' and 0 to 'Created'; any
                // other mode yields NULL. unique_inclfield takes the include's value first and
                // falls back to the view's own unique_field.
                return "portal_sys_views.object_type,portal_sys_views.item_id,portal_sys_views.view_id,portal_sys_views.view_name,portal_sys_views.view_type,   " +
                    "portal_sys_views.view_sql,portal_sys_views.include_id,portal_sys_views.user_condition,portal_sys_views.view_url,portal_sys_views.order_sql,  " +
                    "portal_sys_views.display_name,portal_sys_views.relationship_id,case portal_sys_views.view_mode when 2 then 'Created - Published' when 0 then 'Created' end as status,  " +
                    "portal_sys_views.view_description,portal_sys_include.view_page,portal_sys_views.view_width,portal_sys_views.startdate,portal_sys_views.enddate,portal_sys_views.customurl," +
                    "portal_sys_views.iseditable,portal_sys_views.ispreview,portal_sys_views.custom_js,coalesce(portal_sys_include.unique_inclfield,portal_sys_views.unique_field) as 'unique_inclfield'," +
                    "portal_sys_views.columnholder,portal_sys_views.key_field,portal_sys_views.enablerownumber,portal_sys_views.enableduplicate,portal_sys_views.outercolumnholder," +
                    "portal_sys_include.unique_inclcolumn,portal_sys_views.sqltype,portal_sys_views.ordercolumn,portal_sys_views.openin,portal_sys_views.ifbulk," +
                    "portal_sys_views.use_roweditor,portal_sys_views.save_url,portal_sys_views.view_localeid";
            }
        }

        /// <summary>
        /// Loads the specified view based on the viewid
        /// </summary>
        /// <param name="str_viewid">viewid of the view</param>
        /// <returns>0 if successfully executed</returns>
        public int load(string str_viewid)
        {
            string str_sql;
            int int_return = -1;
            try
            {
                // Quotes in the view id are doubled. The inner join keeps a view only when an
                // include row matches both its object type and include id, so a view without that
                // row is treated as missing.
                str_sql = "select "+selectedcolumns+" " +
                    "from " + obj_db.configdb + "portal_sys_views portal_sys_views " + obj_db.nolock + " inner join " +
                    obj_db.defaultdb + "portal_sys_include portal_sys_include " + obj_db.nolock +
                    "  on portal_sys_views.view_id = '" + escapesql(str_viewid, "'") + "' " +
                    "and portal_sys_views.object_type=portal_sys_include.object_type " +
                    "and portal_sys_views.include_id=portal_sys_include.include_id order by display_name asc";
                int_return = obj_db.GetDataSet(str_sql, out obj_dataset);
                // Access is checked even when the query failed, and with no row checkaccess
                // returns false. The global tag is loaded only on success, and its result becomes
                // the return value.
                bool_hasaccess = checkaccess();
                if (int_return == 0)
                {
                    int_return = loadassociated();
                }
            }
            catch (Exception obj_err)
            {
                errorlogger.logerror(obj_err);
                throw;
            }
            return int_return;
        }

        /// <summary>
        /// Loads the specified view based on the templateid,type,includeid
        /// </summary>
        /// <param name="str_templateid">templateid</param>
        /// <param name="str_type">type of the view</param>
        /// <param name="str_includeid">includeid of the screen</param>
        /// <returns>0 if successfully executed</returns>
        public int loadbytype(string str_templateid, string str_type,string str_includeid)
        {
            string str_sql;
            int int_return = -1;
            try
            {
                str_sql = "select "+selectedcolumns+
                    " from " + obj_db.configdb + "portal_sys_views portal_sys_views " + obj_db.nolock + 
                    " inner join " + obj_db.defaultdb + "portal_sys_include portal_sys_include " + obj_db.nolock +
                    "  on portal_sys_views.object_type=portal_sys_include.object_type " +
                    "and portal_sys_views.include_id=portal_sys_include.include_id where portal_sys_views.item_id ='" + escapesql(str_templateid, "'") +
                    "' and portal_sys_views.view_type = '" + escapesql(str_type, "'") + "' and portal_sys_views.include_id='"+escapesql(str_includeid, "'")+"' order by display_name asc";
                int_return = obj_db.GetDataSet(str_sql, out obj_dataset);
                // Unlike load, this does not load the global tag; displayname loads it on first
                // use. When several views match, the getters read only the first one by
                // display_name.
                bool_hasaccess = checkaccess();
            }
            catch (Exception obj_err)
            {
                errorlogger.logerror(obj_err);
                throw;
            }
            return int_return;
        }

        /// <summary>
        /// Loads the specified view based on the templateid,type
        /// </summary>
        /// <param name="str_templateid">templateid</param>
        /// <param name="str_type">type of the view</param>
        /// <returns>0 if successfully executed</returns>
        public int loadbytype(string str_templateid, string str_type)
        {
            string str_sql;
            int int_return = -1;
            try
            {
                str_sql = "select "+selectedcolumns+
                    " from " + obj_db.configdb + "portal_sys_views portal_sys_views " + 
                    obj_db.nolock + " inner join " + obj_db.defaultdb + 
                    "portal_sys_include portal_sys_include " + obj_db.nolock +
                    "  on portal_sys_views.object_type=portal_sys_include.object_type " +
                    "and portal_sys_views.include_id=portal_sys_include.include_id where portal_sys_views.item_id ='" + escapesql(str_templateid, "'") +
                    "' and portal_sys_views.view_type = '" + escapesql(str_type, "'") + "' order by display_name asc";
                int_return = obj_db.GetDataSet(str_sql, out obj_dataset);
                bool_hasaccess = checkaccess();
            }
            catch (Exception obj_err)
            {
                errorlogger.logerror(obj_err);
                throw;
            }
            return int_return;
        }
        

        /// <summary>
        /// loads the view medium level object
        /// </summary>
        /// <returns>0 if successfully executed</returns>
        private int loadassociated()
        {
            int int_return=0;
            try
            {
                // The tag object is created once per instance. It stays assigned even when its
                // load fails, so later calls do not retry a failed load.
                if (obj_globaltag == null)
                {
                    obj_globaltag = new clientglobaltag();
                    obj_globaltag.db = obj_db;
                    obj_globaltag.loggedinuser = obj_user;
                    obj_globaltag.objectid = id;
                    obj_globaltag.objecttype = "2101";//view type
                    int_return = obj_globaltag.load();
                }
            }
            catch (Exception obj_err)
            {
                // Errors are logged and reported as -1 instead of being thrown.
                obj_db.logerror(obj_err, "Fendetec.Application.View.loadassociated", "");
                int_return = -1;
            }
            return int_return;
        }
        /// <summary>
        /// Gets the boolean value if the view exists otherwise false
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_dataset != null)
                {
                    // Only Tables[0] is used, and the getters only ever read its first row.
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Gets the objecttype column from the view
        /// </summary>
        public string objecttype
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the viewid value for the loaded view
        /// </summary>
        public string id
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                else
                {
                    return null;
                }
            }            
        }

        /// <summary>
        /// Gets the item_id value for the loaded view 
        /// </summary>
        public string objectid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the view name value for the loaded view
        /// </summary>
        public string name
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the display name value for the loaded view 
        /// </summary>
        public string displayname
        {
            get
            {
                string str_displayname = "";
                if (ifexists)
                {
                    if (obj_globaltag == null)
                    {
                        loadassociated();
                    }
                    // A localised VIEW_NAME tag for the user's locale wins. An empty or null tag
                    // falls back to the display_name column.
                    str_displayname = obj_globaltag.getvalue(obj_user.localeid.ToString(), "VIEW_NAME");
                    if (str_displayname == "" || str_displayname == null)
                    {
                        str_displayname = obj_dataset.Tables[0].Rows[0][10].ToString();
                    }
                    return str_displayname;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the flag to switch between types of filter applied 
        /// </summary>
        public int filtertype
        {
            get
            {
                int int_value = 1;
                string str_provider = "";
                string str_connid = "";
                if (ifexists)
                {
                    // Only external views (object type 25) can switch the filter type. Every other
                    // case, including no loaded view or no connection id, stays 1. Each read runs
                    // a query.
                    if (objecttype == "25")
                    {
                        //external view
                        //get the provider type
                        str_connid = objectid;
                        if (str_connid != "" && str_connid != null)
                        {
                            obj_db.GetSingleValue("select provider from " + obj_db.configdb + "appl_conn_master " + obj_db.nolock + " where conn_id='" + str_connid + "'", 0, out str_provider);
                            // Only the exact provider text SAP_CONNECTIONSTRING selects filter
                            // type 2.
                            if (str_provider == "SAP_CONNECTIONSTRING")
                            {
                                //SAP connection
                                int_value = 2;
                            }
                        }
                    }
                }
                return int_value;
            }
        }

        /// <summary>
        /// Gets the description for the loaded view
        /// </summary>
        public string description
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][13].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the auto generated view url
        /// </summary>
        public string viewpage
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][14].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the view_type for the loaded view
        /// </summary>
        public string view_type
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the view SQL for the loaded view
        /// </summary>
        public string viewsql
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][5].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Gets the order by columns for the view
        /// </summary>
        public string ordersql
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][9].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Gets the created by name for the view
        /// </summary>
        public string createdby
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][14].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Gets the created date for the view
        /// </summary>
        public string created_date
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][15].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Gets the include_id value for the loaded view
        /// </summary>
        public int includeid
        {
            get
            {
                if (ifexists)
                {
                    // Convert.ToInt32 throws FormatException on an empty or non-numeric
                    // include_id. With no loaded view the value is 0.
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][6].ToString());
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets the user condition for the view
        /// </summary>
        public string usercondition
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][7].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the user resource for the view
        /// </summary>
        public string viewurl
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][8].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the startdate for the view
        /// </summary>
        public string startdate
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][16].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the enddate for the view
        /// </summary>
        public string enddate
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][17].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        
        /// <summary>
        /// Gets the custom url for the view [optional value]
        /// </summary>
        public string customurl
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][18].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// gets the value with regards to edit grid [simple dataBound grid editor] is enabled
        /// </summary>
        public bool editablegrid
        {
            get
            {
                bool bool_v = false;
                int int_v;
                if (ifexists)
                {
                    // Only a stored value of exactly 1 enables the flag. Empty, null or
                    // non-numeric values count as disabled.
                    int.TryParse(obj_dataset.Tables[0].Rows[0][19].ToString(), out int_v);
                    if (int_v == 1)
                    {
                        bool_v = true;
                    }
                }
                return bool_v;
            }
        }
        /// <summary>
        /// Gets the value with regards to preview
        /// checkbox
        /// </summary>
        public bool previewenabled
        {
            get
            {
                bool bool_v = false;
                int int_v;
                if (ifexists)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][20].ToString(), out int_v);
                    if (int_v == 1)
                    {
                        bool_v = true;
                    }
                }
                return bool_v;
            }
        }

        /// <summary>
        /// Gets the custom js path for the Fendetec view
        /// </summary>
        public string customjspath
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][21].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the unique field for the Fendetec view
        /// </summary>
        public string uniquefield
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][22].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the column place holder for the Fendetec view
        /// </summary>
        public string columnplaceholder
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][23].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the key field for the Fendetec view
        /// </summary>
        public string keyfield
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][24].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the boolean value for request to add row_number
        /// to the final query
        /// </summary>
        public bool enablerownumber
        {
            get
            {
                bool bool_v = false;
                int int_v;
                if (ifexists)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][25].ToString(), out int_v);
                    if (int_v == 1)
                    {
                        bool_v = true;
                    }
                }
                return bool_v;
            }
        }

        /// <summary>
        /// Gets the boolean value to check if the query should
        /// avoid duplicates by count *
        /// </summary>
        public bool enableduplicate
        {
            get
            {
                bool bool_v = false;
                int int_v;
                if (ifexists)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][26].ToString(), out int_v);
                    if (int_v == 1)
                    {
                        bool_v = true;
                    }
                }
                return bool_v;
            }
        }

        /// <summary>
        /// Gets the outer column place holder for rownumber query
        /// </summary>
        public string outercolumnplaceholder
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][27].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Gets the unique column within included views
        /// </summary>
        public string uniqueinclcolumn
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][28].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Gets the type of sql
        /// </summary>
        public int sqltype
        {
            get
            {
                int int_ret = 0;
                if (ifexists)
                {
                    // Non-numeric values read as 0.
                    if (int.TryParse(obj_dataset.Tables[0].Rows[0][29].ToString(), out int_ret) == false)
                    {
                        int_ret = 0;
                    }
                    return int_ret;
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Gets the order Column
        /// </summary>
        public string ordercolumnname
        {
            get
            {
                if (ifexists)
                {
                    // ToString on a DataRow value never gives null, so an unset column comes back
                    // as "".
                    string str_ordercol = obj_dataset.Tables[0].Rows[0][30].ToString();
                    if (str_ordercol == null)
                    {
                        str_ordercol = "";
                    }
                    return str_ordercol;
                }
                else
                {
                    return "";
                }
            }
        }
        /// <summary>
        /// gets the open in location
        /// </summary>
        public int openin
        {
            get
            {
                if (ifexists)
                {
                    // With no loaded view this defaults to 1. A non-numeric stored value throws
                    // FormatException.
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][31].ToString());
                }
                else
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// gets the value to bulkupdate or bulkdelete
        /// </summary>
        public int ifbulk
        {
            get
            {
                int int_ret = 0;
                if (ifexists)
                {
                    if (int.TryParse(obj_dataset.Tables[0].Rows[0][32].ToString(), out int_ret) == false)
                    {
                        int_ret = 0;
                    }
                    return int_ret;
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Gets the boolean value for enabling new roweditor
        /// </summary>
        public bool useroweditor
        {
            get
            {
                bool bool_v = true;
                int int_v=0;
                if (ifexists)
                {
                    // An empty or non-numeric stored value counts as enabled. No loaded view gives
                    // false, because int_v then stays 0.
                    if (int.TryParse(obj_dataset.Tables[0].Rows[0][33].ToString(), out int_v) == false)
                    {
                        int_v = 1;
                    }
                }
                if (int_v != 1)
                {
                    bool_v = false;
                }
                return bool_v;
            }
        }

        /// <summary>
        /// Gets the save url for RIA grid
        /// </summary>
        public string saveurl
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][34].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the local id for the view
        /// </summary>
        public string viewlocaleid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][35].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion
        #region derivedproperties
        /// <summary>
        /// gets the view width value from the view 
        /// </summary>
        public int viewwidth
        {
            get
            {
                if (ifexists)
                {
                    int int_ret = 0;
                    int.TryParse(obj_dataset.Tables[0].Rows[0][15].ToString(), out int_ret);
                    return int_ret;
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Gets the url of the view to be 
        /// shown from Fendetec application
        /// </summary>
        public string displayurl
        {
            get
            {
                string str_return = "";
                // This falls back to the application's display page whenever the custom url is
                // empty or null, including when no view is loaded.
                str_return = customurl;
                if (str_return == "" || str_return == null)
                {
                    str_return = Appllinks.pageurl("APPLMAP_DISPLAY_VIEW");
                }
                return str_return;
            }
        }
        /// <summary>
        /// Gets the relationship id of the view
        /// </summary>
        public string relationshipid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][11].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the page configuration zone for the view
        /// </summary>
        public pageconfig getpageconfig
        {
            get
            {
                if (ifexists)
                {
                    // A new page configuration is built on every read. The caller owns it and must
                    // dispose it.
                    pageconfig objpageconfig = new pageconfig();
                    objpageconfig.db = obj_db;
                    objpageconfig.loggedinuser = obj_user;
                    objpageconfig.loadbyobjecttype(objectid, objecttype);
                    return objpageconfig;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// sets the variables that are used for formatting the placeholders in the query.
        /// This function identifies the parameters in the query and used instead of 
        /// assigning the values based on the object type
        /// </summary>
        /// <param name="str_viewsql">viewsql</param>
        private void setvariables(string str_viewsql)
        {
            // Fills the variables the placeholder needs from the loaded view's object id, chosen
            // by object type.
            if (objecttype == "9001")
            {
                //workflow execution instance definition id
                //applicable only for views of type workflow execution instance
                if (obj_table == null)
                {
                    obj_table = new Hashtable();
                }
                // Any existing value is replaced, so the definition id always matches the loaded
                // view, even if a caller added the same key through addvariables.
                if (obj_table.ContainsKey("wf_definitionid"))
                {
                    obj_table.Remove("wf_definitionid");
                }
                obj_table.Add("wf_definitionid", objectid);
            }
            else if (objecttype == "2001")
            {
                //dms repository
                //applicable only for the dms repositories
                if (obj_table == null)
                {
                    obj_table = new Hashtable();
                }
                if (obj_table.ContainsKey("dms_repositoryid"))
                {
                    obj_table.Remove("dms_repositoryid");
                }
                obj_table.Add("dms_repositoryid", objectid);
            }
            else if (objecttype == "1702")
            {
                //applicable for form
                if (str_viewsql.IndexOf("{fmastertable}") > -1 || str_extracondition.IndexOf("{fmastertable}") > -1)
                {
                    if (obj_table == null)
                    {
                        obj_table = new Hashtable();
                    }
                    // The lookup runs only when the token appears in the view SQL or the extra
                    // condition, and only once per instance. A value already in the table,
                    // including one given through addvariables, is kept.
                    if (obj_table.ContainsKey("fmastertable") == false)
                    {
                        string str_mastertablealiasname = "";
                        // The master table is the form table whose node_parentid is '0'.
                        obj_db.GetSingleValue("select alias_name from " + obj_db.configdb + "form_tables  " + obj_db.nolock + " where form_version_id='" + objectid + "' and node_parentid='0'", 0, out str_mastertablealiasname);
                        obj_table.Add("fmastertable", str_mastertablealiasname);
                    }
                }
            }
        }
        #endregion
        #endregion
        #region Checkaccess
        
        /// <summary>
        /// This is the value computed when the view was loaded or set through setaccess; it is not
        /// recomputed on read.
        /// </summary>
        public bool hasaccess
        {
            get
            {
                return bool_hasaccess;
            }
        }
        internal void setaccess(bool bool_access)
        {
            bool_hasaccess = bool_access;
        }
        /// <summary>
        /// checks the access of the logged in user for the
        /// loaded view.
        /// </summary>
        /// <returns>the value of the user access allowed or not</returns>
        public bool checkaccess()
        {
            bool bool_access = false;
            usermodules objusermodule = null;

            DataSet obj_dataset = null;

            try
            {
                if (ifexists)
                {
                    objusermodule = new usermodules();
                    objusermodule.loggedinuser = obj_user;
                    objusermodule.db = obj_db;
                    // Rights are looked up in portal_sys_viewrights for the logged-in user against
                    // the loaded view id.
                    objusermodule.checkaccess(obj_user.user_kid, "portal_sys_viewrights", "view_id", obj_db.datadb,
                       "user_group_id", "user_type", "portal_sys_viewrights.view_id='" + id + "'", out bool_access);
                    objusermodule.Dispose();
                    objusermodule = null;
                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                }
            }
            catch (Exception err)
            {
                // A failure is logged and results in access being denied rather than an exception.
                obj_db.logerror(err, "Fendetec.Application.clientview.checkaccess", "");
            }
            finally
            {
                if (objusermodule != null)
                {
                    objusermodule.Dispose();
                }
                objusermodule = null;
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            return bool_access;
        }
        #endregion

        public int getviewlinks(out DataSet obj_viewlinks)
        {
            obj_viewlinks = null;
            int funcresult = -1;
            // The helper is disposed before returning. The links dataset belongs to the caller.
            viewlinks objviewlinks = new viewlinks();
            objviewlinks.db = obj_db;
            objviewlinks.loggedinuser = obj_user;
            objviewlinks.objectid = objectid;
            objviewlinks.objecttype = objecttype;
            funcresult = objviewlinks.getobjectitems(id, includeid,out obj_viewlinks);
            objviewlinks.Dispose();
            return funcresult;
        }
        /// <summary>
        /// gets the sql query from the view
        /// and replaces the placeholders in the query
        /// to return with the final formatted query
        /// </summary>
        /// <param name="str_viewsql">Sql query of the view</param>
        /// <param name="str_sql">formatted query that has to be returned</param>
        /// <returns>0 -if successfully executed</returns>
        private int getformattedsql(string str_viewsql, out string str_sql)
        {
            str_sql = "";
            int int_return = 0;
            string str_condition = "";
            // This must run before the placeholder is formatted, since it fills the variable table
            // the placeholder reads.
            setvariables(str_viewsql);
            placeholder objph = new placeholder();
            objph.variabletable = obj_table;
            objph.loggedinuser = obj_user;
            objph.db = obj_db;
            // DMS repository views also pass their include id to the placeholder.
            if (objecttype == "2001")
            {
                //applicable only for dmsrepository
                objph.dmsviewincludeid = includeid;
            }
            string str_view = str_viewsql;
            if (str_extracondition != "")
            {
                str_condition = "(" + str_extracondition + ")";
            }
            else
            {
                // "(1=1)" keeps any WHERE or AND written around {W1} valid when no extra condition
                // is set. A set condition is wrapped in parentheses so that its own OR terms
                // cannot bind to the surrounding clause.
                str_condition = "(1=1)";
            }
            //replace for outer condition
            str_view = str_view.Replace("{W1}", str_condition);
           
            objph.formatsql(str_view, out str_sql);
            objph.Dispose();
            objph = null;
            return int_return;
        }

        public int formattedsql(out string str_sql)
        {
            return getformattedsql(viewsql, out str_sql);
        }
        public int getcompletedatasql(out string str_completesql)
        {
            int funcresult = -1;
            string str_orderstring = "";
            string str_totalsql="";
            string str_placeholdername = keyfield;
            formattedsql(out str_totalsql);
            str_completesql = "";
            
            try
            {
                string str_placeholer = columnplaceholder;
                str_totalsql = str_totalsql.Replace("{S1}", str_placeholer);
                str_totalsql = str_totalsql.Replace("{S0}", getouterplaceholder());
                // This query is not paged. {W0} and {O0} are emptied, and the order by clause is
                // appended at the very end instead.
                str_totalsql = str_totalsql.Replace("{W0}", "");
                str_totalsql = str_totalsql.Replace("{O0}", "");
                // An external order replaces the view's stored order_sql entirely; the two are
                // never combined.
                if (str_extraorderparameter.Trim() != "")
                {
                    str_totalsql = str_totalsql + " order by " + getexternalorder();
                }
                else
                {
                    //gets the order by sql query 
                    str_orderstring = ordersql;
                    //build the final  query by appending required orderby  clause 
                    if (str_orderstring != null && str_orderstring != "" && str_orderstring.Trim() != "")
                    {
                        str_totalsql = str_totalsql + " order by " + str_orderstring;
                    }
                }
                str_completesql = str_totalsql;
                funcresult = 0;
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.Application.clientview.getcompletedatasql", "");
                funcresult = -1;
            }
            
            return funcresult;
        }
        /// <summary>
        /// Loads the input required for designing screen. This must be implemented
        /// directly with original screen, replacement with only dataset will lead to non
        /// dotnet 32 system in future apart from complicated designing process
        /// </summary>
        /// <param name="obj_dataset">Dataset - containins all the parameter queries</param>
        /// <returns>0- successfully executed
        /// 205 - object/view does not exists</returns>
        public int loadinputparam_screen(out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_sql = "";
            int int_return = -1;
            try
            {
                // 205 means no view is loaded, and no query is run.
                if (ifexists == false)
                {
                    return 205;
                }
                // Only non-default conditions whose condition_text is 'variable' count as input
                // parameters. The fixed literal columns give every row the same display shape.
                str_sql = " select portal_sys_view_condition.parameter_id,portal_sys_views.view_name,0 as parameter_type, " +
                    " 'view' as 'param_module',2 as 'display_type',1 as 'searchable',1 as 'viewable', " +
                    " '' as element_type,'' as column_name,0 as precision,0 as isrequired "+
                    "  from " + obj_db.configdb + "portal_sys_views portal_sys_views "+obj_db.nolock+" " +
                    " inner join " + obj_db.configdb + "portal_sys_view_condition portal_sys_view_condition "+ obj_db.nolock+" "+
                    " on portal_sys_views.view_id = '" + id + "' and " +
                    " portal_sys_view_condition.view_id = portal_sys_views.view_id where " +
                    " portal_sys_view_condition.view_id='" + id + "' and portal_sys_view_condition.isdefault=0" +
                    " and portal_sys_view_condition.condition_text='variable' order by portal_sys_view_condition.condition_text";
                int_return = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return int_return;
        }

        public int loadinputparam(out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_sql = "";
            int int_return = -1;
            try
            {
                if (ifexists == false)
                {
                    return 205;
                }
                str_sql = "select parameter_id,condition_type,condition_text,condition_extend,cond_exttype from " +
                    obj_db.configdb + "portal_sys_view_condition " + obj_db.nolock + " where  view_id='" + id + "' and isdefault=0" +
                    " and condition_text='variable' order by condition_order";
                int_return = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception err)
            {
                // Unlike loadinputparam_screen, errors here are logged and -1 is returned rather
                // than rethrown.
                obj_db.logerror(err, "Fendetec.Application.clientview.loadinputparam", str_sql);
            }
            return int_return;
        }

        /// <summary>
        /// Gets the parameter values for the loaded view
        /// </summary>
        /// <param name="obj_dataset">Dataset containing the parameter
        /// values</param>
        /// <returns>0 if successfully executed</returns>
        public int loadoutputparam(out DataSet obj_dataset)
        {
            string str_sql = "";
            obj_dataset = null;
            int int_return = -1;
            try
            {
                if (ifexists == false)
                {
                    return 205;
                }
                // External views read their parameter list straight from the view's own parameter
                // rows. Other views join portal parameters of the same module with non-repeating
                // form parameters.
                if (objecttype == "25")
                {
                    //external view
                    str_sql = "select distinct portal_sys_view_parameter.parameter_id,portal_sys_view_parameter.display_value," +
                        "0 param_type,'' as param_module,portal_sys_view_parameter.orderid,portal_sys_view_parameter.col_width,portal_sys_view_parameter.parameter_id " +
                        "from " + obj_db.configdb + "portal_sys_view_parameter " + obj_db.dbalias + " portal_sys_view_parameter " +
                        "" + obj_db.nolock + " inner join " + obj_db.configdb + "portal_sys_views " + obj_db.dbalias + " portal_sys_views " +
                        "" + obj_db.nolock + " on portal_sys_views.view_id='" + id + "' and " +
                        "portal_sys_views.view_id=portal_sys_view_parameter.view_id order by orderid";
                }
                else
                {
                    str_sql = "select distinct portal_sys_parameters.parameter_id,portal_sys_parameters.display_name,param_type,param_module,portal_sys_view_parameter.orderid,portal_sys_view_parameter.col_width,portal_sys_parameters.element_id " +
                    "from " + obj_db.configdb + "portal_sys_view_parameter " + obj_db.dbalias + " portal_sys_view_parameter " + obj_db.nolock + " " +
                    "inner join " + obj_db.configdb + "portal_sys_views " + obj_db.dbalias + " portal_sys_views " + obj_db.nolock + " " +
                    "on portal_sys_views.view_id='" + id + "' and portal_sys_views.view_id=portal_sys_view_parameter.view_id and portal_sys_view_parameter.isdefault=0 "+
                    " inner join " + obj_db.defaultdb + "portal_sys_parameters " + obj_db.dbalias + " portal_sys_parameters " + obj_db.nolock + " " +
                    "on  portal_sys_view_parameter.parameter_id=portal_sys_parameters.parameter_id and portal_sys_parameters.module_id='" + objecttype + "'" +
                    "  union all " +
                    "select distinct form_parameter.parameter_id,form_parameter.display_name,0,N'form',portal_sys_view_parameter.orderid,portal_sys_view_parameter.col_width,form_parameter.element_id " +
                    "from " + obj_db.configdb + "portal_sys_views " + obj_db.dbalias + " portal_sys_views " + obj_db.nolock + " " +
		            "inner join " + obj_db.configdb + "portal_sys_view_parameter " + obj_db.dbalias + " portal_sys_view_parameter " + obj_db.nolock + " " +
                    "on portal_sys_views.view_id='" + id + "' and portal_sys_views.view_id=portal_sys_view_parameter.view_id  and portal_sys_view_parameter.isdefault=0"+
                    " inner join  " + obj_db.configdb + "form_parameter " + obj_db.dbalias + " form_parameter " + obj_db.nolock + " " +
                    "on form_parameter.isrepeat=0 and portal_sys_view_parameter.parameter_id=form_parameter.parameter_id order by orderid";
                }
                int_return = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.Application.clientview.loadoutputparam", str_sql);
            }
            return int_return;
        }
        /// <summary>
        /// Gets the parameters for the view
        /// </summary>
        /// <param name="obj_parameters">dataset containing the parameters</param>
        /// <returns>0- If successfully executed</returns>
        public int getparameters(out DataSet obj_parameters)
        {
            string str_sql;
            string str_relsql = "";
            if (objecttype == "25")
            {
                //external view
                str_sql = "select distinct portal_sys_view_parameter.parameter_id,portal_sys_ext_parameters.display_name," +
                    "portal_sys_ext_parameters.parameter_datatype ,0 as 'param_type',portal_sys_view_parameter.orderid,portal_sys_view_parameter.isdefault as 'isdefault',portal_sys_view_parameter.col_width,portal_sys_ext_parameters.query_name,portal_sys_view_parameter.parameter_id as 'element_id'," +
                    "portal_sys_ext_parameters.parameter_datatype as 'display_type',portal_sys_view_parameter.iscombo,'' as viewid,'' as paramvalue,'' as paramtext,portal_sys_view_parameter.showparam,portal_sys_view_parameter.iscombo,portal_sys_view_parameter.renderfunc, portal_sys_ext_parameters.precision as 'precision','' as 'local_optionxml','' as 'autosuggest_url','' as param_readonly,'' as param_onchange,0 as 'maxlength' " +
                    " from " + obj_db.configdb + "portal_sys_view_parameter portal_sys_view_parameter " + obj_db.nolock + " " +
                    "inner join " + obj_db.configdb + "portal_sys_ext_parameters portal_sys_ext_parameters " + obj_db.nolock + " " +
                    "on  portal_sys_view_parameter.view_id='" + id + "' and portal_sys_view_parameter.view_id=portal_sys_ext_parameters.view_id " +
                    "and portal_sys_view_parameter.parameter_id=portal_sys_ext_parameters.parameter_id order by orderid";
            }
            else
            {
                //table/views includes
                if (relationshipid != null && relationshipid != "")
                {
                    relation objrelation = new relation();
                    objrelation.db = obj_db;
                    objrelation.loggedinuser = obj_user;
                    objrelation.load(relationshipid);
                    objrelation.getchildobjects(objectid, objecttype, out str_relsql);
                    objrelation.Dispose();
                    if (str_relsql != "")
                    {
                        // Child forms of the view's relationship widen the form filter, so their
                        // parameters are offered too.
                        str_relsql = " or form_parameter.form_version_id in (" + str_relsql + ") ";
                    }
                }
                // DMS repositories also offer parameters from the forms of the repository's
                // content types. Workflow definitions also offer parameters from the forms
                // attached to the definition's processes.
                if (objecttype == "2001")
                {
                    //additional relsql for DMS contenttype
                    str_relsql = str_relsql + " or form_parameter.form_version_id in ("+
                        "select item_id from " + obj_db.configdb + "kb_rep_contenttype kb_rep_contenttype"+obj_db.nolock+"" +
                        "inner join " + obj_db.configdb + "kb_contenttype_items  kb_contenttype_items " + obj_db.nolock + " " +
                        "on kb_rep_contenttype.object_id='" + objectid + "' and kb_rep_contenttype.object_typeid='2001' and " +
                        "kb_rep_contenttype.content_typeid= kb_contenttype_items.content_typeid)";
                }
                else if (objecttype == "9001")
                {
                    //additional relsql for WF_DEFINITIONID
                    str_relsql = str_relsql + " or form_parameter.form_version_id in " +
                        "(select form_version_id from " + obj_db.configdb + "wf_definition_form wf_definition_form " +
                        "inner join " + obj_db.configdb + "wf_definition_process  wf_definition_process " +
                        " on wf_definition_process.definition_id='" + objectid + "' and " +
                        "wf_definition_process.process_id=wf_definition_form.process_id)";
                }
                // Both halves of the union all must keep the same number and order of columns. The
                // external branch above returns the same column list, so consumers can read either
                // shape the same way. Form display names use the portal_tags column for the user's
                // locale and fall back to the form parameter's own name.
                str_sql = "select distinct portal_sys_parameters.parameter_id,portal_sys_parameters.display_name,portal_sys_parameters.parameter_datatype " + obj_db.dbalias + " parameter_datatype,portal_sys_parameters.param_type,portal_sys_view_parameter.orderid,portal_sys_view_parameter.isdefault,portal_sys_view_parameter.col_width,portal_sys_parameters.query_name,portal_sys_parameters.element_id,portal_sys_parameters.isdisplay as 'display_type',portal_sys_view_parameter.iscombo,'' as viewid,'' as paramvalue,'' as paramtext,portal_sys_view_parameter.showparam,portal_sys_view_parameter.iscombo,portal_sys_view_parameter.renderfunc, 0 as 'precision','' as 'local_optionxml','' as 'autosuggest_url',portal_sys_view_parameter.param_readonly,portal_sys_view_parameter.param_onchange,0 as 'maxlength' " +
                    " from " + obj_db.configdb + "portal_sys_view_parameter " + obj_db.dbalias + " portal_sys_view_parameter " + obj_db.nolock + " " +
                    "," + obj_db.configdb + "portal_sys_views " + obj_db.dbalias + " portal_sys_views " + obj_db.nolock + " " +
                    "," + obj_db.defaultdb + "portal_sys_parameters " + obj_db.dbalias + " portal_sys_parameters " + obj_db.nolock + "" +
                    " where  portal_sys_views.view_id='" + id + "' and portal_sys_views.view_id=portal_sys_view_parameter.view_id and   " +
                    "portal_sys_parameters.object_type=" + objecttype + " and portal_sys_view_parameter.parameter_id=portal_sys_parameters.parameter_id " +
                    "union all " +
                    "select distinct form_parameter.parameter_id,coalesce(portal_tags.lang_"+obj_user.localeid+",form_parameter.display_name) as 'display_name',form_parameter.parameter_datatype " + obj_db.dbalias + " parameter_datatype,0 " + obj_db.dbalias + " param_type,portal_sys_view_parameter.orderid,portal_sys_view_parameter.isdefault,portal_sys_view_parameter.col_width,N'' " + obj_db.dbalias + " query_name,form_parameter.element_id,form_parameter.display_type as 'display_type',portal_sys_view_parameter.iscombo,form_parameter.dataset_id as viewid,form_parameter.parameter_value as paramvalue,form_parameter.parameter_text as paramtext,portal_sys_view_parameter.showparam,portal_sys_view_parameter.iscombo,portal_sys_view_parameter.renderfunc, form_parameter.precison as 'precision',form_parameter.local_optionxml as 'local_optionxml',form_parameter.autosuggest_url,portal_sys_view_parameter.param_readonly,portal_sys_view_parameter.param_onchange,form_parameter.maxlength as 'maxlength' " +
                    " from " + obj_db.configdb + "portal_sys_view_parameter " + obj_db.dbalias + " portal_sys_view_parameter " + obj_db.nolock + " " +
                    "inner join " + obj_db.configdb + "portal_sys_views " + obj_db.dbalias + " portal_sys_views " + obj_db.nolock + " " +
                    "on   portal_sys_views.view_id='" + id + "' and portal_sys_views.view_id=portal_sys_view_parameter.view_id  " +
                    " inner join " + obj_db.configdb + "form_parameter " + obj_db.dbalias + " form_parameter " + obj_db.nolock + " " +
                    "on (form_parameter.form_version_id='" + objectid + "' " + str_relsql + ") and portal_sys_view_parameter.parameter_id=form_parameter.parameter_id " +                    
                    "and form_parameter.isrepeat=0  inner join "+obj_db.configdb+
                    "form_version "+obj_db.dbalias+" form_version "+obj_db.nolock+
                    " on form_parameter.form_version_id=form_version.version_id "+
                    " left outer join "+obj_db.configdb+"portal_tags "+obj_db.dbalias+" portal_tags "+obj_db.nolock+""+
                    " on portal_tags.object_id=form_version.form_id and portal_tags.tag_name=form_parameter.element_id "+
                    " order by orderid,portal_sys_parameters.parameter_id ";
            }
            return obj_db.GetDataSet(str_sql, out obj_parameters);
        }

        /// <summary>
        /// Gets the total number of records for the based on the 
        /// formatted query passed
        /// </summary>
        /// <param name="str_sql">Formatted query</param>
        /// <param name="int_count">count of the formatted query</param>
        /// <returns>0 if successfully executed</returns>
        private int getcount(string str_sql, out int int_count)
        {
            int funcresult = -1;
            string str_totalsql = str_sql;
            string str_value = "";
            DataSet objds=null;
            string str_colname = "";
            int_count = 0;
            
            try
            {
                if (enablerownumber == true)
                {
                    str_colname = keyfield;
                    if (str_colname == null || str_colname == "")
                    {
                        str_colname = "*";
                    }
                    
                    // In row-number mode the count comes from one aggregate query. {S1} counts
                    // distinct key values per inner group, {S2} counts them without distinct, and
                    // {S0} sums the partial counts. With no key field the count runs over "*".
                    str_totalsql = str_totalsql.Replace("{S1}", "count(distinct " + str_colname + ") as 'dcount'");
                    str_totalsql = str_totalsql.Replace("{S2}", "count( " + str_colname + ") as 'dcount'");
                    str_totalsql = str_totalsql.Replace("{S0}", "sum(dcount)");
                    str_totalsql = str_totalsql.Replace("{W0}", "");
                    str_totalsql = str_totalsql.Replace("{O0}", "");
                    if (glbfunctions.debugmode() == 1)
                    {
                        errorlogger.logmessage(str_totalsql);
                    }
                    if (str_totalsql != "" && str_totalsql != null)
                    {
                        funcresult = obj_db.GetSingleValue(str_totalsql, 0, out str_value);
                        // A missing or non-numeric result leaves the count at 0 rather than
                        // failing.
                        if (int.TryParse(str_value, out int_count) == false)
                        {
                            int_count = 0;
                        }
                    }
                }
                else
                {
                    // Without row numbers no count query is built. The full result is fetched and
                    // its rows are counted, so the cost grows with the size of the view.
                    str_totalsql = str_totalsql.Replace("{S1}", columnplaceholder);
                    str_totalsql = str_totalsql.Replace("{S0}", getouterplaceholder());
                    str_totalsql = str_totalsql.Replace("{W0}", "");
                    str_totalsql = str_totalsql.Replace("{O0}", "");
                    
                    int_count = 0;
                    if (str_totalsql != "" && str_totalsql != null)
                    {
                        funcresult = obj_db.GetDataSet(str_totalsql, out objds);
                        if (objds != null)
                        {
                            int_count = objds.Tables[0].Rows.Count;
                            objds.Dispose();
                        }
                        objds = null;
                    }
                }

               
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.Application.clientview.getcount", str_sql);
                funcresult = -1;
            }

            return funcresult;
        }

        /// <summary>
        /// Gets the outer column placeholder added to the inner query
        /// </summary>
        /// <returns>Outer column placeholder</returns>
        private string getouterplaceholder()
        {
            // Outer columns always get distinct. Empty gives "distinct *", and "a.id,a.name" gives
            // "distinct a.id,a.name".
            string str_placeholder = "";
            str_placeholder = outercolumnplaceholder;
            if (str_placeholder == null || str_placeholder == "")
            {
                str_placeholder = "distinct *";
            }
            else
            {
                str_placeholder = "distinct " + str_placeholder;
            }
            return str_placeholder;
        }

        /// <summary>
        /// Doubles the quote characters of a value that is placed
        /// between those quotes in a query
        /// </summary>
        /// <param name="str_value">value to be placed in the query</param>
        /// <param name="str_quote">quote character surrounding the value</param>
        /// <returns>value safe to be placed in the query</returns>
        private static string escapesql(string str_value, string str_quote)
        {
            // A null value becomes an empty string. Each quote is doubled, so O'Neil placed
            // between single quotes becomes O''Neil.
            if (str_value == null)
            {
                return "";
            }
            return str_value.Replace(str_quote, str_quote + str_quote);
        }
        
        /// <summary>
        /// Gets the column name based on the parameter passed
        /// </summary>
        /// <param name="str_parameterid">parameter id</param>
        /// <param name="str_columnname">return the columnname based on the parameter id passed</param>
        /// <returns>0 if successfully executed</returns>
        private int getcolumnname(string str_parameterid,out string str_columnname)
        {
            int funcresult = -1;
            str_columnname = "";
        
            objects objlocal = new objects();
            objlocal.db = obj_db;
            objlocal.loggedinuser = obj_user;
            // The return code is the one from the column lookup; on failure the column name stays
            // "".
            funcresult = objlocal.getcolumnname(str_parameterid, out str_columnname);

            objlocal.Dispose();
            return funcresult;
        }

        /// <summary>
        /// Returns the innerorder for the query
        /// </summary>
        /// <returns>innerorder query</returns>
        private string getinnerorder()
        {
            string str_order = "";
            string str_direction="";
            // Only the exact lowercase text "desc" sorts descending. Anything else, including
            // "DESC" or an empty value, falls back to ascending.
            if (str_extraorderdirection == "desc")
            {
                str_direction = "desc";
            }
            else
            {
                str_direction = "asc";
            }

            // fmaster.masterid is never resolved through a column lookup. A column that resolves
            // to the key field is dropped, because the ROW_NUMBER order always appends the key
            // field after this inner order and would otherwise repeat it.
            if (str_extraorderparameter != "" && str_extraorderparameter!="fmaster.masterid")
            {
                //SAP accepts only outer order
                string str_colname = "";
                getcolumnname(str_extraorderparameter,out str_colname);
                if (str_colname!=keyfield)
                {
                    str_order = str_colname + " " + str_direction;
                }
            }
            return str_order;
        }

        /// <summary>
        /// Returns the outerorder for the query
        /// if SAP is the connection
        /// </summary>
        /// <returns>outerorder query</returns>
        private string getexternalorder()
        {
            string str_order = "";
            string str_direction = "";
            if (str_extraorderdirection == "desc")
            {
                str_direction = "desc";
            }
            else
            {
                str_direction = "asc";
            }
            if (str_extraorderparameter != "")
            {
                // The parameter is quoted as an identifier and embedded double quotes are doubled.
                // For example, a"b with direction desc becomes "a""b" desc.
                str_order = "\"" + escapesql(str_extraorderparameter, "\"")  + "\" " + str_direction;
            }
            return str_order;
        }
        /// <summary>
        /// Replaces the placeholder in the query with the value, or
        /// appends the value when the placeholder is missing and requested
        /// </summary>
        /// <param name="str_totalsql">query to be formatted</param>
        /// <param name="str_holdername">placeholder name</param>
        /// <param name="str_value">value for the placeholder</param>
        /// <param name="bool_appendifnot">appends the value if the placeholder is missing</param>
        private void appendouterplaceholder(ref string str_totalsql, string str_holdername, string str_value,bool bool_appendifnot)
        {
            if (str_totalsql.IndexOf(str_holdername) > 0)
            {
                str_totalsql = str_totalsql.Replace(str_holdername, str_value);
            }
            else
            {
                // This is used for the order by clause and the paging filter when the query has no
                // token to receive them. The value is appended at the end, so the query must end
                // where such a clause may follow.
                if (bool_appendifnot == true)
                {
                    //necessary for inline order by query
                    str_totalsql = str_totalsql + str_value;
                }
            }
        }
        private int getinternaldata(string str_sql, bool bool_showall, int int_start, int int_endrecord, out DataSet obj_viewdata)
        {
            int funcresult = -1;
            obj_viewdata = null;
            string str_control = "";
            string str_actual_query = str_sql;
            string str_placeholdername = keyfield;
            string str_extraorderby = "";
            string str_vieworder = "";
            try
            {
                //check if there is external ordering
                if (str_extraorderparameter.Trim() != "")
                {
                    // An external order overrides both the outer order and the inner ROW_NUMBER
                    // order.
                    str_extraorderby = getexternalorder();
                    str_vieworder = getinnerorder();
                }
                else
                {
                    //gets the order by sql query 
                    str_control = ordersql;
                    //build the final  query by appending required orderby  clause 
                    if (str_control != null && str_control != "" && str_control.Trim() != "")
                    {
                        str_extraorderby = str_control;
                        // ordercolumn drives the ROW_NUMBER order, while order_sql orders the
                        // outer result. Both come from the view record.
                        str_vieworder = ordercolumnname;
                    }
                }
                //placeholder
                string str_placeholer = columnplaceholder;
                if (enablerownumber)
                {
                    // With show-all the row number column is left out, so {W0} must be emptied
                    // further down. A row-number filter would otherwise reference a column that
                    // does not exist.
                    if (bool_showall == false)
                    {
                        //based on the show page display required rows
                        //replace for inner condition
                        if (str_vieworder != "")
                        {
                            // The key field is appended after the view order as a tie-breaker.
                            // Rows with the same sort value still get a repeatable numbering, so
                            // page boundaries stay stable between requests.
                            str_placeholer = str_placeholer + ",ROW_NUMBER() OVER(ORDER BY " + str_vieworder + "," + str_placeholdername + ") AS 'fendetec_rownum'";
                        }
                        else
                        {
                            str_placeholer = str_placeholer + ",ROW_NUMBER() OVER(ORDER BY " + str_placeholdername + ") AS 'fendetec_rownum'";
                        }
                    }
                    str_actual_query = str_actual_query.Replace("{S1}", str_placeholer);
                    str_actual_query = str_actual_query.Replace("{S0}", getouterplaceholder());
                    if (bool_showall == false)
                    {
                        // int_start is the number of rows already shown and int_endrecord is
                        // inclusive. For example, int_start 20 and int_endrecord 40 give
                        // "fendetec_rownum between 21 and 40", the second page of twenty. When the
                        // query has no {W0} token, the filter is appended at the end instead.
                        appendouterplaceholder(ref str_actual_query, "{W0}", " where (fendetec_rownum" +
                            " between " + (int_start + 1) + " and " + int_endrecord + ")", true);
                    }
                    else
                    {
                        str_actual_query = str_actual_query.Replace("{W0}", "");
                    }
                }
                else
                {
                    //to ensure the query will work in both SAP and sql
                    str_actual_query = str_actual_query.Replace("{S1}", str_placeholer);
                    str_actual_query = str_actual_query.Replace("{S0}", getouterplaceholder());
                    str_actual_query = str_actual_query.Replace("{W0}", "");
                }
             
                string str_orderby = "";
                if (str_extraorderby != "")
                {
                    str_orderby = " order by " + str_extraorderby;
                }
                // The order by clause goes into {O0} when that token is present, otherwise it is
                // appended at the end. An empty order still removes the token.
                appendouterplaceholder(ref str_actual_query, "{O0}", str_orderby, true);
                if (glbfunctions.debugmode() == 1)
                {
                    errorlogger.logmessage(str_actual_query);
                }
                if (str_actual_query != "" && str_actual_query != null)
                {
                    funcresult = obj_db.GetDataSet(str_actual_query, out  obj_viewdata);
                }
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.Application.clientview.getdata", str_sql);
                funcresult = -1;
            }
            return funcresult;
        }
        /// <summary>
        /// Loads the dataset by formats the query, based on paging feature
        /// rownumber is requested, total count (if requested) routines
        /// </summary>
        /// <param name="bool_showall">to show all records or to show per paging
        /// span</param>
        /// <param name="int_start">start record</param>
        /// <param name="int_endrecord">end record</param>
        /// <param name="str_count">count of the records</param>
        /// <param name="obj_viewdata">Final dataset containing the values</param>
        /// <returns>feedback about the process
        /// 0- successfully executed
        /// </returns>
        public int getviewdataset(bool bool_showall, int int_start, int int_endrecord,out string str_count, out DataSet obj_viewdata,out string str_msg)
        {
            str_count = "0";
            obj_viewdata = null;
            str_msg = "";
            bool bool_paged=false;
            // This overload only discards the paged flag.
            return getviewdataset(bool_showall, int_start, int_endrecord, out str_count, out obj_viewdata, out str_msg, out bool_paged);
        }
        /// <summary>
        /// Loads the dataset by formats the query, based on paging feature
        /// rownumber is requested, total count (if requested) routines
        /// </summary>
        /// <param name="bool_showall">to show all records or to show per paging
        /// span</param>
        /// <param name="int_start">start record</param>
        /// <param name="int_endrecord">end record</param>
        /// <param name="str_count">count of the records</param>
        /// <param name="obj_viewdata">Final dataset containing the values</param>
        /// <param name="bool_paged">flag using whether paging query was used or not</param>
        /// <returns>feedback about the process
        /// 0- successfully executed
        /// </returns>
        public int getviewdataset(bool bool_showall, int int_start, int int_endrecord,out string str_count, out DataSet obj_viewdata,out string str_msg,out bool bool_paged)
        {
            string str_sql = "";
            str_count = "0";
            obj_viewdata = null;
            str_msg = "";
            bool_paged = false;
            int int_return = -1;
            if (ifexists == true)
            {
                if (objecttype == "25")
                {
                    extviewsql objextview = new extviewsql();
                    objextview.db = obj_db;
                    objextview.loggedinuser = obj_user;
                    objextview.externalordersql = getexternalorder();
                    objextview.inputvariables = arr_inputvariables;
                    objextview.load(id);
                    // The external view receives the extra condition, the input variables and the
                    // external order. Paging and the total count come back from it.
                    int_return=objextview.getdata(bool_showall,enablerownumber, int_start, int_endrecord, out str_count, out obj_viewdata,out str_msg,str_extracondition,out bool_paged);
                    objextview.Dispose();
                }
                else
                {
                    //Form_Table, View, Folder, Lookup, Statistics
                    formattedsql(out str_sql);
                    // Only internal row-number views report a paged result here; external views
                    // set the flag themselves.
                    if (enablerownumber == true)
                    {
                        bool_paged = true;
                    }
                    int_return = getinternaldata(str_sql, bool_showall, int_start, int_endrecord, out obj_viewdata);
                }
            }
            return int_return;
        }
        /// <summary>
        /// Gets the count of the dataset for the loaded view
        /// including the child functions for extview
        /// </summary>
        /// <param name="int_count">count of the records</param>
        /// <returns>feedback about the process
        /// 0- successfully executed
        /// </returns>
        public int getviewcount(out int int_count)
        {
            string str_sql = "";
            int_count = 0;
            string str_msg = "";
            bool bool_paged = false;
            int int_return = -1;
            if (ifexists == true)
            {
                if (objecttype == "25")
                {
                    DataSet objds = null;
                    string str_msg1 = "";
                    extviewsql objextview = new extviewsql();
                    objextview.db = obj_db;
                    objextview.loggedinuser = obj_user;
                    objextview.load(id);
                    // The external view is run with show-all and its rows are counted, so the
                    // whole result is fetched just to count it.
                    int_return = objextview.getdata(true, enablerownumber, 0, 0, out str_msg, out objds, out str_msg1, str_extracondition, out bool_paged);
                    if (str_msg1 != "")
                    {
                        // Messages from the external view are logged but do not change the return
                        // value.
                        obj_db.logerror("", "", str_msg1, "");
                    }
                    if (objds != null)
                    {
                        int_count = objds.Tables[0].Rows.Count;
                        objds.Dispose();
                    }
                    objds = null;
                    objextview.Dispose();
                }
                else
                {
                    //Form_Table, View, Folder, Lookup, Statistics
                    formattedsql(out str_sql);
                    int_return = getcount(str_sql, out int_count);
                }
            }
            return int_return;
        }

        /// <summary>
        /// Gets the results dataset for the loaded view
        /// </summary>
        /// <param name="bool_showall">Shows all data records</param>
        /// <param name="int_format">the formatted returned result can be 
        /// either in json or xml format depends upon the flag
        /// 1- json format
        /// 2- xml format
        /// 3 - xml format for lookup portals
        /// </param>
        /// <param name="int_start">Start row for the search</param>
        /// <param name="int_endrecord">End row for the search</param>
        /// <param name="str_return">String with data either json or xml
        /// with regards to the flag</param>
        /// <returns>0 if successfully executed</returns>
        public int exportdata(bool bool_showall, int int_format, int int_start, int int_endrecord, out string str_return, out string str_msg)
        {
            str_return = "";
            str_msg = "";
            string str_count = "0";
            DataSet obj_viewdata = null;
            DataSet obj_parameters = null;
            DataSet obj_includelinks = null;
            int int_totalcount = 0;
            int int_result = -1;
            bool bool_paged = false;
            if (ifexists == true)
            {
                int_result = getviewdataset(bool_showall, int_start, int_endrecord, out str_count, out obj_viewdata, out str_msg, out bool_paged);
                if (int_result == 0)
                {

                    // Formats other than 1 to 4 return the data query result with an empty string.
                    if (int_format == 1 || int_format == 2 || int_format == 3 || int_format == 4)
                    {

                        getparameters(out obj_parameters);

                        if (int_format == 1)
                        {
                            if (objecttype == "25")
                            {
                                // The total comes from the external view's count; an unparsable
                                // count stays 0.
                                int.TryParse(str_count, out int_totalcount);
                            }
                            else if (enablerownumber == true)
                            {
                                //allowing records with duplicate casuing an error for climbing charts
                                //as it requires correct count to place the count
                                getviewcount(out int_totalcount);
                            }
                            int_result = getincludelink(out obj_includelinks);
                            if (int_result != 0)
                            {
                                // A failed include-link lookup returns its code with no output.
                                return int_result;
                            }
                            pageconfig objpageconfig = getpageconfig;
                            jsondata objjsondata = new jsondata();
                            objjsondata.db = obj_db;
                            objjsondata.loggedinuser = obj_user;
                            objjsondata.data = obj_viewdata;
                            objjsondata.objectid=objectid;
                            objjsondata.currentid = id;
                            objjsondata.objecttype = objecttype;
                            objjsondata.properties = obj_parameters;
                            objjsondata.dsincludelinks = obj_includelinks;
                            objjsondata.pageconfig = objpageconfig;
                            StringBuilder builder = new StringBuilder();
                            if (enablerownumber == true || bool_paged==true)
                            {
                                objjsondata.getdata(int_totalcount, ref builder);
                            }
                            else
                            {
                                objjsondata.getdata(bool_showall, int_start, int_endrecord, ref builder);
                            }
                            str_return = builder.ToString();
                            builder.Remove(0, builder.Length);
                            builder = null;
                            objjsondata.Dispose();
                            if (objpageconfig != null)
                            {
                                objpageconfig.Dispose();
                            }
                            objpageconfig = null;
                            if (obj_viewdata != null)
                            {
                                obj_viewdata.Dispose();
                            }
                            if (obj_parameters != null)
                            {
                                obj_parameters.Dispose();
                            }
                            if (obj_includelinks != null)
                            {
                                obj_includelinks.Dispose();
                            }
                            obj_viewdata = null;
                            obj_parameters = null;
                            objjsondata = null;
                        }
                        else if (int_format == 2)
                        {
                            xmldata objxmldata = new xmldata();
                            objxmldata.data = obj_viewdata;
                            objxmldata.properties = obj_parameters;
                            objxmldata.getdata(name, id, out str_return);
                            objxmldata.Dispose();
                            objxmldata.Dispose();

                            if (obj_parameters != null)
                            {
                                obj_parameters.Dispose();
                            }
                            obj_parameters = null;
                            objxmldata.Dispose();
                        }
                        else if (int_format == 3 || int_format == 4)
                        {
                            lookupxml objlookupxml = new lookupxml();
                            objlookupxml.data = obj_viewdata;
                            objlookupxml.properties = obj_parameters;
                            if (int_format == 4)
                            {
                                // Format 4 is format 3 with parameter formatting turned on.
                                objlookupxml.formatparameters = true;
                            }
                            objlookupxml.getdata(name, id, out str_return);
                            objlookupxml.Dispose();
                            objlookupxml.Dispose();
                            if (obj_parameters != null)
                            {
                                obj_parameters.Dispose();
                            }
                            obj_parameters = null;
                            objlookupxml.Dispose();
                            objlookupxml = null;
                        }
                    }
                }
            }
            obj_includelinks = null;
            return int_result;
        }

        /// <summary>
        /// Gets the views accessable for the view
        /// </summary>
        /// <param name="obj_viewlist">collection containing all the views</param>
        /// <returns>0 if successfully executed</returns>
        public int getviews(out viewlist obj_viewlist)
        {
            int funcresult = -1;
            obj_viewlist = null;

            try
            {
                obj_viewlist = new viewlist();
                obj_viewlist.db = obj_db;
                obj_viewlist.loggedinuser = obj_user;
                obj_viewlist.objectid=objectid;
                // The module id is derived from the object type.
                obj_viewlist.moduleid = objects.getmoduleid(objecttype);
                funcresult= obj_viewlist.getauthorisedviews(obj_user.user_kid);
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return funcresult;
        }

        /// <summary>
        /// gets the header columns and column definition details
        /// the json data value will be a json object
        /// </summary>
        /// <param name="int_format">format requested has to be json</param>
        /// <param name="int_start">start of the page(for mobile end user purpose)</param>
        /// <param name="int_endrecord">end of the page(for mobile end user purpose)</param>
        /// <param name="int_clientwidth">clientwidth to be used for fluid grid</param>
        /// <param name="int_widthpercent">page width available</param>
        /// <param name="str_msg">error message if any.</param>
        /// <param name="str_jsonheader">Header in  a json array of key values , value pairs</param>
        /// <returns>feedbck code</returns>
        public int exportheader(int int_format, int int_start, int int_endrecord, int int_clientwidth, int int_widthpercent, string str_suggestquerystring, out string str_msg,out string str_jsonheader,DataSet ds_qsfilterdataset)
        {
            int int_return = -1;
            DataSet obj_parameters = null;
            DataSet obj_includelinks = null;
            DataSet obj_ordersql = null;
            obj_ordersql = null;
            viewlist obj_viewlist = null;
            DataSet ds_dataset = null;
            str_msg = "";
            str_jsonheader = "";
            
            if (ifexists == true)
            {
                // External views get no associated view list.
                if (objecttype != "25")
                {                    
                    getviews(out obj_viewlist);
                }
                int_return = getparameters(out obj_parameters);
                int_return = getincludelink(out obj_includelinks);
                if (int_return != 0)
                {
                    return int_return;
                }
                int_return = getorderbyds(out obj_ordersql);
                // Only json produces a header; other formats leave it empty.
                if (int_format == 1)
                {
                    pageconfig objpageconfig = getpageconfig;
                    jsondata objjsondata = new jsondata();
                    objjsondata.db = obj_db;
                    objjsondata.loggedinuser = obj_user;
                    objjsondata.widthpercent = int_widthpercent;
                    objjsondata.clientwidth = int_clientwidth;
                    // ds_dataset is null here, so only the header and column definitions are
                    // written, without data rows.
                    objjsondata.data = ds_dataset;
                    objjsondata.pageconfig = objpageconfig;
                    objjsondata.properties = obj_parameters;
                    objjsondata.currentid = id;
                    objjsondata.dsincludelinks = obj_includelinks;
                    objjsondata.associatedviews = obj_viewlist;
                    objjsondata.qsFilterDataset = ds_qsfilterdataset;
                    objjsondata.displayurl = str_viewdisplayurl;
                    objjsondata.orderDataset = obj_ordersql;
                    objjsondata.groupParameter = getgroupbyparameter();
                    objjsondata.suggestquerystring = str_suggestquerystring;
                    StringBuilder builder = new StringBuilder();
                    objjsondata.getproperties(ref builder);
                    str_jsonheader = builder.ToString();
                    builder.Remove(0, builder.Length);
                    builder = null;
                    objjsondata.Dispose();
                    if (objpageconfig != null)
                    {
                        objpageconfig.Dispose();
                    }
                    objpageconfig = null;
                    if (obj_parameters != null)
                    {
                        obj_parameters.Dispose();
                    }
                    obj_parameters = null;
                }
                if (obj_includelinks != null)
                {
                    obj_includelinks.Dispose();
                }
                obj_includelinks = null;
                if (obj_viewlist != null)
                {
                    obj_viewlist.Dispose();
                }
                obj_viewlist = null;
                if (obj_ordersql != null)
                {
                    obj_ordersql.Dispose();
                }
                obj_ordersql = null;
            }
            return int_return;
        }

        /// <summary>
        /// Gets the portal_sys_includelink details for
        /// the loaded view
        /// </summary>
        /// <param name="obj_ds">dataset containing the required details</param>
        /// <returns>0 - if successfully executed</returns>
        public int getincludelink(out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = string.Empty;
            int int_ret = -1;
            try
            {

                str_sql = "Select object_type,include_id,link_id,link_help,link_image,link_url,link_istag,link_confirm,"+
                    "link_width,link_type,link_function from " + obj_db.defaultdb + "portal_sys_includelink " + obj_db.nolock + " "+
                    "Where object_type = '" + objecttype + "' and include_id = '"+includeid+"'";
                int_ret = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.Application.clientview.getincludelink", str_sql);
                int_ret = -1;
            }
            return int_ret;
        }

        /// <summary>
        /// Gets the queries that has bene formatted and created for
        /// the loaded view
        /// </summary>
        /// <param name="str_createdsql">if the viewtype is 25, the created sql displays the query with placeholders initialised to 0</param>
        /// <param name="str_formattedsql">if the viewtype is 25, the formatted sql displays the outer and inner queries after replacing the placeholders</param>
        /// <returns>0 if successfully executed</returns>
        public int getqueries(out string str_createdsql, out string str_formattedsql, out string str_msg)
        {
            extviewsql objextview = new extviewsql();
            DataSet obj_viewdata = null;
            int int_return = -1;
            str_createdsql = "";
            str_formattedsql = "";
            string str_querystring;            
            bool bool_paged=false;
            str_msg = "";
            try
            {
                objextview.db = obj_db;
                objextview.loggedinuser = obj_user;
                objextview.load(id);
                // This always goes through the external view query builder. Rows 1 to 10 are
                // fetched with show-all only to obtain the created and formatted query text, and
                // the data is disposed at once.
                int_return = objextview.getdata(true,enablerownumber, 1, 10, out obj_viewdata, out str_createdsql, out str_formattedsql, out str_querystring, out str_msg,"",out bool_paged);
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            finally
            {
                objextview.Dispose();
                objextview = null;
                if (obj_viewdata != null)
                {
                    obj_viewdata.Dispose();
                }
                obj_viewdata = null;
            }
            return int_return;
        }
        /// <summary>
        /// Gets the group by parameter
        /// </summary>
        /// <returns>parameter id of the group by column</returns>
        private string getgroupbyparameter()
        {
            string str_paramid = "";
            string str_sql = "";
            try
            {
                
                    str_sql = "select parameter_id " +
                        " from " + obj_db.configdb + "portal_sys_view_groupby " + obj_db.nolock + " where view_id = '" + id.Replace("'", "''") + "'";
                    obj_db.GetSingleValue(str_sql, 0, out str_paramid);
                
            }
            catch (Exception err)
            {
                errorlogger.logerror(err);
            }
            return str_paramid;
        }
        /// <summary>
        /// Gets the order by columns defined for the dataset
        /// </summary>
        /// <param name="obj_orderds">dataset containing the orderby</param>
        /// <returns>0 if successfully executed</returns>
        public int getorderbyds(out DataSet obj_orderds)
        {
            int funcresult = -1;
            obj_orderds = null;
            string str_sql = "";
            try
            {
                str_sql = "select parameter_id,order_by,order_id" +
                " from " + obj_db.configdb + "portal_sys_view_orderby " + obj_db.nolock + " where view_id = '" + id + "' order by order_id";
                funcresult = obj_db.GetDataSet(str_sql, out obj_orderds);

            }
            catch (Exception err)
            {
                errorlogger.logerror(err);
            }
            return funcresult;
        }

        /// <summary>
        /// Adds rights for the loaded view
        /// </summary>
        /// <param name="str_xml">xml contaning the
        /// usergroup/user and rights info</param>
        /// <returns>0 if successfully executed</returns>
        public int addrights(string str_xml)
        {
            int funcresult = -1;

            try
            {
                view objview = new view();
                objview.db = obj_db;
                objview.loggedinuser = obj_user;
                // Rights are changed through a separately loaded view object. -1 is returned when
                // that view cannot be found.
                objview.loadview(id);
                if (objview.ifexists)
                {
                    funcresult = objview.addrights(str_xml);
                }
                objview.Dispose();
                objview = null;
            }
            catch (Exception err)
            {
                obj_db.logerror(err, "Fendetec.Application.clientview.addrights", "");
            }
            return funcresult;
        }
        /// <summary>
        /// Gets the access rights of the loaded view
        /// </summary>
        /// <param name="str_securityxml">string containing the xml</param>
        /// <returns>feedback code</returns>
        public int getaccessxml(out string str_securityxml)
        {
            str_securityxml = "";
            int funcresult = -1;
            try{
            view objview=new view();
            objview.db=obj_db;
            objview.loggedinuser=obj_user;
            // Access xml is read through a separately loaded view object. -1 is returned when that
            // view cannot be found.
            objview.loadview(id);
            if(objview.ifexists)
                {
                    funcresult = objview.getaccessxml(out str_securityxml);
                }
            objview.Dispose();
            objview=null;
            }
            catch(Exception err){
                obj_db.logerror(err, "Fendetec.Application.cleintview.getaccessxml", "");
            }
            return funcresult;
        }
        protected virtual void Dispose(bool disposedStatus)
        {
            // Cleanup runs once; IsDisposed is set only on the disposing path.
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    if (obj_table != null)
                    {
                        obj_table.Clear();
                    }
                    obj_table = null;
                    if (obj_globaltag != null)
                    {
                        obj_globaltag.Dispose();
                    }
                    obj_globaltag = null;
                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    if (arr_inputvariables != null)
                    {
                        // This is the list the caller passed to inputvariables, so clearing it
                        // empties the caller's list too.
                        arr_inputvariables.Clear();
                    }
                    obj_dataset = null;
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~clientview()
        {
            // The finalizer passes false, so nothing is released on that path. Members are
            // released only through Dispose().
            Dispose(false);
        }
    }
}
