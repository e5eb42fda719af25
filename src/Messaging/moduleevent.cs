/*
 * Represents one row of the portal_msg_sys_event_config table as an event rule that links a source
 * module, object type and event to a destination module, object and event. The row lives in a
 * private DataSet, filled either by load or loadbysource querying the table or by datarow copying
 * a row handed over by the list class. Each column property reads that row's first record by
 * position, so the order in selectedcolumns fixes every index. add and update validate their
 * input, reject clashing event names and build SQL text for the karomidb object set in db, which
 * must be assigned before any database call. delete, update, export and import report their work
 * through raisevent, which reads the loaded row and so needs one to be present.
 */
using System;
using Fendetec.Security;
using Fendetec.Util;
using System.Data;
namespace Fendetec.Messaging
{
	/// <summary>
	/// moduleevent presents the moduleevent object model components
	/// </summary>
    public class moduleevent : IDisposable
    {
        /// <summary>
        /// Database gateway used for every query and statement; it also supplies the table prefix
        /// (datadb), the lock hint text (nolock, rowlock) and the tenantid that are spliced into
        /// the SQL.
        /// </summary>
        private karomidb obj_db;
        /// <summary>
        /// Logged-in user; add reads its user_kid both to generate the new event id and as the
        /// stored user_id, and raisevent hands the user on to the eventms helper.
        /// </summary>
        private user obj_user;
        /// <summary>
        /// Holds the loaded event; every column property reads only the first row of its first
        /// table, so if a query returns several rows the others are not exposed.
        /// </summary>
        private DataSet obj_dataset;
        /// <summary>
        /// Set once Dispose(true) has run, so a second explicit Dispose does nothing.
        /// </summary>
        private bool IsDisposed;

