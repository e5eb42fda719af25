/*
 * Wraps one row of the archival master table. load or datarow fills a private single-table
 * DataSet, and the read-only properties read fields from its first row by column position, so
 * their indexes must follow the order of selectedcolumns. add inserts a new record and needs
 * loggedinuser set, because the new id is generated from it. edit, updatearchival and delete act
 * on the id of the row already held, so load or datarow must run first. Every database call goes
 * through db, which must be assigned before any method runs. Exceptions are logged through db and
 * reported as -1, and failed checks are reported as codes from 1100 up.
 */
using System;
using System.Data;

namespace Fendetec.Application
{

    public class archival:IDisposable
    {
        /// <summary>
        /// This class handles functionalities associated with Archival
        /// </summary>

        public archival()
        {

        }

        //Database object
        Fendetec.Util.karomidb obj_db;
        //Logged in user object
        Fendetec.Security.user obj_user;
        //Data set to hold the data
        DataSet obj_dataset;

        /// <summary>
        /// Database object used for every query and for error logging. It is never created here, so
        /// it must be set before load, add or any other call.
        /// </summary>
        public Fendetec.Util.karomidb db
        {
            get { return this.obj_db; }
            set { obj_db = value; }
        }

        /// <summary>
        /// User whose user_kid seeds the id generated in add; archivallist copies its own user into
        /// each item it builds.
        /// </summary>
        public Fendetec.Security.user loggedinuser
        {
            get { return this.obj_user; }
            set { obj_user= value; }
        }

        /// <summary>
        /// Column list shared with archivallist so that both queries return the same layout. The
        /// positional getters depend on its order: for example, index 5 is
        /// portal_user.user_lastname. Inserting or reordering a column shifts every getter after
        /// it.
        /// </summary>
        public string selectedcolumns
        {
            get { return "archival_id,applversion_id,archival_name,description,status,portal_user.user_lastname,created_date,object_type,object_id,view_id,destinationtype,folderpath,archivalserver,start_date,end_date,repeat_type,period,period_type,monthly,time,day1,day2,day3,day4,day5,day6,day7,previous_date,next_schedule"; }
        }

        /// <summary>
        /// Replaces the held DataSet with the record whose archival_id matches, inner-joined to
        /// portal_user on created_by. Returns GetDataSet's result, or -1 after logging if an
        /// exception is raised. A record with no matching user row comes back empty, so ifexists is
        /// false.
        /// </summary>
        public int load(string str_archivalid)
        {
            string str_sql = "";
            int int_return = -1;
            try
            {
                str_sql = "select " + this.selectedcolumns + " from " + this.obj_db.configdb + "appl_archival_master appl_archival_master " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid = appl_archival_master.created_by ";
                // Single quotes are doubled before the id goes inside the quoted literal, so an id
                // of ab'c is sent as 'ab''c'.
                str_sql += " where appl_archival_master.archival_id = '" + str_archivalid.Replace("'", "''") + "'";    

                int_return = this.obj_db.GetDataSet(str_sql, out this.obj_dataset);
            }
            catch (Exception cer)
            {
                this.obj_db.logerror(cer, "Fendetec.Application.archival.load", str_sql);
            }
            return int_return;
        }

