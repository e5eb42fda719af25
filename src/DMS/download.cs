/*
 * Stores, reads and removes the logged-in user's download entries in the kb_download table, where
 * each row ties a session key (kid) and the user's user_kid to one object id, object type, object
 * name and repository id. Callers must set db and loggedinuser before calling any query method,
 * because every SQL string reads obj_db.datadb, nolock or rowlock and obj_user.user_kid. load or
 * datarow fills the private dataset, and the read-only field properties read from that dataset.
 * The database methods return the status from the karomidb call, and each one returns early on any
 * nonzero value. Exceptions are logged through obj_db.logerror rather than rethrown.
 */
using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;
using System.Data.SqlClient;
using System.Data.Common;
namespace Fendetec.DMS
{
    public class download : IDisposable
    {
        /// <summary>
        /// Database helper that supplies the database prefix, the lock hints, query execution and
        /// error logging. It is null until db is set, so query methods called before that throw
        /// inside their try, are caught, and the logging call in the catch then fails as well.
        /// </summary>
        private karomidb obj_db=null;
        private user obj_user = null;
        /// <summary>
        /// Holds the loaded rows, and the first row of its first table backs kid through
        /// repositoryid. This instance owns the dataset and releases it in Dispose.
        /// </summary>
        private DataSet obj_dataset = null;
        private bool IsDisposed = false;
        public download()
        {
        }
        public karomidb db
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
        public user loggedinuser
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
        /// <summary>
        /// Clone copies only the schema of the parent dataset, and ImportRow then adds a copy of
        /// the one given row. This instance therefore holds a one-row dataset that is separate from
        /// the parent's table. Neither ref argument is reassigned.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        #region respository_fields

