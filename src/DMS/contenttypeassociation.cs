/*
 * Keeps the links between content type ids and objects in two association tables. Object type
 * "2001" uses kb_rep_contenttype under obj_db.configdb, and every other type uses
 * kb_ref_contenttype under obj_db.datadb. addcontenttype is the one insert path, and the bulk add
 * and import methods call it for each id. The bulk add methods can then delete links that are not
 * in the new list. Methods that touch the tables build SQL text by concatenation with single
 * quotes doubled, and each reports status as an int: 0 means success and -1 means an exception was
 * logged. db and loggedinuser must be set before any method runs, because the methods dereference
 * them directly.
 */
using System;
using System.Xml;
using System.Data;
using karomidb = Fendetec.Util.karomidb;
using glbfunctions = Fendetec.Util.glbfunctions;
using xmlutil = Fendetec.Util.xmlutil;
using errorlogger = Fendetec.Util.errorlogger;
using userlib = Fendetec.Security.user;

namespace Fendetec.DMS
{
    public class contenttypeassociation
    {
        /// <summary>
        /// Database helper that supplies the database prefixes, lock hints, tenant id, query
        /// execution and error logging for every query built here.
        /// </summary>
        private karomidb obj_db;
        /// <summary>
        /// Caller identity; its user_kid is stored as added_by on every row this class inserts or
        /// copies.
        /// </summary>
        private userlib obj_user;
        private bool IsDisposed = false;
        public karomidb db
        {
            get
            {
                return obj_db;
            }
            set { obj_db = value; }
        }
        public userlib loggedinuser
        {
            get
            {
                return obj_user;
            }
            set { obj_user = value; }
        }
        public contenttypeassociation() { }

        /// <summary>
        /// Null becomes an empty string and single quotes are doubled for use inside a quoted SQL
        /// literal, e.g. O'Neil becomes O''Neil.
        /// </summary>
        private static string sqlvalue(string str_value)
        {
            if (str_value == null) { return ""; }
            return str_value.Replace("'", "''");
        }

        /// <summary>
        /// Turns a comma list into quoted SQL literals for an IN clause, and accepts both bare and
        /// already quoted items. Each item is trimmed, one surrounding pair of quotes is removed
        /// with inner doubled quotes restored, and the result is escaped again. Example: "'x''y',
        /// z" gives "'x''y','z'". An empty item becomes '', and a null argument throws on Split.
        /// </summary>
        private static string sqlvaluelist(string str_values)
        {
            string str_list = "";
            foreach (string str_part in str_values.Split(','))
            {
                string str_item = str_part.Trim();
                // The length check keeps a lone "'" from being treated as a quoted pair, which
                // would make Substring take a negative length.
                if (str_item.Length >= 2 && str_item.StartsWith("'") && str_item.EndsWith("'"))
                {
                    str_item = str_item.Substring(1, str_item.Length - 2).Replace("''", "'");
                }
                if (str_list != "") { str_list += ","; }
                str_list += "'" + sqlvalue(str_item) + "'";
            }
            return str_list;
        }

