/*
 * Defines string constants and option classes for a text comparison between a source file and a
 * target file: complexity codes, document roles, file type codes with their extensions, per-side
 * options, and a result holding HTML content. The constants are compile-time strings, so other
 * assemblies see a changed value only after they are rebuilt.
 */
namespace Fendetec.Artwork
{
    public class TextCompareContsatnts
    {
        /// <summary>
        /// Complexity levels are the digit strings "0" to "2", not ints, so comparisons with them
        /// are string comparisons.
        /// </summary>
        public const string FileComplex_SIMPLE = "0";
        public const string FileComplex_COMPLEX1 = "1";
        public const string FileComplex_COMPLEX2 = "2";

        public const string DOCTYPE_SOURCEFILE = "SOURCEFILE";
        public const string DOCTYPE_TARGETFILE = "TARGETFILE";
        public const string DOCTYPE_RESULTFILE = "RESULTFILE";

        /// <summary>
        /// Target and source PDF types share values: both leaflet constants are "LEAFLETPDF" and
        /// both artwork constants are "ARTWORKPDF". A type string alone therefore cannot tell
        /// source from target, and a switch cannot list both constants of a pair as separate cases.
        /// </summary>
        public const string FILETYPE_TARGET_LEAFLET_PDF = "LEAFLETPDF";
        public const string FILETYPE_TARGET_ARTWORK_PDF = "ARTWORKPDF";
        public const string FILETYPE_SOURCE_BRIEF_WORD_TABLE = "BRIEFWORDTABLE";
        public const string FILETYPE_SOURCE_BRIEF_WORD_HEADING = "BRIEFWORDHEADINGS";
        public const string FILETYPE_SOURCE_BRIEF_SINGLE_QRD = "BRIEFSINGLEQRD";
        public const string FILETYPE_SOURCE_BRIEF_MULTIPLE_QRD = "BRIEFMULTIPLEQRD";
        public const string FILETYPE_SOURCE_BRIEF_EXCEL_TABLE = "BRIEFEXCELTABLE";
        public const string FILETYPE_SOURCE_LEAFLET_WORD = "LEAFLETWORD";
        public const string FILETYPE_SOURCE_LEAFLET_SPL = "LEAFLETSPL";
        public const string FILETYPE_SOURCE_LEAFLET_PDF = "LEAFLETPDF";
        public const string FILETYPE_SOURCE_ARTWORK_PDF = "ARTWORKPDF";

        /// <summary>
        /// Extensions are uppercase and have no leading dot, for example "PDF"; comparing them with
        /// a path extension such as ".pdf" needs the dot removed and a case-insensitive comparison.
        /// </summary>
        public const string FILEEXTN_TARGET_LEAFLET_PDF = "PDF";
        public const string FILEEXTN_TARGET_ARTWORK_PDF = "PDF";
        public const string FILEEXTN_SOURCE_BRIEF_WORD_TABLE = "DOCX";
        public const string FILEEXTN_SOURCE_BRIEF_WORD_HEADING = "DOCX";
        public const string FILEEXTN_SOURCE_BRIEF_SINGLE_QRD = "DOCX";
        public const string FILEEXTN_SOURCE_BRIEF_MULTIPLE_QRD = "DOCX";
        public const string FILEEXTN_SOURCE_BRIEF_EXCEL_TABLE = "XLSX";
        public const string FILEEXTN_SOURCE_LEAFLET_WORD = "DOCX";
        public const string FILEEXTN_SOURCE_LEAFLET_SPL = "XML";
        public const string FILEEXTN_SOURCE_LEAFLET_PDF = "PDF";
        public const string FILEEXTN_SOURCE_ARTWORK_PDF = "PDF";
    }
    /// <summary>
    /// Bundles source, target and compare options; all three are null until assigned.
    /// </summary>
    public class CompareDataParam
    {
        public SourceFileOptions SourceFileParam { get; set; }
        public TargetFileOptions TargetFileParam { get; set; }
        public CompareFileOptions CompareFileParam { get; set; }


        /// <summary>
        /// Source and target options have the same members but are distinct types, so a value of
        /// one cannot be assigned to a property of the other.
        /// </summary>
        public class SourceFileOptions
        {
            public string FileName { get; set; }

            public string FileType { get; set; }
            public string FileComplexity { get; set; }

            public bool IsPDFTrimbox { get; set; }

            public bool IsManualSelection { get; set; }
        }
        public class TargetFileOptions
        {
            public string FileName { get; set; }

            public string FileType { get; set; }
            public string FileComplexity { get; set; }

            public bool IsPDFTrimbox { get; set; }

            public bool IsManualSelection { get; set; }
        }
        /// <summary>
        /// Match-case and white-space flags, both false by default.
        /// </summary>
        public class CompareFileOptions
        {
            public bool IsMatchCase { get; set; }
            public bool IsWhiteSpace { get; set; }
        }
    }
    public class TextCompareData
    {
        public string HtmlContent { get; set; }

        public bool IsCompareSuccess { get; set; }

    }
}
