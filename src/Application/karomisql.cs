/*
 * Builds SQL text for a configurable listing query from metadata rows: the tables, columns, filter
 * conditions, join syntax and sort order saved for one definition, found by its primary key value.
 * The caller sets db, loggedinuser and the table-name and id properties, then calls createsql or
 * getwherecondition. createsql collects a quoted table alias list, adds relationship and form
 * joins, builds one select per union table from portal_sys_tables and joins them with union all.
 * Every step reads the same private fields, so set them before the first call. Brace placeholders
 * such as {S0}, {W0}, {O0}, {W1}, {datadb}, {dbalias}, {dblock} and {tenantid} stay in the output;
 * only {fmastertable} and {searchtext} are replaced here.
 */
using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;
using System.Web;
namespace Fendetec.Application
{

    /// <summary>
    /// Holds the settings for one query definition and turns them into SQL strings. It keeps the db
    /// and user references only until Dispose clears them, so calls made after Dispose fail on the
    /// null obj_db.
    /// </summary>
    public class karomisql: IDisposable
    {
        #region "declaration"
        /// <summary>
        /// Set by Dispose(true); once it is true, later Dispose calls do nothing.
        /// </summary>
        private bool IsDisposed = false;
        /// <summary>
        /// Every query in the class runs through this object, and its configdb, defaultdb, dbalias
        /// and nolock values are pasted into the SQL text as prefixes and hints.
        /// </summary>
        karomidb obj_db;
        /// <summary>
        /// Read for user_kid whenever conditionuserbased is true, so it must be non-null in that
        /// case; it is also handed to the helper objects this class creates.
        /// </summary>
        user obj_user;
        /// <summary>
        /// Names of configuration tables and of the key column used to filter them. They are
        /// written into the SQL text as identifiers without escaping. Whether str_columntable and
        /// str_conditiontable are empty decides which branches of page_gettables and
        /// page_formquery_sql run.
        /// </summary>
        string str_primarykey = "", str_primarytable = "", str_conditiontable = "", str_columntable = "";
        /// <summary>
        /// str_versionid holds the quote-doubled value from the versionid setter, so the queries
        /// that filter appl_link_data by version_id embed it directly.
        /// </summary>
        string str_ordertable = "", str_objectid = "", str_objecttype = "", str_moduleid = "", str_versionid = "";
        /// <summary>
        /// Defaults to 1. It is passed to the key-element lookup and the portal_sys_incl_table
        /// filters, and in the kb join builders 1 selects kb_folder while other values select
        /// kb_file.
        /// </summary>
        int int_includeid = 1;
        /// <summary>
        /// bool_repeattableunique switches how repeat-section conditions for different element
        /// indexes are combined (and-ed subqueries instead of or-ed groups); bool_cond_userbased
        /// adds a userid filter to every condition-table query.
        /// </summary>
        bool bool_repeattableunique = false, bool_cond_userbased = false;
        /// <summary>
        /// Relationship id handed to relation.load and quote-doubled into the area-level table
        /// queries of page_gettables.
        /// </summary>
        string str_relationshipid = "";
        /// <summary>
        /// Defaults to true. When false, page_getwherecondsql returns an empty string at once and
        /// page_getjoincondition_sql skips loading the user condition rows.
        /// </summary>
        bool bool_appendwhere = true;
        #endregion

        #region "properties"
        public karomidb db {
            get { return obj_db; }
            set {
                obj_db = value;
            }
        }
        public user loggedinuser {
            get { return obj_user; }
            set {
                obj_user = value;
            }
        }

        /// <summary>
        /// Write-only, like most settings below; the class reads these values only through its
        /// private fields.
        /// </summary>
        public int includeid {
            set { int_includeid = value; }
        }

        public string primarykey {
            set { str_primarykey = value; }
        }

        public string primarytable {
            set { str_primarytable = value; }
        }

        public string conditiontable {
            set { str_conditiontable = value; }
        }

        public string columntable {
            set { str_columntable = value; }
        }

        public string ordertable {
            set { str_ordertable = value; }
        }

        /// <summary>
        /// Stored as given; each query that uses it runs it through sqlliteral first, except the
        /// getdataconditions token.
        /// </summary>
        public string objectid {
            get { return str_objectid; }
            set { str_objectid = value; }
        }

        public string objecttype {
            get { return str_objecttype; }
            set { str_objecttype = value; }
        }

        public string moduleid {
            set { str_moduleid = value; }
        }

        public string versionid {
            // Quote-doubled on the way in, so the stored value is ready to paste between single
            // quotes; an escaped value is never escaped a second time.
            set { str_versionid = sqlliteral(value); }
        }

        public string relationshipid {
            get { return str_relationshipid; }
            set { str_relationshipid = value; }
        }
        /// <summary>
        /// When true, every condition query also requires the condition table's userid to equal
        /// loggedinuser.user_kid.
        /// </summary>
        public bool conditionuserbased {
            set { bool_cond_userbased = value;}
        }

        /// <summary>
        /// Setting false leaves out all user-entered filter conditions, both from createsql output
        /// and from the user part of getwherecondition.
        /// </summary>
        public bool appendwhere
        {
            set { bool_appendwhere = value; }
        }
        /// <summary>
        /// True makes page_getwherecondsql chain further repeat element indexes as "and
        /// form_data_id in (subquery)" clauses; false (the default) ors them together in
        /// parentheses.
        /// </summary>
        public bool repeatunique{
            set { bool_repeattableunique = value; }
        }
        #endregion
        #region "get key element"
        /// <summary>
        /// Creates a viewutil with the current user and db, asks it for the key element of the
        /// current objecttype and include id, disposes it and returns the out value unchanged.
        /// </summary>
        private string getkeyelement()
        {
            string str_return = "";
            viewutil viewutil = new viewutil { loggedinuser = obj_user, db = obj_db };
            viewutil.getkeyelement(str_objecttype, int_includeid, out str_return);
            viewutil.Dispose();
            return str_return;

        }
        #endregion
        #region "create sql"
        /// <summary>
        /// Public entry point for building the listing query. The out values are the full union
        /// query, the order-by list, the all-column query, the column list of the first part, the
        /// key element, whether row numbering applies, the outer [id] column list and the column
        /// order-by list. Always returns 0.
        /// </summary>
        public int createsql(string str_primkeyid, out string str_selectedcolumnsql, out string str_ordersql, out string str_allcolumncombsql, out string str_columnplaceholder, out string str_keyelement,
            out bool bool_enablerownumber, out string str_s0columns, out string str_columnordersql)
        {
            str_selectedcolumnsql = "";
            str_ordersql = "";
            str_columnplaceholder = "";
            str_columnordersql = "";
            str_keyelement = "";
            // The key value is quote-doubled only here; every private method below pastes
            // str_primkeyid into SQL as it receives it, so they must only be reached with an
            // escaped key.
            return page_createquery_sql(sqlliteral(str_primkeyid), int_includeid, out  str_selectedcolumnsql, out str_allcolumncombsql, out str_ordersql, out str_columnplaceholder, out str_keyelement,
                out bool_enablerownumber,out str_s0columns,out str_columnordersql);
        }
        /// <summary>
        /// Finds the master alias and key element, collects the table list, adds relationship and
        /// form joins, then creates one select per union table and wraps the combined text in an
        /// outer select with {S0}, {W0} and {O0} placeholders. Always returns 0.
        /// </summary>
        private int page_createquery_sql(string str_primkeyid, int int_includeid, out string str_combinedsql,
           out string str_allcolumncombsql, out string str_ordersql, out string str_columnplaceholder, out string str_keyelement, out bool bool_enablerownumber, out string str_s0columns, out string str_columnordersql)
        {
            str_s0columns = "";
            str_combinedsql = "";
            str_ordersql = "";
            str_allcolumncombsql = "";
            str_columnplaceholder = "";
            str_columnordersql = "";
            str_keyelement = "";
            string str_sql, str_whersql;
            string str_reltable, str_reljoinsql, str_fieldtype, str_formjoin = "", str_freetext = "";
            bool_enablerownumber = false;
            DataSet ds_datatable = null;

            #region "objecttype=9001 applicable for workflow alone"
            string cc;
            str_keyelement = "";
            // cc becomes the initial table alias for every part: it replaces {fmastertable} and is
            // the fallback source of master_id. For 9001 it is fixed; otherwise it is the alias of
            // the form_tables row whose node_parentid is '0' for objectid.
            if (this.objecttype == "9001") { cc = "wf_package"; }
            else { obj_db.GetSingleValue("select alias_name from " + obj_db.configdb + "form_tables  " + obj_db.nolock + " where form_version_id='" + sqlliteral(this.objectid) + "' and node_parentid='0'", 0, out cc); }
            #region "column placeholder support"
            string str_getkeyelement = "";
            str_getkeyelement = this.getkeyelement();
            // Only for objecttype 1702 is {fmastertable} in the key element replaced with cc;
            // other types return the key element as read.
            if (this.objecttype == "1702") { str_keyelement = replaceformplaceholder(str_getkeyelement, cc); } else { str_keyelement = str_getkeyelement; }
            #endregion

            #endregion
            #region "frame sql"
            str_combinedsql = "";
            // str_sql is a comma list of quoted aliases, e.g. 'tbl1','tbl2'. It feeds the
            // relationship query and the union-table query below, and each part's join and
            // condition queries.
            page_gettables(str_primkeyid, int_includeid, out str_sql);
            // str_reltable receives the tables the relationship join already covers, so the form
            // join builders below leave them out; str_reljoinsql is the join text itself.
            getrelationshipsql(str_sql, int_includeid, out str_reltable, out str_reljoinsql);
            // Only objecttypes 2001 and 9001 get an extra form join; every other type keeps
            // str_formjoin empty and the relationship join alone.
            if (this.objecttype == "2001")
            {
                dms_page_formgetjoin_sql(str_primkeyid, str_reltable, int_includeid, out str_formjoin);
            }
            else if (this.objecttype == "9001") {
                wf_page_formgetjoin_sql(str_primkeyid, str_reltable, int_includeid, out str_formjoin);
            }

            // The form join is appended after the relationship join, so it may refer to aliases
            // the relationship join brings in, such as kb_folder, kb_file or wf_package.
            if (str_formjoin != "" && str_formjoin != null)
            {
                str_reljoinsql = str_reljoinsql + " " + str_formjoin;
            }
            // Finds which of the collected tables are marked ifunion=1. Each one becomes a
            // separate select part limited to its lid/rid range.
            str_whersql = "select table_name,lid,rid from " + obj_db.defaultdb + "portal_sys_tables portal_sys_tables " + obj_db.nolock + " where table_name in (" + str_sql + ") and ifunion=1";

            #region "get union tables"
            obj_db.GetDataSet(str_whersql, out ds_datatable);
            // Disposing happens after the loop, so the lid and rid read from each row stay
            // available until every part is built.
            if (ds_datatable.Tables[0].Rows.Count > 0)
            {
                // Row numbering is enabled only when there is exactly one union table or none (the
                // else branch); two or more parts leave it false.
                if (ds_datatable.Tables[0].Rows.Count == 1)
                {
                    bool_enablerownumber = true;
                }
                for (int int_index = 0; int_index < ds_datatable.Tables[0].Rows.Count; int_index++)
                {
                    str_whersql = "";
                     // The lid and rid of each union row limit that part's tables and columns to
                     // its range, and int_index + 1 becomes the {S1}, {S2}… placeholder in the
                     // all-column text. str_freetext here receives the part's selected column
                     // list, not search text.
                     page_formquery_sql(str_primkeyid, int_includeid, str_sql,
                        Convert.ToInt32(ds_datatable.Tables[0].Rows[int_index][1].ToString()), Convert.ToInt32(ds_datatable.Tables[0].Rows[int_index][2].ToString()), cc, str_reljoinsql, str_reltable, out str_whersql, out str_ordersql, out str_fieldtype, int_index + 1, out str_freetext,out str_s0columns, out str_columnordersql);
                    // Parts are joined with union all. str_ordersql, str_s0columns and
                    // str_columnordersql are overwritten by each part, so the last part's values
                    // are returned, while the column placeholder is taken from the first part
                    // only.
                    if (str_combinedsql != "")
                    {
                        str_combinedsql = str_combinedsql + " union all " + str_whersql;
                        str_allcolumncombsql = str_allcolumncombsql + " union all " + str_fieldtype;
                    }
                    else
                    {
                        str_combinedsql = str_whersql;
                        str_allcolumncombsql = str_fieldtype;
                        str_columnplaceholder = str_freetext;
                    }
                }
            }
            else
            {
                // With no union table, one part is built with lid and rid 0, which turns off every
                // range filter in the helper queries, and union index 1.
                page_formquery_sql(str_primkeyid, int_includeid, str_sql,
                    0, 0, cc, str_reljoinsql, str_reltable, out str_combinedsql, out str_ordersql, out str_allcolumncombsql, 1, out str_columnplaceholder, out str_s0columns, out str_columnordersql);
                bool_enablerownumber = true;
            }
            #endregion

            #endregion
            if (ds_datatable != null) { ds_datatable.Clear(); ds_datatable.Dispose(); }
            ds_datatable = null;
            // E.g. two parts P1 and P2 give "select {S0} from (P1 union all P2) <dbalias> a {W0}
            // {O0}"; the all-column text gets the same wrapper around its own parts.
            str_combinedsql = "select {S0} from (" + str_combinedsql + ") " + obj_db.dbalias + " a {W0} {O0}";
            str_allcolumncombsql = "select {S0} from ("+str_allcolumncombsql+") " + obj_db.dbalias + " a  {W0} {O0}";
            return 0;
        }

