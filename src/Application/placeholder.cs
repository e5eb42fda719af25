/*
 * Expands brace-delimited tags in SQL text and assembly paths into concrete values taken from the
 * database settings, the logged-in user, date ranges, a caller-supplied table of tag values,
 * security conditions and the current HTTP request. A caller sets db, loggedinuser and optionally
 * variabletable, then calls formatsql, which runs each expansion pass in a fixed order and feeds
 * every pass the output of the one before. Each pass takes its input string and hands the
 * rewritten text back through an out parameter, returning 0 as its status. Security and role tags
 * call helper objects that are created, used and disposed within one call.
 */
using System;
using System.Collections;
using System.Globalization;
using Fendetec.Util;
using Fendetec.DMS;
using Fendetec.Forms;
using Fendetec.Security;
using System.Web;

namespace Fendetec.Application
{
    /// <summary>
    /// Holds the context needed for tag expansion. The db and loggedinuser properties must be set
    /// before formatting, since most passes read them.
    /// </summary>
    public class placeholder : IDisposable
    {
        /// <summary>
        /// Source of database names, connections, tenant id, locale, date format and server
        /// configuration; formatassemblypath and the date pass use it without a null check.
        /// </summary>
        private karomidb obj_db;
        private user obj_user;
        /// <summary>
        /// Optional tag-to-value map used by replacehashtable; when it stays null, that pass
        /// changes nothing.
        /// </summary>
        private Hashtable obj_table;
        private bool IsDisposed = false;
        /// <summary>
        /// Passed to dmssecurity.getallchildobjectsql when a DMS security tag is expanded; starts
        /// at 2 unless a caller changes it.
        /// </summary>
        private int int_dmsviewincludeid = 2;

        public placeholder()
        {
        }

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

        public int dmsviewincludeid
        {
            get { return int_dmsviewincludeid; }
            set { int_dmsviewincludeid = value; }
        }

        /// <summary>
        /// Write-only, so the table can be supplied but not read back through this class.
        /// </summary>
        public Hashtable variabletable
        {
            set { obj_table = value; }
        }

        /// <summary>
        /// Substitutes the server's enterprise directory for every {karomienterprise} occurrence
        /// and always returns 0; obj_db must be set, otherwise the call throws.
        /// </summary>
        public int formatassemblypath(string str_assemblypath, out string str_returnassemblypath)
        {
            str_returnassemblypath = "";

            str_returnassemblypath = str_assemblypath.Replace("{karomienterprise}", obj_db.serverconfig.karomienterprisedirectory());

            return 0;
        }

        /// <summary>
        /// The order of passes matters. User tags run first because {karomimyteam} inserts text
        /// that contains {userid}, which the same pass then fills. Request values (#name#) run
        /// last, so a value posted by the client is inserted only after every brace, date, role and
        /// $ tag has been resolved, and no earlier pass expands it again.
        /// </summary>
        public int formatsql(string str_sql, out string str_returnsql)
        {
            string str_parsedsql = "";

            str_returnsql = "";

            str_parsedsql = str_sql;

            //User Credentials
            formatusercredentials(str_parsedsql, out str_parsedsql);

            //DB Credentials
            formatdbcredentials(str_parsedsql, out str_parsedsql);

            //Date Credentials
            formatdatecredentials(str_parsedsql, out str_parsedsql);

            //format customvariables
            formatcustomvariables(str_parsedsql, out str_parsedsql);

            //Replace hashtable
            replacehashtable(str_parsedsql, out str_parsedsql);

            //get workflow role sql
            if (str_parsedsql.IndexOf("{getrolesql}") != -1)
            {
                // The role union SQL is only built when the tag is present, because building it
                // creates and disposes a usermodules object.
                string role_unionsql = "";

                //Get Role Union Sql
                wfrolesql(out role_unionsql);

                str_parsedsql = str_parsedsql.Replace("{getrolesql}", role_unionsql);
            }

            //replace security tags--$type_objectid$
            securityplaceholder(str_parsedsql, "$", "$", out str_parsedsql);

            //replace the value from request object--#UnitPrice#
            valueplaceholder(str_parsedsql, "#", "#", out str_parsedsql);

            // Every pass swallows or avoids its own errors, so this method always returns 0 with
            // whatever text the passes produced.
            str_returnsql = str_parsedsql;

            return 0;
        }

        public int formatcustomvariables(string str_sql, out string str_returnsql)
        {
            str_returnsql = str_sql;

            return 0;
        }

