/*
 * Loads one form-preview record, joined with its creator's portal_user row, into a private DataSet
 * and turns it into a stored document. The caller sets db and loggedinuser, fills the record
 * through load or datarow, and then calls invoke, which branches on previewtype. Type 1 merges XML
 * into the stored HTML, writes it to a temporary folder and converts it to PDF with wkhtmltopdf.
 * Type 3 calls an external web service and takes its text output. Either result goes through
 * UploadFile, which finds or rebuilds the user's System folder in the DMS, picks the folder's
 * default content type, and adds and checks in the file inside one transaction.
 */
using System;
using System.Data;

namespace Fendetec.Application
{
    public class clientpreviewform : IDisposable
    {
        Fendetec.Util.karomidb obj_db = null;
        Fendetec.Security.user obj_loggedinuser = null;
        /// <summary>
        /// Holds the single preview row that every getter reads; it is null until load or datarow
        /// runs, and each later call replaces it.
        /// </summary>
        DataSet obj_dataset = null;
        /// <summary>
        /// Set only by Dispose(true), so the DataSet is disposed at most once.
        /// </summary>
        private bool IsDisposed; 

        public Fendetec.Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }
        public Fendetec.Security.user loggedinuser
        {
            get { return obj_loggedinuser; }
            set { obj_loggedinuser = value; }
        }
        /// <summary>
        /// Clone copies only the schema of the parent set, and ImportRow then adds just obj_row, so
        /// the getters see it as row 0. The parent's first table must list its columns in
        /// selectedcolumns order, because every getter reads by position.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        public clientpreviewform()
        { 
        }
        #region Properties
        public string selectedcolumns
        {
            get
            {
                string str_selectionlist = string.Empty;
                // This order fixes the ordinals used by the getters: 0 preview_name, 1 preview_id,
                // 2 preview_type, 5 the joined user_lastname, 7 html_source, 10 webservice_id and
                // 11 preview_extension. Inserting or moving a column shifts every later getter.
                str_selectionlist = "preview_name,preview_id,preview_type,"
                + "form_version_id,created_by,portal_user.user_lastname,"
                + "created_date,html_source,typename,assemblypath,"
                + "webservice_id,preview_extension ";
                return str_selectionlist;
            }
        }
        #endregion
        /// <summary>
        /// Replaces obj_dataset with the query result and returns GetDataSet's status. If building
        /// or running the query throws, it logs the error with the SQL text and returns -1.
        /// </summary>
        public int load(string str_previewid)
        {
            string str_sql = "";
            int tint_status = -1;
            try
            {
                // Quotes in the id are doubled before it goes into the literal, so O'1 becomes
                // O''1. The inner join drops a preview whose created_by has no portal_user row,
                // and ifexists is then false.
                str_sql = " Select " + selectedcolumns + " from " + obj_db.configdb + "appl_form_preview appl_form_preview " + obj_db.nolock
                + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock
                + " on appl_form_preview.created_by=portal_user.user_kid where appl_form_preview.preview_id = \'"
                + str_previewid.Replace("'", "''") + "\'";
                tint_status = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception tobj_error)
            {
                obj_db.logerror(tobj_error, "Fendetec.Forms.clientpreviewform.load", str_sql);
            }
            return tint_status;
        }
        #region Data Retrival from DataSet
        public bool ifexists
        {
            get
            {
                // True once load or datarow has produced at least one row. Otherwise every getter
                // below returns null, or 0 for previewtype.
                if ((obj_dataset != null) && (obj_dataset.Tables[0].Rows.Count > 0))
                    return true;
                else
                    return false;
            }
        }

