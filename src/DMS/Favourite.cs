/*
 * Reads, adds and removes rows of the kb_favourite table, which ties a box to an object by object
 * id and type, and pages through a box's favourites joined to file and box data. Callers set db,
 * and loggedinuser before add, then call load or loadbyobject, which fill a private DataSet whose
 * first row backs the read-only column properties. delete builds its where clause from those
 * properties, so it acts on the row last loaded. Each query method returns the code from the db
 * call, or -1 after an exception has been logged together with the SQL text.
 */
using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;
using System.Web;


namespace Fendetec.DMS
{
	/// <summary>
	/// Summary description for Favourite.
	/// </summary>
    public class favourite : IDisposable
	{
        /// <summary>
        /// Database helper that supplies the datadb prefix, the lock hints and the query calls; it
        /// has to be set through db before any query method runs.
        /// </summary>
        private karomidb obj_db = null;
        /// <summary>
        /// Supplies the user_kid that add writes into addedby.
        /// </summary>
        private user obj_user = null;
        /// <summary>
        /// Holds the result of load, loadbyobject or datarow; the property getters read only row 0
        /// of its first table.
        /// </summary>
        private DataSet obj_dataset = null;
        /// <summary>
        /// Set once Dispose(true) has run, so later Dispose calls do nothing.
        /// </summary>
        private bool IsDisposed;
        //*********************Constructors********************************
        public favourite()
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

