/*
 * Turns fixed string keys into site locations. The static pageurl returns a root-relative path for
 * a page or script. The instance method helppageurl joins a caller-supplied help folder to a
 * relative .htm path. Both walk a chain of exact, case-sensitive string comparisons, take the
 * first branch that matches, and return an empty string when nothing matches, so callers must read
 * "" as "no such key". Neither method reads or writes a field, so there is no shared state and the
 * two can be called in any order, but helppageurl needs an instance from the parameterless
 * constructor.
 */
using System;

namespace Fendetec.Application
{
    /// <summary>
    /// Page and help URL lookup
    /// </summary>
    public class Appllinks
    {
        #region Constructor
        /// <summary>
        /// Sets nothing and takes nothing, so every instance is identical. An object is needed only
        /// to reach helppageurl; pageurl is static and is called on the type itself.
        /// </summary>
        public Appllinks()
        { }
        #endregion
        /// <summary>
        /// Page URL for the passed name
        /// Parameters: str_name (string) – Name of the application variable
        /// </summary>
        public static string pageurl(string str_name)
        {
            // Starts empty so a key that matches no branch falls through and returns "". A null
            // key also returns "", because == between a null string and a literal is false rather
            // than an exception. Example: pageurl("admin_default") returns "" because string == is
            // ordinal and case-sensitive, while pageurl("ADMIN_DEFAULT") returns
            // "/admin/default.aspx".
            string strpageurl = "";
            // Each branch compares the whole key with ==, and no key appears twice in the chain,
            // so exactly one branch or none assigns the result. Reordering branches changes only
            // how many comparisons run before a match. A key near the end, such as
            // APPL_PREVIEW_EDITOR, is reached only after every earlier comparison has failed.
            if (str_name == "ADMIN_DEFAULT")
            {
                // Unlike the keys that follow, this result sits under /admin rather than
                // /application. Changing the /application prefix elsewhere does not touch this
                // entry.
                strpageurl = "/admin/default.aspx"; //Admin default page
            }
            else if (str_name == "APPLMAP_MANAGE")
            {
                // APPLMAP_MANAGE and APPLMAP_APPL_LIST return different files even though both end
                // in default.aspx. This one sits directly in /application/admin, while
                // APPLMAP_APPL_LIST points one folder deeper, into /application/admin/default.
                strpageurl = "/application/admin/default.aspx"; //Path to the file
            }
            else if (str_name == "APPLMAP_ADD")
            {
                strpageurl = "/application/admin/default/add.aspx"; //Path to Appl File 
            }
            else if (str_name == "APPLMAP_EDIT") //Admin section
            {
                // The add, edit and delete keys all share the /application/admin/default/ folder;
                // only the file name differs. APPLMAP_APPL_LIST, APPLMAP_PROPERTIES,
                // APPLMAP_ADD_MODULE, APPLMAP_SECURITY and CHECK_NAME point into the same folder,
                // so moving it means editing every one of these branches together.
                strpageurl = "/application/admin/default/edit.aspx"; // Appl File Path
            }
            else if (str_name == "APPLMAP_DELETE")
            {
                strpageurl = "/application/admin/default/delete.aspx"; //To Delete appl File
            }
            else if (str_name == "APPLMAP_APPL_LIST")
            {
                strpageurl = "/application/admin/default/default.aspx"; //Appl Admin default Landing Page
            }
            else if (str_name == "APPLMAP_USER_SECURITY")
            {
                // APPLMAP_USER_SECURITY and APPLMAP_SECURITY return different pages: this one is
                // in a separate /security/ folder with its own file name, and the other is
                // security.aspx in /application/admin/default/.
                strpageurl = "/application/admin/security/set_user_security.aspx"; //User Security File Path
            }
            else if (str_name == "APPLMAP_PROPERTIES")
            {
                strpageurl = "/application/admin/default/properties.aspx"; //Appl Property file Path
            }
            else if (str_name == "APPLMAP_ADD_MODULE")
            {
                strpageurl = "/application/admin/default/add_module.aspx"; //App Module File Path
            }
            else if (str_name == "APPLMAP_ADD_FORMS")
            {
                // APPLMAP_ADD_FORMS and APPLMAP_VIEW_FORM both stay in /application/admin/forms/,
                // but APPLMAP_EDIT_FORM leaves that folder. The key prefix does not tell which
                // folder a form key resolves to.
                strpageurl = "/application/admin/forms/addforms.aspx"; // Form Design page
            }
            else if (str_name == "APPLMAP_ADD_REPOSITORY")
            {
                strpageurl = "/application/admin/repository/addrepository.aspx"; //Add Repository File 
            }
            else if (str_name == "APPLMAP_EDIT_FORM")
            {
                // This result starts with /forms/ rather than /application/. A caller that joins
                // it to an application-specific base path gets a location outside the application
                // section.
                strpageurl = "/forms/admin/formbuilder.aspx"; //Form Edit Page 
            }
            else if (str_name == "APPLMAP_VIEW_FORM")
            {
                strpageurl = "/application/admin/forms/displayform.aspx"; // Display form Page  
            }
            else if (str_name == "APPLMAP_APPL_SCHEDULE")
            {
                // The three schedule keys share /application/admin/schedule/, and the list key
                // ends in default.aspx like the other list entries in this chain.
                strpageurl = "/application/admin/schedule/default.aspx"; //Set Appl Schedule 
            }
            else if (str_name == "APPLMAP_APPL_SCHEDULE_ADD")
            {
                strpageurl = "/application/admin/schedule/add.aspx"; //Set Schedule
            }
            else if (str_name == "APPLMAP_APPL_SCHEDULE_DELETE")
            {
                strpageurl = "/application/admin/schedule/delete.aspx"; //Delete Schedule 
            }
            else if (str_name == "APPLMAP_SECURITY")
            {
                strpageurl = "/application/admin/default/security.aspx"; // Application Security page
            }
            else if (str_name == "APPLMAP_FORM_VERSIONSUMMARY")
            {
                // The key mentions forms, but the result sits in the client tree
                // (/application/client/forms/), not the admin forms folder used by the keys above
                // it.
                strpageurl = "/application/client/forms/properties.aspx"; //Form Version Appl Property
            }
            else if (str_name == "APPLMAP_VIEW_ADD")
            {
                strpageurl = "/application/admin/views/add.aspx"; // Add View file
            }
            else if (str_name == "APPLMAP_VIEW_DELETE")
            {
                strpageurl = "/application/admin/views/delete.aspx"; //Delete file
            }
            else if (str_name == "APPLMAP_VIEW_LIST")
            {
                // The view list, add and delete keys follow the same default/add/delete file
                // pattern inside /application/admin/views/.
                strpageurl = "/application/admin/views/default.aspx"; //View List file
            }
            else if (str_name == "APPLMAP_VIEW_BUILDER")
            {
                // APPLMAP_VIEW_BUILDER and APPLMAPVIEWBUILDER differ only by underscores and
                // return different files, view_builder.aspx and viewbuilder.aspx. The caller must
                // pass the exact spelling of the key it means.
                strpageurl = "/application/admin/views/view_builder.aspx"; // View builder file 
            }
            else if (str_name == "APPLMAPVIEWBUILDER")
            {
                strpageurl = "/application/admin/views/viewbuilder.aspx"; //View Builder file
            }
            else if (str_name == "APPLMAP_VIEWBFILTER")
            {
                strpageurl = "/application/admin/views/filter_condition.aspx"; //View filter
            }
            else if (str_name == "APPLMAP_EXTSERVICE")
            {
                // The result is a script under /includes/js_include/, not an .aspx page. The value
                // can therefore be a static asset path, and nothing here checks which kind a key
                // yields.
                strpageurl = "/includes/js_include/external_service.js"; // external serice execution
            }
            else if (str_name == "APPLMAP_RELXML")
            {
                strpageurl = "/application/admin/views/rel_xml.aspx"; // Related Table XML
            }
            else if (str_name == "APPLMAP_VIEWTYPEXML")
            {
                // Like APPLMAP_RELXML just above, this resolves to an .aspx page in the views
                // admin folder even though the key names XML.
                strpageurl = "/application/admin/views/appl_wfviewtype.aspx"; //View XML file
            }
            else if (str_name == "APPLMAP_VIEW_RIGHTS")
            {
                strpageurl = "/application/admin/views/viewrights.aspx"; //View rights filr
            }
            else if (str_name == "APPLMAP_DISPLAY_VIEW")
            {
                // APPLMAP_DISPLAY_VIEW and APPLMAP_DISPLAY_VIEWDATA point into the client tree, in
                // the /view/ and /data/ folders respectively, while the neighbouring view keys
                // point into the admin tree.
                strpageurl = "/application/client/view/display.aspx"; //Display View 
            }
            else if (str_name == "APPLMAPVIEWWIDTH")
            {
                // APPLMAPVIEWWIDTH and APPLMAP_SEARCHVIEWWIDTH both return a file named
                // view_width.aspx, but in different folders (views and search). The folder is what
                // tells them apart.
                strpageurl = "/application/admin/views/view_width.aspx"; //View widith file
            }
            else if (str_name == "APPLMAP_DISPLAY_VIEWDATA")
            {
                strpageurl = "/application/client/data/viewdata.aspx"; //View Data file
            }
            else if (str_name == "APPLMAP_BUTTON_LIST")
            {
                // The button keys follow the same list/add/delete pattern in
                // /application/admin/buttons/, with default.aspx as the list page.
                strpageurl = "/application/admin/buttons/default.aspx"; // View Default Button Default file
            }
            else if (str_name == "APPLMAP_BUTTON_ADD")
            {
                strpageurl = "/application/admin/buttons/add.aspx"; //Add Button file
            }
            else if (str_name == "APPLMAP_BUTTON_DELETE")
            {
                strpageurl = "/application/admin/buttons/delete.aspx"; // Delete Button file
            }
            else if (str_name == "APPLMAP_EXTVIEW_LIST")
            {
                // The external view keys share /application/admin/externalviews/, and each file
                // name starts with externalviews except security.aspx.
                strpageurl = "/application/admin/externalviews/externalviews.aspx"; //External view list
            }
            else if (str_name == "APPLMAP_EXTVIEW_ADD")
            {
                strpageurl = "/application/admin/externalviews/externalviewsadd.aspx"; //Add View
            }
            else if (str_name == "APPLMAP_EXTVIEW_DELETE")
            {
                strpageurl = "/application/admin/externalviews/externalviewsdelete.aspx"; // Delete  view
            }
            else if (str_name == "APPLMAP_EXTVIEW_WIZ")
            {
                strpageurl = "/application/admin/externalviews/externalviewswiz.aspx"; //External wizard 
            }
            else if (str_name == "APPLMAP_EXTVIEW_JSON")
            {
                // Same folder as the wizard page above; the key selects the JSON data page that
                // sits alongside it.
                strpageurl = "/application/admin/externalviews/externalviewsjsondata.aspx"; //External wizard json data
            }
            else if (str_name == "APPLMAP_EXTVIEW_SECURITY")
            {
                strpageurl = "/application/admin/externalviews/security.aspx"; // External Security 
            }
            else if (str_name == "APPLMAP_EXTVIEW_SPWIZ")
            {
                strpageurl = "/application/admin/externalviews/externalviewspwiz.aspx"; //External view Wizard
            }
            else if (str_name == "APPLMAP_CONNECTION_LIST")
            {
                // The file name is returned exactly as written, with a capital D. The method never
                // changes the case of a result, so "Default.aspx" and "default.aspx" elsewhere in
                // this chain stay distinct strings.
                strpageurl = "/application/admin/external/connection/Default.aspx"; //External Connection List
            }
            else if (str_name == "APPLMAP_CONNECTION_ADD")
            {
                strpageurl = "/application/admin/external/connection/add.aspx"; //Add Connection
            }
            else if (str_name == "APPLMAP_CONNECTION_EDIT")
            {
                // APPLMAP_CONNECTION_EDIT returns the same add.aspx as APPLMAP_CONNECTION_ADD. The
                // returned string alone cannot tell edit from add, so anything that must
                // distinguish them has to carry that separately from this value.
                strpageurl = "/application/admin/external/connection/add.aspx"; // Edit connection
            }
            else if (str_name == "APPLMAP_CONNECTION_DELETE")
            {
                strpageurl = "/application/admin/external/connection/delete.aspx"; // External Connection Delate
            }
            else if (str_name == "APPLMAP_RELATION_LIST")
            {
                // The relationship keys share /application/admin/relationship/. Chart and node
                // pages sit beside the list, add and delete pages rather than in subfolders.
                strpageurl = "/application/admin/relationship/default.aspx"; // Relationship list
            }
            else if (str_name == "APPLMAP_RELATION_ADD")
            {
                strpageurl = "/application/admin/relationship/add.aspx"; // Add Relationship Page
            }
            else if (str_name == "APPLMAP_RELATION_DELETE")
            {
                strpageurl = "/application/admin/relationship/delete.aspx"; //Delete the relation 
            }
            else if (str_name == "APPLMAP_RELATION_CHART")
            {
                strpageurl = "/application/admin/relationship/chart.aspx"; // Relation chart
            }
            else if (str_name == "APPLMAP_RELATION_NODE_ADD")
            {
                strpageurl = "/application/admin/relationship/subform.aspx"; // Add node
            }
            else if (str_name == "APPLMAP_RELATION_NODE_EDIT")
            {
                // APPLMAP_RELATION_NODE_EDIT and APPLMAP_RELATION_NODE_ADD both return
                // subform.aspx, so as with the connection keys, the path does not show which of
                // the two was asked for.
                strpageurl = "/application/admin/relationship/subform.aspx"; //Edit node
            }
            else if (str_name == "APPLMAP_RELATION_NODE_DEL")
            {
                strpageurl = "/application/admin/relationship/deletenode.aspx"; // Delete node
            }
            else if (str_name == "APPLMAP_LANGUAGE")
            {
                strpageurl = "/application/admin/options/language.aspx"; // Set the language 
            }
            else if (str_name == "APPLMAP_LANGUAGE_ADDTAG")
            {
                // The language, tag and URL keys all resolve into /application/admin/options/, the
                // same folder used later by the option and event lookup keys.
                strpageurl = "/application/admin/options/addtag.aspx"; // Add Language tag 
            }
            else if (str_name == "APPLMAP_URL")
            {
                strpageurl = "/application/admin/options/url.aspx"; //Add url
            }
            else if (str_name == "APPLMAP_LANGUAGE_ADDURL")
            {
                // APPLMAP_URL and APPLMAP_LANGUAGE_ADDURL return different pages (url.aspx and
                // addurl.aspx) even though both concern URLs. Which one applies depends only on
                // the key passed.
                strpageurl = "/application/admin/options/addurl.aspx"; //Add url for the appl
            }
            else if (str_name == "APPLMAP_EMAIL_DEFAULT")
            {
                strpageurl = "/application/admin/template/email/default.aspx"; // Add Email file
            }
            else if (str_name == "APPLMAP_EMAIL_ADD")
            {
                strpageurl = "/application/admin/template/email/add.aspx"; // Add Email ids 
            }
            else if (str_name == "APPLMAP_EMAIL_EDIT")
            {
                // Edit uses appledit.aspx rather than edit.aspx. The file name for each action is
                // fixed per branch, not derived from a pattern, so each branch has to be checked
                // on its own.
                strpageurl = "/application/admin/template/email/appledit.aspx"; // Edit the email
            }
            else if (str_name == "APPLMAP_EMAIL_DELETE")
            {
                strpageurl = "/application/admin/template/email/delete.aspx"; // delete the email
            }
            else if (str_name == "APPLMAP_EMAIL_ADDEMAIL")
            {
                strpageurl = "/application/admin/template/email/addemailid.aspx"; // add email id
            }
            else if (str_name == "APPLMAP_EMAIL_FRMPARAM")
            {
                // The email and alert branches each return a form_parameter.aspx, but in their own
                // template folder (email and alert). The folder, not the file name, decides which
                // page a key reaches.
                strpageurl = "/application/admin/template/email/form_parameter.aspx";
            }
            else if (str_name == "APPLMAP_EMAIL_TEMPLATE")
            {
                strpageurl = "/application/admin/template/email/addtemplate.aspx"; // Template to be added for the email
            }
            else if (str_name == "APPLMAP_ALERT_DEFAULT")
            {
                // The alert keys mirror the email keys in /application/admin/template/alert/,
                // except that the add-recipient page is addmobileno.aspx where email uses
                // addemailid.aspx.
                strpageurl = "/application/admin/template/alert/default.aspx"; //alert template defailt file
            }
            else if (str_name == "APPLMAP_ALERT_ADD")
            {
                strpageurl = "/application/admin/template/alert/add.aspx"; //Add alert file
            }
            else if (str_name == "APPLMAP_ALERT_DELETE")
            {
                strpageurl = "/application/admin/template/alert/delete.aspx"; //DElete alert File
            }
            else if (str_name == "APPLMAP_ALERT_ADDALERT")
            {
                strpageurl = "/application/admin/template/alert/addmobileno.aspx"; // Add Mobile no with an alert 
            }
            else if (str_name == "APPLMAP_ALERT_FRMPARAM")
            {
                strpageurl = "/application/admin/template/alert/form_parameter.aspx"; // Form Param 
            }
            else if (str_name == "APPLMAP_RULE_DEFAULT")
            {
                // The rule keys share /application/admin/rules/ for list, add, delete, source,
                // destination, XML, object and property pages.
                strpageurl = "/application/admin/rules/default.aspx"; //Dafault page 
            }
            else if (str_name == "APPLMAP_RULE_ADD")
            {
                strpageurl = "/application/admin/rules/add.aspx"; // Add Rule into rules page 
            }
            else if (str_name == "APPLMAP_RULE_DELETE")
            {
                strpageurl = "/application/admin/rules/delete.aspx"; //DElete the default rule
            }
            else if (str_name == "APPLMAP_RULE_SOURCE")
            {
                strpageurl = "/application/admin/rules/source.aspx"; // Rule defination source 
            }
            else if (str_name == "APPLMAP_RULE_DESTINATION")
            {
                strpageurl = "/application/admin/rules/destination.aspx"; //Rule destination
            }
            else if (str_name == "APPLMAP_RULE_XML")
            {
                strpageurl = "/application/admin/rules/rule_xml.aspx"; // XML file 
            }
            else if (str_name == "APPLMAP_RULE_OBJECT")
            {
                strpageurl = "/application/admin/rules/object.aspx"; // Identify the object 
            }
            else if (str_name == "APPLMAP_RULE_PROPERTY")
            {
                strpageurl = "/application/admin/rules/property.aspx"; // Property of the Rule 
            }
            else if (str_name == "APPLMAP_RULE_CONDITION")
            {
                // APPLMAP_RULE_CONDITION is the only rule key whose page sits one level deeper, in
                // a /data/ subfolder.
                strpageurl = "/application/admin/rules/data/addcondition.aspx"; // Condition Of the rule 
            }
            else if (str_name == "APPLMAP_REPORTS_LIST")
            {
                strpageurl = "/application/admin/reports/default.aspx"; // Rports Default Page 
            }
            else if (str_name == "APPLMAP_REPORTS_ADD")
            {
                strpageurl = "/application/admin/reports/add.aspx"; // Add Report
            }
            else if (str_name == "APPLMAP_REPORTS_DELETE")
            {
                strpageurl = "/application/admin/reports/delete.aspx"; // REport Delete File 
            }
            else if (str_name == "APPLMAP_OPTION_WIZARD")
            {
                // The key is named as an option, but the result lives in the reports folder. The
                // key prefix is not a reliable guide to the folder.
                strpageurl = "/application/admin/reports/wizard.aspx"; //Wizard Page 
            }
            else if (str_name == "APPLMAP_REPORTS_SECURITY")
            {
                strpageurl = "/application/admin/reports/security.aspx"; //Security Page 
            }
            else if (str_name == "APPLMAP_COLORPICKER")
            {
                strpageurl = "/application/admin/reports/colorpicker.aspx"; // Color Picker
            }
            else if (str_name == "APPLMAP_REPORT_RUNREPORT")
            {
                // The result keeps its capital R ("Runreport.aspx"), as with other mixed-case
                // names in this chain.
                strpageurl = "/application/admin/reports/Runreport.aspx"; //Run the report 
            }
            else if (str_name == "APPLMAP_REPORT_DISPLAYREPORT")
            {
                strpageurl = "/application/client/report/displayreport.aspx"; // Display the report 
            }
            else if (str_name == "APPLMAP_REPORT_FLASHREPORT")
            {
                // The display, flash, RDLC and conditional report keys all resolve into the client
                // tree /application/client/report/, while report setup pages stay under
                // /application/admin/reports/.
                strpageurl = "/application/client/report/fusion.aspx"; // fusion flash Report 
            }
            else if (str_name == "APPLMAP_REPORT_RDLCREPORT")
            {
                strpageurl = "/application/client/report/rdlc.aspx"; //RDLC Report 
            }
            else if (str_name == "APPLMAP_REPORT_CONDREPORT")
            {
                strpageurl = "/application/client/report/toolbarcondition.aspx"; // COnditional REport 
            }
            else if (str_name == "APPLMAP_REPORT_UPDATEXML")
            {
                strpageurl = "/application/admin/reports/updatexml.aspx"; // Report XML Update
            }
            else if (str_name == "APPLMAP_OPTION_OBJECT")
            {
                // APPLMAP_OPTION_OBJECT and APPLMAP_APPL_GETINPUTPARAMETERS return the same
                // getparametersbyobject.aspx, so either key reaches the same page.
                strpageurl = "/application/admin/options/getparametersbyobject.aspx"; // Option By Object 
            }
            else if (str_name == "APPLMAP_OPTION_ACTION")
            {
                strpageurl = "/application/admin/options/getactionsbyobject.aspx"; // Opton By Action 
            }
            else if (str_name == "APPLMAP_APPL_LAYOUT")
            {
                strpageurl = "/application/admin/layout/default.aspx"; // App layout 
            }
            else if (str_name == "APPLMAP_APPL_TREE")
            {
                // The tree keys share /application/admin/tree/, and treehierarchy.aspx sits beside
                // the add and delete pages.
                strpageurl = "/application/admin/tree/default.aspx"; // Tree Structure 
            }
            else if (str_name == "APPLMAP_APPL_TREEADD")
            {
                strpageurl = "/application/admin/tree/add.aspx"; // Add tree 
            }
            else if (str_name == "APPLMAP_APPL_TREEDELETE")
            {
                strpageurl = "/application/admin/tree/delete.aspx"; //Delete tree 
            }
            else if (str_name == "APPLMAP_APPL_TREEHIERARCHY")
            {
                strpageurl = "/application/admin/tree/treehierarchy.aspx"; //Tree Hierachies 
            }
            else if (str_name == "APPLMAP_APPL_LINKOBJECT")
            {
                strpageurl = "/application/admin/linkobject/default.aspx"; //Link Objects for the workflow 
            }
            else if (str_name == "APPLMAP_WORKFLOW")
            {
                // Leaves the /application tree for /workflow/client/definition/process/. This
                // shows that results are site-root paths, not paths relative to the application
                // section.
                strpageurl = "/workflow/client/definition/process/process.aspx"; // Application Work flow 
            }
            else if (str_name == "APPLMAP_CONTENTYPE_PARAM")
            {
                // Also outside /application, under the /DMS/ tree, so the chain mixes paths from
                // several top-level site sections.
                strpageurl = "/DMS/filemanager/contenttype/object_xml.aspx"; //Content type parameters 
            }
            else if (str_name == "APPL_SEARCH_VIEW")
            {
                strpageurl = "/application/client/search/search.aspx"; //Search View 
            }
            else if (str_name == "APPL_SEARCH_DISPLAYGRID")
            {
                // APPL_SEARCH_DISPLAYGRID, APPL_SEARCH_AUTOSUGGEST and APPL_SEARCH_GETDATA all
                // return the same display.aspx. The returned string cannot tell these three
                // requests apart.
                strpageurl = "/application/client/search/display.aspx"; // Which displays the grid view
            }
            else if (str_name == "APPL_SEARCH_AUTOSUGGEST")
            {
                strpageurl = "/application/client/search/display.aspx"; // Autogeneration of Search 
            }
            else if (str_name == "APPL_SEARCH_GETDATA")
            {
                strpageurl = "/application/client/search/display.aspx"; // get search data ( same as grid display )
            }
            else if (str_name == "APPL_SEARCH_DELETE")
            {
                strpageurl = "/application/admin/search/delete.aspx"; // delete Search
            }
            else if (str_name == "APPL_SEARCH_LIST")
            {
                strpageurl = "/application/admin/search/default.aspx"; // List the available search
            }
            else if (str_name == "APPL_SEARCH_ADD")
            {
                strpageurl = "/application/admin/search/add.aspx"; // Ability to add a search
            }
            else if (str_name == "APPL_SEARCH_PARAMS")
            {
                // Search list, add, delete and parameter pages are in /application/admin/search/,
                // while the search view and display pages above are in
                // /application/client/search/.
                strpageurl = "/application/admin/search/getparametersbyrelation.aspx"; //Fetch the parameters from the relations 
            }
            else if (str_name == "APPLMAP_SEARCHVIEWWIDTH")
            {
                strpageurl = "/application/admin/search/view_width.aspx"; // Search view width configuration
            }
            else if (str_name == "APPLMAP_SEARCHCONFIG")
            {
                // APPLMAP_SEARCHCONFIG resolves into the search folder.
                // APPLMAP_APPL_SEARCHCONFIGURL, further down, resolves into the archival folder
                // instead, so the two similarly named keys reach different pages.
                strpageurl = "/application/admin/search/configuration.aspx"; // Search Configuration 
            }
            else if (str_name == "CHECK_NAME")
            {
                strpageurl = "/application/admin/default/check_name.aspx"; // General Check Name for a control
            }
            else if (str_name == "APPL_PARAMETER_LOOKUP")
            {
                strpageurl = "/application/admin/options/parameterlookup.aspx"; // Parameter which is of type Lookup 
            }
            else if (str_name == "APPLMAP_APPL_EXPORT")
            {
                // Application-level export and import stay under /application/admin/, while the
                // GLOBAL export and import keys resolve to the separate /global/ tree.
                strpageurl = "/application/admin/export/default.aspx"; // Ability to export the application 
            }
            else if (str_name == "APPLMAP_GLOBAL_EXPORT")
            {
                strpageurl = "/global/export/export.aspx"; // export the application 
            }
            else if (str_name == "APPLMAP_APPL_IMPORT")
            {
                strpageurl = "/application/admin/import/default.aspx"; // Opton to import the application 
            }
            else if (str_name == "APPLMAP_GLOBAL_IMPORT")
            {
                strpageurl = "/global/import/import.aspx"; // Import the application 
            }
            else if (str_name == "APPLMAP_APPL_GETSUBSCRIBEEVENTS")
            {
                // The event and object lookup keys resolve into /application/admin/options/, the
                // same folder as the language and option pages above.
                strpageurl = "/application/admin/options/getsubscribeevents.aspx"; // Get the available Subscribe Events 
            }
            else if (str_name == "APPLMAP_APPL_GETREQUESTEVENTS")
            {
                strpageurl = "/application/admin/options/getrequestsbyobject.aspx"; // get the request Events 
            }
            else if (str_name == "APPLMAP_APPL_GETOBJECTSBYTYPE")
            {
                strpageurl = "/application/admin/options/getobjectsbytype.aspx"; // Get the object by type 
            }
            else if (str_name == "APPLMAP_APPL_GETINPUTPARAMETERS")
            {
                strpageurl = "/application/admin/options/getparametersbyobject.aspx"; // Get the Parameter for the Object 
            }
            else if (str_name == "APPLMAP_APPL_GETREPORTDISPLAYUI")
            {
                // Both report retrieval keys resolve into the client report folder used by the
                // display and RDLC keys.
                strpageurl = "/application/client/report/displayui.aspx"; // Get the report for UI 
            }
            else if (str_name == "APPLMAP_APPL_GETREPORT")
            {
                strpageurl = "/application/client/report/getreport.aspx"; // Get the report 
            }
            else if (str_name == "APPLMAP_APPL_ARCHIVALLIST")
            {
                // The archival keys share /application/admin/archival/. APPLMAP_APPL_ARCHIVAL and
                // APPLMAP_APPL_ARCHIVE are separate keys returning archival.aspx and archive.aspx.
                strpageurl = "/application/admin/archival/default.aspx"; // Get the archived list 
            }
            else if (str_name == "APPLMAP_APPL_ARCHIVAL")
            {
                strpageurl = "/application/admin/archival/archival.aspx"; // Archive the record 
            }
            else if (str_name == "APPLMAP_APPL_SEARCHCONFIGURL")
            {
                strpageurl = "/application/admin/archival/searchconfig.aspx"; // Search Config for the data 
            }
            else if (str_name == "APPLMAP_APPL_ARCHIVE")
            {
                strpageurl = "/application/admin/archival/archive.aspx"; // Archive the record from here
            }
            else if (str_name == "APPLMAP_ARCHIVE_APPLXML")
            {
                strpageurl = "/application/admin/archival/applxml.aspx"; // Archive at appl 
            }
            else if (str_name == "APPLMAP_ARCHIVE_DELETE")
            {
                strpageurl = "/application/admin/archival/delete.aspx"; // Archive delete page
            }
            else if (str_name == "APPLMAP_FLASHCHART_EXPORTER")
            {
                // Points into /includes/fusion_includes/ExportHandlers/, an include location like
                // the script path above, and keeps its mixed-case file name.
                strpageurl = "/includes/fusion_includes/ExportHandlers/FCExporter.aspx"; // Export F Chart 
            }
            else if (str_name == "APPLMAP_DASHBOARD_LIST")
            {
                // The dashboard keys mirror the report keys: list, add, delete, wizard, security
                // and a run page, all in /application/admin/dashboard/.
                strpageurl = "/application/admin/dashboard/default.aspx"; // Dasboard list 
            }
            else if (str_name == "APPLMAP_DASHBOARD_ADD")
            {
                strpageurl = "/application/admin/dashboard/add.aspx"; // Add Dashboard 
            }
            else if (str_name == "APPLMAP_DASHBOARD_DELETE")
            {
                strpageurl = "/application/admin/dashboard/delete.aspx"; // Delete file 
            }
            else if (str_name == "APPLMAP_DASHBOARD_WIZARD")
            {
                strpageurl = "/application/admin/dashboard/wizard.aspx"; // Dasboard Wizard 
            }
            else if (str_name == "APPLMAP_DASHBOARD_SECURITY")
            {
                strpageurl = "/application/admin/dashboard/security.aspx"; //Dasboard Security 
            }
            else if (str_name == "APPLMAP_DASHBOARD_RUNDASHBOARD")
            {
                // The capital R in "Rundashboard.aspx" is kept as written, like "Runreport.aspx".
                strpageurl = "/application/admin/dashboard/Rundashboard.aspx"; // Run Dasboard XML 
            }
            else if (str_name == "APPLMAP_TEMPLATELIST")
            {
                // The result sits in /application/importdata/, outside both the admin and client
                // trees used by almost every other key.
                strpageurl = "/application/importdata/templatelist.aspx"; //Import data to template 
            }
            else if (str_name == "APPL_PREVIEW_LIST")
            {
                // The preview keys share /application/admin/preview/, and the editor page file
                // name is kept exactly as written.
                strpageurl = "/application/admin/preview/default.aspx"; // Preview Default 
            }
            else if (str_name == "APPL_PREVIEW_ADD")
            {
                strpageurl = "/application/admin/preview/add.aspx"; //Preview Add 
            }
            else if (str_name == "APPL_PREVIEW_DELETE")
            {
                strpageurl = "/application/admin/preview/delete.aspx"; // Preview delete 
            }
            else if (str_name == "APPL_PREVIEW_PLACEHOLDER")
            {
                strpageurl = "/application/admin/preview/formplaceholder.aspx"; //Preview Placed part
            }
            else if (str_name == "APPL_PREVIEW_EDITOR")
            {
                strpageurl = "/application/admin/preview/tinymice_editor.aspx"; // Text editor page
            }

            // Returns "" for any key not matched above, including null. A caller that builds a
            // link from the result without checking gets an empty href rather than an error.
            return strpageurl;
        }
        /// <summary>
        /// Help URL for the part defined as arguement
        /// Parameters: str_name (string) – Name of the label or tag
        /// </summary>
        public string helppageurl(string str_helpfolderpath, string str_name)
        {
            // The result is the folder argument followed by a fixed path that always begins with
            // "/"; no separator is added or trimmed. Example: helppageurl("/help",
            // "APPL_HELP_URL") gives "/help/application/options/URL.htm", while a folder of
            // "/help/" gives "/help//application/options/URL.htm". A null folder is treated as
            // empty by string +, giving "/application/options/URL.htm".
            string strpageurl = "";

            #region Application 
            // The same first-match, ordinal, case-sensitive chain as pageurl, on one line. Keys
            // must be passed exactly as spelled here, including APPL_HELP_VIEWDEFUALT,
            // APPL_HELP_PROPERITES and APPL_HELP_ADDMOUDLE. Help keys and page keys are separate
            // sets, so pageurl("APPL_HELP_URL") returns "". The ".htm" file case is also kept, as
            // in URL.htm.
            if (str_name == "APPL_HELP_DEFAULT") { strpageurl = str_helpfolderpath + "/application/default/default.htm"; } else if (str_name == "APPL_HELP_LIST") { strpageurl = str_helpfolderpath + "/application/default/list.htm"; } else if (str_name == "APPL_HELP_ADD") { strpageurl = str_helpfolderpath + "/application/default/add.htm"; } else if (str_name == "APPL_HELP_SECURITY") { strpageurl = str_helpfolderpath + "/application/default/security.htm"; } else if (str_name == "APPL_HELP_LAYOUT") { strpageurl = str_helpfolderpath + "/application/default/layout.htm"; } else if (str_name == "APPL_HELP_ADDREP") { strpageurl = str_helpfolderpath + "/application/repository/addrepository.htm"; } else if (str_name == "APPL_HELP_VIEWLIST") { strpageurl = str_helpfolderpath + "/application/views/list.htm"; } else if (str_name == "APPL_HELP_VIEWADD") { strpageurl = str_helpfolderpath + "/application/views/add.htm"; } else if (str_name == "APPL_HELP_VIEWSECURITY") { strpageurl = str_helpfolderpath + "/application/views/security.htm"; } else if (str_name == "APPL_HELP_ADDTEMPLATE") { strpageurl = str_helpfolderpath + "/application/template/addtemplate.htm"; } else if (str_name == "APPL_HELP_RULEDEFAULT") { strpageurl = str_helpfolderpath + "/application/rules/default.htm"; } else if (str_name == "APPL_HELP_ADDRULE") { strpageurl = str_helpfolderpath + "/application/rules/add.htm"; } else if (str_name == "APPL_HELP_REPORTSDEFAULT") { strpageurl = str_helpfolderpath + "/application/reports/default.htm"; } else if (str_name == "APPL_HELP_ADDREPORT") { strpageurl = str_helpfolderpath + "/application/reports/add.htm"; } else if (str_name == "APPL_HELP_REPORTWIZARD") { strpageurl = str_helpfolderpath + "/application/reports/wizard.htm"; } else if (str_name == "APPL_HELP_REPORTSECURITY") { strpageurl = str_helpfolderpath + "/application/reports/security.htm"; } else if (str_name == "APPL_HELP_SEARCHDEFAULT") { strpageurl = str_helpfolderpath + "/application/search/default.htm"; } else if (str_name == "APPL_HELP_ADDSEARCH") { strpageurl = str_helpfolderpath + "/application/search/add.htm"; } else if (str_name == "APPL_HELP_LANGUAGE") { strpageurl = str_helpfolderpath + "/application/options/language.htm"; } else if (str_name == "APPL_HELP_URL") { strpageurl = str_helpfolderpath + "/application/options/URL.htm"; } else if (str_name == "APPL_HELP_ASSOCIATEFORM") { strpageurl = str_helpfolderpath + "/application/forms/associate.htm"; } else if (str_name == "APPL_HELP_DISPLAYFORM") { strpageurl = str_helpfolderpath + "/application/forms/display.htm"; } else if (str_name == "APPL_HELP_FORMLAYOUT") { strpageurl = str_helpfolderpath + "/application/forms/layout.htm"; } else if (str_name == "APPL_HELP_RELDEFAULT") { strpageurl = str_helpfolderpath + "/application/relationship/default.htm"; } else if (str_name == "APPL_HELP_ADDREL") { strpageurl = str_helpfolderpath + "/application/relationship/add.htm"; } else if (str_name == "APPL_HELP_RELCHART") { strpageurl = str_helpfolderpath + "/application/relationship/chart.htm"; } else if (str_name == "APPL_HELP_RELNODE") { strpageurl = str_helpfolderpath + "/application/relationship/node.htm"; } else if (str_name == "APPL_HELP_ASSOCIATEDEF") { strpageurl = str_helpfolderpath + "/application/workflow/associate.htm"; } else if (str_name == "APPL_HELP_VIEWDEFUALT") { strpageurl = str_helpfolderpath + "/application/externalviews/default.htm"; } else if (str_name == "APPL_HELP_ADDVIEW") { strpageurl = str_helpfolderpath + "/application/externalviews/add.htm"; } else if (str_name == "APPL_HELP_EXVIEWSECURITY") { strpageurl = str_helpfolderpath + "/application/externalviews/security.htm"; } else if (str_name == "APPL_HELP_PROPERITES") { strpageurl = str_helpfolderpath + "/application/default/properties.htm"; } else if (str_name == "APPL_HELP_ADDEXTERNAL") { strpageurl = str_helpfolderpath + "/application/external/add.htm"; } else if (str_name == "APPL_HELP_EXPORT") { strpageurl = str_helpfolderpath + "/application/export/export.htm"; } else if (str_name == "APPL_HELP_IMPORT") { strpageurl = str_helpfolderpath + "/application/import/import.htm"; } else if (str_name == "APPL_HELP_ADDMOUDLE") { strpageurl = str_helpfolderpath + "/application/default/addmodule.htm"; } else if (str_name == "APPL_HELP_VIEWBUILDER") { strpageurl = str_helpfolderpath + "/application/views/viewbuilder.htm"; } else if (str_name == "APPL_HELP_EXTERNALDEFAULT") { strpageurl = str_helpfolderpath + "/application/external/default.htm"; }


            #endregion

            // When no key matches, the result is "" rather than the folder path, so an unknown
            // name does not fall back to the help folder itself.
            return strpageurl;


        }
    }
}
