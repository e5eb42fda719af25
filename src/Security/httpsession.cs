using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Fendetec.Util;
using System.Net;




namespace Fendetec.Security
{
    /// <summary>
    /// resolves and validates the portal session of the current request.
    /// </summary>
    public class httpsession : Page, IDisposable
    {
        bool bool_isanonymous = false;
        string str_sessionid = "";
        string str_userid = "";
        string str_companyid = "";
        string gvar_tenant_id = "";
        string gvar_tenantdbid = "";
        string str_loginname = "";
        string str_auth_type = "";

        /// <summary>
        /// indicates the status of the session, 0 normal else return to login
        /// </summary>
        int int_session = -1;


        public httpsession()
        {
            bool bool_userexist;

            var httpcontext = HttpContext.Current;


            str_sessionid = httpcontext.Request.QueryString["kid"];
            // With no kid in the query string, the configured authentication type chooses between
            // a posted login form and the Windows logon.
            if ((null == str_sessionid) || (str_sessionid == ""))// we need to check both null and empty string.
            {
                // check the authentication type
                config obj_config = new config(glbfunctions.karomienterprisedirectory(), PORTALCONSTANTS.C_SESSION_PATH, glbfunctions.defaultcompany());

                string str_authentication_type = obj_config.getauthenticationtype;
                obj_config.Dispose();

                if ((str_authentication_type == "DATABASE") || (str_authentication_type == "CUSTOM"))
                {

                    // check for the login form that is posted from the door.aspx
                    // for anonymous the form will not be posted.
                    this.loadposteduserid(out bool_userexist);

                    // if neither kid nor posted username , password exist, then return to the login page.
                    if (bool_userexist == false)
                    {
                        // return to the login page.
                        int_session = 53;
                        return;
                    }
                }
                else
                {
                    // get the windows nt user id
                    this.checkntuser(httpcontext);
                }

            }

            // The cookie named after the session id carries the "id" and "company" subkeys.
            if (this.keyexists(str_sessionid))
            {
                str_userid = httpcontext.Request.Cookies[str_sessionid]["id"].ToString();
                str_companyid = httpcontext.Request.Cookies[str_sessionid]["company"].ToString();
            }

            //if either the user id or the company id is not present return to the login page.
            if ((str_userid == "") || (str_userid == null) ||
                (str_companyid == "") || (str_companyid == null))
            {
                // return to the login page.
                int_session = 52;
                return;
            }

            // The login name and authentication type come from the request identity, not the
            // portal session. For example, "Negotiate" is stored as "negotiate".
            this.str_loginname = Page.User.Identity.Name.ToString();
            this.str_auth_type = Page.User.Identity.AuthenticationType.ToLower().ToString();

            // A status of 0 here only means the values were present. checksession must still match
            // them against the session table.
            httpcontext = null;
            int_session = 0;

        }

        /// <summary>
        /// constructor that sets anonymous to true 
        /// </summary>
        /// <param name="bool_checkanonymous">whether to check anonymous</param>
        /// <param name="bool_serversession">whether the session id is kept in the server session</param>
        public httpsession(bool bool_checkanonymous,bool bool_serversession)
        {

            bool bool_userexist;

            var httpcontext = HttpContext.Current;

            
            // if the session is in the request object.
            if (bool_serversession == false)
                str_sessionid = httpcontext.Request.QueryString["kid"];
            else
                str_sessionid = Convert.ToString(httpcontext.Session["kid"]);

            if ((null == str_sessionid) || (str_sessionid == ""))// we need to check both null and empty string.
            {
                // check the authentication type
                config obj_config = new config(glbfunctions.karomienterprisedirectory(), PORTALCONSTANTS.C_SESSION_PATH, glbfunctions.defaultcompany());
                string str_authentication_type = obj_config.getauthenticationtype;
                obj_config.Dispose();

                if ((str_authentication_type == "DATABASE") || (str_authentication_type == "CUSTOM"))
                {

                    // check for the login form that is posted from the door.aspx
                    // for anonymous the form will not be posted.
                    this.loadposteduserid(out bool_userexist);

                    if (bool_userexist == false)
                    {
                        // try the anonymous user.
                        if (bool_checkanonymous)
                            this.loadanonymous(out bool_userexist);
                    }

                    // if neither kid nor posted username , password exist, then return to the login page.
                    if (bool_userexist == false)
                    {
                        // return to the login page.
                        int_session = 53;
                        return;
                    }
                    
                }
                else
                {
                    // get the windows nt user id
                    this.checkntuser(httpcontext);
                }

            }
            
            // For an anonymous session the user id is the one loadanonymous found, so the cookie
            // is not read.
            if (this.keyexists(str_sessionid) && (!this.isanonymous))
            {
                str_userid = httpcontext.Request.Cookies[str_sessionid]["id"].ToString();
                str_companyid = httpcontext.Request.Cookies[str_sessionid]["company"].ToString();
            }

            //if either the user id or the company id is not present return to the login page.
            if (!this.isanonymous)
            {
                if ((str_userid == "") || (str_userid == null) ||
                    (str_companyid == "") || (str_companyid == null))
                {
                    // return to the login page.
                    int_session = 52;
                    return;
                }
            }



            this.str_loginname = Page.User.Identity.Name.ToString();
            this.str_auth_type = Page.User.Identity.AuthenticationType.ToLower().ToString();

            httpcontext = null;
            int_session = 0;        
        
        }

