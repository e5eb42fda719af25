/*
 * A typed collection of subscribe records from the portal_msg_subscribeuser table, together with
 * the queries that fill it. Each query comes as a pair. The out-DataSet overload builds a select
 * from the subscribe class's column list and the filter fields set through the write-only
 * properties. The parameterless overload calls it, turns each row into a subscribe that shares
 * this list's db and user, appends it and disposes the DataSet. db must be set before any query,
 * and getsubscribes also needs loggedinuser. Disposing empties the list and drops both references.
 */
using System;
using System.Collections;
using System.Data;
using Fendetec.Portal;
using Fendetec.Util;
using Fendetec.Security;
namespace Fendetec.Global
{
	/// <summary>
	/// The CollectionBase List holds the items; the public members wrap it with subscribe-typed
	/// signatures.
	/// </summary>
	public class subscribelist : CollectionBase,IDisposable
	{
        private karomidb obj_db;
        private user obj_user;
        private bool IsDisposed;
        /// <summary>
        /// Query filters with write-only setters. A null or empty value means the filter is left
        /// out, except in getbyallconditions, which needs all four.
        /// </summary>
        private  string str_moduleid, str_objectid, str_objecttype, str_eventid;
		public subscribelist()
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
        public string moduleid
        {
            set { str_moduleid = value; }
        }
        public string objectid
        {
            set { str_objectid = value; }
        }
        public string objecttype
        {
            set { str_objecttype = value; }
        }
        public string eventid
        {
            set { str_eventid = value; }
        }

        /// <summary>
        /// Returns the new item's index as given by IList.Add; duplicates are accepted.
        /// </summary>
        public int Add(subscribe item)
        {
            return this.List.Add(item);
        }
        public void Remove(subscribe item)
        {
            this.List.Remove(item);
        }
        public bool Contains(subscribe item)
        {
            return this.List.Contains(item);
        }
        public int IndexOf(subscribe item)
        {
            return this.List.IndexOf(item);
        }
        public void CopyTo(subscribe[] array, int index)
        {
            this.List.CopyTo(array, index);
        }

        //Implement the indexer
        public subscribe this[int index]
        {
            get { return (subscribe)List[index]; }
            set { List[index] = value; }
        }
        /// <summary>
        /// Exposes the live underlying list rather than a snapshot, so changes made through it show
        /// up in this collection.
        /// </summary>
        public System.Collections.ICollection items
        {
            get { return this.List; }
        }

