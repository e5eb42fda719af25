/*
 * Lists workflow authentication attempts together with overall success and error fields.
 */
using System.Collections.Generic;
using System.Web;

namespace Fendetec.Artwork
{
    public class WfAuthentication
    {
        public List<WorkflowAuthenticationDetails> WfAuthenticationDetails;

        public bool IsSuccess;
        public bool IsError;
        public string ErrorMessage;

        public WfAuthentication()
        {
            // The list has no initializer, so this check always passes and each new instance
            // starts with an empty list.
            if(WfAuthenticationDetails == null)
            {
                WfAuthenticationDetails = new List<WorkflowAuthenticationDetails>();
            }
        }
        public class WorkflowAuthenticationDetails
        {
            public string reviewedBy;
            public string Comment;
            public string reason;
            public string activityName;
            public string attemptDate;
            public string attemptTime;
            /// <summary>
            /// The per-attempt isSuccess is a string, unlike the top-level bool with the same name.
            /// </summary>
            public string isSuccess;
        }
    }
}
