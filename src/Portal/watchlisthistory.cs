/*
 * Stores watch entries in the log database's portal_watchlist_history table, keeping one entry for
 * each object id and type. load or datarow puts a single row in a private DataSet, and the
 * read-only properties read it by column position in selectedcolumns order; delete works only on a
 * row loaded this way. add validates its inputs, refuses a second entry for the same object and
 * type, and stamps the new row with loggedinuser's user_kid, so db and loggedinuser must both be
 * set first. Each method returns 0 on success or a numeric code, and a caught exception is logged
 * through the db and returned as -1.
 */
using Fendetec.Util;
using System;
using System.Data;

namespace Fendetec.Portal
{
    public class watchlisthistory : IDisposable
    {
        /// <summary>
        /// Database helper supplied through db; every query and log write uses it, and Dispose only
        /// drops the reference.
        /// </summary>
        private Fendetec.Util.karomidb obj_db;
        /// <summary>
        /// Logged-in user supplied by the caller; add reads its user_kid both to make the watch id
        /// and to fill created_by.
        /// </summary>
        private Fendetec.Security.user obj_user;
        private DataSet obj_dataset;
        private Boolean IsDisposed;

        public watchlisthistory()
        {

        }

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

        /// <summary>
        /// Clone copies only the schema, and ImportRow adds the single row, so an entry taken from
        /// a list needs no further query.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref  DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        public Boolean ifexists
        {
            get
            {
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                    return true;
                else
                    return false;
            }
        }

        public string selectedcolumns
        {
            get
            {
                // The column order fixes each getter's index: watch_id is 0, watch_status is 8,
                // progress is 9 and output_path is 11.
                return "watch_id,object_id,object_type,object_name,created_by,created_date,watch_type,input_path,watch_status,progress,watch_xml,output_path";
            }
        }

        public int load(string str_watchid)
        {
            string str_sql = "";
            int int_flag = -1;
            try
            {
                // The watch id's quotes are doubled so it stays inside the literal; a missing id
                // leaves an empty table, and ifexists is then false.
                str_sql = "Select " + this.selectedcolumns + " from " + obj_db.logdb + "portal_watchlist_history portal_watchlist_history " + obj_db.nolock + " where watch_id = '" + str_watchid.Replace("'", "''") + "'";
                int_flag = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.watchlisthistory.load", str_sql);
            }
            return int_flag;
        }

