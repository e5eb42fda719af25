/*
 * Defines integer status codes as public constants and turns a code into message text by asking a
 * Util.language object for a string key. The intended order of calls is to construct, call
 * loadlanguage with a culture and an install folder so that obj_lang exists, call getstatustext as
 * often as needed, and then call Dispose, which releases obj_lang and sets it back to null.
 * getstatustext compares the code against the constants in one long if/else chain and passes the
 * matching literal key to obj_lang.getvalue. A code with no branch yields an empty string. The
 * constants need no instance and no loaded language; only text lookup depends on obj_lang.
 */
using System;
namespace Fendetec.Global
{
    /// <summary>
    /// Its IDisposable implementation releases the language object that loadlanguage creates. The
    /// constants are compile-time values reachable through the class name alone, so code that only
    /// needs a number never creates an instance. Code that wants message text needs an instance
    /// that has been through loadlanguage. Every const here is public, so another assembly that
    /// uses one gets the value copied in when that assembly is built. Changing a number here
    /// therefore reaches that assembly only after it is rebuilt.
    /// </summary>
    public class errorconstants :IDisposable
    {
        /// <summary>
        /// Keeps Dispose(bool) from running its cleanup twice. The flag turns true only on the
        /// explicit-disposal path, so a second Dispose() call finds it set and does nothing. The
        /// finalizer path never sets it.
        /// </summary>
        bool IsDisposed = false;
        /// <summary>
        /// getstatustext checks this code with its own if statement ahead of the main if/else chain
        /// and looks it up under the key EVENT_ADDEVENTFAIL. getstatustext tells codes apart only
        /// by numeric value. A new constant therefore needs a value no other constant uses, or the
        /// branch tested first for that value decides its text.
        /// </summary>
        public const int EVENT_ADDEVENTFAIL = 221071;

        #region FORMS

        //FORMS
        public const int FORM_SECURITYALREDYEXISTS = 171111;
        /// <summary>
        /// FORM_SECURITYALREDYEXISTS, declared just above, and the codes down to FORM_NAMEINVALID
        /// are looked up under keys spelled exactly like their constant names. The keys are string
        /// literals and are not derived from the identifiers, so renaming a constant leaves its
        /// lookup key unchanged. Adding a constant likewise adds no lookup until a branch names its
        /// key.
        /// </summary>
        public const int FORM_SECURITYIDINVALID = 171116;
        public const int FORM_PARAMETERALREADYEXITS = 171117;
        public const int FORM_NAMEINVALID = 171120;
        /// <summary>
        /// getstatustext has no branch comparing against FORM_DBCOLUMNMISMATCH. For 171121 it
        /// passes through the whole chain and returns the empty string it started with. Among the
        /// codes declared in this FORMS region, it is the only one in that position.
        /// </summary>
        public const int FORM_DBCOLUMNMISMATCH = 171121;
        /// <summary>
        /// From FORM_INVALIDFRMVERSIONID down to FORM_NAMEALREDYEXISTS, the lookup key is not the
        /// constant name: getstatustext inserts CT_ after the FORM_ prefix. For example, 171001
        /// matches FORM_INVALIDFRMVERSIONID and reads the key FORM_CT_INVALIDFRMVERSIONID. These
        /// branches form the CONTROLFORMS region of the chain, so the language data must carry the
        /// FORM_CT_ spelling for them.
        /// </summary>
        public const int FORM_INVALIDFRMVERSIONID = 171001;
        public const int FORM_INVALIDSORTORDER = 171002;
        public const int FORM_INVALIDSEARCHVALUE = 171003;
        public const int FORM_INVALIDDISPLAYNAME = 171004;
        public const int FORM_INVALIDFORMNAME = 171005;
        public const int FORM_INVALIDOLDFORMID = 171006;
        public const int FORM_INVALIDNEWFORMID = 171007;
        public const int FORM_INVALIDFORMHTML = 171008;
        public const int FORM_INVALIDFORMMODEL = 171009;
        public const int FORM_INVALIDFORMSCRIPT = 171010;
        public const int FORM_INVALIDNODEID = 171011;
        public const int FORM_INVALIDPARENTNODEID = 171012;
        public const int FORM_INVALIDPRIMARYCOL = 171013;
        public const int FORM_INVALIDTABLENAME = 171014;
        public const int FORM_INVALIDALIASNAME = 171015;
        public const int FORM_INVALIDJOINSYNTAX = 171016;
        public const int FORM_INVALIDJOINCONDITION = 171017;
        public const int FORM_INVALIDREPEATNODE = 171018;
        public const int FORM_INVALIDPARENTNODE = 171019;
        public const int FORM_INVALIDPARAMETERID = 171020;
        public const int FORM_INVALIDPARENT = 171021;
        public const int FORM_INVALIDCOLLENGTH = 171022;
        /// <summary>
        /// Looked up as FORM_CT_SECNOTFOUND. It is the last of the consecutive values 171001 to
        /// 171023, and the next declaration jumps to 171122.
        /// </summary>
        public const int FORM_SECNOTFOUND = 171023;
        /// <summary>
        /// Declared after the 1710xx run but valued 171122, next to FORM_DBCOLUMNMISMATCH at
        /// 171121. Declaration order and numeric order differ throughout this class, and
        /// getstatustext depends on neither. Its key is FORM_CT_NAMEALREDYEXISTS, while
        /// FORM_SECURITYALREDYEXISTS is looked up under its own name.
        /// </summary>
        public const int FORM_NAMEALREDYEXISTS = 171122;

        /// <summary>
        /// Opens the 172xxx FORM codes, which reach getstatustext under keys identical to their
        /// constant names. For instance, 172022 matches FORM_ALREADYCHECKEDOUT and calls
        /// obj_lang.getvalue with the key FORM_ALREADYCHECKEDOUT. These are the first branches of
        /// the chain after the EVENT_ADDEVENTFAIL check.
        /// </summary>
        public const int FORM_ALREADYCHECKEDOUT = 172022;
        public const int FORM_ADDDATAFAILED = 172101;
        public const int FORM_UPDDATAFAILED = 172102;
        /// <summary>
        /// FORM_INVALIDIMAGE is declared among the add and update codes but is tested near the end
        /// of the FORMS region of the chain, after FORM_GETDENYCONDFAIL. Branches compare exact
        /// values, so a branch's position changes only how many comparisons run before the match,
        /// not which text is returned.
        /// </summary>
        public const int FORM_INVALIDIMAGE = 172103;
        public const int FORM_LOADDATAMASTERFAIL = 172151;
        public const int FORM_ADDFORMDATAVERSIONFAIL = 172152;
        public const int FORM_UPDFORMDATAMASTERFAIL = 172153;
        public const int FORM_FORMDATAMASTERNOTEXISTS = 172154;
        /// <summary>
        /// Distinct from DMS_FILECHECKEDOUTBYANOTHERUSER (205010). The two codes have different
        /// values and different lookup keys, so the constant the caller picks decides which message
        /// comes back.
        /// </summary>
        public const int FORM_CHECKOUTOUTBYANOTHERUSER = 172155;
        public const int FORM_INVALIDOPERATION = 172156;
        public const int FORM_FDM_UPDSTATUSFAIL = 172157;
        public const int FORM_FDM_UPDFLAGFAIL = 172158;
        public const int FORM_NOTEXISTS = 172159;
        public const int FORM_FDM_GETITEMSFAIL = 172160;
        public const int FORM_FDM_GETLOCKITEMSFAIL = 172161;
        public const int FORM_ACCESSVIOLATION = 172162;
        public const int FORM_PUBLISHHASCHECKIN = 172163;
        /// <summary>
        /// The FDV codes 172201 to 172207 each have a same-named key in getstatustext. For example,
        /// a caller that reports 172204 gets the text stored under FORM_FDV_UPDFAIL.
        /// </summary>
        public const int FORM_FDV_LOADFAIL = 172201;
        public const int FORM_FDV_LOADBYNOFAIL = 172202;
        public const int FORM_FDV_GETVERNOFAIL = 172203;
        public const int FORM_FDV_UPDFAIL = 172204;
        public const int FORM_FDV_UPDSTATUSFAIL = 172205;
        public const int FORM_FDV_DELFAIL = 172206;
        public const int FORM_FDV_GETITEMSFAIL = 172207;
        /// <summary>
        /// These two codes carry the FDM prefix but are valued 172208 and 172209, inside the run of
        /// FDV values. getstatustext matches them by value and looks them up under their own names.
        /// </summary>
        public const int FORM_FDM_GETMAJORVER_ITEMSFAIL = 172208;
        public const int FORM_FDM_GETMINORVER_ITEMSFAIL = 172209;
        public const int FORM_FDV_MASTERIDINVALID = 172210;
        /// <summary>
        /// The FORM_DS codes 172251 to 172268 are interleaved with security, version, participant
        /// and parameter codes of the same numeric run. Each has a branch keyed by its own name.
        /// FORM_DS_UPDFAIL at 172263 sits between FORM_DS_DELSECUSERFAIL and
        /// FORM_DS_DELSECMASTERFAIL in value.
        /// </summary>
        public const int FORM_DS_LOADFAIL = 172251;
        public const int FORM_DS_ADDFAIL = 172252;
        public const int FORM_DSPARAM_ADDFAIL = 172253;
        public const int FORM_SECURITYNAMEINVALID = 172254;
        public const int FORM_VERSIONIDINVALID = 172255;
        public const int FORM_CRBYINVALID = 172256;
        public const int FORM_CRDATEINVALID = 172257;
        public const int FORM_PARAMETERIDINVALID = 172258;
        public const int FORM_SECURITYNOTEXISTS = 172259;
        public const int FORM_ADDPARTICIPANTFAILED = 172260;
        public const int FORM_DS_DELSECPARAMFAIL = 172261;
        public const int FORM_DS_DELSECUSERFAIL = 172262;
        public const int FORM_DS_UPDFAIL = 172263;
        public const int FORM_DS_DELSECMASTERFAIL = 172264;
        public const int FORM_DS_GETSECFAIL = 172265;
        public const int FORM_DS_GETPARAMFAIL = 172266;
        public const int FORM_DS_GETCUSTFAIL = 172267;
        public const int FORM_DS_GETCONDFAIL = 172268;
        /// <summary>
        /// The FV codes 172301 to 172306 and the FMV codes 172351 to 172355 map one-to-one to keys
        /// equal to their constant names. For example, 172353 reads FORM_FMV_GETVIEWSFAIL.
        /// </summary>
        public const int FORM_FV_LOADFAIL = 172301;
        public const int FORM_FV_LOADBYNOFAIL = 172302;
        public const int FORM_FV_ADDFDMFAIL = 172303;
        public const int FORM_FV_DISPFAIL = 172304;
        public const int FORM_FV_VERSIONIDINVALID = 172305;
        public const int FORM_FV_VIEWIDINVALID = 172306;
        public const int FORM_FMV_ADDFAIL = 172351;
        public const int FORM_FMV_DELFAIL = 172352;
        public const int FORM_FMV_GETVIEWSFAIL = 172353;
        public const int FORM_FMV_GETVIEWITEMSFAIL = 172354;
        public const int FORM_FMV_GETVIEWLOADFAIL = 172355;
        /// <summary>
        /// The KF codes 172401 to 172406 use same-named keys. The language data's entries for them
        /// must match these identifiers letter for letter, FORM_KF_GETTIHFAIL included.
        /// </summary>
        public const int FORM_KF_GETVERSIONSFAIL = 172401;
        public const int FORM_KF_GETFORMSFAIL = 172402;
        public const int FORM_KF_GETTIHFAIL = 172403;
        public const int FORM_KF_GETFORMVERFAIL = 172404;
        public const int FORM_KF_GETMASTERFAIL = 172405;
        public const int FORM_KF_GETALLFORMVERFAIL = 172406;
        /// <summary>
        /// The codes 172451 to 172455 have same-named keys and are tested right after the KF
        /// branches in the chain.
        /// </summary>
        public const int FORM_GETCHECKCREATEFAIL = 172451;
        public const int FORM_GETFORMDATAIDFAIL = 172452;
        public const int FORM_GETTBLNAMEFAIL = 172453;
        public const int FORM_GETRPTTBLFAIL = 172454;
        public const int FORM_GETDENYCONDFAIL = 172455;
        /// <summary>
        /// The LINKED codes and the data-type and data-existence codes from 172501 to 172508 are
        /// the last branches of the FORMS region of the chain. After FORM_DATANOTEXIST, the chain
        /// continues straight into the FORM_CT_ keyed branches of the CONTROLFORMS region.
        /// </summary>
        public const int FORM_DEF_LINKED = 172501;
        public const int FORM_CONTENTTYPE_LINKED = 172502;
        public const int FORM_DATAMASTER_LINKED = 172503;
        public const int FORM_XMLNODENOTEXIST = 172504;
        public const int FORM_NOTINTEGERDATATYPE = 172505;
        public const int FORM_NOTDATETIMEDATATYPE = 172506;
        public const int FORM_DATAALREADYEXISTS = 172507;
        public const int FORM_DATANOTEXIST = 172508;
        #endregion
        //formprocess
        public const int FORMPROCESS_PROFILEID_INVALID = 170401;
        /// <summary>
        /// The FORMPROCESS codes, from FORMPROCESS_PROFILEID_INVALID (170401) to 170414, are looked
        /// up under PROFILE_LANG_ keys rather than their own names. For example, 170401 reads
        /// PROFILE_LANG_IDINVALID and 170410 reads PROFILE_LANG_ALREDYEXISTS. Their branches sit at
        /// the end of the DOCUMENT region of getstatustext, after DMS_BUFFER_NOTEXIST, so every
        /// earlier comparison in the chain runs before one of them can match.
        /// </summary>
        public const int FORMPROCESS_PROFILENAME_INVALID = 170402;
        public const int FORMPROCESS_FILELOCATION_INVALID = 170403;
        public const int FORMPROCESS_BKUPLOCATION_INVALID = 170404;
        public const int FORMPROCESS_ERRORLOCATION_INVALID = 170405;
        public const int FORMPROCESS_REPOSITORYID_INVALID = 170406;
        public const int FORMPROCESS_STORAGEPATH_INVALID = 170407;
        public const int FORMPROCESS_CONTENTTYPEID_INVALID = 170408;
        public const int FORMPROCESS_APPLTYPE_INVALID = 170409;
        public const int FORMPROCESS_PROFILE_ALREDYEXISTS = 170410;
        public const int FORMPROCESS_PROFILE_NOTEXISTS = 170411;
        public const int FORMPROCESS_PROFILE_FORMPARAMINVALID = 170412;
        public const int FORMPROCESS_PROFILE_ORDERIDINVALID = 170413;
        public const int FORMPROCESS_PROFILE_XMLPARAMINVALID = 170414;

        #region DMS

