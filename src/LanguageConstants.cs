/*
 * Supplies fixed key strings for displayed text, split by area into nested classes under
 * languageconstants. language holds three numeric codes, and USER, WORKFLOW, VIEWER and DMS hold
 * keys for accounts, requests, the viewer and files. Nothing here runs: there are no methods,
 * constructors or mutable state, only public const strings read as languageconstants.USER.ABOUT
 * and the like. In USER, WORKFLOW, VIEWER and DMS each value spells its own identifier exactly, so
 * the text passed along is the name a reader sees. Being const, each value is copied into every
 * assembly that reads it when that assembly is compiled.
 */
using System.Web;
using System.Web.Security;
using System.Security.Principal;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Security;
using Microsoft.Win32.SafeHandles;
using System.Web.Configuration;
using System.Management;

using System.Data.OleDb;
using System.Security.AccessControl;

/// <summary>
/// Works only as a holder. It declares no members of its own, just the nested classes, and neither
/// it nor they are static, so new languageconstants() compiles but gives an object with nothing to
/// read. Const members are static by language rule, so callers always go through the type name. A
/// name may repeat across nested classes without a clash: WORKFLOW.VERSION and DMS.VERSION both
/// compile and hold the identical text "VERSION", so the string alone cannot tell which class it
/// came from.
/// </summary>
public class languageconstants
{

    #region USER

    //LANGUAGE************************************************
    public class language
    {
        /// <summary>
        /// These codes are strings, not numbers, so matching them is plain text comparison. An int
        /// 1033 has to become "1033" through ToString() before it can equal English, and text such
        /// as "01033" or "1033 " never matches. These three are the only values in the file that do
        /// not repeat their own identifier, so any code that treats a member's name and value as
        /// interchangeable gets a different result here.
        /// </summary>
        public const string English = "1033";
        /// <summary>
        /// C# allows the accented letter in this identifier, so every reference must carry the same
        /// letter. The source must also keep that character intact when saved; otherwise the name
        /// the compiler reads changes and every use of Português stops compiling. A name built at
        /// run time, for example for Type.GetField, likewise needs the accented spelling to reach
        /// this member.
        /// </summary>
        public const string Português = "1046";
        /// <summary>
        /// The three codes are distinct, so a switch over English, Português and Spanish has no
        /// overlapping labels. Any other code, or null, matches none of them and falls to the
        /// default branch.
        /// </summary>
        public const string Spanish = "2058";
    }
    //USER***********************************************
    public class USER
    {
        /// <summary>
        /// Keys for sign-in, passwords, user and department administration, checklists, sign-up and
        /// password mails, time settings, roles and some smart-tag messages. Members run mostly in
        /// alphabetical order, with blank lines between runs, but the order carries no meaning:
        /// members are found by name, and reflection over the fields gives no ordering promise. A
        /// new key can go anywhere in the class, but its identifier must differ from every other
        /// member here or the class does not compile.
        /// </summary>
        public const string ABOUT = "ABOUT";
        public const string ACCESSCTRL_FETCHINGERROR = "ACCESSCTRL_FETCHINGERROR";
        public const string ADD_NEW_CHECKLIST = "ADD_NEW_CHECKLIST";
        public const string ADD_USER = "ADD_USER";
        public const string ADDEDIT = "ADDEDIT";
        public const string ADDNEWUSER = "ADDNEWUSER";
        public const string ARTWORK_DEPARTMENT_CHANGENOACCESS = "ARTWORK_DEPARTMENT_CHANGENOACCESS";
        public const string AUDITLOG_CREATENEWUSER = "AUDITLOG_CREATENEWUSER";
        public const string AUDITLOG_UPDATEGROUP = "AUDITLOG_UPDATEGROUP";
        public const string AUDITS = "AUDITS";
        /// <summary>
        /// Checklist keys are spread over several prefixes in this class: ADD_NEW_CHECKLIST,
        /// CHECKLIST_DISPLAYNAME, USER_CHECKLIST, USER_CHECKLIST_EXIST and the USERCHECKLIST_ run.
        /// WORKFLOW holds two more USERCHECKLIST_ keys, so a search by any one prefix, or in one
        /// class, does not find them all.
        /// </summary>
        public const string CHECKLIST_DISPLAYNAME = "CHECKLIST_DISPLAYNAME";
        public const string COMPANYID_INVALID = "COMPANYID_INVALID";
        public const string COMPANYNAME_ALREADYEXISTS = "COMPANYNAME_ALREADYEXISTS";
        public const string COMPANYNAME_MSG = "COMPANYNAME_MSG";
        public const string COMPLETED_DATE = "COMPLETED_DATE";
        public const string CONTACTNUMBER_NOTVALID = "CONTACTNUMBER_NOTVALID";
        public const string CREATINGFOLDER_ERROR = "CREATINGFOLDER_ERROR";
        public const string DELAYED_BY = "DELAYED_BY";
        /// <summary>
        /// Department keys form pairs whose spellings do not follow one rule. DEPARTMENT_DELETED,
        /// DEPARTMENT_RENAMED and DEPARTMENT_SAVED sit with DEPARTMENT_DELETE_ERROR,
        /// DEPARTMENT_RENAME_ERROR and DEPARTMENT_SAVE_ERROR, but DEPARTMENT_ADDED sits with
        /// DEPARTMENTADD_ERROR. Trimming the ending and adding _ERROR therefore gives
        /// DEPARTMENT_ADD_ERROR for the first pair, a string that matches no member here. Each pair
        /// has to be written out by name. DEPARTMENT_ALREADYEXIST and DELETEASSOCIATED_DEPARTMENT
        /// are further separate keys.
        /// </summary>
        public const string DELETEASSOCIATED_DEPARTMENT = "DELETEASSOCIATED_DEPARTMENT";
        public const string DEPARTMENT_ADDED = "DEPARTMENT_ADDED";
        public const string DEPARTMENT_ALREADYEXIST = "DEPARTMENT_ALREADYEXIST";
        public const string DEPARTMENT_DELETE_ERROR = "DEPARTMENT_DELETE_ERROR";
        public const string DEPARTMENT_DELETED = "DEPARTMENT_DELETED";
        public const string DEPARTMENT_RENAME_ERROR = "DEPARTMENT_RENAME_ERROR";
        public const string DEPARTMENT_RENAMED = "DEPARTMENT_RENAMED";
        public const string DEPARTMENT_SAVE_ERROR = "DEPARTMENT_SAVE_ERROR";
        public const string DEPARTMENT_SAVED = "DEPARTMENT_SAVED";
        public const string DEPARTMENTADD_ERROR = "DEPARTMENTADD_ERROR";
        /// <summary>
        /// The DEPARTMENTNAME_ keys come in four forms: SINGLEMSG, DOUBLEMSG, EMPTYMSG and
        /// VALIDMSG. Each is its own string, so a lookup asks for exactly one of them, and nothing
        /// here falls back from one to another.
        /// </summary>
        public const string DEPARTMENTNAME_DOUBLEMSG = "DEPARTMENTNAME_DOUBLEMSG";
        public const string DEPARTMENTNAME_EMPTYMSG = "DEPARTMENTNAME_EMPTYMSG";
        public const string DEPARTMENTNAME_SINGLEMSG = "DEPARTMENTNAME_SINGLEMSG";
        public const string DEPARTMENTNAME_VALIDMSG = "DEPARTMENTNAME_VALIDMSG";
        /// <summary>
        /// EMAIL is one of several address keys with close names: EMAILID_ENTERVALID,
        /// EMAILID_INVALID, LOGIN_EMAILID_INVALID, MAILID_ALREADYEXISTS and, further down,
        /// USER_EMAILID and uSER_EMAILID_ALREADYEXISTS. All are distinct strings, so choosing the
        /// wrong one still compiles and simply yields a different key.
        /// </summary>
        public const string EMAIL = "EMAIL";
        public const string EMAIL_TEMPLATE_HELPLINK = "EMAIL_TEMPLATE_HELPLINK";
        public const string EMAILID_ENTERVALID = "EMAILID_ENTERVALID";
        public const string EMAILID_INVALID = "EMAILID_INVALID";
        /// <summary>
        /// Date-label keys are split between classes. This class holds COMPLETED_DATE,
        /// ESTIMATED_END_DATE and TERMINATED_DATE. WORKFLOW holds ACTUAL_START_DATE,
        /// ACTUAL_END_DATE, EFFECTIVE_DATE, OBSOLETE_DATE and REQUEST_DATE. Each must be qualified
        /// by the class that declares it.
        /// </summary>
        public const string ESTIMATED_END_DATE = "ESTIMATED_END_DATE";
        public const string FETCHINGDATA_ERROR = "FETCHINGDATA_ERROR";
        public const string FETCHINGRESPONSE_ERROR = "FETCHINGRESPONSE_ERROR";
        public const string FORGOTPWD_CONTENT = "FORGOTPWD_CONTENT";
        public const string FORGOTPWD_SUBJECT = "FORGOTPWD_SUBJECT";
        /// <summary>
        /// FRIDAY begins the weekday keys, which sit in alphabetical spots across the class;
        /// MONDAY, SATURDAY, SUNDAY, THURSDAY, TUESDAY and WEDNESDAY follow at intervals. All seven
        /// are present, but declaration order gives neither week order nor a starting day. Code
        /// that needs Monday-to-Sunday order has to list them itself.
        /// </summary>
        public const string FRIDAY = "FRIDAY";
        public const string FULLNAME_MSG = "FULLNAME_MSG";
        public const string GETTIMEZONE_GEOINDEX_ERROR = "GETTIMEZONE_GEOINDEX_ERROR";
        public const string GROUP_CREATION_ERROR = "GROUP_CREATION_ERROR";
        public const string INITIATINGDB_ERROR = "INITIATINGDB_ERROR";
        public const string LANGUAGE = "LANGUAGE";
        /// <summary>
        /// Link keys appear under several names: LINKDATA_INVALID here, LINKEXPIORED_MSG next,
        /// LINKEXPIRED at the end of the class, and PWD_INVALID_LINK_DATA, PWD_LINK_EXPIRE and
        /// PWD_NOT_VALID_LINK in the PWD_ run. Each is its own string, so a lookup built from one
        /// of these names never reaches another.
        /// </summary>
        public const string LINKDATA_INVALID = "LINKDATA_INVALID";
        public const string LINKEXPIORED_MSG = "LINKEXPIORED_MSG";
        public const string LOGIN_EMAILID_INVALID = "LOGIN_EMAILID_INVALID";
        public const string LOGINNAME_MSG = "LOGINNAME_MSG";
        public const string LOGINNAME_POLICY = "LOGINNAME_POLICY";
        public const string MAILID_ALREADYEXISTS = "MAILID_ALREADYEXISTS";
        /// <summary>
        /// Mandatory-field keys differ by a letter or an underscore across classes:
        /// MANDATORY_FIELDS and MANDATORYFIELDS_NOTVALID here, MANDATORYFIELDS_VALIDATION in
        /// WORKFLOW, and MANDATORY_FIELD in DMS. No two are equal, so both the class prefix and the
        /// exact name matter.
        /// </summary>
        public const string MANDATORY_FIELDS = "MANDATORY_FIELDS";
        public const string MANDATORYFIELDS_NOTVALID = "MANDATORYFIELDS_NOTVALID";
        public const string MOBILENO_INVALID = "MOBILENO_INVALID";
        public const string MONDAY = "MONDAY";
        public const string MOREDETAILS = "MOREDETAILS";
        public const string MYSETTINGS = "MYSETTINGS";
        public const string OLDPASSWORD_MSG = "OLDPASSWORD_MSG";
        /// <summary>
        /// PASSWORD opens the password keys. PASSWORD_INVALID, PASSWORD_INVALIDMSG and
        /// PASSWORD_IVALID are three separate values, as are PASSWORD_MISSMATCH and
        /// PWD_DOESNOTMATCH. The four rule keys ALPHABETMSG, ALPHANUMERICMSG, SPLCHARMSG and
        /// UPPERCASEMSG stand beside PASSWORDPOLICY_MSG and PWDPOLICY_MINSIXCHAR. Because each
        /// value equals its name, choosing a different member changes the string handed on, not
        /// just the identifier.
        /// </summary>
        public const string PASSWORD = "PASSWORD";
        public const string PASSWORD_ALPHABETMSG = "PASSWORD_ALPHABETMSG";
        public const string PASSWORD_ALPHANUMERICMSG = "PASSWORD_ALPHANUMERICMSG";
        public const string PASSWORD_INVALID = "PASSWORD_INVALID";
        public const string PASSWORD_INVALIDMSG = "PASSWORD_INVALIDMSG";
        public const string PASSWORD_IVALID = "PASSWORD_IVALID";
        public const string PASSWORD_MISSMATCH = "PASSWORD_MISSMATCH";
        public const string PASSWORD_SPLCHARMSG = "PASSWORD_SPLCHARMSG";
        public const string PASSWORD_UPPERCASEMSG = "PASSWORD_UPPERCASEMSG";
        public const string PASSWORDPOLICY_MSG = "PASSWORDPOLICY_MSG";
        /// <summary>
        /// The PWD_ run holds ten keys, from PWD_CHANGE_YOUR_PWD to PWD_TO_LOGIN.
        /// PWDCHANGED_SUCCESS and PWDPOLICY_MINSIXCHAR follow with no underscore after PWD, so a
        /// filter on the prefix "PWD_" returns the ten and leaves those two out.
        /// PWD_CHANGED_SUCCESSFULLY, PWDCHANGED_SUCCESS and USER_PASSWORDCHANGED are three distinct
        /// strings.
        /// </summary>
        public const string PWD_CHANGE_YOUR_PWD = "PWD_CHANGE_YOUR_PWD";
        public const string PWD_CHANGED_SUCCESSFULLY = "PWD_CHANGED_SUCCESSFULLY";
        public const string PWD_CLICK_HERE = "PWD_CLICK_HERE";
        public const string PWD_DOESNOTMATCH = "PWD_DOESNOTMATCH";
        public const string PWD_INVALID_LINK_DATA = "PWD_INVALID_LINK_DATA";
        public const string PWD_LINK_EXPIRE = "PWD_LINK_EXPIRE";
        public const string PWD_NOT_VALID_LINK = "PWD_NOT_VALID_LINK";
        public const string PWD_PRODUCT_NAME = "PWD_PRODUCT_NAME";
        public const string PWD_RESET_PASSWORD = "PWD_RESET_PASSWORD";
        public const string PWD_TO_LOGIN = "PWD_TO_LOGIN";
        public const string PWDCHANGED_SUCCESS = "PWDCHANGED_SUCCESS";
        public const string PWDPOLICY_MINSIXCHAR = "PWDPOLICY_MINSIXCHAR";
        public const string RESET = "RESET";

        /// <summary>
        /// Twenty keys start with ROLE_, from ROLE_APPROVE to ROLE_WORKFLOW_ANNOTATION. The member
        /// after them, ROLES_UPDATE_ERROR, starts with ROLES_ instead. A prefix test on "ROLE_"
        /// over this class therefore yields exactly those twenty, while a test on "ROLE" also takes
        /// ROLES_UPDATE_ERROR. UPDATEROLE_ERROR and USER_ROLE further down match neither test.
        /// </summary>
        public const string ROLE_APPROVE = "ROLE_APPROVE";
        public const string ROLE_ARTWORK_ANNOTATION = "ROLE_ARTWORK_ANNOTATION";
        public const string ROLE_ARTWORK_UPLOAD = "ROLE_ARTWORK_UPLOAD";
        /// <summary>
        /// The annotation roles form two parallel pairs: ROLE_ARTWORK_ANNOTATION with
        /// ROLE_AW_OTHERANNOTATION, and ROLE_WORKFLOW_ANNOTATION with ROLE_WF_OTHERANNOTATION. The
        /// short AW and WF forms appear only in the OTHERANNOTATION names, so a name built from one
        /// pattern does not produce the other.
        /// </summary>
        public const string ROLE_AW_OTHERANNOTATION = "ROLE_AW_OTHERANNOTATION";
        public const string ROLE_DELETE = "ROLE_DELETE";
        public const string ROLE_DOWNLOAD = "ROLE_DOWNLOAD";
        public const string ROLE_INITIATE = "ROLE_INITIATE";
        public const string ROLE_PROOFING = "ROLE_PROOFING";
        public const string ROLE_QUALITY_ASSURE = "ROLE_QUALITY_ASSURE";
        public const string ROLE_REVIEW = "ROLE_REVIEW";
        public const string ROLE_SHARE = "ROLE_SHARE";
        public const string ROLE_TERMINATE = "ROLE_TERMINATE";
        /// <summary>
        /// ROLE_UPDATE is also the leading text of ROLE_UPDATE_SMARTTAG, so a StartsWith test for
        /// ROLE_UPDATE matches both, and only equality separates them. ROLE_UPLOAD_UPDATE shares
        /// neither prefix.
        /// </summary>
        public const string ROLE_UPDATE = "ROLE_UPDATE";
        public const string ROLE_UPDATE_SMARTTAG = "ROLE_UPDATE_SMARTTAG";
        public const string ROLE_UPLOAD_UPDATE = "ROLE_UPLOAD_UPDATE";
        public const string ROLE_VIEW_ARTWORK = "ROLE_VIEW_ARTWORK";
        public const string ROLE_VIEW_REPORT = "ROLE_VIEW_REPORT";
        public const string ROLE_VIEW_WORKFLOW = "ROLE_VIEW_WORKFLOW";
        public const string ROLE_WF_OTHERANNOTATION = "ROLE_WF_OTHERANNOTATION";
        public const string ROLE_WORKFLOW_ANNOTATION = "ROLE_WORKFLOW_ANNOTATION";
        public const string ROLES_UPDATE_ERROR = "ROLES_UPDATE_ERROR";

        public const string SATURDAY = "SATURDAY";
        public const string SAVE = "SAVE";
        public const string SENDEMAIL_ERROR = "SENDEMAIL_ERROR";
        public const string SENDREGISTRATIONMAIL_ERROR = "SENDREGISTRATIONMAIL_ERROR";
        public const string SETTINGS = "SETTINGS";
        /// <summary>
        /// SIGNUP_CONTENT1 through SIGNUP_CONTENT4 are numbered. Building the name as
        /// "SIGNUP_CONTENT" + n gives a declared value only for n from 1 to 4; n = 0 or n = 5
        /// yields text that no member here holds.
        /// </summary>
        public const string SIGNUP_CONTENT1 = "SIGNUP_CONTENT1";
        public const string SIGNUP_CONTENT2 = "SIGNUP_CONTENT2";
        public const string SIGNUP_CONTENT3 = "SIGNUP_CONTENT3";
        public const string SIGNUP_CONTENT4 = "SIGNUP_CONTENT4";
        /// <summary>
        /// The SIGNUP_ mail-part keys parallel other USER keys: SIGNUP_HELLO and USER_MAIL_HELLO,
        /// SIGNUP_LOGIN and USER_MAIL_LOGIN, SIGNUP_PASSWORD and USER_MAIL_PASSWORD, SIGNUP_URL and
        /// USER_MAIL_URL, SIGNUP_USERID and USER_MAIL_USER_ID, SIGNUP_WELCOMETO and
        /// USER_WELCOME_TO. Each pair holds two different strings, so switching a caller from one
        /// set to the other changes every key it passes.
        /// </summary>
        public const string SIGNUP_HAPPYARTWORK = "SIGNUP_HAPPYARTWORK";
        public const string SIGNUP_HELLO = "SIGNUP_HELLO";
        public const string SIGNUP_LOGIN = "SIGNUP_LOGIN";
        public const string SIGNUP_MANAGEARTWORKS = "SIGNUP_MANAGEARTWORKS";
        public const string SIGNUP_NEWUSERCREATION_ERROR = "SIGNUP_NEWUSERCREATION_ERROR";
        public const string SIGNUP_PASSWORD = "SIGNUP_PASSWORD";
        public const string SIGNUP_SUBJECT = "SIGNUP_SUBJECT";
        public const string SIGNUP_SUPPORT = "SIGNUP_SUPPORT";
        public const string SIGNUP_URL = "SIGNUP_URL";
        public const string SIGNUP_USERID = "SIGNUP_USERID";
        public const string SIGNUP_WELCOMETO = "SIGNUP_WELCOMETO";
        /// <summary>
        /// SIGNUPMSG_INVALID, SIGNUPUSER_INVALID and SIGNUPUSER_LOAD_ERROR have no underscore after
        /// SIGNUP. A test on the prefix "SIGNUP_" returns the fifteen members above and skips these
        /// three, while "SIGNUP" alone takes all eighteen.
        /// </summary>
        public const string SIGNUPMSG_INVALID = "SIGNUPMSG_INVALID";
        public const string SIGNUPUSER_INVALID = "SIGNUPUSER_INVALID";
        public const string SIGNUPUSER_LOAD_ERROR = "SIGNUPUSER_LOAD_ERROR";
        /// <summary>
        /// Smart-tag keys here use two prefixes: SMARTTAG_ for five members and SMTAG_ for
        /// thirteen. USER_REMOVESMARTTAG_ERROR below is one more. SMARTTAG_DELETE_ERROR,
        /// SMTAG_REMOVETAG_ERROR and USER_REMOVESMARTTAG_ERROR are three distinct values. WORKFLOW
        /// and DMS declare further SMTAG_ keys under the same prefix, so the nested class must be
        /// named to reach the right one.
        /// </summary>
        public const string SMARTTAG_CHECKINGERROR = "SMARTTAG_CHECKINGERROR";
        public const string SMARTTAG_DELETE_ERROR = "SMARTTAG_DELETE_ERROR";
        public const string SMARTTAG_FIELD_ASSIGNED = "SMARTTAG_FIELD_ASSIGNED";
        public const string SMARTTAG_INSERT_ERROR = "SMARTTAG_INSERT_ERROR";
        public const string SMARTTAG_INVALID = "SMARTTAG_INVALID";
        public const string SMTAG_ADDERROR = "SMTAG_ADDERROR";
        /// <summary>
        /// Six SMTAG_BARCODE keys share one prefix: CLASS, GRADE, MAGNIFICATION, QUALITY, TYPE and
        /// VALUE. DMS declares plain CLASS, GRADE and QUALITY keys as well, and those are different
        /// strings from these.
        /// </summary>
        public const string SMTAG_BARCODECLASS = "SMTAG_BARCODECLASS";
        public const string SMTAG_BARCODEGRADE = "SMTAG_BARCODEGRADE";
        public const string SMTAG_BARCODEMAGNIFICATION = "SMTAG_BARCODEMAGNIFICATION";
        public const string SMTAG_BARCODEQUALITY = "SMTAG_BARCODEQUALITY";
        public const string SMTAG_BARCODETYPE = "SMTAG_BARCODETYPE";
        public const string SMTAG_BARCODEVALUE = "SMTAG_BARCODEVALUE";
        public const string SMTAG_COLORNAME = "SMTAG_COLORNAME";
        public const string SMTAG_EMIMAGERESOLUTION = "SMTAG_EMIMAGERESOLUTION";
        public const string SMTAG_EMIMAGETYPE = "SMTAG_EMIMAGETYPE";
        public const string SMTAG_FONTNAME = "SMTAG_FONTNAME";
        public const string SMTAG_LAYERNAME = "SMTAG_LAYERNAME";
        public const string SMTAG_REMOVETAG_ERROR = "SMTAG_REMOVETAG_ERROR";

