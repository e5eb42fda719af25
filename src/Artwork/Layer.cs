/*
 * Models per-file-version results as plain data: layer, color and font separations, XMP links,
 * page bounding boxes, image comparison results, audit and discussion history, barcodes, file
 * versions and processing status. Several types nest their item classes and build their item lists
 * in constructors, so a new root has an empty list rather than null. Fields without such code,
 * such as the Util lists, Boxes or barcode details, stay null until set. Coordinates, page numbers
 * and sizes are mostly held as strings.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace Fendetec.Artwork
{
    /// <summary>
    /// Root for one file version's layers: the constructor creates LayerfileList empty, while
    /// UtilLayers stays null until assigned.
    /// </summary>
    public class ArtworkLayer
    {
        public string fileversionid;
        public List<String> UtilLayers;
        public bool IsCallas;
        public List<Layerfiles> LayerfileList;
        public ArtworkLayer()
        {
            LayerfileList = new List<Layerfiles>();

        }
        /// <summary>
        /// One layer entry. Each is built with an empty PngLayerfileList, so the tree from file
        /// version to layer to PNG page can be walked without null checks at either list level.
        /// </summary>
        public class Layerfiles
        {
            public string layerid;
            public string layer_versionid;
            public string layername;
            public List<PngLayerfiles> PngLayerfileList;
            public Layerfiles()
            {
                PngLayerfileList = new List<PngLayerfiles>();

            }
            public class PngLayerfiles
            {
                public string pnglayerid;
                public string pnglayer_versionid;
                /// <summary>
                /// The page number is a string, not an int, so numeric sorting or comparison needs
                /// parsing first; CompareData.PngFiles in ViewerData.cs holds its page number as an
                /// int.
                /// </summary>
                public string pngpage_no;

            }
        }
    }

    /// <summary>
    /// Same three-level shape as ArtworkLayer, for colors: file version, then color entries, then
    /// PNG files per page. Only the two lists built in constructors start non-null; UtilColors is
    /// null until set.
    /// </summary>
    public class ArtworkColorSeparation
    {
        public string fileversionid;
        public List<String> UtilColors;
        public bool IsCallas;
        public List<ColorSeparationFiles> ColorSeparationfileList;

        public ArtworkColorSeparation()
        {
            ColorSeparationfileList = new List<ColorSeparationFiles>();

        }

        public class ColorSeparationFiles
        {
            public string colorid;
            public string color_versionid;
            public string colorname;
            public string colorvalue;
            
            /// <summary>
            /// Coverage is a string, so any arithmetic on it needs parsing, and a null or
            /// non-numeric value must be handled by the reader.
            /// </summary>
            public string coverage;
            public List<PngColorfiles> PngColorfileList;

            public ColorSeparationFiles()
            {
                PngColorfileList = new List<PngColorfiles>();

            }

            public class PngColorfiles
            {
                public string pngcolorrid;
                public string pngcolor_versionid;
                public string pngpage_no;

            }
        }
    }

    /// <summary>
    /// Font results for a file version. Unlike the layer and color types, FontSeparationFiles has
    /// no constructor, so its FontTextList is null until assigned, while each ArtworkFontExtract
    /// inside it builds both of its own lists.
    /// </summary>
    public class ArtworkFontSeparation
    {
        public string fileversionid;
        public List<String> UtilFonts;
        public bool IsCallas;
        public List<FontSeparationFiles> FontSeparationfileList;

        public ArtworkFontSeparation()
        {
            FontSeparationfileList = new List<FontSeparationFiles>();

        }

        public class FontSeparationFiles
        {
            public string fontid;
            public string font_versionid;
            public string fontname;
            /// <summary>
            /// Null on a new FontSeparationFiles; the list must be created before any extract is
            /// added.
            /// </summary>
            public List<ArtworkFontExtract> FontTextList;

            public class ArtworkFontExtract
            {
                public string fontsize;
                public string xheight;
                /// <summary>
                /// ArtworkTextGroup is declared further down as a sibling nested class of
                /// ArtworkFontSeparation; C# finds it through the enclosing type, so no
                /// qualification is needed here.
                /// </summary>
                public List<ArtworkTextGroup> TextDetails;
                public List<ArtworkFontInfo> FontInfoList;

                public ArtworkFontExtract()
                {
                    TextDetails = new List<ArtworkTextGroup>();
                    FontInfoList = new List<ArtworkFontInfo>();
                }

                /// <summary>
                /// Placement of one text run on a page. The page number and the four coordinates
                /// are strings, so any geometry needs parsing first.
                /// </summary>
                public class ArtworkFontInfo
                {
                    public string pageno;
                    public string llx;
                    public string lly;
                    public string urx;
                    public string ury;
                    public string text;
                }

            }

        }

        /// <summary>
        /// Groups text by font name, size and x-height, all strings, with the words in wordJson,
        /// which is null until set.
        /// </summary>
        public class ArtworkFontGroup
        {
            public string str_fontname { get; set; }
            public string str_fontsize { get; set; }
            public string str_xheight { get; set; }
            public ArtworkWordGroup wordJson { get; set; }
        }

        public class ArtworkWordGroup
        {
            /// <summary>
            /// The field initializer creates this list, so TextDetails is non-null on every new
            /// ArtworkWordGroup.
            /// </summary>
            public List<ArtworkTextGroup> TextDetails = new List<ArtworkTextGroup>();

        }

        public class ArtworkTextGroup
        {
            public string str_text { get; set; }
            /// <summary>
            /// Position of the text within its group; nothing here sorts by it or keeps it unique.
            /// </summary>
            public int int_order { get; set; }
        }




    }

    public class ArtworkXmpData
    {
        public string fileversionid;
        public string xmpid;
        public string xmp_versionid;
    }

    /// <summary>
    /// Page boxes for a file version, held in two forms: Boxes reuses the per-page double lists
    /// from BoundingBox.cs, and boundingboxlist holds flat string rows that the constructor creates
    /// empty. Boxes is null until assigned, and pagecount is not checked against either form.
    /// </summary>
    public class ArtworkBoundingBox
    {
        public string fileversionid;
        public Boxes Boxes;
        public bool IsCallas;
        public string boundingbox_filevid;
        public int pagecount;
        public List<BoundingBoxValues> boundingboxlist;

        public ArtworkBoundingBox()
        {
            boundingboxlist = new List<BoundingBoxValues>();
        }

        /// <summary>
        /// One box on one page, given as the corner pair X1,Y1 and X2,Y2 with its type and an rgb
        /// value, all as strings.
        /// </summary>
        public class BoundingBoxValues
        {
            public string pageno;
            public string boxid;
            public string boxtype;
            public string rgbvalue;
            public string X1;
            public string Y1;
            public string X2;
            public string Y2;
        }
    }


    /// <summary>
    /// Result record for comparing two file versions as images: both input ids, annotation areas,
    /// output file names, error flags and a compare id. There is no constructor, so strings start
    /// null and flags start false.
    /// </summary>
    public class KImageCompare
    {
        public string file1versionid;
        public string file2versionid;
        public string ann_ChangesAreas;
        public string ann_removedAreas;
        public string ann_AddedAreas;
        public string op_diffFile;
        public string op_addedFile;
        public string op_removedFile;
        public string op_rotateFile;
        /// <summary>
        /// isError and isSuccess are separate fields, so readers must check both; a fresh instance
        /// has both false.
        /// </summary>
        public bool isError;
        public bool isSuccess;
        public string err_Msg;
        public string desktop_OP_Path;
        public string compareID;
        public bool isFilessaved;
    }

    /// <summary>
    /// One block of a file's audit trail, with errors carried in isError and ErrorMessage.
    /// startindex and endindex are plain ints with no range check here.
    /// </summary>
    public class AuditList
    {

        public string FileId;
        public string Filename;
        public int startindex;
        public int endindex;
        public List<AuditDetails> auditDetails;

        public bool isViewMore;

        public bool isError;
        public string ErrorMessage;

        public AuditList()
        {
            // auditDetails has no initializer, so this check always passes and each new instance
            // starts with an empty list.
            if (auditDetails == null)
            {
                auditDetails = new List<AuditDetails>();
            }
        }
        /// <summary>
        /// Each entry keeps day, date and time as separate strings, so ordering entries by time
        /// needs parsing.
        /// </summary>
        public class AuditDetails
        {
            public string NotifyBy;
            public string Action;
            public string NotifyinDay;
            public string NotifyDate;
            public string NotifyTime;
        }
    }

    /// <summary>
    /// Discussion comments for a file and a package, using the same error fields and start-empty
    /// list pattern as AuditList.
    /// </summary>
    public class DiscussionThread
    {
        public string Fileid;
        public string Packageid;
        public List<ThreadDetails> threadDetails;

        public bool isError;
        public bool isSuccess;
        public string ErrorMessage;

        public DiscussionThread()
        {
            if (threadDetails == null)
            {
                threadDetails = new List<ThreadDetails>();
            }
        }
        public class ThreadDetails
        {
            public string discussedBy;
            public string comment;
            public string discussionDay;
            /// <summary>
            /// The date is a DateTime while day and time are strings; a DateTime left unset reads
            /// as DateTime.MinValue.
            /// </summary>
            public DateTime discussionDate;
            public string discussionTime;
            public string versionno;
            public bool isworkflow;
        }
    }

    /// <summary>
    /// Barcode results for a file; the constructor creates list_barcodedetails empty.
    /// </summary>
    public class BarcodeInfo
    {
        public string str_fileid;
        public string str_barcodeid;
        public bool isVersionExists;
        public List<BarcodeDetails> list_barcodedetails;
        public BarcodeInfo()
        {
            list_barcodedetails = new List<BarcodeDetails>();
        }
    }

    /// <summary>
    /// One detected barcode: value, type, quality and grade text, validity flags, optional profile
    /// details, and four corner points plus an angle, all as strings.
    /// </summary>
    public class BarcodeDetails
    {
        public string str_barcodeitemid;
        public string str_barcodetype;
        public string str_barcodevalue;
        public string str_barcodeclass;
        public string str_barcodeconfidence;
        public string str_barcodedirection;
        public string str_barcodeQuality;
        public string str_barcodeimageversionid;
        public string str_barcodeimagetitle;

        public string str_barcodegrade;
        public string str_barcodeGeo;
        public Boolean isBarcodeGeo;
        public Boolean isBarcodeValid;

        public Boolean IsPharmaCode;
        public string str_ReverseValue;

        /// <summary>
        /// Null until assigned, and BarcodeProfileDetails does not create its ProfileDetails list
        /// either, so readers must check both levels.
        /// </summary>
        public BarcodeProfileDetails details;
        
        public string LTX;
        public string LTY;

        public string LBX;
        public string LBY;

        public string RTX;
        public string RTY;

        public string RBX;
        public string RBY;
        public string Angle;
    }



    /// <summary>
    /// One named profile value with its grade, both strings.
    /// </summary>
    public class ProfileDetail
    {
        public string DisplayName { get; set; }
        public string Value { get; set; }
        public string Grade { get; set; }
    }

    public class BarcodeProfileDetails
    {
        public List<ProfileDetail> ProfileDetails { get; set; }

    }

    /// <summary>
    /// Version list for a file, created empty. Each entry pairs a version with the ids of its PNG
    /// rendering and a page count.
    /// </summary>
    public class ArtworkFileVersion
    {
        public string fileid;
        public List<FileVersion> FileVersionList;

        public ArtworkFileVersion()
        {
            FileVersionList = new List<FileVersion>();
        }

        public class FileVersion
        {
            public string file_Versionid;
            public string file_versionname;
            public string file_Versionno;
            public string pngfile_versionid;
            public string pngfileid;
            /// <summary>
            /// An int that defaults to 0 on a new entry; nothing here checks it against any PNG
            /// list.
            /// </summary>
            public int pagecount;
        }
    }

    /// <summary>
    /// Ids and names of two file versions and their PNG renderings, paired by the suffixes 1 and 2.
    /// </summary>
    public class ArtworkFilePageInfo
    {
        public string fileversionid1;
        public string fileversionid2;
        public string pngfile_versionid1;
        public string pngfile_versionid2;
        public string file1name;
        public string file2name;
    }

    public class ArtworkCompare
    {
        public string fileversionid1;
        public string fileversionid2;
        public ProcessStatus status;
    }

    /// <summary>
    /// Per-version status of color, layer and full-file processing, with an int count for each.
    /// </summary>
    public class ArtworkFileInfo
    {
        public string fileversionid;
        public ProcessStatus ColorStatus;
        public ProcessStatus LayerStatus;
        public ProcessStatus FullFileStatus;
        public int fullfilecount;
        public int layercount;
        public int colorcount;
    }

    public class ArtworkCompareManual
    {
        public string pngfileversionid1;
        public string pngfileversionid2;
        public string ResizedFileVID1;
        public string ResizedFileVID2;
        public string DiffResultFileVID;
    }

    /// <summary>
    /// Generic response envelope: success and error flags, a status, messages, a payload of type T
    /// and a count. For a value type T, Data defaults to that type's default value, for example 0
    /// when T is int.
    /// </summary>
    public class ViewerResponse<T>
    {
        public bool isSuccess;
        public bool isError;
        public string ErrorMessage;
        public ProcessStatus Status;
        public string Message;
        public T Data;

        public int count;
    }

    /// <summary>
    /// Image results grouped under a file and a Tet id; the constructor creates the detail list
    /// empty.
    /// </summary>
    public class TetImageInfo
    {
        public string str_fileid;
        public string str_tetid;
        public bool isVersionExists;
        public List<TetImageDetails> list_tetimgdetails;

        public TetImageInfo()
        {
            list_tetimgdetails = new List<TetImageDetails>();
        }
    }

    /// <summary>
    /// One image on a page, with size, position and resolution kept as strings.
    /// </summary>
    public class TetImageDetails
    {
        public string str_tetid;
        public string str_imgerversionid;
        public string str_pageno;
        public string str_imgname;
        public string str_type;
        public string str_imgwidth;
        public string str_imgheight;
        public string str_imgx;
        public string str_imgy;
        public string str_imgresolution;
    }
}
