/*
 * Holds the shared numeric and string codes the portal compares against: content sources, status
 * results, modules, page roles, tenant kinds, user states and kinds, object type codes, attribute
 * types, event identifiers and UI options. The one method, getprimaryobject, reads only these
 * constants to map a module id string to an object type code. No mutable state exists, so no call
 * order is needed. A few values repeat across groups, for example the text "26" and several event
 * strings, so equality alone does not always show which constant a value came from.
 */
namespace Fendetec
{
	/// <summary>
	/// Every field is a C# const, and consts are copied into each calling assembly at compile time.
	/// Changing a value here therefore has no effect on callers until every project that reads it
	/// is recompiled; until then, those callers keep comparing against the old number or string.
	/// </summary>
	public class globalconstants
	{
		/// <summary>
		/// The constructor is empty and an instance holds no data. C# treats const fields as
		/// static, so they are reached through the type name, and reading them through an instance
		/// reference will not compile.
		/// </summary>
		public globalconstants()
		{
		}
		/// <summary>
		/// Source kinds run from 1 to 4 and none is 0, so an int left at its default value matches
		/// none of them.
		/// </summary>
		public const int SOURCE_ONLINE=1;
		public const int SOURCE_WEBDAV=2;
		public const int SOURCE_OFFICE=3;
		public const int SOURCE_EXTERNAL=4;
			
		/// <summary>
		/// Success is 0 and error is -1, so a status &lt; 0 test catches this error code, and == 0
		/// is the only success value defined here.
		/// </summary>
		public const int STATUS_ERROR=-1;
		public const int STATUS_SUCCESS=0;
		//FENDETEC MODULES

		public const int MODULE_PORTAL=0; //want to include the portal module as primitive for setting portal properties
		/// <summary>
		/// Module ids are not a dense range: 8, 10 to 15, 18 to 20 and 22 to 24 are skipped. Map
		/// them before using them as array indices. MODULE_DOCUMENTS (2), MODULE_WORKFLOW (9),
		/// MODULE_FORM (17) and MODULE_External (25) equal, as text, the strings that
		/// getprimaryobject tests ("2", "9", "17", "25"). MODULE_APPLICATION (21) has no branch
		/// there.
		/// </summary>
		public const int MODULE_DISCUSSION=1;
		public const int MODULE_DOCUMENTS=2;
		public const int MODULE_POLLS=3;
		public const int MODULE_PROFILE=4;
		public const int MODULE_NEWS=5;
		public const int MODULE_TASKS=6;
		public const int MODULE_EVENT=7;
		public const int MODULE_WORKFLOW=9;
		public const int MODULE_ADMINISTRATION=16;
		public const int MODULE_FORM=17;
		public const int MODULE_APPLICATION=21;
		/// <summary>
		/// The name is in mixed case, unlike its neighbours. C# names are case-sensitive, so
		/// references must use this exact spelling.
		/// </summary>
		public const int MODULE_External=25;
		/// <summary>
		/// As text, 26 equals the strings of OBJECT_EXTERNAL_CONNECTION, OBJECT_SECURITY and
		/// OBJECT_SEARCH, all "26". A string made from this int cannot pick out one of those three.
		/// </summary>
		public const int MODULE_SEARCH=26;
		//total user settings for all browsers combined
		public const int DEFAULT_BROWSERSETTING = 1024;
		//PORTAL LANGUAGES
		public const string DEF_LANGUAGE="1033"; //defaultlanguage


		////////////////////////////////////////
		//PORTAL CONSTANTS                    //
		////////////////////////////////////////
		public const int PORTAL_VIEW_PAGE_LIMIT = 20; //don't let it change even if user record limit parameter changes

		//page authorization constants
		public const int ROLE_ADMINISTRATION=0;
		/// <summary>
		/// Role ids form their own numbering, even where a name matches a module. ROLE_EVENT is 17
		/// while MODULE_EVENT is 7. ROLE_PORTAL is 16, which equals MODULE_ADMINISTRATION.
		/// ROLE_ADMINISTRATION is 0, which equals MODULE_PORTAL. Passing a MODULE_ value where a
		/// ROLE_ value is expected therefore compiles but checks the wrong role.
		/// </summary>
		public const int ROLE_DISCUSSION=1;
		public const int ROLE_DOCUMENT=2;
		public const int ROLE_PROFILE=4;
		public const int ROLE_NEWS=5;
		public const int ROLE_TASK=6;
		public const int ROLE_CALENDAR=7;
		public const int ROLE_WORKFLOW=9;
		public const int ROLE_USERADMIN=15;
		public const int ROLE_PORTAL=16;
		public const int ROLE_EVENT=17;
		public const int ROLE_REPORT=18;
		public const int ROLE_CRM=21;
		public const int ROLE_FORMS=23;
		public const int ROLE_SECURITY=24;
		public const int ROLE_POLL=25;
		public const int ROLE_COMPANY = 26;
		public const int ROLE_ACTIVITYLOG=27;
		public const int ROLE_PORTAL_SETTING=28;
		/// <summary>
		/// This value is declared out of numeric order, between 28 and 29. Every ROLE_ value in
		/// this block is distinct, so the order of declaration does not matter.
		/// </summary>
		public const int ROLE_MESSAGING=20;
		public const int ROLE_CONTACTS=29;
		public const int ROLE_WS=30;
		public const int ROLE_CUSTOM=50;
		public const int ROLE_EPUB=51;
		public const int ROLE_APPLICATION=52;
		public const int ROLE_SCREEN=65;
		/// <summary>
		/// The path starts with a slash, so a redirect to it resolves from the site root, not from
		/// the folder of the page that failed the check.
		/// </summary>
		public const string ADMIN_ACCESS_ERROR_URL="/error/Accesserror.aspx";

		////////////////////////////////////////
		//TENANTS                             //
		////////////////////////////////////////



		//SERVICE TENANT TYPES TO MAINTAIN THE CONSISTENCY AMONG TENANTS
		public const int TENANT_TYPE_CONSUMER=1; //single user in the solution
		/// <summary>
		/// Tenant types run from 1 to 5, and no tenant type is 0. ADMINISTRATOR, at 4, is declared
		/// between SHARE and PUBLIC, and its numeric order matches its position.
		/// </summary>
		public const int TENANT_TYPE_PRIVATE=2;  //group of users forming portal
		public const int TENANT_TYPE_SHARE=3;	 //utility based sharing of portals
		public const int TENANT_TYPE_ADMINISTRATOR = 4;
		public const int TENANT_TYPE_PUBLIC=5;	 //internet portals

		/// <summary>
		/// There are two session load sources, 1 and 2. A default int of 0 matches neither, so code
		/// choosing between them must handle that case itself.
		/// </summary>
		public const int SESSION_LOADFROMREGISTRY=1;
		public const int SESSION_LOADFROMWEB=2;

