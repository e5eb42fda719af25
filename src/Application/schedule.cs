/*
 * Manages one row of the appl_schedule table: it loads, inserts, updates and deletes that row
 * through the shared database helper, exposes its columns as string properties, and moves it in
 * and out of an XML fragment. The loaded row lives in obj_dataset, and the properties, edit,
 * delete, createsql and export all read it, so load or datarow must run first, and db and
 * loggedinuser must be assigned before any database call. createsql turns the loaded row's field
 * references into a select statement over either a form table or a client view and saves that text
 * into the row's sch_sql column. import deletes any row with the incoming id and re-inserts it
 * from the XML through add. Methods return an int status: 0 means success, the starting value -1
 * is what remains when an early exception is logged, and codes from 2001 upward report failed
 * checks.
 */
using System;
using System.Data;
using System.Xml;
using System.Data.SqlClient;
using Microsoft.Win32;

namespace Fendetec.Application
{
	/// <summary>
	/// Implements IDisposable because it owns the DataSet holding the loaded row. The schedule
	/// returned by add is a separate object that the caller should dispose, as addschedule does.
	/// </summary>
	public class schedule : IDisposable
	{
	    /// <summary>
	    /// Database helper supplying the config table prefix, the locking hint text, query
	    /// execution and error logging. It must be set through db before any database method runs.
	    /// </summary>
	    private Fendetec.Util.karomidb obj_db;
        /// <summary>
        /// Current user. add reads its user_kid to generate a new schedule id, and it is handed on
        /// to every helper object that createsql creates.
        /// </summary>
        private Fendetec.Security.user obj_user;
        /// <summary>
        /// Holds the loaded schedule in Tables[0]. The properties read only Rows[0], so a result
        /// with several rows exposes just the first.
        /// </summary>
        private DataSet obj_dataset;

		/// <summary>
		/// Creates an empty instance with no row loaded. Properties return null until load or
		/// datarow runs, and db and loggedinuser must be assigned before any database method.
		/// </summary>
		public schedule()
		{
		}

        public Fendetec.Util.karomidb db { get { return obj_db; } set { obj_db = value; } }
        public Fendetec.Security.user loggedinuser { get { return obj_user; } set { obj_user = value; } }

        /// <summary>
        /// Fills this object from a row that another query already fetched. Clone copies only the
        /// parent's schema, so the new DataSet starts empty, and ImportRow then adds the one given
        /// row to table 0. The parent's first table must have the selectedcolumn layout, because
        /// the properties read by ordinal.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);           
        }

        /// <summary>
        /// Column list shared by load and the properties. Each property reads its column by
        /// position in this list (schedule_id is 0, sch_sql is 12, specific_date is 27), so
        /// reordering or inserting a column shifts every property after it.
        /// </summary>
        public string selectedcolumn
        {
            get { return " schedule_id,schedule_name,dest_objecttype,dest_objectid,source_objecttype,source_objectid,creator_id,startdate,enddate,previous_date,next_date,created_date,sch_sql,errorparam,errorstatusid,repeat_type,every_repeat,every_frequency,specific_type,specific_hour,specific_monday,specific_tuesday,specific_wednesday,specific_thursday,specific_friday,specific_saturday,specific_sunday,specific_date"; }
        }

