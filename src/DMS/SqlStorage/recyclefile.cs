/*
 * Represents one file held in a recycle bin of the SQL-backed document store. It loads that file's
 * single row by joining the file, bin, box, repository and folder tables, and exposes the row's
 * columns through read-only properties, mostly by column ordinal. After load, or after datarow
 * followed by loadassociated, a rights object gates most operations. trashfileinbin purges the
 * file through trashfile, clearbin and, for file-system storage, removal of the bin folder on
 * disk. restorefile moves the file back under a rebuilt parent folder and brings its stored files
 * out of the bin. Dispose releases the dmsassociated instance only when loadassociated created it.
 */
#region NameSpaces
using System;
using System.Xml;
using System.Xml.XPath;
using System.Data;
using Fendetec.Util;
using Fendetec.Global;
using Fendetec.Security;
using Fendetec.Messaging;
using Fendetec.Search;
#endregion

namespace Fendetec.DMS.SqlStorage
{
    /// <summary>
    /// Holds at most one loaded row in obj_dataset, and every column property reads from that row.
    /// db and loggedinuser must be assigned before load, loadassociated or any operation, because
    /// every query, log call and child object is built from obj_db and obj_user.
    /// </summary>
    public class recyclefile: IDisposable,IFendetecObject 
    {
         //Stores the database handler instance
        karomidb obj_db;
        //Stores the logged in user object
        user obj_user;
        //object to store the recent results that are fetched
        DataSet obj_dataset;
        /// <summary>
        /// Rights object filled only by loadassociated, through the dmssecurity of obj_associated.
        /// While it is null, hasaccess returns false, so every right-gated method reports access
        /// denied until loadassociated has succeeded.
        /// </summary>
        dmschecksecurity obj_rightsecurity;
        //Object to store all the associated property objects
        dmsassociated obj_associated = null;
        //To Track the disposed status of the object
        bool IsDisposed = false;
        //flag variable to track whether the objects are created locally or passed from the parent
        bool initialisation = false;

        #region Constructors
        /// <summary>
        /// Does no set-up. The caller must set db and loggedinuser, and then call load, or call
        /// datarow and then loadassociated, before the other members return data or pass rights
        /// checks.
        /// </summary>
        public recyclefile()
        {
            
        }
        #endregion

