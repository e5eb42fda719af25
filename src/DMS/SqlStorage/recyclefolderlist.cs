/*
 * Loads folders that sit in a box's recycle bin (binflag = 1) for the current tenant and holds
 * them as a typed collection of recyclefolder objects. The caller sets db, loggedinuser and boxid,
 * and optionally parentfolder, then calls getdeletedfolders for the whole bin or getsubfolders for
 * one bin entry. Each loader first makes sure a shared dmsassociated is loaded, then runs a SQL
 * join and wraps each returned row in a recyclefolder that shares this list's db, user and
 * dmsassociated. Methods return 0 on success; failures return the data layer's code, or -1 after
 * logging. Dispose empties the list and disposes the dmsassociated only if this list created it.
 */
using System;
using System.Data;
using System.Collections;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Global;

namespace Fendetec.DMS.SqlStorage
{
    public class recyclefolderlist : CollectionBase, System.IDisposable
    {
        #region Properties

        /// <summary>
        /// Must be set before any loader runs: it builds the SQL, logs errors and is handed to
        /// every child folder.
        /// </summary>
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

        public pageconfig pageconfig
        {
            // Forwards to the associated object, so reading it before dmsassociated is set or
            // loaded throws a NullReferenceException.
            get { return obj_associated.pageconfig; }
        }

        /// <summary>
        /// A value set here is shared but not owned: initialisation stays false, so Dispose leaves
        /// it undisposed.
        /// </summary>
        public dmsassociated dmsassociated
        {
            get { return obj_associated; }
            set { obj_associated = value; }
        }

