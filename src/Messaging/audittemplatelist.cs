/*
 * Collects audittemplate objects visible to the current tenant. getitems builds a query from
 * audittemplate's column list, filters rows by tenant, access type and an optional name match, and
 * wraps each row in its own audittemplate that shares this list's db and user. The typed members
 * pass through to CollectionBase's untyped List, so the indexer casts on read.
 */
using System;
using System.Collections.Generic;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Messaging
{
    public class audittemplatelist : System.Collections.CollectionBase, IDisposable
    {
        /// <summary>
        /// Must be set before getitems; each created item receives the same instance.
        /// </summary>
        private karomidb obj_db;
        private user obj_user;
     
        public audittemplatelist()
	    {
	    }
        public karomidb db
        {
            set
            {
                this.obj_db = value;
            }
            get
            {
                return this.obj_db;
            }
        }
        public user loggedinuser
        {
            set
            {
                this.obj_user = value;
            }
            get
            {
                return this.obj_user;
            }
        }

        public int Add(audittemplate item)
        {
            return this.List.Add(item);
        }
        public void Remove(audittemplate item)
        {
            this.List.Remove(item);
        }
        public bool Contains(audittemplate item)
        {
            return this.List.Contains(item);
        }
        public int IndexOf(audittemplate item)
        {
            return this.List.IndexOf(item);
        }
        public void CopyTo(audittemplate[] array, int index)
        {
            this.List.CopyTo(array, index);
        }

        public audittemplate this[int index]
        {
            get
            {
                return (audittemplate)this.List[index];
            }
            set
            {
                this.List[index] = value;
            }
        }

        /// <summary>
        /// Exposes the underlying List itself, so changes to the collection show through it.
        /// </summary>
        public System.Collections.ICollection items
        {
            get
            {
                return this.List;
            }
        }

        /// <summary>
        /// Creates and disposes a throwaway audittemplate only to read its column list, so these
        /// rows have the positional layout that audittemplate's accessors expect.
        /// </summary>
        private String selectedcolumns
        {
            get
            {
                string strcolumns = "";
                audittemplate obj_temp = new audittemplate();
                strcolumns = obj_temp.selectedcolumns;
                obj_temp.Dispose();
                return strcolumns;
            }
        }
        /// <summary>
        /// For a tenant "T" with tenanttype 5, this matches T's rows with access_type 1, or rows of
        /// any tenant with access_type 2. Any other tenanttype also admits access_type 3 from any
        /// tenant.
        /// </summary>
        private String gettenantcondition()
        {
            string str_condition = "";
            if (this.obj_db.tenanttype == 5)
            {
                str_condition = "((portal_msg_audit_template.tenant_id='" + this.obj_db.tenantid + "' and access_type=" + 1 + ") or access_type=" + 2 + ")";
            }
            else
            {
                str_condition = "((portal_msg_audit_template.tenant_id='" + this.obj_db.tenantid + "' and access_type=" + 1 + ") or access_type in (" + 2 + "," + 3 + ") )";
            }
            return str_condition;
        }

        //Methods
        public int getitems(String str_search)
        {
            int intreturn = -1;
            System.Data.DataSet obj_ds = null;
            try
            {
                // A nonzero status returns before any item is added.
                intreturn = getitems(str_search, out obj_ds);
                if (intreturn != 0)
                    return intreturn;

                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        // Items are appended, so calling getitems twice without clearing the list
                        // yields duplicates.
                        for (int i = 0; i < obj_ds.Tables[0].Rows.Count; i++)
                        {
                            audittemplate obj_audit = new audittemplate();
                            System.Data.DataRow obj_row = obj_ds.Tables[0].Rows[i];
                            obj_audit.db = this.obj_db;
                            obj_audit.loggedinuser = this.obj_user;
                            // datarow copies the row into the item's own DataSet, so disposing
                            // obj_ds after the loop leaves the items intact.
                            obj_audit.datarow(ref obj_ds, ref obj_row);
                            this.Add(obj_audit);
                            obj_audit = null;
                            obj_row = null;
                        }
                    }
                    obj_ds.Dispose();
                }
                obj_ds = null;
                return intreturn;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.auditlist.getaudits()", "");
            }
            return intreturn;
        }
        public int getitems(String str_search, out System.Data.DataSet obj_ds)
        {
            obj_ds = null;
            String strsql = "";
            String str_sql_conditions = "";
            int intreturn = -1;
            try
            {
                // A null or empty search adds no WHERE clause. Otherwise the text goes into a LIKE
                // pattern with quotes doubled, so % and _ typed by the user act as wildcards.
                if (str_search != null && str_search != "")
                {
                    str_sql_conditions = " where (portal_msg_audit_template.template_name like N'%" + str_search.Replace("'","''") + "%')";
                }
              
                // The tenant condition sits in the inner join's ON clause, where it filters like a
                // WHERE condition. That leaves the optional search free to begin its own WHERE.
                strsql = "Select " + selectedcolumns + " from " + obj_db.configdb + "portal_msg_audit_template portal_msg_audit_template " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " "
                          + "on portal_user.user_kid=portal_msg_audit_template.template_creator and "+gettenantcondition()+" "
                          + str_sql_conditions + " order by portal_msg_audit_template.template_name";
                intreturn = obj_db.GetDataSet(strsql, out obj_ds);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.auditlist.getitems)", strsql);
            }
            return intreturn;
        }

        //Dispose applied.
        #region Dispose
        private bool IsDisposed;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Removes items from last to first by reference, without calling Dispose on them.
        /// </summary>
        private void disposechilds()
        {
            if (this.List.Count > 0)
            {
                for (int i = this.List.Count - 1; i >= 0; i--)
                {
                    this.List.Remove(this.List[i]);
                }
            }
        }
        // The bulk of the clean-up code is implemented in Dispose(bool)
        protected virtual void Dispose(bool disposedStatus)
        {
            // Only an explicit Dispose clears the list and references; the finalizer path with
            // false does nothing.
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    disposechilds();
                    this.obj_user = null;
                    this.obj_db = null;
                    this.IsDisposed = true;

                }
            }
        }
        ~audittemplatelist()
        {
            Dispose(false);
        }
        #endregion
    }
}