        /// <summary>
        /// constructor for special keys stored in the session.
        /// </summary>
        /// <param name="str_session">the key which was saved in the session.</param>
        public httpsession(string str_session)
        {
            var httpcontext = HttpContext.Current;
            // The keys are the prefix plus "kid" and "company", e.g. prefix "x" reads "xkid" and
            // "xcompany". "kid" here holds the user id, and the prefix itself becomes sessionid.
            this.str_userid = Convert.ToString(httpcontext.Session[str_session + "kid"]);
            this.str_companyid = Convert.ToString(httpcontext.Session[str_session + "company"]);

            if ((str_userid == "") || (str_userid == null) ||
                (str_companyid == "") || (str_companyid == null))
            {
                // return to the login page.
                int_session = 52;
                return;
            }

            this.str_sessionid = str_session;
            httpcontext = null;
            this.int_session = 0;

        }

        private void loadposteduserid(out bool bool_userexist)
        {
            string str_companyid = "";
            //Request.QueryString({key}) or Request.Params({key}) is used to get the query value
            var httpcontext = HttpContext.Current;
            str_companyid = httpcontext.Request.QueryString["companyid"];

            // The user id and login name are cleared before the attempt, so a failed login leaves
            // them empty.
            str_userid = "";
            this.str_loginname = "";
            bool_userexist = false;

            if ((str_companyid == null) || (str_companyid == ""))
            {
                str_companyid = this.getdefaultcompany();
            }

            string str_username = "";
            string str_password = "";

            /*
             * Note: for logins in door.aspx this kind of value can not be used since the password is encrypted.
             */
            str_username = httpcontext.Request.Form["username"];
            str_password = httpcontext.Request.Form["password"];
            // A non-empty user name is required. The password is passed as posted, even when empty
            // or null.
            if (str_companyid != null && str_companyid != "" && str_username != null && str_username != "")
            {
                
                LoginProvider obj_loginprovider = new LoginProvider();
                obj_loginprovider.companyid = str_companyid;
                if (obj_loginprovider.ValidateUser(str_username, str_password))
                {
                    // get the session id
                    str_sessionid = obj_loginprovider.karomisessionid;
                    // The session id is stored under "kid" in the ASP.NET session, which is where
                    // the server-session constructor looks for it.
                    if (str_sessionid != "")
                    {
                        // save the session id in the asp.net session object.
                        httpcontext.Session.Add("kid", str_sessionid);
                        bool_userexist = true;
                    }
                    obj_loginprovider = null;
                }
                obj_loginprovider = null;
            }
            httpcontext = null;
        }

