/*
 * Loads, trashes and deletes the metadata records linked to one repository item, and keeps the
 * loaded records in a typed collection. The caller first sets db, loggedinuser, repositoryid,
 * objectid and objecttype. getitems(out) uses these values to query the linked content ids. Each
 * public operation then builds one metadata object per returned id, copies the settings into it
 * and calls its load before adding, trashing or deleting it. Methods return integer codes: 0 means
 * success, and -1 means an exception was caught and logged through db.
 */
using System;
using System.Data;
using System.Collections;
using Fendetec.Util;
using Fendetec.Security;
using System.Web;


namespace Fendetec.DMS
{
	/// <summary>
	/// Summary description for MetaDataList.
	/// </summary>
    public class metadatalist : CollectionBase, IDisposable
	{
        /// <summary>
        /// Every metadata object the list creates shares this db, and every catch block logs
        /// through it, so it must be set before any getitems, trash or delete call.
        /// </summary>
        private karomidb obj_db = null;
        private user obj_user = null;
        /// <summary>
        /// These three keys select the rows in getitems(out) and are copied into every child
        /// metadata; they default to empty strings when the caller sets nothing.
        /// </summary>
        private string str_repositoryid = "";
        private string str_objectid = "";
        private string str_objecttype = "";
        
        /// <summary>
        /// Set only on the explicit Dispose path, so later Dispose calls do nothing.
        /// </summary>
        private bool IsDisposed;
        //********************Constructors********************************
        public metadatalist()
        {
            
        }
        //*********************Properties**********************************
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
        /// <summary>
        /// Write-only, so the value can be set for the queries but not read back.
        /// </summary>
        public string repositoryid
        {
            set { str_repositoryid = value; }
        }
        public string objectid
        {
            get { return str_objectid; }
            set { str_objectid = value; }
        }
        public string objecttype
        {
            get { return str_objecttype; }
            set { str_objecttype = value; }
        }
        
        //***************Collection part*******************************************
        public int Add(metadata item)
        {
            // Returns the zero-based position at which the item was stored.
            return (List.Add(item));
        }

        public void Remove(metadata item)
        {

            List.Remove(item);
        }

        public bool Contains(metadata item)
        {

            return List.Contains(item);
        }

        public int IndexOf(metadata item)
        {

            return List.IndexOf(item);
        }

        public void CopyTo(metadata[] array, int index)
        {
            List.CopyTo(array, index);
        }

        public metadata this[int index]
        {
            get
            {
                return (metadata)List[index];
            }
            set
            {
                List[index] = value;
            }
        }
        /// <summary>
        /// Returns the collection's own inner list, typed as ICollection.
        /// </summary>
        public System.Collections.ICollection items
        {
            get { return List; }
        }
        
