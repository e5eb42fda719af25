/*
 * Wraps one OleDb connection and an optional local transaction for SQL Server–style text commands.
 * The constructors build a config object that supplies database names, connection strings, locale
 * and date formats, and they derive a system date pattern from the configured locale. A caller
 * must call open() with a connection string before any query method. The query methods reopen a
 * closed connection, log the SQL text when int_logall is 1, and attach the current transaction; on
 * failure they record the error through logerror and rethrow. begintran, committran and
 * rollbacktran move int_transaction through the TRANSACTION_* values. close and Dispose roll back
 * an uncommitted transaction and release the connection, and several methods turn result sets into
 * XML strings.
 */
using System;
using System.Data;
using Fendetec.Global;
using System.Web;
using System.Xml.Xsl;
using System.Xml.Serialization;
using System.Data.OleDb;
using System.Collections.Generic;
using System.Globalization;
using System.Web.UI;
using System.Net.Mail;
using System.Collections;
using System.Web.Compilation;
using System.Management;
using System.Web.UI.WebControls;

namespace Fendetec.Util
{
    /// <summary>
    /// A caller owns one instance per unit of work: the connection, transaction and error object
    /// all live in its fields. Commands are plain strings, so any value put into SQL must be quoted
    /// and escaped by the caller, as loadtenantdetails does.
    /// </summary>
    public class karomidb : IDisposable
    {
        /// <summary>
        /// These are the values of int_transaction, read through transactionstatus. No shown code
        /// sets the status back to inactive, so after a commit or rollback it keeps that value
        /// until the next begintran.
        /// </summary>
        public const int TRANSACTION_INACTIVE = 0;
        public const int TRANSACTION_ACTIVE = 1;
        public const int TRANSACTION_ROLLBACK = 2;
        public const int TRANSACTION_COMMIT = 3;

        private bool bool_cancelevents = false;
        /// <summary>
        /// Created by open() and set to null by close(). Every query method dereferences it, so
        /// calling one before open() throws a NullReferenceException that happens outside any
        /// logging.
        /// </summary>
        private OleDbConnection obj_con = null;
        /// <summary>
        /// Not null only between begintran() and committran(), rollbacktran() or close().
        /// assigntransaction copies it onto each command.
        /// </summary>
        private OleDbTransaction obj_tran = null;
        /// <summary>
        /// Set only by close(), and only when the connection was open at that point. Dispose(bool)
        /// reads it to decide whether close() still has to run.
        /// </summary>
        private bool IsDisposed = false;
        private int int_transaction = TRANSACTION_INACTIVE;
        /// <summary>
        /// Becomes -1 on the first logged error. The shown code never resets it, so errorstatus
        /// reports whether any error happened during this instance's lifetime.
        /// </summary>
        private int int_errorstatus = 0;
        private bool bool_reloadobjects = true;
        /// <summary>
        /// A value of 1 makes each query method write its SQL text to errorlogger.logmessage before
        /// it runs. The value comes from glbfunctions.dbdebugmode() in the constructors, and
        /// logall() and removelogall() can change it later.
        /// </summary>
        private int int_logall = 0;

        /// <summary>
        /// Created in open() and disposed in close(). The logging helpers skip it while it is null,
        /// that is, before open() and after close().
        /// </summary>
        private error obj_error = null;
        private config obj_config = null;
        private string str_companyid = "";
        private int int_source = 1;

        //Added 220110
        private string str_sysseperator = "";
        /// <summary>
        /// Filled by load_systemformats; an example is "%m/%d/%Y %H:%N:%S" for en-US. It stays
        /// empty if that method fails.
        /// </summary>
        private string str_sysdateformat = "";
        private string str_tenantid = "";

        /// <summary>
        /// With this constructor obj_config stays null. The config-backed properties,
        /// loadtenantdetails and load_systemformats cannot work until a config exists, and logging
        /// stays off.
        /// </summary>
        public karomidb()
        {
        }

        public karomidb(string companyid, string karomienterprisepath)
        {
            str_companyid = companyid;
            // obj_config must be assigned before load_systemformats runs, because that method
            // reads the locale property from the config.
            obj_config = new config(karomienterprisepath, "", companyid);
            load_systemformats();

            //Check whether should log all database transactions
            int_logall = glbfunctions.dbdebugmode();
        }

        //Constructor for hosted tenants
        public karomidb(string companyid, string str_tenantdbid, string karomienterprisepath)
        {
            str_companyid = companyid;
            // Same as the two-argument constructor, but it passes the tenant database id to config
            // so that the config values resolve for that tenant.
            obj_config = new config(karomienterprisepath, str_tenantdbid, companyid);
            load_systemformats();

            //Check whether should log all database transactions
            int_logall = glbfunctions.dbdebugmode();
        }

        //Added 040111 for hosted services
        public void loadtenantdetails(string str_tenantid)
        {
            DataSet obj_dataset = null;
            // Builds a text call to the tenant_getdetails procedure. Single quotes in the id are
            // doubled so that the id stays inside the SQL string literal; for example, O'Neil is
            // sent as 'O''Neil'. The connection must already be open or openable, because
            // GetDataSet uses obj_con.
            GetDataSet("tenant_getdetails '" + str_tenantid.Replace("'", "''") + "'", out obj_dataset);
            if (obj_dataset != null)
            {
                // The config object reads the tenant fields from the result set. The dataset is
                // disposed right after, so config must not keep a reference to it.
                obj_config.settenantdetails(obj_dataset);
                obj_dataset.Dispose();
            }
            obj_dataset = null;
        }