        public const string SUNDAY = "SUNDAY";
        public const string TERMINATED_DATE = "TERMINATED_DATE";
        public const string THURSDAY = "THURSDAY";
        public const string TUESDAY = "TUESDAY";
        public const string UPDATEROLE_ERROR = "UPDATEROLE_ERROR";
        /// <summary>
        /// The USER_ run, from USER_ACCESSCONTROLS to USER_WORL_FIRST_MA, shares its prefix with
        /// the enclosing class name, but the prefix is also part of each value. USER.USER_ADD holds
        /// "USER_ADD", while USER.ADD_USER holds "ADD_USER" and ADDNEWUSER holds a third string.
        /// </summary>
        public const string USER_ACCESSCONTROLS = "USER_ACCESSCONTROLS";
        public const string USER_ACTION = "USER_ACTION";
        public const string USER_ACTIVE = "USER_ACTIVE";
        public const string USER_ADD = "USER_ADD";
        public const string USER_ADDEDSUCCESS = "USER_ADDEDSUCCESS";
        public const string USER_ARTWORKACTIONS = "USER_ARTWORKACTIONS";
        public const string USER_BLUE_THEME = "USER_BLUE_THEME";
        public const string USER_BY = "USER_BY";
        public const string USER_CHECKLIST = "USER_CHECKLIST";
        public const string USER_CHECKLIST_EXIST = "USER_CHECKLIST_EXIST";
        public const string USER_CHOOSEWEEKDAYS = "USER_CHOOSEWEEKDAYS";
        public const string USER_CLICKTOADD = "USER_CLICKTOADD";
        public const string USER_CLICKTOEDIT = "USER_CLICKTOEDIT";
        public const string USER_COMPANY = "USER_COMPANY";
        public const string USER_CONFIRMPASSWORD = "USER_CONFIRMPASSWORD";
        public const string USER_CREATION_ERROR = "USER_CREATION_ERROR";
        /// <summary>
        /// USER_DEACTIVATED, USER_DEACTIVE and USER_SATUSDEACTIVE are three distinct strings, and
        /// USER_ACTIVE above is a fourth. A Contains("ACTIV") test matches all four, so exact
        /// comparison is the only way to tell them apart.
        /// </summary>
        public const string USER_DEACTIVATED = "USER_DEACTIVATED";
        public const string USER_DEACTIVE = "USER_DEACTIVE";
        public const string USER_DELETE = "USER_DELETE";
        public const string USER_DEPARTMENT = "USER_DEPARTMENT";
        public const string USER_DEPT_NOT_SPECIFIED = "USER_DEPT_NOT_SPECIFIED";
        public const string USER_DETAILS_NOTFOUND = "USER_DETAILS_NOTFOUND";
        public const string USER_DETAILS_UPDATED = "USER_DETAILS_UPDATED";
        public const string USER_EDIT = "USER_EDIT";
        public const string USER_EMAILID = "USER_EMAILID";
        public const string uSER_EMAILID_ALREADYEXISTS = "uSER_EMAILID_ALREADYEXISTS";
        public const string USER_EMPLOYEENO = "USER_EMPLOYEENO";
        /// <summary>
        /// The time keys USER_ENDTIME, USER_STARTTIME, USER_TIMEDURATION, USER_TIMEZONE and
        /// USER_WORKFLOWDURATION sit apart in alphabetical order. WORKFLOW's DATE_TIME, DAYS and
        /// HOURS are in another class and are reached through WORKFLOW.
        /// </summary>
        public const string USER_ENDTIME = "USER_ENDTIME";
        public const string USER_EXIST = "USER_EXIST";
        public const string USER_FIELD = "USER_FIELD";
        public const string USER_FILENAME = "USER_FILENAME";
        /// <summary>
        /// USER_FIRSTTIME and USER_SUBSEQUENTITERATION further down have WORKFLOW counterparts
        /// named FIRST_ITERATION and SUBCEQUENT_ITERATION. All four values differ, so the class
        /// chosen decides which key is passed.
        /// </summary>
        public const string USER_FIRSTTIME = "USER_FIRSTTIME";
        public const string USER_FULLNAME = "USER_FULLNAME";
        public const string USER_INVALIDPWD = "USER_INVALIDPWD";
        public const string USER_LOADUSER_ERROR = "USER_LOADUSER_ERROR";
        public const string USER_LOCKED = "USER_LOCKED";

        /// <summary>
        /// Nine USER_MAIL_ keys form one group between blank lines. A prefix test on "USER_MAIL_"
        /// returns exactly these nine, since no other member of the class begins that way.
        /// </summary>
        public const string USER_MAIL_BELOW_LINK = "USER_MAIL_BELOW_LINK";
        public const string USER_MAIL_HAPPY_ARTWORKING = "USER_MAIL_HAPPY_ARTWORKING";
        public const string USER_MAIL_HELLO = "USER_MAIL_HELLO";
        public const string USER_MAIL_LOGIN = "USER_MAIL_LOGIN";
        public const string USER_MAIL_PASSWORD = "USER_MAIL_PASSWORD";
        public const string USER_MAIL_PLEASE = "USER_MAIL_PLEASE";
        public const string USER_MAIL_REG_CONF = "USER_MAIL_REG_CONF";
        public const string USER_MAIL_URL = "USER_MAIL_URL";
        public const string USER_MAIL_USER_ID = "USER_MAIL_USER_ID";

        public const string USER_MOBILENO = "USER_MOBILENO";
        public const string USER_NEWPASSWORD = "USER_NEWPASSWORD";
        public const string USER_NEWUSER_ADDERROR = "USER_NEWUSER_ADDERROR";
        public const string USER_NEWUSER_SAVEERROR = "USER_NEWUSER_SAVEERROR";
        public const string USER_NOTEXISTS = "USER_NOTEXISTS";
        public const string USER_OFF = "USER_OFF";
        public const string USER_OLDPASSWORD = "USER_OLDPASSWORD";
        public const string USER_ON = "USER_ON";
        public const string USER_PASSWORDCHANGED = "USER_PASSWORDCHANGED";
        public const string USER_REGISTRATION_SUCCESS = "USER_REGISTRATION_SUCCESS";
        public const string USER_REMOVESMARTTAG_ERROR = "USER_REMOVESMARTTAG_ERROR";
        public const string USER_ROLE = "USER_ROLE";
        public const string USER_SATUSDEACTIVE = "USER_SATUSDEACTIVE";
        public const string USER_STARTTIME = "USER_STARTTIME";
        public const string USER_SUBSEQUENTITERATION = "USER_SUBSEQUENTITERATION";
        public const string USER_THEME = "USER_THEME";
        public const string USER_TIMEDURATION = "USER_TIMEDURATION";
        public const string USER_TIMEZONE = "USER_TIMEZONE";
        public const string USER_WELCOME_TO = "USER_WELCOME_TO";
        public const string USER_WHEN = "USER_WHEN";
        public const string USER_WORKFLOW = "USER_WORKFLOW";
        public const string USER_WORKFLOWACTIONS = "USER_WORKFLOWACTIONS";
        public const string USER_WORKFLOWDURATION = "USER_WORKFLOWDURATION";
        public const string USER_WORL_FIRST_MA = "USER_WORL_FIRST_MA";

        /// <summary>
        /// The five USERCHECKLIST_ keys here are ADDED, DELETED, INWORKFLOW, UPDATED and
        /// UPDATEERROR. USERCHECKLIST_ADD_ERROR and USERCHECKLIST_DELETE_ERROR are declared in
        /// WORKFLOW, so reaching both sets takes two class names.
        /// </summary>
        public const string USERCHECKLIST_ADDED = "USERCHECKLIST_ADDED";
        public const string USERCHECKLIST_DELETED = "USERCHECKLIST_DELETED";
        public const string USERCHECKLIST_INWORKFLOW = "USERCHECKLIST_INWORKFLOW";
        public const string USERCHECKLIST_UPDATED = "USERCHECKLIST_UPDATED";
        public const string USERCHECKLIST_UPDATEERROR = "USERCHECKLIST_UPDATEERROR";

        /// <summary>
        /// USERDETAILS_FETCHINGERROR and USEREMAILSTATUS_FETCHINGERROR join
        /// ACCESSCTRL_FETCHINGERROR above. This class also has FETCHINGDATA_ERROR and
        /// FETCHINGRESPONSE_ERROR, where the word leads instead of trailing. A suffix test on
        /// "_FETCHINGERROR" therefore finds the first three but not the last two.
        /// </summary>
        public const string USERDETAILS_FETCHINGERROR = "USERDETAILS_FETCHINGERROR";
        public const string USEREMAILSTATUS_FETCHINGERROR = "USEREMAILSTATUS_FETCHINGERROR";
        public const string USERIDORPWD_INCORRECT = "USERIDORPWD_INCORRECT";
        public const string USERNAME_MSG = "USERNAME_MSG";

        /// <summary>
        /// USERS holds "USERS" and differs from the class name USER, which is not itself a value.
        /// The class can have no member named USER, because C# does not let a member share its
        /// enclosing type's name.
        /// </summary>
        public const string USERS = "USERS";
        public const string USERSETTINGS_CREATION_ERROR = "USERSETTINGS_CREATION_ERROR";
        public const string WEDNESDAY = "WEDNESDAY";
        /// <summary>
        /// The four WF_ keys here are APPROVER, QA, REVIEWER and UPLOADER. The same four words
        /// recur in WORKFLOW as parts of WF_SELECTAPPROVER_MSG, WF_SELECTQA_MSG,
        /// WF_SELECTREVIEWER_MSG, WF_SELECTUPLOADER_MSG and the WF_DURATION_ keys. Those are
        /// separate strings in another class.
        /// </summary>
        public const string WF_APPROVER = "WF_APPROVER";
        public const string WF_QA = "WF_QA";
        public const string WF_REVIEWER = "WF_REVIEWER";
        public const string WF_UPLOADER = "WF_UPLOADER";
        /// <summary>
        /// LINKEXPIRED sits after the WF_ keys instead of in its alphabetical place; the position
        /// has no effect. It is a different string from LINKEXPIORED_MSG and PWD_LINK_EXPIRE.
        /// </summary>
        public const string LINKEXPIRED = "LINKEXPIRED";
    }
    #endregion

    #region Workflow
    /// <summary>
    /// Keys for requests and their activities, status, buttons and links, mail subjects and bodies,
    /// file categories, validation and errors. The class declares VERSION and
    /// COMPARESERVICE_UNAVAILABLE, which DMS also declares with equal text. Code that receives only
    /// the string cannot tell which class supplied it, and the two copies drift apart as soon as
    /// one value is edited.
    /// </summary>
    public class WORKFLOW
    {
        /// <summary>
        /// ACTION_REQUIRED is also the leading text of ACTION_REQUIREDBY and ACTION_REQUIREDVALUE.
        /// A StartsWith("ACTION_REQUIRED") test matches all three, and only equality separates
        /// them.
        /// </summary>
        public const string ACTION_REQUIRED = "ACTION_REQUIRED";
        public const string ACTION_REQUIREDBY = "ACTION_REQUIREDBY";
        public const string ACTION_REQUIREDVALUE = "ACTION_REQUIREDVALUE";
        /// <summary>
        /// Eleven ACTIVITY_ keys run from ACTIVITY_APPROVEPARALLEL to ACTIVITY_UPLOADUPDATE.
        /// Approve and review each come in PARALLEL and SERIAL forms. ACTIVITY_UPLOAD is the
        /// leading text of ACTIVITY_UPLOADUPDATE, so prefix matching on ACTIVITY_UPLOAD takes both.
        /// </summary>
        public const string ACTIVITY_APPROVEPARALLEL = "ACTIVITY_APPROVEPARALLEL";
        public const string ACTIVITY_APPROVESERIAL = "ACTIVITY_APPROVESERIAL";
        public const string ACTIVITY_END = "ACTIVITY_END";
        public const string ACTIVITY_INITIATOR = "ACTIVITY_INITIATOR";
        public const string ACTIVITY_NAME = "ACTIVITY_NAME";
        public const string ACTIVITY_QA = "ACTIVITY_QA";
        public const string ACTIVITY_REVIEWPARALLEL = "ACTIVITY_REVIEWPARALLEL";
        public const string ACTIVITY_REVIEWSERIAL = "ACTIVITY_REVIEWSERIAL";
        public const string ACTIVITY_START = "ACTIVITY_START";
        public const string ACTIVITY_UPLOAD = "ACTIVITY_UPLOAD";
        public const string ACTIVITY_UPLOADUPDATE = "ACTIVITY_UPLOADUPDATE";
        /// <summary>
        /// ACTUAL_END_DATE and ACTUAL_START_DATE are the only ACTUAL_ keys. The other date keys,
        /// EFFECTIVE_DATE, OBSOLETE_DATE and REQUEST_DATE, sit elsewhere in the class.
        /// EFFECTIVE_DATE_APPROVAL begins with the full text of EFFECTIVE_DATE, so only equality
        /// separates those two.
        /// </summary>
        public const string ACTUAL_END_DATE = "ACTUAL_END_DATE";
        public const string ACTUAL_START_DATE = "ACTUAL_START_DATE";
        public const string ADD_FILE = "ADD_FILE";
        /// <summary>
        /// Many keys here end in _FILE, from ADVERTISING_CREATIVES_FILE to VENDOR_PROOF_FILE. A
        /// suffix test on "_FILE" also catches ADD_FILE, ATTACH_FILE, WF_FILE, TOAPPROVE_FILE,
        /// TOREVIEW_FILE and TOUPLOAD_FILE, so it does not isolate one kind of key. DMS has a set
        /// of twenty ABR_..._DOCTYPE keys, but none of their values equals any of these.
        /// </summary>
        public const string ADVERTISING_CREATIVES_FILE = "ADVERTISING_CREATIVES_FILE";
        public const string APPROVED_COPY = "APPROVED_COPY";
        public const string ARTWORK_APPROVAL_REPORT_FILE = "ARTWORK_APPROVAL_REPORT_FILE";
        /// <summary>
        /// Mail keys come in SUB and BODY pairs: ARTWORK_APPROVALBODY with ARTWORK_APPROVALSUB,
        /// ARTWORK_APPROVALQABODY with ARTWORK_APPROVALQASUB, and so on through the FROM, REVIEW,
        /// UPDATE and UPLOAD pairs below. Each of the ten ARTWORK_...SUB keys has a BODY key with
        /// the same stem. Replacing the trailing "SUB" with "BODY" gives the partner; for example,
        /// ARTWORK_REVIEWSUB becomes ARTWORK_REVIEWBODY.
        /// </summary>
        public const string ARTWORK_APPROVALBODY = "ARTWORK_APPROVALBODY";
        public const string ARTWORK_APPROVALQABODY = "ARTWORK_APPROVALQABODY";
        public const string ARTWORK_APPROVALQASUB = "ARTWORK_APPROVALQASUB";
        public const string ARTWORK_APPROVALSUB = "ARTWORK_APPROVALSUB";
        public const string ARTWORK_FILE = "ARTWORK_FILE";