        /// <summary>
        /// Builds join text that links wf_package rows to their form data for the workflow
        /// definition in objectid. Only forms whose parameters appear in the column table for this
        /// key count. Returns 0; str_return is empty when no rows match.
        /// </summary>
        private int wf_page_formgetjoin_sql(string str_primkeyid, string str_reltable, int int_includeid, out string str_return)
        {
            string str_sql = "", str_tablename = "", str_repeattablename = "", str_formjoin = "";
            DataSet str_ds = null;

            str_formjoin = "";
            // Selects each distinct form table, its repeat table (null when the parameter is not
            // in a repeat section) and the form version id, for non-repeat parameters reached
            // through wf_definition_parameter rows of parameter_type 1.
            str_sql = "select distinct(form_version.table_name),form_repeatlink.repeat_tablename,form_version.version_id from " + obj_db.configdb + "wf_definition_process " + obj_db.dbalias + " wf_definition_process" +
                " " + obj_db.nolock + "" +
                " inner join " + obj_db.configdb + "wf_definition_parameter " + obj_db.dbalias + " wf_definition_parameter " + obj_db.nolock +
                " on  wf_definition_process.definition_id='" + sqlliteral(objectid) + "' and wf_definition_process.process_id=wf_definition_parameter.process_id and wf_definition_parameter.parameter_type=1" +
                " inner join " + obj_db.configdb + str_columntable + " " + obj_db.dbalias + " " + str_columntable + " " + obj_db.nolock +
                " on  " + str_columntable + "." + str_primarykey + "='" + str_primkeyid + "' and " + str_columntable + ".parameter_id=wf_definition_parameter.parameter_id " +
                " inner join  " + obj_db.configdb + "form_parameter " + obj_db.dbalias + " form_parameter " + obj_db.nolock +
                " on wf_definition_parameter.form_version_id=form_parameter.form_version_id and wf_definition_parameter.parameter_id=form_parameter.parameter_id and form_parameter.isrepeat=0 " +
                " inner join  " + obj_db.configdb + "form_version " + obj_db.dbalias + " form_version " + obj_db.nolock +
                " on form_parameter.form_version_id=form_version.version_id " +

                " left outer join  " + obj_db.configdb + "form_repeatlink " + obj_db.dbalias + " form_repeatlink " + obj_db.nolock +
                " on form_version.version_id=form_repeatlink.form_version_id and form_parameter.parent=form_repeatlink.repeat_id";
                // Tables already joined by the relationship join are skipped so they are not
                // joined twice.
                if (str_reltable != "") { 
                    str_sql += " where form_version.table_name not in (" + str_reltable + ")";
                }
            // Sorting by repeat_tablename keeps rows of the same repeat table next to each other
            // in the join order.
            str_sql += " order by repeat_tablename";

            obj_db.GetDataSet(str_sql, out str_ds);
            if (str_ds.Tables[0].Rows.Count > 0)
            {
                for (int int_index = 0; int_index < str_ds.Tables[0].Rows.Count; int_index++)
                {
                    str_tablename = str_ds.Tables[0].Rows[int_index][0].ToString();
                    str_repeattablename = str_ds.Tables[0].Rows[int_index][1].ToString();
                    // Every row gets its own wf_formdatalink and form_data_master aliases numbered
                    // from 0, e.g. row 2 uses wf_formdatalink2 and form_data_master2, so several
                    // forms can be joined side by side.
                    str_formjoin += " inner join  {datadb}wf_formdatalink {dbalias} wf_formdatalink" + int_index + " {dblock} on wf_formdatalink" + int_index + ".item_id=wf_package.package_id and wf_formdatalink" + int_index + ".form_version_id='" + str_ds.Tables[0].Rows[int_index][2].ToString() + "' and  wf_formdatalink" + int_index + ".item_type=1";
                    str_formjoin += " inner join  {datadb}form_data_master {dbalias} form_data_master" + int_index + " {dblock} on  wf_formdatalink" + int_index + ".master_id=form_data_master" + int_index + ".master_id and form_data_master" + int_index + ".tenant_id='{tenantid}' ";
                    // A form with no repeat table joins its data table straight on form_data_id
                    // and tenant_id.
                    if ((str_repeattablename == null) || (str_repeattablename == ""))
                    {
                        str_formjoin += " inner join {datadb}" + str_tablename + " {dbalias} " + str_tablename + " " + obj_db.nolock + " on form_data_master" + int_index + ".form_data_id=" + str_tablename + ".form_data_id and form_data_master" + int_index + ".tenant_id=" + str_tablename + ".tenant_id ";
                    }
                    else
                    {
                        // For repeat rows the data table is joined only when its name is not yet
                        // found past the first character of the join text. A second repeat table
                        // of the same form therefore reuses the earlier data-table join.
                        if (str_formjoin.IndexOf(str_tablename) < 1)
                        {
                            str_formjoin += " inner join {datadb}" + str_tablename + " {dbalias} " + str_tablename + " {dblock} on form_data_master" + int_index + ".form_data_id=" + str_tablename + ".form_data_id and form_data_master" + int_index + ".tenant_id=" + str_tablename + ".tenant_id ";
                        }
                        // The repeat table is joined to its form's data table on form_data_id, so
                        // each repeat row pairs with its parent form record.
                        str_formjoin = str_formjoin + " inner join {datadb}" + str_repeattablename + " {dbalias}" + str_repeattablename + " {dblock} on " + str_tablename + ".form_data_id=" + str_repeattablename + ".form_data_id ";
                    }
                }
            }
            if (str_ds != null) { str_ds.Clear(); str_ds.Dispose(); }
            str_ds = null;
            str_return = str_formjoin;
            return 0;
        }

        /// <summary>
        /// Builds join text that links kb_folder or kb_file rows to form data for the content types
        /// of objectid. Only forms whose non-repeat parameters appear in the column table for this
        /// key count. Returns 0 with the join text in str_return.
        /// </summary>
        private int dms_page_formgetjoin_sql(string str_primkeyid, string str_reltable, int int_includeid, out string str_return)
        {
            string str_sql = "", str_tablename = "", str_repeattablename = "", str_versionid = "", str_formjoin = "";
            int int_index = 0;
            DataSet str_ds = null;
            str_formjoin = "";
            // Same result columns as the workflow version (table, repeat table, version id), but
            // reached through kb_rep_contenttype and kb_contenttype_items.
            str_sql = "select distinct(form_version.table_name),form_repeatlink.repeat_tablename,form_version.version_id from " + obj_db.configdb + "kb_rep_contenttype " + obj_db.dbalias + " kb_rep_contenttype" +
                " " + obj_db.nolock + "" +
                " inner join " + obj_db.configdb + "kb_contenttype_items " + obj_db.dbalias + " kb_contenttype_items " + obj_db.nolock +
                " on  kb_rep_contenttype.object_id='" + sqlliteral(objectid) + "' and kb_rep_contenttype.content_typeid=kb_contenttype_items.content_typeid " +
                " inner join  " + obj_db.configdb + "form_parameter " + obj_db.dbalias + " form_parameter " + obj_db.nolock +
                " on kb_contenttype_items.item_id=form_parameter.form_version_id and form_parameter.isrepeat=0 " +
                " inner join " + obj_db.configdb + str_columntable + " " + obj_db.dbalias + " " + str_columntable + " " + obj_db.nolock +
                " on  " + str_columntable + "." + str_primarykey + "='" + str_primkeyid + "' and " + str_columntable + ".parameter_id=form_parameter.parameter_id " +
                " inner join  " + obj_db.configdb + "form_version " + obj_db.dbalias + " form_version " + obj_db.nolock +
                " on form_parameter.form_version_id=form_version.version_id " +

                " left outer join  " + obj_db.configdb + "form_repeatlink " + obj_db.dbalias + " form_repeatlink " + obj_db.nolock +
                " on form_version.version_id=form_repeatlink.form_version_id and form_parameter.parent=form_repeatlink.repeat_id";
                if (str_reltable != "")
                { 
                    str_sql += " where form_version.table_name not in (" + str_reltable + ")";
                }
            str_sql += " order by repeat_tablename";
            // Descending order by repeat_tablename decides which row of each form is handled
            // first, and that first row creates the link and master joins for the form.
            str_sql += " desc";
            obj_db.GetDataSet(str_sql, out str_ds);
            if (str_ds.Tables[0].Rows.Count > 0)
            {
                for (int int_index1 = 0; int_index1 < str_ds.Tables[0].Rows.Count; int_index1++)
                {
                    str_tablename = str_ds.Tables[0].Rows[int_index1][0].ToString();
                    str_repeattablename = str_ds.Tables[0].Rows[int_index1][1].ToString();


                    str_versionid = str_ds.Tables[0].Rows[int_index1][2].ToString();
                    // A form table already named in the join text gets no new link or master join;
                    // later rows for it only add their repeat table. E.g. two rows for table T
                    // with repeats R1 and R2 yield one link, one master, T, R1 and then R2.
                    if (str_formjoin.IndexOf(str_tablename) < 1)
                    {
                        // Aliases are numbered from 1 by row position, so numbers of skipped rows
                        // are never used.
                        int_index = int_index1 + 1;
                        // Include id 1 ties the link to kb_folder.folderid; any other value ties
                        // it to kb_file.fileid.
                        if (int_includeid == 1)
                        {
                            str_formjoin += " inner join  {datadb}kb_contentdatalink {dbalias} kb_contentdatalink" + int_index + " {dblock} on kb_contentdatalink" + int_index + ".item_id=kb_folder.folderid and kb_contentdatalink" + int_index + ".form_version_id='" + str_versionid + "' ";
                        }
                        else
                        {
                            str_formjoin += " inner join  {datadb}kb_contentdatalink {dbalias} kb_contentdatalink" + int_index + " {dblock} on kb_contentdatalink" + int_index + ".item_id=kb_file.fileid and kb_contentdatalink" + int_index + ".form_version_id='" + str_versionid + "' ";
                        }

                        str_formjoin += " inner join  {datadb}form_data_master {dbalias} form_data_master" + int_index + " {dblock} on  kb_contentdatalink" + int_index + ".master_id=form_data_master" + int_index + ".master_id and form_data_master" + int_index + ".tenant_id='{tenantid}' ";
                        // A second check with IndexOf < 0 before adding the data table itself, now
                        // that the link and master joins have been appended.
                        if (str_formjoin.IndexOf(str_tablename) < 0)
                        {
                            str_formjoin += " inner join {datadb}" + str_tablename + " {dbalias} " + str_tablename + " " + obj_db.nolock + " on form_data_master" + int_index + ".form_data_id=" + str_tablename + ".form_data_id and form_data_master" + int_index + ".tenant_id=" + str_tablename + ".tenant_id ";
                        }
                    }
                    // The repeat table is joined for every row that has one, whether or not its
                    // form table was added by this row.
                    if (str_repeattablename != null && str_repeattablename != "")
                    {
                        str_formjoin = str_formjoin + " inner join {datadb}" + str_repeattablename + " {dbalias}" + str_repeattablename + " {dblock} on " + str_tablename + ".form_data_id=" + str_repeattablename + ".form_data_id ";
                    }
                }
            }
            if (str_ds != null) { str_ds.Clear(); str_ds.Dispose(); }
            str_ds = null;
            str_return = str_formjoin;
            return 0;
        }