        public string name
        {
            get
            {
                if (ifexists)
                { return obj_dataset.Tables[0].Rows[0][0].ToString(); }
                else
                { return null; }
            }
        }
        public string id
        {
            get
            {
                if (ifexists)
                { return obj_dataset.Tables[0].Rows[0][1].ToString(); }
                else
                { return null; }
            }
        }
        public int previewtype
        {
            get
            {
                int tint_previewtype = 0;
                if (ifexists)
                {
                    // A value that does not parse, such as an empty cell, leaves 0. invoke treats
                    // 0 like any other unknown type: nothing runs and it returns -1.
                    int.TryParse(obj_dataset.Tables[0].Rows[0][2].ToString(), out tint_previewtype);
                }
                return tint_previewtype;
            }
        }
        public string formversionid
        {
            get
            {
                if (ifexists)
                { return obj_dataset.Tables[0].Rows[0][3].ToString(); }
                else
                { return null; }
            }
        }
        public string createdby
        {
            get
            {
                if (ifexists)
                { return obj_dataset.Tables[0].Rows[0][4].ToString(); }
                else
                { return null; }
            }
        }
        public string userlastname
        {
            get
            {
                if (ifexists)
                { return obj_dataset.Tables[0].Rows[0][5].ToString(); }
                else
                { return null; }
            }
        }
        public string createddate
        {
            get
            {
                if (ifexists)
                { return obj_dataset.Tables[0].Rows[0][6].ToString(); }
                else
                { return null; }
            }
        }
        public string htmlsource
        {
            get
            {
                if (ifexists)
                { return obj_dataset.Tables[0].Rows[0][7].ToString(); }
                else
                { return null; }
            }
        }
        public string typename
        {
            get
            {
                if (ifexists)
                { return obj_dataset.Tables[0].Rows[0][8].ToString(); }
                else
                { return null; }
            }
        }
        public string assemblypath
        {
            get
            {
                if (ifexists)
                { return obj_dataset.Tables[0].Rows[0][9].ToString(); }
                else
                { return null; }
            }
        }
        public string webserviceid
        {
            get
            {
                if (ifexists)
                { return obj_dataset.Tables[0].Rows[0][10].ToString(); }
                else
                { return null; }
            }
        }
        public string fileextension
        {
            get
            {
                if (ifexists)
                { return obj_dataset.Tables[0].Rows[0][11].ToString(); }
                else
                { return null; }
            }
        }
        #endregion
        /// <summary>
        /// Falls back to pdf when preview_extension is empty or null. The result becomes the suffix
        /// of the stored file name in add_file, for the web service path as well as the HTML path.
        /// </summary>
        private string getextension()
        {
            string str_extension = fileextension;
            if (str_extension == "" || str_extension==null)
                str_extension = "pdf";
            return str_extension;
        }

