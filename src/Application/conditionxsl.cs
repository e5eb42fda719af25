/*
 * Builds XPath-style predicate text for one filter and returns it through an out parameter.
 * gettempsql chooses a path by condition keyword and data type. Custom values go straight to
 * rep_custcond. Date types go to getdate, which emits a brace-wrapped relative-date placeholder.
 * User and status keywords are first turned into a fixed placeholder or number and then formatted
 * by rep_custcond, which writes column[predicate] followed by the joining text str_cond and a
 * space.
 */
using System;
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
    public class conditionxsl : IDisposable
    {
        /// <summary>
        /// conditionxsl: Class to create condition xsl
        /// Parameter:
        /// db (karomidb): db object
        /// loggedinuser (user): Login user object
        /// 
        /// Methods:
        /// gettempsql: method to get condition as Xsl
        /// getdate: method to get from to date xsl
        /// </summary>
        /// 
        private karomidb obj_db;
        private user obj_user;
        /// <summary>
        /// Set only by Dispose(true), so repeated Dispose calls do nothing.
        /// </summary>
        private bool IsDisposed = false;

        public conditionxsl()
        {
    
        }
        /// <summary>
        /// db: DB 
        /// </summary>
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
        /// Method to parse from nad to date
        /// From date has to be less equal and To date has to be greater equal the given criteria
        /// </summary>
        /// <param name="str_columnname"></param>
        /// <param name="dt_condition"></param>
        /// <param name="str_return"></param>
        /// <returns></returns>
        /// 
        private int getdate(string str_columnname, string dt_condition, out string str_return)
        {
            // Each keyword becomes the column followed by a placeholder in parentheses. Only today
            // puts = between them, so column d gives (d={xsldatecurrent}) for today but
            // (d{xsldatelast7}) for last7. An unrecognised keyword produces an empty string.
            string str_return1 = "";
            if (dt_condition == "today")
            {
                str_return1 = "(" + str_columnname + "={xsldatecurrent})";
            }
            else if (dt_condition == "tomorrow")
            {
                str_return1 = "(" + str_columnname + "{xsldatetommorow})";
            }
            else if (dt_condition == "last7")
            {
                str_return1 = "(" + str_columnname + "{xsldatelast7})";
            }
            else if (dt_condition == "last30")
            {
                str_return1 = "(" + str_columnname + "{xsldatelast30})";
            }
            else if (dt_condition == "last60")
            {
                str_return1 = "(" + str_columnname + "{xsldatelast60})";
            }
            else if (dt_condition == "last90")
            {
                str_return1 = "(" + str_columnname + "{xsldatelast90})";
            }
            else if (dt_condition == "last120")
            {
                str_return1 = "(" + str_columnname + "{xsldatelast120})";
            }
            else if (dt_condition == "next7")
            {
                str_return1 = "(" + str_columnname + "{xsldatenext7})";
            }
            else if (dt_condition == "next30")
            {
                str_return1 = "(" + str_columnname + "{xsldatenext30})";
            }
            else if (dt_condition == "next60")
            {
                str_return1 = "(" + str_columnname + "{xsldatenext60})";
            }
            else if (dt_condition == "next90")
            {
                str_return1 = "(" + str_columnname + "{xsldatenext90})";
            }
            else if (dt_condition == "next120")
            {
                str_return1 = "(" + str_columnname + "{xsldatenext120})";
            }

            str_return = str_return1;

            return 0;
        }
        //end of getdate
        /// <summary>
        /// Method to get Condition xsl
        /// </summary>
        /// <param name="str_column"></param>
        /// <param name="str_operator"></param>
        /// <param name="str_customcond"></param>
        /// <param name="str_value1"></param>
        /// <param name="str_cond"></param>
        /// <param name="datatype"></param>
        /// <param name="str_return"></param>
        /// <returns></returns>
        /// 
        public int gettempsql(string str_column, string str_operator, string str_customcond, string str_value1, string str_cond, int datatype, out string str_return)
        {
            // Every path ends with 0 as the return value, and an empty out string means that no
            // keyword or operator matched.
            string str_return1 = "";

            if (str_customcond == "custom")
            {
                // Only the custom path writes str_return directly, and it passes the caller's
                // datatype through to decide quoting.
                rep_custcond(str_column, str_operator, str_value1, str_cond, datatype, out str_return);
            }
            else
            {
                // For datatype 4 the keyword is the date name, and str_operator, str_value1 and
                // str_cond are unused, so no joining text follows the date fragment.
                if (datatype == 4)
                {
                    getdate(str_column, str_customcond, out str_return1);
                }
                else if (datatype == 2)
                {
                    // Passing datatype 2 quotes the placeholder as a string, so userid with eq and
                    // cond "and" gives col[.='{userid}'] and  with a trailing space.
                    if (str_customcond == "userid")
                    {
                        rep_custcond(str_column, str_operator, "{userid}", str_cond, 2, out str_return1);
                    }
                    else if (str_customcond == "fullname")
                    {
                        rep_custcond(str_column, str_operator, "{fullname}", str_cond, 2, out str_return1);
                    }
                    else if (str_customcond == "ntprofile")
                    {
                        rep_custcond(str_column, str_operator, "{ntprofile}", str_cond, 2, out str_return1);
                    }
                    else if (str_customcond == "sessionid")
                    {
                        rep_custcond(str_column, str_operator, "{sessionid}", str_cond, 2, out str_return1);
                    }
                }
                else if (datatype == 6)
                {
                    // Status names map to the numbers 0 through 4 in the order idle, active,
                    // complete, stop, abandoned and are passed with datatype 1, so they are
                    // written unquoted, e.g. idle with eq gives col[.=0] followed by str_cond.
                    if (str_customcond == "idle")
                    {
                        rep_custcond(str_column, str_operator, 0.ToString(), str_cond, 1, out str_return1);
                    }
                    else if (str_customcond == "active")
                    {
                        rep_custcond(str_column, str_operator, 1.ToString(), str_cond, 1, out str_return1);
                    }
                    else if (str_customcond == "complete")
                    {
                        rep_custcond(str_column, str_operator, 2.ToString(), str_cond, 1, out str_return1);
                    }
                    else if (str_customcond == "stop")
                    {
                        rep_custcond(str_column, str_operator, 3.ToString(), str_cond, 1, out str_return1);
                    }
                    else if (str_customcond == "abandoned")
                    {
                        rep_custcond(str_column, str_operator, 4.ToString(), str_cond, 1, out str_return1);
                    }
                    else if (datatype == 7)
                    {
                        str_return1 = "";
                    }
                    else if (datatype == 8)
                    {
                        str_return1 = "";
                    }
                }

                // A keyword that matches no branch for its datatype, or any datatype other than 2,
                // 4 and 6, leaves the result empty.
                str_return = str_return1;
            }
            // Always returns 0.
            return 0;

        }
        // end of method

        private void rep_custcond(string str_column, string str_operator, string str_value, string str_cond, int datatype, out string str_return)
        {
            // Datatypes 1 and 9 write the value bare and all others use single quotes. For
            // example, ge with value 5 and cond "or" gives col[.>=5] or  for datatype 1 and
            // col[.>='5'] or  for datatype 2. The value is inserted exactly as passed.
            string str_return1 = "";

            if (str_operator == "eq")
            {
                if (datatype == 1 || datatype == 9)
                {
                    str_return1 = str_column + "[.=" + str_value + "] " + str_cond + " ";
                }
                else
                {
                    str_return1 = str_column + "[.='" + str_value + "'] " + str_cond + " ";
                }
            }
            else if (str_operator == "lt")
            {
                if (datatype == 1 || datatype == 9)
                {
                    str_return1 = str_column + "[.<" + str_value + "] " + str_cond + " ";
                }
                else
                {
                    str_return1 = str_column + "[.<'" + str_value + "'] " + str_cond + " ";
                }
            }
            else if (str_operator == "gt")
            {
                if (datatype == 1 || datatype == 9)
                {
                    str_return1 = str_column + "[.>" + str_value + "] " + str_cond + " ";
                }
                else
                {
                    str_return1 = str_column + "[.>'" + str_value + "'] " + str_cond + " ";
                }
            }
            else if (str_operator == "le")
            {
                if (datatype == 1 || datatype == 9)
                {
                    str_return1 = str_column + "[.<=" + str_value + "] " + str_cond + " ";
                }
                else
                {
                    str_return1 = str_column + "[.<='" + str_value + "'] " + str_cond + " ";
                }
            }
            else if (str_operator == "ge")
            {
                if (datatype == 1 || datatype == 9)
                {
                    str_return1 = str_column + "[.>=" + str_value + "] " + str_cond + " ";
                }
                else
                {
                    str_return1 = str_column + "[.>='" + str_value + "'] " + str_cond + " ";
                }
            }
            else if (str_operator == "ne")
            {
                if (datatype == 1 || datatype == 9)
                {
                    str_return1 = str_column + "[.<>" + str_value + "] " + str_cond + " ";
                }
                else
                {
                    str_return1 = str_column + "[.<>'" + str_value + "'] " + str_cond + " ";
                }
            }
            else if (str_operator == "co" || str_operator == "in")
            {
                // co and in share the like form, and nc and ex share not like. Datatype 9 writes
                // the pattern unquoted, so co with x gives col[ like %x%], while other types give
                // col[ like '%x%'].
                if (datatype == 9)
                {
                    str_return1 = str_column + "[ like %" + str_value + "%] " + str_cond + " ";
                }
                else
                {
                    str_return1 = str_column + "[ like '%" + str_value + "%'] " + str_cond + " ";
                }
            }
            else if (str_operator == "nc" || str_operator == "ex")
            {
                if (datatype == 9)
                {
                    str_return1 = str_column + "[ not like %" + str_value + "%] " + str_cond + " ";
                }
                else
                {
                    str_return1 = str_column + "[ not like '%" + str_value + "%'] " + str_cond + " ";
                }
            }
            else if (str_operator == "sw")
            {
                // Puts the wildcard only at the end, so sw with x gives col[ like 'x%'] followed
                // by str_cond, or col[ like x%] for datatype 9.
                if (datatype == 9)
                {
                    str_return1 = str_column + "[ like " + str_value + "%] " + str_cond + " ";
                }
                else
                {
                    str_return1 = str_column + "[ like '" + str_value + "%'] " + str_cond + " ";
                }
            }
            // An unrecognised operator yields an empty string without the str_cond suffix.
            str_return = str_return1;
        }
        //end of rep_custcond

        protected virtual void Dispose(bool disposedStatus)
        {
            // Only drops the db and user references. A call with false from the finalizer does
            // nothing.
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
            GC.SuppressFinalize(this);
        }
        ~conditionxsl()
        {
            Dispose(false);
        }
    }
}