		////////////////////////////////////////
		//DOCUMENT & FORMS OBJECTS            //
		////////////////////////////////////////
		//OBJECT ACCESS AND PREVILEGE 
		public const int OBJECT_PRIVATE=1;
		/// <summary>
		/// These int access levels share the OBJECT_ prefix with the string type codes below but
		/// are a different kind of value. OBJECT_PUBLIC is the int 2, while OBJECT_DOCUMENTS is the
		/// string "2", so the two cannot be compared directly.
		/// </summary>
		public const int OBJECT_PUBLIC=2;
		public const int OBJECT_SHARED=3;
		////////////////////////////////////////
		//PORTAL OBJECTS                      //
		////////////////////////////////////////
		//PORTAL USERS
		public const int USER_INACTIVE=0;// when user is not yet activated (when emails har been sent asking to activate the user)
		/// <summary>
		/// User status runs from 0 to 3 with INACTIVE at 0, so an int status left at its default
		/// reads as inactive. These numbers overlap with the user kinds further down (USER_SYSUSER
		/// 0 to USER_ADMINISTRATOR 5). A status must not be compared against a kind, because 1 is
		/// both USER_ACTIVE and USER_SUPERADMIN.
		/// </summary>
		public const int USER_ACTIVE=1;
		public const int USER_DEACTIVE=2;
		public const int USER_LOCKED=3;
        ////////////////////////////////////////
        //OBJECTS                             //
        ////////////////////////////////////////

        public const string OBJECT_PORTAL = "0";//organisation holding different modules

        //portal module objects
        public const string OBJECT_TAB = "0001";//pages in the portal
        /// <summary>
        /// Portal object codes are four-character strings starting with "00", compared as text, so
        /// the leading zeros matter. "0001" is a portal object, while "1" is OBJECT_DISCUSSION.
        /// Declaration order is not numeric: "0011" is declared last, and no constant here uses
        /// 0010, 0012 or 0013.
        /// </summary>
        public const string OBJECT_ADMINVIEWS = "0002"; //standard views provided by portal and can't edited
        public const string OBJECT_CUSTOMVIEWS = "0003";//views written in AQL like language to add a customized to the portal
        public const string OBJECT_PORTALPAGES = "0004";	//Associated with viewing and updating a html element
        public const string OBJECT_PORTALUSER = "0005";//different user in the portal
        public const string OBJECT_PORTALDEPARTMENT = "0006";//departments in the portal
        public const string OBJECT_PORTALLOCATION = "0007";//locations in the portal
        public const string OBJECT_PORTALROLE = "0008";//roles in the portal
        public const string OBJECT_PORTALROLEHIERARCHY = "0009";//different heirarchy ..scheme of organisation
        public const string OBJECT_PORTALGROUP = "0014";//groups in the portal
        public const string OBJECT_PORTALBANNER = "0015";//working
        public const string OBJECT_PORTALROLENODE = "0016";//role nodes for organisation scheme
        public const string OBJECT_PORTALROLEBUFFER = "0017";//role buffer from org structure used for building a form 
        public const string OBJECT_PORTALLAYOUT = "0018";//layout containing div tags for the portal
        public const string OBJECT_PORTALSTYLESHEET = "0019";//styesheet classes
        public const string OBJECT_WATCHLIST = "0020";//working
        public const string OBJECT_PORTALPARAMETER = "0021";//new object to store pertinent data for a portalpage
        public const string OBJECT_CLASSIFICATION="0022";//object to store the style sheet classes maintained in the portal by catogaory
        public const string OBJECT_EXCELIMPORT = "0023";//new feature - nov 2014
        /// <summary>
        /// This name is close to OBJECT_TEMPLATE ("23") further down, but the value differs. This
        /// one is a portal object code in the "00" series, so the two are not interchangeable.
        /// </summary>
        public const string OBJECT_TEMPLATES = "0011";//working

        //portal core objects
        public const string OBJECT_NATIVEOBJECT = "0030";//working
        /// <summary>
        /// The core object codes take "0030" to "0033" in one consecutive run, above the portal
        /// module objects in the same four-digit "00" format.
        /// </summary>
        public const string OBJECT_ITEMXML = "0031";//CONTENT(meta data) associated with an item or a user or group
        public const string OBJECT_INTERNAL= "0032";
        public const string OBJECT_INDEX = "0033";
        ////////////////////////////////////////
        //modules
        ////////////////////////////////////////

