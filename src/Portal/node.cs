/*
 * Represents one row of the portal_roles table as a node in a role hierarchy, where a node's
 * descendants are the rows in the same hierarchy whose lid is larger and whose rid is smaller than
 * the node's own. A caller sets db and loggedinuser, then calls load (or the internal datarow) to
 * fill the private dataset. The row getters, and most operations, read row zero of that dataset.
 * Add, edit, delete, copy, move and user assignment build SQL text, run it through db, return
 * integer codes with zero meaning success, and raise an event through raisevent. Copy and move
 * walk child nodes recursively by creating fresh node instances that share the same db and user
 * objects.
 */
using System;
using System.Collections;
using System.Data ;
using System.Net.Mail;
using System.Resources;
using System.Xml ;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Web;
using System.Web.Security;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Messaging;
using System.Management;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace Fendetec.Portal
{
	/// <summary>
	/// Implements IDisposable so that callers can release the loaded dataset. Nested node, role and
	/// list objects created by the methods below are disposed the same way.
	/// </summary>
	public class node : IDisposable
	{
        /// <summary>
        /// Database helper used for every query. It also supplies the tenant id, the schema
        /// prefixes (datadb, sessiondb) and the hint fragments (nolock, rowlock) spliced into the
        /// SQL text.
        /// </summary>
        private karomidb obj_db;
        /// <summary>
        /// The acting user, passed on to every nested object. Its user_kid seeds the new node ids
        /// in addchildnode.
        /// </summary>
        private user obj_user;
        /// <summary>
        /// Holds the loaded node row. It stays null until load or datarow runs. Tables[0].Rows[0]
        /// is the row that every getter and raisevent read.
        /// </summary>
        private DataSet obj_dataset;
        #region chrcode
        // Flag: Has Dispose already been called? 
        bool IsDisposed = false;
        #endregion
		/// <summary>
		/// Does nothing, so an instance cannot be used until db is set and load or datarow has
		/// filled the row.
		/// </summary>
		public node()
		{
		}
		#region properties
        /// <summary>
        /// The same helper object is handed to each node, role, list and event object this class
        /// creates, so they all query the same database and tenant.
        /// </summary>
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
                return obj_user;
            }
            set
            {
                obj_user = value;
            }
        }
        /// <summary>
        /// Clone copies only the schema of the parent dataset, and ImportRow then adds the single
        /// row. This node therefore owns a one-row dataset that does not depend on the parent's,
        /// and the parent dataset can be disposed afterwards.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        /// <summary>
        /// Fixed to "*", so load fetches every column of portal_roles. customvalue relies on this
        /// to read the module-specific columns by name.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                string str_columns;
                str_columns = "*";
                return str_columns;
            }
        }
        /// <summary>
        /// Doubles each single quote so that the value can sit inside a '...' SQL literal; for
        /// example, O'Neil becomes O''Neil. A null input comes back as null, and string
        /// concatenation then renders it as empty text.
        /// </summary>
        private static string sqlescape(string str_value)
        {
            if (str_value == null)
            {
                return null;
            }
            return str_value.Replace("'", "''");
        }
        /// <summary>
        /// Fetches the node with the given id within the current tenant and replaces obj_dataset
        /// with the result, returning GetDataSet's code. If no row matches, ifexists becomes false.
        /// Unlike most methods here, load logs an exception together with the query text and then
        /// rethrows it to the caller.
        /// </summary>
        public int load(string str_nodeid)
        {
            string str_select = "";
            int int_errorid;
            int_errorid = -1;
            try
            {
                str_select = " select " + selectedcolumns + " from " + obj_db.datadb + "portal_roles portal_roles  "+obj_db.nolock+ " where portal_roles.node_id='" + sqlescape(str_nodeid) + "' and portal_roles.tenant_id='" + obj_db.tenantid + "'";
                int_errorid = obj_db.GetDataSet(str_select, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror (ex ,"Fendetec.Portal.node.load", str_select);
                throw;
            }

            return int_errorid;
        }
        /// <summary>
        /// True only when a dataset has been loaded and its first table has a row. The getters
        /// check it so that an unloaded node yields null or -1 instead of throwing.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count>0 )
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// A DBNull column turns into an empty string through ToString, so a loaded node can return
        /// "" here, while an unloaded one returns null.
        /// </summary>
        public string id
        {
            get
            {
                if (ifexists) 
                {
                    return obj_dataset.Tables[0].Rows[0]["node_id"].ToString();
                }
                return null;
            }
        }
        public string parentid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0]["node_parentid"].ToString();
                }
                return null;
            }
        }
        public string roleid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0]["role_id"].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// A null column becomes an empty string, which Convert.ToInt32 rejects with a
        /// FormatException. The method returns -1 only when no row is loaded.
        /// </summary>
        public int nodelevel
        {
            get
            {
                if (ifexists)
                {
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0]["node_level"].ToString());
                }
                return -1;
            }
        }
        public string hierarchyid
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
        /// <summary>
        /// Together with rid, this bounds the node's subtree: delete selects rows with a larger lid
        /// and a smaller rid, and the copy and move checks compare these two values.
        /// </summary>
        public int lid
        {
            get
            {
                if (ifexists)
                {
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0]["lid"].ToString());
                }
                return -1;
            }
        }
        public int rid
        {
            get
            {
                if (ifexists)
                {
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0]["rid"].ToString());
                }
                return -1;
            }
        }
        /// <summary>
        /// Reads any column by name, which is how module columns are reached. It returns "" rather
        /// than null when no row is loaded. A column name that is not in the table makes the
        /// DataRow indexer throw ArgumentException.
        /// </summary>
        public string customvalue(string str_column)
        {
            string str_value="";
            if (ifexists)
            {
                str_value = obj_dataset.Tables[0].Rows[0][str_column].ToString();
            }
            return str_value;
        }
        /// <summary>
        /// Builds the Nodeconfig XML that addchildnode and edit parse back. It emits one element
        /// per user module, named by parametername and filled from that module's rolecolumnname
        /// column. For example, a module with parametername region and column region_id holding 7
        /// yields &lt;region&gt;7&lt;/region&gt;. The role and the module values pass through
        /// encodexml, but the id attribute does not.
        /// </summary>
        public string nodexml
        {
            get
            {
                string str_xml = "";
                ICollection obj_items;
                usermodulelist obj_modulelist = new usermodulelist();
                obj_modulelist.db = obj_db;
                obj_modulelist.loggedinuser = obj_user;
                obj_modulelist.getmodules();
                obj_items = obj_modulelist.items;
                str_xml = "<Nodeconfig id=\"" + id + "\">";
                str_xml = str_xml + "<role>" + glbfunctions.encodexml (roleid) + "</role>";
                if (obj_items != null)
                {
                    foreach (usermodules item in obj_items)
                    {
                        str_xml = str_xml + "<" + item.parametername + ">" + glbfunctions.encodexml(customvalue(item.rolecolumnname))  + "</" + item.parametername + ">";
                        // Each module item is disposed as soon as its element is written. The list
                        // itself is disposed after the loop.
                        item.Dispose();
                    }
                }
                str_xml = str_xml + "</Nodeconfig>";
                obj_items = null;
                obj_modulelist.Dispose();
                obj_modulelist = null;
                return str_xml;
            }
        }
        /// <summary>
        /// Emits one &lt;role&gt; element per linked user, each carrying this node's own roleid,
        /// followed by all the &lt;user&gt; elements. For example, two users give
        /// &lt;role&gt;r&lt;/role&gt;&lt;role&gt;r&lt;/role&gt;&lt;user&gt;u1&lt;/user&gt;&lt;user&gt;u2&lt;/user&gt;.
        /// The user value is column 0 of getnodeuser, which is user_kid. assignusers reads only the
        /// user elements.
        /// </summary>
        public string nodeuserxml
        {
            get
            {
                string str_xml = "";
                string str_roles = "";
                string str_users = "";
                DataSet obj_users = null;
                str_xml = "<Nodeuser  id=\"" + id + "\">";
                // The out dataset is set to null before the query runs, so a failed query leaves
                // it null and the node yields empty role and user lists.
                getnodeuser(id, out obj_users);
                if (obj_users != null)
                {
                    if (obj_users.Tables[0].Rows.Count > 0)
                    {
                        for (int int_i = 0; int_i < obj_users.Tables[0].Rows.Count; int_i++)
                        {
                            str_roles = str_roles + "<role>" + roleid + "</role>";
                            str_users = str_users + "<user>" + obj_users.Tables[0].Rows[int_i][0].ToString()+ "</user>";
                        }
                    }
                    obj_users.Dispose();
                }
                obj_users = null;
                str_xml = str_xml + str_roles + str_users + "</Nodeuser>";
                return str_xml;
            }
        }
        

        #endregion
        /// <summary>
        /// Adds one child under this node for each Nodeconfig element in the XML, and the out id
        /// ends up holding the last id used. The role of this node decides whether children are
        /// allowed: when its leafnode is 1, nothing is inserted and the code is 1006.
        /// checkparentnode runs first, and a non-zero result from it stops the method before any
        /// insert. Exceptions are logged and swallowed, and the last code reached is returned.
        /// </summary>
        public int addchildnode (string str_xml, bool bool_addnew, out string str_nodeid )
		{


            int int_errorid = -1;
            int int_leafnode;
            string str_inputid = "";
            str_nodeid = "";
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.LoadXml(str_xml);
                role obj_role;
                obj_role = new role();
                obj_role.db = obj_db;
                obj_role.loggedinuser = obj_user;
                // Loads the role of this node, that is, of the parent being added to, not the role
                // named in the XML.
                obj_role.load(roleid);
                int_leafnode = obj_role.leafnode;
                obj_role.Dispose();
                ICollection obj_items;
                usermodulelist obj_modulelist = new usermodulelist();
                obj_modulelist.db = obj_db;
                obj_modulelist.loggedinuser = obj_user;
                obj_modulelist.getmodules();
                obj_items = obj_modulelist.items;
                int_errorid = checkparentnode();
                if (int_errorid != 0)
                {
                    return int_errorid;
                }

                XmlNodeList xmlRoleNodes = xmlDoc.SelectNodes("//Nodeconfig");
                if (xmlRoleNodes.Count > 0)
                {
                    for (int int_i = 0; int_i < xmlRoleNodes.Count; int_i++)
                    {
                        XmlNode xnode = xmlRoleNodes.Item(int_i);
                        // With bool_addnew false, the id attribute from the XML is reused and a
                        // fresh unique number is taken only when the attribute is missing or
                        // empty. With bool_addnew true, which copypastenode and assignusers pass,
                        // a new id is always generated.
                        if (bool_addnew == false)
                        {
                            xmlutil.getattribute(null, xnode, "id", out str_nodeid);
                            if (str_nodeid == "" || str_nodeid == null)
                            {
                                str_nodeid = glbfunctions.getuniquenumber(obj_user.user_kid);
                            }
                            xnode = null;
                        }
                        else
                        {
                            str_nodeid = glbfunctions.getuniquenumber(obj_user.user_kid);
                        }
                        // When a Nodeconfig has no role child, SelectSingleNode returns null and
                        // reading InnerText throws. The catch below logs it, and the method
                        // returns the code reached so far.
                        str_inputid = xmlRoleNodes.Item(int_i).SelectSingleNode("role").InnerText;
                        // A Nodeconfig whose role text is empty is skipped, and the code from
                        // earlier steps stays as the result.
                        if (str_inputid != "" && str_inputid != null)
                        {
                            //insert the parent node
                            if (int_leafnode != 1)
                            {
                                // The procedure arguments are, in order: the role from the XML,
                                // the new node id, this node's id as the parent, an empty string,
                                // this node's hierarchy and the tenant.
                                int_errorid = obj_db.ExecuteProcedure(obj_db.datadb + "portal_role_insert", "'" + sqlescape(str_inputid) + "','" + sqlescape(str_nodeid) + "','" + sqlescape(id) + "','','" + sqlescape(hierarchyid) + "','" + obj_db.tenantid + "'");
                                if (int_errorid != 0)
                                {
                                    return int_errorid;
                                }
                                // raisevent describes this node's loaded row, the parent, and not
                                // the row just inserted.
                                int_errorid = raisevent("00E0038");
                                if (int_errorid != 0)
                                {
                                    return int_errorid;
                                }
                                if (obj_items != null)
                                {
                                    // Passing int_i makes updatequery pick the int_i-th occurrence
                                    // of each parameter element across the whole document. The
                                    // values therefore line up with the current Nodeconfig only
                                    // when every Nodeconfig carries every parameter element.
                                    int_errorid = updatequery(int_i, str_nodeid, ref obj_items, ref xmlDoc);
                                }
                            }
                            else if (int_leafnode == 1)
                            {
                                int_errorid = 1006;
                            }
                        }
                    }
                }
                obj_items = null;
                obj_modulelist.Dispose();
                obj_modulelist = null;
                xmlRoleNodes = null;
                xmlDoc = null;
            }
            catch (Exception ex)
            {

                obj_db.logerror(ex, "Fendetec.Portal.Node.addchildnode", "");
            }
            return int_errorid;


		}
        #region "getallvalues"
        /// <summary>
        /// Selects every element with the tag name under any Nodeconfig and takes the one at
        /// position int_i. An empty or null tag gives "". When fewer than int_i+1 matches exist,
        /// Item returns null and reading InnerXml throws. InnerXml keeps any child markup as text.
        /// </summary>
        private  void getparameterid( ref XmlDocument obj_xmldoc, int int_i,  string str_tagname, out string str_parameterid)
        {
            str_parameterid = "";
            if (str_tagname != "" && str_tagname != null)
            {
                XmlNodeList xmlIds = obj_xmldoc.SelectNodes("//Nodeconfig/" + str_tagname);
                if (xmlIds.Count > 0)
                {
                    str_parameterid = xmlIds.Item(int_i).InnerXml.ToString();
                }

            }
        }
        /// <summary>
        /// Writes one UPDATE per module, setting the module's columnprimary column to the value
        /// from the XML. A missing element writes an empty string. Only the last Execute's code is
        /// returned, so earlier codes are overwritten. When there are no modules, the result stays
        /// -1.
        /// </summary>
        public int updatequery( int int_i, string str_nodeid, ref ICollection obj_items, ref XmlDocument obj_xmldoc)
        {
            int int_errorid;
            int_errorid=-1;
            string str_parameterid="";
            string str_parameter="";
            string str_id="";
            string str_query;
            if (obj_items != null)
            {

                foreach (usermodules item in obj_items)
                {
                    str_parameterid = "";
                    str_parameter = "";
                    str_id = "";
                    getparameterid(ref obj_xmldoc, int_i,  item.parametername, out str_parameterid );

                    str_id = item.columnprimary;
                    // The value is escaped before it is placed in the literal, but the column name
                    // from columnprimary is inserted as it stands.
                    str_query = "update " + obj_db.datadb + "portal_roles " + obj_db.rowlock + " set " + str_id + " = '" + sqlescape(str_parameterid) + "' where node_id = '" + sqlescape(str_nodeid) + "' and portal_roles.tenant_id='" + obj_db.tenantid + "'";
                    int_errorid = obj_db.Execute(str_query);
                }
            }
            return int_errorid;
        }
        #endregion
        #region "Delete"

        /// <summary>
        /// Deletes the loaded node together with its subtree and then raises the delete event. It
        /// returns 1001 when nothing is loaded. The first non-zero code stops the method, and
        /// exceptions are logged with the child query and then swallowed.
        /// </summary>
        public int delete()
        {
            int int_errorid=-1;
            string str_childselect="";
            DataSet obj_dataset = null;
            try
            {

                //selecting all the child nodes
                if (ifexists == false)
                {
                    return 1001;
                }
                // Descendants are the rows in the same hierarchy and tenant whose lid is larger
                // and whose rid is smaller than this node's. For example, a node with lid 2 and
                // rid 9 selects the rows with lid 3 to 8. They are ordered by lid descending, so
                // the later positions are removed first.
                str_childselect = " select node_id from " + obj_db.datadb + "portal_roles portal_roles "+obj_db.nolock+"  where hierarchy_id='" + hierarchyid.Replace("'", "''") + "' and lid > " + lid + " and rid < " + rid + " and portal_roles.tenant_id='" + obj_db.tenantid + "' order by lid desc" ;
                int_errorid = obj_db.GetDataSet(str_childselect, out obj_dataset);
                if (int_errorid != 0)
                {
                    return int_errorid;
                }

                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {

                        for (int int_i = 0; int_i < obj_dataset.Tables[0].Rows.Count; int_i++)
                        {
                            // Each descendant goes through the same delete procedure with this
                            // node's hierarchy. A failure returns at once, before this node itself
                            // is deleted.
                            int_errorid = obj_db.ExecuteProcedure(obj_db.datadb + "portal_role_delete", "'" + obj_dataset.Tables[0].Rows[int_i][0].ToString().Replace("'", "''") + "','" + hierarchyid.Replace("'", "''") + "'");
                            if (int_errorid != 0)
                            {
                                return int_errorid;
                            }

                        }

                    }
                    obj_dataset.Dispose();
                }
                obj_dataset = null;

                int_errorid = obj_db.ExecuteProcedure(obj_db.datadb + "portal_role_delete", "'" + id.Replace("'", "''") + "','" + hierarchyid.Replace("'", "''") + "'");
                if (int_errorid != 0)
                {
                    return int_errorid;
                }
                // The node's row is still held in obj_dataset after the database delete, which
                // lets raisevent describe the deleted node.
                int_errorid = raisevent("00E0035");
                if (int_errorid != 0)
                {
                    return int_errorid;
                }

            }
            catch (Exception ex)
            {

                obj_db.logerror(ex, "Fendetec.Portal.Node.delete", str_childselect);
            }
            return int_errorid;



        }

        #endregion
        #region "pasteall"
        /// <summary>
        /// Reads every buffered clipboard entry for the session and pastes each one into this node
        /// in the order returned. Column 4 of each row is the action and column 3 is the node id.
        /// The first failure stops the remaining entries, and an exception is logged and turned
        /// into -1.
        /// </summary>
        public int pasteall(string str_sessionid)
        {

            int int_errorid=-1;
            rolebuffer obj_buffer = null;
            DataSet obj_dataset = null;
            int int_action;
            string str_nodeid;
            try
            {
                obj_buffer = new rolebuffer();
                obj_buffer.db = obj_db;
                obj_buffer.loggedinuser = obj_user;
                int_errorid = obj_buffer.getallbuffers(str_sessionid, out obj_dataset);
                if (int_errorid != 0)
                {
                    return int_errorid;
                }

                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {

                        for (int int_i = 0; int_i < obj_dataset.Tables[0].Rows.Count; int_i++)
                        {
                            int_action = Convert.ToInt32(obj_dataset.Tables[0].Rows[int_i][4].ToString());
                            str_nodeid = obj_dataset.Tables[0].Rows[int_i][3].ToString();
                            int_errorid = pasteobject(int_action, str_nodeid);
                            if (int_errorid != 0)
                            {
                                return int_errorid;
                            }
                        }

                    }
                    obj_dataset.Dispose();
                }
                obj_dataset = null;

                obj_buffer.Dispose();
                obj_buffer = null;


            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "pasteall", "");
                int_errorid = -1;
            }
            return int_errorid;



        }
        /// <summary>
        /// Action 1 copies and action 2 moves; any other value does nothing and returns -1.
        /// Exceptions from either path are logged and mapped to -1.
        /// </summary>
        public int pasteobject(int int_action, string str_nodeid)
        {
            int int_errorid;
            int_errorid = -1;
            try
            {
                if (int_action == 1)
                {
                    int_errorid = copypastenode(str_nodeid);

                }
                else if (int_action == 2)
                {
                    int_errorid = cutpastenode(str_nodeid);
                }
               
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "pasteobject", "");
                int_errorid = -1;
            }
            return int_errorid;
        }
        /// <summary>
        /// Always returns 0: the child list is filled by getchildnodes, whose outcome is not passed
        /// back to the caller.
        /// </summary>
        public int getnodelist(string str_parentnodeid, out nodelist obj_list)
        {
            obj_list = new nodelist();
            obj_list.nodeparentid = str_parentnodeid;
            obj_list.loggedinuser = obj_user;
            obj_list.db = obj_db;
            obj_list.getchildnodes();
            return 0;

        }
        /// <summary>
        /// Copies the given node, its user links and, recursively, its children under this node,
        /// giving each copy a new id. Code 1007 means the source was not found. Code 1008 means
        /// that this node is the source or lies inside the source's subtree, found when the
        /// source's lid is less than or equal to this node's and its rid is greater than or equal
        /// to it. For example, a source with lid 2 and rid 9 against a target with lid 4 and rid 5
        /// gives 1008.
        /// </summary>
        private int copypastenode(string str_nodeid)
        {
            int int_errorid = -1;
            try
            {



                //loading the node to be copied
                string str_outputid = "";
                node obj_otherlist;
                obj_otherlist = new node();
                obj_otherlist.db = obj_db;
                obj_otherlist.loggedinuser = obj_user;
                obj_otherlist.load(str_nodeid);
                if (obj_otherlist.ifexists == false)
                {
                    obj_otherlist.Dispose();
                    obj_otherlist = null;
                    return 1007;
                }
                if (obj_otherlist.lid <= lid && obj_otherlist.rid >= rid)
                {
                    obj_otherlist.Dispose();
                    obj_otherlist = null;
                    return 1008;
                }
                string str_xml = nodexml;
                // The source's own nodexml becomes the input for addchildnode with addnew set to
                // true, so the role and module values are cloned under this node.
                int_errorid = addchildnode(obj_otherlist.nodexml, true, out str_outputid);
                if (int_errorid == 0)
                {
                    string str_query = "";
                    // Copies each user linked to the source onto the new node, leaving out users
                    // the new node already has so that no user is linked twice.
                    str_query = "insert into " + obj_db.datadb + "portal_nodeusers " + obj_db.rowlock + " (node_id,user_kid)  select '" + sqlescape(str_outputid) + "',user_kid from " + obj_db.datadb + "portal_nodeusers portal_nodeusers " + obj_db.nolock + "  where node_id='" + sqlescape(obj_otherlist.id) + "' and user_kid not in (select user_kid from  " + obj_db.datadb + "portal_nodeusers portal_nodeusers " + obj_db.nolock + "  where node_id='" + sqlescape(str_outputid) + "')";
                    obj_db.Execute(str_query);
                    nodelist obj_otherlist_child = null;
                    int_errorid = getnodelist(obj_otherlist.id, out obj_otherlist_child);
                    if (obj_otherlist_child != null)
                    {
                        if (obj_otherlist_child.items.Count > 0)
                        {
                            // Children are pasted into a fresh node loaded with the new id, so the
                            // recursion places each child copy under the copy and not under this
                            // node.
                            node obj_node = new node();
                            obj_node.db = obj_db;
                            obj_node.loggedinuser = obj_user;
                            obj_node.load(str_outputid);
                            foreach (node obj_item in obj_otherlist_child.items)
                            {
                                string str_childid = obj_item.id;
                                obj_item.Dispose();
                                // A child whose id equals this node's id is not copied, which
                                // keeps the copy from descending into itself.
                                if (id != str_childid)
                                {

                                    int_errorid = obj_node.pasteobject(1, str_childid);
                                    if (int_errorid != 0)
                                    {
                                        return int_errorid;
                                    }
                                }
                            }

                            obj_node.Dispose();
                            obj_node = null;
                        
                        }
                        obj_otherlist_child.Dispose();
                    }
                    obj_otherlist_child = null;

                }

                obj_otherlist.Dispose();
                obj_otherlist = null;

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "copypastenode", "");
                int_errorid = -1;
            }
            return int_errorid;
           


        }
        /// <summary>
        /// Moves the given node under this node. It first runs the same 1007 and 1008 checks as the
        /// copy, then locks the moved subtree, points the source's parent at this node, and
        /// recomputes lid and rid through curnodeupdatelid. Exceptions are logged and mapped to -1.
        /// </summary>
        private int cutpastenode(string str_nodeid)
        {
            int int_errorid = -1;
            int int_otherlid = 0;
            int int_otherrid = 0;
            string str_oldparentid = "";
            string str_query ="";

            try
            {



                //loading the node to be moved
                node obj_otherlist;
                obj_otherlist = new node();
                obj_otherlist.db = obj_db;
                obj_otherlist.loggedinuser = obj_user;
                obj_otherlist.load(str_nodeid);
                if (obj_otherlist.ifexists == false)
                {
                    obj_otherlist.Dispose();
                    obj_otherlist = null;
                    return 1007;
                }
                if (obj_otherlist.lid <= lid && obj_otherlist.rid >= rid)
                {
                    obj_otherlist.Dispose();
                    obj_otherlist = null;
                    return 1008;
                }
                int_otherlid = obj_otherlist.lid;
                int_otherrid = obj_otherlist.rid;
                str_oldparentid = obj_otherlist.parentid;
                obj_otherlist.Dispose();
                obj_otherlist = null;
                //setting all the child nodes as locked
                str_query = "update " + obj_db.datadb + "portal_roles " + obj_db.rowlock + " set islocked=1 where portal_roles.hierarchy_id='" + sqlescape(hierarchyid) + "' and portal_roles.lid>=" + int_otherlid.ToString() + " and portal_roles.rid<=" + int_otherrid.ToString() + " and portal_roles.tenant_id='" + obj_db.tenantid + "'";
                int_errorid = obj_db.Execute(str_query);
                if (int_errorid != 0)
                {
                    return int_errorid;
                }
                // Only the moved node's parent pointer changes here. Its descendants keep their
                // parents, and their lid and rid are rebuilt in the next step.
                str_query = "update " + obj_db.datadb + "portal_roles " + obj_db.rowlock + " set node_parentid='" + sqlescape(id) + "' where hierarchy_id='"+sqlescape(hierarchyid)+"' and node_id='" + sqlescape(str_nodeid) + "' and portal_roles.tenant_id='" + obj_db.tenantid + "'";
                int_errorid = obj_db.Execute(str_query);
                if (int_errorid != 0)
                {
                    return int_errorid;
                }
                int_errorid = curnodeupdatelid(str_nodeid);
                if (int_errorid != 0)
                {
                    return int_errorid;
                }

	            
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "cutpastenode", "");
                int_errorid = -1;
            }
            return int_errorid;

        }
        /// <summary>
        /// Runs portal_reconfigurenode for the given node with its hierarchy and parent, then
        /// recurses into each child. Parents are therefore processed before their children, depth
        /// first. If the node is not found, the result stays -1. Otherwise it is 0 unless the
        /// procedure or a child fails, and the first failure is returned at once.
        /// </summary>
        private int curnodeupdatelid(string str_nodeid)
        {

            int int_errorid = -1;
            node obj_otherlist = new node();
            obj_otherlist.db = obj_db;
            obj_otherlist.loggedinuser = obj_user;
            obj_otherlist.load(str_nodeid);
            if (obj_otherlist.ifexists == true)
            {
                //updating all the lids and rids according for the current root
                int_errorid = obj_db.ExecuteProcedure(obj_db.datadb + "portal_reconfigurenode", "'" + sqlescape(hierarchyid) + "','" + sqlescape(obj_otherlist.parentid) + "','" + sqlescape(obj_otherlist.id) + "'");
                if (int_errorid != 0)
                {
                    obj_otherlist.Dispose();
                    return int_errorid;
                }
                nodelist childnodes = null;

                // The code from getnodelist, which is always 0, replaces the procedure's 0. A node
                // without children therefore ends with 0.
                int_errorid = getnodelist(obj_otherlist.id, out childnodes);
                if (childnodes != null)
                {
                    if (childnodes.items.Count > 0)
                    {
                        foreach (node obj_node in childnodes.items)
                        {
                            string str_tnodeid = obj_node.id;
                            obj_node.Dispose();
                            int_errorid = curnodeupdatelid(str_tnodeid);
                            if (int_errorid != 0)
                            {
                                return int_errorid;
                            }

                        }
                    }
                    childnodes.Dispose();
                }
                childnodes = null;
            }
            obj_otherlist.Dispose();
            obj_otherlist = null;

            return int_errorid;
        }
        #endregion
        #region Edit
        /// <summary>
        /// Updates the loaded node's role and module columns from a Nodeconfig XML and raises the
        /// edit event. There is no try block, so malformed XML, or an unloaded node whose null id
        /// reaches Replace, throws to the caller.
        /// </summary>
        public int edit(string str_xml)
        {
            int int_errorid = -1;
            string str_id = "";
            string str_inputid = "";
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(str_xml);

            ICollection obj_items;
            usermodulelist obj_modulelist = new usermodulelist();
            obj_modulelist.db = obj_db;
            obj_modulelist.loggedinuser = obj_user;
            obj_modulelist.getmodules();
            obj_items = obj_modulelist.items;
            XmlNodeList xmlRoleNodes = xmlDoc.SelectNodes("//Nodeconfig/role");
            if (xmlRoleNodes.Count > 0)
            {
                // Only the first role element is read. Without one, str_inputid stays "" and that
                // empty value is written as the role.
                str_inputid = xmlRoleNodes.Item(0).InnerXml.ToString();
            }
            xmlRoleNodes = null;
            // When the module collection is null, no update runs and the method returns -1.
            if (obj_items != null)
            {
                
                    // A level-1 node gets a direct UPDATE of role_id. Any other node that has a
                    // parent goes through portal_role_update with its parent id. A node that fits
                    // neither case returns -1.
                    if (nodelevel == 1)
                    {


                        str_id = "update " + obj_db.datadb + "portal_roles " + obj_db.rowlock + " set role_id = '" + str_inputid.Replace("'", "''") + "' where node_id='" + id.Replace("'", "''") + "' and hierarchy_id = '" + hierarchyid.Replace("'", "''") + "' and portal_roles.tenant_id='" + obj_db.tenantid + "'";
                        int_errorid = obj_db.Execute(str_id);
                        if (int_errorid != 0)
                        {
                            return int_errorid;
                        }

                        // Index 0 is passed because the XML is expected to hold a single
                        // Nodeconfig. An empty module collection makes updatequery return -1, and
                        // the edit then returns that code after the role has already been written.
                        int_errorid = updatequery(0, id, ref obj_items, ref xmlDoc);
                        if (int_errorid != 0)
                        {
                            return int_errorid;
                        }

                    }
                    else if (parentid != "" && parentid != null)
                    {
                        int_errorid = obj_db.ExecuteProcedure(obj_db.datadb + "portal_role_update", "'" + id.Replace("'", "''") + "','" + str_inputid.Replace("'", "''") + "','" + parentid.Replace("'", "''") + "','" + hierarchyid.Replace ("'","''") + "'");
                        if (int_errorid != 0)
                        {
                            return int_errorid;
                        }
                       
                        int_errorid = updatequery(0, id, ref obj_items, ref xmlDoc);
                    }
                
            }
            obj_items = null;
            if (int_errorid != 0)
            {
                return int_errorid;
            }

            int_errorid = raisevent("00E0034");
            if (int_errorid != 0)
            {
                return int_errorid;
            }
            xmlDoc = null;
            obj_modulelist.Dispose();
            obj_modulelist = null;
            return int_errorid;
        }
        /// <summary>
        /// Takes the inner markup of the first matching element, or "", for a document that holds
        /// one Nodeconfig. Unlike the indexed overload, it does not check for an empty tag name.
        /// </summary>
        private void getparameterid(ref XmlDocument obj_xmldoc,  string str_tagname, out string str_parameterid)
        {
            str_parameterid = "";
            XmlNodeList xmlIds = obj_xmldoc.SelectNodes("//Nodeconfig/" + str_tagname);
            if (xmlIds.Count > 0)
            {
                str_parameterid = xmlIds.Item(0).InnerXml.ToString();
            }
            xmlIds = null;
        }
        #endregion
        #region validate methods
        /// <summary>
        /// Lists the tenant's roles that are not held by any node enclosing this one, whose lid is
        /// smaller and rid larger than this node's. With bool_edit false, the comparisons include
        /// equality, so this node's own role is excluded as well. With bool_edit true, the
        /// comparisons are strict, so the node's current role stays selectable. Exceptions go to
        /// errorlogger rather than to db, and the result then stays -1 with a null dataset.
        /// </summary>
        public int getpossiblechildroles(bool bool_edit,out DataSet obj_dataset)
        {
            obj_dataset = null;
            int int_errorid=-1;
            string str_select="";
            try
            {
                if (bool_edit == true)
                {
                    str_select = "select role_id,role_name,role_full_name  from " + obj_db.datadb + "portal_role_master portal_role_master "+obj_db.nolock+" where role_id not in (select b.role_id from " + obj_db.datadb + "portal_roles a " + obj_db.nolock + " inner join " + obj_db.datadb + "portal_roles b " + obj_db.nolock + " on a.hierarchy_id='" + sqlescape(hierarchyid) + "' and a.hierarchy_id=b.hierarchy_id and a.node_id='" + sqlescape(id) + "' and a.lid > b.lid and a.rid < b.rid) and portal_role_master.tenant_id='" + obj_db.tenantid + "' order by role_name ";
                }
                else
                {
                    str_select = "select role_id,role_name,role_full_name  from " + obj_db.datadb + "portal_role_master portal_role_master "+obj_db.nolock+" where role_id not in (select b.role_id from " + obj_db.datadb + "portal_roles a " + obj_db.nolock + " inner join " + obj_db.datadb + "portal_roles b " + obj_db.nolock + " on a.hierarchy_id='" + sqlescape(hierarchyid) + "' and a.hierarchy_id=b.hierarchy_id and a.node_id='" + sqlescape(id) + "' and a.lid >= b.lid and a.rid <= b.rid) and portal_role_master.tenant_id='" + obj_db.tenantid + "' order by role_name ";
                }
                int_errorid = obj_db.GetDataSet(str_select, out obj_dataset);
            }
            catch (Exception ex) 
            {
                errorlogger.logerror(ex );
            }
            return int_errorid;
        }
        #endregion
        #region user assignment
        /// <summary>
        /// Links one user to this node and raises the assignment event. With bool_leafnode false,
        /// all existing links are removed first, so the user becomes the node's only user. With
        /// true, the user is added next to the existing links. The first non-zero code is returned,
        /// and exceptions are logged with the last SQL text.
        /// </summary>
        public int assignuser(string str_userid, bool bool_leafnode)
        {
            int int_errorid = -1;
            string str_select ="";
            try
            {
                if (bool_leafnode == false)
                {

                    int_errorid = deletenodeuser();
                    if (int_errorid != 0)
                    {
                        return int_errorid;
                    }
                } 
                    str_select = "select count(*) from " + obj_db.datadb + "portal_nodeusers "+obj_db.nolock+" where node_id='" + sqlescape(id) + "' and user_kid='" + sqlescape(str_userid) + "'";
                    string str_count;
                    int_errorid = obj_db.GetSingleValue(str_select, 0, out str_count);
                    if (int_errorid != 0)
                    {
                        return int_errorid;
                    }
                    // Inserts only when no link exists yet. The INSERT ... SELECT copies the
                    // user_kid from portal_user, so a user who is not activated adds no row. The
                    // event is raised in either case.
                    if (Convert.ToInt32(str_count) == 0)
                    {
                        str_select = "insert into " + obj_db.datadb + "portal_nodeusers " + obj_db.rowlock + " (node_id,user_kid) select '" + sqlescape(id) + "',user_kid from " + obj_db.sessiondb + "portal_user portal_user "+obj_db.nolock+" where user_kid='" + str_userid.Replace("'", "''") + "' and user_isactivated=1";
                        int_errorid = obj_db.Execute(str_select);
                        if (int_errorid != 0)
                        {
                            return int_errorid;
                        }
                    }
                    int_errorid = raisevent("00E0036");
                    if (int_errorid != 0)
                    {
                        return int_errorid;
                    }

               

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.node.assignuser", str_select);
            }
            return int_errorid;

        }
        /// <summary>
        /// Looks up a user by name and returns its user_kid together with loaduserbyname's code.
        /// The local obj_user hides the field of the same name, so the logged-in user is left
        /// untouched.
        /// </summary>
        private int getuserkid(string str_username, out string str_userid)
        {
            str_userid = "";
            int int_errorid=-1;
            try
            {
                user obj_user;
                obj_user = new user();
                obj_user.db = obj_db;
                int_errorid = obj_user.loaduserbyname(str_username);
                str_userid = obj_user.user_kid;
                obj_user.Dispose();
                obj_user = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.node.getuserkid", "");
            }
            return int_errorid;

        }

        /// <summary>
        /// Removes every user link of this node. The rows are matched by node_id alone.
        /// </summary>
        private int deletenodeuser()
        {
            int int_errorid=-1;
            string str_select = "";
            try
            {
                //deleting all the datas
                str_select = "delete from " + obj_db.datadb + "portal_nodeusers " + obj_db.rowlock + " where node_id = '" + sqlescape(id) + "'";
                int_errorid = obj_db.Execute(str_select);
                if (int_errorid != 0)
                {
                    return int_errorid;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.node.deletenodeuser", str_select);
            }
            return int_errorid;
        }

        /// <summary>
        /// Runs before children are added. It fetches this node's users, and when there is more
        /// than one, it feeds the node's own nodeuserxml back through assignusers. The result of
        /// assignusers is ignored. Only getnodeuser's code, or -1 after a logged exception, is
        /// returned.
        /// </summary>
        private int checkparentnode()
        {
            int int_errorid = -1;
            DataSet obj_dataset = null;
            string str_xml = "";
            try
            {
                node obj_node = new node();
                obj_node.db = obj_db;
                obj_node.loggedinuser = obj_user;
                obj_node.load(parentid);

                int_errorid = getnodeuser(id, out obj_dataset);
                if(int_errorid !=0)
                {
                    return int_errorid ;
                }
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 1)
                    {
                        str_xml = nodeuserxml;
                        assignusers(str_xml, true);
                    }
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
                obj_node.Dispose();
                obj_node = null;




            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.node.checkparentnode", "");
            }
            return int_errorid ;
        }
        /// <summary>
        /// Applies a Nodeuser user list to this node according to this node's role. An empty or
        /// missing list removes all of the node's users. A single user replaces the existing ones.
        /// For a leaf role, several users replace the old set together. For a non-leaf role, the
        /// first user goes on this node, and each further user gets a new sibling node. Every path
        /// that gets that far raises the assignment event.
        /// </summary>
        public int assignusers(string str_xml, bool bool_forceseperate)
        {
            int int_errorid = -1;
            XmlDocument xmlDoc = new XmlDocument();
            int int_leafnode;
            bool bool_success = false;
            try
            {
                role obj_role;
                obj_role = new role();
                obj_role.db = obj_db;
                obj_role.loggedinuser = obj_user;
                obj_role.load(roleid);
                int_leafnode = obj_role.leafnode;
                obj_role.Dispose();
                if (str_xml != "" && str_xml != null)
                {
                    xmlDoc.LoadXml(str_xml);

                    XmlNodeList xmlUsers = xmlDoc.SelectNodes("//Nodeuser/user");
                    if (xmlUsers.Count > 0)
                    {
                        bool_success = true;
                        // A single user goes through assignuser with false, which clears the
                        // node's existing links before adding it.
                        if (xmlUsers.Count == 1)
                        {
                            int_errorid = assignuser(xmlUsers.Item(0).InnerXml.ToString(),false);
                            if (int_errorid != 0)
                            {
                                return int_errorid;
                            }


                        }
                        else if (xmlUsers.Count > 1)
                        {


                            // For a leaf role, the old links are cleared once and each user is
                            // then appended with true, so all listed users end up on this one
                            // node.
                            if (int_leafnode == 1)
                            {
                                int_errorid = deletenodeuser();
                                if (int_errorid != 0)
                                {
                                    return int_errorid;
                                }

                            }
                            for (int int_i = 0; int_i < xmlUsers.Count; int_i++)
                            {
                                if (int_leafnode == 1)
                                {
                                 
                                    int_errorid = assignuser(xmlUsers.Item(int_i).InnerXml.ToString(), true);
                                    if (int_errorid != 0)
                                    {
                                        return int_errorid;
                                    }


                                    
                                    }
                                  

                                    
                                    
                                else if (int_leafnode != 1)
                                {
                                    string str_userid = "";
                                    string str_count = "";
                                    if (int_i == 0)
                                    {
                                        
                                        str_userid = xmlUsers.Item(0).InnerXml.ToString();
                                        // A user is placed only if no node with this role in this
                                        // hierarchy already has them. For example, with users A, B
                                        // and C all new, A replaces this node's users, while B and
                                        // C each get their own sibling node.
                                        int_errorid = getusercount(str_userid, out str_count);
                                        if (int_errorid != 0)
                                        {
                                            return int_errorid;
                                        }
                                        if (Convert.ToInt32(str_count) == 0)
                                        {
                                         
                                            int_errorid = assignuser(xmlUsers.Item(0).InnerXml.ToString(), false);
                                            if (int_errorid != 0)
                                            {
                                                return int_errorid;
                                            }
                                        }
                                    }
                                    if (int_i > 0)
                                    {

                                        str_userid = xmlUsers.Item(int_i).InnerXml.ToString();
                                        int_errorid = getusercount(str_userid, out str_count);
                                        if (int_errorid != 0)
                                        {
                                            return int_errorid;
                                        }
                                        if (Convert.ToInt32(str_count) == 0)
                                        {
                                            string str_nodexml = "";
                                            string str_nodeid = "";
                                            // The new sibling is a copy of this node's Nodeconfig
                                            // added under this node's parent with a fresh id. The
                                            // extra user is then linked to that copy alone.
                                            str_nodexml = nodexml;
                                            node obj_parentnode = new node();
                                            obj_parentnode.db = obj_db;
                                            obj_parentnode.loggedinuser = obj_user;
                                            obj_parentnode.load(parentid);
                                            int_errorid = obj_parentnode.addchildnode(str_nodexml, true, out str_nodeid);
                                            obj_parentnode.Dispose();
                                            if (int_errorid != 0)
                                            {
                                                return int_errorid;
                                            }
                                            node obj_newnode = new node();
                                            obj_newnode.db = obj_db;
                                            obj_newnode.loggedinuser = obj_user;
                                            obj_newnode.load(str_nodeid);
                                            int_errorid = obj_newnode.assignuser(xmlUsers.Item(int_i).InnerXml.ToString(), false);
                                            obj_newnode.Dispose();
                                            if (int_errorid != 0)
                                            {
                                                return int_errorid;
                                            }

                                        }
                                    }
                                }
                            }
                        }
                        

                    }
                    else
                    {
                        int_errorid = 0;
                    }
                        xmlUsers = null;
                }
                else
                {
                    int_errorid = 0;
                }
                // Reached when the XML is empty or lists no users, and it clears all of the node's
                // links. The code from this step is then overwritten by raisevent's.
                if (bool_success == false)
                {
                    int_errorid = deletenodeuser(); 
                }
                int_errorid = raisevent("00E0037");
                if (int_errorid != 0)
                {
                    return int_errorid;
                }

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.node.assignusers", "");
            }
            xmlDoc = null;
            return int_errorid ;
        }
        /// <summary>
        /// Counts the links between the user and every node in this node's hierarchy and tenant
        /// that carries this node's role. The count comes back as text for Convert.ToInt32.
        /// </summary>
        private int getusercount(string str_userkid, out string str_count)
        {
            str_count = "";
            int int_errorid = -1;
            string str_select = "";
            try
            {
                str_select = "select count(*) from " + obj_db.datadb + "portal_nodeusers portal_nodeusers " + obj_db.nolock + " where node_id in(select node_id from " + obj_db.datadb + "portal_roles portal_roles " + obj_db.nolock + " where hierarchy_id='" + sqlescape(hierarchyid) + "' and role_id='" + sqlescape(roleid) + "' and tenant_id='" + obj_db.tenantid + "' )and user_kid='" + sqlescape(str_userkid) + "'";
                int_errorid = obj_db.GetSingleValue(str_select, 0, out str_count);

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.node.getusercount", str_select);
            }
            return int_errorid;
        }

        /// <summary>
        /// Finds the active tenant users who hold this node's role through portal_roleuser. Each
        /// user module then adds an inner join that filters those users further. A node with a
        /// value in a module column keeps the users whose row in the module's user table has the
        /// same value. A node with an empty or null module column keeps the users for whom that
        /// table has a row with user_kid '000'. The results are distinct and sorted by last name.
        /// </summary>
        public int getnewroleusers(out DataSet obj_dataset)
        {
            int int_errorid = -1;
            string str_select = "";
            obj_dataset = null;
            try
            {
               

                //selecting all the users according this gl root
                str_select = "select distinct portal_user.user_lastname,portal_user.user_kid from " + obj_db.datadb + "portal_roles portal_roles " + obj_db.nolock + "  inner join " + obj_db.datadb + "portal_roleuser portal_roleuser  " + obj_db.nolock + " on portal_roles.node_id='" + sqlescape(id) + "' and portal_roles.tenant_id='" + obj_db.tenantid + "' and portal_roles.role_id=portal_roleuser.role_id " +
                    " inner join " + obj_db.sessiondb + "portal_user portal_user  " + obj_db.nolock + " on portal_roleuser.user_kid=portal_user.user_kid and portal_user.user_isactivated=1  and portal_user.tenant_id='" + obj_db.tenantid + "'";
                usermodulelist obj_modulelist = new usermodulelist();
                obj_modulelist.db = obj_db;
                obj_modulelist.loggedinuser = obj_user;
                obj_modulelist.getmodules();
                foreach (usermodules item in obj_modulelist.items)
                {
                    // The table and column names come from the module settings and are inserted as
                    // they stand, without escaping.
                    str_select = str_select + "  inner join " + obj_db.datadb + item.usertable + " " + item.usertable + " " + obj_db.nolock + " on ((portal_roles."+item.rolecolumnname+"<>'' and portal_roles."+item.rolecolumnname+" is not null and portal_user.user_kid="+item.usertable+".user_kid and portal_roles."+item.rolecolumnname+"="+item.usertable+"."+item.rolecolumnname+") or  ((portal_roles."+item.rolecolumnname+"='' or portal_roles."+item.rolecolumnname+" is null) and "+item.usertable+".user_kid='000'))";
                    item.Dispose();
                }
                obj_modulelist.Dispose();
                obj_modulelist = null;
                str_select = str_select + " order by portal_user.user_lastname";
                int_errorid = obj_db.GetDataSet(str_select, out obj_dataset);

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.node.getnewroleusers", str_select);
            }
            return int_errorid ;
        }
       
        /// <summary>
        /// Returns user_kid as column 0 and the last name as column 1 for every user linked to the
        /// given node, sorted by last name. nodeuserxml reads column 0.
        /// </summary>
        public int getnodeuser(string str_nodeid, out DataSet obj_dataset)
        {
            obj_dataset = null;
            int int_errorid = -1;
            string str_select = "";
            try
            {
                str_select = "select portal_nodeusers.user_kid,portal_user.user_lastname from " + obj_db.datadb + "portal_nodeusers portal_nodeusers " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + "on node_id ='" + sqlescape(str_nodeid) + "' and portal_user.user_kid=portal_nodeusers.user_kid and portal_user.tenant_id='" + obj_db.tenantid + "' order by user_lastname asc";
                int_errorid = obj_db.GetDataSet(str_select, out obj_dataset);
            }
            catch(Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Portal.node.getnodeuser", str_select);
            }
            return int_errorid;
        }
        
        #endregion
        #region eventgeneration
        /// <summary>
        /// Wraps the loaded row, converted by xform under the name rolehierarchy, in an Event
        /// document with object type 0016 and the caller's action id, then stores it through
        /// eventms. The node must have a loaded row, because Rows[0] is read without the ifexists
        /// check. Any non-zero result from addevent is replaced by 221071.
        /// </summary>
        public int raisevent(string str_actionid)
        {
            int int_errorid = -1;
            string str_xform;
            bool bool_islogged = false;
            xform.converttoxform(obj_dataset.Tables[0].Rows[0], "rolehierarchy", out str_xform);
            string str_source = "<Event><source><objectid>" + id + "</objectid><objecttype>0016</objecttype><actionid>" + str_actionid + "</actionid><model>" + str_xform + "</model></source></Event>";
            eventms obj_eventinfo = null;
            eventms obj_eventms = new eventms();
            obj_eventms.db = obj_db;
            obj_eventms.loggedinuser = obj_user;
            int_errorid=obj_eventms.addevent("0", id, "0016", str_actionid , 3, "", str_source, out obj_eventinfo,out bool_islogged);
            if (int_errorid != 0)
            {
                int_errorid=221071;
                return int_errorid;
            }
            if (obj_eventinfo != null)
            {
                obj_eventinfo.Dispose();
            }
            obj_eventinfo = null;

            obj_eventms.Dispose();
            obj_eventms = null;

            return int_errorid;
        }
        #endregion

        #region idisposable
        // Protected implementation of Dispose pattern. 
        protected virtual void Dispose(bool disposedStatus)
        {
            // Only the disposing path releases anything and sets IsDisposed. A finalizer call does
            // nothing, so a later explicit Dispose still runs.
            if (!IsDisposed) 
            {
                if (disposedStatus) 
                {
                    // Free managed resources.
                    obj_user  = null;
                    // The db and user references are only cleared, not disposed, because the same
                    // objects belong to the caller and are shared with other instances. Only the
                    // dataset owned by this node is disposed.
                    obj_db = null;
                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null ;
                    



                    IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // Suppresses the finalizer because the work has already been done.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Calls Dispose(false), which releases nothing in this class.
        /// </summary>
        ~node()
        {
            Dispose(false);
        }
        #endregion

    }
}
