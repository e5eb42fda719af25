/*
 * Holds a typed list of portalview objects read from the portal_views table for the current
 * tenant. The caller sets db and loggedinuser first. getallviews then runs the tenant-filtered
 * query through its out-DataSet overload, builds one portalview per row with the same db and user,
 * and adds each to the list. getitems, getviewsorderbyotype and the out overload only return the
 * raw DataSet and leave the list unchanged. Every query takes its column list from a temporary
 * portalview, so that class defines which columns come back.
 */
using System;
using System.Data;
using System.Collections;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Portal
{
    /// <summary>
    /// Summary description for portalviewlist.
    /// </summary>
    public class portalviewlist : System.Collections.CollectionBase, IDisposable
    {
        /// <summary>
        /// Shared with every portalview this list creates. It must be set before any query method
        /// runs, because the SQL prefix, nolock text, tenant filter and error logging are all read
        /// from it.
        /// </summary>
        private karomidb obj_db = null;
        private user obj_user = null;

        /// <summary>
        /// Set only by an explicit Dispose, so the clearing in Dispose(bool) runs once and later
        /// calls do nothing.
        /// </summary>
        private bool IsDisposed = false;

        public portalviewlist()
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

        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }

        /// <summary>
        /// Returns the zero-based position the item was given in the inner list.
        /// </summary>
        public int Add(portalview item)
        {
            return (List.Add(item));
        }

        public void Remove(portalview item)
        {
            List.Remove(item);
        }

        public bool Contains(portalview item)
        {
            return (List.Contains(item));
        }

        public int IndexOf(portalview item)
        {
            return (List.IndexOf(item));
        }

        public void CopyTo(portalview[] array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Reads cast the stored object back to portalview. An index outside 0 to Count-1 makes the
        /// inner list throw ArgumentOutOfRangeException.
        /// </summary>
        public portalview this[int index]
        {
            get { return ((portalview)List[index]); }
            set { List[index] = value; }
        }
        /// <summary>
        /// gets the collection
        /// </summary>
        public ICollection items
        {
            // Returns the same list that Add and the indexer use, so it shows later additions and
            // removals.
            get { return (List); }
        }  
        /// <summary>
        /// gets all views
        /// </summary>
        /// <returns></returns>
        public int getallviews()
        {
            DataSet obj_dataset = null;
            DataRow obj_row = null;
            portalview obj_item = null;
            int retval = -1;
            try
            {
                // The out overload builds and runs the SQL. Any code other than Success is
                // returned at once, with nothing added to the list.
                retval = getallviews(out obj_dataset);
                if (retval != (int)errorhandler.errorcode.Success)
                {
                    return (retval);
                }
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for(int i=0;i<obj_dataset.Tables[0].Rows.Count;i++)
                    {
                        // Each row becomes its own portalview. It is given the list's db and user
                        // so it can run its own queries later, and setaccess(true) is applied to
                        // it before it is added.
                        obj_row = obj_dataset.Tables[0].Rows[i];
                        obj_item = new portalview();
                        obj_item.db = obj_db;
                        obj_item.loggedinuser = obj_user;
                        obj_item.datarow(ref obj_dataset, ref obj_row);
                        obj_item.setaccess(true);
                        this.Add(obj_item);
                        obj_item = null;
                        obj_row = null;
                    }
                }
                // The DataSet is disposed only after the loop finishes. If an exception is thrown
                // partway through, the items already added stay in the list and the catch returns
                // -1.
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception exc)
            {
                // The SQL argument is empty because the statement is built in the overload, which
                // logs its own failures with the SQL text.
                obj_db.logerror(exc, "Fendetec.Portal.portalviewlist.getallviews", "");
                retval = -1;
            }
            return (retval);
        }
        /// <summary>
        /// gets all views
        /// </summary>
        /// <param name="obj_dataset"></param>
        /// <returns></returns>
        public int getallviews(out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_sql = "";
            int retval = -1;
            try
            {
                // Rows are limited to obj_db.tenantid and sorted by view_name. datadb is prefixed
                // to the table name and nolock follows the alias, both exactly as obj_db supplies
                // them.
                str_sql = "select " + getselectedcolumns + " from " + obj_db.datadb + "portal_views portal_views " + obj_db.nolock + " where  portal_views.tenant_id='" + obj_db.tenantid + "' order by view_name";
                retval = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception exc)
            {
                obj_db.logerror(exc, "Fendetec.Portal.portalviewlist.getallviews(out DataSet)", str_sql);
                retval = -1;
            }
            return (retval);
        }
        /// <summary>
        /// gets filtered portal view items
        /// </summary>
        public int getitems(string str_search, out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_sql = "";
            string str_query = "";
            int retval = -1;
            try
            {
                // A null or empty search adds no filter, which gives the same rows as
                // getallviews(out). Otherwise single quotes are doubled, so a term it's becomes
                // it''s inside the N'%…%' pattern and matches view names that contain it anywhere.
                if (str_search != "" && str_search != null)
                {
                    str_query = " and (view_name like N'%" + str_search.Replace("'", "''") + "%' )";
                }
                str_sql = "select " + getselectedcolumns + " from " + obj_db.datadb + "portal_views portal_views " + obj_db.nolock + " where portal_views.tenant_id='" + obj_db.tenantid + "' " + str_query + "  order by view_name";
                retval = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception exc)
            {
                obj_db.logerror(exc, "Fendetec.Portal.portalviewlist.getitems(out DataSet)", str_sql);
                retval = -1;
            }
            return (retval);
        }
        /// <summary>
        /// gets all views
        /// </summary>
        /// <param name="obj_dataset"></param>
        /// <returns></returns>
        public int getviewsorderbyotype(out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_sql = "";
            int retval = -1;
            try
            {
                // Uses the same tenant filter as getallviews but sorts by object_type, so views of
                // one type come out next to each other.
                str_sql = "select " + getselectedcolumns + " from " + obj_db.datadb + "portal_views portal_views " + obj_db.nolock + " where portal_views.tenant_id='" + obj_db.tenantid + "' order by object_type";
                retval = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception exc)
            {
                obj_db.logerror(exc, "Fendetec.Portal.portalviewlist.getviewsorderbyotype(out DataSet)", str_sql);
                retval = -1;
            }
            return (retval);
        }
        /// <summary>
        /// gets the selected columns
        /// </summary>
        private string getselectedcolumns
        { 
            get
            {
                // Each call creates a new portalview, gives it db and user, reads selectedcolumns
                // and disposes it. Every query therefore builds a throwaway instance just to get
                // the column list.
                string str_cols = "";
                portalview obj_portalview = new portalview();
                obj_portalview.db = obj_db;
                obj_portalview.loggedinuser = obj_user;
                str_cols = obj_portalview.selectedcolumns;
                obj_portalview.Dispose();
                return (str_cols);
            }
        }
        /// <summary>
        /// Disposes the childs
        /// </summary>
        private void disposechilds()
        {
            // Removes items from the last index back to the first, so each removal leaves the
            // lower indexes still to be visited unchanged. The items' own Dispose is not called
            // here.
            if (List.Count > 0)
            {
                for(int i=(List.Count -1);i>=0;i--)
                {
                    List.Remove(List[i]);
                }
            }
        }
        /// <summary>
        /// Disposes the objects
        /// </summary>
        /// <param name="disposedStatus"></param>
        protected virtual void Dispose(bool disposedStatus)
        {
            // Only the explicit path (true) does any work. The finalizer passes false and leaves
            // the fields as they are.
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
        /// Diposes the objects
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Cleanup has already run, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Destructor for property
        /// </summary>
        ~portalviewlist()
        {
            Dispose(false);
        }
    }
}