        /// <summary>
        /// After APPROVER, QA, REVIEW and UPDATE, the ARTWORK_FROM keys end in TOINITBODY or
        /// TOINITSUB. After UPLOADER they end in INITBODY and INITSUB. Building the name as
        /// "ARTWORK_FROM" + word + "TOINITSUB" works for the first four but gives
        /// ARTWORK_FROMUPLOADERTOINITSUB for the last, which matches no member.
        /// </summary>
        public const string ARTWORK_FROMAPPROVERTOINITBODY = "ARTWORK_FROMAPPROVERTOINITBODY";
        public const string ARTWORK_FROMAPPROVERTOINITSUB = "ARTWORK_FROMAPPROVERTOINITSUB";
        public const string ARTWORK_FROMQATOINITBODY = "ARTWORK_FROMQATOINITBODY";
        public const string ARTWORK_FROMQATOINITSUB = "ARTWORK_FROMQATOINITSUB";
        public const string ARTWORK_FROMREVIEWTOINITBODY = "ARTWORK_FROMREVIEWTOINITBODY";
        public const string ARTWORK_FROMREVIEWTOINITSUB = "ARTWORK_FROMREVIEWTOINITSUB";
        public const string ARTWORK_FROMUPDATETOINITBODY = "ARTWORK_FROMUPDATETOINITBODY";
        public const string ARTWORK_FROMUPDATETOINITSUB = "ARTWORK_FROMUPDATETOINITSUB";
        public const string ARTWORK_FROMUPLOADERINITBODY = "ARTWORK_FROMUPLOADERINITBODY";
        public const string ARTWORK_FROMUPLOADERINITSUB = "ARTWORK_FROMUPLOADERINITSUB";
        public const string ARTWORK_REVIEWBODY = "ARTWORK_REVIEWBODY";
        public const string ARTWORK_REVIEWSUB = "ARTWORK_REVIEWSUB";
        public const string ARTWORK_UPDATEBODY = "ARTWORK_UPDATEBODY";
        public const string ARTWORK_UPDATESUB = "ARTWORK_UPDATESUB";
        public const string ARTWORK_UPLOADBODY = "ARTWORK_UPLOADBODY";
        public const string ARTWORK_UPLOADSUB = "ARTWORK_UPLOADSUB";
        public const string ARTWORK_WORKFLOW = "ARTWORK_WORKFLOW";
        /// <summary>
        /// ARTWORKCODE_NAME is one of several keys ending in _NAME, along with BRAND_NAME,
        /// CATEGORY_NAME, DOCTYPE_NAME, PACKSIZE_NAME, PACKTYPE_NAME, PROJECT_NAME, SKU_NAME and
        /// SUPPLYSTATUS_NAME. ACTIVITY_NAME and PARTICIPANT_NAME end the same way, so a suffix test
        /// on "_NAME" takes them too. DMS holds SMTAG_ keys with related stems, such as SMTAG_BRAND
        /// and SMTAG_SKUNAME, whose values are different.
        /// </summary>
        public const string ARTWORKCODE_NAME = "ARTWORKCODE_NAME";
        public const string ARTWORKFILE_UNDEFINED = "ARTWORKFILE_UNDEFINED";
        public const string ARTWORKFILE_UPDATE_ERROR = "ARTWORKFILE_UPDATE_ERROR";
        /// <summary>
        /// Repository keys use several stems: ARTWORKREP_ for the three keys here,
        /// ARTWORKREPSITORYDETAILS_NOTSET and WFREPSITORYDETAILS_NOTSET, and
        /// WF_REPOSITORY_NOTDEFINED and WF_SAME_SMTAG_REPOSITORY. Each stem is part of its value as
        /// written, so a Contains("REPOSITORY") search finds only the last two.
        /// </summary>
        public const string ARTWORKREP_ADDFILE_ERROR = "ARTWORKREP_ADDFILE_ERROR";
        public const string ARTWORKREP_SETFOLDER_ERROR = "ARTWORKREP_SETFOLDER_ERROR";
        public const string ARTWORKREP_UPDATEFILE_ERROR = "ARTWORKREP_UPDATEFILE_ERROR";
        public const string ARTWORKREPSITORYDETAILS_NOTSET = "ARTWORKREPSITORYDETAILS_NOTSET";
        public const string ATTACH_FILE = "ATTACH_FILE";
        public const string BACKEND_FILE = "BACKEND_FILE";
        public const string BARCODE_FILE = "BARCODE_FILE";
        /// <summary>
        /// BARCODE_VERSIONINVALID and COMPARE_VERSIONINVALID share a suffix.
        /// WF_INVALID_VERSION_FILE and WF_NEXT_HIGHERVERSION use other word orders, so version keys
        /// cannot be gathered by one suffix.
        /// </summary>
        public const string BARCODE_VERSIONINVALID = "BARCODE_VERSIONINVALID";
        /// <summary>
        /// Three keys in this class end in SERVICE_UNAVAILABLE: BARCODESERVICE_UNAVAILABLE,
        /// BRAILLESERVICE_UNAVAILABLE and COMPARESERVICE_UNAVAILABLE. DMS repeats only the last,
        /// with the same text, and adds CONTENTREVIEW_UNAVAILABLE under a different pattern.
        /// </summary>
        public const string BARCODESERVICE_UNAVAILABLE = "BARCODESERVICE_UNAVAILABLE";
        public const string BOUNDINGBOX_FILE = "BOUNDINGBOX_FILE";
        public const string BRAILLESERVICE_UNAVAILABLE = "BRAILLESERVICE_UNAVAILABLE";
        public const string BRAND_IMAGES_FILE = "BRAND_IMAGES_FILE";
        public const string BRAND_NAME = "BRAND_NAME";
        /// <summary>
        /// Eight BTN_ keys run from BTN_APPROVE to BTN_SUBMIT. The five LINK_ keys further down
        /// reuse BTN_ suffixes: APPROVE, REJECT, REVIEWED, SEND_FOR_UPDATE and SUBMIT. Replacing
        /// "BTN_" with "LINK_" gives a declared key for those five. For BTN_HOLD, BTN_INITIATE and
        /// BTN_SEND_FOR_REVIEW it gives a string that no member holds.
        /// </summary>
        public const string BTN_APPROVE = "BTN_APPROVE";
        public const string BTN_HOLD = "BTN_HOLD";
        public const string BTN_INITIATE = "BTN_INITIATE";
        public const string BTN_REJECT = "BTN_REJECT";
        public const string BTN_REVIEWED = "BTN_REVIEWED";
        public const string BTN_SEND_FOR_REVIEW = "BTN_SEND_FOR_REVIEW";
        public const string BTN_SEND_FOR_UPDATE = "BTN_SEND_FOR_UPDATE";
        public const string BTN_SUBMIT = "BTN_SUBMIT";
        public const string CANNOT_ADD_MULTIPLE_FILE = "CANNOT_ADD_MULTIPLE_FILE";
        public const string CATEGORY_NAME = "CATEGORY_NAME";
        public const string CLICK_HERE = "CLICK_HERE";
        public const string COLORS_FILE = "COLORS_FILE";
        public const string COMMENTS = "COMMENTS";
        public const string COMPARE_MSG = "COMPARE_MSG";
        public const string COMPARE_VERSION = "COMPARE_VERSION";
        public const string COMPARE_VERSIONINVALID = "COMPARE_VERSIONINVALID";
        /// <summary>
        /// Holds exactly the text of DMS.COMPARESERVICE_UNAVAILABLE. Either member can be used
        /// where only the string matters, but a change to one value leaves the other as it was.
        /// </summary>
        public const string COMPARESERVICE_UNAVAILABLE = "COMPARESERVICE_UNAVAILABLE";
        public const string COMPLETEPARTICIPANT_ERROR = "COMPLETEPARTICIPANT_ERROR";
        public const string COMPONENT_TYPE = "COMPONENT_TYPE";
        public const string CONSUMER_MARKET_FILE = "CONSUMER_MARKET_FILE";
        public const string CONSUMER_OFFERS_FILE = "CONSUMER_OFFERS_FILE";
        /// <summary>
        /// Workflow-creation keys are spread by their first word: CREATEWORKFLOW_ERROR,
        /// CREATING_WFFOLDER_ERROR, WF_CREATE_ERROR, WF_CREATEDSUCCESS, WF_NOTCREATED and
        /// WORKFLOW_CREATENEW. Each holds its own value.
        /// </summary>
        public const string CREATEWORKFLOW_ERROR = "CREATEWORKFLOW_ERROR";
        public const string CREATING_WFFOLDER_ERROR = "CREATING_WFFOLDER_ERROR";
        /// <summary>
        /// CURRENT_STATUS is the bare form. The eight keys after it append a word with no
        /// separator, for example CURRENT_STATUSAPPROVE. A caller can form any of them as
        /// CURRENT_STATUS + word, for APPROVE, CLARIFICATION, COMPLETED, QA, REVIEW, TERMINATED,
        /// UPLOAD and UPLOADUPDATE; any other word gives a string that matches no member.
        /// StartsWith(CURRENT_STATUS) matches all nine.
        /// </summary>
        public const string CURRENT_STATUS = "CURRENT_STATUS";
        public const string CURRENT_STATUSAPPROVE = "CURRENT_STATUSAPPROVE";
        public const string CURRENT_STATUSCLARIFICATION = "CURRENT_STATUSCLARIFICATION";
        public const string CURRENT_STATUSCOMPLETED = "CURRENT_STATUSCOMPLETED";
        public const string CURRENT_STATUSQA = "CURRENT_STATUSQA";
        public const string CURRENT_STATUSREVIEW = "CURRENT_STATUSREVIEW";
        public const string CURRENT_STATUSTERMINATED = "CURRENT_STATUSTERMINATED";
        public const string CURRENT_STATUSUPLOAD = "CURRENT_STATUSUPLOAD";
        public const string CURRENT_STATUSUPLOADUPDATE = "CURRENT_STATUSUPLOADUPDATE";
        public const string DATE_TIME = "DATE_TIME";
        public const string DAYS = "DAYS";
        public const string DEAR_USER = "DEAR_USER";
        public const string DELETINGFILE_ERROR = "DELETINGFILE_ERROR";
        public const string DIGITAL_ASSETS_FILE = "DIGITAL_ASSETS_FILE";
        public const string DISC = "DISC";
        public const string DOCTYPE_NAME = "DOCTYPE_NAME";
        public const string DOCUMENT_TYPE = "DOCUMENT_TYPE";
        public const string EFFECTIVE_DATE = "EFFECTIVE_DATE";
        public const string EFFECTIVE_DATE_APPROVAL = "EFFECTIVE_DATE_APPROVAL";
        public const string EMAILNOTIFICATION = "EMAILNOTIFICATION";
        public const string EMBEDDEDIMAGE_FILE = "EMBEDDEDIMAGE_FILE";
        /// <summary>
        /// FILE_DELETEERROR, FILE_UPDATE_ERROR and FILE_PUBLISH_ERROR have near-namesakes in DMS:
        /// FILE_UNABLETODELETE, FILE_UPDATEERROR, FILEUPDATE_ERROR and FILE_PUBLISHERROR. This
        /// class also has DELETINGFILE_ERROR. None of these values equals another, so each use must
        /// name the member it means.
        /// </summary>
        public const string FILE_DELETEERROR = "FILE_DELETEERROR";
        public const string FILE_MOVEMENT_CREATINGERROR = "FILE_MOVEMENT_CREATINGERROR";
        public const string FILE_NOTAVAILABLE_UNLOCK = "FILE_NOTAVAILABLE_UNLOCK";
        public const string FILE_PUBLISH_ERROR = "FILE_PUBLISH_ERROR";
        /// <summary>
        /// The four FILE_TO_BE_..._BY keys differ only in their middle word. Code that builds one
        /// must use that word exactly as each identifier spells it.
        /// </summary>
        public const string FILE_TO_BE_APPROVED_BY = "FILE_TO_BE_APPROVED_BY";
        public const string FILE_TO_BE_ASSURERED_BY = "FILE_TO_BE_ASSURERED_BY";
        public const string FILE_TO_BE_REVIEWED_BY = "FILE_TO_BE_REVIEWED_BY";
        public const string FILE_TO_BE_UPLODED_BY = "FILE_TO_BE_UPLODED_BY";
        public const string FILE_UPDATE_ERROR = "FILE_UPDATE_ERROR";
        public const string FILEATTACH_PARSING_ERROR = "FILEATTACH_PARSING_ERROR";
        public const string FILECHECKIN_ERROR = "FILECHECKIN_ERROR";
        public const string FILEEXTENSION_ERROR = "FILEEXTENSION_ERROR";
        public const string FILELOAD_UNLOCK_ERROR = "FILELOAD_UNLOCK_ERROR";
        public const string FILES = "FILES";
        public const string FIRST_ITERATION = "FIRST_ITERATION";
        public const string FONTS_FILE = "FONTS_FILE";
        /// <summary>
        /// DEAR_USER, CLICK_HERE, FREE_TOCONTACT, FURTHER_HELP and MANAGEARTWORKS_TEAM are short
        /// keys. CLICK_HERE differs from USER.PWD_CLICK_HERE, and MANAGEARTWORKS_TEAM differs from
        /// DMS.MANAGEARTWORK_TEAM by one letter, so each class keeps its own value.
        /// </summary>
        public const string FREE_TOCONTACT = "FREE_TOCONTACT";
        public const string FROM = "FROM";
        public const string FURTHER_HELP = "FURTHER_HELP";
        public const string HISTORY = "HISTORY";
        public const string HOURS = "HOURS";
        /// <summary>
        /// Access-denied keys end in _ACCESSDENIED both here (INITIATE_, UPDATE_ and
        /// WORKFLOW_SUBMIT_) and in DMS (FILEDELETE_ and FILEVERSION_). DMS.ACCESS_DENIED has an
        /// underscore inside, so a suffix test on "_ACCESSDENIED" misses it.
        /// </summary>
        public const string INITIATE_ACCESSDENIED = "INITIATE_ACCESSDENIED";
        public const string INITIATE_REQUEST = "INITIATE_REQUEST";
        public const string KEY_LINE_DRAWING_FILE = "KEY_LINE_DRAWING_FILE";
        public const string LAYERS_FILE = "LAYERS_FILE";
        public const string LINK_APPROVE = "LINK_APPROVE";
        public const string LINK_REJECT = "LINK_REJECT";
        public const string LINK_REVIEWED = "LINK_REVIEWED";
        public const string LINK_SEND_FOR_UPDATE = "LINK_SEND_FOR_UPDATE";
        public const string LINK_SUBMIT = "LINK_SUBMIT";
        public const string LOGOS_FILE = "LOGOS_FILE";
        public const string MANAGEARTWORKS_TEAM = "MANAGEARTWORKS_TEAM";
        public const string MANDATORYFIELDS_VALIDATION = "MANDATORYFIELDS_VALIDATION";
        public const string MARKETING_PROGRAMS_FILE = "MARKETING_PROGRAMS_FILE";
        public const string MOCK_FILE = "MOCK_FILE";
        public const string MORE_TAGS = "MORE_TAGS";
        public const string NEW_ARTWORK = "NEW_ARTWORK";
        public const string NEWREQUEST_UPDATEKEYFILE_ERROR = "NEWREQUEST_UPDATEKEYFILE_ERROR";
        /// <summary>
        /// NOFILE_FOUND here and NO_FILEFOUND in DMS differ only in where the underscore falls. DMS
        /// also has FILE_NOTEXISTS and FILENOT_EXITS, and all four are separate strings.
        /// </summary>
        public const string NOFILE_FOUND = "NOFILE_FOUND";

        public const string OBSOLETE_DATE = "OBSOLETE_DATE";
        public const string OBSOLETE_REFERENCE_FILE = "OBSOLETE_REFERENCE_FILE";
        public const string OPEN_IN_VIEWER = "OPEN_IN_VIEWER";
        public const string OPEN_IN_WORKFLOW_FORM = "OPEN_IN_WORKFLOW_FORM";
        /// <summary>
        /// OTHER_FILE and OTHERS_FILE are two different values one line apart. WF_OTHERS and
        /// DMS.ABR_OTHERS_DOCTYPE are two more, so the choice between them is by exact name only.
        /// </summary>
        public const string OTHER_FILE = "OTHER_FILE";
        public const string OTHERS_FILE = "OTHERS_FILE";
        public const string PACKAGING_ARTWORK_TEMPLATES_FILE = "PACKAGING_ARTWORK_TEMPLATES_FILE";
        public const string PACKAGING_PHOTOGRAPHY_FILE = "PACKAGING_PHOTOGRAPHY_FILE";
        public const string PACKSIZE_NAME = "PACKSIZE_NAME";
        public const string PACKTYPE_NAME = "PACKTYPE_NAME";
        public const string PARENTFILE_LOADERROR = "PARENTFILE_LOADERROR";
        public const string PARTICIPANT_NAME = "PARTICIPANT_NAME";
        public const string POS_ARTWORK_TEMPLATES_FILE = "POS_ARTWORK_TEMPLATES_FILE";
        public const string POSTAPPROVALACTIONS = "POSTAPPROVALACTIONS";
        public const string PR_MATERIAL_FILE = "PR_MATERIAL_FILE";
        public const string PRINTER_FILE = "PRINTER_FILE";
        /// <summary>
        /// Six PROCESS_ keys cover COMPLETED, DELAYED, INPROGRESS, ONTIME, NOTYETINITIATED and
        /// TERMINATED. NOTYETINITIATED follows ONTIME out of alphabetical order, which has no
        /// effect. WORKFLOW_PROCESS_COMPLETED and WF_PROCCESSCOMPLETED are separate keys outside
        /// this prefix.
        /// </summary>
        public const string PROCESS_COMPLETED = "PROCESS_COMPLETED";
        public const string PROCESS_DELAYED = "PROCESS_DELAYED";
        public const string PROCESS_INPROGRESS = "PROCESS_INPROGRESS";
        public const string PROCESS_ONTIME = "PROCESS_ONTIME";
        public const string PROCESS_NOTYETINITIATED = "PROCESS_NOTYETINITIATED";
        public const string PROCESS_TERMINATED = "PROCESS_TERMINATED";
        public const string PRODUCT = "PRODUCT";
        public const string PROJECT_NAME = "PROJECT_NAME";
        public const string PROOF_APPROVAL_REPORT_FILE = "PROOF_APPROVAL_REPORT_FILE";
        public const string REFERENCE_FILE = "REFERENCE_FILE";
        /// <summary>
        /// RELEASE_OPTION is the leading text of RELEASE_OPTION_CHOISE, so a StartsWith test takes
        /// both. WF_ALERTRELEASEOPTION runs the words together and matches neither.
        /// </summary>
        public const string RELEASE_OPTION = "RELEASE_OPTION";
        public const string RELEASE_OPTION_CHOISE = "RELEASE_OPTION_CHOISE";
        /// <summary>
        /// REQUEST_BY, REQUEST_DATE, REQUEST_INFO and REQUEST_NUMBER share a prefix. Several
        /// related keys are separate: WF_REQUESTNUMBER, WF_AlERTREQUESTNUMBER and
        /// WFDETAIL_REQNUMBER_FETCHINGERROR here, and WORKFLOW_REQUESTNUMBER_INVALID and
        /// REPORT_REQUEST_NUMBER in DMS. WF_AlERTREQUESTNUMBER keeps a lower-case l in its value,
        /// so an ordinal comparison with an all-capital spelling does not match it.
        /// </summary>
        public const string REQUEST_BY = "REQUEST_BY";
        public const string REQUEST_DATE = "REQUEST_DATE";
        public const string REQUEST_INFO = "REQUEST_INFO";
        public const string REQUEST_NUMBER = "REQUEST_NUMBER";
        public const string SELECT_ALL = "SELECT_ALL";
        public const string SELECTION_POPUP = "SELECTION_POPUP";
        public const string SIGNAGE_ARTWORK_TEMPLATES_FILE = "SIGNAGE_ARTWORK_TEMPLATES_FILE";

        public const string SKU_NAME = "SKU_NAME";
        /// <summary>
        /// SMART_TAGS, MORE_TAGS and the SMTAG_ keys that follow are this class's tag keys. DMS
        /// holds MORETAGS, ADD_MORETAGS and UPLOAD_MORETAGS, which differ from MORE_TAGS, and USER
        /// holds its own SMARTTAG_ and SMTAG_ keys.
        /// </summary>
        public const string SMART_TAGS = "SMART_TAGS";
        public const string SMTAG_MATCHING = "SMTAG_MATCHING";
        public const string SMTAG_PARSINGERROR = "SMTAG_PARSINGERROR";
        public const string SMTAG_UPDATE_NOACCESS = "SMTAG_UPDATE_NOACCESS";
        public const string SMTAGDATA_WPRKFLOW_INVALID = "SMTAGDATA_WPRKFLOW_INVALID";
        public const string SOURCE_FILE = "SOURCE_FILE";
        public const string SPECIFICATION_FILE = "SPECIFICATION_FILE";
        public const string STATUS = "STATUS";
        public const string STYLE_GUIDES_FILE = "STYLE_GUIDES_FILE";
        public const string SUBCEQUENT_ITERATION = "SUBCEQUENT_ITERATION";
        public const string SUPPLYSTATUS_NAME = "SUPPLYSTATUS_NAME";
        public const string TERMINATING_WORKFLOW_ERROR = "TERMINATING_WORKFLOW_ERROR";


        /// <summary>
        /// TOAPPROVE_FILE, TOREVIEW_FILE and TOUPLOAD_FILE sit beside TOAPPROVER_COMMENTS and
        /// TOREVIEW_COMMENTS. TOFINAL_APPROVAL, TOVIEW_ARTWORK and TOVIEW_FINAL_APPROVAL_COMMENTS
        /// complete the TO run. All of these differ from WF_TOAPPROVE and WF_TOREVIEW below, which
        /// carry WF_ in their values.
        /// </summary>
        public const string TOAPPROVE_FILE = "TOAPPROVE_FILE";
        public const string TOAPPROVER_COMMENTS = "TOAPPROVER_COMMENTS";
        public const string TOFINAL_APPROVAL = "TOFINAL_APPROVAL";
        public const string TOREVIEW_COMMENTS = "TOREVIEW_COMMENTS";
        public const string TOREVIEW_FILE = "TOREVIEW_FILE";
        public const string TOUPLOAD_FILE = "TOUPLOAD_FILE";
        public const string TOVIEW_ARTWORK = "TOVIEW_ARTWORK";
        public const string TOVIEW_FINAL_APPROVAL_COMMENTS = "TOVIEW_FINAL_APPROVAL_COMMENTS";
        public const string TRANSITIONID_INVALID = "TRANSITIONID_INVALID";
        public const string TYPE = "TYPE";
        public const string UPDATE_ACCESSDENIED = "UPDATE_ACCESSDENIED";
        /// <summary>
        /// USER_GROUP_INVALID is declared in WORKFLOW, not in USER, despite its USER_ prefix. A
        /// reference written as USER.USER_GROUP_INVALID does not compile; it has to go through
        /// WORKFLOW.
        /// </summary>
        public const string USER_GROUP_INVALID = "USER_GROUP_INVALID";
        public const string USERCHECKLIST_ADD_ERROR = "USERCHECKLIST_ADD_ERROR";
        public const string USERCHECKLIST_DELETE_ERROR = "USERCHECKLIST_DELETE_ERROR";
        public const string VENDOR_PROOF_FILE = "VENDOR_PROOF_FILE";
        /// <summary>
        /// Equal in text to DMS.VERSION. The two members are separate declarations, so editing one
        /// leaves the other holding "VERSION".
        /// </summary>
        public const string VERSION = "VERSION";
        public const string VIEW_WORKFLOW = "VIEW_WORKFLOW";
        public const string VIEWWORKFLOW_ERROR = "VIEWWORKFLOW_ERROR";
        /// <summary>
        /// The WF_ run below holds over a hundred keys. USER declares four more WF_ keys and DMS
        /// one, WF_PACKAGEID_INVALID, so a WF_ prefix says nothing about which class a key lives
        /// in.
        /// </summary>
        public const string WF_ACTIONDONE = "WF_ACTIONDONE";
        /// <summary>
        /// The alert keys do not share one prefix. WF_ALERT_DO_PROCEED and
        /// WF_ALERT_MD_SAME_COMBINATION put an underscore after ALERT, WF_ALERTRELEASEOPTION does
        /// not, and WF_AlERTREQUESTNUMBER is in mixed case. An ordinal StartsWith("WF_ALERT") test
        /// takes the first three and misses the fourth.
        /// </summary>
        public const string WF_ALERT_DO_PROCEED = "WF_ALERT_DO_PROCEED";


