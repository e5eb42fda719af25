/*
 * Builds and runs database queries over the portal session history: sessions joined to their users
 * for a date and optional user, distinct login days, and deleting sessions in a login-time range.
 * Each method reads the caller-set db object for table prefix, lock hints, date formats and
 * locale, so db must be assigned before any call. getActivityList first turns its date into a
 * from/to condition through getdatecondition, which hands loggedinuser and db to conditionsql,
 * then appends the user filter. The three query methods log exceptions through db and return -1.
 */
using System;
using System.Data;

using Fendetec.Util;
using Fendetec.Application;
using Fendetec.Security;



namespace Fendetec.Portal
{
    /// <summary>
    /// fendetec.Portal.activitylog
    /// </summary>

    public class activitylog : IDisposable
    {

        /// <summary>
        /// Supplies the table prefix, lock hints, date formats, locale and query execution; it is
        /// null until set, and every method dereferences it.
        /// </summary>
        private Fendetec.Util.karomidb obj_db;
        public Fendetec.Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        /// <summary>
        /// Passed on only to conditionsql when the date condition is built.
        /// </summary>
        private user obj_user;
        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }

        /// <summary>
        /// function for initialization
        /// </summary>
        public activitylog()
        {
           
        }
        /// <summary>
        /// function for getActivityList of fendetec.Portal.activitylog
        /// </summary>
        public int getActivityList(string str_userkid, string str_date, out DataSet obj_dataset)
        {
            // Stays -1 if anything throws before GetDataSet returns.
            int str_result = -1;
            string str_dtcondition = "";
            string str_sql = "";
            string str_and = "";
            string str_condition = "";
            string str_wherecond = "";
            obj_dataset = null;
            try
            {

                // The same date is passed as start and end, so the range covers that one day; an
                // empty date falls back to the last 30 days inside getdatecondition.
                getdatecondition("", str_date, str_date, "session_logged_in_time", out str_dtcondition);


                // Empty, null or "0" means all users, so no user filter is added.
                if (str_userkid != "" && str_userkid != null && str_userkid != "0")
                {
                    // Single quotes are doubled so the id stays inside the SQL string literal.
                    str_wherecond = " portal_user.user_kid='" + str_userkid.Replace("'", "''") + "'";
                }

                if (str_wherecond != "" && str_wherecond != null)
                {
                    str_condition = " and " + str_wherecond;
                }
                // Joins users to their session history on user_kid; sessiondb prefixes both
                // tables, and nolock follows the user table only.
                str_sql = " select user_lastname,session_logged_ip,session_logged_in_time,session_logged_out_time,session_hit_count from "
                    + "\t" + this.obj_db.sessiondb + "portal_user portal_user " + this.obj_db.nolock
                    + " inner join " + this.obj_db.sessiondb + "portal_session_history portal_session_history "
                    + " on portal_user.user_kid=portal_session_history.user_kid "
                    + "\twhere  " + str_dtcondition + str_condition;

                str_result = this.obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Portal.activitylog.getActivityList", str_sql);
            }
            return str_result;
        }
        /// <summary>
        /// function for getdatecondition of fendetec.Portal.activitylog
        /// </summary>
        public void getdatecondition(string str_dtcondition, string str_sdate, string str_edate, string str_datecolumn, out string str_value)
        {
            str_value = "";
            string str_todate = "";
            string str_systo = "";
            string str_systodate = "";
            string str_datetocond = "";
            // Defaults apply only when both dates are empty: start becomes 30 days before the
            // current locale time and end becomes now. If only the start is empty it stays empty
            // and gives no lower bound.
            if (str_sdate == null || str_sdate == "")
            {
                if (str_edate == null || str_edate == "")
                {
                    DateTime newdate = Fendetec.Util.date.getcurrentdatetime(obj_db.locale);
                    Fendetec.Util.date.systemtoinput(newdate.AddDays(-30), obj_db.InputDateFormat, obj_db.locale, out str_sdate);
                    Fendetec.Util.date.systemtoinput(newdate, obj_db.InputDateFormat, obj_db.locale, out str_edate);
                }
            }
            // Culture used to parse the system-format strings produced by inputtosystem.
            System.IFormatProvider provider = new System.Globalization.CultureInfo(obj_db.locale, false).DateTimeFormat;
            if (str_sdate != "")
            {
                // Input format goes to system format, then is parsed and converted to database
                // format; an empty conversion leaves that bound empty.
                Fendetec.Util.date.inputtosystem(str_sdate, obj_db.InputDateFormat, obj_db.SysDateFormat, obj_db.locale, out str_systo);
                if (str_systo != "")
                {
                    Fendetec.Util.date.systemtodb(DateTime.Parse(str_systo, provider), obj_db.DbDateFormat, obj_db.locale, out str_systodate);
                }
            }

            if (str_edate != "")
            {
                Fendetec.Util.date.inputtosystem(str_edate, obj_db.InputDateFormat, obj_db.SysDateFormat, obj_db.locale, out str_todate);

                if (str_todate != "")
                {
                    // Moves the end bound to the close of that day: a date parsed as midnight
                    // becomes 23:59:59.599, so later logins that day fall inside the range.
                    DateTime newdate = DateTime.Parse(str_todate, provider);
                    newdate = newdate.AddHours(23);
                    newdate = newdate.AddMinutes(59);
                    newdate = newdate.AddSeconds(59);
                    newdate = newdate.AddMilliseconds(599);
                    Fendetec.Util.date.systemtodb(newdate, obj_db.DbDateFormat, obj_db.locale, out str_datetocond);
                }
            }
            provider = null;

            // Builds the final column condition from the two database-format bounds and disposes
            // the builder straight after.
            using (Fendetec.Application.conditionsql conditions = new Fendetec.Application.conditionsql())
            {
                conditions.db = this.obj_db;
                conditions.loggedinuser = this.obj_user;
                conditions.rep_getfromtodate(str_datecolumn, str_dtcondition, str_systodate, str_datetocond, out str_value);
            }
        }
        /// <summary>
        /// function for clearLogs of fendetec.Portal.activitylog
        /// </summary>
        public int clearLogs(out DataSet obj_dataset)
        {
            int str_result = -1;
            string str_sql = "";
            obj_dataset = null;
            try
            {


                // Converting with style 101 and back to datetime drops the time part, giving one
                // row per distinct login day, newest first; nothing is deleted here.
                str_sql = " select distinct convert(datetime,convert(varchar(11),session_logged_in_time,101)) "
                 + " from " + this.obj_db.sessiondb + "portal_session_history portal_session_history " + this.obj_db.rowlock
                 + " order by convert(datetime,convert(varchar(11),session_logged_in_time,101)) desc";
                str_result = this.obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Portal.activitylog.clearLogs", str_sql);
            }
            return str_result;
        }
        /// <summary>
        /// function for deleteLogs of fendetec.Portal.activitylog
        /// </summary>
        public int deleteLogs(string str_logdate, string str_todate)
        {
            int str_result = -1;
            string str_sql = "";
            try
            {
                // Both bounds are inclusive and go into the SQL as literals with quotes doubled,
                // so they must be in a format the database accepts.
                str_sql = " delete from " + this.obj_db.sessiondb + "portal_session_history " + this.obj_db.rowlock
                + " where session_logged_in_time >= '" + str_logdate.Replace("'", "''") + "' and session_logged_in_time <= '" + str_todate.Replace("'", "''") + "'";
                // Returns what Execute reports, or -1 if an exception was logged.
                str_result = this.obj_db.Execute(str_sql);
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Portal.activitylog.deleteLogs", str_sql);
            }
            return str_result;
            
        }

    





        //dispose memory
        private bool IsDisposed;
        public void Dispose()
        {
            // Dispose() calls Dispose(true)
            Dispose(true);
            // tell the GC that the Finalize process no longer needs
            // to be run for this object.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only the Dispose() path (true) clears the references and sets IsDisposed; after that,
        /// further calls do nothing.
        /// </summary>
        protected virtual void Dispose(Boolean disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Calls Dispose(false), which changes nothing in this class.
        /// </summary>
        ~activitylog()
        {
            // run dispose but let the class know it
            // is being called from the finalize function
            Dispose(false);
        }
    }
}
