/*
 * Loads the revision history of one form version into a list of revision objects. formversionid,
 * db and loggedinuser must be set first. getallrevisions queries form_revision with revision's
 * column list, ordered by revision_no, and wraps each row in a revision that gets this list's db
 * and user and its own copy of the row. The query dataset is disposed once the rows have been
 * copied.
 */
using System;
using System.Collections;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Forms
{
    /// <summary>
    /// The revision history of the form version set through formversionid.
    /// </summary>
    public class revisionlist : CollectionBase, IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        private string str_formversionid = "";
        private bool IsDisposed = false;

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

        public string formversionid
        {
            // Write-only; its value is bound into the where clause of getallrevisions.
            set { str_formversionid = value; }
        }

        public int Add(revision item)
        {
            return List.Add(item);
        }

        /// <summary>
        /// Exposes the underlying list so callers can enumerate the revision objects added.
        /// </summary>
        public ICollection items
        {
            get { return List; }
        }

        /// <summary>
        /// Fills the list with the version's revisions, oldest first.
        /// </summary>
        public int getallrevisions()
        {
            int int_retval = -1;
            string str_sql = "";
            DataSet obj_dataset = null;
            try
            {
                str_sql = "select " + revision.selectedcolumns + " from " + obj_db.configdb + "form_revision form_revision " + obj_db.nolock
                    + " where form_revision.form_version_id=? order by form_revision.revision_no";
                // The result code of getdataset is not checked; the loop reads the table directly.
                dbparameters.getdataset(obj_db, str_sql, out obj_dataset, str_formversionid);

                // Items are appended to what the list already holds, so a second call without
                // clearing adds the same revisions again.
                for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                {
                    DataRow obj_row = obj_dataset.Tables[0].Rows[i];
                    revision obj_item = new revision();
                    obj_item.db = obj_db;
                    obj_item.loggedinuser = obj_user;
                    // datarow copies the row into the item's own table, which is why the dataset
                    // can be disposed in the finally block below.
                    obj_item.datarow(ref obj_dataset, ref obj_row);
                    this.Add(obj_item);
                }
                int_retval = 0;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Forms.revisionlist.getallrevisions", str_sql);
            }
            finally
            {
                obj_dataset.Dispose();
            }
            return int_retval;
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // Clear only drops the references; the revision objects themselves are not
                    // disposed here.
                    List.Clear();
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~revisionlist()
        {
            Dispose(false);
        }
    }
}