        /// <summary>
        /// Check-then-insert: a row is added only when no row already has the same object, type and
        /// content type. Calling it twice with the same ids therefore leaves one row, and both
        /// calls return 0.
        /// </summary>
        public int addcontenttype(string str_contentid, string str_objectid, string str_objecttype, string str_addedby)
        {
            int int_rslt=0; string str_sql=""; string str_temp="";

            try
            {

                // Repository objects ("2001") keep their links in the config database table; all
                // other object types use the data database table.
                if (str_objecttype == "2001")
                {
                    str_sql = "select count(*) from " + obj_db.configdb + "kb_rep_contenttype  " + obj_db.nolock + " where object_id='" + str_objectid.Replace("'","''")  + "' and object_typeid='" + str_objecttype.Replace("'","''")  + "' and content_typeid='" + str_contentid.Replace("'","''")  + "'";
                    int_rslt = obj_db.GetSingleValue(str_sql,0,out str_temp);
                    // When a link already exists nothing is inserted, and int_rslt keeps the
                    // status of the count query.
                    if (Convert.ToInt32(str_temp) == 0)
                    {
                        str_sql = "insert into " + obj_db.configdb + "kb_rep_contenttype " + obj_db.rowlock + " (content_typeid,object_id,object_typeid,added_by,tenant_id)  values ('" + str_contentid.Replace("'","''")  + "','" + str_objectid.Replace("'","''")  + "','" + str_objecttype.Replace("'","''")  + "','" + str_addedby.Replace("'","''")  + "','" + obj_db.tenantid + "') ";
                        int_rslt = obj_db.Execute(str_sql);
                        
                    }
                }
                else
                {
                    str_sql = "select count(*) from " + obj_db.datadb + "kb_ref_contenttype  " + obj_db.nolock + " where object_id='" + str_objectid.Replace("'", "''") + "' and object_typeid='" + str_objecttype.Replace("'", "''") + "' and content_typeid='" + str_contentid.Replace("'", "''") + "'";
                    int_rslt = obj_db.GetSingleValue(str_sql, 0, out str_temp);
                    if (Convert.ToInt32(str_temp) == 0)
                    {
                        str_sql = "insert into " + obj_db.datadb + "kb_ref_contenttype " + obj_db.rowlock + " (content_typeid,object_id,object_typeid,added_by,tenant_id)  values ('" + str_contentid.Replace("'", "''") + "','" + str_objectid.Replace("'", "''") + "','" + str_objecttype.Replace("'", "''") + "','" + str_addedby.Replace("'", "''") + "','" + obj_db.tenantid + "') ";
                        int_rslt = obj_db.Execute(str_sql);
                        
                    }
                }

                



            }
            catch (Exception ex)
            {
                // The SQL built most recently is logged with the exception, so the failing
                // statement can be found in the log.
                obj_db.logerror(ex, "Fendetec.DMS.contenttypeassociation.addcontenttype", @str_sql);
                int_rslt = -1;
            }

            return int_rslt;
        }
        /// <summary>
        /// Deletes the repository-table links of one object whose content_typeid is not in the
        /// given list. Example: rows a, b and c with the list "a,b" leave a and b. A null or empty
        /// list skips the delete and returns 0, so this never clears all of an object's links.
        /// </summary>
        public int deletenotincontenttypes(string str_contenttypeids, string str_objectid, string str_objecttype)
        {
            int int_rslt = 0; string str_sql = "";

            try
            {
                if(str_contenttypeids!="" && str_contenttypeids!=null)
                {

                str_sql = "Delete from " + obj_db.configdb + "kb_rep_contenttype " + obj_db.rowlock + " Where object_id='" + sqlvalue(str_objectid) + "' and object_typeid='" + sqlvalue(str_objecttype) + "' and content_typeid not in(" + sqlvaluelist(str_contenttypeids) + ")";
                int_rslt = obj_db.Execute(str_sql);
                if (int_rslt != 0) { return int_rslt; }
                }
              

            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.contenttypeassociation.deletenotincontenttypes", @str_sql);
                int_rslt = -1;
            }

            return int_rslt;

        }

        /// <summary>
        /// Removes every content type link of the object from the data table only;
        /// kb_rep_contenttype rows are not touched.
        /// </summary>
        public int trashobjects(string str_objectid, string str_objecttype)
        {
            int				int_rslt=-1; string			str_sql="";		

			try
			{
				
															

				str_sql = "delete from " +obj_db.datadb +"kb_ref_contenttype " + obj_db.rowlock + " where object_id='" +str_objectid.Replace("'","''")  +"' and object_typeid='" +sqlvalue(str_objecttype)+"'";
				int_rslt=obj_db.Execute(str_sql);
				if(int_rslt!=0){return int_rslt;}
															
				return int_rslt;
			}
			catch(Exception ex)
			{
                obj_db.logerror(ex, "Fendetec.DMS.contenttypeassociation.trashobjects", @str_sql);
				int_rslt=-1;
			}

			return int_rslt;

        }