        //REPOSITORY
        public const int REPOSITORY_ALREDYEXISTS = 201001;
        /// <summary>
        /// REPOSITORY_ALREDYEXISTS (201001), declared just above, is looked up as
        /// REPOSITORY_LANG_ALREADYEXISTS: LANG_ is inserted and the last word is spelled
        /// differently. REPOSITORY_NAMEINVALID, REPOSITORY_DESCINVALID, REPOSITORY_NOTEXISTS and
        /// REPOSITORY_ADAPTERIDINVALID also use REPOSITORY_LANG_ keys. The directory, icon and
        /// storage path codes use keys equal to their names.
        /// </summary>
        public const int REPOSITORY_NAMEINVALID = 201002;
        public const int REPOSITORY_DESCINVALID = 201003;
        public const int REPOSITORY_NOTEXISTS = 201004;
        public const int REPOSITORY_DIRECTORYPATHINVALID = 201006;
        public const int REPOSITORY_ICONVPATHINVALID = 201007;
        public const int REPOSITORY_ADAPTERIDINVALID = 201008;
        /// <summary>
        /// Valued 201005 although declared after 201008. The values, not the declaration order,
        /// keep the codes apart, so a new REPOSITORY code must avoid every number already taken
        /// between 201001 and 201022.
        /// </summary>
        public const int REPOSITORY_STORAGEPATHINVALID = 201005;

        /// <summary>
        /// The codes from REPOSITORY_ADDFAIL (201009) through REPOSITORY_DELREFCTFAIL (201020) have
        /// no branch in getstatustext. For any of them, the method returns an empty string without
        /// touching obj_lang.
        /// </summary>
        public const int REPOSITORY_ADDFAIL = 201009;
        public const int REPOSITORY_LOADFAIL = 201010;
        public const int REPOSITORY_ROOTFOLDER_COUNTFAIL = 201011;
        public const int REPOSITORY_ROOTFOLDER_ADDFAIL = 201012;
        public const int REPOSITORYNAME_COUNTFAIL = 201013;
        public const int REPOSITORY_UPDFAIL = 201014;
        public const int REPOSITORY_DELFAIL = 201015;
        public const int REPOSITORY_GETITEMSFAIL = 201016;
        public const int REPOSITORY_GETADPFAIL = 201017;
        public const int REPOSITORY_GETOBJFAIL = 201018;
        public const int REPOSITORY_ADDREFCTFAIL = 201019;
        public const int REPOSITORY_DELREFCTFAIL = 201020;
        /// <summary>
        /// REPOSITORY_STORAGEPATHEXISTS and REPOSITORY_CATALOGPATHEXISTS are tested right after the
        /// path-invalid codes in the DMS region and read keys equal to their names.
        /// </summary>
        public const int REPOSITORY_STORAGEPATHEXISTS = 201021;
        public const int REPOSITORY_CATALOGPATHEXISTS = 201022;

        //DMS FOLDER
        public const int DMS_FOLDERNAMEEXIST = 202001;
        /// <summary>
        /// The folder codes, from DMS_FOLDERNAMEEXIST (202001) to 202015, each have a branch in the
        /// DMS region of getstatustext with a key equal to the constant name, except
        /// DMS_COPYNOTALLOWEDINTOCHILD. Their values skip 202002 and 202003, which no constant in
        /// this class uses.
        /// </summary>
        public const int DMS_FOLDERNAMEINVALID = 202004;
        public const int DMS_FOLDERDESCINVLALID = 202005;
        public const int DMS_FOLDERVPATHINVALID = 202006;
        public const int DMS_FOLDERICONINVALID = 202007;
        public const int DMS_FOLDERPARENTINVALID = 202008;
        public const int DMS_FOLDERNOTEXIST = 202009;
        /// <summary>
        /// Looked up under DMS_ERROR_COPYNOTALLOWEDINTOCHILD, a key with ERROR_ inserted. It is
        /// tested after DMS_ERROR_RENAMEFOLDER, the last of the business-security branches in the
        /// DMS region.
        /// </summary>
        public const int DMS_COPYNOTALLOWEDINTOCHILD = 202010;
        public const int DMS_PARENTFOLDERPATHNOTEXIST = 202011;
        public const int DMS_FOLDERNOTCREATED = 202012;
        public const int DMS_PROPERTYFOLDERNOTCREATED = 202013;
        /// <summary>
        /// The two PROPERTY folder codes are tested right after their plain folder counterparts,
        /// each with its own key, so a caller must pick the variant whose message it wants.
        /// </summary>
        public const int DMS_FOLDERPATHALREADYEXIST = 202014;
        public const int DMS_PROPERTYFOLDERPATHALREADYEXIST = 202015;

        //DMS CONTENT TYPE
        public const int DMS_CT_ITEMIDINVALID = 203001;
        /// <summary>
        /// The content type codes start at DMS_CT_ITEMIDINVALID (203001), just above. The ones with
        /// a branch in getstatustext are the first six, DMS_CT_IDINVALID and
        /// DMS_CT_OBJECTTYPEINAVLID, and each reads a key identical to its constant name.
        /// </summary>
        public const int DMS_CT_CONTENTTYPEINVALID = 203002;
        public const int DMS_CT_TYPENAMEINVALID = 203003;
        public const int DMS_CT_DESCINVALID = 203004;
        public const int DMS_CT_TYPENAMEEXIST = 203005;
        public const int DMS_CT_NOTEXIST = 203006;
        /// <summary>
        /// DMS_CT_LOADDEFFAIL through DMS_CT_DELVALFAIL (203007 to 203014) match no branch, and
        /// neither do DMS_CT_LOADFAIL and DMS_CT_SEARCHPARAMINVALID. getstatustext returns the
        /// empty string for all of them.
        /// </summary>
        public const int DMS_CT_LOADDEFFAIL = 203007;
        public const int DMS_CT_GETBYSRCHFAIL = 203008;
        public const int DMS_CT_ADDBYSRCHFAIL = 203009;
        public const int DMS_CT_DELSRCHFAIL = 203010;
        public const int DMS_CT_ADDFAIL = 203011;
        public const int DMS_CT_COUNTFAIL = 203012;
        public const int DMS_CT_UPDFAIL = 203013;
        public const int DMS_CT_DELVALFAIL = 203014;
        public const int DMS_CT_IDINVALID = 203015;
        public const int DMS_CT_OBJECTTYPEINAVLID = 203016;
        public const int DMS_CT_LOADFAIL = 203017;
        public const int DMS_CT_SEARCHPARAMINVALID = 203018;

        //RECYCLEBIN
        public const int DMS_BIN_OBJECTIDINVALID = 204001;
        /// <summary>
        /// The recycle bin codes, from DMS_BIN_OBJECTIDINVALID (204001) to DMS_BIN_NOTEXIST
        /// (204004), match no branch in getstatustext, so looking one of them up gives the empty
        /// string.
        /// </summary>
        public const int DMS_BIN_OBJECTTYPEINVALID = 204002;
        public const int DMS_BIN_REPOSITORYIDINVALID = 204003;
        public const int DMS_BIN_NOTEXIST = 204004;

        //DMS TEMPLATE
        public const int DMS_TEMPLATE_NAMEINVALID = 204501;
        /// <summary>
        /// The template codes 204501 to 204515 form the DMS TEMPLATE region, the final region of
        /// the getstatustext chain, and each reads a key equal to its constant name. Because they
        /// come last, a template code is compared with every earlier constant before it matches. An
        /// unmatched code also passes through all of them before the empty result is returned.
        /// Example: 204515 needs well over three hundred failed comparisons before it reads
        /// DMS_TEMPLATE_DESTFOLDERVPATHINVALID.
        /// </summary>
        public const int DMS_TEMPLATE_TFREPOSITORYIDINVALID = 204502;
        public const int DMS_TEMPLATE_TFCONTENTTYPEIDINVALID = 204503;
        public const int DMS_TEMPLATE_RECORDNAMEINVALID = 204504;
        public const int DMS_TEMPLATE_FILEIDINVALID = 204505;
        public const int DMS_TEMPLATE_NOTEXIST = 204506;
        public const int DMS_TEMPLATE_ALREADYEXIST = 204507;
        public const int DMS_TEMPLATE_TFFOLDERVPATHINVALID = 204508;
        /// <summary>
        /// The key string repeats this identifier exactly, so the language entry must be spelled
        /// DMS_TEMPLATE_FILETITILEINVALID as written.
        /// </summary>
        public const int DMS_TEMPLATE_FILETITILEINVALID = 204509;
        public const int DMS_TEMPLATE_FILENOTEXIST = 204510;
        public const int DMS_TEMPLATE_FILETITLEEXIST = 204511;
        public const int DMS_TEMPLATE_IDINVALID = 204512;
        public const int DMS_TEMPLATE_DESTREPOSITORYIDINVALID = 204513;
        public const int DMS_TEMPLATE_DESTCONTENTTYPEIDINVALID = 204514;
        public const int DMS_TEMPLATE_DESTFOLDERVPATHINVALID = 204515;

        //FILE
        public const int DMS_FILEVPATHINVALID = 205001;
        /// <summary>
        /// The file codes 205001 to 205020 each have a same-named key in the DMS region. Example:
        /// 205010 matches DMS_FILECHECKEDOUTBYANOTHERUSER and returns obj_lang.getvalue for the key
        /// DMS_FILECHECKEDOUTBYANOTHERUSER.
        /// </summary>
        public const int DMS_FILETITLEINVALID = 205002;
        public const int DMS_FILEDESCINVALID = 205003;
        public const int DMS_FILEEXTINVALID = 205004;
        public const int DMS_FILEBINIDINVALID = 205005;
        public const int DMS_FILENAMEEXIST = 205006;
        public const int DMS_FILENOTEXIST = 205007;
        public const int DMS_NOPREVIOUSVERSION = 205008;
        public const int DMS_FILEALREADYCHECKEDOUT = 205009;
        public const int DMS_FILECHECKEDOUTBYANOTHERUSER = 205010;
        public const int DMS_FILEINVALIDOPERATION = 205011;
        /// <summary>
        /// Kept apart from DMS_VERSION_FILESYSTEMCONTENTNOTEXIST (206003). The two codes have
        /// different values and keys, so each yields its own text.
        /// </summary>
        public const int DMS_FILESTORAGE_FILECONTENTNOTEXIST = 205012;
        public const int DMS_FILEALREADYPUBLISHED = 205013;
        public const int DMS_FILEALREADYCHECKEDIN = 205014;
        public const int DMS_FILENOTUPLOADED = 205015;
        public const int DMS_FILEEXTNOTSUPPORTED = 205016;
        public const int DMS_FILEALREADYUNLOCKED = 205017;
        public const int DMS_FILEISLOCKED = 205018;
        public const int DMS_FILEYETTOPUBLISH = 205019;
        public const int DMS_FILENOCONTENT = 205020;

        //VERSION
        public const int DMS_VERSION_CONTENT_NOTEXISTS = 206001;
        /// <summary>
        /// The version codes 206001 to 206003 are tested after DMS_FILENOCONTENT and read keys
        /// equal to their names.
        /// </summary>
        public const int DMS_VERSION_CONTENTIDINVALID = 206002;
        public const int DMS_VERSION_FILESYSTEMCONTENTNOTEXIST = 206003;

        //BOX
        public const int DMS_BOXID_INVALID = 209032;
        /// <summary>
        /// The box codes 209032 to 209035 share the 209xxx block with the viewer, extension,
        /// document group, asset handler, content map, asset and access codes further down. Nothing
        /// but hand-picked values keeps them apart, so a new code in this block must take a number
        /// none of them uses. Their branches follow the version codes in the DMS region.
        /// </summary>
        public const int DMS_BOXNOTEXIST = 209033;
        public const int DMS_BOXNAMEEXIST = 209034;
        public const int DMS_BOXNAMEINVALID = 209035;

        #endregion

        //DMSSEARCH
        public const int SEARCH_ALREDYEXISTS = 207001;
        /// <summary>
        /// The search codes, from SEARCH_ALREDYEXISTS (207001) to SEARCH_OBJECTTYPEINVALID
        /// (207010), match no branch in getstatustext, which returns the empty string for each of
        /// them.
        /// </summary>
        public const int SEARCH_NAMEINVLAID = 207002;
        public const int SEARCH_NOTEXISTS = 207003;
        public const int SEARCH_REPIDINVALID = 207004;
        public const int SEARCH_SEARCHIDINVALID = 207005;
        public const int SEARCH_SEARCHTYPE = 207006;
        public const int SEARCH_LASTSEARCHDATEINVALID = 207007;
        public const int SEARCH_HELPINVALID = 207008;
        public const int SEARCH_OBJECTTYPEINVALID = 207010;

        //DMS BUSINESSSECURITY
        public const int DMS_ERROR_READPROP = 208001;
        /// <summary>
        /// The business-security codes run from DMS_ERROR_READPROP (208001) to 208026. Apart from
        /// the ALLOW codes and DMS_ERROR_ACCESSDENIED, they read keys equal to their names.
        /// getstatustext does not test them in value order: DMS_ERROR_MOVECONTENT, for example, is
        /// checked before DMS_ERROR_CREATECONTENT. This has no effect on the result.
        /// </summary>
        public const int DMS_ERROR_WRITEPROP = 208002;
        public const int DMS_ERROR_READCONTENT = 208003;
        public const int DMS_ERROR_CREATECONTENT = 208004;
        public const int DMS_ERROR_UPDATECONTENT = 208005;
        public const int DMS_ERROR_DELETECONTENT = 208006;
        public const int DMS_ERROR_COPYCONTENT = 208007;
        public const int DMS_ERROR_MOVECONTENT = 208008;
        public const int DMS_ERROR_RENAMECONTENT = 208009;
        public const int DMS_ERROR_ARCHCONTENT = 208010;
        public const int DMS_ERROR_VIEWOWNER = 208011;
        public const int DMS_ERROR_SETOWNER = 208012;
        public const int DMS_ERROR_ADDFOLDER = 208013;
        public const int DMS_ERROR_DELETEFOLDER = 208014;
        public const int DMS_ERROR_DELETECHILD = 208015;
        public const int DMS_ERROR_VIEWCHILD = 208016;
        public const int DMS_ERROR_VIEWSECURITY = 208017;
        public const int DMS_ERROR_CHANGESECURITY = 208018;
        public const int DMS_ERROR_UNDOCHECKOUT = 208019;
        public const int DMS_ERROR_PUBLISHCHECKOUT = 208020;
        /// <summary>
        /// DMS_ERROR_ALLOWPRINT through DMS_ERROR_ALLOWSEARCH (208021 to 208024) match no branch,
        /// so getstatustext returns the empty string for them.
        /// </summary>
        public const int DMS_ERROR_ALLOWPRINT = 208021;
        public const int DMS_ERROR_ALLOWDOWNLOAD = 208022;
        public const int DMS_ERROR_ALLOWCOPYTEXT = 208023;
        public const int DMS_ERROR_ALLOWSEARCH = 208024;
        public const int DMS_ERROR_RENAMEFOLDER = 208025;
        /// <summary>
        /// getstatustext answers this code with the fixed English text Access Denied instead of a
        /// lookup. That text does not change with the culture passed to loadlanguage. Because
        /// obj_lang is not touched, this code returns its text even before loadlanguage or after
        /// Dispose.
        /// </summary>
        public const int DMS_ERROR_ACCESSDENIED = 208026;

        //DMS SEARCHRESULT
        public const int DMS_BUFFER_NOTEXIST = 208027;

        #region DOCUMENT

        //VIEWER
        public const int VIEWER_ALREDYEXISTS = 209001;
        /// <summary>
        /// The viewer codes, from VIEWER_ALREDYEXISTS (209001) on, are tested in the DOCUMENT
        /// region and read keys equal to their names with the same spelling. For example, 209003
        /// reads VIEWER_NAMEINVLAID.
        /// </summary>
        public const int VIEWER_NOTEXISTS = 209002;
        public const int VIEWER_NAMEINVLAID = 209003;
        public const int VIEWER_URLINVLAID = 209004;
        public const int VIEWER_IDINVLAID = 209005;

