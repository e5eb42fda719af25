/*
 * Holds a list of emaillink items filled from every row of portal_email_links. getitems(out
 * DataSet) builds and runs the unfiltered select, and getitems(string) turns each returned row
 * into its own emaillink. db, and ideally loggedinuser, must be set first, because both are handed
 * to each new item. Disposing empties the list and drops the shared references.
 */
using System;
using System.Data;
using System.Collections;
using Fendetec.Util;

namespace Fendetec.Messaging
{

    public class emaillinklist : System.Collections.CollectionBase, System.IDisposable
    {
        #region member variables
        private Fendetec.Util.karomidb obj_db;
        private Fendetec.Security.user obj_user;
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

        public int Add(Fendetec.Messaging.emaillink item)
        {
            return this.List.Add(item);
        }

        public void Remove(Fendetec.Messaging.emaillink item)
        {
            this.List.Remove(item);
        }

        public bool Contains(Fendetec.Messaging.emaillink item)
        {
            return this.List.Contains(item);
        }

        public int IndexOf(Fendetec.Messaging.emaillink item)
        {
            return this.List.IndexOf(item);
        }

        public void CopyTo(Fendetec.Messaging.emaillink[] array, int index)
        {
            this.List.CopyTo(array, index);
        }

        public Fendetec.Messaging.emaillink this[int index]
        {

            get
            {
                return (Fendetec.Messaging.emaillink)this.List[index];
            }
            set
            {
                this.List[index] = value;
            }

        }

        public ICollection items
        {
            get
            {
                return List;
            }
        }

        #endregion

        public emaillinklist()
        {
        }

        /// <summary>
        /// Fills this list with one emaillink per stored link row; the str_search argument plays no
        /// part in the query. Returns the status from the data load, or -1 if an exception is
        /// caught.
        /// </summary>
        public int getitems(string str_search)
        {
            DataSet obj_ds = null;

            int intreturncode = -1;
            try
            {
                // A non-zero status from the query is passed straight back, and the list is left
                // unchanged.
                intreturncode = getitems(out obj_ds);
                if (intreturncode != 0) { return intreturncode; }
                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {

                        for (int i = 0; i < obj_ds.Tables[0].Rows.Count; i++)
                        {
                            DataRow obj_row = obj_ds.Tables[0].Rows[i];
                            Fendetec.Messaging.emaillink obj_item = new Fendetec.Messaging.emaillink();
                            obj_item.db = obj_db;
                            obj_item.loggedinuser = obj_user;
                            // datarow clones the dataset schema and imports this single row, so
                            // each item keeps its own one-row copy that outlives obj_ds, which is
                            // disposed below.
                            obj_item.datarow(ref obj_ds, ref obj_row);
                            Add(obj_item);
                            obj_item = null;
                            obj_row = null;
                        }
                    }
                    obj_ds.Dispose();
                }
                // Nulling here keeps the finally block from disposing the same dataset a second
                // time on the normal path.
                obj_ds = null;
            }

            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.emaillinklist.getitems", "");
            }

            finally
            {
                // If an exception is thrown partway through the loop, this still releases the
                // dataset; any items already added stay in the list.
                if (obj_ds != null) { obj_ds.Dispose(); } obj_ds = null;
            }

            return intreturncode;
        }

        /// <summary>
        /// Returns every link row with no filter; the emaillink created here is needed only for its
        /// column list.
        /// </summary>
        public int getitems(out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_sql = "";
            int returnvalue = -1;
            try
            {
                Fendetec.Messaging.emaillink item = new Fendetec.Messaging.emaillink();
                item.db = obj_db;
                // The table is aliased to its own name, so the link_id filter used elsewhere can
                // qualify it the same way.
                str_sql = "select " + item.selectedcolumns + " from " + obj_db.datadb + "portal_email_links portal_email_links" +
                obj_db.nolock;
                item.Dispose();
                item = null;

                returnvalue = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.emaillinklist.getitems", str_sql);
            }
            return returnvalue;
        }

        /// <summary>
        /// Removes entries from the end backward, so each removal leaves the remaining indices
        /// unchanged.
        /// </summary>
        private void disposechilds()
        {
            if (this.List.Count > 0)
            {
                for (int i = this.List.Count - 1; i >= 0; i--)
                {
                    Fendetec.Messaging.emaillink item = (Fendetec.Messaging.emaillink)this.List[i];
                    
                    this.List.Remove(item);
                }
            }
        }

        #region iDisposable Members

        /// <summary>
        /// Guarded by IsDisposed, so repeated calls do nothing. The list is emptied only on an
        /// explicit Dispose.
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
            GC.SuppressFinalize(this);
        }
        ~emaillinklist()
        {
            Dispose(false);
        }
        #endregion
    }
}
