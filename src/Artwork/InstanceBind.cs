/*
 * Shapes form data and save results. FormJson ties an instance ID to a list of label/form
 * field/value triples, and SaveDataJson reports success, error and upload flags with an enum
 * naming which of file and metadata were updated.
 */
using System.Collections.Generic;
using System.Web;

namespace Fendetec.Artwork
{
    public class FormJson
    {
        public string InstanceID;
        public FormJson()
        {
            // Metadata has no initializer, so the list is always created here.
            if (Metadata == null)
                Metadata = new List<MetadataJson>();
        }
        public List<MetadataJson> Metadata;
        public class MetadataJson
        {
            public string Label;
            public string FormField;
            public string Value;

        }
    }

    public class SaveDataJson
    {
        public bool isSucess;
        public bool isError;
        public bool isMetadataOnly;
        public bool isFileUploaded;
        public string ErrorMessage;
        public string latestfileVersionId;
        public bool updateaccess;

        public updatedresponse UpdateResponse;

        public enum updatedresponse
        {
            fileonlyUpdated,
            metadataonlyUpdated,
            fileandmetadataUpdated,
            fileandmetadataNotUpdated
        }

    }
}