        #region Public Properties
        //Stores the database handler instance
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }
        //Stores the logged in user object
        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }
        /// <summary>
        /// Property that returns the language property class object
        /// </summary>
        public pageconfig pageconfig
        {
            // Reaches through obj_associated without a null check, so reading it before
            // loadassociated has run, or before dmsassociated has been set, throws a
            // NullReferenceException.
            get { return obj_associated.pageconfig; }
        }
        public dmsassociated dmsassociated
        {
            get { return obj_associated; }
            // Assigning a different instance clears initialisation, so Dispose will not dispose an
            // object supplied from outside. Reassigning the same instance keeps the flag as it is.
            set { if (obj_associated != value) initialisation = false; obj_associated = value; }
        }
        public sqlfolder folder
        {
            get
            {
                // Builds and loads a new sqlfolder on every read, using the folderid column and
                // the shared db, user and associated objects. Nothing in this class disposes it,
                // so the caller owns the returned instance.
                sqlfolder obj_folder = new sqlfolder();
                obj_folder.db = obj_db;
                obj_folder.loggedinuser = obj_user;
                obj_folder.dmsassociated = obj_associated;
                obj_folder.loadfolder(folderid);
                return obj_folder;
            }
        }       
        //Stores the recent data object
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Clone copies only the table structure of the parent dataset, and ImportRow then
            // copies the one row into it. The result is a private one-row dataset, so later
            // changes to the parent's rows do not reach this object. Rights are not loaded here.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        //To determine whether a recyclefile for the given fileid exists
        public bool ifexists
        {
            get
            {
                // Every column property checks this first, so a null dataset or an empty first
                // table gives null, 0 or an empty string instead of an exception. A non-null
                // dataset is assumed to have at least one table.
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// To get the file id
        /// </summary>
        public string id
        {
            get
            {
                // Column 0 is kb_file.fileid. All ordinal reads depend on the column order in
                // selectedcolumns, so reordering that list changes what each property returns.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// To get the parent folder id
        /// </summary>
        public string folderid
        {
            get
            {
                // Column 1 is kb_file.folderid. The folder property uses it, and
                // updateparentfolderid rewrites it in the database during a restore, although this
                // in-memory copy is not refreshed.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                else
                    return null;
            }
        }
        /// <summary>
        ///To get the file vpath
        /// </summary>
        public string vpath
        {
            get
            {
                // Column 2 is the file's own vpath. hasaccess logs it on a denial, and restorefile
                // uses it both to look for a clash and to work out the parent folder path.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// To get the id of the author of the file
        /// </summary>
        public string addedby
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                else
                    return null;
            }
        }
        public user addedbyuser
        {
            get
            {
                if(ifexists)
                {
                    // Loads a new user from the author id in column 3 on every read. The result of
                    // loaduser is not checked, so a failed load still returns the object.
                    user obj_user = new user();
                    obj_user.db = obj_db;
                    obj_user.loaduser(addedby);
                    return obj_user;
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// To get the date on which the file was added
        /// </summary>
        public string addeddate
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                else
                    return null;
            }
        }
        /// <summary>
        /// To get the file status
        /// </summary>
        public int status
        {
            get
            {
                // A null column turns into an empty string through ToString, and Convert.ToInt32
                // rejects that with a FormatException. The same holds for every integer property
                // that is read this way.
                if (ifexists)
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][5].ToString());
                else
                    return 0;
            }
        }
        /// <summary>
        /// To get the publish status of the file
        /// </summary>
        public int ispublished
        {
            get
            {
                if (ifexists)
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][6].ToString());
                else
                    return 0;
            }
        }
        /// <summary>
        /// To get the content id
        /// </summary>
        public string fcontentid
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][7].ToString();
                else
                    return null;
            }
        }
        /// <summary>
        /// To get the title of the file
        /// </summary>
        public string title
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][8].ToString();
                else
                    return null;
            }
        }
        /// <summary>
        /// Reads column 8, the same title column that the title property reads, so the two always
        /// return the same value.
        /// </summary>
        public string name
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][8].ToString();
                else
                    return null;
            }
        }
        /// <summary>
        /// To get the description of the file
        /// </summary>
        public string description
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][9].ToString();
                else
                    return null;
            }
        }       
        /// <summary>
        /// To get the extension of the file
        /// </summary>
        public string extension
        {
            get
            {
                // The jump from column 9 to column 18 skips the check-in, publish and version
                // columns. Column 16 is read separately, by currentversionno.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][18].ToString();
                else
                    return null;
            }
        }
        /// <summary>
        /// To get the binflag of the file
        /// </summary>
        public string binflag
        {
            get
            {
                // Column 19 is kb_file.binflag. The load query only returns rows where binflag is
                // 1, so any loaded record has a value here.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][19].ToString();
                else
                    return null;
            }
        }
        /// <summary>
        /// To get the binid of the file,if present
        /// </summary>
        public string binid
        {
            get
            {
                // Column 20 is kb_file.binid. It names the bin folder on disk, storagepath +
                // "\bin\" + binid, and it is passed to clearbin and to the restore procedure.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][20].ToString();
                else
                    return null;
            }
        }
        /// <summary>
        /// To get the content type id
        /// </summary>
        public string contenttypeid
        {
            get
            {
                // Column 25 is the file's content type id. The metadata property passes it on so
                // the right metadata instance is loaded for this file.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][25].ToString();
                else
                    return null;
            }
        }
        /// <summary>
        /// To get the doc type
        /// </summary>
        public int doctype
        {
            get
            {
                // Follows the same pattern with a local variable: 0 when no row is loaded,
                // otherwise column 26 converted to an integer.
                int i = 0;
                if (ifexists)
                    i = Convert.ToInt32(obj_dataset.Tables[0].Rows[0][26].ToString());
                return i;
            }
        }
        /// <summary>
        /// To get the owner id
        /// </summary>
        public string ownerid
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][27].ToString();
                else
                    return null;
            }
        }
        /// <summary>
        /// To get the owner user
        /// </summary>
        public user owneridbyuser
        {
            get
            {
                if (ifexists)
                {
                    // Works like addedbyuser but uses the owner id in column 27. A new user is
                    // loaded on every read, and the result of loaduser is not checked.
                    user obj_user = new user();
                    obj_user.db = obj_db;
                    obj_user.loaduser(ownerid);
                    return obj_user;
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// To get the repository Id
        /// </summary>
        public string repositoryid
        {
            get
            {
                // Column 28 comes from kb_repository. loadassociated uses it to load page
                // configuration, and the metadata property uses it to scope the metadata load.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][28].ToString();
                else
                    return null;
            }
        }
        /// <summary>
        /// To get the repository name
        /// </summary>
        public string repositoryname
        {
            get
            {
                // Column 32 is kb_repository.repository_name, taken from the config database in
                // the load join.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][32].ToString();
                else
                    return null;
            }
        }
        /// <summary>
        /// To get the storage type of the object
        /// </summary>
        public int storagetype
        {
            get 
            {
                 // Column 33 is kb_repository.storage_location, converted to an integer.
                 // trashfileinbin and restorefile compare it with
                 // storageconstants.storagetype.filesystem to decide whether anything on disk must
                 // be touched.
                 if (ifexists)
                     return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][33].ToString());
                else
                    return 0;
            }
        }
        /// <summary>
        /// To get the storage location
        /// </summary>
        public string storagepath
        {
            get
            {
                // Column 34 is kb_box.storage_path. It returns an empty string rather than null
                // when no row is loaded, so paths built from it become relative: with binid "B7"
                // the bin path would be "\bin\B7".
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][34].ToString();
                else
                    return "";
            }
        }
        public string foldervpath
        {
            get
            {
                // Read by column name, not by ordinal. The folder comes from a left outer join, so
                // when no folder row matches, the value is DBNull, which ToString turns into an
                // empty string.
                if (ifexists)
                return obj_dataset.Tables[0]
                .Rows[0]["foldervpath"].ToString();

                else
                    return "";
            }
        }
        public string boxid
        {
            get
            {
                // Read by name from kb_box.box_id. This box id scopes the rights lookup, the
                // kb_rights delete, the restore procedure and the path reconstruction.
                if (ifexists)
                return obj_dataset.Tables[0]
                .Rows[0]["box_id"].ToString();

                else
                    return "";
            }
        }
        public string phyicalfolderpath
        {
            get
            {
                // Joins the box storage path with the folder vpath, turning forward slashes into
                // backslashes. For example, storagepath "root" and foldervpath "/docs/q1" give
                // "root\docs\q1". Thumbnail and hidden-file lists use this as their storage path.
                return storagepath + foldervpath.Replace("/","\\");
            }
        }
        /// <summary>
        /// To get the columns required to be picuked while loading from database
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                // Column order here defines the ordinals that the properties above read. For
                // example, index 16 is currentversionno, 20 is binid, 25 is fcontenttypeid and 33
                // is storage_location. Inserting or removing a column shifts every property that
                // follows it. The aliases foldervpath and box_id must stay as they are, because
                // two properties read them by name.
                return "kb_file.fileid,kb_file.folderid,kb_file.vpath,kb_file.addedby as authorid,kb_file.added_date,kb_file.current_state as status,kb_file.ispublished,kb_file.fcontent_id,kb_file.title,kb_file.description,kb_file.lastcheckedinby as lastcheckedinbyid,kb_file.lastpublishedby as lastpublishedbyid " 
                + ",kb_file.lastpublisheddate,kb_file.lastcheckedindate,kb_file.lastcheckedinversion,kb_file.lastpublishedversion,kb_file.currentversion as currentversionno,kb_file.lastcheckedoutby as lastcheckedoutbyid,kb_file.extension,kb_file.binflag,kb_file.binid,kb_file.configxml,kb_file.dataxml,kb_file.checkout_expire,"
                + "kb_file.lock_token,kb_file.content_typeid as fcontenttypeid,kb_file.doc_type,kb_file.owner_id,kb_repository.repository_id,kb_file.inherit_sec,kb_file.temp_comment,kb_file.doc_expiry,kb_repository.repository_name,kb_repository.storage_location,kb_box.storage_path,kb_folder.vpath as foldervpath,kb_box.box_id";
            }
        }

        //To Determine the current (from the loaded file and version data in the file object)version of the file
        sqlfileversion currentversion
        {
            get
            {
                // Returns whatever getversionbyno produced. When the candelete right is missing
                // this is null, and raisevent's dereference of it then ends in its catch block
                // with Failure.
                sqlfileversion obj_version = null;
                getversionbyno(currentversionno, out obj_version);
                return obj_version;
            }
        }
       #region getversionbyno()
        //To get the active,ie current internal version of file object 
        int getversionbyno(int dbl_versiono, out sqlfileversion obj_version)
        {
            // Requires the candelete right. On a denial it returns AccessDenied and leaves
            // obj_version null. Otherwise it returns the result of loadbyno for this file id and
            // the given internal version number.
            int i_result = (int)returncode.Failure;
            obj_version = null;
            try
            {
                if (!hasaccess((int)userright.candelete))
                    return (int)errorcode.AccessDenied;

                obj_version = new sqlfileversion();
                obj_version.db = obj_db;
                obj_version.loggedinuser = obj_user;
                i_result = obj_version.loadbyno(id, dbl_versiono);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Dms.Sqlstorage.sqlfile.getversionbyno", "");
                i_result = (int)returncode.Failure;
            }
            return i_result;
        }
        #endregion
        //To get the Internal current version number
        int currentversionno
        {
            get
            {
                // Column 16 is kb_file.currentversion, aliased currentversionno. It returns 0 when
                // no row is loaded.
                if (ifexists)
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][16].ToString());
                else
                    return 0;
            }
        }
        #endregion

        #region Construction of Menu/Xml
        public string menuxml
        {
            get
            {
                // Wraps the link list in an Object element whose id and type attributes are empty
                // strings.
                return "<Object id=\"\" type=\"\">" + getdeletedmenu() + "</Object>";
            }
        }
        string getdeletedmenu()
        {
            string str_menu = string.Empty;
            str_menu += "<Links>";
            // The outer check decides whether any links are emitted, and each menu property checks
            // the right again. Without the right, the result is just an empty Links element, and
            // only this one denial reaches hasaccess's logging.
            if (hasaccess((int)userright.candelete))
            {
                str_menu += restoremenu;
                str_menu += deletemenu;
            }
            str_menu += "</Links>";
            return str_menu;
        }
        string restoremenu
        {
            get
            {
                // Builds the restore link: the image comes from page config key DMS_FILE_RESTORE,
                // the labels from DMS_RESTORE and DMS_TT_RESTORE, and the target is a fixed
                // restore.aspx path turned into a full URL by createurl.
                if (hasaccess((int)userright.candelete))
                    return "<Link img=\"" + obj_db.serverconfig.virtualfolderpath + pageconfig.geturl("DMS_FILE_RESTORE") + "\" cls=\"\" name=\"restore\" FullText=\"" + pageconfig.gettext("DMS_RESTORE") + "\" action=\"restore\" url=\"" + obj_db.serverconfig.createurl("/dms/filemanager/common/options/restore.aspx").ToString() + "\" serviceurl=\"\" leafnode=\"true\" TooltipText=\"" + pageconfig.gettext("DMS_TT_RESTORE") + "\" LinkType=\"13\" />";
                else
                    return "";
            }
        }
        string deletemenu
        {
            get
            {
                // Builds the delete link, with action moveToRecycleBin. Both its image and its
                // target URL come from page config keys, with the URL passed through createurl.
                if (hasaccess((int)userright.candelete))
                    return "<Link img=\"" + obj_db.serverconfig.virtualfolderpath + pageconfig.geturl("DMS_FILE_DELETEIMG") + "\" cls=\"\" name=\"delete\" FullText=\"" + pageconfig.gettext("DMS_DELETE") + "\"  action=\"moveToRecycleBin\" url=\"" + obj_db.serverconfig.createurl(pageconfig.geturl("DMS_FILE_DELETE")).ToString() + "\" serviceurl=\"\" leafnode=\"true\" TooltipText=\"" + pageconfig.gettext("DMS_TT_FILEDELETE") + "\" LinkType=\"11\" />";
                else
                    return "";
            }
        }
        #region Property for getting loaded metadata instance filed content
        metadata metadata
        {
            get
            {
                // Creates and loads a new metadata object on every read, scoped by repository,
                // file id, content type and the object type code "2002". The caller must dispose
                // it, as metadatainstancexml and trashfile do.
                metadata obj_metadata = new metadata();
                obj_metadata.db = obj_db;
                obj_metadata.loggedinuser = obj_user;
                obj_metadata.repositoryid = repositoryid;
                obj_metadata.objectid = id;
                obj_metadata.objecttype = "2002";
                obj_metadata.contenttypeid = contenttypeid;
                obj_metadata.load();
                return obj_metadata;
            }
        }

        string metadatainstancexml
        {
            get
            {
                // Reads datainstancexml from a freshly loaded metadata object and disposes that
                // object at once. An empty string is returned only if the object were null.
                string str_metadatainstancexml = "";

                metadata obj_metadata = null;
                obj_metadata = this.metadata;
                if (obj_metadata != null)
                {
                    str_metadatainstancexml = obj_metadata.datainstancexml;
                    obj_metadata.Dispose();
                }
                obj_metadata = null;
                return str_metadatainstancexml;
            }
        }
        #endregion
        #endregion

        #region Methods
        #region n_raisevent(string str_actionid, out bool bool_objectaccessed, out string str_sessionid)
        /// <summary>
        /// To raise an event
        /// </summary>
        /// <param name="str_actionid">Action id code</param>
        /// <param name="bool_objectaccessed">flag to determine whether the object was accesses</param>
        /// <param name="str_sessionid">created sessionid</param>
        /// <returns></returns>
        public int raisevent(string str_actionid, out bool bool_objectaccessed, out string str_sessionid)
        {
            // The out values are set first, so callers get false and an empty session id even if
            // building the event throws.
            bool_objectaccessed = false;
            str_sessionid = "";
            int i_result = (int)returncode.Failure;
            try
            {
                string str_form;
                string str_metadatainstancexml = currentversion.metadatainstancexml;
                // Converts the loaded row into form XML under the name "dmsfile", then appends the
                // metadata instance XML of the current version. That version lookup needs the
                // candelete right.
                xform.converttoxform(obj_dataset.Tables[0].Rows[0], "dmsfile", out str_form);
                str_form += str_metadatainstancexml;
                // The title is XML-encoded before it goes into the name element. The id and action
                // id are inserted as they are, and the model holds the raw form XML built above.
                string str_msg = "<Event><source><objectid>" + id + "</objectid><objecttype>2002</objecttype><actionid>" + str_actionid + "</actionid><name>" + glbfunctions.encodexml(title) + "</name><model>" + str_form + "</model></source></Event>";
                eventms obj_message = null;
                eventms obj_eventms = new eventms();
                obj_eventms.db = obj_db;
                obj_eventms.loggedinuser = obj_user;
                // Adds the event with status pendingread. The message object it returns is only
                // disposed here, and whether the object was accessed is passed straight back
                // through bool_objectaccessed.
                i_result = obj_eventms.addevent("2", id, "2002", str_actionid, (int)eventstatus.pendingread, "", str_msg, out obj_message, out bool_objectaccessed);
                // The session id is read before the result is checked, so a caller can receive it
                // even when addevent reports a failure.
                str_sessionid = obj_eventms.sessionid;

                if (obj_message != null)
                    obj_message.Dispose();
                obj_message = null;
                if (i_result != (int)returncode.Success)
                    return i_result;

                obj_eventms.Dispose();
                obj_eventms = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Dms.Sqlstorage.recyclefile.raisevent(string str_actionid, out bool bool_objectaccessed, out string str_sessionid)", "");
                i_result = (int)returncode.Failure;
            }
            return i_result;
        }
        #endregion
        #region n_raisevent(string str_actionid,out bool bool_objectaccessed)

        /// <summary>
        /// To raise an event
        /// </summary>
        /// <param name="str_actionid">Action id</param>
        /// <param name="bool_objectaccessed">flag to determine whether the object was accessed or not</param>
        /// <returns></returns>
        public int raisevent(string str_actionid, out bool bool_objectaccessed)
        {
            bool_objectaccessed = false;
            string str_sessionid = "";
            int i_result = (int)returncode.Failure;
            try
            {
                // Delegates to the three-argument overload and discards the session id. Any
                // result, including Failure caught inside, is returned unchanged.
                i_result = raisevent(str_actionid, out bool_objectaccessed, out str_sessionid);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Dms.Sqlstorage.recyclefile.raisevent(string str_actionid, out bool bool_objectaccessed)", "");
                i_result = (int)returncode.Failure;
            }
            return i_result;
        }
        #endregion
        // Internal function to load the associated objects
        public int loadassociated()
        {
            int i_result = (int)returncode.Failure;
            try
            {
                // When no associated object has been supplied, one is created here and
                // initialisation is set, so that Dispose will later dispose it. An instance
                // supplied through dmsassociated is used as it is.
                if (obj_associated == null)
                {
                    obj_associated = new dmsassociated();
                    obj_associated.db = obj_db;
                    obj_associated.loggedinuser = obj_user;
                    initialisation = true;
                }
                // Page config and the base security object are loaded only when missing, so a
                // shared dmsassociated that is already loaded is not reloaded.
                if (obj_associated.pageconfig == null)
                    obj_associated.loadassociated(repositoryid, "2001");
                 if (obj_associated.dmssecurity == null)
                    obj_associated.loadsecurity();
                     // The returned value is the result of this rights load for the file's box,
                     // which fills obj_rightsecurity. The same boxid is passed in both id
                     // positions, together with type code "2024".
                     i_result = obj_associated.dmssecurity.loadsecurity(boxid, boxid, "2024", false , "", out obj_rightsecurity);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Dms.Sqlstorage.recyclefile.loadassociated", "");
                i_result = (int)returncode.Failure;
            }
            return i_result;
        }
        // To load the specific file, based on the fileid object member, from the database
        public int load(string str_fileid)
        {
            string str_query = "";
            int i_result = (int)returncode.Failure;
            try
            {
                // Selects a file only while it is in a bin: binflag must be 1, and there must be a
                // kb_bin row whose object id matches the file and whose object type is "2002". The
                // box must also belong to the current tenant. Single quotes in the file id are
                // doubled, and a null id throws and ends up as Failure.
                str_query = "Select " + selectedcolumns + " from " + obj_db.datadb + "kb_file kb_file " + obj_db.nolock + " inner join " + obj_db.datadb + "kb_bin kb_bin "
                     + 	 obj_db.nolock + " on kb_file.fileid ='" + str_fileid.Replace("'", "''") +"' and kb_file.binflag = 1 and "+
                    " kb_file.binid=kb_bin.bin_id and kb_file.fileid=kb_bin.object_id and kb_bin.object_type='2002' "
                   + "inner join " + obj_db.datadb + "kb_box kb_box  " + obj_db.nolock + "  on kb_box.box_id = kb_bin.box_id and kb_box.tenant_id='" + obj_db.tenantid + "' " 
                   +" inner join " + obj_db.configdb + "kb_repository kb_repository  " + obj_db.nolock + "  on kb_box.repository_id = kb_repository.repository_id  "
                     + " left outer join " + obj_db.datadb + "kb_folder kb_folder " + obj_db.nolock + " on kb_file.folderid=kb_folder.folderid";


                // GetDataSet replaces obj_dataset, so any earlier row is dropped. A query failure
                // is returned before any rights are loaded.
                i_result = obj_db.GetDataSet(str_query, out obj_dataset);
                if (i_result != (int)returncode.Success)
                    return i_result;
               
                // A missing or non-binned file gives InvalidFileid. A found file succeeds only if
                // loading the associated objects and rights also succeeds.
                if (ifexists)
                {
                    i_result = loadassociated();
                    if (i_result != (int)returncode.Success)
                        return (i_result);
                }
                else
                    i_result = (int)errorcode.InvalidFileid;
            }
            catch (Exception e)
            {
                obj_db.logerror(e,  "Fendetec.Dms.Sqlstorage.recyclefile.load", str_query);
                i_result = (int)returncode.Failure;
            }
            return i_result;
        }
        #region gf_getversionlist()
        //To get the file version list
        public int getminorversion(out sqlfileversionlist obj_list)
        {           
            // The list is created before the access check, so on AccessDenied the caller still
            // receives an empty, non-null list that it must dispose.
            obj_list = null;
            int i_result = (int)returncode.Failure;
            obj_list = new sqlfileversionlist();
            try
            {
                if (!hasaccess((int)userright.candelete))
                    return (int)errorcode.AccessDenied;

                obj_list.db = obj_db;
                obj_list.loggedinuser = obj_user;
                obj_list.dmsassociated = obj_associated;
                i_result = obj_list.getminorversions(id);
                if (i_result != (int)returncode.Success)
                    return (i_result);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Dms.Sqlstorage.recyclefile.getminorversion(Out Fendetec.DMS.SqlStorage.sqlfileversionlist)", "");
                i_result = (int)returncode.Failure;
            }
            return i_result;
        }
        #endregion
        //To Add Entry to Search queue
        int addtosearchqueue(string str_objectid,string str_objecttype,int int_action)
        {
            int i_result = (int)returncode.Success;
            try
            {
                // Queues an index entry only while a row is loaded. The result of add is ignored,
                // so the method returns Success unless something throws. trashfile does not check
                // its result.
                if (ifexists)
                {
                    searchqueue obj_searchqueue = new searchqueue();
                    obj_searchqueue.db = obj_db;
                    obj_searchqueue.loggedinuser = obj_user;
                    obj_searchqueue.add("0012RGV3UYNIVTI767V7MFKW", str_objectid, str_objecttype, "2", int_action);
                    obj_searchqueue.Dispose();
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Dms.Sqlstorage.recyclefile.addtosearchqueue", "");
                i_result = (int)returncode.Failure;
            }
            return i_result;
        }
        #region nf_trashfileinbin()
        public int trashfile()
        {
            string str_error = string.Empty;
            sqlfileversionlist obj_list;

            int i_result = (int)returncode.Failure;

            try
            {
                if (ifexists)
                {
                    if (!hasaccess((int)userright.candelete))
                        return (int)errorcode.AccessDenied;


                    // The file and each version are queued for index removal before anything is
                    // deleted, and the results are not checked. If a later step fails, the index
                    // entries are already queued.
                    addtosearchqueue(id, "2002", (int)indexaction.delete);

                    // Minor versions are trashed before major versions. Each version is queued
                    // under code "2010", trashed and disposed in turn, and the first failing trash
                    // returns at once.
                    i_result = getminorversion(out obj_list);
                    if (i_result != (int)returncode.Success)
                        return (i_result);
                    //To Trash the file versions
                    if (obj_list != null)
                    {
                        foreach (sqlfileversion obj_ver in obj_list.items)
                        {
                            addtosearchqueue(obj_ver.id, "2010", (int)indexaction.delete);
                            i_result = obj_ver.trash();
                            if (i_result != (int)returncode.Success)
                                return (i_result);
                            obj_ver.Dispose();
                        }
                    }
                    obj_list.Dispose();
                    obj_list = null;



                    // Fetches and trashes the major versions the same way, after the minor list
                    // has been disposed.
                    i_result = getmajorversion(out obj_list);
                    if (i_result != (int)returncode.Success)
                        return (i_result);

                    if (obj_list != null)
                    {
                        //To Trash the file versions
                        foreach (sqlfileversion obj_ver in obj_list.items)
                        {
                            addtosearchqueue(obj_ver.id, "2010", (int)indexaction.delete);
                            i_result = obj_ver.trash();
                            if (i_result != (int)returncode.Success)
                                return (i_result);
                            obj_ver.Dispose();
                        }
                    }

                    obj_list.Dispose();
                    obj_list = null;

                                      
                    // Metadata is trashed after the versions. Its result overwrites i_result and
                    // is checked only after the object has been disposed.
                    metadata obj_metadata = null;
                    obj_metadata = this.metadata;
                    if (obj_metadata != null)
                    {
                        i_result = obj_metadata.trash();
                        obj_metadata.Dispose();
                    }
                    obj_metadata = null;
                    if (i_result != (int)returncode.Success)
                        return (i_result);
                                      
                    

                    //Trash All the rights created for the file
                    str_error = "delete from " + obj_db.datadb + "kb_rights " + obj_db.rowlock + " Where box_id = '" + escapesql(boxid) + "' and object_id='" + escapesql(id) + "' and object_type='2002'";
                    // Removes the rights rows for this file in its box. str_error holds each
                    // statement in turn, so the catch block logs the last query that was
                    // attempted.
                    i_result = obj_db.Execute(str_error);
                    if (i_result != (int)returncode.Success)
                        return (i_result);


                                      
                    //Delete contenttype relationship
                    str_error = "delete from " + obj_db.datadb + "kb_ref_contenttype " + obj_db.rowlock + " Where object_id='" + escapesql(id) + "' and object_typeid='2002'";
                    // Removes the content type link rows for this file. As with the other deletes,
                    // any failure returns at once and the steps already run are not undone here.
                    i_result = obj_db.Execute(str_error);
                    if (i_result != (int)returncode.Success)
                        return (i_result);

                    //Delete related objects
                    str_error = "delete from " + obj_db.datadb + "kb_relatedobjects " + obj_db.rowlock + " Where (sourcefileid='" + escapesql(id) + "' or relatedfileid='" + escapesql(id) + "')";
                    // Removes related-object rows on both sides, where this file is either the
                    // source or the related file.
                    i_result = obj_db.Execute(str_error);
                    if (i_result != (int)returncode.Success)
                        return (i_result);

                    //Trash the file table entry
                    str_error = "delete from " + obj_db.datadb + "kb_file " + obj_db.rowlock + " Where fileid = '" + escapesql(id) + "'";
                    // Deletes the kb_file row last among the table deletes. The in-memory row
                    // still supplies id and title for the event raised next.
                    i_result = obj_db.Execute(str_error);
                    if (i_result != (int)returncode.Success)
                        return (i_result);
                                                                                                                  
                    bool bool_dummy = false;
                    // Raises action "2E0303" and ignores whether the object was accessed. Its
                    // result becomes the method's result. If no row is loaded, none of these steps
                    // run and the initial Failure is returned.
                    i_result = raisevent("2E0303", out bool_dummy);
                    if (i_result != (int)returncode.Success)
                        return (i_result);
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Dms.Sqlstorage.recyclefile.trashfile", str_error);
                i_result = (int)returncode.Failure;
            }
            return i_result;
        }
        #endregion
        #region nf_trashfileinbin()
        public int trashfileinbin()
        {
            int i_result = (int)returncode.Failure;
            fileoperation obj_fileoperation = null;
            try
            {
                if (!ifexists)
                    return (int)errorcode.InvalidFileid;

                // The bin id is copied before trashfile runs, so the disk path below does not
                // depend on the row after the purge.
                string str_binid = binid;
                i_result = trashfile();
                if (i_result != (int)returncode.Success)
                    return (i_result);

                // Removes the bin record through dmsbin only after the file rows are gone. A
                // failure here leaves the bin folder on disk untouched.
                i_result = clearbin(binid);
                if (i_result != (int)returncode.Success)
                    return (i_result);

                if (storagetype == (int)storageconstants.storagetype.filesystem)
                {
                    // Only file-system storage has a bin folder on disk, at storagepath + "\bin\"
                    // + binid. For example, "S" and "B7" give "S\bin\B7". The result of removing
                    // that folder is the method's result.
                    string str_path = storagepath + "\\bin\\" + str_binid;
                    obj_fileoperation = new fileoperation();
                    obj_fileoperation.db = obj_db;
                    obj_fileoperation.loggedinuser = obj_user;
                    i_result = obj_fileoperation.trashfolder(str_path);
                    obj_fileoperation.Dispose();
                    obj_fileoperation = null;
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Dms.Sqlstorage.recyclefile.trashfileinbin", "");
                i_result = (int)returncode.Failure;
                if (obj_fileoperation != null)
                    obj_fileoperation.Dispose();
                obj_fileoperation = null;
            }
            finally
            {
                if (obj_fileoperation != null)
                    obj_fileoperation.Dispose();
                obj_fileoperation = null;
            }
            return i_result;
        }
        #endregion
        #region gf_getversionlist()
        //To get the file version list
        public int getmajorversion(out sqlfileversionlist obj_list)
        {
            // Works like getminorversion but fetches major versions. The same candelete check
            // applies, and an empty list is returned on denial.
            obj_list = null;
            int i_result = (int)returncode.Failure;
            obj_list = new sqlfileversionlist();
            try
            {
                if (!hasaccess((int)userright.candelete))
                    return (int)errorcode.AccessDenied;

                obj_list.db = obj_db;
                obj_list.loggedinuser = obj_user;
                obj_list.dmsassociated = obj_associated;
                i_result = obj_list.getmajorversions(id);
                if (i_result != (int)returncode.Success)
                    return (i_result);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Dms.Sqlstorage.recyclefile.getmajorversion(Out Fendetec.DMS.SqlStorage.sqlfileversionlist)", "");
                i_result = (int)returncode.Failure;
            }
            return i_result;
        }
        #endregion
        #region n_hasaccess(int int_variable)
        public bool hasaccess(int int_variable)
        {
            bool bool_hasaccess = false;
            try
            {
                // With no rights object loaded, access is always false. Each denial that reaches
                // the rights object logs the file's vpath with the file object type.
                if (obj_rightsecurity != null)
                {
                    bool_hasaccess = obj_rightsecurity.hasaccess(int_variable);
                    if (!bool_hasaccess)
                        obj_db.logobject(vpath, ((int)objecttype.file).ToString());
                }
            }
            catch (Exception e)
            {
                // Errors here go to the static errorlogger rather than obj_db, and the method
                // still returns false.
                errorlogger.logerror(e);
            }
            return bool_hasaccess;
        }

        #endregion
        #region restorefile()
        
        int restorefile(sqlfileversion obj_IPrevVer)
        {
            int i_result = (int)returncode.Failure;
            string str_query = "";
            try
            {
                //if the file is in checked out status and check out is undone, status will be 4 and published status will be 1
                if (obj_IPrevVer.status == (int)appconstants.kbstatus.published)
                {
                    // Restores a published version: it marks the file published, copies the
                    // version's user and publish date into the last-published fields, sets both
                    // lastpublishedversion and currentversion to the version number, and clears
                    // lock_token.
                    str_query = "Update " + obj_db.datadb + "kb_file " + obj_db.rowlock + " set current_state = "
                            + obj_IPrevVer.status + ",ispublished = 1,lastpublishedby = '"
                            + obj_IPrevVer.userkid + "',lastpublisheddate = '" + obj_IPrevVer.publisheddate + "',lastpublishedversion = "
                            + obj_IPrevVer.internalversionno + ",currentversion = " + obj_IPrevVer.internalversionno + ",lock_token='' Where fileid = '" + obj_IPrevVer.fileid + "'";

                    i_result = obj_db.Execute(str_query);
                }
                else if (obj_IPrevVer.status == (int)appconstants.kbstatus.checkedin)
                {
                    // Restores a checked-in version the same way, using the check-in fields. For
                    // any other status no query runs and Failure is returned.
                    str_query = "Update " + obj_db.datadb + "kb_file " + obj_db.rowlock + " set current_state = "
                            + obj_IPrevVer.status + ",lastcheckedinby ='" + obj_IPrevVer.userkid + "',lastcheckedindate = '"
                            + obj_IPrevVer.checkedindate + "',lastcheckedinversion = " + obj_IPrevVer.internalversionno
                            + ",currentversion = " + obj_IPrevVer.internalversionno + ",lock_token='' Where fileid = '" + obj_IPrevVer.fileid + "'";

                    i_result = obj_db.Execute(str_query);
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Dms.Sqlstorage.recyclefile.restorefile", str_query);
                i_result = (int)returncode.Failure;
            }
            return i_result;
        }
        #endregion
        #region restorefile()
        public int restorefile(string str_boxid, bool bool_forcerestore, out bool bool_exist)
        {
            bool_exist = false;
            int i_result = (int)returncode.Failure;
            string str_query = "";
            string str_folderid = "";

            string str_tempbinid = "";
            sqlfolder obj_sqlfolder = null;
            sqlfile obj_sqlfile = null;
            sqlfile obj_sqlParentControllingFile = null;

            try
            {
                // Returns InvalidFileid when no row is loaded, before any lookup or change is made
                // in the target box.
                if (!ifexists)
                    return (int)errorcode.InvalidFileid;

                // The bin id is kept before the database restore steps run, because the disk files
                // are taken from the bin folder named by it later on.
                str_tempbinid = binid;

                //Check if the file with the same vpath exists, if yes and restore is forced, delete that file
                obj_sqlfile = new sqlfile();
                // Looks for a live file at the same vpath in the target box. A load failure
                // returns at once.
                obj_sqlfile.db = obj_db;
                obj_sqlfile.loggedinuser = obj_user;
                obj_sqlfile.dmsassociated = obj_associated;
                i_result = obj_sqlfile.loadfilebyvpath(str_boxid, vpath);
                if (i_result != (int)returncode.Success)
                    return (i_result);

                // An existing file at that vpath is trashed only when bool_forcerestore is set,
                // and the trash result is not checked here. The reload below decides whether the
                // restore goes ahead.
                if (obj_sqlfile.ifexists)
                {
                    if (bool_forcerestore)
                        i_result = obj_sqlfile.trash();
                }

                obj_sqlfile.Close();
                // Reloads by vpath after Close so that the existence test reflects any trash just
                // done. If a file is still there, bool_exist is set and nothing is restored.
                i_result = obj_sqlfile.loadfilebyvpath(str_boxid, vpath);
                if (i_result != (int)returncode.Success)
                    return (i_result);


                if (!obj_sqlfile.ifexists)
                {
                    //To get the vpath of the parent folder, go one step up
                    string str_vpath = getparentvpath(vpath);
                    // getparentvpath turns "/a/b/c.doc" into "/a/b". reconstructpath builds that
                    // path in this record's box, and the folder is then looked up in str_boxid, so
                    // when the two boxes differ the path built here does not help that lookup.
                    obj_sqlfile.Close();


                    // and check if it exsits, if not, construct the folder path
                    i_result = reconstructpath(str_vpath);
                    if (i_result != (int)returncode.Success)
                        return (i_result);

                    obj_sqlfolder = new sqlfolder();
                    obj_sqlfolder.db = obj_db;
                    obj_sqlfolder.loggedinuser = obj_user;
                    obj_sqlfolder.dmsassociated = obj_associated;
                    // The parent folder must exist after reconstruction. Otherwise
                    // FolderDoesnotExists is returned, and no file row has been changed by then.
                    i_result = obj_sqlfolder.loadfolderbyvpath(str_boxid, str_vpath);
                    if (i_result != (int)returncode.Success)
                        return (i_result);

                    if (obj_sqlfolder.ifexists)
                    {
                        str_folderid = obj_sqlfolder.id;
                        // The file is pointed at the folder first, and the bin procedure then runs
                        // with that folder id. The order matters because each step returns early
                        // on failure.
                        i_result = updateparentfolderid(str_folderid);
                        if (i_result != (int)returncode.Success)
                            return (i_result);

                        i_result = updatebin(obj_sqlfolder.id);
                        if (i_result != (int)returncode.Success)
                            return (i_result);

                        //Restore the metadata
                        metadata obj_metadata = null;
                        // The metadata restore result is stored but not checked before the next
                        // step overwrites it.
                        obj_metadata = this.metadata;
                        if (obj_metadata != null)
                        {
                            i_result = obj_metadata.restore();
                            obj_metadata.Dispose();
                        }
                        obj_metadata = null;
                                                                                                                   
                        //Load the file and update the searchqueue with the restore status
                        obj_sqlParentControllingFile = new sqlfile();
                        obj_sqlParentControllingFile.db = obj_db;
                        obj_sqlParentControllingFile.loggedinuser = obj_user;

                        // Loads the restored file as a live sqlfile by this id. The load must
                        // succeed before any disk files are moved.
                        i_result = obj_sqlParentControllingFile.load(this.id);
                        if (i_result != (int)returncode.Success)
                            return (i_result);

                        // Only file-system storage keeps files in the bin folder. For other
                        // storage types, this step is skipped.
                        if (this.storagetype == (int)storageconstants.storagetype.filesystem)
                        {
                            i_result = restorefilefrombin(str_tempbinid);
                            if (i_result != (int)returncode.Success)
                                return (i_result);
                        }
                        
                        // Queues the restored file for indexing. This call's result is not
                        // checked, so the method returns the result of the previous step.
                        obj_sqlParentControllingFile.addtosearchqueue(Convert.ToInt32(indexaction.add));

                        if (obj_sqlParentControllingFile != null)
                            obj_sqlParentControllingFile.Dispose();

                        obj_sqlParentControllingFile = null;


                    }
                    else
                        return (int)errorcode.FolderDoesnotExists;

                    obj_sqlfolder.Dispose();
                    obj_sqlfolder = null;
                }
                else
                    bool_exist = true;

                obj_sqlfile.Dispose();
                obj_sqlfile = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Dms.Sqlstorage.recyclefile.restorefile", "");
                i_result = (int)returncode.Failure;
            }
            finally
            {
                // The finally block disposes whatever is still held after an early return or an
                // exception. The fields are set to null on the normal path, so nothing is disposed
                // twice.
                if (obj_sqlParentControllingFile != null)
                    obj_sqlParentControllingFile.Dispose();
                obj_sqlParentControllingFile = null;

                if (obj_sqlfolder != null)
                    obj_sqlfolder.Dispose();
                obj_sqlfolder = null;
                if (obj_sqlfile != null)
                    obj_sqlfile.Dispose();
                obj_sqlfile = null;
            
            }
            return i_result;
        }
        #endregion
        #region nf_getthumbnailslist(out thumbnaillist obj_thumbnaillist)
        /// <summary>
        /// To get the list of all the thumbnails
        /// </summary>
        /// <param name="obj_thumbnaillist">object containing the reference to the thumbnaillist object</param>
        /// <returns></returns>
        public int getthumbnailslist(out thumbnaillist obj_thumbnaillist)
        {
            obj_thumbnaillist = null;
            int i_result = (int)returncode.Failure;
            try
            {
                // Needs no rights check. Thumbnails are listed for this file id under object type
                // "2002", using the file's physical folder path and storage type.
                obj_thumbnaillist = new thumbnaillist();
                obj_thumbnaillist.loggedinuser = obj_user;
                obj_thumbnaillist.db = obj_db;
                obj_thumbnaillist.dmsassociated = obj_associated;
                obj_thumbnaillist.storagepath = phyicalfolderpath;
                obj_thumbnaillist.storagetype = storagetype;
                i_result = obj_thumbnaillist.getallthumbnails(id, "2002");
                
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Dms.Sqlstorage.sqlfile.getthumbnails", "");
                i_result = (int)returncode.Failure;
            }
            return i_result;
        }
        #endregion
        #region gf_gethiddenfiles(string str_objectid, out sysfilelist obj_list)
        //To get the List of all files
        public int gethiddenfiles(out sysfilelist obj_list)
        {
            obj_list = null;
            int i_result = (int)returncode.Failure;
            obj_list = new sysfilelist();
            try
            {
                // Unlike the version lists, this needs only the canview right. On denial, an
                // empty, non-null list is still returned through the out parameter.
                if (!hasaccess((int)userright.canview))
                    return (int)errorcode.AccessDenied;

                obj_list.db = obj_db;
                obj_list.loggedinuser = obj_user;
                obj_list.dmsassociated = obj_associated;
                obj_list.storagepath = phyicalfolderpath;
                obj_list.storagetype = storagetype;
                i_result = obj_list.getallsysfiles(id, "2002");
                if (i_result != (int)returncode.Success)
                    return (i_result);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Dms.Sqlstorage.sqlfile.gethiddenfiles", "");
                i_result = (int)returncode.Failure;
            }
            return i_result;
        }
        #endregion
        #region restorefilefrombin()
        int restorefilefrombin(string str_binid)
        {
            int i_result = (int)returncode.Failure;
            try
            {
                sysfilelist obj_hiddenfiles;
                thumbnaillist obj_thumbnaillist;
                // All restore sources are files under storagepath + "\bin\" + binid, with the bin
                // id passed in by the caller.
                string str_sourcepath = storagepath + "\\bin\\" + str_binid;

                // Only the minor version list is fetched here. Each version restores its own files
                // from the source path, and the first failure returns at once with the bin folder
                // left in place.
                i_result = getminorversion(out sqlfileversionlist obj_versionlist);
                if (i_result != (int)returncode.Success)
                    return (i_result);

                //To restore all the minor version files from the bin
                if (obj_versionlist != null)
                {
                    foreach (sqlfileversion version in obj_versionlist.items)
                    {
                        i_result = version.restorefrombin(str_sourcepath);
                        if (i_result != (int)returncode.Success)
                            return (i_result);

                        version.Dispose();
                    }
                    obj_versionlist.Dispose();
                }
                //To restore all hidden files
                i_result = gethiddenfiles(out obj_hiddenfiles);
                // Hidden files are restored after the versions, and this needs the canview right.
                // A denial returns AccessDenied and stops the restore.
                if (i_result != (int)returncode.Success)
                    return (i_result);

                if (obj_hiddenfiles != null)
                {
                    foreach (sysfile hiddenfile in obj_hiddenfiles.items)
                    {
                        i_result = hiddenfile.restorefrombin(str_sourcepath);
                        if (i_result != (int)returncode.Success)
                            return (i_result);

                        hiddenfile.Dispose();
                    }
                    obj_hiddenfiles.Dispose();
                }
                obj_hiddenfiles = null;


                //To restore the thumbnails, if any
                i_result = getthumbnailslist(out obj_thumbnaillist);
                // Thumbnails are restored last. i_result then holds the last thumbnail result, or
                // the list result when there are no items.
                if (i_result != (int)returncode.Success)
                    return (i_result);

                if (obj_thumbnaillist != null)
                {
                    foreach (thumbnail obj_thumbnail in obj_thumbnaillist.items)
                    {
                        i_result = obj_thumbnail.restorefrombin(str_sourcepath);
                        if (i_result != (int)returncode.Success)
                            return (i_result);

                        obj_thumbnail.Dispose();
                    }
                    obj_thumbnaillist.Dispose();
                }
                obj_thumbnaillist = null;


                //To Delete the bin path
                fileoperation obj_fileoperation = new fileoperation();
                obj_fileoperation.db = obj_db;
                obj_fileoperation.loggedinuser = obj_user;
                // The bin folder is removed only when the last step succeeded, so files are never
                // deleted from the bin after a failed restore step.
                if (i_result == (int)returncode.Success)
                    i_result = obj_fileoperation.trashfolder(str_sourcepath);

                obj_fileoperation.Dispose();
                obj_fileoperation = null;

                obj_versionlist = null;
                

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Dms.Sqlstorage.recyclefile.restorefilefrombin", "");
                i_result = (int)returncode.Failure;
            }
            return i_result;
        }
        #endregion
        #region updateparentfolderid
        int updateparentfolderid(string str_parentfolderid)
        {
            int i_result = (int)returncode.Failure;
            string str_query = "";
            try
            {
                // Rewrites only the folderid column of this file's row. Single quotes are doubled
                // in both values.
                str_query = "Update " + obj_db.datadb + "kb_file " + obj_db.rowlock + " set folderid = '" + str_parentfolderid.Replace("'", "''") + "' " +
                    "Where fileid = '" + escapesql(id) + "'";
                i_result = obj_db.Execute(str_query);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Dms.Sqlstorage.recyclefile.updateparentfolderid", "");
                i_result = (int)returncode.Failure;
            }
            return i_result;
        }
        #endregion
        #region getparentvpath(string str_vpath)
        string getparentvpath(string str_vpath)
        {
            string str_returnpath = "";
            // A slash at position 0, or no slash at all, gives an empty string. For example,
            // "/c.doc" becomes "" and "/a/c.doc" becomes "/a".
            int i_pos = str_vpath.LastIndexOf("/");
            if (i_pos > 0)
                str_returnpath = str_vpath.Substring(0, i_pos);

            return (str_returnpath);
        }
        #endregion
        #region escapesql(string str_value)
        //Escapes a value that is placed inside a quoted sql literal
        static string escapesql(string str_value)
        {
            // A null value becomes an empty string, and each single quote is doubled, so it's
            // becomes it''s inside a quoted literal.
            return str_value == null ? "" : str_value.Replace("'", "''");
        }
        #endregion
        #region reconstructpath(string str_vpath)
        int reconstructpath(string str_vpath)
        {
            int i_result = (int)returncode.Failure;

            try
            {
                sqlbox obj_sqlbox = new sqlbox();
                obj_sqlbox.db = obj_db;
                obj_sqlbox.loggedinuser = obj_user;
                obj_sqlbox.dmsassociated = obj_associated;
                // The box is loaded by this record's boxid, and the box itself creates any missing
                // folders along the path. A load failure returns before reconstruction.
                i_result = obj_sqlbox.load(boxid);
                if (i_result != (int)returncode.Success)
                    return (i_result);

                i_result = obj_sqlbox.reconstructpath(str_vpath);
                obj_sqlbox.Dispose();
                obj_sqlbox = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Dms.Sqlstorage.recyclefile.reconstructpath", "");
                i_result = (int)returncode.Failure;
            }
            return i_result;
        }
        #endregion
        #region updatebin(string str_folderid)
        int updatebin(string str_folderid)
        {
            int i_result = (int)returncode.Failure;
            string str_procparams = string.Empty;
            try
            {
                // Passes the bin id, file id, box id and folder id to the kb_restorefilefrombin
                // procedure as one string of quoted, escaped literals, in that order.
                i_result = obj_db.ExecuteProcedure(obj_db.datadb + "kb_restorefilefrombin", "'" + binid.Replace("'", "''") + "','" + escapesql(id) + "','" + escapesql(boxid) + "','" + escapesql(str_folderid) + "'");
                if (i_result != (int)returncode.Success)
                    return (i_result);

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Dms.Sqlstorage.recyclefile.restorebin", "");
                i_result = (int)returncode.Failure;
            }
            return i_result;
        }
        #endregion
        #region clearbin(string str_binid)
        int clearbin(string str_binid)
        {
            int i_result = (int)returncode.Failure;
            dmsbin obj_dmsbin = null;
            try
            {
                obj_dmsbin = new dmsbin();
                obj_dmsbin.db = obj_db;
                obj_dmsbin.loggedinuser = obj_user;
                // The bin record must load before it can be deleted. A load failure returns that
                // code, and the finally block disposes the object.
                i_result = obj_dmsbin.load(str_binid);
                if (i_result != (int)returncode.Success)
                    return (i_result);

                i_result = obj_dmsbin.delete();
                obj_dmsbin.Dispose();
                obj_dmsbin = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Dms.Sqlstorage.recyclefile.clearbin", "");
                i_result = (int)returncode.Failure;
                if (obj_dmsbin != null)
                    obj_dmsbin.Dispose();
                obj_dmsbin = null;
            }
            finally
            {
                if (obj_dmsbin != null)
                    obj_dmsbin.Dispose();
                obj_dmsbin = null;
            }
            return i_result;
        }
        #endregion
        #region Dispose(void)

        /// <summary>
        /// This function can be called explicitely to dispose the object
        /// </summary>
        public void Dispose()
        {
            // Runs the managed cleanup and stops the finalizer, since nothing is left for it to
            // do.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// To free the resources used by the object
        /// </summary>
        protected void Close()
        {
            //Closing all the objects
            if (obj_dataset != null)
                obj_dataset.Dispose();
            obj_dataset = null;

            // Close releases the row and the rights object but only drops the reference to
            // obj_associated, without disposing it. It does not set IsDisposed, so the object can
            // be loaded again afterwards.
            if (obj_rightsecurity != null)
                obj_rightsecurity.Dispose();
            obj_rightsecurity = null;

            //closing all the associated objects
            obj_associated = null;
          
        }
        /// <summary>
        /// This function can be called from the destructor or from the IDisposable.Dispose() 
        /// function which in turn can be called from the developer/consumer explicitely
        /// The disposedStatus flag specifies whether to clear the managed resources also..
        /// </summary>
        /// <param name="disposedStatus">Whether to free the managed resources also</param>
        protected virtual void Dispose(bool disposedStatus)
        {
            // Cleanup runs once. A call from the finalizer passes false, which does nothing, and
            // IsDisposed stays false.
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    //closing the members that are created.
                    if (initialisation)
                    {
                        // Only an associated object that loadassociated created is disposed. One
                        // supplied from outside is just dereferenced and stays usable by its
                        // owner.
                        if (obj_associated != null)
                            obj_associated.Dispose();
                    }
                    obj_associated = null;

                    // db and user are shared references, so they are only cleared here and never
                    // disposed.
                    obj_db = null;
                    obj_user = null;

                    if (obj_dataset != null)
                        obj_dataset.Dispose();
                    obj_dataset = null;

                    if (obj_rightsecurity != null)
                        obj_rightsecurity.Dispose();
                    obj_rightsecurity = null;

                    //Set the DisposedStatus to true
                    IsDisposed = true;

                }
            }
        }
        /// <summary>
        /// Destructor that will be used if the Dispose Method is not called explictly
        /// </summary>
        ~recyclefile()
        {
            // The finalizer passes false, so no managed member is touched from the finalizer
            // thread.
            Dispose(false);
        }
        #endregion
        #endregion
    }

}
