/*
 * Wraps a single kb_file_viewer row and lists all viewers. Once db is set, load or datarow fills a
 * private one-row DataSet. The id, name and url getters read from that row by column position, in
 * the order selectedcolumns gives. getviewerlist returns its own DataSet for the caller to
 * dispose.
 */
using System;
using System.Linq;
using System.Data;

namespace Fendetec.DMS
{
    /// <summary>
    /// Summary  : This file will hold all the controls & methods related to Handling of System Viewer.
    /// </summary>
    public class sysviewer : IDisposable
    {
        #region Variable Declaration

        private Fendetec.Util.karomidb obj_db;
        private Fendetec.Security.user obj_user;
        private DataSet obj_dataset;
        private bool IsDisposed;

        #endregion

        #region Constructor

        public sysviewer()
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
        /// Copies the parent's schema and the given row into a new DataSet, so this viewer stays
        /// usable after the parent is disposed.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// False before any load or when load matched no row; the getters then return null.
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

        public string name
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

        public string url
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                return null;
            }
        }


        /// <summary>
        /// The getters read positions 0, 1 and 2, so keep this order in step with them.
        /// </summary>
        public string selectedcolumns
        {
            get
            {

                return "viewer_id,viewer_name,viewer_url";
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Looks up viewer_id as a Unicode string literal with quotes doubled, and replaces any row
        /// loaded before. Errors are logged through Util.errorlogger.
        /// </summary>
        public int load(string str_viewerid)
        {
            string str_sql = "";
            int i_result = -1;

            try
            {
                str_sql = "select " + selectedcolumns + " from " + obj_db.defaultdb + "kb_file_viewer" + obj_db.nolock + "where viewer_id=N'" + str_viewerid.Replace("'", "''") + "'";
                i_result = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                Util.errorlogger.logerror(ex);
            }
            return i_result;
        }

        /// <summary>
        /// Lists every viewer sorted by viewer_name, leaving the loaded row untouched.
        /// </summary>
        public int getviewerlist(out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = "";

            int i_result = -1;
            try
            {
                str_sql = "Select " + selectedcolumns + " from " + obj_db.defaultdb + "kb_file_viewer " + obj_db.nolock + " order by viewer_name";
                i_result = obj_db.GetDataSet(str_sql, out obj_ds);

            }
            catch (Exception ex)
            {

                obj_db.logerror(ex, "Fendetec.DMS.sysviewer.getviewerlist", str_sql);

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
        /// Only the disposing path disposes the held DataSet and clears db and user.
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

        ~sysviewer()
        {
            Dispose(false);
        }
    }
}
