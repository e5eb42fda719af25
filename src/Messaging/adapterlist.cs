/*
 * Holds a list of adapter items and builds two read-only queries over the adapter queue and
 * adapter history tables. Each query joins event processors on processor_id = objectid, can limit
 * rows to an event_date range, and sorts newest first. Both queries hand back the raw DataSet
 * rather than filling the list. A short-lived adapter is created only to borrow its column list,
 * then disposed before the query runs. db must be set before either query, because the SQL text
 * reads datadb, defaultdb and nolock from it.
 */
using System;
using System.Data;
using System.Collections;

using Fendetec.Util;

namespace Fendetec.Messaging
{

    /// <summary>
    /// Represents a collection of adapter items
    /// </summary>

    public class adapterlist : System.Collections.CollectionBase, System.IDisposable
    {
        #region member variables
        /// <summary>
        /// Database helper passed in by the caller; it supplies the database prefixes and lock
        /// hints and runs every query here.
        /// </summary>
        private Fendetec.Util.karomidb obj_db;
        private Fendetec.Security.user obj_user;
        private string str_queueid = string.Empty;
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

        /// <summary>
        /// Returns the position at which the item was stored, as given by the underlying
        /// CollectionBase list.
        /// </summary>
        public int Add(Fendetec.Messaging.adapter item)
        {
            return this.List.Add(item);
        }

        public void Remove(Fendetec.Messaging.adapter item)
        {
            this.List.Remove(item);
        }

        public bool Contains(Fendetec.Messaging.adapter item)
        {
            return this.List.Contains(item);
        }

        public int IndexOf(Fendetec.Messaging.adapter item)
        {
            return this.List.IndexOf(item);
        }

        public void CopyTo(Fendetec.Messaging.adapter[] array, int index)
        {
            this.List.CopyTo(array, index);
        }

        /// <summary>
        /// Typed access by position; the getter casts the stored object back to adapter.
        /// </summary>
        public Fendetec.Messaging.adapter this[int index]
        {

            get
            {
                return (Fendetec.Messaging.adapter)this.List[index];
            }
            set
            {
                this.List[index] = value;
            }

        }

        /// <summary>
        /// Exposes the underlying list itself, so changes made through it show up in this
        /// collection.
        /// </summary>
        public ICollection items
        {
            get
            {
                return List;
            }
        }

        #endregion

        /// <summary>
        ///  Returns where clause statement based on selected dates.
        /// </summary>
        /// <param name="str_fromdate">From date</param>    
        /// <param name="str_todate">To date</param>    
        /// <returns>where clause</returns>
        private string getwhere(string str_fromdate, string str_todate)
        {
            // Stays empty unless both dates are given; an empty result adds no filter, so the
            // query returns every row.
            string str_where = string.Empty;
            string str_date = string.Empty;
            try
            {
                str_date = " event_date ";
                // Both bounds must be non-null and non-empty; if only one is supplied, no date
                // filter is applied at all.
                if (str_fromdate != null && str_fromdate != "" && str_todate != null && str_todate != "")
                {
                    // With from X and to Y this yields " Where  event_date  between 'X' and 'Y'",
                    // and SQL BETWEEN includes both ends; a single quote inside either value is
                    // doubled so it stays part of the literal.
                    str_where = " Where " + str_date + " between '" +
                                 str_fromdate.Replace(@"'", @"''") + "' and '" + str_todate.Replace(@"'", @"''") + "'";
                }
            }
            catch (Exception ex)
            {
                // On failure the error is logged and an empty string comes back, so the caller
                // queries without a date filter.
                obj_db.logerror(ex, "Fendetec.Messaging.adapaterlist.getwhere", "");
            }
            return str_where;
        }

