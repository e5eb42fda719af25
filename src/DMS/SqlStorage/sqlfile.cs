/*
 * Wraps a single document row, read by one joined query over file, folder, box, repository and
 * user tables, and runs the document's life cycle on top of it. Reads of that cached row mostly go
 * through col and num, and updates of kb_file go through updaterow, which reloads the row, so a
 * state check made after a write sees the new values. An action runs refusal, then request, then
 * complete: request raises an event and either finishes at once or parks the file in an awaiting
 * state until commit receives a workflow's answer. Version, content, metadata, hidden-file, bin,
 * search-queue and approval helpers are built per call from this object's db, user and
 * dmsassociated. Rights come from loadassociated, which has to run before hasaccess or usertype
 * return anything but false or an empty string.
 */
using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Messaging;
using Fendetec.Search;
using Fendetec.Global;

namespace Fendetec.DMS.SqlStorage
{
    /// <summary>
    /// One kb_file row: a document in a folder with its versions (kb_version), content, rights and
    /// life cycle. current_state holds dmsconstants.DMS_NEWDOC (1), DMS_CHECKOUT (2), DMS_CHECKIN (3)
    /// or DMS_PUBLISH (4); while a workflow decides on a requested action it holds that action + 5,
    /// and the commit* calls of dmslistener finish or undo the action. Version numbers are stored
    /// packed as major * 512 + minor. Methods return 0 on success, an errorconstants code (e.g.
    /// DMS_FILENOTEXIST when no row is loaded), or -1 after logging an exception.
    /// </summary>
    public class sqlfile : IDisposable, IFendetecDataObject
    {
        /// <summary>
        /// Handle used by every query and helper here; query also binds its tenantid as the first
        /// SQL parameter.
        /// </summary>
        karomidb obj_db;
        user obj_user;
        /// <summary>
        /// Holds the last query result. col and num read only Rows[0], and ifexists is false while
        /// this is null or empty.
        /// </summary>
        DataSet obj_dataset;
        /// <summary>
        /// Either handed in through the dmsassociated property or created by loadassociated;
        /// initialisation records which of the two happened.
        /// </summary>
        dmsassociated obj_associated;
        dmschecksecurity obj_rightsecurity;
        /// <summary>
        /// True only when loadassociated built obj_associated itself, so Dispose frees only a
        /// helper this instance created.
        /// </summary>
        bool initialisation = false;
        bool IsDisposed = false;

