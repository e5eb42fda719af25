/*
 * Holds integer error codes as public compile-time constants with no behaviour of their own. Each
 * group takes a six-digit block whose first three digits mark the group and whose last three count
 * up from 001.
 */
using System.Web;

namespace Fendetec.Artwork
{
    public class artworkerrorconstants
    {
        #region Artwork ErrorExceptions

        /// <summary>
        /// The 401 block runs from 401001 to 401007 with no gaps, so a new code in it would take
        /// 401008.
        /// </summary>
        public const int ARTWORK_DMS_FILEIDINVALID = 401001;
        public const int ARTWORK_DMS_USERIDINVALID = 401002;
        public const int ARTWORK_DMS_ROLEIDINVALID = 401003;
        public const int ARTWORK_DMS_ACCESSDENIED = 401004;

        public const int ARTWORK_DMS_FILENAMEINVALID = 401005;
        public const int ARTWORK_DMS_FILEADDED = 401006;

        public const int ARTWORK_DMS_FILEVERSIONIDINVALID = 401007;

        /// <summary>
        /// The 501 block holds the JSON, unique-field and general data codes.
        /// </summary>
        public const int ARTWORK_JSONINVALID = 501001;
        public const int ARTWORK_UNIQUEFIELDINVALID = 501002;
        public const int ARTWORK_DATAINVALID = 501003;

        /// <summary>
        /// The 601 block numbers the attach-file codes first, and the other WF codes go on from
        /// 601005 without a gap.
        /// </summary>
        public const int WF_ATTACHFILE_ACCESSDENIED = 601001;
        public const int WF_ATTACHFILE_FILENAMEINVALID = 601002;
        public const int WF_ATTACHFILE_FILETYPEINVALID = 601003;
        public const int WF_ATTACHFILE_FILECONTENTINVALID = 601004;

        public const int WF_USERKIDINVALID = 601005;
        public const int WF_PACKAGEIDINVALID = 601006;
        public const int WF_WORKITEMIDINVALID = 601007;
        public const int WF_FILEVERSIONIDINVALID = 601008;
        public const int WF_ACCESSDENIED = 601009;

        #endregion Artwork ErrorExceptions
    }
}