        public const string WF_ALERT_MD_SAME_COMBINATION = "WF_ALERT_MD_SAME_COMBINATION";
        public const string WF_ALERTRELEASEOPTION = "WF_ALERTRELEASEOPTION";
        public const string WF_AlERTREQUESTNUMBER = "WF_AlERTREQUESTNUMBER";
        public const string WF_ALLWORKFLOW = "WF_ALLWORKFLOW";
        /// <summary>
        /// WF_APPROVERSNOTDEFINED, WF_REVIEWERSNOTDEFINED and WF_UPLOADERSNOTDEFINED use a plural
        /// stem, while WF_QANOTDEFINED does not. A name built as "WF_" + kind + "SNOTDEFINED" works
        /// for three kinds but gives WF_QASNOTDEFINED for QA, which no member holds.
        /// </summary>
        public const string WF_APPROVERSNOTDEFINED = "WF_APPROVERSNOTDEFINED";
        public const string WF_ARTWORK_FILE_VALIDATION = "WF_ARTWORK_FILE_VALIDATION";
        public const string WF_CANNOTINITIALIZE_ERROR = "WF_CANNOTINITIALIZE_ERROR";
        /// <summary>
        /// WF_CHECKLIST_YES, WF_CHECKLIST_NO and WF_CHECKLIST_NA are the only WF_CHECKLIST_ keys.
        /// Any answer word other than those three has no key of this form.
        /// </summary>
        public const string WF_CHECKLIST_NA = "WF_CHECKLIST_NA";
        public const string WF_CHECKLIST_NO = "WF_CHECKLIST_NO";
        public const string WF_CHECKLIST_YES = "WF_CHECKLIST_YES";
        public const string WF_COMPLETED = "WF_COMPLETED";
        public const string WF_CREATE_ERROR = "WF_CREATE_ERROR";
        public const string WF_CREATEDSUCCESS = "WF_CREATEDSUCCESS";
        public const string WF_DEFINITIONNOTFOUND_ERROR = "WF_DEFINITIONNOTFOUND_ERROR";
        /// <summary>
        /// Not-defined keys take several shapes in this class: WF_NOTDEFINED, WORKFLOW_NOTDEFINED,
        /// WF_DETAILS_NOTDEFINED, WF_INBOXITEMNOTDEFINED, WF_KEYFILETYPENOTDEFINED,
        /// WF_USERNOTDEFINED, WF_TAGSNOTDEFINED and the four participant forms.
        /// EndsWith("NOTDEFINED") collects all of them. Only three have an underscore directly
        /// before NOTDEFINED.
        /// </summary>
        public const string WF_DETAILS_NOTDEFINED = "WF_DETAILS_NOTDEFINED";
        public const string WF_DETAILS_PARSINGERROR = "WF_DETAILS_PARSINGERROR";
        public const string WF_DOCTYPE_NOT_LINKFILE = "WF_DOCTYPE_NOT_LINKFILE";
        /// <summary>
        /// The duration keys form NAN_ and NULL_ sets for APPROVER, QA, REVIEWER and UPLOADER, plus
        /// the bare WF_DURATION_NULL. "WF_DURATION_" + "NAN_" or "NULL_" + kind gives a declared
        /// key for each of those four kinds. WF_DURATION_NULL is the leading text of the four NULL_
        /// forms, so only equality picks it out.
        /// </summary>
        public const string WF_DURATION_NAN_APPROVER = "WF_DURATION_NAN_APPROVER";
        public const string WF_DURATION_NAN_QA = "WF_DURATION_NAN_QA";
        public const string WF_DURATION_NAN_REVIEWER = "WF_DURATION_NAN_REVIEWER";
        public const string WF_DURATION_NAN_UPLOADER = "WF_DURATION_NAN_UPLOADER";
        public const string WF_DURATION_NULL = "WF_DURATION_NULL";
        public const string WF_DURATION_NULL_APPROVER = "WF_DURATION_NULL_APPROVER";
        public const string WF_DURATION_NULL_QA = "WF_DURATION_NULL_QA";
        public const string WF_DURATION_NULL_REVIEWER = "WF_DURATION_NULL_REVIEWER";
        public const string WF_DURATION_NULL_UPLOADER = "WF_DURATION_NULL_UPLOADER";
        public const string WF_EMAILTEMPLATE_HELPLINK = "WF_EMAILTEMPLATE_HELPLINK";
        public const string WF_ERROR_FILE_ATTACH = "WF_ERROR_FILE_ATTACH";
        public const string WF_ERROR_FILE_DETAILS = "WF_ERROR_FILE_DETAILS";
        public const string WF_ERROR_FILE_TERMINATING = "WF_ERROR_FILE_TERMINATING";
        public const string WF_ERRORMETEDATACHECK = "WF_ERRORMETEDATACHECK";
        public const string WF_EXSISTNG = "WF_EXSISTNG";

        public const string WF_FETCHINGOBJECT_ERROR = "WF_FETCHINGOBJECT_ERROR";
        /// <summary>
        /// WF_FILE is the leading text of five other keys, WF_FILEATTACHERROR through
        /// WF_FILESTODELETEMSG, so only equality picks it out. Attach errors also appear as
        /// WF_ERROR_FILE_ATTACH and FILEATTACH_PARSING_ERROR, each a distinct value.
        /// </summary>
        public const string WF_FILE = "WF_FILE";
        public const string WF_FILEATTACHERROR = "WF_FILEATTACHERROR";
        public const string WF_FILEATTACHMENT_MSG = "WF_FILEATTACHMENT_MSG";
        public const string WF_FILENOTATTACHED_MSG = "WF_FILENOTATTACHED_MSG";
        public const string WF_FILEREVISION_ADDED = "WF_FILEREVISION_ADDED";
        public const string WF_FILESTODELETEMSG = "WF_FILESTODELETEMSG";
        /// <summary>
        /// Inbox keys here are WF_INBOXDETAILS_FETCHINGERROR, WF_INBOXITEMNOTDEFINED,
        /// WF_INBOXNOTFOUND, WF_USERINBOX_FETCHINGERROR and WF_USERINBOXINIT_ERROR. DMS adds
        /// WORKFLOW_INBOXTYPE_INVALID, so both the class and the exact name are needed to reach
        /// one.
        /// </summary>
        public const string WF_INBOXDETAILS_FETCHINGERROR = "WF_INBOXDETAILS_FETCHINGERROR";
        public const string WF_INBOXITEMNOTDEFINED = "WF_INBOXITEMNOTDEFINED";
        public const string WF_INBOXNOTFOUND = "WF_INBOXNOTFOUND";
        public const string WF_INVALID_VERSION_FILE = "WF_INVALID_VERSION_FILE";
        /// <summary>
        /// Four WF_KEYFILE keys appear here. WF_KEYFILE_ is the leading text of NOT_ATTACHED and
        /// REQUIRED, and WF_KEYFILETYPE is the leading text of TYPENOTDEFINED and TYPENOTFOUND.
        /// WF_SELECT_KEYFILE and NEWREQUEST_UPDATEKEYFILE_ERROR hold the same word in other
        /// positions.
        /// </summary>
        public const string WF_KEYFILE_NOT_ATTACHED = "WF_KEYFILE_NOT_ATTACHED";
        public const string WF_KEYFILE_REQUIRED = "WF_KEYFILE_REQUIRED";
        public const string WF_KEYFILETYPENOTDEFINED = "WF_KEYFILETYPENOTDEFINED";
        public const string WF_KEYFILETYPENOTFOUND = "WF_KEYFILETYPENOTFOUND";
        public const string WF_LINK_FILE_REMOVED = "WF_LINK_FILE_REMOVED";
        /// <summary>
        /// WF_NEW is the leading text of WF_NEWARTWORKFILE and WF_NEWREQUEST_PROCESSINGERROR, so a
        /// StartsWith test takes all three. NEW_ARTWORK above is a separate key.
        /// </summary>
        public const string WF_NEW = "WF_NEW";
        public const string WF_NEWARTWORKFILE = "WF_NEWARTWORKFILE";
        public const string WF_NEWREQUEST_PROCESSINGERROR = "WF_NEWREQUEST_PROCESSINGERROR";
        public const string WF_NEXT_HIGHERVERSION = "WF_NEXT_HIGHERVERSION";
        public const string WF_NOTCREATED = "WF_NOTCREATED";
        public const string WF_NOTDEFINED = "WF_NOTDEFINED";
        public const string WF_OBSOLETE_CNT_EFFEC_DATE = "WF_OBSOLETE_CNT_EFFEC_DATE";
        public const string WF_OFTHE = "WF_OFTHE";
        public const string WF_OK = "WF_OK";
        /// <summary>
        /// WF_ONLYPDFFILESMSG here and DMS.ONLY_PDFFILES are two separate strings.
        /// </summary>
        public const string WF_ONLYPDFFILESMSG = "WF_ONLYPDFFILESMSG";
        public const string WF_OTHERS = "WF_OTHERS";
        public const string WF_PROCCESSCOMPLETED = "WF_PROCCESSCOMPLETED";
        public const string WF_QANOTDEFINED = "WF_QANOTDEFINED";
        public const string WF_REPOSITORY_NOTDEFINED = "WF_REPOSITORY_NOTDEFINED";
        /// <summary>
        /// WF_REQUESTCOMPLETED and WF_REQUESTINPROGRESS are separate from PROCESS_COMPLETED and
        /// PROCESS_INPROGRESS above. A caller switching between the two sets changes the key it
        /// passes.
        /// </summary>
        public const string WF_REQUESTCOMPLETED = "WF_REQUESTCOMPLETED";
        public const string WF_REQUESTINPROGRESS = "WF_REQUESTINPROGRESS";
        public const string WF_REQUESTNUMBER = "WF_REQUESTNUMBER";
        public const string WF_REQUESTPROCESSING_ERROR = "WF_REQUESTPROCESSING_ERROR";
        public const string WF_REVIEWERSNOTDEFINED = "WF_REVIEWERSNOTDEFINED";
        public const string WF_REVISION = "WF_REVISION";
        public const string WF_SAME_SMTAG_REPOSITORY = "WF_SAME_SMTAG_REPOSITORY";
        public const string WF_SELECT_KEYFILE = "WF_SELECT_KEYFILE";
        public const string WF_SELECT_USER = "WF_SELECT_USER";
        /// <summary>
        /// WF_SELECTAPPROVER_MSG, WF_SELECTQA_MSG, WF_SELECTREVIEWER_MSG and WF_SELECTUPLOADER_MSG
        /// follow one pattern, "WF_SELECT" + kind + "_MSG", using the singular words APPROVER, QA,
        /// REVIEWER and UPLOADER. WF_SELECT_USER and WF_SELECT_KEYFILE have an underscore after
        /// SELECT and fall outside that pattern.
        /// </summary>
        public const string WF_SELECTAPPROVER_MSG = "WF_SELECTAPPROVER_MSG";
        public const string WF_SELECTQA_MSG = "WF_SELECTQA_MSG";
        public const string WF_SELECTREVIEWER_MSG = "WF_SELECTREVIEWER_MSG";
        public const string WF_SELECTUPLOADER_MSG = "WF_SELECTUPLOADER_MSG";
        /// <summary>
        /// WF_SUBMITERROR and WF_SUBMITTEDSUCCESS are declared here. WORKFLOW_SUBMITTED,
        /// WORKFLOW_SUBMIT_ACCESSDENIED and WORKFLOWSUBMITTED_ALREADY come below. The last differs
        /// from WORKFLOW_SUBMITTED in where the underscore falls.
        /// </summary>
        public const string WF_SUBMITERROR = "WF_SUBMITERROR";
        public const string WF_SUBMITTEDSUCCESS = "WF_SUBMITTEDSUCCESS";
        public const string WF_TAGSNOTDEFINED = "WF_TAGSNOTDEFINED";
        public const string WF_TEMPLATE_FETCHINGERROR = "WF_TEMPLATE_FETCHINGERROR";
        public const string WF_TEMPLATE_GETERROR = "WF_TEMPLATE_GETERROR";
        /// <summary>
        /// WF_TERMINATE is the leading text of WF_TERMINATEDSUCCESS and WF_TERMINATEMSG but not of
        /// WF_TERMINATING_ERROR. TERMINATING_WORKFLOW_ERROR and WF_ERROR_FILE_TERMINATING are two
        /// more keys with the stem, and all hold different text.
        /// </summary>
        public const string WF_TERMINATE = "WF_TERMINATE";
        public const string WF_TERMINATEDSUCCESS = "WF_TERMINATEDSUCCESS";
        public const string WF_TERMINATEMSG = "WF_TERMINATEMSG";
        public const string WF_TERMINATING_ERROR = "WF_TERMINATING_ERROR";
        public const string WF_THERE_IS_AN = "WF_THERE_IS_AN";
        /// <summary>
        /// There are two parallel sets: WF_TO_APPROVE, WF_TO_DOLIST, WF_TO_INITIATE,
        /// WF_TO_QUALITYASSURE, WF_TO_REVIEW and WF_TO_UPLOAD, then WF_TOAPPROVE, WF_TODOLIST,
        /// WF_TOINITIATE, WF_TOQA, WF_TOREVIEW and WF_TOUPLOAD. Removing the underscore after TO
        /// maps five of the first set onto the second. WF_TO_QUALITYASSURE becomes
        /// WF_TOQUALITYASSURE, not WF_TOQA, so that pair needs its own mapping.
        /// </summary>
        public const string WF_TO_APPROVE = "WF_TO_APPROVE";
        public const string WF_TO_DOLIST = "WF_TO_DOLIST";
        public const string WF_TO_INITIATE = "WF_TO_INITIATE";
        public const string WF_TO_QUALITYASSURE = "WF_TO_QUALITYASSURE";
        public const string WF_TO_REVIEW = "WF_TO_REVIEW";
        public const string WF_TO_UPLOAD = "WF_TO_UPLOAD";
        public const string WF_TOAPPROVE = "WF_TOAPPROVE";
        public const string WF_TODOLIST = "WF_TODOLIST";
        public const string WF_TOINITIATE = "WF_TOINITIATE";
        public const string WF_TOQA = "WF_TOQA";
        public const string WF_TOREVIEW = "WF_TOREVIEW";
        public const string WF_TOUPLOAD = "WF_TOUPLOAD";
        public const string WF_UPLOADER_VALID_USER = "WF_UPLOADER_VALID_USER";
        public const string WF_UPLOADERSNOTDEFINED = "WF_UPLOADERSNOTDEFINED";
        public const string WF_USER_REQUIRED = "WF_USER_REQUIRED";
        public const string WF_USERINBOX_FETCHINGERROR = "WF_USERINBOX_FETCHINGERROR";
        public const string WF_USERINBOXINIT_ERROR = "WF_USERINBOXINIT_ERROR";
        public const string WF_USERNOTDEFINED = "WF_USERNOTDEFINED";
        public const string WF_WORKITEM_FETCHINGERROR = "WF_WORKITEM_FETCHINGERROR";
        /// <summary>
        /// WFDETAIL_, WFOBJECT_ and WFREPSITORYDETAILS_ have no underscore after WF.
        /// StartsWith("WF_") skips these three, while StartsWith("WF") takes them together with the
        /// whole WF_ run.
        /// </summary>
        public const string WFDETAIL_REQNUMBER_FETCHINGERROR = "WFDETAIL_REQNUMBER_FETCHINGERROR";
        public const string WFOBJECT_INVALID = "WFOBJECT_INVALID";
        public const string WFREPSITORYDETAILS_NOTSET = "WFREPSITORYDETAILS_NOTSET";
        /// <summary>
        /// The WORKFLOW_ keys share a prefix with the enclosing class name, which is not itself a
        /// value. WORKFLOW.WORKFLOW_VIEW holds "WORKFLOW_VIEW", distinct from VIEW_WORKFLOW above
        /// and from USER.ROLE_VIEW_WORKFLOW. WORKFLOW_NOATTACHEDFILES and WORKFLOW_NOFILES_ATTACHED
        /// are two more distinct values.
        /// </summary>
        public const string WORKFLOW_CREATENEW = "WORKFLOW_CREATENEW";
        public const string WORKFLOW_NOATTACHEDFILES = "WORKFLOW_NOATTACHEDFILES";
        public const string WORKFLOW_NOFILES_ATTACHED = "WORKFLOW_NOFILES_ATTACHED";
        public const string WORKFLOW_NOTDEFINED = "WORKFLOW_NOTDEFINED";
        public const string WORKFLOW_NOTEXISTS = "WORKFLOW_NOTEXISTS";
        public const string WORKFLOW_PROCESS_COMPLETED = "WORKFLOW_PROCESS_COMPLETED";
        public const string WORKFLOW_PROCESSING_ERROR = "WORKFLOW_PROCESSING_ERROR";
        public const string WORKFLOW_SAVE = "WORKFLOW_SAVE";
        public const string WORKFLOW_SUBMIT_ACCESSDENIED = "WORKFLOW_SUBMIT_ACCESSDENIED";
        public const string WORKFLOW_SUBMITTED = "WORKFLOW_SUBMITTED";
        public const string WORKFLOW_VIEW = "WORKFLOW_VIEW";
        /// <summary>
        /// WORKFLOWDETAILS_FETCHINGERROR and WORKFLOWDETAILS_GETTINGERROR are separate strings, as
        /// are WF_DETAILS_PARSINGERROR and VIEWWORKFLOW_ERROR. A key passed under one never matches
        /// a lookup for another.
        /// </summary>
        public const string WORKFLOWDETAILS_FETCHINGERROR = "WORKFLOWDETAILS_FETCHINGERROR";
        public const string WORKFLOWDETAILS_GETTINGERROR = "WORKFLOWDETAILS_GETTINGERROR";
        public const string WORKFLOWDETAILS_UNLOCKERROR = "WORKFLOWDETAILS_UNLOCKERROR";
        /// <summary>
        /// WORKFLOWEND_ALERTEMAIL has a BODY/SUB pair and a TERMINATEBODY/TERMINATESUB pair.
        /// WORKFLOWEND_ALERTEMAILSUB is not the leading text of WORKFLOWEND_ALERTEMAILTERMINATESUB,
        /// because TERMINATE comes before SUB.
        /// </summary>
        public const string WORKFLOWEND_ALERTEMAILBODY = "WORKFLOWEND_ALERTEMAILBODY";
        public const string WORKFLOWEND_ALERTEMAILSUB = "WORKFLOWEND_ALERTEMAILSUB";
        public const string WORKFLOWEND_ALERTEMAILTERMINATEBODY = "WORKFLOWEND_ALERTEMAILTERMINATEBODY";
        public const string WORKFLOWEND_ALERTEMAILTERMINATESUB = "WORKFLOWEND_ALERTEMAILTERMINATESUB";
        public const string WORKFLOWFILE_DOCTYPEMSG = "WORKFLOWFILE_DOCTYPEMSG";
        public const string WORKFLOWFILE_LOADERROR = "WORKFLOWFILE_LOADERROR";
        public const string WORKFLOWFILE_VIEWERMSG = "WORKFLOWFILE_VIEWERMSG";
        public const string WORKFLOWSUBMITTED_ALREADY = "WORKFLOWSUBMITTED_ALREADY";
    }
    #endregion

    #region Viewer
    /// <summary>
    /// Holds a single key. Every VIEWER_ name is declared in DMS instead, so a reference of the
    /// form VIEWER.VIEWER_... does not compile. This class's one member is reached as
    /// languageconstants.VIEWER.FILEVERSIONID_INVALID.
    /// </summary>
    public class VIEWER
    {
        /// <summary>
        /// Other file-version keys live in DMS: COMPARESERVICE_FILEVERSIONINVALID,
        /// CONTENTREVIEW_FILEVERSION_INVALID, FILEVERSION_ACCESSDENIED and
        /// WORKFLOW_FILEVERSIONID_INVALID. The last ends with the full text of this value, so
        /// EndsWith("FILEVERSIONID_INVALID") matches both.
        /// </summary>
        public const string FILEVERSIONID_INVALID = "FILEVERSIONID_INVALID";
    }
    #endregion

    #region DMS
    /// <summary>
    /// The largest class: keys for file handling, the viewer, comparison, audits, reports,
    /// notifications, smart tags, and long lists of category, dosage, unit and supply-status
    /// entries. It repeats COMPARESERVICE_UNAVAILABLE and VERSION from WORKFLOW with the same text.
    /// Several members keep mixed or lower case in their values, among them colors, pngfile,
    /// FileTypeBarcode and DOSAGE_Tablets, and an ordinal comparison keeps these apart from any
    /// all-capital spelling.
    /// </summary>
    public class DMS
    {
        /// <summary>
        /// Twenty ABR_..._DOCTYPE keys run from ABR_ADVERTISING_CREATIVES_DOCTYPE to
        /// ABR_STYLE_GUIDES_DOCTYPE. Some middle words match WORKFLOW ..._FILE keys, as
        /// ADVERTISING_CREATIVES does, but others are spelled differently. No single text rule maps
        /// one set onto the other, so moving between them needs an explicit table.
        /// </summary>
        public const string ABR_ADVERTISING_CREATIVES_DOCTYPE = "ABR_ADVERTISING_CREATIVES_DOCTYPE";
        public const string ABR_ARTWORK_REPORT_DOCTYPE = "ABR_ARTWORK_REPORT_DOCTYPE";
        public const string ABR_ARTWORK_TEMPLATE_DOCTYPE = "ABR_ARTWORK_TEMPLATE_DOCTYPE";
        public const string ABR_BACKEND_DOCTYPE = "ABR_BACKEND_DOCTYPE";
        public const string ABR_BRAND_IMAGES_DOCTYPE = "ABR_BRAND_IMAGES_DOCTYPE";
        public const string ABR_CONSUMER_MARKET_DOCTYPE = "ABR_CONSUMER_MARKET_DOCTYPE";
        public const string ABR_CONSUMER_OFFERS_DOCTYPE = "ABR_CONSUMER_OFFERS_DOCTYPE";
        public const string ABR_DIGITAL_ASSETS_DOCTYPE = "ABR_DIGITAL_ASSETS_DOCTYPE";
        public const string ABR_KLD_DOCTYPE = "ABR_KLD_DOCTYPE";
        public const string ABR_LOGOS_DOCTYPE = "ABR_LOGOS_DOCTYPE";
        public const string ABR_MARKETING_PROGRAMS_DOCTYPE = "ABR_MARKETING_PROGRAMS_DOCTYPE";
        public const string ABR_OTHERS_DOCTYPE = "ABR_OTHERS_DOCTYPE";
        public const string ABR_PKG_PHOTOGRAPHY_DOCTYPE = "ABR_PKG_PHOTOGRAPHY_DOCTYPE";
        public const string ABR_POS_TEMPLATE_DOCTYPE = "ABR_POS_TEMPLATE_DOCTYPE";
        public const string ABR_PR_MATERIAL_DOCTYPE = "ABR_PR_MATERIAL_DOCTYPE";
        public const string ABR_PROOF_REPORT_DOCTYPE = "ABR_PROOF_REPORT_DOCTYPE";
        public const string ABR_REF_FILE_DOCTYPE = "ABR_REF_FILE_DOCTYPE";
        public const string ABR_SIGNAGE_TEMPLATE_DOCTYPE = "ABR_SIGNAGE_TEMPLATE_DOCTYPE";
        public const string ABR_SPEC_FILE_DOCTYPE = "ABR_SPEC_FILE_DOCTYPE";
        public const string ABR_STYLE_GUIDES_DOCTYPE = "ABR_STYLE_GUIDES_DOCTYPE";
        public const string ACCESS_DENIED = "ACCESS_DENIED";
        public const string ADD_MORETAGS = "ADD_MORETAGS";
        public const string ADD_RELATEDFILES = "ADD_RELATEDFILES";
        /// <summary>
        /// Keys ending in _CLICK can be gathered with EndsWith("_CLICK"): ADDBOOKMARK_CLICK here,
        /// and DOWNLOADFILE_CLICK, MOREDETAILS_CLICK, REMOVEBOOKMARK_CLICK, SHAREFILE_CLICK and
        /// UPLOADNEWFILE_CLICK later. VIEW_FILECLICK ends in FILECLICK without that underscore and
        /// is left out.
        /// </summary>
        public const string ADDBOOKMARK_CLICK = "ADDBOOKMARK_CLICK";
        /// <summary>
        /// ADDCOMMENT is the leading text of ADDCOMMENT_PLACEHOLDER. COMMENT, COMMENTS_INVALID and
        /// VIEWER_ADDCOMM_ERROR elsewhere in this class are further separate values.
        /// </summary>
        public const string ADDCOMMENT = "ADDCOMMENT";
        public const string ADDCOMMENT_PLACEHOLDER = "ADDCOMMENT_PLACEHOLDER";
        public const string ADDING_DATA_ERROR = "ADDING_DATA_ERROR";
        public const string ALL_REQUESTS = "ALL_REQUESTS";
        public const string ANNOTATE = "ANNOTATE";
        /// <summary>
        /// APRIL is the first month key in declaration order only because the class runs
        /// alphabetically. All twelve month names are present, spread from APRIL to SEPTEMBER.
        /// Calendar order, with January first, must come from the caller's own list.
        /// </summary>
        public const string APRIL = "APRIL";
        public const string ARTBOX = "ARTBOX";
        /// <summary>
        /// ARTWORK is the leading text of eight ARTWORK_ keys below and of
        /// ARTWORKFILE_HASBEEN_SHAREDBY, so StartsWith("ARTWORK") gathers ten members in this
        /// class. USER holds ARTWORK_DEPARTMENT_CHANGENOACCESS, outside that set.
        /// </summary>
        public const string ARTWORK = "ARTWORK";
        public const string ARTWORK_DELETENOACCESS = "ARTWORK_DELETENOACCESS";
        public const string ARTWORK_FILES = "ARTWORK_FILES";
        public const string ARTWORK_FTR = "ARTWORK_FTR";
        public const string ARTWORK_NORIGHTSTODELETE = "ARTWORK_NORIGHTSTODELETE";
        public const string ARTWORK_REQUEST = "ARTWORK_REQUEST";
        public const string ARTWORK_SAME_TAB = "ARTWORK_SAME_TAB";
        public const string ARTWORK_SHAREDBY = "ARTWORK_SHAREDBY";
        public const string ARTWORK_TO_ARTWORK = "ARTWORK_TO_ARTWORK";
        public const string ARTWORKFILE_HASBEEN_SHAREDBY = "ARTWORKFILE_HASBEEN_SHAREDBY";
        /// <summary>
        /// AUDITLOG_FILESHARING_ERROR and AUDITLOG_VIEWFILE use AUDITLOG_, while the run that
        /// follows uses AUDITS_. USER has two more AUDITLOG_ keys and a bare AUDITS, so audit keys
        /// sit under two prefixes and in two classes.
        /// </summary>
        public const string AUDITLOG_FILESHARING_ERROR = "AUDITLOG_FILESHARING_ERROR";
        public const string AUDITLOG_VIEWFILE = "AUDITLOG_VIEWFILE";
        /// <summary>
        /// Thirty-one AUDITS_ keys run from AUDITS_ARTWORK_CONTENT_REVIEW to
        /// AUDITS_WORKFLOW_RELEASED. AUDITS_FILE_ and AUDITS_RELATED_FILE_ forms run side by side,
        /// such as AUDITS_FILE_SHARED and AUDITS_RELATED_FILE_SHARED, and AUDITS_SHARED is a third.
        /// StartsWith("AUDITS_FILE_") excludes the RELATED forms, because they continue with
        /// RELATED.
        /// </summary>
        public const string AUDITS_ARTWORK_CONTENT_REVIEW = "AUDITS_ARTWORK_CONTENT_REVIEW";
        public const string AUDITS_ARTWORK_REQUEST = "AUDITS_ARTWORK_REQUEST";
        public const string AUDITS_BARCODE = "AUDITS_BARCODE";
        public const string AUDITS_BRAIL = "AUDITS_BRAIL";
        public const string AUDITS_BY = "AUDITS_BY";
        public const string AUDITS_CHANGE_REQUEST = "AUDITS_CHANGE_REQUEST";

