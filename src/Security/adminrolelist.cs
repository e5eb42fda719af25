/*
 * Typed CollectionBase of adminrole objects loaded for the logged-in user. getitems() calls
 * getitems(out) to run the query, builds one adminrole per result row, each holding its own
 * single-row copy, and then disposes the shared dataset. The query depends on
 * loggedinuser.checkrole("0"). When it is true, every role assigned to the tenant is returned.
 * Otherwise only roles granted to the user directly or through groups are returned. Both db and
 * loggedinuser must be set before getitems. Dispose empties the list and drops both references.
 */
using System;
using System.Collections;
using System.Data;
using Fendetec.Util;
namespace Fendetec.Security
{
	public class adminrolelist: CollectionBase,IDisposable
	{
		private karomidb obj_db;
		private user obj_user;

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

		public int Add(adminrole item)
		{
			return List.Add(item); 
		}
		public void Remove(adminrole item)
		{
			List.Remove(item); 
		}
		public bool Contains(adminrole item)
		{
			return List.Contains(item); 
		}
		public int IndexOf(adminrole item)
		{
			return List.IndexOf(item); 
		}
		public void CopyTo(adminrole[] array,int index)
		{
			List.CopyTo(array,index); 
		}

		public adminrole this[int index]
		{
			get { return (adminrole)List[index]; }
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
		/// Returns 0 on success, the query's nonzero code unchanged, or -1 after a logged
		/// exception. Existing items are kept, so a second call appends another copy of each role.
		/// </summary>
		public int getitems()
		{
			DataSet obj_dataset=null;
			DataRow obj_datarow=null;
			adminrole obj_child=null;
			int int_retval= -1;
			try
			{
				int_retval=getitems(out obj_dataset);
				// The early return still runs the finally block, which disposes any dataset that
				// was returned.
				if(int_retval!=0)
				{
					return int_retval;
				}
				if(obj_dataset!=null)
				{
					if(obj_dataset.Tables[0].Rows.Count>0)
					{
						for(int int_counter=0;int_counter<obj_dataset.Tables[0].Rows.Count;int_counter++)
						{
							obj_datarow=obj_dataset.Tables[0].Rows[int_counter];
							obj_child=new adminrole();
							obj_child.db=obj_db;
							// Each child gets a clone of its row, so it stays readable after the
							// shared dataset is disposed below.
							obj_child.datarow(ref obj_dataset,ref obj_datarow);
							this.Add(obj_child);
							obj_child=null;
							obj_datarow=null;
						}
					}

					obj_dataset.Dispose();
				}
				// Nulling after Dispose stops the finally block from disposing the same dataset
				// twice.
				obj_dataset=null;
				
			}
			catch(Exception e)
			{
				this.obj_db.logerror(e,"Fendetec.Security.adminrolelist.getitems","");
			}
			finally
			{

                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
				obj_child=null;
				
			}
			
			return int_retval;
		}
		public int getitems(out DataSet obj_dataset)
		{
			obj_dataset=null;
			string str_sql="";
			string str_selectedcolumns="";
			int int_retval=-1;
			try
			{
				

				// The temporary adminrole is used only to read its column list, so both branches
				// return columns in the order the child getters index.
				adminrole obj_child =new adminrole();
				obj_child.db=this.obj_db;
				str_selectedcolumns=obj_child.selectedcolumns;
				obj_child.Dispose();
				
				// Roles 0 and 51 are excluded in both branches. This branch takes the tenant's
				// roles ordered by the tenant's order_id, then by name.
				if(this.obj_user.checkrole("0"))
				{
					str_sql="select "+str_selectedcolumns+" from "+this.obj_db.datadb+"portal_admin_tenant_roles "+
						"portal_admin_tenant_roles "+this.obj_db.nolock+" inner join "+
						this.obj_db.defaultdb+"portal_admin_roles portal_admin_roles "+this.obj_db.nolock+" "+
						"on portal_admin_tenant_roles.tenant_id='"+this.obj_db.tenantid+"' and "+
						"portal_admin_tenant_roles.role_id=portal_admin_roles.role_id  and "+
						"portal_admin_roles.role_id<>0 and portal_admin_roles.role_id<>51"+
				                                  " order by portal_admin_tenant_roles.order_id,portal_admin_roles.role_name";
				}
				else
				{
					// The inner union all collects role ids granted to the user directly (type
					// 'u') and through groups (type 'g'). A group counts when group_global=1 or
					// when the user is a member of it. distinct collapses a role reached several
					// ways into one row, because its other columns come from the same role row.
					str_sql="select distinct(a.role_id),"+
						"portal_admin_roles.role_name,"+
						"portal_admin_roles.image_path,"+
						"portal_admin_roles.tag_desc,"+
						"portal_admin_roles.tag_name,"+
						"portal_admin_roles.role_url,"+
						"portal_admin_roles.istag from ("+
						"select role_id from "+
						this.obj_db.datadb + "portal_admin_role_user "+
						"portal_admin_role_user "+this.obj_db.nolock+" "+
						"where portal_admin_role_user.tenant_id='"+this.obj_db.tenantid+"' and "+
						"portal_admin_role_user.role_user_type='u' and "+
						"portal_admin_role_user.role_user_group_id='"+
						quotevalue(this.obj_user.user_kid)+"' "+
						"union all "+
						"select role_id from "+
						this.obj_db.datadb+"portal_admin_role_user "+
						"portal_admin_role_user,"+
						this.obj_db.datadb+"portal_admin_ab_group "+
						"portal_admin_ab_group,"+
						this.obj_db.datadb+"portal_admin_ab_user "+
						"portal_admin_ab_user "+this.obj_db.nolock+" "+
						"where portal_admin_role_user.tenant_id='"+
						this.obj_db.tenantid+"' and "+
						"portal_admin_role_user.tenant_id=portal_admin_ab_group.tenant_id and "+
						"portal_admin_role_user.role_user_type='g' and "+
						"portal_admin_role_user.role_user_group_id=portal_admin_ab_group.group_id "+
						"and "+
						"(portal_admin_ab_group.group_global=1 or (portal_admin_ab_group.group_id=portal_admin_ab_user.group_id and "+
						"portal_admin_ab_user.user_kid='"+
						quotevalue(this.obj_user.user_kid)+"' and "+
						"portal_admin_ab_user.tenant_id=portal_admin_ab_group.tenant_id))"+
						") a "+
						"inner join "+this.obj_db.datadb + "portal_admin_tenant_roles "+
						"portal_admin_tenant_roles "+this.obj_db.nolock+" on "+
						"a.role_id=portal_admin_tenant_roles.role_id and portal_admin_tenant_roles.role_id<>0  and "+
						"portal_admin_tenant_roles.role_id<>51 and "+
						"portal_admin_tenant_roles.tenant_id='"+
						this.obj_db.tenantid+"' "+
						"inner join "+
						this.obj_db.defaultdb+"portal_admin_roles on portal_admin_tenant_roles.role_id=portal_admin_roles.role_id"+
						" order by portal_admin_roles.role_name";

				}
				int_retval=obj_db.GetDataSet(str_sql,out obj_dataset);

				
			}
			catch(Exception e)
			{
				this.obj_db.logerror(e,"Fendetec.Security.adminrolelist.getitems",str_sql);
			}
			return int_retval;
		}



		/// <summary>
		/// Null becomes an empty string, and each single quote is doubled; for example O'Neil
		/// becomes O''Neil, so the value stays inside its quoted SQL literal.
		/// </summary>
		private static string quotevalue(object obj_value)
		{
			return (Convert.ToString(obj_value)??"").Replace("'","''");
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
					// Here do the dispose of local objects
					disposechilds();
					this.obj_user=null;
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
		~adminrolelist()
		{
			this.Dispose(false);
		}
		#endregion
	}
}
