/*
 * Reads and rewrites the approver lists attached to a DMS object, keeping per-approver user rows
 * in kb_approverlist_user and list rows in kb_approverlist. Rows with inherit=0 are local lists,
 * and rows with inherit=1 are inherited ones. Callers set db and loggedinuser, and also boxid for
 * any path that loads the box. setinheritance also reads the objectid and objecttype fields, while
 * the other public methods take ids as arguments. setlist passes the XML through
 * keeplocalapproverids and addlist_items, which write user rows and return approver ids. addlist
 * then hands those ids to the folder, and deleteunwanted removes rows for local ids that the
 * folder no longer lists. The box and folder helpers act only when the object type is "2003".
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.DMS.SqlStorage;
using System.Xml;
namespace Fendetec.DMS
{
    public class folderapprovers : IDisposable
    {
        private karomidb obj_db = null;
        private Fendetec.Security.user obj_user = null;
        private bool IsDisposed = false;
        private DataSet obj_dataset = null;
        /// <summary>
        /// These are set only through write-only properties. In methods that take parameters of the
        /// same names, those parameters shadow these fields, and setinheritance is the only reader
        /// of the objectid and objecttype fields.
        /// </summary>
        private string str_objectid = "";
        private string str_objecttype = "";
        private string str_boxid = "";
        public folderapprovers()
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
                return obj_user;
            }
            set
            {
                obj_user = value;
            }
        }
        public string objectid
        {
            set
            {
                str_objectid = value;
            }
        }
        public string objecttype
        {
            set
            {
                str_objecttype = value;
            }
        }
        public string boxid
        {
            set
            {
                str_boxid = value;
            }
        }
        /// <summary>
        /// Doubles single quotes for use inside SQL string literals, so O'Brien becomes O''Brien. A
        /// null value becomes "".
        /// </summary>
        private static string sqlescape(string str_value)
        {
            if (str_value == null)
            {
                return "";
            }
            return str_value.Replace("'", "''");
        }
        /// <summary>
        /// Removes every kb_approverlist_user row for one approver id within the current tenant and
        /// returns the Execute status. addlist_items calls it before each insert, so saving an item
        /// again replaces its rows instead of adding more.
        /// </summary>
        public int deletelist(string str_security)
        {
            int int_return = -1;
            string str_sql = "";
            try
            {
                str_sql = "delete from " + obj_db.datadb + "kb_approverlist_user " + obj_db.rowlock + " where approver_id='" + str_security.Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "'";
                int_return = obj_db.Execute(str_sql);
                if (int_return != 0)
                {
                    return int_return;
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.folderapprovers.deletelist", str_sql);
                int_return = -1;
            }
            return int_return;
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only a call with true releases the dataset, drops the references and marks the instance
        /// disposed. A call with false from the finalizer does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {

                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    obj_db = null;
                    obj_user = null;
                    this.IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Calls usermodules.getsetsecurityxml twice with the same tables, filtering on the object.
        /// The inherit=0 rows fill str_allowxml and the inherit=1 rows fill str_inheritxml. Any
        /// exception is logged and rethrown with its original stack.
        /// </summary>
        public void getlistxml(string str_objectid, string str_objecttype, out string str_inheritxml, out string str_allowxml)
        {
            str_inheritxml = "";
            str_allowxml = "";
            Fendetec.Security.usermodules obj_setsecurity = null;
            bool bool_ifadmin = false;
            try
            {
                obj_setsecurity = new Fendetec.Security.usermodules();
                obj_setsecurity.db = obj_db;
                obj_setsecurity.loggedinuser = obj_user;
                obj_setsecurity.getsetsecurityxml(obj_db.datadb, "kb_approverlist", "kb_approverlist_user", "kb_approverlist.approver_id",
                                        obj_db.datadb, "user_group_id", "user_type", "approver_id", "",
                                        " kb_approverlist.object_id='" + sqlescape(str_objectid) + "' and kb_approverlist.object_type='" + sqlescape(str_objecttype) + "' and kb_approverlist.inherit=0",
                                        out str_allowxml, out bool_ifadmin);
                obj_setsecurity.getsetsecurityxml(obj_db.datadb, "kb_approverlist", "kb_approverlist_user", "",
                                        obj_db.datadb, "user_group_id", "user_type", "approver_id", "",
                                        " kb_approverlist.object_id='" + sqlescape(str_objectid) + "' and kb_approverlist.object_type='" + sqlescape(str_objecttype) + "' and kb_approverlist.inherit=1",
                                        out str_inheritxml, out bool_ifadmin);
                obj_setsecurity.Dispose();
                obj_setsecurity = null;
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw;
            }
            finally
            {
                obj_setsecurity = null;
            }
        }
        /// <summary>
        /// Loads the box named by the boxid field, finds the object as a folder, and returns that
        /// folder's hasaccess(2). Any type other than "2003", or a folder that is not found, gives
        /// false, and setinheritance then returns 208002.
        /// </summary>
        private bool checksecurity(string str_objectid, string str_objecttype)
        {
            bool bool_hasaccess = false;
            Fendetec.DMS.SqlStorage.sqlfolder obj_object = null;
            Fendetec.DMS.SqlStorage.sqlbox obj_box = new Fendetec.DMS.SqlStorage.sqlbox();
            obj_box.db = obj_db;
            obj_box.loggedinuser = obj_user;
            obj_box.load(str_boxid);
            if (str_objecttype == "2003")
            {
                obj_object = obj_box.getfolder(str_objectid);
                if (obj_object != null)
                {
                    bool_hasaccess = obj_object.hasaccess(2);
                    obj_object.Dispose();
                }
            }
            obj_box.Dispose();
            obj_box = null;
            obj_object = null;
            return bool_hasaccess;
        }
        /// <summary>
        /// Builds a comma-separated list of quoted ids from the object's local (inherit=0) approver
        /// lists. For example, ids a1 and b2 give 'a1','b2', and no rows give "". The result is
        /// ready for a SQL IN list in deleteunwanted and is the format keeplocalapproverids matches
        /// against.
        /// </summary>
        private string getlocalsetproperty(string str_objectid, string str_objecttype)
        {
            DataSet obj_ds;
            string str_userid = "";
            string str_upid = "";

            obj_db.GetDataSet("select approver_id from " + obj_db.datadb + "kb_approverlist kb_approverlist " + obj_db.nolock + " where object_id='" + sqlescape(str_objectid) + "' and object_type='" + sqlescape(str_objecttype) + "' and inherit=0", out obj_ds);
            if (obj_ds.Tables[0].Rows.Count > 0)
            {
                for (int int_ds = 0; int_ds < obj_ds.Tables[0].Rows.Count; int_ds++)
                {
                    str_userid = obj_ds.Tables[0].Rows[int_ds][0].ToString();
                    if (str_upid != "")
                    {
                        str_upid += ",";
                    }
                    str_upid += "'" + sqlescape(str_userid) + "'";
                }
            }
            obj_ds.Dispose();
            obj_ds = null;
            return str_upid;
        }
        /// <summary>
        /// Runs after addlist has updated the folder. It deletes user rows whose approver id was in
        /// the earlier local list but no longer appears among the object's inherit=0 lists. When
        /// the earlier list is empty or null, nothing runs and 0 is returned.
        /// </summary>
        private int deleteunwanted(string str_objectid, string str_objecttype, string str_localsecurity)
        {
            string str_sql = "";
            int int_output = 0;
            if (str_localsecurity != "" && str_localsecurity!=null)
            {
                str_sql = "delete from " + obj_db.datadb + "kb_approverlist_user " + obj_db.rowlock + " where approver_id in ("+str_localsecurity+") and approver_id not in (select approver_id from "+obj_db.datadb+"kb_approverlist kb_approverlist " + obj_db.nolock + " where object_id='" + sqlescape(str_objectid) + "' and object_type='" + sqlescape(str_objecttype) + "' and inherit=0)";
                int_output = obj_db.Execute(str_sql);
            }
            return int_output;
        }
        /// <summary>
        /// When int_newinstance is 0, approver ids in the XML that are not among the object's
        /// current local ids are cleared, so new ids get generated for them. Any other value, such
        /// as the 1 from copysecurity, generates new ids for every item. The list of current local
        /// ids is read before addlist, so deleteunwanted can compare the old ids with the new
        /// state.
        /// </summary>
        public int setlist(string str_objectid, string str_objecttype, string str_allowxml, int int_newinstance)
        {
            int int_return = -1;
            string str_upid = "";
            string str_upid_add = "";
            string str_localsecurity = "";
            Fendetec.Security.usermodulelist obj_modules = new Fendetec.Security.usermodulelist();
            try
            {
                obj_modules.db = obj_db;
                obj_modules.loggedinuser = obj_user;
                obj_modules.getmodules();

                str_localsecurity = getlocalsetproperty(str_objectid, str_objecttype);
                if (int_newinstance == 0)
                {
                    str_allowxml = keeplocalapproverids(str_allowxml, str_localsecurity);
                }
                str_upid = addlist_items(str_allowxml, obj_modules, int_newinstance);
                if (str_upid != "") { str_upid_add = str_upid; }
                obj_modules.Dispose();
                obj_modules = null;
                // The box comes from the boxid field, while the object id and type come from this
                // method's arguments.
                int_return = addlist(str_boxid, str_objectid, str_objecttype, str_upid_add);
                if (int_return == 0)
                {
                    int_return = deleteunwanted(str_objectid, str_objecttype, str_localsecurity);
                }

            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw e;
            }
            finally
            {
                if (obj_modules != null)
                {
                    obj_modules.Dispose();
                }
                obj_modules = null;
            }
            return int_return;

        }

        /// <summary>
        /// Clears the approver_id on every items/item element whose id is not in the local list.
        /// Commas are wrapped around both the list and the candidate so that only whole entries
        /// match. For example, the list 'a1','b2' becomes ,'a1','b2',. The id b2 matches ,'b2', and
        /// is kept, while b looks for ,'b', and is cleared. Items without the attribute, or with an
        /// empty one, are left unchanged. Setting XmlResolver to null stops the loader from
        /// resolving external resources.
        /// </summary>
        private static string keeplocalapproverids(string str_xml, string str_localsecurity)
        {
            System.Xml.XmlDocument obj_doc = new System.Xml.XmlDocument();
            obj_doc.XmlResolver = null;
            obj_doc.LoadXml(str_xml);
            string str_list = "," + (str_localsecurity ?? "") + ",";
            foreach (System.Xml.XmlNode obj_item in obj_doc.SelectNodes("items/item"))
            {
                System.Xml.XmlElement obj_element = obj_item as System.Xml.XmlElement;
                if (obj_element == null || !obj_element.HasAttribute("approver_id"))
                {
                    continue;
                }
                string str_id = obj_element.GetAttribute("approver_id");
                if (str_id != "" && !str_list.Contains(",'" + sqlescape(str_id) + "',"))
                {
                    obj_element.SetAttribute("approver_id", "");
                }
            }
            return obj_doc.OuterXml;
        }

        /// <summary>
        /// Builds one INSERT column list from the fixed columns plus each module's columnprimary.
        /// Each row takes approver id, creator, item value as user_group_id, item type as
        /// user_type, 0 as user_isdefault, then each module attribute ("" if absent), then the
        /// tenant id. The result is the comma-separated list of unquoted approver ids that were
        /// inserted.
        /// </summary>
        private string addlist_items(string str_xml, Fendetec.Security.usermodulelist obj_modules, int int_newinstance)
        {
            System.Xml.XmlNode obj_node = null;
            System.Xml.XmlNodeList obj_nodelist = null;
            System.Xml.XmlDocument obj_doc = new System.Xml.XmlDataDocument();
            string obj_itemtype = "";
            string str_itemvalue = "";
            string str_isdefault = "";
            string str_sql_insert = "";
            string str_sql_insert_p = "";
            string str_sql_insert_v = "";
            string str_sql_insert_t = "";
            string str_approver_id = "";
            System.Collections.ICollection obj_mod_list;
            try
            {

                obj_mod_list = obj_modules.items;
                str_sql_insert = "Insert into " + obj_db.datadb + "kb_approverlist_user " + obj_db.rowlock + " (approver_id,created_by,user_group_id,user_type,user_isdefault";
                if (obj_mod_list != null)
                {
                    foreach (Fendetec.Security.usermodules item in obj_mod_list)
                    {
                        str_sql_insert = str_sql_insert + "," + item.columnprimary;
                    }
                }

                str_sql_insert = str_sql_insert + ",tenant_id) values ";
                obj_doc.XmlResolver = null;
                obj_doc.LoadXml(str_xml);
                obj_nodelist = obj_doc.SelectNodes("items/item");
                if (obj_nodelist.Count > 0)
                {
                    for (int int_num = 0; int_num < obj_nodelist.Count; int_num++)
                    {
                        obj_node = obj_nodelist.Item(int_num);
                        xmlutil.getattribute(null, obj_node, "type", out obj_itemtype);
                        xmlutil.getattribute(null, obj_node, "value", out str_itemvalue);
                        xmlutil.getattribute(null, obj_node, "approver_id", out str_approver_id);
                        // An existing id is kept only when editing and its length is between 16
                        // and 30. Any other id, including one blanked by keeplocalapproverids
                        // (length 0), gets a new unique number made from user_kid.
                        if (str_approver_id.Length >= 16 && str_approver_id.Length <= 30 && int_newinstance == 0)
                        {
                            str_isdefault = str_approver_id;
                        }
                        else
                        {
                            str_isdefault = glbfunctions.getuniquenumber(obj_user.user_kid);
                        }
                        str_sql_insert_v = "" + "('" + str_isdefault.Replace("'", "''") + "','" + obj_user.user_kid.Replace("'", "''") + "' ,'" + str_itemvalue.Replace("'", "''") + "','" + obj_itemtype.Replace("'", "''") + "' ," +
                                                                "0";
                        if (obj_mod_list != null)
                        {

                            foreach (Fendetec.Security.usermodules item in obj_mod_list)
                            {
                                string str_value_each;
                                xmlutil.getattribute(null, obj_node, item.columnprimary, out str_value_each);
                                if (str_value_each == null) { str_value_each = ""; }
                                str_sql_insert_v = str_sql_insert_v + ",'" + str_value_each.Replace("'", "''") + "'";
                            }
                        }
                        str_sql_insert_v = str_sql_insert_v + ",'" + obj_db.tenantid + "')";
                        str_sql_insert_p = str_sql_insert + str_sql_insert_v;
                        // Existing rows for the id are removed first. An item with an empty value
                        // then inserts nothing and is left out of the returned ids, so its id ends
                        // up with no rows.
                        deletelist(str_isdefault);
                        if (str_itemvalue != "")
                        {
                            obj_db.Execute(str_sql_insert_p);
                            if (str_sql_insert_t != "")
                            {
                                str_sql_insert_t += ",";
                            }
                            str_sql_insert_t += str_isdefault;
                        }

                    }
                }
                obj_mod_list = null;
                return str_sql_insert_t;
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw e;
            }
            finally
            {
                obj_mod_list = null;
                obj_node = null;
                obj_nodelist = null;
                obj_doc = null;
            }
        }
        /// <summary>
        /// Passes the comma-separated ids to the folder's addapproverslists and returns that
        /// status. It returns -1 when the type is not "2003" or the folder is not found.
        /// </summary>
        private int addlist(string str_boxid, string str_objectid, string str_objecttype, string str_approversids)
        {
            int int_return = -1;
            Fendetec.DMS.SqlStorage.sqlfolder obj_object = null;
            Fendetec.DMS.SqlStorage.sqlbox obj_box = new Fendetec.DMS.SqlStorage.sqlbox();
            obj_box.db = obj_db;
            obj_box.loggedinuser = obj_user;
            obj_box.load(str_boxid);
            if (str_objecttype == "2003")
            {
                obj_object = obj_box.getfolder(str_objectid);
                if (obj_object != null)
                {
                    int_return = obj_object.addapproverslists(str_approversids);
                    obj_object.Dispose();
                }
            }
            obj_box.Dispose();
            obj_box = null;
            obj_object = null;
            return int_return;
        }

        /// <summary>
        /// Sets the folder's inheritance flag through sqlfolder.change_approvers and, when
        /// inheritance is turned on, also calls inheritlists. It returns -1 in the same cases as
        /// addlist.
        /// </summary>
        private int change_approvers(string str_boxid, string str_objectid, string str_objecttype, bool bool_inheritance)
        {
            int int_return = -1;
            Fendetec.DMS.SqlStorage.sqlfolder obj_object = null;
            Fendetec.DMS.SqlStorage.sqlbox obj_box = new Fendetec.DMS.SqlStorage.sqlbox();
            obj_box.db = obj_db;
            obj_box.loggedinuser = obj_user;
            obj_box.load(str_boxid);
            if (str_objecttype == "2003")
            {
                obj_object = obj_box.getfolder(str_objectid);
                if (obj_object != null)
                {
                    int_return = obj_object.change_approvers(bool_inheritance);
                    if (bool_inheritance)
                    {
                        obj_object.inheritlists();
                    }
                    obj_object.Dispose();
                }
            }
            obj_box.Dispose();
            obj_box = null;
            obj_object = null;
            return int_return;
        }

        /// <summary>
        /// For each inherited (inherit=1) list, this copies that list's user rows under a new
        /// approver id. It uses INSERT ... SELECT, where the select list repeats the insert columns
        /// after approver_id and puts the new id literal first and the current tenant id last. The
        /// object's local ids are then appended after the new ones. For example, inherited X and Y
        /// with local L gives newX,newY,L. Execute results are not checked.
        /// </summary>
        protected string addinherited(Fendetec.Security.usermodulelist obj_modules, string str_objectid, string str_objecttype)
        {
            string str_sql_insert = "";
            string str_sql_insert_p = "";
            string str_upid = "";
            string str_exe = "";
            string str_oldid = "";
            string str_upid_add = "";
            DataSet obj_ds = null;
            System.Collections.ICollection obj_mod_list;
            try
            {
                obj_mod_list = obj_modules.items;
                str_sql_insert = "insert into " + obj_db.datadb + "kb_approverlist_user " + obj_db.rowlock + " (approver_id,created_by,user_group_id,user_type,user_isdefault";
                str_sql_insert_p = " created_by,user_group_id,user_type,user_isdefault";


                if (obj_mod_list != null)
                {
                    foreach (Fendetec.Security.usermodules item in obj_mod_list)
                    {
                        str_sql_insert = str_sql_insert + "," + item.columnprimary;
                        str_sql_insert_p = str_sql_insert_p + "," + item.columnprimary;

                    }

                }
                str_sql_insert += ",tenant_id) ";
                if (str_sql_insert_p == null) { str_sql_insert_p = ""; }
                obj_db.GetDataSet("select approver_id from " + obj_db.datadb + "kb_approverlist kb_approverlist " + obj_db.nolock + " where object_id='" + sqlescape(str_objectid) + "' and object_type='" + sqlescape(str_objecttype) + "' and inherit=1", out obj_ds);
                if (obj_ds.Tables[0].Rows.Count > 0)
                {
                    for (int int_ds = 0; int_ds < obj_ds.Tables[0].Rows.Count; int_ds++)
                    {
                        str_oldid = obj_ds.Tables[0].Rows[int_ds][0].ToString();
                        str_upid = glbfunctions.getuniquenumber(obj_user.user_kid);
                        str_exe = str_sql_insert + " select '" + str_upid + "'," + str_sql_insert_p + ",'" + obj_db.tenantid + "' from " + obj_db.datadb + "kb_approverlist_user kb_approverlist_user " + obj_db.nolock + " where approver_id='" + sqlescape(str_oldid) + "'";
                        obj_db.Execute(str_exe);
                        if (str_upid_add != "") { str_upid_add += ","; }
                        str_upid_add += str_upid;
                    }
                }
                obj_ds.Dispose();
                obj_db.GetDataSet("select approver_id from " + obj_db.datadb + "kb_approverlist kb_approverlist " + obj_db.nolock + " where object_id='" + sqlescape(str_objectid) + "' and object_type='" + sqlescape(str_objecttype) + "' and inherit=0", out obj_ds);
                if (obj_ds.Tables[0].Rows.Count > 0)
                {
                    for (int int_ds = 0; int_ds < obj_ds.Tables[0].Rows.Count; int_ds++)
                    {
                        str_upid = obj_ds.Tables[0].Rows[int_ds][0].ToString();
                        if (str_upid_add != "") { str_upid_add += ","; }
                        str_upid_add += str_upid;
                    }
                }

                obj_ds.Dispose();
                obj_ds = null;
                obj_mod_list = null;
                return str_upid_add;
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw e;
            }
            finally
            {
                obj_mod_list = null;
            }

        }
        /// <summary>
        /// Returns 208002 when checksecurity denies access. Otherwise it changes the folder's
        /// inheritance. When inheritance is turned off, the inherited lists are copied into local
        /// ones through addinherited and registered through addlist, and addlist's status is
        /// returned. When inheritance is turned on, change_approvers' status is returned.
        /// </summary>
        public int setinheritance(bool bool_inherit)
        {
            string str_security_xml = "";
            string str_upid_add = "";
            int int_return = -1;
            if (!checksecurity(str_objectid, str_objecttype))
            {
                return 208002;
            }
            usermodulelist obj_modules = new usermodulelist();
            try
            {
                obj_modules.db = obj_db;
                obj_modules.loggedinuser = obj_user;
                obj_modules.getmodules();

                int_return = change_approvers(str_boxid, str_objectid, str_objecttype, bool_inherit);
                //generate approver id s
                if (!bool_inherit)
                {
                    str_security_xml = addinherited(obj_modules, str_objectid, str_objecttype);
                    if (str_security_xml != "")
                    {
                        str_upid_add = str_security_xml;
                    }
                    int_return = addlist(str_boxid, str_objectid, str_objecttype, str_upid_add);
                    addlist(str_boxid, str_objectid, str_objecttype, str_upid_add);
                }

                if (obj_modules != null)
                {
                    obj_modules.Dispose();
                }
                // Setting this to null after disposing keeps the finally block from disposing the
                // module list a second time.
                obj_modules = null;
                return int_return;
            }
            catch (Exception e)
            {
                errorlogger.logerror(e);
                throw e;
            }
            finally
            {
                if (obj_modules != null)
                {
                    obj_modules.Dispose();
                }
                obj_modules = null;
            }
        }

        /// <summary>
        /// Reads the parent's local list XML and applies it to the target with int_newinstance set
        /// to 1. Every item therefore gets a fresh approver id, and the parent's rows stay
        /// untouched. The parent's inherited XML is fetched but not passed on. setlist loads the
        /// box from the boxid field, so that field must name the target's box.
        /// </summary>
        public int copysecurity(string str_parentobjectid, string str_parentobjecttype, string str_objectid, string str_objecttype)
        {
            string str_inheritxml = "";
            string str_localsecurityxml = "";
            getlistxml(str_parentobjectid, str_parentobjecttype, out str_inheritxml, out str_localsecurityxml);
            return setlist(str_objectid, str_objecttype, str_localsecurityxml, 1);
        }

        /// <summary>
        /// Passes false, which releases nothing in Dispose(bool).
        /// </summary>
        ~folderapprovers()
        {
            Dispose(false);
        }
    }
}
