/*
 * Looks up a session id in the session tables when constructed and exposes the user, tenant and
 * tenant-database ids it finds through read-only properties. The constructor opens a connection
 * for the given company, runs one join of portal user, portal session and tenant database rows,
 * and copies the first row into fields. A match sets the session status to 0; otherwise it stays
 * -1 and every id stays an empty string. The connection is closed and disposed before the
 * constructor returns, so the properties never touch the database.
 */
using System;
using System.Data;
using System.Security.Cryptography;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Fendetec.Artwork
{
    public class httpsessionwebmethod : System.Web.UI.Page, IDisposable
    {
        private string str_sessionid = "";
        private string str_userid = "";
        private string str_companyid = "";
        private bool bool_validsession = false;
        private bool IsDisposed = false;

        private string gvar_tenant_id = "";
        private string gvar_tenantdbid = "";

        private int int_session = -1;
        /// <summary>
        /// A null or empty sessionid skips the query, but the connection is still opened and
        /// closed, leaving the object with status -1.
        /// </summary>
        public httpsessionwebmethod(string sessionid, string companyid)
        {

            int_session = -1;
            bool_validsession = false;

            Fendetec.Util.karomidb obj_db = new Fendetec.Util.karomidb(companyid, this.getinstalleddir());
            obj_db.open(obj_db.sessionconn, obj_db.dbtype);

            if ((sessionid != "") && (sessionid != null))
            {

                DataSet obj_dataset = null;

                // Single quotes in the id are doubled so it stays inside one SQL string literal,
                // e.g. O'Brien becomes 'O''Brien'; obj_db.sessiondb is prepended to each table
                // name and obj_db.nolock follows each alias.
                string str_sql = @"select portal_user.user_kid,portal_user.tenant_id,tenant_db.tenantdbid from " + obj_db.sessiondb + @"portal_user portal_user " + obj_db.nolock + @" inner join " + obj_db.sessiondb + @"portal_session portal_session " + obj_db.nolock +
                    @" on portal_session.session_id='" + sessionid.Replace("'", "''") + @"'  and portal_user.user_kid=portal_session.user_kid  " +
                    @"inner join " + obj_db.sessiondb + @"tenant_db tenant_db " + obj_db.nolock + @" on portal_user.tenant_id=tenant_db.tenant_id";

                obj_db.GetDataSet(str_sql, out obj_dataset);

                if (obj_dataset != null)
                {
                    // Only the first row is read; any further matching rows are ignored.
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        str_sessionid = sessionid;
                        str_companyid = companyid;
                        // Column indexes follow the select list: 0 is user_kid, 1 is tenant_id, 2
                        // is tenantdbid.
                        str_userid = obj_dataset.Tables[0].Rows[0][0].ToString();
                        gvar_tenant_id = obj_dataset.Tables[0].Rows[0][1].ToString();
                        gvar_tenantdbid = obj_dataset.Tables[0].Rows[0][2].ToString();
                        bool_validsession = true;
                        int_session = 0;
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();

                }
                obj_dataset = null;


            }

            obj_db.close();
            obj_db.Dispose();
            obj_db = null;
        }

        public bool validsession
        {
            get
            {
                // Reads int_session, not bool_validsession, so it is true only after the
                // constructor matched a row.
                if (int_session == 0)
                    return true;
                else
                    return false;
            }

        }
        public string sessionid
        {
            get
            {
                return str_sessionid;
            }
        }
        public string userid
        {
            get
            {
                return str_userid;
            }
        }
        public string companyid
        {
            get
            {
                return str_companyid;
            }
        }
        /// <summary>
        /// -1 means no match or no session id was given; 0 means a row was found.
        /// </summary>
        public int sessionstatus
        {
            get
            {
                return int_session;
            }

        }

        public string tenantdbid
        {
            get
            {
                return gvar_tenantdbid;
            }
        }

        public string tenantid
        {
            get
            {
                return gvar_tenant_id;
            }
        }


        private string getinstalleddir()
        {

            return Fendetec.Util.glbfunctions.karomienterprisedirectory();

        }


        protected virtual void Dispose(bool disposedStatus)
        {
            // Only a call with true records disposal; the finalizer passes false and changes
            // nothing.
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    this.IsDisposed = true;


                }
            }
        }

        public override void Dispose()
        {
            // Suppressing finalization after the explicit call keeps the finalizer from running
            // Dispose(false) later.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~httpsessionwebmethod()
        {
            this.Dispose(false);
        }
    }
}
