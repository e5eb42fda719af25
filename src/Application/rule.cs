/*
 * Loads one messaging rule from portal_msg_rule_master, manages the rows that hang off it, and
 * moves the whole rule in and out of XML. The dependent rows are sources, destinations and their
 * parameter maps, condition parameters, actions and rule parameters. A caller sets db and
 * loggedinuser, then fills the rule with load or datarow; the read-only properties and most
 * mutating methods go through the single row held in obj_dataset, chiefly through id. Until a row
 * is present, ifexists is false and the guarded methods return 808 or 825 without touching the
 * database. Successful changes raise an event through eventms whose payload is the current row
 * turned into XML. export writes an Object document with Rule, Conditions, Destinations, Actions
 * and Parameters sections, and import reads that same layout back, deleting any rule with the same
 * id and recreating it step by step. Results are integer codes in which 0 means success and any
 * other value is returned at once to the caller.
 */
using System;
using System.Linq;
using System.Data;
using System.Xml;
using Fendetec.Util;
using Fendetec.Global;
using Fendetec.Security;
using Fendetec.Messaging;
namespace Fendetec.Application
{
    /// <summary>
    /// One instance wraps at most one rule row. Every query is built as SQL text from obj_db's
    /// database prefixes and lock hints, so obj_db must be set before any method that reads or
    /// writes data.
    /// </summary>
    public class rule:IDisposable,IFendetecObject 
    {
        /// <summary>
        /// Supplies configdb, sessiondb and defaultdb name prefixes, the nolock, rowlock and dblock
        /// hints pasted into each statement, and the GetDataSet, GetSingleValue and Execute calls.
        /// It is handed on to every helper object this class creates.
        /// </summary>
        karomidb obj_db;
        /// <summary>
        /// Its user_kid seeds getuniquenumber when new destination and trigger ids are made, so
        /// adding sources or destinations needs a logged-in user. It is also passed to every helper
        /// object and used to map creators on import.
        /// </summary>
        user obj_user;
        /// <summary>
        /// Holds one table whose row 0 is the rule; its columns follow the order in
        /// selectedcolumns, and each property reads them by position.
        /// </summary>
        DataSet obj_dataset;
        /// <summary>
        /// Write-only context values. The version id is passed to new source and destination
        /// objects and to karomisql; the module id is passed only to karomisql.
        /// </summary>
        string str_moduleid,str_versionid;
        /// <summary>
        /// Leaves every field unset; db and loggedinuser must be assigned before any method that
        /// queries the database.
        /// </summary>
        public rule()
        {
        }
        #region properties
        /// <summary>
        /// Shared database access object. Dispose drops the reference but does not dispose the
        /// object itself.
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
        /// User on whose behalf events are raised and ids are generated; shared, not disposed, by
        /// this class.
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
        /// Has no getter, so the value is only reachable through the calls that pass it on.
        /// </summary>
        public string versionid
        {
            set
            {
                str_versionid = value;
            }
        }
        /// <summary>
        /// Used only when createsql configures karomisql.
        /// </summary>
        public string moduleid
        {
            set
            {
                str_moduleid = value;
            }
        }
        #endregion
        /// <summary>
        /// Sets the rule object from a row of a parent dataset
        /// </summary>
        /// <param name="obj_parentdataset"></param>
        /// <param name="obj_row"></param>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Clone copies the parent's schema without its rows, so after ImportRow the new
            // dataset holds exactly one row: the one given. Later changes to the parent's rows do
            // not reach this copy.
            obj_dataset = obj_parentdataset.Clone();
            // The row is imported into the first table, so the parent's first table must have the
            // column order that selectedcolumns produces, or the properties read the wrong
            // columns.
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        /// <summary>
        /// Raises the event using the rule attributes
        /// </summary>
        /// <param name="str_actionid"></param>
        /// <returns></returns>
        public int raisevent(string str_actionid)
		{
			// Starts at -1 but is overwritten by addevent's result before it is ever returned.
			int int_retval=-1;
            string str_xml="";
            bool bool_queued = false;
            // Serialises row 0 of the loaded rule under the name "rule"; with no loaded row,
            // Rows[0] throws before any event is built.
            xform.converttoxform(obj_dataset.Tables[0].Rows[0], "rule", out str_xml);
            // The event envelope nests the row XML inside model, with the rule id as objectid and
            // the caller's action id. Every public change in this class passes its own action code
            // here, for example "21E0045" after edit.
            string str_eventxml = "<Event><source><objectid>"+id+"</objectid><objecttype>2107</objecttype><actionid>"+str_actionid+"</actionid><model>" + str_xml + "</model></source></Event>";
            eventms obj_eventms = null;
            eventms obj_event = new eventms();
            obj_event.db = obj_db;
            obj_event.loggedinuser = obj_user;
            // eventms receives the same db and user as this rule. Any nonzero result from addevent
            // is replaced by 221071, and the method returns at once.
            int_retval = obj_event.addevent("21",id, "2107", str_actionid, 3, "", str_eventxml, out obj_eventms, out bool_queued);
            if (int_retval != 0)
            {
                int_retval = 221071;
                return int_retval;
            }
            // addevent may hand back a created event object in obj_eventms; it is disposed here
            // together with the eventms instance that made it.
            if (obj_eventms != null)
            {
                obj_eventms.Dispose();
            }
            obj_eventms = null;
            obj_event.Dispose();
            obj_event = null;
            // Reaches here only when addevent returned 0, so a normal return is 0.
            return int_retval;
        }
        /// <summary>
        /// The select list fixes the column positions used by the properties: 0 source_objecttype,
        /// 1 source_objectid, 2 event_type_id, 3 event_name, 4 event_help, 5 isactive, 6 event_xml,
        /// 7 user_lastname, 8 created_date, 9 relationship_id, 10 action_id, 11 event_sql, 12
        /// isinternal, 13 created_by, 14 count. Inserting or reordering a column shifts every
        /// property after it. Column 7 has no property.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                return "portal_msg_rule_master.source_objecttype,portal_msg_rule_master.source_objectid,portal_msg_rule_master.event_type_id,portal_msg_rule_master.event_name,portal_msg_rule_master.event_help,portal_msg_rule_master.isactive,portal_msg_rule_master.event_xml,portal_user.user_lastname,portal_msg_rule_master.created_date created_date,portal_msg_rule_master.relationship_id,portal_msg_rule_master.action_id,portal_msg_rule_master.event_sql,portal_msg_rule_master.isinternal,portal_msg_rule_master.created_by,portal_msg_rule_master.count";
            }
        }

        /// <summary>
        /// Sets the rule object from database
        /// </summary>
        /// <param name="str_id"></param>
        /// <returns></returns>
        public int load(string str_id)
        {
            // Fills obj_dataset from the master table joined to the creator's user row, replacing
            // whatever row was held before.
            string str_sql;
            int int_retval=-1;
             try
            {
                // Because this is an inner join, a rule whose created_by has no matching
                // portal_user row returns no row, and ifexists stays false. The id filter sits in
                // the ON clause, which for an inner join selects the same rows as a WHERE would.
                // The rule table comes from configdb and the user table from sessiondb.
                str_sql = " select " + selectedcolumns +" from " + obj_db.configdb + "portal_msg_rule_master portal_msg_rule_master " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid = portal_msg_rule_master.created_by  and portal_msg_rule_master.event_type_id = '" + sqlescape(str_id) + "' ";
                 // An unknown id yields an empty table rather than an error, so callers must check
                 // ifexists as well as the return code. The return code alone does not show
                 // whether the rule was found.
                 int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and then rethrown unchanged, so callers see them; the
                // private import helpers below log instead of rethrowing.
                errorlogger.logerror(ex);
                throw;
            }
             return int_retval;
        }

        /// <summary>
        /// Checks if the object exists
        /// </summary>
        public bool ifexists
        {
            get
            {
                // Only row 0 is ever read. A loaded but empty result counts as not existing, the
                // same as never loading.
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
        /// <summary>
        /// returns the source object type
        /// </summary>
        public string objecttype
        {
            get
            {
                // Each property returns null when no rule is loaded. A database NULL becomes an
                // empty string through ToString, so null and "" mean different things.
                if (this.ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// returns the source object id
        /// </summary>
        public string objectid
        {
            get
            {
                if (this.ifexists)
                {
                    // Source object id, column 1; exported as soureobjectid.
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// returns rule id
        /// </summary>
        public string id
        {
            get
            {
                if (this.ifexists)
                {
                    // event_type_id, column 2. It is the key in every WHERE clause this class
                    // builds and the objectid of every event it raises.
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// returns rule name
        /// </summary>
        public string name
        {
            get
            {
                if (this.ifexists)
                {
                    // event_name, column 3; edit keeps it unique among rules.
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// returns rule description
        /// </summary>
        public string description
        {
            get
            {
                if (this.ifexists)
                {
                    // event_help, column 4.
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// return rule Active status
        /// </summary>
        public string isactive
        {
            get
            {
                if (this.ifexists)
                {
                    // Returned as text; edit takes it as an int and writes it unquoted.
                    return obj_dataset.Tables[0].Rows[0][5].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// returns rule xml
        /// </summary>
        public string rulexml
        {
            get
            {
                if (this.ifexists)
                {
                    // event_xml, column 6.
                    return obj_dataset.Tables[0].Rows[0][6].ToString();
                }
                return null;
            }
        }
        public string createddate
        {
            get
            {
                if (this.ifexists)
                {
                    // Column 8. Column 7, the creator's last name, is skipped.
                    return obj_dataset.Tables[0].Rows[0][8].ToString();
                }
                return null;
            }
        }
        public string relationshipid
        {
            get
            {
                if (this.ifexists)
                {
                    // Column 9; written by edit from its relationship argument.
                    return obj_dataset.Tables[0].Rows[0][9].ToString();
                }
                return null;
            }
        }
        public string actionid
        {
            get
            {
                if (this.ifexists)
                {
                    // Column 10.
                    return obj_dataset.Tables[0].Rows[0][10].ToString();
                }
                return null;
            }
        }
        public string eventsql
        {
            get
            {
                if (this.ifexists)
                {
                    // event_sql, column 11; it is what createsql writes.
                    return obj_dataset.Tables[0].Rows[0][11].ToString();
                }
                return null;
            }
        }
        public string isinternal
        {
            get
            {
                if (this.ifexists)
                {
                    // Column 12; exported but not read back by import.
                    return obj_dataset.Tables[0].Rows[0][12].ToString();
                }
                return null;
            }
        }
        public string createdby
        {
            get
            {
                if (this.ifexists)
                {
                    // Column 13, the creator's user id; exported as createdby.
                    return obj_dataset.Tables[0].Rows[0][13].ToString();
                }
                return null;
            }
        }
        public int count
        {
            get
            {
                if (this.ifexists)
                {
                    // Goes through text and Convert.ToInt32, so a stored 12 gives 12, while a NULL
                    // column becomes "" and throws FormatException. updatecondition writes this
                    // column, but the value here changes only after the next load.
                    return System.Convert.ToInt32(obj_dataset.Tables[0].Rows[0][14].ToString());
                }
                // 0 when no rule is loaded, which is indistinguishable from a stored count of
                // zero.
                return 0;
            }
        }
        /// <summary>
        /// Gets the trigger actions of an object type
        /// </summary>
        /// <param name="str_objecttype"></param>
        /// <param name="int_type"></param>
        /// <param name="obj_ds"></param>
        /// <returns></returns>
        public int load_triggeraction(string str_objecttype, int int_type, out DataSet obj_ds)
        {
            // Lists the actions defined for a given object type; the query does not depend on any
            // loaded rule.
            int int_retval = -1;
            try
            {
                // Reads from defaultdb rather than configdb, unlike the rule tables.
                string str_sql = "select action_id,action_name,action_desc  from " + obj_db.defaultdb + "portal_msg_actions portal_msg_actions  " + obj_db.nolock + " where object_type = '" + sqlescape(str_objecttype) + "'";
                int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }
            return int_retval;
        }
        /// <summary>
        /// Edits the rule
        /// </summary>
        /// <param name="str_name"></param>
        /// <param name="str_descr"></param>
        /// <param name="int_isactive"></param>
        /// <param name="str_objectid"></param>
        /// <param name="str_objecttype"></param>
        /// <param name="str_relationshipid"></param>
        /// <param name="str_actionid"></param>
        /// <returns></returns>
        public int edit(string str_name, string str_descr, int int_isactive,string str_objectid,string str_objecttype, string str_relationshipid,string str_actionid)
        {
            // Updates the loaded rule's master row, reloads it, then raises event 21E0045. The
            // result is the first failing step's code, or raisevent's result when every step
            // succeeds.
            int int_retval = -1;
            try
            {
                string str_sql;
                // The checks run in a fixed order, so with several bad inputs only the first code
                // is returned: 808 no rule loaded, 803 name, 804 description, 805 active flag, 802
                // object id, 801 object type. The relationship id and action id are not checked.
                if (!this.ifexists)
                {
                    return 808;
                }
                if (!glbfunctions.ValidateParameter(str_name, true, true, true, 50))
                {
                    return 803;
                }
                if (!glbfunctions.ValidateParameter(str_descr, true, false, true, 500))
                {
                    return 804;
                }
                // The active flag is validated as text, for example 1 becomes "1", with the same
                // limit as the description.
                if (!glbfunctions.ValidateParameter(int_isactive.ToString(), true, true, true, 500))
                {
                    return 805;
                }
                if (!glbfunctions.ValidateParameter(str_objectid, true, true, true, 30))
                {
                    return 802;
                }
                if (!glbfunctions.ValidateParameter(str_objecttype, true, true, true, 30))
                {
                    return 801;
                }

                // Counts other rules with the same name. Excluding the rule's own id lets a rule
                // be saved again under its current name, while a name held by any other rule gives
                // 809.
                str_sql = "select count(event_name) from " + obj_db.configdb + "portal_msg_rule_master  " + obj_db.nolock + " where event_name = '" + str_name.Replace("'", "''") + "' and event_type_id != '" + sqlescape(this.id) + "' ";
                string str_count;
                int_retval = obj_db.GetSingleValue(str_sql, 0, out str_count);
                // GetSingleValue fills str_count from column 0 of the first row; the count must
                // parse as an integer.
                if (System.Convert.ToInt32(str_count) > 0)
                {
                    return 809;
                }
                // The columns set are event_name, event_help, isactive, source_objectid,
                // relationship_id and action_id, keyed on the loaded id. Name and help use N''
                // literals so Unicode text is kept, and quotes inside them are doubled.
                str_sql = "update " + obj_db.configdb + "portal_msg_rule_master  " + obj_db.rowlock + "  set event_name = N'" + str_name.Replace("'", "''") + "', event_help = N'" + str_descr.Replace("'", "''") + "',isactive = " + int_isactive + ",source_objectid = '" + sqlescape(str_objectid)+"',relationship_id = '"+sqlescape(str_relationshipid)+"',action_id = '"+sqlescape(str_actionid)+"' where event_type_id = '" + sqlescape(this.id) + "' ";
                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                // The reload must come before raisevent, because the event payload is built from
                // obj_dataset; without it the event would carry the values from before the update.
                int_retval = this.load(id);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                int_retval=this.raisevent("21E0045");
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }
            return int_retval;
        }
        /// <summary>
        /// create event sql
        /// </summary>
        /// <returns></returns>
        public int createsql()
        {
            // Starts empty and is written into event_sql by the update after the using block.
            string str_eventsql = "";
            int int_retval = -1;
            // karomisql receives the rule's db, user, version, module, relationship, object id and
            // object type, plus the table and key names, and is disposed when the block ends.
            using (karomisql obj_sql = new karomisql())
            {
                obj_sql.db = obj_db;
                obj_sql.loggedinuser = obj_user;
                obj_sql.versionid = str_versionid;
                obj_sql.moduleid = str_moduleid;
                obj_sql.relationshipid = relationshipid;
                obj_sql.objectid = objectid;
                obj_sql.objecttype = objecttype;
                obj_sql.includeid = 1;
                obj_sql.columntable = "";
                obj_sql.conditiontable = "portal_msg_rule_defparam";
                obj_sql.ordertable = "";
                obj_sql.primarykey = "event_type_id";
                obj_sql.primarytable = "portal_msg_rule_master";
            }

            // Stores str_eventsql in event_sql for the row keyed by id, with the text inside an
            // N'' literal and its quotes doubled. The Execute result is not kept.
            obj_db.Execute("update " + obj_db.configdb + "portal_msg_rule_master " + obj_db.rowlock + " set event_sql=N'" + str_eventsql.Replace("'", "''") + "' where event_type_id='" + sqlescape(id) + "'");
            return int_retval;
        }
        /// <summary>
        /// Deletes the rule and its dependencies
        /// </summary>
        /// <returns></returns>
        public int delete()
        {
            // Removes the master row and the rows that depend on it, then raises 21E0047. Any
            // nonzero Execute result stops the sequence and leaves the later tables as they were.
            string str_sql="";
            int int_retval = -1;
            try
            {
                // An unloaded rule returns 808 before any statement runs.
                if (!this.ifexists)
                {
                    return 808;
                }
                //CLEANUP DEPENDENCIES

                str_sql = "delete from " + obj_db.configdb + "portal_msg_rule_master  " + obj_db.rowlock + " where event_type_id ='" + sqlescape(this.id) + "'";
                // The master row goes first. The later statements still work because this.id reads
                // the in-memory row, which is not reloaded.
                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                {
                    return int_retval;
                }

                // Removes the link row that export's getversion reads; without it, an export of a
                // rule with this id would produce no XML.
                str_sql = "delete from " + obj_db.configdb + "appl_link_data  " + obj_db.rowlock + " where link_data ='" + sqlescape(this.id) + "'";
                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                {
                    return int_retval;
                }

               // Destination parameters are found through portal_msg_rule_dest, so this must run
               // while the dest rows still exist. Deleting dest first would leave these rows
               // unmatched.
               str_sql = "delete from " + obj_db.configdb + "portal_msg_rule_destparam " + obj_db.rowlock + " where destination_id in (select destination_id from " + obj_db.configdb + "portal_msg_rule_dest " + obj_db.dblock + " where event_type_id = '" + sqlescape(this.id) + "')";
                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                {
                    return int_retval;
                }

               // Source parameters hang off trigger_id in portal_msg_rule_rules, so they are
               // removed before those rows.
               str_sql = "delete from " + obj_db.configdb + "portal_msg_rule_srcparam " + obj_db.rowlock + " where source_id in (select trigger_id from " + obj_db.configdb + "portal_msg_rule_rules " + obj_db.dblock + " where event_type_id = '" + sqlescape(this.id) + "')";
                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                {
                    return int_retval;
                }

               str_sql = "delete from " + obj_db.configdb + "portal_msg_rule_rules  " + obj_db.rowlock + " where event_type_id ='" + sqlescape(this.id) + "'";
                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                {
                    return int_retval;
                }

               // Data map rows are also reached through portal_msg_rule_dest and so must run
               // before the dest delete that follows.
               str_sql = "delete from " + obj_db.configdb + "portal_msg_rule_datamap " + obj_db.rowlock + " where destination_id in (select destination_id from " + obj_db.configdb + "portal_msg_rule_dest " + obj_db.dblock + " where event_type_id = '" + sqlescape(this.id) + "')";
                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                {
                    return int_retval;
                }

               str_sql = "delete from " + obj_db.configdb + "portal_msg_rule_dest  " + obj_db.rowlock + " where event_type_id ='" + sqlescape(this.id) + "'";
                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                {
                    return int_retval;
                }

                // The event is built from the row still held in memory, so it carries the deleted
                // rule's values.
                int_retval = this.raisevent("21E0047");
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }
            return int_retval;
        }
        
        /// <summary>
        /// adds a destination object
        /// </summary>
        /// <param name="str_ruleid"></param>
        /// <param name="str_destobjid"></param>
        /// <param name="str_destobjtype"></param>
        /// <param name="str_actionid"></param>
        /// <param name="str_xpath"></param>
        /// <param name="str_destname"></param>
        /// <param name="obj_destination"></param>
        /// <returns></returns>
        public int adddestinationobj(string str_ruleid,string str_destobjid,string str_destobjtype,string str_actionid,string str_xpath,string str_destname,out destination obj_destination)
        {
            // Makes a new destination id from the logged-in user's user_kid and hands everything
            // to the overload that takes an explicit id.
            int int_retval = -1;
            string str_destinationid = "";
            try
            {
                // Needs loggedinuser to be set; a null user throws here, and the exception is
                // logged and rethrown.
                str_destinationid = glbfunctions.getuniquenumber(obj_user.user_kid);
                int_retval = this.adddestinationobj(str_destinationid, str_ruleid, str_destobjid, str_destobjtype, str_actionid, str_xpath, str_destname, out obj_destination);
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }
            return int_retval;
        }
        /// <summary>
        /// Adds an destination.
        /// </summary>
        /// <param name="str_destinationid"></param>
        /// <param name="str_ruleid"></param>
        /// <param name="str_destobjid"></param>
        /// <param name="str_destobjtype"></param>
        /// <param name="str_actionid"></param>
        /// <param name="str_xpath"></param>
        /// <param name="str_destname"></param>
        /// <param name="obj_destination"></param>
        /// <returns></returns> 
        public int adddestinationobj(string str_destinationid,string str_ruleid, string str_destobjid, string str_destobjtype, string str_actionid, string str_xpath, string str_destname, out destination obj_destination)
        {
            // Set first so the out value is null on every early return.
            obj_destination = null;
            // Checks run in order: 808 rule not loaded, 810 rule id, 811 destination object id,
            // 815 destination name. The object type, action id and xpath are not validated.
            if (!this.ifexists)
            {
                return 808;
            }
            if (!glbfunctions.ValidateParameter(str_ruleid, true, true, true, 50))
            {
                return 810;
            }
            if (!glbfunctions.ValidateParameter(str_destobjid, true, true, true, 50))
            {
                return 811;
            }
            if (!glbfunctions.ValidateParameter(str_destname, true, true, true, 50))
            {
                return 815;
            }

            int int_retval = -1;
            try
            {
                // The row is written under str_ruleid as given by the caller, not this.id. import
                // passes the id from the XML, which after addrule is also the loaded id. The xpath
                // and name use N'' literals with doubled quotes.
                string str_sql = "insert into " + obj_db.configdb + "portal_msg_rule_dest   " + obj_db.rowlock + " (Event_type_id,dest_objectid,dest_objecttype,action_id,xpath,destination_id,destination_name) values ('" + sqlescape(str_ruleid) + "','" + sqlescape(str_destobjid) + "','" + sqlescape(str_destobjtype) + "','" + sqlescape(str_actionid) + "',N'" + str_xpath.Replace("'", "''") + "','" + sqlescape(str_destinationid) + "',N'" + str_destname.Replace("'", "''") + "')";

                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                 // The event describes this loaded rule, whatever str_ruleid was.
                 int_retval = this.raisevent("21E0051");
                 if (int_retval != 0)
                 {
                     return int_retval;
                 }
                // Created only after both the insert and the event succeed. It is loaded by the id
                // just inserted, and it is returned even when that load reports a nonzero code.
                obj_destination = new destination();
                obj_destination.db = obj_db;
                obj_destination.loggedinuser = obj_user;
                obj_destination.versionid = str_versionid;
                int_retval = obj_destination.load(str_destinationid);
            }
            catch (Exception ex)
            {

                errorlogger.logerror(ex);
                throw;
            }
            return int_retval;
        }
        /// <summary>
        /// Adds source object
        /// </summary>
        /// <param name="str_ruleid"></param>
        /// <param name="str_triggername"></param>
        /// <param name="str_xpath"></param>
        /// <param name="str_actionid"></param>
        /// <param name="obj_source"></param>
        /// <returns></returns> 
        public int addsourceobj(string str_ruleid,  string str_triggername, string str_xpath, string str_actionid, out source obj_source)
        {
            // Inserts a trigger (source) row for a rule, raises 21E0049 and returns the loaded
            // source object.
            int int_retval=-1;
            string str_sql;
            string str_triggerid = "";
            obj_source = null;
            // The trigger id is generated before the existence check, so a null loggedinuser
            // throws even when the rule is not loaded.
            str_triggerid = glbfunctions.getuniquenumber(obj_user.user_kid);
            // Check order and codes: 808 rule not loaded, 810 rule id, 818 generated trigger id,
            // 819 trigger name, 820 action id. Ids here allow 30 characters, while destinations
            // allow 50.
            if (!this.ifexists)
            {
                return 808;
            }
            if (!glbfunctions.ValidateParameter(str_ruleid, true, true, true, 30))
            {
                return 810;
            }
            if (!glbfunctions.ValidateParameter(str_triggerid, true, true, true, 30))
            {
                return 818;
            }            
            if (!glbfunctions.ValidateParameter(str_triggername, true, true, true, 50))
            {
                return 819;
            }
            if (!glbfunctions.ValidateParameter(str_actionid, true, true, true, 30))
            {
                return 820;
            }
            try
            {
                // trigger_id becomes the source_id that delete uses to clear
                // portal_msg_rule_srcparam.
                str_sql = "insert into " + obj_db.configdb + "portal_msg_rule_rules " + obj_db.rowlock + " (event_type_id,trigger_id,xpath,trigger_name,action_id) values ('" + sqlescape(str_ruleid) + "','" + sqlescape(str_triggerid) + "',N'" + str_xpath.Replace("'", "''") + "',N'" + str_triggername.Replace("'", "''") + "','" + sqlescape(str_actionid) + "')";
                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                int_retval = this.raisevent("21E0049");
                if (int_retval != 0)
                {
                    return int_retval;
                }
                // Only reached after the insert and event both return 0.
                obj_source = new source();
                obj_source.db = obj_db;
                obj_source.loggedinuser = obj_user;
                obj_source.versionid = str_versionid;
                int_retval= obj_source.load(str_triggerid);
            }
            catch (Exception ex)
            {

                errorlogger.logerror(ex);
                throw;
            }
            return int_retval;
        }
        /// <summary>
        /// Displays items in a dataset
        /// </summary>
        public int getsource(string str_search, string str_moduleid, out DataSet obj_dataset)
        {
            // The out parameter named obj_dataset hides the field inside this method, so the list
            // result never replaces the rule's own row.
            obj_dataset = null;
            sourcelist obj_list = null;
            obj_list = new sourcelist();
            obj_list.db = obj_db;
            obj_list.loggedinuser = obj_user;
            // The caller's module id is passed as the list's object type; getdestinationxml passes
            // the rule's objecttype here.
            obj_list.objecttype = str_moduleid;
            // Items are fetched for the loaded rule's id with the given search text. An empty
            // search is what export uses to get all of them.
            int int_retval = obj_list.getitems(this.id, str_search, out obj_dataset);
            if (obj_list != null)
            {
                obj_list.Dispose();
            }
            obj_list = null;
            return int_retval;

        }
        /// <summary>
        /// Displays items in a dataset
        /// </summary>
        public int getdestination(string str_search, string str_moduleid, out DataSet obj_dataset)
        {
            // As in getsource, the out parameter hides the field of the same name, so the loaded
            // rule row is left alone.
            obj_dataset = null;
            destinationlist obj_list = null;
            obj_list = new destinationlist();
            obj_list.db = obj_db;
            obj_list.loggedinuser = obj_user;
            obj_list.objecttype = str_moduleid;
            // The column positions of this list's rows are what getdestinationxml relies on: 0 id,
            // 1 name, 2 xpath, 3 action, 4 destination object id, 5 event type id, 6 destination
            // object type.
            int int_retval = obj_list.getitems(this.id, str_search, out obj_dataset);
            if (obj_list != null)
            {
                obj_list.Dispose();
            }
            obj_list = null;
            return int_retval;
        }
        public int getdestination(out string str_destinationid)
        {
            string str_sql;
            int int_retval = -1;
            try
            {
                // There is no ORDER BY, so when a rule has several destinations, the one returned
                // depends on the row order the database gives.
                str_sql = "Select destination_id from " + obj_db.configdb + "portal_msg_rule_dest " + obj_db.nolock + " where event_type_id = '" + sqlescape(this.id) + "'";
                int_retval = obj_db.GetSingleValue(str_sql, 0, out str_destinationid);
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }
            return int_retval;
        }
        /// <summary>
        /// Add a rule parameter
        /// </summary>
        /// <param name="str_parameterid"></param>
        /// <param name="str_condtype"></param>
        /// <param name="str_condtxt"></param>
        /// <param name="str_condextend"></param>
        /// <param name="int_condorder"></param>       
        /// <param name="str_condexttype"></param>
        /// <returns></returns>
        public int addparameter(string str_parameterid, string str_condtype, string str_condtxt, string str_condextend, int int_condorder, string str_condexttype)
        {
            // Returns 825 when no rule is loaded, rather than the 808 used elsewhere.
            if (!this.ifexists)
            {
                return 825;
            }
            // The parameter id must pass with a 50 character limit or 816 is returned. Condition
            // type and condition text both return 826, so that code alone does not say which one
            // failed; 828 is the extend value and 829 its type.
            if (!glbfunctions.ValidateParameter(str_parameterid, true, true, true, 50))
            {
                return 816;
            }
            if (!glbfunctions.ValidateParameter(str_condtype, false, false, true, 50))
            {
                return 826;
            }
            if (!glbfunctions.ValidateParameter(str_condtxt, false, false, true, 50))
            {
                return 826;
            }
            if (!glbfunctions.ValidateParameter(str_condextend, false, false, true, 50))
            {
                return 828;
            }
            if (!glbfunctions.ValidateParameter(str_condexttype, false, false, true, 50))
            {
                return 829;
            }
            int int_retval;
            string str_sql = "";
            try
            {
                int_retval = -1;
                // Always keyed on the loaded id. The text values go in N'' literals with doubled
                // quotes, while condition_order is an int pasted in bare, for example 3 becomes
                // ,3,.
                str_sql = "insert into " + obj_db.configdb + "portal_msg_rule_defparam " + obj_db.rowlock + " (event_type_id,parameter_id,condition_type,condition_text,condition_extend,condition_order,cond_exttype) values ('" + sqlescape(this.id) + "',N'" + str_parameterid.Replace("'", "''") + "',N'" + str_condtype.Replace("'", "''") + "',N'" + str_condtxt.Replace("'", "''") + "',N'" + str_condextend.Replace("'", "''") + "'," + int_condorder + ",N'"+str_condexttype.Replace("'", "''")+"')";
                int_retval = obj_db.Execute(str_sql);
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }
            return int_retval;
        }
        /// <summary>
        /// gets condition
        /// </summary>
        /// <param name="obj_dataset"></param>
        /// <returns></returns>
        public int getcondition(out DataSet obj_dataset)
        {
            // Like the list methods, the out parameter hides the field, so the loaded rule row is
            // not replaced.
            obj_dataset = null;
            string str_sql;
            int int_retval=-1;
            try
            {
                // The literal '' in column 1 keeps the later columns at the positions
                // getconditionxml reads: 0 parameter_id, 2 condition_type up to 12 searchable.
                // Rows are sorted by condition_order.
                str_sql = "Select parameter_id,'',condition_type,condition_text,condition_extend,cond_exttype,condition_order,isdefault,cond_sql,cond_type,from_date,to_date,searchable from " + obj_db.configdb + "portal_msg_rule_defparam " + obj_db.nolock + " where event_type_id = '" + sqlescape(this.id) + "' order by condition_order";
                int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }
            return int_retval;
        }
        /// <summary>
        /// Removes all the rule parameters
        /// </summary>
        /// <returns></returns>
        public int truncate()
        {
            // Clears every condition parameter row of the loaded rule; 825 when none is loaded.
            int int_retval = -1;
            if (!this.ifexists)
            {
                return 825;
            }
            string str_sql = "";
            try
            {
                str_sql = "delete from " + obj_db.configdb + "portal_msg_rule_defparam " + obj_db.rowlock + " where event_type_id = '" + sqlescape(this.id) + "' ";
                int_retval = obj_db.Execute(str_sql);
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }
            return int_retval;
        }
        /// <summary>
        /// Update condition count to master table
        /// </summary>
        /// <param name="int_count"></param>
        /// <returns></returns>
        public int updatecondition(int int_count)
        {
            // Writes the count column of the master row. The count property keeps showing the old
            // value until the rule is loaded again.
            int int_retval = -1;
            string str_sql = "";
            try
            {
                if (!this.ifexists)
                {
                    return 808;
                }
                str_sql = "update " + obj_db.configdb + "portal_msg_rule_master  " + obj_db.rowlock + "  set count = " + int_count + " where event_type_id = '" + sqlescape(this.id) + "' ";
                int_retval = obj_db.Execute(str_sql);
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }
            return int_retval;
        }
        /// <summary>
        /// xml import
        /// </summary>
        /// <param name="str_xml"></param>
        /// <returns></returns>
        public int import(string str_xml)
        {
            // Recreates a rule from XML that export produced. It returns the first failing code,
            // or raisevent's result for event 21E0111 when every step succeeds.
            int retval = -1;
            try
            {
                // These locals hide the field str_versionid; the version read from the XML is
                // passed to addrule explicitly, not stored on the object.
                string str_ruleid = "", str_versionid = "";
                XmlDocument xmldoc = new XmlDocument();
                // With no resolver, external DTDs and entities named in the document are not
                // fetched while parsing.
                xmldoc.XmlResolver = null;
                xmldoc.LoadXml(str_xml);
                System.Xml.XmlNode node;
                // Takes the first Object element anywhere in the document, and reads its id and
                // versionid attributes; for example, <Object id="R1" versionid="V1"> loads "R1".
                node = xmldoc.SelectSingleNode("//Object");
                xmlutil.getattribute(null, node, "id", out str_ruleid);
                xmlutil.getattribute(null, node, "versionid", out str_versionid);
                // A load failure stops the import. A rule that is simply absent is not a failure,
                // so it falls through to addrule.
                retval = this.load(str_ruleid);
                if (retval != 0)
                {
                    return retval;
                }
                // An existing rule is removed with all its dependents before being added again, so
                // the import replaces rather than merges.
                if (this.ifexists)
                {
                    retval = this.delete();
                }
                // addrule creates the rule under str_ruleid and reloads it, so the later steps
                // work on the new row.
                retval = this.addrule(xmldoc, str_ruleid, str_versionid);
                if (retval != 0)
                {
                    return retval;
                }
                
                // The result of delete is not passed on.
                retval=this.raisevent("21E0111");
               
                // The references are cleared only on the normal path; an exception leaves them to
                // go out of scope.
                xmldoc = null;
                node = null;
            }
            catch (Exception ex)
            {
                // Unlike the public methods above, the exception is logged and not rethrown. The
                // caller gets -1.
                errorlogger.logerror(ex);
                // Only failures that escape the private helpers reach this catch, since those
                // helpers log and swallow their own exceptions.
                retval = -1;
            }
            return retval;
        }
        /// <summary>
        /// Same sequence as addrule, except the rule row is updated through edit instead of being
        /// created through a version.
        /// </summary>
        private int editrule(XmlDocument obj_xmldoc, string str_ruleid)
        {
            int retval = -1;
            try
            {
                
                // Rule details come first because each later step deletes and inserts by this.id,
                // which is only valid once that step has loaded or reloaded the rule.
                retval = this.getruledetails(obj_xmldoc, "Edit", "", "");
                if (retval != 0)
                {
                    return retval;
                }
                retval = this.addcondition(obj_xmldoc);
                if (retval != 0)
                {
                    return retval;
                }
                retval = this.adddestination(obj_xmldoc, str_ruleid);
                if (retval != 0)
                {
                    return retval;
                }
                retval = this.addaction(obj_xmldoc);
                if (retval != 0)
                {
                    return retval;
                }
                retval = this.addruleparameters(obj_xmldoc);

            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown; the caller gets whatever retval held at
                // that moment.
                errorlogger.logerror(ex);
            }
            return retval;
        }
        /// <summary>
        /// Order: master row through a version, then conditions, destinations, actions and rule
        /// parameters. Each step returns at once on a nonzero code.
        /// </summary>
        private int addrule(XmlDocument obj_xmldoc, string str_ruleid,string str_versionid)
        {
            int retval = -1;
            try
            {
                
                // "Add" makes getruledetails create the rule through a version object under the id
                // from the XML, so ids are kept across export and import.
                retval = this.getruledetails(obj_xmldoc, "Add", str_versionid,str_ruleid);
                if (retval != 0)
                {
                    return retval;
                }
                retval = this.addcondition(obj_xmldoc);
                if (retval != 0)
                {
                    return retval;
                }
                // Destinations take the XML's rule id as well, for the rule_dest rows they insert.
                retval = this.adddestination(obj_xmldoc, str_ruleid);
                if (retval != 0)
                {
                    return retval;
                }
                retval = this.addaction(obj_xmldoc);
                if (retval != 0)
                {
                    return retval;
                }
                retval = this.addruleparameters(obj_xmldoc);

            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return retval;
        }
        /// <summary>
        /// Reads the Rule element's attributes, then edits the loaded rule or adds a new one to the
        /// given version, depending on str_action.
        /// </summary>
        private int getruledetails(XmlDocument obj_xmldoc, string str_action, string str_versionid, string str_ruleid)
        {
            rule obj_rule;
            int retval = -1;
            string str_name = "";
            string str_help = "";
            string str_isactive = "";
            string str_soureobjectid = "";
            string str_sourceobjecttype = "";
            string str_createdby = "";
            string str_actionid = "";
            string str_parentid = "";
            string str_userid = "";
            try
            {
                // The attribute names must match those getrulexml writes, including soureobjectid.
                // isinternal, createddate, eventxml and eventsql are exported but not read here.
                System.Xml.XmlNode node = obj_xmldoc.SelectSingleNode("//Object/Rule");
                xmlutil.getattribute(null, node, "name", out str_name);
                xmlutil.getattribute(null, node, "eventhelp", out str_help);
                xmlutil.getattribute(null, node, "soureobjectid", out str_soureobjectid);
                xmlutil.getattribute(null, node, "sourceobjecttype", out str_sourceobjecttype);
                xmlutil.getattribute(null, node, "createdby", out str_createdby);
                xmlutil.getattribute(null, node, "relationshipid", out str_parentid);
                xmlutil.getattribute(null, node, "actionid", out str_actionid);
                xmlutil.getattribute(null, node, "isactive", out str_isactive);
                node = null;
                // Maps the exported creator to the user to record. It is used only on the Add
                // path, and it is "" if the lookup throws.
                str_userid = checkUserId(str_createdby);

                if (str_action == "Edit")
                {
                    // Convert.ToInt32 throws on a missing or non-numeric isactive; the catch below
                    // logs it and the method returns -1.
                    retval = this.edit(str_name, str_help, Convert.ToInt32(str_isactive), str_soureobjectid, str_sourceobjecttype, str_parentid, str_actionid);                    
                }
                else
                {
                    version obj_ver = new version();
                    obj_ver.db = obj_db;
                    obj_ver.loggedinuser = obj_user;
                    // The version must be loaded before addrule, since the rule is added to that
                    // version by id.
                    obj_ver.load(str_versionid);
                    retval = obj_ver.addrule(str_ruleid, str_name, str_help, Convert.ToInt32(str_isactive), str_soureobjectid, str_sourceobjecttype, str_userid, str_parentid, str_actionid, out obj_rule);
                    obj_ver.Dispose();
                    // Replaces this object's row with the newly created rule, so this.id now names
                    // it. The load's own return value is not kept; retval stays addrule's result.
                    load(obj_rule.id);
                }


            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return retval;
        }
        /// <summary>
        /// Replaces the rule's condition parameters with the Condition nodes in the XML.
        /// </summary>
        private int addcondition(XmlDocument obj_xmldoc)
        {
            string str_sql = "";
            int retval = -1;
            try
            {
                // All existing condition rows are deleted first, so the import leaves exactly the
                // XML's conditions.
                str_sql = "delete from  " + obj_db.configdb + "portal_msg_rule_defparam " + obj_db.rowlock + " where event_type_id = '" + sqlescape(this.id) + "'";
                retval = obj_db.Execute(str_sql);
                if (retval != 0)
                {
                    return retval;
                }
                XmlNodeList xmllist;
                xmllist = obj_xmldoc.SelectNodes("//Object/Conditions/Condition");
                // With no Condition nodes, retval stays the delete's result, normally 0.
                if (xmllist.Count > 0)
                {
                    foreach (System.Xml.XmlNode node in xmllist)
                    {
                        string str_paramid = "";
                        string str_condtype = "";
                        string str_condtext = "";
                        string str_condextend = "";
                        string str_order = "";
                        string str_condexttype = "";
                        xmlutil.getattribute(null, node, "parameterid", out str_paramid);
                        xmlutil.getattribute(null, node, "conditiontype", out str_condtype);
                        xmlutil.getattribute(null, node, "conditiontext", out str_condtext);
                        xmlutil.getattribute(null, node, "conditionextend", out str_condextend);
                        // The attribute is condition_order with an underscore, as getconditionxml
                        // writes it.
                        xmlutil.getattribute(null, node, "condition_order", out str_order);
                        xmlutil.getattribute(null, node, "condexttype", out str_condexttype);

                        // Every node is inserted even when an earlier insert failed, and retval
                        // holds only the last insert's code.
                        retval = this.addparameter(str_paramid, str_condtype, str_condtext, str_condextend, Convert.ToInt32(str_order), str_condexttype);
                    }
                }
                xmllist = null;
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return retval;
        }
        /// <summary>
        /// Adds or updates each Destination node in turn. retval holds the last node's result.
        /// </summary>
        private int adddestination(XmlDocument obj_xmldoc,string str_ruleid)
        {
            int retval = -1;
            try
            {
                XmlNodeList xmllist;
                xmllist = obj_xmldoc.SelectNodes("//Object/Destinations/Destination");
                if (xmllist.Count > 0)
                {
                    foreach (System.Xml.XmlNode node in xmllist)
                    {
                        retval = this.checkdestinationexists(node, str_ruleid);

                    }
                }
                else
                {
                    // With no Destination nodes nothing is run, so success is set directly.
                    retval = 0;
                }
                xmllist = null;
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return retval;
        }
        /// <summary>
        /// Looks up a destination by the id the XML carries, edits it if present or adds it under
        /// that same id otherwise, then rewrites its parameter map.
        /// </summary>
        private int checkdestinationexists(XmlNode obj_node, string str_ruleid)
        {
            string str_destinationid = "";
            destination obj_dest;
            int retval = -1;
            try
            {
                string str_objecttype = "";
                string str_objectname = "";
                string str_action = "";
                string str_xpath = "";
                string str_name = "";
                // The exported destination id is reused, so a destination that still exists is
                // updated in place rather than duplicated.
                xmlutil.getattribute(null, obj_node, "id", out str_destinationid);
                xmlutil.getattribute(null, obj_node, "destobjectid", out str_objectname);
                xmlutil.getattribute(null, obj_node, "destobjecttype", out str_objecttype);
                xmlutil.getattribute(null, obj_node, "actionid", out str_action);
                xmlutil.getattribute(null, obj_node, "xpath", out str_xpath);
                xmlutil.getattribute(null, obj_node, "name", out str_name);
                obj_dest = new destination();
                obj_dest.db = this.obj_db;
                obj_dest.loggedinuser = this.obj_user;
                retval = obj_dest.load(str_destinationid);
                if (retval != 0)
                {
                    return retval;
                }
                if (obj_dest.ifexists)
                {
                    // The edit passes name, object id, type and action; the xpath read above is
                    // used only when adding.
                    retval = obj_dest.edit(str_name, str_objectname, str_objecttype, str_action);
                }
                else
                {
                    destination obj_destination;
                    // Goes through the public add path, so the rule must be loaded and an event
                    // 21E0051 is raised for each new destination.
                    retval = this.adddestinationobj(str_destinationid, str_ruleid, str_objectname, str_objecttype, str_action, str_xpath, str_name, out obj_destination);
                    obj_dest = obj_destination;
                }
                if (retval != 0)
                {
                    return retval;
                }
                // Runs for both the edited and the added destination; any nonzero code from either
                // path returns before this point.
                retval = addparameters(obj_node, obj_dest);
                
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return retval;
        }
        private int addparameters(XmlNode obj_node, destination obj_dest)
        {
            string str_sql = "";
            int retval = -1;
            try
            {
                // Clears the destination's data map before adding the XML's pairs, so the result
                // matches the XML exactly.
                str_sql = "delete from  " + obj_db.configdb + "portal_msg_rule_datamap " + obj_db.rowlock + " where destination_id = '" + sqlescape(obj_dest.id) + "'";
                retval = obj_db.Execute(str_sql);
                if (retval != 0)
                {
                    return retval;
                }
                // The relative path reads Parameters only under this Destination node, not the
                // rule-level Parameters section.
                XmlNodeList params_list = obj_node.SelectNodes("Parameters/Parameter");
                if (params_list.Count > 0)
                {
                    foreach (System.Xml.XmlNode obj_paramxml in params_list)
                    {
                        string source_parameterid = "", destinationparameterid = "";
                        xmlutil.getattribute(null, obj_paramxml, "sourceparameterid", out source_parameterid);
                        xmlutil.getattribute(null, obj_paramxml, "destinationparameterid", out destinationparameterid);
                        // Each pair maps a source parameter id to a destination parameter id;
                        // retval holds only the last addmap result.
                        retval = obj_dest.addmap(source_parameterid, destinationparameterid);
                    }
                }
                params_list = null;
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return retval;
        }
        /// <summary>
        /// Replaces the rule's action rows with the Action nodes, using a condition helper for each
        /// insert.
        /// </summary>
        private int addaction(XmlDocument obj_xmldoc)
        {
            int retval = -1;
            string str_sql = "";
            try
            {
                // This table keys on event_id rather than event_type_id, but the value is still
                // the loaded id.
                str_sql = "delete from  " + obj_db.configdb + "portal_msg_rule_actions " + obj_db.rowlock + " where event_id = '" + sqlescape(this.id) + "'";
                retval = obj_db.Execute(str_sql);
                if (retval != 0)
                {
                    return retval;
                }
                XmlNodeList xmllist;
                xmllist = obj_xmldoc.SelectNodes("//Object/Actions/Action");
                condition obj_conditon = new condition();
                obj_conditon.db = obj_db;
                obj_conditon.loggedinuser = obj_user;
                if (xmllist.Count > 0)
                {
                    foreach (System.Xml.XmlNode node in xmllist)
                    {
                        string str_ischecked = "";
                        string str_actionid = "";
                        string str_order = "";
                        xmlutil.getattribute(null, node, "ischecked", out str_ischecked);
                        xmlutil.getattribute(null, node, "actionid", out str_actionid);
                        // columnindex becomes the integer order passed to addactions; it must be
                        // numeric or Convert.ToInt32 throws.
                        xmlutil.getattribute(null, node, "columnindex", out str_order);
                        
                        retval = obj_conditon.addactions(str_actionid, Convert.ToInt32(str_order), this.id, str_ischecked);
                    }
                }
                xmllist = null;
                // Disposed only on the normal path.
                obj_conditon.Dispose();
                obj_conditon = null;
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return retval;
        }
        /// <summary>
        /// Same pattern as addaction, for the rule-level parameter rows.
        /// </summary>
        private int addruleparameters(XmlDocument obj_xmldoc)
        {
            int retval = -1;
            string str_sql = "";
            try
            {
                str_sql = "delete from  " + obj_db.configdb + "portal_msg_rule_parameters " + obj_db.rowlock + " where event_id = '" + sqlescape(this.id) + "'";
                retval = obj_db.Execute(str_sql);
                if (retval != 0)
                {
                    return retval;
                }
                XmlNodeList xmllist;
                // Matches only Parameters that are direct children of Object, so destination
                // parameter lists nested in Destination nodes are not picked up.
                xmllist = obj_xmldoc.SelectNodes("//Object/Parameters/Parameter");
                condition obj_conditon = new condition();
                obj_conditon.db = obj_db;
                obj_conditon.loggedinuser = obj_user;
                if (xmllist.Count > 0)
                {
                    foreach (System.Xml.XmlNode node in xmllist)
                    {
                        string str_paramid = "";
                        string str_condition = "";
                        string str_order = "";
                        xmlutil.getattribute(null, node, "parameterid", out str_paramid);
                        xmlutil.getattribute(null, node, "condition", out str_condition);
                        xmlutil.getattribute(null, node, "columnindex", out str_order);
                        
                        // Arguments: parameter id, condition text, numeric column index and rule
                        // id.
                        retval = obj_conditon.addparameter(str_paramid, str_condition, Convert.ToInt32(str_order), this.id);
                    }
                }
                xmllist = null;
                obj_conditon.Dispose();
                obj_conditon = null;
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return retval;
        }
        /// <summary>
        /// Exports the rule as xml
        /// </summary>
        /// <param name="str_xml"></param>
        /// <returns></returns>
        public int export(out string str_xml)
        {
            // Stays empty when the rule has no appl_link_data row; the event is still raised in
            // that case.
            str_xml = "";
            int retval = -1;
            DataSet obj_ds = null;
            string str_rulexml = "";
            string str_conditionxml = "";
            string str_destxml = "";
            string str_actionxml = "";
            string str_parameterxml = "";
            try
            {
                // The link row supplies the version and object type written on the Object element.
                retval = this.getversion(out obj_ds);
                if (retval != 0)
                {
                    return retval;
                }
                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        // type comes from column 1 (object_type) and versionid from column 0
                        // (version_id), both of the first link row.
                        str_xml = "<Object id=\"" + glbfunctions.encodexml(this.id) + "\" type=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[0][1].ToString()) + "\" versionid=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[0][0].ToString()) + "\">";
                        //get rule xml
                        this.getrulexml(out str_rulexml);
                        // Sections are appended in the order Rule, Conditions, Destinations,
                        // Actions, Parameters. The section methods' return codes are ignored, so a
                        // failing section still appends its wrapper.
                        str_xml = str_xml + str_rulexml;
                        //get condition xml
                        this.getconditionxml(out str_conditionxml);
                        str_xml = str_xml + str_conditionxml;
                        //get destination xml
                        this.getdestinationxml(out str_destxml);
                        str_xml = str_xml + str_destxml;
                        //get action xml
                        this.getactionxml(out str_actionxml);
                        str_xml = str_xml + str_actionxml;
                        //get parameter xml
                        this.getparameterxml(out str_parameterxml);
                        str_xml = str_xml + str_parameterxml;
                        //end of xml
                        str_xml = str_xml + "</Object>";
                    }
                    // Disposed here and set to null just below, so the finally block does not
                    // dispose it a second time. On an exception before this point, the finally
                    // block disposes it instead.
                    obj_ds.Dispose();
                }
                // After a successful build, the method's result is raisevent's result for event
                // 21E0110.
                obj_ds = null;
                //raise event
                retval =this.raisevent("21E0110");
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            finally
            {
                if (obj_ds != null)
                {
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            return retval;
        }
        private int getversion(out DataSet obj_ds)
        {
            int retval = -1;
            obj_ds = null;
            string str_sql = "";
            try
            {
                // Reads version_id and object_type from the link row keyed by this rule's id;
                // delete removes this same row.
                str_sql = "select version_id,object_type from " + obj_db.configdb + "appl_link_data " + obj_db.nolock + " where  link_data = '" + sqlescape(this.id) + "'";
                retval = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return retval;
        }
        private int getrulexml(out string str_rulexml)
        {
            str_rulexml = "";
            // Always returns 0; it only formats properties of the loaded row.
            int retval = 0;
            // Attribute names here are the ones getruledetails reads back, including the spelling
            // soureobjectid. eventxml is delimited by single quotes while the other attributes use
            // double quotes.
            str_rulexml = "<Rule name=\"" + glbfunctions.encodexml(this.name) + "\" soureobjectid=\"" + glbfunctions.encodexml(this.objectid) + "\" sourceobjecttype=\"" + glbfunctions.encodexml(this.objecttype) + "\" eventhelp=\"" + glbfunctions.encodexml(this.description) + "\" isinternal=\"" + glbfunctions.encodexml(this.isinternal) + "\" isactive=\"" + glbfunctions.encodexml(this.isactive) + "\" createdby=\"" + glbfunctions.encodexml(this.createdby) + "\" createddate=\"" + glbfunctions.encodexml(this.createddate) + "\" eventxml='" + glbfunctions.encodexml(this.rulexml) + "' relationshipid=\"" + glbfunctions.encodexml(this.relationshipid) + "\" actionid=\"" + glbfunctions.encodexml(this.actionid) + "\" eventsql=\"" + glbfunctions.encodexml(this.eventsql) + "\"></Rule>";
            return retval;
        }
        private int getconditionxml(out string str_conditionxml)
        {
            str_conditionxml = "";
            int retval = -1;
            DataSet obj_ds = null;
            try
            {
                // getcondition's code is returned, but the wrapper is built even if it failed.
                retval = this.getcondition(out obj_ds);
                str_conditionxml = "<Conditions>";
                if (obj_ds != null)
                {
                    for (int i = 0; i < obj_ds.Tables[0].Rows.Count; i++)
                    {
                        // Positions follow getcondition's select list and skip the '' placeholder
                        // in column 1. For example, column 6 becomes condition_order, which
                        // addcondition reads back.
                        str_conditionxml = str_conditionxml + "<Condition parameterid=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][0].ToString()) + "\" conditiontype=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][2].ToString()) + "\" conditiontext=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][3].ToString()) + "\" conditionextend =\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][4].ToString()) + "\" condexttype=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][5].ToString()) + "\" condition_order =\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][6].ToString()) + "\" isdefault=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][7].ToString()) + "\" cond_sql =\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][8].ToString()) + "\" cond_type =\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][9].ToString()) + "\" fromdate=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][10].ToString()) + "\" todate=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][11].ToString()) + "\" searchable=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][12].ToString()) + "\"></Condition>";
                    }
                    obj_ds.Dispose();
                }
                // With no rows, the result is an empty <Conditions></Conditions> element.
                str_conditionxml = str_conditionxml + "</Conditions>";
                obj_ds = null;
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return retval;
        }
        private int getdestinationxml(out string str_destinaionxml)
        {
            str_destinaionxml = "";
            int retval = -1;
            DataSet obj_ds = null;
            try
            {
                str_destinaionxml = "<Destinations>";
                // Uses an empty search and the rule's own object type as module, which lists every
                // destination of this rule.
                retval = this.getdestination("", this.objecttype, out obj_ds);
                if (obj_ds != null)
                {
                    for (int i = 0; i < obj_ds.Tables[0].Rows.Count; i++)
                    {
                        string str_destinationid = "";
                        string str_paramxml = "";
                        str_destinationid = obj_ds.Tables[0].Rows[i][0].ToString();
                        // Each Destination's id attribute is what checkdestinationexists reads on
                        // import to find or recreate the same destination.
                        str_destinaionxml = str_destinaionxml + "<Destination id=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][0].ToString()) + "\" eventtypeid=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][5].ToString()) + "\" name=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][1].ToString()) + "\" destobjectid=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][4].ToString()) + "\" destobjecttype=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][6].ToString()) + "\" actionid=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][3].ToString()) + "\" xpath=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][2].ToString()) + "\">";
                        // Each Destination gets its own nested Parameters element from that
                        // destination's data map.
                        getdestparamxml(str_destinationid, out str_paramxml);
                        str_destinaionxml = str_destinaionxml + str_paramxml;
                        str_destinaionxml = str_destinaionxml + "</Destination>";
                    }
                    obj_ds.Dispose();
                }
                obj_ds = null;
                str_destinaionxml = str_destinaionxml + "</Destinations>";
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return retval;
        }
        private int getdestparamxml(string str_destinationid, out string str_destparamxml)
        {
            str_destparamxml = "";
            int retval = -1;
            DataSet obj_ds = null;
            try
            {
                // Produces <Parameters> with one Parameter per map row, named sourceparameterid
                // and destinationparameterid as addparameters expects.
                str_destparamxml = "<Parameters>";
                retval = this.getdestparamds(str_destinationid, out obj_ds);
                if (obj_ds != null)
                {
                    for (int i = 0; i < obj_ds.Tables[0].Rows.Count; i++)
                    {
                        str_destparamxml = str_destparamxml + "<Parameter sourceparameterid=\"" + obj_ds.Tables[0].Rows[i][0].ToString() + "\" destinationparameterid=\"" + obj_ds.Tables[0].Rows[i][1].ToString() + "\"></Parameter>";
                    }
                    obj_ds.Dispose();
                }
                obj_ds = null;
                str_destparamxml = str_destparamxml + "</Parameters>";
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return retval;
        }
        private int getdestparamds(string str_destinationid, out DataSet obj_paramds)
        {
            obj_paramds = null;
            int retval = -1;
            try
            {
                // A fresh destination object is loaded by id to read its map; the load result is
                // not checked before getdatamap.
                destination obj_dest = new destination();
                obj_dest.db = obj_db;
                obj_dest.loggedinuser = obj_user;
                obj_dest.load(str_destinationid);
                retval = obj_dest.getdatamap(out obj_paramds);
                obj_dest.Dispose();
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return retval;
        }
        private int getactionxml(out string str_actionxml)
        {
            str_actionxml = "";
            int retval = -1;
            DataSet obj_ds = null;
            try
            {
                // Positions used below: 1 ischecked, 2 actionid, 3 columnindex. Column 0 is not
                // exported.
                retval = this.getallactions(out obj_ds);
                str_actionxml = "<Actions>";
                if (obj_ds != null)
                {
                    for (int i = 0; i < obj_ds.Tables[0].Rows.Count; i++)
                    {
                        // These attribute names are the ones addaction reads when importing.
                        str_actionxml = str_actionxml + "<Action ischecked=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][1].ToString()) + "\" actionid=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][2].ToString()) + "\" columnindex =\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][3].ToString()) + "\"></Action>";
                    }
                    obj_ds.Dispose();
                }
                str_actionxml = str_actionxml + "</Actions>";
                obj_ds = null;
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return retval;
        }
        private int getallactions(out DataSet obj_ds)
        {
            int retval = -1;
            obj_ds = null;
            try
            {
                // A condition helper loaded with the rule id returns the rule's actions.
                condition obj_condition = new condition();
                obj_condition.db = obj_db;
                obj_condition.loggedinuser = obj_user;
                obj_condition.load(this.id);
                retval = obj_condition.getactionsbyeventid(out obj_ds);
                obj_condition.Dispose();
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return retval;
        }
        private int getparameterxml(out string str_parameterxml)
        {
            str_parameterxml = "";
            int retval = -1;
            DataSet obj_ds = null;
            try
            {
                // Positions used below: 0 parameterid, 1 condition, 2 columnindex, matching what
                // addruleparameters reads.
                retval = this.getallparameters(out obj_ds);
                str_parameterxml = "<Parameters>";
                if (obj_ds != null)
                {
                    for (int i = 0; i < obj_ds.Tables[0].Rows.Count; i++)
                    {
                        str_parameterxml = str_parameterxml + "<Parameter parameterid=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][0].ToString()) + "\" condition=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][1].ToString()) + "\" columnindex =\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][2].ToString()) + "\"></Parameter>";
                    }
                    obj_ds.Dispose();
                }
                str_parameterxml = str_parameterxml + "</Parameters>";
                obj_ds = null;
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return retval;
        }
        private int getallparameters(out DataSet obj_ds)
        {
            int retval = -1;
            obj_ds = null;
            try
            {
                // Same helper as getallactions, this time returning the rule-level parameters.
                condition obj_condition = new condition();
                obj_condition.db = obj_db;
                obj_condition.loggedinuser = obj_user;
                obj_condition.load(this.id);
                retval = obj_condition.getallconditions(out obj_ds);
                obj_condition.Dispose();
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return retval;
        }
        #region helper functions
        /// <summary>
        /// Check if user exists as new user,use that id if so
        /// </summary>
        /// <param name="str_userid"></param>
        /// <returns></returns>
        private string checkUserId(string str_userid)
        {
            string str_retvalue = "";
            try
            {
                // Maps an exported creator id to the id to record, through getdefaultcreator.
                str_retvalue = obj_user.getdefaultcreator(str_userid);
            }
            catch (Exception ex)
            {
                // A failed lookup is logged, and the creator passed on becomes "".
                errorlogger.logerror(ex);
            }
            return str_retvalue;
        }
        /// <summary>
        /// Escapes single quotes of a value placed inside a quoted sql literal
        /// </summary>
        /// <param name="str_value"></param>
        /// <returns></returns>
        private static string sqlescape(string str_value)
        {
            // A null value becomes "", so a missing argument is written as an empty literal rather
            // than throwing.
            if (str_value == null)
            {
                return "";
            }
            // Doubles each single quote, for example O'Hare becomes O''Hare, for values placed
            // inside '...' literals. Numeric values such as isactive and count are pasted without
            // it.
            return str_value.Replace("'", "''");
        }
        #endregion
        #region Idisposed implementation
        /// <summary>
        /// Set only by an explicit Dispose, so a later call does nothing.
        /// </summary>
        bool IsDisposed = false;
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                // Only the explicit path clears anything. The finalizer passes false, so it
                // touches no fields.
                if (disposedStatus)
                {
                    //User-managed resources
                    obj_user = null;
                    // db and user belong to the caller, so the references are dropped, not
                    // disposed. Any database method called afterwards has no db to use.
                    obj_db = null;
                    if (obj_dataset != null)
                    {
                        // The rule's own dataset is the only object this class disposes.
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
            // Everything has been released, so the finalizer does not need to run.
            GC.SuppressFinalize(this);
        }
        ~rule()
        {
            // Reaches Dispose with false, which changes nothing.
            Dispose(false);
        }
        #endregion
    }
}
