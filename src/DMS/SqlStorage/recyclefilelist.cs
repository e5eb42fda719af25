/*
 * Holds deleted (recycle-bin) file records as recyclefile items and loads them from the database.
 * The caller sets db, loggedinuser and boxid (and optionally folderid), then calls one of the
 * loading methods. Each loading method runs a dataset query and turns every returned row into a
 * recyclefile, which shares this list's db, user and dmsassociated object. All public methods that
 * can fail return 0 on success, -1 when an exception is caught and logged, or pass on a nonzero
 * code from the call that failed.
 */
using System;
using System.Data;
using System.Collections;
using Fendetec.Global;
using Fendetec.Security;
using Fendetec.Util;

/// <summary>
/// Provides a strongly-typed collection of <see cref="recyclefile"/> objects.
/// </summary>
namespace Fendetec.DMS.SqlStorage
{
    /// <summary>
    /// Typed wrapper over CollectionBase; the typed members below forward to the inner List, and
    /// Dispose releases the shared associated object only when this list created it.
    /// </summary>
    public class recyclefilelist : System.Collections.CollectionBase, IDisposable
    {
        #region Class private Property variables

        /// <summary>
        /// Connection used for every query and for error logging. It must be set before any loading
        /// method runs, because the catch blocks also log through it.
        /// </summary>
        Fendetec.Util.karomidb obj_db = null;
        Fendetec.Security.user obj_user = null;
        /// <summary>
        /// Used as an extra folder filter, but only by getdeletedfilesinfolder; null and "" both
        /// mean no folder filter.
        /// </summary>
        string str_folderid = "";
        string str_boxid = "";
        /// <summary>
        /// Shared with every recyclefile this list loads, so all items use one pageconfig and one
        /// dmssecurity instead of loading their own.
        /// </summary>
        dmsassociated obj_associated = null;
        #endregion

