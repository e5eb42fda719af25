/*
 * Holds a workflow's step history: each WorkflowHistoryDetails row keeps activity, actor, action
 * and start/end dates and times as separate strings, next to success and error flags.
 */
using System;
using System.Collections.Generic;

namespace Fendetec.Artwork
{
    public class WfHistory
    {
        
        public List<WorkflowHistoryDetails> WfDetails;
        public bool IsSuccess;
        public bool IsError;
        public string ErrorMessage;

        public WfHistory()
        {
            // Always true, since the field has no initializer; the list starts empty.
            if (WfDetails == null)
            {
                WfDetails = new List<WorkflowHistoryDetails>();
            }
        }

        public class WorkflowHistoryDetails
        {
            public string ParticipantInstanceId;
            public string StartDate;
            public string EndDate;
            public string Activity;
            public string DoneBy;
            public string StartTime;
            public string EndTime;
            public string Action;
        }

    }
}
