/*
 * Represents one row of the sms_senderror table, a record of an SMS or MMS send that failed with
 * an error code. An instance either loads its row by send id through the database object or
 * receives a copied row from a list via datarow. The typed properties then read that single row by
 * column position. The add overloads insert a new error record, either with a given send id or one
 * generated from the logged-in user.
 */
using System;
using System.Data;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Messaging
{
    public class smssenderror : IDisposable
    {
        private karomidb obj_db;
        /// <summary>
        /// Holds the rows returned by load or the single row given to datarow. Every property reads
        /// row 0 only.
        /// </summary>
        private DataSet obj_dataset;
        private user obj_user;
        private bool IsDisposed = false;

        public smssenderror()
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
        /// Clones only the parent's schema and imports the one row into it. This object therefore
        /// keeps its own copy, and the parent dataset can be disposed afterwards.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// False before any load, after Dispose, or when load found no row. The typed properties
        /// then return null, or 0 for errorcode.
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
                    // Columns are read by position in selectedcolumns order: 0 sendid, 1
                    // recipientmobileno, 2 data, 3 errorcode, 4 errordescription, 5 senddate, 6
                    // ismms. Reordering that list changes what every property returns.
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

        public int errorcode
        {
            get
            {
                if (ifexists)
                {
                    // A null database value converts to an empty string, which int.Parse rejects
                    // with a FormatException.
                    return int.Parse(obj_dataset.Tables[0].Rows[0][3].ToString());
                }
                else
                {
                    return 0;
                }
            }
        }

        public string errordescription
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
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
                    return obj_dataset.Tables[0].Rows[0][5].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string ismms
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][6].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The list class builds its query from this same string, so both read columns in the same
        /// order.
        /// </summary>
        public string selectedcolumns
        {
            get { return "sendid,recipientmobileno,data,errorcode,errordescription,senddate,ismms"; }
        }

        public int load(string str_sendid)
        {
            int int_status = -1;
            string str_sql = "";
            try
            {
                // Single quotes are doubled, so O'Brien becomes 'O''Brien' inside the literal, and
                // a null id is treated as empty. The result is GetDataSet's status, or -1 when an
                // exception is caught.
                str_sql = "select " + selectedcolumns + " from " + obj_db.datadb + "sms_senderror " + obj_db.nolock + " where sms_senderror.sendid = '" + (str_sendid ?? "").Replace("'", "''") + "' ";
                int_status = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.smssenderror.load", str_sql);
            }
            return int_status;
        }

        public int add(string str_recipientmobileno, string str_data, string str_errordecription,int int_errorcode, int int_ismms, string str_senddate, out string str_sendid)
        {
            str_sendid = "";
            int int_status = -1;
            try
            {
                // Requires loggedinuser. With a null user the call throws, the error is logged,
                // str_sendid stays empty and -1 is returned.
                str_sendid = glbfunctions.getuniquenumber(obj_user.user_kid);
                int_status = this.add(str_sendid, str_recipientmobileno, str_data, str_errordecription, int_errorcode, int_ismms, str_senddate);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.smssenderror.add", "");
            }
            return int_status;
        }

        public int add(string str_sendid, string str_recipientmobileno, string str_data,string str_errordecription, int int_errorcode, int int_ismms, string str_senddate)
        {
            string str_sql = "";
            int int_status = -1;
            try
            {
                // The insert lists senddate before errorcode, unlike selectedcolumns, and the
                // values follow this insert order. Data and description carry an N prefix for
                // Unicode. Recipient, data and description are not null-guarded, so a null one
                // throws and ends as a logged -1.
                str_sql = "insert into " + obj_db.datadb + "sms_senderror" + obj_db.rowlock + "(sendid,recipientmobileno,data,senddate,errorcode,errordescription,ismms) values ('" + (str_sendid ?? "").Replace("'", "''") + "','" + str_recipientmobileno.Replace("'", "''") + "',N'" + str_data.Replace("'", "''") + "','" + (str_senddate ?? "").Replace("'", "''") + "'," + int_errorcode + ",N'" + str_errordecription.Replace("'", "''") + "'," + int_ismms + ")";
                int_status = obj_db.Execute(str_sql);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.smssenderror.Add", str_sql);
            }
            return int_status;
        }

        /// <summary>
        /// The dataset is disposed only on an explicit Dispose; db and user are just dereferenced.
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

        ~smssenderror()
        {
            Dispose(false);
        }
    }
}
