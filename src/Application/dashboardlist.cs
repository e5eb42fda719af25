using System;
using System.Collections;
using Fendetec.Util;
using Fendetec.Security;
using System.Data;

namespace Fendetec.Application
{
	/// <summary>
	/// KPI's collection class.
	/// </summary>
	public class dashboardlist :System.Collections.CollectionBase, System.IDisposable
	{
		#region "Variables"

		 karomidb obj_db;
		user obj_user;
		bool IsDisposed;
		/// <summary>
		/// Empty module and object ids add no filter; these fields are write-only and read only by
		/// the query builders.
		/// </summary>
		string str_moduleid=""; 
		string str_versionid="";
		string str_objectid="";

		#endregion

		#region "Constructor"

		public dashboardlist()
		{
		}		
		#endregion

		#region "Properties"

		public karomidb db
		{
			get {return obj_db;}
			set {obj_db=value;}
		}

		public user loggedinuser
		{
			get {return obj_user ;}
			set {obj_user=value ;}
		}

		public string versionid
		{
			set {str_versionid=value;}
		}

		public string moduleid
		{
			set {str_moduleid=value;}
		}

		public string objectid
		{
			set {str_objectid=value;}
		}
		#endregion
				
		#region "Public Methods"
		/// <summary>
		///  Method for adding KPI item
		/// </summary>
		public int Add(dashboard item)
		{
			return List.Add(item);
		}		
		/// <summary>
		/// Method for removing KPI item
		/// </summary>
		public void Remove(dashboard item)
		{
			List.Remove(item);
		}
		/// <summary>
		/// Method for checking whether a KPI item exists in the collection
		/// </summary>
		public bool Contains(dashboard item)
		{
			return List.Contains(item);
		}		
		/// <summary>
		/// Method for getting existing item by its index.
		/// </summary>
		public int IndexOf(dashboard item)
		{
			return List.IndexOf(item);
		}
		/// <summary>
		/// Method for coping KPI item to array
		/// </summary>
		public void CopyTo(dashboard[] array, int index)
		{
			List.CopyTo(array,index);
		}
		/// <summary>
		/// Property for getting KPI item by its index.
		/// </summary>
		public dashboard this[int index]
		{
			get{return (dashboard)List[index];}
			set {List[index]=value;}
		}		
		
		/// <summary>
		/// Property for getting items collection 
		/// </summary>
		public ICollection items
		{
			get {return List;}
		}		

		#endregion
		
		#region "Util Methods"		
		
		/// <summary>
		/// selecteded columns to get from query
		/// </summary>
		private string selectedcolumns
		{
			get
			{
				string s_columns="";
				// The column list comes from dashboard itself, so the select matches the class
				// that reads the rows.
				dashboard obj_dash=new dashboard();
				s_columns=obj_dash.selectedcolumns;
				obj_dash.Dispose();
				return s_columns ;
			}
		}

		/// <summary>
		/// method for get the tenant condition
		/// </summary>
		private string gettenantcondition()
		{
			string s_condition="";
			if (obj_db.tenanttype==5)
			{
				// Access type 1 rows show only for the matching tenant, type 2 rows for all, and
				// type 3 is added for every tenant type except 5.
				s_condition="((appl_dashboard_master.tenant_id='" + obj_db.tenantid + "' and access_type=" + 1 + ") or access_type=" + 2 + ")" ; 
			}
			else
			{
				s_condition="((appl_dashboard_master.tenant_id='" + obj_db.tenantid + "' and access_type=" + 1 + ") or access_type in (" + 2 + "," + 3 + ") )" ; 
			}
			return s_condition ;
		}

		/// <summary>
		/// Method for getting collection of KPI item from database. returns count of items.
		/// </summary>
		public int getitems(string str_search)
		{
			DataSet obj_dataset=null;
			DataRow obj_datarow=null;
			dashboard obj_item=null;
			int i_count=-1;

			try
			{
				i_count=getitems(str_search,out obj_dataset);
				// If the query failed the dataset is still null, so this throws into the catch
				// below and -1 is returned.
				if (obj_dataset.Tables[0].Rows.Count>0)
				{
					for (int i=0; i < obj_dataset.Tables[0].Rows.Count; i++)
					{
						obj_datarow=obj_dataset.Tables[0].Rows[i];						
						obj_item=new dashboard();
						obj_item.db=obj_db;
						obj_item.loggedinuser=obj_user;
						obj_item.datarow(ref obj_dataset, ref obj_datarow);
						// Rows are appended to what the list already holds, so calling again
						// without clearing adds them a second time.
						Add(obj_item);
						obj_item=null;
						obj_datarow=null;
					}				
				}
				if (obj_dataset!=null)
				{
					obj_dataset.Dispose();
				}
				obj_dataset=null;
			}
			catch(Exception excp)
			{
				obj_db.logerror(excp,"Fendetec.Application.dashboardlist.getitems","");				
			}			
			return i_count;
		}

