/*
 * Maps fixed string keys to page addresses for the messaging administration screens and their help
 * pages. pageurl returns a site-rooted .aspx path for a screen key, and helppageurl builds an .htm
 * address by adding a fixed relative path to a caller-supplied help folder. Both methods hold no
 * state, compare the key against literal values and fall back to an empty string when nothing
 * matches, so callers should check for an empty result before redirecting or linking.
 */
namespace Fendetec.Messaging
{
    using System.Data.SqlClient;
    using System.Security.Principal;
    using System.Web.SessionState;

    #region "PUBLIC METHODS"

    /// <summary>This Class is used to get the lookups.</summary>
    public class Msglinks
    {
        /// <summary>
        /// The constructor does nothing; an instance is needed only to call helppageurl, because
        /// pageurl is static.
        /// </summary>
        public Msglinks()
        {
        }

        /// <summary>
        /// Resolves a screen key such as "MSG_ADD" to its path, here
        /// "/messaging/admin/email/add.aspx". Every key is tested in turn with no early exit, and
        /// the keys are all distinct, so at most one branch assigns a value.
        /// </summary>
        public static string pageurl(string str_name)
        {
            // Stays empty for an unknown, misspelled or null key, and that empty string is what
            // the method returns in those cases.
            string msgurl = "";
            // The string == operator compares ordinally and is case-sensitive, so "msg_default"
            // matches nothing; a null key is simply unequal to every literal and raises no
            // exception.
            if (str_name == "MSG_DEFAULT")
            {
                msgurl = "/messaging/admin/default.aspx";
            }
            if (str_name == "MSG_MANAGE")
            {
                msgurl = "/messaging/admin/email/default.aspx";
            }
            if (str_name == "MSG_ADD")
            {
                msgurl = "/messaging/admin/email/add.aspx";
            }
            if (str_name == "MSG_DELETE")
            {
                msgurl = "/messaging/admin/email/delete.aspx";
            }
            if (str_name == "MSG_EMAIL_ADDEMAIL")
            {
                msgurl = "/messaging/admin/email/addemailid.aspx";
            }
            if (str_name == "MSG_APPL_EDIT")
            {
                msgurl = "/messaging/admin/email/appledit.aspx";
            }
            if (str_name == "MSG_SERVICELIST")
            {
                msgurl = "/messaging/admin/event/Default.aspx";
            }
            if (str_name == "MSG_ADDSERVICE")
            {
                msgurl = "/messaging/admin/event/add.aspx";
            }
            if (str_name == "MSG_EVENTXML")
            {
                msgurl = "/messaging/admin/event/sourceeventxml.aspx";
            }
            if (str_name == "MSG_ACTIVITYLIST")
            {
                msgurl = "/messaging/admin/email/activities.aspx";
            }
            if (str_name == "MSG_ACTIVITYDESCR")
            {
                msgurl = "/messaging/admin/email/activitiesdescr.aspx";
            }
            if (str_name == "MSG_DELETESERVICE")
            {
                msgurl = "/messaging/admin/event/delete.aspx";
            }
            if (str_name == "EVENT_LOGLIST")
            {
                msgurl = "/messaging/admin/event/eventview.aspx";
            }
            if (str_name == "MAIL_LOGLIST")
            {
                msgurl = "/messaging/admin/email/check.aspx";
            }
            if (str_name == "EVENT_LOGDESCRIPTION")
            {
                msgurl = "/messaging/admin/event/eventdescr.aspx";
            }
            // This key points into the /dms lookup area, not under /messaging/admin like the other
            // keys.
            if (str_name == "MSG_FILE_LOOKUP") {
                msgurl = "/dms/lookup/template/default.aspx";
            }
            if (str_name == "MSG_DELETE_EMAIL")
            {
                msgurl = "/messaging/admin/email/deleteemail.aspx";
            }
            if (str_name == "MSG_DELETE_EVENT")
            {
                msgurl = "/messaging/admin/EVENT/deleteevent.aspx";
            }
            if (str_name == "MSG_SMSMMS")
            {
                msgurl = "/messaging/admin/sms_mms/smsmmslogs.aspx";
            }
            if (str_name == "MSG_EXPORT")
            {
                msgurl = "/messaging/admin/export/default.aspx";
            }
            if (str_name == "MSG_IMPORT")
            {
                msgurl = "/messaging/admin/import/default.aspx";
            }
            // The audit keys share the /messaging/admin/audit folder, and the report pages sit one
            // level deeper in its report subfolder.
            if (str_name == "MSG_AUDIT_LIST")
            {
                msgurl = "/messaging/admin/audit/default.aspx";
            }
            if (str_name == "MSG_AUDIT_ADD")
            {
                msgurl = "/messaging/admin/audit/add.aspx";
            }
            if (str_name == "MSG_AUDIT_DELETE")
            {
                msgurl = "/messaging/admin/audit/delete.aspx";
            }
            if (str_name == "MSG_AUDIT_VIEW")
            {
                msgurl = "/messaging/admin/audit/viewaudit.aspx";
            }
            if (str_name == "MSG_AUDIT_LOGS")
            {
                msgurl = "/messaging/admin/audit/logs.aspx";
            }
            if (str_name == "MSG_AUDIT_LOGVIEW")
            {
                msgurl = "/messaging/admin/audit/logview.aspx";
            }
            // "MSG_AUDIT_REPORT" and "AUDIT_REPORT" are separate keys that lead to different pages
            // (auditreport.aspx and auditingreport.aspx), so the prefix matters.
            if (str_name == "MSG_AUDIT_REPORT")
            {
                msgurl = "/messaging/admin/audit/report/auditreport.aspx";
            }
            if (str_name == "AUDIT_REPORT")
            {
                msgurl = "/messaging/admin/audit/report/auditingreport.aspx";
            }
            if (str_name == "AUDIT_REPORT_EVENTXML")
            {
                msgurl = "/messaging/admin/audit/report/geteventxml.aspx";
            }
            // The alert schedule keys share one folder and differ only in their suffix (none, ADD,
            // DELETE, IMPORT, EXPORT).
            if (str_name == "MSG_ALERT_SCHEDULE")
            {
                msgurl = "/messaging/admin/alertschedule/default.aspx";
            }
            if (str_name == "MSG_ALERT_SCHEDULE_ADD")
            {
                msgurl = "/messaging/admin/alertschedule/add.aspx";
            }
            if (str_name == "MSG_ALERT_SCHEDULE_DELETE")
            {
                msgurl = "/messaging/admin/alertschedule/delete.aspx";
            }
            if (str_name == "MSG_ALERT_SCHEDULE_IMPORT")
            {
                msgurl = "/messaging/admin/alertschedule/import.aspx";
            }
            if (str_name == "MSG_ALERT_SCHEDULE_EXPORT")
            {
                msgurl = "/messaging/admin/alertschedule/export.aspx";
            }
            if (str_name == "ADAPTER_ACTIVITYLIST")
            {
                msgurl = "/messaging/admin/adapter/default.aspx";
            }
            if (str_name == "ADAPTER_ACTIVITYVIEW")
            {
                msgurl = "/messaging/admin/adapter/editadapter.aspx";
            }
            if (str_name == "WATCHLIST_ACTIVITYLIST")
            {
                msgurl = "/messaging/admin/watchlist/default.aspx";
            }
            if (str_name == "WATCHLIST_ACTIVITYVIEW")
            {
                msgurl = "/messaging/admin/watchlist/viewwatchlist.aspx";
            }
            if (str_name == "MSG_EVENT_EXPORT")
            {
                msgurl = "/messaging/admin/event/export.aspx";
            }
            if (str_name == "MSG_EVENT_IMPORT")
            {
                msgurl = "/messaging/admin/event/import.aspx";
            }
            // The web service activity list opens webservicehistory.aspx, while
            // "WEBSERVICE_DEFAULT" below opens that folder's default.aspx.
            if (str_name == "WEBSERVICE_ACTIVITYLIST")
            {
                msgurl = "/messaging/admin/webservice/webservicehistory.aspx";
            }
            if (str_name == "WEBSERVICE_ACTIVITYVIEW")
            {
                msgurl = "/messaging/admin/webservice/editwebservice.aspx";
            }
            if (str_name == "WEBSERVICE_DEFAULT")
            {
                msgurl = "/messaging/admin/webservice/default.aspx";
            }
            if (str_name == "WEBSERVICE_ADD")
            {
                msgurl = "/messaging/admin/webservice/add.aspx";
            }
            if (str_name == "WEBSERVICE_DELETE")
            {
                msgurl = "/messaging/admin/webservice/delete.aspx";
            }
            if (str_name == "WEBSERVICE_EXPORT")
            {
                msgurl = "/messaging/admin/webservice/export.aspx";
            }
            if (str_name == "WEBSERVICE_IMPORT")
            {
                msgurl = "/messaging/admin/webservice/import.aspx";
            }
            if (str_name == "WEBSERVICE_SAMPLECODE")
            {
                msgurl = "/messaging/admin/webservice/samplecode.aspx";
            }
            // Any key added to this method needs its own branch above; with no branch, the caller
            // gets the empty string.
            return msgurl;
        }

