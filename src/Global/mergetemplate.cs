/*
 * Fills a text template for one record by replacing {tag} placeholders, taking values either from
 * an XML model document (xmlreplace) or from the first row of a DataSet (dsreplace). Each entry
 * point first runs its own link pass, which walks a parameter table of tag names and display types
 * and rewrites matching placeholders as view links, raw values or formatted values. It then hands
 * the partly filled template to a TemplateParser for the remaining substitution. Lookup helpers
 * return an empty string instead of throwing, and every method logs and swallows its own
 * exceptions. The user and reviewuseremail properties feed only the XML parser, so set them before
 * xmlreplace.
 */
using System;
using System.Data;
using System.Xml;

using Fendetec.Util;
using Fendetec.Security;


namespace Fendetec.Global
{
    /// <summary>
    /// Holds per-call settings for a merge; an instance can be reused for several merges, since
    /// neither replace method changes its fields.
    /// </summary>
    public class mergetemplate: IDisposable
    {
        private string str_objectid = "";
        private string str_objecttype = "";
        /// <summary>
        /// Passed to the XML parser as its user; dropped by Dispose.
        /// </summary>
        private user obj_user;
        /// <summary>
        /// Passed to the XML parser on each xmlreplace call; the DataSet path does not read it.
        /// </summary>
        private string str_reviewuseremail = "";
        /// <summary>
        /// Set only by an explicit Dispose, so later Dispose calls do nothing.
        /// </summary>
        private bool IsDisposed;


        //constructors
        public mergetemplate()
        {
        }

        //properties
        public string objectid
        {
            get { return str_objectid; }
            set { str_objectid = value; }
        }
        public user user
        {
            get { return obj_user; }
            set { obj_user = value; }
        }
        public string objecttype
        {
            get { return str_objecttype; }
            set { str_objecttype = value; }
        }
        public string reviewuseremail
        {
            get { return str_reviewuseremail; }
            set { str_reviewuseremail = value; }
        }


