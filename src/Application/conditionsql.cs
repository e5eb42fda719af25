/*
 * Turns one filter definition (column, operator code, condition keyword, value and display type)
 * into a SQL WHERE-clause fragment that is returned through an out parameter. getconditionsql is
 * the entry point. For display type 4 it first converts the from and to dates into the database
 * date format, then doubles single quotes in the value. It then picks a branch by the condition
 * keyword and hands the pieces to rep_customcondition or rep_getfromtodate. rep_customcondition
 * maps two-letter operator codes to SQL comparisons, chooses quoting by display type and uses the
 * parse helpers for comma-separated lists. Relative dates and user context values are emitted as
 * brace-wrapped placeholders such as {datelast7} or {userid}, and a 'co' or 'in' filter on display
 * type 14 stores its value in freetext instead of producing SQL.
 */
using System;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml.Xsl;
using System.Xml.XPath;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Application;

namespace Fendetec.Application
{
    /// <summary>
    /// Both SQL-building public methods always return 0 and deliver their text through an out
    /// string, so an empty string is the only sign that no condition was produced.
    /// </summary>
    public class conditionsql : IDisposable
    {
        /// <summary>
        /// conditionsql: Class to create condition sql
        /// Parameter:
        /// db (karomidb): db object
        /// loggedinuser (user): Login user object
        /// 
        /// Method:
        /// getconditionsql: method to get condition as SQL
        /// rep_getfromtodate: method to get from to date sql
        /// freetext: free text for field search
        /// </summary>

        private karomidb obj_db;
        private user obj_user;
        /// <summary>
        /// Set only by Dispose(true), so later Dispose calls do nothing.
        /// </summary>
        private bool IsDisposed = false;
        /// <summary>
        /// Written by rep_customcondition when a 'co' or 'in' filter has display type 14; each such
        /// filter overwrites the previous value rather than adding to it, and that filter
        /// contributes no SQL of its own.
        /// </summary>
        private string str_freetext = "";
        /// <summary>
        /// When empty, both date conversions fall back to db.DbDateFormat; a non-empty value set
        /// through dbdateformat replaces it.
        /// </summary>
        private string str_dbdateformat = "";

        public conditionsql()
        {
            
        }

        /// <summary>
        /// Write-only; it only affects conversions made after it is set, so set it before calling
        /// getconditionsql for a date filter.
        /// </summary>
        public string dbdateformat
        {
            set { str_dbdateformat = value; }
        }
        /// <summary>
        /// db: DB 
        /// </summary>
        public karomidb db
        {
            // The db is read only by the two date conversions, which take its DbDateFormat and
            // locale; without it those conversions fail, log the error and return an empty string.
            get
            {
                return obj_db;
            }
            set
            {
                obj_db = value;
            }
        }

        /// <summary>
        /// LoggedIn User Object
        /// </summary>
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
        /// fulltext search keyworld
        /// </summary>
        public string freetext
        {
            get
            {
                return str_freetext;
            }
        }

