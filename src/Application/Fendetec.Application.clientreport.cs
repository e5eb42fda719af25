/*
 * Holds one report record from the portal report master table and exposes its columns through
 * read-only properties. Each property reads a fixed position in the first row of the first table.
 * The row comes either from load, which selects selectedcolumns by report id, or from datarow,
 * which copies a row from a dataset the caller already has. A successful load also builds a tag
 * object that name uses for a locale-specific report name. The other methods build SQL keyed by
 * the loaded id to check access, list parameters, read filter conditions and find an initial
 * table. Rights work is handed to a separately loaded report object, and raisevent serializes the
 * row into an event model.
 */
using System;
using System.Web;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Global;
using Fendetec.Messaging;

namespace Fendetec.Application
{
    public class clientreport : IDisposable, IFendetecObject

    {
        /// <summary>
        /// Every query, the error logging and the helper objects use this connection, so it must be
        /// set before load or any other method is called.
        /// </summary>
        private karomidb obj_db;

        /// <summary>
        /// Passed on to each helper object this class creates. It must be set before calling name
        /// (which reads localeid) or hasaccess (which reads user_kid).
        /// </summary>
        public karomidb db
        {

            get { return obj_db; }

            set { obj_db = value; }

        }

        /// <summary>
        /// Holds the single loaded report row. It stays null until load or datarow runs, and every
        /// column property reads Tables[0].Rows[0] from it.
        /// </summary>
        private DataSet obj_dataset;

        private user obj_user;
        public user loggedinuser
        {

            get { return obj_user; }

            set { obj_user = value; }

        }

        /// <summary>
        /// Built once per instance by loadassociated and reused afterwards. A non-null value means
        /// the build was already attempted, even if its load failed.
        /// </summary>
        private clientglobaltag obj_globaltag;

        private string str_moduleid;
        private string str_versionid;

        /// <summary>
        /// Clone copies only the schema of the parent dataset, and ImportRow adds a copy of the
        /// given row. This instance therefore ends up with its own one-row dataset that does not
        /// share rows with the parent. The ref parameters are never reassigned. The tag object is
        /// not built here; name builds it lazily on first use. The parent must have at least one
        /// table whose schema matches the row.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {

            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        public string versionid
        {
            set { str_versionid = value; }
        }

        public string moduleid
        {
            set { str_moduleid = value; }
        }

        /// <summary>
        /// Does nothing by itself. A usable instance needs db and loggedinuser set, then load or
        /// datarow called.
        /// </summary>
        public clientreport()
        {

        }

