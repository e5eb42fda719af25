using System;
using System.Data;
using System.Collections;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Application
{
	/// <summary>
	/// This class will represent the list of application archivals in the system. 
	/// </summary>
	public class clientarchivallist : CollectionBase,IDisposable
	{
        /// <summary>
        /// Collection of the archival jobs that are due, one clientarchival per row. Each item
        /// shares this list's db and user.
        /// </summary>
        private karomidb obj_db;
		private user obj_user;
		private bool IsDisposed;

        /// <summary>
		/// Constructor
		/// </summary>
		public clientarchivallist():base()
        {
		}

		/// <summary>
		/// the db 
		/// </summary>
		public karomidb db 
		{
			get {return obj_db;}
			set {obj_db = value;}
		}

		/// <summary>
		/// the logged in user
		/// </summary>
		public user loggedinuser 
		{
			get {return obj_user;}
			set {obj_user = value;}
		}

		/// <summary>
		/// Adds a new clientarchival  to the list.
		/// </summary>
		/// <param name="item">the clientarchival  to be added</param>
		/// <returns>returns the index of the newly added item in the collection.</returns>
		public int Add(clientarchival item) 
		{
			return List.Add(item);
		}

		/// <summary>
		/// Removes an clientarchival  from the list.
		/// </summary>
		/// <param name="item">the clientarchival  to be removed</param>
		public void Remove(clientarchival item) 
		{
			List.Remove(item);
		}

		/// <summary>
		/// connects whether the list contains the item.
		/// </summary>
		/// <param name="item">the clientarchival  to be checked for existence</param>
		/// <returns>returns true if the item exists in the list else returns false</returns>
		public bool Contains(clientarchival item) 
		{
			return List.Contains(item);
		}

		/// <summary>
		/// Returns the index of the item in the list.
		/// </summary>
		/// <param name="item">the clientarchival  whose index is to be returned.</param>
		/// <returns>returns the index of the item in the arraylist</returns>
		public int IndexOf(clientarchival item) 
		{
			return List.IndexOf(item);
		}

		/// <summary>
		/// Copies the elements of the array to the list.
		/// </summary>
		/// <param name="array">the array whose elements are to be copied.</param>
		/// <param name="index">the index of the array from which copying should begin.</param>
		public void CopyTo(clientarchival[] array, int index) 
		{
			List.CopyTo(array,index);
		}

		/// <summary>
		/// gets an item in the list based on its index.
		/// </summary>
		public clientarchival this[int index] 
		{
			get 
			{
				return (clientarchival) List[index];
			}

			set
			{
				List[index] = value;
			}
		}

		/// <summary>
		/// ICollection implementation
		/// </summary>
		public ICollection items 
		{
			get {return List;}
		}

		private string selectedcolumns 
		{
			get 
			{
				// A throwaway instance supplies the column list, so this query yields columns in
				// the order the clientarchival getters read by position.
				string str_retval = "";
				clientarchival obj_clientarchival = new clientarchival();
				str_retval = obj_clientarchival.selectedcolumn;
				obj_clientarchival.Dispose();
				return str_retval;
			}
		}

		/// <summary>
		/// gets all the clientarchivals from the customer database and adds the clientarchival objects to the list
		/// </summary>
		/// <returns>returns 0 if the execution is successful and returns an error code if the execution fails</returns>
		public int getitems()
		{
			DataSet obj_ds=null;
			DataRow obj_newrow;
			clientarchival obj_clientarchival=null;
			int int_retval =-1;
			try
			{
				int_retval = getitems(out obj_ds);
				// A failed query returns its code at once, and nothing is added.
				if (int_retval!=0) 
				{
					return int_retval;
				}
				if (obj_ds!=null) 
				{
					if (obj_ds.Tables[0].Rows.Count>0) 
					{
						for (int i=0;i<obj_ds.Tables[0].Rows.Count;i++) 
						{
							obj_clientarchival=new clientarchival();
							obj_newrow=obj_ds.Tables[0].Rows[i];
							obj_clientarchival.db = obj_db;
							obj_clientarchival.loggedinuser=obj_user;
							// Each item copies its row into its own one-row dataset, so obj_ds can
							// be disposed below without affecting the items.
							obj_clientarchival.datarow(ref obj_ds,ref obj_newrow);
							Add(obj_clientarchival);
							obj_clientarchival=null;
							obj_newrow=null;
						}
					}
					obj_ds.Dispose();
				}
				obj_ds=null;
				return int_retval;
			}
			catch (Exception e) 
			{
				obj_db.logerror(e,"Fendetec.Application.clientarchivallist.getitems","");
				int_retval=-1;
			}
			return int_retval;
		}

		
		/// <summary>
		/// gets all the client archivals from the customer database
		/// </summary>
		/// <param name="obj_ds">the dataset with the data</param>
		/// <returns>returns 0 if the execution is successful and returns an error code if the execution fails</returns>
		public int getitems(out DataSet obj_ds)
		{
			obj_ds=null;
			string str_sql="";
			int int_retval =-1;
			try
			{
				// A job is due when next_schedule is null (never run) or at or before the database
				// server's current time. In an inner join, the condition in ON filters the same as
				// a WHERE would.
				str_sql = "Select " + selectedcolumns + " from " + obj_db.configdb + "appl_archival_master appl_archival_master " + obj_db.nolock + " "+
                    " inner join "  + obj_db.sessiondb + "portal_user portal_user "+ 
                    obj_db.nolock + " on appl_archival_master.created_by=portal_user.user_kid and (next_schedule is null or next_schedule<=getdate())";
				int_retval = obj_db.GetDataSet(str_sql,out obj_ds);
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Application.clientarchivallist.getitems)",str_sql);
			}			
			return int_retval;
		}

		/// <summary>
		/// Disposes the object
		/// </summary>
		public void Dispose() 
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		private void disposechilds()
		{
			if (List.Count>0) 
			{
				// Walks from the last index down so that each removal leaves the indexes still to
				// visit in place. Items are removed, not disposed.
				for (int i=List.Count-1;i>=0;i--) 
				{
					List.Remove(List[i]);
				}
			}
		}

		/// <summary>
		/// manage the dispose status of the object
		/// </summary>
		/// <param name="disposedStatus">tells whether the object is already disposed</param>
		protected virtual void Dispose(bool disposedStatus) 
		{
			if (!IsDisposed) 
			{
				if (disposedStatus) 
				{
					// db and user belong to the caller and are only released.
					disposechilds();
					obj_user=null;
					obj_db=null;
					IsDisposed=true;
				}
			}
		}

		/// <summary>
		/// destructor
		/// </summary>
		~clientarchivallist() 
		{
			Dispose(false);
		}
	}
}
