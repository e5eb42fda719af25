/*
 * Adds rows to msg_email_queue and msg_email_queueattach and reads one queued mail back. add
 * inserts a mail under a fresh id and then calls load, which keeps the row in obj_dataset.
 * addattachment needs that loaded row, because it takes the mail id from its first column. db and
 * loggedinuser must be set first: db supplies the table prefix, lock hints, tenant id and error
 * logging, and the user key seeds each new id. Each call returns -1 after a logged exception.
 */
using System;
using System.Data;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Messaging
{
    /// <summary>
    /// One outgoing mail recorded in msg_email_queue, with its attachments in
    /// msg_email_queueattach (email.sql beside this file creates both). The mail is only recorded
    /// here; delivering it is left to the mail service that reads the queue.
    /// </summary>
    public class email : IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        private DataSet obj_dataset;
        private bool IsDisposed;

        public email()
        {
        }

        public karomidb db { get { return obj_db; } set { obj_db = value; } }
        public user loggedinuser { get { return obj_user; } set { obj_user = value; } }

        /// <summary>
        /// True once load has found the mail; addattachment refuses to run otherwise.
        /// </summary>
        private bool ifexists { get { return obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0; } }

        /// <summary>
        /// Shared by the select in load and the column list of the insert in add, so position 0 is
        /// always mail_id.
        /// </summary>
        private const string selectedcolumns = "mail_id,mail_to,mail_subject,mail_body,mail_from,mail_cc,mail_bcc,mail_xml,added_date,tenant_id";

        public int load(string str_mailid)
        {
            int int_return = -1;
            string str_sql = "";
            try
            {
                str_sql = "select " + selectedcolumns + " from " + obj_db.datadb + "msg_email_queue " + obj_db.nolock + " where mail_id = ?";
                // Each load replaces the held dataset, so a lookup that finds nothing leaves an
                // empty table and ifexists false.
                dbparameters.getdataset(obj_db, str_sql, out obj_dataset, str_mailid);
                // Returns 0 when the row is found and EMAIL_NOT_EXISTS when the query ran but
                // matched nothing.
                int_return = ifexists ? 0 : messagingconstants.EMAIL_NOT_EXISTS;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.email.load", str_sql);
            }
            return int_return;
        }

        /// <summary>
        /// Records a mail under a new id and loads it, so attachments can follow. The xml data is
        /// the event data the mail was resolved from.
        /// </summary>
        public int add(string str_to, string str_subject, string str_body, string str_from, string str_cc, string str_bcc, string str_xmldata, out string str_mailid)
        {
            int int_return = -1;
            string str_sql = "";
            str_mailid = "";
            try
            {
                // The new id goes back through str_mailid even when the insert or the load below
                // fails.
                str_mailid = glbfunctions.getuniquenumber(obj_user.user_kid);
                // There are ten columns but nine marks: added_date is filled by getdate() on the
                // server, and tenant_id takes the last value.
                str_sql = "insert into " + obj_db.datadb + "msg_email_queue " + obj_db.rowlock + " (" + selectedcolumns + ") values (?,?,?,?,?,?,?,?,getdate(),?)";
                dbparameters.execute(obj_db, str_sql, str_mailid, str_to, str_subject, str_body, str_from, str_cc, str_bcc, str_xmldata, obj_db.tenantid);
                // add's result is load's result, so a mail that was inserted but cannot be read
                // back reports EMAIL_NOT_EXISTS.
                int_return = load(str_mailid);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.email.add", str_sql);
            }
            return int_return;
        }

        /// <summary>
        /// Attaches one object (a file is module 2, type 2002) to the loaded mail.
        /// </summary>
        public int addattachment(string str_moduleid, string str_objectid, string str_objecttype, out string str_attachid)
        {
            int int_return = -1;
            string str_sql = "";
            str_attachid = "";
            try
            {
                if (!ifexists)
                {
                    // Returns before any id is made, so str_attachid stays empty.
                    return messagingconstants.EMAIL_NOT_EXISTS;
                }
                str_attachid = glbfunctions.getuniquenumber(obj_user.user_kid);
                str_sql = "insert into " + obj_db.datadb + "msg_email_queueattach " + obj_db.rowlock + " (mail_id,attach_id,module_id,object_id,object_type) values (?,?,?,?,?)";
                // Rows[0][0] is the loaded mail's mail_id, the first column of selectedcolumns.
                int_return = dbparameters.execute(obj_db, str_sql, obj_dataset.Tables[0].Rows[0][0], str_attachid, str_moduleid, str_objectid, str_objecttype);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.email.addattachment", str_sql);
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
                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~email()
        {
            Dispose(false);
        }
    }
}
