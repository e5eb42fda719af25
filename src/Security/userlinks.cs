/*
 * Translates a fixed set of upper-case page keys into site-relative addresses, mostly .aspx pages
 * under /admin and /user plus a help folder, so callers refer to pages by key rather than by path.
 */
using System.Security.Cryptography;

namespace Fendetec.Security
{
    /// <summary>
    /// Holds no state; pageurl is static, so no instance is needed to resolve a link.
    /// </summary>
    public class userlinks
    {
        public userlinks() 
        {

        }

        /// <summary>
        /// Compares with ==, an exact case-sensitive match; a key not listed, including null or
        /// lower-case text, falls through every branch and yields an empty string, which callers
        /// must treat as not found.
        /// </summary>
        public static string pageurl(string str_name)
        {
            string reslink = "";

            // Tests run in order and stop at the first match, but since every key is distinct the
            // order does not change any result.
            if (str_name == "ADMIN_DEFAULT")
            {
                reslink = "/admin/default.aspx";
            }
            else if (str_name == "USER_DEFAULT")
            {
                reslink = "/user/default.aspx";
            }
            else if (str_name == "ADD_USER")
            {
                reslink = "/user/user/adduser.aspx";
            }
            else if (str_name == "IMPORT_USER")
            {
                reslink = "/user/user/import/fileupload.aspx";
            }
            else if (str_name == "SET_PASSWORD")
            {
                reslink = "/user/user/setpassword.aspx";
            }
            else if (str_name == "MANAGE_USERS")
            {
                reslink = "/user/user/manageusers.aspx";
            }
            else if (str_name == "ACTIVATE_USERS")
            {
                reslink = "/user/user/activateusers.aspx";
            }
            else if (str_name == "DEACTIVATE_USERS")
            {
                reslink = "/user/user/deactivateusers.aspx";
            }
            else if (str_name == "UNLOCK_USERS")
            {
                reslink = "/user/user/unlockuser.aspx";
            }
            else if (str_name == "ASSIGNUSERS_ROLE")
            {
                reslink = "/user/user/assignusersinrole.aspx";
            }
            else if (str_name == "ASSIGNUSERS_PARAMETERS")
            {
                reslink = "/user/user/assignusers.aspx";
            }
            else if (str_name == "ASSIGN_PRIVILEGES_FEATURE")
            {
                // ASSIGN_PRIVILEGES_FEATURE and ASSIGN_PRIVILEGES_USER have separate pages here,
                // yet their _SUBMIT keys below resolve to one shared address.
                reslink = "/user/adminroles/addsinrolemuluser.aspx";
            }
            else if (str_name == "ASSIGN_PRIVILEGES_USER")
            {
                reslink = "/user/adminroles/addmulrolesinuser.aspx";
            }
            else if (str_name == "MANAGE_GROUPS")
            {
                reslink = "/user/group/default.aspx";
            }
            else if (str_name == "SET_PASSWORDPOLICY")
            {
                reslink = "/user/password/setpolicy.aspx";
            }
            else if (str_name == "ASSIGN_PRIVILEGES_FEATURE_SUBMIT")
            {
                // Both _SUBMIT keys map to addusersubmit.aspx; editing only one of these branches
                // makes them diverge.
                reslink = "/user/adminroles/addusersubmit.aspx";
            }
            else if (str_name == "ASSIGN_PRIVILEGES_USER_SUBMIT")
            {
                reslink = "/user/adminroles/addusersubmit.aspx";
            }
            else if (str_name == "GROUP_ADD")
            {
                reslink = "/user/group/add.aspx";
            }
            else if (str_name == "GROUP_DELETE")
            {
                reslink = "/user/group/delete.aspx";
            }
            else if (str_name == "GROUP_SUBMIT")
            {
                reslink = "/user/group/groupsubmit.aspx";
            }
            else if (str_name == "USER_HELP_DEFAULT")
            {
                // Unlike the other entries this ends in a slash and names a folder rather than an
                // .aspx page.
                reslink = "/fendetec/help/";
            }


            return reslink;
        }
    }
}
