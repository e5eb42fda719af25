/*
 * Resolves symbolic page keys to fixed site-root paths for the document-management web pages,
 * their static help pages and one icon, and declares a field-only record for viewer settings.
 * dmslinks.pageurl walks one if/else-if chain, compares the given key against string literals and
 * returns the path of the first branch whose literal equals it, or an empty string when none does.
 * The method keeps no state between calls and touches only its own local, so calls can come in any
 * order and from any thread. viewersetting has only public fields and no behaviour; nothing in
 * this file reads or fills it.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace Fendetec.DMS
{
    /// <summary>
    /// Holds the key-to-path lookup but has no fields, so every instance behaves the same and the
    /// static pageurl needs no instance at all.
    /// </summary>
    public class dmslinks
    {
        /// <summary>
        /// Does no work; pageurl is static and is called as dmslinks.pageurl(key) without creating
        /// an object.
        /// </summary>
        public dmslinks()
        {
        }

        /// <summary>
        /// Matching uses the string == operator, which compares ordinally and case-sensitively:
        /// "DOC_MANAGE" yields "/dms/admin/default.aspx", while "doc_manage" or "DOC_MANAGE " with
        /// a trailing space yields "". A null key fails every comparison without throwing and also
        /// returns "". Branches are tested top to bottom and the first equal literal wins, so a key
        /// added below an identical earlier test would never be reached. An unmatched key is
        /// compared against every literal before the empty result comes back.
        /// </summary>
        public static string pageurl(string str_name)
        {
            // The empty string is the not-found result, and every branch assigns a literal, so
            // this method never returns null; callers must test for "" rather than null before
            // building a link.
            string str_url = "";
             
            // This key and its path sit outside the /dms tree and lead to the site-wide
            // administration default page rather than a document-management page.
            if (str_name == "ADMIN_DEFAULT")
            {

                str_url = "/admin/default.aspx";

            }
            else if (str_name == "DOC_MANAGE")
            {

                // DOC_MANAGE and DOC_REPOSITORY_LIST differ by one folder level,
                // /dms/admin/default.aspx versus /dms/admin/default/default.aspx, so the two keys
                // are not interchangeable.
                str_url = "/dms/admin/default.aspx";

            }
            else if (str_name == "DOC_REPOSITORY_LIST")
            {

                str_url = "/dms/admin/default/default.aspx";

            }
              
            else if (str_name == "DOC_REPOSITORY_ADD")
            {

                str_url = "/dms/admin/default/add.aspx";
            }
            
            else if (str_name == "DOC_REPOSITORY_DELETE")
            {

                str_url = "/dms/admin/default/delete.aspx";
            }
            
            else if (str_name == "DOC_REPOSITORY_SEARCH")
            {

                // The search key resolves to viewparameter.aspx and not to a page with search in
                // its name; callers get this path exactly as written.
                str_url = "/dms/admin/default/viewparameter.aspx";

            }
            else if (str_name == "DOC_BASIC_SEARCH")
            {

                str_url = "/dms/admin/default/basicsearch.aspx";

            }
            else if (str_name == "DOC_EXPORTREPOSITORY")
            {

                // Repository export and import use their own export and import folders under
                // /dms/admin, not the default folder that holds the repository list, add and
                // delete pages.
                str_url = "/dms/admin/export/exportrepository.aspx";

            }             
            else if (str_name == "DOC_IMPORTREPOSITORY")
            {

                str_url = "/dms/admin/import/importrepository.aspx";

            }
            else if (str_name == "DOC_PROPERTIES")
            {

                // DOC_PROPERTIES and DOC_BOXPROPERTIES below both point into
                // /dms/filemanager/common/ but return different pages, repositoryproperties.aspx
                // and properties.aspx.
                str_url = "/dms/filemanager/common/repositoryproperties.aspx";

            }
            else if (str_name == "DOC_BOXPROPERTIES")
            {

                    str_url = "/dms/filemanager/common/properties.aspx";

            }
            else if (str_name == "DOC_HISTORICAL")
            {

            str_url = "/dms/filemanager/file/historical.aspx";

            }
            else if (str_name == "DOC_LANGUAGE_ADDTAG")
            {

            str_url = "/dms/filemanager/common/options/addtag.aspx";

            }
            else if (str_name == "DOC_LANGUAGE")
            {

            str_url = "/dms/filemanager/common/options/language.aspx";

            }
            
            else if (str_name == "DOC_LANGUAGE_ADDURL")
            {

            str_url = "/dms/filemanager/common/options/addurl.aspx";

            }
            
            else if (str_name == "DOC_URL")
            {

            str_url = "/dms/filemanager/common/options/url.aspx";

            }
            else if (str_name == "DOC_HELPIMAGE")
            {

            // This is the only branch that returns an image rather than a page, and it lies under
            // /images outside the /dms tree. The DOC_HELP_* keys after it return static .html help
            // pages grouped by subject folder under /dms: folder, repository, common, file,
            // formprocess and contenttype.
            str_url = "/images/help_icon.gif";

            }
            else if (str_name == "DOC_HELP_NEWFOLDER")
            {

            str_url = "/dms/folder/newfolder.html";

            }
            else if (str_name == "DOC_HELP_RENAMEREPOSITORY")
            {

            str_url = "/dms/repository/renamerepository.html";

            }
            else if (str_name == "DOC_HELP_SUBSCRIBE")
            {

            str_url = "/dms/common/subscribe.html";

            }
            else if (str_name == "DOC_HELP_FOLDERSUBSCRIBE")
            {

            str_url = "/dms/common/foldersubscribe.html";

            }
            else if (str_name == "DOC_HELP_DISPLAYSETTING")
            {

            str_url = "/dms/common/displaysetting.html";

            }
            else if (str_name == "DOC_HELP_TABCONTENTTYPE")
            {

            str_url = "/dms/common/tabcontenttype.html";

            }
            else if (str_name == "DOC_HELP_RENAMEFOLDER")
            {

            str_url = "/dms/folder/renamefolder.html";

            }
            else if (str_name == "DOC_HELP_UPDATECONTENT")
            {

            str_url = "/dms/file/updatecontent.html";

            }
            else if (str_name == "DOC_HELP_CHECKIN")
            {

            str_url = "/dms/file/checkin.html";

            }
            else if (str_name == "DOC_HELP_CHECKOUT")
            {

            str_url = "/dms/file/checkout.html";

            }
            else if (str_name == "DOC_HELP_PUBLISH")
            {

            str_url = "/dms/file/publish.html";

            }
            else if (str_name == "DOC_HELP_VIEWRECORD")
            {

            str_url = "/dms/file/viewrecord.html";

            }
            else if (str_name == "DOC_HELP_VIEWCOMMENTS")
            {

            str_url = "/dms/file/viewcomments.html";

            }
            else if (str_name == "DOC_HELP_RENAMEFILE")
            {

            str_url = "/dms/file/renamefile.html";

            }
            else if (str_name == "DOC_HELP_SENDMAIL")
            {

            str_url = "/dms/file/sendmail.html";

            }
            else if (str_name == "DOC_HELP_METADATASETTING")
            {

            str_url = "/dms/common/metadatasetting.html";

            }
            else if (str_name == "DOC_HELP_VERSIONHISTORY")
            {

            // DOC_HELP_VERSIONHISTORY returns the .html help page; the .aspx page with a similar
            // name comes from DMS_VERSIONHISTORY further down and is spelled version_history.aspx
            // with an underscore.
            str_url = "/dms/file/versionhistory.html";

            }
            else if (str_name == "DOC_HELP_CHANGESECRITYOWNER")
            {

            // The three DOC_HELP_CHANGESECRITY* keys must be passed with exactly this spelling.
            // The files they return are spelled changesecurityowner, changesecurityobject and
            // changesecuritydeny, so a key typed to match the file name finds nothing and yields
            // an empty string.
            str_url = "/dms/common/changesecurityowner.html";

            }
            else if (str_name == "DOC_HELP_CHANGESECRITYOBJECT")
            {

            str_url = "/dms/common/changesecurityobject.html";

            }
            else if (str_name == "DOC_HELP_CHANGESECRITYDENY")
            {

            str_url = "/dms/common/changesecuritydeny.html";

            }
            else if (str_name == "DOC_HELP_CHANGEOWNER")
            {

            str_url = "/dms/common/changeowner.html";

            }
            else if (str_name == "DOC_HELP_VERSIONSUMMARY")
            {

            str_url = "/dms/file/versionsummary.html";

            }
            else if (str_name == "DOC_HELP_APPROVALHISTORY")
            {

                str_url = "/dms/file/approvalhistory.html";


            }
            else if (str_name == "DOC_HELP_APPROVAL")
            {

                str_url = "/dms/file/approval.html";


            }
            else if (str_name == "DOC_HELP_COMMONPROPERTIES")
            {

                str_url = "/dms/common/commonproperties.html";

            }
            else if (str_name == "DOC_HELP_BINPROPERTIES") {

                str_url = "/dms/common/binproperties.html";

            }
            else if (str_name == "DOC_HELP_VIEWHISTORY")
            {

            str_url = "/dms/file/viewhistory.html";

            }
            else if (str_name == "DOC_HELP_DOWNLOADHISTORY")
            {

            str_url = "/dms/file/downloadhistory.html";

            }
            else if (str_name == "DOC_HELP_PROFILELIST")
            {

            // Form-process help uses /dms/formprocess/ for both the profile list page and the
            // profile add-edit page.
            str_url = "/dms/formprocess/profilelist.html";

            }
            else if (str_name == "DOC_HELP_PROFILEADDEDIT")
            {

            str_url = "/dms/formprocess/profileaddedit.html";

            }
            else if (str_name == "DOC_HELP_REPOSITORYLIST")
            {

            str_url = "/dms/repository/repositorylist.html";

            }
            else if (str_name == "DOC_HELP_REPOSITORYADDEDIT")
            {

            str_url = "/dms/repository/repositoryaddedit.html";

            }
            else if (str_name == "DOC_HELP_CTLIST")
            {

            str_url = "/dms/contenttype/ctlist.html";

            }
            else if (str_name == "DOC_HELP_CTADDEDIT")
            {

            str_url = "/dms/contenttype/ctaddedit.html";

            }
            else if (str_name == "DOC_HELP_CTPROPERTIES")
            {

            str_url = "/dms/contenttype/properties.html";

            }
            else if (str_name == "DOC_HELP_CT_PROCESSES")
            {

            str_url = "/dms/contenttype/processes.html";

            }
            else if (str_name == "DOC_HELP_CT_ASSCPROCESS")
            {

            str_url = "/dms/contenttype/asscprocess.html";

            }
            else if (str_name == "DOC_HELP_CT_DISTRIBUTION")
            {

            str_url = "/dms/contenttype/distribution.html";

            }
            else if (str_name == "DOC_HELP_CT_SUBMAPPING")
            {

            str_url = "/dms/contenttype/submapping.html";

            }
            else if (str_name == "DOC_HELP_CT_TEMPLATE")
            {

            str_url = "/dms/contenttype/template.html";

            }
            else if (str_name == "DOC_HELP_LANGSETTING")
            {

            str_url = "/dms/common/langsetting.html";

            }
            else if (str_name == "DOC_HELP_VIEWERSETTING")
            {

            str_url = "/dms/common/viewersetting.html";

            }
            else if (str_name == "DOC_HELP_ADDVIEWER")
            {

            str_url = "/dms/common/addviewer.html";

            }
            else if (str_name == "DOC_HELP_EXTMAPPING")
            {

            str_url = "/dms/common/extmapping.html";

            }
            else if (str_name == "DOC_HELP_DOCADMN")
            {

            str_url = "/dms/common/docadmin.html";

            }
            else if (str_name == "DOC_OBJECTBROWSER")
            {

            // From here on the keys return .aspx pages again. This one points into /dms/browsing,
            // and the capital D of Default.aspx is part of the returned text.
            str_url = "/dms/browsing/Default.aspx";

            }
            else if (str_name == "DOC_CONTENTTYPE_LIST")
            {

            // The DOC_CONTENTTYPE_* keys share /dms/admin/contenttype/ and nest further by concern
            // into process, distribution, events, subscription, template, configuration and
            // parameter subfolders; the export and import keys are the two that leave this tree.
            str_url = "/dms/admin/contenttype/contenttype.aspx";


            }
            else if (str_name == "DOC_CONTENTTYPE_ADD")
            {

            str_url = "/dms/admin/contenttype/contenttypeadd.aspx";


            }
            else if (str_name == "DOC_CONTENTTYPE_DELETE")
            {

            str_url = "/dms/admin/contenttype/contenttypedelete.aspx";

            }
            else if (str_name == "DOC_CONTENTTYPE_SEARCH")
            {

            str_url = "/dms/admin/contenttype/contenttypesearch.aspx";

            }
            else if (str_name == "DOC_CONTENTTYPE_LAYOUT")
            {
            str_url = "/dms/admin/contenttype/layout.aspx";

            }
            else if (str_name == "DOC_CONTENTTYPE_WFAPPROVAL")
            {
            str_url = "/dms/admin/contenttype/process/wfapproval.aspx";

            }
            else if (str_name == "DOC_CONTENTTYPE_READERSLIST")
            {

            str_url = "/dms/admin/contenttype/distribution/readers.aspx";


            }
            else if (str_name == "DOC_CONTENTTYPE_ADDREADERS")
            {

            str_url = "/dms/admin/contenttype/distribution/addreaders.aspx";


            }
            else if (str_name == "DOC_CONTENTTYPE_DELETEREADERS")
            {

            str_url = "/dms/admin/contenttype/distribution/deletereaders.aspx";


            }
            else if (str_name == "DOC_CONTENTTYPE_PROPERTIES")
            {

            str_url = "/dms/admin/contenttype/properties.aspx";

            }
            else if (str_name == "DOC_CONTENTTYPE_ADDPROCESS")
            {

            str_url = "/dms/admin/contenttype/process/addprocess.aspx";

            }
            else if (str_name == "DOC_CONTENTTYPE_ADDEVENTS")
            {

            str_url = "/dms/admin/contenttype/events/addevents.aspx";

            }
            else if (str_name == "DOC_CONTENTTYPE_SUB_MAPPING")
            {
            str_url = "/dms/admin/contenttype/subscription/subscriptionmapping.aspx";

            }
            else if (str_name == "DOC_CONTENTTYPE_SUB_USERS")
            {

            str_url = "/dms/admin/contenttype/subscription/subscribeduser.aspx";


            }
            else if (str_name == "DOC_CONTENTTYPE_ADDTEMPLATE")
            {

            // DOC_CONTENTTYPE_ADDTEMPLATE resolves to the template folder's default.aspx rather
            // than to an add page, while DOC_CONTENTTYPE_DELTEMPLATE resolves to delete.aspx in
            // the same folder.
            str_url = "/dms/admin/contenttype/template/default.aspx";


            }
            else if (str_name == "DOC_CONTENTTYPE_DELTEMPLATE")
            {

            str_url = "/dms/admin/contenttype/template/delete.aspx";


            }
            else if (str_name == "DOC_CONTENTTYPE_EXPORT")
            {

            // The content-type export and import keys return pages under /global rather than under
            // /dms/admin/contenttype like the keys around them.
            str_url = "/global/export/export.aspx";


            }
            else if (str_name == "DOC_CONTENTTYPE_IMPORT")
            {

            str_url = "/global/import/import.aspx";


            }
            else if (str_name == "DOC_CONTENTTYPE_CONFIG") {

            str_url = "/dms/admin/contenttype/configuration/add.aspx";

            }
            else if (str_name == "DOC_CONTENTTYPE_ASSIGNPARAM") {

            str_url = "/dms/admin/contenttype/parameter/assignparameter.aspx";


            }

            else if (str_name == "DOC_SECURITY_ADD")
            {
                // DOC_SECURITY_ADD and DMS_FINE_GRAIN_SECURITY further down both point into
                // /dms/filemanager/security/, at add.aspx and permission.aspx respectively.
                str_url = "/dms/filemanager/security/add.aspx";
            }

            else if (str_name == "DOC_ADDCONTENT")
            {

            str_url = "/dms/filemanager/file/addcontent.aspx";

            }

            else if (str_name == "DOC_CHANGEOWNER")
            {

                str_url = "/dms/filemanager/data/changeowner.aspx";

            }
            else if (str_name == "DOC_TEMP_CHECKOUT")
            {
                // The temporary checkout and checkin keys share the tempmenu subfolder under
                // /dms/filemanager/data/.
                str_url = "/dms/filemanager/data/tempmenu/tempcheckout.aspx";
            }
            else if (str_name == "DOC_TEMP_CHECKIN")
            {
                str_url = "/dms/filemanager/data/tempmenu/tempcheckin.aspx";
            }

            else if (str_name == "DMS_VERSIONHISTORY")
            {
                // Keys in this run start with DMS_ rather than DOC_. The prefix is part of the
                // exact text a caller must pass, so DOC_VERSIONHISTORY matches nothing and yields
                // an empty string.
                str_url = "/dms/filemanager/file/version_history.aspx";
            }
            else if (str_name == "DMS_VERSIONSUMMARY")
            {

                str_url = "/dms/filemanager/file/version_summary.aspx";

            }
            else if (str_name == "DMS_VERSIONHISTORY_APPROVAL")
            {
                // DMS_VERSIONHISTORY_APPROVAL returns approve.aspx and
                // DMS_APPROVALHISTORY_APPROVAL returns historyapprove.aspx, both in
                // /dms/filemanager/approval/. DMS_APPROVAL and DMS_APPROVAL_HISTORY below return
                // approval.aspx and history.aspx from the same folder.
                str_url = "/dms/filemanager/approval/approve.aspx";
            }
            else if (str_name == "DMS_APPROVALHISTORY_APPROVAL")
            {
                str_url = "/dms/filemanager/approval/historyapprove.aspx";
            }
            else if (str_name == "DMS_APPROVAL") {
                str_url = "/dms/filemanager/approval/approval.aspx";

            
            }
            else if (str_name == "DMS_APPROVAL_HISTORY") {

                str_url = "/dms/filemanager/approval/history.aspx";

            }
            else if (str_name == "DMS_CONFIG") {

                str_url = "/dms/filemanager/common/options/config.aspx";

            }
            else if (str_name == "DMS_APPROVEHISTORY")
            {

                // DMS_APPROVEHISTORY returns a page in /dms/filemanager/file/, not in the approval
                // folder, so its address is different from the one DMS_APPROVAL_HISTORY returns
                // above.
                str_url = "/dms/filemanager/file/approvalhistory.aspx";

            }
            
            else if (str_name == "DOC_VIEWER")
            {

            // The viewer keys and the DOC_MAPPING_* keys after them follow one pattern: a
            // default.aspx list page, then add.aspx and delete.aspx. The mapping pages sit one
            // folder deeper, in /dms/admin/viewer/mapping/.
            str_url = "/dms/admin/viewer/default.aspx";

            }
            else if (str_name == "DOC_VIEWER_ADD")
            {
            str_url = "/dms/admin/viewer/add.aspx";

            }
            else if (str_name == "DOC_VIEWER_DELETE")
            {

            str_url = "/dms/admin/viewer/delete.aspx";

            }
            else if (str_name == "DOC_MAPPING_LIST")
            {
            str_url = "/dms/admin/viewer/mapping/default.aspx";

            }
            else if (str_name == "DOC_MAPPING_ADD")
            {
            str_url = "/dms/admin/viewer/mapping/add.aspx";

            }
            else if (str_name == "DOC_MAPPING_DELETE")
            {
            str_url = "/dms/admin/viewer/mapping/delete.aspx";

            }

           
            
            else if (str_name == "DOC_IMPORTDATA_FILEUPLOAD") {
                // The import-data pages sit directly under /dms/importdata/, outside the admin and
                // filemanager trees.
                str_url = "/dms/importdata/fileupload.aspx";
            }

            else if (str_name == "DOC_IMPORTDATA_FIELDMAPPING") {
                str_url = "/dms/importdata/fieldmapping.aspx";
            }

            else if (str_name == "DOC_UPDATETEMPLATE") {

                str_url = "/dms/filemanager/file/updatetemplate.aspx";
            
            }

            else if (str_name == "DOC_FORMPROCESS_LIST") {
                str_url = "/dms/admin/formprocess/default.aspx";
                
            
            }

            else if (str_name == "DOC_PROFILE_ADD") {
                str_url = "/dms/admin/formprocess/add.aspx";


            }
            else if (str_name == "DOC_PROFILE_DELETE") {
                str_url = "/dms/admin/formprocess/delete.aspx";


            }
            else if (str_name == "DOC_PROFILE_PROPERTIES")
            {

                str_url = "/dms/admin/formprocess/properties.aspx";


            }
            else if (str_name == "DMS_CONTENTTYPEXML")
            {

                // Here the key names and the pages they return do not line up. DMS_CONTENTTYPEXML
                // returns getctypebyrepository.aspx in the formprocess folder, while
                // DMS_REPOSITORYXML below returns contenttypexml.aspx in the reports folder, and
                // callers get exactly these paths.
                str_url = "/dms/admin/formprocess/getctypebyrepository.aspx";

           

            }
            else if (str_name == "DMS_REPORTS")
            {

                str_url = "/dms/reports/flashreports.aspx";

            }
            else if (str_name == "DMS_REPOSITORYXML")
            {

                str_url = "/dms/reports/contenttypexml.aspx";

            }
            else if (str_name == "DMS_RDLCREPORTS")
            {

                str_url = "/dms/reports/rdlcreport.aspx";

            }  
            else if (str_name == "DMS_ASSETPROCESSOR")
            {

            // The asset-processor keys from DMS_ASSETPROCESSOR through VIDEO_CONVERTER all return
            // pages in /dms/admin/assetprocessor/. Several of them carry no DMS_ or DOC_ prefix,
            // and that bare form is what a caller must pass.
            str_url = "/dms/admin/assetprocessor/assetprocessor.aspx";

            }
            else if (str_name == "DMS_EDITASSETPROCESSOR")
            {
                str_url = "/dms/admin/assetprocessor/editassetprocessor.aspx";
            }
            else if (str_name == "THUMBNAIL_PROVIDER")
            {
                str_url = "/dms/admin/assetprocessor/thumbnail.aspx";
            }
            else if (str_name == "DMS_THUMBNAILSUPPORTEXT") {
                str_url = "/dms/admin/assetprocessor/thumbnailsupportext.aspx";



            }
            
            else if (str_name == "PDF_CONVERTER")
            {
                str_url = "/dms/admin/assetprocessor/pdfconverter.aspx";
            }
            else if (str_name == "DIFF_DOC_PROVIDER")
            {
                str_url = "/dms/admin/assetprocessor/diffdoc.aspx";
            }
            else if (str_name == "PIXEL_IMAGE_CONVERTER")
            {
                str_url = "/dms/admin/assetprocessor/pixelimageconverter.aspx";
            }
            else if (str_name == "WATERMARK_ASSETPROCESSOR")
            {
                str_url = "/dms/admin/assetprocessor/watermark.aspx";
            }
            else if (str_name == "ZIP_ASSETPROCESSOR")
            {
                str_url = "/dms/admin/assetprocessor/zipasset.aspx";
            }
            else if (str_name == "VIDEO_CONVERTER")
            {
                str_url = "/dms/admin/assetprocessor/videoconverter.aspx";
            }
            else if (str_name == "DMS_ASSETHANDLER")
            {

            // Asset handlers use /dms/admin/assethandler/ with default, add and delete pages. The
            // add key is DMS_ADDASSETHANDLER while the delete key is DMS_ASSETHANDLER_DELETE, so
            // the word order differs between the two.
            str_url = "/dms/admin/assethandler/default.aspx";

            }
            else if (str_name == "DMS_ADDASSETHANDLER")
            {
            str_url = "/dms/admin/assethandler/add.aspx";

            }
            else if (str_name == "DMS_ASSETHANDLER_DELETE")
            {

            str_url = "/dms/admin/assethandler/delete.aspx";

            }
            else if (str_name == "DMS_ASSETFILTER") {

                // The filter keys are spread over /dms/admin/assetfilters/, its image-filter
                // subfolder, and a separate /dms/admin/filterparameters/ folder that only
                // DMS_FILTER_PARAMETERS returns.
                str_url = "/dms/admin/assetfilters/handlingfilters.aspx";
            
            }
            else if (str_name == "DMS_FILTER_PARAMETERS")
            {
                str_url = "/dms/admin/filterparameters/parameters.aspx";

            }
            else if (str_name == "DMS_FILTER_IMAGESETTING")
            {
                // The fendetecImagefilter folder name keeps its mixed case inside the returned
                // address.
                str_url = "/dms/admin/assetfilters/fendetecImagefilter/imagefilter.aspx";

            }
            else if (str_name == "DMS_FILTER_PARAMSBYEXT") {
                // This key and the two after it repeat the same image-filter subfolder as
                // DMS_FILTER_IMAGESETTING, so renaming that folder means changing all four
                // literals.
                str_url = "/dms/admin/assetfilters/fendetecImagefilter/getfilterparamsbyextension.aspx";

            }

            else if (str_name == "DMS_FILTER_PARAMPARSING") { 

                str_url = "/dms/admin/assetfilters/fendetecImagefilter/parameterparsing.aspx";
            }
            else if (str_name == "DMS_FILTER_ADDPARSING") {

                str_url = "/dms/admin/assetfilters/fendetecImagefilter/addparsing.aspx";

            }
            else if (str_name == "DMS_ASSETPARAMLKP") {

                str_url = "/dms/admin/assetfilters/parameterlookup.aspx";
            }



            else if (str_name == "DMS_DOWNLOAD_WATCHFILE")
            {
                // The watch-list keys return pages in /dms/watchlist/ for downloading a file,
                // listing requests and deleting.
                str_url = "/dms/watchlist/downloadfile.aspx";
            }
            else if (str_name == "DMS_WATCH_REQUESTLIST")
            {
                str_url = "/dms/watchlist/requestlist.aspx";
            }
            else if (str_name == "DMS_WATCH_DELETE")
            {
                str_url = "/dms/watchlist/delete.aspx";
            }
            else if (str_name == "DMS_FINE_GRAIN_SECURITY")
            {
                str_url = "/dms/filemanager/security/permission.aspx";
            }

            else if (str_name == "DMS_DOCUMENT_GROUP") {
                str_url = "/dms/admin/documentgroup/default.aspx";
                
            
            }
            else if (str_name == "DOC_GROUPMAPPING_ADD") {
                str_url = "/dms/admin/documentgroup/add.aspx";


            }
            else if (str_name == "DOC_GROUPMAPPING_DELETE") {
                str_url = "/dms/admin/documentgroup/delete.aspx";


            }
            else if (str_name == "DMS_DOCUMENTACCESS")
            {

                // Document access follows the list, add and delete pattern, but its edit key
                // DMS_DOCUMENTACCESS_EDIT returns add.aspx; no separate edit page appears in this
                // chain.
                str_url = "/dms/admin/documentaccess/default.aspx";

            }
            else if (str_name == "DMS_DOCUMENTACCESS_EDIT")
            {
                str_url = "/dms/admin/documentaccess/add.aspx";

            }
            else if (str_name == "DMS_DOCUMENTACCESS_DELETE")
            {

                str_url = "/dms/admin/documentaccess/delete.aspx";

            }
            else if (str_name == "CONTENTMAP_LIST") {
                // CONTENTMAP_LIST has neither the DMS_ nor the DOC_ prefix, while its add and
                // delete siblings use DOC_, so each key must be passed in its own form.
                str_url = "/dms/admin/contentmap/default.aspx";


            }
            else if (str_name == "DOC_CONTENTMAP_ADD")
            {
                str_url = "/dms/admin/contentmap/add.aspx";

            }
            else if (str_name == "DOC_CONTENTMAP_DELETE")
            {

                str_url = "/dms/admin/contentmap/delete.aspx";

            }
            else if (str_name == "DOC_TEMPLATE_DEFAULT") {

                // The template keys cover two levels in /dms/admin/template/. The templates
                // themselves use default, add, delete and getobjects, their files use filelist,
                // addfile and deletefile, and DOC_TEMPLATE_RIGHTS returns templaterights.aspx.
                str_url = "/dms/admin/template/default.aspx";
            }

            else if (str_name == "DOC_TEMPLATE_ADD")
            {

                str_url = "/dms/admin/template/add.aspx";
            }
            else if (str_name == "DOC_TEMPLATE_DELETE")
            {

                str_url = "/dms/admin/template/delete.aspx";
            }
            else if (str_name == "DOC_TEMPLATE_OBJECT")
            {

                str_url = "/dms/admin/template/getobjects.aspx";
            }
            else if (str_name == "DOC_TEMPLATE_FILEDEFAULT")
            {

                str_url = "/dms/admin/template/filelist.aspx";
            }
            else if (str_name == "DOC_TEMPLATE_FILEADD")
            {

                str_url = "/dms/admin/template/addfile.aspx";
            }
            else if (str_name == "DOC_TEMPLATE_FILEDELETE")
            {

                str_url = "/dms/admin/template/deletefile.aspx";
            }
            else if (str_name == "DOC_TEMPLATE_RIGHTS") {
                str_url = "/dms/admin/template/templaterights.aspx";
            }

            else if (str_name == "DOC_RENDITION_DEFAULT")
            {
                // The DOC_RENDITION_* keys return pages from /dms/filemanager/common/access/, a
                // folder whose name differs from the key prefix.
                str_url = "/dms/filemanager/common/access/default.aspx";
            }
            else if (str_name == "DOC_RENDITION_ADD")
            {
                str_url = "/dms/filemanager/common/access/add.aspx";
            }
            else if (str_name == "DOC_RENDITION_DELETE")
            {
                str_url = "/dms/filemanager/common/access/delete.aspx";
            }

            // This line is reached after every branch, matched or not, so the value is either one
            // of the literals above or the initial empty string.
            return str_url;
        }
    }
    /// <summary>
    /// A plain record of viewer settings with public fields and no methods, constructor logic or
    /// validation; any code holding an instance may read or overwrite any field at any time.
    /// </summary>
    public class viewersetting
    {
        /// <summary>
        /// The string fields start as null, not as empty strings, until something assigns them, so
        /// code that reads them needs a null check.
        /// </summary>
        public string viewername;
        public string fileurl;
        /// <summary>
        /// Starts false by the language default for bool. It is a separate field from fileurl, so
        /// the two can disagree unless whatever fills the object sets both together.
        /// </summary>
        public bool fileurlexist;
        public string mimetype;
        public string defaultdisposition;
        /// <summary>
        /// The explicit false matches the default a bool field would get anyway, and no code in
        /// this file sets it to true.
        /// </summary>
        public bool initialised = false;
    }


}
