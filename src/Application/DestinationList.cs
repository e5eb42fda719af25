/*
 * Keeps a list of destination objects, filled by one query that joins the rule master table to the
 * rule destination table. getitems builds a WHERE clause from an optional rule id and an optional
 * search text. It borrows a temporary destination only to read its column list, then runs the
 * query through obj_db. Each returned row is wrapped in a destination that shares this list's db
 * and loggedinuser. The list query uses the same column list as destination.load, so each
 * destination's positional getters read the same fields however it was filled.
 */
using System;
using System.Collections;
using Fendetec.Util;
using Fendetec.Security;
using System.Data;
using System.Data.OleDb;

namespace Fendetec.Application
{
    /// <summary>
    /// Typed wrapper over CollectionBase. Each accessor forwards to the inner List, and the indexer
    /// casts back to destination.
    /// </summary>
    public class destinationlist : CollectionBase, IDisposable
    {
        private karomidb obj_db;
        private user obj_user;

        private String str_objecttype;
        private String str_versionid;
        private String str_objectid;


        // LORMETRA_ST_19 - [DEVELOPMENT]
        public destinationlist()
        {
        }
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

 
        public String versionid
        {
            set
            {
                str_versionid = value;
            }
        }
        
        public String objecttype
        {
            set
            {
                str_objecttype = value;
            }
        }
        public String objectid
        {
            set
            {
                str_objectid = value;
            }
        }

        public int Add(destination item)
        {
            return List.Add(item);
        }
        public void Remove(destination item)
        {
            List.Remove(item);
        }
        public Boolean Contains(destination item)
        {
            return (List.Contains(item));
        }
        public int IndexOf(destination item)
        {
            return (List.IndexOf(item));
        }
        public void CopyTo(destination[] array, int index)
        {
            List.CopyTo(array, index);
        }
        public destination this[int index]
        {
            get
            {
                return (destination)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Returns the collection itself rather than a snapshot.
        /// </summary>
        public ICollection items
        {
            get
            {
                return (List);
            }
        }

        /// <summary>
        /// Same quote doubling used by the other classes here; null stays null.
        /// </summary>
        private static string sqlescape(string str_value)
        {
            return str_value == null ? null : str_value.Replace("'", "''");
        }


        // LORMETRA_S26_6 [Start]
        // LORMETRA_ST_19 - [DEVELOPMENT]
        public int getitems(String str_ruleid, String str_search)
        {
            // Appends one destination per row and returns the fetch code. Rows are read whatever
            // code the fetch returned, so a null dataset raises an exception here. The catch logs
            // that exception, and the fetch code is still returned.
            int int_errnum = -1;
            DataSet obj_dataset = null;

            try
            {
                int_errnum = getitems(str_ruleid, str_search, out obj_dataset);
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    {
                        DataRow obj_row;
                        destination obj_destination;
                        for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                        {
                            obj_row = obj_dataset.Tables[0].Rows[i];
                            obj_destination = new destination();
                            obj_destination.db = obj_db;
 
                            obj_destination.loggedinuser = obj_user;
 
                            // Each destination keeps a one-row copy of its row, so it stays
                            // readable after the shared dataset is disposed below.
                            obj_destination.datarow(ref obj_dataset, ref obj_row);
                            this.Add(obj_destination);
                            obj_destination = null;
                            obj_row = null;
                        }
                    }
                }
                // Nulling after Dispose lets the finally check skip a second Dispose.
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.destinationlist.getitems", "");
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            return int_errnum;


        }


        /// <summary>
        /// Builds the filtered join ordered by event_name. An empty rule id or search adds no
        /// clause. Example: rule id 7 and search ab add where portal_msg_rule_master.event_type_id
        /// = '7' and (event_name like '%ab%').
        /// </summary>
        public int getitems(String str_ruleid, String str_search, out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_sqlstmt = "";
            string str_filterexpr = "";
            int int_errnum = -1;

            try
            {
                // A null rule id passes this test, and sqlescape returns null, so the clause
                // compares against an empty literal.
                if (str_ruleid != "")
                {
                    str_filterexpr = " where portal_msg_rule_master.event_type_id = '" + sqlescape(str_ruleid) + "'  ";
                }

                // The search is wrapped in % on both sides, so it matches the text anywhere in the
                // event name. A null search reaches Replace and throws; the catch logs it and -1
                // is returned.
                if (str_search != "")
                {
                    if (str_filterexpr != "")
                        str_filterexpr = str_filterexpr + " and (event_name like '%" + str_search.Replace("'", "''") + "%')";
                    else
                        str_filterexpr = " where (event_name like '%" + str_search.Replace("'", "''") + "%')";
                }

               
             

                // Created only to read selectedcolumns and disposed before the query runs, which
                // keeps the list's column order the same as destination.load.
                destination obj_destination = new destination();

                str_sqlstmt = "select " + obj_destination.selectedcolumns + " from " + obj_db.configdb + "portal_msg_rule_master portal_msg_rule_master " + obj_db.nolock;
                str_sqlstmt += " inner join " + obj_db.configdb + "portal_msg_rule_dest portal_msg_rule_dest " + obj_db.nolock + " on ";
                str_sqlstmt += " portal_msg_rule_dest.event_type_id = portal_msg_rule_master.event_type_id " + str_filterexpr + "";

                str_sqlstmt += " order by event_name ";

                obj_destination.Dispose();
                obj_destination = null;
                int_errnum = obj_db.GetDataSet(str_sqlstmt, out obj_dataset);

            }

           
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.destinationlist.getitems", "");
            }

            return int_errnum;


        }

        // LORMETRA_S26_6 [End]

        // appdev-en-pcs 071019 #12

        // LORMETRA_ST_19 - [DEVELOPMENT]
        private void disposechilds()
        {
            // Removes items from the last index down without disposing them. Each pass shortens
            // the list by one, so it ends empty even if an item was added twice.
            if (List.Count > 0)
            {
                for (int i = List.Count - 1; i >= 0; i--)
                {
                    List.Remove(List[i]);
                }
            }
        }
        bool IsDisposed = false;
        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        public void Dispose()
        {
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }        
        /// <summary>
        /// Acts only when called with true, so the finalizer's false call does nothing and
        /// IsDisposed makes any repeated Dispose a no-op. Nulling db and loggedinuser here does not
        /// reach destinations that already hold those references.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            // LORMETRA_ST_19 - [DEVELOPMENT]
            // If you need thread safety, use a lock around these  
            // operations, as well as in your methods that use the resource. 
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // Dispose all managed resources.
                    disposechilds();

                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }

        // LORMETRA_ST_19 - [DEVELOPMENT]
        ~destinationlist()
        {

            Dispose(false);
        }
        // appdev-en-pcs 071019 #12
    }
    //class destinationlist end

}
