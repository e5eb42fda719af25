/*
 * A typed collection of smssendqueue items read from sms_sendqueue. getallitems reads all queued
 * rows, limited to a senddate range only when both fromdate and todate are set. Each row becomes
 * its own smssendqueue that shares this list's db and user. The overload with an out DataSet
 * returns the raw result instead, and the parameterless one turns it into items and then disposes
 * it. db must be set before loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Fendetec.Messaging
{
    public class smssendqueuelist : System.Collections.CollectionBase, IDisposable
    {
        private Util.karomidb obj_db;
        private Security.user obj_user;
        private Boolean IsDisposed;
        /// <summary>
        /// The dates are embedded as string literals and compared by the database. A range applies
        /// only when both are non-empty.
        /// </summary>
        private String str_fromdate = "", str_todate = "";
        public smssendqueuelist()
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
        public String fromdate
        {
            set
            {
                str_fromdate = value;
            }
        }
        public String todate
        {
            set
            {
                str_todate = value;
            }
        }





        /// <summary>
        /// Returns the index at which the item was stored.
        /// </summary>
        public int Add(smssendqueue item)
        {
            return List.Add(item);
        }

        public void Remove(smssendqueue item)
        {
            List.Remove(item);
        }

        public Boolean Contains(smssendqueue item)
        {
            return List.Contains(item);
        }
        public int IndexOf(smssendqueue item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(smssendqueue[] array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// The getter casts, so any object placed through items that is not a smssendqueue makes it
        /// throw InvalidCastException.
        /// </summary>
        public smssendqueue this[int index]
        {
            get
            {
                return (smssendqueue)List[index];
            }
            set
            {
                List[index] = value;
            }
        }
        public System.Collections.ICollection items
        {
            get
            {
                return List;
            }
        }



        /// <summary>
        /// Appends to the existing items without clearing them, so a second call adds every row
        /// again. datarow gives each item its own copy of its row, which lets the shared DataSet be
        /// disposed at the end. Returns the query status.
        /// </summary>
        public int getallitems()
        {
            int wl_functionreturn_ = -1;
            System.Data.DataSet obj_dataset = null;
            wl_functionreturn_ = getallitems(out obj_dataset);
            if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
            {
                for (int wl_index = 0; wl_index < obj_dataset.Tables[0].Rows.Count; wl_index++)
                {
                    System.Data.DataRow obj_row = obj_dataset.Tables[0].Rows[wl_index];
                    smssendqueue obj_smssendqueue = new smssendqueue();
                    obj_smssendqueue.db = obj_db;
                    obj_smssendqueue.loggedinuser = obj_user;
                    obj_smssendqueue.datarow(ref obj_dataset, ref obj_row);
                    this.Add(obj_smssendqueue);
                    obj_smssendqueue = null;
                    obj_row = null;
                }
            }
            if (obj_dataset != null) obj_dataset.Dispose();
            obj_dataset = null;
            return wl_functionreturn_;
        }
        /// <summary>
        /// A temporary smssendqueue is created only to read selectedcolumns, so the list query and
        /// the item getters use the same column order. The caller owns and must dispose the
        /// returned DataSet.
        /// </summary>
        public int getallitems(out System.Data.DataSet obj_dataset)
        {
            obj_dataset = null;
            String str_query1 = "";
            String str_whr = "";
            int wl_functionreturn_ = -1;
            try
            {
                str_whr = getwhere();
                smssendqueue obj_smssendqueue = new smssendqueue();
                obj_smssendqueue.db = obj_db;
                str_query1 = "select " + obj_smssendqueue.selectedcolumns + " from " + obj_db.datadb + "sms_sendqueue " + obj_db.nolock + str_whr;
                obj_smssendqueue.Dispose();
                obj_smssendqueue = null;
                wl_functionreturn_ = obj_db.GetDataSet(str_query1, out obj_dataset);
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.smssendqueuelist.getallitems", str_query1);
            }
            return wl_functionreturn_;
        }
        /// <summary>
        /// Example: fromdate A and todate B give " where senddate between 'A' and 'B'", which
        /// includes both ends. If either value is empty, the result is "" and every queued row is
        /// read.
        /// </summary>
        private String getwhere()
        {
            String str_query1 = "";
            try
            {
                if (str_fromdate != "" && str_fromdate != null && str_todate != "" && str_todate != null)
                {
                    str_query1 = " where senddate between '" + str_fromdate.Replace("'", "''") + "' and '" + str_todate.Replace("'", "''") + "'";
                }
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.smssendqueuelist.getallitems", "");
            }
            return str_query1;
        }

        /// <summary>
        /// Walks from the last index to the first, so each removal leaves the indexes still to be
        /// visited unchanged.
        /// </summary>
        private void disposechilds()
        {
            if ((List.Count > 0))
            {
                for (int wl_index = List.Count - 1; wl_index >= 0; wl_index += -1)
                {
                    List.Remove(List[wl_index]);
                }
            }
        }
        protected virtual void Dispose(Boolean disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus == true)
                {
                    disposechilds();
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// disposechilds runs here and again inside Dispose(true); the second call finds the list
        /// empty and does nothing.
        /// </summary>
        public void Dispose()
        {
            disposechilds();
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~smssendqueuelist()
        {
            Dispose(false);
        }
    }
}