        #endregion
        #region "get page tables"
        /// <summary>
        /// Returns in str_seltables a comma list of quoted table aliases, e.g. 'a','b', collected
        /// by up to six queries. Only the last two queries exclude names already in the list, so
        /// earlier steps can add the same alias more than once.
        /// </summary>
        private int page_gettables(string str_primkeyid,int int_includeid, out string str_seltables)
        {
            string str_sql;
            DataSet str_ds = null;
            string str_tablename = "", str_columnstables = "", str_conditiontables = "", str_paramid = "";

            #region "get columns and conditions tables"
            // Each piece is a subquery listing the parameter ids saved for this key in one
            // configuration table; an empty table name leaves that piece empty.
            if (str_columntable != "")
            {
                str_columnstables = "select parameter_id from " + obj_db.configdb + str_columntable + " " + obj_db.dbalias + " " + str_columntable + "  " + obj_db.nolock + " where " + str_primarykey + "='" + str_primkeyid + "'";
            }
            if (str_conditiontable != "")
            {
                str_conditiontables = "select parameter_id from " + obj_db.configdb + str_conditiontable + " " + obj_db.dbalias + " " + str_conditiontable + "  " + obj_db.nolock + " where " + str_primarykey + "='" + str_primkeyid + "'";
            }

            // With both tables set, their parameter ids are merged with union all; otherwise
            // whichever one is set is used alone.
            if (str_columnstables != "" && str_conditiontables != "")
            {
                str_paramid = str_columnstables + " union all " + str_conditiontables;
            }
            else
            {
                if (str_columnstables != "")
                {
                    str_paramid = str_columnstables;
                }
                else if (str_conditiontables != "")
                {
                    str_paramid = str_conditiontables;
                }
            }
            #endregion
            #region "get columns and condition parameters tables"
            // For the forms linked to str_versionid, finds the tables that hold the chosen
            // parameters or their repeat sections. It then returns every form_tables1 row whose
            // lid..rid range encloses such a table, e.g. lid 3 rid 4 lies inside lid 1 rid 6.
            // form_data_master is left out.
            str_sql = "select distinct form_tables1.alias_name from " + obj_db.configdb + "form_tables form_tables " +
                 " " + obj_db.nolock + " ," + obj_db.configdb + "form_tables form_tables1 " + obj_db.nolock + "" +
                 " where form_tables.form_version_id in (select link_data from " + obj_db.configdb + "appl_link_data " + obj_db.nolock + " where version_id='" + str_versionid + "' and object_type=1702)" +
                 " and form_tables.table_name in (select distinct form_version.table_name from " + obj_db.configdb + "form_version " + obj_db.dbalias + " form_version" +
                 "   " + obj_db.nolock + "" +
                 " inner join " + obj_db.configdb + "form_parameter " + obj_db.dbalias + " form_parameter" +
                 "   " + obj_db.nolock + "" +
                 " on  form_tables.form_version_id=form_parameter.form_version_id " +
                 " and form_parameter.parameter_id in (" + str_paramid + ") and form_parameter.form_version_id=form_version.version_id " +
                 " union all " +
                 " select distinct repeat_tablename from " + obj_db.configdb + "form_version " + obj_db.dbalias + " form_version" +
                 "   " + obj_db.nolock + "" +
                 " inner join " + obj_db.configdb + "form_parameter " + obj_db.dbalias + " form_parameter" +
                 "   " + obj_db.nolock + "" +
                 " on   form_tables.form_version_id=form_parameter.form_version_id and form_parameter.parameter_id in (" + str_paramid + ") and form_parameter.form_version_id=form_version.version_id " +

                 " inner join " + obj_db.configdb + "form_repeatlink " + obj_db.dbalias + " form_repeatlink" +
                 "   " + obj_db.nolock + "" +
                 " on form_parameter.form_version_id=form_repeatlink.form_version_id " +
                 " and form_parameter.parent=form_repeatlink.repeat_id)" +
                 " and form_tables.form_version_id=form_tables1.form_version_id" +
                 " and form_tables.lid>=form_tables1.lid" +
                 " and form_tables.rid<=form_tables1.rid" +
                 " and form_tables1.table_name!='form_data_master'";

            obj_db.GetDataSet(str_sql, out str_ds);
            // Each alias is wrapped in single quotes and separated by commas so the list can be
            // pasted into "in (…)" clauses later.
            if (str_ds.Tables[0].Rows.Count > 0)
            {
                for (int int_index = 0; int_index < str_ds.Tables[0].Rows.Count; int_index++)
                {
                    if (str_tablename != "") { 
                        str_tablename += ",";
                    }
                    str_tablename = str_tablename + "'" + str_ds.Tables[0].Rows[int_index][0].ToString() + "'";
                }
            }
            str_ds.Clear(); str_ds.Dispose();
            #endregion
                    #region "get columns table"
                    // Without a column table, the list also takes the data and repeat tables of
                    // every form in the relationship and of the form in objectid.
                    if (str_columntable == "")
            {
                str_sql = "select distinct(tablename) from (select "+
                    " table_name as 'tablename' "+
                    " from " +
                    " " + obj_db.configdb + "appl_relationship_node appl_relationship_node " + obj_db.nolock + "" +
                    " inner join " + obj_db.configdb + "form_version form_version" +
                    " " + obj_db.nolock + "" +
                    " on relationship_id='" + sqlliteral(relationshipid) + "' and appl_relationship_node.object_id=form_version.version_id " +
                    " union all " +

                    " select "+
                    " repeat_tablename as 'tablename' "+
                    " from " +
                    " " + obj_db.configdb + "appl_relationship_node appl_relationship_node" +
                    " " + obj_db.nolock + "" +
                    " inner join " + obj_db.configdb + "form_repeatlink form_repeatlink" +
                    " " + obj_db.nolock + "" +
                    " on relationship_id='" + sqlliteral(relationshipid) + "' and appl_relationship_node.object_id=form_repeatlink.form_version_id " +
                    " union all " +
                    " select "+
                    " table_name as 'tablename' "+
                    " from " + obj_db.configdb + "form_version form_version" +
                    " " + obj_db.nolock + "" +
                    " where version_id='" + sqlliteral(objectid) + "' " +
                    " union all " +
                    " select " + 
                    " repeat_tablename as 'tablename' "+
                    " from " + obj_db.configdb + "form_repeatlink form_repeatlink" +
                    " " + obj_db.nolock + "" +
                    " where form_version_id='" + sqlliteral(objectid) + "') as a";
                obj_db.GetDataSet(str_sql, out str_ds);
                if (str_ds.Tables[0].Rows.Count > 0)
                {
                    for (int int_index = 0; int_index < str_ds.Tables[0].Rows.Count; int_index++)
                    {
                        if (str_tablename != "")
                        {
                            str_tablename += ",";
                        }
                        str_tablename = str_tablename + "'" + str_ds.Tables[0].Rows[int_index][0].ToString() + "'";
                    }
                }
                str_ds.Clear();
                str_ds.Dispose();
            }
            #endregion
            #region "get other tables - area level"
            // Area-level tables: for relationship nodes a1 whose lid..rid range encloses the node
            // a2 of objectid (or of a form holding a chosen parameter), adds the data and repeat
            // tables of the forms behind each mapped parameter. The first and third branches
            // follow source parameters on a1's parent node; the second and fourth follow dest
            // parameters on a1.
            str_sql = "select distinct* from (select distinct table_name from " +
                "  " + obj_db.configdb + "appl_relationship_node a1" +
                " " + obj_db.nolock + "" +
                " inner join" +
                "  " + obj_db.configdb + "appl_relationship_node  a2" +
                " " + obj_db.nolock + "" +
                " on a1.relationship_id='" + sqlliteral(str_relationshipid) + "' and a1.relationship_id=a2.relationship_id and " +
                " (a2.object_id='" + sqlliteral(str_objectid) + "' or a2.object_id in (select form_version_id from " + obj_db.configdb + "form_parameter form_parameter" +
                " " + obj_db.nolock + ""+
                " where " +
                " parameter_id " +
                " in (" + str_paramid + ") )) and a1.lid <=a2.lid and a1.rid>=a2.rid " +
                    " inner join " + obj_db.configdb + "appl_relationship_node a3" +
                    " " + obj_db.nolock + "" +
                    " on a1.node_parentid=a3.node_id " +
                 " inner join " + obj_db.configdb + "appl_relationship_param appl_relationship_param" +
                "  " + obj_db.nolock + "" +
                " on a1.node_id=appl_relationship_param.node_id " +
                " inner join " + obj_db.configdb + "form_parameter form_parameter" +
                " " + obj_db.nolock + "" +
                " on " +
                " a3.object_id=form_parameter.form_version_id" +
                " and form_parameter.parameter_id=appl_relationship_param.source_parameterid " +
                " inner join " + obj_db.configdb + "form_version form_version" +
                " " + obj_db.nolock + "" +
                " on form_parameter.form_version_id=form_version.version_id " +
                " union all " +
                " select distinct table_name from " +
                "  " + obj_db.configdb + "appl_relationship_node a1" +
                " " + obj_db.nolock + "" +
                " inner join" +
                "  " + obj_db.configdb + "appl_relationship_node  a2" +
                " " + obj_db.nolock + "" +
                " on a1.relationship_id='" + sqlliteral(str_relationshipid) + "' and a1.relationship_id=a2.relationship_id and " +
                " (a2.object_id='" + sqlliteral(str_objectid) + "' or a2.object_id in (select form_version_id from " + obj_db.configdb + "form_parameter form_parameter" +
                " " + obj_db.nolock + "" +
                " where " +
                " parameter_id " +
                " in (" + str_paramid + ") )) and a1.lid <=a2.lid and a1.rid>=a2.rid " +
                 " inner join " + obj_db.configdb + "appl_relationship_param appl_relationship_param" +
                "  " + obj_db.nolock + "" +
                " on a1.node_id=appl_relationship_param.node_id " +
                " inner join " + obj_db.configdb + "form_parameter form_parameter" +
                " " + obj_db.nolock + "" +
                " on " +
                " a1.object_id=form_parameter.form_version_id" +
                " and form_parameter.parameter_id=appl_relationship_param.dest_parameterid " +
                " inner join " + obj_db.configdb + "form_version form_version" +
                " " + obj_db.nolock + "" +
                " on form_parameter.form_version_id=form_version.version_id " +
                " union all " +
                " select distinct repeat_tablename from " +
                "  " + obj_db.configdb + "appl_relationship_node a1" +
                " " + obj_db.nolock + "" +
                " inner join" +
                "  " + obj_db.configdb + "appl_relationship_node  a2" +
                " " + obj_db.nolock + "" +
                " on a1.relationship_id='" + sqlliteral(str_relationshipid) + "' and a1.relationship_id=a2.relationship_id and " +
                " (a2.object_id='" + sqlliteral(str_objectid) + "' or a2.object_id in (select form_version_id from " + obj_db.configdb + "form_parameter form_parameter" +
                " " + obj_db.nolock + "" +
                " where " +
                " parameter_id " +
                " in (" + str_paramid + ") )) and a1.lid <=a2.lid and a1.rid>=a2.rid " +
                    " inner join " + obj_db.configdb + "appl_relationship_node a3" +
                    " " + obj_db.nolock + "" +
                    " on a1.node_parentid=a3.node_id"+
                 " inner join " + obj_db.configdb + "appl_relationship_param appl_relationship_param" +
                "  " + obj_db.nolock + "" +
                " on a1.node_id=appl_relationship_param.node_id " +
                " inner join " + obj_db.configdb + "form_parameter form_parameter" +
                " " + obj_db.nolock + "" +
                " on " +
                " a3.object_id=form_parameter.form_version_id" +
                " and form_parameter.parameter_id=appl_relationship_param.source_parameterid " +
                " inner join " + obj_db.configdb + "form_repeatlink form_repeatlink" +
                "  " + obj_db.nolock + "" +
                " on form_parameter.form_version_id=form_repeatlink.form_version_id" +
                " and form_parameter.parent=form_repeatlink.repeat_id "+
                " union all " +
                " select distinct repeat_tablename from " +
                "  " + obj_db.configdb + "appl_relationship_node a1" +
                " " + obj_db.nolock + "" +
                " inner join" +
                "  " + obj_db.configdb + "appl_relationship_node  a2" +
                " " + obj_db.nolock + "" +
                " on a1.relationship_id='" + sqlliteral(str_relationshipid) + "' and a1.relationship_id=a2.relationship_id and " +
                " (a2.object_id='" + sqlliteral(str_objectid) + "' or a2.object_id in (select form_version_id from " + obj_db.configdb + "form_parameter form_parameter" +
                " " + obj_db.nolock + "" +
                " where " +
                " parameter_id " +
                " in (" + str_paramid + ") )) and a1.lid <=a2.lid and a1.rid>=a2.rid " +
                 " inner join " + obj_db.configdb + "appl_relationship_param appl_relationship_param" +
                "  " + obj_db.nolock + "" +
                " on a1.node_id=appl_relationship_param.node_id " +
                " inner join " + obj_db.configdb + "form_parameter form_parameter" +
                " " + obj_db.nolock + "" +
                " on " +
                " a1.object_id=form_parameter.form_version_id" +
                " and form_parameter.parameter_id=appl_relationship_param.dest_parameterid " +
                " inner join " + obj_db.configdb + "form_repeatlink form_repeatlink" +
                "  " + obj_db.nolock + "" +
                " on form_parameter.form_version_id=form_repeatlink.form_version_id" +
                " and form_parameter.parent=form_repeatlink.repeat_id "+
                ") as a ";
            obj_db.GetDataSet(str_sql, out str_ds);
            if (str_ds.Tables[0].Rows.Count > 0)
            {
                for (int int_index = 0; int_index < str_ds.Tables[0].Rows.Count; int_index++)
                {
                    if (str_tablename != "")
                    {
                        str_tablename += ",";
                    }
                    str_tablename = str_tablename + "'" + str_ds.Tables[0].Rows[int_index][0].ToString() + "'";
                }
            }
            str_ds.Clear();
            str_ds.Dispose();
            #endregion
            #region "get include tables"
            // Adds every portal_sys_tables alias enclosing a table that holds a chosen column.
            // Aliases under a union table are left out when portal_sys_incl_table hides that union
            // table (visible=0) for this include id.
            if (str_columntable != "" && str_columntable != null)
            {
                str_sql = "select distinct(b.alias_name) from " + obj_db.configdb + str_columntable + " " + obj_db.dbalias + " " + str_columntable + "  " + obj_db.nolock + " " +
                " inner join " + obj_db.defaultdb + "portal_sys_columns " + obj_db.dbalias + " portal_sys_columns " + obj_db.nolock +
                " on  " + str_columntable + "." + str_primarykey + "='" + str_primkeyid + "' and " + str_columntable + ".parameter_id=portal_sys_columns.parameter_id " +
                    "  inner join " + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " a " + obj_db.nolock + " on portal_sys_columns.object_type=" + objecttype + " and portal_sys_columns.table_name=a.alias_name " +
                    " inner join " + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " b " + obj_db.nolock + " on b.object_type=" + objecttype + " and a.object_type=" + objecttype +
                "  and b.lid <= a.lid and b.rid >= a.rid and " +
                " b.alias_name not in " +
                " (select d.alias_name from " + obj_db.defaultdb + "portal_sys_incl_table " + obj_db.dbalias + " portal_sys_incl_table " + obj_db.nolock + "," +
                obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " c " + obj_db.nolock + "," + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " d " +
                " where portal_sys_incl_table.object_type="+objecttype+" and include_id=" + int_includeid + " and visible=0 and " +
                "   portal_sys_incl_table.table_name=c.table_name and c.ifunion=1" +
                " and d.lid >= c.lid and d.rid <= c.rid)" +
                " and b.alias_name!='form_data_master' ";
                obj_db.GetDataSet(str_sql, out str_ds);
                if (str_ds.Tables[0].Rows.Count > 0)
                {
                    for (int int_index = 0; int_index < str_ds.Tables[0].Rows.Count; int_index++)
                    {
                        if (str_tablename != "") { 
                            str_tablename += ",";
                        }
                        str_tablename = str_tablename + "'" + str_ds.Tables[0].Rows[int_index][0].ToString() + "'";
                    }
                }
                str_ds.Clear();
                str_ds.Dispose();
            }
            #endregion
            #region "get conditions tables"
            // The same enclosing-table search for condition columns. It also skips tables hidden
            // for this include id and, further down, any alias already in the list.
            str_sql = "select distinct(b.alias_name) from " + obj_db.configdb + str_conditiontable + " " + obj_db.dbalias + " " + str_conditiontable + " " + obj_db.nolock + "  " +
                " inner join " + obj_db.defaultdb + "portal_sys_columns " + obj_db.dbalias + " portal_sys_columns  " + obj_db.nolock + " on " + str_conditiontable + "." + str_primarykey + "='" + str_primkeyid + "' and " + str_conditiontable + ".parameter_id=portal_sys_columns.parameter_id " +
                "  inner join " + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " a " + obj_db.nolock + " on portal_sys_columns.object_type="+objecttype+" and " +
                "  portal_sys_columns.table_name=a.alias_name " +
                " inner join " + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " b " + obj_db.nolock + "  on " +
                "  b.object_type=" + objecttype + "" +
                " and a.object_type=" + objecttype + " and b.lid <= a.lid " +
                "and b.rid >= a.rid and " +
                " b.alias_name not in " +
                " (select d.alias_name from " + obj_db.defaultdb + "portal_sys_incl_table " + obj_db.dbalias + " portal_sys_incl_table " + obj_db.nolock + "," +
                 obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " c " + obj_db.nolock + "," + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " d " +
                " where portal_sys_incl_table.object_type=" + objecttype + " and include_id=" + int_includeid + " and visible=0 and  " +
                "   portal_sys_incl_table.table_name=c.table_name and c.ifunion=1" +
                " and d.lid >= c.lid and d.rid <= c.rid)" +
                " and b.table_name not in " +
                " (select table_name from "+obj_db.defaultdb+"portal_sys_incl_table "+obj_db.dbalias+" portal_sys_incl_table "+obj_db.nolock+" where object_type=" + objecttype + " and include_id=" + int_includeid + " and visible=0) " +
 
                " ";
            // An empty list would produce "not in ()", so the exclusion is added only when earlier
            // steps found something.
            if (str_tablename != "")
            {
                str_sql = str_sql + " and b.alias_name not in (" + str_tablename + ")";
            }
            obj_db.GetDataSet(str_sql, out str_ds);
            if (str_ds.Tables[0].Rows.Count > 0)
            {
                for (int int_index = 0; int_index < str_ds.Tables[0].Rows.Count; int_index++)
                {
                    if (str_tablename != "") { 
                        str_tablename += ",";
                    }
                    str_tablename = str_tablename + "'" + str_ds.Tables[0].Rows[int_index][0].ToString() + "'";
                }
            }
            str_ds.Clear();
            str_ds.Dispose();
            #endregion

            #region "get master and child bottom tables - not applicable for union"
            // Adds each form_tables alias b of the same form version whose lid..rid range strictly
            // encloses an alias already listed, e.g. a at lid 4 rid 5 brings in b at lid 1 rid 8,
            // unless b is already listed.
            str_sql = "select b.alias_name from " + obj_db.configdb + "form_tables a" +
             " " + obj_db.nolock + ""
            + " inner join " + obj_db.configdb + "form_tables b" +
             " " + obj_db.nolock + ""
            + " on a.alias_name in (" + str_tablename + ") and a.form_version_id=b.form_version_id " +
            " and a.lid>b.lid and a.rid<b.rid and b.alias_name not in (" + str_tablename + ")";
            obj_db.GetDataSet(str_sql, out str_ds);

            if (str_ds.Tables[0].Rows.Count > 0)
            {
                for (int int_index = 0; int_index < str_ds.Tables[0].Rows.Count; int_index++)
                {
                    if (str_tablename != "") { 
                        str_tablename += ",";
                    }
                    str_tablename = str_tablename + "'" + str_ds.Tables[0].Rows[int_index][0].ToString() + "'";
                }
            }
            str_ds.Clear();
            str_ds.Dispose();
            #endregion
            // Disposing again here is harmless, since Clear and Dispose can be repeated on the
            // same DataSet.
            if (str_ds != null) { str_ds.Clear(); str_ds.Dispose(); }
            str_ds = null;
            str_seltables = str_tablename;
            return 0;
        }

