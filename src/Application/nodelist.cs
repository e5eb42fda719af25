using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Application
{
    /// <summary>
    /// The nodes of the relationship relationshipid, for relation export. Each node gets this
    /// list's db and loggedinuser.
    /// </summary>
    public class nodelist : CollectionBase, IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        private string str_relationshipid = "";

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
