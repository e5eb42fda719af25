/*
 * Defines integer status codes for applications, views, relationships, connections, e-mails,
 * alerts, rules, reports, searches, labels, archives, schedules, delivery items, templates and
 * trees, with each kind in its own numeric block. It also defines small selector values, such as
 * filter, preview and combo kinds, that reuse 1 to 4. getstatustext turns a status code into
 * message text, in most branches by reading a key from the language table that loadlanguage
 * creates, so loadlanguage must run first. Dispose releases that table and clears the field, after
 * which the table-reading branches have nothing to read from. Codes with no branch come back as an
 * empty string.
 */
using System;
using Fendetec.Util;

namespace Fendetec.Application
{
   /// <summary>
   /// The codes are public constants that callers read through the type name. The message lookup
   /// and the language table are instance state, so text lookups need an instance with a loaded
   /// language. The class wraps that one table in the usual dispose pattern.
   /// </summary>
   public class applconstants : IDisposable
   {
       #region constants
        /// <summary>
        /// The language table read by getstatustext. It is null until loadlanguage runs and becomes
        /// null again after Dispose(true). While it is null, any getstatustext branch that calls
        /// getvalue throws a NullReferenceException.
        /// </summary>
        private Fendetec.Util.language obj_appllanguage;
        /// <summary>
        /// Starts false and is set only by Dispose(true), so a second Dispose call skips the
        /// release step. A finalizer run leaves it false.
        /// </summary>
        private bool IsDisposed;
        /// <summary>
        /// Filter direction selectors 1 and 2, not status codes. Their numbers also appear in
        /// FILTER_SQL/FILTER_SAP and the other selector groups. getstatustext has no branch for 1
        /// or 2 and returns an empty string for them.
        /// </summary>
        public const int REPORT_FILTERVERTICAL=1;
        public const int REPORT_FILTERHORIZONTAL=2;
        /// <summary>
        /// Application codes occupy 101 to 109. 108 and 109 have no branch in getstatustext, so
        /// their text comes back empty.
        /// </summary>
        public const int APPL_ALREDYEXISTS = 101;
        /// <summary>
        /// Codes 102 to 105 read keys that begin APPL_LANG_ALERT. For example, 102 reads
        /// APPL_LANG_ALERTNAME and 105 reads APPL_LANG_ALERTIMAGEPATH.
        /// </summary>
        public const int APPL_NAMEINVALID = 102;
        public const int APPL_DESCINVALID = 103;
        public const int APPL_DISPLAYNAMEINVALID = 104;
        public const int APPL_IMAGEINVALID = 105;
        public const int APPL_NOTEXISTS = 106;
        /// <summary>
        /// 107 is the highest application code that has a getstatustext branch.
        /// </summary>
        public const int APPL_MODULEIDINVALID = 107;
        public const int APPL_HOMEPAGEIDINVALID= 108;
        public const int APPL_HOMEPAGEOTYPEINVALID = 109;
        //views
        public const int VIEW_ALREDYEXISTS = 201;
        /// <summary>
        /// View codes occupy 201 to 220. 220 (VIEW_ID_INVALID) has no branch in getstatustext and
        /// yields an empty string.
        /// </summary>
        public const int VIEW_NAMEINVALID = 202;
        public const int VIEW_DESCINVALID = 203;
        public const int VIEW_DISPLAYNAMEINVALID = 204;
        public const int VIEW_NOTEXISTS = 205;
        public const int VIEW_USRGRPIDINVALID = 206;
        public const int VIEW_USRTYPE=207;
        public const int VIEW_TEMPXMLINVALID = 208;
        public const int VIEW_XMLINVALID = 209;
        public const int VIEW_ITEMIDINVALID = 210;
        public const int VIEW_PARAM_INVALID = 211;
        /// <summary>
        /// Codes 212 to 219 cover ordering, conditions and SQL. In getstatustext their keys are
        /// APPL_VIEW_INVALID_VIEW plus a short suffix, so 214 reads APPL_VIEW_INVALID_VIEWCONDTYPE.
        /// </summary>
        public const int VIEW_ORDERID_INVALID = 212;
        public const int VIEW_ORDERBY_INVALID = 213;
        public const int VIEW_CONDTYPE_INVALID = 214;
        public const int VIEW_CONDTEXT_INVALID = 215;
        public const int VIEW_CONDXTND_INVALID = 216;
        public const int VIEW_CONDORDER_INVALID = 217;
        public const int VIEW_CONDXTYPE_INVALID = 218;
        public const int VIEW_SQL_INVALID = 219;
        public const int VIEW_ID_INVALID= 220;
       // relationships
        public const int REL_NAME_ALREDYEXISTS = 301;
        /// <summary>
        /// Declared here but numbered between 308 and 310. Codes are compared by value, so
        /// declaration order has no effect on lookups. getstatustext has no branch for 309 or for
        /// 301, so both return an empty string.
        /// </summary>
        public const int REL_ID_INVALID=309;
        public const int REL_NAME_INVALID = 302;
        public const int REL_DESCRIPTION_INVALID = 303;
        public const int REL_CREATEDBY_INVALID = 304;
        public const int REL_OBJECTID_INVALID = 305;
        /// <summary>
        /// Has the same value as REL_OBJECTID_INVALID, so a C# switch over these constants could
        /// not list both as case labels: the compiler rejects duplicate case values.
        /// </summary>
        public const int REL_OBJECTTYPE_INVALID = 305;
        /// <summary>
        /// Codes 306, 307, 308, 311 and 314 have no branch in getstatustext and come back as an
        /// empty string.
        /// </summary>
        public const int REL_NODEID_INVALID = 306;
        public const int REL_NODEDESC_INVALID = 307;
        public const int REL_PARENTID_INVALID = 308;
        /// <summary>
        /// 310, not 301, is the relationship code that reads the APPL_REL_NAME_EXIST key in
        /// getstatustext.
        /// </summary>
        public const int REL_ALREDYEXISTS = 310;
        public const int REL_NODE_NAME_INVALID = 311;
        public const int REL_SOURCEPARAMETER_INVALID = 312;
        public const int REL_DESTINATIONPARAMETER_INVALID = 313;
        public const int REL_CONDITIONPARAMETER_INVALID = 314;
        public const int REL_ORDERID_INVALID = 315;
        /// <summary>
        /// 316 is the first relationship value tested in getstatustext. Apart from 305, the
        /// relationship values are distinct, so the order of those branches does not change which
        /// text is chosen.
        /// </summary>
        public const int REL_NOTEXISTS = 316;
        public const int REL_NODE_NOTEXISTS = 317;