        /// <summary>
        /// Gives this object its own copy of one row from a list query. Clone copies only the
        /// schema, then ImportRow adds the row, so Tables[0].Rows[0] is that row and the positional
        /// getters work just as after load. The parent DataSet must have been built from
        /// selectedcolumns in the same order. Both parameters are passed by ref, but neither is
        /// reassigned.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            //copy the schema
            this.obj_dataset = obj_parentdataset.Clone();
            //import the row i.e. copy the row
            this.obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// True only when a DataSet is held and its first table has at least one row. Every getter,
        /// and delete, checks it before touching Rows[0].
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (this.obj_dataset != null && this.obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Position 0 is archival_id. edit, updatearchival and delete use this value in their where
        /// clauses, and it is null when no row is held.
        /// </summary>
        public string id
        {
            get
            {
                if (this.ifexists == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        public string applversionid
        {
            get
            {
                if (this.ifexists == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        public string name
        {
            get
            {
                if (this.ifexists == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        public string description
        {
            get
            {
                if (this.ifexists == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Unlike the integer getters below, this uses Convert.ToInt32, so a status stored as empty
        /// or non-numeric text throws instead of reading as 0. With no row held it returns 0.
        /// </summary>
        public int schedulestatus
        {
            get
            {
                if (this.ifexists == true)
                {
                    return Convert.ToInt32(this.obj_dataset.Tables[0].Rows[0][4].ToString());
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Reads position 5, which the join fills with portal_user.user_lastname, so this returns
        /// the creator's last name rather than the created_by value.
        /// </summary>
        public string createdby
        {
            get
            {
                if (this.ifexists == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][5].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        public string createddate
        {
            get
            {
                if (this.ifexists == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][6].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string objecttype
        {
            get
            {
                if (this.ifexists == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][7].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string objectid
        {
            get
            {
                if (this.ifexists == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][8].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string viewid
        {
            get
            {
                if (this.ifexists == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][9].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// TryParse leaves i at 0 when the text is not a whole number, so an empty column reads as
        /// 0, the same as when no row is held. The getters from repeattype to nextschedule follow
        /// the same pattern at positions 15 to 28.
        /// </summary>
        public int destinationtype
        {
            get
            {
                int i = 0;
                if (this.ifexists == true)
                {
                    int.TryParse(this.obj_dataset.Tables[0].Rows[0][10].ToString(), out i);
                    return i;
                }
                else
                {
                    return i;
                }
            }
        }

        public string folderpath
        {
            get
            {
                if (this.ifexists == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][11].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string archivalserver
        {
            get
            {
                if (this.ifexists == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][12].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returned as the stored value's ToString text. updatearchival writes start and end dates
        /// back as quoted strings in whatever form the caller passes.
        /// </summary>
        public string startdate
        {
            get
            {
                if (this.ifexists == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][13].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string enddate
        {
            get
            {
                if (this.ifexists == true)
                {
                    return this.obj_dataset.Tables[0].Rows[0][14].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public int repeattype
        {
            get
            {
                int i = 0;
                if (this.ifexists == true)
                {
                    int.TryParse(this.obj_dataset.Tables[0].Rows[0][15].ToString(), out i);
                    return i;
                }
                else
                {
                    return i;
                }
            }
        }

        public int period
        {
            get
            {
                int i = 0;
                if (this.ifexists == true)
                {
                    int.TryParse(this.obj_dataset.Tables[0].Rows[0][16].ToString(), out i);
                    return i;
                }
                else
                {
                    return i;
                }
            }
        }
        public int period_type
        {
            get
            {
                int i = 0;
                if (this.ifexists == true)
                {
                    int.TryParse(this.obj_dataset.Tables[0].Rows[0][17].ToString(), out i);
                    return i;
                }
                else
                {
                    return i;
                }
            }
        }

        public int monthlydate
        {
            get
            {
                int i = 0;
                if (this.ifexists == true)
                {
                    int.TryParse(this.obj_dataset.Tables[0].Rows[0][18].ToString(), out i);
                    return i;
                }
                else
                {
                    return i;
                }
            }
        }

        public int time
        {
            get
            {
                int i = 0;
                if (this.ifexists == true)
                {
                    int.TryParse(this.obj_dataset.Tables[0].Rows[0][19].ToString(), out i);
                    return i;
                }
                else
                {
                    return i;
                }
            }
        }

        public int day1
        {
            get
            {
                int i = 0;
                if (this.ifexists == true)
                {
                    int.TryParse(this.obj_dataset.Tables[0].Rows[0][20].ToString(), out i);
                    return i;
                }
                else
                {
                    return i;
                }
            }
        }

        public int day2
        {
            get
            {
                int i = 0;
                if (this.ifexists == true)
                {
                    int.TryParse(this.obj_dataset.Tables[0].Rows[0][21].ToString(), out i);
                    return i;
                }
                else
                {
                    return i;
                }
            }
        }
        public int day3
        {
            get
            {
                int i = 0;
                if (this.ifexists == true)
                {
                    int.TryParse(this.obj_dataset.Tables[0].Rows[0][22].ToString(), out i);
                    return i;
                }
                else
                {
                    return i;
                }
            }
        }

        public int day4
        {
            get
            {
                int i = 0;
                if (this.ifexists == true)
                {
                    int.TryParse(this.obj_dataset.Tables[0].Rows[0][23].ToString(), out i);
                    return i;
                }
                else
                {
                    return i;
                }
            }
        }

        public int day5
        {
            get
            {
                int i = 0;
                if (this.ifexists == true)
                {
                    int.TryParse(this.obj_dataset.Tables[0].Rows[0][24].ToString(), out i);
                    return i;
                }
                else
                {
                    return i;
                }
            }
        }

        public int day6
        {
            get
            {
                int i = 0;
                if (this.ifexists == true)
                {
                    int.TryParse(this.obj_dataset.Tables[0].Rows[0][25].ToString(), out i);
                    return i;
                }
                else
                {
                    return i;
                }
            }
        }

        public int day7
        {
            get
            {
                int i = 0;
                if (this.ifexists == true)
                {
                    int.TryParse(this.obj_dataset.Tables[0].Rows[0][26].ToString(), out i);
                    return i;
                }
                else
                {
                    return i;
                }
            }
        }

        /// <summary>
        /// previousdate and nextschedule are parsed as integers, so a value stored in a date form
        /// fails TryParse and reads as 0.
        /// </summary>
        public int previousdate
        {
            get
            {
                int i = 0;
                if (this.ifexists == true)
                {
                    int.TryParse(this.obj_dataset.Tables[0].Rows[0][27].ToString(), out i);
                    return i;
                }
                else
                {
                    return i;
                }
            }
        }

        public int nextschedule
        {
            get
            {
                int i = 0;
                if (this.ifexists == true)
                {
                    int.TryParse(this.obj_dataset.Tables[0].Rows[0][28].ToString(), out i);
                    return i;
                }
                else
                {
                    return i;
                }
            }
        }
        /// <summary>
        /// Creates a record and passes its new id back through str_archivalid. The steps run in
        /// this order: generate the id, validate the id, version, name, description and status,
        /// reject a name already used by any record, then insert. Each failed check returns its own
        /// code: 1100 to 1104, or 1106 for a duplicate name. Otherwise it returns Execute's result,
        /// or -1 after logging.
        /// </summary>
        public int add(string str_applversionid, string str_archivalname, string str_description, int int_archivalstatus, string str_createdby,string str_objecttype, out string str_archivalid)
        {
            //function to add new archival
            int int_return = -1;
            string str_sql = "";
            string str_count = "";
            str_archivalid = "";

            // If obj_user is not set, generating the id throws. The catch then logs the exception
            // and returns -1, with str_archivalid still empty.
            try
            {
                //generate the unique value first
                str_archivalid = Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid);

                //validate new id's
                //validate the Id
                if (!Util.glbfunctions.ValidateParameter(str_archivalid, true, true, true, 30))
                    return 1100;

                if (!Util.glbfunctions.ValidateParameter(str_applversionid, true, true, true, 30))
                    return 1101;

                //validate the name
                if (!Util.glbfunctions.ValidateParameter(str_archivalname, true, true, true, 50))
                    return 1102;

                //validate the description
                if (!Util.glbfunctions.ValidateParameter(str_description, true, false, true, 500))
                    return 1103;

                //validate the status
                if (!Util.glbfunctions.ValidateParameter(int_archivalstatus.ToString(), true, true, true, 1))
                    return 1104;

                //check whether name is already exists
                str_sql = "select count(*) from " + obj_db.configdb + "appl_archival_master " + obj_db.nolock + " where archival_name = N'" + str_archivalname.Replace("'", "''") + "'  ";
                // The name check counts matching names across every record, not only those in one
                // version. The value returned into int_return here is overwritten by the insert. A
                // count that comes back as non-numeric text makes Convert throw and ends in the
                // catch.
                int_return = obj_db.GetSingleValue(str_sql, 0, out str_count);
                if (Convert.ToInt32(str_count) > 0)
                    return 1106;


                //sql statement
                str_sql = " insert into " + obj_db.configdb + "appl_archival_master " + obj_db.rowlock + " (archival_id,applversion_id,archival_name,description,status,created_by,object_type,tenant_id) values";
                // Name and description carry the N prefix for Unicode literals, and each string
                // has its single quotes doubled. tenant_id comes from db.tenantid. The schedule
                // and destination columns are not set here; updatearchival writes them.
                str_sql += "  ( '" + str_archivalid.Replace("'", "''") + "','" + str_applversionid.Replace("'", "''") + "',N'" + str_archivalname.Replace("'", "''") + "',N'" + str_description.Replace("'", "''") + "'," + int_archivalstatus + ",'" + str_createdby.Replace("'", "''") + "','" + str_objecttype.Replace("'", "''") + "','" + obj_db.tenantid + "')";

                int_return = this.obj_db.Execute(str_sql);
            }
            catch (Exception cer)
            {
                this.obj_db.logerror(cer, "Fendetec.Application.archival.add", str_sql);
                int_return = -1;
            }
            return int_return;
        }

        /// <summary>
        /// Changes the name, description and object type of the held record, found by this.id. The
        /// duplicate check excludes the current record, so keeping the same name passes. It returns
        /// 1102, 1103 or 1106 on failed checks, else Execute's result. With no row held, id is null
        /// and concatenates as empty in the check. Unless that check returns 1106, the Replace call
        /// on the update line then throws, so edit logs and returns -1.
        /// </summary>
        public int edit(string str_archivalname, string str_description, string str_objecttype)
        {
            //function to edit an archival
            int int_return = -1;
            string str_sql = "";
            string str_count = "";

            try
            {

                //validate the name
                if (!Util.glbfunctions.ValidateParameter(str_archivalname, true, true, true, 50))
                    return 1102;

                //validate the description
                if (!Util.glbfunctions.ValidateParameter(str_description, true, false, true, 500))
                    return 1103;

                //check whether name is already exists
                str_sql = "select count(*) from " + obj_db.configdb + "appl_archival_master " + obj_db.nolock + " where archival_name = N'" + str_archivalname.Replace("'", "''") + "' and archival_id <> '" + this.id + "' ";
                int_return = obj_db.GetSingleValue(str_sql, 0, out str_count);
                if (Convert.ToInt32(str_count) > 0)
                    return 1106;


                //sql statement
                str_sql = " update  " + obj_db.configdb + "appl_archival_master" + obj_db.rowlock + " set ";
                str_sql += " archival_name = N'" + str_archivalname.Replace("'", "''") + "' ,description=N'" + str_description.Replace("'", "''") + "',object_type='" + str_objecttype.Replace("'", "''") + "'";
                str_sql += " where archival_id = '" + this.id.Replace("'", "''") + "'";

                int_return = this.obj_db.Execute(str_sql);
            }
            catch (Exception cer)
            {
                this.obj_db.logerror(cer, "Fendetec.Application.archival.add", str_sql);
                int_return = -1;
            }
            return int_return;
        }


        /// <summary>
        /// Writes the target object, destination and schedule columns of the held record in one
        /// update. No value is validated. Integers go in as bare numbers, and strings are quoted
        /// with their single quotes doubled. A null string argument, or no held row, makes Replace
        /// throw; that is logged and -1 is returned.
        /// </summary>
        public int updatearchival(string str_objectid, string str_viewid, int int_desttype, string str_folderpath,string str_archivalserver, string str_startdate, string str_enddate, int int_repeattype,int int_period,int int_periodtype, int int_monthlydate, int int_time, int int_day1, int int_day2, int int_day3, int int_day4, int int_day5, int int_day6, int int_day7)
        {
            //function to update the archival
            int int_return = -1;
            string str_sql = "";

            try
            {

                //sql statement
                str_sql = " update  " + obj_db.configdb + "appl_archival_master " + obj_db.rowlock + " set ";
                str_sql += " object_id = N'" + str_objectid.Replace("'", "''") + "' ,view_id= N'" + str_viewid.Replace("'", "''") + "',destinationtype=" + int_desttype + ",folderpath='" + str_folderpath.Replace("'", "''") + "',archivalserver='" + str_archivalserver.Replace("'", "''") + "',start_date='" + str_startdate.Replace("'", "''") + "',end_date='" + str_enddate.Replace("'", "''") + "',repeat_type=" + int_repeattype + ",period=" + int_period + ",period_type=" + int_periodtype + ",monthly=" + int_monthlydate + ",time=" + int_time + ",day1=" + int_day1 + ",day2=" + int_day2 + ",day3=" + int_day3 + ",day4=" + int_day4 + ",day5=" + int_day5 + ",day6=" + int_day6 + ",day7=" + int_day7;
                str_sql += " where archival_id = '" + this.id.Replace("'", "''") + "'";
                int_return = this.obj_db.Execute(str_sql);
            }
            catch (Exception cer)
            {
                this.obj_db.logerror(cer, "Fendetec.Application.archival.updatearchival", str_sql);
                int_return = -1;
            }
            return int_return;
        }

        /// <summary>
        /// Deletes the held record. Returns 1107 when ifexists is false, otherwise Execute's
        /// result, or -1 after logging. The held DataSet is left untouched, so the getters still
        /// return the deleted record's values afterwards.
        /// </summary>
        public int delete()
        {
            //function to delete an archival
            int int_return = -1;
            string str_sql = "";

            try
            {

                //check whether this id is present or not
                if (this.ifexists == false)
                    return 1107;

                //sql statement
                str_sql = " delete from " + obj_db.configdb + "appl_archival_master " + obj_db.rowlock + " where archival_id = '" + id.Replace("'", "''") + "' ";
                
                int_return = this.obj_db.Execute(str_sql);

            }
            catch (Exception cer)
            {
                this.obj_db.logerror(cer, "Fendetec.Application.archival.delete", str_sql);
                int_return = -1;
            }
            return int_return;
        }

        // dispose all the objects we used
        protected virtual void Dispose(bool disposedStatus)
        {
            // Releases state only on an explicit Dispose call. With disposedStatus false, as from
            // the finalizer, nothing happens and IsDisposed stays false. db and user are only
            // dropped, not disposed, since archivallist shares its own db and user with every
            // item.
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
                    IsDisposed = true;

                }
            }
        }
            /// <summary>
            /// SuppressFinalize stops the finalizer from running once cleanup has been done here.
            /// </summary>
            public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
            /// <summary>
            /// Calls Dispose(false), which does no cleanup in this class.
            /// </summary>
            ~archival()
        {
            Dispose(false);
        }
            /// <summary>
            /// Set only in the disposing branch, so calls to Dispose after the first do nothing.
            /// </summary>
            private bool IsDisposed = false;
    }
}