		/// <summary>
		/// Method for getting collection of KPI item from database returns count of items.
		/// </summary>
		public int getitems(string str_search, out DataSet obj_dataset)
		{
			obj_dataset=null;
			string s_query="", s_condition="";
			int i_count=-1;
			try
			{					
				// The nolock value must supply its own spacing before inner join and on, and
				// configdb is joined straight onto table names. The tenant filter sits in the
				// join, so a where clause can still follow.
				s_query="select " + selectedcolumns + " from " + obj_db.configdb + "appl_dashboard_master appl_dashboard_master" + obj_db.nolock + "inner join " + obj_db.configdb + "appl_link_data appl_link_data" + obj_db.nolock + "on appl_link_data.version_id = '" + str_versionid.Replace("'","''") + "' and appl_link_data.link_data = appl_dashboard_master.dashboard_id  and " + gettenantcondition(); 

				s_condition=getcondition(str_moduleid,str_search,str_objectid);

				if (s_condition != "")
				{
					s_query=s_query  + " where " + s_condition;
				}
				s_query=s_query + " order by appl_dashboard_master.item_id,appl_dashboard_master.dashboard_name asc  ";

				// i_count is whatever GetDataSet returns; it stays -1 if building or running the
				// query throws.
				i_count=obj_db.GetDataSet(s_query,out obj_dataset);				
			}
			catch(Exception excp)
			{
				obj_db.logerror(excp,"Fendetec.Application.dashboardlist.getitems",s_query);				
			}			
			return i_count;
		}

		/// <summary>
		/// Private method for getting condition for search
		/// </summary>
		private string getcondition(string str_moduleid, string str_text, string str_objectid)
		{
			// Example: module M1 and search text sales give the module subquery and name like
			// N'%sales%' joined by and; with no filters the result is empty and no where is added.
			string s_condition="",s_clause="";
			try
			{	
				// Get the module id if any				
				if (str_moduleid !="" && str_moduleid != null )
				{
					s_condition=" appl_dashboard_master.object_type in (select object_type from " + obj_db.defaultdb + "portal_objectmaster " + obj_db.nolock + "where module_id='" + str_moduleid.Replace("'","''") + "')" ; 
					s_clause=" and ";
				}
		
				// Get the query if any
				if (str_text != "" && str_text != null )
				{
					// Quotes are doubled, but % and _ in the search text still act as like
					// wildcards.
					s_condition=s_condition  + s_clause + " appl_dashboard_master.dashboard_name like N'%" + str_text.Replace("'","''") + "%'" ; 
					s_clause=" and ";
				}
				// Get the object id if any
				if (str_objectid != "" && str_objectid != null )
				{
					s_condition=s_condition  + s_clause + " appl_dashboard_master.item_id = '" + str_objectid.Replace("'","''") + "'" ; 
				}
			}
			catch(Exception excp)
			{
				obj_db.logerror(excp,"Fendetec.Application.dashboardlist.getcondition","");				
			}
			return s_condition;
		}
		#endregion
		#region "IDisposable Implementation"

		/// <summary>
		/// Override this method to dispose any classes in your class
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// This methos is called twice(ie from where u call the dispose and at time of c# inbuilt garbage collection.
		/// At the time of Dispose you should cleanup all IDisposibles and unmanaged resources. 
		/// in case of inbuilt call to the dispose method, u should cleanup nonmanaged resources.
		/// managed resources will be cleanedup when c# garbage collection happens.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			// Only an explicit Dispose does any work; the finalizer passes false, which changes
			// nothing and leaves IsDisposed false.
			if (!this.IsDisposed)
			{
				/*This section will be called only once from the Dispose() similarly from any other classes, 
				  * where you are implementing the IDisposable for the purpose of cleaning
				  * unmanaged resources. This section will not be called from the c#.net garbage
				  * collection, this is confirmed that C#.NET garbage collection will call the Dispose(false)
				  * instead of Dispose(). 
				  * We are safely calling the other dispose() for the member variables which are IDisposable.
				  */
				if (disposedStatus)
				{
					disposechilds();
					this.obj_user=null;
					this.obj_db=null;
					IsDisposed = true;
				}
			}
		}
		/// <summary>
		/// Method for disposing the child classes instances. 
		/// </summary>
		private void disposechilds()
		{
			if (this.List.Count > 0) 
			{
				 // Walks from the end so removals never shift unvisited indexes; items are removed
				 // but not disposed.
				 for (int count = this.List.Count - 1; count >= 0; count--)
				{ 
					List.Remove(List[count]);
				}				
			}			
		}
		~dashboardlist()
		{
			Dispose(false);
		}

		#endregion
	}
}
