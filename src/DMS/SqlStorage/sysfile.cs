/*
 * Represents one system file belonging to an object, whose content is kept either on disk under a
 * folder or as a sqlcontent record in the database. Its data is one cached row that joins
 * kb_sysfolders, kb_sysfiles and kb_contentmap. A caller sets db, loggedinuser, storagetype and
 * storagepath, then loads the row by folder id, folder name or folder extension; every column
 * getter reads that single row by ordinal. save writes the bytes to disk or to the content record,
 * makes sure a kb_sysfiles row exists, and then records the file name and task status. trash,
 * moveto, restorefrombin and export act on the loaded row. The viewer URL, MIME type and
 * disposition are worked out the first time viewersetting is read.
 */
using Fendetec.Security;
using Fendetec.Util;
using System;
using System.Data;
using System.Data.SqlClient;
namespace Fendetec.DMS.SqlStorage
{
    public class sysfile : System.IDisposable, IFileContent
    {
        #region declarations

        //referencevariable
        private karomidb obj_db;
        private user obj_user;
        /// <summary>
        /// Holds the loaded row. The getters read Tables[0].Rows[0] by ordinal, so the column order
        /// must match selectedcolumns. Each load replaces it, datarow fills it, and Dispose
        /// disposes it.
        /// </summary>
        private System.Data.DataSet obj_dataset;
        private dmsassociated obj_associated;
        /// <summary>
        /// Checked by Dispose before it disposes obj_associated.
        /// </summary>
        private bool initialisation;

        //local variables
        private bool IsDisposed;
        /// <summary>
        /// Compared with storageconstants.storagetype values to choose between disk and database in
        /// content and save. Any other value makes content return null, and save treats it like
        /// database storage.
        /// </summary>
        private int int_storagetype;
        /// <summary>
        /// Root folder for file-system storage; a file lives at storagepath\foldername\filename.
        /// </summary>
        private string str_storagepath = "";
        /// <summary>
        /// repositoryid, contenttypeid and usertype start empty and are passed on to fileaccesslist
        /// and sqlcontent as context.
        /// </summary>
        private string str_repositoryid = "";
        private string str_contenttypeid = "";
        private string str_usertype = "";
        private string str_rowguid = "";
        /// <summary>
        /// Filled by the viewersetting getter and null until that first read.
        /// </summary>
        private viewersetting obj_viewersetting;
        #endregion

        #region Constructor

        public sysfile()
            : base()
        {

        }
        #endregion Constructor

        #region properties

        public Fendetec.Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        public Fendetec.Security.user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }
        public Fendetec.Global.pageconfig pageconfig
        {
            get { return obj_associated.pageconfig; }
        }

        public IDMSevents dmsevents
        {
            get { return obj_associated.dmsevents; }
        }

        public dmsassociated dmsassociated
        {
            get { return obj_associated; }
            set { obj_associated = value; }
        }

        public int storagetype
        {
            get { return int_storagetype; }
            set { int_storagetype = value; }
        }

        public string storagepath
        {
            get { return str_storagepath; }
            set { str_storagepath = value; }
        }

        internal string repositoryid
        {
            get { return str_repositoryid; }
            set { str_repositoryid = value; }
        }

        internal string contenttypeid
        {
            get { return str_contenttypeid; }
            set { str_contenttypeid = value; }
        }

        internal string usertype
        {
            get { return str_usertype; }
            set { str_usertype = value; }
        }

