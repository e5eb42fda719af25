/*
 * Keeps one user's artwork link settings. load first adds default settings rows for users of the
 * current tenant who have none, then reads the requested user's row into a private DataSet, which
 * the accessors read by column position. add writes a single row with values given by the caller.
 * db must be set before load or add, since both build their SQL from its database prefixes, lock
 * hints and tenant id. The accessors return null until a load has found a row.
 */
using System;
using System.Web;

using System.Data;


namespace Fendetec.Artwork
{
    public class usersettings
    {

        /// <summary>
        /// Supplies the database prefixes, lock hints, tenant id, execution and error logging used
        /// by every query here; it is set from outside through db.
        /// </summary>
        public Fendetec.Util.karomidb obj_db = null;
        private DataSet obj_dataset = null;

        private Fendetec.Util.language obj_language = null;
        private Fendetec.Security.user obj_user = null;

        private bool IsDisposed = false;
        private bool initialisation = false;


        public usersettings()
        {
        }
        public Fendetec.Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }


        public bool ifexists
        {
            get
            {
                // True only after a load whose select returned at least one row; every accessor
                // below checks it first, so they return null rather than throwing when nothing is
                // loaded.
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                    return true;
                else
                    return false;
            }
        }
        public string userkid
        {
            get
            {
                // Column indexes follow the order in selectedcolumns: 0 userkid, 1 link_valid, 2
                // link_expiry, 3 tenant_id; reordering that list changes what each accessor
                // returns.
                if (ifexists == true)
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                else
                    return null;
            }
        }
        public string linkValid
        {
            get
            {
                if (ifexists == true)
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                else
                    return null;
            }
        }
        public string tenantid
        {
            get
            {
                if (ifexists == true)
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                else
                    return null;
            }
        }
        public string linkExpiry
        {
            get
            {
                if (ifexists == true)
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                else
                    return null;
            }
        }



        public string selectedcolumns
        {
            get
            {
                return @"artwork_usersetting.userkid,artwork_usersetting.link_valid,artwork_usersetting.link_expiry,artwork_usersetting.tenant_id";
            }
        }


        public int load(string str_userkid)
        {

            // Initialisation.
            string str_sql = "";
            int int_errNum = -1;

            // Begin already!
            try
            {
                // Before reading, every portal_user of the current tenant with no
                // artwork_usersetting row and a kusertype other than 5 gets a row with link_valid
                // 3 and link_expiry 0. The select that follows therefore finds a row for such
                // users even if add was never called.
                str_sql = "insert into " + obj_db.datadb + "  artwork_usersetting " + obj_db.rowlock + " select user_kid,3,0,tenant_id from " + obj_db.sessiondb + " portal_user portal_user " + obj_db.nolock + " where tenant_id='" + obj_db.tenantid + "' and user_kid not in(select userkid from artwork_usersetting) and kusertype!=5";

                int_errNum = obj_db.Execute(str_sql);

                // A nonzero code from the insert is returned at once without running the select,
                // leaving any earlier loaded row in place. Otherwise the select doubles single
                // quotes in the user id, so ab'c is matched as 'ab''c'.
                if (int_errNum == 0)
                {

                    // Begin sql.
                    str_sql = "select " + selectedcolumns +
                        " from " + obj_db.sessiondb + "artwork_usersetting artwork_usersetting" + obj_db.nolock +
                        "where artwork_usersetting.userkid = '" + str_userkid.Replace("'", "''") + "'";



                    // Fill.
                    int_errNum = obj_db.GetDataSet(str_sql, out obj_dataset);

                }
                else
                    return int_errNum;
            }
            catch (Exception e)
            {
                // Process Error.
                obj_db.logerror(e, "Karomiartwork.usersetting.load", str_sql);
            }
            // Returns the code of the last database call, 0 meaning success; after an exception it
            // returns the last code assigned, which is -1 if no call had returned yet.
            return int_errNum;
        }

        public int add(string str_userkid, int int_linkvalid, int int_linkexpiry)
        {

            // Initialisation 
            string str_sql = "";
            int int_err = -1;

            // Start
            try
            {

                // tenant_id comes from db.tenantid, not from a parameter; both strings have single
                // quotes doubled, and the two integers are written as decimal text.
                str_sql = "insert into " + obj_db.sessiondb + "artwork_usersetting" + obj_db.rowlock +
                    "(userkid,link_valid,link_expiry,tenant_id) " +
                    "values('" + str_userkid.Replace("'", "''") + "'," + int_linkvalid + "," + int_linkexpiry + ",'" + obj_db.tenantid.Replace("'", "''") + "')";


                // Fill.
                int_err = obj_db.Execute(str_sql);
            }
            catch (Exception e)
            {
                // Process error.
                obj_db.logerror(e, "Karomiartwork.usersetting.add", str_sql);
            }

            return int_err;

        }


        /// <summary>
        /// Passing false, as the finalizer does, does nothing, since all cleanup sits under
        /// disposedStatus. The DataSet is disposed and the db reference dropped, but the db object
        /// itself is not disposed here.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    // Adding this bool because if class was initalized in constructor
                    // we need to avoid deletion of critical data
                    // like navigation, language objects.
                    if (initialisation)
                    {
                        if (obj_language != null)
                        {
                            obj_language.Dispose();
                            obj_language = null;
                        }
                    }
                    if (obj_dataset != null)
                        obj_dataset.Dispose();
                    obj_dataset = null;
                    obj_db = null;
                    this.IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~usersettings()
        {
            this.Dispose(false);
        }
    }
}