        public const string AUDITS_COMMENTED = "AUDITS_COMMENTED";
        public const string AUDITS_COMPARED = "AUDITS_COMPARED";
        public const string AUDITS_DELETED = "AUDITS_DELETED";
        public const string AUDITS_DOWNLOADED = "AUDITS_DOWNLOADED";
        public const string AUDITS_FILE_ADDED = "AUDITS_FILE_ADDED";
        public const string AUDITS_FILE_AND_METADATA = "AUDITS_FILE_AND_METADATA";
        public const string AUDITS_FILE_SHARED = "AUDITS_FILE_SHARED";
        public const string AUDITS_FILE_UPDATED = "AUDITS_FILE_UPDATED";
        public const string AUDITS_GV_TOOLS = "AUDITS_GV_TOOLS";
        public const string AUDITS_METADATA_UPDATED = "AUDITS_METADATA_UPDATED";
        public const string AUDITS_NEW_USER = "AUDITS_NEW_USER";
        public const string AUDITS_NOT_LOGGEDIN = "AUDITS_NOT_LOGGEDIN";
        public const string AUDITS_RELATED_FILE_DELETED = "AUDITS_RELATED_FILE_DELETED";
        public const string AUDITS_RELATED_FILE_METADATA_UPDATED = "AUDITS_RELATED_FILE_METADATA_UPDATED";
        public const string AUDITS_RELATED_FILE_SHARED = "AUDITS_RELATED_FILE_SHARED";
        public const string AUDITS_RELATED_FILE_UPDATED = "AUDITS_RELATED_FILE_UPDATED";
        public const string AUDITS_RELATED_FILE_UPLOADED = "AUDITS_RELATED_FILE_UPLOADED";
        public const string AUDITS_SHARED = "AUDITS_SHARED";
        public const string AUDITS_TAGGED = "AUDITS_TAGGED";
        public const string AUDITS_UNTAGGED = "AUDITS_UNTAGGED";
        public const string AUDITS_UPDATED = "AUDITS_UPDATED";
        public const string AUDITS_UPLOADED = "AUDITS_UPLOADED";
        public const string AUDITS_VIEWED = "AUDITS_VIEWED";
        public const string AUDITS_WEEKLYMAIL = "AUDITS_WEEKLYMAIL";
        public const string AUDITS_WORKFLOW_RELEASED = "AUDITS_WORKFLOW_RELEASED";
        public const string AUGUST = "AUGUST";
        /// <summary>
        /// AUTOMATIC_ALIGNMENT and MANUAL_ALIGNMENT form a pair that alphabetical order places far
        /// apart.
        /// </summary>
        public const string AUTOMATIC_ALIGNMENT = "AUTOMATIC_ALIGNMENT";
        public const string AVG_APPROVALTIME = "AVG_APPROVALTIME";
        /// <summary>
        /// BARCODE_DETAILS, BARCODE_GETDETAILSERROR, BARCODE_NODATA and BARCODE_REVIEW are plain
        /// keys. The VIEWER_BARCODE_ keys further down add FETCHINGERROR, GENERATING_ERROR, NODATA
        /// and PROCESSMSG, and BARCODE_NODATA and VIEWER_BARCODE_NODATA are different values.
        /// FILETYPE_BARCODE, FileTypeBarcode and AUDITS_BARCODE are three more barcode keys.
        /// </summary>
        public const string BARCODE_DETAILS = "BARCODE_DETAILS";
        public const string BARCODE_GETDETAILSERROR = "BARCODE_GETDETAILSERROR";
        public const string BARCODE_NODATA = "BARCODE_NODATA";
        public const string BARCODE_REVIEW = "BARCODE_REVIEW";
        /// <summary>
        /// ARTBOX, BLEEDBOX, CROPBOX, MEDIABOX and TRIMBOX are five box keys scattered by
        /// alphabetical order. BOUNDINGBOX also ends in BOX, so EndsWith("BOX") takes it along with
        /// the five. BOUNDINGBOXES does not match that test.
        /// </summary>
        public const string BLEEDBOX = "BLEEDBOX";
        public const string BOOKMARK_REMOVEMSG = "BOOKMARK_REMOVEMSG";
        /// <summary>
        /// BOUNDINGBOX_FETCHINGERROR, BOUNDINGBOX_GENERATING_ERROR, BOUNDINGBOX_NODATA and
        /// BOUNDINGBOX_PROCESSMSG use the same four suffixes as the EMBEDDEDIMAGE_,
        /// VIEWER_BARCODE_, VIEWER_COLOR_ and VIEWER_FONT_ keys. Stem + suffix therefore gives a
        /// declared key for each of those stems. BOUNDINGBOX_UNABLE is a fifth, with no key of that
        /// shape under the other stems.
        /// </summary>
        public const string BOUNDINGBOX = "BOUNDINGBOX";
        public const string BOUNDINGBOX_FETCHINGERROR = "BOUNDINGBOX_FETCHINGERROR";
        public const string BOUNDINGBOX_GENERATING_ERROR = "BOUNDINGBOX_GENERATING_ERROR";
        public const string BOUNDINGBOX_NODATA = "BOUNDINGBOX_NODATA";
        public const string BOUNDINGBOX_PROCESSMSG = "BOUNDINGBOX_PROCESSMSG";
        public const string BOUNDINGBOX_UNABLE = "BOUNDINGBOX_UNABLE";
        public const string BOUNDINGBOXES = "BOUNDINGBOXES";
        /// <summary>
        /// BRAILEDETAILS is the leading text of BRAILEDETAILSHERE. BRAILLE_REVIEW here,
        /// AUDITS_BRAIL above and WORKFLOW.BRAILLESERVICE_UNAVAILABLE spell the stem in other ways,
        /// so a substring search with any one spelling misses the rest.
        /// </summary>
        public const string BRAILEDETAILS = "BRAILEDETAILS";
        public const string BRAILEDETAILSHERE = "BRAILEDETAILSHERE";
        public const string BRAILLE_REVIEW = "BRAILLE_REVIEW";
        public const string BRIEF_TO_ARTWORK = "BRIEF_TO_ARTWORK";
        public const string CALLBACKMETHOD_INVALID = "CALLBACKMETHOD_INVALID";
        public const string CANCEL = "CANCEL";
        /// <summary>
        /// Seven CATEGORY_ keys, from CATEGORY_CELLULARTHERAPY to CATEGORY_VACCINE, form one set.
        /// WORKFLOW.CATEGORY_NAME and SMTAG_CATEGORY here are label keys outside it.
        /// </summary>
        public const string CATEGORY_CELLULARTHERAPY = "CATEGORY_CELLULARTHERAPY";
        public const string CATEGORY_HUMANOTCDRUG = "CATEGORY_HUMANOTCDRUG";
        public const string CATEGORY_HUMANPRESCRIPTIONDRUG = "CATEGORY_HUMANPRESCRIPTIONDRUG";
        public const string CATEGORY_NONSTANDARDIZEDALLERGENIC = "CATEGORY_NONSTANDARDIZEDALLERGENIC";
        public const string CATEGORY_PLASMADERIVATIVE = "CATEGORY_PLASMADERIVATIVE";
        public const string CATEGORY_STANDARDIZEDALLERGENIC = "CATEGORY_STANDARDIZEDALLERGENIC";
        public const string CATEGORY_VACCINE = "CATEGORY_VACCINE";
        /// <summary>
        /// CHANNELTYPE_FREESAMPLES and CHANNELTYPE_INSTITUTIONALSALES are the only CHANNELTYPE_
        /// keys. SMTAG_CHANNELTYPE is a separate label key.
        /// </summary>
        public const string CHANNELTYPE_FREESAMPLES = "CHANNELTYPE_FREESAMPLES";
        public const string CHANNELTYPE_INSTITUTIONALSALES = "CHANNELTYPE_INSTITUTIONALSALES";
        public const string CHARACTERS_INVALID = "CHARACTERS_INVALID";
        public const string CHECKDATAEXISTANCE_ERROR = "CHECKDATAEXISTANCE_ERROR";
        public const string CLASS = "CLASS";


        public const string COLOR = "COLOR";
        public const string COLORNAME = "COLORNAME";
        /// <summary>
        /// colors is one of the few lower-case members. Its value is "colors", which an ordinal
        /// comparison does not equate with "COLORS". COLOR, COLORNAME and COLORSEPARATION are
        /// capital keys in the same stretch, and FILETYPE_COLORS, PNGCOLOR and FILETYPE_PNGCOLOR
        /// are further color keys.
        /// </summary>
        public const string colors = "colors";
        public const string COLORSEPARATION = "COLORSEPARATION";
        public const string COMMENT = "COMMENT";
        public const string COMMENTS_INVALID = "COMMENTS_INVALID";
        /// <summary>
        /// COMPARE is the leading text of the nine COMPARE_ keys and the six COMPARESERVICE_ keys,
        /// so StartsWith("COMPARE") gathers sixteen members. StartsWith("COMPARE_") leaves out both
        /// the COMPARESERVICE_ keys and COMPARE itself.
        /// </summary>
        public const string COMPARE = "COMPARE";
        public const string COMPARE_FILES_PROCESSMSG = "COMPARE_FILES_PROCESSMSG";
        public const string COMPARE_IMAGEHEIGHTWIDTH_DIFFER = "COMPARE_IMAGEHEIGHTWIDTH_DIFFER";
        public const string COMPARE_NOCOLORMSG_SECONDFILE = "COMPARE_NOCOLORMSG_SECONDFILE";
        public const string COMPARE_NOLAYERMSG_SECONDFILE = "COMPARE_NOLAYERMSG_SECONDFILE";
        /// <summary>
        /// The numbered compare keys come in 1 and 2 pairs: COMPARE_POINTFILE1_NOTSELECTED with
        /// COMPARE_POINTFILE2_NOTSELECTED, SELECT_POINT_IN_FILE1 with SELECT_POINT_IN_FILE2, and
        /// FILE1 with FILE2. Swapping the digit gives the partner; only 1 and 2 are declared.
        /// </summary>
        public const string COMPARE_POINTFILE1_NOTSELECTED = "COMPARE_POINTFILE1_NOTSELECTED";
        public const string COMPARE_POINTFILE2_NOTSELECTED = "COMPARE_POINTFILE2_NOTSELECTED";
        public const string COMPARE_SINGLEVERSIONERROR = "COMPARE_SINGLEVERSIONERROR";
        public const string COMPARE_TWODIFFVERSIONMSG = "COMPARE_TWODIFFVERSIONMSG";
        public const string COMPARE_TYPEMISSINGMSG = "COMPARE_TYPEMISSINGMSG";
        /// <summary>
        /// The six COMPARESERVICE_ keys include COMPARESERVICE_UNAVAILABLE, whose text equals
        /// WORKFLOW.COMPARESERVICE_UNAVAILABLE. The other five appear only here.
        /// </summary>
        public const string COMPARESERVICE_FETCHINGERROR = "COMPARESERVICE_FETCHINGERROR";
        public const string COMPARESERVICE_FILEVERSIONDETAILS_ERROR = "COMPARESERVICE_FILEVERSIONDETAILS_ERROR";
        public const string COMPARESERVICE_FILEVERSIONINVALID = "COMPARESERVICE_FILEVERSIONINVALID";
        public const string COMPARESERVICE_INVOKEERROR = "COMPARESERVICE_INVOKEERROR";
        public const string COMPARESERVICE_UNAVAILABLE = "COMPARESERVICE_UNAVAILABLE";
        public const string COMPARESERVICE_VALIDATION = "COMPARESERVICE_VALIDATION";

