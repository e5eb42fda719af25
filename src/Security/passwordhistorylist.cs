using System;
using System.Data;
using System.Collections;
using Fendetec.Util;

namespace Fendetec.Security
{
	/// <summary>
	/// Typed list of passwordhistory entries for one user. Set db before calling getitems, because
	/// the query and every error log go through it. Each loaded entry receives the same db
	/// instance.
	/// </summary>
	public class passwordhistorylist :  CollectionBase, IDisposable
	{
        karomidb obj_db;
		private bool IsDisposed = false;
		#region Constructors and Destructors	
		public passwordhistorylist()
		{
		}
		#endregion

		#region Properties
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

		#region Indexers
		/// <summary>
		/// Add a new member of the collection.
		/// </summary>
		/// <param name="item">passwordhistory instance</param>
		/// <returns>position at which added</returns>
		public int Add(passwordhistory item) 
		{
			return List.Add(item);
		}
		/// <summary>
		/// Remove an existing member from the collection.
		/// </summary>
		/// <param name="item">passwordhistory instance</param>
		public void Remove(passwordhistory item) 
		{
			List.Remove(item);
		}
		/// <summary>
		/// Check if a member exists in the collection
		/// </summary>
		/// <param name="item">passwordhistory instance</param>
		/// <returns>Member exists or not</returns>
		public bool Contains(passwordhistory item)
		{
			return List.Contains(item);
		}
		/// <summary>
		/// Get the index of the member in collection
		/// </summary>
		/// <param name="item">passwordhistory instance</param>
		/// <returns>Position of the object</returns>
		public int IndexOf(passwordhistory item)
		{
			return List.IndexOf(item);
		}
		/// <summary>
		/// Copy the member to another location
		/// </summary>
		/// <param name="array">Destination array</param>
		/// <param name="index">Destination index</param>
		public void CopyTo(passwordhistory[] array, int index)
		{
			List.CopyTo(array, index);
		}
		/// <summary>
		/// Gets or sets an object from the collection at the index position
		/// </summary>
		public passwordhistory this[int index] {
			get { return (passwordhistory)List[index]; } 
			set { List[index] = value; }
		}
		/// <summary>
		/// Gets the passwordhistory list
		/// </summary>
		public ICollection items {
            // This is the collection itself, not a copy, so changes made through it show up here.
            get { return (ICollection)List; }
		}
		#endregion
		
		#region get passwordhistory list
		/// <summary>
		/// Method to get the list of passwordhistory objects
		/// </summary>
		/// <param name="str_userkid">Filter</param>
		/// <returns>Returns 0 on success. Non-zero on failure</returns>
		public int getitems(string str_userkid)
		{
			// Rows are appended to whatever the list already holds, so a second call for the same
			// user adds them again. If a row fails to load after the query returned 0, the error
			// is logged and 0 is still returned along with the entries added so far.
			DataSet obj_ds=null;
			passwordhistory obj_passwordhistory=null;
			DataRow obj_row=null;
            int i_return = -1;

            try
            {
                i_return = getitems(str_userkid, out obj_ds);

                if (i_return != 0)
                {
                    return i_return;
                }

                if (obj_ds != null)
				{
					//Check if the rows exist
					if(obj_ds.Tables[0].Rows.Count > 0) //Check if rows exist
					{
						//Loop throught the rows and get the data
						for(int i=0;i<obj_ds.Tables[0].Rows.Count;i++)
						{
							obj_row = obj_ds.Tables[0].Rows[i];

							obj_passwordhistory = new passwordhistory();
                            obj_passwordhistory.db=obj_db;
							//load the data
							obj_passwordhistory.datarow(ref obj_ds, ref obj_row);

							Add(obj_passwordhistory);
							obj_passwordhistory=null;
							obj_row=null;
						}
					}
					obj_ds.Dispose();
				}
				// Nulling here keeps the finally block from disposing the set a second time. The
				// finally block only acts when an exception skipped this point.
				obj_ds=null;
			}
			catch(Exception nanahle)
			{
				obj_db.logerror(nanahle,"Fendetec.Security.passwordhistorylist.getitems","");
			}
			finally
			{
				if(obj_ds!=null)
				{
					obj_ds.Dispose();
				}
				obj_ds=null;
			}
			return  i_return;
		}//eof get method
		#endregion

		#region get passwordhistory dataset
		/// <summary>
		/// Method to get the list of passwordhistory objects
		/// </summary>
		/// <param name="str_userkid">Filter</param>
		/// <returns>Returns 0 on success. Non-zero on failure</returns>
		public int getitems(string str_userkid, out DataSet obj_ds)
		{
			string sqlstr="";
			int i_return=-1;
			obj_ds=null;
			try
			{
				// Prepare the SQL String
				sqlstr="select " + selectedcolumns
					+  " from " + obj_db.sessiondb + "portal_passhistory " + obj_db.nolock 
					+ "where user_kid='" + str_userkid.Replace("'", "''")
					+ "'";
                
				i_return=obj_db.GetDataSet(sqlstr,out obj_ds);
			}
			catch(Exception nanahle)
			{
				obj_db.logerror(nanahle,"Fendetec.Security.passwordhistorylist.getitems",sqlstr);
			}
			return  i_return;
		}//eof get method
		#endregion


		#region Selected Columns
		/// <summary>
		/// Gets the Selected columns
		/// </summary>
		private string selectedcolumns
		{
			get
			{
				string str_columns="";
				// A throwaway passwordhistory supplies the column list, so this query selects
				// exactly the columns its datarow reads.
				passwordhistory obj_passwordhistory=new passwordhistory();
				str_columns=obj_passwordhistory.selectedcolumns;
				obj_passwordhistory.Dispose();
				return str_columns;
			}
		}//eof selectedcolumns
		#endregion

		#region "Dispose section"
		/// <summary>
		/// Dispose objects
		/// </summary>
		public void Dispose() 
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}//eof Dispose
	
		/// <summary>
		/// Protected method to dispose objects
		/// </summary>
		/// <param name="disposedStatus">If disposed already</param>
		protected virtual void Dispose(bool disposedStatus) 
		{
			// Only an explicit Dispose clears the list and drops the db reference; the finalizer
			// path does nothing. IsDisposed is set only in that branch, so repeated Dispose calls
			// are no-ops.
			if (!IsDisposed) 
			{
				if (disposedStatus) 
				{
					// Dispose the managed objects 
					disposechilds();
					obj_db=null;
					IsDisposed=true;

				}
			}
		}//eof Dispose

		/// <summary>
		/// Method to dispose the child objects
		/// </summary>
        private void disposechilds()
        {
            if (this.List.Count > 0)
            {
                // Removing from the end keeps each remaining index valid while the list shrinks.
                for (int i = (List.Count - 1); i >= 0; i--)
                {
                    List.Remove(List[i]);
                }
            }

        }//eof disposechilds
		#endregion
        #region "Destructor Section"
		/// <summary>
		/// Destructor
		/// </summary>
		~passwordhistorylist()
		{
			Dispose(false);
		} //eof Destructor
		#endregion
	}
}
//eof pclass