       //filters
        public const int FILTER_SQL=1;
        /// <summary>
        /// Filter kinds 1 and 2, a selector and not a status code.
        /// </summary>
        public const int FILTER_SAP=2;
        /// <summary>
        /// Connection codes occupy 401 to 406. Only 401, 402 and 403 have text in getstatustext;
        /// 404, 405 and 406 give an empty string.
        /// </summary>
        public const int CONN_NAMEALREDYEXISTS=401;
        public const int CONN_NAMEINVALID=402;
        public const int CONN_DSNSTRINGINVALID=403;
        public const int CONN_PROVIDERNVALID=404;
        public const int CONN_NOTEXISTS=405;
        public const int CONN_CREATEDBYINVALID=406;
        //ota email
        public const int EMAIL_OBJECTTYPE_INVALID = 601;
        /// <summary>
        /// E-mail codes occupy 601 to 610, and every one of them has a branch in getstatustext.
        /// </summary>
        public const int EMAIL_OBJECTID_INVALID = 602;
        public const int EMAIL_NAME_INVALID = 603;
        public const int EMAIL_MSGSUB_INVALID = 604;
        public const int EMAIL_MSGBODY_INVALID = 605;
        public const int EMAIL_CRBY_INVALID = 606;
        public const int EMAIL_CRDATE_INVALID = 607;
        public const int EMAIL_NOT_EXISTS = 608;
        public const int EMAIL_EXISTS = 609;
        public const int EMAIL_DESCR_INVALID = 610;

        //ota alert

        public const int ALERT_OBJECTTYPE_INVALID = 701;
        /// <summary>
        /// Alert codes 701 to 710 use the same last two digits as the e-mail block for the same
        /// field: 03 is the name, 04 the subject, 05 the body and 08 means not found. Every alert
        /// code has a getstatustext branch.
        /// </summary>
        public const int ALERT_OBJECTID_INVALID = 702;
        public const int ALERT_NAME_INVALID = 703;
        public const int ALERT_MSGSUB_INVALID = 704;
        public const int ALERT_MSGBODY_INVALID = 705;
        public const int ALERT_CRBY_INVALID = 706;
        public const int ALERT_CRDATE_INVALID = 707;
        public const int ALERT_NOT_EXISTS = 708;
        public const int ALERT_EXISTS = 709;
        public const int ALERT_DESCR_INVALID = 710;

        //rule
        public const int RULE_OBJECTTYPE_INVALID = 801;
        /// <summary>
        /// Rule codes start at 801. 01 to 03 and 06 to 09 carry the same meanings as in the alert
        /// and e-mail blocks. The rule block has no subject or body codes, so 804 is the
        /// description and 805 the active flag.
        /// </summary>
        public const int RULE_OBJECTID_INVALID = 802;
        public const int RULE_NAME_INVALID = 803;
        public const int RULE_DESCR_INVALID = 804;
        public const int RULE_ISACTIVE_INVALID = 805;
        public const int RULE_CRBY_INVALID = 806;
        public const int RULE_CRDATE_INVALID = 807;
        public const int RULE_NOT_EXISTS = 808;
        public const int RULE_EXISTS = 809;
        /// <summary>
        /// 835 is declared among 801 to 810 but numbered after the precondition and postcondition
        /// codes. Rule values are not in declaration order, so check every rule constant, not just
        /// the neighbours, before picking a new number.
        /// </summary>
        public const int RULE_XML_INVALID = 835;
        public const int RULE_ID_INVALID = 810;
        //rule precondition
        public const int RULE_SRCPARAMID_INVALID = 816;
        /// <summary>
        /// Precondition codes use 816, 818 to 829 and 834, interleaved with the postcondition
        /// numbers. In getstatustext only 816 and 818 to 822 have branches; 823 to 829 and 834
        /// return an empty string.
        /// </summary>
        public const int RULE_SRCTRIGGERID_INVALID = 818;
        public const int RULE_SRCTRIGGERNAME_INVALID = 819;
        public const int RULE_SRCACTID_INVALID = 820;
        public const int RULE_SRCXPATH_INVALID = 821;
        public const int RULE_VERSIONID_INVALID = 822;
        public const int RULE_SRCDESTOBJINVALID = 823;
        public const int RULE_SRCACTIONIDINVALID = 824;
        public const int RULE_SOURCE_NOTEXISTS = 825;
        public const int RULE_SRC_CONDTYPE_INVALID = 826;
        public const int RULE_SRC_CONDTEXT_INVALID = 827;
        public const int RULE_SRC_CONDXTEND_INVALID = 828;
        public const int RULE_SRC_CONDXTYPE_INVALID = 829;
        public const int RULE_SRC_TRIGGERNAMEALREADYEXIST = 834;