        /// <summary>
        /// COMPLETED is a bare word key. UPLOAD_COMPLETED here and WORKFLOW's WF_COMPLETED,
        /// PROCESS_COMPLETED and CURRENT_STATUSCOMPLETED hold different text.
        /// </summary>
        public const string COMPLETED = "COMPLETED";
        public const string CONFIDENCE = "CONFIDENCE";
        /// <summary>
        /// CONTENT_REVIEW has an underscore inside, while the five CONTENTREVIEW_ keys run the
        /// words together. StartsWith("CONTENTREVIEW_") therefore skips CONTENT_REVIEW, and
        /// AUDITS_ARTWORK_CONTENT_REVIEW is another separate key.
        /// </summary>
        public const string CONTENT_REVIEW = "CONTENT_REVIEW";
        public const string CONTENTREVIEW_FETCHINGDETAILS_ERROR = "CONTENTREVIEW_FETCHINGDETAILS_ERROR";
        public const string CONTENTREVIEW_FILEFETCHING_ERROR = "CONTENTREVIEW_FILEFETCHING_ERROR";
        public const string CONTENTREVIEW_FILEVERSION_INVALID = "CONTENTREVIEW_FILEVERSION_INVALID";
        public const string CONTENTREVIEW_INVOKINGERROR = "CONTENTREVIEW_INVOKINGERROR";
        public const string CONTENTREVIEW_UNAVAILABLE = "CONTENTREVIEW_UNAVAILABLE";
        public const string CREATEDDATE = "CREATEDDATE";
        public const string CROPBOX = "CROPBOX";
        public const string CURRENTVERSION = "CURRENTVERSION";
        public const string DATA_ADDED_SUCCESS = "DATA_ADDED_SUCCESS";
        public const string DATAFOUND_INVALID = "DATAFOUND_INVALID";
        public const string DATAPARAM_INVALID = "DATAPARAM_INVALID";
        public const string DECEMBER = "DECEMBER";
        /// <summary>
        /// DELETE is the leading text of DELETE_DMS_FILE, DELETE_FILE and DELETEFILE_MSG, so only
        /// equality picks out the bare key.
        /// </summary>
        public const string DELETE = "DELETE";
        public const string DELETE_DMS_FILE = "DELETE_DMS_FILE";
        public const string DELETE_FILE = "DELETE_FILE";
        public const string DELETEFILE_MSG = "DELETEFILE_MSG";
        public const string DENSITOMETER = "DENSITOMETER";
        public const string DIFFERENCE = "DIFFERENCE";
        public const string DIRECTION = "DIRECTION";
        /// <summary>
        /// Discussion-thread keys come as DISCUSSIONTHREAD_INVALID, DISCUSSIONTHREAD_NODATA,
        /// DISSCUSIONTHREAD, VIEWER_DISCUSSIONTHREAD_INVALID and two VIEWER_DISTHREAD_ keys. Each
        /// value keeps its stem exactly as written, so a search on one stem does not find the
        /// others.
        /// </summary>
        public const string DISCUSSIONTHREAD_INVALID = "DISCUSSIONTHREAD_INVALID";
        public const string DISCUSSIONTHREAD_NODATA = "DISCUSSIONTHREAD_NODATA";
        public const string DISPFIELDDATA_NOTDEFINED = "DISPFIELDDATA_NOTDEFINED";
        public const string DISPLAYFIELD = "DISPLAYFIELD";
        public const string DISSCUSIONTHREAD = "DISSCUSIONTHREAD";
        /// <summary>
        /// DMS_NO_FILES_YET_ADDED and DMS_SAMEFILESMTAG repeat the class name inside their values.
        /// DMS_SAMEFILESMTAG and WORKFLOW.WF_SAME_SMTAG_REPOSITORY are separate strings.
        /// </summary>
        public const string DMS_NO_FILES_YET_ADDED = "DMS_NO_FILES_YET_ADDED";
        public const string DMS_SAMEFILESMTAG = "DMS_SAMEFILESMTAG";
        public const string DOCUMENTQRD = "DOCUMENTQRD";
        public const string DOCUMENTSTYLE = "DOCUMENTSTYLE";
        public const string DOCUMENTTABLE = "DOCUMENTTABLE";
        /// <summary>
        /// From here to DOSAGE_WAFER the DOSAGE_ keys form one long set in rough alphabetical
        /// order. Several pairs differ only by an underscore, for example DOSAGE_TABLET_MULTILAYER
        /// and DOSAGE_TABLETMULTILAYER. Each is its own string, so a stored value matches only the
        /// exact spelling it was saved with. WORKFLOW.DISC and DOSAGE_DISC are also different
        /// values.
        /// </summary>
        public const string DOSAGE_AEROSOL = "DOSAGE_AEROSOL";
        public const string DOSAGE_AEROSOL_METERED = "DOSAGE_AEROSOL_METERED";
        public const string DOSAGE_AEROSOL_SPRAY = "DOSAGE_AEROSOL_SPRAY";
        public const string DOSAGE_AEROSOLFOAM = "DOSAGE_AEROSOLFOAM";
        public const string DOSAGE_AEROSOLPOWDER = "DOSAGE_AEROSOLPOWDER";
        public const string DOSAGE_BAR_CHEWABLE = "DOSAGE_BAR_CHEWABLE";
        public const string DOSAGE_BEAD = "DOSAGE_BEAD";
        public const string DOSAGE_BEAD_IMPLANT_EXTENDEDRELEASE = "DOSAGE_BEAD_IMPLANT_EXTENDEDRELEASE";
        public const string DOSAGE_BLOCK = "DOSAGE_BLOCK";
        public const string DOSAGE_CAPSULE_COATED = "DOSAGE_CAPSULE_COATED";
        public const string DOSAGE_CAPSULE_COATED_EXTENDEDRELEASE = "DOSAGE_CAPSULE_COATED_EXTENDEDRELEASE";
        public const string DOSAGE_CAPSULE_COATEDPELLETS = "DOSAGE_CAPSULE_COATEDPELLETS";
        public const string DOSAGE_CAPSULE_DELAYEDRELEASE = "DOSAGE_CAPSULE_DELAYEDRELEASE";
        public const string DOSAGE_CAPSULE_DELAYEDRELEASEPELLETS = "DOSAGE_CAPSULE_DELAYEDRELEASEPELLETS";
        public const string DOSAGE_CAPSULE_GELATINCOATED = "DOSAGE_CAPSULE_GELATINCOATED";
        public const string DOSAGE_CAPSULE_HARD_GELATIN = "DOSAGE_CAPSULE_HARD_GELATIN";
        public const string DOSAGE_CAPSULE_LIQUIDFILLED = "DOSAGE_CAPSULE_LIQUIDFILLED";
        public const string DOSAGE_CAPSULEEXTENDEDRELEASE = "DOSAGE_CAPSULEEXTENDEDRELEASE";
        public const string DOSAGE_CAPSULEFILMCOATEDEXTENDEDRELEASE = "DOSAGE_CAPSULEFILMCOATEDEXTENDEDRELEASE";
        public const string DOSAGE_CAPSULES = "DOSAGE_CAPSULES";
        public const string DOSAGE_CELLULARSHEET = "DOSAGE_CELLULARSHEET";
        public const string DOSAGE_CEMENT = "DOSAGE_CEMENT";
        public const string DOSAGE_CIGARETTE = "DOSAGE_CIGARETTE";
        public const string DOSAGE_CLOTH = "DOSAGE_CLOTH";
        public const string DOSAGE_CONCENTRATE = "DOSAGE_CONCENTRATE";
        public const string DOSAGE_CONE = "DOSAGE_CONE";
        public const string DOSAGE_CORE_EXTENDEDRELEASE = "DOSAGE_CORE_EXTENDEDRELEASE";
        public const string DOSAGE_CREAM = "DOSAGE_CREAM";
        public const string DOSAGE_CREAM_AUGMENTED = "DOSAGE_CREAM_AUGMENTED";
        public const string DOSAGE_CRYSTAL = "DOSAGE_CRYSTAL";
        public const string DOSAGE_CULTURE = "DOSAGE_CULTURE";
        public const string DOSAGE_DIAPHRAGM = "DOSAGE_DIAPHRAGM";
        public const string DOSAGE_DISC = "DOSAGE_DISC";
        public const string DOSAGE_DOUCHE = "DOSAGE_DOUCHE";
        public const string DOSAGE_DRESSING = "DOSAGE_DRESSING";
        public const string DOSAGE_DRUGDELIVERYSYSTEM = "DOSAGE_DRUGDELIVERYSYSTEM";
        public const string DOSAGE_ELIXIR = "DOSAGE_ELIXIR";
        public const string DOSAGE_EMULSION = "DOSAGE_EMULSION";
        public const string DOSAGE_ENEMA = "DOSAGE_ENEMA";
        public const string DOSAGE_EXTRACT = "DOSAGE_EXTRACT";
        public const string DOSAGE_FIBER_EXTENDEDRELEASE = "DOSAGE_FIBER_EXTENDEDRELEASE";
        public const string DOSAGE_FILM = "DOSAGE_FILM";
        public const string DOSAGE_FILM_SOLUBLE = "DOSAGE_FILM_SOLUBLE";
        public const string DOSAGE_FILMEXTENDEDRELEASE = "DOSAGE_FILMEXTENDEDRELEASE";
        /// <summary>
        /// DOSAGE_FOR_SOLUTION puts an underscore after FOR, while DOSAGE_FORSUSPENSION and
        /// DOSAGE_FORSUSPENSION_EXTENDEDRELEASE do not. DOSAGE_POWDERFORSOLUTION and
        /// DOSAGE_INJECTIONPOWDERFORSOLUTION use yet other joins, so a name built by one joining
        /// rule reaches only some of them.
        /// </summary>
        public const string DOSAGE_FOR_SOLUTION = "DOSAGE_FOR_SOLUTION";
        public const string DOSAGE_FORSUSPENSION = "DOSAGE_FORSUSPENSION";
        public const string DOSAGE_FORSUSPENSION_EXTENDEDRELEASE = "DOSAGE_FORSUSPENSION_EXTENDEDRELEASE";
        public const string DOSAGE_GAS = "DOSAGE_GAS";
        public const string DOSAGE_GEL = "DOSAGE_GEL";
        public const string DOSAGE_GEL_DENTIFRICE = "DOSAGE_GEL_DENTIFRICE";
        public const string DOSAGE_GEL_METERED = "DOSAGE_GEL_METERED";
        public const string DOSAGE_GENERATOR = "DOSAGE_GENERATOR";
        public const string DOSAGE_GLOBULE = "DOSAGE_GLOBULE";
        public const string DOSAGE_GRAFT = "DOSAGE_GRAFT";
        public const string DOSAGE_GRANULE = "DOSAGE_GRANULE";
        public const string DOSAGE_GRANULE_DELAYEDRELEASE = "DOSAGE_GRANULE_DELAYEDRELEASE";
        public const string DOSAGE_GRANULE_EFFERVESCENT = "DOSAGE_GRANULE_EFFERVESCENT";
        public const string DOSAGE_GRANULE_FORSOLUTION = "DOSAGE_GRANULE_FORSOLUTION";
        public const string DOSAGE_GRANULE_FORSUSPENSION = "DOSAGE_GRANULE_FORSUSPENSION";
        public const string DOSAGE_GRANULE_FORSUSPENSION_EXTENDEDRELEASE = "DOSAGE_GRANULE_FORSUSPENSION_EXTENDEDRELEASE";
        public const string DOSAGE_GUM = "DOSAGE_GUM";
        public const string DOSAGE_GUM_CHEWING = "DOSAGE_GUM_CHEWING";
        public const string DOSAGE_GUM_RESIN = "DOSAGE_GUM_RESIN";
        public const string DOSAGE_IMPLANT = "DOSAGE_IMPLANT";
        public const string DOSAGE_INHALANT = "DOSAGE_INHALANT";
        public const string DOSAGE_INJECTABLELIPOSOMAL = "DOSAGE_INJECTABLELIPOSOMAL";
        public const string DOSAGE_INJECTION = "DOSAGE_INJECTION";
        public const string DOSAGE_INJECTION_EMULSION = "DOSAGE_INJECTION_EMULSION";
        public const string DOSAGE_INJECTION_LIPIDCOMPLEX = "DOSAGE_INJECTION_LIPIDCOMPLEX";
        /// <summary>
        /// The injection keys split the same words differently;
        /// DOSAGE_INJECTION_POWDER_LYOPHILIZED_FORSUSPENSION and
        /// DOSAGE_INJECTION_POWDERLYOPHILIZEDFORSUSPENSIONEXTENDEDRELEASE are one example. The
        /// second is the longest value in the file: 7 + 10 + 6 + 11 + 3 + 10 + 8 + 7 = 62
        /// characters. Any column or field that stores these keys must hold at least that many.
        /// </summary>
        public const string DOSAGE_INJECTION_POWDER_FOR_SUSPENSION_EXTENDED_RELEASE = "DOSAGE_INJECTION_POWDER_FOR_SUSPENSION_EXTENDED_RELEASE";
        public const string DOSAGE_INJECTION_POWDER_LYOPHILIZED_FORSOLUTION = "DOSAGE_INJECTION_POWDER_LYOPHILIZED_FORSOLUTION";
        public const string DOSAGE_INJECTION_POWDER_LYOPHILIZED_FORSUSPENSION = "DOSAGE_INJECTION_POWDER_LYOPHILIZED_FORSUSPENSION";
        public const string DOSAGE_INJECTION_POWDERLYOPHILIZEDFORSUSPENSIONEXTENDEDRELEASE = "DOSAGE_INJECTION_POWDERLYOPHILIZEDFORSUSPENSIONEXTENDEDRELEASE";
        public const string DOSAGE_INJECTION_SOLUTION = "DOSAGE_INJECTION_SOLUTION";
        public const string DOSAGE_INJECTION_SOLUTION_CONCENTRATE = "DOSAGE_INJECTION_SOLUTION_CONCENTRATE";
        public const string DOSAGE_INJECTION_SUSPENSION = "DOSAGE_INJECTION_SUSPENSION";
        public const string DOSAGE_INJECTION_SUSPENSION_SONICATED = "DOSAGE_INJECTION_SUSPENSION_SONICATED";
        public const string DOSAGE_INJECTIONPOWDERFORSOLUTION = "DOSAGE_INJECTIONPOWDERFORSOLUTION";
        public const string DOSAGE_INJECTIONPOWDERFORSUSPENSION = "DOSAGE_INJECTIONPOWDERFORSUSPENSION";
        public const string DOSAGE_INJECTIONPOWDERLYOPHILIZEDFORLIPOSOMALSUSPENSION = "DOSAGE_INJECTIONPOWDERLYOPHILIZEDFORLIPOSOMALSUSPENSION";
        public const string DOSAGE_INJECTIONSUSPENSIONEXTENDEDRELEASE = "DOSAGE_INJECTIONSUSPENSIONEXTENDEDRELEASE";
        public const string DOSAGE_INJECTIONSUSPENSIONLIPOSOMAL = "DOSAGE_INJECTIONSUSPENSIONLIPOSOMAL";
        public const string DOSAGE_INSERT = "DOSAGE_INSERT";
        public const string DOSAGE_INSERT_EXTENDEDRELEASE = "DOSAGE_INSERT_EXTENDEDRELEASE";
        public const string DOSAGE_INTRAUTERINEDEVICE = "DOSAGE_INTRAUTERINEDEVICE";
        public const string DOSAGE_IRRIGANT = "DOSAGE_IRRIGANT";
        public const string DOSAGE_JELLY = "DOSAGE_JELLY";
        public const string DOSAGE_KIT = "DOSAGE_KIT";
        public const string DOSAGE_LINER_DENTAL = "DOSAGE_LINER_DENTAL";
        public const string DOSAGE_LINIMENT = "DOSAGE_LINIMENT";
        public const string DOSAGE_LIPSTICK = "DOSAGE_LIPSTICK";
        public const string DOSAGE_LIQUID = "DOSAGE_LIQUID";
        public const string DOSAGE_LIQUID_EXTENDEDRELEASE = "DOSAGE_LIQUID_EXTENDEDRELEASE";
        public const string DOSAGE_LOTION = "DOSAGE_LOTION";
        public const string DOSAGE_LOTION_AUGMENTED = "DOSAGE_LOTION_AUGMENTED";
        public const string DOSAGE_LOTION_SHAMPOO = "DOSAGE_LOTION_SHAMPOO";
        public const string DOSAGE_LOZENGE = "DOSAGE_LOZENGE";
        public const string DOSAGE_MOUTHWASH = "DOSAGE_MOUTHWASH";
        public const string DOSAGE_OIL = "DOSAGE_OIL";
        public const string DOSAGE_OINTMENT = "DOSAGE_OINTMENT";
        public const string DOSAGE_OINTMENTAUGMENTED = "DOSAGE_OINTMENTAUGMENTED";
        public const string DOSAGE_PACKING = "DOSAGE_PACKING";
        public const string DOSAGE_PASTE = "DOSAGE_PASTE";
        public const string DOSAGE_PASTE_DENTIFRICE = "DOSAGE_PASTE_DENTIFRICE";
        public const string DOSAGE_PASTILLE = "DOSAGE_PASTILLE";
        public const string DOSAGE_PATCH = "DOSAGE_PATCH";
        public const string DOSAGE_PATCH_EXTENDEDRELEASE = "DOSAGE_PATCH_EXTENDEDRELEASE";
        public const string DOSAGE_PATCH_EXTENDEDRELEASE_ELECTRICALLYCONTROLLED = "DOSAGE_PATCH_EXTENDEDRELEASE_ELECTRICALLYCONTROLLED";
        public const string DOSAGE_PELLET = "DOSAGE_PELLET";
        public const string DOSAGE_PELLETIMPLANTABLE = "DOSAGE_PELLETIMPLANTABLE";
        public const string DOSAGE_PELLETS_COATED_EXTENDEDRELEASE = "DOSAGE_PELLETS_COATED_EXTENDEDRELEASE";
        public const string DOSAGE_PILL = "DOSAGE_PILL";
        public const string DOSAGE_PLASTER = "DOSAGE_PLASTER";
        public const string DOSAGE_POULTICE = "DOSAGE_POULTICE";
        public const string DOSAGE_POWDER = "DOSAGE_POWDER";
        public const string DOSAGE_POWDER_DENTIFRICE = "DOSAGE_POWDER_DENTIFRICE";
        public const string DOSAGE_POWDER_FORSUSPENSION = "DOSAGE_POWDER_FORSUSPENSION";
        public const string DOSAGE_POWDER_METERED = "DOSAGE_POWDER_METERED";
        public const string DOSAGE_POWDERFORSOLUTION = "DOSAGE_POWDERFORSOLUTION";
        public const string DOSAGE_RING = "DOSAGE_RING";
        public const string DOSAGE_RINSE = "DOSAGE_RINSE";
        public const string DOSAGE_SALVE = "DOSAGE_SALVE";
        public const string DOSAGE_SHAMPOO = "DOSAGE_SHAMPOO";
        public const string DOSAGE_SHAMPOOSUSPENSION = "DOSAGE_SHAMPOOSUSPENSION";
        public const string DOSAGE_SOAP = "DOSAGE_SOAP";
        public const string DOSAGE_SOLUTION = "DOSAGE_SOLUTION";
        public const string DOSAGE_SOLUTION_CONCENTRATE = "DOSAGE_SOLUTION_CONCENTRATE";
        public const string DOSAGE_SOLUTION_DROPS = "DOSAGE_SOLUTION_DROPS";
        public const string DOSAGE_SOLUTION_FORSLUSH = "DOSAGE_SOLUTION_FORSLUSH";
        public const string DOSAGE_SOLUTION_GELFORMINGDROPS = "DOSAGE_SOLUTION_GELFORMINGDROPS";
        public const string DOSAGE_SOLUTIONGELFORMING_EXTENDEDRELEASE = "DOSAGE_SOLUTIONGELFORMING_EXTENDEDRELEASE";
        public const string DOSAGE_SPONGE = "DOSAGE_SPONGE";
        public const string DOSAGE_SPRAY = "DOSAGE_SPRAY";
        public const string DOSAGE_SPRAY_METERED = "DOSAGE_SPRAY_METERED";
        public const string DOSAGE_SPRAY_SUSPENSION = "DOSAGE_SPRAY_SUSPENSION";
        public const string DOSAGE_STICK = "DOSAGE_STICK";
        public const string DOSAGE_STRIP = "DOSAGE_STRIP";
        public const string DOSAGE_SUPPOSITORY = "DOSAGE_SUPPOSITORY";
        public const string DOSAGE_SUPPOSITORYEXTENDEDRELEASE = "DOSAGE_SUPPOSITORYEXTENDEDRELEASE";
        public const string DOSAGE_SUSPENSION = "DOSAGE_SUSPENSION";
        public const string DOSAGE_SUSPENSION_DROPS = "DOSAGE_SUSPENSION_DROPS";
        public const string DOSAGE_SUSPENSION_EXTENDEDRELEASE = "DOSAGE_SUSPENSION_EXTENDEDRELEASE";
        public const string DOSAGE_SUTURE = "DOSAGE_SUTURE";
        public const string DOSAGE_SWAB = "DOSAGE_SWAB";
        public const string DOSAGE_SYRUP = "DOSAGE_SYRUP";
        public const string DOSAGE_TABLET_CHEWABLE = "DOSAGE_TABLET_CHEWABLE";
        public const string DOSAGE_TABLET_COATED = "DOSAGE_TABLET_COATED";
        public const string DOSAGE_TABLET_COATEDPARTICLES = "DOSAGE_TABLET_COATEDPARTICLES";
        public const string DOSAGE_TABLET_DELAYEDRELEASE = "DOSAGE_TABLET_DELAYEDRELEASE";
        public const string DOSAGE_TABLET_DELAYEDRELEASEPARTICLES = "DOSAGE_TABLET_DELAYEDRELEASEPARTICLES";
        public const string DOSAGE_TABLET_EFFERVESCENT = "DOSAGE_TABLET_EFFERVESCENT";
        public const string DOSAGE_TABLET_ENTERIC_COATED = "DOSAGE_TABLET_ENTERIC_COATED";
        public const string DOSAGE_TABLET_EXTENDEDRELEASE = "DOSAGE_TABLET_EXTENDEDRELEASE";
        public const string DOSAGE_TABLET_FORSOLUTION = "DOSAGE_TABLET_FORSOLUTION";
        public const string DOSAGE_TABLET_MULTILAYER = "DOSAGE_TABLET_MULTILAYER";
        public const string DOSAGE_TABLET_ORALLYDISINTEGRATING = "DOSAGE_TABLET_ORALLYDISINTEGRATING";
        public const string DOSAGE_TABLET_ORALLYDISINTEGRATING_DELAYEDRELEASE = "DOSAGE_TABLET_ORALLYDISINTEGRATING_DELAYEDRELEASE";
        public const string DOSAGE_TABLET_SUGAR_COATED = "DOSAGE_TABLET_SUGAR_COATED";
        public const string DOSAGE_TABLET_UNCOATED = "DOSAGE_TABLET_UNCOATED";
        public const string DOSAGE_TABLET_UNCOATED_CHEWABLE = "DOSAGE_TABLET_UNCOATED_CHEWABLE";
        public const string DOSAGE_TABLETFILMCOATED = "DOSAGE_TABLETFILMCOATED";
        public const string DOSAGE_TABLETFILMCOATEDEXTENDEDRELEASE = "DOSAGE_TABLETFILMCOATEDEXTENDEDRELEASE";
        public const string DOSAGE_TABLETFORSUSPENSION = "DOSAGE_TABLETFORSUSPENSION";
        /// <summary>
        /// DOSAGE_TABLETMULTILAYER and DOSAGE_TABLET_MULTILAYER above are two values.
        /// DOSAGE_TABLETMULTILAYEREXTENDEDRELEASE begins with the text of the first, so
        /// StartsWith(DOSAGE_TABLETMULTILAYER) matches both of those but not the underscored form.
        /// </summary>
        public const string DOSAGE_TABLETMULTILAYER = "DOSAGE_TABLETMULTILAYER";
        public const string DOSAGE_TABLETMULTILAYEREXTENDEDRELEASE = "DOSAGE_TABLETMULTILAYEREXTENDEDRELEASE";
        /// <summary>
        /// DOSAGE_Tablets keeps lower-case letters in its value, "DOSAGE_Tablets". A case-sensitive
        /// comparison does not equate it with "DOSAGE_TABLETS", while
        /// StringComparison.OrdinalIgnoreCase does.
        /// </summary>
        public const string DOSAGE_Tablets = "DOSAGE_Tablets";
        public const string DOSAGE_TABLETSOLUBLE = "DOSAGE_TABLETSOLUBLE";
        public const string DOSAGE_TAMPON = "DOSAGE_TAMPON";
        public const string DOSAGE_TAPE = "DOSAGE_TAPE";
        public const string DOSAGE_TINCTURE = "DOSAGE_TINCTURE";
        public const string DOSAGE_TROCHE = "DOSAGE_TROCHE";
        public const string DOSAGE_UNASSIGNED = "DOSAGE_UNASSIGNED";
        public const string DOSAGE_WAFER = "DOSAGE_WAFER";

