/*
 * Loads one saved search definition for the logged-in user, exposes its columns as properties, and
 * builds and runs the search SQL from it. It also exports results or column headers as JSON or
 * XML, and stores the user's own search conditions. The db and loggedinuser properties must be set
 * before load, because the queries read obj_db and obj_user. load or datarow fills obj_dataset,
 * and ifexists gates most other members. Query text starts from mastersearchsql: getformattedsql
 * fills the {W1} condition and the variables, then getdata or getcount fill the column, outer,
 * paging and ordering holders. setusersearch rewrites the user's condition rows and then the saved
 * where clause, which load later reads back as userwheresql.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Xml;
using Fendetec.Global;
using Fendetec.Security;
using Fendetec.Util;


namespace Fendetec.Application
{
    /// <summary>
    /// Holds one loaded search row plus a variable table that is shared between formatting passes.
    /// It owns obj_dataset, obj_globaltag and obj_datatable, which Dispose releases. It only
    /// borrows the database and user objects, which Dispose drops without disposing.
    /// </summary>
    public class clientsearch : IDisposable, IFendetecObject
    {
        /// <summary>
        /// Database access used by every query here. Its configdb, defaultdb and datadb strings are
        /// placed directly before table names to pick the database, and its nolock, rowlock and
        /// dbalias strings are inserted after them.
        /// </summary>
        karomidb obj_db;
        /// <summary>
        /// Caller-supplied SQL condition set through wheresql. getformattedsql wraps it in
        /// parentheses and ANDs it onto the user's saved where clause, and setvariables scans it
        /// for the {fmastertable} marker.
        /// </summary>
        private string str_extracondition = "";
        /// <summary>
        /// Raw parameter name to sort by. It is set from outside, and an empty value means no
        /// external sort at all.
        /// </summary>
        private string str_extraorderparameter = "";
        /// <summary>
        /// Only the exact text desc gives a descending sort; anything else, including an empty
        /// string, sorts ascending.
        /// </summary>
        private string str_extraorderdirection = "";
        /// <summary>
        /// The single search row fetched by load or copied in by datarow. Every property reads it
        /// by column position, so the select list in load fixes what each index means.
        /// </summary>
        DataSet obj_dataset;
        /// <summary>
        /// Logged-in user. Its user_kid scopes the saved where clause and the condition rows to one
        /// user, and its localeid picks tag and label languages.
        /// </summary>
        user obj_user;
        /// <summary>
        /// Map from variable name to value that is handed to the placeholder formatter.
        /// setvariables, addcustomholders and addvariables fill it, and it survives between calls,
        /// so values set for one formatting run are still present for the next.
        /// </summary>
        Hashtable obj_datatable;
        /// <summary>
        /// Localised tag values for this search, loaded once on demand. name and displayname read
        /// the SEARCH_NAME entry from it.
        /// </summary>
        clientglobaltag obj_globaltag;
        /// <summary>
        /// Set by the explicit Dispose path so that owned objects are released only once.
        /// </summary>
        private bool IsDisposed;
        string str_moduleid;
        string str_versionid;
        bool bool_hasaccess;

        public clientsearch()
        {
        }

        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }

        /// <summary>
        /// Write-only. The value is used by the single-template formatting path and by
        /// setvariables. The formattedsql overload that takes its own extra condition puts that
        /// argument into {W1} instead.
        /// </summary>
        public string wheresql
        {
            set { str_extracondition = value; }
        }

        public string externalorderparameter
        {
            set { str_extraorderparameter = value; }
        }

        public string externalorderdirection
        {
            set { str_extraorderdirection = value; }
        }

        public string versionid
        {
            set { str_versionid = value; }
        }

        public string moduleid
        {
            set { str_moduleid = value; }
        }

        #region Meta methods

        /// <summary>
        /// Makes the object act as loaded without running a query. Clone copies only the table
        /// structure of the parent set, and ImportRow then copies the one row into it, so the
        /// parent set is not changed. The parent must use the same column order as the load query,
        /// because every property reads by index. Global tags are not loaded here; name and
        /// displayname fetch them lazily.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// Calls checkaccess on every read, so each access queries the rights table again instead
        /// of using a stored result.
        /// </summary>
        public bool hasaccess
        {
            get
            {
                return checkaccess();
            }
        }

        internal void setaccess(bool bool_access)
        {
            bool_hasaccess = bool_access;
        }

        /// <summary>
        /// Returns false when no search is loaded or when the lookup throws. Otherwise usermodules
        /// decides from portal_sys_searchrights, keyed by search_id and matched on the
        /// user_group_id and user_type columns. Exceptions are logged and not rethrown, so a caller
        /// sees an error the same way as a denial.
        /// </summary>
        public bool checkaccess()
        {
            bool bool_access = false;
            usermodules obj_right = null;
            DataSet obj_parentds = null;
            try
            {
                if (ifexists)
                {
                    obj_right = new usermodules();
                    obj_right.loggedinuser = obj_user;
                    obj_right.db = obj_db;
                    // The condition argument limits the rights lookup to the rows of the loaded
                    // search id; the result comes back through the out flag.
                    obj_right.checkaccess(obj_user.user_kid, "portal_sys_searchrights", "search_id", obj_db.configdb, "user_group_id", "user_type", "portal_sys_searchrights.search_id='" + id + "'", out bool_access);
                    obj_right.Dispose();
                    obj_right = null;
                    if (obj_parentds != null)
                    {
                        obj_parentds.Dispose();
                    }
                    obj_parentds = null;
                }
            }
            catch (Exception _Exc)
            {
                obj_db.logerror(_Exc, "Fendetec.Application.clientsearch.checkaccess", "");
            }
            finally
            {
                // The finally block releases the helper when the call threw before the explicit
                // Dispose above. The helper is set to null after that Dispose, so the normal path
                // does not dispose it twice.
                if (obj_right != null)
                {
                    obj_right.Dispose();
                }
                obj_right = null;
                if (obj_parentds != null)
                {
                    obj_parentds.Dispose();
                }
                obj_parentds = null;
            }
            return bool_access;
        }


        /// <summary>
        /// Fetches the search master row, inner-joined to its include definition and left-joined to
        /// the current user's saved where and order SQL. It returns the GetDataSet code when the
        /// query fails, the tag-load code after a successful query, and -1 if an exception was
        /// logged. A search with no matching include row yields zero rows, so ifexists stays false
        /// even when the return is 0.
        /// </summary>
        public int load(string str_searchid)
        {
            string str_sql = "";
            int int_err = -1;
            try
            {
                // Doubles single quotes, so an id ab'c becomes ab''c inside the quoted literal. A
                // null id becomes an empty string before the replace.
                string str_safesearchid = (str_searchid ?? "").Replace("'", "''");
                // This column order is the contract for the index-based properties: 0 objecttype,
                // 1 objectid, 2 search_id, 3 searchname, 4 searchtype, 5 the user's wheresql, 6
                // include_id, 7 user_condition, 9 order_sql, 11 relationship_id, 13 searchhelp, 14
                // to 25 layout and SQL settings, 26 and 27 creator and date. Columns 8 and 12 are
                // constant empty strings, and searchname repeats at 10. Adding or removing a
                // column shifts every later property.
                str_sql = " select "
                            + " portal_sys_search_master.objecttype,"
		                    + " portal_sys_search_master.objectid,"
		                    + " portal_sys_search_master.search_id,"
                            + " portal_sys_search_master.searchname,"
                            + " portal_sys_search_master.searchtype,"
                            + " portal_usersearch.wheresql,"
                            + " portal_sys_search_master.include_id as include_id, "
                            + " portal_sys_search_master.user_condition as user_condition,"
                            + " '' as search_url,"
                            + " portal_usersearch.order_sql,"
		                    + " portal_sys_search_master.searchname,"
		                    + " portal_sys_search_master.relationship_id as relationship_id,"
		                    + " '' as status,"
                            + " portal_sys_search_master.searchhelp,"
                            + " portal_sys_search_master.view_width,"
                            + " portal_sys_search_master.repeat_unique,"
                            + " portal_sys_include.view_page,"
                            + " portal_sys_search_master.custom_js,"
                            + " portal_sys_search_master.search_sql as 'searchmaster_sql',"
                            + " portal_sys_include.unique_inclfield,"
                            + " portal_sys_search_master.columnholder,"
                            + " portal_sys_search_master.key_field,"
                            + " portal_sys_search_master.enablerownumber,"
                            + " portal_sys_search_master.enableduplicate,"
                            + " portal_sys_search_master.outercolumnholder,"
                            + " portal_sys_search_master.search_localeid,"
                            + " portal_sys_search_master.createdby,"
                            + " portal_sys_search_master.createddate "
                            + " from "
                            + " " + obj_db.configdb + "portal_sys_search_master portal_sys_search_master " + obj_db.nolock + ""
                            + " inner join " + obj_db.defaultdb + "portal_sys_include portal_sys_include " + obj_db.nolock + " on portal_sys_search_master.search_id = '" + str_safesearchid + "' and portal_sys_search_master.objecttype=portal_sys_include.object_type and portal_sys_search_master.include_id=portal_sys_include.include_id "
                            + " left outer join " + obj_db.datadb + "portal_usersearch portal_usersearch " + obj_db.nolock + " on portal_sys_search_master.search_id = '" + str_safesearchid + "' and "
                            + " portal_sys_search_master.search_id=portal_usersearch.search_id and portal_usersearch.userid='" + obj_user.user_kid + "' ";

                // Tags are loaded only after the row arrives, because loadassociated keys them on
                // id, which reads column 2 of that row.
                int_err = obj_db.GetDataSet(str_sql, out obj_dataset);
                if (int_err == 0)
                {
                    int_err = loadassociated();
                }
            }
            catch (Exception _Exc)
            {
                obj_db.logerror(_Exc, "Fendetec.Application.clientsearch.load", "");
            }
            return int_err;
        }

        /// <summary>
        /// Creates and loads the tag object the first time; later calls change nothing and return
        /// 0. The object type passed is the literal 2104, the same literal getparametersds uses for
        /// its version lookup. If load throws, obj_globaltag stays assigned, the exception is
        /// logged and -1 is returned.
        /// </summary>
        private int loadassociated()
        {
            int int_err = 0;
            try
            {
                // The null check makes repeated calls cheap, which lets name and displayname call
                // this whenever they find no tags, for example after datarow.
                if (obj_globaltag == null)
                {
                    obj_globaltag = new clientglobaltag();
                    obj_globaltag.db = obj_db;
                    obj_globaltag.loggedinuser = obj_user;
                    obj_globaltag.objectid = id;
                    obj_globaltag.objecttype = "2104";
                    int_err = obj_globaltag.load();
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.clientsearch.loadassociated", "");
                int_err = -1;
            }
            return int_err;
        }

        /// <summary>
        /// True only when a data set exists and its first table has at least one row. When it is
        /// false the getters below return their defaults: null, an empty string, 0 or 1 depending
        /// on the property.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        #endregion

        #region FendetecObject Members
        /// <summary>
        /// Column 0. Many branches compare it with literal codes such as 25, 1702, 2001 and 9001 to
        /// choose different SQL or variables.
        /// </summary>
        public string objecttype
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                return null;

            }
        }

        /// <summary>
        /// Column 2, the search_id. Most queries below filter on it, which is why they first test
        /// ifexists.
        /// </summary>
        public string id
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                return null;

            }
        }

        /// <summary>
        /// Column 1. Queries compare it with form_parameter.form_version_id, and for type 9001 with
        /// definition_id. It is also passed to helpers that need the owning object.
        /// </summary>
        public string objectid
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                return null;

            }
        }

        /// <summary>
        /// Prefers the SEARCH_NAME tag in the logged-in user's locale, and falls back to the master
        /// searchname in column 3 when the tag is null or empty. Tags are loaded on first use.
        /// </summary>
        public string name
        {
            get
            {
                string str_name = "";
                if (ifexists == true)
                {
                    if (obj_globaltag == null)
                    {
                        loadassociated();
                    }
                    // The user's localeid is turned into text because getvalue takes the locale as
                    // a string key.
                    str_name = obj_globaltag.getvalue(obj_user.localeid.ToString(), "SEARCH_NAME");

                    if (str_name == "" || str_name == null)
                    {
                        str_name = obj_dataset.Tables[0].Rows[0][3].ToString();
                    }
                    return str_name;
                }
                return null;

            }
        }

        /// <summary>
        /// Same lookup as name, but the locale comes from the search's own search_localeid column
        /// rather than from the user. The fallback reads column 10, which holds the same searchname
        /// value as column 3.
        /// </summary>
        public string displayname
        {
            get
            {
                string str_name = "";
                if (ifexists == true)
                {
                    if (obj_globaltag == null)
                    {
                        loadassociated();
                    }
                    str_name = obj_globaltag.getvalue(searchlocaleid, "SEARCH_NAME");

                    if (str_name == "" || str_name == null)
                    {
                        str_name = obj_dataset.Tables[0].Rows[0][10].ToString();
                    }
                    return str_name;
                }
                return null;

            }
        }

        /// <summary>
        /// Column 13, the searchhelp text of the master row.
        /// </summary>
        public string description
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][13].ToString();
                }
                return null;

            }
        }

        #endregion

        #region Parameter

        /// <summary>
        /// Column 4, the searchtype value of the master row.
        /// </summary>
        public string search_type
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                }
                return null;

            }
        }

        /// <summary>
        /// Column 5, the current user's saved where clause from portal_usersearch. The left join
        /// makes it DBNull when the user has none, and ToString turns that into an empty string. It
        /// reflects the state at load time, so a later setusersearch or clearcondition is seen only
        /// after load runs again.
        /// </summary>
        public string userwheresql
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][5].ToString();
                }
                return null;

            }
        }

        /// <summary>
        /// Column 9, the user's saved order SQL. Like userwheresql it is empty when the user has no
        /// saved row.
        /// </summary>
        public string ordersql
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][9].ToString();
                }
                return null;

            }
        }

        /// <summary>
        /// Column 26. Column 27 below holds the creation date as text formatted by the current
        /// culture's DataRow conversion.
        /// </summary>
        public string createdby
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][26].ToString();
                }
                return null;

            }
        }

        public string created_date
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][27].ToString();
                }
                return null;

            }
        }

        /// <summary>
        /// Column 6 parsed with Convert.ToInt32. A DBNull column becomes an empty string, which
        /// Convert.ToInt32 rejects with a FormatException. Returns 1 when nothing is loaded.
        /// </summary>
        public int includeid
        {
            get
            {
                if (ifexists == true)
                {
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][6].ToString());
                }
                else
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// Column 7, parsed the same way as includeid and defaulting to 1 when nothing is loaded.
        /// </summary>
        public int usercondition
        {
            get
            {
                if (ifexists == true)
                {
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][7].ToString());
                }
                else
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// Column 8 is the constant empty string in the load query, so a loaded search returns an
        /// empty string here.
        /// </summary>
        public string searchurl
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][8].ToString();
                }
                return null;

            }
        }

        public string relationshipid
        {
            get
            {
                if (ifexists == true)
                {
                    // Column 11. When it is non-empty, the parameter queries ask a relation object
                    // for child form versions to include.
                    return obj_dataset.Tables[0].Rows[0][11].ToString();
                }
                return null;

            }
        }

        /// <summary>
        /// TryParse leaves 0 when the column is empty or not numeric, so a missing width reads as
        /// 0.
        /// </summary>
        public int viewwidth
        {
            get
            {
                int int_value = 0;
                if (ifexists == true)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][14].ToString(), out int_value);
                }
                return int_value;
            }
        }

        /// <summary>
        /// Column 15. formusersearchsql turns on repeatunique only when this is exactly 1; empty or
        /// non-numeric values read as 0.
        /// </summary>
        public int repeat_unique
        {
            get
            {
                int int_value = 0;
                if (ifexists == true)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][15].ToString(), out int_value);
                }
                return int_value;
            }
        }

        public string viewpage
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][16].ToString();
                }
                return null;

            }
        }

        /// <summary>
        /// Column 17. Unlike the other string getters, this returns an empty string, not null, when
        /// nothing is loaded.
        /// </summary>
        public string customjspath
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][17].ToString();
                }
                return "";

            }
        }

        /// <summary>
        /// Column 18, the search SQL template. It holds the markers {W1}, {S1}, {S0}, {W0} and
        /// {O0}, and sometimes {S2}, which the formatting and data methods replace.
        /// </summary>
        public string mastersearchsql
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][18].ToString();
                }
                return null;

            }
        }

        /// <summary>
        /// Column 19, the unique include field from portal_sys_include.
        /// </summary>
        public string uniquefield
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][19].ToString();
                }
                return null;

            }
        }

        /// <summary>
        /// Column 20, the column list that replaces {S1} when data is fetched without a column
        /// override.
        /// </summary>
        public string columnplaceholder
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][20].ToString();
                }
                return null;

            }
        }

        /// <summary>
        /// Column 21. It is the tiebreaker in the ROW_NUMBER ordering, the argument of the distinct
        /// count, and the column getinnerorder refuses to repeat.
        /// </summary>
        public string keyfield
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][21].ToString();
                }
                return null;

            }
        }

        /// <summary>
        /// Only the value 1 enables numbering; empty, 0 or any other number leaves it false. When
        /// it is true, paging and counting happen in SQL through ROW_NUMBER and count(distinct).
        /// </summary>
        public bool enablerownumber
        {
            get
            {
                bool bool_enable = false;
                if (ifexists == true)
                {
                    int int_enable = 0;
                    int.TryParse(obj_dataset.Tables[0].Rows[0][22].ToString(), out int_enable);
                    if (int_enable == 1)
                    {
                        bool_enable = true;
                    }
                }
                return bool_enable;
            }
        }

        /// <summary>
        /// Column 23 read the same way as enablerownumber: only the value 1 gives true.
        /// </summary>
        public bool enableduplicate
        {
            get
            {
                bool bool_enable = false;
                if (ifexists == true)
                {
                    int int_enable = 0;
                    int.TryParse(obj_dataset.Tables[0].Rows[0][23].ToString(), out int_enable);
                    if (int_enable == 1)
                    {
                        bool_enable = true;
                    }
                }
                return bool_enable;
            }
        }

        /// <summary>
        /// Column 24. getouterplaceholder puts distinct in front of it to form {S0}.
        /// </summary>
        public string outercolumnplaceholder
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][24].ToString();
                }
                return null;

            }
        }

        /// <summary>
        /// Column 25, the locale used by displayname for its tag lookup.
        /// </summary>
        public string searchlocaleid
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][25].ToString();
                }
                return null;

            }
        }

        /// <summary>
        /// Runs a database query on every read; there is no caching.
        /// </summary>
        public string groupbyparam
        {
            get
            {
                return getgroupbyparameter();
            }
        }

        #endregion

        #region Execution

        /// <summary>
        /// Delegates to viewlinks with this search's object id, object type and include id. The
        /// result code comes straight from viewlinks.getitems, and the helper is disposed before
        /// returning.
        /// </summary>
        public int getviewlinks(out DataSet obj_viewlinks)
        {
            obj_viewlinks = null;
            int int_err = -1;
            viewlinks obj_links = new viewlinks();
            obj_links.db = obj_db;
            obj_links.loggedinuser = obj_user;
            obj_links.objectid = objectid;
            obj_links.objecttype = objecttype;
            int_err = obj_links.getitems(includeid, out obj_viewlinks);
            obj_links.Dispose();
            return int_err;
        }

        /// <summary>
        /// Produces the executable template in three steps. First it refreshes the variable table
        /// with the object variables and then the custom holders chosen by int_from. Next it
        /// replaces {W1} with the combined condition. Finally it lets the placeholder object
        /// resolve the variables. The {S}, {W0} and {O0} holders are left for getdata or getcount.
        /// Returns 0 whenever it completes.
        /// </summary>
        private int getformattedsql(string str_searchsql, int int_from, out string str_sql)
        {
            string str_viewcondition = "";
            // setvariables runs before addcustomholders, so a custom holder with the same key as
            // an object variable replaces it.
            setvariables(str_searchsql);
            addcustomholders(int_from);

            placeholder obj_form = new placeholder();
            obj_form.variabletable = obj_datatable;
            obj_form.loggedinuser = obj_user;
            obj_form.db = obj_db;
            // Only for objecttype 2001 does the formatter also receive the include id.
            if (objecttype == "2001")
            {
                obj_form.dmsviewincludeid = includeid;
            }
            string str_tmpsql = str_searchsql;

            // Example: saved clause a=1 with extra condition b=2 gives a=1 and (b=2). An empty
            // saved clause with b=2 gives (b=2), and both empty gives (1=1), so {W1} never leaves
            // an empty where.
            str_viewcondition = userwheresql;

            if (str_extracondition != "")
            {
                if (str_viewcondition != "")
                {
                    str_viewcondition = str_viewcondition + " and ";
                }
                str_viewcondition = str_viewcondition + "(" + str_extracondition + ")";
            }
            if (str_viewcondition == "")
            {
                str_viewcondition = "(1=1)";
            }

            // Every {W1} occurrence gets the same condition text, so a template that uses it in
            // several inner selects filters each of them.
            str_tmpsql = str_tmpsql.Replace("{W1}", str_viewcondition);
            obj_form.formatsql(str_tmpsql, out str_sql);

            obj_form.Dispose();
            obj_form = null;

            // In debug mode the resolved SQL is written to the log before returning.
            if (glbfunctions.debugmode() == 1)
            {
                errorlogger.logmessage(str_sql);
            }

            return 0;

        }

        /// <summary>
        /// int_from selects which value each custom holder contributes: 1 takes the count column
        /// and any other value the data column. Callers pass 1 for counting and 2 for fetching
        /// data.
        /// </summary>
        public int formattedsql(int int_from, out string str_sql)
        {
            return getformattedsql(mastersearchsql, int_from, out str_sql);
        }

        #endregion

        #region Parameters

        /// <summary>
        /// Returns 8003 before querying when nothing is loaded. It reads only condition rows whose
        /// condition_text is variable, so rows written by add_searchcondition, which use custom, do
        /// not appear here.
        /// </summary>
        public int loadinputparam(out DataSet obj_dataset)
        {
            string str_sql = "";
            obj_dataset = null;
            int int_err = -1;
            try
            {
                if (ifexists == false)
                {
                    return 8003;
                }
                str_sql = "select parameter_id,condition_type,condition_text,condition_extend,cond_exttype from " + obj_db.configdb + "portal_sys_search_condition " + obj_db.nolock + " where  search_id='" + id + "' and condition_text='variable' order by condition_text";
                int_err = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception _Exc)
            {
                obj_db.logerror(_Exc, "Fendetec.Application.clientsearch.loadinputparam", "");
            }
            return int_err;
        }

        /// <summary>
        /// Returns parameter_id from the group-by table for this search, or an empty string when
        /// there is none or the query throws. Errors go to errorlogger rather than through obj_db.
        /// </summary>
        private string getgroupbyparameter()
        {
            string str_param = "";
            string str_sql = "";
            try
            {
                // When nothing is loaded, id is null and the Replace call throws; the catch then
                // leaves the empty string as the result.
                str_sql = "select parameter_id  from " + obj_db.configdb + "portal_sys_search_groupby " + obj_db.nolock + " where search_id = '" + id.Replace("'", "''") + "'";

                obj_db.GetSingleValue(str_sql, 0, out  str_param);
            }
            catch (Exception _Exc)
            {
                errorlogger.logerror(_Exc);
            }

            return str_param;
        }

        /// <summary>
        /// Lists the view parameters of this search in two halves joined by union all. The first
        /// half holds system parameters whose object_type matches this search; the second holds
        /// non-repeating form parameters, given a constant type 0 and the module form. Both halves
        /// must keep the same seven columns in the same order for the union, and the combined rows
        /// are ordered by orderid.
        /// </summary>
        public int loadoutputparam(out DataSet obj_dataset)
        {
            string str_sql = "";
            obj_dataset = null;
            int int_err = -1;
            try
            {
                if (ifexists == false)
                {
                    return 8003;
                }

                str_sql = " select distinct portal_sys_search_viewparam.parameter_id,"
             + "portal_sys_search_master.searchname,"
             + "param_type,param_module,portal_sys_search_viewparam.orderid,"
             + "    '' as col_width,portal_sys_parameters.element_id from "
             + obj_db.configdb + "portal_sys_search_viewparam    portal_sys_search_viewparam  " + obj_db.nolock
             + " inner join " + obj_db.configdb + "portal_sys_search_master  portal_sys_search_master  " + obj_db.nolock
             + "    on portal_sys_search_viewparam.search_id='" + id + "' and portal_sys_search_master.search_id = portal_sys_search_viewparam.search_id "
             + "    inner join " + obj_db.defaultdb + "portal_sys_parameters  portal_sys_parameters  " + obj_db.nolock
             + " on      portal_sys_search_viewparam.parameter_id=portal_sys_parameters.parameter_id and portal_sys_parameters.object_type='" + objecttype + "' "
             + "   union all "
             + "    select distinct form_parameter.parameter_id,form_parameter.display_name,0,N'form',portal_sys_search_viewparam.orderid,'' as col_width,form_parameter.element_id from "
             + "    " + obj_db.configdb + "portal_sys_search_master  portal_sys_search_master  " + obj_db.nolock
             + " inner join " + obj_db.configdb + "portal_sys_search_viewparam     portal_sys_search_viewparam  " + obj_db.nolock
             + " on portal_sys_search_master.search_id = '" + id + "' and portal_sys_search_master.search_id = portal_sys_search_viewparam.search_id "
             + "    inner join  " + obj_db.configdb + "form_parameter  form_parameter " + obj_db.nolock
             + " on form_parameter.isrepeat=0 and portal_sys_search_viewparam.parameter_id=form_parameter.parameter_id order by orderid ";

                int_err = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception _Exc)
            {
                obj_db.logerror(_Exc, "Fendetec.Application.clientsearch.loadoutputparam", "");
            }
            return int_err;
        }

        /// <summary>
        /// A narrower variant of getparameters with fewer display columns. str_tmp widens the
        /// form-parameter half beyond the search's own object id to more form versions. It adds
        /// child objects found through the relationship and, for types 2001 and 9001, subqueries
        /// over their linked tables. Example: if getchildobjects returns 12,15, the join condition
        /// gains or form_parameter.form_version_id in (12,15).
        /// </summary>
        public int getoutparameters(out DataSet obj_parameters)
        {
            string str_sql = "";
            string str_tmp = "";
            if (relationshipid != null && relationshipid != "")
            {
                relation obj_relation = new relation();
                obj_relation.db = obj_db;
                obj_relation.loggedinuser = obj_user;
                obj_relation.load(relationshipid);
                obj_relation.getchildobjects(objectid, objecttype, out str_tmp);
                obj_relation.Dispose();
                if (str_tmp != "")
                {
                    str_tmp = " or form_parameter.form_version_id in (" + str_tmp + ") ";
                }
            }

            // This is appended after any relationship clause, so both widenings can apply together
            // inside the same parenthesised condition.
            if (objecttype == "2001")
                str_tmp = str_tmp + " or form_parameter.form_version_id in (select item_id from " + obj_db.configdb + "kb_rep_contenttype kb_rep_contenttype inner join " + obj_db.configdb + "kb_contenttype_items  kb_contenttype_items  on kb_rep_contenttype.object_id='" + objectid + "' and kb_rep_contenttype.object_typeid='2001' and kb_rep_contenttype.content_typeid= kb_contenttype_items.content_typeid)";
            else if (objecttype == "9001")
                str_tmp = str_tmp + " or form_parameter.form_version_id in (select form_version_id from " + obj_db.configdb + "wf_definition_form wf_definition_form inner join " + obj_db.configdb + "wf_definition_process  wf_definition_process  on wf_definition_process.definition_id='" + objectid + "' and wf_definition_process.process_id=wf_definition_form.process_id)";

            // The system half inlines objecttype without quotes, as a bare number. The form half
            // is limited to non-repeating parameters, and the result is ordered by view order and
            // then parameter id.
            str_sql = "select distinct portal_sys_parameters.parameter_id,portal_sys_parameters.display_name,isdisplay " + obj_db.dbalias + " display_type,"
                   + " portal_sys_parameters.param_type,portal_sys_search_viewparam.orderid,"
                   + " portal_sys_search_viewparam.isdefault,portal_sys_search_viewparam.col_width,"
                   + " portal_sys_parameters.query_name,portal_sys_parameters.element_id,1 as 'display_type' "
                   + " from " + obj_db.configdb + "portal_sys_search_viewparam " + obj_db.dbalias + " portal_sys_search_viewparam " + obj_db.nolock + " ,"
                   + " " + obj_db.configdb + "portal_sys_search_master " + obj_db.dbalias + " portal_sys_search_master " + obj_db.nolock + " ,"
                   + " " + obj_db.defaultdb + "portal_sys_parameters " + obj_db.dbalias + " portal_sys_parameters " + obj_db.nolock + " where "
                   + " portal_sys_search_master.search_id='" + id + "' and portal_sys_search_master.search_id=portal_sys_search_viewparam.search_id and "
                   + " portal_sys_parameters.object_type=" + objecttype + "" + " and portal_sys_search_viewparam.parameter_id=portal_sys_parameters.parameter_id "
                   + "  union all"
                   + "        select distinct form_parameter.parameter_id,form_parameter.display_name,form_parameter.parameter_datatype " + obj_db.dbalias + " display_type,0 " + obj_db.dbalias + " param_type,"
                   + "           portal_sys_search_viewparam.orderid,portal_sys_search_viewparam.isdefault,portal_sys_search_viewparam.col_width,N'' " + obj_db.dbalias + " query_name,form_parameter.element_id,"
                   + "		form_parameter.display_type as 'display_type'"
                   + "           from " + obj_db.configdb + "portal_sys_search_viewparam " + obj_db.dbalias + " portal_sys_search_viewparam " + obj_db.nolock
                   + "            inner join " + obj_db.configdb + "portal_sys_search_master " + obj_db.dbalias + " portal_sys_search_master " + obj_db.nolock
                   + "            on "
                   + "           portal_sys_search_master.search_id='" + id + "' and portal_sys_search_master.search_id=portal_sys_search_viewparam.search_id "
                   + "          inner join " + obj_db.configdb + "form_parameter " + obj_db.dbalias + " form_parameter " + obj_db.nolock + " on "
                   + "             (form_parameter.form_version_id='" + objectid + "' " + str_tmp + ") and portal_sys_search_viewparam.parameter_id=form_parameter.parameter_id "
                   + "            and form_parameter.isrepeat=0 "
                   + " order by orderid,portal_sys_parameters.parameter_id ";

            return obj_db.GetDataSet(str_sql, out obj_parameters);
        }

        /// <summary>
        /// Returns the column definitions used to render results. For objecttype 25 only the
        /// search's own view parameters are read, and every column not stored there is a constant.
        /// For other types it unions system parameters with form parameters from the object and its
        /// related form versions.
        /// </summary>
        public int getparameters(out DataSet obj_parameters)
        {
            string str_sql;
            string str_tmp = "";

            if (objecttype == "25")
            {

                // In this branch parameter_id also serves as element_id, and labels, data types,
                // option lists and lengths are empty or zero constants.
                str_sql = "select distinct portal_sys_search_viewparam.parameter_id,'' as display_value,'' as param_datatype,0 as 'display_type',portal_sys_search_viewparam.orderid,portal_sys_search_viewparam.isdefault as 'isdefault',"
                     + "portal_sys_search_viewparam.col_width,'',portal_sys_search_viewparam.parameter_id as 'element_id','' as 'display_type',"
                     + "portal_sys_search_viewparam.iscombo,'' as viewid,'' as paramvalue,'' as paramtext,portal_sys_search_viewparam.showparam,"
                     + "portal_sys_search_viewparam.iscombo,portal_sys_search_viewparam.renderfunc, 0 as 'precision',"
                     + "'' as 'local_optionxml',"
                     + "'' as 'autosuggest_url',"
                     + "0 as 'maxlength'"
                     + " from " + obj_db.configdb + "portal_sys_search_viewparam portal_sys_search_viewparam " + obj_db.nolock + " where search_id ='" + id + "' order by orderid";
            }
            else
            {
                // Same widening as getoutparameters, built again here because that method does not
                // share its clause.
                if (relationshipid != null && relationshipid != "")
                {
                    relation obj_relation = new relation();
                    obj_relation.db = obj_db;
                    obj_relation.loggedinuser = obj_user;
                    obj_relation.load(relationshipid);
                    obj_relation.getchildobjects(objectid, objecttype, out str_tmp);
                    obj_relation.Dispose();
                    if (str_tmp != "")
                    {
                        str_tmp = " or form_parameter.form_version_id in (" + str_tmp + ") ";
                    }
                }

                if (objecttype == "2001")
                    str_tmp = str_tmp + " or form_parameter.form_version_id in (select item_id from " + obj_db.configdb + "kb_rep_contenttype kb_rep_contenttype " + obj_db.nolock + " inner join " + obj_db.configdb + "kb_contenttype_items  kb_contenttype_items " + obj_db.nolock + "  on kb_rep_contenttype.object_id='" + objectid + "' and kb_rep_contenttype.object_typeid='2001' and kb_rep_contenttype.content_typeid= kb_contenttype_items.content_typeid)";
                else if (objecttype == "9001")
                    str_tmp = str_tmp + " or form_parameter.form_version_id in (select form_version_id from " + obj_db.configdb + "wf_definition_form wf_definition_form inner join " + obj_db.configdb + "wf_definition_process  wf_definition_process  on wf_definition_process.definition_id='" + objectid + "' and wf_definition_process.process_id=wf_definition_form.process_id)";

                // The form half looks up a localized label. coalesce picks the portal_tags column
                // named lang_ followed by the user's locale id, and falls back to
                // form_parameter.display_name when the left join finds no tag or the tag is null.
                // For example, a locale id of 2 reads lang_2.
                str_sql = "select distinct portal_sys_parameters.parameter_id,portal_sys_parameters.display_name,portal_sys_parameters.parameter_datatype " + obj_db.dbalias + " parameter_datatype," +
                 "portal_sys_parameters.param_type,portal_sys_search_viewparam.orderid,portal_sys_search_viewparam.isdefault," +
                 "portal_sys_search_viewparam.col_width,portal_sys_parameters.query_name,portal_sys_parameters.element_id," +
                 "portal_sys_parameters.isdisplay as 'display_type',portal_sys_search_viewparam.iscombo,'' as viewid,'' as paramvalue,'' as paramtext,portal_sys_search_viewparam.showparam,portal_sys_search_viewparam.iscombo,portal_sys_search_viewparam.renderfunc," +
                 " 0 as 'precision',"
                 + "'' as 'local_optionxml',"
                 + "'' as 'autosuggest_url',portal_sys_search_viewparam.param_readonly,portal_sys_search_viewparam.param_onchange,0 as 'maxlength' "
                 + " from "
                    + obj_db.configdb + "portal_sys_search_viewparam " + obj_db.dbalias + " portal_sys_search_viewparam " + obj_db.nolock + " ,"
                    + obj_db.configdb + "portal_sys_search_master " + obj_db.dbalias + " portal_sys_search_master " + obj_db.nolock + " ,"
                    + obj_db.defaultdb + "portal_sys_parameters " + obj_db.dbalias + " portal_sys_parameters " + obj_db.nolock + " where "
                    + " portal_sys_search_master.search_id='" + id + "' and portal_sys_search_master.search_id=portal_sys_search_viewparam.search_id and "
                    + " portal_sys_parameters.object_type=" + objecttype + " and portal_sys_search_viewparam.parameter_id=portal_sys_parameters.parameter_id "
                    + "  union all"
                    + "        select distinct form_parameter.parameter_id,coalesce(portal_tags.lang_" + obj_user.localeid + ",form_parameter.display_name) as 'display_name',form_parameter.parameter_datatype " + obj_db.dbalias + " parameter_datatype,0 " + obj_db.dbalias + " param_type,"
                    + "           portal_sys_search_viewparam.orderid,portal_sys_search_viewparam.isdefault,portal_sys_search_viewparam.col_width,N'' " + obj_db.dbalias + " query_name,form_parameter.element_id,"
                    + "		form_parameter.display_type as 'display_type',portal_sys_search_viewparam.iscombo,"
                    + "         form_parameter.dataset_id as viewid,form_parameter.parameter_value as paramvalue,form_parameter.parameter_text as paramtext,portal_sys_search_viewparam.showparam,portal_sys_search_viewparam.iscombo,portal_sys_search_viewparam.renderfunc,"
                    + "         0 as 'precision',"
                    + "         '' as 'local_optionxml',"
                    + "'' as 'autosuggest_url',portal_sys_search_viewparam.param_readonly,portal_sys_search_viewparam.param_onchange,form_parameter.maxlength as 'maxlength' "
                    + " from "
                    + obj_db.configdb + "portal_sys_search_viewparam " + obj_db.dbalias + " portal_sys_search_viewparam " + obj_db.nolock
                    + "            inner join "
                    + obj_db.configdb + "portal_sys_search_master " + obj_db.dbalias + " portal_sys_search_master " + obj_db.nolock
                    + "            on "
                    + "           portal_sys_search_master.search_id='" + id + "' and portal_sys_search_master.search_id=portal_sys_search_viewparam.search_id "
                    + "          inner join " + obj_db.configdb + "form_parameter " + obj_db.dbalias + " form_parameter " + obj_db.nolock + " on "
                    + "             (form_parameter.form_version_id='" + objectid + "' " + str_tmp + ") and portal_sys_search_viewparam.parameter_id=form_parameter.parameter_id "
                    + "            and form_parameter.isrepeat=0 "

                    + "   inner join " + obj_db.configdb + "form_version " + obj_db.dbalias + " form_version " + obj_db.nolock + " on  form_parameter.form_version_id=form_version.version_id"
                    + " left outer join "
                    + obj_db.configdb + "portal_tags " + obj_db.dbalias + " portal_tags " + obj_db.nolock
                    + " on portal_tags.object_id=form_version.form_id and portal_tags.tag_name=form_parameter.element_id "

                    + " order by orderid,portal_sys_parameters.parameter_id ";
            }
            return obj_db.GetDataSet(str_sql, out obj_parameters);

        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Builds the outer select list for {S0}. An empty or missing outer holder gives distinct
        /// *, and a holder a,b gives distinct a,b, so the outer query removes duplicate rows.
        /// </summary>
        private string getouterplaceholder()
        {
            string str_value = "";
            str_value = outercolumnplaceholder;
            if (str_value == null || str_value == "")
            {
                str_value = "distinct *";
            }
            else
            {
                str_value = "distinct " + str_value;
            }
            return str_value;
        }

        /// <summary>
        /// Resolves a parameter id to its SQL column through the objects helper and returns that
        /// helper's code. str_columnname starts empty, so a lookup that sets nothing yields an
        /// empty name.
        /// </summary>
        private int getcolumnname(string str_parameterid, out string str_columnname)
        {
            int int_err = -1;
            str_columnname = "";
            objects obj_objects = new objects();
            obj_objects.db = obj_db;
            obj_objects.loggedinuser = obj_user;
            int_err = obj_objects.getcolumnname(str_parameterid, out str_columnname);
            obj_objects.Dispose();
            return int_err;
        }

        /// <summary>
        /// Builds the ORDER BY used inside ROW_NUMBER. It is empty when no external sort is set,
        /// when the sort is fmaster.masterid, or when the resolved column equals keyfield. getdata
        /// adds keyfield to the window order itself, so repeating it would add nothing. Example: a
        /// parameter mapped to title with direction desc gives title desc.
        /// </summary>
        private string getinnerorder()
        {
            string str_order = "";
            string str_parameterid = "";
            string str_direction = "";
            if (str_extraorderdirection == "desc")
            {
                str_direction = "desc";
            }
            else
            {
                str_direction = "asc";
            }
            if (str_extraorderparameter != "" && str_extraorderparameter != "fmaster.masterid")
            {
                str_parameterid = "";
                getcolumnname(str_extraorderparameter, out str_parameterid);
                // The parameter is first mapped to its real column because the inner window works
                // on table columns, not on the parameter name used by the outer sort.
                if (str_parameterid != keyfield)
                {
                    str_order = str_parameterid + " " + str_direction;
                }
            }
            return str_order;
        }

        /// <summary>
        /// Builds the outer ORDER BY term from the raw parameter name, bracket-quoted with any ]
        /// doubled. For example, due]date with direction desc becomes [due]]date] desc. Returns an
        /// empty string when no parameter is set.
        /// </summary>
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
                str_order = "[" + (str_extraorderparameter ?? "").Replace("]", "]]") + "] " + str_direction;
            }
            return str_order;
        }

        /// <summary>
        /// Replaces every occurrence of the holder when IndexOf finds it past the first character.
        /// Otherwise, when bool_appendifnot is true, it adds the value to the end of the SQL. This
        /// lets templates without {W0} or {O0} still receive the paging filter and the order by at
        /// the tail.
        /// </summary>
        private void appendouterplaceholder(ref string str_totalsql, string str_holdername, string str_value, bool bool_appendifnot)
        {
            if (str_totalsql.IndexOf(str_holdername) > 0)
            {
                str_totalsql = str_totalsql.Replace(str_holdername, str_value);
            }
            else
            {
                if (bool_appendifnot == true)
                {
                    str_totalsql = str_totalsql + str_value;
                }
            }
        }

        /// <summary>
        /// Turns a formatted template into the page query and runs it. With row numbering on, {S1}
        /// gets the column list plus a ROW_NUMBER column unless all rows are wanted, {S0} the outer
        /// distinct list, and {W0} the row-range filter. With numbering off, only the column and
        /// outer lists are filled and {W0} is cleared. Returns the GetDataSet code, or -1 when the
        /// SQL ends up empty or an exception is logged.
        /// </summary>
        private int getdata(string str_sql, bool bool_showall, int int_start, int int_limit, out DataSet obj_viewdata)
        {
            int int_err = -1;
            obj_viewdata = null;
            string str_tmpsql = str_sql;
            string str_keyparameterid = keyfield;
            //create paging sql
            string str_direction = "";
            string str_order = "";

            try
            {
                // Both sort helpers run only for a non-blank sort parameter. Otherwise str_order
                // stays empty and the window orders by keyfield alone.
                if (str_extraorderparameter.Trim() != "")
                {
                    str_direction = getexternalorder();
                    str_order = getinnerorder();
                }

                string str_columnplaceholder;
                if (enablerownumber == true)
                {
                    str_columnplaceholder = columnplaceholder;
                    if (bool_showall == false)
                    {
                        if (str_order != "")
                        {
                            // Example: order title desc and keyfield doc_id give ,ROW_NUMBER()
                            // OVER(ORDER BY title desc,doc_id) AS 'fendetec_rownum'. The key as
                            // second term breaks ties between equal titles.
                            str_columnplaceholder = str_columnplaceholder + ",ROW_NUMBER() OVER(ORDER BY " + str_order + "," + str_keyparameterid + ") AS 'fendetec_rownum'";
                        }
                        else
                        {
                            str_columnplaceholder = str_columnplaceholder + ",ROW_NUMBER() OVER(ORDER BY " + str_keyparameterid + ") AS 'fendetec_rownum'";
                        }
                    }
                    // Every {S1} occurrence receives the row-number column, and {S0} is filled
                    // even when the template has no outer select.
                    str_tmpsql = str_tmpsql.Replace("{S1}", str_columnplaceholder);
                    str_tmpsql = str_tmpsql.Replace("{S0}", getouterplaceholder());

                    if (bool_showall == false)
                    {
                        // int_start is zero-based and int_limit is an inclusive end, so start 20
                        // and limit 40 give fendetec_rownum between 21 and 40, twenty rows. The
                        // filter uses the row-number alias, so the template has to wrap the {S1}
                        // select in an outer query for the alias to be visible.
                        appendouterplaceholder(ref str_tmpsql, "{W0}", " where (fendetec_rownum between " + (int_start + 1) + " and " + int_limit + ")", true);
                    }
                    else
                    {
                        // When all rows are shown the row-number column was not added, so the
                        // range filter is removed as well.
                        str_tmpsql = str_tmpsql.Replace("{W0}", "");
                    }
                }
                else
                {
                    // Without numbering no row-number column or range filter is added, so this
                    // query returns every matching row and the caller receives the paging bounds
                    // separately.
                    str_tmpsql = str_tmpsql.Replace("{S1}", columnplaceholder);
                    str_tmpsql = str_tmpsql.Replace("{S0}", getouterplaceholder());
                    str_tmpsql = str_tmpsql.Replace("{W0}", "");
                }

                string str_orderszholder;
                str_orderszholder = "";
                if (str_extraorderparameter.Trim() != "")
                {
                    // The outer query sorts by the bracketed parameter name, so that name must be
                    // a column visible in the outer select. A template without {O0} gets the order
                    // by appended at the end.
                    str_orderszholder = " order by " + getexternalorder();
                }
                appendouterplaceholder(ref str_tmpsql, "{O0}", str_orderszholder, true);

                if (glbfunctions.debugmode() == 1)
                {
                    errorlogger.logmessage(str_tmpsql);
                }
                // An empty template after substitution is not run, and the method returns -1.
                if (str_tmpsql != "" && str_tmpsql != null)
                {
                    int_err = obj_db.GetDataSet(str_tmpsql, out obj_viewdata);
                }

            }
            catch (Exception _Exc)
            {
                obj_db.logerror(_Exc, "Fendetec.Application.clientview.getdata", str_tmpsql);
                int_err = -1;
            }
            return int_err;
        }

        #endregion

        #region Execution

        /// <summary>
        /// Runs the search for one page. Type 25 goes to extviewsql, which receives the external
        /// order and the extra condition and also fills str_count and str_msg. Other types build
        /// data SQL with int_from 2 and call getdata, which leaves str_count at 0 and str_msg
        /// empty. Returns -1 when nothing is loaded.
        /// </summary>
        public int getsearchdataset(bool bool_showall, int int_start, int int_endrecord, out string str_count, out DataSet obj_viewdata, out string str_msg)
        {
            string str_sql = "";
            str_count = "0";
            obj_viewdata = null;
            str_msg = "";
            bool bool_tempdestroyed = false;
            int int_err = -1;
            if (ifexists)
            {
                if (objecttype == "25")
                {

                    // extviewsql is loaded with objectid, so for type 25 the object id names the
                    // external view whose data is read.
                    extviewsql obj_ext = new extviewsql();
                    obj_ext.db = obj_db;
                    obj_ext.loggedinuser = obj_user;
                    obj_ext.externalordersql = getexternalorder();
                    obj_ext.load(objectid);
                    int_err = obj_ext.getdata(bool_showall, int_start, int_endrecord, out str_count, out obj_viewdata, out str_msg, str_extracondition, out bool_tempdestroyed);
                    obj_ext.Dispose();
                }
                else
                {
                    // int_from 2 makes custom holders take their data values rather than their
                    // count values.
                    formattedsql(2, out str_sql);
                    int_err = getdata(str_sql, bool_showall, int_start, int_endrecord, out obj_viewdata);
                }

            }
            return int_err;
        }

        /// <summary>
        /// Creates a new pageconfig on every read, loaded for this object id and type. The caller
        /// owns the instance and disposes it, as exportdata and exportheader do. Returns null when
        /// nothing is loaded.
        /// </summary>
        public pageconfig getpageconfig
        {
            get
            {
                if (ifexists)
                {
                    pageconfig obj_config = new pageconfig();
                    obj_config.db = obj_db;
                    obj_config.loggedinuser = obj_user;
                    obj_config.loadbyobjecttype(objectid, objecttype);
                    return obj_config;
                }
                return null;
            }
        }

        /// <summary>
        /// Counts result rows for a formatted template. With numbering on, {S1} and {S2} become
        /// count(distinct key) as dcount and the outer {S0} becomes sum(dcount), so the database
        /// returns one number; without a keyfield, * is the argument. With numbering off, the full
        /// result is fetched and its rows counted in memory. int_count stays 0 on any failure.
        /// </summary>
        private int getcount(string str_sql, out int int_count)
        {
            int int_err = -1;
            string str_columnplaceholder = "";
            string str_tmpsql = str_sql;
            string str_value = "";
            DataSet obj_ds = null;
            int_count = 0;
            try
            {
                if (enablerownumber == true)
                {
                    str_columnplaceholder = keyfield;
                    if (str_columnplaceholder == null || str_columnplaceholder == "")
                    {
                        str_columnplaceholder = "*";
                    }
                    // Example: keyfield doc_id makes {S1} count(distinct(doc_id)) as 'dcount'. The
                    // outer sum(dcount) adds the counts of however many inner selects carry the
                    // holders, so inner counts 30 and 12 give 42.
                    str_tmpsql = str_tmpsql.Replace("{S1}", "count(distinct(" + str_columnplaceholder + ")) as 'dcount'");
                    str_tmpsql = str_tmpsql.Replace("{S2}", "count(distinct(" + str_columnplaceholder + ")) as 'dcount'");
                    str_tmpsql = str_tmpsql.Replace("{S0}", "sum(dcount)");
                    // Order and paging holders are cleared because a count needs neither a sort
                    // nor a row range.
                    str_tmpsql = str_tmpsql.Replace("{O0}", "");
                    str_tmpsql = str_tmpsql.Replace("{W0}", "");
                    if (glbfunctions.debugmode() == 1)
                    {
                        errorlogger.logmessage(str_tmpsql);
                    }
                    if (str_tmpsql != "" && str_tmpsql != null)
                    {
                        int_err = obj_db.GetSingleValue(str_tmpsql, 0, out str_value);
                        // An empty or non-numeric single value, such as when the query returns
                        // nothing, leaves the count at 0.
                        if (int.TryParse(str_value, out int_count) == false)
                        {
                            int_count = 0;
                        }
                    }
                }
                else
                {
                    // These are the same substitutions getdata makes without paging, so the
                    // counted rows are exactly the rows the data query returns.
                    str_tmpsql = str_tmpsql.Replace("{S1}", columnplaceholder);
                    str_tmpsql = str_tmpsql.Replace("{S0}", getouterplaceholder());
                    str_tmpsql = str_tmpsql.Replace("{O0}", "");
                    str_tmpsql = str_tmpsql.Replace("{W0}", "");

                    int_count = 0;
                    if (str_tmpsql != "" && str_tmpsql != null)
                    {
                        int_err = obj_db.GetDataSet(str_tmpsql, out obj_ds);

                        if (obj_ds != null)
                        {
                            // Only the first table is counted. The set is disposed right away
                            // because only its size is needed.
                            int_count = obj_ds.Tables[0].Rows.Count;
                            obj_ds.Dispose();
                        }
                        obj_ds = null;
                    }
                }
            }
            catch (Exception _Exc)
            {
                obj_db.logerror(_Exc, "Fendetec.Application.clientsearch.getcount", str_sql);
                int_err = -1;
            }
            return int_err;
        }

        /// <summary>
        /// Builds the template with int_from 1 so custom holders take their count values, then
        /// counts. Returns -1 with a count of 0 when nothing is loaded.
        /// </summary>
        public int getdatacount(out int int_count)
        {
            string str_sql = "";
            int_count = 0;
            int int_err = -1;
            if (ifexists)
            {
                formattedsql(1, out str_sql);
                int_err = getcount(str_sql, out int_count);
            }
            return int_err;
        }

        /// <summary>
        /// Fetches one page and renders it in the format chosen by int_format. 1 is JSON with
        /// parameters, include links and page config; 2 is XML through xmldata; 3 is lookup XML and
        /// 4 the same with formatted parameters. Any other format returns the getdata code with an
        /// empty str_return. A getdata failure returns its code before any rendering.
        /// </summary>
        public int exportdata(bool bool_showall, int int_format, int int_start, int int_end, out string str_return, out string str_msg)
        {
            string str_sql = "";

            str_return = "";
            DataSet obj_ds = null;
            obj_ds = null;
            //count of data.
            int int_count = 0;
            DataSet obj_parameters = null;
            DataSet obj_includelinks = null;
            int int_err = -1;
            str_msg = "";
            if (ifexists)
            {
                if (1 == 1)
                {
                    formattedsql(2, out str_sql);
                    int_err = getdata(str_sql, bool_showall, int_start, int_end, out obj_ds);
                    if (int_err == 0)
                    {
                        // Parameters are fetched for every format, because each writer receives
                        // them as its properties.
                        getparameters(out obj_parameters);
                        if (int_format == 1)
                        {
                            // With SQL paging the data holds only the page, so the JSON writer
                            // gets the total count separately. Without SQL paging it gets the
                            // show-all flag and the start and end positions instead.
                            if (enablerownumber == true)
                            {
                                getdatacount(out int_count);
                            }
                            int_err = getincludelink(out obj_includelinks);
                            if (int_err != 0)
                            {
                                return int_err;
                            }
                            // Each read of getpageconfig creates a new instance, so it is read
                            // once here and disposed after rendering.
                            pageconfig obj_config = getpageconfig;

                            jsondata obj_json = new jsondata();
                            obj_json.db = obj_db;
                            obj_json.loggedinuser = obj_user;
                            obj_json.data = obj_ds;
                            obj_json.objectid = objectid;
                            obj_json.objecttype = objecttype;
                            obj_json.properties = obj_parameters;
                            obj_json.dsincludelinks = obj_includelinks;
                            obj_json.pageconfig = obj_config;
                            StringBuilder str_view = new StringBuilder();
                            if (enablerownumber == true)
                            {
                                obj_json.getdata(int_count, ref str_view);
                            }
                            else
                            {
                                obj_json.getdata(bool_showall, int_start, int_end, ref str_view);
                            }
                            // The builder is emptied and dropped after its text is copied to
                            // str_return.
                            str_return = str_view.ToString();
                            str_view.Remove(0, str_view.Length);
                            str_view = null;
                            obj_json.Dispose();
                            if (obj_config != null)
                            {
                                obj_config.Dispose();
                            }
                            obj_config = null;
                            if (obj_ds != null)
                            {
                                obj_ds.Dispose();
                            }
                            if (obj_parameters != null)
                            {
                                obj_parameters.Dispose();
                            }
                            if (obj_includelinks != null)
                            {
                                obj_includelinks.Dispose();
                            }
                            obj_ds = null;
                            obj_parameters = null;
                            obj_json = null;
                            str_view = null;
                        }
                        else if (int_format == 2)
                        {
                            xmldata obj_xml = new xmldata();
                            obj_xml.data = obj_ds;
                            obj_xml.properties = obj_parameters;
                            // Both XML writers label the output with the search's name, which is
                            // the user-locale tag or searchname, and with its id.
                            obj_xml.getdata(name, id, out str_return);
                            obj_xml.Dispose();
                            obj_xml.Dispose();
                            if (obj_parameters != null)
                            {
                                obj_parameters.Dispose();
                            }
                            obj_parameters = null;
                            obj_xml.Dispose();
                        }
                        else if (int_format == 3 || int_format == 4)
                        {
                            lookupxml obj_lookup = new lookupxml();
                            obj_lookup.data = obj_ds;
                            obj_lookup.properties = obj_parameters;
                            // Format 4 differs from 3 only in asking the lookup writer to format
                            // parameters.
                            if (int_format == 4)
                            {
                                obj_lookup.formatparameters = true;
                            }
                            obj_lookup.getdata(name, id, out str_return);
                            obj_lookup.Dispose();
                            if (obj_parameters != null)
                            {
                                obj_parameters.Dispose();
                            }
                            obj_parameters = null;
                            obj_lookup.Dispose();
                            obj_lookup = null;
                        }
                    }
                }
            }
            obj_includelinks = null;
            return int_err;
        }

        /// <summary>
        /// Adds object-specific variables for the placeholder formatter. For type 9001 it sets
        /// wf_definitionid and for 2001 dms_repositoryid, both to objectid and replaced on each
        /// call. For 1702 it acts only when {fmastertable} appears in the search SQL, the extra
        /// condition or the saved clause, and then looks up the master table alias once. Exceptions
        /// are logged and swallowed, so formatting continues without the variable.
        /// </summary>
        private void setvariables(string str_searchsql)
        {
            try
            {
                if (objecttype == "9001")
                {
                    if (obj_datatable == null)
                    {
                        obj_datatable = new Hashtable();
                    }
                    // Remove before Add keeps Hashtable.Add from throwing on the second formatting
                    // run, when the key is already present.
                    if (obj_datatable.ContainsKey("wf_definitionid"))
                    {
                        obj_datatable.Remove("wf_definitionid");
                    }
                    obj_datatable.Add("wf_definitionid", objectid);
                }
                else if (objecttype == "2001")
                {
                    if (obj_datatable == null)
                    {
                        obj_datatable = new Hashtable();
                    }
                    if (obj_datatable.ContainsKey("dms_repositoryid"))
                    {
                        obj_datatable.Remove("dms_repositoryid");
                    }
                    obj_datatable.Add("dms_repositoryid", objectid);
                }
                else if (objecttype == "1702")
                {
                    // userwheresql is read here, so the marker inside a user's saved clause also
                    // triggers the lookup.
                    if (str_searchsql.IndexOf("{fmastertable}") > -1 || str_extracondition.IndexOf("{fmastertable}") > -1 || userwheresql.IndexOf("{fmastertable}") > -1)
                    {
                        if (obj_datatable == null)
                        {
                            obj_datatable = new Hashtable();
                        }
                        // The alias is looked up only once per instance; later calls keep the
                        // cached value, even if something else wrote the key earlier.
                        if (!obj_datatable.ContainsKey("fmastertable"))
                        {
                            string str_fmastertable = "";
                            // The alias is taken from the form_tables row of this form version
                            // whose node_parentid is 0. str_fmastertable starts empty, so if
                            // GetSingleValue leaves it untouched, an empty alias is cached.
                            obj_db.GetSingleValue("select alias_name from " + obj_db.configdb + "form_tables  " + obj_db.nolock + " where form_version_id='" + objectid + "' and node_parentid='0'", 0, out str_fmastertable);
                            obj_datatable.Add("fmastertable", str_fmastertable);
                        }
                    }
                }
            }
            catch (Exception _Exc)
            {
                obj_db.logerror(_Exc, "Fendetec.Application.clientsearch.setvariables", "");
            }
        }

        /// <summary>
        /// Adds one caller variable for the next formatting run. Hashtable.Add throws
        /// ArgumentException when the key already exists. setvariables and addcustomholders
        /// overwrite a key of the same name when formatting starts.
        /// </summary>
        public void addvariables(string str_keyid, string str_dataid)
        {
            if (obj_datatable == null)
            {
                obj_datatable = new Hashtable();
            }
            obj_datatable.Add(str_keyid, str_dataid);
        }

        /// <summary>
        /// Builds only the JSON column header. Parameters, include links and page config go to
        /// jsondata.getproperties together with the client width, width percent and search id. For
        /// any format other than 1, or when nothing is loaded, it returns -1 with an empty header.
        /// Errors are logged, and the finally block disposes whatever an early return left behind.
        /// </summary>
        public int exportheader(int int_format, int int_start, int int_end, int int_clientwidth, int int_widthpercent, out string str_msg, out string str_jsonheader)
        {
            DataSet obj_parameters = null;
            DataSet obj_includelinks = null;
            str_msg = "";
            str_jsonheader = "";
            int int_err = -1;
            pageconfig obj_config = null;
            StringBuilder str_view = null;
            jsondata obj_json = null;
            try
            {
                if (ifexists && int_format == 1)
                {
                    int_err = getparameters(out obj_parameters);
                    if (int_err != 0)
                    {
                        // An early return here still runs the finally block, which disposes the
                        // parameter set fetched so far.
                        return int_err;
                    }
                    int_err = getincludelink(out obj_includelinks);
                    if (int_err != 0)
                    {
                        return int_err;
                    }
                    obj_config = getpageconfig;

                    str_view = new StringBuilder();

                    obj_json = new jsondata();
                    obj_json.db = obj_db;
                    obj_json.loggedinuser = obj_user;
                    obj_json.widthpercent = int_widthpercent;
                    obj_json.clientwidth = int_clientwidth;
                    // The writer receives the search id as its current id, and the width values
                    // scale the column widths it emits.
                    obj_json.currentid = id;
                    obj_json.pageconfig = obj_config;
                    obj_json.properties = obj_parameters;
                    obj_json.dsincludelinks = obj_includelinks;

                    obj_json.getproperties(ref str_view);

                    obj_json.Dispose();
                    obj_json = null;

                    if (obj_config != null)
                    {
                        obj_config.Dispose();
                    }
                    obj_config = null;

                    if (obj_json != null)
                    {
                        obj_json.Dispose();
                    }
                    obj_json = null;
                    if (obj_parameters != null)
                    {
                        obj_parameters.Dispose();
                    }

                    obj_parameters = null;

                    if (obj_includelinks != null)
                    {
                        obj_includelinks.Dispose();
                    }
                    obj_includelinks = null;

                    // The header text is copied out only after every helper has been disposed, so
                    // a failure in getproperties leaves str_jsonheader empty.
                    str_jsonheader = str_view.ToString();
                    str_view = null;
                }
            }
            catch (Exception _Exc)
            {
                obj_db.logerror(_Exc, "Fendetec.Application.clientsearch.exportheader", "");
            }
            finally
            {
                if (obj_config != null)
                {
                    obj_config.Dispose();
                }
                obj_config = null;
                if (obj_parameters != null)
                {
                    obj_parameters.Dispose();
                }
                obj_parameters = null;
                if (obj_includelinks != null)
                {
                    obj_includelinks.Dispose();
                }
                obj_includelinks = null;
                str_view = null;
            }
            return int_err;
        }

        /// <summary>
        /// Reads the action links configured for this object type and include id, with include_id
        /// inlined as a number. Returns -1 and a null set if building the SQL or the query throws;
        /// includeid throws when its column is not numeric.
        /// </summary>
        public int getincludelink(out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = string.Empty;
            int int_err = -1;
            try
            {
                str_sql = "Select object_type,include_id,link_id,link_help,link_image,link_url,link_istag,link_confirm,link_width,link_type,link_function from " + obj_db.defaultdb + "portal_sys_includelink " + obj_db.nolock + " " +
                     "Where object_type = '" + objecttype + "' and include_id = " + includeid + "" ?? "";
                int_err = obj_db.GetDataSet(str_sql, out obj_ds);

            }
            catch (Exception _Exc)
            {
                obj_db.logerror(_Exc, "Fendetec.Application.clientsearch.getincludelink", str_sql);
            }
            return int_err;
        }


        /// <summary>
        /// Hands the rights XML to a separate search object loaded by this id. Returns -1 without
        /// writing when that object finds no search or an exception is logged.
        /// </summary>
        public int addrights(string str_xml)
        {
            int int_err = -1;
            try
            {
                search obj_search = new search();
                obj_search.db = obj_db;
                obj_search.loggedinuser = obj_user;
                obj_search.loadsearch(id);
                if (obj_search.ifexists == true)
                {
                    int_err = obj_search.addrights(str_xml);
                }
                obj_search.Dispose();
                obj_search = null;
            }
            catch (Exception _Exc)
            {
                obj_db.logerror(_Exc, "Fendetec.Application.clientsearch.addrights", "");
            }
            return int_err;
        }

        /// <summary>
        /// Deletes only the current user's condition rows for this search and leaves other users'
        /// rows in place. Returns 8003 when nothing is loaded, otherwise the Execute code.
        /// </summary>
        public int truncatecondition()
        {
            string str_sql = "";
            int int_err = -1;
            try
            {
                if (ifexists == false)
                {
                    return 8003;
                }

                str_sql = "delete from  " + obj_db.configdb + "portal_sys_search_condition " + obj_db.rowlock + " where search_id = '" + id + "' and userid='" + obj_user.user_kid + "' ";
                int_err = obj_db.Execute(str_sql);
                if (int_err != 0)
                {
                    return int_err;
                }
            }
            catch (Exception _Exc)
            {
                obj_db.logerror(_Exc, "Fendetec.Application.search.truncatecondition", str_sql);
            }
            return int_err;
        }

        /// <summary>
        /// Replaces the user's saved search in three ordered steps. It deletes the old condition
        /// rows, inserts one row per filled parameter found in the XML, then rebuilds the where
        /// clause and stores it. The rebuild runs last because karomisql is pointed at the
        /// condition table those inserts fill. Returns 8003 when nothing is loaded.
        /// </summary>
        public int setusersearch(string str_xml, string str_versionid)
        {
            int int_err = 0;
            try
            {
                if (ifexists == false)
                {
                    return 8003;
                }

                truncatecondition();

                // A non-zero code from populating stops the sequence before the stored where
                // clause is rebuilt.
                int_err = populatecondition(str_xml);

                if (int_err == 0)
                {
                    int_err = formusersearchsql(str_versionid);
                }

            }
            catch (Exception _Exc)
            {
                obj_db.logerror(_Exc, "Fendetec.Application.clientsearch.setusersearch", "");
            }
            return int_err;
        }

        /// <summary>
        /// Configures karomisql with the search schema's table names and the object context, flags
        /// the conditions as user based, and asks for the where clause of this search id. The
        /// result goes to updatesql. repeatunique is set only when repeat_unique is exactly 1.
        /// </summary>
        private int formusersearchsql(string str_versionid)
        {
            karomisql obj_sql = new karomisql();
            obj_sql.conditionuserbased = true;
            obj_sql.db = obj_db;
            obj_sql.loggedinuser = obj_user;
            obj_sql.versionid = str_versionid;
            obj_sql.relationshipid = relationshipid;
            obj_sql.objectid = objectid;
            // moduleid receives the object type as well, so both settings carry the same value.
            obj_sql.moduleid = objecttype;
            obj_sql.objecttype = objecttype;
            obj_sql.includeid = includeid;
            if (repeat_unique == 1)
            {
                obj_sql.repeatunique = true;
            }
            // These names tell karomisql where the search master, its view columns and the
            // condition rows keyed by search_id live; no order table is given.
            obj_sql.primarykey = "search_id";
            obj_sql.columntable = "portal_sys_search_viewparam";
            obj_sql.conditiontable = "portal_sys_search_condition";
            obj_sql.ordertable = "";
            obj_sql.primarytable = "portal_sys_search_master";
            string str_sql = "";
            obj_sql.getwherecondition(id, out str_sql);
            obj_sql.Dispose();
            obj_sql = null;
            return updatesql(str_sql);
        }

        /// <summary>
        /// Stores the where clause as the user's only saved row by deleting and then inserting.
        /// Quotes are doubled and the text is written as an N-prefixed literal, so a clause x='a'
        /// is written as N'x=''a'''. The delete result is overwritten, so the return reflects the
        /// insert.
        /// </summary>
        public int updatesql(string str_wheresql)
        {
            string str_sql = "";
            int int_err = -1;
            try
            {
                str_sql = "delete from " + obj_db.datadb + "portal_usersearch " + obj_db.rowlock + " where search_id = '" + id + "' and userid='" + obj_user.user_kid + "' ";
                int_err = obj_db.Execute(str_sql);
                str_sql = "insert into " + obj_db.datadb + "portal_usersearch " + obj_db.rowlock + " (search_id,userid,wheresql) values ('" + id + "','" + obj_user.user_kid + "', N'" + str_wheresql.Replace("'", "''") + "')";
                int_err = obj_db.Execute(str_sql);
            }
            catch (Exception _Exc)
            {
                obj_db.logerror(_Exc, "Fendetec.Application.search.updatesql", str_sql);
            }
            return int_err;
        }

        /// <summary>
        /// Removes the saved where clause but keeps the rows in the condition table. userwheresql
        /// still shows the old clause until load runs again. Returns 8003 when nothing is loaded.
        /// </summary>
        public int clearcondition()
        {
            string str_sql = "";
            int int_err = -1;
            try
            {
                if (ifexists == false)
                {
                    return 8003;
                }
                str_sql = "delete from " + obj_db.datadb + "portal_usersearch " + obj_db.rowlock + " where search_id = '" + id + "' and userid='" + obj_user.user_kid + "' ";
                int_err = obj_db.Execute(str_sql);
            }
            catch (Exception _Exc)
            {
                obj_db.logerror(_Exc, "Fendetec.Application.search.clearcondition", str_sql);
            }
            return int_err;

        }

        /// <summary>
        /// Parses the submitted XML and writes condition rows, first for normal parameters and then
        /// for each repeat group. Each parameter's type comes from the version parameter list. A
        /// null or empty XML writes nothing and returns 0. Setting XmlResolver to null stops
        /// LoadXml from resolving external DTDs or entities.
        /// </summary>
        private int populatecondition(string str_xml)
        {
            int int_err = 0;
            DataSet obj_parameters = null;
            DataSet obj_normalparamds = null;
            DataSet obj_repeatparamds = null;
            try
            {
                if (str_xml != null && str_xml != "")
                {
                    // The version parameter list supplies each parameter's data type, which
                    // decides whether date ranges or plain values are stored.
                    int_err = getparametersds(out obj_parameters);
                    if (int_err != 0)
                    {
                        return int_err;
                    }

                    XmlDocument obj_docxml = new XmlDocument();
                    obj_docxml.XmlResolver = null;
                    obj_docxml.LoadXml(str_xml);

                    // Type 2 returns search parameters that belong to no repeat parent. Type 3
                    // below returns the distinct repeat parents, each of which is expanded later
                    // with type 4.
                    int_err = getsearchparameter(2, "", out obj_normalparamds);
                    if (int_err != 0)
                    {
                        return int_err;
                    }

                    if (obj_normalparamds != null)
                    {
                        int_err = populate_normalparam(ref obj_parameters, ref obj_docxml, ref obj_normalparamds);
                        if (int_err != 0)
                        {
                            return int_err;
                        }
                        obj_normalparamds.Dispose();
                    }
                    obj_normalparamds = null;

                    // Repeat groups are processed after normal parameters, so their rows follow
                    // the normal rows in write order.
                    int_err = getsearchparameter(3, "", out obj_repeatparamds);
                    if (int_err != 0)
                    {
                        return int_err;
                    }

                    if (obj_repeatparamds != null)
                    {
                        int_err = populate_repeatparam(ref obj_parameters, ref obj_docxml, ref obj_repeatparamds);
                        if (int_err != 0)
                        {
                            return int_err;
                        }
                        obj_repeatparamds.Dispose();
                    }
                    obj_repeatparamds = null;

                    obj_docxml = null;

                    if (obj_parameters != null)
                    {
                        obj_parameters.Dispose();
                    }
                    obj_parameters = null;
                }
                else
                {
                    int_err = 0;
                }
            }
            catch (Exception _Exc)
            {
                obj_db.logerror(_Exc, "Fendetec.Application.search.populatecondition", "");
            }
            finally
            {
                if (obj_parameters != null)
                {
                    obj_parameters.Dispose();
                }
                obj_parameters = null;
            }
            return int_err;
        }

        /// <summary>
        /// For each repeat parent tag, every child element under //model/instance/&lt;tag&gt; is
        /// one repeat row. For each such row and each parameter of that parent, the matching child
        /// element supplies the operator, the value, and for type 4 the from and to dates. The
        /// element's position becomes elemindex, and the parameter's position becomes the condition
        /// order.
        /// </summary>
        private int populate_repeatparam(ref DataSet obj_parameters, ref XmlDocument obj_docxml, ref DataSet obj_repeatparamds)
        {
            int int_err = 0;
            DataSet obj_tmpds = null;
            string str_repeattag = "";
            int int_repeatcount = 0;
            string str_from = "";
            string str_to = "";
            string str_operator = "";
            string str_parameterid = "";
            string str_value = "";
            string str_datatype = "";
            int int_tmp;
            try
            {
                if (obj_repeatparamds != null)
                {
                    for (int int_repeat = 0; int_repeat < obj_repeatparamds.Tables[0].Rows.Count; int_repeat++)
                    {
                        str_repeattag = obj_repeatparamds.Tables[0].Rows[int_repeat][0].ToString();

                        // Children of the repeat tag are returned in document order, and their
                        // count is the number of repeat rows to store.
                        XmlNodeList oXmlNodeList = obj_docxml.SelectNodes("//model/instance/" + str_repeattag + "/*");

                        int_repeatcount = oXmlNodeList.Count;

                        if (int_repeatcount > 0)
                        {
                            // The parameters of this parent are fetched only when the XML holds at
                            // least one row for it.
                            int_err = getsearchparameter(4, str_repeattag, out obj_tmpds);
                            if (int_err != 0)
                            {
                                return int_err;
                            }
                            if (obj_tmpds != null)
                            {
                                if (obj_tmpds.Tables[0].Rows.Count > 0)
                                {
                                    for (int index = 0; index < int_repeatcount; index++)
                                    {
                                        XmlNode oXmlNode = oXmlNodeList.Item(index);

                                        for (int i = 0; i < obj_tmpds.Tables[0].Rows.Count; i++)
                                        {
                                            str_parameterid = obj_tmpds.Tables[0].Rows[i][0].ToString();

                                            getdisplayvalue(str_parameterid, ref obj_parameters, out str_datatype);

                                            // A parameter missing from the version list has an
                                            // empty datatype, TryParse fails, and no condition is
                                            // written for it.
                                            if (int.TryParse(str_datatype, out int_tmp))
                                            {
                                                // The path is relative, so only the property element
                                                // inside the current repeat row is read. A row
                                                // without it adds no condition for that parameter.
                                                XmlNode oPropertyNode = oXmlNode.SelectSingleNode(str_parameterid);

                                                if (oPropertyNode != null)
                                                {
                                                    if (int_tmp == 4)
                                                    {
                                                        xmlutil.getattribute(null, oPropertyNode, "from", out str_from);
                                                        xmlutil.getattribute(null, oPropertyNode, "to", out str_to);
                                                    }
                                                    xmlutil.getattribute(null, oPropertyNode, "operator", out str_operator);

                                                    // Only the in operator collects checkedvalue
                                                    // children, joined with commas and no quotes, so A
                                                    // and B give A,B. Without checked children the
                                                    // element's own text is used.
                                                    if (str_operator == "in")
                                                    {
                                                        str_value = "";
                                                        XmlNodeList oCheckedLIst = oPropertyNode.SelectNodes("checkedvalue");
                                                        if (oCheckedLIst.Count > 0)
                                                        {
                                                            foreach (XmlNode oCheckedNode in oCheckedLIst)
                                                            {
                                                                if (str_value != "")
                                                                {
                                                                    str_value = str_value + ",";
                                                                }
                                                                str_value = str_value + oCheckedNode.InnerText;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            str_value = oPropertyNode.InnerText;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        str_value = oPropertyNode.InnerText;
                                                    }

                                                    // The parameter's position i becomes the condition
                                                    // order and the repeat row position becomes
                                                    // elemindex, so the same parameter appears once per
                                                    // row.
                                                    int_err = populate_data(str_parameterid, int_tmp, i, str_operator, str_value, index, str_from, str_to);
                                                    if (int_err != 0)
                                                    {
                                                        return int_err;
                                                    }
                                                }

                                                oPropertyNode = null;
                                            }
                                        }

                                        oXmlNode = null;
                                    }
                                }
                                obj_tmpds.Dispose();
                            }
                            obj_tmpds = null;
                        }
                        oXmlNodeList = null;
                    }

                }
            }
            catch (Exception _Exc)
            {
                obj_db.logerror(_Exc, "Fendetec.Application.search.populate_repeatparam", "");
            }
            return int_err;
        }

        private int populate_normalparam(ref DataSet obj_parameters, ref XmlDocument obj_docxml, ref DataSet obj_normalparamds)
        {
            int int_err = 0;
            string str_parameterid = "";
            string str_datatype = "";
            string str_operator = "";
            string str_value = "";
            int int_tmp;
            string str_from = "";
            string str_to = "";
            string str_checkedvalue = "";
            try
            {
                if (obj_normalparamds != null)
                {
                    for (int i = 0; i < obj_normalparamds.Tables[0].Rows.Count; i++)
                    {
                        str_parameterid = obj_normalparamds.Tables[0].Rows[i][0].ToString();

                        getdisplayvalue(str_parameterid, ref obj_parameters, out str_datatype);

                        if (int.TryParse(str_datatype, out int_tmp))
                        {
                            // The lookup starts from the document root, so the parameter id must
                            // be a direct child element name under model/instance.
                            XmlNode oPropertyNode = obj_docxml.SelectSingleNode("//model/instance/" + str_parameterid);
                            if (oPropertyNode != null)
                            {
                                // For date ranges, type 4, the from and to attributes carry the
                                // bounds instead of element text.
                                if (int_tmp == 4)
                                {
                                    xmlutil.getattribute(null, oPropertyNode, "from", out str_from);
                                    xmlutil.getattribute(null, oPropertyNode, "to", out str_to);
                                }
                                xmlutil.getattribute(null, oPropertyNode, "operator", out str_operator);

                                // This path is absolute and is evaluated from the document root;
                                // it reaches the checkedvalue children of this parameter's
                                // element. Any such children are quoted and comma joined whatever
                                // the operator, so A and B give "A","B". Otherwise the element's
                                // text is used.
                                XmlNodeList oCheckedNode = oPropertyNode.SelectNodes("//model/instance/" + str_parameterid + "/checkedvalue");

                                if (oCheckedNode.Count > 0)
                                {
                                    str_checkedvalue = "";
                                    foreach (XmlNode _value in oCheckedNode)
                                    {
                                        if (str_checkedvalue != "")
                                        {
                                            str_checkedvalue = str_checkedvalue + ",";
                                        }
                                        str_checkedvalue = str_checkedvalue + "\"" + _value.InnerText + "\"";
                                    }
                                }
                                else
                                {
                                    str_checkedvalue = oPropertyNode.InnerText;
                                }
                                oCheckedNode = null;

                                int_err = populate_data(str_parameterid, int_tmp, i, str_operator, str_checkedvalue, 0, str_from, str_to);
                                if (int_err != 0)
                                {
                                    return int_err;
                                }
                                // The value is reset so the next parameter does not start from
                                // this one's text.
                                str_checkedvalue = "";
                            }
                            oPropertyNode = null;
                        }
                    }
                }
            }
            catch (Exception _Exc)
            {
                obj_db.logerror(_Exc, "Fendetec.Application.search.populate_normalparam", "");
            }
            return int_err;
        }

        /// <summary>
        /// Maps the display datatype to a stored condition. Type 4 writes from and to dates with an
        /// empty value; every other type writes the value with no dates. Types 1 and 30 take the
        /// same call as the default. Each call passes search type 2 and searchable 0.
        /// </summary>
        private int populate_data(string str_parameterid, int int_datatype, int int_index,
                                    string str_operator, string str_value,
                                    int int_elemindex, string str_fromdate, string str_todate)
        {
            int int_err = 0;
            int int_searchnable = 0;
            try
            {
                if (int_datatype == 1)
                {
                    //textbox
                    int_err = add_searchcondition(id, str_parameterid, str_operator, int_index, str_value, 2, "", "", obj_user.user_kid, int_elemindex, int_searchnable);
                }
                else if (int_datatype == 30)
                {
                    //textarea

                    int_err = add_searchcondition(id, str_parameterid, str_operator, int_index, str_value, 2, "", "", obj_user.user_kid, int_elemindex, int_searchnable);
                }
                else if (int_datatype == 4)
                {
                    //timestamp
                    int_err = add_searchcondition(id, str_parameterid, str_operator, int_index, "", 2, str_fromdate, str_todate, obj_user.user_kid, int_elemindex, int_searchnable);
                }
                else
                {
                    //other
                    int_err = add_searchcondition(id, str_parameterid, str_operator, int_index, str_value, 2, "", "", obj_user.user_kid, int_elemindex, int_searchnable);
                }
            }
            catch (Exception _Exc)
            {
                obj_db.logerror(_Exc, "Fendetec.Application.search.populate_data", "");
            }
            return int_err;
        }

        /// <summary>
        /// Inserts one condition row for the given user with condition_text custom and cond_type 1.
        /// Text fields are quote-doubled and written as N literals. Returns 8003 when nothing is
        /// loaded, otherwise the Execute code. A null str_exttype throws on Replace; the exception
        /// is logged and -1 is returned.
        /// </summary>
        public int add_searchcondition(string str_searchid, string str_parameterid, string str_condtype, int int_index,
                                    string str_exttype, int int_searchtype, string dt_fromdate, string dt_todate,
                                    string str_crby, int int_elemindex, int int_searchable)
        {
            string str_sql = "";
            int int_err = -1;
            try
            {
                if (ifexists == false)
                {
                    return 8003;
                }

                str_sql = "insert into " + obj_db.configdb + "portal_sys_search_condition " + obj_db.rowlock + " " +
                          " (search_id,parameter_id,condition_type,condition_text,condition_order,userid,cond_exttype," +
                          "cond_type,from_date,to_date,elemindex,searchable) values " +
                          " ('" + (str_searchid ?? "").Replace("'", "''") + "','" + (str_parameterid ?? "").Replace("'", "''") + "',N'" + (str_condtype ?? "").Replace("'", "''") + "','custom'," + int_index + "," +
                          "N'" + (str_crby ?? "").Replace("'", "''") + "',N'" + str_exttype.Replace("'", "''") + "',1,";
                // An empty or null date becomes SQL null. Any other value is inserted as a quoted
                // string, so it must use a format the database can convert to its column type.
                if (dt_fromdate != null && dt_fromdate != "")
                {
                    str_sql = str_sql + "'" + dt_fromdate.Replace("'", "''") + "',";
                }
                else
                {
                    str_sql = str_sql + "null,";
                }

                if (dt_todate != null && dt_todate != "")
                {
                    str_sql = str_sql + "'" + dt_todate.Replace("'", "''") + "',";
                }
                else
                {
                    str_sql = str_sql + "null,";
                }
                // elemindex and searchable are numbers and are inlined without quotes, closing the
                // values list.
                str_sql = str_sql + int_elemindex + "," + int_searchable + ")";

                int_err = obj_db.Execute(str_sql);
                if (int_err != 0)
                {
                    return int_err;
                }
            }
            catch (Exception _Exc)
            {
                obj_db.logerror(_Exc, "Fendetec.Application.search.add_searchcondition", str_sql);
            }
            return int_err;

        }

        /// <summary>
        /// Finds a parameter's row in the version parameter list with a DataTable.Select filter and
        /// returns its fifth column as the datatype. The result is empty when the list is null or
        /// has no match, and the method returns 0 whenever it completes.
        /// </summary>
        private int getdisplayvalue(string str_parameterid, ref DataSet obj_parameters, out string str_datatype)
        {
            str_datatype = "";

            if (obj_parameters != null)
            {
                string str_filter = "(parameter_id='" + str_parameterid + "')";
                DataRow[] dtarr = obj_parameters.Tables[0].Select(str_filter);
                if (dtarr.Length > 0)
                {
                    str_datatype = dtarr[0][4].ToString();
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns search parameters in one of four shapes chosen by int_type. 1 gives parameters
        /// with autosuggest and element type; 2 gives the same without repeat parents plus lookup
        /// columns; 3 gives the distinct repeat parents; 4 gives the parameters under str_parent
        /// joined to their repeat table. Any other type runs nothing and returns -1, or the
        /// relation lookup code when a relationship is set.
        /// </summary>
        public int getsearchparameter(int int_type, string str_parent, out DataSet obj_ds)
        {
            int int_err = -1;
            string str_sql = "";
            string str_tmp = "";
            obj_ds = null;
            try
            {
                // The relationship and the 2001 and 9001 subqueries widen which form versions
                // count as this search's forms, the same way they do in the parameter lists.
                if (relationshipid != null && relationshipid != "")
                {
                    relation obj_relation = new relation();
                    obj_relation.db = obj_db;
                    obj_relation.loggedinuser = obj_user;
                    obj_relation.load(relationshipid);
                    int_err = obj_relation.getchildobjects(objectid, objecttype, out str_tmp);
                    obj_relation.Dispose();
                    if (str_tmp != "")
                    {
                        str_tmp = " or form_parameter.form_version_id in (" + str_tmp + ") ";
                    }
                }

                if (objecttype == "2001")
                    str_tmp = str_tmp + " or form_parameter.form_version_id in (select item_id from " + obj_db.configdb + "kb_rep_contenttype kb_rep_contenttype inner join " + obj_db.configdb + "kb_contenttype_items  kb_contenttype_items  on kb_rep_contenttype.object_id='" + objectid + "' and kb_rep_contenttype.object_typeid='2001' and kb_rep_contenttype.content_typeid= kb_contenttype_items.content_typeid)";
                else if (objecttype == "9001")
                    str_tmp = str_tmp + " or form_parameter.form_version_id in (select form_version_id from " + obj_db.configdb + "wf_definition_form wf_definition_form inner join " + obj_db.configdb + "wf_definition_process  wf_definition_process  on wf_definition_process.definition_id='" + objectid + "' and wf_definition_process.process_id=wf_definition_form.process_id)";
                if (int_type == 1)
                {
                    str_sql = "select distinct portal_sys_search_param.parameter_id,orderid,autosuggest,elem_type,portal_sys_search_param.condition_type" +
                    " from " + obj_db.configdb + "portal_sys_search_param " + obj_db.dbalias + " portal_sys_search_param " + obj_db.nolock + " ," +
                    "" + obj_db.configdb + "portal_sys_search_master " + obj_db.dbalias + " portal_sys_search_master " + obj_db.nolock + " ," +
                    " " + obj_db.defaultdb + "portal_sys_parameters " + obj_db.dbalias + " portal_sys_parameters " + obj_db.nolock + " where " +
                    " portal_sys_search_master.search_id='" + id + "' and portal_sys_search_master.search_id=portal_sys_search_param.search_id and " +
                    " portal_sys_parameters.object_type=" + objecttype + "" + " and portal_sys_search_param.parameter_id=portal_sys_parameters.parameter_id " +
                    "  union all" +
                    "        select distinct portal_sys_search_param.parameter_id,orderid,autosuggest,elem_type,portal_sys_search_param.condition_type" +
                    "       from " + obj_db.configdb + "portal_sys_search_param " + obj_db.dbalias + " portal_sys_search_param " + obj_db.nolock +
                    "        inner join " + obj_db.configdb + "portal_sys_search_master " + obj_db.dbalias + " portal_sys_search_master " + obj_db.nolock +
                    "        on " +
                    "       portal_sys_search_master.search_id='" + id + "' and portal_sys_search_master.search_id=portal_sys_search_param.search_id " +
                    "      inner join " + obj_db.configdb + "form_parameter " + obj_db.dbalias + " form_parameter " + obj_db.nolock + " on " +
                    "         (form_parameter.form_version_id='" + objectid + "' " + str_tmp + ") and portal_sys_search_param.parameter_id=form_parameter.parameter_id " +
                    "        and form_parameter.isrepeat=0 "
                    + " order by orderid,parameter_id ";
                }
                else if (int_type == 2)
                {
                    // The form half keeps only parameters whose parent is null or empty, which
                    // separates normal parameters from members of repeat groups.
                    str_sql = "select portal_sys_search_param.parameter_id,portal_sys_search_param.orderid,portal_sys_search_param.autosuggest,portal_sys_search_param.elem_type," +
                     "portal_sys_search_param.data_object,portal_sys_search_param.view_id,portal_sys_search_param.value_field,portal_sys_search_param.text_field,portal_sys_search_param.additem_xml" +
                     ",portal_sys_search_param.condition_type from " + obj_db.configdb + "portal_sys_search_param " + obj_db.dbalias + " portal_sys_search_param " + obj_db.nolock + " ," +
                     "" + obj_db.configdb + "portal_sys_search_master " + obj_db.dbalias + " portal_sys_search_master " + obj_db.nolock + " ," +
                     " " + obj_db.defaultdb + "portal_sys_parameters " + obj_db.dbalias + " portal_sys_parameters " + obj_db.nolock + " where " +
                     " portal_sys_search_master.search_id='" + id + "' and portal_sys_search_master.search_id=portal_sys_search_param.search_id and " +
                     " portal_sys_parameters.object_type=" + objecttype + "" + " and portal_sys_search_param.parameter_id=portal_sys_parameters.parameter_id " +
                     "  union all" +
                     "        select portal_sys_search_param.parameter_id,portal_sys_search_param.orderid,portal_sys_search_param.autosuggest,portal_sys_search_param.elem_type," +
                     "         portal_sys_search_param.data_object,portal_sys_search_param.view_id,portal_sys_search_param.value_field,portal_sys_search_param.text_field,portal_sys_search_param.additem_xml " +
                     ",portal_sys_search_param.condition_type    from " + obj_db.configdb + "portal_sys_search_param " + obj_db.dbalias + " portal_sys_search_param " + obj_db.nolock +
                     "        inner join " + obj_db.configdb + "portal_sys_search_master " + obj_db.dbalias + " portal_sys_search_master " + obj_db.nolock +
                     "        on " +
                     "       portal_sys_search_master.search_id='" + id + "' and portal_sys_search_master.search_id=portal_sys_search_param.search_id " +
                     "      inner join " + obj_db.configdb + "form_parameter " + obj_db.dbalias + " form_parameter " + obj_db.nolock + " on " +
                     "         (form_parameter.form_version_id='" + objectid + "' " + str_tmp + ") and portal_sys_search_param.parameter_id=form_parameter.parameter_id " +
                     "        and form_parameter.isrepeat=0 and (form_parameter.parent is null or form_parameter.parent='')  "
                     + " order by orderid,parameter_id ";

                }
                else if (int_type == 3)
                {
                    // Lists each parent once, skipping empty parents, ordered by name;
                    // populate_repeatparam reads column 0 as the XML tag.
                    str_sql = "select distinct form_parameter.parent from " + obj_db.configdb + "portal_sys_search_param " + obj_db.dbalias + " portal_sys_search_param " + obj_db.nolock + " " +
                     "inner join " + obj_db.configdb + "portal_sys_search_master " + obj_db.dbalias + " portal_sys_search_master " + obj_db.nolock + " " +
                     "on " +
                     "portal_sys_search_master.search_id='" + id + "' and portal_sys_search_master.search_id=portal_sys_search_param.search_id " +
                     "inner join " + obj_db.configdb + "form_parameter " + obj_db.dbalias + " form_parameter " + obj_db.nolock + " on " +
                     "(form_parameter.form_version_id='" + objectid + "' " + str_tmp + ") and portal_sys_search_param.parameter_id=form_parameter.parameter_id " +
                     "and form_parameter.isrepeat=0 and form_parameter.parent<>''  "
                    + " order by parent ";
                }
                else if (int_type == 4)
                {
                    // repeat_tablename sits at column 4 here, which shifts the lookup columns one
                    // place right compared with type 2. The join to form_repeatlink drops
                    // parameters whose parent has no repeat link.
                    str_sql = "select portal_sys_search_param.parameter_id,portal_sys_search_param.orderid,portal_sys_search_param.autosuggest,portal_sys_search_param.elem_type," +
                     "form_repeatlink.repeat_tablename,portal_sys_search_param.data_object,portal_sys_search_param.view_id,portal_sys_search_param.value_field,portal_sys_search_param.text_field,portal_sys_search_param.additem_xml" +
                     ",portal_sys_search_param.condition_type from " + obj_db.configdb + "portal_sys_search_param " + obj_db.dbalias + " portal_sys_search_param " + obj_db.nolock + " " +
                     "inner join " + obj_db.configdb + "portal_sys_search_master " + obj_db.dbalias + " portal_sys_search_master " + obj_db.nolock + " " +
                     "on " +
                     "portal_sys_search_master.search_id='" + id + "' and portal_sys_search_master.search_id=portal_sys_search_param.search_id " +
                     "inner join " + obj_db.configdb + "form_parameter " + obj_db.dbalias + " form_parameter " + obj_db.nolock + " on " +
                     "(form_parameter.form_version_id='" + objectid + "' " + str_tmp + ") and portal_sys_search_param.parameter_id=form_parameter.parameter_id " +
                     "and form_parameter.parent='" + str_parent.Replace("'", "''") + "' " +
                     " inner join " + obj_db.configdb + "form_repeatlink " + obj_db.dbalias + " form_repeatlink " + obj_db.nolock + " on form_parameter.form_version_id=form_repeatlink.form_version_id and form_parameter.parent=form_repeatlink.repeat_id  "
                    + " order by orderid,parameter_id ";
                }

                if (str_sql != "")
                {
                    int_err = obj_db.GetDataSet(str_sql, out obj_ds);
                }

            }
            catch (Exception _Exc)
            {
                obj_db.logerror(_Exc, "Fendetec.Application.search.getsearchparameter", str_sql);
            }
            return int_err;
        }

        /// <summary>
        /// All parameters stored for this search, including searchable and elemindex, ordered by
        /// orderid, with no join to system or form parameters.
        /// </summary>
        public int getsearchparameter(out DataSet obj_ds)
        {
            obj_ds = null;
            int int_err = -1;
            string str_sql = "";
            try
            {
                str_sql = "select parameter_id,orderid,autosuggest,elem_type,searchable,elemindex,data_object,view_id,value_field,text_field,additem_xml from " + obj_db.configdb + "portal_sys_search_param " + obj_db.nolock + " where search_id = '" + id + "' order by orderid";
                int_err = obj_db.GetDataSet(str_sql, out obj_ds);

            }
            catch (Exception _Exc)
            {
                obj_db.logerror(_Exc, "Fendetec.Application.search.getsearchparameter", str_sql);
            }
            return int_err;

        }

        #endregion

        #region Security

        /// <summary>
        /// Delegates to a separate search object loaded by this id. Returns -1 with empty XML when
        /// that object finds no search or an exception is logged.
        /// </summary>
        public int getaccessxml(out string str_securityxml)
        {
            str_securityxml = "";
            int int_err = -1;
            try
            {

                search obj_search = new search();
                obj_search.db = obj_db;
                obj_search.loggedinuser = obj_user;
                obj_search.loadsearch(id);
                if (obj_search.ifexists == true)
                {
                    int_err = obj_search.getaccessxml(out str_securityxml);
                }
                obj_search.Dispose();
                obj_search = null;
            }
            catch (Exception _Exc)
            {
                obj_db.logerror(_Exc, "Fendetec.Application.clientsearch.getsecurityxml", "");
            }
            return int_err;
        }
        #endregion

        #region Search Condition

        /// <summary>
        /// Reads the current user's condition rows in condition_order, which is the position the
        /// populate methods gave each parameter. Quotes in the user id are doubled before it is
        /// embedded. Returns 8003 when nothing is loaded.
        /// </summary>
        public int getcondition(out DataSet obj_dataset)
        {
            string str_sql = "";
            obj_dataset = null;
            int int_err = -1;
            try
            {
                if (ifexists == false)
                {
                    return 8003;
                }

                str_sql = "select parameter_id,condition_type,condition_text,cond_exttype,from_date "
                             + " from_date,to_date to_date,condition_extend,condition_order,userid,cond_type,cond_sql,searchable,elemindex from " + obj_db.configdb + "portal_sys_search_condition " + obj_db.nolock +
                          " where userid = '" + obj_user.user_kid.Replace("'", "''") + "' and search_id = '" + id + "' order by condition_order";
                int_err = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception _Exc)
            {
                obj_db.logerror(_Exc, "Fendetec.Application.search.getcondition", str_sql);
            }
            return int_err;
        }

        #endregion

        #region execute

        /// <summary>
        /// Finds the first version listed for this search under type 2104, loads it, and asks it
        /// for the parameter list of this object and relationship. With no version the list stays
        /// null, so every datatype lookup is empty and no condition rows are written. Returns the
        /// first failing code from getversions or load.
        /// </summary>
        private int getparametersds(out DataSet obj_parameters)
        {
            obj_parameters = null;
            string str_versionid = "";
            DataSet obj_dsversion = null;
            int int_err = -1;
            try
            {
                version obj_version = new version();
                obj_version.db = obj_db;
                obj_version.loggedinuser = obj_user;
                int_err = obj_version.getversions(id, "2104", out obj_dsversion);
                if (int_err != 0)
                {
                    return int_err;
                }

                if (obj_dsversion != null)
                {
                    if (obj_dsversion.Tables[0].Rows.Count > 0)
                    {
                        // Only column 0 of the first row is used, so the order in which
                        // getversions returns versions decides which one applies.
                        str_versionid = obj_dsversion.Tables[0].Rows[0][0].ToString();
                    }
                    obj_dsversion.Dispose();
                }
                else
                {
                    int_err = 0;
                }
                obj_dsversion = null;

                if (str_versionid != "" && str_versionid != null)
                {
                    int_err = obj_version.load(str_versionid);
                    if (int_err != 0)
                    {
                        return int_err;
                    }
                    obj_version.getparameters(objecttype, objectid, relationshipid, out obj_parameters);
                }
                obj_version.Dispose();
                obj_version = null;
            }
            catch (Exception _Exc)
            {
                obj_db.logerror(_Exc, "Fendetec.Application.search.getparametersds", "");
            }
            finally
            {
                if (obj_dsversion != null)
                {
                    obj_dsversion.Dispose();
                }
                obj_dsversion = null;
            }
            return int_err;
        }

        /// <summary>
        /// Adds the per-search placeholders to the variable table and replaces any existing key.
        /// With int_from 1 each holder takes countholder_value, otherwise dataholder_value. When no
        /// set comes back, or it has no rows, the table is left unchanged.
        /// </summary>
        private void addcustomholders(int int_from)
        {
            string str_sql = "select placeholder_name,dataholder_value,countholder_value from " + obj_db.configdb + "portal_sys_search_placeholders " + obj_db.nolock + "" +
            " where search_id='" + id + "'";
            DataSet ds_lookups = null;
            obj_db.GetDataSet(str_sql, out ds_lookups);
            if (ds_lookups != null)
            {
                if (ds_lookups.Tables[0].Rows.Count > 0)
                {
                    if (obj_datatable == null)
                    {
                        obj_datatable = new Hashtable();
                    }
                    for (int i = 0; i < ds_lookups.Tables[0].Rows.Count; i++)
                    {
                        string str_key = ds_lookups.Tables[0].Rows[i][0].ToString();
                        string str_value = "";
                        // Example: a holder whose data value is a column list and whose count
                        // value is a count expression gets the count expression only while
                        // building the count query.
                        if (int_from == 1)
                        {
                            str_value = ds_lookups.Tables[0].Rows[i][2].ToString();
                        }
                        else
                        {
                            str_value = ds_lookups.Tables[0].Rows[i][1].ToString();
                        }

                        if (obj_datatable.ContainsKey(str_key))
                        {
                            obj_datatable.Remove(str_key);
                        }
                        obj_datatable.Add(str_key, str_value);
                    }
                }
                ds_lookups.Dispose();
            }
            ds_lookups = null;
        }

        /// <summary>
        /// A variant that also fills the column and outer holders and clears {O0} and {W0}, so its
        /// output runs as it stands without paging. A non-empty str_columnname replaces {S1} and
        /// forces distinct * for {S0}; otherwise the search's own holders are used. The
        /// str_extracondition parameter hides the field of the same name, so {W1} uses the
        /// argument, while setvariables still reads the field.
        /// </summary>
        private int getformattedsql(string str_columnname, string str_extracondition, string str_searchsql, int int_from, out string str_sql)
        {

            string str_viewcondition = "";
            setvariables(str_searchsql);
            addcustomholders(int_from);

            placeholder obj_form = new placeholder();

            obj_form.variabletable = obj_datatable;
            obj_form.loggedinuser = obj_user;
            obj_form.db = obj_db;

            if (objecttype == "2001")
            {
                //DMS View

                obj_form.dmsviewincludeid = includeid;
            }
            string str_tmpsql = str_searchsql;

            str_viewcondition = userwheresql;

            if (str_extracondition != "")
            {
                if (str_viewcondition != "")
                {
                    str_viewcondition = str_viewcondition + " and ";
                }
                str_viewcondition = str_viewcondition + "(" + str_extracondition + ")";
            }
            if (str_viewcondition == "")
            {
                str_viewcondition = "(1=1)";
            }

            str_tmpsql = str_tmpsql.Replace("{W1}", str_viewcondition);
            obj_form.formatsql(str_tmpsql, out str_sql);

            // The column override is applied after the formatter runs, so variables inside
            // str_columnname are not resolved.
            if (str_columnname != "" && str_columnname != null)
            {
                str_sql = str_sql.Replace("{S1}", str_columnname);
                str_sql = str_sql.Replace("{S0}", "distinct *");
            }
            else
            {
                str_sql = str_sql.Replace("{S1}", columnplaceholder);
                str_sql = str_sql.Replace("{S0}", getouterplaceholder());
            }

            // Clearing {O0} and {W0} without appending means this SQL has no external sort and no
            // row-range filter.
            str_sql = str_sql.Replace("{O0}", "");
            str_sql = str_sql.Replace("{W0}", "");

            obj_form.Dispose();
            obj_form = null;

            if (glbfunctions.debugmode() == 1)
            {
                errorlogger.logmessage(str_sql);
            }

            return 0;
        }

        public int formattedsql(string str_columnname, string str_extracondition, int int_from, out string str_sql)
        {
            return getformattedsql(str_columnname, str_extracondition, mastersearchsql, int_from, out str_sql);
        }

        /// <summary>
        /// Runs the unpaged variant with data holder values, int_from 2, and returns the raw data
        /// set. Returns -1 and a null set when nothing is loaded.
        /// </summary>
        public int exportdata(string str_columnname, string str_extracondition, out DataSet obj_dataset)
        {
            string str_sql = "";
            obj_dataset = null;
            int int_err = -1;

            if (ifexists == true)
            {
                formattedsql(str_columnname, str_extracondition, 2, out str_sql);
                int_err = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            return int_err;
        }

        #endregion

        #region Dispose Functions
        /// <summary>
        /// Releases owned objects once, on the explicit path only: the tags, the variable table and
        /// the search row. The database and user references are cleared but not disposed, because
        /// they come from outside. A call with false does nothing and leaves IsDisposed false.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    if (obj_globaltag != null)
                    {
                        obj_globaltag.Dispose();
                    }
                    obj_globaltag = null;
                    if (obj_datatable != null)
                    {
                        obj_datatable.Clear();
                    }
                    obj_datatable = null;
                    obj_user = null;
                    obj_db = null;
                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            // SuppressFinalize tells the runtime that no finalization is needed after explicit
            // disposal.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
