using System.Xml;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Portal
{
	// The class to handle all the tabs in the application
	public class tablist : System.Collections.CollectionBase,System.IDisposable
	{
		#region Construction and Destruction

		// The member variable to store the fendetec db object
		private karomidb  obj_db;
		// The db object used to make db connections to the data store
		public karomidb db
		{
			get
			{
				return obj_db ;
			}
			set
			{
				obj_db = value ;
			}
		}
		// The member variable to store the loggedin user object
		private user obj_user;
		// The loggedin user object to dil with user and user rights
		public user  loggedinuser
		{
			get
			{
				return obj_user ;
			}
			set
			{	
				obj_user = value ;
			}
		}

		
		// The method to create the object
		public tablist ()
		{
		}
		#endregion

		// The member variable to store the current applicationid
		string str_applid = "";
		// The applicationid required for some APIs which get sorted on the current applid
		public string  applid
		{
			set
			{
				str_applid = value ;
			}
		}
		// The variable will be locally declared with which we can determine whether the object is disposed or not
		private bool IsDisposed = false;
		#region Collection Methods

		// The method to add a table object to the current list of tables
		public int Add(tab item)
		{
			return List.Add (item);
		}
		// The method to remove a table object to the current list of tables
		public void Remove(tab item)
		{
			List.Remove (item);
		}
		// The method to determine whether the list contains a member
		public bool Contains(tab item)
		{
			return List.Contains (item);
		}
		// The method to determine the index of the given object
		public int IndexOf(tab item)
		{
			return List.IndexOf (item);
		}
		// This method is used to copy the item to the array object
		public void CopyTo(tab[] array, int index)
		{
			List.CopyTo (array, index);
		}
		// The method to get/set the nth tables
		public tab this[int index]
		{
			get
			{
				return (tab)List[index] ;
			}
			set
			{
				List[index] = value ;
			}
		}
	
		// This method returns you the collection of all the items
		public System.Collections.ICollection items
		{
			get
			{
				return (System.Collections.ICollection)List;
			}
		}
		#endregion
		// method to get the tabs the user is authorised to see from the portal_tabs and portal_tab_types
		public int getauthorisedtabs(string str_userid)
		{
			int int_status = -1;
			DataSet obj_dataset = null;
			try
			{
				int_status = getauthorisedtabs( str_userid, out obj_dataset);
				// If the overload failed and left obj_dataset null, this line throws. The catch
				// then logs the error and the method returns -1.
				if (obj_dataset.Tables[0].Rows.Count > 0)
				{
					for (int int_counter = 0; int_counter < obj_dataset.Tables[0].Rows.Count; int_counter++)
					{
						DataRow  obj_row = obj_dataset.Tables[0].Rows[int_counter];
						tab obj_tab = new tab();
						obj_tab.db = this.obj_db;
						obj_tab.loggedinuser = this.obj_user;
						obj_tab.datarow(ref obj_dataset,ref obj_row);
						// Loaders only append and never clear the list, so loading twice gives
						// duplicate tabs.
						this.Add(obj_tab);
						obj_tab = null;
						obj_row = null;
					}
				}
				// The dataset is disposed and nulled here so the finally block does not dispose it
				// again. The finally block covers the exception path.
				if ( obj_dataset != null)
				{
					obj_dataset.Dispose();
				}
				obj_dataset = null;
			}
			catch(System.Exception  e)
			{
				obj_db.logerror(e, "Fendetec.Portal.tablist.getauthorisedtabs", "");
				int_status = -1;
			}
			finally
			{
				if ( obj_dataset != null)
				{
					obj_dataset.Dispose();
				}
				obj_dataset = null;
			}
			return int_status;
		}
		// Private method to add the default tabs to portal_tab_users
		private int checkdefault()
		{
			DataSet obj_dataset = null;
			obj_db.GetDataSet("select tab_id from  " + obj_db.datadb + "portal_tab_default " + obj_db.nolock + "",out obj_dataset);
			if (obj_dataset != null)
			{
				if(obj_dataset.Tables[0].Rows.Count > 0)
				{
					for(int i=0;i<obj_dataset.Tables[0].Rows.Count;i++)
					{
						// One portal_tab_users row is written per default tab for the logged-in
						// user. Each row has user type 'u', isdefault 0 and a fresh instance id.
						obj_db.Execute("insert into " + obj_db.datadb + "portal_tab_users " + obj_db.rowlock + " (tab_id,tab_user_group_id,tab_user_type,tab_user_isdefault,tab_instance_id) values ('" + obj_dataset.Tables[0].Rows[i][0].ToString() + "','" + obj_user.user_kid + "','u',0,'" + glbfunctions.getuniquenumber(obj_user.user_kid) + "')");
					}
				}
				obj_dataset.Dispose();
			}
			obj_dataset = null;
			// The return value is 0 whatever the inserts returned.
			return 0;
		}
		private string gettenantcondition()
		{
			// A tab is visible when it belongs to the current tenant, or is shared with all
			// tenants, or is a Selected_Application tab whose application version is mapped to
			// this tenant in appl_tenant_map. The whole condition is parenthesised so it can be
			// joined with "and".
			string tenantcondition = " ((portal_tabs.tenant_id='" + obj_db.tenantid + "') or (portal_tabs.access_type=" + (int)Fendetec.accesstype.All_Tenants + ") or (portal_tabs.appl_versionid in (select appl_versionid from " + obj_db.configdb + "appl_tenant_map appl_tenant_map " + obj_db.nolock + " where tenant_id='" + obj_db.tenantid + "') and portal_tabs.access_type=" + (int)Fendetec.accesstype.Selected_Application + "))"; return tenantcondition;
		}
		/// <summary>
		/// The caller owns the returned dataset and must dispose it. It is null when the query
		/// could not be built or run.
		/// </summary>
		public int getauthorisedtabs(string str_userid , out DataSet obj_dataset)
		{
			int  int_status = -1;
			string str_rights = "";
			string str_sql = "";
			obj_dataset = null;
			try
			{
				usermodules  obj_moduleclass = new usermodules();
				obj_moduleclass.loggedinuser = this.obj_user;
				obj_moduleclass.db = obj_db;
				// str_rights is spliced inside "tab_id in (...)" below. It must therefore be a
				// list or subquery of tab ids.
				obj_moduleclass.securitysql(str_userid,"portal_tab_users","tab_id",obj_db.datadb,"tab_user_group_id","tab_user_type","",out str_rights);
				obj_moduleclass.Dispose();
				tab obj_tab = new tab();
				obj_tab.db = obj_db;
				// Authorised tabs come back in tab_order_id order, while the other loaders sort by
				// tab_name.
				str_sql = " select " + obj_tab.selectedcolumns + " from " + obj_db.configdb + "portal_tabs portal_tabs " + obj_db.nolock + " inner join  " + obj_db.defaultdb + "portal_tab_types portal_tab_types " + obj_db.nolock + " on  portal_tabs.tab_type_id=portal_tab_types.tab_type_id and " + this.gettenantcondition() + " and tab_id in (" + str_rights + ") order by portal_tabs.tab_order_id ";
				int_status = obj_db.GetDataSet(str_sql,out obj_dataset);
				obj_tab.Dispose();
				obj_tab = null;
			}
			catch(System.Exception  e)
			{
				obj_db.logerror(e,"Fendetec.Portal.nodelist.getauthorisedtabs",str_sql);
				int_status = -1;
			}
			return int_status;
		}
		// method to get the all the tabs from the portal_tabs
		public int getallitems()
		{
			int int_status = -1;
			DataSet obj_dataset = null ;
			try
			{
				int_status = this.getallitems(out obj_dataset);
				if (obj_dataset.Tables[0].Rows.Count > 0)
				{
					for (int int_counter = 0; int_counter < obj_dataset.Tables[0].Rows.Count; int_counter++)
					{
						DataRow obj_row = obj_dataset.Tables[0].Rows[int_counter];
						tab obj_tab = new tab();
						obj_tab.db = this.obj_db;
						obj_tab.loggedinuser = this.obj_user;
						obj_tab.datarow(ref obj_dataset, ref obj_row);
						this.Add(obj_tab);
						obj_tab = null;
						obj_row = null;
					}
				}
				if (obj_dataset != null)
				{
					obj_dataset.Dispose();
				}
				obj_dataset = null;
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e, "Fendetec.Portal.tablist.getallitems", "");
				int_status = -1;
			}
			finally
			{
				if (obj_dataset != null)
				{
					obj_dataset.Dispose();
				}
				obj_dataset = null;
			}
			return int_status;
		}
		// The method to get all the tabs of the given application version
		public int getallitems(string str_applversionid, out DataSet obj_dataset)
		{
			int int_status = -1;
			string str_sql= "";
			obj_dataset = null;
			try
			{
				tab obj_tab = new tab();
				obj_tab.db = obj_db;
				// Quotes in the version id are doubled. A null id throws and ends in the catch
				// with -1.
				str_sql = " select " + obj_tab.selectedcolumns + " from " + obj_db.configdb + "portal_tabs portal_tabs " + obj_db.nolock + " inner join " + obj_db.defaultdb + "portal_tab_types portal_tab_types " + obj_db.nolock + " on portal_tabs.tab_type_id=portal_tab_types.tab_type_id " + " and " + gettenantcondition() + " and portal_tabs.appl_versionid='" + str_applversionid.Replace("'", "''") + "' order by tab_name";
				// The tab object is only needed for its selectedcolumns list, so it can be
				// disposed before the query runs.
				obj_tab.Dispose();
				obj_tab = null;
				int_status = obj_db.GetDataSet(str_sql, out obj_dataset);
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e, "Fendetec.Portal.nodelist.getallitems", str_sql);
				int_status = -1;
			}
			return int_status;
		}
		// method to get the all the tabs from the portal_tabs
		public int getallitems(out DataSet obj_dataset)
		{
			int int_status = -1;
			string str_sql= "";
			obj_dataset = null;
			try
			{
				tab obj_tab = new tab();
				obj_tab.db = obj_db;
				str_sql = " select " + obj_tab.selectedcolumns + " from " + obj_db.configdb + "portal_tabs portal_tabs " + obj_db.nolock + " inner join " + obj_db.defaultdb + "portal_tab_types portal_tab_types " + obj_db.nolock + " on portal_tabs.tab_type_id=portal_tab_types.tab_type_id " + " and " + gettenantcondition()  + " order by tab_name";
				int_status = obj_db.GetDataSet(str_sql, out obj_dataset);
				obj_tab.Dispose();
				obj_tab = null;
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e, "Fendetec.Portal.nodelist.getallitems", str_sql);
				int_status = -1;
			}
			return int_status;
		}
		// The method to get the tabs whose name matches the search text
		public int getitems(string str_search)
		{
			int int_status = -1;
			DataSet obj_dataset = null;
			try
			{
				int_status = this.getitems(str_search, out obj_dataset);
				if (obj_dataset.Tables[0].Rows.Count > 0)
				{
					for (int int_counter = 0; int_counter < obj_dataset.Tables[0].Rows.Count; int_counter++)
					{
						DataRow  obj_row = obj_dataset.Tables[0].Rows[int_counter];
						tab obj_tab = new tab();
						obj_tab.db = this.obj_db;
						obj_tab.loggedinuser = this.obj_user;
						obj_tab.datarow(ref obj_dataset,ref obj_row);
						this.Add(obj_tab);
						obj_tab = null;
						obj_row = null;
					}
				}
				if ( obj_dataset != null)
				{
					obj_dataset.Dispose();
				}
				obj_dataset = null;
			}
			catch(System.Exception  e)
			{
				obj_db.logerror(e, "Fendetec.Portal.tablist.getitems", "");
				int_status = -1;
			}
			finally
			{
				if ( obj_dataset != null)
				{
					obj_dataset.Dispose();
				}
				obj_dataset = null;
			}
			return int_status;
		}
		public int getitems(string str_search,out DataSet obj_dataset)
		{
			int int_status = -1;
			string str_sql= "";
			string str_where = "";
			obj_dataset = null;
			try
			{
				if(str_search!="" && str_search!=null)
				{
					// An empty or null search adds no filter and returns every tab of the tenant.
					// Quotes are doubled, but % and _ in the search text still act as LIKE
					// wildcards. The N prefix keeps Unicode text intact.
					str_where =  " where (tab_name like N'%" + str_search.Replace("'","''") + "%' )" ;
				}
				tab obj_tab = new tab();
				obj_tab.db = this.obj_db;
				// This filters on tenant_id alone, so tabs shared with all tenants or by
				// application are not returned, unlike the other loaders.
				str_sql = " select " + obj_tab.selectedcolumns +  " from " + obj_db.configdb + "portal_tabs portal_tabs " + obj_db.nolock + " inner join " + obj_db.defaultdb + "portal_tab_types portal_tab_types " + obj_db.nolock + " on portal_tabs.tab_type_id=portal_tab_types.tab_type_id and portal_tabs.tenant_id='" + obj_db.tenantid + "' " + str_where + "order by tab_name";
				int_status = obj_db.GetDataSet(str_sql,out obj_dataset);
				obj_tab.Dispose();
				obj_tab = null;
			}
			catch(System.Exception  e)
			{
				obj_db.logerror(e,"Fendetec.Portal.nodelist.getitems" , str_sql);
				int_status = -1;
			}
			return int_status;
		}
		// The method to get all the tabs in their order
		public int getorderedtabs(out DataSet obj_dataset)
		{
			int int_status = -1;
			string str_sql= "";
			obj_dataset = null;
			try
			{
				tab obj_tab = new tab();
				obj_tab.db = this.obj_db;
				str_sql = " select " + obj_tab.selectedcolumns +  " from " + obj_db.configdb + "portal_tabs portal_tabs " + obj_db.nolock + " inner join " + obj_db.defaultdb + "portal_tab_types portal_tab_types " + obj_db.nolock + " on portal_tabs.tab_type_id=portal_tab_types.tab_type_id and tenant_id='" + obj_db.tenantid + "' order by tab_order_id";
				int_status = obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(System.Exception  e)
			{
				obj_db.logerror(e,"Fendetec.Portal.nodelist.getorderedtabs" , str_sql);
				int_status = -1;
			}
			return int_status;
		}
		#region Destroy Everything
		// The method to remove the child objects
		private void  disposechilds()
		{
			// First remove the child objects.
			if (List.Count > 0)
			{
				// The loop removes from the end so the remaining indices do not shift. Tabs are
				// only taken out of the list, not disposed.
				for (int int_counter = List.Count - 1 ; int_counter >= 0 ; int_counter --)
				{
					List.Remove(List[int_counter]);
				}
			}
		}
		// The method to dispose this object
		protected virtual void Dispose(bool disposedStatus)
		{
			// Check to see if dispose has already been called.
			if(!this.IsDisposed)
			{
				// A call from the finalizer does nothing and leaves IsDisposed false. Managed
				// references are only released on an explicit Dispose.
				if(disposedStatus) 
				{
					this.disposechilds();
					this.obj_user = null;
					this.obj_db = null;
					IsDisposed = true;
				}
			}
		}

		// Public implementation of Dispose pattern callable by consumers.
		public void Dispose()
		{
			// call the destruction process
			this.Dispose(true);
			// Take this object out of finalize queue
			System.GC.SuppressFinalize(this);
		}
		// Destructor called by garbage collection
		~tablist()
		{
			// call the object dispose method passing false to indicate that the 
			// destruction is called by the GC process
			Dispose(false);
		}
		#endregion
	}
	/// <summary>
	/// This class holds one portal_views record, filled either by load or by datarow from a parent
	/// dataset.
	/// </summary>
	public class clientportalview :  System.IDisposable
	{
		#region Declarations and Constructors
		// The fendetec db object
		private karomidb  obj_db;
		public karomidb db
		{
			get
			{
				return obj_db ;
			}
			set
			{
				obj_db = value ;
			}
		}

		// The logged in user object
		private user obj_user;
		public user loggedinuser
		{
			get
			{
				return obj_user ;
			}
			set
			{
				obj_user = value ;
			}
		}
		// The dataset holding the view record
		private System.Data.DataSet  obj_dataset;
		// The variable to determine whether the object is disposed or not
		private bool IsDisposed = false;
		// The method to call in order to initialize the class level variables
		internal void datarow( ref DataSet obj_parentdataset  , ref DataRow  obj_row)
		{
			obj_dataset = obj_parentdataset.Clone();
			obj_dataset.Tables[0].ImportRow(obj_row);			
		}
		#endregion
		// The property to return if the record exists or not.
		public bool ifexists
		{
			get
			{
				// All getters go through this check and return null or 0 when no row is loaded or
				// the query found nothing.
				if(obj_dataset != null && obj_dataset.Tables[0].Rows.Count>0)
				{
					return true;
				}
				else
					return false;
			}
		}
		// The property to return the Object Type
		public string  objecttype
		{
			get
			{
				if(ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.object_type_index].ToString();
                }
                else
                    return null;
			}
		}

		// The property to return the Name of the view
		public string  name
		{
			get
			{
				if(ifexists)
				{
                    return obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.view_name_index].ToString();
				}
				else
					return null;
			}
		}
		// The property to return the creator of the view
		public string creator
		{
			get
			{
				if(ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.view_creator_index].ToString();
                }
                else
                    return null;
			}
		}
		// The property to return the module view id 
		public string  module_view_id
		{
			get
			{
				if(ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.module_view_id_index].ToString();
                }
                else
                    return null;
			}
		}
		// The property to return the id of the view
		public string  id
		{
			get
			{
				if(ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.view_id_index].ToString();
                }
                else
                    return null;
			}
		}
		// The property to return the position of the view
		public int position
		{
			get
			{
				if(ifexists)
                {
                    // A null column gives an empty string, which Convert.ToInt32 rejects with a
                    // FormatException. This applies to every integer getter built this way.
                    return System.Convert.ToInt32(obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.view_position_index].ToString());
                }
                else
                    return 0;
			}
		}
		// The property to return the url information
		public string  url
		{
			get
			{
				if(ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.view_url_index].ToString();
                }
                else
                    return null;
			}
		}
		// The property to return the height of the view
		public int height
		{
			get
			{
				if(ifexists)
                {
                    return System.Convert.ToInt32(obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.view_height_index].ToString());
                }
                else
                    return 0;
			}
		}
		// The property to return a value 1 if the view is enabled else 0
		public int  enabled
		{
			get
			{
				if(ifexists)
                {
                    return System.Convert.ToInt32(obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.view_enabled_index].ToString());
                }
                else
                    return 0;
			}
		}
		// The property to return the type of the view
		public int  type
		{
			get
			{
				if(ifexists)
                {
                    return System.Convert.ToInt32(obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.view_type_index].ToString());
                }
                else
                    return 0;
			}
		}
		// The property to return the content of the view
		public string  content
		{
			get
			{
				if(ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.view_content_index].ToString();
                }
                else
                    return null;
			}
		}
		// The property to return a value 1 if this view is a default view else 0
		public int  isdefault
		{
			get
			{
				if(ifexists)
                {
                    return System.Convert.ToInt32(obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.view_isdefault_index].ToString());
                }
                else
                    return 0;
			}
		}
		// The property to return the sql used for the view
		public string sql
		{
			get
			{
				if(ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.view_sql_index].ToString();
                }
                else
                    return null;
			}
		}
		// The property to return the xslpath used for the view
		public string  xslpath
		{
			get
			{
				if(ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.view_xslpath_index].ToString();
                }
                else
                    return null;
			}
		}
		// The property to return the date on which the view is created
		public string createddate
		{
			get
			{
				if(ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.view_created_date_index].ToString();
                }
                else
                    return null;
			}
		}
		// The property to return the title bg color
		public string  title_bgcolor
		{
			get
			{
				if(ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.view_title_bgcolor_index].ToString();
                }
                else
                    return null;
			}
		}
		// The property to return the title bg image
		public string  title_bgimage
		{
			get
			{
				if(ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.view_title_bgimage_index].ToString();
                }
                else
                    return null;
			}
		}
		// The property to return the fontcolor of the title
		public string title_fontcolor
		{
			get
			{
				if(ifexists)
				{
                    return obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.view_title_fontcolor_index].ToString();
				}
				else
					return null;
			}
		}
		// The property to return the bgcolor of the content
		public string  body_bgcolor
		{
			get
			{
				if(ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.view_body_bgcolor_index].ToString();
                }
                else
                    return null;
			}
		}
		// The bgimage of the content
		public string  body_bgimage
		{
			get
			{
				if(ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.view_body_bgimage_index].ToString();
                }
                else
                    return null;
			}
		}
		// The property to return the font color of the content
		public string  body_fontcolor
		{
			get
			{
				if(ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.view_body_fontcolor_index].ToString();
                }
                else
                    return null;
			}
		}
		// The property to return the category of the view
		public string categoryid
		{
			get
			{
				if(ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.view_category_id_index].ToString();
                }
                else
                    return null;
			}
		}
		// The property to return the actual url of the view
		public string  actualurl
		{
			get
			{
				if(ifexists)
				{
					string str_url = "";
					// Types 1 and 2 point to the portal view page with the view id. Type 3 uses
					// the stored url. Any other type gives an empty string.
					if (type == 1)
					{
						str_url = obj_db.serverconfig.createurl("/portal/client/view/default.aspx") + "&viewid=" + id;
					}
					else if(type==3)
					{
						str_url = obj_db.serverconfig.createurl(url);
					}
					else if (type == 2)
					{
						str_url = obj_db.serverconfig.createurl("/portal/client/view/default.aspx") + "&viewid=" + id;
					}
					return str_url;
				}
				else
					return "";
			}
		}
		// The property to return the editor tyep of the report view
		public int editortype
		{
			get
			{
				int int_editortype = 1;
				if(ifexists)
				{
					// The value falls back to 1 when no row is loaded or the column is not an
					// integer.
					if(int.TryParse(obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.view_editortype_index].ToString(),out int_editortype)==false)
					{
						int_editortype = 1;
					}
				}
				return int_editortype;
			}
		}
		// The property to return the locale of the view
		public string viewlocaleid
		{
			get
			{
				if(ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.view_localeid_index].ToString();
                }
                else
                    return null;
			}
		}
		// The property to return the access type of the view
		public string accesstype
		{
			get
			{
				if(ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][(int)readcolumnnames.view_access_type_index].ToString();
                }
                else
                    return null;
			}
		}

		/// <summary>
		/// This stays false until load runs checkaccess or setaccess is called.
		/// </summary>
		private bool bool_hasaccess = false;
		// The property to get the ability to access the given portal report
		public bool hasaccess
		{
			get
			{
				return bool_hasaccess;
			}
		}
		internal void setaccess(bool bool_access)
		{
			this.bool_hasaccess = bool_access;
		}
		//The method to return all the columns in the datarow
		public string selectedcolumns
		{
			get
			{
                // The order of these columns has to match the readcolumnnames indices that every
                // getter uses, because the getters read by position and not by name. Adding,
                // removing or moving a column here means changing those indices too.
                return 			"object_type,view_name,view_creator,module_view_id,view_id,view_position,view_url,view_height,view_enabled,view_type,view_content,view_isdefault,view_sql,view_xslpath,view_created_date,view_title_bgcolor,view_title_bgimage,view_title_fontcolor,view_body_bgcolor,view_body_bgimage,view_body_fontcolor,view_category_id,editor_type,view_localeid,access_type";
			}
		}
		// The method to determine whether the logged in user has access to the view
		public bool checkaccess()
		{
			bool isaccess = false;
			// This local hides the obj_dataset field and is never assigned here. The Dispose calls
			// below therefore leave the loaded view record alone.
			DataSet obj_dataset = null;
			try
			{
				// With no row loaded, no lookup is made and access is false. Errors are logged and
				// rethrown. load catches them and returns -1.
				if(this.ifexists)
				{
					usermodules obj_module = new usermodules();
					obj_module.loggedinuser = this.obj_user;
					obj_module.db = obj_db;
					obj_module.checkaccess(this.obj_user.user_kid,"portal_view_users","view_id",obj_db.datadb,"view_user_group_id","view_user_type","portal_view_users.view_id='" + this.id + "' and portal_view_users.tenant_id='" + this.obj_db.tenantid + "'",out isaccess);
					obj_module.Dispose();
					obj_module = null;
					if (obj_dataset != null)
					{
						obj_dataset.Dispose();
					}
					obj_dataset = null;
				}
			}
			catch(System.Exception  er)
			{
				errorlogger.logerror(er);
				throw;
			}
			finally
			{
				if (obj_dataset != null)
				{
					obj_dataset.Dispose();
				}
				obj_dataset = null;
			}
			return isaccess;
		}
		private string gettenantcondition()
		{
			string tenantcondition = "";
			// Public tenants see their own views plus views shared with all tenants. Other tenants
			// also see every Selected_Application view. No application map is checked here, unlike
			// the tab condition.
			if(obj_db.tenanttype == globalconstants.TENANT_TYPE_PUBLIC)
			{
				tenantcondition =  "((portal_views.tenant_id='" + obj_db.tenantid + "') or access_type=" + (int)Fendetec.accesstype.All_Tenants + ")";
			}
			else
			{
				tenantcondition =  "((portal_views.tenant_id='" + obj_db.tenantid + "') or access_type in (" + (int)Fendetec.accesstype.All_Tenants + "," + (int)Fendetec.accesstype.Selected_Application + ") )";
			}
			return tenantcondition;
		}
		// The method to load the record into the dataset
		public int  load( string  str_viewid)
		{
			string str_sql = "";
			int  int_status = -1 ;
			try
			{
				// Quotes in the view id are doubled. Access is checked after the field holds the
				// new record, so hasaccess always refers to the view just loaded.
				str_sql = "select " + selectedcolumns+ " from " + obj_db.datadb + "portal_views portal_views " + obj_db.nolock + " where view_id='" + str_viewid.Replace("'","''") + "' and " + this.gettenantcondition();
				int_status = obj_db.GetDataSet(str_sql,out obj_dataset);
				this.bool_hasaccess = checkaccess();
			}
			catch (System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Portal.portalview.load", str_sql);
				int_status = -1;
			}
			return int_status;
		}
		// The method to get the xml document of user module rights
		private int getuserxml(out string str_userxml)
		{
			str_userxml = "";
			int int_status = -1;
			try
			{
				string str_xml = "";
				str_userxml = "<Security>";
				usermodules obj_modClass = new usermodules();
				obj_modClass.db = obj_db;
				obj_modClass.loggedinuser = this.obj_user;
				int_status = obj_modClass.getsetsecurityxml(obj_db.datadb,"portal_views", "portal_view_users", "", obj_db.datadb, "view_user_group_id", "view_user_type", "view_id", id," portal_view_users.tenant_id='" + this.obj_db.tenantid + "'",out str_xml);
				obj_modClass.Dispose();
				str_userxml = str_userxml + str_xml;
				str_userxml = str_userxml + "</Security>";
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Portal.portalview.getuserxml", "");
				int_status = -1;
			}
			return int_status;
		}
		// The method to save the view user rights
		private int addviewusers(XmlDocument obj_xmldoc)
		{
			string str_userrights = "";
			int int_status = -1;
			try
			{
				// The Security node's inner XML is handed to addrights, which looks for
				// items/item. The node must therefore hold an items element. A missing Security
				// node ends in the catch and returns -1.
				str_userrights = obj_xmldoc.SelectSingleNode("//Object/Security").InnerXml.ToString();
				int_status = addrights(str_userrights);
				return int_status;
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Portal.portalview.addviewusers", "");
				int_status = -1;
				return int_status;
			}
		}
		// The method to add the view rights in the database
		public int addrights(string str_xml)
		{
			XmlNode  obj_node;
			System.Xml.XmlNodeList obj_nodelist;
			System.Xml.XmlDocument obj_document = new System.Xml.XmlDataDocument();
			string str_type ;
			string str_id ="";
			string str_instanceid ;
			string str_sql_first;
			string str_sql = "" ;
			int int_status = -1 ;
			string str_field = "";
			System.Collections.ICollection obj_array;
			usermodulelist obj_userlist = new usermodulelist();
			try
			{
				obj_userlist.db = obj_db;
				obj_userlist.loggedinuser = this.obj_user;
				obj_userlist.getmodules();
				obj_array = obj_userlist.items;
				// Columns are view_id, group id, user type, instance id, one column per module's
				// columnprimary, then tenant_id. The values built below walk the same obj_array in
				// the same order, so the two lists stay aligned.
				str_sql_first = "Insert into " + obj_db.datadb + "portal_view_users "+ obj_db.rowlock + " (view_id,view_user_group_id,view_user_type,view_instance_id";
				if (obj_array != null)
				{
					foreach (usermodules obj_module in obj_array)
					{
						str_sql_first = str_sql_first + "," + obj_module.columnprimary;
					}
				}
				str_sql_first = str_sql_first + ",tenant_id) values ";
				// With no resolver, external resources referenced by the document are not fetched.
				obj_document.XmlResolver = null;
				obj_document.LoadXml(str_xml);
				obj_nodelist = obj_document.SelectNodes("items/item");
				// Existing rights are deleted only after the new XML has parsed. A malformed
				// document throws from LoadXml before anything is removed. If the delete fails,
				// the method returns without inserting.
				int_status = deleteviewrights();
				if (int_status != 0)
				{
					return int_status;
				}
				if (obj_nodelist.Count > 0)
				{
					for (int i = 0; i < obj_nodelist.Count; i++)
					{
						obj_node = obj_nodelist.Item(i);
						// Every inserted row gets its own instance id.
						str_instanceid = glbfunctions.getuniquenumber(obj_user.user_kid);
						
						xmlutil.getattribute(null, obj_node, "type", out str_type);
						xmlutil.getattribute(null, obj_node, "value", out str_id);
						
						str_field = "('" + this.id.Replace("'", "''") + "','" + str_id.Replace("'", "''") + "','" + str_type.Replace("'", "''") + "','" + str_instanceid + "'";
						if (obj_array != null)
						{
							string str_column_val = "";
							foreach (usermodules obj_module in obj_array)
							{
								xmlutil.getattribute(null, obj_node, obj_module.columnprimary, out str_column_val);
								str_field = str_field + ",'" + str_column_val.Replace("'", "''") + "'";
							}
						}
						str_field = str_field + ",'" + obj_db.tenantid + "')";
						str_sql = str_sql_first + str_field;
						// Items whose value attribute is empty are skipped. They insert nothing
						// and raise no event.
						if (str_id != "")
						{
							// Each item is inserted and announced one at a time. A failure stops
							// the loop, and rows inserted earlier are not undone here.
							int_status = obj_db.Execute(str_sql);
							if (int_status != 0)
							{
								return int_status;
							}
							//raising event for portal view add...
							int_status = this.raisevent("00E0057");
							if (int_status != 0)
							{
								return int_status;
							}
						}
					}
				}
				// The user list is disposed and nulled here so the finally block does not dispose
				// it a second time.
				obj_array = null;
				obj_node = null;
				obj_nodelist = null;
				obj_document = null;
				obj_userlist.Dispose();
				obj_userlist = null;
			}
			catch (System.Exception e)
			{
				obj_db.logerror(e, "Fendetec.Portal.tab.addtabusers", str_sql);
				int_status = -1;
			}
			finally
			{
				if(obj_userlist!=null)
				{
					obj_userlist.Dispose();
				}
				obj_userlist = null;
				obj_nodelist = null;
				obj_document = null;
			}
			return int_status;
		}
		//The method to delete the portal view rights
		public int deleteviewrights()
		{
			string str_sql;
			int int_status = 0;
			// With no record loaded, nothing is deleted and 0 is returned, so addrights goes on to
			// insert.
			if(this.ifexists)
			{
				str_sql = "Delete from " + obj_db.datadb + "portal_view_users " + obj_db.rowlock + " Where view_id ='" + id + "' and tenant_id='" + obj_db.tenantid + "'";
				int_status = obj_db.Execute(str_sql);
				return int_status;
			}
			else
			{
				return int_status;
			}
		}
		// The method to get the access xml for the view
		public int getaccessxml(out string str_securityxml)
		{
			str_securityxml = "";
			int int_status = -1;
			try
			{
				usermodules obj_modClass = new usermodules();
				obj_modClass.db = this.obj_db;
				obj_modClass.loggedinuser = this.obj_user;
				int_status = obj_modClass.getsetsecurityxml(obj_db.datadb,"portal_views","portal_view_users","",obj_db.datadb ,"view_user_group_id","view_user_type","view_id",this.id," portal_view_users.tenant_id='" + this.obj_db.tenantid + "'",out str_securityxml);
				obj_modClass.Dispose();
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Application.report.getsecurityxml","");
			}
			return int_status;
		}
		// raising event
		public int raisevent(string str_actionid)
		{
			int status = -1;
            string str_viewxml;
			// This needs a loaded row, because Rows[0] is read without an ifexists check.
			// Exceptions are not caught here and surface in the caller. The object type "0002" is
			// used both in the event XML and in addevent.
			xform.converttoxform(obj_dataset.Tables[0].Rows[0], "portalview",out  str_viewxml);
			string str_xml = "<Event><source>" +
											"<objectid>" + this.id + "</objectid>" +
											"<objecttype>" + "0002" + "</objecttype>" +
											"<actionid>" + str_actionid + "</actionid>" +
											"<model>" + str_viewxml + "</model>" +										
											"</source></Event>";
			bool bool_issubscribed;
			Fendetec.Messaging.eventms  obj_event=null;
			Fendetec.Messaging.eventms  obj_evtms=new Fendetec.Messaging.eventms();
			obj_evtms.db=this.obj_db;
			obj_evtms.loggedinuser=this.obj_user;
			status = obj_evtms.addevent("0",this.id, "0002", str_actionid, 3, "",str_xml, out obj_event, out bool_issubscribed);
			if (status !=0)
			{
				// Any non-zero status from addevent is reported as the single code 221071, so the
				// caller cannot see the original status.
				status = 221071;
				return status;
			}
			
			if(obj_event!=null)
			{
				obj_event.Dispose();
			}
			obj_event = null;
			
			obj_evtms.Dispose();
			obj_evtms = null;
			//End of raising event
			return status ;
		}
		#region Destroy Everything
		// The method to dispose this object
		protected virtual void Dispose(bool disposedStatus)
		{
			// Check to see if dispose has already been called.
			if(!this.IsDisposed)
			{
				if(disposedStatus)
				{
					// The record copy is owned by this object and is released only on an explicit
					// Dispose.
					if (obj_dataset != null)
					{
						obj_dataset.Dispose();
					}
					obj_dataset = null;
					this.obj_user = null;
					this.obj_db = null;
					IsDisposed = true;
				}
			}
		}

		// Public implementation of Dispose pattern callable by consumers.
		public void Dispose()
		{
			// call the destruction process
			Dispose(true);
			// Take this object out of finalize queue
			System.GC.SuppressFinalize(this);
		}
		// Destructor called by garbage collection
		~clientportalview()
		{
			// call the object dispose method passing false to indicate that the 
			// destruction is called by the GC process
			Dispose(false);
		}
		#endregion
	}
}
