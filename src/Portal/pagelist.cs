/*
 * Holds page objects in a typed CollectionBase and fills it from a query of the pages visible to
 * db's tenant. getauthorisedpages runs the query through db and wraps each returned row in its own
 * page that shares the list's db and user, so db and loggedinuser must be set first.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Portal
{
	public class pagelist :System.Collections.CollectionBase,IDisposable
	{
		private karomidb obj_db=null;
		private user obj_user=null;
		bool IsDisposed;
		
		public karomidb db
		{
			set
			{
				this.obj_db=value;
			}
			get
			{
				return this.obj_db;
			}
		}

		public user loggedinuser
		{
			set
			{
				this.obj_user=value;
			}
			get
			{
				return this.obj_user;
			}
		}
		public pagelist()
		{
		}
		/// <summary>
		/// Returns the index at which the page was placed.
		/// </summary>
		public int Add(page item)
		{
			return List.Add(item);
		}

		public void Remove(page item)
		{
			List.Remove(item);
		}

		public bool Contains(page item)
		{
			return List.Contains(item);
		}

		public int IndexOf(page item)
		{
			return List.IndexOf(item);
		}
		public void CopyTo(page[] array, int index)
		{
			List.CopyTo(array,index);
		}

		public page this[int index]
		{
			get
			{
				return (page)List[index];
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
				return this.List;
			}
		}
		/// <summary>
		/// Tenant type 5 sees its own pages with access_type 1 plus access_type 2 pages from any
		/// tenant; other types also see access_type 3. E.g. tenant T1 of type 5 gives
		/// ((portal_pages.tenant_id='T1' and access_type=1) or access_type=2).
		/// </summary>
		private string gettenantcondition()
		{
			string str_condition="";
			
			if (this.obj_db.tenanttype == 5)
			{
				str_condition = "((portal_pages.tenant_id='" + this.obj_db.tenantid + "' and access_type=" + 1 + ") or access_type=" + 2 + ")";
			}
			else
			{
				str_condition = "((portal_pages.tenant_id='" + this.obj_db.tenantid + "' and access_type=" + 1 + ") or access_type in (" + 2 + "," + 3 + ") )";
			}
			return str_condition;
		}

		/// <summary>
		/// Runs the query with an empty search and gives each row its own page through datarow, so
		/// every page holds a one-row copy in this query's column order.
		/// </summary>
		public int getauthorisedpages(string str_userid)
		{
			int int_result = -1;
			DataSet obj_ds = null;
			try
			{
				int_result = this.getauthorisedpages("",str_userid,out obj_ds);
				if (obj_ds.Tables[0].Rows.Count>0)
				{
					for (int int_cnt=0;int_cnt<obj_ds.Tables[0].Rows.Count;int_cnt++)
					{
						DataRow obj_row = obj_ds.Tables[0].Rows[int_cnt];
						Fendetec.Portal.page obj_page = new page();
						obj_page.db = this.obj_db;
						obj_page.loggedinuser = this.obj_user;
						obj_page.datarow(ref obj_ds,ref obj_row);
						this.Add(obj_page);
						obj_page = null;
						obj_row = null;
					}
				}
				if (obj_ds != null)
				{
					obj_ds.Dispose();
				}
				obj_ds = null;
			}
			catch(Exception e)
			{
				this.obj_db.logerror(e,"Fendetec.Portal.pagelist.getauthorisedpages","");
				int_result = -1;
			}
			finally
			{
				if (obj_ds != null)
				{
					obj_ds.Dispose();
				}
				obj_ds = null;
			}
			return int_result;
		}
		/// <summary>
		/// The tenant condition is appended to the join's ON clause. The search is matched as a
		/// substring; a null search passes the != "" test and becomes %%, which matches any name.
		/// </summary>
		public int getauthorisedpages(string str_search,string str_userid,out DataSet obj_dataset)
		{
			obj_dataset = null;
			string str_query="";
			int int_result=-1;	
			try
			{
				str_query = "select page_name,page_id,portal_user.user_lastname,page_created_date,page_descr,page_type,page_url from " +
					this.obj_db.configdb  + "portal_pages portal_pages " + obj_db.nolock  + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_pages.page_creator = portal_user.user_kid and " + this.gettenantcondition();
				if (str_search != "")
				{
					str_query = str_query + "where page_name  like N'%" + (str_search ?? "").Replace("'","''") + "%'";
				}
				str_query = str_query + "order by page_name";
				int_result = obj_db.GetDataSet(str_query,out obj_dataset);	
			}
			catch(Exception e)
			{
				this.obj_db.logerror(e,"Fendetec.Portal.pagelist.getauthorisedpages",str_query);
				int_result = -1;
			}
			return int_result;

		}

		/// <summary>
		/// Walks from the last index down so removals don't shift entries still to be visited; the
		/// pages are only removed, not disposed.
		/// </summary>
		private void disposechilds()
		{
			if (this.List.Count>0)
			{
				for (int int_index=this.List.Count -1 ;int_index >=0;int_index--)
				{
					this.List.Remove(this.List[int_index]);
				}
			}
		}

		/// <summary>
		/// As in page, only the disposing path clears the items and references and sets IsDisposed.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if (!this.IsDisposed)
			{
				if(disposedStatus)
				{
					this.disposechilds();
					this.obj_user = null;
					this.obj_db = null;
					this.IsDisposed = true;
				}
			}
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		~pagelist()      
		{
			Dispose(false);
		}
	}
}
