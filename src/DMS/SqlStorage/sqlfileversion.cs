/*
 * Wraps one document-version row in a lazily loaded data access object. `load`, `loadbyno` or
 * `datarow` fills a one-row DataSet, and almost every property reads row 0 of that set. `ifexists`
 * guards each read, so an unloaded object returns null, empty or 0. Content, hidden files,
 * thumbnails, metadata and the parent file are each built on demand as new objects. They get this
 * object's database, user, shared dmsassociated and storage context (`storagetype`,
 * `phyicalfolderpath`, `repositoryid`, `contenttypeid`), and the caller must dispose them. Writes
 * go straight to the kb_version or kb_file tables by SQL, and the successful paths of `update` and
 * `trash` then raise an event built from the in-memory row.
 */
using System;
using System.Data;
namespace Fendetec.DMS.SqlStorage
{
    public class sqlfileversion : IDisposable
    {
        Fendetec.Util.karomidb obj_db;
        Fendetec.Security.user obj_user;
        bool IsDisposed;
        /// <summary>
        /// Holds the loaded version as table 0 with at most one row in normal use; it is replaced
        /// on every load and copied from a parent set by datarow.
        /// </summary>
        System.Data.DataSet obj_dataset;
        dmsassociated obj_associated;
        /// <summary>
        /// True only when loadassociated created obj_associated itself; Dispose uses it so that an
        /// associated object passed in through the setter is not disposed here.
        /// </summary>
        bool initialisation;
        /// <summary>
        /// Cache for getusertype; the usertype setter can pre-seed it, and an empty string means
        /// not yet resolved.
        /// </summary>
        string str_usertype = "";

        public sqlfileversion()
        {
        }
        public Fendetec.Util.karomidb db
        {
            get
            {
                return obj_db;
            }
            set
            {
                obj_db = value;
            }
        }
        public Fendetec.Security.user loggedinuser
        {
            get
            {
                return obj_user;
            }
            set
            {
                obj_user = value;
            }
        }
        public Fendetec.Global.pageconfig pageconfig
        {
            get
            {
                return obj_associated.pageconfig;
            }
        }
        public IDMSevents dmsevents
        {
            get
            {
                return obj_associated.dmsevents;
            }
        }
        /// <summary>
        /// Creates the shared dmsassociated on first use, handing it this object's db and user, and
        /// marks it as owned. It then loads page configuration for the current repositoryid only
        /// when none is present, so the row must be loaded first. Returns 0 on success and -1 after
        /// logging any exception.
        /// </summary>
        public int loadassociated()
        {
            int ret = 0;
            try
            {
                if (obj_associated == null)
                {
                    obj_associated = new dmsassociated();
                    obj_associated.db = obj_db;
                    obj_associated.loggedinuser = obj_user;
                    initialisation = true;
                }
                if (obj_associated.pageconfig == null)
                {
                    obj_associated.loadassociated(repositoryid, "2001");
                }
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Dms.Sqlstorage.boxlist.loadassociated","");
                ret = -1;
            }
            return ret;
        }
        public dmsassociated dmsassociated
        {
            get
            {
                return obj_associated;
            }
            set
            {
                obj_associated = value;
            }
        }
        internal void datarow(ref System.Data.DataSet obj_parentdataset, ref System.Data.DataRow obj_row)
        {
            // DataSet.Clone copies only the schema, so ImportRow then adds the single passed row;
            // the object gets its own one-row table without running a query.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        public string usertype
        {
            // Pre-seeds the user type cache so getusertype does not have to load the parent file.
            set
            {
                str_usertype = value;
            }
        }
        
        // Common meta-model properties
        public bool ifexists
        {
            // Every row-backed getter depends on this check: it is false before any load, after
            // Dispose, and when the join in load matched no row.
            get
            {
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        public string id
        {
            get
            {
                if (ifexists)
                {
                    // Returns null when absent, whereas fileid returns an empty string; SQL built
                    // through sqlliteral turns both into an empty literal.
                    return obj_dataset.Tables[0].Rows[0][idcolname].ToString();
                }
                return null;
            }
        }
        // File version specific properties
        public string fileid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][fileidcolname].ToString();
                }
                return "";
            }
        }
        public string versionno
        {
            // Splits the stored integer into major and minor parts with base 512. For example,
            // 1025 gives major 2 and minor 1, shown as "2.1", while 1024 gives "2" because a zero
            // minor part is dropped.
            get
            {
                if (ifexists)
                {
                    int versionno = internalversionno / 512;
                    int versionminor = internalversionno % 512;
                    string verson = versionno.ToString();
                    if(versionminor > 0)
                    {
                        verson = verson + "." + versionminor.ToString();
                    }
                    return verson;
                }
                return "0";
            }
        }
        
