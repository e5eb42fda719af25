/*
 * Keeps a typed collection of alertschedule objects and fills it from one query over
 * portal_msg_alert_schedule. getitems builds the query from the column list of alertschedule,
 * limited by the tenant and access_type rules and an optional name search, then hands each result
 * row to a new alertschedule through datarow, together with this list's db and loggedinuser. The
 * same query can instead be returned as a DataSet for binding.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using Fendetec.Util;
using Fendetec.Security; 
namespace Fendetec.Messaging
{
    public class alertschedulelist : CollectionBase, IDisposable
    {
        #region class variables
        /// <summary>
        /// Runs the list query and is passed to every schedule getitems creates, so it must be set
        /// before getitems is called.
        /// </summary>
        karomidb obj_db;
        user obj_user;
        private bool IsDisposed = false;
        #endregion

        #region constructor
        public alertschedulelist()
        {
        }
        #endregion

        #region Properties

        public karomidb db
        {
            get { return obj_db;}
            set { obj_db = value;}
        }
        /// <summary>
        /// the user who has loggedin into the system
        /// </summary>
        public user loggedinuser
        {
            get { return obj_user;}
            set { obj_user = value; }
        }
        #endregion

        #region public methods
        /// <summary>
        /// The typed members forward to CollectionBase's List, so callers pass and receive
        /// alertschedule rather than object; Add returns the index the item was stored at.
        /// </summary>
        public int Add(alertschedule item)    // override for avoiding boxing
        {
            return List.Add(item);
        }
        public void Remove(alertschedule item) // override for avoiding boxing
        {
            List.Remove(item);
        }
        public bool Contains(alertschedule item)   // override for avoiding boxing
        {
            return List.Contains(item);
        }
        public int IndexOf(alertschedule item)   // override for avoiding boxing
        {
            return List.IndexOf(item);
        }
        public void CopyTo(alertschedule[] array, int index) // override for avoiding boxing
        {
            List.CopyTo(array, index);
        }

        public alertschedule this[int index]  // override for avoiding boxing
        {
            get { return (alertschedule)List[index]; }
            set{ List[index] = value; }
        }
        /// <summary>
        /// used by repeaters for binding the data 
        /// </summary>
        public ICollection items
        {  get {return List; }}


        /// <summary>
        /// builds the select clause from the alert schedule object 
        /// </summary>
        private string selectedcolumns
        {
            // A temporary alertschedule supplies the column list, which keeps the list query in
            // the column order that the alertschedule properties read by position; it needs no db
            // or user for this.
            get
            {
                string str_columns = "";
                alertschedule obj_schedule;
                obj_schedule = new alertschedule();
                str_columns = obj_schedule.selectedcolumns;
                obj_schedule.Dispose();
                return str_columns;
            }
        }
       

        /// <summary>
        /// returns alert schedules that match the search criteria
        /// </summary>
        public int getitems(string str_search)
        {
            // New items are appended to whatever the list already holds, since the collection is
            // not cleared first. Each row is copied into its own alertschedule by datarow, so
            // disposing obj_ds afterwards does not affect the items.
            DataSet obj_ds;
            alertschedule obj_system = null;
            DataRow obj_row;
            int int_retval = -1;

            try
            {
                int_retval = getitems(str_search, out obj_ds);
                // A nonzero query result is returned without adding anything.
                if (int_retval != 0)
                {return int_retval;}
                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        for (int cnt = 0; cnt < obj_ds.Tables[0].Rows.Count; cnt++)
                        {
                            obj_system = new alertschedule();
                            obj_row = obj_ds.Tables[0].Rows[cnt];
                            // Every item shares this list's db and user objects rather than copies
                            // of them.
                            obj_system.db = obj_db;
                            obj_system.loggedinuser = obj_user;
                            obj_system.datarow(ref obj_ds, ref obj_row);
                            this.Add(obj_system);
                            obj_system = null;
                            obj_row = null;
                        }
                    }
                    obj_ds.Dispose();
                }
                obj_ds = null;
                return int_retval;
            }
            catch (Exception generic_e)
            {
                obj_db.logerror(generic_e, "Fendetec.Messaging.alertschedulelist.getitems", "");
            }
            return int_retval;
        }
        /// <summary>
        ///function that is similar to the above function
        /// the data is returned to the caller in a dataset not in the current list
        /// </summary>
        public int getitems(string str_search, out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = "";
            string str_searchcondition = "";
            int int_retval = -1;
            try
            {
                if (str_search != null && str_search != "")
                {
                    // The search text matches anywhere in the name: single quotes are doubled, and
                    // % or _ in it act as LIKE wildcards, so ab gives like N'%ab%'. Null or empty
                    // text adds no condition, and every visible schedule is returned.
                    str_searchcondition = " and portal_msg_alert_schedule.schedule_name like N'%" + str_search.Replace("'", "''") + "%'";
                }
                // Unlike alertschedule.load, this query does not join portal_user, so rows are
                // returned whatever their creator.
                str_sql = "Select " + selectedcolumns + " from " + obj_db.configdb + "portal_msg_alert_schedule portal_msg_alert_schedule " + obj_db.nolock +
                    " where "+gettenantcondition()+" " + str_searchcondition;
                int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception generic_e)
            {
                obj_db.logerror(generic_e, "Fendetec.Messaging.alertschedulelist.getitems)", str_sql);
            }
            return int_retval;
        }

        private string gettenantcondition()
        {
            string str_tenantcond = "";

            // A super tenant sees its own personal schedules and every global one; any other
            // tenant also sees shared schedules of all tenants. The whole condition is wrapped in
            // parentheses so the search text joined with and applies to all of it.
            if (obj_db.tenanttype == (int)glbconstantenums.tenanttype.supertenant)
            {
                str_tenantcond = " ((portal_msg_alert_schedule.tenant_id='" + obj_db.tenantid + "' and access_type=" + (int)glbconstantenums.sdsecurityaccess.personal + ") or " +
                    "access_type=" + (int)glbconstantenums.sdsecurityaccess.global + ") ";
            }
            else
            {
                str_tenantcond = " ((portal_msg_alert_schedule.tenant_id='" + obj_db.tenantid + "' and access_type=" + (int)glbconstantenums.sdsecurityaccess.personal + ") or " +
                    "access_type in (" + (int)glbconstantenums.sdsecurityaccess.global + "," + (int)glbconstantenums.sdsecurityaccess.shared + ")) ";
            }
            return str_tenantcond;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// function to clear memory occupied by the listing
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// removes the sub objects stored in the collection list
        /// </summary>
        private void disposechilds()
        {
            // Items are removed from the last index down, so each removal leaves the indexes still
            // to be visited unchanged.
            if (this.List.Count > 0)
            {
                for (int cnt = this.List.Count - 1; cnt >= 0; cnt--)
                {
                    this.List.Remove(this.List[cnt]);
                }
            }
        }
        /// <summary>
        /// Disposes all the child objects
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            // As in alertschedule, only the disposing path clears the list and references and sets
            // IsDisposed; the finalizer call does nothing.
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    disposechilds();
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// destructor called by the garbage collector.
        /// it also calls the dispose method
        /// </summary>
        ~alertschedulelist()
        {
            Dispose(false);
        }

        #endregion 
    }
}
