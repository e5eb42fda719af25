/*
 * Wraps one watch job row from portal_watchlist, joined with portal_user for the creator's last
 * name. An instance gets its row in one of three ways. load queries by watch id. add inserts a row
 * and loads it into a new instance. datarow copies one row out of a collection's DataSet. Every
 * read property takes a column by position from the first row, so selectedcolumns fixes their
 * meaning. The edit, update and delete methods check ifexists, address the row by the held id and
 * change only the database, not the held row. db and loggedinuser must be set before any database
 * call.
 */
using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Portal
{
    /// <summary>
    /// Summary description for watchlist.
    /// </summary>
    public class watchlist : IDisposable
    {
        /// <summary>
        /// Used for every SQL statement, for error logging and for the storage path in the file
        /// cleanup helpers.
        /// </summary>
        private karomidb obj_db = null;
        /// <summary>
        /// Supplies user_kid as the creator in add and as an ownership condition in delete.
        /// </summary>
        private user obj_user = null;
        /// <summary>
        /// Null until load, add or datarow fills it. Only table 0, row 0 is ever read, so any
        /// further rows are ignored.
        /// </summary>
        private DataSet obj_dataset = null;
        private bool IsDisposed = false;

        public watchlist()
        {
        }

        /// <summary>
        /// gets or sets the database
        /// </summary>
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }
        /// <summary>
        /// gets or sets the current user
        /// </summary>
        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }
        /// <summary>
        /// populates the property using datarow
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Clone copies only the parent's schema, and ImportRow then adds a copy of just this
            // row. The job owns its own one-row DataSet and stays usable after the parent DataSet
            // is disposed.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        /// <summary>
        /// checks if exists
        /// </summary>
        public bool ifexists
        {
            get
            {
                // False when nothing has been loaded or the query returned no row. The getters
                // check it so an unloaded job yields null, 0 or an empty string instead of an
                // index error.
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return (true);
                }
                else
                {
                    return (false);
                }
            }
        }
        /// <summary>
        /// gets the watch id
        /// </summary>
        public string id
        {
            get
            {
                if (ifexists)
                {
                    // Column 0, watch_id. Each getter maps by position, so moving a column in
                    // selectedcolumns shifts every getter after it.
                    return (obj_dataset.Tables[0].Rows[0][0].ToString());
                }
                else
                {
                    return (null);
                }
            }
        }
        /// <summary>
        /// gets the object type of watch job
        /// </summary>
        public string objecttype
        {
            get
            {
                if (ifexists)
                {
                    // Column 1, object_type. delete also uses it as a condition on the row to
                    // remove.
                    return (obj_dataset.Tables[0].Rows[0][1].ToString());
                }
                else
                {
                    return (null);
                }
            }
        }
        /// <summary>
        /// gets the object name of watchjob
        /// </summary>
        public string objectname
        {
            get
            {
                if (ifexists)
                {
                    return (obj_dataset.Tables[0].Rows[0][2].ToString());
                }
                else
                {
                    return (null);
                }
            }
        }

        /// <summary>
        /// gets the user last name of the user who created the watchjob
        /// </summary>
        public string userlastname
        {
            get
            {
                if (ifexists)
                {
                    // Position 3 comes from the joined portal_user row, not from portal_watchlist.
                    return (obj_dataset.Tables[0].Rows[0][3].ToString());
                }
                else
                {
                    return (null);
                }
            }
        }

        /// <summary>
        /// gets the created date of the watchjob
        /// </summary>
        public string createddate
        {
            get
            {
                if (ifexists)
                {
                    // Returns the stored value's ToString text rather than a date, so its format
                    // depends on the column type and the current culture.
                    return (obj_dataset.Tables[0].Rows[0][4].ToString());
                }
                else
                {
                    return (null);
                }
            }
        }

        /// <summary>
        /// gets watch type of the watchjob
        /// </summary>
        public string watchtype
        {
            get
            {
                if (ifexists)
                {
                    return (obj_dataset.Tables[0].Rows[0][5].ToString());
                }
                else
                {
                    return (null);
                }
            }
        }

        /// <summary>
        /// gets inputpath of the watchjob
        /// </summary>
        public string inputpath
        {
            get
            {
                if (ifexists)
                {
                    return (obj_dataset.Tables[0].Rows[0][6].ToString());
                }
                else
                {
                    return (null);
                }
            }
        }
        /// <summary>
        /// gets watch status of the watchjob
        /// </summary>
        public int watchstatus
        {
            get
            {
                if (ifexists)
                {
                    // The column must hold integer text. An empty or non-numeric value makes
                    // Convert.ToInt32 throw FormatException. With no row, the status is 0.
                    return (Convert.ToInt32(obj_dataset.Tables[0].Rows[0][7].ToString()));
                }
                else
                {
                    return (0);
                }
            }
        }

        /// <summary>
        /// gets progress of the watchjob
        /// </summary>
        public int progress
        {
            get
            {
                if (ifexists)
                {
                    // Follows the same rule as watchstatus: the value must be integer text, and 0
                    // is returned when nothing is loaded.
                    return (Convert.ToInt32(obj_dataset.Tables[0].Rows[0][8].ToString()));
                }
                else
                {
                    return (0);
                }
            }
        }

        /// <summary>
        /// gets watch inxml of the watchjob
        /// </summary>
        public string watchxml
        {
            get
            {
                if (ifexists)
                {
                    // Holds the XML that update_xml stored. addtoqueue appends it inside the Event
                    // source exactly as stored.
                    return (obj_dataset.Tables[0].Rows[0][9].ToString());
                }
                else
                {
                    return (null);
                }
            }
        }

        /// <summary>
        /// gets output path property of watchjob
        /// </summary>
        public string outputpath
        {
            get
            {
                if (ifexists)
                {
                    // deletestorage joins this path to the storage folder to find the output file.
                    return (obj_dataset.Tables[0].Rows[0][10].ToString());
                }
                else
                {
                    return (null);
                }
            }
        }

        /// <summary>
        /// gets the error text property of the watchjob
        /// </summary>
        public string errortext
        {
            get
            {
                if (ifexists)
                {
                    return (obj_dataset.Tables[0].Rows[0][11].ToString());
                }
                else
                {
                    return (null);
                }
            }
        }

        /// <summary>
        /// gets the logpath of the watchjob
        /// </summary>
        public string logpath
        {
            get
            {
                if (ifexists)
                {
                    return (obj_dataset.Tables[0].Rows[0][12].ToString());
                }
                else
                {
                    // Unlike most of the string getters, logpath and redirecturl return an empty
                    // string rather than null when nothing is loaded.
                    return ("");
                }
            }
        }

        /// <summary>
        /// gets the outputtype of the watchjob
        /// </summary>
        public int outputtype
        {
            get
            {
                int int_outputtype = 0;
                if (ifexists)
                {
                    // TryParse leaves 0 in int_outputtype when the text is empty or not a number,
                    // so a null column reads as 0 instead of throwing.
                    Int32.TryParse(obj_dataset.Tables[0].Rows[0][13].ToString(), out int_outputtype);
                    return (int_outputtype);
                }
                else
                {
                    return (int_outputtype);
                }
            }
        }

        /// <summary>
        /// Gets the created by
        /// </summary>
        public string createdby
        {
            get
            {
                if (ifexists)
                {
                    // Column 14, the creator's key. delete compares it with the current user
                    // before removing any files.
                    return (obj_dataset.Tables[0].Rows[0][14].ToString());
                }
                else
                {
                    return (null);
                }
            }
        }

        /// <summary>
        /// gets the redirect url
        /// </summary>
        public string redirecturl
        {
            get
            {
                if (ifexists)
                {
                    return (obj_dataset.Tables[0].Rows[0][15].ToString());
                }
                else
                {
                    return ("");
                }
            }
        }

        /// <summary>
        /// adds the watch job to adapter queue
        /// </summary>
        public int addtoqueue(string str_actionid, string str_destobjectid, string str_destobjecttype, string str_desteventid)
        {
            int retval = -1;
            string str_xform = "";
            // Reads Rows[0] directly without checking ifexists, so this needs a loaded job. The
            // held row and the name watch are passed to xform.converttoxform, and the result is
            // placed in the model element.
            xform.converttoxform(obj_dataset.Tables[0].Rows[0], "watch", out str_xform);
            // The event's source carries the job id, the fixed object type 0020, the given action
            // id, the converted row inside model, and the stored watch_xml after it. For id 42 and
            // action A, the text begins
            // <Event><source><objectid>42</objectid><objecttype>0020</objecttype><actionid>A</actionid>.
            string xml = "<Event><source><objectid>" + id + "</objectid><objecttype>" +
                "0020" + "</objecttype><actionid>" + str_actionid + "</actionid><model>" +
                 str_xform + "</model>" + watchxml + "</source></Event>";
            //queue
            Fendetec.Handlers.adapterqueue obj_adapterqueue = new Fendetec.Handlers.adapterqueue();
            obj_adapterqueue.db = obj_db;
            obj_adapterqueue.loggedinuser = obj_user;
            // The queue entry is addressed by the destination object id, type and event id, and
            // its result code is returned unchanged. This method has no catch, so an exception
            // from the conversion or the queue reaches the caller rather than becoming -1.
            retval = obj_adapterqueue.add(str_destobjectid, str_destobjecttype, str_desteventid, xml);
            obj_adapterqueue.Dispose();
            return (retval);
        }

        /// <summary>
        /// gets selected columns
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                // This order is the contract for every getter index: watch_id is 0 and redirecturl
                // is 15, with user_lastname from portal_user at 3. watchlistcol uses this string
                // too, so its queries must also join portal_user under that alias.
                return ("portal_watchlist.watch_id,portal_watchlist.object_type,portal_watchlist.object_name,portal_user.user_lastname,portal_watchlist.created_date," +
                    "portal_watchlist.watch_type,portal_watchlist.input_path,portal_watchlist.watch_status,portal_watchlist.progress,portal_watchlist.watch_xml," +
                    "portal_watchlist.output_path,portal_watchlist.error_text,portal_watchlist.log_path,portal_watchlist.output_type,portal_watchlist.created_by,portal_watchlist.redirecturl");
            }
        }

        /// <summary>
        /// loads the watch job
        /// </summary>
        public int load(string str_watchid)
        {
            string str_sql = "";
            int retval = -1;
            try
            {
                // An inner join with the creator's portal_user row, so a job whose created_by
                // matches no user loads nothing and ifexists stays false. The id condition sits in
                // the join's ON clause with quotes doubled. A null id becomes an empty quoted
                // value.
                str_sql = "Select " + selectedcolumns + " from " + obj_db.datadb + "portal_watchlist portal_watchlist " + obj_db.nolock +
                " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid = portal_watchlist.created_by " +
                " and portal_watchlist.watch_id = '" + (str_watchid == null ? null : str_watchid.Replace("'", "''")) + "'";
                // Replaces the held DataSet. If an exception is thrown, the catch only logs it,
                // and retval keeps its starting -1.
                retval = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception exc)
            {
                obj_db.logerror(exc, "Fendetec.Portal.watchlist.load", str_sql);
            }
            return (retval);
        }

        /// <summary>
        /// adds the watchjob
        /// </summary>
        public int add(string str_objecttype, string str_objectname, string str_watchtype, string str_inputpath, string str_redirecturl, out watchlist obj_watch)
        {
            string str_watchid = "";
            obj_watch = null;
            int retval = -1;
            string str_sql = "";
            try
            {
                // Object type and watch type are checked by ValidateParameter with the argument
                // 30, and each failure returns its own code before anything is written. Object
                // name, input path and redirect url are not checked, and a null one makes Replace
                // throw, which the catch turns into -1.
                if (!glbfunctions.ValidateParameter(str_objecttype, true, true, true, 30))
                {
                    return ((int)errorhandler.errorcode.InvalidWatchObjectType);
                }
                if (!glbfunctions.ValidateParameter(str_watchtype, true, true, true, 30))
                {
                    return ((int)errorhandler.errorcode.InvalidWatchType);
                }
                // The id is generated here from the user's key, not by the database, so it is
                // known for the reload below.
                str_watchid = glbfunctions.getuniquenumber(obj_user.user_kid);
                // Inserts with status 1, progress 0, an empty output path, the database time from
                // getdate(), the creator's key and the tenant id. watch_xml, error_text, log_path
                // and output_type are not listed and take whatever the table supplies.
                str_sql = "Insert into " + obj_db.datadb + "portal_watchlist " + obj_db.rowlock + " (watch_id,object_type,object_name,created_by,created_date,watch_type,input_path,watch_status,progress,output_path,redirecturl,tenant_id) "
                    +
                " Values ('" + str_watchid.Replace("'", "''") + "','" + str_objecttype.Replace("'", "''") + "',N'" + str_objectname.Replace("'", "''") + "','" + obj_user.user_kid + "',getdate(),'" + str_watchtype.Replace("'", "''") + "',N'" + str_inputpath.Replace("'", "''") + "'," +
                "1,0,N'',N'" + str_redirecturl.Replace("'", "''") + "','" + obj_db.tenantid + "')";
                retval = obj_db.Execute(str_sql);
                if (retval != (int)errorhandler.errorcode.Success)
                {
                    return (retval);
                }
                // On success a separate watchlist is created and loaded by the new id, and its
                // load code becomes the result. This instance keeps whatever row it held before.
                obj_watch = new watchlist();
                obj_watch.db = obj_db;
                obj_watch.loggedinuser = obj_user;
                retval = obj_watch.load(str_watchid);
            }
            catch (Exception exc)
            {
                obj_db.logerror(exc, "Fendetec.Portal.watchlist.add", str_sql);
                retval = -1;
            }
            return (retval);
        }

        /// <summary>
        /// adds the watchjob
        /// </summary>
        public int add(string str_objecttype, string str_objectname, string str_watchtype, string str_inputpath, out watchlist obj_watch)
        {
            obj_watch = null;
            int retval = -1;
            try
            {
                // Same as the six-argument add, with an empty redirect url.
                retval = add(str_objecttype, str_objectname, str_watchtype, str_inputpath, "", out obj_watch);
            }
            catch (Exception exc)
            {
                obj_db.logerror(exc, "Fendetec.Portal.watchlist.add", "");
                retval = -1;
            }
            return (retval);
        }

        /// <summary>
        /// edits 
        /// </summary>
        public int edit(string str_watchtype, int int_watchstatus, int int_progress)
        {
            int retval = -1;
            string str_sql = "";
            try
            {
                if (!ifexists)
                {
                    return (int)(errorhandler.errorcode.WatchJobNotFound);
                }
                if (!glbfunctions.ValidateParameter(str_watchtype, true, true, true, 30))
                {
                    return ((int)errorhandler.errorcode.InvalidWatchType);
                }
                // Status and progress are validated through their text, with 1 and 5 passed to
                // ValidateParameter as the last argument. Each failure returns its own error code.
                if (!glbfunctions.ValidateParameter(int_watchstatus.ToString(), true, true, true, 1))
                {
                    return ((int)errorhandler.errorcode.InvalidWatchStatus);
                }
                if (!glbfunctions.ValidateParameter(int_progress.ToString(), true, true, true, 5))
                {
                    return ((int)errorhandler.errorcode.InvalidWatchProgress);
                }
                // Changes type, status and progress for the held id only. The held DataSet keeps
                // the old values, so the getters show them until the job is loaded again.
                str_sql = "update " + obj_db.datadb + "portal_watchlist " + obj_db.rowlock + " set watch_type = '" + str_watchtype.Replace("'", "''")
                + "',watch_status = " + int_watchstatus + ", progress = " + int_progress + " where watch_id = '" + id + "'";
                retval = obj_db.Execute(str_sql);
            }
            catch (Exception exc)
            {
                obj_db.logerror(exc, "Fendetec.Portal.watchlist.edit", str_sql);
                retval = -1;
            }
            return (retval);
        }

        /// <summary>
        /// updates the watch xml
        /// </summary>
        public int update_xml(string str_watchxml)
        {
            int retval = -1;
            string str_sql = "";
            try
            {
                if (!ifexists)
                {
                    return (int)(errorhandler.errorcode.WatchJobNotFound);
                }
                // Stores the text as a Unicode literal with single quotes doubled. A null argument
                // throws inside Replace, and the catch returns -1.
                str_sql = "update " + obj_db.datadb + "portal_watchlist " + obj_db.rowlock + " set watch_xml = N'" + str_watchxml.Replace("'", "''") + "' where watch_id = '" + id + "'";
                retval = obj_db.Execute(str_sql);
            }
            catch (Exception exc)
            {
                obj_db.logerror(exc, "Fendetec.Portal.watchlist.update_xml", str_sql);
                retval = -1;
            }
            return (retval);
        }

        /// <summary>
        /// updates the status
        /// </summary>
        public int updatestatus(int int_watchstatus, int int_progress, string str_errortext)
        {
            int retval = -1;
            string str_sql = "";
            try
            {
                if (!ifexists)
                {
                    return (int)(errorhandler.errorcode.WatchJobNotFound);
                }
                // Sets status, progress and error text only. output_path and log_path keep their
                // stored values.
                str_sql = "update " + obj_db.datadb + "portal_watchlist " + obj_db.rowlock + " set watch_status=" + int_watchstatus + ",progress=" + int_progress + ",error_text=N'" + str_errortext.Replace("'", "''")
                                + "'  where watch_id = '" + id + "'";
                retval = obj_db.Execute(str_sql);
            }
            catch (Exception exc)
            {
                obj_db.logerror(exc, "Fendetec.Portal.watchlist.updatestatus", str_sql);
                retval = -1;
            }
            return (retval);
        }

        /// <summary>
        /// updates the status
        /// </summary>
        public int updatestatus(int int_watchstatus, int int_progress, string str_errortext, string str_outputpath, string str_logpath)
        {
            int retval = -1;
            string str_sql = "";
            try
            {
                if (!ifexists)
                {
                    return (int)(errorhandler.errorcode.WatchJobNotFound);
                }
                // Also replaces output_path and log_path. All three strings must be non-null, or
                // Replace throws and -1 is returned.
                str_sql = "update " + obj_db.datadb + "portal_watchlist " + obj_db.rowlock + " set watch_status=" + int_watchstatus + ",progress=" + int_progress + ",error_text=N'" + str_errortext.Replace("'", "''") +
                "',output_path = N'" + str_outputpath.Replace("'", "''") + "',log_path = N'" + str_logpath.Replace("'", "''") + "' where watch_id = '" + id + "'";
                retval = obj_db.Execute(str_sql);
            }
            catch (Exception exc)
            {
                obj_db.logerror(exc, "Fendetec.Portal.watchlist.updatestatus", str_sql);
                retval = -1;
            }
            return (retval);
        }

        /// <summary>
        /// updates the status
        /// </summary>
        public int updatestatus(int int_watchstatus, int int_progress, string str_errortext, string str_outputpath, string str_logpath,int int_outputtype,string str_objectname)
        {
            int retval = -1;
            string str_sql = "";
            try
            {
                if (!ifexists)
                {
                    return (int)(errorhandler.errorcode.WatchJobNotFound);
                }
                // The widest variant: it also sets output_type and replaces object_name, which add
                // first stored.
                str_sql = "update " + obj_db.datadb + "portal_watchlist" + obj_db.rowlock + "set watch_status=" + int_watchstatus + ",progress=" + int_progress + ",error_text=N'" + str_errortext.Replace("'", "''") +
                "',output_path=N'" + str_outputpath.Replace("'", "''") + "',log_path=N'" + str_logpath.Replace("'", "''") + "',output_type=" + int_outputtype + ",object_name=N'" + str_objectname.Replace("'", "''") + "' where watch_id = '" + id + "'";
                retval = obj_db.Execute(str_sql);
            }
            catch (Exception exc)
            {
                obj_db.logerror(exc, "Fendetec.Portal.watchlist.updatestatus", str_sql);
                retval = -1;
            }
            return (retval);
        }

        /// <summary>
        /// deletes the storage file
        /// </summary>
        private void deletestorage()
        {
            string _storagefolder;
            try
            {
                // The folder text and outputpath are joined directly with no separator added. With
                // folder C:\store and outputpath \a.zip, the file is C:\store\a.zip.
                _storagefolder = obj_db.serverconfig.watchliststoragepath();
                string str_name = _storagefolder + outputpath;
                if (System.IO.File.Exists(str_name))
                {
                    System.IO.File.Delete(str_name);
                }
            }
            catch (Exception exc)
            {
                // Failures are logged through errorlogger rather than obj_db, and they do not
                // change the result that delete returns.
                errorlogger.logerror(exc);
            }
        }

        /// <summary>
        /// deletes the logs
        /// </summary>
        private void deletelog()
        {
            try
            {
                // The log folder is named after the job id under the storage path, with a
                // backslash inserted; id 42 gives <storage>\42. Passing true to Directory.Delete
                // removes the folder together with everything in it.
                string str_name = obj_db.serverconfig.watchliststoragepath() + @"\" + id;
                if (System.IO.Directory.Exists(str_name))
                {
                    System.IO.Directory.Delete(str_name, true);
                }
            }
            catch (Exception exc)
            {
                errorlogger.logerror(exc);
            }
        }

        /// <summary>
        /// deletes the watchjob
        /// </summary>
        public int delete()
        {
            string str_sql = "";
            int retval = -1;
            try
            {
                if (!ifexists)
                {
                    return (int)(errorhandler.errorcode.WatchJobNotFound);
                }
                // The row is removed only if it was created by the logged-in user and still has
                // the held object type. Otherwise the statement matches no row.
                str_sql = "delete from " + obj_db.datadb + "portal_watchlist " + obj_db.rowlock + "where watch_id ='" + id + "' and created_by='" + obj_user.user_kid + "' and object_type='" + objecttype + "'";

                retval = obj_db.Execute(str_sql);
                // Files are removed only when the delete reports Success and the held created_by
                // equals the current user's key, compared ignoring case. File errors are logged
                // inside the helpers and leave retval unchanged.
                if (retval == (int)errorhandler.errorcode.Success && string.Equals(createdby, obj_user.user_kid.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    deletestorage();
                    deletelog();
                }
            }
            catch (Exception exc)
            {
                obj_db.logerror(exc, "Fendetec.Portal.watchlist.delete", str_sql);
                retval = -1;
            }
            return (retval);
        }

        /// <summary>
        /// updates the input path
        /// </summary>
        public int updateinputpath(string str_inputpath)
        {
            int retval = -1;
            string str_sql = "";
            try
            {
                if (!ifexists)
                {
                    return (int)(errorhandler.errorcode.WatchJobNotFound);
                }
                // Only input_path changes. A null argument throws in Replace, giving -1.
                str_sql = "update " + obj_db.datadb + "portal_watchlist " + obj_db.rowlock + " set input_path = N'" + str_inputpath.Replace("'", "''") + "' where watch_id = '" + id + "'";
                retval = obj_db.Execute(str_sql);
            }
            catch (Exception exc)
            {
                obj_db.logerror(exc, "Fendetec.Portal.watchlist.updateinputpath", str_sql);
                retval = -1;
            }
            return (retval);
        }
        /// <summary>
        /// adds watchjob download
        /// </summary>
        public int addwatchdownload(string str_objectid, string str_objecttype, string str_repositoryid)
        {
            int retval = -1;
            string str_sql = "";
            try
            {
                // This method does not check ifexists. It reads id directly, so on an unloaded job
                // id is null, Replace throws and the catch returns -1. Object type and object id
                // are each validated with the argument 30 and have their own error codes.
                if (!glbfunctions.ValidateParameter(str_objecttype, true, true, true, 30))
                {
                    return ((int)errorhandler.errorcode.InvalidWatchObjectType);
                }
                if (!glbfunctions.ValidateParameter(str_objectid, true, true, true, 30))
                {
                    return ((int)errorhandler.errorcode.InvalidWatchObjectId);
                }
                str_sql = "Insert into " + obj_db.datadb + "portal_watchlist_down " + obj_db.rowlock + " (watch_id,object_id,object_type,repository_id)"
                    +
                " Values ('" + id.Replace("'", "''") + "','" + str_objectid.Replace("'", "''") + "','" + str_objecttype.Replace("'", "''") + "','" + str_repositoryid.Replace("'", "''") + "')";
                retval = obj_db.Execute(str_sql);
                if (retval != (int)errorhandler.errorcode.Success)
                {
                    return (retval);
                }
            }
            catch (Exception exc)
            {
                obj_db.logerror(exc, "Fendetec.Portal.watchlist.addwatchdownload", str_sql);
                retval = -1;
            }
            return (retval);
        }
        /// <summary>
        /// gets watchlist down object type,repository id and object id
        /// </summary>
        public int getwatchlistdown(out DataSet obj_ds)
        {
            obj_ds = null;
            int retval = -1;
            string str_sql = "";
            try
            {
                if (!ifexists)
                {
                    return ((int)errorhandler.errorcode.WatchJobNotFound);
                }
                // Returns every portal_watchlist_down row linked to the held id, with object_id,
                // object_type and repository_id in that order.
                str_sql = "select object_id,object_type,repository_id from " + obj_db.datadb + "portal_watchlist_down" + obj_db.nolock + "where watch_id='" + id + "'";
                retval = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception exc)
            {
                obj_db.logerror(exc, "Fendetec.Portal.watchlist.getwatchlistdown", str_sql);
                retval = -1;
            }
            return (retval);
        }
        /// <summary>
        /// gets the watchlist down entry
        /// </summary>
        public int getwatchfileid(out string str_fileid)
        {
            str_fileid = "";
            int retval = -1;
            string str_sql = "";
            try
            {
                if (!ifexists)
                {
                    return ((int)errorhandler.errorcode.WatchJobNotFound);
                }
                str_sql = "select object_id from " + obj_db.datadb + "portal_watchlist_down" + obj_db.nolock + "where watch_id='" + id + "'";
                // Reads column 0, object_id, through GetSingleValue. When the job is not loaded,
                // str_fileid stays empty and WatchJobNotFound is returned.
                retval = obj_db.GetSingleValue(str_sql, 0, out str_fileid);
            }
            catch (Exception exc)
            {
                obj_db.logerror(exc, "Fendetec.Portal.watchlist.getwatchlistdown", str_sql);
                retval = -1;
            }
            return (retval);
        }
        /// <summary>
        /// Disposes the objects
        /// </summary>
        /// <param name="disposedStatus"></param>
        protected virtual void Dispose(bool disposedStatus)
        {
            // Only an explicit call releases the held DataSet and clears the references.
            // Finalization passes false and does nothing here.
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
        /// <summary>
        /// Diposes the property
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Destructor for property
        /// </summary>
        ~watchlist()
        {
            Dispose(false);
        }
    }
}