        //********************Functions*************************************
        private static string sqlsafe(string str_value)
        {
            // Doubles each single quote so a value can sit inside a quoted SQL literal, e.g. it's
            // becomes it''s; null becomes an empty string.
            if (str_value == null) { return ""; }
            return str_value.Replace("'", "''");
        }
        /// <summary>
        /// Fills this collection from the rows of getitems(out), where column 0 of each row is a
        /// content type id. Items are appended, so calling it twice without Clear leaves each
        /// record in the list twice. Returns the query's code when it is nonzero, otherwise 0, or
        /// -1 after logging an exception.
        /// </summary>
        public int getitems()
        {
            DataSet obj_dataset = null;
            metadata obj_metadata;
            string str_contenttypeid = "";
            int int_errorcode = -1;
            try
            {
                int_errorcode = getitems(out obj_dataset);
                // A failed query passes its own code back unchanged and loads nothing.
                if (int_errorcode != 0) { return int_errorcode; }
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                    {
                        obj_metadata = new metadata();
                        str_contenttypeid = obj_dataset.Tables[0].Rows[i][0].ToString();
                        // Each child gets the list's db and user before load, so all children
                        // share one db object and one user.
                        obj_metadata.db = obj_db;
                        obj_metadata.loggedinuser = obj_user;
                        obj_metadata.repositoryid = str_repositoryid;
                        obj_metadata.objectid = str_objectid;
                        obj_metadata.objecttype = str_objecttype;
                        obj_metadata.contenttypeid = str_contenttypeid;
                        obj_metadata.load();
                        this.Add(obj_metadata);
                        obj_metadata = null;
                    }
                }
                // Disposing here and again in finally covers both the normal path and the path
                // where load or Add throws partway; setting null stops finally from disposing the
                // same set twice.
                if (obj_dataset != null) { obj_dataset.Dispose(); }
                obj_dataset = null;

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.metadatalist.getitems", "");
                int_errorcode = -1;
            }
            finally
            {
                if (obj_dataset != null) { obj_dataset.Dispose(); }
                obj_dataset = null;
            }
            return int_errorcode;
        }
        /// <summary>
        /// Runs the query only and hands the DataSet to the caller, who then owns it and must
        /// dispose it. obj_dataset starts as null so callers can test it when the query throws.
        /// Returns GetDataSet's code, or -1 after logging.
        /// </summary>
        public int getitems(out DataSet obj_dataset)
        {
            string str_sql = "";
            int int_errorcode = -1;
            obj_dataset = null;
            try
            {
                // Matches on repository, item and type, with quotes doubled in each value before
                // it is embedded; datadb is prefixed to the table name and nolock is appended
                // after its alias.
                str_sql = "Select content_id from " + obj_db.datadb + "kb_contentdatalink kb_contentdatalink" + obj_db.nolock + " where repository_id='" + sqlsafe(str_repositoryid) + "' and item_id='" + str_objectid.Replace("'","''") + "' and item_type='" + str_objecttype.Replace("'", "''") + "'";
                int_errorcode = obj_db.GetDataSet(str_sql, out obj_dataset);

            }
            catch (Exception er)
            {
                obj_db.logerror(er, "Fendetec.DMS.metadatalist.getitems", str_sql);
                int_errorcode = -1;
            }
            return int_errorcode;
        }
        /// <summary>
        /// Trashes every content id listed in the given DataSet for the current item, regardless of
        /// what this collection holds, and neither adds to nor removes from the collection. The
        /// codes returned by trash are not checked, so the result is 0 unless an exception is
        /// caught; a null DataSet also gives 0.
        /// </summary>
        public int deletenotexisting(ref DataSet obj_dataset)
        {
            metadata obj_metadata;
            string str_contenttypeid = "";
            int int_errorcode = -1;
            try
            {
                int_errorcode = 0;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                        {
                            obj_metadata = new metadata();
                            str_contenttypeid = obj_dataset.Tables[0].Rows[i][0].ToString();
                            obj_metadata.db = obj_db;
                            obj_metadata.loggedinuser = obj_user;
                            obj_metadata.repositoryid = str_repositoryid;
                            obj_metadata.objectid = str_objectid;
                            obj_metadata.objecttype = str_objecttype;
                            obj_metadata.contenttypeid = str_contenttypeid;
                            obj_metadata.load();
                            obj_metadata.trash();
                        }

                    }

                }

            }
            catch (Exception er)
            {
                obj_db.logerror(er, "Fendetec.DMS.metadatalist.deletenotexisting", "");
                int_errorcode = -1;
            }
            return int_errorcode;
        }
        /// <summary>
        /// Trashes every metadata record linked to the current item, then removes the item's rows
        /// from kb_ref_contenttype. The query's own return code is ignored, and only a null DataSet
        /// skips the loop.
        /// </summary>
        public int trashall()
        {
            int int_errorcode = 0;
            string str_contenttypeid ;
            DataSet obj_dataset = null;
            try
            {
                getitems(out obj_dataset);
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                        {
                            metadata obj_metadata = new metadata();
                            str_contenttypeid = obj_dataset.Tables[0].Rows[i][0].ToString();
                            obj_metadata.db = obj_db;
                            obj_metadata.loggedinuser = obj_user;
                            obj_metadata.repositoryid = str_repositoryid;
                            obj_metadata.objectid = str_objectid;
                            obj_metadata.objecttype = str_objecttype;
                            obj_metadata.contenttypeid = str_contenttypeid;
                            obj_metadata.load();
                            int int_trashcode = obj_metadata.trash();
                            // A failing trash does not stop the loop, and the last nonzero code is
                            // kept; e.g. codes 0, 3, 0, 5 leave 5.
                            if (int_trashcode != 0) { int_errorcode = int_trashcode; }
                            obj_metadata.Dispose();
                        }
                    }
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
                // The reference rows are deleted only if every trash returned 0. This delete
                // matches object id and type without the repository id, and its result becomes the
                // return value.
                if (int_errorcode == 0)
                {
                    int_errorcode = obj_db.Execute("delete from " + obj_db.datadb + "kb_ref_contenttype " + obj_db.rowlock + " where object_id='" + sqlsafe(str_objectid) + "' and object_typeid='" + sqlsafe(str_objecttype) + "'");
                }
            }
            catch (Exception ed)
            {
                obj_db.logerror(ed, "Fendetec.DMS.metadatalist.trashall", "");
                int_errorcode = -1;
            }
            finally
            {
                if (obj_dataset != null) { obj_dataset.Dispose(); }
                obj_dataset = null;
            }
            return int_errorcode;
        }
        /// <summary>
        /// Follows the same pass as trashall but calls delete on each record and touches no other
        /// table. Returns the last nonzero delete code, 0 if all succeeded, or -1 after an
        /// exception.
        /// </summary>
        public int deleteall()
        {
            int int_errorcode = 0;
            string str_contenttypeid;
            DataSet obj_dataset = null;
            try
            {
                getitems(out obj_dataset);
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                        {
                            metadata obj_metadata = new metadata();
                            str_contenttypeid = obj_dataset.Tables[0].Rows[i][0].ToString();
                            obj_metadata.db = obj_db;
                            obj_metadata.loggedinuser = obj_user;
                            obj_metadata.repositoryid = str_repositoryid;
                            obj_metadata.objectid = str_objectid;
                            obj_metadata.objecttype = str_objecttype;
                            obj_metadata.contenttypeid = str_contenttypeid;
                            obj_metadata.load();
                            int int_deletecode = obj_metadata.delete();
                            if (int_deletecode != 0) { int_errorcode = int_deletecode; }
                            obj_metadata.Dispose();
                        }
                    }
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ed)
            {
                obj_db.logerror(ed, "Fendetec.DMS.metadatalist.deleteall", "");
                int_errorcode = -1;
            }
            finally
            {
                if (obj_dataset != null) { obj_dataset.Dispose(); }
                obj_dataset = null;
            }
            return int_errorcode;
        }
        #region IDisposable Members
        public void Dispose()
        {
            // Cleanup code
            Dispose(true);     // Dispose of resources
            GC.SuppressFinalize(this);  // Suppress finalization
        }
        /// <summary>
        /// Walks from the end so that removing an entry never shifts an index still to be visited;
        /// entries are removed from the list but not disposed.
        /// </summary>
        private void disposechilds()
        {
            if (List != null && List.Count>0)
            {
                for (int i = List.Count - 1; i >= 0; i--)
                {
                    List.Remove(List[i]);
                }

            }

        }
        // Finalize method called by GC before object is removed
        ~metadatalist()
        {
            // Passes false, which makes Dispose(bool) do nothing, so finalization releases
            // nothing.
            Dispose(false);  // Dispose of unmanaged Resources
        }

        // Pass true if Dispose() was explicitly called
        // false if Dispose() was called by Finalize()
        // placed in user-defined method for resource cleaning
        // and freeing
        protected virtual void Dispose(bool disposedStatus)
        {
            // Cleanup and setting the IsDisposed flag happen only on the explicit path; a call
            // with false leaves the flag unset.
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    disposechilds();
                    obj_user = null;
                    obj_db = null;
                    this.IsDisposed = true;
                }
            }
        }
        #endregion
    }
}
