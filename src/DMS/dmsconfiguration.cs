/*
 * Loads one row of kb_config from the configuration database by configid and exposes its version
 * and state columns as strings. A caller sets db, then either calls load or copies a row from an
 * existing result with datarow, and reads the properties afterwards. Each property returns null
 * until a row is present, and an empty string when that column holds a database null.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.DMS
{
    public class dmsconfiguration : IDisposable
    {
        /// <summary>
        /// Database helper that load and its error logging both depend on. It must be set through
        /// db before load, because a null here also fails inside the catch block.
        /// </summary>
        karomidb obj_db;
        user obj_user;
        DataSet obj_dataset;
        private bool IsDisposed = false;

        public dmsconfiguration()
        {

        }

        public karomidb db
        {
            set
            {
                obj_db = value;
            }
            get
            {
                return obj_db;
            }
        }

        public user loggedinuser
        {
            set
            {
                obj_user = value;
            }
            get
            {
                return obj_user;
            }
        }

        /// <summary>
        /// Clone copies only the parent's schema, then ImportRow copies this single row in, so the
        /// object keeps an independent one-row table 0.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }


        /// <summary>
        /// Guard shared by every property. It is false when load has not run, or when the query
        /// matched no row.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public string configid
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0]["configid"].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string version
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0]["version"].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        public string majorversionno
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0]["majorversionno"].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        public string minorversionno
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0]["minorversionno"].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string draft
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0]["draft"].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string checkedout
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0]["checkedout"].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string versionhistory
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0]["versionhistory"].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Replaces obj_dataset with the matching config rows and returns GetDataSet's code. An
        /// exception is logged with the SQL text and turned into -1. A missing configid still
        /// returns normally, with ifexists false.
        /// </summary>
        public int load(string str_configid)
        {
            int int_value = -1;
            string str_sql = string.Empty;

            try
            {
                // The table is read from configdb rather than datadb, and single quotes in the id
                // are doubled before it goes inside the quoted literal.
                str_sql = "Select configid,version,majorversionno,minorversionno,draft,checkedout,versionhistory from " + obj_db.configdb + "kb_config " + obj_db.nolock + " Where configid = '" + (str_configid == null ? null : str_configid.Replace("'", "''")) + "'";
                int_value = obj_db.GetDataSet(str_sql, out obj_dataset);
                if (int_value != 0)
                {
                    return int_value;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.dmsconfiguration.load", str_sql);
                int_value = -1;
            }
            return int_value;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs once, guarded by IsDisposed. Only the disposing branch releases the dataset and
        /// references, so the finalizer's false call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    this.obj_db = null;
                    this.obj_user = null;
                    if (this.obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    this.obj_dataset = null;

                    IsDisposed = true;
                }
            }
        }
        ~dmsconfiguration()
        {
            this.Dispose(false);
        }
    }
}
