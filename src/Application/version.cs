/*
 * Wraps one application version, read from the config database as a single-row DataSet, and runs
 * the operations that hang off it. load, or datarow when a parent set already holds the row, must
 * run first, and db and loggedinuser must be set. Most members then read the version id through
 * ifexists and id and build SQL text with it. Methods return an int status where 0 means success
 * and usually stop at the first nonzero code. Add methods insert rows keyed by the version id and
 * raise events. Export and import methods move views, reports, rules, searches, relationships,
 * dashboards and trees to and from one XML file each, listed in a zip manifest node.
 */
using System;
using System.Xml;
using System.Data;
using System.Collections;
using System.IO;
using System.Text;
using Fendetec.Util;
using Fendetec.Workflow;
using Fendetec.Messaging;
using Fendetec.DMS;
using Fendetec.DMS.SqlStorage;
using Fendetec.Forms;
using Fendetec.Portal;
using Fendetec.Global;
using Fendetec.Security;

namespace Fendetec.Application
{
    /// <summary>
    /// Holds three pieces of state: the database helper, the user, and the one-row version DataSet.
    /// The instance owns the DataSet and disposes it. The db and user references are only cleared
    /// on dispose, never disposed here, because the same objects are handed to every helper this
    /// class creates. Helper objects such as lists, views and reports get the same db and user
    /// assigned before use.
    /// </summary>
    public class version : IDisposable, IFendetecObject
    {
        /// <summary>
        /// this variable will hold karomidb object
        /// </summary>
        private karomidb obj_db;
        /// <summary>
        /// this variable will hold user object
        /// </summary>
        private user obj_user;
        /// <summary>
        /// this variable will hold the version data set
        /// </summary>
        private DataSet obj_dataset;

        /// <summary>
        /// database object
        /// </summary>
        public karomidb db { get { return obj_db; } set { obj_db = value; } }
        /// <summary>
        /// logged in user
        /// </summary>
        public user loggedinuser { get { return obj_user; } set { obj_user = value; } }

        /// <summary>
        /// this method will initialize the dataset
        /// </summary>
        /// <param name="obj_parentdataset"></param>
        /// <param name="obj_row"></param>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Clone copies only the parent's schema, with no rows, so the new set has the same
            // column layout that the index-based getters rely on (id reads column 6, name column 1
            // and so on). A parent set with no tables throws here. The ref parameters are read but
            // never reassigned.
            obj_dataset = obj_parentdataset.Clone();
            // ImportRow copies the one row into the cloned table, so later changes to the parent
            // set do not reach this instance. After this call ifexists is true, provided the row
            // came from a table with the selectedcolumns layout.
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// Set only on the managed Dispose path, so the dataset is cleared and disposed at most
        /// once even if Dispose is called repeatedly.
        /// </summary>
        bool IsDisposed = false;

        /// <summary>
        /// this method will escape a value for use inside a quoted sql literal
        /// </summary>
        /// <param name="str_value"></param>
        /// <returns></returns>
        private static string sqlvalue(string str_value)
        {
            // A null value becomes an empty string instead of throwing. Optional arguments passed
            // through this helper therefore end up as '' inside the statement.
            if (str_value == null)
                return "";
            // Doubling every single quote keeps the value inside the surrounding quotes that the
            // caller adds. For example O'Brien becomes O''Brien, which the server reads back as
            // O'Brien. The helper adds no quotes of its own.
            return str_value.Replace("'", "''");
        }

