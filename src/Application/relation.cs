/*
 * Keeps one relationship row from appl_relationship_master in memory and builds SQL and XML around
 * it. load or datarow fills a private DataSet, and the read-only properties read columns of its
 * first row by position. edit, delete and getchildobjects return 316 when no row is loaded. Node
 * rows in appl_relationship_node carry lid/rid intervals and node_level, and the query builders
 * join on interval containment to move from one node to the nodes inside it. getconditions and
 * getrelationshipsql turn per-node rows of appl_relationship_param into WHERE and JOIN text, while
 * export and import carry the master row, its nodes and their parameters to and from XML. db and
 * loggedinuser must be set before any database call.
 */
using System;
using System.Data;
using System.Xml;
using Fendetec.Util;
using System.Linq;
using System.Text;
namespace Fendetec.Application
{
    /// <summary>
    /// Follows the Dispose(bool) pattern: the public Dispose and the finalizer both route into the
    /// protected overload, and only the disposing path releases anything.
    /// </summary>
    public class relation : IDisposable, Fendetec.Global.IFendetecObject
    {
        /// <summary>
        /// Database helper behind every query, every error log and the configdb, sessiondb, nolock
        /// and rowlock fragments spliced into SQL text; it must be assigned through db before load
        /// or any query, or the first member access throws NullReferenceException.
        /// </summary>
        private Fendetec.Util.karomidb obj_db;
        /// <summary>
        /// Handed on to every helper object this class creates (eventms, view, conditionsql,
        /// nodelist, node, version); on import its getdefaultcreator maps the exported creator id.
        /// </summary>
        private Fendetec.Security.user obj_user;
        /// <summary>
        /// Holds the loaded relationship as table 0, row 0, with columns in selectedcolumns order:
        /// 0 id, 1 name, 2 description, 3 object id, 4 object type, 5 last name, 6 created by, 7
        /// created date, 8 access type, 9 tenant id.
        /// </summary>
        private DataSet obj_dataset;
        private string str_moduleid;
        private string str_versionid;
        /// <summary>
        /// Set only on the disposing path, so a finalizer call leaves it false.
        /// </summary>
        private bool IsDisposed;
        /// <summary>
        /// Clone copies the parent DataSet's schema but none of its rows, and ImportRow then copies
        /// the single given row. The getters and builders then see exactly one row, just as they
        /// would after load. The row's columns should follow the layout of selectedcolumns, because
        /// every getter reads by position.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Clone copies the schema only, so the new set starts with no rows and ends up holding
            // exactly the imported one.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        /// <summary>
        /// There are no parameters since this class does not derive from BaseObject </summary>
        public relation()
        {
        }
        /// <summary>
        /// Must be set before load, edit, delete, import or any SQL builder, all of which read
        /// obj_db without a null check.
        /// </summary>
        public Fendetec.Util.karomidb db
        {
            set { obj_db = value; }
            get { return obj_db; }
        }
        /// <summary>
        /// Used only to pass the current user to helper objects and to checkUserId.
        /// </summary>
        public Fendetec.Security.user loggedinuser
      {
          set { obj_user = value; }
          get { return obj_user; }
      }
        public string versionid
        {
            set { str_versionid = value; }
        }
        public string moduleid
        {
            set { str_moduleid = value; }
        }
        /// <summary>
        /// True only when a DataSet is held and its first table has at least one row. load with an
        /// id that matches nothing leaves an empty table, which makes this false. Every column
        /// getter returns null (or 0 for accesstype) in that case.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Column 0 of the row as text, or null when nothing is loaded. The SQL builders call
        /// Replace on it, so they need a loaded row.
        /// </summary>
        public string id
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                return null;
            }
        }
        public string name
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                return null;
            }
        }
        public string relationdescription
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                return null;
            }
        }
        public string objectid
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                return null;
            }
        }
        public string objecttype
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// Column 5 comes from the literal '' as user_lastname in selectedcolumns, so a row read
        /// through load always gives an empty string here.
        /// </summary>
        public string lastname
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][5].ToString();
                }
                return null;
            }
        }
        public string createdby
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][6].ToString();
                }
                return null;
            }
        }
        public string createddate
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][7].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// Parses column 8 as an int. The result is 0 when nothing is loaded or the text does not
        /// parse; for example, a DBNull value turns into "" and fails TryParse.
        /// </summary>
        public int accesstype
        {
            get
            {
                int int_access = 0;
                if (ifexists == true)
                {
                    if (!int.TryParse(obj_dataset.Tables[0].Rows[0][8].ToString(), out int_access))
                    {
                        int_access = 0;
                    }
                }
                return int_access;
            }
        }
        public string tenantid
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][9].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// Serializes the loaded row with xform.converttoxform under the tag relationship and wraps
        /// it, with this id and str_actionid, in an Event document. It then records the document
        /// through a fresh eventms bound to this object's db and user. Returns 0 on success, or
        /// 221071 as soon as addevent returns nonzero. An exception, such as Rows[0] on an empty
        /// table, is logged and the result stays -1 or the last value set.
        /// </summary>
        public int raisevent(string str_actionid)
        {
            int int_retval = -1;
            string str_datasource;
            bool Err = false;
            try
            {
                Fendetec.Util.xform.converttoxform(obj_dataset.Tables[0].Rows[0], "relationship", out str_datasource);
                // The objecttype element is fixed at 2106, the same value passed to addevent
                // below.
                string str_details = "<Event><source><objectid>" + this.id + "</objectid>" +
                                            "<objecttype>2106</objecttype>" +
                                            "<actionid>" + str_actionid + "</actionid>" +
                                            "<model>" + str_datasource + "</model>" +
                                       "</source></Event>";
                Messaging.eventms objevm = null;
                Messaging.eventms objeventms = new Messaging.eventms();
                objeventms.db = this.obj_db;
                objeventms.loggedinuser = this.obj_user;
                // Only the integer result decides success; any nonzero value is replaced by
                // 221071.
                int_retval = objeventms.addevent("21", this.id, "2106", str_actionid, 3, "", str_details, out objevm, out Err);
                if (int_retval != 0)
                {
                    int_retval = 221071;
                    return int_retval;
                }
                if (objevm != null)
                {
                    objevm.Dispose();
                }
                objevm = null;
                objeventms.Dispose();
                objeventms = null;
            }
            catch (Exception excp)
            {
                obj_db.logerror(excp, "Fendetec.Application.relation.raiseevent", "");
            }
            return int_retval;
        }
        /// <summary>
        /// Column list used by load, and its order fixes the positional indexes in every property
        /// getter. Inserting or reordering a column shifts id, name and the rest. The fifth entry
        /// is a constant empty string rather than a real column.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                return "appl_relationship_master.relationship_id,appl_relationship_master.relationship_name, appl_relationship_master.rel_desc,appl_relationship_master.object_id,appl_relationship_master.object_type,'' as user_lastname,appl_relationship_master.created_by,appl_relationship_master.created_Date,appl_relationship_master.access_type,appl_relationship_master.tenant_id";
            }
        }
        /// <summary>
        /// Replaces obj_dataset with the result for the given id and returns GetDataSet's code. A
        /// null id throws on Replace; the exception is logged and rethrown.
        /// </summary>
        public int load(string str_relationshipid)
        {
            string str_sql = "";
            int int_retval = -1;
            try
            {
                // The inner join to portal_user on created_by drops a relationship whose creator
                // has no portal_user row, which leaves ifexists false. Quotes in the id are
                // doubled before splicing.
                str_sql = "select " + selectedcolumns + " from " + obj_db.configdb + "appl_relationship_master appl_relationship_master " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user pu " + obj_db.nolock + " on pu.user_kid = appl_relationship_master.created_by and  appl_relationship_master.relationship_id = '" + str_relationshipid.Replace("'", "''") + "' ";
                int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }
        /// <summary>
        /// Checks run in a fixed order and the first failure is returned: 316 means no row is
        /// loaded, then 302 for the name, 304 for the creator, 303 for the description and 305 for
        /// the object type. The length limits passed to ValidateParameter are 50, 6, 250 and 5. A
        /// GetSingleValue failure returns its code before anything is written. int_accesstype is
        /// written without any check.
        /// </summary>
        public int edit(string str_relationshipname, string str_crby, string str_reldesc, string str_objecttype, int int_accesstype)
        {
            string str_sql = "";
            int int_retval = -1;
            string str_cnt = "";
            string str_crdate = "";
            string str_sql1 = "";
            try
            {
                if (ifexists != true)
                {
                    return 316;
                }
                if (Util.glbfunctions.ValidateParameter(str_relationshipname, true, true, true, 50) == false)
                {
                    return 302;
                }
                if (Util.glbfunctions.ValidateParameter(str_crby, true, true, true, 6) == false)
                {
                    return 304;
                }
                if (Util.glbfunctions.ValidateParameter(str_reldesc, false, false, true, 250) == false)
                {
                    return 303;
                }
                if (Util.glbfunctions.ValidateParameter(str_objecttype, true, true, true, 5) == false)
                {
                    return 305;
                }
                // Uniqueness test: counts other relationships, with a different id, that already
                // use the new name. For example, renaming to Orders while another id holds Orders
                // gives 1, which leads to 310.
                str_sql = "select count(*) from " + obj_db.configdb + "appl_relationship_master " + obj_db.nolock + " where relationship_name = N'" + str_relationshipname.Replace("'", "''") + "' and relationship_id <>'" + id.Replace("'", "''") + "'";
                int_retval = obj_db.GetSingleValue(str_sql, 0, out str_cnt);
                if (Convert.ToInt32(int_retval) == 0)
                {
                    // Convert.ToInt32 throws if the count text is not numeric; the exception is
                    // logged and rethrown by the catch below.
                    if (Convert.ToInt32(str_cnt) == 0)
                    {
                        // Only this relationship's master row changes; the object type is not
                        // written here but on the node row below.
                        str_sql = "Update " + obj_db.configdb + "appl_relationship_master " + obj_db.rowlock + " set relationship_name = N'" + str_relationshipname.Replace("'", "''") + "'," +
                                     "created_by = '" + str_crby.Replace("'", "''") + "'" +
                                     ",rel_desc = '" + str_reldesc.Replace("'", "''") + "',access_type=" + int_accesstype +
                                     " where relationship_id = '" + id.Replace("'", "''") + "'";
                        int_retval = obj_db.Execute(str_sql);
                        // A failure here returns before the node row is touched.
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }
                        // node_level = 1 selects this relationship's top node. Its display_name
                        // follows the relationship name, and build_rolexml uses that display_name
                        // as the root name.
                        str_sql1 = "Update " + obj_db.configdb + "appl_relationship_node " + obj_db.rowlock + " set object_type = '" + str_objecttype.Replace("'", "''") + "'," +
                                    "display_name = N'" + str_relationshipname.Replace("'", "''") + "'" +
                                    " Where relationship_id = '" + id.Replace("'", "''") + "' and node_level = 1";
                        int_retval = obj_db.Execute(str_sql1);
                        // By this point the master update above has already been executed, so a
                        // failure here leaves the name changed on the master row only.
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }
                        // The event result becomes edit's return value, so 221071 here means the
                        // data was saved but the event was not recorded.
                        int_retval = raisevent("21E0023");
                    }
                    else
                    {
                        int_retval = 310;
                    }
                }
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }
        /// <summary>
        /// Deletes children before parents: parameters of every node, then the nodes, then the
        /// master row, then appl_link_data rows keyed by this id. Each step stops at the first
        /// nonzero code, and deletions already done stay done. obj_dataset still holds the deleted
        /// row afterwards, so raisevent can serialize it and ifexists stays true until load runs
        /// again.
        /// </summary>
        public int delete()
        {
            string str_sql;
            int int_retval;
            try
            {
                if (ifexists != true)
                {
                    return 316;
                }
                // The subquery finds parameters by node_id, so it must run while the node rows
                // still exist.
                str_sql = "delete from " + obj_db.configdb + "appl_relationship_param " + obj_db.rowlock + " where node_id in (select node_id from " + obj_db.configdb + "appl_relationship_node where relationship_id='" + id.Replace("'", "''") + "')";
                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                str_sql = "delete from " + obj_db.configdb + "appl_relationship_node " + obj_db.rowlock + " where  relationship_id = '" + id.Replace("'", "''") + "'";
                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                str_sql = "delete from " + obj_db.configdb + "appl_relationship_master " + obj_db.rowlock + " where  relationship_id = '" + id.Replace("'", "''") + "'";
                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                str_sql = "delete from " + obj_db.configdb + "appl_link_data " + obj_db.rowlock + " where link_data = '" + id.Replace("'", "''") + "'";
                int_retval = obj_db.Execute(str_sql);
                if (int_retval != 0)
                {
                    return int_retval;
                }
                int_retval = raisevent("21E0025");
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }
        /// <summary>
        /// Appends a node element under the single element whose id attribute equals str_parentid.
        /// If no element or several elements match, nothing is added and 0 is still returned. The
        /// parent must therefore already be in the document. SetAttribute escapes the values;
        /// objectid and type come in as empty strings from build_rolexml.
        /// </summary>
        private int add_childnodexml(XmlDocument docXML, string str_nodeid, string str_parentid, string str_nodename, string int_nodelevel, string str_objectid, string object_type)
        {
            XmlNodeList objXMLNodeList;
            XmlElement objXMLEle;
            try
            {
                objXMLNodeList = docXML.SelectNodes("//node[@id='" + str_parentid + "']");
                // Exactly one match is required; a duplicate id in the tree makes the child
                // disappear without any error.
                if (objXMLNodeList.Count == 1)
                {
                    objXMLEle = docXML.CreateElement("node");
                    objXMLEle.SetAttribute("id", str_nodeid);
                    objXMLEle.SetAttribute("name", str_nodename);
                    objXMLEle.SetAttribute("objectid", str_objectid);
                    objXMLEle.SetAttribute("type", object_type);
                    objXMLEle.SetAttribute("level", int_nodelevel.ToString());
                    objXMLNodeList.Item(0).AppendChild(objXMLEle);
                }
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            finally
            {
                objXMLEle = null;
                objXMLNodeList = null;
            }
            return 0;
        }
        /// <summary>
        /// Builds a nested node tree for this relationship into str_xml and returns GetDataSet's
        /// code. The join keeps every arn node of the relationship whose interval encloses some
        /// node b of the same relationship. Since each node encloses itself, that is every node.
        /// DISTINCT removes the repeats, and ORDER BY node_level puts parents ahead of their
        /// children.
        /// </summary>
        public int build_rolexml(out string str_xml)
        {
            str_xml = "";
            int int_returnvalue;
            string str_sql;

            // A local DataSet that hides the field, so the loaded relationship row is left
            // untouched.
            DataSet obj_dataset=null;
            try
            {
                int_returnvalue = -1;
                // 'arn.description' is quoted, so it yields that literal text as a column rather
                // than the node's description; the loop reads only columns 0, 1, 3 and 4.
                str_sql = " select distinct arn.node_id,arn.node_parentid,arn.object_id,arn.display_name,arn.node_level,'arn.description'  from " +
                "" + obj_db.configdb + "appl_relationship_node arn " + obj_db.nolock + " inner join " + obj_db.configdb + "appl_relationship_master rm " + obj_db.nolock + " on  rm.relationship_id = arn.relationship_id  inner join " + obj_db.configdb + "appl_relationship_node b " + obj_db.nolock + " on arn.lid <= b.lid and arn.rid >= b.rid and b.relationship_id = rm.relationship_id and b.relationship_id = '" + id.Replace("'", "''") + "'  ORDER BY arn.node_level ";
                int_returnvalue = obj_db.GetDataSet(str_sql, out obj_dataset);             
                // The root element is written only when the first row is at level 1. Otherwise
                // str_xml stays empty, and LoadXml("") throws XmlException, which is logged and
                // rethrown. A relationship with no nodes therefore throws.
                if (obj_dataset.Tables[0].Rows.Count > 0 && obj_dataset.Tables[0].Rows[0]["node_level"].ToString() == "1")
                {
                    // Only the display name is passed through encodexml; the id and parentid are
                    // spliced in as they are, and level is fixed at 1.
                    str_xml = "<node id='" + obj_dataset.Tables[0].Rows[0]["node_id"].ToString() + "'  parentid='" + obj_dataset.Tables[0].Rows[0]["node_parentid"].ToString() + "'  name='" + Fendetec.Util.glbfunctions.encodexml(obj_dataset.Tables[0].Rows[0]["display_name"].ToString()) + "' level='1' ></node>";
                }
                XmlDocument objxml = new XmlDocument();
                objxml.LoadXml(str_xml);
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    // Starts at 1 because row 0 is the root. Example: root 10 at level 1, child 11
                    // (parent 10) at level 2 and grandchild 12 (parent 11) at level 3 give node 10
                    // containing 11 containing 12.
                    for (int cnt = 1; cnt < obj_dataset.Tables[0].Rows.Count; cnt++)
                    {
                        // The arguments are, in order, columns 0 id, 1 parent id, 3 display name
                        // and 4 level.
                        add_childnodexml(objxml, obj_dataset.Tables[0].Rows[cnt][0].ToString(), obj_dataset.Tables[0].Rows[cnt][1].ToString(), obj_dataset.Tables[0].Rows[cnt][3].ToString(), obj_dataset.Tables[0].Rows[cnt][4].ToString(), "", "");
                    }
                }
                str_xml = objxml.OuterXml;
                // Disposing and nulling here keeps the finally block from disposing the same set a
                // second time.
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                    obj_dataset = null;
                }
            }
            return int_returnvalue;
        }
        /// <summary>
        /// Finds a pair of nodes in this relationship whose object ids are the source and
        /// destination forms. The pair must be directly nested in either direction: one interval
        /// strictly inside the other and the levels differing by exactly one. Only the first pair
        /// found is used. The deeper node's parameter rows are selected and left-joined to
        /// form_parameter of the destination form. obj_ds stays null when no pair exists.
        /// </summary>
        private int getmatchingcondition(string str_sourceform, string str_destinationform, out DataSet obj_ds)
        {
            string str_sql = "";
            int int_retval = -1, intval1 = -1, intval2 = -1;
            string str_temp = "", str_depcolid = "", str_indepcolid = "", str_xform = "";
            DataSet objDs = null;
            obj_ds = null;
            view obj_view = new view();
            obj_view.db = this.obj_db;
            obj_view.loggedinuser = this.obj_user;
            // The view is loaded with the destination form and then only disposed in the finally
            // block. This call sits outside the try, so a failure here is not logged by this
            // method.
            obj_view.load(str_destinationform);
            try
            {
                str_sql = "select appl_relationship_node.node_level,appl_relationship_node1.node_level,appl_relationship_node.node_id,appl_relationship_node1.node_id from " + obj_db.configdb + "appl_relationship_master appl_relationship_master " + obj_db.nolock + " inner join " + obj_db.configdb + "appl_relationship_node appl_relationship_node " + obj_db.nolock + " on appl_relationship_master.relationship_id=appl_relationship_node.relationship_id and appl_relationship_master.relationship_id='" + id.Replace("'", "''") + "' and appl_relationship_node.object_id='" + str_sourceform.Replace("'", "''") + "' inner join " + obj_db.configdb + "appl_relationship_node appl_relationship_node1 " + obj_db.nolock + " on appl_relationship_master.relationship_id=appl_relationship_node1.relationship_id and appl_relationship_node1.object_id='" + str_destinationform.Replace("'", "''") + "' and ((appl_relationship_node.lid < appl_relationship_node1.lid and appl_relationship_node.rid > appl_relationship_node1.rid and appl_relationship_node.node_level+1=appl_relationship_node1.node_level ) or (appl_relationship_node.lid > appl_relationship_node1.lid and appl_relationship_node.rid < appl_relationship_node1.rid and appl_relationship_node.node_level=appl_relationship_node1.node_level+1))";
                int_retval = obj_db.GetDataSet(str_sql, out objDs);
                if ((objDs != null) && (objDs.Tables[0].Rows.Count > 0))
                {
                    intval1 = Convert.ToInt32(objDs.Tables[0].Rows[0][0].ToString());
                    intval2 = Convert.ToInt32(objDs.Tables[0].Rows[0][1].ToString());
                    // Source shallower than destination (levels 2 and 3, say): the parameters are
                    // read from the destination node, dest_parameterid is matched to
                    // form_parameter and source_parameterid becomes column 3. Otherwise the source
                    // node is used and the two columns swap roles.
                    if (intval1 < intval2)
                    {
                        str_temp = objDs.Tables[0].Rows[0][3].ToString();
                        str_depcolid = "source_parameterid";
                        str_indepcolid = "dest_parameterid";
                        str_xform = str_destinationform;
                    }
                    else
                    {
                        str_temp = objDs.Tables[0].Rows[0][2].ToString();
                        str_depcolid = "dest_parameterid";
                        str_indepcolid = "source_parameterid";
                        // Both branches take form_parameter rows from the destination form.
                        str_xform = str_destinationform;
                    }
                    str_sql = "";
                    // Result columns are 0 parameter id, 1 column name, 2 data type, 3 the other
                    // side's parameter id, 4 condition_extend, 5 condition_type, 6 condition_text
                    // and 7 cond_exttype; getconditions reads them by these positions.
                    str_sql = "select  form_parameter.parameter_id, form_parameter.column_name,form_parameter.parameter_datatype," + str_depcolid + ",appl_relationship_param.condition_extend,appl_relationship_param.condition_type,appl_relationship_param.condition_text,appl_relationship_param.cond_exttype from " + obj_db.configdb + "appl_relationship_param appl_relationship_param " + obj_db.nolock + "  inner join " + obj_db.configdb + "appl_relationship_node appl_relationship_node " + obj_db.nolock + " on appl_relationship_param.node_id='" + str_temp.Replace("'", "''") + "' and appl_relationship_param.node_id=appl_relationship_node.node_id left outer join " + obj_db.configdb + "form_parameter form_parameter " + obj_db.nolock + " on form_parameter.form_version_id='" + str_xform.Replace("'", "''") + "' and " + str_indepcolid + "=form_parameter.parameter_id";
                    int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
                }
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            finally
            {
                if (objDs != null)
                {
                    objDs.Dispose();
                }
                objDs = null;
                if (obj_view != null)
                {
                    obj_view.Dispose();
                }
                obj_view = null;
            }
            return int_retval;
        }
        /// <summary>
        /// Delegates to conditionsql.getconditionsql, with two extra empty strings, to build one
        /// comparison into str_return. It returns 0 no matter what that call returns.
        /// </summary>
        public int rep_getwherecondition(string str_column, string str_operator, string str_customcond, string str_value1, int datatype, out string str_return)
        {
            conditionsql obj_condsql = new conditionsql();
            obj_condsql.db = this.obj_db;
            obj_condsql.loggedinuser = this.obj_user;
            obj_condsql.getconditionsql(str_column, str_operator, str_customcond, str_value1, datatype, "", "", out str_return);
            if (obj_condsql != null)
            {
                obj_condsql.Dispose();
            }
            obj_condsql = null;
            return 0;
        }
        /// <summary>
        /// Builds a SQL condition and a query string from the parameter rows linking the two forms.
        /// A row whose condition_text is col takes its value from str_formxml at the path named by
        /// column 3, and the condition is built in custom mode. Any other row passes condition_text
        /// as the custom condition and cond_exttype as the value. Both outputs are empty when no
        /// linking node pair exists.
        /// </summary>
        public void getconditions(string str_sourceform, string str_destinationform, string str_formxml, out string str_sqlcondition, out string str_querycondition)
        {
            string str_param, str_field, str_colname;
            string str_allcond = "", str_cond_val = "";
            int datatype;

            string str_clausename;
            string str_condnA, str_operatorid, str_valueid, str_querycond, str_queryval;

            DataSet objDscond = null;
            getmatchingcondition(str_sourceform, str_destinationform, out objDscond);

            if ((objDscond != null))
            {
                for (int i = 0; i < objDscond.Tables[0].Rows.Count; i++)
                {

                    str_param = objDscond.Tables[0].Rows[i][0].ToString();
                    str_field = objDscond.Tables[0].Rows[i][1].ToString();
                    // Column 2 comes from a left join, so a parameter with no form_parameter match
                    // gives an empty string, and Convert.ToInt32 throws FormatException; this
                    // method has no catch.
                    datatype = Convert.ToInt32(objDscond.Tables[0].Rows[i][2].ToString());
                    str_colname = objDscond.Tables[0].Rows[i][3].ToString();
                    str_condnA = objDscond.Tables[0].Rows[i][4].ToString();
                    str_operatorid = objDscond.Tables[0].Rows[i][5].ToString();
                    str_valueid = objDscond.Tables[0].Rows[i][6].ToString();
                    str_querycond = objDscond.Tables[0].Rows[i][7].ToString();
                    // The connector defaults to and when it is empty or when it is anything other
                    // than and or or, compared case-insensitively.
                    if (str_condnA == null || str_condnA == "")
                    {
                        str_condnA = "AND";
                    }
                    str_condnA = str_condnA.ToLower();
                    if (str_condnA != "and" && str_condnA != "or")
                    {
                        str_condnA = "and";
                    }

                    str_clausename = "";
                    str_queryval = "";
                    if (str_valueid == "col")
                    {
                        // getxmldata returns every matching value joined by commas for the
                        // condition, and sets str_queryval to the last matched node's text for the
                        // query string.
                        str_querycond = getxmldata(str_formxml, str_colname, ref str_queryval);
                        rep_getwherecondition(str_field, str_operatorid, "custom", str_querycond, datatype, out str_clausename);

                    }
                    else
                    {
                        str_queryval = str_querycond;
                        rep_getwherecondition(str_field, str_operatorid, str_valueid, str_querycond, datatype, out str_clausename);


                    }
                    if (str_allcond == "")
                    {
                        str_allcond = str_clausename;
                    }
                    else
                    {
                        // Each clause is joined with its own row's connector, so the first row's
                        // connector is never used. Rows A (and) and B (or) give "A or B".
                        str_allcond = str_allcond + " " + str_condnA + " " + str_clausename;
                    }
                    // Each row adds &param=value, so parameters 101 = 5 and 102 = x give
                    // "&101=5&102=x", with a leading ampersand.
                    str_cond_val = str_cond_val + "&" + str_param + "=" + str_queryval;
                }
                objDscond.Dispose();
            }
            str_sqlcondition = str_allcond;
            str_querycondition = str_cond_val;
            objDscond = null;
        }
        /// <summary>
        /// Turns a dotted name into a lowercase XPath under /instance. One part x gives
        /// /instance/x, two parts a.b give /instance/b, three parts a.b.c give /instance/b/row/c,
        /// and four or more leave the path empty. The form XML must be well formed, or LoadXml
        /// throws.
        /// </summary>
        private string getxmldata(string str_formxml, string str_parameter, ref string str_paramvalue)
        {
            XmlDocument xmldoc = new XmlDocument();
            string returnstr = "";
            string str_colname = "";
            int col_len;
            string[] colarray = str_parameter.Split('.');
            if (colarray == null)
                str_colname = "/instance/" + str_parameter.ToLower();
            else
            {
                col_len = colarray.Length;

                if (col_len == 1)
                    str_colname = "/instance/" + str_parameter.ToLower();
                else if (col_len == 2)
                    str_colname = "/instance/" + colarray[1].ToLower();
                else if (col_len == 3)
                    str_colname = "/instance/" + colarray[1].ToLower() + "/row/" + colarray[2].ToLower();
            }
            xmldoc.LoadXml(str_formxml);
            if (xmldoc.HasChildNodes)
            {
                // Example: rows with ids 1 and 2 under /instance/orders, queried as t.orders.id,
                // return "1,2" and leave str_paramvalue at "2". Empty texts are skipped in the
                // joined result but can still overwrite str_paramvalue.
                foreach (XmlNode node in xmldoc.SelectNodes(str_colname))
                {
                    string val = node.InnerText.ToString();
                    str_paramvalue = val;
                    if (val != null && val != "")
                    {
                        if (returnstr != "")
                        {
                            returnstr = returnstr + ",";
                        }
                        returnstr = returnstr + val;
                    }
                }
            }
            return returnstr;
        }
        /// <summary>
        /// Returns SQL text without running it, and returns 316 when no row is loaded. For object
        /// type 1702 the query selects the objects of every node whose interval lies inside the
        /// node that holds str_objectid. For any other type it selects every object of this
        /// relationship.
        /// </summary>
        public int getchildobjects(string str_objectid, string str_objecttype, out string str_sql)
        {
            str_sql = "";
            int int_retval = -1;

            if (ifexists != true)
            {
                return 316;
            }
            try
            {
                if (str_objecttype == "1702")
                {
                    str_sql = "select distinct a2.object_id from  " + obj_db.configdb + "appl_relationship_node a1 " + obj_db.nolock + " inner join " + obj_db.configdb + "appl_relationship_node  a2 " + obj_db.nolock + " on a1.relationship_id='" + id.Replace("'", "''") + "' and  a1.relationship_id=a2.relationship_id and a1.object_id='" + str_objectid.Replace("'", "''") + "' and a1.object_type='" + str_objecttype.Replace("'", "''") + "' and a1.lid<=a2.lid and a1.rid>=a2.rid";
                }
                else
                {
                    str_sql = "select distinct object_id  from " + obj_db.configdb + "appl_relationship_node " + obj_db.nolock + " where relationship_id='" + id.Replace("'", "''") + "'";
                }
                int_retval = 0;
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }

        /// <summary>
        /// Runs the interval query for every object type and also returns each object's type.
        /// obj_ds stays null when the method returns 316.
        /// </summary>
        public int getchildobjects(string str_objectid, string str_objecttype, out DataSet obj_ds)
        {
            string str_sql;
            int int_retval = -1;
            obj_ds = null;
            if (ifexists != true)
            {
                return 316;
            }
            try
            {
                str_sql = "select distinct a2.object_id,a2.object_type from  " + obj_db.configdb + "appl_relationship_node a1 " + obj_db.nolock + " inner join " + obj_db.configdb + "appl_relationship_node  a2 " + obj_db.nolock + " on a1.relationship_id='" + id.Replace("'", "''") + "' and  a1.relationship_id=a2.relationship_id and a1.object_id='" + str_objectid.Replace("'", "''") + "' and a1.object_type='" + str_objecttype.Replace("'", "''") + "' and a1.lid<=a2.lid and a1.rid>=a2.rid";
                int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
            return int_retval;
        }
        /// <summary>
        /// a1 is the node that holds this relationship's own objectid, and a2 is any node whose
        /// object is a form_version with a table_name in str_tables. a3 covers every node lying
        /// inside a1 and enclosing a2, which is the path between them, ordered by lid from a1
        /// downward. str_tables goes into IN (...) as given, so it must be a quoted,
        /// comma-separated list such as 'orders','items'.
        /// </summary>
        private int getrelationshipnodes(string str_tables, out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = " select distinct a3.object_id,a3.node_id,a3.lid from  " + obj_db.configdb + "appl_relationship_node a1 " + obj_db.nolock + " inner join   " + obj_db.configdb + "appl_relationship_node  a2 " + obj_db.nolock + " on a1.relationship_id='" + id.Replace("'", "''") + "' and a1.relationship_id=a2.relationship_id and a1.object_id='" + objectid.Replace("'", "''") + "' and a2.object_id in (select version_id from " + obj_db.configdb + "form_version form_version " + obj_db.nolock + " where table_name  in (" + str_tables + "))  inner join " + obj_db.configdb + "appl_relationship_node a3 " + obj_db.nolock + " on a1.relationship_id=a3.relationship_id and  ((a1.lid <=a3.lid and a1.rid >= a3.rid) and (a2.lid >=a3.lid and a2.rid <= a3.rid)) order by a3.lid asc ";
            return obj_db.GetDataSet(str_sql, out obj_ds);
        }
        /// <summary>
        /// Uses the same a1-to-a2 path as getrelationshipnodes but returns the distinct
        /// source/destination parameter pairs of every node on it.
        /// </summary>
        public int getrelationshipparam(string str_tables, out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = " select distinct source_parameterid,dest_parameterid from  " + obj_db.configdb + "appl_relationship_node a1 " + obj_db.nolock + " inner join   " + obj_db.configdb + "appl_relationship_node  a2 " + obj_db.nolock + " on a1.relationship_id='" + id.Replace("'", "''") + "' and a1.relationship_id=a2.relationship_id and a1.object_id='" + objectid.Replace("'", "''") + "' and a2.object_id in (select version_id from " + obj_db.configdb + "form_version form_version " + obj_db.nolock + " where table_name  in (" + str_tables + "))  inner join " + obj_db.configdb + "appl_relationship_node a3 " + obj_db.nolock + " on a1.relationship_id=a3.relationship_id and  ((a1.lid <=a3.lid and a1.rid >= a3.rid) and (a2.lid >=a3.lid and a2.rid <= a3.rid))   inner join " + obj_db.configdb + "appl_relationship_param appl_relationship_param " + obj_db.nolock + " on  a3.node_id=appl_relationship_param.node_id";
            return obj_db.GetDataSet(str_sql, out obj_ds);
        }
        /// <summary>
        /// Joins the node with its parent node: a1 is the source parameter in the parent's form and
        /// a2 is the destination parameter in this node's form (left join). Column 4 is the text of
        /// a2.column_name before its first dot, and form_getjoincondition matches it against table
        /// aliases. Rows come back in order_id order.
        /// </summary>
        private int getrelationship_parameter(string str_nodeid, out DataSet obj_dataset)
        {
            string str_sql = "select source_parameterid,dest_parameterid,a1.column_name,a2.column_name,substring(a2.column_name,1,charindex('.',a2.column_name,1)-1) table_name,appl_relationship_param.condition_extend,appl_relationship_param.condition_type,appl_relationship_param.condition_text,appl_relationship_param.cond_exttype  from " + obj_db.configdb + "appl_relationship_node appl_relationship_node " + obj_db.nolock + " inner join " + obj_db.configdb + "appl_relationship_node  appl_relationship_node2 " + obj_db.nolock + " on appl_relationship_node.relationship_id='" + id.Replace("'", "''") + "' and appl_relationship_node.node_id='" + str_nodeid.Replace("'", "''") + "'   and appl_relationship_node.node_parentid= appl_relationship_node2.node_id  inner join " + obj_db.configdb + "appl_relationship_param  appl_relationship_param " + obj_db.nolock + " on appl_relationship_node.node_id=appl_relationship_param.node_id inner join " + obj_db.configdb + "form_parameter a1 " + obj_db.nolock + " on  appl_relationship_node2.object_id=a1.form_version_id and appl_relationship_param.source_parameterid=a1.parameter_id   left outer join " + obj_db.configdb + "form_parameter a2 " + obj_db.nolock + " on  appl_relationship_node.object_id=a2.form_version_id and appl_relationship_param.dest_parameterid=a2.parameter_id  left outer join " + obj_db.configdb + "form_version form_version " + obj_db.nolock + " on a2.form_version_id=form_version.version_id  and charindex('.',a2.column_name,1) >1   order by appl_relationship_param.order_id";
            return obj_db.GetDataSet(str_sql, out obj_dataset);
        }
        /// <summary>
        /// Walks the nodes from getrelationshipnodes in lid order. For each node it loads the
        /// parameter rows and has getjoincondition build join text for that node's form, appending
        /// it to str_reljoin after a space. Only the first call gets bool_initial true along with
        /// the caller's link SQL and condition. str_reltable collects the quoted aliases across
        /// calls, so a table is joined once and later matches add conditions only. The method
        /// returns 0.
        /// </summary>
        public int getrelationshipsql(string str_tables, string str_formlinksql, string str_formlinkcond, string str_objecttype, out string str_reltable, out string str_reljoin)
        {
            int int_retval = 0;
            DataSet obj_ds = null;
            DataSet obj_dslm = null;
            str_reltable = "";
            str_reljoin = "";
            string str_node_id, str1, str_objecttype_child;
            bool bool_initial = true;
            bool isHavingData = false;

            getrelationshipnodes(str_tables, out obj_ds);
            if (obj_ds != null)
            {
                if (obj_ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < obj_ds.Tables[0].Rows.Count; i++)
                    {

                        // Column 0 is the node's object id, which getjoincondition uses as the
                        // form version id that narrows its table query.
                        str_objecttype_child = obj_ds.Tables[0].Rows[i][0].ToString();
                        str_node_id = obj_ds.Tables[0].Rows[i][1].ToString();
                        getrelationship_parameter(str_node_id, out obj_dslm);
                        if (i == 0)
                        {
                            getjoincondition(bool_initial, str_formlinksql, str_formlinkcond, str_objecttype, str_objecttype_child, str_tables, ref obj_dslm, ref str_reltable, out str1);
                        }
                        else
                        {
                            getjoincondition(bool_initial, "", "", str_objecttype, str_objecttype_child, str_tables, ref obj_dslm, ref str_reltable, out str1);
                        }
                        str_reljoin = str_reljoin + " " + str1;
                        bool_initial = false;
                        if (obj_dslm != null)
                        {
                            obj_dslm.Dispose();
                        }
                        obj_dslm = null;
                        isHavingData = true;
                    }
                }
                obj_ds.Dispose();
            }

            obj_ds = null;
            // When no path node was found and the type is 1702, a single initial call with an
            // empty form version builds the join from str_tables alone; obj_dslm is null then, so
            // no parameter conditions are added.
            if (!isHavingData && str_objecttype == "1702")
            {
                getjoincondition(bool_initial, str_formlinksql, str_formlinkcond, str_objecttype, "", str_tables, ref obj_dslm, ref str_reltable, out str1);
                str_reljoin = str_reljoin + " " + str1;
            }
            return int_retval;
        }
        /// <summary>
        /// Builds join text for the tables of one form version, or for all forms whose table_name
        /// is in str_tables when the id is empty. Each table a in str_tables is paired with every
        /// table b of the same form version whose interval encloses a's. The pairs are ordered by
        /// stage_id, ascending on the initial call and descending later. str_join starts from
        /// str_formlinksql, and str_reltable is shared with the caller.
        /// </summary>
        private int getjoincondition(bool bool_initial, string str_formlinksql, string str_formlinkcond, string str_objecttype, string str_formversionid, string str_tables, ref DataSet obj_reldataset, ref string str_reltable, out string str_join)
        {
            str_join = str_formlinksql;

            int int_retval = -1;
            DataSet obj_ds = null;
            string str_syntax, str_tablename, str_condition_syntax, str_strfunc, str_internalcond, str_defaultfunc, str_cond_func, str1;
            string str_tab = "";
            string str_inner_outer = "";
            string tempform_version_id = "";
            int int_stage = 0;
            string str_sql = "select distinct b.alias_name,b.is_initial_table,b.join_syntax,b.stage_id,b.condition_syntax,b.join_isdefault,b.form_version_id from " + obj_db.configdb + "form_tables a " + obj_db.nolock + " inner join " + obj_db.configdb + "form_tables b " + obj_db.nolock + " on   a.table_name in (" + str_tables + ") and a.form_version_id in (select version_id from " + obj_db.configdb + "form_version form_version " + obj_db.nolock + " where table_name in (" + str_tables + ")) ";
            if (str_formversionid != "" && str_formversionid != null)
            {
                str_sql = str_sql + " and a.form_version_id='" + str_formversionid.Replace("'", "''") + "'";
            }
            str_sql = str_sql + " and a.form_version_id=b.form_version_id and a.lid >= b.lid  and a.rid <= b.rid order by b.stage_id";
            if (bool_initial == false)
            {
                str_sql = str_sql + " desc";
            }
            int_retval = obj_db.GetDataSet(str_sql, out obj_ds);
            // When GetDataSet leaves no DataSet, str_join stays equal to str_formlinksql.
            if (obj_ds == null)
            {
                return int_retval;
            }
            if (obj_ds.Tables[0].Rows.Count > 0)
            {
                // str_cond_func holds conditions waiting to become the ON text of the next joined
                // table, starting from the caller's link condition.
                str_cond_func = str_formlinkcond;
                for (int i = 0; i < obj_ds.Tables[0].Rows.Count; i++)
                {
                    str_tablename = obj_ds.Tables[0].Rows[i][0].ToString();
                    int_stage = Convert.ToInt32(obj_ds.Tables[0].Rows[i][3].ToString());
                    // The quotes around the alias make 'ord' not match inside 'orders'. An alias
                    // that is already joined only gets its parameter conditions appended with and.
                    if (str_reltable.IndexOf("'" + str_tablename + "'") >= 0)
                    {
                        form_getjoincondition(ref obj_reldataset, str_tablename, out str1);
                        if (str1 != "")
                        {
                            str_join = str_join + " and " + str1;
                        }
                    }
                    else
                    {
                        str_syntax = obj_ds.Tables[0].Rows[i][2].ToString();
                        str_strfunc = obj_ds.Tables[0].Rows[i][4].ToString();
                        tempform_version_id = obj_ds.Tables[0].Rows[i][6].ToString();
                        form_getjoincondition(ref obj_reldataset, str_tablename, out str1);
                        if (str_reltable != "")
                        {
                            str_reltable = str_reltable + "," ;

                        }
                        // The list grows as 'orders', then 'orders','items', in the same quoted
                        // form that the IndexOf test above searches for.
                        str_reltable = str_reltable  + "'" + str_tablename + "'";
                        if (str1 != "" && str1 != null)
                        {
                            str1 = "(" + str1 + ")";
                        }
                        //first stage table
                        if (bool_initial && Convert.ToInt32(obj_ds.Tables[0].Rows[i][3].ToString()) == 1 && str_objecttype == "1702")
                        {
                            str_join = str_syntax + " " + obj_db.nolock + " ";
                            page_formjoincond(str_cond_func, str_strfunc, out str_cond_func);
                            form_internalcondition(tempform_version_id, str_tablename, str_tables, bool_initial, out str_condition_syntax);
                            page_formjoincond(str_cond_func, str_condition_syntax, out str_cond_func);
                        }
                        //merge stage tables.
                        else
                        {
                            str_defaultfunc = "";
                            if (str_tablename != "" && str_tablename != null)
                            {
                                if (bool_initial == true)
                                {
                                    // The initial call uses inner joins; later calls use left
                                    // outer joins.
                                    str_inner_outer = " inner join " + str_syntax + " " + obj_db.nolock + " on ";
                                }
                                else
                                {
                                    str_inner_outer = "";

                                    // Stage 3 tables with no parameter conditions go to str_tab
                                    // instead of str_inner_outer.
                                    if (int_stage == 3 && (str1 == "" || str1 == null))
                                    {
                                        str_tab = "  left outer join " + str_syntax + " " + obj_db.nolock + " on ";
                                    }
                                    else
                                    {
                                        str_inner_outer = "  left outer join " + str_syntax + " " + obj_db.nolock + " on ";
                                    }
                                }
                                if (str_inner_outer != null && str_inner_outer != "")
                                {
                                    // Builds the ON text from the pending conditions, this table's
                                    // condition_syntax and its parameter conditions, joined with
                                    // and. For example, "a.x=1", "" and "(b.y=a.y)" give "a.x=1
                                    // and (b.y=a.y)".
                                    page_formjoincond(str_defaultfunc, str_cond_func, out str_defaultfunc);
                                    page_formjoincond(str_defaultfunc, str_strfunc, out str_defaultfunc);
                                    page_formjoincond(str_defaultfunc, str1, out str_defaultfunc);

                                str_join = str_join + " " + str_inner_outer + " " + str_defaultfunc;
                                form_internalcondition(tempform_version_id, str_tablename, str_tables, bool_initial, out str_internalcond);
                                    if(str_tab != "" && str_tab != null)
                                    {
                                        str_join = str_join + " " + str_tab + " " + str_internalcond;
                                        str_tab = "";
                                    }
                                    else if(str_internalcond != "" && str_internalcond != null)
                                    {
                                        // The internal condition is linked with and only when some
                                        // ON text already exists; otherwise it becomes the whole
                                        // ON text.
                                        if (str_defaultfunc != "")
                                        {
                                            str_join = str_join + " and " + str_internalcond;
                                        }
                                        else
                                        {
                                            str_join = str_join + " " + str_internalcond;
                                        }
                                    }
                                    // Clearing the pending conditions makes them feed exactly one
                                    // join.
                                    str_cond_func="";
                                }
                            }
                        }
                    }

                }
                obj_ds.Dispose();

            }
            obj_ds = null;
            return int_retval;
        }
        /// <summary>
        /// Keeps the parameter rows whose column 4 alias equals str_tablename and builds one
        /// condition for each through rep_getwherecondition, with the data type fixed at 2. The
        /// column is the source column name, and the value is the destination column name, or
        /// cond_exttype when that name is empty. The clauses are joined by their own normalized
        /// and/or connectors. An empty or null DataSet yields "".
        /// </summary>
        private int form_getjoincondition(ref DataSet obj_dataset, string str_tablename, out string str_return)
        {
            string str_cond = "";
            string str_tablecond = "";
            string str_condition;
            string str_tp;
            if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
            {
                string str_condtext, str_consname, str_operatorid, str_valueid, str_allowwhereclause;
                int int_paramltype = 0;
                for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                {
                    if (str_tablename == obj_dataset.Tables[0].Rows[i][4].ToString())
                    {

                        str_condtext = obj_dataset.Tables[0].Rows[i][2].ToString();
                        str_tp = obj_dataset.Tables[0].Rows[i][3].ToString();
                        str_tablecond = obj_dataset.Tables[0].Rows[i][5].ToString();
                        str_operatorid = obj_dataset.Tables[0].Rows[i][6].ToString();
                        str_consname = obj_dataset.Tables[0].Rows[i][7].ToString();
                        str_valueid = obj_dataset.Tables[0].Rows[i][8].ToString();
                        int_paramltype = 2;


                        if (str_tablecond == null || str_tablecond == "")
                        {
                            str_tablecond = "AND";
                        }
                        str_tablecond = str_tablecond.ToLower();
                        if (str_tablecond != "and" && str_tablecond != "or")
                        {
                            str_tablecond = "and";
                        }

                        if (str_tp == null || str_tp == "")
                        {
                            str_condition = str_valueid;
                        }
                        else
                        {
                            str_condition = str_tp;
                        }
                        rep_getwherecondition(str_condtext, str_operatorid, str_consname, str_condition, int_paramltype, out str_allowwhereclause);
                        if (str_cond == "")
                        {
                            str_cond = str_allowwhereclause;
                        }
                        else
                        {
                            str_cond = str_cond + " " + str_tablecond + " " + str_allowwhereclause;
                        }
                    }
                }
            }
            str_return = str_cond;
            return 0;
        }
        /// <summary>
        /// Joins two fragments with and, skipping an empty one: ("", "x") gives "x", ("a", "")
        /// gives "a" and ("a", "x") gives "a and x". Only "" counts as empty. It returns 0.
        /// </summary>
        private int page_formjoincond(string str_join, string str_condition, out string str_return)
        {
            if (str_condition != "")
            {
                if (str_join != "")
                {
                    str_return = str_join + " and " + str_condition;
                }
                else
                {
                    str_return = str_condition;
                }
            }
            else
            {
                str_return = str_join;
            }
            return 0;
        }
        /// <summary>
        /// Collects the non-empty condition_syntax texts from form_tables_condition and joins them
        /// with and. In initial mode it takes the conditions on the alias's own node in that form
        /// version. Otherwise it takes conditions whose parent node is that alias's node and whose
        /// own node belongs to a table aliased in str_tables.
        /// </summary>
        private int form_internalcondition(string str_linkformversionid, string str_table_name, string str_tables, bool bool_initial, out string str_return)
        {
            string str_sql, str_syntax;
            string str_where = "";
            DataSet objds = null;
            string str_temptable = str_tables;
            if (bool_initial == true)
            {
                str_sql = "select form_tables_condition.condition_syntax from " + obj_db.configdb + "form_tables_condition form_tables_condition," + obj_db.configdb + "form_tables form_tables where form_tables.alias_name='" + str_table_name.Replace("'", "''") + "' and form_tables.form_version_id='" + str_linkformversionid.Replace("'", "''") + "' and form_tables.node_id=form_tables_condition.node_id";
            }
            else
            {
                str_sql = "select form_tables_condition.condition_syntax from " + obj_db.configdb + "form_tables_condition form_tables_condition," + obj_db.configdb + "form_tables form_tables," + obj_db.configdb + "form_tables form_tables1 where form_tables.alias_name='" + str_table_name.Replace("'", "''") + "'  and form_tables.form_version_id='" + str_linkformversionid.Replace("'", "''") + "' and form_tables.node_id=form_tables_condition.parent_node_id and form_tables1.alias_name in (" + str_temptable + ") and form_tables_condition.node_id=form_tables1.node_id";
            }
            obj_db.GetDataSet(str_sql, out objds);
            // Tables is read before the null test further down, so this needs GetDataSet to have
            // produced a DataSet.
            if (objds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < objds.Tables[0].Rows.Count; i++)
                {
                    str_syntax = objds.Tables[0].Rows[i][0].ToString();
                    if (str_syntax != "")
                    {
                        if (str_where != "")
                        {
                            str_where = str_where + " and ";
                        }
                        str_where = str_where + str_syntax;
                    }
                }
            }
            str_return = str_where;
            if (objds != null)
            {
                objds.Dispose();
            }
            objds = null;
            return 0;
        }

        /// <summary>
        /// Concatenates the Object start tag, the Relationship start tag, the Nodes block and the
        /// two closing tags in that order, then raises the export event, whose result is not
        /// checked. Any exception is logged and "" is returned.
        /// </summary>
        public string export()
        {
            string str_relationExport = string.Empty;
            try
            {
                System.Text.StringBuilder strbld_xml = new System.Text.StringBuilder();
                strbld_xml.Append(createstartobject());
                strbld_xml.Append(createstartrelationship());
                strbld_xml.Append(createnodes());
                strbld_xml.Append(createendrelationship());
                strbld_xml.Append(createendobject());
                str_relationExport = strbld_xml.ToString();
                raisevent("21E0106");
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.relation.export", "");
            }
            return str_relationExport;
        }
        private string createstartobject()
        {
            string str_start = string.Empty;
            string str_objectType = string.Empty;
            string str_objectVersionid = string.Empty;

            try
            {
                // If getlinkdata returns nonzero, the start tag stays empty, and the export then
                // has a closing Object tag with no opening one.
                if (getlinkdata(out str_objectVersionid, out str_objectType) == 0)   // Get the version id
                {
                    str_start = "<Object id=\"" + glbfunctions.encodexml(id) + "\" type=\"" + Util.glbfunctions.encodexml(str_objectType) + "\" versionid=\"" + glbfunctions.encodexml(str_objectVersionid) + "\">";
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.relation.createobject", "");
            }
            return str_start;
        }
        private string createendobject()
        {
            string str_end = "</Object>";
            return str_end;
        }
        /// <summary>
        /// Reads version_id and object_type from the first appl_link_data row for this id. When no
        /// row exists, Rows[0] throws; the exception is logged, both outputs stay empty, and
        /// GetDataSet's code is returned.
        /// </summary>
        private int getlinkdata(out string str_versionid, out string str_objecttype)
        {
            str_versionid = string.Empty;
            str_objecttype = string.Empty;
            int intRetValue = -1;
            string str_sql = string.Empty;
            DataSet rcrdSetdata = null;
            try
            {
                str_sql = "Select version_id,object_type from " + obj_db.configdb + "appl_link_data " + obj_db.nolock + " Where link_data = '" + id.Replace("'", "''") + "'";
                intRetValue = obj_db.GetDataSet(str_sql, out rcrdSetdata);
                if (rcrdSetdata != null)
                {
                    str_versionid = rcrdSetdata.Tables[0].Rows[0][0].ToString();
                    str_objecttype = rcrdSetdata.Tables[0].Rows[0][1].ToString();
                    rcrdSetdata.Dispose();
                }
                rcrdSetdata = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.relation.getlinkdata", str_sql); //Error logging done.
            }
            return intRetValue;
        }
        private string createstartrelationship()
        {
            // createdby,createddate,objecttype,objectid,accesstype
            string str_relationshipOpen = string.Empty;
            // The attribute names here (name, createdby, createddate, description, objectid,
            // objecttype, accesstype) are the ones masterxmltodb reads on import, so renaming one
            // breaks the round trip.
            str_relationshipOpen = "<Relationship name = \"" + Util.glbfunctions.encodexml(name) + "\" createdby = \"" + glbfunctions.encodexml(createdby) + "\" createddate = \"" + glbfunctions.encodexml(createddate) + "\" description = \"" + glbfunctions.encodexml(relationdescription) + "\" objectid = \"" + glbfunctions.encodexml(objectid) + "\" objecttype = \"" + Util.glbfunctions.encodexml(objecttype) + "\" accesstype=\"" + Util.glbfunctions.encodexml(accesstype.ToString()) + "\">";
           return str_relationshipOpen;
        }
        private string createendrelationship()
        {
            string str_relationshipEnd = "</Relationship>";
            return str_relationshipEnd;
        }
        /// <summary>
        /// Loads this relationship's nodes through nodelist.getnodes("") and writes each one as a
        /// Node element with encoded attributes. The result is "" when getnodes fails or returns no
        /// items. Nodes are written in the order of the items collection. Import adds each child
        /// under a parent loaded from the database, so parents must appear before their children.
        /// </summary>
        private string createnodes()
        {
            string str_nodeXml = string.Empty;
            Fendetec.Application.nodelist obj_nodelist = new Fendetec.Application.nodelist();
            obj_nodelist.db = obj_db;
            obj_nodelist.loggedinuser = obj_user;
            obj_nodelist.relationshipid = id;

            if (obj_nodelist.getnodes("") == 0)
            {
                if (obj_nodelist.items.Count > 0)
                {
                    str_nodeXml = str_nodeXml + "<Nodes>";
                    foreach (Fendetec.Application.node objnode in obj_nodelist.items)
                    {
                        //parentid,lid,rid,level,description,objectid,objecttype,displayname
                        str_nodeXml = str_nodeXml + "<Node id=\"" + glbfunctions.encodexml(objnode.id) +
                                        "\" parentid=\"" + glbfunctions.encodexml(objnode.parentid) +
                                        "\" lid=\"" + glbfunctions.encodexml(objnode.lid.ToString()) +
                                        "\" rid=\"" + glbfunctions.encodexml(objnode.rid.ToString()) +
                                        "\" level=\"" + glbfunctions.encodexml(objnode.nodelevel) +
                                        "\" description=\"" + glbfunctions.encodexml(objnode.description) +
                                        "\" objectid=\"" + glbfunctions.encodexml(objnode.objectid) +
                                        "\" objecttype=\"" + glbfunctions.encodexml(objnode.objecttype) +
                                        "\" displayname=\"" + glbfunctions.encodexml(objnode.displayname) + "\">";
                        // relationshipxmltodb uses the same empty-parentid test to find the root,
                        // so the root carries no Parameters block.
                        if (objnode.parentid != "" && objnode.parentid != null)                   //Root node parent id is emty
                        {
                            str_nodeXml = str_nodeXml + createparameters(objnode); ;
                        }
                        str_nodeXml = str_nodeXml + "</Node>";
                    }
                    str_nodeXml = str_nodeXml + "</Nodes>";

                }
            }

            obj_nodelist.Dispose();
            obj_nodelist = null;
            return str_nodeXml;
        }
        /// <summary>
        /// Writes every parameter row of the node as a Parameter element inside a Parameters block.
        /// Columns 0, 1 and 3 to 8 are written, and column 2 is left out. It returns "" when the
        /// call fails or finds no rows.
        /// </summary>
        private string createparameters(Fendetec.Application.node obj_node)
        {
            DataSet objDsParameter = null;
            string str_paramXml = string.Empty;
            if (obj_node.getallparameters(out objDsParameter) == 0)
            {
                if (objDsParameter != null)
                {
                    if (objDsParameter.Tables[0].Rows.Count > 0)
                    {
                        str_paramXml = str_paramXml + "<Parameters>";
                        for (int i = 0; i < objDsParameter.Tables[0].Rows.Count; i++)
                        {

                            string str_sourceid = objDsParameter.Tables[0].Rows[i][0].ToString();
                            string str_destinationid = objDsParameter.Tables[0].Rows[i][1].ToString();
                            string str_mapid = objDsParameter.Tables[0].Rows[i][3].ToString();
                            string str_orderid = objDsParameter.Tables[0].Rows[i][4].ToString();
                            string str_conditiontype = objDsParameter.Tables[0].Rows[i][5].ToString();
                            string str_conditiontext = objDsParameter.Tables[0].Rows[i][6].ToString();
                            string str_conditionextend = objDsParameter.Tables[0].Rows[i][7].ToString();
                            string str_cexttype = objDsParameter.Tables[0].Rows[i][8].ToString();
                            // parametersxmltodb reads these attribute names, including the
                            // spelling conexttype, so both sides must change together.
                            str_paramXml = str_paramXml + "<Parameter sourceparameterid = \"" + glbfunctions.encodexml(str_sourceid) +
                                                          "\" destinationparameterid = \"" + glbfunctions.encodexml(str_destinationid) +
                                                          "\" mapid = \"" + glbfunctions.encodexml(str_mapid) +
                                                          "\" orderid = \"" + glbfunctions.encodexml(str_orderid) +
                                                          "\" conditiontype = \"" + glbfunctions.encodexml(str_conditiontype) +
                                                          "\" conditiontext = \"" + glbfunctions.encodexml(str_conditiontext) +
                                                          "\" conditionextend = \"" + glbfunctions.encodexml(str_conditionextend) +
                                                          "\" conexttype = \"" + glbfunctions.encodexml(str_cexttype) + "\"/>";
                        }
                        str_paramXml = str_paramXml + "</Parameters>";
                    }
                    objDsParameter.Dispose();
                }
                objDsParameter = null;
            }
            return str_paramXml;
        }
        /// <summary>
        /// Reads id and versionid from the first Object element and loads that id. If a row exists,
        /// delete removes it with its nodes, parameters and link rows, and the relationship is then
        /// rebuilt from the XML and the import event raised. The first nonzero code is returned,
        /// and an exception gives -1. Deleting and rebuilding are separate steps, so a failed
        /// rebuild leaves the old relationship already deleted.
        /// </summary>
        public int import(string str_xml)
        {
            int int_return = -1;
            XmlDocument xmlDoc;
            XmlNode objectNode;
            string str_relid = string.Empty;
            string str_versionid = string.Empty;
            string str_unused = string.Empty;
            try
            {
                xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(str_xml);
                objectNode = xmlDoc.SelectSingleNode("//Object");
                xmlutil.getattribute(null, objectNode, "id", out str_relid);
                xmlutil.getattribute(null, objectNode, "versionid", out str_versionid);
                // A load failure stops the import before anything is deleted.
                int_return = load(str_relid);

                if (int_return != 0)
                {
                    return int_return;
                }
                if (ifexists == true)
                {
                    int_return = delete();
                    if (int_return != 0)
                    {
                        return int_return;
                    }
                }

                // After this call obj_dataset holds the re-created row, which masterxmltodb
                // reloads, so the event below carries the new values.
                int_return = relationshipxmltodb(str_relid, str_versionid, xmlDoc);
                if (int_return != 0)
                {
                    return int_return;
                }
                int_return = raisevent("21E0107");
                xmlDoc = null;
            }
            catch (Exception ex)
            {
                int_return = -1;
                obj_db.logerror(ex, "Fendetec.Application.relation.import", "");
            }
            return int_return;
        }
        /// <summary>
        /// Processes the Node elements in document order. The root (empty parentid) creates the
        /// master row and root node through masterxmltodb. Every other node loads its parent from
        /// the database by id, adds itself as a child under its exported id, and then stores its
        /// parameters. XML with no Node elements returns -1. The first nonzero code stops the walk.
        /// </summary>
        private int relationshipxmltodb(string str_relationshipid, string str_versionid, XmlDocument obj_xmldoc)
        {
            int int_retval = -1;
            node obj_parentnode, obj_childnode;
            string str_nodeid = "";
            string str_nodeparentid = "";
            string str_nodelid = "";
            string str_noderid = "";
            string str_nodelevel = "";
            string str_nodedescription = "";
            string str_nodeobjectid = "";
            string str_nodeobjecttype = "";
            string str_nodedisplayname = "";
            try
            {
                obj_parentnode = new node();
                obj_parentnode.db = obj_db;
                obj_parentnode.loggedinuser = obj_user;


                foreach (System.Xml.XmlNode xmln in obj_xmldoc.SelectNodes("//Object/Relationship/Nodes/Node"))
                {
                    xmlutil.getattribute(null, xmln, "id", out str_nodeid);
                    xmlutil.getattribute(null, xmln, "parentid", out str_nodeparentid);
                    xmlutil.getattribute(null, xmln, "lid", out str_nodelid);
                    xmlutil.getattribute(null, xmln, "rid", out str_noderid);
                    xmlutil.getattribute(null, xmln, "level", out str_nodelevel);
                    xmlutil.getattribute(null, xmln, "description", out str_nodedescription);
                    xmlutil.getattribute(null, xmln, "objectid", out str_nodeobjectid);
                    xmlutil.getattribute(null, xmln, "objecttype", out str_nodeobjecttype);
                    xmlutil.getattribute(null, xmln, "displayname", out str_nodedisplayname);

                    if (str_nodeparentid == "")    // Root node and save it the node
                    {
                        int_retval = masterxmltodb(str_relationshipid, str_versionid, str_nodeid, str_nodedisplayname, obj_xmldoc);
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }
                    }
                    else
                    {
                        // The parent is read back from the database, so it must already have been
                        // saved by an earlier Node element.
                        int_retval = obj_parentnode.load(str_nodeparentid);
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }
                        int_retval = obj_parentnode.addchildnode(str_nodeid, str_nodedescription, str_nodedisplayname, str_nodeobjectid, str_nodeobjecttype, out obj_childnode);
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }
                        int_retval = parametersxmltodb(obj_childnode, xmln);
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }
                    }
                }
                obj_parentnode.Dispose();
                obj_parentnode = null;
            }
            catch (Exception ex)
            {
                int_retval = -1;
                obj_db.logerror(ex, "Fendetec.Application.relation.relationshipxmltodb", "");
            }
            return int_retval;
        }

        /// <summary>
        /// Reads the Relationship element's attributes, adds the relationship with its root node
        /// through version.addrelation, and then reloads this object with the new row. The access
        /// type falls back to 1 when it is missing, not numeric or 0: "0" and "abc" give 1, "3"
        /// gives 3. A failed version load or addrelation returns its code.
        /// </summary>
        private int masterxmltodb(string str_relationshipid, string str_versionid, string str_nodeid, string str_nodedisplayname, XmlDocument obj_xmldoc)
        {
            int int_retval = -1;
            string str_createdby = "";
            XmlNode relationshipNode;
            version obj_version;
            relation obj_relation;
            string str_name = "";
            string str_createdby1 = "";
            string str_createddate = "";
            string str_relationshipdescription = "";
            string str_objectid = "";
            string str_objecttype = "";
            string str_accesstype1 = "";
            int str_accesstype = 0;

            try
            {

                relationshipNode = obj_xmldoc.SelectSingleNode("//Object/Relationship");
                // Get the attributes
                //reading the current master node's attributes
                xmlutil.getattribute(null, relationshipNode, "name", out str_name);
                xmlutil.getattribute(null, relationshipNode, "createdby", out str_createdby1);
                xmlutil.getattribute(null, relationshipNode, "createddate", out str_createddate);
                xmlutil.getattribute(null, relationshipNode, "description", out str_relationshipdescription);
                xmlutil.getattribute(null, relationshipNode, "objectid", out str_objectid);
                xmlutil.getattribute(null, relationshipNode, "objecttype", out str_objecttype);
                xmlutil.getattribute(null, relationshipNode, "accesstype", out str_accesstype1);

                if (!int.TryParse(str_accesstype1, out str_accesstype))
                {
                    str_accesstype = 1;
                }
                if (str_accesstype == 0)
                {
                    str_accesstype = 1;
                }

                // The exported creator id is passed through getdefaultcreator; if that throws, the
                // creator becomes "".
                str_createdby = checkUserId(str_createdby1);

                obj_version = new version();
                obj_version.db = obj_db;
                obj_version.loggedinuser = obj_user;
                int_retval = obj_version.load(str_versionid);
                if (int_retval != 0)
                {
                    obj_version.Dispose();
                    obj_version = null;
                    return int_retval;
                }
                // The root node's id and display name from the XML go in with the master fields,
                // so the root keeps its exported id.
                int_retval = obj_version.addrelation(str_relationshipid, str_name, str_createdby, str_relationshipdescription, str_objectid, str_objecttype, str_nodedisplayname, str_nodeid, str_versionid, str_accesstype, out obj_relation);
                obj_version.Dispose();
                obj_version = null;
                if (int_retval != 0)
                {
                    return int_retval;
                }
                // Reloading makes ifexists and id reflect the new row for the event that import
                // raises afterwards.
                int_retval = load(str_relationshipid);

            }
            catch (Exception ex)
            {
                int_retval = -1;
                obj_db.logerror(ex, "Fendetec.Application.version.masterxmltodb", "");
            }
            return int_retval;
        }
        /// <summary>
        /// Treats the Node element's first child as the Parameters block and each of that block's
        /// children as one Parameter. If there are no children the result is 0. orderid falls back
        /// to 0 when it is not numeric, and the first nonzero addparameter result stops the loop.
        /// </summary>
        private int parametersxmltodb(node obj_childnode, XmlNode obj_xmlnode)
        {
            string str_sourceparameterid;
            string str_destinationparameterid;
            string str_mapid;
            string str_orderid;
            int int_orderid = 0;
            string str_conditiontype;
            string str_conditiontext;
            string str_conditionextend;
            string str_cexttype;
            int int_retval = -1;
            try
            {
                if (obj_xmlnode.ChildNodes.Count > 0)
                {
                    if (obj_xmlnode.ChildNodes[0].ChildNodes.Count > 0)
                    {
                        foreach (XmlNode xmln in obj_xmlnode.ChildNodes[0].ChildNodes)
                        {
                            xmlutil.getattribute(null, xmln, "sourceparameterid", out str_sourceparameterid);
                            xmlutil.getattribute(null, xmln, "destinationparameterid", out str_destinationparameterid);
                            xmlutil.getattribute(null, xmln, "mapid", out str_mapid);
                            xmlutil.getattribute(null, xmln, "orderid", out str_orderid);
                            int.TryParse(str_orderid, out int_orderid);
                            xmlutil.getattribute(null, xmln, "conditiontype", out str_conditiontype);
                            xmlutil.getattribute(null, xmln, "conditiontext", out str_conditiontext);
                            xmlutil.getattribute(null, xmln, "conditionextend", out str_conditionextend);
                            xmlutil.getattribute(null, xmln, "conexttype", out str_cexttype);

                            int_retval = obj_childnode.addparameter(str_sourceparameterid, str_destinationparameterid, str_conditiontype, str_conditiontext, str_conditionextend, int_orderid, str_cexttype);
                            if (int_retval != 0)
                            {
                                return int_retval;
                            }
                        }
                    }
                    else
                    {
                        int_retval = 0;
                    }
                }
                else
                {
                    int_retval = 0;
                }
            }
            catch (Exception ex)
            {
                int_retval = -1;
                obj_db.logerror(ex, "Fendetec.Application.version.parametersxmltodb", "");
            }
            return int_retval;
        }
        /// <summary>
        /// Everything is released on the disposing path only, and IsDisposed is set there too, so a
        /// second Dispose() does nothing.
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
        /// <summary>
        /// Returns getdefaultcreator's result for the id, or "" when that call throws, including
        /// when obj_user is null.
        /// </summary>
        private string checkUserId(string str_userid)
        {
            string str_createdby = "";
            try
            {
                str_createdby = obj_user.getdefaultcreator(str_userid);
            }
            catch (Exception e)
            {
                Fendetec.Util.errorlogger.logerror(e);
            }
            return str_createdby;
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Dispose(false) releases nothing, because every release step in the overload sits on the
        /// disposing path.
        /// </summary>
        ~relation()
        {
            Dispose(false);
        }
    }
}
