/*
 * Wraps a single kb_sysfolders row and lists folders from that table. After db is set, one folder
 * is filled either by loadbyname or by datarow from a parent DataSet. Its properties then read
 * that row by column position, in the order selectedcolumns gives. The getsysfolderlist overloads
 * return a separate DataSet to the caller and leave the loaded folder unchanged.
 */
using System;
using System.Linq;
using System.Data;

namespace Fendetec.DMS
{
    /// <summary>
    /// Summary  : This file will hold all the controls & methods related to Handling of System Folder.
    /// </summary>
    public class sysfolder : IDisposable
    {
        #region Variable Declaration

        /// <summary>
        /// Queries take table prefixes and the nolock fragment from this handle and log errors
        /// through it.
        /// </summary>
        private Fendetec.Util.karomidb obj_db;
        private Fendetec.Security.user obj_user;
        /// <summary>
        /// Holds at most the one loaded row for the property getters. Null until a load, which
        /// ifexists reports as false.
        /// </summary>
        private DataSet obj_dataset;
        private bool IsDisposed;

        #endregion

        #region Constructor

        public sysfolder()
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

        #endregion

        #region Properties
        
        /// <summary>
        /// Clone copies only the parent's schema, and ImportRow copies the one row into it. The
        /// folder keeps its own one-row table after the parent DataSet is disposed.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// Every getter checks this first, so an unloaded folder or a query with no match gives
        /// null, or -1 for the int properties.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        public string id
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                return null;
            }
        }

        public string foldername
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Reads position 2 (ishidden). No row gives -1, and a value that does not parse gives 0
        /// because TryParse sets 0 on failure. For example, "1" gives 1 and "" gives 0.
        /// </summary>
        public int ishidden
        {
            get
            {
                int i_return = -1;
                if (ifexists)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][2].ToString(), out i_return);
                    return i_return;
                }
                return i_return;
            }
        }

        public string foldertitle
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Reads position 4 (istag) with the same rule: no row gives -1, and unparsable text gives
        /// 0.
        /// </summary>
        public int istag
        {
            get
            {
                int i_return = -1;
                if (ifexists)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][4].ToString(), out i_return);
                    return i_return;
                }
                return i_return;
            }
        }

        public string extension
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][5].ToString();
                }
                return null;
            }
        }

        public string fssuffix
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][6].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Reads position 7 (isrendition), again -1 with no row and 0 when the text will not parse.
        /// </summary>
        public int isrendition
        {
            get
            {
                int i_return = -1;
                if (ifexists)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][7].ToString(), out i_return);
                    return i_return;
                }
                return i_return;
            }
        }


        public string iconurl
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][8].ToString();
                }
                return null;
            }
        }


        /// <summary>
        /// The getters read by position, not by name, so any change to this order must also change
        /// their indexes 0 to 8.
        /// </summary>
        public string selectedcolumns
        {
            get
            {

                return "folder_id,folder_name,ishidden,folder_title,istag,extension,fsuffix,isrendition,icon_url";
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Replaces any row already loaded. The name is matched exactly as a Unicode literal, with
        /// quotes doubled. Errors go to Util.errorlogger, not through db.
        /// </summary>
        public int loadbyname(string str_foldername)
        {
            string str_sql = "";
            int i_result = -1;

            try
            {
                str_sql = "select " + selectedcolumns + " from " + obj_db.defaultdb + "kb_sysfolders" + obj_db.nolock + "where folder_name=N'" + str_foldername.Replace("'", "''") + "'";
                i_result = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                Util.errorlogger.logerror(ex);
            }
            return i_result;
        }


        /// <summary>
        /// The caller owns and disposes obj_ds; it is sorted by folder_title.
        /// </summary>
        public int getsysfolderlist(out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = "";

            int i_result = -1;
            try
            {
                str_sql = "Select " + selectedcolumns + " from " + obj_db.defaultdb + "kb_sysfolders " + obj_db.nolock + " order by folder_title";
                i_result = obj_db.GetDataSet(str_sql, out obj_ds);

            }
            catch (Exception ex)
            {

                obj_db.logerror(ex, "Fendetec.DMS.sysfolder.getsysfolderlist", str_sql);

            }

            return i_result;
        }

        /// <summary>
        /// With true, only rows with isrendition=1 are returned. With false, this gives the same
        /// query as the overload above.
        /// </summary>
        public int getsysfolderlist(bool bool_rendition,out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = "";

            int i_result = -1;
            try
            {
                if (bool_rendition)
                {
                    str_sql = "Select " + selectedcolumns + " from " + obj_db.defaultdb + "kb_sysfolders " + obj_db.nolock + " where isrendition=1 order by folder_title";
                }
                else
                {
                    str_sql = "Select " + selectedcolumns + " from " + obj_db.defaultdb + "kb_sysfolders " + obj_db.nolock + " order by folder_title";
                }
                i_result = obj_db.GetDataSet(str_sql, out obj_ds);

            }
            catch (Exception ex)
            {

                obj_db.logerror(ex, "Fendetec.DMS.sysfolder.getsysfolderlist(bool bool_rendition,out DataSet obj_ds)", str_sql);

            }

            return i_result;
        }

        #endregion

        #region Dispose Code

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the loaded DataSet and clears the db and user references; the finalizer's call
        /// with false does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_db = null;
                    obj_user = null;
                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;

                }
            }
        }

        #endregion

        ~sysfolder()
        {
            Dispose(false);
        }

    }
}
