/*
 * Reads and writes the links shown for one object, which is picked by the objectid and objecttype
 * properties; db must be set before any query runs. getitems and load merge the object's own link
 * rows from portal_sys_view_objectlinks with the default rows for its type from
 * portal_sys_view_links. A default row is dropped when the object has its own row with the same
 * link_id. load keeps its result as an XML document that getvalue searches, so load must run
 * before getvalue. add inserts one override row unless a row with that link_id already exists, and
 * delete removes all of the object's override rows.
 */
using System;
using System.Data;
using System.Xml;
using Fendetec.Security;
using Fendetec.Global;
using Fendetec.Util;
using System.Data.SqlClient;


namespace Fendetec.Application
{
    public class viewlinks : IDisposable
    {
        #region VARIABLE DEFINITONS
        //Class Variables	
        private karomidb obj_db;
        private user obj_user;
        /// <summary>
        /// Set only by load, and only when the query returns non-empty XML. While it is null,
        /// getvalue returns an empty string.
        /// </summary>
        private XmlDocument obj_xmldoc;
        private bool IsDisposed = false;
        private string str_objectid="";
        private string str_objecttype="";

		public viewlinks()
		{
		}
		/// <summary>
		///Required for all classes , to sharethe same DB conection
		/// </summary>
		public karomidb db
		{
			set {
			      obj_db = value;
			    }
			get {
			      return obj_db;
			    }
		}
		/// <summary>
		///Required for all classes , to get information about the logged in user
		/// </summary>
		public user loggedinuser
		{
			set {
			      obj_user = value;
			    }
			get {
			      return obj_user;
			    }
		}

		/// <summary>
		///Required to load the objects aaccessible by this object
		/// </summary>
		public string objecttype
		{
			set {
			      str_objecttype = value;
			    }
			get {
			      return str_objecttype;
			    }
		}
        /// <summary>
		///Required to load the objects aaccessible by this object
		/// </summary>
		public string objectid
		{
			set {
			      str_objectid = value;
			    }
			get {
			      return str_objectid;
			    }
		}
		#endregion

		/// <summary>
		/// Doubles each single quote so the value stays inside its quoted SQL literal, e.g. O'Brien
		/// becomes O''Brien. A null value becomes an empty string.
		/// </summary>
		private static string sqlescape(string str_value)
		{
			if (str_value == null)
				return "";
			return str_value.Replace("'", "''");
		}