        private void loadanonymous(out bool bool_userexist)
        {
            string str_companyid = "";

            var httpcontext = HttpContext.Current;
            str_companyid = httpcontext.Request.QueryString["companyid"];

            str_userid = "";
            bool_userexist = false;


            if ((str_companyid == null) || (str_companyid == ""))
            {
                str_companyid = this.getdefaultcompany();
            }

            if (str_companyid != null && str_companyid != "")
            {

                // fetch the user id from the portal_user table with user type 2.
                karomidb obj_db = new karomidb(str_companyid, this.getinstalleddir());

                obj_db.open(obj_db.sessionconn, obj_db.dbtype);
                // The anonymous account is the portal_user row with kusertype 2. Only the first
                // returned value is used.
                string str_sql = "select user_kid from " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " where kusertype=" + 2 + "";
                obj_db.GetSingleValue(str_sql, 0, out str_userid);

                if ((str_userid != "" && str_userid != null))
                {
                    // Setting this changes how the constructor reads cookies and how checksession
                    // treats a failed validation.
                    this.bool_isanonymous = true;
                    bool_userexist = true;
                }

                obj_db.close();
                obj_db.Dispose();
                obj_db = null;

            }
        }

        private void checkntuser(HttpContext obj_http)
        {
            LoginProvider obj_loginprovider = new LoginProvider();
            string str_companyid = "";


            str_companyid = obj_http.Request.QueryString["companyid"];
            if ((str_companyid == null) || (str_companyid == ""))
            {
                // This branch reads the default company from Application state, not from
                // glbfunctions.defaultcompany.
                str_companyid = obj_http.Application["defaultcompany"].ToString();
            }

            obj_loginprovider.companyid = str_companyid;
            //NT name will be/is in the following format <machine name>\<Logon name>
            string str_username = obj_http.Request.ServerVariables.GetValues("LOGON_USER")[0].ToString();

            if (str_username.IndexOf("\\") <= 0) 
            {
                str_username = Dns.GetHostName() + @"\" + str_username;
            }
            // Windows logons are validated with an empty password, and the result does not set
            // bool_userexist.
            if (obj_loginprovider.ValidateUser(str_username, ""))
            {
                str_sessionid = obj_loginprovider.karomisessionid;
                if (str_sessionid != "")
                {
                    obj_http.Session.Add("kid", str_sessionid);
                }
                obj_loginprovider = null;
            }

            obj_loginprovider = null;
        }

