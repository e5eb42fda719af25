/*
 * Stores a tenant's header banner filename in the portal_setting row whose tab_id is '0', and
 * clears it again. add inserts that row on first use and only updates header_url afterwards.
 * delete blanks header_url and leaves the row in place. The db property must be set before either
 * call, because every statement is built from its datadb, lock text and tenantid. Both methods
 * start at -1 and return the status the db object reports.
 */
using System;
using System.Data.SqlClient;

using Fendetec.Util;
using Fendetec.Messaging;
using Fendetec.Security;

namespace Fendetec.Portal
{
	public class banner: IDisposable
	{
		#region Class Variables
		private karomidb obj_db;
		private user obj_user;
		bool IsDisposed= false;
		#endregion		
		
		#region Constructor function
		public banner(){}
		#endregion

		#region Properties
		public karomidb db
		{
			get
			{
				return this.obj_db;
			}
			set
			{
				this.obj_db=value;
			}
		}

		public user loggedinuser
		{
			get
			{
				return this.obj_user;
			}
			set
			{
				this.obj_user=value;
			}
		}
		#endregion

		#region functions
		/// <summary>
		/// Counts the tenant's tab_id '0' rows first. A count of 0 selects an insert that also sets
		/// stylesheet_id 7 and setting_global 0. Any other count selects an update of header_url
		/// alone. Single quotes in the filename are doubled so the value stays inside its N''
		/// literal: o'neil.png is written as o''neil.png.
		/// </summary>
		public int add(string str_filename)
		{
			int int_status=-1;
			string str_sql=string.Empty;
			string str_records=string.Empty;

			try
			{
				//check if banner already exists
				str_sql="Select Count(*) from "+obj_db.datadb+"portal_setting " +obj_db.nolock +" Where tab_id = '0' and tenant_id='"+obj_db.tenantid+"'";
				int_status=obj_db.GetSingleValue(str_sql,0,out str_records);
				// A failed count query returns its status before str_records is parsed.
				if (int_status!=0)
				{
					return int_status;
				}
				if (System.Convert.ToInt32(str_records)==0)
				{
					//insert banner
					str_sql="Insert into "+obj_db.datadb+"portal_setting "+obj_db.rowlock+" (tab_id,stylesheet_id,header_url,setting_global,tenant_id) Values ('0',7,N'"+str_filename.Replace("'","''")+"',0,'"+obj_db.tenantid+"')";

				}
				else
				{
					//update banner url
					str_sql="Update "+obj_db.datadb+"portal_setting "+obj_db.rowlock+" Set header_url = N'"+str_filename.Replace("'","''")+"' Where tab_id = '0' and tenant_id='"+obj_db.tenantid+"'";
				}
				int_status=obj_db.Execute(str_sql);
			}
			catch(Exception err)
			{
				obj_db.logerror(err,"Fendetec.Portal.banner.add",str_sql);
			}
			return int_status;
		}

		public int delete()
		{
			int int_status=-1;
			string str_sql=string.Empty;

			try
			{
				// Because the row is kept, a later add counts 1 and takes the update path.
				str_sql="Update "+obj_db.datadb+"portal_setting "+obj_db.rowlock+" Set header_url = '' Where tab_id = '0' and tenant_id='"+obj_db.tenantid+"'";
				int_status=obj_db.Execute(str_sql);
			}
			catch(Exception err)
			{
				obj_db.logerror(err,"Fendetec.Portal.banner.delete",str_sql);
			}
			return int_status;
		}
		#endregion

		#region dispose function
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);			
		}
		/// <summary>
		/// Only the explicit Dispose path drops the references and sets the flag. The finalizer's
		/// call with false changes nothing.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if (!this.IsDisposed)
			{
				if(disposedStatus)
				{
					this.obj_user =null;
					this.obj_db =null;
					this.IsDisposed=true;
				}
			}
		}
		~banner()
		{
			Dispose(false);
		}
		#endregion
	}
}
