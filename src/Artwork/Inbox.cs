/*
 * Describes workflow inbox rows and how they are grouped. Each Inbox is one work item with
 * request, date and status strings, custom name/value fields, actions paired with transition IDs,
 * the current participant and comments. userInboxes holds ten such lists, each beside its own
 * count field. No constructor here creates the lists, so each stays null until a caller assigns
 * it.
 */
using System.Collections.Generic;

namespace Fendetec.Artwork
{
    public class Inbox
    {
        public string participantInstanceID;
        public string workflowID;
        public string workitemID;
        public string requestNumber;
        public string requestorName;
        public string requestorReason;
        public string requestorUserID;
        public string requestedDate;
        public string estimatedEndDate;
        public string plannedEndDate;
        public string currentActivityEndDate;
        public string wfCompletedDate;
        public string currentActivityStatus;
        public string wfstatus;
        public string status;
        public string artworkFileid;
        public string artworkfileVersionid;
        /// <summary>
        /// Uses WorkFlow.WorkFlowType, so it holds New or Revision.
        /// </summary>
        public WorkFlow.WorkFlowType requestorType;
        public string delayedBy;
        public string doctype;
        public int doctypeID;
        public string InboxType;
        public string wfView;

        public int Count;

        public string fileextension;

        public List<customField> customFields;

        public string inboxStatus;

        public string wfinboxStatus;
        public string wfinboxClass;

        public List<Actions> inboxActions;

        public WfUser currentParticipant;

        public List<WorkFlow.WfComments> comments;

        /// <summary>
        /// One action offered on the row: a display name paired with a transition ID string.
        /// </summary>
        public class Actions
        {
            public string ActionName;
            public string TransitionID;
        }

    }
    public class customField
    {
        public string fieldName;
        public string fieldValue;
    }

    public class userInboxes
    {
        public List<Inbox> InitiatorInbox;
        public List<Inbox> UploaderInbox;
        public List<Inbox> ReviewerInbox;
        public List<Inbox> ApproverInbox;
    
        public List<Inbox> QualityAssurerInbox;
        public List<Inbox> RequestInProgressInbox;
        public List<Inbox> RequestCompletedInbox;
        public List<Inbox> TerminatorInbox;
        public List<Inbox> AllWorkflowsInbox;
        public List<Inbox> ReviseInbox;

        /// <summary>
        /// Each count is set separately from its list, so the two can differ unless the code that
        /// fills them keeps them equal.
        /// </summary>
        public int InitiatorInboxCount;
        public int UploaderInboxCount;
        public int ReviewerInboxCount;
        public int ApproverInboxCount;
       
        public int QualityAssurerInboxCount;
        public int RequestInProgressInboxCount;
        public int RequestCompletedInboxCount;
        public int TerminatorInboxCount;
        public int AllWorkflowsInboxCount;
        public int ReviseInboxCount;

        /// <summary>
        /// One userUTC value applies to the whole set of lists rather than to each row.
        /// </summary>
        public string userUTC;
    }
    }
