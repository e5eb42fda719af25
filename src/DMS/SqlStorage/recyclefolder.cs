/*
 * Holds one recycled folder as a private one-row DataSet, which comes either from load or from
 * datarow copying a row out of a list's DataSet. loadassociated reads repository_id from that row
 * to fill the dmsassociated helper with page config and security. The helper is shared state:
 * Dispose disposes it only when loadassociated created it, and assigning a different helper
 * through the property drops that ownership. Disposal is guarded so that repeated calls do
 * nothing.
 */
using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.DMS.SqlStorage
{
    /// <summary>
    /// One folder in the recycle bin: a kb_folder row with binflag 1 and its kb_bin entry, read
    /// through the alias "folder" that recyclefolderlist's queries use.
    /// </summary>
    public class recyclefolder : IDisposable
    {
        karomidb obj_db;
        user obj_user;
        DataSet obj_dataset;
        dmsassociated obj_associated;
        /// <summary>
        /// True only while obj_associated was created by loadassociated, so Dispose never disposes
        /// a helper that was handed in from outside.
        /// </summary>
        bool initialisation = false;
        bool IsDisposed = false;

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
        public dmsassociated dmsassociated
        {
            get { return obj_associated; }
            // Replacing the helper clears ownership, so after the replacement this object no
            // longer disposes either helper.
            set { if (obj_associated != value) initialisation = false; obj_associated = value; }
        }
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Clone copies only the schema, and ImportRow adds a copy of the single row, so this
            // object owns a one-row table apart from the list's DataSet.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        public string selectedcolumns
        {
            get { return "folder.folderid,folder.folder_name,folder.vpath,folder.parent_folder,folder.box_id,folder.binid,kb_repository.repository_id,kb_repository.repository_name,kb_bin.deletedby,kb_bin.deleteddate"; }
        }
        public int load(string str_folderid)
        {
            try
            {
                // Values bind in order, the folder id first and then the tenant id. The kb_box
                // join keeps out folders of other tenants, and binflag=1 matches only folders that
                // are in the bin.
                return dbparameters.getdataset(obj_db, "select " + selectedcolumns + " from " + obj_db.datadb + "kb_folder folder" + obj_db.nolock +
                    " inner join " + obj_db.datadb + "kb_box kb_box" + obj_db.nolock + " on folder.folderid=? and folder.binflag=1 and folder.box_id=kb_box.box_id and kb_box.tenant_id=?" +
                    " inner join " + obj_db.configdb + "kb_repository kb_repository" + obj_db.nolock + " on folder.repository_id=kb_repository.repository_id" +
                    " inner join " + obj_db.datadb + "kb_bin kb_bin" + obj_db.nolock + " on folder.binid=kb_bin.bin_id and folder.box_id=kb_bin.box_id",
                    out obj_dataset, str_folderid, obj_db.tenantid);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.recyclefolder.load", "");
                // Left null on failure; loadassociated checks for null before it reads
                // repository_id.
                obj_dataset = null;
                return -1;
            }
        }
        /// <summary>Page config of the folder's repository and the security helper, each loaded only when missing.</summary>
        public int loadassociated()
        {
            int ret = 0;
            try
            {
                if (obj_associated == null)
                {
                    obj_associated = new dmsassociated();
                    obj_associated.db = obj_db;
                    obj_associated.loggedinuser = obj_user;
                    initialisation = true;
                }
                // Without a loaded row this step is skipped and ret stays 0, so the security
                // helper below is still loaded.
                if (obj_associated.pageconfig == null && obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                    ret = obj_associated.loadassociated(obj_dataset.Tables[0].Rows[0]["repository_id"].ToString(), "2001");
                // Security loads only when the page config step returned 0 or was skipped.
                if (ret == 0 && obj_associated.dmssecurity == null)
                    ret = obj_associated.loadsecurity();
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.recyclefolder.loadassociated", "");
                ret = -1;
            }
            return ret;
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposedStatus)
        {
            // The guard makes a second call do nothing. The finalizer path (false) touches no
            // managed object and leaves IsDisposed false.
            if (!IsDisposed && disposedStatus)
            {
                if (initialisation && obj_associated != null) obj_associated.Dispose();
                obj_associated = null;
                if (obj_dataset != null) obj_dataset.Dispose();
                obj_dataset = null;
                obj_user = null;
                obj_db = null;
                IsDisposed = true;
            }
        }
        ~recyclefolder()
        {
            // Runs only if Dispose was never called, and releases nothing.
            Dispose(false);
        }
    }
}