        /// <summary>
        /// Adds each id through addcontenttype and returns the first non-zero status immediately.
        /// It builds a quoted id list, and when bool_clearexisting is set it deletes
        /// repository-table rows of the object that are not in that list. For type "2001" it then
        /// prunes the links stored under str_repositoryid. There is no try/catch here, so
        /// exceptions from the queries reach the caller.
        /// </summary>
        public int addrepositortcontenttypes(string str_commaseperatedid, string str_repositoryid, string str_objectid, string str_objecttype, bool bool_clearexisting)
        {
            int int_rslt = -1; string str_sql = ""; int int_count = 0; string str_ids = "";
            DataSet obj_searchds=null;

            string[] items = str_commaseperatedid.Split(',');
            foreach (string li in items)
            {

                // Skips empty entries such as the one after a trailing comma. Entries are not
                // trimmed, so "a, b" passes " b" as an id.
                if (li != "")
                {
                    int_rslt = addcontenttype(li, str_objectid, str_objecttype, obj_user.user_kid.ToString());
                    if (int_rslt != 0) { return int_rslt; }
                    int_count++;
                    if (str_ids != "") { str_ids += ","; }
                    str_ids = str_ids + "'" + sqlvalue(li) + "'";
                }

            }

            if (bool_clearexisting == true)
            {
                str_sql = "select content_typeid from " + obj_db.configdb + "kb_rep_contenttype " + obj_db.nolock + " where object_id='" + str_objectid.Replace("'", "''") + "' and object_typeid='" + sqlvalue(str_objecttype) + "'";
                // With no ids the filter is left off, so clearing removes all of the object's
                // links.
                if (str_ids!="") { str_sql +=" and content_typeid not in (" + str_ids + ")";}
                obj_db.GetDataSet(str_sql, out obj_searchds);
                
                str_sql = "delete from " + obj_db.configdb + "kb_rep_contenttype " + obj_db.rowlock + " where object_id='" + str_objectid.Replace("'", "''") + "' and object_typeid='" + sqlvalue(str_objecttype) + "'";
                if (str_ids != "") { str_sql += " and content_typeid not in (" + str_ids + ")"; }
                // The delete status replaces the result of the add loop as the return value.
                int_rslt = obj_db.Execute(str_sql);
                                                 
            }

            if (str_objecttype == "2001")
            {
                // str_ids is already quoted, and sqlvaluelist strips and requotes each item, so
                // "'a','b'" passes through unchanged. An empty str_ids makes the call a no-op that
                // returns 0.
                int_rslt = deletenotincontenttypes(str_ids, str_repositoryid,"2001");
            }

            return int_rslt;
        }

