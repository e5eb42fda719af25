/*
 * Typed CollectionBase of adminroleuser, plus two queries that return new datasets to the caller
 * instead of filling the list. getrolesbyuser lists the name and id of each role assigned to one
 * user or group id of a given type in the tenant. getuserbyrole lists who holds a role by
 * combining direct users, named from portal_user, with groups, named from portal_admin_ab_group.
 * db must be set before either query. Each query returns GetDataSet's code, or -1 after a logged
 * exception.
 */
using System;
using System.Collections;
using System.Data;
using Fendetec.Util;
namespace Fendetec.Security
{
	public class adminroleuserlist: CollectionBase,IDisposable
	{
		private karomidb obj_db;
		private user obj_user;
		private DataSet obj_dataset;

		public adminroleuserlist()
		{
		}
		public karomidb db
		{
			get{ 
				return this.obj_db;}

			set {this.obj_db=value;}
		}
		public user loggedinuser
		{
			get{ 
				return this.obj_user;}

			set {this.obj_user=value;}
		}
		public int Add(adminroleuser item)
		{
			return List.Add(item); 
		}
		public void Remove(adminroleuser item)
		{
			List.Remove(item); 
		}
		public bool Contains(adminroleuser item)
		{
			return List.Contains(item); 
		}
		public int IndexOf(adminroleuser item)
		{
			return List.IndexOf(item); 
		}
		public void CopyTo(adminroleuser[] array,int index)
		{
			List.CopyTo(array,index); 
		}
		public adminroleuser this[int index]
		{
			get { return (adminroleuser)List[index]; }
			set { List[index]=value; }
		}

		public ICollection items
		{
			get
			{
				return List;
			}
		}
		
		/// <summary>
		/// Null arguments become empty strings, and single quotes are doubled before they are
		/// placed in quoted literals. Results are sorted by role name.
		/// </summary>
		public int getrolesbyuser(string str_user_group_id,string str_usertype,out DataSet obj_dataset)
		{
			obj_dataset=null;
			string str_sql="";
			int int_retval=-1;
			
			try
			{
				str_sql="select portal_admin_roles.role_name,portal_admin_roles.role_id"+
					" from "+this.obj_db.datadb+"portal_admin_role_user portal_admin_role_user  "+
					this.obj_db.nolock+" inner join "+this.obj_db.defaultdb+"portal_admin_roles portal_admin_roles "+this.obj_db.nolock+
					" on portal_admin_role_user.role_user_group_id='"+(str_user_group_id??"").Replace("'","''")+"' and"+
					" portal_admin_role_user.tenant_id='"+this.obj_db.tenantid+"' and "+
					"portal_admin_role_user.role_user_type='"+(str_usertype??"").Replace("'","''")+"' and "+
					"portal_admin_role_user.role_id=portal_admin_roles.role_id "+
					" order by role_name";
				int_retval=obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(Exception e)
			{
				this.obj_db.logerror(e,"Fendetec.Tenant.adminuserrolelist.getrolesbyuser",str_sql);
			}
			return int_retval;
		}

		public int getuserbyrole(string str_roleid,out DataSet obj_dataset)
		{
			obj_dataset=null;
			string str_sql="";
			int int_retval=-1;
			
			try
			{
				// Parsing first means only a number reaches the SQL. A null or non-numeric id
				// throws and is logged with empty SQL, because str_sql is still empty at that
				// point.
				int int_roleid=int.Parse(str_roleid);

				// The group half aliases group_name as user_firstname and adds a null last name,
				// so both halves have four matching columns. The closing order by applies to the
				// whole union, using the column names of the first select.
				str_sql="select portal_admin_role_user.role_user_group_id,portal_admin_role_user.role_user_type,"+
						"portal_user.user_firstname,portal_user.user_lastname "+
						"from "+this.obj_db.datadb+"portal_admin_role_user  portal_admin_role_user "+
						this.obj_db.nolock+
						" inner join "+this.obj_db.sessiondb+"portal_user portal_user "+this.obj_db.nolock+
						" on portal_admin_role_user.tenant_id='"+this.obj_db.tenantid+"' and "+
						"portal_admin_role_user.role_id="+int_roleid +" and "+
						"portal_admin_role_user.role_user_type='u' and "+
						"portal_admin_role_user.role_user_group_id=portal_user.user_kid and "+
						"portal_admin_role_user.tenant_id=portal_user.tenant_id "+
						" union all  "+
						"select portal_admin_role_user.role_user_group_id,portal_admin_role_user.role_user_type,"+
						"portal_admin_ab_group.group_name  user_firstname, null  lastname "+
						"from "+this.obj_db.datadb+"portal_admin_role_user  portal_admin_role_user "+
						this.obj_db.nolock+
						" inner join "+this.obj_db.datadb+"portal_admin_ab_group  portal_admin_ab_group "+this.obj_db.nolock+
						" on portal_admin_role_user.tenant_id='"+this.obj_db.tenantid+"' and "+
						"portal_admin_role_user.role_id="+int_roleid +" and "+
						"portal_admin_role_user.role_user_type='g' and "+
						"portal_admin_role_user.role_user_group_id=portal_admin_ab_group.group_id and "+
						"portal_admin_role_user.tenant_id=portal_admin_ab_group.tenant_id "+
						"order by role_user_type,user_lastname ";

				int_retval=obj_db.GetDataSet(str_sql,out obj_dataset);


			}
			catch(Exception e)
			{
				this.obj_db.logerror(e,"Fendetec.Tenant.adminuserrolelist.getuserbyrole",str_sql);
			}
			return int_retval;
		}

		/// <summary>
		/// Removes items from last to first, so each index stays valid as the list shrinks.
		/// </summary>
		private void disposechilds()
		{
			if(List.Count>0)
			{
				for(int int_counter=List.Count-1;int_counter>=0;int_counter--)
				{
					List.Remove(List[int_counter]);
				}
			}
		}

		#region To dispose class level resource variables
		// this bool flag is for making sure that the object is disposed only once
		private bool IsDisposed = false;
		// Do the actual object dispose (for internal use only)
		protected virtual void Dispose(bool disposedStatus)
		{
			// Work happens only when disposedStatus is true; the finalizer call leaves the object
			// as it was.
			if (!this.IsDisposed)
			{
				if (disposedStatus)
				{
					if(this.obj_dataset!=null)
					{
						this.obj_dataset.Dispose();
					}
					this.obj_dataset=null;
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
		~adminroleuserlist()
		{
			this.Dispose(false);
		}
		#endregion
	}
}
