/*
 * Models one row of form_revision and writes a version's revision history. A revision is either
 * filled by revisionlist through datarow, after which the getters read its single row by position,
 * or used as a writer. As a writer, add appends the next-numbered revision and then points
 * form_version.revision_no at it, and delete clears a version's history. The write methods return
 * 0 when no exception was raised and -1 after logging one through db.
 */
using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Forms
{
    /// <summary>
    /// One entry of a form version's revision history, a row of form_revision. Revisions of a
    /// version are numbered 1, 2, 3... and form_version.revision_no points at the latest one.
    /// </summary>
    public class revision : IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        private DataSet obj_dataset;
        private bool IsDisposed = false;

        // Getters read by position: 0 form_version_id, 1 revision_no, 2 comments, 3 user_id.
        internal const string selectedcolumns = "form_revision.form_version_id,form_revision.revision_no,form_revision.comments,form_revision.user_id";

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

        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Clone copies only the schema and ImportRow copies the row into the new table, so
            // this revision keeps its own one-row table. The parent dataset can then be disposed,
            // as revisionlist does.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        private bool ifexists
        {
            // False until datarow has run, so every getter then returns its default: null, or 0
            // for revisionno.
            get { return obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0; }
        }

        public string formversionid
        {
            get { return ifexists ? obj_dataset.Tables[0].Rows[0][0].ToString() : null; }
        }

        public int revisionno
        {
            get { return ifexists ? Convert.ToInt32(obj_dataset.Tables[0].Rows[0][1]) : 0; }
        }

        public string comment
        {
            get { return ifexists ? obj_dataset.Tables[0].Rows[0][2].ToString() : null; }
        }

        public string userid
        {
            get { return ifexists ? obj_dataset.Tables[0].Rows[0][3].ToString() : null; }
        }

        /// <summary>
        /// Adds the next revision of the version and makes it the version's current revision.
        /// </summary>
        public int add(string str_formversionid, string str_userid, string str_comment)
        {
            int int_retval = -1;
            string str_sql = "";
            try
            {
                // The next number is computed inside the insert itself: with no earlier rows max
                // is null and coalesce makes it 0+1 = 1; with revisions 1 to 3 stored, the new one
                // gets 4.
                str_sql = "insert into " + obj_db.configdb + "form_revision " + obj_db.rowlock + " (form_version_id,revision_no,comments,user_id)"
                    + " select ?,coalesce(max(revision_no),0)+1,?,? from " + obj_db.configdb + "form_revision where form_version_id=?";
                // Arguments follow the ? marks: the version id, comment and user id for the
                // inserted columns, then the version id again for the subquery's where clause.
                dbparameters.execute(obj_db, str_sql, str_formversionid, str_comment, str_userid, str_formversionid);

                // Runs after the insert so that max includes the row just added; form_version is
                // matched on version_id with the same id.
                str_sql = "update " + obj_db.configdb + "form_version " + obj_db.rowlock + " set revision_no=(select max(revision_no) from "
                    + obj_db.configdb + "form_revision where form_version_id=?) where version_id=?";
                dbparameters.execute(obj_db, str_sql, str_formversionid, str_formversionid);
                // Set once both statements have run; the values returned by dbparameters.execute
                // are not looked at.
                int_retval = 0;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Forms.revision.add", str_sql);
            }
            return int_retval;
        }

        /// <summary>
        /// Removes the whole revision history of the version.
        /// </summary>
        public int delete(string str_formversionid)
        {
            int int_retval = -1;
            string str_sql = "";
            try
            {
                // Only form_revision rows go; form_version.revision_no keeps whatever number it
                // held.
                str_sql = "delete from " + obj_db.configdb + "form_revision " + obj_db.rowlock + " where form_version_id=?";
                dbparameters.execute(obj_db, str_sql, str_formversionid);
                int_retval = 0;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Forms.revision.delete", str_sql);
            }
            return int_retval;
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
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

        ~revision()
        {
            Dispose(false);
        }
    }
}
