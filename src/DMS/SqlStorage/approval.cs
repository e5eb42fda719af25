/*
 * Reads and writes rows of the kb_approval table, building each SQL statement as a string from the
 * db object's datadb prefix and nolock or rowlock text, with single quotes in string arguments
 * doubled. add inserts a new open request, the setresponse overloads mark all rows of a package
 * complete, and loadbypackage or datarow fill the object's private DataSet, which Close and
 * Dispose release. db must be assigned before any data method runs, and loggedinuser before add.
 * Each data method returns the db object's status, where 0 means success, or -1 after it logs a
 * caught exception.
 */
using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.DMS.SqlStorage
{
    public class approval : IDisposable
    {
        Fendetec.Util.karomidb obj_db;
        Fendetec.Security.user obj_user;
        /// <summary>
        /// Current rows of this object: replaced by the query result in loadbypackage or by a
        /// one-row copy in datarow, and disposed by Close and Dispose.
        /// </summary>
        DataSet obj_dataset;
        //cache Dispose call status
        private bool IsDisposed = false;

        public approval()
        {

        }
        public Fendetec.Util.karomidb db
        {
            get
            {
                return obj_db;
            }
            set
            {
                obj_db = value;
            }

        }
        public Fendetec.Security.user loggedinuser
        {
            get
            {
                return obj_user;
            }
            set
            {
                obj_user = value;
            }

        }
        public string selectedcolumns
        {

            get
            {
                // The same list is spliced into the select statements of approvallist, so a column
                // added here must exist in kb_approval; return_date stays empty until a
                // setresponse call fills it.
                return "repository_id,object_id,object_type,event_id,package_id,iscomplete,return_statusid,return_statustext,map_id,initiated_date,return_date";
            }

        }
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            //assign parent dataset
            //clone the parent dataset structure and add object row
            //to the singleton dataset
            obj_dataset = obj_parentdataset.Clone();
            // Clone copies only the schema of the parent set, so ImportRow is needed to bring in
            // the row; for example, row 3 of a five-row parent becomes the only row of table 0
            // here, and later changes to the parent do not reach it.
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        public int loadbypackage(string str_packageid)
        {
            string str_sql = "";
            int int_result = -1;
            try
            {
                // Selects every approval row of the package, not just one; a package started for
                // two objects yields two rows in table 0.
                str_sql = @"select " + selectedcolumns + " from " + obj_db.datadb + @"kb_approval kb_approval" + obj_db.nolock + @" where package_id = '" + str_packageid.Replace("'", "''") + "'";
                int_result = obj_db.GetDataSet(str_sql, out obj_dataset);
                // A non-zero status from GetDataSet is passed straight back; 0 falls through to
                // the final return.
                if (int_result != 0)
                {
                    return int_result;
                }
            }
            catch (Exception e)
            {
                //log error
                obj_db.logerror(e, "Fendetec.Dms.Sqlstorage.approval.add.loadbypackage" , str_sql);
                //return result
                int_result = -1;
            }
            return int_result;
        }
        public int add(string str_repositoryid, string str_objectid, string str_objecttype, string str_eventid, string str_workflowid, int iscomplete, int int_statusid, string str_statustext)
        {
            string str_sql = "";
            int int_result = 0;
            string str_mapid = "";
            try
            {
                // map_id is built from the logged-in user's user_kid, so loggedinuser must be set
                // first; if it is null, the exception is caught and logged, and -1 is returned.
                str_mapid = Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid);
                // The workflow id is stored in package_id, the two ints are written unquoted, the
                // status text goes in as an N'' Unicode literal, and initiated_date comes from the
                // server clock; return_date is left out of the insert.
                str_sql = "insert into " + obj_db.datadb + "kb_approval " + obj_db.rowlock + " (repository_id,object_id,object_type,event_id,package_id,iscomplete,return_statusid,return_statustext,map_id,initiated_date)  values ('" + str_repositoryid.Replace("'", "''") + "','" + str_objectid.Replace("'", "''") + "','" + str_objecttype.Replace("'", "''") + "','" + str_eventid.Replace("'", "''") + "','" + str_workflowid.Replace("'", "''") + "'," + iscomplete + "," + int_statusid + ",N'" + str_statustext.Replace("'", "''") + "','" + str_mapid.Replace("'", "''") + "',getdate())";
                int_result = obj_db.Execute(str_sql);
            }
            catch (Exception e)
            {
                //log error
                obj_db.logerror(e, "Fendetec.Dms.Sqlstorage.approval.add", str_sql);
                //return result
                int_result = -1;
            }
            return int_result;
        }
        public int setresponse(string str_objectid, string str_objecttype, string str_packageid, int int_statusid, string str_statustext)
        {
            string str_sql = "";
            int int_result = 0;
            try
            {
                // Marks every row of the package complete and also rewrites object_id and
                // object_type on all of them, so a package with several rows ends with the same
                // object on each.
                str_sql = "update " + obj_db.datadb + "kb_approval " + obj_db.rowlock + " set object_id='" + str_objectid.Replace("'", "''") + "',object_type='" + str_objecttype.Replace("'", "''") + "',iscomplete=1,return_statusid=" + int_statusid + ",return_statustext=N'" + str_statustext.Replace("'", "''") + "',return_date=getdate() where package_id='" + str_packageid.Replace("'", "''") + "'";
                int_result = obj_db.Execute(str_sql);
            }
            catch (Exception e)
            {
                //log error
                obj_db.logerror(e, "Fendetec.Dms.Sqlstorage.approval.setresponse", str_sql);
                //return result
                int_result = -1;
            }
            return int_result;
        }
        public int setresponse(string str_packageid, int int_statusid, string str_statustext)
        {
            string str_sql = "";
            int int_result = 0;
            try
            {
                // Same update, but the object columns are left as they are; the value returned is
                // the Execute status of this update.
                str_sql = "update " + obj_db.datadb + "kb_approval " + obj_db.rowlock + " set iscomplete=1,return_statusid=" + int_statusid + ",return_statustext=N'" + str_statustext.Replace("'", "''") + "',return_date=getdate() where package_id='" + str_packageid.Replace("'", "''") + "'";
                int_result = obj_db.Execute(str_sql);

                // Runs only after the update and only for non-empty text; setcustomstatus logs its
                // own failures, and its result is not folded into int_result.
                if ((str_statustext != "") && (str_statustext!=null))
                {
                    setcustomstatus(str_packageid,str_statustext);
                }
                
            }
            catch (Exception e)
            {
                //log error
                obj_db.logerror(e, "Fendetec.Dms.Sqlstorage.approval.setresponse", str_sql);
                //return result
                int_result = -1;
            }
            return int_result;
        }
        private int setcustomstatus(string str_packageid, string str_status)
        {
            string str_sql = "";
            DataSet obj_resultset = null;
            int int_result = 0;
            try
            {
                // Only rows whose object_type is the string '2002' are picked, and their object_id
                // is used below as an sqlfile id.
                str_sql = @"select object_id from " + obj_db.datadb + @"kb_approval kb_approval" + obj_db.nolock + @" where package_id = '" + str_packageid.Replace("'", "''") + "' and object_type='2002'";
                int_result = obj_db.GetDataSet(str_sql, out obj_resultset);

                if (obj_resultset!=null)
                {
                    // Each matching row gets its own sqlfile, which shares this object's db and
                    // user, is loaded by id, is given the status text and is then disposed; three
                    // rows mean three load-and-update rounds.
                    for (int item = 0; item < obj_resultset.Tables[0].Rows.Count; item++)
                    {
                        string strfile_id = obj_resultset.Tables[0].Rows[item][0].ToString();
                        Fendetec.DMS.SqlStorage.sqlfile obj_sqlfile = new sqlfile();
                        obj_sqlfile.db = this.obj_db;
                        obj_sqlfile.loggedinuser = obj_user;

                        obj_sqlfile.load(strfile_id);
                        obj_sqlfile.updatecustomstatus(str_status);
                        obj_sqlfile.Dispose();

                    }
                    obj_resultset.Dispose();
                }

            obj_resultset = null;

            }
            catch (Exception e)
            {
                //log error
                obj_db.logerror(e, "Fendetec.Dms.Sqlstorage.approval.setcustomstatus", str_sql);
                //return result
                int_result = -1;
            }
            return int_result;
        }


        //implementing method of IDisposable interface
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);

        }
        /// <summary>
        /// Releases the DataSet without setting IsDisposed, so loadbypackage or datarow can fill
        /// the object again afterwards.
        /// </summary>
        protected void Close()
        {
            if (obj_dataset != null)
            {
                obj_dataset.Dispose();
            }
            obj_dataset = null;
        }
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                // All clean-up sits behind this flag, so the finalizer's Dispose(false) does
                // nothing; IsDisposed is set only on the Dispose() path, which turns repeat calls
                // into no-ops.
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
        ~approval()
        {

            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }
    }
}
