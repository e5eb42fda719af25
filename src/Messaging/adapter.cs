using System;
using System.Data;
using System.Linq;
using Fendetec.Util;

namespace Fendetec.Messaging
{
    public class adapter : IDisposable
    {
        #region local variable declaration
        /// <summary>
        /// One adapter event, read from either the queue table or the history table joined to
        /// portal_eventprocessor. The getters read row 0 by column position, so their indexes must
        /// follow selectedcolumns.
        /// </summary>
        private Fendetec.Util.karomidb obj_db;
        private Fendetec.Security.user obj_user;
        private DataSet obj_dataset;
        private bool IsDisposed;
        #endregion

        #region properties
        public Fendetec.Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }        
        public Fendetec.Security.user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }

        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Clone copies only the schema and ImportRow adds this one row, giving the item its
            // own one-row table.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        public bool ifexists
        {
            get { if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0) { return true; } return false; }
        }
        /// <summary>
        /// gets the value of Queue_Id
        /// </summary>
        /// field name: Queue_Id
        /// field type: uniqueidentifier				
        public string id
        {
            get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][0].ToString(); } return null; }
        }

        /// <summary>
        /// gets the value of ObjectId
        /// </summary>
        /// field name: ObjectId
        /// field type: uniqueidentifier				
        public string objectid
        {
            get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][1].ToString(); } return null; }
        }

        public string processor_name
        {
            get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][2].ToString(); } return null; }
        }
        /// <summary>
        /// gets the value of ObjectType
        /// </summary>
        /// field name: ObjectType
        /// field type: int				
        public string objecttype
        {
            get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][3].ToString(); } return null; }
        }

        /// <summary>
        /// gets the value of EventId
        /// </summary>
        /// field name: EventId
        /// field type: int				
        public string eventid
        {
            get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][4].ToString(); } return null; }
        }

        /// <summary>
        /// gets the value of Event_XML
        /// </summary>
        /// field name: Event_XML
        /// field type: xml				
        public string event_xml
        {
            get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][5].ToString(); } return null; }
        }

        /// <summary>
        /// gets the value of Response_XML
        /// </summary>
        /// field name: Response_XML
        /// field type: xml				
        public string response_xml
        {
            get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][6].ToString(); } return null; }
        }

        /// <summary>
        /// gets the value of Event_Date
        /// </summary>
        /// field name: Event_Date
        /// field type: datetime				
        public string event_date
        {
            get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][7].ToString(); } return null; }
        }

        /// <summary>
        /// gets the value of IsProcessed
        /// </summary>
        /// field name: IsProcessed
        /// field type: int				
        public int isprocessed
        {
            // A null column reads as empty text, which Convert.ToInt32 rejects with a
            // FormatException. Without a loaded row the value is 0.
            get { if (ifexists) { return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][8].ToString()); } return 0; }
        }

        /// <summary>
        /// gets the value of IsError
        /// </summary>
        /// field name: IsError
        /// field type: int				
        public int iserror
        {
            get { if (ifexists) { return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][9].ToString()); } return 0; }
        }

        /// <summary>
        /// gets the value of Error_No
        /// </summary>
        /// field name: Error_No
        /// field type: nvarchar(100)				
        public string error_no
        {
            get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][10].ToString(); } return null; }
        }

        /// <summary>
        /// gets the value of Error_Text
        /// </summary>
        /// field name: Error_Text
        /// field type: nvarchar(4000)				
        public string error_text
        {
            get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][11].ToString(); } return null; }
        }

        /// <summary>
        /// returns all column names used in this table, comma seperated
        /// </summary>
        /// <returns></returns>
        public string selectedcolumns
        {
            // Only processor_name is qualified, because it comes from the joined table; the other
            // names must stay unambiguous between the two tables. Each position here is the getter
            // index, from queue_id at 0 to error_text at 11.
            get { return "queue_id" + ",objectid" + ",portal_eventprocessor.processor_name" + ",objecttype" + ",eventid" + ",event_xml" + ",response_xml" + ",event_date" + ",isprocessed" + ",iserror" + ",error_no" + ",error_text"; }
        }

        #endregion
        /// <summary>
        /// Loads an adapter queue entry based on ID.
        /// </summary>
        /// <param name="str_queueid">Identifier of the queue entry.</param>
        /// <returns>Returns 0 if successfull, -1 if error.</returns>
        public int load(string str_queueid)
        {
            int intReturnValue = -1;
            string str_sql = string.Empty;
            try
            {
                // The inner join drops entries whose objectid has no matching processor_id, so
                // such an entry loads as not found. When several rows share the id, the newest
                // comes first and the getters read only that one. A null id is searched as empty
                // text.
                str_sql = "Select " + selectedcolumns + " from " + obj_db.datadb + "portal_adapterqueue " + obj_db.nolock +
                          "inner join " + obj_db.defaultdb + "portal_eventprocessor " + obj_db.nolock +
                          " on portal_eventprocessor.processor_id = portal_adapterqueue.objectid " +
                          " Where queue_id = '" + (str_queueid ?? "").Replace("'", "''") + "' order by event_date desc";
                intReturnValue = obj_db.GetDataSet(str_sql, out this.obj_dataset);
                if (intReturnValue != 0) { return intReturnValue; }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.email.load", str_sql);
            }
            return intReturnValue;
        }

        public int loadhistory(string str_queueid)
        {
            int intReturnValue = -1;
            string str_sql = string.Empty;
            try
            {
                // Same columns and join as load, but against the history table. The result
                // replaces whatever load put in obj_dataset.
                str_sql = "Select " + selectedcolumns + " from " + obj_db.datadb + "portal_adapterhistory " + obj_db.nolock +
                          "inner join " + obj_db.defaultdb + "portal_eventprocessor " + obj_db.nolock +
                          " on portal_eventprocessor.processor_id = portal_adapterhistory.objectid " +
                          " Where queue_id = '" + (str_queueid ?? "").Replace("'", "''") + "' order by event_date desc";
                intReturnValue = obj_db.GetDataSet(str_sql, out this.obj_dataset);
                if (intReturnValue != 0) { return intReturnValue; }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.email.loadhistory", str_sql);
            }
            return intReturnValue;
        }

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Also disposes the loaded data set, after which ifexists is false.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_user = null;
                    obj_db = null;
                    if (obj_dataset != null) { obj_dataset.Dispose(); }
                    obj_dataset = null;
                    IsDisposed = true;

                }
            }
        }

        ~adapter()
        {
            Dispose(false);
        }
        #endregion

    }
}