        /// <summary>
        /// Builds a help address by adding a fixed relative path to str_helpfolderpath, which is
        /// used exactly as given. For example, "/help" with "MSG_HELP_ADDEVENT" gives
        /// "/help/messaging/event/add.htm". A folder that ends in "/" produces a double slash, and
        /// a null folder is treated as empty by string concatenation, which leaves only the
        /// relative part.
        /// </summary>
        public string helppageurl(string str_helpfolderpath, string str_name)
        {
            // An unknown key returns the empty string, not the bare folder path.
            string helpurl = "";
            // The matching is exact and case-sensitive, the same as in pageurl. Only the eight
            // MSG_HELP_ keys below have help pages, and the screen keys used by pageurl are not
            // accepted here.
            if (str_name == "MSG_HELP_DEFAULT")
            {
                helpurl = str_helpfolderpath + "/messaging/default.htm";
            }
            if (str_name == "MSG_HELP_EMAILLIST")
            {
                helpurl = str_helpfolderpath + "/messaging/email/default.htm";
            }
            if (str_name == "MSG_HELP_ADDEMAIL")
            {
                helpurl = str_helpfolderpath + "/messaging/email/add.htm";
            }
            if (str_name == "MSG_HELP_ADDEMAILID")
            {
                helpurl = str_helpfolderpath + "/messaging/email/addemailid.htm";
            }
            if (str_name == "MSG_HELP_EVENTLIST")
            {
                helpurl = str_helpfolderpath + "/messaging/event/default.htm";
            }
            if (str_name == "MSG_HELP_ADDEVENT")
            {
                helpurl = str_helpfolderpath + "/messaging/event/add.htm";
            }
            if (str_name == "MSG_HELP_EMAILACTIVITIES")
            {
                helpurl = str_helpfolderpath + "/messaging/email/activities.htm";
            }
            if (str_name == "MSG_HELP_ADDAUDIT")
            {
                helpurl = str_helpfolderpath + "/messaging/audit/add.htm";
            }
            // At most one branch can match, because the keys are distinct, so the result is either
            // one help address or the empty string.
            return helpurl;
        }
    }
	
	#endregion
}
