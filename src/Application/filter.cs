/*
 * Builds the choice lists that a filter editor shows for one field. get_filter turns a
 * display-type code into one of several private builders. Each builder returns a DataSet of three
 * string tables, in this order: value sources (Value/Text), comparison operators
 * (oprValue/oprText) and fixed custom values (customValue/customText). Every builder reads the
 * filtertype value to decide whether a Column or a Variable source is offered, so filtertype must
 * be set before get_filter is called. The text and lookup builders query the database through the
 * db object. All other builders emit only literal rows. Failures are logged and rethrown, and
 * Dispose drops the db and user references.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Fendetec.Util;
using Fendetec.Security;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Data.OleDb;
using System.Net;
using System.Net.Mail;
using WebRequest = System.Net.WebRequest;
using WebResponse = System.Net.WebResponse;
using Newtonsoft.Json;

namespace Fendetec.Application
{
    /// <summary>
    /// Holds the db and user references and the filter type across calls. One instance can serve
    /// several get_filter calls, and each call builds a fresh DataSet without keeping anything from
    /// the previous one. It implements IDisposable only to release its two references.
    /// </summary>
    public class filter : System.IDisposable
    {
        /// <summary>
        /// Connection and query helper. Its defaultdb, datadb, sessiondb, nolock and tenantid
        /// members are spliced into SQL text by get_stringfilter and get_internalfilter, and its
        /// GetDataSet runs that text. It is null until the db setter runs, and null again after
        /// Dispose.
        /// </summary>
        private karomidb obj_db;
        /// <summary>
        /// User reference exposed through loggedinuser. No method in this class reads it, and
        /// Dispose sets it back to null.
        /// </summary>
        private user obj_user;
        /// <summary>
        /// Becomes true once Dispose(true) has run, so any later Dispose call does nothing.
        /// </summary>
        private bool IsDisposed;
        /// <summary>
        /// Decides which extra value source every builder adds. A value of 2 adds Column, 0 or 1
        /// adds Variable, and any other value adds neither. As a field it starts at 0, so an
        /// instance whose filtertype is never set offers Variable.
        /// </summary>
        private int int_filtertype;

        /// <summary>
        /// Must be assigned before get_filter receives a code that reaches get_stringfilter or
        /// get_internalfilter, because both dereference it. The other builders never touch it.
        /// </summary>
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }

        /// <summary>
        /// Creates an empty instance. The db, loggedinuser and filtertype values are all supplied
        /// afterwards through their properties.
        /// </summary>
        public filter()
        {
        }

        /// <summary>
        /// Write-only: the value cannot be read back. Each builder reads the field at the moment
        /// get_filter runs, so changing it between calls affects only the next result.
        /// </summary>
        public int filtertype
        {
            set { int_filtertype = value; }
        }

        /// <summary>
        /// Entry point that parses str_displaytype into a display code, runs one builder and hands
        /// that builder's DataSet back through obj_dataset. Every builder either returns 0 or
        /// throws. The starting -1 is therefore overwritten on every path that returns, and 0 means
        /// success. The caller owns the returned DataSet.
        /// </summary>
        public int get_filter(string str_displaytype, out DataSet obj_dataset)
        {
            // Assigned first so the out parameter has a value even if something throws before a
            // builder runs.
            obj_dataset = null;
            int int_return = -1;
            int src_id = 0;

            // A string that is not an integer, such as "abc", an empty string or null, falls back
            // to code 2 and so gets the text lists.
            if (!int.TryParse(str_displaytype, out src_id))
            {
                src_id = 2;
            }
            try
            {
                // Dispatch table. Codes 1 and 30 get the integer lists. Codes 2, 14, 18 to 24 and
                // any unlisted code get the text lists. Code 3 gets boolean, 4 date, 5 duration, 6
                // workflow status and 15 document status. Codes 7, 8, 16, 17, 25, 26, 27 and 28 go
                // to get_internalfilter. For example, "26" parses to 26 and reaches
                // get_internalfilter(26, ...).
                switch (src_id)
                {
                    ////integer
                    case 1:
                        int_return = get_intfilter(out obj_dataset);
                        break;
                    case 30:
                        int_return = get_intfilter(out obj_dataset);
                        break;
                    //text;
                    case 2:
                        // The text builder queries the role-parameter table, so this path needs db
                        // to be set. That includes the default branch and the fallback for
                        // non-numeric input.
                        int_return = get_stringfilter(out obj_dataset);
                        break;
                    //checkbox;
                    case 3:
                        int_return = get_boolfilter(out obj_dataset);
                        break;
                    //datetime;
                    case 4:
                        int_return = get_datefilter(out obj_dataset);
                        break;
                    //duration;
                    case 5:
                        int_return = get_durationfilter(out obj_dataset);
                        break;
                    //status;
                    case 6:
                        int_return = get_wfstatusfilter(out obj_dataset);
                        break;
                    //location;
                    case 7:
                        // The code is passed on unchanged because get_internalfilter uses it to
                        // choose which table to query and which columns to copy.
                        int_return = get_internalfilter(7, out obj_dataset);
                        break;
                    //department;
                    case 8:
                        int_return = get_internalfilter(8, out obj_dataset);
                        break;
                    case 25:
                        int_return = get_internalfilter(25, out obj_dataset);
                        break;
                    case 26:
                        int_return = get_internalfilter(26, out obj_dataset);
                        break;
                    case 14:
                        int_return = get_stringfilter(out obj_dataset);
                        break;
                    case 16:
                        int_return = get_internalfilter(16, out obj_dataset);
                        break;
                    case 17:
                        int_return = get_internalfilter(17, out obj_dataset);
                        break;
                    case 18:
                        int_return = get_stringfilter(out obj_dataset);
                        break;
                    case 20:
                        int_return = get_stringfilter(out obj_dataset);
                        break;
                    case 19:
                        int_return = get_stringfilter(out obj_dataset);
                        break;
                    case 21:
                        int_return = get_stringfilter(out obj_dataset);
                        break;
                    case 22:
                        int_return = get_stringfilter(out obj_dataset);
                        break;
                    case 23:
                        int_return = get_stringfilter(out obj_dataset);
                        break;
                    case 24:
                        int_return = get_stringfilter(out obj_dataset);
                        break;
                    case 15:
                        // Code 15 is listed among the text codes but gets the document status
                        // lists instead.
                        int_return = get_dmsstatusfilter(out obj_dataset);
                        break;
                    //role(E);
                    case 27:
                        int_return = get_internalfilter(27, out obj_dataset);
                        break;
                    //role(C);
                    case 28:
                        int_return = get_internalfilter(28, out obj_dataset);
                        break;
                    //text;
                    default:
                        // Any code not listed above, for example 9 or 99, is treated as text, the
                        // same as a value that fails to parse.
                        int_return = get_stringfilter(out obj_dataset);
                        break;
                }
            }
            catch (Exception e)
            {
                // Each builder already logs and rethrows. An exception raised inside a builder is
                // therefore logged here a second time before throw; passes it on with its original
                // stack trace.
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_return;
        }

        /// <summary>
        /// Builds the lists for numeric fields. Value sources are Custom and SQL Statement plus
        /// Column or Variable. The operators are eq, in, ex, lt, gt, le, ge and ne, and there is
        /// one blank custom row. Nothing is queried, so db need not be set. Example: with
        /// filtertype 2, Tables[0] holds custom, sql and col.
        /// </summary>
        private int get_intfilter(out DataSet obj_dataset)
        {
            // Created before the try block so obj_dataset already holds an empty DataSet if a
            // later step throws.
            obj_dataset = new System.Data.DataSet();
            System.Data.DataTable dt_filteroptions = new System.Data.DataTable();
            System.Data.DataTable dt_opr = new System.Data.DataTable();
            // All three tables are created outside try so that the finally block below can still
            // reach them.
            DataTable dt_filtercustomoptions = new System.Data.DataTable();
            try
            {
                DataColumn col_FilterValue = null;
                DataColumn col_OprValue = null;
                DataColumn col_FilterTxt = null;
                DataColumn col_OprTxt = null;
                DataRow row = null;
                DataRow oprow = null;

                // All six columns are typed string, so every code below is stored as text, numeric
                // ones included. These column names are the keys used by the row indexers further
                // down.
                col_FilterValue = new DataColumn();
                col_FilterValue.DataType = System.Type.GetType("System.String");
                col_FilterValue.ColumnName = "Value";

                col_OprValue = new DataColumn();
                col_OprValue.DataType = System.Type.GetType("System.String");
                col_OprValue.ColumnName = "oprValue";

                col_FilterTxt = new DataColumn();
                col_FilterTxt.DataType = System.Type.GetType("System.String");
                col_FilterTxt.ColumnName = "Text";

                col_OprTxt = new DataColumn();
                col_OprTxt.DataType = System.Type.GetType("System.String");
                col_OprTxt.ColumnName = "oprText";

                DataColumn col_FilterCustomValue = new DataColumn();
                col_FilterCustomValue.DataType = System.Type.GetType("System.String");
                col_FilterCustomValue.ColumnName = "customValue";

                DataColumn col_FilterCustomText = new DataColumn();
                col_FilterCustomText.DataType = System.Type.GetType("System.String");
                col_FilterCustomText.ColumnName = "customText";

                // Columns must be in place before NewRow is called, because NewRow builds each row
                // from the table's current schema. A row made earlier would lack Value and Text.
                dt_filteroptions.Columns.Add(col_FilterValue);
                dt_filteroptions.Columns.Add(col_FilterTxt);

                dt_opr.Columns.Add(col_OprValue);
                dt_opr.Columns.Add(col_OprTxt);

                dt_filtercustomoptions.Columns.Add(col_FilterCustomValue);
                dt_filtercustomoptions.Columns.Add(col_FilterCustomText);

                col_FilterValue.Dispose();
                col_FilterTxt.Dispose();
                col_OprValue.Dispose();
                col_FilterTxt.Dispose();
                col_FilterCustomValue.Dispose();
                col_FilterCustomText.Dispose();

                col_FilterValue = null;
                col_FilterTxt = null;
                col_OprValue = null;
                col_FilterTxt = null;
                col_FilterCustomValue = null;
                col_FilterCustomText = null;

                // Rows appear in Tables[0] in the order they are added, so Custom and SQL
                // Statement come first, ahead of Column or Variable.
                row = dt_filteroptions.NewRow();
                row["Value"] = "custom";
                row["Text"] = "Custom";
                dt_filteroptions.Rows.Add(row);
                row = null;

                row = dt_filteroptions.NewRow();
                row["Value"] = "sql";
                row["Text"] = "SQL Statement";
                dt_filteroptions.Rows.Add(row);
                row = null;

                // Column and Variable never appear together. A filtertype of 2 adds only Column, 0
                // and 1 add only Variable, and any other value adds neither.
                if (int_filtertype == 2)
                {
                    row = dt_filteroptions.NewRow();
                    row["Value"] = "col";
                    row["Text"] = "Column";
                    dt_filteroptions.Rows.Add(row);
                    row = null;
                }
                if (int_filtertype == 1 || int_filtertype == 0)
                {
                    row = dt_filteroptions.NewRow();
                    row["Value"] = "variable";
                    row["Text"] = "Variable";
                    dt_filteroptions.Rows.Add(row);
                    row = null;
                }

                // Operator codes are two-letter keys paired with display text. Each code has the
                // same text in every builder; for example, "ne" is "not equal to" everywhere.
                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "eq";
                oprow["oprText"] = "equals";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "in";
                oprow["oprText"] = "includes";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "ex";
                oprow["oprText"] = "excludes";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "lt";
                oprow["oprText"] = "less than";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "gt";
                oprow["oprText"] = "greater than";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "le";
                oprow["oprText"] = "less or equal";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "ge";
                oprow["oprText"] = "greater or equal";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "ne";
                oprow["oprText"] = "not equal to";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                // Numeric fields have no predefined values, so Tables[2] carries just this single
                // row with both fields empty.
                DataRow textboxrow = dt_filtercustomoptions.NewRow();
                textboxrow["customValue"] = "";
                textboxrow["customText"] = "";
                dt_filtercustomoptions.Rows.Add(textboxrow);
                textboxrow = null;

                // These three Add calls fix the table indexes at 0, 1 and 2, and no table name is
                // set. Here Tables[0] has two or three rows, Tables[1] eight and Tables[2] one.
                obj_dataset.Tables.Add(dt_filteroptions);
                obj_dataset.Tables.Add(dt_opr);
                obj_dataset.Tables.Add(dt_filtercustomoptions);
                // Each local is set to null after disposal, so on the success path the finally
                // block sees null and skips it. The finally block disposes only locals that an
                // exception left set.
                if (dt_filteroptions != null)
                {
                    dt_filteroptions.Dispose();
                }
                dt_filteroptions = null;
                if (dt_opr != null)
                {
                    dt_opr.Dispose();
                }
                dt_opr = null;
                if (dt_filtercustomoptions != null)
                {
                    dt_filtercustomoptions.Dispose();
                }
                dt_filtercustomoptions = null;

                // The only success value. Errors reach the caller as exceptions, not as a
                // different return code.
                return 0;
            }
            catch (Exception e)
            {
                // Logged and then rethrown with throw;, which keeps the original stack trace.
                // get_filter logs the same exception once more.
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            finally
            {
                // Runs on both paths. After a normal return the locals are already null, so only
                // an exception leaves anything for this block to dispose.
                if (dt_filteroptions != null)
                {
                    dt_filteroptions.Dispose();
                }
                dt_filteroptions = null;
                if (dt_opr != null)
                {
                    dt_opr.Dispose();
                }
                dt_opr = null;
                if (dt_filtercustomoptions != null)
                {
                    dt_filtercustomoptions.Dispose();
                }
                dt_filtercustomoptions = null;
            }
        }

        /// <summary>
        /// Date lists. Tables[0] has the same leading sources as the numeric filter, followed by
        /// fixed relative ranges: yesterday, today, tomorrow, and last and next 7, 30, 60, 90 and
        /// 120 days. The operators are eq, lt, gt, le, ge and ne, without the in/ex pair that the
        /// numeric list has. Tables[2] is one blank row.
        /// </summary>
        private int get_datefilter(out DataSet obj_dataset)
        {
            obj_dataset = new System.Data.DataSet();
            System.Data.DataTable dt_filteroptions = new System.Data.DataTable();
            System.Data.DataTable dt_opr = new System.Data.DataTable();
            DataTable dt_filtercustomoptions = new System.Data.DataTable();
            try
            {
                DataColumn col_FilterValue = null;
                DataColumn col_OprValue = null;
                DataColumn col_FilterTxt = null;
                DataColumn col_OprTxt = null;
                DataRow row = null;
                DataRow oprow = null;

                col_FilterValue = new DataColumn();
                col_FilterValue.DataType = System.Type.GetType("System.String");
                col_FilterValue.ColumnName = "Value";

                col_OprValue = new DataColumn();
                col_OprValue.DataType = System.Type.GetType("System.String");
                col_OprValue.ColumnName = "oprValue";

                col_FilterTxt = new DataColumn();
                col_FilterTxt.DataType = System.Type.GetType("System.String");
                col_FilterTxt.ColumnName = "Text";

                col_OprTxt = new DataColumn();
                col_OprTxt.DataType = System.Type.GetType("System.String");
                col_OprTxt.ColumnName = "oprText";

                DataColumn col_FilterCustomValue = new DataColumn();
                col_FilterCustomValue.DataType = System.Type.GetType("System.String");
                col_FilterCustomValue.ColumnName = "customValue";

                DataColumn col_FilterCustomText = new DataColumn();
                col_FilterCustomText.DataType = System.Type.GetType("System.String");
                col_FilterCustomText.ColumnName = "customText";

                dt_filteroptions.Columns.Add(col_FilterValue);
                dt_filteroptions.Columns.Add(col_FilterTxt);

                dt_opr.Columns.Add(col_OprValue);
                dt_opr.Columns.Add(col_OprTxt);

                dt_filtercustomoptions.Columns.Add(col_FilterCustomValue);
                dt_filtercustomoptions.Columns.Add(col_FilterCustomText);

                col_FilterValue.Dispose();
                col_FilterTxt.Dispose();
                col_OprValue.Dispose();
                col_FilterTxt.Dispose();
                col_FilterCustomValue.Dispose();
                col_FilterCustomText.Dispose();

                col_FilterValue = null;
                col_FilterTxt = null;
                col_OprValue = null;
                col_FilterTxt = null;
                col_FilterCustomValue = null;
                col_FilterCustomText = null;

                row = dt_filteroptions.NewRow();
                row["Value"] = "custom";
                row["Text"] = "Custom";
                dt_filteroptions.Rows.Add(row);
                row = null;

                row = dt_filteroptions.NewRow();
                row["Value"] = "sql";
                row["Text"] = "SQL Statement";
                dt_filteroptions.Rows.Add(row);
                row = null;

                // The Column/Variable rows sit between SQL Statement and the relative ranges. With
                // filtertype 0, Tables[0] therefore starts custom, sql, variable, yesterday.
                if (int_filtertype == 2)
                {
                    row = dt_filteroptions.NewRow();
                    row["Value"] = "col";
                    row["Text"] = "Column";
                    dt_filteroptions.Rows.Add(row);
                    row = null;
                }
                if (int_filtertype == 1 || int_filtertype == 0)
                {
                    row = dt_filteroptions.NewRow();
                    row["Value"] = "variable";
                    row["Text"] = "Variable";
                    dt_filteroptions.Rows.Add(row);
                    row = null;
                }

                // Relative ranges are stored as plain keywords such as "last30". This class only
                // lists them and never turns them into actual dates.
                row = dt_filteroptions.NewRow();
                row["Value"] = "yesterday";
                row["Text"] = "Yesterday";
                dt_filteroptions.Rows.Add(row);
                row = null;

                row = dt_filteroptions.NewRow();
                row["Value"] = "today";
                row["Text"] = "Today";
                dt_filteroptions.Rows.Add(row);
                row = null;


                row = dt_filteroptions.NewRow();
                row["Value"] = "tomorrow";
                row["Text"] = "Tomorrow";
                dt_filteroptions.Rows.Add(row);
                row = null;

                row = dt_filteroptions.NewRow();
                row["Value"] = "last7";
                row["Text"] = "Last 7 Days";
                dt_filteroptions.Rows.Add(row);
                row = null;



                row = dt_filteroptions.NewRow();
                row["Value"] = "last30";
                row["Text"] = "Last 30 Days";
                dt_filteroptions.Rows.Add(row);
                row = null;

                row = dt_filteroptions.NewRow();
                row["Value"] = "last60";
                row["Text"] = "Last 60 Days";
                dt_filteroptions.Rows.Add(row);
                row = null;

                row = dt_filteroptions.NewRow();
                row["Value"] = "last90";
                row["Text"] = "Last 90 Days";
                dt_filteroptions.Rows.Add(row);
                row = null;

                row = dt_filteroptions.NewRow();
                row["Value"] = "last120";
                row["Text"] = "Last 120 Days";
                dt_filteroptions.Rows.Add(row);
                row = null;

                row = dt_filteroptions.NewRow();
                row["Value"] = "next7";
                row["Text"] = "Next 7 Days";
                dt_filteroptions.Rows.Add(row);
                row = null;

                row = dt_filteroptions.NewRow();
                row["Value"] = "next30";
                row["Text"] = "Next 30 Days";
                dt_filteroptions.Rows.Add(row);
                row = null;

                row = dt_filteroptions.NewRow();
                row["Value"] = "next60";
                row["Text"] = "Next 60 Days";
                dt_filteroptions.Rows.Add(row);
                row = null;

                row = dt_filteroptions.NewRow();
                row["Value"] = "next90";
                row["Text"] = "Next 90 Days";
                dt_filteroptions.Rows.Add(row);
                row = null;

                row = dt_filteroptions.NewRow();
                row["Value"] = "next120";
                row["Text"] = "Next 120 Days";
                dt_filteroptions.Rows.Add(row);
                row = null;

                // Six operators only: the date list has no "in" or "ex" entry.
                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "eq";
                oprow["oprText"] = "equals";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "lt";
                oprow["oprText"] = "less than";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "gt";
                oprow["oprText"] = "greater than";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "le";
                oprow["oprText"] = "less or equal";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "ge";
                oprow["oprText"] = "greater or equal";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "ne";
                oprow["oprText"] = "not equal to";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                // Dates have no fixed custom values, so Tables[2] carries only this blank row.
                DataRow textboxrow = dt_filtercustomoptions.NewRow();
                textboxrow["customValue"] = "";
                textboxrow["customText"] = "";
                dt_filtercustomoptions.Rows.Add(textboxrow);
                textboxrow = null;

                // Tables[0] ends with thirteen range rows after the two or three leading sources,
                // giving fifteen or sixteen rows. Tables[1] has six rows and Tables[2] one.
                obj_dataset.Tables.Add(dt_filteroptions);
                obj_dataset.Tables.Add(dt_opr);
                obj_dataset.Tables.Add(dt_filtercustomoptions);
                if (dt_filteroptions != null)
                {
                    dt_filteroptions.Dispose();
                }
                dt_filteroptions = null;
                if (dt_opr != null)
                {
                    dt_opr.Dispose();
                }
                dt_opr = null;
                if (dt_filtercustomoptions != null)
                {
                    dt_filtercustomoptions.Dispose();
                }
                dt_filtercustomoptions = null;

                return 0;
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            finally
            {
                // After a normal return the locals are null and nothing is disposed here. After an
                // exception, whichever tables are still referenced get disposed.
                if (dt_filteroptions != null)
                {
                    dt_filteroptions.Dispose();
                }
                dt_filteroptions = null;
                if (dt_opr != null)
                {
                    dt_opr.Dispose();
                }
                dt_opr = null;
                if (dt_filtercustomoptions != null)
                {
                    dt_filtercustomoptions.Dispose();
                }
                dt_filtercustomoptions = null;
            }
        }

        /// <summary>
        /// Text lists, also used for most display codes. Besides the common sources, it adds
        /// user-based sources: User FullName, User Id, User NTProfile and My Team Members. It also
        /// adds two entries for each displayed role parameter read from the database, so db must be
        /// set. The operators are eq, co, nc, sw, in and ex.
        /// </summary>
        private int get_stringfilter(out DataSet obj_dataset)
        {
            obj_dataset = new System.Data.DataSet();
            System.Data.DataTable dt_filteroptions = new System.Data.DataTable();
            System.Data.DataTable dt_opr = new System.Data.DataTable();
            DataTable dt_filtercustomoptions = new System.Data.DataTable();
            try
            {
                DataColumn col_FilterValue = null;
                DataColumn col_OprValue = null;
                DataColumn col_FilterTxt = null;
                DataColumn col_OprTxt = null;
                DataRow row = null;
                DataRow oprow = null;

                col_FilterValue = new DataColumn();
                col_FilterValue.DataType = System.Type.GetType("System.String");
                col_FilterValue.ColumnName = "Value";

                col_OprValue = new DataColumn();
                col_OprValue.DataType = System.Type.GetType("System.String");
                col_OprValue.ColumnName = "oprValue";

                col_FilterTxt = new DataColumn();
                col_FilterTxt.DataType = System.Type.GetType("System.String");
                col_FilterTxt.ColumnName = "Text";

                col_OprTxt = new DataColumn();
                col_OprTxt.DataType = System.Type.GetType("System.String");
                col_OprTxt.ColumnName = "oprText";

                DataColumn col_FilterCustomValue = new DataColumn();
                col_FilterCustomValue.DataType = System.Type.GetType("System.String");
                col_FilterCustomValue.ColumnName = "customValue";

                DataColumn col_FilterCustomText = new DataColumn();
                col_FilterCustomText.DataType = System.Type.GetType("System.String");
                col_FilterCustomText.ColumnName = "customText";

                dt_filteroptions.Columns.Add(col_FilterValue);
                dt_filteroptions.Columns.Add(col_FilterTxt);

                dt_opr.Columns.Add(col_OprValue);
                dt_opr.Columns.Add(col_OprTxt);

                dt_filtercustomoptions.Columns.Add(col_FilterCustomValue);
                dt_filtercustomoptions.Columns.Add(col_FilterCustomText);

                col_FilterValue.Dispose();
                col_FilterTxt.Dispose();
                col_OprValue.Dispose();
                col_FilterTxt.Dispose();
                col_FilterCustomValue.Dispose();
                col_FilterCustomText.Dispose();

                col_FilterValue = null;
                col_FilterTxt = null;
                col_OprValue = null;
                col_FilterTxt = null;
                col_FilterCustomValue = null;
                col_FilterCustomText = null;

                row = dt_filteroptions.NewRow();
                row["Value"] = "custom";
                row["Text"] = "Custom";
                dt_filteroptions.Rows.Add(row);
                row = null;

                row = dt_filteroptions.NewRow();
                row["Value"] = "sql";
                row["Text"] = "SQL Statement";
                dt_filteroptions.Rows.Add(row);
                row = null;

                if (int_filtertype == 2)
                {
                    row = dt_filteroptions.NewRow();
                    row["Value"] = "col";
                    row["Text"] = "Column";
                    dt_filteroptions.Rows.Add(row);
                    row = null;
                }
                if (int_filtertype == 1 || int_filtertype == 0)
                {
                    row = dt_filteroptions.NewRow();
                    row["Value"] = "variable";
                    row["Text"] = "Variable";
                    dt_filteroptions.Rows.Add(row);
                    row = null;
                }

                // The blank custom row is added here, before the user and parameter sources. It
                // lives in its own table, so this placement does not change the order of
                // Tables[0].
                DataRow textboxrow = dt_filtercustomoptions.NewRow();
                textboxrow["customValue"] = "";
                textboxrow["customText"] = "";
                dt_filtercustomoptions.Rows.Add(textboxrow);
                textboxrow = null;
                
                // Final order of Tables[0]: custom, sql, Column or Variable, fullname, userid, the
                // role-parameter pairs, ntprofile, karomimyteam.
                row = dt_filteroptions.NewRow();
                row["Value"] = "fullname";
                row["Text"] = "User FullName";
                dt_filteroptions.Rows.Add(row);
                row = null;

                row = dt_filteroptions.NewRow();
                row["Value"] = "userid";
                row["Text"] = "User Id";
                dt_filteroptions.Rows.Add(row);
                row = null;

                DataSet ds_parameters = null;
                string query = "";

                // Reads the role parameters flagged isdisplay = '1'. The table name is prefixed
                // with obj_db.defaultdb and followed by obj_db.nolock, both inserted as raw text.
                // Of the six selected columns, only positions 0 (parameter_name), 2
                // (column_primary) and 3 (column_display) are read below.
                query = "select parameter_name, table_name,column_primary,column_display,role_columnname,user_table from " + obj_db.defaultdb + "portal_role_parameter portal_role_parameter "+ obj_db.nolock +" where isdisplay = '1'";
                obj_db.GetDataSet(query, out ds_parameters);
                // When the DataSet is null or has no rows, no parameter entries are added, and the
                // method continues with the fixed entries either way.
                if (ds_parameters != null)
                {
                    if (ds_parameters.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < ds_parameters.Tables[0].Rows.Count; i++)
                        {
                            string str_parametername = ds_parameters.Tables[0].Rows[i][0].ToString();
                            string str_columnname = ds_parameters.Tables[0].Rows[i][2].ToString();
                            string str_columndisplay = ds_parameters.Tables[0].Rows[i][3].ToString();
                            // Example: parameter_name "dept", column_primary "dept_id" and
                            // column_display "dept_name" yield Value "internal_dept.dept_id" with
                            // Text "dept_id". They then yield Value "internal_dept_name" with Text
                            // "dept_name". Only the first value is qualified with the parameter
                            // name. The table has no unique key, so a repeated Value simply
                            // becomes another row.
                            string str_tempvar = str_parametername + '.' + str_columnname;

                            row = dt_filteroptions.NewRow();
                            row["Value"] = "internal_" + str_tempvar;
                            row["Text"] = str_columnname;
                            dt_filteroptions.Rows.Add(row);
                            row = null;

                            row = dt_filteroptions.NewRow();
                            row["Value"] = "internal_" + str_columndisplay;
                            row["Text"] = str_columndisplay;
                            dt_filteroptions.Rows.Add(row);
                            row = null;


                        }
                    }

                    // The parameter DataSet is disposed once its rows have been copied into
                    // Tables[0], and nulling it afterwards leaves nothing else referring to it.
                    ds_parameters.Dispose();
                }
                ds_parameters = null;

                row = dt_filteroptions.NewRow();
                row["Value"] = "ntprofile";
                row["Text"] = "User NTProfile";
                dt_filteroptions.Rows.Add(row);
                row = null;

                row = dt_filteroptions.NewRow();
                row["Value"] = "karomimyteam";
                row["Text"] = "My Team Members  ";
                dt_filteroptions.Rows.Add(row);
                row = null;

               
                // The text list offers eq, co, nc, sw, in and ex. It has no ordering comparisons
                // such as lt or gt.
                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "eq";
                oprow["oprText"] = "equals";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "co";
                oprow["oprText"] = "contains";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "nc";
                oprow["oprText"] = "does not contain";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "sw";
                oprow["oprText"] = "starts with";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "in";
                oprow["oprText"] = "includes";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "ex";
                oprow["oprText"] = "excludes";
                dt_opr.Rows.Add(oprow);
                oprow = null;

            

                // With n displayed parameters, Tables[0] has 6 + 2n rows plus one more when
                // filtertype is 0, 1 or 2. For example, n = 3 with filtertype 0 gives 13.
                // Tables[1] has six rows and Tables[2] one.
                obj_dataset.Tables.Add(dt_filteroptions);
                obj_dataset.Tables.Add(dt_opr);
                obj_dataset.Tables.Add(dt_filtercustomoptions);

                row = null;
                oprow = null;

                if (dt_filteroptions != null)
                {
                    dt_filteroptions.Dispose();
                }
                dt_filteroptions = null;
                if (dt_opr != null)
                {
                    dt_opr.Dispose();
                }
                dt_opr = null;
                if (dt_filtercustomoptions != null)
                {
                    dt_filtercustomoptions.Dispose();
                }
                dt_filtercustomoptions = null;
                return 0;
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            finally
            {
                // Reached after success with every local already null. Only an exception thrown
                // before the tables were released, for instance from GetDataSet, leaves tables for
                // this block to dispose.
                if (dt_filteroptions != null)
                {
                    dt_filteroptions.Dispose();
                }
                dt_filteroptions = null;
                if (dt_opr != null)
                {
                    dt_opr.Dispose();
                }
                dt_opr = null;
                if (dt_filtercustomoptions != null)
                {
                    dt_filtercustomoptions.Dispose();
                }
                dt_filtercustomoptions = null;
            }
        }

        /// <summary>
        /// Duration lists. Tables[0] starts with four unit rows, Minute(s), Hour(s), Day(s) and
        /// Week(s), whose Values are the strings "4", "1", "2" and "3". Custom and then Column or
        /// Variable follow. There is no SQL Statement source. The operators are eq, lt, gt, le, ge
        /// and ne, and Tables[2] is one blank row.
        /// </summary>
        private int get_durationfilter(out DataSet obj_dataset)
        {
            obj_dataset = new System.Data.DataSet();
            System.Data.DataTable dt_filteroptions = new System.Data.DataTable();
            System.Data.DataTable dt_opr = new System.Data.DataTable();
            DataTable dt_filtercustomoptions = new System.Data.DataTable();
            try
            {
                DataColumn col_FilterValue = null;
                DataColumn col_OprValue = null;
                DataColumn col_FilterTxt = null;
                DataColumn col_OprTxt = null;
                DataRow row = null;
                DataRow oprow = null;
                 
                col_FilterValue = new DataColumn();
                col_FilterValue.DataType = System.Type.GetType("System.String");
                col_FilterValue.ColumnName = "Value";

                col_OprValue = new DataColumn();
                col_OprValue.DataType = System.Type.GetType("System.String");
                col_OprValue.ColumnName = "oprValue";

                col_FilterTxt = new DataColumn();
                col_FilterTxt.DataType = System.Type.GetType("System.String");
                col_FilterTxt.ColumnName = "Text";

                col_OprTxt = new DataColumn();
                col_OprTxt.DataType = System.Type.GetType("System.String");
                col_OprTxt.ColumnName = "oprText";

                DataColumn col_FilterCustomValue = new DataColumn();
                col_FilterCustomValue.DataType = System.Type.GetType("System.String");
                col_FilterCustomValue.ColumnName = "customValue";

                DataColumn col_FilterCustomText = new DataColumn();
                col_FilterCustomText.DataType = System.Type.GetType("System.String");
                col_FilterCustomText.ColumnName = "customText";

                dt_filteroptions.Columns.Add(col_FilterValue);
                dt_filteroptions.Columns.Add(col_FilterTxt);

                dt_opr.Columns.Add(col_OprValue);
                dt_opr.Columns.Add(col_OprTxt);

                dt_filtercustomoptions.Columns.Add(col_FilterCustomValue);
                dt_filtercustomoptions.Columns.Add(col_FilterCustomText);

                col_FilterValue.Dispose();
                col_FilterTxt.Dispose();
                col_OprValue.Dispose();
                col_FilterTxt.Dispose();
                col_FilterCustomValue.Dispose();
                col_FilterCustomText.Dispose();

                col_FilterValue = null;
                col_FilterTxt = null;
                col_OprValue = null;
                col_FilterTxt = null;
                col_FilterCustomValue = null;
                col_FilterCustomText = null;

                row = dt_filteroptions.NewRow();
                // Unit codes are ints turned into strings, so this Value is "4". The rows are
                // listed in display order, not code order: Minute(s) is row 0 but carries code 4.
                // Code that reads the table must use Value, not row position.
                row["Value"] = 4.ToString();
                row["Text"] = "Minute(s)";
                dt_filteroptions.Rows.Add(row);
                row = null;

                row = dt_filteroptions.NewRow();
                row["Value"] = 1.ToString();
                row["Text"] = "Hour(s)";
                dt_filteroptions.Rows.Add(row);
                row = null;

                row = dt_filteroptions.NewRow();
                row["Value"] = 2.ToString();
                row["Text"] = "Day(s)";
                dt_filteroptions.Rows.Add(row);
                row = null;

                row = dt_filteroptions.NewRow();
                row["Value"] = 3.ToString();
                row["Text"] = "Week(s)";
                dt_filteroptions.Rows.Add(row);
                row = null;

                // Custom follows the unit rows here, whereas the other builders put it first.
                row = dt_filteroptions.NewRow();
                row["Value"] = "custom";
                row["Text"] = "Custom";
                dt_filteroptions.Rows.Add(row);
                row = null;

                if (int_filtertype == 2)
                {
                    row = dt_filteroptions.NewRow();
                    row["Value"] = "col";
                    row["Text"] = "Column";
                    dt_filteroptions.Rows.Add(row);
                    row = null;
                }
                if (int_filtertype == 1 || int_filtertype == 0)
                {
                    row = dt_filteroptions.NewRow();
                    row["Value"] = "variable";
                    row["Text"] = "Variable";
                    dt_filteroptions.Rows.Add(row);
                    row = null;
                }


                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "eq";
                oprow["oprText"] = "equals";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "lt";
                oprow["oprText"] = "less than";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "gt";
                oprow["oprText"] = "greater than";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "le";
                oprow["oprText"] = "less or equal";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "ge";
                oprow["oprText"] = "greater or equal";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "ne";
                oprow["oprText"] = "not equal to";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                DataRow textboxrow = dt_filtercustomoptions.NewRow();
                textboxrow["customValue"] = "";
                textboxrow["customText"] = "";
                dt_filtercustomoptions.Rows.Add(textboxrow);
                textboxrow = null;
                
                // Tables[0] holds five rows, or six when filtertype is 0, 1 or 2. Tables[1] has
                // six rows and Tables[2] one.
                obj_dataset.Tables.Add(dt_filteroptions);
                obj_dataset.Tables.Add(dt_opr);
                obj_dataset.Tables.Add(dt_filtercustomoptions);
                if (dt_filteroptions != null)
                {
                    dt_filteroptions.Dispose();
                }
                dt_filteroptions = null;
                if (dt_opr != null)
                {
                    dt_opr.Dispose();
                }
                dt_opr = null;
                if (dt_filtercustomoptions != null)
                {
                    dt_filtercustomoptions.Dispose();
                }
                dt_filtercustomoptions = null;
                return 0;
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            finally
            {
                if (dt_filteroptions != null)
                {
                    dt_filteroptions.Dispose();
                }
                dt_filteroptions = null;
                if (dt_opr != null)
                {
                    dt_opr.Dispose();
                }
                dt_opr = null;
                if (dt_filtercustomoptions != null)
                {
                    dt_filtercustomoptions.Dispose();
                }
                dt_filtercustomoptions = null;
            }
        }

        /// <summary>
        /// Workflow status lists. Tables[2] holds the fixed statuses 0 Idle, 1 Active, 2 Complete,
        /// 3 Stop and 4 Abandoned. Tables[0] has Custom plus Column or Variable only, and the only
        /// operators are eq and ne.
        /// </summary>
        private int get_wfstatusfilter(out DataSet obj_dataset)
        {
            obj_dataset = new System.Data.DataSet();
            System.Data.DataTable dt_filteroptions = new System.Data.DataTable();
            System.Data.DataTable dt_opr = new System.Data.DataTable();
            DataTable dt_filtercustomoptions = new System.Data.DataTable();
            try
            {
                DataColumn col_FilterValue = null;
                DataColumn col_OprValue = null;
                DataColumn col_FilterTxt = null;
                DataColumn col_OprTxt = null;
                DataRow row = null;
                DataRow oprow = null;

                col_FilterValue = new DataColumn();
                col_FilterValue.DataType = System.Type.GetType("System.String");
                col_FilterValue.ColumnName = "Value";

                col_OprValue = new DataColumn();
                col_OprValue.DataType = System.Type.GetType("System.String");
                col_OprValue.ColumnName = "oprValue";

                col_FilterTxt = new DataColumn();
                col_FilterTxt.DataType = System.Type.GetType("System.String");
                col_FilterTxt.ColumnName = "Text";

                col_OprTxt = new DataColumn();
                col_OprTxt.DataType = System.Type.GetType("System.String");
                col_OprTxt.ColumnName = "oprText";

                DataColumn col_FilterCustomValue = new DataColumn();
                col_FilterCustomValue.DataType = System.Type.GetType("System.String");
                col_FilterCustomValue.ColumnName = "customValue";

                DataColumn col_FilterCustomText = new DataColumn();
                col_FilterCustomText.DataType = System.Type.GetType("System.String");
                col_FilterCustomText.ColumnName = "customText";

                dt_filteroptions.Columns.Add(col_FilterValue);
                dt_filteroptions.Columns.Add(col_FilterTxt);

                dt_opr.Columns.Add(col_OprValue);
                dt_opr.Columns.Add(col_OprTxt);

                dt_filtercustomoptions.Columns.Add(col_FilterCustomValue);
                dt_filtercustomoptions.Columns.Add(col_FilterCustomText);

                col_FilterValue.Dispose();
                col_FilterTxt.Dispose();
                col_OprValue.Dispose();
                col_FilterTxt.Dispose();
                col_FilterCustomValue.Dispose();
                col_FilterCustomText.Dispose();

                col_FilterValue = null;
                col_FilterTxt = null;
                col_OprValue = null;
                col_FilterTxt = null;
                col_FilterCustomValue = null;
                col_FilterCustomText = null;


                // Each customValue is the status code turned into a string, paired with its label.
                // For example, Complete is stored with customValue "2".
                DataRow textboxrow = dt_filtercustomoptions.NewRow();
                textboxrow["customValue"] = 0.ToString();
                textboxrow["customText"] = "Idle";
                dt_filtercustomoptions.Rows.Add(textboxrow);
                textboxrow = null;

                textboxrow = dt_filtercustomoptions.NewRow();
                textboxrow["customValue"] = 1.ToString();
                textboxrow["customText"] = "Active";
                dt_filtercustomoptions.Rows.Add(textboxrow);
                textboxrow = null;

                textboxrow = dt_filtercustomoptions.NewRow();
                textboxrow["customValue"] = 2.ToString();
                textboxrow["customText"] = "Complete";
                dt_filtercustomoptions.Rows.Add(textboxrow);
                textboxrow = null;

                textboxrow = dt_filtercustomoptions.NewRow();
                textboxrow["customValue"] = 3.ToString();
                textboxrow["customText"] = "Stop";
                dt_filtercustomoptions.Rows.Add(textboxrow);
                textboxrow = null;

                textboxrow = dt_filtercustomoptions.NewRow();
                textboxrow["customValue"] = 4.ToString();
                textboxrow["customText"] = "Abandoned";
                dt_filtercustomoptions.Rows.Add(textboxrow);
                textboxrow = null;

                // There is no SQL Statement source for statuses. Custom is the only fixed source
                // before the one chosen by filtertype.
                row = dt_filteroptions.NewRow();
                row["Value"] = "custom";
                row["Text"] = "Custom";
                dt_filteroptions.Rows.Add(row);
                row = null;

                if (int_filtertype == 2)
                {
                    row = dt_filteroptions.NewRow();
                    row["Value"] = "col";
                    row["Text"] = "Column";
                    dt_filteroptions.Rows.Add(row);
                    row = null;
                }
                if (int_filtertype == 1 || int_filtertype == 0)
                {
                    row = dt_filteroptions.NewRow();
                    row["Value"] = "variable";
                    row["Text"] = "Variable";
                    dt_filteroptions.Rows.Add(row);
                    row = null;
                }

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "eq";
                oprow["oprText"] = "equals";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "ne";
                oprow["oprText"] = "not equal to";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                // Tables[0] ends with one or two rows, Tables[1] with two and Tables[2] with five.
                obj_dataset.Tables.Add(dt_filteroptions);
                obj_dataset.Tables.Add(dt_opr);
                obj_dataset.Tables.Add(dt_filtercustomoptions);
                if (dt_filteroptions != null)
                {
                    dt_filteroptions.Dispose();
                }
                dt_filteroptions = null;
                if (dt_opr != null)
                {
                    dt_opr.Dispose();
                }
                dt_opr = null;
                if (dt_filtercustomoptions != null)
                {
                    dt_filtercustomoptions.Dispose();
                }
                dt_filtercustomoptions = null;
                return 0;
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            finally
            {
                if (dt_filteroptions != null)
                {
                    dt_filteroptions.Dispose();
                }
                dt_filteroptions = null;
                if (dt_opr != null)
                {
                    dt_opr.Dispose();
                }
                dt_opr = null;
                if (dt_filtercustomoptions != null)
                {
                    dt_filtercustomoptions.Dispose();
                }
                dt_filtercustomoptions = null;
            }
        }

        /// <summary>
        /// Document status lists. They have the same shape as the workflow builder: Custom plus
        /// Column or Variable, and the operators eq and ne. The fixed statuses are coded "1" to "4"
        /// and "6" to "9", with no row for "5". Here the codes are written directly as string
        /// literals.
        /// </summary>
        private int get_dmsstatusfilter(out DataSet obj_dataset)
        {
            obj_dataset = new System.Data.DataSet();
            System.Data.DataTable dt_filteroptions = new System.Data.DataTable();
            System.Data.DataTable dt_opr = new System.Data.DataTable();
            DataTable dt_filtercustomoptions = new System.Data.DataTable();
            try
            {
                DataColumn col_FilterValue = null;
                DataColumn col_OprValue = null;
                DataColumn col_FilterTxt = null;
                DataColumn col_OprTxt = null;
                DataRow row = null;
                DataRow oprow = null;

                col_FilterValue = new DataColumn();
                col_FilterValue.DataType = System.Type.GetType("System.String");
                col_FilterValue.ColumnName = "Value";

                col_OprValue = new DataColumn();
                col_OprValue.DataType = System.Type.GetType("System.String");
                col_OprValue.ColumnName = "oprValue";

                col_FilterTxt = new DataColumn();
                col_FilterTxt.DataType = System.Type.GetType("System.String");
                col_FilterTxt.ColumnName = "Text";

                col_OprTxt = new DataColumn();
                col_OprTxt.DataType = System.Type.GetType("System.String");
                col_OprTxt.ColumnName = "oprText";

                DataColumn col_FilterCustomValue = new DataColumn();
                col_FilterCustomValue.DataType = System.Type.GetType("System.String");
                col_FilterCustomValue.ColumnName = "customValue";

                DataColumn col_FilterCustomText = new DataColumn();
                col_FilterCustomText.DataType = System.Type.GetType("System.String");
                col_FilterCustomText.ColumnName = "customText";

                dt_filteroptions.Columns.Add(col_FilterValue);
                dt_filteroptions.Columns.Add(col_FilterTxt);

                dt_opr.Columns.Add(col_OprValue);
                dt_opr.Columns.Add(col_OprTxt);

                dt_filtercustomoptions.Columns.Add(col_FilterCustomValue);
                dt_filtercustomoptions.Columns.Add(col_FilterCustomText);

                col_FilterValue.Dispose();
                col_FilterTxt.Dispose();
                col_OprValue.Dispose();
                col_FilterTxt.Dispose();
                col_FilterCustomValue.Dispose();
                col_FilterCustomText.Dispose();

                col_FilterValue = null;
                col_FilterTxt = null;
                col_OprValue = null;
                col_FilterTxt = null;
                col_FilterCustomValue = null;
                col_FilterCustomText = null;

                row = dt_filteroptions.NewRow();
                row["Value"] = "custom";
                row["Text"] = "Custom";
                dt_filteroptions.Rows.Add(row);
                row = null;

                if (int_filtertype == 2)
                {
                    row = dt_filteroptions.NewRow();
                    row["Value"] = "col";
                    row["Text"] = "Column";
                    dt_filteroptions.Rows.Add(row);
                    row = null;
                }
                if (int_filtertype == 1 || int_filtertype == 0)
                {
                    row = dt_filteroptions.NewRow();
                    row["Value"] = "variable";
                    row["Text"] = "Variable";
                    dt_filteroptions.Rows.Add(row);
                    row = null;
                }

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "eq";
                oprow["oprText"] = "equals";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "ne";
                oprow["oprText"] = "not equal to";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                // Each row pairs a status code with its label; for example, "7" goes with Checkout
                // Awaiting Approval. Rows keep insertion order, which is ascending by code.
                DataRow textboxrow = dt_filtercustomoptions.NewRow();
                textboxrow["customValue"] = "1";
                textboxrow["customText"] = "New Document";
                dt_filtercustomoptions.Rows.Add(textboxrow);
                textboxrow = null;

                textboxrow = dt_filtercustomoptions.NewRow();
                textboxrow["customValue"] = "2";
                textboxrow["customText"] = "Checked Out";
                dt_filtercustomoptions.Rows.Add(textboxrow);
                textboxrow = null;

                textboxrow = dt_filtercustomoptions.NewRow();
                textboxrow["customValue"] = "3";
                textboxrow["customText"] = "Checked In";
                dt_filtercustomoptions.Rows.Add(textboxrow);
                textboxrow = null;

                textboxrow = dt_filtercustomoptions.NewRow();
                textboxrow["customValue"] = "4";
                textboxrow["customText"] = "Published";
                dt_filtercustomoptions.Rows.Add(textboxrow);
                textboxrow = null;

                textboxrow = dt_filtercustomoptions.NewRow();
                textboxrow["customValue"] = "6";
                textboxrow["customText"] = "New Document Awaiting Approval";
                dt_filtercustomoptions.Rows.Add(textboxrow);
                textboxrow = null;

                textboxrow = dt_filtercustomoptions.NewRow();
                textboxrow["customValue"] = "7";
                textboxrow["customText"] = "Checkout Awaiting Approval";
                dt_filtercustomoptions.Rows.Add(textboxrow);
                textboxrow = null;

                textboxrow = dt_filtercustomoptions.NewRow();
                textboxrow["customValue"] = "8";
                textboxrow["customText"] = "Checkin Awaiting Approval";
                dt_filtercustomoptions.Rows.Add(textboxrow);
                textboxrow = null;

                textboxrow = dt_filtercustomoptions.NewRow();
                textboxrow["customValue"] = "9";
                textboxrow["customText"] = "Publish Awaiting Approval";
                dt_filtercustomoptions.Rows.Add(textboxrow);
                textboxrow = null;

                // Tables[0] ends with one or two rows, Tables[1] with two and Tables[2] with
                // eight.
                obj_dataset.Tables.Add(dt_filteroptions);
                obj_dataset.Tables.Add(dt_opr);
                obj_dataset.Tables.Add(dt_filtercustomoptions);
                if (dt_filteroptions != null)
                {
                    dt_filteroptions.Dispose();
                }
                dt_filteroptions = null;
                if (dt_opr != null)
                {
                    dt_opr.Dispose();
                }
                dt_opr = null;
                if (dt_filtercustomoptions != null)
                {
                    dt_filtercustomoptions.Dispose();
                }
                dt_filtercustomoptions = null; 
                return 0;
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            finally
            {
                if (dt_filteroptions != null)
                {
                    dt_filteroptions.Dispose();
                }
                dt_filteroptions = null;
                if (dt_opr != null)
                {
                    dt_opr.Dispose();
                }
                dt_opr = null;
                if (dt_filtercustomoptions != null)
                {
                    dt_filtercustomoptions.Dispose();
                }
                dt_filtercustomoptions = null;
            }
        }

        /// <summary>
        /// Lookup lists for codes 7, 8, 16, 17, 25, 26, 27 and 28. The code picks a tenant-scoped
        /// query against departments, locations, roles or active users, and each result row becomes
        /// one custom value. Tables[0] gets Custom plus Column or Variable, and only eq and ne are
        /// offered. db must be set.
        /// </summary>
        private int get_internalfilter(int int_type, out DataSet obj_dataset)
        {
            obj_dataset = new System.Data.DataSet();
            System.Data.DataTable dt_filteroptions = new System.Data.DataTable();
            System.Data.DataTable dt_opr = new System.Data.DataTable();
            System.Data.DataTable dt_filtercustomoptions = new System.Data.DataTable();

            string str_query = "";
            DataSet ds_data = null;
            try
            {
                // int_col picks the result column copied into customValue, and int_colone picks
                // the one copied into customText. int_col starts at 1 for the two-column (name,
                // id) queries, so the value is the id. The one-column queries reset it to 0, so
                // value and text are both the name.
                int int_col = 1;
                int int_colone = 0;

                // Example: code 26 selects department_name and department_id, so a row ("Sales",
                // "12") gives customValue "12" and customText "Sales". Code 8 selects only
                // department_name, so the same department gives "Sales" for both.
                if (int_type == 8)
                {
                    // The tenant id is placed inside quotes in the WHERE clause. obj_db.datadb
                    // prefixes the table name and obj_db.nolock follows it. Results are sorted by
                    // name, and that order carries over into Tables[2].
                    str_query = "select department_name  from " + obj_db.datadb + "portal_department " + obj_db.nolock + " where tenant_id='" + obj_db.tenantid + "' order by department_name";
                    int_col = 0;
                }
                else if (int_type == 7)
                {
                    str_query = "select location_name  from " + obj_db.datadb + "portal_location " + obj_db.nolock + " where tenant_id='" + obj_db.tenantid + "' order by location_name";
                    int_col = 0;
                }
                else if (int_type == 28)
                {
                    str_query = "select role_name  from " + obj_db.datadb + "portal_role_master " + obj_db.nolock + " where tenant_id='" + obj_db.tenantid + "' order by role_name";
                    int_col = 0;
                }
                else if (int_type == 26)
                {
                    str_query = "select department_name, department_id from " + obj_db.datadb + "portal_department " + obj_db.nolock + " where tenant_id='" + obj_db.tenantid + "' order by department_name";
                }
                else if (int_type == 25)
                {
                    str_query = "select location_name, location_id from " + obj_db.datadb + "portal_location " + obj_db.nolock + " where tenant_id='" + obj_db.tenantid + "' order by location_name";
                }
                else if (int_type == 16)
                {
                    // The user queries read from obj_db.sessiondb instead of datadb and keep only
                    // rows with user_isactivated = 1. They have no ORDER BY, so row order is
                    // whatever the database returns.
                    str_query = "select user_lastname from " + obj_db.sessiondb + "portal_user " + obj_db.nolock + " where tenant_id='" + obj_db.tenantid + "' and user_isactivated=1";
                    int_col = 0;
                }
                else if (int_type == 17)
                {
                    str_query = "select user_lastname,user_kid from " + obj_db.sessiondb + "portal_user " + obj_db.nolock + " where tenant_id='" + obj_db.tenantid + "' and user_isactivated=1";
                }
                else if (int_type == 27)
                {
                    str_query = "select role_name,role_id  from " + obj_db.datadb + "portal_role_master " + obj_db.nolock + " where tenant_id='" + obj_db.tenantid + "' order by role_name";
                }

                // Only the eight codes above set a query, and get_filter passes no other code to
                // this method. The query runs before any table schema is built.
                obj_db.GetDataSet(str_query, out ds_data);

                DataColumn col_FilterValue = new DataColumn();
                col_FilterValue.DataType = System.Type.GetType("System.String");
                col_FilterValue.ColumnName = "Value";

                DataColumn col_OprValue = new DataColumn();
                col_OprValue.DataType = System.Type.GetType("System.String");
                col_OprValue.ColumnName = "oprValue";

                DataColumn col_FilterCustomValue = new DataColumn();
                col_FilterCustomValue.DataType = System.Type.GetType("System.String");
                col_FilterCustomValue.ColumnName = "customValue";

                DataColumn col_FilterTxt = new DataColumn();
                col_FilterTxt.DataType = System.Type.GetType("System.String");
                col_FilterTxt.ColumnName = "Text";

                DataColumn col_OprTxt = new DataColumn();
                col_OprTxt.DataType = System.Type.GetType("System.String");
                col_OprTxt.ColumnName = "oprText";

                DataColumn col_FilterCustomText = new DataColumn();
                col_FilterCustomText.DataType = System.Type.GetType("System.String");
                col_FilterCustomText.ColumnName = "customText";

                dt_filteroptions.Columns.Add(col_FilterValue);
                dt_filteroptions.Columns.Add(col_FilterTxt);

                dt_opr.Columns.Add(col_OprValue);
                dt_opr.Columns.Add(col_OprTxt);

                dt_filtercustomoptions.Columns.Add(col_FilterCustomValue);
                dt_filtercustomoptions.Columns.Add(col_FilterCustomText);

                col_FilterValue.Dispose();
                col_FilterTxt.Dispose();
                col_OprValue.Dispose();
                col_FilterTxt.Dispose();
                col_FilterCustomValue.Dispose();
                col_FilterCustomText.Dispose();

                col_FilterValue = null;
                col_FilterTxt = null;
                col_OprValue = null;
                col_FilterTxt = null;
                col_FilterCustomValue = null;
                col_FilterCustomText = null;

                // When the DataSet is null or its first table is empty, Tables[2] ends up with no
                // rows at all. Every other builder adds at least one custom row.
                if (ds_data != null && ds_data.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds_data.Tables[0].Rows.Count; i++)
                    {
                        DataRow textboxrow = dt_filtercustomoptions.NewRow();
                        // ToString turns numeric ids into text, and a DBNull cell becomes an empty
                        // string.
                        textboxrow["customValue"] = ds_data.Tables[0].Rows[i][int_col].ToString();
                        textboxrow["customText"] = ds_data.Tables[0].Rows[i][int_colone].ToString();
                        dt_filtercustomoptions.Rows.Add(textboxrow);
                        textboxrow = null;
                    }
                }

                // Cleared and disposed once its rows are copied. Nulling it means the finally
                // block skips it after a normal run.
                if (ds_data != null)
                {
                    ds_data.Clear();
                    ds_data.Dispose();
                }
                ds_data = null;

                // Tables[0] is filled only after the lookup rows have been copied. The DataSet
                // still orders the tables as options, operators, custom values.
                DataRow row = dt_filteroptions.NewRow();
                row["Value"] = "custom";
                row["Text"] = "Custom";
                dt_filteroptions.Rows.Add(row);
                row = null;

                if (int_filtertype == 2)
                {
                    row = dt_filteroptions.NewRow();
                    row["Value"] = "col";
                    row["Text"] = "Column";
                    dt_filteroptions.Rows.Add(row);
                    row = null;
                }
                if (int_filtertype == 1 || int_filtertype == 0)
                {
                    row = dt_filteroptions.NewRow();
                    row["Value"] = "variable";
                    row["Text"] = "Variable";
                    dt_filteroptions.Rows.Add(row);
                    row = null;
                }

                // Only "equals" and "not equal to" are listed for lookup values.
                DataRow oprow = dt_opr.NewRow();
                oprow["oprValue"] = "eq";
                oprow["oprText"] = "equals";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "ne";
                oprow["oprText"] = "not equal to";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                // Tables[0] has one or two rows, Tables[1] two, and Tables[2] one per query result
                // row.
                obj_dataset.Tables.Add(dt_filteroptions);
                obj_dataset.Tables.Add(dt_opr);
                obj_dataset.Tables.Add(dt_filtercustomoptions);


                if (dt_filteroptions != null)
                {
                    dt_filteroptions.Dispose();
                }
                dt_filteroptions = null;
                if (dt_opr != null)
                {
                    dt_opr.Dispose();
                }
                dt_opr = null;
                if (dt_filtercustomoptions != null)
                {
                    dt_filtercustomoptions.Dispose();
                }
                dt_filtercustomoptions = null;

                return 0;
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            finally
            {
                // After a normal return all these locals are already null. After an exception,
                // this block releases the option and operator tables and the query DataSet that
                // were still held.
                if (dt_filteroptions != null)
                {
                    dt_filteroptions.Dispose();
                }
                dt_filteroptions = null;

                if (dt_opr != null)
                {
                    dt_opr.Dispose();
                }
                dt_opr = null;

                // If GetDataSet or the copy loop throws, the query DataSet is cleared and disposed
                // here.
                if (ds_data != null)
                {
                    ds_data.Clear();
                    ds_data.Dispose();
                }
                ds_data = null;

            }
        }

        /// <summary>
        /// Boolean lists. Tables[0] has no Custom or SQL Statement entry, only Column or Variable
        /// followed by True and False. With a filtertype outside 0 to 2, it holds just those two
        /// rows. The ten operators are eq, lt, gt, ge, ne, co, nc, sw, in and ex. Tables[2] is one
        /// blank row.
        /// </summary>
        private int get_boolfilter(out DataSet obj_dataset)
        {
            obj_dataset = new System.Data.DataSet();
            System.Data.DataTable dt_filteroptions = new System.Data.DataTable();
            System.Data.DataTable dt_opr = new System.Data.DataTable();
            try
            {
                DataColumn col_FilterValue = null;
                DataColumn col_OprValue = null;
                DataColumn col_FilterTxt = null;
                DataColumn col_OprTxt = null;
                DataRow row = null;
                DataRow oprow = null;
                // Declared inside the try block, unlike in the other builders, so only code within
                // that block can refer to it.
                DataTable dt_filtercustomoptions = new System.Data.DataTable();

                col_FilterValue = new DataColumn();
                col_FilterValue.DataType = System.Type.GetType("System.String");
                col_FilterValue.ColumnName = "Value";

                col_OprValue = new DataColumn();
                col_OprValue.DataType = System.Type.GetType("System.String");
                col_OprValue.ColumnName = "oprValue";

                col_FilterTxt = new DataColumn();
                col_FilterTxt.DataType = System.Type.GetType("System.String");
                col_FilterTxt.ColumnName = "Text";

                col_OprTxt = new DataColumn();
                col_OprTxt.DataType = System.Type.GetType("System.String");
                col_OprTxt.ColumnName = "oprText";

                DataColumn col_FilterCustomValue = new DataColumn();
                col_FilterCustomValue.DataType = System.Type.GetType("System.String");
                col_FilterCustomValue.ColumnName = "customValue";

                DataColumn col_FilterCustomText = new DataColumn();
                col_FilterCustomText.DataType = System.Type.GetType("System.String");
                col_FilterCustomText.ColumnName = "customText";

                dt_filteroptions.Columns.Add(col_FilterValue);
                dt_filteroptions.Columns.Add(col_FilterTxt);

                dt_opr.Columns.Add(col_OprValue);
                dt_opr.Columns.Add(col_OprTxt);

                dt_filtercustomoptions.Columns.Add(col_FilterCustomValue);
                dt_filtercustomoptions.Columns.Add(col_FilterCustomText);

                col_FilterValue.Dispose();
                col_FilterTxt.Dispose();
                col_OprValue.Dispose();
                col_FilterTxt.Dispose();
                col_FilterCustomValue.Dispose();
                col_FilterCustomText.Dispose();

                col_FilterValue = null;
                col_FilterTxt = null;
                col_OprValue = null;
                col_FilterTxt = null;
                col_FilterCustomValue = null;
                col_FilterCustomText = null;


                if (int_filtertype == 2)
                {
                    row = dt_filteroptions.NewRow();
                    row["Value"] = "col";
                    row["Text"] = "Column";
                    dt_filteroptions.Rows.Add(row);
                    row = null;
                }
                if (int_filtertype == 1 || int_filtertype == 0)
                {
                    row = dt_filteroptions.NewRow();
                    row["Value"] = "variable";
                    row["Text"] = "Variable";
                    dt_filteroptions.Rows.Add(row);
                    row = null;
                }

                // The values are the lowercase strings "true" and "false", not bool values,
                // because the column is string-typed.
                row = dt_filteroptions.NewRow();
                row["Value"] = "true";
                row["Text"] = "True";
                dt_filteroptions.Rows.Add(row);
                row = null;

                row = dt_filteroptions.NewRow();
                row["Value"] = "false";
                row["Text"] = "False";
                dt_filteroptions.Rows.Add(row);
                row = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "eq";
                oprow["oprText"] = "equals";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "lt";
                oprow["oprText"] = "less than";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "gt";
                oprow["oprText"] = "greater than";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "ge";
                oprow["oprText"] = "greater or equal";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "ne";
                oprow["oprText"] = "not equal to";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "co";
                oprow["oprText"] = "contains";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "nc";
                oprow["oprText"] = "does not contain";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "sw";
                oprow["oprText"] = "starts with";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "in";
                oprow["oprText"] = "includes";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                oprow = dt_opr.NewRow();
                oprow["oprValue"] = "ex";
                oprow["oprText"] = "excludes";
                dt_opr.Rows.Add(oprow);
                oprow = null;

                DataRow textboxrow = dt_filtercustomoptions.NewRow();
                textboxrow["customValue"] = "";
                textboxrow["customText"] = "";
                dt_filtercustomoptions.Rows.Add(textboxrow);
                textboxrow = null;

                // Tables[0] holds two or three rows, Tables[1] ten and Tables[2] one.
                obj_dataset.Tables.Add(dt_filteroptions);
                obj_dataset.Tables.Add(dt_opr);
                obj_dataset.Tables.Add(dt_filtercustomoptions);
                if (dt_filteroptions != null)
                {
                    dt_filteroptions.Dispose();
                }
                dt_filteroptions = null;
                if (dt_opr != null)
                {
                    dt_opr.Dispose();
                }
                dt_opr = null;
                if (dt_filtercustomoptions != null)
                {
                    dt_filtercustomoptions.Dispose();
                }
                dt_filtercustomoptions = null;
                return 0;
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            finally
            {
                if (dt_filteroptions != null)
                {
                    dt_filteroptions.Dispose();
                }
                dt_filteroptions = null;
                if (dt_opr != null)
                {
                    dt_opr.Dispose();
                }
                dt_opr = null;
            }
        }

        /// <summary>
        /// Dispose pattern. With disposedStatus true, it drops the db and user references and marks
        /// the instance disposed; it calls Dispose on neither object. With false, or on any later
        /// call, it does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {

                    // Afterwards db is null. A later get_filter call that reaches the text or
                    // lookup builders then throws a NullReferenceException, which is logged and
                    // rethrown, unless the db setter supplies a new object first.
                    this.obj_user = null;
                    this.obj_db = null;

                    this.IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Public IDisposable entry point. GC.SuppressFinalize tells the runtime not to run a
        /// finalizer for this instance once Dispose has been called.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
