/*
 * Result shapes for file queries: DmsFileCheck reports whether a file exists, and PendingFiles
 * lists files for a user beside a separate count field that nothing here keeps equal to the list
 * length.
 */
using System.Collections.Generic;
using System.Web;

namespace Fendetec.Artwork
{
    public class DmsFileCheck
    {
        public bool isFileExist;

        public bool isError;
        public string ErrorMessage;
    }

    public class PendingFiles
    {
        public int count;
        public List<File> files;
        public string userID;

        public bool isError;
        public string errorMessage;

        public PendingFiles()
        {
            files = new List<File>();
        }

        public class File
        {
            public string fileID;
            public string fileName;
            public string fileDate;
            public long fileSize;
        }
    }
}
