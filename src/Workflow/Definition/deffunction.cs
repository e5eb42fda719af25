using System;
using System.Data;
using System.Data.OleDb;
using System.Xml;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Workflow.Definition
{
    /// <summary>
    /// The one definition document (the XPDL Package kept in wf_definition.definition_xml) that
    /// every definition wrapper of a definition shares: set db, loggedinuser, definitionid (and
    /// versionno for a stored version), then call loaddefinition. Edits made through it stay in
    /// memory until definition_savexml. It also writes the published definition's rows, which
    /// defsavedefinition calls inside one transaction: the def_add*/activity_* calls fill the
    /// definition's current tables (wf_definition_*, wf_def_*), and def_saveversion copies the kinds
    /// the running engine reads by version into the wf_defver_* tables.
    /// </summary>
    public class deffunction : IDisposable
    {
        /// <summary>
        /// Used for every statement. Its configdb and defaultdb text is put in front of each table
        /// name, and its nolock and rowlock text is put right after it.
        /// </summary>
        private karomidb obj_db;
        private user obj_user;
        /// <summary>
        /// Key of the wf_definition row. It is always bound as a parameter and never pasted into
        /// the SQL.
        /// </summary>
        private string str_definitionid = "";
        private int int_versionno;
        /// <summary>
        /// The shared document. It stays null until a load succeeds, and every XPath helper finds
        /// nothing while it is null.
        /// </summary>
        private XmlDocument obj_document;
        /// <summary>
        /// Set by the first Dispose(true), so any later call does nothing.
        /// </summary>
        private bool IsDisposed;

        public karomidb db { get { return obj_db; } set { obj_db = value; } }
        public user loggedinuser { get { return obj_user; } set { obj_user = value; } }
        public string definitionid { get { return str_definitionid; } set { str_definitionid = value; } }
        /// <summary>0 (the default) is the definition being edited; a higher number is that stored version.</summary>
        public int versionno { get { return int_versionno; } set { int_versionno = value; } }

        #region definition document
        /// <summary>
        /// Reads the definition's XML and makes it the shared document. Returns 0 when a document
        /// was loaded, and -1 when the row or its XML is missing.
        /// </summary>
        public int loaddefinition()
        {
            DataSet obj_dataset = null;
            int int_return = -1;
            try
            {
                // A stored version is looked up by definition and version number in
                // wf_definition_version, the table def_saveversion fills. Otherwise the editable
                // wf_definition row is read.
                if (int_versionno > 0)
                    int_return = read("select definition_xml from " + obj_db.configdb + "wf_definition_version" + obj_db.nolock + "where definition_id=? and version_no=?", out obj_dataset, str_definitionid, int_versionno);
                else
                    int_return = read("select definition_xml from " + obj_db.configdb + "wf_definition" + obj_db.nolock + "where definition_id=?", out obj_dataset, str_definitionid);
                // A query that succeeds but returns no row still gives -1, and a row whose XML is
                // empty is rejected by loadxml.
                if (int_return == 0)
                    int_return = obj_dataset.Tables[0].Rows.Count > 0 ? loadxml(obj_dataset.Tables[0].Rows[0][0].ToString()) : -1;
            }
            catch (Exception e)
            {
                // Malformed XML makes LoadXml throw and ends up here. loadxml assigns only after a
                // successful parse, so any document loaded earlier stays in place.
                obj_db.logerror(e, "Fendetec.Workflow.Definition.deffunction.loaddefinition", "");
                int_return = -1;
            }
            // The dataset is disposed on every path. After a caught failure read has left it null,
            // so the test skips it.
            if (obj_dataset != null) obj_dataset.Dispose();
            return int_return;
        }

        private int loadxml(string str_xml)
        {
            // Empty or null input returns -1 before any document is built, so the current one is
            // left untouched.
            if (str_xml == null || str_xml == "") return -1;
            XmlDocument obj_xml = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched.
            obj_xml.XmlResolver = null;
            obj_xml.LoadXml(str_xml);
            // Assigned only after LoadXml succeeds, so a parse error never leaves a half-loaded
            // document shared with the wrappers.
            obj_document = obj_xml;
            return 0;
        }

        /// <summary>Writes the shared document back to wf_definition. -1 when none is loaded.</summary>
        public int definition_savexml()
        {
            if (obj_document == null) return -1;
            // The whole document is serialised with OuterXml and bound as one parameter, so every
            // in-memory edit made since the load is written in this single update.
            return run("update " + obj_db.configdb + "wf_definition" + obj_db.rowlock + "set definition_xml=? where definition_id=?", obj_document.OuterXml, str_definitionid);
        }

        /// <summary>Replaces the shared document by str_xml and writes it back.</summary>
        public int definition_save_xmlstring(string str_xml)
        {
            try
            {
                // The shared document is replaced before the write. If the update then fails,
                // memory already holds str_xml while the row keeps its old XML.
                if (loadxml(str_xml) != 0) return -1;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Workflow.Definition.deffunction.definition_save_xmlstring", "");
                return -1;
            }
            return definition_savexml();
        }

        // Absolute XPath on the shared document; nothing is found before loaddefinition.
        public void getxmlnode(string str_xpath, out XmlNode obj_node)
        {
            xmlutil.getnode(null, obj_document, str_xpath, out obj_node);
        }

        public void parsexml_collection(string str_xpath, out XmlNodeList obj_nodes)
        {
            // This overload checks for a missing document itself and gives a null list rather than
            // an empty one, so callers must test the result for null.
            obj_nodes = obj_document == null ? null : obj_document.SelectNodes(str_xpath);
        }

        // Paths relative to a node of the document. A null node finds nothing.
        public void getxmlnode(ref XmlNode obj_parent, string str_xpath, out XmlNode obj_node)
        {
            xmlutil.getnode(null, obj_parent, str_xpath, out obj_node);
        }

        /// <summary>
        /// Does the same lookup as the relative getxmlnode overload.
        /// </summary>
        public void getelement(ref XmlNode obj_parent, string str_xpath, out XmlNode obj_node)
        {
            xmlutil.getnode(null, obj_parent, str_xpath, out obj_node);
        }

        public void getxmlnodelist(ref XmlNode obj_parent, string str_xpath, out XmlNodeList obj_nodes)
        {
            // SelectNodes evaluates str_xpath relative to obj_parent. A null parent gives null,
            // not an empty list.
            obj_nodes = obj_parent == null ? null : obj_parent.SelectNodes(str_xpath);
        }

        public void getelementcol(ref XmlNode obj_parent, string str_xpath, out XmlNodeList obj_nodes)
        {
            // Delegates to getxmlnodelist, so a null parent also gives null here.
            getxmlnodelist(ref obj_parent, str_xpath, out obj_nodes);
        }

        /// <summary>Appends the element str_xml under obj_parent and returns it.</summary>
        public void addelement(ref XmlNode obj_parent, string str_xml, out XmlNode obj_node)
        {
            // The empty XPath and false mean xmlutil.appendnode makes no existence check, so each
            // call appends another copy of str_xml.
            xmlutil.appendnode(null, obj_parent, str_xml, "", false, out obj_node);
        }

        /// <summary>Returns the first node at str_xpath, appending str_xml only when there is none.</summary>
        public void addelement_ifnotexists(ref XmlNode obj_parent, string str_xpath, string str_xml, out XmlNode obj_node)
        {
            // Passing true makes appendnode look for str_xpath first. defexternal relies on this
            // to keep one ExternalReference per application.
            xmlutil.appendnode(null, obj_parent, str_xml, str_xpath, true, out obj_node);
        }

        public void appendnode(ref XmlNode obj_parent, string str_xml, string str_xpath, bool bool_checkifexists, out XmlNode obj_node)
        {
            // General form of addelement and addelement_ifnotexists, where the caller decides
            // whether the check at str_xpath happens.
            xmlutil.appendnode(null, obj_parent, str_xml, str_xpath, bool_checkifexists, out obj_node);
        }

        public void deletenode(ref XmlNode obj_parent, string str_xpath)
        {
            // A null parent is skipped here instead of being passed on to xmlutil.
            if (obj_parent != null) xmlutil.deletenode(null, obj_parent, str_xpath);
        }

        /// <summary>True when a node at str_xpath (an attribute path such as DataField/@Id) has the value str_value.</summary>
        public bool attributeexist_byvalue(ref XmlNode obj_parent, string str_xpath, string str_value)
        {
            // Node.Value is compared exactly, with case kept and nothing trimmed. For attribute
            // nodes it is the attribute text, so DataField/@Id with "P1" is true only when some
            // DataField has Id="P1". Element nodes have a null Value.
            if (obj_parent != null)
                foreach (XmlNode obj_node in obj_parent.SelectNodes(str_xpath))
                    if (obj_node.Value == str_value) return true;
            return false;
        }
        #endregion

        #region readers
        /// <summary>
        /// The system parameters of the object type (9001 for workflow) whose param_type is in the
        /// comma-separated str_types; columns: name, data type, module.
        /// </summary>
        public int getsystemparameters(string str_objecttype, string str_types, out DataSet obj_dataset)
        {
            object[] obj_values;
            // inlist puts the object type first in obj_values and returns one placeholder per
            // type. For ("9001", "1, 2") the values are 9001, 1 and 2, and the SQL reads
            // object_type=? and param_type in (?,?).
            string str_in = inlist(str_types, str_objecttype, out obj_values);
            return read("select parameter_id,parameter_datatype,param_module from " + obj_db.defaultdb + "portal_sys_parameters" + obj_db.nolock + "where object_type=? and param_type in (" + str_in + ")", out obj_dataset, obj_values);
        }

        /// <summary>The parameters of a form version; columns: name, data type, repeating parent (empty when single).</summary>
        public int getformparameters(string str_formid, out DataSet obj_dataset)
        {
            // form_version_id is bound as a parameter. An unknown id gives an empty table, not an
            // error.
            return read("select parameter_id,parameter_datatype,parent from " + obj_db.configdb + "form_parameter" + obj_db.nolock + "where form_version_id=?", out obj_dataset, str_formid);
        }

        /// <summary>bool_exists tells whether the form version named in the definition still exists.</summary>
        public int check_form(string str_formid, out bool bool_exists)
        {
            DataSet obj_dataset;
            int int_return = read("select version_id from " + obj_db.configdb + "form_version" + obj_db.nolock + "where version_id=?", out obj_dataset, str_formid);
            // bool_exists is false both when the query fails and when no row comes back. Only the
            // return value tells these two cases apart.
            bool_exists = int_return == 0 && obj_dataset.Tables[0].Rows.Count > 0;
            if (obj_dataset != null) obj_dataset.Dispose();
            return int_return;
        }

        /// <summary>
        /// The start model of a process: one instance per form of str_formids, a list of quoted
        /// form version ids as 'A','B'.
        /// </summary>
        public int get_process_model(string str_formids, out string str_model)
        {
            DataSet obj_dataset = null;
            object[] obj_values;
            str_model = "<model>";
            int int_return = 0;
            // inlist strips the quotes, so "'A','B'" binds A and B. str_first is null, so no value
            // comes before them.
            string str_in = inlist(str_formids, null, out obj_values);
            // With no ids no query runs, and the result is the bare "<model></model>" with return
            // value 0.
            if (obj_values.Length > 0)
                int_return = read("select form_version.form_model,form_master.form_name from " + obj_db.configdb + "form_version form_version" + obj_db.nolock + "inner join " + obj_db.configdb + "form_master form_master" + obj_db.nolock + "on form_version.version_id in (" + str_in + ") and form_version.form_id=form_master.form_id", out obj_dataset, obj_values);
            if (obj_dataset != null)
            {
                // Each row adds one instance built from the form's model and the master form's
                // name, in the order the join returns the rows.
                foreach (DataRow obj_row in obj_dataset.Tables[0].Rows)
                    str_model += glbfunctions.getinstancexml(obj_row[0].ToString(), obj_row[1].ToString(), "", true);
                obj_dataset.Dispose();
            }
            str_model += "</model>";
            return int_return;
        }

        /// <summary>
        /// The activities or groups an activity follows, comma-separated, as defcalculate recorded
        /// them in wf_definition_dependson.
        /// </summary>
        public string get_depends_on(string str_processid, string str_activityid)
        {
            DataSet obj_dataset;
            string str_value = "";
            // Parent ids are joined in row order, so two rows G1 and A2 give "G1,A2". A failed
            // read or no rows gives "".
            if (read("select parent_id from " + obj_db.configdb + "wf_definition_dependson" + obj_db.nolock + "where process_id=? and child_id=?", out obj_dataset, str_processid, str_activityid) == 0)
            {
                foreach (DataRow obj_row in obj_dataset.Tables[0].Rows)
                    str_value += (str_value == "" ? "" : ",") + obj_row[0].ToString();
                obj_dataset.Dispose();
            }
            return str_value;
        }

        /// <summary>
        /// The definition's object type (9001) and its wf_definition row as event data
        /// (&lt;items&gt;&lt;item definition_id=".." .../&gt;&lt;/items&gt;).
        /// </summary>
        public int instancexml(string str_id, out string str_objecttype, out string str_xml)
        {
            DataSet obj_dataset;
            // The object type is set even when the read fails, and str_xml then stays "".
            str_objecttype = wfconstants.OBJECT_WORKFLOW_DEFINITION;
            str_xml = "";
            int int_return = read("select definition_id,definition_name,def_category,definition_creator,definition_version,cur_versionid from " + obj_db.configdb + "wf_definition" + obj_db.nolock + "where definition_id=?", out obj_dataset, str_id);
            if (int_return == 0)
            {
                // getdataset_itemxml turns the selected wf_definition columns into the item XML
                // used as event data.
                obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                obj_dataset.Dispose();
            }
            return int_return;
        }
        #endregion

        #region published definition rows
        // The definition's processes; each scope below takes the definition id as its one value.
        private string processes { get { return "process_id in (select process_id from " + obj_db.configdb + "wf_definition_process where definition_id=?)"; } }

        /// <summary>
        /// Nests processes under a parent table. scope("mail_id", "wf_definition_mail") gives
        /// mail_id in (select mail_id from ...wf_definition_mail where process_id in (select
        /// process_id from ...wf_definition_process where definition_id=?)), which still has just
        /// one ? to bind.
        /// </summary>
        private string scope(string str_key, string str_table)
        {
            return str_key + " in (select " + str_key + " from " + obj_db.configdb + str_table + " where " + processes + ")";
        }

        // Current table, its per-version copy ("" for none), the copied columns, and the scope
        // that selects one definition's rows. Rows keyed on a mail, exception, application or
        // transition come first, so the clear removes them before their parents.
        private string[][] tables
        {
            get
            {
                // A new array is built on each read, so the configdb text current at that moment
                // goes into every statement. wf_definition_process comes last because every other
                // scope selects through it; clearing it earlier would leave the remaining rows
                // unmatched.
                return new string[][] {
                    new string[] { "wf_definition_condition", "", "", scope("transition_id", "wf_definition_transition") },
                    new string[] { "wf_definition_mailto", "wf_defver_mailto", "mail_id,participant_id", scope("mail_id", "wf_definition_mail") },
                    new string[] { "wf_definition_mailcc", "wf_defver_mailcc", "mail_id,participant_id", scope("mail_id", "wf_definition_mail") },
                    new string[] { "wf_definition_attachment", "", "", scope("mail_id", "wf_definition_mail") },
                    new string[] { "wf_definition_escalate_performer", "wf_defver_escalate_performer", "exception_id,participant_id", scope("exception_id", "wf_definition_exception") },
                    new string[] { "wf_definition_exceptionmail", "wf_defver_exceptionmail", "exception_id,mail_id", scope("exception_id", "wf_definition_exception") },
                    new string[] { "wf_definition_appl_parameter", "wf_defver_appl_parameter", "application_id,parameter_id,parameter_mode,parameter_datatype,param_index,ismultiple", scope("application_id", "wf_definition_application") },
                    new string[] { "wf_definition_participant", "wf_defver_participant", "process_id,participant_id,participant_name,participant_type,location_id,participant_description,department_id", processes },
                    new string[] { "wf_definition_mail", "wf_defver_mail", "process_id,mail_id,mail_subject,mail_body", processes },
                    new string[] { "wf_definition_exception", "wf_defver_exception", "process_id,activity_id,exception_id,exception_name,exception_desc", processes },
                    new string[] { "wf_definition_application", "wf_defver_application", "process_id,application_id,application_name,application_description,application_uri,application_namespace,webservice_id", processes },
                    new string[] { "wf_def_activity_dbparameter", "wf_defver_activity_dbparameter", "process_id,activity_id,parameter_id", processes },
                    new string[] { "wf_definition_scripts", "wf_definitionver_scripts", "process_id,activity_id,pre_script_text,pre_script_language,post_script_text,post_script_language,dur_script_text,dur_script_language,post_active_text,post_active_lang", processes },
                    new string[] { "wf_def_activity_replicate", "wf_defver_activity_replicate", "process_id,activity_id,replicate_max,replicate_cond,replicate_lang,parameter,rep_key", processes },
                    new string[] { "wf_definition_parameter", "", "", processes },
                    new string[] { "wf_definition_form", "", "", processes },
                    new string[] { "wf_definition_transition", "", "", processes },
                    new string[] { "wf_definition_deadline", "", "", processes },
                    new string[] { "wf_definition_performer", "", "", processes },
                    new string[] { "wf_definition_subflows", "", "", processes },
                    new string[] { "wf_definition_workflows", "", "", processes },
                    new string[] { "wf_definition_tools", "", "", processes },
                    new string[] { "wf_def_activity_parameter", "", "", processes },
                    new string[] { "wf_def_activity_form", "", "", processes },
                    new string[] { "wf_def_activity_parammap", "", "", processes },
                    new string[] { "wf_definition_activity", "", "", processes },
                    new string[] { "wf_definition_process", "", "", "definition_id=?" } };
            }
        }

        /// <summary>Deletes the definition's current rows, so that the following def_add calls write it afresh.</summary>
        public int def_cleardefinition(string str_id)
        {
            int int_return = 0;
            // Each delete binds str_id once, matching the single ? in its scope. The first failing
            // delete stops the rest, so the later tables, including wf_definition_process, are
            // then left as they were.
            foreach (string[] arr_table in tables)
                if (int_return == 0) int_return = run("delete from " + obj_db.configdb + arr_table[0] + obj_db.rowlock + "where " + arr_table[3], str_id);
            return int_return;
        }

        public int def_savedetail(string str_id, string str_name, string str_category, int int_displaytype)
        {
            // Changes only the descriptive columns. The version number and cur_versionid are left
            // to def_saveversion.
            return run("update " + obj_db.configdb + "wf_definition" + obj_db.rowlock + "set definition_name=?,def_category=?,display_type=? where definition_id=?", str_name, str_category, int_displaytype, str_id);
        }

        /// <summary>
        /// Records version str_versionid: the definition's version number goes up by one, the
        /// document is kept in wf_definition_version under that number, cur_versionid points new
        /// packages at it, and the current rows the engine reads by version are copied.
        /// </summary>
        public int def_saveversion(string str_id, string str_versionid)
        {
            string str_def = obj_db.configdb + "wf_definition";
            // coalesce turns a definition with no version yet from null into 1; otherwise 3
            // becomes 4, for example. cur_versionid is set in the same statement.
            int int_return = run("update " + str_def + obj_db.rowlock + "set definition_version=coalesce(definition_version,0)+1,cur_versionid=? where definition_id=?", str_versionid, str_id);
            if (int_return == 0)
                int_return = run("insert into " + str_def + "_version" + obj_db.rowlock + "(definition_id,version_no,def_versionid,definition_xml) select definition_id,definition_version,?,definition_xml from " + str_def + " where definition_id=?", str_versionid, str_id);
            // Only entries with a per-version table are copied. Each insert puts the version id
            // before the listed columns and reads the current rows through the same scope the
            // clear uses, so the def_add inserts must have run first. A failure at any step skips
            // every later copy.
            foreach (string[] arr_table in tables)
                if (int_return == 0 && arr_table[1] != "")
                    int_return = run("insert into " + obj_db.configdb + arr_table[1] + obj_db.rowlock + "(def_versionid," + arr_table[2] + ") select ?," + arr_table[2] + " from " + obj_db.configdb + arr_table[0] + " where " + arr_table[3], str_versionid, str_id);
            return int_return;
        }

        public int def_addprocess(string str_id, string str_processid, string str_name, int int_type, int int_accesslevel)
        {
            // process_type 2 is a project plan, whose transitions are written by
            // def_process_addtransition.
            return insert("wf_definition_process", "definition_id,process_id,process_name,process_type,access_type", str_id, str_processid, str_name, int_type, int_accesslevel);
        }

        public int def_addparameter(string str_processid, string str_parameterid, int int_mode, int int_datatype, int int_index, int int_type, string str_formid, int int_multiple, int int_dataparam, int int_global, string str_initialvalue, int int_custom)
        {
            return insert("wf_definition_parameter", "process_id,parameter_id,parameter_mode,parameter_datatype,parameter_index,parameter_type,form_version_id,ismultiple,isdataparam,isglobal,initial_value,iscustom", str_processid, str_parameterid, int_mode, int_datatype, int_index, int_type, str_formid, int_multiple, int_dataparam, int_global, str_initialvalue, int_custom);
        }

        public int def_addform(string str_processid, string str_formid, int int_index)
        {
            return insert("wf_definition_form", "process_id,form_version_id,pform_orderid", str_processid, str_formid, int_index);
        }

        public int def_addparticipant(string str_processid, string str_participantid, string str_name, int int_type, string str_location, string str_description, string str_roleparameters)
        {
            return insert("wf_definition_participant", "process_id,participant_id,participant_name,participant_type,location_id,participant_description,department_id", str_processid, str_participantid, str_name, int_type, str_location, str_description, str_roleparameters);
        }

        public int def_addtransition(string str_processid, string str_name, string str_transitionid, string str_from, string str_to, int int_conditiontype, int int_parsetype, string str_displayname, string str_confirmmsg, int int_loopback, string str_url, string str_shapesize, int int_approvaltype, string str_script)
        {
            // hascondition is always inserted as 0, and transit_hascondition sets it to 1 once a
            // condition exists. str_shapesize goes into extended_attr and int_approvaltype into
            // transit_type.
            return insert("wf_definition_transition", "process_id,transition_name,transition_id,from_activity_id,to_activity_id,condition_type,parse_type,display_name,confirm_message,loopback,transit_url,extended_attr,transit_type,transition_script,hascondition", str_processid, str_name, str_transitionid, str_from, str_to, int_conditiontype, int_parsetype, str_displayname, str_confirmmsg, int_loopback, str_url, str_shapesize, int_approvaltype, str_script, 0);
        }

        /// <summary>A transition of a project plan (process type 2): no activities, no conditions.</summary>
        public int def_process_addtransition(string str_processid, string str_name, string str_transitionid, int int_type, int int_index, string str_displayname, string str_confirmmsg)
        {
            // from_activity_id and to_activity_id are not written. loopback and hascondition are
            // both 0, and int_index fills transition_index.
            return insert("wf_definition_transition", "process_id,transition_name,transition_id,transit_type,transition_index,display_name,confirm_message,loopback,hascondition", str_processid, str_name, str_transitionid, int_type, int_index, str_displayname, str_confirmmsg, 0, 0);
        }

        public int def_addcondition(string str_transitionid, string str_expression, string str_operator, int int_index)
        {
            // int_index keeps the order of the conditions of one transition.
            return insert("wf_definition_condition", "transition_id,condition_expression,condition_operator,condition_index", str_transitionid, str_expression, str_operator, int_index);
        }

        public int transit_hascondition(string str_transitionid)
        {
            // Keyed on transition_id alone, so it must run after def_addtransition has inserted
            // the row.
            return run("update " + obj_db.configdb + "wf_definition_transition" + obj_db.rowlock + "set hascondition=1 where transition_id=?", str_transitionid);
        }

        public int def_addactivity(string str_processid, string str_activityid, string str_name, string str_description, int int_type, int int_startmode, int int_finishmode, int int_implementation, int int_limit, int int_durationunit, int int_priority, string str_shapesize, int int_approvaltype, int int_incoming, int int_outgoing, int int_tooltype, int int_maxinstance, int int_milestone, int int_executiontype, int int_isqueue, int int_replicate, int int_dataupdate)
        {
            // The last five columns (hasreadonly, hasdeadline, hasform, ingroup and autocomplete)
            // start at 0, and activity_setproperties sets the first three later. str_shapesize
            // goes into activity_extended_attr and int_approvaltype into participant_action_type.
            return insert("wf_definition_activity", "process_id,activity_id,activity_name,activity_description,activity_type,activity_startmode,activity_endmode,activity_implementation,activity_limit,activity_duration_unit,activity_priority,activity_extended_attr,participant_action_type,activity_join_transition,activity_split_transition,activity_tool_type,max_instance,ismilestone,execution_type,isqueue,isreplicate,data_update,hasreadonly,hasdeadline,hasform,ingroup,autocomplete",
                str_processid, str_activityid, str_name, str_description, int_type, int_startmode, int_finishmode, int_implementation, int_limit, int_durationunit, int_priority, str_shapesize, int_approvaltype, int_incoming, int_outgoing, int_tooltype, int_maxinstance, int_milestone, int_executiontype, int_isqueue, int_replicate, int_dataupdate, 0, 0, 0, 0, 0);
        }

        /// <summary>Marks what an activity holds: 1 parameters (hasreadonly), 2 deadlines, 3 forms.</summary>
        public int activity_setproperties(string str_processid, string str_activityid, int int_property)
        {
            // The column name comes from a fixed set of three, so only it is pasted into the SQL.
            // Any other number returns -1 without touching the database.
            string str_column = int_property == 1 ? "hasreadonly" : int_property == 2 ? "hasdeadline" : int_property == 3 ? "hasform" : null;
            if (str_column == null) return -1;
            return run("update " + obj_db.configdb + "wf_definition_activity" + obj_db.rowlock + "set " + str_column + "=1 where process_id=? and activity_id=?", str_processid, str_activityid);
        }

        public int def_addperformer(string str_processid, string str_activityid, string str_participantid)
        {
            return insert("wf_definition_performer", "process_id,activity_id,participant_id", str_processid, str_activityid, str_participantid);
        }

        public int def_addsubflow(string str_processid, string str_activityid, string str_subflowid, int int_executiontype, int int_sinktype)
        {
            // int_executiontype is stored as subflow_type and int_sinktype as sink_type.
            return insert("wf_definition_subflows", "process_id,activity_id,subflow_process_id,subflow_type,sink_type", str_processid, str_activityid, str_subflowid, int_executiontype, int_sinktype);
        }

        public int def_addworkflow(string str_processid, string str_activityid, string str_workflowid, int int_linkparent)
        {
            // int_linkparent is stored in link_parent.
            return insert("wf_definition_workflows", "process_id,activity_id,workflow_process_id,link_parent", str_processid, str_activityid, str_workflowid, int_linkparent);
        }

        public int def_addapplication(string str_processid, string str_applicationid, string str_name, string str_description, string str_location, string str_namespace, string str_webserviceid)
        {
            // str_location goes into application_uri and str_namespace into application_namespace.
            return insert("wf_definition_application", "process_id,application_id,application_name,application_description,application_uri,application_namespace,webservice_id", str_processid, str_applicationid, str_name, str_description, str_location, str_namespace, str_webserviceid);
        }

        public int def_appl_addparameter(string str_applicationid, string str_parameterid, int int_mode, int int_datatype, int int_index, int int_multiple)
        {
            // These rows are keyed by application_id only. tables reaches them through the
            // application's process when clearing and copying.
            return insert("wf_definition_appl_parameter", "application_id,parameter_id,parameter_mode,parameter_datatype,param_index,ismultiple", str_applicationid, str_parameterid, int_mode, int_datatype, int_index, int_multiple);
        }

        public int activity_addapplication(string str_processid, string str_activityid, string str_applicationid)
        {
            return insert("wf_definition_tools", "process_id,activity_id,application_id", str_processid, str_activityid, str_applicationid);
        }

        public int def_act_add_param_map(string str_processid, string str_activityid, string str_parameterid, string str_formalparameterid, int int_index)
        {
            return insert("wf_def_activity_parammap", "process_id,activity_id,parameter_id,formal_parameter_id,param_index", str_processid, str_activityid, str_parameterid, str_formalparameterid, int_index);
        }

        public int activity_addparameter(string str_processid, string str_activityid, string str_parameterid)
        {
            // wf_def_activity_parameter has no per-version copy in tables, so def_saveversion does
            // not copy these rows.
            return insert("wf_def_activity_parameter", "process_id,activity_id,parameter_id", str_processid, str_activityid, str_parameterid);
        }

        public int activity_adddbparameter(string str_processid, string str_activityid, string str_parameterid)
        {
            // Unlike activity_addparameter's table, this one is copied by def_saveversion into
            // wf_defver_activity_dbparameter.
            return insert("wf_def_activity_dbparameter", "process_id,activity_id,parameter_id", str_processid, str_activityid, str_parameterid);
        }

        public int def_addscripts(string str_processid, string str_activityid, string str_pre, string str_prelanguage, string str_post, string str_postlanguage, string str_during, string str_duringlanguage, string str_postactivation, string str_postactivationlanguage)
        {
            // One row holds all four scripts of the activity (pre, post, during and
            // post-activation), each with its language.
            return insert("wf_definition_scripts", "process_id,activity_id,pre_script_text,pre_script_language,post_script_text,post_script_language,dur_script_text,dur_script_language,post_active_text,post_active_lang", str_processid, str_activityid, str_pre, str_prelanguage, str_post, str_postlanguage, str_during, str_duringlanguage, str_postactivation, str_postactivationlanguage);
        }

        public int def_activity_addform(string str_processid, string str_activityid, string str_formid, int int_updatedb, int int_index)
        {
            // form_orderid keeps the form's position among the activity's forms, and int_updatedb
            // is stored in update_db.
            return insert("wf_def_activity_form", "process_id,activity_id,form_version_id,update_db,form_orderid", str_processid, str_activityid, str_formid, int_updatedb, int_index);
        }

        /// <summary>str_type 1 replicates by the variable str_variable, 2 by the condition script.</summary>
        public int def_activity_replicate(string str_processid, string str_activityid, int int_max, string str_script, string str_language, string str_variable, string str_type)
        {
            // str_type is stored in rep_key and str_variable in parameter, next to the condition
            // script and its language.
            return insert("wf_def_activity_replicate", "process_id,activity_id,replicate_max,replicate_cond,replicate_lang,parameter,rep_key", str_processid, str_activityid, int_max, str_script, str_language, str_variable, str_type);
        }

        public int def_addmail(string str_processid, string str_mailid, string str_subject, string str_body)
        {
            return insert("wf_definition_mail", "process_id,mail_id,mail_subject,mail_body", str_processid, str_mailid, str_subject, str_body);
        }

        public int def_add_mailto(string str_mailid, string str_participantid)
        {
            return insert("wf_definition_mailto", "mail_id,participant_id", str_mailid, str_participantid);
        }

        public int def_add_mailcc(string str_mailid, string str_participantid)
        {
            return insert("wf_definition_mailcc", "mail_id,participant_id", str_mailid, str_participantid);
        }

        public int def_add_attachment(string str_mailid, string str_attachmentid, string str_objectid, string str_objecttype)
        {
            // Attachments are keyed by mail_id. tables clears them before their wf_definition_mail
            // row so that the scope still finds them.
            return insert("wf_definition_attachment", "mail_id,attachment_id,object_id,object_type", str_mailid, str_attachmentid, str_objectid, str_objecttype);
        }

        public int deleteattachments(string str_mailid)
        {
            // Removes every attachment of the mail, keyed by mail_id alone.
            return run("delete from " + obj_db.configdb + "wf_definition_attachment" + obj_db.rowlock + "where mail_id=?", str_mailid);
        }

        public int def_addexception(string str_processid, string str_activityid, string str_exceptionid, string str_name, string str_description)
        {
            // Both the process and the activity id are stored, so one table holds exceptions of
            // processes and of activities.
            return insert("wf_definition_exception", "process_id,activity_id,exception_id,exception_name,exception_desc", str_processid, str_activityid, str_exceptionid, str_name, str_description);
        }

        public int def_exception_escalate(string str_exceptionid, string str_participantid)
        {
            return insert("wf_definition_escalate_performer", "exception_id,participant_id", str_exceptionid, str_participantid);
        }

        public int def_exception_addmail(string str_exceptionid, string str_mailid)
        {
            return insert("wf_definition_exceptionmail", "exception_id,mail_id", str_exceptionid, str_mailid);
        }

        public int def_adddeadline(string str_processid, string str_activityid, string str_deadlineid, string str_exceptionid, string str_name, int int_executiontype, int int_deadlinetype, string str_relative, int int_condition, int int_conditionunit, string str_fixeddate)
        {
            // exception_id names the exception the deadline raises. The date is passed as a string
            // into deadline_fixeddate.
            return insert("wf_definition_deadline", "process_id,activity_id,deadline_id,exception_id,deadline_name,execution_type,deadline_type,deadline_relative,deadline_condition,deadline_condition_unit,deadline_fixeddate", str_processid, str_activityid, str_deadlineid, str_exceptionid, str_name, int_executiontype, int_deadlinetype, str_relative, int_condition, int_conditionunit, str_fixeddate);
        }
        #endregion

        #region database helpers
        private int insert(string str_table, string str_columns, params object[] obj_values)
        {
            // One ? is generated per value, so three values give values (?,?,?). The values bind
            // in the order of the column list, so each caller's arguments must match its column
            // string exactly.
            return run("insert into " + obj_db.configdb + str_table + obj_db.rowlock + "(" + str_columns + ") values (" + string.Join(",", new string('?', obj_values.Length).ToCharArray()) + ")", obj_values);
        }

        /// <summary>
        /// Runs a statement through dbparameters; -1 (and no OleDb object) when the karomidb has no
        /// open connection, or after a logged failure.
        /// </summary>
        private int run(string str_sql, params object[] obj_values)
        {
            // Checked before the try, so a missing connection returns -1 without logging anything.
            if (obj_db.connection == null) return -1;
            try
            {
                // Whatever dbparameters.execute returns is passed on, and the def_* chains treat 0
                // as success.
                return dbparameters.execute(obj_db, str_sql, obj_values);
            }
            catch (Exception e)
            {
                // The failing SQL text is logged with the exception; the bound values are not
                // passed to the log.
                obj_db.logerror(e, "Fendetec.Workflow.Definition.deffunction.run", str_sql);
                return -1;
            }
        }

        private int read(string str_sql, out DataSet obj_dataset, params object[] obj_values)
        {
            // Set before any early return, so callers can test the dataset for null on every path.
            obj_dataset = null;
            if (obj_db.connection == null) return -1;
            try
            {
                return dbparameters.getdataset(obj_db, str_sql, out obj_dataset, obj_values);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Workflow.Definition.deffunction.read", str_sql);
                // Reset in case the dataset was assigned before the exception was thrown.
                obj_dataset = null;
                return -1;
            }
        }

        /// <summary>
        /// "?,?" for a comma-separated list of values (quotes around each are dropped), with
        /// str_first, when given, put before them in obj_values.
        /// </summary>
        private static string inlist(string str_list, string str_first, out object[] obj_values)
        {
            System.Collections.Generic.List<object> obj_list = new System.Collections.Generic.List<object>();
            // str_first is placed ahead of the list but gets no placeholder in the result; the
            // caller writes its own ? for it.
            if (str_first != null) obj_list.Add(str_first);
            string str_in = "";
            foreach (string str_item in (str_list ?? "").Split(','))
            {
                // Blank items, such as those from a trailing comma or an empty list, are skipped,
                // so "1,,2," gives "?,?".
                if (str_item.Trim() == "") continue;
                // Trim and then Trim('\'') remove spaces and the surrounding single quotes, so "
                // 'A' " binds A.
                obj_list.Add(str_item.Trim().Trim('\''));
                str_in += (str_in == "" ? "?" : ",?");
            }
            obj_values = obj_list.ToArray();
            return str_in;
        }
        #endregion

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            // References are released only on the first call with a true argument.
            // str_definitionid and int_versionno are kept, and once obj_document is null every
            // wrapper that shares this instance finds nothing.
            if (!IsDisposed && disposedStatus)
            {
                obj_document = null;
                obj_user = null;
                obj_db = null;
                IsDisposed = true;
            }
        }
    }
}