        //methods
        public void xmlreplace(ref karomidb obj_db, DataSet obj_parameterds, string str_xmldata, string str_template, out string str_replaced)
        {
            // The output is cleared first, so an exception thrown before Parse returns leaves the
            // caller with an empty string. The template is copied because the link pass rewrites
            // its argument through ref.
            str_replaced = "";
            string str_tempstring = str_template;
            try
            {
                XmlDocument obj_document = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities referenced by
                // the data. Malformed XML throws, and the catch below leaves an empty result.
                obj_document.XmlResolver = null;
                obj_document.LoadXml(str_xmldata);
                str_replaced = "";
                // Must run before SetTemplate, because the parser receives the already rewritten
                // string; placeholders replaced here reach the parser as plain text.
                xmlreplacelinks(obj_db.serverconfig.website, obj_db.serverconfig.virtualfolderpath, ref obj_parameterds, ref obj_document, ref str_tempstring, ref obj_db);

                // Every property is assigned before SetTemplate, ParseBlock and Parse run. The
                // server settings come from the same db object the link pass used, so links and
                // parsed content share one base address.
                TemplateParser.xmlmodelparser obj_parser = new TemplateParser.xmlmodelparser(obj_document);
                obj_parser.db = obj_db;
                obj_parser.user = obj_user;
                obj_parser.reviewuseremail = str_reviewuseremail;
                obj_parser.virtualfolder = obj_db.serverconfig.virtualfolderpath;
                obj_parser.webserver = obj_db.serverconfig.website;
                obj_parser.SetTemplate(str_tempstring);
                obj_parser.ParseBlock();
                str_replaced = obj_parser.Parse();
                obj_parser.Dispose();
                obj_parser = null;
                obj_document = null;
            }
            catch (Exception e)
            {
                // The caller cannot tell a failed merge from an empty template, because both end
                // with an empty or partial output.
                errorlogger.logerror(e);
            }
        }
        /// <summary>
        /// Does the same job as xmlreplace, but values come from the first row of obj_dataset. Only
        /// the link pass uses obj_db, for the website, folder and company id. The DatasetParser is
        /// given just the DataSet, so user and reviewuseremail have no effect here.
        /// </summary>
        public void dsreplace(ref karomidb obj_db, DataSet obj_parameterds, DataSet obj_dataset, string str_template, out string str_replaced)
        {
            str_replaced = "";
            string str_tempstring = str_template;
            try
            {
                
                str_replaced = "";
                dsreplacelinks(obj_db.serverconfig.website, obj_db.serverconfig.virtualfolderpath, ref obj_parameterds, ref obj_dataset, ref str_tempstring, ref obj_db);

                // The parser reads the same DataSet the link pass used, so placeholders the link
                // pass left alone are resolved from the same row.
                TemplateParser.DatasetParser obj_parser = new TemplateParser.DatasetParser(obj_dataset);
                obj_parser.SetTemplate(str_tempstring);
                obj_parser.ParseBlock();
                str_replaced = obj_parser.Parse();
                obj_parser = null;
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
            }
        }
        #region "disposing"
        /// <summary>
        /// Works only when called with true. The finalizer passes false, which neither clears the
        /// user nor sets IsDisposed.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                { 
                    obj_user = null;
                    IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // Take object off the finalization queue 
            // and prevent finalization code from 
            // executing a second time.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Rewrites the template for each row of the first parameter table. Column 0 holds the tag
        /// name and display_type holds an integer. For example, a row ("doc", 18) with website W,
        /// folder F, company id 5 and a data value of 77 turns every {doc} into an anchor whose
        /// href is W + F + the viewdoc path, with companyid=5 and oid=77.
        /// </summary>
        private void dsreplacelinks(string str_weburi, string str_virtualfolder, ref DataSet obj_parameterds, ref DataSet obj_datads, ref string str_template, ref karomidb obj_db)
        {
            try
            {
                string str_url = "";
                string str_parm1value = "";

                // A null parameter DataSet or an empty first table leaves the template unchanged.
                // A DataSet with no tables throws, and the catch logs it.
                if (obj_parameterds != null && obj_parameterds.Tables[0].Rows.Count > 0)//Updating all the signature link placeholder
                {
                    for (int int_rowno = 0; int_rowno < obj_parameterds.Tables[0].Rows.Count; int_rowno++)//loop through all the tags and replace
                    {
                        string str_tagname = obj_parameterds.Tables[0].Rows[int_rowno][0].ToString();//Getting Tag name
                        // A missing or non-numeric display_type throws. The catch then abandons
                        // the remaining rows, but the template keeps the replacements already
                        // made, because it is passed by ref.
                        int int_displaytype = int.Parse(obj_parameterds.Tables[0].Rows[int_rowno]["display_type"].ToString());

                        // Types 18 and 20 produce identical anchor markup; the looked-up value
                        // becomes the oid query value.
                        if (int_displaytype == 18)
                        {//DataType 18, i.e.is Clickable Signature
                            str_parm1value = dsgetparamvalue(obj_datads, str_tagname);
                            str_url = str_weburi + str_virtualfolder + "/dms/filemanager/file/viewdoc.aspx?kid=LOGIN&companyid=" + obj_db.companyid + "&oid=" + str_parm1value + "&otype=2002";
                            // String.Replace rewrites every occurrence of the placeholder. A value
                            // that was not found still yields a link, with an empty oid.
                            str_template = str_template.Replace("{" + str_tagname + "}", "<a href=\"" + str_url + "\">Link</a>");
                        }
                        else if (int_displaytype == 20)
                        {//DataType 20, i.e is maped as Download Link
                            str_parm1value = dsgetparamvalue(obj_datads, str_tagname);
                            str_url = str_weburi + str_virtualfolder + "/dms/filemanager/file/viewdoc.aspx?kid=LOGIN&companyid=" + obj_db.companyid + "&oid=" + str_parm1value + "&otype=2002";
                            str_template = str_template.Replace("{" + str_tagname + "}", "<a href=\"" + str_url + "\">Link</a>");
                        }
                        else if (int_displaytype == 19)
                        {//DataType 19, i.e is URL Type
                            // The raw value replaces the placeholder unchanged and unescaped; an
                            // unknown column yields an empty replacement.
                            str_parm1value = dsgetparamvalue(obj_datads, str_tagname);
                            str_template = str_template.Replace("{" + str_tagname + "}", str_parm1value);
                        }
                        else
                        {
                            str_parm1value = dsgetparamvalue(obj_datads, str_tagname);
                            string str_result = "";
                            bool isupdated = false;
                            // formatdata reports through isupdated whether it handled this display
                            // type. When it did not, the placeholder stays in the template for the
                            // parser to fill later.
                            str_result = objects.formatdata(str_parm1value, int_displaytype, out isupdated);
                            if (isupdated == true)
                            {
                                str_template = str_template.Replace("{" + str_tagname + "}", str_result);
                            }
                        }
                    }
                }

            }
            catch (Exception e)
            {
                errorlogger.logerror(e, str_template);
            }
        }
        /// <summary>
        /// A null or empty tag name returns an empty string without touching the DataSet.
        /// </summary>
        private string dsgetparamvalue(DataSet obj_ds, string str_parameter)
        {
            string str_parm1value = "";

            try
            {
                if (str_parameter != "" && str_parameter != null)
                {
                    str_parm1value = getvalue(obj_ds, str_parameter);
                }
            }
            catch (Exception e)
            {
                errorlogger.logerror(e, str_parameter);
            }
            return str_parm1value;
        }
        /// <summary>
        /// Reads only row 0 of the first table and uses the tag name directly as a column name. For
        /// example, tag "amount" returns Rows[0]["amount"] as a string, and DBNull becomes an empty
        /// string.
        /// </summary>
        private string getvalue(DataSet obj_ds, string str_fieldname)
        {
            string str_value = "";
            int int_ordinal = 0;

            try
            {
                // Short-circuit order means the column check runs only when a first row exists, so
                // an empty table returns an empty string without logging.
                if (obj_ds != null && obj_ds.Tables[0].Rows.Count > 0 && checkcolumnexist(obj_ds, str_fieldname, out int_ordinal))
                {
                    str_value = obj_ds.Tables[0].Rows[0][int_ordinal].ToString();
                }
            }
            catch (Exception e)
            {
                errorlogger.logerror(e, " Fendetec.Global.DatasetParser - Error while getting value column " + str_fieldname);
            }
            return str_value;
        }
        /// <summary>
        /// Columns[name] returns null for an unknown name, so reading Ordinal throws. The catch
        /// logs the error and returns false, with the ordinal left at -1. As a result, every
        /// placeholder that has no matching column writes an error log entry.
        /// </summary>
        private bool checkcolumnexist(DataSet obj_ds, string str_fieldname, out int int_ordinal)
        {
            int_ordinal = -1;
            bool IsColExists = false;
            try
            {
                int_ordinal = obj_ds.Tables[0].Columns[str_fieldname].Ordinal;
                if (int_ordinal >= 0)
                {
                    IsColExists = true;
                }
            }
            catch (Exception e)
            {
                errorlogger.logerror(e, " Fendetec.Global.DatasetParser - Error while checking column exist " + str_fieldname);
            }
            return IsColExists;
        }
        /// <summary>
        /// Mirrors dsreplacelinks line for line, except that each value is read from the XML model
        /// through xmlgetparamvalue.
        /// </summary>
        private void xmlreplacelinks(string str_weburi, string str_virtualfolder, ref DataSet obj_parameterds, ref XmlDocument obj_xmldocument, ref string str_template,ref karomidb obj_db)
        {
            try
            {
                string str_url = "";
                string str_parm1value = "";

                if (obj_parameterds != null && obj_parameterds.Tables[0].Rows.Count > 0)//Updating all the signature link placeholder
                {
                    for (int int_rowno = 0; int_rowno < obj_parameterds.Tables[0].Rows.Count; int_rowno++)//loop through all the tags and replace
                    {
                        string str_tagname = obj_parameterds.Tables[0].Rows[int_rowno][0].ToString();//Getting Tag name
                        int int_displaytype = int.Parse(obj_parameterds.Tables[0].Rows[int_rowno]["display_type"].ToString());

                        if (int_displaytype == 18)
                        {//DataType 18, i.e.is Clickable Signature
                            str_parm1value = xmlgetparamvalue(ref obj_xmldocument, str_tagname);
                            str_url = str_weburi + str_virtualfolder + "/dms/filemanager/file/viewdoc.aspx?kid=LOGIN&companyid=" + obj_db.companyid + "&oid=" + str_parm1value + "&otype=2002";
                            str_template = str_template.Replace("{" + str_tagname + "}", "<a href=\"" + str_url + "\">Link</a>");
                        }
                        else if (int_displaytype == 20)
                        {//DataType 20, i.e is maped as Download Link
                            str_parm1value = xmlgetparamvalue(ref obj_xmldocument, str_tagname);
                            str_url = str_weburi + str_virtualfolder + "/dms/filemanager/file/viewdoc.aspx?kid=LOGIN&companyid=" + obj_db.companyid + "&oid=" + str_parm1value + "&otype=2002";
                            str_template = str_template.Replace("{" + str_tagname + "}", "<a href=\"" + str_url + "\">Link</a>");
                        }
                        else if (int_displaytype == 19)
                        {//DataType 19, i.e is URL Type
                            str_parm1value = xmlgetparamvalue(ref obj_xmldocument, str_tagname);
                            str_template = str_template.Replace("{" + str_tagname + "}", str_parm1value);
                        }
                        else
                        {
                            str_parm1value = xmlgetparamvalue(ref obj_xmldocument, str_tagname);
                            string str_result = "";
                            bool isupdated = false;
                            str_result = objects.formatdata(str_parm1value, int_displaytype, out isupdated);
                            if (isupdated == true)
                            {
                                str_template = str_template.Replace("{" + str_tagname + "}", str_result);
                            }
                        }
                    }
                }

            }
            catch (Exception e)
            {
                errorlogger.logerror(e, str_template);
            }
        }
        private string xmlgetparamvalue(ref XmlDocument obj_document, string str_fieldname)
        {
            string str_instanceid = "";
            string str_rowvalue = "";
            string str_columnname = "";
            string str_returnvalue = "";
            XmlNodeList obj_list = null;

            try
            {
                if (str_fieldname != "" && str_fieldname != null)
                {
                    string[] strs = str_fieldname.Split('.');
                    if (strs != null)
                    {
                        if (strs.Length == 2)
                        {
                            str_instanceid = strs[0];
                            str_columnname = strs[1];
                            xmlutil.getnodelist(null, obj_document, "/model/instance[@id='" + str_instanceid + "']/" + str_columnname, out obj_list);
                        }
                        else if (strs.Length == 3)
                        {
                            str_instanceid = strs[0];
                            str_rowvalue = strs[1];
                            str_columnname = strs[2];
                            xmlutil.getnodelist(null, obj_document, "/model/instance[@id='" + str_instanceid + "']/" + str_rowvalue + "/row/" + str_columnname, out obj_list);
                        }
                        if (obj_list != null && obj_list.Count > 0)
                        {
                            // Only the first matching node counts, so for a repeated row element
                            // the value comes from the first row. InnerText includes the text of
                            // all child elements.
                            str_returnvalue = obj_list[0].InnerText;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                errorlogger.logerror(e, str_fieldname);
            }
            return str_returnvalue;
        }
        /// <summary>
        /// Calls Dispose(false), which does nothing.
        /// </summary>
        ~mergetemplate()
        {
            Dispose(false);
        }
        #endregion
    }
}