        //********************Functions*************************************
        private static string sqlsafe(string str_value)
        {
            // Null becomes an empty string, so a missing value matches only rows whose column is
            // empty; each single quote is doubled so the value stays inside its SQL literal, e.g.
            // it's becomes it''s.
            if (str_value == null) { return ""; }
            return str_value.Replace("'", "''");
        }
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Clone copies the parent's schema only, so the new set starts empty; ImportRow then
            // adds a copy of the given row, leaving this object with that single row and no tie to
            // the parent's other rows.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        public bool ifexists
        {
            get { 
               // False before any load and after a load that matched nothing, so each column
               // property returns null in both cases.
               if (obj_dataset != null)
               {
                   if (obj_dataset.Tables[0].Rows.Count > 0)
                   {
                       return true;
                   }
               }
               return false;
            }
        }
        public string boxid
        {
            get { 
               if (ifexists)
               {
                   // For sets filled by load or loadbyobject, column 0 is boxid, since they select
                   // selectedcolumns in that order.
                   return obj_dataset.Tables[0].Rows[0][0].ToString();
               }
               return null;
            }
        }
        public string objectid
        {
            get
            {
                if (ifexists)
                {
                    // Column 1 is objectid, second in selectedcolumns.
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                return null;
            }
        }
        public string objecttype
        {
            get
            {
                if (ifexists)
                {
                    // Column 2 is objecttype, third in selectedcolumns.
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                return null;
            }
        }
        public string addedby
        {
            get
            {
                if (ifexists)
                {
                    // Column 3 is addedby, the user_kid written by add.
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                return null;
            }
        }
        public string addeddate
        {
            get
            {
                if (ifexists)
                {
                    // Column 4 is added_date, which add fills from the server clock.
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                }
                return null;
            }
        }

        public string selectedcolumns
        {
            // The column order here fixes the positions the getters read, so reordering it shifts
            // every property.
            get { return "boxid,objectid,objecttype,addedby,added_date"; }
        }
        public int load(string str_boxid)
        {
            string str_sql = "";
            int int_errorCode = -1;
            try
            {
                // nolock is joined to the alias and to where with no spaces around it, so its
                // value supplies the separating whitespace.
                str_sql = "Select " + selectedcolumns + " from " + obj_db.datadb + "kb_favourite kb_favourite" + obj_db.nolock + "where boxid='" + sqlsafe(str_boxid) + "'";
                // A load replaces obj_dataset, so a row set earlier through datarow is dropped.
                int_errorCode = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.favourite.load", str_sql);
            }
            return int_errorCode;
        }
        public int loadbyobject(string str_boxid, string str_objectid, string str_objecttype)
        {
            string str_sql = "";
            int int_errorCode = -1;
            try
            {
                // Narrows to one box, object id and object type, so ifexists afterwards tells
                // whether that object is already a favourite of the box.
                str_sql = "Select " + selectedcolumns + " from " + obj_db.datadb + "kb_favourite kb_favourite" + obj_db.nolock + "where boxid='" + sqlsafe(str_boxid) + "' and objectid='" + sqlsafe(str_objectid) + "' and objecttype='" + sqlsafe(str_objecttype) + "'";
                int_errorCode = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.favourite.loadbyobject", str_sql);
            }
            return int_errorCode;
        }
        public int add(string str_boxid,string str_objectid, string str_objecttype)
        {
            string str_sql = "";
            int int_errorCode = -1;
            try
            {
               // addedby comes from obj_user.user_kid and added_date from the server's getdate(),
               // so loggedinuser must be set first; a null box or object id throws here, is logged
               // and gives -1.
               str_sql = "insert into " + obj_db.datadb + "kb_favourite " + obj_db.rowlock + " (boxid,objectid,objecttype,addedby,added_date) values('" + str_boxid.Replace("'", "''") + "','" + str_objectid.Replace("'", "''") + "','" + sqlsafe(str_objecttype) + "','" + obj_user.user_kid + "',getdate())";
               // The dataset is not refreshed, so ifexists and the getters still reflect the last
               // load.
               int_errorCode = obj_db.Execute(str_sql);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.favourite.add", str_sql);
            }
            return int_errorCode;
        }
        public int delete()
        {
            string str_sql = "";
            int int_errorCode = -1;
            try
            {
                // Values come from the loaded row; with nothing loaded each becomes an empty
                // string through sqlsafe, so only rows with empty keys would match.
                str_sql = "delete from " + obj_db.datadb + "kb_favourite " + obj_db.rowlock + " where boxid='" + sqlsafe(boxid) + "' and objecttype='" + sqlsafe(objecttype) + "' and objectid='" + sqlsafe(objectid) + "'";
                int_errorCode = obj_db.Execute(str_sql);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.favourite.delete", str_sql);
            }
            return int_errorCode;
        }
        public int getfavouritescount(string str_boxid, out int int_totalcount)
        {
            int_totalcount = 0;
            string str_sql = "", str_totalcount = "";
            int int_errorcode = 0;

            try
            {
                // The inner join counts only favourites whose objectid matches a kb_file fileid,
                // so favourites of any other objects are left out of the total.
                str_sql = "select count(*) from " + obj_db.datadb + "kb_favourite kb_favourite " + obj_db.nolock + " inner join " + obj_db.datadb + "kb_file kb_file " + obj_db.nolock + " on kb_file.fileid=kb_favourite.objectid and kb_favourite.boxid='" + str_boxid.Replace("'", "''") + "'";
                // Column 0 of the single value comes back as text and is parsed below.
                int_errorcode = obj_db.GetSingleValue(str_sql, 0, out str_totalcount);
                // A null or non-numeric result leaves the count at 0 while the code from
                // GetSingleValue is still returned.
                if (int.TryParse(str_totalcount, out int_totalcount)==false)
                {
                    int_totalcount = 0;
                }
            }
            catch (Exception er)
            {
                obj_db.logerror(er, "Fendetec.DMS.favourite.getfavouritescount", str_sql);
                int_errorcode = -1;
            }
            return int_errorcode;
        }
        public int getfavouriteitems(string str_boxid, string str_wheresql, string str_sortfield,
            string str_sortdir,int int_startcount, int int_endcount, out DataSet obj_ds)
        {
            // obj_ds stays null if the query is never run.
            obj_ds = null;
            string str_sql = "";
            string str_tempwhere = "";
            string str_columnid = "object_id";
            int int_errorcode = 0;
            try
            {
                // Anything other than desc, in any case and with spaces trimmed, sorts ascending;
                // e.g. ' DESC ' gives desc and 'down' gives asc.
                if (str_sortdir == null || str_sortdir.Trim().ToLower() != "desc") { str_sortdir = "asc"; } else { str_sortdir = "desc"; }
                // The filter is inserted as given and applies to the inner query's aliases:
                // object_id, type, title, vpath, addeddate, box_id and repository_id.
                if (str_wheresql != "") { str_tempwhere = " where " + str_wheresql; }
                string str_orderby = "";
                // The sort field picks the column that orders ROW_NUMBER; empty gives title, and
                // any value not listed keeps object_id.
                if (str_sortfield == null || str_sortfield == "")
                {
                    str_orderby = "title asc";
                    str_columnid = "title";
                }
                else if (str_sortfield == "title")
                {
                    str_orderby = "title " + str_sortdir;
                    str_columnid = "title";
                }
                else if (str_sortfield == "type")
                {
                    str_orderby = "type " + str_sortdir;
                    str_columnid = "type";
                }
                else if (str_sortfield == "deleteddate")
                {
                    str_orderby = "deleteddate " + str_sortdir;
                    str_columnid = "deleteddate";
                }
                else if (str_sortfield == "vpath")
                {
                    str_orderby = "vpath " + str_sortdir;
                    str_columnid = "vpath";
                }
                if (str_orderby != "")
                {
                    str_sql = str_sql + "  order by " + str_orderby;
                }
                // Rows are numbered by the chosen column and direction with object_id breaking
                // ties, so page edges stay stable; the filter runs before numbering, and BETWEEN
                // is inclusive, so start 11 and end 20 return the second page of ten filtered
                // rows. The kb_box join drops favourites whose box has no kb_box row.
                str_sql = "select * from (select object_id,type,title,vpath,addeddate,box_id,ROW_NUMBER() OVER(ORDER BY " + str_columnid + " " + str_sortdir + ",object_id) AS 'fendetec_rownum' from (select kb_favourite.objectid as 'object_id',kb_favourite.objecttype as 'type',kb_file.title,kb_file.vpath,kb_favourite.added_date as addeddate,kb_favourite.boxid as 'box_id',kb_box.repository_id from " + obj_db.datadb + "kb_favourite kb_favourite " + obj_db.nolock + " inner join " + obj_db.datadb + "kb_file kb_file " + obj_db.nolock + " on kb_file.fileid=kb_favourite.objectid " + " inner join " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " on kb_box.box_id=kb_favourite.boxid and kb_favourite.boxid='" + str_boxid.Replace("'", "''") + "') as a " + str_tempwhere + " ) as b where (fendetec_rownum between " + int_startcount + " and " + int_endcount + ")";
                int_errorcode = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.favourite.getdeleteddataset", str_sql);
                int_errorcode = -1;
            }
            return int_errorcode;
        }

        #region IDisposable Members
        public void Dispose()
        {
            // Cleanup code
            Dispose(true);     // Dispose of resources
            // Stops the finalizer from running once managed cleanup is done.
            GC.SuppressFinalize(this);  // Suppress finalization
        }

        // Finalize method called by GC before object is removed
        ~favourite()
        {
            // With false, Dispose does nothing, since all cleanup sits in the true branch.
            Dispose(false);  // Dispose of unmanaged Resources
        }

        // Pass true if Dispose() was explicitly called
        // false if Dispose() was called by Finalize()
        // placed in user-defined method for resource cleaning
        // and freeing
        protected virtual void Dispose(bool disposedStatus)
        {
            // Guards against a second call clearing the dataset again.
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    // The db and user references are only dropped, not disposed.
                    obj_user = null;
                    obj_db = null;

                    if (obj_dataset != null)
                    {
                        // Clear empties the tables before Dispose releases the set.
                        obj_dataset.Clear();
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    this.IsDisposed = true;
                }
            }
        }
        #endregion
    }
}
