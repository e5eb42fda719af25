using System;
using System.Data;
using System.Web;
using Fendetec.Util;

namespace Fendetec.Security
{
    /// <summary>
    /// Constants of the portal sign-in.
    /// </summary>
    public static class PORTALCONSTANTS
    {
        /// <summary>
        /// Tenant database id with which the sign-in reads server.xml: none, so only the company's
        /// own settings are read and no database is opened.
        /// </summary>
        public const string C_SESSION_PATH = "";
    }

    /// <summary>
    /// Signs a user in against the product's own user store: an active, unlocked portal_user row
    /// with the login name (user_id_fendetec for database sign-in, else user_id_nt). The password
    /// is checked against the one stored encrypted by password for database sign-in, by the
    /// installation's ILoginevents for custom sign-in, and by the web server for NTLM and BASIC.
    /// The licence must admit one more session. A signed-in user gets a portal_session row and
    /// the cookie (named by the session id, with id and company) that httpsession reads.
    /// </summary>
    public class LoginProvider
    {
        private string str_companyid = "";
        private string str_sessionid = "";

        public string companyid
        {
            get { return str_companyid; }
            set { str_companyid = value; }
        }

        public string karomisessionid
        {
            get { return str_sessionid; }
        }

        public bool ValidateUser(string str_username, string str_password)
        {
            karomidb obj_db = null;
            DataSet obj_ds = null;
            str_sessionid = "";
            try
            {
                obj_db = new karomidb(str_companyid, glbfunctions.karomienterprisedirectory());
                obj_db.open(obj_db.sessionconn, obj_db.dbtype);
                string str_authtype = obj_db.serverconfig.getauthenticationtype;
                bool bool_database = str_authtype == "DATABASE";
                paramsql.fill(obj_db, "select user_kid,user_password,tenant_id from " + obj_db.sessiondb + "portal_user " + obj_db.nolock + " where " +
                    (bool_database ? "user_id_fendetec" : "user_id_nt") + "=? and user_isactivated=1 and user_locked=0", out obj_ds, str_username);
                if (obj_ds == null || obj_ds.Tables[0].Rows.Count == 0)
                    return false;
                DataRow obj_row = obj_ds.Tables[0].Rows[0];
                string str_stored = "";
                if (bool_database)
                    new password().decodepassword(obj_row[1].ToString(), out str_stored);
                if (bool_database && str_stored != (str_password ?? ""))
                    return false;

                license obj_license = new license();
                obj_license.init(str_companyid, glbfunctions.karomienterprisedirectory());
                obj_license.tenantid = obj_row[2].ToString();
                int int_licence = obj_license.verifylicense();
                obj_license.Dispose();
                if (int_licence != 15)
                    return false;
                if (str_authtype == "CUSTOM" && validatecustom(obj_db, str_username, str_password) != 0)
                    return false;

                string str_userkid = obj_row[0].ToString();
                string str_session = glbfunctions.getuniquenumber(str_userkid);
                if (paramsql.run(obj_db, "insert into " + obj_db.sessiondb + "portal_session " + obj_db.rowlock + " (session_id,user_kid) values (?,?)", str_session, str_userkid) != 0)
                    return false;
                HttpCookie obj_cookie = new HttpCookie(str_session);
                obj_cookie["id"] = str_userkid;
                obj_cookie["company"] = str_companyid;
                HttpContext.Current.Response.Cookies.Add(obj_cookie);
                str_sessionid = str_session;
                return true;
            }
            catch (Exception e)
            {
                errorlogger.logerror(e, "Fendetec.Security.LoginProvider.ValidateUser");
            }
            finally
            {
                if (obj_ds != null)
                    obj_ds.Dispose();
                if (obj_db != null)
                {
                    obj_db.close();
                    obj_db.Dispose();
                }
            }
            return false;
        }

        /// <summary>
        /// Custom sign-in: the installation's ILoginevents class (server.xml authtype, attributes
        /// assemblypath and name) checks the password; 0 admits the user. LoadFrom throws when the
        /// assembly is missing; a missing type gives -1.
        /// </summary>
        private int validatecustom(karomidb obj_db, string str_username, string str_password)
        {
            string str_path = "";
            string str_message = "";
            Fendetec.Application.placeholder obj_placeholder = new Fendetec.Application.placeholder();
            obj_placeholder.db = obj_db;
            obj_placeholder.formatassemblypath(obj_db.serverconfig.customassemblypath, out str_path);
            obj_placeholder.Dispose();
            ILoginevents obj_events = System.Reflection.Assembly.LoadFrom(str_path).CreateInstance(obj_db.serverconfig.customassemblyname) as ILoginevents;
            if (obj_events == null)
                return -1;
            obj_events.db = obj_db;
            int int_return = obj_events.validateuser(str_username, str_password ?? "", out str_message);
            obj_events.Dispose();
            return int_return;
        }
    }
}
