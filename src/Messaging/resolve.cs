/*
 * Evaluates stored rules against live data and fires the actions tied to each matching condition,
 * recording progress as it goes. For each rule, the rule's event SQL is expanded and run, and
 * condition filters grouped by column index are applied to the result rows. For each matching row,
 * the object's XML data is fetched and passed to every destination action that shares the same
 * index. Progress is written two ways: to the msg_log table when log is on, and always to an
 * in-memory markup string that getlogstring returns. Every step returns 0 on success, and the
 * first non-zero status stops the whole chain.
 */
#region

using System;
using System.Data;
using System.Collections;
using Fendetec.Application;
using Fendetec.Util;

#endregion

namespace Fendetec.Messaging
{
    /// <summary>
    /// Resolve class.
    ///  this class is used to resolve the rule defintions
    /// </summary>
    public class resolve
    {
        #region local variable declaration

        /// <summary>
        /// Object id stamped on each msg_log row; resolverule overwrites it with the current rule's
        /// id.
        /// </summary>
        string str_objectid = "";
        Fendetec.Util.karomidb obj_db;        
        /// <summary>
        /// Object type stamped on each msg_log row; resolverule overwrites it before logging
        /// starts.
        /// </summary>
        string str_objecttype = "";
        Fendetec.Security.user obj_user;
        /// <summary>
        /// Accumulates tag-wrapped progress text across every rule run on this instance; nothing in
        /// this class clears it.
        /// </summary>
        string str_logstring = "";
        /// <summary>
        /// When false, addlog writes nothing and reports success, but the in-memory log string
        /// still grows.
        /// </summary>
        bool bool_log;
        bool IsDisposed;

        #endregion

        #region properties

