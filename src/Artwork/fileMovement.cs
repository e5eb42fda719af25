/*
 * Tracks a file moving between an artwork repository and a workflow package, with ids on both
 * sides, a direction, a status and error details.
 */
namespace Fendetec.Artwork
{
    public class fileMovement
    {
        public string packageID;
        public string artworkRepositoryID;
        public string artworkFileId;
        public string artworkFileversionID;
        public string workflowRepositoryID;
        public string workflowFileId;
        public string workflowFileversionID;

        public movement_type movementType;
        public status movementStatus;

        public int int_error_number;
        public string error_text;

        /// <summary>
        /// Enum values follow declaration order, so a new instance has movementType
        /// Artwork_Workflow (0) and movementStatus created (0); Error is 3.
        /// </summary>
        public enum movement_type
        {
            Artwork_Workflow,
            Workflow_Artwork
        }
        
        public enum status
        {
            created,
            started,
            completed,
            Error
        }
    }
}