        /// <summary>
        /// Same add-then-clear pattern against the data table. Before the stale links are deleted,
        /// their rows are handed to metadatalist.deletenotexisting together with the repository,
        /// object and type. That call must come first, because the select reads the same rows the
        /// delete removes.
        /// </summary>
        public int addcontenttypes(string str_commaseperatedid, string str_repositoryid,string str_objectid, string str_objecttype, bool bool_clearexisting)
        {
            int				int_rslt=-1;  string			str_sql=""; 
            int int_count=0; string str_ids="";
            DataSet			obj_searchds=null;


            string[] items = str_commaseperatedid.Split(',');
            foreach (string li in items)
            {

                if(li!="")
                {
                    int_rslt = addcontenttype(li, str_objectid, str_objecttype, obj_user.user_kid.ToString());
                    if (int_rslt != 0) { return int_rslt; }
                    int_count++;
                    if(str_ids!=""){str_ids+=",";}
                    str_ids =str_ids + "'" + sqlvalue(li) + "'";
                }

            }

			if(bool_clearexisting==true)
			{
                str_sql = "select content_typeid from " + obj_db.datadb + "kb_ref_contenttype " + obj_db.nolock + " where object_id='" + str_objectid.Replace("'", "''") + "' and object_typeid='" + sqlvalue(str_objecttype) + "'";
                if (str_ids != "") { str_sql += " and content_typeid not in (" + str_ids + ")"; }
                obj_db.GetDataSet(str_sql, out obj_searchds);
                if (obj_searchds != null)
                {
                    metadatalist obj_meta = new metadatalist();
                    obj_meta.db = obj_db;
                    obj_meta.loggedinuser = obj_user;
                    obj_meta.repositoryid = str_repositoryid;
                    obj_meta.objectid=str_objectid;
                    obj_meta.objecttype=str_objecttype;
                    // This status is not checked; the delete below always runs and overwrites
                    // int_rslt.
                    int_rslt = obj_meta.deletenotexisting(ref obj_searchds);
                    obj_meta.Dispose();
                    obj_searchds.Dispose();
                    obj_searchds = null;
                }
				
				
				
				str_sql = "delete from " +obj_db.datadb +"kb_ref_contenttype " + obj_db.rowlock + " where object_id='" +str_objectid.Replace("'","''")  +"' and object_typeid='" +sqlvalue(str_objecttype)+"'";
                if (str_ids != "") { str_sql += " and content_typeid not in (" + str_ids + ")"; }
				int_rslt=obj_db.Execute(str_sql);    
				
			}
            return int_rslt;
        }
        /// <summary>
        /// Copies the parent object's content type links to the child with one INSERT ... SELECT
        /// into the data table and skips ids the child already has. A "2001" parent is read from
        /// the repository table and any other parent from the data table. No column list is given,
        /// so the selected values must match the target table's column order: content type, object
        /// id, object type, user, current date, tenant.
        /// </summary>
        public int copycontenttypes(string str_parentobjectid, string str_parentobjecttype, string str_objectid, string str_objecttype)
        {
			int				int_rslt=0; string			str_sql=""; 

			try
			{
				
				
                if (str_parentobjecttype == "2001")
                {
                    str_sql = "insert into " + obj_db.datadb + "kb_ref_contenttype " + obj_db.rowlock + "select content_typeid,'" + sqlvalue(str_objectid) + "','" + sqlvalue(str_objecttype) + "','" + obj_user.user_kid.ToString() + "',getdate(),tenant_id from " + obj_db.configdb + "kb_rep_contenttype kb_rep_contenttype " + obj_db.nolock + "where object_id='" + sqlvalue(str_parentobjectid) + "' and object_typeid='" + sqlvalue(str_parentobjecttype) + "' and content_typeid not in (select content_typeid from " + obj_db.datadb + "kb_ref_contenttype kb_ref_contenttype " + obj_db.nolock + "where object_id='" + sqlvalue(str_objectid) + "' and object_typeid='" + sqlvalue(str_objecttype) + "')";
                    int_rslt = obj_db.Execute(str_sql);
                }
                else
                {
                    str_sql = "insert into " + obj_db.datadb + "kb_ref_contenttype " + obj_db.rowlock + "select content_typeid,'" + sqlvalue(str_objectid) + "','" + sqlvalue(str_objecttype) + "','" + obj_user.user_kid.ToString() + "',getdate(),tenant_id from " + obj_db.datadb + "kb_ref_contenttype kb_ref_contenttype " + obj_db.nolock + "where object_id='" + sqlvalue(str_parentobjectid) + "' and object_typeid='" + sqlvalue(str_parentobjecttype) + "' and content_typeid not in (select content_typeid from " + obj_db.datadb + "kb_ref_contenttype kb_ref_contenttype " + obj_db.nolock + "where object_id='" + sqlvalue(str_objectid) + "' and object_typeid='" + sqlvalue(str_objecttype) + "')";
                    int_rslt = obj_db.Execute(str_sql);
                }
				if(int_rslt!=0){return int_rslt;}
															
				return int_rslt;
			}
			catch(Exception ex)
			{
                obj_db.logerror(ex, "Fendetec.DMS.contenttypeassociation.copycontenttypes", @str_sql);
				int_rslt=-1;
			}

			return int_rslt;

        }