        public sqlfile()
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
        public dmsassociated dmsassociated
        {
            get { return obj_associated; }
            // Assigning a different helper clears initialisation, so an object supplied from
            // outside is never disposed here.
            set { if (obj_associated != value) initialisation = false; obj_associated = value; }
        }
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Clone copies only the schema of the parent dataset, and ImportRow adds the one row.
            // This object then owns a one-row dataset it can dispose without affecting the list it
            // came from.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        public bool ifexists
        {
            get { return obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0; }
        }
        string col(string str_column)
        {
            // With no row loaded every column reads as ""; a DBNull column also gives "" through
            // ToString.
            return ifexists ? obj_dataset.Tables[0].Rows[0][str_column].ToString() : "";
        }
        int num(string str_column)
        {
            int int_value;
            // Empty or non-numeric text gives 0. For example, an unloaded file reports state 0 and
            // currentversionno 0.
            return int.TryParse(col(str_column), out int_value) ? int_value : 0;
        }
        public string id { get { return col("fileid"); } }
        public string title { get { return col("title"); } }
        public string extension { get { return col("extension"); } }
        public string repositoryid { get { return col("repository_id"); } }
        public string contenttypeid { get { return col("content_typeid"); } }
        public string dataxml { get { return col("dataxml"); } }
        /// <summary>The folder whose rights the file follows while it inherits.</summary>
        public string securityfolder { get { return col("security_folder"); } }
        /// <summary>1 when the file carries its own rights (inherit_sec 0), else 0.</summary>
        public int localsecurity { get { return num("inherit_sec") == 0 ? 1 : 0; } }
        string boxid { get { return col("box_id"); } }
        /// <summary>
        /// While a workflow decides, this holds the requested action + 5, for example 7 for a
        /// checkout (2).
        /// </summary>
        int state { get { return num("current_state"); } }
        /// <summary>
        /// Packed as major * 512 + minor, so 1 is version 0.1 and 513 is version 1.1.
        /// </summary>
        int currentversionno { get { return num("currentversion"); } }
        /// <summary>
        /// Comes from the repository's storage_location column and is compared with
        /// DMS_STORAGE_FILESYSTEM to decide whether content is moved on disk.
        /// </summary>
        int storagetype { get { return num("storage_location"); } }
        /// <summary>Folder of the file's content on disk: box storage path plus folder vpath.</summary>
        string phyicalfolderpath { get { return col("storage_path") + col("foldervpath").Replace("/", "\\"); } }
        public string viewurl
        {
            // Only the data-record doc_type picks the record viewer. Any other value, including 0
            // when nothing is loaded, gives the document viewer.
            get { return num("doc_type") == dmsconstants.CONTENTTYPE_DATA_RECORD ? "/dms/filemanager/file/viewrecord.aspx" : "/dms/filemanager/file/viewdoc.aspx"; }
        }
        /// <summary>
        /// Only the aliases kb_file, kb_folder, kb_box, kb_repository and au (portal_user), which
        /// every sqlfilelist query joins.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                // These aliases are the names col, num and xform.converttoxform read. A column
                // dropped from this list makes its reads return "" or 0 instead of failing.
                return "kb_file.fileid,kb_file.folderid,kb_file.vpath,kb_file.title,kb_file.description,kb_file.extension,kb_file.addedby,kb_file.added_date,kb_file.owner_id," +
                    "kb_file.current_state,kb_file.ispublished,kb_file.currentversion,kb_file.lastcheckedinversion,kb_file.lastpublishedversion,kb_file.lastcheckedoutby," +
                    "kb_file.content_typeid,kb_file.doc_type,kb_file.inherit_sec,kb_file.binflag,kb_file.dataxml,kb_file.temp_comment,kb_folder.security_folder," +
                    "kb_folder.vpath as foldervpath,kb_box.box_id,kb_box.storage_path,kb_repository.repository_id,kb_repository.storage_location,au.user_lastname";
            }
        }

        #region loading
        int query(string str_where, params object[] obj_values)
        {
            // The tenant id takes slot 0 because the first ? in the SQL is kb_box.tenant_id in the
            // join, ahead of the caller's where clause. For example, query("kb_file.fileid=?", x)
            // binds {tenantid, x}.
            object[] obj_all = new object[obj_values.Length + 1];
            obj_all[0] = obj_db.tenantid;
            obj_values.CopyTo(obj_all, 1);
            // The old dataset is disposed before getdataset replaces it through its out parameter.
            if (obj_dataset != null) obj_dataset.Dispose();
            try
            {
                // A query that succeeds but matches nothing returns 0 with an empty dataset, which
                // is why load and loadfilebyvpath check ifexists as well as ret.
                return dbparameters.getdataset(obj_db, "select " + selectedcolumns + " from " + obj_db.datadb + "kb_file kb_file" + obj_db.nolock +
                    " inner join " + obj_db.datadb + "kb_folder kb_folder" + obj_db.nolock + " on kb_file.folderid=kb_folder.folderid" +
                    " inner join " + obj_db.datadb + "kb_box kb_box" + obj_db.nolock + " on kb_box.box_id=kb_folder.box_id and kb_box.tenant_id=?" +
                    " inner join " + obj_db.configdb + "kb_repository kb_repository" + obj_db.nolock + " on kb_repository.repository_id=kb_box.repository_id" +
                    " left outer join " + obj_db.sessiondb + "portal_user au" + obj_db.nolock + " on kb_file.addedby=au.user_kid where " + str_where, out obj_dataset, obj_all);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfile.query", str_where);
                // Clearing the dataset after a failure makes ifexists false, so later reads give
                // "" and 0 rather than values from the previous row.
                obj_dataset = null;
                return -1;
            }
        }
        int refresh()
        {
            // Reloads by the id of the row just held. updaterow calls this after each successful
            // update so the cached row follows the database.
            return query("kb_file.fileid=?", id);
        }
        /// <summary>Loads the file (in the bin or not) and, when found, its rights.</summary>
        public int load(string str_fileid)
        {
            // Unlike loadfilebyvpath there is no binflag filter, so files in the recycle bin load
            // too. Rights are loaded only when a row was found.
            int ret = query("kb_file.fileid=?", str_fileid);
            return (ret == 0 && ifexists) ? loadassociated() : ret;
        }
        /// <summary>
        /// Loads the live file at a vpath. str_parentid names the box (recyclefile) or the
        /// repository (sqlrepository.getfilebyvpath) that holds it.
        /// </summary>
        public int loadfilebyvpath(string str_parentid, string str_vpath)
        {
            // str_parentid is bound twice, once for each side of the or, so the same value matches
            // either a box id or a repository id.
            int ret = query("kb_file.vpath=? and kb_file.binflag=0 and (kb_box.box_id=? or kb_box.repository_id=?)", str_vpath, str_parentid, str_parentid);
            return (ret == 0 && ifexists) ? loadassociated() : ret;
        }
        public void Close()
        {
            // Frees only the row and the rights. db, user and dmsassociated stay set, so load can
            // be called again on the same object.
            if (obj_dataset != null) obj_dataset.Dispose();
            obj_dataset = null;
            if (obj_rightsecurity != null) obj_rightsecurity.Dispose();
            obj_rightsecurity = null;
        }
        /// <summary>Page config, the security helper and this file's rights (object type 2002).</summary>
        public int loadassociated()
        {
            int ret = -1;
            try
            {
                // With no helper yet, one is built from this file's db and user and marked as
                // owned through initialisation.
                if (obj_associated == null)
                {
                    obj_associated = new dmsassociated();
                    obj_associated.db = obj_db;
                    obj_associated.loggedinuser = obj_user;
                    initialisation = true;
                }
                // Page config and dmssecurity are loaded only when missing, so a dmsassociated
                // shared between objects loads them once.
                if (obj_associated.pageconfig == null)
                    obj_associated.loadassociated(repositoryid, "2001");
                if (obj_associated.dmssecurity == null)
                    obj_associated.loadsecurity();
                // The previous rights object is disposed before the out parameter below replaces
                // it.
                if (obj_rightsecurity != null) obj_rightsecurity.Dispose();
                // Passes the box, the file id with object type 2002, whether the file has its own
                // rights, and the folder it inherits from; dmssecurity returns the matching rights
                // in obj_rightsecurity.
                ret = obj_associated.dmssecurity.loadsecurity(boxid, id, "2002", localsecurity == 1, securityfolder, out obj_rightsecurity);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfile.loadassociated", "");
                ret = -1;
            }
            return ret;
        }
        public bool hasaccess(int int_right)
        {
            // False before loadassociated has run, after Close, and after a failed rights load, so
            // every guarded action then returns AccessDenied.
            return obj_rightsecurity != null && obj_rightsecurity.hasaccess(int_right);
        }
        /// <summary>
        /// The user's rights level on the file as the user type callers compare with: sec_value 1
        /// to 4 give globalconstants.OBJECT_DOCUMENTS_READUSER ("2016") to _FULLCONTROL ("2019").
        /// </summary>
        public string usertype()
        {
            int int_level = obj_rightsecurity == null ? 0 : obj_rightsecurity.usertype();
            // Level 0, meaning no rights loaded, gives "", which equals none of the user type
            // constants. Level 3 gives 2015 + 3 = "2018".
            return int_level == 0 ? "" : (2015 + int_level).ToString();
        }
        #endregion

        #region versions and content
        sqlfileversion getversion(int int_versionno)
        {
            // A fresh object is built on each call and shares this file's dmsassociated; a missing
            // version simply leaves it with ifexists false.
            sqlfileversion obj_version = new sqlfileversion();
            obj_version.db = obj_db;
            obj_version.loggedinuser = obj_user;
            obj_version.dmsassociated = obj_associated;
            obj_version.loadbyno(id, int_versionno);
            return obj_version;
        }
        /// <summary>A new loaded version object on each read; the caller disposes it.</summary>
        public sqlfileversion currentversion
        {
            // currentversionno is read from the cached row on each access, so after updaterow
            // changes currentversion the next read returns the new version.
            get { return getversion(currentversionno); }
        }
        public sqlcontent nativecontent
        {
            // The version object is disposed on leaving, but the content object it returned is
            // handed on. The result is null when no version row carries the current number.
            get { using (sqlfileversion obj_version = currentversion) return obj_version.ifexists ? obj_version.nativecontent : null; }
        }
        /// <summary>Counts a view. A read-only user gets the last published version.</summary>
        public IFileContent getfilecontent
        {
            get
            {
                // add stores lastpublishedversion 0, so until the first publish a read-only user
                // asks for version number 0. Other user types get the current version.
                int int_versionno = usertype() == globalconstants.OBJECT_DOCUMENTS_READUSER ? num("lastpublishedversion") : currentversionno;
                using (sqlfileversion obj_version = getversion(int_versionno)) return obj_version.ifexists ? obj_version.content : null;
            }
        }
        /// <summary>
        /// Adds a version row for the user holding the file (lastcheckedoutby) and gives it content:
        /// a copy of the current version's, or a new empty record.
        /// </summary>
        int addversion(int int_versionno, int int_status, string str_comment)
        {
            // The new version id is made unique from the acting user's key.
            string str_versionid = glbfunctions.getuniquenumber(obj_user.user_kid);
            string str_sourceguid;
            // The source guid is read before the insert, while currentversion still names the old
            // version. complete therefore calls this before moving currentversion forward.
            using (sqlfileversion obj_current = currentversion) str_sourceguid = obj_current.contentguid;
            // The version's user is lastcheckedoutby. add sets it to the creator in its insert,
            // and checkout sets it before request, so it names the holder. Each version row gets a
            // new random contentguid.
            int ret = dbparameters.execute(obj_db, "insert into " + obj_db.datadb + "kb_version " + obj_db.rowlock +
                " (versionid,fileid,version_no,contentguid,status,user_kid,checkedout_date,checkedoutcomment) values (?,?,?,?,?,?,getdate(),?)",
                str_versionid, id, int_versionno, Guid.NewGuid().ToString(), int_status, col("lastcheckedoutby"), str_comment);
            if (ret != 0) return ret;
            using (sqlfileversion obj_version = new sqlfileversion())
            {
                obj_version.db = obj_db;
                obj_version.loggedinuser = obj_user;
                obj_version.dmsassociated = obj_associated;
                // Reloads the inserted row by its id so its contentguid is available for the
                // content step.
                ret = obj_version.load(str_versionid);
                if (ret == 0)
                    ret = string.IsNullOrEmpty(str_sourceguid) ? obj_version.checkcontent(obj_version.contentguid) : obj_version.copydata(str_sourceguid);
            }
            return ret;
        }
        /// <summary>Writes the content of the new or checked-out version, for the user who holds it.</summary>
        public int updatecontent(byte[] byt_content, long long_contentlength, string str_contenttype)
        {
            int ret = -1;
            try
            {
                // refusal with DMS_CHECKIN lets only the user holding the file write, and only
                // while it is new or checked out.
                ret = refusal(dmsconstants.DMS_CHECKIN);
                if (ret != 0) return ret;
                using (sqlcontent obj_content = nativecontent)
                {
                    // No version row for currentversion, so there is no content record to write
                    // into.
                    if (obj_content == null) return errorconstants.DMS_FILENOCONTENT;
                    ret = obj_content.update(ref byt_content, long_contentlength, str_contenttype, extension);
                }
                // thumb_create 1 puts the file in sqlfilelist.getthumbitems for a new thumbnail.
                if (ret == 0) ret = updaterow("thumb_create=1");
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfile.updatecontent", "");
                ret = -1;
            }
            return ret;
        }
        /// <summary>
        /// Builds a hidden-file helper from the loaded row's storage type, physical folder,
        /// repository and content type. usertype is left empty.
        /// </summary>
        sysfile hiddenfile()
        {
            sysfile obj_content = new sysfile();
            obj_content.db = obj_db;
            obj_content.loggedinuser = obj_user;
            obj_content.dmsassociated = obj_associated;
            obj_content.storagetype = storagetype;
            obj_content.storagepath = phyicalfolderpath;
            obj_content.repositoryid = repositoryid;
            obj_content.contenttypeid = contenttypeid;
            obj_content.usertype = "";
            return obj_content;
        }
        /// <summary>The file's hidden rendition with that extension (kb_sysfiles, object type 2002); the caller disposes it.</summary>
        public sysfile gethiddencontentbyextension(string str_extension)
        {
            sysfile obj_content = hiddenfile();
            // Looked up by the rendition's extension for this file id and object type 2002; the
            // result may have ifexists false.
            obj_content.loadbyextension(str_extension, id, "2002");
            return obj_content;
        }
        /// <summary>Overwrites an existing hidden rendition; DMS_FOLDERNOTEXIST when the folder has none for this file.</summary>
        public int updatehidden(string str_foldername, byte[] byt_content)
        {
            int ret = errorconstants.DMS_FOLDERNOTEXIST;
            using (sysfile obj_content = hiddenfile())
            {
                // Looks up the rendition stored in the named hidden folder. When none exists, ret
                // keeps DMS_FOLDERNOTEXIST and nothing is written.
                obj_content.loadbyname(str_foldername, id, "2002");
                if (obj_content.ifexists)
                    ret = obj_content.save(id + "." + obj_content.sysextension, id, "2002", ref byt_content, 3);
            }
            return ret;
        }
        /// <summary>The hidden folder a user type views the file through (kb_file_access), else the native content folder.</summary>
        public string getviewfolder(string str_usertype)
        {
            string str_folder = "";
            fileaccesslist obj_access = new fileaccesslist();
            obj_access.db = obj_db;
            obj_access.loggedinuser = obj_user;
            // The match is by repository, content type, user type and the file's extension;
            // str_folder comes back empty or null when no rule matches.
            obj_access.getmatchingfolder(repositoryid, contenttypeid, str_usertype, extension, out str_folder);
            obj_access.Dispose();
            // An empty or null folder falls back to DMS_VERSION_FOLDERNAME, the same folder add
            // creates under the file's physical folder.
            return str_folder == "" || str_folder == null ? dmsconstants.DMS_VERSION_FOLDERNAME : str_folder;
        }
        /// <summary>An extension is supported when kb_contentmap maps it (contentmap.load).</summary>
        public int issupportedextension(string str_extension, out bool bool_supported)
        {
            using (contentmap obj_map = new contentmap())
            {
                obj_map.db = obj_db;
                obj_map.loggedinuser = obj_user;
                // ret reports only the load; bool_supported is true when a kb_contentmap row was
                // found for the extension.
                int ret = obj_map.load(str_extension);
                bool_supported = obj_map.ifexists;
                return ret;
            }
        }
        #endregion

        #region metadata, model and export
        metadata filemetadata()
        {
            metadata obj_md = new metadata();
            obj_md.db = obj_db;
            obj_md.loggedinuser = obj_user;
            obj_md.repositoryid = repositoryid;
            obj_md.objectid = id;
            obj_md.objecttype = "2002";
            obj_md.contenttypeid = contenttypeid;
            // Loaded for object type 2002 within this file's repository and content type; the
            // caller disposes the result.
            obj_md.load();
            return obj_md;
        }
        int savemetadata(string str_metadata)
        {
            int ret = 0;
            // Null or empty metadata changes nothing and counts as success, which lets add pass no
            // metadata.
            if (str_metadata == "" || str_metadata == null) return ret;
            using (metadata obj_md = filemetadata()) ret = obj_md.updatexml(str_metadata);
            // The dataxml column is written only after the metadata store accepted the XML, so the
            // row copy never runs ahead of the store.
            return ret != 0 ? ret : updaterow("dataxml=?", str_metadata);
        }
        public int updatemetadata(string str_metadata)
        {
            if (!ifexists) return errorconstants.DMS_FILENOTEXIST;
            // Needs DMS_SECURITY_WRITEPROP from the loaded rights; no row loaded returns
            // DMS_FILENOTEXIST before the rights are checked.
            if (!hasaccess(dmsconstants.DMS_SECURITY_WRITEPROP)) return (int)errorcode.AccessDenied;
            return savemetadata(str_metadata);
        }
        /// <summary>The file row as a dmsfile form followed by its metadata instances.</summary>
        public string objectxml
        {
            get
            {
                string str_model = "";
                // With no row loaded the model is empty and no metadata is read.
                if (!ifexists) return str_model;
                // Turns the whole cached row, meaning every column selected by query, into a form
                // named dmsfile.
                xform.converttoxform(obj_dataset.Tables[0].Rows[0], "dmsfile", out str_model);
                using (metadata obj_md = filemetadata()) return str_model + obj_md.datainstancexml;
            }
        }
        /// <summary>
        /// The file as sqlfolder.importfile reads it: a File element with its properties and folder
        /// vpath, its metadata model and the current version's content in base64.
        /// </summary>
        public int exportxml(out string str_xml)
        {
            str_xml = "";
            string str_content = "";
            string str_contenttype = "";
            try
            {
                if (!ifexists) return errorconstants.DMS_FILENOTEXIST;
                // A missing version, missing content record or null byte array all leave Content
                // and contenttype empty instead of failing the export.
                using (sqlcontent obj_content = nativecontent)
                    if (obj_content != null && obj_content.ifexists)
                    {
                        byte[] byt_content = obj_content.content;
                        str_content = byt_content == null ? "" : Convert.ToBase64String(byt_content);
                        str_contenttype = obj_content.contenttype;
                    }
                using (metadata obj_md = filemetadata())
                    str_xml = "<File title=\"" + glbfunctions.encodexml(title) + "\" description=\"" + glbfunctions.encodexml(col("description")) + "\" contenttypeid=\"" + glbfunctions.encodexml(contenttypeid) +
                        "\" doctype=\"" + col("doc_type") + "\" extension=\"" + glbfunctions.encodexml(extension) + "\" foldervpath=\"" + glbfunctions.encodexml(col("foldervpath")) +
                        "\" contenttype=\"" + glbfunctions.encodexml(str_contenttype) + "\"><Metadata>" + obj_md.dataxml + "</Metadata><Content>" + str_content + "</Content></File>";
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfile.exportxml", "");
                return -1;
            }
            return 0;
        }
        #endregion

        #region events, search and rights
        public int raisevent(string str_actionid)
        {
            bool bool_hastrigger;
            string str_sessionid;
            // Runs the full event path and drops the workflow flag and package id, so callers of
            // this overload cannot tell whether a workflow took the event.
            return raisevent(str_actionid, out bool_hastrigger, out str_sessionid);
        }
        /// <summary>bool_hastrigger tells that a workflow took the event; str_sessionid names its package.</summary>
        int raisevent(string str_actionid, out bool bool_hastrigger, out string str_sessionid)
        {
            // The outputs are set first, so a thrown exception still returns false and ""
            // alongside -1.
            bool_hastrigger = false;
            str_sessionid = "";
            int ret = -1;
            try
            {
                // The event carries the file id, object type 2002, the action, the encoded title
                // and the full objectxml model, which loads metadata on each call.
                string str_xml = "<Event><source><objectid>" + id + "</objectid><objecttype>2002</objecttype><actionid>" + str_actionid + "</actionid><name>" +
                    glbfunctions.encodexml(title) + "</name><model>" + objectxml + "</model></source></Event>";
                eventms obj_event = null;
                eventms obj_eventms = new eventms();
                obj_eventms.db = obj_db;
                obj_eventms.loggedinuser = obj_user;
                // The event is added with pendingread status; addevent reports in bool_hastrigger
                // whether a workflow picked it up.
                ret = obj_eventms.addevent("2", id, "2002", str_actionid, (int)eventstatus.pendingread, "", str_xml, out obj_event, out bool_hastrigger);
                // The session id is read after addevent and becomes the package id that request
                // stores on the approval row.
                str_sessionid = obj_eventms.sessionid;
                if (obj_event != null)
                {
                    // Attaches the file's folder (object type 2003) to the event when addevent
                    // returned one.
                    obj_event.addobjects(col("folderid"), "2003");
                    obj_event.Dispose();
                }
                obj_eventms.Dispose();
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfile.raisevent", "");
                ret = -1;
            }
            return ret;
        }
        public int addtosearchqueue(int int_action)
        {
            int ret = 0;
            try
            {
                // Nothing is queued when no row is loaded, and the result is still 0.
                if (!ifexists) return ret;
                searchqueue obj_queue = new searchqueue();
                obj_queue.db = obj_db;
                obj_queue.loggedinuser = obj_user;
                // Queues the file as object type 2002 with the given index action; checkin and
                // publish queue an add, and the bin move queues a delete.
                ret = obj_queue.add("0012RGV3UYNIVTI767V7MFKW", id, "2002", "2", int_action);
                obj_queue.Dispose();
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfile.addtosearchqueue", "");
                ret = -1;
            }
            return ret;
        }
        public int internal_addlocalrights(string str_securityids)
        {
            // Writes this file's own rights into its box using the shared helper below.
            return savelocalrights(obj_db, boxid, id, "2002", str_securityids);
        }
        /// <summary>true: the file follows its folder's rights; false: its own (local) rights.</summary>
        public int change_inheritance(bool bool_inherit)
        {
            // Only the inherit_sec column changes. Rights loaded earlier stay as they were until
            // loadassociated runs again, and localsecurity reads the new flag after the refresh.
            return ifexists ? updaterow("inherit_sec=?", bool_inherit ? 1 : 0) : errorconstants.DMS_FILENOTEXIST;
        }
        public int addrefconfig(string str_configid, int int_inherit)
        {
            return saverefconfig(obj_db, str_configid, id, "2002", int_inherit);
        }
        public int updatecustomstatus(string str_status)
        {
            // Writes custom_status as given, with no state or rights check here.
            return ifexists ? updaterow("custom_status=?", str_status) : errorconstants.DMS_FILENOTEXIST;
        }
        #endregion

        #region life cycle
        /// <summary>
        /// Inserts the file (new document, inheriting its folder's rights), its first version 0.1
        /// with an empty content record and its metadata, and loads it. The caller checks the
        /// folder's rights and the name; the file is checked out to its creator for updatecontent.
        /// </summary>
        internal int add(string str_folderid, string str_vpath, string str_title, string str_description, string str_contenttypeid, string str_metadata, int int_doctype)
        {
            int ret = -1;
            try
            {
                // The file id is unique from the creator's key, and the same user is stored as
                // adder, owner and holder (lastcheckedoutby).
                string str_fileid = glbfunctions.getuniquenumber(obj_user.user_kid);
                // Stored as current_state DMS_NEWDOC, currentversion 1 (0.1), no check-in or
                // publish yet, inherit_sec 1, outside the bin and no thumbnail requested. The
                // extension is taken from the title and lowercased.
                ret = dbparameters.execute(obj_db, "insert into " + obj_db.datadb + "kb_file " + obj_db.rowlock +
                    " (fileid,folderid,vpath,title,description,extension,addedby,added_date,owner_id,current_state,ispublished,currentversion,lastcheckedinversion," +
                    "lastpublishedversion,lastcheckedoutby,content_typeid,doc_type,inherit_sec,binflag,thumb_create) values (?,?,?,?,?,?,?,getdate(),?,?,0,1,0,0,?,?,?,1,0,0)",
                    str_fileid, str_folderid, str_vpath, str_title, str_description ?? "", (glbfunctions.getFileExtension(str_title) ?? "").ToLower(), obj_user.user_kid,
                    obj_user.user_kid, dmsconstants.DMS_NEWDOC, obj_user.user_kid, str_contenttypeid ?? "", int_doctype);
                // Each step runs only when all before it returned 0. The row is loaded first
                // because addversion, loadassociated and the storage path read it.
                if (ret == 0) ret = query("kb_file.fileid=?", str_fileid);
                if (ret == 0) ret = loadassociated();
                // Version 1 has no earlier content to copy, so addversion gives it the empty
                // record described in its summary.
                if (ret == 0) ret = addversion(1, dmsconstants.DMS_NEWDOC, "");
                if (ret == 0 && storagetype == dmsconstants.DMS_STORAGE_FILESYSTEM)
                {
                    fileoperation obj_fileoperation = new fileoperation();
                    obj_fileoperation.db = obj_db;
                    obj_fileoperation.loggedinuser = obj_user;
                    // On file-system storage, the version folder is created under the file's
                    // physical folder before any content is written.
                    ret = obj_fileoperation.createpath(phyicalfolderpath + "\\" + dmsconstants.DMS_VERSION_FOLDERNAME);
                    obj_fileoperation.Dispose();
                }
                if (ret == 0) ret = savemetadata(str_metadata);
                // With no workflow the file becomes DMS_NEWDOC at once and the add events fire;
                // with one it waits in the awaiting new-document state.
                if (ret == 0) ret = request(dmsconstants.DMS_NEWDOC, "");
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfile.add", "");
                ret = -1;
            }
            return ret;
        }
        /// <summary>Creates the next minor version as a copy of the current one; obj_version is null while a workflow decides.</summary>
        public int checkout(string str_comment, out sqlfileversion obj_version)
        {
            obj_version = null;
            if (!ifexists) return errorconstants.DMS_FILENOTEXIST;
            // Needs DMS_SECURITY_UPDATECONTENT; refusal then allows checkout only from the
            // checked-in or published state.
            if (!hasaccess(dmsconstants.DMS_SECURITY_UPDATECONTENT)) return (int)errorcode.AccessDenied;
            int ret = refusal(dmsconstants.DMS_CHECKOUT);
            // The user is recorded as holder at once, so a checkout a workflow approves later is his.
            if (ret == 0) ret = updaterow("lastcheckedoutby=?", obj_user.user_kid);
            if (ret == 0) ret = request(dmsconstants.DMS_CHECKOUT, str_comment);
            // state is read after request's refresh. It equals DMS_CHECKOUT only when complete ran
            // without a workflow, and then the caller receives and disposes the new version.
            if (ret == 0 && state == dmsconstants.DMS_CHECKOUT) obj_version = currentversion;
            return ret;
        }
        public int checkin(string str_comment)
        {
            // No separate rights check here: refusal already demands that the user is the one
            // recorded in lastcheckedoutby.
            int ret = refusal(dmsconstants.DMS_CHECKIN);
            return ret != 0 ? ret : request(dmsconstants.DMS_CHECKIN, str_comment);
        }
        /// <summary>Makes the checked-in version the next major version (e.g. 0.2 becomes 1, 1.3 becomes 2).</summary>
        public int publish(string str_comment)
        {
            if (!ifexists) return errorconstants.DMS_FILENOTEXIST;
            if (!hasaccess(dmsconstants.DMS_SECURITY_PUBLISHCHECKOUT)) return (int)errorcode.AccessDenied;
            // Publishing is allowed only from the checked-in state, so a checked-out or new file
            // has to be checked in first.
            int ret = refusal(dmsconstants.DMS_PUBLISH);
            return ret != 0 ? ret : request(dmsconstants.DMS_PUBLISH, str_comment);
        }
        public int commitnewdocument(string str_packageid, int int_statusid, string str_statustext)
        {
            // Each commit wrapper only names the action whose awaiting state commit should expect.
            return commit(dmsconstants.DMS_NEWDOC, str_packageid, int_statusid, str_statustext);
        }
        public int commitcheckout(string str_packageid, int int_statusid, string str_statustext)
        {
            return commit(dmsconstants.DMS_CHECKOUT, str_packageid, int_statusid, str_statustext);
        }
        public int commitcheckin(string str_packageid, int int_statusid, string str_statustext)
        {
            return commit(dmsconstants.DMS_CHECKIN, str_packageid, int_statusid, str_statustext);
        }
        public int commitpublish(string str_packageid, int int_statusid, string str_statustext)
        {
            return commit(dmsconstants.DMS_PUBLISH, str_packageid, int_statusid, str_statustext);
        }
        /// <summary>
        /// 0 when the file's state allows the action, else the errorconstants code saying why.
        /// Check-in and content updates need the new or checked-out version and the user holding it.
        /// </summary>
        int refusal(int int_action)
        {
            // A new document awaiting its approval stays its creator's to fill and check in.
            int int_state = int_action == dmsconstants.DMS_CHECKIN && state == dmsconstants.DMS_AWAITINGCOMMIT_NEWDOC ? dmsconstants.DMS_NEWDOC : state;
            if (!ifexists) return errorconstants.DMS_FILENOTEXIST;
            if (int_action == dmsconstants.DMS_CHECKOUT && (int_state == dmsconstants.DMS_CHECKIN || int_state == dmsconstants.DMS_PUBLISH)) return 0;
            if (int_action == dmsconstants.DMS_PUBLISH && int_state == dmsconstants.DMS_CHECKIN) return 0;
            if (int_action == dmsconstants.DMS_CHECKIN && (int_state == dmsconstants.DMS_NEWDOC || int_state == dmsconstants.DMS_CHECKOUT))
                return col("lastcheckedoutby") == obj_user.user_kid ? 0 : errorconstants.DMS_FILECHECKEDOUTBYANOTHERUSER;
            if (int_state == dmsconstants.DMS_CHECKOUT) return errorconstants.DMS_FILEALREADYCHECKEDOUT;
            if (int_state == dmsconstants.DMS_CHECKIN) return errorconstants.DMS_FILEALREADYCHECKEDIN;
            if (int_state == dmsconstants.DMS_PUBLISH) return errorconstants.DMS_FILEALREADYPUBLISHED;
            return errorconstants.DMS_FILEINVALIDOPERATION;
        }
        /// <summary>
        /// Indexed by the action constant (1 to 4); slot 0 is unused, so these arrays follow the
        /// constants' order.
        /// </summary>
        static string[] requestevents = { "", globalconstants.DMS_EVENT_ADDFILE, globalconstants.DMS_EVENT_CHECKOUT, globalconstants.DMS_EVENT_CHECKIN, globalconstants.DMS_EVENT_PUBLISH };
        static string[] doneevents = { "", globalconstants.DMS_EVENT_ADDEDFILE, globalconstants.DMS_EVENT_CHECKEDOUT, globalconstants.DMS_EVENT_CHECKEDIN, globalconstants.DMS_EVENT_PUBLISHED };
        /// <summary>
        /// Raises the action's request event. When a workflow takes it, the file waits in the
        /// awaiting state (action + 5) with the comment in temp_comment and a kb_approval row for
        /// the package; otherwise the action is done at once.
        /// </summary>
        int request(int int_action, string str_comment)
        {
            bool bool_hastrigger;
            string str_packageid;
            // The request event goes out before any state change; no trigger, or a failed event,
            // decides the next step.
            int ret = raisevent(requestevents[int_action], out bool_hastrigger, out str_packageid);
            // A failed event returns its error; a request no workflow took is completed straight
            // away with the comment.
            if (ret != 0 || !bool_hastrigger) return ret != 0 ? ret : complete(int_action, str_comment);
            // For example, a checkout request (2) stores state 7 and keeps the comment so complete
            // can use it after approval.
            ret = updaterow("current_state=?,temp_comment=?", int_action + 5, str_comment ?? "");
            if (ret == 0)
                using (approval obj_approval = new approval())
                {
                    obj_approval.db = obj_db;
                    obj_approval.loggedinuser = obj_user;
                    // The approval row records the request event and the workflow package that
                    // will answer it.
                    ret = obj_approval.add(repositoryid, id, "2002", requestevents[int_action], str_packageid ?? "", 0, 0, "");
                }
            return ret;
        }
        /// <summary>
        /// The workflow's answer for an awaiting action: it is stored on the kb_approval rows of
        /// the package; approval (dmsconstants.DMS_STATUS_APPROVED) does the action, a rejection
        /// returns the file to its version's state, or to the bin for a new document. A file not
        /// awaiting this action is left as it is.
        /// </summary>
        int commit(int int_action, string str_packageid, int int_statusid, string str_statustext)
        {
            int ret = -1;
            try
            {
                if (!ifexists) return errorconstants.DMS_FILENOTEXIST;
                using (approval obj_approval = new approval())
                {
                    obj_approval.db = obj_db;
                    obj_approval.loggedinuser = obj_user;
                    // The answer is stored on the approval rows before the state check, so it is
                    // recorded even for a file that is not waiting on this action.
                    ret = obj_approval.setresponse(id, "2002", str_packageid, int_statusid, str_statustext ?? "");
                }
                // Anything but the awaiting value for this action leaves the file untouched; e.g.
                // commitcheckin on a file in state 7 only records the answer.
                if (ret != 0 || state != int_action + 5) return ret;
                // Approval completes the action with the comment saved at request time.
                if (int_statusid == dmsconstants.DMS_STATUS_APPROVED) return complete(int_action, col("temp_comment"));
                // A rejected new document has no earlier state to return to, so it goes to the
                // recycle bin.
                if (int_action == dmsconstants.DMS_NEWDOC) return movetobin();
                int int_status;
                using (sqlfileversion obj_version = currentversion) int_status = obj_version.status;
                // The file returns to its current version's status, for example DMS_CHECKIN after
                // a rejected publish, and the pending comment is cleared.
                ret = updaterow("current_state=?,temp_comment=?", int_status, "");
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfile.commit", "");
                ret = -1;
            }
            return ret;
        }
        /// <summary>Does the action on the file, its version and metadata, then raises its done event.</summary>
        int complete(int int_action, string str_comment)
        {
            int ret = -1;
            try
            {
                // The version number is read once, before any update can move currentversion.
                int int_versionno = currentversionno;
                if (int_action == dmsconstants.DMS_NEWDOC)
                {
                    ret = updaterow("current_state=?,temp_comment=?", dmsconstants.DMS_NEWDOC, "");
                }
                else if (int_action == dmsconstants.DMS_CHECKOUT)
                {
                    // The new version is added while currentversion still names the old one, so
                    // addversion copies the old content; e.g. 512 (1.0) gets a new 513 (1.1)
                    // checked out.
                    ret = addversion(int_versionno + 1, dmsconstants.DMS_CHECKOUT, str_comment ?? "");
                    // The file then points at the new version number and is marked checked out.
                    if (ret == 0) ret = updaterow("current_state=?,currentversion=?,temp_comment=?", dmsconstants.DMS_CHECKOUT, int_versionno + 1, "");
                    if (ret == 0) using (metadata obj_md = filemetadata()) ret = obj_md.checkout();
                }
                else if (int_action == dmsconstants.DMS_CHECKIN)
                {
                    // The current version itself is marked checked in with the comment; no new
                    // version is made.
                    using (sqlfileversion obj_version = currentversion) ret = obj_version.update(dmsconstants.DMS_CHECKIN, str_comment ?? "");
                    // lastcheckedinby, lastcheckedinversion and the date are copied in SQL from
                    // the row's own columns.
                    if (ret == 0) ret = updaterow("current_state=?,lastcheckedinby=lastcheckedoutby,lastcheckedindate=getdate(),lastcheckedinversion=currentversion,temp_comment=?", dmsconstants.DMS_CHECKIN, "");
                    if (ret == 0) using (metadata obj_md = filemetadata()) ret = obj_md.checkin();
                    if (ret == 0) ret = addtosearchqueue((int)indexaction.add);
                }
                else if (int_action == dmsconstants.DMS_PUBLISH)
                {
                    // Integer division drops the minor part: 515 (1.3) gives (1 + 1) * 512 = 1024
                    // (2.0), and 2 (0.2) gives 512 (1.0).
                    int int_major = (int_versionno / 512 + 1) * 512;
                    // The current version row is renumbered in place to the major number rather
                    // than added, so the minor number no longer exists.
                    ret = dbparameters.execute(obj_db, "update " + obj_db.datadb + "kb_version " + obj_db.rowlock + " set version_no=?,status=?,published_date=getdate() where fileid=? and version_no=?",
                        int_major, dmsconstants.DMS_PUBLISH, id, int_versionno);
                    // The file's current, last checked-in and last published versions all move to
                    // the new major number.
                    if (ret == 0) ret = updaterow("current_state=?,ispublished=1,lastpublishedby=?,lastpublisheddate=getdate(),lastpublishedversion=?,lastcheckedinversion=?,currentversion=?,temp_comment=?",
                        dmsconstants.DMS_PUBLISH, obj_user.user_kid, int_major, int_major, int_major, "");
                    if (ret == 0) using (metadata obj_md = filemetadata()) ret = obj_md.publish();
                    if (ret == 0) ret = addtosearchqueue((int)indexaction.add);
                }
                // The done event is raised only when every step of the action succeeded.
                if (ret == 0) ret = raisevent(doneevents[int_action]);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfile.complete", "");
                ret = -1;
            }
            return ret;
        }
        /// <summary>Moves the file to the recycle bin, from where recyclefile restores or purges it.</summary>
        public int trash()
        {
            // A file already in the bin counts as not existing, so it cannot be binned twice.
            if (!ifexists || num("binflag") != 0) return errorconstants.DMS_FILENOTEXIST;
            if (!hasaccess(dmsconstants.DMS_SECURITY_DELETECONTENT)) return (int)errorcode.AccessDenied;
            return movetobin();
        }
        /// <summary>
        /// A kb_bin row, binflag 1, and for file-system storage the content of the minor versions
        /// (those recyclefile moves back), the hidden files and thumbnails moved to
        /// storagepath\bin\binid (where recyclefile looks).
        /// </summary>
        int movetobin()
        {
            int ret = -1;
            dmsbin obj_bin = null;
            try
            {
                using (dmsbin obj_newbin = new dmsbin())
                {
                    obj_newbin.db = obj_db;
                    obj_newbin.loggedinuser = obj_user;
                    // The bin helper is disposed by using, while the bin row it returns stays open
                    // in obj_bin until finally.
                    ret = obj_newbin.add(boxid, id, "2002", out obj_bin);
                }
                if (ret != 0) return ret;
                string str_binid = obj_bin.id;
                // The file is flagged first; later steps read the refreshed row, and its storage
                // path still points at the original folder.
                ret = updaterow("binflag=1,binid=?", str_binid);
                if (ret == 0 && storagetype == dmsconstants.DMS_STORAGE_FILESYSTEM)
                    ret = movecontent(col("storage_path") + "\\bin\\" + str_binid);
                // After content, metadata is deleted, then the search index entry is queued for
                // removal and the delete event is raised, each only if the previous step
                // succeeded.
                if (ret == 0) using (metadata obj_md = filemetadata()) ret = obj_md.delete();
                if (ret == 0) ret = addtosearchqueue((int)indexaction.delete);
                if (ret == 0) ret = raisevent(globalconstants.DMS_EVENT_DELETEFILE);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfile.movetobin", "");
                ret = -1;
            }
            finally
            {
                // Runs on every path, including an early return, so the bin row object is always
                // released.
                if (obj_bin != null) obj_bin.Dispose();
            }
            return ret;
        }
        int movecontent(string str_path)
        {
            fileoperation obj_fileoperation = new fileoperation();
            obj_fileoperation.db = obj_db;
            obj_fileoperation.loggedinuser = obj_user;
            // ret starts with the folder-creation result, and each move below runs only while ret
            // is still 0.
            int ret = obj_fileoperation.createpath(str_path);
            obj_fileoperation.Dispose();
            using (sqlfileversionlist obj_versions = new sqlfileversionlist())
            {
                obj_versions.db = obj_db;
                obj_versions.loggedinuser = obj_user;
                obj_versions.dmsassociated = obj_associated;
                // Only minor versions are moved; each version object is disposed inside the loop
                // even after a failed move.
                obj_versions.getminorversions(id);
                foreach (sqlfileversion obj_version in obj_versions.items)
                {
                    if (ret == 0) ret = obj_version.moveto(str_path);
                    obj_version.Dispose();
                }
            }
            sysfilelist obj_hidden = new sysfilelist();
            obj_hidden.db = obj_db;
            obj_hidden.loggedinuser = obj_user;
            obj_hidden.dmsassociated = obj_associated;
            // Hidden files and thumbnails are found under the file's current physical folder and
            // moved into the bin folder.
            obj_hidden.storagepath = phyicalfolderpath;
            obj_hidden.storagetype = storagetype;
            obj_hidden.getallsysfiles(id, "2002");
            foreach (sysfile obj_file in obj_hidden.items)
                if (ret == 0) ret = obj_file.moveto(str_path);
            obj_hidden.Dispose();
            thumbnaillist obj_thumbs = new thumbnaillist();
            obj_thumbs.db = obj_db;
            obj_thumbs.loggedinuser = obj_user;
            obj_thumbs.dmsassociated = obj_associated;
            obj_thumbs.storagepath = phyicalfolderpath;
            obj_thumbs.storagetype = storagetype;
            obj_thumbs.getallthumbnails(id, "2002");
            foreach (thumbnail obj_thumb in obj_thumbs.items)
                if (ret == 0) ret = obj_thumb.moveto(str_path);
            obj_thumbs.Dispose();
            return ret;
        }
        /// <summary>Deletes the file for good: to the bin, then purged there by recyclefile.</summary>
        public int delete()
        {
            // trash applies the existence, bin and delete-rights checks, so a file already in the
            // bin is refused here too.
            int ret = trash();
            if (ret != 0) return ret;
            using (recyclefile obj_bin = new recyclefile())
            {
                obj_bin.db = obj_db;
                obj_bin.loggedinuser = obj_user;
                obj_bin.dmsassociated = obj_associated;
                // The bin entry is loaded again by file id before recyclefile purges it.
                ret = obj_bin.load(id);
                if (ret == 0) ret = obj_bin.trashfileinbin();
            }
            return ret;
        }
        int updaterow(string str_set, params object[] obj_values)
        {
            object[] obj_all = new object[obj_values.Length + 1];
            // Caller values come first and the file id goes last, matching the final ? in "where
            // fileid=?".
            obj_values.CopyTo(obj_all, 0);
            obj_all[obj_values.Length] = id;
            try
            {
                dbparameters.execute(obj_db, "update " + obj_db.datadb + "kb_file " + obj_db.rowlock + " set " + str_set + " where fileid=?", obj_all);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfile.updaterow", str_set);
                return -1;
            }
            // After the update, the row is reloaded and the reload's result is returned; a thrown
            // update returns -1 without reloading.
            return refresh();
        }
        #endregion

        #region shared SQL (also used by sqlfolder and sqlbox)
        /// <summary>Links an object to a versioning config (kb_ref_config), as sqlrepository.addrefconfig does for repositories.</summary>
        internal static int saverefconfig(karomidb db, string str_configid, string str_objectid, string str_objecttype, int int_inherit)
        {
            DataSet obj_ds;
            try
            {
                // The existence check is by configid alone.
                dbparameters.getdataset(db, "select configid from " + db.datadb + "kb_ref_config" + db.nolock + " where configid=?", out obj_ds, str_configid);
                bool bool_exists = obj_ds.Tables[0].Rows.Count > 0;
                obj_ds.Dispose();
                if (bool_exists)
                    return dbparameters.execute(db, "update " + db.datadb + "kb_ref_config " + db.rowlock + " set inherit=? where configid=?", int_inherit, str_configid);
                return dbparameters.execute(db, "insert into " + db.datadb + "kb_ref_config " + db.rowlock + " (configid,objectid,objecttype,inherit) values (?,?,?,?)", str_configid, str_objectid, str_objecttype, int_inherit);
            }
            catch (Exception e)
            {
                db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfile.saverefconfig", "");
                return -1;
            }
        }
        /// <summary>Replaces an object's local rights (kb_rights, inherit 0) by the comma-separated security ids.</summary>
        internal static int savelocalrights(karomidb db, string str_boxid, string str_objectid, string str_objecttype, string str_securityids)
        {
            try
            {
                // All local rows (inherit 0) of the object in this tenant are removed first, so
                // the new list replaces them rather than adding to them.
                dbparameters.execute(db, "delete from " + db.datadb + "kb_rights " + db.rowlock + " where object_id=? and object_type=? and inherit=0 and tenant_id=?", str_objectid, str_objecttype, db.tenantid);
                // Null is read as an empty list. For example, "a, b,,c" inserts rows for a, b and
                // c, and blank entries are skipped.
                foreach (string str_securityid in (str_securityids ?? "").Split(','))
                    if (str_securityid.Trim() != "")
                        dbparameters.execute(db, "insert into " + db.datadb + "kb_rights " + db.rowlock + " (box_id,object_id,object_type,security_id,inherit,tenant_id) values (?,?,?,?,0,?)",
                            str_boxid, str_objectid, str_objecttype, str_securityid.Trim(), db.tenantid);
                return 0;
            }
            catch (Exception e)
            {
                db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfile.savelocalrights", "");
                return -1;
            }
        }
        #endregion

        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already released everything, so the finalizer call is suppressed.
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposedStatus)
        {
            // Work happens only on the first explicit call; the finalizer passes false and so does
            // nothing.
            if (!IsDisposed && disposedStatus)
            {
                Close();
                // The shared dmsassociated is disposed only when loadassociated created it here.
                if (initialisation && obj_associated != null) obj_associated.Dispose();
                obj_associated = null;
                obj_user = null;
                obj_db = null;
                IsDisposed = true;
            }
        }
        ~sqlfile()
        {
            // With false nothing is released, because the helpers are managed objects with their
            // own disposal.
            Dispose(false);
        }
    }
}
