using System;
using System.Configuration;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Net.Mail;
using System.Resources;
using System.Security.Cryptography;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Management;

namespace  Fendetec.Security
{
	/// <summary>
	/// Fendetec FW Generales.
	/// </summary>
	public class links
	{

		public links()
		{
		}


		/// <summary>
		/// obtiene la página que está en el WebConfig
		/// </summary>
		/// <param name="str_pagename">contiene el identificador de la página</param>
		/// <returns>string con el valor de la página</returns>
		public static string webconfigurl(string str_pagename)
		{
			string str_ret = "";	
			try
			{
				str_ret = ((System.Collections.Specialized.NameValueCollection)(System.Configuration.ConfigurationSettings.GetConfig("installedgroup/installedsection")))[str_pagename];
				if (str_ret == null || str_ret == "")
				{
					str_ret = "";	
				}
			}
			catch(System.Exception logError)
			{
				// Any failure while reading the section is logged and an empty string is returned
				// instead of throwing.
				Util.errorlogger.logerror(logError, "webconfigurl" + str_pagename);
			}
			return str_ret;
		}

		/// <summary>
		/// Obtiene la página configurada el el webconfig
		/// </summary>
		/// <param name="str_name">Nombre de la página</param>
		/// <returns>ruta relativa de la página en el sistema</returns>
		public static string pageurl(string str_name)
		{
			string str_ret = "";
			string str_paginadefault = webconfigurl("LOGIN_PAGE");
			if (str_paginadefault == null || str_paginadefault == "")
			{
				str_paginadefault = "/login/default.aspx";
			}
			str_ret = webconfigurl(str_name);
			if (str_ret == null || str_ret == "")
			{
                // Missing entries fall back to built-in defaults only for LOGIN_DEFAULT and
                // LOGIN_RESPONSE; any other name returns an empty string.
                if (str_name == "LOGIN_DEFAULT")
                {
                    str_ret = str_paginadefault;
                }
                else if (str_name == "LOGIN_RESPONSE")
                {
                    str_ret = "/portal/v3/client/url.aspx"; 
                }
			}
			else
			{
				if (str_name == "LOGIN_DEFAULT")
				{
					// A configured LOGIN_DEFAULT page is overridden by the login page only when
					// the request has kid=LOGIN.
					if (HttpContext.Current.Request.QueryString["kid"] == "LOGIN")
					{
						str_ret = str_paginadefault;
					}
				}
			}
			return str_ret;
		}


        /// <summary>
        /// Obtiene la url y la transforma para volverla a llamar
        /// </summary>
        /// <returns>returl</returns>
        public static string returl()
        {
            string str_ret = "";
            //Obtiene la ruta original
            str_ret = HttpContext.Current.Request.ServerVariables.GetValues("PATH_INFO")[0].ToString() + getquerystring();
            // The whole path plus query string is encoded so it can travel as a single parameter
            // value; for example "/a.aspx?x=1" becomes "%2fa.aspx%3fx%3d1".
            return HttpContext.Current.Server.UrlEncode(str_ret);
        }

        /// <summary>
        /// Obtiene la cadena del query string
        /// </summary>
        /// <returns></returns>
        private static string getquerystring()
        {
            string str_key = "";
            string str_qry = "";
            for (int i = 0;i<HttpContext.Current.Request.QueryString.Keys.Count;i++)
            {
                str_key = HttpContext.Current.Request.QueryString.Keys[i].ToString();
                // The session keys kid, tid and ttype are dropped, so the return address does not
                // carry them back into the page after login.
                if (str_key != "kid" && str_key != "tid" && str_key != "ttype")
                {
                    // The first kept key opens with "?", and each later one is joined with "&".
                    if (str_qry == "")
                    {
                        str_qry = "?";
                    }
                    else
                    {
                        str_qry = str_qry + "&";
                    }
                    // Only the first value of each key is kept, and neither key nor value is
                    // URL-encoded here; a key repeated in the query string appears once in the
                    // result.
                    str_qry = str_qry + str_key + "=" + HttpContext.Current.Request.QueryString.GetValues(str_key)[0].ToString();
                }
            }
            return str_qry;
        }
    }
}
