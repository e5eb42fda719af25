/*
 * Turns a fixed set of page keys into site-relative admin page paths, so callers can name a page
 * by key instead of by its path. A single static method checks the key against each known string
 * in turn and returns the matching path. It keeps no state, so calls can happen in any order. A
 * key it does not know gives back an empty string.
 */
using System.Data.SqlClient;
using System.Management;
using System.Security;
using Newtonsoft.Json;

namespace Fendetec.Portal
{
    /// <summary>
    /// Holds only the static lookup and keeps no fields, so nothing is shared between calls.
    /// </summary>
    public class cslinks
    {

        /// <summary>
        /// The constructor does no work, and pageurl is static, so an instance is never needed to
        /// use it.
        /// </summary>
        public cslinks()
        {
        }
        
        /// <summary>
        /// Compares with string ==, which is exact and case sensitive, so "location_add" or "
        /// LOCATION_ADD" return "". A null key equals none of the literals and also returns "".
        /// </summary>
        public static string pageurl(string str_name)
        {
            // Starting from an empty string rather than null gives callers one value to test for
            // when a key is unknown.
            string str_return = "";

            // Every key in the chain is different, so the order of the branches does not change
            // which path is returned.
            if (str_name == "ADMIN_DEFAULT")
            {
                str_return = "/admin/default.aspx";
            }
            else if (str_name == "COMPANY_DEFAULT")
            {
                str_return = "/company_setup/admin/default.aspx";
            }
            else if (str_name == "DEPARTMENT_LIST")
            {
                str_return = "/company_setup/admin/department/default.aspx";
            }
            else if (str_name == "DEPARTMENT_ADD")
            {
                str_return = "/company_setup/admin/department/add.aspx";
            }
            else if (str_name == "DEPARTMENT_DELETE")
            {
                str_return = "/company_setup/admin/department/delete.aspx";
            }
            else if (str_name == "DEPARTMENT_IMPORT")
            {
                str_return = "/company_setup/admin/department/import.aspx";
            }
            else if (str_name == "DEPARTMENT_EXPORT")
            {
                str_return = "/company_setup/admin/department/export.aspx";
            }
            else if (str_name == "LOCATION_IMPORT")
            {
                str_return = "/company_setup/admin/location/import.aspx";
            }
            else if (str_name == "LOCATION_EXPORT")
            {
                str_return = "/company_setup/admin/location/export.aspx";
            }
            else if (str_name == "LOCATION_LIST")
            {
                str_return = "/company_setup/admin/location/default.aspx";
            }
            else if (str_name == "LOCATION_ADD")
            {
                str_return = "/company_setup/admin/location/add.aspx";
            }
            else if (str_name == "LOCATION_DELETE")
            {
                str_return = "/company_setup/admin/location/delete.aspx";
            }
            else if (str_name == "COUNTRY_ADD")
            {
                str_return = "/company_setup/admin/countrylist/add.aspx";
            }
            else if (str_name == "MODULE_LIST")
            {
                // Module pages sit one level deeper, under roleparameter, unlike the other entity
                // folders.
                str_return = "/company_setup/admin/roleparameter/modules/default.aspx";
            }
            else if (str_name == "MODULE_ADD")
            {
                str_return = "/company_setup/admin/roleparameter/modules/add.aspx";
            }
            else if (str_name == "MODULE_DELETE")
            {
                str_return = "/company_setup/admin/roleparameter/modules/delete.aspx";
            }
            else if (str_name == "MODULE_IMPORT")
            {
                str_return = "/company_setup/admin/roleparameter/modules/import.aspx";
            }
            else if (str_name == "MODULE_EXPORT")
            {
                str_return = "/company_setup/admin/roleparameter/modules/export.aspx";
            }
            else if (str_name == "CLASSIFICATION_LIST")
            {
                str_return = "/company_setup/admin/classification/default.aspx";
            }
            else if (str_name == "CLASSIFICATION_ADD")
            {
                str_return = "/company_setup/admin/classification/add.aspx";
            }
            else if (str_name == "CLASSIFICATION_DELETE")
            {
                str_return = "/company_setup/admin/classification/delete.aspx";
            }
         
            // Only one branch can set the value, so this returns that path or the empty default.
            return str_return;
        }
    }
}