        // Discussion module
        public const string OBJECT_DISCUSSION = "1";
        //document module
        public const string OBJECT_DOCUMENTS = "2";//**** parent for document
        /// <summary>
        /// Document object codes are the module string "2" followed by three digits, in a
        /// continuous run from "2001" to "2024". getprimaryobject returns this repository code,
        /// "2001", when the module id is "2".
        /// </summary>
        public const string OBJECT_DOCUMENTS_REPOSITORY = "2001";// whenever we want to have core objects only 
        public const string OBJECT_DOCUMENTS_FILE = "2002";
        public const string OBJECT_DOCUMENTS_FOLDER = "2003";
        public const string OBJECT_DOCUMENTS_SEARCH_FOLDER = "2004";
        public const string OBJECT_DOCUMENTS_SEARCH_FILE = "2005";
        public const string OBJECT_DOCUMENTS_CONTENTTYPE = "2006";
        public const string OBJECT_DOCUMENTS_CONFIGURATION = "2007";
        public const string OBJECT_DOCUMENTS_FILECONTENT = "2008";
        public const string OBJECT_DOCUMENTS_VERSIONCONTENT = "2009";
        public const string OBJECT_DOCUMENTS_FILEVERSION = "2010";
        public const string OBJECT_DOCUMENTS_RECYCLEFILE = "2011"; 
        public const string OBJECT_DOCUMENTS_RECYCLEFOLDER = "2012";
        public const string OBJECT_DOCUMENTS_DOWNLOAD = "2013";
        public const string OBJECT_DOCUMENTS_EXTENSION = "2014";
        public const string OBJECT_DOCUMENTS_GROUPS = "2015";
        /// <summary>
        /// The four access-level codes from READUSER to FULLCONTROL take the consecutive values
        /// "2016" to "2019". They are object type strings, not the int OBJECT_PRIVATE/PUBLIC/SHARED
        /// access levels.
        /// </summary>
        public const string OBJECT_DOCUMENTS_READUSER = "2016";
        public const string OBJECT_DOCUMENTS_WRITEUSER = "2017";
        public const string OBJECT_DOCUMENTS_MODIFYUSER = "2018";
        public const string OBJECT_DOCUMENTS_FULLCONTROL = "2019";
        public const string OBJECT_DOCUMENTS_THUMBNAIL = "2020";
        public const string OBJECT_DOCUMENTS_HIDDENFILES = "2021";
        public const string OBJECT_DOCUMENTS_IMPORT = "2022";
        public const string OBJECT_DOCUMENTS_METADATA = "2023";
        public const string OBJECT_DOCUMENTS_BOX = "2024";
        //profile menu
        public const string OBJECT_PROFILE = "4";
        // News menu
        public const string OBJECT_NEWS = "5"; 
        //workflow
        public const string OBJECT_WORKFLOW = "9";
        /// <summary>
        /// getprimaryobject returns "9001" for module "9". ACTIVITY is "9091", which lies outside
        /// the 9011 to 9017 run that follows it, so a range check such as 9011 to 9017 would not
        /// include it.
        /// </summary>
        public const string OBJECT_WORKFLOW_DEFINITION = "9001";
        public const string OBJECT_WORKFLOW_ACTIVITY = "9091";
        public const string OBJECT_WORKFLOW_PACKAGE = "9011";
        public const string OBJECT_WORKFLOW_WORKITEM = "9012";
        public const string OBJECT_WORKFLOW_INSTANCE = "9013";
        public const string OBJECT_WORKFLOW_WORKITEM_PARTICIPANT= "9014";
        public const string OBJECT_WORKFLOW_WORKITEM_LINK= "9015";
        public const string OBJECT_WORKFLOW_DEFSCHEDULE = "9016";
        public const string OBJECT_WORKFLOW_IMPORT = "9017";
        /// <summary>
        /// The workflow event strings use the "9E" prefix. 9E0201 to 9E0204 equal
        /// WF_EVENT_NEWPACKAGE through WF_EVENT_WORKITEM_COMPLETE. 9E0205 here is ADDDEFINITION,
        /// while WF_EVENT_WORKITEM_SENDMAIL is also "9E0205", so a lookup keyed on that string
        /// returns the same entry for both names.
        /// </summary>
        public const string OBJECT_WORKFLOW_EVENT_NEWPACKAGE = "9E0201";
        public const string OBJECT_WORKFLOW_EVENT_COMPLETEPACKAGE = "9E0202";
        public const string OBJECT_WORKFLOW_EVENT_WORKITEM_ACTIVATE = "9E0203";
        public const string OBJECT_WORKFLOW_EVENT_WORKITEM_COMPLETE = "9E0204";
        public const string OBJECT_WORKFLOW_EVENT_ADDDEFINITION = "9E0205";
        public const string OBJECT_WORKFLOW_EVENT_EDITDEFINITION = "9E0206";
        public const string OBJECT_WORKFLOW_EVENT_DELETEDEFINITION = "9E0207";
        public const string OBJECT_WORKFLOW_EVENT_ADDSCHEDULE = "9E0208";
        public const string OBJECT_WORKFLOW_EVENT_EDITSCHEDULE = "9E0209";
        public const string OBJECT_WORKFLOW_EVENT_DELETESCHEDULE = "9E0210";
        public const string OBJECT_WORKFLOW_EVENT_EXPORT = "9E0211";
        public const string OBJECT_WORKFLOW_EVENT_DEFINITION_INVOKE = "9E0212";
        //formsmodule - FORMS is the core module object..it refers TO THE RESPECTIVE FORM INSTANCE FILE IN DATABASE
        public const string OBJECT_FORMS = "17";
        /// <summary>
        /// Form object codes are "17" followed by two digits, from "1701" to "1708".
        /// getprimaryobject returns the version code "1702" when the module id is "17".
        /// </summary>
        public const string OBJECT_FORMS_MASTER = "1701";
        public const string OBJECT_FORMS_VERSION = "1702";
        public const string OBJECT_FORMS_INSTANCE_DATA = "1703";
        public const string OBJECT_FORMS_INSTANCE_DATAVERSION = "1704";
        public const string OBJECT_FORMS_PREVIEW = "1705";
        public const string OBJECT_FORMS_IMPORT = "1706";
        public const string OBJECT_FORMS_PARAMETERS = "1707";
        public const string OBJECT_FORMS_TAGS = "1708";

        //external data
        public const string OBJECT_EXTERNAL_DATA = "25";
        /// <summary>
        /// This string "26" is the same as OBJECT_SECURITY and OBJECT_SEARCH. A dictionary keyed on
        /// these strings can hold only one entry for the three, and a switch cannot list two of
        /// them as case labels.
        /// </summary>
        public const string OBJECT_EXTERNAL_CONNECTION = "26";

        //application builder
        public const string OBJECT_APPLICATION = "21";
        /// <summary>
        /// Application object codes are "21" plus two digits, from "2101" to "2112". No constant
        /// here uses "2105". getprimaryobject has no branch for "21", so application modules get
        /// the empty string from it.
        /// </summary>
        public const string OBJECT_APPLVIEW = "2101";
        public const string OBJECT_APPLREPORT = "2102";
        public const string OBJECT_APPL_CATEGORY = "2103";
        public const string OBJECT_APPL_SEARCH="2104";
        public const string OBJECT_APPL_RELATION="2106";
        public const string OBJECT_APPL_RULE="2107";
        public const string OBJECT_APPL_APPLVERSION="2108";
        public const string OBJECT_APPL_SCREEN = "2109";
        public const string OBJECT_APPL_TREE = "2110";
        public const string OBJECT_APPL_SCHEDULE = "2111";
        public const string OBJECT_APPL_DASHBOARD = "2112";
        //messaging
        public const string OBJECT_MESSAGING = "22";
        /// <summary>
        /// Messaging object codes run "2201" to "2208" under the module string "22". That string is
        /// not among the MODULE_ ints.
        /// </summary>
        public const string OBJECT_MESSAGING_EMAILTEMPLATE = "2201";
        public const string OBJECT_MESSAGING_AUDIT = "2202";
        public const string OBJECT_MESSAGING_SYSEVENTS = "2203";
        public const string OBJECT_MESSAGING_EVENTS = "2204";
        public const string OBJECT_MESSAGING_EMAIL = "2205";
        public const string OBJECT_MESSAGING_SMS = "2206";
        public const string OBJECT_MESSAGING_EXTERNALMSG = "2207";
        public const string OBJECT_MESSAGING_ALERTSCHEDULE = "2208";

        //portal security
        public const string OBJECT_SECURITY = "26";

        //generic templates
        public const string OBJECT_TEMPLATE = "23";
        /// <summary>
        /// The generic template document code "2301" belongs to OBJECT_TEMPLATE "23". It is
        /// unrelated to the portal OBJECT_TEMPLATES "0011".
        /// </summary>
        public const string OBJECT_TEMPLATE_DOCUMENT = "2301";

        //external module//WEBSERVICES
        public const string OBJECT_EXTERNAL = "24";
        /// <summary>
        /// These "24" codes belong to OBJECT_EXTERNAL. That is a different string from
        /// OBJECT_EXTERNAL_DATA ("25"), which is the one getprimaryobject maps.
        /// </summary>
        public const string OBJECT_EXTERNAL_ASSEMBLY = "2401";
        public const string OBJECT_EXTERNAL_ASSETFILTER = "2402";
        public const string OBJECT_EXTERNAL_WEBSERVICE = "2403";

        //SEARCH MODULE
        public const string OBJECT_SEARCH="26";
        /// <summary>
        /// The adapter code "2601" begins with "26", the same text shared by OBJECT_SEARCH,
        /// OBJECT_SECURITY and OBJECT_EXTERNAL_CONNECTION.
        /// </summary>
        public const string OBJECT_SEARCH_ADAPTER="2601";

