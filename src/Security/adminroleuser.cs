/*
 * Handles rows of portal_admin_role_user for the current tenant, each linking a role id to a user
 * or group id with a type and a default flag, and runs stored procedures that change those links.
 * load queries every link for one role, and datarow copies a single row from a parent dataset. The
 * getters read only the first held row, by column position, as strings, and return null when none
 * is held. The three procedure methods build a quoted parameter string and pass it to
 * ExecuteProcedure; two of them map any nonzero result to a fixed code. db must be set before any
 * call, because the tenant id and database prefixes come from it.
 */
using System;
using System.Data;
using Fendetec.Util;
namespace Fendetec.Security
{
    public class adminroleuser : IDisposable
    {
        private karomidb obj_db;
        private user obj_loggedinuser;
        private DataSet obj_dataset;
        public adminroleuser()
        {
        }

        public karomidb db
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
        public user loggedinuser
        {
            get
            {
                return this.obj_loggedinuser;
            }

            set
            {
                this.obj_loggedinuser = value;
            }
        }

        /// <summary>
        /// Clone keeps only the schema, so after ImportRow this object holds exactly one row, a
        /// copy of obj_row.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        public bool ifexists
        {
            get
            {
                if ((obj_dataset != null) && (obj_dataset.Tables[0].Rows.Count > 0))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Column 0 is role_id, returned as text.
        /// </summary>
        public string id
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                else
                {
                    return null;
                }
            }

        }

        public string group_id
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

        public string user_type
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

        public string user_isdefault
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
        /// The getters read these four columns by index 0 to 3, so the order here must not change.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                return ("role_id, role_user_group_id, role_user_type, role_user_isdefault ");
            }
        }



        /// <summary>
        /// A role can be linked to several users and groups, so several rows may come back, but the
        /// getters see only the first. Returns GetDataSet's code, or -1 after a logged exception.
        /// </summary>
        public int load(int int_roleid)
        {
            string str_sql = "";
            int int_retval = -1;
            try
            {
                str_sql = "select " + this.selectedcolumns + " from " +
                    this.obj_db.datadb + "portal_admin_role_user" + this.obj_db.nolock + " where " +
                    "portal_admin_role_user.role_id=" + int_roleid + " and " +
                    "portal_admin_role_user.tenant_id='" + this.obj_db.tenantid + "'";
                int_retval = obj_db.GetDataSet(str_sql, out this.obj_dataset);
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Security.adminroleuser.load", str_sql);
            }
            return int_retval;
        }
        /// <summary>
        /// Builds a quoted argument list; for example user O'Neil, type u and tenant t1 give
        /// 'O''Neil','u','t1'. A null argument throws inside the try block, so the method logs the
        /// error and returns -1.
        /// </summary>
        public int deleterolesbyuser(string str_user_id, string str_user_type)
        {
            int int_retval = -1;
            try
            {
                string str_procparams = "";
                string str_proc = this.obj_db.datadb + "portal_user_deleterole";
                str_procparams = "'" + str_user_id.Replace("'", "''") + "','" +
                    str_user_type.Replace("'", "''") + "','" +
                    this.obj_db.tenantid + "'";
                int_retval = this.obj_db.ExecuteProcedure(str_proc, str_procparams);
                // Any nonzero procedure result becomes 2001, so callers see only 0, 2001 or -1,
                // never the procedure's own code.
                if (int_retval != 0)
                {
                    int_retval = 2001;
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Security.adminroleuser.deleterolesbyuser", "");
            }
            return int_retval;
        }
        /// <summary>
        /// The role id goes in unquoted as the first argument; for example 7, 'abc', 'u', 't1'. The
        /// procedure result is returned unchanged, or -1 after an exception.
        /// </summary>
        public int addbyfeature(int int_roleid, string str_userid, string str_type)
        {
            string str_procparams = "";
            string str_proc = this.obj_db.datadb + "portal_adduseradminrole";
            int int_retval = -1;
            try
            {
                str_procparams = int_roleid + ",'" +
                    str_userid.Replace("'", "''") + "','" +
                    str_type.Replace("'", "''") + "','" +
                    this.obj_db.tenantid + "'";
                int_retval = obj_db.ExecuteProcedure(str_proc, str_procparams);
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Security.adminroleuser.addbyfeature", "");
            }
            return int_retval;
        }

        /// <summary>
        /// Arguments take the form 5,'t1' for role 5 in tenant t1. A nonzero result becomes 1001,
        /// and an exception leaves -1.
        /// </summary>
        public int deleteusersbyrole(int int_roleid)
        {
            string str_procparams = "";
            string str_proc = this.obj_db.datadb + "portal_clearadminrole";
            int int_retval = -1;
            try
            {
                str_procparams = int_roleid.ToString() + ",'" + this.obj_db.tenantid + "'";
                int_retval = obj_db.ExecuteProcedure(str_proc, str_procparams);
                if (int_retval != 0)
                {
                    int_retval = 1001;
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Security.adminroleuser.deleteusersbyrole", "");
            }
            return int_retval;
        }



        #region To dispose class level resource variables
        // this bool flag is for making sure that the object is disposed only once
        private bool IsDisposed = false;

        // Do the actual object dispose (for internal use only)
        // this method actually do the dispose, not supposed to call this method from other than this class
        protected virtual void Dispose(bool disposedStatus)
        {
            // Work happens only when disposedStatus is true. The finalizer call leaves IsDisposed
            // false.
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    // Here do the dispose of local objects
                    if (this.obj_dataset != null)
                    {
                        this.obj_dataset.Dispose();
                    }
                    this.obj_dataset = null;
                    this.obj_db = null;
                    this.obj_loggedinuser = null;
                    this.IsDisposed = true;
                }
            }
        }

        #region IDisposable Members
        // when user explicitly call the Dispose method
        public void Dispose()
        {
            this.Dispose(true);

            // Removes the current instance from the finalization queue 
            GC.SuppressFinalize(this);
        }
        #endregion

        // the destructor will clean things up if the user don't call 
        ~adminroleuser()
        {
            this.Dispose(false);
        }
        #endregion
    }
}
