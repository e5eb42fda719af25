/*
 * Reads and writes a user's password history rows in the session database table
 * portal_passhistory, keyed by user kid and an entryid sequence. getnextentry gives the next
 * entryid, add inserts a row stamped with the server time from getdate(), load fetches one entry
 * for the read-only properties, and delete removes all of a user's rows. addresetpwdhistory writes
 * the same columns into portal_passwordhistory instead. db must be assigned first, and each data
 * method returns the db layer's code, or -1 after a logged exception.
 */
#region "using"
using System;
using System.Data;
using Fendetec.Util;
using System.Linq;
#endregion//end using
namespace Fendetec.Security
{
    /// <summary>
    /// This class to set the password history
    /// </summary>
    public class passwordhistory:IDisposable
    {

        private karomidb obj_db;

        /// <summary>
        /// The service variable.
        /// </summary>
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        /// <summary>
        /// Holds the rows from load or the one-row copy from datarow; properties read its first row
        /// by column position.
        /// </summary>
        DataSet obj_dataset;


        /// <summary>
        /// Sets row to dataset
        /// </summary>
        /// <param name="obj_row"></param>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Clone copies only the schema, so the table ends up holding just the imported row.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// Check wheather dataset is empty
        /// </summary>
        /// <returns></returns>
        public bool ifexists
        {
            get
            {
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
       

        /// <summary>
        /// Function to get userkid
        /// </summary>
        /// <returns></returns>
        public string userkid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Function for get password
        /// </summary>
        /// <returns></returns>
        public string password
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
       

        /// <summary>
        /// Function for  to get entry date
        /// </summary>
        /// <returns></returns>
        public string entrydate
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
     
        
        /// <summary>
        /// Fucntion for get entry id
        /// </summary>
        /// <returns></returns>
        public int entryid
        {
            get
            {
                if (ifexists)
                {
                    // Parsed, not read as text, so a null entryid (an empty string after ToString)
                    // throws FormatException.
                    return int.Parse(obj_dataset.Tables[0].Rows[0][3].ToString());
                }
                return 0;
            }
        }

        /// <summary>
        /// Columns selected from the password history
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                // This order fixes the indices 0 to 3 used by userkid, password, entrydate and
                // entryid.
                return "portal_passhistory.user_kid,portal_passhistory.fendetec_password,portal_passhistory.entry_date,portal_passhistory.entryid";
            }
        }


        /// <summary>
        /// Function for load the dataset
        /// </summary>
        /// <param name="str_userkid"></param>
        /// <param name="int_entryid"></param>
        /// <returns></returns>
        public int load(string str_userkid,int int_entryid)
        {
            string strquery = "";
            int intretcode = -1;
            try
            {
                 // Selects one entry of one user; a missing entry leaves an empty table, so
                 // ifexists is false.
                 strquery = "select " + selectedcolumns + " from " + obj_db.sessiondb + "portal_passhistory portal_passhistory " + obj_db.nolock +
                                                                            "where portal_passhistory.user_kid='" + str_userkid.Replace("'","''") + "' and portal_passhistory.entryid=" + int_entryid;


                intretcode = obj_db.GetDataSet(strquery, out obj_dataset);

            }
            catch (Exception e)
            {
                this.db.logerror(e, "Fendetec.Security.passwordhistory.load",strquery);
            }
            return intretcode;
          
        }

/// <summary>
///Function for add
/// </summary>
/// <param name="str_userkid"></param>
/// <param name="str_encryptedpwd"></param>
/// <param name="int_entryid"></param>
/// <returns></returns>
        public int add(string str_userkid, string str_encryptedpwd, int int_entryid)
        {
            string strquery = "";
            int intretcode = -1;
            try 
	        {

                // The password is stored as passed, with its quotes doubled, as a Unicode literal.
                // The entry id is expected from getnextentry so that ids stay unique per user.
                strquery = "Insert into " + obj_db.sessiondb + "portal_passhistory" + obj_db.rowlock + "(user_kid,fendetec_password,entry_date,entryid) " +
                                        "values ('" + str_userkid.Replace("'", "''") + "',N'" + str_encryptedpwd.Replace("'", "''") + "',getdate()," + int_entryid + ")";
                 intretcode = obj_db.Execute(strquery);
	        }
            catch (Exception e)
            {
                this.db.logerror(e, "Fendetec.Security.passwordhistory.add",strquery);
            }
            return intretcode;
        }

        /// <summary>
        /// Function for addresetpwdhistory
        /// </summary>
        /// <param name="str_userkid"></param>
        /// <param name="str_encryptedpwd"></param>
        /// <param name="int_entryid"></param>
        /// <returns></returns>
        public int addresetpwdhistory(string str_userkid, string str_encryptedpwd, int int_entryid)
        {
            string strquery = "";
            int intretcode = -1;
            try
            {
               // Same columns and values as add, but written to the portal_passwordhistory table.
               strquery = "Insert into " + obj_db.sessiondb + "portal_passwordhistory" + obj_db.rowlock + "(user_kid,fendetec_password,entry_date,entryid) " +
                                        "values ('" + str_userkid.Replace("'", "''") + "',N'" + str_encryptedpwd.Replace("'","''") + "',getdate()," + int_entryid + ")";
                intretcode = obj_db.Execute(strquery);
            }
            catch (Exception e)
            {
                this.db.logerror(e, "Fendetec.Security.passwordhistory.addresetpwdhistory",strquery);
            }
            return intretcode;
        }

        /// <summary>
        /// Function for delete
        /// </summary>
        /// <param name="str_userkid"></param>
        /// <returns></returns>
        public int delete(string str_userkid)
        {
            string strquery = "";
            int intretcode = -1;
            try
            {
                // Removes every history row of the user, whatever its entryid.
                strquery = "delete from " + obj_db.sessiondb + "portal_passhistory" + obj_db.rowlock  + "where user_kid='" + str_userkid.Replace("'","''") + "'";
                intretcode = obj_db.Execute(strquery);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Security.passwordhistory.delete",strquery);
            }
            return intretcode;
        }

        /// <summary>
        /// Fucntion for getnextentry
        /// </summary>
        /// <param name="str_userkid"></param>
        /// <param name="int_entryid"></param>
        /// <returns></returns>
        public int getnextentry(string str_userkid, out int int_entryid)
        {
            int_entryid = 0;
            string strquery = "";
            string strid = "";
            int intretcode = -1;
            try
            {
                strquery = "select max(entryid) from " + obj_db.sessiondb + "portal_passhistory" + obj_db.nolock  +
                                               "where user_kid='" + str_userkid.Replace("'","''") + "'";

                // max over no rows yields a null, which does not parse as a number, so a user
                // without history starts at 1. A maximum of 4 gives 5. If the query fails, the
                // entry id stays 0 and the error code is returned.
                intretcode = obj_db.GetSingleValue(strquery, 0, out strid);
                if (intretcode == 0)
                {
                    if (int.TryParse(strid, out int_entryid))
                    {
                        int_entryid = int_entryid + 1;
                    }
                    else
                    {
                        int_entryid = 1;
                    }
                }


            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Security.passwordhistory.getnextentry", strquery);
            }
            return intretcode;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
        private bool IsDisposed;
        /// <summary>
        /// Releases the dataset and drops the connection reference without closing the connection;
        /// the finalizer path does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {

                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }


        ~passwordhistory()
        {
            Dispose(false);
        }
    }
}
