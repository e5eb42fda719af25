using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Portal
{
    /// <summary>
    /// The role hierarchy nodes a user has cut or copied in one session, waiting for node.pasteall.
    /// Rows of portal_rolebuffer read by position: 0 buffer_id, 1 session_id, 2 user_kid,
    /// 3 node_id, 4 buffer_action (portalcontants.ROLE_ACTION_COPYPASTE or ROLE_ACTION_CUTPASTE).
    /// </summary>
    public class rolebuffer : IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        private bool IsDisposed = false;

        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }

        /// <summary>
        /// The logged-in user's buffered nodes of the session, in the order they were buffered.
        /// </summary>
        public int getallbuffers(string str_sessionid, out DataSet obj_dataset)
        {
            obj_dataset = null;
            int int_return = -1;
            string str_sql = "";
            try
            {
                str_sql = "select buffer_id,session_id,user_kid,node_id,buffer_action from " + obj_db.datadb + "portal_rolebuffer portal_rolebuffer " + obj_db.nolock
                    + " where session_id=? and user_kid=? and tenant_id=? order by buffer_id";
                int_return = dbparameters.getdataset(obj_db, str_sql, out obj_dataset, str_sessionid, obj_user.user_kid, obj_db.tenantid);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Portal.rolebuffer.getallbuffers", str_sql);
            }
            return int_return;
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~rolebuffer()
        {
            Dispose(false);
        }
    }
}