        /// <summary>
        /// Replaces every {key} occurrence with the ToString of its value for each entry in
        /// obj_table. For example, a key "region" with value "North" turns "where r='{region}'"
        /// into "where r='North'". Hashtable enumeration order is unspecified, so a value that
        /// itself contains another key's tag may or may not be expanded.
        /// </summary>
        public int replacehashtable(string str_sql, out string str_returnsql)
        {
            string str_parsedsql = "";

            str_returnsql = str_sql;

            str_parsedsql = str_sql;

            if (obj_table != null)
            {
                IDictionaryEnumerator en = obj_table.GetEnumerator();

                while (en.MoveNext())
                {
                    string str_key = en.Key.ToString();

                    string str_value = en.Value.ToString();

                    //replace the tag with the value attached to it
                    //str_key is the tag being replaced
                    str_parsedsql = str_parsedsql.Replace("{" + str_key + "}", str_value);
                }

                en = null;
            }

            //return the tag replaced string
            str_returnsql = str_parsedsql;

            return 0;
        }

        /// <summary>
        /// Fills user and tenant tags, then resolves each {internal_type.column} tag to a subquery.
        /// With no logged-in user, the text is returned unchanged. Any exception is logged, and the
        /// text rewritten up to that point is returned.
        /// </summary>
        private int formatusercredentials(string str_sql, out string str_returnsql)
        {
            str_returnsql = str_sql;

            try
            {
                if (obj_user == null)
                {
                    return 0;
                }

                // Must come before the {userid} replacement, because the inserted team subquery
                // carries a '{userid}' tag that the next line fills. The {portaldb} tags it
                // inserts are not resolved in this method.
                str_returnsql = str_returnsql.Replace("{karomimyteam}", "(select b.user_kid from {portaldb}portal_nodeusers portal_nodeusers inner join {portaldb}portal_roles portal_roles on portal_nodeusers.user_kid='{userid}' and portal_nodeusers.node_id=portal_roles.node_id inner join {portaldb}portal_roles a on a.lid >= portal_roles.lid and a.rid <= portal_roles.rid inner join {portaldb}portal_nodeusers b on a.node_id=b.node_id)");

                str_returnsql = str_returnsql.Replace("{userid}", obj_user.user_kid.ToString());
                str_returnsql = str_returnsql.Replace("{ntprofile}", obj_user.nt_profile.ToString());
                str_returnsql = str_returnsql.Replace("{fullname}", obj_user.lastname.ToString());
                str_returnsql = str_returnsql.Replace("{tenantid}", obj_db.tenantid.ToString());

                //Internal User tag
                string str_document = "";
                string str_documentsql = "";
                string str_tag = "";

                // Searches again from the start after each replacement. Replace removes every copy
                // of the same tag at once, so duplicate tags are handled in one round.
                int int_documentid = str_returnsql.IndexOf("{internal_");

                while (int_documentid >= 0)
                {
                    int int_enddocumentid = str_returnsql.IndexOf("}", int_documentid);

                    // An {internal_ with no closing brace ends the loop and leaves that text as it
                    // is.
                    if (int_enddocumentid <= 0)
                    {
                        int_documentid = -1;
                    }
                    else
                    {
                        str_documentsql = "''";

                        str_document = str_returnsql.Substring(int_documentid, (int_enddocumentid - int_documentid) + 1);
                        str_tag = str_document.Replace("{internal_", "");
                        str_tag = str_tag.Replace("}", "");

                        string str_objecttype = "";

                        // The object type is the part before the first dot, so "{internal_abc.x}"
                        // gives "abc". A tag without a dot makes Substring throw, and the catch
                        // below ends the pass.
                        str_objecttype = str_tag.Substring(0, str_tag.IndexOf("."));

                        if (str_objecttype != "")
                        {
                            usermodules obj_module = new usermodules();

                            obj_module.loggedinuser = obj_user;
                            obj_module.db = obj_db;
                            obj_module.load(str_objecttype);

                            // When no module of that type exists, the tag becomes '' (an empty SQL
                            // string literal) instead of a subquery.
                            if (obj_module.ifexists == true)
                            {
                                str_documentsql = "select " + obj_module.columnprimary + " from " + obj_db.configdb + obj_module.usertable + " " + obj_db.nolock + " where user_kid='" + obj_user.user_kid + "'";
                            }

                            obj_module.Dispose();
                            obj_module = null;
                        }

                        str_returnsql = str_returnsql.Replace(str_document, str_documentsql);

                        int_documentid = str_returnsql.IndexOf("{internal_");
                    }
                }
            }
            catch (Exception ee)
            {
                errorlogger.logerror(ee);
            }

            return 0;
        }