        //Added 200410 request/session source type WEB(1),CONSOLE(2),SERVICE(3)
        public int source
        {
            // Per the existing comment, 1 is WEB and that is the default. This class only stores
            // the value for callers.
            get { return int_source; }
            set { int_source = value; }
        }

        public config serverconfig
        {
            get
            {
                // Returns the config only when it reports ifexist. A missing or non-existent
                // config yields null, so callers should test the result before using it.
                if (obj_config != null)
                {
                    if (obj_config.ifexist == true)
                        return obj_config;
                    else
                        return null;
                }
                else return null;
            }
        }

        public void logall()
        {
            int_logall = 1;
        }

        public void removelogall()
        {
            int_logall = 0;
        }

        /// <summary>
        /// Reports int_logall, which is 1 while SQL text logging is on and 0 otherwise.
        /// </summary>
        public int logstatus
        {
            get
            {
                return int_logall;
            }
        }

        public bool cancelevents
        {
            get { return bool_cancelevents; }
            set { bool_cancelevents = value; }
        }

        public bool reloadevents
        {
            // Backed by bool_reloadobjects, which starts as true. This class only stores the value
            // for callers, like cancelevents.
            get { return bool_reloadobjects; }
            set { bool_reloadobjects = value; }
        }

        public string tenantid
        {
            // Reads straight from obj_config, so it throws if the parameterless constructor was
            // used or after Dispose has nulled the config. The same holds for tenanttype and the
            // other config-backed properties below.
            get { return obj_config.tenantid; }
        }

        public int tenanttype
        {
            get { return obj_config.tenanttype; }
        }

        //Added 220110
        public void load_systemformats()
        {
            // Takes the ShortDatePattern of the configured culture and creates the culture with
            // useUserOverride false, so the machine's regional overrides are ignored. The pattern
            // is split on the separator, and each part is mapped to %d, %m or %Y by the first
            // letter it contains. A time part is then appended. For example, en-US "M/d/yyyy"
            // gives "%m/%d/%Y %H:%N:%S", and de-DE "dd.MM.yyyy" gives "%d.%m.%Y %H:%N:%S". Any
            // exception, such as an unknown culture name, is only logged, and both fields keep
            // their previous values.
            try
            {
                string str_seperator = "";

                //Get current date time format info
                DateTimeFormatInfo obj_syscalender = new System.Globalization.CultureInfo(locale, false).DateTimeFormat;
                //Get the seperator of the date - it could be '/' or '.'
                str_seperator = obj_syscalender.DateSeparator.ToString();
                string systemdateformat = "";
                // ToCharArray makes each character of the separator a split point, so a
                // multi-character separator splits on any of its characters.
                foreach (string str in obj_syscalender.ShortDatePattern.ToString().Split(str_seperator.ToCharArray()))
                {
                    string str_lower = str.ToLower();
                    // A separator is written before every part except the first, which rebuilds
                    // the original order with the same separator.
                    if (systemdateformat != "")
                    {
                        systemdateformat += str_seperator;
                    }
                    // The order of the tests matters: a part is checked for d, then m, then y, and
                    // the first match decides which placeholder it gets.
                    if (str_lower.IndexOf("d") > -1)
                    {
                        systemdateformat += "%d";
                    }
                    else if (str_lower.IndexOf("m") > -1)
                    {
                        systemdateformat += "%m";
                    }
                    else if (str_lower.IndexOf("y") > -1)
                    {
                        systemdateformat += "%Y";
                    }
                }
                systemdateformat += " %H:%N:%S";

                //Assign the local system level seperator
                str_sysseperator = str_seperator;
                //Assign the local system date format in the correct sequence
                str_sysdateformat = systemdateformat;

            }
            catch (Exception Exp)
            {
                // logerror records the failure, but the constructors still finish normally with
                // empty system formats.
                logerror(Exp, "Fendetec.Util.karomidb.load_systemformats", "");
            }
        }

        /// <summary>
        /// Returns the same object as the connection property; it is null before open() and after
        /// close().
        /// </summary>
        public OleDbConnection SqlConnectionHolder()
        {
            return obj_con;
        }

        /// <summary>
        /// Each call builds a new connection and a new error object. A connection already held in
        /// obj_con is replaced without being closed, so call close() first when reconnecting. The
        /// str_dbtype argument is not read. The method returns 0 on success.
        /// </summary>
        public int open(string str_connection, string str_dbtype)
        {
            obj_con = new OleDbConnection();
            obj_error = new error();
            int int_return = -1;
            try
            {
                //if connection is active close the connection
                if (obj_con.State == ConnectionState.Open)
                {
                    obj_con.Close();
                }

                if (obj_con.State != ConnectionState.Open)
                {
                    obj_con.ConnectionString = str_connection;
                    obj_con.Open();
                }
                int_return = 0;
            }
            catch (Exception Exp)
            {
                logerror(Exp, "Fendetec.Util.karomidb.open", "");
                // In mode 1 the exception details are written into the current HTTP response and
                // the response is ended; this needs HttpContext.Current to be set. In any other
                // mode the exception is rethrown to the caller.
                if (glbfunctions.mode() == 1)
                {
                    System.Web.HttpContext.Current.Response.Write("<B>Source</B>" + Exp.Source.ToString() + "<br/>");
                    System.Web.HttpContext.Current.Response.Write("<B>Message</B>" + Exp.Message.ToString() + "<br/>");
                    System.Web.HttpContext.Current.Response.Write("<B>Stack Trace</B>" + Exp.StackTrace.ToString() + "<br/>");
                    System.Web.HttpContext.Current.Response.End();
                }
                else
                {
                    throw;
                }

            }
            return int_return;
        }

