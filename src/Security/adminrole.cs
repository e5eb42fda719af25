/*
 * Wraps one row of portal_admin_roles in a private DataSet, filled either by load, which queries
 * one role id, or by datarow, which copies a row handed over by a list. The property getters read
 * the first row of the first table by column position, and return 0 or null when no row is held.
 * selectedcolumns fixes that column order, and adminrolelist reuses it to build its own queries.
 * db must be set before load or getadminroles. Dispose releases the dataset and drops the db
 * reference.
 */
using System;
using System.Data;
using System.Web;
using Fendetec.Util;
namespace Fendetec.Security
{
	public class adminrole: IDisposable
	{
		public karomidb obj_db;
		private DataSet obj_dataset;
		public adminrole()
		{
		}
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

		/// <summary>
		/// Clone copies only the schema, so ImportRow leaves exactly one row, a copy of obj_row.
		/// That row must come from a table shaped like the parent's first table.
		/// </summary>
		internal  void datarow(ref DataSet obj_parentdataset,ref DataRow obj_row) 
		{
			obj_dataset=obj_parentdataset.Clone();			
			obj_dataset.Tables[0].ImportRow(obj_row);			 
		}

		/// <summary>
		/// False before load or datarow, after Dispose, and when load matched no row.
		/// </summary>
		public bool ifexists
		{
			get
			{
				if((obj_dataset!=null) && (obj_dataset.Tables[0].Rows.Count>0))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		public int roleid
		{
			get
			{
				if(ifexists)
				{
					return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][0].ToString());
				}
				else
				{
					return 0;
				}
			}

		}

		public string rolename
		{
			get
			{
				string str_value=null;
				if(ifexists)
				{
					str_value=obj_dataset.Tables[0].Rows[0][1].ToString();
				}
				return str_value;
			}
		}

		public string imagepath
		{
			get
			{
				string str_value=null;
				if(ifexists)
				{
					str_value=obj_dataset.Tables[0].Rows[0][2].ToString();
				}
				return str_value;
			}
		}

		public string tagdesc
		{
			get
			{
				string str_value=null;
				if(ifexists)
				{
					str_value=obj_dataset.Tables[0].Rows[0][3].ToString();
				}
				return str_value;
			}
		}

		public string tagname
		{
			get
			{
				string str_value=null;
				if(ifexists)
				{
					str_value=obj_dataset.Tables[0].Rows[0][4].ToString();
				}
				return str_value;
			}
		}

		public string roleurl
		{
			get
			{
				string str_value=null;
				if(ifexists)
				{
					str_value=obj_dataset.Tables[0].Rows[0][5].ToString();
				}
				return str_value;
			}
		}
		public int istag
		{
			get
			{
				if(ifexists)
				{
					return  int.Parse(obj_dataset.Tables[0].Rows[0][6].ToString());
				}
				else
				{
					return 0;
				}
			}
		}
		/// <summary>
		/// The getters read columns 0 to 6 in this order, so reordering or inserting a column here
		/// shifts every getter.
		/// </summary>
		public string selectedcolumns
		{
			get
			{
				return ("portal_admin_roles.role_id,portal_admin_roles.role_name,portal_admin_roles.image_path,"+
					"portal_admin_roles.tag_desc,portal_admin_roles.tag_name,portal_admin_roles.role_url,"+
					"portal_admin_roles.istag");
			}
		}



		/// <summary>
		/// Replaces the held dataset with the query result and returns GetDataSet's code, or -1 if
		/// an exception was thrown and logged along with the SQL.
		/// </summary>
		public int load(int int_roleid)
		{
			string str_sql="";
			int int_retval=-1;
			try
			{
				str_sql="select " + this.selectedcolumns+" from "+
					this.obj_db.defaultdb+"portal_admin_roles portal_admin_roles"+this.obj_db.nolock+" where "+
					"portal_admin_roles.role_id="+int_roleid;
				int_retval=obj_db.GetDataSet(str_sql,out this.obj_dataset);
			}
			catch(Exception e)
			{
				this.obj_db.logerror(e,"Fendetec.Security.adminrole.load",str_sql);
			}
			return int_retval;
		}

		/// <summary>
		/// Reads every role sorted by name into a new dataset that the caller owns; the dataset
		/// held by this object is left untouched.
		/// </summary>
		public int getadminroles(out DataSet obj_ds)
		{
			obj_ds=null;
			string str_sql="";
			int int_retval=-1;
			
			try
			{
				str_sql="select " + this.selectedcolumns +" from "+this.obj_db.defaultdb+
					"portal_admin_roles portal_admin_roles"+this.obj_db.nolock+
					"order by portal_admin_roles.role_name";
				int_retval=obj_db.GetDataSet(str_sql,out obj_ds);
			}
			catch(Exception e)
			{
				this.obj_db.logerror(e,"Fendetec.Security.adminrole.getadminroles",str_sql);
			}
			return int_retval;
		}


		#region To dispose class level resource variables
		// this bool flag is for making sure that the object is disposed only once
		private bool IsDisposed = false;

		// Do the actual object dispose (for internal use only)
		// this method actually do the dispose, not supposed to call this method from other than this class
		protected virtual void Dispose(bool disposedStatus)
		{
			// Work happens only when disposedStatus is true. The finalizer path does nothing and
			// leaves IsDisposed false.
			if (!this.IsDisposed)
			{
				if (disposedStatus)
				{
					// Here do the dispose of local objects
                    if (this.obj_dataset != null)
                    {
                        this.obj_dataset.Dispose();
                    }
					this.obj_dataset = null;
					this.obj_db=null;
					this.IsDisposed = true;
				}
			}
		}

		#region IDisposable Members
		// when user explicitly call the Dispose method
		public void Dispose()
		{
			this.Dispose(true);

			// Removes the current instance from the finalization queue 
			GC.SuppressFinalize(this);
		}
		#endregion

		// the destructor will clean things up if the user don't call 
		~adminrole()
		{
			this.Dispose(false);
		}
		#endregion
	}
}