        /// <summary>
        /// Builds a chain of $type_id$ tokens joined with " and ". E.g. objecttype 2001, objectid
        /// 55 and tables that map to versions 7 and 8 give "$2001_55$  and $1702_7$ and $1702_8$".
        /// Objecttype 1702 gets no leading token of its own. Returns whatever GetDataSet returned,
        /// or 0 when no table list was given.
        /// </summary>
        private int getdataconditions(string str_tables, out string str_condition)
        {
            if (this.objecttype != "1702")
            {
                str_condition = "$" + this.objecttype + "_" + this.objectid + "$ ";
            }
            else
            {
                str_condition = "";
            }
            int int_index = 0;
            DataSet ds = null;
            if (str_tables != "" && str_tables != null)
            {
                 int_index= obj_db.GetDataSet("select version_id from " + obj_db.configdb + "form_version form_version " + obj_db.nolock + " where table_name in (" + str_tables + ")",out ds);
                if (ds != null)
                {
                    for (int templateindex = 0; templateindex < ds.Tables[0].Rows.Count; templateindex++)
                    {
                        if (str_condition != "") { 
                            str_condition += " and ";
                        }
                        str_condition = str_condition + "$1702_" + ds.Tables[0].Rows[templateindex][0].ToString() + "$";
                    }
                    ds.Clear(); ds.Dispose(); ds = null;
                }
            }
            return int_index;
        }

        /// <summary>
        /// Returns the alias_name of the form_tables row with stage_id 1 for the given form
        /// version; the id is pasted between quotes as received.
        /// </summary>
        private string form_primarytable(string str_formversionid) {
            string str_primarytable = "";
            obj_db.GetSingleValue("select alias_name from " + obj_db.configdb + "form_tables form_tables " + obj_db.nolock + " where form_version_id='" + str_formversionid + "' and stage_id=1", 0, out str_primarytable);
            return str_primarytable;
        }
        /// <summary>
        /// Gives the join that connects the object's own table to a link table, plus the condition
        /// that ties that link to the form's stage-1 table. The link alias always carries index 0.
        /// For 2001 an include id other than 1 or 2 leaves the join empty but still sets the link
        /// condition; other objecttypes get two empty strings.
        /// </summary>
        private int getform_objectlinker(string str_formversionid, int int_includeid, out string str_return, out string str_linksql)
        {
            int int_index = 0;
            str_return = "";
            str_linksql = "";
            string str_primarytable = this.form_primarytable(str_formversionid);

            if (this.objecttype == "2001")
            {
                if (int_includeid == 1)
                {
                    str_return = " inner join  {datadb}kb_contentdatalink {dbalias} kb_contentdatalink" + int_index + " {dblock} on kb_contentdatalink" + int_index + ".item_id=kb_folder.folderid ";
                }
                else if (int_includeid == 2)
                {
                    str_return = " inner join  {datadb}kb_contentdatalink {dbalias} kb_contentdatalink" + int_index + " {dblock} on kb_contentdatalink" + int_index + ".item_id=kb_file.fileid ";
                }
                str_linksql = "kb_contentdatalink" + int_index + ".master_id=" + str_primarytable + ".master_id";
            }
            else if (this.objecttype == "9001")
            {
                str_return = " inner join  {datadb}wf_formdatalink {dbalias} wf_formdatalink" + int_index + " {dblock} on wf_formdatalink" + int_index + ".item_id=wf_package.package_id ";
                str_linksql = "wf_formdatalink" + int_index + ".master_id=" + str_primarytable + ".master_id";
            }

          
            return 0;
        }
        /// <summary>
        /// Loads the relation for relationshipid and lets it build the relationship join for the
        /// given tables. For every objecttype except 1702, it first passes in the object-to-link
        /// join for the relation's form. Returns 0.
        /// </summary>
        private int getrelationshipsql(string str_tables, int int_includeid, out string str_reltable, out string str_join)
        {
            string str_join1 = "", str_joinsql = "";
            str_join = "";
            str_reltable = "";
            relation relation = new relation();
            relation.db = obj_db;
            relation.loggedinuser = obj_user;
            relation.load(relationshipid);
           if(this.objecttype!="1702")
            { 
           
          
            this.getform_objectlinker(relation.objectid, int_includeid, out str_join1, out str_joinsql);
            }
           

            relation.getrelationshipsql(str_tables, str_join1, str_joinsql, this.objecttype, out str_reltable, out str_join);
            relation.Dispose();
            relation = null;

            return 0;
        }

        /// <summary>
        /// Doubles each single quote so the value fits inside a quoted SQL literal, e.g. it's
        /// becomes it''s; null is returned as null.
        /// </summary>
        private static string sqlliteral(string str_value)
        {
            return str_value == null ? str_value : str_value.Replace("'", "''");
        }

