using System;
using System.Collections;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Portal
{
    /// <summary>
    /// The child role nodes (portal_roles) of the node nodeparentid, for node.getnodelist. Each
    /// node gets this list's db and loggedinuser.
    /// </summary>
    public class nodelist : CollectionBase, IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        private string str_nodeparentid = "";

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

        public string nodeparentid
        {
            set { str_nodeparentid = value; }
        }

        public ICollection items
        {
            get { return List; }
        }

        /// <summary>
        /// Adds the tenant's role nodes whose parent is nodeparentid, in lid order; returns 0 on
        /// success, or logs and rethrows like node.load.
        /// </summary>
        public int getchildnodes()
        {
            DataSet obj_dataset;
            node obj_node = new node();
            string str_sql = "select " + obj_node.selectedcolumns + " from " + obj_db.datadb + "portal_roles portal_roles " + obj_db.nolock +
                " where portal_roles.node_parentid=? and portal_roles.tenant_id=? order by portal_roles.lid";
            obj_node.Dispose();
            int int_retval;
            try
            {
                int_retval = dbparameters.getdataset(obj_db, str_sql, out obj_dataset, str_nodeparentid, obj_db.tenantid);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Portal.nodelist.getchildnodes", str_sql);
                throw;
            }
            foreach (DataRow obj_row in obj_dataset.Tables[0].Rows)
            {
                DataRow obj_item = obj_row;
                obj_node = new node();
                obj_node.db = obj_db;
                obj_node.loggedinuser = obj_user;
                obj_node.datarow(ref obj_dataset, ref obj_item);
                List.Add(obj_node);
            }
            obj_dataset.Dispose();
            return int_retval;
        }

        /// <summary>
        /// Empties the list and drops db and user; the nodes themselves are not disposed.
        /// </summary>
        public void Dispose()
        {
            List.Clear();
            obj_db = null;
            obj_user = null;
        }
    }
}