        /// <summary>
        /// Replaces database names, connections, alias, lock hint, web address and default
        /// thumbnail id from obj_db. With no db, the text is returned unchanged; on an exception,
        /// the replacements done so far are kept and the error is logged.
        /// </summary>
        public int formatdbcredentials(string str_sql, out string str_returnsql)
        {
            str_returnsql = str_sql;
            try
            {
                if (obj_db == null)
                {
                    return 0;
                }

                str_returnsql = str_returnsql.Replace("{weburi}", obj_db.serverconfig.website.ToString());
                str_returnsql = str_returnsql.Replace("{defaultdb}", obj_db.defaultdb.ToString());
                str_returnsql = str_returnsql.Replace("{datadb}", obj_db.datadb.ToString());
                str_returnsql = str_returnsql.Replace("{configdb}", obj_db.configdb.ToString());
                str_returnsql = str_returnsql.Replace("{sessiondb}", obj_db.sessiondb.ToString());
                str_returnsql = str_returnsql.Replace("{logdb}", obj_db.logdb.ToString());
                str_returnsql = str_returnsql.Replace("{sessionconn}", obj_db.sessionconn.ToString());
                str_returnsql = str_returnsql.Replace("{dataconn}", obj_db.dataconn.ToString());
                str_returnsql = str_returnsql.Replace("{dbalias}", obj_db.dbalias.ToString());
                str_returnsql = str_returnsql.Replace("{dblock}", obj_db.dblock.ToString());
                str_returnsql = str_returnsql.Replace("{defaultthumbid}", obj_db.serverconfig.thumbnail_grid.ToString());
            }
            catch (Exception ee)
            {
                errorlogger.logerror(ee);
            }

            return 0;
        }

        /// <summary>
        /// Replaces one date tag with a SQL comparison fragment built from the range that
        /// glbfunctions.getfromtodate returns for that tag under the db locale. Both ends are
        /// formatted with the db date format and the user's culture, so obj_user must be set. On
        /// error, the input comes back unchanged after logging.
        /// </summary>
        private string getformmateddate(string str_sql, string str_holder)
        {
            string str_fromdate;
            string str_todate;

            string str_dateextension = "";

            DateTime dtefrom;
            DateTime dteto;

            string str_sqldate = str_sql;

            try
            {
                //Get Date Range
                if (str_sqldate.IndexOf(str_holder) > 0)
                {
                    glbfunctions.getfromtodate(str_holder, obj_db.locale, out dtefrom, out dteto);

                    date.systemtodb(dtefrom, obj_db.DbDateFormat, obj_user.userculture, out str_fromdate);
                    date.systemtodb(dteto, obj_db.DbDateFormat, obj_user.userculture, out str_todate);

                    // The two open-ended tags use only one end of the range: {lessthantoday}
                    // becomes " <= 'to'" and {greaterthantoday} becomes " >= 'from'".
                    if (str_holder == "{lessthantoday}" || str_holder == "{greaterthantoday}")
                    {
                        if (str_holder == "{lessthantoday}")
                        {
                            str_dateextension = " <= '" + str_todate + "'";
                        }
                        else if (str_holder == "{greaterthantoday}")
                        {
                            str_dateextension = " >= '" + str_fromdate + "'";
                        }

                        str_sqldate = str_sqldate.Replace(str_holder, str_dateextension);
                    }
                    else
                    {
                        // Other tags become a closed range; for example, "where d{datelast7}"
                        // turns into "where d between 'from' and 'to'", using the formatted
                        // bounds.
                        str_dateextension = " between '" + str_fromdate + "' and '" + str_todate + "'";

                        str_sqldate = str_sqldate.Replace(str_holder, str_dateextension);
                    }
                }
            }
            catch (Exception ee)
            {
                errorlogger.logerror(ee);
            }

            return str_sqldate;
        }

        /// <summary>
        /// Runs the date replacement once for each supported tag name. The tags are distinct
        /// strings, so the order of these calls does not change the result.
        /// </summary>
        public int formatdatecredentials(string str_sql, out string str_returnsql)
        {
            string str_parsedsql = "";

            str_parsedsql = str_sql;

            str_parsedsql = getformmateddate(str_parsedsql, "{datecurrent}");
            str_parsedsql = getformmateddate(str_parsedsql, "{dateyesterday}");
            str_parsedsql = getformmateddate(str_parsedsql, "{datetommorow}");
            str_parsedsql = getformmateddate(str_parsedsql, "{datelast7}");
            str_parsedsql = getformmateddate(str_parsedsql, "{datelast30}");
            str_parsedsql = getformmateddate(str_parsedsql, "{datelast60}");
            str_parsedsql = getformmateddate(str_parsedsql, "{datelast90}");
            str_parsedsql = getformmateddate(str_parsedsql, "{datelast120}");
            str_parsedsql = getformmateddate(str_parsedsql, "{datenext7}");
            str_parsedsql = getformmateddate(str_parsedsql, "{datenext30}");
            str_parsedsql = getformmateddate(str_parsedsql, "{datenext60}");
            str_parsedsql = getformmateddate(str_parsedsql, "{datenext90}");
            str_parsedsql = getformmateddate(str_parsedsql, "{datenext120}");
            str_parsedsql = getformmateddate(str_parsedsql, "{lessthantoday}");
            str_parsedsql = getformmateddate(str_parsedsql, "{greaterthantoday}");

            str_returnsql = str_parsedsql;

            return 0;
        }

