/*
 * Represents one row of sms_sendqueue. An instance is filled either by load, which queries by send
 * id, or by datarow, which copies a row from a list query. The properties read that row by column
 * position, in the order given by selectedcolumns. add inserts a queued message, while
 * movetohistory and movetoerror write the loaded message to the history or error table under a new
 * id and then delete it from the queue. db must be set before any query, and loggedinuser before
 * the calls that generate ids.
 */
using System;
using System.Linq;


namespace Fendetec.Messaging
{
    public class smssendqueue : IDisposable
    {
        private Util.karomidb obj_db;
        /// <summary>
        /// Holds the current message. Every getter reads only Rows[0] of Tables[0].
        /// </summary>
        private System.Data.DataSet obj_dataset;
        private Security.user obj_user;
        private Boolean IsDisposed;

        public smssendqueue()
        {
        }

        // Public properties.
        public Util.karomidb db
        {
            get
            {
                return obj_db;
            }
            set
            {
                obj_db = value;
            }
        }
        public Security.user loggedinuser
        {
            get
            {
                return obj_user;
            }
            set
            {
                obj_user = value;
            }
        }


        
        /// <summary>
        /// Clone copies the parent's schema without rows, and ImportRow adds a copy of the given
        /// row. This instance keeps its own data even after the caller disposes the parent DataSet.
        /// </summary>
        internal void datarow(ref System.Data.DataSet obj_parentdataset, ref System.Data.DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        public Boolean ifexists
        {
            get
            {
                // Guards all row getters: with nothing loaded, the string getters return null and
                // ismms returns 0.
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0) return true;
                return false;
            }
        }


