using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.DMS.SqlStorage
{
	/// <summary>
	/// Fendetec.DMS.SqlStorage.thumbnaillist contains a list of thumbnails and their
	/// properties
	/// </summary>
	public class thumbnaillist:System.Collections.CollectionBase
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
        /// Needs dmsassociated to be set first, or this throws NullReferenceException.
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
		public thumbnaillist()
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
		public int Add(Fendetec.DMS.SqlStorage.thumbnail item)
		{
			return List.Add(item);
		}
	
		/// <summary>
		/// Remove an item from the collection of items
		/// </summary>
		/// <param name="item">object to be removed from the list</param>
		public void Remove(Fendetec.DMS.SqlStorage.thumbnail item)
		{
			List.Remove(item);
		}

		/// <summary>
		/// Verify if an item in the collection exists
		/// </summary>
		/// <param name="item">object to be searched from list</param>
		/// <returns>true if the object exists in list, false if does not</returns>
		public bool Contains(Fendetec.DMS.SqlStorage.thumbnail item)
		{
			return List.Contains(item);
		}

		/// <summary>
		/// Find the index of an item in the collection
		/// </summary>
		/// <param name="item">object to be searched from list</param>
		/// <returns>index of the object in the list</returns>
		public int IndexOf(Fendetec.DMS.SqlStorage.thumbnail item)
		{
			return List.IndexOf(item);
		}

		/// <summary>
		/// Copy the collection
		/// </summary>
		/// <param name="array">an array of objects</param>
		/// <param name="index">starting index</param>
		public void CopyTo(Fendetec.DMS.SqlStorage.thumbnail[] array, int index)
		{
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Get an item at the given index
		/// </summary>
		public Fendetec.DMS.SqlStorage.thumbnail this[int index]
		{
			get { return ((Fendetec.DMS.SqlStorage.thumbnail)List[index]); }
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
		/// This method gets all the thumbnail sizes with the thumbnails of the object
		/// </summary>
		/// <param name="str_objectid">objectid</param>
		/// <param name="str_objecttype">objecttype</param>
		/// <returns>0 if success else -1</returns>
		public int getallthumbnails(string str_objectid,string str_objecttype)
		{
			DataSet obj_dataset=null;
			DataRow obj_row;
			thumbnail obj_thumbnail=null;
			int int_retval=-1;

			try
			{
				int_retval=getallthumbnails(str_objectid,str_objecttype,out obj_dataset);
				// A failed query returns its code at once, and finally still disposes the dataset.
				if(int_retval!=0)
				{
					return int_retval;
				}
				if(obj_dataset.Tables[0].Rows.Count>0)
				{
					for(int i=0;i<obj_dataset.Tables[0].Rows.Count;i++)
					{
						obj_thumbnail=new thumbnail();
						obj_row=obj_dataset.Tables[0].Rows[i];
						obj_thumbnail.db=this.obj_db;
						obj_thumbnail.loggedinuser=this.obj_user;
						// The ids are set explicitly because the row carries "" for sizes with no
						// link row. updatestatus keys on these set values, so it can then create
						// the missing link.
						obj_thumbnail.objectid=str_objectid;
						obj_thumbnail.objecttype=str_objecttype;
						// Children take the list's storage settings, so set storagepath and
						// storagetype before loading.
						obj_thumbnail.storagepath=this.str_storagepath;
						
						obj_thumbnail.storagetype=this.int_storagetype;
						obj_thumbnail.dmsassociated=this.obj_associated;
						// datarow copies the schema and the row, so disposing the shared dataset
						// in finally leaves each child's data intact.
						obj_thumbnail.datarow(ref obj_dataset,ref obj_row);
						Add(obj_thumbnail);
						
						obj_row=null;
						obj_thumbnail=null;
					}
				}
				int_retval=0;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.DMS.SqlStorage.thumbnaillist.getallthumbnails","");
				int_retval=-1;
			}
			finally
			{
				if(obj_dataset!=null)
				{
					obj_dataset.Dispose();
				}
				obj_dataset=null;
				obj_thumbnail=null;
			}
			return int_retval;
		}

		/// <summary>
		/// This method gets all the thumbnail sizes with the thumbnails of the object
		/// </summary>
		/// <param name="str_objectid">objectid</param>
		/// <param name="str_objecttype">objecttype</param>
		/// <param name="obj_dataset">dataset</param>
		/// <returns>0 if success else -1</returns>
		public int getallthumbnails(string str_objectid,string str_objecttype,out DataSet obj_dataset)
		{
			string str_sql="";
			int int_retval=-1;
			obj_dataset=null;
			try
			{
				string str_selectedcolumns="";
				thumbnail obj_thumbnail=new thumbnail();
				obj_thumbnail.db=this.obj_db;
				obj_thumbnail.loggedinuser=this.obj_user;
				str_selectedcolumns=obj_thumbnail.selectedcolumns;
				obj_thumbnail.Dispose();
				// The object filter sits in the ON clause, so every size row survives with empty
				// file columns when unlinked; moving it to WHERE would drop those sizes. A null id
				// or type throws here, which is logged and returns -1.
				str_sql="select "+str_selectedcolumns+" "+
						"from "+obj_db.defaultdb+"kb_thumbnails kb_thumbnails "+obj_db.nolock+" "+
						"left outer join "+obj_db.datadb+"kb_file_thumbnails kb_file_thumbnails "+obj_db.nolock+" "+
						"on kb_file_thumbnails.thumb_id=kb_thumbnails.thumb_id and kb_file_thumbnails.object_id='"+str_objectid.Replace("'","''")+"' and kb_file_thumbnails.object_type='"+str_objecttype.Replace("'","''")+"'";
				int_retval=obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.DMS.SqlStorage.thumbnaillist.getallthumbnails",str_sql);
				int_retval=-1;
			}
			return int_retval;
		}

		/// <summary>
		/// This method gets all the files rendered fot hte object
		/// </summary>
		/// <param name="str_objectid">objectid</param>
		/// <param name="str_objecttype">objecttype</param>
		/// <returns>0 if success else -1</returns>
		public int getallthumbnailsforfile(string str_objectid,string str_objecttype)
		{
			DataSet obj_dataset=null;
			DataRow obj_row;
			thumbnail obj_thumbnail=null;
			int int_retval=-1;

			try
			{
				int_retval=getallthumbnailsforfile(str_objectid,str_objecttype,out obj_dataset);
				if(int_retval!=0)
				{
					return int_retval;
				}
				if(obj_dataset.Tables[0].Rows.Count>0)
				{
					for(int i=0;i<obj_dataset.Tables[0].Rows.Count;i++)
					{
						obj_thumbnail=new thumbnail();
						obj_row=obj_dataset.Tables[0].Rows[i];
						obj_thumbnail.db=this.obj_db;
						obj_thumbnail.loggedinuser=this.obj_user;
						obj_thumbnail.objectid=str_objectid;
						obj_thumbnail.objecttype=str_objecttype;
						obj_thumbnail.storagepath=this.str_storagepath;
						
						obj_thumbnail.storagetype=this.int_storagetype;
						obj_thumbnail.dmsassociated=this.obj_associated;
						obj_thumbnail.datarow(ref obj_dataset,ref obj_row);
						Add(obj_thumbnail);
						
						obj_row=null;
						obj_thumbnail=null;
					}
				}
				int_retval=0;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.DMS.SqlStorage.thumbnaillist.getallthumbnailsforfile","");
				int_retval=-1;
			}
			finally
			{
				if(obj_dataset!=null)
				{
					obj_dataset.Dispose();
				}
				obj_dataset=null;
				obj_thumbnail=null;
			}
			return int_retval;
		}

		/// <summary>
		/// This method gets all the files rendered for the object
		/// </summary>
		/// <param name="str_objectid">objectid</param>
		/// <param name="str_objecttype">objecttype</param>
		/// <param name="obj_dataset">dataset</param>
		/// <returns>0 if success else -1</returns>
		public int getallthumbnailsforfile(string str_objectid,string str_objecttype,out DataSet obj_dataset)
		{
			string str_sql="";
			int int_retval=-1;
			obj_dataset=null;
			try
			{
				string str_selectedcolumns="";
				thumbnail obj_thumbnail=new thumbnail();
				obj_thumbnail.db=this.obj_db;
				obj_thumbnail.loggedinuser=this.obj_user;
				str_selectedcolumns=obj_thumbnail.selectedcolumns;
				obj_thumbnail.Dispose();
				// The inner join drops sizes that have no link row for this object. A null id or
				// type throws and is reported as -1.
				str_sql="select "+str_selectedcolumns+" "+
						"from "+obj_db.defaultdb+"kb_thumbnails kb_thumbnails "+obj_db.nolock+" "+
						"inner join "+obj_db.datadb+"kb_file_thumbnails kb_file_thumbnails "+obj_db.nolock+" "+
						"on kb_file_thumbnails.thumb_id=kb_thumbnails.thumb_id and kb_file_thumbnails.object_id='"+str_objectid.Replace("'","''")+"' and kb_file_thumbnails.object_type='"+str_objecttype.Replace("'","''")+"'";
				int_retval=obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.DMS.SqlStorage.thumbnaillist.getallthumbnailsforfile",str_sql);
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
				// With duplicates the first equal item goes, but the count still falls by one per
				// pass.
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
			// Children are removed from the list, not disposed. The finalizer path and a second
			// call do nothing.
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
		~thumbnaillist()
		{
			Dispose(false);
		}
	}
}