        /// <summary>
        /// Method to parse from and to date
        /// From date has to be less equal and To date has to be greater equal the given criteria
        /// </summary>
        /// <param name="str_columnname">Field Name</param>
        /// <param name="dt_condition">Value</param>
        /// <param name="str_fromdate">From Date</param>
        /// <param name="str_todate">To Date</param>
        /// <param name="str_return">Condition SQL</param>
        /// <returns></returns>
        /// 
        public int rep_getfromtodate(string str_columnname, string dt_condition, string str_fromdate, string str_todate, out string str_return)
        {
            // Each keyword becomes the column and a placeholder in parentheses with no operator
            // between them, e.g. column d with last7 gives (d {datelast7}); the placeholder text
            // is emitted as is.
            string str_condition = "";
            string str_return1 = "";

            // The keywords are tested first, so a recognised keyword wins over any from and to
            // dates passed alongside it.
            if (dt_condition == "today")
            {
                str_return1 = "(" + str_columnname + " {datecurrent})";
            }
            else if (dt_condition == "yesterday")
            {
                str_return1 = "(" + str_columnname + " {dateyesterday})";
            }
            else if (dt_condition == "tomorrow")
            {
                str_return1 = "(" + str_columnname + " {datetommorow})";
            }
            else if (dt_condition == "last7")
            {
                str_return1 = "(" + str_columnname + " {datelast7})";
            }
            else if (dt_condition == "last30")
            {
                str_return1 = "(" + str_columnname + " {datelast30})";
            }
            else if (dt_condition == "last60")
            {
                str_return1 = "(" + str_columnname + " {datelast60})";
            }
            else if (dt_condition == "last90")
            {
                str_return1 = "(" + str_columnname + " {datelast90})";
            }
            else if (dt_condition == "last120")
            {
                str_return1 = "(" + str_columnname + " {datelast120})";
            }
            else if (dt_condition == "next7")
            {
                str_return1 = "(" + str_columnname + " {datenext7})";
            }
            else if (dt_condition == "next30")
            {
                str_return1 = "(" + str_columnname + " {datenext30})";
            }
            else if (dt_condition == "next60")
            {
                str_return1 = "(" + str_columnname + " {datenext60})";
            }
            else if (dt_condition == "next90")
            {
                str_return1 = "(" + str_columnname + " {datenext90})";
            }
            else if (dt_condition == "next120")
            {
                str_return1 = "(" + str_columnname + " {datenext120})";
            }
            else if (str_fromdate != "" || str_todate != "")
            {
                // Either bound alone is enough: from F gives (d >= 'F'), to T gives (d <= 'T'),
                // and both give (d >= 'F' AND d <= 'T'); with no bound and no known keyword the
                // result stays empty.
                if (str_fromdate != "")
                {
                    // The dates are placed inside a quoted literal, so any single quote in them is
                    // doubled first.
                    str_condition = str_columnname + " >= '" + str_fromdate.Replace("'", "''") + "'";
                }
                if (str_todate != "")
                {
                    if (str_condition != "")
                    {
                        str_condition = str_condition + " AND ";
                    }
                    str_condition = str_condition + str_columnname + " <= '" + str_todate.Replace("'", "''") + "'";
                }
                str_return1 = "(" + str_condition + ")";
            }

            // Always returns 0; callers can only tell "no condition" from the empty out string.
            str_return = str_return1;

            return 0;
        }
        // end of rep_getfromtodate