        /// <summary>
        /// Each accessor returns null when no row is loaded and otherwise the column's ToString,
        /// which turns a database NULL into an empty string.
        /// </summary>
        public string id { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][0].ToString(); return null; } }
        public string name { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][1].ToString(); return null; } }
        public string destinationobjecttype { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][2].ToString(); return null; } }
        public string destinationobjectid { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][3].ToString(); return null; } }
        public string sourceobjecttype { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][4].ToString(); return null; } }
        public string sourceobjectid { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][5].ToString(); return null; } }
        public string creatorid { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][6].ToString(); return null; } }
        public string startdate { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][7].ToString(); return null; } }
        public string enddate { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][8].ToString(); return null; } }
        public string previousdate { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][9].ToString(); return null; } }
        public string nextdate { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][10].ToString(); return null; } }
        public string createddate { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][11].ToString(); return null; } }
        public string schedulesql { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][12].ToString(); return null; } }
        public string errorparam { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][13].ToString(); return null; } }
        public string errorstatusid { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][14].ToString(); return null; } }
        public string repeattype { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][15].ToString(); return null; } }
        public string everyrepeat { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][16].ToString(); return null; } }
        public string everyfrequency { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][17].ToString(); return null; } }
        public string specifictype { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][18].ToString(); return null; } }
        public string specifichour { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][19].ToString(); return null; } }
        public string specificmonday { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][20].ToString(); return null; } }
        public string specifictuesday { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][21].ToString(); return null; } }
        public string specificwednesday { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][22].ToString(); return null; } }
        public string specificthursday { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][23].ToString(); return null; } }
        public string specificfriday { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][24].ToString(); return null; } }
        public string specificsaturday { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][25].ToString(); return null; } }
        public string specificsunday { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][26].ToString(); return null; } }
        public string specificdate { get { if (ifexists) return obj_dataset.Tables[0].Rows[0][27].ToString(); return null; } }
        /// <summary>
        /// True only when a DataSet is present and its first table has at least one row. While it
        /// is false, edit, delete and createsql return 2013 without touching the database.
        /// </summary>
        public bool ifexists { get { if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0) return true; return false; } }

		/// <summary>
		/// Replaces obj_dataset with the result of a select for the given id. Single quotes in the
		/// id are doubled before it goes into the literal, so a'b is sent as 'a''b'. Returns the
		/// helper's status, or -1 when the query throws and the error is logged together with the
		/// SQL text; a null id throws inside the try and is logged the same way.
		/// </summary>
		public int load (string str_scheduleid)
		{
			string strsql="";
			int int_result = -1; 
			
			try
			{
				strsql = " select "+this.selectedcolumn+" from " + obj_db.configdb + "appl_schedule appl_schedule " + obj_db.nolock + " where appl_schedule.schedule_id = '" + str_scheduleid.Replace("'", "''") + "'";

		    	int_result = obj_db.GetDataSet(strsql, out obj_dataset);
			}
			catch (Exception ex) 
			{
                obj_db.logerror(ex, "Fendetec.Application.schedule.load", strsql);
			}

		    return int_result;
		}

        /// <summary>
        /// Creates a schedule with a freshly generated id. The id comes from the unique-number
        /// helper keyed on the logged-in user's user_kid, and then the full overload does the
        /// validation, the insert and the reload. If loggedinuser is null, the exception is logged
        /// here, -1 is returned and obj_schedule stays null.
        /// </summary>
        public int add(string str_schedulename, string str_destobjecttype, string str_destobjectid, string str_sourceobjecttype, string str_sourceobjectid, string str_creatorid, string str_startdate, string str_enddate, string str_previousdate, string str_nextdate, string str_errorparam, string str_repeattype, string str_everyrepeat, string str_everyfrequency, string str_specifictype, string str_specifichour,string str_specmonday,string str_spectuesday,string str_specwednesday,string str_specthursday,string str_specfriday,string str_specsaturday,string str_specsunday,string str_specdate,out schedule obj_schedule)
        {
            string str_scheduleid = "";
            int int_result = -1;
            obj_schedule = null;

            try
            {
                str_scheduleid = Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid);
                int_result = this.add(str_scheduleid,str_schedulename, str_destobjecttype, str_destobjectid, str_sourceobjecttype, str_sourceobjectid, str_creatorid, str_startdate, str_enddate, str_previousdate, str_nextdate, str_errorparam, str_repeattype, str_everyrepeat, str_everyfrequency, str_specifictype, str_specifichour,str_specmonday,str_spectuesday,str_specwednesday,str_specthursday,str_specfriday,str_specsaturday,str_specsunday,str_specdate, out obj_schedule);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.schedule.add(out str_scheduleid)", "");
            }

            return int_result;
        }

		/// <summary>
		/// Inserts a row with the given id and returns a new schedule loaded from it. The steps run
		/// in a fixed order: field checks, each with its own return code, then a name uniqueness
		/// count, then the insert, then the reload; any failure stops the chain. errorparam and the
		/// recurrence fields do not pass through the validator. On success obj_schedule shares this
		/// object's db and user but has its own DataSet.
		/// </summary>
		public int add (string str_scheduleid, string str_schedulename, string str_destobjecttype, string str_destobjectid, string str_sourceobjecttype, string str_sourceobjectid,string str_creatorid,string str_startdate,string str_enddate,string str_previousdate,string str_nextdate, string str_errorparam, string str_repeattype, string str_everyrepeat, string str_everyfrequency, string str_specifictype, string str_specifichour,string str_specmonday,string str_spectuesday,string str_specwednesday,string str_specthursday,string str_specfriday,string str_specsaturday,string str_specsunday,string str_specdate,out schedule obj_schedule)
		{
			string strsql="";
            string obj_result = "";
			int int_result = -1;
            obj_schedule = null;

			try
			{
                // The checks stop at the first failing field, so the returned code identifies
                // exactly one field. The value, flags and limit go to the shared validator
                // unchanged.
                if (!Fendetec.Util.glbfunctions.ValidateParameter(str_schedulename, true, true, false, 100)) return 2001;
                if (!Fendetec.Util.glbfunctions.ValidateParameter(str_destobjecttype, true, true, false, 30)) return 2002;
                if (!Fendetec.Util.glbfunctions.ValidateParameter(str_destobjectid, true, true, false, 30)) return 2003;
                if (!Fendetec.Util.glbfunctions.ValidateParameter(str_sourceobjecttype, true, true, false, 30)) return 2004;
                if (!Fendetec.Util.glbfunctions.ValidateParameter(str_sourceobjectid, true, true, false, 30)) return 2005;
                if (!Fendetec.Util.glbfunctions.ValidateParameter(str_creatorid, true, true, true, 120)) return 2006;
                if (!Fendetec.Util.glbfunctions.ValidateParameter(str_startdate, true, true, false, 120)) return 2007;
                if (!Fendetec.Util.glbfunctions.ValidateParameter(str_enddate, true, true, true, 120)) return 2008;
                if (!Fendetec.Util.glbfunctions.ValidateParameter(str_previousdate, true, true, true, 120)) return 2010;
                if (!Fendetec.Util.glbfunctions.ValidateParameter(str_nextdate, true, true, true, 120)) return 2011;

                // Counts existing rows with the same name before inserting. The N prefix sends the
                // name as a Unicode literal, and doubling the quotes turns Night's run into
                // N'Night''s run'.
                strsql = "select count(schedule_name) from " + obj_db.configdb + "appl_schedule "+obj_db.nolock+" where schedule_name = N'" + str_schedulename.Replace("'", "''")+ "'";
                int_result = obj_db.GetSingleValue(strsql,0,out obj_result);

                // Any count above zero means the name is taken, and 2012 is returned before
                // anything is written.
                if (Convert.ToInt32(obj_result) > 0) return 2012;

                // The insert fills repeating and frequency with empty strings, stamps created_date
                // with the server's getdate(), and leaves sch_sql out; createsql fills that column
                // later.
                strsql = "insert into " + obj_db.configdb + "appl_schedule " + obj_db.rowlock + " (schedule_id,schedule_name,dest_objecttype,dest_objectid,source_objecttype,source_objectid,creator_id,startdate,enddate,repeating,frequency,previous_date,next_date,created_date,errorparam,repeat_type,every_repeat,every_frequency,specific_type,specific_hour,specific_monday,specific_tuesday,specific_wednesday,specific_thursday,specific_friday,specific_saturday,specific_sunday,specific_date) values ('" + str_scheduleid.Replace("'", "''") + "',N'" + str_schedulename.Replace("'", "''") + "','" + str_destobjecttype.Replace("'", "''") + "','" + str_destobjectid.Replace("'", "''") + "','" + str_sourceobjecttype.Replace("'", "''") + "','" + str_sourceobjectid.Replace("'", "''") + "',N'" + str_creatorid.Replace("'", "''") + "',N'" + str_startdate.Replace("'", "''") + "',N'" + str_enddate.Replace("'", "''") + "',N'',N'',N'" + str_previousdate.Replace("'", "''") + "',N'" + str_nextdate.Replace("'", "''") + "',getdate(),'" + str_errorparam.Replace("'", "''") + "',N'" + str_repeattype.Replace("'", "''") + "',N'" + str_everyrepeat.Replace("'", "''") + "',N'" + str_everyfrequency.Replace("'", "''") + "',N'" + str_specifictype.Replace("'", "''") + "',N'" + str_specifichour.Replace("'", "''") + "',N'" + str_specmonday.Replace("'", "''") + "',N'" + str_spectuesday.Replace("'", "''") + "',N'" + str_specwednesday.Replace("'", "''") + "',N'" + str_specthursday.Replace("'", "''") + "',N'" + str_specfriday.Replace("'", "''") + "',N'" + str_specsaturday.Replace("'", "''") + "',N'" + str_specsunday.Replace("'", "''") + "',N'" + str_specdate.Replace("'", "''") + "')";
                int_result = obj_db.Execute(strsql);

                // A failed insert returns the helper's status and leaves obj_schedule null.
                if (int_result != 0) return int_result;

                // The new row is read back through a separate instance rather than this one, so
                // add leaves this object's loaded row unchanged.
                obj_schedule = new schedule();
                obj_schedule.db = this.obj_db;
                obj_schedule.loggedinuser = this.obj_user;
                // The method's result is this load's status, so after a successful insert the
                // caller sees whatever the reload reports.
                int_result = obj_schedule.load(str_scheduleid);
			}
			catch (Exception ex) 
			{
                obj_db.logerror(ex, "Fendetec.Application.schedule.add()", strsql);
			}

			return int_result;
		}

        /// <summary>
        /// Overwrites the loaded schedule's row, keyed on its current id, with the given values. It
        /// needs a loaded row (2013 otherwise), runs the same field checks and codes as add, and
        /// rejects with 2012 a name held by any other id. The update also blanks repeating and
        /// frequency and resets iserror, error_no and error_text, while sch_sql keeps its old text.
        /// obj_dataset is not refreshed, so the properties show pre-edit values until load runs
        /// again, and a createsql call made right after would build from those older values.
        /// </summary>
        public int edit(string str_schedulename, string str_destobjecttype, string str_destobjectid, string str_sourceobjecttype, string str_sourceobjectid, string str_creatorid, string str_startdate, string str_enddate, string str_previousdate, string str_nextdate, string str_errorparam, string str_repeattype, string str_everyrepeat, string str_everyfrequency, string str_specifictype, string str_specifichour, string str_specmonday, string str_spectuesday, string str_specwednesday, string str_specthursday, string str_specfriday, string str_specsaturday, string str_specsunday, string str_specdate)
        {
            int int_result = -1;
            string strsql = "";
            string obj_result = "";

            try
            {
                if (!this.ifexists) return 2013;
                if (!Fendetec.Util.glbfunctions.ValidateParameter(str_schedulename, true, true, false, 100)) return 2001;
                if (!Fendetec.Util.glbfunctions.ValidateParameter(str_destobjecttype, true, true, false, 30)) return 2002;
                if (!Fendetec.Util.glbfunctions.ValidateParameter(str_destobjectid, true, true, false, 30)) return 2003;
                if (!Fendetec.Util.glbfunctions.ValidateParameter(str_sourceobjecttype, true, true, false, 30)) return 2004;
                if (!Fendetec.Util.glbfunctions.ValidateParameter(str_sourceobjectid, true, true, false, 30)) return 2005;
                if (!Fendetec.Util.glbfunctions.ValidateParameter(str_creatorid, true, true, true, 120)) return 2006;
                if (!Fendetec.Util.glbfunctions.ValidateParameter(str_startdate, true, true, false, 120)) return 2007;
                if (!Fendetec.Util.glbfunctions.ValidateParameter(str_enddate, true, true, true, 120)) return 2008;
                if (!Fendetec.Util.glbfunctions.ValidateParameter(str_previousdate, true, true, true, 120)) return 2010;
                if (!Fendetec.Util.glbfunctions.ValidateParameter(str_nextdate, true, true, true, 120)) return 2011;

                // Excluding this row's own id lets a schedule keep its current name while still
                // rejecting a name held by another row.
                strsql = "select count(schedule_name) from " + obj_db.configdb + "appl_schedule  " + obj_db.nolock + " where schedule_name = '" + str_schedulename.Replace("'", "''") + "' and schedule_id != '" + this.id + "'";
                int_result = obj_db.GetSingleValue(strsql, 0, out obj_result);
                if (Convert.ToInt32(obj_result) > 0) return 2012;

                 strsql = "update " + obj_db.configdb + "appl_schedule " + obj_db.rowlock + "  set schedule_name = N'" + str_schedulename.Replace("'", "''") + "',dest_objecttype = '" + str_destobjecttype.Replace("'", "''") + "',dest_objectid = '" + str_destobjectid.Replace("'", "''") + "',source_objecttype='" + str_sourceobjecttype.Replace("'", "''") + "',source_objectid = '" + str_sourceobjectid.Replace("'", "''") + "',creator_id = N'" + str_creatorid.Replace("'", "''") + "',startdate=N'" + str_startdate.Replace("'", "''") + "',enddate=N'" + str_enddate.Replace("'", "''") + "',repeating=N'',frequency=N'',previous_date=N'" + str_previousdate.Replace("'", "''") + "',next_date=N'" + str_nextdate.Replace("'", "''") + "',errorparam='" + str_errorparam.Replace("'","''") + "',repeat_type=N'" + str_repeattype.Replace("'", "''") + "',every_repeat=N'" + str_everyrepeat.Replace("'", "''") + "',every_frequency=N'" + str_everyfrequency.Replace("'", "''") + "',specific_type=N'" + str_specifictype.Replace("'", "''") + "',specific_hour=N'" + str_specifichour.Replace("'", "''") + "',specific_monday=N'" + str_specmonday.Replace("'", "''") + "',specific_tuesday=N'" + str_spectuesday.Replace("'", "''") + "',specific_wednesday=N'" + str_specwednesday.Replace("'", "''") + "',specific_thursday=N'" + str_specthursday.Replace("'", "''") + "',specific_friday=N'" + str_specfriday.Replace("'", "''") + "',specific_saturday=N'" + str_specsaturday.Replace("'", "''") + "',specific_sunday=N'" + str_specsunday.Replace("'", "''") + "',specific_date=N'" + str_specdate.Replace("'", "''") + "',iserror=0,error_no='',error_text=''  where schedule_id = '" + this.id + "'";
                 int_result = obj_db.Execute(strsql);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.schedule.edit", strsql);
            }

            return int_result;
        }

		/// <summary>
		/// Deletes the row for the loaded id and returns the helper's status, or 2013 when nothing
		/// is loaded. obj_dataset is kept, so ifexists and the properties still report the deleted
		/// row afterward.
		/// </summary>
		public int delete ()
		{
			string strsql="";
			int int_result = -1;

			try
			{
                if (!this.ifexists) return 2013;

                strsql = "delete from " + obj_db.configdb + "appl_schedule  " + obj_db.rowlock + " where schedule_id ='" + this.id + "'";
                int_result = obj_db.Execute(strsql);
			}
			catch (Exception ex) 
			{
                obj_db.logerror(ex, "Fendetec.Application.schedule.delete", strsql);
			}

			return int_result;
		}

        /// <summary>
        /// Looks up the physical table behind the source. It loads a form version by
        /// sourceobjectid, copies its tablename and returns the load status, disposing the helper
        /// first. There is no handler here, so an exception reaches createsql's catch.
        /// </summary>
        private int gettablename(out string str_tablename)
        {
            str_tablename = "";
            int int_result = -1;

            Fendetec.Forms.formversion obj_formversion = new Fendetec.Forms.formversion();
            obj_formversion.db = this.obj_db;
            obj_formversion.loggedinuser = this.obj_user;

            int_result = obj_formversion.load(this.sourceobjectid);

            str_tablename = obj_formversion.tablename;

            obj_formversion.Dispose();
            obj_formversion = null;

            return int_result;
        }

        /// <summary>
        /// Fetches the parameter definitions for this source id and type. The DataSet passed out
        /// belongs to the caller, and createsql disposes it; only the helper object is disposed
        /// here.
        /// </summary>
        private int getparametersds(out DataSet obj_paramds)
        {
            obj_paramds = null;
            int int_result = -1;

            Fendetec.Global.objects obj_formversion = new Fendetec.Global.objects();
            obj_formversion.db = this.obj_db;
            obj_formversion.loggedinuser = this.obj_user;

            int_result = obj_formversion.getparameters(this.sourceobjectid,this.sourceobjecttype, out obj_paramds);

            obj_formversion.Dispose();

            return int_result;
        }

        /// <summary>
        /// Maps a parameter id to its physical column by filtering Tables[0] on parameter_id and
        /// returning column_name from the first match; quotes in the id are doubled for the Select
        /// filter. The result is an empty string when the DataSet is null or empty, the id is
        /// empty, or no row matches. For a row with parameter_id p7 and column_name amount_due,
        /// passing p7 returns amount_due.
        /// </summary>
        private string getcolumnname(ref DataSet obj_paramds, string str_parameterid)
        {
            string str_columnname = "";

            if (obj_paramds != null && obj_paramds.Tables[0].Rows.Count > 0 && str_parameterid != "")
            {
                DataRow[] obj_rows = obj_paramds.Tables[0].Select("parameter_id='" + str_parameterid.Replace("'", "''") + "'");

                if (obj_rows != null && obj_rows.Length > 0)
                    str_columnname = obj_rows[0]["column_name"].ToString();
            }

            return str_columnname;
        }

        /// <summary>
        /// Doubles each closing bracket so the value can sit inside [ ] as a quoted identifier: a]b
        /// becomes a]]b and is written as [a]]b]. A null stays null, and concatenating it yields
        /// [].
        /// </summary>
        private static string escapeidentifier(string str_name)
        {
            return str_name == null ? null : str_name.Replace("]", "]]");
        }

        /// <summary>
        /// Builds the selection query for the loaded schedule and saves it in sch_sql. It needs a
        /// loaded row (2013 otherwise) and the parameter DataSet, whose failure status is returned
        /// as is. With source type 1702 the query reads a form table, and the schedule's date and
        /// recurrence fields hold parameter ids that getcolumnname maps to columns. With 2101 it
        /// reads a client view, and the fields hold column names used directly. Any other type, or
        /// an empty table name, leaves the query empty, writes nothing and returns 0 from the last
        /// successful step.
        /// </summary>
        public int createsql()
        {
            string strsql = "";
            string strquery = "";
            string str_tablename = "";
            string str_enddate = "";
            string str_nextdate = "";
            DataSet obj_paramds = null;
            int int_result = -1;

            try
            {
                if (!this.ifexists) return 2013;

                int_result = getparametersds(out obj_paramds);
                if (int_result != 0) return int_result;

                if (this.sourceobjecttype == "1702")
                {
                    int_result = gettablename(out str_tablename);
                    if (int_result != 0) return int_result;

                    if (str_tablename != "" && str_tablename != null)
                    {
                        // End date and next date are mapped here separately because the join
                        // condition below needs them as column names, not only in the select list.
                        str_enddate = getcolumnname(ref obj_paramds, this.enddate);
                        str_nextdate = getcolumnname(ref obj_paramds, this.nextdate);

                        strquery = "select form_data_master.master_id," + getselectedcolumns(ref obj_paramds, false);
                        // Only master rows for this form version with data_status 3 or 4 are
                        // joined, and of those only rows whose next date is empty or already past.
                        // The {datadb} and {greaterthantoday} tokens go into the stored text as
                        // written; this class never replaces them.
                        strquery = strquery + " from {datadb}form_data_master  form_data_master with (readcommitted) inner join {datadb}" + str_tablename + " " + str_tablename + " with (readcommitted) on form_data_master.form_version_id='" + this.sourceobjectid + "' and form_data_master.form_data_id=" + str_tablename + ".form_data_id and form_data_master.data_status in (3,4) and (" + str_nextdate + " is null or " + str_nextdate + " <= getdate()) and (" + str_enddate + " {greaterthantoday}) ";
                    }
                }
                else if (this.sourceobjecttype == "2101")
                {
                    string str_clientviewfields = "";
                    // The client view supplies the key columns that lead the select list, through
                    // uniqueinclcolumn.
                    clientview obj_clientview = new clientview();
                    obj_clientview.db = this.obj_db;
                    obj_clientview.loggedinuser = this.obj_user;

                    obj_clientview.load(this.sourceobjectid);

                    str_clientviewfields = obj_clientview.uniqueinclcolumn;

                    obj_clientview.Dispose();
                    obj_clientview = null;

                    // In this branch the field values are column names of the view, so they are
                    // only bracket-quoted, not mapped.
                    str_enddate = "[" + escapeidentifier(this.enddate) + "]";
                    str_nextdate = "[" + escapeidentifier(this.nextdate) + "]";

                    strquery = "select " + str_clientviewfields + "," + getselectedcolumns(ref obj_paramds, true);
                    // The view's own SQL stays as the {viewsql} token inside a derived table named
                    // b, filtered on next date and end date the same way as the form branch.
                    strquery = strquery + " from ({viewsql}) as b where (" + str_nextdate + " is null or " + str_nextdate + " <= getdate()) and (" + str_enddate + " {greaterthantoday})";
                }

                if (strquery != "" && strquery != null)
                {
                    // The whole query is stored as one N literal with its quotes doubled, so
                    // quotes inside the generated text, such as the form version id literal,
                    // survive the update.
                    strsql = "update " + obj_db.configdb + "appl_schedule " + this.obj_db.rowlock + " set sch_sql=N'" + strquery.Replace("'", "''") + "' where schedule_id='" + this.id+ "'";
                    int_result = obj_db.Execute(strsql);
                }

                // Releases the DataSet on the normal path. The finally block covers the early
                // returns and exceptions, and the null assignment keeps it from being disposed
                // twice.
                if (obj_paramds != null)
                {
                    obj_paramds.Dispose();
                }

                obj_paramds = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.schedule.createsql()", strsql);
            }
            finally
            {
                if (obj_paramds != null)
                {
                    obj_paramds.Dispose();
                }

                obj_paramds = null;
            }

            return int_result;
        }

        /// <summary>
        /// Produces the select-list tail for the schedule's eighteen creator, date and recurrence
        /// fields, each aliased to the stored field value so the result columns carry those names.
        /// With bool_view the values are column names and are only bracket-quoted. Otherwise each
        /// is mapped through getcolumnname: the first six are always written as column-as-alias,
        /// while each of the other twelve falls back to an empty-string literal when it has no
        /// mapping. On an exception the error is logged and the text built so far is returned.
        /// </summary>
        private string getselectedcolumns(ref DataSet obj_paramds, bool bool_view)
        {
            string strsql = "";
            string str_creatorid = "";
            string str_startdate = "";
            string str_enddate = "";
            string str_previousdate = "";
            string str_nextdate = "";
            string str_repeattype = "";
            string str_everyrepeat = "";
            string str_everyfrequency = "";
            string str_specifictype = "";
            string str_specifichour = "";
            string str_specificmonday = "";
            string str_specifictuesday = "";
            string str_specificwednesday = "";
            string str_specificthursday = "";
            string str_specificfriday = "";
            string str_specificsaturday = "";
            string str_specificsunday = "";
            string str_specificdate = "";
            
            try
            {
                if (bool_view)
                {
                    strsql = " [" + escapeidentifier(this.creatorid) + "],[" + escapeidentifier(this.startdate) + "],[" + escapeidentifier(this.enddate) + "],[" + escapeidentifier(this.previousdate) + "],[" + escapeidentifier(this.nextdate) + "],[" + escapeidentifier(this.repeattype) + "],[" + escapeidentifier(this.everyrepeat) + "],[" + escapeidentifier(this.everyfrequency) + "],[" + escapeidentifier(this.specifictype) + "],[" + escapeidentifier(this.specifichour) + "],[" + escapeidentifier(this.specificmonday) + "],[" + escapeidentifier(this.specifictuesday) + "],[" + escapeidentifier(this.specificwednesday) + "],[" + escapeidentifier(this.specificthursday) + "],[" + escapeidentifier(this.specificfriday) + "],[" + escapeidentifier(this.specificsaturday) + "],[" + escapeidentifier(this.specificsunday) + "],[" + escapeidentifier(this.specificdate) + "]";
                }
                else
                {
                    str_creatorid = getcolumnname(ref obj_paramds, this.creatorid);
                    str_startdate = getcolumnname(ref obj_paramds, this.startdate);
                    str_enddate = getcolumnname(ref obj_paramds, this.enddate);
                    str_previousdate = getcolumnname(ref obj_paramds, this.previousdate);
                    str_nextdate = getcolumnname(ref obj_paramds, this.nextdate);
                    str_repeattype = getcolumnname(ref obj_paramds, this.repeattype);
                    str_everyrepeat = getcolumnname(ref obj_paramds, this.everyrepeat);
                    str_everyfrequency = getcolumnname(ref obj_paramds, this.everyfrequency);
                    str_specifictype = getcolumnname(ref obj_paramds, this.specifictype);
                    str_specifichour = getcolumnname(ref obj_paramds, this.specifichour);
                    str_specificmonday = getcolumnname(ref obj_paramds, this.specificmonday);
                    str_specifictuesday = getcolumnname(ref obj_paramds, this.specifictuesday);
                    str_specificwednesday = getcolumnname(ref obj_paramds, this.specificwednesday);
                    str_specificthursday = getcolumnname(ref obj_paramds, this.specificthursday);
                    str_specificfriday = getcolumnname(ref obj_paramds, this.specificfriday);
                    str_specificsaturday = getcolumnname(ref obj_paramds, this.specificsaturday);
                    str_specificsunday = getcolumnname(ref obj_paramds, this.specificsunday);
                    str_specificdate = getcolumnname(ref obj_paramds, this.specificdate);

                    // For example, if enddate holds p3 and p3 maps to col_end, this part
                    // contributes col_end as [p3].
                    strsql = str_creatorid + " as [" + escapeidentifier(this.creatorid) + "]," + str_startdate + " as [" + escapeidentifier(this.startdate) + "]," + str_enddate + " as [" + escapeidentifier(this.enddate) + "]," + str_previousdate + " as [" + escapeidentifier(this.previousdate) + "]," + str_nextdate + " as [" + escapeidentifier(this.nextdate) + "]," + str_repeattype + " as [" + escapeidentifier(this.repeattype) + "]";

                    // An optional field with no mapping still yields a column, holding a blank
                    // literal, so this path always produces eighteen columns after the leading
                    // ones.
                    if (str_everyrepeat != "" && str_everyrepeat != null)
                        strsql = strsql + "," + str_everyrepeat + " as [" + escapeidentifier(this.everyrepeat) + "]";
                    else
                        strsql = strsql + ",'' as [" + escapeidentifier(this.everyrepeat) + " ]";

                    if (str_everyfrequency != "" && str_everyfrequency != null)
                        strsql = strsql + "," + str_everyfrequency + " as [" + escapeidentifier(this.everyfrequency) + "]";
                    else
                        strsql = strsql + ",'' as [" + escapeidentifier(this.everyfrequency) + " ]";

                    if (str_specifictype != "" && str_specifictype != null)
                        strsql = strsql + "," + str_specifictype + " as [" + escapeidentifier(this.specifictype) + "]";
                    else
                        strsql = strsql + ",'' as [" + escapeidentifier(this.specifictype) + " ]";

                    if (str_specifichour != "" && str_specifichour != null)
                        strsql = strsql + "," + str_specifichour + " as [" + escapeidentifier(this.specifichour) + "]";
                    else
                        strsql = strsql + ",'' as [" + escapeidentifier(this.specifichour) + " ]";

                    if (str_specificmonday != "" && str_specificmonday != null)
                        strsql = strsql + "," + str_specificmonday + " as [" + escapeidentifier(this.specificmonday) + "]";
                    else
                        strsql = strsql + ",'' as [" + escapeidentifier(this.specificmonday) + " ]";

                    if (str_specifictuesday != "" && str_specifictuesday != null)
                        strsql = strsql + "," + str_specifictuesday + " as [" + escapeidentifier(this.specifictuesday) + "]";
                    else
                        strsql = strsql + ",'' as [" + escapeidentifier(this.specifictuesday) + " ]";

                    if (str_specificwednesday != "" && str_specificwednesday != null)
                        strsql = strsql + "," + str_specificwednesday + " as [" + escapeidentifier(this.specificwednesday) + "]";
                    else
                        strsql = strsql + ",'' as [" + escapeidentifier(this.specificwednesday) + " ]";

                    if (str_specificthursday != "" && str_specificthursday != null)
                        strsql = strsql + "," + str_specificthursday + " as [" + escapeidentifier(this.specificthursday) + "]";
                    else
                        strsql = strsql + ",'' as [" + escapeidentifier(this.specificthursday) + " ]";

                    if (str_specificfriday != "" && str_specificfriday != null)
                        strsql = strsql + "," + str_specificfriday + " as [" + escapeidentifier(this.specificfriday) + "]";
                    else
                        strsql = strsql + ",'' as [" + escapeidentifier(this.specificfriday) + " ]";

                    if (str_specificsaturday != "" && str_specificsaturday != null)
                        strsql = strsql + "," + str_specificsaturday + " as [" + escapeidentifier(this.specificsaturday) + "]";
                    else
                        strsql = strsql + ",'' as [" + escapeidentifier(this.specificsaturday) + " ]";

                    if (str_specificsunday != "" && str_specificsunday != null)
                        strsql = strsql + "," + str_specificsunday + " as [" + escapeidentifier(this.specificsunday) + "]";
                    else
                        strsql = strsql + ",'' as [" + escapeidentifier(this.specificsunday) + " ]";

                    if (str_specificdate != "" && str_specificdate != null)
                        strsql = strsql + "," + str_specificdate + " as [" + escapeidentifier(this.specificdate) + "]";
                    else
                        strsql = strsql + ",'' as [" + escapeidentifier(this.specificdate) + " ]";
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.schedule.getselectedcolumns()", "");
            }

            return strsql;
        }

        #region "XML Functions"

        /// <summary>
        /// Serializes the loaded schedule as an Object element of type 2111 wrapping a single
        /// Schedule element whose attributes hold every property, including createddate and
        /// schedulesql. Each value goes through encodexml first. Returns 0 once the string is
        /// built, or -1 if building it throws.
        /// </summary>
        public int export(out string str_xml)
        { 
            str_xml = "";
            int int_result = -1;

            try
            {
                // *****XML Export*****
                str_xml = "<Object id=\"" + Fendetec.Util.glbfunctions.encodexml(this.id) + "\" type=\"" + Fendetec.Util.glbfunctions.encodexml("2111") + "\">";

                // Schedule XML
                str_xml = str_xml + "<Schedule name=\"" + Fendetec.Util.glbfunctions.encodexml(this.name) + "\" id=\"" + Fendetec.Util.glbfunctions.encodexml(this.id) + "\" destobjecttype=\"" + Fendetec.Util.glbfunctions.encodexml(this.destinationobjecttype) + "\" destobjectid=\"" + Fendetec.Util.glbfunctions.encodexml(this.destinationobjectid) + "\" sourceobjecttype=\"" + Fendetec.Util.glbfunctions.encodexml(this.sourceobjecttype) + "\" sourceobjectid=\"" + Fendetec.Util.glbfunctions.encodexml(this.sourceobjectid) + "\" creatorid=\"" + Fendetec.Util.glbfunctions.encodexml(this.creatorid) + "\" startdate=\"" + Fendetec.Util.glbfunctions.encodexml(this.startdate) + "\" enddate=\"" + Fendetec.Util.glbfunctions.encodexml(this.enddate) + "\" previousdate=\"" + Fendetec.Util.glbfunctions.encodexml(this.previousdate) + "\" nextdate=\"" + Fendetec.Util.glbfunctions.encodexml(this.nextdate) + "\" createddate=\"" + Fendetec.Util.glbfunctions.encodexml(this.createddate) + "\" schedulesql=\"" + Fendetec.Util.glbfunctions.encodexml(this.schedulesql) + "\" errorparam=\"" + Fendetec.Util.glbfunctions.encodexml(this.errorparam) + "\" repeattype=\"" + Fendetec.Util.glbfunctions.encodexml(this.repeattype) + "\" everyrepeat=\"" + Fendetec.Util.glbfunctions.encodexml(this.everyrepeat) + "\" everyfrequency=\"" + Fendetec.Util.glbfunctions.encodexml(this.everyfrequency) + "\" specifictype=\"" + Fendetec.Util.glbfunctions.encodexml(this.specifictype) + "\" specifichour=\"" + Fendetec.Util.glbfunctions.encodexml(this.specifichour) + "\" specificmonday=\"" + Fendetec.Util.glbfunctions.encodexml(this.specificmonday) + "\" specifictuesday=\"" + Fendetec.Util.glbfunctions.encodexml(this.specifictuesday) + "\" specificwednesday=\"" + Fendetec.Util.glbfunctions.encodexml(this.specificwednesday) + "\" specificthursday=\"" + Fendetec.Util.glbfunctions.encodexml(this.specificthursday) + "\" specificfriday=\"" + Fendetec.Util.glbfunctions.encodexml(this.specificfriday) + "\" specificsaturday=\"" + Fendetec.Util.glbfunctions.encodexml(this.specificsaturday) + "\" specificsunday=\"" + Fendetec.Util.glbfunctions.encodexml(this.specificsunday) + "\" specificdate=\"" + Fendetec.Util.glbfunctions.encodexml(this.specificdate) + "\" ></Schedule>";

                str_xml = str_xml + "</Object>";
                int_result = 0;
                // *****XML Export*****
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.schedule.export", "");
            }

            return int_result;
        }

        /// <summary>
        /// Restores a schedule from XML in the form export writes. Empty input, or an Object whose
        /// type is not 2111, does nothing and returns -1. Otherwise it loads any existing row with
        /// the same id, deletes it, and re-inserts from the XML under that same id; a failed load
        /// stops before the delete.
        /// </summary>
        public int import(string str_xml)
        {
            int int_result = -1;

            try
            {
                if (str_xml != "" && str_xml != null)
                {
                    // *****XML Import*****
                    string str_id = "";
                    string str_type = "";
                    XmlDocument obj_doc = new XmlDocument();
                    obj_doc.LoadXml(str_xml);

                    // The //Object path picks the first Object element anywhere in the document,
                    // so only one schedule per string is imported.
                    XmlNode obj_objectnode = obj_doc.SelectSingleNode("//Object");
                    Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "id", out str_id);
                    Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "type", out str_type);

                    if (str_type == "2111")
                    {
                        int_result = this.load(str_id);
                        if (int_result != 0) return int_result;

                        // After the delete this instance still holds the old row in obj_dataset,
                        // because delete does not clear it.
                        if (this.ifexists)
                            int_result = this.delete();

                        // addschedule returns add's status, so a validation or name-uniqueness
                        // code from add comes back from import after the old row has already been
                        // deleted.
                        int_result = this.addschedule(obj_doc, str_id);
                        if (int_result != 0) return int_result;
                    }

                    obj_objectnode = null;
                    obj_doc = null;
                    // *****XML Import*****
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.schedule.import", "");
            }

            return int_result;
        }

        /// <summary>
        /// Reads the Schedule element's attributes into strings and passes them to add with the
        /// given id, so the imported row goes through the same validation and name uniqueness
        /// check; a name already held by another id returns 2012. The schedule that add loads is
        /// not needed here and is disposed at once.
        /// </summary>
        private int addschedule(XmlDocument obj_doc, string str_scheduleid)
        {
            int int_result = -1;
            Fendetec.Application.schedule obj_schedule = null;

            string str_name = "";
            string str_destobjecttype = "";
            string str_destobjectid = "";
            string str_sourceobjecttype = "";
            string str_sourceobjectid = "";
            string str_creatorid = "";
            string str_startdate = "";
            string str_enddate = "";
            string str_previousdate = "";
            string str_nextdate = "";
            string str_createddate = "";
            string str_schedulesql = "";
            string str_errorparam = "";
            string str_repeattype = "";
            string str_everyrepeat = "";
            string str_everyfrequency = "";
            string str_specifictype = "";
            string str_specifichour = "";
            string str_specificmonday = "";
            string str_specifictuesday = "";
            string str_specificwednesday = "";
            string str_specificthursday = "";
            string str_specificfriday = "";
            string str_specificsaturday = "";
            string str_specificsunday = "";
            string str_specificdate = "";

            try
            {
                XmlNode obj_objectnode = obj_doc.SelectSingleNode("//Object/Schedule");
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "name", out str_name);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "destobjecttype", out str_destobjecttype);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "destobjectid", out str_destobjectid);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "sourceobjecttype", out str_sourceobjecttype);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "sourceobjectid", out str_sourceobjectid);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "creatorid", out str_creatorid);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "startdate", out str_startdate);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "enddate", out str_enddate);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "previousdate", out str_previousdate);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "nextdate", out str_nextdate);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "createddate", out str_createddate);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "schedulesql", out str_schedulesql);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "errorparam", out str_errorparam);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "repeattype", out str_repeattype);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "everyrepeat", out str_everyrepeat);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "everyfrequency", out str_everyfrequency);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "specifictype", out str_specifictype);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "specifichour", out str_specifichour);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "specificmonday", out str_specificmonday);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "specifictuesday", out str_specifictuesday);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "specificwednesday", out str_specificwednesday);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "specificthursday", out str_specificthursday);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "specificfriday", out str_specificfriday);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "specificsaturday", out str_specificsaturday);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "specificsunday", out str_specificsunday);
                Fendetec.Util.xmlutil.getattribute(null, obj_objectnode, "specificdate", out str_specificdate);
                obj_objectnode = null;

                int_result = this.add(str_scheduleid,str_name, str_destobjecttype, str_destobjectid, str_sourceobjecttype, str_sourceobjectid, str_creatorid, str_startdate, str_enddate, str_previousdate, str_nextdate, str_errorparam, str_repeattype, str_everyrepeat, str_everyfrequency, str_specifictype, str_specifichour, str_specificmonday, str_specifictuesday, str_specificwednesday, str_specificthursday, str_specificfriday, str_specificsaturday, str_specificsunday, str_specificdate, out obj_schedule);

                if (obj_schedule != null)
                {
                    obj_schedule.Dispose();
                }

                obj_schedule = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.schedule.addschedule", "");
            }

            return int_result;
        }
        #endregion

        /// <summary>
        /// Only the disposing path does any work: it drops the db and user references, disposes the
        /// DataSet and marks the object disposed. A call with false, as from the finalizer, changes
        /// nothing and leaves IsDisposed false.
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

        /// <summary>
        /// Public entry point: disposes managed state and calls SuppressFinalize so the finalizer
        /// does not run for an object already cleaned up.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only if Dispose was never called. It passes false, which Dispose(bool) above
        /// ignores.
        /// </summary>
        ~schedule()
        {
            Dispose(false);
        }
        /// <summary>
        /// Guards against releasing state twice. Only the true path of Dispose(bool) sets it.
        /// </summary>
        bool IsDisposed = false;
	}
}
