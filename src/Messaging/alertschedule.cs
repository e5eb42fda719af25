/*
 * Holds one alert schedule row in a private one-row DataSet, reads its fields by column position,
 * and builds the SQL that loads, inserts, updates and deletes rows of portal_msg_alert_schedule
 * through the db object. A caller sets db and loggedinuser first, then fills the row either with
 * load, which queries by id under the tenant and access filter, or with datarow, which copies a
 * row from a list query. edit, delete and updatenextschedule act on that loaded row and return
 * 2003 when none is loaded. export writes the loaded row as XML, and import reads such XML back,
 * replacing any visible row with the same id. The data methods catch exceptions, log them with the
 * SQL through the db object, and return an integer result instead of throwing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Xml;
using System.Text;
using System.Globalization;
using System.IO;
using Fendetec.Util;
using Fendetec.Security; 
namespace Fendetec.Messaging
{
    public class alertschedule: IDisposable
    { 
        #region Class Variables
        /// <summary>
        /// Database context that supplies the table prefixes configdb and sessiondb, the lock
        /// hints, the tenant id and the locale, and runs every query here. It must be set before
        /// any data method is called, since even the catch blocks log through it.
        /// </summary>
        karomidb obj_db;
        /// <summary>
        /// User whose user_kid becomes created_by on insert and seeds the new schedule id in the
        /// public add.
        /// </summary>
        user obj_user;
        /// <summary>
        /// One-table copy of the current schedule row; null or an empty table means no schedule is
        /// loaded, which ifexists checks. Every property reads row 0 of table 0 by column position.
        /// </summary>
        DataSet obj_dataset;
        /// <summary>
        /// Set only by Dispose(true), so repeated Dispose calls do nothing.
        /// </summary>
        private bool IsDisposed=false;
        #endregion

        #region Constructor
        public alertschedule()
        {
        }
        #endregion

        #region Properties

        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        /// <summary>
        /// the user who has loggedin into the database
        /// </summary>
        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }

        /// <summary>
        /// Adds the datarow as an object of the DataSet object
        /// </summary>
        /// <param name="obj_parentdataset"></param>
        /// <param name="obj_row"></param>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        { 
            // Clone copies only the schema of the parent DataSet, so this object gets an empty
            // table of the same shape, and ImportRow then copies in just this one row; later
            // changes to the parent's rows are not seen here.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        public bool ifexists
        {
            get
            {
                // Both checks are needed: before load or datarow the DataSet is null, and a load
                // that matched no row leaves an empty table.
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        public string id
        {
            get
            {
                if (ifexists)
                {
                    // Column positions follow selectedcolumns: 0 is schedule_id, 1 schedule_name,
                    // 2 appl_versionid and so on, so reordering that list shifts the meaning of
                    // every property below.
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                return null;
            }
        }

        public string name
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
        public string applversionid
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

        public string viewid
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
        public string templateid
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
        public string parameterid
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
        public string startdate
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][6].ToString();
                }
                return null;
            }
        }
        public string enddate
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][7].ToString();
                }
                return null;
            }
        }
         
        public string nextschedule
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][8].ToString();
                }
                return null;
            }
        }
        public int repeattype
        {
            get
            {
                int int_repeattype=0;
                if (ifexists)
                {
                    // int.TryParse sets the output to 0 when the text is not a whole number, so a
                    // NULL column (whose ToString is an empty string) and an unloaded object both
                    // read as 0; the success flag of TryParse is ignored.
                    int.TryParse(obj_dataset.Tables[0].Rows[0][9].ToString(), out int_repeattype);
                    return int_repeattype;   
                }
                return int_repeattype;
            }
        }
        public int period
        {
            get
            {
                int int_period=0;
                if (ifexists)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][10].ToString(), out int_period);
                    return int_period;   
                }
                return int_period;
            }
        }
        
        public int period_type
        {
            get
            {
                int int_periodtype=0;
                if (ifexists)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][11].ToString(), out int_periodtype);
                    return int_periodtype;   
                }
                return int_periodtype;
            }
        }
        public int monthlydate
        {
            get
            {
                int int_monthlydate=0;
                if (ifexists)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][12].ToString(), out int_monthlydate);
                    return int_monthlydate;   
                }
                return int_monthlydate;
            }
        }
        public int time
        {
            get
            {
                int int_time=0;
                if (ifexists)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][13].ToString(), out int_time);
                    return int_time;   
                }
                return int_time;
            }
        }
        /// <summary>
        /// Position 14 is the literal '' as user_lastname in selectedcolumns, so with that select
        /// list this property returns an empty string for any loaded row.
        /// </summary>
        public string createdbylastname
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][14].ToString();
                }
                return null;
            }
        }
        public string createdby
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][15].ToString();
                }
                return null;
            }
        }
        public string createddate
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][16].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// day1 to day7 read positions 17 to 23 in the same way as the other integer properties,
        /// with 0 for a missing or non-numeric value.
        /// </summary>
        public int day1
        {
            get
            {
                int int_day1 = 0;
                if (ifexists)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][17].ToString(), out int_day1);
                    return int_day1;
                }
                return int_day1;
            }
        }
        public int day2
        {
            get
            {
                int int_day2 = 0;
                if (ifexists)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][18].ToString(), out int_day2);
                    return int_day2;
                }
                return int_day2;
            }
        }
        public int day3
        {
            get
            {
                int int_day3 = 0;
                if (ifexists)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][19].ToString(), out int_day3);
                    return int_day3;
                }
                return int_day3;
            }
        }
        public int day4
        {
            get
            {
                int int_day4 = 0;
                if (ifexists)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][20].ToString(), out int_day4);
                    return int_day4;
                }
                return int_day4;
            }
        }
        public int day5
        {
            get
            {
                int int_day5 = 0;
                if (ifexists)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][21].ToString(), out int_day5);
                    return int_day5;
                }
                return int_day5;
            }
        }
        public int day6
        {
            get
            {
                int int_day6 = 0;
                if (ifexists)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][22].ToString(), out int_day6);
                    return int_day6;
                }
                return int_day6;
            }
        }
        public int day7
        {
            get
            {
                int int_day7 = 0;
                if (ifexists)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][23].ToString(), out int_day7);
                    return int_day7;
                }
                return int_day7;
            }
        }
        public string previousdate
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][24].ToString();
                }
                return null;
            }
        }
        public string tenantid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][25].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// The default is declared inside the branch here, but the result matches the other integer
        /// properties: 0 when nothing is loaded or the value does not parse.
        /// </summary>
        public int accesstype
        {
            get
            {
                if (ifexists)
                {
                    int int_accesstype = 0;
                    int.TryParse(obj_dataset.Tables[0].Rows[0][26].ToString(), out int_accesstype);
                    return int_accesstype;
                }
                return 0;
            }
        }

        /// <summary>
        /// the columns selected for an alert schedule, in the order read by the properties
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                // This order is the contract for all the positional properties above and is also
                // used unchanged by alertschedulelist; adding a column anywhere but at the end
                // shifts every later property.
                return "portal_msg_alert_schedule.schedule_id," +
                    "portal_msg_alert_schedule.schedule_name," +
                    "portal_msg_alert_schedule.appl_versionid," +
                    "portal_msg_alert_schedule.view_id," +
                    "portal_msg_alert_schedule.template_id," +
                    "portal_msg_alert_schedule.parameter_id," +
                    "portal_msg_alert_schedule.start_date," +
                    "portal_msg_alert_schedule.end_date," +
                    "portal_msg_alert_schedule.next_schedule," +
                    "portal_msg_alert_schedule.repeat_type," +
                    "portal_msg_alert_schedule.period," +
                    "portal_msg_alert_schedule.period_type," +
                    "portal_msg_alert_schedule.monthly," +
                    "portal_msg_alert_schedule.time," +
                    "'' as user_lastname," +
                    "portal_msg_alert_schedule.created_by," +
                    "portal_msg_alert_schedule.created_date," +
                    "portal_msg_alert_schedule.day1," +
                    "portal_msg_alert_schedule.day2," +
                    "portal_msg_alert_schedule.day3," +
                    "portal_msg_alert_schedule.day4," +
                    "portal_msg_alert_schedule.day5," +
                    "portal_msg_alert_schedule.day6," +
                    "portal_msg_alert_schedule.day7," +
                    "portal_msg_alert_schedule.previous_date," +
                    "portal_msg_alert_schedule.tenant_id," +
                    "portal_msg_alert_schedule.access_type";
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Loads the details of an alert schedule
        /// </summary>
        public int load(string str_scheduleid)
        {
            string str_sql = "";
            int int_retval = -1;
            try
            {
                // The schedule is joined to portal_user on created_by, so a schedule whose creator
                // has no portal_user row is not found. The row must also belong to the current
                // tenant or have a global or shared access_type. The id is embedded with each
                // single quote doubled, so a'b becomes 'a''b'.
                str_sql = "Select "+selectedcolumns + " " +
                       "from " + obj_db.configdb + "portal_msg_alert_schedule portal_msg_alert_schedule " +
                       obj_db.nolock + "inner join " + obj_db.sessiondb + "portal_user portal_user" +
                       obj_db.nolock + "on portal_user.user_kid = portal_msg_alert_schedule.created_by" +
                       " and portal_msg_alert_schedule.schedule_id='" + str_scheduleid.Replace("'", "''") + "'" +
                       " and (portal_msg_alert_schedule.tenant_id='" + obj_db.tenantid + "' or portal_msg_alert_schedule.access_type in (" + (int)glbconstantenums.sdsecurityaccess.global + "," + (int)glbconstantenums.sdsecurityaccess.shared + "))";
                // GetDataSet replaces obj_dataset, dropping whatever was loaded before; its result
                // is returned unchanged, and whether a row matched is seen through ifexists.
                int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception generic_e)
            {
                // The SQL text is logged with the exception, and int_retval keeps -1 unless
                // GetDataSet had already returned.
                obj_db.logerror(generic_e, "Fendetec.Messaging.alertschedule.load", str_sql);
            }
            return int_retval;
        }
        /// <summary>
        /// Adds a new alert schedule
        /// </summary>
        public int add(string str_schedulename, string str_applversionid, string str_viewid, string str_templateid,
            string str_parameterid, string str_startdate, string str_enddate,int int_repeattype, int int_period, int int_periodtype,int int_monthlydate,
            int int_time,int int_day1,int int_day2,int int_day3,int int_day4,int int_day5,int int_day6,int int_day7, int int_accesstype)
        {
            string str_sql = "";
            string str_temp = "";
            string str_scheduleid = "";
            int int_count = 0;
            int int_retval = -1;

            try
            {
                // Schedule names must be unique within the current tenant: this counts rows with
                // the same name, compared as a Unicode N'' literal, and the same tenant_id.
                str_sql = "select count(*) from " + obj_db.configdb + "portal_msg_alert_schedule" +
                    obj_db.nolock + "where schedule_name=N'" + str_schedulename.Replace("'", "''") + "' and "+
                    "tenant_id='"+obj_db.tenantid+"' ";
                int_retval = obj_db.GetSingleValue(str_sql, 0, out str_temp);
                if (int.TryParse(str_temp, out int_count))
                {
                    if (int_count > 0)
                    {
                        // Returned before any insert when the name is taken, so the caller can
                        // tell a duplicate name apart from the -1 default.
                        return 2001;
                    }
                    // The new id comes from glbfunctions.getuniquenumber with the logged-in user's
                    // key, so loggedinuser must be set before add is called.
                    str_scheduleid = glbfunctions.getuniquenumber(obj_user.user_kid);

                    // Delegates to the private overload, which inserts with the id it is given;
                    // import calls that overload directly to keep an exported id.
                    int_retval = add(str_scheduleid, str_schedulename, str_applversionid, str_viewid, str_templateid,
            str_parameterid, str_startdate, str_enddate,int_repeattype, int_period, int_periodtype,int_monthlydate,
            int_time,int_day1,int_day2,int_day3,int_day4,int_day5,int_day6,int_day7, int_accesstype);
                }
                else
                {
                    // A count that does not parse as an integer is reported as -1 and nothing is
                    // inserted.
                    int_retval = -1;
                }
            }
            catch (Exception generic_e)
            {
                obj_db.logerror(generic_e, "Fendetec.Messaging.alertschedule.add", str_sql);
            }
            return int_retval;
        }

        /// <summary>
        /// Inserts a row under a given id without the name check made by the public add. created_by
        /// is the current user, created_date is set by the database with getdate(), tenant_id is
        /// the current tenant, and next_schedule and previous_date are not in the column list.
        /// </summary>
        private int add(string str_scheduleid, string str_schedulename, string str_applversionid, string str_viewid, string str_templateid,
            string str_parameterid, string str_startdate, string str_enddate,int int_repeattype, int int_period, int int_periodtype,int int_monthlydate,
            int int_time,int int_day1,int int_day2,int int_day3,int int_day4,int int_day5,int int_day6,int int_day7, int int_accesstype)
        {
            string str_sql = "";
            int int_retval = -1;

            try
            {
                // Strings are placed between single quotes with each quote doubled, the name as an
                // N'' literal; integers are appended in their default ToString form.
                str_sql = "insert into " + obj_db.configdb + "portal_msg_alert_schedule " + obj_db.rowlock+
                    "(schedule_id,schedule_name,appl_versionid,view_id,template_id,parameter_id," +
                    "start_date,end_date,repeat_type,period,period_type,monthly,time,"+
                    "created_by,created_date,day1,day2,day3,day4,day5,day6,day7,tenant_id,access_type)" +
                    " values ('" + str_scheduleid.Replace("'", "''") + "',N'" + str_schedulename.Replace("'", "''") + "','" +
                    str_applversionid.Replace("'", "''") + "','" + str_viewid.Replace("'", "''") + "','" + str_templateid.Replace("'", "''") + "','" +
                    str_parameterid.Replace("'", "''") + "','" + str_startdate.Replace("'", "''") + "','" + str_enddate.Replace("'", "''") + "'," +
                    int_repeattype + "," + int_period + "," + int_periodtype + "," + int_monthlydate + "," + int_time +
                    ",'" + obj_user.user_kid +
                    "',getdate()," + int_day1 + "," + int_day2 + "," + int_day3 + "," + int_day4 + "," + int_day5 + "," + 
                    int_day6+ "," + int_day7 + ",'"+obj_db.tenantid+"',"+ int_accesstype+ ")";
                // The Execute result becomes the result of add; the public add and import both
                // pass it on.
                int_retval = obj_db.Execute(str_sql);
            }
            catch (Exception generic_e)
            {
                obj_db.logerror(generic_e, "Fendetec.Messaging.alertschedule.add", str_sql);
            }
            return int_retval;
        }

        /// <summary>
        /// Modifies an alert schedule.
        /// </summary>
        public int edit(string str_schedulename, string str_applversionid, string str_viewid, string str_templateid, 
            string str_parameterid, string str_startdate, string str_enddate, int int_repeattype, int int_period, 
            int int_periodtype, int int_monthlydate, int int_time, int int_day1, int int_day2, int int_day3, 
            int int_day4, int int_day5, int int_day6, int int_day7, int int_accesstype)
        {
            string str_sql = "";
            string str_temp = "";
            int int_count = 0;
            int int_retval = -1;

            try
            {
                // 2003 is returned when no schedule is loaded, because both the name check and the
                // update use the loaded id.
                if (!ifexists)
                {return 2003;}

                // The duplicate check excludes the schedule's own id, so saving a schedule under
                // its unchanged name does not return 2001.
                str_sql = "select count(*) from " + obj_db.configdb + "portal_msg_alert_schedule" +
                   obj_db.nolock + "where schedule_name=N'" + str_schedulename.Replace("'", "''") + "' and "+
                    "schedule_id<>'"+id.Replace("'", "''")+"' and tenant_id='"+obj_db.tenantid+"' ";
                int_retval = obj_db.GetSingleValue(str_sql, 0, out str_temp);
                if (int.TryParse(str_temp, out int_count))
                {
                    if (int_count > 0)
                    {return 2001;}
                    // Every editable column is rewritten from the arguments, so a caller must pass
                    // the current value of anything it does not mean to change. The where clause
                    // also matches tenant_id, so a global or shared schedule loaded from another
                    // tenant is not changed by this update.
                    str_sql = "update " + obj_db.configdb + "portal_msg_alert_schedule" + obj_db.rowlock+
                        "set schedule_name=N'"+str_schedulename.Replace("'", "''")+"'," +
                        "appl_versionid='" + str_applversionid.Replace("'", "''") + "'," +
                        "view_id='" + str_viewid.Replace("'", "''") + "'," +
                        "template_id='" + str_templateid.Replace("'", "''") + "'," +
                        "parameter_id='" + str_parameterid.Replace("'", "''") + "'," +
                        "start_date='" + str_startdate.Replace("'", "''") + "'," +
                        "end_date='" + str_enddate.Replace("'", "''") + "'," +
                        "repeat_type=" + int_repeattype + "," +
                        "period=" + int_period + "," +
                        "period_type=" + int_periodtype + "," +
                        "monthly=" + int_monthlydate + "," +
                        "time=" + int_time + "," +
                        "day1=" + int_day1 + "," +
                        "day2=" + int_day2+ "," +
                        "day3=" + int_day3+ "," +
                        "day4=" + int_day4 + "," +
                        "day5=" + int_day5 + "," +
                        "day6=" + int_day6 + "," +
                        "day7=" + int_day7 + "," +
                        "access_type=" + int_accesstype +
                        " where schedule_id='" + id.Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "'";
                    // obj_dataset is not reloaded, so the properties keep the values read before
                    // the edit until load is called again.
                    int_retval = obj_db.Execute(str_sql);
                }
                else
                {
                    int_retval = -1;
                }
            }
            catch (Exception generic_e)
            {
                obj_db.logerror(generic_e, "Fendetec.Messaging.alertschedule.edit", str_sql);
            }
            return int_retval;
        }
        /// <summary>
        /// Deletes the loaded schedule, matching both its id and the current tenant_id. The row
        /// stays in obj_dataset afterwards, so ifexists is still true and the properties still
        /// return the deleted values; import relies on this to put the schedule back if its
        /// replacement cannot be added.
        /// </summary>
        public int delete()
        {
            string str_sql = "";
            int int_retval = -1;

            try
            {
                if (!ifexists)
                {return 2003;}

                str_sql = "delete from " + obj_db.configdb + "portal_msg_alert_schedule" + obj_db.rowlock+
                    "where schedule_id ='" + id.Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "'";
                int_retval = obj_db.Execute(str_sql);
            }
            catch (Exception generic_e)
            {
                obj_db.logerror(generic_e, "Fendetec.Messaging.alertschedule.delete", str_sql);
            }
            return int_retval;
        }

        /// <summary>
        /// Returns current date : for generating next run.
        /// </summary>
        private string getcurrrentdbdate()
        {
            DateTimeFormatInfo obj_datetimeforminfo = null;
            string str_dbdate = "";
            try
            {
                // Today's date at midnight is formatted in the database date format and locale by
                // date.systemtodb; passing the DateTimeFormatInfo to Convert.ToDateTime leaves a
                // DateTime value unchanged. On any error the empty string is returned.
                obj_datetimeforminfo = new CultureInfo(obj_db.locale, false).DateTimeFormat;
                Fendetec.Util.date.systemtodb(Convert.ToDateTime(DateTime.Today, obj_datetimeforminfo),
                    obj_db.DbDateFormat, obj_db.locale, out str_dbdate);
            }
            catch (Exception generic_e)
            {
                obj_db.logerror(generic_e, "Fendetec.Messaging.alertschedule.getcurrrentdbdate", "");
            }
            return str_dbdate;
        }
        /// <summary>
        /// Returns current date and time : if monthly with date to date update.
        /// </summary>
        private string getcurrrentdbdatetime()
        {
            string str_dbdate = "";
            string str_dbdatetime = "";
            DateTimeFormatInfo obj_datetimeforminfo = null;
            try
            {
                obj_datetimeforminfo = new CultureInfo(obj_db.locale, false).DateTimeFormat;
                Fendetec.Util.date.systemtodb(Convert.ToDateTime(DateTime.Today, obj_datetimeforminfo),
                   obj_db.DbDateFormat, obj_db.locale, out str_dbdate);
                // The date text used is the one from getcurrrentdbdate, to which addcurrenttime
                // then appends the present time of day; an empty date gives a result that starts
                // with a space.
                str_dbdate = getcurrrentdbdate();
                str_dbdatetime = addcurrenttime(str_dbdate);
            }
            catch (Exception generic_e)
            {
                obj_db.logerror(generic_e, "Fendetec.Messaging.alertschedule.getcurrrentdbdatetime", "");
            }
            return str_dbdatetime;
        }

        /// <summary>
        /// Adds date and time with the current year and month
        /// </summary>
        private string adddatetime(int int_date, string str_time)
        {
            string str_datetime = "";
            int int_year = 0;
            int int_month = 0;
            int int_hour = 0;
            int int_minute = 0;
            try
            {
                // Year and month come from the local clock, so the date argument is a day of the
                // current month. The time text is expected as hour:minute; anything that does not
                // split into exactly two parts leaves both at 0. For example 15 and 09:30 give the
                // current year, month and 15 joined by DbDateSep, then 9 and 30 without leading
                // zeros.
                int_year = DateTime.Now.Year;
                int_month = DateTime.Now.Month;
                string[] str_arrtime = str_time.Split(':');
                if (str_arrtime.Length == 2)
                {
                    int.TryParse(str_arrtime[0], out int_hour);
                    int.TryParse(str_arrtime[1], out int_minute);
                }
                str_datetime = int_year + obj_db.DbDateSep + int_month + obj_db.DbDateSep + int_date + " " + int_hour + ":" + int_minute + ":";
            }
            catch (Exception generic_e)
            {
                obj_db.logerror(generic_e, "Fendetec.Messaging.alertschedule.adddatetime", "");
            }
            return str_datetime;
        }
        /// <summary>
        /// Adds current time to the database date: db date + time as current
        /// for monthly update with no time.
        /// </summary>
        private string addcurrenttime(string str_dbdate)
        {
            string str_dbdatetime = "";
            int int_hour = 0;
            int int_minute = 0;
            int int_second = 0;
            int int_ms = 0;
            try
            {
                // Only the text before the first space is kept, so any time already on the date is
                // replaced. Split always returns at least one element, so any non-null input
                // reaches the branch below; a null input throws, is logged, and gives an empty
                // result.
                string[] str_arrdate = str_dbdate.Split(' ');
                // For date part taking current time no time zone is used
                if (str_arrdate.Length > 0)
                {
                    // The clock is read again for each part, and ToLocalTime does not change a
                    // value already in local time. The parts are written as plain integers without
                    // padding, so a date part D at 9:05:07.045 gives D 9:5:7:45.
                    DateTime date = DateTime.Now;
                    date = date.ToLocalTime();
                    int_hour = date.TimeOfDay.Hours;
                    date = DateTime.Now;
                    date = date.ToLocalTime();
                    int_minute = date.TimeOfDay.Minutes;
                    date = DateTime.Now;
                    date = date.ToLocalTime();
                    int_second = date.TimeOfDay.Seconds;
                    date = DateTime.Now;
                    date = date.ToLocalTime();
                    int_ms = date.TimeOfDay.Milliseconds;
                    str_dbdatetime = str_arrdate[0].ToString() + " " +
                        int_hour + ":" + int_minute + ":" + int_second + ":" + int_ms;
                }
            }
            catch (Exception generic_e)
            {
                obj_db.logerror(generic_e, "Fendetec.Messaging.alertschedule.addcurrenttime", "");
            }
            return str_dbdatetime;
        }
        /// <summary>
        /// Replaces anything after the first space of a database date with the given time text, so
        /// D 00:00 and 14:30 give D 14:30. The time text is used as it is, without checking.
        /// </summary>
        private string addtime(string str_dbdate, string str_time)
        {
            string str_dbdatetime = "";
            try
            {
                string[] str_arrdate = str_dbdate.Split(' ');
                if (str_arrdate.Length > 0)
                {
                    str_dbdatetime = str_arrdate[0].ToString() + " " + str_time;
                }
            }
            catch (Exception generic_e)
            {
                obj_db.logerror(generic_e, "Fendetec.Messaging.alertschedule.addtime", "");
            }
            return str_dbdatetime;
        }

        /// <summary>
        /// Converts a date typed in InputDateFormat to SysDateFormat, parses that with the database
        /// locale, and formats it in DbDateFormat. An empty input, or one the first step turns into
        /// an empty string, leaves str_dbdate empty.
        /// </summary>
        private void getdbdate(string str_sysdate,out string str_dbdate)
        {
            str_dbdate = "";
            string str_date="";
            DateTimeFormatInfo obj_datetimeforminfo=null;
            try
            {
                obj_datetimeforminfo=new CultureInfo(obj_db.locale,false).DateTimeFormat;
                if (str_sysdate != "")
                {
                    Fendetec.Util.date.inputtosystem(str_sysdate, obj_db.InputDateFormat,
                        obj_db.SysDateFormat, obj_db.locale, out str_date);
                    if (str_date != "")
                    {
                        // DateTime.Parse throws on text it cannot read in the locale; the
                        // exception is logged and str_dbdate stays empty because systemtodb is not
                        // reached.
                        Fendetec.Util.date.systemtodb(DateTime.Parse(str_date, obj_datetimeforminfo),
                            obj_db.DbDateFormat, obj_db.locale, out str_dbdate);
                    }
                }
                obj_datetimeforminfo = null;
            }
            catch (Exception generic_e)
            {
                obj_db.logerror(generic_e, "Fendetec.Messaging.alertschedule.getdbdate", "");
            }
        }

        /// <summary>
        /// updates hte next schedule date for the current date
        /// this should be DB date but since passed as parameter it is not validated as date
        /// </summary>
        /// <param name="str_nextscheduledate"></param>
        /// <returns></returns>
        public int updatenextschedule(string str_nextscheduledate)
        {
            string str_sql = "";
            int int_retval = -1;

            try
            {
                if (!ifexists)
                { return 2003; }

                // Only next_schedule is set, and the row is matched by schedule_id alone, with no
                // tenant condition, unlike edit and delete. The loaded row is not refreshed, so
                // nextschedule still returns the old value.
                str_sql = "update " + obj_db.configdb + "portal_msg_alert_schedule" + obj_db.rowlock+
                    "set next_schedule='"+str_nextscheduledate.Replace("'","''")+"' " +
                    "where schedule_id='" + id.Replace("'", "''")+"'";
                int_retval = obj_db.Execute(str_sql);
            }
            catch (Exception generic_e)
            {
                obj_db.logerror(generic_e, "Fendetec.Messaging.alertschedule.updatenextschedule", str_sql);
            }
            return int_retval;
        }
         
        /// <summary>
        /// Writes the loaded schedule's XML to a file named after its id in the given folder, so
        /// folder C:\exports and id 42 give C:\exports\42.xml. The result of export(out) is not
        /// checked; if it failed, the XML is empty and addfile returns -1 without writing.
        /// </summary>
        public int export(string str_path)
        {
            string str_xml = "";
            string str_xmlpath = "";
            int int_retval = -1;
            try
            {
                export(out str_xml);
                str_xmlpath = str_path + @"\" + id + ".xml";
                int_retval = addfile(str_xmlpath, str_xml);
            }
            catch (Exception generic_e)
            {
                obj_db.logerror(generic_e, "Fendetec.Messaging.alertschedule.export", "");
            }
            return int_retval;
        }

        /// <summary>
        /// Exports information to a XML format
        /// </summary>
        /// <param name="str_xml">the xml that contains information about the alert schedule</param>
        public int export(out string str_xml)
        {
            StringBuilder obj_xmlstr = null;
            str_xml = "";
            int int_retval = -1;
            try
            {
                obj_xmlstr = new StringBuilder();
                // The id is written as it is, while the type attribute is a fixed value passed
                // through encodexml; import finds this element with //Object and reads the id back
                // from it.
                obj_xmlstr.Append("<Object id=\"" + id + "\" type=\"" + glbfunctions.encodexml("2208") + "\">");
                // Attribute names here must match those read in addschedule. Only free-text and
                // date values go through encodexml; ids and integers are written as they are.
                // createdby, createddate, nextschedule and previousdate are exported but not read
                // back by addschedule, and tenantid and createdbylastname are not exported.
                obj_xmlstr.Append("<AlertSchedule name=\"" + glbfunctions.encodexml(name) +
                    "\" applversionid=\"" + applversionid + "\" viewid=\"" + viewid +
                    "\" templateid=\"" + templateid +
                    "\" parameterid=\"" + glbfunctions.encodexml(parameterid) +
                    "\" startdate=\"" + glbfunctions.encodexml(startdate) +
                    "\" enddate=\"" + glbfunctions.encodexml(enddate) +
                    "\" nextschedule=\"" + glbfunctions.encodexml(nextschedule) +
                    "\" repeattype=\"" + repeattype +
                    "\" period=\"" + period +
                    "\" periodtype=\"" + period_type +
                    "\" monthly=\"" + monthlydate +
                    "\" time=\"" + time +
                    "\" createdby=\"" + glbfunctions.encodexml(createdby) +
                    "\" createddate=\"" + glbfunctions.encodexml(createddate) +
                    "\" day1=\"" + day1 +
                    "\" day2=\"" + day2 +
                    "\" day3=\"" + day3 +
                    "\" day4=\"" + day4 +
                    "\" day5=\"" + day5 +
                    "\" day6=\"" + day6 +
                    "\" day7=\"" + day7 +
                    "\" previousdate=\"" + glbfunctions.encodexml(previousdate) +
                    "\" accesstype=\"" + glbfunctions.encodexml(accesstype.ToString()) +
                    "\" />"); 

                obj_xmlstr.Append("</Object>");
                str_xml = obj_xmlstr.ToString();
                obj_xmlstr = null;
                // 0 is set only after the whole string is built, so an exception while building
                // leaves -1 and str_xml empty.
                int_retval = 0;
            }
            catch (Exception generic_e)
            {
                obj_db.logerror(generic_e, "Fendetec.Messaging.alertschedule.export(out)", "");
            }
            return int_retval;
        }
        /// <summary>
        /// adds the file into the physical file system
        /// </summary>
        /// <param name="str_filename">complete physical path of the file</param>
        /// <param name="str_xml"></param>
        /// <returns></returns>
        private int addfile(string str_filename, string str_xml)
        {
            int int_retval = -1;
            try
            {
                // A null or empty XML string writes nothing and returns -1.
                if (str_xml != null && str_xml != "")
                {
                    // The old file is deleted first because FileMode.CreateNew throws if the file
                    // exists, so a later export of the same schedule replaces the earlier one.
                    if (File.Exists(str_filename))
                    {
                        File.Delete(str_filename);
                    }
                    FileStream obj_filestream = new FileStream(str_filename, FileMode.CreateNew, FileAccess.Write);
                    StreamWriter obj_writer = new StreamWriter(obj_filestream);
                    // The file is new and empty, so seeking to the end leaves the position at 0.
                    // StreamWriter writes UTF-8, its default encoding.
                    obj_writer.BaseStream.Seek(0, SeekOrigin.End);
                    obj_writer.Write(str_xml);
                    obj_writer.Flush();
                    // Closing the writer also closes the FileStream, so the later Close and
                    // Dispose calls on the stream have nothing left to release.
                    obj_writer.Close();
                    obj_writer.Dispose();
                    obj_filestream.Close();
                    obj_filestream.Dispose();
                    int_retval = 0;
                }
            }
            catch (Exception generic_e)
            {
                obj_db.logerror(generic_e, "Fendetec.Messaging.alertschedule.addfile", "");
            }
            return int_retval;
        }
        /// <summary>
        /// imports the import information from XML
        /// </summary>
        public int import(string str_xml)
        { 
            XmlDocument obj_xmldoc = null;
            XmlNode obj_node = null;
            string str_scheduleid = "";
            int int_retval = -1;

            try
            {
                obj_xmldoc = new XmlDocument();
                // With no resolver, LoadXml does not fetch external resources such as a DTD the
                // document refers to.
                obj_xmldoc.XmlResolver = null;
                obj_xmldoc.LoadXml(str_xml);
                // The first Object element anywhere in the document gives the schedule id, as
                // written by export(out).
                obj_node = obj_xmldoc.SelectSingleNode("//Object");
                xmlutil.getattribute(null, obj_node, "id", out str_scheduleid);
                // Loading by the imported id shows whether a schedule with that id is already
                // visible to this tenant; a nonzero result stops the import before anything is
                // changed.
                int_retval = load(str_scheduleid);
                if (int_retval != 0) return int_retval;
                // An existing schedule is deleted so the imported one can be inserted under the
                // same id; if the delete fails, the import stops with nothing added.
                if (ifexists)
                { 
                  //to get schedule_id exists need to load the details
                    int_retval = this.delete();
                    if (int_retval != 0)
                        return int_retval;
                } 
                // On success addschedule reloads the object, so it then holds the imported row.
                int_retval = addschedule(ref obj_xmldoc, str_scheduleid); 
                // a failed add puts the deleted schedule back, still loaded in this object
                if (int_retval != 0 && ifexists)
                    add(id, name, applversionid, viewid, templateid, parameterid, startdate, enddate, repeattype, period, period_type,
                        monthlydate, time, day1, day2, day3, day4, day5, day6, day7, accesstype);
                obj_node = null;
                obj_xmldoc = null;
               
            }
            catch (Exception generic_e)
            {
                obj_db.logerror(generic_e, "Fendetec.Messaging.alertschedule.import", "");
            }
            return int_retval;
        }
        /// <summary>
        /// adds the alert schedule information
        /// </summary>
        private int addschedule(ref XmlDocument obj_xmldoc, string str_scheduleid)
        {
            XmlNode obj_node = null;
            string str_name = "";
            string str_applversionid = "";
            string str_viewid = "";
            string str_templateid = "";
            string str_parameterid = "";
            string str_startdate = "";
            string str_enddate = "";
            string str_repeattype = "";
            string str_period = ""; 
            string str_periodtype = "";
            string str_monthly = "";
            string str_time = ""; 
            string str_day1 = "";
            string str_day2 = "";
            string str_day3 = "";
            string str_day4 = "";
            string str_day5 = "";
            string str_day6 = "";
            string str_day7 = "";
            int int_period = 0;
            int int_periodtype = 0;
            int int_repeattype = 0;
            int int_monthly = 0;
            int int_time = 0; 
            int int_day1 = 0;
            int int_day2 = 0;
            int int_day3 = 0;
            int int_day4 = 0;
            int int_day5 = 0;
            int int_day6 = 0;
            int int_day7 = 0;
            int int_retval = -1;
            string str_accesstype="";
            int int_accesstype=0;

            try
            {
                // Reads the AlertSchedule attributes written by export(out), inserts them under
                // the given id through the private add, so no name check is made, and then reloads
                // the object with that id.
                DateTimeFormatInfo obj_datetimeforminfo = new CultureInfo(obj_db.locale, false).DateTimeFormat;
                obj_node = obj_xmldoc.SelectSingleNode("//Object/AlertSchedule");
                xmlutil.getattribute(null, obj_node, "name", out str_name);
                xmlutil.getattribute(null, obj_node, "applversionid", out str_applversionid);
                xmlutil.getattribute(null, obj_node, "viewid", out str_viewid);
                xmlutil.getattribute(null, obj_node, "templateid", out str_templateid);
                xmlutil.getattribute(null, obj_node, "parameterid", out str_parameterid);
                xmlutil.getattribute(null, obj_node, "startdate", out str_startdate);
                xmlutil.getattribute(null, obj_node, "enddate", out str_enddate);               
                xmlutil.getattribute(null, obj_node, "repeattype", out str_repeattype);
                // Missing or non-numeric integer attributes become 0, as int.TryParse sets its
                // output to 0 on failure.
                int.TryParse(str_repeattype, out int_repeattype);
                xmlutil.getattribute(null, obj_node, "period", out str_period);
                int.TryParse(str_period, out int_period);
                xmlutil.getattribute(null, obj_node, "periodtype", out str_periodtype);
                int.TryParse(str_periodtype, out int_periodtype);
                xmlutil.getattribute(null, obj_node, "monthly", out str_monthly);
                int.TryParse(str_monthly, out int_monthly);
                xmlutil.getattribute(null, obj_node, "time", out str_time);
                int.TryParse(str_time, out int_time);
                xmlutil.getattribute(null, obj_node, "day1", out str_day1);
                int.TryParse(str_day1, out int_day1);
                xmlutil.getattribute(null, obj_node, "day2", out str_day2);
                int.TryParse(str_day2, out int_day2);
                xmlutil.getattribute(null, obj_node, "day3", out str_day3);
                int.TryParse(str_day3, out int_day3);
                xmlutil.getattribute(null, obj_node, "day4", out str_day4);
                int.TryParse(str_day4, out int_day4);
                xmlutil.getattribute(null, obj_node, "day5", out str_day5);
                int.TryParse(str_day5, out int_day5);
                xmlutil.getattribute(null, obj_node, "day6", out str_day6);
                int.TryParse(str_day6, out int_day6);
                xmlutil.getattribute(null, obj_node, "day7", out str_day7);
                int.TryParse(str_day7, out int_day7);
                xmlutil.getattribute(null, obj_node, "accesstype",out  str_accesstype);
                // An access type that is missing, not a number, or 0 falls back to personal.
                if (!int.TryParse(str_accesstype, out int_accesstype))
                { int_accesstype = (int)glbconstantenums.sdsecurityaccess.personal; }
                if (int_accesstype == 0)
                { int_accesstype = (int)glbconstantenums.sdsecurityaccess.personal; }
                obj_node = null; 

                // A nonzero insert result is returned at once, leaving the object holding whatever
                // row it had before.
                int_retval = add(str_scheduleid, str_name,str_applversionid, str_viewid, str_templateid, 
                    str_parameterid,str_startdate,str_enddate,int_repeattype,int_period,int_periodtype,
                    int_monthly,int_time, int_day1, int_day2, int_day3, int_day4,int_day5, int_day6,int_day7, int_accesstype);
                if (int_retval != 0)
                    return int_retval;
                // load replaces the data this object held, so from here the properties show the
                // imported schedule, and its result becomes the result of addschedule.
                int_retval = this.load(str_scheduleid); 
            }
            catch (Exception generic_e)
            {
                obj_db.logerror(generic_e, "Fendetec.Messaging.alertschedule.addschedule", "");
            }
            return int_retval;
        }
         
        #endregion

        #region IDisposable Members

        /// <summary>
        /// function to clear objects found in memory
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) releases the DataSet and clears the references; SuppressFinalize stops
            // the finalizer, which would not do any of this.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes all the child objects
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            // Only the disposing path does work and sets IsDisposed, so a call from the finalizer
            // leaves the object as it is and a second Dispose call is ignored.
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_user = null;
                    obj_db = null;
                    if (obj_dataset != null)
                    { obj_dataset.Dispose(); }
                    obj_dataset = null;
                    IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// destructor called by the garbage collector.
        /// it also calls the dispose method
        /// </summary>
        ~alertschedule()
        {
            // Passes false, which Dispose(bool) treats as a no-op.
            Dispose(false);
        }

        #endregion 

    }
}