        public void begintran()
        {
            // The connection must be open. From here on, assigntransaction attaches obj_tran to
            // each command this class creates.
            obj_tran = obj_con.BeginTransaction();
            int_transaction = TRANSACTION_ACTIVE;
        }

        public int transactionstatus
        {
            get
            {
                return int_transaction;
            }
        }

        public OleDbTransaction transaction
        {
            get
            {
                return obj_tran;
            }
        }

        public error error
        {
            get
            {
                return obj_error;
            }
        }

        public void committran()
        {
            // Does nothing unless a transaction is active, so calling it twice, or without
            // begintran, is silently ignored. Afterward obj_tran is null, so later commands run
            // outside any transaction.
            if (int_transaction == TRANSACTION_ACTIVE && obj_tran != null)
            {
                obj_tran.Commit();
                obj_tran.Dispose();
                obj_tran = null;
                int_transaction = TRANSACTION_COMMIT;
            }
        }

        public void rollbacktran()
        {
            // Follows the same guard as committran. It leaves the status at TRANSACTION_ROLLBACK
            // and lets later commands run without a transaction.
            if (int_transaction == TRANSACTION_ACTIVE && obj_tran != null)
            {
                obj_tran.Rollback();
                obj_tran.Dispose();
                obj_tran = null;
                int_transaction = TRANSACTION_ROLLBACK;
            }
        }

        public OleDbConnection connection
        {
            get
            {
                return obj_con;
            }
        }

        public string companyid
        {
            get
            {
                return str_companyid;
            }
        }

        public string state
        {
            get
            {
                // Gives the connection state as text, such as "Open" or "Closed". It throws if
                // obj_con is null.
                return obj_con.State.ToString();
            }
        }

        /// <summary>
        /// An active transaction is rolled back here, not committed. Call committran() first to
        /// keep the work.
        /// </summary>
        public int close()
        {
            // Returns 0 on success; failures are logged and rethrown. The steps run in order: roll
            // back an active transaction, dispose it, close the connection, dispose the
            // connection, then dispose the error object.
            int int_return = -1;
            try
            {
                if (!IsDisposed)
                {
                    if (obj_con != null)
                    {
                        // The transaction is only rolled back and disposed while the connection is
                        // still open. If the connection is not open, obj_tran is simply dropped.
                        if (obj_con.State == ConnectionState.Open)
                        {
                            if (obj_tran != null)
                            {
                                if (int_transaction == TRANSACTION_ACTIVE)
                                    obj_tran.Rollback();

                                obj_tran.Dispose();
                            }
                            obj_con.Close();
                            // The flag is set only on this path. A connection that was never
                            // opened is still disposed, but a later Dispose will call close()
                            // again, which is harmless because obj_con is null by then.
                            IsDisposed = true;
                        }
                        obj_tran = null;
                        obj_con.Dispose();
                        obj_con = null;
                    }

                    if (obj_error != null)
                        obj_error.Dispose();

                    // The logging helpers check for null, so logging after close() quietly writes
                    // only to errorlogger.
                    obj_error = null;
                }
                int_return = 0;
            }
            catch (Exception Exp)
            {
                logerror(Exp, "Fendetec.Util.karomidb.close", "");
                // obj_error may already be gone at this point, so the failure reaches only
                // errorlogger before it is rethrown.
                throw;
            }
            return int_return;
        }

        public int Execute(string str_sql)
        {
            // The method returns 0 or throws; because every failure is rethrown, -1 never reaches
            // a caller. The number of affected rows from ExecuteNonQuery is discarded.
            int int_return = -1;
            OleDbCommand obj_command = new OleDbCommand();
            try
            {
                if (int_logall == 1)
                {
                    errorlogger.logmessage(str_sql);
                }
                // A connection that was closed after open() is reopened with the stored connection
                // string. Only the Closed state is checked.
                if (obj_con.State == ConnectionState.Closed)
                    obj_con.Open();

                obj_command.Connection = obj_con;
                obj_command.CommandText = str_sql;
                // Attaches the pending transaction; see assigntransaction for why each command
                // needs it.
                assigntransaction(ref obj_command);
                obj_command.ExecuteNonQuery();
                int_return = 0;
            }
            catch (Exception Exp)
            {
                logerror(Exp, "Fendetec.Util.karomidb.Execute", str_sql);
                throw;
            }
            finally
            {
                obj_command.Dispose();
                obj_command = null;
            }
            return int_return;
        }