        ////////////////////////////////////////
        //FORMS  ATTRIBUTES AND SPECIMEN TYPE //
        ////////////////////////////////////////
        public const int TYPE_INTEGER=1;
        /// <summary>
        /// Attribute type ids run from 1 to 34 with no gaps, and none is 0. Each is an explicit
        /// literal, so adding a new type at the end does not shift existing ones. Reusing a number
        /// would make two types indistinguishable wherever the number is stored.
        /// </summary>
        public const int TYPE_STRING=2;
        public const int TYPE_BOOLEAN=3;
        public const int TYPE_DATETIME=4;
        public const int TYPE_WFDURATION=5;
        public const int TYPE_WFSTATUS=6;
        public const int TYPE_LOCATION=7;
        public const int TYPE_DEPARTMENT=8;
        public const int TYPE_KAROMIVARIABLE=9;
        public const int TYPE_COLUMN=10;
        public const int TYPE_STRUCT=11;
        public const int TYPE_FORMPARAMETER=12;
        public const int TYPE_STYLESHEETCLASS=13;
        public const int TYPE_DBBINARYCOLUMN = 14;
        public const int TYPE_DOCSTATUS = 15;
        public const int TYPE_USERNAME = 16;
        public const int TYPE_USERID = 17;
        public const int TYPE_DOCID = 18;
        public const int TYPE_DOCNAME = 19;
        public const int TYPE_DOCLINK = 20;
        public const int TYPE_EXTERNALLINK = 21;
        public const int TYPE_EXTERNALIMAGELINK = 22;
        public const int TYPE_INTERNALIMAGELINK = 23;
        public const int TYPE_THUMNFILENAME = 24;
        public const int TYPE_LOCATIONID=25;
        public const int TYPE_DEPARTMENTID = 26;
        public const int TYPE_ROLEID = 27;
        public const int TYPE_ROLENAME = 28;
        public const int TYPE_BINARY = 29;
        public const int TYPE_CURRENCY = 30;
        public const int TYPE_DMSVERSIONNO = 31;
        public const int TYPE_THUMBCREATESTATUS = 32;
        public const int TYPE_OBJECTTYPE = 33;
        public const int TYPE_OBJECTCOMMENTS = 34;
        ////////////////////////////////////////
        //PORTAL USER ATTRIBUTES               //
        ////////////////////////////////////////
        public const int USER_SYSUSER = 0;
        /// <summary>
        /// User kinds run from 0 to 5 with SYSUSER at 0. They overlap numerically with the USER_
        /// status values above, so a field must be known to hold a kind before it is compared with
        /// these.
        /// </summary>
        public const int USER_SUPERADMIN=1;
        public const int USER_ANONYMOUS=2;
        public const int USER_GROUPUSER=3;
        public const int USER_STANDARDUSER=4;
        public const int USER_ADMINISTRATOR = 5;
        public const string USER_MOREDETAILSFORM="user_details";
        /// <summary>
        /// The table name is a fixed literal, and nothing in this class derives it from
        /// USER_MOREDETAILSFORM. Renaming one leaves the other unchanged.
        /// </summary>
        public const string USER_MOREDETAILSTABLENAME="f_FSI38L5SUM7DS";
        ////////////////////////////////////////
        //APPLICATION MODULE CONSTANTS SECTION//
        ////////////////////////////////////////

        //PORTAL APPLICATION OBJECTS
        public const string APPL_EVENT_ADDAPPLICATION = "21E0001";
        /// <summary>
        /// Application event strings are "21E" followed by four digits. Add, edit and delete events
        /// step by 2 (0001, 0003, 0005), while the export and import pairs use consecutive numbers,
        /// such as 0106 and 0107.
        /// </summary>
        public const string APPL_EVENT_EDITAPPLICATION = "21E0003";
        public const string APPL_EVENT_DELETEAPPLICATION = "21E0005";
        public const string APPL_EVENT_ADDAPPLICATIONRIGHTS = "21E0007";
        public const string APPL_EVENT_DELETEAPPLICATIONRIGHTS = "21E0009";
        public const string APPL_EVENT_ADDCHILDNODE = "21E0011";
        public const string APPL_EVENT_EDITCHILDNODE = "21E0013";
        public const string APPL_EVENT_DELETECHILDNODE = "21E0015";
        public const string APPL_EVENT_ADDRELATIONSHIP = "21E0021";
        public const string APPL_EVENT_EDITRELATIONSHIP = "21E0023";
        public const string APPL_EVENT_DELETERELATIONSHIP = "21E0025";
        public const string APPL_EVENT_EXPORTRELATIONSHIP = "21E0106";
        public const string APPL_EVENT_IMPORTRELATIONSHIP = "21E0107";
 

        /// <summary>
        /// The report events follow the same pattern: 0027, 0029 and 0031 for add, edit and delete,
        /// then 0108 and 0109 for export and import.
        /// </summary>
        public const string APPL_EVENT_ADDREPORT = "21E0027";
        public const string APPL_EVENT_EDITREPORT = "21E0029";
        public const string APPL_EVENT_DELETEREPORT = "21E0031";
        public const string APPL_EVENT_EXPORTREPORT = "21E0108";
        public const string APPL_EVENT_IMPORTREPORT = "21E0109";
        

        /// <summary>
        /// Rule events use 0043 to 0055 in steps of 2, with 0110 and 0111 for export and import.
        /// DELETEDESTOBJRULE (0053) is declared before DELETESRCOBJRULE (0055).
        /// </summary>
        public const string APPL_EVENT_ADDRULE = "21E0043";
        public const string APPL_EVENT_EDITRULE = "21E0045";
        public const string APPL_EVENT_DELETERULE = "21E0047";
        public const string APPL_EVENT_ADDSRCOBJRULE = "21E0049";
        public const string APPL_EVENT_ADDDESTOBJRULE = "21E0051";
        public const string APPL_EVENT_DELETEDESTOBJRULE = "21E0053";
        public const string APPL_EVENT_DELETESRCOBJRULE = "21E0055";
        public const string APPL_EVENT_EXPORTRULE = "21E0110";
        public const string APPL_EVENT_IMPORTRULE = "21E0111";

        /// <summary>
        /// View events use 0081, 0083 and 0085, with 0112 and 0113 for export and import. The 0106
        /// to 0113 block is thus shared out in pairs across relationships, reports, rules and
        /// views.
        /// </summary>
        public const string APPL_EVENT_ADDVIEW = "21E0081";
        public const string APPL_EVENT_EDITVIEW = "21E0083";
        public const string APPL_EVENT_DELETEVIEW = "21E0085";
        public const string APPL_EVENT_EXPORTVIEW = "21E0112";
        public const string APPL_EVENT_IMPORTVIEW = "21E0113";

        /// <summary>
        /// Search events step by 2 (0114, 0116, 0118), then export and import jump to 0130 and
        /// 0131.
        /// </summary>
        public const string APPL_EVENT_ADDSEARCH = "21E0114";
        public const string APPL_EVENT_EDITSEARCH = "21E0116";
        public const string APPL_EVENT_DELETESEARCH = "21E0118";
        public const string APPL_EVENT_EXPORTSEARCH = "21E0130";
        public const string APPL_EVENT_IMPORTSEARCH = "21E0131";
        

