/*
 * Loads records of the artwork_transaction table, either by transaction ID or by file version ID,
 * into a private DataSet and exposes the columns of the first returned row as string properties.
 * The db property must be set before any query method is called, and every property returns null
 * until a load finds at least one row. GetServiceTenants runs a separate join query that hands its
 * result back through an out parameter, so it neither reads nor replaces the loaded record.
 * Disposing releases the cached DataSet but leaves the db object to its owner.
 */
using System;
using System.Data;
using Fendetec.Util;

namespace Fendetec.Artwork
{
    public class ArtworkTransaction : IDisposable
    {
        public ArtworkTransaction()
        {
        }

        /// <summary>
        /// Every query method reads this. If it is still null, the query throws inside the try
        /// block, the error is logged and the method returns -1.
        /// </summary>
        private karomidb obj_db;
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        /// <summary>
        /// Holds the result of the most recent load. Each load method sets it to null before
        /// querying, and each record property reads it.
        /// </summary>
        private DataSet obj_dataset;

        /// <summary>
        /// Both load queries select this column list, and each record property reads one of these
        /// column names, so a column renamed here must also be renamed in its property.
        /// </summary>
        private string selectedcolumns
        {
            get
            {
                return "file_versionid,transaction_id,filetoken_id,status,startdate,enddate,error_no,error_text,log_text";
            }
        }
        /// <summary>
        /// True only when a load has filled the DataSet and its first table has at least one row.
        /// It gates every record property below.
        /// </summary>
        public bool ifexists
        {
            get
            {
                bool exist = false;

                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    exist = true;
                }

                return exist;
            }
        }

        /// <summary>
        /// Each record property reads only the first row, even when the query matched several. It
        /// returns null when nothing is loaded and an empty string when the column holds DBNull.
        /// </summary>
        public string VersionID
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0]["file_versionid"].ToString();
                }

                return null;
            }
        }

        public string transactionid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0]["transaction_id"].ToString();
                }

                return null;
            }
        }

        public string FileTokenID
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0]["filetoken_id"].ToString();
                }

                return null;
            }
        }

        public string FileStatus
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0]["status"].ToString();
                }

                return null;
            }
        }

        public string StartDate
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0]["startdate"].ToString();
                }

                return null;
            }
        }

        public string EndDate
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0]["enddate"].ToString();
                }

                return null;
            }
        }

        public string ErrorNo
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0]["error_no"].ToString();
                }

                return null;
            }
        }

        public string ErrorText
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0]["error_text"].ToString();
                }

                return null;
            }
        }

        public string LogText
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0]["log_text"].ToString();
                }

                return null;
            }
        }

        /// <summary>
        /// Returns the count that GetDataSet reports, or -1 when an exception was caught and
        /// logged. On failure no record is loaded.
        /// </summary>
        public int LoadByTransaction(string str_transactionID)
        {
            string str_query = "";
            // Clearing the DataSet first means a failed or empty load reports ifexists as false
            // instead of still showing the previously loaded record.
            obj_dataset = null;
            int rows = -1;

            try
            {
                // Each single quote in the ID is doubled so the value stays inside its quoted
                // literal. For example, ab'c becomes 'ab''c'.
                str_query = " select " + selectedcolumns + " from " + obj_db.datadb +
                "artwork_transaction artwork_transaction " + obj_db.nolock + " where transaction_id='" + str_transactionID.Replace("'", "''") + "'";
                rows = obj_db.GetDataSet(str_query, out obj_dataset);
            }
            catch (Exception exception)
            {
                errorlogger.logerror(exception, "karomiartwork.ArtworkTransaction.LoadByTransaction");
            }

            return rows;
        }

        /// <summary>
        /// Works the same way as LoadByTransaction but filters on file_versionid. It replaces
        /// whatever record was loaded before.
        /// </summary>
        public int LoadByFileVersion(string str_fileversionID)
        {
            string str_query = "";
            int rows = -1;
            obj_dataset = null;

            try
            {
                str_query = " select " + selectedcolumns + " from " + obj_db.datadb +
                    "artwork_transaction artwork_transaction " + obj_db.nolock + " where file_versionid='" + str_fileversionID.Replace("'", "''") + "'";
                rows = obj_db.GetDataSet(str_query, out obj_dataset);
            }
            catch (Exception exception)
            {
                errorlogger.logerror(exception, "karomiartwork.ArtworkTransaction.LoadByFileVersion");
            }

            return rows;
        }

        /// <summary>
        /// The result goes to the caller through TenantDs, which is null if the query throws, and
        /// the return value is the row count or -1 on error.
        /// </summary>
        public int GetServiceTenants(string TenantdbID, int ServiceStatus, out DataSet TenantDs)
        {
            string str_query = "";
            int rows = -1;
            TenantDs = null;

            try
            {
                // The joins go from transaction to service status (matching ServiceStatus) to file
                // version, file, the user who added the file, and that user's tenant (matching
                // TenantdbID and required to be activated). Distinct removes duplicates when one
                // tenant has several matching transactions.
                str_query = "select distinct tenant_db.tenant_id,tenant_db.localeid,tenant_db.locale,tenant_db.storage_path,tenant_db.title,tenant_db.service_user" +
                    " from " + obj_db.datadb + "artwork_transaction artwork_transaction " + obj_db.nolock + " inner join " + obj_db.datadb + "artwork_servicestatus artwork_servicestatus " + obj_db.nolock + " on artwork_transaction.transaction_id=artwork_servicestatus.transaction_id and artwork_servicestatus.service_status=" + ServiceStatus +
                    " inner join " + obj_db.datadb + "kb_version kb_version " + obj_db.nolock + " on artwork_transaction.file_versionid=kb_version.versionid inner join " + obj_db.datadb + "kb_file kb_file " + obj_db.nolock + " on kb_version.fileid=kb_file.fileid" +
                    " inner join " + obj_db.datadb + "portal_user portal_user " + obj_db.nolock + " on kb_file.addedby=portal_user.user_kid inner join " + obj_db.datadb + "tenant_db tenant_db " + obj_db.nolock + " on portal_user.tenant_id=tenant_db.tenant_id and tenant_db.tenantdbid='" + TenantdbID.Replace("'", "''") + "' inner join " + obj_db.datadb + "tenant_master tenant_master " + obj_db.nolock + " on portal_user.tenant_id = tenant_master.tenant_id and tenant_master.tenant_isactivated=1";
                rows = obj_db.GetDataSet(str_query, out TenantDs);
            }
            catch (Exception exception)
            {
                errorlogger.logerror(exception, "karomiartwork.ArtworkTransaction.GetServiceTenants");
            }

            return rows;
        }

        #region Disposable part

        private bool IsDisposed = false;

        /// <summary>
        /// Only an explicit Dispose clears and releases the cached DataSet. IsDisposed is set only
        /// on that path, so repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    if (obj_dataset != null)
                    {
                        obj_dataset.Clear();
                        obj_dataset.Dispose();
                    }

                    obj_dataset = null;
                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer passes false, so it releases nothing itself, because the DataSet is a
        /// managed object.
        /// </summary>
        ~ArtworkTransaction()
        {
            Dispose(false);
        }

        #endregion
    }
}
