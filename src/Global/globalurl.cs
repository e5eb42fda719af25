/*
 * Turns an object id and type code into an extra query-string fragment for building URLs. Types it
 * does not know yield an empty string.
 */
using System;

namespace Fendetec.Global
{
    public static class globalurl
    {
        /// <summary>
        /// Example: getquery("5", "9001") returns "&amp;templateid=5". The leading &amp; suits
        /// appending the fragment after an existing query string.
        /// </summary>
        public static String getquery(String str_objectid, String str_objecttype)
        {
            String str_retval = "";

            switch (str_objecttype)
            {
                case "17": //Project
                case "1702": //Project Document
                    str_retval = "&fversionid=" + str_objectid;
                    break;
                case "9": //workflow
                case "9001": //workflow template
                    str_retval = "&templateid=" + str_objectid;
                    break;
                default:
                    break;
            }//End switch

            return str_retval;
        }//End getquery

        /// <summary>
        /// Repository and folder types get &amp;repositoryid, plus &amp;boxid copied from the
        /// current request when it is present and not empty. This reads HttpContext.Current, so it
        /// needs a live web request.
        /// </summary>
        public static String getdataquery(String str_objectid, String str_objecttype)
        {
            String str_retval = "";

            switch (str_objecttype)
            {
                case "2": //Repository
                case "2001": //Folder
                    String boxid = System.Web.HttpContext.Current.Request.QueryString["boxid"];
                    if (boxid == null)
                        boxid = "";
                    str_retval = "&repositoryid=" + str_objectid;
                    if (boxid != "" && boxid != null)
                    {
                        str_retval += "&boxid=" + boxid;
                    }
                    break;
                default:
                    break;
            }//End switch

            return str_retval;
        }//End getdataquery
    }//End class globalurl

}//End namespace Fendetec.Global
