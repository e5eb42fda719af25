/*
 * Represents one screen menu row together with its parameter-mapping and script child rows, with
 * insert, update and delete operations and a builder for menu XML. State lives in a one-row
 * DataSet filled by load or datarow; add returns a separate, freshly loaded instance. ifexists and
 * the field getters read only that cached row, and the methods that change an existing menu key
 * their SQL on the cached id, so load must succeed first. db and loggedinuser must be assigned
 * beforehand. Failed checks return screenconstants codes, a non-zero database status stops a
 * sequence and is returned, and exceptions are logged then rethrown.
 */
using System;
using System.Data;
using System.Text;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Application.Screen
{
    public class screenmenu : IDisposable
    {
        private karomidb obj_db;
        /// <summary>
        /// One-row cache of the menu; its column positions follow selectedcolumns and back every
        /// getter below.
        /// </summary>
        private DataSet obj_dataset;
        private user obj_user;

        private bool IsDisposed = false;

        public screenmenu()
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
        /// Clone copies only the parent's schema, then ImportRow adds just this row, so the menu
        /// holds its own single-row table apart from the other rows of the parent dataset.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// The getters read columns by position: id 0, name 1, object type 2, object id 3, creator
        /// last name 4, iscustom 5, isopencommand 6, action id 7. Reordering this list requires
        /// changing those indices.
        /// </summary>
        public String selectedcolumns
        {
            get
            {
                return " appl_screenmenu_master.menu_id,appl_screenmenu_master.menu_name,appl_screenmenu_master.object_type,appl_screenmenu_master.object_id,portal_user.user_lastname,appl_screenmenu_master.iscustom,appl_screenmenu_master.isopencommand,appl_screenmenu_master.action_id";
            }
        }
        #region db_fucntions

        /// <summary>
        /// Replaces the cache with the query result. The menu id filter sits in the join condition,
        /// and the inner join means a menu whose created_by has no portal_user row is not found,
        /// leaving ifexists false. The return value is GetDataSet's status, not whether a row
        /// matched.
        /// </summary>
        public Int32 load(String str_id)
        {
            String str_query = "";
            int retvar = -1;
            try
            {
                str_query = " select " + selectedcolumns + " from " + obj_db.configdb + "appl_screenmenu_master appl_screenmenu_master " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid = appl_screenmenu_master.created_by  and appl_screenmenu_master.menu_id = '" + (str_id ?? "").Replace("'", "''") + "'";
            
                retvar = obj_db.GetDataSet(str_query, out obj_dataset);
            }
            catch (Exception excep)
            {
                obj_db.logerror(excep, "Fendetec.Application.Screen.screenmenu.load", str_query);
                throw;
            }

            return retvar;

        }

        #endregion

        #region public_functions

        /// <summary>
        /// True only when a dataset is cached and its first table has at least one row; the getters
        /// return null or 0 otherwise.
        /// </summary>
        public Boolean ifexists
        {
            get
            {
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
        /// <summary>
        /// Read from the cache; edit, delete and the script and parameter methods insert this value
        /// into their SQL, so they act on whatever row was last loaded.
        /// </summary>
        public String id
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

        public String name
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

        public String objecttype
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                }

                return null;
            }
        }

        public String objectid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                }

                return null;
            }
        }

        public String userlastname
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

        /// <summary>
        /// Returns 0 when no row is cached, the same value as a stored 0, so a caller cannot tell
        /// the two apart through this getter alone.
        /// </summary>
        public Int32 iscustom
        {
            get
            {
                if (ifexists)
                {
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][5].ToString());
                }

                return 0;
            }
        }

        public Int32 isopencommand
        {
            get
            {
                if (ifexists)
                {
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][6].ToString());
                }

                return 0;
            }
        }

        public String actionid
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
        /// Generates the menu id from the logged-in user's user_kid, then delegates to the full
        /// overload. str_menuid is set before validation runs, so it holds the generated id even
        /// when the overload returns an error code.
        /// </summary>
        public int add(String str_screenid,String str_name,String str_objecttype,String str_objectid,int int_iscustom,int int_isopencmd,String str_actionid,out String str_menuid,out screenmenu obj_screenmenu)
        {
            int retvar = -1;
            str_menuid = "";

            try
            {
                str_menuid = glbfunctions.getuniquenumber(obj_user.user_kid);
                retvar = add(str_menuid, str_screenid, str_name, str_objecttype, str_objectid, int_iscustom, int_isopencmd, str_actionid,out obj_screenmenu);
            }
            catch (Exception excep)
            {
                obj_db.logerror(excep, "Fendetec.Application.Screen.screenmenu.add", "");
                throw;
            }
            return retvar;
        }
        /// <summary>
        /// Runs the field checks, then a duplicate-name check, then the insert, then loads the new
        /// row into a fresh instance returned through obj_screenmenu, which the caller owns and
        /// should dispose. Each step can return early: 303, 304 or 305 for an invalid name, object
        /// type or object id, 302 when the name is taken, or a non-zero database status.
        /// obj_screenmenu stays null on every early return before the insert succeeds.
        /// </summary>
        public int add(String str_menuid,String str_screenid, String str_name, String str_objecttype, String str_objectid,int int_iscustom,int int_isopencmd,String str_actionid,out screenmenu obj_screenmenu)
        {
            int retvar = -1;
            String str_query = "";
            obj_screenmenu = null;

            try
            {
                if (glbfunctions.ValidateParameter(str_name, true, true, true, 100) == false)
                {
                    return screenconstants.SCREEN_MENU_NAMEINVALID;
                }
                if (glbfunctions.ValidateParameter(str_objecttype, true, true, true, 30) == false)
                {
                    return screenconstants.SCREEN_MENU_OBJECTTYPEINVALID;
                }
                if (glbfunctions.ValidateParameter(str_objectid, true, true, true, 30) == false)
                {
                    return screenconstants.SCREEN_MENU_OBJECTIDINVALID;
                }

                // Names must be unique across all menus, not per screen: the count has no
                // screen_id filter.
                str_query = "select count(menu_name) from " + obj_db.configdb + "appl_screenmenu_master "+ obj_db.nolock +" where menu_name = N'" + str_name.Replace("'", "''") + "'";
                String str_result;
                retvar = obj_db.GetSingleValue(str_query, 0, out str_result);
                if (Convert.ToInt32(str_result) > 0)
                {
                    return screenconstants.SCREEN_MENU_ALREADYEXISTS;
                }

                // screen_id and action_id are not validated, and null values are stored as empty
                // strings. created_by comes from the logged-in user, and load's join relies on it
                // to find the new row.
                str_query = "insert into " + obj_db.configdb + "appl_screenmenu_master "+ obj_db.rowlock +" (screen_id,menu_id,menu_name,object_type,object_id,created_by,iscustom,isopencommand,action_id) values ('" + (str_screenid ?? "").Replace("'", "''") + "','" + (str_menuid ?? "").Replace("'", "''") + "',N'" + str_name.Replace("'", "''") + "','" + (str_objecttype ?? "").Replace("'", "''") + "','" + (str_objectid ?? "").Replace("'", "''") + "','" + obj_user.user_kid + "'," + int_iscustom + "," + int_isopencmd + ",'" + (str_actionid ?? "").Replace("'", "''") + "')";

                retvar = obj_db.Execute(str_query);
                if (retvar != 0)
                {
                    return retvar;
                }

                obj_screenmenu = new screenmenu();
                obj_screenmenu.db = obj_db;
                obj_screenmenu.loggedinuser = obj_user;

                // The new instance is returned through obj_screenmenu; this instance's own cache
                // is left unchanged.
                retvar = obj_screenmenu.load(str_menuid);
                if (retvar != 0)
                {
                    return retvar;
                }

            }
            catch (Exception excep)
            {
                obj_db.logerror(excep, "Fendetec.Application.Screen.screenmenu.add", str_query);
                throw;
            }

            return retvar;
        }

        /// <summary>
        /// Updates the name, object type, object id and action id of the cached menu, with the same
        /// field checks as add. The duplicate check excludes this menu's own id, so keeping the
        /// current name passes. The cached row is not refreshed, so the getters keep the old values
        /// until load runs again; iscustom and isopencommand are changed only through
        /// updateiscustom.
        /// </summary>
        public int edit(String str_name, String str_objecttype, String str_objectid,String str_actionid)
        {
            int retvar = -1;
            String str_query = "";

            try
            {
                if (ifexists == false)
                {
                    return screenconstants.SCREEN_MENU_NOTEXISTS;
                }

                if (glbfunctions.ValidateParameter(str_name, true, true, true, 100) == false)
                {
                    return screenconstants.SCREEN_MENU_NAMEINVALID;
                }
                if (glbfunctions.ValidateParameter(str_objecttype, true, true, true, 30) == false)
                {
                    return screenconstants.SCREEN_MENU_OBJECTTYPEINVALID;
                }
                if (glbfunctions.ValidateParameter(str_objectid, true, true, true, 30) == false)
                {
                    return screenconstants.SCREEN_MENU_OBJECTIDINVALID;
                }

                str_query = "select count(menu_name) from " + obj_db.configdb + "appl_screenmenu_master  " + obj_db.nolock + " where menu_name = N'" + str_name.Replace("'", "''") + "' and menu_id != '" + id + "' ";
                String str_result;
                retvar = obj_db.GetSingleValue(str_query, 0, out str_result);
                if (Convert.ToInt32(str_result) > 0)
                {
                    return screenconstants.SCREEN_MENU_ALREADYEXISTS;
                }

                str_query = "update " + obj_db.configdb + "appl_screenmenu_master  "+obj_db.rowlock+"  set menu_name = N'" + str_name.Replace("'", "''") + "', object_type = '" + (str_objecttype ?? "").Replace("'", "''") + "',object_id = '" + (str_objectid ?? "").Replace("'", "''") + "',action_id='"+ (str_actionid ?? "").Replace("'", "''") +"' where menu_id = '" + id + "' ";

                retvar = obj_db.Execute(str_query);
                if (retvar != 0)
                {
                    return retvar;
                }
            }
            catch (Exception excep)
            {
                obj_db.logerror(excep, "Fendetec.Application.Screen.screenmenu.Edit", str_query);
                throw;
            }

            return retvar;
        }
        
        /// <summary>
        /// Deletes the master row first, then its parameter mappings, then its scripts, stopping at
        /// the first non-zero status; a failure after the first statement leaves the child rows in
        /// place. The cached row is kept, so ifexists still returns true afterwards.
        /// </summary>
        public int delete()
        {
            String str_query = "";
            int retvar = -1;

            try
            {
                if (ifexists == false)
                {
                    return screenconstants.SCREEN_MENU_NOTEXISTS;
                }

                str_query = "delete from "+ obj_db.configdb +"appl_screenmenu_master  "+ obj_db.rowlock +" where menu_id ='" + id + "'";
                retvar = obj_db.Execute(str_query);
                if (retvar != 0)
                {
                    return retvar;
                }

                str_query = "delete from " + obj_db.configdb + "appl_screenmenu_param  " + obj_db.rowlock + " where menu_id ='" + id + "'";
                retvar = obj_db.Execute(str_query);
                if (retvar != 0)
                {
                    return retvar;
                }

                str_query = "delete from " + obj_db.configdb + "appl_screenmenu_script  " + obj_db.rowlock + " where menu_id ='" + id + "'";
                retvar = obj_db.Execute(str_query);
            }
            catch (Exception excep)
            {
                obj_db.logerror(excep, "Fendetec.Application.Screen.screenmenu.Delete", str_query);
                throw;
            }

            return retvar;
        }

        /// <summary>
        /// Removes only the scripts of one type for this menu. Calling it before addscript keeps
        /// one row per type, which matters because getscript and getopencmd emit only the first row
        /// returned.
        /// </summary>
        public int truncate_script(Int32 int_scripttype)
        {
            int retvar = -1;
            String str_query = "";

            try
            {
                if (ifexists == false)
                {
                    return screenconstants.SCREEN_MENU_NOTEXISTS;
                }

                str_query = "delete from " + obj_db.configdb + "appl_screenmenu_script " + obj_db.rowlock + " where menu_id = '" + id + "' and script_type = " + int_scripttype;

                retvar = obj_db.Execute(str_query);
            }
            catch (Exception excep)
            {
                obj_db.logerror(excep, "Fendetec.Application.Screen.screenmenu.truncate_script", str_query);
                throw;
            }

            return retvar;
        }

        /// <summary>
        /// Inserts one script row keyed by menu id and type, returning 306 for an invalid language
        /// or 307 for invalid script text. createxml reads back only types 51 and 52.
        /// </summary>
        public int addscript(String str_language, String str_script, Int32 int_scripttype)
        {
            int retvar = -1;
            String str_query = "";

            try
            {
                if (ifexists == false)
                {
                    return screenconstants.SCREEN_MENU_NOTEXISTS;
                }

                if (glbfunctions.ValidateParameter(str_language, true, true, true, 25) == false)
                {
                    return screenconstants.SCREEN_MENU_LANGUAGEINVALID;
                }
                if (glbfunctions.ValidateParameter(str_script, false, false, false, 1000) == false)
                {
                    return screenconstants.SCREEN_MENU_CODEINVALID;
                }

                str_query = "insert into " + obj_db.configdb + "appl_screenmenu_script " + obj_db.rowlock + " (menu_id,script_type,language,script) values ('" + id + "'," + int_scripttype + ",'" + str_language.Replace("'", "''") + "','" + str_script.Replace("'","''") + "')";

                retvar = obj_db.Execute(str_query);

            }
            catch (Exception excep)
            {
                obj_db.logerror(excep, "Fendetec.Application.Screen.screenmenu.addscript", str_query);
                throw;
            }

            return retvar;
        }
        /// <summary>
        /// Each call adds one mapping with a new map id. int_order becomes order_id, which sets the
        /// position in getmenuparameters and in the generated XML. The arguments go into
        /// differently named columns: operator to condition_type, variable to condition_text, andor
        /// to condition_extend, custom condition to cond_exttype. A null string argument throws at
        /// Replace and is logged through errorlogger before being rethrown.
        /// </summary>
        public int addparameter(String str_srcparamid, String str_destparamid, String str_cond_operator, String str_cond_variable, String str_andor, int int_order,string str_customcondtion)
        {
            int retvar = -1;
            String str_query = "";
            String str_mapid = "";

            try
            {
                if (ifexists == false)
                {
                    return screenconstants.SCREEN_MENU_NOTEXISTS;
                }

                str_mapid = glbfunctions.getuniquenumber(obj_user.user_kid);

                str_query = "Insert into " + obj_db.configdb + "appl_screenmenu_param " + obj_db.rowlock + " (source_parameterid,dest_parameterid,menu_id,map_id,order_id,condition_type,condition_text,condition_extend,cond_exttype) Values ('" + str_srcparamid.Replace("'", "''") + "','" + str_destparamid.Replace("'", "''") + "','" + id + "','" + str_mapid + "'," + int_order + ",'" + str_cond_operator.Replace("'", "''") + "','" + str_cond_variable.Replace("'", "''") + "','" + str_andor.Replace("'", "''") + "','" + str_customcondtion.Replace("'","''") + "')";

                retvar = obj_db.Execute(str_query);
                if (retvar != 0)
                {
                    return retvar;
                }
            }
            catch(Exception excep)
            {
                errorlogger.logerror(excep);
                throw;
            }

            return retvar;
        }
        /// <summary>
        /// Deletes every parameter mapping of this menu so that addparameter can rebuild them in a
        /// new order.
        /// </summary>
        public int truncate_param()
        {
            int retvar = -1;
            String str_query = "";

            try
            {
                if (ifexists == false)
                {
                    return screenconstants.SCREEN_MENU_NOTEXISTS;
                }

                str_query = "delete from " + obj_db.configdb + "appl_screenmenu_param " + obj_db.rowlock + " where menu_id = '" + id + "'";

                retvar = obj_db.Execute(str_query);
            }
            catch (Exception excep)
            {
                obj_db.logerror(excep, "Fendetec.Application.Screen.screenmenu.truncate_param", str_query);
                throw;
            }

            return retvar;
        }
        /// <summary>
        /// The out parameter shares the field's name and hides it here, so the cached menu row is
        /// untouched. Rows come sorted by order_id; column 0 is the source parameter and column 1
        /// the destination, the two positions getmenuparams reads. The caller owns the returned
        /// dataset.
        /// </summary>
        public int getmenuparameters(out DataSet obj_dataset)
        {
            int retvar = -1;
            String str_query = "";

            try
            {
                str_query = "Select source_parameterid,dest_parameterid,condition_type,condition_text,condition_extend,cond_exttype from " + obj_db.configdb + "appl_screenmenu_param " + obj_db.nolock + " where menu_id='" + id + "' order by order_id";
                
                retvar = obj_db.GetDataSet(str_query, out obj_dataset);
            }
            catch (Exception excep)
            {
                obj_db.logerror(excep, "Fendetec.Application.Screen.screenmenu.getmenuparameters", str_query);
                throw;
            }

            return retvar;
        }

        /// <summary>
        /// As in getmenuparameters, the out parameter hides the field. Columns 1 and 2 hold the
        /// language and the script text, the positions getscript and getopencmd read.
        /// </summary>
        public int getmenuscript(Int32 int_scripttype, out DataSet obj_dataset)
        {
            int retvar = -1;
            String str_query = "";

            try
            {
                str_query = "select script_type,language,script from " + obj_db.configdb + "appl_screenmenu_script " + obj_db.nolock + " where menu_id='" + id + "' and script_type = " + int_scripttype;

                retvar = obj_db.GetDataSet(str_query, out obj_dataset);
            }
            catch (Exception excep)
            {
                obj_db.logerror(excep, "Fendetec.Application.Screen.Screen.getmenuscript", str_query);
                throw;
            }
            return retvar;
        }
        /// <summary>
        /// str_columnname goes into the SQL unquoted, so it must consist only of letters, digits
        /// and underscores: iscustom passes, while iscustom=1 returns -1 without running a query.
        /// The cached row is not refreshed.
        /// </summary>
        public Int32 updateiscustom(String str_columnname, Int32 int_iscustom)
        {
            int retvar = -1;
            String str_query = "";

            try
            {
                if (System.Text.RegularExpressions.Regex.IsMatch(str_columnname ?? "", "^[A-Za-z0-9_]+$") == false)
                {
                    return retvar;
                }

                str_query = "update " + obj_db.configdb + "appl_screenmenu_master " + obj_db.rowlock + " set " + str_columnname + " = " + int_iscustom + " where menu_id = '" + id + "'";

                retvar = obj_db.Execute(str_query);
            }
            catch (Exception excep)
            {
                obj_db.logerror(excep, "Fendetec.Application.Screen.screenmenu.updateiscustom", str_query);
                throw;
            }

            return retvar;
        }

        /// <summary>
        /// Builds the menu XML in a fixed order: the item start tag, extra attributes from
        /// getattribute, the screen element, one map per parameter, then a script element holding
        /// the open command and the custom script set. The helpers append to one shared builder, so
        /// their call order is the element order. A non-zero helper status returns early with
        /// str_menuxml still empty. Shape: &lt;menu&gt;&lt;item ... type="T"&gt;&lt;screen
        /// id="O"&gt;&lt;map .../&gt;&lt;script
        /// set="1"&gt;&lt;open&gt;...&lt;/open&gt;&lt;set&gt;...&lt;/set&gt;&lt;/script&gt;&lt;/screen&gt;&lt;/item&gt;&lt;/menu&gt;.
        /// </summary>
        public int createxml(out String str_menuxml)
        {
            str_menuxml = "";
            int retvar = -1;

            StringBuilder obj_sb = new StringBuilder();
            try
            {
                obj_sb.Append("<menu>");
                obj_sb.Append("<item label=\"" + name + "\" name=\"" + name + "\" id=\"\" processing=\"client\" action=\"OpenTCode\" type=\"" + objecttype + "\"");

                // Must run before the closing > below, because it appends attributes to the
                // still-open item start tag.
                retvar = getattribute(objecttype, objectid,ref obj_sb);
                if(retvar != 0)
                {
                    return retvar;
                }

                obj_sb.Append(">");
                obj_sb.Append("<screen id=\"" + objectid + "\">");


                retvar = getmenuparams(ref obj_sb);
                if (retvar != 0)
                {
                    return retvar;
                }

                obj_sb.Append("<script set=\"1\">");

                // getopencmd runs before getscript so that open comes before set inside the script
                // element.
                retvar = getopencmd(ref obj_sb);
                if (retvar != 0)
                {
                    return retvar;
                }

                retvar = getscript(ref obj_sb);
                if (retvar != 0)
                {
                    return retvar;
                }

                obj_sb.Append("</script>");

                obj_sb.Append("</screen>");
                obj_sb.Append("</item>");
                obj_sb.Append("</menu>");
                str_menuxml = obj_sb.ToString();

                obj_sb.Remove(0, obj_sb.Length);
                obj_sb = null;
            }
            catch (Exception excep)
            {
                obj_db.logerror(excep, "Fendetec.Application.Screen.Screen.createxml", "");
                throw;
            }
            return retvar;
        }

        /// <summary>
        /// Reads the type-51 script and writes a set element even when no script row exists, adding
        /// lang and code children only when a row exists. The text is XML-escaped with
        /// SecurityElement.Escape. The body disposes and nulls the dataset, so the finally block
        /// acts only after an early return or an exception.
        /// </summary>
        private int getscript(ref StringBuilder obj_sb)
        {
            int retvar = -1;

            DataSet obj_dataset = null;
            try
            {
                retvar = getmenuscript(screenconstants.SCREEN_MENU_ISCUSTOM, out obj_dataset);
                if (retvar != 0)
                {
                    return retvar;
                }

                obj_sb.Append("<set>");
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        obj_sb.Append("<lang>" + System.Security.SecurityElement.Escape(obj_dataset.Tables[0].Rows[0][1].ToString()) + "</lang>");
                        obj_sb.Append("<code>" + System.Security.SecurityElement.Escape(obj_dataset.Tables[0].Rows[0][2].ToString()) + "</code>");
                    }

                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;

                obj_sb.Append("</set>");
            }
            catch (Exception excep)
            {
                obj_db.logerror(excep, "Fendetec.Application.Screen.Screen.getscript", "");
                throw;
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            return retvar;
        }
        /// <summary>
        /// Same pattern as getscript, but for script type 52 and wrapped in an open element.
        /// </summary>
        private int getopencmd(ref StringBuilder obj_sb)
        {
            int retvar = -1;

            DataSet obj_dataset = null;
            try
            {
                retvar = getmenuscript(screenconstants.SCREEN_MENU_OPENCOMMAND, out obj_dataset);
                if (retvar != 0)
                {
                    return retvar;
                }

                obj_sb.Append("<open>");

                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        obj_sb.Append("<lang>" + System.Security.SecurityElement.Escape(obj_dataset.Tables[0].Rows[0][1].ToString()) + "</lang>");
                        obj_sb.Append("<code>" + System.Security.SecurityElement.Escape(obj_dataset.Tables[0].Rows[0][2].ToString()) + "</code>");
                    }

                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;

                obj_sb.Append("</open>");
            }
            catch (Exception excep)
            {
                obj_db.logerror(excep, "Fendetec.Application.Screen.Screen.getopencmd", "");
                throw;
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            return retvar;
        }
        /// <summary>
        /// Appends one self-closing map element per mapping, in order_id order, with the source and
        /// destination values inserted as read; with no mappings nothing is appended.
        /// </summary>
        private int getmenuparams(ref StringBuilder obj_sb)
        {
            int retvar = -1;

            DataSet obj_dataset = null;
            try
            {
                retvar = getmenuparameters(out obj_dataset);
                if (retvar != 0)
                {
                    return retvar;
                }

                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        for (Int32 icntr = 0; icntr < obj_dataset.Tables[0].Rows.Count; icntr++)
                        {
                            obj_sb.Append("<map sourceparameter=\"" + obj_dataset.Tables[0].Rows[icntr][0].ToString() + "\" destination=\"" + obj_dataset.Tables[0].Rows[icntr][1].ToString() + "\" />");
                        }
                    }

                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;

            }
            catch (Exception excep)
            {
                obj_db.logerror(excep, "Fendetec.Application.Screen.Screen.getmenuparams", "");
                throw;
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            return retvar;
        }
        /// <summary>
        /// Only when the object type equals "2109" does this load the target screen by object id
        /// and append each row of its parameter map as an attribute, with the name from column 0
        /// and the value from column 1. Any other type appends nothing and returns 0. A failed load
        /// or map query returns its status, and the finally block disposes the screen and dataset
        /// on that path.
        /// </summary>
        private int getattribute(String str_objecttype, String str_objectid,ref StringBuilder obj_sb)
        {
            int retvar = -1;
            DataSet obj_dataset = null;
            screen obj_screen = null;
            try
            {
                if (str_objecttype == "2109")
                {
                    obj_screen = new screen();
                    obj_screen.db = obj_db;
                    obj_screen.loggedinuser = obj_user;
                    retvar = obj_screen.load(str_objectid);
                    if (retvar != 0)
                    {
                        return retvar;
                    }

                    retvar = obj_screen.getparametermap(out obj_dataset);
                    if (retvar != 0)
                    {
                        return retvar;
                    }

                    if (obj_dataset != null)
                    {
                        if (obj_dataset.Tables[0].Rows.Count > 0)
                        {
                            for (int icnt = 0; icnt < obj_dataset.Tables[0].Rows.Count; icnt++)
                            {
                                obj_sb.Append(obj_dataset.Tables[0].Rows[icnt][0].ToString() + "=\"" + obj_dataset.Tables[0].Rows[icnt][1].ToString() + "\"");
                            }
                        }
                        obj_dataset.Clear();
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;

                    obj_screen.Dispose();
                    obj_screen = null;
                }
                else
                {
                    retvar = 0;
                }


            }
            catch (Exception excep)
            {
                obj_db.logerror(excep, "Fendetec.Application.Screen.Screen.getattribute", "");
                throw;
            }
            finally
            {
                if (obj_screen != null)
                {
                    obj_screen.Dispose();
                }
                obj_screen = null;

                if (obj_dataset != null)
                {
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            return retvar;
        }
        #endregion
        /// <summary>
        /// With true, drops the db and user references, disposes the cached dataset and marks the
        /// instance disposed; the finalizer's false call does nothing and leaves IsDisposed false.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_user = null;
                    obj_db = null;

                    if (obj_dataset != null)
                    {
                        obj_dataset.Clear();
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;

                    IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~screenmenu()
        {
            Dispose(false);
        }
    }
}