        /// <summary>
        /// Has the same value, 826, as RULE_SRC_CONDTYPE_INVALID above, so a receiver of 826 cannot
        /// tell which one was meant. Neither has a getstatustext branch, so 826 yields an empty
        /// string.
        /// </summary>
        public const int RULE_DEST_NOTEXISTS = 826;
        //rule postcondition
        public const int RULE_DESTOBJID_INVALID = 811;
        /// <summary>
        /// Postcondition codes are 811 to 815, 817 and 830 to 833. 811 to 815 and 817 have
        /// getstatustext branches; 830 to 833 return an empty string.
        /// </summary>
        public const int RULE_DESTOBJTYPE_INVALID = 812;
        /// <summary>
        /// Equals RULE_DESTOBJTYPE_INVALID (812). Under first-match order in getstatustext, 812
        /// resolves to the APPL_RULE_DESTOBJTYPE_INVALID text.
        /// </summary>
        public const int RULE_DESTACTID_INVALID = 812;
        public const int RULE_DESTXPATH_INVALID = 813;
        public const int RULE_DESTID_INVALID = 814;
        public const int RULE_DESTNAME_INVALID = 815;
        public const int RULE_DESTPARAMID_INVALID = 817;
        public const int RULE_DEST_CONDTYPE_INVALID = 830;
        public const int RULE_DEST_CONDTEXT_INVALID = 831;
        public const int RULE_DEST_CONDXTEND_INVALID = 832;
        public const int RULE_DEST_CONDXTYPE_INVALID = 833;

        /// <summary>
        /// General rule parameter and action codes sit apart at 851 and 852, and no constant here
        /// takes 836 to 850. Both have getstatustext branches.
        /// </summary>
        public const int RULE_PARAMETER_INVALID = 851;
        public const int RULE_ACTIONID_INVALID = 852;

       // treee
        public const int TREE_NAME_INVALID = 501;
        /// <summary>
        /// Tree codes are 501, 502, 503 and 506; 504 and 505 are not assigned here. 506 has no
        /// getstatustext branch.
        /// </summary>
        public const int TREE_NOT_EXISTS = 502;
        public const int TREE_EXISTS = 503;
        public const int TREE_ID_INVALID = 506;
       //report

        public const int REPORT_OBJECTTYPE_INVALID = 901;
        /// <summary>
        /// Report codes occupy 901 to 914. In getstatustext, 907 (not exists) and 903 (name
        /// invalid) read the same APPL_REPORT_INVALIDNAME key, so they produce identical text.
        /// </summary>
        public const int REPORT_TYPE_INVALID = 902;
        public const int REPORT_NAME_INVALID = 903;
        public const int REPORT_DESCR_INVALID = 904;
        public const int REPORT_CRBY_INVALID = 905;
        public const int REPORT_CRDATE_INVALID = 906;
        public const int REPORT_NOT_EXISTS = 907;
        public const int REPORT_ALREDYEXISTS = 908;
        public const int REPORT_RELID_INVALID = 909;
        public const int REPORT_CUSTOMURL_INVALID = 910;
        /// <summary>
        /// 911 and 912 have no getstatustext branch. 913 and 914 read keys beginning APPL_RDLC and
        /// APPL_FLASH rather than APPL_REPORT.
        /// </summary>
        public const int REPORT_RDLC_NOTAVAILABLE = 911;
        public const int REPORT_RDLC_SQLNOTAVAILABLE = 912;
        public const int REPORT_RDLC_CMDTEXTNOTPRESENT = 913;
        public const int REPORT_FLASH_RPTSQLNOTPRESENT = 914;

         //report

        public const int PREVIEW_FORM_HTML = 1;
        /// <summary>
        /// Preview form kinds 1 to 3, a selector and not a status code, so their numbers overlap
        /// the filter and combo selectors.
        /// </summary>
        public const int PREVIEW_FORM_ASSEMBLY = 2;
        public const int PREVIEW_FORM_WEBSERVICE = 3;

        //search
        public const int SEARCH_ALREDYEXISTS = 8001;
        /// <summary>
        /// Search codes occupy 8001 to 8010; 8009 is not assigned. 8005, 8006 and 8007 have no
        /// getstatustext branch and return an empty string.
        /// </summary>
        public const int SEARCH_NAMEINVLAID = 8002;
        public const int SEARCH_NOTEXISTS = 8003;
        public const int SEARCH_REPIDINVALID = 8004;
        public const int SEARCH_SEARCHIDINVALID = 8005;
        public const int SEARCH_SEARCHTYPE=8006;
        public const int SEARCH_LASTSEARCHDATEINVALID = 8007;
        public const int SEARCH_HELPINVALID =8008 ;
        public const int SEARCH_OBJECTTYPEINVALID = 8010;

        //label
        public const int LABEL_NAMEINVALID = 9001;
        /// <summary>
        /// Label and category codes share the 9001 to 9005 block, and all five have getstatustext
        /// branches.
        /// </summary>
        public const int LABEL_NOTEXIST = 9002;
        public const int CATEGORY_NOTEXIST = 9003;
        public const int CATEGORY_ALREADYEXIST = 9004;
        public const int LABEL_ALREADYEXIST = 9005;


