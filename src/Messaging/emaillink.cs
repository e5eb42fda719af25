#region

using System;
using System.Data;
using Fendetec.Util;
#endregion

namespace Fendetec.Messaging
{
    /// <summary>
    /// Summary description for EmailLink.
    /// </summary>
    public class emaillink : System.IDisposable
    {


        #region member variables

        /// <summary>
        /// Wraps one portal_email_links row held in obj_dataset, filled either by load or by
        /// datarow from a list query. The getters read it by column position, so their indexes must
        /// follow selectedcolumns.
        /// </summary>
        private Fendetec.Util.karomidb obj_db;
        private Fendetec.Security.user obj_loggedinuser;
        private DataSet obj_dataset;
        private bool IsDisposed;

        #endregion

        #region constructor

        public emaillink()
        {
        }

        #endregion

        #region properties

        public Fendetec.Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }
        public Fendetec.Security.user loggedinuser
        {
            get { return obj_loggedinuser; }
            set { obj_loggedinuser = value; }
        }
        /// <summary>
        /// Clone copies only the schema, and ImportRow then adds this one row. The item therefore
        /// keeps its own one-row table even after the parent data set is disposed.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        public bool ifexists
        {
            // False before any load, after a load that matched no id, or after a failed query.
            // Every getter then returns null.
            get { if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0) { return true; } return false; }
        }
        /// <summary>
        /// gets the value of Link_Id
        /// </summary>
        /// field name: Link_Id
        /// field type: uniqueidentifier				
        public string id
        {
            get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][0].ToString(); } return null; }
        }

        /// <summary>
        /// gets the value of Link_UserId
        /// </summary>
        /// field name: Link_UserId
        /// field type: uniqueidentifier				
        public string link_userid
        {
            get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][1].ToString(); } return null; }
        }

        /// <summary>
        /// gets the value of Link_url
        /// </summary>
        /// field name: Link_url
        /// field type: nvarchar(200)				
        public string link_url
        {
            get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][2].ToString(); } return null; }
        }

        /// <summary>
        /// gets the value of ExpiryDate
        /// </summary>
        /// field name: ExpiryDate
        /// field type: datetime				
        public string expirydate
        {
            get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][3].ToString(); } return null; }
        }

        /// <summary>
        /// gets the value of CreatedDate
        /// </summary>
        /// field name: CreatedDate
        /// field type: datetime				
        public string createddate
        {
            get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][4].ToString(); } return null; }
        }

        /// <summary>
        /// returns all column names used in this table, comma seperated
        /// </summary>
        /// <returns></returns>
        public string selectedcolumns
        {
            // The order fixes the positions read by the getters: link_id is 0, link_userid 1,
            // link_url 2, expirydate 3 and createddate 4.
            get { return "link_id" + ",link_userid" + ",link_url" + ",expirydate" + ",createddate"; }
        }       

        #endregion

        #region methods

        /// <summary>
        /// Loads a link based on ID.
        /// </summary>
        /// <param name="str_linkid">Identifier of the Link.</param>
        /// <returns>Returns 0 if successfull, -1 if error.</returns>
        public int load(string str_linkid)
        {
            string str_sql = "";
            int returnvalue = -1;
            try
            {
                // A null id throws here. The exception is logged and -1 is returned, with
                // obj_dataset unchanged.
                str_sql = "select " + selectedcolumns + " from " + obj_db.datadb + "portal_email_links portal_email_links" +
                obj_db.nolock + " where " + "portal_email_links.link_id = '" + str_linkid.Replace("'", "''") + "'";

                returnvalue = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.emaillink.load", str_sql);
            }

            return returnvalue;
        }

        /// <summary>
        ///  Adds a link.
        /// </summary>
        /// <returns>Returns 0 if successfull, -1 if error.</returns>
        public int add(string str_linkuserid, string str_linkurl, string str_linkid)
        {
            string str_sql = "";
            int intreturnvalue = -1;
            try
            {
                // Only the id, user id and url are written; expirydate and createddate are not set
                // by this insert. The N prefix keeps the url a Unicode literal.
                str_sql = "insert into " + obj_db.datadb + "portal_email_links " + obj_db.rowlock + "" +
                " (link_id" + ",link_userid" + ",link_url" + ") values ('" + str_linkid.Replace("'", "''") + "'" + ",'" + str_linkuserid.Replace("'", "''") + "'" +
                ",N'" + str_linkurl.Replace("'", "''") + "'" + ")";

                intreturnvalue = obj_db.Execute(str_sql);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.emaillink.add", str_sql);
                intreturnvalue = -1;
            }
            return intreturnvalue;
        }

        ///<summary>
        ///deletes the current record 
        ///</summary>
        ///<returns></returns>
        public int delete()
        {
            string str_sql = "";
            int returnvalue = -1;
            try
            {
                // With no loaded record, nothing is deleted and -1 is returned. After a delete the
                // row stays in obj_dataset, so ifexists and the getters still report it.
                if (ifexists)
                {
                    str_sql = "Delete from " + obj_db.datadb + "" + "portal_email_links " + obj_db.rowlock + " where " +
                    " link_id='" + id.Replace("'", "''") + "'";

                    returnvalue = obj_db.Execute(str_sql);
                    if (returnvalue != 0) { return returnvalue; }

                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.emaillink.delete", str_sql);
                returnvalue = -1;
            }

            return returnvalue;

        }

        #endregion

        #region iDisposable Members

        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_loggedinuser = null;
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
        ~emaillink()
        {
            Dispose(false);
        }
        #endregion
    }
}
