using Fendetec.Global;

namespace Fendetec.DMS.SqlStorage
{
    /// <summary>
    /// Result of a storage call: 0 on success, -1 after a logged failure, as globalconstants has it.
    /// </summary>
    public enum returncode
    {
        Success = Fendetec.globalconstants.STATUS_SUCCESS,
        Failure = Fendetec.globalconstants.STATUS_ERROR
    }

    /// <summary>
    /// Storage failures, with the numbers errorconstants gives them a message under.
    /// </summary>
    public enum errorcode
    {
        AccessDenied = errorconstants.DMS_ERROR_ACCESSDENIED,
        FolderDoesnotExists = errorconstants.DMS_FOLDERNOTEXIST,
        InvalidFileid = errorconstants.DMS_FILENOTEXIST
    }

    /// <summary>
    /// The solraction of a search queue row: 1 indexes the object, 2 removes it from the index, as
    /// the search listener queues them.
    /// </summary>
    public enum indexaction
    {
        add = 1,
        delete = 2
    }

    /// <summary>
    /// The right numbers dmschecksecurity.hasaccess takes (see the DMS_SECURITY_ constants).
    /// </summary>
    public enum userright
    {
        canview = dmsconstants.DMS_SECURITY_READCONTENT,
        candelete = dmsconstants.DMS_SECURITY_DELETECONTENT
    }

    /// <summary>
    /// Status a new event is queued with; every addevent call of the product passes 3.
    /// </summary>
    public enum eventstatus
    {
        pendingread = 3
    }

    /// <summary>
    /// The object type a DMS file is logged under.
    /// </summary>
    public enum objecttype
    {
        file = 2002
    }

    public class storageconstants
    {
        /// <summary>
        /// Where content is kept: the storage_location of a repository or box.
        /// </summary>
        public enum storagetype
        {
            database = dmsconstants.DMS_STORAGE_DB,
            filesystem = dmsconstants.DMS_STORAGE_FILESYSTEM
        }
    }

    public class appconstants
    {
        /// <summary>
        /// The current_state of a file and the status of a version.
        /// </summary>
        public enum kbstatus
        {
            checkedin = dmsconstants.DMS_CHECKIN,
            published = dmsconstants.DMS_PUBLISH
        }
    }
}
