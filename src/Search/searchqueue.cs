using System;
using System.Data;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Search
{
	public class searchqueue : IDisposable
	{
		private karomidb obj_db;
		private DataSet obj_dataset;
		private user obj_user;
		private bool IsDisposed;
		public karomidb db { get{ return obj_db; }set{ obj_db=value; } }
		public user loggedinuser { get{ return obj_user; }set{ obj_user=value; } }
		internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
		{
			obj_dataset=obj_parentdataset.Clone();
			obj_dataset.Tables[0].ImportRow(obj_row);
		}
		public searchqueue()
		{
		}
		public string selectedcolumns
		{
			get
			{
				return "queue_id,object_id,object_type,module_id,added_date,adapter_id,solraction,tenant_id,event_xml";
			}
		}
		public int load(string str_queueid)
		{
			string str_sql="";
			int int_reply=-1;
			try
			{
				str_sql=" select " + selectedcolumns + " from " + obj_db.datadb + "portal_search_queue portal_search_queue " + obj_db.nolock + " where portal_search_queue.queue_id = '" + str_queueid.Replace("'","''") + "'";
				int_reply=obj_db.GetDataSet(str_sql, out obj_dataset);
			}
			catch(Exception obj_ex)
			{
				obj_db.logerror(obj_ex, "Fendetec.Search.searchqueue.load", str_sql);
				#if (EndUserBuild)
				return int_reply;
				#else
				throw;
				#endif
			}
			return int_reply;
		} 
		public int loadbyobject(string str_objectid)
		{
			string str_sql="";
			int int_reply=-1;
			try
			{
				str_sql=" select " + selectedcolumns + " from " + obj_db.datadb + "portal_search_queue portal_search_queue " + obj_db.nolock + " where portal_search_queue.object_id = '" + str_objectid.Replace("'","''") + "'";
				int_reply=obj_db.GetDataSet(str_sql, out obj_dataset);
			}
			catch(Exception obj_ex)
			{
				obj_db.logerror(obj_ex, "Fendetec.Search.searchqueue.loadbyobject", str_sql);
				#if (EndUserBuild)
				return int_reply;
				#else
				throw;
				#endif
			}
			return int_reply;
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
		public string objectid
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
		public string objecttype
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][2].ToString();
				}
				else
				{
					return null;
				}
			}

		}
		public string moduleid
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][3].ToString();
				}
				else
				{
					return null;
				}
			}

		}
		public string addeddate
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][4].ToString();
				}
				else
				{
					return null;
				}
			}
		}
		public string adapter_id
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][5].ToString();
				}
				else
				{
					return null;
				}
			}
		}
		public int solraction
		{
			get
			{
				if(ifexists)
				{
					return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][6].ToString());
				}
				else
				{
					return 0;
				}
			}
		}
		public string eventxml
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][8].ToString();
				}
				else
				{
					return null;
				}
			}
		}
		public int add(string str_adapterid, string str_objectid, string str_objecttype, string str_moduleid, int int_action)
		{
			string str_queueid="";
			string str_sql="";
			int int_reply=0;
			string cnt="";
			int count=0; 
			try
			{
				str_sql="select count(*) from " + obj_db.datadb + "portal_search_queue portal_search_queue " + obj_db.nolock + " where object_id='" + str_objectid.Replace("'","''") + "' and object_type='" + str_objecttype.Replace("'","''") + "' and solraction=" + int_action;
				int_reply=obj_db.GetSingleValue(str_sql, 0,out cnt);
				if(!int.TryParse(cnt,out count)) count =0;
				if(count==0)
				{
					str_queueid=glbfunctions.getuniquenumber(obj_user.user_kid);
					str_sql="insert into " + obj_db.datadb + "portal_search_queue " + obj_db.rowlock + " (queue_id,object_id,object_type,module_id,added_date,adapter_id,solraction,tenant_id) values ('" + str_queueid.Replace("'","''") +"','" + str_objectid.Replace("'","''") + "','"  + str_objecttype.Replace("'","''") +  "','" + str_moduleid.Replace("'","''") + "',getdate(),'" + str_adapterid.Replace("'","''") + "'," + int_action +",'" + obj_db.tenantid + "')";
					int_reply=obj_db.Execute(str_sql);
				}
			}
			catch(Exception obj_ex)
			{
				obj_db.logerror(obj_ex, "Fendetec.Search.searchqueue.add", str_sql);
				#if (EndUserBuild)
				return int_reply;
				#else
				throw;
				#endif
			}
			return int_reply;
		}
		public int movetohistory()
		{
			string str_sql="";
			int int_reply=-1;
			try
			{
				string str_historyid=glbfunctions.getuniquenumber(obj_user.user_kid);
				str_sql="insert into " + obj_db.logdb + "portal_search_history " + obj_db.rowlock + " (" + selectedcolumns + ") select '" + str_historyid + "',object_id,object_type,module_id,added_date,adapter_id,solraction,tenant_id,event_xml from " + obj_db.datadb + "portal_search_queue " + obj_db.nolock + " where queue_id = '" + id + "'";
			    int_reply=obj_db.Execute(str_sql);
				if(int_reply!=0)
				{
					return int_reply;
				}
			    int_reply=delete();
			}
			catch(Exception obj_ex)
			{
				obj_db.logerror(obj_ex, "Fendetec.Search.searchqueue.movetohistory", str_sql);
				#if (EndUserBuild)
				return int_reply;
				#else
				throw;
				#endif
			}
			return int_reply;
		}
		public int movetoerror()
		{
			string str_sql="";
			int int_reply=-1;
			try
			{
				string str_errorid=glbfunctions.getuniquenumber(obj_user.user_kid);
				str_sql="insert into " + obj_db.logdb + "portal_search_error " + obj_db.rowlock + " (" + selectedcolumns + ") select '" + str_errorid + "',object_id,object_type,module_id,added_date,adapter_id,solraction,tenant_id,event_xml from " + obj_db.datadb + "portal_search_queue " + obj_db.nolock + " where queue_id = '" + id + "'";
			    int_reply=obj_db.Execute(str_sql);
				if(int_reply!=0)
				{
					return int_reply;
				}
			    int_reply=delete();
			}
			catch(Exception obj_ex)
			{
				obj_db.logerror(obj_ex, "Fendetec.Search.searchqueue.movetoerror", str_sql);
				#if (EndUserBuild)
				return int_reply;
				#else
				throw;
				#endif
			}
			return int_reply;
		}
		private int delete()
		{
			string str_sql="";
			int int_reply=-1;
			try
			{
				str_sql="delete from " + obj_db.datadb + "portal_search_queue " + obj_db.rowlock + " where queue_id = '" + id + "'";
			    int_reply=obj_db.Execute(str_sql);
			}
			catch(Exception obj_ex)
			{
				obj_db.logerror(obj_ex, "Fendetec.Search.searchqueue.delete", str_sql);
				#if (EndUserBuild)
				return int_reply;
				#else
				throw;
				#endif
			}
			return int_reply;
		}

		public int updateeventxml(string str_eventxml)
		{
			string str_sql="";
			int int_reply=-1;
			try
			{
				str_sql="update " + obj_db.datadb + "portal_search_queue " + obj_db.rowlock + " set event_xml='" + str_eventxml.Replace("'","''") + "' where queue_id = '" + id + "'";
				int_reply=obj_db.Execute(str_sql);
			}
			catch(Exception obj_ex)
			{
				obj_db.logerror(obj_ex, "Fendetec.Search.searchqueue.updateeventxml", str_sql);
				#if (EndUserBuild)
				return int_reply;
				#else
				throw;
				#endif
			}
			return int_reply;
		}

		protected virtual void Dispose(bool disposedStatus)
		{
			if (!IsDisposed)
			{
				if (disposedStatus)
				{
					obj_user=null;
					obj_db=null;
					if (obj_dataset != null)
					{
						obj_dataset.Dispose();
					}
					obj_dataset=null;
					IsDisposed = true;
				}
			}
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		~searchqueue()
		{
			Dispose(false);
		}
	}
}
