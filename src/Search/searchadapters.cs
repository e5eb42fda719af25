using System;
using System.Data;
using System.Data.SqlClient;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Search
{
	public class searchadapters: IDisposable
	{
		private karomidb obj_db;
		private user obj_user;
		private DataSet obj_dataset;
		private bool IsDisposed;
		public searchadapters()
		{
		}
		public karomidb db { get{ return obj_db; }set{ obj_db=value; } }
		public user loggedinuser { get{ return obj_user; }set{ obj_user=value; } }

		internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
		{
			obj_dataset=obj_parentdataset.Clone();
			obj_dataset.Tables[0].ImportRow(obj_row);
		}
		public bool ifexists
		{
			get
			{
				if(obj_dataset !=null && obj_dataset.Tables[0].Rows.Count>0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		public string id
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][0].ToString();
				}
				else
				{
					return null;
				}
			}
		}
		public string name
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][1].ToString();
				}
				else
				{
					return null;
				}
			}

		}

		public string selectedcolumns
		{
			get
			{
				return "adapter_id, adapter_name";
			}
		}
		public int load(string str_adapterid)
		{
			string str_sql="";
			int int_reply=-1;
			try
			{
				str_sql="select " + selectedcolumns + " from " + obj_db.defaultdb + "portal_search_adapter " + obj_db.nolock + " where adapter_id='" + str_adapterid.Replace("'","''") + "'";
				int_reply=obj_db.GetDataSet(str_sql, out obj_dataset);
			}
			catch(Exception obj_ex)
			{
				obj_db.logerror(obj_ex, "Fendetec.Search.searchadapters.load", "");
				#if (EndUserBuild)
				return int_reply;
				#else
				throw;
				#endif
			}
			return int_reply;
		} 

		//Get all Searchadapters in a DataSet
		public int getallobjects(out DataSet obj_ds)
		{
			int int_reply = -1;
			string str_sql="";
			obj_ds=null;
			try
			{
				str_sql="Select portal_search_adapter.adapter_id \"primaryid\",portal_search_adapter.adapter_id \"objectid\",portal_search_adapter.adapter_name \"objectname\",portal_search_adapter.adapter_name \"displayname\",'' \"createdby\",getdate() \"createddate\",0 \"mode\",0 \"module_linked\",cast('26' as varchar(20)) \"objecttype\",cast('26' as varchar(20)) \"moduleid\" from " + db.defaultdb + "portal_search_adapter " + db.nolock; 
				int_reply=obj_db.GetDataSet(str_sql, out obj_ds);
				if (int_reply!=0)
				{
					return int_reply;
				}
			}
			catch(Exception obj_ex)
			{
				obj_db.logerror(obj_ex, "Fendetec.Handlers.externalwebservice.getallobjects", str_sql);
				throw;
			}
			return int_reply;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);		
		}
		protected virtual void Dispose(bool disposedStatus)
		{
			if (!IsDisposed)
			{
				if (disposedStatus)
				{
					obj_db=null;
					obj_user=null;
					if (obj_dataset != null)
					{
						obj_dataset.Dispose();
					}
					obj_dataset=null;
					IsDisposed = true;
				}
			}
		}
	}
}
