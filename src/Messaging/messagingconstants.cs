/*
 * Holds the numeric codes used across messaging: schedule kinds, period units, and status codes
 * for email, event, audit and alert schedule operations in the ranges 601–610, 1001–1003,
 * 2001–2006 and 2501–2510. A caller first calls loadlanguage to open a culture-specific language
 * resource. getstatustext then turns a status code into its localized message by looking up a
 * fixed key per code. The language object is the only state. Dispose releases it, after which a
 * matched code would reach a null language object.
 */
using System;

namespace Fendetec.Messaging
{
    public class messagingconstants : IDisposable
    {
        /// <summary>
        /// Schedule kinds. These share the values 1 to 5 with the PERIOD_ constants below, so a
        /// value is only meaningful next to a field of its own kind, and getstatustext translates
        /// none of them.
        /// </summary>
        public const int SCHEDULE_PERIOD = 1;
        public const int SCHEDULE_CALENDAR = 2;
        public const int SCHEDULE_CALENDAR_DAILY = 3;
        public const int SCHEDULE_CALENDAR_WEEKLY = 4;
        public const int SCHEDULE_CALENDAR_MONTHLY = 5;

        /// <summary>
        /// Email status codes 601 to 610, each mapped in getstatustext. 601 and 602 go to shared
        /// keys prefixed MSG_GBLLANG rather than MSG_EMAIL.
        /// </summary>
        public const int EMAIL_OBJECTTYPE_INVALID = 601;
        public const int EMAIL_OBJECTID_INVALID = 602;
        public const int EMAIL_NAME_INVALID = 603;
        public const int EMAIL_MSGSUB_INVALID = 604;
        public const int EMAIL_MSGBODY_INVALID = 605;
        public const int EMAIL_CRBY_INVALID = 606;
        public const int EMAIL_CRDATE_INVALID = 607;
        public const int EMAIL_NOT_EXISTS = 608;
        public const int EMAIL_EXISTS = 609;
        public const int EMAIL_DESCR_INVALID = 610;

        /// <summary>
        /// Event status codes 2501 to 2510, each mapped to an MSG_EVENT key in getstatustext.
        /// </summary>
        public const int EVENT_NOTEXISTS = 2501;
        public const int EVENT_SOURCEOBJECTID_INVALID = 2502;
        public const int EVENT_SOURCEOBJECTTYPE_INVVALID = 2503;
        public const int EVENT_SOURCE_EVENTID_INVALID = 2504;
        public const int EVENT_DESTOBJECTID_INVALID = 2505;
        public const int EVENT_DESTOBJECTTYPE_INVALID = 2506;
        public const int EVENT_DESTEVENTID_INVALID = 2507;
        public const int EVENT_SOURCEMODULEID_INVALID = 2508;
        public const int EVENT_DESTMODULEID_INVALID = 2509;
        public const int EVENT_EXISTS = 2510;

        /// <summary>
        /// Audit status codes 1001 to 1003, mapped to keys that repeat the constant names with an
        /// MSG_ prefix.
        /// </summary>
        public const int AUDIT_ALREADYEXIST = 1001;
        public const int AUDIT_NAMEINVLAID = 1002;
        public const int AUDIT_NOTEXISTS = 1003;

        /// <summary>
        /// Alert schedule status codes. Their language keys are the constant names themselves,
        /// without the MSG_ prefix used by the other groups.
        /// </summary>
        public const int ALERTSCHEDULE_ALREADYEXIST = 2001;
        public const int ALERTSCHEDULE_NAMEINVLAID = 2002;
        public const int ALERTSCHEDULE_NOTEXISTS = 2003;
        public const int ALERTSCHEDULE_INVALIDDATETIMEPART = 2004;
        public const int ALERTSCHEDULE_RPTFREQGREATZERO = 2005;
        public const int ALERTSCHEDULE_RPTFREQHRGREATZERO = 2006;

        /// <summary>
        /// Period units for repeat intervals, from minutes (1) up to years (6). They are not status
        /// codes, so getstatustext returns an empty string for them.
        /// </summary>
        public const int PERIOD_MINUTES = 1;
        public const int PERIOD_HOUR = 2;
        public const int PERIOD_DAY = 3;
        public const int PERIOD_WEEK = 4;
        public const int PERIOD_MONTH = 5;
        public const int PERIOD_YEAR = 6;

