/*
 * Loads one row of portal_sys_views into an in-memory DataSet, exposes its columns as properties,
 * and edits that row together with the rows in other tables keyed by the same view id: parameters,
 * external parameters, conditions, order-by, group-by, rights, links and layout. A caller sets db
 * and loggedinuser, then fills the row through load, loadview or datarow. Every getter reads a
 * fixed column position of that one row, and most methods return 205 until ifexists is true.
 * Changes are sent to the database as SQL strings built around the loaded id, and update methods
 * do not reload the row, so getters keep showing the old values until the next load. export writes
 * the row and its child rows as an Object XML document, and import removes any view with the same
 * id and rebuilds it from such a document through getviewdetails and the add* helpers. delete,
 * edit, saveasview, import and export end by raising an event through raisevent, and callers here
 * treat a return code of 0 as success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Fendetec.Global;
using Fendetec.Util;
using Fendetec.Messaging;
using Fendetec.Security;

namespace Fendetec.Application
{
    /// <summary>
    /// Holds at most one view record in obj_dataset and acts on it. The view id, read from column 2
    /// of that row, keys every statement against the child tables, so nearly every member needs a
    /// successful load, loadview or datarow first. The finalizer does no work of its own, so only
    /// Dispose releases the loaded DataSet.
    /// </summary>
    public class view : System.IDisposable, IFendetecObject
    {
        #region Private Memebers And Destructor
        /// <summary>
        /// Database helper supplied through the db property. Every query, the config, data and
        /// default database prefixes, the lock hints and the tenant id come from it, and it is
        /// handed on to each helper object this class creates.
        /// </summary>
        private karomidb obj_db;
        /// <summary>
        /// The loaded view. Only row 0 of table 0 is ever read: ifexists tests it, every property
        /// getter indexes its columns by position, and raisevent serialises the same row as the
        /// event model.
        /// </summary>
        private DataSet obj_dataset;
        //user objects
        private user obj_user;
        /// <summary>
        /// Written only by the moduleid setter and read only in createsql, which passes it to
        /// karomisql.
        /// </summary>
        private string str_moduleid;
        /// <summary>
        /// Same pattern as str_moduleid: set through versionid and read only by createsql.
        /// saveasview and import each declare their own str_versionid, which hides this field
        /// inside them.
        /// </summary>
        private string str_versionid;
        /// <summary>
        /// Guards Dispose(bool) so that a second Dispose call does nothing. It is set only on the
        /// disposing path.
        /// </summary>
        private bool IsDisposed = false;
        #endregion Private Memebers And Destructor

        #region Constructors
        /// <summary>
        /// Creates an empty object. ifexists is false and obj_db is null until db is set and a row
        /// is loaded, so almost every member needs that setup first.
        /// </summary>
        public view()
        {
           
        }
        #endregion Constructors
              
        #region Properties    
        /// <summary>
        /// Must be set before any method that queries or writes. With a null value those methods
        /// throw when they reach obj_db, and the catch blocks throw too, because they also call
        /// obj_db.logerror.
        /// </summary>
        public karomidb db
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
        /// <summary>
        /// The logged-in user. saveasview, addrights and addeveryone read its user_kid to generate
        /// new ids, and checkUserId calls getdefaultcreator on it, so those paths need it set.
        /// </summary>
        public user loggedinuser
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
        /// Write-only. The value is stored in str_versionid for createsql.
        /// </summary>
        public string versionid
        {
            set
            {
                str_versionid = value;
            }
        }      
        /// <summary>
        /// Write-only. The value is stored in str_moduleid for createsql.
        /// </summary>
        public string moduleid
        {
            set
            {
                str_moduleid = value;
            }
        }
        /// <summary>
        /// Fills this object from a row that already sits in another DataSet, without a query. The
        /// parent's table must have the same column order as selectedcolumns, because the getters
        /// read by position.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Clone copies the table structure without data, so the imported row becomes row 0 and
            // the only row, which is what ifexists and the getters expect.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        /// <summary>
        /// Records an event for this view and the given action through eventms.addevent. It needs a
        /// loaded row, because that row goes into the payload. With no DataSet or no row the index
        /// access throws, and there is no catch here, so the exception reaches the caller.
        /// </summary>
        public int raisevent(string str_actionid)
        {
            int int_retVal = -1;
            
            string str_xmlsource = "";
            Boolean toquesubscribers = false;
            // xform.converttoxform renders row 0 as a string under the name view. That text is
            // then embedded unchanged inside the model element.
            xform.converttoxform(obj_dataset.Tables[0].Rows[0], "view", out str_xmlsource);
            // Worked example: id V1 and action 21E0083 give
            // <Event><source><objectid>V1</objectid><objecttype>2101</objecttype><actionid>21E0083</actionid><model>,
            // then the converted row, then </model></source></Event>.
            str_xmlsource = "<Event><source><objectid>" + this.id + "</objectid><objecttype>2101</objecttype><actionid>" + str_actionid + "</actionid><model>" + str_xmlsource + "</model></source></Event>";
            eventms objeventcollection = null;
            eventms objevents = new eventms();
            {
                objevents.db = obj_db;
                objevents.loggedinuser = obj_user;
                // addevent also returns an event collection and a flag in toquesubscribers. This
                // method only disposes the collection and does not read the flag.
                int_retVal = objevents.addevent("21", this.id, "2101", str_actionid, 3, "", str_xmlsource, out objeventcollection, out toquesubscribers);
                // Any non-zero result from addevent is replaced by the single code 221071, so
                // callers cannot see which code addevent gave.
                if (int_retVal != 0)
                {
                    int_retVal = 221071;
                    return int_retVal;
                }
                // The collection is disposed only when addevent produced one.
                if (objeventcollection != null)
                {
                    objeventcollection.Dispose();
                }
                objeventcollection = null;
            }
            objevents.Dispose();
            objevents = null;

            // Reaching this point means addevent returned 0, so success is reported as 0.
            return int_retVal;
        }
        /// <summary>
        /// Column list shared by load and loadview. Each column's position is the index its getter
        /// reads: object_type is 0, view_id is 2, the view_mode CASE is 12, the empty user_lastname
        /// literal is 14 and disableforward is 45. Adding, removing or reordering a column shifts
        /// every later getter, so any change here must be matched in the property indexes.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                // The CASE maps view_mode 2 to 'Created - Published' and 0 to 'Created'. Any other
                // value has no branch and yields NULL, which the viewmode getter turns into an
                // empty string. createsql writes view_mode=2, so a regenerated view reads back as
                // 'Created - Published' after a reload.
                return "portal_sys_views.object_type,portal_sys_views.item_id,portal_sys_views.view_id,portal_sys_views.view_name,portal_sys_views.view_type, "+
                    "  portal_sys_views.view_sql,portal_sys_views.include_id,portal_sys_views.user_condition,portal_sys_views.view_url,portal_sys_views.order_sql, " +
                    " portal_sys_views.display_name,portal_sys_views.relationship_id,case portal_sys_views.view_mode when 2 then 'Created - Published' when 0 then 'Created' end as status, " +
                    " portal_sys_views.view_description,'' as user_lastname,portal_sys_views.created_date created_date,portal_sys_views.rs_tempxml,portal_sys_views.rs_xml,portal_sys_views.count_sql,portal_sys_views.ifredirect,portal_sys_views.ifbulk," +
                    "portal_sys_views.iscustom,portal_sys_views.customurl,portal_sys_views.display_type,portal_sys_views.category_id,portal_sys_views.view_version,portal_sys_views.openin,portal_sys_views.view_width,portal_sys_views.startdate,portal_sys_views.enddate,portal_sys_views.iseditable,portal_sys_views.ispreview," +
                    "portal_sys_views.custom_js,portal_sys_views.columnholder,portal_sys_views.key_field,portal_sys_views.enablerownumber,portal_sys_views.enableduplicate,portal_sys_views.outercolumnholder,portal_sys_views.sqltype,use_roweditor,save_url,portal_sys_views.access_type,portal_sys_views.tenant_id,portal_sys_views.view_localeid,portal_sys_views.disableexporttoexcel,portal_sys_views.disableforward";
            }
        }
        /// <summary>
        /// Internal twin of load that runs the same query. It replaces obj_dataset with whatever
        /// GetDataSet returns and reports that call's code, or -1 after logging an exception.
        /// </summary>
        internal int loadview(string str_viewid)
        {

            string str_sqlstring = "";
            int int_retVal = -1;
            try
            {                
                // The id is embedded as a quoted literal with single quotes doubled, and a null id
                // is sent as the empty string instead of throwing. obj_db.configdb prefixes the
                // table name and obj_db.nolock is appended as given.
                str_sqlstring = "select " + this.selectedcolumns + " from " + obj_db.configdb + "portal_sys_views portal_sys_views " + obj_db.nolock + " where  portal_sys_views.view_id='" + (str_viewid ?? "").Replace("'", "''") + "'";
                // The previously loaded row is replaced by this result. If the result has no rows,
                // ifexists becomes false and the id-based methods return 205.
                int_retVal = obj_db.GetDataSet(str_sqlstring, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.load", str_sqlstring);
            }
            return int_retVal;
        }
        /// <summary>
        /// Public loader, used by import, saveasview and getviewdetails. It returns GetDataSet's
        /// code, or -1 after logging an exception. A zero return does not by itself mean the view
        /// was found, so callers check ifexists, as import does.
        /// </summary>
        public int load(string str_viewid)
        {
            
            string str_sqlstring = "";
            int int_retVal = -1;
            try
            {                
                // Same statement as loadview: quotes in the id are doubled and null is treated as
                // empty.
                str_sqlstring = "select " + this.selectedcolumns + " from " + obj_db.configdb + "portal_sys_views portal_sys_views " + obj_db.nolock + " where portal_sys_views.view_id='" + (str_viewid ?? "").Replace("'", "''") + "'";
                int_retVal = obj_db.GetDataSet(str_sqlstring, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.load", str_sqlstring);
            }
            return int_retVal;
        }
        /// <summary>
        /// True only when a DataSet is loaded and its first table has at least one row. The getters
        /// and most methods test it before touching Rows[0].
        /// </summary>
        public Boolean ifexists
        {
            get
            {
                if (this.obj_dataset != null && this.obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                else
                    return false;
            }
        }
        /// <summary>
        /// Column 0, object_type, returned as text. getparameters and importview treat 25
        /// specially, and getparameters also 2001 and 9001. add_defaultparameters and getparameters
        /// place it in SQL unquoted, as a number.
        /// </summary>
        public String objecttype
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 1, item_id. getparameters uses it as the form_version_id to match, and as the
        /// object id for the relation and content-type lookups.
        /// </summary>
        public String objectid
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 2, view_id. The child-table statements, the event payload and the export all use
        /// this value, so they act on whichever row was loaded last.
        /// </summary>
        public String id
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                else
                    return null;
            }
        }
        public String name
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 4, view_type, returned as text. edit and getviewdetails take it as an int.
        /// </summary>
        public String view_type
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][4].ToString();
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 5, view_sql. After createsql this holds either the generated SQL or the generated
        /// view XML, depending on which branch createsql took.
        /// </summary>
        public String viewsql
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][5].ToString();
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 6, include_id, parsed with Convert.ToInt32. A NULL column becomes an empty string
        /// and throws FormatException instead of returning 0; 0 comes back only when no row is
        /// loaded. add_defaultparameters, importconditions and createsql all use this value.
        /// </summary>
        public int includeid
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return Convert.ToInt32(this.obj_dataset.Tables[0].Rows[0][6].ToString());
                }
                else
                    return 0;
            }
        }
        /// <summary>
        /// Column 7, user_condition, kept as text. importconditions places it in SQL as the numeric
        /// condition_id.
        /// </summary>
        public String usercondition
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][7].ToString();
                }
                else
                    return null;
            }
        }
        public String viewurl
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][8].ToString();
                }
                else
                    return null;
            }
        }
        public String ordersql
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][9].ToString();
                }
                else
                    return null;
            }
        }
        public String displayname
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][10].ToString();
                }
                else
                    return null;
            }
        }
        public String relationshipid
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][11].ToString();
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 12 is the computed status text from the CASE in selectedcolumns, not the raw
        /// view_mode number.
        /// </summary>
        public String viewmode
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][12].ToString();
                }
                else
                    return null;
            }
        }
        public String description
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][13].ToString();
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 14 is the literal '' aliased user_lastname in selectedcolumns, so a loaded row
        /// returns an empty string here. getviewxml exports that value as createdby.
        /// </summary>
        public String createdby
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][14].ToString();
                }
                else
                    return null;
            }
        }
        public String created_date
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][15].ToString();
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 16, rs_tempxml. exportrefconnection parses it as XML. publishexternalview and
        /// updatepublishxmltotempxml copy between it and rs_xml in the database without refreshing
        /// this row.
        /// </summary>
        public String viewtempxml
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][16].ToString();
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 17, rs_xml. publishexternalview fills it from rs_tempxml.
        /// </summary>
        public String viewxml
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][17].ToString();
                }
                else
                    return null;
            }
        }
        public String countsql
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][18].ToString();
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 19. Like includeid, Convert.ToInt32 throws on a NULL column, while the
        /// TryParse-based getters further down return a fallback instead.
        /// </summary>
        public int ifredirect
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return Convert.ToInt32(this.obj_dataset.Tables[0].Rows[0][19].ToString());
                }
                else
                    return 0;
            }
        }
        public int ifbulk
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return Convert.ToInt32(this.obj_dataset.Tables[0].Rows[0][20].ToString());
                }
                else
                    return 0;
            }
        }
        /// <summary>
        /// Column 21, iscustom. Convert.ToInt32 again, so a NULL value throws.
        /// </summary>
        public int iscustom
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return Convert.ToInt32(this.obj_dataset.Tables[0].Rows[0][21].ToString());
                }
                else
                    return 0;
            }
        }
        /// <summary>
        /// Column 22, customurl. displayurl falls back to a registered page URL when this is empty
        /// or null.
        /// </summary>
        public String customurl
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][22].ToString();
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 23, display_type, parsed with Convert.ToInt32, so the column must hold a number
        /// whenever a row is loaded.
        /// </summary>
        public int displaytype
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return Convert.ToInt32(this.obj_dataset.Tables[0].Rows[0][23].ToString());
                }
                else
                    return 0;
            }
        }
        public String categoryid
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][24].ToString();
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 25, view_version. edit writes 3 to this column on every call.
        /// </summary>
        public int viewversion
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return Convert.ToInt32(this.obj_dataset.Tables[0].Rows[0][25].ToString());
                }
                else
                    return 0;
            }
        }
        /// <summary>
        /// Column 26, openin. edit stores only 1, 3 or 4 there and maps every other value to 1.
        /// </summary>
        public int opendatain
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return Convert.ToInt32(this.obj_dataset.Tables[0].Rows[0][26].ToString());
                }
                else
                    return 0;
            }
        }
        /// <summary>
        /// Column 27. TryParse leaves int_width at 0 when the text is empty or not a number, so a
        /// NULL width reads as 0.
        /// </summary>
        public int viewwidth
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    int int_width;
                    int.TryParse(this.obj_dataset.Tables[0].Rows[0][27].ToString(), out int_width);
                    return int_width;
                }
                else
                    return 0;
            }
        }
        /// <summary>
        /// Column 28, startdate, stored as text by updatedisplaydate and returned exactly as
        /// stored.
        /// </summary>
        public String startdate
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][28].ToString();
                }
                else
                    return null;
            }
        }
        public String enddate
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][29].ToString();
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 30. A value TryParse rejects reads as 0, and so does an unloaded view.
        /// </summary>
        public int iseditable
        {
            get
            {
                int int_editable = 0;
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    if (int.TryParse(this.obj_dataset.Tables[0].Rows[0][30].ToString(), out int_editable) == false)
                        int_editable = 0;
                }
                return int_editable;
            }
        }
        /// <summary>
        /// Column 31. Unlike its neighbours, an unparseable value falls back to 1, while an
        /// unloaded view still returns 0. Example: a NULL column gives an empty string, TryParse
        /// fails and 1 is returned. getviewdetails applies the same fallback of 1 on import.
        /// </summary>
        public int ispreview
        {
            get
            {
                int int_preview = 0;
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    if (int.TryParse(this.obj_dataset.Tables[0].Rows[0][31].ToString(), out int_preview) == false)
                        int_preview = 1;
                }
                return int_preview;
            }
        }
        public String customjspath
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][32].ToString();
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 33, the inner column holder. createsql, updatesql and both updateviewsql
        /// overloads can rewrite it.
        /// </summary>
        public String columnholder
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][33].ToString();
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 34, key_field. createsql overwrites it with the primary key field that karomisql
        /// reports.
        /// </summary>
        public String keyfield
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][34].ToString();
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 35. createsql sets enablerownumber to its is_export value, so after generation
        /// this reads 1 only for the query-table case.
        /// </summary>
        public int enablerownumber
        {
            get
            {
                int int_paging = 0;
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    if (int.TryParse(this.obj_dataset.Tables[0].Rows[0][35].ToString(), out int_paging) == false)
                        int_paging = 0;
                }
                return int_paging;
            }
        }
        public int enableduplicate
        {
            get
            {
                int int_duplicate = 0;
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    if (int.TryParse(this.obj_dataset.Tables[0].Rows[0][36].ToString(), out int_duplicate) == false)
                        int_duplicate = 0;
                }
                return int_duplicate;
            }
        }
        /// <summary>
        /// Column 37, the outer column holder. edit never writes it; createsql, updatesql and the
        /// three-argument updateviewsql do.
        /// </summary>
        public String outercolumnholder
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][37].ToString();
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 38. Reads ifexists directly rather than through Convert.ToBoolean, with the same
        /// effect. A non-numeric value reads as 0.
        /// </summary>
        public int sqltype
        {
            get
            {
                int int_sqltype=0 ;
                if (this.ifexists == true)
                {
                    if (int.TryParse(this.obj_dataset.Tables[0].Rows[0][38].ToString(), out int_sqltype) == false)
                        int_sqltype = 0;
                }
                return int_sqltype;
            }
        }
        public int useroweditor
        {
            get
            {
                int int_roweditor = 0;
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    if (int.TryParse(this.obj_dataset.Tables[0].Rows[0][39].ToString(), out int_roweditor) == false)
                        int_roweditor = 0;
                }
                return int_roweditor;
            }
        }
        public String saveurl
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][40].ToString();
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 41. getviewdetails turns a missing or zero access type into 1 before storing it,
        /// so imported views never carry 0 here.
        /// </summary>
        public int accesstype
        {
            get
            {
                int int_accesstype = 0;
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    if (int.TryParse(this.obj_dataset.Tables[0].Rows[0][41].ToString(), out int_accesstype) == false)
                        int_accesstype = 0;
                }
                return int_accesstype;
            }
        }
        /// <summary>
        /// Column 42, the tenant_id on the view row. deleteviewrights and the rights inserts use
        /// obj_db.tenantid instead.
        /// </summary>
        public String tenantid
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][42].ToString();
                }
                else
                    return null;
            }
        }        
        public String viewlocaleid
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][43].ToString();
                }
                else
                    return null;
            }
        }
        public int disableexporttoexcel
        {
            get
            {
                int int_disableexporttoexcel = 0;
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    if (int.TryParse(this.obj_dataset.Tables[0].Rows[0][44].ToString(), out int_disableexporttoexcel) == false)
                        int_disableexporttoexcel = 0;
                }
                return int_disableexporttoexcel;
            }
        }
        public int disableforward
        {
            get
            {
                int int_disableforward = 0;
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    if (int.TryParse(this.obj_dataset.Tables[0].Rows[0][45].ToString(), out int_disableforward) == false)
                        int_disableforward = 0;
                }
                return int_disableforward;
            }
        }
        /// <summary>
        /// Not backed by a column: returns an empty string once a row is loaded and null otherwise.
        /// </summary>
        public String userlastname
        {
            get
            {
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    return "";
                }
                else
                    return null;
            }
        }
        #endregion Properties
   
        #region Methods
        /// <summary>
        /// Calls usermodules.getsetsecurityxml with portal_sys_views, portal_sys_viewrights, the
        /// config and data database prefixes and the key column names, and returns its XML through
        /// the out argument. The view id comes from the loaded row. getsecurityxml wraps the result
        /// in a Security element for export.
        /// </summary>
        public int getaccessxml(out string str_securityxml)
        {
            str_securityxml = "";
            int int_retVal = -1;
            try
            {
                usermodules objsec = new usermodules();
                {
                    objsec.db = obj_db;
                    objsec.loggedinuser = obj_user;
                    int_retVal = objsec.getsetsecurityxml(obj_db.configdb, "portal_sys_views", "portal_sys_viewrights", "", obj_db.datadb, "user_group_id", "user_type", "view_id", this.id, "", out str_securityxml);
                }
                objsec.Dispose();
                objsec = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.getaccessxml", "");
            }
            return int_retVal;
        }
        /// <summary>
        /// Deletes complete view
        /// </summary>
        /// <returns></returns>
        public int delete()
        {
            string str_sql = "";
            int int_retVal = -1;
            try
            {
                // An unloaded view is reported as 205 before anything is deleted.
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    return 205;
                }
                // deleteview removes the child rows and the view row. A non-zero code from it is
                // passed through unchanged.
                int_retVal = deleteview();
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.delete", str_sql);
            }
            return int_retVal;
        }
        /// <summary>
        /// Deletes all view data including the view itself
        /// </summary>
        /// <returns></returns>
        private int deleteview()
        {
            string str_sql = "";
            int int_retVal = -1;
            try
            {
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    // Same 205 guard as delete, repeated because import calls deleteview directly.
                    int_retVal = 205;
                    return int_retVal;
                }
                // Deletes run through the child tables first and reach the portal_sys_views row
                // near the end. Each statement stops the method on a non-zero code. Nothing here
                // groups them into one transaction, so a failure part way through leaves the
                // earlier tables already emptied for this view.
                str_sql = "delete from " + obj_db.configdb + "portal_sys_view_orderby " + obj_db.rowlock + " where view_id='" + this.id + "'";
                int_retVal = obj_db.Execute(str_sql);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                str_sql = "delete from " + obj_db.configdb + "portal_sys_view_groupby " + obj_db.rowlock + " where view_id='" + this.id + "'";
                int_retVal = obj_db.Execute(str_sql);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                str_sql = "delete from  " + obj_db.configdb + "portal_sys_ext_parameters " + obj_db.rowlock + " where view_id = '" + this.id + "'";
                int_retVal = obj_db.Execute(str_sql);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }                
                str_sql = "delete from " + obj_db.configdb + "portal_sys_view_condition " + obj_db.rowlock + " where view_id='" + this.id + "'";
                int_retVal = obj_db.Execute(str_sql);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                str_sql = "delete from " + obj_db.configdb + "portal_sys_view_parameter " + obj_db.rowlock + " where view_id='" + this.id + "'";
                int_retVal = obj_db.Execute(str_sql);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                // appl_link_data and portal_layout point at the view through link_data and
                // robject_id with object type 2101, not through a view_id column.
                str_sql = "delete from " + obj_db.configdb + "appl_link_data " + obj_db.rowlock + " where object_type='2101' and link_data='" + this.id + "'";
                int_retVal = obj_db.Execute(str_sql);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                str_sql = "delete from " + obj_db.configdb + "portal_layout " + obj_db.rowlock + " where robject_id='" + this.id + "' and robject_type='2101'";
                int_retVal = obj_db.Execute(str_sql);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                // The view row goes after its child rows. The copy in obj_dataset stays, so id and
                // ifexists still answer from it for the rest of this method.
                str_sql = "delete from " + obj_db.configdb + "portal_sys_views " + obj_db.rowlock + " where view_id='" + this.id + "'";
                int_retVal = obj_db.Execute(str_sql);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                // Rights are in the data database (obj_db.datadb), unlike the other tables here,
                // which use obj_db.configdb. Unlike deleteviewrights, this statement removes
                // rights for every tenant.
                str_sql = "delete from " + obj_db.datadb + "portal_sys_viewrights " + obj_db.rowlock + " where view_id='" + this.id + "'";
                int_retVal = obj_db.Execute(str_sql);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                str_sql = "delete from " + obj_db.configdb + "portal_sys_object_links " + obj_db.rowlock + " where object_id='" + this.id + "'";
                int_retVal = obj_db.Execute(str_sql);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                // The event is raised from the in-memory row, which still describes the deleted
                // view, so the payload carries its last state. The event's code becomes the
                // method's result.
                int_retVal = raisevent("21E0085");
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.delete", str_sql);
            }
            return int_retVal;
        }
        /// <summary>
        /// Edits the view properties
        /// </summary>
        /// <param name="int_enablepaging"></param>
        /// <returns></returns>
        public int edit(string str_moduleid,string str_item_id, string cr_by, string str_view_name, string str_pageid, int view_type, string view_sql, int isdefault, int int_includeid, int int_usercondition, int ifredirect, string str_view_url, int int_ifbulk, int display_type, string str_displayname, string str_relationshipid, string view_description, int int_openin, int int_viewwidth, int int_iseditable, int int_ispreview, string str_customurl, string str_customjspath, string str_columnholder, string str_key_field, int int_enablepaging, int int_enableduplicate,int int_sqltype, string str_saveurl, int int_isroweditor, int int_accesstype, int int_export,int int_forward)
        {
            Int32 int_retVal = -1;
            string str_sql = "";
            try
            {
                // Checks run in this order, each with its own code: 205 when no view is loaded,
                // then glbfunctions.ValidateParameter failures give 107 for the module id, 210 for
                // the item id, 202 for the view name, 204 for the display name and 203 for the
                // description.
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    int_retVal = 205;
                    return int_retVal;
                }
                if (!glbfunctions.ValidateParameter(str_moduleid, true, true, true, 7))
                {
                    int_retVal = 107;
                    return int_retVal;
                }
                if (!glbfunctions.ValidateParameter(str_item_id, true, true, true, 30))
                {
                    int_retVal = 210;
                    return int_retVal;
                }
                if (!glbfunctions.ValidateParameter(str_view_name, true, true, true, 50))
                {
                    int_retVal = 202;
                    return int_retVal;
                }
                if (!glbfunctions.ValidateParameter(str_displayname, true, false, false, 50))
                {
                    int_retVal = 204;
                    return int_retVal;
                }
                if (!glbfunctions.ValidateParameter(view_description, true, false, false , 250))
                {
                    int_retVal = 203;
                    return int_retVal;
                }
                #region opendatain
                // Only 1, 3 and 4 are kept as open-in modes. Any other value, such as 0 or 2, is
                // stored as 1.
                switch (int_openin)
                {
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
                #endregion opendatain
                #region pageid
                if (str_pageid == "")
                    str_pageid = "1";
                #endregion pageid
                #region viewurl
                // A null URL is turned into the empty string so that the Replace call in the
                // update below does not throw.
                if (str_view_url == "" || str_view_url == null)
                {
                    str_view_url = "";
                }
                #endregion validate                
                // Writes the row in one statement, with single quotes doubled in text columns.
                // Only str_relationshipid and str_view_url may be null. Any other null string
                // argument throws inside the try, and the method returns -1 after logging.
                // view_version is always set to 3.
                str_sql = "update " + obj_db.configdb + "portal_sys_views " + obj_db.rowlock + " set item_id='" + str_item_id.Replace("'", "''") + "',view_name=N'" + str_view_name.Replace("'", "''") + "',view_type=" + view_type + ",include_id=" + int_includeid + ",user_condition=" + int_usercondition + ",ifredirect=" + ifredirect + ",view_url=N'" + str_view_url.Replace("'", "''") + "',ifbulk=" + int_ifbulk + ",customurl='" + str_customurl.Replace("'", "''") + "',display_name=N'" + str_displayname.Replace("'", "''") + "',relationship_id='" + (str_relationshipid ?? "").Replace("'", "''") + "',view_description = N'" + view_description.Replace("'", "''") + "',openin = " + int_openin + ",view_width = " + int_viewwidth + ", iseditable=" + int_iseditable + ",ispreview=" + int_ispreview + ",custom_js = '" + str_customjspath.Replace("'", "''") + "',view_version=3,columnholder='" + str_columnholder.Replace("'", "''") + "',key_field='" + str_key_field.Replace("'", "''") + "',enablerownumber=" + int_enablepaging + ",enableduplicate=" + int_enableduplicate + ",sqltype=" + int_sqltype + ",use_roweditor=" + int_isroweditor + ",save_url='" + str_saveurl.Replace("'", "''") + "',access_type = " + int_accesstype + ",disableexporttoexcel=" + int_export + ",disableforward=" + int_forward +"  where view_id='" + this.id + "'";
                int_retVal = obj_db.Execute(str_sql);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                // The SQL text goes through updateviewsql only when it is non-empty, so an empty
                // view_sql keeps the stored SQL.
                if (view_sql != "")
                {
                    int_retVal = this.updateviewsql(view_sql);
                    if (int_retVal != 0)
                    {
                        return int_retVal;
                    }
                }
                // Once both writes succeed, the edit event is raised and its code becomes the
                // result.
                int_retVal=raisevent("21E0083");
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.edit", "");
            }
            return int_retVal;
        }
        /// <summary>
        /// Copies this view under a new id and name with the stored procedure appl_saveasview. It
        /// then links the copy to the version given in str_versionid, grants it to the group from
        /// addeveryone and raises the copy's event. All follow-up work runs on a second view object
        /// loaded with the new id, so this object still describes the source view afterwards.
        /// </summary>
        public int saveasview(string str_view_name, string str_versionid)
        {
            Int32 int_retVal = -1;
            string str_sql = "";
            try
            {
                // The source view must be loaded, because its id is the procedure's first
                // argument.
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    int_retVal = 205;
                    return int_retVal;
                }
                // An invalid new name returns 204, the same code edit uses for display names.
                if (!glbfunctions.ValidateParameter(str_view_name, true, true, false, 50))
                {
                    int_retVal = 204;
                    return int_retVal;
                }
                string str_dataid = "";
                // The new id comes from glbfunctions.getuniquenumber keyed by the user's user_kid,
                // so loggedinuser must be set.
                str_dataid = glbfunctions.getuniquenumber(this.obj_user.user_kid);
                // Procedure arguments are passed as a literal list: the source id, the new id, and
                // the name as an N'' literal with quotes doubled.
                int_retVal = obj_db.ExecuteProcedure(obj_db.configdb + "appl_saveasview", "'" + this.id + "','" + str_dataid + "',N'" + str_view_name.Replace("'", "''") + "'");
                // A non-zero code from the procedure skips the whole block and is returned as is.
                if (int_retVal == 0)
                {
                    view objview = new view();
                    objview.db = obj_db;
                    objview.loggedinuser = obj_user;
                    objview.versionid = this.id;
                    int_retVal = objview.load(str_dataid);
                    if (int_retVal != 0)
                    {
                        return int_retVal;
                    }
                    // The link row ties the version to the copy's id with object type 2101. A null
                    // version id is stored as the empty string.
                    str_sql = "insert into " + obj_db.configdb + "appl_link_data " + obj_db.rowlock + " (version_id,object_type,link_data) values ('" + (str_versionid ?? "").Replace("'", "''") + "','2101','" + str_dataid.Replace("'", "''") + "')";
                    int_retVal = obj_db.Execute(str_sql);
                    if (int_retVal != 0)
                    {
                        return int_retVal;
                    }
                    // addeveryone on the copy checks for an existing group right first, so it
                    // inserts at most one row.
                    int_retVal = objview.addeveryone();
                    if (int_retVal != 0)
                    {
                        return int_retVal;
                    }
                    int_retVal = objview.raisevent("21E0081"); 
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.saveasview", "");
            }
            return int_retVal;
        }
        /// <summary>
        /// Sets the published date and end date for calendar view
        /// </summary>
        /// <param name="str_startdate"></param>
        /// <param name="str_enddate"></param>
        /// <returns></returns>
        public int updatedisplaydate(string str_startdate, string str_enddate)
        {
            string str_sql = "";
            int int_retVal = -1;
            try
            {
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    int_retVal = 205;
                    return int_retVal;
                }
                // Both dates are stored as N'' text literals exactly as given, with quotes
                // doubled. Neither is parsed or checked here, and a null argument throws and is
                // logged, giving -1.
                str_sql = "update " + obj_db.configdb + "portal_sys_views " + obj_db.rowlock + " set startdate=N'" + str_startdate.Replace("'", "''") + "',enddate=N'" + str_enddate.Replace("'", "''") + "' Where view_id='" + id + "'";
                int_retVal = obj_db.Execute(str_sql);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.updatedisplaydate", str_sql);
            }
            return int_retVal;
        }
        /// <summary>
        /// Method to truncate all view sub attributes
        /// </summary>
        /// <returns></returns>
        public Int32 truncate()
        {
            string str_sql = "";
            Int32 int_retVal = -1;
            try
            {
                // Unlike most methods here, an unloaded view skips everything and returns -1
                // rather than 205. The deletes stop at the first non-zero code.
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    //clear the parameters collection for the object
                    str_sql = "delete from  " + obj_db.configdb + "portal_sys_ext_parameters " + obj_db.rowlock + " where view_id = '" + id + "'";
                    int_retVal = obj_db.Execute(str_sql);
                    if (int_retVal != 0)
                    {
                        return int_retVal;
                    }
                    str_sql = "delete from  " + obj_db.configdb + "portal_sys_view_parameter " + obj_db.rowlock + " where view_id = '" + id + "'";
                    int_retVal = obj_db.Execute(str_sql);
                    if (int_retVal != 0)
                    {
                        return int_retVal;
                    }                    
                    str_sql = "delete from  " + obj_db.configdb + "portal_sys_view_condition " + obj_db.rowlock + " where view_id = '" + id + "'";
                    int_retVal = obj_db.Execute(str_sql);
                    if (int_retVal != 0)
                    {
                        return int_retVal;
                    }
                    str_sql = "delete from  " + obj_db.configdb + "portal_sys_view_orderby " + obj_db.rowlock + " where view_id = '" + id + "'";
                    int_retVal = obj_db.Execute(str_sql);
                    if (int_retVal != 0)
                    {
                        return int_retVal;
                    }
                    str_sql = "delete from  " + obj_db.configdb + "portal_sys_view_orderby " + obj_db.rowlock + " where view_id = '" + id + "'";
                    int_retVal = obj_db.Execute(str_sql);
                    if (int_retVal != 0)
                    {
                        return int_retVal;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.truncate", str_sql);
            }
            return int_retVal;
        }
        /// <summary>
        /// Addss views parameters
        /// </summary>
        /// <returns></returns>
        public Int32 add_viewparameter(string str_paramid, int int_orderid, int int_width, int int_iscombo, int int_visibility, string str_renderfn, int int_readonly, string str_onchangefn)
        {
            Int32 int_retVal = -1;
            string str_sql = "";
            string str_count = "";
            try
            {
                // Failure codes: 205 when no view is loaded, 211 for the parameter id and 212 for
                // the order id.
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    int_retVal = 205;
                    return int_retVal;
                }
                if (!glbfunctions.ValidateParameter(str_paramid, true, false, true, 250))
                {
                    int_retVal = 211;
                    return int_retVal;
                }
                if (!glbfunctions.ValidateParameter(int_orderid.ToString(), true, true, true, 250))
                {
                    int_retVal = 212;
                    return int_retVal;
                }
                // The count of rows with this view and parameter id decides whether to insert.
                // str_count is converted directly with Convert.ToInt32.
                obj_db.GetSingleValue("select count(*) from " + obj_db.configdb + "portal_sys_view_parameter " + obj_db.nolock + " where view_id='" + this.id + "' and parameter_id='" + str_paramid.Replace("'", "''") + "'", 0, out str_count);
                // When the parameter already exists nothing is written and int_retVal keeps its
                // starting value, so a repeated parameter returns -1 rather than 0.
                if (Convert.ToInt32(str_count) == 0)
                {
                    // New rows always get isdefault 0. getviewparameterxml exports only rows with
                    // isdefault 0, and add_defaultparameters adds the rows with isdefault 1.
                    // orderid is written as a quoted literal.
                    str_sql = "insert into " + obj_db.configdb + "portal_sys_view_parameter " + obj_db.rowlock + " (parameter_id,orderid,isdefault,view_id,col_width,iscombo,showparam,renderfunc , param_readonly , param_onchange) values ('" + str_paramid.Replace("'", "''") + "','" + int_orderid + "',0,'" + id + "'," + int_width.ToString() + "," + int_iscombo + "," + int_visibility + ",'" + (str_renderfn ?? "").Replace("'", "''") + "'," + int_readonly + ",'" + (str_onchangefn ?? "").Replace("'", "''") + "')";
                    int_retVal = obj_db.Execute(str_sql);
                    if (int_retVal != 0)
                    {
                        return int_retVal;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.add_viewparameter", str_sql);
            }
            return int_retVal;
        }
        /// <summary>
        /// Addss views parameters
        /// </summary>
        /// <returns></returns>
        public Int32 add_externalparameter(string str_paramid, string str_dispname, int int_datatype, int int_viewable, int int_searchable, int int_precision, int int_ifquery, string str_queryname)
        {
            Int32 int_retVal = -1;
            string str_sql = "";           
            string str_count = "";
            try
            {
                // Failure codes: 205 when no view is loaded and 211 for the parameter id. No other
                // argument is validated.
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    int_retVal = 205;
                    return int_retVal;
                }
                if (!glbfunctions.ValidateParameter(str_paramid, true, false, true, 250))
                {
                    int_retVal = 211;
                    return int_retVal;
                }
                // Same duplicate rule as add_viewparameter: an existing parameter id for this view
                // is left alone, and the method then returns -1.
                obj_db.GetSingleValue("select count(*) from " + obj_db.configdb + "portal_sys_ext_parameters " + obj_db.nolock + " where view_id='" + this.id + "' and parameter_id='" + str_paramid.Replace("'", "''") + "'", 0, out str_count);
                if (Convert.ToInt32(str_count) == 0)
                {
                    // The insert lists columns by name, so viewable and searchable, passed in that
                    // order, land in their own columns even though the column list names
                    // searchable first. A null query name is stored as the empty string.
                    str_sql = "insert into " + obj_db.configdb + "portal_sys_ext_parameters " + obj_db.rowlock + " (view_id,parameter_id,parameter_datatype,display_name,ifquery,query_name,searchable,viewable,precision) values ('" + id + "','" + str_paramid.Replace("'", "''") + "'," + int_datatype + ",N'" + str_dispname.Replace("'", "''") + "'," + int_ifquery + ",'" + (str_queryname ?? "").Replace("'", "''") + "'," + int_searchable + "," + int_viewable + "," + int_precision + ")";
                    int_retVal = obj_db.Execute(str_sql);
                    if (int_retVal != 0)
                    {
                        return int_retVal;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.add_externalparameter", str_sql);
            }
            return int_retVal;
        }
        /// <summary>
        /// Adds the orderby to the view
        /// </summary>
        /// <param name="str_paramid"></param>
        /// <param name="str_orderby"></param>
        /// <param name="int_orderid"></param>
        /// <returns></returns>
        public Int32 add_vieworderby(string str_paramid, string str_orderby, int int_orderid)
        {
            string str_sql = "";
            Int32 int_retVal = -1;
            try
            {
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    int_retVal = 205;
                    return int_retVal;
                }
                // Failure codes: 211 for the parameter id, 212 for the order id and 213 for the
                // direction text.
                if (!glbfunctions.ValidateParameter(str_paramid, true, true, true, 250))
                {
                    int_retVal = 211;
                    return int_retVal;
                }
                if (!glbfunctions.ValidateParameter(int_orderid.ToString(), true, true, true, 250))
                {
                    int_retVal = 212;
                    return int_retVal;
                }
                if (!glbfunctions.ValidateParameter(str_orderby, true, true, true, 250))
                {
                    int_retVal = 213;
                    return int_retVal;
                }
                // There is no duplicate check, so each call adds a row and callers clear the table
                // first, as addsorting does. order_id is written as a quoted literal of the int.
                str_sql = "insert into " + obj_db.configdb + "portal_sys_view_orderby " + obj_db.rowlock + " (view_id,parameter_id,order_by,order_id) values ('" + id + "',N'" + str_paramid.Replace("'", "''") + "',N'" + str_orderby.Replace("'", "''") + "','" + int_orderid + "') ";
                int_retVal = obj_db.Execute(str_sql);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.add_viewparameter", str_sql);
            }
            return int_retVal;
        }
        /// <summary>
        /// Removes every group-by row for the loaded view. add_viewgroupby has no duplicate check,
        /// so call this first when replacing the grouping.
        /// </summary>
        public Int32 truncate_viewgroupby()
        {
            string str_sql = "";
            Int32 int_retVal = -1;
            try
            {
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    int_retVal = 205;
                    return int_retVal;
                }
                str_sql = "delete from " + obj_db.configdb + "portal_sys_view_groupby " + obj_db.rowlock + " where view_id = '" + id.Replace("'", "''") + "'";
                int_retVal = obj_db.Execute(str_sql);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.truncate_viewgroupby", str_sql);
            }
            return int_retVal;
        }
        public Int32 add_viewgroupby(string str_paramid, string str_direction)
        {
            string str_sql = "";
            Int32 int_retVal = -1;
            try
            {
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    int_retVal = 205;
                    return int_retVal;
                }
                if (!glbfunctions.ValidateParameter(str_paramid, true, true, true, 250))
                {
                    int_retVal = 211;
                    return int_retVal;
                }               
                // Only the parameter id is validated (211). str_direction is written as given,
                // with quotes doubled, and must not be null.
                str_sql = "insert into " + obj_db.configdb + "portal_sys_view_groupby " + obj_db.rowlock + " (view_id,parameter_id,group_by) values ('" + id + "',N'" + str_paramid.Replace("'", "''") + "','" + str_direction.Replace("'", "''") + "') ";
                int_retVal = obj_db.Execute(str_sql);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.add_viewgroupby", str_sql);
            }
            return int_retVal;
        }
        /// <summary>
        /// Adds the condition to the view
        /// </summary>
        /// <param name="str_parameterid"></param>
        /// <param name="str_cond_operator"></param>
        /// <param name="str_cond_variable"></param>
        /// <param name="str_andor"></param>
        /// <param name="int_order"></param>
        /// <param name="str_customcondtion"></param>
        /// <returns></returns>
        public Int32 add_viewcondition(string str_parameterid, string str_cond_operator, string str_cond_variable, string str_andor, int int_order, string str_customcondtion,int int_isdefault,string str_condsql,int int_condtype,int int_searchable)
        {
            string str_sql = "";
            Int32 int_retVal = -1;
            try
            {
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    int_retVal = 205;
                    return int_retVal;
                }
                // Failure codes: 211 for the parameter id, 218 for the operator and 214 for the
                // condition value. The remaining strings are not validated, but they must be
                // non-null for the Replace calls below.
                if (!glbfunctions.ValidateParameter(str_parameterid, true, true, true, 250))
                {
                    int_retVal = 211;
                    return int_retVal;
                }
                if (!glbfunctions.ValidateParameter(str_cond_operator, true, true, true, 250))
                {
                    int_retVal = 218;
                    return int_retVal;
                }               
                if (!glbfunctions.ValidateParameter(str_cond_variable, true, true, true, 250))
                {
                    int_retVal = 214;
                    return int_retVal;
                }                
                // Arguments map to columns by position: str_cond_operator to condition_type,
                // str_cond_variable to condition_text, str_andor to condition_extend and
                // str_customcondtion to cond_exttype. addcondition fills these from the XML
                // attributes conditionextend and condexttype, which round-trips what
                // getconditionxml writes.
                str_sql = "Insert into " + obj_db.configdb + "portal_sys_view_condition " + obj_db.rowlock + " (view_id,parameter_id,condition_type,condition_text,condition_extend,condition_order,cond_exttype,isdefault,cond_sql,cond_type,searchable) Values ('" + id + "',N'" + str_parameterid.Replace("'", "''") + "',N'" + str_cond_operator.Replace("'", "''") + "',N'" + str_cond_variable.Replace("'", "''") + "',N'" + str_andor.Replace("'", "''") + "'," + int_order + ",N'" + str_customcondtion.Replace("'", "''") + "'," + int_isdefault + ",N'" + str_condsql.Replace("'", "''") + "'," + int_condtype + "," + int_searchable + ")";
                int_retVal = obj_db.Execute(str_sql);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.add_viewcondition", str_sql);
            }
            return int_retVal;
        }
        /// <summary>
        /// Method to get the view rights
        /// </summary>
        /// <param name="obj_dsrights"></param>
        /// <returns></returns>
        public Int32 getviewrights(out DataSet obj_dsrights)
        {
            string str_sql = "";
            Int32 int_retVal = -1;
            obj_dsrights = null;
            try
            {
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    int_retVal = 205;
                    return int_retVal;
                }
                // Reads this view's rights rows from the data database across all tenants,
                // returning five columns.
                str_sql = "Select user_group_id,user_type,location_id,department_id,instance_id from " + obj_db.datadb + "portal_sys_viewrights " + obj_db.nolock + " where view_id ='" + this.id + "'";
                int_retVal = obj_db.GetDataSet(str_sql, out obj_dsrights);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.getviewrights", str_sql);
            }
            return int_retVal;
        }
        /// <summary>
        /// Executes the given view rights insert
        /// </summary>
        /// <returns></returns>
        public Int32 addviewrights(string str_sqlinsert)
        {
            Int32 int_retVal=-1;
            try
            {
                // Runs the caller's complete statement unchanged; addrights and addeveryone build
                // it. The result is Execute's code, or -1 after a logged exception.
                int_retVal = obj_db.Execute(str_sqlinsert);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.addviewrights", "");
            }
            return int_retVal;
        }
        /// <summary>
        /// Method to delete the existing view rights
        /// </summary>
        /// <returns></returns>
        public Int32 deleteviewrights()
        {
            string str_sql = "";
            string str_count = "";
            int int_retVal = -1;
            try
            {
                // With no view loaded nothing runs and -1 is returned, which makes addrights stop
                // before inserting.
                if (Convert.ToBoolean(this.ifexists) == true)
                {                                                           
                        str_sql = "Select Count(*) from " + obj_db.datadb + "portal_sys_viewrights " + obj_db.nolock + " Where view_id ='" + this.id + "'";
                        // The count covers every tenant, but the delete below is limited to
                        // obj_db.tenantid. When the count is 0 no delete runs, and the count
                        // query's code is returned.
                        int_retVal = obj_db.GetSingleValue(str_sql, 0, out str_count);
                        if (Convert.ToInt32(int_retVal) == 0 && Convert.ToInt32(str_count) != 0)
                        {
                            str_sql = "Delete from " + obj_db.datadb + "portal_sys_viewrights " + obj_db.rowlock + " Where view_id ='" + this.id + "' and tenant_id='" + obj_db.tenantid + "'";
                            int_retVal = obj_db.Execute(str_sql);
                            if (int_retVal != 0)
                            {
                                return int_retVal;
                            }
                        }                    
                }
                
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.deleteviewrights", str_sql);
            }
            return int_retVal;
        }
        /// <summary>
        /// Returns the view's column parameters with their element ids and data types. For object
        /// type 25 the data types come from portal_sys_ext_parameters. For other types they come
        /// from form_parameter rows whose form_version_id is objectid or one of the related ids,
        /// combined by UNION ALL with the system parameters in portal_sys_parameters for the object
        /// type.
        /// </summary>
        public Int32 getparameters(out DataSet obj_ds)
        {
            string str_sqlstring = "";
            string str_reltable = "";
            int int_retVal = -1;
            obj_ds = null;
            try
            {
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    int_retVal = 205;
                    return int_retVal;
                }
                if (objecttype == "25")
                {
                    // The inner join on both view_id and parameter_id keeps only view parameters
                    // that also have an external definition. distinct removes repeated rows.
                    str_sqlstring = "select distinct portal_sys_view_parameter.parameter_id,portal_sys_view_parameter.parameter_id as element_id,portal_sys_view_parameter.orderid,portal_sys_view_parameter.col_width,portal_sys_ext_parameters.parameter_datatype as 'param_datatype',portal_sys_view_parameter.showparam,portal_sys_view_parameter.iscombo,portal_sys_view_parameter.renderfunc , portal_sys_view_parameter.param_readonly , portal_sys_view_parameter.param_onchange from " + obj_db.configdb + "portal_sys_view_parameter portal_sys_view_parameter " + obj_db.nolock + " inner join " + obj_db.configdb + "portal_sys_ext_parameters portal_sys_ext_parameters " + obj_db.nolock + " on  portal_sys_view_parameter.view_id='" + this.id + "' and portal_sys_view_parameter.view_id=portal_sys_ext_parameters.view_id and portal_sys_view_parameter.parameter_id=portal_sys_ext_parameters.parameter_id order by orderid";
                }
                else
                {
                    // When a relationship id is set, relation.getchildobjects supplies a list that
                    // is wrapped into an IN clause. Example: a returned list X becomes ' or
                    // form_parameter.form_version_id in (X) ', which widens the match beyond
                    // objectid.
                    if (relationshipid != null && relationshipid != "")
                    {
                        relation objrelation = new relation();
                        {
                            objrelation.db = obj_db;
                            objrelation.loggedinuser = obj_user;                            
                            objrelation.load(relationshipid);                            
                            int_retVal = objrelation.getchildobjects(objectid, objecttype, out str_reltable);
                        }
                        objrelation.Dispose();
                        objrelation = null;
                        if (str_reltable != "")
                        {
                            str_reltable = " or form_parameter.form_version_id in (" + str_reltable + ") ";
                        }
                    }
                    // For object types 2001 and 9001 str_reltable is reassigned, so any
                    // relationship clause built above is replaced. The replacement is a subquery
                    // over kb_rep_contenttype and kb_contenttype_items for 2001, or over
                    // wf_definition_form and wf_definition_process for 9001.
                    if (this.objecttype == "2001")
                    {
                        str_reltable =" or form_parameter.form_version_id in (select item_id from " + obj_db.configdb + "kb_rep_contenttype kb_rep_contenttype " + obj_db.nolock + " inner join " + obj_db.configdb + "kb_contenttype_items  kb_contenttype_items " + obj_db.nolock + " on kb_rep_contenttype.object_id='" + objectid + "' and kb_rep_contenttype.object_typeid='2001' and kb_rep_contenttype.content_typeid= kb_contenttype_items.content_typeid)";
                    }else if (this.objecttype=="9001")
                    {
                        str_reltable =" or form_parameter.form_version_id in (select form_version_id from " + obj_db.configdb + "wf_definition_form wf_definition_form " + obj_db.nolock + " inner join " + obj_db.configdb + "wf_definition_process  wf_definition_process " + obj_db.nolock + " on wf_definition_process.definition_id='" + objectid + "' and wf_definition_process.process_id=wf_definition_form.process_id)";                                                                      
                    }
                    // The second half of the UNION ALL reads system parameters from
                    // obj_db.defaultdb and carries an unqualified isdefault=0 condition; the first
                    // half has no isdefault filter. The combined rows are sorted by orderid.
                    str_sqlstring = " select portal_sys_view_parameter.parameter_id,form_parameter.element_id,orderid,portal_sys_view_parameter.col_width,form_parameter.parameter_datatype as 'param_datatype',portal_sys_view_parameter.showparam,portal_sys_view_parameter.iscombo,portal_sys_view_parameter.renderfunc , portal_sys_view_parameter.param_readonly , portal_sys_view_parameter.param_onchange from " + obj_db.configdb + "portal_sys_view_parameter  portal_sys_view_parameter " + obj_db.nolock + "  inner join " + obj_db.configdb + "form_parameter form_parameter " + obj_db.nolock + " on (form_parameter.form_version_id='" + this.objectid + "' " + str_reltable + ") and form_parameter.parameter_id = portal_sys_view_parameter.parameter_id and portal_sys_view_parameter.view_id = '" + this.id + "' union all  select portal_sys_view_parameter.parameter_id,portal_sys_parameters.element_id,orderid,portal_sys_view_parameter.col_width,portal_sys_parameters.parameter_datatype as 'param_datatype',portal_sys_view_parameter.showparam,portal_sys_view_parameter.iscombo,portal_sys_view_parameter.renderfunc , portal_sys_view_parameter.param_readonly , portal_sys_view_parameter.param_onchange from " + obj_db.configdb + "portal_sys_view_parameter  portal_sys_view_parameter " + obj_db.nolock + "  inner join " + obj_db.defaultdb + "portal_sys_parameters portal_sys_parameters " + obj_db.nolock + " on portal_sys_parameters.object_type=" + this.objecttype + " and portal_sys_parameters.parameter_id = portal_sys_view_parameter.parameter_id and portal_sys_view_parameter.view_id = '" + this.id + "' and isdefault=0  order by portal_sys_view_parameter.orderid ";
                }
                int_retVal = obj_db.GetDataSet(str_sqlstring, out obj_ds);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.getparameters", str_sqlstring);
            }
            return int_retVal;
        }
        /// <summary>
        /// The out parameter has the same name as the obj_dataset field, so inside this method that
        /// name means the caller's variable. ifexists and id still read this.obj_dataset and see
        /// the loaded view. getgroupby, getexternalviewparameters, getviewparameters, getcondition
        /// and getallconditions work the same way.
        /// </summary>
        public Int32 getorderby(out DataSet obj_dataset)
        {
            string str_sql = "";
            obj_dataset = null;
            Int32 int_retVal = -1;
            try
            {
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    int_retVal = 205;
                    return int_retVal;
                }
                // Rows come back in order_id order, which getsortingxml exports unchanged.
                str_sql = "select parameter_id,order_by,order_id from " + obj_db.configdb + "portal_sys_view_orderby " + obj_db.nolock + " where view_id = '" + id + "' order by order_id";
                int_retVal = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.getorderby", str_sql);
            }
            return int_retVal;
        }
        public Int32 getgroupby(out DataSet obj_dataset)
        {
            string str_sql = "";
            obj_dataset = null;
            Int32 int_retVal = -1;
            try
            {
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    int_retVal = 205;
                    return int_retVal;
                }
                // There is no ORDER BY, so group-by rows come back in whatever order the database
                // returns them.
                str_sql = "select parameter_id,group_by from " + obj_db.configdb + "portal_sys_view_groupby " + obj_db.nolock + " where view_id = '" + id + "'";
                int_retVal = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.getgroupby", str_sql);
            }
            return int_retVal;
        }
        public Int32 getexternalviewparameters(out DataSet obj_dataset)
        {
            string str_sql = "";
            obj_dataset = null;
            Int32 int_retVal = -1;
            try
            {
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    int_retVal = 205;
                    return int_retVal;
                }
                // Nine columns. getexternalparameterxml reads them by positions 0 to 8, so the
                // order here fixes the export attributes.
                str_sql = "select parameter_id,parameter_datatype,display_name,isdisplay,ifquery,query_name,searchable,viewable,precision from " + obj_db.configdb + "portal_sys_ext_parameters " + obj_db.nolock + " where view_id = '" + id + "'";
                int_retVal = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.getexternalviewparameters", str_sql);
            }
            return int_retVal;
        }
        public Int32 getviewparameters(out DataSet obj_dataset)
        {
            string str_sql = "";
            obj_dataset = null;
            Int32 int_retVal = -1;
            try
            {
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    int_retVal = 205;
                    return int_retVal;
                }
                // Column 2 is isdefault, and getviewparameterxml skips rows where it is not 0.
                // Rows are sorted by orderid.
                str_sql = "select parameter_id,orderid,isdefault,col_width,iscombo,showparam,renderfunc,param_readonly,param_onchange from " + obj_db.configdb + "portal_sys_view_parameter " + obj_db.nolock + " where view_id = '" + id + "' order by orderid";
                int_retVal = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.getviewparameters", str_sql);
            }
            return int_retVal;
        }
        /// <summary>
        /// Updates the external view xml
        /// </summary>
        /// <returns></returns>
        public Int32 publishexternalview()
        {
            string str_sql = "";
            Int32 int_retVal = -1;
            try
            {
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    int_retVal = 205;
                    return int_retVal;
                }
                // The copy happens inside the database. The viewxml getter keeps returning the old
                // rs_xml until the view is reloaded.
                str_sql = "Update " + obj_db.configdb + "portal_sys_views " + obj_db.rowlock + " set rs_xml = rs_tempxml where view_id='" + this.id + "'";
                int_retVal = obj_db.Execute(str_sql);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.publishexternalview", str_sql);
            }
            return int_retVal;
        }
        /// <summary>
        /// Updates the temp xml with the published results for rollback
        /// </summary>
        /// <returns></returns>
        public Int32 updatepublishxmltotempxml()
        {
            string str_sql = "";
            Int32 int_retVal = -1;
            try
            {
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    int_retVal = 205;
                    return int_retVal;
                }
                // Reverse of publishexternalview: rs_tempxml takes the published rs_xml, again
                // without refreshing the in-memory row.
                str_sql = "Update " + obj_db.configdb + "portal_sys_views " + obj_db.rowlock + " set rs_tempxml = rs_xml where view_id='" + this.id + "'";
                int_retVal = obj_db.Execute(str_sql);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.updatepublishxmltotempxml", str_sql);
            }
            return int_retVal;
        }
        /// <summary>
        /// Updates the view sql and column holders
        /// </summary>
        /// <returns></returns>
        public Int32 updateviewsql(string str_viewsql, string str_outercolumnholder, string str_innercolumnholder)
        {
            Int32 int_retVal = -1;
            string str_sql = "";
            try
            {
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    int_retVal = 205;
                    return int_retVal;
                }
                // The arguments come in the order view SQL, outer holder, inner holder.
                // columnholder gets the third argument and outercolumnholder the second. The
                // private updatesql takes the holders in the opposite order.
                str_sql = "Update " + obj_db.configdb + "portal_sys_views " + obj_db.rowlock + " set view_sql =N'" + str_viewsql.Replace("'", "''") + "',columnholder =N'" + str_innercolumnholder.Replace("'", "''") + "',outercolumnholder =N'" + str_outercolumnholder.Replace("'", "''") + "' where view_id='" + this.id + "'";
                int_retVal = obj_db.Execute(str_sql);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.updateviewsql(,,,)", str_sql);
            }
            return int_retVal;
        }
        /// <summary>
        /// sets the view sql
        /// </summary>
        /// <param name="str_viewsql"></param>
        /// <returns></returns>
        public Int32 updateviewsql(string str_viewsql)
        {
            Int32 int_retVal = -1;
            string str_sql = "";
            try
            {
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    int_retVal = 205;
                    return int_retVal;
                }
                if (!glbfunctions.ValidateParameter(str_sql, false, false, false, 2147483646))
                {
                    int_retVal = 219;
                    return int_retVal;
                }
                // Writes only view_sql and leaves the column holders unchanged. edit calls this
                // when it receives non-empty SQL.
                str_sql = "Update " + obj_db.configdb + "portal_sys_views " + obj_db.rowlock + " set view_sql =N'" + str_viewsql.Replace("'", "''") + "' where view_id='" + this.id + "'";
                int_retVal = obj_db.Execute(str_sql);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.updateviewsql", str_sql);
            }
            return int_retVal;
        }
        /// <summary>
        /// Updates the temp xml
        /// </summary>
        /// <param name="str_xml"></param>
        /// <returns></returns>
        public Int32 updateviewtempxml(string str_xml)
        {
            string str_sql=  "";
            Int32 int_retVal = -1;
            try
            {
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    int_retVal = 205;
                    return int_retVal;
                }
                // A failed glbfunctions.ValidateParameter check returns 209.
                if (!glbfunctions.ValidateParameter(str_xml, true, true, false, 2147483646))
                {
                    int_retVal = 209;
                    return int_retVal;
                }
                // Stores the model XML that exportrefconnection later parses and that
                // publishexternalview copies into rs_xml.
                str_sql = "Update " + obj_db.configdb + "portal_sys_views " + obj_db.rowlock + " set rs_tempxml=N'" + str_xml.Replace("'", "''") + "' where view_id='" + this.id + "'";
                int_retVal = obj_db.Execute(str_sql);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.updateviewsql", str_sql);
            }
            return int_retVal;
        }
        public Int32 getcondition(out DataSet obj_dataset)
        {
            string str_sql = "";
            obj_dataset = null;
            Int32 int_retVal = -1;
            try
            {
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    int_retVal = 205;
                    return int_retVal;
                }
                // Only non-default conditions (isdefault=0), sorted by condition_order, with five
                // columns.
                str_sql = "select parameter_id,condition_type,condition_text,cond_exttype,condition_extend from " + obj_db.configdb + "portal_sys_view_condition " + obj_db.nolock + " where view_id = '" + id + "' and isdefault=0 order by condition_order";
                int_retVal = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.getcondition", str_sql);
            }
            return int_retVal;
        }
        public Int32 getallconditions(out DataSet obj_dataset)
        {
            string str_sql = "";
            obj_dataset = null;
            Int32 int_retVal = -1;
            try
            {
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    int_retVal = 205;
                    return int_retVal;
                }
                // Includes default rows too. getconditionxml reads these twelve columns by
                // position, with isdefault at index 5 and condition_order at 11.
                str_sql = "select parameter_id,condition_type,condition_text,condition_extend,cond_exttype,isdefault,cond_sql,cond_type,from_date,to_date,searchable,condition_order from " + obj_db.configdb + "portal_sys_view_condition " + obj_db.nolock + " where view_id = '" + id + "' order by condition_order";
                int_retVal = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.getallconditions", str_sql);
            }
            return int_retVal;
        }
        /// <summary>
        /// Add_defaultparameters sets all default parameters to the view
        /// </summary>
        /// <returns></returns>
        public Int32 add_defaultparameters()
        {
            string str_sql = "";
            Int32 int_retVal = -1;
            try
            {
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    int_retVal = 205;
                    return int_retVal;
                }
                // The INSERT ... SELECT copies every parameter listed in portal_sys_incl_param for
                // this object type and include id, skipping ids the view already has, so a second
                // run adds nothing. Copied rows get orderid 0, isdefault 1, col_width 0 and
                // showparam 0. addparameters deletes all parameter rows, so importview runs this
                // after it.
                str_sql = "insert into " + obj_db.configdb + "portal_sys_view_parameter " + obj_db.rowlock + " (parameter_id,orderid,isdefault,view_id,col_width,showparam)select parameter_id,0,1,N'" + id + "',0,0 from " + obj_db.defaultdb + "portal_sys_incl_param " + obj_db.nolock + "  where object_type=" + this.objecttype + " and  include_id=" + includeid + " and  parameter_id not in (select parameter_id from " + obj_db.configdb + "portal_sys_view_parameter " + obj_db.nolock + " where  view_id='" + id + "')";               
                int_retVal = obj_db.Execute(str_sql);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.add_defaultparameters", str_sql);
            }
            return int_retVal;
        }
        /// <summary>
        /// Copies template conditions from portal_sys_user_condtable into the view as default rows
        /// (isdefault 1). The templates are chosen by object type, include id and the view's user
        /// condition. How they are added depends on whether the view already has conditions.
        /// </summary>
        private Int32 importconditions()
        {
            string str_sql = "";
            string str_count = "";
            DataSet obj_ds = null;
            DataRow obj_row;
            Int32 int_retVal = -1;
            try
            {
                // The count of existing condition rows chooses the path. A non-zero code from the
                // count query stops the method.
                int_retVal = obj_db.GetSingleValue("select count(*) from " + obj_db.configdb + "portal_sys_view_condition portal_sys_view_condition " + obj_db.nolock + " where view_id='" + this.id + "'", 0, out str_count);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }               
                // Path for a view that already has conditions: each template row is added after
                // the current highest condition_order and joined with AND, unless the view already
                // has a default row for that parameter.
                if (Convert.ToInt32(str_count) > 0)
                {
                    int_retVal = obj_db.GetDataSet("select parameter_id,condition_type,condition_text,condition_extend,cond_exttype,cond_sql,cond_type from " + obj_db.defaultdb + "portal_sys_user_condtable " + obj_db.nolock + " where object_type='" + this.objecttype + "' and include_id=" + includeid + " and condition_id=" + usercondition + " order by condition_order", out obj_ds);
                    if (obj_ds != null)
                    {
                        for (int int_count = 0; int_count < obj_ds.Tables[0].Rows.Count; int_count++)
                        {
                            // str_sql serves only as the connector text. It is set to AND on the
                            // first pass and stays AND for every row.
                            if (str_sql == "" || str_sql == null)
                                str_sql = "AND";
                            obj_row = obj_ds.Tables[0].Rows[int_count];
                            // The SELECT reads the view's own condition rows grouped by view_id,
                            // which yields one row whose max(condition_order)+1 is the new order.
                            // Example: existing orders 1 and 2 give 3 for the first template row;
                            // the next template row then sees max 3 and gets 4. The NOT EXISTS
                            // clause makes the SELECT return nothing when a default row for the
                            // parameter exists, so a repeated import adds no copy.
                            int_retVal = obj_db.Execute("insert into " + obj_db.configdb + "portal_sys_view_condition " + obj_db.rowlock + " (view_id,parameter_id,condition_type,condition_text,condition_extend,condition_order,cond_exttype,isdefault,cond_sql,cond_type) select  '" + id + "',N'" + obj_row[0] + "',N'" + obj_row[1] + "',N'" + obj_row[2] + "',N'" + str_sql + "',max(condition_order)+1,N'" + obj_row[4] + "',1,N'" + obj_row[5].ToString().Replace("'", "''") + "'," + obj_row[6].ToString().Replace("'", "''") + " from " + obj_db.configdb + "portal_sys_view_condition where not exists (select parameter_id from " + obj_db.configdb + "portal_sys_view_condition where view_id='" + id + "' and parameter_id='" + obj_row[0].ToString() + "'  and isdefault=1) and view_id='" + id + "' group by view_id");
                            obj_row = null;
                        }
                        obj_ds.Dispose();
                    }
                    obj_ds = null;
                }
                else
                {
                    // Path for a view with no conditions: all template rows are copied in one
                    // statement, keeping their own condition_extend and condition_order values,
                    // and marked isdefault 1.
                    int_retVal = obj_db.Execute("insert into " + obj_db.configdb + "portal_sys_view_condition " + obj_db.rowlock + " (view_id,parameter_id,condition_type,condition_text,condition_extend,condition_order,cond_exttype,isdefault,cond_sql,cond_type) select '" + this.id + "',parameter_id,condition_type,condition_text,condition_extend,condition_order,cond_exttype,1,cond_sql,cond_type from " + obj_db.defaultdb + "portal_sys_user_condtable where object_type='" + this.objecttype + "' and include_id=" + includeid + " and condition_id=" + usercondition + " order by condition_order");
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.View.importconditions", "");
            }
            return int_retVal;
        }
        public Int32 setparamproperties(string str_parameterid, int int_width, int int_showparam, int int_iscombo , string str_renderfn , int int_readonly , string str_onchangefn)
        {
            string str_sql = "";
            Int32 int_retVal = -1;
            try
            {
                if (Convert.ToBoolean(this.ifexists) == false)
                {
                    int_retVal = 205;
                    return int_retVal;
                }
                // Updates the one parameter row matched by view id and parameter id; a parameter
                // that is not on the view matches no row. A null render function, on-change
                // function or parameter id is written as the empty string.
                str_sql = " update " + obj_db.configdb + "portal_sys_view_parameter " + obj_db.rowlock + " set col_width=" + int_width + ",showparam=" + int_showparam + ",iscombo=" + int_iscombo + ",renderfunc = '" + (str_renderfn ?? "").Replace("'", "''") + "' , param_readonly = " + int_readonly + " , param_onchange = '" + (str_onchangefn ?? "").Replace("'", "''") + "'  where  view_id='" + this.id + "' and parameter_id='" + (str_parameterid ?? "").Replace("'", "''") + "'";                
                int_retVal = obj_db.Execute(str_sql);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.setparamproperties", str_sql);
            }
            return int_retVal;
        }
        #endregion Methods

        #region import & export
        /// <summary>
        /// Method to add rights to the view
        /// </summary>
        /// <param name="str_xml"></param>
        /// <returns></returns>
        public int addrights(string str_xml)
        {
            System.Xml.XmlNode node;
            System.Xml.XmlNodeList obj_nodelist;
            System.Xml.XmlDocument obj_xmldoc = new System.Xml.XmlDataDocument();
            string str_type;
            string str_value = "";
            string str_xml1 = "";
            Int32 int_retVal = -1;
            string str_sqlstring;
            string str_ins;
            string str_value1 = "";
            string str_values = "";
            System.Collections.ICollection modulecollection;
            usermodulelist objusermodules = new usermodulelist();
            try
            {
                // The module list decides the extra columns. Each module's columnprimary becomes
                // both a column in the insert and the name of an attribute read from every item
                // node.
                objusermodules.db = obj_db;
                objusermodules.loggedinuser = obj_user;
                objusermodules.getmodules();
                modulecollection = objusermodules.items;
                // The header is built once for all items. Example: with two modules whose
                // columnprimary values are c1 and c2, the header ends with
                // (view_id,user_group_id,user_type,instance_id,c1,c2,tenant_id) values.
                str_xml1 = "Insert into " + obj_db.datadb + "portal_sys_viewrights " + obj_db.rowlock + " (view_id,user_group_id,user_type,instance_id";
                if (modulecollection != null)
                {
                    foreach (usermodules objmodule in modulecollection)
                    {
                        str_xml1 = str_xml1 + "," + objmodule.columnprimary;
                    }
                }
                str_xml1 += ",tenant_id) values ";
                obj_xmldoc.LoadXml(str_xml);
                // Items are the item children of a root element named items. addsecurity passes
                // the inner XML of the Security element, so that XML must have this shape.
                obj_nodelist = obj_xmldoc.SelectNodes("items/item");
                // Existing rights for the current tenant are removed before any item is read, so
                // an empty items list leaves the view with no rights for this tenant. A non-zero
                // code here, including -1 for an unloaded view, stops the method.
                int_retVal = deleteviewrights();
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                if (obj_nodelist.Count > 0)
                {
                    for (int int_cntitem = 0; int_cntitem < obj_nodelist.Count; int_cntitem++)
                    {
                        node = (System.Xml.XmlNode)obj_nodelist.Item((int)int_cntitem);
                        // Each item gets a fresh instance_id from getuniquenumber.
                        str_ins = glbfunctions.getuniquenumber(this.obj_user.user_kid);
                        xmlutil.getattribute(null, node, "type", out str_type);
                        xmlutil.getattribute(null, node, "value", out str_value);
                            // Items of type u carry user ids and go through checkUserId, which
                            // returns getdefaultcreator's result, or the empty string if that call
                            // throws. Values of other types are stored as given.
                            if (str_type == "u")
                            {
                                str_value1 = checkUserId(str_value);
                            }
                            else
                            {
                                str_value1 = str_value;
                            }
                            str_values = "('" + this.id.Replace("'", "''") + "','" + str_value1.Replace("'", "''") + "','" + str_type.Replace("'", "''") + "','" + str_ins + "'";
                            if (modulecollection != null)
                            {
                                string str_val = "";
                                foreach (usermodules objmodule in modulecollection)
                                {
                                    xmlutil.getattribute(null, node, objmodule.columnprimary, out str_val);
                                    str_values = str_values + ",'" + str_val.Replace("'", "''") + "'";
                                }
                            }
                            // tenant_id comes from obj_db.tenantid, not from the XML.
                            str_values = str_values + ",'" + obj_db.tenantid  + "')";
                            str_sqlstring = str_xml1 + str_values;
                            // An item whose resolved value is empty is skipped, so a user that
                            // checkUserId cannot resolve is dropped without an error. The result
                            // is the code of the last insert, or deleteviewrights' code when no
                            // insert runs.
                            if (str_value1 != "")
                            {
                                int_retVal = addviewrights(str_sqlstring);
                            }
                    }
                }
                modulecollection = null;
                node = null;
                obj_nodelist = null;
                obj_xmldoc = null;
                objusermodules.Dispose();
                objusermodules = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.addrights", str_xml1);
            }
            finally
            {
                // On the normal path objusermodules has already been disposed and set to null, so
                // this only disposes it after an exception.
                if (objusermodules != null)
                {
                    objusermodules.Dispose();
                }
                objusermodules = null;
                obj_nodelist = null;
                obj_xmldoc = null;
            }
            return int_retVal;
        }
        /// <summary>
        /// Method to add entry into security table with view access to everyone
        /// </summary>
        /// <returns></returns>
        public int addeveryone()
        {
            int int_retVal = 0;
            string str_groupid = "";
            string str_sqlstring = "";
            string str_count = "";
            string str_critdataid = "";
            try
            {
                // int_retVal starts at 0, so an unloaded view returns 0 without writing anything,
                // unlike most methods here.
                if (Convert.ToBoolean(this.ifexists) == true)
                {
                    group objgroup = new group();
                    {
                        objgroup.db = obj_db;
                        // The group loaded by loadglobal supplies the group id that the right is
                        // added for.
                        objgroup.loadglobal();
                    }
                    str_groupid = objgroup.groupid;
                    objgroup.Dispose();
                    str_critdataid = glbfunctions.getuniquenumber(this.obj_user.user_kid);
                    // The existence check keeps the insert idempotent: a 'g' row for that group on
                    // this view, in any tenant, blocks a second insert.
                    str_sqlstring = "select count(*) from  " + obj_db.datadb + "portal_sys_viewrights portal_sys_viewrights " + obj_db.nolock + " where view_id='" + this.id.Replace("'", "''") + "' and user_group_id='" + str_groupid + "' and user_type='g'";
                    int_retVal = obj_db.GetSingleValue(str_sqlstring, 0, out str_count);
                    if (int_retVal != 0)
                    {
                        return int_retVal;
                    }
                    if (Convert.ToInt32(str_count) == 0)
                    {
                        // The rights row carries the view id, the group id, type g, a fresh
                        // instance id and the current tenant, and goes through addviewrights.
                        str_sqlstring = "Insert into " + obj_db.datadb + "portal_sys_viewrights " + obj_db.rowlock + " (view_id,user_group_id,user_type,instance_id,tenant_id) values('" + this.id + "','" + str_groupid + "','g','" + str_critdataid + "','" + obj_db.tenantid + "')";
                        int_retVal = this.addviewrights(str_sqlstring);
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.addeveryone", str_sqlstring);
            }
            return int_retVal;
        }
        /// <summary>
        /// Regenerates the stored SQL for the view. It first adds any missing default parameters
        /// and default conditions, then configures karomisql with this view's identity and the
        /// tables holding its columns, conditions and ordering, and finally writes the generated
        /// pieces back to portal_sys_views. There is no try/catch, so exceptions reach the caller.
        /// </summary>
        public int createsql()
        {
            string str_viewxml = "";
            string str_ordersql = "";
            string str_columnholder = "";
            string str_outercolumnholder = "";
            int int_retVal = -1;
            karomisql objsql;
            if (Convert.ToBoolean(this.ifexists) == false)
            {
                int_retVal = 205;
                return int_retVal;
            }
            // Defaults are added before generation because karomisql is given
            // portal_sys_view_parameter and portal_sys_view_condition as its column and condition
            // tables.
            int_retVal = add_defaultparameters();
            int_retVal = importconditions();
            objsql = new karomisql();
            {
                objsql.db = obj_db;
                objsql.loggedinuser = this.obj_user;
                objsql.versionid = this.str_versionid;
                objsql.moduleid = this.str_moduleid;
                objsql.relationshipid = this.relationshipid;
                objsql.objectid = this.objectid;
                objsql.objecttype = this.objecttype;
                objsql.includeid = this.includeid;
                objsql.columntable = "portal_sys_view_parameter";
                objsql.conditiontable = "portal_sys_view_condition";
                objsql.ordertable = "portal_sys_view_orderby";
                objsql.primarykey = "view_id";
                objsql.primarytable = "portal_sys_views";                
            }
            string str_viewsql = "";
            string str_urlcols = "";
            string str_pkfield="";
            Boolean isquerytable = false;
            // Through its out arguments, createsql returns the view XML, order SQL, view SQL,
            // inner and outer column holders, key field, a query-table flag and the URL columns.
            objsql.createsql(id, out str_viewxml, out str_ordersql, out str_viewsql, out str_columnholder, out str_pkfield, out isquerytable , out str_outercolumnholder , out str_urlcols);           
            objsql.Dispose();
            int is_export= 0;            
            // is_export becomes 1 only for a query table whose SQL has no 'union ' after its first
            // character. IndexOf returns -1 when the text is absent and 0 when the SQL starts with
            // it, and both pass. Example: 'select a from t union select b from u' finds it at a
            // positive index, so is_export stays 0.
            if (isquerytable == true && str_viewsql.IndexOf("union ")<=0)
            {
                is_export = 1;
            }
            // With is_export 1, view_sql receives the generated SQL; otherwise it receives the
            // generated view XML. Both branches set enablerownumber to is_export, view_mode to 2
            // and ordercolumn to the URL columns.
            if (is_export == 1)
            {
                int_retVal = obj_db.Execute("update " + obj_db.configdb + "portal_sys_views " + obj_db.rowlock + " set view_sql=N'" + str_viewsql.Replace("'", "''") + "',order_sql=N'" + str_ordersql.Replace("'", "''") + "',columnholder=N'" + str_columnholder.Replace("'", "''") + "',outercolumnholder=N'" + str_outercolumnholder.Replace("'", "''") + "',key_field='" + str_pkfield.Replace("'", "''") + "',enablerownumber=" + is_export + ",view_mode=2,ordercolumn=N'" + str_urlcols.Replace("'", "''") + "' where view_id='" + this.id + "'");
            }
            else
            {
                int_retVal = obj_db.Execute("update " + obj_db.configdb + "portal_sys_views " + obj_db.rowlock + " set view_sql=N'" + str_viewxml.Replace("'", "''") + "',order_sql=N'" + str_ordersql.Replace("'", "''") + "',columnholder=N'" + str_columnholder.Replace("'", "''") + "',outercolumnholder=N'" + str_outercolumnholder.Replace("'", "''") + "',key_field='" + str_pkfield.Replace("'", "''") + "',enablerownumber=" + is_export + ",view_mode=2,ordercolumn=N'" + str_urlcols.Replace("'", "''") + "' where view_id='" + this.id + "'");
            }

            return int_retVal;

        }
        /// <summary>
        /// Falls back to the page URL registered under APPLMAP_DISPLAY_VIEW when the view has no
        /// custom URL, including when no row is loaded and customurl is null.
        /// </summary>
        public string displayurl
        {
            get
            {
                string str_url = "";
                str_url = this.customurl;
                if (str_url == "" || str_url == null)
                {
                    str_url = Appllinks.pageurl("APPLMAP_DISPLAY_VIEW");
                }
                return str_url;
            }
        }
        /// <summary>
        /// Method to import the view from the xml
        /// </summary>
        /// <param name="str_xml"></param>
        /// <returns></returns>
        public int import(string str_xml)
        {
            int int_retVal = -1;
            try
            {
                // Expects a document with an Object element carrying id and versionid attributes,
                // as export writes it.
                System.Xml.XmlDocument obj_xmldoc = new System.Xml.XmlDocument();
                obj_xmldoc.LoadXml(str_xml);
                System.Xml.XmlNode obj_node = obj_xmldoc.SelectSingleNode("//Object");
                string str_itemid = "";
                string str_versionid = "";
                xmlutil.getattribute(null, obj_node, "id", out str_itemid);
                xmlutil.getattribute(null, obj_node, "versionid", out str_versionid);
                // Loading by the incoming id shows whether a view with that id already exists.
                // Only a failed load code stops the import; an empty result does not.
                int_retVal = this.load(str_itemid);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                // An existing view is removed entirely, child rows and rights included, before the
                // import recreates it.
                if (ifexists == true)
                {
                    int_retVal = this.deleteview();
                    if (int_retVal != 0)
                    {
                        return int_retVal;
                    }
                }                
                // Always passes the Add action, so getviewdetails creates the view through
                // version.addview and reloads this object onto the new row.
                int_retVal = importview(obj_xmldoc, str_itemid, str_versionid, "Add");
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                obj_node = null;
                obj_xmldoc = null;
                // The event uses the row that getviewdetails reloaded.
                int_retVal=raisevent("21E0113");
            }
            catch (Exception ex)
            {
                // Errors here go to errorlogger instead of obj_db.logerror.
                errorlogger.logerror(ex);
            }
            return int_retVal;
        }
        /// <summary>
        /// Method to add view metaxml
        /// </summary>
        /// <param name="obj_xmldoc"></param>
        /// <param name="str_viewid"></param>
        /// <param name="str_versionid"></param>
        /// <returns></returns>
        private Int32 importview(System.Xml.XmlDocument obj_xmldoc, string str_viewid, string str_versionid, string str_action)
        {
            Int32 int_retVal = -1;
            try
            {
                // Must run first: it creates or edits the view row and leaves this object loaded
                // on it, and every later step keys its deletes and inserts on this.id.
                int_retVal = getviewdetails(obj_xmldoc, str_action, str_versionid, str_viewid);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                int_retVal = addsecurity(obj_xmldoc);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                // External parameters are imported only when the reloaded view's object type is
                // 25, matching export, which writes that section only for type 25.
                if (objecttype == "25")
                {
                    int_retVal = addexternalparameters(obj_xmldoc);
                    if (int_retVal != 0)
                    {
                        return int_retVal;
                    }
                }
                // Each of these helpers deletes the view's existing rows in its table before
                // inserting from the XML, so the XML fully replaces that part of the view.
                int_retVal = addparameters(obj_xmldoc);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                int_retVal = addsorting(obj_xmldoc);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                int_retVal = addgrouping(obj_xmldoc);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                int_retVal = addcondition(obj_xmldoc);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                // The button import's code becomes the method's result. The two calls after it
                // always run, and their codes are not kept.
                int_retVal = addobjectbutton(obj_xmldoc);
                // These run last because addparameters and addcondition deleted all parameter and
                // condition rows, defaults included. They rebuild the isdefault 1 rows that export
                // leaves out.
                this.add_defaultparameters();
                this.importconditions();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.importview", "");
            }
            return int_retVal;
        }
        /// <summary>
        /// Adds the sub view to the parent view
        /// </summary>
        /// <param name="obj_xmldoc"></param>
        /// <param name="str_viewid"></param>
        /// <param name="str_versionid"></param>
        /// <returns></returns>
        private Int32 addview(System.Xml.XmlDocument obj_xmldoc, string str_viewid, string str_versionid)
        {
            Int32 int_retVal = -1;
            try
            {
                // Same order as importview with the Add action, but without external parameters,
                // grouping, buttons or default conditions. Its result is add_defaultparameters'
                // code.
                int_retVal = this.getviewdetails(obj_xmldoc, "Add", str_versionid, str_viewid);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                int_retVal = this.addsecurity(obj_xmldoc);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                int_retVal = this.addparameters(obj_xmldoc);                
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                int_retVal = this.addsorting(obj_xmldoc);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                int_retVal = this.addcondition(obj_xmldoc);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                int_retVal = this.add_defaultparameters();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.addview", "");
            }
            return int_retVal;
        }
        /// <summary>
        /// Method to get view properties from xml and do addedit
        /// </summary>
        /// <param name="obj_xmldoc"></param>
        /// <param name="str_action"></param>
        /// <param name="str_versionid"></param>
        /// <param name="str_viewid"></param>
        /// <returns></returns>
        private Int32 getviewdetails(System.Xml.XmlDocument obj_xmldoc, string str_action, string str_versionid, string str_viewid)
        {
            view objview=null;
            int int_retVal = -1;            
            string str_objecttype = "";
            string str_objectid = "";
            string str_createdby = "";
            string str_name = "";
            string str_viewsql = "";
            string str_viewurl = "";
            string str_displayname = "";
            string str_relationshipid = "";
            string str_description = "";
            string str_viewtype = "";
            string str_refid = "";
            string str_includeid = "";
            string str_usercondition = "";
            string str_ifredirect = "";
            string str_ifbulk = "";
            int int_iscustom = 1;
            string str_customurl = "";
            string str_displaytype = "";
            string str_viewtemplate = "";
            string str_viewxml = "";
            string str_openin = "";
            string str_viewwidth = "";
            string str_editablegrid = "";
            string str_ispreview = "";
            string str_customjspath = ""; 
            string str_columnholder = "";
            string str_outercolumnholder = "";
            string str_key_field = "";
            string str_enablerownumber = "";
            string str_enableduplicate = "";
            string str_sqltype = "";
            string str_userowedit = "";
            int int_useroweditor = 0;
            string str_saveurl = "";
            string str_accesstype = "";
            int int_accesstype = 0;
            string str_disableexporttoexcel = "";
            int int_disableexporttoexcel;
            string str_disableforwrd = "";
            int int_disableforward;
            try
            {
                // All view properties are read as attributes of //Object/View, the element that
                // getviewxml writes.
                System.Xml.XmlNode obj_mNode = obj_xmldoc.SelectSingleNode("//Object/View");
                xmlutil.getattribute(null, obj_mNode, "object_type", out str_objecttype);
                xmlutil.getattribute(null, obj_mNode, "itemid", out str_objectid);
                xmlutil.getattribute(null, obj_mNode, "createdby", out str_createdby);
                xmlutil.getattribute(null, obj_mNode, "name", out str_name);
                xmlutil.getattribute(null, obj_mNode, "viewsql", out str_viewsql);
                xmlutil.getattribute(null, obj_mNode, "viewurl", out str_viewurl);
                xmlutil.getattribute(null, obj_mNode, "displayname", out str_displayname);
                xmlutil.getattribute(null, obj_mNode, "relationshipid", out str_relationshipid);
                xmlutil.getattribute(null, obj_mNode, "viewdescription", out str_description);
                xmlutil.getattribute(null, obj_mNode, "viewtype", out str_viewtype);
                xmlutil.getattribute(null, obj_mNode, "includeid", out str_includeid);
                xmlutil.getattribute(null, obj_mNode, "usercondition", out str_usercondition);
                xmlutil.getattribute(null, obj_mNode, "ifredirect", out str_ifredirect);
                xmlutil.getattribute(null, obj_mNode, "ifbulk", out str_ifbulk);               
                xmlutil.getattribute(null, obj_mNode, "displaytype", out str_displaytype);               
                xmlutil.getattribute(null, obj_mNode, "rstempxml", out str_viewtemplate);
                xmlutil.getattribute(null, obj_mNode, "rsxml", out str_viewxml);
                xmlutil.getattribute(null, obj_mNode, "openin", out str_openin);
                xmlutil.getattribute(null, obj_mNode, "viewwidth", out str_viewwidth);
                xmlutil.getattribute(null, obj_mNode, "editablegrid", out str_editablegrid);
                xmlutil.getattribute(null, obj_mNode, "ispreview", out str_ispreview);
                xmlutil.getattribute(null, obj_mNode, "customjspath", out str_customjspath);               
                xmlutil.getattribute(null, obj_mNode, "customurl", out str_customurl);
                xmlutil.getattribute(null, obj_mNode, "columnholder", out str_columnholder);
                xmlutil.getattribute(null, obj_mNode, "outercolumnholder", out str_outercolumnholder);
                xmlutil.getattribute(null, obj_mNode, "key_field", out str_key_field);
                xmlutil.getattribute(null, obj_mNode, "enablerownumber", out str_enablerownumber);
                xmlutil.getattribute(null, obj_mNode, "enableduplicate", out str_enableduplicate);
                xmlutil.getattribute(null, obj_mNode, "sqltype", out str_sqltype);
                xmlutil.getattribute(null, obj_mNode, "useroweditor", out str_userowedit);
                xmlutil.getattribute(null, obj_mNode, "saveurl", out str_saveurl);
                xmlutil.getattribute(null, obj_mNode, "accesstype", out str_accesstype);
                xmlutil.getattribute(null, obj_mNode, "disableexporttoexcel", out str_disableexporttoexcel);
                xmlutil.getattribute(null, obj_mNode, "disableforward", out str_disableforwrd);
                // The creator id is mapped through checkUserId; an id that cannot be resolved
                // becomes the empty string.
                str_createdby = checkUserId(str_createdby);
                int int_viewwidth = 0;
                if (!int.TryParse(str_viewwidth, out int_viewwidth))
                    int_viewwidth = 0;
                int int_editablegrid = 0;
                if (!int.TryParse(str_editablegrid, out int_editablegrid))
                    int_editablegrid = 0;
                // Fallbacks for missing or non-numeric text: view width, editable grid, row
                // numbering, duplicates, SQL type, row editor and the two disable flags default to
                // 0, and preview defaults to 1.
                int int_ispreview = 1;
                if (!int.TryParse(str_ispreview, out int_ispreview))
                    int_ispreview = 1;                
                int int_enableduplicate = 0;
                if (!int.TryParse(str_enableduplicate, out int_enableduplicate))
                    int_enableduplicate = 0;
                int int_enablerownumber = 0;
                if (!int.TryParse(str_enablerownumber, out int_enablerownumber))
                    int_enablerownumber = 0;
                int int_sqltype = 0;
                if (!int.TryParse(str_sqltype, out int_sqltype))
                    int_sqltype = 0;
                if (!int.TryParse(str_userowedit, out int_useroweditor))
                    int_useroweditor = 0;
                // Access type becomes 1 both when it cannot be parsed and when it parses as 0.
                // Example: '0', '' and 'x' all give 1, while '2' gives 2.
                if (!int.TryParse(str_accesstype, out int_accesstype))
                    int_accesstype = 1;
                if (int_accesstype == 0)
                    int_accesstype = 1;
                if (!int.TryParse(str_disableexporttoexcel, out int_disableexporttoexcel))
                    int_disableexporttoexcel = 0;
                if (!int.TryParse(str_disableforwrd, out int_disableforward))
                    int_disableforward = 0;
                obj_mNode = null;
                // The remaining numeric properties (view type, include id, user condition,
                // redirect, bulk, display type and open-in) go through Convert.ToInt32. Text that
                // is not a number throws, the catch logs it, and -1 is returned.
                if (str_action == "Edit")
                {
                    // Edit path: str_objecttype is passed in the module-id position, str_refid
                    // (always empty here) as the page id, and int_iscustom (1) as isdefault.
                    int_retVal = this.edit(str_objecttype, str_objectid, str_createdby, str_name, str_refid, Convert.ToInt32(str_viewtype), str_viewsql, int_iscustom, Convert.ToInt32(str_includeid), Convert.ToInt32(str_usercondition), Convert.ToInt32(str_ifredirect), str_viewurl, Convert.ToInt32(str_ifbulk), Convert.ToInt32(str_displaytype), str_displayname, str_relationshipid, str_description, Convert.ToInt32(str_openin), int_viewwidth, int_editablegrid, int_ispreview, str_customurl, str_customjspath, str_columnholder, str_key_field, int_enablerownumber, int_enableduplicate, int_sqltype , str_saveurl , int_useroweditor , int_accesstype , int_disableexporttoexcel , int_disableforward);
                    // Rewrites view_sql, columnholder and outercolumnholder from the XML; edit
                    // itself never sets outercolumnholder. The code from this call is not kept.
                    updatesql(str_viewsql, str_columnholder, str_outercolumnholder);
                }
                else
                {
                    // Add path: the version loaded from str_versionid creates the view row under
                    // str_viewid through version.addview, which also returns the new view object.
                    version objversion = new version();
                    objversion.db = obj_db;
                    objversion.loggedinuser = obj_user;
                    objversion.load(str_versionid);
                    int_retVal = objversion.addview(str_viewid, str_objecttype, str_objectid, str_createdby, str_name, str_refid, Convert.ToInt32(str_viewtype), str_viewsql, int_iscustom, Convert.ToInt32(str_includeid), Convert.ToInt32(str_usercondition), Convert.ToInt32(str_ifredirect), str_viewurl, Convert.ToInt32(str_ifbulk), Convert.ToInt32(str_displaytype), str_displayname, str_relationshipid, str_description, str_viewtemplate, str_viewxml, Convert.ToInt32(str_openin), int_viewwidth, int_editablegrid, int_ispreview, str_customurl, str_customjspath, str_columnholder, str_key_field, int_enablerownumber, int_enableduplicate, int_sqltype, str_saveurl, int_useroweditor, int_accesstype, int_disableexporttoexcel, int_disableforward, out objview);
                    if (int_retVal != 0)
                    {
                        objversion.Dispose();
                        objversion = null;
                        return int_retVal;
                    }
                    // This object is reloaded onto the created row, so the later import steps and
                    // the event use its id and properties.
                    int_retVal = this.load(objview.id);
                    if (int_retVal != 0)
                    {
                        return int_retVal;
                    }
                    // updatesql sets outercolumnholder, which is not among addview's arguments.
                    updatesql(str_viewsql, str_columnholder, str_outercolumnholder);
                    if (objview != null)
                    {
                        objview.Dispose();
                    }
                    objview = null;
                    if (objversion != null)
                    {
                        objversion.Dispose();
                    }
                    objversion = null;               
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.getviewdetails", "");
            }
            return int_retVal;
        }
        /// <summary>
        /// Writes view_sql and both column holders for the loaded view, with no ifexists check;
        /// getviewdetails calls it only after a load. Its holder arguments come inner first, then
        /// outer, which is the reverse of the public three-argument updateviewsql.
        /// </summary>
        private Int32 updatesql(string str_viewsql, string str_columnplaceholder, string str_outercolumnholder)
        {
            string str_sql = "";
            Int32 int_retVal = -1;
            try
            {                
                str_sql = "update " + obj_db.configdb + "portal_sys_views " + obj_db.rowlock + " set  view_sql=N'" + str_viewsql.Replace("'", "''") + "',columnholder=N'" + str_columnplaceholder.Replace("'", "''") + "',outercolumnholder=N'" + str_outercolumnholder.Replace("'", "''") + "' where view_id='" + id + "'";
                int_retVal = obj_db.Execute(str_sql);                
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.search.updatesearchsql", str_sql);
            }
            return int_retVal;
        } 
        /// <summary>
        /// Method to get security from xml nd add to view
        /// </summary>
        /// <param name="obj_xmldoc"></param>
        /// <returns></returns>
        private Int32 addsecurity(System.Xml.XmlDocument obj_xmldoc)
        {
            string str_securityxml = "";
            Int32 int_retVal = -1;
            try
            {                
                // A document without a Security element makes SelectSingleNode return null. The
                // InnerXml access then throws, and the logged exception leaves -1, which stops
                // importview.
                str_securityxml = obj_xmldoc.SelectSingleNode("//Object/Security").InnerXml.ToString();
                int_retVal = this.addrights(str_securityxml);               
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.addsecurity", "");
            }
            return int_retVal;
        }
        private Int32 addexternalparameters(System.Xml.XmlDocument obj_xmldoc)
        {
            string str_sqlstring = "";
            int int_retVal = 0;
            try
            {
                // Clears all external parameters for the view first, so the XML replaces them
                // instead of adding to them.
                str_sqlstring = "delete from  " + obj_db.configdb + "portal_sys_ext_parameters " + obj_db.rowlock + " where view_id = '" + this.id + "'";
                int_retVal = obj_db.Execute(str_sqlstring);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                System.Xml.XmlNodeList obj_nodelist = obj_xmldoc.SelectNodes("//Object/ExternalParameters/Parameter");
                if (obj_nodelist.Count > 0)
                {
                    foreach (System.Xml.XmlNode obj_cnode in obj_nodelist)
                    {
                        string str_paramid = "";
                        string str_parameterdatatype = "";
                        string str_displayname = "";
                        string str_isdisplay = "";
                        string str_ifquery = "";
                        string str_querycombo = "";
                        string str_searchable = "";
                        string str_viewable = "";
                        string str_precision = "";
                        int int_datatype=0;
                        int int_display=0;
                        int int_query=0;
                        int int_searchable = 0;
                        int int_viewable = 0;
                        int int_precision = 0;
                        xmlutil.getattribute(null, obj_cnode, "id", out str_paramid);
                        xmlutil.getattribute(null, obj_cnode, "parameter_datatype", out str_parameterdatatype);
                        xmlutil.getattribute(null, obj_cnode, "display_name", out str_displayname);
                        xmlutil.getattribute(null, obj_cnode, "isdisplay", out str_isdisplay);
                        xmlutil.getattribute(null, obj_cnode, "ifquery", out str_ifquery);
                        xmlutil.getattribute(null, obj_cnode, "query_name", out str_querycombo);
                        xmlutil.getattribute(null, obj_cnode, "searchable", out str_searchable);
                        xmlutil.getattribute(null, obj_cnode, "viewable", out str_viewable);
                        xmlutil.getattribute(null, obj_cnode, "precision", out str_precision);
                        // Every numeric attribute falls back to 0 when it is missing or not a
                        // number.
                        if (!int.TryParse(str_parameterdatatype, out int_datatype)) {
                            int_datatype = 0;
                        }
                        if (!int.TryParse(str_isdisplay, out int_display))
                            int_display = 0;
                        if (!int.TryParse(str_ifquery, out int_query))
                            int_query = 0;
                        if (!int.TryParse(str_searchable, out int_searchable))
                            int_searchable = 0;
                        if (!int.TryParse(str_viewable, out int_viewable))
                            int_viewable = 0;
                        if (!int.TryParse(str_precision, out int_precision))
                            int_precision = 0;

                        // The last add call's code becomes the method's result; with no Parameter
                        // nodes it is the delete's code. Failures of earlier items are not
                        // returned.
                        int_retVal = this.add_externalparameter(str_paramid, str_displayname, int_datatype, int_viewable, int_searchable , int_precision , int_query, str_querycombo);
                    }
                }
                obj_nodelist = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.addexternalparameters", str_sqlstring);
            }
            return int_retVal;
        }
        /// <summary>
        /// Method to add view params to view
        /// </summary>
        /// <param name="obj_xmldoc"></param>
        /// <returns></returns>
        private Int32 addparameters(System.Xml.XmlDocument obj_xmldoc)
        {
            string str_sqlstring = "";
            Int32 int_retVal = -1;
            try
            {
                // Clears every parameter row for the view, defaults included. importview adds the
                // defaults back afterwards with add_defaultparameters.
                str_sqlstring = "delete from  " + obj_db.configdb + "portal_sys_view_parameter " + obj_db.rowlock + " where view_id = '" + this.id + "'";
                int_retVal = obj_db.Execute(str_sqlstring);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                System.Xml.XmlNodeList obj_nodelist = obj_xmldoc.SelectNodes("//Object/Parameters/Parameter");
                if (obj_nodelist.Count > 0)
                {
                    foreach (System.Xml.XmlNode obj_cnode in obj_nodelist)
                    {
                        string str_paramid = "";
                        string str_colwidth = "";
                        string str_displayvalue = "";
                        string str_orderid = "";
                        string str_parameterdatatype = "";
                        string str_showparam = "";
                        string str_iscombo = "";
                        string str_renderfn = "";
                        string str_readonly;
                        string str_onchangefn="";
                        int int_showparam = 0;
                        int int_orderid =0;
                        int int_width=0;
                        int int_iscombo=0;
                        int int_datatype=2;
                        int int_readonly = 0; 
                        xmlutil.getattribute(null, obj_cnode, "id", out str_paramid);
                        xmlutil.getattribute(null, obj_cnode, "colwidth", out str_colwidth);
                        xmlutil.getattribute(null, obj_cnode, "displayvalue", out str_displayvalue);
                        xmlutil.getattribute(null, obj_cnode, "orderid", out str_orderid);
                        xmlutil.getattribute(null, obj_cnode, "parameterdatatype", out str_parameterdatatype);
                        xmlutil.getattribute(null, obj_cnode, "visibility", out str_showparam);
                        xmlutil.getattribute(null, obj_cnode, "iscombo", out str_iscombo);
                        xmlutil.getattribute(null, obj_cnode, "renderfunction", out str_renderfn);
                        xmlutil.getattribute(null, obj_cnode, "readonly", out str_readonly);
                        xmlutil.getattribute(null, obj_cnode, "onchangefunction", out str_onchangefn);
                        if (!int.TryParse(str_parameterdatatype, out int_datatype)) {
                            int_datatype = 2;
                        }
                        // Order, width, combo, visibility and read-only values fall back to 0 when
                        // missing or not numeric.
                        if (!int.TryParse(str_orderid, out int_orderid))
                            int_orderid = 0;
                        if (!int.TryParse(str_colwidth, out int_width))
                            int_width = 0;
                        if (!int.TryParse(str_iscombo, out int_iscombo))
                            int_iscombo = 0;
                        if (!int.TryParse(str_showparam, out int_showparam))
                            int_showparam = 0;
                        if (!int.TryParse(str_readonly, out int_readonly))
                            int_readonly = 0;
                        // The visibility attribute supplies showparam. Because the table was just
                        // emptied, add_viewparameter's duplicate check only catches an id repeated
                        // within the XML, and returns -1 for that repeat, which becomes this
                        // method's result if it is the last node.
                        int_retVal = this.add_viewparameter(str_paramid, int_orderid, int_width, int_iscombo, int_showparam,str_renderfn, int_readonly, str_onchangefn);
                    }
                }
                obj_nodelist = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.addparameters", str_sqlstring);
            }
            return int_retVal;
        }
        /// <summary>
        /// Method to add view sorting params to view
        /// </summary>
        /// <param name="obj_xmldoc"></param>
        /// <returns></returns>
        private Int32 addsorting(System.Xml.XmlDocument obj_xmldoc)
        {
            string str_sqlstring = "";
            Int32 int_retVal = -1;
            try
            {
                // Clears existing order-by rows first, because add_vieworderby does not check for
                // duplicates.
                str_sqlstring = "delete from  " + obj_db.configdb + "portal_sys_view_orderby " + obj_db.rowlock + " where view_id = '" + this.id + "'";
                int_retVal = obj_db.Execute(str_sqlstring);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                System.Xml.XmlNodeList obj_nodelist = obj_xmldoc.SelectNodes("//Object/Sorting/Sort");
                if (obj_nodelist.Count > 0)
                {
                    foreach (System.Xml.XmlNode obj_cnode in obj_nodelist)
                    {
                        string str_paramid = "";
                        string str_orderby = "";
                        string str_orderid = "";
                        xmlutil.getattribute(null, obj_cnode, "parameterid", out str_paramid);
                        xmlutil.getattribute(null, obj_cnode, "orderby", out str_orderby);
                        xmlutil.getattribute(null, obj_cnode, "orderid", out str_orderid);
                        // A non-numeric orderid throws. The catch logs it and returns the last
                        // code the method held, which is 0 after the delete or the previous
                        // insert's code, so importview carries on.
                        int_retVal = this.add_vieworderby(str_paramid, str_orderby, Convert.ToInt32(str_orderid));
                    }
                }
                obj_nodelist = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.addsorting", str_sqlstring);
            }
            return int_retVal;
        }
        /// <summary>
        /// Method to add view grouping params to view
        /// </summary>
        /// <param name="obj_xmldoc"></param>
        /// <returns></returns>
        private Int32 addgrouping(System.Xml.XmlDocument obj_xmldoc)
        {
            string str_sqlstring = "";
            Int32 int_retVal = -1;
            try
            {
                // Clears existing group-by rows first, because add_viewgroupby inserts without
                // checking.
                str_sqlstring = "delete from  " + obj_db.configdb + "portal_sys_view_groupby " + obj_db.rowlock + " where view_id = '" + this.id + "'";
                int_retVal = obj_db.Execute(str_sqlstring);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                System.Xml.XmlNodeList obj_nodelist = obj_xmldoc.SelectNodes("//Object/Grouping/Group");
                if (obj_nodelist.Count > 0)
                {
                    foreach (System.Xml.XmlNode obj_cnode in obj_nodelist)
                    {
                        string str_paramid = "";
                        string str_direction = "";
                        xmlutil.getattribute(null, obj_cnode, "parameterid", out str_paramid);
                        xmlutil.getattribute(null, obj_cnode, "groupby", out str_direction);
                        // The groupby attribute is passed through unchanged as the direction text.
                        int_retVal = this.add_viewgroupby(str_paramid, str_direction);
                    }
                }
                obj_nodelist = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.addgrouping", str_sqlstring);
            }
            return int_retVal;
        }
        
        /// <summary>
        /// Method to add view condition params to view
        /// </summary>
        /// <param name="obj_xmldoc"></param>
        /// <returns></returns>
        private Int32 addcondition(System.Xml.XmlDocument obj_xmldoc)
        {
            string str_sqlstring = "";
            Int32 int_retVal = -1;
            try
            {
                // Removes all condition rows, defaults included. importview restores the defaults
                // afterwards through importconditions.
                str_sqlstring = "delete from  " + obj_db.configdb + "portal_sys_view_condition " + obj_db.rowlock + " where view_id = '" + this.id + "'";
                int_retVal = obj_db.Execute(str_sqlstring);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                System.Xml.XmlNodeList obj_nodelist = obj_xmldoc.SelectNodes("//Object/Conditions/Condition");
                if (obj_nodelist.Count > 0)
                {
                    foreach (System.Xml.XmlNode obj_cnode in obj_nodelist)
                    {
                        string str_paramid = "";
                        string str_condtype = "";
                        string str_condtext = "";
                        string str_condextend = "";
                        string str_order = "";
                        string str_andor = "";
                        string str_isdefault = "";
                        string str_condsql = "";                        
                        string str_condtype1 = "";
                        string str_searchable = "";
                        int int_searchable = 1;
                        xmlutil.getattribute(null, obj_cnode, "parameterid", out str_paramid);
                        xmlutil.getattribute(null, obj_cnode, "conditiontype", out str_condtype);
                        xmlutil.getattribute(null, obj_cnode, "conditiontext", out str_condtext);
                        xmlutil.getattribute(null, obj_cnode, "conditionextend", out str_condextend);                        
                        xmlutil.getattribute(null, obj_cnode, "condition_order", out str_order);
                        xmlutil.getattribute(null, obj_cnode, "condexttype", out str_andor);
                        xmlutil.getattribute(null, obj_cnode, "isdefault", out str_isdefault);                        
                        xmlutil.getattribute(null, obj_cnode, "conditionsql", out str_condsql);
                        xmlutil.getattribute(null, obj_cnode, "condtype", out str_condtype1);
                        xmlutil.getattribute(null, obj_cnode, "searchable", out str_searchable);
                        // searchable becomes 0 when the text is not numeric, overriding the
                        // initial 1, because TryParse always writes its out argument.
                        if (!int.TryParse(str_searchable, out int_searchable))
                            int_searchable = 0;
                        else
                            int_searchable = Convert.ToInt32(str_searchable);
                        // condition_order, isdefault and condtype go through Convert.ToInt32 and
                        // must be numeric. On failure the exception is logged and the method
                        // returns the last code it held.
                        int_retVal = this.add_viewcondition(str_paramid, str_condtype, str_condtext, str_condextend, Convert.ToInt32(str_order), str_andor, Convert.ToInt32(str_isdefault), str_condsql, Convert.ToInt32(str_condtype1) , int_searchable);
                    }
                }
                obj_nodelist = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.addcondition", str_sqlstring);
            }
            return int_retVal;
        }
        /// <summary>
        /// Addobjectbutton
        /// </summary>
        /// <param name="obj_xmldoc"></param>
        /// <returns></returns>
        private Int32 addobjectbutton(System.Xml.XmlDocument obj_xmldoc)
        {
            string str_sqlstring = "";
            Int32 int_retVal = -1;
            string str_xml = "";
            try
            {                
                // Each ParentButton element under Buttons/Parentbuttons is passed whole, as outer
                // XML, to objectbutton.import. The result is the last import's code, or 0 when the
                // document has no such elements.
                System.Xml.XmlNodeList obj_nodelist = obj_xmldoc.SelectNodes("//Object/Buttons/Parentbuttons/ParentButton");
                if (obj_nodelist != null)
                {
                    if (obj_nodelist.Count > 0)
                    {
                        objectbutton objbtn = new objectbutton();
                        {
                            objbtn.db = obj_db;
                            objbtn.loggedinuser = obj_user;
                            foreach (System.Xml.XmlNode obj_cnode in obj_nodelist)
                            {
                                str_xml = "";
                                str_xml = obj_cnode.OuterXml;
                                int_retVal = objbtn.import(str_xml);
                            }
                        }
                        objbtn.Dispose();
                        objbtn = null;
                    }
                    else
                    {
                        int_retVal = 0;
                    }
                }
                else
                {
                    int_retVal = 0;
                }
                obj_nodelist = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.addobjectbutton", str_sqlstring);
            }
            return int_retVal;
        }

        /// <summary>
        /// Finds the connection named by the connectionstring child of the model root in
        /// rs_tempxml, loads it by that name, and returns its id and its export XML. A model
        /// without that element, or an rs_tempxml that is not XML, ends in the catch with -1 and
        /// empty outputs.
        /// </summary>
        public Int32 exportrefconnection(out string str_connectionid, out string str_xml)
        {
            str_xml = "";
            str_connectionid = "";
            System.Xml.XmlDocument obj_mxmldoc = new System.Xml.XmlDocument();
            string str_model = "";
            string str_conid = "";
            Int32 int_retVal = -1;
            try
            {
                str_model = this.viewtempxml;
                obj_mxmldoc.LoadXml(str_model);
                str_conid = obj_mxmldoc.SelectNodes("/model/connectionstring")[0].InnerText.ToString();
                connection objcon = new connection();
                objcon.db = obj_db;
                objcon.loggedinuser = obj_user;
                // loadbyname looks the connection up by the text found in the model. A non-zero
                // code returns before any export.
                int_retVal = objcon.loadbyname(str_conid);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                str_connectionid = objcon.id;
                int_retVal = objcon.export(out str_xml);
                if (int_retVal != 0)
                {
                    objcon.Dispose();
                    objcon = null;
                    return int_retVal;
                }
                if (objcon != null)
                {
                    objcon.Dispose();
                }
                objcon = null;
                obj_mxmldoc = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.exportrefconnection", "");
            }
            return int_retVal;
        }
        /// <summary>
        /// Method to export the view to xml
        /// </summary>
        /// <param name="str_xml"></param>
        /// <returns></returns>
        public int export(out string str_xml)
        {
            str_xml = "";
            int int_retVal = -1;
            DataSet obj_ds = null;
            string str_viewxml = "";
            string str_securityxml = "";
            string str_paramxml = "";
            string str_sortxml = "";
            string str_groupingxml = "";
            string str_conditionxml = "";
            string str_buttonxml = "";            
            try
            {                
                // The version link row in appl_link_data supplies the versionid and type
                // attributes of the Object root; import reads id and versionid back from it.
                int_retVal = getversion(out obj_ds);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
                if (obj_ds != null)
                {

                    // Without a link row str_xml stays empty, but the method still raises the
                    // export event and returns that event's code, so a result of 0 does not
                    // guarantee any XML.
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        // Root attributes: id is this view's id, type is column 1 (object_type) of
                        // the link row, and versionid is column 0. All text goes through
                        // glbfunctions.encodexml.
                        str_xml = "<Object id=\"" + glbfunctions.encodexml(id) + "\" type=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[0][1].ToString()) + "\" versionid=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[0][0].ToString()) + "\">";
                        // Section order: View, Security, ExternalParameters for object type 25
                        // only, Parameters, Sorting, Grouping, Conditions, Buttons.
                        getviewxml(out str_viewxml);
                        str_xml = str_xml + str_viewxml;
                        getsecurityxml(out str_securityxml);
                        str_xml = str_xml + str_securityxml;
                        if (objecttype == "25")
                        {
                            str_paramxml = "";
                            getexternalparameterxml(out str_paramxml);
                            str_xml = str_xml + str_paramxml;
                        }
                        str_paramxml = "";
                        getviewparameterxml(out str_paramxml);
                        str_xml = str_xml + str_paramxml;
                        getsortingxml(out str_sortxml);
                        str_xml = str_xml + str_sortxml;
                        getgroupingxml(out str_groupingxml);
                        str_xml = str_xml + str_groupingxml;
                        getconditionxml(out str_conditionxml);
                        str_xml = str_xml + str_conditionxml;
                        getbuttonxml(out str_buttonxml);
                        str_xml = str_xml + str_buttonxml;
                        str_xml = str_xml + "</Object>";
                    }
                    obj_ds.Dispose();
                }                
                obj_ds = null;
                int_retVal = raisevent("21E0112");
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.export", "");
            }
            finally
            {
                // Releases the link DataSet when an exception skipped the normal Dispose. On the
                // normal path it is already null.
                if (obj_ds != null)
                {
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            return int_retVal;
        }
        /// <summary>
        /// Method to get buttons xml
        /// </summary>
        /// <param name="str_xml"></param>
        /// <returns></returns>
        private Int32 getbuttonxml(out string str_xml)
        {
            str_xml = "";
            int int_retVal = -1;          
            string str_pbuttonxml = "";
            objectbuttonlist objpbuttoncollect = null;
            try
            {
                // A Buttons element is always written. The Parentbuttons wrapper appears only when
                // the view has at least one button, and addobjectbutton reads ParentButton
                // elements inside it.
                str_xml = "<Buttons>";
                objpbuttoncollect = new objectbuttonlist();
                objpbuttoncollect.db = obj_db;
                objpbuttoncollect.loggedinuser = obj_user;
                objpbuttoncollect.objectid = id;
                objpbuttoncollect.objecttype = "2101";
                // Buttons are fetched for this view id with object type 2101, and getitems' code
                // becomes the method's result.
                int_retVal = objpbuttoncollect.getitems("");
                if (objpbuttoncollect != null)
                {
                    if (objpbuttoncollect.items.Count > 0)
                    {
                        str_xml = str_xml + "<Parentbuttons>";
                        foreach (objectbutton objpbutton in objpbuttoncollect)
                        {                            
                            objpbutton.export(out str_pbuttonxml);
                            // A button whose export produces no text is left out.
                            if (str_pbuttonxml != "" && str_pbuttonxml != null)
                            {
                                str_xml = str_xml + str_pbuttonxml;
                            }
                        }
                        str_xml = str_xml + "</Parentbuttons>";
                    }
                    objpbuttoncollect.Dispose();
                }
                objpbuttoncollect = null;
                str_xml = str_xml + "</Buttons>";
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.getbuttonxml", "");
            }
            return int_retVal;
        }
        /// <summary>
        /// Method to get version id from metadata table
        /// </summary>
        /// <param name="obj_ds"></param>
        /// <returns></returns>
        private Int32 getversion(out DataSet obj_ds)
        {
            Int32 int_retVal=-1;
            obj_ds = null;
            string str_sqlstring = "";
            try
            {
                // Looks up link rows by link_data alone, with no object type filter; export uses
                // only the first row.
                str_sqlstring = "select version_id,object_type from " + obj_db.configdb + "appl_link_data " + obj_db.nolock + " where  link_data = '" + id + "'";
                int_retVal = obj_db.GetDataSet(str_sqlstring, out obj_ds);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.getversion", str_sqlstring);
            }
            return int_retVal;
        }
        /// <summary>
        /// Method to get view xml
        /// </summary>
        /// <returns></returns>
        private int getviewxml(out string str_viewxml )
        {
            str_viewxml = "";
            int int_retVal = 0;
             
            
            // Writes one View element with every property as an attribute, each passed through
            // encodexml. openin is taken from opendatain and editablegrid from iseditable. There
            // is no try/catch, and saveurl.ToString() runs on the getter's result, so a row must
            // be loaded.
            str_viewxml = "<View name=\"" + glbfunctions.encodexml(name) + "\" displayname=\"" + glbfunctions.encodexml(displayname) + "\" id=\"" + glbfunctions.encodexml(id) + "\" object_type = \"" + glbfunctions.encodexml(objecttype) + "\" itemid=\"" + glbfunctions.encodexml(objectid) + "\"  includeid=\"" + glbfunctions.encodexml(includeid.ToString()) + "\" viewtype=\"" + glbfunctions.encodexml(view_type) + "\" viewsql=\"" + glbfunctions.encodexml(viewsql) + "\" usercondition=\"" + glbfunctions.encodexml(usercondition) + "\" countsql=\"" + glbfunctions.encodexml(countsql) + "\" ifredirect=\"" + glbfunctions.encodexml(ifredirect.ToString()) + "\" viewurl=\"" + glbfunctions.encodexml(viewurl) + "\" ordersql=\"" + glbfunctions.encodexml(ordersql) + "\" ifbulk=\"" + glbfunctions.encodexml(ifbulk.ToString()) + "\" iscustom=\"" + glbfunctions.encodexml(iscustom.ToString()) + "\" customurl=\"" + glbfunctions.encodexml(customurl) + "\" rstempxml=\"" + glbfunctions.encodexml(viewtempxml) + "\" rsxml=\"" + glbfunctions.encodexml(viewxml) + "\" displaytype=\"" + glbfunctions.encodexml(displaytype.ToString()) + "\" categoryid=\"" + glbfunctions.encodexml(categoryid) + "\" relationshipid=\"" + glbfunctions.encodexml(relationshipid) + "\" viewmode=\"" + glbfunctions.encodexml(viewmode) + "\" viewdescription=\"" + glbfunctions.encodexml(description) + "\" viewversion=\"" + glbfunctions.encodexml(viewversion.ToString()) + "\" createdby=\"" + glbfunctions.encodexml(createdby) + "\" createddate=\"" + glbfunctions.encodexml(created_date) + "\" viewwidth=\"" + glbfunctions.encodexml(viewwidth.ToString()) + "\" openin=\"" + glbfunctions.encodexml(opendatain.ToString()) + "\" editablegrid=\"" + glbfunctions.encodexml(iseditable.ToString()) + "\" ispreview=\"" + glbfunctions.encodexml(ispreview.ToString()) + "\" customjspath=\"" + glbfunctions.encodexml(customjspath) + "\" columnholder=\"" + glbfunctions.encodexml(columnholder) + "\" outercolumnholder=\"" + glbfunctions.encodexml(outercolumnholder) + "\" key_field=\"" + glbfunctions.encodexml(keyfield) + "\" enablerownumber=\"" + glbfunctions.encodexml(enablerownumber.ToString()) + "\" enableduplicate=\"" + glbfunctions.encodexml(enableduplicate.ToString()) + "\" sqltype=\"" + glbfunctions.encodexml(sqltype.ToString()) + "\" useroweditor=\"" + glbfunctions.encodexml(useroweditor.ToString()) + "\" saveurl=\"" + glbfunctions.encodexml(saveurl.ToString()) + "\" accesstype=\"" + glbfunctions.encodexml(accesstype.ToString()) + "\" disableexporttoexcel=\"" + glbfunctions.encodexml(disableexporttoexcel.ToString()) + "\" disableforward=\"" + glbfunctions.encodexml(disableforward.ToString()) + "\" ></View>";
            return int_retVal;
        }
        /// <summary>
        /// Method to get security xml
        /// </summary>
        /// <param name="str_securityxml"></param>
        /// <returns></returns>
        private Int32 getsecurityxml(out string str_securityxml)
        {
            str_securityxml = "";
            int int_retVal = -1;
            try
            {
                string str_xml = "";
                // Wraps the access XML from getaccessxml in a Security element. addsecurity passes
                // its inner XML to addrights on import.
                str_securityxml = "<Security>";
                getaccessxml(out str_xml);
                str_securityxml = str_securityxml + str_xml;
                str_securityxml = str_securityxml + "</Security>";
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.getsecurityxml", "");
            }
            return int_retVal;
        }
        /// <summary>
        /// Method to get view parameters xml
        /// </summary>
        /// <param name="str_paramxml"></param>
        /// <returns></returns>
        private Int32 getexternalparameterxml(out string str_paramxml)
        {
            str_paramxml = "";
            int int_retVal = -1;
            DataSet obj_ds=null;
            try
            {
                int_retVal = getexternalviewparameters(out obj_ds);
                str_paramxml = "<ExternalParameters>";
                if (obj_ds != null)
                {
                    for (int int_count = 0; int_count < obj_ds.Tables[0].Rows.Count; int_count++)
                    {
                        // Attribute names match what addexternalparameters reads back: id,
                        // parameter_datatype, display_name, ifquery, query_name, searchable,
                        // viewable and precision, plus isdisplay.
                        str_paramxml = str_paramxml + "<Parameter id=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][0].ToString()) + "\" parameter_datatype=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][1].ToString()) + "\" display_name=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][2].ToString()) + "\" isdisplay=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][3].ToString()) + "\" ifquery =\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][4].ToString()) + "\" query_name=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][5].ToString()) + "\" searchable=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][6].ToString()) + "\" viewable=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][7].ToString()) + "\" precision=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][8].ToString()) + "\"></Parameter>";
                    }
                    obj_ds.Dispose();
                }
                str_paramxml = str_paramxml + "</ExternalParameters>";
                obj_ds = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.getexternalparameterxml", "");
            }
            return int_retVal;
        }
        /// <summary>
        /// Method to get view parameters xml
        /// </summary>
        /// <param name="str_paramxml"></param>
        /// <returns></returns>
        private Int32 getviewparameterxml(out string str_paramxml)
        {
            str_paramxml = "";
            int int_retVal = -1;
            DataSet obj_ds = null;
            try
            {
                int_retVal = getviewparameters(out obj_ds);
                str_paramxml = "<Parameters>";
                if (obj_ds != null)
                {                    
                    for (int int_count = 0; int_count < obj_ds.Tables[0].Rows.Count; int_count++)
                    {
                        // Only rows with isdefault 0 are exported, because add_defaultparameters
                        // rebuilds the default rows on import. Convert.ToInt32 here means a
                        // non-numeric isdefault throws and ends in the catch.
                        if (Convert.ToInt32(obj_ds.Tables[0].Rows[int_count][2].ToString()) == 0)
                        {
                            // Column positions follow getviewparameters' select: 0 parameter_id, 1
                            // orderid, 2 isdefault, 3 col_width, 4 iscombo, 5 showparam (written
                            // as visibility), 6 renderfunc, 7 param_readonly, 8 param_onchange.
                            str_paramxml = str_paramxml + "<Parameter id=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][0].ToString()) + "\" colwidth=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][3].ToString()) + "\" visibility=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][5].ToString()) + "\" iscombo=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][4].ToString()) + "\" renderfunction =\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][6].ToString()) + "\" orderid=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][1].ToString()) + "\" readonly=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][7].ToString()) + "\" onchangefunction=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][8].ToString()) + "\" isdefault=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][2].ToString()) + "\"></Parameter>";
                        }
                    }
                    obj_ds.Dispose();
                }
                str_paramxml = str_paramxml + "</Parameters>";
                obj_ds = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.getviewparameterxml", "");
            }
            return int_retVal;
        }
        /// <summary>
        /// Method to get sorting xml
        /// </summary>
        /// <param name="str_sortingxml"></param>
        /// <returns></returns>
        private Int32 getsortingxml(out string str_sortingxml)
        {
            str_sortingxml = ""; 
            int int_retVal=-1;
            DataSet obj_ds = null;
            try
            {               
                int_retVal = getorderby(out obj_ds);
                str_sortingxml = "<Sorting>";
                if (obj_ds != null)
                {                    
                    for (int int_count = 0; int_count < obj_ds.Tables[0].Rows.Count; int_count++)
                    {
                        // The attribute names parameterid, orderby and orderid are the ones
                        // addsorting reads.
                        str_sortingxml = str_sortingxml + "<Sort parameterid=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][0].ToString()) + "\" orderby=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][1].ToString()) + "\" orderid=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][2].ToString()) + "\" ></Sort>";
                    }
                    obj_ds.Dispose();                    
                }
                str_sortingxml = str_sortingxml + "</Sorting>";
                obj_ds = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.getsortingxml", "");
            }
            return int_retVal;
        }
        /// <summary>
        /// Method to get grouping xml
        /// </summary>
        /// <param name="str_groupingxml"></param>
        /// <returns></returns>
        private Int32 getgroupingxml(out string str_groupingxml)
        {
            str_groupingxml = "";
            int int_retVal = -1;
            DataSet obj_ds = null;
            try
            {
                int_retVal = getgroupby(out obj_ds);
                str_groupingxml = "<Grouping>";
                if (obj_ds != null)
                {
                    for (int int_count = 0; int_count < obj_ds.Tables[0].Rows.Count; int_count++)
                    {
                        // groupby carries the group_by column, which addgrouping reads back as the
                        // direction.
                        str_groupingxml = str_groupingxml + "<Group parameterid=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][0].ToString()) + "\" groupby=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][1].ToString()) + "\" ></Group>";
                    }
                    obj_ds.Dispose();
                }
                str_groupingxml = str_groupingxml + "</Grouping>";
                obj_ds = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.getgroupingxml", "");
            }
            return int_retVal;
        }
        
        /// <summary>
        /// Method to get condition xml
        /// </summary>
        /// <param name="str_conditionxml"></param>
        /// <returns></returns>
        private Int32 getconditionxml(out string str_conditionxml)
        {
            str_conditionxml = "";
            int int_retVal = -1;
            DataSet obj_ds = null;
            try
            {
                int_retVal = getallconditions(out obj_ds);
                str_conditionxml = "<Conditions>";
                if (obj_ds != null)
                {                    
                    for (int int_count = 0; int_count < obj_ds.Tables[0].Rows.Count; int_count++)
                    {
                        int int_isdefault;
                        // isdefault is parsed leniently here: text that is not a number counts as
                        // 0, so that row is exported.
                        if (!int.TryParse(obj_ds.Tables[0].Rows[int_count][5].ToString(), out int_isdefault))
                            int_isdefault = 0;
                        // Default rows are skipped, because importview regenerates them through
                        // importconditions after addcondition.
                        if (int_isdefault == 0)
                        {
                            // Column 3, condition_extend, is written as conditionextend and column
                            // 4, cond_exttype, as condexttype. addcondition and add_viewcondition
                            // send them back to the same columns.
                            str_conditionxml = str_conditionxml + "<Condition parameterid=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][0].ToString()) + "\" conditiontype=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][1].ToString()) + "\" conditiontext=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][2].ToString()) + "\" conditionextend=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][3].ToString()) + "\" condexttype=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][4].ToString()) + "\" isdefault=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][5].ToString()) + "\" conditionsql =\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][6].ToString()) + "\" condtype =\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][7].ToString()) + "\" fromdate =\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][8].ToString()) + "\" todate =\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][9].ToString()) + "\" searchable =\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][10].ToString()) + "\" condition_order=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[int_count][11].ToString()) + "\" ></Condition>";
                        }
                    }
                    obj_ds.Dispose();

                }
                str_conditionxml = str_conditionxml + "</Conditions>";
                obj_ds = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.getconditionxml", "");
            }
            return int_retVal;
        }
        /// <summary>
        /// Method to retrieve all view from meta data
        /// </summary>
        /// <param name="obj_viewds"></param>
        /// <returns></returns>
        public Int32 getallobjects(out DataSet obj_viewds)
        {
            Int32 int_retVal = -1;
            string str_sqlstring = "";
            obj_viewds = null;
            try
            {
                // Lists every view without a filter, using fixed aliases such as primaryid,
                // objectid and objectname. objecttype is always 2101 and moduleid always 21, and
                // mode and module_linked are the constant 0.
                str_sqlstring = " select portal_sys_views.view_id \"primaryid\",portal_sys_views.view_id \"objectid\",portal_sys_views.view_name \"objectname\",portal_sys_views.display_name \"displayname\",portal_sys_views.created_by \"createdby\",portal_sys_views.created_date \"createddate\",0 \"mode\",0 \"module_linked\",cast('2101' as varchar(20)) \"objecttype\",cast('21' as varchar(20)) \"moduleid\" from " + obj_db.configdb + "portal_sys_views portal_sys_views " + obj_db.nolock;
                int_retVal = obj_db.GetDataSet(str_sqlstring, out obj_viewds);
                if (int_retVal != 0)
                {
                    return int_retVal;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.getallobjects", str_sqlstring);
            }
            return int_retVal;
        }
        /// <summary>
        /// Method to fetch the view for specific object id
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="obj_viewds"></param>
        /// <returns></returns>
        public Int32 getobject(string str_objectid, out DataSet obj_viewds)
        {
            obj_viewds = null;
            Int32 int_retVal = -1;
            string str_sqlstring = "";
            try
            {
                // A null or empty id skips the query, leaving the dataset null and the result -1.
                if (str_objectid != null && str_objectid != "")
                {
                    str_sqlstring = "select view_id \"primaryid\",view_id \"objectid\",view_name \"objectname\",display_name \"displayname\",portal_sys_views.created_by \"createdby\",created_date \"createddate\",0 \"mode\",cast(0 as int) \"module_linked\",cast('2101' as varchar(20)) \"objecttype\",cast('21' as varchar(20)) \"moduleid\"   from " + obj_db.configdb + "portal_sys_views portal_sys_views " + obj_db.nolock + " where portal_sys_views.view_id ='" + str_objectid.Replace("'", "''") + "'";
                    int_retVal = obj_db.GetDataSet(str_sqlstring, out obj_viewds);
                    if (int_retVal != 0)
                    {
                        return int_retVal;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.view.getobject", str_sqlstring);
            }
            return int_retVal;
        }
        #region checkuser
        /// <summary>
        /// Maps an incoming user id through the logged-in user's getdefaultcreator. Any exception,
        /// including one from a null loggedinuser, is logged and yields the empty string, which
        /// addrights treats as a reason to skip the item.
        /// </summary>
        private string checkUserId(string str_userid)
        {
            string str_id = "";
            try
            {
                str_id = obj_user.getdefaultcreator(str_userid);
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return str_id;
        }
        #endregion checkuser
        #endregion import & export

        #region Destructor
        /// <summary>
        /// Only the disposing path does any work. It drops the db and user references without
        /// disposing them, since they come in through the setters and are shared with helper
        /// objects, and it disposes the loaded DataSet. IsDisposed is set only on that path, so the
        /// finalizer's call with false neither releases nor marks anything.
        /// </summary>
        protected virtual void Dispose(Boolean disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus == true)
                {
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
        /// <summary>
        /// Releases the DataSet and suppresses the finalizer, which has nothing left to do.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Calls Dispose(false), which does nothing in this class.
        /// </summary>
        ~view()
        {
            Dispose(false);
        }
        #endregion
    }
}