        public String id
        {
            get
            {
                if (ifexists)
                {
                    // Index 0 is sendid in selectedcolumns. Every getter depends on that column
                    // order, so reordering selectedcolumns changes what each property returns.
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                return null;
            }
        }
        public String recipientmobileno
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                return null;
            }
        }
        public String data
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                return null;
            }
        }
        public String senddate
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                return null;
            }
        }
        public int ismms
        {
            get
            {
                if (ifexists)
                {
                    // Parses the text form of the value, so a null or non-numeric ismms column
                    // throws FormatException instead of returning 0.
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][4].ToString());
                }
                return 0;
            }
        }
        /// <summary>
        /// Also used verbatim as the insert column list for sms_sendhistory and sms_senderror, so
        /// those tables must have columns with these names.
        /// </summary>
        public String selectedcolumns
        {
            get
            {
                return "sendid,recipientmobileno,data,senddate,ismms";
            }
        }

        /// <summary>
        /// Replaces any previously held row with the query result. When no row matches, ifexists
        /// becomes false. Returns GetDataSet's status, or -1 if building the query throws, for
        /// example on a null id.
        /// </summary>
        public int load(String str_sendqueueid)
        {
            String str_query1 = "";
            int wl_functionreturn_ = -1;
            try
            {
                str_query1 = "select " + selectedcolumns + " from " + obj_db.datadb + "sms_sendqueue " + obj_db.nolock + " where sendid = '" + str_sendqueueid.Replace("'", "''") + "'";
                wl_functionreturn_ = obj_db.GetDataSet(str_query1, out obj_dataset);
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.smssendqueue.load", str_query1);
            }
            return wl_functionreturn_;
        }

        /// <summary>
        /// Generates the new send id from the logged-in user's user_kid through getuniquenumber.
        /// The id is returned through str_sendqueueid even when the insert itself reports a nonzero
        /// status.
        /// </summary>
        public int add(String str_recipientmobileno, String str_data,int int_ismms, out String str_sendqueueid)
        {
            int wl_functionreturn_ = -1;
            str_sendqueueid = "";
            try
            {
                str_sendqueueid = Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid);
                wl_functionreturn_ = add(str_sendqueueid, str_recipientmobileno, str_data, int_ismms);
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.smssendqueue.add", "");
            }
            return wl_functionreturn_;
        }
        /// <summary>
        /// A null id becomes an empty string, but recipient and data must be non-null because
        /// Replace is called on them; otherwise the exception is logged and -1 returned. Data goes
        /// into an N'' literal, so Unicode text is kept. senddate is the server's getdate(), not a
        /// client value.
        /// </summary>
        public int add(String str_sendqueueid, String str_recipientmobileno, String str_data, int int_ismms)
        {
            int wl_functionreturn_ = -1;
            String str_query1 = "";
            try
            {
                str_query1 = "insert into " + obj_db.datadb + "sms_sendqueue " + obj_db.rowlock + " (sendid,recipientmobileno,data,senddate,ismms) values ('" + (str_sendqueueid ?? "").Replace("'", "''") + "','" + str_recipientmobileno.Replace("'", "''") + "',N'" + str_data.Replace("'", "''") + "',getdate()," + int_ismms + ")";
                wl_functionreturn_ = obj_db.Execute(str_query1);
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.smssendqueue.Add", str_query1);
            }
            return wl_functionreturn_;
        }
        
        /// <summary>
        /// Copies the queued row into sms_sendhistory with an insert-select keyed on the loaded id,
        /// giving it a new id and a fresh senddate. The queue row is deleted only when the insert
        /// returns 0. The result is then the delete's status, and otherwise the insert's status.
        /// </summary>
        public int movetohistory()
        {
            String str_query1 = "";
            String str_sendqueueid = "";
            int wl_functionreturn_ = -1;
            try
            {
                str_sendqueueid = Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid);
                // When nothing is loaded, id is null and the select matches sendid '' instead.
                str_query1 = "insert into " + obj_db.datadb + "sms_sendhistory " + obj_db.rowlock + " (" + selectedcolumns + ") select '" + str_sendqueueid + "',recipientmobileno,data,getdate(),ismms from " + obj_db.datadb + "sms_sendqueue " + obj_db.nolock + " where sendid = '" + (id ?? "").Replace("'", "''") + "'";
                wl_functionreturn_ = obj_db.Execute(str_query1);
                // Deleting only after a successful copy means a failed insert leaves the message
                // queued rather than lost.
                if (wl_functionreturn_ == 0)
                {
                    wl_functionreturn_ = delete();
                }
                else return wl_functionreturn_;
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.smssendqueue.movetohistory", str_query1);
            }
            return wl_functionreturn_;
        }

        /// <summary>
        /// Builds the error row from the loaded values rather than with a select, so a row must be
        /// loaded. With none, recipientmobileno is null, Replace throws, and the logged exception
        /// yields -1. A null str_errordesc fails the same way.
        /// </summary>
        public int movetoerror(int int_errorcode, String str_errordesc)
        {
            String str_query1 = "";
            String str_sendqueueid = "";
            int wl_functionreturn_ = -1;
            try
            {
                str_sendqueueid = Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid);
                str_query1 = "insert into " + obj_db.datadb + "sms_senderror " + obj_db.rowlock + " (" + selectedcolumns + ",errorcode,errordescription) " +
                    " values ('" + str_sendqueueid + "','" + recipientmobileno.Replace("'", "''") + "',N'" + data.Replace("'", "''") + "',getdate()," + ismms + "," + int_errorcode + ",N'" + str_errordesc.Replace("'", "''") + "')";
                wl_functionreturn_ = obj_db.Execute(str_query1);
                if (wl_functionreturn_ == 0)
                {
                    wl_functionreturn_ = delete();
                }
                else return wl_functionreturn_;
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.smssendqueue.movetoerror", str_query1);
            }
            return wl_functionreturn_;
        }

        /// <summary>
        /// Removes the queue row matching the loaded id. It is called only after the copy succeeds.
        /// </summary>
        private int delete()
        {
            String str_query1 = "";
            int wl_functionreturn_ = -1;
            try
            {
                str_query1 = "delete from " + obj_db.datadb + "sms_sendqueue " + obj_db.rowlock + " where sendid = '" + (id ?? "").Replace("'", "''") + "'";
                wl_functionreturn_ = obj_db.Execute(str_query1);
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.smssendqueue.delete", str_query1);
            }
            return wl_functionreturn_;
        }



        /// <summary>
        /// Also disposes the held DataSet. As in the other classes, the finalizer path passes false
        /// and releases nothing.
        /// </summary>
        protected virtual void Dispose(Boolean disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus == true)
                {
                    obj_user = null;
                    obj_db = null;
                    if (obj_dataset != null) obj_dataset.Dispose();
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
        ~smssendqueue()
        {
            Dispose(false);
        }
    }
}