        public Fendetec.Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }        
        public Fendetec.Security.user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }

        public string objectid
        {
            get { return str_objectid; }
            set { str_objectid = value; }
        }
        public string objecttype
        {
            get { return str_objecttype; }
            set { str_objecttype = value; }
        }
        public bool log
        {
            get { return bool_log; }
            set { bool_log = value; }
        }
        public string getlogstring()
        {
            return str_logstring;
        }

        /// <summary>
        /// Inserts one msg_log row keyed by a freshly generated id, with the current objectid and
        /// objecttype and the database time from getdate(). It returns 0 without touching the
        /// database when logging is off, so callers can always treat 0 as "carry on".
        /// </summary>
        private int addlog(string str_logstring)
        {
            int returnvalue = -1;
            string str_sql = "";
            string str_logid = "";

            try
            {
                if (log)
                {
                    // The id generator reads loggedinuser.user_kid, so a user must be set whenever
                    // log is true.
                    str_logid = Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid);
                    str_sql = @" insert into " + obj_db.datadb + @"msg_log " + obj_db.rowlock + @"(log_id,object_id,object_type,log_string,logged_date) values('" +
                              str_logid + @"','" + (objectid ?? "").Replace(@"'", @"''") + @"','" + (objecttype ?? "").Replace(@"'", @"''") + @"','" + str_logstring.Replace(@"'", @"''") + @"',getdate())";
                    returnvalue = obj_db.Execute(str_sql);
                }
                else
                {
                    returnvalue = 0;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.resolve.addlog", str_sql);
                returnvalue = -1;
            }

            return returnvalue;
        }

        /// <summary>
        /// Deletes every msg_log row for the current objectid. It runs whether or not log is on, so
        /// each rule run starts with an empty log.
        /// </summary>
        private int deletelog()
        {
            int returnvalue = -1;
            string str_sql = "";

            try
            {
                str_sql = @"delete from " + obj_db.datadb + @"msg_log " + obj_db.rowlock + @" where object_id='" + (objectid ?? "").Replace(@"'", @"''") + @"'";
                returnvalue = obj_db.Execute(str_sql);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.resolve.deletelog", str_sql);
                returnvalue = -1;
            }

            return returnvalue;
        }

        /// <summary>
        /// Returns log_id, log_string and logged_date ordered by date. Rows are limited to the
        /// current objectid when one is set; otherwise all rows are returned.
        /// </summary>
        public int getloglist(out DataSet obj_ds)
        {
            obj_ds = null;
            int returnvalue = -1;
            string str_sql = "";
            string str_wheresql = "";

            try
            {
                if (str_objectid != "" && str_objectid != null)
                {
                    str_wheresql = " where object_id='" + objectid.Replace(@"'", @"''") + @"'";
                }

                str_sql = @"select log_id,log_string,logged_date from " + obj_db.datadb + @"msg_log " + obj_db.nolock;
                if (str_wheresql != "" && str_wheresql != null)
                {
                    str_sql += str_wheresql;
                }
                str_sql += @"order by logged_date";

                returnvalue = obj_db.GetDataSet(str_sql, out obj_ds);

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.resolve.getloglist", str_sql);
                returnvalue = -1;
            }

            return returnvalue;
        }

        #endregion

        #region check rule definitions

        /// <summary>
        /// Public entry point that evaluates every rule that rulelist returns.
        /// </summary>
        public int check()
        {
            return check("", "");
        }
        /// <summary>
        /// Resolves the rules one at a time, in the order returned, and stops at the first rule
        /// that reports a non-zero status. Each rule is disposed only after it resolves
        /// successfully.
        /// </summary>
        private int check(string str_objectid,string str_objecttype)
        {
            ICollection obj_items = null;
            int returnvalue = -1;

            try
            {                
                returnvalue = getrules(out obj_items);
                if (returnvalue != 0)
                {
                    return returnvalue;
                }
                if (obj_items != null)
                {
                    // Each entry in the collection is cast to rule, so a collection holding any
                    // other type would throw here and be logged as -1.
                    foreach (Fendetec.Application.rule obj_item in obj_items)
                    {
                        returnvalue = resolverule(obj_item);
                        if (returnvalue != 0)
                        {
                            return returnvalue;
                        }
                        obj_item.Dispose();
                    }
                    obj_items = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.resolve.check(2 parameters)", "");
                returnvalue = -1;
            }

            return returnvalue;
        }

        /// <summary>
        /// Loads all rules through a rulelist and hands back its items collection, taking the
        /// reference before the list is disposed. The status from getallitems is returned even if
        /// it is non-zero.
        /// </summary>
        private int getrules(out ICollection obj_items)
        {
            obj_items = null;
            int returnvalue = -1;
            Fendetec.Application.rulelist obj_rulelist = new Fendetec.Application.rulelist();
            try
            {                
                obj_rulelist.db = obj_db;
                obj_rulelist.loggedinuser = obj_user;

                returnvalue = obj_rulelist.getallitems();

                obj_items = obj_rulelist.items;
                obj_rulelist.Dispose();
                obj_rulelist = null;

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.resolve.getrules", "");
                returnvalue = -1;
            }

            return returnvalue;
        }

        /// <summary>
        /// Loads a single rule by id and resolves it. If the load fails, its status is returned and
        /// no log entries are written.
        /// </summary>
        public int checkrule(string str_objectid)
        {
            int returnvalue = -1;
            Fendetec.Application.rule obj_rule = new Fendetec.Application.rule();
            try
            {
                obj_rule.db = obj_db;
                obj_rule.loggedinuser = obj_user;
                returnvalue = obj_rule.load(str_objectid);
                if (returnvalue != 0)
                {
                    return returnvalue;
                }
                returnvalue = resolverule(obj_rule);
                obj_rule.Dispose();
                obj_rule = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.resolve.checkrule", "");
                returnvalue = -1;
            }

            return returnvalue;
        }

        /// <summary>
        /// Runs one rule end to end. It sets the log identity to the rule id, clears that rule's
        /// old log, and writes start entries. It then runs the rule's formatted SQL, loads the
        /// rule's conditions and actions, and invokes conditions once per distinct column index.
        /// Finally it writes end entries. Any non-zero step returns immediately.
        /// </summary>
        private int resolverule(Fendetec.Application.rule obj_rule)
        {
            int returnvalue = -1;

            string str_rulesql = obj_rule.eventsql;
            DataSet obj_ruleformatsqlds = null;
            DataSet obj_conditionds = null;
            DataSet obj_actionds = null;

            try
            {
                // The log identity must be set before deletelog and addlog run, because both read
                // objectid and objecttype.
                this.objectid = obj_rule.id;
                this.objecttype = "2107";
                // Clearing runs before the first addlog, so the log holds only this run's entries
                // for the rule.
                returnvalue = deletelog();
                if (returnvalue != 0)
                {
                    return returnvalue;
                }
                str_logstring = str_logstring + "<Rule>The Rule test are started";
                returnvalue = addlog("The Rule test are started");
                if (returnvalue != 0)
                {
                    return returnvalue;
                }
                str_logstring = str_logstring + "<RuleName>The Rule " + obj_rule.name + " are started ";
                returnvalue = addlog("The Rule " + obj_rule.name + " are started");
                if (returnvalue != 0)
                {
                    return returnvalue;
                }
                // The data that the conditions filter is the result of the rule's own event SQL,
                // not the adapter or link tables.
                returnvalue = getformatsql(str_rulesql, out obj_ruleformatsqlds);
                if (returnvalue != 0)
                {
                    return returnvalue;
                }
                returnvalue = getconditionds(obj_rule,out obj_conditionds, out obj_actionds);
                if (returnvalue != 0)
                {
                    return returnvalue;
                }

                DataTable obj_dt = new DataTable();

                // ToTable with distinct set to true keeps one row per columnindex value; for
                // condition indexes 1, 1 and 3 it yields two rows, 1 and 3.
                obj_dt = obj_conditionds.Tables[0].DefaultView.ToTable(true, "columnindex");

                // A rule with no conditions skips evaluation entirely but still writes its end
                // entries.
                if (obj_dt.Rows.Count > 0)
                {
                    returnvalue = invokeconditions(ref obj_conditionds,ref obj_actionds,ref obj_rule,ref obj_dt, ref obj_ruleformatsqlds);
                    if (returnvalue != 0)
                    {
                        return returnvalue;
                    }
                }
                if (obj_dt != null)
                {
                    obj_dt.Dispose();
                }
                obj_dt = null;
                // Each dataset is nulled after disposal, so the finally block only releases what
                // an early return or exception left behind.
                if (obj_conditionds != null)
                {
                    obj_conditionds.Dispose();
                }
                obj_conditionds = null;
                if (obj_ruleformatsqlds != null)
                {
                    obj_ruleformatsqlds.Dispose();
                }
                obj_ruleformatsqlds = null;
                if (obj_actionds != null)
                {
                    obj_actionds.Dispose();
                }
                obj_actionds = null;

                str_logstring = str_logstring + "The Rule " + obj_rule.name + " are ended </RuleName>";
                returnvalue = addlog("The Rule " + obj_rule.name + " are ended");
                if (returnvalue != 0)
                {
                    return returnvalue;
                }

                str_logstring = str_logstring + "The Rule test are ended</Rule>";
                returnvalue = addlog("The Rule test are ended");
                if (returnvalue != 0)
                {
                    return returnvalue;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.resolve.resolverule", "");
                returnvalue = -1;
            }
            finally
            {
                if(obj_conditionds != null)
                {
                    obj_conditionds.Dispose();
                }
                obj_conditionds = null;
                if(obj_ruleformatsqlds!=null)
                {
                    obj_ruleformatsqlds.Dispose();
                }
                obj_ruleformatsqlds = null;
                if (obj_actionds != null)
                {
                    obj_actionds.Dispose();
                }
                obj_actionds = null;
            }
            
            return returnvalue;
        }

        /// <summary>
        /// Expands placeholders in the rule SQL through placeholder.formatsql and then runs the
        /// result. The out DataSet holds the rows that conditions are tested against.
        /// </summary>
        private int getformatsql(string str_rulesql, out DataSet obj_ds)
        {
            obj_ds = null;
            string str_formatsql = "";
            int returnvalue = -1;
            try
            {
                Fendetec.Application.placeholder obj = new Fendetec.Application.placeholder();
                obj.loggedinuser = obj_user;
                obj.db = obj_db;

                returnvalue = obj.formatsql(str_rulesql, out str_formatsql);
                // {W1} is replaced by 1=1, a predicate that is always true, so that spot in the
                // query filters nothing.
                str_formatsql = str_formatsql.Replace("{W1}", "1=1");
                obj.Dispose();

                // The status from formatsql is overwritten here, so only the outcome of running
                // the SQL decides the result.
                returnvalue = obj_db.GetDataSet(str_formatsql, out obj_ds);
                if (returnvalue != 0)
                {
                    return returnvalue;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.resolve.getformatsql", str_formatsql);
                returnvalue = -1;
            }

            return returnvalue;

        }

        /// <summary>
        /// Uses a condition object loaded with the rule id to fetch two tables. The condition rows
        /// are read as a filter text in column 1, grouped by columnindex. The action rows are read
        /// as an action id in column 0, also grouped by columnindex.
        /// </summary>
        private int getconditionds(Fendetec.Application.rule obj_rule, out DataSet obj_condds, out DataSet obj_actiondds)
        {
            obj_condds = null;
            obj_actiondds = null;
            int returnvalue = -1;
            try
            {
                Fendetec.Application.condition obj_condition = new Fendetec.Application.condition();
                obj_condition.db = obj_db;
                obj_condition.loggedinuser = obj_user;
                obj_condition.load(obj_rule.id);
                
                returnvalue = obj_condition.getallconditions(out obj_condds);
                if (returnvalue != 0)
                {
                    return returnvalue;
                }

                returnvalue = obj_condition.getallactions(out obj_actiondds);
                if(returnvalue != 0)
                {
                    return returnvalue;
                }

                obj_condition.Dispose();
                obj_condition = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.resolve.getconditionds", "");
                returnvalue = -1;
            }

            return returnvalue;
        }

        /// <summary>
        /// Handles each distinct column index in turn. It builds that index's filter, applies it to
        /// the rule result rows and logs the filter and the match count. When rows match, it
        /// invokes the actions for that index. The status of the last step is returned; with no
        /// indexes it stays -1, but the caller only calls this when at least one index exists.
        /// </summary>
        private int invokeconditions (ref DataSet obj_condds,ref DataSet obj_actiondds,ref Fendetec.Application.rule obj_rule, ref DataTable obj_dt, ref DataSet obj_ds)
        {
            int returnvalue = -1;

            try
            {
                int intcount = obj_dt.Rows.Count;                

                for (int i = 0; i < intcount; i++)
                {                    
                    int intIndex = Convert.ToInt32(obj_dt.Rows[i][0]);
                    string str_wheresql = "";
                    // getsql always returns 0, so its result is not checked.
                    getsql(ref obj_condds, intIndex, out str_wheresql);

                    str_logstring = str_logstring + "<Conditions>The Condition indexed " + intIndex + " for the rule " + obj_rule.name + " start Checked ";

                    returnvalue = addlog("The Condition indexed " + intIndex + " for the rule " + obj_rule.name + " start Checked ");
                    if (returnvalue != 0)
                    {
                        return returnvalue;
                    }

                    // The joined condition text is used as a DataTable.Select filter expression.
                    // An index whose values are all blank gives an empty filter, which Select
                    // treats as "return every row".
                    DataRow[] datarows = obj_ds.Tables[0].Select(str_wheresql);

                    str_logstring = str_logstring + "<Condition>The Condition indexed " + intIndex + " for the rule " + obj_rule.name + " is " + str_wheresql + "</Condition>";

                    returnvalue = addlog("The Condition indexed " + intIndex + " for the rule " + obj_rule.name + " is " + str_wheresql);
                    if (returnvalue != 0)
                    {
                        return returnvalue;
                    }

                    str_logstring = str_logstring + "<DataRows>The Condition indexed " + intIndex + " for the rule " + obj_rule.name + " end Checked DataRows : " + datarows.Length.ToString() + "</DataRows>";

                    returnvalue = addlog("The Condition indexed " + intIndex + " for the rule " + obj_rule.name + " end Checked DataRows : " + datarows.Length.ToString());
                    if (returnvalue != 0)
                    {
                        return returnvalue;
                    }

                    str_logstring = str_logstring + "</Conditions>";
                    // Actions run only for indexes that matched at least one row; with no match,
                    // the status from the last addlog, normally 0, carries forward.
                    if (datarows.Length != 0)
                    {
                        returnvalue = getinvokeactions(datarows, intIndex, ref obj_actiondds);
                        if (returnvalue != 0)
                        {
                            return returnvalue;
                        }
                    }
                    datarows = null;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.resolve.invokeconditions", "");
                returnvalue = -1;
            }

            return returnvalue;

        }

        /// <summary>
        /// Treats column 0 of each matched row as an object id and column 1 as its object type. For
        /// each row it fetches that object's XML data, logs it, and runs the index's actions on it,
        /// stopping at the first failure.
        /// </summary>
        private int getinvokeactions(DataRow[] datarows,int int_index, ref DataSet obj_actiondds)
        {
            int returnvalue = -1;
            try
            {
                string str_xmldata = "";
                string str_objectid = "";
                string str_objecttype = "";

                for (int j = 0; j < datarows.Length; j++)
                {
                    str_objectid = datarows[j][0].ToString();
                    str_objecttype = datarows[j][1].ToString();

                    returnvalue = getxmldata(str_objectid, str_objecttype, out str_xmldata);
                    if (returnvalue != 0)
                    {
                        return returnvalue;
                    }
                    str_logstring = str_logstring + "<XmlData>Data : Objectid: " + str_objectid + " XmlData: " + str_xmldata;

                    returnvalue = addlog("Data : Objectid: " + str_objectid + " XmlData: " + str_xmldata);
                    if (returnvalue != 0)
                    {
                        return returnvalue;
                    }

                    returnvalue = invokeactions(str_objectid, str_xmldata, str_objecttype, int_index, ref obj_actiondds);
                    if (returnvalue != 0)
                    {
                        return returnvalue;
                    }
                    str_logstring = str_logstring + "</XmlData>";
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.resolve.getinvokeactions", "");
                returnvalue = -1;
            }

            return returnvalue;

        }

        /// <summary>
        /// Gets the XML for one object through objects.getdataxml. There is no local try/catch, so
        /// an exception here surfaces in getinvokeactions' handler.
        /// </summary>
        private int getxmldata(string str_objectid, string str_objecttype, out string str_xmldata)
        {
            str_xmldata = "";
            int returnvalue = -1;
            Fendetec.Global.objects obj_objects = new Fendetec.Global.objects();
            obj_objects.db = obj_db;
            obj_objects.loggedinuser = obj_user;
            returnvalue = obj_objects.getdataxml(str_objectid, str_objecttype, out str_xmldata);
            obj_objects.Dispose();
            return returnvalue;
        }

        /// <summary>
        /// Joins the non-blank condition texts for one column index with " and ". For example, rows
        /// "a = 1", " " and "b &gt; 2" yield "a = 1 and b &gt; 2". The result is always 0.
        /// </summary>
        private int getsql(ref DataSet obj_condds, int int_index, out string str_wheresql )
        {
            str_wheresql = string.Empty;
            // The index is an int, so this filter is always a plain numeric comparison on the
            // columnindex column.
            string str_selectsql = "(columnindex = " + int_index + ")";
            DataRow[] datarows = obj_condds.Tables[0].Select(str_selectsql);
            if (datarows.Length != 0)
            {
                for (int j = 0; j < datarows.Length; j++)
                {
                    string str_conditionvalue = datarows[j][1].ToString();
                    if (str_conditionvalue.Trim() != null && str_conditionvalue.Trim() != "")
                    {
                        if (str_wheresql != "")
                        {
                            str_wheresql = str_wheresql + " and ";
                        }
                        str_wheresql = str_wheresql + str_conditionvalue;
                    }
                }
            }
            datarows = null;
            return 0;
        }

        /// <summary>
        /// Selects the action rows for this column index and resolves each action against one
        /// object's XML. Start and end log entries are written only when at least one action row
        /// exists. The first non-zero status ends the loop.
        /// </summary>
        private int invokeactions(string str_objectid, string str_xmldata,string str_objecttype, int int_index, ref DataSet obj_actiondds)
        {
            string str_selectsql = "(columnindex = " + int_index + ")";
            DataRow[] datarows = obj_actiondds.Tables[0].Select(str_selectsql);
            string str_actionid = string.Empty;            
            int returnvalue = -1;
            try
            {
                if (datarows.Length != 0)
                {
                    str_logstring = str_logstring + "<invokeaction> The invoke action started ";

                    returnvalue = addlog(" The invoke action started");
                    if (returnvalue != 0)
                    {
                        return returnvalue;
                    }
                    for (int j = 0; j < datarows.Length; j++)
                    {
                        str_actionid = datarows[j][0].ToString();
                     
                        returnvalue = resolveaction(str_actionid, str_objectid, str_xmldata,str_objecttype);
                        if (returnvalue != 0)
                        {
                            return returnvalue;
                        }
                    }

                    str_logstring = str_logstring + " The invoke action ended </invokeaction>";
                    returnvalue = addlog(" The invoke action ended");
                    if (returnvalue != 0)
                    {
                        return returnvalue;
                    }
                }
                datarows = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.resolve.invokeactions", "");
                returnvalue = -1;
            }

            return returnvalue;
        }

        /// <summary>
        /// Loads the destination by action id, logs its name, and passes the object XML to
        /// destination.resolve. The name is kept before disposal so the end entry can still use it.
        /// </summary>
        private int resolveaction(string str_actionid,string str_objectid, string str_xmldata, string str_objecttype)
        {
            int returnvalue = -1;            
            Fendetec.Application.destination obj_destination = new Fendetec.Application.destination();
            try
            {                
                obj_destination.db = obj_db;
                obj_destination.loggedinuser = obj_user;
                returnvalue = obj_destination.load(str_actionid);
                if (returnvalue != 0)
                {
                    return returnvalue;
                }

                str_logstring = str_logstring + "<Action>Action : " + obj_destination.name + " started";

                returnvalue = addlog("Action : " + obj_destination.name + " started");
                if (returnvalue != 0)
                {
                    return returnvalue;
                }                

                returnvalue = obj_destination.resolve(str_xmldata);
                if(returnvalue != 0)
                {
                    return returnvalue;
                }

                // The name is read here because the destination is disposed on the next line,
                // before the end entry is written.
                string str_actionname = obj_destination.name;
                obj_destination.Dispose();
                obj_destination = null;

                str_logstring = str_logstring + "Action : " + str_actionname + " ended</Action>";

                returnvalue = addlog("Action : " + str_actionname + " ended");
                if (returnvalue != 0)
                {
                    return returnvalue;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.resolve.resolveaction", "");
                returnvalue = -1;
            }

            return returnvalue;
        }
        #endregion

        #region iDisposable Members

        /// <summary>
        /// Only clears the db and user references; the IsDisposed flag makes repeated calls do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_db = null;
                    obj_user = null;
                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~resolve()
        {
            Dispose(false);
        }
        #endregion

    }
}
