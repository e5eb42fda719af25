/*
 * Writes and removes portal_msg_subscribeuser rows. adduser inserts one subscription, making an
 * instance id from the logged-in user's key when none is given, and deletebyobject removes rows by
 * object id. Both pass their values through paramsql.run and return its result. datarow keeps a
 * private one-row copy of a row for the columns named in selectedcolumns.
 */
using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Global
{
    /// <summary>
    /// One subscription (a portal_msg_subscribeuser row): a user or group told of an event of an
    /// object.
    /// </summary>
    public class subscribe : IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        private DataSet obj_dataset;
        private bool IsDisposed;

        public subscribe()
        {
        }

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

        public string selectedcolumns
        {
            // Each column is qualified by the table name, so the names stay unambiguous in a query
            // that joins other tables.
            get { return "portal_msg_subscribeuser.instance_id,portal_msg_subscribeuser.user_group_id,portal_msg_subscribeuser.user_type,portal_msg_subscribeuser.module_id,portal_msg_subscribeuser.object_id,portal_msg_subscribeuser.object_type,portal_msg_subscribeuser.event_id"; }
        }

        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Clone copies only the schema and ImportRow copies the row, so the parent dataset can
            // be disposed once this returns.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// Adds a subscription; an empty instance id gets a new unique one.
        /// </summary>
        public int adduser(string str_usergroupid, string str_usertype, string str_instanceid, string str_moduleid, string str_objectid, string str_objecttype, string str_eventid)
        {
            if (string.IsNullOrEmpty(str_instanceid))
                str_instanceid = glbfunctions.getuniquenumber(obj_user.user_kid);
            // Values follow the column order of the insert, so the instance id goes first even
            // though it is the third parameter.
            return paramsql.run(obj_db, "insert into " + obj_db.datadb + "portal_msg_subscribeuser " + obj_db.rowlock +
                " (instance_id,user_group_id,user_type,module_id,object_id,object_type,event_id) values (?,?,?,?,?,?,?)",
                str_instanceid, str_usergroupid, str_usertype, str_moduleid, str_objectid, str_objecttype, str_eventid);
        }

        /// <summary>
        /// Removes every subscription to an object.
        /// </summary>
        public int deletebyobject(string str_objectid)
        {
            // Only object_id is matched, so rows for every user, event and object type with that
            // id are removed.
            return paramsql.run(obj_db, "delete from " + obj_db.datadb + "portal_msg_subscribeuser " + obj_db.rowlock + " where object_id=?", str_objectid);
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    if (obj_dataset != null)
                        obj_dataset.Dispose();
                    obj_dataset = null;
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

        ~subscribe()
        {
            Dispose(false);
        }
    }
}
