/*
 * Maps a fixed set of uppercase keywords to site-root-relative .aspx paths of the workflow web
 * pages, so callers can ask for a page by keyword instead of writing its path themselves. The
 * single static method pageurl walks an if/else chain, compares the keyword with each known name
 * and returns the path of the first match, or an empty string when nothing matches. No state is
 * stored, so calls need no set order and no setup. The constructor does nothing, and since the
 * method is static no instance is needed to call it.
 */
namespace Fendetec.Workflow
{
    /// <summary>
    /// Contains a class that provides the URLs of the workflow Gui
    /// </summary>
    public class wflinks
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public wflinks()
        {
        }

        /// <summary>
        /// Function returns the URL of the page given the keyword
        /// </summary>
        /// <param name="str_name">Keyword of the page</param>
        /// <returns>Returns the URL of the page</returns>
        public static string pageurl(string str_name)
        {
            // Starting from an empty string means an unknown keyword, an empty string or null
            // falls through every branch and comes back as "". No exception marks a missing entry,
            // so callers must check for "" themselves.
            string str_url = "";

            // String == compares ordinally and is case-sensitive, so "admin_default" or
            // "ADMIN_DEFAULT " with a trailing space matches nothing and yields "". A null
            // str_name compares false against each literal without throwing.
            if (str_name == "ADMIN_DEFAULT")
            {
                // Every path starts with "/", so the browser resolves it against the site root and
                // not the folder of the calling page. For example, a page at
                // /workflow/client/default.aspx that asks for ADMIN_DEFAULT gets
                // /admin/default.aspx. This is the only entry outside /workflow.
                str_url = "/admin/default.aspx";
            }
            else if (str_name == "WF_MANAGE")
            {
                // WF_MANAGE points to the root of the workflow admin area, while most other
                // keywords point into /workflow/client.
                str_url = "/workflow/admin/default.aspx";
            }
            else if (str_name == "WF_DEFINITION")
            {
                str_url = "/workflow/client/definition/default.aspx";
            }
            else if (str_name == "WF_DEF_LANGUAGESETTINGS")
            {
                // The language and URL settings pages share the definition/tags folder and differ
                // only by file name.
                str_url = "/workflow/client/definition/tags/language.aspx";
            }			
            else if (str_name == "WF_DEF_URLSETTINGS")
            {
                str_url = "/workflow/client/definition/tags/url.aspx";
            }
			else if (str_name == "WF_CLIENT_ADDWORKFLOW")
            {
                str_url = "/workflow/client/default.aspx";
            }
            else if (str_name == "WF_SECURITY")
            {
               str_url="/workflow/client/definition/security/setsecurity.aspx";
            }
			else if(str_name=="WF_DEF_LIST")
            {
                // The keywords from here to WF_DEF_PROPERTIES all resolve into
                // definition/template. Other template pages appear further down the chain, and
                // their order there does not matter because each test is an exact match.
                str_url = "/workflow/client/definition/template/default.aspx";
            }
            else if (str_name == "WF_DEFINITIONADD" )
            {
                str_url = "/workflow/client/definition/template/addtemplate.aspx";
            }
            else if (str_name == "WF_DEF_PROPERTIES" )
            {
                str_url = "/workflow/client/definition/template/properties.aspx";
            }
            else if (str_name == "WF_FORWARDJOBS") 
            {
                str_url = "/workflow/client/flow/forwardsubmit.aspx";
            }
			else if (str_name == "WF_DEFINITIONASSOCIATION")
            {
                str_url = "/workflow/client/definition/associated/default.aspx";
            }
            else if (str_name == "WF_ADDASSOCIATION")
            {
                str_url = "/workflow/client/definition/associated/add.aspx";
            }
            else if (str_name == "WF_DELASSOCIATION")
            {
                str_url = "/workflow/client/definition/associated/delete.aspx";
            }
			else if (str_name == "WF_ACTIVATEDEADLINE")
            {
                // Three deadline keywords share the definition/deadline folder: this one,
                // WF_DEF_DEADLINE_LIST and WF_DEF_ADDDEADLINE further down.
                str_url = "/workflow/client/definition/deadline/activatedeadline.aspx";
			}
			else if(str_name=="WF_METRICSREPORT")
			{
				str_url="/workflow/client/metrics/wfmetricsreport.aspx";
			}
			else if(str_name=="WF_METRICSRDLCREPORT")
			{
				// WF_METRICSREPORT and WF_METRICSRDLCREPORT share a prefix but lead to two
				// different metrics pages. Because only whole keywords match, neither branch can
				// catch the other.
				str_url="/workflow/client/metrics/wfmetricsRDLC.aspx";
			}
			else if(str_name=="WF_PROCESSOVERVIEW")
			{
				str_url="/workflow/client/metrics/processreview.aspx";
			}
			else if (str_name=="WF_DESIGNATELIST")
			{
				// The four WF_*DESIGNATE* keywords map into designate/admin, and the four
				// WF_CLIENT_*DESIGNATE* keywords below map into designate/client. Both folders lie
				// under /workflow/admin, even though one set of keywords carries CLIENT.
				str_url="/workflow/admin/designate/admin/default.aspx";
			}
			else if (str_name=="WF_DESIGNATE")
			{
				str_url="/workflow/admin/designate/admin/add.aspx";
			}
			else if (str_name=="WF_DELDESIGNATE")
			{
				str_url="/workflow/admin/designate/admin/delete.aspx";
			}
			else if (str_name=="WF_DESIGNATEDEFXML")
			{
				str_url="/workflow/admin/designate/admin/defxml.aspx";
			}
			else if (str_name=="WF_CLIENT_DESIGNATELIST")
			{
				str_url="/workflow/admin/designate/client/default.aspx";
			}
			else if (str_name=="WF_CLIENT_DESIGNATE")
			{
				str_url="/workflow/admin/designate/client/add.aspx";
			}
			else if (str_name=="WF_CLIENT_DELDESIGNATE")
			{
				str_url="/workflow/admin/designate/client/delete.aspx";
			}
			else if (str_name == "WF_DELETE")
            {
                // The literal is returned exactly as written, so the file name here has to match
                // the page on the server for the link to resolve.
                str_url = "/workflow/client/definition/template/deleteworkfolw.aspx";
            }
            else if (str_name == "WF_SINK")
            {
                str_url = "/workflow/client/definition/template/sinkworkflow.aspx";
            }
            else if (str_name == "WF_DEF_PROCESS_BUILDER_RIGHT")
            {
                // The process builder has three keywords in the same folder:
                // WF_DEF_PROCESS_BUILDER, WF_DEF_PROCESS_BUILDER_LEFT and
                // WF_DEF_PROCESS_BUILDER_RIGHT. Each maps to its own page.
                str_url = "/workflow/client/definition/process/builder_right.aspx";
            }
            else if (str_name == "WF_DEF_PROCESS_PROPERTY")
            {
                str_url = "/workflow/client/definition/process/properties.aspx";
            }
            else if (str_name == "WF_DEF_APPL_LIST")
            {
                str_url = "/workflow/client/definition/application/default.aspx";
            }
            else if (str_name == "WF_DEF_ADD_APPL")	
            {
                str_url= "/workflow/client/definition/application/addapplication.aspx";
            }
            else if (str_name == "WF_DEF_VIEW_APPL")	
            {
                str_url = "/workflow/client/definition/application/viewapplication.aspx";
            }
            else if (str_name == "WF_DEF_DEL_APPL")
            {
                str_url = "/workflow/client/definition/application/deleteapplication.aspx";
            }
            else if(str_name == "WF_DEF_ADD_MAIL")
            {
                str_url="/workflow/client/definition/mail/addmail.aspx";
            }
            else if(str_name=="WF_DEF_DELETE_MAIL")
            {
                str_url="/workflow/client/definition/mail/deletemail.aspx";
            }
            else if(str_name=="WF_ACTIVITY_GROUP_LIST")
            {
                str_url="/workflow/client/definition/activitygroup/default.aspx";
            }
            else if(str_name=="WF_ACTIVITY_GROUP_LIST_ADD")
            {
                str_url="/workflow/client/definition/activitygroup/addactivitygroup.aspx";
            }
            else if(str_name=="WF_ADD_EVENT")
            {
                // The event keywords (add, view, delete) resolve to pages in the
                // definition/exception folder. WF_DEF_EXCEPTION_LIST, further down, leads to the
                // same folder's default page.
                str_url="/workflow/client/definition/exception/addexception.aspx";
            }
            else if(str_name=="WF_VIEW_EVENT")
            {
                str_url="/workflow/client/definition/exception/viewexception.aspx";
            }
            else if(str_name=="WF_DELETE_EVENT")
            {
                str_url="/workflow/client/definition/exception/deleteexception.aspx";
            }
            else if(str_name=="WF_PARAMETER_ADD")
            {
                // Several keywords return a file named addparameter(s).aspx, each in a different
                // folder. WF_PARAMETER_ADD goes to parameters/, WF_DEF_DATA_ADD_PARAM to
                // dataparam/, WF_DEF_ADDPARAMETERS to invisible/ and WF_DEF_DBADDPARAMETERS to
                // dbupdate/.
                str_url="/workflow/client/definition/parameters/addparameter.aspx";
            }
            else if(str_name=="WF_PARAMETER_DELETE")
            {
                str_url="/workflow/client/definition/parameters/deleteparameter.aspx";
            }
            else if (str_name == "WF_DEF_PROCESS_EDIT")
            {
                str_url = "/workflow/client/definition/process/editproperties.aspx";
            }
            else if(str_name=="WF_DEF_ADD_FORM")
            {
               // WF_DEF_ADD_FORM gives forms/addforms.aspx, while WF_DEF_ADDFORMS further down
               // gives activity/addforms.aspx. Two keywords that differ only by an underscore lead
               // to different pages.
               str_url = "/workflow/client/definition/forms/addforms.aspx";
            }
            else if(str_name=="WF_DEF_PARAM_LIST")
            {
                str_url = "/workflow/client/definition/parameters/default.aspx";
            }
            else if(str_name=="WF_DEF_MAIL_LIST")
            {
                str_url = "/workflow/client/definition/mail/default.aspx";
            }
            else if(str_name=="WF_DEF_EXCEPTION_LIST")
            {
                str_url = "/workflow/client/definition/exception/default.aspx";
            }
            else if(str_name=="WF_DEF_PROCESS_SHOW_FORM")
            {
                str_url = "/workflow/client/definition/forms/showform.aspx";
            }
            else if(str_name=="WF_DEF_PROCESS_BUILDER_LEFT")
            {
                str_url = "/workflow/client/definition/process/builder_left.aspx";
            }
            else if(str_name=="WF_DEF_PROCESS_DISPLAY")
            {
                str_url = "/workflow/client/definition/process/process.aspx";
            }
            else if(str_name=="WF_DEF_ACTIVITY_PROPERTIES")
            {
                str_url="/workflow/client/definition/activity/activityproperties.aspx";
            }
            else if(str_name=="WF_DEF_CHANGEMODE")
            {
                // The change-mode keyword maps to editmode.aspx in the template folder.
                str_url = "/workflow/client/definition/template/editmode.aspx";
            }
            else if(str_name=="WF_DEF_DELETE")
            {
                str_url = "/workflow/client/definition/template/deletetemplate.aspx";
            }
            else if(str_name=="WF_DEF_SUMMARY")
            {
                str_url = "/workflow/client/definition/summary/def_summary.aspx";
            }
            else if(str_name=="WF_DEF_ADD_PROCESS")
            {
                str_url = "/workflow/client/definition/process/addprocess.aspx";
            }
            else if(str_name=="WF_DEF_SAVE_DEFINITION")
            {
                str_url = "/workflow/client/definition/template/savetemplate.aspx";
            }
            else if(str_name=="WF_DEF_CANCEL")
            {
                str_url = "/workflow/client/definition/template/cancel.aspx";
            }
            else if(str_name=="WF_DEF_PROCESS_BUILDER")
            {
                str_url = "/workflow/client/definition/process/builder.aspx";
            }
            else if(str_name=="WF_DEF_DEL_PROCESS")
            {
                str_url = "/workflow/client/definition/process/deleteprocess.aspx";
            }
            else if(str_name=="WF_DEF_ADD_LINK")
            {
                // WF_DEF_ADD_LINK and WF_DEF_ADD_LINKV4 return separate transition pages.
                // "WF_DEF_ADD_LINKV4" fails this equality test even though it starts with the same
                // text, so it reaches its own branch.
                str_url = "/workflow/client/definition/transition/addtransition.aspx";
            }
            else if(str_name=="WF_DEF_ADD_LINKV4")
            {
                str_url = "/workflow/client/definition/transition/addtransitionv4.aspx";
            }
            else if(str_name=="WF_DEF_DELETE_LINK")
            {
                str_url = "/workflow/client/definition/transition/deletelink.aspx";
            }
            else if(str_name=="WF_DEF_DEADLINE_LIST")
            {
                str_url="/workflow/client/definition/deadline/default.aspx";
            }
            else if (str_name == "WF_DEF_DATA_ADD_PARAM")
            {
                str_url = "/workflow/client/definition/dataparam/addparameter.aspx";
            }
            else if (str_name == "WF_DEF_DATA_DEL_PARAM")
            {
                str_url = "/workflow/client/definition/dataparam/deleteparameter.aspx";
            }
            else if (str_name == "WF_DEF_DATA_PARAM_LIST")
            {
                str_url = "/workflow/client/definition/dataparam/default.aspx";
            }
            else if (str_name == "WF_DEF_SINKPARAM")
            {
                // The sink-parameter page sits in the template folder, next to sinkworkflow.aspx
                // returned for WF_SINK.
                str_url = "/workflow/client/definition/template/sinkparameter.aspx";
            }
			else if (str_name == "WF_DEF_ADDACTIVITY")
			{
				str_url = "/workflow/client/definition/activity/addactivity.aspx";
			}
			else if (str_name == "WF_DEF_ADDPARTICIPANT")
			{
				str_url = "/workflow/client/definition/activity/addparticipant.aspx";
			}
			else if (str_name == "WF_DEF_ADDFORMS")
			{
				str_url = "/workflow/client/definition/activity/addforms.aspx";
			}
			else if (str_name == "WF_DEF_ADDPARAMETERS")
			{
				// WF_DEF_ADDPARAMETERS and WF_DEF_DBADDPARAMETERS return the same file name in the
				// invisible and dbupdate folders, so a mistyped keyword would open the wrong page
				// rather than fail.
				str_url = "/workflow/client/definition/invisible/addparameters.aspx";
			}
            else if (str_name == "WF_DEF_DBADDPARAMETERS")
            {
                str_url = "/workflow/client/definition/dbupdate/addparameters.aspx";
            }
            else if(str_name=="WF_DEF_LOOKFEEL")
			{
				str_url="/workflow/client/definition/activity/lookfeel.aspx";
			}
			else if (str_name == "WF_DEF_ADDDEADLINE")
			{
				str_url = "/workflow/client/definition/deadline/adddeadline.aspx";
			}
			else if (str_name == "WF_SIM_LIST")
			{
				// The simulation keywords resolve under /workflow/client/simulation. Template
				// pages are in template/ and the package display page is in package/.
				str_url = "/workflow/client/simulation/template/default.aspx";
			}
			else if (str_name == "WF_SIM_ADD")
			{
				str_url = "/workflow/client/simulation/template/add.aspx";
			}
			else if (str_name == "WF_SIM_DELETE")
			{
				str_url = "/workflow/client/simulation/template/delete.aspx";
			}
			else if (str_name == "WF_SIM_DISPLAYPACKAGE")
			{
				str_url = "/workflow/client/simulation/package/displaypackage.aspx";
			}
            else if (str_name == "WF_EXPORT_DEF")
            {
                // Export and import of a definition are separate pages in the exportimport folder.
                str_url = "/workflow/client/definition/exportimport/exportdefinition.aspx";
            }
            else if (str_name == "WF_IMPORT_DEF")
            {
                str_url = "/workflow/client/definition/exportimport/importdefinition.aspx";
            }
            else if (str_name == "WF_GETXML")
            {
                // The XML, script and upload keywords all resolve to pages in the template folder.
                str_url = "/workflow/client/definition/template/getxml.aspx";
            }
            else if (str_name == "WF_GETSCRIPT")
            {
                str_url = "/workflow/client/definition/template/getscript.aspx";
            }
            else if (str_name == "WF_UPLOADXML")
            {
                str_url = "/workflow/client/definition/template/uploadxml.aspx";
            }
            // The result is either the path from the one matching branch or the initial "". It is
            // never null, because every assignment uses a string literal.
            return str_url;
        }
    }
}
