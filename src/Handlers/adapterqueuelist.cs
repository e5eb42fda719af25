/*
 * Holds adapterqueue items built from the current tenant's queue rows, and offers queries that
 * return raw DataSets of queue or history rows. Each fill method calls its DataSet overload, then
 * creates one adapterqueue per row, gives it this list's db and user, and copies the row in
 * through datarow, so each item owns a one-row table. The query builders create a throwaway
 * adapterqueue only to read its selectedcolumns, which keeps the column order aligned with the
 * item getters. db must be set before any query.
 */
using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Handlers
{
	public class adapterqueuelist : System.Collections.CollectionBase, IDisposable
	{
		private karomidb obj_db;
		private user obj_user;
		private bool IsDisposed = false;

		public adapterqueuelist() { }
		public karomidb db { get { return obj_db; } set { obj_db = value; } }
		public user loggedinuser { get { return obj_user; } set { obj_user = value; } }

		public int Add(adapterqueue item) { return List.Add(item); }
		public void Remove(adapterqueue item) { List.Remove(item); }
		public bool Contains(adapterqueue item) { return List.Contains(item); }
		public int IndexOf(adapterqueue item) { return List.IndexOf(item); }
		public void CopyTo(adapterqueue[] array, int index) { List.CopyTo(array, index); }
		public adapterqueue this[int index] { get { return (adapterqueue)(List[index]); } set { List[index] = value; } }
		public System.Collections.ICollection items { get { return (List); } }

		/// <summary>
		/// Appends every tenant queue row as an item without clearing existing items, so a second
		/// call adds duplicates. Errors are logged and rethrown, unlike getitems, which only logs
		/// them.
		/// </summary>
		public int getallitems()
		{
			int int_ret = -1;
			DataSet obj_dataset = null;

			try
			{
				int_ret = this.getallitems(out obj_dataset);
				// Assumes the query produced a DataSet; a null one throws NullReferenceException
				// here, which the catch logs and rethrows.
				if (obj_dataset.Tables[0].Rows.Count > 0)
				{
					for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
					{
						DataRow obj_row = obj_dataset.Tables[0].Rows[i];
						adapterqueue obj_adapterqueue = new adapterqueue();

						obj_adapterqueue.db = this.obj_db;
						obj_adapterqueue.loggedinuser = this.obj_user;
						// Each item clones the schema and copies its row, so disposing the shared
						// DataSet below leaves the items intact.
						obj_adapterqueue.datarow(ref obj_dataset, ref obj_row);
						this.Add(obj_adapterqueue);
						obj_adapterqueue = null;
						obj_row = null;
					}
				}
				// Nulling after the dispose stops the finally block from disposing the same
				// DataSet a second time.
				if (obj_dataset != null) { obj_dataset.Dispose(); }
				obj_dataset = null;
			}
			catch (Exception e)
			{
				obj_db.logerror(e, "Fendetec.Handlers.adapterqueuelist.getallitems", "");
				throw;
			}
			finally
			{
				if (obj_dataset != null) { obj_dataset.Dispose(); }
				obj_dataset = null;
			}
			return int_ret;
		}

		/// <summary>
		/// Selects the tenant's queue rows joined to their processors, with no ORDER BY, so item
		/// order is whatever the database returns; exceptions are logged and rethrown.
		/// </summary>
		public int getallitems(out DataSet obj_dataset)
		{
			string cmdSelect = "";
			int int_err = -1;
			adapterqueue obj_adapterqueue = null;

			try
			{
				obj_adapterqueue= new adapterqueue();
				obj_adapterqueue.db = this.obj_db;

                cmdSelect = "Select " + obj_adapterqueue.selectedcolumns + " from " + obj_db.datadb + "portal_adapterqueue " + obj_db.nolock + "inner join " + obj_db.defaultdb + "portal_eventprocessor " + obj_db.nolock + " on portal_eventprocessor.processor_id = portal_adapterqueue.objectid and portal_adapterqueue.tenant_id='" + obj_db.tenantid + "' ";

				// The temporary adapterqueue is needed only for the column list and is disposed
				// before the query runs.
				obj_adapterqueue.Dispose();
				obj_adapterqueue = null;

				int_err = obj_db.GetDataSet(cmdSelect, out obj_dataset);
			}
			catch (Exception e)
			{
				obj_db.logerror(e,"Fendetec.Handlers.adapterqueuelist.getallitems",cmdSelect);
				throw;
			}
            return int_err;
		}

		/// <summary>
		/// Fills the list with the tenant's queue rows whose processor is assigned to this service
		/// and thread, oldest event_date first. Exceptions are logged and swallowed. The result is
		/// -1 or the query status, and any items added before the failure stay in the list.
		/// </summary>
		public int getitems(int int_serviceid,int int_threadid)
		{
			int int_ret=-1;
			DataSet obj_dataset = null;

			try
			{
				int_ret = this.getitems(int_serviceid, int_threadid, out obj_dataset);
				// A null DataSet throws here; the exception is only logged, and the method returns
				// the status already obtained.
				if (obj_dataset.Tables[0].Rows.Count > 0)
				{
					for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
					{
						DataRow obj_row = obj_dataset.Tables[0].Rows[i];
						adapterqueue obj_adapterqueue = new adapterqueue();

						obj_adapterqueue.db = this.obj_db;
						obj_adapterqueue.loggedinuser = this.obj_user;
						obj_adapterqueue.datarow(ref obj_dataset, ref obj_row);
						this.Add(obj_adapterqueue);
						obj_adapterqueue = null;
						obj_row = null;
					}
				}
				if (obj_dataset != null) { obj_dataset.Dispose(); }
				obj_dataset = null;
			}
			catch (Exception e)
			{
				obj_db.logerror(e,"Fendetec.Handlers.adapterqueuelist.getitems","");
			}
			finally
			{
				if (obj_dataset != null) { obj_dataset.Dispose(); }
				obj_dataset = null;
			}
			return int_ret;
		}

		public int getitems(int int_serviceid,int int_threadid,out DataSet obj_dataset)
		{
			// Assigned up front, so the out value is null when the query throws before GetDataSet
			// sets it.
			obj_dataset = null;
			string cmdSelect = "";
			int int_err = -1;
			adapterqueue obj_adapterqueue = null;
			
			try
			{
				obj_adapterqueue = new adapterqueue();
				obj_adapterqueue.db = this.obj_db;

                // The service and thread filters sit in the inner join's ON clause, which has the
                // same effect as a WHERE filter. The integers are concatenated unquoted. Ascending
                // event_date puts the oldest events first.
                cmdSelect = "Select " + obj_adapterqueue.selectedcolumns + " from " + obj_db.datadb + "portal_adapterqueue " + obj_db.nolock + "inner join " + obj_db.defaultdb + "portal_eventprocessor " + obj_db.nolock + " on portal_eventprocessor.service_id=" + int_serviceid + " and portal_eventprocessor.thread_id=" + int_threadid + " and portal_eventprocessor.processor_id = portal_adapterqueue.objectid and portal_adapterqueue.tenant_id='" + obj_db.tenantid + "' order by event_date asc";

				obj_adapterqueue.Dispose();
				obj_adapterqueue = null;

				int_err = obj_db.GetDataSet(cmdSelect, out obj_dataset);
			}
			catch (Exception e)
			{
				obj_db.logerror(e,"Fendetec.Handlers.adapterqueuelist.getitems",cmdSelect);
			}
			return int_err;
		}

        /// <summary>
        /// Returns a WHERE clause on event_date only when both dates are non-empty, and an empty
        /// string otherwise, leaving the caller's query unfiltered. For example, a from date with
        /// an empty to date yields no filter at all. The dates are inserted as quoted text with
        /// single quotes doubled, so the database interprets their format, and BETWEEN includes
        /// both ends.
        /// </summary>
        private string getwhere(string str_fromdate, string str_todate)
        {
            string str_where = "";
            string str_whereclause = "";
            try
            {
                str_where = " event_date ";
                if ((str_fromdate != "" && str_fromdate != null) && (str_todate != "" && str_todate != null))
                {
                    str_whereclause = " Where " + str_where + " between '" + str_fromdate.Replace("'", "''") + "' and '" + str_todate.Replace("'", "''") + "'";
                }
            }
            catch (Exception Ex)
            {
                obj_db.logerror(Ex, "Fendetec.Messaging.adapaterlist.getwhere", "");
            }
            return str_whereclause;
        }

		/// <summary>
		/// Returns the tenant's queue rows newest first, optionally bounded by the event_date range
		/// from getwhere. Exceptions are logged, leaving obj_ds null or as set and the status at -1
		/// or the query result.
		/// </summary>
		public int getqueue(string str_txtsearch, string str_datesearch, string str_todate, out DataSet obj_ds)
		{
			adapterqueue obj_adapterqueue = null;
			obj_ds = null;
			int int_ret = -1;
			string str_query = "";
			string str_where = "";

			try
			{
				obj_adapterqueue = new adapterqueue();
				obj_adapterqueue.db = this.obj_db;
				obj_adapterqueue.loggedinuser = this.obj_user;
                str_where = getwhere(str_datesearch, str_todate);
                // The WHERE text follows the join's ON clause, so the tenant condition in ON and
                // the date range both apply.
                str_query = "Select " + obj_adapterqueue.selectedcolumns + " from " + obj_db.datadb + "portal_adapterqueue " + obj_db.nolock + "inner join " + obj_db.defaultdb + "portal_eventprocessor " + obj_db.nolock + " on portal_eventprocessor.processor_id = portal_adapterqueue.objectid and portal_adapterqueue.tenant_id='" + obj_db.tenantid + "' " + str_where + " order by event_date desc";
				obj_adapterqueue.Dispose();
				obj_adapterqueue = null;

				int_ret = obj_db.GetDataSet(str_query, out obj_ds);

			}
			catch (Exception e)
			{
				obj_db.logerror(e, "Fendetec.Messaging.adapaterlist.getqueue(out DataSet)", str_query);
			}
			return int_ret;
		}

        /// <summary>
        /// Same as getqueue, but against the history table, joined on the history row's objectid.
        /// </summary>
        public int gethistory(string str_txtsearch, string str_datesearch, string str_todate, out DataSet obj_ds)
		{
			adapterqueue obj_adapterqueue = null;
			obj_ds = null;
			int int_ret = -1;
			string str_query = "";
			string str_where = "";

			try
			{
				obj_adapterqueue = new adapterqueue();
				obj_adapterqueue.db = this.obj_db;
				obj_adapterqueue.loggedinuser = this.obj_user;
                str_where = getwhere(str_datesearch, str_todate);
                str_query = "Select " + obj_adapterqueue.selectedcolumns + " from " + obj_db.datadb + "portal_adapterhistory " + obj_db.nolock + "inner join " + obj_db.defaultdb + "portal_eventprocessor " + obj_db.nolock + " on portal_eventprocessor.processor_id = portal_adapterhistory.objectid and portal_adapterhistory.tenant_id='" + obj_db.tenantid + "' " + str_where + " order by event_date desc";
				obj_adapterqueue.Dispose();
				obj_adapterqueue = null;
	
				int_ret = obj_db.GetDataSet(str_query, out obj_ds);

			}
			catch (Exception e)
			{
				obj_db.logerror(e, "Fendetec.Messaging.emailist.gethistory(out DataSet)", str_query);
			}
			return int_ret;
		}


		/// <summary>
		/// Removes items from last to first, so each removal does not shift the indexes still to
		/// visit. Items are only removed from the list; their own Dispose is not called.
		/// </summary>
		private void disposechilds()
		{
			if (List.Count > 0)
			{
				for (int i = List.Count - 1; i >= 0; i--)
				{
					List.Remove(List[i]);
				}
			}
		}

		/// <summary>
		/// Cleanup happens only on the managed path; Dispose(false) from the finalizer does
		/// nothing. Setting IsDisposed makes later calls no-ops.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if (!IsDisposed)
			{
				if (disposedStatus)
				{
					disposechilds();
					this.obj_user = null;
					this.obj_db = null;
					IsDisposed = true;
				}
			}
		}

		public void Dispose()
		{
      		// The list is cleared here and again inside Dispose(true); the second pass finds it
      		// empty.
      		disposechilds();
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~adapterqueuelist()
		{
			Dispose(false);
		}
	}
}