        /// <summary>
        /// DOWNLOAD is the leading text of DOWNLOAD_FILE and DOWNLOADFILE_CLICK.
        /// LINKTO_DOWNLOADFILE and USER.ROLE_DOWNLOAD hold the word in other positions.
        /// </summary>
        public const string DOWNLOAD = "DOWNLOAD";
        public const string DOWNLOAD_FILE = "DOWNLOAD_FILE";
        public const string DOWNLOADFILE_CLICK = "DOWNLOADFILE_CLICK";
        public const string DRAG_DROP = "DRAG_DROP";
        public const string EDIT_SMTAG_ERROR = "EDIT_SMTAG_ERROR";
        public const string EDIT_SMTAGS = "EDIT_SMTAGS";
        public const string EDITFILE_CLOSEWINDOW = "EDITFILE_CLOSEWINDOW";
        public const string EMAILTEMPLATEDATA_INVALID = "EMAILTEMPLATEDATA_INVALID";
        /// <summary>
        /// EMBEDDEDIMAGE is the leading text of the EMBEDDEDIMAGE_ keys and of EMBEDDEDIMAGES, so
        /// only equality picks out the bare key. FILETYPE_EMBEDDEDIMAGE and
        /// WORKFLOW.EMBEDDEDIMAGE_FILE are separate strings.
        /// </summary>
        public const string EMBEDDEDIMAGE = "EMBEDDEDIMAGE";
        public const string EMBEDDEDIMAGE_FETCHINGERROR = "EMBEDDEDIMAGE_FETCHINGERROR";
        public const string EMBEDDEDIMAGE_GENERATING_ERROR = "EMBEDDEDIMAGE_GENERATING_ERROR";
        public const string EMBEDDEDIMAGE_NODATA = "EMBEDDEDIMAGE_NODATA";
        public const string EMBEDDEDIMAGE_PROCESSMSG = "EMBEDDEDIMAGE_PROCESSMSG";
        public const string EMBEDDEDIMAGES = "EMBEDDEDIMAGES";
        /// <summary>
        /// ERROR, MESSAGE, SUCCESS and WARNING are bare single-word keys. ERROR also appears inside
        /// many other keys, so a Contains("ERROR") test cannot single it out.
        /// </summary>
        public const string ERROR = "ERROR";
        public const string ERROR_ON_LOADING_METADATA = "ERROR_ON_LOADING_METADATA";
        public const string EXCEL = "EXCEL";
        public const string FACET_ITEM_FETCHINGERROR = "FACET_ITEM_FETCHINGERROR";
        public const string FEBRUARY = "FEBRUARY";
        /// <summary>
        /// FILE is the leading text of every FILE_, FILE1, FILE2 and FILE... key that follows, up
        /// to FILEVERSION_HISTRY_FETCHINGERROR, so only equality picks out the bare key.
        /// WORKFLOW.FILES is a different string in another class.
        /// </summary>
        public const string FILE = "FILE";
        public const string FILE_ALREADYEXISTS = "FILE_ALREADYEXISTS";
        public const string FILE_CHECKINERROR = "FILE_CHECKINERROR";
        public const string FILE_CHECKINPUBLISH_ERROR = "FILE_CHECKINPUBLISH_ERROR";
        /// <summary>
        /// FILE_CONTENTINVAILD and FILECONTENT_INVALID below are two different values, each spelled
        /// as written. WORKFLOW.FILEEXTENSION_ERROR is separate from FILE_EXTENSIONINVAILD here.
        /// </summary>
        public const string FILE_CONTENTINVAILD = "FILE_CONTENTINVAILD";
        public const string FILE_EXTENSIONINVAILD = "FILE_EXTENSIONINVAILD";
        public const string FILE_NEWLYADDED = "FILE_NEWLYADDED";
        public const string FILE_NOTEXISTS = "FILE_NOTEXISTS";
        public const string FILE_NOTHUMBNAIL = "FILE_NOTHUMBNAIL";
        public const string FILE_PUBLISHERROR = "FILE_PUBLISHERROR";
        public const string FILE_READCONTENT_NOACCESS = "FILE_READCONTENT_NOACCESS";
        public const string FILE_RECENTLYMODIFIED = "FILE_RECENTLYMODIFIED";
        public const string FILE_RENAMEERROR = "FILE_RENAMEERROR";
        public const string FILE_SELECTMSG = "FILE_SELECTMSG";
        public const string FILE_SHARED = "FILE_SHARED";
        public const string FILE_TYPE = "FILE_TYPE";
        public const string FILE_UNABLETODELETE = "FILE_UNABLETODELETE";
        public const string FILE_UPDATE = "FILE_UPDATE";
        public const string FILE_UPDATEERROR = "FILE_UPDATEERROR";
        public const string FILE1 = "FILE1";
        public const string FILE2 = "FILE2";
        public const string FILEACTION_INVALID = "FILEACTION_INVALID";
        public const string FILECOMMENT_SAVEERROR = "FILECOMMENT_SAVEERROR";
        public const string FILECOMPARE_ERROR = "FILECOMPARE_ERROR";
        public const string FILECOMPARED_SUCCESS = "FILECOMPARED_SUCCESS";
        public const string FILECONTENT_INVALID = "FILECONTENT_INVALID";
        public const string FILEDELETE_ACCESSDENIED = "FILEDELETE_ACCESSDENIED";
        public const string FILEDELETED_SUCCESS = "FILEDELETED_SUCCESS";
        public const string FILEDETAILS_FETCHINGERROR = "FILEDETAILS_FETCHINGERROR";
        public const string FILEID_INVALID = "FILEID_INVALID";
        public const string FILELOADDETAILS_ERROR = "FILELOADDETAILS_ERROR";
        public const string FILENAME = "FILENAME";
        public const string FILENAME_INVALID = "FILENAME_INVALID";
        public const string FILENOCONTENT = "FILENOCONTENT";
        public const string FILENOT_EXITS = "FILENOT_EXITS";
        public const string FILESAVED = "FILESAVED";
        public const string FILESAVED_SUCCESS = "FILESAVED_SUCCESS";
        public const string FILESHARE_ERROR = "FILESHARE_ERROR";
        public const string FILESIZE = "FILESIZE";
        public const string FILESMTAG_NOCHANGE = "FILESMTAG_NOCHANGE";
        public const string FILESMTAG_UPDATE_SUCCESS = "FILESMTAG_UPDATE_SUCCESS";
        /// <summary>
        /// The ten FILETYPE_ keys run from FILETYPE_BARCODE to FILETYPE_XMPDATA.
        /// FILETYPE_VIEWID_INVALID is among them although its ending reads differently, so
        /// StartsWith("FILETYPE_") returns all ten, including that one. FileTypeBarcode on the next
        /// line falls outside the test because of its case.
        /// </summary>
        public const string FILETYPE_BARCODE = "FILETYPE_BARCODE";
        public const string FILETYPE_BOUNDINGBOX = "FILETYPE_BOUNDINGBOX";
        public const string FILETYPE_COLORS = "FILETYPE_COLORS";
        public const string FILETYPE_EMBEDDEDIMAGE = "FILETYPE_EMBEDDEDIMAGE";
        public const string FILETYPE_LAYERS = "FILETYPE_LAYERS";
        public const string FILETYPE_PNGCOLOR = "FILETYPE_PNGCOLOR";
        public const string FILETYPE_PNGFILE = "FILETYPE_PNGFILE";
        public const string FILETYPE_PNGLAYER = "FILETYPE_PNGLAYER";
        public const string FILETYPE_VIEWID_INVALID = "FILETYPE_VIEWID_INVALID";
        public const string FILETYPE_XMPDATA = "FILETYPE_XMPDATA";
        /// <summary>
        /// FileTypeBarcode and FILETYPE_BARCODE differ in case and in the underscore. Even
        /// OrdinalIgnoreCase does not equate them, because "FILETYPEBARCODE" is compared with
        /// "FILETYPE_BARCODE".
        /// </summary>
        public const string FileTypeBarcode = "FileTypeBarcode";
        public const string FILEUPDATE_ERROR = "FILEUPDATE_ERROR";
        public const string FILEUPDATED_SUCCESS = "FILEUPDATED_SUCCESS";
        public const string FILEUPDATEDDETAILS_ERROR = "FILEUPDATEDDETAILS_ERROR";
        public const string FILEUPLOAD_SUCCESS = "FILEUPLOAD_SUCCESS";
        public const string FILEVERSION_ACCESSDENIED = "FILEVERSION_ACCESSDENIED";
        public const string FILEVERSION_HISTRY_FETCHINGERROR = "FILEVERSION_HISTRY_FETCHINGERROR";
        public const string FILTER = "FILTER";
        public const string FILTERS = "FILTERS";
        public const string FLICKER = "FLICKER";
        public const string FOLDER_NOTEXISTS = "FOLDER_NOTEXISTS";
        public const string FONTS = "FONTS";
        public const string FORMVERSIONID_INVALID = "FORMVERSIONID_INVALID";
        public const string FULLFILE = "FULLFILE";
        public const string GRADE = "GRADE";
        public const string HEIGHT = "HEIGHT";
        public const string HELLO_USER = "HELLO_USER";
        public const string HELP = "HELP";
        public const string HOME = "HOME";
        public const string INCORRECT_FACETTYPE = "INCORRECT_FACETTYPE";
        public const string INCORRECT_ITEMNAME = "INCORRECT_ITEMNAME";
        public const string INGNORE_CASE_SPACE = "INGNORE_CASE_SPACE";
        public const string INGNORE_WHITE_SPACE = "INGNORE_WHITE_SPACE";

        /// <summary>
        /// JANUARY sits here, between INGNORE_WHITE_SPACE and JSONDATA_INVALID. Month keys appear
        /// wherever alphabetical order puts them, so declaration order is not calendar order; JUNE,
        /// for instance, is declared after JULY.
        /// </summary>
        public const string JANUARY = "JANUARY";
        public const string JSONDATA_INVALID = "JSONDATA_INVALID";
        public const string JSONDATAPARAM_INVALID = "JSONDATAPARAM_INVALID";
        public const string JULY = "JULY";
        public const string JUNE = "JUNE";
        /// <summary>
        /// LASTMONTH and LASTWEEK go with TODAY, YESTERDAY, TWOWEEKSAGO, THREEWEEKSAGO and OLDER,
        /// seven keys in all. Their declaration order, LASTMONTH first and YESTERDAY last, follows
        /// the alphabet. A caller that needs any other order supplies it itself.
        /// </summary>
        public const string LASTMONTH = "LASTMONTH";
        public const string LASTWEEK = "LASTWEEK";
        /// <summary>
        /// LAYER is the leading text of LAYER_NAME, LAYERS and LAYERSEPARATION. FILETYPE_LAYERS,
        /// PNGLAYER and the VIEWER_LAYER_ keys hold the word in other positions. COLORSEPARATION
        /// and LAYERSEPARATION share a suffix.
        /// </summary>
        public const string LAYER = "LAYER";
        public const string LAYER_NAME = "LAYER_NAME";
        public const string LAYERS = "LAYERS";
        public const string LAYERSEPARATION = "LAYERSEPARATION";
        public const string LINK_TO_FILE = "LINK_TO_FILE";
        public const string LINKTO_DOWNLOADFILE = "LINKTO_DOWNLOADFILE";
        public const string LISTVIEW = "LISTVIEW";
        public const string LOGOUT = "LOGOUT";
        /// <summary>
        /// MANAGEARTWORK_TEAM shares its first word with MANAGEARTWORK_WITH_FOLLOWING_MSG.
        /// WORKFLOW.MANAGEARTWORKS_TEAM, with an S, is a separate value.
        /// </summary>
        public const string MANAGEARTWORK_TEAM = "MANAGEARTWORK_TEAM";
        public const string MANAGEARTWORK_WITH_FOLLOWING_MSG = "MANAGEARTWORK_WITH_FOLLOWING_MSG";
        public const string MANDATORY_FIELD = "MANDATORY_FIELD";
        public const string MANUAL_ALIGNMENT = "MANUAL_ALIGNMENT";
        public const string MARCH = "MARCH";
        public const string MASTERDATAUPDATE_SUCCESS = "MASTERDATAUPDATE_SUCCESS";
        public const string MAY = "MAY";
        public const string MEASUREMENT = "MEASUREMENT";
        public const string MEDIABOX = "MEDIABOX";
        public const string MESSAGE = "MESSAGE";
        public const string METADATA = "METADATA";
        public const string METADATA_INCORRECTDATA = "METADATA_INCORRECTDATA";
        public const string MORE = "MORE";
        public const string MOREDETAILS_CLICK = "MOREDETAILS_CLICK";
        public const string MORETAGS = "MORETAGS";
        public const string MYCHECKLIST = "MYCHECKLIST";
        public const string NEWFILE_ADDSMTAG = "NEWFILE_ADDSMTAG";
        /// <summary>
        /// NO_DATA_FOUND, NODATA_AVAILABLE, NODATAFOUND and NORECORDS are four separate strings;
        /// NO_DATA_FOUND and NODATAFOUND differ only by underscores. The _NODATA keys under other
        /// stems, such as BARCODE_NODATA and TILEREPORT_NODATA, are further distinct values.
        /// </summary>
        public const string NO_DATA_FOUND = "NO_DATA_FOUND";
        public const string NO_FILEFOUND = "NO_FILEFOUND";
        public const string NODATA_AVAILABLE = "NODATA_AVAILABLE";
        public const string NODATAFOUND = "NODATAFOUND";
        public const string NORECORDS = "NORECORDS";
        /// <summary>
        /// Notification keys use two stems: NOTIFICATION_NOTAVAIL, NOTIFICATIONLIST_FETCHINGERROR
        /// and NOTIFICATIONS, and then the eight NOTIFY_ keys plus NOTIFYDETAILS_FETCHINGERROR.
        /// SETNOTIFICATION_ERROR and WORKFLOW.EMAILNOTIFICATION hold the word in the middle.
        /// </summary>
        public const string NOTIFICATION_NOTAVAIL = "NOTIFICATION_NOTAVAIL";
        public const string NOTIFICATIONLIST_FETCHINGERROR = "NOTIFICATIONLIST_FETCHINGERROR";
        public const string NOTIFICATIONS = "NOTIFICATIONS";
        public const string NOTIFY_EMAIL = "NOTIFY_EMAIL";
        public const string NOTIFY_EMAILIDINVALID = "NOTIFY_EMAILIDINVALID";
        public const string NOTIFY_FILEDELETE_ERROR = "NOTIFY_FILEDELETE_ERROR";
        public const string NOTIFY_FILEMETADATAUPDATE_ERROR = "NOTIFY_FILEMETADATAUPDATE_ERROR";
        public const string NOTIFY_FILESHARING_ERROR = "NOTIFY_FILESHARING_ERROR";
        public const string NOTIFY_FILEUPDATE_ERROR = "NOTIFY_FILEUPDATE_ERROR";
        public const string NOTIFY_METADATAUPDATE_ERROR = "NOTIFY_METADATAUPDATE_ERROR";
        public const string NOTIFY_RELATEDFILEUPDATE_ERROR = "NOTIFY_RELATEDFILEUPDATE_ERROR";
        public const string NOTIFYDETAILS_FETCHINGERROR = "NOTIFYDETAILS_FETCHINGERROR";
        public const string NOVEMBER = "NOVEMBER";
        public const string OCTOBER = "OCTOBER";
        public const string OLDER = "OLDER";
        /// <summary>
        /// ONLY_NUMBERS, ONLY_PDFFILES and ONLY_SAMEEXT share the ONLY_ prefix.
        /// WORKFLOW.WF_ONLYPDFFILESMSG runs the words together and holds a different value from
        /// ONLY_PDFFILES.
        /// </summary>
        public const string ONLY_NUMBERS = "ONLY_NUMBERS";
        public const string ONLY_PDFFILES = "ONLY_PDFFILES";
        public const string ONLY_SAMEEXT = "ONLY_SAMEEXT";
        public const string OVERLAY = "OVERLAY";
        /// <summary>
        /// PARAMETER is the leading text of PARAMETER_INVALID, while DATAPARAM_INVALID and
        /// JSONDATAPARAM_INVALID shorten the word. DATAPARAM_INVALID is also how
        /// JSONDATAPARAM_INVALID ends, so EndsWith("DATAPARAM_INVALID") matches both.
        /// </summary>
        public const string PARAMETER = "PARAMETER";
        public const string PARAMETER_INVALID = "PARAMETER_INVALID";
        public const string PARSINGFORMXML_ERROR = "PARSINGFORMXML_ERROR";
        public const string PDFFILE_NOTCREATED = "PDFFILE_NOTCREATED";
        public const string PDFRELOAD = "PDFRELOAD";
        public const string PENDINGFILE_FETCHINGERROR = "PENDINGFILE_FETCHINGERROR";
        /// <summary>
        /// PNG_FILE, PNGCOLOR, pngfile and PNGLAYER are four values. PNG_FILE and pngfile differ in
        /// case and in the underscore, so even a case-insensitive comparison does not equate them.
        /// FILETYPE_PNGFILE, FILETYPE_PNGCOLOR and FILETYPE_PNGLAYER are three more separate keys.
        /// </summary>
        public const string PNG_FILE = "PNG_FILE";
        public const string PNGCOLOR = "PNGCOLOR";
        /// <summary>
        /// pngfile is all lower case. OrdinalIgnoreCase treats it as equal to "PNGFILE", but the
        /// default ordinal comparison does not. FILETYPE_PNGFILE holds different text.
        /// </summary>
        public const string pngfile = "pngfile";
        public const string PNGLAYER = "PNGLAYER";
        public const string PUBLISH = "PUBLISH";
        public const string QUALITY = "QUALITY";
        public const string RECENT_DOCUMENTS = "RECENT_DOCUMENTS";
        public const string REFRESH_VIEWER_PAGE = "REFRESH_VIEWER_PAGE";
        /// <summary>
        /// The RELATEDFILE_ and RELATEDFILES_ runs differ by one S. The five RELATEDFILE_ keys end
        /// in ADDEDBY, DELETEDBY, DELETEDSUCCESS, SHAREDBY and UPDATEDBY. StartsWith("RELATEDFILE")
        /// takes these together with RELATEDFILES, the RELATEDFILES_ run and
        /// RELATEDFILESUPLOAD_NOACCESS.
        /// </summary>
        public const string RELATEDFILE_ADDEDBY = "RELATEDFILE_ADDEDBY";
        public const string RELATEDFILE_DELETEDBY = "RELATEDFILE_DELETEDBY";
        public const string RELATEDFILE_DELETEDSUCCESS = "RELATEDFILE_DELETEDSUCCESS";
        public const string RELATEDFILE_SHAREDBY = "RELATEDFILE_SHAREDBY";
        public const string RELATEDFILE_UPDATEDBY = "RELATEDFILE_UPDATEDBY";
        public const string RELATEDFILES = "RELATEDFILES";
        /// <summary>
        /// Twelve RELATEDFILES_ keys follow, and StartsWith("RELATEDFILES_") returns exactly these
        /// twelve. RELATEDFILES and RELATEDFILESUPLOAD_NOACCESS have no underscore right after
        /// FILES, and VIEWER_RELATEDFILES_BUILDINGERROR and the WORKFLOWRELATEDFILES_ keys start
        /// differently.
        /// </summary>
        public const string RELATEDFILES_ADDED = "RELATEDFILES_ADDED";
        public const string RELATEDFILES_BUILDLIST_ERROR = "RELATEDFILES_BUILDLIST_ERROR";
        public const string RELATEDFILES_CREATEFILE_ERROR = "RELATEDFILES_CREATEFILE_ERROR";
        public const string RELATEDFILES_DELETE_MSG = "RELATEDFILES_DELETE_MSG";
        public const string RELATEDFILES_DELETEERROR = "RELATEDFILES_DELETEERROR";
        public const string RELATEDFILES_FETCHINGDATA_ERROR = "RELATEDFILES_FETCHINGDATA_ERROR";
        public const string RELATEDFILES_FETCHINGERROR = "RELATEDFILES_FETCHINGERROR";
        public const string RELATEDFILES_GENERATING_ERROR = "RELATEDFILES_GENERATING_ERROR";
        public const string RELATEDFILES_PROCESSERROR = "RELATEDFILES_PROCESSERROR";
        public const string RELATEDFILES_SAVE_ERROR = "RELATEDFILES_SAVE_ERROR";
        public const string RELATEDFILES_UPDATENOACCESS = "RELATEDFILES_UPDATENOACCESS";
        public const string RELATEDFILES_UPLOAD_ERROR = "RELATEDFILES_UPLOAD_ERROR";
        public const string RELATEDFILESUPLOAD_NOACCESS = "RELATEDFILESUPLOAD_NOACCESS";
        public const string REMOVEBOOKMARK_CLICK = "REMOVEBOOKMARK_CLICK";
        /// <summary>
        /// REPORT is the leading text of twenty-nine REPORT_ keys, running to
        /// REPORT_REQUEST_NUMBER. The TILEREPORT_ keys and VIEWREPORT_NOACCESS hold the word later
        /// in the name.
        /// </summary>
        public const string REPORT = "REPORT";
        public const string REPORT_ACTIVITY_OVERVIEW = "REPORT_ACTIVITY_OVERVIEW";
        public const string REPORT_ARTWORK_BY_CATEGORY = "REPORT_ARTWORK_BY_CATEGORY";
        public const string REPORT_ARTWORK_BY_COUNTRY = "REPORT_ARTWORK_BY_COUNTRY";
        public const string REPORT_ARTWORK_BY_PRODUCT = "REPORT_ARTWORK_BY_PRODUCT";
        public const string REPORT_ARTWORK_FILES_UPLOADED = "REPORT_ARTWORK_FILES_UPLOADED";
        public const string REPORT_ARTWORK_PDF_FILES = "REPORT_ARTWORK_PDF_FILES";
        public const string REPORT_ARTWORK_REQUEST = "REPORT_ARTWORK_REQUEST";
        public const string REPORT_ARTWORK_REQUEST_BY_STATUS = "REPORT_ARTWORK_REQUEST_BY_STATUS";
        /// <summary>
        /// The six REPORT_AVERAGE_ keys and the five REPORT_NO_OF_ keys share stems.
        /// REPORT_NO_OF_INTERNAL_REJECTION and REPORT_NUMBER_OF_INTERNAL_REJECTIONS are two
        /// distinct values. AVG_APPROVALTIME is separate from REPORT_AVERAGE_APPROVAL_TIME.
        /// </summary>
        public const string REPORT_AVERAGE_APPROVAL_TIME = "REPORT_AVERAGE_APPROVAL_TIME";
        public const string REPORT_AVERAGE_CHANGE_REQUEST = "REPORT_AVERAGE_CHANGE_REQUEST";
        public const string REPORT_AVERAGE_NEW_REQUESTS = "REPORT_AVERAGE_NEW_REQUESTS";
        public const string REPORT_AVERAGE_NO_OF_DAYS = "REPORT_AVERAGE_NO_OF_DAYS";
        public const string REPORT_AVERAGE_TIME_PER_ACTIVITY = "REPORT_AVERAGE_TIME_PER_ACTIVITY";
        public const string REPORT_AVERAGE_TIME_PER_USER = "REPORT_AVERAGE_TIME_PER_USER";
        public const string REPORT_CHANGE = "REPORT_CHANGE";
        public const string REPORT_COUNT = "REPORT_COUNT";
        public const string REPORT_FILES_REQUESTED = "REPORT_FILES_REQUESTED";
        public const string REPORT_FILES_UPLOADED = "REPORT_FILES_UPLOADED";
        public const string REPORT_NEW = "REPORT_NEW";
        public const string REPORT_NO_OF_ARTWORK_FILES = "REPORT_NO_OF_ARTWORK_FILES";
        public const string REPORT_NO_OF_ARTWORK_PDF_FILES = "REPORT_NO_OF_ARTWORK_PDF_FILES";
        public const string REPORT_NO_OF_ARTWORK_REQUESTS = "REPORT_NO_OF_ARTWORK_REQUESTS";
        public const string REPORT_NO_OF_INTERNAL_REJECTION = "REPORT_NO_OF_INTERNAL_REJECTION";
        public const string REPORT_NO_OF_REVIEWS = "REPORT_NO_OF_REVIEWS";
        public const string REPORT_NUMBER_OF_INTERNAL_REJECTIONS = "REPORT_NUMBER_OF_INTERNAL_REJECTIONS";
        public const string REPORT_ONTIME = "REPORT_ONTIME";
        public const string REPORT_OVERDUE = "REPORT_OVERDUE";
        public const string REPORT_PARTICIPANT_OVERVIEW = "REPORT_PARTICIPANT_OVERVIEW";
        public const string REPORT_REQUEST_NUMBER = "REPORT_REQUEST_NUMBER";
        public const string RESET_DATA = "RESET_DATA";
        public const string RESOLUTION = "RESOLUTION";
        public const string RESPONSEDATA_PARSINGERROR = "RESPONSEDATA_PARSINGERROR";

