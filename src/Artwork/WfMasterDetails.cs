/*
 * Holds workflow settings: a weekend value, start and end times as separate hour and minute
 * strings, and first-time and later durations with their types for four roles. Constructing
 * WfMasterDetails builds a WfDuration, whose constructor builds all four role objects. On a new
 * instance, a chain such as wfduration.qaDuration.firstimeDuration therefore reads null instead of
 * throwing.
 */
namespace Fendetec.Artwork
{
    public class WfMasterDetails
    {
        public bool isExists;
        public string weekend;
        public string StartTime_Hr;
        public string StartTime_Min;
        public string EndTime_Hr;
        public string EndTime_Min;
        public WfDuration wfduration;

        public bool isError;
        public bool isSuccess;
        public string ErrorMessage;

        public WfMasterDetails()
        {
            // Always true here, because the field has no initializer.
            if (wfduration == null)
            {
                wfduration = new WfDuration();
            }
        }
        public class WfDuration
        {
            public UploaderDuration uploaderDuration;
            public ReviewerDuration reviewerDuration;
            public ApproverDuration approverDuration;
            public QADuration qaDuration;

            /// <summary>
            /// Each null check below passes on construction; removing one leaves that role null and
            /// makes chained access into it throw.
            /// </summary>
            public WfDuration()
            {
                if(uploaderDuration == null)
                {
                    uploaderDuration = new UploaderDuration();
                }
                if(reviewerDuration == null)
                {
                    reviewerDuration = new ReviewerDuration();
                }
                if (approverDuration == null)
                {
                    approverDuration = new ApproverDuration();
                }
                if (qaDuration == null)
                {
                    qaDuration = new QADuration();
                }
            }
            /// <summary>
            /// The four role classes have identical fields but are separate types, so a value of
            /// one cannot be stored in a field typed as another.
            /// </summary>
            public class UploaderDuration
            {
                public string firstimeDuration;
                public string firstimeDurationType;
                public string SubsequentIteration;
                public string SubsequentIterationType;
            }
            public class ReviewerDuration
            {
                public string firstimeDuration;
                public string firstimeDurationType;
                public string SubsequentIteration;
                public string SubsequentIterationType;
            }
            public class ApproverDuration
            {
                public string firstimeDuration;
                public string firstimeDurationType;
                public string SubsequentIteration;
                public string SubsequentIterationType;
            }
            public class QADuration
            {
                public string firstimeDuration;
                public string firstimeDurationType;
                public string SubsequentIteration;
                public string SubsequentIterationType;
            }
        }

    }
}
