/*
 * Lists a file's version history: each VersionHistory keeps its number, title, creator and date as
 * strings, plus a thumbnail flag; versionCount is a separate field, not derived from the list.
 */
using System.Collections.Generic;

namespace Fendetec.Artwork
{
    public class FileHistory
    {
        public string fileID;
        public List<VersionHistory> fileVersionList;
        public int versionCount;
        public bool isError;
        public string ErrorMessage;

        public FileHistory()
        {

            fileVersionList = new List<VersionHistory>();

        }

        public class VersionHistory
        {
            public string versionID;
            public string version_no;
            public string versionTitle;
            public string createdDate;
            public string createdBy;
            public string wfPackageID;
            public bool IsThumbCreated;
        }

    }


}