        //EXTENSION
        public const int EXTENSION_ALREDYEXISTS = 209006;
        /// <summary>
        /// The extension codes 209006 to 209008 read same-named keys and are tested after the
        /// viewer codes.
        /// </summary>
        public const int EXTENSION_NOTEXISTS = 209007;
        public const int EXTENSION_NAMEINVLAID = 209008;

        //DOCUMENTGROUPITEM
        public const int DOCGROUP_EXTENSION_INVLAID = 209009;
        /// <summary>
        /// The document group codes 209009 to 209012 read same-named keys in the DOCUMENT region of
        /// the chain.
        /// </summary>
        public const int DOCGROUP_GROUPID_INVLAID = 209010;
        public const int DOCGROUP_EXTENSION_ALREDYEXISTS = 209011;
        public const int DOCGROUP_EXTENSION_NOTEXISTS = 209012;

        //DOCUMENTSETTING
        public const int ASSETHANDLER_SETTINGNAMEINVALID = 209013;
        /// <summary>
        /// The asset handler codes 209013 to 209015 read keys equal to their constant names.
        /// </summary>
        public const int ASSETHANDLER_ALREADYEXISTS = 209014;
        public const int ASSETHANDLER_NOTEXISTS = 209015;

        //DOCACCESS
        public const int DOCACCESS_NOTEXIST = 209016;
        /// <summary>
        /// DOCACCESS_NOTEXIST (209016) and DOCACCESS_ALREADYEXIST (209017) are separate from
        /// DMS_ACCESS_NOTEXIST and DMS_ACCESS_ALREADYEXIST (209030, 209031). Each pair has its own
        /// values and keys.
        /// </summary>
        public const int DOCACCESS_ALREADYEXIST = 209017;

        //CONTENTMAP
        public const int CONTENTMAP_EXT_INVALID = 209018;
        /// <summary>
        /// The content map codes 209018 to 209021 read same-named keys and are tested after the
        /// business-security codes in the DOCUMENT region.
        /// </summary>
        public const int CONTENTMAP_EXT_EXISTS = 209019;
        public const int CONTENTMAP_EXT_NOTEXISTS = 209020;
        public const int CONTENTMAP_TYPE_INVALID = 209021;

        /// <summary>
        /// DMS_ASSET_FORMATNOTEXIST reads a key equal to its name and is tested in the DOCUMENT
        /// region after the portal watch codes. The other DMS_ASSET codes are tested at the end of
        /// the WORKFLOW region under DMS_ERROR_TEXT_ keys.
        /// </summary>
        public const int DMS_ASSET_FORMATNOTEXIST = 209022;
        /// <summary>
        /// From DMS_ASSET_INVALIDTHUMBNAILFROM to DMS_ASSET_INVALIDCOLORSCALE, the key replaces
        /// ASSET_ with ERROR_TEXT_. For example, 209023 reads DMS_ERROR_TEXT_INVALIDTHUMBNAILFROM.
        /// </summary>
        public const int DMS_ASSET_INVALIDTHUMBNAILFROM = 209023;
        public const int DMS_ASSET_INVALIDOPTIMIZE = 209024;
        public const int DMS_ASSET_INVALIDLINEART = 209025;
        public const int DMS_ASSET_INVALIDGREYSCALE = 209026;
        public const int DMS_ASSET_INVALIDCOLORSCALE = 209027;

        /// <summary>
        /// The default- and page-thumbnail codes follow the same pattern: 209028 reads
        /// DMS_ERROR_TEXT_INVALIDDFLTTHUMB and 209029 reads DMS_ERROR_TEXT_INVALIDPAGETHUMB.
        /// </summary>
        public const int DMS_ASSET_INVALIDDFLTTHUMB = 209028;
        public const int DMS_ASSET_INVALIDPAGETHUMB = 209029;
        /// <summary>
        /// The two DMS_ACCESS codes are the last branches of the WORKFLOW region and read keys
        /// equal to their names. ALREADYEXIST is tested before NOTEXIST.
        /// </summary>
        public const int DMS_ACCESS_NOTEXIST = 209030;
        public const int DMS_ACCESS_ALREADYEXIST = 209031;
        #endregion
        //WATCHMAINTENANCE
        public const int PORTAL_WATCH_ALREDYEXISTS = 301001;
        /// <summary>
        /// The portal watch codes 301001 to 301010, starting with PORTAL_WATCH_ALREDYEXISTS just
        /// above, each read a same-named key in the DOCUMENT region of getstatustext.
        /// </summary>
        public const int PORTAL_WATCH_NOTEXISTS = 301002;
        public const int PORTAL_WATCH_OBJECTIDINVALID = 301003;
        public const int PORTAL_WATCH_OBJECTTYPEINVALID = 301004;
        public const int PORTAL_WATCH_OBJECTNAMEINVALID = 301005;
        public const int PORTAL_WATCH_TYPEINVALID = 301006;
        public const int PORTAL_WATCH_INPUTPATHINVALID = 301007;
        public const int PORTAL_WATCH_STATUSINVALID = 301008;
        public const int PORTAL_WATCH_PROGRESSINVALID = 301009;
        public const int PORTAL_WATCH_OUTPUTPATHINVALID = 301010;

        //WATCH_WATCHHISTORY
        public const int PORTAL_WATCHHISTORY_ALREDYEXISTS = 302001;
        /// <summary>
        /// The watch history codes 302001 to 302010 repeat the portal watch layout one hundred
        /// thousand...
        /// </summary>
        public const int PORTAL_WATCHHISTORY_NOTEXISTS = 302002;
        public const int PORTAL_WATCHHISTORY_OBJECTIDINVALID = 302003;
        public const int PORTAL_WATCHHISTORY_OBJECTTYPEINVALID = 302004;
        public const int PORTAL_WATCHHISTORY_OBJECTNAMEINVALID = 302005;
        public const int PORTAL_WATCHHISTORY_WATCHTYPEINVALID = 302006;
        public const int PORTAL_WATCHHISTORY_INPUTPATHINVALID = 302007;
        public const int PORTAL_WATCHHISTORY_WATCHSTATUSINVALID = 302008;
        public const int PORTAL_WATCHHISTORY_PROGRESSINVALID = 302009;
        public const int PORTAL_WATCHHISTORY_OUTPUTPATHINVALID = 302010;

        //OBJECTEXTERNALQUEUE
        public const int OBJECT_EXTERNAL_QUEUENOTEXIST = 241001;

        //OBJECTLINK
        public const int OBJECTLINK_OBJECTIDINVALID = 10101;
        public const int OBJECTLINK_OBJECTTYPEINVALID = 10102;
        public const int OBJECTLINK_MODULEIDINVALID = 10103;
        public const int OBJECTLINK_RELATEDIDINVALID = 10104;
        public const int OBJECTLINK_RELATEDTYPEINVALID = 10105;
        public const int OBJECTLINK_RELATEDMODULEIDINVALID = 10106;
        public const int OBJECTLINK_ALREADYEXIST = 10107;


        #region WORKFLOW

        //WORKFLOW PROCESSDEFINITION
        public const int WF_ERROR_NODEFINITIONID = 901101;
        /// <summary>
        /// The workflow definition codes, from WF_ERROR_NODEFINITIONID (901101) to 901107, read
        /// keys with TEXT_ inserted after WF_ERROR_. For example, 901102 matches WF_ERROR_NODSN and
        /// reads WF_ERROR_TEXT_NODSN.
        /// </summary>
        public const int WF_ERROR_NODSN = 901102;
        public const int WF_ERROR_NOTCONNECTDATABASE = 901103;
        public const int WF_ERROR_NODEFINITION = 901104;
        public const int WF_ERROR_NODEFINITIONXML = 901105;
        public const int WF_ERROR_UNABLELOADDEFINITION = 901106;
        public const int WF_ERROR_NOIMPLEMENTATION = 901107;

        //WORKFLOW DEFINITIONSUMMARY
        public const int WF_ERROR_NOPROCESSID = 901201;
        /// <summary>
        /// WF_ERROR_NOPROCESSID and WF_ERROR_DELDEFINSEXIST (901201, 901202) use the same
        /// WF_ERROR_TEXT_ key pattern.
        /// </summary>
        public const int WF_ERROR_DELDEFINSEXIST = 901202;

        //WORKFLOW ACTIVITYDEFINITION
        public const int WF_ERROR_NOACVITITYID = 901301;
        /// <summary>
        /// The activity definition codes 901301 to 901318 also read WF_ERROR_TEXT_ keys. For
        /// example, WF_ERROR_NOACVITITYID reads WF_ERROR_TEXT_NOACVITITYID with its spelling kept.
        /// </summary>
        public const int WF_ERROR_ACTUNABLELOADCOLLECTION = 901302;
        public const int WF_ERROR_NOEDITSTART = 901303;
        public const int WF_ERROR_NOEDITEND = 901304;
        public const int WF_ERROR_INCOMINGTRANSITIONNOSET = 901305;
        public const int WF_ERROR_OUTGOINGTRANSITIONNOSET = 901306;
        public const int WF_ERROR_STARTACTIVITYGENERIC = 901307;
        public const int WF_ERROR_STARTACTIVITYNOIMPLEMENTATION = 901308;
        public const int WF_ERROR_STARTACTIVITYOUTGOINGTRANS = 901309;
        public const int WF_ERROR_ENDACTIVITYOUTGOINGTRANS = 901310;
        public const int WF_ERROR_ACTIVITYNOTRANSIT = 901311;
        public const int WF_ERROR_ACTIVITYNOIPTRANSIT = 901312;
        public const int WF_ERROR_ACTIVITYNOOPTRANSIT = 901313;
        public const int WF_ERROR_ACTIVITYNOPARTICIPANT = 901314;
        /// <summary>
        /// WF_ERROR_SUBFLOWNOTEXIST (901315) and WF_SUBFLOWNOTEXIST (903910) are separate codes.
        /// The first reads WF_ERROR_TEXT_SUBFLOWNOTEXIST and the second reads WF_SUBFLOWNOTEXIST.
        /// </summary>
        public const int WF_ERROR_SUBFLOWNOTEXIST = 901315;
        public const int WF_ERROR_ACTIVITYTYPENOTFOUND = 901316;
        public const int WF_ERROR_NOSTARTACTIVITY = 901317;
        public const int WF_ERROR_NOENDACTIVITY = 901318;

        //TRANSITIONDEFINITION
        public const int WF_ERROR_TRANSITFROMNOTSPECIFIED = 901400;
        /// <summary>
        /// The transition codes start at WF_ERROR_TRANSITFROMNOTSPECIFIED (901400), declared just
        /// above, and run to 901408. Each reads its WF_ERROR_TEXT_ key.
        /// </summary>
        public const int WF_ERROR_TRANSITTONOTSPECIFIED = 901401;
        public const int WF_ERROR_TRANSITNAMEINVALID = 901402;
        public const int WF_ERROR_TRANSITENDACTIVITYCANNOTSTART = 901403;
        public const int WF_ERROR_TRANSITFROMACTIVITYNOTEXIST = 901404;
        public const int WF_ERROR_TRANSITTOACTIVITYNOTEXIST = 901405;
        public const int WF_ERROR_TRANSITFROMROMUSTBEDIFF = 901406;
        public const int WF_ERROR_TRANSITIDNOTSPECIFIED = 901407;
        public const int WF_ERROR_TRANSITNOTEXIST = 901408;

        //PARTICIPANTDEFINITION
        public const int WF_ERROR_PARTICIPANTIDNOTSPECIFIED = 901500;
        /// <summary>
        /// The participant codes 901500 to 901504 follow the same WF_ERROR_TEXT_ pattern, and so do
        /// the subflow and application codes at 901600 and 901700.
        /// </summary>
        public const int WF_ERROR_PARTICIPANTUSERNOTFOUND = 901501;
        public const int WF_ERROR_PARTICIPANTROLENOTFOUND = 901502;
        public const int WF_ERROR_PARTICIPANTLOCATIONNOTFOUND = 901503;
        public const int WF_ERROR_PARTICIPANTDEPTNOTFOUND = 901504;

        //SUBFLOWACTIVITY
        public const int WF_ERROR_SUBFLOWIDNOTSPECIDIED = 901600;

        //APPLICATIONACTIVITY
        public const int WF_ERROR_APPLICATIONNOTFOUND = 901700;

        /// <summary>
        /// WF_ERROR_DEFNAMEINVALID and WF_ERROR_DEFNAMEINEXIST (901701, 901702) break the
        /// WF_ERROR_TEXT_ pattern: their keys equal their constant names.
        /// </summary>
        public const int WF_ERROR_DEFNAMEINVALID = 901701;
        public const int WF_ERROR_DEFNAMEINEXIST = 901702;
        #endregion

        //WF ASSOCIATION
        public const int WF_ASSOC_ASSOCDEFID_INVALID = 902701;
        /// <summary>
        /// The association codes, from WF_ASSOC_ASSOCDEFID_INVALID (902701) to 902709, read keys
        /// that reorder the words. For example, WF_ASSOC_ACTID_INVALID reads WF_ASSOC_INVALIDACTID,
        /// WF_ASSOC_NAME_EXISTS reads WF_ASSOC_ASSOCNAMEEXISTS, and WF_ASSOC_PARAMMAPPING_INVALID
        /// reads WF_ASSOCPARAMMAPINVALID. The language data has to use those spellings.
        /// </summary>
        public const int WF_ASSOC_NAME_INVALID = 902702;
        public const int WF_ASSOC_CONFMSG_INVALID = 902703;
        public const int WF_ASSOC_ACTID_INVALID = 902704;
        public const int WF_ASSOC_CREATOR_INVALID = 902705;
        public const int WF_ASSOC_ADMIN_INVALID = 902706;
        public const int WF_ASSOC_NAME_EXISTS = 902707;
        public const int WF_ASSOC_NOTEXISTS = 902708;
        public const int WF_ASSOC_PARAMMAPPING_INVALID = 902709;

        //WF DESIGNATION
        public const int WF_DESIGNATE_ID_INVALID = 903701;
        /// <summary>
        /// The designation codes, from WF_DESIGNATE_ID_INVALID (903701) to WF_DESIGNATE_NOTFOUND
        /// (903704), read keys equal to their names.
        /// </summary>
        public const int WF_DESIGNATE_DEFID_INVALID = 903702;
        public const int WF_DESIGNATE_CREATOR_INVALID = 903703;
        public const int WF_DESIGNATE_NOTFOUND = 903704;
        /// <summary>
        /// WF_PROCESSNOTEXIST, WF_FORMNOTADDED and WF_FORMNOTEXIST (903801, 903901, 903902) read
        /// same-named keys. The next constant continues the 9039xx run at 903903.
        /// </summary>
        public const int WF_PROCESSNOTEXIST = 903801;
        public const int WF_FORMNOTADDED = 903901;
        public const int WF_FORMNOTEXIST = 903902;

