/*
 * Reads and maintains rows of the appl_form_preview table, the same records that clientpreviewform
 * turns into documents, building SQL as strings with single quotes doubled. load or datarow fills
 * a private DataSet with one row joined to its creator's portal_user last name, and the getters
 * read that row by column position. add inserts a new row with a generated id. edit, delete and
 * updatehtml act on the row currently loaded and return 1005 when none is. Other results are the
 * db layer's status, 1004 or 1001 for failed validation, or -1 after a logged exception.
 */
using System;
using System.Data;

namespace Fendetec.Application
{
    public class previewform : IDisposable
    {
        Fendetec.Util.karomidb obj_db = null;
        Fendetec.Security.user obj_loggedinuser = null;
        DataSet obj_dataset = null;
        private bool IsDisposed; 

        public Fendetec.Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }
        public Fendetec.Security.user loggedinuser
        {
            get { return obj_loggedinuser; }
            set { obj_loggedinuser = value; }
        }
        /// <summary>
        /// Clone copies only the schema, so the imported row becomes row 0. The parent's columns
        /// must follow selectedcolumns order.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        public previewform()
        {
        }

        #region Properties
        public string selectedcolumns
        {
            get
            {
                string str_selectionlist = string.Empty;
                // Differs from clientpreviewform by objecttype at position 10, which moves
                // webservice_id to 11 and preview_extension to 12. Every getter below depends on
                // this order.
                str_selectionlist = "preview_name,preview_id,preview_type,"
                + "form_version_id,created_by,portal_user.user_lastname,"
                + "created_date,html_source,typename,assemblypath,"
                + "objecttype,webservice_id,preview_extension ";
                return str_selectionlist;
            }
        }
        #endregion
        /// <summary>
        /// Returns GetDataSet's status. Because of the inner join, a preview whose creator has no
        /// portal_user row loads as not existing.
        /// </summary>
        public int load(string str_previewid)
        {
            string str_sql = "";
            int tint_status = -1;
            try
            {
                str_sql = " Select " + selectedcolumns + " from " + obj_db.configdb + "appl_form_preview appl_form_preview " + obj_db.nolock
                + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock
                + " on appl_form_preview.created_by=portal_user.user_kid where appl_form_preview.preview_id = \'"
                + str_previewid.Replace("'", "''") + "\'";
                tint_status = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception tobj_error)
            {
                obj_db.logerror(tobj_error, "Fendetec.Forms.previewform.load", str_sql);
            }
            return tint_status;
        }
        #region Data Retrival from DataSet
        public bool ifexists
        {
            get
            {
                if ((obj_dataset != null) && (obj_dataset.Tables[0].Rows.Count > 0))
                    return true;
                else
                    return false;
            }
        }