        public const string ROLEID_INVALID = "ROLEID_INVALID";
        /// <summary>
        /// There are four SAMPLEFILE_ keys and SAMPLERELATEDFILE_DELETE_ERROR.
        /// UPDATE_SAMPLEFILE_ERROR and VIEWER_SAMPLEFILEUPDATE_ERROR put the verb elsewhere, and
        /// SAMPLEFILE_UPDATE_ERROR and UPDATE_SAMPLEFILE_ERROR are different values.
        /// </summary>
        public const string SAMPLEFILE_COMMENT_ERROR = "SAMPLEFILE_COMMENT_ERROR";
        public const string SAMPLEFILE_DELETE_ERROR = "SAMPLEFILE_DELETE_ERROR";
        public const string SAMPLEFILE_REVISE_ERROR = "SAMPLEFILE_REVISE_ERROR";
        public const string SAMPLEFILE_UPDATE_ERROR = "SAMPLEFILE_UPDATE_ERROR";
        public const string SAMPLERELATEDFILE_DELETE_ERROR = "SAMPLERELATEDFILE_DELETE_ERROR";
        public const string SAVE_FILE = "SAVE_FILE";
        public const string SAVEDATA_ERROR = "SAVEDATA_ERROR";
        public const string SEARCH_RESULT = "SEARCH_RESULT";
        /// <summary>
        /// SESSIONDB_INVALID and SESSIONUSER_INVALID share the SESSION stem. SEESSION_TIMEDOUT,
        /// spelled as written, falls outside a StartsWith("SESSION") test.
        /// </summary>
        public const string SEESSION_TIMEDOUT = "SEESSION_TIMEDOUT";
        public const string SELECT = "SELECT";
        public const string SELECT_POINT_IN_FILE1 = "SELECT_POINT_IN_FILE1";
        public const string SELECT_POINT_IN_FILE2 = "SELECT_POINT_IN_FILE2";
        public const string SELECTCHECKLIST = "SELECTCHECKLIST";
        public const string SELECTIONDATA_ERROR = "SELECTIONDATA_ERROR";
        public const string SEPTEMBER = "SEPTEMBER";
        public const string SESSIONDB_INVALID = "SESSIONDB_INVALID";
        public const string SESSIONUSER_INVALID = "SESSIONUSER_INVALID";
        public const string SETNOTIFICATION_ERROR = "SETNOTIFICATION_ERROR";
        /// <summary>
        /// SHARE_FILE, SHAREARTWORK_NOACCESS, SHAREFILE_CLICK and SHAREWITH begin with SHARE.
        /// FILE_SHARED, FILESHARE_ERROR and the ..._SHAREDBY keys hold it later in the name.
        /// </summary>
        public const string SHARE_FILE = "SHARE_FILE";
        public const string SHAREARTWORK_NOACCESS = "SHAREARTWORK_NOACCESS";
        public const string SHAREFILE_CLICK = "SHAREFILE_CLICK";
        public const string SHAREWITH = "SHAREWITH";
        public const string SHOW_ALL = "SHOW_ALL";
        public const string SIDE_BY_SIDE = "SIDE_BY_SIDE";
        public const string SL = "SL";
        /// <summary>
        /// SMARTTAG_UPDATE_SUCCESS, SMARTTAGDATA_EMPTY and SMARTTAGS_UPDATEDBY join the SMARTTAG
        /// stem in three ways. FILESMTAG_UPDATE_SUCCESS is a separate value from
        /// SMARTTAG_UPDATE_SUCCESS.
        /// </summary>
        public const string SMARTTAG_UPDATE_SUCCESS = "SMARTTAG_UPDATE_SUCCESS";
        public const string SMARTTAGDATA_EMPTY = "SMARTTAGDATA_EMPTY";
        public const string SMARTTAGS_UPDATEDBY = "SMARTTAGS_UPDATEDBY";
        /// <summary>
        /// Forty SMTAG_ keys follow, from SMTAG_ARTWORKCODE to SMTAG_VARIANT. SMTAGUPDATE_NOACEESS
        /// after them has no underscore after SMTAG, so StartsWith("SMTAG_") leaves it out. The
        /// same prefix holds different members in USER and WORKFLOW, so the class decides which set
        /// a SMTAG_ name belongs to.
        /// </summary>
        public const string SMTAG_ARTWORKCODE = "SMTAG_ARTWORKCODE";
        public const string SMTAG_BRAND = "SMTAG_BRAND";
        public const string SMTAG_CATEGORY = "SMTAG_CATEGORY";
        public const string SMTAG_CHANNELTYPE = "SMTAG_CHANNELTYPE";
        public const string SMTAG_COMPONENTTYPE = "SMTAG_COMPONENTTYPE";
        public const string SMTAG_COUNTRY = "SMTAG_COUNTRY";
        public const string SMTAG_CUSTOMER = "SMTAG_CUSTOMER";
        public const string SMTAG_DISTRIBUTOR = "SMTAG_DISTRIBUTOR";
        public const string SMTAG_DIVISION = "SMTAG_DIVISION";
        public const string SMTAG_DOSAGEFORM = "SMTAG_DOSAGEFORM";
        public const string SMTAG_EFFECTIVEDATE = "SMTAG_EFFECTIVEDATE";
        public const string SMTAG_FILETYPE = "SMTAG_FILETYPE";
        public const string SMTAG_FORMULATION = "SMTAG_FORMULATION";
        public const string SMTAG_FORMULATIONDETAILED = "SMTAG_FORMULATIONDETAILED";
        /// <summary>
        /// SMTAG_ISREQUIRED, SMTAG_LOADERROR, SMTAG_NOTFOUND, SMTAG_SELECTIONS and
        /// SMTAG_UNIQUEFIELD_INVALID sit among the SMTAG_ keys by alphabet. A prefix test over
        /// SMTAG_ returns them along with keys such as SMTAG_BRAND and SMTAG_COUNTRY, so telling
        /// the two kinds apart takes the full names.
        /// </summary>
        public const string SMTAG_ISREQUIRED = "SMTAG_ISREQUIRED";
        public const string SMTAG_ITEMCODE = "SMTAG_ITEMCODE";
        public const string SMTAG_LOADERROR = "SMTAG_LOADERROR";
        public const string SMTAG_MANUFACTUREDAT = "SMTAG_MANUFACTUREDAT";
        public const string SMTAG_MANUFACTUREDBY = "SMTAG_MANUFACTUREDBY";
        public const string SMTAG_NOTFOUND = "SMTAG_NOTFOUND";
        public const string SMTAG_OBSELETEDATE = "SMTAG_OBSELETEDATE";
        public const string SMTAG_PACKSIZE = "SMTAG_PACKSIZE";
        public const string SMTAG_PACKTYPE = "SMTAG_PACKTYPE";
        public const string SMTAG_PRINTER = "SMTAG_PRINTER";
        public const string SMTAG_PRODUCT = "SMTAG_PRODUCT";
        public const string SMTAG_PRODUCTCODE = "SMTAG_PRODUCTCODE";
        public const string SMTAG_PROJECTNAME = "SMTAG_PROJECTNAME";
        public const string SMTAG_REGION = "SMTAG_REGION";
        public const string SMTAG_REGISTRATIONNO = "SMTAG_REGISTRATIONNO";
        public const string SMTAG_SELECTIONS = "SMTAG_SELECTIONS";
        public const string SMTAG_SKUCODE = "SMTAG_SKUCODE";
        public const string SMTAG_SKUNAME = "SMTAG_SKUNAME";
        public const string SMTAG_STRENGTH = "SMTAG_STRENGTH";
        public const string SMTAG_SUB_BRAND = "SMTAG_SUB_BRAND";
        public const string SMTAG_SUBCATEGORY = "SMTAG_SUBCATEGORY";
        public const string SMTAG_SUPPLYSTATUS = "SMTAG_SUPPLYSTATUS";
        public const string SMTAG_UNIQUEFIELD_INVALID = "SMTAG_UNIQUEFIELD_INVALID";
        public const string SMTAG_UNITOFMEASUREMENT = "SMTAG_UNITOFMEASUREMENT";
        public const string SMTAG_UNITPERPACK = "SMTAG_UNITPERPACK";
        public const string SMTAG_VARIANT = "SMTAG_VARIANT";
        public const string SMTAGUPDATE_NOACEESS = "SMTAGUPDATE_NOACEESS";
        public const string SORTORDERLIST_INVALID = "SORTORDERLIST_INVALID";
        public const string SORTORDERLIST_SETTINGERROR = "SORTORDERLIST_SETTINGERROR";
        public const string SOURCETYPE = "SOURCETYPE";
        public const string SUCCESS = "SUCCESS";
        /// <summary>
        /// SUPPLYSTATUS_COMMERICAL, SUPPLYSTATUS_OBSOLETE and SUPPLYSTATUS_REGISTRATION are this
        /// class's three SUPPLYSTATUS_ keys. WORKFLOW.SUPPLYSTATUS_NAME also starts with
        /// SUPPLYSTATUS_, so a StartsWith test run over both classes takes it too.
        /// SMTAG_SUPPLYSTATUS is outside the prefix.
        /// </summary>
        public const string SUPPLYSTATUS_COMMERICAL = "SUPPLYSTATUS_COMMERICAL";
        public const string SUPPLYSTATUS_OBSOLETE = "SUPPLYSTATUS_OBSOLETE";
        public const string SUPPLYSTATUS_REGISTRATION = "SUPPLYSTATUS_REGISTRATION";
        public const string SUPPORT = "SUPPORT";
        /// <summary>
        /// THESE_LINK_WILLBE_ACTIVE and THIS_LINK_WILLBE_ACTIVE form a pair that differs only in
        /// the first word.
        /// </summary>
        public const string THESE_LINK_WILLBE_ACTIVE = "THESE_LINK_WILLBE_ACTIVE";
        public const string THIS_LINK_WILLBE_ACTIVE = "THIS_LINK_WILLBE_ACTIVE";
        public const string THREEWEEKSAGO = "THREEWEEKSAGO";
        public const string THUMBNAIL = "THUMBNAIL";
        public const string TILEREPORT_ERROR = "TILEREPORT_ERROR";
        public const string TILEREPORT_NODATA = "TILEREPORT_NODATA";
        public const string TILEVIEW = "TILEVIEW";
        public const string TODAY = "TODAY";
        public const string TOOLS = "TOOLS";
        public const string TRIMBOX = "TRIMBOX";
        public const string TWOWEEKSAGO = "TWOWEEKSAGO";
        public const string TYPE_OF_COMPARE = "TYPE_OF_COMPARE";
        public const string TYPE_YOURTEXT = "TYPE_YOURTEXT";
        public const string UOM_A = "UOM_A";
        public const string UOM_AMBA1U = "UOM_AMBA1U";
        public const string UOM_AU = "UOM_AU";
        public const string UOM_BAU = "UOM_BAU";
        public const string UOM_CCID50 = "UOM_CCID50";
        public const string UOM_CFU = "UOM_CFU";
        public const string UOM_CI = "UOM_CI";
        public const string UOM_CM2 = "UOM_CM2";
        public const string UOM_D = "UOM_D";
        public const string UOM_DAGU = "UOM_DAGU";
        public const string UOM_FFU = "UOM_FFU";
        public const string UOM_G = "UOM_G";
        public const string UOM_H = "UOM_H";
        public const string UOM_HPC = "UOM_HPC";
        public const string UOM_HPM = "UOM_HPM";
        public const string UOM_HPQ = "UOM_HPQ";
        public const string UOM_HPX = "UOM_HPX";
        public const string UOM_IU = "UOM_IU";
        public const string UOM_KG = "UOM_KG";
        public const string UOM_KPC = "UOM_KPC";
        public const string UOM_L = "UOM_L";
        public const string UOM_LF = "UOM_LF";
        public const string UOM_MCI = "UOM_MCI";
        public const string UOM_MEQ = "UOM_MEQ";
        public const string UOM_MG = "UOM_MG";
        public const string UOM_MGML = "UOM_MGML";
        public const string UOM_MIN = "UOM_MIN";
        public const string UOM_ML = "UOM_ML";
        public const string UOM_MM = "UOM_MM";
        public const string UOM_MMOL = "UOM_MMOL";
        public const string UOM_MO = "UOM_MO";
        public const string UOM_MOL = "UOM_MOL";
        public const string UOM_NG = "UOM_NG";
        public const string UOM_NMOL = "UOM_NMOL";
        public const string UOM_PFU = "UOM_PFU";
        public const string UOM_PNU = "UOM_PNU";
        public const string UOM_S = "UOM_S";
        public const string UOM_TCID50 = "UOM_TCID50";
        public const string UOM_U = "UOM_U";
        public const string UOM_UCI = "UOM_UCI";
        public const string UOM_UG = "UOM_UG";
        public const string UOM_UL = "UOM_UL";
        public const string UOM_UM = "UOM_UM";
        public const string UOM_UMOL = "UOM_UMOL";
        public const string UOM_USPU = "UOM_USPU";
        public const string UOM_WK = "UOM_WK";
        public const string UPDATE = "UPDATE";
        public const string UPDATE_SAMPLEFILE_ERROR = "UPDATE_SAMPLEFILE_ERROR";
        public const string UPDATED_BY = "UPDATED_BY";
        public const string UPDATEDDATE = "UPDATEDDATE";
        public const string UPDATEMETADATA_ERROR = "UPDATEMETADATA_ERROR";
        public const string UPDATINGVERSIONTITLE_ERROR = "UPDATINGVERSIONTITLE_ERROR";
        public const string UPLOAD = "UPLOAD";
        public const string UPLOAD_ARTWORKFILE = "UPLOAD_ARTWORKFILE";
        public const string UPLOAD_CANCEL = "UPLOAD_CANCEL";
        public const string UPLOAD_CLEARALL = "UPLOAD_CLEARALL";
        public const string UPLOAD_COMPLETED = "UPLOAD_COMPLETED";
        public const string UPLOAD_COMPLETING = "UPLOAD_COMPLETING";
        public const string UPLOAD_DROPFILES = "UPLOAD_DROPFILES";
        public const string UPLOAD_FILES = "UPLOAD_FILES";
        public const string UPLOAD_MORETAGS = "UPLOAD_MORETAGS";
        public const string UPLOAD_NEWFILEVERSION = "UPLOAD_NEWFILEVERSION";
        public const string UPLOAD_SELECT = "UPLOAD_SELECT";
        public const string UPLOAD_UPLOAD = "UPLOAD_UPLOAD";
        public const string UPLOAD_UPLOADALL = "UPLOAD_UPLOADALL";
        public const string UPLOAD_UPLOADFILE = "UPLOAD_UPLOADFILE";
        public const string UPLOADED_BY = "UPLOADED_BY";
        public const string UPLOADFILE_NOACCESS = "UPLOADFILE_NOACCESS";
        public const string UPLOADLABLE = "UPLOADLABLE";
        public const string UPLOADNEWFILE_CLICK = "UPLOADNEWFILE_CLICK";
        public const string URL_INVALID = "URL_INVALID";
        public const string USERID_INVALID = "USERID_INVALID";
        public const string VALUE = "VALUE";
        public const string VERSION = "VERSION";
        public const string VERSIONV = "VERSIONV";
        public const string VIEW = "VIEW";
        public const string VIEW_FILECLICK = "VIEW_FILECLICK";
        public const string VIEW_FILEHISTORY = "VIEW_FILEHISTORY";
        public const string VIEW_OTHER_VERSIONS = "VIEW_OTHER_VERSIONS";
        public const string VIEWBOOKMARKED_FILES = "VIEWBOOKMARKED_FILES";
        public const string VIEWER_ADDCOMM_ERROR = "VIEWER_ADDCOMM_ERROR";
        public const string VIEWER_AUDITLISTINVALID = "VIEWER_AUDITLISTINVALID";
        public const string VIEWER_BARCODE_FETCHINGERROR = "VIEWER_BARCODE_FETCHINGERROR";
        public const string VIEWER_BARCODE_GENERATING_ERROR = "VIEWER_BARCODE_GENERATING_ERROR";
        public const string VIEWER_BARCODE_NODATA = "VIEWER_BARCODE_NODATA";
        public const string VIEWER_BARCODE_PROCESSMSG = "VIEWER_BARCODE_PROCESSMSG";
        public const string VIEWER_CHECKLIST_FETCHINGERROR = "VIEWER_CHECKLIST_FETCHINGERROR";
        public const string VIEWER_COLOR_FETCHINGERROR = "VIEWER_COLOR_FETCHINGERROR";
        public const string VIEWER_COLOR_GENERATING_ERROR = "VIEWER_COLOR_GENERATING_ERROR";
        public const string VIEWER_COLOR_NODATA = "VIEWER_COLOR_NODATA";
        public const string VIEWER_COLOR_PROCESSMSG = "VIEWER_COLOR_PROCESSMSG";
        public const string VIEWER_COMMENT_ADDED = "VIEWER_COMMENT_ADDED";
        public const string VIEWER_DISCUSSIONTHREAD_INVALID = "VIEWER_DISCUSSIONTHREAD_INVALID";
        public const string VIEWER_DISTHREAD_ERROR = "VIEWER_DISTHREAD_ERROR";
        public const string VIEWER_DISTHREAD_SETTING_ERROR = "VIEWER_DISTHREAD_SETTING_ERROR";
        public const string VIEWER_FILEHISTORY_FETCHINGERROR = "VIEWER_FILEHISTORY_FETCHINGERROR";
        public const string VIEWER_FILELOAD_UNABLE = "VIEWER_FILELOAD_UNABLE";
        public const string VIEWER_FONT_FETCHINGERROR = "VIEWER_FONT_FETCHINGERROR";
        public const string VIEWER_FONT_GENERATING_ERROR = "VIEWER_FONT_GENERATING_ERROR";
        public const string VIEWER_FONT_NODATA = "VIEWER_FONT_NODATA";
        public const string VIEWER_FONT_PROCESSMSG = "VIEWER_FONT_PROCESSMSG";
        public const string VIEWER_INITERROR = "VIEWER_INITERROR";
        public const string VIEWER_LAYER_FETCHINGERROR = "VIEWER_LAYER_FETCHINGERROR";
        public const string VIEWER_LAYER_GENERATING_ERROR = "VIEWER_LAYER_GENERATING_ERROR";
        public const string VIEWER_LAYER_PROCESSMSG = "VIEWER_LAYER_PROCESSMSG";
        public const string VIEWER_LIST_OF_ANNOTATIONS = "VIEWER_LIST_OF_ANNOTATIONS";
        public const string VIEWER_METADATA_INCORRECTDATA = "VIEWER_METADATA_INCORRECTDATA";
        public const string VIEWER_NOCOLOR = "VIEWER_NOCOLOR";
        public const string VIEWER_NOFONT = "VIEWER_NOFONT";
        public const string VIEWER_NOLAYERS = "VIEWER_NOLAYERS";
        public const string VIEWER_RELATEDFILES_BUILDINGERROR = "VIEWER_RELATEDFILES_BUILDINGERROR";
        public const string VIEWER_SAMPLEFILEUPDATE_ERROR = "VIEWER_SAMPLEFILEUPDATE_ERROR";
        public const string VIEWER_SHOW_THUMBNAILS = "VIEWER_SHOW_THUMBNAILS";
        public const string VIEWER_TEXT_NODATA = "VIEWER_TEXT_NODATA";
        public const string VIEWER_TYPE_NOTDEFINED = "VIEWER_TYPE_NOTDEFINED";
        public const string VIEWER_TYPE_UNKNOWN = "VIEWER_TYPE_UNKNOWN";
        public const string VIEWIN_FULLSCREEN = "VIEWIN_FULLSCREEN";
        public const string VIEWREPORT_NOACCESS = "VIEWREPORT_NOACCESS";
        public const string VIEWXMP = "VIEWXMP";
        public const string WARNING = "WARNING";
        public const string WF_PACKAGEID_INVALID = "WF_PACKAGEID_INVALID";
        public const string WIDTH = "WIDTH";
        public const string WORKFLOW_FILEVERSIONID_INVALID = "WORKFLOW_FILEVERSIONID_INVALID";
        public const string WORKFLOW_INBOXTYPE_INVALID = "WORKFLOW_INBOXTYPE_INVALID";
        public const string WORKFLOW_LOCKFILE = "WORKFLOW_LOCKFILE";
        public const string WORKFLOW_PACKAGEID_INVALID = "WORKFLOW_PACKAGEID_INVALID";
        public const string WORKFLOW_PARTICIPANTID_INVALID = "WORKFLOW_PARTICIPANTID_INVALID";
        public const string WORKFLOW_REQUESTNUMBER_INVALID = "WORKFLOW_REQUESTNUMBER_INVALID";
        public const string WORKFLOW_REVISEFILE = "WORKFLOW_REVISEFILE";
        public const string WORKFLOW_WORKITEMID_INVALID = "WORKFLOW_WORKITEMID_INVALID";
        public const string WORKFLOWRELATEDFILES_FETCHINGERROR = "WORKFLOWRELATEDFILES_FETCHINGERROR";
        public const string WORKFLOWRELATEDFILES_UNAVAILABLE = "WORKFLOWRELATEDFILES_UNAVAILABLE";
        public const string XMPDATA = "XMPDATA";
        public const string XMPDATA_FILE = "XMPDATA_FILE";
        public const string YESTERDAY = "YESTERDAY";
        public const string FILE_SIZEEMPTY = "FILE_SIZEEMPTY";
    }
    #endregion
}