        //catch errors from workflow engine class
        public const int WF_FORMNOTRANSITION = 903903;
        /// <summary>
        /// The codes 903903 to 903919 read keys equal to their names. For example, 903917 matches
        /// WF_NOSUPPORTEDTYPES and returns the text stored under WF_NOSUPPORTEDTYPES.
        /// </summary>
        public const int WF_STARTACTIVITYSHOULDGENERIC = 903904;
        public const int WF_IMPLSHOULDNO = 903905;
        public const int WF_INCOMINGTRAN_NOTSET = 903906;
        public const int WF_OUTGOINGTRAN_NOTSET = 903907;
        public const int WF_ACTIVITYNOTINSTART = 903908;
        public const int WF_NOTRANSITIONFORPROCESS = 903909;
        public const int WF_SUBFLOWNOTEXIST = 903910;
        public const int WF_NOPARTICIPANTSADDED = 903911;
        public const int WF_FORMNOACTIVITY = 903912;
        public const int WF_ACTIVITYNOTREPLICATED = 903913;
        public const int WF_NOACTIVITYINTRANSITION = 903914;
        public const int WF_NOSTARTINTRANSITION = 903915;
        public const int WF_NOENDINTRANSITION = 903916;
        public const int WF_NOSUPPORTEDTYPES = 903917;
        public const int WF_STARTACTIVITYNOTFOUND = 903918;
        public const int WF_ENDACTIVITYNOTFOUND = 903919;
        //catch errors from workflow middleware class

        public const int WF_WORKITEMNOTACTIVE = 904001;
        public const int WF_PARTICIPANTDOESNOTEXIST = 904002;
        public const int WF_PARTICIPANTNOTPASSED = 904003;
        public const int WF_DECISIONNOTPASSED = 904004;
        public const int WF_DECISIONMORETHAN1 = 904005;
        public const int WF_DECISIONDOESNOTEXIST = 904006;
        public const int WF_MAILREPLYEMAILINVALID = 904007;


        //CS ROLEPARAM
        public const int ROLEPARAM_PARAMLABELINVALID = 3001;
        /// <summary>
        /// The role parameter codes are four-digit values, 3001 to 3013, starting with
        /// ROLEPARAM_PARAMLABELINVALID just above, and read CS_ROLEPARAM_ keys. The keys follow no
        /// single rule: 3001 reads CS_ROLEPARAM_LANG_PARMLABELINVALID, 3008 reads
        /// CS_ROLEPARAM_PARAMNOTEXISTS without LANG_, 3009 reads CS_ROLEPARAM_LANG_DFLTPARAMNODEL
        /// and 3011 reads CS_ROLEPARAM_MASTERTABLEXISTS.
        /// </summary>
        public const int ROLEPARAM_PARAMNAMEINVALID = 3002;
        public const int ROLEPARAM_TABLENAMEINVALID = 3003;
        public const int ROLEPARAM_PKEYCOLNAMEINVALID = 3004;
        public const int ROLEPARAM_DISPCOLNAMEINVALID = 3005;
        public const int ROLEPARAM_ROLECOLNAMEINVALID = 3006;
        public const int ROLEPARAM_USERTBLENAMEINVALID = 3007;
        public const int ROLEPARAM_PARAMNOTEXISTS = 3008;
        public const int ROLEPARAM_DFLTPARAMDELNOTALLOWD = 3009;
        public const int ROLEPARAM_PARAMEXISTS = 3010;
        public const int ROLEPARAM_MASTERTABLEEXISTS = 3011;
        public const int ROLEPARAM_USERTABLEEXISTS = 3012;
        public const int ROLEPARAM_COLNAMEEXISTS = 3013;

        //FMS PREVIEW
        public const int FORMS_PREVIEW_IDINVALID = 1001;
        /// <summary>
        /// The preview codes are four-digit values, 1001 to 1005, starting with
        /// FORMS_PREVIEW_IDINVALID just above. They match no branch, so getstatustext returns the
        /// empty string for them. The same holds for EXTERNAL_ERRORMESSAGE (905001), declared
        /// below.
        /// </summary>
        public const int FORMS_PREVIEW_FORMIDINVALID = 1002;
        public const int FORMS_PREVIEW_URLINVALID = 1003;
        public const int FORMS_PREVIEW_NAMEINVALID = 1004;
        public const int FORMS_PREVIEW_FORMNOTAVAILABLE = 1005;

        //searchplugin errors
        public const int EXTERNAL_ERRORMESSAGE = 905001;

        /// <summary>
        /// Holds the language object through which getstatustext reads every looked-up message. It
        /// is null after construction, set by loadlanguage, and disposed and set back to null by
        /// Dispose(true). While it is null, getstatustext throws a NullReferenceException for any
        /// code with a lookup branch. Codes without a branch, and DMS_ERROR_ACCESSDENIED, still
        /// return without touching it.
        /// </summary>
        Util.language obj_lang;

        /// <summary>
        /// Leaves obj_lang null, so no text lookup works until loadlanguage has run.
        /// </summary>
        public errorconstants()
        {

        }

        /// <summary>
        /// load the language 
        /// </summary>
        /// <param name="str_culture"></param>
        public void loadlanguage(string str_culture, string str_installdir)
        {
            // The folder passed on is str_installdir followed by \global\language\, joined by
            // plain concatenation. An install folder of D:\app gives D:\app\global\language\, and
            // one that already ends in a backslash gives a doubled separator. A null
            // str_installdir concatenates as empty, giving just \global\language\. The culture
            // string is passed through unchanged. A later call replaces obj_lang with a new
            // object, and Dispose then handles only the object held at that time.
            obj_lang = new Fendetec.Util.language("globalerror_lang", str_installdir + "\\global\\language\\", str_culture);
        }