        public string name
        {
            get
            {
                if (ifexists)
                { return obj_dataset.Tables[0].Rows[0][0].ToString(); }
                else
                { return null; }
            }
        }
        public string id
        {
            get
            {
                if (ifexists)
                { return obj_dataset.Tables[0].Rows[0][1].ToString(); }
                else
                { return null; }
            }
        }
        public int previewtype
        {
            get
            {
                int tint_previewtype = 0;
                if (ifexists)
                {
                    // A value that cannot be parsed, or a missing row, gives 0.
                    int.TryParse(obj_dataset.Tables[0].Rows[0][2].ToString(), out tint_previewtype);
                }
                return tint_previewtype;
            }
        }
        public string formversionid
        {
            get
            {
                if (ifexists)
                { return obj_dataset.Tables[0].Rows[0][3].ToString(); }
                else
                { return null; }
            }
        }
        public string createdby
        {
            get
            {
                if (ifexists)
                { return obj_dataset.Tables[0].Rows[0][4].ToString(); }
                else
                { return null; }
            }
        }
        public string userlastname
        {
            get
            {
                if (ifexists)
                { return obj_dataset.Tables[0].Rows[0][5].ToString(); }
                else
                { return null; }
            }
        }
        public string createddate
        {
            get
            {
                if (ifexists)
                { return obj_dataset.Tables[0].Rows[0][6].ToString(); }
                else
                { return null; }
            }
        }
        public string htmlsource
        {
            get
            {
                if (ifexists)
                { return obj_dataset.Tables[0].Rows[0][7].ToString(); }
                else
                { return null; }
            }
        }
        public string typename
        {
            get
            {
                if (ifexists)
                { return obj_dataset.Tables[0].Rows[0][8].ToString(); }
                else
                { return null; }
            }
        }
        public string assemblypath
        {
            get
            {
                if (ifexists)
                { return obj_dataset.Tables[0].Rows[0][9].ToString(); }
                else
                { return null; }
            }
        }
        public string objecttype
        {
            get
            {
                if (ifexists)
                { return obj_dataset.Tables[0].Rows[0][10].ToString(); }
                else
                { return null; }
            }
        }
        public string webserviceid
        {
            get
            {
                if (ifexists)
                { return obj_dataset.Tables[0].Rows[0][11].ToString(); }
                else
                { return null; }
            }
        }
        public string fileextension
        {
            get
            {
                if (ifexists)
                { return obj_dataset.Tables[0].Rows[0][12].ToString(); }
                else
                { return null; }
            }
        }
        #endregion
        /// <summary>
        /// Inserts a preview without html_source, which only updatehtml sets. created_by comes from
        /// the logged-in user and created_date from the database server's getdate().
        /// </summary>
        public int add(string str_prevname, int int_previewtype, string str_formversionid, 
                       string str_typename, string str_assemblypath, string str_objecttype,
                       string str_webserviceid, string str_extension, out string str_previewid)
        {
            int tint_status = -1;
            str_previewid = "";
            string str_sql = "";
            try
            {
                // The new id goes into the out value before validation, so it is filled even when
                // 1004 or 1001 is returned and no row was inserted.
                str_previewid = Fendetec.Util.glbfunctions.getuniquenumber(obj_loggedinuser.user_kid);
                if (!Util.glbfunctions.ValidateParameter(str_prevname, true, true, false, 200))
                { return 1004; }
                if (!Util.glbfunctions.ValidateParameter(str_formversionid, true, false, true, 30))
                { return 1001; }
                // Name, typename and assemblypath are sent as N-prefixed Unicode literals, and
                // preview_type as a quoted number. A null string argument throws inside the try,
                // is logged and gives -1.
                str_sql = " insert into " + obj_db.configdb + "appl_form_preview " + obj_db.rowlock + " (preview_name,preview_id,preview_type,form_version_id,created_by,created_date,typename,assemblypath,objecttype,webservice_id,preview_extension) values " +
                            " (N\'" + str_prevname.Replace("'", "''") + "\',\'" + str_previewid.Replace("'", "''") + "\',\'" + int_previewtype + "\',\'" + str_formversionid.Replace("'", "''") +"\',\'" + obj_loggedinuser.user_kid + "\',getdate(),N\'" +
                            str_typename.Replace("'", "''") + "\',N\'" + str_assemblypath.Replace("'", "''") + "\',\'" + str_objecttype.Replace("'", "''") + "\',\'" + str_webserviceid.Replace("'", "''") + "\',\'" + str_extension.Replace("'", "''") + "\')";
                tint_status = obj_db.Execute(str_sql);
            }
            catch (Exception tobj_error)
            {
                obj_db.logerror(tobj_error, "Fendetec.Forms.previewform.add", str_sql);
            }
            return tint_status;
        }
        /// <summary>
        /// Changes only the name, typename, assembly path, web service id and extension of the
        /// loaded row, matched by its preview_id. obj_dataset is not refreshed, so the getters
        /// return the old values until load runs again.
        /// </summary>
        public int edit(string str_prevname, string  str_typename, string str_assemblypath,
                        string str_webserviceid,string str_extension)
        {
            int tint_status = -1;
            string str_sql = "";
            try
            {
                if (!this.ifexists)
                { return 1005; }
                if (!Util.glbfunctions.ValidateParameter(str_prevname, true, true, false, 200))
                { return 1004; }
                str_sql = " update " + obj_db.configdb + "appl_form_preview " + obj_db.rowlock + " set preview_name=N\'" + str_prevname.Replace("'", "''") + "\',typename=N\'" + str_typename.Replace("'", "''") + "\',assemblypath=N\'" + str_assemblypath.Replace("'", "''") + "\',webservice_id=N\'" + str_webserviceid.Replace("'", "''") + "\',preview_extension=N\'"+str_extension.Replace("'", "''")+"\'  where preview_id = \'" + this.id.Replace("'", "''") + "\'";
                tint_status = obj_db.Execute(str_sql);
            }
            catch (Exception tobj_error)
            {
                obj_db.logerror(tobj_error, "Fendetec.Forms.previewform.edit", str_sql);
            }
            return tint_status;
        }
        /// <summary>
        /// Deletes rows of portal_msg_email_tempattach whose object_id is this preview's id first,
        /// and returns that status if it is non-zero. The preview row is deleted only after that
        /// step succeeds. The loaded DataSet still reports the deleted row afterwards.
        /// </summary>
        public int delete()
        {
            int tint_status = -1;
            string str_sql = "";
            try
            {
                if (!this.ifexists)
                { return 1005; }
                str_sql = "delete from " + obj_db.configdb + "portal_msg_email_tempattach " + obj_db.rowlock + " where object_id=\'" + this.id.Replace("'", "''") + "\'";
                tint_status = obj_db.Execute(str_sql);
                if (tint_status != 0)
                { return tint_status; }
                str_sql = "delete from " + obj_db.configdb + "appl_form_preview " + obj_db.rowlock + " where preview_id = \'" + this.id.Replace("'", "''") + "\'";
                tint_status = obj_db.Execute(str_sql);
            }
            catch (Exception tobj_error)
            {
                obj_db.logerror(tobj_error, "Fendetec.Forms.previewform.delete", str_sql);
            }
            return tint_status;
        }
        /// <summary>
        /// Replaces only html_source of the loaded preview. This is the column that
        /// clientpreviewform's HTML path reads as its template.
        /// </summary>
        public int updatehtml(string str_htmlsource)
        {
            int tint_status = -1;
            string str_sql = "";
            try
            {
                if (!this.ifexists)
                { return 1005; }
                str_sql = " update " + obj_db.configdb + "appl_form_preview " + obj_db.rowlock + " set html_source=N\'" + str_htmlsource.Replace("'", "''") + "\' where preview_id = \'" + this.id.Replace("'", "''") + "\'";
                tint_status = obj_db.Execute(str_sql);
            }
            catch (Exception tobj_error)
            {
                obj_db.logerror(tobj_error, "Fendetec.Forms.previewform.updatehtml", str_sql);
            }
            return tint_status;
        }
        #region IDisposable Members
        /// <summary>
        /// Follows the same pattern as clientpreviewform: only Dispose(true) clears the references,
        /// disposes the DataSet and sets IsDisposed.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    this.obj_loggedinuser = null;
                    this.obj_db = null;
                    if (obj_dataset != null)
                    { this.obj_dataset.Dispose(); }
                    this.obj_dataset = null;
                    this.IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
