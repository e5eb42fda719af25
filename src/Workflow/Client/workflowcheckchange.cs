/*
 * Turns flagged parts of a workflow model XML into SQL and runs them as one batch. check asks the
 * scripts object for /model/instance nodes of nine known ids that carry Update='1' or Add='1'. A
 * node with Add='1' goes through insert_instance and any other node through update_instance; both
 * map child elements to columns and SQL literals via getcolumnname and build one INSERT or UPDATE
 * per node. Each statement is appended to str_combquery through createcombined, and only at the
 * end of check is that text passed to obj_db.Execute, so db, scripts and functions must be set
 * first.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Data.SqlClient;
using System.Globalization;

namespace Fendetec.Workflow.Client
{
    /// <summary>
    /// An instance is configured through its properties and used by calling check. It keeps the SQL
    /// it builds in str_combquery for its whole lifetime, and nothing in the class clears that text
    /// once it is set. Statements appended by upd_instanceform or by an earlier check therefore
    /// stay in the batch that the next check executes.
    /// </summary>
    public class workflowcheckchange : IDisposable
    {
        

        #region variable declaration
        /// <summary>
        /// Set only by Dispose(true), so the references are cleared once. A finalizer run leaves it
        /// false.
        /// </summary>
        private bool IsDisposed = false;
        /// <summary>
        /// Database helper used for the table name prefix (datadb), the lock hint (rowlock), the
        /// date format and locale, the server setting read for formxml, and Execute for the final
        /// batch. It must be set before check builds or runs any statement.
        /// </summary>
        private Fendetec.Util.karomidb obj_db;
        private Fendetec.Security.user obj_loggedinuser;
        /// <summary>
        /// Used only to log caught exceptions. If it is null when an exception is caught, the
        /// logging call itself throws out of the catch block.
        /// </summary>
        private Fendetec.Workflow.Client.workfunction obj_workfunction;
        /// <summary>
        /// Source of the model: check queries it for the flagged instance nodes, and modelxml reads
        /// its model_xml.
        /// </summary>
        private Fendetec.Workflow.Client.workflowscripts obj_scripts;
        /// <summary>
        /// Set true by the builders when at least one element mapped to a column.
        /// create_updatequery only ever sets it, so update_instance clears it before each node,
        /// while create_insertquery clears it itself.
        /// </summary>
        private bool bool_changed = false;
        private string str_databasetype = "";
        /// <summary>
        /// Accumulated SQL batch. Each statement is followed by a newline, and statements after the
        /// first are also preceded by a space; the whole text is executed in one call at the end of
        /// check.
        /// </summary>
        private string str_combquery = "";
        #endregion

        #region class functions
        /// <summary>
        /// No field is set here, so db, scripts and functions have to be assigned through the
        /// properties before check is called.
        /// </summary>
        public workflowcheckchange()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Plain accessor for obj_db with no validation. A null value is accepted here and only
        /// fails once a query is built or executed.
        /// </summary>
        public Fendetec.Util.karomidb db
        {
            get
            {
                return this.obj_db;
            }
            set
            {
                this.obj_db = value;
            }

        }

        /// <summary>
        /// Stored, exposed and cleared in Dispose; no other member of this class reads it.
        /// </summary>
        public Fendetec.Security.user loggedinuser
        {
            get
            {
                return this.obj_loggedinuser;
            }
            set
            {
                this.obj_loggedinuser = value;
            }

        }

        /// <summary>
        /// Must be set before check, which calls formsbyname_xsl on it without a null test.
        /// </summary>
        public Fendetec.Workflow.Client.workflowscripts scripts
        {
            get
            {
                return this.obj_scripts;
            }
            set
            {
                this.obj_scripts = value;
            }
        }

        /// <summary>
        /// Supplies logerror for every catch block in the class.
        /// </summary>
        public Fendetec.Workflow.Client.workfunction functions
        {
            get
            {
                return this.obj_workfunction;
            }
            set
            {
                this.obj_workfunction = value;
            }
        }

        /// <summary>
        /// Read-only pass-through of the scripts object's model_xml.
        /// </summary>
        public string modelxml
        {
            get
            {
                string str_model = "";
                // With no scripts object the result is an empty string rather than null.
                if (this.obj_scripts != null)
                {
                    str_model = this.obj_scripts.model_xml;
                }

                return str_model;
            }
        }
        #endregion

        #region private functions

        /// <summary>
        /// Appends one statement to the batch in str_combquery. Example: after adding A the text is
        /// A plus a newline; adding B then gives A, newline, a space, B, newline. It always returns
        /// 0, also after a logged exception.
        /// </summary>
        private int createcombined(string str_query)
        {
            int i_return = 0;

            try
            {
                // The empty-string test is what tells the first statement, which gets no leading
                // space, from later ones.
                if (this.str_combquery == "")
                {
                    str_combquery = str_query + System.Environment.NewLine;
                }
                else
                {
                    str_combquery = this.str_combquery + " " + str_query + System.Environment.NewLine;
                }

                i_return = 0;
            }
            catch (Exception ex)
            {
                this.obj_workfunction.logerror(ex, "Fendetec.Workflow.Definition.checkchange.createcombined");

            }

            return i_return;

        }
        /// <summary>
        /// Maps one child element of an instance node to a column name and a SQL literal for its
        /// text. str_module is the instance node's id and str_element the child element's name. An
        /// unknown pair leaves str_columnsql empty, which the insert and update builders treat as
        /// "skip this element". i_checktext picks the literal style: 2 for a quoted Unicode string,
        /// 1 for a number via tonumericsql, and 4 for a date via convertstringtodbdate. Always
        /// returns 0, even when an exception is logged.
        /// </summary>
        private int getcolumnname(string str_module, string str_element, string str_value, out string str_columnsql, out string str_valuesql)
        {
            int i_return = 0;

            str_columnsql = "";
            str_valuesql = "";
            int i_checktext = 0;
            try
            {
                // Text is the default style, so any mapped element not given 1 or 4 below, such as
                // name or description, is written as N'...'. Unmatched elements also keep 2 and
                // still get a value built, but that value is discarded because the column is
                // empty.
                i_checktext = 2;

                // Matching is exact and case-sensitive, both on the module and on the element
                // name.
                switch (str_module)
                {
                    // For workitem, the planned, estimated, actual and accepted dates use date
                    // style, and most codes and flags use numeric style.
                    case "workitem":
                        if (str_element == "plannedstartdate")
                        {
                            str_columnsql = "workitem_psd";
                            i_checktext = 4;
                        }
                        else if (str_element == "plannedenddate")
                        {
                            str_columnsql = "workitem_ped";
                            i_checktext = 4;
                        }
                        else if (str_element == "estimatedstartdate")
                        {
                            str_columnsql = "workitem_esd";
                            i_checktext = 4;
                        }
                        else if (str_element == "estimatedenddate")
                        {
                            str_columnsql = "workitem_eed";
                            i_checktext = 4;
                        }
                        else if (str_element == "actualstartdate")
                        {
                            str_columnsql = "workitem_asd";
                            i_checktext = 4;
                        }
                        else if (str_element == "actualenddate")
                        {
                            str_columnsql = "workitem_aed";
                            i_checktext = 4;
                        }
                        else if (str_element == "name")
                        {
                            str_columnsql = "activity_name";
                        }
                        else if (str_element == "description")
                        {
                            str_columnsql = "activity_description";
                        }
                        else if (str_element == "type")
                        {
                            // Codes such as type, startmode and priority are numeric. "3" becomes
                            // 3, while text that does not parse as a number falls back to a quoted
                            // string in tonumericsql.
                            str_columnsql = "workitem_type";
                            i_checktext = 1;
                        }
                        else if (str_element == "startmode")
                        {
                            str_columnsql = "workitem_startmode";
                            i_checktext = 1;
                        }
                        else if (str_element == "finishmode")
                        {
                            str_columnsql = "workitem_endmode";
                            i_checktext = 1;
                        }
                        else if (str_element == "implementation")
                        {
                            str_columnsql = "workitem_implementation";
                            i_checktext = 1;
                        }
                        else if (str_element == "limit")
                        {
                            str_columnsql = "workitem_limit";
                            i_checktext = 1;
                        }
                        else if (str_element == "durationunit")
                        {
                            str_columnsql = "workitem_duration_unit";
                            i_checktext = 1;
                        }
                        else if (str_element == "priority")
                        {
                            str_columnsql = "workitem_priority";
                            i_checktext = 1;
                        }
                        else if (str_element == "extendedattribute")
                        {
                            str_columnsql = "workitem_extended_attr";
                        }
                        else if (str_element == "participantactiontype")
                        {
                            str_columnsql = "participant_action_type";
                            i_checktext = 1;
                        }
                        else if (str_element == "incomingtransition")
                        {
                            str_columnsql = "workitem_join_transition";
                            i_checktext = 1;
                        }
                        else if (str_element == "outgoingtransition")
                        {
                            str_columnsql = "workitem_split_transition";
                            i_checktext = 1;
                        }
                        else if (str_element == "tooltype")
                        {
                            str_columnsql = "activity_tool_type";
                            i_checktext = 1;
                        }
                        else if (str_element == "ismilestone")
                        {
                            str_columnsql = "ismilestone";
                            i_checktext = 1;
                        }
                        else if (str_element == "execution_type")
                        {
                            str_columnsql = "execution_type";
                            i_checktext = 1;
                        }
                        else if (str_element == "isqueue")
                        {
                            str_columnsql = "isqueue";
                            i_checktext = 1;
                        }
                        else if (str_element == "queue_activated")
                        {
                            str_columnsql = "queue_activated";
                            i_checktext = 1;
                        }
                        else if (str_element == "formxml")
                        {
                            //if configured not to use xml use model_xml
                            if (this.obj_db.serverconfig.workflowcomparexml() == 0)
                            {
                                // Reached only when the server setting workflowcomparexml returns
                                // 0. With any other value formxml keeps an empty column and is
                                // dropped from the statement.
                                str_columnsql = "model_xml";
                                i_checktext = 2;
                            }

                        }
                        else if (str_element == "instanceno")
                        {
                            str_columnsql = "instance_no";
                            i_checktext = 1;
                        }
                        else if (str_element == "queueactive")
                        {
                            // queue_activated is also the target of the queue_activated and
                            // queue_isactivated elements. A node carrying more than one of these
                            // names lists the same column more than once.
                            str_columnsql = "queue_activated";
                            i_checktext = 1;
                        }
                        else if (str_element == "queue_isactivated")
                        {
                            str_columnsql = "queue_activated";
                            i_checktext = 1;
                        }
                        else if (str_element == "minoccurance")
                        {
                            str_columnsql = "min_occurance";
                            i_checktext = 1;
                        }
                        else if (str_element == "accepteddate")
                        {
                            str_columnsql = "accepted_date";
                            i_checktext = 4;
                        }

                        //added for 3.5
                        else if (str_element == "replicated")
                        {
                            // replicated is the last workitem mapping; workitem elements not named
                            // above map to nothing.
                            str_columnsql = "replicated";
                            i_checktext = 1;
                        }
                        break;

                    // Participant rows use numeric literals only for type and status, date
                    // literals for the two dates, and text for the identifiers.
                    case "participant":

                        if (str_element == "workitemid")
                        {
                            str_columnsql = "workitem_id";
                        }
                        else if (str_element == "participantid")
                        {
                            str_columnsql = "participant_id";
                        }
                        else if (str_element == "userid")
                        {
                            str_columnsql = "participant_name";
                        }
                        else if (str_element == "type")
                        {
                            str_columnsql = "participant_type";
                            i_checktext = 1;
                        }
                        else if (str_element == "description")
                        {
                            str_columnsql = "participant_description";
                        }
                        else if (str_element == "participantdepartment")
                        {
                            str_columnsql = "department_id";
                        }
                        else if (str_element == "participantlocation")
                        {
                            str_columnsql = "location_id";
                        }
                        else if (str_element == "participantinstanceid")
                        {
                            str_columnsql = "participant_instance_id";
                        }
                        else if (str_element == "plannedenddate")
                        {
                            str_columnsql = "participant_ped";
                            i_checktext = 4;
                        }
                        else if (str_element == "actualenddate")
                        {
                            str_columnsql = "participant_aed";
                            i_checktext = 4;
                        }
                        else if (str_element == "status")
                        {
                            str_columnsql = "participant_status";
                            i_checktext = 1;
                        }

                        break;

                    // For links, only conditiontype, parsetype and status are numeric; the
                    // instance and transition identifiers are written as text literals.
                    case "link":
                        if (str_element == "instanceid")
                        {
                            str_columnsql = "instance_id";
                        }
                        else if (str_element == "fromworkitemid")
                        {
                            str_columnsql = "from_workitem_id";
                        }
                        else if (str_element == "toworkitemid")
                        {
                            str_columnsql = "to_workitem_id";
                        }
                        else if (str_element == "transitionid")
                        {
                            str_columnsql = "transition_id";
                        }
                        else if (str_element == "transitioninstanceid")
                        {
                            str_columnsql = "transition_instance_id";
                        }
                        else if (str_element == "name")
                        {
                            str_columnsql = "transition_name";
                        }
                        else if (str_element == "conditiontype")
                        {
                            str_columnsql = "condition_type";
                            i_checktext = 1;
                        }
                        else if (str_element == "parsetype")
                        {
                            str_columnsql = "parse_type";
                            i_checktext = 1;
                        }
                        else if (str_element == "status")
                        {
                            str_columnsql = "transition_status";
                            i_checktext = 1;
                        }

                        break;

                    // For instances, status, type and accesstype are numeric; the identifiers and
                    // name are text.
                    case "instance":

                        if (str_element == "workflowid")
                        {
                            str_columnsql = "package_id";
                        }
                        else if (str_element == "processid")
                        {
                            str_columnsql = "process_id";
                        }
                        else if (str_element == "name")
                        {
                            str_columnsql = "process_name";

                        }
                        else if (str_element == "instanceid")
                        {
                            str_columnsql = "instance_id";
                        }
                        else if (str_element == "parentid")
                        {
                            str_columnsql = "parent_instance_id";
                        }
                        else if (str_element == "status")
                        {
                            str_columnsql = "instance_status";
                            i_checktext = 1;
                        }
                        else if (str_element == "type")
                        {
                            str_columnsql = "instance_type";
                            i_checktext = 1;
                        }
                        else if (str_element == "accesstype")
                        {
                            str_columnsql = "access_type";
                            i_checktext = 1;
                        }

                        break;

                    // For workflows, createddate and completeddate are dates and status and
                    // customstatusid are numeric. Everything else is text, including workflowid,
                    // which update_instance also uses as the WHERE key.
                    case "workflow":

                        if (str_element == "name")
                        {
                            str_columnsql = "package_name";
                        }
                        else if (str_element == "description")
                        {
                            str_columnsql = "package_description";
                        }
                        else if (str_element == "createddate")
                        {
                            str_columnsql = "package_createddate";
                            i_checktext = 4;
                        }
                        else if (str_element == "completeddate")
                        {
                            str_columnsql = "package_completeddate";
                            i_checktext = 4;

                        }
                        else if (str_element == "status")
                        {
                            str_columnsql = "package_status";
                            i_checktext = 1;
                        }
                        else if (str_element == "creatorid")
                        {
                            str_columnsql = "package_creator";
                        }
                        else if (str_element == "workflowid")
                        {
                            str_columnsql = "package_id";
                        }
                        else if (str_element == "definitionid")
                        {
                            str_columnsql = "definition_id";
                        }
                        else if (str_element == "customstatusid")
                        {
                            str_columnsql = "custom_statusid";
                            i_checktext = 1;
                        }
                        else if (str_element == "customstatus")
                        {
                            str_columnsql = "custom_status";
                        }

                        break;

                    // Only visible is numeric here. instanceno is text in this module, whereas the
                    // workitem mapping treats instanceno as numeric.
                    case "workitemform":
                        if (str_element == "workitemid")
                        {
                            str_columnsql = "workitem_id";
                        }
                        else if (str_element == "formversionid")
                        {
                            str_columnsql = "form_version_id";
                        }
                        else if (str_element == "visible")
                        {
                            str_columnsql = "visible";
                            i_checktext = 1;
                        }
                        else if (str_element == "instanceno")
                        {
                            str_columnsql = "instance_no";
                        }
                        break;

                    case "form":
                        if (str_element == "instanceid")
                        {
                            str_columnsql = "instance_id";
                        }
                        else if (str_element == "formversionid")
                        {
                            str_columnsql = "form_version_id";
                        }
                        else if (str_element == "displayname")
                        {
                            str_columnsql = "display_name";
                        }
                        else if (str_element == "instanceno")
                        {
                            str_columnsql = "instance_no";
                        }
                        break;

                    // No mailto element is numeric or a date, so type stays text, unlike
                    // participant type.
                    case "mailto":
                        if (str_element == "mailinstanceid")
                        {
                            str_columnsql = "mail_instance_id";
                        }
                        else if (str_element == "mailtoid")
                        {
                            str_columnsql = "participant_id";
                        }
                        else if (str_element == "mailtoinstanceid")
                        {
                            str_columnsql = "participant_instance_id";
                        }
                        else if (str_element == "userid")
                        {
                            str_columnsql = "participant_name";
                        }
                        else if (str_element == "type")
                        {
                            str_columnsql = "participant_type";
                        }
                        else if (str_element == "location")
                        {
                            str_columnsql = "location";
                        }
                        else if (str_element == "department")
                        {
                            str_columnsql = "department";
                        }
                        break;

                    // Only fixeddate gets a style other than text; executiontype and deadlinetype
                    // are written as quoted strings. deadlineinstanceid, which update_instance
                    // uses as the key, has no mapping here, so it never appears in a SET or INSERT
                    // list.
                    case "deadline":
                        if (str_element == "name")
                        {
                            str_columnsql = "deadline_name";
                        }
                        else if (str_element == "exceptioninstanceid")
                        {
                            str_columnsql = "exception_instance_id";
                        }
                        else if (str_element == "executiontype")
                        {
                            str_columnsql = "execution_type";
                        }
                        else if (str_element == "deadlinetype")
                        {
                            str_columnsql = "deadline_type";
                        }
                        else if (str_element == "relative")
                        {
                            str_columnsql = "deadline_relative";
                        }
                        else if (str_element == "condition")
                        {
                            str_columnsql = "deadline_condition";
                        }
                        else if (str_element == "conditionunit")
                        {
                            str_columnsql = "deadline_condition_unit";
                        }
                        else if (str_element == "fixeddate")
                        {
                            str_columnsql = "deadline_fixeddate";
                            i_checktext = 4;
                        }
                        break;


                }

                // Example: description O'Neil gives N'O''Neil'. Each single quote is doubled, and
                // the N prefix marks the literal as Unicode.
                if (i_checktext == 2)
                {
                    str_valuesql = "N'" + str_value.Replace("'", "''") + "'";
                }
                else if (i_checktext == 1)
                {
                    // Numeric style delegates entirely to tonumericsql, which may still return a
                    // quoted string.
                    str_valuesql = tonumericsql(str_value);

                }
                else if (i_checktext == 4) //date time
                {
                    // by starts empty and ends as null, empty or the formatted date; both null and
                    // empty become SQL null below.
                    string by = "";

                    // Three inputs lead to SQL null: a null value (by stays empty), an empty
                    // string (by set to null), and text that DateTime.TryParse rejects
                    // (convertstringtodbdate leaves it empty).
                    if (str_value != null)
                    {
                        if (str_value != "")
                        {
                            convertstringtodbdate(str_value, out by);
                        }
                        else
                        {
                            by = null;
                        }
                    }

                    if (by == null)
                    {
                        str_valuesql = "null";
                    }
                    else if (by == "")
                    {
                        str_valuesql = "null";
                    }
                    else
                    {
                        // A converted date is wrapped in plain single quotes, with no N prefix and
                        // no quote doubling. Its text is whatever systemtodb produced for the
                        // database's date format and locale.
                        str_valuesql = "'" + by + "'";

                    }
                }

                i_return = 0;
            }
            catch (Exception ex)
            {
                this.obj_workfunction.logerror(ex, "Fendetec.Workflow.Definition.Checkchange");
            }
            return i_return;
        }
        /// <summary>
        /// Turns text into a numeric SQL literal. The input is trimmed, null is treated as empty,
        /// and the word null in any letter case gives the SQL keyword null. Otherwise it is parsed
        /// as a decimal with the invariant culture, allowing only a leading sign and a decimal
        /// point; a parsed value is written back in invariant form, so "-3.50" yields -3.50 and
        /// "+7" yields 7. Anything else, including "1,000", "1e3" and an empty string, falls back
        /// to a quoted Unicode string such as N'1,000' or N''.
        /// </summary>
        private static string tonumericsql(string str_value)
        {
            string str_trimmed = (str_value ?? "").Trim();
            if (string.Equals(str_trimmed, "null", StringComparison.OrdinalIgnoreCase))
            {
                return "null";
            }

            decimal d_value;
            if (decimal.TryParse(str_trimmed, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out d_value))
            {
                return d_value.ToString(CultureInfo.InvariantCulture);
            }

            return "N'" + str_trimmed.Replace("'", "''") + "'";
        }
        /// <summary>
        /// A value TryParse cannot read leaves the output as ""; a parsed DateTime is handed to
        /// systemtodb, in the database's date format and locale.
        /// </summary>
        private void convertstringtodbdate(string str_date, out string str_dbdate)
        {

            str_dbdate = "";
            try
            {
                // TryParse here uses the current culture of the thread, so a day-month versus
                // month-day string is read according to that culture.
                if (!System.DateTime.TryParse(str_date, out System.DateTime d)) return;
                Fendetec.Util.date.systemtodb(d, this.obj_db.DbDateFormat, this.obj_db.locale, out str_dbdate);
            }
            catch (Exception ex)
            {
                this.obj_workfunction.logerror(ex, "Fendetec.Workflow.Definition.convertstringtodbdate");
            }


        }
        /// <summary>
        /// Builds one UPDATE for the elements passed in, which update_instance has already filtered
        /// to those with Update='1'. Each element that maps to a column adds col=value to the SET
        /// list and has its own Update attribute set to 0. Example: priority 5 and name Review
        /// under a workitem node with key 42 give update &lt;prefix&gt;wf_workitem &lt;rowlock&gt;
        /// set workitem_priority=5,activity_name=N'Review' where workitem_id='42'. The statement is
        /// built only when bool_changed is true, and this method never sets it false, so the caller
        /// must clear it first.
        /// </summary>
        private int create_updatequery(string str_module, XmlNodeList obj_elementcol, string str_tablename, string str_where, out string str_sql)
        {
            str_sql = "";
            int i_return = 0;
            int i_count;
            string str_part = "";
            string str_columnsql;
            string str_valuesql;
            XmlNode obj_element = null;

            try
            {
                i_count = obj_elementcol.Count;
                for (int i = 0; i < i_count; i++)
                {
                    obj_element = obj_elementcol.Item(i);
                    // Element name and inner text are passed as they are. A child with nested
                    // elements contributes its concatenated text.
                    i_return = getcolumnname(str_module, obj_element.Name, obj_element.InnerText, out str_columnsql, out str_valuesql);
                    if (i_return == 0)
                    {
                        // Elements without a mapping are left untouched: they keep Update='1' and
                        // add nothing to the SET list.
                        if (str_columnsql != "")
                        {
                            if (str_part == "")
                            {
                                str_part = (str_columnsql + "=" + str_valuesql);
                            }
                            else
                            {
                                // Later columns are joined with a comma and no space, for example
                                // a=1,b=N'x'.
                                str_part = str_part + "," + str_columnsql + "=" + str_valuesql;
                            }

                            //instead of removing the node, mark the element as processed
                            Fendetec.Util.xmlutil.setattribute(null, obj_element, "Update", "0");
                            // Records that at least one column was set. Together with the caller's
                            // reset, this decides whether any statement is produced.
                            this.bool_changed = true;
                        }
                    }
                }

                if (this.bool_changed)
                {
                    // The rowlock text from the database helper goes between the table name and
                    // SET. str_where comes from update_instance with its key values already
                    // quote-doubled.
                    str_sql = "update " + str_tablename + " " + obj_db.rowlock + " set ";
                    str_sql = str_sql + str_part + " where " + str_where;
                }
            }
            catch (Exception ex)
            {
                this.obj_workfunction.logerror(ex, "Fendetec.Workflow.Definition.checkchange");
            }

            // Returns the result of the last getcolumnname call, which is 0. Exceptions are logged
            // here and not rethrown.
            return i_return;
        }
        /// <summary>
        /// Builds one INSERT from every mapped child element, keeping the column list and the value
        /// list in the same order. Example: name Review and priority 5 under a workitem node give
        /// insert into &lt;prefix&gt;wf_workitem &lt;rowlock&gt; ( activity_name,workitem_priority)
        /// values (N'Review',5). It has no catch of its own, so an exception goes to
        /// insert_workitem's catch. When it completes, it returns 0.
        /// </summary>
        private int create_insertquery(string str_module, XmlNodeList obj_elementcol, string str_tablename, out string str_sql)
        {
            int i_count;
            string str_columnname = "";
            XmlNode obj_element = null;
            string str_columnsql;
            string str_valuesql;
            string str_valuepart = "";

            str_columnname = "";
            str_sql = "";
            // Unlike the update builder, this resets the shared flag itself, so a statement is
            // produced only when this call mapped at least one element.
            this.bool_changed = false;
            i_count = obj_elementcol.Count;
            for (int i = 0; i < i_count; i++)
            {
                obj_element = obj_elementcol.Item(i);
                if (getcolumnname(str_module, obj_element.Name, obj_element.InnerText, out str_columnsql, out str_valuesql) == 0)
                {
                    if (str_columnsql != "")
                    {
                        if (str_columnname == "")
                        {
                            str_columnname = str_columnsql;
                            str_valuepart = str_valuesql;
                        }
                        else
                        {
                            // Column list and value list stay aligned one-to-one because both are
                            // appended in the same step.
                            str_columnname = str_columnname + "," + str_columnsql;
                            str_valuepart = str_valuepart + "," + str_valuesql;
                        }

                        // This is set only for an element that mapped to a column.
                        this.bool_changed = true;
                    }
                }
            }

            if (this.bool_changed)
            {
                str_sql = "insert into " + str_tablename + " " + obj_db.rowlock + " ( " + str_columnname + ") values (" + str_valuepart + ")";
            }

            return 0;
        }
        /// <summary>
        /// Builds the INSERT for one node and appends it to the batch; an empty statement, meaning
        /// no element mapped, adds nothing. Exceptions from the builder are logged, and the method
        /// then returns the result it had before, normally 0, so check carries on with the next
        /// node.
        /// </summary>
        private int insert_workitem(string str_module, XmlNodeList obj_elementcol, string str_tablename)
        {
            int i_return = 0;
            string str_sql = "";
            try
            {
                i_return = this.create_insertquery(str_module, obj_elementcol, str_tablename, out str_sql);
                if (i_return == 0)
                {
                    if (str_sql != "")
                    {
                        i_return = this.createcombined(str_sql);
                        if (i_return != 0)
                        {
                            return i_return;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                this.obj_workfunction.logerror(ex, "Fendetec.Workflow.Definition.checkchange");
            }

            return i_return;

        }
        /// <summary>
        /// Same flow as insert_workitem, for an UPDATE. A node whose Update elements all lack a
        /// mapping contributes nothing to the batch.
        /// </summary>
        private int update_workitem(string str_module, XmlNodeList obj_elementcol, string str_tablename, string str_where)
        {
            int i_return = 0;
            string str_sql = "";
            try
            {
                i_return = this.create_updatequery(str_module, obj_elementcol, str_tablename, str_where, out str_sql);
                if (i_return == 0)
                {
                    if (str_sql != "")
                    {
                        i_return = this.createcombined(str_sql);
                        if (i_return != 0)
                        {
                            return i_return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.obj_workfunction.logerror(ex, "Fendetec.Workflow.Definition.checkchange");
            }

            return i_return;
        }
        /// <summary>
        /// Reads the text of the first node that str_key selects as an XPath relative to
        /// obj_element; here str_key is always a direct child name. When nothing matches, str_value
        /// stays empty, so a node without its key element yields a WHERE clause comparing the key
        /// column to an empty string. Always returns 0.
        /// </summary>
        private int getkey(XmlNode obj_element, string str_key, out string str_value)
        {
            XmlNodeList obj_nodelist = null;
            str_value = "";

            obj_nodelist = obj_element.SelectNodes(str_key);
            if (obj_nodelist != null)
            {
                if (obj_nodelist.Count > 0)
                {
                    // Only the first match counts: a node with two workitemid children uses the
                    // first one's text.
                    str_value = obj_nodelist.Item(0).InnerText;
                }
            }

            int i_return = 0;
            obj_nodelist = null;
            return i_return;
        }
        /// <summary>
        /// Builds the UPDATE for one flagged instance node. Only direct children with Update='1' go
        /// to the builder. The node's id attribute picks the table and the key elements read with
        /// getkey, and each key value is quote-doubled and quoted in the WHERE clause. An id
        /// outside the nine handled here produces no statement. There is no try/catch, so an
        /// exception here, for example from a null obj_db, leaves check and reaches its caller.
        /// </summary>
        private int update_instance(XmlNode obj_element)
        {
            int i_return = 0;
            string str_id = "";
            string str_instanceid = "";
            string str_instanceid2 = "";
            XmlNodeList obj_elementcol = null;


            // The Update test is on the children. A node flagged Update='1' whose children carry
            // no Update='1' produces no statement, though its own Update attribute is still
            // removed below.
            obj_elementcol = obj_element.SelectNodes("*[@Update='1']");
            if (obj_elementcol != null)
            {
                if (obj_elementcol.Count > 0)
                {
                    // Cleared before each node because create_updatequery only ever sets the flag.
                    this.bool_changed = false;

                    Fendetec.Util.xmlutil.getattribute(null, obj_element, "id", out str_id);
                    if (str_id == "workitem")
                    {
                        i_return = this.getkey(obj_element, "workitemid", out str_instanceid);
                        if (i_return != 0)
                        {
                            return i_return;

                        }

                        // For workitem, the key is the workitemid child's text, matched against
                        // workitem_id.
                        i_return = this.update_workitem(str_id, obj_elementcol, obj_db.datadb + "wf_workitem", "workitem_id='" + str_instanceid.Replace("'", "''") + "'");

                        this.bool_changed = true;

                    }
                    else if (str_id == "participant")
                    {
                        i_return = this.getkey(obj_element, "participantinstanceid", out str_instanceid);
                        if (i_return != 0)
                        {
                            return i_return;
                        }

                        i_return = this.update_workitem(str_id, obj_elementcol, obj_db.datadb + "wf_participant", "participant_instance_id='" + str_instanceid.Replace("'", "''") + "'");
                        if (i_return != 0)
                        {
                            return i_return;
                        }
                        this.bool_changed = true;
                    }
                    else if (str_id == "link")
                    {
                        i_return = this.getkey(obj_element, "transitioninstanceid", out str_instanceid);
                        if (i_return != 0)
                        {
                            return i_return;

                        }

                        i_return = this.update_workitem(str_id, obj_elementcol, obj_db.datadb + "wf_transition", "transition_instance_id='" + str_instanceid.Replace("'", "''") + "'");
                        if (i_return != 0)
                        {
                            return i_return;
                        }
                        this.bool_changed = true;
                    }
                    else if (str_id == "workflow")
                    {
                        i_return = this.getkey(obj_element, "workflowid", out str_instanceid);
                        if (i_return != 0)
                        {
                            return i_return;

                        }

                        i_return = this.update_workitem(str_id, obj_elementcol, obj_db.datadb + "wf_package", "package_id='" + str_instanceid.Replace("'", "''") + "'");
                        if (i_return != 0)
                        {
                            return i_return;
                        }
                        this.bool_changed = true;

                    }
                    else if (str_id == "instance")
                    {
                        i_return = this.getkey(obj_element, "instanceid", out str_instanceid);
                        if (i_return != 0)
                        {
                            return i_return;

                        }

                        i_return = this.update_workitem(str_id, obj_elementcol, obj_db.datadb + "wf_instance", "instance_id='" + str_instanceid.Replace("'", "''") + "'");
                        if (i_return != 0)
                        {
                            return i_return;
                        }
                        this.bool_changed = true;

                    }
                    else if (str_id == "workitemform")
                    {
                        i_return = this.getkey(obj_element, "formversionid", out str_instanceid);
                        if (i_return != 0)
                        {
                            return i_return;

                        }
                        i_return = this.getkey(obj_element, "workitemid", out str_instanceid2);
                        if (i_return != 0)
                        {
                            return i_return;
                        }

                        // workitemform rows have a two-part key: the workitemid child gives
                        // workitem_id and formversionid gives form_version_id.
                        i_return = this.update_workitem(str_id, obj_elementcol, obj_db.datadb + "wf_workitem_form", "workitem_id='" + str_instanceid2.Replace("'", "''") + "' and form_version_id='" + str_instanceid.Replace("'", "''") + "'");
                        if (i_return != 0)
                        {
                            return i_return;
                        }
                        this.bool_changed = true;

                    }
                    else if (str_id == "form")
                    {
                        i_return = this.getkey(obj_element, "formversionid", out str_instanceid);
                        if (i_return != 0)
                        {
                            return i_return;

                        }
                        i_return = this.getkey(obj_element, "instanceid", out str_instanceid2);
                        if (i_return != 0)
                        {
                            return i_return;
                        }

                        // form rows are keyed by instance and form version and limited to
                        // instance_no '0'. Rows with any other instance_no are not touched by this
                        // statement.
                        i_return = this.update_workitem(str_id, obj_elementcol, obj_db.datadb + "wf_instance_form", "instance_id='" + str_instanceid2.Replace("'", "''") + "' and form_version_id='" + str_instanceid.Replace("'", "''") + "' and instance_no='0'");
                        if (i_return != 0)
                        {
                            return i_return;
                        }
                        this.bool_changed = true;

                    }
                    else if (str_id == "mailto")
                    {
                        i_return = this.getkey(obj_element, "mailinstanceid", out str_instanceid);
                        if (i_return != 0)
                        {
                            return i_return;

                        }
                        i_return = this.getkey(obj_element, "mailtoinstanceid", out str_instanceid2);
                        if (i_return != 0)
                        {
                            return i_return;
                        }

                        // mailto rows are keyed by mailinstanceid and by mailtoinstanceid, the
                        // latter matched against participant_instance_id.
                        i_return = this.update_workitem(str_id, obj_elementcol, obj_db.datadb + "wf_mailto", "mail_instance_id='" + str_instanceid.Replace("'", "''") + "' and participant_instance_id='" + str_instanceid2.Replace("'", "''") + "'");
                        if (i_return != 0)
                        {
                            return i_return;
                        }

                    }
                    else if (str_id == "deadline")
                    {
                        i_return = this.getkey(obj_element, "deadlineinstanceid", out str_instanceid);
                        if (i_return != 0)
                        {
                            return i_return;
                        }
                        // deadline rows are keyed by the deadlineinstanceid child, matched against
                        // deadline_instance_id.
                        i_return = this.update_workitem(str_id, obj_elementcol, obj_db.datadb + "wf_deadline", "deadline_instance_id='" + str_instanceid.Replace("'", "''") + "'");
                        if (i_return != 0)
                        {
                            return i_return;
                        }
                    }
                }

                //remove update attribute
                Fendetec.Util.xmlutil.removeattribute(null, obj_element, "Update");
            }

            // The node's Update attribute is removed above only when no branch returned early.
            return i_return;
        }
        /// <summary>
        /// Builds the INSERT for one instance node flagged with Add='1'. All direct children are
        /// used, whatever their own Update attribute, and the node's id attribute picks the target
        /// table from the same nine names as update_instance. When the id matched, the node loses
        /// both its Add and Update attributes; an unknown id keeps them. Exceptions, including
        /// those from a null obj_db, are logged, and the method then returns its last result.
        /// </summary>
        private int insert_instance(XmlNode obj_element)
        {
            int i_return = 0;
            string str_id = "";
            bool bool_remove = false;
            XmlNodeList obj_elementcol = null;

            try
            {
                Fendetec.Util.xmlutil.getattribute(null, obj_element, "id", out str_id);

                // The selection includes children that getcolumnname cannot map; those are left
                // out of the column list.
                obj_elementcol = obj_element.SelectNodes("*");
                if (str_id == "workitem")
                {
                    i_return = this.insert_workitem(str_id, obj_elementcol, obj_db.datadb + "wf_workitem");
                    if (i_return != 0)
                    {
                        return i_return;

                    }

                    bool_remove = true;

                }
                else if (str_id == "participant")
                {
                    i_return = this.insert_workitem(str_id, obj_elementcol, obj_db.datadb + "wf_participant");
                    if (i_return != 0)
                    {
                        return i_return;

                    }
                    bool_remove = true;
                }
                else if (str_id == "link")
                {
                    i_return = this.insert_workitem(str_id, obj_elementcol, obj_db.datadb + "wf_transition");
                    if (i_return != 0)
                    {
                        return i_return;

                    }
                    bool_remove = true;

                }
                else if (str_id == "workflow")
                {
                    i_return = this.insert_workitem(str_id, obj_elementcol, obj_db.datadb + "wf_package");
                    if (i_return != 0)
                    {
                        return i_return;

                    }
                    bool_remove = true;

                }
                else if (str_id == "instance")
                {
                    i_return = this.insert_workitem(str_id, obj_elementcol, obj_db.datadb + "wf_instance");
                    if (i_return != 0)
                    {
                        return i_return;
                    }
                    bool_remove = true;
                }
                else if (str_id == "workitemform")
                {
                    i_return = this.insert_workitem(str_id, obj_elementcol, obj_db.datadb + "wf_workitem_form");
                    if (i_return != 0)
                    {
                        return i_return;
                    }
                    bool_remove = true;
                }
                else if (str_id == "form")
                {
                    i_return = this.insert_workitem(str_id, obj_elementcol, obj_db.datadb + "wf_instance_form");
                    if (i_return != 0)
                    {
                        return i_return;
                    }
                    bool_remove = true;
                }
                else if (str_id == "mailto")
                {
                    i_return = this.insert_workitem(str_id, obj_elementcol, obj_db.datadb + "wf_mailto");
                    if (i_return != 0)
                    {
                        return i_return;
                    }
                    bool_remove = true;

                }
                else if (str_id == "deadline")
                {
                    i_return = this.insert_workitem(str_id, obj_elementcol, obj_db.datadb + "wf_deadline");
                    if (i_return != 0)
                    {
                        return i_return;
                    }
                    bool_remove = true;
                }

                if (bool_remove)
                {
                    //remove "Add" attribute
                    Fendetec.Util.xmlutil.removeattribute(null, obj_element, "Add");
                    //remove "Update" attribute
                    Fendetec.Util.xmlutil.removeattribute(null, obj_element, "Update");

                }

                obj_elementcol = null;
                // Success is reported as 0 whichever branch ran, including an id that matched
                // none.
                i_return = 0;
            }
            catch (Exception ex)
            {
                this.obj_workfunction.logerror(ex, "Fendetec.Workflow.Definition.Checkchange.insert_instance");
            }

            return i_return;
        }
        #endregion

        #region public
        /// <summary>
        /// Processes every flagged instance node in the order the scripts object returns them, then
        /// runs the accumulated batch in one Execute call and returns its result. If the batch is
        /// empty, nothing is executed and 0 is returned. A nonzero result from any node stops the
        /// loop at once and returns that code without executing the batch, leaving the statements
        /// built so far in str_combquery. There is no catch here, so exceptions from
        /// update_instance propagate to the caller.
        /// </summary>
        public int check()
        {
            int i_return = 0;
            LantaNia.form form = null;

            // The XPath keeps only /model/instance nodes whose id is one of the nine handled names
            // and that carry Update='1' or Add='1' on the instance node itself. Flags on child
            // elements alone do not select a node.
            form = this.obj_scripts.formsbyname_xsl("/model/instance[(@id='workitem' or @id='workitemform'  or @id='workflow' or @id='participant' or @id='instance' or @id='link' or @id='form' or @id='mailto' or @id='deadline') and (@Update='1' or @Add='1')]"); //for 3.5

            if (form != null)
            {
                if (form.items.Count > 0)
                {
                    for (int i = 0; i < form.items.Count; i++)
                    {
                        LantaNia.form obj_x = form.items[i];
                        if (obj_x != null)
                        {
                            string s_addattrib = "";
                            obj_x.getattribute("Add", out s_addattrib);
                            int i_add = 0;

                            // A missing or non-numeric Add attribute fails to parse and leaves
                            // i_add at 0, so the node is treated as an update. Only text that
                            // parses to 1, such as "1" or "01", means insert.
                            int.TryParse(s_addattrib, out i_add);
                            if (i_add == 1)
                            {
                                //node that need to be ADDED into database
                                i_return = this.insert_instance(obj_x.xmlinstance);
                            }
                            else
                            {
                                //node that need to be UPDATED
                                i_return = this.update_instance(obj_x.xmlinstance);
                            }

                            if (i_return != 0)
                            {
                                return i_return;

                            }
                            // Each item is disposed once its statement has been added to the
                            // batch.
                            obj_x.Dispose();
                        }

                        obj_x = null;
                    }
                }

                form.Dispose();
            }

            //EXECUTE THE SQL query
            if (this.str_combquery != "")
            {
                // The whole batch, possibly several INSERT and UPDATE statements separated by
                // newlines, is sent in one call. Statements run in the order the nodes were
                // processed, and Execute's result becomes check's return value.
                i_return = this.obj_db.Execute(this.str_combquery);

            }
            return i_return;
        }

        /// <summary>
        /// Queues, rather than runs, an update of one wf_instance row keyed by instance_id.
        /// model_xml is written as an N'' Unicode literal and form_xml as a plain quoted literal,
        /// both with quotes doubled. The statement is executed only by a later check, as part of
        /// str_combquery.
        /// </summary>
        private int upd_instanceform(string str_instancemodel, string str_formxml, string instance_id)
        {
            string str_sql = "";
            str_sql = "update " + obj_db.datadb + "wf_instance " + obj_db.rowlock + " set model_xml=N'" + str_instancemodel.Replace("'", "''") + "', form_xml='" + str_formxml.Replace("'", "''") + "' where instance_id='" + instance_id.Replace("'", "''") + "'";
            return this.createcombined(str_sql);
        }
        #endregion

        #region -IDisposable Members-

        /// <summary>
        /// Only the managed path does work: it drops the four references and marks the object
        /// disposed, without calling Dispose on any of them. A second call, or a call with false,
        /// changes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // After this, check and the builders throw on the null references, so the
                    // object cannot be reused.
                    obj_scripts = null;
                    obj_workfunction = null;
                    obj_loggedinuser = null;
                    obj_db = null;
                    IsDisposed = true;

                }
            }
        }

        public void Dispose()
        {
            // All the Clean UP Code is Kept Here...
            Dispose(true);

            // To Take this Object Off the Finalization Queue
            // and Prevent Finalization Code for this Object
            // From Executing a second Time...
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer passes false, which Dispose(bool) ignores, so finalization releases
        /// nothing itself.
        /// </summary>
        ~workflowcheckchange()
        {
            Dispose(false);
        }
        #endregion -IDisposable Members-
    }
}