        public const string APPL_EVENT_ADDMODULE = "21E0099";

        public const string APPL_EVENT_ADDVERSION = "21E0101";
        public const string APPL_EVENT_ADDOBJECT = "21E0103";
        /// <summary>
        /// The form and email export codes 0132 and 0134 belong to the application ("21E") series.
        /// MSG_EVENT_EXPORTEMAILOBJECTS further down is "22E0133", a different string.
        /// </summary>
        public const string APPL_EVENT_EXPORTFORMOBJECTS = "21E0132";
        public const string APPL_EVENT_EXPORTEMAILOBJECTS = "21E0134";
        

        /// <summary>
        /// The screen events, and the three INVOKEA events after them, take the consecutive values
        /// 0135 to 0146.
        /// </summary>
        public const string APPL_EVENT_ADDSCREEN = "21E0135";
        public const string APPL_EVENT_EDITSCREEN = "21E0136";
        public const string APPL_EVENT_DELETESCREEN = "21E0137";
        public const string APPL_EVENT_ADDSCREENPARAMETER = "21E0138";
        public const string APPL_EVENT_EDITSCREENPARAMETER = "21E0139";
        public const string APPL_EVENT_DELETESCREENPARAMETER = "21E0140";
        public const string APPL_EVENT_ADDSCREENMENU = "21E0141";
        public const string APPL_EVENT_EDITSCREENMENU = "21E0142";
        public const string APPL_EVENT_DELETESCREENMENU = "21E0143";
        public const string APPL_EVENT_INVOKEAVIEW = "21E0144";
        public const string APPL_EVENT_INVOKEAREPORT = "21E0145";
        public const string APPL_EVENT_INVOKEASEARCH = "21E0146";
        
        
        ////////////////////////////////////////
        //DMS   CONSTANTS SECTION              //
        ////////////////////////////////////////

        //DOCUMENT  MODULE OBJECTS
        public const string DMS_EVENT_ADDREPOSITORY = "2E0001";
        /// <summary>
        /// DMS event strings are "2E" plus four digits. The third digit groups them: 00xx for
        /// repositories, 02xx for folders, 03xx for files, 04xx and 05xx for content types, and
        /// 06xx for status, owner and commit events.
        /// </summary>
        public const string DMS_EVENT_UPDATEREPOSITORY = "2E0003";
        public const string DMS_EVENT_DELETEREPOSITORY = "2E0005";
        public const string DMS_EVENT_ADDREPOSITORYRIGHTS = "2E0013";

        public const string DMS_EVENT_ADDFOLDER = "2E0201";
        public const string DMS_EVENT_RENAMEFOLDER = "2E0203";
        public const string DMS_EVENT_DELETEFOLDER = "2E0205";
        public const string DMS_EVENT_ADDFOLDERRERIGHTS = "2E0211";
        /// <summary>
        /// COPYFOLDER (0214) is declared before MOVEFOLDER (0212). Order of declaration has no
        /// effect, and the two values are distinct.
        /// </summary>
        public const string DMS_EVENT_COPYFOLDER = "2E0214";
        public const string DMS_EVENT_MOVEFOLDER = "2E0212";

        public const string DMS_EVENT_ADDFILE = "2E0301";
        /// <summary>
        /// ADDFILE and ADDEDFILE, DELETEFILE and DELETEDFILE, and the checkout, checkin, publish
        /// and undo pairs each take consecutive numbers. Each name in a pair is its own string, so
        /// matching one does not match the other.
        /// </summary>
        public const string DMS_EVENT_ADDEDFILE = "2E0302";
        public const string DMS_EVENT_DELETEFILE = "2E0303";
        public const string DMS_EVENT_DELETEDFILE = "2E0304";
        public const string DMS_EVENT_CHECKOUT = "2E0305";
        public const string DMS_EVENT_CHECKEDOUT = "2E0306";
        public const string DMS_EVENT_CHECKIN = "2E0307";
        public const string DMS_EVENT_CHECKEDIN = "2E0308";
        public const string DMS_EVENT_PUBLISH = "2E0309";
        public const string DMS_EVENT_PUBLISHED = "2E0310";
        public const string DMS_EVENT_UNDOCHECKOUT = "2E0311";
        public const string DMS_EVENT_UNDOCHECKEDOUT = "2E0312";
        public const string DMS_EVENT_ADDVERSION = "2E0315";
        public const string DMS_EVENT_RENAMEFILE = "2E0317";
        public const string DMS_EVENT_ADDFILERIGHTS = "2E0321";
        public const string DMS_EVENT_DELETEFILECONTENT = "2E0323";
        public const string DMS_EVENT_DELETEFILEVERSION = "2E0327";
        public const string DMS_EVENT_MOVEFILE = "2E0328";
        public const string DMS_EVENT_COPYFILE = "2E0330";
        public const string DMS_EVENT_FILEUPDATECUSTOMSTATUS = "2E0331";
        public const string DMS_EVENT_DOWNLOADCONTENT = "2E0332";
        public const string DMS_EVENT_UNLOCKED = "2E0333";
        public const string DMS_EVENT_LOCKED = "2E0334";
        public const string DMS_EVENT_RENAMEBOX = "2E0335";
        public const string DMS_EVENT_PRINTCONTENT = "2E0336";
        /// <summary>
        /// VIEWCONTENT is "2E0629", in the 06xx range, although it is declared among the file
        /// events. A prefix test on "2E03" would not include it.
        /// </summary>
        public const string DMS_EVENT_VIEWCONTENT = "2E0629";
        
        public const string DMS_EVENT_ADDCONTENTTYPES = "2E0401";
        public const string DMS_EVENT_UPDATECONTENTTYPES = "2E0403";
        public const string DMS_EVENT_DELETECONTENTTYPES = "2E0405";
        public const string DMS_EVENT_ADDREFCONTENTTYPE = "2E0501";
        public const string DMS_EVENT_DELETEREFCONTENTTYPE = "2E0503";
        public const string DMS_EVENT_UPDATEVERSIONSTATUS = "2E0611";
        public const string DMS_EVENT_UPDATEFOLDEROWNER = "2E0613";
        public const string DMS_EVENT_UPDATEFILEOWNER = "2E0615";
        public const string DMS_EVENT_UPDATEVERSIONCONTENT = "2E0619";

        /// <summary>
        /// The commit events continue directly from VIEWCONTENT, using 0630 to 0633.
        /// </summary>
        public const string DMS_EVENT_COMMIT_NEWDOC = "2E0630";
        public const string DMS_EVENT_COMMIT_CHECKOUT = "2E0631";
        public const string DMS_EVENT_COMMIT_CHECKIN = "2E0632";
        public const string DMS_EVENT_COMMIT_PUBLISH = "2E0633";
        ////////////////////////////////////////
        //FORMS MODULE CONSTANTS SECTION      //
        ////////////////////////////////////////