        public int Execute_BlockWarning(string str_sql)
        {
            // Follows the same steps as Execute. Only the function name passed to logerror
            // differs.
            int int_return = -1;
            OleDbCommand obj_command = new OleDbCommand();
            try
            {
                if (int_logall == 1)
                {
                    errorlogger.logmessage(str_sql);
                }
                if (obj_con.State == ConnectionState.Closed)
                    obj_con.Open();

                obj_command.Connection = obj_con;
                obj_command.CommandText = str_sql;
                assigntransaction(ref obj_command);
                obj_command.ExecuteNonQuery();
                int_return = 0;
            }
            catch (Exception e)
            {
                logerror(e, "Fendetec.Util.karomidb.Execute_BlockWarning", str_sql);
                throw;
            }
            finally
            {
                obj_command.Dispose();
                obj_command = null;
            }
            return int_return;
        }

        //To check whether the transaction is already started from previous command
        public void assigntransaction(ref OleDbCommand obj_command)
        {
            // ADO.NET refuses to run a command on a connection that has a pending local
            // transaction unless the command's Transaction is set. Each query method calls this
            // before executing, so commands join an active transaction, or run without one when
            // obj_tran is null.
            if (obj_tran != null)
            {
                obj_command.Transaction = (OleDbTransaction)obj_tran;
            }
            else
                obj_command.Transaction = null;
        }

        public int GetDataSet(string str_sql, out DataSet obj_dataset)
        {
            // On success the caller receives a new DataSet and must dispose it. On failure the out
            // value is null before the exception is rethrown.
            obj_dataset = null;
            OleDbCommand cmd = null;
            OleDbDataAdapter da = null;
            int int_return = -1;
            try
            {
                if (int_logall == 1)
                {
                    errorlogger.logmessage(str_sql);
                }
                if (obj_con.State == ConnectionState.Closed)
                    obj_con.Open();

                obj_dataset = new DataSet();
                cmd = new OleDbCommand(str_sql, obj_con);
                assigntransaction(ref cmd);

                cmd.CommandType = CommandType.Text;
                da = new OleDbDataAdapter();
                da.SelectCommand = cmd;
                // Fill adds one table per result set, named Table, Table1 and so on. The XML
                // helpers below read only Tables[0], so their query must return at least one
                // result set.
                da.Fill(obj_dataset);
                cmd.Dispose();
                cmd = null;
                da.Dispose();
                da = null;
                int_return = 0;
            }
            catch (Exception Exp)
            {
                obj_dataset = null;
                logerror(Exp, "Fendetec.Util.karomidb.GetDataSet", str_sql);
                throw;
            }
            finally
            {
                if (da != null)
                    da.Dispose();
                da = null;

                if (cmd != null)
                    cmd.Dispose();
                cmd = null;
            }
            return int_return;
        }

        //Added 221107
        public int GetStoredProcedureDataSet(string str_procedurename, out DataSet obj_dataset)
        {
            // str_procedurename is used as the adapter's command text with the default text
            // command type. It may therefore hold a procedure name followed by arguments, which
            // are not escaped here.
            obj_dataset = null;
            OleDbDataAdapter da = null;
            int int_return = -1;
            try
            {
                if (int_logall == 1)
                {
                    errorlogger.logmessage(str_procedurename);
                }
                if (obj_con.State == ConnectionState.Closed)
                    obj_con.Open();

                obj_dataset = new DataSet();
                da = new OleDbDataAdapter(str_procedurename, obj_con);
                // Sets the transaction directly instead of calling assigntransaction; the effect
                // is the same, including null when no transaction is active.
                da.SelectCommand.Transaction = obj_tran;
                da.Fill(obj_dataset);
                if (da != null)
                    da.Dispose();
                da = null;

                int_return = 0;
            }
            catch (Exception Exp)
            {
                obj_dataset = null;
                logerror(Exp, "Fendetec.Util.karomidb.GetStoredProcedureDataSet", str_procedurename);
                throw;
            }
            finally
            {
                if (da != null)
                    da.Dispose();
                da = null;
            }

            return int_return;
        }

        /// <summary>
        /// Produces &lt;model&gt;&lt;instance
        /// id="module"&gt;&lt;column&gt;value&lt;/column&gt;...&lt;/instance&gt;...&lt;/model&gt;
        /// with one instance per row. For example, with module user and one row name=Ann, age=30,
        /// the result is &lt;model&gt;&lt;instance
        /// id="user"&gt;&lt;name&gt;Ann&lt;/name&gt;&lt;age&gt;30&lt;/age&gt;&lt;/instance&gt;&lt;/model&gt;.
        /// Values pass through glbfunctions.encodexml, but column names and str_module are inserted
        /// as they are. The dataset is disposed here.
        /// </summary>
        public int getmodelxml(string str_sql, string str_module, out string str_xml, out bool bool_dataexist)
        {
            DataSet obj_dataset = null;
            str_xml = "<model>";
            bool_dataexist = false;
            int int_return = -1;
            try
            {
                int_return = GetDataSet(str_sql, out obj_dataset);
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        bool_dataexist = true;
                        string str_columnnane = "";

                        foreach (DataRow obj_row in obj_dataset.Tables[0].Rows)
                        {
                            str_xml = str_xml + "<instance id=\"" + str_module + "\">";
                            for (int int_counter = 0; int_counter < obj_row.Table.Columns.Count; int_counter++)
                            {
                                str_columnnane = obj_row.Table.Columns[int_counter].ColumnName;
                                // A DBNull value prints as an empty string, so a null column
                                // yields an empty element such as <age></age>.
                                str_xml = str_xml + "<" + str_columnnane + ">" + glbfunctions.encodexml(obj_row[int_counter].ToString()) + "</" + str_columnnane + ">";
                            }
                            str_xml = str_xml + "</instance>";
                        }
                    }
                    else
                    {
                        // With zero rows it still emits one instance holding an empty element for
                        // each column and leaves bool_dataexist false. Callers thus get the shape
                        // of the model, for example to fill a blank form.
                        string str_columnnane = "";
                        str_xml = str_xml + "<instance id=\"" + str_module + "\">";
                        for (int int_counter = 0; int_counter < obj_dataset.Tables[0].Columns.Count; int_counter++)
                        {
                            str_columnnane = obj_dataset.Tables[0].Columns[int_counter].ColumnName;
                            str_xml = str_xml + "<" + str_columnnane + "></" + str_columnnane + ">";
                        }
                        str_xml = str_xml + "</instance>";
                    }
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
                str_xml = str_xml + "</model>";
                int_return = 0;
            }
            catch (Exception Exp)
            {
                obj_dataset = null;
                logerror(Exp, "Fendetec.Util.karomidb.getmodelxml", str_sql);
                throw;
            }
            finally
            {
                if (obj_dataset != null)
                    obj_dataset.Dispose();
                obj_dataset = null;
            }
            return int_return;
        }