        //Archive
        public const int ARCHIVAL_ARCHIVALID_INVALID = 1100;
        /// <summary>
        /// Archive codes 1100 to 1107 start at 00 rather than 01. Each getstatustext branch for
        /// them reads a key spelled exactly like the constant's name.
        /// </summary>
        public const int ARCHIVAL_APPLVERSION_INVALID = 1101;
        public const int ARCHIVAL_ARCHNAME_INVALID = 1102;
        public const int ARCHIVAL_ARCHDESCR_INVALID = 1103;
        public const int ARCHIVAL_STATUS_INVALID = 1104;
        public const int ARCHIVAL_XML_INVALID = 1105;
        public const int ARCHIVAL_NAME_EXISTS = 1106;
        public const int ARCHIVAL_NOT_EXISTS = 1107;

        // public view
        public const int VIEW_REMOTECOMBO = 1;
        /// <summary>
        /// Combo and autosuggest display kinds 1 to 4, a selector. Remote and local alternate: odd
        /// values are remote, even values local.
        /// </summary>
        public const int VIEW_LOCALCOMBO = 2;
        public const int VIEW_REMOTEAUTOSUGGEST = 3;
        public const int VIEW_LOCALAUTOSUGGEST = 4;

        //schedule
        public const int SCHEDULE_SCHEDULENAME_INVALID=2001;
        /// <summary>
        /// Schedule codes 2001 to 2013, all with getstatustext branches whose keys match the
        /// constant names.
        /// </summary>
        public const int SCHEDULE_DESTOBJECTTYPE_INVALID=2002;
        public const int SCHEDULE_DESTOBJECT_INVALID=2003;
        public const int SCHEDULE_SOURCEOBJECTTYPE_INVALID=2004;
        public const int SCHEDULE_SOURCEOBJECT_INVALID=2005;
        public const int SCHEDULE_CREATORID_INVALID=2006;
        /// <summary>
        /// 2007 and 2008 flag the start and end dates. 2010 and 2011 flag the previous and next
        /// dates.
        /// </summary>
        public const int SCHEDULE_STARTDATE_INVALID=2007;
        public const int SCHEDULE_ENDDATE_INVALID=2008;
        public const int SCHEDULE_REPEATING_INVALID=2009;
        public const int SCHEDULE_PREVIOUSDATE_INVALID=2010;
        public const int SCHEDULE_NEXTDATE_INVALID=2011;
        public const int SCHEDULE_ALREDYEXISTS = 2012;
        public const int SCHEDULE_NOTEXISTS = 2013;
        
        //DELIVERY

        public const int DB_NAME_INVALID = 2501;
        /// <summary>
        /// Delivery codes 2501 to 2510. All ten have getstatustext branches keyed by the constant
        /// names.
        /// </summary>
        public const int DB_DESCR_INVALID = 2502;
        public const int DB_OBJID_INVALID = 2503;
        public const int DB_RELID_INVALID = 2504;
        public const int DB_REPORTTYPE_INVALID = 2505;
        public const int DB_RUNURL_INVALID = 2506;
        public const int DB_CUSTURL_INVALID = 2507;
        public const int DB_OPENIN_INVALID = 2508;
        public const int DB_NOT_EXISTS = 2509;
        public const int DB_NAMEALREDYEXISTS = 2510;

 

       //template

