/*
 * A typed collection of objectlink items built from portal_item_map. The three-argument getitems
 * runs the query, wraps each row in its own objectlink that shares db and loggedinuser, and adds
 * it to the list. The overload with an out DataSet returns the raw rows instead. Filters come from
 * the source module, source type and destination module, used only when all three are non-empty,
 * and from the write-only objectid property. Disposing the list clears it.
 */
using System;
using System.Data;
using Fendetec.Util;

namespace Fendetec.Global
{
    public class objectlinklist : System.Collections.CollectionBase, IDisposable
    {
        #region Class variables

        private Fendetec.Util.karomidb obj_db;
        private Fendetec.Security.user obj_user;
        private Boolean IsDisposed;
        /// <summary>
        /// Optional object_id filter set through the write-only objectid property; empty means no
        /// object filter.
        /// </summary>
        private String str_objectid = "";
        #endregion

        #region Constructor
        public objectlinklist()
        {
        }//End constructor
        #endregion

        #region Properties
        public Fendetec.Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }//End property db

        public Fendetec.Security.user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }//End property loggedinuser

        public String objectid
        {
            set { str_objectid = value; }
        }//End property objectid
        #endregion

        #region Collection methods

        public int Add(objectlink item)
        {
            return List.Add(item);
        }//End Add

        public void Remove(objectlink item)
        {
            List.Remove(item);
        }//End Remove

        public Boolean Contains(objectlink item)
        {
            return List.Contains(item);
        }//End Contains

        public int IndexOf(objectlink item)
        {
            return List.IndexOf(item);
        }//End IndexOf

        public void CopyTo(objectlink[] array, int index)
        {
            List.CopyTo(array, index);
        }//End CopyTo

        public objectlink this[int index]
        {
            get { return ((objectlink)List[index]); }
            set { List[index] = value; }
        }//End property ItemOf

        public System.Collections.ICollection items
        {
            get { return List; }
        }//End property items

        #endregion

        #region other methods

        /// <summary>
        /// Adds to the current contents rather than replacing them, so calling it twice doubles the
        /// entries. An exception here is logged and the query's code is still returned.
        /// </summary>
        public int getitems(String str_srcmoduleid, String str_srcobjecttype, String str_destmoduleid)
        {
            int int_retval = -1;
            DataSet obj_dataset = null;

            try
            {
                int_retval = getitems(str_srcmoduleid, str_srcobjecttype, str_destmoduleid, out obj_dataset);

                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                    {
                        DataRow obj_row = obj_dataset.Tables[0].Rows[i];

                        objectlink obj_link = new objectlink();
                        obj_link.db = this.db;
                        obj_link.loggedinuser = this.loggedinuser;

                        // datarow copies the row into the link's own DataSet, so disposing
                        // obj_dataset below leaves the links readable.
                        obj_link.datarow(ref obj_dataset, ref obj_row);

                        this.Add(obj_link);

                        obj_link = null;
                        obj_row = null;
                    }//End For
                }//End if				

                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }

                obj_dataset = null;
            }
            catch (System.Exception Ex)
            {
                obj_db.logerror(Ex, "Fendetec.Global.objectlinklist.getitems", "");
            }

            return int_retval;
        }//End getitems
        
        /// <summary>
        /// Example: with modules "2" and "9", type "2001" and objectid "55", the filter becomes "
        /// where module_id='2' and object_type='2001' and related_moduleid='9' and object_id='55'".
        /// With only objectid set it is " where object_id='55'", and with nothing set the whole
        /// table is read.
        /// </summary>
        public int getitems(String str_srcmoduleid, String str_srcobjecttype, String str_destmoduleid, out DataSet obj_dataset)
        {
            obj_dataset = null;

            String str_sql = "";
            int int_retval = -1;
            String str_where = "";

            try
            {
                if (str_srcmoduleid != "" && str_srcmoduleid != null &&
                    str_srcobjecttype != "" && str_srcobjecttype != null &&
                    str_destmoduleid != "" && str_destmoduleid != null)
                {
                    str_where = " where module_id='" + str_srcmoduleid.Replace("'", "''") +
                                "' and object_type='" + str_srcobjecttype.Replace("'", "''") +
                                "' and related_moduleid='" + str_destmoduleid.Replace("'", "''") +
                                "'";
                }

                if (str_objectid != null && str_objectid != "")
                {
                    // The keyword depends on whether the three-field filter was built, so the
                    // object filter starts the clause or is joined with and.
                    str_where = str_where + (str_where == "" ? " where" : " and") + " object_id='" + str_objectid.Replace("'", "''") + "'";
                }

                // A temporary objectlink is created only to read selectedcolumns, which keeps the
                // column list in one place.
                objectlink obj_link = new objectlink();
                obj_link.db = this.db;

                str_sql = " select " + obj_link.selectedcolumns + " from " + obj_db.configdb + "portal_item_map portal_item_map " + obj_db.nolock + "";

                obj_link.Dispose();
                obj_link = null;

                if (str_where != null && str_where != "")
                {
                    str_sql = str_sql + str_where;
                }

                int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (System.Exception Ex)
            {
                obj_db.logerror(Ex, "Fendetec.Global.objectlinklist.getitems", str_sql);
            }

            return int_retval;
        }//End getitems

        /// <summary>
        /// Removes items from last to first, so the remaining indexes stay valid while the list
        /// shrinks.
        /// </summary>
        private void disposechilds()
        {
            if (List.Count > 0)
            {
                for (int inti = List.Count - 1; inti >= 0; inti--)
                {
                    this.List.Remove(this.List[inti]);
                }
            }
        }//End disposechilds

        #endregion

        #region IDisposable methods

        /// <summary>
        /// Only the explicit path empties the list and drops the references. The finalizer's call
        /// with false does nothing.
        /// </summary>
        protected virtual void Dispose(Boolean disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus == true)
                {
                    disposechilds();
                    obj_user = null;

                    obj_db = null;

                    IsDisposed = true;
                }
            }
        }//End Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }//End Dispose

        ~objectlinklist()
        {
            Dispose(false);
        }

        #endregion

    }//End class objectlinklist

}//End namespace Fendetec.Global
