/*
 * Manages one saved search definition. The definition is a master row plus child rows for search
 * parameters, view columns, grouping and access rights, all addressed by the search's id. A caller
 * sets db and loggedinuser, then fills the in-memory row with load, loadsearch or datarow. The
 * typed properties read that cached row by column position, and nearly every mutating method
 * builds a SQL string keyed on id and hands it to db to execute. Edit, delete, export and import
 * also report an event through raisevent, which serialises the cached row. Export writes the
 * master row and its children as one XML tree, import replays such a tree by deleting any search
 * with the same id and recreating its rows, and methods return integer status codes while logging
 * exceptions through db.
 */
using System;
using System.Data;
using System.Xml;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Global;
using Fendetec.Messaging;

namespace Fendetec.Application{
    /// <summary>
    /// An instance stays bound to whichever row was last loaded. id and every other getter follow
    /// that cached row, so reloading a different id redirects every later statement, and a load
    /// that finds nothing makes the guarded methods return their not-loaded codes.
    /// </summary>
    public class search: IDisposable,IFendetecObject{
        /// <summary>
        /// Written only by the objecttype setter and read only by getitems as its filter. The
        /// objecttype getter ignores it and reads the cached row instead.
        /// </summary>
        private string str_objecttype = ""; 
        private string str_objectid = "";
        /// <summary>
        /// Database gateway. It supplies the database prefixes (configdb, datadb, defaultdb), the
        /// lock hints and the tenant id, runs every statement and is also the logger used in every
        /// catch block.
        /// </summary>
        private karomidb obj_db;
        /// <summary>
        /// Cache of the loaded search. Table 0 is expected to hold the single row shaped by
        /// selectedcolumns, and ifexists and every typed getter read only Rows[0] of it.
        /// </summary>
        private DataSet obj_dataset ;
        /// <summary>
        /// Caller identity handed on to helper objects. addrights and addeveryone also use its
        /// user_kid to generate instance ids, and checkUserId uses it to map creator ids.
        /// </summary>
        private user obj_user;
        private System.Collections.Hashtable obj_table = null;
        /// <summary>
        /// Set once Dispose(true) has run, so a second Dispose call does nothing.
        /// </summary>
        private bool IsDisposed;
        
        /// <summary>
        /// Must be assigned before any querying method is called. With a null db both the query and
        /// the logging in the catch block throw.
        /// </summary>
        public karomidb db{
            get{ return obj_db;}
            set { obj_db = value;}
        }

        public user loggedinuser{
            get { return obj_user;}
            set { obj_user = value;}
        }     
        
        //-----------------------------------
        // Filling Dataset
        //-----------------------------------
        //need to use this method when satement refers to a specific row
        internal void datarow(ref DataSet obj_parentdataset , ref DataRow obj_row){
            // Clone copies only the schema, and ImportRow then adds a copy of the one row. The
            // instance then represents that row without a database round trip, and later changes
            // to the parent set do not reach it. The getters read Tables[0].Rows[0], so the row is
            // expected to come from a table laid out like selectedcolumns.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
            

        }
        
        
        public int raisevent(string str_actionid){
            
            // Publishes an event for the current search. It returns 0 on success or 221071 when
            // addevent reports any non-zero code. Callers pass their own action ids: edit, delete,
            // export and import each use a different literal.
            int int_result = -1;
            string str_model = "";
            bool bln_aggregate=false;
            // Rows[0] is read without a guard, so a row must be loaded. Because the cached copy is
            // used, delete can still raise its event after the master row has gone from the
            // database.
            xform.converttoxform(obj_dataset.Tables[0].Rows[0],"search",out str_model);
            // The payload wraps the search id, the fixed object type and the action id around the
            // model converted from the cached row.
            string str_srcxml = "<Event>"+
                                    "<source>"+
                                        "<objectid>"+id+"</objectid>"+
                                        "<objecttype>2104</objecttype>"+
                                        "<actionid>"+str_actionid+"</actionid>"+
                                        "<model>"+str_model+"</model>"+
                                    "</source>"+
                                "</Event>";
            eventms obj_envet=null;
            // A fresh event helper is bound to the same db and user, so the event is recorded
            // under the caller's identity.
            eventms obj_storedprocinvoker = new eventms();

            obj_storedprocinvoker.db=obj_db;
            obj_storedprocinvoker.loggedinuser=obj_user;

            // The literal module and object type arguments are the same constants that
            // getallobjects reports as moduleid and objecttype for every search.
            int_result = obj_storedprocinvoker.addevent("21",id,"2104",str_actionid,3,"",str_srcxml,out obj_envet,out bln_aggregate);
            // Any non-zero code from addevent is collapsed into the single code 221071, so callers
            // cannot see the underlying value.
            if(int_result!=0)
            {
                int_result = 221071;
                return int_result;
            }
            if(obj_envet!=null)
            {
                obj_envet.Dispose();

            }
            obj_envet=null;
            obj_storedprocinvoker.Dispose();
            obj_storedprocinvoker=null;
            return int_result;
        }

        //----------------------------------
        // DataRows Properties
        //----------------------------------
        public string objecttype {
            set { 
                // The setter only stores a filter for getitems. It does not change what the getter
                // returns, which always comes from the cached row.
                str_objecttype = value;
            } 
            get { 
                // Each getter below reads a fixed column position of the row described by
                // selectedcolumns and returns a fallback when nothing is loaded. The positions
                // must stay in step with that column list, because reordering it silently shifts
                // every value.
                if (ifexists == true) {
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                else{
                    return null;
                }
            }
        }

        public string objectid {
            get { 
                if (ifexists == true) {
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                else{
                    return null;
                }
            }
        }

        public string id{
            get{
                if(ifexists == true){
                    // When nothing is loaded this is null. In string concatenation it becomes the
                    // empty string, so methods without an ifexists guard then address search_id
                    // ''.
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                else{
                    return null;
                }
            }
        }

        public string name{
            get{
                if(ifexists == true){
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                else{
                    return null;
                }
            }
        }

        public int searchtype{
            get{
                if(ifexists == true){
                    // Convert.ToInt32 throws for an empty or non-numeric cell instead of falling
                    // back, unlike the TryParse-based getters further down.
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][4].ToString());
                }
                else{
                    return -1;
                }
            }
        }

        public string description {
            set {
                 str_objectid = value;
            }
            get {
                if(ifexists == true){
                    // searchhelp sits at position 8 of selectedcolumns. Export writes this value
                    // under the attribute name searchhelp.
                    return obj_dataset.Tables[0].Rows[0][8].ToString();
                }
                else{
                    return null;
                }
            }
        } 

        public string viewurl {
            get {
                if(ifexists == true){
                    // Position 7 holds view_url. When nothing is loaded the getter returns null
                    // rather than an empty string, so getsearchxml's ToString on it then throws.
                    return obj_dataset.Tables[0].Rows[0][7].ToString();
                }
                else{
                    return null;
                }
            }
        } 

        public string relationshipid {
            get {
                if(ifexists == true){
                    // relationship_id at position 9. createsearchsql hands it to the SQL builder
                    // along with objectid and objecttype.
                    return obj_dataset.Tables[0].Rows[0][9].ToString();
                }
                else{
                    return null;
                }
            }
        } 

        public int includeid{
            get{
                if(ifexists == true){
                    // Position 10 is the real include_id column. Position 5 is an empty
                    // placeholder with the same alias, which is why this getter does not read it.
                    // Without a loaded row it returns 1, and a non-numeric cell throws.
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][10].ToString());
                }
                else{
                    return 1;
                }
            }
        }

        public string createdby {
            get {
                if (ifexists == true){
                    return obj_dataset.Tables[0].Rows[0][12].ToString();
                }
                else {
                    return null;
                }
            }
        }

        public string createddate
        {
            get {
                if (ifexists == true) {
                    return obj_dataset.Tables[0].Rows[0][13].ToString();
                }
                else { 
                    return null; 
                }
            }
        }

        public string lastsearcheddate {
            get {
                if (ifexists == true){
                    // Position 17. It is exported as lastsearcheddate and read back by import, but
                    // it is not passed to the row creation.
                    return obj_dataset.Tables[0].Rows[0][17].ToString();
                }
                else{ 
                    return null; 
                }
            }
        }

        public string searchsql
        {
            get
            {
                if (ifexists == true)
                {
                    // Returns an empty string rather than null when nothing is loaded, so
                    // getsearchxml can call ToString on it without a guard.
                    return obj_dataset.Tables[0].Rows[0][19].ToString();
                }
                else
                {
                    return "";
                }
            }
        }

