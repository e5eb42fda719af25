/*
 * Defines the data carried through a workflow request. Small response classes report success,
 * error and payload for workflow, attach, delete and checklist calls. WorkFlow gathers request
 * identity, status, attached and linked files, participants, per-role user sets with durations,
 * enable flags, smart tags, comments and checklist data. Supporting classes describe files with
 * versions, users with departments and roles, and checklist items with their comments. SmartTag
 * owns two autocomplete string lists with add, remove and clear helpers. Only WorkFlow.users,
 * CheckListData.ChecklistItems, checklistitem.listcomments and SmartTag's four lists are created
 * by constructors; every other list and nested object stays null until assigned.
 */
using Fendetec.Util;
using System;
using System.Collections.Generic;
namespace Fendetec.Artwork
{
    public class WorkFlowResponse
    {
        public bool isWorkflowReleased;
        public bool isWFSubmittedAlready;
        public WorkFlow workFlow;
        public bool isSuccess;
        public bool isError;
        public string errorMessage;


    }

    public class WorkFlowAttachResponse
    {
        public WfFile file;
        public bool isSuccess;
        public bool isError;
        public string errorMessage;


    }

    public class WorkFlowDeleteFileResponse
    {
        public bool isSuccess;
        public bool isError;
        public string errorMessage;


    }

    /// <summary>
    /// Generic envelope; WorkFlow uses it to wrap a checklist item list in WfCheckListData.
    /// </summary>
    public class ChecklistResponse<T>
    {
        public bool isSuccess;
        public bool isError;
        public string ErrorMessage;
        public T Data;
    }
    public class WorkFlow
    {


        public WorkFlow()
        {

            // Only the WfUsers object is created; its own lists and every list on WorkFlow stay
            // null, so adding to one before assigning it throws NullReferenceException.
            users = new WfUsers();
        }

        public string WorkflowName;
        public string RequestNumber;
        public string requestDate;
        public WorkFlowStatus Status;
        public string WorkFlowItemID;
        public string PackageID;
        public string ParticipantInstanceID;
        public string TransitionID;
        public string ArtworkFileID;
        public string ArtworkFileVersionId;
        public List<WfFile> AttachedFiles;

        public List<WfParticipats> participants;
        public List<WfFileType> FileTypes;
        public List<WfLinkedFiles> LinkedFiles;


        public WorkFlowType Type;
        public WfUsers users;

        public bool EnableUpload;
        public bool EnableReview;
        public bool EnableApprove;
        public bool EnableQA;
        public string parentfileid;
        /// <summary>
        /// Unlike the other Enable flags, this one is a string, not a bool.
        /// </summary>
        public string EnableObsolete;


        /// <summary>
        /// Parrallel or Serial, per the CheckSequence enum below; reviewers and approvers each have
        /// their own setting.
        /// </summary>
        public CheckSequence ReviewUsersSequence;
        public CheckSequence ApproveUsersSequence;

        public List<SmartTag> WfSmartTags;
        public List<customField> customfields;
        public string customStatus;

        public bool SentToInitiaterOnReject;

        public WorkflowActions Actions;

        public List<WfComments> comments;

        public List<wfchecklist> WfChecklist;

        /// <summary>
        /// WfCheckListData wraps a checklist item list with success and error details, while
        /// AllCheckListData holds a bare list.
        /// </summary>
        public ChecklistResponse<List<checklistitem>> WfCheckListData;

        public List<checklistitem> AllCheckListData;

        public List<Inbox.Actions> WfInboxActions;

        public string KeyfileType;
        public string revisedFileVno;
        public string KeyfileTypeid;
        public string ObsoleteDate;
        public string EffectiveDate;

        public string currentUserId;

        public int wfAuthentication;

        /// <summary>
        /// Time limits for one role: a first-submission and a next-submission length, each with its
        /// own DurationType unit, plus an ischecked flag.
        /// </summary>
        public class Duration
        {
            public bool ischecked;
            public int FirstSubmissionDuration;
            public int NextSubmissionDuration;
            public DurationType FirstSubmissionDurationType;
            public DurationType NextSubmissionDurationType;
        }