        /// <summary>
        /// version id
        /// </summary>
        public string id
        {
            // Reads column 6 of the loaded row. Counting the selectedcolumns list from 0 gives
            // appl_master.appl_id 0, appl_name 1, disp_name 2, appl_descr 3, created_Date 4,
            // user_lastname 5, version_id 6 and appl_version.tenant_id 7, so reordering that list
            // breaks every getter. With no row loaded the getter returns null. C# string
            // concatenation treats null as empty, so SQL built from it then compares version_id
            // with ''.
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][6].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// tenant id
        /// </summary>
        public string tenantid
        {
            // Column 7 is the tenant_id of the appl_version table, not of appl_master, because
            // selectedcolumns qualifies it with the appl_version alias.
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][7].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// version name
        /// </summary>
        public string name
        {
            // Column 1 of the selected list, appl_name from appl_master. Null when nothing is
            // loaded.
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// display name
        /// </summary>
        public string displayname
        {
            // Column 2 of the selected list, disp_name from appl_master. Null when nothing is
            // loaded.
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// application id
        /// </summary>
        public string appl_id
        {
            // Column 0, appl_master.appl_id. The load join makes it equal to appl_version.appl_id,
            // so it is the application this version belongs to.
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// this method will retrieve the current application
        /// </summary>
        /// <param name="obj_appl"></param>
        /// <returns></returns>
        public int application(out application obj_appl)
        {
            // Stays -1 with a null application when no version row is loaded, so callers can tell
            // "nothing loaded" apart from a status returned by application.load.
            int int_retval = -1;
            obj_appl = null;
            try
            {
                if (ifexists)
                {
                    // The new application shares this instance's db and user. The caller receives
                    // it through the out parameter and owns it from then on, including disposing
                    // it. It is handed back even when its load returns a nonzero code.
                    obj_appl = new application();
                    obj_appl.db = obj_db;
                    obj_appl.loggedinuser = obj_user;
                    int_retval = obj_appl.load(appl_id);
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and rethrown, so callers see both the log entry and the
                // original exception.
                errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// this method will check if the given object is having a valid dataset or not
        /// </summary>
        public bool ifexists
        {
            // Checked by most methods before they build SQL. It is false when no load or datarow
            // has run, after Dispose has cleared the set, or when load matched no version. The
            // inner check reads Tables[0], so it assumes any set assigned to obj_dataset has at
            // least one table.
            get
            {
                if (obj_dataset != null)
                {
                    // A successful load of an unknown version id gives an empty table rather than
                    // a null set, so the row count and not the null check decides the result in
                    // that case.
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// this method will raise change module event i,e app intelligence event
        /// </summary>
        /// <param name="str_actionid"> action id</param>
        /// <returns></returns>
        public int raisevent(string str_actionid)
        {
            // Builds an event document for this version and hands it to eventms.addevent. It
            // returns 0 on success or the fixed code 221071 when addevent fails. The add and
            // delete methods call it after their SQL succeeds with their own action id, and its
            // result usually becomes their final return value.
            int int_retval = 0;
            bool bool_createchild = false;
            eventms obj_event = null;
            string str_model = "";
            string str_eventxml = "";
            // Row 0 is read without an ifexists check, so a row must be loaded before this call;
            // with an empty table the indexer throws. converttoxform turns that row into the model
            // XML under the name "application".
            xform.converttoxform(obj_dataset.Tables[0].Rows[0], "application", out str_model);
            // The event wraps objectid (this version's id), the fixed objecttype 2108, the
            // caller's action id and the model text inside Event/source. The model string is
            // placed as converttoxform produced it, without further encoding.
            str_eventxml = "<Event><source><objectid>" + id + "</objectid><objecttype>" + "2108" + "</objecttype><actionid>" + str_actionid + "</actionid><model>" + str_model + "</model></source></Event>";
            eventms obj_eventms = new eventms();
            obj_eventms.db = obj_db;
            obj_eventms.loggedinuser = obj_user;
            // The same version id, type 2108 and action id are passed again as separate arguments
            // next to the full XML. addevent returns the created event and a create-child flag
            // through its out parameters.
            int_retval = obj_eventms.addevent("21", id, "2108", str_actionid, 3, "", str_eventxml, out obj_event, out bool_createchild);
            // Any nonzero status from addevent is replaced by 221071, so callers cannot see
            // addevent's own code.
            if (int_retval != 0)
            {
                int_retval = 221071;
                return int_retval;
            }
            // On the success path the returned event and the eventms helper are disposed here, and
            // the method returns 0.
            if (obj_event != null)
                obj_event.Dispose();
            obj_event = null;
            obj_eventms.Dispose();
            obj_eventms = null;
            return int_retval;

        }

        /// <summary>
        /// this property will hold the complete select clause
        /// </summary>
        public string selectedcolumns { get { return "appl_master.appl_id,appl_name,disp_name,appl_descr,created_Date created_Date,user_lastname,version_id,appl_version.tenant_id"; } }

        /// <summary>
        /// this method load object values
        /// </summary>
        /// <param name="str_versionid"></param>
        /// <returns></returns>
        public int load(string str_versionid)
        {
            // Looks up one version by its id. The statement joins appl_master to portal_user,
            // which lives in the session database, on created_by, and to appl_version on appl_id.
            // It then filters by version_id. Because both joins are inner joins, a version whose
            // application has no matching creator row in portal_user yields an empty table, and
            // ifexists stays false.
            string str_sql;
            int int_retval = -1;
            try
            {
                // The column list comes from selectedcolumns, and the getters read those columns
                // by position. The version id goes through sqlvalue, so a null id becomes '' and
                // matches nothing.
                str_sql = " select " + selectedcolumns + " from " + obj_db.configdb + "appl_master appl_master " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on  portal_user.user_kid = appl_master.created_by  inner join " + obj_db.configdb + "appl_version appl_version " + obj_db.nolock + " on appl_version.appl_id = appl_master.appl_id where appl_version.version_id ='" + sqlvalue(str_versionid) + "'";
                // GetDataSet assigns obj_dataset directly, so a second load replaces whatever row
                // was held before. Its status is returned unchanged.
                int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// this method will add modules to the application
        /// </summary>
        /// <param name="str_moduleid"></param>
        /// <returns></returns>
        public int addmodule(string str_moduleid)
        {
            // When no version row is loaded, the outer check fails and the method returns -1
            // without touching the database.
            int int_retval = -1;
            string str_sql = "";
            if (ifexists == true)
            {
                try
                {
                    if (ifexists == false)
                    {
                        return 106;
                    }

                    // Adds one (version_id, module_id) row to appl_master_link. Unlike
                    // addlinkedobject and addobject, no count is taken first, so calling it twice
                    // with the same module asks the database for two rows.
                    str_sql = "insert into " + obj_db.configdb + "appl_master_link " + obj_db.rowlock + " (version_id,module_id) values ('" + id + "','" + sqlvalue(str_moduleid) + "') ";
                    int_retval = obj_db.Execute(str_sql);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                    // The event is raised only after the insert returns 0, and its status becomes
                    // the method's result. If the event fails, the inserted link row stays in
                    // place.
                    int_retval = raisevent("21E0099");
                }
                catch (Exception e)
                {
                    errorlogger.logerror(e);
                    throw;
                }
            }


            return int_retval;
        }

        /// <summary>
        /// this method will add linked object
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="str_objecttype"></param>
        /// <returns></returns>
        public int addlinkedobject(string str_objectid, string str_objecttype)
        {
            // Records an object in appl_linkedparameters for this version, at most once per object
            // id and type pair. A second call with the same pair finds a count of 1, skips the
            // insert, and returns 0 from the count query. No event is raised. A null object id or
            // type throws at Replace; the exception is logged and rethrown. With no version loaded
            // the method returns -1.
            int int_retval = -1;
            string str_sql = "";
            if (ifexists == true)
            {
                try
                {
                    if (ifexists == false)
                    {
                        return 106;
                    }
                    string str_count="";
                   
                    // GetSingleValue reads the first column of the first row, here the count, as a
                    // string into str_count. A nonzero status from the query is returned before
                    // anything is inserted.
                    int_retval = obj_db.GetSingleValue("select count(*) from " + obj_db.configdb + "appl_linkedparameters " + obj_db.nolock + " where version_id='" + id + "' and object_id='" + str_objectid.Replace("'", "''") + "' and object_type='" + str_objecttype.Replace("'", "''") + "'",0, out   str_count);
                    if (int_retval !=0)
                    {
                        return int_retval;
                    }
                    int int_count = 0;
                    // An empty or non-numeric count string is treated as 0, so in that case the
                    // insert is attempted.
                    if (int.TryParse(str_count, out int_count) == false)
                        int_count = 0;
                    if (int_count ==0)

                    {

                        str_sql = "insert into " + obj_db.configdb + "appl_linkedparameters " + obj_db.rowlock + " (version_id,object_id,object_type) values ('" + id + "','" + str_objectid.Replace("'", "''") + "','" + str_objecttype.Replace("'", "''") + "') ";
                        int_retval = obj_db.Execute(str_sql);
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }
                    }
                }
                catch (Exception e)
                {
                    errorlogger.logerror(e);
                    throw;
                }
            }


            return int_retval;
        }

        /// <summary>
        /// this method will return all modules related to the given application
        /// </summary>
        /// <param name="obj_ds"></param>
        /// <returns></returns>
        public int getmodules(out DataSet obj_ds)
        {
            // Returns the module_id column of every appl_master_link row for this version. These
            // are the rows written by addmodule and removed by truncate. With no version loaded
            // the result is -1 and the out set stays null.
            int int_retval = -1;
            obj_ds = null;
            if (ifexists == true)
            {
                try
                {
                    string str_sql = " select module_id from " + obj_db.configdb + "appl_master_link " + obj_db.nolock + " where version_id = '" + id + "'";
                    int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
                }
                catch (Exception e)
                {
                    errorlogger.logerror(e);
                    throw;
                }
            }

            return int_retval;
        }

        /// <summary>
        /// this method will removes module from the application
        /// </summary>
        public void truncate()
        {
            // Deletes every module link of this version, not just one. The Execute status is
            // discarded and no event is raised, so callers cannot tell whether the delete ran.
            // Nothing happens when no version is loaded.
            if (ifexists == true)
            {
                obj_db.Execute("delete from " +obj_db.configdb + "appl_master_link " +obj_db.rowlock + " where version_id = '" + id + "'");
            }
        }

        /// <summary>
        /// this method will add a version
        /// </summary>
        /// <param name="str_applid"></param>
        /// <param name="str_versionid"></param>
        /// <param name="int_version"></param>
        /// <returns></returns>
        public int addversion(string str_applid, string str_versionid, int int_version)
        {
            // Adds a new version row to the application given by str_applid. A version must still
            // be loaded in this instance; otherwise 106 is returned. Only int_version equal to 1
            // inserts a row. Any other value returns the status of the max query, normally 0,
            // without inserting anything.
            string str_sql, str_versionno;
            int int_retval = -1;
            try
            {
                if (ifexists == false)
                {
                    return 106;
                }

                // Reads the highest version_no already stored for the application. The result
                // arrives as a string in str_versionno.
                str_sql = "select max(version_no) from " + obj_db.configdb + "appl_version " + obj_db.nolock + "  where appl_id = '" + sqlvalue(str_applid) + "'";
                int_retval = obj_db.GetSingleValue(str_sql, 0, out str_versionno);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                int int_new;
                if (int_version == 1)
                {
                    // The next number is the current maximum plus one. For example, stored
                    // versions 1, 2 and 3 give 4. Convert.ToInt32 turns a null string into 0,
                    // which gives 1. An empty or non-numeric string throws FormatException, which
                    // is logged and rethrown.
                    int_new = Convert.ToInt32(str_versionno) + 1;
                    // The new version id comes from getuniquenumber for the current user and is
                    // not returned. This instance keeps its loaded row, so the event raised next
                    // carries the id of the version that was already loaded, not of the new one.
                    str_sql = "insert into " +obj_db.configdb + "appl_version " + obj_db.rowlock + " (appl_id,version_no,version_id) values ('" + sqlvalue(str_applid) + "','" + int_new + "','" + glbfunctions.getuniquenumber(obj_user.user_kid) + "')";
                    int_retval = obj_db.Execute(str_sql);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                    int_retval = raisevent("21E0101");
                }
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return int_retval;

        }

        /// <summary>
        /// this method will export objects present in an application version
        /// </summary>
        /// <param name="str_path">path of the xml files</param>
        /// <param name="bool_exportobjects">determines whether to export the associated objects</param>
        /// <param name="obj_zipnode"></param>
        /// <param name="str_xml">xml string</param>
        /// <returns></returns>
        public int exportversionobjects(string str_path, bool bool_exportobjects, XmlNode obj_zipnode, out string str_xml)
        {
            // Builds a Version element for this version. It holds a Modules list, then one element
            // per associated repository, form, workflow definition and email template, then the
            // Linkedobjects list. When bool_exportobjects is true, each associated object is also
            // exported into str_path and the zip node. Every step runs even after an earlier one
            // fails. The last nonzero status wins. Exceptions are logged, not rethrown, and leave
            // str_xml as built so far.
            str_xml = "";
            string str_id = "";
            DataSet obj_ds = null;
            int int_return = -1;
            int int_retval = 0;
            try
            {
                // The id and type attribute values pass through encodexml, so characters such as
                // quotes and ampersands in them do not break the markup.
                str_xml = "<Version " + "id=" + '"' + glbfunctions.encodexml(id) + '"' + " type=" + '"' + glbfunctions.encodexml("2108") + '"' + ">";
                // A failing getmodules only records its code. The export carries on, and the
                // Modules element is left out when no set comes back.
                int_return = getmodules(out obj_ds);

                if (int_return != 0)
                {
                    int_retval = int_return;
                }
                if (obj_ds != null)
                {
                    // The Modules wrapper is written only when at least one module row exists.
                    // Each Module element carries just the module id from column 0.
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        str_xml = str_xml + "<Modules>";
                        for (int int_counter = 0; int_counter < obj_ds.Tables[0].Rows.Count; int_counter++)
                        {
                            str_id = obj_ds.Tables[0].Rows[int_counter][0].ToString();
                            str_xml = str_xml + @"<Module id=" + '"' + glbfunctions.encodexml(str_id) + '"' + "/>";
                        }
                        str_xml = str_xml + "</Modules>";
                    }
                }

                //export repository
                int_return = exportassociated(ref str_xml, bool_exportobjects, "2001", "Repository", str_path, obj_zipnode);
                // The four exportassociated calls above run in the order Repository 2001, Form
                // 1702, Definition 9001, EmailTemplate 2201. This fixes the element order in the
                // output and matches the type list that getactionableobjects returns.
                if (int_return != 0)
                {
                    int_retval = int_return;
                }

                //export forms
                int_return = exportassociated(ref str_xml, bool_exportobjects, "1702", "Form", str_path, obj_zipnode);
                if (int_return != 0)
                {
                    int_retval = int_return;
                }

                //export workflow
                int_return = exportassociated(ref str_xml, bool_exportobjects, "9001", "Definition", str_path, obj_zipnode);
                if (int_return != 0)
                {
                    int_retval = int_return;
                }

                //export emails
                int_return = exportassociated(ref str_xml, bool_exportobjects, "2201", "EmailTemplate", str_path, obj_zipnode);
                if (int_return != 0)
                {
                    int_retval = int_return;
                }
                //export linked objects
                int_return = exportlinkedobjects(ref str_xml, bool_exportobjects, str_path, obj_zipnode);
                // Linked objects from appl_linkedparameters are appended last, after the
                // associated objects and before the closing tag.
                if (int_return != 0)
                {
                    int_retval = int_return;
                }

                // The closing tag is added only when no exception was raised above.
                str_xml = str_xml + "</Version>";
            }
            catch (Exception e)
            {
                // Unlike the lookup and add methods, the export methods log through
                // obj_db.logerror with the method's full name and return a status instead of
                // rethrowing.
                obj_db.logerror(e, "Fendetec.Application.version.exportversionobjects", "");
            }
            return int_retval;
        }

        /// <summary>
        /// this method will export objects present ina version
        /// </summary>
        /// <param name="str_xml">xml string</param>
        /// <param name="bool_associated">determines whether to export the associated objects</param>
        /// <param name="str_objecttype"></param>
        /// <param name="str_nodename"> </param>
        /// <param name="str_path">path of the xml files</param>
        /// <param name="obj_zipnode"></param>
        /// <returns></returns>
        public int exportassociated(ref string str_xml, bool bool_associated, string str_objecttype, string str_nodename, string str_path, XmlNode obj_zipnode)
        {
            // For one object type, appends a self-closing element named str_nodename with id and
            // type attributes for each appl_link_data row of this version. When bool_associated is
            // true, each object is also exported through exportimport into str_path and
            // obj_zipnode. It returns 0 when there are no rows, the query's code when the query
            // fails, or the first failing export's code. That failure stops the loop, so later
            // rows are neither listed nor exported.
            string str_id = "";
            DataSet obj_ds = null;
            int int_retval = -1;
            try
            {
                int_retval = getassociatedobjects(str_objecttype, out obj_ds);
                if (int_retval == 0)
                {
                    if (obj_ds != null)
                    {
                        if (obj_ds.Tables[0].Rows.Count > 0)
                        {
                            for (int int_index = 0; int_index < obj_ds.Tables[0].Rows.Count; int_index++)
                            {
                                // Column 2 is link_data, because getassociatedobjects selects
                                // version_id, object_type, link_data and create_option in that
                                // order.
                                str_id = obj_ds.Tables[0].Rows[int_index][2].ToString();
                                //making xml of forms
                                str_xml = str_xml + "<" + glbfunctions.encodexml(str_nodename) + " id=" + '"' + glbfunctions.encodexml(str_id) + '"' + " type=" + '"' + glbfunctions.encodexml(str_objecttype) + '"' + "/>";
                                //finish
                                //export forms
                                if (bool_associated)
                                {
                                    // A new exportimport helper is created per object and disposed
                                    // right after its export, before its status is checked.
                                    exportimport obj_export = new exportimport();
                                    obj_export.db = obj_db;
                                    obj_export.loggedinuser = obj_user;
                                    int_retval = obj_export.export(str_id, str_objecttype, str_path, obj_zipnode);
                                    obj_export.Dispose();
                                    if (int_retval != 0)
                                    {
                                        return int_retval;
                                    }
                                }
                            }
                        }
                        // The row set is cleared and disposed once the loop finishes. When rows
                        // exist but an export fails, the early return above skips this step.
                        obj_ds.Clear();
                        obj_ds.Dispose();
                    }
                    obj_ds = null;
                }

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.exportassociated", "");
            }
            return int_retval;
        }

        /// <summary>
        /// this method will fethc the linked objects of an application version
        /// </summary>
        /// <param name="str_objecttype">type of the object</param>
        /// <param name="obj_ds">dataset</param>
        /// <returns></returns>
        public int getlinkedobject(string str_objecttype, out DataSet obj_ds)
        {
            // Reads the object id and type pairs stored by addlinkedobject for this version, in
            // columns 0 and 1. An empty or null type returns every type. Any other value adds an
            // object_type filter with quotes doubled. Exceptions are logged and leave the out set
            // null.
            int int_retval = -1;
            obj_ds = null;
            string str_sql = "";
            try
            {
                str_sql = "select object_id,object_type from " + obj_db.configdb + "appl_linkedparameters appl_linkedparameters " + obj_db.nolock + " where version_id='" + id + "'";
                if (str_objecttype != "" && str_objecttype != null)
                {
                    str_sql = str_sql + " and object_type='" + str_objecttype.Replace("'", "''") + "'";
                }
                int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.getlinkedobject", "");
            }
            return int_retval;
        }


        /// <summary>
        /// this method will export linked objects of an application version
        /// </summary>
        /// <param name="str_xml">xml string</param>
        /// <param name="bool_associated">determines whether to export the associated objects</param>
        /// <param name="str_path">path of the xml files</param>
        /// <param name="obj_zipnode"></param>
        /// <returns></returns>
        public int exportlinkedobjects(ref string str_xml, bool bool_associated, string str_path, XmlNode obj_zipnode)
        {
            // Writes one Linkedobject element per linked pair of this version, inside a
            // Linkedobjects wrapper that appears only when pairs exist. When bool_associated is
            // true, it also exports each object through exportimport. The result is the
            // getlinkedobject status, or the code of the first failing export, which ends the loop
            // at once.
            DataSet obj_ds = null;
            int int_retval = -1;
            try
            {
                int_retval = getlinkedobject("", out obj_ds);
                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        str_xml = str_xml + "<Linkedobjects>";
                        for (int int_index = 0; int_index < obj_ds.Tables[0].Rows.Count; int_index++)
                        {
                            string str_id = obj_ds.Tables[0].Rows[int_index][0].ToString();
                            string str_objecttype = obj_ds.Tables[0].Rows[int_index][1].ToString();
                            // These elements use objectid and objecttype attributes, while the
                            // elements written by exportassociated use id and type.
                            str_xml = str_xml + "<Linkedobject objectid=" + '"' + glbfunctions.encodexml(str_id) + '"' + "  objecttype=" + '"' + glbfunctions.encodexml(str_objecttype) + '"' + "/>";

                            //export from table
                            if (bool_associated)
                            {
                                exportimport obj_export = new exportimport();
                                obj_export.db = obj_db;
                                obj_export.loggedinuser = obj_user;
                                int_retval = obj_export.export(str_id, str_objecttype, str_path, obj_zipnode);
                                obj_export.Dispose();
                                if (int_retval != 0)
                                {
                                    return int_retval;
                                }
                            }
                            //finish
                        }
                        str_xml = str_xml + "</Linkedobjects>";
                    }
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.exportlinkedobjects", "");
            }
            return int_retval;
        }

        /// <summary>
        /// this method will all fetch objects of an application version
        /// </summary>
        /// <param name="obj_dataset"></param>
        /// <returns></returns>
        public int getobjects(out DataSet obj_dataset)
        {
            // Collects the form, workflow definition and repository objects linked to this version
            // into one DataSet. The forms set is the base. The other two are merged into it, or
            // become the base when the sets before them are null. DataSet.Merge joins tables with
            // the same name and adds the others as new tables. Each call overwrites int_retval, so
            // only the repository lookup's status is returned. The result is null when none of the
            // three produced a set.
            int int_retval = -1;
            DataSet obj_formds = null;
            DataSet obj_wfds = null;
            DataSet obj_repositoryds = null;
            obj_dataset = null;
            try
            {
                if (ifexists == false)
                {
                    return 106;
                }

                int_retval = getformobjects(out obj_formds);
                int_retval = getwfobjects(out obj_wfds);
                int_retval = getrepositoryobjects(out obj_repositoryds);

                if (obj_wfds != null)
                {
                    if (obj_formds == null)
                        obj_formds = obj_wfds;
                    else
                        obj_formds.Merge(obj_wfds);
                }
                if (obj_repositoryds != null)
                {
                    if (obj_formds == null)
                        obj_formds = obj_repositoryds;
                    else
                        obj_formds.Merge(obj_repositoryds);
                }

                obj_dataset = obj_formds;
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// this method will return string array of actionable objects
        /// </summary>
        /// <returns></returns>
        public string[] getactionableobjects()
        {
            // 2001 repository
            // 1702 forms
            // 9001 definition
            // 2201 email templatess
            string[] str_objectyes = { "2001", "1702", "9001", "2201" };

            // Returns a new array on every call, holding the four actionable types in the same
            // order that exportversionobjects exports them.
            return str_objectyes;
        }

        /// <summary>
        /// this method will remove the tree/items in the tree which no longer exists
        /// </summary>
        /// <returns></returns>
        public int trashtrees()
        {
            // Deletes every tree that gettreelist returns for this version, one tree at a time.
            // Each tree's delete result is not checked. The method returns the gettreelist status,
            // and any exception is logged and rethrown.
            treelist obj_treelist = null;
            int int_retval = -1;
            try
            {
                int_retval = gettreelist(out obj_treelist);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                if (obj_treelist != null)
                {
                    if (obj_treelist.items.Count > 0)
                    {
                        foreach (tree curtree in obj_treelist)
                        {
                            // Each tree is deleted and then disposed inside the loop, so the list
                            // holds disposed items by the time the list itself is disposed.
                            curtree.delete();
                            curtree.Dispose();
                        }
                    }

                    obj_treelist.Dispose();
                }
                obj_treelist = null;

            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// this method wil trash objects which is not having a valid entry in auto generated tree
        /// </summary>
        /// <param name="str_objecttype"></param>
        /// <returns></returns>
        public int trashobjects(string str_objecttype)
        {
            // Deletes the appl_link_data rows of one type for this version whose link_data does
            // not appear as an objectid in any tree item of that type in this version's trees. For
            // example, forms A, B and C are linked but only A sits in a tree, so the rows for B
            // and C are removed. In standard SQL, a NULL objectid returned by the subquery makes
            // NOT IN false for every row, so nothing is deleted then.
            int int_retval = -1;
            try
            {
                string str_sql = "delete from " + obj_db.configdb + "appl_link_data " + obj_db.rowlock + " where version_id='" + id + "' and object_type='" + sqlvalue(str_objecttype) + "' and link_data not in (select objectid from " + obj_db.configdb + "appl_treeitems appl_treeitems " + obj_db.nolock + " inner join " + obj_db.configdb + "appl_tree appl_tree " + obj_db.nolock + " on appl_tree.version_id='" + id + "' and appl_tree.tree_id=appl_treeitems.treeid and appl_treeitems.objecttype='" + sqlvalue(str_objecttype) + "')";
                int_retval = obj_db.Execute(str_sql);
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// sthis method  will add objects to application version link data
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="str_objecttype"></param>
        /// <returns></returns>
        public int addobject(string str_objectid, string str_objecttype)
        {
            // Links an object to this version in appl_link_data, at most once per version, type
            // and id. Empty or null arguments skip all work and return -1. An existing link
            // returns 0 from the count query and raises no event. A new link is inserted and then
            // the event is raised, and the event's status is returned.
            int int_retval = -1;
            try
            {
                if (str_objectid != "" && str_objectid != null && str_objecttype != "" && str_objecttype != null)
                {
                    string str_count;
                    string str_sql = "select count(*) from  " + obj_db.configdb + "appl_link_data appl_link_data " + obj_db.nolock + " where version_id='" + id + "' and object_type='" + sqlvalue(str_objecttype) + "' and  link_data='" + sqlvalue(str_objectid) + "'";
                    int_retval = obj_db.GetSingleValue(str_sql, 0, out str_count);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                    // Convert.ToInt32 throws on an empty or non-numeric count string. That
                    // exception is logged and rethrown rather than treated as zero.
                    if (Convert.ToInt32(str_count) == 0)
                    {
                        str_sql = "insert into " + obj_db.configdb + "appl_link_data " + obj_db.rowlock + " (version_id,object_type,link_data)  values ('" + id + "','" + sqlvalue(str_objecttype) + "','" + sqlvalue(str_objectid) + "') ";
                        int_retval = obj_db.Execute(str_sql);
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }
                        int_retval = raisevent("21E0103");
                    }
                }
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// this method will fetch an object based on  the given id and type 
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="str_objecttype"></param>
        /// <param name="obj_dataset"></param>
        /// <returns></returns>
        public int getobject(string str_objectid, string str_objecttype, out DataSet obj_dataset)
        {
            // Looks up a single object by id and type through a temporary objects helper, which is
            // disposed afterwards. This is the three-argument overload. The two-argument overload
            // below returns every object of one type linked to this version.
            int int_retval = -1;
            obj_dataset = null;
            try
            {
                objects obj_objects = new objects();
                obj_objects.db = obj_db;
                obj_objects.loggedinuser = obj_user;
                int_retval = obj_objects.getobject(str_objectid, str_objecttype, out obj_dataset);
                obj_objects.Dispose();
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// this method will get object by module id
        /// </summary>
        /// <param name="str_moduleid"></param>
        /// <param name="obj_objectds"></param>
        /// <returns></returns>
        public int getobjectbymodule(string str_moduleid, out DataSet obj_objectds)
        {
            // Maps a module id to an object type and returns all objects of that type linked to
            // this version: 17 gives forms 1702, 9 gives workflow definitions 9001, 2 gives
            // repositories 2001, and 25 gives external data 25. Any other module id leaves -1 and
            // a null set. Box and email template objects have no module mapping here.
            int int_retval = -1;
            obj_objectds = null;
            try
            {
                if (str_moduleid == "17")
                {
                    int_retval = getobject("1702", out obj_objectds);
                }
                else if (str_moduleid == "9")
                {
                    int_retval = getobject("9001", out obj_objectds);
                }
                else if (str_moduleid == "2")
                {
                    int_retval = getobject("2001", out obj_objectds);
                }
                else if (str_moduleid == "25")//external data
                {
                    int_retval = getobject("25", out obj_objectds);
                }
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// this method will fetch objects based on the object type
        /// </summary>
        /// <param name="str_objecttype"></param>
        /// <param name="obj_objectds"></param>
        /// <returns></returns>
        public int getobject(string str_objecttype, out DataSet obj_objectds)
        {
            int int_retval = -1;
            obj_objectds = null;
            try
            {
                // The parsed value is discarded. A non-numeric type throws FormatException, which
                // is logged and rethrown, while a null string converts to 0 and passes through. A
                // numeric type that none of the branches below matches returns -1 with a null set.
                Convert.ToInt32(str_objecttype);
                if (str_objecttype == "1702")//forms
                {
                    int_retval = getformobjects(out obj_objectds);
                }
                else if (str_objecttype == "9001")//wf definition
                {
                    int_retval = getwfobjects(out obj_objectds);
                }
                else if (str_objecttype == "2001")//repository
                {
                    int_retval = getrepositoryobjects(out obj_objectds);
                }
                else if (str_objecttype == "2024")//box
                {
                    int_retval = getboxobjects(out obj_objectds);
                }
                else if (str_objecttype == "25")//external data
                {
                    int_retval = getextdataobjects(out obj_objectds);
                }
                else if (str_objecttype == "2201")//email templates
                {
                    int_retval = getemailobjects(out obj_objectds);
                }

            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// this method will fetch parameter of an object
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="object_type"></param>
        /// <param name="obj_objectds"></param>
        /// <returns></returns>
        public int getparameters(string str_objectid, string object_type, out DataSet obj_objectds)
        {
            // Reads the parameters of one object through a temporary objects helper. The arguments
            // are ordered id then type, the reverse of the four-argument overload further down.
            int int_retval = -1;
            obj_objectds = null;
            try
            {
                objects obj_objects = new objects();
                obj_objects.db = obj_db;
                obj_objects.loggedinuser = obj_user;
                int_retval = obj_objects.getparameters(str_objectid, object_type, out obj_objectds);
                obj_objects.Dispose();
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// this method will fetch form objects related to an application version
        /// </summary>
        /// <param name="obj_formds"></param>
        /// <returns></returns>
        private int getformobjects(out DataSet obj_formds)
        {
            // Builds the form detail set for the forms linked to this version. It reads their
            // link_data ids with object_type 1702, then passes that id list to
            // karomiforms.getobjects. The query runs before the ifexists check, so with nothing
            // loaded it searches for version ''. The method then returns 106.
            int int_retval = -1;
            obj_formds = null;
            string str_sql;
            DataSet obj_ds = null;
            str_sql = "select link_data from " + obj_db.configdb + "appl_link_data " + obj_db.nolock + " where object_type=1702 and version_id = '" + id + "'  ";
            int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
            karomiforms obj_forms = new karomiforms();
            try
            {
                if (ifexists == false)
                {
                    return 106;
                }
                obj_forms.db = obj_db;
                obj_forms.loggedinuser = obj_user;
                // Tables[0] is read from the query result, so the query must have returned a set.
                // With no linked forms, obj_formds stays null and the query status is returned.
                if (obj_ds.Tables[0].Rows.Count > 0)
                {

                    int_retval = obj_forms.getobjects(ref obj_ds, out obj_formds);
                }
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            // The forms helper and the id list are released only when the try block finishes
            // normally. The 106 return and exceptions leave before this point.
            obj_forms.Dispose();
            if (obj_ds != null)
            {
                obj_ds.Clear();
                obj_ds.Dispose();
            }
            obj_ds = null;
            obj_forms = null;
            return int_retval;
        }

        /// <summary>
        /// this method will fetch repository objects related to an application version
        /// </summary>
        /// <param name="obj_repositoryds"></param>
        /// <returns></returns>
        private int getrepositoryobjects(out DataSet obj_repositoryds)
        {
            // Works the same way as getformobjects but for repositories. It takes link_data ids of
            // type 2001 and passes them to adminrepository.getobjects, which fills the output set.
            // It returns 106 when no version is loaded and the query status when nothing is
            // linked.
            int int_retval = -1;
            obj_repositoryds = null;
            string str_sql;
            DataSet obj_ds = null;
            str_sql = "select link_data from " + obj_db.configdb + "appl_link_data " + obj_db.nolock + " where object_type=2001 and version_id = '" + id + "'  ";
            int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
            adminrepository obj_rep = new adminrepository();
            try
            {
                if (ifexists == false)
                {
                    return 106;
                }
                obj_rep.db = obj_db;
                obj_rep.loggedinuser = obj_user;
                if (obj_ds.Tables[0].Rows.Count > 0)
                {

                    int_retval = obj_rep.getobjects(ref obj_ds, out obj_repositoryds);
                }
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            obj_rep.Dispose();
            if (obj_ds != null)
            {
                obj_ds.Clear();
                obj_ds.Dispose();
            }
            obj_ds = null;
            obj_rep = null;
            return int_retval;
        }

        /// <summary>
        /// this method will fetch box objects related to an application version
        /// </summary>
        /// <param name="obj_repositoryds"></param>
        /// <returns></returns>
        private int getboxobjects(out DataSet obj_repositoryds)
        {
            // Finds boxes through repositories rather than direct links. It selects the box_id of
            // every kb_box row in the data database whose repository_id is a repository linked to
            // this version as type 2001. That id list then goes to sqlbox.getobjects.
            int int_retval = -1;
            obj_repositoryds = null;
            string str_sql;
            DataSet obj_ds = null;
            str_sql = "select box_id from " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " where repository_id in (select link_data from " + obj_db.configdb + "appl_link_data " + obj_db.nolock + " where object_type=2001 and version_id = '" + id + "')";
            int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
            sqlbox obj_rep = new sqlbox();
            try
            {
                if (ifexists == false)
                {
                    return 106;
                }
                obj_rep.db = obj_db;
                obj_rep.loggedinuser = obj_user;
                if (obj_ds.Tables[0].Rows.Count > 0)
                {

                    int_retval = obj_rep.getobjects(ref obj_ds, out obj_repositoryds);
                }
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            obj_rep.Dispose();
            if (obj_ds != null)
            {
                obj_ds.Clear();
                obj_ds.Dispose();
            }
            obj_ds = null;
            obj_rep = null;
            return int_retval;
        }

        /// <summary>
        /// this method will fetch definition objects related to an application version
        /// </summary>
        /// <param name="obj_formds"></param>
        /// <returns></returns>
        private int getwfobjects(out DataSet obj_formds)
        {
            // Same pattern for workflow definitions. The link_data ids of type 9001 are passed to
            // definition.getobjects.
            int int_retval = -1;
            obj_formds = null;
            string str_sql;
            DataSet obj_ds = null;
            str_sql = "select link_data from " + obj_db.configdb + "appl_link_data " + obj_db.nolock + " where  object_type=9001 and version_id = '" + id + "'  ";
            int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
            definition obj_forms = new definition();
            try
            {
                if (ifexists == false)
                {
                    return 106;
                }
                obj_forms.db = obj_db;
                obj_forms.loggedinuser = obj_user;
                if (obj_ds.Tables[0].Rows.Count > 0)
                {

                    int_retval = obj_forms.getobjects(ref obj_ds, out obj_formds);
                }
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            // The id list is cleared here without a null check, after the try block, whether or
            // not any rows were found.
            obj_ds.Clear();
            obj_ds.Dispose();
            obj_forms.Dispose();
            obj_ds = null;
            obj_forms = null;
            return int_retval;
        }

        /// <summary>
        /// this method will fetch external data objects related to an application version
        /// </summary>
        /// <param name="obj_extdatads"></param>
        /// <returns></returns>
        private int getextdataobjects(out DataSet obj_extdatads)
        {
            // Takes views linked to this version as type 2101, keeps only those whose
            // portal_sys_views row has object_type 25, and passes their ids to
            // extviewsql.getobjects. The version and type conditions sit in the join's ON clause,
            // which filters an inner join exactly as a WHERE clause would.
            int int_retval = -1;
            obj_extdatads = null;
            string str_sql;
            DataSet obj_ds = null;
            str_sql = "select link_data from " + obj_db.configdb + "appl_link_data appl_link_data " + obj_db.nolock + " inner join " + obj_db.configdb + "portal_sys_views portal_sys_views " + obj_db.nolock + "  on appl_link_data.version_id = '" + id + "' and appl_link_data.object_type='2101' and  appl_link_data.link_data=portal_sys_views.view_id and portal_sys_views.object_type='25'  ";
            int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
            extviewsql obj_forms = new extviewsql();
            try
            {
                if (ifexists == false)
                {
                    return 106;
                }
                obj_forms.db = obj_db;
                obj_forms.loggedinuser = obj_user;
                if (obj_ds.Tables[0].Rows.Count > 0)
                {

                    int_retval = obj_forms.getobjects(ref obj_ds, out obj_extdatads);
                }
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            obj_ds.Clear();
            obj_ds.Dispose();
            obj_forms.Dispose();
            obj_ds = null;
            obj_forms = null;
            return int_retval;
        }

        /// <summary>
        /// this method will fetch email template objects related to an application version
        /// </summary>
        /// <param name="obj_emailds"></param>
        /// <returns></returns>
        private int getemailobjects(out DataSet obj_emailds)
        {
            // Same pattern for email templates, type 2201, through emailtemplate.getobjects. This
            // method has no try block, so exceptions go to the caller without being logged here.
            // The 106 return leaves the helper and the id list undisposed.
            obj_emailds = null;
            string str_sql = string.Empty;
            int int_retval = -1;
            DataSet obj_ds = null;
            emailtemplate obj_email = new emailtemplate();
            str_sql = "select link_data from " + obj_db.configdb + "appl_link_data " + obj_db.nolock + " where object_type=2201 and version_id = '" + id + "'  ";
            int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
            if (ifexists == false)
            {
                return 106;
            }
            obj_email.db = obj_db;
            obj_email.loggedinuser = obj_user;
            if (obj_ds.Tables[0].Rows.Count > 0)
            {

                int_retval = obj_email.getobjects(ref obj_ds, out obj_emailds);
            }
            obj_email.Dispose();
            obj_email = null;
            obj_ds.Clear();
            obj_ds.Dispose();
            obj_ds = null;
            return int_retval;
        }

        /// <summary>
        /// this method will fetch child objects
        /// </summary>
        /// <param name="str_refobjectid"></param>
        /// <param name="str_refobjecttype"></param>
        /// <param name="str_relationshipid"></param>
        /// <param name="obj_ds"></param>
        /// <returns></returns>
        public int getchildobjects(string str_refobjectid, string str_refobjecttype, string str_relationshipid, out DataSet obj_ds)
        {
            // Returns the child objects of a relationship as rows of id in column 0 and type in
            // column 1. A form (1702) passed in becomes the starting point itself. For any other
            // type the relationship's own root object and type are used instead. When the
            // relationship id does not load, -1 is returned and the set stays null.
            string str_objectid = "";
            string str_objecttype = "";
            int int_retval = -1;
            obj_ds = null;
            try
            {
                relation obj_relation = new relation();
                obj_relation.db = obj_db;
                obj_relation.loggedinuser = obj_user;
                // The load status is not checked; ifexists on the relation decides whether
                // anything is read.
                obj_relation.load(str_relationshipid);
                if (obj_relation.ifexists)
                {
                    if (str_refobjecttype == "1702")
                    {
                        str_objectid = str_refobjectid;
                        str_objecttype = str_refobjecttype;
                    }
                    else
                    {
                        str_objectid = obj_relation.objectid;
                        str_objecttype = obj_relation.objecttype;
                    }
                    int_retval = obj_relation.getchildobjects(str_objectid, str_objecttype, out obj_ds);
                }
                obj_relation.Dispose();
                obj_relation = null;

            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// this method will fetch relationship objects
        /// </summary>
        /// <param name="object_type"></param>
        /// <param name="object_id"></param>
        /// <param name="str_relationshipid"></param>
        /// <param name="obj_ds"></param>
        /// <returns></returns>
        public int getrelationshipobjects(string object_type, string object_id, string str_relationshipid, out DataSet obj_ds)
        {
            // Returns the starting object's own row set with the sets of every child object in the
            // relationship merged into it. Children whose id equals the starting id are skipped,
            // so the start is not added twice. Child lookups that fail are ignored. The result
            // code is the status of the first lookup, for the starting object. Exceptions are
            // logged and rethrown.
            int int_retval = -1;
            obj_ds = null;
            try
            {
                int_retval = getobject(object_id, object_type, out obj_ds);  //default object

                string str_objectid, str_objecttype;
                DataSet obj_childds = null;
                getchildobjects(object_id, object_type, str_relationshipid, out obj_childds);
                if (obj_childds != null)
                {
                    for (int int_counter = 0; int_counter < obj_childds.Tables[0].Rows.Count; int_counter++)
                    {
                        str_objectid = obj_childds.Tables[0].Rows[int_counter][0].ToString();
                        str_objecttype = obj_childds.Tables[0].Rows[int_counter][1].ToString();
                        DataSet obj_objectds = null;
                        if (object_id != str_objectid)
                        {
                            getobject(str_objectid, str_objecttype, out obj_objectds);
                            if (obj_objectds != null)
                            {
                                // Merge needs a non-null target, so this relies on the first
                                // getobject call having returned a set.
                                obj_ds.Merge(obj_objectds);
                                obj_objectds.Clear();
                                obj_objectds.Dispose();
                            }
                            obj_objectds = null;
                        }
                        obj_objectds = null;
                    }
                    obj_childds.Clear();
                    obj_childds.Dispose();
                }
                obj_childds = null;

            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// this method will fetch relationship parameters
        /// </summary>
        /// <param name="object_type"></param>
        /// <param name="object_id"></param>
        /// <param name="str_relationshipid"></param>
        /// <param name="obj_ds"></param>
        /// <returns></returns>
        public int getparameters(string object_type, string object_id, string str_relationshipid, out DataSet obj_ds)
        {
            // Returns the distinct parameters of an object together with those of every child in
            // the relationship. The arguments are ordered type then id, unlike the three-argument
            // overload that it calls for each object. Child objects with the same id as the start
            // are skipped. The return code is the starting object's lookup status. Failures in
            // child lookups are ignored.
            int int_retval = -1;
            obj_ds = null;
            string str_objectid, str_objecttype;
            DataSet obj_childds = null;
            int_retval = getparameters(object_id, object_type, out obj_childds);
            DataSet obj_dsAppended = null;
            getchildobjects(object_id, object_type, str_relationshipid, out obj_dsAppended);
            if (obj_dsAppended != null)
            {
                for (int int_counter = 0; int_counter < obj_dsAppended.Tables[0].Rows.Count; int_counter++)
                {
                    str_objectid = obj_dsAppended.Tables[0].Rows[int_counter][0].ToString();
                    str_objecttype = obj_dsAppended.Tables[0].Rows[int_counter][1].ToString();
                    DataSet obj_objectds = null;
                    if (object_id != str_objectid)
                    {
                        getparameters(str_objectid, str_objecttype, out obj_objectds);
                        if (obj_objectds != null)
                        {
                            obj_childds.Merge(obj_objectds);
                            obj_objectds.Clear();
                            obj_objectds.Dispose();
                        }
                        obj_objectds = null;
                    }
                    obj_objectds = null;
                }
                obj_dsAppended.Clear();
                obj_dsAppended.Dispose();
            }
            obj_dsAppended = null;

            DataTable dt_clone;
            dt_clone = new DataTable();
            // ToTable with true keeps only distinct rows over the nineteen listed columns and
            // drops every other column. For example, if the parent and a child both carry
            // parameter p1 with identical values in those columns, only one p1 row remains. The
            // source set must contain all nineteen columns, or ToTable throws.
            dt_clone = obj_childds.Tables[0].DefaultView.ToTable(true, new string[] { "parameter_id", "display_name", "param_type", "param_module", "display_type", "searchable", "viewable", "element_id", "element_type", "column_name", "precision", "isrequired", "datatype", "dataset_id", "dataset_value", "dataset_text", "isvariable", "iscomputed", "iscombo" });
            obj_ds = new DataSet();
            obj_ds.Tables.Add(dt_clone);
            if (dt_clone != null)
            {
                // The table is already referenced from obj_ds.Tables, so it stays in the returned
                // set after this call.
                dt_clone.Dispose();
            }
            dt_clone = null;
            if (obj_childds != null)
            {
                obj_childds.Clear();
                obj_childds.Dispose();
            }
            obj_childds = null;
            return int_retval;
        }

        /// <summary>
        /// this method will fetch reports list of an application version
        /// </summary>
        /// <param name="str_search">search string</param>
        /// <param name="str_moduleid">module id</param>
        /// <param name="obj_list">report list object</param>
        /// <returns></returns>
        public int getreports(string str_search, string str_moduleid, out reportlist obj_list)
        {
            // Builds a report list filtered by this version and the given module, loads it with
            // the search text, and hands it to the caller, who must dispose it. The return value
            // is always 0, whatever getitems reports.
            obj_list = new reportlist();
            obj_list.versionid = id;
            obj_list.moduleid = str_moduleid;
            obj_list.loggedinuser = obj_user;
            obj_list.db = obj_db;
            obj_list.getitems(str_search);
            return 0;
        }

        /// <summary>
        /// this method will fetch views list of an application version
        /// </summary>
        /// <param name="str_search">search string</param>
        /// <param name="str_moduleid">module id</param>
        /// <param name="obj_list">view list object</param>
        /// <returns></returns>
        public int getviews(string str_search, string str_moduleid, out viewlist obj_list)
        {
            // Same as getreports but for views. A nonzero getitems status is not passed on.
            obj_list = new viewlist();
            obj_list.versionid = id;
            obj_list.moduleid = str_moduleid;
            obj_list.loggedinuser = obj_user;
            obj_list.db = obj_db;
            obj_list.getitems(str_search);
            return 0;
        }

        /// <summary>
        /// this method will fetch validation rule list of an application version
        /// </summary>
        /// <param name="str_search">search string</param>
        /// <param name="str_moduleid">module id</param>
        /// <param name="obj_list">rule list object</param>
        /// <returns></returns>
        public int getrules(string str_search, string str_moduleid, out rulelist obj_list)
        {
            // Same pattern for validation rules. It always returns 0.
            obj_list = new rulelist();
            obj_list.versionid = id;
            obj_list.moduleid = str_moduleid;
            obj_list.loggedinuser = obj_user;
            obj_list.db = obj_db;
            obj_list.getitems(str_search);
            return 0;
        }

        /// <summary>
        /// this method will fetch search list of an application version
        /// </summary>
        /// <param name="str_search">search string</param>
        /// <param name="str_moduleid">module id</param>
        /// <param name="obj_list">search list object</param>
        /// <returns></returns>
        public int getsearchs(string str_search, string str_moduleid, out searchlist obj_list)
        {
            // Unlike getreports, the getitems status is returned. Exceptions are logged and not
            // rethrown, which can leave obj_list set but only partly loaded. exportsearch and
            // getsearchtags call this with empty search and module arguments to get every search
            // of the version.
            obj_list = null;
            int int_return = -1;
            try
            {
                obj_list = new searchlist();
                obj_list.versionid = id;
                obj_list.moduleid = str_moduleid;
                obj_list.loggedinuser = obj_user;
                obj_list.db = obj_db;
                int_return = obj_list.getitems(str_search);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.getsearchs", "");
            }
            return int_return;
        }

        /// <summary>
        /// this method will fetch dashboard list of an application version
        /// </summary>
        /// <param name="str_search">search string</param>
        /// <param name="str_moduleid">module id</param>
        /// <param name="obj_list">dashboard list object</param>
        /// <returns></returns>
        public int getdashboards(string str_search, string str_moduleid, out dashboardlist obj_list)
        {
            // Same pattern as getsearchs for dashboards. exportdashboard relies on it with empty
            // filters.
            obj_list = null;
            int int_return = -1;
            try
            {
                obj_list = new dashboardlist();
                obj_list.versionid = id;
                obj_list.moduleid = str_moduleid;
                obj_list.loggedinuser = obj_user;
                obj_list.db = obj_db;
                int_return = obj_list.getitems(str_search);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.getdashboards", "");
            }
            return int_return;
        }

        /// <summary>
        /// this method will fetch email template list of an application version
        /// </summary>
        /// <param name="str_search">search string</param>
        /// <param name="obj_list">email template list object</param>
        /// <returns></returns>
        public int getemails(string str_search, out emaillisttemplate obj_list)
        {
            // No version id or module id is set on this list before getitems runs, so only the
            // search text narrows the result here. It always returns 0.
            obj_list = new emaillisttemplate();
            obj_list.loggedinuser = obj_user;
            obj_list.db = obj_db;
            obj_list.getitems(str_search);
            return 0;
        }

        /// <summary>
        /// this method will fetch relation list of an application version
        /// </summary>
        /// <param name="str_search">search string</param>
        /// <param name="str_moduleid">module id</param>
        /// <param name="obj_list">relation list object</param>
        /// <returns></returns>
        public int getrelationships(string str_search, string str_moduleid, out relationlist obj_list)
        {
            // Relation list filtered by version and module. It always returns 0.
            // exportrelationship calls it with empty filters.
            obj_list = new relationlist();
            obj_list.versionid = id;
            obj_list.db = obj_db;
            obj_list.moduleid = str_moduleid;
            obj_list.loggedinuser = obj_user;
            obj_list.getitems(str_search);
            return 0;
        }

        /// <summary>
        /// this method will fetch view list of an application version
        /// </summary>
        /// <param name="str_search">search string</param>
        /// <param name="str_moduleid">module id</param>
        /// <param name="obj_dataset">dataset</param>
        /// <returns></returns>
        public int getviews(string str_search, string str_moduleid, out DataSet obj_dataset)
        {
            // The DataSet overloads keep only the rows. The list object is disposed before
            // returning, so callers own just the set. This one always returns 0.
            viewlist obj_viewlist = new viewlist();
            obj_viewlist.versionid = id;
            obj_viewlist.db = obj_db;
            obj_viewlist.loggedinuser = obj_user;
            obj_viewlist.moduleid = str_moduleid;
            obj_viewlist.getitems(str_search, out obj_dataset);
            if (obj_viewlist != null)
            {
                obj_viewlist.Dispose();
            }
            obj_viewlist = null;
            return 0;
        }

        /// <summary>
        /// this method will fetch view list of an application version by filtering an object
        /// </summary>
        /// <param name="str_search">search string</param>
        /// <param name="str_moduleid">module id</param>
        /// <param name="str_objectid">object id</param>
        /// <param name="obj_dataset">dataset</param>
        /// <returns></returns>
        public int getviewsobject(string str_search, string str_moduleid, string str_objectid, out DataSet obj_dataset)
        {
            // Adds an object id filter to the view query and returns the getitems status, unlike
            // the getviews overload above.
            obj_dataset = null;
            int int_return = -1;
            viewlist obj_viewlist = new viewlist();
            obj_viewlist.db = obj_db;
            obj_viewlist.loggedinuser = obj_user;
            obj_viewlist.moduleid = str_moduleid;
            obj_viewlist.objectid = str_objectid;
            obj_viewlist.versionid = id;
            int_return = obj_viewlist.getitems(str_search, out obj_dataset);
            obj_viewlist.Dispose();
            return int_return;
        }

        /// <summary>
        /// this method will fetch rule list of an application version
        /// </summary>
        /// <param name="str_search">search string</param>
        /// <param name="str_moduleid">module id</param>
        /// <param name="obj_dataset">dataset</param>
        /// <returns></returns>
        public int getrules(string str_search, string str_moduleid, out DataSet obj_dataset)
        {
            // Returns the rule rows for this version and module together with the getitems status;
            // the list is disposed afterwards.
            obj_dataset = null;
            rulelist obj_rulelist = new rulelist();
            obj_rulelist.versionid = id;
            obj_rulelist.db = obj_db;
            obj_rulelist.loggedinuser = obj_user;
            obj_rulelist.moduleid = str_moduleid;
            int int_rslt = obj_rulelist.getitems(str_search, out obj_dataset);
            if (obj_rulelist != null)
            {
                obj_rulelist.Dispose();
            }
            obj_rulelist = null;
            return int_rslt;
        }

        /// <summary>
        /// this method will fetch report list of an application version
        /// </summary>
        /// <param name="str_search">search string</param>
        /// <param name="str_moduleid">module id</param>
        /// <param name="obj_dataset">dataset</param>
        /// <returns></returns>
        public int getreport(string str_search, string str_moduleid, out DataSet obj_dataset)
        {
            // Returns the report rows for this version and module with the getitems status.
            obj_dataset = null;
            reportlist obj_reportlist = new reportlist();
            obj_reportlist.versionid = id;
            obj_reportlist.moduleid = str_moduleid;
            obj_reportlist.db = obj_db;
            obj_reportlist.loggedinuser = obj_user;
            int int_rslt = obj_reportlist.getitems(str_search, out obj_dataset);
            if (obj_reportlist != null)
            {
                obj_reportlist.Dispose();
            }
            obj_reportlist = null;
            return int_rslt;
        }

        /// <summary>
        /// this method will fetch report from db filtered by an object
        /// </summary>
        /// <param name="str_search"></param>
        /// <param name="str_moduleid"></param>
        /// <param name="str_objectid"></param>
        /// <param name="obj_dataset"></param>
        /// <returns></returns>
        public int getreportobject(string str_search, string str_moduleid, string str_objectid, out DataSet obj_dataset)
        {
            // Same as getreport with an added object id filter.
            obj_dataset = null;
            reportlist obj_reportlist = new reportlist();
            obj_reportlist.versionid = id;
            obj_reportlist.moduleid = str_moduleid;
            obj_reportlist.objectid = str_objectid;
            obj_reportlist.db = obj_db;
            obj_reportlist.loggedinuser = obj_user;
            int int_rslt = obj_reportlist.getitems(str_search, out obj_dataset);
            if (obj_reportlist != null)
            {
                obj_reportlist.Dispose();
            }
            obj_reportlist = null;
            return int_rslt;
        }

        /// <summary>
        /// this method will fetch dashboard list of an application version
        /// </summary>
        /// <param name="str_search">search string</param>
        /// <param name="str_moduleid">module id</param>
        /// <param name="obj_dataset">dataset</param>
        /// <returns></returns>
        public int getdashboard(string str_search, string str_moduleid, out DataSet obj_dataset)
        {
            // The list is disposed and set to null inside the try block. The finally block
            // therefore disposes it only when an exception came before that point. Exceptions are
            // logged and swallowed, and the return stays -1 or the last status.
            obj_dataset = null;
            dashboardlist obj_dashboardlist = null;
            int int_rslt = -1;
            try
            {
                obj_dashboardlist = new dashboardlist();
                obj_dashboardlist.db = obj_db;
                obj_dashboardlist.loggedinuser = obj_user;
                obj_dashboardlist.versionid = id;
                obj_dashboardlist.moduleid = str_moduleid;
                int_rslt = obj_dashboardlist.getitems(str_search, out obj_dataset);
                obj_dashboardlist.Dispose();
                obj_dashboardlist = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.getdashboard", "");
            }
            finally
            {
                if (obj_dashboardlist != null)
                {
                    obj_dashboardlist.Dispose();
                }
                obj_dashboardlist = null;
            }

            return int_rslt;
        }

        /// <summary>
        /// this method will fetch dashboard list of an application version by filtering an object
        /// </summary>
        /// <param name="str_search">search string</param>
        /// <param name="str_moduleid">module id</param>
        /// <param name="str_objectid">object id</param>
        /// <param name="obj_dataset">dataset</param>
        /// <returns></returns>
        public int getdashboardobject(string str_search, string str_moduleid, string str_objectid, out DataSet obj_dataset)
        {
            // Same as getdashboard with an added object id filter, and with the same dispose-once
            // arrangement in try and finally.
            obj_dataset = null;
            dashboardlist obj_dashboardlist = null;
            int int_rslt = -1;
            try
            {
                obj_dashboardlist = new dashboardlist();
                obj_dashboardlist.db = obj_db;
                obj_dashboardlist.loggedinuser = obj_user;
                obj_dashboardlist.versionid = id;
                obj_dashboardlist.moduleid = str_moduleid;
                obj_dashboardlist.objectid = str_objectid;
                int_rslt = obj_dashboardlist.getitems(str_search, out obj_dataset);
                obj_dashboardlist.Dispose();
                obj_dashboardlist = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.getdashboardobject", "");
            }
            finally
            {
                if (obj_dashboardlist != null)
                {
                    obj_dashboardlist.Dispose();
                }
                obj_dashboardlist = null;
            }
            return int_rslt;
        }

        /// <summary>
        /// this method will fetch search list of an application version
        /// </summary>
        /// <param name="str_search">search string</param>
        /// <param name="str_moduleid">module id</param>
        /// <param name="obj_dataset">dataset</param>
        /// <returns></returns>
        public int getsearch(string str_search, string str_moduleid, out DataSet obj_dataset)
        {
            // Returns the search rows for this version and module with the getitems status.
            obj_dataset = null;
            searchlist obj_searchlist = new searchlist();
            obj_searchlist.versionid = id;
            obj_searchlist.moduleid = str_moduleid;
            obj_searchlist.db = obj_db;
            obj_searchlist.loggedinuser = obj_user;
            int int_rslt = obj_searchlist.getitems(str_search, out obj_dataset);
            if (obj_searchlist != null)
            {
                obj_searchlist.Dispose();
            }
            obj_searchlist = null;
            return int_rslt;
        }

        /// <summary>
        /// this method will fetch repository list of an application version
        /// </summary>
        /// <param name="obj_dataset">dataset</param>
        /// <returns></returns>
        public int getrepository(out DataSet obj_dataset)
        {
            // No version or module filter is set and the search text is empty, so the result
            // covers whatever adminrepository.getitems returns for an empty search.
            obj_dataset = null;
            adminrepository obj_reporsitory = new adminrepository();
            obj_reporsitory.db = obj_db;
            obj_reporsitory.loggedinuser = obj_user;
            int int_rslt = obj_reporsitory.getitems("", out obj_dataset);
            if (obj_reporsitory != null)
            {
                obj_reporsitory.Dispose();
            }
            obj_reporsitory = null;
            return int_rslt;
        }

        /// <summary>
        /// this method will fetch relation list of an application version
        /// </summary>
        /// <param name="str_search">search string</param>
        /// <param name="str_moduleid">module id</param>
        /// <param name="obj_dataset">dataset</param>
        /// <returns></returns>
        public int getrelationships(string str_search, string str_moduleid, out DataSet obj_dataset)
        {
            // Returns relation rows for this version and module. It always returns 0, whatever
            // getitems reports.
            relationlist obj_relationlist = new relationlist();
            obj_relationlist.versionid = id;
            obj_relationlist.db = obj_db;
            obj_relationlist.moduleid = str_moduleid;
            obj_relationlist.getitems(str_search, out obj_dataset);
            if (obj_relationlist != null)
            {
                obj_relationlist.Dispose();
            }
            obj_relationlist = null;
            return 0;
        }

        /// <summary>
        /// this method will add validation rule to the database
        /// </summary>
        /// <param name="str_name">name of the rule</param>
        /// <param name="str_descr">description of the rule</param>
        /// <param name="int_isactive">acive status of the rule</param>
        /// <param name="str_objectid">object id</param>
        /// <param name="str_objecttype">object type</param>
        /// <param name="str_crby">created by</param>
        /// <param name="str_relationshipid">relationship id</param>
        /// <param name="str_actionid">action id</param>
        /// <param name="obj_rule">rule object</param>
        /// <returns></returns>
        public int addrule(string str_name, string str_descr, int int_isactive, string str_objectid, string str_objecttype, string str_crby, string str_relationshipid, string str_actionid, out rule obj_rule)
        {
            // Generates a new rule id from the current user and delegates to the overload that
            // takes an explicit id. Passing an id directly, as an import path might, skips this
            // step.
            int int_return = -1;
            string str_id = "";
            try
            {
                str_id = glbfunctions.getuniquenumber(obj_user.user_kid);
                int_return = addrule(str_id, str_name, str_descr, int_isactive, str_objectid, str_objecttype, str_crby, str_relationshipid, str_actionid, out obj_rule);
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return int_return;
        }

        /// <summary>
        /// this method will add validation rule to the database
        /// </summary>
        /// <param name="str_id">rule id</param>
        /// <param name="str_name">name of the rule</param>
        /// <param name="str_descr">description of the rule</param>
        /// <param name="int_isactive">acive status of the rule</param>
        /// <param name="str_objectid">object id</param>
        /// <param name="str_objecttype">object type</param>
        /// <param name="str_crby">created by</param>
        /// <param name="str_relationshipid">relationship id</param>
        /// <param name="str_actionid">action id</param>
        /// <param name="obj_rule">rule object</param>
        /// <returns></returns>
        public int addrule(string str_id, string str_name, string str_descr, int int_isactive, string str_objectid, string str_objecttype, string str_crby, string str_relationshipid, string str_actionid, out rule obj_rule)
        {
            // Adds a validation rule. It validates the inputs, rejects a duplicate name, stores
            // the master row with a starter rule XML, links the rule to this version as type 2107,
            // loads it, and raises the rule's creation event. Each failing step returns its own
            // code right away. A rule row that was already written stays in place when a later
            // step fails. obj_rule is null when validation fails and is set once creation reaches
            // the load step.
            int int_retval = -1;
            string str_event, str_sql, str_count;
            obj_rule = null;
            try
            {
                // The checks run in a fixed order and the first failure decides the code: name 803
                // (limit 50), description 804 (500), active flag 805, object id 802 (30), object
                // type 801 (30), creator 806 (30).
                if (glbfunctions.ValidateParameter(str_name, true, true, true, 50) == false)
                {
                    return 803;
                }
                if (glbfunctions.ValidateParameter(str_descr, true, false, true, 500) == false)
                {
                    return 804;
                }
                if (glbfunctions.ValidateParameter(int_isactive.ToString(), true, true, true, 500) == false)
                {
                    return 805;
                }
                if (glbfunctions.ValidateParameter(str_objectid, true, true, true, 30) == false)
                {
                    return 802;
                }
                if (glbfunctions.ValidateParameter(str_objecttype, true, true, true, 30) == false)
                {
                    return 801;
                }
                if (glbfunctions.ValidateParameter(str_crby, true, true, true, 30) == false)
                {
                    return 806;
                }

                // Names are unique across the whole rule master table, not per version, so a name
                // used in any version returns 809. The query status is not checked before the
                // count string is converted.
                str_sql = "select count(event_name) from " + obj_db.configdb + "portal_msg_rule_master " + obj_db.nolock + " where event_name = '" + str_name.Replace("'", "''") + "'";
                int_retval = obj_db.GetSingleValue(str_sql, 0, out str_count);
                if (Convert.ToInt32(str_count) > 0)
                {
                    return 809;
                }

                // The starter XML holds the rule name and id, a header with the description and
                // active flag, one source with empty triggers, and an empty destination list. Name
                // and description are encoded; the ids are inserted as given.
                str_event = "<Rule name = \"" + glbfunctions.encodexml(str_name) + "\" id = \"" + str_id + "\"><RuleHeader><Description>" + glbfunctions.encodexml(str_descr) + "</Description><Isactive>" + int_isactive + "</Isactive></RuleHeader><Sources><Source><Objectid>" + str_objectid + "</Objectid><Objecttype>" + str_objecttype + "</Objecttype><Triggers/></Source></Sources><Destinations/></Rule>";
                // Name and description are stored as N'' literals, so non-ASCII text survives.
                // isinternal is fixed at 1, created_date comes from the server's getdate(), and
                // the XML's quotes are doubled for the literal.
                str_sql = "insert into " + obj_db.configdb + "portal_msg_rule_master " + obj_db.rowlock + " (event_type_id,event_name,source_objectid,source_objecttype,event_help,isinternal,isactive,created_by,created_date,event_xml,relationship_id,action_id)values ('" + sqlvalue(str_id) + "',N'" + str_name.Replace("'", "''") + "','" + sqlvalue(str_objectid) + "','" + sqlvalue(str_objecttype) + "',N'" + str_descr.Replace("'", "''") + "',1," + int_isactive + ",'" + sqlvalue(str_crby) + "',getdate(),'" + str_event.Replace("'", "''") + "','" + sqlvalue(str_relationshipid) + "','" + sqlvalue(str_actionid) + "')";
                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                // The link row ties the new rule to the loaded version's id with object type 2107,
                // the same type that importxml dispatches to importrules.
                str_sql = "insert into " + obj_db.configdb + "appl_link_data " + obj_db.rowlock + " (version_id,object_type,link_data) values ('" + id + "','2107','" + sqlvalue(str_id) + "')";
                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                {
                    return int_retval;
                }

                // The rule is loaded from what was just inserted, with its versionid set to this
                // version. The final status comes from the rule's own raisevent.
                obj_rule = new rule();
                obj_rule.db = obj_db;
                obj_rule.loggedinuser = obj_user;
                obj_rule.versionid = id;
                int_retval = obj_rule.load(str_id);
                if (int_retval != 0)
                {
                    return int_retval;
                }

                int_retval = obj_rule.raisevent("21E0043");
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// this method will add a dashboard to the database
        /// </summary>
        /// <param name="str_dashboardname">dashboard name</param>
        /// <param name="str_objectid">object id</param>
        /// <param name="str_objecttype">object type</param>
        /// <param name="str_relationshipid">relationship id</param>
        /// <param name="int_dashboardtype">dashboard type</param>
        /// <param name="int_iscustom">determines whether it is custom or KMS dashboard</param>
        /// <param name="str_customurl">custom url</param>
        /// <param name="int_openin">openin</param>
        /// <param name="int_defaultcount">determines highlited count to be dispalyed</param>
        /// <param name="int_addeveryone">determines whether the records are setable for everyone</param>
        /// <param name="int_accesstype">acccess type</param>
        /// <param name="obj_dashboard">dashboard object</param>
        /// <returns></returns>
        public int adddashboard(string str_dashboardname, string str_objectid, string str_objecttype, string str_relationshipid, int int_dashboardtype, int int_iscustom, string str_customurl, int int_openin, int int_defaultcount, int int_addeveryone, int int_accesstype, out dashboard obj_dashboard)
        {
            // Generates the dashboard id from the current user and delegates. Unlike addrule,
            // exceptions here are logged and swallowed, and -1 or the last status is returned.
            obj_dashboard = null;
            string str_dashboardid = "";
            int int_retval = -1;
            try
            {
                str_dashboardid = glbfunctions.getuniquenumber(obj_user.user_kid);
                int_retval = adddashboard(str_dashboardid, str_dashboardname, str_objectid, str_objecttype, str_relationshipid, int_dashboardtype, int_iscustom, str_customurl, int_openin, int_defaultcount, int_addeveryone, int_accesstype, out obj_dashboard);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.adddashboard", "");
            }
            return int_retval;
        }

        /// <summary>
        /// this method will add a dashboard to the database
        /// </summary>
        /// <param name="str_dashboardid">dashboard id</param>
        /// <param name="str_dashboardname">dashboard name</param>
        /// <param name="str_objectid">object id</param>
        /// <param name="str_objecttype">object type</param>
        /// <param name="str_relationshipid">relationship id</param>
        /// <param name="int_dashboardtype">dashboard type</param>
        /// <param name="int_iscustom">determines whether it is custom or KMS dashboard</param>
        /// <param name="str_customurl">custom url</param>
        /// <param name="int_openin">openin</param>
        /// <param name="int_defaultcount">determines highlited count to be dispalyed</param>
        /// <param name="int_addeveryone">determines whether the records are setable for everyone</param>
        /// <param name="int_accesstype">acccess type</param>
        /// <param name="obj_dashboard">dashboard object</param>
        /// <returns></returns>
        public int adddashboard(string str_dashboardid, string str_dashboardname, string str_objectid, string str_objecttype, string str_relationshipid, int int_dashboardtype, int int_iscustom, string str_customurl, int int_openin, int int_defaultcount, int int_addeveryone, int int_accesstype, out dashboard obj_dashboard)
        {
            // Adds a dashboard. It validates the inputs, builds its starter XML with a temporary
            // dashboard object, inserts the master row, links it to this version as type 2112,
            // loads it, and calls addeveryone. The codes are 2501 for the name, 2503 for the
            // object id and 2504 for the relationship id, checked in that order. No creation event
            // is raised, unlike rules, reports, views and searches.
            obj_dashboard = null;
            dashboard obj_dv = null;
            string str_sql = "";
            string str_xml = "";
            int int_retval = -1;
            try
            {
                if (glbfunctions.ValidateParameter(str_dashboardname, true, true, false, 50) == false)
                {
                    return 2501;
                }
                if (glbfunctions.ValidateParameter(str_objectid, true, true, true, 30) == false)
                {
                    return 2503;
                }
                if (glbfunctions.ValidateParameter(str_relationshipid, false, false, true, 30) == false)
                {
                    return 2504;
                }
                obj_dv = new dashboard();
                obj_dv.db = obj_db;
                obj_dv.loggedinuser = obj_user;
                // The temporary object is only needed for initialxml. It is disposed and set to
                // null at once, so the finally block does not dispose it a second time.
                str_xml = obj_dv.initialxml(str_dashboardid, str_dashboardname, str_objectid, str_objecttype, str_relationshipid, int_dashboardtype, str_customurl);
                obj_dv.Dispose();
                obj_dv = null;
                // item_id takes the object id. created_by, tenant_id and dash_localedid come from
                // the current user and db helper, not from the arguments. A null custom URL throws
                // at Replace, which the catch logs with the statement text built so far.
                str_sql = "insert into " + obj_db.configdb + "appl_dashboard_master" + obj_db.rowlock + "(item_id,dashboard_id,created_by,created_date,dashboard_name,relationship_id,dashboard_type,iscustom,cust_url,openin,dashboard_xml,object_type,default_count,tenant_id,access_type,dash_localedid) values ('" + sqlvalue(str_objectid) + "','" + sqlvalue(str_dashboardid) + "','" + obj_user.user_kid + "',getdate(),N'" + str_dashboardname.Replace("'", "''") + "','" + sqlvalue(str_relationshipid) + "'," + int_dashboardtype + "," + int_iscustom + ",N'" + str_customurl.Replace("'", "''") + "'," + int_openin + ",'" + str_xml.Replace("'", "''") + "','" + str_objecttype.Replace("'", "''") + "'," + int_defaultcount + ",'" + obj_db.tenantid + "'," + int_accesstype + ",'" + obj_user.localeid + "')";
                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                // Links the dashboard to the loaded version as type 2112, the same type
                // exportdashboard writes into the manifest.
                str_sql = "insert into " + obj_db.configdb + "appl_link_data" + obj_db.rowlock + "(version_id,object_type,link_data) values ('" + id + "','2112','" + sqlvalue(str_dashboardid) + "')";
                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                {
                    return int_retval;
                }

                // A new dashboard object is loaded from the stored row and returned to the caller.
                // addeveryone runs after every successful load, and its status is the last one
                // checked.
                obj_dashboard = new dashboard();
                obj_dashboard.db = obj_db;
                obj_dashboard.loggedinuser = obj_user;
                int_retval = obj_dashboard.load(str_dashboardid);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                int_retval = obj_dashboard.addeveryone();
                if (int_retval != 0)
                {
                    return int_retval;
                }
            }
            catch (Exception e)
            {
                // The log entry includes str_sql, so the last statement built is recorded with the
                // error.
                obj_db.logerror(e, "Fendetec.Application.dashboard.add", str_sql);
            }
            finally
            {
                if (obj_dv != null)
                {
                    obj_dv.Dispose();
                }
                obj_dv = null;
            }
            return int_retval;
        }

        /// <summary>
        /// this method will add a report to the database
        /// </summary>
        /// <param name="str_objectid"> object id</param>
        /// <param name="str_crby">created by</param>
        /// <param name="str_rptname">report name</param>
        /// <param name="int_rpttype">report type</param>
        /// <param name="str_objecttype">object type </param>
        /// <param name="str_relid">relationship id</param>
        /// <param name="str_rptdesc">report description</param>
        /// <param name="str_customurl"> custom url</param>
        /// <param name="str_versionid">version id</param>
        /// <param name="str_runrpturl">run report url</param>
        /// <param name="int_pageid">page id</param>
        /// <param name="int_includeid">includeid</param>
        /// <param name="int_usercondition">user condition</param>
        /// <param name="int_openin">openin link</param>
        /// <param name="int_filterposition">filter position</param>
        /// <param name="int_addeveryone">determines whether the records are setable for everyone</param>
        /// <param name="int_accesstype">access type</param>
        /// <param name="obj_report">report</param>
        /// <returns></returns>
        public int addreport(string str_objectid, string str_crby, string str_rptname, int int_rpttype, string str_objecttype, string str_relid, string str_rptdesc, string str_customurl, string str_versionid, string str_runrpturl, int int_pageid, int int_includeid, int int_usercondition, int int_openin, int int_filterposition, int int_addeveryone, int int_accesstype, out report obj_report)
        {
            // Generates the report id from the current user and delegates with an empty report
            // SQL. The version id passed in is replaced by this instance's id before the call, so
            // the link always points to the loaded version.
            int int_rpetval = -1;
            string str_reportid = "";
            try
            {
                str_reportid = glbfunctions.getuniquenumber(obj_user.user_kid);
                str_versionid = id;
                int_rpetval = addreport(str_reportid, str_objectid, str_crby, str_rptname, int_rpttype, str_objecttype, str_relid, str_rptdesc, str_customurl, str_versionid, str_runrpturl, int_pageid, int_includeid, int_usercondition, int_openin, int_filterposition, "", int_addeveryone, int_accesstype, out obj_report);
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return int_rpetval;
        }

        /// <summary>
        /// this method will add a report to the database
        /// </summary>
        /// <param name="str_reportid">report id</param>
        /// <param name="str_objectid"> object id</param>
        /// <param name="str_crby">created by</param>
        /// <param name="str_rptname">report name</param>
        /// <param name="int_rpttype">report type</param>
        /// <param name="str_objecttype">object type </param>
        /// <param name="str_relid">relationship id</param>
        /// <param name="str_rptdesc">report description</param>
        /// <param name="str_customurl"> custom url</param>
        /// <param name="str_versionid">version id</param>
        /// <param name="str_runrpturl">run report url</param>
        /// <param name="int_pageid">page id</param>
        /// <param name="int_includeid">includeid</param>
        /// <param name="int_usercondition">user condition</param>
        /// <param name="int_openin">openin link</param>
        /// <param name="int_filterposition">filter position</param>
        /// <param name="str_reportsql">report sql</param>
        /// <param name="int_addeveryone">determines whether the records are setable for everyone</param>
        /// <param name="int_accesstype">access type</param>
        /// <param name="obj_report">report object</param>
        /// <returns></returns>
        public int addreport(string str_reportid, string str_objectid, string str_crby, string str_rptname, int int_rpttype, string str_objecttype, string str_relid, string str_rptdesc, string str_customurl, string str_versionid, string str_runrpturl, int int_pageid, int int_includeid, int int_usercondition, int int_openin, int int_filterposition, string str_reportsql, int int_addeveryone, int int_accesstype, out report obj_report)
        {
            // Adds a report. It validates the inputs, normalises the open-in mode, builds the
            // starter XML, inserts the master row, links it to str_versionid as type 2102, loads
            // the report, calls addeveryone, and raises the creation event. Validation codes, in
            // order: creator 905 (limit 7), description 904 (250), name 903 (50), object type 901
            // (7), relationship id 909 (30), custom URL 910 (300).
            string str_sql;
            int int_retval;
            string str_xml = "";
            obj_report = null;
            int_retval = 0;
            try
            {
                if (glbfunctions.ValidateParameter(str_crby, true, true, true, 7) == false)
                {
                    return 905;
                }
                if (glbfunctions.ValidateParameter(str_rptdesc, true, false, false, 250) == false)
                {
                    return 904;
                }
                if (glbfunctions.ValidateParameter(str_rptname, true, true, false, 50) == false)
                {
                    return 903;
                }
                if (glbfunctions.ValidateParameter(str_objecttype, true, true, true, 7) == false)
                {
                    return 901;
                }
                if (glbfunctions.ValidateParameter(str_relid, true, false, true, 30) == false)
                {
                    return 909;
                }
                if (glbfunctions.ValidateParameter(str_customurl, true, false, true, 300) == false)
                {
                    return 910;
                }
                // Only open-in modes 1, 3 and 4 are kept; every other value, for example 2 or 0,
                // is stored as 1.
                switch (int_openin)
                {
                    case 1:
                        break;
                    case 3:
                        break;
                    case 4:
                        break;
                    default:
                        int_openin = 1;
                        break;
                }
                // This report object is created before the insert so it can produce the starter
                // XML. The same instance is loaded later and returned to the caller.
                obj_report = new report();
                obj_report.db = obj_db;
                obj_report.loggedinuser = obj_user;
                obj_report.versionid = id;
                str_xml = obj_report.initialxml(str_rptname, str_reportid, str_rptdesc, str_objectid, str_objecttype, str_relid, int_rpttype, str_customurl, str_runrpturl);
                //report master
                if (int_retval == 0)
                {
                    // The report SQL goes into report_sql. chart_sql and default_report_id are
                    // empty, and iscustom and isdefault are 0. Name, description and run URL are
                    // stored as N'' literals. tenant_id and report_localeid come from the db
                    // helper and the user.
                    str_sql = "insert into " + obj_db.configdb + "portal_report_master " + obj_db.rowlock + " (item_id,created_by,created_date,report_id,report_name,report_type,object_type,report_sql,chart_sql,include_id,iscustom,report_url,isdefault,default_report_id,user_condition,relationship_id,report_desc,report_xml,runrpt_url,page_id,openin,filter_position,tenant_id,access_type,report_localeid) values ('" + sqlvalue(str_objectid) + "','" + sqlvalue(str_crby) + "',getdate(),'" + sqlvalue(str_reportid) + "',N'" + str_rptname.Replace("'", "''") + "'," + int_rpttype + ",'" + sqlvalue(str_objecttype) + "','" + str_reportsql.Replace("'", "''") + "','',"+int_includeid+" ,0,'" + str_customurl.Replace("'", "''") + "',0,''," + int_usercondition + ",'" + sqlvalue(str_relid) + "',N'" + str_rptdesc.Replace("'", "''") + "','" + str_xml.Replace("'", "''") + "',N'" + str_runrpturl.Replace("'", "''") + "'," + int_pageid + "," + int_openin + "," + int_filterposition + ",'" + obj_db.tenantid + "'," + int_accesstype + ",'" + obj_user.localeid + "')";
                    int_retval = obj_db.Execute(str_sql);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                }

                //version link data
                if (int_retval == 0)
                {
                    // This overload links the report to the str_versionid argument, not to this
                    // instance's id. The shorter overload passes id in, so both end up pointing at
                    // the loaded version when called through it.
                    str_sql = "insert into " + obj_db.configdb + "appl_link_data " + obj_db.rowlock + " (version_id,object_type,link_data) values ('" + sqlvalue(str_versionid) + "','2102','" + sqlvalue(str_reportid) + "')";
                    int_retval = obj_db.Execute(str_sql);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                }
                else
                {
                    return int_retval;
                }

                // Loading the new row, granting access with addeveryone, and raising the event
                // each stop the method on failure. The rows already inserted stay in place.
                int_retval = obj_report.load(str_reportid);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                int_retval = obj_report.addeveryone();
                if (int_retval != 0)
                {
                    return int_retval;
                }

                int_retval = obj_report.raisevent("21E0027");
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// this method will add view to a version database
        /// </summary>
        /// <param name="str_moduleid">module id</param>
        /// <param name="str_item_id">item id</param>
        /// <param name="cr_by">created by</param>
        /// <param name="str_view_name">view name</param>
        /// <param name="str_pageid">page id</param>
        /// <param name="view_type">view type</param>
        /// <param name="view_sql">view sql</param>
        /// <param name="isdefault">determines whether the view is default or not</param>
        /// <param name="int_includeid">included</param>
        /// <param name="int_usercondition">user condition</param>
        /// <param name="ifredirect">determines whether redirect is enabled or not</param>
        /// <param name="str_view_url">view url</param>
        /// <param name="int_ifbulk">determines whether operation can be done on record selection or not</param>
        /// <param name="display_type">display type</param>
        /// <param name="str_displayname">display name</param>
        /// <param name="str_relationshipid">relationship id</param>
        /// <param name="view_description">view description</param>
        /// <param name="str_rstempxml">display xml</param>
        /// <param name="str_viewxml">view xml</param>
        /// <param name="int_openin">openin</param>
        /// <param name="int_viewwidth">view width</param>
        /// <param name="int_iseditable">determines whether records are editable or not</param>
        /// <param name="int_ispreview">determines whether records preview is enabled or not</param>
        /// <param name="str_customurl">custom url </param>
        /// <param name="str_customjspath">custom js path</param>
        /// <param name="str_columnholder">column holder</param>
        /// <param name="str_key_field">key field</param>
        /// <param name="int_enablepaging">enable paging</param>
        /// <param name="int_enableduplicate">enable duplicate </param>
        /// <param name="int_sqltype">sql type</param>
        /// <param name="str_saveurl">save url</param>
        /// <param name="int_isroweditor">determines whether row editor is enabled or not</param>
        /// <param name="int_accesstype">access type</param>
        /// <param name="int_export">export</param>
        /// <param name="int_forward">forward</param>
        /// <param name="obj_view">view object</param>
        /// <returns></returns>
        public int addview(string str_moduleid, string str_item_id, string cr_by, string str_view_name, string str_pageid, int view_type, string view_sql, int isdefault, int int_includeid, int int_usercondition, int ifredirect, string str_view_url, int int_ifbulk, int display_type, string str_displayname, string str_relationshipid, string view_description, string str_rstempxml, string str_viewxml, int int_openin, int int_viewwidth, int int_iseditable, int int_ispreview, string str_customurl, string str_customjspath, string str_columnholder, string str_key_field, int int_enablepaging, int int_enableduplicate, int int_sqltype, string str_saveurl, int int_isroweditor, int int_accesstype, int int_export, int int_forward, out view obj_view)
        {
            // Generates the view id from the current user and delegates. A null or empty name
            // becomes "view_" followed by that id, so an id of 123 gives view_123.
            int int_retval = -1;
            string str_viewid = "";
            try
            {
                str_viewid = glbfunctions.getuniquenumber(obj_user.user_kid);
                if (str_view_name == "" || str_view_name == null)
                {
                    str_view_name = "view_" + str_viewid;
                }
                string str_versionid;
                str_versionid = id;

                int_retval = addview(str_viewid, str_moduleid, str_item_id, cr_by, str_view_name, str_pageid, view_type, view_sql, isdefault, int_includeid, int_usercondition, ifredirect, str_view_url, int_ifbulk, display_type, str_displayname, str_relationshipid, view_description, str_rstempxml, str_viewxml, int_openin, int_viewwidth, int_iseditable, int_ispreview, str_customurl, str_customjspath, str_columnholder, str_key_field, int_enablepaging, int_enableduplicate, int_sqltype, str_saveurl, int_isroweditor, int_accesstype, int_export, int_forward, out obj_view);
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// this method will add view to a version database
        /// </summary>
        /// <param name="str_viewid">view id</param>
        /// <param name="str_moduleid">module id</param>
        /// <param name="str_item_id">item id</param>
        /// <param name="cr_by">created by</param>
        /// <param name="str_view_name">view name</param>
        /// <param name="str_pageid">page id</param>
        /// <param name="view_type">view type</param>
        /// <param name="view_sql">view sql</param>
        /// <param name="isdefault">determines whether the view is default or not</param>
        /// <param name="int_includeid">include id</param>
        /// <param name="int_usercondition">user condition</param>
        /// <param name="ifredirect">determines whether redirect is enabled or not</param>
        /// <param name="str_view_url">view url</param>
        /// <param name="int_ifbulk">determines whether operation can be done on record selection or not</param>
        /// <param name="display_type">display type</param>
        /// <param name="str_displayname">display name</param>
        /// <param name="str_relationshipid">relationship id</param>
        /// <param name="view_description">view description</param>
        /// <param name="str_rstempxml">display xml</param>
        /// <param name="str_viewxml">view xml</param>
        /// <param name="int_openin">openin</param>
        /// <param name="int_viewwidth">view width</param>
        /// <param name="int_iseditable">determines whether records are editable or not</param>
        /// <param name="int_ispreview">determines whether records preview is enabled or not</param>
        /// <param name="str_customurl">custom url</param>
        /// <param name="str_customjspath">custom js path</param>
        /// <param name="str_columnholder">column holder</param>
        /// <param name="str_key_field">key field</param>
        /// <param name="int_enablepaging">enable paging</param>
        /// <param name="int_enableduplicate">enable duplicate</param>
        /// <param name="int_sqltype">sql type</param>
        /// <param name="str_saveurl">save url</param>
        /// <param name="int_isroweditor">determines whether row editor is enabled or not</param>
        /// <param name="int_accesstype">access type</param>
        /// <param name="int_export">export</param>
        /// <param name="int_forward">forward</param>
        /// <param name="obj_view">view object</param>
        /// <returns></returns>
        public int addview(string str_viewid, string str_moduleid, string str_item_id, string cr_by, string str_view_name, string str_pageid, int view_type, string view_sql, int isdefault, int int_includeid, int int_usercondition, int ifredirect, string str_view_url, int int_ifbulk, int display_type, string str_displayname, string str_relationshipid, string view_description, string str_rstempxml, string str_viewxml, int int_openin, int int_viewwidth, int int_iseditable, int int_ispreview, string str_customurl, string str_customjspath, string str_columnholder, string str_key_field, int int_enablepaging, int int_enableduplicate, int int_sqltype, string str_saveurl, int int_isroweditor, int int_accesstype, int int_export, int int_forward, out view obj_view)
        {
            // Adds a view. obj_view is created before any check, so callers always get a non-null
            // object, even with a failure code. Codes in check order: name 202 (limit 100), module
            // 107 (7), display name 204 (100), description 203 (250). Only display_type 1 is
            // stored. Any other display type returns 201 without touching the database.
            int int_retval = -1;
            obj_view = new view();
            try
            {
                if (glbfunctions.ValidateParameter(str_view_name, true, true, false, 100) == false)
                {
                    return 202;
                }
                if (glbfunctions.ValidateParameter(str_moduleid, true, true, true, 7) == false)
                {
                    return 107;
                }
                if (glbfunctions.ValidateParameter(str_displayname, true, false, false, 100) == false)
                {
                    return 204;
                }
                if (glbfunctions.ValidateParameter(view_description, true, false, false, 250) == false)
                {
                    return 203;
                }
                // As in addreport and addsearch, only open-in modes 1, 3 and 4 are kept and
                // anything else becomes 1.
                switch (int_openin)
                {
                    case 1:
                        break;
                    case 3:
                        break;
                    case 4:
                        break;
                    default:
                        int_openin = 1;
                        break;
                }
                string str_sql;
                if (display_type == Convert.ToInt32("1"))
                {
                    if (str_pageid == "")
                    {
                        str_pageid = "1";
                    }

                    // An include id of 0 is stored as 1.
                    if (int_includeid == 0)
                    {
                        int_includeid = 1;
                    }

                    // A null URL becomes empty so that the Replace call in the insert below does
                    // not throw.
                    if (str_view_url == "" || str_view_url == null)
                    {
                        str_view_url = "";
                    }

                    // The module id goes into object_type. Several columns get fixed values in the
                    // statement: count_sql, order_sql and category_id are empty, iscustom and
                    // view_mode are 0, and view_version is 3. created_by comes from the logged-in
                    // user. Text columns such as the name, URL, display name and description are
                    // stored as N'' literals.
                    str_sql = "Insert into " + obj_db.configdb + "portal_sys_views " + obj_db.rowlock + " (object_type,item_id,view_id,view_name,view_type,view_sql,isdefault,include_id,user_condition,count_sql,ifredirect,view_url,order_sql,ifbulk,iscustom,customurl,rs_tempxml,rs_xml,display_type,display_name,category_id,relationship_id,view_mode,view_description,view_version,created_by,openin,view_width,iseditable,ispreview,custom_js,columnholder,key_field,enablerownumber,enableduplicate,sqltype,use_roweditor,save_url,tenant_id,access_type,view_localeid,disableexporttoexcel,disableforward) Values ('" + sqlvalue(str_moduleid) + "','" + sqlvalue(str_item_id) + "','" + sqlvalue(str_viewid) + "',N'" + str_view_name.Replace("'", "''") + "','" + view_type + "','" + view_sql.Replace("'", "''") + "',0," + int_includeid + "," + int_usercondition + ",''," + ifredirect + ",N'" + str_view_url.Replace("'", "''") + "','',"+int_ifbulk+",0,'" + str_customurl.Replace("'", "''") + "','" + str_rstempxml.Replace("'", "''") + "','" + str_viewxml.Replace("'", "''") + "'," + display_type + ",N'" + str_displayname.Replace("'", "''") + "','','" + sqlvalue(str_relationshipid) + "',0,N'" + view_description.Replace("'", "''") + "',3,'" + obj_user.user_kid.Replace("'", "''") + "'," + int_openin + "," + int_viewwidth + "," + int_iseditable + "," + int_ispreview + ",'" + str_customjspath.Replace("'", "''") + "','" + str_columnholder.Replace("'", "''") + "','" + str_key_field.Replace("'", "''") + "'," + int_enablepaging + "," + int_enableduplicate + "," + int_sqltype + "," + int_isroweditor + ",'" + str_saveurl.Replace("'", "''") + "','" + obj_db.tenantid + "'," + int_accesstype + ",'" + obj_user.localeid + "'," + int_export + "," + int_forward + ")";
                    int_retval = obj_db.Execute(str_sql);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                    // The view is linked as type 2101 only when a version is loaded. Without one,
                    // the view row exists but no version lists it.
                    if (ifexists == true)
                    {
                        //link data tabe-setting relation sql id:2101 
                        str_sql = "insert into " + obj_db.configdb + "appl_link_data " + obj_db.rowlock + " (version_id,object_type,link_data) values ('" + id + "','2101','" + str_viewid.Replace("'", "''") + "')";
                        int_retval = obj_db.Execute(str_sql);
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }
                    }
                    obj_view.db = obj_db;
                    obj_view.loggedinuser = obj_user;
                    obj_view.versionid = id;
                    // The stored view is loaded into obj_view, access is granted with addeveryone,
                    // and the creation event is raised. The event's status is the final result.
                    int_retval = obj_view.load(str_viewid);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                    int_retval = obj_view.addeveryone();
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                    int_retval = obj_view.raisevent("21E0081");
                }
                else
                {
                    int_retval = 201;
                }


            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }

            return int_retval;
        }

        /// <summary>
        /// this method will link objects to a version
        /// </summary>
        /// <param name="str_objectid">object id</param>
        /// <param name="str_objecttype">object type</param>
        /// <returns></returns>
        public int addlinker(string str_objectid, string str_objecttype)
        {
            // Inserts an appl_link_data row for this version without the duplicate check that
            // addobject makes and without raising an event. The Execute status is returned. With
            // no version loaded the result is 106. A null id or type throws at Replace and is not
            // caught here.
            int int_retval = 0;
            string str_sql = "";
            if (ifexists == true)
            {
                str_sql = "insert into " + obj_db.configdb + "appl_link_data " + obj_db.rowlock + " (version_id,object_type,link_data) values ('" + id + "','" + str_objecttype.Replace("'", "''") + "','" + str_objectid.Replace("'", "''") + "')";
                int_retval = obj_db.Execute(str_sql);
                return int_retval;
            }
            int_retval = 106;
            return int_retval;
        }

        /// <summary>
        /// this method will fetch default included id,based on object type
        /// </summary>
        /// <param name="str_objecttype">object type</param>
        /// <returns></returns>
        private int defaultincludeid(string str_objecttype)
        {
            // Used by addsearch to fill include_id: repositories (2001) get 2, and every other
            // object type gets 1.
            if (str_objecttype == "2001")
            {
                return 2;
            }
            return 1;
        }

        /// <summary>
        /// this method will add search to a version
        /// </summary>
        /// <param name="str_name">search name</param>
        /// <param name="str_help">search help</param>
        /// <param name="str_objectid">object id</param>
        /// <param name="str_objecttype">object type</param>
        /// <param name="str_crby">created by</param>
        /// <param name="str_relationshipid">relationship id</param>
        /// <param name="int_openin">openin</param>
        /// <param name="int_viewwidth">view width</param>
        /// <param name="str_viewurl">view url</param>
        /// <param name="int_repeatunique">determines whetherr to reoeat search on unique</param>
        /// <param name="str_customjspath">custom js path</param>
        /// <param name="str_columnholder">column holder</param>
        /// <param name="str_key_field">key field</param>
        /// <param name="int_enablepaging">enable paging</param>
        /// <param name="int_enableduplicate">enable duplicate</param>
        /// <param name="int_addeveryone">determines whether the records are setable for everyone</param>
        /// <param name="int_accesstype">access type</param>
        /// <param name="str_id">search id</param>
        /// <param name="obj_search">search object</param>
        /// <returns></returns>
        public int addsearch(string str_name, string str_help, string str_objectid, string str_objecttype, string str_crby, string str_relationshipid, int int_openin, int int_viewwidth, string str_viewurl, int int_repeatunique, string str_customjspath, string str_columnholder, string str_key_field, int int_enablepaging, int int_enableduplicate, int int_addeveryone, int int_accesstype, out string str_id, out search obj_search)
        {
            // Generates the search id from the current user and returns it through str_id, so the
            // caller can refer to the new search. Exceptions are logged and rethrown.
            str_id = "";
            int int_return = -1;
            try
            {
                str_id = glbfunctions.getuniquenumber(obj_user.user_kid);
                string str_versionid;
                str_versionid = id;
                int_return = addsearch(str_id, str_name, str_help, str_objectid, str_objecttype, str_crby, str_relationshipid, int_openin, int_viewwidth, str_viewurl, int_repeatunique, str_customjspath, str_columnholder, str_key_field, int_enablepaging, int_enableduplicate, int_addeveryone, int_accesstype, out obj_search);
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return int_return;
        }

        /// <summary>
        /// this method will add search to a version
        /// </summary>
        /// <param name="str_id">search id</param>
        /// <param name="str_name">search name</param>
        /// <param name="str_help">search help</param>
        /// <param name="str_objectid">object id</param>
        /// <param name="str_objecttype">object type</param>
        /// <param name="str_crby">created by</param>
        /// <param name="str_relationshipid">relationship id</param>
        /// <param name="int_openin">openin</param>
        /// <param name="int_viewwidth">view width</param>
        /// <param name="str_viewurl">view url</param>
        /// <param name="int_repeatunique">determines whether to reoeat search on unique</param>
        /// <param name="str_customjspath">custom js path</param>
        /// <param name="str_columnholder">column holder</param>
        /// <param name="str_key_field">key field</param>
        /// <param name="int_enablepaging">enable paging</param>
        /// <param name="int_enableduplicate">enable duplicate</param>
        /// <param name="int_addeveryone">determines whether the records are setable for everyone</param>
        /// <param name="int_accesstype">access type</param>
        /// <param name="obj_search">search object</param>
        /// <returns></returns>
        public int addsearch(string str_id, string str_name, string str_help, string str_objectid, string str_objecttype, string str_crby, string str_relationshipid, int int_openin, int int_viewwidth, string str_viewurl, int int_repeatunique, string str_customjspath, string str_columnholder, string str_key_field, int int_enablepaging, int int_enableduplicate, int int_addeveryone, int int_accesstype, out search obj_search)
        {
            // Adds a search. The validation runs outside the try block: name 8002 (limit 50),
            // object id 8004 (30), help 8008 (250), object type 8010 (30). The search type is
            // always stored as "2", and the open-in mode is normalised as in addview.
            int int_retval = -1;
            string str_searchtype = "2";
            obj_search = null;
            if (glbfunctions.ValidateParameter(str_name, true, true, false, 50) == false)
            {
                return 8002;
            }
            if (glbfunctions.ValidateParameter(str_objectid, true, false, true, 30) == false)
            {
                return 8004;
            }
            if (glbfunctions.ValidateParameter(str_help, true, false, false, 250) == false)
            {
                return 8008;
            }
            if (glbfunctions.ValidateParameter(str_objecttype, true, true, true, 30) == false)
            {
                return 8010;
            }
            switch (int_openin)
            {
                case 1:
                    break;
                case 3:
                    break;
                case 4:
                    break;
                default:
                    int_openin = 1;
                    break;
            }
            string str_sql = "";
            try
            {
                // include_id comes from defaultincludeid, so a repository search stores 2 and a
                // form search 1. tenant_id and search_localeid come from the db helper and the
                // user.
                str_sql = "insert into " + obj_db.configdb + "portal_sys_search_master " + obj_db.rowlock + " (search_id,searchname,searchhelp,objectid,objecttype,searchtype,createdby,createddate,relationship_id,include_id,openin,view_width,view_url,repeat_unique,custom_js,columnholder,key_field,enablerownumber,enableduplicate,tenant_id,access_type,search_localeid) values ('" + sqlvalue(str_id) + "',N'" + str_name.Replace("'", "''") + "',N'" + str_help.Replace("'", "''") + "','" + sqlvalue(str_objectid) + "','" + sqlvalue(str_objecttype) + "','" + str_searchtype + "','" + sqlvalue(str_crby) + "',getdate(),'" + sqlvalue(str_relationshipid) + "'," + defaultincludeid(str_objecttype) + "," + int_openin + "," + int_viewwidth + ",'" + str_viewurl.Replace("'", "''") + "'," + int_repeatunique + ",'" + str_customjspath.Replace("'", "''") + "','" + str_columnholder.Replace("'", "''") + "','" + str_key_field.Replace("'", "''") + "'," + int_enablepaging + "," + int_enableduplicate + ",'" + obj_db.tenantid + "'," + int_accesstype + ",'" + obj_user.localeid + "')";
                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                //link data tabe-setting relation sql id:2104 
                if (int_retval == 0)
                {
                    string str_count = "";
                    // Links the search as type 2104 only when no identical link exists yet.
                    // int.Parse throws on an empty or non-numeric count, and that exception is
                    // logged and rethrown.
                    int_retval = obj_db.GetSingleValue("select count(*) from " + obj_db.configdb + "appl_link_data appl_link_data " + obj_db.nolock + " where version_id='" + id + "' and object_type='2104' and link_data='" + sqlvalue(str_id) + "'", 0, out str_count);
                    if (int.Parse(str_count) == 0)
                    {
                        str_sql = "insert into " + obj_db.configdb + "appl_link_data " + obj_db.rowlock + " (version_id,object_type,link_data) values ('" + id + "','2104','" + sqlvalue(str_id) + "')";
                        int_retval = obj_db.Execute(str_sql);
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }
                    }
                }

                // The results of load, addeveryone and raisevent are not checked. The method
                // returns the status of the last link step, normally 0, even when the event fails.
                // addeveryone is skipped when the new search did not load.
                obj_search = new search();
                obj_search.db = obj_db;
                obj_search.loggedinuser = obj_user;
                obj_search.load(str_id);
                if (obj_search.ifexists)
                {
                    obj_search.addeveryone();
                }

                obj_search.raisevent("21E0114");
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// this method will add relation to a version
        /// </summary>
        /// <param name="str_outrelationshipid">relation id</param>
        /// <param name="str_relationshipname">name of the relation</param>
        /// <param name="str_crby">created by</param>
        /// <param name="str_realtiondesc">relation description</param>
        /// <param name="str_objectid">object id</param>
        /// <param name="str_objecttype">object type</param>
        /// <param name="str_dispname">display name</param>
        /// <param name="str_nodeid">node id</param>
        /// <param name="str_versionid">version id</param>
        /// <param name="int_accesstype">access type</param>
        /// <param name="obj_relation">relation object</param>
        /// <returns></returns>
        public int addrelation(string str_outrelationshipid, string str_relationshipname, string str_crby, string str_realtiondesc, string str_objectid, string str_objecttype, string str_dispname, string str_nodeid, string str_versionid, int int_accesstype, out relation obj_relation)
        {
            // Adds a relationship with a caller-supplied id and root node id. Codes: name 302
            // (limit 100), creator 304 (6), description 303 (250), object id 305, object type also
            // 305. The name must be unused by any other relationship id; a clash returns 310. When
            // the uniqueness query itself fails, its code is returned and nothing is inserted.
            string str_sql = "";
            string str_count = "";
            int int_retval = -1;
            string str_sql1, str_sql2;
            string str_whereclause = "";
            obj_relation = null;
            try
            {
                if (glbfunctions.ValidateParameter(str_relationshipname, true, true, false, 100) == false)
                {
                    return 302;
                }
                if (glbfunctions.ValidateParameter(str_crby, true, true, true, 6) == false)
                {
                    return 304;
                }
                if (glbfunctions.ValidateParameter(str_realtiondesc, false, false, false, 250) == false)
                {
                    return 303;
                }
                if (glbfunctions.ValidateParameter(str_objectid, true, false, true, 30) == false)
                {
                    return 305;
                }
                if (glbfunctions.ValidateParameter(str_objecttype, true, true, true, 30) == false)
                {
                    return 305;
                }
                // Excluding the relationship's own id means a row with the same id and name is not
                // counted as a clash.
                str_whereclause = "select count(*) from " + obj_db.configdb + "appl_relationship_master "+obj_db.nolock+ " where relationship_name = N'" + str_relationshipname.Replace("'", "''") + "' and relationship_id <>'" + sqlvalue(str_outrelationshipid) + "'";
                int_retval = obj_db.GetSingleValue(str_whereclause, 0, out str_count);
                if (Convert.ToInt32(int_retval) == 0)
                {
                    if (Convert.ToInt32(str_count) == 0)
                    {
                        // The master row stores the creator, description, root object and access
                        // type, with tenant_id from the db helper.
                        str_sql = "Insert into " + obj_db.configdb + "appl_relationship_master " + obj_db.rowlock + " (relationship_id,relationship_name,created_by,created_date,rel_desc,object_id,object_type,tenant_id,access_type) Values ('" + sqlvalue(str_outrelationshipid) + "',N'" + str_relationshipname.Replace("'", "''") + "','" + str_crby.Replace("'", "''") + "',getdate(),'" + str_realtiondesc.Replace("'", "''") + "','" + str_objectid.Replace("'", "''") + "','" + str_objecttype.Replace("'", "''") + "','" + obj_db.tenantid + "'," + int_accesstype + ")";
                        int_retval = obj_db.Execute(str_sql);
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }
                        //link data tabe-setting relation sql id:2106 
                        str_sql1 = "insert into " + obj_db.configdb + "appl_link_data " + obj_db.rowlock + " (version_id,object_type,link_data) values ('" + str_versionid.Replace("'", "''") + "','2106','" + sqlvalue(str_outrelationshipid) + "')";
                        // Links the relationship to the str_versionid argument as type 2106, the
                        // type exportrelationship writes and importxml routes to
                        // importrelationship.
                        int_retval = obj_db.Execute(str_sql1);
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }
                        str_sql2 = "Insert into " + obj_db.configdb + "appl_relationship_node " + obj_db.rowlock + " (relationship_id,node_id,node_parentid,lid,rid,node_level,node_desc,object_id,object_type,display_name)  Values ('" + sqlvalue(str_outrelationshipid) + "','" + sqlvalue(str_nodeid) + "','','1','2','1','','" + str_objectid.Replace("'", "''") + "','" + str_objecttype.Replace("'", "''") + "',N'" + str_dispname.Replace("'", "''") + "')";
                        // Writes the single root node of the relationship: no parent, lid 1, rid
                        // 2, level 1, pointing at the given object with the display name.
                        int_retval = obj_db.Execute(str_sql2);
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }
                        // The relation is loaded with versionid set to this version, and its load
                        // status is not checked. Only the event status decides the result, and it
                        // is returned through int_retval.
                        obj_relation = new relation();
                        obj_relation.db = obj_db;
                        obj_relation.loggedinuser = obj_user;
                        obj_relation.versionid = id;
                        obj_relation.load(str_outrelationshipid);
                        int_retval = obj_relation.raisevent("21E0021");
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }
                    }
                    else
                    {
                        int_retval = 310;
                    }
                }
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// this method will add relation to a version
        /// </summary>
        /// <param name="str_relationshipname">name of the relation</param>
        /// <param name="str_crby">created by</param>
        /// <param name="str_realtiondesc">relation description</param>
        /// <param name="str_objectid">object id</param>
        /// <param name="str_objecttype">object type</param>
        /// <param name="str_dispname">display name</param>
        /// <param name="int_accesstype">access type</param>
        /// <param name="str_outrelationshipid">realtion id</param>
        /// <param name="obj_relation">relation object</param>
        /// <returns></returns>
        public int addrelation(string str_relationshipname, string str_crby, string str_realtiondesc, string str_objectid, string str_objecttype, string str_dispname, int int_accesstype, out string str_outrelationshipid, out relation obj_relation)
        {
            // Creates two ids with getuniquenumber, first for the relationship and then for its
            // root node. It uses this instance's id as the version and delegates. The relationship
            // id is returned through str_outrelationshipid.
            int int_retval = -1;
            str_outrelationshipid = "";
            string str_nodeid = "";
            string str_versionid = "";
            obj_relation = null;
            try
            {
                str_outrelationshipid = glbfunctions.getuniquenumber(obj_user.user_kid);
                str_nodeid = glbfunctions.getuniquenumber(obj_user.user_kid);
                str_versionid = id;

                int_retval = addrelation(str_outrelationshipid, str_relationshipname, str_crby, str_realtiondesc, str_objectid, str_objecttype, str_dispname, str_nodeid, str_versionid, int_accesstype, out obj_relation);
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// this method will insert appl right
        /// </summary>
        /// <param name="str_sqlinsert"></param>
        /// <returns></returns>
        public int addapplrights(string str_sqlinsert)
        {
            // Runs the given statement as it is and raises the rights event only after it
            // succeeds. addrights builds one such insert per rights row.
            int int_retval = -1;
            try
            {
                int_retval = obj_db.Execute(str_sqlinsert);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                int_retval = raisevent("21E0007");
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// this method will delete appl right
        /// </summary>
        /// <returns></returns>
        public int delapplrights()
        {
            // Removes every appl_rights row for this version from the data database. The event is
            // raised only when rows existed. With no rows, the count query's status, normally 0,
            // is returned without an event. There is no try block, so exceptions reach the caller.
            string str_sql;
            string str_cnt = "";
            int int_retval = -1;

            str_sql = "Select Count(*) from " + obj_db.datadb + "appl_rights " + obj_db.nolock + " Where version_id ='" + id + "'";
            int_retval = obj_db.GetSingleValue(str_sql, 0, out str_cnt);
            if (int_retval != 0)
            {
                return int_retval;
            }
            if (Convert.ToInt32(str_cnt) != 0)
            {
                str_sql = "Delete from " + obj_db.datadb + "appl_rights " + obj_db.rowlock + " Where version_id ='" + id + "'";

                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                int_retval = raisevent("21E0009");
            }
            return int_retval;
        }

        /// <summary>
        /// this method will fetch versions based on object
        /// </summary>
        /// <param name="str_objectid"></param>
        /// <param name="str_objecttype"></param>
        /// <param name="obj_ds"></param>
        /// <returns></returns>
        public int getassignedobjects(string str_objectid, string str_objecttype, out DataSet obj_ds)
        {
            // A reverse lookup: it lists every appl_link_data row for one object across all
            // versions, not only this one. Exceptions are logged with the statement and leave the
            // out set null.
            obj_ds = null;
            string str_sql = string.Empty;
            string str_mod = string.Empty;
            int int_retval = -1;
            try
            {
                str_sql = "Select version_id,object_type,link_data,create_option from " + obj_db.configdb + "appl_link_data " + obj_db.nolock + " Where object_type = '" + str_objecttype.Replace("'", "''") + "' and link_data = '" + str_objectid.Replace("'", "''") + "'";
                int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.getassignedobjects", str_sql);
            }
            return int_retval;
        }

        /// <summary>
        /// this method will check whether the object is associated to any folder
        /// </summary>
        /// <param name="str_objectid">object id</param>
        /// <param name="str_objecttype">object type</param>
        /// <param name="bool_ifexist">return true if exists; otherwise false</param>
        /// <returns></returns>
        public int getclubbedobjects(string str_objectid, string str_objecttype, out bool bool_ifexist)
        {
            // Sets bool_ifexist when the object appears as an item in any tree of this version.
            // The count query's status is returned. On an exception the flag stays false and the
            // log records the statement.
            bool_ifexist = false;
            string str_sql = "";
            string str_count = "";
            int int_retval = -1;
            try
            {
                str_sql = "select count(objectid) from " + obj_db.configdb + "appl_treeitems appl_treeitems " + obj_db.nolock + " inner join " + obj_db.configdb + "appl_tree appl_tree " + obj_db.nolock + " on appl_tree.version_id='" + id + "' and appl_tree.tree_id=appl_treeitems.treeid and appl_treeitems.objectid='" + sqlvalue(str_objectid) + "' and appl_treeitems.objecttype='" + sqlvalue(str_objecttype) + "'";
                int_retval = obj_db.GetSingleValue(str_sql, 0, out str_count);
                if (Convert.ToInt32(str_count) > 0)
                {
                    bool_ifexist = true;
                }
                else
                {
                    bool_ifexist = false;
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.getclubbedobjects", str_sql);
            }
            return int_retval;
        }

        /// <summary>
        /// this method will fetch the associted objects
        /// </summary>
        /// <param name="str_objecttype"></param>
        /// <param name="obj_ds"></param>
        /// <returns></returns>
        public int getassociatedobjects(string str_objecttype, out DataSet obj_ds)
        {
            // Returns version_id, object_type, link_data and create_option for every link of one
            // type in this version. exportassociated reads link_data from column 2.
            obj_ds = null;
            string str_sql = "";
            int int_retval = -1;
            try
            {
                str_sql = "select version_id,object_type,link_data,create_option from " + obj_db.configdb + "appl_link_data " + obj_db.nolock + " where object_type = '" + str_objecttype.Replace("'", "''") + "' and version_id='" + id + "'";
                int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.getassociatedobjects", str_sql);
            }
            return int_retval;
        }

        /// <summary>
        /// this method will add rights 
        /// </summary>
        /// <param name="str_xml"></param>
        /// <returns></returns>
        public int addrights(string str_xml)
        {
            // Replaces this version's access rights from an XML list of items. It builds the
            // insert column list from the current user modules, parses the XML, deletes the old
            // rights, then inserts one row per item with a non-empty value attribute. Each row
            // goes through addapplrights and raises an event. The result is the last insert's
            // status, or -1 when no item has a value or an exception occurs. Exceptions are logged
            // and not rethrown.
            XmlNode obj_node;
            XmlNodeList obj_nodelist;
            XmlDocument appl_xml = new XmlDataDocument();
            // With XmlResolver set to null, the document does not fetch external DTDs or entities
            // while loading.
            appl_xml.XmlResolver = null;
            string str_nodeusergroupid,
            str_nodetype;
            string str_nodevalue = "";
            string str_sqlinsert, str_rowvalues;
            string str_id, str_sqlrow;
            int int_retval = -1;
            ICollection obj_moudulecolumns;
            usermodulelist obj_modules = new usermodulelist();
            try
            {
                obj_modules.db = obj_db;
                obj_modules.loggedinuser = obj_user;
                obj_modules.getmodules();
                obj_moudulecolumns = obj_modules.items;
                // The column list always starts with version_id, user_group_id, user_type and
                // appl_instance_id, adds one column per module from columnprimary, and ends with
                // tenant_id. For example, modules A and B give
                // (version_id,user_group_id,user_type,appl_instance_id,A,B,tenant_id).
                str_sqlinsert = "Insert into " + obj_db.datadb + "appl_rights (version_id,user_group_id,user_type,appl_instance_id";
                if (obj_moudulecolumns != null)
                {
                    foreach (usermodules obj_module in obj_moudulecolumns)
                    {
                        str_sqlinsert = str_sqlinsert + "," + obj_module.columnprimary;
                    }
                }
                str_sqlinsert += ",tenant_id) values ";
                // The XML is parsed before the old rights are deleted, so malformed XML throws and
                // leaves the existing rights in place.
                appl_xml.LoadXml(str_xml);
                obj_nodelist = appl_xml.SelectNodes("items/item");
                // Old rights are removed before any new row is written. If an insert fails later,
                // the version is left with only the rows inserted so far.
                delapplrights();
                if (obj_nodelist.Count > 0)
                {
                    //moving into nodelist
                    for (int rows = 0; rows < obj_nodelist.Count; rows++)
                    {
                        
                        obj_node = obj_nodelist.Item(rows);
                        str_id = glbfunctions.getuniquenumber(obj_user.user_kid);
                        xmlutil.getattribute(null, obj_node, "type", out str_nodetype);
                        xmlutil.getattribute(null, obj_node, "value", out str_nodevalue);
                        // The value attribute fills user_group_id, the type attribute fills
                        // user_type, and a fresh unique number fills appl_instance_id. For
                        // example, an item with type u, value g1, A 1 and B 0 gives
                        // ('V','g1','u','N','1','0','T') with V the version, N the new number and
                        // T the tenant.
                        str_rowvalues = "('" + id.Replace("'", "''") + "','" + str_nodevalue.Replace("'", "''") + "','" + str_nodetype.Replace("'", "''") + "','" + str_id + "'";
                        if (obj_moudulecolumns != null)
                        {
                            string str_columnval = "";
                            foreach (usermodules obj_module in obj_moudulecolumns)
                            {
                                // Module attributes are read in the same order as the module
                                // columns were added to the header, so each value lines up with
                                // its column.
                                xmlutil.getattribute(null, obj_node, obj_module.columnprimary, out str_columnval);
                                str_rowvalues = str_rowvalues + ",'" + str_columnval.Replace("'", "''") + "'";
                            }
                        }
                        str_rowvalues = str_rowvalues + ",'" + obj_db.tenantid + "')";
                        str_sqlrow = str_sqlinsert + str_rowvalues;
                        // Items with an empty value attribute are skipped, and no row is written
                        // for them.
                        if (str_nodevalue != "")
                        {
                            int_retval = this.addapplrights(str_sqlrow);
                        }
                    }
                }
                obj_moudulecolumns = null;
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                int_retval = -1;
            }
            finally
            {
                if (obj_modules != null)
                {
                    obj_modules.Dispose();
                }

                obj_modules = null;
                obj_node = null;
                obj_nodelist = null;
                appl_xml = null;
            }
            return int_retval;
        }

        /// <summary>
        /// this method will fetch accesss xml
        /// </summary>
        /// <param name="str_xml">xml string</param>
        /// <returns></returns>
        public int getaccessxml(out string str_xml)
        {
            // Produces the version's security XML through usermodules.getsetsecurityxml. It passes
            // the config and data database prefixes, the appl_version and appl_rights tables, the
            // user_group_id and user_type columns, and version_id equal to this version's id.
            // Exceptions are logged and return -1.
            str_xml = "";
            int int_retval = -1;
            try
            {
                usermodules obj_modules = new usermodules();
                obj_modules.db = obj_db;
                obj_modules.loggedinuser = obj_user;
                int_retval = obj_modules.getsetsecurityxml(obj_db.configdb, "appl_version", "appl_rights", "", obj_db.datadb, "user_group_id", "user_type", "version_id", id, "", out  str_xml);
                obj_modules.Dispose();
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
            }
            return int_retval;
        }

        /// <summary>
        /// this method will export the versions
        /// </summary>
        /// <param name="str_path"> path</param>
        /// <param name="bool_exportobjects">determines whether to export objects or not</param>
        /// <param name="obj_zipnode"></param>
        /// <returns></returns>
        public int export(string str_path, bool bool_exportobjects, XmlNode obj_zipnode)
        {
            // Writes every view, report, rule, search, relationship, dashboard and tree of this
            // version into str_path, one XML file each. It appends a Zip element with type and
            // filename to obj_zipnode for every file. The seven exporters run in that fixed order,
            // and each runs even after an earlier failure. The last nonzero code is returned. The
            // Zip types used are 26, 2101, 2102, 2107, 2104, 2106, 2112 and 2110, the same codes
            // importxml dispatches on.
            int int_retval = -1;
            int int_return = 0;
            try
            {
                //export views
                int_retval = exportviews(str_path, obj_zipnode);
                if (int_retval != 0)
                {
                    int_return = int_retval;
                }
                //end
                //export reports
                int_retval = exportreports(str_path, obj_zipnode);
                if (int_retval != 0)
                {
                    int_return = int_retval;
                }
                //end
                //export rules
                int_retval = exportrules(str_path, obj_zipnode);
                if (int_retval != 0)
                {
                    int_return = int_retval;
                }
                //end
                //export search
                int_retval = exportsearch(str_path, obj_zipnode);
                if (int_retval != 0)
                {
                    int_return = int_retval;
                }
                //end
                //export relationship
                int_retval = exportrelationship(str_path, obj_zipnode);
                if (int_retval != 0)
                {
                    int_return = int_retval;
                }
                //end
                //export dashboard
                int_retval = exportdashboard(str_path, obj_zipnode);
                if (int_retval != 0)
                {
                    int_return = int_retval;
                }
                //end
                //export tree
                int_retval = exporttree(str_path, obj_zipnode);
                if (int_retval != 0)
                {
                    int_return = int_retval;
                }
                //end
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.export", "");
            }
            return int_return;
        }

        /// <summary>
        /// this method will fetch view list
        /// </summary>
        /// <param name="obj_list">views list object </param>
        /// <returns></returns>
        public int getviewlist(out viewlist obj_list)
        {
            // Returns every view of this version, with no module filter and an empty search.
            // exportviews and getviewtags build on it. The caller owns the returned list.
            obj_list = null;
            int int_return = -1;
            try
            {
                obj_list = new viewlist();
                obj_list.versionid = id;
                obj_list.loggedinuser = obj_user;
                obj_list.db = obj_db;
                int_return = obj_list.getitems("");
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.Version.getviewlist", "");
            }
            return int_return;
        }

        /// <summary>
        /// this method will export views
        /// </summary>
        /// <param name="str_path"> path</param>
        /// <param name="obj_zipnode"></param>
        /// <returns></returns>
        private int exportviews(string str_path, XmlNode obj_zipnode)
        {
            // For each view of the version it writes view followed by the view id and .xml, with
            // Zip type 2101. Views whose object id is blank or NULL also export their reference
            // connection first, as connection followed by the connection id and .xml, with Zip
            // type 26. That connection entry therefore comes before its view in the manifest.
            int int_return = -1;
            viewlist obj_viewlist = null;
            string str_xml = "";
            string str_xmlconn = "";
            string str_id = "";
            try
            {
                string str_filepath = string.Concat(obj_db.serverconfig.tempfolderpath(), "\\", obj_user.user_kid, "\\Application\\Extract\\");
                int_return = getviewlist(out obj_viewlist);
                if (int_return == 0)
                {
                    if (obj_viewlist != null)
                    {
                        if (obj_viewlist.items.Count > 0)
                        {
                            foreach (view curview in obj_viewlist)
                            {
                                if (curview.objectid.Trim() == "" || curview.objectid.Trim() == "NULL" || curview.objectid.Trim() == null)
                                {
                                    curview.exportrefconnection(out str_id, out str_xmlconn);
                                    str_xml = "connection" + str_id + ".xml";
                                    // addfile never overwrites an existing file. When two views
                                    // share a connection, the file is written once but the
                                    // manifest gets a Zip entry for each view.
                                    addfile(str_path + "\\" + str_xml, str_xmlconn);
                                    xmlutil.appendnode(null, obj_zipnode, "<Zip type=" + '"' + glbfunctions.encodexml("26") + '"' + " filename=" + '"' + glbfunctions.encodexml(str_xml) + '"' + "/>", "", false);
                                }
                                curview.export(out str_xmlconn);
                                str_xml = "view" + curview.id + ".xml";
                                addfile(str_path + "\\" + str_xml, str_xmlconn);
                                xmlutil.appendnode(null, obj_zipnode, "<Zip type=" + '"' + glbfunctions.encodexml("2101") + '"' + " filename=" + '"' + glbfunctions.encodexml(str_xml) + '"' + "/>", "", false);
                                curview.Dispose();
                            }
                        }
                        obj_viewlist.Dispose();
                    }
                    obj_viewlist = null;
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.exportviews", "");
            }

            return int_return;
        }

        /// <summary>
        /// this method will fetch report list
        /// </summary>
        /// <param name="obj_list">report list object </param>
        /// <returns></returns>
        public int getreportlist(out reportlist obj_list)
        {
            // Returns every report of this version with an empty search. exportreports and
            // getreporttags rely on it.
            obj_list = null;
            int int_return = -1;
            try
            {
                obj_list = new reportlist();
                obj_list.versionid = id;
                obj_list.loggedinuser = obj_user;
                obj_list.db = obj_db;
                int_return = obj_list.getitems("");
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.getreportlist", "");
            }
            return int_return;
        }

        /// <summary>
        /// this method will export report
        /// </summary>
        /// <param name="str_path">path</param>
        /// <param name="obj_zipnode"></param>
        /// <returns></returns>
        private int exportreports(string str_path, XmlNode obj_zipnode)
        {
            // Exports each report of the version as report followed by the report id and .xml,
            // with Zip type 2102. When a matching .rdlc file exists under the install directory's
            // storage\rdlc folder, it is copied next to the XML, overwriting any earlier copy. No
            // Zip entry is added for the .rdlc itself.
            string str_id = "";
            string str_xml = "";
            string str_path1 = "";
            int int_return = -1;
            reportlist obj_reportlist = null;
            try
            {
                string str_filepath = string.Concat(obj_db.serverconfig.tempfolderpath(), "\\", obj_user.user_kid, "\\Application\\Extract\\");
                int_return = getreportlist(out obj_reportlist);
                if (int_return == 0)
                {
                    if (obj_reportlist != null)
                    {
                        if (obj_reportlist.items.Count > 0)
                        {
                            foreach (report currep in obj_reportlist)
                            {
                                str_xml = currep.export();
                                str_path1 = obj_db.serverconfig.installdir + "\\storage\\rdlc\\" + currep.id + ".rdlc";
                                if (File.Exists(str_path1))
                                {
                                    File.Copy(str_path1, str_path + "\\" + currep.id + ".rdlc", true);
                                }
                                str_id = "report" + currep.id + ".xml";
                                addfile(str_path + "\\" + str_id, str_xml);
                                xmlutil.appendnode(null, obj_zipnode, "<Zip type=" + '"' + glbfunctions.encodexml("2102") + '"' + " filename=" + '"' + glbfunctions.encodexml(str_id) + '"' + "/>", "", false);
                                currep.Dispose();
                            }
                        }
                        obj_reportlist.Dispose();
                    }
                    obj_reportlist = null;
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.exportreports", "");
            }
            return int_return;
        }

        /// <summary>
        /// this method will fetch rule list 
        /// </summary>
        /// <param name="obj_list">rule list object </param>
        /// <returns></returns>
        public int getrulelist(out rulelist obj_list)
        {
            // Returns every rule of this version with an empty search. exportrules builds on it.
            obj_list = null;
            int int_return = -1;
            try
            {
                obj_list = new rulelist();
                obj_list.versionid = id;
                obj_list.loggedinuser = obj_user;
                obj_list.db = obj_db;
                int_return = obj_list.getitems("");
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.getrulelist", "");
            }
            return int_return;
        }

        /// <summary>
        /// this method will export rules
        /// </summary>
        /// <param name="str_path">path</param>
        /// <param name="obj_zipnode"></param>
        /// <returns></returns>
        private int exportrules(string str_path, XmlNode obj_zipnode)
        {
            // Exports each rule as rule followed by the rule id and .xml, with Zip type 2107. Each
            // rule is disposed once its file and manifest entry are written.
            string str_xml = "";
            string str_id = "";
            int int_return = -1;
            rulelist obj_rulelist = null;
            try
            {
                string str_filepath = string.Concat(obj_db.serverconfig.tempfolderpath(), "\\", obj_user.user_kid, "\\Application\\Extract\\");
                int_return = getrulelist(out obj_rulelist);
                if (int_return == 0)
                {
                    if (obj_rulelist != null)
                    {
                        if (obj_rulelist.items.Count > 0)
                        {

                            foreach (rule currule in obj_rulelist)
                            {
                                currule.export(out str_xml);
                                str_id = "rule" + currule.id + ".xml";
                                addfile(str_path + "\\" + str_id, str_xml);
                                xmlutil.appendnode(null, obj_zipnode, "<Zip type=" + '"' + glbfunctions.encodexml("2107") + '"' + " filename=" + '"' + glbfunctions.encodexml(str_id) + '"' + "/>", "", false);
                                currule.Dispose();
                            }
                        }
                        obj_rulelist.Dispose();
                    }
                    obj_rulelist = null;
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.exportrules", "");
            }
            return int_return;
        }

        /// <summary>
        /// this method will export search
        /// </summary>
        /// <param name="str_path">path</param>
        /// <param name="obj_zipnode"></param>
        /// <returns></returns>
        private int exportsearch(string str_path, XmlNode obj_zipnode)
        {
            // Exports each search returned by getsearchs with empty filters as search followed by
            // the search id and .xml, with Zip type 2104.
            string str_xml = "";
            string str_id = "";
            int int_return = -1;
            searchlist obj_searchlist = null;
            try
            {
                string str_filepath = string.Concat(obj_db.serverconfig.tempfolderpath(), "\\", obj_user.user_kid, "\\Application\\Extract\\");
                int_return = getsearchs("", "", out obj_searchlist);
                if (int_return == 0)
                {
                    if (obj_searchlist != null)
                    {
                        if (obj_searchlist.items.Count > 0)
                        {
                            foreach (search cursearch in obj_searchlist)
                            {
                                cursearch.export(out str_xml);
                                str_id = "search" + cursearch.id + ".xml";
                                addfile(str_path + "\\" + str_id, str_xml);
                                xmlutil.appendnode(null, obj_zipnode, "<Zip type=" + '"' + glbfunctions.encodexml("2104") + '"' + " filename=" + '"' + glbfunctions.encodexml(str_id) + '"' + "/>", "", false);
                                cursearch.Dispose();
                            }
                        }
                        obj_searchlist.Dispose();
                    }
                    obj_searchlist = null;
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.exportsearch", "");
            }
            return int_return;
        }

        /// <summary>
        /// this method will export relation
        /// </summary>
        /// <param name="str_path">path</param>
        /// <param name="obj_zipnode"></param>
        /// <returns></returns>
        private int exportrelationship(string str_path, XmlNode obj_zipnode)
        {
            // Exports each relationship as relationship followed by the relationship id and .xml,
            // with Zip type 2106. It takes the XML string that relation.export returns.
            string str_xml = "";
            string str_id = "";
            int int_return = -1;
            relationlist obj_relationlist = null;
            try
            {
                string str_filepath = string.Concat(obj_db.serverconfig.tempfolderpath(), "\\", obj_user.user_kid, "\\Application\\Extract\\");
                int_return = getrelationships("", "", out obj_relationlist);
                if (int_return == 0)
                {
                    if (obj_relationlist != null)
                    {
                        if (obj_relationlist.items.Count > 0)
                        {
                            foreach (relation currelation in obj_relationlist)
                            {
                                str_xml = currelation.export();
                                str_id = "relationship" + currelation.id + ".xml";
                                addfile(str_path + "\\" + str_id, str_xml);
                                xmlutil.appendnode(null, obj_zipnode, "<Zip type=" + '"' + glbfunctions.encodexml("2106") + '"' + " filename=" + '"' + glbfunctions.encodexml(str_id) + '"' + "/>", "", false);

                                currelation.Dispose();
                            }
                        }
                        obj_relationlist.Dispose();
                    }
                    obj_relationlist = null;
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.exportrelationship", "");
            }
            return int_return;
        }

        /// <summary>
        /// this method will fetch tree list
        /// </summary>
        /// <param name="obj_treelist">tree list object</param>
        /// <returns></returns>
        public int gettreelist(out treelist obj_treelist)
        {
            // Returns every tree of this version with an empty search. trashtrees and exporttree
            // use it.
            obj_treelist = null;
            int int_retval = -1;
            try
            {
                obj_treelist = new treelist();
                obj_treelist.db = obj_db;
                obj_treelist.loggedinuser = obj_user;
                obj_treelist.versionid = id;
                int_retval = obj_treelist.getitems("");
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.gettreelist", "");
            }
            return int_retval;
        }

        /// <summary>
        /// this method will export tree
        /// </summary>
        /// <param name="str_path">path</param>
        /// <param name="obj_zipnode"></param>
        /// <returns></returns>
        private int exporttree(string str_path, XmlNode obj_zipnode)
        {
            // Exports each tree as tree followed by the tree id and .xml, with Zip type 2110.
            string str_xml = "";
            string str_id = "";
            int int_return = -1;
            treelist obj_treelist = null;
            try
            {
                int_return = gettreelist(out obj_treelist);
                if (int_return == 0)
                {
                    if (obj_treelist != null)
                    {
                        if (obj_treelist.items.Count > 0)
                        {
                            foreach (tree curtree in obj_treelist)
                            {
                                curtree.export(out str_xml);
                                str_id = "tree" + curtree.id + ".xml";
                                addfile(str_path + "\\" + str_id, str_xml);
                                xmlutil.appendnode(null, obj_zipnode, "<Zip type=" + '"' + glbfunctions.encodexml("2110") + '"' + " filename=" + '"' + glbfunctions.encodexml(str_id) + '"' + "/>", "", false);
                                curtree.Dispose();
                            }
                        }
                        obj_treelist.Dispose();
                    }
                    obj_treelist = null;
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.exporttree", "");
            }
            return int_return;
        }

        /// <summary>
        /// this method will export dashboard
        /// </summary>
        /// <param name="str_path">path</param>
        /// <param name="obj_zipnode"></param>
        /// <returns></returns>
        private int exportdashboard(string str_path, XmlNode obj_zipnode)
        {
            // Exports each dashboard returned by getdashboards with empty filters as dashboard
            // followed by the dashboard id and .xml, with Zip type 2112.
            string str_xml = "";
            string str_id = "";
            int int_return = -1;
            dashboardlist obj_dashboardlist = null;
            try
            {
                string str_filepath = string.Concat(obj_db.serverconfig.tempfolderpath(), "\\", obj_user.user_kid, "\\Application\\Extract\\");
                int_return = getdashboards("", "", out obj_dashboardlist);
                if (int_return == 0)
                {
                    if (obj_dashboardlist != null)
                    {
                        if (obj_dashboardlist.items.Count > 0)
                        {
                            foreach (dashboard curdashboard in obj_dashboardlist)
                            {
                                str_xml = curdashboard.export();
                                str_id = "dashboard" + curdashboard.id + ".xml";
                                addfile(str_path + "\\" + str_id, str_xml);
                                xmlutil.appendnode(null, obj_zipnode, "<Zip type=" + '"' + glbfunctions.encodexml("2112") + '"' + " filename=" + '"' + glbfunctions.encodexml(str_id) + '"' + "/>", "", false);
                                curdashboard.Dispose();
                            }
                        }
                        obj_dashboardlist.Dispose();
                    }
                    obj_dashboardlist = null;
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.exportdashboard", "");
            }
            return int_return;
        }


        /// <summary>
        /// this method will add file to the folder
        /// </summary>
        /// <param name="str_filename">file name</param>
        /// <param name="str_xml">xml string</param>
        /// <returns></returns>
        private int addfile(string str_filename, string str_xml)
        {
            // Writes the XML to a new file only when the text is non-empty and no file with that
            // name exists yet. An existing file is left untouched. The return value is always 0. A
            // write error, for example a missing folder, is only logged, so the exporters cannot
            // detect it. StreamWriter's default encoding is UTF-8 without a byte order mark.
            int int_retval = 0;
            try
            {
                if (str_xml != null && str_xml != "" && File.Exists(str_filename) == false)
                {
                    // FileMode.CreateNew throws if the file appears between the existence check
                    // and the open. The catch below logs that case.
                    FileStream fs = new FileStream(str_filename, FileMode.CreateNew, FileAccess.Write);
                    StreamWriter stw = new StreamWriter(fs);
                    // On a newly created file the end of the stream is position 0, so the text is
                    // written from the start.
                    stw.BaseStream.Seek(0, SeekOrigin.End);
                    stw.Write(str_xml);
                    stw.Flush();
                    stw.Close();
                    stw.Dispose();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
            }
            return int_retval;
        }

        /// <summary>
        /// this method will identify and import xml
        /// </summary>
        /// <param name="str_path">path</param>
        /// <param name="str_objecttype">object type</param>
        /// <param name="str_xml">xml string</param>
        /// <returns></returns>
        public int importxml(string str_path, string str_objecttype, string str_xml)
        {
            // Sends one exported XML document to the importer for its Zip type. The types are 26
            // connection, 2101 view, 2102 report with str_path, 2107 rule, 2106 relationship, 2104
            // search, 2112 dashboard and 2110 tree. Any other type goes to importassociated along
            // with str_path. It returns 0 or the importer's nonzero code. Exceptions are logged
            // and return 0.
            int int_retval = -1;
            int int_return = 0;
            try
            {
                if (str_objecttype == "26")//connection
                {
                    int_retval = importconnection(str_xml);
                    if (int_retval != 0)
                    {
                        int_return = int_retval;
                    }
                }
                else if (str_objecttype == "2101")//views
                {
                    int_retval = importviews(str_xml);
                    if (int_retval != 0)
                    {
                        int_return = int_retval;
                    }
                }
                else if (str_objecttype == "2102")//reports
                {
                    int_retval = importreports(str_path, str_xml);
                    if (int_retval != 0)
                    {
                        int_return = int_retval;
                    }
                }
                else if (str_objecttype == "2107")//rules
                {
                    int_retval = importrules(str_xml);
                    if (int_retval != 0)
                    {
                        int_return = int_retval;
                    }
                }
                else if (str_objecttype == "2106")//relationship
                {
                    int_retval = importrelationship(str_xml);
                    if (int_retval != 0)
                    {
                        int_return = int_retval;
                    }
                }

                else if (str_objecttype == "2104")//search
                {
                    int_retval = importsearch(str_xml);
                    if (int_retval != 0)
                    {
                        int_return = int_retval;
                    }
                }
                else if (str_objecttype == "2112")//dashboard
                {
                    int_retval = importdashboard(str_xml);
                    if (int_retval != 0)
                    {
                        int_return = int_retval;
                    }
                }
                else if (str_objecttype == "2110")//trees
                {
                    int_retval = importtree(str_xml);
                    if (int_retval != 0)
                    {
                        int_return = int_retval;
                    }
                }
                else
                {
                    int_retval = importassociated(str_path, str_xml);
                    if (int_retval != 0)
                    {
                        int_return = int_retval;
                    }
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.importxml", "");
            }
            return int_return;
        }

        /// <summary>
        /// this method will impoert connection
        /// </summary>
        /// <param name="str_xml">xml string</param>
        /// <returns></returns>
        private int importconnection(string str_xml)
        {
            // Imports one connection document through a temporary connection object. The status
            // comes from connection.import, and exceptions are logged and return -1.
            int int_retval = -1;
            try
            {
                connection obj_con = new connection();
                obj_con.db = obj_db;
                obj_con.loggedinuser = obj_user;
                int_retval = obj_con.import(str_xml);
                obj_con.Dispose();
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.importconnection", "");
            }
            return int_retval;
        }

        /// <summary>
        /// this method will impoert views
        /// </summary>
        /// <param name="str_xml">xml string</param>
        /// <returns></returns>
        private int importviews(string str_xml)
        {
            // Imports one view document through a temporary view object and returns its import
            // status.
            int int_retval = -1;
            try
            {
                view obj_view = new view();
                obj_view.db = obj_db;
                obj_view.loggedinuser = obj_user;
                int_retval = obj_view.import(str_xml);
                obj_view.Dispose();
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.importviews", "");
            }
            return int_retval;
        }

        /// <summary>
        /// this method will impoert reports
        /// </summary>
        /// <param name="str_path">path</param>
        /// <param name="str_xml">xml string</param>
        /// <returns></returns>
        private int importreports(string str_path, string str_xml)
        {
            // Passes the extraction path along with the XML, since reports may have an .rdlc file
            // stored next to their XML by exportreports.
            int int_retval = -1;
            try
            {
                report obj_reports = new report();
                obj_reports.db = obj_db;
                obj_reports.loggedinuser = obj_user;
                int_retval = obj_reports.import(str_path, str_xml);
                obj_reports.Dispose();
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.importreports", "");
            }
            return int_retval;
        }

        /// <summary>
        /// this method will impoert rules
        /// </summary>
        /// <param name="str_xml">xml string</param>
        /// <returns></returns>
        private int importrules(string str_xml)
        {
            // Imports one rule document through a temporary rule object and returns its import
            // status.
            int int_retval = -1;
            try
            {
                rule obj_rule = new rule();
                obj_rule.db = obj_db;
                obj_rule.loggedinuser = obj_user;
                int_retval = obj_rule.import(str_xml);
                obj_rule.Dispose();
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.importrules", "");
            }
            return int_retval;
        }

        /// <summary>
        /// this method will impoert relationship
        /// </summary>
        /// <param name="str_xml">xml string</param>
        /// <returns></returns>
        private int importrelationship(string str_xml)
        {
            // Imports one relationship document through a temporary relation object and returns
            // its import status.
            int int_retval = -1;
            try
            {
                relation obj_relation = new relation();
                obj_relation.db = obj_db;
                obj_relation.loggedinuser = obj_user;
                int_retval = obj_relation.import(str_xml);
                obj_relation.Dispose();
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.importrelationship", "");
            }
            return int_retval;
        }

        /// <summary>
        /// this method will impoert search
        /// </summary>
        /// <param name="str_xml">xml string</param>
        /// <returns></returns>
        private int importsearch(string str_xml)
        {
            // Imports one search document through a temporary search object and returns its import
            // status.
            int int_retval = -1;
            try
            {
                search obj_search = new search();
                obj_search.db = obj_db;
                obj_search.loggedinuser = obj_user;
                int_retval = obj_search.import(str_xml);
                obj_search.Dispose();
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.importsearch", "");
            }
            return int_retval;
        }

        /// <summary>
        /// this method will impoert dashboard
        /// </summary>
        /// <param name="str_xml">xml string</param>
        /// <returns></returns>
        private int importdashboard(string str_xml)
        {
            // Imports one dashboard document through a temporary dashboard object and returns its
            // import status.
            int int_retval = -1;
            try
            {
                dashboard obj_dashboard = new dashboard();
                obj_dashboard.db = obj_db;
                obj_dashboard.loggedinuser = obj_user;
                int_retval = obj_dashboard.import(str_xml);
                obj_dashboard.Dispose();
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.importdashboard", "");
            }
            return int_retval;
        }

        /// <summary>
        /// this method will impoert tree
        /// </summary>
        /// <param name="str_xml">xml string</param>
        /// <returns></returns>
        private int importtree(string str_xml)
        {
            // Imports one tree document through a temporary tree object and returns its import
            // status.
            int int_retval = -1;
            try
            {
                tree obj_tree = new tree();
                obj_tree.db = obj_db;
                obj_tree.loggedinuser = obj_user;
                int_retval = obj_tree.import(str_xml);
                obj_tree.Dispose();
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.importtree", "");
            }
            return int_retval;
        }
        

        /// <summary>
        /// this method will impoert associated objects
        /// </summary>
        /// <param name="str_zipfolderpath">zip folder path</param>
        /// <param name="str_xml">xml string</param>
        /// <returns></returns>
        private int importassociated(string str_zipfolderpath, string str_xml)
        {
            // Sets zipfolderpath on the exportimport helper before import, so the helper knows
            // where the extracted files are. This path handles every type that importxml does not
            // route elsewhere.
            int int_retval = -1;
            try
            {
                exportimport obj_import = new exportimport();
                obj_import.db = obj_db;
                obj_import.loggedinuser = obj_user;
                obj_import.zipfolderpath = str_zipfolderpath;
                int_retval = obj_import.import(str_xml);
                obj_import.Dispose();
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.version.importassociated", "");
            }
            return int_retval;
        }

        /// <summary>
        /// this method will fetch object type
        /// </summary>
        /// <param name="str_xml">xml string</param>
        /// <param name="str_objecttype">object type</param>
        /// <returns></returns>
        private int getobjectttype(string str_xml, out string str_objecttype)
        {
            // Reads the type attribute of the first Object element anywhere in the document,
            // because //Object searches at every depth. It returns 0 on success. Parse errors are
            // logged and rethrown. XmlResolver is cleared so external resources are not fetched
            // during LoadXml.
            str_objecttype = "";
            try
            {
                XmlDocument obj_xml = new XmlDocument();
                obj_xml.XmlResolver = null;
                obj_xml.LoadXml(str_xml);
                XmlNode obj_node = obj_xml.SelectSingleNode("//Object");
                xmlutil.getattribute(null, obj_node, "type", out str_objecttype);
                obj_node = null;
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return 0;
        }

        /// <summary>
        /// this method will add associated forms
        /// </summary>
        /// <param name="str_objectid">object id</param>
        /// <param name="str_objecttype">object type</param>
        /// <returns></returns>
        public int addassociatedforms(string str_objectid, string str_objecttype)
        {
            // Links to this version, as forms (1702), every object that the content types of one
            // repository item report. It loads the content type list for the given object, asks
            // each content type for its objects, and passes column 1 of every row to addobject.
            // addobject skips forms that are already linked. The last addobject status is
            // returned, or the list load status when that fails.
            contenttypelist obj_bxclist = new contenttypelist();
            DataSet obj_ds = null;
            int int_retval = -1;
            try
            {
                obj_bxclist.db = obj_db;
                obj_bxclist.loggedinuser = obj_user;
                int_retval = obj_bxclist.getrepositoryitems(str_objectid, str_objecttype);
                if (int_retval == 0)
                {
                    foreach (contenttype obj_bxc in obj_bxclist.items)
                    {
                        // Each content type's set is cleared and disposed before the next one is
                        // fetched. The finally block releases a set that was still open when an
                        // exception stopped the loop.
                        obj_bxc.getobjects(out obj_ds);
                        if (obj_ds != null)
                        {
                            if (obj_ds.Tables[0].Rows.Count > 0)
                            {
                                for (int int_index = 0; int_index < obj_ds.Tables[0].Rows.Count; int_index++)
                                {
                                    int_retval = addobject(obj_ds.Tables[0].Rows[int_index][1].ToString(), "1702".ToString());
                                }
                            }
                            obj_ds.Clear();
                            obj_ds.Dispose();
                        }
                        obj_ds = null;
                        obj_bxc.Dispose();
                    }
                }
                obj_bxclist.Dispose();
                obj_bxclist = null;
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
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
            return int_retval;

        }

        /// <summary>
        /// this method will fetch versions based on object details
        /// </summary>
        /// <param name="str_objectid">object id</param>
        /// <param name="str_objecttype">object type</param>
        /// <param name="obj_dataset">dataset</param>
        /// <returns></returns>
        public int getversions(string str_objectid, string str_objecttype, out DataSet obj_dataset)
        {
            // Lists the version_id of every version that links the given object and type in
            // appl_link_data, across all versions. Exceptions are logged and rethrown.
            int int_retval = -1;
            string str_sql = "";
            obj_dataset = null;
            try
            {
                str_sql = " select version_id from " + obj_db.configdb + "appl_link_data "+obj_db.nolock+" where link_data = '" + sqlvalue(str_objectid) + "' and object_type='" + sqlvalue(str_objecttype) + "'";
                int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// this method will fetch global tags
        /// </summary>
        /// <param name="str_text">text containing tags</param>
        /// <returns></returns>
        public int getglobaltags(out string str_text)
        {
            // Builds comma-separated text of the global tags of this version's views, searches and
            // reports, in that order. The header row holds the fixed column names followed by the
            // portal language names. It ends with two newlines only when languages exist. Each
            // later row comes from the private getglobaltags. The result code is the status of the
            // report step. Exceptions are logged and return the last status.
            str_text = "";
            int int_retval = -1;
            string str_headers = "";
            StringBuilder obj_sb = new StringBuilder();
            try
            {
                obj_sb.Append("Versionid,Objectid,Objecttype,Objectname,Displayname,Tagname");
                str_headers = getlanguagenames();
                if (str_headers != "")
                {
                    obj_sb.Append(",");
                    obj_sb.Append(str_headers);
                    obj_sb.Append("\n\n");
                }

                int_retval = getviewtags(ref obj_sb, "2101");

                int_retval = getsearchtags(ref obj_sb, "2104");

                int_retval = getreporttags(ref obj_sb, "2102");

                str_text = obj_sb.ToString();
                obj_sb.Remove(0, obj_sb.Length);
                obj_sb = null;
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
            }
            return int_retval;
        }

        /// <summary>
        /// this method will fetch language names
        /// </summary>
        /// <returns></returns>
        private string getlanguagenames()
        {
            // Joins column 1 of every portal language row with commas, with no trailing comma. Two
            // languages English and French give "English,French". With no languages, an empty
            // string is returned.
            string str_retval = "";
            DataSet obj_ds = null;
            portallanguage obj_lang = new portallanguage();
            obj_lang.db = obj_db;
            obj_lang.getportallanguages(out obj_ds);
            obj_lang.Dispose();
            if (obj_ds != null)
            {
                if (obj_ds.Tables[0].Rows.Count > 0)
                {
                    for (int int_index = 0; int_index < obj_ds.Tables[0].Rows.Count; int_index++)
                    {
                        if (str_retval != "")
                        {
                            str_retval += ",";
                        }
                        str_retval += obj_ds.Tables[0].Rows[int_index][1].ToString();
                    }
                }
                obj_ds.Clear();
                obj_ds.Dispose();
            }
            obj_ds = null;
            return str_retval;
        }

        /// <summary>
        /// this method will fetch view tags
        /// </summary>
        /// <param name="obj_sb">string builder</param>
        /// <param name="str_objecttype">object type</param>
        private int getviewtags(ref StringBuilder obj_sb, string str_objecttype)
        {
            // Appends tag rows for every view of this version. It uses type 2101, the label "view"
            // and each view's display name. The getviewlist status is returned. When that status
            // is nonzero, nothing is appended.
            int int_retval = -1;
            viewlist obj_viewlist = null;
            try
            {
                int_retval = getviewlist(out obj_viewlist);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                if (obj_viewlist != null && obj_viewlist.items.Count > 0)
                {
                    foreach (view obj_view in obj_viewlist)
                    {

                        getglobaltags(ref obj_sb, obj_view.id, "2101", "view", obj_view.displayname);
                    }
                }
                obj_viewlist = null;
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
            }
            return int_retval;
        }

        /// <summary>
        /// this method will fetch global tags
        /// </summary>
        /// <param name="obj_sb"></param>
        /// <param name="str_objectid"></param>
        /// <param name="str_objecttype"></param>
        /// <param name="str_object"></param>
        /// <param name="str_displayname"></param>
        private void getglobaltags(ref StringBuilder obj_sb, string str_objectid, string str_objecttype, string str_object, string str_displayname)
        {
            // Appends one line per tag row of the object: version id, object id, type, label,
            // display name, then every column of the tag row. For example, view 7 named Orders
            // with tag row (ord, Orders, Commandes) gives
            // "V,7,2101,view,Orders,ord,Orders,Commandes", with V as the version id. An object
            // with no tag rows, or no set, still gets one line with just the first five fields.
            DataSet obj_ds = null;
            bool bool_notag = false;
            string str_val = "";
            globaltagbytag obj_gt = new globaltagbytag();
            obj_gt.db = obj_db;
            obj_gt.loggedinuser = obj_user;
            obj_gt.objectid = str_objectid;
            obj_gt.objecttype = str_objecttype;
            obj_gt.getlangtag(out obj_ds);
            obj_gt.Dispose();
            if (obj_ds != null)
            {
                if (obj_ds.Tables[0].Rows.Count > 0)
                {
                    for (int int_index = 0; int_index < obj_ds.Tables[0].Rows.Count; int_index++)
                    {
                        str_val = getlangtagvalue(ref obj_ds, int_index);

                        obj_sb.Append(id + "," + str_objectid + "," + str_objecttype + "," + str_object + "," + str_displayname + "," + str_val + "\n");
                    }
                }
                else
                {
                    bool_notag = true;
                }
            }
            else
            {
                bool_notag = true;
            }
            if (bool_notag == true)
            {
                obj_sb.Append(id + "," + str_objectid + "," + str_objecttype + "," + str_object + "," + str_displayname + "\n");
            }
        }

        /// <summary>
        /// this method will fetch language tag values
        /// </summary>
        /// <param name="obj_ds">dataset</param>
        /// <param name="int_rowindex">rowindex</param>
        /// <returns></returns>
        private string getlangtagvalue(ref DataSet obj_ds, int int_rowindex)
        {
            // Joins every column of one row with commas and writes a single space for an empty
            // cell, so the column count stays fixed. For example, a row ("a", "", "c") gives "a,
            // ,c".
            string str_value = "";
            string str_retval = "";
            if (obj_ds != null)
            {
                if (obj_ds.Tables[0].Columns.Count > 0)
                {
                    for (int int_counter = 0; int_counter < obj_ds.Tables[0].Columns.Count; int_counter++)
                    {
                        if (str_retval != "")
                        {
                            str_retval += ",";
                        }
                        str_value = obj_ds.Tables[0].Rows[int_rowindex][int_counter].ToString();
                        if (str_value == "" || str_value == null)
                        {
                            str_retval += " ";
                        }
                        else
                        {
                            str_retval += obj_ds.Tables[0].Rows[int_rowindex][int_counter].ToString();
                        }
                    }
                }
            }
            return str_retval;
        }

        /// <summary>
        /// this method will fetch report tags
        /// </summary>
        /// <param name="obj_sb">string builder</param>
        /// <param name="str_objecttype"></param>
        private int getreporttags(ref StringBuilder obj_sb, string str_objecttype)
        {
            // Appends tag rows for every report of this version. It uses type 2102, the label
            // "report" and each report's name rather than a display name.
            int int_retval = -1;
            reportlist obj_reportlist = null;
            try
            {
                int_retval = getreportlist(out obj_reportlist);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                if (obj_reportlist != null && obj_reportlist.items.Count > 0)
                {
                    foreach (report obj_report in obj_reportlist)
                    {

                        getglobaltags(ref obj_sb, obj_report.id, "2102", "report", obj_report.name);

                    }
                }
                obj_reportlist = null;
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
            }
            return int_retval;
        }

        /// <summary>
        /// this method will fetch search tags
        /// </summary>
        /// <param name="obj_sb">string builder</param>
        /// <param name="str_objecttype"></param>
        private int getsearchtags(ref StringBuilder obj_sb, string str_objecttype)
        {
            // Appends tag rows for every search of this version. It uses type 2104, the label
            // "search" and each search's name.
            int int_retval = -1;
            searchlist obj_searchlist = null;
            try
            {
                int_retval = getsearchs("", "", out obj_searchlist);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                if (obj_searchlist != null && obj_searchlist.items.Count > 0)
                {
                    foreach (search obj_search in obj_searchlist)
                    {

                        getglobaltags(ref obj_sb, obj_search.id, "2104", "search", obj_search.name);
                    }
                }
                obj_searchlist = null;
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
            }
            return int_retval;
        }

        /// <summary>
        /// to dispose this object
        /// </summary>
        /// <param name="disposedStatus"></param>
        protected virtual void Dispose(Boolean disposedStatus)
        {
            // Only the managed path does any work. It clears the user and db references without
            // disposing them, because other objects share them. It clears and disposes the owned
            // dataset, then sets IsDisposed. Afterwards ifexists is false and every getter returns
            // null. The finalizer path leaves everything untouched, including the flag.
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // Release all managed resources here
                    obj_user = null;
                    obj_db = null;
                    if (obj_dataset != null)
                    {
                        obj_dataset.Clear();
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            // Runs the managed cleanup; SuppressFinalize then removes the object from the
            // finalizer queue because nothing is left for the finalizer to do.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Calls Dispose(false), which in this class does nothing, so the finalizer frees no
        /// resources of its own.
        /// </summary>
        ~version()
        {
            Dispose(false);
        }
    }
}