        //get subscribes from user kid
        public int getsubscribes()
        {
            // The returned value is the query's result code. Rows are added only after that code
            // is already fixed.
            int int_result = -1;
            try
            {
                DataSet obj_dataset;
                int_result = getsubscribes(out obj_dataset);
                // When the query failed and left obj_dataset null, this line throws. The catch
                // logs it through obj_db, and the method still returns the query's code.
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    DataRow obj_row;
                    subscribe obj_subscribe;
                    for (int int_index = 0; int_index < obj_dataset.Tables[0].Rows.Count; int_index++)
                    {
                        obj_row = obj_dataset.Tables[0].Rows[int_index];
                        obj_subscribe = new subscribe();
                        obj_subscribe.db = obj_db;
                        obj_subscribe.loggedinuser = obj_user;
                        obj_subscribe.datarow(ref obj_dataset, ref obj_row);
                        // Appends to whatever the list already holds, so calling a fill method
                        // twice adds every row twice.
                        this.Add(obj_subscribe);

                        obj_subscribe = null;
                        obj_row = null;
                    }
                }
                if(obj_dataset != null)
                    obj_dataset.Dispose();
                obj_dataset = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Global.sunscribelist.getsubscribes", "");
            }
            return int_result;
        }
        public int getsubscribes(out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_query = "";
            int int_result;
            string str_where = "";
            int_result = -1;
            try
            {
                // Always filters on the current user's kid with user_type 'u'. A null loggedinuser
                // throws here, so the method returns -1. An object id of O'1 becomes object_id =
                // 'O''1'.
                str_where = " where user_group_id = '" + sqlsafe(Convert.ToString(obj_user.user_kid)) + "' and user_type='u'";
                if (str_objectid != "" && str_objectid != null)
                {
                    str_where = str_where + " and object_id = '" + sqlsafe(str_objectid) + "'";
                }
                if (str_objecttype != "" && str_objecttype != null)
                {
                    str_where = str_where + " and object_type = '" + sqlsafe(str_objecttype) + "'";
                }
                subscribe obj_subscribe = new subscribe();
                obj_subscribe.db = obj_db;
                // A temporary subscribe is created only to read its selectedcolumns, then
                // disposed. datadb is prepended to the table name, and the nolock text sits
                // between the alias and the where clause.
                str_query = "select " + obj_subscribe.selectedcolumns + " from " + obj_db.datadb + "portal_msg_subscribeuser portal_msg_subscribeuser " + obj_db.nolock + " " + str_where;
                obj_subscribe.Dispose();
                obj_subscribe = null;
                int_result = obj_db.GetDataSet(str_query, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Global.subscribelist.getsubscribes", str_query);
            }
            return int_result;
        }
        public int getallsubscribeuser(out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_query = "";
            string str_where = "";
            int int_result = -1;
            try
            {
                // Filters only when both id and type are set. If either one is missing, neither is
                // applied and the query returns every row in the table.
                if ((str_objectid != "" && str_objectid != null) && (str_objecttype != "" && str_objecttype != null))
                {
                    str_where += " where object_id = '" + sqlsafe(str_objectid) + "' and object_type = '" + sqlsafe(str_objecttype) + "'";
                }
                subscribe obj_subscribe = new subscribe();
                obj_subscribe.db = obj_db;
                str_query = "select " + obj_subscribe.selectedcolumns + " from " + obj_db.datadb + "portal_msg_subscribeuser portal_msg_subscribeuser " + obj_db.nolock + " " + str_where;
                obj_subscribe.Dispose();
                obj_subscribe = null;
                int_result = obj_db.GetDataSet(str_query, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Global.subscribelist.getallsubscribeuser", str_query);
            }
            return int_result;
        }
        /// <summary>
        /// Fills the list in the same way as getsubscribes, from the four-field query below.
        /// </summary>
        public int getbyallconditions()
        {
            int int_result = -1;
            try
            {
                DataSet obj_dataset;
                int_result = getbyallconditions(out obj_dataset);
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    DataRow obj_row;
                    subscribe obj_subscribe;
                    for (int int_index = 0; int_index < obj_dataset.Tables[0].Rows.Count; int_index++)
                    {
                        obj_row = obj_dataset.Tables[0].Rows[int_index];
                        obj_subscribe = new subscribe();
                        obj_subscribe.db = obj_db;
                        obj_subscribe.loggedinuser = obj_user;
                        obj_subscribe.datarow(ref obj_dataset, ref obj_row);
                        this.Add(obj_subscribe);

                        obj_subscribe = null;
                        obj_row = null;
                    }
                }
                if(obj_dataset!=null)
                    obj_dataset.Dispose();

                obj_dataset = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Global.sunscribelist.getbyallconditions", "");
            }
            return int_result;
        }
        public int getbyallconditions(out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_query = string.Empty, str_where = string.Empty;
            int int_result = -1;
            try
            {
                // If any of the four filters is null or empty, no where clause is added and the
                // select returns every subscription row.
                if ((str_moduleid != null && str_moduleid != "") && (str_objectid != null && str_objectid != "") && (str_objecttype != null && str_objecttype != "") && (str_eventid != null && str_eventid != ""))
                {
                    str_where = " Where module_id = '" + sqlsafe(str_moduleid) + "' and object_id = '" + sqlsafe(str_objectid) + "' and object_type = '" + sqlsafe(str_objecttype) + "' and event_id = '" + sqlsafe(str_eventid) + "'";
                }
                subscribe obj_subscribe = new subscribe();
                obj_subscribe.db = obj_db;
                str_query = "select " + obj_subscribe.selectedcolumns + " from " + obj_db.datadb + "portal_msg_subscribeuser portal_msg_subscribeuser " + obj_db.nolock + " " + str_where;
                obj_subscribe.Dispose();
                obj_subscribe = null;
                int_result = obj_db.GetDataSet(str_query, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Global.subscribelist.getbyallconditions(out Dataset)", str_query);
            }
            return int_result;
        }
        /// <summary>
        /// Doubles each single quote so the value stays one quoted literal. For example, a'b
        /// becomes a''b. Null is returned as null, which string concatenation treats as empty.
        /// </summary>
        private static string sqlsafe(string str_value)
        {
            return str_value == null ? null : str_value.Replace("'", "''");
        }
        #region "Disposing"
        /// <summary>
        /// Removes items from the end back to index 0, so the indexes still to be visited stay
        /// valid. Removed items are not disposed.
        /// </summary>
        private void disposechilds()
        { 
            //don't dispose connection object , it is null in finilizaer - managed object
            if (List.Count > 0)
            {
                for (int i = List.Count - 1; i >= 0; i--)
                {
                    List.Remove(List[i]);
                }
            }
        }
        /// <summary>
        /// Only the explicit path, called with true, clears the list and drops db and user. A call
        /// with false changes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    disposechilds();
                    obj_user = null;
                    obj_db = null;

                    IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // Take object off the finalization queue 
            // and prevent finalization code from 
            // executing a second time.
            System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Calls Dispose(false), which leaves the object untouched.
        /// </summary>
        ~subscribelist()
        {
            Dispose(false);
        }

		#endregion
    }
}
