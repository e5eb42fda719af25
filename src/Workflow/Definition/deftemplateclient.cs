/*
 * Wraps one row of the wf_definition table and manages the access rights stored for that
 * definition in wf_definition_rights. A row arrives in one of two ways: load queries it by
 * definition id, and datarow copies one row out of a caller's DataSet. Every read-only property
 * then reads a fixed ordinal of that single row, so the column order in selectedcolumns is what
 * ties them together. The rights methods getaccessxml, deletewfrights, addsecurity and addeveryone
 * key their SQL on the id property, so a row must be loaded before they are called. db and
 * loggedinuser must be set first, because queries, tenant filtering, error logging and generated
 * ids go through them.
 */
using System;
using System.Data;
using System.Xml;


using Fendetec.Util;
using Fendetec.Security;
namespace Fendetec.Workflow.Definition
{
    public class deftemplateclient : IDisposable
    {
        #region "Private Declarations"
        /// <summary>
        /// Database gateway that supplies the schema prefixes, lock hints, tenant id, query
        /// execution and error logging used throughout.
        /// </summary>
        karomidb obj_db;
        user obj_user;
        /// <summary>
        /// Holds the single loaded definition row; null until load or datarow runs, and released
        /// again by Dispose.
        /// </summary>
        DataSet obj_dataset;
        /// <summary>
        /// Becomes true only on the disposing path of Dispose(bool), so repeated Dispose calls do
        /// nothing.
        /// </summary>
        bool IsDisposed = false;
        #endregion "Private Declarations"

        #region "Public Properties"

        public deftemplateclient()
        {
        }

