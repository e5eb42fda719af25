/*
 * Loads portal view records from the data database, either as a raw DataSet or as a typed
 * collection of clientportalview objects. Every query selects the columns reported by a temporary
 * clientportalview and limits rows with the tenant condition; the queries differ only in extra
 * filtering and ordering. The parameterless loaders call their out DataSet overloads, build one
 * clientportalview per row that shares this list's db and loggedinuser, and append it. Set db and
 * loggedinuser before calling any query method, because every query and error log goes through db.
 * Methods return 0 on success, -1 after a logged exception, or pass through a nonzero code from
 * the layer below.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Collections;
namespace Fendetec.Portal
{
    public class clientportalviewlist : System.Collections.CollectionBase, IDisposable
    {
        #region properties
        /// <summary>
        /// Used by every query and error log, and handed on to each clientportalview created here;
        /// Dispose sets it to null.
        /// </summary>
        private Fendetec.Util.karomidb obj_db;
        public Fendetec.Util.karomidb db
        {
            get { return (obj_db); } set { obj_db = value; }
        }
        /// <summary>
        /// Passed to each created clientportalview and to the security lookup in
        /// getauthorisedviews; Dispose sets it to null.
        /// </summary>
        private Fendetec.Security.user obj_user;
        public Fendetec.Security.user loggedinuser
        {
            get { return (obj_user); } set { obj_user = value; }
        }
        #endregion
        #region "clientportalviewlist"
        public clientportalviewlist()
        {
        }
        #endregion

        #region methods
        /// <summary>
        /// Returns the index at which the item was stored, as reported by the underlying list.
        /// </summary>
        public int Add(clientportalview item)
        {
            return List.Add(item);
        }
        public void Remove(clientportalview item)
        {
            List.Remove(item);
        }
        public bool Contains(clientportalview item)
        {
            return List.Contains(item);
        }
        public int IndexOf(clientportalview item)
        {
            return List.IndexOf(item);
        }
        public void CopyTo(clientportalview[] array, int index)
        {
            List.CopyTo(array,index);
        }
        /// <summary>
        /// Both accessors go straight to the underlying list, so an index outside 0 to Count-1
        /// throws there.
        /// </summary>
        public clientportalview this[int index]
        {
            get { return ((clientportalview)List[index]); }
            set { List[index] = value; }
        }
        /// <summary>
        /// Exposes the collection's own inner list rather than a copy, so changes made through it
        /// change this collection.
        /// </summary>
        public ICollection items
        {
            get { return (List); }
        }
        /// <summary>
        /// Fills the collection with the views the given user is authorised for, by way of the
        /// DataSet overload below.
        /// </summary>
        public int getauthorisedviews(string str_userid)
        {
            DataSet obj_dataset = null;
            DataRow obj_row = null;
            clientportalview obj_portalview = null;
            int retval = -1;

            try
            {
                // A nonzero code is returned at once, leaving the collection unchanged; the
                // finally block still runs.
                retval = getauthorisedviews(str_userid, out obj_dataset);
                if (retval != 0)
                {
                    return (retval);
                }
                // Rows are appended after any existing items, so calling a loader twice without
                // clearing the list adds each view twice.
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                    {
                        obj_row = obj_dataset.Tables[0].Rows[i];
                        obj_portalview = new clientportalview();
                        obj_portalview.db = obj_db;
                        obj_portalview.loggedinuser = obj_user;
                        obj_portalview.datarow(ref obj_dataset, ref obj_row);
                        obj_portalview.setaccess(true);
                        Add(obj_portalview);
                        obj_portalview = null;
                        obj_row = null;
                    }
                }
                // The DataSet is disposed and set to null here, so the finally block sees null and
                // does not dispose it a second time.
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch(System.Exception e)
            {
                obj_db.logerror(e, "Fendetec.Portal.clientportalviewlist.getauthorisedviews", "");
                retval=-1;
            }
            finally
            {
                // Covers the early return and the exception path, where the DataSet would
                // otherwise be left undisposed.
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            return (retval);
        }
        /// <summary>
        /// Asks usermodules for the text placed inside the in(...) list, then queries the views
        /// whose view_id is in that list, ordered by view_name.
        /// </summary>
        public int getauthorisedviews(string str_userid, out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_views = "";
            string str_clstr = "";
            int retval = -1;
            try
            {
                Fendetec.Security.usermodules objmodule = new Fendetec.Security.usermodules();
                objmodule.loggedinuser = this.obj_user;
                objmodule.db = this.obj_db;
                // The security lookup's code is checked before str_views is used, so a failed
                // lookup never reaches the query.
                retval = objmodule.securitysql(str_userid, "portal_view_users", "view_id", obj_db.datadb, "view_user_group_id", "view_user_type", "", out str_views);
                objmodule.Dispose();
                if (retval != 0)
                {
                    return (retval);
                }
                // Built as: select <columns> from <datadb>portal_views portal_views <nolock> where
                // <tenant condition> and view_id in(<str_views>) order by view_name.
                str_clstr = "select " + getselectedcolumns + " from " + obj_db.datadb + "portal_views portal_views " + obj_db.nolock + " where "+gettenantcondition()+" and view_id in(" + str_views + ") order by view_name";
                retval = obj_db.GetDataSet(str_clstr, out obj_dataset);
            }
            catch (System.Exception e)
            {
                obj_db.logerror(e, "Fendetec.Portal.clientportalviewlist.getauthorisedviews(out DataSet)", str_clstr);
                retval = -1;
            }
            return (retval);
        }
        /// <summary>
        /// Returns every view that passes the tenant condition, ordered by view_name.
        /// </summary>
        public int getallviews(out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_clstr = "";
            int retval = -1;
            try
            {
                str_clstr = "select " + getselectedcolumns + " from " + obj_db.datadb + "portal_views portal_views " + obj_db.nolock + " where  "+gettenantcondition()+" order by view_name";
                retval = obj_db.GetDataSet(str_clstr, out obj_dataset);
            }
            catch (System.Exception e)
            {
                obj_db.logerror(e, "Fendetec.Portal.clientportalviewlist.getallviews(out DataSet)", str_clstr);
                retval = -1;
            }
            return (retval);
        }
        /// <summary>
        /// For a tenantid of T1 this yields " ((portal_views.tenant_id='T1') or
        /// (portal_views.access_type in (x,y)))", where x and y are the integer values of the two
        /// accesstype members. A view therefore matches if it belongs to the current tenant or has
        /// either of those access types. The leading space lets the text follow "where " directly.
        /// </summary>
        private String gettenantcondition()
        {
            return (" ((portal_views.tenant_id='" + obj_db.tenantid + "') or (portal_views.access_type in ("+ ((int)Fendetec.accesstype.All_Tenants).ToString() + "," + ((int)Fendetec.accesstype.Selected_Application).ToString() + ")))");
        }
        /// <summary>
        /// Same query as getallviews, with an optional partial match on view_name.
        /// </summary>
        public int getitems(string str_search, out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_clstr = "";
            string str_search_clause = "";
            int retval = -1;
            try
            {
                // A null or empty search adds no filter. The != "" test is true for null, so the
                // null check after it is what excludes null.
                if ((str_search != "") && (str_search != null))
                {
                    // Single quotes are doubled, so a search of O'Neil becomes and (view_name like
                    // N'%O''Neil%' ); the N prefix makes the pattern a Unicode literal.
                    str_search_clause = " and (view_name like N'%"
                                                + str_search.Replace("'", "''")
                                                + "%' )"
                                                ;
                }
                str_clstr = "select " + getselectedcolumns + " from " + obj_db.datadb + "portal_views portal_views " + obj_db.nolock + " where " + gettenantcondition() + " " + str_search_clause + "  order by view_name";
                retval = obj_db.GetDataSet(str_clstr, out obj_dataset);
            }
            catch (System.Exception e)
            {
                obj_db.logerror(e, "Fendetec.Portal.clientportalviewlist.getitems(out DataSet)", str_clstr);
                retval = -1;
            }
            return (retval);
        }
        /// <summary>
        /// Same rows as getallviews, ordered by object_type instead of view_name.
        /// </summary>
        public int getviewsorderbyotype(out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_clstr = "";
            int retval = -1;
            try
            {
                str_clstr = "select " + getselectedcolumns + " from " + obj_db.datadb + "portal_views portal_views " + obj_db.nolock + " where " + gettenantcondition() + " order by object_type";
                retval = obj_db.GetDataSet(str_clstr, out obj_dataset);
            }
            catch (System.Exception e)
            {
                obj_db.logerror(e, "Fendetec.Portal.clientportalviewlist.getviewsorderbyotype(out DataSet)", str_clstr);
                retval = -1;
            }
            return (retval);
        }
        /// <summary>
        /// Mirrors the authorised loader but takes every tenant-visible view, adding one
        /// clientportalview per row after any existing items.
        /// </summary>
        public int getallviews()
        {
            DataSet obj_dataset = null;
            DataRow obj_row = null;
            clientportalview obj_portalview = null;
            int retval = -1;

            try
            {
                retval = getallviews(out obj_dataset);
                if (retval != 0)
                {
                    return (retval);
                }
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                    {
                        obj_row = obj_dataset.Tables[0].Rows[i];
                        obj_portalview = new clientportalview();
                        obj_portalview.db = obj_db;
                        obj_portalview.loggedinuser = obj_user;
                        obj_portalview.datarow(ref obj_dataset, ref obj_row);
                        obj_portalview.setaccess(true);
                        Add(obj_portalview);
                        obj_portalview = null;
                        obj_row = null;
                    }
                }
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (System.Exception e)
            {
                obj_db.logerror(e, "Fendetec.Portal.clientportalviewlist.getallviews", "");
                retval = -1;
            }
            return (retval);
        }
        /// <summary>
        /// Creates a throwaway clientportalview with this list's db and user on each read, takes
        /// its selectedcolumns text and disposes it, so the list queries always select the same
        /// columns as a single view.
        /// </summary>
        private String getselectedcolumns
        {
            get
            {
                String seletedcolumns = "";
                Fendetec.Portal.clientportalview obj_clientportalview = new Fendetec.Portal.clientportalview();
                obj_clientportalview.db = this.obj_db;
                obj_clientportalview.loggedinuser = this.obj_user;
                seletedcolumns = obj_clientportalview.selectedcolumns;
                obj_clientportalview.Dispose();
                return (seletedcolumns);
            }
        }
        /// <summary>
        /// Walks from the last index down. Each step removes exactly one item that is present, so
        /// after Count steps the list is empty even if it holds the same item more than once. The
        /// items themselves are only removed, not disposed.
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
        #endregion
        #region IDisposable Implementation
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Work is done only when disposing is true and the list has not been disposed before.
        /// Later calls, and calls from the finalizer, do nothing.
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
        /// Set only on the disposing path, so a second Dispose call returns without doing anything.
        /// </summary>
        bool IsDisposed = false;

        #endregion
        #region IDisposable Destructor
        /// <summary>
        /// Passes false, which by the guard in Dispose(bool) performs no cleanup.
        /// </summary>
        ~clientportalviewlist()
        {
            Dispose(false);
        }
        #endregion
    }
}
