// -------------------------------------------
// Class:clientschedulelist.cs
// Purpose: for clientschedulelist definition
// -------------------------------------------

#region USING DIRECTIVES

using System;
using System.Collections;
using System.Data;
using System.Web.UI.WebControls;

using Fendetec.Util;
using Fendetec.Security;

#endregion USING DIRECTIVES

namespace Fendetec.Application
{
    /// <summary>
    /// Class Name      : clientschedulelist
    /// Purpose         : for managing clientschedulelist
    /// </summary>
    public class clientschedulelist : CollectionBase
    {
        // database object
        private karomidb obj_db = null;

        // user object containing all the details of logged-in user
        private user obj_user = null;

        private bool IsDisposed;

        #region METHODS

        public clientschedulelist ()
		{
		}

        #endregion METHODS

        #region PROPERTY

        public karomidb db
        {
            get
            {
                return obj_db;
            }
            set
            {
                obj_db = value;
            }
        }

        public user loggedinuser
        {
            get
            {
                return obj_user;
            }
            set
            {
                obj_user = value;
            }
        }

        #endregion PROPERTIES

        #region METHODS

        public int Add(clientschedule item)
        {
            return List.Add(item);
        }

        public void Remove(clientschedule item)
        {
            List.Remove(item);
        }

        public bool Contains(clientschedule item)
        {
            return List.Contains(item);
        }

        public int IndexOf(clientschedule item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(clientschedule[] array, int index)
        {
            List.CopyTo(array, index);
        }

        public clientschedule this[int index]
        {
            get
            {
                return (clientschedule)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Returns the collection itself, not a copy, so changes made through it affect this list.
        /// </summary>
        public ICollection items
        {
            get
            {
                return List;
            }
        }

        public int getitems ()
        {
            // Local variables
            int counter = -1;                    // -1 unknown status, 0 success, 1 norows
            DataSet obj_dataset = null; // dataset to be return from this method
            DataRow obj_datarow = null;
            clientschedule obj_item = null;

            try
            {
                // Any code other than 0 (1 for no rows, -1 for a failed load) is returned before
                // the list is touched.
                counter = getitems (out obj_dataset);
                if (counter != 0)
                {
                    return counter;
                }

                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                        {
                            obj_datarow = (DataRow)obj_dataset.Tables[0].Rows[i];
                            // Each entry gets the list's connection and user before it reads its
                            // row.
                            obj_item = new clientschedule();
                            obj_item.db=obj_db;
                            obj_item.loggedinuser = obj_user;
                            obj_item.datarow(ref obj_dataset, ref obj_datarow);
                            Add(obj_item);
                            obj_datarow = null;
                            obj_item = null;
                        }
                    }
                    // The dataset is used only to fill the entries, so it is disposed once they
                    // are built.
                    obj_dataset.Dispose();
                }
                obj_dataset=null;
            }
            catch (Exception e)
            {
                // If a row fails, the entries added before it stay in the list and -1 is
                // returned.
                obj_db.logerror(e, "Fendetec.Application.clientschedulelist.getitems()","");
                counter = -1;
            }
            return counter;
        }

        public int getitems(out DataSet obj_dataset)
        {
        //to return dataset as output parameter
            obj_dataset = null;

            // Local variables
            int counter = -1; // for select statement counter, -1 unknown status, 0 success, 1 norows
            String sqlstring = ""; // to store sql string

            try
            {
                // A temporary entry exists only to supply the select column list, and it is
                // disposed before the query runs.
                clientschedule item = new clientschedule ();
                item.db = obj_db;
                 // The config database prefix and the no-lock hint come from the connection
                 // object.
                 sqlstring = " select " + item.selectedcolumn + " from " + obj_db.configdb + "appl_schedule appl_schedule " + obj_db.nolock;
                item.Dispose();
                item = null;

                // add order by
                sqlstring += " order by appl_schedule.schedule_name asc ";
                // If an exception is thrown before this call, counter stays -1.
                counter = obj_db.GetDataSet(sqlstring, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror (e, "Fendetec.Application.clientschedulelist.getitems", sqlstring);
            }
            return counter; // -1 unknown status, 0 success, 1 norows
        }

        #endregion METHODS

        #region FINALIZE OBJECT

        // function to dispose the object from child to parent
        private void disposechilds ()
        {
            // dispose the arraylist first

            if (List.Count > 0) // if no referenece child object, then dont invoke below lines of code
            {
                // Walk from the last index down so that each removal leaves the lower indices in
                // place.
                for (int i = (List.Count - 1); i >= 0; i--)
                {
                    List.Remove (List[i]);
                }
            }

        }

        // Method used to release all objects held!
        public void Dispose ()
        {
            Dispose (true);
            GC.SuppressFinalize (this);
        }

        // Method used to release all objects held!
        protected virtual void Dispose (bool disposedStatus)
        {
            // A second Dispose call does nothing, because IsDisposed is already set.
            if (!this.IsDisposed)
            {
                if (disposedStatus) // release resources
                {
                    disposechilds();
                    obj_user = null;
                    obj_db = null;
                    this.IsDisposed = true;
                }
            }

        }

        // Destructor (used in case Dispose method is NOT called explicitly)
        ~clientschedulelist()
        {
            // With false, nothing is released and IsDisposed stays unset, so the finalizer only
            // reaches the guard.
            Dispose(false);
        }

        #endregion FINALIZE OBJECT
    }
}