		/// <summary>
		/// The first branch returns active override rows for this object id, type and include id.
		/// The second adds active default rows for the type and include id whose link_id has no
		/// override row for this object and include id. The exclusion subquery has no isactive
		/// filter, so an inactive override hides its default and neither row is returned. Example:
		/// defaults A and B plus an override for B give the default A and the override B, sorted by
		/// order_id.
		/// </summary>
		public int getitems(int int_includeid,out DataSet obj_dataset)
		{
			string str_sql;
			int status=-1;
			try
			{
				str_sql="select portal_sys_view_objectlinks.link_id,"+ 
								"portal_sys_view_objectlinks.link_url,"+ 
								"portal_sys_view_objectlinks.link_caption,"+ 
								"portal_sys_view_objectlinks.link_confirm,"+ 
								"portal_sys_view_objectlinks.issplitpane,"+ 
								"portal_sys_view_objectlinks.islangtag,"+ 
								"portal_sys_view_objectlinks.func_name,"+ 
								"portal_sys_view_objectlinks.order_id,"+ 
								"portal_sys_view_objectlinks.url_istag,"+ 
								"portal_sys_view_objectlinks.ignoreclick,"+ 
								"portal_sys_view_objectlinks.stageid,"+ 
								"portal_sys_view_objectlinks.haschildren,"+ 
								"portal_sys_view_objectlinks.parent_id,portal_sys_view_objectlinks.iconlink from "+ 
				obj_db.configdb + "portal_sys_view_objectlinks portal_sys_view_objectlinks " + obj_db.nolock + " " + 
							" where portal_sys_view_objectlinks.object_id='"+sqlescape(str_objectid)+"' and portal_sys_view_objectlinks.object_type='"+sqlescape(str_objecttype)+"' and portal_sys_view_objectlinks.include_id="+int_includeid+" " + 
									" and portal_sys_view_objectlinks.isactive=1 "+
					" union all " + 
					" select link_id,link_url,link_caption,link_confirm,issplitpane,portal_sys_view_links.islangtag,func_name,order_id,url_istag,ignoreclick,stageid,haschildren,parent_id,iconlink from "+ 
						obj_db.defaultdb + "portal_sys_view_links portal_sys_view_links " + obj_db.nolock + " "+ 
					" where object_type='"+sqlescape(str_objecttype)+"' and " + 
							" portal_sys_view_links.include_id="+int_includeid+" and " +
							" isactive=1 and " +
							" link_id not in (select link_id from "+ 
				obj_db.configdb + "portal_sys_view_objectlinks portal_sys_view_objectlinks " +obj_db.nolock + " " +
							" where portal_sys_view_objectlinks.object_id='"+sqlescape(str_objectid)+"' and portal_sys_view_objectlinks.object_type='"+sqlescape(str_objecttype)+"'  " +
									" and portal_sys_view_objectlinks.include_id="+int_includeid+" )"+
					" order by order_id";

					status=obj_db.GetDataSet(str_sql,out obj_dataset);
					
			}
			catch(Exception ex)
			{
				// Exceptions are logged and rethrown, so a failure reaches the caller as an
				// exception rather than a status of -1.
				errorlogger.logerror(ex);
				throw;
			}
			return status;
		}
        /// <summary>
        /// The per-object branch reads portal_sys_object_links by str_objid with the fixed object
        /// type '2101' and no include_id filter. Defaults for the objecttype property and include
        /// id are then added, minus link_ids found in portal_sys_object_links for the objectid and
        /// objecttype properties, and minus link_ids listed in portal_sys_object_disablelinks for
        /// str_objid. This method uses Replace directly, so str_objid, objectid and objecttype must
        /// not be null.
        /// </summary>
        public int getobjectitems(string str_objid, int int_includeid, out DataSet obj_dataset)
        {
            string str_sql;
            int status = -1;
            try
            {

                str_sql = "select portal_sys_object_links.link_id,"+
								"portal_sys_object_links.link_url,"+
                                "portal_sys_object_links.link_caption," +
                                "portal_sys_object_links.link_confirm," +
                                "portal_sys_object_links.issplitpane," +
                                "portal_sys_object_links.islangtag," +
                                "portal_sys_object_links.func_name," +
                                "portal_sys_object_links.order_id," +
                                "portal_sys_object_links.url_istag," +
                                "portal_sys_object_links.ignoreclick," +
                                "portal_sys_object_links.stageid," +
                                "portal_sys_object_links.haschildren," +
                                "portal_sys_object_links.parent_id,portal_sys_object_links.iconlink from " +
                obj_db.configdb + "portal_sys_object_links portal_sys_object_links " + obj_db.nolock + " " +
                            " where portal_sys_object_links.object_id='" + str_objid.Replace("'", "''") + "'" +
                            " and portal_sys_object_links.object_type='2101'" +
                            " and portal_sys_object_links.isactive=1 " +
                    " union all " +
                    " select link_id,link_url,link_caption,link_confirm,issplitpane,portal_sys_view_links.islangtag,func_name,order_id,url_istag,ignoreclick,stageid,haschildren,parent_id,iconlink from " +
                        obj_db.defaultdb + "portal_sys_view_links portal_sys_view_links " + obj_db.nolock + " " +
                    " where object_type='" + str_objecttype.Replace("'", "''") + "' and " +
                            " portal_sys_view_links.include_id=" + int_includeid + " and " +
                            " isactive=1 and " +
                            " link_id not in (select link_id from " +
                obj_db.configdb + "portal_sys_object_links portal_sys_object_links " + obj_db.nolock + " " +
                            " where portal_sys_object_links.object_id='" + str_objectid.Replace("'", "''") + "' and portal_sys_object_links.object_type='" + str_objecttype.Replace("'","''") + "') " +
                            " and  link_id not in (select link_id from " +
                obj_db.configdb + "portal_sys_object_disablelinks portal_sys_object_disablelinks " + obj_db.nolock + " " +
                            " where portal_sys_object_disablelinks.object_id='" + str_objid.Replace("'", "''") + "'" +
                            " and portal_sys_object_disablelinks.object_type='2101')" +
                    " order by order_id";

                status = obj_db.GetDataSet(str_sql, out obj_dataset);

            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }
            return status;
        }
        /// <summary>
        /// Removes every override row for the current object id and type across all include ids.
        /// The default rows are untouched, so later calls to getitems or load return only defaults
        /// for this object.
        /// </summary>
        public int delete()
        {
            int status=-1;
            string str_sql ="";
            try
            {
                str_sql = "delete from " + obj_db.configdb + "portal_sys_view_objectlinks " + obj_db.rowlock + " " +
                            "where object_type='" + sqlescape(str_objecttype) + "' and object_id='" + sqlescape(objectid) + "' ";
                status=obj_db.Execute(str_sql);
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }
            return status;
        }
        /// <summary>
        /// Counts the override rows that already have this link_id for the current object. If any
        /// exist it returns -1 without writing. The insert names only the object, type, link id,
        /// url, confirm text and function name. It sets no include_id, caption, order_id or
        /// isactive, so getitems, which filters on include_id and isactive, depends on what the
        /// table puts in those columns.
        /// </summary>
        public int add(string str_linkname,string str_linkurl,string str_linkconfirm, string str_funcname)
        {
            int status=-1;
            string str_sql="";
			try
			{
                str_sql = "select count(*) from " + obj_db.configdb + "portal_sys_view_objectlinks " +
                    obj_db.nolock + " where link_id = '" + str_linkname.Replace("'", "''") + "' and object_type='" + str_objecttype.Replace("'", "''") + "' and object_id='" + sqlescape(objectid) + "'";
				string str_count;
				status=obj_db.GetSingleValue(str_sql,0,out str_count);
				if (Convert.ToInt32(str_count) > 0)
					return -1;
				// A nonzero status from the count query skips the insert and is returned
				// unchanged.
				if(status==0)
				{
                    str_sql = "insert into  " + obj_db.configdb + "portal_sys_view_objectlinks " + obj_db.rowlock + " " +
                        "(object_id,object_type,link_id,link_url,link_confirm,func_name) " +
                        "values('" + sqlescape(objectid) + "','" + sqlescape(str_objecttype) + "','" + str_linkname.Replace("'","''")  + "'," +
                        "'" + str_linkurl.Replace("'","''") + "','" + str_linkconfirm.Replace("'","''") + "','" + str_funcname.Replace("'","''") + "')";
					status=obj_db.Execute(str_sql);
				}
			}
			catch(Exception ex)
			{
				errorlogger.logerror(ex);
				throw;
			}
			return status;
        }
        /// <summary>
        /// Builds the same merge as getitems but with fewer columns and no isactive filter on
        /// either branch. The result is kept as XML for getvalue instead of being returned as a
        /// DataSet.
        /// </summary>
        public int load(int int_includeid)
        {
            int status=-1;
            string str_sql = "";
            try
            {
                str_sql = "select portal_sys_view_objectlinks.link_id,portal_sys_view_objectlinks.link_url,portal_sys_view_objectlinks.link_caption,portal_sys_view_objectlinks.link_confirm,portal_sys_view_objectlinks.issplitpane,portal_sys_view_objectlinks.islangtag,portal_sys_view_objectlinks.func_name,portal_sys_view_objectlinks.order_id from "+
                obj_db.configdb + "portal_sys_view_objectlinks portal_sys_view_objectlinks " + obj_db.nolock + " " +
                            " where portal_sys_view_objectlinks.object_id='"+sqlescape(str_objectid)+"' and portal_sys_view_objectlinks.object_type='"+sqlescape(str_objecttype)+"' and portal_sys_view_objectlinks.include_id="+int_includeid+" " +
					" union all " + 
					" select link_id,link_url,link_caption,link_confirm,issplitpane,portal_sys_view_links.islangtag,func_name,order_id from "+ 
						obj_db.defaultdb + "portal_sys_view_links portal_sys_view_links " + obj_db.nolock + " "+ 
					" where object_type='"+sqlescape(str_objecttype)+"' and " + 
							" portal_sys_view_links.include_id="+int_includeid+" and " +
							" link_id not in (select link_id from "+ 
				obj_db.configdb + "portal_sys_view_objectlinks portal_sys_view_objectlinks " +obj_db.nolock + " " +
							" where portal_sys_view_objectlinks.object_id='"+sqlescape(str_objectid)+"' and portal_sys_view_objectlinks.object_type='"+sqlescape(str_objecttype)+"' and " + 
									" portal_sys_view_objectlinks.include_id="+int_includeid+" )"+
					" order by order_id";

				string str_xml;
                status = obj_db.get_datasetxml(str_sql, out str_xml);
				// Empty XML leaves obj_xmldoc as it was, either null or the document from an
				// earlier load.
				if(str_xml.Length > 0)
				{
					obj_xmldoc=new XmlDocument();
					obj_xmldoc.LoadXml(str_xml);
				}
			}
			catch(Exception ex)
			{
				errorlogger.logerror(ex);
				throw;
			}
			return status;

        }
        /// <summary>
        /// Walks the Table rows of the loaded XML in their order_id order and returns the link_url
        /// of the first row whose link_id equals the name. A null name is compared as an empty
        /// string. If nothing matches or nothing was loaded, it returns an empty string. Example:
        /// with rows (edit, a.aspx) and (view, b.aspx), getvalue("view") returns b.aspx.
        /// </summary>
        public string getvalue(string str_linkname)
        {
			string str_linkurl="";
			XmlNodeList obj_nodelist=null;
			try
			{
				if(obj_xmldoc!=null)
				{
					string str_match = str_linkname ?? "";
					obj_nodelist=obj_xmldoc.SelectNodes("//NewDataSet/Table");
					foreach(XmlNode obj_table in obj_nodelist)
					{
						bool bool_matched=false;
						foreach(XmlNode obj_idnode in obj_table.SelectNodes("link_id"))
						{
							if(obj_idnode.InnerText==str_match)
							{
								bool_matched=true;
								break;
							}
						}
						if(!bool_matched)
							continue;
						// A matching row that has no link_url element is passed over, and the
						// search goes on to later rows.
						XmlNode obj_urlnode=obj_table.SelectSingleNode("link_url");
						if(obj_urlnode!=null)
						{
							str_linkurl=obj_urlnode.InnerText;
							break;
						}
					}
				}
			}
            catch (Exception ex)
			{
				errorlogger.logerror(ex);
				throw;
			}
			finally{obj_nodelist=null;}
			return str_linkurl;
        }

		/// <summary>
		/// Only drops references and releases nothing else. The finalizer path passes false and
		/// does nothing. After Dispose, db is null, so any further query call dereferences null.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if(IsDisposed==false)
			{
				if (disposedStatus)
				{
					obj_xmldoc=null;
					obj_user=null;
					obj_db=null;
					IsDisposed=true;
				}
			}
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		~viewlinks()
		{
			Dispose(false);
		}
    }
}