        /// <summary>
        /// True only when a dataset is held and its first table has at least one row. Every field
        /// property checks this first, so before load or datarow they return null instead of
        /// throwing.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// The field properties read by column position, not by name. Index 0 through 5 follow the
        /// order of selectedcolumns, so kid is index 0 and repositoryid is index 5.
        /// </summary>
        public string kid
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
        public string userkid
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
        public string objectid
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
        public string objecttype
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
        public string objectname
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                }
                return null;

            }
        }
        public string repositoryid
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
        /// <summary>
        /// This order sets which position each field property reads. If two names here were
        /// swapped, the matching properties would return each other's values.
        /// </summary>
        public string selectedcolumns
        {
            get
            {

                return "kid,user_kid,object_id,object_type,object_name,repository_id";

            }
        }
        #endregion
        /// <summary>
        /// Replaces obj_dataset with the rows that match this kid and the current user, with single
        /// quotes in the kid doubled. When an exception happens before GetDataSet returns, for
        /// example when str_kid is null, the error is logged and -1 is returned.
        /// </summary>
        public int load(string str_kid)
        {
            string str_sql = "";
            int int_retval = -1;
            try
            {
                str_sql = "Select " + selectedcolumns + " from " + obj_db.datadb + "kb_download kb_download " + obj_db.nolock + " where kid = '" + str_kid.Replace("'", "''") + "' and user_kid='" + obj_user.user_kid + "'";
                int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);
                if (int_retval != 0)
                {
                    return int_retval;
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.download.load", str_sql);
            }
            return int_retval;
        }
        /// <summary>
        /// Counts the current user's rows for this kid. On a nonzero status or an exception,
        /// int_itemcount stays 0.
        /// </summary>
        public int getitemcount(string str_kid, out int int_itemcount)
        {
            string str_sql = "";
            int_itemcount = 0;
            string str_count = "";
            int int_retval = -1;
            try
            {
                str_sql = "Select count(*) from " + obj_db.datadb + "kb_download kb_download " + obj_db.nolock + " where kid = '" + str_kid.Replace("'", "''") + "' and user_kid='" + obj_user.user_kid + "'";
                int_retval = obj_db.GetSingleValue(str_sql, 0, out str_count);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                // A count value that does not parse, such as an empty string, leaves the count at
                // 0. The explicit reset repeats what TryParse already does on failure.
                if (!int.TryParse(str_count, out int_itemcount))
                {
                   int_itemcount=0;
                }
             }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.download.getitemcount",str_sql);
            }
            return int_retval;
        }
        /// <summary>
        /// Inserts a row only when no row already matches this kid, user, object id, object type
        /// and repository id. The object name is not part of that check. Calling add twice for the
        /// same object therefore inserts once, and the second call returns the count query's
        /// status. The name goes in as an N'' literal, so non-ASCII characters are kept.
        /// </summary>
        public int add(string str_kid, string str_objectid, string str_objecttype, string str_objectname, string str_repositoryid)
        {
            int int_retval = -1;
            string str_sql = "";
            string str_exists = "";
            try
            {
                str_sql = "select count(*) from " + obj_db.datadb + "kb_download " + obj_db.nolock + " where kid = '" + str_kid.Replace("'", "''") + "' and  user_kid='" + obj_user.user_kid + "' and object_id='" + str_objectid.Replace("'", "''") + "' and object_type='" + str_objecttype.Replace("'", "''") + "' and repository_id='" + str_repositoryid.Replace("'", "''") + "'";
                int_retval = obj_db.GetSingleValue(str_sql, 0, out str_exists);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                // A count string that is not numeric makes Convert.ToInt32 throw. The catch below
                // logs it and returns -1.
                if (Convert.ToInt32(str_exists) == 0)
                {
                    str_sql = "Insert into " + obj_db.datadb + "kb_download "+obj_db.rowlock+" (kid,user_kid,object_id,object_type,object_name,repository_id) " +
                                " Values ('" + str_kid.Replace("'", "''") + "','" + obj_user.user_kid + "','" + str_objectid.Replace("'", "''") + "','" + str_objecttype.Replace("'", "''") + "',N'" + str_objectname.Replace("'", "''") + "','" + str_repositoryid.Replace("'", "''") + "')";
                    int_retval = obj_db.Execute(str_sql);
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.download.add", str_sql);
                int_retval = -1;
            }
            return int_retval;
        }

        /// <summary>
        /// Deletes the current user's rows whose kid differs from the given one, so only this
        /// session's entries remain. For example, if the user has rows under kids A and B, calling
        /// this with A removes the B rows. Errors are logged under the same method name as delete.
        /// </summary>
        public int deleteothersession(string str_kid)
        {
            string str_sql = "";
            int int_retval = -1;
            try
            {
                str_sql = "delete from " + obj_db.datadb + "kb_download " + obj_db.rowlock + " where kid <> '" + str_kid.Replace("'", "''") + "' and user_kid='" + obj_user.user_kid + "'";
                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                {
                    return int_retval;
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.download.delete", str_sql);
                int_retval = -1;
            }
            return int_retval;
        }
        /// <summary>
        /// Deletes the current user's rows for the given kid and returns the Execute status.
        /// </summary>
        public int delete(string str_kid)
        {
            string str_sql = "";
            int int_retval = -1;
            try
            {
                str_sql = "delete from " + obj_db.datadb + "kb_download " + obj_db.rowlock + " where kid = '" + str_kid.Replace("'", "''") + "' and user_kid='" + obj_user.user_kid + "'";
                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                {
                    return int_retval;
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.download.delete", str_sql);
                int_retval = -1;
            }
            return int_retval;
        }
 
        /// <summary>
        /// Turns the rows from getitemsdataset into one empty object element per row. The
        /// attributes id, type and repositoryid come from columns 0, 1 and 3, and object_name at
        /// column 2 is left out. Each value goes through glbfunctions.encodexml. For example, the
        /// row (42, 1, name, 7) gives &lt;objects&gt;&lt;object id="42" type="1" repositoryid="7"
        /// &gt;&lt;/object&gt;&lt;/objects&gt;. On a nonzero status, str_xml stays "" rather than
        /// an empty objects element.
        /// </summary>
        public int getitemsxml(string str_kid,out string str_xml)
        {
            str_xml = "";
            int int_retval = -1;
            DataSet obj_ds = null;
            try
            {
                int_retval = getitemsdataset(str_kid, out obj_ds);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                str_xml = "<objects>";
                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < obj_ds.Tables[0].Rows.Count; i++)
                        {
                            str_xml += "<object id=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][0].ToString()) + "\" " +
                                        "type=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][1].ToString()) + "\" " +
                                        "repositoryid=\"" + glbfunctions.encodexml(obj_ds.Tables[0].Rows[i][3].ToString()) + "\" >";
                            str_xml += "</object>";
                        }
                    }
                    // The dataset is disposed and set to null here, so the finally block disposes
                    // it only when an exception skipped this step.
                    obj_ds.Dispose();
                }
                obj_ds = null;
                str_xml += "</objects>";
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.download.getitemsxml","");
                int_retval = -1;
            }
            finally
            {
                if (obj_ds != null) { obj_ds.Dispose(); }
                obj_ds = null;
            }
            return int_retval;
        }

        /// <summary>
        /// Returns a new dataset that the caller owns and must dispose. Its columns come in the
        /// order object_id, object_type, object_name, repository_id, and getitemsxml depends on
        /// that order. On an exception, obj_ds can stay null while -1 is returned.
        /// </summary>
        public int getitemsdataset(string str_kid, out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = "";
            int int_retval = -1;
            try
            {
                str_sql = "Select object_id,object_type,object_name,repository_id from " + obj_db.datadb + "kb_download kb_download " + obj_db.nolock + " where kid = '" + str_kid.Replace("'", "''") + "' and user_kid='" + obj_user.user_kid + "'";
                int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.download.getitemsdataset", str_sql);
            }
            return int_retval;
        }
        /// <summary>
        /// Only a call with true, from Dispose(), releases the dataset, drops the db and user
        /// references, and marks the instance disposed. After that, later calls do nothing. A call
        /// with false, from the finalizer, changes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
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
                    this.IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Passes false, so the finalizer itself releases nothing.
        /// </summary>
        ~download()
        {
            Dispose(false);
        }
    }
}
