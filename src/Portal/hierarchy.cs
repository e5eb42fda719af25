/*
 * Exports a role hierarchy of the current tenant, with its nodes, as one xml document, and imports
 * such a document into the current tenant. export needs load to have found the hierarchy row; it
 * then reads the nodes and writes both the hierarchy and its nodes as attribute lists. import
 * takes the hierarchy id from the document and deletes any hierarchy with that id, together with
 * its nodes. It then inserts the hierarchy row and each Node with the current tenant id, and
 * leaves the instance loaded with the new row.
 */
using System;
using System.Data;
using System.Text;
using System.Xml;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Portal
{
    /// <summary>
    /// A role hierarchy (portal_role_hierarchy, object type 0009) with its nodes in portal_roles,
    /// as Global.exportimport moves it between companies:
    /// &lt;Object id="…" type="0009"&gt;&lt;Hierarchy hierarchy_id="…" …&gt;&lt;Node node_id="…" …/&gt;…&lt;/Hierarchy&gt;&lt;/Object&gt;.
    /// Every column but tenant_id travels as an attribute, so the module columns of portal_roles
    /// and the lid/rid numbering go along unchanged.
    /// </summary>
    public class hierarchy : IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        /// <summary>
        /// Holds the hierarchy row read by load; export reads it and import reloads into it.
        /// </summary>
        private DataSet obj_dataset;
        private bool IsDisposed = false;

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

        private bool ifexists
        {
            get { return obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0; }
        }

        public string id
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0]["hierarchy_id"].ToString();
                }
                return null;
            }
        }

        public int load(string str_hierarchyid)
        {
            int int_return = -1;
            string str_sql = "";
            try
            {
                // The select takes every column, so export carries each column the table has.
                str_sql = "select * from " + obj_db.datadb + "portal_role_hierarchy portal_role_hierarchy " + obj_db.nolock + " where hierarchy_id=? and tenant_id=?";
                int_return = dbparameters.getdataset(obj_db, str_sql, out obj_dataset, str_hierarchyid, obj_db.tenantid);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Portal.hierarchy.load", str_sql);
            }
            return int_return;
        }

        public int export(out string str_xml)
        {
            str_xml = "";
            int int_return = -1;
            string str_sql = "";
            DataSet obj_nodes = null;
            try
            {
                // Without a loaded row, export returns the not-exists code and str_xml stays
                // empty.
                if (!ifexists)
                {
                    return portalcontants.ROLE_HIERARCHY_NOTEXISTS;
                }
                // Nodes are read in lid order, so they are written, and later inserted, in that
                // order.
                str_sql = "select * from " + obj_db.datadb + "portal_roles portal_roles " + obj_db.nolock + " where hierarchy_id=? and tenant_id=? order by lid";
                // The result is this read's code; an exception after it is logged, leaves str_xml
                // empty and keeps that code.
                int_return = dbparameters.getdataset(obj_db, str_sql, out obj_nodes, id, obj_db.tenantid);
                StringBuilder obj_xml = new StringBuilder("<Object id=\"" + glbfunctions.encodexml(id) + "\" type=\"0009\"><Hierarchy" + attributes(obj_dataset.Tables[0].Rows[0]) + ">");
                foreach (DataRow obj_row in obj_nodes.Tables[0].Rows)
                {
                    obj_xml.Append("<Node" + attributes(obj_row) + "/>");
                }
                str_xml = obj_xml.Append("</Hierarchy></Object>").ToString();
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Portal.hierarchy.export", str_sql);
            }
            finally
            {
                if (obj_nodes != null)
                {
                    obj_nodes.Dispose();
                }
            }
            return int_return;
        }

        /// <summary>
        /// Builds one row's attribute list from each column except tenant_id and null columns, with
        /// xml-encoded values. For example, hierarchy_id H1, name Sales and tenant_id T give '
        /// hierarchy_id="H1" name="Sales"'. Null columns are left out, so the import names no value
        /// for them.
        /// </summary>
        private static string attributes(DataRow obj_row)
        {
            string str_attributes = "";
            foreach (DataColumn obj_column in obj_row.Table.Columns)
            {
                if (obj_column.ColumnName != "tenant_id" && !obj_row.IsNull(obj_column))
                {
                    str_attributes += " " + obj_column.ColumnName + "=\"" + glbfunctions.encodexml(obj_row[obj_column].ToString()) + "\"";
                }
            }
            return str_attributes;
        }

        /// <summary>
        /// Adds the exported hierarchy to this tenant. One with the same id is replaced, as the other
        /// portal imports do; the users assigned to node ids that come back stay assigned.
        /// </summary>
        public int import(string str_xml)
        {
            int int_return = -1;
            string str_id = "";
            try
            {
                XmlDocument obj_document = new XmlDocument();
                // With no resolver set, loading the document does not fetch external DTDs or
                // entities.
                obj_document.XmlResolver = null;
                obj_document.LoadXml(str_xml);
                XmlNode obj_hierarchynode = obj_document.SelectSingleNode("//Object/Hierarchy");
                // The id is read from the Hierarchy element, not from the id attribute of Object.
                xmlutil.getattribute(null, obj_hierarchynode, "hierarchy_id", out str_id);
                int_return = load(str_id);
                // A failed lookup stops the import before anything is deleted.
                if (int_return != 0)
                {
                    return int_return;
                }
                if (ifexists)
                {
                    // Nodes are deleted before the hierarchy row, and only those of this tenant.
                    dbparameters.execute(obj_db, "delete from " + obj_db.datadb + "portal_roles " + obj_db.rowlock + " where hierarchy_id=? and tenant_id=?", str_id, obj_db.tenantid);
                    dbparameters.execute(obj_db, "delete from " + obj_db.datadb + "portal_role_hierarchy " + obj_db.rowlock + " where hierarchy_id=? and tenant_id=?", str_id, obj_db.tenantid);
                }
                // The hierarchy row is inserted before its nodes.
                insertrow("portal_role_hierarchy", obj_hierarchynode);
                foreach (XmlNode obj_node in obj_hierarchynode.SelectNodes("Node"))
                {
                    insertrow("portal_roles", obj_node);
                }
                // The reload's code is the result; 0 leaves this instance holding the imported
                // row.
                int_return = load(str_id);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Portal.hierarchy.import", "");
                int_return = -1;
            }
            return int_return;
        }

        /// <summary>
        /// Every attribute name becomes a column and its text a parameter, with tenant_id added
        /// last. For example, node_id="N1" lid="1" gives (node_id,lid,tenant_id) values (?,?,?)
        /// bound to N1, 1 and the current tenant id.
        /// </summary>
        private void insertrow(string str_table, XmlNode obj_node)
        {
            string str_columns = "";
            string str_marks = "";
            object[] obj_values = new object[obj_node.Attributes.Count + 1];
            for (int int_i = 0; int_i < obj_node.Attributes.Count; int_i++)
            {
                str_columns += obj_node.Attributes[int_i].Name + ",";
                str_marks += "?,";
                obj_values[int_i] = obj_node.Attributes[int_i].Value;
            }
            obj_values[obj_node.Attributes.Count] = obj_db.tenantid;
            dbparameters.execute(obj_db, "insert into " + obj_db.datadb + str_table + obj_db.rowlock + "(" + str_columns + "tenant_id) values (" + str_marks + "?)", obj_values);
        }

        /// <summary>
        /// Only a Dispose call releases the DataSet and drops db and user; the finalizer path
        /// changes nothing, and repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_user = null;
                    obj_db = null;
                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~hierarchy()
        {
            Dispose(false);
        }
    }
}
