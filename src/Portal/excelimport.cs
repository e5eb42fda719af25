/*
 * Records, reloads and queues one spreadsheet import row of the current tenant. add inserts the
 * row and hands back a second instance loaded with it. updatesettingxml writes the settings and
 * reloads. addtoqueue wraps the loaded row and its settings in an Event document for the adapter
 * queue. Every public method after add reads the loaded DataSet, so db and loggedinuser must be
 * set and the row must have been loaded (through add) before updatesettingxml or addtoqueue is
 * called.
 */
using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Portal
{
    /// <summary>
    /// One spreadsheet import of a workflow form row (portal_excelimport, object type 0023): the
    /// uploaded file, the import template, and the settings xml that the processor reads from the
    /// adapter queue.
    /// </summary>
    public class excelimport : IDisposable
    {
        /// <summary>
        /// Supplies the table prefix, lock hints, tenant id and error log for every query, so it
        /// must be set before any call.
        /// </summary>
        private karomidb obj_db;
        private user obj_user;
        /// <summary>
        /// Holds the single row read by load; it is null before that and after Dispose.
        /// </summary>
        private DataSet obj_dataset;
        private bool IsDisposed = false;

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

        /// <summary>
        /// id returns null while this is false, that is, before load or when load found no row.
        /// </summary>
        private bool ifexists
        {
            get { return obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0; }
        }

        public string id
        {
            get
            {
                if (ifexists)
                {
                    // Column 0 of the select in load is import_id.
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                return null;
            }
        }

        private int load(string str_importid)
        {
            int int_return = -1;
            string str_sql = "";
            try
            {
                // Filtering on tenant_id as well means an id belonging to another tenant loads no
                // row.
                str_sql = "select import_id,master_id,file_id,fileversion_id,template_id,workitem_id,import_status,package_id,setting_xml,created_by,created_date from " + obj_db.datadb + "portal_excelimport portal_excelimport " + obj_db.nolock + " where import_id=? and tenant_id=?";
                int_return = dbparameters.getdataset(obj_db, str_sql, out obj_dataset, str_importid, obj_db.tenantid);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Portal.excelimport.load", str_sql);
            }
            return int_return;
        }

        /// <summary>
        /// Records a new import and hands it back loaded in obj_import, or null when it failed.
        /// </summary>
        public int add(string str_masterid, string str_fileid, string str_fileversionid, string str_templateid, string str_workitemid, int int_status, string str_packageid, out excelimport obj_import)
        {
            obj_import = null;
            int int_return = -1;
            string str_sql = "";
            try
            {
                // The new import id is derived from the logged-in user's key.
                string str_importid = glbfunctions.getuniquenumber(obj_user.user_kid);
                // setting_xml starts empty and created_date is set by the database;
                // updatesettingxml fills in the settings later.
                str_sql = "insert into " + obj_db.datadb + "portal_excelimport " + obj_db.rowlock + " (import_id,master_id,file_id,fileversion_id,template_id,workitem_id,import_status,package_id,setting_xml,created_by,created_date,tenant_id)"
                    + " values (?,?,?,?,?,?,?,?,'',?,getdate(),?)";
                int_return = dbparameters.execute(obj_db, str_sql, str_importid, str_masterid, str_fileid, str_fileversionid, str_templateid, str_workitemid, int_status, str_packageid, obj_user.user_kid, obj_db.tenantid);
                excelimport obj_new = new excelimport();
                obj_new.db = obj_db;
                obj_new.loggedinuser = obj_user;
                // The insert's code is overwritten here, so the method returns the reload's code,
                // and only obj_import tells whether the row is there.
                int_return = obj_new.load(str_importid);
                if (obj_new.ifexists)
                {
                    obj_import = obj_new;
                }
                else
                {
                    // When no row is found, the unused instance is released and obj_import stays
                    // null.
                    obj_new.Dispose();
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Portal.excelimport.add", str_sql);
            }
            return int_return;
        }

        public int updatesettingxml(string str_settingxml)
        {
            int int_return = -1;
            string str_sql = "";
            try
            {
                str_sql = "update " + obj_db.datadb + "portal_excelimport " + obj_db.rowlock + " set setting_xml=? where import_id=? and tenant_id=?";
                // The update uses id, so the import must already be loaded; its code is replaced
                // by the reload's.
                int_return = dbparameters.execute(obj_db, str_sql, str_settingxml, id, obj_db.tenantid);
                // Reloaded so that addtoqueue sends the new settings.
                int_return = load(id);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Portal.excelimport.updatesettingxml", str_sql);
            }
            return int_return;
        }

        /// <summary>
        /// Queues the import for the processor str_destobjectid, the same way watchlist.addtoqueue
        /// queues a watch job: the row as model followed by the settings xml.
        /// </summary>
        public int addtoqueue(string str_actionid, string str_destobjectid, string str_destobjecttype, string str_desteventid)
        {
            int int_return = -1;
            try
            {
                string str_xform = "";
                // Without a loaded row this access throws; the exception is logged and -1 is
                // returned.
                xform.converttoxform(obj_dataset.Tables[0].Rows[0], "excelimport", out str_xform);
                // The settings xml is placed as it is after the model inside source, so it must be
                // a well-formed fragment; the empty value left by add adds nothing.
                string str_xml = "<Event><source><objectid>" + id + "</objectid><objecttype>" + globalconstants.OBJECT_EXCELIMPORT + "</objecttype><actionid>" + str_actionid
                    + "</actionid><model>" + str_xform + "</model>" + obj_dataset.Tables[0].Rows[0]["setting_xml"] + "</source></Event>";
                Fendetec.Handlers.adapterqueue obj_adapterqueue = new Fendetec.Handlers.adapterqueue();
                obj_adapterqueue.db = obj_db;
                obj_adapterqueue.loggedinuser = obj_user;
                int_return = obj_adapterqueue.add(str_destobjectid, str_destobjecttype, str_desteventid, str_xml);
                obj_adapterqueue.Dispose();
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Portal.excelimport.addtoqueue", "");
            }
            return int_return;
        }

        /// <summary>
        /// Only a Dispose call releases the DataSet and drops the references; the finalizer path
        /// changes nothing, and a second call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_user = null;
                    obj_db = null;
                    if (obj_dataset != null)
                    {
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

        ~excelimport()
        {
            Dispose(false);
        }
    }
}