        /// <summary>
        ///  tag  $type_objectid$
        /// </summary>
        private int securityplaceholder(string str_query, string VariableTagBegin, string VariableTagEnd, out string str_parsedblock)
        {
            // Expands each $type_objectid$ tag into a security condition from getobjectsecurity,
            // stopping early on a nonzero result or after 22 replacements.
            str_parsedblock = str_query;
            string str_tagvalue;
            string str_sql = "";
            int startindex = 0;
            int endindex = 0;
            int count = 0;
            int resultvalue = 0;

            // An unmatched opening $ ends the pass with the text as it stands. Replace swaps every
            // copy of the same tag, so repeated tags are resolved together.
            while ((startindex = str_parsedblock.IndexOf(VariableTagBegin, startindex)) != -1)
            {
                endindex = str_parsedblock.IndexOf(VariableTagEnd, startindex + VariableTagBegin.Length);
                if (endindex == -1)
                    return resultvalue;

                str_tagvalue = str_parsedblock.Substring(startindex + VariableTagBegin.Length,
                    endindex - startindex - VariableTagBegin.Length);

                resultvalue = getobjectsecurity(str_tagvalue, out str_sql);

                if (resultvalue != 0)
                    return resultvalue;

                str_parsedblock = str_parsedblock.Replace(VariableTagBegin + str_tagvalue + VariableTagEnd, str_sql);

                if (count > 20)
                    return resultvalue;

                count++;
            }
            return resultvalue;
        }

        /// <summary>
        /// Splits the tag at its first underscore into type and object id; for example, "2_55"
        /// yields type "2" and id "55" and goes to the DMS branch. A tag without an underscore, a
        /// type matched by neither branch, or an empty condition from a helper yields "1=1", a
        /// condition true for every row. This method always returns 0.
        /// </summary>
        private int getobjectsecurity(string str_tagvalue, out string str_sql)
        {
            int pos;
            string str_objectid = "";
            string str_type = "";
            str_sql = "";

            int returnvalue = 0;

            pos = str_tagvalue.IndexOf("_");

            if (pos != -1)
            {
                str_type = str_tagvalue.Substring(0, pos);
                str_objectid = str_tagvalue.Substring(pos + 1, str_tagvalue.Length - pos - 1);
            }

            if (str_type == "1702" || str_type == "17")
            {
                //Forms
                formsecuritysql(str_objectid, out str_sql);
            }
            else if (str_type == "2001" || str_type == "2")
            {
                //DMS
                dmssecuritysql(str_objectid, out str_sql);
            }

            if (str_sql == "")
            {
                str_sql = "1=1";
            }

            return returnvalue;
        }

        /// <summary>
        /// Fills the role union SQL through a short-lived usermodules object bound to the current
        /// db and user.
        /// </summary>
        private int wfrolesql(out string str_returnsql)
        {
            int int_returnvalue = -1;

            usermodules obj_usermodule = new usermodules();

            obj_usermodule.db = obj_db;
            obj_usermodule.loggedinuser = obj_user;
            obj_usermodule.wf_role_unionsql(out str_returnsql);
            obj_usermodule.Dispose();

            return int_returnvalue;
        }

        /// <summary>
        /// Asks resolvesecurity for the condition SQL of the given form version id, passing 1 as
        /// the first argument, and returns its status.
        /// </summary>
        private int formsecuritysql(string str_objectid, out string str_conditionsql)
        {
            str_conditionsql = "";
            int int_returnvalue = -1;

            resolvesecurity obj_resolvesecurity = new resolvesecurity();

            obj_resolvesecurity.db = obj_db;
            obj_resolvesecurity.loggedinuser = obj_user;
            obj_resolvesecurity.formversionid = str_objectid;
            int_returnvalue = obj_resolvesecurity.getconditionsql(1, out str_conditionsql);
            obj_resolvesecurity.Dispose();

            return int_returnvalue;
        }

