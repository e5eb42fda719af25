/*
 * Holds a list of user objects loaded from the portal_user table, scoped to the tenant of the db
 * object. Each fetch has two overloads: the one with an out DataSet builds and runs the SQL and
 * hands the DataSet to the caller, and the one without it calls that overload, turns each row into
 * a user that shares this list's db, and appends it. The db property must be set before any fetch,
 * since every query reads its session prefix, lock hint and tenant id. Fetches never clear the
 * list, so calling them again adds the same users a second time. Dispose empties the list and
 * drops the db and logged-in user references.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Fendetec.Util;

namespace Fendetec.Security
{
    	/// <summary>
	/// Summary description for userslist.
	/// </summary>
    public class userlist:System.Collections.CollectionBase, IDisposable
    {
        /// <summary>
        /// Used to build and run every query, and given to each user created from a row.
        /// </summary>
        private karomidb obj_db;
        /// <summary>
        /// db property
        /// </summary>
        public karomidb db
        {
            set { obj_db = value; }
            get {return obj_db;}
        }

        /// <summary>
        /// Only stored and returned here; none of the queries read it, and Dispose sets it to null.
        /// </summary>
        private user obj_user;
        /// <summary>
        /// loggedinuser property
        /// </summary>
        public user loggedinuser
        {
            set { obj_user = value; }
            get { return obj_user; }
        }

        /// <summary>
        /// Write-only; only getitems(string, out DataSet) reads it, adding a user_kid filter when
        /// it is neither null nor empty.
        /// </summary>
        private string str_userkid;
        /// <summary>
        /// userkid property
        /// </summary>
        public string userkid
        {
            set { str_userkid = value; }
        }

    public userlist()
    {
    }
        /// <summary>
        /// Returns the index the item got in the underlying CollectionBase list.
        /// </summary>
        public int Add(user item)
        {
            return List.Add(item);
        }

        public void Remove(user item)
        {
            List.Remove(item);
	    }
        public bool Contains(user item)
        {
            return List.Contains(item);
        }

        public int IndexOf(user item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(user[] array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// The getter casts the stored object back to user.
        /// </summary>
        public user this[int index]
        {
            get { return (user)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Returns the collection's own List, so changes made through it change this collection.
        /// </summary>
        public System.Collections.ICollection items
        {
            get { return List; }
        }

        
        /// <summary>
        /// Runs getitems(string, out DataSet) and converts its rows. A nonzero code from the query
        /// is returned at once, with the list unchanged. Exceptions raised while building users are
        /// logged and swallowed; users added before the failure stay in the list, and the query's
        /// code is still returned.
        /// </summary>
        public int getitems(string str_search)
        {
            int int_return = -1;
            DataSet obj_ds = null;
            try
            {
                // The early return below still passes through finally, which disposes any DataSet
                // that came back.
                int_return = getitems(str_search, out obj_ds);
                if (int_return != 0)
                {
                    return int_return;
                }
                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        for (int int_user = 0; int_user < obj_ds.Tables[0].Rows.Count; int_user++)
                        {
                            user obj_user = new user();
                            DataRow obj_row = obj_ds.Tables[0].Rows[int_user];
                            // Set before datarow so the new user works against the same db as this
                            // list.
                            obj_user.db = this.obj_db;
                            // Fills the user's fields from this row of the first table.
                            obj_user.datarow(ref obj_ds, ref obj_row);
                            Add(obj_user);
                            obj_row = null;
                            obj_user = null;
                        }
                    }
                    // Disposed and nulled here, so the finally block finds nothing left to
                    // dispose.
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            catch (Exception e)
            {
                // Logged with errorlogger, unlike the other fetches, which log through
                // obj_db.logerror.
                errorlogger.logerror(e);
            }
            finally
            {
                if (obj_ds != null)
                {
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            return int_return;

        }

        /// <summary>
        /// An empty search returns every user of the tenant, whatever their activation state. A
        /// non-empty search returns only activated users whose last name contains the text
        /// anywhere. A null search reaches Replace and throws; the catch logs it and -1 is
        /// returned. The caller owns the DataSet and must dispose it.
        /// </summary>
        public int getitems(string str_search, out DataSet obj_dataset)
        {
            string str_sql;
            string str_condition = "";
            int int_return = -1;
            obj_dataset = null;
            try
            {
                if (str_search != "")
                {
                    // Single quotes are doubled, so a search of O'Neil becomes like '%O''Neil%'.
                    str_condition = " and user_isactivated=1 and (user_lastname like '%" + str_search.Replace("'", "''") + "%')";
                }

                // sessiondb is put in front of the table name and nolock after it, both as raw
                // text from db; tenant_id limits rows to the current tenant.
                str_sql = "select user_id_fendetec,user_id_nt,user_firstname,user_lastname,user_isactivated,user_kid,kusertype,user_mailid from "+obj_db.sessiondb+"portal_user "+obj_db.nolock+" where tenant_id='"+obj_db.tenantid+"' " + str_condition;
                // Both branches add the same user_kid clause, so the search text does not change
                // this filter.
                if (str_userkid != null && str_userkid != "")
                {
                    if (str_search != "")
                    {
                        str_sql = str_sql + " and user_kid='" + str_userkid.Replace("'", "''") + "'";
                    }
                    else
                    {
                        str_sql = str_sql + " and user_kid='" + str_userkid.Replace("'", "''") + "'";
                    }
                }
                // The sort is applied last, after every filter has been added.
                str_sql += " order by user_lastname";
                // Returns the code from GetDataSet; -1 remains only when an exception occurs
                // first.
                int_return = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception Exp)
            {
                errorlogger.logerror(Exp);
            }
            return int_return;
        }

        /// <summary>
        /// Same fill pattern as getitems(string), for activated users; exceptions are logged with
        /// this method's name and an empty SQL string.
        /// </summary>
        public int getactivatedusers(string str_value)
        {
            int int_return = -1;
            DataSet obj_ds = null;
            try
            {
                int_return = getactivatedusers(str_value, out obj_ds);
                if (int_return != 0)
                {
                    return int_return;
                }
                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        for (int int_user = 0; int_user < obj_ds.Tables[0].Rows.Count; int_user++)
                        {
                            user obj_user = new user();
                            DataRow obj_row = obj_ds.Tables[0].Rows[int_user];
                            obj_user.db = this.obj_db;
                            obj_user.datarow(ref obj_ds, ref obj_row);
                            Add(obj_user);
                            obj_row = null;
                            obj_user = null;
                        }
                    }
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Security.userlist.getactivatedusers()", "");
            }
            finally
            {
                if (obj_ds != null)
                {
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            return int_return;

        }

        /// <summary>
        /// Returns users with user_isactivated = 1. A non-empty value adds a case-insensitive
        /// prefix match on last name, so "  smi " is trimmed and upper-cased to like 'SMI%'. A null
        /// or empty value applies only the activation filter.
        /// </summary>
        public int getactivatedusers(string str_value, out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = "";
            string str_condition = "";
            string str_fields = "";
            int int_return = -1;
            try
            {

                 // alphabets is the first letter of the last name. The user_id_fendetec column is
                 // filled from user_mailid, so readers of that name get the mail id.
                 str_fields = " substring(portal_user.user_lastname,1,1) alphabets,user_mailid as user_id_fendetec,user_id_nt,user_firstname,user_lastname,user_isactivated,user_kid,kusertype,user_mailid";

                // The table is aliased as portal_user so the column names qualified with
                // portal_user still resolve after the sessiondb prefix.
                str_sql = "SELECT " + str_fields + " FROM " +obj_db.sessiondb + "portal_user portal_user "+obj_db.nolock+" where tenant_id='"+obj_db.tenantid+"' " ;
                if (str_value != "" && str_value != null)
                {
                    str_value = str_value.Trim();
                    // This is a prefix match on the upper-cased last name, unlike the contains
                    // match used in getitems.
                    str_condition = " and (upper(user_lastname) like '" + str_value.ToUpper().Replace("'", "''") + "%') and  (portal_user.user_isactivated = " + 1 + " )";
                }
                else
                {
                    str_condition = " and (portal_user.user_isactivated = " + 1 + ")";
                }
                // Sorting on upper(user_lastname) keeps the order the same whatever the case of
                // the stored names.
                str_sql = str_sql + str_condition + " order by upper(portal_user.user_lastname)";

                int_return = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception Exp)
            {
                // Logs the SQL text as well, which is empty if the failure came before it was
                // built.
                obj_db.logerror(Exp, "Fendetec.Security.userlist.getactivatedusers(out obj_dataset)", str_sql);
            }
            return int_return;
        }

        /// <summary>
        /// Same fill pattern as getactivatedusers(string), calling the deactivated overload.
        /// </summary>
        public int getdeactivatedusers(string str_value)
        {
            int int_return = -1;
            DataSet obj_ds = null;
            try
            {
                int_return = getdeactivatedusers(str_value, out obj_ds);
                if (int_return != 0)
                {
                    return int_return;
                }
                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        for (int int_user = 0; int_user < obj_ds.Tables[0].Rows.Count; int_user++)
                        {
                            user obj_user = new user();
                            DataRow obj_row = obj_ds.Tables[0].Rows[int_user];
                            obj_user.db = this.obj_db;
                            obj_user.datarow(ref obj_ds, ref obj_row);
                            Add(obj_user);
                            obj_row = null;
                            obj_user = null;
                        }
                    }
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Security.userlist.getdeactivatedusers()", "");
            }
            finally
            {
                if (obj_ds != null)
                {
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            return int_return;

        }

        /// <summary>
        /// Same query shape as the activated overload, but selects user_isactivated = 2 instead of
        /// 1.
        /// </summary>
        public int getdeactivatedusers(string str_value, out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = "";
            string str_condition = "";
            string str_fields = "";
            int int_return = -1;
            try
            {

                // Like the activated overload, user_id_fendetec is filled from user_mailid, here
                // with the alias written in quotes.
                str_fields = " substring(portal_user.user_lastname,1,1) alphabets,user_mailid as 'user_id_fendetec',user_id_nt,user_firstname,user_lastname,user_isactivated,user_kid,kusertype,user_mailid";

                str_sql = "SELECT " + str_fields + " FROM " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " where tenant_id='"+obj_db.tenantid+"'";
                if (str_value != "" && str_value != null)
                {
                    str_value = str_value.Trim();
                    str_condition = " and (upper(user_lastname) like '" + str_value.ToUpper().Replace("'", "''") + "%') and  (portal_user.user_isactivated = " + 2 + ")";
                }
                else
                {
                    str_condition = " and (portal_user.user_isactivated = " + 2 + ")";
                }
                str_sql = str_sql + str_condition + " order by upper(portal_user.user_lastname)";

                int_return = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception Exp)
            {
                obj_db.logerror(Exp, "Fendetec.Security.userlist.getdeactivatedusers(out obj_dataset)", str_sql);
            }
            return int_return;
        }


        /// <summary>
        /// Same fill pattern, calling the locked-user overload.
        /// </summary>
        public int getunlockusers(string str_value)
        {
            int int_return = -1;

            DataSet obj_ds = null;
            try
            {
                int_return = getunlockusers(str_value, out obj_ds);
                if (int_return != 0)
                {
                    return int_return;
                }
                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        for (int int_user = 0; int_user < obj_ds.Tables[0].Rows.Count; int_user++)
                        {
                            user obj_user = new user();
                            DataRow obj_row = obj_ds.Tables[0].Rows[int_user];
                            obj_user.db = this.obj_db;
                            obj_user.datarow(ref obj_ds, ref obj_row);
                            Add(obj_user);
                            obj_row = null;
                            obj_user = null;
                        }
                    }
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Security.userlist.getunlockusers()", "");
            }
            finally
            {
                if (obj_ds != null)
                {
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            return int_return;

        }

        /// <summary>
        /// Filters on user_locked = 3 instead of on user_isactivated, so locked users are returned
        /// whatever their activation state.
        /// </summary>
        public int getunlockusers(string str_value, out DataSet obj_ds)
        {
            obj_ds = null;

            string str_sql = "";
            string str_condition = "";
            string str_fields = "";
            int int_return = -1;
            try
            {

                str_fields = " substring(portal_user.user_lastname,1,1) alphabets,user_mailid as 'user_id_fendetec',user_id_nt,user_firstname,user_lastname,user_isactivated,user_kid,kusertype,user_mailid";

                str_sql = "SELECT " + str_fields + " FROM " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " where tenant_id='"+obj_db.tenantid+"' ";
                if (str_value != "" && str_value != null)
                {
                    str_value = str_value.Trim();
                    // As in the other two overloads, the trimmed value becomes an upper-case
                    // prefix pattern, with quotes doubled.
                    str_condition = " and (upper(user_lastname) like '" + str_value.ToUpper().Replace("'", "''") + "%') and  (portal_user.user_locked = " + 3 + ")";
                }
                else
                {
                    str_condition = " and (portal_user.user_locked = " + 3 + ")";
                }
                str_sql = str_sql + str_condition + " order by upper(portal_user.user_lastname)";


                int_return = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception Exp)
            {
                obj_db.logerror(Exp, "Fendetec.Security.userlist.getunlockusers(out obj_dataset)", str_sql);
            }
            return int_return;
        }

    #region IDisposable Members

        //Implementation of IDisposable

        bool IsDisposed =false;

        /// <summary>
        /// Releases all resource used by this object.
        /// </summary>
        public void Dispose()
        {
            // Dispose of all managed resources
            Dispose(true);

            // Ask the system not to call the destructor
            // because it's not needed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Walks from the last index down to 0 so each removal leaves the lower indexes in place.
        /// It only removes the users from the list and does not call Dispose on them.
        /// </summary>
        private void disposechilds()
        {
            if (List.Count > 0)
            {
                for (int i = List.Count - 1; i >= 0; i--)
                {
                    List.Remove(List[i]);
                }
            }
        }

        /// <summary>
        /// All the work is in the true branch: it empties the list and drops the references. A call
        /// with false does nothing, and IsDisposed is set only on the true path, so a second
        /// explicit Dispose does no further work.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            // Be careful not to try to dispose this
            // object twice if the client calls Dispose
            // explicitly and then the Garbage Collector
            // kicks in and calls Dispose again.
            if (!this.IsDisposed)
            {
                // First, check the value if the disposeStatus
                // variable. If it is true, the client explcitly called
                // Dispose() so it is safe to dispose of both
                // managed and unmanaged resources.
                if (disposedStatus)
                {
                    // Release all managed resources by calling the
                    // Dispose method on each and every object
                    disposechilds();
                    // Only the reference is dropped; the user object itself is left alone.
                    obj_user = null;
                    // The db given through the property is not disposed here, only dereferenced.
                    obj_db = null;
                    // Remember that you've disposed of all the
                    // managed objects so this code is not repeated.
                    IsDisposed = true;
                }
            }
        }
        // destructor automogically makes a call to Dispose()
        ~userlist()
        {
            // Passing false means the finalizer neither touches the list nor releases the
            // references.
            Dispose(false);
        }

    #endregion

}
}
