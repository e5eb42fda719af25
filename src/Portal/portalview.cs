/*
 * Holds one portal view record as a one-row DataSet and provides the database, access, event and
 * XML transfer work for it. load selects the view by id and tenant into obj_dataset and then runs
 * checkaccess. The column properties read that row by position, so their indexes follow the order
 * of selectedcolumns. add, edit, delete, updatecontent and addrights write to portal_views and its
 * related tables, then call raisevent, which turns the loaded row into the event model; a row must
 * therefore be loaded before they raise their event. export writes an Object element holding View,
 * Security and tags, and import reads the same shape back through addportalview. Most methods
 * return an int status where 0 is success and -1 follows a logged exception.
 */
namespace Fendetec.Portal {
	using System;
	using System.Data;
	using System.Collections;
	using System.Xml;
	using Fendetec.Util;
	using Fendetec.Security;
	using Fendetec.Messaging;
	using Fendetec.Global;
	public class portalview:IDisposable {
        /// <summary>
        /// Database helper that supplies the database prefixes (datadb, configdb, sessiondb), the
        /// lock hints, tenantid and query execution for every data method. It must be set before
        /// any such method is called.
        /// </summary>
        private Fendetec.Util.karomidb obj_db;
        private Fendetec.Security.user obj_user;
        /// <summary>
        /// Holds the current view as row 0 of its first table. It stays null until load or datarow
        /// runs, and load replaces it through the out parameter of GetDataSet.
        /// </summary>
        private System.Data.DataSet obj_dataset;
        private bool IsDisposed;
        /// <summary>
        /// Access result from the last load, through checkaccess, or from setaccess. It is not
        /// recomputed when the row changes any other way.
        /// </summary>
        private bool bool_hasaccess;
        /// <summary>
        /// Dispose sets this to null, so the object cannot do database work after it has been
        /// disposed.
        /// </summary>
        public karomidb db {
            get { return obj_db; }
            set { obj_db = value; }
        }
        public user loggedinuser {
            get { return obj_user; }
            set { obj_user = value; }
        }
        /// <summary>
        /// Clone copies only the parent's schema, not its rows, and ImportRow adds a copy of the
        /// given row. The result is a private one-row dataset that does not share rows with the
        /// parent. The row's columns must fit the schema of the parent's first table. Access is not
        /// checked here, so a caller that needs hasaccess sets it through setaccess.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row) {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        /// <summary>
        /// false, if object does not exist
        /// </summary>
        public bool ifexists {
            // Guard used by every column property and by delete, gettreeobject and
            // deleteviewrights. The short-circuit && means Tables[0] is only touched when a
            // dataset exists. A dataset that exists but has no row counts as missing, which is how
            // a load of an unknown id is told apart from a stored view.
            get {
                if (!(obj_dataset == null) && (obj_dataset.Tables[0].Rows.Count > 0))
                    return true;
                return false;
            }
        }
        #region " Standard columns "
        /// <summary>
        /// Each column property reads row 0 by position: index 0 is object_type and index 24 is
        /// access_type, in the order listed in selectedcolumns. Reordering that list moves every
        /// index. With no row, the string properties return null and the int properties return 0.
        /// </summary>
        public string objecttype {
            get {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                return null;
            }
        }
        public string name {
            get {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                return null;
            }
        }
        public string creator {
            get {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                return null;
            }
        }
        public string module_view_id {
            get {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                return null;
            }
        }
        public string id {
            get {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                return null;
            }
        }
        /// <summary>
        /// The cell is turned into a string before it is converted. A database null becomes an
        /// empty string, and Convert.ToInt32 throws a FormatException on that. The same applies to
        /// height, enabled, type and isdefault.
        /// </summary>
        public int position {
            get {
                if (ifexists)
                    return System.Convert.ToInt32(obj_dataset.Tables[0].Rows[0][5].ToString());
                return 0;
            }
        }
        public string url {
            get {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][6].ToString();
                return null;
            }
        }
        public int height {
            get {
                if (ifexists)
                    return System.Convert.ToInt32(obj_dataset.Tables[0].Rows[0][7].ToString());
                return 0;
            }
        }
        /// <summary>
        /// add always stores 1 in view_enabled. edit leaves the column unchanged.
        /// </summary>
        public int enabled {
            get {
                if (ifexists)
                    return System.Convert.ToInt32(obj_dataset.Tables[0].Rows[0][8].ToString());
                return 0;
            }
        }
        /// <summary>
        /// Per the add documentation, 1 is Normal, 3 is href and 2 is the html editor. actualurl
        /// and add choose their branch from this value.
        /// </summary>
        public int type {
            get {
                if (ifexists)
                    return System.Convert.ToInt32(obj_dataset.Tables[0].Rows[0][9].ToString());
                return 0;
            }
        }
        public string content {
            get {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][10].ToString();
                return null;
            }
        }
        public int isdefault {
            get {
                if (ifexists)
                    return System.Convert.ToInt32(obj_dataset.Tables[0].Rows[0][11].ToString());
                return 0;
            }
        }
        public string sql {
            get {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][12].ToString();
                return null;
            }
        }
        public string xslpath {
            get {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][13].ToString();
                return null;
            }
        }
        public string createddate {
            get {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][14].ToString();
                return null;
            }
        }
        public string title_bgcolor {
            get {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][15].ToString();
                return null;
            }
        }
        public string title_bgimage {
            get {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][16].ToString();
                return null;
            }
        }
        public string title_fontcolor {
            get {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][17].ToString();
                return null;
            }
        }
        public string body_bgcolor {
            get {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][18].ToString();
                return null;
            }
        }
        public string body_bgimage {
            get {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][19].ToString();
                return null;
            }
        }
        public string body_fontcolor {
            get {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][20].ToString();
                return null;
            }
        }
        public string categoryid {
            get {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][21].ToString();
                return null;
            }
        }
        public string actualurl {
            get {
                // Types 1 and 2 both point at the client view page with the view id appended, and
                // type 3 passes the stored url through createurl. Any other type gives an empty
                // string. Example: type 1 with id "v1" gives
                // createurl("/portal/client/view/default.aspx") followed by "&viewid=v1".
                if (ifexists) {
                    string str_res = "";
                    if (type == 1)
                        str_res = obj_db.serverconfig.createurl("/portal/client/view/default.aspx") + "&viewid=" + this.id;
                    else if (type == 3)
                        str_res = obj_db.serverconfig.createurl(url);
                    else if (type == 2)
                        str_res = obj_db.serverconfig.createurl("/portal/client/view/default.aspx") + "&viewid=" + this.id;
                    return str_res;
                }
                return "";
            }
        }
        /// <summary>
        /// int.TryParse sets int_res to 0 when it fails, so the result is set back to 1 afterwards.
        /// A null or non-numeric editor_type therefore reads as 1, the same default used when no
        /// row is loaded and when getviewdetails imports a view.
        /// </summary>
        public int editortype {
            get {
                int int_res = 1;
                if (ifexists) {
                    if (!int.TryParse(obj_dataset.Tables[0].Rows[0][22].ToString(), out int_res))
                        int_res = 1;
                }
                return int_res;
            }
        }
        public string viewlocaleid {
            get {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][23].ToString();
                return null;
            }
        }
        public string accesstype {
            get {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][24].ToString();
                return null;
            }
        }
        /// <summary>
        /// Reflects only the last load or setaccess call. It is not recomputed when the data
        /// changes.
        /// </summary>
        public bool hasaccess {
            get { return this.bool_hasaccess; }
        }
        /// <summary>
        /// Sets access without a query, for objects filled through datarow instead of load.
        /// </summary>
        internal void setaccess(bool bool_access) {
            this.bool_hasaccess = bool_access;
        }
        #endregion
        /// <summary>
        /// 25 columns, indexes 0 to 24. The positional properties rely on this exact order, so a
        /// column can only be added at the end without shifting the existing indexes.
        /// </summary>
        public string selectedcolumns {
            get { return "object_type,view_name,view_creator,module_view_id,view_id,view_position,view_url,view_height,view_enabled,view_type,view_content,view_isdefault,view_sql,view_xslpath,view_created_date,view_title_bgcolor,view_title_bgimage,view_title_fontcolor,view_body_bgcolor,view_body_bgimage,view_body_fontcolor,view_category_id,editor_type,view_localeid,access_type"; }
        }
        /// <summary>
        /// Returns false without a query when no view is loaded. Otherwise usermodules.checkaccess
        /// decides, working on portal_view_users with view_user_group_id and view_user_type as the
        /// group and type columns. The filter limits it to this view and the current tenant, and
        /// the id is quote-doubled by sqlencode.
        /// </summary>
        public bool checkaccess() {
            bool bool_res = false;
            DataSet obj_ds = null;
            try {
                if (ifexists) {
                    Fendetec.Security.usermodules obj_modules = new usermodules();
                    obj_modules.loggedinuser = obj_user;
                    obj_modules.db = obj_db;
                    obj_modules.checkaccess(obj_user.user_kid, "portal_view_users", "view_id", obj_db.datadb, "view_user_group_id", "view_user_type", "portal_view_users.view_id='" + sqlencode(this.id) + "' and portal_view_users.tenant_id='" + obj_db.tenantid + "'", out bool_res);
                    obj_modules.Dispose();
                    obj_modules = null;
                    if (!(obj_ds == null))
                        obj_ds.Dispose();
                    obj_ds = null;
                }

            }
            catch (Exception exp) {
                Fendetec.Util.errorlogger.logerror(exp);
                // The exception is logged and then rethrown, so load's catch also receives it and
                // load returns -1.
                throw;
            }
            finally {
                if (!(obj_ds == null))
                    obj_ds.Dispose();
                obj_ds = null;
            }
            return bool_res;
        }
        /// <summary>
        /// Returns the status of GetDataSet. A missing id can still give 0 with ifexists false, and
        /// import relies on that to tell a new view from a stored one. checkaccess runs after every
        /// load, so hasaccess is refreshed and becomes false when no row was found. Single quotes
        /// in the id are doubled.
        /// </summary>
        public int load(string str_viewid) {
            string str_sql = "";
            int int_res = -1;
            try {
                str_sql = "select " + this.selectedcolumns + " from " + obj_db.datadb + "portal_views portal_views " + obj_db.nolock + " where view_id='" + str_viewid.Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "'";
                int_res = obj_db.GetDataSet(str_sql, out obj_dataset);
                bool_hasaccess = checkaccess();
            }
            catch (Exception exp) {
                obj_db.logerror(exp, "Fendetec.Portal.portalview.load", str_sql);
                int_res = -1;
            }
            return int_res;
        }
        /// <summary>
        /// Needs a loaded view, because this.id is read first. With no row, id is null, Replace
        /// throws, and the method logs the error and returns -1. If the count finds no row with
        /// that id, the update and event are skipped and the count query's status is returned.
        /// </summary>
        public int updatecontent(string str_content) {
            int int_res = -1;
            string obj_sql = "";
            string str_count = "";
            string str_viewid = "";
            try {
                str_viewid = this.id.Replace("'", "''");
                int_res = obj_db.GetSingleValue("select count(*) from " + obj_db.datadb + "portal_views " + obj_db.nolock + " where view_id ='" + str_viewid + "'", 0, out str_count);
                // The count query returns its value as a string. str_count must hold a number here
                // or Convert.ToInt32 throws into the catch.
                if (System.Convert.ToInt32(str_count) > 0)
                {
                    obj_sql = "Update " + obj_db.datadb + "portal_views " + obj_db.rowlock + " set view_content = N'" + str_content.Replace("'", "''") + "' where view_id = '" + str_viewid + "'";
                    int_res = obj_db.Execute(obj_sql);
                    if (int_res != 0)
                        return int_res;
                    // The in-memory row is not reloaded after the update, so the event model
                    // carries the content from before the update.
                    int_res = this.raisevent("00E0055");
                    if (int_res != 0)
                        return int_res;
                }
            }
            catch (Exception exp) {
                obj_db.logerror(exp, "Fendetec.Portal.portalview.updatecontent", obj_sql);
                int_res = -1;
            }
            return int_res;
        }

        /// <summary>
        /// Maps view columns onto the shared object-list shape: the id is used for both primaryid
        /// and objectid, the name for both objectname and displayname, and the creator's last name
        /// for createdby. mode and module_linked are fixed at 0, and objecttype is fixed at '0002',
        /// the code this class uses for views everywhere.
        /// </summary>
        private string allobjectscolumn {
            get { return "portal_views.view_id \"primaryid\",portal_views.view_id \"objectid\",portal_views.view_name \"objectname\",portal_views.view_name \"displayname\",portal_user.user_lastname \"createdby\",portal_views.view_created_date \"createddate\",0 \"mode\",cast(0 as int) \"module_linked\",cast('0002' as varchar(20)) \"objecttype\""; }
        }
        /// <summary>
        /// Reads the first column of every row in obj_ds as a view id and returns those views,
        /// sorted by name, in obj_portalviewds. Because of the inner join on portal_user, a view
        /// whose creator has no portal_user row is left out. An input table with no rows returns -1
        /// and leaves obj_portalviewds null.
        /// </summary>
        public int getobjects(ref DataSet obj_ds, out DataSet obj_portalviewds) {
            obj_portalviewds = null;
            int int_res = -1;
            string str_sql = "";
            string str_objectid = "";
            try {
                if (obj_ds.Tables[0].Rows.Count > 0) {
                    // Builds a comma-separated list of quoted ids. Example: rows "a" and "b" give
                    // 'a' , 'b'. Each id passes through sqlencode, so a null cell becomes ''.
                    for (int int_pos = 0; int_pos < System.Convert.ToInt32(obj_ds.Tables[0].Rows.Count); int_pos++) {
                        if (int_pos == 0)
                            str_objectid = "'" + sqlencode(obj_ds.Tables[0].Rows[int_pos][0].ToString()) + "'";
                        else if (int_pos != 0)
                            str_objectid = str_objectid + " , '" + sqlencode(obj_ds.Tables[0].Rows[int_pos][0].ToString()) + "'";
                    }
                }
                if (obj_ds.Tables[0].Rows.Count > 0) {
                    str_sql = "select " + this.allobjectscolumn + " from " + obj_db.datadb + "portal_views portal_views " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid = portal_views.view_creator " + "where portal_views.view_id in (" + str_objectid + ") order by view_name";
                    int_res = obj_db.GetDataSet(str_sql, out obj_portalviewds);
                    if (int_res != 0)
                        return int_res;
                }
                else {
                    // An empty input table counts as failure and no query is run.
                    int_res = -1;
                    return int_res;
                }
            }
            catch (Exception exp) {
                obj_db.logerror(exp, "Fendetec.Portal.portalview.getobjects", str_sql);
                int_res = -1;
            }
            return int_res;
        }
        /// <summary>
        /// add a new view object
        /// </summary>
        /// <param name="str_viewid"></param>
        /// <param name="str_name"></param>
        /// <param name="str_creator"></param>
        /// <param name="str_url"></param>
        /// <param name="int_height"></param>
        /// <param name="int_position"></param>
        /// <param name="str_content"></param>
        /// <param name="int_type">1 -- Normal, 3 -- href, 2 -- hmlEditor</param>
        /// <param name="str_viewlocaleid"></param>
        /// <param name="str_viewsql"></param>
        /// <param name="str_viewxslpath"></param>
        /// <param name="int_editortype"></param>
        /// <param name="int_accesstype"></param>
        /// <returns></returns>
        public int add(string str_viewid, string str_name, string str_creator, string str_url, int int_height, int int_position,
            string str_content, int int_type, string str_titletxcolor, string str_titlebgcolor, string str_titlebgimage,
            string str_bodytxcolor, string str_bodybgcolor, string str_bodybgimage, string str_cateid, string str_viewsql,
            string str_viewxslpath, int int_editortype, string str_viewlocaleid, int int_accesstype) {
            // Flow: count other views that already use the name, build the insert for the given
            // type, run it with the view sql and xsl path bound as parameters, reload the view,
            // then raise event 00E0013. A name used by another view returns 4001 and nothing is
            // inserted.
            int int_res = -1;
            string str_sql = "";
            string str_count = "";
            try {
                // Only views with a different id are counted, so re-adding a view under its own id
                // does not collide with itself. The count is checked further down, after the
                // insert text has been built.
                str_sql = "select count(*) from " + obj_db.datadb + "portal_views " + obj_db.nolock + " where " + " view_id <> '" + sqlencode(str_viewid) + "' and view_name = N'" + str_name.Replace("'", "''") + "'";
                int_res = obj_db.GetSingleValue(str_sql, 0, out str_count);
                if (int_res != 0)
                    return int_res;
                // Types 1 and 3 store the url and an empty content. Type 2 stores the content and
                // editor_type instead of the url.
                if ((int_type == 1 || int_type == 3)) {
                    // view_creator is taken from the logged-in user's user_kid, not from
                    // str_creator. view_enabled is set to 1, module_view_id to 0 and
                    // view_created_date to getdate(). The two trailing ? placeholders are view_sql
                    // and view_xslpath, which dbparameters.execute receives in that order.
                    str_sql = "" + " insert into " + obj_db.datadb + "portal_views" + obj_db.rowlock + " (object_type,view_name,view_creator,module_view_id,view_id,view_position,view_url,view_height,view_enabled,view_type,view_content,view_created_date,view_title_bgcolor, view_title_bgimage, view_title_fontcolor, view_body_bgcolor, view_body_bgimage, view_body_fontcolor,view_category_id,tenant_id,view_localeid,access_type,view_sql,view_xslpath)" + " values " + " ('0002',N'" + str_name.Replace("'", "''") + "','" + obj_user.user_kid + "'" + ",0,'" + str_viewid.Replace("'", "''") + "'," + int_position + ",N'" + str_url.Replace("'", "''") + "'," + int_height + ",1," + int_type + ",'',getdate(),N'" + str_titlebgcolor.Replace("'", "''") + "',N'" + sqlencode(str_titlebgimage) + "',N'" + str_titletxcolor.Replace("'", "''") + "',N'" + sqlencode(str_bodybgcolor) + "',N'" + sqlencode(str_bodybgimage) + "',N'" + str_bodytxcolor.Replace("'", "''") + "','" + str_cateid.Replace("'", "''") + "','" + obj_db.tenantid + "','" + sqlencode(str_viewlocaleid) + "'," + int_accesstype + ",?,?)";
                }
                else if (int_type == 2) {
                    str_sql = "" + "insert into " + obj_db.datadb + "portal_views" + obj_db.rowlock + "  (object_type,view_name,view_creator,module_view_id,view_id,view_position,view_content,view_height,view_enabled,view_type,view_created_date,view_title_bgcolor, view_title_bgimage, view_title_fontcolor, view_body_bgcolor, view_body_bgimage, view_body_fontcolor,view_category_id,editor_type,tenant_id,view_localeid,access_type,view_sql,view_xslpath)" + " values " + " ('0002',N'" + str_name.Replace("'", "''") + "','" + obj_user.user_kid + "'" + ",0,'" + str_viewid.Replace("'", "''") + "'," + int_position + ",N'" + str_content.Replace("'", "''") + "'" + "," + int_height + ",1," + int_type + ",getdate()" + ",N'" + str_titlebgcolor.Replace("'", "''") + "',N'" + sqlencode(str_titlebgimage) + "',N'" + str_titletxcolor.Replace("'", "''") + "',N'" + str_bodybgcolor.Replace("'", "''") + "',N'" + sqlencode(str_bodybgimage) + "',N'" + str_bodytxcolor.Replace("'", "''") + "',";
                    // The insert text is finished on a second line: category, editor type, tenant,
                    // locale, access type and the same two placeholders for view_sql and
                    // view_xslpath.
                    str_sql = str_sql + "'" + str_cateid.Replace("'", "''") + "'," + int_editortype + ",'" + obj_db.tenantid + "','" + sqlencode(str_viewlocaleid) + "'," + int_accesstype + ",?,?)";
                }
                int int_count = 0;
                if (str_sql != "" && int.TryParse(str_count, out int_count)) {
                    if (int_count == 0) {
                        // This runs only when the count parsed as an integer and was 0, which
                        // means no other view has this name.
                        int_res = Fendetec.Util.dbparameters.execute(obj_db, str_sql, str_viewsql, str_viewxslpath);
                        if (int_res == 0) {
                            // The reload fills obj_dataset, which raisevent needs to build its
                            // model and this.id. It also refreshes hasaccess.
                            int_res = this.load(str_viewid);
                            if (int_res != 0)
                                return int_res;
                            int_res = this.raisevent("00E0013");
                        }
                    }
                    else {
                        // Status returned when the name is already used by another view.
                        int_res = 4001;
                    }
                }

            }
            catch (Exception exp) {
                this.obj_db.logerror(exp, "Fendetec.Portal.portalview.add", str_sql);
                int_res = -1;
            }
            return int_res;
        }
        /// <summary>
        /// edit view object
        /// </summary>
        /// <param name="str_viewid"></param>
        /// <param name="str_name"></param>
        /// <param name="str_creator"></param>
        /// <param name="str_url"></param>
        /// <param name="str_content"></param>
        /// <param name="int_type">1 -- Normal, 3 -- href, 2 -- hmlEditor</param>
        /// <param name="int_height"></param>
        /// <param name="int_position"></param>
        /// <param name="int_editortype"></param>
        /// <param name="int_accesstype"></param>
        /// <returns></returns>
        public int edit(string str_viewid, string str_name, string str_creator, string str_url, string str_content, int int_type, int int_height, int int_position, int int_editortype, int int_accesstype) {
            string str_sql = "";
            int int_res = 0;
            try {
                if ((int_type == 1 || int_type == 3)) {
                    // The id and every text value are quote-doubled through sqlencode. The numbers
                    // are inserted as they are.
                    str_sql = "" + "Update " + obj_db.datadb + "portal_views" + obj_db.rowlock + "Set object_type = '0002', view_name = N'" + sqlencode(str_name) + "', view_creator = '" + sqlencode(str_creator) + "', view_url = N'" + sqlencode(str_url) + "', " + "view_content= N'" + sqlencode(str_content) + "' , module_view_id = 0 ," + "view_position = " + int_position + ", view_height = " + int_height + ",view_type = " + int_type + ",access_type=" + int_accesstype + " Where view_id = '" + sqlencode(str_viewid) + "'";
                }
                else if (int_type == 2) {
                    str_sql = "" + "Update " + obj_db.datadb + "portal_views" + obj_db.rowlock + "Set object_type = '0002', view_name = N'" + sqlencode(str_name) + "', view_creator = '" + sqlencode(str_creator) + "', " + "module_view_id = 0 ," + "view_position = " + int_position + ", view_height = " + int_height + ",view_type = " + int_type + ",editor_type=" + int_editortype + ",access_type=" + int_accesstype + " Where view_id = '" + sqlencode(str_viewid) + "'";
                }
                if (str_sql != "") {
                    int_res = obj_db.Execute(str_sql);
                    if (int_res == 0) {
                        int_res = this.raisevent("00E0014");
                    }
                }
            }
            catch (Exception exp) {
                this.obj_db.logerror(exp, "Fendetec.Portal.portalview.edit", str_sql);
                int_res = -1;
            }
            return int_res;
        }
        /// <summary>
        /// escape a value for use in a quoted sql literal
        /// </summary>
        /// <param name="str_value"></param>
        /// <returns></returns>
        private static string sqlencode(string str_value) {
            if (str_value == null)
                return "";
            return str_value.Replace("'", "''");
        }
        /// <summary>
        /// delete object
        /// </summary>
        /// <returns></returns>
        public int delete() {
            int int_res = -1;
            string str_sql = "";
            try {
                if (!this.ifexists)
                    return 4002;
                // The procedure argument is passed as a quoted SQL literal, with the id
                // quote-doubled inside the quotes.
                int_res = obj_db.ExecuteProcedure(obj_db.datadb + "portal_admin_deleteview", "'" + sqlencode(this.id) + "'");
                if (int_res != 0)
                    return int_res;
                str_sql = "delete from " + obj_db.datadb + "portal_viewlinks" + obj_db.rowlock + " where view_id='" + sqlencode(this.id) + "'";
                int_res = obj_db.Execute(str_sql);
                if (int_res != 0)
                    return int_res;
                // Layout and tree items sit in configdb, not datadb. They are matched on the
                // object id together with the view type code 0002.
                str_sql = "delete from " + obj_db.configdb + "portal_layout " + obj_db.rowlock + " where robject_id='" + sqlencode(this.id) + "' and robject_type='0002'";
                int_res = obj_db.Execute(str_sql);
                if (int_res != 0)
                    return int_res;
                str_sql = "delete from " + obj_db.configdb + "appl_treeitems " + obj_db.rowlock + " where objectid='" + this.id.Replace("'", "''") + "' and objecttype='0002'";
                int_res = obj_db.Execute(str_sql);
                if (int_res != 0)
                    return int_res;
                int_res = this.raisevent("00E0015");
                if (int_res != 0)
                    return int_res;
            }
            catch (Exception exp) {
                this.obj_db.logerror(exp, "Fendetec.Portal.portalview.delete", str_sql);
                int_res = -1;
            }
            return int_res;
        }
        /// <summary>
        /// get tree object
        /// </summary>
        /// <param name="obj_ds"></param>
        /// <returns></returns>
        public int gettreeobject(out DataSet obj_ds) {
            obj_ds = null;
            int int_res = -1;
            string obj_sql = "";
            try {
                if (!this.ifexists)
                    return 4002;
                obj_sql = "select tree_name from " + obj_db.configdb + "appl_treeitems appl_treeitems " + obj_db.nolock + " inner join " + obj_db.configdb + "appl_tree appl_tree " + obj_db.nolock + " on appl_tree.tree_id=appl_treeitems.treeid " + "and objectid='" + this.id.Replace("'", "''") + "' and objecttype='0002'";
                int_res = obj_db.GetDataSet(obj_sql, out obj_ds);
            }
            catch (Exception exp) {
                obj_db.logerror(exp, "Fendetec.Portal.portalview.gettreeobject", obj_sql);
                int_res = -1;
            }
            return int_res;
        }
        /// <summary>
        /// import an xml to portalview object
        /// </summary>
        /// <param name="str_xml"></param>
        /// <returns></returns>
        public int import(string str_xml) {
            // The target id comes from the id attribute of the Object element. A view already
            // stored under that id is deleted before the new one is added. The values add refuses
            // are checked first, so such an import leaves the stored view in place.
            int int_res = -1;
            try {
                string str_viewid = "";
                System.Xml.XmlDocument obj_xmldoc = new System.Xml.XmlDocument();
                obj_xmldoc.LoadXml(str_xml);
                // The //Object path matches an Object element at any depth. The id attribute is
                // the only value read from it.
                System.Xml.XmlNode obj_node = obj_xmldoc.SelectSingleNode("//Object");
                Fendetec.Util.xmlutil.getattribute(null, obj_node, "id", out str_viewid);
                // A load that finds no row still returns 0. ifexists then decides between
                // replacing a stored view and adding a new one.
                int_res = this.load(str_viewid);
                if (int_res != 0)
                    return int_res;
                if (this.ifexists) {
                    XmlNode obj_viewnode = obj_xmldoc.SelectSingleNode("//Object/View");
                    string str_value = "";
                    int int_value = 0;
                    // These are the three attributes that getviewdetails turns into numbers with
                    // Convert.ToInt32. Checking them here stops a bad value before the stored view
                    // is deleted.
                    foreach (string str_attribute in new string[] { "height", "position", "type" }) {
                        Fendetec.Util.xmlutil.getattribute(null, obj_viewnode, str_attribute, out str_value);
                        if (!int.TryParse(str_value, out int_value))
                            return -1;
                    }
                    // int_value now holds type. add stores types 1, 2 and 3 only.
                    if (int_value < 1 || int_value > 3)
                        return -1;
                    Fendetec.Util.xmlutil.getattribute(null, obj_viewnode, "name", out str_value);
                    DataSet obj_names = null;
                    // Uses the same name test as add, but with bound parameters, so the 4001
                    // refusal from add cannot happen after the delete. A new view skips this
                    // block, and add then does the name check itself.
                    Fendetec.Util.dbparameters.getdataset(obj_db, "select count(*) from " + obj_db.datadb + "portal_views " + obj_db.nolock + " where view_id <> ? and view_name = ?", out obj_names, str_viewid, str_value);
                    int_value = Convert.ToInt32(obj_names.Tables[0].Rows[0][0]);
                    obj_names.Dispose();
                    if (int_value > 0)
                        return portalcontants.PORTAL_VIEW_ALREADYEXISTS;
                    // The delete runs only after every check has passed. The import then adds the
                    // view again under the same id.
                    int_res = this.delete();
                    if (int_res != 0)
                        return int_res;
                }
                int_res = this.addportalview(obj_xmldoc, str_viewid);
                if (int_res != 0)
                    return int_res;
                // Event 00E0057 is raised for the import as a whole. addrights also raises it once
                // for each rights row it inserts.
                int_res = raisevent("00E0057");
                if (int_res != 0)
                    return int_res;
                obj_xmldoc = null;
                obj_node = null;
            }
            catch (Exception exp) {
                obj_db.logerror(exp, "Fendetec.Portal.portalview.import", "");
                int_res = -1;
            }
            return int_res;
        }
        /// <summary>
        /// add view with its users and tags
        /// </summary>
        /// <param name="obj_xmldoc"></param>
        /// <param name="str_viewid"></param>
        /// <returns></returns>
        private int addportalview(System.Xml.XmlDocument obj_xmldoc, string str_viewid) {
            int int_res = -1;
            try {
                int_res = this.getviewdetails(obj_xmldoc, str_viewid);
                if (int_res != 0)
                    return int_res;
                int_res = this.addviewusers(obj_xmldoc);
                if (int_res != 0)
                    return int_res;
                int_res = this.addlangtags(obj_xmldoc);
                if (int_res != 0)
                    return int_res;
            }
            catch (Exception exp) {
                obj_db.logerror(exp, "Fendetec.Portal.portalview.import", "");
                int_res = -1;
            }
            return int_res;
        }

        /// <summary>
        /// The tags element is optional. When it is missing, nothing is written and 0 is returned.
        /// Otherwise globaltagbytag.importtag stores the tags under this view's id and type 0002.
        /// </summary>
        private int addlangtags(System.Xml.XmlDocument obj_xmldoc) {
            int int_res = 0;
            try {
                XmlNode obj_tagnode = obj_xmldoc.SelectSingleNode("//Object/tags");
                if (!(obj_tagnode == null)) {
                    globaltagbytag obj_tagsclass = new globaltagbytag();
                    obj_tagsclass.db = this.obj_db;
                    obj_tagsclass.loggedinuser = this.obj_user;
                    obj_tagsclass.objectid = this.id;
                    obj_tagsclass.objecttype = "0002";
                    obj_tagsclass.importtag(ref obj_tagnode);
                    obj_tagsclass.Dispose();
                }
                obj_tagnode = null;
            }
            catch (Exception exp) {
                obj_db.logerror(exp, "Fendetec.Portal.portalview.addlangtags", "");
                int_res = -1;
            }
            return int_res;
        }
        /// <summary>
        /// add view details
        /// </summary>
        /// <param name="obj_xmldoc"></param>
        /// <param name="str_viewid"></param>
        /// <returns></returns>
        private int getviewdetails(System.Xml.XmlDocument obj_xmldoc, string str_viewid) {
            int int_res = -1;
            string str_viewname = "";
            string str_viewcreator = "";
            string str_url = "";
            string str_height = "";
            string str_position = "";
            string str_content = "";
            string str_type = "";
            string str_titlefontcolor = "";
            string str_titlebgcolor = "";
            string str_titlebgimage = "";
            string str_bodyfontcolor = "";
            string str_bodybgcolor = "";
            string str_bodybgimage = "";
            string str_cateid = "";
            string str_viewsql = "";
            string str_viewxslpath = "";
            int int_editortype = 1;
            string str_editortype = "";
            string str_viewlocaleid = "";
            string str_accesstype = "";
            int int_accesstype = 0;
            try {
                XmlNode obj_node = obj_xmldoc.SelectSingleNode("//Object/View");
                Fendetec.Util.xmlutil.getattribute(null, obj_node, "name", out str_viewname);
                Fendetec.Util.xmlutil.getattribute(null, obj_node, "creator", out str_viewcreator);
                Fendetec.Util.xmlutil.getattribute(null, obj_node, "url", out str_url);
                Fendetec.Util.xmlutil.getattribute(null, obj_node, "height", out str_height);
                Fendetec.Util.xmlutil.getattribute(null, obj_node, "position", out str_position);
                Fendetec.Util.xmlutil.getattribute(null, obj_node, "content", out str_content);
                Fendetec.Util.xmlutil.getattribute(null, obj_node, "type", out str_type);
                Fendetec.Util.xmlutil.getattribute(null, obj_node, "type", out str_type);
                Fendetec.Util.xmlutil.getattribute(null, obj_node, "titlefontcolor", out str_titlefontcolor);
                Fendetec.Util.xmlutil.getattribute(null, obj_node, "titlebgcolor", out str_titlebgcolor);
                Fendetec.Util.xmlutil.getattribute(null, obj_node, "titlebgimage", out str_titlebgimage);
                Fendetec.Util.xmlutil.getattribute(null, obj_node, "bodyfontcolor", out str_bodyfontcolor);
                Fendetec.Util.xmlutil.getattribute(null, obj_node, "bodybgcolor", out str_bodybgcolor);
                Fendetec.Util.xmlutil.getattribute(null, obj_node, "bodybgimage", out str_bodybgimage);
                Fendetec.Util.xmlutil.getattribute(null, obj_node, "categoryid", out str_cateid);
                Fendetec.Util.xmlutil.getattribute(null, obj_node, "sql", out str_viewsql);
                Fendetec.Util.xmlutil.getattribute(null, obj_node, "xslpath", out str_viewxslpath);
                Fendetec.Util.xmlutil.getattribute(null, obj_node, "editortype", out str_editortype);
                Fendetec.Util.xmlutil.getattribute(null, obj_node, "viewlocaleid", out str_viewlocaleid);
                Fendetec.Util.xmlutil.getattribute(null, obj_node, "accesstype", out str_accesstype);
                obj_node = null;
                if (!int.TryParse(str_accesstype, out int_accesstype))
                    int_accesstype = 1;

                if (!int.TryParse(str_editortype, out int_editortype))
                    int_editortype = 1;
                int_res = add(str_viewid, str_viewname, str_viewcreator, str_url, System.Convert.ToInt32(str_height), System.Convert.ToInt32(str_position), str_content, System.Convert.ToInt32(str_type), str_titlefontcolor, str_titlebgcolor, str_titlebgimage, str_bodyfontcolor, str_bodybgcolor, str_bodybgimage, str_cateid, str_viewsql, str_viewxslpath, int_editortype, str_viewlocaleid, int_accesstype);
                if (int_res != 0)
                    return int_res;
                // add has already loaded the view after inserting it. This load runs again and
                // returns the final status.
                int_res = this.load(str_viewid);
            }
            catch (Exception exp) {
                obj_db.logerror(exp, "Fendetec.Portal.page.getpagedetails", "");
                int_res = -1;
            }
            return int_res;
        }
        /// <summary>
        /// get view xml
        /// </summary>
        /// <param name="str_viewxml"></param>
        /// <returns></returns>
        private int getportalviewxml(out string str_viewxml) {
            str_viewxml = "";
            int int_res = 0;
            // The attribute names written here must match the ones getviewdetails reads on import.
            // The text values pass through encodexml. The ids and numbers are inserted as stored.
            str_viewxml = "<View id=\"" + this.id + "\" name =\"" + Fendetec.Util.glbfunctions.encodexml(this.name) + "\" creator=\"" + Fendetec.Util.glbfunctions.encodexml(this.creator) + "\" url =\"" + Fendetec.Util.glbfunctions.encodexml(this.url) + "\" height=\"" + this.height + "\" position=\"" + this.position + "\" content =\"" + Fendetec.Util.glbfunctions.encodexml(this.content) + "\" type=\"" + this.type + "\" titlefontcolor=\"" + Fendetec.Util.glbfunctions.encodexml(this.title_fontcolor) + "\" titlebgcolor=\"" + Fendetec.Util.glbfunctions.encodexml(this.title_bgcolor) + "\" titlebgimage =\"" + Fendetec.Util.glbfunctions.encodexml(this.title_bgimage) + "\" bodyfontcolor=\"" + Fendetec.Util.glbfunctions.encodexml(this.body_fontcolor) + "\" bodybgcolor =\"" + Fendetec.Util.glbfunctions.encodexml(this.body_bgcolor) + "\" bodybgimage =\"" + Fendetec.Util.glbfunctions.encodexml(this.body_bgimage) + "\" categoryid=\"" + this.categoryid + "\" sql=\"" + Fendetec.Util.glbfunctions.encodexml(this.sql) + "\" xslpath =\"" + Fendetec.Util.glbfunctions.encodexml(this.xslpath) + "\" editortype =\"" + Fendetec.Util.glbfunctions.encodexml(this.editortype.ToString()) + "\" viewlocaleid=\"" + this.viewlocaleid + "\" accesstype=\"" + this.accesstype + "\" ></View>";
            // Always returns 0. The View element's id attribute is written but never read on
            // import.
            return int_res;
        }
        /// <summary>
        /// get security xml
        /// </summary>
        /// <param name="str_userxml"></param>
        /// <returns></returns>
        private int getuserxml(out string str_userxml) {
            str_userxml = "";
            int int_res = -1;
            try {
                string obj_xml = "";
                str_userxml = "<Security>";
                Fendetec.Security.usermodules obj_module = new Fendetec.Security.usermodules();
                obj_module.db = obj_db;
                obj_module.loggedinuser = obj_user;
                // The arguments name portal_views and portal_view_users, the group and type
                // columns, and view_id as the key column matched against this.id.
                int_res = obj_module.getsetsecurityxml(obj_db.datadb, "portal_views", "portal_view_users", "", obj_db.datadb, "view_user_group_id", "view_user_type", "view_id", this.id, "", out obj_xml);
                obj_module.Dispose();
                str_userxml = str_userxml + obj_xml;
                str_userxml = str_userxml + "</Security>";
            }
            catch (Exception exp) {
                obj_db.logerror(exp, "Fendetec.Portal.portalview.getuserxml", "");
                int_res = -1;
            }
            return int_res;
        }
        /// <summary>
        /// add users for view
        /// </summary>
        /// <param name="obj_xmldoc"></param>
        /// <returns></returns>
        private int addviewusers(System.Xml.XmlDocument obj_xmldoc) {
            string str_userxml = "";
            int int_res = -1;
            try {
                // SelectSingleNode returns null when there is no Security element. InnerXml then
                // throws and the method returns -1, so an import needs a Security element.
                str_userxml = obj_xmldoc.SelectSingleNode("//Object/Security").InnerXml.ToString();
                int_res = addrights(str_userxml);
            }
            catch (Exception exp) {
                obj_db.logerror(exp, "Fendetec.Portal.portalview.addviewusers", "");
                int_res = -1;
            }
            return int_res;
        }
        /// <summary>
        /// update xml in the table
        /// </summary>
        /// <param name="str_xml"></param>
        /// <returns></returns>
        public int addrights(string str_xml) {
            System.Xml.XmlNode obj_node;
            System.Xml.XmlNodeList obj_nodelist;
            // XmlDataDocument is used here only as an XmlDocument, to parse the rights XML.
            System.Xml.XmlDocument obj_doc = new System.Xml.XmlDataDocument();
            string obj_sql;
            string str_secid = "";
            string str_columnvalue;
            int int_res = -1;
            string str_serial = "";
            string str_columnname = "";
            string str_columnquery;
            ICollection obj_icoll;
            Fendetec.Security.usermodulelist obj_moduleclass = new usermodulelist();
            try {
                obj_moduleclass.db = this.obj_db;
                obj_moduleclass.loggedinuser = this.obj_user;
                // The module list is loaded once. The same collection, in the same order, supplies
                // both the extra column names and the values for each row, so they line up.
                obj_moduleclass.getmodules();
                obj_icoll = obj_moduleclass.items;
                obj_sql = "Insert into " + obj_db.datadb + "portal_view_users " + obj_db.rowlock + " (view_id,view_user_group_id,view_user_type,view_instance_id";
                if (!(obj_icoll == null)) {
                    foreach (usermodules obj_usermodule in obj_icoll) {
                        // Each module adds its columnprimary as an extra column after
                        // view_instance_id.
                        obj_sql = obj_sql + "," + obj_usermodule.columnprimary;
                    }
                }
                obj_sql = obj_sql + ",tenant_id)" + " values ";
                obj_doc.LoadXml(str_xml);
                obj_nodelist = obj_doc.SelectNodes("items/item");
                // This runs after LoadXml, so malformed XML throws before anything is deleted and
                // the existing rights stay in place.
                int_res = deleteviewrights();
                if (int_res != 0)
                    return int_res;
                if (obj_nodelist.Count > 0) {
                    for (int int_pos = 0; int_pos < obj_nodelist.Count; int_pos++) {
                        obj_node = obj_nodelist.Item(int_pos);
                        str_secid = Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid);
                        Fendetec.Util.xmlutil.getattribute(null, obj_node, "type", out str_columnname);
                        Fendetec.Util.xmlutil.getattribute(null, obj_node, "value", out str_columnvalue);
                        str_columnquery = "('" + this.id.Replace("'", "''") + "','" + str_columnvalue.Replace("'", "''") + "','" + str_columnname.Replace("'", "''") + "','" + str_secid + "'";
                        if (!(obj_icoll == null)) {
                            string str_columnstrvalue = "";
                            foreach (usermodules obj_usermodule in obj_icoll) {
                                // Each module's value comes from the item attribute with the same
                                // name as its column. The value is quote-doubled before it is
                                // added.
                                Fendetec.Util.xmlutil.getattribute(null, obj_node, obj_usermodule.columnprimary, out str_columnstrvalue);
                                str_columnquery = str_columnquery + ",'" + str_columnstrvalue.Replace("'", "''") + "'";
                            }
                        }
                        str_columnquery = str_columnquery + ",'" + obj_db.tenantid + "')";
                        str_serial = obj_sql + str_columnquery;
                        // An item with an empty value attribute is left out and raises no event.
                        if (str_columnvalue != "") {
                            int_res = this.obj_db.Execute(str_serial);
                            if (int_res != 0)
                                return int_res;
                            int_res = this.raisevent("00E0057");
                            if (int_res != 0)
                                return int_res;

                        }
                    }
                }
                obj_icoll = null;
                obj_node = null;
                obj_nodelist = null;
                obj_doc = null;
                // The list is set to null after Dispose, so the finally block does not dispose it
                // a second time. After an early return, finally disposes it instead.
                obj_moduleclass.Dispose();
                obj_moduleclass = null;
            }
            catch (Exception exp) {
                this.obj_db.logerror(exp, "Fendetec.Portal.tab.addtabusers", str_serial);
                int_res = -1;
            }
            finally {
                if (!(obj_moduleclass == null))
                    obj_moduleclass.Dispose();
                obj_moduleclass = null;
                obj_nodelist = null;
                obj_doc = null;
            }
            return int_res;
        }
        /// <summary>
        ///	deleteviewrights - to delete the users based on the view id
        /// </summary>
        /// <returns></returns>
        public int deleteviewrights() {
            string obj_sql;
            int int_res = 0;
            if (this.ifexists) {
                obj_sql = "Delete from " + obj_db.datadb + "portal_view_users " + obj_db.rowlock + " Where view_id ='" + sqlencode(this.id) + "' and tenant_id='" + obj_db.tenantid + "'";
                int_res = this.obj_db.Execute(obj_sql);
                return int_res;
            }
            return int_res;
        }
        /// <summary>
        /// export portalview object
        /// </summary>
        /// <param name="str_xml"></param>
        /// <returns></returns>
        public int export(out string str_xml) {
            str_xml = "";
            int int_res = -1;
            string str_content = "";
            string str_userxml = "";
            string str_tagsxml = "";
            try {
                // The type code is a fixed literal, passed through encodexml like the id.
                str_xml = "<Object id=\"" + Fendetec.Util.glbfunctions.encodexml(this.id) + "\" type=\"" + Fendetec.Util.glbfunctions.encodexml("0002") + "\">";
                getportalviewxml(out str_content);
                str_xml = str_xml + str_content;
                getuserxml(out str_userxml);
                str_xml = str_xml + str_userxml;
                getglobltag(out str_tagsxml);
                str_xml = str_xml + str_tagsxml;
                str_xml = str_xml + "</Object>";
                int_res = 0;
            }
            catch (Exception exp) {
                obj_db.logerror(exp, "Fendetec.Portal.portalview.export", "");
                int_res = -1;
            }
            return int_res;
        }
        /// <summary>
        /// get global tags object
        /// </summary>
        /// <param name="str_tagsxml"></param>
        /// <returns></returns>
        private int getglobltag(out string str_tagsxml) {
            str_tagsxml = "";
            DataSet obj_ds = null;
            int int_res = 0;
            Fendetec.Global.globaltagbytag obj_tagclass = new globaltagbytag();
            obj_tagclass.db = this.obj_db;
            obj_tagclass.loggedinuser = this.obj_user;
            obj_tagclass.objectid = this.id;
            obj_tagclass.objecttype = "0002";
            obj_tagclass.getlangtag(out obj_ds);
            obj_tagclass.Dispose();
            if (!(obj_ds == null)) {
                if (obj_ds.Tables[0].Rows.Count > 0) {
                    str_tagsxml = "<tags>";
                    for (int int_pos = 0; int_pos < obj_ds.Tables[0].Rows.Count; int_pos++) {
                        System.Data.DataRow obj_row = obj_ds.Tables[0].Rows[int_pos];
                        str_tagsxml = str_tagsxml + "<tag tagname=\"" + Fendetec.Util.glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_pos][0].ToString()) + "\" " + this.getlangtags(ref obj_row, int_pos) + " ></tag>";
                    }
                    str_tagsxml = str_tagsxml + "</tags>";
                }
                obj_ds.Clear();
                obj_ds.Dispose();
            }
            obj_ds = null;
            return int_res;
        }
        /// <summary>
        /// Get portal languages
        /// </summary>
        /// <param name="obj_ds"></param>
        private void getportallanguages(out DataSet obj_ds) {
            obj_ds = null;
            portallanguage obj_langclass = new portallanguage();
            obj_langclass.db = this.obj_db;
            obj_langclass.getportallanguages(out obj_ds);
            obj_langclass.Dispose();
        }

        /// <summary>
        /// Get langtag xml
        /// </summary>
        /// <param name="obj_row"></param>
        /// <param name="int_index"></param>
        /// <returns></returns>
        private string getlangtags(ref DataRow obj_row, int int_index) {
            string str_res = "";
            string str_tag = "";
            DataSet obj_ds = null;
            this.getportallanguages(out obj_ds);
            if (!(obj_ds == null)) {
                if (obj_ds.Tables[0].Rows.Count > 0) {
                    for (int int_pos = 0; int_pos < obj_ds.Tables[0].Rows.Count; int_pos++) {
                        str_tag = obj_row["lang_" + obj_ds.Tables[0].Rows[int_pos][0].ToString()].ToString();
                        str_res = str_res + "lang_" + obj_ds.Tables[0].Rows[int_pos][0].ToString() + "=\"" + Fendetec.Util.glbfunctions.encodexml(str_tag) + "\" ";
                    }
                }
                obj_ds.Clear();
                obj_ds.Dispose();
            }
            obj_ds = null;
            return str_res;
        }
        /// <summary>
        /// Returns the same security XML as getuserxml, without the Security wrapper. On an
        /// exception the error is logged and int_res keeps its last value, which is -1 when the
        /// failure came before getsetsecurityxml returned.
        /// </summary>
        public int getaccessxml(out string str_securityxml) {
            str_securityxml = "";
            int int_res = -1;
            try {
                Fendetec.Security.usermodules obj_module = new usermodules();
                obj_module.db = obj_db;
                obj_module.loggedinuser = obj_user;

                int_res = obj_module.getsetsecurityxml(obj_db.datadb, "portal_views", "portal_view_users", "", obj_db.datadb, "view_user_group_id", "view_user_type", "view_id", this.id, "", out str_securityxml);
                obj_module.Dispose();
            }
            catch (Exception exp) {
                obj_db.logerror(exp, "Fendetec.Application.report.getsecurityxml", "");
            }
            return int_res;
        }
        /// <summary>
        /// Raises an Event
        /// </summary>
        /// <param name="str_actionid"></param>
        public int raisevent(string str_actionid) {
            int int_res = -1;
            string str_model;
            bool bool_targetexists = false;
            Fendetec.Util.xform.converttoxform(obj_dataset.Tables[0].Rows[0], "portalview", out str_model);
            string str_evtxml = "<Event><source><objectid>" + this.id + "</objectid>" + "<objecttype>0002</objecttype>" + "<actionid>" + str_actionid + "</actionid>" + "<model>" + str_model + "</model>" + "</source>" + "</Event>";
            Fendetec.Messaging.eventms obj_result = null;
            Fendetec.Messaging.eventms obj_eventmodule = new eventms();
            obj_eventmodule.db = this.obj_db;
            obj_eventmodule.loggedinuser = this.obj_user;
            // Any non-zero status from addevent is replaced with 221071, so callers see one code
            // for every event failure.
            int_res = obj_eventmodule.addevent("0", this.id, "0002", str_actionid, 3, "", str_evtxml, out obj_result, out bool_targetexists);
            if (int_res != 0) {
                int_res = 221071;
                return int_res;
            }
            if (!(obj_result == null))
                obj_result.Dispose();
            obj_result = null;
            obj_eventmodule.Dispose();
            obj_eventmodule = null;
            return int_res;
        }
        /// <summary>
        /// Cleans up only when called with true, from Dispose. The finalizer path does nothing, and
        /// IsDisposed is only set on the true path, so a second Dispose call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus) {
            if (!this.IsDisposed) {
                if (disposedStatus) {
                    if (!(obj_dataset == null)) {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    obj_user = null;
                    obj_db = null;
                    this.IsDisposed = true;
                }
            }
        }
        public void Dispose() {
            this.Dispose(true);
            // The finalizer is suppressed because all cleanup has been done by this call.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Calls Dispose(false), which frees nothing, because managed objects may already have been
        /// collected by the time the finalizer runs.
        /// </summary>
        ~portalview() {
            this.Dispose(false);
        }
    }
}