        #region properties
        /// <summary>
        /// property to get/set the karomidb object
        /// </summary>
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }
        /// <summary>
        /// property to get/set user object
        /// </summary>
        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }
        /// <summary>
        /// internal method used by the list class to set the datarow to be current.
        /// </summary>
        /// <param name="obj_parentdataset"></param>
        /// <param name="obj_row"></param>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Clone copies only the schema of the parent DataSet, not its rows, so the private
            // DataSet starts empty with the same columns; ImportRow then copies the given row into
            // it, leaving this item with a single row of its own after the list disposes the
            // parent.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        /// <summary>
        /// property to get if the event exists or not
        /// </summary>
        public bool ifexists
        {
            get
            {
                // False both when nothing has been loaded (obj_dataset is null) and when the last
                // query matched no rows; the column properties and export check this before
                // touching Rows[0].
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0) return true;
                }
                return false;
            }
        }
        /// <summary>
        /// event id column
        /// </summary>
        public string id
        {
            get
            {
                if (ifexists)
                {
                    // Column 0 is event_id, following the order of selectedcolumns; a DBNull value
                    // gives an empty string through ToString, while a missing row gives null.
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// Column 1, source_moduleid; like the other text properties it returns null, not an empty
        /// string, when no row is loaded.
        /// </summary>
        public string sourcemoduleid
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
        public string sourceobjecttype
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
        public string sourceeventid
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
        public string destmoduleid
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
        /// Column 5, dest_objectid; truncateaudits and the list's getaudititems filter on this same
        /// column.
        /// </summary>
        public string destobjectid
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
        public string destobjecttype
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
        public string desteventid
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
        /// Column 8, event_name; addevents rejects a name already used with the same source event,
        /// while update rejects a name used by any other event id.
        /// </summary>
        public string name
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][8].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// Column 9, selected under the alias action_date; addevents fills it with the database's
        /// getdate() at insert time and update does not change it.
        /// </summary>
        public string actiondate
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][9].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// property to specify if the event is offline or online
        /// </summary>
        public int offline
        {
            get
            {
                if (ifexists)
                {
                    // Convert.ToInt32 parses the column's text, so a DBNull value, whose text is
                    // empty, throws FormatException instead of giving 0; 0 is returned only when
                    // no row is loaded.
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][10].ToString());
                }
                return 0;
            }
        }

        /// <summary>
        /// property to get the callbackevent
        /// </summary>
        public string callbackevent
        {
            get
            {
                if (ifexists)
                {
                    // Column 11, call_backevent, which the insert and update statements in this
                    // class do not set.
                    return obj_dataset.Tables[0].Rows[0][11].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Column 12, user_id: the user_kid of the user who called add, or the userid attribute of
        /// the XML when the row was created by import.
        /// </summary>
        public string createdid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][12].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Column 13, parsed like offline, so an empty value throws rather than reading as 0.
        /// </summary>
        public int issubscribe
        {
            get
            {
                if (ifexists)
                {
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][13].ToString());
                }
                return 0;
            }
        }

        /// <summary>
        /// Column 14, tenant_id, which inserts take from the db object rather than from any
        /// argument.
        /// </summary>
        public string tenantid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][14].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// The column order here fixes the indexes 0 to 14 used by the properties above, so adding
        /// or moving a column means renumbering them; the list class reuses this text for its
        /// queries, which keeps its rows in the same layout.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                return "portal_msg_sys_event_config.event_id,portal_msg_sys_event_config.source_moduleid,portal_msg_sys_event_config.source_objecttype,portal_msg_sys_event_config.source_eventid,portal_msg_sys_event_config.dest_moduleid,portal_msg_sys_event_config.dest_objectid,portal_msg_sys_event_config.dest_objecttype,portal_msg_sys_event_config.dest_eventid,portal_msg_sys_event_config.event_name,portal_msg_sys_event_config.action_date action_date,portal_msg_sys_event_config.offline,portal_msg_sys_event_config.call_backevent,portal_msg_sys_event_config.user_id,portal_msg_sys_event_config.issubscribe,portal_msg_sys_event_config.tenant_id ";
            }
        }
	#endregion

		#region operational methodology
        /// <summary>
        /// method to escape a value for use inside a quoted sql literal
        /// </summary>
        /// <param name="str_value">value to escape</param>
        /// <returns>escaped value, empty for null</returns>
        internal static string sqlescape(string str_value)
        {
            // Doubles each single quote so the value can sit inside a quoted literal, for example
            // a'b becomes a''b; a null value becomes the empty string, so a query on a null id
            // matches only rows whose column is empty.
            if (str_value == null)
            {
                return "";
            }
            return str_value.Replace("'", "''");
        }

        /// <summary>
        /// method to load the object
        /// </summary>
        /// <param name="str_eventid"></param>
        /// <returns></returns>
		public int load(string str_eventid)
		{
            string str_sqlstatement = string.Empty;
			str_sqlstatement = "Select " + selectedcolumns;
            str_sqlstatement += " from " + obj_db.datadb + "portal_msg_sys_event_config portal_msg_sys_event_config " + obj_db.nolock;
			// The id is escaped and tenant_id comes from the db object, so a row with the same id
			// under another tenant is not found.
			str_sqlstatement += " Where event_id = '" + sqlescape(str_eventid) + "' and tenant_id='" + obj_db.tenantid + "'";
            // The result replaces obj_dataset, dropping whatever was loaded before; GetDataSet's
            // code is returned as is, and a missing row is not an error here, so callers check
            // ifexists afterwards as import does.
            return obj_db.GetDataSet(str_sqlstatement, out obj_dataset);
		}
        /// <summary>
        /// method to delete the event
        /// </summary>
        /// <returns></returns>
        public int delete()
        {
            int int_reterrorcode = -1;
            string str_sqlstatement = "";
            // The row is chosen by the id of the loaded row, so load must run first; with nothing
            // loaded id is null and sqlescape turns it into an empty string.
            str_sqlstatement = "delete from " + obj_db.datadb + "portal_msg_sys_event_config " + obj_db.rowlock + " where event_id = '" + sqlescape(id) + "'";
            int_reterrorcode = obj_db.Execute(str_sqlstatement);
            if (int_reterrorcode != 0)
            {
                return int_reterrorcode;
            }

            // Runs only after Execute returned 0; obj_dataset still holds the deleted row, so
            // raisevent can build the event message from it.
            int_reterrorcode = raisevent("22E0302");
            return int_reterrorcode;
        }

        /// <summary>
        /// method to load the object by its source event
        /// </summary>
        /// <param name="str_sourceobjecttype"></param>
        /// <param name="str_sourceeventid"></param>
        /// <returns></returns>
        public int loadbysource( string str_sourceobjecttype, string str_sourceeventid)
        {
            string str_sqlstatement = string.Empty;
            str_sqlstatement = "Select " + selectedcolumns;
            str_sqlstatement += " from " + obj_db.datadb + "portal_msg_sys_event_config portal_msg_sys_event_config " + obj_db.nolock;
            // Rows match on source object type, source event and tenant.
            str_sqlstatement += " Where source_objecttype = '" + sqlescape(str_sourceobjecttype) + "' and source_eventid = '" + sqlescape(str_sourceeventid) + "' and tenant_id='" + obj_db.tenantid + "'";
            // If more than one rule matches the source object type and event, the properties
            // expose only the first row returned.
            return obj_db.GetDataSet(str_sqlstatement, out obj_dataset);
        }

        /// <summary>
        /// Returns the source event id, destination object id and action date of every row whose
        /// source_objecttype is empty, in a DataSet the caller owns; this instance's obj_dataset is
        /// left untouched.
        /// </summary>
        public int getprocess( out DataSet obj_ds)
        {
            // The out parameter is set to null first so it has a value even when the query throws,
            // in which case the error is logged and -1 returned.
            obj_ds = null;
            int int_reterrorcode = -1;
            string str_sqlstatement = "";
            try
            {
                str_sqlstatement = "select portal_msg_sys_event_config.source_eventid,portal_msg_sys_event_config.dest_objectid,portal_msg_sys_event_config.action_date from " + obj_db.datadb + "portal_msg_sys_event_config portal_msg_sys_event_config " + obj_db.nolock + " where source_objecttype = '' ";
                int_reterrorcode = obj_db.GetDataSet(str_sqlstatement, out obj_ds);
            }
            catch (Exception err)
            {
                this.obj_db.logerror(err, "Fendetec.Messaging.moduleevent.getprocess", str_sqlstatement);
            }
            return int_reterrorcode;
        }

        /// <summary>
        /// Method to add a row to the object instance
        /// </summary>
        /// <param name="str_sourcemoduleid"></param>
        /// <param name="str_sourceobjecttype"></param>
        /// <param name="str_sourceeventid"></param>
        /// <param name="str_destmoduleid"></param>
        /// <param name="str_destobjectid"></param>
        /// <param name="str_destobjecttype"></param>
        /// <param name="str_desteventid"></param>
        /// <param name="str_eventname"></param>
        /// <param name="int_issubscribe"></param>
        /// <param name="str_eventid"></param>
        /// <returns></returns>
        public int add( string str_sourcemoduleid, string str_sourceobjecttype, string str_sourceeventid, string str_destmoduleid, string str_destobjectid, string str_destobjecttype, string str_desteventid, string str_eventname,int int_issubscribe, out string str_eventid)
		{
            // Set before the try so the out parameter has a value even if id generation throws; it
            // then stays empty and -1 is returned.
            str_eventid = "";
			int int_reterrorcode = -1;
            try
            {
                // The new id comes from glbfunctions.getuniquenumber using the user's key; if
                // obj_user is not set the NullReferenceException is caught, logged and -1
                // returned.
                str_eventid = glbfunctions.getuniquenumber(obj_user.user_kid);
                string str_userid = obj_user.user_kid;
                // The generated id is handed back through str_eventid even when addevents rejects
                // the input, so callers must check the return code before using it; unlike update
                // and delete, add raises no event.
                int_reterrorcode = addevents(str_eventid, str_sourcemoduleid, str_sourceobjecttype, str_sourceeventid, str_destmoduleid, str_destobjectid, str_destobjecttype, str_desteventid, str_eventname, str_userid,int_issubscribe);
            }
            catch (Exception err)
            {
                this.obj_db.logerror(err, "Fendetec.Messaging.moduleevent.add", "");
            }
            return int_reterrorcode;
		}
        /// <summary>
        /// private method to add the object
        /// </summary>
        /// <param name="str_eventid">current event id</param>
        /// <param name="str_sourcemoduleid">source module id</param>
        /// <param name="str_sourceobjecttype">source object type</param>
        /// <param name="str_sourceeventid">source event id</param>
        /// <param name="str_destmoduleid">destination module id</param>
        /// <param name="str_destobjectid">destination object id</param>
        /// <param name="str_destobjecttype">destination object type</param>
        /// <param name="str_desteventid"></param>
        /// <param name="str_eventname"></param>
        /// <param name="str_userid"></param>
        /// <param name="int_issubscribe"></param>
        private int addevents(string str_eventid, string str_sourcemoduleid, string str_sourceobjecttype, string str_sourceeventid, string str_destmoduleid, string str_destobjectid, string str_destobjecttype, string str_desteventid, string str_eventname, string str_userid,int int_issubscribe)
        {
            string str_sqlstatement = "";
            string str_rowscnt = "";
            int int_reterrorcode = -1;
            try
            {

                // Each identifier goes through glbfunctions.ValidateParameter with the same flags
                // and a limit of 30, and the first failure returns its own code: 2503 source
                // object type, 2504 source event, 2505 destination object id, 2506 destination
                // object type, 2507 destination event. Module ids and the event name are not
                // checked here.
                if (!glbfunctions.ValidateParameter(str_sourceobjecttype, false, false, true, 30))
                {
                    return 2503;
                }
                if (!glbfunctions.ValidateParameter(str_sourceeventid, false,false,true, 30))
                {
                    return 2504;
                }
                if (!glbfunctions.ValidateParameter(str_destobjectid,false,false,true, 30))
                {
                    return 2505;
                }
                if (!glbfunctions.ValidateParameter(str_destobjecttype,false,false,true, 30))
                {
                    return 2506;
                }
                if (!glbfunctions.ValidateParameter(str_desteventid,false,false,true, 30))
                {
                    return 2507;
                }
                //Checking for existing eventname in the database.
                str_sqlstatement = "select count(event_name) from " + obj_db.datadb + "portal_msg_sys_event_config  " + obj_db.nolock;
                // The name check is limited to rows with the same source_eventid, so one name can
                // be reused under a different source event; the name is compared as an N'' Unicode
                // literal, matching how it is inserted.
                str_sqlstatement += " where event_name = N'" + str_eventname.Replace("'", "''") + "' and source_eventid = '" + str_sourceeventid.Replace("'", "''") + "'";
                // The count comes back as text and is converted below; for example a result of 1
                // means one rule already has this name for this source event.
                int_reterrorcode = obj_db.GetSingleValue(str_sqlstatement, 0, out str_rowscnt);
                // On a clash 2510 is returned and no insert runs.
                if (Convert.ToInt32(str_rowscnt) > 0)
                {
                    return 2510;
                }
                // event_id is supplied by the caller rather than generated by the database, which
                // lets import re-create a rule under its original id; tenant_id comes from the db
                // object and action_date from the database server's getdate().
                str_sqlstatement = "Insert into " + obj_db.datadb + "portal_msg_sys_event_config " + obj_db.rowlock + " (event_id,event_name,source_moduleid,source_objecttype,source_eventid,dest_moduleid,dest_objectid,dest_objecttype,dest_eventid,user_id,action_date,issubscribe,tenant_id)";
                str_sqlstatement += " values ('" + str_eventid.Replace("'", "''") + "',N'" + str_eventname.Replace("'", "''") + "','" + str_sourcemoduleid.Replace("'", "''") + "','" + str_sourceobjecttype.Replace("'", "''") + "','" + str_sourceeventid.Replace("'", "''") + "','" + str_destmoduleid.Replace("'", "''") + "'";
                // Every text value has its quotes doubled; int_issubscribe is an int and is
                // concatenated directly, so for 1 the statement ends with ,getdate(),1,'tenant').
                str_sqlstatement += ",'" + str_destobjectid.Replace("'", "''") + "','" + str_destobjecttype.Replace("'", "''") + "','" + str_desteventid.Replace("'", "''") + "','" + str_userid.Replace("'", "''") + "',getdate(),"+ int_issubscribe +",'" + obj_db.tenantid + "')";

                int_reterrorcode = obj_db.Execute(str_sqlstatement);
            }
            catch (Exception err)
            {
                // The SQL built so far is logged with the exception so the failing statement can
                // be seen.
                this.obj_db.logerror(err, "Fendetec.Messaging.moduleevent.addevents", str_sqlstatement);
            }
			return int_reterrorcode;
		}

        /// <summary>
        /// method to update the object
        /// </summary>
        /// <param name="str_sourcemoduleid"></param>
        /// <param name="str_sourceobjecttype"></param>
        /// <param name="str_sourceeventid"></param>
        /// <param name="str_destmoduleid"></param>
        /// <param name="str_destobjectid"></param>
        /// <param name="str_destobjecttype"></param>
        /// <param name="str_desteventid"></param>
        /// <param name="str_eventname"></param>
        /// <param name="str_eventid"></param>
        /// <param name="int_issubscribe"></param>
        /// <returns></returns>
        public int update( string str_sourcemoduleid, string str_sourceobjecttype, string str_sourceeventid, string str_destmoduleid, string str_destobjectid, string str_destobjecttype, string str_desteventid, string str_eventname, string str_eventid ,int int_issubscribe)
		{
			string str_sqlstatement = string.Empty;
			int int_reterrorcode = -1;
			string str_rowscnt = string.Empty;
            // The same five checks and codes as addevents, all done before any database access.
            if (!glbfunctions.ValidateParameter(str_sourceobjecttype,false,false,true, 30))
            {
                return 2503;
            }
            if (!glbfunctions.ValidateParameter(str_sourceeventid,false, false, true, 30))
            {
                return 2504;
            }
            if (!glbfunctions.ValidateParameter(str_destobjectid,false, false, true, 30))
            {
                return 2505;
            }
            if (!glbfunctions.ValidateParameter(str_destobjecttype,false, false, true, 30))
            {
                return 2506;
            }
            if (!glbfunctions.ValidateParameter(str_desteventid, false, false, true, 30))
            {
                return 2507;
            }
            //Checking for existing eventname in the database.
            str_sqlstatement = "select count(event_name) "; 
            str_sqlstatement += " from " + obj_db.datadb + "portal_msg_sys_event_config  " + obj_db.nolock;
            // The name must be unique across all other event ids, whatever their source event; the
            // event's own row is excluded, so saving it with an unchanged name does not clash.
            str_sqlstatement += " where event_name = N'" + str_eventname.Replace("'", "''") + "' and event_id != '" + sqlescape(str_eventid) + "' ";
           
			int_reterrorcode = obj_db.GetSingleValue(str_sqlstatement,0,out str_rowscnt);
			if(Convert.ToInt32(str_rowscnt) > 0)
			{
				return 2510;
			}

            // The row is chosen by event_id; action_date, user_id, offline, call_backevent and
            // tenant_id are not in the SET list and keep their stored values.
            str_sqlstatement = "update " + obj_db.datadb + "portal_msg_sys_event_config " + obj_db.rowlock + "set event_name = N'" + str_eventname.Replace("'", "''") + "',source_moduleid='" + str_sourcemoduleid.Replace("'", "''") + "',source_objecttype = '" + str_sourceobjecttype.Replace("'", "''") + "',source_eventid = '" + str_sourceeventid.Replace("'", "''") + "',dest_moduleid = '" + str_destmoduleid.Replace("'", "''") + "',dest_objecttype = '" + str_destobjecttype.Replace("'", "''") + "',dest_objectid = '" + str_destobjectid.Replace("'", "''") + "',dest_eventid = '" + str_desteventid.Replace("'", "''") + "',issubscribe=" + int_issubscribe + " where event_id = '" + str_eventid.Replace("'", "''") + "'";
           
            int_reterrorcode = obj_db.Execute(str_sqlstatement);

            if (int_reterrorcode != 0)
            {
                return int_reterrorcode;
            }

            // raisevent builds its message from the row loaded earlier, not from the new values,
            // and it reads Rows[0], so load must have been called before update.
            int_reterrorcode = raisevent("22E0304");
			return int_reterrorcode;
		}

        /// <summary>
        /// The only condition is that event_name equals the literal text NULL, which is different
        /// from a column holding SQL NULL; no event is raised.
        /// </summary>
        public int truncate()
        {
            string str_sqlstatement = "";
            str_sqlstatement = "delete from " + obj_db.datadb + "portal_msg_sys_event_config   " + obj_db.rowlock;
            str_sqlstatement += " where event_name = 'NULL' ";
            return obj_db.Execute(str_sqlstatement);
        }

        /// <summary>
        /// Deletes every rule for the given destination object whose dest_moduleid and
        /// dest_objecttype both equal 2202; a null id makes Replace throw, and nothing here catches
        /// it.
        /// </summary>
        public int truncateaudits(string str_destobjectid)
        {
            string str_sqlstatement = "";
            str_sqlstatement = "delete from " + obj_db.datadb + "portal_msg_sys_event_config   " + obj_db.rowlock;
            str_sqlstatement += " where dest_objectid = '" + str_destobjectid.Replace("'", "''") + "' and dest_moduleid = '2202' and dest_objecttype = '2202' ";
            return obj_db.Execute(str_sqlstatement);
        }
        /// <summary>
        /// Writes the XML serialized object to a file named by the event id in the given folder.
        /// </summary>
        /// <param name="str_path">folder path</param>
        /// <returns>integer error code</returns>
        public int export(string str_path)
        {
            string str_xml = "";
            string str_filename;
            int int_reterrorcode = -1;
            try
            {
                // The XML is built first; if no event is loaded that returns 2501 and no file is
                // written.
                int_reterrorcode = export(out str_xml);
                if (int_reterrorcode != 0)
                {
                    return int_reterrorcode;
                }

                // The code from this raisevent becomes the result unless the file write below
                // fails.
                int_reterrorcode = raisevent("22E0305");
                // The file is named after the event id with a backslash separator, so folder out
                // and id 42 give out\42.xml.
                str_filename = str_path + "\\" + id + ".xml";
                // addfile logs its own errors and returns -1 when the write fails, which then
                // becomes the returned code.
                if (addfile(str_filename, str_xml) != 0)
                {
                    int_reterrorcode = -1;
                }
            }
            catch (Exception err)
            {
                this.obj_db.logerror(err, "Fendetec.Messaging.moduleevent.export(path)", "");
            }
            return int_reterrorcode;
        }

        /// <summary>
        /// Method to dump the content passed to the FileName 
        /// </summary>
        /// <param name="str_filename">file to write.</param>
        /// <param name="str_xml">the content to be written</param>
        /// <returns>error code</returns>
        private int addfile(string str_filename, string str_xml)
        {
            // Starts at 0, so empty or null content counts as success even though no file is
            // written.
            int int_reterrorcode = 0;
            try
            {
                if ((str_xml != null) && (str_xml != ""))
                {
                    // An existing file is deleted first because FileMode.CreateNew throws when the
                    // file already exists; together the two steps overwrite the file.
                    if (System.IO.File.Exists(str_filename))
                    {
                        System.IO.File.Delete(str_filename);
                    }
                    System.IO.FileStream obj_fs;
                    obj_fs = new System.IO.FileStream(str_filename, System.IO.FileMode.CreateNew, System.IO.FileAccess.Write);
                    System.IO.StreamWriter obj_sw = new System.IO.StreamWriter(obj_fs);
                    // The file was just created and is empty, so seeking to the end leaves writing
                    // at offset 0.
                    obj_sw.BaseStream.Seek(0, System.IO.SeekOrigin.End);
                    obj_sw.Write(str_xml);
                    obj_sw.Flush();
                    // Closing the writer also closes the FileStream underneath it; the later Close
                    // and Dispose on obj_fs then have nothing left to do.
                    obj_sw.Close();
                    obj_sw.Dispose();
                    obj_fs.Close();
                    obj_fs.Dispose();
                }
            }
            catch (Exception err)
            {
                this.obj_db.logerror(err, "Fendetec.Messaging.moduleevent.addfile", "");
                int_reterrorcode = -1;
            }
            return int_reterrorcode;
        }

        /// <summary>
        /// Provides the XML serialized string of the object instance
        /// </summary>
        /// <returns>XML string</returns>
        public int export(out string str_xml)
        {
            str_xml = "";
            int int_reterrorcode = -1;
            try
            {
                // Without a loaded row there is nothing to serialise, so 2501 is returned and
                // str_xml stays empty.
                if (!(ifexists))
                {
                    return 2501;
                }

                // Every value passes through glbfunctions.encodexml before going into an
                // attribute; the object type is the fixed 2203, which raisevent also uses, and the
                // attribute names are the ones import and eventxmltodb read back, so createdid is
                // written as userid.
                str_xml = "<Object id=\"" + glbfunctions.encodexml(id) + "\" type=\"" + glbfunctions.encodexml("2203") + "\" >";
                str_xml += "<Event name=\"" + glbfunctions.encodexml(name) + "\" sourcemoduleid=\"" + glbfunctions.encodexml(sourcemoduleid) + "\" sourceobjecttype=\"" + glbfunctions.encodexml(sourceobjecttype) + "\" sourceeventid=\"" + glbfunctions.encodexml(sourceeventid) + "\" destmoduleid=\"" + glbfunctions.encodexml(destmoduleid) + "\" destobjectid=\"" + glbfunctions.encodexml(destobjectid) + "\" destobjecttype=\"" + glbfunctions.encodexml(destobjecttype) + "\" desteventid=\"" + glbfunctions.encodexml(desteventid) + "\" userid=\"" + glbfunctions.encodexml(createdid) + "\" actiondate=\"" + glbfunctions.encodexml(actiondate) + "\" offline=\"" + glbfunctions.encodexml(offline.ToString()) + "\" callbackevent=\"" + glbfunctions.encodexml(callbackevent) + "\" issubscribe=\"" + glbfunctions.encodexml(issubscribe.ToString()) + "\" ></Event>";
                str_xml += "</Object>";
                // The 0 is overwritten by raisevent's result, so if raising the event fails the
                // caller gets 221071 even though str_xml is already filled.
                int_reterrorcode = 0;

                int_reterrorcode = raisevent("22E0305");
            }
            catch (Exception err)
            {
                this.obj_db.logerror(err, "Fendetec.Messaging.moduleevent.export", "");
            }
            return int_reterrorcode;
        }
        /// <summary>
        /// Method to read the XMLs perisisted and create the object instance
        /// </summary>
        /// <param name="str_filenames">List of XML paths to be read</param>
        /// <returns>integer error code</returns>
        public int import(string[] str_filenames)
        {
            int int_reterrorcode  = -1;
            try
            {
                // Each file is read whole into memory and handed to import(string); an error code
                // from one file does not stop the loop, but an exception, such as a missing file,
                // ends it and is logged. An empty array returns -1 because the loop never runs.
                foreach (string str_filename in str_filenames)
                {
                    string str_xml = "";
                    System.IO.StreamReader obj_sr = new System.IO.StreamReader(str_filename);
                    str_xml = obj_sr.ReadToEnd();
                    obj_sr.Close();
                    obj_sr.Dispose();
                    int_reterrorcode = import(str_xml);

                    // The event is raised only after a successful import, so the result reflects
                    // the import and event raising for the last file.
                    if (int_reterrorcode == 0)
                    {
                        int_reterrorcode = raisevent("22E0306");
                    }
                }
            }
            catch (Exception err)
            {
                this.obj_db.logerror(err, "Fendetec.Messaging.moduleevent.import(filename)", "");
            }
            return int_reterrorcode;
        }

        /// <summary>
        /// Import the object from the structure persisted.
        /// </summary>
        /// <param name="str_xml">xml structure passed as string</param>
        /// <returns>integer error code</returns>
        public int import(string str_xml)
        {
            System.Xml.XmlDocument doc;
            System.Xml.XmlNode mastnode;
            string str_eventid = "";
            int int_reterrorcode = -1;
            try
            {
                doc = new System.Xml.XmlDocument();
                // With XmlResolver set to null, LoadXml does not fetch external resources such as
                // DTDs that the document refers to.
                doc.XmlResolver = null;
                doc.LoadXml(str_xml);
                // //Object finds the first Object element at any depth; its id attribute serves
                // both for the lookup and for the new row, so the imported rule keeps its id.
                mastnode = doc.SelectSingleNode("//Object");
                xmlutil.getattribute(null, mastnode, "id", out str_eventid);
                // Loading first lets an existing rule with this id be deleted while its values
                // stay in obj_dataset for the rollback below.
                int_reterrorcode = load(str_eventid);
                if (int_reterrorcode != 0)
                {
                    return int_reterrorcode;
                }

                // delete removes the old row and raises its event, but the row remains in
                // obj_dataset, which the rollback needs.
                if (ifexists == true)
                {
                    //delete the existing one.
                    int_reterrorcode = delete();
                    if (int_reterrorcode != 0)
                    {
                        return int_reterrorcode;
                    }
                }

                //add the informtion from the XML
                int_reterrorcode = eventxmltodb(str_eventid, doc);
                // After a successful insert the row is loaded again, so the properties show the
                // imported values together with the action_date the database set.
                if (int_reterrorcode == 0)
                {
                    int_reterrorcode = load(str_eventid);
                }
                // A failed add puts the deleted rule back from the row still loaded here.
                else if (ifexists == true)
                {
                    // The rollback's own return code is ignored, so the method still reports the
                    // eventxmltodb failure, for example 2510 for a name clash; the restored row
                    // gets a fresh getdate() action_date.
                    addevents(id, sourcemoduleid, sourceobjecttype, sourceeventid, destmoduleid, destobjectid, destobjecttype, desteventid, name, createdid, issubscribe);
                }
                doc = null;
                mastnode = null;
            }
            catch (Exception err)
            {
                this.obj_db.logerror(err, "Fendetec.Messaging.moduleevent.import(xml)", "");
            }
            return int_reterrorcode;
        }

        /// <summary>
        /// Creates the event from the xml document.
        /// </summary>
        /// <param name="str_eventid">the event id of the object being created</param>
        /// <param name="obj_xmldoc">xml document that been serialized</param>
        /// <returns>integer error code</returns>
        private int eventxmltodb(string str_eventid, System.Xml.XmlDocument obj_xmldoc)
        {
            System.Xml.XmlNode xe = null;
            string name = "";
            string sourcemoduleid = "";
            string sourceobjecttype = "";
            string sourceeventid = "";
            string destmoduleid = "";
            string destobjectid = "";
            string destobjecttype = "";
            string desteventid = "";
            string userid = "";
            string offline = "";
            string callbackevent = "";
            string str_issubscribe = "";
            int int_issubscribe;
            int int_reterrorcode = -1;
            try
            {
                // //Object//Event takes the first Event element below an Object at any depth; the
                // attribute names must match those written by export(out).
                xe = obj_xmldoc.SelectSingleNode("//Object//Event");
                xmlutil.getattribute(null, xe, "name", out name);
                xmlutil.getattribute(null, xe, "sourcemoduleid", out sourcemoduleid);
                xmlutil.getattribute(null, xe, "sourceobjecttype", out sourceobjecttype);
                xmlutil.getattribute(null, xe, "sourceeventid", out sourceeventid);
                xmlutil.getattribute(null, xe, "destmoduleid", out destmoduleid);
                xmlutil.getattribute(null, xe, "destobjectid", out destobjectid);
                xmlutil.getattribute(null, xe, "destobjecttype", out destobjecttype);
                xmlutil.getattribute(null, xe, "desteventid", out desteventid);
                xmlutil.getattribute(null, xe, "userid", out userid);
                xmlutil.getattribute(null, xe, "offline", out offline);
                xmlutil.getattribute(null, xe, "callbackevent", out callbackevent);
                xmlutil.getattribute(null, xe, "issubscribe", out str_issubscribe);
                // int.TryParse leaves int_issubscribe at 0 when the attribute is missing or not a
                // number, so such a rule is stored with issubscribe 0.
                int.TryParse(str_issubscribe, out int_issubscribe);
                // The event id comes from the caller, not from the Event element, and the XML's
                // userid becomes user_id, so the creator recorded in the file is kept.
                int_reterrorcode = addevents(str_eventid, sourcemoduleid, sourceobjecttype, sourceeventid, destmoduleid, destobjectid, destobjecttype, desteventid, name, userid, int_issubscribe);
            }
            catch (Exception err)
            {
                this.obj_db.logerror(err, "Fendetec.Messaging.moduleevent.eventxmltodb", "");
            }
            return int_reterrorcode;
        }

        ///Method to raise an event
        ///<param name="str_actionid">It is a kind of classification for the events, it is used by the communicators to filter out the events they require to process</param>
        ///<returns>Returns the status of the operation</returns>
        public int raisevent(string str_actionid)
        {
            int int_reterrorcode = -1;
            string str_xml;
            bool ifsynconline;


            // xform.converttoxform turns the first loaded row into an XML fragment labelled
            // moduleevent; obj_dataset must hold a row, otherwise this line throws and nothing in
            // this method catches it.
            xform.converttoxform(obj_dataset.Tables[0].Rows[0], "moduleevent", out str_xml);
            // The row XML sits inside <model>, and the id and action id are inserted as they are,
            // without encoding; 2203 is the same object type that export writes.
            string str_data = "<Event><source><objectid>" + id + "</objectid><objecttype>2203</objecttype><actionid>" + str_actionid + "</actionid><model>" + str_xml + "</model></source></Event>";

            eventms obj_eventms = null;
            eventms obj_encommon = new eventms();
            obj_encommon.db = this.obj_db;
            obj_encommon.loggedinuser = this.obj_user;
            // addevent receives 22, the event id, the object type 2203, the action id, 3 and an
            // empty string together with the payload; obj_eventms comes back as an output and is
            // only disposed below.
            int_reterrorcode = obj_encommon.addevent("22", id, "2203", str_actionid, 3, "", str_data, out obj_eventms, out ifsynconline);
            // Any nonzero code from addevent is turned into the single value 221071, so the caller
            // cannot see the original code.
            if (int_reterrorcode != 0)
            {
                int_reterrorcode = 221071;       //error code 22E1071.5 event creation failure
                return int_reterrorcode;
            }
            // On success both helper objects are disposed and 0 is returned.
            if (obj_eventms != null)
            {
                obj_eventms.Dispose();
            }
            obj_eventms = null;
            obj_encommon.Dispose();
            obj_encommon = null;
            return int_reterrorcode;
        }

        /// <summary>
        /// Only the explicit path (disposedStatus true) releases anything: the references are
        /// cleared, the DataSet is disposed and IsDisposed is set. The finalizer passes false, so
        /// it changes nothing and IsDisposed stays false.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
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

        public void Dispose()
        {
            Dispose(true);
            // SuppressFinalize keeps the finalizer from running after an explicit Dispose has
            // already cleaned up.
            GC.SuppressFinalize(this);
        }

        // Use C# destructor syntax for finalization code.
        ~moduleevent()
        {
            // Passes false because other managed objects may already have been collected during
            // finalization.
            Dispose(false);
        }
        #endregion
    }
}