        /// <summary>
        /// Creates a dmsassociated only when none was supplied, and marks it as owned. It then
        /// loads page config and security only if each is still missing, so repeated calls from the
        /// loaders do no extra work. Returns 0, or -1 after logging an exception.
        /// </summary>
        public int loadassociated()
        {
            int val = 0;
            try
            {
                if (obj_associated == null)
                {
                    obj_associated = new dmsassociated();
                    obj_associated.db = obj_db;
                    obj_associated.loggedinuser = obj_user;
                    initialisation = true;
                }
                if (obj_associated.pageconfig == null)
                {
                    // Runs once; once pageconfig is set, later calls skip this.
                    obj_associated.loadassociated("", "2001");
                }

                if (obj_associated.dmssecurity == null)
                {
                    obj_associated.loadsecurity();
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.boxlist.loadassociated", "");
                val = -1;
            }
            return val;
        }

        /// <summary>
        /// Write-only and empty by default. Every query restricts folders to this box id after
        /// doubling single quotes, so O'Brien is sent as 'O''Brien'.
        /// </summary>
        public string boxid
        {
            set { str_boxid = value; }
        }

        /// <summary>
        /// Optional filter used only by getsubfolders; null or empty means no parent filter.
        /// </summary>
        public string parentfolder
        {
            set { str_parentfolder = value; }
        }
        #endregion

        #region methods
        /// <summary>
        /// Returns the index at which the item was stored by CollectionBase.
        /// </summary>
        public int Add(recyclefolder item)
        {
            return List.Add(item);
        }

        public void Remove(recyclefolder item)
        {
            List.Remove(item);
        }

        public bool Contains(recyclefolder item)
        {
            return List.Contains(item);
        }

        public int IndexOf(recyclefolder item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(recyclefolder[] array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Casts the stored object back; an index outside 0..Count-1 throws
        /// ArgumentOutOfRangeException from CollectionBase.
        /// </summary>
        public recyclefolder this[int index]
        {
            get { return (recyclefolder)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Exposes the underlying list as a read-only-typed ICollection view, not a copy.
        /// </summary>
        public ICollection items
        {
            get { return List; }
        }

        /// <summary>
        /// Appends one recyclefolder per row to this list without clearing earlier items, so
        /// calling it twice duplicates entries. If a child's loadassociated fails, its code is
        /// returned at once and folders already added stay in the list.
        /// </summary>
        public int getdeletedfolders(string str_search)
        {
            DataSet DS = null;
            DataRow DR = null;
            recyclefolder objRF = null;
            int val = -1;

            try
            {
                loadassociated();
                val = getdeletedfolders(str_search, out DS);
                if (val != 0)
                {
                    return val;
                }
                if (DS != null)
                {
                    // An empty result adds nothing and still returns 0.
                    if (DS.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < DS.Tables[0].Rows.Count; i++)
                        {
                            objRF = new recyclefolder();
                            DR = DS.Tables[0].Rows[i];
                            objRF.db = obj_db;
                            objRF.loggedinuser = obj_user;
                            // Each child is filled from its own row while receiving the dataset it
                            // came from. It gets the shared dmsassociated instead of building its
                            // own.
                            objRF.datarow(ref DS, ref DR);
                            objRF.dmsassociated = obj_associated;
                            val = objRF.loadassociated();
                            if (val != 0)
                            {
                                return val;
                            }
                            Add(objRF);
                            DR = null;
                            objRF = null;
                        }
                    }
                    // The dataset is released only after every row has been copied into a
                    // recyclefolder object.
                    DS.Dispose();
                }
                DS = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.recyclefolderlist.getalldeletedfolders", "");
                val = -1;
            }
            return val;
        }

        /// <summary>
        /// Returns the raw rows for the whole bin of the box; the caller receives the DataSet and
        /// is responsible for disposing it. Inner joins drop folders without a matching box in this
        /// tenant, repository, or bin entry keyed by bin id, folder id and box. The left join keeps
        /// folders that have no display config. Rows are ordered by folder_name.
        /// </summary>
        public int getdeletedfolders(string str_search, out DataSet obj_dataset)
        {
            obj_dataset = null;
            int val = -1;
            string str_sql = "";

            try
            {
                loadassociated();

                str_sql = "select "
                          + this.getselectedcolumns + " "
                          + "from "
                          + this.obj_db.datadb + "kb_folder folder " + this.obj_db.nolock + " "
                          + "inner join " + this.obj_db.datadb + "kb_box kb_box " + this.obj_db.nolock + " "
                          + "on folder.box_id = '" + str_boxid.Replace("'", "''") + "' and folder.binflag = 1 and folder.box_id=kb_box.box_id and kb_box.tenant_id='" + this.obj_db.tenantid + "' "
                          + "inner join " + this.obj_db.configdb + "kb_repository kb_repository " + this.obj_db.nolock + " "
                          + "on folder.repository_id=kb_repository.repository_id "
                          + "inner join " + this.obj_db.datadb + "kb_bin kb_bin " + this.obj_db.nolock + " "
                          + "on folder.binid=kb_bin.bin_id and folder.folderid=kb_bin.object_id and folder.box_id=kb_bin.box_id  "
                          + "left outer join " + this.obj_db.datadb + "kb_display_config dispconfig " + this.obj_db.nolock + " "
                          + "on folder.folderid = dispconfig.object_id "
                          + "order by folder_name";

                // val is whatever GetDataSet returns; only an exception here forces -1.
                val = this.obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.recyclefolderlist.getalldeletedfolders(out Dataset)", str_sql);
                val = -1;
            }
            return val;
        }

        /// <summary>
        /// Same flow as getdeletedfolders, but the rows come from getsubfolders, so only folders
        /// under the given bin id are added.
        /// </summary>
        public int getsubfolders(string str_binid)
        {
            DataSet DS = null;
            DataRow DR = null;
            recyclefolder objRF = null;

            int val = -1;

            try
            {
                loadassociated();
                val = getsubfolders(str_binid, out DS);
                if (val != 0)
                {
                    return val;
                }
                if (DS != null)
                {
                    if (DS.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < DS.Tables[0].Rows.Count; i++)
                        {
                            objRF = new recyclefolder();
                            DR = DS.Tables[0].Rows[i];
                            objRF.db = obj_db;
                            objRF.loggedinuser = obj_user;
                            objRF.datarow(ref DS, ref DR);
                            objRF.dmsassociated = obj_associated;
                            val = objRF.loadassociated();
                            if (val != 0)
                            {
                                return val;
                            }
                            Add(objRF);
                            DR = null;
                            objRF = null;
                        }
                    }
                    DS.Dispose();
                }
                DS = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.recyclefolderlist.getalldeletedfolders", "");
                val = -1;
            }
            return val;
        }

        /// <summary>
        /// Differs from the whole-bin query in three ways. It filters on folder.binid, which is
        /// treated as empty when null. It matches the bin row on bin id and box only, not on folder
        /// id. It adds the parent folder condition when one is set.
        /// </summary>
        public int getsubfolders(string str_binid, out DataSet obj_dataset)
        {
            obj_dataset = null;
            int val = -1;
            string str_sql = "";
            string str_filter = "";

            try
            {
                loadassociated();
                // The filter is appended inside the join condition, so an empty parentfolder
                // returns every folder in the bin entry.
                if (str_parentfolder != "" && str_parentfolder != null)
                {
                    str_filter = " and folder.parent_folder = '" + str_parentfolder.Replace("'", "''") + "' ";
                }

                str_sql = "select "
                          + this.getselectedcolumns + " "
                          + "from "
                          + this.obj_db.datadb + " kb_folder folder " + this.obj_db.nolock + " "
                          + "inner join " + this.obj_db.datadb + "kb_box kb_box " + this.obj_db.nolock + " "
                          + "on folder.box_id = '" + str_boxid.Replace("'", "''") + "' " + str_filter + " and folder.binid='" + (str_binid ?? "").Replace("'", "''") + "' and folder.binflag = 1 and folder.box_id=kb_box.box_id and kb_box.tenant_id='" + this.obj_db.tenantid + "' "
                          + "inner join " + this.obj_db.configdb + "kb_repository kb_repository " + this.obj_db.nolock + " "
                          + "on folder.repository_id=kb_repository.repository_id "
                          + "inner join " + this.obj_db.datadb + "kb_bin kb_bin " + this.obj_db.nolock + " "
                          + "on folder.binid=kb_bin.bin_id and folder.box_id=kb_bin.box_id  "
                          + "left outer join " + this.obj_db.datadb + "kb_display_config dispconfig " + this.obj_db.nolock + " "
                          + "on folder.folderid = dispconfig.object_id "
                          + "order by folder_name";

                val = this.obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.recyclefolderlist.getalldeletedfolders(out Dataset)", str_sql);
                val = -1;
            }
            return val;
        }


        // Returns the selected columns of the table for data retrieval
        private string getselectedcolumns
        {
            get
            {
                string SelectedCols = "";
                // A throwaway recyclefolder supplies the SELECT list, so the columns come from the
                // same type that later consumes each row in datarow; it is disposed straight
                // after.
                recyclefolder obj_rf = new recyclefolder();

                SelectedCols = obj_rf.selectedcolumns;

                obj_rf.Dispose();

                // return the list of columns
                return SelectedCols;
            }
        }



        /// <summary>
        /// The finalizer is suppressed because the managed cleanup has already run.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only an explicit Dispose (disposedStatus true) does any work. IsDisposed turns every
        /// later call into a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    disposechilds();
                    // Only a dmsassociated created by loadassociated is disposed; one passed in
                    // through the property is merely dropped.
                    if(initialisation == true && obj_associated != null)
                    {
                        obj_associated.Dispose();
                    }
                    obj_associated = null;
                    obj_user = null;
                    obj_db = null;

                    IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Removes items from the last index back to 0 so removals never shift indexes still to be
        /// visited; the folders are removed but not disposed here.
        /// </summary>
        void disposechilds()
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
        /// Passes false, so the finalizer path releases nothing.
        /// </summary>
        ~recyclefolderlist()
        {
            Dispose(false);
        }
        #endregion

        #region variable inintialisation
        private karomidb obj_db = null;
        private user obj_user = null;
        private dmsassociated obj_associated = null;
        private bool IsDisposed = false;
        /// <summary>
        /// Set true only when loadassociated created obj_associated itself; Dispose reads it to
        /// decide ownership.
        /// </summary>
        private bool initialisation = false;
        /// <summary>
        /// Defaults to empty, so a query run without setting boxid matches folders whose box_id is
        /// empty.
        /// </summary>
        private string str_boxid = "";
        private string str_parentfolder = "";

        #endregion

    }
}