        /// <summary>
        /// Builds the same XML as the overload above but returns the filled DataSet without
        /// disposing it, so the caller owns and must dispose it. On failure the out dataset is
        /// null.
        /// </summary>
        public int getmodelxml(string str_sql, string str_module, out string str_xml, out bool bool_dataexist, out DataSet obj_dataset)
        {
            obj_dataset = null;
            str_xml = "<model>";
            bool_dataexist = false;
            int int_return = -1;
            try
            {
                int_return = GetDataSet(str_sql, out obj_dataset);
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        bool_dataexist = true;
                        string str_columnnane = "";

                        foreach (DataRow obj_row in obj_dataset.Tables[0].Rows)
                        {
                            str_xml = str_xml + "<instance id=\"" + str_module + "\">";
                            for (int int_counter = 0; int_counter < obj_row.Table.Columns.Count; int_counter++)
                            {
                                str_columnnane = obj_row.Table.Columns[int_counter].ColumnName;
                                str_xml = str_xml + "<" + str_columnnane + ">" + glbfunctions.encodexml(obj_row[int_counter].ToString()) + "</" + str_columnnane + ">";
                            }
                            str_xml = str_xml + "</instance>";
                        }
                    }
                    else
                    {
                        string str_columnnane = "";
                        str_xml = str_xml + "<instance id=\"" + str_module + "\">";
                        for (int int_counter = 0; int_counter < obj_dataset.Tables[0].Columns.Count; int_counter++)
                        {
                            str_columnnane = obj_dataset.Tables[0].Columns[int_counter].ColumnName;
                            str_xml = str_xml + "<" + str_columnnane + "></" + str_columnnane + ">";
                        }
                        str_xml = str_xml + "</instance>";
                    }
                }
                str_xml = str_xml + "</model>";
                int_return = 0;
            }
            catch (Exception Exp)
            {
                obj_dataset = null;
                logerror(Exp, "Fendetec.Util.karomidb.getmodelxml", str_sql);
                throw;
            }

            return int_return;
        }

        /// <summary>
        /// Builds the same XML, and also returns the first row's value of str_indexcolumnname as
        /// text. That value is empty when there are no rows. A column name not in the result throws
        /// and is logged and rethrown.
        /// </summary>
        public int getmodelxml(string str_sql, string str_module, string str_indexcolumnname, out string str_xml, out bool bool_dataexist, out string str_indexfieldvalue)
        {
            DataSet obj_dataset = null;
            str_xml = "<model>";
            bool_dataexist = false;
            str_indexfieldvalue = "";
            int int_return = -1;
            try
            {
                int_return = GetDataSet(str_sql, out obj_dataset);
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        bool_dataexist = true;
                        string str_columnnane = "";
                        str_indexfieldvalue = obj_dataset.Tables[0].Rows[0][str_indexcolumnname].ToString();

                        foreach (DataRow obj_row in obj_dataset.Tables[0].Rows)
                        {
                            str_xml = str_xml + "<instance id=\"" + str_module + "\">";
                            for (int int_counter = 0; int_counter < obj_row.Table.Columns.Count; int_counter++)
                            {
                                str_columnnane = obj_row.Table.Columns[int_counter].ColumnName;
                                str_xml = str_xml + "<" + str_columnnane + ">" + glbfunctions.encodexml(obj_row[int_counter].ToString()) + "</" + str_columnnane + ">";
                            }
                            str_xml = str_xml + "</instance>";
                        }
                    }
                    else
                    {
                        string str_columnnane = "";
                        str_xml = str_xml + "<instance id=\"" + str_module + "\">";
                        for (int int_counter = 0; int_counter < obj_dataset.Tables[0].Columns.Count; int_counter++)
                        {
                            str_columnnane = obj_dataset.Tables[0].Columns[int_counter].ColumnName;
                            str_xml = str_xml + "<" + str_columnnane + "></" + str_columnnane + ">";
                        }
                        str_xml = str_xml + "</instance>";
                    }
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
                str_xml = str_xml + "</model>";
                int_return = 0;
            }
            catch (Exception Exp)
            {
                obj_dataset = null;
                logerror(Exp, "Fendetec.Util.karomidb.getmodelxml", str_sql);
                throw;
            }
            finally
            {
                if (obj_dataset != null)
                    obj_dataset.Dispose();
                obj_dataset = null;
            }
            return int_return;
        }

        public int GetDataSet(string str_sql, int int_start, int int_pagesize, out DataSet obj_dataset)
        {
            int int_return = -1;
            // The command is created before the try block, so a missing connection throws here
            // without going through logerror.
            OleDbCommand cmd = obj_con.CreateCommand();
            OleDbDataAdapter da = new OleDbDataAdapter();
            obj_dataset = new DataSet();
            try
            {
                if (int_logall == 1)
                {
                    errorlogger.logmessage(str_sql);
                }
                if (obj_con.State == ConnectionState.Closed)
                    obj_con.Open();

                cmd.CommandText = str_sql;
                assigntransaction(ref cmd);
                da.SelectCommand = cmd;
                // Fills a table named tabledata with at most int_pagesize rows, starting at
                // zero-based row int_start. For example, start 20 with page size 10 returns rows
                // 20 through 29. The adapter still reads and discards the earlier rows, so the
                // whole query runs on the server.
                da.Fill(obj_dataset, int_start, int_pagesize, "tabledata");
                int_return = 0;
                cmd.Dispose();
                cmd = null;
                da.Dispose();
                da = null;
            }
            catch (Exception Exp)
            {
                obj_dataset = null;
                logerror(Exp, "Fendetec.Util.karomidb.GetDataSet", str_sql);
                throw;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
                cmd = null;

                if (da != null)
                    da.Dispose();
                da = null;
            }
            return int_return;
        }

        /// <summary>
        /// Reads only the first row and takes the column at zero-based int_ordinal as text. No rows
        /// gives "" with return value 0, and DBNull also gives "". An ordinal outside the row's
        /// columns throws and is logged.
        /// </summary>
        public int GetSingleValue(string str_sql, int int_ordinal, out string str_return)
        {
            int int_return = -1;
            str_return = "";
            OleDbCommand cmd = new OleDbCommand();
            OleDbDataReader obj_dr = null;
            try
            {
                if (int_logall == 1)
                {
                    errorlogger.logmessage(str_sql);
                }
                if (obj_con.State == ConnectionState.Closed)
                    obj_con.Open();

                cmd.Connection = obj_con;
                cmd.CommandText = str_sql;
                assigntransaction(ref cmd);

                obj_dr = cmd.ExecuteReader();
                if (obj_dr.Read())
                {
                    str_return = obj_dr.GetValue(int_ordinal).ToString();
                }
                // The reader is closed before the command is disposed, and it is disposed again in
                // finally only if an exception stopped this path.
                obj_dr.Close();
                obj_dr.Dispose();
                obj_dr = null;

                cmd.Dispose();
                cmd = null;

                int_return = 0;
            }
            catch (Exception Exp)
            {
                logerror(Exp, "Fendetec.Util.karomidb.GetSingleValue", str_sql);
                throw;
            }
            finally
            {
                if (obj_dr != null)
                    obj_dr.Dispose();
                obj_dr = null;

                if (cmd != null)
                    cmd.Dispose();
                cmd = null;
            }
            return int_return;
        }

        /// <summary>
        /// Returns an open reader that the caller must close. While that reader is open the
        /// connection is busy, so no other command on this instance can run until the reader is
        /// closed. Disposing the command here does not close the reader.
        /// </summary>
        public int RetereiveData(string str_sql, out OleDbDataReader obj_reader)
        {
            int int_return = -1;
            OleDbCommand cmd = new OleDbCommand();
            try
            {
                if (int_logall == 1)
                {
                    errorlogger.logmessage(str_sql);
                }
                if (obj_con.State == ConnectionState.Closed)
                    obj_con.Open();

                cmd.Connection = obj_con;
                cmd.CommandText = str_sql;
                assigntransaction(ref cmd);
                obj_reader = cmd.ExecuteReader();
                if (cmd != null)
                    cmd.Dispose();
                cmd = null;
                int_return = 0;
            }
            catch (Exception Exp)
            {
                logerror(Exp, "Fendetec.Util.karomidb.RetereiveData", str_sql);
                throw;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
                cmd = null;
            }
            return int_return;
        }

        /// <summary>
        /// Joins the procedure name and str_parameters with a space into one text command. The
        /// parameter text is sent as it is, so string arguments must arrive quoted and escaped, as
        /// in loadtenantdetails. Unlike the other methods, it reopens the connection before
        /// logging.
        /// </summary>
        public int ExecuteProcedure(string str_procedurename, string str_parameters)
        {
            int int_return = -1;
            OleDbCommand cmd = new OleDbCommand();
            try
            {
                if (obj_con.State == ConnectionState.Closed)
                    obj_con.Open();

                if (int_logall == 1)
                {
                    errorlogger.logmessage(str_procedurename + " " + str_parameters);
                }

                cmd.Connection = obj_con;
                assigntransaction(ref cmd);
                cmd.CommandText = str_procedurename + " " + str_parameters;
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                cmd = null;
                int_return = 0;
            }
            catch (Exception Exp)
            {
                logerror(Exp, "Fendetec.Util.karomidb.ExecuteProcedure", str_procedurename + " " + str_parameters);
                throw;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
                cmd = null;
            }
            return int_return;
        }

        /// <summary>
        /// Returns DataSet.GetXml output, such as
        /// &lt;NewDataSet&gt;&lt;Table&gt;...&lt;/Table&gt;&lt;/NewDataSet&gt;, only when the first
        /// table has rows. With no rows, str_xmldata stays "" but the return value is still 0, so
        /// callers must test for an empty string.
        /// </summary>
        public int get_datasetxml(string str_query, out string str_xmldata)
        {
            str_xmldata = "";
            DataSet obj_dataset = null;
            int int_return = -1;
            try
            {
                int_return = GetDataSet(str_query, out obj_dataset);
                if (int_return == 0 && obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    str_xmldata = obj_dataset.GetXml();
                    int_return = 0;
                }
                if (obj_dataset != null)
                    obj_dataset.Dispose();
                obj_dataset = null;
            }
            catch (Exception Exp)
            {
                logerror(Exp, "Fendetec.Util.karomidb.get_datasetxml", str_query);
                throw;
            }
            finally
            {
                if (obj_dataset != null)
                    obj_dataset.Dispose();
                obj_dataset = null;
            }
            return int_return;
        }

        /// <summary>
        /// These are SQL text fragments that callers paste into query strings: an alias keyword and
        /// SQL Server table hints.
        /// </summary>
        public string dbalias
        {
            get
            {
                return " as ";
            }            
        }

        public string readcommit
        {
            get
            {
                // READPAST makes SQL Server skip rows locked by other transactions rather than
                // wait for them.
                return " with (READPAST) ";
            }
        }


        /// <summary>
        /// dblock and nolock return the same NOLOCK hint, which reads without taking shared locks
        /// and so can see uncommitted data.
        /// </summary>
        public string dblock
        {
            get
            {
                return " with (nolock) ";
            }
        }
        public string nolock
        {
            get
            {
                return " with (nolock) ";
            }
        }
        public string rowlock
        {
            get
            {
                return " with (rowlock) ";
            }
        }

        public string dbtype
        {
            get
            {
                // Fixed value: this class only produces SQL Server syntax, whatever connection
                // string is passed to open().
                return "mssql";
            }
        }
        public string sessiondb
        {
            get
            {
                return obj_config.session_db;
            }
        }
        public string defaultdb
        {
            get
            {
                return obj_config.default_db;
            }
        }
        public string configdb
        {
            get
            {
                return obj_config.config_db;
            }
        }
        public string datadb
        {
            get
            {
                return obj_config.data_db;
            }
        }
        public string logdb
        {
            get
            {
                return obj_config.log_db;
            }
        }

        public string sessionconn
        {
            get { return obj_config.session_conn; }
        }
        public string dataconn
        {
            get { return obj_config.data_conn; }
        }
        public string webdavuri
        {
            get
            {
                return obj_config.webdavuri;
            }
        }

        public string localeid
        {
            get
            {
                return obj_config.localeid;
            }
        }

        public string locale
        {
            get
            {
                return obj_config.locale;
            }
        }

        //Added 081108
        public string calendarlocale
        {
            // Returns the first two characters of the locale, for example fr-FR gives fr, and
            // falls back to en when the locale is empty or null. A one-character locale would make
            // Substring throw.
            get
            {
                string str_locale = "";
                string str_tmp = locale;
                if (str_tmp == "" || str_tmp == null)
                {
                    str_locale = "en";
                }
                else
                {
                    str_locale = str_tmp.Substring(0, 2);
                }
                return str_locale;
            }
        }

        //Input date format /displaying date format/database date format
        public string InputDateFormat
        {
            get
            {
                return obj_config.inputdateformat;
            }
        }

        public string LInputDateFormat
        {
            get
            {
                // Appends the same time part that load_systemformats adds to the system pattern,
                // so the long input format and SysDateFormat share one time layout.
                return obj_config.inputdateformat + " %H:%N:%S";
            }
        }

        public string InputDateSep
        {
            get { return obj_config.inputdatesep; }
        }

        /// <summary>
        /// Derived from the culture in load_systemformats, not read from config. It is empty if
        /// that method failed.
        /// </summary>
        public string SysDateFormat
        {
            get { return str_sysdateformat; }
        }

        public string SysDateSep
        {
            get { return str_sysseperator; }
        }

        public string DbDateFormat
        {
            get
            {
                return obj_config.dbdateformat;
            }
        }
        public string DbDateSep
        {
            get { return obj_config.dbdatesep; }
        }
        public string DisDateFormat
        {
            get
            {
                return obj_config.disdateformat;
            }
        }

        public string LDisDateFormat
        {
            get
            {
                return obj_config.ldisdateformat;
            }            
        }

        public string extjsformat
        {
            get
            {
                // This and the next three formats are fixed strings. They do not follow the
                // configured locale or the config date formats.
                return "d/m/Y h:i A";
            }
        }

        public string karomiextjsformat
        {
            get
            {
                return "%d/%m/%Y %h:%N %P";
            }
        }

        public string exportformat
        {
            get
            {
                return "%Y-%m-%d %H:%N:%S";
            }
        }

        public string exportlocale
        {
            get
            {
                return "en-US";
            }
        }

        public string extdisplayformat
        {
            get { return obj_config.extdisplayformat; }
        }

        //SMTP Server
        public string smtp
        {
            get
            {
                return obj_config.smtp;
            }
        }


        /// <summary>
        /// Follows the same steps as RetereiveData: the returned reader is open, holds the
        /// connection busy until closed, and belongs to the caller.
        /// </summary>
        public int get_datareader(string str_sql, out OleDbDataReader obj_dr)
        {
            int int_return = -1;
            OleDbCommand obj_command = new OleDbCommand();
            try
            {
                if (int_logall == 1)
                {
                    errorlogger.logmessage(str_sql);
                }
                if (obj_con.State == ConnectionState.Closed)
                    obj_con.Open();

                obj_command.Connection = obj_con;
                obj_command.CommandText = str_sql;
                assigntransaction(ref obj_command);
                obj_dr = obj_command.ExecuteReader();
                obj_command.Dispose();
                obj_command = null;
                int_return = 0;
            }
            catch (Exception Exp)
            {
                logerror(Exp, "Fendetec.Util.karomidb.get_datareader", str_sql);
                throw;
            }
            finally
            {
                if (obj_command != null)
                    obj_command.Dispose();
                obj_command = null;
            }
            return int_return;
        }

        /// <summary>
        /// Produces &lt;items&gt;&lt;item col="value" ...&gt;&lt;/item&gt;...&lt;/items&gt; with
        /// one item per row and the columns as attributes. A null or empty dataset gives
        /// "&lt;items&gt;&lt;/items&gt;" with return -1, and rows give 0. The dataset is not
        /// disposed here.
        /// </summary>
        public int getdataset_itemxml(ref DataSet obj_dataset, out string str_xml)
        {
            str_xml = "";
            int int_return = -1;
            try
            {
                str_xml = "<items>";
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int int_counter = 0; int_counter < obj_dataset.Tables[0].Rows.Count; int_counter++)
                    {
                        str_xml = str_xml + "<item";
                        str_xml = str_xml + getattributexml(int_counter, ref obj_dataset);
                        str_xml = str_xml + "></item>";
                    }
                    int_return = 0;
                }
                str_xml = str_xml + "</items>";
            }
            catch (Exception Exp)
            {
                logerror(Exp, "Fendetec.Util.karomidb.getdataset_itemxml", "");
                throw;
            }
            return int_return;
        }

        /// <summary>
        /// Column names become attribute names as they are, while values are escaped by
        /// glbfunctions.encodexml. For example, columns id and name with values 7 and A&amp;B give
        /// id="7" name="A&amp;amp;B" if encodexml escapes ampersands.
        /// </summary>
        private string getattributexml(int int_index, ref DataSet obj_dataset)
        {
            string str_attributes = "";

            for (int int_counter = 0; int_counter < obj_dataset.Tables[0].Columns.Count; int_counter++)
            {
                str_attributes = str_attributes + " " + obj_dataset.Tables[0].Columns[int_counter].ToString() + "=\"" + glbfunctions.encodexml(obj_dataset.Tables[0].Rows[int_index][int_counter].ToString()) + "\"";
            }
            return str_attributes;
        }

        /// <summary>
        /// close() runs only when called from Dispose() and the connection has not already been
        /// closed through close(). The error and config objects are released on both paths. Every
        /// config-backed property throws afterward. A second call does nothing, because both fields
        /// are already null.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    close();
                }
            }

            if (obj_error != null)
            {
                obj_error.Dispose();
            }
            obj_error = null;

            if (obj_config != null)
            {
                obj_config.Dispose();
            }
            obj_config = null;
        }

        /// <summary>
        /// Marks errorstatus and always writes to errorlogger. The per-connection error object also
        /// receives the entry, but only between open() and close().
        /// </summary>
        public void logerror(Exception ex, string str_functionname, string str_sql)
        {
            int_errorstatus = -1;
            errorlogger.logerror(ex, str_sql);
            if (obj_error != null)
                obj_error.logexception(ex, str_functionname, str_sql);
        }

        /// <summary>
        /// Unlike the exception overload, this one writes nothing to errorlogger, so outside
        /// open()/close() the entry is lost and only errorstatus changes.
        /// </summary>
        public void logerror(string str_number, string str_source, string str_description, string str_sql)
        {
            int_errorstatus = -1;
            if (obj_error != null)
                obj_error.logexception(str_number, str_source, str_description, str_sql);
        }

        public void logobject(string str_objectname, string str_objecttype)
        {
            // logobject and logmessage do nothing when no error object exists, that is, before
            // open() or after close().
            if (obj_error != null)
                obj_error.logobject(str_objectname, str_objecttype);
        }

        public void logmessage(string str_message)
        {
            if (obj_error != null)
                obj_error.logmessage(str_message);
        }

        public int errorstatus
        {
            // -1 once any error has been logged, otherwise 0.
            get { return int_errorstatus; }
        }

        /// <summary>
        /// Runs close(), so a transaction that was not committed is rolled back here too.
        /// </summary>
        public void Dispose()
        {
            // Dispose of resources held by this instance.
            Dispose(true);

            // Suppress finalization of this disposed instance.
            GC.SuppressFinalize(this);
        }

        // The destructor is called by the runtime to free unmanaged resources.
        // The compiler turns this method into a call to Finalize that
        // also calls the base class's finalizer.
        ~karomidb()
        {
            Dispose(false); // Pass false since you don't want to dispose managed objects.
        }
       
    }
}
