/*
 * Collects watch jobs from portal_watchlist into a typed list of watchlist objects, each holding
 * its own copy of one result row. Two pairs of methods load the list. getitems selects the
 * logged-in user's jobs of one object type. getwatchlistbyobjecttype selects by user key, a list
 * of object types and an optional date range. In each pair, the overload with an out DataSet only
 * runs the query, and the other turns every returned row into a watchlist that shares this
 * collection's db and user. getwatchlist only returns a DataSet, filtered by status and dates
 * across all creators.
 */
using System;
using System.Data;
using System.Collections;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Portal
{
    /// <summary>
    /// Summary description for watchlistcol.
    /// </summary>
    public class watchlistcol : System.Collections.CollectionBase, IDisposable
    {
        /// <summary>
        /// Handed to every watchlist built here. Set it and loggedinuser before querying, since
        /// getitems filters by the user's key.
        /// </summary>
        private karomidb obj_db = null;
        private user obj_user = null;
        private bool IsDisposed = false;

        public watchlistcol()
        {
        }

        /// <summary>
        /// gets or sets the database
        /// </summary>
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }
        /// <summary>
        /// gets or sets the current user
        /// </summary>
        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }

        /// <summary>
        /// Returns the zero-based position the job was given in the inner list.
        /// </summary>
        public int Add(watchlist item)
        {
            return (List.Add(item));
        }

        public void Remove(watchlist item)
        {
            List.Remove(item);
        }

        public bool Contains(watchlist item)
        {
            return (List.Contains(item));
        }

        public int IndexOf(watchlist item)
        {
            return (List.IndexOf(item));
        }

        public void CopyTo(watchlist[] array, int index)
        {
            List.CopyTo(array, index);
        }

        public watchlist this[int index]
        {
            // Reads cast the stored object back to watchlist. An index outside 0 to Count-1 throws
            // ArgumentOutOfRangeException.
            get { return ((watchlist)List[index]); }
            set { List[index] = value; }
        }
        /// <summary>
        /// gets the collection
        /// </summary>
        public ICollection items
        {
            // Returns the same list that Add and the indexer use, not a snapshot.
            get { return (List); }
        }
        /// <summary>
        /// gets watchjobs
        /// </summary>
        public int getitems(string str_objecttype)
        {
            DataSet obj_dataset = null;
            DataRow obj_row = null;
            watchlist obj_item = null;
            int retval = -1;
            try
            {
                // The overload's result code is replaced by Success once the loop finishes. If the
                // query leaves obj_dataset null, reading Tables throws and the catch returns -1
                // instead.
                retval = getitems(str_objecttype, out obj_dataset);
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for(int i=0;i<obj_dataset.Tables[0].Rows.Count;i++)
                    {
                        obj_item = new watchlist();
                        obj_row = obj_dataset.Tables[0].Rows[i];
                        obj_item.db = obj_db;
                        obj_item.loggedinuser = obj_user;
                        // datarow copies the row into the item's own DataSet, so disposing
                        // obj_dataset in finally leaves every item usable.
                        obj_item.datarow(ref obj_dataset, ref obj_row);
                        this.Add(obj_item);
                        obj_row = null;
                        obj_item = null;
                    }
                }
                retval = (int)errorhandler.errorcode.Success;
            }
            catch (Exception exc)
            {
                obj_db.logerror(exc, "Fendetec.Portal.watchlistcol.getitems", "");
                retval = -1;
            }
            finally
            {
                // Runs on every path, so the DataSet is released even after an exception.
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
                obj_item = null;
            }
            return (retval);
        }
        /// <summary>
        /// gets watchjobs
        /// </summary>
        public int getitems(string str_objecttype, out DataSet obj_dataset)
        {
            string str_sql = "";
            int retval = -1;
            obj_dataset = null;
            try
            {
                // A temporary watchlist supplies only the column list, so the row positions match
                // its getters. It is disposed before the query runs.
                watchlist obj_watchlist = new watchlist();
                obj_watchlist.db = obj_db;
                // The object type and the logged-in user's key are placed in the join condition,
                // so only that user's jobs of that type come back. The object type has its quotes
                // doubled. No ordering is requested.
                str_sql = " select " + obj_watchlist.selectedcolumns + " from " + obj_db.datadb + "portal_watchlist portal_watchlist " + obj_db.nolock
                + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_watchlist.object_type='" + str_objecttype.Replace("'", "''") +
                "' and portal_user.user_kid = portal_watchlist.created_by " +
                " and portal_user.user_kid = '" + obj_user.user_kid + "'";
                obj_watchlist.Dispose();
                obj_watchlist = null;
                retval = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception exc)
            {
                obj_db.logerror(exc, "Fendetec.Portal.watchlistcol.getitems", str_sql);
                retval = -1;
            }
            return (retval);
        }

        /// <summary>
        /// gets watchlist within the date range
        /// </summary>
        public int getwatchlist(string str_fromdate, string str_todate, int int_watchstatus, out DataSet obj_dataset)
        {
            obj_dataset = null;
            watchlist obj_watchlist = null;
            string str_sql = "";
            string str_query = "";
            int retval = -1;
            try
            {
                // The date filter applies only when both ends are non-empty; if either is missing,
                // there is no date filter at all. BETWEEN includes both ends, and the strings are
                // passed as given, so they must be in a form the database reads as dates.
                if (str_fromdate != "" && str_fromdate != null && str_todate != "" && str_todate != null)
                {
                    str_query = " and (portal_watchlist.created_date between '" + str_fromdate.Replace("'", "''") + "' and '" + str_todate.Replace("'", "''") + "')";
                }
                obj_watchlist = new watchlist();
                obj_watchlist.db = obj_db;
                obj_watchlist.loggedinuser = obj_user;
                // The status must match exactly, and rows come back newest first. There is no user
                // filter, so every creator's jobs with that status are included.
                str_sql = "select " + obj_watchlist.selectedcolumns + " from " + obj_db.datadb + "portal_watchlist portal_watchlist" + obj_db.nolock
                + "inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + "on portal_user.user_kid = portal_watchlist.created_by and portal_watchlist.watch_status = " + int_watchstatus + " " +
                str_query + "order by created_date desc ";
                obj_watchlist.Dispose();
                obj_watchlist = null;
                retval = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception exc)
            {
                // retval is not reset here, so after an exception it keeps its starting -1.
                obj_db.logerror(exc, "Fendetec.Portal.watchlistcol.getwatchlist", str_sql);
            }
            finally
            {
                // On the normal path obj_watchlist is already disposed and null. This only acts
                // when an exception was thrown before that point.
                if (obj_watchlist != null)
                {
                    obj_watchlist.Dispose();
                }
                obj_watchlist = null;
            }
            return (retval);
        }
        /// <summary>
        /// gets watchlist
        /// </summary>
        public int getwatchlistbyobjecttype(string str_userkid, string str_fromdate, string str_todate, string str_objecttype)
        {
            DataSet obj_dataset = null;
            DataRow obj_row = null;
            watchlist obj_item = null;
            int retval = -1;
            try
            {
                // Follows the same loading pattern as getitems. Success is returned once every row
                // is copied into a new watchlist, and a null DataSet makes the catch return -1.
                retval = getwatchlistbyobjecttype(str_userkid, str_fromdate, str_todate, str_objecttype, out obj_dataset);
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for(int i=0;i<obj_dataset.Tables[0].Rows.Count;i++)
                    {
                        obj_item = new watchlist();
                        obj_row = obj_dataset.Tables[0].Rows[i];
                        obj_item.db = obj_db;
                        obj_item.loggedinuser = obj_user;
                        obj_item.datarow(ref obj_dataset, ref obj_row);
                        this.Add(obj_item);
                        obj_row = null;
                        obj_item = null;
                    }
                }
                retval = (int)errorhandler.errorcode.Success;
            }
            catch (Exception exc)
            {
                obj_db.logerror(exc, "Fendetec.Portal.watchlistcol.getwatchlistbyobjecttype", "");
                retval = -1;
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
                obj_item = null;
            }
            return (retval);
        }
        /// <summary>
        /// gets watchlist by object type
        /// </summary>
        public int getwatchlistbyobjecttype(string str_userkid, string str_fromdate, string str_todate, string str_objecttype, out DataSet obj_dataset)
        {
            watchlist obj_watchlist = null;
            string str_sql = "";
            string str_query = "";
            int retval = -1;
            obj_dataset = null;
            try
            {
                obj_watchlist = new watchlist();
                obj_watchlist.db = obj_db;
                obj_watchlist.loggedinuser = obj_user;
                // Uses the same both-or-nothing date rule as getwatchlist.
                if (str_fromdate != "" && str_fromdate != null && str_todate != "" && str_todate != null)
                {
                    str_query = " and created_date between '" + str_fromdate.Replace("'", "''") + "' and '" + str_todate.Replace("'", "''") + "'";
                }
                str_sql = "select " + obj_watchlist.selectedcolumns + " from " + obj_db.datadb + "portal_watchlist portal_watchlist " + obj_db.nolock +
                "inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid = portal_watchlist.created_by ";
                // An empty key lists every user's entries. A null key stands for the logged-in user.
                if (str_userkid != "")
                {
                    // Whichever key is used has its quotes doubled before it is added to the join
                    // condition.
                    str_sql += " and portal_user.user_kid = '" + (str_userkid ?? obj_user.user_kid).Replace("'", "''") + "' ";
                }
                // The object types arrive as one comma-separated string and become a quoted IN
                // list built by buildinlist. Results are newest first.
                str_sql += " and portal_watchlist.object_type in (" + buildinlist(str_objecttype) + ") " + str_query + " order by created_date desc";
                obj_watchlist.Dispose();
                obj_watchlist = null;
                retval = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception exc)
            {
                obj_db.logerror(exc, "Fendetec.Portal.watchlistcol.getwatchlistbyobjecttype", str_sql);
                retval = -1;
            }
            finally
            {
                if (obj_watchlist != null)
                {
                    obj_watchlist.Dispose();
                }
                obj_watchlist = null;
            }
            return (retval);
        }
        /// <summary>
        /// builds a quoted sql value list from a comma separated list of values
        /// </summary>
        private static string buildinlist(string str_values)
        {
            // Splits on commas and trims each part. A part already wrapped in single quotes is
            // unwrapped and its doubled quotes are undone; then every part is quoted again with
            // quotes doubled. So a, 'b' ,c'd gives 'a','b','c''d', and quoted or unquoted input
            // ends up the same. An empty input gives ''. A null input throws on Split, which the
            // caller's catch turns into -1.
            string[] arr_values = str_values.Split(',');
            for (int i = 0; i < arr_values.Length; i++)
            {
                string str_value = arr_values[i].Trim();
                if (str_value.Length >= 2 && str_value.StartsWith("'") && str_value.EndsWith("'"))
                {
                    str_value = str_value.Substring(1, str_value.Length - 2).Replace("''", "'");
                }
                arr_values[i] = "'" + str_value.Replace("'", "''") + "'";
            }
            return (string.Join(",", arr_values));
        }
        /// <summary>
        /// Disposes the childs
        /// </summary>
        private void disposechilds()
        {
            // Removes items from the last index back to the first, so each removal leaves the
            // lower indexes still to be visited unchanged. The jobs' own Dispose is not called.
            if (List.Count > 0)
            {
                for(int i=(List.Count -1);i>=0;i--)
                {
                    List.Remove(List[i]);
                }
            }
        }
        /// <summary>
        /// Diposes the objects
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Disposes the objects
        /// </summary>
        /// <param name="disposedStatus"></param>
        protected virtual void Dispose(bool disposedStatus)
        {
            // Only the explicit path (true) clears the list and the references. The finalizer
            // passes false and does nothing.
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
        /// Destructor for property
        /// </summary>
        ~watchlistcol()
        {
            Dispose(false);
        }
    }
}