        #region dispose implementations
        /// <summary>
        /// The finalizer passes false, and Dispose(bool) does nothing in that case, so only an
        /// explicit Dispose() clears the items or releases the associated object.
        /// </summary>
        ~recyclefilelist()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);

        }
        /// <summary>
        /// Only removes the items from the collection; it does not call Dispose on them.
        /// </summary>
        private void disposechilds()
        {
            if (this.List.Count > 0)
            {
                if (this.List.Count > 0)
                {
                    // Walks from the last index down to 0 so each removal leaves the indexes still
                    // to be visited unchanged.
                    for (int int_less = this.List.Count - 1; int_less >= 0; int_less += -1)
                    {
                        this.List.Remove(List[int_less]);
                    }
                }

            }
        }
        private bool IsDisposed = false;
        /// <summary>
        /// True only when loadassociated created obj_associated itself, meaning this list owns it
        /// and may dispose it.
        /// </summary>
        private bool initialisation = false;
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                // Cleanup runs once; later calls find IsDisposed already true and return without
                // doing anything.
                if (disposedStatus)
                {
                    disposechilds();
                    // A dmsassociated supplied through the property is not disposed here, because
                    // the caller still owns it; the reference is only dropped.
                    if (initialisation==true)
                    {
                        if (obj_associated != null)
                        {
                            obj_associated.Dispose();
                        }
                    }
                    obj_associated = null;
                    obj_associated = null;
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }
        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the database connection component. Database connection class used to interact with database.
        /// </summary>
        public Fendetec.Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        /// <summary>
        /// Gets or sets the PageConfiguration of the page. PageConfiguration stores all configuration of dynamic controls in the page for proper behavior of controls.
        /// </summary>
        public Fendetec.Global.pageconfig pageconfig
        {
            // Reads straight through obj_associated, so it throws if neither loadassociated nor
            // the dmsassociated setter has supplied that object.
            get { return obj_associated.pageconfig; }
        }

        /// <summary>
        /// Stores all the associated objects needed for recyclefilelist
        /// </summary>
        public dmsassociated dmsassociated
        {
            get { return obj_associated; }
            // Assigning a different object clears the ownership flag so Dispose will not dispose
            // an object this list did not create; assigning the same object keeps the flag as it
            // was.
            set { if (obj_associated != value) initialisation = false; obj_associated = value; }
        }

        /// <summary>
        /// m_loadassociated instantiate objects to the currentobject
        /// </summary>
        public int loadassociated()
        {
            int res = 0;
            try
            {
                // Creates an owned dmsassociated only when none was supplied. It copies in db and
                // loggedinuser as they are at this moment, so both should be set before the first
                // call.
                if (obj_associated == null)
                {
                    obj_associated = new dmsassociated();
                    obj_associated.db = obj_db;
                    obj_associated.loggedinuser = obj_user;
                    initialisation = true;
                }
                // Page configuration and security are each loaded only while still missing, so
                // repeated calls, one per loading method, cost no extra loads.
                if (obj_associated.pageconfig == null)
                {
                    obj_associated.loadassociated("","2001");
                }
                if (obj_associated.dmssecurity == null)
                {
                    obj_associated.loadsecurity();
                }
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Dms.Sqlstorage.boxlist.loadassociated", "");
                // Any exception turns into -1 after it is logged; the partly set up obj_associated
                // is kept.
                res = -1;
            }
            return res;
        }

        /// <summary>
        /// Gets and Sets of logged in user object for Database connection object.
        /// </summary>
        public Fendetec.Security.user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }

        /// <summary>
        /// Write-only; remains in effect for all later calls to getdeletedfilesinfolder until it is
        /// changed.
        /// </summary>
        public string folderid
        {
            set { str_folderid = value; }
        }

        /// <summary>
        /// Write-only and required by both queries, which match kb_bin rows on this box id.
        /// </summary>
        public string boxid
        {
            set { str_boxid = value; }
        }
        #endregion

        /// <summary>
        /// Adds the specified obj_item to the collection.
        /// </summary>
        /// <param name="obj_item"></param>
        public int Add(recyclefile obj_item)
        {
            // Returns the index at which the item was stored, as reported by the inner list.
            return List.Add(obj_item);
        }

        /// <summary>
        /// Removes the specified obj_item to the collection.
        /// </summary>
        /// <param name="obj_item"></param>
        public void Remove(recyclefile obj_item)
        {
            List.Remove(obj_item);
        }

        /// <summary>
        /// Checks if the obj_item present in the collection.
        /// </summary>
        /// <param name="obj_item"></param>
        public bool Contains(recyclefile obj_item)
        {
            return List.Contains(obj_item);
        }

        /// <summary>
        /// Returns the index of the obj_item in the collection.
        /// </summary>
        /// <param name="obj_item"></param>
        public int IndexOf(recyclefile obj_item)
        {
            return List.IndexOf(obj_item);
        }

        /// <summary>
        /// Copies the obj_item in the collection to destination array.
        /// </summary>
        /// <param name="array"></param>
        /// <param name="index"></param>
        public void CopyTo(recyclefile[] array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Gets or sets the <see cref="recyclefile"/> at the specified index.
        /// </summary>
        public recyclefile this[int index]
        {
            // The getter casts whatever is stored to recyclefile; the inner list only holds items
            // added through this class's members.
            get { return (recyclefile)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// returns all objects in a collection
        /// </summary>
        public System.Collections.ICollection items
        {
            // Exposes the live inner list, not a copy, so changes made through it show up in this
            // collection.
            get { return List; }
        }

        /// <summary>
        /// Loads the deleted files of the box into the collection.
        /// </summary>
        /// <param name="str_search"></param>
        public int getdeletedfiles(string str_search)
        {
            DataSet obj_dataset = null;
            DataRow obj_row = null;
            recyclefile obj_file = null;
            int res = -1;
            try
            {
                // Makes sure the shared associated object exists before the rows are turned into
                // items that reuse it.
                loadassociated();
                // On a nonzero code from the dataset overload, returns it at once and adds
                // nothing.
                res = getdeletedfiles(str_search, out obj_dataset);
                if (res != 0)
                {
                    return res;
                }
                if (obj_dataset != null)
                {
                    // Rows are appended; the collection is not cleared first, so calling this
                    // twice adds the same files again.
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        for (int int_less = 0; int_less < obj_dataset.Tables[0].Rows.Count; int_less++)
                        {
                            obj_file = new recyclefile();
                            obj_row = obj_dataset.Tables[0].Rows[int_less];
                            obj_file.db = obj_db;
                            obj_file.loggedinuser = obj_user;
                            // The row is handed over before dmsassociated and loadassociated are
                            // set on the item, so its fields come from the row and its associated
                            // objects come from this list.
                            obj_file.datarow(ref obj_dataset, ref obj_row);
                            obj_file.dmsassociated = obj_associated;
                            // A nonzero code stops the loop and is returned; items added for
                            // earlier rows stay in the collection.
                            res = obj_file.loadassociated();
                            if (res != 0)
                            {
                                return res;
                            }
                            Add(obj_file);
                            obj_row = null;
                            obj_file = null;
                        }
                    }
                    // The dataset is disposed only after every row has become an item.
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.DMS.SqlStorage.sqlfilelist.getalldeletedfiles", "");
                res = -1;
            }
            return res;
        }

        /// <summary>
        /// Returns the deleted files of the box as a dataset.
        /// </summary>
        /// <param name="str_search"></param>
        /// <param name="obj_dataset"></param>
        public int getdeletedfiles(string str_search, out DataSet obj_dataset)
        {
            obj_dataset = null;
            int res = -1;
            string str_sql = string.Empty;
            try
            {
                loadassociated();
                // Returns files with binflag = 1 whose kb_bin entry belongs to boxid with
                // object_type 2002 and whose box belongs to the connection's tenant. The left join
                // on kb_folder keeps files that have no matching folder. Results are sorted by
                // title. String inputs go through sqlvalue before they are put inside quotes.
                str_sql = "Select " + getselectedcolumns + " from " + obj_db.datadb + "kb_file kb_file " + obj_db.nolock
                    + " inner join " + obj_db.datadb + "kb_bin kb_bin " + obj_db.nolock + " on kb_bin.box_id='" + sqlvalue(str_boxid) + "' and kb_bin.object_type='2002'  and kb_bin.object_id=kb_file.fileid and kb_file.binid=kb_bin.bin_id and kb_file.binflag = 1 "
                    + " inner join " + obj_db.datadb + "kb_box kb_box  " + obj_db.nolock + "  on kb_box.box_id=kb_bin.box_id and kb_box.tenant_id='" + sqlvalue(obj_db.tenantid) + "' "
                    + " inner join " + obj_db.configdb + "kb_repository kb_repository  " + obj_db.nolock + "  on  kb_repository.repository_id = kb_box.repository_id "
                    + " left outer join " + obj_db.datadb + "kb_folder kb_folder " + obj_db.nolock + " on kb_file.folderid=kb_folder.folderid   order by kb_file.title ";
                // The result code of GetDataSet is passed on unchanged; obj_dataset stays null if
                // an exception is thrown before this call.
                res = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.DMS.SqlStorage.recyclefilelist.getalldeletedfiles(out Dataset)", str_sql);
                res = -1;
            }
            return res;
        }

        /// <summary>
        /// Loads the deleted files of the bin into the collection.
        /// </summary>
        /// <param name="str_binid"></param>
        public int getdeletedfilesinfolder(string str_binid)
        {
            DataSet obj_dataset = null;
            DataRow obj_row = null;
            recyclefile obj_file = null;
            int res = -1;
            try
            {
                loadassociated();
                res = getdeletedfilesinfolder(str_binid, out obj_dataset);
                if (res != 0)
                {
                    return res;
                }
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        for (int int_less = 0; int_less < obj_dataset.Tables[0].Rows.Count; int_less++)
                        {
                            obj_file = new recyclefile();
                            obj_row = obj_dataset.Tables[0].Rows[int_less];
                            obj_file.db = obj_db;
                            obj_file.loggedinuser = obj_user;
                            obj_file.datarow(ref obj_dataset, ref obj_row);
                            obj_file.dmsassociated = obj_associated;
                            res = obj_file.loadassociated();
                            if (res != 0)
                            {
                                return res;
                            }
                            Add(obj_file);
                            obj_row = null;
                            obj_file = null;
                        }
                    }
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.DMS.SqlStorage.sqlfilelist.getdeletedfilesinfolder", "");
                res = -1;
            }
            return res;
        }

        /// <summary>
        /// Returns the deleted files of the bin as a dataset.
        /// </summary>
        /// <param name="str_binid"></param>
        /// <param name="obj_dataset"></param>
        public int getdeletedfilesinfolder(string str_binid, out DataSet obj_dataset)
        {
            obj_dataset = null;
            int res = -1;
            string str_sql = string.Empty;
            string str_folderfilter = string.Empty;
            try
            {
                loadassociated();
                // Adds the folder condition only when folderid is non-empty. For example, folderid
                // "F1" appends "and kb_file.folderid = 'F1'" to the kb_bin join.
                if (str_folderid != "" && str_folderid != null)
                {
                    str_folderfilter = " and kb_file.folderid = '" + sqlvalue(str_folderid) + "' ";
                }
                // Same joins as getdeletedfiles, except that kb_bin is matched on the given bin
                // id, with the optional folder filter, rather than on object_type.
                str_sql = "Select " + getselectedcolumns + " from " + obj_db.datadb + "kb_file kb_file " + obj_db.nolock
                    + " inner join " + obj_db.datadb + "kb_bin kb_bin " + obj_db.nolock + " on kb_bin.box_id='" + sqlvalue(str_boxid) + "' and kb_bin.bin_id='" + sqlvalue(str_binid) + "'  and kb_bin.bin_id=kb_file.binid and kb_file.binflag = 1 " + str_folderfilter
                    + "  inner join " + obj_db.datadb + "kb_box kb_box  " + obj_db.nolock + "  on kb_box.box_id=kb_bin.box_id and kb_box.tenant_id='" + sqlvalue(obj_db.tenantid) + "' "
                    + " inner join " + obj_db.configdb + "kb_repository kb_repository  " + obj_db.nolock + "  on  kb_repository.repository_id = kb_box.repository_id "
                    + " left outer join " + obj_db.datadb + "kb_folder kb_folder " + obj_db.nolock + " on kb_file.folderid=kb_folder.folderid   order by kb_file.title ";
                res = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.DMS.SqlStorage.recyclefilelist.getdeletedfilesinfolder(out Dataset)", str_sql);
                res = -1;
            }
            return res;
        }

        /// <summary>
        /// Returns the columns selected for a recyclefile.
        /// </summary>
        private string getselectedcolumns
        {
            get
            {
                string str_columns = "";
                // Creates a temporary recyclefile on every access just to read its column list,
                // then disposes it, so each query gets columns that match what recyclefile.datarow
                // reads.
                recyclefile obj_file = new recyclefile();
                str_columns = obj_file.selectedcolumns;
                obj_file.Dispose();
                return str_columns;
            }
        }

        /// <summary>
        /// Escapes a value for use inside a quoted sql literal.
        /// </summary>
        /// <param name="str_value"></param>
        private static string sqlvalue(string str_value)
        {
            // Doubles single quotes so the value stays inside its quoted literal; for example
            // "O'Brien" becomes "O''Brien". Null becomes an empty string instead of throwing.
            return str_value == null ? "" : str_value.Replace("'", "''");
        }
    }
}
