using System;
using System.Data;
using System.Collections;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Messaging
{
	#region "clientalertschedulelist"
	/// <summary>
	/// Holds the schedules that are due to run, each one carrying its own single-row copy of the
	/// data.
	/// </summary>
	public class clientalertschedulelist : CollectionBase , IDisposable
	{
		private karomidb obj_db;																						//Database Object
		private user obj_user;																							//Logged in user
		private bool IsDisposed; 																						//Flag: Has Dispose already been called?
		public clientalertschedulelist()
		{
			
		}
		#region "PUBLIC PROPERTIES"
		#region Database - db
		/// <summary>
		/// Database Object 
		/// </summary>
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
		#endregion
		#region Logged-in user - loggedinuser
		/// <summary>
		/// Logged-in user 
		/// </summary>
		public user loggedinuser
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
		#endregion
		#region "COLLECTION METHODS"

		public int Add(clientalertschedule item)
		{
			return	this.List.Add(item);
		}
		
		public void Remove(clientalertschedule item)
		{
			this.List.Remove(item);
		}

		public bool Contains(clientalertschedule item)
		{
			return	this.List.Contains(item);
		}
		public int IndexOf(clientalertschedule item)
		{
			return	this.List.IndexOf(item);
		}

		public void CopyTo(clientalertschedule[] array, int index)
		{
			this.List.CopyTo(array, index);
		}

		public clientalertschedule this[int index] 
		{	
			get 
			{
				return (clientalertschedule) this.List[index];
			}
			set 
			{
				this.List[index] = value;
			}
		}

		public System.Collections.ICollection items
		{
			get 
			{
				return List;
			}
			
		}
		#endregion
		#region "PROPERTIES"
		#region selectedcolumns
		/// <summary>
		/// Selected Columns 
		/// </summary>
		private string  selectedcolumns
		{
			// Reuses the item's column list so the rows loaded here match the ordinals that
			// clientalertschedule's getters read.
			get 
			{
				string str_sql="";
				clientalertschedule  obj_item=new clientalertschedule ();
				str_sql=obj_item.selectedcolumns;
				obj_item.Dispose ();
				return str_sql;
			}
		}
		#endregion
		#endregion
		#region "PUBLIC METHODS"
		#region getitems
		/// <summary>
		/// Gets Items in the list 
		/// </summary>
		public int getitems()
		{
			DataSet obj_items=null; DataRow obj_row; clientalertschedule obj_schedule=null; int int_return=-1; 
			try
			{
				int_return=this.getitems(out obj_items);
				// On a failed query the list is left unchanged and the error code is returned.
				if(int_return!=0){return int_return;}
					
				if(obj_items!=null)
				{
					if(obj_items.Tables[0].Rows.Count>0)
					{
						for(int i=0;i<obj_items.Tables[0].Rows.Count;i++)
						{
							obj_schedule=new  clientalertschedule();
							obj_row=obj_items.Tables[0].Rows[i];
							
							obj_schedule.db=obj_db;
							obj_schedule.loggedinuser=obj_user;

							// Each schedule copies its row, so disposing obj_items after the loop
							// does not affect the items already added.
							obj_schedule.datarow(ref obj_items,ref obj_row); //Parent Dataset and Selected Row
							this.Add(obj_schedule);
							obj_schedule=null;obj_row=null;
						}
					}
					obj_items.Dispose();
				}
				obj_items=null;
				return int_return;
			}
			catch (Exception e)
			{
				obj_db.logerror (e, "Fendetec.Messaging.clientalertschedulelist.getitems", "");
			}
			return int_return;
		}
		#endregion
		#region getitems with dataset
		/// <summary>
		/// getitems with dataset 
		/// </summary>
		public int getitems (out DataSet obj_ds)
		{
			obj_ds=null;
			string str_sql=""; int int_return=-1;
			try
			{
				// A schedule is due when it has never run (next_schedule is null) or its next run
				// is at or before the database server's current time. Schedules without a matching
				// creator row are left out by the inner join.
				str_sql="Select " +selectedcolumns + " from "+obj_db.configdb+"portal_msg_alert_schedule portal_msg_alert_schedule "+obj_db.nolock+"  inner join "+ obj_db.sessiondb+"portal_user portal_user " + obj_db.nolock + " on portal_msg_alert_schedule.created_by=portal_user.user_kid and (next_schedule is null or next_schedule<=getdate())";
				int_return=obj_db.GetDataSet(str_sql, out obj_ds);
			}
			catch (Exception e)
			{
				obj_db.logerror (e, "Fendetec.Messaging.clientalertschedulelist.getitems)", str_sql);
			}
			return int_return;
		}

		#endregion
		#endregion
		#region "Dispose Methods"

		public void Dispose()
		{
			// Dispose of the managed and unmanaged resources
			Dispose(true);

			// Tell the garbage collector that the object doesn't require any
			// cleanup when collected since Dispose was called explicitly.
			GC.SuppressFinalize(this);
		}

		private void disposechilds()
		{
			//Remove only
			if(List.Count>0)
			{
				// Removing from the end keeps the indexes of the remaining items from shifting
				// during the loop. The items are not disposed.
				for(int i=List.Count-1;i>=0;i--)
				{
					List.Remove(List[i]);
				}
			}
		}

		protected virtual void Dispose(bool disposedStatus)
		{
			// Be sure we aren't already Disposed; this allows us to call
			// Dispose more than one time with no ill effect.
			if (! IsDisposed)
			{
				if (disposedStatus)
				{
					//Clean up managed code If explicitly called
					disposechilds();	//Cleanup all items in collection, if any
					obj_user=null;
					obj_db=null;
					IsDisposed=true;
				}
			}
		}

		// This finalizer is called when Garbage collection occurs, but only if
		// the IDisposable.Dispose method wasn't already called.
		~clientalertschedulelist()
		{
			Dispose(false);
		}		
		#endregion
	}
	#endregion
}
