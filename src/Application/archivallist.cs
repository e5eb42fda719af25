/*
 * Holds a typed list of archival objects for the logged-in user. getitems with no arguments runs
 * the list query for the version set through versionid. It then turns each returned row into its
 * own archival via datarow, sharing this list's db and user with every item. The query overload
 * builds its SQL from archival.selectedcolumns so that each item's positional getters line up. It
 * can also be called directly to get the raw DataSet with a name search.
 */
using System;
using System.Data;
using System.Collections;


namespace Fendetec.Application
{
    public class archivallist : CollectionBase, IDisposable
    {


        /// <summary>
        /// This class handles functionalities related to archivallist
        /// </summary>

        //Database object
        Fendetec.Util.karomidb obj_db;
        //Logged in user object
        Fendetec.Security.user obj_user;
        //Version object
        string str_versionid;


        public Fendetec.Util.karomidb db
        {
            get { return this.obj_db; }
            set { obj_db = value; }
        }

        public Fendetec.Security.user loggedinuser
        {
            get { return this.obj_user; }
            set { obj_user = value; }
        }


        /// <summary>
        /// Write-only. getitems() sends a null value to the query as an empty version id.
        /// </summary>
        public string versionid
        {
            set { str_versionid = value; }
        }

        public int Add(archival item)
        {
            return List.Add(item);
        }

        public void Remove(archival item)
        {
            List.Remove(item);
        }

        public bool Contains(archival item)
        {
            return List.Contains(item);
        }

        public int IndexOf(archival item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(archival[] array, int index)
        {
            List.CopyTo(array, index);
        }

        public archival this[int index]
        {
            get { return (archival)List[index]; }
            set { List[index] = value; }
        }


        /// <summary>
        /// Returns the collection's own List, so enumerating it sees the items added by getitems.
        /// </summary>
        public System.Collections.ICollection items
        {
            get { return this.List; }
        }

        /// <summary>
        /// Appends one archival per returned row without clearing items already held, so a second
        /// call adds them again. Returns 0 on success whatever the query's own result was, and -1
        /// after logging if anything throws. If the query hands back no DataSet, the Tables access
        /// throws and lands in the catch. The list DataSet is disposed in finally.
        /// </summary>
        public int getitems()
        {
            //function to fill the collection  
            DataSet obj_dataset = null;
            DataRow obj_row;
            Fendetec.Application.archival obj_archival;
            int int_return = -1;
            try
            {

                int_return = this.getitems("", this.str_versionid ?? "", out obj_dataset);

                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int row = 0; row < obj_dataset.Tables[0].Rows.Count; row++)
                    {
                        obj_archival = new Fendetec.Application.archival();

                        obj_row = obj_dataset.Tables[0].Rows[row];

                        obj_archival.db = this.obj_db;
                        obj_archival.loggedinuser = this.obj_user;

                        // datarow clones the schema and imports the row, so each item owns its
                        // data and disposing obj_dataset in finally does not affect it.
                        obj_archival.datarow(ref obj_dataset, ref obj_row);
                        this.Add(obj_archival);

                        obj_row = null;
                        obj_archival = null;
                    }
                }
                int_return = 0;

            }
            catch (Exception cer)
            {
                obj_db.logerror(cer, "Fendetec.Application.archivallist.getitems", "");
                int_return = -1;
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
                obj_archival = null;
            }

            return int_return;
        }

        /// <summary>
        /// Returns the archivals in the given version that were created by the logged-in user,
        /// optionally narrowed to names containing str_search; an empty search adds no filter.
        /// obj_user must be set. obj_dataset stays null if building the query throws. The return
        /// value is GetDataSet's result, or -1 after logging.
        /// </summary>
        public int getitems(string str_search, string str_versionid, out DataSet obj_dataset)
        {
            //function to get the list of archivals from database
            string str_sql = "";
            int int_return = -1;
            obj_dataset = null;
            try
            {
                //build the query
                Fendetec.Application.archival obj_archival = new Fendetec.Application.archival();
                obj_archival.db = this.obj_db;
                str_sql = " select " + obj_archival.selectedcolumns + " from " + obj_db.configdb + "appl_archival_master appl_archival_master " + obj_db.nolock + "";
                str_sql += " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid = '" + this.obj_user.user_kid + "'";
                str_sql += " and portal_user.user_kid = appl_archival_master.created_by ";
                str_sql += " where appl_archival_master.applversion_id = '" + str_versionid.Replace("'", "''") + "' and portal_user.user_kid = '" + this.obj_user.user_kid + "'";

                //if the search string is not empty, search on that also
                if (str_search != "")
                {
                    // The search text is wrapped in % so it matches anywhere in the name: a search
                    // of tax becomes like '%tax%'. Quotes are doubled, but % and _ in the search
                    // still act as LIKE wildcards.
                    str_sql = str_sql + " and appl_archival_master.archival_name like '%" + str_search.Replace("'", "''") + "%'";
                }

                // The temporary archival is used only to supply selectedcolumns and is disposed
                // before the query runs.
                obj_archival.Dispose();
                obj_archival = null;
                //get the record set
                int_return = this.obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception cer)
            {
                this.obj_db.logerror(cer, "Fendetec.Application.archivallist", str_sql);
                int_return = -1;
            }
            return int_return;
        }
        /// <summary>
        /// Walks from the last index down so that removing an item does not shift the ones still to
        /// visit. Items are removed from the list, not disposed.
        /// </summary>
        private void disposechilds()
        {
            if (this.List.Count > 0)
            {
                for (int i = this.List.Count - 1; i >= 0; i--)
                {
                    List.Remove(this[i]);
                }
            }
        }

        //Handle destruction of the object now by dispose method rather than the garbage collector
        protected virtual void Dispose(bool disposedStatus)
        {
            // As in archival, only an explicit Dispose call clears the items and drops db and
            // user; the finalizer path does nothing.
            if (!this.IsDisposed)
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
            Dispose(true);
            GC.SuppressFinalize(this);
        }
            ~archivallist()
        {
            Dispose(false);
        }
            private bool IsDisposed = false;
    }
}
