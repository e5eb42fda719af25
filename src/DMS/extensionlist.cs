using System;
using System.Collections;
using System.Data;
using Fendetec.Util;

using Fendetec.Security;

namespace Fendetec.DMS {
	/// <summary>
	/// The class for holding a collection of extension objects
	/// </summary>
	public class extensionlist : CollectionBase, IDisposable {

		/// <summary>
		/// getitems copies these two references into every extension it creates, so set them before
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
		/// Adds an extension object to the collection
		/// </summary>
		/// <param name="item">The extension object to be added to the collection</param>
		/// <returns>The index of the item added</returns>
		public int Add(extension item) {
			return List.Add(item);
		}
		
		/// <summary>
		/// Removes an extension object from the collection
		/// </summary>
		/// <param name="item">extension object to be removed from the collection</param>
		public void  Remove(extension item) {
			List.Remove(item);
		}

		/// <summary>
		/// Returns true if the extension object exists in the collection
		/// </summary>
		/// <param name="item">extension object to be checked for existence</param>
		/// <returns>true if the extension object exists in the collection</returns>
		public bool  Contains(extension item) {
			return List.Contains(item);
		}

		/// <summary>
		/// Searches for a extension object and returns its index
		/// </summary>
		/// <param name="item">extension object to be searched for</param>
		/// <returns>index of the extension in the collection</returns>
		public int  IndexOf(extension item) {
			return List.IndexOf(item);
		}

		/// <summary>
		/// Copies the collection to an array of extension objects
		/// </summary>
		/// <param name="array">extension array to which the collection objects are to be copied to</param>
		/// <param name="index">The starting index for the collection item</param>
		public void CopyTo(extension[] array,int index) {
			// The array must have room for Count items starting at index.
			List.CopyTo((Array)array,index);
		}

		/// <summary>
		/// Indexer method for the collection
		/// </summary>
		public extension this[int index] {
			get { return (extension) List[index]; }
			set { List[index] = value; }
		}
		
		/// <summary>
		/// returns extension objects in the collection as a Collection
		/// </summary>
		public ICollection items {
			// This is the collection itself, not a copy. Changes made through it affect this list.
			get { return List; }
		}
		
		/// <summary>
		/// Populates the collection with all the extensions in the database
		/// </summary>
		/// <returns>Retrun value of the function</returns>
		public int getitems() {
			DataSet obj_dataset=null;
			DataRow obj_row;
			extension obj_extension;
			int ret_val=-1;

			try {
				// A failed query leaves obj_dataset null. The row access below then throws, and
				// the catch reports -1.
				ret_val=getitems(out obj_dataset);
				if(obj_dataset.Tables[0].Rows.Count >0)  {
					for(int i=0; i<obj_dataset.Tables[0].Rows.Count;i++) {
						obj_extension = new extension();
						obj_row = obj_dataset.Tables[0].Rows[i];
						obj_extension.db = obj_db;
						obj_extension.loggedinuser = obj_user;
						// Each extension gets its own copy of the row, so it survives the DataSet
						// being disposed in finally. Rows are appended to existing items, so a
						// second call adds them again.
						obj_extension.datarow(ref obj_dataset,ref obj_row);
						this.Add(obj_extension);
						
						obj_row=null;
						obj_extension=null;
					}
				}
				// Finishing the loop reports 0, including when the table is empty.
				ret_val=0;
			}
			catch(Exception obj_exception) {
				obj_db.logerror(obj_exception,"Fendetec.DMS.extensionlist.getitems","");
				ret_val=-1;
			}
			finally {
				if(obj_dataset!=null)
					obj_dataset.Dispose();
				obj_dataset=null;
				obj_extension=null;
			}
			return ret_val;
		}

		/// <summary>
		/// Returns a DataSet containing the extension records in the database
		/// </summary>
		/// <param name="obj_dataset">By-ref DataSet which is populated on function return</param>
		/// <returns>Retrun value of the function</returns>
		public int getitems(out DataSet obj_dataset) {
			string str_sql="";
			int ret_val=-1;
			obj_dataset=null;
			try {
				// A throwaway extension supplies selectedcolumns, so the column order matches what
				// the extension properties read by position.
				extension obj_ext=new extension();
				obj_ext.db=obj_db;
				
				// Sorted by extension name, so getitems() fills the collection in that order.
				str_sql="Select "+ obj_ext.selectedcolumns+" from "+obj_db.defaultdb+"kb_extensionmap "+ obj_db.nolock+" order by extension";
				
				obj_ext.Dispose();
				obj_ext=null;

				ret_val=obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(Exception obj_exception) {
				obj_db.logerror(obj_exception,"Fendetec.DMS.extensionlist.getitems",str_sql);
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
		~extensionlist() {
			Dispose(false);
		}

		#endregion

	}
}