        /// <summary>
        /// check whether a cookie with the specified name exists in the request object.
        /// </summary>
        /// <param name="str_name">name of the cookie.</param>
        /// <returns>true or false</returns>
        private bool keyexists(string str_name)
        {
            
            for (int counter = 0; counter < HttpContext.Current.Request.Cookies.Keys.Count; counter++)
            {
                // Cookie names must match exactly, with the == comparison being ordinal and
                // case-sensitive.
                if (HttpContext.Current.Request.Cookies.Keys[counter].ToString() == str_name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// validate the session by checking the session id,user id, 
        /// and company id stored in a session table in the datadb.
        /// </summary>
        /// <returns>true or false</returns>
        private bool validatesession(bool bool_updatehit)
        {

            // The tenant id is cleared first, so a session that no longer matches leaves tenantid
            // empty.
            gvar_tenant_id = "";
            string str_sql;
            DataSet obj_ds = null;

            bool bool_valid = false;

            try
            {
                karomidb obj_db = new karomidb(str_companyid, this.getinstalleddir());

                obj_db.open(obj_db.sessionconn,obj_db.dbtype);
                // The session counts as valid only when the user, a session with this id for that
                // user, and the user's tenant_db row all join. The tenant comes from the first
                // row.
                str_sql = "select portal_user.tenant_id,tenant_db.tenantdbid from " 
                        + obj_db.sessiondb 
                        + "portal_user portal_user " + obj_db.nolock 
                        + " inner join " + obj_db.sessiondb 
                        + "portal_session portal_session " + obj_db.nolock 
                        + " on portal_user.user_kid='" + str_userid.Replace("'", "''") 
                        + "'  and portal_user.user_kid=portal_session.user_kid and portal_session.session_id='" 
                        + str_sessionid.Replace("'", "''") 
                        + "'  inner join " + obj_db.sessiondb 
                        + "tenant_db tenant_db " + obj_db.nolock 
                        + " on portal_user.tenant_id=tenant_db.tenant_id";
                obj_db.GetDataSet(str_sql, out obj_ds);
                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        gvar_tenant_id = obj_ds.Tables[0].Rows[0][0].ToString();
                        gvar_tenantdbid = obj_ds.Tables[0].Rows[0][1].ToString();
                    }
                    obj_ds.Dispose();
                }
                obj_ds = null;

                // just check for existence of the record in the database.
                if ((null != gvar_tenant_id) && (gvar_tenant_id != ""))
                {
                    bool_valid = true;

                    // The hit count is updated only for a valid session, and only when the caller
                    // asks for it.
                    if (bool_updatehit == true)
                    {
                        // update the hit count in the database
                        obj_db.ExecuteProcedure(obj_db.sessiondb + "portal_updatehit", "'" + str_sessionid.Replace("'", "''") + "'");
                    }

                }

                obj_db.close();
                obj_db.Dispose();
                obj_db = null;
            }
            catch (Exception obj_exception)
            {
                errorlogger.logerror(obj_exception);
                // The exception is rethrown after logging, so callers of checksession see database
                // errors.
                throw;
            }

            return bool_valid;
        }

        /// <summary>
        /// kills the given session by deleting the session id record in the session table in the datadb
        /// </summary>
        public void killsession(ref karomidb obj_db, string str_sessionid)
        {
            try
            {
                // A null or empty session id does nothing.
                if ((str_sessionid != "") && (null != str_sessionid))
                {
                    string str_procedure;

                    str_procedure = obj_db.sessiondb + "portal_killsession";
                    obj_db.ExecuteProcedure(str_procedure, "'" + str_sessionid.Replace("'", "''") + "'");
                }

            }
            catch (Exception obj_exception)
            {
                errorlogger.logerror(obj_exception);
                throw;
            }
        }

        /// <summary>
        /// check the session status
        /// </summary>
        public void checksession(bool bool_updatehit)
        {
            // Validation runs only after a constructor succeeded. An anonymous session keeps
            // status 0 even when validation fails.
            if (int_session == 0)
                if ((this.validatesession(bool_updatehit) == false) && (!this.isanonymous))
                    int_session = 53;
        }

        public void checksession()
        {
            // Without an argument the hit count is updated.
            this.checksession(true);
        }

        /// <summary>
        /// session id
        /// </summary>
        public string sessionid
        {
            get
            {
                return this.str_sessionid;
            }
        }

        /// <summary>
        /// whether the user is anonymous.
        /// </summary>
        public bool isanonymous
        {
            get
            {
                return this.bool_isanonymous;
            }
        }

        /// <summary>
        /// User id
        /// </summary>
        public string userid
        {
            get
            {
                return this.str_userid;
            }
        }

        /// <summary>
        /// Company id
        /// </summary>
        public string companyid
        {
            get
            {
                return this.str_companyid;
            }
        }

        /// <summary>
        /// login name
        /// </summary>
        public string loginname
        {
            get
            {
                return this.str_loginname;
            }
        }

        /// <summary>
        /// authentication type
        /// </summary>
        public string Authtype
        {
            get
            {
                return this.str_auth_type;
            }
        }

        /// <summary>
        /// session status.
        /// </summary>
        public int sessionstatus
        {
            get
            {
                return this.int_session;
            }
        }

        /// <summary>
        /// tenant id
        /// </summary>
        public string tenantid
        {
            get
            {
                return this.gvar_tenant_id;
            }
        }

        public string tenantdbid
        {
            get
            {
                return this.gvar_tenantdbid;
            }
        }
        /// <summary>
        /// gets the base directory for the fendetec enterprise.
        /// <remarks>in this case sessioncp.xml file starts with this directory</remarks>
        /// </summary>
        /// <returns>installation directory</returns>
        private string getinstalleddir()
        {
            
            return glbfunctions.karomienterprisedirectory();
        }

        private string getdefaultcompany()
        {

            return glbfunctions.defaultcompany();
        }

        bool IsDisposed = false;

        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    this.IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// This overrides the Dispose that Page inherits, so the session object can be used in a
        /// using block.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~httpsession()
        {
            Dispose(false);
        }
    }
}