        /// <summary>
        /// Converts the loaded row into an xform string, wraps it with the id, object type 2102 and
        /// the action in an Event XML model, and hands it to eventms.addevent. It returns 0 on
        /// success and 221071 when addevent returns anything else. There is no try block and no
        /// ifexists check, so calling it before a row is loaded throws when reading Rows[0].
        /// </summary>
        public int raisevent(string str_actionid)
        {

            int i = -1;
            string str_ = "";
            bool b_ = false;
            xform.converttoxform(obj_dataset.Tables[0].Rows[0], "reports", out str_);
            string str_model = "<Event><source><objectid>" + id + "</objectid>" +
            "<objecttype>2102</objecttype>" +
            "<actionid>" + str_actionid + "</actionid>" +
            "<model>" + str_ + "</model></source></Event>";
            eventms obj_ioevent = null;
            eventms obj_event = new eventms();
            obj_event.db = obj_db;
            obj_event.loggedinuser = obj_user;
            // addevent reports its result through the return code; the out event object is
            // disposed below only on the success path.
            i = obj_event.addevent("21", id, "2102", str_actionid, 3, "", str_model, out obj_ioevent, out b_);
            if (i != 0)
            {
                i = 221071;  // error while raising events.
                return i;
            }
            if (obj_ioevent != null) { obj_ioevent.Dispose(); }
            obj_ioevent = null;
            obj_event.Dispose();
            obj_event = null;
            return i;

        }
        /// <summary>
        /// The order of this list fixes the indexes the column properties read. For example,
        /// report_name is 0, created_date is 1, report_id is 2 and report_localeid is 28. Inserting
        /// a column anywhere but the end shifts every later property onto the wrong value.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                return "portal_report_master.report_name,portal_report_master.created_Date created_date,portal_report_master.report_id,portal_report_master.item_id,portal_report_master.report_type,portal_report_master.object_type,portal_report_master.report_url,portal_report_master.user_condition,portal_report_master.relationship_id,portal_report_master.report_desc,portal_report_master.report_xml,portal_report_master.report_sql,portal_report_master.rdlc_path,portal_report_master.rdlc_version,portal_report_master.rptviewer_ht,portal_report_master.rptviewer_wt,portal_report_master.runrpt_url,portal_report_master.include_id,portal_report_master.page_id,portal_report_master.created_by,portal_report_master.chart_sql,portal_report_master.iscustom,portal_report_master.isdefault,portal_report_master.default_report_id,portal_report_master.report_mode,portal_report_master.portal_height,portal_report_master.openin,portal_report_master.filter_position,portal_report_master.report_localeid";
            }

        }
        /// <summary>
        /// Selects the report row whose report_id matches, using the database's configdb prefix and
        /// nolock hint. When the query returns 0, it goes on to build the tag object and returns
        /// that result instead. Before the query result is assigned, an exception is logged with
        /// the SQL text and -1 is returned.
        /// </summary>
        public int load(string str_reportid)
        {

            string str_ = "";
            int i = -1;
            try
            {
                // Single quotes are doubled so the id stays inside the SQL literal; for example,
                // a'b becomes a''b. A null id becomes an empty literal.
                string str_safereportid = (str_reportid == null) ? "" : str_reportid.Replace("'", "''");
                str_ = "select " + selectedcolumns + " from " + obj_db.configdb +
                "portal_report_master portal_report_master " + obj_db.nolock + " where portal_report_master.report_id = '" + str_safereportid + "'";
                i = obj_db.GetDataSet(str_, out obj_dataset);

                // The tag object is keyed by id, so it can only be built after the row has been
                // read.
                if (i == 0) { i = loadassociated(); }
            }
            catch (Exception _ex)
            {

                obj_db.logerror(_ex, "Fendetec.Application.report.load", str_);
            }
            return i;
        }
        /// <summary>
        /// Builds the tag object for this report only when none exists yet, keyed by report id and
        /// object type 2102 (the same type that raisevent sends). It returns 0 when the object
        /// already exists, the tag load result when it builds one, and -1 on an exception.
        /// </summary>
        private int loadassociated()
        {

            int i = 0;
            try
            {
                if (obj_globaltag == null)
                {
                    obj_globaltag = new clientglobaltag();
                    obj_globaltag.db = obj_db;
                    obj_globaltag.loggedinuser = obj_user;
                    obj_globaltag.objectid = id;
                    obj_globaltag.objecttype = "2102";
                    i = obj_globaltag.load();

                }
            }
            catch (Exception _ex)
            {

                obj_db.logerror(_ex, "Fendetec.Application.report.loadassociated", "");
                i = -1;
            }
            return i;

        }

        /// <summary>
        /// Every column getter checks this first, so before a load they return null, 0 or 1 instead
        /// of throwing. It still throws if the dataset exists but has no tables.
        /// </summary>
        public bool ifexists
        {

            get
            {

                if ((obj_dataset != null) && (obj_dataset.Tables[0].Rows.Count > 0))
                {

                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Prefers the tag value REPORT_NAME for the user's locale. When that value is empty or
        /// null, it falls back to column 0 (report_name). If an exception occurs while constructing
        /// the tag object, obj_globaltag stays null and the getvalue call throws.
        /// </summary>
        public string name
        {

            get
            {

                if (ifexists)
                {
                    string str_name = "";

                    if (obj_globaltag == null)
                    {
                        loadassociated();
                    }
                    str_name = obj_globaltag.getvalue(obj_user.localeid.ToString(), "REPORT_NAME");
                    if (str_name == "" || str_name == null)
                    {
                        str_name = obj_dataset.Tables[0].Rows[0][0].ToString();
                    }
                    return str_name;
                }
                return null;
            }
        }
        /// <summary>
        /// Reads no column; it returns an empty string when a row is loaded and null otherwise.
        /// </summary>
        public string lastname
        {

            get
            {

                if (ifexists)
                {

                    return "";
                }
                return null;
            }
        }

        public string createddate
        {

            get
            {

                if (ifexists)
                {

                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                return null;
            }
        }
        public string id
        {

            get
            {

                if (ifexists)
                {

                    // Column 2 is report_id, the key used by nearly every query and helper here.
                    // Before a load it returns null, which sqltext turns into an empty literal.
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                return null;
            }
        }

        public string objectid
        {

            get
            {

                if (ifexists)
                {

                    // Column 3 is item_id. The parameter and initial-table queries use it as the
                    // form version, repository or definition id.
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Uses Convert.ToInt32 on the string form of the value. A database null becomes an empty
        /// string and throws FormatException. The same holds for iscustom, isdefault, reportmode,
        /// portalwebpartheight and openreportin.
        /// </summary>
        public int  reporttype
        {

            get
            {

                if (ifexists)
                {

                    return  Convert.ToInt32(obj_dataset.Tables[0].Rows[0][4].ToString());
                }
                return 0;
            }
        }

        public string objecttype
        {

            get
            {

                if (ifexists)
                {

                    return obj_dataset.Tables[0].Rows[0][5].ToString();
                }
                return null;
            }
        }
            public string reporturl
        {

            get
            {

                if (ifexists)
                {

                    return obj_dataset.Tables[0].Rows[0][6].ToString();
                }
                return null;
            }
        }

        public string usercondition
        {

            get
            {

                if (ifexists)
                {

                    return obj_dataset.Tables[0].Rows[0][7].ToString();
                }
                return null;
            }
        }
        public string relid
        {

            get
            {

                if (ifexists)
                {

                    return obj_dataset.Tables[0].Rows[0][8].ToString();
                }
                return null;
            }
        }

        public string description
        {

            get
            {

                if (ifexists)
                {

                    return obj_dataset.Tables[0].Rows[0][9].ToString();
                }
                return null;
            }
        }

        public string reportxml
        {

            get
            {

                if (ifexists)
                {

                    return obj_dataset.Tables[0].Rows[0][10].ToString();
                }
                return null;
            }
        }

        public string reportsql
        {

            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][11].ToString();
                }
                return null;
            }
        }
        public string rdlcpath
        {

            get
            {

                if (ifexists)
                {

                    return obj_dataset.Tables[0].Rows[0][12].ToString();
                }
                return null;
            }
        }

        public string rdlcversion
        {

            get
            {

                if (ifexists)
                {

                    return obj_dataset.Tables[0].Rows[0][13].ToString();
                }
                return null;
            }
        }
        public string rptviewerheight
        {

            get
            {

                if (ifexists)
                {

                    return obj_dataset.Tables[0].Rows[0][14].ToString();
                }
                return null;
            }
        }

        public string rptviewerwidth
        {

            get
            {

                if (ifexists)
                {

                    return obj_dataset.Tables[0].Rows[0][15].ToString();
                }
                return null;
            }
        }

        public string runreporturl
        {

            get
            {

                if (ifexists)
                {

                    return obj_dataset.Tables[0].Rows[0][16].ToString();
                }
                return null;
            }
        }

        public string includeid
        {

            get
            {

                if (ifexists)
                {

                    return obj_dataset.Tables[0].Rows[0][17].ToString();
                }
                return null;
            }
        }
        public string pageid
        {

            get
            {

                if (ifexists)
                {

                    return obj_dataset.Tables[0].Rows[0][18].ToString();
                }
                return null;
            }
        }
        public string createdby
        {

            get
            {

                if (ifexists)
                {

                    return obj_dataset.Tables[0].Rows[0][19].ToString();
                }
                return null;
            }
        }
        public string chartsql
        {

            get
            {

                if (ifexists)
                {

                    return obj_dataset.Tables[0].Rows[0][20].ToString();
                }
                return null;
            }
        }

        public int iscustom
        {

            get
            {

                if (ifexists)
                {

                    return System.Convert.ToInt32( obj_dataset.Tables[0].Rows[0][21].ToString());
                }
                return 0;
            }
        }
        public int isdefault
        {

            get
            {

                if (ifexists)
                {

                    return System.Convert.ToInt32(obj_dataset.Tables[0].Rows[0][22].ToString());
                }
                return 0;
            }
        }

        public string defaultreportid
        {

            get
            {

                if (ifexists)
                {

                    return obj_dataset.Tables[0].Rows[0][23].ToString();
                }
                return null;
            }
        }
        public int reportmode
        {

            get
            {

                if (ifexists)
                {

                    return System.Convert.ToInt32(obj_dataset.Tables[0].Rows[0][24].ToString());
                }
                return 0;
            }
        }

        public int portalwebpartheight
        {

            get
            {

                if (ifexists)
                {
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][25].ToString());
                }
                return 0;
            }
        }

        /// <summary>
        /// Returns 1 rather than 0 when no row is loaded.
        /// </summary>
        public int openreportin
        {

            get
            {

                if (ifexists)
                {

                    return System.Convert.ToInt32(obj_dataset.Tables[0].Rows[0][26].ToString());
                }
                return 1;
            }
        }
        /// <summary>
        /// Unlike the other integer properties, this one parses with TryParse, so it never throws
        /// on bad data.
        /// </summary>
        public int filterpositionin
        {

            get
            {

                int i = 1;
                if (ifexists)
                {
                    // A failed parse sets i to 0. A blank or non-numeric column therefore yields
                    // 0, not the 1 returned when no row is loaded.
                    int.TryParse(obj_dataset.Tables[0].Rows[0][27].ToString(), out i);
                    return i;
                }
                return 1;
            }
        }
        public string reportlocaleid
        {

            get
            {

                if (ifexists)
                {

                    return obj_dataset.Tables[0].Rows[0][28].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Asks usermodules for a security query on the report rights table, filtered by this
        /// report id and the user's group and type columns. The property is true when that query
        /// returns at least one row. The return code of GetDataSet is not checked; only a non-null
        /// dataset with rows counts. With no try block, any exception propagates to the caller.
        /// </summary>
        public bool hasaccess
        {

            get
            {
                bool b_ret = false;
                string str_sql = "";

                usermodules _usermodules_ = new usermodules();
                _usermodules_.loggedinuser = obj_user;
                _usermodules_.db = obj_db;
                _usermodules_.securitysql(obj_user.user_kid, "portal_report_rights", "report_id", obj_db.datadb,
                    "user_group_id", "user_type", "portal_report_rights.report_id='" + sqltext(id) + "'", out str_sql);
                _usermodules_.Dispose();
                DataSet obj_ = null;
                obj_db.GetDataSet(str_sql, out obj_);
                if (obj_ != null)
                {
                    if (obj_.Tables[0].Rows.Count > 0)
                    {
                        b_ret = true;
                    }
                    obj_.Dispose();
                }
                obj_ = null;
                return b_ret;
            }
        }
        /// <summary>
        /// Returns the report's parameters as a dataset whose columns are, in order: id, display
        /// name, display type, param type, order, isdefault, width, query name and element id.
        /// Object type 25 reads the report's own parameter table only. Every other type unions
        /// system parameters for that object type with form parameters of the report's form and
        /// related forms. On an exception the SQL is logged, obj_parameters stays null and the last
        /// code (initially -1) is returned.
        /// </summary>
        public int getparameters(out DataSet obj_parameters)
        {
            obj_parameters = null;
            string str_sql = "";
            string s_tcsc = "";
            int i_ret = -1;
            try
            {
                if (objecttype == "25")
                {
                    // The constant columns (0, 0 as isdefault, '') and the repeated parameter_id
                    // fill the same nine positions as the union query below, so callers can read
                    // both shapes the same way.
                    str_sql = "select distinct portal_report_parameter.parameter_id,portal_report_parameter.display_value,portal_report_parameter.param_datatype,0,portal_report_parameter.orderid," +
                      "0 as isdefault,portal_report_parameter.col_width,'',portal_report_parameter.parameter_id from " + obj_db.configdb +

                       "portal_report_parameter portal_report_parameter " + obj_db.nolock + " where report_id='" + sqltext(id) + "' order by orderid";

                }
                else
                {
                    // Related child forms are added only when a relationship id is stored. Their
                    // ids come back as a list that is placed inside an IN clause and ORed with the
                    // main form version.
                    if ((relid != null) && (relid != ""))
                    {
                        relation _relation = new relation();
                        _relation.db = obj_db;
                        _relation.loggedinuser = obj_user;
                        _relation.load(relid);
                        // This code is overwritten later by GetDataSet, so a failure here does not
                        // change the method's result.
                        i_ret = _relation.getchildobjects(objectid, objecttype, out s_tcsc);
                        _relation.Dispose();
                        if (s_tcsc != "")
                        {
                            s_tcsc = " or form_parameter.form_version_id in (" + s_tcsc + ") ";
                        }
                    }
                    // in case of repository, retreive paramters from repository
                    if (objecttype == "2001")
                    {
                        // This assignment replaces any clause built from the relationship above
                        // rather than appending to it, so repository reports match only the items
                        // of the repository's content types.
                        s_tcsc = " or form_parameter.form_version_id in (select item_id from " + obj_db.configdb +
                                "kb_rep_contenttype kb_rep_contenttype " + obj_db.nolock + " inner join " + obj_db.configdb +
                                "kb_contenttype_items  kb_contenttype_items " + obj_db.nolock + "  " +
                                "on kb_rep_contenttype.repository_id='" + sqltext(objectid) + "' and kb_rep_contenttype.content_typeid= kb_contenttype_items.content_typeid)";
                    }
                    else if (objecttype == "9001")
                    {
                        // Appends the form versions of the workflow definition's processes to any
                        // relationship clause already built.
                        s_tcsc = s_tcsc + " or form_parameter.form_version_id in (select form_version_id from " + obj_db.configdb +
                                "wf_definition_process wf_definition_process " + obj_db.nolock + " inner join " + obj_db.configdb +
                                "wf_definition_form wf_definition_form " + obj_db.nolock + " " +
                                "on wf_definition_process.definition_id='" + sqltext(objectid) + "' and wf_definition_process.process_id=wf_definition_form.process_id)";
                    }

                    int i_objecttype = 0;
                    // Non-numeric or null object types parse to 0. The number is inserted into the
                    // SQL unquoted, so only digits reach the query.
                    int.TryParse(objecttype, out i_objecttype);

                    // Both halves of the union all yield the same nine columns in the same order,
                    // with dbalias placed between each expression and its alias. The form half
                    // excludes repeating parameters (isrepeat=0). The whole result is sorted by
                    // orderid, then by parameter id.
                    str_sql = "select distinct portal_sys_parameters.parameter_id,portal_sys_parameters.display_name,isdisplay " + obj_db.dbalias + " display_type," +
                            "portal_sys_parameters.param_type,portal_report_parameter.orderid," +
                            "portal_report_parameter.isdefault,portal_report_parameter.col_width,portal_sys_parameters.query_name,portal_sys_parameters.element_id from "
                            + obj_db.configdb + "portal_report_parameter " + obj_db.dbalias + " portal_report_parameter " + obj_db.nolock + " ," +
                            obj_db.configdb + "portal_report_master " + obj_db.dbalias + " portal_report_master " + obj_db.nolock + " ," +
                            obj_db.defaultdb + "portal_sys_parameters " + obj_db.dbalias + " portal_sys_parameters " + obj_db.nolock +
                            " where  portal_report_master.report_id='" + sqltext(id) + "' and portal_report_master.report_id=portal_report_parameter.report_id and " +
                            "  portal_sys_parameters.object_type=" + i_objecttype.ToString() +
                            " and portal_report_parameter.parameter_id=portal_sys_parameters.parameter_id " +
                            "union all " +
                            "select distinct form_parameter.parameter_id,form_parameter.display_name,form_parameter.parameter_datatype " + obj_db.dbalias + " display_type,0 " + obj_db.dbalias + " param_type," +
                            "portal_report_parameter.orderid," +
                            "portal_report_parameter.isdefault,portal_report_parameter.col_width,N'' " + obj_db.dbalias + " query_name,form_parameter.element_id from "
                            + obj_db.configdb + "portal_report_parameter " + obj_db.dbalias + " portal_report_parameter " + obj_db.nolock + " inner join " +
                            obj_db.configdb + "portal_report_master " + obj_db.dbalias + " portal_report_master " + obj_db.nolock +
                            " on   portal_report_master.report_id='" + sqltext(id) + "' and portal_report_master.report_id=portal_report_parameter.report_id " +
                            "  inner join " + obj_db.configdb + "form_parameter " + obj_db.dbalias + " form_parameter " + obj_db.nolock +
                            " on (form_parameter.form_version_id='" + sqltext(objectid) + "' " +
                            s_tcsc +
                            ") and portal_report_parameter.parameter_id=form_parameter.parameter_id and form_parameter.isrepeat=0  order by orderid,portal_sys_parameters.parameter_id ";
                }
                i_ret = obj_db.GetDataSet(str_sql, out obj_parameters);
            }
            catch (Exception _ex)
            {
                obj_db.logerror(_ex, "Fendetec.Application.report.getparameters", str_sql);
            }
            return i_ret;
        }

        /// <summary>
        /// The out parameter has the same name as the field, so inside this method obj_dataset
        /// refers to the parameter and the loaded report row is left untouched. Only conditions
        /// with cond_type 1 or 2 are returned.
        /// </summary>
        public int getfilter(out DataSet obj_dataset)
        {
            obj_dataset = null;
            int i_ = -1;
            string str_sql = "";
            try
            {

                str_sql = " select parameter_id,condition_extend,condition_text,condition_type," +
                        "searchable,cond_exttype,from_date from_date,to_date to_date,condition_order,isdefault,cond_sql,cond_type,elemindex,data_object,view_id,value_field,text_field,additem_xml from " + obj_db.configdb +
                        "portal_report_condition  portal_report_condition " + obj_db.nolock +
                        " where portal_report_condition.report_id ='" + sqltext(id) + "' and cond_type in (1,2) ";


                i_ = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception _ex)
            {
                obj_db.logerror(_ex, "Fendetec.Application.report.getfilter", str_sql);
            }
            return i_;

        }
        /// <summary>
        /// Maps report type 0 to the RDLC report page and type 2 to the flash report page. Any
        /// other type yields an empty string. Reading reporttype throws if that column is blank.
        /// </summary>
        public string internalreporturl
        {
            get
            {
                string internalreporturl = "";

                int i_reporttype = reporttype;
                switch (i_reporttype)
                {
                    case 0:
                        internalreporturl = Appllinks.pageurl("APPLMAP_REPORT_RDLCREPORT");
                        break;
                    case 2:
                        internalreporturl = Appllinks.pageurl("APPLMAP_REPORT_FLASHREPORT");
                        break;
                }

                return internalreporturl;
            }
        }
        /// <summary>
        /// Type 1 uses the stored report_url as it is. Every other type, including the 0 returned
        /// before a load, uses runrpt_url and falls back to the display-report page when that is
        /// empty or null.
        /// </summary>
        public string displayurl
        {
            get
            {
                string displayurl = "";

                int i_reporttype = reporttype;
                switch (i_reporttype)
                {
                    case 1:
                        displayurl = reporturl;
                        break;
                    default:
                        displayurl = runreporturl;
                        if (displayurl == "" || displayurl == null)
                        {
                            displayurl = Appllinks.pageurl("APPLMAP_REPORT_DISPLAYREPORT");
                        }
                        break;
                }

                return displayurl;
            }
        }
        /// <summary>
        /// Type 9001 always maps to the fixed wf_package table. Type 1702 looks up the alias of the
        /// form's root table, the one whose node_parentid is '0'. Any other type, or a lookup that
        /// finds nothing, returns an empty string, because the GetSingleValue code is ignored.
        /// </summary>
        public string getinitialtable()
        {
            string str_ret = "";
            if (objecttype == "9001")
            {
                str_ret = "wf_package";
            }
            else if (objecttype == "1702")
            {
                obj_db.GetSingleValue("select alias_name from " + obj_db.configdb + "form_tables  " + obj_db.nolock +
                    " where form_version_id='" + sqltext(objectid) + "' and node_parentid='0'", 0, out str_ret);
            }
            return str_ret;
        }
        /// <summary>
        /// Doubles single quotes and maps null to an empty string; for example, it's becomes it''s.
        /// Every value placed inside quotes in this class's SQL passes through here.
        /// </summary>
        private static string sqltext(string str_value)
        {
            return (str_value == null) ? "" : str_value.Replace("'", "''");
        }
        /// <summary>
        /// Loads a report object by this id and lets it apply the rights XML. It returns -1 when
        /// that report is not found or an exception is logged; otherwise it returns the delegate's
        /// result.
        /// </summary>
        public int addrights(string str_xml)
        {
            int i = -1;
            try
            {
                report r;
                r = new report();
                r.db = obj_db;
                r.loggedinuser = obj_user;
                r.loadreport(id);
                if (r.ifexists) { i = r.addrights(str_xml); }
                r.Dispose();
                r = null;

            }
            catch (Exception _ex)
            {
                obj_db.logerror(_ex, "Fendetec.Application.report.addrights", "");
            }
            return i;
        }
        /// <summary>
        /// Uses the same delegation as addrights. The XML stays empty and -1 is returned when the
        /// report is not found; exceptions are logged under the getsecurityxml name.
        /// </summary>
        public int getaccessxml(out string str_securityxml)
        {
            str_securityxml = "";
            int i = -1;
            try
            {
                report r;
                r = new report();
                r.db = obj_db;
                r.loggedinuser = obj_user;
                r.loadreport(id);
                if (r.ifexists) { i = r.getaccessxml(out str_securityxml); }
                r.Dispose();
                r = null;

            }
            catch (Exception _ex)
            {
                obj_db.logerror(_ex, "Fendetec.Application.report.getsecurityxml", "");
            }
            return i;
            
        }
        /// <summary>
        /// Set only on the disposing path, so a finalizer run leaves it false.
        /// </summary>
        bool IsDisposed=false;
        /// <summary>
        /// On the disposing path it disposes the tag object and the dataset, then drops the user
        /// and db references. Any later call that touches db or the row will then fail. With false
        /// it does nothing at all.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    if (obj_globaltag != null)
                    {
                        obj_globaltag.Dispose();
                    }
                    obj_globaltag = null;
                    if (obj_dataset != null) { obj_dataset.Dispose(); }
                    obj_dataset = null;
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }

            }
        }
        /// <summary>
        /// Finalization is suppressed once the managed resources are released, because the
        /// finalizer would have nothing more to do.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); 
        }
        /// <summary>
        /// Runs only if Dispose was never called, and passes false, so no managed object is touched
        /// from the finalizer thread.
        /// </summary>
        ~clientreport()
        {
            Dispose(false);
        }




    }
}