        /// <summary>
        /// Selected* fields hold the chosen users per role, a single WfUser for the initiator and
        /// lists for the rest; the other lists are separate per-role user sets, and four roles each
        /// get a Duration.
        /// </summary>
        public class WfUsers
        {
            public WfUser SelectedInitiater;

            public List<WfUser> SelectedUploader;
            public List<WfUser> SelectedReviewers;
            public List<WfUser> SelectedApprovers;
            public List<WfUser> SelectedQualityAssurenceUser;

            public List<WfUser> Initiaters;
            public List<WfUser> Uploaders;
            public List<WfUser> Reviewers;
            public List<WfUser> Approvers;
            public List<WfUser> QualityAssurenceUsers;
            public WfUser Requester;

            public Duration UploaderDuration;
            public Duration ReviewerDuration;
            public Duration ApproverDuration;
            public Duration QualityAssurenceDuration;
        }

        /// <summary>
        /// One comment tied to a file version number, with author, date and time strings and a
        /// WfCommentStatus value.
        /// </summary>
        public class WfComments
        {
            public string ID;
            public string FileVersionNo;
            public string Comments;
            public WfUser CommentedBy;
            public string CommentedOnDate;
            public string CommentedOnTime;
            public WfCommentStatus CommentStatus;
        }

        public class InboxCount
        {
            public string InboxType;
            public int Count;
            public string json;
        }


        public int relatedFilesCount;

        public string RequestReason;

        public int workitemInstanceNo;

        public string Test;

        /// <summary>
        /// NULL (0) is the zero value, so a Duration whose type is never set reads as NULL rather
        /// than Hours or Days.
        /// </summary>
        public enum DurationType
        {
            NULL = 0,
            Hours = 1,
            Days = 2
        }
        public enum CheckSequence
        {
            Parrallel = 0,
            Serial = 1
        }

        public enum WorkFlowType
        {
            New = 0,
            Revision = 1
        }
        /// <summary>
        /// Explicit values 0 to 13 fix each status's integer, so each status keeps its number if
        /// members are reordered; an unset Status field reads as Created (0).
        /// </summary>
        public enum WorkFlowStatus
        {
            Created = 0,
            Initiated = 1,
            Uploading = 2,
            Uploaded = 3,
            InReview = 4,
            Reviewed = 5,
            PendingApproval = 6,
            Approved = 7,
            Rejected = 8,
            PendingQA = 9,
            QAApproved = 10,
            QARejected = 11,
            Terminated = 12,
            Ended = 13
        }
    }

    public class CheckListData
    {

        /// <summary>
        /// Creates only the item list; User stays null until assigned.
        /// </summary>
        public CheckListData()
        {
            ChecklistItems = new List<checklistitem>();
        }

        public WfUser User;
        public string ActivityName;
        public string WorkItemID;
        public List<checklistitem> ChecklistItems;
    }
    public class wfchecklist
    {
        WfUser User;
        List<checklistitem> ChecklistItems;
    }


    /// <summary>
    /// One checklist entry with its action, comment and author details, a list of checklistcomments
    /// and a separate newcomment string.
    /// </summary>
    public class checklistitem
    {
        public string checklistID;
        public string checklistName;
        public string displayName;
        public bool mandatory;
        public string action;
        public string comments;
        public string addedby;
        public string userlastname;
        public string addeddate;
        public string activityname;
        public string geodisplay;

        public List<checklistcomments> listcomments;
        public string newcomment;

        public checklistitem()
        {
            listcomments = new List<checklistcomments>();
        }

    }
    /// <summary>
    /// Repeats checklistitem's action, comment and author fields and adds a versionno string.
    /// </summary>
    public class checklistcomments
    {
        public string checklistID;
        public string addedby;
        public string userlastname;
        public string addeddate;
        public string activityname;
        public string action;
        public string comments;
        public string versionno;
    }
    /// <summary>
    /// A workflow file: who added and modified it and when, its type, its versions, and flags for
    /// delete marking, linking and related-file status.
    /// </summary>
    public class WfFile
    {
        public string ID;
        public string Name;
        public WfUser AddedBy;
        public List<WfUser> ModifiedBy;
        public string AddedOn;
        public List<DateTime> UpdatedOn;