        //FORMS MODULE OBJECT EVENTS
        public const string FORM_EVENT_ADDDATAVERSION = "17E0001";
        /// <summary>
        /// Form event strings are "17E" plus four digits, declared out of numeric order: the 0013
        /// to 0022 block comes after 0030. Every value in this block is distinct.
        /// </summary>
        public const string FORM_EVENT_LOCKRECORD = "17E0003";
        public const string FORM_EVENT_UNLOCKRECORD = "17E0005";
        public const string FORM_EVENT_DELETEFORMDATA = "17E0007";
        public const string FORM_EVENT_ADDFORMCONTENT = "17E0009";
        public const string FORM_EVENT_UPDATEFORMCONTENT = "17E0011";
       
        public const string FORM_EVENT_UPDATEDATAVERSION = "17E0023";
        public const string FORM_EVENT_PUBLISHRECORD = "17E0025";
        public const string FORM_EVENT_UNDOCHECKOUTRECORD= "17E0027";
        public const string FORM_EVENT_EDITDATAVERSION = "17E0029";
        public const string FORM_EVENT_ADDDATA = "17E0030";

        public const string FORM_EVENT_ADDFORM = "17E0013";
        public const string FORM_EVENT_COPYFORM = "17E0014";
        public const string FORM_EVENT_DELETEFORM = "17E0015";
        public const string FORM_EVENT_CANCELFORM = "17E0016";
        public const string FORM_EVENT_CREATEFORMTABLE = "17E0017";
        public const string FORM_EVENT_ADDFORMTABLECOLUMN = "17E0018";
        public const string FORM_EVENT_CREATEFORMREPEATTABLE = "17E0019";
        public const string FORM_EVENT_PUBLISHFORMVERSION = "17E0020";
        /// <summary>
        /// The declaration is split over two lines, but it is a single constant with the value
        /// "17E0021".
        /// </summary>
        public const string FORM_EVENT_EXPORTFORM
            = "17E0021";
        public const string FORM_EVENT_IMPORTFORM = "17E0022";

        public const string FORM_EVENT_EDITFORM = "17E0031";
        public const string FORM_EVENT_ADDPRVFORM = "17E0033";
        public const string FORM_EVENT_EDITPRVFORM = "17E0034";
        public const string FORM_EVENT_DELETEPRVFORM = "17E0035";
        public const string FORM_EVENT_EXPORT = "17E0036";
        ////////////////////////////////////////
        //MESSAGING    MODULE CONSTANTS       //
        ////////////////////////////////////////

        // SYSTEM EVENT (ALERT PRIORITIES)

        public const int MSG_EVENT_TOPPRIORITY = 5;
        /// <summary>
        /// A higher number means a higher priority: LOW 1, MEDIUM 3, TOP 5. Sorting descending puts
        /// TOP first. The values 2 and 4 have no names here.
        /// </summary>
        public const int MSG_EVENT_LOWPRIORITY = 1;
        public const int MSG_EVENT_MEDIUMPRIORITY = 3;


        /// <summary>
        /// Email template events use odd steps (0071, 0073, 0075), then 0105, 0133 and 0134 for
        /// send and export.
        /// </summary>
        public const string MSG_EVENT_ADDEMAILTEMPLATE = "22E0071";
        public const string MSG_EVENT_EDITEMAILTEMPLATE = "22E0073";
        public const string MSG_EVENT_DELETEEMAILTEMPLATE = "22E0075";
        public const string MSG_EVENT_EMAILTEMPLATESENDEMAIL = "22E0105";
        public const string MSG_EVENT_EXPORTEMAILOBJECTS = "22E0133";
        public const string MSG_EVENT_EMAILSENDEMAIL = "22E0134";

        /// <summary>
        /// The alert template events pair each action with its past-tense name on the next number,
        /// for example ADD at 0061 and ADDED at 0062, so each pair is two distinct strings.
        /// </summary>
        public const string MSG_EVENT_ADDALERTTEMPLATE = "22E0061";
        public const string MSG_EVENT_ADDEDALERTTEMPLATE = "22E0062";
        public const string MSG_EVENT_EDITALERTTEMPLATE = "22E0063";
        public const string MSG_EVENT_EDITEDALERTTEMPLATE = "22E0064";
        public const string MSG_EVENT_DELETEALERTTEMPLATE = "22E0065";
        public const string MSG_EVENT_DELETEDALERTTEMPLATE = "22E0066";
        public const string MSG_EVENT_ADDALERTUSERSTEMPLATE = "22E0067";
        public const string MSG_EVENT_ADDEDALERTUSERSTEMPLATE = "22E0068";
        public const string MSG_EVENT_DELETEALERTUSERSTEMPLATE = "22E0069";
        public const string MSG_EVENT_DELETEDALERTUSERSTEMPLATE = "22E0070";

        /// <summary>
        /// Audit events use the 02xx range of the "22E" series, with 0201 to 0204 in order.
        /// </summary>
        public const string MSG_AUDIT_NEWENTRY = "22E0201";
        public const string MSG_AUDIT_DELETE = "22E0202";
        public const string MSG_AUDIT_DELETEBYOBJTYPE = "22E0203";
        public const string MSG_AUDIT_MAKEAUDITLOG = "22E0204";

        /// <summary>
        /// ADDEVENT, ADDEVENTCONFIG and ADDEVENTSUBSCRIPTION have the same strings as
        /// EXTERNALMSG_ADD, EDIT and DEL below ("22E0401" to "22E0403"). A lookup keyed on the
        /// string returns the same entry for each pair.
        /// </summary>
        public const string MSG_EVENT_ADDEVENT = "22E0401";
        public const string MSG_EVENT_ADDEVENTCONFIG = "22E0402";
        public const string MSG_EVENT_ADDEVENTSUBSCRIPTION = "22E0403";
        public const string MSG_EVENT_ADDEVENTSUBS = "22E0405";


        /// <summary>
        /// System event codes take the 03xx range, 0301 to 0306, in order.
        /// </summary>
        public const string MSG_EVENT_ADDSYSEVENT = "22E0301";
        public const string MSG_EVENT_DELETESYSEVENT = "22E0302";
        public const string MSG_EVENT_ADDSYSEVENTS = "22E0303";
        public const string MSG_EVENT_UPDATESYSEVENTS = "22E0304";
        public const string MSG_EVENT_EXPORTSYSEVENTS = "22E0305";
        public const string MSG_EVENT_IMPORTSYSEVENTS = "22E0306";

        public const string MSG_EVENT_EXTERNALMSG_ADD = "22E0401";
        public const string MSG_EVENT_EXTERNALMSG_EDIT = "22E0402";
        public const string MSG_EVENT_EXTERNALMSG_DEL = "22E0403";


        ////////////////////////////////////////
        //PORTAL   MODULE CONSTANTS            //
        ////////////////////////////////////////







        public const string PORTAL_EVENT_WATCHLIST_ADD = "00E0060";
        /// <summary>
        /// The watchlist events use the portal "00E" prefix at 0060 to 0062, just after the portal
        /// events that end at 0059.
        /// </summary>
        public const string PORTAL_EVENT_WATCHLIST_EDIT = "00E0061";
        public const string PORTAL_EVENT_WATCHLIST_DEL = "00E0062";