        /// <summary>
        /// Uses the webservice_id of the loaded row to find an external web service, calls it with
        /// str_ipxml, and stores the text output in the DMS under this preview's name. It returns
        /// the upload status when there is output and the invoke status when the output is empty.
        /// It returns -1 when the service is not found or anything throws.
        /// </summary>
        public int activatewebservice(string str_ipxml, out string str_fileid)
        {
            int tint_status = 0;
            Fendetec.Handlers.externalwebservice tobj_wsconnection = null;
            string str_output = null;
            str_fileid = "";
            try
            {
                tobj_wsconnection = new Fendetec.Handlers.externalwebservice();
                tobj_wsconnection.db = obj_db;
                tobj_wsconnection.loggedinuser = obj_loggedinuser;
                tobj_wsconnection.load(webserviceid);
                if (tobj_wsconnection.ifexists)
                {
                    tint_status = tobj_wsconnection.invoke(str_ipxml, out str_output);
                }
                else
                {
                    // Thrown so that the catch below logs it and sets the status to -1.
                    throw new Exception("Web service in application activity does not exist.");
                }
                // The connection is released before the upload, which does not use it.
                if (tobj_wsconnection != null) { tobj_wsconnection.Dispose(); }
                tobj_wsconnection = null;
                if (str_output != "")
                {
                    // ASCII encoding gives one byte per character, and characters outside ASCII
                    // become question marks.
                    byte[] byt_input = System.Text.Encoding.ASCII.GetBytes(str_output);
                    tint_status = UploadFile(byt_input, out str_fileid, this.name);
                }
            }
            catch (Exception tobj_error)
            {
                Fendetec.Util.errorlogger.logerror(tobj_error);
                tint_status = -1;
            }
            return tint_status;
        }
        /// <summary>
        /// Passes str_url to placeholder.formatdbcredentials, using this instance's db and user,
        /// and hands back the formatted URL through the out value. Failures are logged under the
        /// given context name.
        /// </summary>
        private int getformatteduri(string str_url, out string str_formattedurl)
        {
            int tint_status = -1;
            str_formattedurl = "";
            try
            {
                placeholder obj_placeholder = new placeholder();
                obj_placeholder.db = obj_db;
                obj_placeholder.loggedinuser = obj_loggedinuser;
                obj_placeholder.formatdbcredentials(str_url, out str_formattedurl);
                obj_placeholder.Dispose();
            }
            catch (Exception tobj_error)
            {
                obj_db.logerror(tobj_error, "Fendetec.WebService.clientwebservice.getformatteduri", "");
            }
            return tint_status;
        }
        /// <summary>
        /// str_previewid serves only as the source object id for merging tags in the HTML path. The
        /// record must already be loaded, because previewtype, htmlsource, webserviceid and name
        /// all come from obj_dataset.
        /// </summary>
        public int invoke(string str_previewid, string str_xmldata, out string str_fileid)
        {
            int tint_status = -1;
            str_fileid = "";
            Util.Log.Debug("invoke preview form");
            try
            {
                // Type 1 turns the HTML template into a PDF and type 3 stores web service output.
                // Type 2 throws, is logged and returns -1, the same result as any other value.
                if (previewtype == 1)
                {
                    tint_status = invokehtml(str_previewid, str_xmldata, out str_fileid);
                }
                else if (previewtype == 3)
                {
                    tint_status = this.activatewebservice(str_xmldata, out str_fileid);
                }
                else if (previewtype == 2)
                {
                    throw new Exception("Prview with assembly not implemented");
                }
            }
            catch (Exception tobj_error)
            {
                Fendetec.Util.errorlogger.logerror(tobj_error);
            }
            return tint_status;
        }
        /// <summary>
        /// Returns ConvertToPDF's -1 when no PDF appears, and otherwise the upload status. All
        /// temporary files for the call sit in one folder, which is removed at the end.
        /// </summary>
        private int invokehtml(string str_previewid, string str_xmldata, out string str_fileid)
        {
            int tint_status = -1;
            string str_html = "";
            string str_replacedhtml = "";
            str_fileid = "";
            string str_sourcefilepath = "";
            string str_targetfilepath = "";
            string str_filename = "";
            string str_srcobjectid = "";
            string str_srcobjecttype = "";
            string str_temppath = "";
            try
            {
                string str_guid = Fendetec.Util.glbfunctions.getuniquenumber(obj_loggedinuser.user_kid);
                // Each call uses its own folder under tempin, named by a value from
                // getuniquenumber for the logged-in user.
                str_temppath = obj_db.serverconfig.karomienterprisetemppath() + "\\tempin\\" + str_guid;
                if (!System.IO.Directory.Exists(str_temppath))
                    System.IO.Directory.CreateDirectory(str_temppath);
                str_html = htmlsource;
                str_srcobjectid = str_previewid;
                // 2002 is passed as the source object type for both the parameter lookup and the
                // merge.
                str_srcobjecttype = "2002";
                replacetags(str_srcobjectid, str_srcobjecttype, str_xmldata, str_html, out str_replacedhtml);
                Util.Log.Debug("Converted html is :" + str_replacedhtml);
                str_sourcefilepath = SaveHTML(str_replacedhtml, str_temppath);
                Util.Log.Debug("Converted html path :" + str_sourcefilepath);
                string str_ext = System.IO.Path.GetExtension(str_sourcefilepath);
                // Swaps the extension so the PDF lands next to the HTML; name.html becomes
                // name.pdf in the same folder.
                str_targetfilepath = str_sourcefilepath.Replace(str_ext, ".pdf");
                tint_status = ConvertToPDF(str_sourcefilepath, str_targetfilepath);
                if (tint_status == 0)
                {
                    // Reads the whole PDF into memory. The length is converted to int, so the file
                    // must fit in an int-sized array.
                    System.IO.FileStream tobj_filestream = new System.IO.FileStream(System.IO.Path.GetFullPath(str_targetfilepath), System.IO.FileMode.Open);
                    long long_length = tobj_filestream.Length;
                    byte[] byt_content = new byte[long_length];
                    tobj_filestream.Read(byt_content, 0, Convert.ToInt32(long_length));
                    tobj_filestream.Dispose();
                    tobj_filestream.Dispose();
                    tint_status = UploadFile(byt_content, out str_fileid, this.name);
                }
                // The recursive delete removes both the HTML and the PDF once the bytes are in
                // memory. It also runs when conversion produced no PDF.
                if (System.IO.Directory.Exists(str_temppath))
                    System.IO.Directory.Delete(str_temppath, true);
            }
            catch (Exception tobj_error)
            {
                Fendetec.Util.errorlogger.logerror(tobj_error);
            }
            return tint_status;
        }
        /// <summary>
        /// Returns 0 whenever it completes. With empty or null XML the HTML comes back unchanged;
        /// otherwise mergetemplate.xmlreplace fills it using the source object's parameters. The
        /// parameter DataSet is fetched in both cases and disposed here.
        /// </summary>
        private int replacetags(string str_srcobjectid, string str_srcobjecttype, string str_xmldata, string str_html, out string str_replacedhtml)
        {
            int tint_status = -1;
            DataSet obj_parameterds = null;
            getparameterds(str_srcobjectid, str_srcobjecttype, out obj_parameterds);
            str_replacedhtml = str_html;
            if (str_xmldata != "" && str_xmldata != null)
            {
                Global.mergetemplate obj_mergetemplate = new Global.mergetemplate();
                obj_mergetemplate.objectid = str_srcobjectid;
                obj_mergetemplate.objecttype = str_srcobjecttype;
                obj_mergetemplate.xmlreplace(ref this.obj_db, obj_parameterds, str_xmldata, str_html, out str_replacedhtml);
                obj_mergetemplate.Dispose();
            }
            tint_status = 0;
            if (obj_parameterds != null) { obj_parameterds.Dispose(); }
            obj_parameterds = null;
            return tint_status;
        }
        /// <summary>
        /// Leaves the set null when either the id or the type is empty; otherwise it loads that
        /// object's parameters through Global.objects.
        /// </summary>
        private void getparameterds(string str_srcobjectid, string str_srcobjecttype, out DataSet obj_parameterds)
        {
            obj_parameterds = null;
            if (str_srcobjectid != "" && str_srcobjecttype != "")
            {
                Fendetec.Global.objects obj_srcobject = new Global.objects();
                obj_srcobject.db = obj_db;
                obj_srcobject.loggedinuser = obj_loggedinuser;
                obj_srcobject.getparameters(str_srcobjectid, str_srcobjecttype, out obj_parameterds);
                obj_srcobject.Dispose();
            }
        }
        /// <summary>
        /// Writes the HTML as UTF-8 to a uniquely named .html file in the given folder and returns
        /// its path. The path is returned even when the source is empty and no file is written, or
        /// when writing fails. The path alone therefore does not prove the file exists.
        /// </summary>
        private string SaveHTML(string str_htmlsource, string str_tempinpath)
        {
            string str_filepath = "";
            string str_htmltosave = "";
            try
            {
                string str_temppath = "";
                str_temppath = str_tempinpath;
                if (!System.IO.Directory.Exists(str_temppath))
                    System.IO.Directory.CreateDirectory(str_temppath);
                string str_guid = Fendetec.Util.glbfunctions.getuniquenumber(obj_loggedinuser.user_kid);
                str_filepath = System.IO.Path.Combine(str_temppath, str_guid + ".html");
                if (str_htmlsource != "")
                {
                    str_htmltosave = str_htmlsource;
                    // Content that does not contain the text html is wrapped in a minimal shell,
                    // so <p>Hi</p> becomes <html><head></head><body><p>Hi</p></body></html>. The
                    // check is case-sensitive, so text with HTML only in capitals is wrapped as
                    // well.
                    if (str_htmlsource.IndexOf("html") < 0)
                    {
                        str_htmltosave = "<html><head></head><body>" + str_htmlsource + "</body></html>";
                    }
                    System.IO.StreamWriter tobj_streamwriter = null;
                    tobj_streamwriter = new System.IO.StreamWriter(System.IO.File.OpenWrite(str_filepath), System.Text.Encoding.UTF8);
                    tobj_streamwriter.Write(str_htmltosave);
                    tobj_streamwriter.Close();
                }
            }
            catch (Exception tobj_error)
            {
                Fendetec.Util.errorlogger.logerror(tobj_error);
            }
            return str_filepath;
        }
        /// <summary>
        /// Runs wkhtmltopdf from the Addons folder of the enterprise directory, passing the quoted
        /// source and target paths as its only arguments. It waits for the tool to end and returns
        /// 0 only if the target file then exists; the tool's exit code is never read.
        /// </summary>
        public int ConvertToPDF(string str_source, string str_target)
        {
            int tint_status = -1;
            string str_cmdtext = "";
            string str_workingdir = "";
            string str_appPath = "";
            string str_appName = "";
            System.Diagnostics.Process proc = null;
            System.Diagnostics.ProcessStartInfo processInfo = null;
            System.IO.StreamWriter input = null;
            try
            {
                Util.Log.Debug("Convert to pdf " + str_source);
                // Returns -1 early only when both paths are empty; a single empty path still
                // starts the tool.
                if (str_source == "" && str_target == "")
                    return tint_status;
                str_appPath = obj_db.serverconfig.karomienterprisedirectory() + "Addons\\wkhtmltopdf\\";
                str_appName = "wkhtmltopdf.exe";
                str_cmdtext = string.Format("\"{0}\" \"{1}\" ", str_source, str_target);
                Util.Log.Debug(str_appPath + str_appName + " " + str_cmdtext);
                processInfo = new System.Diagnostics.ProcessStartInfo(str_appPath + str_appName, str_cmdtext);
                processInfo.UseShellExecute = false;
                processInfo.RedirectStandardInput = true;
                processInfo.RedirectStandardError = true;
                processInfo.RedirectStandardOutput = true;
                processInfo.CreateNoWindow = true;
                processInfo.ErrorDialog = false;
                processInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                // With an empty working directory, the child process starts in this process's
                // current directory.
                processInfo.WorkingDirectory = str_workingdir;
                proc = System.Diagnostics.Process.Start(processInfo);
                // Both redirected streams are drained in the background so the tool never blocks
                // on a full pipe while writing progress text.
                proc.BeginOutputReadLine();
                proc.BeginErrorReadLine();
                input = proc.StandardInput;
                // Closing the redirected input gives the tool end-of-input straight away.
                input.Close();
                input.Dispose();
                input = null;
                // WaitForExit has no timeout, so this call blocks until the tool ends. The Kill
                // below runs only if the process is still reported as running after that.
                proc.WaitForExit();
                if (!proc.HasExited)
                {
                    proc.Kill();
                }
                if (System.IO.File.Exists(str_target))
                {
                    tint_status = 0;
                    Util.Log.Debug("PDF file created successfully.");
                }
                else
                {
                    Util.Log.Debug("Unable to create pdf file.");
                }
            }
            catch (Exception tobj_error)
            {
                Fendetec.Util.errorlogger.logerror(tobj_error);
            }
            finally
            {
                if (proc != null) { proc.Dispose(); }
                proc = null;
                if (processInfo != null) { processInfo = null; }
                if (input != null) { input.Dispose(); }
                input = null;
            }
            return tint_status;
        }
        /// <summary>
        /// Stores the bytes in the DMS folder at System/ plus the logged-in user's last name. It
        /// returns -1 when no repository matches that path. A missing folder is rebuilt by
        /// createhierarchy first; if the folder id is still empty after that, no file is added and
        /// createhierarchy's status is returned.
        /// </summary>
        private int UploadFile(byte[] byt_content, out string str_fileid, string str_previewname)
        {
            int tint_status = -1;
            string str_vpathpassed = "";
            Util.Log.Debug("Upload file");
            string str_repositoryname = "";
            string str_repositoryid = "";
            string str_folderid = "";
            string str_objecttype = "";
            string str_contentypeid = "";
            string str_metadataxml = "";
            string str_boxid = "";
            int int_docattribute = 0;
            string str_errortext = "";
            str_fileid = "";
            try
            {
                str_vpathpassed = "System/" + obj_loggedinuser.lastname;
                Util.Log.Debug("Upload file path: " + str_vpathpassed);
                getdmsobjects(str_vpathpassed, out str_repositoryname, out str_repositoryid, out str_boxid, out str_folderid, out str_objecttype);
                Util.Log.Debug("Upload file repository id: " + str_repositoryid + " folder id:" + str_folderid);
                if (str_repositoryid != "" && str_repositoryid != null)
                {
                    if (str_folderid == "" || str_folderid == null)
                    {
                        tint_status = createhierarchy(str_boxid, str_vpathpassed, out str_folderid, out str_objecttype);
                    }
                    if (str_folderid != "" && str_folderid != null)
                    {
                        str_folderid = str_folderid.Trim();
                        // Content type and metadata come from the folder's defaults, and both stay
                        // empty when the folder has no default.
                        getdefaultcontenttype(str_repositoryid, str_folderid, str_objecttype, out str_contentypeid, out int_docattribute, out str_metadataxml);
                        Util.Log.Debug("Upload file content type id: " + str_contentypeid + " Metadata xml is " + str_metadataxml);
                        tint_status = add_file(byt_content, str_repositoryid, str_folderid, str_objecttype, str_contentypeid, str_metadataxml,
                                               int_docattribute, str_vpathpassed, ref str_errortext, out str_fileid, str_previewname);

                        Util.Log.Debug("Upload file status :" + tint_status + " error text is " + str_errortext);
                    }
                }
            }
            catch (Exception tobj_error)
            {
                Fendetec.Util.errorlogger.logerror(tobj_error);
            }
            return tint_status;
        }
        /// <summary>
        /// Builds the stored file name from the current time and the preview name, then passes
        /// everything to addfile and returns its status.
        /// </summary>
        private int add_file(byte[] content, string str_repositoryid, string str_objectid, string str_objecttype,
                             string str_contenttypeid, string str_metadataxml, int int_doctype,
                             string str_vpath, ref string str_errortext, out string str_fileid, string str_previewname)
        {
            int tint_status = -1;
            int tint_addstatus = 0;
            str_fileid = "";
            System.Int64 contentLength = 0;
            string contentType = "";
            string newfile = "";
            newfile = "";
            contentLength = System.Convert.ToInt64(content.Length);
            newfile = str_previewname + "." + getextension();
            // DateTime.Now.ToString() follows the current culture. Slashes and colons become
            // hyphens so the stamp can go into a file name, giving stamp_previewname.extension.
            newfile = System.DateTime.Now.ToString().Replace("/", "-").Replace(":", "-") + "_" + newfile;
            tint_status = addfile(str_repositoryid, str_objectid, str_contenttypeid, str_metadataxml, str_vpath, int_doctype, content, contentLength, contentType, newfile, ref str_errortext, out str_fileid);
            if (tint_status != 0)
            {
                tint_addstatus = tint_status;
            }
            return tint_addstatus;
        }
        /// <summary>
        /// Asks sqlfile whether the extension is supported. It returns that call's status and
        /// passes the answer back through the out flag; exceptions are logged.
        /// </summary>
        private int issupportedext(string str_extension, out bool bool_issupported)
        {
            bool_issupported = false;
            int tint_status = -1;
            try
            {
                Fendetec.DMS.SqlStorage.sqlfile tobj_file = new Fendetec.DMS.SqlStorage.sqlfile();
                tobj_file.db = obj_db;
                tobj_file.loggedinuser = obj_loggedinuser;
                tint_status = tobj_file.issupportedextension(str_extension, out bool_issupported);
                tobj_file.Dispose();
            }
            catch (Exception tobj_error)
            {
                Fendetec.Util.errorlogger.logerror(tobj_error);
            }
            return tint_status;
        }
        /// <summary>
        /// Loads the folder's default content type for object type 2003. Only when one is found
        /// does it load the metadata XML for this repository, folder and object type; otherwise all
        /// three outputs stay empty or 0.
        /// </summary>
        private void getdefaultcontenttype(string str_repositoryid, string str_folderid, string str_objecttype,
                                    out string str_contenttypeid, out int int_contenttype, out string str_metadataxml)
        {
            str_contenttypeid = "";
            str_metadataxml = "";
            int_contenttype = 0;
            Fendetec.DMS.contenttype tobj_contenttype = new Fendetec.DMS.contenttype();
            tobj_contenttype.db = obj_db;
            tobj_contenttype.loggedinuser = obj_loggedinuser;
            tobj_contenttype.loaddefaultcontent(str_folderid, "2003");
            if (tobj_contenttype.ifexists)
            {
                str_contenttypeid = tobj_contenttype.id;
                int_contenttype = tobj_contenttype.doctype;
            }
            tobj_contenttype.Dispose();
            tobj_contenttype = null;
            if (str_contenttypeid != "" && str_contenttypeid != null)
            {
                Fendetec.DMS.metadata tobj_metadata = new Fendetec.DMS.metadata();
                tobj_metadata.db = obj_db;
                tobj_metadata.loggedinuser = obj_loggedinuser;
                tobj_metadata.repositoryid = str_repositoryid;
                tobj_metadata.objectid = str_folderid;
                tobj_metadata.objecttype = str_objecttype;
                tobj_metadata.contenttypeid = str_contenttypeid;
                tobj_metadata.load();
                str_metadataxml = tobj_metadata.dataxml;
                tobj_metadata.Dispose();
                tobj_metadata = null;
            }
        }
        /// <summary>
        /// Resolves the virtual path to repository, box and folder through sqlrepository and
        /// returns its status. The box id out value is set only by that call.
        /// </summary>
        private int getdmsobjects(string str_vpathpassed, out string str_repositoryname, out string str_repositoryid, out string str_boxid, out string str_objectid, out string str_objecttype)
        {
            int tint_status = -1;
            str_repositoryname = "";
            str_repositoryid = "";
            str_objectid = "";
            str_objecttype = "";
            Fendetec.DMS.SqlStorage.sqlrepository tobj_repository = new Fendetec.DMS.SqlStorage.sqlrepository();
            tobj_repository.db = obj_db;
            tobj_repository.loggedinuser = obj_loggedinuser;
            tint_status = tobj_repository.getdmsobjects(str_vpathpassed, out str_repositoryname, out str_repositoryid, out str_boxid, out str_objectid, out str_objecttype);
            tobj_repository.Dispose();
            return tint_status;
        }
        /// <summary>
        /// Rebuilds the folder chain for the path inside the given box and returns
        /// reconstructpath's status. The folder id and type 2003 are set only when the rebuilt
        /// folder can be loaded and exists.
        /// </summary>
        private int createhierarchy(string str_boxid, string str_vpath, out string str_objectid, out string str_objecttype)
        {
            str_objectid = "";
            str_objecttype = "";
            string tstr_vpath = "";
            // Replaces everything before the first slash with /root, so System/abc becomes
            // /root/abc.
            tstr_vpath = "/root" + str_vpath.Substring(str_vpath.IndexOf("/"), (str_vpath.Length - str_vpath.IndexOf("/")));
            Fendetec.DMS.SqlStorage.sqlbox tobj_box = new Fendetec.DMS.SqlStorage.sqlbox();
            tobj_box.db = obj_db;
            tobj_box.loggedinuser = obj_loggedinuser;
            tobj_box.load(str_boxid);
            int tint_status = tobj_box.reconstructpath(tstr_vpath);
            if (tint_status == 0)
            {
                Fendetec.DMS.SqlStorage.sqlfolder tobj_rootcabinet = null;
                tobj_rootcabinet = tobj_box.getfolderbyvpath(tstr_vpath);
                if (tobj_rootcabinet != null)
                {
                    if (tobj_rootcabinet.ifexists)
                    {
                        str_objectid = tobj_rootcabinet.id;
                        str_objecttype = "2003";
                    }
                    tobj_rootcabinet.Dispose();
                }
                tobj_rootcabinet = null;
            }
            tobj_box.Dispose();
            tobj_box = null;
            return tint_status;
        }
        /// <summary>
        /// Adds the file only when int_doctype is 2; for any other value nothing is stored and the
        /// status stays -1. For type 2 it creates the file in the folder, writes the content and
        /// checks it in inside one transaction, committing only if all three steps return 0.
        /// </summary>
        private int addfile(string str_repositoryid, string str_folderid, string str_contentypeid, string str_metadata, string str_vpath, int int_doctype,
                            byte[] content, System.Int64 long_contentlength, string str_contenttype, string str_actualname, ref string str_errortext, out string str_fileid)
        {
            int tint_status = -1;
            string str_connector = "";
            Fendetec.DMS.SqlStorage.sqlfile tobj_file = null;
            str_fileid = "";
            try
            {
                Fendetec.DMS.SqlStorage.sqlfolder tobj_folder = null;
                if (int_doctype == 2)
                {
                    tobj_folder = new Fendetec.DMS.SqlStorage.sqlfolder();
                    tobj_folder.db = obj_db;
                    tobj_folder.loggedinuser = obj_loggedinuser;
                    tobj_folder.loadfolder(str_folderid);
                    obj_db.begintran();
                    str_connector = str_actualname;
                    tint_status = tobj_folder.addfile(str_actualname, "", str_contentypeid, str_metadata, int_doctype, out tobj_file);
                    if (tint_status == 0)
                    {
                        tint_status = tobj_file.updatecontent(content, long_contentlength, str_contenttype);
                        if (tint_status == 0)
                        {
                            tint_status = tobj_file.checkin("");
                            if (tint_status == 0)
                            {
                                obj_db.committran();
                                str_fileid = tobj_file.id;
                                string str_versionid = tobj_file.currentversion.id;
                            }
                            else
                            {
                                obj_db.rollbacktran();
                            }
                        }
                        else
                        {
                            obj_db.rollbacktran();
                        }
                    }
                    else
                    {
                        obj_db.rollbacktran();
                    }
                    content = null;
                }
                if (tobj_file != null) { tobj_file.Dispose(); }
                tobj_file = null;
                if (tobj_folder != null) { tobj_folder.Dispose(); }
                tobj_folder = null;
                // A non-zero status appends the file name, the code and a description to
                // str_errortext. For -1 the description is the db error description; other codes
                // are looked up in the user's culture. The separator is the two characters
                // backslash and n, not a line break.
                if (tint_status != 0)
                {
                    Fendetec.Global.errorconstants tobj_error = new Fendetec.Global.errorconstants();
                    tobj_error.loadlanguage(this.obj_loggedinuser.userculture, this.obj_db.serverconfig.installdir);
                    if (tint_status == -1)
                    {
                        str_errortext = str_errortext + " " + str_connector + " No :" + tint_status + " Desc :" + obj_db.error.description + "\\n";
                    }
                    else
                    {
                        str_errortext = str_errortext + " " + str_connector + " No :" + tint_status + " Desc :" + tobj_error.getstatustext(tint_status).ToString() + "\\n";
                    }
                    tobj_error.Dispose();
                    tobj_error = null;
                }
            }
            catch (Exception tobj_error1)
            {
                Fendetec.Util.errorlogger.logerror(tobj_error1);
                if (obj_db.transactionstatus == 1)
                {
                    obj_db.rollbacktran();
                }
            }
            finally
            {
                // Rolls back whenever transactionstatus is still 1, which covers any path that
                // left the transaction open.
                if (obj_db.transactionstatus == 1)
                {
                    obj_db.rollbacktran();
                }
            }
            return tint_status;
        }
        #region IDisposable Members
        /// <summary>
        /// Releases the references and the DataSet on the first call with true. A call with false
        /// does nothing and leaves IsDisposed false.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    this.obj_loggedinuser = null;
                    this.obj_db = null;
                    if (obj_dataset != null)
                    { this.obj_dataset.Dispose(); }
                    this.obj_dataset = null;
                    this.IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