        public WfFileType Type;
        public List<FileVersion> Versions;
        public bool MarkedForDelete;
        public bool LinkFile;
        public string CurrentVersionID;
        public string CurrentVersionNo;

        public string DMSVersionNo;

        public bool newlyAddedRelatedFile;

        public string RelatedFileID;
        public bool isRelatedFile;


        public class FileVersion
        {
            public string Name;
            public string VersionID;
            public string VersionNumber;
            public WfUser CreatedBy;
            public string CreatedOn;
            public string VersionBase64;

        }
    }

    public class WfFileType
    {
        public int FileTypeID;
        public string FileTypeName;
        public string DefaultFileTypeName;

    }

    public class WfLinkedFiles
    {
        public string FileID;
        public string FileVersionID;


    }

    /// <summary>
    /// A user with ID, name, email and lists of departments and roles; the lists are not created
    /// here.
    /// </summary>
    public class WfUser
    {
        public string UserID;
        public string UserName;
        public string emailId;
        public List<WfUserDepartment> Departments;
        public List<WfUserRoles> Roles;
    }
    public class WfParticipats
    {
        public string UserID;
        public string emailId;
    }
    public class WfUserDepartment
    {
        public string ID;
        public string Name;
        public string DisplayName;
    }

    public class WfUserRoles
    {
        public string RoleID;
        public string RoleName;
        public bool HasAccess;
    }
    /// <summary>
    /// A metadata tag with name, value and display text; flags for mandatory, hidden, display and
    /// unique use; type and field identifiers; two autocomplete string lists; and nested TagList
    /// and PropertyList of further SmartTags.
    /// </summary>
    public class SmartTag
    {
        public string Name;
        public string Value;

        public string DisplayName;
        public bool isMandatory;
        public bool isHidden;
        public bool isDisplayField;
        public bool isUniqueField;

        public string Type;

        public List<string> autoCompleteList;
        public List<string> autoCompletevalueList;

        public string solrfield;
        public string fieldType;
        public string fieldId;
        public string geodisplay;

        public List<SmartTag> TagList;
        public List<SmartTag> PropertyList;

        /// <summary>
        /// All four lists are created here, so the helper methods below start from empty lists
        /// rather than null.
        /// </summary>
        public SmartTag()
        {
            autoCompleteList = new List<string>();
            autoCompletevalueList = new List<string>();
            TagList = new List<SmartTag>();
            PropertyList = new List<SmartTag>();
        }

        /// <summary>
        /// Appends without a duplicate check; any exception is passed to errorlogger.logerror and
        /// not rethrown.
        /// </summary>
        public void addToAutocompleteList(string Name)
        {
            try
            {
                autoCompleteList.Add(Name);
            }
            catch (Exception exc)
            {
                errorlogger.logerror(exc);
            }
        }
        /// <summary>
        /// List.Remove drops only the first equal entry and returns false when there is none; that
        /// result is ignored, so a missing name is silently skipped.
        /// </summary>
        public void removeFromAutocompleteList(string Name)
        {

            try
            {
                autoCompleteList.Remove(Name);
            }
            catch (Exception exc)
            {
                errorlogger.logerror(exc);
            }

        }
        /// <summary>
        /// Unlike the add and remove helpers, this method has no try/catch.
        /// </summary>
        public void ClearAutocompleteList()
        {
            autoCompleteList.Clear();
        }
        public void addToAutocompleteValueList(string Name)
        {
            try
            {
                autoCompletevalueList.Add(Name);
            }
            catch (Exception exc)
            {
                errorlogger.logerror(exc);
            }
        }
        public void removeFromAutocompleteValueList(string Name)
        {

            try
            {
                autoCompletevalueList.Remove(Name);
            }
            catch (Exception exc)
            {
                errorlogger.logerror(exc);
            }

        }
        public void ClearAutocompleteValueList()
        {
            autoCompletevalueList.Clear();
        }
    }
    /// <summary>
    /// A dropdown entry pairing a tag ID with its tag name and language tag name.
    /// </summary>
    public class Autocompletedropdownvalue
    {
        public string LanguageTagName;
        public string TagName;
        public int TagID;
    }
}
