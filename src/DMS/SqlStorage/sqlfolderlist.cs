/*
 * Holds a typed list of sqlfolder objects for one box and fills it from SQL queries over the
 * kb_folder, kb_box, kb_repository and kb_display_config tables. Callers set db, loggedinuser,
 * boxid and, where wanted, parentfolder, then call one of the loaders; each loader first runs
 * loadassociated so that the shared dmsassociated object is ready. Each loader has an overload
 * that only returns the raw DataSet, and a wrapper that turns each row into an sqlfolder sharing
 * this list's db, user and dmsassociated. Errors are logged through db and reported as -1, and
 * success as 0. Dispose empties the list and disposes the dmsassociated only when this list
 * created it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using Fendetec.Util;
using Fendetec.Global;
using Fendetec.Security;




using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Principal;


namespace Fendetec.DMS.SqlStorage
{
	/// <summary>
	/// Items are only ever appended, so calling several loaders, or one loader twice, on the same
	/// instance adds up their rows.
	/// </summary>
	public class sqlfolderlist :CollectionBase, IDisposable
	{	
		#region constructor
		#region declaration
		karomidb obj_db;
		user obj_user;
		dmsassociated obj_associated;
		string str_parentfolder;
		string str_boxid;
		#endregion
		public sqlfolderlist()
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
				obj_db = value;
			}
		}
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
		/// <summary>
		/// Read straight from obj_associated, so this needs loadassociated or a dmsassociated
		/// assignment first, or it throws on a null reference.
		/// </summary>
		public pageconfig pageconfig
		{
			get
			{
				return obj_associated.pageconfig;
			}
		}

		public IDMSevents dmsevents
		{
			get
			{
				return obj_associated.dmsevents;
			}
		}
		public dmsassociated dmsassociated
		{
			get
			{
				return obj_associated;
			}
			set
			{
				// Assigning a different object drops ownership, so Dispose will not dispose an
				// object that the caller supplied.
				if(obj_associated!=value) initialisation=false;
				obj_associated = value;
			}
		}
		private Boolean IsDisposed;
		/// <summary>
		/// True only when loadassociated created obj_associated itself; Dispose uses it to decide
		/// whether to dispose that object.
		/// </summary>
		private Boolean initialisation;
		#endregion

		#region general Method
		/// <summary>
		/// Builds the dmsassociated lazily and loads its page config and security only when they
		/// are still null, so repeated calls are cheap. It returns 0, or -1 after logging any
		/// exception. The loaders ignore this return value.
		/// </summary>
		public int  loadassociated()
		{
			int int_error=0;
			try
			{
				if(obj_associated==null)
				{
					obj_associated = new dmsassociated();
					obj_associated.db = obj_db;
					obj_associated.loggedinuser=obj_user;
					initialisation=true;
				}
				if(obj_associated.pageconfig==null)
				{
					obj_associated.loadassociated("","2001");
				}
				if(obj_associated.dmssecurity==null)
				{
					obj_associated.loadsecurity();
				}
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Dms.Sqlstorage.boxlist.loadassociated","");
				int_error=-1;
			}
			return int_error;
		}

		public string parentfolder
		{
			set
			{
				str_parentfolder=value;
			}
		}

		public string boxid
		{
			set
			{
				str_boxid=value;
			}
		}

		public int Add(sqlfolder item)
		{
			return List.Add(item);
		}
		public void Remove(sqlfolder item)
		{
			List.Remove(item);
		}
		public bool Contains(sqlfolder item)
		{
			return List.Contains(item);
		}
		public int IndexOf(sqlfolder item)
		{
			return List.IndexOf(item);
		}
		public void CopyTo(sqlfolder[] array,Int32 index)
		{
			List.CopyTo(array,index);
		}
		public sqlfolder this[Int32 index]
		{
			get	{ return (sqlfolder)List[index]; }
			set	{  List[index] = value; }
		}
		public ICollection items
		{
			get
			{
				return List;
			}
		}

		private static string sqlescape(string str_value)
		{
			// Doubles single quotes so a value stays inside one SQL string literal, for example
			// "a'b" becomes "a''b"; null becomes an empty string.
			return str_value == null ? "" : str_value.Replace("'","''");
		}
		
		
		#endregion
		/// <summary>
		/// Fills the list from the security-filtered query. Each row becomes an sqlfolder that
		/// shares this list's db, user and dmsassociated and gets its own loadassociated call. The
		/// first non-zero item error is returned at once, and items added before it stay in the
		/// list.
		/// </summary>
		public int getitems(string str_search)
		{
			DataSet obj_dataset=null;
			DataRow obj_datarow;
			int int_error = -1;
			sqlfolder obj_item;
			try
			{
				loadassociated();
				int_error=getitems(str_search,out  obj_dataset);
				if(int_error!=0)
				{
					return int_error;
				}	
				if(obj_dataset!=null)
				{
					if(obj_dataset.Tables[0].Rows.Count>0)
					{
						for(int iCount = 0;iCount<obj_dataset.Tables[0].Rows.Count;iCount++) 
						{
							obj_item=new sqlfolder();
							obj_datarow = obj_dataset.Tables[0].Rows[iCount];
                            obj_item.db = obj_db;
                            obj_item.loggedinuser = obj_user;
							obj_item.datarow(ref obj_dataset,ref obj_datarow);
							obj_item.dmsassociated=obj_associated;
							int_error=obj_item.loadassociated();
							if(int_error!=0)
							{
								return int_error;
							}
							Add(obj_item);
							obj_item = null;
							obj_datarow = null;
						}
					}
					// The DataSet is disposed and nulled on the normal path; the finally block
					// handles the early-return and exception paths.
					obj_dataset.Dispose();
				}
				obj_dataset = null;

			}
			catch(Exception exc)
			{
				obj_db.logerror(exc,"Fendetec.DMS.SqlStorage.sqlfolderlist.getitems","");
				int_error=-1;
			}
			finally
			{
				if(obj_dataset!=null)
				{
					obj_dataset.Dispose();
				}
				obj_dataset=null;
			}
			return int_error;

		}

		/// <summary>
		/// Returns the folders of str_boxid that the security object allows under str_parentfolder,
		/// not in the bin, for the current tenant, ordered by name. The caller owns the returned
		/// DataSet and must dispose it.
		/// </summary>
		public int getitems(string str_search,out DataSet obj_dataset)
		{
			string str_sql="";
			string str_condition="";
			string str_folderids="";
			int int_error = -1;
			obj_dataset=null;
			try
			{
				loadassociated(); 
				// The security object supplies the comma list of permitted folder ids as
				// str_folderids, which goes straight into the IN clause below. A non-zero result
				// stops the query.
				int_error=obj_associated.dmssecurity.getchildobjectsql(str_boxid,str_parentfolder,"2003",out str_folderids);
				if(int_error!=0)
				{
					return int_error;
				}
				// An empty search adds no filter. Otherwise the text is matched anywhere in
				// folder_name with quotes doubled, so "O'Neil" becomes like '%O''Neil%'.
				if(str_search!="")
				{
					str_condition=" and (folder_name like '%"+str_search.Replace("'","''")+"%')";
				}
                // A throwaway sqlfolder is created only to read its selectedcolumns, so the column
                // list always matches what sqlfolder.datarow expects.
                sqlfolder obj_item = new sqlfolder();
				str_sql="Select " +obj_item.selectedcolumns+
					" from " + obj_db.datadb + "kb_folder folder" + obj_db.nolock +"  inner join " +
                    obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " on folder.box_id='" + sqlescape(str_boxid) + "' and folder.box_id=kb_box.box_id " +
                    " and kb_box.tenant_id='"+obj_db.tenantid+"' and (folder.folderid in (" + 
					str_folderids	+ ")) "+str_condition+" and folder.binflag = 0 " +
                    " inner join " + obj_db.configdb + "kb_repository kb_repository " + obj_db.nolock +
                    " on kb_box.repository_id = kb_repository.repository_id " +
                    " left outer join " + obj_db.datadb + "kb_display_config dispconfig " + 
                    obj_db.nolock  + " on folder.folderid = dispconfig.object_id " +
					" order by folder_name";
                obj_item.Dispose();
                obj_item = null;
				// GetDataSet's return code becomes this method's result unchanged.
				int_error=obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(Exception exc)
			{
				obj_db.logerror(exc,"Fendetec.DMS.SqlStorage.sqlfolderlist.getitems",str_sql);
				int_error=-1;
			}
			
			return int_error;

		}
	
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Walks backwards so removing an entry does not shift the indexes still to be visited.
		/// Entries are removed from the list only, not disposed.
		/// </summary>
		private void disposechilds()
		{
			if(List.Count>0)
			{
				for(int iCount=List.Count-1;iCount>=0;iCount--)
				{
					List.Remove(List[iCount]);
				}
			}
		}
		/// <summary>
		/// Same row-to-item loop as getitems, but items get dmsassociated before datarow and no
		/// per-item loadassociated call, so no item error can stop the loop.
		/// </summary>
		public int getallcurrentfolders(string str_search)
		{
			DataSet obj_dataset;
			DataRow obj_datarow;
			int int_error = -1;
			sqlfolder obj_item;
			try
			{
				loadassociated();
				int_error=getallcurrentfolders(str_search,out  obj_dataset);
				if(int_error!=0)
				{
					return int_error;
				}	

				if(obj_dataset!=null)
				{
					if(obj_dataset.Tables[0].Rows.Count>0)
					{
						for(int iCount = 0;iCount<obj_dataset.Tables[0].Rows.Count;iCount++) 
						{
							obj_item=new sqlfolder();
							obj_datarow = obj_dataset.Tables[0].Rows[iCount];
                            obj_item.db = obj_db;
                            obj_item.loggedinuser = obj_user;
							obj_item.dmsassociated=obj_associated;
							obj_item.datarow(ref obj_dataset,ref obj_datarow);
							Add(obj_item);
							obj_datarow = null;
							obj_item = null;
						}
					}
					obj_dataset.Dispose();
				}
				obj_dataset = null;

			}
			catch(Exception exc)
			{
				obj_db.logerror(exc,"Fendetec.DMS.SqlStorage.sqlfolderlist.getallfolders","");
				int_error=-1;
			}
			return int_error;
		}

		/// <summary>
		/// Lists the non-binned folders of the box, limited to the direct children of
		/// str_parentfolder when it is set, with no security filter.
		/// </summary>
		public int getallcurrentfolders(string str_search,out DataSet obj_dataset)
		{
	
			obj_dataset=null;
			int int_error = -1;
			string str_sql = string.Empty;
			string str_parentfolderquery = string.Empty;
			try
			{
				loadassociated();

				// A null or empty parent folder leaves the query unrestricted by parent, so every
				// folder in the box is returned.
				if(str_parentfolder!="" && str_parentfolder!=null)
				{
					str_parentfolderquery = " and folder.parent_folder = '" + sqlescape(str_parentfolder) + "' ";
				}

				sqlfolder obj_item = new sqlfolder();
				str_sql="Select " + obj_item.selectedcolumns + 
                    " from " + obj_db.datadb + "kb_folder folder" + obj_db.nolock + "  inner join " +
                    obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " on folder.box_id='" + sqlescape(str_boxid) + "' " + str_parentfolderquery + " and folder.box_id=kb_box.box_id " +
                    " and kb_box.tenant_id='" + obj_db.tenantid + "' and folder.binflag = 0 " +
                    " inner join " + obj_db.configdb + "kb_repository kb_repository " + obj_db.nolock +
                    " on kb_box.repository_id = kb_repository.repository_id " +
                    " left outer join " + obj_db.datadb + "kb_display_config dispconfig " +
                    obj_db.nolock + " on folder.folderid = dispconfig.object_id " +
					" order by folder_name";
                obj_item.Dispose();
                obj_item = null;
				int_error=obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(Exception exc)
			{
				obj_db.logerror(exc,"Fendetec.DMS.SqlStorage.sqlfolderlist.getallcurrentfolders(out Dataset)",str_sql);
				int_error=-1;
			}
			
			return int_error;

		}


		/// <summary>
		/// Produces an XML listing of every folder in the box as a readable path with its id,
		/// ordered by that path.
		/// </summary>
		public int getfoldersbyrepository(out string str_xml)
		{
			str_xml="";
			string str_sql="";
			DataSet obj_dataset=null;
			int int_error = -1;
			string str_foldername="";
			string str_condition="";
			try
			{
				loadassociated(); 
				if(str_foldername!="")
				{
					// str_foldername is set to an empty string above, so this filter is never
					// added.
					str_condition="where folderpath like ('"+str_foldername+"%')";
				} 
				// The path is the repository name plus vpath with '/root/' turned into '/', for
				// example repository "Main" and vpath "/root/a/b" give "Main/a/b". The folder
				// named root itself is left out. A null box id throws inside the try and ends as
				// -1.
				str_sql="select folderpath,folderid from (select repository_name+replace(kb_folder.vpath,'/root/','/') as folderpath,folderid from "+  obj_db.datadb + "kb_folder kb_folder "+ obj_db.nolock +" inner join "+ obj_db.configdb +"kb_repository kb_repository "+ obj_db.nolock +" on kb_repository.repository_id=kb_folder.repository_id and kb_folder.box_id='" + str_boxid.Replace("'","''") + "' and kb_folder.binflag = 0 and kb_folder.folder_name!='root' ) as a "+str_condition+" order by folderpath asc";	
				int_error=obj_db.GetDataSet(str_sql,out obj_dataset);
				if(int_error!=0)
				{
					return int_error;
				}	

				if(obj_dataset!=null)
				{
					// With no rows the XML stays an empty string and the method still returns 0.
					if(obj_dataset.Tables[0].Rows.Count>0)
					{
						obj_db.getdataset_itemxml(ref obj_dataset,out str_xml);
					}
					obj_dataset.Dispose();
				}
				obj_dataset = null;

			}
			catch(Exception exc)
			{
				obj_db.logerror(exc,"Fendetec.DMS.SqlStorage.sqlfolderlist.getfoldersbyrepository(out str_xml)","");
				int_error=-1;
			}
			finally
			{
				if(obj_dataset!=null)
				{
					obj_dataset.Dispose();
				}
				obj_dataset=null;
			}
			return int_error;

		}


		
		/// <summary>
		/// Wrapper over the unfiltered getallfolders query, filling the list the same way as
		/// getallcurrentfolders.
		/// </summary>
		public int getallfolders(string str_search)
		{
			DataSet obj_dataset;
			DataRow obj_datarow;
			int int_error = -1;
			sqlfolder obj_item;
			try
			{
				loadassociated();
				int_error=getallfolders(str_search,out  obj_dataset);
				if(int_error!=0)
				{
					return int_error;
				}	

				if(obj_dataset!=null)
				{
					if(obj_dataset.Tables[0].Rows.Count>0)
					{
						for(int iCount = 0;iCount<obj_dataset.Tables[0].Rows.Count;iCount++) 
						{
							obj_item=new sqlfolder();
							obj_datarow = obj_dataset.Tables[0].Rows[iCount];
                            obj_item.db = obj_db;
                            obj_item.loggedinuser = obj_user;
							obj_item.dmsassociated=obj_associated;
							obj_item.datarow(ref obj_dataset,ref obj_datarow);
							Add(obj_item);
							obj_datarow = null;
							obj_item = null;
						}
					}
					obj_dataset.Dispose();
				}
				obj_dataset = null;

			}
			catch(Exception exc)
			{
				obj_db.logerror(exc,"Fendetec.DMS.SqlStorage.sqlfolderlist.getallfolders","");
				int_error=-1;
			}
			
			return int_error;
		}
		/// <summary>
		/// Same query as getallcurrentfolders without the binflag test, so folders in the bin are
		/// returned as well.
		/// </summary>
		public int getallfolders(string str_search,out DataSet obj_dataset)
		{
	
			obj_dataset=null;
			int int_error = -1;
			string str_sql = string.Empty;
			string str_parentfolderquery = string.Empty;
			try
			{
				loadassociated();

				if(str_parentfolder!="" && str_parentfolder!=null)
				{
					str_parentfolderquery = " and folder.parent_folder = '" + sqlescape(str_parentfolder) + "' ";
				}
	
				sqlfolder obj_item = new sqlfolder();
				str_sql=  "Select " + obj_item.selectedcolumns + 
                    " from " + obj_db.datadb + "kb_folder folder" + obj_db.nolock + "  inner join " +
                    obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " on folder.box_id='" + sqlescape(str_boxid) + "' " + str_parentfolderquery + " and folder.box_id=kb_box.box_id " +
                    " and kb_box.tenant_id='" + obj_db.tenantid + "' " +
                    " inner join " + obj_db.configdb + "kb_repository kb_repository " + obj_db.nolock +
                    " on kb_box.repository_id = kb_repository.repository_id " +
                    " left outer join " + obj_db.datadb + "kb_display_config dispconfig " +
                    obj_db.nolock + " on folder.folderid = dispconfig.object_id " +
					" order by folder_name";
                obj_item.Dispose();
                obj_item = null;
				int_error=obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(Exception exc)
			{
				obj_db.logerror(exc,"Fendetec.DMS.SqlStorage.sqlfolderlist.getallfolders(out Dataset)",str_sql);
				int_error=-1;
			}
			
			return int_error;
		}

		/// <summary>
		/// Only a disposing call does any work, so the finalizer's call with false changes nothing.
		/// IsDisposed is set only after the children are removed and the references are cleared.
		/// </summary>
		protected virtual void Dispose(Boolean disposedStatus)
		{
			if(!IsDisposed)
			{
				if(disposedStatus)
				{
					disposechilds();
					// Disposes the associated object only when this list created it in
					// loadassociated.
					if(initialisation && obj_associated!=null)
					{
						obj_associated.Dispose();
					}
					obj_associated = null;
					obj_user = null;
					obj_db = null;
					IsDisposed = true;
				}
			}
		}
		/// <summary>
		/// Destructor for sqlfolderlist
		/// </summary>
		~sqlfolderlist()
		{
			Dispose(false);
		}


	}

}