        /// <summary>
        /// Clone copies only the parent dataset's schema, and ImportRow then adds the one row. This
        /// object therefore keeps its own single-row dataset, separate from the parent's rows.
        /// </summary>
        internal void datarow(ref System.Data.DataSet obj_parentdataset, ref System.Data.DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// Returns column 0, folder_id, which is the same value folderid returns; null when nothing
        /// is loaded.
        /// </summary>
        public string id
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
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
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                return null;
            }
        }
        public string foldername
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

        /// <summary>
        /// Reads column 2, the folder's sysextension, which is the same value sysextension returns.
        /// </summary>
        public string documenttype
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                return null;
            }
        }

        public bool isnative
        {
            get
            {
                return false;
            }
        }

        public string sysextension
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Column 3, the folder's fsuffix.
        /// </summary>
        public string syssuffix
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// kb_sysfiles is outer-joined, so a folder with no file row for the object gives DBNull
        /// here, and ToString turns that into an empty string. ifentryindb relies on this.
        /// </summary>
        public string objectid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                }
                return null;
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

        /// <summary>
        /// Column 6. It is empty while the object has no kb_sysfiles row or the row's file name was
        /// never set, and iffileexists tests for that.
        /// </summary>
        public string filename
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
        public string fileextension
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
        /// <summary>
        /// TryParse leaves 0 when the column is DBNull or not numeric. For example, "3" gives 3 and
        /// an empty value gives 0.
        /// </summary>
        public int taskstatus
        {
            get
            {
                int int_taskstatus = 0;
                if (ifexists)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][8].ToString(), out int_taskstatus);
                }
                return int_taskstatus;
            }
        }

        /// <summary>
        /// Returns an empty string rather than null when nothing is loaded, and checkcontent treats
        /// both empty and null as needing a new GUID.
        /// </summary>
        public string contentguid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][9].ToString();
                }
                return "";
            }
        }

        /// <summary>
        /// Loaded at most once per instance. A failed load still leaves a partly filled setting
        /// that is not retried.
        /// </summary>
        public viewersetting viewersetting
        {
            get
            {
                if (obj_viewersetting == null)
                {
                    loadviewersetting();
                }
                return obj_viewersetting;
            }
        }
        /// <summary>
        /// Builds the setting in two steps. First, fileaccesslist picks a URL from the repository,
        /// content type, user type and sysextension. Second, a kb_contentmap query for the
        /// extension supplies a viewer URL, which is used only when the first step found none,
        /// together with the MIME type and the def_attach flag. The setting object is created and
        /// marked initialised before either lookup, so an exception still leaves it in place.
        /// Returns the query status, or -1 after logging.
        /// </summary>
        private int loadviewersetting()
        {
            int int_queryStatus = 0;

            try
            {
                obj_viewersetting = new viewersetting();
                obj_viewersetting.initialised = true;

                string str_url = "";

                //then check extension setting
                fileaccesslist obj_filelist = new fileaccesslist()
                {
                    db = obj_db,
                    loggedinuser = obj_user
                };
                int_queryStatus = obj_filelist.getmatchingviewer(repositoryid, contenttypeid, usertype, sysextension, out str_url);
                obj_filelist.Dispose();
                if (str_url != null && str_url != "")
                {
                    obj_viewersetting.fileurl = str_url;
                    obj_viewersetting.fileurlexist = true;
                }
                


                // sysextension is null when no row is loaded; Replace then throws, and the catch
                // logs it and returns -1.
                string str_query = "select kb_viewer.viewer_url,kb_contentmap.contenttype,kb_contentmap.def_attach from  " + obj_db.defaultdb + "kb_contentmap kb_contentmap " + obj_db.nolock +
                    "   left outer join " + obj_db.defaultdb + "kb_extensionmap kb_extensionmap " + obj_db.nolock + " on kb_contentmap.extension='" + sysextension.Replace("'", "''") + "' and  kb_contentmap.extension=kb_extensionmap.extension" +
                    " left outer join " + obj_db.defaultdb + "kb_viewer kb_viewer " + obj_db.nolock + " on kb_extensionmap.viewer_id=kb_viewer.viewer_id where kb_contentmap.extension='" + sysextension.Replace("'", "''") + "'";

                // This local dataset hides the field of the same name, so the loaded file row is
                // not touched.
                System.Data.DataSet obj_dataset = null;
                int_queryStatus = obj_db.GetDataSet(str_query, out obj_dataset);
                //check for defaultviewer


                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        // The extension-map viewer is only a fallback when fileaccesslist gave no
                        // URL.
                        if (str_url == null || str_url == "")
                        {
                            str_url = obj_dataset.Tables[0].Rows[0][0].ToString();
                        }
                        if (str_url != null && str_url != "")
                        {
                            obj_viewersetting.fileurl = str_url;
                            obj_viewersetting.fileurlexist = true;
                        }



                        // An empty contenttype in kb_contentmap falls back to the generic binary
                        // MIME type.
                        string str_mimetype = obj_dataset.Tables[0].Rows[0][1].ToString();
                        if (str_mimetype == "")
                        {
                            str_mimetype = "application/octet-stream";
                        }
                        obj_viewersetting.mimetype = str_mimetype;
                        //look for default disposition
                        obj_viewersetting.defaultdisposition = defaultdisposition(obj_dataset.Tables[0].Rows[0][2].ToString());

                    }
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }

            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.sqlfile.loadviewersetting", "");
                int_queryStatus = -1;
            }

            return int_queryStatus;
        }

        /// <summary>
        /// Maps def_attach to a disposition. 0, empty or non-numeric text gives "inline", and any
        /// other integer, such as 1, gives "attachment".
        /// </summary>
        private string defaultdisposition(string str_data)
        {
            string str_disposition = "attachment";
            int int_data = 0;
            if (!int.TryParse(str_data, out int_data))
            {
                int_data = 0;
            }
            if (int_data == 0)
            {
                str_disposition = "inline";
            }
            return str_disposition;
        }

        /// <summary>
        /// True once a load returned at least one row; Tables[0] is assumed to exist whenever the
        /// dataset is set.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// A row can exist for the folder alone; this also requires a file name from the joined
        /// kb_sysfiles row.
        /// </summary>
        public bool iffileexists
        {
            get
            {
                bool bool_fileexists = false;

                if (this.ifexists && filename != null && filename != "")
                {
                    bool_fileexists = true;
                }

                return bool_fileexists;
            }
        }

        /// <summary>
        /// True when the joined kb_sysfiles row exists, shown by a non-empty object_id.
        /// </summary>
        public bool ifentryindb
        {
            get
            {
                bool bool_entryindb = false;

                if (this.ifexists && objectid != null && objectid != "")
                {
                    bool_entryindb = true;
                }

                return bool_entryindb;
            }
        }

        /// <summary>
        /// With storagepath C:\store and folder name docs this gives C:\store\docs. With nothing
        /// loaded, foldername is null and the result is C:\store\.
        /// </summary>
        public string filestoragepath
        {
            get
            {
                return storagepath + "\\" + foldername;
            }
        }

        public string filefullpath
        {
            get
            {
                return filestoragepath + "\\" + filename;
            }
        }

        /// <summary>
        /// Reads from disk at filefullpath for file-system storage, or reads the sqlcontent record
        /// named by contentguid for database storage. Any other storagetype gives null.
        /// </summary>
        public byte[] content
        {
            get
            {
                byte[] bx_content = null;

                if (storagetype == ((int)storageconstants.storagetype.filesystem))
                {
                    bx_content = getfilesystemcontent();
                }
                else if (storagetype == ((int)storageconstants.storagetype.database))
                {
                    bx_content = getdbcontent();
                }
                return bx_content;
            }
        }

        /// <summary>
        /// Loads the sqlcontent record with this object's context and returns its bytes. It returns
        /// null when the record is missing or something throws; errors here go to errorlogger, not
        /// obj_db.
        /// </summary>
        private byte[] getdbcontent()
        {
            byte[] bx_bytecontent = null;

            try
            {
                string str_guid = contentguid;
                sqlcontent obj_sqlcontent = new sqlcontent();
                obj_sqlcontent.db = obj_db;
                obj_sqlcontent.loggedinuser = obj_user;
                obj_sqlcontent.dmsassociated = obj_associated;
                obj_sqlcontent.storagetype = storagetype;
                obj_sqlcontent.repositoryid = repositoryid;
                obj_sqlcontent.contenttypeid = contenttypeid;
                obj_sqlcontent.load(str_guid);
                if (obj_sqlcontent.ifexists)
                {
                    bx_bytecontent = obj_sqlcontent.content;
                }
                obj_sqlcontent.Dispose();
                obj_sqlcontent = null;
            }
            catch (System.Exception ex)
            {
                errorlogger.logerror(ex);
            }

            return bx_bytecontent;

        }

        public long contentlength
        {
            get
            {
                if (ifexists)
                {
                    return 0;
                }
                return 0;
            }
        }


        /// <summary>
        /// Column 10, taken from kb_contentmap through the file's extension; it is DBNull, and so
        /// empty, when the extension has no mapping.
        /// </summary>
        public string contenttype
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

        private byte[] getfilesystemcontent()
        {
            return glbfunctions.readByteArrayFromFile(filefullpath);
        }
        #endregion

        #region methods

        /// <summary>
        /// Prepares a value for a single-quoted SQL literal by doubling its quotes, so a'b becomes
        /// a''b. A null value becomes an empty string.
        /// </summary>
        private static string sqlvalue(string str_value)
        {
            return str_value == null ? "" : str_value.Replace("'", "''");
        }

        /// <summary>
        /// Resolves both paths with GetFullPath, which collapses .. segments, and accepts only a
        /// path strictly below the folder, ignoring case. For example, folder C:\store\docs with
        /// path C:\store\docs\..\x.pdf resolves to C:\store\x.pdf, which lacks the prefix, so the
        /// result is false.
        /// </summary>
        private static bool isinsidefolder(string str_folder, string str_path)
        {
            // The trailing separator stops a sibling such as C:\store\docs2 from matching the
            // prefix C:\store\docs.
            string str_basefolder = System.IO.Path.GetFullPath(str_folder).TrimEnd('\\', '/') + "\\";
            string str_fullpath = System.IO.Path.GetFullPath(str_path);
            // The length test also rejects a path that resolves to the folder itself.
            return str_fullpath.StartsWith(str_basefolder, StringComparison.OrdinalIgnoreCase) && str_fullpath.Length > str_basefolder.Length;
        }

        /// <summary>
        /// This order defines the ordinals the getters use: 0 folder_id, 1 folder_name, 2
        /// sysextension, 3 fsuffix, 4 object_id, 5 object_type, 6 file_name, 7 fileextension, 8
        /// task_status, 9 contentguid, 10 contenttype.
        /// </summary>
        public string selectedcolumns
        {
            get
            {

                return "kb_sysfolders.folder_id,kb_sysfolders.folder_name,kb_sysfolders.extension as sysextension,kb_sysfolders.fsuffix,kb_sysfiles.object_id,kb_sysfiles.object_type,kb_sysfiles.file_name,kb_sysfiles.extension as fileextension,kb_sysfiles.task_status,kb_sysfiles.contentguid,kb_contentmap.contenttype";
            }
        }
        /// <summary>
        /// Selects the folder by id and outer-joins the object's kb_sysfiles row, so a row comes
        /// back whenever the folder exists, even before any file was saved; the file columns are
        /// then DBNull. Returns GetDataSet's status, or -1 after logging the query.
        /// </summary>
        public int load(string str_sysfolderid, string str_objectid, string str_objecttype)
        {
            string str_query = "";
            int int_queryStatus = 0;
            try
            {
                str_query = "select " + selectedcolumns + " from " + obj_db.defaultdb + "kb_sysfolders kb_sysfolders " + obj_db.nolock +
                    "  left outer join " + obj_db.datadb + "kb_sysfiles kb_sysfiles " + obj_db.nolock + " on  kb_sysfiles.object_id='" + sqlvalue(str_objectid) +
                    "' and kb_sysfiles.object_type='" + sqlvalue(str_objecttype) +
                    "' and kb_sysfolders.folder_id=kb_sysfiles.folder_id" +
                    "  left outer join " + obj_db.defaultdb + "kb_contentmap kb_contentmap " + obj_db.nolock + " on kb_sysfiles.extension=kb_contentmap.extension " +
                    " where kb_sysfolders.folder_id='" + sqlvalue(str_sysfolderid) + "'";


                int_queryStatus = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_queryStatus != 0)
                {
                    return int_queryStatus;
                }
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.hiddenfile.load", str_query);
                int_queryStatus = -1;
            }
            return int_queryStatus;

        }

        /// <summary>
        /// Same result shape as load, but it matches the folder by folder_name. When several rows
        /// match, the getters read only the first.
        /// </summary>
        public int loadbyname(string str_foldername, string str_objectid, string str_objecttype)
        {
            string str_query = "";
            int int_queryStatus = 0;
            try
            {
                str_query = "select " + selectedcolumns + " from " + obj_db.defaultdb + "kb_sysfolders kb_sysfolders " + obj_db.nolock +
                    "  left outer join " + obj_db.datadb + "kb_sysfiles kb_sysfiles " + obj_db.nolock + " on  kb_sysfiles.object_id='" + sqlvalue(str_objectid) +
                    "' and kb_sysfiles.object_type='" + sqlvalue(str_objecttype) +
                    "' and kb_sysfolders.folder_id=kb_sysfiles.folder_id" +
                    "  left outer join " + obj_db.defaultdb + "kb_extensionmap kb_extensionmap " + obj_db.nolock + " on kb_sysfiles.extension=kb_extensionmap.extension " +
                    " left outer join " + obj_db.defaultdb + "kb_viewer kb_viewer " + obj_db.nolock + " on kb_extensionmap.viewer_id=kb_viewer.viewer_id" +
                    " left outer join " + obj_db.defaultdb + "kb_contentmap kb_contentmap " + obj_db.nolock + " on kb_sysfiles.extension=kb_contentmap.extension " +
                    " where kb_sysfolders.folder_name='" + sqlvalue(str_foldername) + "'";


                int_queryStatus = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_queryStatus != 0)
                {
                    return int_queryStatus;
                }
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.hiddenfile.loadbyname", str_query);
                int_queryStatus = -1;
            }
            return int_queryStatus;

        }

        /// <summary>
        /// Same result shape as load, but it matches the folder's own extension column; only the
        /// first matching row is used by the getters.
        /// </summary>
        public int loadbyextension(string str_extension, string str_objectid, string str_objecttype)
        {
            string str_query = "";
            int int_queryStatus = 0;
            try
            {
                str_query = "select " + selectedcolumns + " from " + obj_db.defaultdb + "kb_sysfolders kb_sysfolders " + obj_db.nolock +
                    "  left outer join " + obj_db.datadb + "kb_sysfiles kb_sysfiles " + obj_db.nolock + " on  kb_sysfiles.object_id='" + sqlvalue(str_objectid) +
                    "' and kb_sysfiles.object_type='" + sqlvalue(str_objecttype) +
                    "' and kb_sysfolders.folder_id=kb_sysfiles.folder_id" +
                    "  left outer join " + obj_db.defaultdb + "kb_extensionmap kb_extensionmap " + obj_db.nolock + " on kb_sysfiles.extension=kb_extensionmap.extension " +
                    " left outer join " + obj_db.defaultdb + "kb_viewer kb_viewer " + obj_db.nolock + " on kb_extensionmap.viewer_id=kb_viewer.viewer_id" +
                    " left outer join " + obj_db.defaultdb + "kb_contentmap kb_contentmap " + obj_db.nolock + " on kb_sysfiles.extension=kb_contentmap.extension " +
                    " where kb_sysfolders.extension='" + sqlvalue(str_extension) + "'";


                int_queryStatus = obj_db.GetDataSet(str_query, out obj_dataset);
                if (int_queryStatus != 0)
                {
                    return int_queryStatus;
                }
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.hiddenfile.loadbyname", str_query);
                int_queryStatus = -1;
            }
            return int_queryStatus;

        }

        /// <summary>
        /// Needs a prior load so folderid and foldername are known. For file-system storage it
        /// creates the folder if needed, returns -1 for a name that resolves outside the folder,
        /// trashes any existing file there, writes the bytes, ensures a kb_sysfiles row and
        /// reloads. For database storage it ensures a content record through checkcontent and
        /// updates its bytes. Both paths finish by writing the file name and task status through
        /// update, and that status is returned.
        /// </summary>
        public int save(string str_filename, string str_objectid, string str_objecttype, ref byte[] byt_content, int int_taskstatus)
        {

            int int_queryStatus = 0;
            string str_foldername = "";
            string str_path = "";
            string str_query = "";

            string str_extension = "";
            string str_contentguid = "";
            try
            {
                str_extension = glbfunctions.getFileExtension(str_filename);
                if (storagetype == ((int)storageconstants.storagetype.filesystem))
                {
                    //create folder if it doesnt exist
                    str_foldername = filestoragepath;
                    if (!System.IO.Directory.Exists(str_foldername))
                    {
                        System.IO.Directory.CreateDirectory(str_foldername);
                    }

                    //delete existing file if available
                    str_path = str_foldername + "\\" + str_filename;
                    // The check comes after the path is built because str_filename can contain
                    // separators or .. segments.
                    if (!isinsidefolder(str_foldername, str_path))
                    {
                        return -1;
                    }
                    fileoperation obj_fileoperation = new fileoperation()
                    {
                        db = obj_db,
                        loggedinuser = obj_user
                    };
                    obj_fileoperation.trashfile(str_path, false);
                    int_queryStatus = obj_fileoperation.updatefile(str_path, ref byt_content);
                    obj_fileoperation.Dispose();
                    // A failed write returns before any database row is touched.
                    if (int_queryStatus != 0)
                    {
                        return int_queryStatus;
                    }

                    //insert a row into the sysfiles table if missing
                    int_queryStatus = checkhiddennotexist(str_objectid, str_objecttype, str_extension, "NULL");
                    // The reload puts the new row's objectid and objecttype into the cache. update
                    // below matches on them, and without the reload a row inserted just now would
                    // not be matched.
                    int_queryStatus = load(this.folderid, str_objectid, str_objecttype);
                }
                else
                {

                    // Null content is recorded with a byte count of 0.
                    long long_bytescount = 0;
                    if (byt_content != null)
                    {
                        long_bytescount = byt_content.Length;
                    }
                    str_contentguid = this.contentguid;
                    checkcontent(str_filename, str_contentguid, str_objectid, str_objecttype);
                    // contentguid is read again because checkcontent reloads the row when it
                    // creates a new content record.
                    str_contentguid = this.contentguid;
                    sqlcontent obj_sqlcontent = null;

                    //createandupdate content 
                    obj_sqlcontent = new sqlcontent();
                    obj_sqlcontent.db = obj_db;
                    obj_sqlcontent.loggedinuser = obj_user;
                    obj_sqlcontent.dmsassociated = obj_associated;
                    obj_sqlcontent.storagetype = storagetype;
                    obj_sqlcontent.storagepath = storagepath;
                    obj_sqlcontent.repositoryid = repositoryid;
                    obj_sqlcontent.contenttypeid = contenttypeid;

                    obj_sqlcontent.load(str_contentguid);
                    // The bytes are written only when the content record loads.
                    if (obj_sqlcontent.ifexists)
                    {
                        obj_sqlcontent.update(ref byt_content, long_bytescount, this.contenttype, str_extension);
                    }
                    obj_sqlcontent.Dispose();
                    obj_sqlcontent = null;

                    

                }

                //update hidden file table
                int_queryStatus = update(str_filename, int_taskstatus);
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.hiddenfolders.createpdf", str_query);
                int_queryStatus = -1;
            }
            return int_queryStatus;
        }

        /// <summary>
        /// Counts kb_sysfiles rows for the object, its type and the loaded folder, and inserts one
        /// with an empty file name and task status 0 only when the count is 0. Calling it twice
        /// therefore inserts once. Only the database-storage insert records the content guid.
        /// Returns the insert's status, 0 when a row already exists or the count cannot be parsed,
        /// or -1 after logging.
        /// </summary>
        public int checkhiddennotexist(string str_objectid, string str_objecttype, string str_extension, string str_contentguid)
        {
            //inserts a sysfiles row for the object if none exists
            int int_queryStatus = 0;
            string str_query = "";
            try
            {
                string str_rowcount = "";
                int int_rowcount = 0;
                str_query = "select count(*) from " + obj_db.datadb + "kb_sysfiles kb_sysfiles " + obj_db.nolock + " where object_id='" + str_objectid.Replace("'", "''") +
                    "' and object_type='" + str_objecttype.Replace("'", "''") + "' and folder_id='" + this.folderid + "'";
                // The count comes back as text; an empty or non-numeric answer skips the insert.
                obj_db.GetSingleValue(str_query, 0, out str_rowcount);


                if (int.TryParse(str_rowcount, out int_rowcount))
                {
                    if (int_rowcount == 0)
                    {

                        if (storagetype == ((int)storageconstants.storagetype.database))
                        {
                            // The N'' literals make the file name and extension Unicode strings,
                            // and task_status is written as the text '0'.
                            str_query = "insert into " + obj_db.datadb + "kb_sysfiles " + obj_db.rowlock +
                                " (object_id,object_type,file_name,folder_id,extension,task_status,contentguid) values " +
                                "('" + sqlvalue(str_objectid) + "','" + sqlvalue(str_objecttype) + "',N'','" + this.folderid + "',N'" + sqlvalue(str_extension) + "','0" +
                                "','" + sqlvalue(str_contentguid) + "')";
                        }
                        else
                        {
                            str_query = "insert into " + obj_db.datadb + "kb_sysfiles " + obj_db.rowlock +
                                " (object_id,object_type,file_name,folder_id,extension,task_status) values " +
                                "('" + sqlvalue(str_objectid) + "','" + sqlvalue(str_objecttype) + "',N'','" + this.folderid + "',N'" + sqlvalue(str_extension) + "','0" + "')";

                        }
                        int_queryStatus = obj_db.Execute(str_query);

                    }

                }

            }

            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.sysfile.checkhiddennotexist", str_query);
                int_queryStatus = -1;
            }
            return int_queryStatus;

        }

        /// <summary>
        /// Sets file_name and task_status on the row matching the cached objectid, objecttype and
        /// folderid, so it changes no row unless that row is loaded.
        /// </summary>
        private int update(string str_filename, int int_taskstatus)
        {
            int int_queryStatus = -1;
            string str_query = "";
            try
            {
                str_query = "update " + obj_db.datadb + "kb_sysfiles " + obj_db.rowlock + " set file_name='" + str_filename.Replace("'", "''") + "',task_status=" +
                    int_taskstatus + "  where object_id = '" +
                    sqlvalue(this.objectid) + "' and object_type = '" + sqlvalue(this.objecttype) + "' and folder_id = '" + this.folderid + "' ";
                int_queryStatus = obj_db.Execute(str_query);
            }

            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.sysfile.update", str_query);
                int_queryStatus = -1;
            }
            return int_queryStatus;

        }

        /// <summary>
        /// Makes sure a sqlcontent record exists for this file. An empty guid gets a new GUID, and
        /// a guid whose record does not load is also treated as new. For a new record it adds the
        /// content, ensures the kb_sysfiles row, stores the guid on it and reloads this row so
        /// contentguid returns the new value. An existing record leaves everything unchanged and
        /// returns 0.
        /// </summary>
        private int checkcontent(string str_filename, string str_contentguid, string str_objectid, string str_objecttype)
        {
            string str_query = "";
            bool bool_new = false;
            int int_queryStatus = -1;
            try
            {
                sqlcontent obj_sqlcontent = new sqlcontent();
                obj_sqlcontent.db = obj_db;
                obj_sqlcontent.loggedinuser = obj_user;
                obj_sqlcontent.dmsassociated = obj_associated;
                obj_sqlcontent.storagetype = storagetype;
                obj_sqlcontent.storagepath = storagepath;
                obj_sqlcontent.repositoryid = repositoryid;
                obj_sqlcontent.contenttypeid = contenttypeid;
                if (str_contentguid == "" || str_contentguid == null)
                {
                    str_contentguid = System.Guid.NewGuid().ToString();
                    bool_new = true;
                }
                else
                {
                    int_queryStatus = obj_sqlcontent.load(str_contentguid);
                    if (int_queryStatus != 0)
                    {
                        return int_queryStatus;
                    }
                    if (!obj_sqlcontent.ifexists)
                    {
                        bool_new = true;
                    }
                }
                if (bool_new)
                {
                    int_queryStatus = obj_sqlcontent.addcontent(str_contentguid, 0, "", str_filename);
                    if (int_queryStatus != 0)
                    {
                        return int_queryStatus;
                    }



                    string str_extension = glbfunctions.getFileExtension(str_filename);
                    // Runs before the guid update so that update has a row to change; when the row
                    // already existed, the guid reaches it only through the update.
                    int_queryStatus = checkhiddennotexist(str_objectid, str_objecttype, str_extension, str_contentguid);


                    //update the contentguid in the sysfiles table
                    str_query = "update " + obj_db.datadb + "kb_sysfiles " + obj_db.rowlock + " set contentguid='" + str_contentguid.Replace("'", "''") +
                        "' where object_id='" + sqlvalue(str_objectid) + "' and object_type='" + sqlvalue(str_objecttype) + "' and folder_id='" + this.folderid + "'";
                    int_queryStatus = obj_db.Execute(str_query);
                    if (int_queryStatus != 0)
                    {
                        return int_queryStatus;
                    }

                    // Reloads the cached row so contentguid and the file columns reflect what was
                    // just written.
                    int_queryStatus = load(this.folderid, str_objectid, str_objecttype);

                }
                obj_sqlcontent.Dispose();
                obj_sqlcontent = null;
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.sqlfileversion.checkcontent", str_query);
                int_queryStatus = -1;

            }
            return int_queryStatus;
        }

        public int update(ref byte[] byt_content, long long_startindex, long long_contentlength, string str_contenttype, string str_extension)
        {
            return 0;
        }

        public int update(ref byte[] byt_content, long long_contentlength, string str_contenttype, string str_extension)
        {
            return 0;
        }
        public int raisevent(string str_actionid)
        {
            return 0;
        }

        public int addcontent(string str_contentid, long long_contentlength, string str_contenttype, string str_extension)
        {
            return 0;
        }

        /// <summary>
        /// Moves the loaded file to str_path\foldername\filename, creating that folder first. It
        /// does nothing and returns 0 when no file name is loaded. The fileoperation is disposed on
        /// the normal path and the reference nulled, so the catch and finally blocks dispose it
        /// only when an exception left it set.
        /// </summary>
        public int moveto(string str_path)
        {
            int int_queryStatus = 0;
            fileoperation obj_fileoperation = null;
            try
            {
                if (filename != "" && filename != null)

                {
                    obj_fileoperation = new fileoperation();
                    obj_fileoperation.db = obj_db;
                    obj_fileoperation.loggedinuser = obj_user;
                    //AND CREATE A FOLDER
                    obj_fileoperation.createpath(str_path + "\\" + foldername);
                    int_queryStatus = obj_fileoperation.movefile(filefullpath, str_path + "\\" + foldername + "\\" + filename);
                    obj_fileoperation.Dispose();

                }
                obj_fileoperation = null;
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.sysfile.movetobin", "");
                int_queryStatus = -1;
                if (obj_fileoperation != null)
                {
                    obj_fileoperation.Dispose();
                }
                obj_fileoperation = null;
            }
            finally
            {
                if (obj_fileoperation != null)
                {
                    obj_fileoperation.Dispose();
                }
                obj_fileoperation = null;
            }
            return int_queryStatus;

        }



        /// <summary>
        /// Takes the file from directly under str_path, without the folder-name segment that moveto
        /// adds, and moves it to filefullpath. Returns 0 without acting when no file name is
        /// loaded.
        /// </summary>
        public int restorefrombin(string str_path)
        {
            int int_queryStatus = 0;
            fileoperation obj_fileoperation = null;
            try
            {
                if (filename != "" && filename != null)

                {
                    obj_fileoperation = new fileoperation();
                    obj_fileoperation.db = obj_db;
                    obj_fileoperation.loggedinuser = obj_user;
                    int_queryStatus = obj_fileoperation.movefile(str_path + "\\" + filename, filefullpath);
                    obj_fileoperation.Dispose();

                }
                obj_fileoperation = null;
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.sysfile.restorefrombin", "");
                int_queryStatus = -1;
                if (obj_fileoperation != null)
                {
                    obj_fileoperation.Dispose();
                }
                obj_fileoperation = null;
            }
            finally
            {
                if (obj_fileoperation != null)
                {
                    obj_fileoperation.Dispose();
                }
                obj_fileoperation = null;
            }
            return int_queryStatus;

        }


        /// <summary>
        /// For a loaded row, it trashes the content record first, then deletes the kb_sysfiles row,
        /// then raises the action event; any non-zero status stops the sequence there. With nothing
        /// loaded it does nothing and returns 0.
        /// </summary>
        public int trash()
        {
            string str_query = string.Empty;
            int int_queryStatus = 0;
            try
            {

                if (ifexists)
                {
                    int_queryStatus = trashfilesystem();
                    if (int_queryStatus != 0)
                    {
                        return int_queryStatus;
                    }
                    str_query = "delete from " + obj_db.datadb + "kb_sysfiles " + obj_db.rowlock + " where object_id = '" +
                        sqlvalue(this.objectid) + "' and object_type = '" + sqlvalue(this.objecttype) + "' and folder_id = '" + this.folderid + "' ";
                    int_queryStatus = obj_db.Execute(str_query);
                    if (int_queryStatus != 0)
                    {
                        return int_queryStatus;
                    }

                    //raise event 
                    int_queryStatus = raisevent("2E0327");


                }

            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sysfile.trash", str_query);
                int_queryStatus = -1;
            }

            return int_queryStatus;
        }

        /// <summary>
        /// Trashes the sqlcontent record named by contentguid when it exists. Exceptions are logged
        /// and the method still returns 0, so trash goes on to delete the row.
        /// </summary>
        private int trashfilesystem()
        {
            int int_queryStatus = 0;

            try
            {
                sqlcontent obj_sqlcontent = new sqlcontent();
                obj_sqlcontent.db = obj_db;
                obj_sqlcontent.loggedinuser = obj_user;
                obj_sqlcontent.dmsassociated = obj_associated;
                obj_sqlcontent.storagetype = storagetype;
                obj_sqlcontent.repositoryid = repositoryid;
                obj_sqlcontent.contenttypeid = contenttypeid;
                obj_sqlcontent.load(contentguid);
                if (obj_sqlcontent.ifexists)
                {
                    obj_sqlcontent.trash();
                }
                obj_sqlcontent.Dispose();
                obj_sqlcontent = null;
                if (int_queryStatus != 0)
                {
                    return int_queryStatus;
                }
                int_queryStatus = 0;
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sysfile.trashfilesystemcontent", "");
            }
            return int_queryStatus;

        }

        #endregion

        /// <summary>
        /// Writes an Object element carrying the folder id, object id and type, plus a fixed type
        /// attribute, around the Content element from getcontentxml. Output stays empty and the
        /// result is 0 when no file name is loaded.
        /// </summary>
        public int export(out string str_xml)
        {
            str_xml = "";
            int int_queryStatus = 0;
            string str_contentxml = "";
            try
            {
                //start of hiddenfolders 
                if (filename != null && filename != "")
                {
                    str_xml = "<Object id=\"" + glbfunctions.encodexml(folderid) + "\" oid=\"" + glbfunctions.encodexml(objectid) + "\" otype=\"" + glbfunctions.encodexml(objecttype) + "\" type=\"2021\" >";
                    int_queryStatus = getcontentxml(out str_contentxml);
                    if (int_queryStatus != 0)
                    {
                        return int_queryStatus;
                    }
                    str_xml = str_xml + str_contentxml;
                    str_xml = str_xml + "</Object>";
                }
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.thumbnail.export", "");
                int_queryStatus = -1;
            }
            return int_queryStatus;
        }
        /// <summary>
        /// Reads the stored bytes for the storage type and Base64-encodes them, so bytes 1, 2, 3 become
        /// "AQID". Any read failure is logged and gives -1.
        /// </summary>
        private int getcontentxml(out string str_contentxml)
        {
            str_contentxml = "";
            int int_queryStatus = 0;
            try
            {
                // content is null for an unrecognised storagetype or a missing database record,
                // and the Base64 step then throws into the catch.
                byte[] byt_content = content;
                string str_content = Convert.ToBase64String(byt_content, 0, byt_content.Length);
                // Each value is passed through encodexml before it goes into a double-quoted
                // attribute; the task status is written as decimal text.
                str_contentxml = "<Content content=\"" + glbfunctions.encodexml(str_content) +
                "\" filename=\"" + glbfunctions.encodexml(filename) +
                "\" extension=\"" + glbfunctions.encodexml(fileextension) +
                "\" taskstatus=\"" + glbfunctions.encodexml(taskstatus.ToString());

                str_contentxml += "\" ></Content>";
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.sqlfileversion.getcontentxml", "");
                int_queryStatus = -1;
            }
            return int_queryStatus;
        }
        #region Dispose and Destructor and Clone

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Only the explicit Dispose path releases anything. It disposes the cached dataset, and
        /// disposes obj_associated only when initialisation is set. After this, ifexists is false
        /// and the column getters return null.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {

            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    //dispose any dataset 
                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;

                    if (initialisation && obj_associated != null)
                    {
                        obj_associated.Dispose();
                    }
                    obj_associated = null;
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }

        ~sysfile()
        {
            Dispose(false);
        }

        #endregion //Dispose and Destructor and Clone
    }
}