        /// <summary>
        /// Replaces every {searchtext} token with the collected free text, quotes doubled. With
        /// empty or null free text the token is left in place.
        /// </summary>
        private void replacefreetext(ref string str_sql, string str_freetext)
        {
            if (str_freetext != "" && str_freetext != null)
            {
                str_sql = str_sql.Replace("{searchtext}", str_freetext.Replace("'", "''"));
            }
        }
        #region "page query sql"
        /// <summary>
        /// Builds one union part: the select list, the join text from the initial table and the
        /// where text, in two forms. str_returnsql lists the real columns; str_allcolumnsql uses
        /// the {S&lt;unionindex&gt;} placeholder. Free text is filled in only in str_returnsql.
        /// Returns 0.
        /// </summary>
        private int page_formquery_sql(string str_primkeyid, int int_includeid, string str_tables, int int_lid, int int_rid,
            string str_initialtable, string str_reljoinsql, string str_reltable, out string str_returnsql, out string str_ordersql, out string str_allcolumnsql, int int_unionindex, out string str_selectedcolumns, out string str_s0columns, out string str_columnordersql)
        {
            string str_sql, str_joinsql, str_2, str_wheresql;
            string str_freetext = "";
            str_allcolumnsql = "";
            string tableinclverbose = "", slavetable = "", str_condition = "";
            str_s0columns = "";
            str_columnordersql = "";
            // The data-condition tokens are and-ed to the end of this part's where text below.
            getdataconditions(str_tables, out str_condition);
            str_2 = str_initialtable;
            if (str_columntable != "" && str_columntable != null)
            {
                // str_2 is the initial table alias from page_createquery_sql, used as the
                // {fmastertable} replacement for column expressions.
                page_getselcolumns_sql(str_primkeyid, int_lid, int_rid, int_includeid, str_2, out str_sql, out str_s0columns);
            }
            else
            {
                // Without a column table, each part selects just the master_id of the initial
                // table as oid and the constant 1703 as otype.
                str_sql = str_2 + ".master_id as oid,1703 as otype";
            }

            // Free text collected while building the user conditions comes back through
            // str_freetext and is applied to the select at the end.
            page_createqueryappl(str_primkeyid, int_lid, int_rid, int_includeid, str_tables, true, str_reltable, out str_wheresql, out str_ordersql, str_reljoinsql, str_2, out str_joinsql, ref str_freetext, out str_columnordersql);

            tableinclverbose = " " + str_joinsql + " ";

            // E.g. user where "x=1" and tokens "$2001_5$ " give " where {W1}  and (x=1) and
            // $2001_5$ ". The user conditions are always parenthesised before the tokens are
            // added.
            if (str_wheresql != "")
            {
                slavetable = str_wheresql;
            }

            if (slavetable != "")
            {
                slavetable = " and (" + slavetable + ")";
            }
            if (str_condition != "")
            {
                if (slavetable != "")
                {
                    slavetable = slavetable + " and " + str_condition;
                }
                else
                {
                    slavetable = " and " + str_condition;
                }
            }
            slavetable = " where {W1} " + slavetable;
            // The all-column form repeats the same joins and where text but keeps a placeholder
            // for the select list, so another select list can be put in its place.
            str_allcolumnsql = "select {S" + int_unionindex + "} from "+tableinclverbose + slavetable;

            // The plain column list is handed back separately; page_createquery_sql keeps the
            // first part's list as the column placeholder.
            str_selectedcolumns = str_sql;
            str_sql = "select " + str_sql + " from " + tableinclverbose + slavetable;


            replacefreetext(ref str_sql, str_freetext);
            str_returnsql =  str_sql;
            return 0;
        }
        #endregion
        #region "page create query application"
        /// <summary>
        /// Gathers the user filter into str_wheresql, the join text into str_return and the order
        /// lists, using lid/rid 0 or a union part's range. Returns 0.
        /// </summary>
        private int page_createqueryappl(string str_primkeyid, int int_lid, int int_rid, int int_includeid, string str_tables, bool bool_initial,
            string str_reltable, out string str_wheresql, out string str_ordersql, string str_formjoinsql, string str_masterkey,
            out string str_return, ref string str_freetext, out string str_columnordersql)
        {
            str_wheresql = "";
            string str_sysrepwhere = "";
            str_columnordersql = "";
            #region "user added condition"
            str_ordersql = "";
            // Returns an empty where text when appendwhere is false; otherwise it combines plain
            // and repeat-section conditions.
            page_getwherecondsql(str_primkeyid, int_lid, int_rid, out str_wheresql, ref str_freetext);
            #endregion
            #region "join condition"
            string[] str_arraycondition;
            // Element 0 is the join text that starts at the initial table; element 1 holds
            // conditions that no later join took as its ON clause.
            page_getjoincondition_sql(str_primkeyid, int_lid, int_rid, int_includeid, str_tables, bool_initial, str_reltable, str_masterkey, out str_arraycondition, ref str_freetext);
            string str_refsql = str_arraycondition[0].ToString();
            str_sysrepwhere = str_arraycondition[1].ToString();

            // Only the order lists come from here; they do not depend on bool_initial or the table
            // list.
            page_getordercol_sql(str_primkeyid, int_lid, int_rid, int_includeid, out str_ordersql, out str_columnordersql);
            str_return = str_refsql;
            if (str_formjoinsql != "")
            {
                str_return = str_return + " " + str_formjoinsql;
            }
            // Leftover conditions are added with " and " after the form join, so they continue the
            // condition text that ends the join chain.
            if (str_sysrepwhere != "")
            {
                str_return = str_return + " and " + str_sysrepwhere;
            }
            #endregion
            return 0;
        }
        /// <summary>
        /// Combines the conditions in the dataset whose table_name, lowercased, equals
        /// str_aliasname, so the alias must be passed in lowercase to match. Column 10 equal to 2
        /// takes raw SQL from column 9; other rows are built from the column, operator and value
        /// columns. Rows are joined by the text in column 6, or " and " when it is empty. A null
        /// dataset gives an empty string.
        /// </summary>
        private int page_getwherecondition(ref DataSet obj_dataset, string str_aliasname, string str_masterkey,
            out string str_return, ref string str_freetext)
        {
            string str_sql = "";
            string str_wheresql = "";
            string str_docompare = "";
            if (obj_dataset != null)
            {
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int int_index = 0; int_index < obj_dataset.Tables[0].Rows.Count; int_index++)
                    {

                        if (obj_dataset.Tables[0].Rows[int_index][1].ToString().ToLower() == str_aliasname)
                        {
                            str_sql = "";
                            if (Convert.ToInt32(obj_dataset.Tables[0].Rows[int_index][10].ToString()) == 2)
                            {
                                if (str_wheresql != "")
                                {
                                    // The connector text from column 6 is inserted as stored,
                                    // without the and/or check the other where builders apply.
                                    if (obj_dataset.Tables[0].Rows[int_index][6].ToString() != "" && obj_dataset.Tables[0].Rows[int_index][6].ToString() != null)
                                    {
                                        str_wheresql = str_wheresql + " " + obj_dataset.Tables[0].Rows[int_index][6].ToString() + " ";
                                    }
                                    else
                                    {
                                        str_wheresql += " and ";
                                    }
                                }
                                str_wheresql += obj_dataset.Tables[0].Rows[int_index][9].ToString();
                            }
                            else
                            {
                                // Column 13 is portal_sys_columns.isvariable; a value of 1 means
                                // the column expression holds {fmastertable} and needs the master
                                // alias put in.
                                int int_isform = Convert.ToInt32(obj_dataset.Tables[0].Rows[int_index][13].ToString());
                                str_docompare = obj_dataset.Tables[0].Rows[int_index][0].ToString();
                                if (int_isform == 1)
                                {
                                    str_docompare = replaceformplaceholder(str_docompare, str_masterkey);
                                }
                                string fromvalue = obj_dataset.Tables[0].Rows[int_index][11].ToString();
                                string tovalue = obj_dataset.Tables[0].Rows[int_index][12].ToString();
                                // Passes operator (4), condition text (5), extension type (8),
                                // data type (2) and the from/to dates (11, 12) from the condition
                                // query of page_getjoincondition_sql.
                                rep_getwherecondition(str_docompare, obj_dataset.Tables[0].Rows[int_index][4].ToString(), obj_dataset.Tables[0].Rows[int_index][5].ToString(), obj_dataset.Tables[0].Rows[int_index][8].ToString(), Convert.ToInt32(obj_dataset.Tables[0].Rows[int_index][2].ToString()), fromvalue, tovalue, out str_sql, ref str_freetext);
                            }
                            // A condition that comes back empty adds nothing, not even a
                            // connector, so skipped rows leave no dangling " and ".
                            if (str_sql != "")
                            {
                                if (str_wheresql != "")
                                {
                                    if (obj_dataset.Tables[0].Rows[int_index][6].ToString() != "" && obj_dataset.Tables[0].Rows[int_index][6].ToString() != null)
                                    {
                                        str_wheresql = str_wheresql + " " + obj_dataset.Tables[0].Rows[int_index][6].ToString() + " ";
                                    }
                                    else
                                    {
                                        str_wheresql += " and ";
                                    }
                                }
                                str_wheresql += str_sql;
                            }
                        }
                    }
                }
            }
            str_return = str_wheresql;
            return 0;
        }

        /// <summary>
        /// Hands one column condition to a conditionsql helper and returns its SQL text; the helper
        /// is disposed before returning. Always returns 0.
        /// </summary>
        public int rep_getwherecondition(string str_column, string str_operator, string str_customcond, string str_value1,int datatype, string str_fromvalue, string str_tovalue,
       out string str_return, ref string str_freetext)
        {
            conditionsql conditionsql = new conditionsql();
            conditionsql.db = obj_db;
            conditionsql.loggedinuser = obj_user;
            conditionsql.getconditionsql(str_column, str_operator, str_customcond, str_value1, datatype, str_fromvalue, str_tovalue, out str_return);
            // Free text is overwritten only when the helper reports some, so across many calls the
            // last non-empty value wins and an empty result keeps the earlier one.
            if (conditionsql.freetext != "" && conditionsql.freetext != null)
            {
                str_freetext = conditionsql.freetext;
            }
            if (conditionsql != null) { conditionsql.Dispose(); }
            conditionsql = null;

            return 0;
        }

        #endregion
        #region "page get join condition"
        /// <summary>
        /// Returns a two-element array: [0] the join text starting at the initial table, and [1]
        /// conditions not yet placed on a join. It walks the listed tables in stage_id order,
        /// ascending when bool_initial and descending otherwise. Each table's own condition,
        /// include-table condition and user conditions are merged into the ON clause of the next
        /// join.
        /// </summary>
        private int page_getjoincondition_sql(string str_primkeyid, int page_lid, int page_rid, int int_includeid, string str_tables, bool bool_initial, string str_reltable, string str_masterkey,
            out string[] arr_retjoin, ref string str_freetext)
        {
            string str_sql, str_wheresql, str_tempwherecond, str_sysrepwhere, str_repeattablename, str_sql_left;
            string str_extensionsql = "";
            DataSet ds_testquery = null; DataSet ds_tablequery = null;
            string[] arr_return = new string[2];
            str_sysrepwhere = "";
            // The text begins with the closing parenthesis of "distinct(" written on the next
            // statement. Result columns: 0 column sql, 1 table_name, 2 data type, 3 parameter id,
            // 4 operator, 5 text, 6 extend, 7 order, 8 ext type, 9 raw sql, 10 cond type, 11–12
            // dates, 13 isvariable.
            string str_condtioncolumns = "portal_sys_columns.col_sql) " + obj_db.dbalias + " column_name, portal_sys_columns.table_name " + obj_db.dbalias + " table_name, portal_sys_parameters.isdisplay " + obj_db.dbalias + " parameter_datatype, " + str_conditiontable + ".parameter_id, " + str_conditiontable + ".condition_type," +
                    "" + str_conditiontable + ".condition_text,condition_extend,condition_order," + str_conditiontable + ".cond_exttype," + str_conditiontable + ".cond_sql," + str_conditiontable + ".cond_type," + str_conditiontable + ".from_date from_date," + str_conditiontable + ".to_date to_date,portal_sys_columns.isvariable";
            str_sysrepwhere = "";
            str_sql = "select distinct(" + str_condtioncolumns + " from " + obj_db.configdb + str_conditiontable + " " + obj_db.dbalias + " " + str_conditiontable + " " + obj_db.nolock + "";
            str_sql = str_sql + " inner join " + obj_db.defaultdb + "portal_sys_columns " + obj_db.dbalias + " portal_sys_columns " + obj_db.nolock +
            " on " + str_conditiontable + "." + str_primarykey + "='" + str_primkeyid + "' and " + str_conditiontable + ".parameter_id=portal_sys_columns.parameter_id " +
            "   inner join " + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " a " + obj_db.nolock + " on " +
            " portal_sys_columns.table_name=a.alias_name"+
            " inner join " + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " b " + obj_db.nolock + " on b.lid <= a.lid and b.rid >= a.rid ";

            // This userid test is appended to the ON clause of the portal_sys_tables b join.
            if (bool_cond_userbased)
            {
                str_sql = str_sql + " and "+str_conditiontable+".userid='" + obj_user.user_kid + "'";
            }

            // For a union part, columns under any other union table are dropped: a union table c
            // whose lid and rid both differ from this part's marks everything in its range. E.g.
            // parts U1 (2,5) and U2 (6,9): building U1 drops aliases within 6..9.
            if (page_lid != 0 && page_rid != 0)
            {
                str_sql = str_sql + " and a.alias_name not in (select d.alias_name from " + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " c " + obj_db.nolock + ", " + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " d " + obj_db.nolock + " where c.ifunion=1 and (c.lid!=" + page_lid + " and c.rid !=" + page_rid + ") and d.lid >= c.lid and d.rid <= c.rid)";
            }

            str_sql = str_sql + " inner join " + obj_db.defaultdb + "portal_sys_parameters " + obj_db.dbalias + " portal_sys_parameters " + obj_db.nolock + " " +
            "on " + str_conditiontable + ".parameter_id=portal_sys_parameters.parameter_id and portal_sys_columns.parameter_id=portal_sys_parameters.parameter_id order by table_name,condition_order";
            // When appendwhere is false the condition dataset stays null, and
            // page_getwherecondition then returns an empty string for every table.
            if (bool_appendwhere)
            {
                obj_db.GetDataSet(str_sql, out ds_testquery);
            }

            str_wheresql = "";
            // Result columns: 0 alias, 1 is_initial_table, 2 join_syntax, 3 stage_id, 4 table
            // condition, 5 include-table condition, 6 join_isdefault.
            str_sql = "select distinct(b.alias_name),b.is_initial_table,b.join_syntax,b.stage_id,b.condition_syntax,portal_sys_incl_table.condition_syntax,b.join_isdefault from " + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " b " + obj_db.nolock + " ";
            str_sql = str_sql + " left outer join " + obj_db.defaultdb + "portal_sys_incl_table " + obj_db.dbalias + " portal_sys_incl_table " + obj_db.nolock + " " +
            " on portal_sys_incl_table.object_type="+objecttype+" and portal_sys_incl_table.include_id=" + int_includeid + " and  " +
            "  b.alias_name=portal_sys_incl_table.table_name ";
            str_sql = str_sql + " where b.alias_name in (" + str_tables + ") ";

            // The same union-range exclusion as for the condition rows, applied to the tables
            // being joined.
            if (page_lid != 0 && page_rid != 0)
            {
                str_sql = str_sql + " and b.alias_name not in (select d.alias_name from " + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " c " + obj_db.nolock + "," + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " d " + obj_db.nolock + " where c.ifunion=1 and (c.lid!=" + page_lid + " and c.rid !=" + page_rid + ") and d.lid >= c.lid and d.rid <= c.rid)";
            }
            str_sql += "order by b.stage_id";
            if (!bool_initial)
            {
                str_sql += " desc ";
            }
            obj_db.GetDataSet(str_sql, out ds_tablequery);
            if (ds_tablequery.Tables[0].Rows.Count > 0)
            {
                for (int int_index = 0; int_index < ds_tablequery.Tables[0].Rows.Count; int_index++)
                {
                    str_tempwherecond = "";
                    // Collects this table's user conditions; they become part of the current
                    // join's ON clause below.
                    page_getwherecondition(ref ds_testquery, ds_tablequery.Tables[0].Rows[int_index][0].ToString(), str_masterkey, out str_tempwherecond, ref str_freetext);
                    str_extensionsql = ds_tablequery.Tables[0].Rows[int_index][2].ToString();

                    // When bool_initial, the initial table replaces any join text gathered so far
                    // with its own join_syntax. Its include, user and table conditions wait in
                    // str_wheresql for the next join.
                    if (bool_initial && Convert.ToInt32(ds_tablequery.Tables[0].Rows[int_index][1].ToString()) == 1)
                    {
                        str_sysrepwhere = ds_tablequery.Tables[0].Rows[int_index][2].ToString() + " ";
                        page_formjoincond(str_wheresql, ds_tablequery.Tables[0].Rows[int_index][5].ToString(), out str_wheresql);
                        page_formjoincond(str_wheresql, str_tempwherecond, out str_wheresql);
                        page_formjoincond(str_wheresql, ds_tablequery.Tables[0].Rows[int_index][4].ToString(), out str_wheresql);
                    }
                    else
                    {
                        str_repeattablename = "";
                        // A non-initial table with empty join_syntax adds nothing, and its
                        // conditions are dropped.
                        if (str_extensionsql != "" && str_extensionsql != null)
                        {
                            // join_isdefault 0 prefixes inner join for the initial pass or left
                            // outer join otherwise; any other value uses join_syntax as stored,
                            // with no join keyword added.
                            if (Convert.ToInt32(ds_tablequery.Tables[0].Rows[int_index][6].ToString()) == 0)
                            {
                                if (bool_initial)
                                {
                                    str_sql_left = " inner join " + str_extensionsql + " on ";
                                }
                                else
                                {
                                    str_sql_left = "  left outer join " + str_extensionsql + " on ";
                                }
                            }
                            else
                            {
                                str_sql_left = "  " + str_extensionsql + " on ";
                            }
                            // Despite its name, str_repeattablename here holds the ON clause:
                            // pending initial-table conditions, then this table's condition, its
                            // user conditions and its include condition. E.g. pending "T1.a=1" and
                            // condition "T2.id=T1.id" give "on T1.a=1 and T2.id=T1.id".
                            page_formjoincond(str_repeattablename, str_wheresql, out str_repeattablename);
                            page_formjoincond(str_repeattablename, ds_tablequery.Tables[0].Rows[int_index][4].ToString(), out str_repeattablename);
                            page_formjoincond(str_repeattablename, str_tempwherecond, out str_repeattablename);
                            page_formjoincond(str_repeattablename, ds_tablequery.Tables[0].Rows[int_index][5].ToString(), out str_repeattablename);
                            str_sysrepwhere = str_sysrepwhere + " " + str_sql_left + " " + str_repeattablename;
                            // Pending conditions are used only once, so only the first join after
                            // the initial table carries them.
                            str_wheresql = "";
                        }
                    }
                }
            }
            if (ds_testquery != null) { ds_testquery.Clear(); ds_testquery.Dispose(); }
            if (ds_tablequery != null) { ds_tablequery.Clear(); ds_tablequery.Dispose(); }
            ds_testquery = null; ds_tablequery = null;
            // If no join followed the initial table, its conditions are still in str_wheresql and
            // leave through element 1.
            arr_return[0] = str_sysrepwhere;
            arr_return[1] = str_wheresql;
            arr_retjoin = arr_return;
            return 0;
        }
        /// <summary>
        /// Joins two condition texts with " and ", skipping an empty side: ("a=1","b=2") gives "a=1
        /// and b=2", ("","b=2") gives "b=2" and ("a=1","") gives "a=1". Always returns 0.
        /// </summary>
        public int page_formjoincond(string str_join, string str_condition, out string str_return)
        {
            if (str_condition != "")
            {
                if (str_join != "")
                {
                    str_return = str_join + " and " + str_condition;
                }
                else
                {
                    str_return = str_condition;
                }
            }
            else
            {
                str_return = str_join;
            }
            return 0;
        }
        #endregion
        #region "get where condition"
        /// <summary>
        /// Public entry that returns only a where clause for the given key. The system conditions
        /// come first, then " and " and the user conditions, with lid/rid 0 so no union range
        /// applies. Free text gathered on the way is not returned. Always returns 0.
        /// </summary>
        public int getwherecondition(string str_primkeyid,out string str_retwheresql)
        {
            str_retwheresql = "";
            string str_freetext = "";
            string str_condition = "";
            string str_finalquery = "";
            page_getwherecondsql(sqlliteral(str_primkeyid),0,0, out str_condition,ref str_freetext);
            string str_systemwhere = "";
            page_getsystemwherecondsql(sqlliteral(str_primkeyid), 0, 0, out str_systemwhere,ref str_freetext);
            if (str_systemwhere != "")
            {
                str_finalquery = str_systemwhere;
            }
            if (str_condition != "") {
                if (str_finalquery != "")
                {
                    str_finalquery = str_finalquery + " and ";
                }
                str_finalquery = str_finalquery + str_condition;
            }
            str_retwheresql = str_finalquery;
            return 0;
        }
        /// <summary>
        /// Builds a where text from every row of the condition table for this key, joined to portal
        /// columns and their enclosing tables. Unlike page_getwherecondition it neither filters by
        /// table nor looks at appendwhere, and every row, including raw-SQL rows, goes through
        /// rep_getwherecondition. Returns 0.
        /// </summary>
        private int page_getsystemwherecondsql(string str_primkeyid, int page_lid, int page_rid, out string str_retwheresql,ref string str_freetext)
        {
            str_retwheresql = "";
            string str_sql;
            string str_wheresql = "";
            string str_tempwherecond, str_condition;
            int int_isdisplay;
            string col_sql, str_operator, str_conditiontext, tovalue, fromvalue;
            string condext_type;
            DataSet ds_testquery = null;
            str_sql = "select distinct(portal_sys_columns.col_sql) " + obj_db.dbalias + " column_name, portal_sys_columns.table_name " + obj_db.dbalias + " table_name, portal_sys_parameters.isdisplay " + obj_db.dbalias + " parameter_datatype, " + str_conditiontable + ".parameter_id, " +
                str_conditiontable + ".condition_type," + str_conditiontable + ".condition_text,condition_extend,condition_order," + str_conditiontable + ".cond_exttype," + str_conditiontable + ".cond_sql," + str_conditiontable + ".cond_type," + str_conditiontable + ".from_date from_date," + str_conditiontable + ".to_date to_date,portal_sys_columns.isvariable" +
                " from " + obj_db.configdb + str_conditiontable + " " + obj_db.dbalias + " " + str_conditiontable + " " + obj_db.nolock +
                " inner join " + obj_db.defaultdb + "portal_sys_columns " + obj_db.dbalias + " portal_sys_columns " + obj_db.nolock +
                " on " + str_conditiontable + "." + str_primarykey + "='" + str_primkeyid + "' and " + str_conditiontable + ".parameter_id=portal_sys_columns.parameter_id " +
                " inner join " + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " a " + obj_db.nolock + " on " +
                " portal_sys_columns.table_name=a.alias_name" +
                " inner join " + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " b " + obj_db.nolock + " on b.lid <= a.lid and b.rid >= a.rid ";
            if (bool_cond_userbased)
            {
                str_sql = str_sql + " and " + str_conditiontable + ".userid='" + obj_user.user_kid + "'";
            }
            if (page_lid != 0 && page_rid != 0)
            {
                str_sql = str_sql + " and a.alias_name not in (select d.alias_name from " + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " c " + obj_db.nolock + ", " + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " d " + obj_db.nolock + " where c.ifunion=1 and (c.lid!=" + page_lid + " and c.rid !=" + page_rid + ") and d.lid >= c.lid and d.rid <= c.rid)";
            }
            str_sql = str_sql + " inner join " + obj_db.defaultdb + "portal_sys_parameters " + obj_db.dbalias + " portal_sys_parameters " + obj_db.nolock + " " +
                "on " + str_conditiontable + ".parameter_id=portal_sys_parameters.parameter_id and portal_sys_columns.parameter_id=portal_sys_parameters.parameter_id order by table_name,condition_order";
            obj_db.GetDataSet(str_sql, out ds_testquery);
            if (ds_testquery != null)
            {
                if (ds_testquery.Tables[0].Rows.Count > 0)
                {
                    for (int int_index = 0; int_index < ds_testquery.Tables[0].Rows.Count; int_index++)
                    {
                        col_sql = ds_testquery.Tables[0].Rows[int_index][0].ToString();
                        int_isdisplay = Convert.ToInt32(ds_testquery.Tables[0].Rows[int_index][2].ToString());
                        str_operator = ds_testquery.Tables[0].Rows[int_index][4].ToString();
                        str_conditiontext = ds_testquery.Tables[0].Rows[int_index][5].ToString();
                        str_tempwherecond = ds_testquery.Tables[0].Rows[int_index][6].ToString();
                        condext_type = ds_testquery.Tables[0].Rows[int_index][8].ToString();
                        fromvalue = ds_testquery.Tables[0].Rows[int_index][11].ToString();
                        tovalue = ds_testquery.Tables[0].Rows[int_index][12].ToString();

                        // The connector from condition_extend becomes "and" or "or". Empty or any
                        // other value becomes "and", so a value such as "xor" never reaches the
                        // SQL.
                        if (str_tempwherecond == "" || str_tempwherecond == null) { str_tempwherecond = "AND"; }
                        str_tempwherecond = str_tempwherecond.ToLower();
                        if ((str_tempwherecond != "and") && (str_tempwherecond != "or"))
                        {
                            str_tempwherecond = "and";
                        }

                        rep_getwherecondition(col_sql, str_operator, str_conditiontext, condext_type, int_isdisplay, fromvalue, tovalue, out str_condition, ref str_freetext);
                        if (str_condition != "") {
                            // Each row's connector joins it to the text before it, e.g. rows x=1
                            // (""), y=2 ("OR"), z=3 ("xor") give "x=1 or y=2 and z=3"; a row's
                            // connector is dropped when it is the first non-empty condition.
                            if (str_wheresql != "") { str_wheresql = str_wheresql + " " + str_tempwherecond + " "; }
                            str_wheresql = str_wheresql + str_condition;
                        }
                    }
                }
                ds_testquery.Clear();
                ds_testquery.Dispose();
            }
            ds_testquery = null;
            str_retwheresql = str_wheresql;
            return 0;
        }
        /// <summary>
        /// Combines user conditions on form parameters of the forms linked to str_versionid. Plain
        /// conditions come first, then one parenthesised group per repeat section, all joined with
        /// " and ". Returns 0 and an empty string when appendwhere is false.
        /// </summary>
        private int page_getwherecondsql(string str_primkeyid, int page_lid, int page_rid, out string str_retwheresql, ref string str_freetext)
        {
            str_retwheresql = "";
            if (!this.bool_appendwhere) { return 0; }
            
            string str_sql;
            string str_nrwheresql = "";
            string str_wheresql = "";
            // isrepeat 0 with an empty parent picks conditions whose parameter has no parent,
            // which are the ones outside any repeat section.
            page_getnormalwherecondsql(str_primkeyid,page_lid,page_rid, 0, "",0, out str_nrwheresql, ref str_freetext);
            DataSet str_ds = null;
            // Lists each distinct repeat section (parent id and repeat table) that has searchable
            // non-repeat parameters with conditions for this key.
            str_sql = "select distinct form_parameter.parent,form_repeatlink.repeat_tablename from " + obj_db.configdb + "" + str_conditiontable + " " + obj_db.dbalias + " " + str_conditiontable + "" +
                " inner join " + obj_db.configdb + "form_parameter " + obj_db.dbalias + " form_parameter " + obj_db.nolock + "" +
                " on  " + str_conditiontable + "." + str_primarykey + "='" + str_primkeyid + "' " +
                " and form_parameter.form_version_id in (select link_data from " + obj_db.configdb + "appl_link_data " + obj_db.nolock + " where version_id='" + str_versionid + "') " +
                " and " + str_conditiontable + ".parameter_id=form_parameter.parameter_id" +
                "  and form_parameter.isrepeat=0 and searchable=0 " +
                "  and (parent<>'' and parent is not null)" +
                " inner join " + obj_db.configdb + "form_repeatlink " + obj_db.dbalias + " form_repeatlink" +
                " " + obj_db.nolock + "" +
                " on form_parameter.form_version_id=form_repeatlink.form_version_id " +
                " and form_parameter.parent=form_repeatlink.repeat_id";
            if (bool_cond_userbased) { str_sql = str_sql + " and userid='" + obj_user.user_kid + "'"; }
            obj_db.GetDataSet(str_sql, out str_ds);
            if (str_ds != null)
            {
                if (str_ds.Tables[0].Rows.Count > 0)
                {
                    for (int int_ds = 0; int_ds < str_ds.Tables[0].Rows.Count; int_ds++)
                    {
                        string str_parentid = str_ds.Tables[0].Rows[int_ds][0].ToString();
                        string str_repeattablename = str_ds.Tables[0].Rows[int_ds][1].ToString();
                        string repeatwheresql = "";
                        System.Data.DataSet ds_repeatquery = null;
                        // Within one repeat section, each distinct elemindex is a separate
                        // filled-in element whose conditions are grouped together.
                        str_sql = "select distinct " + str_conditiontable + ".elemindex from " + obj_db.configdb + "" + str_conditiontable + " " + obj_db.dbalias + " " + str_conditiontable + "" +
                             " inner join " + obj_db.configdb + "form_parameter " + obj_db.dbalias + " form_parameter " + obj_db.nolock + "" +
                             " on " + str_conditiontable + "." + str_primarykey + "='" + str_primkeyid + "' and " +
                             " form_parameter.form_version_id in (select link_data from " + obj_db.configdb + "appl_link_data " + obj_db.nolock + " where version_id='" + str_versionid + "') and " +
                             str_conditiontable + ".parameter_id=form_parameter.parameter_id " +
                             " and form_parameter.isrepeat=0 and searchable=0 and parent='" + str_parentid + "'";
                        if (bool_cond_userbased) { str_sql = str_sql + " and userid='" + obj_user.user_kid + "'"; }
                        obj_db.GetDataSet(str_sql, out ds_repeatquery);
                        if (ds_repeatquery != null)
                        {
                            if (ds_repeatquery.Tables[0].Rows.Count > 0)
                            {
                                for (int int_row = 0; int_row < ds_repeatquery.Tables[0].Rows.Count; int_row++)
                                {
                                    int orderid;
                                    // An elemindex that does not parse as an integer is treated as
                                    // 0.
                                    if (!int.TryParse(ds_repeatquery.Tables[0].Rows[int_row][0].ToString(), out orderid)) orderid = 0;
                                    string str_tempwherecond = "";
                                    page_getnormalwherecondsql(str_primkeyid, page_lid, page_rid, 1, str_parentid, orderid, out str_tempwherecond, ref str_freetext);
                                    if (str_tempwherecond != "")
                                    {
                                        // With repeatunique on, the first element's conditions are
                                        // added plain; each later element adds " and
                                        // <repeat>.form_data_id in (select form_data_id from
                                        // <repeat> where …)". E.g. indexes 0 and 1 with c='a' and
                                        // c='b' give " c='a'  and R.form_data_id in (… where
                                        // c='b')".
                                        if (bool_repeattableunique)
                                        {
                                            if (repeatwheresql != "")
                                            {
                                                repeatwheresql += " and "+str_repeattablename + ".form_data_id in (select form_data_id from " + obj_db.configdb + str_repeattablename + " " + obj_db.dbalias + " " + str_repeattablename + " " + obj_db.nolock + " where " + str_tempwherecond + ")";
                                            }
                                            else
                                            {
                                                repeatwheresql = repeatwheresql + " " + str_tempwherecond + " ";
                                            }
                                        }
                                        else
                                        {
                                            // Otherwise elements are or-ed, e.g. "(R.c='a') or
                                            // (R.c='b')", and the section becomes " ((R.c='a') or
                                            // (R.c='b'))" in str_wheresql.
                                            if (repeatwheresql != "")
                                            {
                                                repeatwheresql += " or ";
                                            }
                                            repeatwheresql = repeatwheresql + "(" + str_tempwherecond + ")";
                                        }
                                    }
                                }
                            }
                            if (ds_repeatquery != null) { ds_repeatquery.Clear(); ds_repeatquery.Dispose(); }
                            if (repeatwheresql != "")
                            {
                                if (str_wheresql != "")
                                {
                                    str_wheresql += " and ";
                                }
                                str_wheresql = str_wheresql + " (" + repeatwheresql + ")";
                            }
                        }
                        ds_repeatquery = null;
                    }
                }
                if (str_ds != null) { str_ds.Clear(); str_ds.Dispose(); }
            }
            str_ds = null;
            // Plain conditions lead, and the repeat groups follow with " and " when both exist.
            if (str_nrwheresql != "")
            {
                str_retwheresql = str_nrwheresql;
            }
            if (str_wheresql != "")
            {
                if (str_retwheresql!= "") {
                    str_retwheresql = str_retwheresql + " and ";
                }
                str_retwheresql = str_retwheresql + str_wheresql;
            }
            return 0;
        }
        /// <summary>
        /// Builds the conditions for plain parameters (isrepeat 0) or for one repeat element
        /// (parent id plus elemindex). Rows joined by "and" and rows joined by "or" are gathered
        /// apart and combined as "(and-group) or (or-group)". Returns 0.
        /// </summary>
        private int page_getnormalwherecondsql(string str_primkeyid, int page_lid, int page_rid, int int_isrepeat, string str_parentid, int int_index, out string str_retwheresql, ref string str_freetext)
        {
            string str_sql, str_tempwherecond;
            string str_nrwheresql = "";
            string col_sql;
            string str_andwhersql = "";
            string str_orwhersql = "";
            string str_tablealiasname;
            int int_isdisplay;
            string parent;
            string str_operator, str_conditiontext, tovalue, fromvalue, condext_type;
            str_retwheresql = "";
            str_nrwheresql = "";
            DataSet ds_testquery = null;
            // Result columns: 0 column name, 1 an always-empty table name, 2 data type, 3
            // parameter id, 4 operator, 5 text, 6 condition_extend, 7 order, 8 ext type, 9–10
            // dates.
            str_sql = "select distinct(form_parameter.column_name) as column_name, '' as table_name, form_parameter.parameter_datatype," +
                  str_conditiontable + ".parameter_id," +
                  str_conditiontable + ".condition_type," +
                    str_conditiontable + ".condition_text, condition_extend, condition_order," +
                     str_conditiontable + ".cond_exttype,from_date from_date,to_date to_date" +
                  " from " + obj_db.configdb + str_conditiontable + " " + obj_db.dbalias + " " + str_conditiontable + " " +
                  " inner join " + obj_db.configdb + "form_parameter " + obj_db.dbalias + " form_parameter " + obj_db.nolock + " " +
                  " on " + str_conditiontable + "." + str_primarykey + "='" + str_primkeyid + "' and " +
                  " form_parameter.form_version_id in (select link_data from " + obj_db.configdb + "appl_link_data " + obj_db.nolock + " where version_id='" + str_versionid + "') and " +
                  str_conditiontable + ".parameter_id=form_parameter.parameter_id  and form_parameter.isrepeat=0 and searchable=0";
            if (bool_cond_userbased) { str_sql = str_sql + " and userid='" + obj_user.user_kid + "'"; }
            // For repeat elements the filter needs both the parent id and the integer elemindex;
            // otherwise only rows with an empty or null parent qualify.
            if (int_isrepeat == 1)
            {
                    str_sql = str_sql + " and parent='" + str_parentid + "' and elemindex=" + int_index + " ";
            }
            else
            {
                str_sql = str_sql + " and (parent='' or parent is null) ";
            }
            str_sql += " order by condition_order";

            obj_db.GetDataSet(str_sql, out ds_testquery);
            if (ds_testquery != null)
            {
                if (ds_testquery.Tables[0].Rows.Count > 0)
                {
                    for (int int_index2 = 0; int_index2 < ds_testquery.Tables[0].Rows.Count; int_index2++)
                    {

                        col_sql = ds_testquery.Tables[0].Rows[int_index2][0].ToString();
                        str_tablealiasname = ds_testquery.Tables[0].Rows[int_index2][1].ToString();
                        int_isdisplay = Convert.ToInt32(ds_testquery.Tables[0].Rows[int_index2][2].ToString());
                        str_operator = ds_testquery.Tables[0].Rows[int_index2][4].ToString();
                        str_conditiontext = ds_testquery.Tables[0].Rows[int_index2][5].ToString();
                        parent = ds_testquery.Tables[0].Rows[int_index2][6].ToString();
                        condext_type = ds_testquery.Tables[0].Rows[int_index2][8].ToString();
                        fromvalue = ds_testquery.Tables[0].Rows[int_index2][9].ToString();
                        tovalue = ds_testquery.Tables[0].Rows[int_index2][10].ToString();
                        // Column 1 is always the empty literal, so the column name is used without
                        // a table prefix.
                        if (str_tablealiasname == "" || str_tablealiasname == null)
                        {
                            col_sql = col_sql;
                        }
                        else
                        {
                            col_sql = str_tablealiasname + "." + col_sql;
                        }
                        // The local named parent actually holds condition_extend, normalised to
                        // "and" or "or" as in the system-condition builder.
                        if (parent == "" || parent == null) { parent = "AND"; }
                        parent = parent.ToLower();
                        if ((parent != "and") && (parent != "or"))
                        {
                            parent = "and";
                        }
                        str_tempwherecond = "";
                        rep_getwherecondition(col_sql, str_operator, str_conditiontext, condext_type, int_isdisplay, fromvalue, tovalue, out str_tempwherecond, ref str_freetext);
                        if (str_tempwherecond != "")
                        {
                            // Each row lands in the group named by its own connector. E.g. A(and),
                            // B(or), C(and), D(or) give "(A and C) or (B or D)", whatever their
                            // order.
                            if (parent == "and")
                            {
                                if (str_andwhersql != "")
                                {
                                    str_andwhersql = str_andwhersql + " " + parent + " ";
                                }
                                str_andwhersql += str_tempwherecond;
                            }
                            if (parent == "or")
                            {
                                if (str_orwhersql != "")
                                {
                                    str_orwhersql = str_orwhersql + " " + parent + " ";
                                }
                                str_orwhersql += str_tempwherecond;
                            }
                        }
                    }
                    if (str_andwhersql != "")
                    {
                        str_nrwheresql = "(" + str_andwhersql + ")";
                    }
                    if (str_orwhersql != "")
                    {
                        if (str_nrwheresql != "")
                        {
                            str_nrwheresql += " or ";
                        }
                        str_nrwheresql = str_nrwheresql + "(" + str_orwhersql + ")";
                    }
                }
                if (ds_testquery != null) { ds_testquery.Clear(); ds_testquery.Dispose(); }
            }
            ds_testquery = null;
            str_retwheresql = str_nrwheresql;
            return 0;
        }
        /// <summary>
        /// Reads the sort settings for this key and returns two comma lists in order_id order:
        /// "[parameter_id] dir" in str_return and "column_name dir" in str_columnreturn. Both are
        /// empty when str_ordertable is empty. Returns 0.
        /// </summary>
        private int page_getordercol_sql(string str_primkeyid, int page_lid, int page_rid, int int_includeid, out string str_return, out string str_columnreturn)
        {
            string str_sql;
           
            DataSet ds_testquery = null;
            string str_ordercolumnid="";
            str_columnreturn = "";
            string str_result = "", str_order="",str_columnorder="";
            string str_colsql="";
            str_order = "";
            str_columnorder = "";
            str_return = "";
            if (str_ordertable == "") { return 0; }
            // The first branch takes portal parameters and honours the union-range exclusion; the
            // second takes form parameters of forms linked to str_versionid. In both, column 0 is
            // the parameter id, 3 the direction and 5 the column name.
            str_sql = "select distinct(portal_sys_columns.parameter_id) " + obj_db.dbalias + " column_name, portal_sys_parameters.display_name, portal_sys_parameters.param_type, " + str_ordertable + ".order_by, " +
                str_ordertable + ".order_id,portal_sys_columns.column_name from " + obj_db.configdb + str_ordertable + " " + obj_db.dbalias + " " + str_ordertable + " " + obj_db.nolock + "" +
              " inner join " + obj_db.defaultdb + "portal_sys_columns " + obj_db.dbalias + " portal_sys_columns " + obj_db.nolock + " " +
             " on portal_sys_columns.object_type=" + objecttype + " and " + str_ordertable + "." + str_primarykey + "='" + str_primkeyid + "' and " + str_ordertable + ".parameter_id=portal_sys_columns.parameter_id" +
             " inner join " + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " a " + obj_db.nolock + " " +
             " on portal_sys_columns.table_name=a.alias_name" +
             " and a.object_type=" + objecttype + "  inner join " + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " b " + obj_db.nolock + " on b.object_type=" + objecttype + " and b.lid <= a.lid and b.rid >= a.rid ";
            if (page_lid != 0 && page_rid != 0)
            {
                str_sql = str_sql + " and a.alias_name not in (select d.alias_name from " + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " c " + obj_db.nolock + "," + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " d " + obj_db.nolock + " where c.object_type=" + objecttype + " and d.object_type=" + objecttype + " and c.ifunion=1 and (c.lid!=" + page_lid + " and c.rid !=" + page_rid + ") and d.lid >= c.lid and d.rid <= c.rid)";
            }
            str_sql = str_sql + " inner join " + obj_db.defaultdb + "portal_sys_parameters " + obj_db.dbalias + " portal_sys_parameters " + obj_db.nolock + " on " + str_ordertable + ".parameter_id=portal_sys_parameters.parameter_id and portal_sys_parameters.object_type=" + objecttype + " and portal_sys_columns.parameter_id=portal_sys_parameters.parameter_id " +
                " union all " +
                " select distinct(form_parameter.parameter_id) " + obj_db.dbalias + " column_name, form_parameter.display_name, 0 " + obj_db.dbalias + " param_type, " + str_ordertable + ".order_by, " +
                str_ordertable + ".order_id,form_parameter.column_name from " + obj_db.configdb + str_ordertable + " " + obj_db.dbalias + " " + str_ordertable + " " + obj_db.nolock + " " +
              " inner join " + obj_db.configdb + "form_parameter " + obj_db.dbalias + " form_parameter " + obj_db.nolock + " " +
             " on " + str_ordertable + "." + str_primarykey + "='" + str_primkeyid + "' and " + str_ordertable + ".parameter_id=form_parameter.parameter_id " +
             "  and form_parameter.isrepeat=0 and form_parameter.form_version_id in (select link_data from " + obj_db.configdb + "appl_link_data " + obj_db.nolock + " where version_id='" + str_versionid + "') " +
             " order by order_id";

            obj_db.GetDataSet(str_sql, out ds_testquery);
            if (ds_testquery.Tables[0].Rows.Count > 0)
            {
                for (int int_index = 0; int_index < ds_testquery.Tables[0].Rows.Count; int_index++)
                {
                    str_order = ds_testquery.Tables[0].Rows[int_index][3].ToString();
                    str_colsql = ds_testquery.Tables[0].Rows[int_index][5].ToString();
                    // Any direction other than asc or desc, in any letter case, is replaced by
                    // asc; a valid value keeps its stored case.
                    if (str_order == "" || str_order == null)
                    {
                        str_order = "asc";
                    }

                    if (str_order.ToLower() != "asc" && str_order.ToLower() != "desc")
                    {
                        str_order = "asc";
                    }
                    if (Convert.ToInt32(ds_testquery.Tables[0].Rows[int_index][2].ToString()) == 1)
                    {
                        str_ordercolumnid = ds_testquery.Tables[0].Rows[int_index][0].ToString();
                    }
                    else
                    {
                        str_ordercolumnid = ds_testquery.Tables[0].Rows[int_index][0].ToString();
                    }
                    // E.g. rows (p10, desc, colA) and (p11, empty, colB) give "[p10] desc,[p11]
                    // asc" and "colA desc,colB asc".
                    if (str_result != "") { str_result = str_result + ","; }
                    str_result = str_result + "[" + str_ordercolumnid + "] " + str_order;
                    if (str_columnorder != "") { str_columnorder = str_columnorder + ","; }
                    str_columnorder = str_columnorder + str_colsql + " " + str_order;
                }
            }
            if (ds_testquery != null) { ds_testquery.Clear(); ds_testquery.Dispose(); }
            ds_testquery = null;
            str_return = str_result;
            str_columnreturn = str_columnorder;
            return 0;
        }
        /// <summary>
        /// Substitutes the master table alias for every {fmastertable} token in a column or key
        /// expression.
        /// </summary>
        private string replaceformplaceholder(string str_input, string str_masterkey)
        {
            return str_input.Replace("{fmastertable}", str_masterkey);
        }
        /// <summary>
        /// Builds the select list of chosen columns for one part, sorted by orderid then
        /// parameter_id. Each entry is aliased as [parameter_id], and str_outerreturn gets the
        /// matching "[id],[id]" list for the outer select. Returns 0.
        /// </summary>
        private int page_getselcolumns_sql(string str_primkeyid, int page_lid, int page_rid, int int_includeid, string str_master_key, out string str_return, out string str_outerreturn)
        {
            string str_sql;
            int int_isquery;
            string str_seltable;
            string str_colselect; string str_colid;
            DataSet ds_testquery = null;
            str_seltable = "";
            str_outerreturn = "";

            // Result columns: 0 column sql, 1 display name, 2 param type, 3 orderid, 4 and 8
            // parameter id, 5 isvariable (0 for form parameters), 6 element id, 7 module or form
            // name.
            str_sql = "select distinct(portal_sys_columns.col_sql) " + obj_db.dbalias + " column_name, portal_sys_parameters.display_name, portal_sys_parameters.param_type, " + str_columntable + ".orderid, " + str_columntable + ".parameter_id,isvariable,portal_sys_parameters.element_id,portal_sys_parameters.param_module module,portal_sys_parameters.parameter_id" +
                " from " + obj_db.configdb + str_columntable + " " + obj_db.dbalias + " " + str_columntable + "  " + obj_db.nolock + "" +
               " inner join " + obj_db.defaultdb + "portal_sys_columns " + obj_db.dbalias + " portal_sys_columns " + obj_db.nolock + " " +
               " on " + str_columntable + "." + str_primarykey + "='" + str_primkeyid + "'  and " + str_columntable + ".parameter_id=portal_sys_columns.parameter_id and portal_sys_columns.object_type=" + objecttype + "" +
               " inner join " + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " a " + obj_db.nolock + " " +
               " on  portal_sys_columns.table_name=a.alias_name" +
               " inner join " + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " b " + obj_db.nolock + " on  a.object_type=" + objecttype + " and b.object_type=" + objecttype + " and b.lid <= a.lid and b.rid >= a.rid ";
            if (page_lid != 0 && page_rid != 0)
            {
                str_sql = str_sql + " and a.alias_name not in (select d.alias_name from " + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " c " + obj_db.nolock + ", " + obj_db.defaultdb + "portal_sys_tables " + obj_db.dbalias + " d " + obj_db.nolock + " where c.object_type=" + objecttype + " and d.object_type=" + objecttype + " and c.ifunion=1 and (c.lid!=" + page_lid + " and c.rid !=" + page_rid + ") and d.lid >= c.lid and d.rid <= c.rid)";
            }
            str_sql = str_sql + " inner join " + obj_db.defaultdb + "portal_sys_parameters " + obj_db.dbalias + " portal_sys_parameters " + obj_db.nolock + " on " + str_columntable + ".parameter_id=portal_sys_parameters.parameter_id " +
                " and portal_sys_columns.parameter_id=portal_sys_parameters.parameter_id and portal_sys_columns.object_type=" + objecttype + " and portal_sys_parameters.object_type=" + objecttype + " " +
                " union all " +
                " select distinct(form_parameter.column_name) " + obj_db.dbalias + " column_name, form_parameter.display_name, 0 " + obj_db.dbalias + " param_type, " + str_columntable + ".orderid, " + str_columntable + ".parameter_id," +
               "0,form_parameter.element_id,form_master.form_name module,form_parameter.parameter_id"+
               " from\t" + obj_db.configdb + str_columntable + " " + obj_db.dbalias + " " + str_columntable + " " + obj_db.nolock + " " +
               " inner join " + obj_db.configdb + "form_parameter " + obj_db.dbalias + " form_parameter " + obj_db.nolock + " " +
               " on " + str_columntable + "." + str_primarykey + "='" + str_primkeyid + "' and " + str_columntable + ".parameter_id=form_parameter.parameter_id " +
               "  and  form_parameter.isrepeat=0 and form_parameter.form_version_id in (select link_data from " + obj_db.configdb + "appl_link_data " + obj_db.nolock + " where version_id='" + str_versionid + "') " +
            " inner join " + obj_db.configdb + "form_version " + obj_db.dbalias + " form_version " + obj_db.nolock + " " +
            " on form_parameter.form_version_id=form_version.version_id " +
            " inner join " + obj_db.configdb + "form_master " + obj_db.dbalias + " form_master " + obj_db.nolock + " " +
            " on form_version.form_id=form_master.form_id " +
                " order by " + str_columntable + ".orderid, " + str_columntable + ".parameter_id";

            obj_db.GetDataSet(str_sql, out ds_testquery);
            if (ds_testquery.Tables[0].Rows.Count > 0)
            {
                for (int int_index = 0; int_index < ds_testquery.Tables[0].Rows.Count; int_index++)
                {
                    str_colid = "[" + ds_testquery.Tables[0].Rows[int_index][8].ToString() + "]";
                    int_isquery = Convert.ToInt32(ds_testquery.Tables[0].Rows[int_index][5].ToString());
                    str_colselect = ds_testquery.Tables[0].Rows[int_index][0].ToString();
                    // isvariable 1 gets the master alias put into {fmastertable}; isvariable 0
                    // without a table prefix gets the portal table alias looked up for its
                    // parameter, within this part's range.
                    if (int_isquery == 1)
                    {
                        str_colselect = replaceformplaceholder(str_colselect, str_master_key);
                    }
                    else if (int_isquery == 0)
                    {
                        // IndexOf <= 0 treats a name with no dot, or one starting with a dot, as
                        // unqualified.
                        if (str_colselect.IndexOf(".") <= 0) {
                            string str_jointablename=this.getselectaliasname(page_lid, page_rid, ds_testquery.Tables[0].Rows[int_index][4].ToString());
                            if (str_jointablename != "")
                            {
                                str_colselect = str_jointablename + "." + str_colselect;
                            }
                        }
                    }
                   
                    if (str_outerreturn == "")
                    {
                        str_outerreturn = str_colid;
                    }
                    else
                    {
                        str_outerreturn = str_outerreturn + "," + str_colid;
                    }
                    // E.g. column amount, parameter 42 and alias inv give "inv.amount <dbalias>
                    // [42]" in the select list and "[42]" in the outer list.
                    str_colselect = str_colselect + " " + obj_db.dbalias + " " + str_colid;

                    if (str_seltable == "") { str_seltable = str_colselect; }
                    else { str_seltable = str_seltable + "," + str_colselect; }

                }
            }
            if (ds_testquery != null) { ds_testquery.Clear(); ds_testquery.Dispose(); }
            ds_testquery = null;
            str_return = str_seltable;
            return 0;
        }
        /// <summary>
        /// Looks up the portal_sys_tables alias whose table holds the given parameter's column for
        /// the current objecttype. It keeps to lid &gt;= page_lid and rid &lt;= page_rid when both
        /// are non-zero, and returns whatever GetSingleValue put in the out value.
        /// </summary>
        private string getselectaliasname(int page_lid, int page_rid,string str_parameterid) {
            string str_return = "";
            obj_db.GetSingleValue("select alias_name from " + obj_db.defaultdb + "portal_sys_tables " + obj_db.nolock + " inner join " + obj_db.defaultdb + "portal_sys_columns "+obj_db.nolock+" on portal_sys_tables.object_type='"+objecttype+"'"+((page_lid != 0 && page_rid != 0) ? " and lid>="+page_lid+" and rid<="+page_rid : "")+" and portal_sys_tables.object_type=portal_sys_columns.object_type and portal_sys_tables.alias_name=portal_sys_columns.table_name and portal_sys_columns.parameter_id='"+str_parameterid+"'", 0, out str_return);
            return str_return;
        }
        #endregion
        #endregion
        #region "dispose"
        /// <summary>
        /// Only the explicit path (disposedStatus true) drops the db and user references and marks
        /// the object disposed; it does not call Dispose on either of them.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Suppressing finalization is possible because the finalizer path would do nothing further
        /// once the references are dropped.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Calls Dispose(false), which changes nothing, because only the explicit dispose path
        /// clears fields.
        /// </summary>
        ~karomisql()
        {
            Dispose(false);
        }
        #endregion
    }
}