        /// <summary>
        /// Gets the adapter queue.
        /// </summary>
        /// <param name="str_txtsearch">The STR_search.</param>
        /// <param name="str_datesearch">From date search. </param>
        /// <param name="str_todate">To date search.</param>
        /// <param name="obj_ds">The ds.</param>
        /// <returns></returns>
        public int getqueue(string str_txtsearch, string str_datesearch, string str_todate, out DataSet obj_ds)
        {
            // The out parameter is cleared first so callers see null whenever the query does not
            // run.
            obj_ds = null;
            int intreturnvalue = -1;
            string str_sql = string.Empty;
            string str_wheresql = string.Empty;

            try
            {
                // This adapter is needed only for its selectedcolumns text and is disposed before
                // the query executes.
                Fendetec.Messaging.adapter obj_adapter = new adapter();
                obj_adapter.db = obj_db;
                obj_adapter.loggedinuser = obj_user;
                str_wheresql = getwhere(str_datesearch, str_todate);
                // The column list qualifies processor_name with portal_eventprocessor, because
                // that column comes from the joined table.
                str_sql = "Select " + obj_adapter.selectedcolumns + " from " + obj_db.datadb + "portal_adapterqueue " + obj_db.nolock +
                          "inner join " + obj_db.defaultdb + "portal_eventprocessor " + obj_db.nolock +
                          " on portal_eventprocessor.processor_id = portal_adapterqueue.objectid " + str_wheresql +
                          " order by event_date desc";
                obj_adapter.Dispose();
                obj_adapter = null;
                // The status from GetDataSet is returned unchanged; the method itself returns -1
                // only when an exception is caught.
                intreturnvalue = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.adapaterlist.getqueue(out DataSet)", str_sql);
            }
            return intreturnvalue;
        }

        /// <summary>
        /// Gets the adapter history.
        /// </summary>
        /// <param name="str_txtsearch">The STR_search.</param>
        /// <param name="str_datesearch">From date search.</param>
        /// <param name="str_todate">To date search.</param>
        /// <param name="obj_ds">The ds.</param>
        /// <returns></returns>
        public int gethistory(string str_txtsearch, string str_datesearch, string str_todate, out DataSet obj_ds)
        {
            obj_ds = null;
            int intreturnvalue = -1;
            string str_sql = string.Empty;
            string str_wheresql = string.Empty;
            try
            {
                Fendetec.Messaging.adapter obj_adapter = new adapter();
                obj_adapter.db = obj_db;                
                obj_adapter.loggedinuser = obj_user;

                str_wheresql = getwhere(str_datesearch, str_todate);
                // Same query as getqueue, run against portal_adapterhistory instead of
                // portal_adapterqueue.
                str_sql = "Select " + obj_adapter.selectedcolumns + " from " + obj_db.datadb + "portal_adapterhistory " + obj_db.nolock +
                          "inner join " + obj_db.defaultdb + "portal_eventprocessor " + obj_db.nolock +
                          " on portal_eventprocessor.processor_id = portal_adapterhistory.objectid " + str_wheresql +
                          " order by event_date desc";
                obj_adapter.Dispose();
                obj_adapter = null;
                intreturnvalue = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.emailist.gethistory(out DataSet)", str_sql);
            }
            return intreturnvalue;
        }

        public adapterlist()
        {
        }

        #region iDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Walks from the last index down to zero, so removing an entry never shifts the positions
        /// still to be visited.
        /// </summary>
        private void disposechilds()
        {
            if (this.List.Count > 0)
            {
                for (int i = this.List.Count - 1; i >= 0; i--)
                {
                    Fendetec.Messaging.adapter item = (Fendetec.Messaging.adapter)this.List[i];                    
                    this.List.Remove(item);
                }
            }
        }


        /// <summary>
        /// Runs once; the IsDisposed flag turns a second call into a no-op. Items and references
        /// are released only when called from Dispose().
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
        /// <summary>
        /// The finalizer passes false, so it releases nothing beyond what the GC collects anyway.
        /// </summary>
        ~adapterlist()
        {
            Dispose(false);
        }
        #endregion
    }
}
