/*
 * A typed list of designate objects over CollectionBase, filled from a single query of schedules.
 * The query overload builds the SQL, restricting both joined tables to the db tenant, limiting
 * non-admin users to their own schedules and optionally filtering by definition name. The other
 * overload turns each result row into a designate that shares this list's db and user and owns a
 * single-row copy of its data. db and loggedinuser must be set before getitems, and Dispose
 * empties the list without disposing the items.
 */
using System;
using System.Collections;
using System.Data;

namespace Fendetec.Workflow
{
	public class designatelist : CollectionBase, IDisposable
	{
		#region Variables
		Fendetec.Util.karomidb obj_db;
		Fendetec.Security.user obj_user;
		bool IsDisposed;
		#endregion

		#region Properties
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
		#endregion

		#region Methods
		public designatelist()
		{

		}

		public int Add(designate item)
		{
			return(List.Add(item));
		}

		public void  Remove(designate item)
		{
			List.Remove(item);
		}

		public bool  Contains(designate item)
		{
			return(List.Contains(item));
		}

		public int IndexOf(designate item)
		{
			return(List.IndexOf(item));
		}

		public void CopyTo(designate[] array, int index)
		{
			List.CopyTo(array, index);
		}

		public designate this[int index] 
		{
			get
			{
				return (designate)(List[index]);
			}

			set
			{
				List[index]=value;
			}
		}

		public ICollection items
		{
			get
			{
				return this.List;
			}
		}

		/// <summary>
		/// Appends to whatever is already in the list and never clears it; no rows means nothing is
		/// added and 0 is returned. Because datarow gives each item its own copy, the shared
		/// DataSet can be disposed once the loop ends.
		/// </summary>
		public int getitems(string str_search) 
		{
			DataSet obj_dataset=null;
			int int_err=-1;
			try
			{
				int_err=getitems(str_search, out obj_dataset);
				if (int_err!=0)
				{
					return int_err;
				}

				if (obj_dataset.Tables[0].Rows.Count>0)
				{
					for(int i=0;i<obj_dataset.Tables[0].Rows.Count;i++)
					{
						designate obj_designate=new designate();
						DataRow obj_row=obj_dataset.Tables[0].Rows[i];
						obj_designate.db=obj_db;
						obj_designate.loggedinuser=obj_user;
						// The row is imported into the new item's own cloned schema, so the item
						// stays usable after obj_dataset is disposed below.
						obj_designate.datarow(ref obj_dataset, ref obj_row);
						this.Add(obj_designate);
						obj_row=null;
						obj_designate=null;
					}
				}
				if (obj_dataset!=null)
				{
					obj_dataset.Dispose();
				}
				obj_dataset=null;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.designatlist.getitems", "");
			}
			finally
			{
				if (obj_dataset!=null)
				{
					obj_dataset.Dispose();
				}
				obj_dataset=null;
			}
			return int_err;
		}

		/// <summary>
		/// A temporary designate exists only to reuse selectedcolumns, so the column order matches
		/// what the designate properties read.
		/// </summary>
		public int getitems(string str_search, out DataSet obj_dataset)
		{
			string str_sql="";
			string conditionstr="";
			int int_err=-1;
			obj_dataset=null;
			designate obj_designate=null;
			try
			{
				obj_designate=new designate();
				obj_designate.db=obj_db;
				obj_designate.loggedinuser=obj_user;

				//a workflow admin sees all schedules
				if(obj_user.isadmin != true)
				{
					// For a non-admin this user filter is added on top of the same check in the
					// join below; an admin gets no user filter at all.
					conditionstr = " where (wf_user_schedule.user_kid='"+ obj_user.user_kid.Replace("'","''") + "')";
				}
				//End of workflow admin condition

				if(str_search!="" && str_search!=null)
				{
					// Starts the WHERE clause for an admin and appends with AND otherwise; a
					// search of leave matches any definition_name containing leave, while an empty
					// or null search adds no filter.
					if(conditionstr == "")
						conditionstr = " where ( definition_name like N'%" + str_search.Replace("'","''") + "%')";
					else
						conditionstr = conditionstr + " and ( definition_name like N'%" + str_search.Replace("'","''") + "%')";
				}

				str_sql=" select " +  obj_designate.selectedcolumns + 
					" from " + obj_db.datadb + "wf_user_schedule wf_user_schedule  " + 
					" inner join " + 
					obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + 
					"  on wf_user_schedule.tenant_id='" + obj_db.tenantid + "' and portal_user.tenant_id='" + obj_db.tenantid + "' and ";

				//Workflow admin Condition
				if(obj_user.isadmin != true)
				{
					str_sql += " wf_user_schedule.user_kid = '" + obj_user.user_kid.Replace("'","''") + "' and portal_user.user_kid = wf_user_schedule.user_kid  ";

				}//if not workflowadmin
				else
				{
					str_sql += " portal_user.user_kid = wf_user_schedule.user_kid  ";
				}
				//End Workflow Admin condition

				str_sql += " inner join " + obj_db.configdb + "wf_definition wf_definition " + obj_db.nolock + 
					"on wf_definition.definition_id = wf_user_schedule.item_id";

				if(conditionstr!="")
				{
					str_sql += conditionstr;
				}

				// Results come back sorted by definition name, so the items are added in that
				// order.
				str_sql+= " order by wf_definition.definition_name ";

				int_err=obj_db.GetDataSet(str_sql, out obj_dataset);
				if (int_err!=0)
				{
					return int_err;
				}
				obj_designate.Dispose();
				obj_designate=null;

			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.designatlist.getitems", str_sql);
			}
			finally
			{
				if (obj_designate!=null)
				{
					obj_designate.Dispose();
				}
				obj_designate=null;
			}
			return int_err;
		}
		#endregion

		#region Detructor
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Walks from the last index down so that each removal leaves the lower indexes in place;
		/// the items are removed, not disposed.
		/// </summary>
		private void disposechilds()
		{
			if (List.Count>0)
			{
				if (List.Count>0)
				{
					for (int i = List.Count - 1; i >= 0; i--)
					{
						List.Remove(List[i]);
					}
				}
			}
		}

		/// <summary>
		/// Only the explicit Dispose path empties the list and clears db and user; the finalizer
		/// call does nothing.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if (!IsDisposed)
			{
				if (disposedStatus)
				{
					disposechilds();
					obj_user=null;
					obj_db=null;
					IsDisposed=true;
				}
			}
		}
		~designatelist()      
		{
			Dispose(false);
		}
		#endregion
	}
}
