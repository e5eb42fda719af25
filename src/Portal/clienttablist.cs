/*
 * Typed collection of clienttab objects for the tabs one user is authorised to see.
 * getauthorisedtabs(userid) calls its out-DataSet overload, which joins tabs, tab types and
 * localized names. That query is filtered by the tenant condition and a security subquery and
 * ordered by tab_order_id. Each result row then becomes a clienttab that shares this list's db and
 * user, so both must be set first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Portal
{
	/// <summary>
	/// Collection of the tabs a user may see.
	/// </summary>
    public class clienttablist : System.Collections.CollectionBase, IDisposable
    {
		#region Attributes
		private karomidb obj_db;
		private user obj_user;
		private string str_applid="";
		public karomidb db
		{
			get
			{
				return obj_db;
			}
			set
			{
				obj_db=value;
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
				obj_user=value;
			}
		}
		public string applid
		{
			set
			{
				str_applid = value;
			}
		}
		#endregion
		public clienttablist()
		{
		}
		public int Add(clienttab item) 
		{
			return List.Add(item);
		}
		public void Remove(clienttab item) 
		{
			List.Remove(item);
		}
		public bool Contains(clienttab item) 
		{
			return List.Contains(item);
		}
		public int IndexOf(clienttab item)
		{
			return List.IndexOf(item);
		}
		public void CopyTo(clienttab[] array, int index) 
		{
			List.CopyTo(array, index);
		}
		public clienttab this[int index] 
		{
			get 
			{
				return (clienttab) List[index];
			}	
			set 
			{ 
				List[index]=value; 
			}
		}
		public System.Collections.ICollection items
		{
			get 
			{
				return List;
			}
		}
		/// <summary>
		/// Rows are appended in query order to whatever the list already holds; nothing clears it
		/// first, so a second call adds the same tabs again. Returns the overload's result, or -1
		/// after logging an exception.
		/// </summary>
		public int getauthorisedtabs(string str_userid) 
		{
			int int_error = -1;
			DataSet obj_dataset = null;
			try
			{
				int_error = getauthorisedtabs(str_userid,out obj_dataset);
				if(obj_dataset.Tables[0].Rows.Count > 0)
				{
					for(int int_count=0;int_count<obj_dataset.Tables[0].Rows.Count;int_count++)
					{
						DataRow obj_row = obj_dataset.Tables[0].Rows[int_count];
						clienttab obj_tab = new clienttab();
						obj_tab.db = obj_db;
						obj_tab.loggedinuser = obj_user;
						// datarow copies the row into the tab's own DataSet, which is why the
						// shared DataSet can be disposed afterwards.
						obj_tab.datarow(ref obj_dataset,ref obj_row);
						Add(obj_tab);
						obj_tab = null;
						obj_row = null;
					}
				}
				if(obj_dataset != null)
				{
					obj_dataset.Dispose ();
				}
				obj_dataset = null;
				return int_error;
			}
			catch (Exception obj_err)
			{
				obj_db.logerror(obj_err,"Fendetec.Portal.tablist.getauthorisedtabs","");
				int_error = -1;
				return int_error;
			}
			finally 
			{
				if(obj_dataset != null)
				{
					obj_dataset.Dispose ();
				}
				obj_dataset = null;
			}
		}
		/// <summary>
		/// A tab passes if it belongs to the db's current tenant, or has access_type 2, or has
		/// access_type 3 together with an appl_versionid mapped to that tenant in appl_tenant_map.
		/// The last two terms are grouped, so access_type 3 on its own is not enough.
		/// </summary>
		private string gettenantcondition()
		{
			return " ((portal_tabs.tenant_id='" + obj_db.tenantid + "') or (portal_tabs.access_type=" + 2 + ") or (portal_tabs.appl_versionid in (select appl_versionid from " + obj_db.configdb + "appl_tenant_map appl_tenant_map " + obj_db.nolock +  " where tenant_id='" + obj_db.tenantid + "') and portal_tabs.access_type=" + 3 + "))";
		}
		public int getauthorisedtabs(string str_userid,out DataSet obj_dataset) 
		{
			int int_error = -1;
			string str_securitysql="";
			string str_sql="";
			obj_dataset = null;
			try
			{
				// Builds the subquery placed inside "tab_id in (...)" from portal_tab_users for
				// str_userid.
				usermodules obj_um = new usermodules();
				obj_um.loggedinuser=obj_user;
				obj_um.db = obj_db;
				obj_um.securitysql(str_userid,"portal_tab_users","tab_id",obj_db.datadb,"tab_user_group_id","tab_user_type","",out str_securitysql);
				obj_um.Dispose();

				// This tab is created only to read selectedcolumns, which needs the user for its
				// locale; it is disposed once the query has run.
				clienttab obj_tab = new clienttab();
				obj_tab.loggedinuser=obj_user;
				obj_tab.db=obj_db;
				str_sql = " select " + obj_tab.selectedcolumns + " from " + obj_db.configdb + "portal_tabs portal_tabs " + obj_db.nolock +  
					" inner join  " + obj_db.defaultdb + "portal_tab_types portal_tab_types " + obj_db.nolock + 
					" on  portal_tabs.tab_type_id=portal_tab_types.tab_type_id and " + gettenantcondition() +
					" and tab_id in (" + str_securitysql + ") " + 
					" left outer join " + obj_db.configdb + "portal_tags " + obj_db.dbalias + " portal_tags " + obj_db.nolock + 
					" on portal_tags.object_id=portal_tabs.tab_id and portal_tags.tag_name='TAB_NAME' order by portal_tabs.tab_order_id";
					
						
				int_error = obj_db.GetDataSet(str_sql,out obj_dataset);
				obj_tab.Dispose ();
				obj_tab = null;
			}
			catch (Exception obj_err)
			{
				obj_db.logerror(obj_err,"Fendetec.Portal.nodelist.getauthorisedtabs",str_sql);
				int_error = -1;
			}
			// -1 when the subquery or the query threw; obj_dataset then keeps whatever it held at
			// the failure, and stays null if GetDataSet was never reached.
			return int_error;
		}

		/// <summary>
		/// Removes entries from the end toward the start; the tabs are only dropped from the list,
		/// and their Dispose is not called here.
		/// </summary>
		private void disposechilds()
		{
			if(List.Count > 0)
			{
				for(int int_count=(List.Count-1);int_count>=0;int_count--)
				{
					List.Remove(List[int_count]);
				}
			}
		}
		#region Dispose
		private bool IsDisposed=false;
		protected virtual void Dispose(bool disposedStatus)
		{
			if(!this.IsDisposed)
			{
				if(disposedStatus)
				{
					disposechilds();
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
		
		~clienttablist()
		{
			Dispose(false);
		}
		#endregion

    }
}
