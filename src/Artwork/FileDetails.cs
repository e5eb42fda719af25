/*
 * Result shapes for file lookups. fileDetails pairs a file ID with its version ID/number pairs and
 * found/error flags, and the nested RelatedFiles adds name, type, extension and a lock flag around
 * its own version list.
 */
using System.Collections.Generic;
using Fendetec.Util;

namespace Fendetec.Artwork
{
    public class fileDetails
    {
        public string FileID;
        public List<fileVersionDetails> FileVersionDetails;
        public bool isFound; 
        public bool isError;
        public string ExceptionMessage;

        public fileDetails()
        {
            FileVersionDetails = new List<fileVersionDetails>();
        }

        public class fileVersionDetails
        {
            public string FileVersionID;
            public int FileVersion;

        }
        public class RelatedFiles
        {
            public string FileName;
            public string FileID;
            public string FileType;
            public List<fileVersionDetails> VersionDetails;
            public bool isError;
            public string ExceptionMessage;

            public string FileExtension;
            public bool Filelock;

            /// <summary>
            /// Creates the version list empty so callers can add to it without a null check.
            /// </summary>
            public RelatedFiles()
            {
                VersionDetails = new List<fileVersionDetails>();
            }
        }
    }


}