        public int opendatain
        {
            get
            {
                if (ifexists == true)
                {
                    // The openin column at position 18. edit only ever stores 1, 3 or 4, and this
                    // getter returns 1 when nothing is loaded.
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][18].ToString());
                }
                else { 
                    return 1; 
                }
            }
        }
        
        public int viewwidth
        {
            get {
                if (ifexists == true)
                {
                    int int_viewwidth = 0;
                    // TryParse leaves 0 for an empty or non-numeric cell. A DBNull cell renders as
                    // an empty string, so it yields 0 instead of an exception.
                    int.TryParse(obj_dataset.Tables[0].Rows[0][20].ToString(), out int_viewwidth);
                    return int_viewwidth;
                }
                else { 
                    return 0; 
                }
            }
        }

        public int repeat_unique
        {
            get {
                if (ifexists == true)
                {
                    int int_repeat_unique = 0;
                    // Same TryParse fallback as viewwidth: an unparsable or empty repeat_unique
                    // cell reads as 0.
                    int.TryParse(obj_dataset.Tables[0].Rows[0][21].ToString(), out int_repeat_unique);
                    return int_repeat_unique;
                }
                else { 
                    return 0; 
                }
            }
        }

        public string customjspath {
            get {
                if (ifexists == true)
                {
                    // custom_js at position 22. It returns an empty string, not null, when nothing
                    // is loaded.
                    return obj_dataset.Tables[0].Rows[0][22].ToString();
                }
                else { 
                    return ""; 
                }
            }
        }

        public string columnholder
        {
            get{
                if (ifexists == true)
                {
                    // columnholder and outercolumnholder hold the column fragments that
                    // updatesearchsql writes alongside search_sql.
                    return obj_dataset.Tables[0].Rows[0][23].ToString();
                }
                else {
                    return null;
                }
            }
        }

        public string keyfield
        {
            get
            {
                if (ifexists == true)
                {
                    // key_field at position 24. createsearchsql reads it here and writes it back
                    // unchanged when it regenerates the search SQL.
                    return obj_dataset.Tables[0].Rows[0][24].ToString();
                }
                else {
                    return null;
                }
            }
        }

        public int enablerownumber
        {
            get
            {
                // The fallback 0 covers both the unloaded case and an unparsable cell, because
                // TryParse failure is followed by an explicit reset.
                int int_enablerownumber = 0;
                if (ifexists == true)
                {
                    if (int.TryParse(obj_dataset.Tables[0].Rows[0][25].ToString(), out int_enablerownumber) == false)
                    {
                        int_enablerownumber = 0;
                    }
                }
              
                return int_enablerownumber;
               
            }
        }
        public int enableduplicate
        {
            get
            {
                // Same pattern as enablerownumber: 0 when nothing is loaded or the cell is not an
                // integer.
                int int_enableduplicate= 0;
                if (ifexists == true)
                {
                    if (int.TryParse(obj_dataset.Tables[0].Rows[0][26].ToString(), out int_enableduplicate) == false)
                    {
                        int_enableduplicate = 0;
                    }
                }
                
                return int_enableduplicate;
                
            }
        }

        public string outercolumnholder
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][27].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        public int accesstype
        {
            get
            {
                // Returns 0 when nothing is loaded or unparsable. Import never passes 0 on to row
                // creation because it raises 0 to 1 first.
                int int_accesstype=0;
                if (ifexists == true)
                {
                    if (int.TryParse(obj_dataset.Tables[0].Rows[0][28].ToString(), out int_accesstype) == false)
                    {
                        int_accesstype = 0;
                    }
                }

                return int_accesstype;

            }
        }

        public string tenantid {
            get {
                if (ifexists == true){
                    // tenant_id and search_localeid occupy the last two positions, 29 and 30, of
                    // selectedcolumns.
                    return obj_dataset.Tables[0].Rows[0][29].ToString();
                }
                else{
                    return null;
                }
            }
        }

        public string searchlocaleid
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][30].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        private static string sqltext(string str_value)
        {
            // Prepares a value for a single-quoted SQL literal. Null becomes the empty string and
            // each single quote is doubled, so it's becomes it''s. Callers still add the
            // surrounding quotes themselves.
            if (str_value == null)
            {
                return "";
            }
            return str_value.Replace("'", "''");
        }

        private static string sqlinlist(string str_list)
        {
            // Rebuilds a comma-separated list into N-prefixed quoted literals for an IN clause. A
            // null or empty list yields the empty string, and items containing commas are split
            // apart.
            if (string.IsNullOrEmpty(str_list))
            {
                return "";
            }
            string[] arr_items = str_list.Split(',');
            // Each item is trimmed, a leading N is dropped, one pair of enclosing quotes is
            // removed with doubled quotes undone, and the text is then re-escaped and re-wrapped.
            // Quoted and bare items therefore come out alike: a, N'b', 'c''d' becomes
            // N'a',N'b',N'c''d'.
            for (int int_index = 0; int_index < arr_items.Length; int_index++)
            {
                string str_item = arr_items[int_index].Trim();
                // The comparison ignores case, so a lowercase n' prefix is stripped as well.
                // Substring(1) keeps the quote, leaving 'b' for the next check.
                if (str_item.StartsWith("N'", StringComparison.OrdinalIgnoreCase))
                {
                    str_item = str_item.Substring(1);
                }
                // The length check stops a lone quote from counting as both opening and closing
                // quote. Without it, Substring(1, -1) would throw for the one-character item.
                if (str_item.Length >= 2 && str_item.StartsWith("'") && str_item.EndsWith("'"))
                {
                    str_item = str_item.Substring(1, str_item.Length - 2).Replace("''", "'");
                }
                arr_items[int_index] = "N'" + str_item.Replace("'", "''") + "'";
            }
            return string.Join(",", arr_items);
        }

        //-----------------------------------
        // Methods
        //-----------------------------------
        public int edit(string str_searchname,string str_help,string str_objectid,string str_relationshipid ,int int_openin,
                        int int_viewwidth,string str_viewurl,string str_customjspath,string str_columnholder,string str_key_field,int int_enablepaging,int int_enableduplicate,int int_accesstype) {
            // Updates the editable columns of the loaded search and then raises its edit event. It
            // returns 8003 if nothing is loaded, 8002 if the name fails validation (required, at
            // most 50 characters) and 8008 if the help text fails (at most 250). It returns 8001
            // if another search already uses the name, otherwise the Execute code on failure or
            // the raisevent result on success.
            int int_result = -1;
            string str_sql = "";

            try {
                if (ifexists == false){
                    return 8003;
                }

                if (glbfunctions.ValidateParameter(str_searchname, true, true, false, 50) == false)
                {
                    return 8002;
                }

                if (glbfunctions.ValidateParameter(str_help, true, false, false, 250) == false)
                {
                    return 8008;
                }

                // Any openin value other than 1, 3 and 4 is replaced by 1, so 0 or 2 is stored as
                // 1.
                switch (int_openin) {
                       
                    case 1:
                        break;
                    case 3:
                        break;
                    case 4:
                        break;
                    default:
                        int_openin = 1;
                        break;
                }

                // The name check excludes the search's own id, so saving without renaming does not
                // collide with itself. Renaming to a name another search holds counts 1 and
                // returns 8001.
                str_sql = "select count(searchname) from " + obj_db.configdb + "portal_sys_search_master  " + obj_db.nolock + " where searchname = N'" + str_searchname.Replace("'", "''") + "' and search_id != '" + id + "'";
               
                string str_tempcount;
                int_result = obj_db.GetSingleValue(str_sql, 0, out str_tempcount);
                if (System.Convert.ToInt32(str_tempcount) > 0)
                {
                    return 8001;
                }

                // Only the listed columns are rewritten. searchtype, objecttype, include_id,
                // search_sql and the column holders keep their stored values. The string arguments
                // that go through Replace directly must be non-null, otherwise the exception lands
                // in the catch block.
                str_sql = "update " + obj_db.configdb + "portal_sys_search_master " + obj_db.rowlock + " set "
                    + "searchname = N'" + str_searchname.Replace("'", "''") + "', "
                    + "searchhelp = '" + str_help.Replace("'", "''") + "',"
                    + "objectid = '" + sqltext(str_objectid) + "',"
                    + "relationship_id = '" + sqltext(str_relationshipid) + "',"
                    + "openin = " + int_openin + ","
                    + "view_width = " + int_viewwidth + ","
                    + "view_url = '" + str_viewurl.Replace("'", "''") + "',"
                    + "custom_js = '" + str_customjspath.Replace("'", "''") + "',"
                    + "columnholder='" + str_columnholder.Replace("'", "''") + "',"
                    + "key_field='" + str_key_field.Replace("'", "''") + "',"
                    + "enablerownumber=" + int_enablepaging + ","
                    + "enableduplicate=" + int_enableduplicate + ","
                    + "access_type = " + int_accesstype
                    + " where search_id = '" + id + "'";

                int_result = obj_db.Execute(str_sql);

                // A failed update returns before the event, so no event is raised for a change
                // that was not written.
                if (int_result != (int)Enumerations.ErrorCodes.Success) {
                    return int_result;
                }

                int_result = raisevent("21E0116");

            
            }
            catch (Exception e) {
                // The exception is logged with the SQL text built so far. The method then returns
                // whatever int_result held when the exception occurred.
                obj_db.logerror(e, "Fendetec.Application.search.edit", str_sql);
            }

            return int_result;
        }

        internal int loadsearch(string str_searchid) {
            string StrSql = "";
            int int_result = -1;
            try
            {
                // Same query as load, but with internal access so only callers inside the assembly
                // can use it.
                StrSql = " select " + selectedcolumns + " from " + obj_db.configdb + "portal_sys_search_master portal_sys_search_master " + obj_db.nolock + " "
                         + "inner join " + obj_db.configdb + "appl_link_data appl_link_data " + obj_db.nolock + " on portal_sys_search_master.search_id = '" + sqltext(str_searchid) + "' and portal_sys_search_master.search_id=appl_link_data.link_data";

                int_result = obj_db.GetDataSet(StrSql, out obj_dataset);
            }
            catch (Exception e) {
                obj_db.logerror(e, "Fendetec.Application.search.load", StrSql);
            }

            return int_result;

        }

        public int load(string str_searchid){
            string StrSql = "";
            int int_result = -1;
            try {
                // The inner join on appl_link_data means a search without a link row is not found
                // even if its master row exists. version_id is the one column taken from that link
                // table.
                StrSql = " select "+selectedcolumns+" from "+ obj_db.configdb+"portal_sys_search_master portal_sys_search_master "+obj_db.nolock+" "
                    +"inner join "+obj_db.configdb+"appl_link_data appl_link_data "+obj_db.nolock+" on portal_sys_search_master.search_id = '"+sqltext(str_searchid)+"' and portal_sys_search_master.search_id=appl_link_data.link_data ";

                // GetDataSet replaces the cached dataset. A load that returns zero rows therefore
                // makes ifexists false for every later call.
                int_result = obj_db.GetDataSet(StrSql,out obj_dataset);
 
            }
            catch(Exception e) {
                obj_db.logerror(e,"Fendetec.Application.search.load",StrSql);
            }

            return int_result;
            
         }

        public bool ifexists{
            get{
                // Gate used by every getter and most mutators. It is true only when a dataset is
                // cached and its first table has at least one row.
                if(obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0){
                    return true;
                }
                else{
                    return false;
                }
            }
        }

   
        public int getitems(string str_objectid,int int_searchtype,out DataSet obj_dataset) {
            string str_sql = "";
            int int_result = -1;
            // obj_dataset here is the out parameter, which hides the cached field of the same
            // name. This call therefore leaves the loaded search untouched.
            obj_dataset = null;
            try
            {
                // Lists searches whose objecttype equals the value last given to the objecttype
                // setter, which is the empty string if it was never set. It does not use the
                // loaded row's type.
                str_sql = "select portal_sys_search_master.search_id,portal_sys_search_master.searchname,portal_sys_search_master.createdby,portal_sys_search_master.createddate,portal_sys_search_master.lastsearcheddate " 
                         + " from " + obj_db.configdb + "portal_sys_search_master portal_sys_search_master " + obj_db.nolock + " "
                        + " where portal_sys_search_master.objecttype = '" + sqltext(str_objecttype) + "'";

                int_result = obj_db.GetDataSet(str_sql, out obj_dataset);
               
            }

            catch (Exception e) {
                obj_db.logerror(e, "Fendetec.Application.search.getitems", str_sql);
            }

            return int_result;

        }

     

        public int add_defaultparameters() {
            string str_sql = "";
            int int_result = -1;
            try{

                // When nothing is loaded this returns 205, not the 8003 used by most other guards.
                if (ifexists == false){
                    return 205;
                }

                 // Copies every parameter configured for this object type and include id into the
                 // view table as hidden default columns (orderid 0, width 0, isdefault 1,
                 // showparam 0). The not-in subquery skips parameters the search already has, so
                 // repeated calls add nothing. objecttype and includeid go in unquoted, so the
                 // loaded objecttype must be numeric text.
                 str_sql = "insert into " + obj_db.configdb + "portal_sys_search_viewparam " + obj_db.rowlock + " (parameter_id,orderid,search_id,col_width,searchtype,isdefault,showparam)"
                                                     + "select parameter_id,0,N'" + id + "',0," + searchtype + ",1,0"
                                                     + " from " + obj_db.defaultdb + "portal_sys_incl_param " + obj_db.nolock + "  where object_type=" + objecttype + " and  include_id=" + includeid + ""
                                                     + " and  parameter_id not in (select parameter_id from " + obj_db.configdb + "portal_sys_search_viewparam "+obj_db.nolock+" where  search_id='" + id + "')";
                int_result = obj_db.Execute(str_sql);

                if(int_result != (int)Enumerations.ErrorCodes.Success){
                    return int_result;
                }
            }
            catch(Exception e){
                obj_db.logerror(e,"Fendetec.Application.search.add_defaultparameters",str_sql);
            }

            return int_result;

        }

        public int delete()
        {
            int int_result = -1;
            string str_sql = "";

            try
            {
                // Returns 8003 when nothing is loaded. Otherwise deletion runs in this order: the
                // master row, the event, saved user searches, parameters, conditions, the link
                // row, view columns and grouping. A non-Success code at any step stops the
                // sequence, and nothing here undoes the earlier steps, so the later child rows are
                // left in place.
                if (ifexists == false){
                    return 8003;
                }

                str_sql = "delete from " + obj_db.configdb + "portal_sys_search_master " + obj_db.rowlock + " where search_id = '" + id + "'";
                int_result = obj_db.Execute(str_sql);

                if (int_result != (int)Enumerations.ErrorCodes.Success){
                    return int_result;
                }

                // Raised after the master delete but before the children go. It still works
                // because raisevent reads the cached row, not the database.
                int_result = raisevent("21E0118");

                if (int_result != (int)Enumerations.ErrorCodes.Success)
                {
                    return int_result;
                }


                // portal_usersearch is taken from the data database, while the other tables in
                // this method come from the configuration database.
                str_sql = "delete from " + obj_db.datadb + "portal_usersearch " + obj_db.rowlock + " where search_id = '" + id + "'";
                int_result = obj_db.Execute(str_sql);
                
                if (int_result != (int)Enumerations.ErrorCodes.Success){
                    return int_result;
                }
                
                 //deletion of search parameters
                 str_sql = "delete from " + obj_db.configdb + "portal_sys_search_param " + obj_db.rowlock + " where search_id = '" + id + "'";
                 int_result =  obj_db.Execute (str_sql);

                if(int_result !=  (int)Enumerations.ErrorCodes.Success){
                    return int_result;
                }
                 
                 //deleting the search conditions of the selected search 
                 str_sql = "delete from " + obj_db.configdb + "portal_sys_search_condition " + obj_db.rowlock + " where search_id = '" + id + "'";
                 int_result =  obj_db.Execute (str_sql);

                if(int_result !=  (int)Enumerations.ErrorCodes.Success){
                    return int_result;
                }

                //deleting the settings  version.


                str_sql ="delete from "+obj_db.configdb+"appl_link_data "  + obj_db.rowlock + " where object_type='2104' and link_data = '"+ id + "'";
                // The link row is matched on object_type as well as link_data, so link rows of
                // other object types that share the id are kept.
                int_result = obj_db.Execute (str_sql);

                if(int_result !=  (int)Enumerations.ErrorCodes.Success){
                    return int_result;
                }
                
                //deletion of current view parameters of the selected view
                 str_sql="delete from "+obj_db.configdb+"portal_sys_search_viewparam "+obj_db.rowlock+" where search_id = '" + id  +"'";
                 int_result = obj_db.Execute(str_sql);

                if(int_result !=  (int)Enumerations.ErrorCodes.Success){
                    return int_result;
                }

                str_sql= "delete from "+obj_db.configdb+"portal_sys_search_groupby "+obj_db.rowlock+" where search_id='" + id  +"'";
                // The grouping delete's code is returned as is, as the method's final result.
                int_result =obj_db.Execute(str_sql);

            }
            
            catch(Exception e){
                obj_db.logerror(e,"Fendetec.Application.search.delete",str_sql);
            }
           
            return int_result;

        }

         
        public int truncateviewparameters(){
            int int_result =-1;
            string str_sql = "";
            try{
                
                // Removes every view column of the search, including the isdefault 1 rows that
                // add_defaultparameters created. deleteviewparam issues the same statement.
                str_sql = "delete from " + obj_db.configdb + "portal_sys_search_viewparam " + obj_db.rowlock + " where search_id = '" + id  + "' ";
                int_result =  obj_db.Execute(str_sql);

            } 
            catch(Exception e){
                obj_db.logerror(e,"Fendetec.Application.search.truncateviewparameters",str_sql);
            }

            return int_result;

        }

        public int truncatesearchparameters(string str_parameterids) {

            int int_result = -1;
            string str_sql = "";
            try
            {
                // An empty list clears all parameters and conditions of the search. Otherwise only
                // entries absent from the list are removed, so p1,p2 keeps those two and deletes
                // the rest. A null list takes the else branch.
                if (str_parameterids == "")
                {
                    str_sql = "delete from " + obj_db.configdb + "portal_sys_search_param " + obj_db.rowlock + " where search_id = '" + id + "' ";
                    int_result = obj_db.Execute(str_sql);

                    str_sql = "delete from  " + obj_db.configdb + "portal_sys_search_condition " + obj_db.rowlock + " where search_id = '" + id + "'";
                    int_result = obj_db.Execute(str_sql);
                }
                else {
              
                    str_sql = "delete from " + obj_db.configdb + "portal_sys_search_param " + obj_db.rowlock + " where search_id = '" + id + "' and parameter_id not in (" + sqlinlist(str_parameterids) + ")"; 
                    // The second statement runs even if the first fails, and only its code is
                    // returned.
                    int_result = obj_db.Execute(str_sql);

                    str_sql = "delete from  " + obj_db.configdb + "portal_sys_search_condition " + obj_db.rowlock + " where search_id = '" + id + "'  and parameter_id not in (" + sqlinlist(str_parameterids) + ")";
                    int_result = obj_db.Execute(str_sql);
                    
                }
            }
            catch (Exception e) {
                obj_db.logerror(e, "Fendetec.Application.search.truncatesearchparameters", str_sql);
            }

            return int_result;
        }
      
        public int truncateparameters(){
            int int_result =-1;
            string str_sql = "";
            try{
              
                // Clears parameters, view columns, conditions and grouping in that order. Each
                // result overwrites the previous one, so the return value reflects only the
                // grouping delete.
                str_sql = "delete from " + obj_db.configdb + "portal_sys_search_param " + obj_db.rowlock + " where search_id = '" + id  + "' ";
                int_result =  obj_db.Execute(str_sql);

                str_sql = "delete from " + obj_db.configdb + "portal_sys_search_viewparam " + obj_db.rowlock + " where search_id = '" + id  + "' ";
                int_result =  obj_db.Execute(str_sql);

                //deleting the search conditions of the selected search 
                str_sql = "delete from  " + obj_db.configdb + "portal_sys_search_condition " + obj_db.rowlock + " where search_id = '" + id + "'";
                int_result =  obj_db.Execute (str_sql);
                 
                str_sql = "delete from " + obj_db.configdb + "portal_sys_search_groupby " + obj_db.rowlock + " where search_id='" + id + "'";
                int_result = obj_db.Execute(str_sql);
            } 
            catch(Exception e){
                obj_db.logerror(e,"Fendetec.Application.search.truncateparameters",str_sql);
            }

            return int_result;

        }
        
        private int importsearchparameter(string str_parameterid, int int_orderby,
            int int_autosuggest, int int_elemtype, int int_searchable, int int_elemindex,
            string str_dataobject, string str_viewid,
            string str_valuefield, string str_textfield, string str_additemxml)
        {
            int int_result = -1;
           
            try
            {

                // Inserts without the existence check that addsearchparameter performs. It relies
                // on addsearchparameters having already deleted every parameter of the search, so
                // a parameterid repeated in the XML reaches the insert twice.
                int_result = addsyssearchparameter(str_parameterid, int_orderby,
                                int_autosuggest, int_elemtype ,int_searchable,int_elemindex,
                                str_dataobject, str_viewid,
                                 str_valuefield, str_textfield, str_additemxml);
               
                
            }
            catch(Exception e){
                obj_db.logerror(e,"Fendetec.Application.search.importsearchparameter","");
            }

            return int_result;

        }


        public int addsearchparameter(string str_parameterid, int int_orderby, int int_autosuggest, int int_searchable, int int_elemindex)
        {
            string str_sql = "";
            string str_parameterexists = "0";
            int int_elemtype = 0;
            string str_dataobject = "";
            string str_viewid = "";
            string str_valuefield = "";
            string str_textfield = "";
            string str_additemxml = "";



            int int_result = -1;
            try
            {
                // Decides between insert and reorder. A parameter already on the search only has
                // its orderid changed, while a new one first has its element configuration loaded
                // from the shared parameter definition, so callers pass only ordering and flags.
                str_sql = "select count(*) from " + obj_db.configdb + "portal_sys_search_param " + obj_db.nolock + " where search_id='" + id.Replace("'", "''") + "' and parameter_id=N'" + str_parameterid.Replace("'", "''") + "'";
                obj_db.GetSingleValue(str_sql, 0, out str_parameterexists);
                // If the count lookup left a non-numeric value, Convert throws and the catch
                // returns -1 after logging.
                if (Convert.ToInt32(str_parameterexists) == 0)
                {
                    Fendetec.Global.configure obj_param = new Global.configure();

                    obj_param.db = obj_db;
                    obj_param.loggedinuser = obj_user;
                    int_result = obj_param.load(str_parameterid, out int_elemtype, out str_dataobject, out str_viewid, out str_valuefield, out str_textfield, out str_additemxml);
                    // If the definition cannot be loaded, its code is returned and nothing is
                    // inserted.
                    if (int_result == (int)Enumerations.ErrorCodes.Success)
                    {
                        int_result = addsyssearchparameter(str_parameterid, int_orderby, int_autosuggest, int_elemtype, int_searchable, int_elemindex, str_dataobject, str_viewid, str_valuefield, str_textfield, str_additemxml);
                    }
                    obj_param.Dispose();
                }
                else
                {
                    int_result = updatesearchparamorderid(str_parameterid, int_orderby);
                }

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.search.addsearchparameter", str_sql);
            }
            return int_result;
        }

        private int addsyssearchparameter(string str_parameterid, int int_orderby,
            int int_autosuggest, int int_elemtype, int int_searchable, int int_elemindex,
            string str_dataobject, string str_viewid,
            string str_valuefield, string str_textfield, string str_additemxml)
        {
            string str_sql = "";
            int int_result = -1;
            try
            {
                // String values are quote-doubled inline. A null string argument throws before
                // Execute runs, so the method logs and returns -1. parameter_id is written as a
                // Unicode literal, id is not.
                str_sql = "insert into " + obj_db.configdb + "portal_sys_search_param " + obj_db.rowlock + "(parameter_id,orderid,search_id,autosuggest,elem_type,searchable,elemindex,data_object,view_id,value_field,text_field,additem_xml)"
                            + " values (N'" + str_parameterid.Replace("'", "''") + "'," + int_orderby + ",'" + id.Replace("'", "''") + "',"
                            + int_autosuggest + "," + int_elemtype + "," + int_searchable + "," + int_elemindex + "," + "'" + str_dataobject.Replace("'", "''") + "'," + "'" + str_viewid.Replace("'", "''") + "'," + "'" + str_valuefield.Replace("'", "''") + "'," + "'" + str_textfield.Replace("'", "''") + "',"
                            + "'" + str_additemxml.Replace("'", "''") + "')";

                int_result = obj_db.Execute(str_sql);

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.search.addsyssearchparameter", str_sql);
            }
            return int_result;
        }


            public int addsearchviewparameter(string str_parameter, int int_orderby, int int_col_width, int int_searchtype, int int_showparam, string str_renderfn, int int_iscombo)
            {
                int int_result = -1;
                string str_sql ="";
                try
                {
                     string parameterexists;
                   // When the parameter is already on the view, nothing is written and the initial
                   // -1 is returned instead of a success code.
                   obj_db.GetSingleValue("select count(*) from " + obj_db.configdb + "portal_sys_search_viewparam " + obj_db.nolock + " where search_id='" + id + "' and parameter_id='" + sqltext(str_parameter) + "'", 0, out parameterexists);
                   if(Convert.ToInt32(parameterexists) == 0){
                        // New rows get isdefault 0, which marks them as explicitly chosen columns.
                        // getviewparameters and export include only these rows.
                        str_sql = "insert into " + obj_db.configdb + "portal_sys_search_viewparam " + obj_db.rowlock + " (parameter_id,orderid,search_id,col_width,searchtype,isdefault,showparam,renderfunc,iscombo) "
                                        + " values (N'" + str_parameter.Replace("'", "''") + "'," + int_orderby + ",'" + id + "'," + int_col_width + "," + int_searchtype + ",0," + int_showparam + ",'" + sqltext(str_renderfn) + "'," + int_iscombo + ")";
                        int_result = obj_db.Execute(str_sql);
                        if (int_result != (int)Enumerations.ErrorCodes.Success)
                        {
                            return int_result;
                        }
                    }
                
                }
                catch (Exception e)
                {
                    obj_db.logerror(e, "Fendetec.Application.search.addsearchviewparameter", str_sql);
                }
                return int_result;
            }

            public int getsearchparameter_screen(out DataSet obj_ds)
            {
                obj_ds = null;
                int int_result = -1;
                string str_sql = "";
                try
                {
                    // Returns each search parameter with constant columns that present it as a
                    // searchable, viewable parameter of module search, ordered by orderid. The
                    // search name repeats on every row, and the join condition limits the result
                    // to the current id.
                    str_sql = @" select portal_sys_search_param.parameter_id as 'parameter_id',portal_sys_search_master.searchname,  '0' as param_type,'search' as 'param_module','' as display_type,1 as 'searchable',1 as 'viewable','' as 'element_id','' as element_type,'' as column_name,0 as precision,0 as isrequired    from " + obj_db.configdb + "portal_sys_search_master portal_sys_search_master  " +
                                    obj_db.nolock + "  inner join  " + obj_db.configdb + "portal_sys_search_param portal_sys_search_param  " +
                                    obj_db.nolock + "  on portal_sys_search_master.search_id = '" + id + "' and   portal_sys_search_param.search_id= portal_sys_search_master.search_id order by portal_sys_search_param.orderid ";
                    int_result = obj_db.GetDataSet(str_sql, out obj_ds);

                }
                catch (Exception e)
                {
                    obj_db.logerror(e, "Fendetec.Application.search.getsearchparameter_screen", str_sql);
                }

                return int_result;

            }
            public int getsearchparameter(out DataSet obj_ds)
            {
                obj_ds = null;
                int int_result = -1;
                string str_sql = "";
                try
                {
                    // getsearchparameterxml reads this column order by position 0 to 10.
                    // condition_type at position 11 is returned here but is not exported.
                    str_sql = "select parameter_id,orderid,autosuggest,elem_type,searchable,elemindex,data_object,view_id,value_field,text_field,additem_xml,condition_type from " + obj_db.configdb + "portal_sys_search_param " + obj_db.nolock + " where search_id = '" + id + "' order by orderid";
                    int_result = obj_db.GetDataSet(str_sql, out obj_ds);

                }
                catch (Exception e)
                {
                    obj_db.logerror(e, "Fendetec.Application.search.getsearchparameter", str_sql);
                }

                return int_result;

            }

            public int getsearchviewparameter(out DataSet obj_ds)
            {
                obj_ds = null;
                int int_result = -1;
                string str_sql = "";

                try
                {
                    // Only rows with isdefault 0, which are the columns added explicitly rather
                    // than by add_defaultparameters.
                    str_sql = "select parameter_id,col_width,showparam,renderfunc,iscombo from " + obj_db.configdb + "portal_sys_search_viewparam " + obj_db.nolock + " where search_id = '" + id + "' and isdefault=0 order by orderid";
                    int_result = obj_db.GetDataSet(str_sql, out obj_ds);

                }
                catch (Exception e)
                {
                    obj_db.logerror(e, "Fendetec.Application.search.getsearchviewparameter", str_sql);
                }

                return int_result;

            }

            public int updateparamwidth(string str_parameterid, int int_width, int int_showparam,string str_renderfnvalue,int int_iscombo)
            {
                string str_sql = "";
                int int_result = -1;

                try
                {
                    // Returns 8003 when nothing is loaded.
                    if (ifexists == false)
                    {
                        return 8003;
                    }
                    // Updates the display settings of one view column. iscombo is written as a
                    // quoted literal while the other numbers are not. A parameter that is not on
                    // the view matches no row, and Execute's code is returned as is.
                    str_sql = " update " + obj_db.configdb + "portal_sys_search_viewparam " + obj_db.rowlock + " set col_width=" + int_width + ",showparam=" + int_showparam + ",renderfunc='" + sqltext(str_renderfnvalue) + "',iscombo='" + int_iscombo + "'  where  search_id='" + id + "' and parameter_id='" + sqltext(str_parameterid) + "'";
                    int_result = obj_db.Execute(str_sql);

                }
                catch (Exception e)
                {
                    obj_db.logerror(e, "Fendetec.Application.search.updateparamwidth", str_sql);
                }

                return int_result;

            }

            public int getviewparameters(out DataSet obj_ds)
            {
                obj_ds = null;
                int int_result = -1;
                string str_sql = "";

                try
                {
                    // getviewparameterxml reads these positions: 0 parameter_id, 1 orderid, 2
                    // col_width, 3 searchtype, 4 isdefault, 5 iscombo, 6 showparam, 7 renderfunc,
                    // with showparam exported under the name visibility. Default rows are left out
                    // because import recreates them through add_defaultparameters.
                    str_sql = "select parameter_id,orderid,col_width,searchtype,isdefault,iscombo,showparam,renderfunc from " + obj_db.configdb + "portal_sys_search_viewparam " + obj_db.nolock + " where search_id = '" + id + " ' and isdefault=0 order by orderid";
                    int_result = obj_db.GetDataSet(str_sql, out obj_ds);

                }
                catch (Exception e)
                {
                    obj_db.logerror(e, "Fendetec.Application.search.getviewparameters", str_sql);
                }

                return int_result;
            }

            public int getallviewparameter(out DataSet obj_ds)
            {
                obj_ds = null;
                int int_result = -1;
                string str_sql = "";

                try
                {
                    // Unlike getviewparameters, this includes the default rows and omits the
                    // display columns.
                    str_sql = "select parameter_id,orderid,col_width,searchtype,isdefault from " + obj_db.configdb + "portal_sys_search_viewparam " + obj_db.nolock + " where search_id = '" + id + "' order by orderid";
                    int_result = obj_db.GetDataSet(str_sql, out obj_ds);

                }
                catch (Exception e)
                {
                    obj_db.logerror(e, "Fendetec.Application.search.getallviewparameter", str_sql);
                }

                return int_result;
            }

         
      
            public string selectedcolumns
            {
                get
                {
                    // The list is positional: getters address cells by index, and several
                    // positions (for example 5, 6 and 11) are empty placeholders that keep later
                    // indexes in place. version_id comes from appl_link_data, which load joins in.
                    // A new column belongs at the end so existing indexes keep their meaning.
                    return " portal_sys_search_master.objecttype,portal_sys_search_master.objectid,portal_sys_search_master.search_id,portal_sys_search_master.searchname,portal_sys_search_master.searchtype,"
                    + "   '' as include_id,'' as user_condition,portal_sys_search_master.view_url as view_url,portal_sys_search_master.searchhelp,portal_sys_search_master.relationship_id,portal_sys_search_master.include_id,'' as status,"
                    + "   '' as user_lastname, portal_sys_search_master.createddate,appl_link_data.version_id,'' as rs_tempxml,'' as rs_xml,portal_sys_search_master.lastsearcheddate,portal_sys_search_master.openin,portal_sys_search_master.search_sql,portal_sys_search_master.view_width,portal_sys_search_master.repeat_unique,portal_sys_search_master.custom_js,portal_sys_search_master.columnholder,portal_sys_search_master.key_field,portal_sys_search_master.enablerownumber,portal_sys_search_master.enableduplicate,portal_sys_search_master.outercolumnholder,portal_sys_search_master.access_type,portal_sys_search_master.tenant_id,portal_sys_search_master.search_localeid";
                }
            }
            public int createsearchsql(string str_versionid)
            {
                string str_viewsql = "";
                string str_searchsql = "";
                string str_outercolumnholder = "";
                string str_innercolumnholder = "";

                int int_result = -1;

                try
                {
                    // Regenerates the runnable SQL of the loaded search for the given version from
                    // its stored view columns and conditions, and saves it to the master row.
                    // Returns 8003 when nothing is loaded.
                    if (ifexists == false)
                    {
                        return 8003;
                    }
                    // The builder is told the table roles: master table and key column, viewparam
                    // as the column source and param as the condition source, with no order table.
                    // appendwhere is switched off.
                    karomisql karomisql = new karomisql();
                    karomisql.appendwhere = false;               
                    karomisql.db = obj_db;
                    karomisql.loggedinuser = obj_user;
                    karomisql.versionid = str_versionid;
                    karomisql.relationshipid = this.relationshipid;
                    karomisql.objectid = this.objectid;
                    karomisql.moduleid = Fendetec.Global.objects.getmoduleid(this.objecttype);
                    karomisql.objecttype = this.objecttype;
                    karomisql.includeid = this.includeid;
                    karomisql.primarykey = "search_id";
                    karomisql.columntable = "portal_sys_search_viewparam";
                    karomisql.conditiontable = "portal_sys_search_param";
                    karomisql.ordertable = "";
                    karomisql.primarytable = "portal_sys_search_master";

                    string str_columnordersql = "";
                    string str_groupby = "";
                    bool blnIsGroupby = false;
                    string str_having = "";
                    // createsql hands back a view statement and a search statement with their
                    // column holders, a column order, and group-by details.
                    int_result = karomisql.createsql(id, out str_viewsql, out str_outercolumnholder, out str_searchsql, out str_innercolumnholder, out str_columnordersql, out blnIsGroupby, out str_groupby, out str_having);
                    karomisql.Dispose();

                    int int_isgroupby = 0;
                    if (blnIsGroupby == true)
                    {
                        int_isgroupby = 1;
                    }

                    // When grouping is reported the search statement is stored, otherwise the view
                    // statement. keyfield and enablerownumber come from the cached row, so they
                    // are written back unchanged.
                    if (int_isgroupby == 1)
                    {
                        updatesearchsql(str_searchsql, str_innercolumnholder, str_outercolumnholder, keyfield, enablerownumber, str_columnordersql);
                    }
                    else
                    {
                        updatesearchsql(str_viewsql, str_innercolumnholder, str_outercolumnholder, keyfield, enablerownumber, str_columnordersql);
                    }
                }
                catch (Exception e)
                {
                    obj_db.logerror(e, "Fendetec.Application.search.createsearchsql", str_viewsql);
                }
                // The code returned is the one from createsql.
                return int_result;
            }



            public int updatesearchsql(string str_viewsql, string str_outercolumnholder, string str_innercolumnholder)
            {
                int int_result = -1;
                string str_sql = "";
                try
                {
                    if (ifexists == false)
                    {
                        return 205;
                    }
                    // Writes only the three SQL text columns. The second argument lands in
                    // outercolumnholder and the third in columnholder. Returns 205 when nothing is
                    // loaded, and a null argument throws into the catch.
                    str_sql = "Update " + obj_db.configdb + "portal_sys_search_master " + obj_db.rowlock + " set search_sql =N'" + str_viewsql.Replace("'", "''") + "',columnholder =N'" + str_innercolumnholder.Replace("'", "''") + "',outercolumnholder =N'" + str_outercolumnholder.Replace("'", "''") + "' where search_id='" + id + "'";
                    int_result = obj_db.Execute(str_sql);
                }
                catch (Exception e)
                {
                    obj_db.logerror(e, "Fendetec.Application.View.updatesearchsql(,,,)", str_sql);
                }

                return int_result;
            }


            private int updatesearchsql(string str_searchsql, string str_columnplaceholder, string str_outercolumnholder, string str_keyfield, int int_enablerownumber, string str_columnordersql)
            {
                string str_sql = "";
                int int_result = -1;
                try
                {
                    if (ifexists == false)
                    {
                        return 8003;
                    }

                    // Also rewrites key_field, enablerownumber and ordercolumn, so callers must
                    // pass the current values of any they want to keep. Import passes an empty
                    // column order, which clears ordercolumn.
                    str_sql = "update " + obj_db.configdb + "portal_sys_search_master " + obj_db.rowlock + " set  search_sql=N'" + str_searchsql.Replace("'", "''") + "',columnholder=N'" + str_columnplaceholder.Replace("'", "''") + "',outercolumnholder=N'" + str_outercolumnholder.Replace("'", "''") + "',key_field='" + str_keyfield.Replace("'", "''") + "',enablerownumber=" + int_enablerownumber + ",ordercolumn=N'" + str_columnordersql.Replace("'", "''") + "' where search_id='" + id + "'";
                    int_result = obj_db.Execute(str_sql);
                    if (int_result != (int)Enumerations.ErrorCodes.Success) {
                        return int_result;
                    }
                    
                }
                catch (Exception e)
                {
                    obj_db.logerror(e, "Fendetec.Application.search.updatesearchsql", str_sql);
                }
                return int_result;
            }
      
            public int export(out string str_xml)
            {
                str_xml = "";
                int int_result = -1;
                DataSet obj_objectds = null;
                string str_searchxml = "";
                string str_searchparamxml = "";
                string str_viewparamxml = "";
                string str_groupingxml = "";
                try {
                    // The link row supplies the Object element's type and versionid. If there is
                    // no link row, str_xml stays empty but the export event is still raised.
                    int_result = getversion(out obj_objectds);
                    if (int_result != (int)Enumerations.ErrorCodes.Success) {
                        return int_result;
                    }

                    if (obj_objectds != null) {
                        if (obj_objectds.Tables[0].Rows.Count > 0) {
                            str_xml = "<Object id=\"" + Fendetec.Util.glbfunctions.encodexml(id) + "\" type=\"" + Fendetec.Util.glbfunctions.encodexml(obj_objectds.Tables[0].Rows[0][1].ToString())
                                + "\" versionid=\"" + Fendetec.Util.glbfunctions.encodexml(obj_objectds.Tables[0].Rows[0][0].ToString()) + "\">";


                            // Children are appended in the order Grouping, Search,
                            // SearchParameters, ViewParameters. Import locates each by path, so it
                            // does not depend on that order. The builders' return codes are
                            // ignored.
                            getgroupingxml(out str_groupingxml);
                            str_xml += str_groupingxml;

                            //getting search and version details in xml format
                            getsearchxml(out str_searchxml);
                            str_xml += str_searchxml;

                            getsearchparameterxml(out str_searchparamxml);
                            str_xml += str_searchparamxml;

                            getviewparameterxml(out str_viewparamxml);
                            str_xml += str_viewparamxml;

                            str_xml += "</Object>";
                        }
                        obj_objectds.Dispose();
                    }

                    obj_objectds = null;
                    // The method's result is the event result, so a completed export reports
                    // raisevent's code.
                    int_result = raisevent("21E0130");

                }
                catch (Exception e)
                {
                    obj_db.logerror(e, "Fendetec.Application.search.export", "");
                }
                finally {
                    // Only reached with a live dataset when an exception came before the explicit
                    // dispose, because the normal path has already set it to null.
                    if (obj_objectds != null) {
                        obj_objectds.Dispose(); 
                    }
                    obj_objectds = null;
                }

                return int_result;
            }
      
            private int getversion(out DataSet obj_ds)
            {
                int int_result = -1;
                obj_ds = null;
                string str_sql = "";
                try
                {
                    // Matches on link_data only, without an object_type filter. Columns 0 and 1 of
                    // the first row are version_id and object_type, which export reads by
                    // position.
                    str_sql = "select version_id,object_type from " + obj_db.configdb + "appl_link_data " + obj_db.nolock + " where  link_data = '" + id + "'";
                    int_result = obj_db.GetDataSet(str_sql, out obj_ds);

                }
                catch (Exception e)
                {
                    obj_db.logerror(e, "Fendetec.Application.search.getallviewparameter", str_sql);
                }
                return int_result;
            }

            private int getgroupingxml(out string str_groupingxml)
            {
                str_groupingxml = "";
                int int_result = -1;
                DataSet obj_ds = null;
                try
                {
                    // When nothing is loaded, getgroupby returns 8003 with a null dataset, and the
                    // element is written empty as <Grouping></Grouping>.
                    int_result = getgroupby(out obj_ds);
                    str_groupingxml = "<Grouping>";
                    if(obj_ds!=null)
                    {
                        // Each grouping row becomes one Group element carrying its parameter id
                        // and direction, both XML-encoded, which addgrouping reads back by name.
                        for (int int_counter = 0; int_counter < obj_ds.Tables[0].Rows.Count; int_counter++)
                        {
                            //adding the group parameters details to xml
                            str_groupingxml = str_groupingxml + "<Group parameterid=\"" + Fendetec.Util.glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_counter][0].ToString()) + "\" groupby=\"" + Fendetec.Util.glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_counter][1].ToString()) + "\" ></Group>";

                        }
                        obj_ds.Dispose();
                    }
                    str_groupingxml = str_groupingxml + "</Grouping>";
                    obj_ds = null;
                }
                catch (Exception e)
                {
                    obj_db.logerror(e, "Fendetec.Application.search.getgroupingxml", "");
                }
                return int_result;
            }

            private int getsearchxml(out string str_searchxml)
            {
                str_searchxml = "";
                int int_result = 0;
                 // Attribute names must match what getsearchdetails reads: description is written
                 // as searchhelp, opendatain as openin and keyfield as key_field. The method
                 // always returns 0 and has no catch, so with no loaded row the null viewurl's
                 // ToString throws into export's catch.
                 str_searchxml = "<Search name=\"" + Fendetec.Util.glbfunctions.encodexml(name) + "\" "
                            +"searchhelp=\"" + Fendetec.Util.glbfunctions.encodexml(description) + "\" "
                            + "objectid=\"" + Fendetec.Util.glbfunctions.encodexml(objectid) + "\" "
                            + "objecttype=\"" + Fendetec.Util.glbfunctions.encodexml(objecttype) + "\" "
                            + "searchtype=\"" + Fendetec.Util.glbfunctions.encodexml(searchtype.ToString()) + "\" "
                            + "createdby=\"" + Fendetec.Util.glbfunctions.encodexml(createdby) + "\" "
                            + "createddate=\"" + Fendetec.Util.glbfunctions.encodexml(createddate) + "\" "
                            + "lastsearcheddate=\"" + Fendetec.Util.glbfunctions.encodexml(lastsearcheddate) + "\" "
                            + "relationshipid=\"" + Fendetec.Util.glbfunctions.encodexml(relationshipid) + "\" "
                            + "includeid=\"" + Fendetec.Util.glbfunctions.encodexml(includeid.ToString()) + "\" "
                            + "openin=\"" + Fendetec.Util.glbfunctions.encodexml(opendatain.ToString()) + "\" "
                            + "searchsql=\"" + Fendetec.Util.glbfunctions.encodexml(searchsql.ToString()) + "\" "
                            + "viewwidth=\"" + Fendetec.Util.glbfunctions.encodexml(viewwidth.ToString()) + "\" "
                            + "viewurl=\"" + Fendetec.Util.glbfunctions.encodexml(viewurl.ToString()) + "\" "                       
                            + "repeatunique=\"" + Fendetec.Util.glbfunctions.encodexml(repeat_unique.ToString()) + "\" "
                            + "customjspath=\"" + Fendetec.Util.glbfunctions.encodexml(customjspath) + "\" "
                            + "columnholder=\"" + Fendetec.Util.glbfunctions.encodexml(columnholder) + "\" "
                            + "outercolumnholder=\"" + Fendetec.Util.glbfunctions.encodexml(outercolumnholder) + "\" "
                            + "key_field=\"" + Fendetec.Util.glbfunctions.encodexml(keyfield) + "\" "
                            + "enablerownumber=\"" + Fendetec.Util.glbfunctions.encodexml(enablerownumber.ToString()) + "\" "
                            + "enableduplicate=\"" + Fendetec.Util.glbfunctions.encodexml(enableduplicate.ToString()) + "\" "
                            + "accesstype=\"" + Fendetec.Util.glbfunctions.encodexml(accesstype.ToString()) + "\">"
                            +"</Search>";

                return int_result;
            
            }

            private int getsearchparameterxml(out string str_searchparamxml)
            {
                str_searchparamxml = "";
                int int_result = -1;
                DataSet obj_ds = null;
                try
                {
                    int_result = getsearchparameter(out obj_ds);
                    str_searchparamxml = "<SearchParameters>";
                    if (obj_ds != null)
                    {
                        // Positions 0 to 10 follow getsearchparameter's column list.
                        // addsearchparameters reads the same attribute names back.
                        for (int int_counter = 0; int_counter < obj_ds.Tables[0].Rows.Count; int_counter++)
                        {
                            //adding the search parameters details to xml

                            str_searchparamxml = str_searchparamxml + "<SearchParameter parameterid=\"" + Fendetec.Util.glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_counter][0].ToString()) + "\" orderid=\"" + Fendetec.Util.glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_counter][1].ToString()) + "\" autosuggest=\"" + Fendetec.Util.glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_counter][2].ToString()) + "\" elemtype=\"" + Fendetec.Util.glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_counter][3].ToString()) + "\" searchable=\"" + Fendetec.Util.glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_counter][4].ToString()) + "\" elemindex=\"" + Fendetec.Util.glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_counter][5].ToString()) + "\" dataobject=\"" + Fendetec.Util.glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_counter][6].ToString()) + "\" viewid=\"" + Fendetec.Util.glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_counter][7].ToString()) + "\" valuefield=\"" + Fendetec.Util.glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_counter][8].ToString()) + "\" textfield=\"" + Fendetec.Util.glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_counter][9].ToString()) + "\" additemxml=\"" + Fendetec.Util.glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_counter][10].ToString()) + "\"></SearchParameter>";

                        }
                        obj_ds.Dispose();
                    }
                    str_searchparamxml = str_searchparamxml + "</SearchParameters>";
                    obj_ds = null;

                }
                catch (Exception e)
                {
                    obj_db.logerror(e, "Fendetec.Application.search.getsearchparameterxml", "");
                }
                return int_result;
            }

            private int getviewparameterxml(out string str_viewparamxml)
            {
                str_viewparamxml = "";
                int int_result = -1;
                DataSet obj_ds = null;
                try
                {
                    int_result = getviewparameters(out obj_ds);
                    str_viewparamxml = "<ViewParameters>";
                    if (obj_ds != null)
                    {
                        // orderid is read from position 1 but written after colwidth and
                        // searchtype. The order of attributes does not matter on import, which
                        // reads them by name.
                        for (int int_counter = 0; int_counter < obj_ds.Tables[0].Rows.Count; int_counter++)
                        {

                            //adding the search view columns details to xml
                            str_viewparamxml = str_viewparamxml + "<ViewParameter parameterid=\"" + Fendetec.Util.glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_counter][0].ToString()) + "\" colwidth=\"" + Fendetec.Util.glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_counter][2].ToString()) + "\" searchtype =\"" + Fendetec.Util.glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_counter][3].ToString()) + "\" orderid=\"" + Fendetec.Util.glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_counter][1].ToString()) 
                                                + "\" isdefault=\"" + Fendetec.Util.glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_counter][4].ToString()) + "\" iscombo=\"" + Fendetec.Util.glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_counter][5].ToString()) + "\" visibility=\"" + Fendetec.Util.glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_counter][6].ToString()) + "\" renderfunction=\"" + Fendetec.Util.glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_counter][7].ToString()) +"\"></ViewParameter>";
                        }
                        obj_ds.Dispose();
                    }
                    str_viewparamxml = str_viewparamxml + "</ViewParameters>";
                    obj_ds = null;

                }
                catch (Exception e)
                {
                    obj_db.logerror(e, "Fendetec.Application.search.getviewparameterxml", "");
                }
                return int_result;
            }

            public int import(string str_xml)
            {
                  XmlDocument obj_xmldoc = null;
                  XmlNode obj_node = null;
                string str_versionid = "";
                string str_searchid = "";
                int int_result = -1;

                try
                {
                    // A null XmlResolver means no external entities or DTDs are fetched while the
                    // text is parsed.
                    obj_xmldoc = new XmlDocument();
                    obj_xmldoc.XmlResolver = null;
                    obj_xmldoc.LoadXml(str_xml);
                    
                    // Only the first Object element anywhere in the document is used. Its id
                    // becomes the id of the recreated search, so an import replaces a search with
                    // the same id instead of adding a copy.
                    obj_node=obj_xmldoc.SelectSingleNode("//Object");

                    xmlutil.getattribute(null, obj_node, "id", out str_searchid);
                    xmlutil.getattribute(null, obj_node, "versionid", out str_versionid);

                    // Loading that id decides between replacing and creating fresh. A failing load
                    // aborts; a found row is fully deleted first, which raises its delete event as
                    // well.
                    int_result =load(str_searchid);

                    if (int_result != (int)Enumerations.ErrorCodes.Success)
                    {
                        return int_result;
                    }
                    if (ifexists == true)
                    {
                        int_result = delete();
                        if (int_result != (int)Enumerations.ErrorCodes.Success)
                        {
                            return int_result;
                        }
                    }
                    // addSearch creates the master row and reloads it, so the raisevent below
                    // serialises the newly imported row.
                    int_result = addSearch(obj_xmldoc, str_searchid, str_versionid);

                    if (int_result != (int)Enumerations.ErrorCodes.Success)
                    {
                        return int_result;

                    }
                    obj_xmldoc = null;
                    obj_node = null;
     
                    int_result = raisevent("21E0131");
                }
                catch(Exception e)
                {
                    obj_db.logerror(e,"Fendetec.Application.search.import","");
                }
                return int_result;
            }
         
            private int addSearch(XmlDocument obj_xmldoc, string str_searchid, string str_versionid)
            {
                int int_result = -1;
                 try
                 {
                     // Steps run in dependency order: the master row must exist and be loaded
                     // before child rows keyed on id are written. The first four steps stop on a
                     // non-Success code. The trailing add_defaultparameters result is ignored, and
                     // since addviewparameters has already added the defaults, the not-in filter
                     // makes this second call add nothing.
                     int_result = getsearchdetails(obj_xmldoc, "Add", str_versionid, str_searchid);
                     if(int_result != (int)Enumerations.ErrorCodes.Success)
                    {
                        return int_result;
                     }
                    
                    int_result = addsearchparameters(obj_xmldoc);
                     if(int_result != (int)Enumerations.ErrorCodes.Success)
                    {
                        return int_result;
                     }
                    
                    int_result = addviewparameters(obj_xmldoc);
                     if(int_result != (int)Enumerations.ErrorCodes.Success)
                    {
                        return int_result;
                     }

                    int_result = addgrouping(obj_xmldoc);
                    if (int_result != (int)Enumerations.ErrorCodes.Success)
                    {
                        return int_result;
                    }

                    add_defaultparameters();
                    
                 }
                 catch (Exception e) {
                     obj_db.logerror(e, "Fendetec.Application.search.addSearch", "");
                }
                return int_result;
           
            }

            private int getsearchdetails(XmlDocument obj_xmldoc, string str_action,
                 string str_versionid, string str_searchid)
            {
                search obj_search;
                int int_result = -1;
                string str_name = "";
                string str_help = "";
                string str_objectid = "";
                string str_objecttype = "";
                string str_searchtype = "";
                string str_createdby = "";
                string str_userid = "";
                string str_lastsearcheddate = "";
                string str_relationshipid = "";
                string str_includeid = "";
                string str_opendatain = "";
                string str_viewwidth = "";
                string str_viewurl = "";
                string str_repeatunique = "";
                int int_repeatunique = 0;
                string str_customjspath = "";
                string str_columnholder = "";
                string str_outercolumnholder = "";
                string str_key_field = "";
                string str_enablerownumber = "";
                string str_enableduplicate = "";
                int int_enablerownumber = 0;
                int int_enableduplicate = 0;

                string str_searchsql = "";

                string str_columnordersql = "";
            
                string str_accesstype = "";
                int int_accesstype = 0;


                try
                {
                    // Reads the Search element that getsearchxml wrote. When enablerownumber is
                    // absent or empty, an enablepaging attribute is used instead. enableduplicate
                    // and repeatunique default to 0, while accesstype defaults to 1.
                    XmlNode obj_node = obj_xmldoc.SelectSingleNode("//Object/Search");

                    xmlutil.getattribute(null, obj_node, "name", out str_name);
                    xmlutil.getattribute(null, obj_node, "searchhelp", out str_help);
                    xmlutil.getattribute(null, obj_node, "objectid", out str_objectid);
                 
                    xmlutil.getattribute(null, obj_node, "objecttype", out str_objecttype);
                    xmlutil.getattribute(null, obj_node, "searchtype", out str_searchtype);
                    xmlutil.getattribute(null, obj_node, "createdby", out str_createdby);

                    xmlutil.getattribute(null, obj_node, "lastsearcheddate", out str_lastsearcheddate);
                    xmlutil.getattribute(null, obj_node, "relationshipid", out str_relationshipid);
                    xmlutil.getattribute(null, obj_node, "includeid", out str_includeid);
                    xmlutil.getattribute(null, obj_node, "openin", out str_opendatain);

                    xmlutil.getattribute(null, obj_node, "searchsql", out str_searchsql);
                    xmlutil.getattribute(null, obj_node, "viewwidth", out str_viewwidth);
                    xmlutil.getattribute(null, obj_node, "viewurl", out str_viewurl);
                    xmlutil.getattribute(null, obj_node, "repeatunique", out str_repeatunique);
               
                    xmlutil.getattribute(null, obj_node, "customjspath", out str_customjspath);
                    xmlutil.getattribute(null, obj_node, "columnholder", out str_columnholder);
                    xmlutil.getattribute(null, obj_node, "outercolumnholder", out str_outercolumnholder);
                    xmlutil.getattribute(null, obj_node, "key_field", out str_key_field);
                    xmlutil.getattribute(null, obj_node, "enablerownumber", out str_enablerownumber);
                    if (string.IsNullOrEmpty(str_enablerownumber))
                    {
                        xmlutil.getattribute(null, obj_node, "enablepaging", out str_enablerownumber);
                    }
                    xmlutil.getattribute(null, obj_node, "enableduplicate", out str_enableduplicate);
           
                    xmlutil.getattribute(null, obj_node, "accesstype", out str_accesstype);

                    if (int.TryParse(str_enablerownumber, out int_enablerownumber) == false)
                    {
                        int_enablerownumber = 0;
                    }

                    if (int.TryParse(str_enableduplicate, out int_enableduplicate) == false)
                    {
                        int_enableduplicate = 0;
                    }

                    if (int.TryParse(str_repeatunique, out int_repeatunique) == false)
                    {
                        int_repeatunique = 0;
                    }

                    // accesstype falls back to 1 when unparsable, and 0 is also raised to 1, so
                    // accesstype="0" and a missing attribute end up the same.
                    if (int.TryParse(str_accesstype, out int_accesstype) == false)
                    {
                        int_accesstype = 1;
                    }

                    if (int_accesstype == 0)
                    {
                        int_accesstype = 1;
                    }    
             
                                                                        
                    obj_node = null;

                    // The exported creator id is mapped through the logged-in user's
                    // default-creator lookup. If that lookup throws, the empty string is passed on
                    // instead.
                    str_userid = checkUserId(str_createdby);


                    version obj_version = new version();

                    obj_version.db = obj_db;
                    obj_version.loggedinuser = obj_user;
                    // The version named by the Object element's versionid is loaded and then
                    // creates the master row under the exported search id. openin and viewwidth go
                    // through Convert.ToInt32, so a non-numeric value throws, is logged, and the
                    // method returns -1.
                    obj_version.load(str_versionid);

                    int_result = obj_version.addsearch(str_searchid, str_name, str_help, str_objectid, str_objecttype,
                           str_userid, str_relationshipid, Convert.ToInt32(str_opendatain),
                        Convert.ToInt32(str_viewwidth), str_viewurl,int_repeatunique, str_customjspath, str_columnholder, str_key_field,int_enablerownumber, int_enableduplicate, 
                        1, int_accesstype, out obj_search);

                    obj_version.Dispose();

                    // Reloading makes id and the cached row refer to the new search for the
                    // updates and child inserts that follow. The returned code is the one from the
                    // final updatesearchsql.
                    int_result = load(str_searchid);

                    // The stored search SQL and column holders are restored from the XML instead
                    // of being regenerated. str_columnordersql is still empty here, so ordercolumn
                    // is cleared.
                    int_result = updatesearchsql(str_searchsql, str_columnholder, str_outercolumnholder, str_key_field, int_enablerownumber, str_columnordersql);

                }
                catch (Exception e)
                {
                    obj_db.logerror(e, "Fendetec.Application.search.getsearchdetails", "");
                }
                return int_result;
            }

            private int addsearchparameters(XmlDocument obj_xmldoc)
            {
                string str_sql = "";
                string str_str_parameterid = "";
                string str_orderid = "";
                int int_orderby = 0;
                string str_autosuggest = "";
                int int_autosuggest = 0;
                string str_elemtype = "";
                int int_elemtype = 0;
                string str_searchable = "";
                int int_searchable = 0;
                string str_elemindex = "";
                int int_elemindex = 0;
                string str_dataobject = "";
                string str_viewid = "";
                string str_valuefield = "";
                string str_textfield = "";
                string str_additemxml = "";
                int int_result = -1;
                try
                {
                    // Existing parameters and conditions are deleted first, so the import leaves
                    // exactly the exported set.
                    str_sql = "delete from  " + obj_db.configdb + "portal_sys_search_param " + obj_db.rowlock + " where search_id = '" + id + "'";
                    int_result = obj_db.Execute(str_sql);

                    if (int_result != (int)Enumerations.ErrorCodes.Success)
                    {
                        return int_result;
                    }

                    str_sql = "delete from  " + obj_db.configdb + "portal_sys_search_condition "+obj_db.rowlock+" where search_id = '"+ id +"'";
                    int_result = obj_db.Execute(str_sql);

                    if(int_result !=  (int)Enumerations.ErrorCodes.Success){
                        return int_result;
                    }


                    XmlNodeList obj_nodelist = obj_xmldoc.SelectNodes("//Object/SearchParameters/SearchParameter");
                    if (obj_nodelist.Count > 0)
                    {
                        foreach(XmlNode obj_node in obj_nodelist) {

                            xmlutil.getattribute(null, obj_node, "parameterid", out str_str_parameterid);
                            xmlutil.getattribute(null, obj_node, "orderid", out str_orderid);
                            // TryParse turns a missing or non-numeric attribute into 0, so
                            // orderid="" imports as order 0.
                            int.TryParse(str_orderid, out int_orderby);
                            xmlutil.getattribute(null, obj_node, "autosuggest", out str_autosuggest);
                            int.TryParse(str_autosuggest, out int_autosuggest);
                            xmlutil.getattribute(null, obj_node, "elemtype", out str_elemtype);
                            int.TryParse(str_elemtype, out int_elemtype);
                            xmlutil.getattribute(null, obj_node, "searchable", out str_searchable);
                            int.TryParse(str_searchable, out int_searchable);
                            xmlutil.getattribute(null, obj_node, "elemindex", out str_elemindex);
                            int.TryParse(str_elemindex, out int_elemindex);
                            xmlutil.getattribute(null, obj_node, "dataobject", out str_dataobject);
                            xmlutil.getattribute(null, obj_node, "viewid", out str_viewid);
                            xmlutil.getattribute(null, obj_node, "valuefield", out str_valuefield);
                            xmlutil.getattribute(null, obj_node, "textfield", out str_textfield);
                            xmlutil.getattribute(null, obj_node, "additemxml", out str_additemxml);
                            
                            // A failed insert does not stop the loop. Only the last node's result
                            // is returned, and with no SearchParameter nodes the result of the
                            // condition delete is returned.
                            int_result = importsearchparameter(str_str_parameterid, int_orderby,
                                                    int_autosuggest, int_elemtype, int_searchable, int_elemindex,
                                                   str_dataobject, str_viewid,
                                                    str_valuefield, str_textfield, str_additemxml);
                        }
                    }
                    obj_nodelist = null;
                 
                }
                catch (Exception e) {
                    obj_db.logerror(e, "Fendetec.Application.search.addsearchparameters", str_sql);
                }

                
                return int_result;
            }

            
            private int addgrouping(XmlDocument obj_xmldoc)
            {
                string str_sql = "";
                int int_result = -1;
                try
                {

                    // Replaces the grouping rows. After clearing, each Group element goes through
                    // add_searchgroupby, which returns 211 for a parameter id that fails
                    // validation. As with parameters, only the last insert's result is returned.
                    str_sql = "delete from  " + obj_db.configdb + "portal_sys_search_groupby " + obj_db.rowlock + " where search_id = '" + id + "'";
                    int_result = obj_db.Execute(str_sql);

                    if (int_result != (int)Enumerations.ErrorCodes.Success)
                    {
                        return int_result;
                    }

                    XmlNodeList obj_nodelist = obj_xmldoc.SelectNodes("//Object/Grouping/Group");
                    if (obj_nodelist.Count > 0)
                    {
                        foreach (XmlNode obj_node in obj_nodelist)
                        {
                            string str_parameterid = "";
                            string str_groupby = "";

                            xmlutil.getattribute(null, obj_node, "parameterid", out str_parameterid);
                            xmlutil.getattribute(null, obj_node, "groupby", out str_groupby);

                            int_result =add_searchgroupby(str_parameterid,str_groupby);

                        }

                    }
                    obj_nodelist = null;

                }
                catch (Exception e) {
                    obj_db.logerror(e, "Fendetec.Application.search.addgrouping", str_sql);
                }


                return int_result;
            }
            private int addviewparameters(XmlDocument obj_xmldoc)
            {
                string str_sql = "";
                int int_result = -1;
                try {
                    // Clears all view columns, defaults included, then inserts one row per
                    // ViewParameter and finally re-adds the defaults.
                    str_sql = "delete from  " + obj_db.configdb + "portal_sys_search_viewparam "+obj_db.rowlock+" where search_id = '"+ id +"'";
                    int_result = obj_db.Execute (str_sql);

                    if(int_result !=  (int)Enumerations.ErrorCodes.Success){
                        return int_result;
                    }

                    XmlNodeList obj_nodelist =obj_xmldoc.SelectNodes("//Object/ViewParameters/ViewParameter");
                    if (obj_nodelist.Count > 0)
                    {
                        foreach(XmlNode obj_node in obj_nodelist) {
                            string str_parameterid = "";
                            string str_colwidth = "";
                            string str_searchtype = "";
                            string str_orderid = "";
                            string str_visibility = "";
                            string str_iscombo = "";
                            string str_renderfn = "";
                            int int_iscombo =0;

                            xmlutil.getattribute(null, obj_node, "parameterid",out str_parameterid);
                            xmlutil.getattribute(null, obj_node, "colwidth",out str_colwidth);
                            xmlutil.getattribute(null, obj_node, "searchtype",out str_searchtype);
                            xmlutil.getattribute(null, obj_node, "orderid",out str_orderid);
                            xmlutil.getattribute(null, obj_node, "visibility", out str_visibility);
                            xmlutil.getattribute(null, obj_node, "iscombo", out str_iscombo);
                            xmlutil.getattribute(null, obj_node, "renderfunction", out str_renderfn);

                            // iscombo falls back to 1 when missing or non-numeric, so iscombo="x"
                            // is stored as 1 while iscombo="0" stays 0.
                            if (int.TryParse(str_iscombo, out int_iscombo) == true)
                            {
                                int_iscombo = Convert.ToInt32(str_iscombo);
                            }
                            else
                            {
                                int_iscombo = 1;
                            }

                            // The other numbers use Convert.ToInt32. A non-numeric orderid,
                            // colwidth, searchtype or visibility throws, ends the loop, skips the
                            // default rows and is logged by the catch below. visibility is passed
                            // on as showparam.
                            int_result = addsearchviewparameter(str_parameterid,Convert.ToInt32(str_orderid), Convert.ToInt32(str_colwidth), Convert.ToInt32 (str_searchtype),Convert.ToInt32(str_visibility),str_renderfn,int_iscombo);
                        }
                    }
                    obj_nodelist = null;
                    
                    add_defaultparameters();


                }
                catch (Exception e) {
                    obj_db.logerror(e, "Fendetec.Application.search.addviewparameters", str_sql);
                }

               
                return int_result;

            }


            public string displayurl
            {
                get
                {
                    // Looks up the page URL registered under the APPL_SEARCH_VIEW key each time
                    // the property is read.
                    return Appllinks.pageurl("APPL_SEARCH_VIEW");
                }
            }

            private void setvariables() {
                if (objecttype == "9001") {
                    if (obj_table == null) { obj_table = new System.Collections.Hashtable(); }
                    obj_table.Add("wf_definitionid",objectid);
                }
                else if (objecttype == "2001") {
                    if (obj_table == null) { obj_table = new System.Collections.Hashtable(); }
                    obj_table.Add("dms_repositoryid", objectid);
                }
            }

            public int getallobjects(out DataSet obj_searchds)
            {
                int int_result = -1;
                string str_sql = "";
                obj_searchds = null;
                try
                {
                    // Lists every search in a common object shape. The id appears twice as
                    // primaryid and objectid, the name twice as objectname and displayname, and
                    // mode, module_linked, objecttype and moduleid are constants. The last two
                    // match the values raisevent sends.
                    str_sql = " select portal_sys_search_master.search_id \"primaryid\",portal_sys_search_master.search_id \"objectid\",portal_sys_search_master.searchname \"objectname\",portal_sys_search_master.searchname \"displayname\",portal_sys_search_master.createdby \"createdby\",portal_sys_search_master.createddate \"createddate\",0 \"mode\",0 \"module_linked\",cast('2104' as varchar(20)) \"objecttype\",cast('21' as varchar(20)) \"moduleid\" from " + obj_db.configdb + "portal_sys_search_master portal_sys_search_master " + obj_db.nolock + " ";
                    int_result = obj_db.GetDataSet(str_sql, out obj_searchds);
                    if (int_result != (int)Enumerations.ErrorCodes.Success)
                    {
                        return int_result;
                    }
            }
             catch (Exception e)
                {
                    obj_db.logerror(e, "Fendetec.Application.search.getallobjects", str_sql);
                }
              return int_result;
            }

            public int getobject(string str_objectid, out DataSet obj_searchds)
            {
                obj_searchds = null;
                int int_result = -1;
                string str_sql = "";

                try
                {
                    // Same row shape for a single search. An empty or null id skips the query and
                    // returns -1 with a null dataset.
                    if (str_objectid != "" && str_objectid != null)
                    {
                        str_sql = "select search_id \"primaryid\",search_id \"objectid\",searchname \"objectname\",searchname \"displayname\",portal_sys_search_master.createdby \"createdby\",createddate \"createddate\",0 \"mode\",cast(0 as int) \"module_linked\",cast('2104' as varchar(20)) \"objecttype\",cast('21' as varchar(20)) \"moduleid\"   from " + obj_db.configdb + "portal_sys_search_master portal_sys_search_master " + obj_db.nolock + " where portal_sys_search_master.search_id ='" + sqltext(str_objectid) + "'";
                        int_result = obj_db.GetDataSet(str_sql, out obj_searchds);
                        if (int_result != (int)Enumerations.ErrorCodes.Success)
                        {
                            return int_result;
                        }
                    }

                }
                catch (Exception e) {
                    obj_db.logerror(e, "Fendetec.Application.search.getobject", str_sql);
                }
                return int_result;
            }

        private string checkUserId(string str_userid) {
            string userid = "";
             try {
                 // Maps a stored user id to the value that getdefaultcreator chooses for it. On
                 // any exception it logs through errorlogger and returns the empty string, which
                 // addrights treats as an entry to skip.
                 userid = obj_user.getdefaultcreator(str_userid);
             }
             catch (Exception ex) {
                 errorlogger.logerror(ex);
             }
             return userid;
         }

        public int getsyssearchparam(out DataSet obj_ds) {
            obj_ds = null;
            string str_sql = "";
            int int_result = -1;
            try
            {
                // Combines two lookups with union all. The first takes parameters defined as form
                // parameters, with their display type and parent. The second takes parameters from
                // the system parameter list in the default database, with isdisplay as display
                // type and a null parent. An id present in both sources appears twice, and the
                // final order by sorts the combined rows by orderid.
                str_sql = "select portal_sys_search_param.parameter_id,form_parameter.display_type as display_type,portal_sys_search_param.orderid,portal_sys_search_param.search_id,portal_sys_search_param.elem_type,portal_sys_search_param.searchable,portal_sys_search_param.elemindex,portal_sys_search_param.data_object,portal_sys_search_param.view_id,portal_sys_search_param.value_field,portal_sys_search_param.text_field,portal_sys_search_param.additem_xml,form_parameter.parent,form_parameter.parameter_datatype,portal_sys_search_param.condition_type "
                        + "from " + obj_db.configdb + "portal_sys_search_param portal_sys_search_param "+obj_db.nolock+" inner join "+obj_db.configdb+"form_parameter form_parameter "+obj_db.nolock+" on portal_sys_search_param.parameter_id = form_parameter.parameter_id where portal_sys_search_param.search_id='" + id.Replace("'", "''") + "' "
                        + "union all "
                        + "select portal_sys_search_param.parameter_id,portal_sys_parameters.isdisplay as display_type,portal_sys_search_param.orderid,portal_sys_search_param.search_id,portal_sys_search_param.elem_type,portal_sys_search_param.searchable,portal_sys_search_param.elemindex,portal_sys_search_param.data_object,portal_sys_search_param.view_id,portal_sys_search_param.value_field,portal_sys_search_param.text_field,portal_sys_search_param.additem_xml,null parent,portal_sys_parameters.parameter_datatype,portal_sys_search_param.condition_type "
                        + "from " + obj_db.configdb + "portal_sys_search_param portal_sys_search_param "+obj_db.nolock+" inner join "+obj_db.defaultdb+"portal_sys_parameters portal_sys_parameters "+obj_db.nolock+" on portal_sys_search_param.parameter_id =portal_sys_parameters.parameter_id where portal_sys_search_param.search_id='" + id.Replace("'", "''") + "' "
                        +" order by portal_sys_search_param.orderid";
                int_result = obj_db.GetDataSet(str_sql, out obj_ds);

            }
            catch (Exception e) {
                obj_db.logerror(e, "Fendetec.Application.search.getsyssearchparam", str_sql);
            }

            return int_result;
        }
        public int updatesyssearchparam_configuration(string str_parameterid, int int_elementtype, string str_dataobject, string str_viewid, string str_valuefield, string str_textfield,string str_additemxml, string str_operator)
        {
            string str_sql = "";
            int int_result = -1;
            try
            {
                // Rewrites the element configuration of one parameter, storing str_operator as
                // condition_type. Value and text field go in as Unicode literals, data object and
                // view id do not. An unknown parameter matches no row.
                str_sql = "Update " + obj_db.configdb + "portal_sys_search_param " + obj_db.rowlock
                            + " set elem_type=" + int_elementtype + ",data_object='" + str_dataobject.Replace("'", "''") + "',"
                            + "view_id='" + str_viewid.Replace("'", "''") + "',value_field=N'" + str_valuefield.Replace("'", "''") + "',"
                            + "text_field=N'" + str_textfield.Replace("'", "''") + "',additem_xml='" + str_additemxml.Replace("'", "''") + "',condition_type='" + str_operator.Replace("'", "''")
                            + "' where parameter_id=N'" + str_parameterid.Replace("'", "''") + "' and search_id='" + id + "'";

                int_result = obj_db.Execute(str_sql);
            }
            catch (Exception e) {
                obj_db.logerror(e, "Fendetec.Application.search.updatesyssearchparam", str_sql);
            }

            return int_result;
        }

        public int getadditemxml(string str_parameterid, out string str_additemxml) {
            str_additemxml = "";
            string str_sql = "";
            int int_result = -1;
            try { 
                // Reads the stored additem_xml of one parameter of this search, the same value
                // that export writes as additemxml.
                str_sql="select additem_xml from "+ obj_db.configdb+"portal_sys_search_param "+ obj_db.nolock+" where search_id='"+ id.Replace("'", "''") + "' and parameter_id=N'"+str_parameterid.Replace("'", "''")+"'";
                int_result = obj_db.GetSingleValue(str_sql, 0, out str_additemxml);
           
            }
             catch (Exception e) {
                obj_db.logerror(e, "Fendetec.Application.search.getadditemxml", str_sql);
            }

            return int_result; 
        }

        private int updatesearchparamorderid(string str_parameterid, int int_orderid)
        {
            string str_sql = "";
            int int_result = -1;
            try
            {
                // Only the order changes. addsearchparameter uses this when the parameter is
                // already attached.
                str_sql = "update " + obj_db.configdb + "portal_sys_search_param " + obj_db.rowlock
                           + " set orderid=" + int_orderid + " where search_id='" + id + "' and parameter_id=N'" + str_parameterid.Replace("'", "''") + "'";
                int_result = obj_db.Execute(str_sql);
            }
            catch (Exception e) {
                obj_db.logerror(e,"Fendetec.Application.search.updatesearchparamorderid",str_sql);
            }
            return int_result;
        }

        public int deleteparam(string str_selcommaparam) {
            string str_sql = "";
            int int_result = -1;
            try { 
                // A null or empty list removes every parameter of the search. Otherwise the
                // subquery picks this search's parameters that are not in the list and those are
                // deleted, so p1,p3 keeps p1 and p3. Conditions are left alone, unlike in
                // truncatesearchparameters.
                if (string.IsNullOrEmpty(str_selcommaparam))
                {
                    str_sql = "delete from " + obj_db.configdb + "portal_sys_search_param " + obj_db.rowlock + " where search_id='" + id + "'";
                }
                else
                {
                    str_sql= "delete from " + obj_db.configdb + "portal_sys_search_param " + obj_db.rowlock + " where search_id='" +id+ "' and parameter_id in (select parameter_id from " + obj_db.configdb + "portal_sys_search_param " + obj_db.nolock + " where search_id='" + id + "' and parameter_id not in(" + sqlinlist(str_selcommaparam) + "))";
                }
                int_result = obj_db.Execute(str_sql);
            }
             catch (Exception e) {
                obj_db.logerror(e, "Fendetec.Application.search.deleteparam", str_sql);
            }
            return int_result;
        }

        public int deleteviewparam()
        {
            string str_sql = "";
            int int_result = -1;
            try
            {
                // Same statement as truncateviewparameters, so the default columns go too.
                str_sql = "delete from " + obj_db.configdb + "portal_sys_search_viewparam " + obj_db.rowlock + " where search_id = '" + id + "' ";
                int_result = obj_db.Execute(str_sql);
            }
            catch (Exception e) {
                obj_db.logerror(e, "Fendetec.Application.search.deleteviewparam", str_sql);
            }
            return int_result;
        }

        public int addrights(string str_xml)
            {
                XmlNode obj_node;
                XmlNodeList obj_nodelist;
                XmlDocument obj_doc = new XmlDataDocument();
               
                string str_securitytype;
                string sqlinsert = "";
                string str_securityinstanceid = "";
                int int_result = -1;
                string sqlvalues;
                string str_rowinsert;
                string str_instanceid = "";
                string str_user_group_id = "";
                System.Collections.ICollection obj_list;
                usermodulelist obj_moduleslist = new usermodulelist();
                   
                try {
                    // Replaces the search's access rights with the entries of an items/item
                    // document. The insert header is built once: the fixed columns, then one
                    // column per module returned by getmodules, then tenant_id.
                    obj_moduleslist.db = obj_db;
                    obj_moduleslist.loggedinuser=obj_user;
                    obj_moduleslist.getmodules();
                    obj_list=obj_moduleslist.items;

                    sqlinsert = "Insert into " + obj_db.datadb + "portal_sys_searchrights " + obj_db.rowlock + " (search_id,user_group_id,user_type,instance_id";
                    if (obj_list != null)
                    {
                      foreach(usermodules obj_module in obj_list)
                            {
                            sqlinsert = sqlinsert + "," + obj_module.columnprimary;
                            }
                    }

                    sqlinsert += ",tenant_id) values ";

                    obj_doc.XmlResolver = null;
                    obj_doc.LoadXml(str_xml);
                    obj_nodelist = obj_doc.SelectNodes("items/item");

                    // Existing rights are deleted before the document is applied. When nothing is
                    // loaded, deletesearchrights returns -1 and no row is written, and an empty
                    // item list simply clears all rights.
                    int_result = deletesearchrights();
                    if (int_result != (int)Enumerations.ErrorCodes.Success)
                    {
                        return int_result;
                    }
                    if (obj_nodelist.Count > 0)
                    {
                        for (int index = 0; index < obj_nodelist.Count; index++)
                        {
                            obj_node = obj_nodelist.Item(index);
                            // Every row gets a freshly generated instance id derived from the
                            // user's user_kid.
                            str_instanceid = glbfunctions.getuniquenumber(obj_user.user_kid);
                            xmlutil.getattribute(null, obj_node, "type", out str_securitytype);
                            xmlutil.getattribute(null, obj_node, "value", out str_user_group_id);

                            // Type u entries are user ids and are mapped through checkUserId; any
                            // other type is stored as given. With one module column m, the
                            // statement reads
                            // (search_id,user_group_id,user_type,instance_id,m,tenant_id) values
                            // followed by the row's values in that order.
                            if (str_securitytype == "u")
                            {
                                str_securityinstanceid = checkUserId(str_user_group_id);
                            }
                            else
                            {
                                str_securityinstanceid = str_user_group_id;
                            }
                            sqlvalues = "('" + id.Replace("'", "''") + "','" + str_securityinstanceid.Replace("'", "''") + "','" + str_securitytype.Replace("'", "''") + "','" + str_instanceid + "'";
                            if (obj_list != null){
                                string str_moduleinstance = "";
                                foreach(usermodules obj_module in obj_list){
                                    // Each module value is read from an item attribute named like
                                    // that module's column, so the values line up with the header
                                    // built above.
                                    xmlutil.getattribute(null, obj_node, obj_module.columnprimary, out str_moduleinstance);
                                    sqlvalues = sqlvalues + ",'" + str_moduleinstance.Replace("'", "''") + "'";
                                    }
                                }
                            sqlvalues = sqlvalues + ",'" + obj_db.tenantid + "')";
                            str_rowinsert = sqlinsert + sqlvalues;

                            // Entries whose resolved id is empty are skipped, so a user id the
                            // mapping cannot resolve produces no row. The returned code is that of
                            // the last insert performed.
                            if (str_securityinstanceid != "")
                            {
                                int_result = addsearchrights(str_rowinsert);
                            }
                        }
                    }
                    obj_list=null;
                    obj_node = null;
                    obj_nodelist = null;
                    obj_doc = null;
                    obj_moduleslist.Dispose();
                    obj_moduleslist = null;
                   

                }
                catch(Exception e){
                    obj_db.logerror(e,"Fendetec.Application.search.addrights",sqlinsert);
                 
                }
                finally
                {
                    // Disposes the module list when an exception kept the normal path from doing
                    // so.
                    if (obj_moduleslist != null)
                    {
                        obj_moduleslist.Dispose();
                    }
                    obj_moduleslist = null;
                    obj_nodelist = null;
                    obj_doc = null;
                }
                return int_result;
            }

        public int addsearchrights(string str_sqlinsert)
        {
            int int_result = -1;
            try
            {
                
                // Runs a complete insert statement prepared by addrights or addeveryone, exactly
                // as given.
                int_result = obj_db.Execute(str_sqlinsert);
                if (int_result != (int)Enumerations.ErrorCodes.Success) {
                    return int_result;
                }

            }
            catch (Exception e) {
                obj_db.logerror(e, "Fendetec.Application.search.addviewrights", "");
            }
            return int_result;
        }
            public int addeveryone()
            {
                int int_result = -1;
                string str_everyone_groupid = "";
                string str_countvalue = "";
                string str_sqlinsert = "";
                string str_instanceid = "";
                try
                {
                    // Returns -1 when no search is loaded.
                    if (ifexists == false)
                    {
                        return int_result;
                    }


                    group obj_group = new group();
                    obj_group.db = obj_db;
                    // loadglobal supplies the id of the global group. Its rights row is inserted
                    // only when none exists for that group with type g, so repeated calls leave a
                    // single row.
                    obj_group.loadglobal();
                    str_everyone_groupid = obj_group.groupid;
                    obj_group.Dispose();

                    str_instanceid = glbfunctions.getuniquenumber(obj_user.user_kid);
                    str_sqlinsert = "select count(*) from  " + obj_db.datadb + "portal_sys_searchrights portal_sys_searchrights " + obj_db.nolock + " where search_id='" + id.Replace("'", "''") + "' and user_group_id='" + str_everyone_groupid + "' and user_type='g'";
                    int_result = obj_db.GetSingleValue(str_sqlinsert, 0, out str_countvalue);
                    if (int_result != (int)Enumerations.ErrorCodes.Success)
                    {
                        return int_result;
                    }

                    if (Convert.ToInt32(str_countvalue) == 0)
                    {
                        str_sqlinsert = "Insert into " + obj_db.datadb + @"portal_sys_searchrights " + obj_db.rowlock + " (search_id,user_group_id,user_type,instance_id,tenant_id) values('" + id + "','" + str_everyone_groupid + "','g','" + str_instanceid + "','" + obj_db.tenantid + "')";
                        int_result = addsearchrights(str_sqlinsert);
                    }
                }
                catch (Exception e)
                {
                    obj_db.logerror(e, "Fendetec.Application.search.addeveryone", str_sqlinsert);
                }
                return int_result;
            }
        
            
            public int deletesearchrights()
            {
                string str_sql = "";
                string str_count = "";
                int int_result = -1;

                try
                {
                    if (ifexists == false)
                    {
                        return int_result;
                    }
                    // Counts first and deletes only when rows exist. With no rows the count
                    // query's code is returned, so an already empty rights table counts as success
                    // when that query succeeds.
                    str_sql = "Select Count(*) from " + obj_db.datadb + "portal_sys_searchrights " + obj_db.nolock + " Where search_id ='" + id + "'";
                    int_result = obj_db.GetSingleValue(str_sql, 0, out str_count);
                    if (Convert.ToInt32(int_result) == (int)Enumerations.ErrorCodes.Success && Convert.ToInt32(str_count) != 0)
                    {
                        str_sql = "Delete from " + obj_db.datadb + "portal_sys_searchrights " + obj_db.rowlock + " Where search_id ='" + id + "'";
                        int_result = obj_db.Execute(str_sql);
                        if (int_result != (int)Enumerations.ErrorCodes.Success)
                        {
                            return int_result;
                        }
                    }

                }
                catch (Exception e)
                {
                    obj_db.logerror(e, "Fendetec.Application.search.deleteviewrights", str_sql);
                }
                return int_result;
            }

            public int getaccessxml(out string str_securityxml)
            {
                str_securityxml = "";
                int int_result = -1;
                usermodules obj_usermodule = null;

                try
                {
                    obj_usermodule = new usermodules();
                    obj_usermodule.db = obj_db;
                    obj_usermodule.loggedinuser = obj_user;
                    // The rights XML is produced by usermodules from this search's id and the
                    // table and column names passed here. No SQL is built in this class for it.
                    int_result = obj_usermodule.getsetsecurityxml(obj_db.configdb, "portal_sys_search_master", "portal_sys_searchrights", "", obj_db.datadb, "user_group_id", "user_type", "search_id", id, "", out str_securityxml);
                    obj_usermodule.Dispose();
                }
                catch (Exception e) {
                    obj_db.logerror(e, "Fendetec.Application.search.getaccessxml", "");
                }
                return int_result;
            }
                   public int truncate_searchgroupby()
                {
                    string  str_sql ="";
                    int int_result = -1;
                    try
                    {
                        // Returns 8003 when nothing is loaded; otherwise all grouping rows of the
                        // search are removed.
                        if (ifexists == false)
                        {
                            return 8003;
                        }
                        str_sql = "delete from " + obj_db.configdb + "portal_sys_search_groupby " + obj_db.rowlock + " where search_id = '" + id.Replace("'", "''") + "'";
                        int_result = obj_db.Execute(str_sql);
                    }
                    catch (Exception e)
                    {
                        obj_db.logerror(e, "Fendetec.Application.Search.truncate_searchgroupby", str_sql);
                    }
                    return int_result;
                }

        public int add_searchgroupby(string str_paramid, string str_direction)
            {
                string str_sql = "";
                int int_result = -1;
                try
                {
                    if (ifexists == false)
                    {
                        return 8003;
                    }

                    // The parameter id must pass ValidateParameter with a 250-character limit,
                    // otherwise 211 is returned. The direction is stored as passed.
                    if (glbfunctions.ValidateParameter(str_paramid, true, true, true, 250) == false)
                    {
                        return 211;
                    }
                    str_sql = "insert into " + obj_db.configdb + "portal_sys_search_groupby " + obj_db.rowlock + " (search_id,parameter_id,group_by) values ('" + id + "',N'" + str_paramid.Replace("'", "''") + "','" + str_direction.Replace("'", "''") + "') ";
                    int_result = obj_db.Execute(str_sql);
                    if (int_result != (int)Enumerations.ErrorCodes.Success)
                    {
                        return int_result;
                    }
                }
                catch (Exception e)
                {
                    obj_db.logerror(e, "Fendetec.Application.Search.add_searchgroupby", str_sql);
                }
                return int_result;
            }

        public int getgroupby(out DataSet obj_dataset)
            {
                string str_sql = "";

                // This out parameter hides the cached field of the same name. Setting it to null
                // therefore does not affect ifexists, which still reads the field.
                obj_dataset = null;
                int int_result = -1;
                try
                {
                    if (ifexists == false)
                    {
                        return 8003;
                    }
                    str_sql = "select parameter_id,group_by from " + obj_db.configdb + "portal_sys_search_groupby " + obj_db.nolock + " where search_id = '" + id + "'";
                    int_result = obj_db.GetDataSet(str_sql, out obj_dataset);
             
                }
                catch (Exception e)
                {
                    obj_db.logerror(e, "Fendetec.Application.Search.getgroupby", str_sql);
                }
                return int_result;
            }
     
        #region Dispose

        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                // All cleanup sits under the managed branch, so the finalizer's Dispose(false)
                // call changes nothing. After disposal db and the cached row are null, so any
                // method that reaches a database call throws.
                if (disposedStatus)
                {
                    // Dispose managed resources
                    if (obj_table != null)
                    { obj_table.Clear(); }
                    obj_table = null;
                    obj_user = null;
                    obj_db = null;
                    if (obj_dataset != null)
                    { obj_dataset.Dispose(); }
                    obj_dataset = null;
                    // Indicate that the instance has been disposed.
                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            // Dispose managed and unmanaged resources
            Dispose(true);

            // Take this object off the finalization queue and prevent finalization code from
            // executing a second time.
            GC.SuppressFinalize(this);
        }
        ~search()
        {
            // Do not re-create Dispose clean-up code here

            // Release unmanaged resources only
            Dispose(false);
        }
        #endregion
        
        
    }
}