        public string id
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                else
                    return null;

            }
        }


        public string objectid
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                else
                    return null;

            }
        }

        public string objecttype
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                else
                    return null;

            }
        }

        public string objectname
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                else
                    return null;

            }
        }

        public string createdby
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                else
                    return null;

            }
        }

        public string createddate
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][5].ToString();
                else
                    return null;

            }
        }

        public string watchtype
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][6].ToString();
                else
                    return null;

            }
        }

        public string inputpath
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][7].ToString();
                else
                    return null;

            }
        }

        /// <summary>
        /// Convert.ToInt32 on the cell's text throws a FormatException when the column is empty or
        /// DBNull; progress behaves the same way.
        /// </summary>
        public int watchstatus
        {
            get
            {
                if (ifexists)
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][8].ToString());
                else
                    return 0;

            }
        }

        public int progress
        {
            get
            {
                if (ifexists)
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][9].ToString());
                else
                    return 0;

            }
        }

        public string watchxml
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][10].ToString();
                else
                    return null;

            }
        }

        public string outputpath
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][11].ToString();
                else
                    return null;

            }
        }

        public int add(string str_objectid, string str_objecttype, string str_objectname, string str_watchtype, string str_inputpath, int int_watchstatus, int int_progress, string str_watchxml, string str_outputpath, out string str_watchid)
        {
            str_watchid = "";
            int int_flag = -1;
            string str_sql = "";
            string str_count = "";
            try
            {

                // Each input is checked in turn, and the first one that fails returns its own
                // code, from 302003 for the object id to 302010 for the output path. The status is
                // checked through its text form, while progress and the watch XML are not checked.
                if (!glbfunctions.ValidateParameter(str_objectid, true, true, true, 30))
                    return 302003;
                if (!glbfunctions.ValidateParameter(str_objecttype, true, true, true, 30))
                    return 302004;
                if (!glbfunctions.ValidateParameter(str_objectname, true, true, true, 250))
                    return 302005;
                if (!glbfunctions.ValidateParameter(str_watchtype, true, true, true, 30))
                    return 302006;
                if (!glbfunctions.ValidateParameter(str_inputpath, true, true, true, 500))
                    return 302007;
                if (!glbfunctions.ValidateParameter(int_watchstatus.ToString(), true, true, true, 1))
                    return 302008;
                if (!glbfunctions.ValidateParameter(str_outputpath, true, true, true, 500))
                    return 302010;

                str_sql = "select count(*) from " + obj_db.logdb + "portal_watchlist_history " + obj_db.nolock + " where object_id = '" + str_objectid.Replace("'", "''") + "' and object_type='" + str_objecttype.Replace("'", "''") + "'";
                int_flag = obj_db.GetSingleValue(str_sql, 0, out str_count);
                if (int_flag != 0)
                {
                    return int_flag;
                }
                // Any existing row for the same object id and type rejects the add with 302001
                // before a watch id is made.
                if (Convert.ToInt32(str_count) > 0)
                {
                    return 302001;
                }                
                // The new id comes from getuniquenumber seeded with the logged-in user's kid, so
                // loggedinuser must be set or this line throws and the method returns -1.
                str_watchid = glbfunctions.getuniquenumber(obj_user.user_kid);
                // Text columns that may hold Unicode (name, paths and XML) use N literals, and
                // created_date is taken from the database clock.
                str_sql = "Insert into " + obj_db.logdb + "portal_watchlist_history " + obj_db.rowlock + " (watch_id,object_id,object_type,object_name,created_by,created_date,watch_type,input_path,watch_status,progress,watch_xml,output_path) Values (" +
                    "'" + str_watchid.Replace("'", "''") + "'," +
                    "'" + str_objectid.Replace("'", "''") + "'," +
                    "'" + str_objecttype.Replace("'", "''") + "'," +
                    "N'" + str_objectname.Replace("'", "''") + "'," +
                    "'" + obj_user.user_kid + "'," +
                    "getdate()," +
                    "'" + str_watchtype.Replace("'", "''") + "'," +
                    "N'" + str_inputpath.Replace("'", "''") + "'," +
                    "" + int_watchstatus + "," +
                    "" + int_progress + "," +
                    "N'" + str_watchxml.Replace("'", "''") + "'," +
                    "N'" + str_outputpath.Replace("'", "''") + "')";
                int_flag = obj_db.Execute(str_sql);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.watchlisthistory.add", str_sql);
                int_flag = -1;
            }
            return int_flag;
        }

        public int delete()
        {
            string str_sql = "";
            int int_flag = -1;
            try
            {
                // Returns 301002 without touching the table when no entry was loaded first.
                if (!this.ifexists)
                {
                    return 301002;
                }
                str_sql = "delete from " + obj_db.logdb + "portal_watchlist_history " + obj_db.rowlock + " where watch_id ='" + this.id + "'";
                int_flag = obj_db.Execute(str_sql);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.watchlisthistory.delete", str_sql);
                int_flag = -1;
            }
            return int_flag;
        }

        /// <summary>
        /// Releases only on Dispose(true). The finalizer path passes false and does nothing, and
        /// the db and user references are dropped but not disposed.
        /// </summary>
        protected virtual void Dispose(Boolean disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {                   
                    this.obj_user = null;
                    this.obj_db = null;
                    if (this.obj_dataset != null)
                    {
                        this.obj_dataset.Dispose();
                    }
                    this.obj_dataset = null;
                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // The finalizer is no longer needed once Dispose has run.
            GC.SuppressFinalize(this);
        }

        ~watchlisthistory()
        {
            this.Dispose(false);
        }
    }
}
