/*
 * Builds SQL filter text from the form security rules that apply to the logged-in user, and uses
 * it to decide whether that user may act on a form record. get_set_deny_conditionsql fetches the
 * rule rows, loads each rule's conditions, turns each condition into SQL through conditionsql and
 * ORs the rules together. getconditionsql calls it once for allow rules and once for deny rules
 * and joins the two as "(allow) and not (deny)". checkrights runs a count with that filter, and
 * the check_ methods call it with fixed security-type numbers. db, loggedinuser and formversionid
 * must be set first.
 */
using Fendetec.Security;
using Fendetec.Util;
using System;
using System.Linq;
using System.Data;
using System.Web;
using System.Xml.Schema;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace Fendetec.Forms
{
    public class resolvesecurity : IDisposable
    {
        /// <summary>
        /// Reset by getconditionsql and checkrights, extended by get_set_deny_conditionsql with
        /// text from each rule row, and exposed read-only through message.
        /// </summary>
        protected string str_errormessage = "";
        private karomidb obj_db;
        /// <summary>
        /// Holds the repeat-table list loaded by checkrights; each call replaces it, and Dispose
        /// releases the last one.
        /// </summary>
        private System.Data.DataSet obj_dataset;
        private user obj_loggedinuser;

        public resolvesecurity()
        {

        }
       
        private bool IsDisposed = false;
        /// <summary>
        /// Used for every query and for error logging, and shared with the usermodules,
        /// conditionsql and placeholder helpers.
        /// </summary>
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }


        /// <summary>
        /// Its user_kid selects which security rules apply.
        /// </summary>
        public user loggedinuser
        {
            get { return obj_loggedinuser; }
            set { obj_loggedinuser = value; }
        }

        /// <summary>
        /// Quote-escaped before it is placed inside SQL literals; a null value becomes an empty
        /// string there.
        /// </summary>
        private string str_formversionid;
        public string formversionid
        {
            get { return str_formversionid; }
            set { str_formversionid = value; }
        }

        /// <summary>
        /// Holds the rule texts from the last rule build, separated by single spaces.
        /// </summary>
        public string message
        {
            get { return str_errormessage; }
        }

        /// <summary>
        /// function to get the sql of the logged in user rights
        /// </summary>                           
        public int getconditionsql(int int_securitytype, out string str_status)
        {
            str_status = "";
            string str_securitysql;
            string str_denysecuritysql;
            int int_retval = -1;
            try
            {
                // Cleared so that message holds only the texts gathered by the two builds below.
                str_errormessage = "";
                #region "get the allow sql"

                // The second argument is the deny flag passed on to usermodules.formsecuritysql;
                // the result built with flag 1 is the part negated below.
                int_retval = get_set_deny_conditionsql(int_securitytype, 0, out str_securitysql);
                if (int_retval != 0)
                {
                    return int_retval;
                }

                #endregion

                #region "get the deny sql"

                int_retval = get_set_deny_conditionsql(int_securitytype, 1, out str_denysecuritysql);
                if (int_retval != 0)
                {
                    return int_retval;
                }

                #endregion

                // For example, allow "(X) or (Y)" with no deny rule rows gives "( (X) or (Y) ) and
                // not ( (1<>1) )", because the deny part starts from the always-false (1<>1) and
                // so leaves the allow part to decide on its own.
                str_status = "( " + str_securitysql + " ) and not ( " + str_denysecuritysql + " )";
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.resolvesecurity.getconditionsql", "");
                int_retval = -1;
                // The -1 is never returned; after logging, the original exception is rethrown to
                // the caller.
                throw;
            }
            return int_retval;

        }        
        #region "private function"

        /// <summary>
        /// Replaces every "{fmastertable}" token with the given text; it is used to point variable
        /// system columns at the form's top-level table alias.
        /// </summary>
        private string replaceformplaceholder(string str_input, string str_masterkey)
        {
            return str_input.Replace("{fmastertable}", str_masterkey);
        }

        /// <summary>
        /// function to get the sql of the logged in user rights
        /// </summary>
        public int get_set_deny_conditionsql(int int_securitytype, int int_deny, out string str_status)
        {
            str_status = "";
            string str_masterkey = "";
            string str_sql;
            string str_mastersql = "";
            int int_rows;
            int int_j;
            string str_columnname = "";
            string str_condition_type = "";
            string str_condition_text = "";
            string str_condition_extend = "";
                string str_returnsql = "";
                string str_wheresql = "";
                string str_sectype = "";
                DataSet obj_ds = null;
                DataSet obj_ds_condition = null;
                int int_datatype = 0;
                int int_retval = -1;

                str_returnsql = "";

                #region "logged in user modules object"

                // Created before the try block so that the finally block can dispose it on early
                // returns and on exceptions.
                Security.usermodules obj_user = new Security.usermodules();

                #endregion

            try
            {
                obj_user.db = obj_db;
                obj_user.loggedinuser = obj_loggedinuser;
                // The returned SQL lists the rule rows; below, column 0 of each row is used as a
                // security_id and column 4 as message text.
                int_retval = obj_user.formsecuritysql(2, int_securitytype, int_deny, this.formversionid, obj_loggedinuser.user_kid, out str_sql);
                if (int_retval != 0)
                {
                    // Early returns leave cleanup to the finally block.
                    return int_retval;
                }
                obj_user.Dispose();
                obj_user = null;

                #region "get active parent table"

                // Doubling single quotes lets the id sit inside a quoted SQL literal.
                string str_escformversionid = (this.formversionid ?? "").Replace("'", "''");
                string str_parentaliasname = "";
                // node_parentid='0' picks the form's top-level table; its alias later replaces
                // {fmastertable} in variable columns.
                obj_db.GetSingleValue("select alias_name from " + obj_db.configdb + "form_tables " + obj_db.nolock + " where form_version_id='" + str_escformversionid + "' and node_parentid='0'", 0, out str_parentaliasname);

                #endregion

                int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                // When there are no rule rows the loop is skipped, and the filter falls through to
                // the always-false (1<>1) below.
                if (obj_ds.Tables[0].Rows.Count > 0)
                {
                    for (int_rows = 0; int_rows < obj_ds.Tables[0].Rows.Count; int_rows++)
                    {

                        #region "get condition" 

                        // Non-empty texts are appended in row order with single spaces, so "A"
                        // followed by "B" gives "A B".
                        string str_de=obj_ds.Tables[0].Rows[int_rows][4].ToString();
                        if (str_de != null && str_de != "")
                        {
                            if (str_errormessage != "") { str_errormessage += " "; }
                            str_errormessage += str_de;
                        }
                        
                        // The UNION ALL gathers one rule's conditions from two sources: form
                        // parameters of this form version, and portal system columns. Both halves
                        // alias their columns to the same ten positions, and the result is sorted
                        // by condition_order so the conditions chain in their stored order. Only
                        // the second half can set isvariable, because the first half selects 0.
                        str_mastersql = "select form_parameter.column_name,form_parameter.display_name,form_parameter.parameter_datatype,form_data_secparam.condition_type,form_data_secparam.condition_text,form_data_secparam.condition_extend,form_data_secparam.condition_order,form_data_secparam.cond_exttype,form_parameter.display_type,0 as isvariable  from " + obj_db.configdb + "form_parameter form_parameter " + obj_db.nolock + " inner join " + obj_db.datadb + "form_data_secmaster form_data_secmaster " + obj_db.nolock + " on form_data_secmaster.security_id='" + obj_ds.Tables[0].Rows[int_rows][0].ToString() + "'  and form_data_secmaster.form_version_id=form_parameter.form_version_id inner join " + obj_db.datadb + "form_data_secparam form_data_secparam " + obj_db.nolock + " on  form_data_secparam.security_id='" + obj_ds.Tables[0].Rows[int_rows][0].ToString() + "' and form_data_secparam.security_id=form_data_secmaster.security_id and form_data_secparam.parameter_id=form_parameter.parameter_id   where form_parameter.form_version_id='" + str_escformversionid + "' union all " +
                     " select distinct(portal_sys_columns.col_sql) column_name, portal_sys_parameters.display_name, portal_sys_parameters.isdisplay parameter_datatype, form_data_secparam.condition_type,form_data_secparam.condition_text,form_data_secparam.condition_extend,form_data_secparam.condition_order,form_data_secparam.cond_exttype,portal_sys_parameters.parameter_datatype display_type,portal_sys_columns.isvariable from " + obj_db.datadb + "form_data_secparam form_data_secparam " + obj_db.nolock + " inner join " + obj_db.defaultdb + "portal_sys_columns  portal_sys_columns " + obj_db.nolock + " on form_data_secparam.security_id='" + obj_ds.Tables[0].Rows[int_rows][0].ToString() + "' and form_data_secparam.parameter_id=portal_sys_columns.parameter_id  " +
                     " inner join " + obj_db.defaultdb + "portal_sys_parameters  portal_sys_parameters " + obj_db.nolock + " on form_data_secparam.parameter_id=portal_sys_parameters.parameter_id and portal_sys_columns.parameter_id=portal_sys_parameters.parameter_id " +
                    "  order by  condition_order";

                        int_retval = obj_db.GetDataSet(str_mastersql, out obj_ds_condition);
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }
                        if (obj_ds_condition.Tables[0].Rows.Count > 0)
                        {
                            // Reset for each rule, so a rule's conditions combine only with each
                            // other.
                            str_masterkey = "";
                            for (int_j = 0; int_j < obj_ds_condition.Tables[0].Rows.Count; int_j++)
                            {
                                int int_datatype1 = 0;

                                str_columnname = obj_ds_condition.Tables[0].Rows[int_j][0].ToString();
                                str_condition_type = obj_ds_condition.Tables[0].Rows[int_j][3].ToString();
                                str_condition_text = obj_ds_condition.Tables[0].Rows[int_j][4].ToString();
                                str_condition_extend = obj_ds_condition.Tables[0].Rows[int_j][5].ToString();
                                str_sectype = obj_ds_condition.Tables[0].Rows[int_j][7].ToString();
                                
                                #region " convert and get the database datatype"

                                // Column 8 overrides column 2 unless it is 0; for example, column
                                // 2 = 3 with column 8 = 0 passes datatype 3. A value that is not
                                // numeric makes Convert throw, which is logged and rethrown.
                                int_datatype = Convert.ToInt32(obj_ds_condition.Tables[0].Rows[int_j][2].ToString());
                                int_datatype1 = Convert.ToInt32(obj_ds_condition.Tables[0].Rows[int_j][8].ToString());


                                if (int_datatype1 == 0)
                                {
                                    int_datatype1 = int_datatype;
                                }

                                #endregion
                                int int_isvariable = Convert.ToInt32(obj_ds_condition.Tables[0].Rows[int_j][9].ToString());
                                // Only system columns flagged as variable get the table
                                // placeholder replaced.
                                if (int_isvariable == 1)
                                {
                                    str_columnname = replaceformplaceholder(str_columnname, str_parentaliasname);
                                }

                                str_returnsql = "";
                                Fendetec.Application.conditionsql obj_cond = new Fendetec.Application.conditionsql();
                                obj_cond.db = obj_db;
                                obj_cond.loggedinuser = obj_loggedinuser;
                                // Each stored condition becomes one SQL predicate; cond_exttype is
                                // passed as the security type argument.
                                int_retval = obj_cond.getconditionsql(str_columnname, str_condition_type, str_condition_text, str_sectype, int_datatype1, "", "", out str_returnsql);
                                if (int_retval != 0)
                                {
                                    return int_retval;
                                }
                                obj_cond.Dispose();
                                obj_cond = null;
                                
                                // Any empty or unknown connector becomes "and", and "OR" is
                                // lowercased to "or".
                                if (str_condition_extend == null || str_condition_extend == "")
                                {
                                    str_condition_extend = "AND";
                                }
                                str_condition_extend = str_condition_extend.ToLower();
                                if (str_condition_extend != "and" && str_condition_extend != "or")
                                {
                                    str_condition_extend = "and";
                                }
                                // Conditions are chained with no inner parentheses, so SQL gives
                                // AND precedence: "a and b or c" is read as "(a and b) or c".
                                if (str_masterkey == "")
                                {
                                    str_masterkey = str_returnsql;
                                }
                                else
                                {
                                    str_masterkey = str_masterkey + " " + str_condition_extend + " " + str_returnsql;
                                }
                            }
                            // Each rule's chain is wrapped in parentheses and ORed with the
                            // earlier rules, so rules X and Y give "(X) or (Y)", and a record that
                            // matches any one rule passes.
                            if (str_masterkey != null && str_masterkey != "")
                            {
                                if (str_wheresql != "")
                                {
                                    str_wheresql += " or ";
                                }
                                str_wheresql = str_wheresql + "(" + str_masterkey + ")";
                            }
                        }
                        else
                        {

                            #region "generate the null masterkey"

                            // A rule with no condition rows is always true, which makes the whole
                            // OR true.
                            str_masterkey = "(1=1)";

                            if (str_masterkey != null && str_masterkey != "")
                            {
                                if (str_wheresql != "")
                                {
                                    str_wheresql += " or ";
                                }
                                str_wheresql = str_wheresql + "(" + str_masterkey + ")";
                            }

                            #endregion
                        }

                        // This can apply only on the first rule, when all of its conditions
                        // produced empty SQL; after any rule has been processed the filter is no
                        // longer empty.
                        if (str_wheresql == "" || str_wheresql == null)
                        {
                            str_wheresql = "(1=1)";
                        }

                        #endregion
                    }
                }
                // Reached with an empty filter only when there were no rule rows; (1<>1) is always
                // false, so no record passes.
                if (str_wheresql == "")
                {
                    str_wheresql = "(1<>1)";
                }
                str_status = str_wheresql;

                Fendetec.Application.placeholder obj_ph = new Fendetec.Application.placeholder();
                obj_ph.loggedinuser = this.loggedinuser;
                obj_ph.db = this.db;
                // The combined filter is passed through placeholder.formatsql, which writes its
                // output back into str_status.
                obj_ph.formatsql(str_status, out str_status);
                obj_ph.Dispose();
                obj_ph = null;

                // Success-path cleanup; nulling the references makes the finally block skip them,
                // while it still covers early returns and exceptions.
                if (obj_user != null)
                {
                    obj_user.Dispose();
                }
                obj_user = null;
                if (obj_ds != null)
                {
                    obj_ds.Dispose();
                }
                obj_ds = null;
                if (obj_ds_condition != null)
                {
                    obj_ds_condition.Dispose();
                }
                obj_ds_condition = null;

            }
            catch (Exception ex)
            {
                // The last condition query built is logged as context for the failure.
                obj_db.logerror(ex, "Fendetec.Forms.resolvesecurity.get_set_deny_conditionsql", str_mastersql);
                int_retval = -1;
                throw;
            }
            finally
            {
                if (obj_user != null)
                {
                    obj_user.Dispose();
                }
                obj_user = null;
                if (obj_ds != null)
                {
                    obj_ds.Dispose();
                }
                obj_ds = null;
                if (obj_ds_condition != null)
                {
                    obj_ds_condition.Dispose();
                }
                obj_ds_condition = null;
            }
            return int_retval;
        }

        #endregion


        #region "public functions"

        /// <summary>
        /// check rights for the various level of security access
        /// </summary>
        public int checkrights(string str_masterid, int int_securitytype, out bool bool_rights)
        {            
            int int_retval = -1;
            str_errormessage = "";
            bool_rights = false;
            try
            {
                string str_a;
                string str_count, str_condcool, str_generatedsql;
                string str_b, str_condsql="";
                // Escaped so the master id can sit inside a quoted literal.
                string str_safemasterid = (str_masterid ?? "").Replace("'", "''");
                string str_escformversionid = (str_formversionid ?? "").Replace("'", "''");

                #region "get parent alias"

                string str_parentaliasname = "";
                // This alias names the form_data_master join in both counts, so filter SQL that
                // refers to the top-level alias resolves.
                obj_db.GetSingleValue("select alias_name from " + obj_db.configdb + "form_tables " + obj_db.nolock + " where form_version_id='" + str_escformversionid + "' and node_parentid='0'", 0, out str_parentaliasname);
                #endregion

                #region "get the form table from the db"

                // The form version's table_name is the main data table, and the SQL uses it as its
                // own alias.
                int_retval = obj_db.GetSingleValue("select table_name from " + obj_db.configdb + "form_version form_version " + obj_db.nolock + " where  version_id='" + str_escformversionid + "'", 0, out str_b);
                if (int_retval != 0)
                {
                    return int_retval;
                }

                #endregion

                #region "child table and repeat table"

                // Every repeat table is left-joined on form_data_id and the tenant, so the
                // security filter can refer to its columns. For example, r1 and r2 add two joins.
                // A left outer join keeps main rows that have no repeat rows. The joins can repeat
                // rows, but only count > 0 is tested.
                int_retval=obj_db.GetDataSet("select repeat_tablename from "+obj_db.configdb+"form_repeatlink form_repeatlink " + obj_db.nolock + " where  form_version_id='" + str_escformversionid + "'", out obj_dataset);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int int_i = 0; int_i < obj_dataset.Tables[0].Rows.Count; int_i++)
                    {
                        str_a = obj_dataset.Tables[0].Rows[int_i][0].ToString();
                        str_condsql += "left outer join " + obj_db.datadb + str_a + " " + str_a + " " + obj_db.nolock + " on " + str_b + ".form_data_id=" + str_a + ".form_data_id and " + str_b + ".tenant_id='" + obj_db.tenantid + "' and " + str_b + ".tenant_id=" + str_a + ".tenant_id ";
                    }
                }                
                #endregion

                #region "master data"

                // The first count has no filter and no repeat joins; it only asks whether any data
                // row belongs to this master id for this tenant.
                str_count = "select count(*) from " + obj_db.datadb + str_b + " " + str_b + " " + obj_db.nolock + "  inner join " + obj_db.datadb + "form_data_master "+ str_parentaliasname+" " + obj_db.nolock + " on  "+str_parentaliasname+".master_id='" + str_safemasterid + "' and "+str_parentaliasname+".tenant_id='"+obj_db.tenantid+"' and "+str_parentaliasname+".form_data_id=" + str_b + ".form_data_id ";
                int_retval = obj_db.GetSingleValue(str_count, 0, out str_condcool);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                #endregion

                // Convert.ToInt32 throws on a non-numeric result, which is logged and rethrown.
                if (Convert.ToInt32(str_condcool) > 0)
                {
                    #region "generated the sql"

                    str_condcool = "";
                    // The same join as the first count, plus the repeat-table joins, so the filter
                    // can see every table of the form.
                    str_generatedsql = "select count(*) from " + obj_db.datadb + str_b + " " + str_b + " " + obj_db.nolock + " inner join " + obj_db.datadb + "form_data_master " + str_parentaliasname + " " + obj_db.nolock + " on  " + str_parentaliasname + ".master_id='" + str_safemasterid + "' and " + str_parentaliasname + ".tenant_id='" + obj_db.tenantid + "' and " + str_parentaliasname + ".form_data_id=" + str_b + ".form_data_id " + str_condsql;
                    int_retval = getconditionsql(int_securitytype, out str_condcool);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                    // With an empty filter the count runs without a WHERE clause.
                    if (str_condcool != "")
                    {
                        str_count = str_generatedsql + " where " + str_condcool;
                    }
                    else
                    {
                        str_count = str_generatedsql;
                    }
                    #endregion
                    int_retval = obj_db.GetSingleValue(str_count, 0, out str_condcool);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                    // One or more rows passing the filter grants the right.
                    if (Convert.ToInt32(str_condcool) > 0)
                    {
                        #region "check if any record is generated"

                        bool_rights = true;

                        #endregion
                    }
                    else
                    {
                        #region "record not generated we return false"

                        bool_rights = false;                        

                        #endregion
                    }
                }
                else
                {
                    #region "no master record found we return true"

                    // With no data rows for this master id the filter is never run, and the right
                    // is granted.
                    bool_rights = true;

                    #endregion
                }
                // Reached only when every query succeeded.
                int_retval = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.resolvesecurity.checkrights", "");
                int_retval = -1;
                throw;
            }
            return int_retval;                       
        }

        /// <summary>
        /// read check
        /// </summary>
        public int check_read(string str_masterid, out bool bool_check)
        {
            bool_check = false;
            int int_retval = -1;
            try
            {

                #region "get in the read mode form"

                // Security type 1 is used for reading; check_write, check_modify and check_delete
                // pass 2, 3 and 4.
                int_retval = checkrights(str_masterid, 1, out bool_check);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                #endregion

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.resolvesecurity.check_read", "");
                int_retval = -1;
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// write check
        /// </summary>
        public int check_write(string str_masterid, out bool bool_check)
        {
            bool_check = false;
            int int_retval = -1;
            try
            {
                #region "get records in the write mode"

                int_retval = checkrights(str_masterid,2,out bool_check);               
                if (int_retval != 0)
                {
                    return int_retval;
                }

                #endregion
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.resolvesecurity.check_write", "");
                int_retval = -1;
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// modify check
        /// </summary>
        public int check_modify(string str_masterid, out bool bool_check)
        {
            bool_check = false;
            int int_retval = -1;
            try
            {
                #region "get rights for modification"

                int_retval = checkrights(str_masterid, 3, out bool_check);               
                if (int_retval != 0)
                {
                    return int_retval;
                }

                #endregion
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.resolvesecurity.check_write", "");
                int_retval = -1;
                throw;
            }
            return int_retval;
        }
        /// <summary>
        /// delete check
        /// </summary>
        public int check_delete(string str_masterid, out bool bool_check)
        {
            bool_check = false;
            int int_retval = -1;
            try
            {
                #region "get rights for deletion"

                int_retval = checkrights(str_masterid, 4, out bool_check);
                if (int_retval != 0)
                {
                    return int_retval;
                }

                #endregion
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.resolvesecurity.check_delete", "");
                int_retval = -1;
                throw;
            }
            return int_retval;
        }
                
        /// <summary>
        /// admin check
        /// </summary>
        public int check_admin(string str_masterid, out bool bool_check)
        {
            bool_check = false;
            int int_retval = -1;
            try
            {
                #region "get records in the admin mode"

                // This passes type 4, the same value check_delete passes, so both methods return
                // the same result for the same master id.
                int_retval = checkrights(str_masterid, 4, out bool_check);
                if (int_retval != 0)
                {
                    return int_retval;
                }

                #endregion
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.resolvesecurity.check_admin", "");
                int_retval = -1;
                throw;
            }                       
            return int_retval;
        }


        #region check_create
        public int check_create(out bool bool_check)
        {
            string str_sql="";
            string str_tempsql="";
            string str_returnvalue;
            int int_value;
            int int_retval=-1;
            bool_check = false;
            Fendetec.Security.usermodules obj_user=new Fendetec.Security.usermodules();
            try
            {
                obj_user.db = obj_db;
                obj_user.loggedinuser = obj_loggedinuser;

                // Unlike the rule build above, this uses mode 1 with type and deny 0; the SQL it
                // returns must expose sec_deny and sec_type columns for the query below.
                int_retval = obj_user.formsecuritysql(1, 0,0, this.formversionid, obj_loggedinuser.user_kid, out str_tempsql);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                obj_user.Dispose();
                obj_user = null;

                // The query sums sec_deny over the sec_type=1 rows and keeps the group only when
                // that sum is 0. Rows with sec_deny 0 and 0 return "0", so the check passes. Rows
                // with 0 and 1 sum to 1, the group is dropped and no value comes back. No
                // sec_type=1 rows also returns no value.
                str_sql = "select sum(sec_deny),sec_type from( " + str_tempsql + ") as a where sec_type=1 group by sec_type having(sum(sec_deny))=0";
                int_retval = obj_db.GetSingleValue(str_sql, 0, out str_returnvalue);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                // A missing or non-numeric value leaves bool_check false.
                if (str_returnvalue != null && int.TryParse(str_returnvalue, out int_value) && int_value == 0)
                {
                    bool_check = true;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.resolvesecurity.check_create", "");
                int_retval = -1;
                throw;
            }
            finally
            {
                // Covers early returns and exceptions that happen before the explicit Dispose
                // above.
                if (obj_user != null)
                {
                    obj_user.Dispose();
                }
                obj_user = null;
            }
            return int_retval;
        }
        #endregion

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Only an explicit Dispose releases the repeat-table dataset; db and the user are just
        /// dereferenced, not disposed. The finalizer path does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    if (this.obj_dataset != null)
                    {
                        this.obj_dataset.Dispose();
                    }
                    this.obj_dataset = null;
                    this.obj_loggedinuser = null;
                    this.obj_db = null;
                    this.IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {

            Dispose(true);

            // Stops the finalizer from running once Dispose has already been called.
            GC.SuppressFinalize(this);
        }
        ~resolvesecurity()
        {

            Dispose(false);
        }
        #endregion

    }
}
