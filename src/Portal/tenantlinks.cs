/*
 * Maps fixed upper-case keys to site-relative paths of admin, tenant-management and account pages.
 * Callers pass a key to the static lookup and get back a path beginning with "/", or an empty
 * string when no key matches. The class holds no state.
 */
using System.Web;


namespace Fendetec.Portal
{
    public class tenantlinks
    {
        /// <summary>
        /// Nothing is set up here, so the lookup can be called without creating an instance.
        /// </summary>
        public tenantlinks()
        {

        }

        /// <summary>
        /// Matching is exact and case-sensitive. For example, "ADDTENANT" returns
        /// "/tenant/admin/add.aspx", while "addtenant" or a null key returns "".
        /// </summary>
        public static string pageurl(string str_name)
        {
            // This empty string is the result whenever no branch below matches.
            string ret_string = "";


            // The first equal key wins. "CHECKTNTNAME" and "TENANT_TENANTNAME" both lead to the
            // same check_tenantname page.
            if (str_name == "ADMIN_DEFAULT")
                ret_string = "/admin/default.aspx";
            else if (str_name == "TENANT_MANAGE")
                ret_string = "/tenant/admin/default.aspx";
            else if (str_name == "ADDTENANT")
                ret_string = "/tenant/admin/add.aspx";
            else if (str_name == "ADDTENANTUSER")
                ret_string = "/tenant/admin/adduser.aspx";
            else if (str_name == "CHECKTNTNAME")
                ret_string = "/tenant/admin/check_tenantname.aspx";
            else if (str_name == "SETPASSWORD")
                ret_string = "/tenant/admin/setpassword.aspx";
            else if (str_name == "ACTIVATEUSERS")
                ret_string = "/tenant/admin/activateusers.aspx";
            else if (str_name == "DEACTIVATEUSERS")
                ret_string = "/tenant/admin/deactivateusers.aspx";
            else if (str_name == "MANAGEUSERS")
                ret_string = "/tenant/admin/manageusers.aspx";

            else if (str_name == "TENANT_CAPTCHAIMAGE")
                ret_string = "/tenant/admin/jpegimage.aspx";
            else if (str_name == "TENANT_CHECKLOGINNAME")
                ret_string = "/tenant/admin/check_loginname.aspx";
            else if (str_name == "TENANT_TENANTNAME")
                ret_string = "/tenant/admin/check_tenantname.aspx";
            else if (str_name == "TENANT_EDITUSER")
                ret_string = "/tenant/admin/edituser.aspx";

            else if (str_name == "DEACTIVATE_TENANTS")
                ret_string = "/tenant/admin/deactivatetenant.aspx";
            else if (str_name == "ACTIVATE_TENANTS")
                ret_string = "/tenant/admin/activatetenant.aspx";

            else if (str_name == "ACCOUNTINFO_DEFAULT")
                ret_string = "/accountinfo/admin/default.aspx";
            else if (str_name == "CHANGE_BILLING_ADDRESS")
                ret_string = "/company_setup/admin/license/licence.aspx";
            else if (str_name == "TENANT_RENEWAL")
                ret_string = "/accountinfo/admin/renewal.aspx";
            else if (str_name == "TENANT_PAYMENTONLINE")
                ret_string = "/accountinfo/admin/online.aspx";
            else if (str_name == "TENANT_PAYMENTOFFLINE")
                ret_string = "/accountinfo/admin/offline.aspx";

            // Callers must treat an empty result as an unknown key rather than as a path.
            return ret_string;
        }

    }
}
