namespace Fendetec.Artwork
{
    public enum RoleValue { UploadAndUpdate, Approve, Review, QualityAssure } 
    public enum RoleType { Artwork, Workflow }
    public enum ViewerType { DMSFileViewer, Standalone, WorkflowFileViewer, StandaloneCompareViewer,EditScreenPopup }
    public enum status { success, error,sessiontimeout }
    /// <summary>
    /// These counts are stored as enum values, so casting gives the number directly; tileview gives
    /// 2.
    /// </summary>
    public enum DisplayTypeCount { tileview = 2, listview = 6, viewer = 6 }
    public enum WorkflowActions {Create,Hold,Approve,Reject,Reviewed,RouteToUploader,RouteToReviewer,RouteToApprover,RouteToInitiator,RouteToQA,Submit,Release}
    public enum WfCommentStatus { Hold, Submit, terminate }
    public enum SmtagCompare {DMS,WORKFLOW,DMS_EDIT,DMS_REVISE_MDCHANGE_CHECK,WORKFLOW_SUBMIT,DMS_EDIT_OTHERS,VIEWER}
    public enum MDCompareBy {FILE, VERSION }
    /// <summary>
    /// Starts at 1, so a zero value matches no named status.
    /// </summary>
    public enum ProcessStatus {Started = 1,Processed =2, Error = 3,NoData = 4 }
    /// <summary>
    /// Codes are stored as numbers starting at 100; the series jumps from 118 to 123, so keep
    /// existing numbers unchanged when adding new ones.
    /// </summary>
    public enum NotificationActions
    {
        fileAdded = 100,
        fileEdited = 101,
        fileDeleted = 102,
        fileCommented = 103,
        fileShared = 104,
        fileViewed = 105,
        fileDownloaded = 106,
        fileTagged = 107,
        fileUntagged = 108,
        fileMetadataUpdated = 109,
        relatedFileUploaded = 110,
        relatedFileUpdated = 111,
        relatedfileDeleted = 112,
        relatedFileShared = 113,
        fileandMetadata = 114,
        Compared = 115, //Raise compare event after run compare
        ArtworkRequest = 116,
        NewUser = 117,
        changeRequest = 118,
        workflowreleased = 123, //For workflow released
        FirstfileUpload = 124, // For first file upload
        FirstFileShared = 125, // For first file share 
        FirstFileUpdated = 126, // For first file update
        WeeklyMail = 127, // For weekly mail at the end of the week
        NotLoggedin = 128, // For Not logged in mail
        GvTools = 129, // For GvTools Status update
        RequestUploaded = 130,//For uploaded user for workflow inbox
        RequestReviewed = 131,//For Reviewer user for workflow inbox
        RequestFinallyApproved = 132,// Final approve
        RequestApproved = 133, // For approve user for workflow inbox
        Requestclarification = 134, //For clarification
        Requestrejected = 135, //For rejection
        Requestterminated = 136, //For termination
        passwordchange = 137, //For forced password change
        userlocked = 138, //For locking user
        Requestuploadupdate = 139,//For uploaded user for workflow inbox
        userunlocked = 140,//For unlocking user
        useractivated = 141, //For activating user
        userinactivated = 142, //For inactivating user
        workflowsettings = 143, // For Mailer for workflow settings
        requesttoupdate = 144,//To add users in To upload/Update status
        requesttoreview = 145, // To add users in To Review status
    }
    /// <summary>
    /// Flag values are powers of two so rights can be combined with bitwise OR; Approve plus
    /// Download is 1 | 4 = 5, and Default (0) means no rights.
    /// </summary>
    public enum AccessArea {Default = 0, Approve = 1, Delete = 2, Download = 4, Initiate = 8,
        Proofing = 16, QualityAssure = 32, Review = 64, Share = 128, Terminate = 256,
        Update = 512, UpdateSmartTags = 1024, ArtworkUpload = 2048, UploadAndUpdate = 4096,
        ViewArtwork = 8192,ViewWorkflow=16384,PrimaryUser=32768,ViewReport = 65536,
        ViewAWAnnotation = 131072,ViewWFAnnotation = 262144,ViewAWOthersAnnotation = 524288,
        ViewWFOthersAnnotation= 1048576}
    /// <summary>
    /// Also bit flags, so one value can select several inboxes; HighestinboxCount sits one bit
    /// above ReviseInbox.
    /// </summary>
    public enum InboxType { InitiatorInbox = 1, UploaderInbox = 2, ReviewerInbox = 4, ApproverInbox = 8, QualityAssurerInbox = 16, RequestInProgressInbox = 32, RequestCompletedInbox = 64,TerminatorInbox = 128, AllWorkflowsInbox= 256,ReviseInbox = 512 ,HighestinboxCount = 1024};
    public enum InboxStatus { Completed = 0, Terminated = 1, InProgress = 2, Delayed = 3 };
}
