/*
 * Defines plain data carriers for artwork chart and report results, plus a small static helper
 * class. The report classes expose public fields and success, error and message flags that a
 * caller fills in and that are typically handed to Newtonsoft.Json for serialization. Several
 * chart classes pre-allocate twelve-slot arrays, while the internal rejections report starts with
 * empty arrays. Classes that hold lists or nested objects create them in their constructors, so
 * callers can add entries without checking for null. The global class wraps HttpUtility URL
 * encoding and decoding and JSON serialization of a WorkflowEmailLink.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Configuration;
using Fendetec;
using Newtonsoft.Json;

namespace Fendetec.Artwork
{
    public class ReportResponse
    {
        public bool isSuccess;
        public bool isError;
        public string ErrorMessage;
        public ArtworkReport Artworkreport;

        /// <summary>
        /// Creating the nested report here means its three string fields start as empty strings
        /// instead of null, and FTR starts at zero.
        /// </summary>
        public ReportResponse()
        {
            Artworkreport = new ArtworkReport();
        }

        public class ArtworkReport
        {
            public int FTR;
            public string ArtworkFiles="";
            public string ApprovalRequests = "";
            public string ApprovalTime = "";
        }
    }

    /// <summary>
    /// The payload type is chosen by the caller, for example
    /// chartresponse&lt;ArtworkFilesReport&gt;. The bool flags default to false and data defaults
    /// to the default value of T until it is assigned.
    /// </summary>
    public class chartresponse<T>
    {
        public bool isSuccess;
        public bool isError;
        public bool isData;
        public string ErrorMessage;
        public string Message;
        public T data;
    }
    public class ArtworkFilesReport
    {
        /// <summary>
        /// Each array here has 12 slots. Label entries start as null and count entries start at 0
        /// until a caller fills them, so unfilled slots serialize as null and 0.
        /// </summary>
        public string[] categoryaxis = new string[12];
        public int[] pdfdata = new int[12];
        public int[] bardata = new int[12];
    }

    public class ArtworkRequestsReport
    {
        public string[] categoryaxis = new string[12];
        public int[] newartwork = new int[12];
        public int[] changeartwork = new int[12];
    }

    public class ArtworkStatusReport
    {
        public bool isSuccess;
        public bool isError;
        public bool isData;
        public string ErrorMessage;
        public string Message;
        public List<StatusReport> ArtworkStatusReportList;
        
        public ArtworkStatusReport()
        {
            // The list starts empty rather than null, so a response with no rows serializes as an
            // empty array.
            ArtworkStatusReportList = new List<StatusReport>();
        }

        public class StatusReport
        {
            public string category = "";
            /// <summary>
            /// The count is held as a string, so the caller must format it before storing it.
            /// </summary>
            public string count = "";
        }
    }

    public class ArtworkActivityReport
    {
        public bool isSuccess;
        public bool isError;
        public bool isData;
        public string ErrorMessage;
        public string Message;
        public List<ActivityReport> ArtworkActivityReportList;

        public ArtworkActivityReport()
        {
            ArtworkActivityReportList = new List<ActivityReport>();
        }

        public class ActivityReport
        {
            public string activity = "";
            public string avgtime = "";
            /// <summary>
            /// All three values are strings, so averages must already be formatted when stored.
            /// </summary>
            public string tooltipval = "";
        }
    }

    public class ArtworkParticipantReport
    {
        public bool isSuccess;
        public bool isError;
        public bool isData;
        public string ErrorMessage;
        public string Message;
        public List<ParticipantReport> ArtworkParticipantReportList;

        public ArtworkParticipantReport()
        {
            ArtworkParticipantReportList = new List<ParticipantReport>();
        }

        public class ParticipantReport
        {
            public string participant = "";
            public string avgtime = "";
            public string tooltipval = "";
        }

    }

    public class ArtworkAverageTimeReport
    {
        /// <summary>
        /// Each of the five arrays has 12 slots, and the count and day values start at zero.
        /// </summary>
        public string[] categoryaxis = new string[12];
        public int[] artworknewrequests = new int[12];
        public int[] newdays = new int[12];
        public int[] artworkchangerequests = new int[12];
        public int[] changedays = new int[12];
    }

    public class ArtworkInternalRejectionsReport
    {
        /// <summary>
        /// These arrays have zero length, unlike the twelve-slot reports, so a caller must replace
        /// them with arrays sized to its data.
        /// </summary>
        public string[] requestno = new string[0];
        public int[] doc_att_vno = new int[0];
    }
    
    public class ArtworkResponse
    {
        public bool isSuccess;
        public bool isError;
        public bool isData;
        public string ErrorMessage;
        public string Message;
        public List<ArtworkChartReport> Artworkchartreportlist;

        public ArtworkResponse()
        {
            // This gives an empty list for callers to append category and count pairs to.
            Artworkchartreportlist = new List<ArtworkChartReport>();
        }

        public class ArtworkChartReport
        {
            public int count;
            public string category = "";
        }
    }

    public class ArtworkParticipantOverviewReport
    {
        public string[] categoryaxis = new string[12];
        public int[] ontime = new int[12];
        public int[] overdue = new int[12];
    }

    public class ArtworkActivityOverviewReport
    {
        public string[] categoryaxis = new string[12];
        public int[] ontime = new int[12];
        public int[] overdue = new int[12];
    }

    public class global
    {
        /// <summary>
        /// this function will encode the url data
        /// </summary>
        public static string HttpUrlEncode(string data)
        {
            // The empty initial value is overwritten on success. On failure the exception is
            // rethrown, so the empty string is never returned.
            string result = string.Empty;
            try
            {
                // UrlEncode escapes reserved characters and turns spaces into '+', so "a b&c"
                // becomes "a+b%26c". A null input yields null.
                result = HttpUtility.UrlEncode(data);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// this function will decode the url data
        /// </summary>
        public static string HttpUrlDecode(string data)
        {
            string result = string.Empty;
            try
            {
                // This reverses HttpUrlEncode: '+' becomes a space and %xx sequences become
                // characters, so "a+b%26c" becomes "a b&c".
                result = HttpUtility.UrlDecode(data);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// this function will serialize the workflow link
        /// </summary>
        public static string EmailLink_SerializeObject(WorkflowEmailLink obj_data)
        {
            string result = string.Empty;
            try
            {
                // Serialization uses Newtonsoft's default settings, so the public members of
                // WorkflowEmailLink are written under their declared names.
                result = JsonConvert.SerializeObject(obj_data);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }
    }
}
