using System;
using System.Data;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.DMS.SqlStorage
{
	/// <summary>
	/// Fendetec.DMS.SqlStorage.sysfilelist contains a list of files and their
	/// properties
	/// </summary>
	public class sysfilelist : System.Collections.CollectionBase
	{
		/// <summary>
		/// karomidb object
		/// </summary>
		private Fendetec.Util.karomidb obj_db;

		/// <summary>
		/// user object
		/// </summary>
		private Fendetec.Security.user obj_user;

		/// <summary>
		/// whether the object is disposed
		/// </summary>
		private bool IsDisposed=false;
        /// <summary>
        /// Reads through dmsassociated, which must be set first or this throws
        /// NullReferenceException.
        /// </summary>
        public Fendetec.Global.pageconfig pageconfig
        {
            get
            {
                return obj_associated.pageconfig;
            }
        }
		/// <summary>
		/// storage type
		/// </summary>
		private int int_storagetype=0;

		/// <summary>
		/// associated  object
		/// </summary>
		private dmsassociated obj_associated;

		/// <summary>
		/// DMSassociated property
		/// </summary>
		public dmsassociated dmsassociated
		{
			get{return obj_associated;}
			set{ obj_associated=value;}
		}

		/// <summary>
		/// storagetype
		/// </summary>
		public int storagetype
		{
			get{return int_storagetype;}
			set{int_storagetype=value;}
		}

		/// <summary>
		/// storagepath
		/// </summary>
		public string storagepath
		{
			get{return str_storagepath;}
			set{str_storagepath=value;}
		}
		string str_storagepath="";

		/// <summary>
		/// Constructor
		/// </summary>
		public sysfilelist()
		{
		}

		/// <summary>
		/// karomidb
		/// </summary>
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

		/// <summary>
		/// loggedinuser
		/// </summary>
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

		/// <summary>
		/// Add an item to the collection of items
		/// </summary>
		/// <param name="item">object to be added to the list</param>
		/// <returns>index value of object in the list</returns>
		public int Add(Fendetec.DMS.SqlStorage.sysfile item)
		{
			return List.Add(item);
		}

		/// <summary>
		/// Remove an item from the collection of items
		/// </summary>
		/// <param name="item">object to be removed from the list</param>
		public void Remove(Fendetec.DMS.SqlStorage.sysfile item)
		{
			List.Remove(item);
		}

		/// <summary>
		/// Verify if an item in the collection exists
		/// </summary>
		/// <param name="item">object to be searched from list</param>
		/// <returns>true if the object exists in list, false if does not</returns>
		public bool Contains(Fendetec.DMS.SqlStorage.sysfile item)
		{
			return List.Contains(item);
		}

		/// <summary>
		/// Find the index of an item in the collection
		/// </summary>
		/// <param name="item">object to be searched from list</param>
		/// <returns>index of the object in the list</returns>
		public int IndexOf(Fendetec.DMS.SqlStorage.sysfile item)
		{
			return List.IndexOf(item);
		}

		/// <summary>
		/// Copy the collection
		/// </summary>
		/// <param name="array">an array of objects</param>
		/// <param name="index">starting index</param>
		public void CopyTo(Fendetec.DMS.SqlStorage.sysfile[] array, int index)
		{
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Get an item at the given index
		/// </summary>
		public Fendetec.DMS.SqlStorage.sysfile this[int index]
		{
			get { return ((Fendetec.DMS.SqlStorage.sysfile)List[index]); }
			set { List[index]=value; }
		}

		/// <summary>
		/// items array list
		/// </summary>
		public System.Collections.ICollection items
		{
			get
			{
				return List;
			}
		}

		/// <summary>
		/// This method gets all the sysfiles for a particular object
		/// </summary>
		/// <param name="str_objectid">objectid for which sysfiles are required</param>
		/// <param name="str_objecttype">object type</param>
		/// <returns>0 if success else -1</returns>
		public int getallsysfiles(string str_objectid,string str_objecttype)
		{
			DataSet obj_dataset=null;
			DataRow obj_row;
			sysfile obj_sysfile=null;
			int int_retval=-1;

			try
			{
				int_retval=getallsysfiles(str_objectid,str_objecttype,out obj_dataset);
				// A failed query returns its code unchanged. The finally block still runs and
				// disposes whatever dataset was produced.
				if(int_retval!=0)
				{
					return int_retval;
				}
				if(obj_dataset.Tables[0].Rows.Count>0)
				{
					for(int i=0;i<obj_dataset.Tables[0].Rows.Count;i++)
					{
						obj_sysfile=new sysfile();
						obj_row=obj_dataset.Tables[0].Rows[i];
						obj_sysfile.db=this.obj_db;
						obj_sysfile.loggedinuser=this.obj_user;
						obj_sysfile.storagepath=this.str_storagepath;
                        
						// Each child copies the list's db, user, storagepath and storagetype, so
						// set those on the list before loading.
						obj_sysfile.storagetype=this.int_storagetype;
						// The row is handed over while the shared dataset is still alive. That
						// dataset is disposed in finally only after every row has been passed on.
						obj_sysfile.datarow(ref obj_dataset,ref obj_row);
						Add(obj_sysfile);
						
						obj_row=null;
						obj_sysfile=null;
					}
				}
				int_retval=0;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.DMS.SqlStorage.sysfilelist.getallsysfiles","");
				int_retval=-1;
			}
			finally
			{
				if(obj_dataset!=null)
				{
					obj_dataset.Dispose();
				}
				obj_dataset=null;
				obj_sysfile=null;
			}
			return int_retval;
		}

		/// <summary>
		/// This method gets all the sysfiles for a particular object
		/// </summary>
		/// <param name="str_objectid">objectid for which sysfiles are required</param>
		/// <param name="str_objecttype">object type</param>
		/// <param name="obj_dataset">output dataset</param>
		/// <returns>0 if success else -1</returns>
		public int getallsysfiles(string str_objectid,string str_objecttype,out DataSet obj_dataset)
		{
			string str_sql="";
			int int_retval=-1;
			obj_dataset=null;
			try
			{
				string str_selectedcolumns="";
				// The sysfile is created only to read its column list and is disposed straight
				// away.
				sysfile obj_file=new sysfile();
				obj_file.db=this.obj_db;
				obj_file.loggedinuser=this.obj_user;
				str_selectedcolumns=obj_file.selectedcolumns;
				obj_file.Dispose();
				// The inner join keeps only files whose folder_id exists in kb_sysfolders. The
				// left join keeps files whose extension has no kb_contentmap entry, with those
				// columns null. A null id or type becomes "" and matches only rows stored with an
				// empty value. Single quotes are doubled so each value stays inside its SQL string
				// literal.
				str_sql="select "+str_selectedcolumns+" "+
					"from "+obj_db.defaultdb+"kb_sysfolders kb_sysfolders "+obj_db.nolock+"  "+
					"inner join "+obj_db.datadb+"kb_sysfiles kb_sysfiles "+obj_db.nolock+" "+
					"on  kb_sysfiles.object_id='"+(str_objectid??"").Replace("'","''")+"' and kb_sysfiles.object_type='"+(str_objecttype??"").Replace("'","''")+"' and kb_sysfolders.folder_id=kb_sysfiles.folder_id  "+
					"left outer join "+obj_db.defaultdb+"kb_contentmap kb_contentmap "+obj_db.nolock+" "+
					"on kb_sysfiles.extension=kb_contentmap.extension ";
				int_retval=obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.DMS.SqlStorage.sysfilelist.getallsysfiles",str_sql);
				int_retval=-1;
			}
			return int_retval;
		}

		/// <summary>
		/// removes the child items from the collection
		/// </summary>
		private void disposechilds()
		{
			if(this.List.Count>0)
			{
				// Walks from the end so each removal does not shift entries still to be visited.
				// Remove(List[i]) drops the first equal item, but the count still falls by one per
				// pass, so duplicates are all removed as well.
				for(int i=this.List.Count-1;i>=0;i--)
				{
					List.Remove(List[i]);
				}
			}
		}

		/// <summary>
		/// dispose method
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Overridden disposed method called by dispose method
		/// </summary>
		/// <param name="disposedStatus">true=disposing</param>
		protected virtual void Dispose(bool disposedStatus)
		{
			// Only an explicit Dispose clears anything. The finalizer path and a second Dispose do
			// nothing. Children are removed from the list, not disposed.
			if(!this.IsDisposed)
			{
				if(disposedStatus)
				{
					disposechilds();
					obj_associated=null;
					obj_user=null;
					obj_db=null;
					this.IsDisposed=true;
				}
			}
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~sysfilelist()
		{
			Dispose(false);
		}
	}
}
