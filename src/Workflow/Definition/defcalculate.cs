/*
 * Walks a stored workflow definition through its database tables and records which activities and
 * groups depend on which. update_definition counts the definition's activities and then starts a
 * recursive walk from activity 1. getnext_activity follows transitions not flagged as loopback,
 * check_group passes over activity groups through their end activity, and the check_ methods step
 * into subflows. Each edge reached is written by adddependson, which inserts a row the first time
 * and raises loop_count on each revisit. The field int_loopback counts walk steps across all
 * recursion; once it passes four times the activity count, the walk stops with -1 and logs the
 * pairs that repeated.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Fendetec.Workflow.Definition
{
    public class defcalculate : IDisposable
    {
        #region "Declaration"

        private Util.karomidb obj_db;
        private Security.user obj_loggedinuser;

        private deffunction obj_function;

        private int int_versionno;
        private int int_calc;
        /// <summary>
        /// Activity count set by update_definition; the step limit in getnext_activity is four
        /// times this value.
        /// </summary>
        private int int_totalactivity;
        /// <summary>
        /// Counts getnext_activity calls on this instance and is never reset, so a second
        /// update_definition on the same object continues from the previous count.
        /// </summary>
        private int int_loopback;

        private bool IsDisposed;
        /// <summary>
        /// True only after initialise_function; Dispose then also disposes the deffunction created
        /// there.
        /// </summary>
        private bool initialisation;
        private string str_definitionid = "";

        #endregion

        #region "Constructor / Destructor"

        public defcalculate()
        {
        }

        #endregion

        #region "Public Property"

        public Util.karomidb db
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

        public Security.user loggedinuser
        {
            get
            {
                return obj_loggedinuser;
            }
            set
            {
                obj_loggedinuser = value;
            }
        }

        public int versionno
        {
            get
            {
                return int_versionno;
            }
            set
            {
                int_versionno = value;
            }
        }

        public deffunction functions
        {
            get
            {
                return obj_function;
            }
            set
            {
                obj_function = value;
            }
        }


        public string definitionid
        {
            get
            {
                return str_definitionid;
            }
            set
            {
                str_definitionid = value;
            }
        }

        public int checkdate
        {
            set
            {
                int_calc = value;
            }
        }

        #endregion

        #region "Functions"

        /// <summary>
        /// Unlike the application classes, this also passes versionno. db, loggedinuser,
        /// definitionid and versionno must all be set before the call.
        /// </summary>
        public void initialise_function()
        {
            obj_function = new deffunction();
            obj_function.db = obj_db;
            obj_function.loggedinuser = obj_loggedinuser;
            obj_function.definitionid = definitionid;
            obj_function.versionno = versionno;

            obj_function.loaddefinition();

            initialisation = true;
        }

        /// <summary>
        /// Doubles single quotes so that a value can sit inside a quoted SQL literal: it's becomes
        /// it''s, and null becomes an empty string.
        /// </summary>
        private static string sqltext(string str_value)
        {
            return str_value == null ? "" : str_value.Replace("'", "''");
        }
        #endregion

        #region "Public Functions"

        /// <summary>
        /// Returns 0 on success, the database code when a query fails, or -1 when the step limit is
        /// hit. The activity count covers every process of the definition, subflows included, so
        /// with 10 activities the walk may take 40 steps before it stops.
        /// </summary>
        public int update_definition()
        {
            string str_processid = "";
            string str_activityid = "";
            string str_sql = "";
            string str_totalactivity = "";

            int int_return = 0;

            try
            {
                // configdb prefixes each table name, and nolock is placed directly between a table
                // name and the next keyword, so it has to carry its own spacing.
                str_sql = "select count(*) from " + obj_db.configdb + "wf_definition_activity" + obj_db.nolock +
                            "where process_id in (select process_id from " + obj_db.configdb + "wf_definition_process" + obj_db.nolock + "where definition_id='" + sqltext(definitionid) + "')";
                int_return = obj_db.GetSingleValue(str_sql, 0, out str_totalactivity);
                if (int_return != 0)
                    return int_return;

                int.TryParse(str_totalactivity, out int_totalactivity);

                // The walk starts in the process whose id equals the definition id, at activity 1.
                // Activity 1 itself is the first dependson parent, with parent type 1.
                str_processid = definitionid;
                str_activityid = "1";
                if (str_processid != "" && str_activityid != "")
                {
                    int_return = getnext_activity(str_processid, str_activityid, str_activityid, 1);
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defcalculate.update_definition", str_sql);
            }

            return int_return;
        }

        /// <summary>
        /// Lists activity-to-activity dependson pairs (parent and child type 1) in the process
        /// whose loop_count exceeds int_looptimes, one line each as parent -- child -- Loop count
        /// n. With int_looptimes 1, a pair reached three times is listed, since it was inserted at
        /// 0 and raised to 2. An empty result leaves str_loopactivity empty.
        /// </summary>
        private int getloopingactivity(string str_processid, int int_looptimes, out string str_loopactivity)
        {
            str_loopactivity = "";
            System.Data.DataSet obj_ds = null;
            System.Text.StringBuilder obj_sb = null;
            string str_sql = "";
            int int_return = 0;
            int int_cntr = 0;

            try
            {
                str_sql = "select a.activity_name,b.activity_name,c.loop_count from " + obj_db.configdb + "wf_definition_dependson c" + obj_db.nolock +
                        "inner join " + obj_db.configdb + "wf_definition_activity a" + obj_db.nolock + "on c.process_id='" + sqltext(str_processid) + "' and " +
                        " c.process_id=a.process_id and c.parent_id=a.activity_id and c.parent_type=1 " +
                        "inner join " + obj_db.configdb + "wf_definition_activity b " +
                        "on c.process_id = b.process_id And c.child_id = b.activity_id And c.child_type = 1 and c.loop_count>" + int_looptimes + " ";

                int_return = obj_db.GetDataSet(str_sql, out obj_ds);
                if (int_return != 0)
                    return int_return;

                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        obj_sb = new System.Text.StringBuilder();
                        for (int_cntr = 0; int_cntr < obj_ds.Tables[0].Rows.Count; int_cntr++)
                        {
                            obj_sb.AppendLine(" " +
                               obj_ds.Tables[0].Rows[int_cntr][0].ToString() + " -- " + obj_ds.Tables[0].Rows[int_cntr][1].ToString()+ " -- Loop count " + obj_ds.Tables[0].Rows[int_cntr][2].ToString());
                        }
                        str_loopactivity = obj_sb.ToString();
                    }
                    obj_ds.Clear();
                    obj_ds.Dispose();
                }
                obj_ds = null;

                if (obj_sb != null)
                    obj_sb.Remove(0, obj_sb.Length);
                obj_sb = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defcalculate.getloopingactivity", str_sql);
            }
            return int_return;
        }

        /// <summary>
        /// One step of the depth-first walk. It fetches every activity reached from
        /// str_fromactivityid; each target is either recorded and followed, or handed to
        /// check_group when it belongs to a group. str_dependson and int_actgrouptype name the
        /// parent that new dependson rows hang from: an activity with type 1, or a group with type
        /// 2 when called from check_group. The first nonzero result stops the whole walk and skips
        /// the remaining rows; the finally block still disposes the dataset.
        /// </summary>
        private int getnext_activity(string str_processid, string str_fromactivityid, string str_dependson, int int_actgrouptype)
        {
            System.Data.DataSet obj_ds = null;
            string str_toactivityid = "";
            string str_toactivityname = "";
            string str_loopactivity = "";
            int int_type = 0;
            int int_implementation = 0;
            int int_limit = 0;
            int int_limittype = 0;
            int int_join = 0;
            int int_ingroup = 0;
            int int_return = 0;

            try
            {
                int_loopback++;
                // Each call counts as one step, including the calls made for groups and subflows.
                // With 10 activities, the 41st call logs the repeating pairs and returns -1. That
                // value unwinds every level, because each caller returns any nonzero code.
                if (int_loopback > int_totalactivity * 4)
                {
                    int_return = getloopingactivity(str_processid, 1, out str_loopactivity);
                    obj_db.logerror("-1", "getnext_activity", "The flow is looping back multiple times :" + str_loopactivity, "");
                    return -1;
                }

                int_return = date_get_toactivity(str_processid, str_fromactivityid, out obj_ds);
                if (int_return != 0)
                    return int_return;

                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        for (int int_cntr = 0; int_cntr < obj_ds.Tables[0].Rows.Count; int_cntr++)
                        {
                            // Columns follow the select order of date_get_toactivity. Index 7
                            // repeats activity_name and is not read; index 8 is the ingroup flag.
                            str_toactivityid = obj_ds.Tables[0].Rows[int_cntr][0].ToString();
                            str_toactivityname = obj_ds.Tables[0].Rows[int_cntr][1].ToString();
                            int.TryParse(obj_ds.Tables[0].Rows[int_cntr][2].ToString(), out int_type);
                            int.TryParse(obj_ds.Tables[0].Rows[int_cntr][3].ToString(), out int_implementation);
                            int.TryParse(obj_ds.Tables[0].Rows[int_cntr][4].ToString(), out int_limit);
                            int.TryParse(obj_ds.Tables[0].Rows[int_cntr][5].ToString(), out int_limittype);
                            int.TryParse(obj_ds.Tables[0].Rows[int_cntr][6].ToString(), out int_join);
                            int.TryParse(obj_ds.Tables[0].Rows[int_cntr][8].ToString(), out int_ingroup);

                            if (int_ingroup == 0)
                            {
                                //*****************
                                //Add depson flag
                                //******************
                                if (int_actgrouptype != 0)
                                {
                                    int_return = adddependson(str_processid, str_dependson, int_actgrouptype, str_toactivityid, 1, str_toactivityname);
                                    if (int_return != 0)
                                        return int_return;
                                }
                                //****************************
                                //Add dependson flag completed
                                //****************************

                                if (str_toactivityid != "2")
                                {
                                    // Activity id 2 gets its dependson row above but is neither
                                    // checked nor followed, so the walk ends there. Any other
                                    // target is checked for subflows and then becomes the next
                                    // parent, with type 1.
                                    int_return = check_activity(str_processid, str_toactivityid, int_type, int_implementation, int_limit, int_limittype, int_join, str_dependson, int_actgrouptype);
                                    if (int_return != 0)
                                        return int_return;

                                    int_return = getnext_activity(str_processid, str_toactivityid, str_toactivityid, 1);
                                    if (int_return != 0)
                                        return int_return;
                                }
                            }
                            else
                            {
                                // A grouped target is not recorded as an activity. check_group
                                // records the group instead and continues from the group's end
                                // activity.
                                int_return = check_group(str_processid, str_toactivityid, str_dependson, int_actgrouptype, str_toactivityname);
                                if (int_return != 0)
                                    return int_return;
                            }
                        }
                    }
                    obj_ds.Clear();
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defcalculate.getnext_activity", "");
            }
            finally
            {
                if (obj_ds != null)
                {
                    obj_ds.Clear();
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }

            return int_return;
        }

        /// <summary>
        /// Treats a group as a single node. It records a dependson row from the current parent to
        /// the group (child type 2), then resumes the walk from the group's activity flagged
        /// isend=1, with the group itself as parent type 2. If the activity is in no group, or the
        /// group has no end activity, this branch of the walk ends here.
        /// </summary>
        private int check_group(string str_processid, string str_activityid, string str_dependson, int int_actgrouptype, string str_activityname)
        {
            string str_groupid = "";
            string str_nextactivityid = "";
            string str_sql = "";
            int int_return = 0;

            try
            {
                str_sql = "select group_id from " + obj_db.configdb + "wf_def_group_activities" + obj_db.nolock + "where process_id='" + sqltext(str_processid) + "' and activity_id='" + sqltext(str_activityid) + "'";
                int_return = obj_db.GetSingleValue(str_sql, 0, out str_groupid);
                if (int_return != 0)
                    return int_return;

                if (str_groupid != "" && str_groupid != null)
                {
                    if (int_actgrouptype != 0)
                    {
                        int_return = adddependson(str_processid, str_dependson, int_actgrouptype, str_groupid, 2, str_activityname);
                        if (int_return != 0)
                            return int_return;
                    }

                    // The walk leaves a group only through its end activity, so transitions out of
                    // the group's other members are not followed from here.
                    str_sql = "select activity_id from " + obj_db.configdb + "wf_def_group_activities" + obj_db.nolock + "where group_id='" + sqltext(str_groupid) + "' and isend=1";
                    int_return = obj_db.GetSingleValue(str_sql, 0, out str_nextactivityid);
                    if (int_return != 0)
                        return int_return;

                    if (str_nextactivityid != "" && str_nextactivityid != null)
                    {
                        int_return = getnext_activity(str_processid, str_nextactivityid, str_groupid, 2);
                        if (int_return != 0)
                            return int_return;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defcalculate.check_group", str_sql);
            }

            return int_return;
        }

        /// <summary>
        /// Only activities of type 3 go on to the implementation check; other types pass with 0. A
        /// failure code from below is returned; otherwise the result is reset to 0.
        /// </summary>
        private int check_activity(string str_processid, string str_activityid, int int_activitytype, int int_activityimplementation, int int_activitylimit, int int_activitylimittype, int int_activityjointype, string str_dependson, int int_actgrouptype)
        {
            int int_return = 0;
            try
            {
                if (str_activityid != "2")
                {
                    if (int_activitytype == 3)
                    {
                        int_return = check_implementation(str_processid, str_activityid, int_activityimplementation, int_activitylimit, int_activitylimittype, str_dependson);
                        if (int_return != 0)
                            return int_return;
                    }
                }

                int_return = 0;

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defcalculate.check_activity", "");
            }

            return int_return;
        }

        /// <summary>
        /// Of the implementation kinds listed below, only 3 leads anywhere. Other values return 0
        /// without running any further query.
        /// </summary>
        private int check_implementation(string str_processid, string str_activityid, int int_activityimplementation, int int_activitylimit, int int_activitylimittype, string str_dependson)
        {
            int int_return = 0;
            try
            {
                //*****************
                //Implementation
                //1 - No Implementation
                //2 - Tool
                //3 - Subflow
                //4 - Reference
                //******************
                if (int_activityimplementation == 3)
                {
                    int_return = check_implementation_subflow(int_activitylimit, int_activitylimittype, str_processid, str_activityid);
                    if (int_return != 0)
                        return int_return;
                }

                int_return = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defcalculate.check_implementation", "");
            }

            return int_return;
        }

        /// <summary>
        /// Looks up the subflow process attached to the activity, together with that process's
        /// activity 1 and its process_type, and uses only the first row. The walk enters the
        /// subflow only when process_type is 1. It starts from the subflow's activity 1, which is
        /// also its own first parent, and the dependson rows written there carry the subflow's
        /// process id. A failure inside returns its code; otherwise the result is 0.
        /// </summary>
        private int check_implementation_subflow(int int_activitylimit, int int_activitylimittype, string str_processid, string str_activityid)
        {
            System.Data.DataSet obj_ds = null;
            string str_nextprocessid = "";
            string str_nextactivityid = "";
            int int_loadmode = 0;
            int int_return = 0;

            try
            {
                int_return = date_get_subflows(str_activityid, out obj_ds);
                if (int_return != 0)
                    return int_return;

                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        str_nextprocessid = obj_ds.Tables[0].Rows[0][0].ToString();
                        str_nextactivityid = obj_ds.Tables[0].Rows[0][1].ToString();
                        int.TryParse(obj_ds.Tables[0].Rows[0][2].ToString(), out int_loadmode);

                        if (int_loadmode == 1)
                        {
                            int_return = getnext_activity(str_nextprocessid, str_nextactivityid, str_nextactivityid, 1);
                            if (int_return != 0)
                                return int_return;
                        }
                    }
                    obj_ds.Clear();
                    obj_ds.Dispose();
                }
                obj_ds = null;

                int_return = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defcalculate.check_implementation_subflow", "");
            }
            finally
            {
                if (obj_ds != null)
                {
                    obj_ds.Clear();
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            return int_return;
        }

        private int date_getstart(string str_definitionid, out string str_processid, out string str_startactivityid)
        {
            str_processid = "";
            str_startactivityid = "";
            System.Data.DataSet obj_ds = null;
            string str_sql = "";
            int int_return = 0;

            try
            {
                str_sql = "select wf_definition_process.process_id, wf_definition_activity.activity_id" +
                        " from " + obj_db.configdb + "wf_definition_process  wf_definition_process" + obj_db.nolock +
                        "inner join " + obj_db.configdb + "wf_definition_activity wf_definition_activity" + obj_db.nolock +
                        "on wf_definition_process.definition_id='" + sqltext(str_definitionid) + "' and wf_definition_process.process_type='1' and wf_definition_process.process_id=wf_definition_activity.process_id and wf_definition_activity.activity_id='1'";
                int_return = obj_db.GetDataSet(str_sql, out obj_ds);
                if (int_return != 0)
                    return int_return;

                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        str_processid = obj_ds.Tables[0].Rows[0][0].ToString();
                        str_startactivityid = obj_ds.Tables[0].Rows[0][1].ToString();
                    }
                    obj_ds.Clear();
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defcalculate.date_getstart", "");
            }

            return int_return;
        }

        /// <summary>
        /// Joins the activity's subflow link to the subflow process's activity 1 and to that
        /// process's row. The columns are subflow process id, activity id and process_type. The
        /// caller disposes the dataset.
        /// </summary>
        private int date_get_subflows(string str_activityid, out System.Data.DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = "";
            int int_return = 0;

            try
            {
                str_sql = "select wf_definition_activity.process_id,wf_definition_activity.activity_id,wf_definition_process.process_type" +
                        " from " + obj_db.configdb + "wf_definition_subflows  wf_definition_subflows" + obj_db.nolock +
                        "inner join " + obj_db.configdb + "wf_definition_activity wf_definition_activity" + obj_db.nolock +
                        "on wf_definition_subflows.activity_id='" + sqltext(str_activityid) + "' and" +
                        " wf_definition_subflows.subflow_process_id=wf_definition_activity.process_id and wf_definition_activity.activity_id='1' " +
                        "inner join " + obj_db.configdb + "wf_definition_process wf_definition_process" + obj_db.nolock +
                        "on wf_definition_subflows.subflow_process_id=wf_definition_process.process_id";

                int_return = obj_db.GetDataSet(str_sql, out obj_ds);

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defcalculate.date_get_subflows", "");
            }


            return int_return;
        }


        /// <summary>
        /// Selects the target activities of transitions leaving str_fromactivityid within one
        /// process, leaving out transitions flagged as loopback. Marked loops are therefore never
        /// followed, and only unmarked cycles can trigger the step limit. Returns the database
        /// code; the dataset stays null if building or running the query throws.
        /// </summary>
        private int date_get_toactivity(string str_processid, string str_fromactivityid, out System.Data.DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = "";
            int int_return = 0;

            try
            {
                str_sql = "select wf_definition_activity.activity_id," +
                            "wf_definition_activity.activity_name," +
                            "wf_definition_activity.activity_type," +
                            "wf_definition_activity.activity_implementation," +
                            "wf_definition_activity.activity_limit," +
                            "wf_definition_activity.activity_duration_unit," +
                            "wf_definition_activity.activity_join_transition," +
                            "wf_definition_activity.activity_name," +
                            "wf_definition_activity.ingroup" +
                            " from " + obj_db.configdb + "wf_definition_activity wf_definition_activity" + obj_db.nolock +
                            "inner join " + obj_db.configdb + "wf_definition_transition wf_definition_transition " + obj_db.nolock +
                            "on wf_definition_activity.process_id='" + sqltext(str_processid) + "' and wf_definition_transition.process_id='" + sqltext(str_processid) + "' and " +
                            "wf_definition_transition.from_activity_id='" + sqltext(str_fromactivityid) + "' and wf_definition_transition.loopback=0 and wf_definition_transition.to_activity_id=wf_definition_activity.activity_id";
                int_return = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defcalculate.date_get_toactivity", str_sql);
            }

            return int_return;
        }

        /// <summary>
        /// Counts existing rows for the exact parent, parent type, child and child type. It then
        /// inserts a row with loop_count 0 when there are none, or adds 1 otherwise. A pair visited
        /// three times ends with loop_count 2, which getloopingactivity with threshold 1 then
        /// reports. The count and the write run as separate statements.
        /// </summary>
        private int adddependson(string str_processid, string str_parentid, int int_parenttype, string str_childid, int int_childtype, string str_activityname)
        {
            string str_sql = "";
            string str_loopcnt = "";
            int int_return = 0;
            int int_cnt = 0;

            try
            {
                str_sql = "select count(*) from " + obj_db.configdb + "wf_definition_dependson" + obj_db.nolock +
                        "where process_id='" + sqltext(str_processid) + "' and parent_id='" + sqltext(str_parentid) + "' and parent_type=" + int_parenttype + " and" +
                        " child_id='" + sqltext(str_childid) + "' and child_type=" + int_childtype;

                str_sql = str_sql ?? "";
                int_return = obj_db.GetSingleValue(str_sql, 0, out str_loopcnt);

                if (int_return != 0)
                    return int_return;

                int.TryParse(str_loopcnt, out int_cnt);

                if (int_cnt == 0)
                {
                    // The parent and child types are numbers, so they are concatenated unquoted,
                    // while the ids go through sqltext.
                    str_sql = "insert into " + obj_db.configdb + "wf_definition_dependson" + obj_db.rowlock + "" +
                                "(process_id,parent_id,parent_type,child_id,child_type,loop_count) values " +
                                "('" + sqltext(str_processid) + "','" + sqltext(str_parentid) + "'," + int_parenttype + ",'" + sqltext(str_childid) + "'," + int_childtype + ",0)";
                }
                else
                {
                    str_sql = "update " + obj_db.configdb + "wf_definition_dependson " +
                                obj_db.rowlock + "set loop_count=loop_count+1 " +
                                " where process_id='" + sqltext(str_processid) + "' and parent_id='" + sqltext(str_parentid) + "' and parent_type=" + int_parenttype +
                                " and  child_id='" + sqltext(str_childid) + "' and child_type=" + int_childtype;
                }

                int_return = obj_db.Execute(str_sql);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defcalculate.adddependson", str_sql);
            }

            return int_return;
        }
        #endregion

        #region "IDisposable Support"

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed path does any work. The deffunction is disposed only when
        /// initialise_function created it; a deffunction assigned through functions is just
        /// released.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (this.IsDisposed == false)
            {
                if (disposedStatus == true)
                {
                    if (initialisation == true)
                    {
                        if (obj_function != null)
                            obj_function.Dispose();
                    }
                    obj_function = null;
                    obj_loggedinuser = null;
                    obj_db = null;

                    IsDisposed = true;
                }
            }
        }
        ~defcalculate()
        {
            Dispose(false);
        }

        #endregion
    }
}
