/*
 * Typed collection of screen objects that can fill itself from the screen master table.
 * getallitems runs a query joined to the portal user table, wraps each returned row in a new
 * screen and adds it to the list. Each new screen receives this list's db and loggedinuser, so db
 * must be set before getallitems runs, and loggedinuser is passed on to every screen it creates.
 */
using System;
using System.Data;
using System.Collections;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Application.Screen
{
    /// <summary>
    /// CollectionBase supplies the untyped List; the members below narrow it to screen items.
    /// </summary>
    public class screenlist : System.Collections.CollectionBase, IDisposable
    {
        private karomidb obj_db;
        private user obj_user;

        private bool IsDisposed = false;

        private String str_screenid = "";

        public screenlist()
        {
        }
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

        public String screenid
        {
            set	{ str_screenid = value;	}
        }

        public int Add(screen item)
        {
            return List.Add(item);
        }
        public void Remove(screen item)
        {
            List.Remove(item);
        }
        public bool Contains(screen item)
        {
            return List.Contains(item);
        }
        public int IndexOf(screen item)
        {
            return List.IndexOf(item);
        }
        public void CopyTo(screen[] array, int index)
        {
            List.CopyTo(array, index);
        }
        public screen this[int index]
        {
            get
            {
                return (screen)List[index];
            }
            set
            {
                List[index] = value;
            }
        }
        /// <summary>
        /// Exposes the underlying list as ICollection so callers can enumerate the items without
        /// the typed indexer.
        /// </summary>
        public ICollection items
        {
            get
            {
                return List;
            }
        }

        /// <summary>
        /// Appends to the current items without clearing them, so calling it twice adds each screen
        /// twice. Each row is handed to screen.datarow together with its dataset; once all rows are
        /// wrapped, the dataset is cleared and disposed here, and the status from the query
        /// overload is returned.
        /// </summary>
        public int getallitems(String str_search)
        {
            int retvar = -1;
            DataSet obj_result = null;

            retvar = getallitems(str_search, out obj_result);

            if (obj_result.Tables[0].Rows.Count > 0)
            {
                DataRow obj_eachrow = null;
                screen obj_screen = null; ;
                for (int icnt = 0; icnt < obj_result.Tables[0].Rows.Count; icnt++)
                {
                    obj_eachrow = obj_result.Tables[0].Rows[icnt];
                    // Each screen gets the list's db and user before datarow runs, so it can run
                    // its own queries afterwards.
                    obj_screen = new screen();
                    obj_screen.db = obj_db;
                    obj_screen.loggedinuser = obj_user;
                    obj_screen.datarow(ref obj_result, ref obj_eachrow);
                    Add(obj_screen);
                    obj_screen = null;
                    obj_eachrow = null;
                }
            }

            if(obj_result != null)
            {
                obj_result.Clear();
                obj_result.Dispose();
            }
            obj_result = null;

            return retvar;
        }
        /// <summary>
        /// Returns the status from GetDataSet and hands the raw dataset to the caller, who must
        /// dispose it. A non-empty search adds a LIKE filter on display_name with single quotes
        /// doubled, so it's becomes N'%it''s%'; an empty search lists every screen. Rows are sorted
        /// by display_name ascending.
        /// </summary>
        public int getallitems(String str_search,out DataSet obj_dataset)
        {
            String str_query = "";
            String str_criteria = "";
            int retvar = -1;
            try
            {
                if (str_search != "")
                {
                    str_criteria = " where ( display_name like N'%" + str_search.Replace("'", "''") + "%')";
                }
                screen obj_screen = new screen();
                obj_screen.db = obj_db;
                // The inner join on created_by leaves out screens whose creator has no portal_user
                // row. The temporary screen only supplies the column list and is disposed before
                // the query runs.
                str_query = " select " + obj_screen.selectedcolumns + " from "+  obj_db.configdb + "appl_screen_master appl_screen_master "+ obj_db.nolock +" inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on  portal_user.user_kid = appl_screen_master.created_by" ;
            
                if (str_criteria != "")
                {
                    str_query = str_query + str_criteria;
                }

                str_query = str_query + " order by appl_screen_master.display_name asc  ";

                obj_screen.Dispose();
                obj_screen = null;
                
                retvar = obj_db.GetDataSet(str_query, out obj_dataset);
            }
            catch (Exception excep)
            {
                // The query text is logged with the exception, and the bare throw keeps the
                // original stack trace.
                obj_db.logerror(excep, "Fendetec.Application.Screen.screenlist.getallitems", str_query);
                throw;
            }
        
            return retvar;
        }
        /// <summary>
        /// Walks from the last index down so the remaining indices stay valid while the list
        /// shrinks; the screen objects are only removed from the list, not disposed.
        /// </summary>
        private void disposechilds()
        {
            if (List.Count > 0)
            {
                for (Int32 icntr = List.Count - 1; icntr >= 0; icntr--)
                {
                    List.Remove(List[icntr]);
                }
            }
        }
        /// <summary>
        /// With true, empties the list and drops the db and user references, then marks the
        /// instance disposed; the finalizer's false call does none of this.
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
            disposechilds();
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~screenlist()
        {
            Dispose(false);
        }
    }
}
