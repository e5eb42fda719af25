/*
 * Maps a fixed set of uppercase keys to site-relative .aspx paths under /admin or /forms, so
 * callers can look up a page address by key instead of a literal path. A single static method does
 * the lookup with a switch, and any key it does not list yields an empty string. The class holds
 * no state and its constructor does nothing.
 */
using System;
using System.Web;

namespace Fendetec.Forms
{
    public class formlinks
    {
        public formlinks()
        {
        }

        /// <summary>
        /// Matching is exact and case-sensitive: "FORM_EDIT" gives "/forms/admin/editmode.aspx",
        /// while "form_edit" or a null key falls to the default case and gives "".
        /// </summary>
        static public string pageurl(String str_name)
        {
            // Stays empty unless a case matches, so callers must check for "" before building a
            // link.
            String strPageurl = "";

            switch (str_name)
            {
                case "ADMIN_DEFAULT":
                    strPageurl = "/admin/default.aspx";
                    break;
                case "FORM_DEFAULT":
                    strPageurl = "/forms/default.aspx";
                    break;
                case "FORM_SECURITY_LIST":
                    strPageurl = "/forms/security/default.aspx";
                    break;
                case "FORM_SECURITY_ADD":
                    strPageurl = "/forms/security/add.aspx";
                    break;
                // Both the add and edit keys lead to the same add.aspx page.
                case "FORM_SECURITY_EDIT":
                    strPageurl = "/forms/security/add.aspx";
                    break;
                case "FORM_SECURITY_DELETE":
                    strPageurl = "/forms/security/delete.aspx";
                    break;
                case "FORM_SECURITY_CREATE":
                    strPageurl = "/forms/security/create.aspx";
                    break;
                case "FORM_LIST":
                    strPageurl = "/forms/admin/displayformlist.aspx";
                    break;
                case "FORM_DATAIMP_FIELDMAP":
                    strPageurl = "/forms/importdata/csv/fieldmapping.aspx";
                    break;
                case "FORM_DATAIMP_FILEUPLOAD":
                    strPageurl = "/forms/importdata/csv/fileupload.aspx";
                    break;
                case "FORM_EDIT":
                    strPageurl = "/forms/admin/editmode.aspx";
                    break;
                case "FORM_PUBLISH":
                    strPageurl = "/forms/admin/publishform.aspx";
                    break;
                case "FORM_SINKDATA":
                    strPageurl = "/forms/admin/sinkformdata/default.aspx";
                    break;
                case "FORM_REVISION":
                    strPageurl = "/forms/admin/revision.aspx";
                    break;
                case "FORM_BUILDER":
                    strPageurl = "/forms/admin/formbuilder.aspx";
                    break; 
                // The Excel import keys follow the CSV ones above but point under /excel/ instead
                // of /csv/.
                case "FORM_EXCELDATAIMP_FIELDMAP":
                        strPageurl = "/forms/importdata/excel/fieldmapping.aspx";
                        break;
                case "FORM_EXCELDATAIMP_FILEUPLOAD":
                        strPageurl = "/forms/importdata/excel/fileupload.aspx";
                        break;
                default:
                    break;
            }


            return strPageurl;
        }
    }
}
