/*
 * Represents one row of the sms_sendhistory table, a record of a sent SMS or MMS. It loads its row
 * by send id or receives a copied row from smssendhistorylist through datarow, then exposes id,
 * number, data and send date by column position. The add overloads insert a history record, with
 * the id either supplied or generated from the logged-in user.
 */
using System;
using System.Data;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Messaging
{
    public class smssendhistory : IDisposable
    {
        private karomidb obj_db;
        /// <summary>
        /// Holds the rows returned by load or the one row from datarow. Every property reads row 0
        /// only.
        /// </summary>
        private DataSet obj_dataset;
        private user obj_user;
        private bool IsDisposed = false;

        public smssendhistory()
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

        /// <summary>
        /// Copies the parent's schema and then the single row, so this record stays readable after
        /// the list disposes the parent dataset.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// False before any load, after Dispose, or when load found no row. Every property then
        /// returns null.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public string id
        {
            get
            {
                if (ifexists)
                {
                    // Positions follow selectedcolumns: 0 sendid, 1 recipientmobileno, 2 data, 3
                    // senddate. Column 4, ismms, is fetched but has no property.
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string recipientmobileno
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string data
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string senddate
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// smssendhistorylist queries with this string too, so changing it moves the column
        /// positions for both classes.
        /// </summary>
        public string selectedcolumns
        {
            get { return "sendid,recipientmobileno,data,senddate,ismms"; }
        }

        public int load(string str_sendid)
        {
            int int_status = -1;
            string str_sql = "";
            try
            {
                // Doubling single quotes keeps an id such as A'1 inside the literal as 'A''1', and
                // a null id becomes an empty string. The result is GetDataSet's status, or -1
                // after a logged exception.
                str_sql = " select " + selectedcolumns + " from " + obj_db.datadb + "sms_sendhistory " + obj_db.nolock + " where sms_sendhistory.sendid = '" + (str_sendid ?? "").Replace("'", "''") + "' ";
                int_status = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.smssendhistory.load", str_sql);
            }
            return int_status;
        }

        public int add(string str_recipientmobileno, string str_data, string str_senddate, int int_ismms, out string str_sendhistoryid)
        {
            int int_status = -1;
            str_sendhistoryid = "";
            try
            {
                // Requires loggedinuser. A null user throws, the error is logged, and the id stays
                // empty with -1 returned.
                str_sendhistoryid = glbfunctions.getuniquenumber(obj_user.user_kid);
                int_status = this.add(str_sendhistoryid, str_recipientmobileno, str_data, str_senddate, int_ismms);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.smssendhistory.add", "");
            }
            return int_status;
        }

        public int add(string str_sendhistoryid, string str_recipientmobileno, string str_data, string str_senddate, int int_ismms)
        {
            int int_status = -1;
            string str_sql = "";
            try
            {
                // Column order here matches selectedcolumns. Data is stored as Unicode through the
                // N prefix. A null recipient or data throws and ends as a logged -1.
                str_sql = "insert into " + obj_db.datadb + "sms_sendhistory " + obj_db.rowlock + "(sendid,recipientmobileno,data,senddate,ismms) values ('" + (str_sendhistoryid ?? "").Replace("'", "''") + "','" + str_recipientmobileno.Replace("'", "''") + "',N'" + str_data.Replace("'", "''") + "','" + (str_senddate ?? "").Replace("'", "''") + "'," + int_ismms + ")";
                int_status = obj_db.Execute(str_sql);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.smssendhistory.Add", str_sql);
            }
            return int_status;
        }

        /// <summary>
        /// Only an explicit Dispose frees the dataset and clears the references. The finalizer path
        /// leaves them alone.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (IsDisposed == false)
            {
                if (disposedStatus == true)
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

        ~smssendhistory()
        {
            Dispose(false);
        }
    }
}