        /// <summary>
        /// get the status message from language file
        /// </summary>
        /// <param name="int_status"></param>
        /// <returns></returns>
        public string getstatustext(int int_status)
        {
            // Starts as the empty string, which is what the method returns whenever no branch
            // assigns it.
            string str_status = string.Empty;

            // Stands apart from the chain that follows. When int_status is 221071, this assigns
            // the EVENT_ADDEVENTFAIL text; the chain then still runs, finds no constant equal to
            // 221071 and leaves the text in place. For any other code, this test is one extra
            // comparison.
            if (int_status == EVENT_ADDEVENTFAIL)
                str_status = obj_lang.getvalue("EVENT_ADDEVENTFAIL");
            #region FORMS
            // A single if/else chain runs from here through the DMS TEMPLATE region. The #region
            // lines only group it for the editor and do not break it. The first constant equal to
            // int_status decides the key, and no later test runs. Example: 205009 fails every
            // FORMS, CONTROLFORMS and earlier DMS test, matches DMS_FILEALREADYCHECKEDOUT and
            // calls obj_lang.getvalue with that key. The chain has no final else, so a code equal
            // to none of the constants leaves str_status empty.
            if (int_status == FORM_SECURITYALREDYEXISTS)
                str_status = obj_lang.getvalue("FORM_SECURITYALREDYEXISTS");
            else if (int_status == FORM_SECURITYIDINVALID)
                str_status = obj_lang.getvalue("FORM_SECURITYIDINVALID");
            else if (int_status == FORM_PARAMETERALREADYEXITS)
                str_status = obj_lang.getvalue("FORM_PARAMETERALREADYEXITS");
            else if (int_status == FORM_NAMEINVALID)
                str_status = obj_lang.getvalue("FORM_NAMEINVALID");
            else if (int_status == FORM_ALREADYCHECKEDOUT)
                str_status = obj_lang.getvalue("FORM_ALREADYCHECKEDOUT");
            else if (int_status == FORM_ADDDATAFAILED)
                str_status = obj_lang.getvalue("FORM_ADDDATAFAILED");
            else if (int_status == FORM_UPDDATAFAILED)
                str_status = obj_lang.getvalue("FORM_UPDDATAFAILED");
            else if (int_status == FORM_LOADDATAMASTERFAIL)
                str_status = obj_lang.getvalue("FORM_LOADDATAMASTERFAIL");
            else if (int_status == FORM_ADDFORMDATAVERSIONFAIL)
                str_status = obj_lang.getvalue("FORM_ADDFORMDATAVERSIONFAIL");
            else if (int_status == FORM_UPDFORMDATAMASTERFAIL)
                str_status = obj_lang.getvalue("FORM_UPDFORMDATAMASTERFAIL");
            else if (int_status == FORM_FORMDATAMASTERNOTEXISTS)
                str_status = obj_lang.getvalue("FORM_FORMDATAMASTERNOTEXISTS");
            else if (int_status == FORM_CHECKOUTOUTBYANOTHERUSER)
                str_status = obj_lang.getvalue("FORM_CHECKOUTOUTBYANOTHERUSER");
            else if (int_status == FORM_INVALIDOPERATION)
                str_status = obj_lang.getvalue("FORM_INVALIDOPERATION");
            else if (int_status == FORM_FDM_UPDSTATUSFAIL)
                str_status = obj_lang.getvalue("FORM_FDM_UPDSTATUSFAIL");
            else if (int_status == FORM_FDM_UPDFLAGFAIL)
                str_status = obj_lang.getvalue("FORM_FDM_UPDFLAGFAIL");
            else if (int_status == FORM_NOTEXISTS)
                str_status = obj_lang.getvalue("FORM_NOTEXISTS");
            else if (int_status == FORM_FDM_GETITEMSFAIL)
                str_status = obj_lang.getvalue("FORM_FDM_GETITEMSFAIL");
            else if (int_status == FORM_FDM_GETLOCKITEMSFAIL)
                str_status = obj_lang.getvalue("FORM_FDM_GETLOCKITEMSFAIL");
            else if (int_status == FORM_ACCESSVIOLATION)
                str_status = obj_lang.getvalue("FORM_ACCESSVIOLATION");
            else if (int_status == FORM_PUBLISHHASCHECKIN)
                str_status = obj_lang.getvalue("FORM_PUBLISHHASCHECKIN");
            else if (int_status == FORM_FDV_LOADFAIL)
                str_status = obj_lang.getvalue("FORM_FDV_LOADFAIL");
            else if (int_status == FORM_FDV_LOADBYNOFAIL)
                str_status = obj_lang.getvalue("FORM_FDV_LOADBYNOFAIL");
            else if (int_status == FORM_FDV_GETVERNOFAIL)
                str_status = obj_lang.getvalue("FORM_FDV_GETVERNOFAIL");
            else if (int_status == FORM_FDV_UPDFAIL)
                str_status = obj_lang.getvalue("FORM_FDV_UPDFAIL");
            else if (int_status == FORM_FDV_UPDSTATUSFAIL)
                str_status = obj_lang.getvalue("FORM_FDV_UPDSTATUSFAIL");
            else if (int_status == FORM_FDV_DELFAIL)
                str_status = obj_lang.getvalue("FORM_FDV_DELFAIL");
            else if (int_status == FORM_FDV_GETITEMSFAIL)
                str_status = obj_lang.getvalue("FORM_FDV_GETITEMSFAIL");
            else if (int_status == FORM_FDM_GETMAJORVER_ITEMSFAIL)
                str_status = obj_lang.getvalue("FORM_FDM_GETMAJORVER_ITEMSFAIL");
            else if (int_status == FORM_FDM_GETMINORVER_ITEMSFAIL)
                str_status = obj_lang.getvalue("FORM_FDM_GETMINORVER_ITEMSFAIL");
            else if (int_status == FORM_FDV_MASTERIDINVALID)
                str_status = obj_lang.getvalue("FORM_FDV_MASTERIDINVALID");
            else if (int_status == FORM_DS_LOADFAIL)
                str_status = obj_lang.getvalue("FORM_DS_LOADFAIL");
            else if (int_status == FORM_DS_ADDFAIL)
                str_status = obj_lang.getvalue("FORM_DS_ADDFAIL");
            else if (int_status == FORM_DSPARAM_ADDFAIL)
                str_status = obj_lang.getvalue("FORM_DSPARAM_ADDFAIL");
            else if (int_status == FORM_SECURITYNAMEINVALID)
                str_status = obj_lang.getvalue("FORM_SECURITYNAMEINVALID");
            else if (int_status == FORM_VERSIONIDINVALID)
                str_status = obj_lang.getvalue("FORM_VERSIONIDINVALID");
            else if (int_status == FORM_CRBYINVALID)
                str_status = obj_lang.getvalue("FORM_CRBYINVALID");
            else if (int_status == FORM_CRDATEINVALID)
                str_status = obj_lang.getvalue("FORM_CRDATEINVALID");
            else if (int_status == FORM_PARAMETERIDINVALID)
                str_status = obj_lang.getvalue("FORM_PARAMETERIDINVALID");
            else if (int_status == FORM_SECURITYNOTEXISTS)
                str_status = obj_lang.getvalue("FORM_SECURITYNOTEXISTS");
            else if (int_status == FORM_ADDPARTICIPANTFAILED)
                str_status = obj_lang.getvalue("FORM_ADDPARTICIPANTFAILED");
            else if (int_status == FORM_DS_DELSECPARAMFAIL)
                str_status = obj_lang.getvalue("FORM_DS_DELSECPARAMFAIL");
            else if (int_status == FORM_DS_DELSECUSERFAIL)
                str_status = obj_lang.getvalue("FORM_DS_DELSECUSERFAIL");
            else if (int_status == FORM_DS_UPDFAIL)
                str_status = obj_lang.getvalue("FORM_DS_UPDFAIL");
            else if (int_status == FORM_DS_UPDFAIL)
                str_status = obj_lang.getvalue("FORM_DS_UPDFAIL");
            else if (int_status == FORM_DS_DELSECMASTERFAIL)
                str_status = obj_lang.getvalue("FORM_DS_DELSECMASTERFAIL");
            else if (int_status == FORM_DS_GETSECFAIL)
                str_status = obj_lang.getvalue("FORM_DS_GETSECFAIL");
            else if (int_status == FORM_DS_GETPARAMFAIL)
                str_status = obj_lang.getvalue("FORM_DS_GETPARAMFAIL");
            else if (int_status == FORM_DS_GETCUSTFAIL)
                str_status = obj_lang.getvalue("FORM_DS_GETCUSTFAIL");
            else if (int_status == FORM_DS_GETCONDFAIL)
                str_status = obj_lang.getvalue("FORM_DS_GETCONDFAIL");
            else if (int_status == FORM_FV_LOADFAIL)
                str_status = obj_lang.getvalue("FORM_FV_LOADFAIL");
            else if (int_status == FORM_FV_LOADBYNOFAIL)
                str_status = obj_lang.getvalue("FORM_FV_LOADBYNOFAIL");
            else if (int_status == FORM_FV_ADDFDMFAIL)
                str_status = obj_lang.getvalue("FORM_FV_ADDFDMFAIL");
            else if (int_status == FORM_FV_DISPFAIL)
                str_status = obj_lang.getvalue("FORM_FV_DISPFAIL");
            else if (int_status == FORM_FV_VERSIONIDINVALID)
                str_status = obj_lang.getvalue("FORM_FV_VERSIONIDINVALID");
            else if (int_status == FORM_FV_VIEWIDINVALID)
                str_status = obj_lang.getvalue("FORM_FV_VIEWIDINVALID");
            else if (int_status == FORM_FMV_ADDFAIL)
                str_status = obj_lang.getvalue("FORM_FMV_ADDFAIL");
            else if (int_status == FORM_FMV_DELFAIL)
                str_status = obj_lang.getvalue("FORM_FMV_DELFAIL");
            else if (int_status == FORM_FMV_GETVIEWSFAIL)
                str_status = obj_lang.getvalue("FORM_FMV_GETVIEWSFAIL");
            else if (int_status == FORM_FMV_GETVIEWITEMSFAIL)
                str_status = obj_lang.getvalue("FORM_FMV_GETVIEWITEMSFAIL");
            else if (int_status == FORM_FMV_GETVIEWLOADFAIL)
                str_status = obj_lang.getvalue("FORM_FMV_GETVIEWLOADFAIL");
            else if (int_status == FORM_KF_GETVERSIONSFAIL)
                str_status = obj_lang.getvalue("FORM_KF_GETVERSIONSFAIL");
            else if (int_status == FORM_KF_GETFORMSFAIL)
                str_status = obj_lang.getvalue("FORM_KF_GETFORMSFAIL");
            else if (int_status == FORM_KF_GETFORMSFAIL)
                str_status = obj_lang.getvalue("FORM_KF_GETFORMSFAIL");
            else if (int_status == FORM_KF_GETTIHFAIL)
                str_status = obj_lang.getvalue("FORM_KF_GETTIHFAIL");
            else if (int_status == FORM_KF_GETFORMVERFAIL)
                str_status = obj_lang.getvalue("FORM_KF_GETFORMVERFAIL");
            else if (int_status == FORM_KF_GETMASTERFAIL)
                str_status = obj_lang.getvalue("FORM_KF_GETMASTERFAIL");
            else if (int_status == FORM_KF_GETALLFORMVERFAIL)
                str_status = obj_lang.getvalue("FORM_KF_GETALLFORMVERFAIL");
            else if (int_status == FORM_GETCHECKCREATEFAIL)
                str_status = obj_lang.getvalue("FORM_GETCHECKCREATEFAIL");
            else if (int_status == FORM_GETFORMDATAIDFAIL)
                str_status = obj_lang.getvalue("FORM_GETFORMDATAIDFAIL");
            else if (int_status == FORM_GETTBLNAMEFAIL)
                str_status = obj_lang.getvalue("FORM_GETTBLNAMEFAIL");
            else if (int_status == FORM_GETRPTTBLFAIL)
                str_status = obj_lang.getvalue("FORM_GETRPTTBLFAIL");
            else if (int_status == FORM_GETDENYCONDFAIL)
                str_status = obj_lang.getvalue("FORM_GETDENYCONDFAIL");
            else if (int_status == FORM_INVALIDIMAGE)
                str_status = obj_lang.getvalue("FORM_INVALIDIMAGE");
            else if (int_status == FORM_DEF_LINKED)
                str_status = obj_lang.getvalue("FORM_DEF_LINKED");
            else if (int_status == FORM_CONTENTTYPE_LINKED)
                str_status = obj_lang.getvalue("FORM_CONTENTTYPE_LINKED");
            else if (int_status == FORM_DATAMASTER_LINKED)
                str_status = obj_lang.getvalue("FORM_DATAMASTER_LINKED");
            else if (int_status == FORM_XMLNODENOTEXIST)
                str_status = obj_lang.getvalue("FORM_XMLNODENOTEXIST");
            else if (int_status == FORM_NOTINTEGERDATATYPE)
                str_status = obj_lang.getvalue("FORM_NOTINTEGERDATATYPE");
            else if (int_status == FORM_NOTDATETIMEDATATYPE)
                str_status = obj_lang.getvalue("FORM_NOTDATETIMEDATATYPE");
            else if (int_status == FORM_DATAALREADYEXISTS)
                str_status = obj_lang.getvalue("FORM_DATAALREADYEXISTS");
            else if (int_status == FORM_DATANOTEXIST)
                str_status = obj_lang.getvalue("FORM_DATANOTEXIST");
            #endregion
            #region CONTROLFORMS

            else if (int_status == FORM_INVALIDFRMVERSIONID)
                str_status = obj_lang.getvalue("FORM_CT_INVALIDFRMVERSIONID");
            else if (int_status == FORM_INVALIDSORTORDER)
                str_status = obj_lang.getvalue("FORM_CT_INVALIDSORTORDER");
            else if (int_status == FORM_INVALIDSEARCHVALUE)
                str_status = obj_lang.getvalue("FORM_CT_INVALIDSEARCHVALUE");
            else if (int_status == FORM_INVALIDDISPLAYNAME)
                str_status = obj_lang.getvalue("FORM_CT_INVALIDDISPLAYNAME");
            else if (int_status == FORM_INVALIDFORMNAME)
                str_status = obj_lang.getvalue("FORM_CT_INVALIDFORMNAME");
            else if (int_status == FORM_INVALIDOLDFORMID)
                str_status = obj_lang.getvalue("FORM_CT_INVALIDOLDFORMID");
            else if (int_status == FORM_INVALIDNEWFORMID)
                str_status = obj_lang.getvalue("FORM_CT_INVALIDNEWFORMID");
            else if (int_status == FORM_INVALIDFORMHTML)
                str_status = obj_lang.getvalue("FORM_CT_INVALIDFORMHTML");
            else if (int_status == FORM_INVALIDFORMMODEL)
                str_status = obj_lang.getvalue("FORM_CT_INVALIDFORMMODEL");
            else if (int_status == FORM_INVALIDFORMSCRIPT)
                str_status = obj_lang.getvalue("FORM_CT_INVALIDFORMSCRIPT");
            else if (int_status == FORM_INVALIDNODEID)
                str_status = obj_lang.getvalue("FORM_CT_INVALIDNODEID");
            else if (int_status == FORM_INVALIDPARENTNODEID)
                str_status = obj_lang.getvalue("FORM_CT_INVALIDPARENTNODEID");
            else if (int_status == FORM_INVALIDPRIMARYCOL)
                str_status = obj_lang.getvalue("FORM_CT_INVALIDPRIMARYCOL");
            else if (int_status == FORM_INVALIDTABLENAME)
                str_status = obj_lang.getvalue("FORM_CT_INVALIDTABLENAME");
            else if (int_status == FORM_INVALIDALIASNAME)
                str_status = obj_lang.getvalue("FORM_CT_INVALIDALIASNAME");
            else if (int_status == FORM_INVALIDJOINSYNTAX)
                str_status = obj_lang.getvalue("FORM_CT_INVALIDJOINSYNTAX");
            else if (int_status == FORM_INVALIDJOINCONDITION)
                str_status = obj_lang.getvalue("FORM_CT_INVALIDJOINCONDITION");
            else if (int_status == FORM_INVALIDREPEATNODE)
                str_status = obj_lang.getvalue("FORM_CT_INVALIDREPEATNODE");
            else if (int_status == FORM_INVALIDPARENTNODE)
                str_status = obj_lang.getvalue("FORM_CT_INVALIDPARENTNODE");
            else if (int_status == FORM_INVALIDPARAMETERID)
                str_status = obj_lang.getvalue("FORM_CT_INVALIDPARAMETERID");
            else if (int_status == FORM_INVALIDPARENT)
                str_status = obj_lang.getvalue("FORM_CT_INVALIDPARENT");
            else if (int_status == FORM_INVALIDCOLLENGTH)
                str_status = obj_lang.getvalue("FORM_CT_INVALIDCOLLENGTH");
            else if (int_status == FORM_SECNOTFOUND)
                str_status = obj_lang.getvalue("FORM_CT_SECNOTFOUND");
            else if (int_status == FORM_NAMEALREDYEXISTS)
                str_status = obj_lang.getvalue("FORM_CT_NAMEALREDYEXISTS");
            #endregion

            #region DMS
            else if (int_status == REPOSITORY_ALREDYEXISTS)
                str_status = obj_lang.getvalue("REPOSITORY_LANG_ALREADYEXISTS");
            else if (int_status == REPOSITORY_NAMEINVALID)
                str_status = obj_lang.getvalue("REPOSITORY_LANG_NAMEINVALID");
            else if (int_status == REPOSITORY_NOTEXISTS)
                str_status = obj_lang.getvalue("REPOSITORY_LANG_NOTEXISTS");
            else if (int_status == REPOSITORY_ADAPTERIDINVALID)
                str_status = obj_lang.getvalue("REPOSITORY_LANG_ADAPTERIDINVALID");
            else if (int_status == REPOSITORY_DIRECTORYPATHINVALID)
                str_status = obj_lang.getvalue("REPOSITORY_DIRECTORYPATHINVALID");
            else if (int_status == REPOSITORY_ICONVPATHINVALID)
                str_status = obj_lang.getvalue("REPOSITORY_ICONVPATHINVALID");
            else if (int_status == REPOSITORY_STORAGEPATHINVALID)
                str_status = obj_lang.getvalue("REPOSITORY_STORAGEPATHINVALID");
            else if (int_status == REPOSITORY_DIRECTORYPATHINVALID)
                str_status = obj_lang.getvalue("REPOSITORY_STORAGEPATHINVALID");
            else if (int_status == REPOSITORY_STORAGEPATHEXISTS)
                str_status = obj_lang.getvalue("REPOSITORY_STORAGEPATHEXISTS");
            else if (int_status == REPOSITORY_CATALOGPATHEXISTS)
                str_status = obj_lang.getvalue("REPOSITORY_CATALOGPATHEXISTS");
            else if (int_status == REPOSITORY_DESCINVALID)
                str_status = obj_lang.getvalue("REPOSITORY_LANG_DESCINVALID");
            else if (int_status == DMS_CT_ITEMIDINVALID)
                str_status = obj_lang.getvalue("DMS_CT_ITEMIDINVALID");
            else if (int_status == DMS_CT_CONTENTTYPEINVALID)
                str_status = obj_lang.getvalue("DMS_CT_CONTENTTYPEINVALID");
            else if (int_status == DMS_CT_TYPENAMEINVALID)
                str_status = obj_lang.getvalue("DMS_CT_TYPENAMEINVALID");
            else if (int_status == DMS_CT_DESCINVALID)
                str_status = obj_lang.getvalue("DMS_CT_DESCINVALID");
            else if (int_status == DMS_CT_TYPENAMEEXIST)
                str_status = obj_lang.getvalue("DMS_CT_TYPENAMEEXIST");
            else if (int_status == DMS_CT_NOTEXIST)
                str_status = obj_lang.getvalue("DMS_CT_NOTEXIST");
            else if (int_status == DMS_CT_IDINVALID)
                str_status = obj_lang.getvalue("DMS_CT_IDINVALID");
            else if (int_status == DMS_CT_OBJECTTYPEINAVLID)
                str_status = obj_lang.getvalue("DMS_CT_OBJECTTYPEINAVLID");
            else if (int_status == DMS_FOLDERNAMEEXIST)
                str_status = obj_lang.getvalue("DMS_FOLDERNAMEEXIST");
            else if (int_status == DMS_FOLDERNAMEINVALID)
                str_status = obj_lang.getvalue("DMS_FOLDERNAMEINVALID");
            else if (int_status == DMS_FOLDERDESCINVLALID)
                str_status = obj_lang.getvalue("DMS_FOLDERDESCINVLALID");
            else if (int_status == DMS_FOLDERVPATHINVALID)
                str_status = obj_lang.getvalue("DMS_FOLDERVPATHINVALID");
            else if (int_status == DMS_FOLDERICONINVALID)
                str_status = obj_lang.getvalue("DMS_FOLDERICONINVALID");
            else if (int_status == DMS_FOLDERPARENTINVALID)
                str_status = obj_lang.getvalue("DMS_FOLDERPARENTINVALID");
            else if (int_status == DMS_FOLDERNOTEXIST)
                str_status = obj_lang.getvalue("DMS_FOLDERNOTEXIST");
            else if (int_status == DMS_PARENTFOLDERPATHNOTEXIST)
                str_status = obj_lang.getvalue("DMS_PARENTFOLDERPATHNOTEXIST");
            else if (int_status == DMS_FOLDERNOTCREATED)
                str_status = obj_lang.getvalue("DMS_FOLDERNOTCREATED");
            else if (int_status == DMS_PROPERTYFOLDERNOTCREATED)
                str_status = obj_lang.getvalue("DMS_PROPERTYFOLDERNOTCREATED");
            else if (int_status == DMS_FOLDERPATHALREADYEXIST)
                str_status = obj_lang.getvalue("DMS_FOLDERPATHALREADYEXIST");
            else if (int_status == DMS_PROPERTYFOLDERPATHALREADYEXIST)
                str_status = obj_lang.getvalue("DMS_PROPERTYFOLDERPATHALREADYEXIST");
            else if (int_status == DMS_FILEVPATHINVALID)
                str_status = obj_lang.getvalue("DMS_FILEVPATHINVALID");
            else if (int_status == DMS_FILETITLEINVALID)
                str_status = obj_lang.getvalue("DMS_FILETITLEINVALID");
            else if (int_status == DMS_FILEDESCINVALID)
                str_status = obj_lang.getvalue("DMS_FILEDESCINVALID");
            else if (int_status == DMS_FILEEXTINVALID)
                str_status = obj_lang.getvalue("DMS_FILEEXTINVALID");
            else if (int_status == DMS_FILEBINIDINVALID)
                str_status = obj_lang.getvalue("DMS_FILEBINIDINVALID");
            else if (int_status == DMS_FILENAMEEXIST)
                str_status = obj_lang.getvalue("DMS_FILENAMEEXIST");
            else if (int_status == DMS_FILENOTEXIST)
                str_status = obj_lang.getvalue("DMS_FILENOTEXIST");
            else if (int_status == DMS_NOPREVIOUSVERSION)
                str_status = obj_lang.getvalue("DMS_NOPREVIOUSVERSION");
            else if (int_status == DMS_FILEALREADYCHECKEDOUT)
                str_status = obj_lang.getvalue("DMS_FILEALREADYCHECKEDOUT");
            else if (int_status == DMS_FILECHECKEDOUTBYANOTHERUSER)
                str_status = obj_lang.getvalue("DMS_FILECHECKEDOUTBYANOTHERUSER");
            else if (int_status == DMS_FILEINVALIDOPERATION)
                str_status = obj_lang.getvalue("DMS_FILEINVALIDOPERATION");
            else if (int_status == DMS_FILESTORAGE_FILECONTENTNOTEXIST)
                str_status = obj_lang.getvalue("DMS_FILESTORAGE_FILECONTENTNOTEXIST");
            else if (int_status == DMS_FILEALREADYPUBLISHED)
                str_status = obj_lang.getvalue("DMS_FILEALREADYPUBLISHED");
            else if (int_status == DMS_FILEALREADYCHECKEDIN)
                str_status = obj_lang.getvalue("DMS_FILEALREADYCHECKEDIN");
            else if (int_status == DMS_FILENOTUPLOADED)
                str_status = obj_lang.getvalue("DMS_FILENOTUPLOADED");
            else if (int_status == DMS_FILEEXTNOTSUPPORTED)
                str_status = obj_lang.getvalue("DMS_FILEEXTNOTSUPPORTED");
            else if (int_status == DMS_FILEALREADYUNLOCKED)
                str_status = obj_lang.getvalue("DMS_FILEALREADYUNLOCKED");
            else if (int_status == DMS_FILEISLOCKED)
                str_status = obj_lang.getvalue("DMS_FILEISLOCKED");
            else if (int_status == DMS_FILEYETTOPUBLISH)
                str_status = obj_lang.getvalue("DMS_FILEYETTOPUBLISH");
            else if (int_status == DMS_FILENOCONTENT)
                str_status = obj_lang.getvalue("DMS_FILENOCONTENT");
            else if (int_status == DMS_VERSION_CONTENT_NOTEXISTS)
                str_status = obj_lang.getvalue("DMS_VERSION_CONTENT_NOTEXISTS");
            else if (int_status == DMS_VERSION_CONTENTIDINVALID)
                str_status = obj_lang.getvalue("DMS_VERSION_CONTENTIDINVALID");
            else if (int_status == DMS_VERSION_FILESYSTEMCONTENTNOTEXIST)
                str_status = obj_lang.getvalue("DMS_VERSION_FILESYSTEMCONTENTNOTEXIST");
            else if (int_status == DMS_BOXID_INVALID)
                str_status = obj_lang.getvalue("DMS_BOXNAMEINVALID");
            else if (int_status == DMS_BOXNOTEXIST)
                str_status = obj_lang.getvalue("DMS_BOXNOTEXIST");
            else if (int_status == DMS_BOXNAMEEXIST)
                str_status = obj_lang.getvalue("DMS_BOXNAMEEXIST");
            else if (int_status == DMS_BOXNAMEINVALID)
                str_status = obj_lang.getvalue("DMS_BOXNAMEINVALID");
            else if (int_status == DMS_ERROR_READPROP)
                str_status = obj_lang.getvalue("DMS_ERROR_READPROP");
            else if (int_status == DMS_ERROR_WRITEPROP)
                str_status = obj_lang.getvalue("DMS_ERROR_WRITEPROP");
            else if (int_status == DMS_ERROR_READCONTENT)
                str_status = obj_lang.getvalue("DMS_ERROR_READCONTENT");
            else if (int_status == DMS_ERROR_MOVECONTENT)
                str_status = obj_lang.getvalue("DMS_ERROR_MOVECONTENT");
            else if (int_status == DMS_ERROR_ARCHCONTENT)
                str_status = obj_lang.getvalue("DMS_ERROR_ARCHCONTENT");
            else if (int_status == DMS_ERROR_VIEWOWNER)
                str_status = obj_lang.getvalue("DMS_ERROR_VIEWOWNER");
            else if (int_status == DMS_ERROR_SETOWNER)
                str_status = obj_lang.getvalue("DMS_ERROR_SETOWNER");
            else if (int_status == DMS_ERROR_DELETECHILD)
                str_status = obj_lang.getvalue("DMS_ERROR_DELETECHILD");
            else if (int_status == DMS_ERROR_VIEWSECURITY)
                str_status = obj_lang.getvalue("DMS_ERROR_VIEWSECURITY");
            else if (int_status == DMS_ERROR_CHANGESECURITY)
                str_status = obj_lang.getvalue("DMS_ERROR_CHANGESECURITY");
            else if (int_status == DMS_ERROR_UPDATECONTENT)
                str_status = obj_lang.getvalue("DMS_ERROR_UPDATECONTENT");
            else if (int_status == DMS_ERROR_CREATECONTENT)
                str_status = obj_lang.getvalue("DMS_ERROR_CREATECONTENT");
            else if (int_status == DMS_ERROR_VIEWCHILD)
                str_status = obj_lang.getvalue("DMS_ERROR_VIEWCHILD");
            else if (int_status == DMS_ERROR_PUBLISHCHECKOUT)
                str_status = obj_lang.getvalue("DMS_ERROR_PUBLISHCHECKOUT");
            else if (int_status == DMS_ERROR_UNDOCHECKOUT)
                str_status = obj_lang.getvalue("DMS_ERROR_UNDOCHECKOUT");
            else if (int_status == DMS_ERROR_DELETECONTENT)
                str_status = obj_lang.getvalue("DMS_ERROR_DELETECONTENT");
            else if (int_status == DMS_ERROR_COPYCONTENT)
                str_status = obj_lang.getvalue("DMS_ERROR_COPYCONTENT");
            else if (int_status == DMS_ERROR_RENAMECONTENT)
                str_status = obj_lang.getvalue("DMS_ERROR_RENAMECONTENT");
            else if (int_status == DMS_ERROR_ADDFOLDER)
                str_status = obj_lang.getvalue("DMS_ERROR_ADDFOLDER");
            else if (int_status == DMS_ERROR_DELETEFOLDER)
                str_status = obj_lang.getvalue("DMS_ERROR_DELETEFOLDER");
            else if (int_status == DMS_ERROR_RENAMEFOLDER)
                str_status = obj_lang.getvalue("DMS_ERROR_RENAMEFOLDER");
            else if (int_status == DMS_COPYNOTALLOWEDINTOCHILD)
                str_status = obj_lang.getvalue("DMS_ERROR_COPYNOTALLOWEDINTOCHILD");
            else if (int_status == DMS_ERROR_ACCESSDENIED)
                str_status = "Access Denied";
            #endregion

            #region DOCUMENT
            else if (int_status == REPOSITORY_ALREDYEXISTS)
                str_status = obj_lang.getvalue("REPOSITORY_LANG_ALREADYEXISTS");
            else if (int_status == DOCGROUP_EXTENSION_INVLAID)
                str_status = obj_lang.getvalue("DOCGROUP_EXTENSION_INVLAID");
            else if (int_status == DOCGROUP_GROUPID_INVLAID)
                str_status = obj_lang.getvalue("DOCGROUP_GROUPID_INVLAID");
            else if (int_status == DOCGROUP_EXTENSION_ALREDYEXISTS)
                str_status = obj_lang.getvalue("DOCGROUP_EXTENSION_ALREDYEXISTS");
            else if (int_status == DOCGROUP_EXTENSION_NOTEXISTS)
                str_status = obj_lang.getvalue("DOCGROUP_EXTENSION_NOTEXISTS");
            else if (int_status == ASSETHANDLER_SETTINGNAMEINVALID)
                str_status = obj_lang.getvalue("ASSETHANDLER_SETTINGNAMEINVALID");
            else if (int_status == ASSETHANDLER_ALREADYEXISTS)
                str_status = obj_lang.getvalue("ASSETHANDLER_ALREADYEXISTS");
            else if (int_status == ASSETHANDLER_NOTEXISTS)
                str_status = obj_lang.getvalue("ASSETHANDLER_NOTEXISTS");
            else if (int_status == DOCACCESS_NOTEXIST)
                str_status = obj_lang.getvalue("DOCACCESS_NOTEXIST");
            else if (int_status == DOCACCESS_ALREADYEXIST)
                str_status = obj_lang.getvalue("DOCACCESS_ALREADYEXIST");
            else if (int_status == VIEWER_ALREDYEXISTS)
                str_status = obj_lang.getvalue("VIEWER_ALREDYEXISTS");
            else if (int_status == VIEWER_NOTEXISTS)
                str_status = obj_lang.getvalue("VIEWER_NOTEXISTS");
            else if (int_status == VIEWER_NAMEINVLAID)
                str_status = obj_lang.getvalue("VIEWER_NAMEINVLAID");
            else if (int_status == VIEWER_URLINVLAID)
                str_status = obj_lang.getvalue("VIEWER_URLINVLAID");
            else if (int_status == VIEWER_IDINVLAID)
                str_status = obj_lang.getvalue("VIEWER_IDINVLAID");
            else if (int_status == EXTENSION_ALREDYEXISTS)
                str_status = obj_lang.getvalue("EXTENSION_ALREDYEXISTS");
            else if (int_status == EXTENSION_NOTEXISTS)
                str_status = obj_lang.getvalue("EXTENSION_NOTEXISTS");
            else if (int_status == EXTENSION_NAMEINVLAID)
                str_status = obj_lang.getvalue("EXTENSION_NAMEINVLAID");
            else if (int_status == REPOSITORY_NAMEINVALID)
                str_status = obj_lang.getvalue("REPOSITORY_LANG_NAMEINVALID");
            else if (int_status == REPOSITORY_NOTEXISTS)
                str_status = obj_lang.getvalue("REPOSITORY_LANG_NOTEXISTS");
            else if (int_status == REPOSITORY_ADAPTERIDINVALID)
                str_status = obj_lang.getvalue("REPOSITORY_LANG_ADAPTERIDINVALID");
            else if (int_status == REPOSITORY_DIRECTORYPATHINVALID)
                str_status = obj_lang.getvalue("REPOSITORY_DIRECTORYPATHINVALID");
            else if (int_status == REPOSITORY_ICONVPATHINVALID)
                str_status = obj_lang.getvalue("REPOSITORY_ICONVPATHINVALID");
            else if (int_status == DMS_CT_ITEMIDINVALID)
                str_status = obj_lang.getvalue("DMS_CT_ITEMIDINVALID");
            else if (int_status == DMS_CT_CONTENTTYPEINVALID)
                str_status = obj_lang.getvalue("DMS_CT_CONTENTTYPEINVALID");
            else if (int_status == DMS_CT_TYPENAMEINVALID)
                str_status = obj_lang.getvalue("DMS_CT_TYPENAMEINVALID");
            else if (int_status == DMS_CT_DESCINVALID)
                str_status = obj_lang.getvalue("DMS_CT_DESCINVALID");
            else if (int_status == DMS_CT_TYPENAMEEXIST)
                str_status = obj_lang.getvalue("DMS_CT_TYPENAMEEXIST");
            else if (int_status == DMS_CT_NOTEXIST)
                str_status = obj_lang.getvalue("DMS_CT_NOTEXIST");
            else if (int_status == DMS_FOLDERNAMEEXIST)
                str_status = obj_lang.getvalue("DMS_FOLDERNAMEEXIST");
            else if (int_status == DMS_FOLDERNAMEINVALID)
                str_status = obj_lang.getvalue("DMS_FOLDERNAMEINVALID");
            else if (int_status == DMS_FOLDERDESCINVLALID)
                str_status = obj_lang.getvalue("DMS_FOLDERDESCINVLALID");
            else if (int_status == DMS_FOLDERVPATHINVALID)
                str_status = obj_lang.getvalue("DMS_FOLDERVPATHINVALID");
            else if (int_status == DMS_FOLDERICONINVALID)
                str_status = obj_lang.getvalue("DMS_FOLDERICONINVALID");
            else if (int_status == DMS_FOLDERPARENTINVALID)
                str_status = obj_lang.getvalue("DMS_FOLDERPARENTINVALID");
            else if (int_status == DMS_FOLDERNOTEXIST)
                str_status = obj_lang.getvalue("DMS_FOLDERNOTEXIST");
            else if (int_status == DMS_FILEVPATHINVALID)
                str_status = obj_lang.getvalue("DMS_FILEVPATHINVALID");
            else if (int_status == DMS_FILETITLEINVALID)
                str_status = obj_lang.getvalue("DMS_FILETITLEINVALID");
            else if (int_status == DMS_FILEDESCINVALID)
                str_status = obj_lang.getvalue("DMS_FILEDESCINVALID");
            else if (int_status == DMS_FILEEXTINVALID)
                str_status = obj_lang.getvalue("DMS_FILEEXTINVALID");
            else if (int_status == DMS_FILEBINIDINVALID)
                str_status = obj_lang.getvalue("DMS_FILEBINIDINVALID");
            else if (int_status == DMS_FILENAMEEXIST)
                str_status = obj_lang.getvalue("DMS_FILENAMEEXIST");
            else if (int_status == DMS_FILENOTEXIST)
                str_status = obj_lang.getvalue("DMS_FILENOTEXIST");
            else if (int_status == DMS_NOPREVIOUSVERSION)
                str_status = obj_lang.getvalue("DMS_NOPREVIOUSVERSION");
            else if (int_status == DMS_FILEALREADYCHECKEDOUT)
                str_status = obj_lang.getvalue("DMS_FILEALREADYCHECKEDOUT");
            else if (int_status == DMS_FILECHECKEDOUTBYANOTHERUSER)
                str_status = obj_lang.getvalue("DMS_FILECHECKEDOUTBYANOTHERUSER");
            else if (int_status == DMS_FILEINVALIDOPERATION)
                str_status = obj_lang.getvalue("DMS_FILEINVALIDOPERATION");
            else if (int_status == DMS_VERSION_CONTENT_NOTEXISTS)
                str_status = obj_lang.getvalue("DMS_VERSION_CONTENT_NOTEXISTS");
            else if (int_status == DMS_VERSION_CONTENTIDINVALID)
                str_status = obj_lang.getvalue("DMS_VERSION_CONTENTIDINVALID");
            else if (int_status == DMS_ERROR_READPROP)
                str_status = obj_lang.getvalue("DMS_ERROR_READPROP");
            else if (int_status == DMS_ERROR_WRITEPROP)
                str_status = obj_lang.getvalue("DMS_ERROR_WRITEPROP");
            else if (int_status == DMS_ERROR_READCONTENT)
                str_status = obj_lang.getvalue("DMS_ERROR_READCONTENT");
            else if (int_status == DMS_ERROR_MOVECONTENT)
                str_status = obj_lang.getvalue("DMS_ERROR_MOVECONTENT");
            else if (int_status == DMS_ERROR_ARCHCONTENT)
                str_status = obj_lang.getvalue("DMS_ERROR_ARCHCONTENT");
            else if (int_status == DMS_ERROR_VIEWOWNER)
                str_status = obj_lang.getvalue("DMS_ERROR_VIEWOWNER");
            else if (int_status == DMS_ERROR_SETOWNER)
                str_status = obj_lang.getvalue("DMS_ERROR_SETOWNER");
            else if (int_status == DMS_ERROR_DELETECHILD)
                str_status = obj_lang.getvalue("DMS_ERROR_DELETECHILD");
            else if (int_status == DMS_ERROR_VIEWSECURITY)
                str_status = obj_lang.getvalue("DMS_ERROR_VIEWSECURITY");
            else if (int_status == DMS_ERROR_CHANGESECURITY)
                str_status = obj_lang.getvalue("DMS_ERROR_CHANGESECURITY");
            else if (int_status == DMS_ERROR_UPDATECONTENT)
                str_status = obj_lang.getvalue("DMS_ERROR_UPDATECONTENT");
            else if (int_status == DMS_ERROR_CREATECONTENT)
                str_status = obj_lang.getvalue("DMS_ERROR_CREATECONTENT");
            else if (int_status == DMS_ERROR_VIEWCHILD)
                str_status = obj_lang.getvalue("DMS_ERROR_VIEWCHILD");
            else if (int_status == DMS_ERROR_PUBLISHCHECKOUT)
                str_status = obj_lang.getvalue("DMS_ERROR_PUBLISHCHECKOUT");
            else if (int_status == DMS_ERROR_UNDOCHECKOUT)
                str_status = obj_lang.getvalue("DMS_ERROR_UNDOCHECKOUT");
            else if (int_status == DMS_ERROR_DELETECONTENT)
                str_status = obj_lang.getvalue("DMS_ERROR_DELETECONTENT");
            else if (int_status == DMS_ERROR_COPYCONTENT)
                str_status = obj_lang.getvalue("DMS_ERROR_COPYCONTENT");
            else if (int_status == DMS_ERROR_RENAMECONTENT)
                str_status = obj_lang.getvalue("DMS_ERROR_RENAMECONTENT");
            else if (int_status == DMS_ERROR_ADDFOLDER)
                str_status = obj_lang.getvalue("DMS_ERROR_ADDFOLDER");
            else if (int_status == DMS_ERROR_DELETEFOLDER)
                str_status = obj_lang.getvalue("DMS_ERROR_DELETEFOLDER");
            else if (int_status == DMS_ERROR_RENAMEFOLDER)
                str_status = obj_lang.getvalue("DMS_ERROR_RENAMEFOLDER");
            else if (int_status == CONTENTMAP_EXT_INVALID)
                str_status = obj_lang.getvalue("CONTENTMAP_EXT_INVALID");
            else if (int_status == CONTENTMAP_EXT_EXISTS)
                str_status = obj_lang.getvalue("CONTENTMAP_EXT_EXISTS");
            else if (int_status == CONTENTMAP_EXT_NOTEXISTS)
                str_status = obj_lang.getvalue("CONTENTMAP_EXT_NOTEXISTS");
            else if (int_status == CONTENTMAP_TYPE_INVALID)
                str_status = obj_lang.getvalue("CONTENTMAP_TYPE_INVALID");
            else if (int_status == PORTAL_WATCH_ALREDYEXISTS)
                str_status = obj_lang.getvalue("PORTAL_WATCH_ALREDYEXISTS");
            else if (int_status == PORTAL_WATCH_NOTEXISTS)
                str_status = obj_lang.getvalue("PORTAL_WATCH_NOTEXISTS");
            else if (int_status == PORTAL_WATCH_OBJECTIDINVALID)
                str_status = obj_lang.getvalue("PORTAL_WATCH_OBJECTIDINVALID");
            else if (int_status == PORTAL_WATCH_OBJECTTYPEINVALID)
                str_status = obj_lang.getvalue("PORTAL_WATCH_OBJECTTYPEINVALID");
            else if (int_status == PORTAL_WATCH_OBJECTNAMEINVALID)
                str_status = obj_lang.getvalue("PORTAL_WATCH_OBJECTNAMEINVALID");
            else if (int_status == PORTAL_WATCH_TYPEINVALID)
                str_status = obj_lang.getvalue("PORTAL_WATCH_TYPEINVALID");
            else if (int_status == PORTAL_WATCH_INPUTPATHINVALID)
                str_status = obj_lang.getvalue("PORTAL_WATCH_INPUTPATHINVALID");
            else if (int_status == PORTAL_WATCH_STATUSINVALID)
                str_status = obj_lang.getvalue("PORTAL_WATCH_STATUSINVALID");
            else if (int_status == PORTAL_WATCH_PROGRESSINVALID)
                str_status = obj_lang.getvalue("PORTAL_WATCH_PROGRESSINVALID");
            else if (int_status == PORTAL_WATCH_OUTPUTPATHINVALID)
                str_status = obj_lang.getvalue("PORTAL_WATCH_OUTPUTPATHINVALID");
            else if (int_status == PORTAL_WATCHHISTORY_ALREDYEXISTS)
                str_status = obj_lang.getvalue("PORTAL_WATCHHISTORY_ALREDYEXISTS");
            else if (int_status == PORTAL_WATCHHISTORY_NOTEXISTS)
                str_status = obj_lang.getvalue("PORTAL_WATCHHISTORY_NOTEXISTS");
            else if (int_status == PORTAL_WATCHHISTORY_OBJECTIDINVALID)
                str_status = obj_lang.getvalue("PORTAL_WATCHHISTORY_OBJECTIDINVALID");
            else if (int_status == PORTAL_WATCHHISTORY_OBJECTTYPEINVALID)
                str_status = obj_lang.getvalue("PORTAL_WATCHHISTORY_OBJECTTYPEINVALID");
            else if (int_status == PORTAL_WATCHHISTORY_OBJECTNAMEINVALID)
                str_status = obj_lang.getvalue("PORTAL_WATCHHISTORY_OBJECTNAMEINVALID");
            else if (int_status == PORTAL_WATCHHISTORY_WATCHTYPEINVALID)
                str_status = obj_lang.getvalue("PORTAL_WATCHHISTORY_WATCHTYPEINVALID");
            else if (int_status == PORTAL_WATCHHISTORY_INPUTPATHINVALID)
                str_status = obj_lang.getvalue("PORTAL_WATCHHISTORY_INPUTPATHINVALID");
            else if (int_status == PORTAL_WATCHHISTORY_WATCHSTATUSINVALID)
                str_status = obj_lang.getvalue("PORTAL_WATCHHISTORY_WATCHSTATUSINVALID");
            else if (int_status == PORTAL_WATCHHISTORY_PROGRESSINVALID)
                str_status = obj_lang.getvalue("PORTAL_WATCHHISTORY_PROGRESSINVALID");
            else if (int_status == PORTAL_WATCHHISTORY_OUTPUTPATHINVALID)
                str_status = obj_lang.getvalue("PORTAL_WATCHHISTORY_OUTPUTPATHINVALID");
            else if (int_status == DMS_ASSET_FORMATNOTEXIST)
                str_status = obj_lang.getvalue("DMS_ASSET_FORMATNOTEXIST");
            else if (int_status == OBJECTLINK_OBJECTIDINVALID)
                str_status = obj_lang.getvalue("OBJECTLINK_OBJECTIDINVALID");
            else if (int_status == OBJECTLINK_OBJECTTYPEINVALID)
                str_status = obj_lang.getvalue("OBJECTLINK_OBJECTTYPEINVALID");
            else if (int_status == OBJECTLINK_MODULEIDINVALID)
                str_status = obj_lang.getvalue("OBJECTLINK_MODULEIDINVALID");
            else if (int_status == OBJECTLINK_RELATEDIDINVALID)
                str_status = obj_lang.getvalue("OBJECTLINK_RELATEDIDINVALID");
            else if (int_status == OBJECTLINK_RELATEDTYPEINVALID)
                str_status = obj_lang.getvalue("OBJECTLINK_RELATEDTYPEINVALID");
            else if (int_status == OBJECTLINK_RELATEDMODULEIDINVALID)
                str_status = obj_lang.getvalue("OBJECTLINK_RELATEDMODULEIDINVALID");
            else if (int_status == OBJECTLINK_ALREADYEXIST)
                str_status = obj_lang.getvalue("OBJECTLINK_ALREADYEXIST");
            else if (int_status == DMS_BUFFER_NOTEXIST)
                str_status = obj_lang.getvalue("DMS_BUFFER_NOTEXIST");
            else if (int_status == FORMPROCESS_PROFILEID_INVALID)
                str_status = obj_lang.getvalue("PROFILE_LANG_IDINVALID");
            else if (int_status == FORMPROCESS_PROFILENAME_INVALID)
                str_status = obj_lang.getvalue("PROFILE_LANG_NAMEINVALID");
            else if (int_status == FORMPROCESS_FILELOCATION_INVALID)
                str_status = obj_lang.getvalue("PROFILE_LANG_FILELOCATIONINVALID");
            else if (int_status == FORMPROCESS_BKUPLOCATION_INVALID)
                str_status = obj_lang.getvalue("PROFILE_LANG_BKUPLOCATIONINVALID");
            else if (int_status == FORMPROCESS_ERRORLOCATION_INVALID)
                str_status = obj_lang.getvalue("PROFILE_LANG_ERRORLOCATIONINVALID");
            else if (int_status == FORMPROCESS_REPOSITORYID_INVALID)
                str_status = obj_lang.getvalue("PROFILE_LANG_REPOSITORYIDINVALID");
            else if (int_status == FORMPROCESS_STORAGEPATH_INVALID)
                str_status = obj_lang.getvalue("PROFILE_LANG_STORAGEPATHINVALID");
            else if (int_status == FORMPROCESS_CONTENTTYPEID_INVALID)
                str_status = obj_lang.getvalue("PROFILE_LANG_CONTENTTYPEIDINVALID");
            else if (int_status == FORMPROCESS_APPLTYPE_INVALID)
                str_status = obj_lang.getvalue("PROFILE_LANG_APPLTYPEINVALID");
            else if (int_status == FORMPROCESS_PROFILE_ALREDYEXISTS)
                str_status = obj_lang.getvalue("PROFILE_LANG_ALREDYEXISTS");
            else if (int_status == FORMPROCESS_PROFILE_NOTEXISTS)
                str_status = obj_lang.getvalue("PROFILE_LANG_NOTEXISTS");
            else if (int_status == FORMPROCESS_PROFILE_FORMPARAMINVALID)
                str_status = obj_lang.getvalue("PROFILE_LANG_FORMPARAMINVALID");
            else if (int_status == FORMPROCESS_PROFILE_ORDERIDINVALID)
                str_status = obj_lang.getvalue("PROFILE_LANG_ORDERIDINVALID");
            else if (int_status == FORMPROCESS_PROFILE_XMLPARAMINVALID)
                str_status = obj_lang.getvalue("PROFILE_LANG_XMLPARAMINVALID");
            #endregion

            #region WORKFLOW
            else if (int_status == WF_ERROR_NODEFINITIONID)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_NODEFINITIONID");
            else if (int_status == WF_ERROR_NODSN)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_NODSN");
            else if (int_status == WF_ERROR_NOTCONNECTDATABASE)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_NOTCONNECTDATABASE");
            else if (int_status == WF_ERROR_NODEFINITION)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_NODEFINITION");
            else if (int_status == WF_ERROR_NODEFINITIONXML)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_NODEFINITIONXML");
            else if (int_status == WF_ERROR_UNABLELOADDEFINITION)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_UNABLELOADDEFINITION");
            else if (int_status == WF_ERROR_NOIMPLEMENTATION)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_NOIMPLEMENTATION");
            else if (int_status == WF_ERROR_NOPROCESSID)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_NOPROCESSID");
            else if (int_status == WF_ERROR_DELDEFINSEXIST)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_DELDEFINSEXIST");
            else if (int_status == WF_ERROR_NOACVITITYID)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_NOACVITITYID");
            else if (int_status == WF_ERROR_ACTUNABLELOADCOLLECTION)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_ACTUNABLELOADCOLLECTION");
            else if (int_status == WF_ERROR_NOEDITSTART)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_NOEDITSTART");
            else if (int_status == WF_ERROR_NOEDITEND)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_NOEDITEND");
            else if (int_status == WF_ERROR_INCOMINGTRANSITIONNOSET)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_INCOMINGTRANSITIONNOSET");
            else if (int_status == WF_ERROR_OUTGOINGTRANSITIONNOSET)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_OUTGOINGTRANSITIONNOSET");
            else if (int_status == WF_ERROR_STARTACTIVITYGENERIC)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_STARTACTIVITYGENERIC");
            else if (int_status == WF_ERROR_STARTACTIVITYNOIMPLEMENTATION)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_STARTACTIVITYNOIMPLEMENTATION");
            else if (int_status == WF_ERROR_STARTACTIVITYOUTGOINGTRANS)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_STARTACTIVITYOUTGOINGTRANS");
            else if (int_status == WF_ERROR_ENDACTIVITYOUTGOINGTRANS)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_ENDACTIVITYOUTGOINGTRANS");
            else if (int_status == WF_ERROR_ACTIVITYNOTRANSIT)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_ACTIVITYNOTRANSIT");
            else if (int_status == WF_ERROR_ACTIVITYNOIPTRANSIT)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_ACTIVITYNOIPTRANSIT");
            else if (int_status == WF_ERROR_ACTIVITYNOOPTRANSIT)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_ACTIVITYNOOPTRANSIT");
            else if (int_status == WF_ERROR_ACTIVITYNOPARTICIPANT)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_ACTIVITYNOPARTICIPANT");
            else if (int_status == WF_ERROR_SUBFLOWNOTEXIST)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_SUBFLOWNOTEXIST");
            else if (int_status == WF_ERROR_ACTIVITYTYPENOTFOUND)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_ACTIVITYTYPENOTFOUND");
            else if (int_status == WF_ERROR_NOSTARTACTIVITY)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_NOSTARTACTIVITY");
            else if (int_status == WF_ERROR_NOENDACTIVITY)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_NOENDACTIVITY");
            else if (int_status == WF_ERROR_TRANSITFROMNOTSPECIFIED)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_TRANSITFROMNOTSPECIFIED");
            else if (int_status == WF_ERROR_TRANSITTONOTSPECIFIED)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_TRANSITTONOTSPECIFIED");
            else if (int_status == WF_ERROR_TRANSITNAMEINVALID)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_TRANSITNAMEINVALID");
            else if (int_status == WF_ERROR_TRANSITENDACTIVITYCANNOTSTART)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_TRANSITENDACTIVITYCANNOTSTART");
            else if (int_status == WF_ERROR_TRANSITFROMACTIVITYNOTEXIST)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_TRANSITFROMACTIVITYNOTEXIST");
            else if (int_status == WF_ERROR_TRANSITTOACTIVITYNOTEXIST)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_TRANSITTOACTIVITYNOTEXIST");
            else if (int_status == WF_ERROR_TRANSITFROMROMUSTBEDIFF)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_TRANSITFROMROMUSTBEDIFF");
            else if (int_status == WF_ERROR_TRANSITIDNOTSPECIFIED)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_TRANSITIDNOTSPECIFIED");
            else if (int_status == WF_ERROR_TRANSITNOTEXIST)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_TRANSITNOTEXIST");
            else if (int_status == WF_ERROR_PARTICIPANTIDNOTSPECIFIED)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_PARTICIPANTIDNOTSPECIFIED");
            else if (int_status == WF_ERROR_PARTICIPANTUSERNOTFOUND)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_PARTICIPANTUSERNOTFOUND");
            else if (int_status == WF_ERROR_PARTICIPANTROLENOTFOUND)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_PARTICIPANTROLENOTFOUND");
            else if (int_status == WF_ERROR_PARTICIPANTLOCATIONNOTFOUND)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_PARTICIPANTLOCATIONNOTFOUND");
            else if (int_status == WF_ERROR_PARTICIPANTDEPTNOTFOUND)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_PARTICIPANTDEPTNOTFOUND");
            else if (int_status == WF_ERROR_SUBFLOWIDNOTSPECIDIED)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_SUBFLOWIDNOTSPECIDIED");
            else if (int_status == WF_ERROR_APPLICATIONNOTFOUND)
                str_status = obj_lang.getvalue("WF_ERROR_TEXT_APPLICATIONNOTFOUND");
            else if (int_status == WF_ERROR_DEFNAMEINVALID)
                str_status = obj_lang.getvalue("WF_ERROR_DEFNAMEINVALID");
            else if (int_status == WF_ERROR_DEFNAMEINEXIST)
                str_status = obj_lang.getvalue("WF_ERROR_DEFNAMEINEXIST");
            else if (int_status == WF_ASSOC_ACTID_INVALID)
                str_status = obj_lang.getvalue("WF_ASSOC_INVALIDACTID");
            else if (int_status == WF_ASSOC_ADMIN_INVALID)
                str_status = obj_lang.getvalue("WF_ASSOC_INVALIDADMIN");
            else if (int_status == WF_ASSOC_ASSOCDEFID_INVALID)
                str_status = obj_lang.getvalue("WF_ASSOC_INVALIDASSOCDEFID");
            else if (int_status == WF_ASSOC_CONFMSG_INVALID)
                str_status = obj_lang.getvalue("WF_ASSOC_INVALIDCONFMSG");
            else if (int_status == WF_ASSOC_CREATOR_INVALID)
                str_status = obj_lang.getvalue("WF_ASSOC_INVALIDCREATOR");
            else if (int_status == WF_ASSOC_NAME_EXISTS)
                str_status = obj_lang.getvalue("WF_ASSOC_ASSOCNAMEEXISTS");
            else if (int_status == WF_ASSOC_NAME_INVALID)
                str_status = obj_lang.getvalue("WF_ASSOC_ASSOCNAMEINVALID");
            else if (int_status == WF_ASSOC_NOTEXISTS)
                str_status = obj_lang.getvalue("WF_ASSOC_ASSOCNOTEXISTS");
            else if (int_status == WF_ASSOC_PARAMMAPPING_INVALID)
                str_status = obj_lang.getvalue("WF_ASSOCPARAMMAPINVALID");
            else if (int_status == WF_DESIGNATE_ID_INVALID)
                str_status = obj_lang.getvalue("WF_DESIGNATE_ID_INVALID");
            else if (int_status == WF_DESIGNATE_DEFID_INVALID)
                str_status = obj_lang.getvalue("WF_DESIGNATE_DEFID_INVALID");
            else if (int_status == WF_DESIGNATE_CREATOR_INVALID)
                str_status = obj_lang.getvalue("WF_DESIGNATE_CREATOR_INVALID");
            else if (int_status == WF_DESIGNATE_NOTFOUND)
                str_status = obj_lang.getvalue("WF_DESIGNATE_NOTFOUND");
            else if (int_status == WF_PROCESSNOTEXIST)
                str_status = obj_lang.getvalue("WF_PROCESSNOTEXIST");
            else if (int_status == WF_FORMNOTADDED)
                str_status = obj_lang.getvalue("WF_FORMNOTADDED");
            else if (int_status == WF_FORMNOTEXIST)
                str_status = obj_lang.getvalue("WF_FORMNOTEXIST");
            else if (int_status == WF_FORMNOTRANSITION)
                str_status = obj_lang.getvalue("WF_FORMNOTRANSITION");
            else if (int_status == WF_STARTACTIVITYSHOULDGENERIC)
                str_status = obj_lang.getvalue("WF_STARTACTIVITYSHOULDGENERIC");
            else if (int_status == WF_IMPLSHOULDNO)
                str_status = obj_lang.getvalue("WF_IMPLSHOULDNO");
            else if (int_status == WF_INCOMINGTRAN_NOTSET)
                str_status = obj_lang.getvalue("WF_INCOMINGTRAN_NOTSET");
            else if (int_status == WF_OUTGOINGTRAN_NOTSET)
                str_status = obj_lang.getvalue("WF_OUTGOINGTRAN_NOTSET");
            else if (int_status == WF_ACTIVITYNOTINSTART)
                str_status = obj_lang.getvalue("WF_ACTIVITYNOTINSTART");
            else if (int_status == WF_NOTRANSITIONFORPROCESS)
                str_status = obj_lang.getvalue("WF_NOTRANSITIONFORPROCESS");
            else if (int_status == WF_SUBFLOWNOTEXIST)
                str_status = obj_lang.getvalue("WF_SUBFLOWNOTEXIST");
            else if (int_status == WF_NOPARTICIPANTSADDED)
                str_status = obj_lang.getvalue("WF_NOPARTICIPANTSADDED");
            else if (int_status == WF_FORMNOACTIVITY)
                str_status = obj_lang.getvalue("WF_FORMNOACTIVITY");
            else if (int_status == WF_ACTIVITYNOTREPLICATED)
                str_status = obj_lang.getvalue("WF_ACTIVITYNOTREPLICATED");
            else if (int_status == WF_NOACTIVITYINTRANSITION)
                str_status = obj_lang.getvalue("WF_NOACTIVITYINTRANSITION");
            else if (int_status == WF_NOSTARTINTRANSITION)
                str_status = obj_lang.getvalue("WF_NOSTARTINTRANSITION");
            else if (int_status == WF_NOENDINTRANSITION)
                str_status = obj_lang.getvalue("WF_NOENDINTRANSITION");
            else if (int_status == WF_NOSUPPORTEDTYPES)
                str_status = obj_lang.getvalue("WF_NOSUPPORTEDTYPES");
            else if (int_status == WF_STARTACTIVITYNOTFOUND)
                str_status = obj_lang.getvalue("WF_STARTACTIVITYNOTFOUND");
            else if (int_status == WF_ENDACTIVITYNOTFOUND)
                str_status = obj_lang.getvalue("WF_ENDACTIVITYNOTFOUND");
            else if (int_status == WF_WORKITEMNOTACTIVE)
                str_status = obj_lang.getvalue("WF_WORKITEMNOTACTIVE");
            else if (int_status == WF_PARTICIPANTDOESNOTEXIST)
                str_status = obj_lang.getvalue("WF_PARTICIPANTDOESNOTEXIST");
            else if (int_status == WF_PARTICIPANTNOTPASSED)
                str_status = obj_lang.getvalue("WF_PARTICIPANTNOTPASSED");
            else if (int_status == WF_DECISIONNOTPASSED)
                str_status = obj_lang.getvalue("WF_DECISIONNOTPASSED");
            else if (int_status == WF_DECISIONMORETHAN1)
                str_status = obj_lang.getvalue("WF_DECISIONMORETHAN1");
            else if (int_status == WF_DECISIONDOESNOTEXIST)
                str_status = obj_lang.getvalue("WF_DECISIONDOESNOTEXIST");
            else if (int_status == WF_MAILREPLYEMAILINVALID)
                str_status = obj_lang.getvalue("WF_MAILREPLYEMAILINVALID");
            else if (int_status == DMS_ASSET_INVALIDTHUMBNAILFROM)
                str_status = obj_lang.getvalue("DMS_ERROR_TEXT_INVALIDTHUMBNAILFROM");
            else if (int_status == DMS_ASSET_INVALIDOPTIMIZE)
                str_status = obj_lang.getvalue("DMS_ERROR_TEXT_INVALIDOPTIMIZE");
            else if (int_status == DMS_ASSET_INVALIDLINEART)
                str_status = obj_lang.getvalue("DMS_ERROR_TEXT_INVALIDLINEART");
            else if (int_status == DMS_ASSET_INVALIDGREYSCALE)
                str_status = obj_lang.getvalue("DMS_ERROR_TEXT_INVALIDGREYSCALE");
            else if (int_status == DMS_ASSET_INVALIDCOLORSCALE)
                str_status = obj_lang.getvalue("DMS_ERROR_TEXT_INVALIDCOLORSCALE");
            else if (int_status == DMS_ASSET_INVALIDDFLTTHUMB)
                str_status = obj_lang.getvalue("DMS_ERROR_TEXT_INVALIDDFLTTHUMB");
            else if (int_status == DMS_ASSET_INVALIDPAGETHUMB)
                str_status = obj_lang.getvalue("DMS_ERROR_TEXT_INVALIDPAGETHUMB");
            else if (int_status == DMS_ACCESS_ALREADYEXIST)
                str_status = obj_lang.getvalue("DMS_ACCESS_ALREADYEXIST");
            else if (int_status == DMS_ACCESS_NOTEXIST)
                str_status = obj_lang.getvalue("DMS_ACCESS_NOTEXIST");
            #endregion
            #region CS ROLEPARAM
            else if (int_status == ROLEPARAM_PARAMLABELINVALID)
                str_status = obj_lang.getvalue("CS_ROLEPARAM_LANG_PARMLABELINVALID");
            else if (int_status == ROLEPARAM_PARAMNAMEINVALID)
                str_status = obj_lang.getvalue("CS_ROLEPARAM_LANG_PARAMNAMEINVALID");
            else if (int_status == ROLEPARAM_TABLENAMEINVALID)
                str_status = obj_lang.getvalue("CS_ROLEPARAM_LANG_TABLENAMEINVALID");
            else if (int_status == ROLEPARAM_PKEYCOLNAMEINVALID)
                str_status = obj_lang.getvalue("CS_ROLEPARAM_LANG_PKEYCOLNAMEINVALID");
            else if (int_status == ROLEPARAM_DISPCOLNAMEINVALID)
                str_status = obj_lang.getvalue("CS_ROLEPARAM_LANG_DISPCOLNAMEINVALID");
            else if (int_status == ROLEPARAM_ROLECOLNAMEINVALID)
                str_status = obj_lang.getvalue("CS_ROLEPARAM_LANG_ROLECOLNAMEINVALID");
            else if (int_status == ROLEPARAM_USERTBLENAMEINVALID)
                str_status = obj_lang.getvalue("CS_ROLEPARAM_LANG_USERTBLENAMEINVALID");
            else if (int_status == ROLEPARAM_PARAMNOTEXISTS)
                str_status = obj_lang.getvalue("CS_ROLEPARAM_PARAMNOTEXISTS");
            else if (int_status == ROLEPARAM_DFLTPARAMDELNOTALLOWD)
                str_status = obj_lang.getvalue("CS_ROLEPARAM_LANG_DFLTPARAMNODEL");
            else if (int_status == ROLEPARAM_PARAMEXISTS)
                str_status = obj_lang.getvalue("CS_ROLEPARAM_PARAMEXISTS");
            else if (int_status == ROLEPARAM_MASTERTABLEEXISTS)
                str_status = obj_lang.getvalue("CS_ROLEPARAM_MASTERTABLEXISTS");
            else if (int_status == ROLEPARAM_USERTABLEEXISTS)
                str_status = obj_lang.getvalue("CS_ROLEPARAM_USERTABLEEXISTS");
            else if (int_status == ROLEPARAM_COLNAMEEXISTS)
                str_status = obj_lang.getvalue("CS_ROLEPARAM_COLNAMEEXISTS");

            #endregion
            #region DMS TEMPLATE
            else if (int_status == DMS_TEMPLATE_NAMEINVALID)
                str_status = obj_lang.getvalue("DMS_TEMPLATE_NAMEINVALID");
            else if (int_status == DMS_TEMPLATE_TFREPOSITORYIDINVALID)
                str_status = obj_lang.getvalue("DMS_TEMPLATE_TFREPOSITORYIDINVALID");
            else if (int_status == DMS_TEMPLATE_TFCONTENTTYPEIDINVALID)
                str_status = obj_lang.getvalue("DMS_TEMPLATE_TFCONTENTTYPEIDINVALID");
            else if (int_status == DMS_TEMPLATE_RECORDNAMEINVALID)
                str_status = obj_lang.getvalue("DMS_TEMPLATE_RECORDNAMEINVALID");
            else if (int_status == DMS_TEMPLATE_FILEIDINVALID)
                str_status = obj_lang.getvalue("DMS_TEMPLATE_FILEIDINVALID");
            else if (int_status == DMS_TEMPLATE_NOTEXIST)
                str_status = obj_lang.getvalue("DMS_TEMPLATE_NOTEXIST");
            else if (int_status == DMS_TEMPLATE_ALREADYEXIST)
                str_status = obj_lang.getvalue("DMS_TEMPLATE_ALREADYEXIST");
            else if (int_status == DMS_TEMPLATE_TFFOLDERVPATHINVALID)
                str_status = obj_lang.getvalue("DMS_TEMPLATE_TFFOLDERVPATHINVALID");
            else if (int_status == DMS_TEMPLATE_FILETITILEINVALID)
                str_status = obj_lang.getvalue("DMS_TEMPLATE_FILETITILEINVALID");
            else if (int_status == DMS_TEMPLATE_FILENOTEXIST)
                str_status = obj_lang.getvalue("DMS_TEMPLATE_FILENOTEXIST");
            else if (int_status == DMS_TEMPLATE_FILETITLEEXIST)
                str_status = obj_lang.getvalue("DMS_TEMPLATE_FILETITLEEXIST");
            else if (int_status == DMS_TEMPLATE_IDINVALID)
                str_status = obj_lang.getvalue("DMS_TEMPLATE_IDINVALID");
            else if (int_status == DMS_TEMPLATE_DESTREPOSITORYIDINVALID)
                str_status = obj_lang.getvalue("DMS_TEMPLATE_DESTREPOSITORYIDINVALID");
            else if (int_status == DMS_TEMPLATE_DESTCONTENTTYPEIDINVALID)
                str_status = obj_lang.getvalue("DMS_TEMPLATE_DESTCONTENTTYPEIDINVALID");
            else if (int_status == DMS_TEMPLATE_DESTFOLDERVPATHINVALID)
                str_status = obj_lang.getvalue("DMS_TEMPLATE_DESTFOLDERVPATHINVALID");
            #endregion

            // Returns the looked-up text, the Access Denied literal, or the empty string. The
            // empty result comes back for FORM_DBCOLUMNMISMATCH, REPOSITORY_ADDFAIL to
            // REPOSITORY_DELREFCTFAIL, the DMS_CT codes without a branch, the DMS_BIN and SEARCH
            // codes, the DMS_ERROR_ALLOW codes, OBJECT_EXTERNAL_QUEUENOTEXIST, the FORMS_PREVIEW
            // codes and EXTERNAL_ERRORMESSAGE. It also comes back for any number that is not a
            // constant here, such as 0 or a negative value. Whatever obj_lang.getvalue returns for
            // a key is passed on as it is.
            return str_status;
        }

