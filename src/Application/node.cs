using System;
using System.Collections.Generic;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Application
{
    /// <summary>
    /// One node of a relationship (appl_relationship_node): the object it stands for and its place
    /// in the relationship's tree, kept as nested sets (lid, rid, node_level) like Portal nodes,
    /// with the parameter mappings to its parent in appl_relationship_param. It is not a
    /// Fendetec.Portal.node, which is a role in a hierarchy (portal_roles).
    /// </summary>
    public class node : IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        private DataSet obj_dataset;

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

        internal const string selectedcolumns = "appl_relationship_node.relationship_id,appl_relationship_node.node_id,appl_relationship_node.node_parentid,appl_relationship_node.lid,appl_relationship_node.rid,appl_relationship_node.node_level,appl_relationship_node.node_desc,appl_relationship_node.object_id,appl_relationship_node.object_type,appl_relationship_node.display_name";

        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        public int load(string str_nodeid)
        {
            List<object> lst_values = new List<object>();
            lst_values.Add(str_nodeid);
            return applsql.getdataset(obj_db, "select " + selectedcolumns + " from " + obj_db.configdb + "appl_relationship_node appl_relationship_node " + obj_db.nolock + " where appl_relationship_node.node_id=?", lst_values, out obj_dataset);
        }

        public bool ifexists
        {
            get { return obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0; }
        }

        public string id { get { return getcolumn("node_id"); } }
        public string parentid { get { return getcolumn("node_parentid"); } }
        public int lid { get { return Convert.ToInt32(getcolumn("lid")); } }
        public int rid { get { return Convert.ToInt32(getcolumn("rid")); } }
        public string nodelevel { get { return getcolumn("node_level"); } }
        public string description { get { return getcolumn("node_desc"); } }
        public string objectid { get { return getcolumn("object_id"); } }
        public string objecttype { get { return getcolumn("object_type"); } }
        public string displayname { get { return getcolumn("display_name"); } }

        /// <summary>
        /// The mappings of this node, in this column order: source_parameterid, dest_parameterid,
        /// node_id, map_id, order_id, condition_type, condition_text, condition_extend,
        /// cond_exttype.
        /// </summary>
        public int getallparameters(out DataSet obj_parameterds)
        {
            List<object> lst_values = new List<object>();
            lst_values.Add(id);
            return applsql.getdataset(obj_db, "select source_parameterid,dest_parameterid,node_id,map_id,order_id,condition_type,condition_text,condition_extend,cond_exttype from " + obj_db.configdb + "appl_relationship_param " + obj_db.nolock + " where node_id=? order by order_id", lst_values, out obj_parameterds);
        }

        /// <summary>
        /// Adds a node under this loaded node as its last child: the nested sets right of it move
        /// by two, and the new node takes lid = this rid. obj_child is the new node, loaded; this
        /// node is loaded again for its new rid. REL_NODE_NOTEXISTS when this node is not loaded.
        /// </summary>
        public int addchildnode(string str_nodeid, string str_description, string str_displayname, string str_objectid, string str_objecttype, out node obj_child)
        {
            obj_child = null;
            if (!ifexists)
            {
                return applconstants.REL_NODE_NOTEXISTS;
            }
            string str_relationshipid = getcolumn("relationship_id");
            int int_rid = rid;
            string str_table = obj_db.configdb + "appl_relationship_node " + obj_db.rowlock;
            List<object> lst_values = new List<object>(new object[] { str_relationshipid, int_rid, str_relationshipid, int_rid,
                str_relationshipid, str_nodeid, id, int_rid, int_rid + 1, Convert.ToInt32(nodelevel) + 1, str_description, str_objectid, str_objecttype, str_displayname });
            int int_retval = applsql.execute(obj_db, "update " + str_table + " set rid=rid+2 where relationship_id=? and rid>=?;" +
                " update " + str_table + " set lid=lid+2 where relationship_id=? and lid>?;" +
                " insert into " + str_table + " (relationship_id,node_id,node_parentid,lid,rid,node_level,node_desc,object_id,object_type,display_name) values (?,?,?,?,?,?,?,?,?,?)", lst_values);
            load(id);
            obj_child = new node();
            obj_child.db = obj_db;
            obj_child.loggedinuser = obj_user;
            obj_child.load(str_nodeid);
            return int_retval;
        }

        /// <summary>
        /// Adds a mapping from a parameter of the parent's object to one of this node's object,
        /// with its condition, under a new map_id.
        /// </summary>
        public int addparameter(string str_sourceparameterid, string str_destparameterid, string str_conditiontype, string str_conditiontext, string str_conditionextend, int int_orderid, string str_cexttype)
        {
            List<object> lst_values = new List<object>(new object[] { id, glbfunctions.getuniquenumber(obj_user.user_kid), str_sourceparameterid, str_destparameterid,
                int_orderid, str_conditiontype, str_conditiontext, str_conditionextend, str_cexttype });
            return applsql.execute(obj_db, "insert into " + obj_db.configdb + "appl_relationship_param " + obj_db.rowlock + " (node_id,map_id,source_parameterid,dest_parameterid,order_id,condition_type,condition_text,condition_extend,cond_exttype) values (?,?,?,?,?,?,?,?,?)", lst_values);
        }

        private string getcolumn(string str_column)
        {
            return ifexists ? obj_dataset.Tables[0].Rows[0][str_column].ToString() : null;
        }

        public void Dispose()
        {
            if (obj_dataset != null)
            {
                obj_dataset.Dispose();
            }
            obj_dataset = null;
            obj_db = null;
            obj_user = null;
        }
    }
}
