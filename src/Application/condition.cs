/*
 * Stands for one event's rule conditions and actions and runs SQL against the rule parameter and
 * rule action tables for it. Its state is a DataSet whose first table's first row supplies eventid
 * from column 0. load fills that dataset by querying distinct event ids from the parameter table,
 * and datarow fills it when a conditionlist builds the condition from a row. The getters and
 * truncate methods filter on that eventid, so they need one of those calls first. addparameter and
 * addactions take the event id as an argument and work without it. Each int method starts its code
 * at -1, and that value is returned when an exception is caught and logged before the database
 * call sets a code.
 */
using System;
using System.Data;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Application
{
    public class condition
    {
        private karomidb obj_db;
        private user obj_user;
        /// <summary>
        /// Replaced as a whole by load or datarow; eventid, ifexists and every event-filtered query
        /// read it.
        /// </summary>
        private DataSet obj_dataset;
        public condition()
        {
        }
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
        /// Clone copies only the parent's tables and columns, then ImportRow copies this one row
        /// into the first table. The condition therefore no longer depends on the parent dataset,
        /// which may be disposed afterward. The parent must have at least one table.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        /// <summary>
        /// True only when a dataset is held and its first table has a row; a load that matched
        /// nothing leaves it false.
        /// </summary>
        public Boolean ifexists
        {
            get
            {
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                else
                    return false;
            }
        }
        /// <summary>
        /// Column 0 is event_id in every dataset this class receives: load selects only event_id,
        /// and both conditionlist queries list event_id first.
        /// </summary>
        public string eventid
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                else
                    return null;
            }
        }

        private static string sqlescape(string str_value)
        {
            return str_value == null ? null : str_value.Replace("'", "''");
        }

        /// <summary>
        /// Replaces the held dataset with the distinct event ids found in the parameter table. An
        /// event that has action rows but no parameter rows therefore loads with ifexists false.
        /// Example: an event with four parameter rows yields one row, because distinct collapses
        /// them.
        /// </summary>
        public int load(string str_eventid)
        {
            int int_errnum = -1;
            string str_sqlstmt = string.Empty;
            try
            {
                str_sqlstmt = "Select distinct(event_id) from " + obj_db.configdb + "portal_msg_rule_parameters " + obj_db.nolock; 
                str_sqlstmt = str_sqlstmt + " Where event_id = '" + sqlescape(str_eventid) + "'";
                int_errnum = obj_db.GetDataSet(str_sqlstmt, out obj_dataset);
                if (int_errnum != 0)
                {
                    return int_errnum;
                }

               
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.condition.load", str_sqlstmt);
            }

            return int_errnum;
        }

        /// <summary>
        /// Inserts one parameter row for the event id passed in, not the loaded one, so it also
        /// works on an unloaded condition. Example: p1, x&gt;1, 2 and E1 give
        /// values('E1','p1','x&gt;1',2). Returns 851 before any SQL when ValidateParameter rejects
        /// the name. A null condition text throws at Replace, and the catch then returns -1.
        /// </summary>
        public int addparameter(string str_paramname, string str_condition,int int_index,string  str_ruleid)
        {
            int int_errnum = -1;

            string str_sqlstmt = "";

            try
            {
                if (!glbfunctions.ValidateParameter(str_paramname, true, true, true, 50))
                {
                    return 851;
                }

                str_sqlstmt = "insert into " + obj_db.configdb + "portal_msg_rule_parameters " + obj_db.rowlock + " (event_id,parameter_id,condition,columnindex) values(";
                str_sqlstmt = str_sqlstmt + "'" + sqlescape(str_ruleid) + "','" + str_paramname.Replace("'", "''") + "','" + str_condition.Replace("'", "''") + "'," + int_index + ")";
                int_errnum = obj_db.Execute(str_sqlstmt);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.condition.addparameter", str_sqlstmt);
            }

            return int_errnum;
        }

       

        /// <summary>
        /// Deletes every parameter row of the loaded event, not just one, and returns 808 before
        /// any SQL when nothing is loaded. The held dataset is not refreshed, so eventid and
        /// ifexists still reflect the state before the delete.
        /// </summary>
        public int truncate_param()
        {
            int int_errnum = -1;

            string str_sqlstmt = "";

            try
            {
                if (ifexists == false)
                {
                    return 808;
                }

                str_sqlstmt = "delete from " + obj_db.configdb + "portal_msg_rule_parameters " + obj_db.rowlock + " where event_id = '" + sqlescape(eventid) + "'";

                int_errnum = obj_db.Execute(str_sqlstmt);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.condition.truncate_param", str_sqlstmt);
            }

            return int_errnum;

        }

        /// <summary>
        /// Inserts one action row for the given event and returns 852 when ValidateParameter
        /// rejects the action id. str_ischecked is stored as text, and getallactions later keeps
        /// only rows whose value equals 'true'.
        /// </summary>
        public int addactions(string str_actionid, int int_index, string str_ruleid,string str_ischecked)
        {
            int int_errnum = -1;

            string str_sqlstmt = "";

            try
            {
                if (!glbfunctions.ValidateParameter(str_actionid, true, true, true, 30))
                {
                    return 852;
                }

                str_sqlstmt = "insert into " + obj_db.configdb + "portal_msg_rule_actions " + obj_db.rowlock + " (event_id,ischecked,action_id,columnindex) values(";
                str_sqlstmt = str_sqlstmt + "'" + sqlescape(str_ruleid) + "','" + str_ischecked.Replace("'", "''") + "','" + sqlescape(str_actionid) + "'," + int_index + ")";
                int_errnum = obj_db.Execute(str_sqlstmt);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.condition.addactions", str_sqlstmt);
            }

            return int_errnum;
        }
        /// <summary>
        /// Same as truncate_param, but for the action table: returns 808 when nothing is loaded.
        /// </summary>
        public int truncate_action()
        {
            int int_errnum = -1;

            string str_sqlstmt = "";

            try
            {
                if (ifexists == false)
                {
                    return 808;
                }

                str_sqlstmt = "delete from " + obj_db.configdb + "portal_msg_rule_actions " + obj_db.rowlock + " where event_id = '" + sqlescape(eventid) + "'";

                int_errnum = obj_db.Execute(str_sqlstmt);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.condition.truncate_action", str_sqlstmt);
            }

            return int_errnum;

        }




        /// <summary>
        /// Each parameter id of the loaded event, once.
        /// </summary>
        public int getdistinctparameters(out DataSet obj_ds)
        {
            obj_ds = null;

            string str_sqlstmt = string.Empty;

            int int_errnum = -1;

            try
            {
                str_sqlstmt = "Select distinct(parameter_id) from " + obj_db.configdb + "portal_msg_rule_parameters "; 
                str_sqlstmt = str_sqlstmt + obj_db.nolock + " Where event_id = '" + sqlescape(eventid) + "'";
                int_errnum = obj_db.GetDataSet(str_sqlstmt, out obj_ds);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.condition.getdistinctparameters", str_sqlstmt);
            }

            return int_errnum;

        }

        /// <summary>
        /// Each columnindex value used by the loaded event's parameter rows, once.
        /// </summary>
        public int getdistinctcolumns(out DataSet obj_ds)
        {
            obj_ds = null;

            string str_sqlstmt = string.Empty;

            int int_errnum = -1;

            try
            {
                str_sqlstmt = "Select distinct(columnindex) from " + obj_db.configdb + "portal_msg_rule_parameters ";
                str_sqlstmt = str_sqlstmt + obj_db.nolock + " Where event_id = '" + sqlescape(eventid) + "'";
                int_errnum = obj_db.GetDataSet(str_sqlstmt, out obj_ds);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.condition.getdistinctcolumns", str_sqlstmt);
            }

            return int_errnum;
        }
        /// <summary>
        /// Parameter rows of the loaded event limited to one parameter id, with the same four
        /// columns as conditionlist.getparameters.
        /// </summary>
        public int getparametersbyparameterid(string str_parameterid, out DataSet obj_dsparams)
        {
            obj_dsparams = null;

            string str_sqlstmt = string.Empty;

            int int_errnum = -1;

            try
            {
                str_sqlstmt = "Select event_id,parameter_id,condition,columnindex from " + obj_db.configdb + "portal_msg_rule_parameters "; 
                str_sqlstmt = str_sqlstmt + obj_db.nolock + " Where event_id = '" + sqlescape(eventid) + "' and parameter_id = '" + sqlescape(str_parameterid) + "'";
                int_errnum = obj_db.GetDataSet(str_sqlstmt, out obj_dsparams);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.condition.getparametersbyparameterid", str_sqlstmt);
            }

            return int_errnum;
        }

        /// <summary>
        /// Each action id of the loaded event, once.
        /// </summary>
        public int getdistinctactions(out DataSet obj_ds)
        {
            obj_ds = null;

            string str_sqlstmt = string.Empty;

            int int_errnum = -1;

            try
            {
                str_sqlstmt = "Select distinct(action_id) from " + obj_db.configdb + "portal_msg_rule_actions "; 
                str_sqlstmt = str_sqlstmt + obj_db.nolock + " Where event_id = '" + sqlescape(eventid) + "'";
                int_errnum = obj_db.GetDataSet(str_sqlstmt, out obj_ds);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.condition.getdistinctactions", str_sqlstmt);
            }

            return int_errnum;

        }
        /// <summary>
        /// Action rows of the loaded event for one action id, including ischecked.
        /// </summary>
        public int getactionsbyactionid(string str_actionid, out DataSet obj_dsactions)
        {
            obj_dsactions = null;

            string str_sqlstmt = string.Empty;

            int int_errnum = -1;

            try
            {
                str_sqlstmt = "Select event_id,ischecked,action_id,columnindex from " + obj_db.configdb + "portal_msg_rule_actions "; 
                str_sqlstmt = str_sqlstmt + obj_db.nolock + " Where event_id = '" + sqlescape(eventid) + "' and action_id = '" + sqlescape(str_actionid) + "'";
                int_errnum = obj_db.GetDataSet(str_sqlstmt, out obj_dsactions);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.condition.getactionsbyactionid", str_sqlstmt);
            }

            return int_errnum;
        }


        /// <summary>
        /// Filters by parameter id only, so condition texts from every event that uses that
        /// parameter id come back together.
        /// </summary>
        public int getconditions(string str_parameterid, out DataSet obj_ds)
        {
            obj_ds = null;

            string str_sqlstmt = string.Empty;

            int int_errnum = -1;

            try
            {
                str_sqlstmt = "Select condition from " + obj_db.configdb + "portal_msg_rule_parameters "; 
                str_sqlstmt = str_sqlstmt + obj_db.nolock + " Where parameter_id = '" + sqlescape(str_parameterid) + "'";
                int_errnum = obj_db.GetDataSet(str_sqlstmt, out obj_ds);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.condition.getconditions", str_sqlstmt);
            }

            return int_errnum;

        }
        /// <summary>
        /// Parameter rows of the loaded event, without the event_id column.
        /// </summary>
        public int getallconditions(out DataSet obj_condds)
        {
            obj_condds = null;
            string str_sqlstmt = "";
            int int_errnum = -1;
            try
            {
                str_sqlstmt = "select parameter_id,condition,columnindex from " + obj_db.configdb + "portal_msg_rule_parameters "; 
                str_sqlstmt = str_sqlstmt + obj_db.nolock + " Where event_id = '" + sqlescape(eventid) + "'"; 
                int_errnum = obj_db.GetDataSet(str_sqlstmt, out obj_condds);

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.condition.getallconditions", str_sqlstmt);
            }

            return int_errnum;
        }

        /// <summary>
        /// Returns only action rows stored by addactions with ischecked equal to 'true'; rows
        /// holding any other text, such as 'false', are left out.
        /// </summary>
        public int getallactions(out DataSet obj_actiondds)
        {
            obj_actiondds = null;
            string str_sqlstmt = "";
            int int_errnum = -1;
            try
            {
                str_sqlstmt = "select action_id,columnindex from " + obj_db.configdb + "portal_msg_rule_actions "; 
                str_sqlstmt = str_sqlstmt + obj_db.nolock + " Where event_id = '" + sqlescape(eventid) + "' and ischecked='true' "; 
                int_errnum = obj_db.GetDataSet(str_sqlstmt, out obj_actiondds);

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.condition.getallactions", str_sqlstmt);
            }

            return int_errnum;
        }

        /// <summary>
        /// Every action row of the loaded event, checked or not.
        /// </summary>
        public int getactionsbyeventid(out DataSet obj_dsactions)
        {
            obj_dsactions = null;

            string str_sqlstmt = string.Empty;

            int int_errnum = -1;

            try
            {
                str_sqlstmt = "Select event_id,ischecked,action_id,columnindex from " + obj_db.configdb + "portal_msg_rule_actions "; 
                str_sqlstmt = str_sqlstmt + obj_db.nolock + " Where event_id = '" + sqlescape(eventid) + "'";
                int_errnum = obj_db.GetDataSet(str_sqlstmt, out obj_dsactions);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.condition.getactionsbyeventid", str_sqlstmt);
            }

            return int_errnum;
        }

        bool IsDisposed = false;
        /// <summary>
        /// Only the call with true does work. It disposes the held dataset, after which ifexists is
        /// false and eventid is null, and IsDisposed turns later calls into no-ops.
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
        public void Dispose()
        {
            // Call Dispose(bool disposing) 
            Dispose(true);
            //To prevent GC from calling Destructor when it Collect Object     
            GC.SuppressFinalize(this);
        }
        ~condition()
        {
            //Call Dispose(bool disposing) 
            Dispose(false);
        }
    }
}