        public int internalversionno
        {
            // Parses the column text directly, so a null or non-numeric value raises rather than
            // falling back to 0 as binflag and lastcheckedinversionno do.
            get
            {
                if (ifexists)
                {
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][versionnocolname].ToString());
                }
                return 0;
            }
        }
        public string contentguid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][contentguidcolname].ToString();
                }
                return null;
            }
        }
        public string versionexpirydate
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][versionexpirycolumn].ToString();
                }
                return null;
            }
        }
        public string versiontitle
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0]["versiontitle"].ToString();
                }
                return null;
            }
        }
        public int status
        {
            get
            {
                if (ifexists)
                {
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][statuscolname].ToString());
                }
                return 0;
            }
        }
        public string userkid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][userkidcolname].ToString();
                }
                return null;
            }
        }
        public Fendetec.Security.user userdetails
        {
            get
            {
                if (ifexists)
                {
                    // This local hides the logged-in user field; a new user object is loaded by
                    // userkid on every read, and the caller owns it.
                    Fendetec.Security.user obj_user = new Fendetec.Security.user();
                    obj_user.db = obj_db;
                    obj_user.loaduser(userkid);
                    return obj_user;
                }
                return null;
            }
        }
        public string checkedindate
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][checkedindatecolname].ToString();
                }
                return null;
            }
        }
        public string checkedoutdate
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][checkedoutdatecolname].ToString();
                }
                return null;
            }
        }
        public string publisheddate
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][publisheddatecolname].ToString();
                }
                return null;
            }
        }
        public string checkedincomment
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][checkedincommentcolname].ToString();
                }
                return null;
            }
        }
        public string checkedoutcomment
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][checkedoutcommentcolname].ToString();
                }
                return null;
            }
        }
        public string username
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][usernamecolname].ToString();
                }
                return null;
            }
        }
        public string folderid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0]["folderid"].ToString();
                }
                return null;
            }
        }
        public string title
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0]["title"].ToString();
                }
                return null;
            }
        }
        public string repositoryid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0]["repository_id"].ToString();
                }
                return null;
            }
        }
        public string repositoryname
        {
            get
            {
                // Returns an empty string rather than null when no row is loaded, which fullvpath
                // relies on when it substitutes the root segment.
                string repository_name = "";
                if (ifexists)
                {
                    repository_name = obj_dataset.Tables[0].Rows[0]["repository_name"].ToString();
                }
                return repository_name;
            }
        }
        public string boxid
        {
            get
            {
                string box_id = "";
                if (ifexists)
                {
                    box_id = obj_dataset.Tables[0].Rows[0]["box_id"].ToString();
                }
                return box_id;
            }
        }
        public string fullvpath
        {
            get
            {
                // Swaps the leading "root/" of the folder path for the repository name and then
                // appends the content file name. For example, root/a/b in repository R with file
                // x(1).doc becomes R/a/b/x(1).doc. Reading content runs the view-hit update on
                // kb_file, so each read of this property counts as a view.
                string fullvpath = foldervpath;
                if (fullvpath != "" && fullvpath != null)
                {
                    fullvpath = fullvpath.Replace("root/", repositoryname + "/");
                    using (IFileContent content = this.content)
                    {
                        if (content != null)
                        {
                            fullvpath = fullvpath + "/" + content.filename;
                        }
                    }
                }
                return fullvpath;
            }
        }
        public int storagetype
        {
            get
            {
                if (ifexists)
                {
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0]["storage_location"].ToString());
                }
                return 0;
            }
        }
        public string storagepath
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0]["storage_path"].ToString();
                }
                return null;
            }
        }
        
        public string foldervpath
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0]["foldervpath"].ToString();
                }
                return null;
            }
        }
        public int binflag
        {
            get
            {
                int ret = 0;
                if (ifexists)
                {
                    // A null or non-numeric column falls back to 0, so only a stored 1 makes trash
                    // remove the content as well.
                    if(!int.TryParse(obj_dataset.Tables[0].Rows[0]["binflag"].ToString(), out ret))
                    {
                        ret = 0;
                    }
                }
                return ret;
            }
        }

        public int lastcheckedinversionno
        {
            get
            {
                int ret = 0;
                if (ifexists)
                {
                    if (!int.TryParse(obj_dataset.Tables[0].Rows[0]["lastcheckedinversion"].ToString(), out ret))
                    {
                        ret = 0;
                    }
                }
                return ret;
            }
        }
        public string contenttypeid
        {
            get
            {
                string contenttypeid = "";
                if (ifexists)
                {
                    contenttypeid = obj_dataset.Tables[0].Rows[0]["content_typeid"].ToString();
                }
                return contenttypeid;
            }
        }
        
        public string phyicalfolderpath
        {
            get
            {
                // Requires a loaded row: foldervpath is null otherwise and Replace would throw.
                // The virtual path's forward slashes become backslashes and are appended to the
                // box storage path.
                return storagepath + foldervpath.Replace("/", "\\");
            }
        }
        public bool ishistorical
        {
            get
            {
                // A version counts as current when its internal number is at least the file's last
                // checked-in version; for example, 1025 against 1024 is not historical, while 512
                // against 1024 is.
                bool ishistorical = true;
                if (internalversionno >= lastcheckedinversionno)
                {
                    ishistorical = false;
                }
                return ishistorical;
            }
        }
        // Versio file specific
        public string idcolname
        {
            get
            {
                // The column-name getters below must match the names and aliases produced by
                // selectedcolumns, because each row getter indexes the DataRow by these strings.
                return "versionid";
            }
        }
        public string fileidcolname
        {
            get
            {
                return "fileid";
            }
        }
        public string versionnocolname
        {
            get
            {
                return "version_no";
            }
        }
        public string contentguidcolname
        {
            get
            {
                return "contentguid";
            }
        }
        public string versionexpirycolumn
        {
            get
            {
                return "version_expiry";
            }
        }
        public string statuscolname
        {
            get
            {
                return "status";
            }
        }
        public string userkidcolname
        {
            get
            {
                return "user_kid";
            }
        }
        public string checkedindatecolname
        {
            get
            {
                return "checkin_indate";
            }
        }
        public string checkedoutdatecolname
        {
            get
            {
                return "checkedout_date";
            }
        }
        public string publisheddatecolname
        {
            get
            {
                return "published_date";
            }
        }
        public string checkedincommentcolname
        {
            get
            {
                return "checkedincomment";
            }
        }
        public string checkedoutcommentcolname
        {
            get
            {
                return "checkedoutcomment";
            }
        }
        public string usernamecolname
        {
            get
            {
                return "user_lastname";
            }
        }
        // DMS meta-model properties
        public string uniqueuri
        {
            get
            {
                // Starts with ".aspx", so it is a suffix to be joined to a page name, carrying
                // this version's id, its file id and a fixed otype of 2002.
                return ".aspx?fversion=" + id + "&oid=" + fileid + "&otype=2002";
            }
        }
        public string propertyuri
        {
            get
            {
                return "";
            }
        }
        
        //File version specific events methods
        public int raisevent(string str_actionid)
        {
            // Serialises row 0 into xform XML under the name "dmsfile" and wraps it in an Event
            // envelope with this id, type code 2010 and the action id. It posts the envelope
            // through eventms.addevent and returns that call's result. Reading Rows[0] without a
            // check means an unloaded object ends in the catch and returns -1.
            int ret = -1;
            try
            {
                string xfversionxml;
                bool hastrigger = false;
                Fendetec.Util.xform.converttoxform(obj_dataset.Tables[0].Rows[0], "dmsfile", out xfversionxml);
                string xmlstring = "<Event><source><objectid>" + this.id + "</objectid><objecttype>2010</objecttype><actionid>" + str_actionid + "</actionid><model>" + xfversionxml + "</model></source></Event>";
                Fendetec.Messaging.eventms obj_event = null;
                Fendetec.Messaging.eventms obj_eventprocessmgnt = new Fendetec.Messaging.eventms();
                obj_eventprocessmgnt.db = obj_db;
                obj_eventprocessmgnt.loggedinuser = obj_user;
                ret = obj_eventprocessmgnt.addevent("2", repositoryid, "2001", str_actionid, 3, "", xmlstring, out obj_event, out hastrigger);
                // addevent may return no event object; when it does return one, the version,
                // folder and file ids are attached with type codes 2010, 2003 and 2002 before it
                // is released.
                if (obj_event != null)
                {
                    obj_event.addobjects(this.id, "2010");
                    obj_event.addobjects(folderid, "2003");
                    obj_event.addobjects(fileid, "2002");
                    obj_event.Dispose();
                    obj_event = null;
                }
                obj_eventprocessmgnt.Dispose();
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.DMS.sqlfileversion.raisevent", "");
                ret = -1;
            }
            return ret;
        }
        public sqlfile file
        {
            get
            {

                // Builds a new parent sqlfile on each read, sharing obj_associated. Callers must
                // dispose it, and this property is read several times by other members.
                sqlfile obj_file = null;
                obj_file = new sqlfile();
                obj_file.db = obj_db;
                obj_file.loggedinuser = obj_user;
                obj_file.dmsassociated = obj_associated;
                obj_file.load(fileid);
                return obj_file;
            }
        }
        string getusertype()
        {
            // This local is what the method returns if loading the file throws, so errors yield an
            // empty user type. If the file reports an empty type, the cache stays empty and the
            // file is loaded again on the next call.
            string str_usertype = "";
            try
            {
                if (this.str_usertype == "")
                {
                    using (sqlfile fileobj = file)
                    {
                        this.str_usertype = fileobj.usertype();
                    }
                }
                return this.str_usertype;
            }
            catch (Exception exp)
            {
                Fendetec.Util.errorlogger.logerror(exp);
            }
            return str_usertype;
        }
        /// <summary>
        /// Returns the stored content record for this version, creating and linking one if needed.
        /// It returns null for user type "2016" unless status is 4. A missing content guid is
        /// replaced by a new GUID. If no content record exists for that guid, checkcontent adds
        /// one, kb_version is pointed at the guid, and both this row and the content are reloaded.
        /// If the record exists but has no file name, one is generated from the title and version
        /// number.
        /// </summary>
        public sqlcontent nativecontent
        {
            get
            {
                sqlcontent obj_content = null;
                string str_usertype = getusertype();
                if(str_usertype == "2016" && status != 4)
                {
                    return null;
                }
                string str_contentguid = contentguid;
                if (str_contentguid == "" || str_contentguid == null)
                {
                    str_contentguid = System.Guid.NewGuid().ToString();
                }
                obj_content = new sqlcontent();
                obj_content.db = obj_db;
                obj_content.loggedinuser = obj_user;
                obj_content.dmsassociated = obj_associated;
                obj_content.storagetype = storagetype;
                obj_content.storagepath = phyicalfolderpath;
                obj_content.repositoryid = repositoryid;
                obj_content.contenttypeid = contenttypeid;
                obj_content.usertype = str_usertype;
                obj_content.load(str_contentguid);
                if (!obj_content.ifexists)
                {
                    checkcontent(str_contentguid);
                    obj_db.Execute(@"update " + obj_db.datadb + "kb_version " + obj_db.rowlock + " set contentguid='" + sqlliteral(str_contentguid) + "' where versionid='" + sqlliteral(id) + "'");
                    // Reloading the version makes contentguid reflect the value just written, so
                    // later reads on this object agree with the database.
                    load(id);
                    obj_content.load(str_contentguid);
                }
                else
                {
                    string str_contentfilename = obj_content.filename;
                    if (str_contentfilename == "" || str_contentfilename == null)
                    {
                        string filename = getfilename(title);

                        obj_content.updatefilename(filename);
                        obj_content.load(str_contentguid);
                    }
                }
                return obj_content;
            }
        }
        /// <summary>
        /// Loads the parent file, reads its user type and raises the given action on the file
        /// before choosing what to return. Folder key "_thumbnail" yields null, "_dms_prop" yields
        /// the native content, and any other key loads the hidden sysfile stored under that folder
        /// name for this version.
        /// </summary>
        IFileContent getversioncontent(string str_action)
        {
            string str_usertype;
            sqlfile obj_file;
            string str_folderkey;
            obj_file = file;
            str_usertype = obj_file.usertype();

            obj_file.raisevent(str_action);
            str_folderkey = obj_file.getviewfolder(str_usertype);
            if (str_folderkey != "_dms_prop")
            {
                if (str_folderkey == "_thumbnail")
                {
                    return null;
                }
                else
                {
                    return gethiddencontentbyfolder(str_folderkey);
                }
            }
            else
            {
                if (str_folderkey == "_dms_prop")
                {
                    return nativecontent;
                }
                else
                {
                    return null;
                }
            }
        }
        public IFileContent viewcontent
        {
            get
            {
                string str_sql;

                //Increment View Hits
                str_sql = "update " + obj_db.datadb + "kb_file " + obj_db.rowlock + " set view_hits=view_hits+1,last_vieweddate=getdate() where fileid='" + sqlliteral(fileid) + "'";
                obj_db.Execute(str_sql);
                return getversioncontent("2E0629");
            }
        }
        public IFileContent downloadcontent
        {
            get
            {
                string str_sql;

                //Increment View Hits
                str_sql = "update " + obj_db.datadb + "kb_file " + obj_db.rowlock + " set view_hits=view_hits+1,last_vieweddate=getdate() where fileid='" + sqlliteral(fileid) + "'";
                obj_db.Execute(str_sql);
                return getversioncontent("2E0332");
            }
        }
        public IFileContent content
        {
            get
            {
                string str_sql;

                //Increment View Hits
                str_sql = "update " + obj_db.datadb + "kb_file " + obj_db.rowlock + " set view_hits=view_hits+1,last_vieweddate=getdate() where fileid='" + sqlliteral(fileid) + "'";
                obj_db.Execute(str_sql);
                return nativecontent;
            }
        }
        public IFileContent internalcontent
        {
            get
            {
                return nativecontent;
            }
        }
        // File version selected columns
        public string selectedcolumns
        {
            get
            {
                // kb_folder.vpath is aliased as foldervpath, and the two date columns are aliased
                // to their own names, so the getters can find them by these exact names.
                return "kb_version.versionid,kb_version.fileid,kb_version.version_no,kb_version.contentguid,kb_version.status,kb_version.user_kid,kb_version.checkin_indate,kb_version.checkedout_date checkedout_date,kb_version.published_date published_date,kb_version.checkedincomment,kb_version.checkedoutcomment,portal_user.user_lastname,kb_file.folderid,kb_file.title,kb_folder.repository_id,kb_repository.repository_name,kb_repository.storage_location,kb_box.box_id,kb_box.storage_path,kb_folder.vpath as foldervpath,kb_file.binflag,kb_file.lastcheckedinversion,kb_file.content_typeid,kb_version.contentguid,kb_version.version_expiry,kb_version.versiontitle ";
            }
        }
        public int load(string str_versionid)
        {
            int ret = -1;
            string sql = "";
            try
            {
                // Inner joins reach file, folder, box (restricted to the current tenant) and
                // repository, so a version whose chain breaks at any of them loads with no row.
                // The user join is outer so that a missing user only leaves user_lastname empty.
                sql = "Select " + selectedcolumns + " from " + obj_db.datadb + "kb_version kb_version " + obj_db.nolock + " inner join " + obj_db.datadb + "kb_file kb_file " + obj_db.nolock + " on kb_version.versionid = '" + str_versionid.Replace("'", "''") + "' and kb_file.fileid=kb_version.fileid "
                        + " inner join " + obj_db.datadb + "kb_folder kb_folder " + obj_db.nolock + " on kb_folder.folderid=kb_file.folderid "
                        + " inner join " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " on kb_box.box_id=kb_folder.box_id and kb_box.tenant_id='" + obj_db.tenantid + "' "
                        + " inner join " + obj_db.configdb + "kb_repository kb_repository " + obj_db.nolock + " on kb_repository.repository_id=kb_box.repository_id "
                        + " left outer join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on kb_version.user_kid=portal_user.user_kid ";
                ret = obj_db.GetDataSet(sql, out obj_dataset);
                if (ret != 0)
                {
                    // A non-zero code from GetDataSet is passed on unchanged, and associated data
                    // is loaded only after a row was actually found.
                    return ret;
                }
                if (ifexists )
                {
                    loadassociated();
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.sqlfileversion.load", sql);
                ret = -1;
            }
            return ret;
        }
        public int loadbyno(string str_fileid, int int_versionno)
        {
            int ret = -1;
            string sql = "";
            try
            {
                // Same query as load, but it selects by file id and the stored internal version
                // number (for example, 1025 for 2.1) rather than by version id.
                sql = "Select " + selectedcolumns + " from " + obj_db.datadb + "kb_version kb_version " + obj_db.nolock + " inner join " + obj_db.datadb + "kb_file kb_file " + obj_db.nolock + " on kb_version.fileid = '" + str_fileid.Replace("'", "''") + "' and kb_version.version_no = " + int_versionno + " and kb_file.fileid=kb_version.fileid "
                    + " inner join " + obj_db.datadb + "kb_folder kb_folder " + obj_db.nolock + " on kb_folder.folderid=kb_file.folderid "
                    + " inner join " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " on kb_box.box_id=kb_folder.box_id and kb_box.tenant_id='" + obj_db.tenantid + "' "
                    + " inner join " + obj_db.configdb + "kb_repository kb_repository " + obj_db.nolock + " on kb_repository.repository_id=kb_box.repository_id "
                    + " left outer join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on kb_version.user_kid=portal_user.user_kid ";
                ret = obj_db.GetDataSet(sql, out obj_dataset);
                if (ret != 0)
                {
                    return ret;
                }
                if (ifexists)
                {
                    loadassociated();
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.sqlfileversion.loadbyno", sql);
                ret = -1;
            }
            return ret;
        }
        /// <summary>
        /// Makes sure a content record exists for the current guid, then asks the native content to
        /// copy data from the given content id. If nativecontent returns null for the user type,
        /// nothing is copied and the 0 from checkcontent is returned. Early returns inside the try
        /// still reach the finally, which disposes the content.
        /// </summary>
        public int copydata(string str_currentcontentid)
        {
            int ret = -1;
            sqlcontent obj_content = null;
            try
            {
                ret = checkcontent(contentguid);
                if (ret != 0)
                {
                    return ret;
                }
                obj_content = this.nativecontent;
                if (obj_content != null)
                {
                    ret = obj_content.copydata(str_currentcontentid);
                    if (ret != 0)
                    {
                        return ret;
                    }
                    obj_content.Dispose();
                }
                obj_content = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.sqlfileversion.copydata", "");
                ret = -1;
            }
            finally
            {
                if (obj_content != null)
                {
                    obj_content.Dispose();
                }
                obj_content = null;
            }
            return ret;
        }
        public int getpreviousversion(out sqlfileversion obj_version)
        {
            int ret = -1;
            string str_versionid;
            string sql = "";
            obj_version = null;
            try
            {
                // Takes the highest version number below this one for the same file, so for stored
                // numbers 512, 1024 and 1025 read from 1025, it picks 1024.
                sql = "select top 1 versionid,version_no from " + obj_db.datadb + "kb_version kb_version " + obj_db.nolock + " where fileid='" + sqlliteral(fileid) + "' and version_no < " + internalversionno + " order by version_no desc";
                ret = obj_db.GetSingleValue(sql, 0, out str_versionid);
                if (ret != 0)
                {
                    return ret;
                }
                if (str_versionid != "")
                {
                    // The new object creates and owns its own dmsassociated in its load. The
                    // caller owns obj_version, which is still returned when its load fails.
                    obj_version = new sqlfileversion();
                    obj_version.db = obj_db;
                    obj_version.loggedinuser = obj_user;
                    ret = obj_version.load(str_versionid);
                    if (ret != 0)
                    {
                        return ret;
                    }
                }
                else
                {
                    // No earlier version leaves obj_version null and returns 205008.
                    ret = 205008;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.sqlfileversion.getpreviousversion", sql);
                ret = -1;
            }
            return ret;
        }
        /// <summary>
        /// Status 5 deletes the version through trash. Status 3 records the comment and check-in
        /// time and then raises the "2E0611" action. Any other status returns -1 without writing,
        /// and a null comment throws and also ends in -1.
        /// </summary>
        public int update(int int_vstatus,string str_comment)
        {
            string str_sql = string.Empty;
            int ret = -1;
            try
            {
                if (int_vstatus == 5)
                {
                    ret = trash();
                    if (ret != 0)
                    {
                        return ret;
                    }
                    return ret;
                }
                else if (int_vstatus == 3)
                {
                    str_sql = "Update " + obj_db.datadb + "kb_version " + obj_db.rowlock + " set status = " + int_vstatus + ",checkedincomment=N'" + str_comment.Replace("'", "''") + "',checkin_indate = getdate() where versionid = '" + sqlliteral(id) + "'";
                }
                else
                {
                    return ret;
                }
                ret = obj_db.Execute(str_sql);
                if (ret != 0)
                {
                    return ret;
                }
                ret = raisevent("2E0611");
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.sqlfileversion.update", str_sql);
                ret = -1;
            }
            return ret;
        }
        public int updateversionfilename(string str_versionfilename)
        {
            string str_sql = string.Empty;
            string str_extension = "";
            int ret = -1;
            try
            {
                str_extension = Fendetec.Util.glbfunctions.getFileExtension(str_versionfilename);
                // Lowercases only the extension when it sits exactly at the end; for example,
                // "Report.PDF" with extension "PDF" is stored as "Report.pdf".
                if (!string.IsNullOrEmpty(str_extension) && str_versionfilename.EndsWith(str_extension, StringComparison.Ordinal))
                {
                    str_versionfilename = str_versionfilename.Substring(0, str_versionfilename.Length - str_extension.Length) + str_extension.ToLower();
                }
                // The N prefix writes the title as a Unicode literal; only versiontitle is changed
                // and no event is raised.
                str_sql = "Update " + obj_db.datadb + "kb_version " + obj_db.rowlock + " set versiontitle=N'" + str_versionfilename.Replace("'", "''") + "' where versionid = '" + sqlliteral(id) + "'";
                ret = obj_db.Execute(str_sql);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.sqlfileversion.updateversionfilename", str_sql);
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Renames the content to the new name with the version number added by getfilename; it
        /// returns 205007 if no row is loaded.
        /// </summary>
        public int rename(string str_newname)
        {
            string str_sql = string.Empty;
            string filename = "";
            int ret = -1;
            try
            {
                if (!ifexists)
                {
                    return 205007;
                }
                // versioncontent never returns null, but it loads by the stored guid without
                // creating a record, unlike nativecontent.
                using (sqlcontent obj_content = this.versioncontent)
                {
                    filename = getfilename(str_newname);
                    ret = obj_content.rename(filename);
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.sqlfileversion.rename", str_sql);
                ret = -1;
            }
            return ret;
        }
        public int restorefrombin(string str_path)
        {
            string str_sql = string.Empty;
            int ret = 0;
            try
            {
                if (!ifexists)
                {
                    return 205007;
                }
                using (sqlcontent obj_content = this.versioncontent)
                {
                    ret = obj_content.restorefrombin(str_path);
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.sqlfileversion.restorefrombin", str_sql);
                ret = -1;
            }
            return ret;
        }
        public int moveto(string str_path)
        {
            string str_sql = string.Empty;
            int ret = -1;
            try
            {
                if (!ifexists)
                {
                    return 205007;
                }
                using (sqlcontent obj_content = this.versioncontent)
                {
                    ret = obj_content.moveto(str_path);
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.sqlfileversion.moveto", str_sql);
                ret = -1;
            }
            return ret;
        }
        /// <summary>
        /// The order is metadata, then content when binflag is 1, then the kb_version row, then the
        /// "2E0327" event; the first non-zero step stops the chain. If metadata cannot be built,
        /// ret stays -1 and nothing else is removed.
        /// </summary>
        public int trash()
        {
            string str_sql = string.Empty;
            int ret = -1;
            try
            {
                if (!ifexists)
                {
                    return 205007;
                }
                using (metadata obj_md = this.metadata)
                {
                    if (obj_md != null)
                    {
                        ret = obj_md.trash();
                    }
                }
                if (ret != 0)
                {
                    return ret;
                }
                if (binflag == 1)
                {
                    using (sqlcontent obj_content = this.versioncontent)
                    {
                        ret = obj_content.trash();
                    }
                    if (ret != 0)
                    {
                        return ret;
                    }
                }
                str_sql = "delete from " + obj_db.datadb + "kb_version " + obj_db.rowlock + " Where versionid = '" + sqlliteral(id) + "'";
                ret = obj_db.Execute(str_sql);
                if (ret != 0)
                {
                    return ret;
                }
                // The event is raised after the delete, yet raisevent reads the in-memory row that
                // is still loaded, so the deleted version's data goes into the event.
                ret = raisevent("2E0327");
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.sqlfileversion.trash", str_sql);
                ret = -1;
            }
            return ret;
        }
        /// <summary>
        /// Builds content for the stored guid with the full storage context and no user type check,
        /// for operations that act on existing content.
        /// </summary>
        sqlcontent versioncontent
        {
            get
            {
                sqlcontent obj_content = null;
                obj_content = new sqlcontent();
                obj_content.db = obj_db;
                obj_content.loggedinuser = obj_user;
                obj_content.dmsassociated = obj_associated;
                obj_content.storagetype = storagetype;
                obj_content.storagepath = phyicalfolderpath;
                obj_content.repositoryid = repositoryid;
                obj_content.contenttypeid = contenttypeid;
                obj_content.usertype = getusertype();
                obj_content.load(contentguid);
                return obj_content;
            }
        }
        /// <summary>
        /// Forms base name, version in parentheses, a dot and extension; a base of "report",
        /// extension "pdf" and internal version 1025 give "report(2.1).pdf".
        /// </summary>
        string getfilename(string str_title)
        {
            string str_extn = Fendetec.Util.glbfunctions.getFileExtension(str_title);
            string str_title1 = Fendetec.Util.glbfunctions.getfilename(str_title);
            string filename = str_title1 + "(" + this.versionno + ")." + str_extn;
            return filename;
        }
        private static string sqlliteral(string str_value)
        {
            // Doubles single quotes for embedding in a quoted SQL literal; null becomes an empty
            // string.
            return str_value == null ? "" : str_value.Replace("'", "''");
        }
        /// <summary>
        /// Adds an empty content record (length 0, no type) under the given guid only when none
        /// exists, naming it from the title and version number. A failed load code is returned
        /// before anything is added.
        /// </summary>
        public int checkcontent(string str_contentguid)
        {
            string str_sql = "";
            int ret = -1;
            string str_filename;
            try
            {
                str_filename = getfilename(title);
                using (sqlcontent obj_content = new sqlcontent())
                {
                    obj_content.db = obj_db;
                    obj_content.loggedinuser = obj_user;
                    obj_content.dmsassociated = obj_associated;
                    obj_content.storagetype = storagetype;
                    obj_content.storagepath = phyicalfolderpath;
                    obj_content.repositoryid = repositoryid;
                    obj_content.contenttypeid = contenttypeid;
                    obj_content.usertype = getusertype();
                    ret = obj_content.load(str_contentguid);
                    if (ret != 0)
                    {
                        return ret;
                    }
                    if (obj_content.ifexists == false)
                    {
                        ret = obj_content.addcontent(str_contentguid, 0, "", str_filename);
                        if (ret != 0)
                        {
                            return ret;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.sqlfileversion.checkcontent", str_sql);
                ret = -1;
            }
            return ret;
        }
        /// <summary>
        /// Loads the metadata attached to this version (type code 2010), using the parent file's
        /// repository and content type. The file is disposed once the values are copied. It returns
        /// null when construction fails and possibly a partly loaded object when load throws; the
        /// caller must dispose.
        /// </summary>
        public metadata metadata
        {
            get
            {
                metadata obj_md = null;
                try
                {
                    using (sqlfile obj_file = this.file)
                    {
                        obj_md = new metadata();
                        obj_md.db = this.obj_db;
                        obj_md.loggedinuser = this.obj_user;
                        obj_md.repositoryid = obj_file.repositoryid;
                        obj_md.objectid = id;
                        obj_md.objecttype = "2010";
                        obj_md.contenttypeid = obj_file.contenttypeid;
                        obj_md.load();
                    }
                }
                catch (Exception exp)
                {
                    obj_db.logerror(exp, "Fendetec.Dms.Sqlstorage.sqlfileversion.metadata", "");
                }
                return obj_md;
            }
        }
        public string metadatainstancexml
        {
            get
            {
                string str_instancexml = "";
                metadata obj_md = null;
                // Reads one XML string and disposes the metadata at once, so repeated reads each
                // rebuild the file and metadata objects.
                obj_md = metadata;
                if (obj_md != null)
                {
                    str_instancexml = obj_md.datainstancexml;
                    obj_md.Dispose();
                }
                obj_md = null;
                return str_instancexml;
            }
        }
        public string metadataxml
        {
            get
            {
                string str_xml = "";
                metadata obj_md = null;
                obj_md = metadata;
                if (obj_md != null)
                {
                    str_xml = obj_md.dataxml;
                    obj_md.Dispose();
                }
                obj_md = null;
                return str_xml;
            }

        }
        /// <summary>
        /// Wraps the version element from getfileversionxml in an Object element of type 2010; a
        /// failing inner call returns its code with str_xml left as the opening tag only.
        /// </summary>
        public int export(out string str_xml)
        {
            str_xml = "";
            int ret = -1;
            string str_fileversions;
            try
            {
                str_xml = "<Object id=\"" + Fendetec.Util.glbfunctions.encodexml(this.id) + "\" type=\"2010\" >";
                ret = getfileversionxml(out str_fileversions);
                if (ret != 0)
                {
                    return ret;
                }
                str_xml = str_xml + str_fileversions;
                str_xml = str_xml + "</Object>";
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Dms.Sqlstorage.sqlfileversion.export", "");
                ret = -1;
            }
            return ret;
        }
        private string converttoimportformat(string str_input)
        {
            string str_output = "";
            if (str_input != "" && str_input != null)
            {

                // Stored date text is parsed with the database locale and rewritten in the export
                // format and locale; empty or null input gives an empty string, and a parse
                // failure throws into the caller's catch.
                System.Globalization.DateTimeFormatInfo obj_datetime = new System.Globalization.CultureInfo(obj_db.locale, false).DateTimeFormat;
                Fendetec.Util.date.systemtoinput(System.DateTime.Parse(str_input, obj_datetime), obj_db.exportformat, obj_db.exportlocale, out str_output);
            }
            return str_output;
        }
        int getfileversionxml(out string str_fileversionsxml)
        {
            str_fileversionsxml = "";
            string str_fversionxml = "";
            int ret = -1;
            try
            {
                 // Exports the internal version number rather than the display string, XML-encodes
                 // free text, and embeds the metadata XML as an encoded attribute value.
                 str_fileversionsxml = str_fileversionsxml + "<Version id=\"" + Fendetec.Util.glbfunctions.encodexml(this.id) + "\"" +
                                        " versionno=\"" + Fendetec.Util.glbfunctions.encodexml(internalversionno.ToString()) + "\"" +
                                        " status=\"" + Fendetec.Util.glbfunctions.encodexml(this.status.ToString()) + "\"" +
                                        " userkid=\"" + Fendetec.Util.glbfunctions.encodexml(this.userkid) + "\"" +
                                        " checkindate=\"" + converttoimportformat(this.checkedindate) + "\"" +
                                        " checkedoutdate=\"" + converttoimportformat(this.checkedoutdate) + "\"" +
                                        " publisheddate=\"" + converttoimportformat(this.publisheddate) + "\"" +
                                        " checkedincomment=\"" + Fendetec.Util.glbfunctions.encodexml(checkedincomment) + "\"" +
                                        " checkedoutcomment=\"" + Fendetec.Util.glbfunctions.encodexml(checkedoutcomment) + "\"" +
                                        " metadataxml=\"" + Fendetec.Util.glbfunctions.encodexml(metadataxml) + "\"" +
                                        " >";
                // Returns the content helper's code; that helper returns 0 with an empty string
                // when there is no content, so the Version element may have no body.
                ret = getversioncontentxml(out str_fversionxml);
                
                str_fileversionsxml = str_fileversionsxml + str_fversionxml;
                str_fileversionsxml = str_fileversionsxml + "</Version>";
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Dms.Sqlstorage.sqlfileversion.getfileversionxml", "");
                ret = -1;
            }            
            return ret;
        }
        int getversioncontentxml(out string str_vcontentxml)
        {
            str_vcontentxml = "";
            int ret = 0;
            long content_length = 0;
            try
            {
                // Nothing is written when the version has no content guid or the record is
                // missing.
                if (contentguid != "" && contentguid != null)
                {
                    using (sqlcontent obj_vcontent = new sqlcontent())
                    {
                        obj_vcontent.db = obj_db;
                        obj_vcontent.loggedinuser = obj_user;
                        obj_vcontent.dmsassociated = obj_associated;
                        obj_vcontent.storagetype = storagetype;
                        obj_vcontent.storagepath = phyicalfolderpath;
                        obj_vcontent.repositoryid = repositoryid;
                        obj_vcontent.contenttypeid = contenttypeid;
                        obj_vcontent.usertype = getusertype();
                        obj_vcontent.load(contentguid);
                        if (obj_vcontent.ifexists)
                        {
                            content_length = obj_vcontent.contentlength;
                            byte[] push_content = new byte[content_length];
                            push_content = obj_vcontent.content;
                            string str_content = "";
                            if (push_content != null)
                            {
                                // The whole file is loaded into memory and inlined as Base64 text
                                // in an attribute, so export size grows with the content.
                                // contentlength is taken from the record, not from the byte array.
                                str_content = System.Convert.ToBase64String(push_content, 0, push_content.Length);
                            }
                            str_vcontentxml = "<VersionContent content=\"" + Fendetec.Util.glbfunctions.encodexml(str_content) + "\" " +
                                              "contentlength=\"" + Fendetec.Util.glbfunctions.encodexml(content_length.ToString()) + "\" " +
                                              "contenttype=\"" + Fendetec.Util.glbfunctions.encodexml(obj_vcontent.contenttype) + "\" " +
                                              "extension=\"" + Fendetec.Util.glbfunctions.encodexml(obj_vcontent.extension) + "\" " +
                                              "contentid=\"" + Fendetec.Util.glbfunctions.encodexml(obj_vcontent.id) + "\" " +
                                              "filename=\"" + Fendetec.Util.glbfunctions.encodexml(obj_vcontent.filename) + "\" " +
                                              "></VersionContent>";
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Dms.Sqlstorage.sqlfileversion.getversioncontentxml", "");
                ret = -1;
            }
            return ret;
        }
        public int updatedataxml(string str_dataxml)
        {
            int ret = -1;
            string str_sql = "";
            try
            {
                // The dataxml value is written as a non-Unicode literal, unlike versiontitle and
                // checkedincomment.
                str_sql = "Update " + obj_db.datadb + "kb_version " + obj_db.rowlock + " set dataxml = '" + str_dataxml.Replace("'", "''") + "' where versionid = '" + sqlliteral(this.id) + "'";
                ret = obj_db.Execute(str_sql);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                ret = -1;
            }
            return ret;
        }
        /// <summary>
        /// Looks up a hidden system file of this version by folder name, giving it the storage
        /// context with an empty user type. It returns the object even when nothing was found, so
        /// callers check its own state; null comes back only if construction threw.
        /// </summary>
        public sysfile gethiddencontentbyfolder(string str_foldername)
        {
            sysfile obj_content = null;
            try
            {
                obj_content = new sysfile();
                obj_content.db = obj_db;
                obj_content.loggedinuser = obj_user;
                obj_content.dmsassociated = obj_associated;
                obj_content.storagetype = storagetype;
                obj_content.storagepath = phyicalfolderpath;
                obj_content.repositoryid = repositoryid;
                obj_content.contenttypeid = contenttypeid;
                obj_content.usertype = "";
                obj_content.loadbyname(str_foldername, id, "2010");
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Dms.Sqlstorage.sqlfileversion.gethiddencontent", "");
            }
            return obj_content;
        }
        /// <summary>
        /// Same as the folder lookup, but matched by file extension.
        /// </summary>
        public sysfile gethiddencontentbyextension(string str_extension)
        {
            sysfile obj_content = null;
            try
            {
                obj_content = new sysfile();
                obj_content.db = obj_db;
                obj_content.loggedinuser = obj_user;
                obj_content.dmsassociated = obj_associated;
                obj_content.storagetype = storagetype;
                obj_content.storagepath = phyicalfolderpath;
                obj_content.repositoryid = repositoryid;
                obj_content.contenttypeid = contenttypeid;
                obj_content.usertype = "";
                obj_content.loadbyextension(str_extension, id, "2010");
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Dms.Sqlstorage.sqlfileversion.gethiddencontent", "");
            }
            return obj_content;
        }
        /// <summary>
        /// Same as the folder lookup, but matched by id.
        /// </summary>
        public sysfile gethiddencontentbyid(string str_folderid)
        {
            sysfile obj_content = null;
            try
            {
                obj_content = new sysfile();
                obj_content.db = obj_db;
                obj_content.loggedinuser = obj_user;
                obj_content.dmsassociated = obj_associated;
                obj_content.storagetype = storagetype;
                obj_content.storagepath = phyicalfolderpath;
                obj_content.repositoryid = repositoryid;
                obj_content.contenttypeid = contenttypeid;
                obj_content.usertype = "";
                obj_content.load(str_folderid, id, "2010");
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Dms.Sqlstorage.sqlfileversion.gethiddencontentbyid", "");
            }
            return obj_content;
        }
        /// <summary>
        /// Overwrites a hidden file only if one already exists under that folder name, saving it as
        /// this version's id plus the stored system extension with mode 3; otherwise it returns
        /// 202009 without creating one.
        /// </summary>
        public int updatehidden(string str_hiddenfoldername, byte[] content)
        {
            int ret = -1;
            sysfile obj_content = null;
            string str_filename = "";
            try
            {
                obj_content = new sysfile();
                obj_content.db = obj_db;
                obj_content.loggedinuser = obj_user;
                obj_content.dmsassociated = obj_associated;
                obj_content.storagepath = phyicalfolderpath;
                obj_content.storagetype = storagetype;
                obj_content.loadbyname(str_hiddenfoldername, id, "2010");
                if (obj_content.ifexists)
                {
                    str_filename = id + "." + obj_content.sysextension;
                    ret = obj_content.save(str_filename, id, "2010", ref content, 3);
                }
                else
                {
                    ret = 202009;
                }
                obj_content.Dispose();
                obj_content = null;
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Dms.Sqlstorage.sqlfileversion.updatehidden", "");
                ret = -1;
            }
            return ret;
        }
        public int GetEventXml(string str_actionid, out string str_EventXML)
        {
            int ret = -1;
            string strxform = string.Empty;
            str_EventXML = string.Empty;
            try
            {
                // Unlike raisevent, this only builds XML: the file is the object (type 2002) with
                // this version as objectversionid, the file title as name, and the metadata
                // instance XML appended to the model.
                Fendetec.Util.xform.converttoxform(obj_dataset.Tables[0].Rows[0], "dmsfile", out strxform);

                if (strxform != null && strxform != "")
                {
                    str_EventXML = "<Event><source><moduleid>2</moduleid><objectid>" + (this.file).id + "</objectid><objecttype>2002</objecttype><objectversionid>" + this.id + "</objectversionid><actionid>" + str_actionid + "</actionid><name>" + (this.file).title + "</name><model>" + strxform + this.metadatainstancexml + "</model></source></Event>";
                    // Success is reported only when the xform serialisation produced text;
                    // otherwise the result is -1 with an empty string.
                    ret = 0;
                }
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Dms.Sqlstorage.sqlfileversion.GetEventXml", "");
                ret = -1;
            }
            return ret;
        }
        public int getthumbnailslist(out thumbnaillist obj_thumbnaillist)
        {
            obj_thumbnaillist = null;
            int ret = -1;
            try
            {
                // The list is created before loading, so the caller owns it and must dispose it
                // even when ret is non-zero.
                obj_thumbnaillist = new thumbnaillist();
                obj_thumbnaillist.loggedinuser = obj_user;
                obj_thumbnaillist.db = obj_db;
                obj_thumbnaillist.dmsassociated = obj_associated;
                obj_thumbnaillist.storagepath = phyicalfolderpath;
                obj_thumbnaillist.storagetype = storagetype;
                ret = obj_thumbnaillist.getallthumbnails(id, "2010");
            }
            catch (Exception exp)
            {
                obj_db.logerror(exp, "Fendetec.Dms.Sqlstorage.sqlfile.getthumbnails", "");
                ret = -1;
            }
            return ret;
        }
        public byte[] thumbcontent(string str_thumbid)
        {
            byte[] push_content = null;
            thumbnail obj_thumbnail = new thumbnail();
            obj_thumbnail.db = obj_db;
            obj_thumbnail.loggedinuser = obj_user;
            obj_thumbnail.dmsassociated = obj_associated;
            obj_thumbnail.storagepath = phyicalfolderpath;
            obj_thumbnail.storagetype = storagetype;
            obj_thumbnail.loadbyobject(str_thumbid, id, "2010");
            // When the thumbnail is flagged to render the original, the native file bytes are
            // returned instead, which are null if the user type blocks native content.
            if (obj_thumbnail.renderoriginal == 1)
            {
                using (sqlcontent obj_native = this.nativecontent)
                {
                    if (obj_native != null)
                    {
                        push_content = obj_native.content;
                    }
                }
            }
            else
            {
                push_content = obj_thumbnail.content;
            }
            obj_thumbnail.Dispose();
            obj_thumbnail = null;
            return push_content;
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Releases the associated object only when this instance created it, and always drops the
        /// references and disposes the DataSet. The finalizer path passes false and does nothing,
        /// and IsDisposed is set only on the explicit path.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    if (initialisation)
                    {
                        if (obj_associated != null)
                        {
                            obj_associated.Dispose();
                        }
                    }
                    obj_associated = null;
                    obj_user = null;
                    obj_db = null;
                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Runs only when Dispose was never called, since Dispose suppresses finalisation.
        /// </summary>
        ~sqlfileversion()
        {
            Dispose(false);
        }
    }
}