        public const string PORTAL_EXCELIMPORT_ADD = "00E0070";
        /// <summary>
        /// EDIT is "00E0071", the same string as PORTAL_EVENT_LOCKUSER, so the two cannot be told
        /// apart by value.
        /// </summary>
        public const string PORTAL_EXCELIMPORT_EDIT = "00E0071";
        public const string PORTAL_EXCELIMPORT_DEL = "00E0072";
        
        
        ////////////////////////////////////////
        //EVENTMSG  CONSTANTS                  //
        ////////////////////////////////////////

        public const int EVENT_MSG_ISPROCESSED  = 1;
        /// <summary>
        /// In numeric order, 0 is not processed, 1 is processed and 2 is in progress. So a test
        /// like status &gt;= 1 includes rows still being processed, and only == 1 means done.
        /// </summary>
        public const int EVENT_MSG_NOTPROCESSED = 0;
        public const int EVENT_MSG_BEINGPROCESSED = 2;

        ////////////////////////////////////////
        //DMS     CONSTANTS                    //
        ////////////////////////////////////////
	

	
        public const int FILE_VIEWFORMAT_NATIVE = 1;
        /// <summary>
        /// View formats run from 1 to 3, and none is 0.
        /// </summary>
        public const int FILE_VIEWFORMAT_PDF = 2;
        public const int FILE_VIEWFORMAT_WORD = 3;
        ////////////////////////////////////////
        //EXTERNAL   CONSTANTS                //
        ////////////////////////////////////////
        public const int EXTERNAL_WEBSERVICE_AUTHANONYMOUS = 1;
        /// <summary>
        /// Web service authentication modes run from 1 to 3, and none is 0.
        /// </summary>
        public const int EXTERNAL_WEBSERVICE_AUTHNT =2;
        public const int EXTERNAL_WEBSERVICE_BASIC = 3;

        ////////////////////////////////////////
        //WFDMS   CONSTANTS                    //
        ////////////////////////////////////////

        public const string WF_EVENT_ADDSCHEDULE = "09E0001";
        /// <summary>
        /// These workflow events use the "09E" prefix. As text, "09E0001" and "9E0001" are
        /// different strings, so they never match the "9E" events even where the digits look alike.
        /// </summary>
        public const string WF_EVENT_EDITSCHEDULE= "09E0002";
        public const string WF_EVENT_DELETESCHEDULE= "09E0003";
        public const string WF_EVENT_ADDDEFINITION = "09E0004";
        public const string WF_EVENT_DELETEDEFINITION = "09E0005";
        public const string WF_EVENT_EDITDEFINITION = "09E0006";
        public const string WF_EVENT_EXPORTWFOBJECTS = "09E0007";

        ////////////////////////////////////////
        //WORKFLOW   CONSTANTS                //
        ////////////////////////////////////////
        public const string WF_EVENT_NEWPACKAGE = "9E0201";
        public const string WF_EVENT_COMPLETEPACKAGE = "9E0202";
        public const string WF_EVENT_WORKITEM_ACTIVATE = "9E0203";
        public const string WF_EVENT_WORKITEM_COMPLETE = "9E0204";
        public const string WF_EVENT_WORKITEM_SENDMAIL = "9E0205";
        /// <summary>
        /// DELETEWORKFLOW, SUBMIT and SAVEFORM switch to the "09E" prefix. The four events above
        /// them use "9E", so both prefixes are in use for WF_EVENT_ names.
        /// </summary>
        public const string WF_EVENT_DELETEWORKFLOW = "09E0206";
        public const string WF_EVENT_WORKITEM_SUBMIT = "09E0207";
        public const string WF_EVENT_WORKITEM_SAVEFORM = "09E0208";
        ////////////////////////////////////////
        //PORTAL   CONSTANTS                   //
        ////////////////////////////////////////
        //PORTAL  USER EVENTS
        public const string PORTAL_EVENT_ADDUSER = "00E0001";
        /// <summary>
        /// The portal events take one continuous run from "00E0001" to "00E0059" across the user
        /// through view groups below. LOCKUSER is the exception: at "00E0071" it falls outside that
        /// run and equals PORTAL_EXCELIMPORT_EDIT.
        /// </summary>
        public const string PORTAL_EVENT_DEACTIVATEUSER = "00E0002";
        public const string PORTAL_EVENT_ACTIVATEUSER = "00E0003";
        public const string PORTAL_EVENT_UNLOCKUSER = "00E0004";
        public const string PORTAL_EVENT_LOCKUSER = "00E0071";
        public const string PORTAL_EVENT_SETPASSWORD = "00E0005";
        public const string PORTAL_EVENT_SETPWDPOLICY = "00E0006";

        //PORTAL GROUP EVENTS
        public const string PORTAL_EVENT_ADDGROUP = "00E0007";
        public const string PORTAL_EVENT_EDITGROUP = "00E0008";
        public const string PORTAL_EVENT_DELETEGROUP = "00E0009";
			
        //PORTAL TAB EVENTS
        public const string PORTAL_EVENT_ADDTAB = "00E0010";
        public const string PORTAL_EVENT_EDITTAB = "00E0011";
        public const string PORTAL_EVENT_DELETETAB = "00E0012";

        //PORTAL VIEW EVENTS
        public const string PORTAL_EVENT_ADDVIEW = "00E0013";
        public const string PORTAL_EVENT_EDITVIEW = "00E0014";
        public const string PORTAL_EVENT_DELETEVIEW = "00E0015";

        //PORTAL DEPARTMENT EVENTS
        public const string PORTAL_EVENT_ADDDEPARTMENT = "00E0016";
        public const string PORTAL_EVENT_EDITDEPARTMENT = "00E0017";
        public const string PORTAL_EVENT_DELETEDEPARTMENT = "00E0018";

        //PORTAL LOCATION EVENTS
        public const string PORTAL_EVENT_ADDLOCATION = "00E0019";
        public const string PORTAL_EVENT_EDITLOCATION = "00E0020";
        public const string PORTAL_EVENT_DELETELOCATION = "00E0021";
        //PORTAL ROLE EVENTS
        public const string PORTAL_EVENT_ADDROLE = "00E0022";
        public const string PORTAL_EVENT_EDITROLE = "00E0023";
        public const string PORTAL_EVENT_DELETEROLE = "00E0024";
        public const string PORTAL_EVENT_EXPORTROLE = "00E0025";
        public const string PORTAL_EVENT_IMPORTROLE = "00E0026";
        public const string PORTAL_EVENT_ROLEADDUSER = "00E0027";

			
        //PORTAL ROLE HIERARCHY
        public const string PORTAL_EVENT_ADDROLEHIERARCHY = "00E0028";
        public const string PORTAL_EVENT_EDITROLEEHIERARCHY = "00E0029";
        public const string PORTAL_EVENT_DELETEROLEEHIERARCHY = "00E0030";
        public const string PORTAL_EVENT_EXPORTROLEHIERARCHY = "00E0031";
        public const string PORTAL_EVENT_IMPORTROLEHIERARCHY = "00E0032";

