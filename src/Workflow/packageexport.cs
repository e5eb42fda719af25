/*
 * Loads one workflow package row, joined with its creator's name and its definition, and
 * serializes the package with its related rows from many workflow tables into one XML document.
 * load must run first, because it fills obj_dataset, and the dataset properties, raisevent and
 * every export query read that row, the queries through the id property. export calls one private
 * helper per table in a fixed sequence. Each helper selects the rows tied to the package through
 * wf_instance or another parent table, turns them into XML with getdataset_itemxml and appends a
 * Table element to a shared StringBuilder. Status codes travel back as ints, with 0 meaning
 * success, and the first nonzero code stops the export. raisevent posts a messaging event whose
 * model is built from the loaded row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Global;

namespace Fendetec.Workflow
{
    /// <summary>
    /// Holds one loaded package and exports it. The caller supplies db and loggedinuser and should
    /// dispose the instance, which disposes the dataset that load produced. A typical sequence is
    /// to set db, call load, check ifexists, then call export or raisevent.
    /// </summary>
    public class packageexport : IDisposable
    {
        /// <summary>
        /// Database object used for every query, for the database-name prefixes, alias text and
        /// nolock hint spliced into the SQL, and for error logging. It must be set before load or
        /// export; Dispose only drops the reference and does not dispose it.
        /// </summary>
        karomidb obj_db = null;
        /// <summary>
        /// Logged-in user, passed on to the pageconfig built by getpageconfig and to the event
        /// ministry in raisevent; nothing else in the class reads it.
        /// </summary>
        user obj_user = null;
        /// <summary>
        /// Result of load. Every dataset property reads row 0 of its first table by column index.
        /// The export helpers declare a local with the same name, so they never replace or dispose
        /// this field.
        /// </summary>
        DataSet obj_dataset = null;

        /// <summary>
        /// Guards Dispose(bool) so that a second call does nothing. It is set only on the managed
        /// path, so a Dispose(false) call from the finalizer leaves it false.
        /// </summary>
        bool IsDisposed = false;
        #region Public Properties
        /// <summary>
        /// Plain pass-through to obj_db. If it is replaced after load, export and raisevent query
        /// the new database while the properties still describe the row loaded earlier.
        /// </summary>
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        /// <summary>
        /// Plain pass-through to obj_user. Set it before reading getpageconfig or calling
        /// raisevent, since both hand it on.
        /// </summary>
        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }

        #region Dataset Properties
        /// <summary>
        /// Column 0 of load's select, package_name. Like the other properties in this region, it
        /// returns null (or 0 for the int ones) while ifexists is false, that is, before load or
        /// when load matched no row.
        /// </summary>
        public string name
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 1, package_description, returned as whatever ToString gives for the stored value;
        /// a database null comes back as an empty string, not null.
        /// </summary>
        public string description
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 2, package_createddate, given as a string rather than a DateTime, so its text
        /// form depends on ToString of the stored value.
        /// </summary>
        public string createddate
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 3, package_completeddate, also returned as the ToString text of the stored value;
        /// a database null gives an empty string.
        /// </summary>
        public string completeddate
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 4, package_creator, the user key that load's inner join matches against
        /// portal_user.user_kid.
        /// </summary>
        public string creator
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 5, package_status, read as text and parsed to int. A stored 3 becomes "3" and
        /// then 3. A database null becomes an empty string, which Convert.ToInt32 rejects with a
        /// FormatException, so this getter expects a numeric value whenever a row is loaded.
        /// </summary>
        public int status
        {
            get
            {
                if (ifexists)
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][5].ToString());
                else
                    return 0;
            }
        }
        /// <summary>
        /// Column 6, package_id. It is the key every export helper puts into its package_id filter,
        /// and raisevent uses it as the event's object id.
        /// </summary>
        public string id
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][6].ToString();
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 7, package_workflowtype, parsed from text to int in the same way as status, so it
        /// also needs a non-null numeric value when a row exists.
        /// </summary>
        public int workflowtype
        {
            get
            {
                if (ifexists)
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][7].ToString());
                else
                    return 0;
            }
        }
        /// <summary>
        /// Column 8, the creator's first name from portal_user. The inner join guarantees a
        /// matching user whenever a row was loaded.
        /// </summary>
        public string firstname
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][8].ToString();
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 9, the creator's last name from portal_user, taken from the same joined user row
        /// as firstname.
        /// </summary>
        public string lastname
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][9].ToString();
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 10, wf_definition.definition_id, taken from the left outer join. When the package
        /// has no matching definition the value is DBNull, whose ToString is an empty string, and
        /// that empty string is what getpageconfig passes on.
        /// </summary>
        public string definitionid
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][10].ToString();
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 11, wf_definition.definition_name. It comes from the same outer join as
        /// definitionid, so it is an empty string when no definition matched.
        /// </summary>
        public string definitionname
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][11].ToString();
                else
                    return null;
            }
        }
        /// <summary>
        /// Column 12, wf_definition.display_type. Unlike status and workflowtype, it checks for
        /// DBNull before parsing: a stored 2 gives 2, and a missing definition gives 0.
        /// </summary>
        public int displaytype
        {
            get
            {
                // display_type comes from the outer join, so it is null when the package has no
                // matching definition; that null gives 0, as when nothing is loaded.
                if (ifexists && obj_dataset.Tables[0].Rows[0][12] != DBNull.Value)
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][12].ToString());
                else
                    return 0;
            }
        }
        /// <summary>
        /// True only when load has produced a dataset whose first table has at least one row.
        /// Before load, obj_dataset is null and the result is false. A non-null dataset is assumed
        /// to contain at least one table.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// Each read builds and loads a new pageconfig for the loaded definition id with object
        /// type "9001", so repeated reads repeat the database work. The caller should dispose every
        /// instance it gets. Before load, definitionid is null, and it is an empty string when the
        /// package has no definition.
        /// </summary>
        public pageconfig getpageconfig
        {
            get
            {
                pageconfig obj_pageconfig = new pageconfig();
                obj_pageconfig.db = obj_db;
                obj_pageconfig.loggedinuser = obj_user;
                obj_pageconfig.loadbyobjecttype(definitionid, "9001");
                return obj_pageconfig;
            }
        }
        #endregion
        #endregion

        #region Public Methods

        #region RaiseEvent
        /// <summary>
        /// Posts an event for the loaded package with the given action id. It needs a successful
        /// load with at least one row, because it reads obj_dataset.Tables[0].Rows[0] directly;
        /// without a dataset or a row this raises an exception instead of returning a code. It
        /// returns 0 on success and 221071 when addevent reports any nonzero code.
        /// </summary>
        public int raisevent(string str_actionid)
        {
            int int_retval = -1;
            string str_model = string.Empty;
            // This local status, which receives addevent's out flag, hides the status property
            // inside this method.
            bool status = false;
            Fendetec.Messaging.eventms obj_event = null;
            // Converts the whole loaded row, with all thirteen columns, into an XForm model string
            // under the name "package". That string is then embedded inside the event's model
            // element.
            xform.converttoxform(obj_dataset.Tables[0].Rows[0], "package", out str_model);
            // The package id, the action id and the model string are concatenated straight into
            // the Event XML, with the object type fixed at 9011.
            string str_eventxml = "<Event><source><objectid>" + id + "</objectid><objecttype>9011</objecttype><actionid>" + str_actionid + "</actionid><model>" + str_model + "</model></source></Event>";
            Fendetec.Messaging.eventms obj_eventminist = null;

            obj_eventminist = new Fendetec.Messaging.eventms();
            obj_eventminist.db = obj_db;
            obj_eventminist.loggedinuser = obj_user;
            // The event ministry shares this object's database and user. addevent receives the
            // type "9", the package id, the object type "9011", the action id, the value 3, an
            // empty string and the event XML, and returns a status code along with the created
            // event object and a flag.
            int_retval = obj_eventminist.addevent("9", id, "9011", str_actionid, 3, "", str_eventxml, out obj_event, out status);
            // Any nonzero result from addevent is mapped to the single code 221071, so the caller
            // cannot tell which failure occurred; for example, an addevent result of 5 reaches the
            // caller as 221071.
            if (int_retval != 0)
            {
                int_retval = 221071;
                return int_retval;
            }
            // addevent may hand back no event object, so it is disposed only when one was
            // returned.
            if (obj_event != null)
                obj_event.Dispose();
            obj_event = null;
            obj_eventminist.Dispose();
            obj_eventminist = null;
            return int_retval;
        }

        #endregion
        #endregion

        #region Component Methods
        /// <summary>
        /// Runs one select that fills obj_dataset for the given package id, then returns
        /// GetDataSet's status. When an exception occurs it is logged together with the query text,
        /// and the method returns -1 unless GetDataSet had already returned a code.
        /// </summary>
        public int load(string str_packageid)
        {
            string str_sqlquery = string.Empty;
            int int_retval = -1;

            try
            {
                // Doubles every single quote so the id stays inside its SQL string literal: an id
                // of ab'c becomes ab''c. A null id is treated as an empty string.
                string str_safepackageid = (str_packageid ?? string.Empty).Replace("'", "''");
                // The column order here defines the indexes that the properties read, 0 through
                // 12, so new columns must be added at the end. The package_id filter sits in the
                // inner join's ON clause, so a package whose creator has no portal_user row gives
                // no row and ifexists stays false. The left outer join keeps packages that have no
                // definition, with nulls in columns 10 to 12.
                str_sqlquery = "select package_name,package_description,package_createddate " +
                                "package_createddate,package_completeddate package_completeddate,package_creator,package_status,package_id,package_workflowtype,portal_user.user_firstname,portal_user.user_lastname,wf_definition.definition_id,wf_definition.definition_name,wf_definition.display_type " +
                                "from " + obj_db.datadb + "wf_package " + obj_db.dbalias + " wf_package  " + obj_db.nolock + "  inner join " + obj_db.sessiondb + "portal_user " + obj_db.dbalias + " portal_user " + obj_db.nolock + " on wf_package.package_id='" + str_safepackageid + "' " +
                                "and wf_package.package_creator=portal_user.user_kid  " +
                                "left outer join " + obj_db.configdb + "wf_definition " + obj_db.dbalias + " wf_definition " + obj_db.nolock + " on wf_package.definition_id=wf_definition.definition_id ";

                // The out parameter replaces the field, so calling load again discards the earlier
                // result.
                int_retval = obj_db.GetDataSet(str_sqlquery, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.load", str_sqlquery);
            }
            return int_retval;
        }

        /// <summary>
        /// Builds the full XML for the loaded package into str_xml and returns 0 on success. load
        /// must have run first, since every helper filters on id. str_xml stays empty whenever any
        /// step fails.
        /// </summary>
        public int export(out string str_xml)
        {
            // str_xml is set to an empty string before any work, so every early return and the
            // exception path leave it empty rather than holding a partial document.
            str_xml = "";
            StringBuilder str_builder = null;
            int int_retval = -1;
            try
            {
                str_builder = new StringBuilder();
                // Opens the root Object element with the package id as its id attribute. The type
                // and versionid attributes are both given an empty string.
                str_builder.Append("<Object id=\"" + glbfunctions.encodexml(id) + "\" type=\"" + glbfunctions.encodexml("") + "\" versionid=\"" + glbfunctions.encodexml("") + "\">");

                // The helpers run one after another, and each returns 0 on success, including when
                // it finds no rows. The first nonzero code is returned at once and the partly
                // built StringBuilder is abandoned.
                int_retval = wf_mailto(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                int_retval = wf_mail(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                int_retval = wf_application_parameter(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                int_retval = wf_workitem_tools(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                // wf_deadline_history is read from the logdb database while its instance filter
                // comes from datadb. A failure in either database stops the export at this point.
                int_retval = wf_deadline_history(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                int_retval = wf_instance_transition(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                // The application rows are exported after their parameter rows, which
                // wf_application_parameter, called earlier, filters through wf_application.
                int_retval = wf_application(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                int_retval = wf_exception_mail(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                int_retval = wf_escalate_performer(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                // wf_exception follows its two dependent tables, wf_exception_mail and
                // wf_escalate_performer, which were selected through wf_exception's ids a few
                // calls earlier.
                int_retval = wf_exception(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                int_retval = wf_instance_form(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                int_retval = wf_deadline(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                int_retval = wf_instance_parameter(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                int_retval = wf_instance_prvform(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                int_retval = wf_workitem_form(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                // The three history helpers that follow, wf_witem_his_form, wf_participant_history
                // and wf_transition_history, run before wf_workitem_history, whose rows the first
                // two use as their filter.
                int_retval = wf_witem_his_form(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                int_retval = wf_participant_history(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                int_retval = wf_transition_history(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                int_retval = wf_workitem_history(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                int_retval = wf_participant(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                int_retval = wf_transition_condition(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                // wf_transition runs after wf_transition_condition, which selected its rows
                // through wf_transition's transition_instance_id.
                int_retval = wf_transition(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                int_retval = wf_subflows(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                int_retval = wf_workitem(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                // wf_instance comes near the end, after all the tables filtered through its
                // instance ids. The order of these calls is the order of the Table elements in the
                // output.
                int_retval = wf_instance(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                // wf_formdatalink is filtered by the package id directly, not through instances.
                int_retval = wf_formdatalink(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                // The package's own wf_package row is written last, as a full select * copy,
                // separate from the column subset that load reads.
                int_retval = wf_package(ref str_builder);
                if (int_retval != 0)
                    return int_retval;
                // Closes the root element, copies the text out and empties the builder.
                str_builder.Append("</Object>");
                str_xml = Convert.ToString(str_builder);
                str_builder.Remove(0, str_builder.Length);
                str_builder = null;

            }
            catch (Exception ex)
            {
                // Each helper catches its own exceptions, so this handler covers only the opening
                // Append and the final assembly. In that case int_retval holds the code of the
                // last helper that ran.
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.export", "");
            }
            return int_retval;
        }


        /// <summary>
        /// Exports wf_mailto rows two levels below the package: wf_mailto to wf_mail by
        /// mail_instance_id, then wf_mail to wf_instance by instance_id. Like every helper here, it
        /// returns GetDataSet's code on failure, returns 0 and appends nothing when no rows match,
        /// and otherwise returns getdataset_itemxml's code after appending.
        /// </summary>
        private int wf_mailto(ref StringBuilder obj_sb)
        {
            // This local hides the obj_dataset field, so the helper works on its own result and
            // leaves the loaded package row untouched.
            DataSet obj_dataset = null;
            string str_query = "";
            string str_xml = "";
            int int_retval = -1;

            try
            {
                // The package id comes from the id property, which holds the package_id value read
                // back by load.
                str_query = "select * from " + obj_db.datadb + "wf_mailto " + obj_db.nolock + " where mail_instance_id in (select mail_instance_id from " + obj_db.datadb + "wf_mail " +
                             obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id='" + id + "'))";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                // A failed query returns its code straight away, and export then stops.
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    // A table with no matching rows produces no Table element at all rather than
                    // an empty one, so a reader of the XML must treat a missing section as zero
                    // rows.
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        // The conversion's code becomes this helper's result, but the Table
                        // element is appended whatever that code is.
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_mailto\">" + str_xml + "</Table>");
                    }
                    // The local dataset is cleared and disposed on both the empty and the
                    // non-empty path before the reference is dropped.
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                // The failing query text is logged with the exception. The method then returns -1
                // if the exception came before GetDataSet returned, or the last code it had set.
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_mailto", str_query);
            }
            return int_retval;
        }

        /// <summary>
        /// Exports wf_mail rows whose instance_id belongs to any wf_instance of this package. It is
        /// one level below the instance, and wf_mailto, exported before it, hangs beneath it.
        /// </summary>
        private int wf_mail(ref StringBuilder obj_sb)
        {
            DataSet obj_dataset = null;
            string str_query = "";
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.datadb + "wf_mail " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " +
                            obj_db.nolock + " where package_id='" + id + "')";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_mail\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_mail", str_query);
            }
            return int_retval;
        }
        /// <summary>
        /// Exports wf_application_parameter rows by walking wf_application's
        /// application_instance_id back to the package's instances, which is two subquery levels,
        /// both in datadb.
        /// </summary>
        private int wf_application_parameter(ref StringBuilder obj_sb)
        {
            DataSet obj_dataset = null;
            string str_query = "";
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.datadb + "wf_application_parameter " + obj_db.nolock + " where application_instance_id in (select application_instance_id " +
                            " from " + obj_db.datadb + "wf_application " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock +
                            " where package_id='" + id + "'))";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_application_parameter\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_application_parameter", str_query);
            }
            return int_retval;
        }

        /// <summary>
        /// Exports wf_workitem_tools rows whose workitem_id belongs to a wf_workitem of one of the
        /// package's instances. It uses the same workitem chain as wf_deadline, wf_workitem_form,
        /// wf_participant and wf_subflows.
        /// </summary>
        private int wf_workitem_tools(ref StringBuilder obj_sb)
        {
            DataSet obj_dataset = null;
            string str_query = "";
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.datadb + "wf_workitem_tools " + obj_db.nolock + " where workitem_id in (select workitem_id from " + obj_db.datadb +
                            "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock +
                            " where package_id='" + id + "'))";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_workitem_tools\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_workitem_tools", str_query);
            }
            return int_retval;
        }
        /// <summary>
        /// Exports deadline history kept in the logdb database. The outer table is prefixed with
        /// logdb and the instance subquery with datadb, so both prefixes on obj_db must point at
        /// reachable databases.
        /// </summary>
        private int wf_deadline_history(ref StringBuilder obj_sb)
        {
            DataSet obj_dataset = null;
            string str_query = "";
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.logdb + "wf_deadline_history " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb +
                            "wf_instance " + obj_db.nolock + " where package_id='" + id + "')";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_deadline_history\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_deadline_history", str_query);
            }
            return int_retval;
        }

        /// <summary>
        /// Exports wf_instance_transition rows filtered directly by the package's instance ids, one
        /// subquery level deep.
        /// </summary>
        private int wf_instance_transition(ref StringBuilder obj_sb)
        {
            DataSet obj_dataset = null;
            string str_query = "";
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.datadb + "wf_instance_transition " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb +
                            "wf_instance " + obj_db.nolock + " where package_id='" + id + "')";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_instance_transition\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_instance_transition", str_query);
            }
            return int_retval;
        }
        /// <summary>
        /// Exports the wf_application rows of the package's instances. Their
        /// application_instance_id values are the key that wf_application_parameter used earlier.
        /// </summary>
        private int wf_application(ref StringBuilder obj_sb)
        {
            DataSet obj_dataset = null;
            string str_query = "";
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.datadb + "wf_application " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb +
                            "wf_instance " + obj_db.nolock + " where package_id='" + id + "')";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_application\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_application", str_query);
            }
            return int_retval;
        }
        /// <summary>
        /// Exports wf_exception_mail rows by walking wf_exception's exception_instance_id back to
        /// the package's instances, two subquery levels in datadb.
        /// </summary>
        private int wf_exception_mail(ref StringBuilder obj_sb)
        {
            string str_query = "";
            DataSet obj_dataset = null;
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.datadb + "wf_exception_mail " + obj_db.nolock + " where exception_instance_id in (select exception_instance_id from " + obj_db.datadb +
                            "wf_exception " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id='" + id + "'))";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_exception_mail\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_exception_mail", str_query);
            }
            return int_retval;
        }

        /// <summary>
        /// Exports wf_escalate_performer rows through the same wf_exception chain as
        /// wf_exception_mail, keyed by exception_instance_id.
        /// </summary>
        private int wf_escalate_performer(ref StringBuilder obj_sb)
        {
            string str_query = "";
            DataSet obj_dataset = null;
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.datadb + "wf_escalate_performer " + obj_db.nolock + " where exception_instance_id in (select exception_instance_id from " + obj_db.datadb +
                            "wf_exception " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id='" + id + "'))";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_escalate_performer\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_escalate_performer", str_query);
            }
            return int_retval;
        }
        /// <summary>
        /// Exports the wf_exception rows of the package's instances. These are the parents of the
        /// mail and escalation rows written earlier.
        /// </summary>
        private int wf_exception(ref StringBuilder obj_sb)
        {
            string str_query = "";
            DataSet obj_dataset = null;
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.datadb + "wf_exception " + obj_db.nolock + " where instance_id in (select instance_id from " +
                            obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id='" + id + "')";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_exception\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_exception", str_query);
            }
            return int_retval;
        }
        /// <summary>
        /// Exports wf_instance_form rows filtered directly by the package's instance ids.
        /// </summary>
        private int wf_instance_form(ref StringBuilder obj_sb)
        {
            string str_query = "";
            DataSet obj_dataset = null;
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.datadb + "wf_instance_form " + obj_db.nolock + " where instance_id in (select instance_id from " +
                            obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id='" + id + "')";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_instance_form\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_instance_form", str_query);
            }
            return int_retval;
        }


        /// <summary>
        /// Exports wf_deadline rows from datadb through the workitem chain. The matching history,
        /// by contrast, is read from logdb and keyed by instance.
        /// </summary>
        private int wf_deadline(ref StringBuilder obj_sb)
        {
            string str_query = "";
            DataSet obj_dataset = null;
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.datadb + "wf_deadline " + obj_db.nolock + " where workitem_id in (select workitem_id from " + obj_db.datadb +
                    "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id='" + id + "'))";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_deadline\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_deadline", str_query);
            }
            return int_retval;
        }

        /// <summary>
        /// Exports wf_instance_parameter rows filtered directly by the package's instance ids.
        /// </summary>
        private int wf_instance_parameter(ref StringBuilder obj_sb)
        {
            string str_query = "";
            DataSet obj_dataset = null;
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.datadb + "wf_instance_parameter " + obj_db.nolock + " where instance_id in (select instance_id from " +
                            obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id='" + id + "')";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_instance_parameter\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_instance_parameter", str_query);
            }
            return int_retval;
        }
        /// <summary>
        /// Exports wf_instance_prvform rows filtered directly by the package's instance ids, with
        /// the same single-level filter as wf_instance_form.
        /// </summary>
        private int wf_instance_prvform(ref StringBuilder obj_sb)
        {
            string str_query = "";
            DataSet obj_dataset = null;
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.datadb + "wf_instance_prvform " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb +
                            "wf_instance " + obj_db.nolock + " where package_id='" + id + "')";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_instance_prvform\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_instance_prvform", str_query);
            }
            return int_retval;
        }
        /// <summary>
        /// Exports wf_workitem_form rows whose workitem_id belongs to one of the package's work
        /// items.
        /// </summary>
        private int wf_workitem_form(ref StringBuilder obj_sb)
        {
            string str_query = "";
            DataSet obj_dataset = null;
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.datadb + "wf_workitem_form " + obj_db.nolock + " where workitem_id in (select workitem_id from " + obj_db.datadb +
                    "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id='" + id + "'))";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_workitem_form\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_workitem_form", str_query);
            }
            return int_retval;
        }

        /// <summary>
        /// Selects wf_workitem_replicate rows through the workitem chain and appends them as a
        /// Table element named wf_workitem_replicate, following the same return rules as the other
        /// helpers.
        /// </summary>
        private int wf_workitem_replicate(ref StringBuilder obj_sb)
        {
            string str_query = "";
            DataSet obj_dataset = null;
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.datadb + "wf_workitem_replicate " + obj_db.nolock + " where workitem_id in (select workitem_id from " + obj_db.datadb +
                    "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id='" + id + "'))";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_workitem_replicate\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_workitem_replicate", str_query);
            }
            return int_retval;
        }
        /// <summary>
        /// Selects wf_workitem_dis_param rows through the workitem chain and appends them as a
        /// Table element named wf_workitem_dis_param.
        /// </summary>
        private int wf_workitem_dis_param(ref StringBuilder obj_sb)
        {
            string str_query = "";
            DataSet obj_dataset = null;
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.datadb + "wf_workitem_dis_param " + obj_db.nolock + " where workitem_id in (select workitem_id from " + obj_db.datadb +
                    "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id='" + id + "'))";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_workitem_dis_param\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_workitem_dis_param", str_query);
            }
            return int_retval;
        }
        /// <summary>
        /// Exports work item history forms. It returns 0 with no section when the package has no
        /// workitem history rows in logdb.
        /// </summary>
        private int wf_witem_his_form(ref StringBuilder obj_sb)
        {
            string str_query = "";
            DataSet obj_dataset = null;
            string str_xml = "";
            int int_retval = -1;

            try
            {
                // History forms are read from logdb and filtered through wf_workitem_history in
                // logdb, which is exported as its own section later.
                str_query = "select * from " + obj_db.logdb + "wf_witem_his_form " + obj_db.nolock + " where workitem_history_id in (select workitem_history_id from " + obj_db.logdb +
                    "wf_workitem_history " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id='" + id + "'))";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_witem_his_form\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_witem_his_form", str_query);
            }
            return int_retval;
        }

        /// <summary>
        /// Exports participant history from logdb, keyed by workitem_history_id through the same
        /// history table as wf_witem_his_form.
        /// </summary>
        private int wf_participant_history(ref StringBuilder obj_sb)
        {
            string str_query = "";
            DataSet obj_dataset = null;
            string str_xml = "";
            int int_retval = -1;

            try
            {
                // Also read from logdb and filtered through wf_workitem_history in logdb.
                str_query = "select * from " + obj_db.logdb + "wf_participant_history " + obj_db.nolock + " where workitem_history_id in (select workitem_history_id from " + obj_db.logdb +
                            "wf_workitem_history " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id='" + id + "'))";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_participant_history\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_participant_history", str_query);
            }
            return int_retval;
        }

        /// <summary>
        /// Exports transition history from logdb, keyed directly by instance_id, with the instance
        /// ids taken from datadb.
        /// </summary>
        private int wf_transition_history(ref StringBuilder obj_sb)
        {
            string str_query = "";
            DataSet obj_dataset = null;
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.logdb + "wf_transition_history " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " +
                    obj_db.nolock + " where package_id='" + id + "')";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_transition_history\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_transition_history", str_query);
            }
            return int_retval;
        }
        /// <summary>
        /// Exports the work item history rows themselves, from logdb, filtered by the package's
        /// instance ids taken from datadb.
        /// </summary>
        private int wf_workitem_history(ref StringBuilder obj_sb)
        {
            string str_query = "";
            DataSet obj_dataset = null;
            string str_xml = "";
            int int_retval = -1;

            try
            {
                // wf_workitem_history is read from logdb, as are the two tables keyed by it,
                // wf_witem_his_form and wf_participant_history.
                str_query = "select * from " + obj_db.logdb + "wf_workitem_history " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " +
                    obj_db.nolock + " where package_id='" + id + "')";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_workitem_history\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_workitem_history", str_query);
            }
            return int_retval;
        }

        /// <summary>
        /// Exports wf_participant rows whose workitem_id belongs to one of the package's work
        /// items.
        /// </summary>
        private int wf_participant(ref StringBuilder obj_sb)
        {
            string str_query = "";
            DataSet obj_dataset = null;
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.datadb + "wf_participant " + obj_db.nolock + " where workitem_id in (select workitem_id from " + obj_db.datadb +
                    "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id='" + id + "'))";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_participant\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_participant", str_query);
            }
            return int_retval;
        }

        /// <summary>
        /// Exports transition conditions by walking wf_transition's transition_instance_id back to
        /// the package's instances, two subquery levels deep.
        /// </summary>
        private int wf_transition_condition(ref StringBuilder obj_sb)
        {
            string str_query = "";
            DataSet obj_dataset = null;
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.datadb + "wf_transition_condition " + obj_db.nolock + " where transition_instance_id in (select transition_instance_id " +
                            "from " + obj_db.datadb + "wf_transition " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock +
                            " where package_id='" + id + "'))";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_transition_condition\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_transition_condition", str_query);
            }
            return int_retval;
        }

        /// <summary>
        /// Exports the wf_transition rows of the package's instances, one subquery level deep.
        /// </summary>
        private int wf_transition(ref StringBuilder obj_sb)
        {
            string str_query = "";
            DataSet obj_dataset = null;
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.datadb + "wf_transition " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock +
                    " where package_id='" + id + "')";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_transition\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_transition", str_query);
            }

            return int_retval;
        }

        /// <summary>
        /// Selects wf_scripts rows through the workitem chain and appends them as a Table element
        /// named wf_scripts, with the same return codes as the other helpers.
        /// </summary>
        private int wf_scripts(ref StringBuilder obj_sb)
        {
            string str_query = "";
            DataSet obj_dataset = null;
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.datadb + "wf_scripts " + obj_db.nolock + " where workitem_id in (select workitem_id from " + obj_db.datadb +
                    "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id='" + id + "'))";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_scripts\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_scripts", str_query);
            }
            return int_retval;
        }

        /// <summary>
        /// Exports wf_subflows rows whose workitem_id belongs to one of the package's work items.
        /// </summary>
        private int wf_subflows(ref StringBuilder obj_sb)
        {
            string str_query = "";
            DataSet obj_dataset = null;
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.datadb + "wf_subflows " + obj_db.nolock + " where workitem_id in (select workitem_id from " + obj_db.datadb + "wf_workitem " + obj_db.nolock +
                            " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id='" + id + "'))";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_subflows\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_subflows", str_query);
            }
            return int_retval;
        }

        /// <summary>
        /// Exports the package's work items, filtered by instance id. Their workitem_id values are
        /// the key behind every workitem-chained table exported before them.
        /// </summary>
        private int wf_workitem(ref StringBuilder obj_sb)
        {
            string str_query = "";
            DataSet obj_dataset = null;
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.datadb + "wf_workitem " + obj_db.nolock + " where instance_id in (select instance_id from " + obj_db.datadb + "wf_instance " + obj_db.nolock +
                    " where package_id='" + id + "')";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_workitem\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_workitem", str_query);
            }
            return int_retval;
        }

        /// <summary>
        /// Exports every wf_instance row whose package_id equals the loaded id. This is the one
        /// table the instance-keyed helpers all filter through.
        /// </summary>
        private int wf_instance(ref StringBuilder obj_sb)
        {
            string str_query = "";
            DataSet obj_dataset = null;
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.datadb + "wf_instance " + obj_db.nolock + " where package_id='" + id + "'";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_instance\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_instance", str_query);
            }
            return int_retval;
        }
        /// <summary>
        /// Exports wf_formdatalink rows tied to the package itself by item_id together with
        /// item_type 1. Its errors are logged under a source name ending in wf_formdatalink1.
        /// </summary>
        private int wf_formdatalink(ref StringBuilder obj_sb)
        {
            string str_query = "";
            DataSet obj_dataset = null;
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.datadb + "wf_formdatalink " + obj_db.nolock + " where item_id='" + id + "' and item_type=1";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_formdatalink\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_formdatalink1", str_query);
            }
            return int_retval;
        }
        /// <summary>
        /// Exports the package's own wf_package row with every column, unlike load, which reads
        /// only the columns the properties need.
        /// </summary>
        private int wf_package(ref StringBuilder obj_sb)
        {
            string str_query = "";
            DataSet obj_dataset = null;
            string str_xml = "";
            int int_retval = -1;

            try
            {
                str_query = "select * from " + obj_db.datadb + "wf_package " + obj_db.nolock + " where package_id='" + id + "'";
                int_retval = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_retval != 0)
                    return int_retval;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        int_retval = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                        obj_sb.Append("<Table name=\"wf_package\">" + str_xml + "</Table>");
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.packageexport.wf_package", str_query);
            }
            return int_retval;
        }
        #endregion

        #region Dispose Object
        /// <summary>
        /// Managed cleanup runs only when disposedStatus is true and only once. The database object
        /// and the user are released by reference but not disposed, since the caller supplies them.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    if (getpageconfig != null)
                        getpageconfig.Dispose();
                    obj_user = null;
                    obj_db = null;
                    // The loaded dataset belongs to this object, so it is cleared and disposed
                    // here when load produced one.
                    if (obj_dataset != null)
                    {
                        obj_dataset.Clear();
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    // IsDisposed is set only on this path, so any later call to Dispose returns
                    // without doing anything.
                    IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Runs managed cleanup and then removes this object from the finalization queue, so the
        /// finalizer does not run afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The finalizer passes false, which skips every step in Dispose(bool), so an object that
        /// is never disposed releases nothing itself.
        /// </summary>
        ~packageexport()
        {
            Dispose(false);
        }
        #endregion
    }
}