        public const int TEMPLATE_NAME_INVALID=3001;
        /// <summary>
        /// Template codes 3001 to 3006, each with a getstatustext branch keyed by the constant
        /// name.
        /// </summary>
        public const int TEMPLATE_OBJECTTYPE_INVALID = 3002;
        public const int TEMPLATE_OBJECTID_INVALID = 3003;
        public const int TEMPLATE_CONSTRAINTS_INVALID = 3004;
        public const int TEMPLATE_ALREDYEXISTS = 3005;
        public const int TEMPLATE_NOTEXISTS = 3006;
        #endregion
        #region properties
        #endregion
        #region methods
        /// <summary>
        /// Creates the language table that getstatustext reads, passing appl_lang, a directory
        /// under the install folder, and the culture to the language constructor. It must be called
        /// before any getstatustext call that reaches a getvalue branch.
        /// </summary>
        public void loadlanguage(string str_culture, string str_installdir)
        {
            // The directory is built by plain concatenation starting with a backslash, so pass the
            // install dir without a trailing separator. An install dir of base gives
            // base\application\language\, while base\ would give a doubled separator.
            obj_appllanguage = new language("appl_lang", str_installdir + @"\application\language\", str_culture);
        }
        /// <summary>
        /// Maps a status code to its text by testing the branches in order, and the first match
        /// wins. Codes that share a number therefore always get the text of the earliest branch.
        /// For example, 305 always gets the REL_OBJECTTYPE text. The object type and object id codes
        /// for alerts, e-mails and rules all read the same APPL_GBLLANG keys, so their messages do
        /// not say which kind of object failed.
        /// </summary>
        public string getstatustext(int int_status)
        {
            // A code that matches no branch falls through every test, so the caller gets this
            // empty string rather than null or an exception. For example, 0, 220 and 826 all
            // return empty text, even after Dispose.
            string str_ret = "";
            // 101 is the only code answered with fixed English text instead of a language key. It
            // is therefore the one message that does not change with the loaded culture, and it
            // still works before loadlanguage or after Dispose.
            if (int_status == APPL_ALREDYEXISTS)
                str_ret = "Already Exists";
            else if (int_status == APPL_NAMEINVALID)
                str_ret = obj_appllanguage.getvalue("APPL_LANG_ALERTNAME");
            else if (int_status == APPL_DISPLAYNAMEINVALID)
                str_ret = obj_appllanguage.getvalue("APPL_LANG_ALERTDISPNAME");
            else if (int_status == APPL_DESCINVALID)
                str_ret = obj_appllanguage.getvalue("APPL_LANG_ALERTDESCRIPTION");
            else if (int_status == APPL_IMAGEINVALID)
                str_ret = obj_appllanguage.getvalue("APPL_LANG_ALERTIMAGEPATH");
            else if (int_status == APPL_ALREDYEXISTS)
                str_ret = obj_appllanguage.getvalue("APPL_LANG_ALREADYEXITS");
            else if (int_status == APPL_NOTEXISTS)
                str_ret = obj_appllanguage.getvalue("APPL_LANG_NOTEXITS");
            else if (int_status == APPL_MODULEIDINVALID)
                str_ret = obj_appllanguage.getvalue("APPL_LANG_MODULEIDINVALID");
            //connctions'
            else if (int_status == CONN_NAMEALREDYEXISTS)
                str_ret = obj_appllanguage.getvalue("APPL_CONN_NAMEEXIST");
            else if (int_status == CONN_NAMEINVALID)
                str_ret = obj_appllanguage.getvalue("APPL_CONN_NAMEINV");
            else if (int_status == CONN_DSNSTRINGINVALID)
                str_ret = obj_appllanguage.getvalue("APPL_CONN_STRINV");
            //views
            else if (int_status == VIEW_ALREDYEXISTS)
                str_ret = obj_appllanguage.getvalue("APPL_LANG_VIEW_EXISTS");
            else if (int_status == VIEW_NAMEINVALID)
                str_ret = obj_appllanguage.getvalue("APPL_VIEW_INVALID_VNAME");
            else if (int_status == VIEW_DESCINVALID)
                str_ret = obj_appllanguage.getvalue("APPL_VIEW_INVALID_VDESCR");
            else if (int_status == VIEW_DISPLAYNAMEINVALID)
                str_ret = obj_appllanguage.getvalue("APPL_VIEW_INVALID_VDISPNAME");
            else if (int_status == VIEW_NOTEXISTS)
                str_ret = obj_appllanguage.getvalue("APPL_LANG_VIEW_NOTEXISTS");
            else if (int_status == VIEW_USRGRPIDINVALID)
                str_ret = obj_appllanguage.getvalue("APPL_VIEW_INVALID_USRGP");
            else if (int_status == VIEW_USRTYPE)
                str_ret = obj_appllanguage.getvalue("APPL_VIEW_INVALID_USRTYPE");
            else if (int_status == VIEW_TEMPXMLINVALID)
                str_ret = obj_appllanguage.getvalue("APPL_VIEW_INVALID_VIEWTEMPXML");
            else if (int_status == VIEW_XMLINVALID)
                str_ret = obj_appllanguage.getvalue("APPL_VIEW_INVALID_VIEWXML");
            else if (int_status == VIEW_ITEMIDINVALID)
                str_ret = obj_appllanguage.getvalue("APPL_VIEW_INVALID_VIEWITEMID");
            else if (int_status == VIEW_PARAM_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_VIEW_INVALID_VIEWPARAM");
            else if (int_status == VIEW_ORDERID_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_VIEW_INVALID_VIEWORDRID");
            else if (int_status == VIEW_ORDERBY_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_VIEW_INVALID_VIEWORDRBY");
            else if (int_status == VIEW_CONDTYPE_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_VIEW_INVALID_VIEWCONDTYPE");
            else if (int_status == VIEW_CONDTEXT_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_VIEW_INVALID_VIEWCONDTEXT");
            else if (int_status == VIEW_CONDXTND_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_VIEW_INVALID_VIEWCONDEXTND");
            else if (int_status == VIEW_CONDORDER_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_VIEW_INVALID_VIEWCONDORDR");
            else if (int_status == VIEW_CONDXTYPE_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_VIEW_INVALID_VIEWCONDXTYPE");
            else if (int_status == VIEW_SQL_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_VIEW_INVALID_VIEWSQL");
            //relationships
            else if (int_status == REL_NOTEXISTS)
                str_ret = obj_appllanguage.getvalue("APPL_REL_NOTEXISTS"); 
            else if (int_status == REL_NAME_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_REL_INVALID_RELNAME");
            else if (int_status == REL_CREATEDBY_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_REL_INVALIDCRBY");
            else if (int_status == REL_DESCRIPTION_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_REL_INVALIDDESC");
            else if (int_status == REL_OBJECTTYPE_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_REL_INVALIDOBJTYPE");
            else if (int_status == REL_ALREDYEXISTS)
                str_ret = obj_appllanguage.getvalue("APPL_REL_NAME_EXIST");
            else if (int_status == REL_NODE_NOTEXISTS)
                str_ret = obj_appllanguage.getvalue("APPL_REL_NODE_NOTEXISTS");
            else if (int_status == REL_SOURCEPARAMETER_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_REL_INVALID_SRCPARAM");
            else if (int_status == REL_DESTINATIONPARAMETER_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_REL_INVALID_DESTPARAM");
            else if (int_status == REL_ORDERID_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_REL_INVALID_ORDERID");
            //alert
            else if (int_status == ALERT_OBJECTTYPE_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_GBLLANG_INVALID_OBJTYPE");
            else if (int_status == ALERT_OBJECTID_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_GBLLANG_INVALID_OBJID");
            else if (int_status == ALERT_NAME_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_ALERT_INVALID_ALERTNAME");
            else if (int_status == ALERT_MSGSUB_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_ALERT_INVALID_ALERTSUB");
            else if (int_status == ALERT_MSGBODY_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_ALERT_INVALID_ALERTBDY");
            else if (int_status == ALERT_CRBY_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_ALERT_INVALID_ALERTCRTR");
            else if (int_status == ALERT_CRDATE_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_ALERT_INVALID_ALERTCRCTD");
            else if (int_status == ALERT_NOT_EXISTS)
                str_ret = obj_appllanguage.getvalue("APPL_ALERT_NOALERT");
            else if (int_status == ALERT_EXISTS)
                str_ret = obj_appllanguage.getvalue("APPL_ALERT_EXISTS");
            else if (int_status == ALERT_DESCR_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_ALERT_INVALID_ALERTDESCR");
            //email
            else if (int_status == EMAIL_OBJECTTYPE_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_GBLLANG_INVALID_OBJTYPE");
            else if (int_status == EMAIL_OBJECTID_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_GBLLANG_INVALID_OBJID");
            else if (int_status == EMAIL_NAME_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_EMAIL_INVALID_EMAILNAME");
            else if (int_status == EMAIL_MSGSUB_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_EMAIL_INVALID_EMAILSUB");
            else if (int_status == EMAIL_MSGBODY_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_EMAIL_INVALID_EMAILBDY");
            else if (int_status == EMAIL_CRBY_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_EMAIL_INVALID_EMAILCRTR");
            else if (int_status == EMAIL_CRDATE_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_EMAIL_INVALID_EMAILCRCTD");
            else if (int_status == EMAIL_NOT_EXISTS)
                str_ret = obj_appllanguage.getvalue("APPL_EMAIL_NOEMAIL");
            else if (int_status ==EMAIL_EXISTS)
                str_ret =obj_appllanguage.getvalue("APPL_EMAIL_EXISTS");
            else if (int_status == EMAIL_DESCR_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_EMAIL_INVALID_EMAILDESCR");

            //rules
            else if (int_status == RULE_OBJECTTYPE_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_GBLLANG_INVALID_OBJTYPE");
            else if (int_status == RULE_OBJECTID_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_GBLLANG_INVALID_OBJID");
            else if (int_status == RULE_NAME_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_RULE_INVALIDNAME");
            else if (int_status == RULE_DESCR_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_RULE_INVALIDEDESCR");
            else if (int_status == RULE_ISACTIVE_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_RULE_INVALIDISACT");
            else if (int_status == RULE_CRBY_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_RULE_INVALIDCRBY");
            else if (int_status == RULE_CRDATE_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_RULE_INVALIDCRDT");
            else if (int_status == RULE_NOT_EXISTS)
                str_ret = obj_appllanguage.getvalue("APPL_RULE_NOTEXISTS");
            else if (int_status == RULE_EXISTS)
                str_ret = obj_appllanguage.getvalue("APPL_RULE_EXISTS");
            else if (int_status == RULE_XML_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_RULE_XMLINVALID");
            else if (int_status == RULE_ID_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_RULE_ID_INVALID");

            else if (int_status == RULE_DESTOBJID_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_RULE_DESTOBJID_INVALID");
            else if (int_status == RULE_DESTOBJTYPE_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_RULE_DESTOBJTYPE_INVALID");
            else if (int_status == RULE_DESTACTID_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_RULE_DESTACTID_INVALID");
            else if (int_status == RULE_DESTXPATH_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_RULE_DESTXPATH_INVALID");
            else if (int_status == RULE_DESTID_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_RULE_DESTID_INVALID");
            else if (int_status == RULE_DESTNAME_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_RULE_DESTNAME_INVALID");
            else if (int_status == RULE_SRCPARAMID_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_RULE_SRCPARAM_INVALID");
            else if (int_status == RULE_DESTPARAMID_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_RULE_DESTPARAM_INVALID");
            else if (int_status == RULE_SRCTRIGGERID_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_RULE_SRCPTRIGGERID_INVALID");
            else if (int_status == RULE_SRCTRIGGERNAME_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_RULE_SRCPTRIGGERNAME_INVALID");
            else if (int_status == RULE_SRCACTID_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_RULE_SRCACTION_INVALID");
            else if (int_status == RULE_SRCXPATH_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_RULE_SRCXPATH_INVALID");
            else if (int_status == RULE_VERSIONID_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_RULE_VERSIONID_INVALID");
            else if (int_status == RULE_PARAMETER_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_RULE_PARAM_INVALID");
            else if (int_status == RULE_ACTIONID_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_RULE_ACTIONID_INVALID");
            //report
            else if(int_status==REPORT_NOT_EXISTS)
                str_ret = obj_appllanguage.getvalue("APPL_REPORT_INVALIDNAME");
            else if (int_status == REPORT_NAME_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_REPORT_INVALIDNAME");
            else if (int_status == REPORT_CRBY_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_REPORT_INVALIDCRBY");
            else if (int_status == REPORT_CRDATE_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_REPORT_INVALIDCRDATE");
            else if (int_status == REPORT_DESCR_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_REPORT_INVALIDDESC");
            else if (int_status == REPORT_OBJECTTYPE_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_REPORT_INVALIDOBJTYPE");
            else if (int_status == REPORT_ALREDYEXISTS)
                str_ret = obj_appllanguage.getvalue("APPL_REPORT_EXISTS");
            else if (int_status == REPORT_RELID_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_REPORT_INVALIDRELID");
            else if (int_status == REPORT_CUSTOMURL_INVALID)
                str_ret = obj_appllanguage.getvalue("APPL_REPORT_INVALIDCUSTOMURL");
            else if (int_status == REPORT_RDLC_CMDTEXTNOTPRESENT)
                str_ret = obj_appllanguage.getvalue("APPL_RDLC_CMDTXTNOTPRESENT");
            else if (int_status == REPORT_FLASH_RPTSQLNOTPRESENT)
                str_ret = obj_appllanguage.getvalue("APPL_FLASH_RPTSQLNOTPRESENT");
            //search
            else if (int_status == SEARCH_ALREDYEXISTS)
                str_ret = obj_appllanguage.getvalue("APPL_SEARCH_EXISTS");
            else if (int_status == SEARCH_REPIDINVALID)
                str_ret = obj_appllanguage.getvalue("APPL_SEARCH_INVALIDOBJID");
            else if (int_status == SEARCH_HELPINVALID)
                str_ret = obj_appllanguage.getvalue("APPL_SEARCH_INVALIDHELP");
            else if (int_status == SEARCH_NAMEINVLAID)
                str_ret = obj_appllanguage.getvalue("APPL_SEARCH_INVALIDNAME");
            else if (int_status == SEARCH_OBJECTTYPEINVALID)
                str_ret = obj_appllanguage.getvalue("APPL_SEARCH_INVALIDOBJTYPE");
            else if (int_status == SEARCH_NOTEXISTS)
                str_ret = obj_appllanguage.getvalue("APPL_SEARCH_NOTEXISTS");

            //label
            else if (int_status == LABEL_NAMEINVALID)
                str_ret = obj_appllanguage.getvalue("APPL_LABELNAME_INVALID");
            else if (int_status == LABEL_NOTEXIST)
                str_ret = obj_appllanguage.getvalue("APPL_LABEL_NOTEXIST");
            else if (int_status == CATEGORY_NOTEXIST)
                str_ret = obj_appllanguage.getvalue("APPL_CATEGORY_NOTEXIST");
            else if (int_status == CATEGORY_ALREADYEXIST)
                str_ret = obj_appllanguage.getvalue("APPL_CATEGORY_ALREADYEXIST");
            else if (int_status == LABEL_ALREADYEXIST)
                str_ret = obj_appllanguage.getvalue("APPL_LABEL_ALREADYEXIST");

            //archival
            else if (int_status == ARCHIVAL_ARCHIVALID_INVALID)
                str_ret = obj_appllanguage.getvalue("ARCHIVAL_ARCHIVALID_INVALID");
            else if (int_status == ARCHIVAL_APPLVERSION_INVALID)
                str_ret = obj_appllanguage.getvalue("ARCHIVAL_APPLVERSION_INVALID");
            else if (int_status == ARCHIVAL_ARCHNAME_INVALID)
                str_ret = obj_appllanguage.getvalue("ARCHIVAL_ARCHNAME_INVALID");
            else if (int_status == ARCHIVAL_ARCHDESCR_INVALID)
                str_ret = obj_appllanguage.getvalue("ARCHIVAL_ARCHDESCR_INVALID");
            else if (int_status == ARCHIVAL_STATUS_INVALID)
                str_ret = obj_appllanguage.getvalue("ARCHIVAL_STATUS_INVALID");
            else if (int_status == ARCHIVAL_XML_INVALID)
                str_ret = obj_appllanguage.getvalue("ARCHIVAL_XML_INVALID");
            else if (int_status == ARCHIVAL_NAME_EXISTS)
                str_ret = obj_appllanguage.getvalue("ARCHIVAL_NAME_EXISTS");
            else if (int_status == ARCHIVAL_NOT_EXISTS)
                str_ret = obj_appllanguage.getvalue("ARCHIVAL_NOT_EXISTS");

            //schedule
            else if (int_status == SCHEDULE_SCHEDULENAME_INVALID)
                str_ret = obj_appllanguage.getvalue("SCHEDULE_SCHEDULENAME_INVALID");
            else if (int_status == SCHEDULE_DESTOBJECTTYPE_INVALID)
                str_ret = obj_appllanguage.getvalue("SCHEDULE_DESTOBJECTTYPE_INVALID");
            else if (int_status == SCHEDULE_DESTOBJECT_INVALID)
                str_ret = obj_appllanguage.getvalue("SCHEDULE_DESTOBJECT_INVALID");
            else if (int_status == SCHEDULE_SOURCEOBJECTTYPE_INVALID)
                str_ret = obj_appllanguage.getvalue("SCHEDULE_SOURCEOBJECTTYPE_INVALID");
            else if (int_status == SCHEDULE_SOURCEOBJECT_INVALID)
                str_ret = obj_appllanguage.getvalue("SCHEDULE_SOURCEOBJECT_INVALID");
            else if (int_status == SCHEDULE_CREATORID_INVALID)
                str_ret = obj_appllanguage.getvalue("SCHEDULE_CREATORID_INVALID");
            else if (int_status == SCHEDULE_STARTDATE_INVALID)
                str_ret = obj_appllanguage.getvalue("SCHEDULE_STARTDATE_INVALID");
            else if (int_status == SCHEDULE_ENDDATE_INVALID)
                str_ret = obj_appllanguage.getvalue("SCHEDULE_ENDDATE_INVALID");
            else if (int_status == SCHEDULE_REPEATING_INVALID)
                str_ret = obj_appllanguage.getvalue("SCHEDULE_REPEATING_INVALID");
            else if (int_status == SCHEDULE_PREVIOUSDATE_INVALID)
                str_ret = obj_appllanguage.getvalue("SCHEDULE_PREVIOUSDATE_INVALID");
            else if (int_status == SCHEDULE_NEXTDATE_INVALID)
                str_ret = obj_appllanguage.getvalue("SCHEDULE_NEXTDATE_INVALID");
            else if (int_status == SCHEDULE_ALREDYEXISTS)
                str_ret = obj_appllanguage.getvalue("SCHEDULE_ALREDYEXISTS");
            else if (int_status == SCHEDULE_NOTEXISTS)
                str_ret = obj_appllanguage.getvalue("SCHEDULE_NOTEXISTS");

            //delivery

            else if (int_status == DB_NAME_INVALID)
                str_ret = obj_appllanguage.getvalue("DB_NAME_INVALID");
            else if (int_status == DB_DESCR_INVALID)
                str_ret = obj_appllanguage.getvalue("DB_DESCR_INVALID");
            else if (int_status == DB_OBJID_INVALID)
                str_ret = obj_appllanguage.getvalue("DB_OBJID_INVALID");
            else if (int_status == DB_RELID_INVALID)
                str_ret = obj_appllanguage.getvalue("DB_RELID_INVALID");
            else if (int_status == DB_REPORTTYPE_INVALID)
                str_ret = obj_appllanguage.getvalue("DB_REPORTTYPE_INVALID");
            else if (int_status == DB_RUNURL_INVALID)
                str_ret = obj_appllanguage.getvalue("DB_RUNURL_INVALID");
            else if (int_status == DB_CUSTURL_INVALID)
                str_ret = obj_appllanguage.getvalue("DB_CUSTURL_INVALID");
            else if (int_status == DB_OPENIN_INVALID)
                str_ret = obj_appllanguage.getvalue("DB_OPENIN_INVALID");
            else if (int_status == DB_NOT_EXISTS)
                str_ret = obj_appllanguage.getvalue("DB_NOT_EXISTS");
            else if (int_status == DB_NAMEALREDYEXISTS)
                str_ret = obj_appllanguage.getvalue("DB_NAMEALREDYEXISTS");



            //template
            else if (int_status == TEMPLATE_NAME_INVALID)
                str_ret = obj_appllanguage.getvalue("TEMPLATE_NAME_INVALID");
            else if (int_status == TEMPLATE_OBJECTTYPE_INVALID)
                str_ret = obj_appllanguage.getvalue("TEMPLATE_OBJECTTYPE_INVALID");
            else if (int_status == TEMPLATE_OBJECTID_INVALID)
                str_ret = obj_appllanguage.getvalue("TEMPLATE_OBJECTID_INVALID");
            else if (int_status == TEMPLATE_CONSTRAINTS_INVALID)
                str_ret = obj_appllanguage.getvalue("TEMPLATE_CONSTRAINTS_INVALID");
            else if (int_status == TEMPLATE_ALREDYEXISTS)
                str_ret = obj_appllanguage.getvalue("TEMPLATE_ALREDYEXISTS");
            else if (int_status == TEMPLATE_NOTEXISTS)
                str_ret = obj_appllanguage.getvalue("TEMPLATE_NOTEXISTS");

             //tree

            else if (int_status == TREE_NAME_INVALID)
                str_ret = obj_appllanguage.getvalue("TREE_NAME_INVALID");
            else if (int_status == TREE_NOT_EXISTS)
                str_ret = obj_appllanguage.getvalue("TREE_NOT_EXISTS");

            else if (int_status == TREE_EXISTS)
                str_ret = obj_appllanguage.getvalue("TREE_EXISTS");

            // Whatever getvalue returned for the chosen key is passed back unchanged.
            return str_ret;
        }
        #endregion



        #region "Dispose"
        /// <summary>
        /// disposedStatus is true when called from Dispose and false from the finalizer. Only the
        /// true path touches the managed language object, because during finalization that object
        /// may already have been finalized.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            // Makes repeated calls harmless: after the first Dispose(true) sets the flag, later
            // calls return at once.
            if (!this.IsDisposed)
            {
                // On the finalizer path (false) nothing is released and IsDisposed stays false.
                if (disposedStatus)
                {
                    // The null test covers an instance disposed before loadlanguage ever ran.
                    if (obj_appllanguage != null)
                        obj_appllanguage.Dispose();
                    // After the field is cleared, a getstatustext call fails the same way as one
                    // made before loadlanguage. The exceptions are code 101 and unmatched codes,
                    // which never read the field.
                    obj_appllanguage = null;
                   // isdisposed variable is a member of this
                   // class. This is set to true once this
                   // Dispose event is successfully executed.
                   // This also prevents this event from getting
                   // executed more than once.
                    this.IsDisposed = true;
                }
            }
        }

        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method
        // does not get called. 
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        ~applconstants()
        {
            // Passes false so the finalizer never calls into the language object. Dispose
            // suppresses finalization, so this runs only for instances that were never disposed.
            Dispose(false);
        }

        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        public void Dispose()
        {
            // Runs the release path before suppressing finalization. If Dispose(true) throws,
            // SuppressFinalize is not reached and the finalizer stays registered.
            Dispose(true);
            // Take yourself off the Finalization queue
            // to prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }
        #endregion

    }
}
