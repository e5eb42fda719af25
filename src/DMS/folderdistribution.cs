/*
 * Manages the distribution lists attached to an object, which is a folder when the object type is
 * "2003". Each list is stored as rows of kb_distribution_user keyed by distribution_id and tenant,
 * and kb_distribution links a list to an object and marks it inherited (inherit=1) or local
 * (inherit=0). Callers must set db and loggedinuser first; setinheritance also reads the objectid,
 * objecttype and boxid given through the write-only properties, and the folder helpers load the
 * box from boxid. setlist turns an items XML into inserts, hands the new ids to the folder through
 * sqlbox and sqlfolder, then clears rows of local lists the object no longer links. setinheritance
 * switches a folder's inheritance and, when turning it off, copies inherited lists into new ones;
 * copysecurity chains getlistxml on a parent with setlist on a child.
 */
using System;
using System.Data;
using System.Xml;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.DMS.SqlStorage;


namespace Fendetec.DMS
{
	/// <summary>
	/// Summary description for folderdistribution.
	/// </summary>
	public class folderdistribution:IDisposable
	{
		/// <summary>
		/// Connection and user shared by every method; both are set to null by Dispose(true), so
		/// the instance cannot be used after disposal.
		/// </summary>
		private karomidb obj_db;
		private user obj_user;
		bool IsDisposed=false;
		private DataSet obj_dataset;
		/// <summary>
		/// Filled only through the write-only properties below and read by setinheritance,
		/// checksecurity, addlist and change_distribution; setlist and copysecurity take the object
		/// as parameters but still rely on boxid.
		/// </summary>
		private string str_objectid="";
		private string str_objecttype="";
		private string str_boxid="";
		
		public folderdistribution()
		{

		}

		public karomidb db{get{return obj_db;}set{obj_db=value;}}
		public user loggedinuser{get{return obj_user;}set{obj_user=value;}}
		public string objectid{set{str_objectid=value;}}
		public string objecttype{set{str_objecttype=value;}}
		public string boxid{set{str_boxid=value;}}

		/// <summary>
		/// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. O'Neil
		/// becomes O''Neil; null is passed through unchanged.
		/// </summary>
		private static string sqlquote(string str_value)
		{
			return str_value==null ? null : str_value.Replace("'","''");
		}

		/// <summary>
		/// Removes every member row of one distribution list for the current tenant and returns the
		/// affected row count, or -1 if the statement fails.
		/// </summary>
		public int deletelist(string str_security)
		{
			int int_retval=-1;
			string str_sql="";
			try
			{
				str_sql="delete from "+obj_db.datadb+"kb_distribution_user "+obj_db.rowlock+" where distribution_id='"+str_security.Replace("'","''")
					+"' and tenant_id='"+obj_db.tenantid+"'";
				int_retval=obj_db.Execute(str_sql);
				// Both branches return the Execute count; zero just means no rows carried this id.
				if(int_retval!=0)
				{
					return int_retval;
				}		
			}
			catch(Exception ex)
			{
				// Errors are logged with the statement and turned into -1 instead of being thrown,
				// so addlist_items continues to its insert after a failed delete.
				obj_db.logerror(ex,"Fendetec.DMS.folderdistribution.deletelist",str_sql);
				int_retval=-1;
			}			
			return int_retval;
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Releases the dataset and drops the shared references once; IsDisposed guards against
		/// repeated calls.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if(!this.IsDisposed)
			{
				// Only the explicit Dispose path does any work; the finalizer's Dispose(false)
				// leaves IsDisposed false and touches nothing.
				if(disposedStatus)
				{
					if (obj_dataset!=null)
					{
						obj_dataset.Dispose();
					}

					obj_dataset=null;
					obj_db=null;
					obj_user=null;
					
					IsDisposed=true;
				}
			}
		}