        private string convertdatetodb(string str_date)
        {
            // Parses the date in the db locale, clears its hour and converts it with
            // date.systemtodb into the database format; empty input gives an empty string, and any
            // exception is logged and also gives an empty string, which rep_getfromtodate then
            // treats as a missing bound.
            string str_return = "";
            string str_dbdateformat1 = "";
            try
            {
                // An explicitly set dbdateformat takes precedence over the format reported by the
                // db.
                if (str_dbdateformat == "")
                {
                    str_dbdateformat1 = obj_db.DbDateFormat;
                }
                else
                {
                    str_dbdateformat1 = str_dbdateformat;
                }

                // Parsing follows the db locale, so the order of day and month in the input is
                // read according to that culture.
                DateTimeFormatInfo ObjDateFormatInfo = new CultureInfo(obj_db.locale, false).DateTimeFormat;
                if (str_date != "")
                {
                    DateTime date_date = DateTime.Parse(str_date, ObjDateFormatInfo);
                    int int_hour = 0;
                    int_hour = date_date.Hour;
                    // Only the hour is subtracted; minutes and seconds from the input are kept, so
                    // a parsed time of 10:15 becomes 00:15.
                    if (int_hour > 0)
                    {
                        date_date = date_date.AddHours(0 - int_hour);
                    }
                    Fendetec.Util.date.systemtodb(date_date, str_dbdateformat1, obj_db.locale, out str_return);
                }
                ObjDateFormatInfo = null;
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return str_return;
        }
        //end of convertdatetodb

        private string convertdatetodb_todate(string str_date)
        {
            // Follows the same steps as convertdatetodb, including the empty-string result on
            // empty input or any logged exception, and then moves the time forward before
            // converting it.
            string str_return = "";
            string str_dbdateformat1 = "";
            try
            {
                if (str_dbdateformat == "")
                {
                    str_dbdateformat1 = obj_db.DbDateFormat;
                }
                else
                {
                    str_dbdateformat1 = str_dbdateformat;
                }

                DateTimeFormatInfo ObjDateFormatInfo = new CultureInfo(obj_db.locale, false).DateTimeFormat;
                if (str_date != "")
                {
                    DateTime date_date = DateTime.Parse(str_date, ObjDateFormatInfo);
                    int int_hour = 0;
                    int_hour = date_date.Hour;
                    if (int_hour > 0)
                    {
                        date_date = date_date.AddHours(0 - int_hour);
                    }
                    // Adds 23 h 59 min 59 s 599 ms, so a date parsed at midnight becomes
                    // 23:59:59.599 of the same day and a <= bound covers that day up to that
                    // moment.
                    date_date = date_date.AddHours(23);
                    date_date = date_date.AddMinutes(59);
                    date_date = date_date.AddSeconds(59);
                    date_date = date_date.AddMilliseconds(599);
                    Fendetec.Util.date.systemtodb(date_date, str_dbdateformat1, obj_db.locale, out str_return);
                }
                ObjDateFormatInfo = null;
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return str_return;
        }
        //end of convertdatetodb_todate


        /// <summary>
        /// Method to get Condition sql
        /// </summary>
        /// <param name="str_column"></param>
        /// <param name="str_operator"></param>
        /// <param name="str_customcond"></param>
        /// <param name="str_valuetext"></param>
        /// <param name="int_displaytype"></param>
        /// <param name="dt_fromdate_sysformat"></param>
        /// <param name="dt_todate_sysformat"></param>
        /// <param name="str_return"></param>
        /// <returns></returns>
        /// 
        public int getconditionsql(string str_column, string str_operator, string str_customcond, string str_valuetext, int int_displaytype, string dt_fromdate_sysformat, string dt_todate_sysformat, out string str_return)
        {
            // All intermediate results start empty, so any path that matches nothing still returns
            // an empty condition.
            string str_return1 = "";
            string str_value = "";
            string str_fromdate_dbformat = "";
            string str_todate_dbformat = "";
            // Dates are converted only for display type 4; for every other type both stay empty,
            // which also makes a 'bt' operator produce nothing.
            if (int_displaytype == 4)
            {
                // convert condition date from system to DB format
                str_fromdate_dbformat = convertdatetodb(dt_fromdate_sysformat);
                str_todate_dbformat = convertdatetodb_todate(dt_todate_sysformat);
            }
            // A null value is treated as empty, and single quotes are doubled so that the value
            // can sit inside a SQL string literal.
            if (str_valuetext != null)
            {
                str_value = str_valuetext.Replace("'", "''");
            }

            // Order matters here: custom, variable, col, sql and formvariable are checked before
            // display type 4, so these keywords bypass the relative-date handling even on date
            // columns.
            if (str_customcond == "custom")
            {
                rep_customcondition(str_column, str_operator, str_value, int_displaytype, str_fromdate_dbformat, str_todate_dbformat, out str_return1);
            }
            else if (str_customcond == "variable")
            {
            }
            else if (str_customcond == "col")
            {
                // Passing display type 10 makes rep_customcondition write the value without
                // quotes, e.g. eq on column a with value b gives a = b.
                rep_customcondition(str_column, str_operator, str_value, 10, str_fromdate_dbformat, str_todate_dbformat, out str_return1);
            }
            else if (str_customcond == "sql")
            {
                // Also uses display type 10 but passes the original text without quote doubling,
                // so the value appears in the SQL exactly as given.
                rep_customcondition(str_column, str_operator, str_valuetext, 10, str_fromdate_dbformat, str_todate_dbformat, out str_return1);
            }
            else if (str_customcond == "formvariable")
            {
                // Wraps the escaped value in braces, e.g. x becomes {x}, and keeps the caller's
                // display type for quoting.
                rep_customcondition(str_column, str_operator, "{" + str_value + "}", int_displaytype, str_fromdate_dbformat, str_todate_dbformat, out str_return1);
            }

            else if (int_displaytype == 4)
            {
                // Here the condition keyword is the relative-date name; an unrecognised keyword
                // falls back to the converted from and to dates.
                rep_getfromtodate(str_column, str_customcond, str_fromdate_dbformat, str_todate_dbformat, out str_return1);
            }
            else
            {
                // User context keywords become placeholders passed with display type 2, which is
                // outside the bare and plain-quote lists, so eq on column c with userid gives c =
                // N'{userid}'.
                if (str_customcond == "userid")
                {
                    rep_customcondition(str_column, str_operator, "{userid}", 2, str_fromdate_dbformat, str_todate_dbformat, out str_return1);
                }
                else if (str_customcond == "fullname")
                {
                    rep_customcondition(str_column, str_operator, "{fullname}", 2, str_fromdate_dbformat, str_todate_dbformat, out str_return1);
                }
                else if (str_customcond == "ntprofile")
                {
                    rep_customcondition(str_column, str_operator, "{ntprofile}", 2, str_fromdate_dbformat, str_todate_dbformat, out str_return1);
                }
                else if (str_customcond == "sessionid")
                {
                    rep_customcondition(str_column, str_operator, "{sessionid}", 2, str_fromdate_dbformat, str_todate_dbformat, out str_return1);
                }
                else if (str_customcond == "karomimyteam")
                {
                    // rep_customcondition recognises this placeholder itself and writes c in
                    // {karomimyteam} without adding parentheses or quotes.
                    rep_customcondition(str_column, str_operator, "{karomimyteam}", 2, str_fromdate_dbformat, str_todate_dbformat, out str_return1);
                }
                else if (str_customcond.IndexOf("internal_") >= 0)
                {
                    string str_operator1 = "in";
                    if (str_operator == "nc")
                    {
                        str_operator1 = "ex";
                    }
                    rep_customcondition(str_column, str_operator1, "{" + str_customcond + "}", 10, str_fromdate_dbformat, str_todate_dbformat, out str_return1);
                }
                else
                {
                    // user value comparision
                    rep_customcondition(str_column, str_operator, str_customcond.Replace("'", "''"), int_displaytype, str_fromdate_dbformat, str_todate_dbformat, out str_return1);
                }
            }

            // When no keyword above matched, the keyword text itself, with its quotes doubled, was
            // used as the compared value and str_valuetext was ignored.
            str_return = str_return1;

            return 0;
        }
        //end of getcondition
        private int rep_customcondition(string str_column, string str_operator, string str_value1, int int_displaytype, string dt_fromdate_dbformat, string dt_todate_dbformat, out string str_return)
        {
            // Receives a value that is already escaped or deliberately raw; this method adds only
            // quoting, wildcards and list parentheses.
            string str_return1 = "";

            string str_value = str_value1;
            // The team placeholder bypasses all quoting: eq, co, sw and in give c in
            // {karomimyteam}, nc and ex give c not in {karomimyteam}, and any other operator
            // leaves the result empty.
            if (str_value == "{karomimyteam}")
            {
                if (str_operator == "eq" || str_operator == "co" || str_operator == "sw" || str_operator == "in")
                {
                    str_return1 = str_column + " in " + str_value ?? "";
                }
                else if (str_operator == "nc" || str_operator == "ex")
                {
                    str_return1 = str_column + " not in " + str_value ?? "";
                }
            }
            else
            {
                // 0 - No Quote 1- Single Quote
                int int_quote = 0;

                // As the branches below use it, int_quote 1 writes the value bare, 2 wraps it in
                // plain single quotes and 0 wraps it in N'...'. For example, eq with value 5 gives
                // c = 5 for display type 1, c = '5' for type 30 and c = N'5' for type 2.
                if (int_displaytype == 1 || int_displaytype == 9 || int_displaytype == 10 || int_displaytype == 5 || int_displaytype == 6 || int_displaytype == 15)
                {
                    int_quote = 1;
                }
                else if (int_displaytype == 30)
                {
                    int_quote = 2;
                }

                // A range is built only for display type 4, reusing rep_getfromtodate with no
                // keyword so that only the converted dates apply.
                if (str_operator == "bt")
                {
                    if (int_displaytype == 4)
                    {
                        rep_getfromtodate(str_column, "", dt_fromdate_dbformat, dt_todate_dbformat, out str_return1);
                    }
                }
                else if (str_operator == "eq")
                {
                    if (int_quote == 1)
                    {
                        str_return1 = str_column + " = " + str_value ;
                    }
                    else if (int_quote == 2)
                    {
                        str_return1 = str_column + " = '" + str_value + "'";
                    }
                    else
                    {
                        // In the N-quoted case an empty value matches both NULL and empty strings,
                        // giving ( c is null or c = '') instead of a comparison with N''.
                        if (str_value == "")
                        {
                            str_return1 = "( " + str_column + " is null or " + str_column + " = '')";
                        }
                        else
                        {
                            str_return1 = str_column + " = N'" + str_value + "'";
                        }
                    }
                }
                else if (str_operator == "lt")
                {
                    if (int_quote == 1)
                    {
                        str_return1 = str_column + " < " + str_value ;
                    }
                    else if (int_quote == 2)
                    {
                        str_return1 = str_column + " < '" + str_value + "'";
                    }
                    else
                    {
                        str_return1 = str_column + " < N'" + str_value + "'";
                    }
                }
                else if (str_operator == "gt")
                {
                    if (int_quote == 1)
                    {
                        str_return1 = str_column + " > " + str_value ;
                    }
                    else if (int_quote == 2)
                    {
                        str_return1 = str_column + " > '" + str_value + "'";
                    }
                    else
                    {
                        str_return1 = str_column + " > N'" + str_value + "'";
                    }
                }
                else if (str_operator == "le")
                {
                    if (int_quote == 1)
                    {
                        str_return1 = str_column + " <= " + str_value ;
                    }
                    else if (int_quote == 2)
                    {
                        str_return1 = str_column + " <= '" + str_value + "'";
                    }
                    else
                    {
                        str_return1 = str_column + " <= N'" + str_value + "'";
                    }
                }
                else if (str_operator == "ge")
                {
                    if (int_quote == 1)
                    {
                        str_return1 = str_column + " >= " + str_value ;
                    }
                    else if (int_quote == 2)
                    {
                        str_return1 = str_column + " >= '" + str_value + "'";
                    }
                    else
                    {
                        str_return1 = str_column + " >= N'" + str_value + "'";
                    }
                }
                else if (str_operator == "ne")
                {
                    if (int_quote == 1)
                    {
                        str_return1 = str_column + " <> " + str_value ;
                    }
                    else if (int_quote == 2)
                    {
                        str_return1 = str_column + " <> '" + str_value + "'";
                    }
                    else
                    {
                        str_return1 = str_column + " <> N'" + str_value + "'";
                    }
                }
                else if (str_operator == "co")
                {
                    // Type 9 embeds the value in the pattern, and type 10 concatenates it as an
                    // expression, as in c like N'%'+v+'%'. Type 14 records the value as freetext
                    // and yields no SQL. Other types accept a comma list through
                    // parsecontaincondition.
                    if (int_displaytype == 9)
                    {
                        str_return1 = str_column + " like N'%" + str_value + "%'";
                    }
                    else if (int_displaytype == 10)
                    {
                        str_return1 = str_column + " like N'%'+" + str_value + "+'%'";
                    }
                    else if (int_displaytype == 14)
                    {
                        str_freetext = str_value;
                    }
                    else
                    {
                        str_return1 = parsecontaincondition(str_column, str_value);
                    }
                }
                else if (str_operator == "in")
                {
                    // Types 9 and 10 insert the value unchanged as the list body, so it must
                    // already be a valid SQL list or subquery; other types quote each
                    // comma-separated item through parseincondition.
                    if (int_displaytype == 9)
                    {
                        str_return1 = str_column + " in (" + str_value + ")";
                    }
                    else if (int_displaytype == 10)
                    {
                        str_return1 = str_column + " in (" + str_value + ")";
                    }
                    else if (int_displaytype == 14)
                    {
                        str_freetext = str_value;
                    }
                    else
                    {
                        str_return1 = str_column + " in (" + parseincondition(str_value) + ")";
                    }
                }
                else if (str_operator == "ex")
                {
                    // Mirrors in with not in, except that display type 14 gets no special
                    // treatment here and goes through parseincondition.
                    if (int_displaytype == 9)
                    {
                        str_return1 = str_column + " not in (" + str_value + ")";
                    }
                    else if (int_displaytype == 10)
                    {
                        str_return1 = str_column + " not in (" + str_value + ")";
                    }
                    else
                    {
                        str_return1 = str_column + " not in (" + parseincondition(str_value) + ")";
                    }
                }
                else if (str_operator == "nc")
                {
                    // Unlike co, other types do not split on commas; the whole value goes into a
                    // single not like pattern.
                    if (int_displaytype == 9)
                    {
                        str_return1 = str_column + " not like N'%" + str_value + "%'";
                    }
                    else if (int_displaytype == 10)
                    {
                        str_return1 = str_column + " not like N'%'+" + str_value + "+'%'";
                    }
                    else
                    {
                        str_return1 = str_column + " not like N'%" + str_value + "%'";
                    }
                }
                else if (str_operator == "sw")
                {
                    // Same shape as co but with the wildcard only at the end; type 10 concatenates
                    // the value after an empty N'' literal.
                    if (int_displaytype == 9)
                    {
                        str_return1 = str_column + " like N'" + str_value + "%'";
                    }
                    else if (int_displaytype == 10)
                    {
                        str_return1 = str_column + " like N''+" + str_value + "+'%'";
                    }
                    else
                    {
                        str_return1 = parsestartwithcondition(str_column, str_value);
                    }
                }
            }
            // An unrecognised operator code leaves the result empty.
            str_return = str_return1;
            return 0;
        }
        //end of rep_customcondition

        private string parseincondition(string str_value)
        {
            // Splits on commas, strips double quotes from each item and single-quotes the
            // non-empty ones, so a,"b",,c gives 'a','b','c'; items are not trimmed, so a, b gives
            // 'a',' b'.
            string str_return1 = "";
            string str_temp = "";
            string str_value1 = "";
            string[] str_rvalue = str_value.Split(',');
            foreach (string str_value64 in str_rvalue)
            {
                str_value1 = str_value64.Replace("\"", "");
                if (str_value1 != "")
                {
                    if (str_temp != "")
                    {
                        str_temp = str_temp + ",";
                    }
                    str_temp = str_temp + "'" + str_value1 + "'";
                }
            }
            // When every item is empty after stripping, the original text is quoted whole, so an
            // empty value gives '' and a lone "" gives '""'.
            if (str_temp == "")
            {
                str_return1 = "'" + str_value + "'";
            }
            else
            {
                str_return1 = str_temp;
            }

            return str_return1;
        }
        //end of parseincondition

        private string parsecontaincondition(string str_columnname, string str_value)
        {
            // Builds one like test per non-empty item, joins them with or and wraps them in
            // parentheses; column c with x,y gives ( c like N'%x%' or  c like N'%y%').
            string str_return1 = "";
            string str_temp = "";
            string str_value1 = "";
            string[] str_rvalue = str_value.Split(',');
            foreach (string str_value64 in str_rvalue)
            {
                str_value1 = str_value64.Replace("\"", "");
                if (str_value1 != "")
                {
                    if (str_temp != "")
                    {
                        str_temp = str_temp + " or ";
                    }
                    str_temp = str_temp + " " + str_columnname + " like N'%" + str_value1 + "%'";
                }
            }
            // This branch is reached only when every stripped item was empty, so str_value1 is
            // empty and the result is c like N'%%'.
            if (str_temp == "")
            {
                str_return1 = str_columnname + " like N'%" + str_value1 + "%'";
            }
            else
            {
                str_return1 = "(" + str_temp + ")";
            }

            return str_return1;
        }
        //end of parsecontaincondition
        private string parsestartwithcondition(string str_columnname, string str_value)
        {
            // Splits the value like parsecontaincondition but puts the wildcard only at the end,
            // so column c with x,y gives ( c like N'x%' or  c like N'y%').
            string str_return1 = "";
            string str_temp = "";
            string str_value1 = "";
            string[] str_rvalue = str_value.Split(',');
            foreach (string str_value64 in str_rvalue)
            {
                str_value1 = str_value64.Replace("\"", "");
                if (str_value1 != "")
                {
                    if (str_temp != "")
                    {
                        str_temp = str_temp + " or ";
                    }
                    str_temp = str_temp + " " + str_columnname + " like N'" + str_value1 + "%'";
                }
            }
            // With no surviving item, the pattern is just the wildcard, giving c like N'%'.
            if (str_temp == "")
            {
                str_return1 = str_columnname + " like N'" + str_value1 + "%'";
            }
            else
            {
                str_return1 = "(" + str_temp + ")";
            }

            return str_return1;
        }
        //end of parsestartwithcondition

        protected virtual void Dispose(bool disposedStatus)
        {
            // Only drops the db and user references. When called with false, as the finalizer
            // does, nothing happens and IsDisposed stays false.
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
        public void Dispose()
        {
            Dispose(true);
            // Skips the finalizer once the references have been dropped explicitly.
            GC.SuppressFinalize(this);
        }
        ~conditionsql()
        {
            Dispose(false);
        }
    }
}