        /// <summary>
        /// No branch of getstatustext tests for 3001, so translating it yields an empty string.
        /// </summary>
        public const int EMAIL_MODULEID_INVALID = 3001;

        /// <summary>
        /// Set only by loadlanguage. It is null before that call and again after Dispose.
        /// </summary>
        private Fendetec.Util.language obj_lang;
        private bool IsDisposed = false;

        public messagingconstants()
        {
        }

        /// <summary>
        /// Builds the resource folder by appending \messaging\language\ to the install directory
        /// with no separator check. An install directory of C:\app gives
        /// C:\app\messaging\language\, and one already ending in a backslash gives a doubled
        /// separator. Each call replaces the language object held so far.
        /// </summary>
        public void loadlanguage(string str_culture, string str_installdir)
        {
            obj_lang = new Fendetec.Util.language("msg_lang", str_installdir + @"\messaging\language\", str_culture);
        }

        /// <summary>
        /// Tests the code against each known constant in turn and returns the looked-up text on the
        /// first match. An unknown code such as 0 or 3001 falls through every test and yields an
        /// empty string without touching the language object. Any known code needs loadlanguage to
        /// have run first.
        /// </summary>
        public string getstatustext(int int_status)
        {
            string str_returnstr = string.Empty;

            if (int_status == EVENT_NOTEXISTS)
            {
                str_returnstr = obj_lang.getvalue("MSG_EVENT_NOTEXISTS");
                return str_returnstr;
            }
            else if (int_status == EVENT_SOURCEOBJECTID_INVALID)
            {
                str_returnstr = obj_lang.getvalue("MSG_EVENT_SRCIDINVALID");
                return str_returnstr;
            }
            else if (int_status == EVENT_SOURCEOBJECTTYPE_INVVALID)
            {
                str_returnstr = obj_lang.getvalue("MSG_EVENT_SRCTYPEINVALID");
                return str_returnstr;
            }
            else if (int_status == EVENT_SOURCEMODULEID_INVALID)
            {
                str_returnstr = obj_lang.getvalue("MSG_EVENT_SRCMODULEINVALID");
                return str_returnstr;
            }
            else if (int_status == EVENT_SOURCE_EVENTID_INVALID)
            {
                str_returnstr = obj_lang.getvalue("MSG_EVENT_SRCEVENTIDINVALID");
                return str_returnstr;
            }
            else if (int_status == EVENT_DESTOBJECTID_INVALID)
            {
                str_returnstr = obj_lang.getvalue("MSG_EVENT_DESTIDINVALID");
                return str_returnstr;
            }
            else if (int_status == EVENT_DESTOBJECTTYPE_INVALID)
            {
                str_returnstr = obj_lang.getvalue("MSG_EVENT_DESTTYPEINVALID");
                return str_returnstr;
            }
            else if (int_status == EVENT_DESTMODULEID_INVALID)
            {
                str_returnstr = obj_lang.getvalue("MSG_EVENT_DESTMODULEINVALID");
                return str_returnstr;
            }
            else if (int_status == EVENT_DESTEVENTID_INVALID)
            {
                str_returnstr = obj_lang.getvalue("MSG_EVENT_DESTEVENTIDINVALID");
                return str_returnstr;
            }
            else if (int_status == EVENT_EXISTS)
            {
                str_returnstr = obj_lang.getvalue("MSG_EVENT_EXISTS");
                return str_returnstr;
            }
            // The code ranges of the groups don't overlap, so the order in which the email, audit
            // and alert schedule groups are tested does not change the result.
            if (int_status == EMAIL_NAME_INVALID)
            {
                str_returnstr = obj_lang.getvalue("MSG_EMAIL_INVALID_EMAILNAME");
                return str_returnstr;
            }
            else if (int_status == EMAIL_MSGSUB_INVALID)
            {
                str_returnstr = obj_lang.getvalue("MSG_EMAIL_INVALID_EMAILSUB");
                return str_returnstr;
            }
            else if (int_status == EMAIL_MSGBODY_INVALID)
            {
                str_returnstr = obj_lang.getvalue("MSG_EMAIL_INVALID_EMAILBDY");
                return str_returnstr;
            }
            else if (int_status == EMAIL_CRBY_INVALID)
            {
                str_returnstr = obj_lang.getvalue("MSG_EMAIL_INVALID_EMAILCRTR");
                return str_returnstr;
            }
            else if (int_status == EMAIL_CRDATE_INVALID)
            {
                str_returnstr = obj_lang.getvalue("MSG_EMAIL_INVALID_EMAILCRCTD");
                return str_returnstr;
            }
            else if (int_status == EMAIL_NOT_EXISTS)
            {
                str_returnstr = obj_lang.getvalue("MSG_EMAIL_NOEMAIL");
                return str_returnstr;
            }
            else if (int_status == EMAIL_EXISTS)
            {
                str_returnstr = obj_lang.getvalue("MSG_EMAIL_EXISTS");
                return str_returnstr;
            }
            else if (int_status == EMAIL_DESCR_INVALID)
            {
                str_returnstr = obj_lang.getvalue("MSG_EMAIL_INVALID_EMAILDESCR");
                return str_returnstr;
            }
            else if (int_status == EMAIL_OBJECTTYPE_INVALID)
            {
                str_returnstr = obj_lang.getvalue("MSG_GBLLANG_INVALID_OBJTYPE");
                return str_returnstr;
            }
            else if (int_status == EMAIL_OBJECTID_INVALID)
            {
                str_returnstr = obj_lang.getvalue("MSG_GBLLANG_INVALID_OBJID");
                return str_returnstr;
            }

            if (int_status == AUDIT_ALREADYEXIST)
            {
                str_returnstr = obj_lang.getvalue("MSG_AUDIT_ALREADYEXIST");
                return str_returnstr;
            }
            else if (int_status == AUDIT_NAMEINVLAID)
            {
                str_returnstr = obj_lang.getvalue("MSG_AUDIT_NAMEINVLAID");
                return str_returnstr;
            }
            else if (int_status == AUDIT_NOTEXISTS)
            {
                str_returnstr = obj_lang.getvalue("MSG_AUDIT_NOTEXISTS");
                return str_returnstr;
            }
            if (int_status == ALERTSCHEDULE_ALREADYEXIST)
            {
                str_returnstr = obj_lang.getvalue("ALERTSCHEDULE_ALREADYEXIST");
                return str_returnstr;
            }
            else if (int_status == ALERTSCHEDULE_NAMEINVLAID)
            {
                str_returnstr = obj_lang.getvalue("ALERTSCHEDULE_NAMEINVLAID");
                return str_returnstr;
            }
            else if (int_status == ALERTSCHEDULE_NOTEXISTS)
            {
                str_returnstr = obj_lang.getvalue("ALERTSCHEDULE_NOTEXISTS");
                return str_returnstr;
            }
            else if (int_status == ALERTSCHEDULE_INVALIDDATETIMEPART)
            {
                str_returnstr = obj_lang.getvalue("ALERTSCHEDULE_INVALIDDATETIMEPART");
                return str_returnstr;
            }
            else if (int_status == ALERTSCHEDULE_RPTFREQGREATZERO)
            {
                str_returnstr = obj_lang.getvalue("ALERTSCHEDULE_RPTFREQGREATZERO");
                return str_returnstr;
            }
            else if (int_status == ALERTSCHEDULE_RPTFREQHRGREATZERO)
            {
                str_returnstr = obj_lang.getvalue("ALERTSCHEDULE_RPTFREQHRGREATZERO");
                return str_returnstr;
            }
            // Reached only when no group matched, so str_returnstr is still string.Empty here.
            return str_returnstr;
        }

        /// <summary>
        /// Releases the language object only when called from the public Dispose. The finalizer
        /// path passes false and leaves everything untouched, and IsDisposed turns any repeated
        /// call into a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (IsDisposed == false)
            {
                if (disposedStatus == true)
                {
                    if (obj_lang != null)
                    {
                        obj_lang.Dispose();
                    }

                    obj_lang = null;
                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~messagingconstants()
        {
            Dispose(false);
        }
    }
}