        /// <summary>
        /// Must be set before load or any rights method, since each of them dereferences it
        /// directly, including in its catch block.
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
        /// <summary>
        /// Its user_kid seeds the unique instance ids written by addsecurity and addeveryone, and
        /// it is handed on to the event and module helpers.
        /// </summary>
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
        /// Records a "Definition is Added" event for this definition through Messaging.eventms,
        /// with category 9, object type 9001 and priority 5, whatever str_actionid says. Returns
        /// addevent's result, or -1 if anything throws; the exception is logged rather than raised.
        /// </summary>
        public int raisevent(string str_actionid, string str_definitionid,string str_instancexml)
        {
            string str_eventxml = "";            
            string str_eventcategory = "";
            string str_objecttype = "";
            string str_messagename = "";
            bool out_priority = false;
            int retvalue = -1;
            try
            {
                str_eventcategory = "9";
                str_objecttype = "9001";
                str_messagename = "Definition is Added";
                // str_instancexml, the id and the action id are concatenated in unescaped, so each
                // must be well-formed XML text or empty for str_eventxml to remain a well-formed
                // document.
                str_eventxml = "<Event><source><objectid>" + str_definitionid + "</objectid><objecttype>" + str_objecttype + "</objecttype><actionid>" + str_actionid + "</actionid><model>" + str_instancexml + "</model></source></Event>";
                Messaging.eventms obj_eventms = null;
                Messaging.eventms msg = new Messaging.eventms();
                msg.db = obj_db;
                msg.loggedinuser = obj_user;
                // addevent hands back a second eventms instance through obj_eventms; it is
                // disposed below if present, and then msg itself is disposed.
                retvalue = msg.addevent(str_eventcategory, str_definitionid, str_objecttype, str_actionid, 5, str_messagename, str_eventxml, out obj_eventms, out out_priority);
                if (obj_eventms != null)
                {
                    obj_eventms.Dispose();
                }
                obj_eventms = null;
                msg.Dispose();

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.deftemplate.raisevent", "");
            }
            return retvalue;
        }
        /// <summary>
        /// Clone copies only the schema of the caller's DataSet, so importing the row gives this
        /// object a private one-row table that later changes to the parent set do not reach. Only
        /// the first table is used, and its column ordinals must match selectedcolumns because the
        /// properties read by position.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        /// <summary>
        /// Ordinal 0 is definition_name in selectedcolumns. The string properties return null when
        /// no row is loaded.
        /// </summary>
        public string name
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
        /// <summary>
        /// Ordinal 1 is definition_id. Every rights method builds its SQL from this value, so it is
        /// null until a row is loaded.
        /// </summary>
        public string id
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
        public string createddate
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
        public string creator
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
        /// <summary>
        /// Unlike the TryParse-based properties, Convert.ToInt32 throws FormatException when the
        /// stored value is non-numeric or empty; a DBNull cell gives an empty string.
        /// </summary>
        public int mode
        {
            get
            {
                if (ifexists == true)
                {
                    return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][4].ToString());
                }
                return 0;
            }
        }
        /// <summary>
        /// int.TryParse leaves 0 for an empty or non-numeric cell, so 0 means both "no row loaded"
        /// and "unparseable value"; the later integer properties follow the same rule.
        /// </summary>
        public int limit
        {
            get
            {
                int int_limit = 0;
                if (ifexists == true)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][5].ToString(), out int_limit);
                    return int_limit;
                }
                return int_limit;
            }
        }
        public int duration
        {
            get
            {
                int int_duration = 0;
                if (ifexists == true)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][6].ToString(), out int_duration);
                    return int_duration;
                }
                return int_duration;
            }
        }
        public int durationunit
        {
            get
            {
                int int_durationunit = 0;
                if (ifexists == true)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][7].ToString(), out int_durationunit);
                    return int_durationunit;
                }
                return int_durationunit;
            }
        }
        public string editedby
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][8].ToString();
                }
                return null;
            }
        }
        public string definitionxml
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
        public int version
        {
            get
            {
                int int_version = 0;
                if (ifexists == true)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][10].ToString(), out int_version);
                    return int_version;
                }
                return int_version;
            }
        }
        public string category
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][11].ToString();
                }
                return null;
            }
        }
        public int modulelinked
        {
            get
            {
                int int_modulelinked = 0;
                if (ifexists == true)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][12].ToString(), out int_modulelinked);
                    return int_modulelinked;
                }
                return int_modulelinked;
            }
        }
        public int displaytype
        {
            get
            {
                int int_displaytype = 0;
                if (ifexists == true)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][13].ToString(), out int_displaytype);
                    return int_displaytype;
                }
                return int_displaytype;
            }
        }
        public int ishidden
        {
            get
            {
                int int_ishidden = 0;
                if (ifexists == true)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][14].ToString(), out int_ishidden);
                    return int_ishidden;
                }
                return int_ishidden;
            }
        }
        public string imagepath
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][15].ToString();
                }
                return null;
            }
        }
        public string description
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][16].ToString();
                }
                return null;
            }
        }
        public string customscriptpath
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][17].ToString();
                }
                return null;
			
            }
        }
        public int deftype
        {
            get
            {
                int int_deftype = 0;
                if (ifexists == true)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][18].ToString(), out int_deftype);
                    return int_deftype;
                }
                return int_deftype;

            }
        }
        /// <summary>
        /// The default of 3 applies only when no row is loaded. With a row present, a failed
        /// TryParse overwrites it with 0, so a NULL def_versionno yields 0, not 3.
        /// </summary>
        public int defversionno
        {
            get
            {
                int int_defversionno = 3;
                if (ifexists == true)
                {
                    int.TryParse(obj_dataset.Tables[0].Rows[0][19].ToString(), out int_defversionno);
                    return int_defversionno;
                }
                return int_defversionno;

            }
        }
        /// <summary>
        /// Returns an empty string, not null, when no row is loaded. A NULL cell holds
        /// DBNull.Value, whose ToString also gives an empty string.
        /// </summary>
        public string refered_dllpath
        {
            get
            {
                if (ifexists == true)
                {
                    if (obj_dataset.Tables[0].Rows[0][20] != null)
                    {
                        return obj_dataset.Tables[0].Rows[0][20].ToString();
                    }
                    return "";
                }
                return "";
            }
        }
        /// <summary>
        /// True only when a DataSet is held and its first table has at least one row; every column
        /// property checks this first. After Dispose the DataSet is null, so the properties fall
        /// back to null or their defaults.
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
        #endregion "Public Properties"

        #region "Public Methods"

        /// <summary>
        /// This order is the contract for the positional properties above: definition_name is
        /// ordinal 0 and refered_dllpath is ordinal 20. Inserting or reordering a column shifts
        /// every property that follows it.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                return "definition_name,definition_id,definition_createdate,definition_creator,definition_mode,definition_limit,definition_duration,definition_duration_unit,definition_editedby,definition_xml,definition_version,def_category,module_linked,display_type,ishidden,image_path,def_description,custom_scriptpath,def_type,def_versionno,refered_dllpath";
            }
        }
        /// <summary>
        /// Replaces obj_dataset with the result of querying the configdb wf_definition table for
        /// one id. A null id becomes '' and single quotes are doubled. Returns GetDataSet's code,
        /// or -1 after the exception and the SQL text are logged.
        /// </summary>
        public int load(string str_definitionid)
        {
            string str_sql = "";
            int retvalue = -1;

            try
            {
                str_sql = "Select " + selectedcolumns + " from " + obj_db.configdb + "wf_definition definition " + obj_db.nolock + " Where definition.definition_id = '" + (str_definitionid ?? "").Replace("'", "''") + "'";
                retvalue = obj_db.GetDataSet(str_sql, out obj_dataset);

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.deftemplate.load", str_sql);
            }
            return retvalue;
        }
        /// <summary>
        /// Asks usermodules.getsetsecurityxml to build the access XML for this definition from
        /// wf_definition_rights. It passes the security type under the alias security and the id
        /// property as the key. str_securityxml stays empty and -1 is returned if an exception is
        /// thrown and logged.
        /// </summary>
        public int getaccessxml(out string str_securityxml)
        {
            str_securityxml = "";
            int retvalue = -1;
            try
            {
                usermodules obj_usermodules = new usermodules();
                obj_usermodules = new usermodules();
                obj_usermodules.db = obj_db;
                obj_usermodules.loggedinuser = obj_user;
                retvalue = obj_usermodules.getsetsecurityxml(obj_db.configdb, "wf_definition", "wf_definition_rights", "user_security_type as \"security\"", obj_db.datadb, "user_group_id", "user_type", "definition_id", id, "", out  str_securityxml);
                obj_usermodules.Dispose();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.deftemplate.getaccessxml", "");
            }
            return retvalue;
        }
        /// <summary>
        /// Removes all rights rows for this definition within the current tenant. The delete runs
        /// only when the count query finds rows, so with no rows the returned code is
        /// GetSingleValue's. There is no try/catch here: a failing query or a non-numeric count
        /// reaches the caller as an exception, which addsecurity catches.
        /// </summary>
        public int deletewfrights()
        {
            string str_sql = string.Empty;
            string str_count = string.Empty;
            int retvalue = -1;
            str_sql = "Select Count(*) from " + obj_db.datadb + "wf_definition_rights " + obj_db.nolock + " Where definition_id ='" + id + "' and tenant_id='" + obj_db.tenantid + "'";
            retvalue = obj_db.GetSingleValue(str_sql, 0, out str_count);
            if (Convert.ToInt32(str_count) != 0)
            {
                str_sql = "Delete from " + obj_db.datadb + "wf_definition_rights " + obj_db.rowlock + " Where definition_id ='" + id + "' and tenant_id='" + obj_db.tenantid + "'";
                retvalue = obj_db.Execute(str_sql);
            }
            return retvalue;
        }
        /// <summary>
        /// Replaces the definition's rights with the items in str_xml, given as items/item elements
        /// that carry type, value, security and one attribute per user module's columnprimary. Each
        /// inserted row gets a fresh definition_instance_id from glbfunctions.getuniquenumber.
        /// Returns the last insert's result, 0 if nothing was inserted, or -1 after logging if
        /// anything throws.
        /// </summary>
        public int addsecurity(string str_xml)
        {
            int retvalue = 0;
            string str_type = "";
            string str_value = "";
            usermodulelist obj_modules = new usermodulelist();
            string str_columns = "";
            string str_insertsql = "";
            string str_primarycolvalues = "";
            string str_sql = "";
            
            XmlDocument obj_xmldoc = new XmlDataDocument();
            XmlNodeList obj_nodelist;
            XmlNode obj_node;
            try
            {
                obj_modules.db = obj_db;
                obj_modules.loggedinuser = obj_user;
                obj_modules.getmodules();
                // The column list is built once, in this order: the fixed columns, then each
                // module's columnprimary in enumeration order, then tenant_id. Each value tuple
                // below must follow the same order.
                str_insertsql = "Insert into " + obj_db.datadb + "wf_definition_rights  " + obj_db.rowlock + " (definition_id,user_group_id,user_type,user_security_type,definition_instance_id";
                if (obj_modules != null)
                {
                    foreach (usermodules obj_module in obj_modules)
                    {

                        //Set Columns And Primary Column Value
                        str_insertsql = str_insertsql + "," + obj_module.columnprimary;
                        obj_module.Dispose();
                    }
                }
                str_insertsql += ",tenant_id) values ";

                // Parsing happens before deletewfrights, so malformed XML throws before any
                // existing rights are removed.
                obj_xmldoc.LoadXml(str_xml);
                obj_nodelist = obj_xmldoc.SelectNodes("items/item");
                // Once this delete has run, an item list with no entries leaves the definition
                // with no rights rows at all.
                deletewfrights();

                if (obj_nodelist.Count > 0)
                {
                    for (int i = 0; i < obj_nodelist.Count; i++)
                    {
                        obj_node = obj_nodelist.Item(i);
                        str_primarycolvalues = glbfunctions.getuniquenumber(obj_user.user_kid);

                        xmlutil.getattribute(null, obj_node, "type", out str_type);
                        xmlutil.getattribute(null, obj_node, "value", out str_value);
                        string str_securityval = "";
                        // security defaults to 1. A missing, empty or "0" attribute gives 1, while
                        // "3" gives 3; a non-numeric value makes Convert.ToInt32 throw, and the
                        // whole call returns -1.
                        int int_security = 1;
                        xmlutil.getattribute(null, obj_node, "security", out str_securityval);
                        if (str_securityval != null && str_securityval != "" && str_securityval != "0")
                        {
                            int_security = Convert.ToInt32(str_securityval);
                        }                        
                        // Single quotes are doubled in the id, value and type, while security is
                        // written unquoted as an integer. For example, a group item with value G7
                        // and no security starts the tuple as ('D1','G7','g',1,'<generated
                        // number>'.
                        str_sql = "('" + id.Replace("'", "''") + "','" + str_value.Replace("'", "''") + "','" + str_type.Replace("'", "''") + "'," + int_security + ",'" + str_primarycolvalues + "'";
                        if (obj_modules != null)
                        {
                            string str_attrvalue = "";

                            foreach (usermodules obj_module in obj_modules)
                            {                               
                                // Each module's value is read from the item attribute named after
                                // its columnprimary, in the same enumeration order used for the
                                // column list.
                                xmlutil.getattribute(null, obj_node, obj_module.columnprimary, out str_attrvalue);
                                str_sql = str_sql + ",'" + str_attrvalue.Replace("'", "''") + "'";
                                obj_module.Dispose();
                            }
                        }

                        str_sql = str_sql + ",'" + obj_db.tenantid + "')";
                        str_columns = str_insertsql + str_sql;

                        // An item with an empty value attribute builds a statement but is not
                        // inserted, though it still consumed a generated instance number.
                        if (str_value != "")
                        {
                            // addwfrights rethrows on failure, so the first failed insert jumps to
                            // the catch and the remaining items are not attempted; the delete and
                            // any earlier inserts have already executed.
                            retvalue = addwfrights(str_columns);
                        }
                    }
                }
                if (obj_modules != null)
                {
                    obj_modules.Dispose();
                }
                obj_modules = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.deftemplate.addsecurity", str_insertsql);
                retvalue = -1;
            }
            finally
            {
                if (obj_modules != null)
                {
                    obj_modules.Dispose();
                }
                obj_modules = null;
                obj_node = null;
                obj_nodelist = null;
                obj_xmldoc = null;
            }
            return retvalue;
        }
        /// <summary>
        /// Runs one prepared insert statement. Unlike the other methods it logs through errorlogger
        /// and rethrows, so the caller decides how its own work ends.
        /// </summary>
        public int addwfrights(string str_sqlinsert)
        {
            int retvalue = -1;
            try
            {
                retvalue = obj_db.Execute(str_sqlinsert);
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }
            return retvalue;
        }
        /// <summary>
        /// Grants the global group returned by group.loadglobal security level 2 on this definition
        /// as a group row (user_type 'g'), unless such a row already exists for the tenant. Calling
        /// it twice inserts once: the second call counts 1 and returns the count query's code of 0.
        /// </summary>
        public int addeveryone()
        {
            int retvalue = -1;
            string str_security = "";
            string str_sql = "";
            string str_primarycolvalues = "";
            try
            {
                group group_item = new group();
                group_item.db = obj_db;
                group_item.loadglobal();
                str_security = group_item.groupid;
                group_item.Dispose();
                str_primarycolvalues = glbfunctions.getuniquenumber(obj_user.user_kid);
                string str_count="";
                str_sql = "select count(*) from  " + obj_db.datadb + "wf_definition_rights wf_definition_rights " + obj_db.nolock + " where definition_id='" + id.Replace("'", "''") + "' and user_group_id='" + str_security + "' and user_type='g'  and tenant_id='" + obj_db.tenantid + "'";
                retvalue=obj_db.GetSingleValue(str_sql, 0, out str_count);
                // A nonzero code from the count query is returned as-is, before its output is
                // converted.
                if (retvalue != 0)
                {
                    return retvalue;
                }
                if (Convert.ToInt32(str_count) == 0)
                {
                    str_sql = "Insert into " + obj_db.datadb + "wf_definition_rights (definition_id,user_group_id,user_type,user_security_type,definition_instance_id,tenant_id) values('" + id + "','" + str_security + "','g',2,'" + str_primarycolvalues + "','" + obj_db.tenantid + "')";
                    retvalue = obj_db.Execute(str_sql);
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.definition.addeveryone", str_sql);
            }
            return retvalue;
        
        }
        #endregion "Public Methods"

        #region "Private/Protected"

        /// <summary>
        /// Releases the held DataSet and drops the db and user references, then suppresses the
        /// finalizer. After this the properties return null or defaults, and the database methods
        /// can no longer reach obj_db.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only the disposing path does any work and sets IsDisposed; a call with false, as the
        /// finalizer makes, changes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {

                    if (obj_dataset != null)
                    {
                        obj_dataset.Clear();
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }
        ~deftemplateclient()
        {
            Dispose(false);
        }
        #endregion "Private/Protected"
    }
}
