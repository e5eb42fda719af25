/*
 * Reads, adds and removes the form_view rows of one form, whose id must be set through id before
 * any call and is bound into every statement. Each method builds its SQL with the table prefix and
 * lock hint taken from db. It passes its values for the ? marks in order through dbparameters and
 * returns what that call returns, or -1 when an exception was caught and logged through db
 * together with the failing SQL.
 */
using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Forms
{
    /// <summary>
    /// The views made for a form (its dataset), rows of form_view: form_id, version_id, view_id,
    /// load_status. id is the form id every call works on.
    /// </summary>
    public class formview : IDisposable
    {
        /// <summary>
        /// Supplies the configdb prefix, the nolock and rowlock hints and error logging, so it must
        /// be set before any query method is called.
        /// </summary>
        private karomidb obj_db;
        private user obj_user;
        /// <summary>
        /// Starts empty, so a call made before id is set matches rows whose form_id is the empty
        /// string.
        /// </summary>
        private string str_formid = "";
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

        public string id
        {
            get { return str_formid; }
            set { str_formid = value; }
        }

        /// <summary>
        /// Columns by position: 0 form_id, 1 version_id, 2 view_id, 3 load_status.
        /// </summary>
        public int getviewsbyformid(out DataSet obj_dataset)
        {
            // The out parameter has to be assigned on every path, the catch path included, so it
            // starts as null.
            obj_dataset = null;
            int int_retval = -1;
            string str_sql = "";
            try
            {
                str_sql = "select form_id,version_id,view_id,load_status from " + obj_db.configdb + "form_view form_view " + obj_db.nolock + " where form_id=?";
                int_retval = dbparameters.getdataset(obj_db, str_sql, out obj_dataset, str_formid);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Forms.formview.getviewsbyformid", str_sql);
            }
            return int_retval;
        }

        public int add(string str_formversionid, string str_viewid, int int_loadstatus)
        {
            int int_retval = -1;
            string str_sql = "";
            try
            {
                str_sql = "insert into " + obj_db.configdb + "form_view " + obj_db.rowlock + " (form_id,version_id,view_id,load_status) values (?,?,?,?)";
                // Values follow the column order, with the form id from id first and the load
                // status last.
                int_retval = dbparameters.execute(obj_db, str_sql, str_formid, str_formversionid, str_viewid, int_loadstatus);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Forms.formview.add", str_sql);
            }
            return int_retval;
        }

        /// <summary>
        /// Removes every view of the form.
        /// </summary>
        public int truncate()
        {
            int int_retval = -1;
            string str_sql = "";
            try
            {
                // Matches on form_id alone, so the rows of every version of this form are removed
                // together.
                str_sql = "delete from " + obj_db.configdb + "form_view " + obj_db.rowlock + " where form_id=?";
                int_retval = dbparameters.execute(obj_db, str_sql, str_formid);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Forms.formview.truncate", str_sql);
            }
            return int_retval;
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                // Only the explicit Dispose path drops the references and sets the flag; the
                // finalizer's call with false changes nothing, and repeated Dispose calls return
                // at once.
                if (disposedStatus)
                {
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~formview()
        {
            Dispose(false);
        }
    }
}