        /// <summary>
        /// Returns an empty string for every argument. int_status is not read and obj_lang is not
        /// used, so the call behaves the same with or without loadlanguage and after Dispose.
        /// </summary>
        public string getformstatustext(int int_status)
        {
            string str_status = ""; 
            return str_status;
        }

        /// <summary>
        /// Like getformstatustext, this gives the empty string for any int_status without reading
        /// it or touching obj_lang. string.Empty and the empty literal are the same value.
        /// </summary>
        public string getdmsstatustext(int int_status)
        {
            string str_status = string.Empty;

            return str_status;
        }
        /// <summary>
        /// Runs the managed cleanup through Dispose(true) first, then tells the runtime not to call
        /// the finalizer, so cleanup happens once and the finalizer does not run afterwards.
        /// Calling Dispose again does nothing, because Dispose(bool) checks IsDisposed.
        /// </summary>
        public void Dispose()
        {
            // In this class, this is the only call that passes true, so it is the only path that
            // disposes obj_lang.
            Dispose(true);
            // The order matters: if Dispose(true) threw, this line would not be reached, and the
            // finalizer would stay scheduled and later call Dispose(false).
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Shared cleanup for Dispose() and the finalizer. It is protected virtual, so a derived
        /// class can override it and add its own cleanup. disposedStatus is true when called from
        /// Dispose() and false when called from the finalizer, and only the true path releases
        /// obj_lang.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            // Skips everything once a previous Dispose(true) has finished, so obj_lang.Dispose is
            // not called a second time.
            if (!IsDisposed)
            {
                // obj_lang is touched only on the explicit path. When the finalizer passes false,
                // obj_lang may already have been finalized itself, so the method leaves it alone
                // and does nothing.
                if (disposedStatus)
                {
                    // obj_lang is null when loadlanguage never ran. The null check lets Dispose
                    // run on an instance that only ever served constants.
                    if (obj_lang != null)
                        obj_lang.Dispose();
                    // Clearing the field makes any later getstatustext call for a code with a
                    // lookup branch throw a NullReferenceException instead of reaching a disposed
                    // language object.
                    obj_lang = null;
                    // Set only here, inside the explicit branch, so a call from the finalizer
                    // leaves the flag false.
                    IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Runs only when Dispose() was never called, because Dispose() suppresses finalization. It
        /// passes false, and in this class that path does no work. A derived class that overrides
        /// Dispose(bool) can release its own unmanaged resources on that path.
        /// </summary>
        ~errorconstants()
        {
            // Passing false keeps the method away from obj_lang while running on the finalizer
            // thread.
            Dispose(false);
        }
    }
}
