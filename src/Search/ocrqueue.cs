/*
 * Manages one row of the portal_ocr_queue table. add inserts a request unless a matching one is
 * already queued. load or datarow puts one row into a private DataSet, and the read-only accessors
 * read that row by column position. movetohistory and movetoerror copy the row into the log
 * database and then delete it from the queue. The db property must be set before any call, because
 * every query and every catch handler goes through it. add and the two move methods also need
 * loggedinuser, since new queue ids are made from it.
 */
using System;
using System.Data;
using Fendetec.Security;
using Fendetec.Util;
namespace Fendetec.Search
{
    public class ocrqueue:IDisposable
    {
        /// <summary>
        /// Database helper used to run every query, to supply the datadb/logdb prefixes and the
        /// strings placed after table names, and to log errors.
        /// </summary>
        private karomidb obj_db = null;
        /// <summary>
        /// Holds the single loaded row. It is null until load or datarow runs, and every accessor
        /// reads Tables[0].Rows[0] of it.
        /// </summary>
        private DataSet obj_dataset = null;
        private user obj_user = null;
        private bool IsDisposed = false;
        #region declaration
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
        #endregion
        #region initialisation method
        /// <summary>
        /// Builds the object from a row the caller already holds, without a query. Clone copies
        /// only the schema, so the new set starts empty and ImportRow adds just this row to its
        /// first table. The parent's first table must have its columns in selectedcolumns order,
        /// because the accessors read by position.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        /// <summary>
        /// Leaves db and loggedinuser null, so both must be assigned before load, add or either
        /// move method.
        /// </summary>
        public ocrqueue()
        {
          
        }
        #endregion
        public string selectedcolumns
        {
            get
            {
                // This column order is a contract. The accessors read positions 0 to 9 in this
                // order (0 queue_id, 1 object_id, ... 8 service_id, 9 priority), and the move
                // methods insert into this same list. Reordering it breaks both.
                return "queue_id,object_id,object_type,module_id,added_date,adapter_id,solraction,tenant_id,service_id,priority";
            }
        }
        public int load(string str_queueid)
        {
            string str_query = "";
            int int_result = -1;
            try
            {
                // Single quotes in the id are doubled inside the SQL literal; for example a'b is
                // sent as 'a''b'.
                str_query = " select " + selectedcolumns + " from " + obj_db.datadb + "portal_ocr_queue portal_ocr_queue " + obj_db.nolock + " where portal_ocr_queue.queue_id = '" + str_queueid.Replace("'", "''") + "'";
                // The out parameter replaces obj_dataset whenever the call returns normally, so a
                // previously loaded row is dropped. ifexists then tells whether the id was found.
                int_result = obj_db.GetDataSet(str_query, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Search.ocrqueue.load", str_query);
            }
            return int_result;
        }
        public bool ifexists
        {
            get
            {
                // True only when a set exists and holds at least one row. Every accessor checks
                // it, so an unloaded or empty object yields null or 0 instead of an exception.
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
        public string id
        {
            get
            {
                if (ifexists == true)
                {
                    // String accessors return the cell's text and return null, not an empty
                    // string, when nothing is loaded.
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                return null;
            }
        }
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
        public string objecttype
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
        public string moduleid
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                return null;
            }
        }
        public string addeddate
        {
            get
            {
                if (ifexists == true)
                {
                    // The date comes back as DateTime text, formatted by ToString under the
                    // current culture.
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                }
                return null;
            }
        }
        public string adapter_id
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
        public int solraction
        {
            get
            {
                if (ifexists == true)
                {
                    // Integer accessors convert the cell's text. A DBNull cell reads as empty
                    // text, and Convert.ToInt32 then throws a FormatException.
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][6].ToString());
                }
                return 0;
            }
        }
        public int serviceid
        {
            get
            {
                if (ifexists == true)
                {
                    // Position 8 is service_id; position 7 (tenant_id) has no accessor.
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][8].ToString());
                }
                return 0;
            }
        }
        public int priority
        {
            get
            {
                if (ifexists == true)
                {
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][9].ToString());
                }
                return 0;
            }
        }
        /// <summary>
        ///     It adds new ocr queue objects.
        /// </summary>
        public int add(string str_adapterid,string str_objectid, string str_objecttype, string str_moduleid, int int_action, int int_serviceid, int int_priority)
        {
            string str_id = "";
            int int_result = 0;

            string str_sql = "";
            string str_value = "";
            int int_count = 0;

            try
            {
                // Check whether the ocr queue request available in the portal_ocr_queue table
                // if available then ignore the request else insert a new request in the portal_ocr_queue
                str_sql = "select count(*) from " + obj_db.datadb + "portal_ocr_queue portal_ocr_queue " + obj_db.nolock + " where object_id='" + str_objectid.Replace("'", "''") + "' and object_type='" + str_objecttype.Replace("'", "''") + "' and solraction=" + int_action;
                int_result = obj_db.GetSingleValue(str_sql, 0, out str_value);
                // A count that cannot be parsed is treated as zero, so the insert is still
                // attempted.
                if (int.TryParse(str_value, out int_count) == false)
                {
                    int_count = 0;
                }
                // When a match exists nothing is inserted, and the method returns the count
                // query's result.
                if (int_count == 0)
                {
                    // The new queue_id is derived from the user's user_kid. A null loggedinuser
                    // throws here, and the exception is logged together with the count query text.
                    str_id = glbfunctions.getuniquenumber(obj_user.user_kid);
                    // added_date is taken from the database server's getdate(), and tenant_id from
                    // the db object rather than from any parameter.
                    str_sql = "insert into " + obj_db.datadb + "portal_ocr_queue " + obj_db.rowlock + " (queue_id,object_id,object_type,module_id,added_date,adapter_id,solraction,tenant_id,service_id,priority) values ('" + str_id.Replace("'", "''") + "','" + str_objectid.Replace("'", "''") + "','" + str_objecttype.Replace("'", "''") + "','" + str_moduleid.Replace("'", "''") + "',getdate(),'" + str_adapterid.Replace("'", "''") + "'," + int_action + ",'" + obj_db.tenantid + "'," + int_serviceid.ToString() + "," + int_priority.ToString() + ")";
                    int_result = obj_db.Execute(str_sql);
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Search.ocrqueue.add", str_sql);
            }
            return int_result;
        }
        public int movetohistory()
        {
            string str_query = "";
            int int_result = -1;
            try
            {
                string str_id = glbfunctions.getuniquenumber(obj_user.user_kid);
                // Copies the loaded row into portal_ocr_history in the log database under a fresh
                // queue_id, keeping every other column. The source row is found by the loaded id,
                // so load or datarow must have run first.
                str_query = "insert into " + obj_db.logdb + "portal_ocr_history " + obj_db.rowlock + " (" + selectedcolumns + ") select '" + str_id + "',object_id,object_type,module_id,added_date,adapter_id,solraction,tenant_id,service_id,priority from " + obj_db.datadb + "portal_ocr_queue " + obj_db.nolock + " where queue_id = '" + (id ?? "").Replace("'", "''") + "'";
                int_result = obj_db.Execute(str_query);
                // The code treats 0 from Execute as success. Any other result is returned at once
                // and the queue row is left in place, so the row is deleted only after the copy
                // reported 0.
                if (int_result != 0)
                {
                    return int_result;
                }
                // The delete must come after the copy, because the insert...select reads the queue
                // row; deleting first would leave nothing to copy.
                int_result = delete();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Search.ocrqueue.movetohistory", str_query);
            }
            return int_result;
        }
        public int movetoerror()
        {
            string str_query = "";
            int int_result = -1;
            try
            {
                string str_id = glbfunctions.getuniquenumber(obj_user.user_kid);
                // Same copy-then-delete sequence as movetohistory, but the target is
                // portal_ocr_error.
                str_query = "insert into " + obj_db.logdb + "portal_ocr_error " + obj_db.rowlock + " (" + selectedcolumns + ") select '" + str_id + "',object_id,object_type,module_id,added_date,adapter_id,solraction,tenant_id,service_id,priority from " + obj_db.datadb + "portal_ocr_queue " + obj_db.nolock + " where queue_id = '" + (id ?? "").Replace("'", "''") + "'";
                int_result = obj_db.Execute(str_query);
                if (int_result != 0)
                {
                    return int_result;
                }
                int_result = delete();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Search.ocrqueue.movetoerror", str_query);
            }
            return int_result;
        }  
        private int delete()
        {
            string str_query = "";
            int int_result = -1;
            try
            {
                // Deletes by the loaded id. This method is private and is reached only after a
                // copy reported 0.
                str_query = "delete from " + obj_db.datadb + "portal_ocr_queue " + obj_db.rowlock + " where queue_id = '" + (id ?? "").Replace("'", "''") + "'";
                int_result = obj_db.Execute(str_query);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Search.ocrqueue.delete", str_query);
            }
            return int_result;
        }
        #region Dispose
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus == true)
                {
                    obj_user = null;

                    obj_db = null;

                    // Only the explicit Dispose reaches this branch. The DataSet is disposed,
                    // while db and user are only dereferenced because this class did not create
                    // them.
                    if (obj_dataset != null) { obj_dataset.Dispose(); }
                    obj_dataset = null;

                    IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The finalizer passes false, which the Dispose method skips entirely, so it releases
        /// nothing.
        /// </summary>
        ~ocrqueue()
        {
            Dispose(false);
        }
        #endregion
    }
}
