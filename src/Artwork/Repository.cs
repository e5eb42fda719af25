/*
 * Holds a repository's identifiers, all as strings: box, folder, content type, form and tree IDs,
 * workflow definition and association IDs, and ten view IDs named after the same categories as the
 * inbox lists in userInboxes.
 */
using System.Web;

namespace Fendetec.Artwork
{
   public class Repository
    {
        public string ResositoryName;
        public string RepositoryID;
        public string BoxID;
        public string FolderID;
        public string ContentTypeID;
        public string FormVersionID;
        public string FormName;
        public string TreeID;
        public string WorkflowDefinitionID;
        public string AssociateWorkflowID;
        public string InitiatorViewID;
        public string UploaderViewID;
        public string ApproverViewID;
        public string ReviewerViewID;
        public string QualityAssurerViewID;
        public string RequestInprogressViewID;
        public string RequestCompletedViewID;
        public string ReviseWorkflowViewID;
        public string TerminatorViewID;
        public string AllWorkflowViewID;

    }
}
