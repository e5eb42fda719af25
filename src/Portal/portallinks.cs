/*
 * Translates a fixed set of uppercase keys into root-relative page paths for the portal, company
 * setup, log and client areas. A single static method walks one if/else-if chain, comparing the
 * key by exact, case-sensitive string equality. It returns the path from the branch that matches,
 * or an empty string when none does. Nothing is stored between calls, so the result depends only
 * on the key passed in.
 */
namespace Fendetec.Portal
{
    /// <summary>
    /// Holds only the static lookup; an instance has no fields, so creating one offers nothing
    /// beyond what the static call already gives.
    /// </summary>
    public class portallinks
    {
        /// <summary>
        /// The empty constructor has nothing to set up, since pageurl is static and needs no
        /// instance.
        /// </summary>
        public portallinks() { }
        /// <summary>
        /// Returns the path for str_name, or an empty string when the key is not listed. A null key
        /// also yields an empty string, because comparing null to each literal with == is false and
        /// no member of str_name is touched. Matching is exact, so "portal_lang" or "PORTAL_LANG "
        /// with a trailing space falls through every branch. Each path starts with a slash and
        /// carries no host or query string.
        /// </summary>
        public static string pageurl(string str_name)
        {
            // Starting empty is what makes an unmatched key come back as an empty string rather
            // than null, so callers checking for a missing page must test for an empty string.
            string str_pagename = "";
            // Every key in the chain is distinct, so branch order never changes the result; it
            // only sets how many comparisons run, up to one per branch for a key that matches late
            // or not at all.
            if (str_name == "ADMIN_DEFAULT")
            {
                str_pagename = "/admin/default.aspx";
            }
             else if (str_name == "PORTAL_MANAGE")
            {
                str_pagename = "/portal/admin/default.aspx";
            }
            else if (str_name == "ACTIVITY_LOG")
            {
                str_pagename = "/log/default.aspx";
            }
             else if (str_name == "PORTAL_PAGELIST")
            {
                str_pagename = "/portal/admin/view/selecttab.asp";
            }
            else if (str_name == "PORTAL_VIEW_LIST")
            {
                str_pagename = "/portal/admin/view/default.aspx";
            }
            else if (str_name == "PORTAL_PAGE_LIST")
            {
                str_pagename = "/portal/admin/page/default.aspx";
            }
            else if (str_name == "PORTAL_PAGE_ADD")
            {
                str_pagename = "/portal/admin/page/add.aspx";
            }
            else if (str_name == "PORTAL_PAGE_DELETE")
            {
                str_pagename = "/portal/admin/page/delete.aspx";
            }
            else if (str_name == "PORTAL_PAGE_LAYOUT")
            {
                str_pagename = "/portal/admin/page/pagelayout.aspx";
            }
            else if (str_name == "PORTAL_TAB_LAYOUT")
            {
                // The tab layout key leads into the view folder, not the tab folder.
                str_pagename = "/portal/admin/view/customizehome.aspx";
            }
            else if (str_name == "PORTAL_VIEW_ADD")
            {
                str_pagename = "/portal/admin/view/add.aspx";
            }
            else if (str_name == "PORTAL_VIEW_DELETE")
            {
                str_pagename = "/portal/admin/view/delete.aspx";
            }
            else if (str_name == "PORTAL_VIEW_ADDCONTENT")
            {
                str_pagename = "/portal/admin/view/addcontent.aspx";
            }
            else if (str_name == "CS_ROLES")
            {
                // CS_ROLES and CS_ROLELIST further down return the same path, so both keys reach
                // one role setup page; editing one path alone would send them to different pages.
                str_pagename = "/company_setup/admin/role/role_setup.aspx";
            }
            else if (str_name == "CS_ROLEHIERARCHY")
            {
                // Same path as CS_HIERARCHYLIST, while CS_HIERARCHY further down returns a
                // different page in the same folder.
                str_pagename = "/company_setup/admin/role_hierarchy/hierarchy_list.aspx";
            }
            else if (str_name == "CS_PARAMETER")
            {
                // Same path as MODULEPARAMETER_LIST further down, so both keys reach one parameter
                // list page.
                str_pagename = "/company_setup/admin/roleparameter/moduleparameter_list.aspx";
            }
            else if (str_name == "CS_LICENCEINFO")
            {
                str_pagename = "/company_setup/admin/licenceinfo.aspx";
            }
            else if (str_name == "PORTAL_TAB_LIST")
            {
                str_pagename = "/portal/admin/tab/default.aspx";
            }
            else if (str_name == "PORTAL_TAB_ADD")
            {
                str_pagename = "/portal/admin/tab/add.aspx";
            }
            else if (str_name == "PORTAL_TAB_DELETE")
            {
                str_pagename = "/portal/admin/tab/delete.aspx";
            }
            else if (str_name == "PORTAL_TAB_SETTINGS")
            {
                str_pagename = "/portal/admin/tab/tabsettings.aspx";
            }
            else if (str_name == "PORTAL_SIN_TAB_MUL_ROLE")
            {
                str_pagename = "/portal/admin/tab/security.aspx";
            }
            else if (str_name == "PORTAL_TAB_ORDER")
            {
                str_pagename = "/portal/admin/tab/ordertab.aspx";
            }
            else if (str_name == "PORTAL_TAB_IMPORTEXPORT")
            {
                str_pagename = "/portal/admin/tab/export.aspx";
            }
            else if (str_name == "PORTAL_USERSFORVIEW")
            {
                str_pagename = "/portal/admin/view/security.aspx";
            }
            else if (str_name == "PORTAL_EXPORTIMPORT_VIEWS")
            {
                str_pagename = "/portal/admin/view/viewexport.aspx";
            }
            else if (str_name == "PORTAL_COLORSETTING")
            {
                str_pagename = "/portal/admin/style/stylesheet.aspx";
            }
            else if (str_name == "PORTAL_BANNER")
            {
                // Equality is exact, so PORTAL_BANNER never matches PORTAL_BANNERIMAGE or the
                // reverse despite the shared prefix.
                str_pagename = "/portal/admin/style/portalbanner.aspx";
            }
            else if (str_name == "TREE_LOOKUP")
            {
                // Tree and dashboard lookups sit under the application client folder, while
                // PORTAL_LOOKUP just below sits under the portal admin page folder.
                str_pagename = "/application/client/lookup/tree.aspx";
            }
            else if (str_name == "PORTAL_LOOKUP")
            {
                str_pagename = "/portal/admin/page/pagelookup.aspx";
            }
            else if (str_name == "DASHBOARD_LOOKUP")
            {
                str_pagename = "/application/client/lookup/dashboard.aspx";
            }
            else if (str_name == "PORTAL_MYSETUP")
            {
                // The keys from here to PORTAL_SETCOLOR lead to pages under /portal/client rather
                // than the admin folders.
                str_pagename = "/portal/client/setup/mysetup.aspx";
            }
            else if (str_name == "PORTAL_CHANGEPWD")
            {
                str_pagename = "/portal/client/home/changepassword.aspx";
            }
            else if (str_name == "PORTAL_LANG")
            {
                str_pagename = "/portal/client/home/language.aspx";
            }
            else if (str_name == "PORTAL_SETCOLOR")
            {
                str_pagename = "/portal/client/setup/setcolor.aspx";
            }
            else if (str_name == "CS_DEFAULT")
            {
                // The company setup keys from here on map into /company_setup/admin, grouped by
                // subfolder: role_hierarchy, role and roleparameter.
                str_pagename = "/company_setup/admin/default.aspx";
            }
            else if (str_name == "CS_HIERARCHY")
            {
                str_pagename = "/company_setup/admin/role_hierarchy/role_chart.aspx";
            }
            else if (str_name == "CS_ADDHIERARCHY")
            {
                str_pagename = "/company_setup/admin/role_hierarchy/add_hierarchy.aspx";
            }
            else if (str_name == "CS_HIERARCHYLIST")
            {
                str_pagename = "/company_setup/admin/role_hierarchy/hierarchy_list.aspx";
            }
            else if (str_name == "CS_DELETEHIERARCHY")
            {
                str_pagename = "/company_setup/admin/role_hierarchy/delete_hierarchy.aspx";
            }
            else if (str_name == "CS_ADDSUBROLE")
            {
                str_pagename = "/company_setup/admin/role_hierarchy/addsubnode.aspx";
            }
            else if (str_name == "CS_EDITNODE")
            {
                str_pagename = "/company_setup/admin/role_hierarchy/editnode.aspx";
            }
            else if (str_name == "CS_DELETENODE")
            {
                str_pagename = "/company_setup/admin/role_hierarchy/deletenode.aspx";
            }
            else if (str_name == "CS_ASSIGNUSERS")
            {
                str_pagename = "/company_setup/admin/role_hierarchy/assignusers.aspx";
            }
            else if (str_name == "CS_CUTNODE")
            {
                // Cut, copy and paste each get their own page; the key only picks the target page.
                str_pagename = "/company_setup/admin/role_hierarchy/cut.aspx";
            }
            else if (str_name == "CS_COPYNODE")
            {
                str_pagename = "/company_setup/admin/role_hierarchy/copy.aspx";
            }
            else if (str_name == "CS_PASTENODE")
            {
                str_pagename = "/company_setup/admin/role_hierarchy/paste.aspx";
            }
            else if (str_name == "CS_ADDROLE")
            {
                str_pagename = "/company_setup/admin/role/role_master_add.aspx";
            }
            else if (str_name == "CS_ROLELIST")
            {
                str_pagename = "/company_setup/admin/role/role_setup.aspx";
            }
            else if (str_name == "CS_DELETEROLE")
            {
                str_pagename = "/company_setup/admin/role/delete.aspx";
            }
            else if (str_name == "CS_EXPORTROLE")
            {
                str_pagename = "/company_setup/admin/role/export.aspx";
            }
            else if (str_name == "CS_IMPORTROLE")
            {
                str_pagename = "/company_setup/admin/role/import.aspx";
            }
            else if (str_name == "MODULEPARAMETER_LIST")
            {
                str_pagename = "/company_setup/admin/roleparameter/moduleparameter_list.aspx";
            }
            else if (str_name == "MODULEPARAMETER_ADD")
            {
                str_pagename = "/company_setup/admin/roleparameter/role_param_setup.aspx";
            }
            else if (str_name == "MODULEPARAMETER_EDIT")
            {
                str_pagename = "/company_setup/admin/roleparameter/edit_moduleparameter.aspx";
            }
            else if (str_name == "MODULEPARAMETER_DELETE")
            {
                str_pagename = "/company_setup/admin/roleparameter/delete_moduleparameter.aspx";
            }
            else if (str_name == "USER_SESSIONREPORTS")
            {
                // The session reports page lives under the client metrics folder, not with the log
                // pages.
                str_pagename = "/portal/client/metrics/reports.aspx";
            }
            else if (str_name == "PORTAL_BANNERIMAGE")
            {
                str_pagename = "/portal/admin/style/bannerimage.aspx";
            }
            else if (str_name == "PORTAL_CURRENTIMAGE")
            {
                str_pagename = "/portal/admin/style/currentImage.aspx";
            }
            else if (str_name == "PORTAL_CLEARHISTORYLOG")
            {
                // Clearing history and PORTAL_LOGS share the /log/activity folder, while
                // ACTIVITY_LOG near the top points one level up at /log.
                str_pagename = "/log/activity/clearhistory.aspx";
            }
            else if (str_name == "PORTAL_LOGS")
            {
                str_pagename = "/log/activity/default.aspx";
            }
            else if (str_name == "DEPARTMENT_LIST")
            {
                str_pagename = "/company_setup/admin/department/default.aspx";
            }
            else if (str_name == "CLASSIFICATION_LIST")
            {
                str_pagename = "/company_setup/admin/classification/default.aspx";
            }
            else if (str_name == "REPORT_LIST")
            {
                // REPORT_LIST returns the same path as CLASSIFICATION_LIST, so the result alone
                // cannot tell which of the two keys was passed.
                str_pagename = "/company_setup/admin/classification/default.aspx";
            }
            // Reached whether or not a branch matched; the value is one of the literal paths above
            // or the empty string set at the start, never null.
            return str_pagename;
        }
    }
}