        /// <summary>
        /// Builds one &lt;Contenttype id="..."&gt; element per associated row, with no wrapping
        /// element. Example: ids a and b give &lt;Contenttype id="a"
        /// &gt;&lt;/Contenttype&gt;&lt;Contenttype id="b" &gt;&lt;/Contenttype&gt;. import's XPath
        /// only matches these elements under a Contenttypes parent. No rows or no dataset returns 0
        /// with an empty string.
        /// </summary>
        public int export(string str_objectid, string str_objecttype, out string str_contenttypexml)
        {
            str_contenttypexml = "";
            DataSet obj_ds = null;
            string str_item = "";
            int int_rslt = -1;

            try
            {


                int_rslt = getcontenttypes(str_objectid, str_objecttype, out obj_ds);
                if (int_rslt != 0) { return int_rslt; }
                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < obj_ds.Tables[0].Rows.Count; i++)
                        {
                            // Takes the first column of each row, in the order that
                            // contenttype.selectedcolumns defines.
                            str_item = obj_ds.Tables[0].Rows[i][0].ToString();

                            str_contenttypexml = str_contenttypexml + "<Contenttype id=\"" + glbfunctions.encodexml(str_item) + "\" ></Contenttype>";


                        }
                    }
                    obj_ds.Dispose();
                }
                obj_ds = null;



            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.contenttypeassociation.export", "");
                int_rslt = -1;
            }


            return int_rslt;
        }

        /// <summary>
        /// Delegates to contenttypelist.getrepositoryitems, which applies the same "2001" table
        /// split. The caller owns the returned dataset and must dispose it.
        /// </summary>
        private int getcontenttypes(string str_objectid, string str_objecttype, out DataSet obj_ds)
        {
            obj_ds = null;
            int				int_rslt=-1; 
			
			
			try
			{
				
				contenttypelist obj_list=new contenttypelist();
				obj_list.db = obj_db;
				obj_list.loggedinuser = obj_user;
				int_rslt=obj_list.getrepositoryitems(str_objectid,str_objecttype,out obj_ds);
                obj_list.Dispose();
				
				
			}
			catch(Exception ex)
			{
                obj_db.logerror(ex, "Fendetec.Dms.contenttypeassociation.getcontenttypes", "");
                int_rslt = -1;
			}
			
			return int_rslt;
        }

        /// <summary>
        /// Parses the XML and links each Contenttype element under Contenttypes that has a
        /// non-empty id, stopping at the first non-zero status. Links that already exist are
        /// skipped by addcontenttype, so importing the same XML again adds nothing. Malformed XML
        /// throws in LoadXml and returns -1.
        /// </summary>
        public int import(string str_xml, string str_objectid, string str_objecttype)
        {
            int				int_rslt=0; string			str_item="";

			try
			{
				
				XmlDocument obj_xmldoc=new XmlDocument();
				obj_xmldoc.LoadXml(str_xml);
				XmlNodeList	obj_nodelist=obj_xmldoc.SelectNodes("//Contenttypes/Contenttype") ;
				if(obj_nodelist.Count>0)
				{
					foreach(XmlNode obj_node in obj_nodelist)		
					{
                        xmlutil.getattribute(null, obj_node, "id", out str_item);
						if (str_item != "" && str_item!=null) 
						{
                            int_rslt =addcontenttype(str_item, str_objectid, str_objecttype, obj_user.user_kid.ToString());
								if(int_rslt!=0){return int_rslt;}
											
							
						}
					}
				}				
				obj_nodelist=null;
				
			}
			catch(Exception ex)
			{
                obj_db.logerror(ex, "Fendetec.DMS.contenttypeassociation.import", "");
                int_rslt = -1;
			}

			return int_rslt;
        }

        /// <summary>
        /// Only drops the references to the database helper and user. The finalizer path (false)
        /// does nothing, and later calls find IsDisposed already set.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {


                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {               
            Dispose(true);            
            GC.SuppressFinalize(this);
        }
        ~contenttypeassociation()
        {
            Dispose(false);
        }

    }
}
