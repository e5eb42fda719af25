/*
 * Represents one portal stylesheet and the personal and tenant-default choices stored for it in
 * portal_userstyle. load fills a one-row DataSet by stylesheet name, while getitems and
 * getdefaultitem only hand data back through out parameters. setuserstyle, setdefaultstyle and
 * delete change the stored choices and then raise an event built from the loaded row. db and
 * loggedinuser must be set before any query, and each query method logs an exception through
 * errorlogger and then rethrows it.
 */
using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Messaging;
using Fendetec.Security;

namespace Fendetec.Portal
{
	public class stylesheet : IDisposable
	{
		private Fendetec.Util.karomidb obj_db;
		private DataSet obj_dataset;
		private Fendetec.Security.user obj_user;
		public Fendetec.Util.karomidb db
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
		public Fendetec.Security.user loggedinuser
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
		internal void datarow(ref DataSet obj_parentdataset,ref DataRow obj_row)
		{
			obj_dataset = obj_parentdataset.Clone();
			obj_dataset.Tables[0].ImportRow(obj_row);
		}
		public stylesheet()
		{
		
		}
		/// <summary>
		/// Column 0 is stylesheet_id and column 1 is stylesheet_name, in the order load selects
		/// them; stylesheet_filename at column 2 has no getter.
		/// </summary>
		public string id
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][0].ToString();
				}
				return null;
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
				return null;
			}
		}
		/// <summary>
		/// The out parameter hides the field of the same name, so the list goes only to the caller
		/// and any stylesheet already loaded is kept.
		/// </summary>
		public int getitems(out DataSet obj_dataset)
		{
			string str_sql;
			int int_rowcount=-1;
			
			try
			{
				str_sql = "select stylesheet_id,stylesheet_name,stylesheet_filename from " + obj_db.defaultdb + "portal_stylesheet " + obj_db.nolock + " order by stylesheet_name";
				int_rowcount = obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(Exception obj_err)
			{
				errorlogger.logerror(obj_err);
				throw;
			}
			return int_rowcount;
		}
		public int getdefaultitem(out string str_sheet)
		{
			str_sheet = "";
			string str_sql;
			int int_rowcount=-1;
			
			try
			{
				// Reads the tenant default row (stylesheet_isdefault=1) of the current tenant, not
				// the user's personal row; the first column of the result is returned through
				// str_sheet.
				str_sql = "select stylesheet_filename from " + obj_db.datadb + "portal_userstyle portal_userstyle " + obj_db.nolock + " inner join " + obj_db.defaultdb + "portal_stylesheet portal_stylesheet " + obj_db.nolock + " on  portal_userstyle.stylesheet_isdefault=1 and portal_userstyle.stylesheet_id=portal_stylesheet.stylesheet_id and portal_userstyle.tenant_id='" + obj_db.tenantid + "'";
				int_rowcount = obj_db.GetSingleValue(str_sql,0,out str_sheet);
			}
			catch(Exception obj_err)
			{
				errorlogger.logerror(obj_err);
				throw;
			}
			return int_rowcount;
		}
		public int load(string str_stylesheetname)
		{
			string str_sql;
			int int_rowcount=-1;
			
			try
			{
				// Quotes are doubled, so a'b is searched as a''b; a null name throws here, and the
				// exception is logged and rethrown.
				str_sql = "select stylesheet_id,stylesheet_name,stylesheet_filename from " + obj_db.defaultdb + "portal_stylesheet " + obj_db.nolock + " where stylesheet_name='" + str_stylesheetname.Replace("'","''") + "'";
				int_rowcount = obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(Exception obj_err)
			{
				errorlogger.logerror(obj_err);
				throw;
			}
			return int_rowcount;
		}
		public bool ifexists
		{
			get
			{
				if(obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
				{
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Order matters: delete() first removes every personal row of this user, so after the insert the
		/// user has exactly one personal row. With no loaded stylesheet, the rows are still removed
		/// and -1 is returned.
		/// </summary>
		public int setuserstyle()
		{
			string str_sql;
			int int_retval = -1;
			
			try
			{
				delete();
				if(ifexists)
				{
					str_sql = "insert into " + obj_db.datadb + "portal_userstyle " + obj_db.rowlock + " (user_kid,stylesheet_id,stylesheet_isdefault,tenant_id) values ('" + obj_user.user_kid + "','" + id.Replace("'","''") + "',0,'" + obj_db.tenantid + "')";
					int_retval = obj_db.Execute(str_sql);
					// A nonzero Execute result is returned as is and no event is raised; only 0
					// goes on to the event.
					if(int_retval != 0)
					{
						return int_retval;
					}
					int_retval = raisevent("00E0049");
					if(int_retval != 0)
					{
						return int_retval;
					}
				}
			}
			catch(Exception obj_err)
			{
				errorlogger.logerror(obj_err);
				throw;
			}
			return int_retval;
		}
		/// <summary>
		/// Deletes every portal_userstyle row of the current tenant, including the personal rows of
		/// all its users, and then inserts one default row (stylesheet_isdefault=1) under this
		/// user. With no stylesheet loaded, the delete still runs and its result, 0 on success, is
		/// returned.
		/// </summary>
		public int setdefaultstyle()
		{
			string str_sql;
			int int_retval = -1;
			
			try
			{
				str_sql = "delete from " + obj_db.datadb + "portal_userstyle " + obj_db.rowlock + " where  portal_userstyle.tenant_id='" + obj_db.tenantid + "'";
				int_retval = obj_db.Execute(str_sql);
				if(int_retval != 0)
				{
					return int_retval;
				}
				if(ifexists)
				{
					str_sql = "insert into " + obj_db.datadb + "portal_userstyle " + obj_db.rowlock + " (user_kid,stylesheet_id,stylesheet_isdefault,tenant_id) values ('" + obj_user.user_kid + "','" + id.Replace("'","''") + "',1,'" + obj_db.tenantid + "')";
					int_retval = obj_db.Execute(str_sql);
					if(int_retval != 0)
					{
						return int_retval;
					}
					int_retval = raisevent("00E0049");
					if(int_retval != 0)
					{
						return int_retval;
					}
				}
			}
			catch(Exception obj_err)
			{
				errorlogger.logerror(obj_err);
				throw;
			}
			return int_retval;

		}
		public int delete()
		{
			string str_sql;
			int int_retval = -1;
			
			try
			{
				// Matches by user and personal flag, so every personal row of this user is removed,
				// whatever its tenant, while a tenant default row stays.
				str_sql = "delete from " + obj_db.datadb + "portal_userstyle " + obj_db.rowlock + " where user_kid='" + obj_user.user_kid + "' and stylesheet_isdefault=0";
				int_retval = obj_db.Execute(str_sql);
				if(int_retval != 0)
				{
					return int_retval;
				}
				// The 00E0050 event needs a loaded row because raisevent reads Rows[0]; without
				// one, the delete's own result is returned.
				if(ifexists)
				{
					int_retval = raisevent("00E0050");
					if(int_retval != 0)
					{
						return int_retval;
					}
				}
			}
			catch(Exception obj_err)
			{
				errorlogger.logerror(obj_err);
				throw;
			}
			return int_retval;
		}
		/// <summary>
		/// Requires a loaded row, which xform.converttoxform serializes under the name layout into
		/// an Event message with object type 0019, this id and the action id. Any nonzero result
		/// from addevent is returned as 221071, so 5 becomes 221071, while 0 is returned on
		/// success.
		/// </summary>
		public int raisevent(string str_actionid)
		{
			string str_eventmessage;
			int int_retval = -1;
			string st_xform;
			bool bl_fieldmask=false;

			xform.converttoxform(obj_dataset.Tables[0].Rows[0],"layout",out st_xform);
			str_eventmessage = "<Event><source><objectid>" + id + "</objectid><objecttype>0019</objecttype><actionid>"  + str_actionid + "</actionid><model>" + st_xform + "</model></source></Event>";
			eventms obj_msg = null;
			eventms obj_evenventms  = new eventms();
			obj_evenventms.db = obj_db;
			obj_evenventms.loggedinuser = obj_user;
			int_retval = obj_evenventms.addevent("0",id,"0019",str_actionid,3,"",str_eventmessage,out obj_msg,out bl_fieldmask);
			if(int_retval != 0 ) 
			{
				int_retval = 221071;
				return int_retval;
			}
			if(obj_msg != null)
			{
				obj_msg.Dispose();
			}
			obj_msg = null;
			obj_evenventms.Dispose();
			obj_evenventms = null;
			return int_retval;
		}
				

		#region Disposing
		private bool IsDisposed=false;
		/// <summary>
		/// Only Dispose() releases the DataSet and the references, as the finalizer's false path
		/// does nothing; after that ifexists is false and id and name return null.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if(!this.IsDisposed)
			{
				if(disposedStatus)
				{
					obj_user = null;
					obj_db = null;
					if(obj_dataset!= null)
					{
						obj_dataset.Dispose();
					}
					obj_dataset = null;
					IsDisposed = true;
				}
			}
		}
		
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		
		~stylesheet()
		{
			Dispose(false);
		}
		#endregion


	}
}