        /// <summary>
        /// Gets the SQL listing accessible child objects of the repository under dmsviewincludeid,
        /// then wraps it in a condition on kb_repository and kb_file. For example, id 55 gives "
        /// (kb_repository.repository_id='55' and kb_file.fileid in (child sql))".
        /// </summary>
        private int dmssecuritysql(string str_objectid, out string str_conditionsql)
        {
            string str_child = "";
            str_conditionsql = "";
            int int_returnvalue = -1;

            dmssecurity obj_security = new dmssecurity();

            obj_security.db = obj_db;
            obj_security.loggedinuser = obj_user;
            int_returnvalue = obj_security.getallchildobjectsql(dmsviewincludeid, str_objectid, out str_child);
            obj_security.Dispose();

            str_conditionsql = " (kb_repository.repository_id='" + str_objectid + "' and kb_file.fileid in (" + str_child + "))";

            return int_returnvalue;
        }

        /// <summary>
        /// Replaces each #name# tag with the named request field, but only inside a web request. It
        /// stops after 22 replacements, on an unmatched #, or on a nonzero status from gettagvalue.
        /// </summary>
        private int valueplaceholder(string str_query, string VariableTagBegin, string VariableTagEnd, out string str_parsedblock)
        {
            str_parsedblock = str_query;
            string str_tagvalue;
            string str_sql = "";
            int startindex = 0;
            int endindex = 0;
            int count = 0;
            int resultvalue = 0;

            //value tag #
            //#inputname# -- simple value part of the request object
            if (HttpContext.Current != null)
            {
                while ((startindex = str_parsedblock.IndexOf(VariableTagBegin, startindex)) != -1)
                {
                    endindex = str_parsedblock.IndexOf(VariableTagEnd, startindex + VariableTagBegin.Length);
                    if (endindex == -1)
                        return resultvalue;

                    str_tagvalue = str_parsedblock.Substring(startindex + VariableTagBegin.Length,
                        endindex - startindex - VariableTagBegin.Length);

                    resultvalue = gettagvalue(str_tagvalue, out str_sql);
                    if (resultvalue != 0)
                        return resultvalue;

                    // An odd number of quotes before the tag puts it inside a string literal.
                    bool bln_quoted = str_parsedblock.Substring(0, startindex).Split('\'').Length % 2 == 0;
                    decimal dec_value;
                    // Outside a string literal, a value that does not parse as an
                    // invariant-culture number, including an empty one, becomes NULL. For example,
                    // "price=#p#" with p="12.5" gives "price=12.5", while p="abc" gives
                    // "price=NULL".
                    if (!bln_quoted && !decimal.TryParse(str_sql, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out dec_value))
                    {
                        str_sql = "NULL";
                    }

                    // Doubling single quotes keeps a value inside its literal: "name='#n#'" with
                    // n="O'Neil" becomes "name='O''Neil'".
                    str_sql = str_sql.Replace("'", "''");
                    // Splices the value in at this tag's position only, unlike the $ pass, so each
                    // occurrence is read and checked separately.
                    str_parsedblock = str_parsedblock.Substring(0, startindex) + str_sql + str_parsedblock.Substring(endindex + VariableTagEnd.Length);

                    if (count > 20)
                        return resultvalue;

                    count++;
                }
            }
            return resultvalue;
        }

        /// <summary>
        /// Reads the named value from the posted form, falling back to the query string when the
        /// form value is missing or empty. An empty name, or a name absent from both, gives "".
        /// HttpContext.Current must be non-null, which valueplaceholder checks before calling.
        /// </summary>
        private int gettagvalue(string str_tagname, out string str_tagvalue)
        {
            str_tagvalue = "";

            if ((str_tagname != "") && (str_tagname != null))
            {
                str_tagvalue = HttpContext.Current.Request.Form[str_tagname];

                if (str_tagvalue == null)
                {
                    str_tagvalue = "";
                }

                if (str_tagvalue == "")
                {
                    str_tagvalue = HttpContext.Current.Request.QueryString[str_tagname];
                }

                if (str_tagvalue == null)
                {
                    str_tagvalue = "";
                }
            }

            return 0;
        }

        /// <summary>
        /// Drops the references to the table, user and db on an explicit dispose. It disposes none
        /// of them, because they are owned by the caller.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_table = null;
                    obj_user = null;
                    obj_db = null;

                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Calls Dispose(false), which changes nothing, since there are no unmanaged resources to
        /// release here.
        /// </summary>
        ~placeholder()
        {
            Dispose(false);
        }
    }
}
