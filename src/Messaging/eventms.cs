using System;
using System.Data;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Messaging
{
    /// <summary>
    /// One row of the event queue msg_event_master. addevent queues an event through the
    /// msg_addevent procedure; the eventmscheck service runs its subscriptions and then calls
    /// delete, which moves the row to msg_event_history with the check status.
    /// </summary>
    public class eventms : IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        private DataSet obj_dataset;
        private string str_sessionid = "";
        private bool IsDisposed;

        public eventms()
        {
        }

        public karomidb db { get { return obj_db; } set { obj_db = value; } }
        public user loggedinuser { get { return obj_user; } set { obj_user = value; } }

        /// <summary>
        /// Made anew by each addevent before the event is added, so it is set even when the add
        /// fails.
        /// </summary>
        public string sessionid { get { return str_sessionid; } }

        /// <summary>
        /// The getters below and eventmscheck.check read these by position: 1 event id, 2 action
        /// id, 3 object id, 4 object type, 7 event date, 10 event xml, 11 module id, 12 event
        /// status, 13 check xml flag, 14 performed by. The history list has the same order, so
        /// its rows fill an eventms the same way.
        /// </summary>
        public string selectedcolumns { get { return columns("msg_event_master"); } }
        public string historyselectedcolumns { get { return columns("msg_event_history"); } }

        private static string columns(string str_table)
        {
            return string.Format("portal_msg_actions.action_name,{0}.event_id,{0}.action_id,{0}.object_id,{0}.object_type,portal_user.user_lastname,{0}.priority,{0}.event_date,{0}.event_isprocessed,{0}.event_log_string,{0}.event_xml,{0}.module_id,{0}.event_status,{0}.check_xml,{0}.performed_by", str_table);
        }

        /// <summary>
        /// Keeps a copy of the row in a one-row table of its own, so the caller may dispose the
        /// list's dataset.
        /// </summary>
        public DataRow datarow
        {
            set
            {
                obj_dataset = new DataSet();
                obj_dataset.Tables.Add(value.Table.Clone());
                obj_dataset.Tables[0].ImportRow(value);
            }
        }

        private bool ifexists { get { return obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0; } }
        private string field(int int_position) { return ifexists ? obj_dataset.Tables[0].Rows[0][int_position].ToString() : null; }
        private int number(int int_position) { int int_value; int.TryParse(field(int_position), out int_value); return int_value; }

        public string actionid { get { return field(2); } }
        public string objectid { get { return field(3); } }
        public string objecttype { get { return field(4); } }
        public string eventdate { get { return field(7); } }
        public string eventxml { get { return field(10); } }
        public string moduleid { get { return field(11); } }
        public int eventstatus { get { return number(12); } }
        public int checkxml { get { return number(13); } }
        public string eventby { get { return field(14); } }

        /// <summary>
        /// Loads one queued event of this tenant through the event list's own query.
        /// </summary>
        public int load(string str_eventid)
        {
            int int_return = -1;
            try
            {
                using (eventmslist obj_list = new eventmslist())
                {
                    obj_list.db = obj_db;
                    obj_list.eventid = str_eventid;
                    int_return = obj_list.getevents("", "", out obj_dataset);
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.eventms.load", "");
            }
            return int_return;
        }

        /// <summary>
        /// Queues an event with msg_addevent, in the argument order workfunction.messaging_addevent
        /// uses, without the xml check (check_xml 0). On success obj_event holds the new event, for
        /// linking further objects with addobjects. Nothing is processed here; bool_hastrigger tells
        /// whether a subscription will answer the event with its callback event later.
        /// </summary>
        public int addevent(string str_moduleid, string str_objectid, string str_objecttype, string str_actionid, int int_sourcetype, string str_logstring, string str_eventxml, out eventms obj_event, out bool bool_hastrigger)
        {
            obj_event = null;
            bool_hastrigger = false;
            int int_return = -1;
            try
            {
                str_sessionid = glbfunctions.getuniquenumber(obj_user.user_kid);
                string str_eventid = glbfunctions.getuniquenumber(obj_user.user_kid);
                dbparameters.execute(obj_db, obj_db.datadb + "msg_addevent ?,?,?,?,?,?,?,?,?,?,?,?,?", str_eventid, str_actionid, str_objectid, str_objecttype, obj_user.user_kid, int_sourcetype, str_logstring, str_eventxml, str_moduleid, "", "", 0, obj_db.tenantid);
                obj_event = new eventms();
                obj_event.db = obj_db;
                obj_event.loggedinuser = obj_user;
                int_return = obj_event.load(str_eventid);
                if (int_return == 0)
                {
                    int_return = hastrigger(str_objectid, str_objecttype, str_actionid, out bool_hastrigger);
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.eventms.addevent", "");
            }
            return int_return;
        }

        /// <summary>
        /// True when a subscription of the object (or of every object) to the action has a callback
        /// event: eventmscheck then waits for the listener's response, as it does in checkforobject.
        /// </summary>
        private int hastrigger(string str_objectid, string str_objecttype, string str_actionid, out bool bool_hastrigger)
        {
            bool_hastrigger = false;
            using (objecteventlist obj_subscriptions = new objecteventlist())
            {
                obj_subscriptions.db = obj_db;
                obj_subscriptions.loggedinuser = obj_user;
                obj_subscriptions.sourceobjectid = str_objectid;
                obj_subscriptions.sourceobjecttype = str_objecttype;
                obj_subscriptions.sourceeventid = str_actionid;
                int int_return = obj_subscriptions.getbysourcesoffline();
                foreach (objectevent obj_subscription in obj_subscriptions.items)
                {
                    bool_hastrigger = bool_hastrigger || !string.IsNullOrEmpty(obj_subscription.callbackevent);
                    obj_subscription.Dispose();
                }
                return int_return;
            }
        }

        /// <summary>
        /// Links one more object to this event in msg_event_objects; eventmscheck runs the
        /// subscriptions of each linked object as well.
        /// </summary>
        public int addobjects(string str_objectid, string str_objecttype)
        {
            int int_return = -1;
            string str_sql = "";
            try
            {
                if (!ifexists)
                {
                    return messagingconstants.EVENT_NOTEXISTS;
                }
                str_sql = "insert into " + obj_db.datadb + "msg_event_objects " + obj_db.rowlock + " (event_id,object_id,object_type) values (?,?,?)";
                int_return = dbparameters.execute(obj_db, str_sql, field(1), str_objectid, str_objecttype);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.eventms.addobjects", str_sql);
            }
            return int_return;
        }

        /// <summary>
        /// Moves the loaded event to msg_event_history, keeping the check status (0 when every
        /// subscription ran) in event_isprocessed, and removes it and its linked objects from the
        /// queue.
        /// </summary>
        public int delete(int int_status)
        {
            int int_return = -1;
            string str_sql = "";
            try
            {
                if (!ifexists)
                {
                    return messagingconstants.EVENT_NOTEXISTS;
                }
                string str_columns = "event_id,action_id,object_id,object_type,performed_by,priority,event_date,event_isprocessed,event_log_string,event_xml,module_id,event_status,check_xml,tenant_id";
                str_sql = "insert into " + obj_db.logdb + "msg_event_history " + obj_db.rowlock + " (" + str_columns + ") select " + str_columns.Replace("event_isprocessed", "?") + " from " + obj_db.datadb + "msg_event_master " + obj_db.nolock + " where event_id = ?";
                dbparameters.execute(obj_db, str_sql, int_status, field(1));
                foreach (string str_table in new string[] { "msg_event_objects", "msg_event_master" })
                {
                    str_sql = "delete from " + obj_db.datadb + str_table + " " + obj_db.rowlock + " where event_id = ?";
                    dbparameters.execute(obj_db, str_sql, field(1));
                }
                int_return = 0;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.eventms.delete", str_sql);
            }
            return int_return;
        }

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

        ~eventms()
        {
            Dispose(false);
        }
    }
}