		/// <summary>
		/// Builds two XML descriptions of the object's lists through usermodules.getsetsecurityxml:
		/// local lists (inherit=0) into str_allowxml and inherited lists (inherit=1) into
		/// str_inheritxml. Both outputs start as empty strings.
		/// </summary>
		public void getlistxml(string str_objectid,string str_objecttype,out string str_inheritxml,out string str_allowxml)
        {
            str_inheritxml = "";
            str_allowxml = "";
            try
            {

                usermodules lst_security_role = new usermodules();

                lst_security_role.db = obj_db;
                lst_security_role.loggedinuser = obj_user;


                bool bool_selected = false;

                // This call passes kb_distribution.distribution_id where the inherited call below
                // passes an empty string; the selection flag it returns is overwritten by the
                // second call and not used.
                lst_security_role.getsetsecurityxml(obj_db.datadb, "kb_distribution", "kb_distribution_user", "kb_distribution.distribution_id", obj_db.datadb, "user_group_id", "user_type", "distribution_id", "",
                " kb_distribution.object_id='" + sqlquote(str_objectid) + "' and kb_distribution.object_type='" + sqlquote(str_objecttype) + "' and kb_distribution.inherit=0", out str_allowxml, out bool_selected);

                lst_security_role.getsetsecurityxml(obj_db.datadb, "kb_distribution", "kb_distribution_user", "", obj_db.datadb, "user_group_id", "user_type", "distribution_id", "",
                " kb_distribution.object_id='" + sqlquote(str_objectid) + "' and kb_distribution.object_type='" + sqlquote(str_objecttype) + "' and kb_distribution.inherit=1", out str_inheritxml, out bool_selected);

                lst_security_role.Dispose();
                lst_security_role = null;

            }
            catch (Exception ex11)
            {
                errorlogger.logerror(ex11);
                // Rethrows with the original stack trace after logging.
                throw;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Loads the box from the boxid field and asks the folder for hasaccess(30); a missing
        /// folder or any type other than "2003" yields false.
        /// </summary>
        bool checksecurity(string str_objectid, string str_objecttype)
        {
            bool bool_hassecurityaccess = false;

            sqlbox obj_box = new sqlbox();
            obj_box.db = obj_db;
            obj_box.loggedinuser = obj_user;
            obj_box.load(str_boxid);

            sqlfolder obj_folder = null;

            // Only folders are checked, so setinheritance refuses every other object type.
            if (str_objecttype == "2003")
            {
                obj_folder = obj_box.getfolder(str_objectid);
                if (obj_folder != null)
                {
                    bool_hassecurityaccess = obj_folder.hasaccess(30);
                    obj_folder.Dispose();
                }
            }

            obj_box.Dispose();
            obj_box = null;
            obj_folder = null;

            return bool_hassecurityaccess;
        }

		
        /// <summary>
        /// Returns the ids of the object's local lists as a quoted, comma-separated SQL list for an
        /// IN clause, e.g. rows A1 and B2 give 'A1','B2'; no rows give an empty string.
        /// </summary>
        string getlocalsetproperty(string str_objectid, string str_objecttype)
        {
            DataSet dst_security_folder;
            string str_distributionid;
            string str_localsecurity = "";

            obj_db.GetDataSet("select distribution_id from " + obj_db.datadb + "kb_distribution kb_distribution " + obj_db.nolock + " where object_id='" + sqlquote(str_objectid) + "' and object_type='" + sqlquote(str_objecttype) +
            "' and inherit=0  and tenant_id='" + obj_db.tenantid + "'", out dst_security_folder);
            if (dst_security_folder.Tables[0].Rows.Count > 0)
            {
                for (int int_index = 0; int_index < dst_security_folder.Tables[0].Rows.Count; int_index++)
                {
                    str_distributionid = dst_security_folder.Tables[0].Rows[int_index][0].ToString();
                    if (str_localsecurity != "")
                    {
                        str_localsecurity += ",";
                    }
                    str_localsecurity += "'" + sqlquote(str_distributionid) + "'";
                }
            }

            dst_security_folder.Dispose();
            dst_security_folder = null;

            return str_localsecurity;
        }

        /// <summary>
        /// Deletes member rows of lists that were local before the update (str_localsecurity) but
        /// are no longer among the object's inherit=0 rows in kb_distribution. Returns the deleted
        /// row count.
        /// </summary>
        int deleteunwanted(string str_objectid, string str_objecttype, string str_localsecurity)
        {
            string str_sql = "";
            int int_retval = 0;
            // With no earlier local lists nothing is deleted and 0 is returned, which setlist
            // passes back as success.
            if (str_localsecurity != "" && str_localsecurity != null)
            {

                str_sql = "delete from " + obj_db.datadb + "kb_distribution_user " + obj_db.rowlock + " where distribution_id in (" + str_localsecurity +
                ") and distribution_id not in (select distribution_id from " + obj_db.datadb + "kb_distribution kb_distribution " + obj_db.nolock +
                " where object_id='" + sqlquote(str_objectid) + "' and object_type='" + sqlquote(str_objecttype) + "' and inherit=0  and tenant_id='" + obj_db.tenantid + "')";

                int_retval = obj_db.Execute(str_sql);
            }
            return int_retval;
        }

		/// <summary>
		/// Replaces the object's local lists with those in str_allowxml. Steps in order: load
		/// module columns, record the current local ids, insert the new rows, hand the new ids to
		/// the folder, then remove rows of lists no longer linked. int_newinstance 0 lets items
		/// keep their own distribution_id; any other value forces new ids.
		/// </summary>
		public int setlist(string str_objectid,string str_objecttype,string str_allowxml,int int_newinstance)
		{
			int int_retval=-1;
			string str_sql="";
			string str_distributionids="";
			string str_localsecurity="";
			usermodulelist lst_modules=new usermodulelist() ;
			try
			{
				lst_modules.db=obj_db;
				lst_modules.loggedinuser=obj_user;
				// Loads the module list whose primary columns become extra insert columns in
				// addlist_items.
				lst_modules.getmodules();

				//Check if there are some local list set and insert into temps so that we can delete the list which are no longer needed
				
                str_localsecurity = getlocalsetproperty(str_objectid, str_objecttype);


				//Insert the new /modified list.....
				str_sql=addlist_items(str_allowxml,lst_modules,int_newinstance);

				if(str_sql!="")
				{
					str_distributionids=str_sql;

				}
				// Disposed and set to null here so the finally block does not dispose it a second
				// time.
				lst_modules.Dispose();
				lst_modules=null;

				int_retval=addlist(str_boxid,str_objectid,str_objecttype,str_distributionids);
				// Stale lists are only removed when the folder accepted the new ids; otherwise
				// addlist's result, -1 for a missing folder or non-folder type, is returned.
				if(int_retval==0)
				{
					//Out of the newly updated/inserted distribution list keep the list which and delete the ones which are not being used
                    int_retval = deleteunwanted(str_objectid, str_objecttype,str_localsecurity);
				}
			}
			catch(Exception ex)
			{
				errorlogger.logerror(ex);
				throw ex;
			}
			finally
			{
				if(lst_modules!=null)
				{
					lst_modules.Dispose();
				}
				lst_modules=null;
			}
			return int_retval;
		}
		
        /// <summary>
        /// Turns each items/item element into one insert into kb_distribution_user and returns the
        /// inserted distribution ids, comma-separated without quotes, in document order.
        /// </summary>
        private string addlist_items(string str_xml, usermodulelist obj_modules, int int_newinstance)
        {
            XmlNode xmlnd_item;
            XmlNodeList xmlnds_items;
            XmlDocument xml_document = new XmlDataDocument();
            string str_type = "";
            string str_security_id = "";
            string str_primarycolumn = "";
            string str_distributionids = "";
            string str_distributionid = "";
            // The column list is built once: fixed columns, then one column per module's
            // columnprimary, then tenant_id; each row's values are appended in the same order.
            string str_sql_security = "Insert into " + obj_db.datadb + "kb_distribution_user " + obj_db.rowlock + " (distribution_id,created_by,user_group_id,user_type,user_isdefault";
            System.Collections.ICollection obj_list_collection;

            try
            {
                obj_list_collection = obj_modules.items;

                if (obj_list_collection != null)
                {
                    foreach (usermodules obj_module in obj_list_collection)
                    {
                        str_sql_security += "," + obj_module.columnprimary;
                    }
                }
                str_sql_security += ",tenant_id) values ";

                // With no resolver, loading does not fetch external DTDs or entities referenced by
                // the XML.
                xml_document.XmlResolver = null;
                xml_document.LoadXml(str_xml);

                xmlnds_items = xml_document.SelectNodes("items/item");
                if (xmlnds_items.Count > 0)
                {
                    for (int int_index = 0; int_index < xmlnds_items.Count; int_index++)
                    {
                        xmlnd_item = xmlnds_items.Item(int_index);

                        xmlutil.getattribute(null, xmlnd_item, "type", out str_type);
                        xmlutil.getattribute(null, xmlnd_item, "value", out str_security_id);
                        xmlutil.getattribute(null, xmlnd_item, "distribution_id", out str_distributionid);

                        string str_values = "";

                        // An existing id is kept only for a 16 to 30 character distribution_id
                        // when int_newinstance is 0; e.g. a 20-character id is reused, while a
                        // 10-character id, or any id when copysecurity passes 1, is replaced by a
                        // new unique number.
                        if (str_distributionid.Length >= 16 && str_distributionid.Length <= 30 && int_newinstance == 0)
                        {
                            str_primarycolumn = str_distributionid;
                        }
                        else
                        {
                            str_primarycolumn = glbfunctions.getuniquenumber(obj_user.user_kid);
                        }

                        // Row values are id, creating user, member id from "value", member type
                        // from "type", and 0 for user_isdefault.
                        str_values = "('" + str_primarycolumn.Replace("'", "''") + "','" + obj_user.user_kid.Replace("'", "''") + "' ,'" + str_security_id.Replace("'", "''") + "','" + str_type.Replace("'", "''") + "',0";

                        if (obj_list_collection != null)
                        {
                            foreach (usermodules obj_module in obj_list_collection)
                            {
                                string str_value;

                                xmlutil.getattribute(null, xmlnd_item, obj_module.columnprimary, out str_value);
                                // An item without an attribute for a module column stores an empty
                                // string in that column.
                                if (str_value == null)
                                {
                                    str_value = "";
                                }
                                str_values += ",'" + str_value.Replace("'", "''") + "'";
                            }
                        }
                        str_values += ",'" + obj_db.tenantid + "')";

                        string str_sql_insert = str_sql_security + str_values;
                        // Old rows for this id are removed before inserting, so saving a list
                        // again replaces its members instead of duplicating them. The delete also
                        // runs when value is empty, so such an item clears the id without
                        // inserting.
                        deletelist(str_primarycolumn);

                        // Only items with a member id are inserted and reported back to setlist.
                        if (str_security_id != "")
                        {
                            obj_db.Execute(str_sql_insert);

                            if (str_distributionids != "")
                            {
                                str_distributionids += ",";
                            }
                            str_distributionids += str_primarycolumn;
                        }

                    }

                }

                obj_list_collection = null;


                return str_distributionids;
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw ex;
            }
            finally
            {
                obj_list_collection = null;
                xmlnd_item = null;
                xmlnds_items = null;
                xml_document = null;
            }

            
        }

		/// <summary>
		/// Loads the box and passes the comma-separated ids to the folder's adddistributionlists,
		/// returning its result; a non-folder type or missing folder gives -1.
		/// </summary>
		int addlist(string str_boxid, string str_objectid, string str_objecttype, string str_distributionids)
        {
            int int_retval = -1;
            sqlbox obj_box = new sqlbox();
            obj_box.db = obj_db;
            obj_box.loggedinuser = obj_user;
            obj_box.load(str_boxid);

            sqlfolder obj_folder = null;

            if (str_objecttype == "2003")
            {
                obj_folder = obj_box.getfolder(str_objectid);
                if (obj_folder != null)
                {
                    int_retval = obj_folder.adddistributionlists(str_distributionids);
                    obj_folder.Dispose();
                }
            }

            obj_box.Dispose();
            obj_box = null;
            obj_folder = null;

            return int_retval;
        }

		/// <summary>
		/// Switches a folder's inheritance flag through sqlfolder and returns that call's result,
		/// or -1 when the object is not a loadable folder.
		/// </summary>
		private int change_distribution(string str_boxid,string str_objectid,string str_objecttype,bool bool_inheritance)
		{
			int int_retval=-1;
			sqlbox obj_box=new sqlbox();
			obj_box.db=obj_db;
			obj_box.loggedinuser=obj_user;
			obj_box.load(str_boxid);
			
			sqlfolder obj_folder=null;
			
			if(str_objecttype=="2003")
			{
				obj_folder=obj_box.getfolder(str_objectid);
				if(obj_folder!=null)
				{
					int_retval=obj_folder.change_distribution(bool_inheritance);
					// When inheritance is turned on, the folder also pulls in its lists through
					// inheritlists before being disposed.
					if(bool_inheritance==true)
					{
						obj_folder.inheritlists();
					}
					obj_folder.Dispose();
				}
			}
			
			obj_box.Dispose();
			obj_box=null;
			obj_folder=null;

			return int_retval;
		}

        /// <summary>
        /// Copies every inherited list of the object under a new id, then appends the ids of its
        /// local lists unchanged, returning all ids comma-separated. E.g. inherited P1 and local L1
        /// give "N1,L1", where N1 is a new id holding copies of P1's rows.
        /// </summary>
        protected string addinherited(usermodulelist obj_modules, string str_objectid, string str_objecttype)
        {
            string str_sql_security = "";
            string str_distributionid = "";
            string str_distributionids = "";
            string str_parent_distribution_id = "";
            string str_parent_sql = "";
            string str_sql_values = "";

            DataSet dst_security_distribution = null;

            System.Collections.ICollection obj_list_collection;

            try
            {
                obj_list_collection = obj_modules.items;

                str_sql_security = "insert into " + obj_db.datadb + "kb_distribution_user " + obj_db.rowlock + " (distribution_id,created_by,user_group_id,user_type,user_isdefault";
                // Names the source columns for the INSERT ... SELECT, so each copied row keeps its
                // creator, member, type, default flag and module columns; only distribution_id and
                // tenant_id are replaced.
                str_sql_values = " created_by,user_group_id,user_type,user_isdefault";

                if (obj_list_collection != null)
                {
                    foreach (usermodules obj_module in obj_list_collection)
                    {
                        str_sql_security += "," + obj_module.columnprimary;
                        str_sql_values += "," + obj_module.columnprimary;
                    }

                }
                str_sql_security += ",tenant_id) ";
                str_sql_values += "";

                //get the distribution list for the inherited ones
                obj_db.GetDataSet("select distribution_id from " + obj_db.datadb + "kb_distribution kb_distribution " + obj_db.nolock + " where object_id='" + sqlquote(str_objectid) + "' and object_type='" + sqlquote(str_objecttype) + "' and inherit=1  and tenant_id='" + obj_db.tenantid + "'",
                out dst_security_distribution);
                if (dst_security_distribution.Tables[0].Rows.Count > 0)
                {
                    for (int int_index = 0; int_index < dst_security_distribution.Tables[0].Rows.Count; int_index++)
                    {
                        str_parent_distribution_id = dst_security_distribution.Tables[0].Rows[int_index][0].ToString();
                        str_distributionid = glbfunctions.getuniquenumber(obj_user.user_kid);

                        // One statement per inherited list copies all of its member rows in a
                        // single INSERT ... SELECT under the new id.
                        str_parent_sql = str_sql_security + " select '" + sqlquote(str_distributionid) + "'," + str_sql_values + ",'" + obj_db.tenantid + "'" +
                        " from " + obj_db.datadb + "kb_distribution_user kb_distribution_user " + obj_db.nolock + " where distribution_id='" + sqlquote(str_parent_distribution_id) + "' and tenant_id='" + obj_db.tenantid + "'";
                        obj_db.Execute(str_parent_sql);
                        if (str_distributionids != "")
                        {
                            str_distributionids += ",";
                        }
                        str_distributionids += str_distributionid;
                    }
                }
                dst_security_distribution.Dispose();

                //get the distribution list for the local ones
                obj_db.GetDataSet("select distribution_id from " + obj_db.datadb + "kb_distribution kb_distribution " + obj_db.nolock + " where object_id='" + sqlquote(str_objectid) + "' and object_type='" + sqlquote(str_objecttype) +
                    "' and inherit=0  and tenant_id='" + obj_db.tenantid + "'", out dst_security_distribution);

                // Local lists are already owned by the object, so their ids are passed on as they
                // are.
                if (dst_security_distribution.Tables[0].Rows.Count > 0)
                {
                    for (int int_index = 0; int_index < dst_security_distribution.Tables[0].Rows.Count; int_index++)
                    {
                        str_distributionid = dst_security_distribution.Tables[0].Rows[int_index][0].ToString();
                        if (str_distributionids != "")
                        {
                            str_distributionids += ",";
                        }                        
                        str_distributionids += str_distributionid;
                    }
                }
                dst_security_distribution.Dispose();

                dst_security_distribution = null;
                obj_list_collection = null;

                return str_distributionids;
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw ex;
            }
            finally
            {
                obj_list_collection = null;
            }
        }

        /// <summary>
        /// Turns inheritance on or off for the folder named by the objectid, objecttype and boxid
        /// properties. Returns 208002 without changing anything when checksecurity fails.
        /// </summary>
        public int setinheritance(bool bool_inherit)
        {
            string str_distributionids = "";
            string str_security = "";

            int int_retval = -1;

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

                // The flag is changed first, so by the time addinherited runs the folder no longer
                // inherits.
                int_retval = change_distribution(str_boxid, str_objectid, str_objecttype, bool_inherit);
                // When inheritance is turned off, the inherited lists are copied into new lists
                // and all ids are handed to the folder, whose result replaces the
                // change_distribution result.
                if (bool_inherit == false)
                {
                    //Insert the new /modified list.....
                    str_distributionids = addinherited(obj_modules, str_objectid, str_objecttype);

                    if (str_distributionids != "")
                    {
                        str_security = str_distributionids;
                    }

                    int_retval = addlist(str_boxid, str_objectid, str_objecttype, str_security);
                    addlist(str_boxid, str_objectid, str_objecttype, str_security);

                }
                if (obj_modules != null)
                {
                    obj_modules.Dispose();
                }
                obj_modules = null;

                return int_retval;
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw ex;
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
        /// Reads the parent's local lists as XML (its inherited lists are discarded) and writes
        /// them to the target through setlist with int_newinstance 1, so every list gets a new id
        /// instead of sharing the parent's. boxid must already name the box holding the target.
        /// </summary>
        public int copysecurity(string str_parentobjectid, string str_parentobjecttype, string str_objectid, string str_objecttype)
        {            
            string str_inheritxml = "";
            string str_xml = "";


            //get the parent folder content security...
            getlistxml(str_parentobjectid, str_parentobjecttype, out str_inheritxml, out str_xml);
            
            //Set the document content security 
            return setlist(str_objectid, str_objecttype, str_xml, 1);

        }

		/// <summary>
		/// Calls Dispose(false), which releases nothing.
		/// </summary>
		~folderdistribution()
		{
			Dispose(false);
		}
		
	}

}
