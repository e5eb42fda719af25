/*
 * Saves a form submission held as XML into a per-form-version main data table and its repeat
 * tables by building SQL text from the form's parameter metadata and the values found under the
 * document's instance node. Each public entry point (addoredit, add, update, trash, checkexist)
 * loads a formversion that shares this object's db and user, then hands it down by ref through the
 * private add or update chain: the main row is written by addnormal or updatenormalelements, then
 * each repeat table by addrepeat, addrows and deleterows. getelementvalue reads and checks every
 * value, and checkexist with checkuniquevaluefromdb looks for other records that hold the same
 * unique-field values. Apart from escapesql, the service methods return an int status where 0
 * means success, and most catch blocks log through db and report -1 when no status was set yet.
 * The db and loggedinuser properties must be assigned before any of them is called.
 */
using System;
using System.Xml;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Forms
{
    /// <summary>
    /// Holds only two references supplied by the caller, the database helper and the current user;
    /// Dispose drops these references and does not dispose either object.
    /// </summary>
    public class updateform : IDisposable
    {
        /// <summary>
        /// Runs all SQL and error logging, and supplies the tenant id, the database name prefixes,
        /// the date formats and the locale used throughout; it is also passed to each formversion
        /// created here.
        /// </summary>
        private karomidb obj_db;
        /// <summary>
        /// Its user_kid seeds glbfunctions.getuniquenumber, which produces new form data ids and
        /// repeat-row guids.
        /// </summary>
        private user obj_user;
        #region "Constructors"
        /// <summary>
        /// Nothing is initialised here, so db and loggedinuser must be set before calling a service
        /// method, because every such method relies on them.
        /// </summary>
        public updateform()
		{
		}
        #endregion
        #region "Properties"
        /// <summary>
        /// The same instance is handed to every formversion this class creates, so they share its
        /// tenant and database settings.
        /// </summary>
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }
        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }
        #endregion
        #region "Service Methods"
        /// <summary>
        /// Chooses between insert and update by unique-field matches. int_actiontype 1 only adds, 3
        /// only updates, 2 does either. int_operation comes back 0 (nothing written), 1 (added) or
        /// 2 (updated), and str_formdataid holds the new or the matched id. Example: action 2 with
        /// one matching record updates that record and returns operation 2; action 1 with one match
        /// writes nothing and returns 172507 with operation 0.
        /// </summary>
        public int addoredit(string str_formversionid, ref XmlDocument obj_xmldoc, int int_actiontype, out string str_formdataid,out int int_operation)
        {
            // The out parameters are set first so that they hold a defined value on every path,
            // including the early return from the switch.
            str_formdataid = "";
            XmlNode objinstnode = null;
            DataSet rpttbldatas = null;
            formversion obj_formversion = null;
            string str_tablename = "";
            string errorstring = "";
            string str_existingmasterid = "";
            int int_datacount = 0;
            int_operation = 0;
            int int_dberr = 0;
            try
            {
                #region "Activating form version - Updating Form Id and Updating table name"
                // The formversion supplies the data table name and the unique-field list; it is
                // passed by ref to checkexist, add and update, and it is disposed here once they
                // finish.
                obj_formversion = new formversion();
                obj_formversion.db = this.obj_db;
                obj_formversion.loggedinuser = this.obj_user;
                int_dberr = obj_formversion.load(str_formversionid);
                str_tablename = obj_formversion.tablename;
                #endregion
                #region "Calling add function"
                // A new id is generated before the check so the add path can use it; the update
                // path replaces it with the id of the matched record.
                str_formdataid = glbfunctions.getuniquenumber(this.obj_user.user_kid);
                // All element lookups below are relative to the first instance element found
                // anywhere in the document.
                objinstnode = obj_xmldoc.SelectSingleNode("//instance");
                // Action 1 with an empty form data id means no record is excluded from the
                // comparison, so every stored record with matching unique values is counted.
                int_dberr = this.checkexist(ref obj_formversion, ref objinstnode, str_formversionid, 1, "", out errorstring, out str_existingmasterid, out int_datacount);
                // checkexist returns 0 when nothing matched or no unique field applies, and 172507
                // when at least one other record matched; any other status is returned to the
                // caller at once.
                switch (int_dberr)
                {
                    case 0:
                    case 172507:
                        {
                            // More than one match cannot be tied to a single record, so nothing is
                            // written and the 172507 from checkexist is returned with
                            // int_operation still 0.
                            if (int_datacount > 1) break;
                            if (int_datacount == 1)
                            {
                                if (int_actiontype == 2 || int_actiontype == 3)
                                {
                                    int_operation = 2;
                                    // errorstring was filled by checkexist's existing-form-data-id
                                    // output, so the update targets the first matched record and
                                    // that id is handed back to the caller.
                                    str_formdataid = errorstring;
                                    // The constraint check is turned off because it has just been
                                    // run above with the same values.
                                    int_dberr = this.update(ref obj_formversion, ref objinstnode, str_formversionid, errorstring, false);
                                }
                            }
                            else if (int_actiontype == 1 || int_actiontype == 2)
                            {
                                int_operation = 1;
                                // The check is again skipped, and str_formdataid is already
                                // non-empty, so the private add keeps the id generated above
                                // instead of making another.
                                int_dberr = this.add(ref obj_formversion, ref objinstnode, str_formversionid, false, ref str_formdataid);
                            }
                            // The formversion is released as soon as the work is done; the finally
                            // block checks for null, so it is not disposed a second time.
                            if (obj_formversion != null) obj_formversion.Dispose();
                            obj_formversion = null;
                            objinstnode = null;
                        }
                        break;
                    default:
                        {
                            return int_dberr;
                        }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // A nonzero status from an earlier step is kept so that the caller sees the real
                // cause; -1 is used only when the exception struck before any status was set.
                if (int_dberr == 0) int_dberr = -1;
                this.obj_db.logerror(ex, "Fendetec.Forms.updateform.add", "");
            }
            finally
            {
                if (rpttbldatas != null) rpttbldatas.Dispose();
                rpttbldatas = null;
                if (obj_formversion != null) obj_formversion.Dispose();
                obj_formversion = null;
            }
            return int_dberr;
        }
        /// <summary>
        /// Always runs the unique-field check, so a submission whose unique values already exist in
        /// another record returns 172507 and writes nothing. A new form data id is generated and
        /// returned through str_formdataid.
        /// </summary>
        public int add(string str_formversionid, ref XmlDocument obj_xmldoc, out string str_formdataid)
        {
            int int_dberr = 0;
            str_formdataid = "";
            formversion obj_formversion = null;
            XmlNode objinstnode = null;
            try
            {
                #region "Activating form version - Updating Form Id and Updating table name"
                obj_formversion = new formversion();
                obj_formversion.db = this.obj_db;
                obj_formversion.loggedinuser = this.obj_user;
                int_dberr = obj_formversion.load(str_formversionid);
                // A formversion that fails to load stops the add before any XML is read.
                if (int_dberr != 0) return int_dberr;
                #endregion
                objinstnode = obj_xmldoc.SelectSingleNode("//instance");
                // str_formdataid is still empty here, so the private add generates the new id.
                int_dberr = this.add(ref obj_formversion, ref objinstnode, str_formversionid, true, ref str_formdataid);
                objinstnode = null;
                if (obj_formversion != null) obj_formversion.Dispose();
                obj_formversion = null;
            }
            catch (Exception ex)
            {
                if (int_dberr == 0) int_dberr = -1;
                this.obj_db.logerror(ex, "Fendetec.Forms.updateform.add", "");
            }
            finally
            {
                if (obj_formversion != null) obj_formversion.Dispose();
                obj_formversion = null;
            }
            return int_dberr;
        }
        /// <summary>
        /// Writes one submission: it fills in the form data id if it is empty, optionally checks
        /// unique fields, inserts the main row, and then stores the repeat tables. The repeat
        /// tables are written only when the main insert returned 0.
        /// </summary>
        private int add(ref formversion obj_formversion, ref XmlNode obj_instnode, string str_formversionid, bool bool_checkconstraint, ref string str_formdataid)
        {
            DataSet rpttbldatas = null;
            string str_tablename = "";
            string str_errorstring = "";
            string str_existingmasterid = "";
            int int_datacount = 0;
            int int_dberr = 0;
            try
            {
                str_tablename = obj_formversion.tablename;
                // A caller-supplied id is kept, which lets addoredit and update choose the id
                // themselves.
                if (str_formdataid == "") str_formdataid = glbfunctions.getuniquenumber(this.obj_user.user_kid);
                if (bool_checkconstraint)
                {
                    // Any nonzero status, including the 172507 duplicate signal, aborts before the
                    // main row is written.
                    int_dberr = this.checkexist(ref obj_formversion, ref obj_instnode, str_formversionid, 1, "", out str_errorstring, out str_existingmasterid, out int_datacount);
                    if (int_dberr != 0) return int_dberr;
                }
                int_dberr = this.addnormal(ref obj_formversion, str_formdataid, str_formversionid, str_tablename, ref obj_instnode);
                if (int_dberr == 0)
                {
                    // Each returned row describes one repeat group: its repeat id, its table name
                    // and the XML element that holds its rows.
                    int_dberr = this.getrepeattables(str_formversionid, out rpttbldatas);
                    if (int_dberr == 0 && rpttbldatas != null)
                    {
                        // Tables[0] is read directly, so GetDataSet is expected to return at least
                        // one table whenever it reports 0.
                        if (rpttbldatas.Tables[0].Rows.Count > 0)
                            int_dberr = addrepeat(str_formdataid, str_formversionid, false, ref obj_instnode, ref rpttbldatas);
                        // The DataSet is disposed and nulled here so the finally block finds
                        // nothing left to dispose.
                        rpttbldatas.Dispose();
                    }
                    rpttbldatas = null;
                }
                return int_dberr;
            }
            catch (Exception ex)
            {
                if (int_dberr == 0) int_dberr = -1;
                this.obj_db.logerror(ex, "Fendetec.Forms.updateform.add", "");
            }
            finally
            {
                if (rpttbldatas != null) rpttbldatas.Dispose();
                rpttbldatas = null;
            }
            return int_dberr;
        }
        /// <summary>
        /// Processes each repeat group listed by getrepeattables: it fetches the parameters whose
        /// parent is that repeat id and passes them to addrows together with the group's table and
        /// XML element name.
        /// </summary>
        private int addrepeat(string str_formdataid, string str_formversionid, bool bool_isupdate, ref XmlNode obj_instnode,ref DataSet obj_rpttblds)
        {
            DataSet objparamds = null;
            string str_sql = "";
            string str_reptablename = "";
            string str_paramname = "";
            int int_dberr = 0;
            try
            {
                for (int int_i = 0; int_i < obj_rpttblds.Tables[0].Rows.Count; int_i++)
                {
                    // Column 0 is the repeat id, which getparameters uses as the parent filter for
                    // the group's own fields.
                    str_paramname = obj_rpttblds.Tables[0].Rows[int_i][0].ToString();
                    str_reptablename = obj_rpttblds.Tables[0].Rows[int_i][1].ToString();
                    // Despite its variable name, this holds column 2, the element id that names
                    // the XML element whose row children are stored.
                    str_sql = obj_rpttblds.Tables[0].Rows[int_i][2].ToString();
                    int_dberr = this.getparameters(str_formversionid, str_paramname, out objparamds);
                    if (int_dberr == 0 && objparamds != null)
                    {
                        int_dberr = this.addrows(str_formdataid, str_sql, str_reptablename, ref objparamds, ref obj_instnode, bool_isupdate);
                        objparamds.Dispose();
                    }
                    objparamds = null;
                }
                return int_dberr;
            }
            catch (Exception e)
            {
                if (int_dberr == 0) int_dberr = -1;
                obj_db.logerror(e, "Fendetec.Forms.updateform.addrepeat", "");
            }
            finally
            {
                if (objparamds != null) objparamds.Dispose();
                objparamds = null;
            }
            return int_dberr;
        }
        /// <summary>
        /// Stores every row child of one repeat element. Rows get a 1-based row_id in document
        /// order, each row is upserted on form_data_id plus row_id, and stored rows whose row_id is
        /// no longer present are deleted afterwards. Example: three row elements are written as
        /// rows 1, 2 and 3; if five were stored before, rows 4 and 5 are removed.
        /// </summary>
        private int addrows(string str_formdataid, string str_repeatname, string str_repeattablename, ref DataSet obj_paramds, ref XmlNode obj_instnode, bool bool_isupdate)
        {
            string str_sql = "";
            string str_elementname = "";
            string str_elementvalue = "";
            string str_fields = "";
            string str_values = "";
            string str_fieldupdatevalue = "";
            bool bool_isoktoupdate = false;
            int int_elementdatatype = 0;
            string str_format = "";
            int int_dontupdate = 0;
            string str_rowids = "";
            string str_dontupdate = "";
            int int_rowid = 0;
            int int_dberr = 0;
            try
            {
                // With no repeat element name nothing is read or deleted, and the status stays 0.
                if (str_repeatname != "" && str_repeatname != null)
                {
                    // An XPath starting with // searches from the document root even though it is
                    // called on the instance node, so matching repeat elements anywhere in the
                    // document are included.
                    XmlNodeList rows = (obj_instnode.SelectNodes("//" + str_repeatname + "/row"));
                    foreach (XmlNode rownode in rows)
                    {
                        // The row id depends only on position, so reordering rows in the XML
                        // changes which stored row each one updates.
                        int_rowid += 1;
                        int_dontupdate = 0;
                        // A row marked dontupdate="1" is not written, but it still takes its row
                        // id; a value that is not an integer counts as 0.
                        xmlutil.getattribute(null, rownode, "dontupdate", out str_dontupdate);
                        if (str_dontupdate != "" && str_dontupdate != null)
                        {
                            if (!Int32.TryParse(str_dontupdate, out int_dontupdate)) int_dontupdate = 0;
                        }
                        string str_guid = "";
                        // A row without a guid attribute gets one written into the caller's XML;
                        // the guid is not one of the fixed columns written below.
                        xmlutil.getattribute(null, rownode, "guid", out str_guid);
                        if (str_guid == "" || str_guid == null)
                        {
                            str_guid = glbfunctions.getuniquenumber(this.obj_user.user_kid);
                            // Ids shorter than 29 characters get the row number appended; for row
                            // 3 the generated id is followed by "3".
                            if (str_guid.Length < 29) str_guid = str_guid + int_rowid;
                            xmlutil.setattribute(null, rownode, "guid", str_guid);
                        }
                        // The row id is recorded before the dontupdate test, so skipped rows are
                        // kept by deleterows rather than deleted.
                        if (str_rowids != "") str_rowids = str_rowids + ",";
                        str_rowids = str_rowids + int_rowid;
                        if (int_dontupdate != 1)
                        {
                            // Both lists are reset for each row so that no columns carry over from
                            // the previous row.
                            bool_isoktoupdate = false;
                            str_fieldupdatevalue = "";
                            // These fixed key columns open the insert list; the update text sets
                            // only element columns, because the key is matched in its where
                            // clause.
                            str_fields = "form_data_id,row_id,tenant_id";
                            str_values = "'" + escapesql(str_formdataid) + "'," + int_rowid + ",'" + this.obj_db.tenantid + "'";
                            // Parameter columns are read by index: 3 element id, 1 datatype, 5
                            // data format, following the select order in getparameters.
                            for (int int_i = 0; int_i < obj_paramds.Tables[0].Rows.Count; int_i++)
                            {
                                str_elementname = obj_paramds.Tables[0].Rows[int_i][3].ToString();
                                if (!Int32.TryParse(obj_paramds.Tables[0].Rows[int_i][1].ToString(), out int_elementdatatype)) int_elementdatatype = 0;
                                str_format = obj_paramds.Tables[0].Rows[int_i][5].ToString();
                                if (str_format == null) str_format = "";
                                // Each element is looked up relative to the row node, so element
                                // ids name children of a row.
                                int_dberr = this.getelementvalue(rownode, str_elementname, int_elementdatatype, str_format, out str_elementvalue, out int_dontupdate);
                                // A missing element is tolerated and its column is simply left
                                // out; any other failure, such as an invalid number or date, ends
                                // the method before the stale-row delete runs.
                                if (int_dberr != 0 && int_dberr != Fendetec.Global.errorconstants.FORM_XMLNODENOTEXIST) return int_dberr;
                                // An element flagged dontupdate="1" is left out of both the insert
                                // and the update, so its stored value is not touched.
                                if (int_dberr == 0 && int_dontupdate != 1)
                                {
                                    bool_isoktoupdate = true;
                                    str_fields = str_fields + ",[" + str_elementname + "]";
                                    // Empty values become SQL null, datatype 2 values get the N
                                    // prefix, and single quotes are doubled; for example O'Neil
                                    // becomes 'O''Neil'.
                                    if (str_elementvalue == "" || str_elementvalue == null)
                                        str_values = str_values + ",null";
                                    else if (int_elementdatatype == 2)
                                        str_values = str_values + ",N'" + str_elementvalue.Replace("'", "''") + "'";
                                    else
                                        str_values = str_values + ",'" + str_elementvalue.Replace("'", "''") + "'";
                                    // The update assignments are built alongside the insert lists
                                    // and separated by commas before each new item, so there is no
                                    // trailing comma to remove.
                                    if (str_fieldupdatevalue != "") str_fieldupdatevalue = str_fieldupdatevalue + ",";
                                    if (str_elementvalue != "" && str_elementvalue != null)
                                    {
                                        if (int_elementdatatype == 2)
                                            str_fieldupdatevalue = str_fieldupdatevalue + "[" + str_elementname + "]=N'" + str_elementvalue.Replace("'", "''") + "'";
                                        else
                                            str_fieldupdatevalue = str_fieldupdatevalue + "[" + str_elementname + "]='" + str_elementvalue.Replace("'", "''") + "'";
                                    }
                                    else
                                        str_fieldupdatevalue = str_fieldupdatevalue + "[" + str_elementname + "]=null";
                                }
                            }
                            // When every element was missing or flagged, the row is not written at
                            // all, but its id remains in the list that deleterows keeps.
                            if (bool_isoktoupdate)
                            {
                                // A single batch either updates the existing row with this form
                                // data id and row id or inserts it, so a save needs no separate
                                // lookup beforehand.
                                str_sql = "if exists(select form_data_id from " + this.obj_db.datadb + str_repeattablename + this.obj_db.nolock + " where form_data_id='" + escapesql(str_formdataid) + "' and row_id=" + int_rowid + ")";
                                str_sql = str_sql + " begin ";
                                str_sql = str_sql + " update " + this.obj_db.datadb + str_repeattablename + this.obj_db.rowlock + " set " + str_fieldupdatevalue + " where form_data_id='" + escapesql(str_formdataid) + "' and row_id=" + int_rowid + " and tenant_id='" + this.obj_db.tenantid + "' ";
                                str_sql = str_sql + " end ";
                                str_sql = str_sql + " else ";
                                str_sql = str_sql + " begin ";
                                str_sql = str_sql + " insert into " + this.obj_db.datadb + str_repeattablename + this.obj_db.rowlock + "(" + str_fields + ") values (" + str_values + ")";
                                str_sql = str_sql + " end";
                                int_dberr = this.obj_db.Execute(str_sql);
                            }
                        }
                        // The first failing row stops the method, so the rows after it are not
                        // written and no stale rows are deleted.
                        if (int_dberr != 0) return int_dberr;
                    }
                    // If the repeat element had no rows, str_rowids is empty and deleterows
                    // removes every stored row for this form data id, which clears the group.
                    int_dberr = deleterows(str_formdataid, str_repeattablename, str_rowids);
                }
            }
            catch (Exception ex)
            {
                if (int_dberr == 0) int_dberr = -1;
                this.obj_db.logerror(ex, "Fendetec.Forms.updateform.addrows", str_sql);
            }
            return int_dberr;
        }
        /// <summary>
        /// Reads the first node matching str_elementname under obj_node and checks it against its
        /// datatype. It returns 172504 when no node matches, 172505 for a value that is not a
        /// number, 172506 for a date that does not fit the input format, and 0 otherwise. It also
        /// reports the node's dontupdate attribute.
        /// </summary>
        private int getelementvalue(XmlNode obj_node, string str_elementname, int int_elementdatatype, string str_format, out string str_elementvalue, out int int_dontupdate)
        {
            str_elementvalue = "";
            string str_dontupdate = "0";
            int_dontupdate = 0;
            int int_dberr = 0;
            try
            {
                // The element name is used as an XPath relative to obj_node, so a path containing
                // / reaches nested nodes.
                XmlNodeList elements = obj_node.SelectNodes(str_elementname);
                if (elements.Count > 0)
                {
                    str_elementvalue = elements[0].InnerText;
                    xmlutil.getattribute(null, elements[0], "dontupdate", out str_dontupdate);
                    if (str_dontupdate != "" && str_dontupdate != null)
                    {
                        // A dontupdate value that is not an integer counts as 0, so the element is
                        // still written.
                        if (!Int32.TryParse(str_dontupdate, out int_dontupdate)) int_dontupdate = 0;
                    }
                    if (str_elementvalue != "" && str_elementvalue != null)
                    {
                        // Datatype 1 is only validated with decimal.TryParse; the text is returned
                        // exactly as it was entered.
                        if (int_elementdatatype == 1)
                        {
                            decimal decitem;
                            if (decimal.TryParse(str_elementvalue, out decitem))
                                int_dberr = 0;
                            else
                            {
                                obj_db.logerror(172505.ToString(), "Fendetec.Forms.updateform.getelementvalue", "Element Name :" + str_elementname + " Value is :" + str_elementvalue, "");
                                return 172505;
                            }
                        }
                        else if (int_elementdatatype == 30)
                        {
                            decimal decitem;
                            // Commas are stripped only for the test, so "1,250.50" passes while
                            // the value returned still contains the commas.
                            if (decimal.TryParse(str_elementvalue.Replace(",", ""), out decitem))
                                int_dberr = 0;
                            else
                            {
                                obj_db.logerror(172505.ToString(), "Fendetec.Forms.updateform.getelementvalue", "Element Name :" + str_elementname + " Value is :" + str_elementvalue, "");
                                return 172505;
                            }
                        }
                        else if (int_elementdatatype == 4)
                        {
                            // The per-field format takes precedence; an empty format falls back to
                            // the db's InputDateFormat.
                            string str_useformat = str_format;
                            if (str_useformat == "" || str_useformat == null) str_useformat = obj_db.InputDateFormat;
                            if (date.isvalidinputformat(str_elementvalue, str_useformat, this.obj_db.SysDateFormat, this.obj_db.locale, false))
                            {
                                string str_datevalue = "";
                                // A valid date is returned already converted to the db's
                                // DbDateFormat, so callers insert it without further conversion.
                                date.inputtodb(str_elementvalue, str_useformat, this.obj_db.SysDateFormat, this.obj_db.DbDateFormat, this.obj_db.locale, out str_datevalue);
                                str_elementvalue = str_datevalue;
                                int_dberr = 0;
                            }
                            else
                            {
                                obj_db.logerror(172506.ToString(), "Fendetec.Forms.updateform.getelementvalue", "Element Name :" + str_elementname + " Value is :" + str_elementvalue, "");
                                return 172506;
                            }
                        }
                        else
                        {
                            // Other datatypes are not validated, and their text is returned as it
                            // is.
                            int_dberr = 0;
                        }
                    }
                    else
                    {
                        // An empty node is reported as null rather than "", which the callers turn
                        // into SQL null.
                        str_elementvalue = null;
                        int_dberr = 0;
                    }
                }
                else
                {
                    // A missing element is logged before 172504 is returned; addrows tolerates
                    // this status, while addnormal and updatenormalelements stop on it.
                    obj_db.logerror(172504.ToString(), "Fendetec.Forms.updateform.getelementvalue", "Fendetec.Forms.updateform.getelementvalue : " + str_elementname, str_elementname);
                    return 172504;
                }
                return int_dberr;
            }
            catch (Exception ex)
            {
                if (int_dberr == 0) int_dberr = -1;
                this.obj_db.logerror(ex, "Fendetec.Forms.updateform.getelementvalue" + str_elementname, "");
            }
            return int_dberr;
        }
        /// <summary>
        /// Overwrites the text of the first node matching str_elementname under obj_node. It is
        /// used to write generated autoincrement numbers back into the caller's XML, and it returns
        /// 0 without any change when no node matches.
        /// </summary>
        private int setelementvalue(XmlNode obj_node, string str_elementname, string str_value)
        {
            int int_dberr = 0;
            try
            {
                XmlNodeList elements = obj_node.SelectNodes(str_elementname);
                if (elements.Count > 0)
                {
                    elements[0].InnerText = str_value;
                }
                elements = null;
                return int_dberr;
            }
            catch (Exception ex)
            {
                if (int_dberr == 0) int_dberr = -1;
                this.obj_db.logerror(ex, "Fendetec.Forms.updateform.setelementvalue" + str_elementname, "");
            }
            return int_dberr;
        }
        /// <summary>
        /// Builds one insert for the main data table from the top-level parameters. Any element
        /// that is missing or fails validation ends the method with that status before anything is
        /// written. Autoincrement fields left empty get formversion.get_uniquenumber(), and that
        /// number is also written back into the XML.
        /// </summary>
        private int addnormal(ref formversion obj_formversion, string str_formdataid, string str_formversionid, string str_tablename, ref XmlNode obj_instnode)
        {
            DataSet parameterdatas = null;
            bool bool_isoktoupdate = false;
            string str_sql = "";
            string str_elementname = "";
            string str_elementvalue = "";
            string str_fields = "";
            string str_values = "";
            int int_elementdatatype = 0;
            string str_format = "";
            int int_dontupdate = 0;
            int int_samplevalue = 0;
            int int_autoincrement = 0;
            int int_dberr = 0;
            try
            {
                // The empty parent selects the top-level, non-repeat and non-computed parameters
                // only.
                int_dberr = getparameters(str_formversionid, "", out parameterdatas);
                if (int_dberr == 0 && parameterdatas != null)
                {
                    str_fields = "form_data_id,tenant_id";
                    str_values = "'" + escapesql(str_formdataid) + "','" + this.obj_db.tenantid + "'";
                    for (int int_i = 0; int_i < parameterdatas.Tables[0].Rows.Count; int_i++)
                    {
                        str_elementname = parameterdatas.Tables[0].Rows[int_i][3].ToString();
                        if (!Int32.TryParse(parameterdatas.Tables[0].Rows[int_i][1].ToString(), out int_elementdatatype)) int_elementdatatype = 0;
                        int_autoincrement = 0;
                        // Column 6 is the autoincrement flag; 1 enables number generation for an
                        // empty value.
                        if (!Int32.TryParse(parameterdatas.Tables[0].Rows[int_i][6].ToString(), out int_autoincrement)) int_autoincrement = 0;
                        str_format = parameterdatas.Tables[0].Rows[int_i][5].ToString();
                        if (str_format == null) str_format = "";
                        int_dberr = getelementvalue(obj_instnode, str_elementname, int_elementdatatype, str_format, out str_elementvalue, out int_dontupdate);
                        if (int_dberr == 0 && int_dontupdate != 1)
                        {
                            if (int_autoincrement == 1)
                            {
                                if (str_elementvalue == "" || str_elementvalue == null)
                                {
                                    // The generated number is stored in the XML as well, so the
                                    // caller's document matches the inserted row.
                                    int_samplevalue = obj_formversion.get_uniquenumber();
                                    str_elementvalue = int_samplevalue.ToString();
                                    setelementvalue(obj_instnode, str_elementname, str_elementvalue);
                                }
                            }
                            // getelementvalue reports empty elements as null, not "", so they pass
                            // this test and are inserted as null below.
                            if (str_elementvalue != "")
                            {
                                bool_isoktoupdate = true;
                                str_fields = str_fields + ",[" + str_elementname + "]";
                                if (str_elementvalue == null || str_elementvalue=="")
                                    str_values = str_values + ",null";
                                else if (int_elementdatatype == 2)
                                    str_values = str_values + ",N'" + str_elementvalue.Replace("'", "''") + "'";
                                else
                                    str_values = str_values + ",'" + str_elementvalue.Replace("'", "''") + "'";
                            }
                        }
                        else
                        {
                            int_samplevalue = int_dberr;
                            return int_dberr;
                        }
                    }
                    // The insert runs only if at least one element column was added to the fixed
                    // key columns.
                    if (bool_isoktoupdate)
                    {
                        str_sql = "insert into " + this.obj_db.datadb + str_tablename + this.obj_db.rowlock + "(" + str_fields + ") values (" + str_values + ")";
                        int_dberr = obj_db.Execute(str_sql);
                    }
                    parameterdatas.Dispose();
                }
                return int_dberr;
            }
            catch (Exception ex)
            {
                if (int_dberr == 0) int_dberr = -1;
                this.obj_db.logerror(ex, "Fendetec.Forms.updateform.addnormal", str_sql);
            }
            finally
            {
                if (parameterdatas != null) parameterdatas.Dispose();
                parameterdatas = null;
            }
            return int_dberr;
        }
        /// <summary>
        /// Returns the data table name of a form version, or an empty name when the formversion
        /// reports that it does not exist; the status comes from load.
        /// </summary>
        private int getnormaltablename(string str_formversionid, out string str_tablename)
        {
            str_tablename = "";
            formversion obj_formversion = null;
            int int_dberr = 0;
            try
            {
                obj_formversion = new formversion();
                obj_formversion.db = this.obj_db;
                obj_formversion.loggedinuser = this.obj_user;
                int_dberr = obj_formversion.load(str_formversionid);
                if (obj_formversion.ifexists) str_tablename = obj_formversion.tablename;
                obj_formversion.Dispose();
                obj_formversion = null;
                return int_dberr;
            }
            catch (Exception ex)
            {
                if (int_dberr == 0) int_dberr = -1;
                this.obj_db.logerror(ex, "Fendetec.Forms.updateform.getnormaltablename", "");
            }
            return int_dberr;
        }
        /// <summary>
        /// Stores a submission under a caller-chosen form data id. It counts main-table rows that
        /// already have that id for the tenant: if any exist the record is updated, otherwise it is
        /// inserted under the same id. Both paths check unique fields first.
        /// </summary>
        public int update(string str_formversionid, ref XmlDocument obj_xmldoc, string str_formdataid)
        {
            int int_dberr = 0;
            formversion obj_formversion = null;

            try
            {
                #region "Activating form version - Updating Form Id and Updating table name"
                obj_formversion = new formversion();
                obj_formversion.db = this.obj_db;
                obj_formversion.loggedinuser = this.obj_user;
                int_dberr = obj_formversion.load(str_formversionid);
                if (int_dberr != 0) return int_dberr;
                #endregion

                string str_tablename = obj_formversion.tablename;

                #region "Check if the data exists in the particular form"
                // The table name is also used as its own alias; the id is quoted with the N prefix
                // and its single quotes are doubled.
                string str_sql = "select count(*) from " + this.obj_db.datadb + str_tablename + " " + str_tablename + "  " + this.obj_db.nolock + " where form_data_id=N'" + str_formdataid.Replace("'", "''") + "' and tenant_id='" + this.obj_db.tenantid + "' ";
                string str_datacount = "";
                int_dberr = this.obj_db.GetSingleValue(str_sql, 0, out str_datacount);
                if (int_dberr != 0) return int_dberr;
                bool bool_isadd = false;
                // bool_isadd is true when the id already exists, which routes to the update path.
                // A result that is not numeric throws, and the catch reports -1.
                if (Convert.ToInt32(str_datacount) > 0) bool_isadd = true;
                #endregion
                #region "Calling add/update function"

                
                if (bool_isadd)
                {
                    XmlNode objinstnode = obj_xmldoc.SelectSingleNode("//instance");
                    // The update's constraint check excludes this form data id, so the record does
                    // not conflict with its own stored values.
                    int_dberr = this.update(ref obj_formversion, ref objinstnode, str_formversionid, str_formdataid, true);
                    objinstnode = null;
                }
                else
                {
                    XmlNode objinstnode = obj_xmldoc.SelectSingleNode("//instance");
                    // str_formdataid is non-empty, so the private add inserts the row under the
                    // caller's id instead of generating one.
                    int_dberr = this.add(ref obj_formversion, ref objinstnode, str_formversionid, true, ref str_formdataid);
                    objinstnode = null;
                }
                
                if (obj_formversion != null) obj_formversion.Dispose();
                obj_formversion = null;
                #endregion
            }
            catch (Exception ex)
            {
                if (int_dberr == 0) int_dberr = -1;
                this.obj_db.logerror(ex, "Fendetec.Forms.updateform.update", "");
            }
            finally
            {
                if (obj_formversion != null) obj_formversion.Dispose();
                obj_formversion = null;
            }
            return int_dberr;
        }
        /// <summary>
        /// Updates one stored submission. It checks unique fields against other records, updates
        /// the main row from the top-level parameters, and then rewrites the repeat tables, whose
        /// rows are upserted and whose missing rows are pruned. A nonzero status at the check or at
        /// the main update stops before the repeat tables are touched.
        /// </summary>
        private int update(ref formversion obj_formversion, ref XmlNode obj_instnode, string str_formversionid, string str_formdataid, bool bool_checkconstraint)
        {
            DataSet parameterdatas = null;
            DataSet rpttblds = null;
            string str_tablename = "";
            string str_errorstring = "";
            int int_datacount = 0;
            int int_dberr = 0;
            try
            {
                //Check for constraints - Unique Fields etc
                str_tablename = obj_formversion.tablename;
                if (bool_checkconstraint)
                {
                    // Action 2 with the record's own id excludes that record, so only other
                    // records that hold the same unique values return 172507.
                    int_dberr = this.checkexist(ref obj_formversion, ref obj_instnode, str_formversionid, 2, str_formdataid, out str_errorstring, out str_errorstring, out int_datacount);
                    if (int_dberr != 0) return int_dberr;
                }
                //Get all elements
                int_dberr = getparameters(str_formversionid, "", out parameterdatas);
                if (int_dberr != 0) return int_dberr;
                int_dberr = this.updatenormalelements(ref obj_formversion, str_formdataid, str_tablename, ref parameterdatas, ref obj_instnode);
                if (int_dberr != 0) return int_dberr;
                int_dberr = this.getrepeattables(str_formversionid, out rpttblds);
                if (int_dberr == 0 && rpttblds != null)
                {
                    if (rpttblds.Tables[0].Rows.Count > 0)
                        int_dberr = addrepeat(str_formdataid, str_formversionid, true, ref obj_instnode, ref rpttblds);
                    rpttblds.Dispose();
                }
                rpttblds = null;
                if (parameterdatas != null) parameterdatas.Dispose();
                parameterdatas = null;
                return int_dberr;
            }
            catch (Exception ex)
            {
                if (int_dberr == 0) int_dberr = -1;
                this.obj_db.logerror(ex, "Fendetec.Forms.updateform.update", "");
            }
            finally
            {
                if (rpttblds != null) rpttblds.Dispose();
                rpttblds = null;
                if (parameterdatas != null) parameterdatas.Dispose();
                parameterdatas = null;
            }
            return int_dberr;
        }
        /// <summary>
        /// Removes a submission by deleting its main-table row and then its rows in each repeat
        /// table, all matched on form data id and tenant. A failure on the main table returns at
        /// once, and the first failing repeat table stops the loop.
        /// </summary>
        public int trash(string str_formversionid, string str_formdataid)
        {
            DataSet ds = null;
            string str_sql = "";
            string str_tablename = "";
            string str_repeattable = "";
            formversion obj_formversion = null;
            int int_dberr = 0;
            try 
            {
                #region "Activating form version - Updating Form Id and Updating table name"
                obj_formversion = new formversion();
                obj_formversion.db = this.obj_db;
                obj_formversion.loggedinuser = this.obj_user;
                int_dberr = obj_formversion.load(str_formversionid);
                str_tablename = obj_formversion.tablename;
                #endregion
                #region "Deleting rows from normal data"
                // An empty row-id list makes deleterows remove every row for this form data id.
                int_dberr = deleterows(str_formdataid, str_tablename, "");
                if (int_dberr != 0) return int_dberr;
                #endregion
                #region "Deleting rows from repeat tables"
                int_dberr = this.getrepeattables(str_formversionid, out ds);
                if (int_dberr == 0 && ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        for (int int_i = 0; int_i < ds.Tables[0].Rows.Count; int_i++)
                        {
                            // Column 1 of the getrepeattables result is the repeat table name.
                            str_repeattable = ds.Tables[0].Rows[int_i][1].ToString();
                            int_dberr = deleterows(str_formdataid, str_repeattable, "");
                            if (int_dberr != 0) break;
                        }
                    }
                    ds.Dispose();
                    ds = null;
                }
                #endregion
                if (obj_formversion != null) obj_formversion.Dispose();
                obj_formversion = null;
            }
            catch (Exception ex)
            {
                if (int_dberr == 0) int_dberr = -1;
                this.obj_db.logerror(ex, "Fendetec.Forms.updateform.delete", str_sql);
            }
            finally
            {
                if (ds != null) ds.Dispose();
                ds = null;
                if (obj_formversion != null) obj_formversion.Dispose();
                obj_formversion = null;
            }
            return int_dberr;
        }
        /// <summary>
        /// Deletes rows of a data or repeat table that belong to one form data id and the current
        /// tenant. With an empty list it deletes all of them; with a list such as "1,2" it deletes
        /// only the rows whose row_id is not 1 or 2. The list is inserted into the SQL as it is,
        /// and addrows builds it only from integers.
        /// </summary>
        private int deleterows(string str_formdataid, string str_repeattablename, string str_rowids)
        {
            string str_sql = "";
            int int_dberr = 0;
            try
            {
                if (str_rowids == "" || str_rowids == null)
                    str_sql = "delete from " + this.obj_db.datadb + str_repeattablename + this.obj_db.rowlock + "where form_data_id='" + escapesql(str_formdataid) + "' and tenant_id='" + obj_db.tenantid + "' ";
                else
                    str_sql = "delete from " + this.obj_db.datadb + str_repeattablename + this.obj_db.rowlock + "where form_data_id='" + escapesql(str_formdataid) + "' and row_id not in (" + str_rowids + ") and tenant_id='" + obj_db.tenantid + "'";
                int_dberr = obj_db.Execute(str_sql);
            }
            catch (Exception e)
            {
                if (int_dberr == 0) int_dberr = -1;
                this.obj_db.logerror(e, "Fendetec.Forms.updateform.deleterepeatrows", str_sql);
            }
            return int_dberr;
        }
        /// <summary>
        /// Lists the repeat groups of a form version by joining form_repeatlink to the
        /// form_parameter row whose parameter id equals the repeat id and whose isrepeat is 1. The
        /// result columns are 0 repeat_id, 1 repeat_tablename and 2 element_id, and callers read
        /// them by these positions.
        /// </summary>
        private int getrepeattables(string str_formversionid, out DataSet obj_rpttblds)
        {
            obj_rpttblds = null;
            string str_sql = "";
            int int_dberr = 0;
            try
            {
                str_sql = "Select form_repeatlink.repeat_id,form_repeatlink.repeat_tablename,form_parameter.element_id from " + obj_db.configdb + "form_repeatlink form_repeatlink" + this.obj_db.nolock + "inner join " + this.obj_db.configdb + "form_parameter form_parameter" + this.obj_db.nolock + "on form_repeatlink.form_version_id = form_parameter.form_version_id and form_parameter.parameter_id = form_repeatlink.repeat_id where form_parameter.form_version_id='" + escapesql(str_formversionid) + "' and form_parameter.isrepeat=1";
                int_dberr = this.obj_db.GetDataSet(str_sql, out obj_rpttblds);
            }
            catch (Exception ex)
            {
                if (int_dberr == 0) int_dberr = -1;
                this.obj_db.logerror(ex, "Fendetec.Forms.updateform.getrepeattables", str_sql);
            }
            return int_dberr;
        }
        /// <summary>
        /// Builds one update of the main row with a SET item for each top-level element. Unlike
        /// addnormal, an empty element is written as null, so clearing a field in the XML clears
        /// its column. A missing or invalid element returns its status before any SQL runs.
        /// </summary>
        private int updatenormalelements(ref formversion obj_formversion, string str_formdataid, string str_tablename, ref DataSet obj_paramds, ref XmlNode obj_instnode)
        {
            bool bool_isoktoupdate = false;
            string str_sql = "";
            string str_elementname = "";
            string str_elementvalue = "";
            string str_fieldupdatevalue = "";
            int int_elementdatatype = 0;
            string str_format = "";
            int int_dontupdate = 0;
            int int_dberr = 0;
            int int_samplevalue = 0;
            int int_autoincrement = 0;
            int int_i = 0;
            try
            {
                // A null parameter set returns 0 without running an update.
                if (obj_paramds != null)
                {
                    for (int_i = 0; int_i < obj_paramds.Tables[0].Rows.Count; int_i++)
                    {
                        str_elementname = obj_paramds.Tables[0].Rows[int_i][3].ToString();
                        if (!Int32.TryParse(obj_paramds.Tables[0].Rows[int_i][1].ToString(), out int_elementdatatype)) int_elementdatatype = 0;
                        str_format = obj_paramds.Tables[0].Rows[int_i][5].ToString();
                        if (str_format == null) str_format = "";
                        int_autoincrement = 0;
                        if (!Int32.TryParse(obj_paramds.Tables[0].Rows[int_i][6].ToString(), out int_autoincrement)) int_autoincrement = 0;
                        int_dberr = getelementvalue(obj_instnode, str_elementname, int_elementdatatype, str_format, out str_elementvalue, out int_dontupdate);
                        if (int_dberr == 0 && int_dontupdate != 1)
                        {
                            if (int_autoincrement == 1)
                            {
                                if (str_elementvalue == "" || str_elementvalue == null)
                                {
                                    int_samplevalue = obj_formversion.get_uniquenumber();
                                    str_elementvalue = int_samplevalue.ToString();
                                    setelementvalue(obj_instnode, str_elementname, str_elementvalue);
                                }
                            }
                            // The flag is set even for a null value, because a null assignment is
                            // still a change to send.
                            bool_isoktoupdate = true;
                            if (str_elementvalue != "" && str_elementvalue != null)
                            {
                                if (int_elementdatatype == 2)
                                    str_fieldupdatevalue = str_fieldupdatevalue + "[" + str_elementname + "]=N'" + str_elementvalue.Replace("'", "''") + "',";
                                else
                                    str_fieldupdatevalue = str_fieldupdatevalue + "[" + str_elementname + "]='" + str_elementvalue.Replace("'", "''") + "',";
                            }
                            else
                                str_fieldupdatevalue = str_fieldupdatevalue + "[" + str_elementname + "]=null,";
                        }
                        else
                        {
                            int_samplevalue = int_dberr;
                            return int_dberr;
                        }
                    }
                    if (bool_isoktoupdate)
                    {
                        // Each SET item ends with a comma, so removing the last character gives
                        // valid SQL; for example "[a]='x',[b]=null," becomes "[a]='x',[b]=null".
                        str_fieldupdatevalue = str_fieldupdatevalue.Substring(0, str_fieldupdatevalue.Length - 1);
                        str_sql = "update " + this.obj_db.datadb + str_tablename + this.obj_db.rowlock + "set " + str_fieldupdatevalue + " where form_data_id='" + escapesql(str_formdataid) + "' and tenant_id='" + this.obj_db.tenantid + "' ";
                        int_dberr = obj_db.Execute(str_sql);
                    }
                }
                return int_dberr;
            }
            catch (Exception ex)
            {
                if (int_dberr == 0) int_dberr = -1;
                this.obj_db.logerror(ex, "Fendetec.Forms.updateform.updatenormalelements(", str_sql);
            }
            return int_dberr;
        }
        /// <summary>
        /// Fetches the writable parameters of a form version with columns 0 parameter_id, 1
        /// datatype, 2 isrequired, 3 element_id, 4 unique_field, 5 dataformat and 6 autoincrement,
        /// which callers read by position. Repeat and computed parameters are excluded. An empty
        /// parent selects the top-level fields, and a repeat id selects that group's fields.
        /// </summary>
        private int getparameters(string str_formversionid, string str_parent, out DataSet obj_paramds)
        {
            obj_paramds = null;
            string str_sql = "";
            int int_dberr = 0;
            try
            {
                str_sql = "select parameter_id,parameter_datatype,isrequired,element_id,unique_field,dataformat,autoincrement from " + this.obj_db.configdb + "form_parameter" + this.obj_db.nolock + "where form_version_id='" + str_formversionid.Replace("'", "''") + "' and isrepeat=0 and iscomputed=0 ";
                if (str_parent != "" && str_parent != null)
                    str_sql = str_sql + " and parent='" + str_parent.Replace("'", "''") + "'";
                else
                    str_sql = str_sql + " and (parent='' or parent is null)";
                int_dberr = this.obj_db.GetDataSet(str_sql, out obj_paramds);
                return int_dberr;
            }
            catch (Exception ex)
            {
                if (int_dberr == 0) int_dberr = -1;
                this.obj_db.logerror(ex, "Fendetec.Forms.updateform.getparameters", str_sql);
            }
            return int_dberr;
        }
        /// <summary>
        /// Runs the unique-field check on a submission passed as an XML string without saving
        /// anything. It returns 0 or 172507, together with the number of matching records and the
        /// form data id and master id of the first match. XML that cannot be parsed throws; the
        /// catch reports it as -1 unless the formversion load already returned a nonzero status.
        /// </summary>
        public int checkexist(string str_xml, string str_formversionid, string str_formdataid, out string str_existingformdataid, out string str_existingmasterid, out int int_datacount)
        {
            str_formdataid = "";
            XmlNode objinstnode = null;
            DataSet rpttbldatas = null;
            formversion obj_formversion = null;
            int_datacount = 0;
            str_existingmasterid = "";
            str_existingformdataid = "";
            int int_dberr = 0;
            try
            {
                #region "Activating form version - Updating Form Id and Updating table name"
                obj_formversion = new formversion();
                obj_formversion.db = this.obj_db;
                obj_formversion.loggedinuser = this.obj_user;
                int_dberr = obj_formversion.load(str_formversionid);
                string str_tablename = obj_formversion.tablename;
                #endregion
                #region "Calling add function"
                str_formdataid = glbfunctions.getuniquenumber(this.obj_user.user_kid);
                XmlDocument xmlformdata = new XmlDocument();
                xmlformdata.LoadXml(str_xml);
                objinstnode = xmlformdata.SelectSingleNode("//instance");
                // Action 1 with no form data id compares the values against every stored record of
                // this form version.
                int_dberr = this.checkexist(ref obj_formversion, ref objinstnode, str_formversionid, 1, "", out str_existingformdataid, out str_existingmasterid, out int_datacount);
                switch (int_dberr)
                {
                    case 0:
                    case 172507:
                        {
                            objinstnode = null;
                            if (obj_formversion != null) obj_formversion.Dispose();
                            obj_formversion = null;
                        }
                        break;
                    default:
                        {
                            return int_dberr;
                        }
                }
                #endregion
            }
            catch (Exception ex)
            {
                if (int_dberr == 0) int_dberr = -1;
                this.obj_db.logerror(ex, "Fendetec.Forms.updateform.checkexist", "");
            }
            finally
            {
                if (rpttbldatas != null) rpttbldatas.Dispose();
                rpttbldatas = null;
                if (obj_formversion != null) obj_formversion.Dispose();
                obj_formversion = null;
            }
            return int_dberr;
        }
        /// <summary>
        /// Builds an AND-joined condition from the form's unique fields and counts the other
        /// records that satisfy it. Unique-field columns are read by index: 2 column name, 3
        /// element id, 4 the type code that also decides quoting, 5 format. Example: code "A1" with
        /// type 0 and qty 5 with type 1 gives " code='A1' and  qty=5 ". It returns 172507 when any
        /// record matches.
        /// </summary>
        private int checkexist(ref formversion obj_formversion, ref XmlNode obj_instancenode, string str_formversionid, int int_actiontype, string str_formdataid, out string str_existingformdataid, out string str_existingmasterid, out int int_datacount)
        {
            str_existingformdataid = "";
            str_existingmasterid = "";
            string str_tablename = "";
            string str_elementname = "";
            string str_elementid = "";
            string str_unicode = "";
            int int_isunique = 0;
            string str_elementvalue = "";
            string str_uniquesql = "";
            int_datacount = 0;
            string str_existingtablename = "";
            DataSet uniquedata = null;
            string str_format = "";
            bool bool_ispresent = false;
            int int_dberr = 0;
            int int_dontupdate = 0;
            try
            {
                str_tablename = obj_formversion.tablename;
                obj_formversion.getuniquefield(out uniquedata);
                if (uniquedata != null && uniquedata.Tables[0].Rows.Count > 0)
                {
                    for (int int_i = 0; int_i < uniquedata.Tables[0].Rows.Count; int_i++)
                    {
                        bool_ispresent = true;
                        str_existingtablename = uniquedata.Tables[0].Rows[int_i][0].ToString();
                        str_unicode = uniquedata.Tables[0].Rows[int_i][1].ToString();
                        str_elementname = uniquedata.Tables[0].Rows[int_i][2].ToString();
                        str_elementid = uniquedata.Tables[0].Rows[int_i][3].ToString();
                        int_isunique = Convert.ToInt32(uniquedata.Tables[0].Rows[int_i][4].ToString());
                        str_elementvalue = "";
                        str_format = uniquedata.Tables[0].Rows[int_i][5].ToString();
                        if (str_format == null) str_format = "";
                        // The type code from column 4 is passed as the datatype, so a numeric code
                        // is validated as a number and code 4 converts dates before they are
                        // compared.
                        int_dberr = getelementvalue(obj_instancenode, str_elementid, int_isunique, str_format, out str_elementvalue, out int_dontupdate);
                        // Fields that are empty, missing or invalid add no condition, so a record
                        // can never conflict on an empty value.
                        if (int_dberr == 0 && str_elementvalue != "" && str_elementvalue != null)
                        {
                            if (str_uniquesql != "") str_uniquesql = str_uniquesql + " and ";
                            // Type 1 values are compared without quotes, as numbers; every other
                            // type is compared as a quoted string.
                            if (int_isunique == 1)
                                str_uniquesql = str_uniquesql + " " + str_elementname.Replace("'", "''") + "=" + str_elementvalue.Replace("'", "''") + " ";
                            else
                                str_uniquesql = str_uniquesql + " " + str_elementname.Replace("'", "''") + "='" + str_elementvalue.Replace("'", "''") + "'";
                        }
                    }
                }
                // A form version with no unique fields returns here with a zero count, so callers
                // go on to save.
                if (bool_ispresent == false) return int_dberr;
                // If no field produced a condition, no query runs and int_datacount stays 0.
                if (str_uniquesql != "" && str_uniquesql != null)
                {
                    int_dberr = this.checkuniquevaluefromdb(str_formversionid, str_tablename, str_uniquesql, int_actiontype, str_formdataid, out int_datacount, out str_existingformdataid, out str_existingmasterid);
                    if (int_dberr != 0) return int_dberr;
                    if (int_datacount > 0)
                        int_dberr = 172507;
                    else
                        int_dberr = 0;

                }
                return int_dberr;
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Forms.updateform.checkexist", "");
            }
            return int_dberr;
        }
        /// <summary>
        /// Joins the data table with form_data_master rows of the same form version and tenant
        /// whose deleteflag is 0, so records flagged deleted never count as duplicates. It returns
        /// the number of matches and the master id and form data id of the first row.
        /// </summary>
        public int checkuniquevaluefromdb(string str_formversionid, string str_tablename, string str_uniquesql, int int_actiontype, string str_formdataid, out int int_datacount, out string str_existingformdataid, out string str_existingmasterid)
        {
            int int_dberr = 0;
            int_datacount = 0;
            str_existingformdataid = "";
            str_existingmasterid = "";
            try
            {
                string str_sql = "select form_data_master.master_id,form_data_master.form_data_id from " + this.obj_db.datadb + str_tablename.Replace("'", "''") + " " + str_tablename.Replace("'", "''") + this.obj_db.nolock + "inner join " + this.obj_db.datadb + "form_data_master form_data_master " + this.obj_db.nolock + "on form_data_master.form_version_id='" + escapesql(str_formversionid) + "'  and form_data_master.form_data_id=" + str_tablename.Replace("'", "''") + ".form_data_id and form_data_master.deleteflag=0 and form_data_master.tenant_id='" + obj_db.tenantid + "' ";
                // When a form data id is given, that record is left out, which lets update compare
                // a record only against the others.
                if (str_formdataid != "" && str_formdataid != null)
                    str_sql = str_sql + " and " + str_tablename.Replace("'", "''") + ".form_data_id<>'" + escapesql(str_formdataid) + "' ";
                // str_uniquesql is appended as it was built by checkexist, after single quotes
                // were doubled there.
                str_sql = str_sql + " and " + str_uniquesql;
                DataSet ds = null;
                int_dberr = this.obj_db.GetDataSet(str_sql, out ds);
                if (int_dberr == 0 && ds != null)
                {
                    // int_datacount is the number of matching rows; the two ids come from the
                    // first row only, whichever the query returns first.
                    int_datacount = ds.Tables[0].Rows.Count;
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        str_existingmasterid = ds.Tables[0].Rows[0][0].ToString();
                        str_existingformdataid = ds.Tables[0].Rows[0][1].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Forms.updateform.checkuniquevaluefromdb", "");
            }
            return int_dberr;
        }
        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal, for example a'b
        /// becomes a''b; null yields an empty string.
        /// </summary>
        private static string escapesql(string str_value)
        {
            if (str_value == null) return "";
            return str_value.Replace("'", "''");
        }
        #endregion
        #region "Dispose Method and Destructors"
        // To detect redundant calls
        private bool IsDisposed = false;
        /// <summary>
        /// Only drops the two references; the finalizer path passes false and changes nothing, and
        /// after the first true call later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    this.obj_db = null;
                    this.obj_user = null;
                    this.IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // The finalizer is suppressed because Dispose(true) has already run the only cleanup
            // this class has.
            GC.SuppressFinalize(this);
        }
        //Destructor
        ~updateform()
        {
            // Passes false, so the finalizer leaves both references as they are.
            Dispose(false);
        }
        #endregion
    }
}
