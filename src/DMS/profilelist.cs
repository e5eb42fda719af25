/*
 * A typed list of profile objects filled from kb_formprocess. getallitems with a search string
 * runs the query overload, then wraps each row in a new profile that shares this list's db and
 * user and keeps its own one-row copy through datarow. The query overload borrows a temporary
 * profile only for its selectedcolumn list, so both classes read columns in the same order. db
 * must be set before getallitems, and loggedinuser too if the profiles will later add or generate
 * ids.
 */
using System;
using System.Data;
using System.Collections;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.DMS
{
	#region Profile List
	public class profilelist: CollectionBase,IDisposable
	{
		#region Private members declartion
		private karomidb obj_db;
		private user obj_user;		
		private bool IsDisposed;
		#endregion

		#region Properties

		#region Database
		public karomidb db
		{
			get
			{
				return obj_db;
			}
			set
			{
				obj_db = value;
			}
		}
		#endregion

		#region Loggedinuser
		public user loggedinuser
		{
			get
			{
				return obj_user;
			}
			set
			{
				obj_user = value;
			}
		}
		#endregion
		
		#endregion

		#region Constructor
		public profilelist()
		{
		}
		#endregion

		#region List Methods

		#region Add Profile
		public int Add(profile item)
		{
			return List.Add(item) ;
		}
		#endregion

		#region Remove profile
		public void Remove(profile item)
		{
			List.Remove(item);
		}	
		#endregion

		#region Checks if contains the profile
		public bool Contains(profile item)
		{
			return List.Contains(item);
		}
		#endregion

		#region Indexof
		public int IndexOf(profile item)
		{
			return List.IndexOf(item);
		}
		#endregion

		#region Copyto
		public void CopyTo(profile[] array,int index)
		{
			List.CopyTo(array,index);
		}
		#endregion

		#region Indexer
		public profile this[int index]
		{
			get
			{
				return (profile)List[index];
			}
			set
			{
				List[index] = value;
			}
		}
		#endregion

		#region items
		public System.Collections.ICollection items
		{
			get
			{
				return List;
			}
		}
		#endregion

		#endregion		

		#region getallitems

		#region Get all searched items
		/// <summary>
		/// Appends to whatever the list already holds, so calling it twice without clearing gives
		/// duplicate profiles. The search DataSet is disposed once the rows are copied, which is
		/// why each profile takes its own copy.
		/// </summary>
		public int getallitems(string str_search)
		{
			int int_returncode=-1;
			DataSet obj_folderSet=null;
			int_returncode=getallitems(str_search,out obj_folderSet);
			if(obj_folderSet.Tables[0].Rows.Count>0)
			{
				for(int i=0;i<obj_folderSet.Tables[0].Rows.Count;i++)
				{
					DataRow row = obj_folderSet.Tables[0].Rows[i];
					profile	 obj_folder = new profile();
					obj_folder.db = obj_db ;
					obj_folder.loggedinuser = obj_user ;										
					obj_folder.datarow(ref obj_folderSet,ref row);													
					Add(obj_folder);						
					obj_folder=null;
					row=null;
				}
			}
			if(obj_folderSet!=null)
			{
				obj_folderSet.Dispose();
			}
			obj_folderSet=null;
			return int_returncode;
		}
		#endregion

		#region Get Folders
		/// <summary>
		/// An empty search lists all profiles; otherwise names containing the text match, with
		/// quotes doubled. Results are ordered by profile_name. Unlike the profile methods, an
		/// exception here is logged and then rethrown rather than turned into -1.
		/// </summary>
		public int getallitems(string str_search,out DataSet obj_dataset)
		{
			string str_sql="";
			string str_filter="";			
			int int_returncode=-1;
									
			try
			{				
				if(str_search != "")
				{				
					str_filter=" where ( profile_name like N'%" + str_search.Replace("'","''") + "%')";				
				}
				profile obj_profile=new profile();
				obj_profile.db=obj_db ;
				str_sql=" select " + obj_profile.selectedcolumn + " from " + obj_db.configdb + "kb_formprocess kb_formprocess " + obj_db.nolock;				
				if(str_filter!="")
				{
					str_sql+= str_filter;
				}
				str_sql+=" order by kb_formprocess.profile_name asc  ";			
				obj_profile.Dispose();
				obj_profile=null;
				int_returncode=obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.DMS.profilelist.getallitems",str_sql);				
				throw;															  
			}
			return int_returncode;
		}
		#endregion

		#endregion

		#region IDisposable

		#region Dispose Child Profiles
		/// <summary>
		/// Removes entries from the last index down to 0, so each removal leaves the remaining
		/// indexes valid. The profiles themselves are not disposed here.
		/// </summary>
		private void disposechilds()
		{
			if(List.Count>0)
			{
				for(int i=List.Count-1;i>=0;i--)
				{
					List.Remove(List[i]);
				}
			}
		}
		#endregion

		#region Dispose
		protected virtual void Dispose(bool disposedStatus)
		{
			if (!this.IsDisposed)
			{
				if(disposedStatus == true)
				{
					disposechilds();
					obj_user = null;
					obj_db = null;
					IsDisposed = true;
				}
			}
		}
		#endregion

		#region Dispose
		public void Dispose() 
		{
			disposechilds();
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		#endregion

		#region Destructor
		~profilelist()
		{
			Dispose( false );
		}
		#endregion

		#endregion
	}
	#endregion
}
