using System;
using System.Collections;
using System.Data;
using Fendetec.Util;

using Fendetec.Security;

namespace Fendetec.DMS{
	/// <summary>
	/// The class for holding a collection of viewer objects
	/// </summary>
	public class viewerslist : CollectionBase,IDisposable {

		/// <summary>
		/// getitems copies these two references into every viewer it creates, so set them before
		/// calling it.
		/// </summary>
		private karomidb obj_db;
		private user obj_user;

		/// <summary>
		/// Provides the property interface to Fendetec.Util.karomidb object
		/// </summary>
		public karomidb db
		{
			get{ return obj_db;}
			set{ obj_db=value;}
		}

		/// <summary>
		/// Provides the property interface to Fendetec.Security.user object
		/// </summary>
		public user loggedinuser
		{
			get{ return obj_user;}
			set{ obj_user=value;}
		}
		
		/// <summary>
		/// Adds a viewer object to the collection
		/// </summary>
		/// <param name="item">The viewer object to be added to the collection</param>
		/// <returns>The index of the item added</returns>
		public int Add(viewers item) {
			return List.Add(item);
		}
		
		/// <summary>
		/// Removes a viewer object from the collection
		/// </summary>
		/// <param name="item">viewer object to be removed from the collection</param>
		public void  Remove(viewers item) {
			List.Remove(item);
		}

		/// <summary>
		/// Returns true if the viewer object exists in the collection
		/// </summary>
		/// <param name="item">viewer object to be checked for existence</param>
		/// <returns>true if the viewer object exists in the collection</returns>
		public bool  Contains(viewers item) {
			return List.Contains(item);
		}

		/// <summary>
		/// Searches for a viewer object and returns its index
		/// </summary>
		/// <param name="item">viewer object to be searched for</param>
		/// <returns>index of the viewer in the collection</returns>
		public int  IndexOf(viewers item) {
			return List.IndexOf(item);
		}

		/// <summary>
		/// Copies the collection to an array of viewer objects
		/// </summary>
		/// <param name="array">viewer array to which the collection objects are to be copied to</param>
		/// <param name="index">The starting index for the collection item</param>
		public void CopyTo(viewers[] array,int index) {
			// The array must have room for Count items starting at index.
			List.CopyTo((Array)array,index);
		}

		/// <summary>
		/// Indexer method for the collection
		/// </summary>
		public viewers this[int index] {
			get { return (viewers) List[index]; }
			set { List[index] = value; }
		}
		
		/// <summary>
		/// returns viewer objects in the collection as a Collection
		/// </summary>
		public ICollection items {
			// This is the collection itself, not a copy. Changes made through it affect this list.
			get { return List; }
		}
		
		/// <summary>
		/// Populates the collection with all the viewers in the database
		/// </summary>
		/// <returns>Retrun value of the function</returns>
		public int getitems() {
			DataSet obj_dataset=null;
			DataRow obj_row;
			viewers obj_viewer;
			int ret_val=-1;

			try {
				// A failed query leaves obj_dataset null. The row access below then throws, and
				// the catch reports -1.
				ret_val=getitems(out obj_dataset);
				if(obj_dataset.Tables[0].Rows.Count >0)  {
					for(int i=0; i<obj_dataset.Tables[0].Rows.Count;i++) {
						obj_viewer = new viewers();
						obj_row = obj_dataset.Tables[0].Rows[i];
						obj_viewer.db = obj_db;
						obj_viewer.loggedinuser = obj_user;
						// Each viewer gets its own row copy, so it survives the DataSet being
						// disposed in finally. Rows are appended to existing items, so a second
						// call adds them again.
						obj_viewer.datarow(ref obj_dataset,ref obj_row);
						this.Add(obj_viewer);
						
						obj_row=null;
						obj_viewer=null;
					}
				}
				// Finishing the loop reports 0, including when the table is empty.
				ret_val=0;
			}
			catch(Exception obj_exception) {
				obj_db.logerror(obj_exception,"Fendetec.DMS.viewerslist.getitems","");
				ret_val=-1;
			}
			finally {
				if(obj_dataset!=null)
					obj_dataset.Dispose();
				obj_dataset=null;
				obj_viewer=null;
			}
			return ret_val;
		}
		
		/// <summary>
		/// Returns a DataSet containing the viewer records in the database
		/// </summary>
		/// <param name="obj_dataset">By-ref DataSet which is populated on function return</param>
		/// <returns>Retrun value of the function</returns>
		public int getitems(out DataSet obj_dataset) {
			string str_sql="";
			int ret_val=-1;
			obj_dataset=null;
			try {
				// A throwaway viewer supplies selectedcolumns, so the column order matches what
				// the viewer properties read by position.
				viewers obj_viewers=new viewers();
				obj_viewers.db=obj_db;
				
				// Sorted by viewer name, so getitems() fills the collection in that order.
				str_sql="Select "+ obj_viewers.selectedcolumns+" from "+obj_db.defaultdb+"kb_viewer "+ obj_db.nolock+" order by viewer_name";
				
				obj_viewers.Dispose();
				obj_viewers=null;

				ret_val=obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(Exception obj_exception) {
				obj_db.logerror(obj_exception,"Fendetec.DMS.viewerslist.getitems",str_sql);
				ret_val=-1;
			}
			return ret_val;
		}

		#region " Instance Disposing Tasks "

		private void disposechilds() {
			if (List.Count>0) {
				// Walking from the end keeps the remaining indexes valid while removing. Items are
				// only removed, not disposed.
				for (int i=List.Count-1;i>=0;i--) {
					List.Remove(List[i]);
				}
			}
		}
		
		private bool IsDisposed=false;
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		protected virtual void Dispose(bool disposedStatus) {
			if (!IsDisposed) {
				// Only an explicit Dispose clears the list. The finalizer path does nothing.
				if (disposedStatus) {
					disposechilds();
					obj_user=null;
					obj_db=null;
					IsDisposed=true;
				}
			}
		} 
		~viewerslist() {
			Dispose(false);
		}

		#endregion
		
	}
}
