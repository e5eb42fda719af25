using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Application
{
    /// <summary>
    /// A list of tree nodes, for the two trees kept as nested sets: getnodes fills the nodes of
    /// the relationship relationshipid (Fendetec.Application.node, for relation export), and
    /// getchildnodes the child roles of the role node nodeparentid (Fendetec.Portal.node, for
    /// Portal.node.getnodelist). Each node gets this list's db and loggedinuser.
    /// </summary>
    public class nodelist : CollectionBase, IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        private string str_relationshipid = "";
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

        public string relationshipid
        {
            set { str_relationshipid = value; }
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
        /// Adds the relationship's nodes whose display name contains str_search, in lid order, so a
        /// parent comes before its children; returns 0 on success.
        /// </summary>
        public int getnodes(string str_search)
        {
            DataSet obj_dataset;
            List<object> lst_values = new List<object>();
            lst_values.Add(str_relationshipid);
            lst_values.Add("%" + str_search + "%");
            int int_retval = applsql.getdataset(obj_db, "select " + node.selectedcolumns + " from " + obj_db.configdb + "appl_relationship_node appl_relationship_node " + obj_db.nolock +
                " where appl_relationship_node.relationship_id=? and appl_relationship_node.display_name like ? order by appl_relationship_node.lid", lst_values, out obj_dataset);
            foreach (DataRow obj_row in obj_dataset.Tables[0].Rows)
            {
                DataRow obj_item = obj_row;
                node obj_node = new node();
                obj_node.db = obj_db;
                obj_node.loggedinuser = obj_user;
                obj_node.datarow(ref obj_dataset, ref obj_item);
                List.Add(obj_node);
            }
            obj_dataset.Dispose();
            return int_retval;
        }

        /// <summary>
        /// Adds the tenant's role nodes whose parent is nodeparentid, in lid order; returns 0 on
        /// success.
        /// </summary>
        public int getchildnodes()
        {
            DataSet obj_dataset;
            List<object> lst_values = new List<object>();
            lst_values.Add(str_nodeparentid);
            lst_values.Add(obj_db.tenantid);
            Fendetec.Portal.node obj_node = new Fendetec.Portal.node();
            int int_retval = applsql.getdataset(obj_db, "select " + obj_node.selectedcolumns + " from " + obj_db.datadb + "portal_roles portal_roles " + obj_db.nolock +
                " where portal_roles.node_parentid=? and portal_roles.tenant_id=? order by portal_roles.lid", lst_values, out obj_dataset);
            obj_node.Dispose();
            foreach (DataRow obj_row in obj_dataset.Tables[0].Rows)
            {
                DataRow obj_item = obj_row;
                obj_node = new Fendetec.Portal.node();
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
