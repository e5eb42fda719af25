using System;
using System.Collections;
using System.Data;
using Fendetec.Security; 
using Fendetec.Util;

namespace Fendetec.Search
{
	public class searchqueuelist : CollectionBase, IDisposable
	{
		private karomidb obj_db;
		private user obj_user;
		private bool IsDisposed;
		private string str_fromdate="";
		private string str_todate="";

		public searchqueuelist()
		{
		}

		public karomidb db { get{ return obj_db; }set{ obj_db=value; } }
		public user loggedinuser { get{ return obj_user; }set{ obj_user=value; } }
		public string fromdate { set{ str_fromdate=value;} }
		public string todate { set{ str_todate=value;} }
		
		public int Add(searchqueue item)
		{
			return List.Add(item);
		}
		public void Remove(searchqueue item)
		{
			List.Remove(item);
		}
		public bool Contains(searchqueue item)
		{
			return List.Contains(item);
		}
		public int IndexOf(searchqueue item)
		{
			return List.IndexOf(item);
		}
		public void CopyTo(searchqueue[] array, int index)
		{
			List.CopyTo(array, index);
		}
		
		public searchqueue this[int index]
		{
			get
			{
				return (searchqueue)List[index];
			}
			
			set
			{
				List[index]=(searchqueue)value;
			}	
		}
		
		public ICollection items{ get{ return (ICollection)List; } }
		
		public int getallitems()
		{
			int int_reply=-1;
			DataSet obj_dataset=null;
			int_reply=getallitems(out obj_dataset);
			if(obj_dataset!=null && obj_dataset.Tables[0].Rows.Count > 0)
			{
				DataRow obj_row=null;
				searchqueue obj_item=null;
				for(int int_rows=0; int_rows < obj_dataset.Tables[0].Rows.Count; int_rows++)
				{
					obj_row=obj_dataset.Tables[0].Rows[int_rows];
					obj_item=new searchqueue();
					obj_item.db=obj_db;
					obj_item.loggedinuser=obj_user;
					obj_item.datarow(ref obj_dataset,ref obj_row);
					Add(obj_item);
					obj_item=null;
					obj_row=null;
				}
			}
			if(obj_dataset!=null)
			{
				obj_dataset.Dispose();
			}
			obj_dataset=null;
			return int_reply;
		}
		public int getallitems(out DataSet obj_dataset)
		{
			obj_dataset=null;
			string str_sql="";
			int int_reply=-1;
			try
			{
				searchqueue obj_item=new searchqueue();
				obj_item.db=obj_db;
				str_sql="select top 100 " + obj_item.selectedcolumns + " from " + obj_db.datadb + "portal_search_queue " + obj_db.nolock + " where portal_search_queue.tenant_id='" + obj_db.tenantid + "' order by added_date";
				obj_item.Dispose();
				obj_item=null;
				int_reply=obj_db.GetDataSet(str_sql, out obj_dataset);
			}
			catch(Exception obj_ex)
			{
				obj_db.logerror(obj_ex, "Fendetec.Search.searchqueuelist.getallitems", str_sql);
				#if (EndUserBuild)
				return int_reply;
				#else
				throw;
				#endif
			}
			return int_reply;
		}

		private void disposechilds()
		{
			if(List.Count>0)
			{
				for(int pos=List.Count-1; pos>=0; pos--)
				{
					List.Remove(List[pos]);
				}
			}
		}
		protected virtual void Dispose(bool disposedStatus)
		{
			if (!IsDisposed)
			{
				if (disposedStatus)
				{
					disposechilds();
					obj_user=null;
					obj_db=null;
					IsDisposed = true;
				}
			}
		}
		public void Dispose()
		{
			disposechilds();
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		~searchqueuelist()
		{
			Dispose(false);
		}
	}
}