        //PORTAL ROLE NODE
        public const string PORTAL_EVENT_ADDROLENODE = "00E0033";
        public const string PORTAL_EVENT_EDITROLENODE = "00E0034";
        public const string PORTAL_EVENT_DELETEROLENODE = "00E0035";


        public const string PORTAL_EVENT_ASSIGNROLENODEUSER = "00E0036";
        public const string PORTAL_EVENT_ASSIGNROLENODEUSERS = "00E0037";
        public const string PORTAL_EVENT_ADDROLECHILDNODE = "00E0038";


        //PORTAL ROLE BUFFER
        public const string PORTAL_EVENT_ADDROLEBUFFER = "00E0039";
        public const string PORTAL_EVENT_DELETEROLEBUFFER = "00E0040";
        public const string PORTAL_EVENT_CLEARROLEBUFFER = "00E0041";
        //PORTAL LAYOUT

        public const string PORTAL_EVENT_ADDLAYOUT = "00E0042";
        public const string PORTAL_EVENT_TRUNCATELAYOUT = "00E0043";
			
        //PORTAL PAGE
        public const string PORTAL_EVENT_ADDPORTALPAGE = "00E0044";
        public const string PORTAL_EVENT_EDITPORTALPAGE = "00E0045";
        public const string PORTAL_EVENT_DELETEPORTALPAGE = "00E0046";
        public const string PORTAL_EVENT_EXPORTPORTALPAGE = "00E0047";
        public const string PORTAL_EVENT_IMPORTPORTALPAGE = "00E0048";

        public const string PORTAL_EVENT_SETDEFAULTSTYLE = "00E0049";
        public const string PORTAL_EVENT_DELETESTYLESHEET = "00E0050";

        public const string PORTAL_EVENT_EXPORTTAB = "00E0051";
        public const string PORTAL_EVENT_IMPORTTAB = "00E0052";
			
        //PORTAL TAB RIGHTS EVENTS
        public const string PORTAL_EVENT_TABADDRIGHTS = "00E0053";
        public const string PORTAL_EVENT_TABDELETERIGHTS = "00E0054";

        //PORTAL VIEW EVENTS
        public const string PORTAL_EVENT_VIEWUPDATECONTENT = "00E0055";
        public const string PORTAL_EVENT_EXPORTVIEW = "00E0056";
        public const string PORTAL_EVENT_IMPORTVIEW = "00E0057";
        public const string PORTAL_EVENT_VIEWADDRIGHTS = "00E0058";
        public const string PORTAL_EVENT_VIEWDELETERIGHTS= "00E0059";

        ////////////////////////////////////////
        //EXTERNAL   CONSTANTS                //
        ////////////////////////////////////////

        public const string OBJECT_EXTERNAL_ASSEMBLY_INVOKE = "24E0101";
        /// <summary>
        /// The invoke events use the external module prefix "24E". Assemblies use 01xx and web
        /// services use 03xx, matching the order of their object codes "2401" and "2403".
        /// </summary>
        public const string OBJECT_EXTERNAL_WEBSERVICE_INVOKE = "24E0301";
        ////////////////////////////////////////
        //SEARCH MODULE CONSTANTS SECTION     //
        ////////////////////////////////////////
        public const string OBJECT_SEARCH_INDEX_INVOKE = "26E101";
        ////////////////////////////////////////
        //PORTAL   CONSTANTS                   //
        ////////////////////////////////////////

        public const int PORTAL_WATCHLIST_START = 1;
        /// <summary>
        /// Watchlist run states run from 1 to 4, and output targets below run from 1 to 3. START
        /// and OUTPUT_LOG are both 1, so a state and an output target must be kept in separate
        /// fields.
        /// </summary>
        public const int PORTAL_WATCHLIST_INPROGRESS = 2;
        public const int PORTAL_WATCHLIST_COMPLETED = 3;
        public const int PORTAL_WATCHLIST_ERROR = 4;

        public const int PORTAL_WATCHLIST_OUTPUT_LOG = 1;
        public const int PORTAL_WATCHLIST_OUTPUT_DMS = 2;
        public const int PORTAL_WATCHLIST_OUTPUT_URL = 3;
        // EMPLOYEE PROFILE
        public const string PORTAL_USER_PROFILE_TABLE="f_employeeprofile_v1";

        /// <summary>
        /// Window actions run from 1 to 4. TAB, at 1, and TABPANEL, at 4, are separate values.
        /// </summary>
        public const int PORTAL_WIN_ACTION_TAB = 1;
        public const int PORTAL_WIN_ACTION_AJAX = 2;
        public const int PORTAL_WIN_ACTION_WIN = 3;
        public const int PORTAL_WIN_ACTION_TABPANEL = 4;

        /// <summary>
        /// Element kinds run from 1 to 6. Their numbers overlap with the window actions, so the two
        /// sets must not share a field.
        /// </summary>
        public const int PORTAL_ELEMENT_TEXTBOX = 1;
        public const int PORTAL_ELEMENT_DROPDOWN = 2;
        public const int PORTAL_ELEMENT_AJAXTEXTBOX = 3;
        public const int PORTAL_ELEMENT_WITHLOOKUP = 4;
        public const int PORTAL_ELEMENT_CHECKBOX = 5;
        public const int PORTAL_ELEMENT_RADIOBOX = 6;

        /// <summary>
        /// Maps a module id string to the object type code treated as that module's primary object.
        /// It returns "" for any module without a branch.
        /// </summary>
        public static string getprimaryobject(string str_moduleid)
        {
            // This empty default is what comes back for null, for unknown ids, and for module "21"
            // or "26". Callers that need a code must check for the empty string.
            string str_objtypeid = "";

            // Comparison uses C# string ==, which is ordinal and exact. So "02" or " 2" do not
            // match, and a null argument simply fails every test. The literal "2" has the same
            // value as OBJECT_DOCUMENTS.
            if (str_moduleid == "2")//document
            {
                str_objtypeid = OBJECT_DOCUMENTS_REPOSITORY;
            }
            else if (str_moduleid == OBJECT_FORMS)// forms
            {
                // The forms branch returns the version code. For example, "17" gives "1702", not
                // the master code "1701".
                str_objtypeid = OBJECT_FORMS_VERSION;
            }
            else if (str_moduleid =="9")// workflow
            {
                // The literal "9" has the same value as OBJECT_WORKFLOW, so "9" gives "9001".
                str_objtypeid = OBJECT_WORKFLOW_DEFINITION;
            }
            else if (str_moduleid == OBJECT_EXTERNAL_DATA)// external
            {
                // Unlike the other branches, external data returns its own input: "25" gives "25".
                str_objtypeid = OBJECT_EXTERNAL_DATA;
            }
            // This is the single exit point. At most one branch has run, so the value is one of
            // "2001", "1702", "9001", "25" or "".
            return str_objtypeid;
        }
	}
}
