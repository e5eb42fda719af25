/*
 * Holds a typed list of sqlfileversion items for one file and fills it from the database in one of
 * three ways: versions whose status equals the active-major value, versions whose status differs
 * from it, or all versions, with the active-major filter added only when the file's user type
 * string is "2016". Each public loader calls loadassociated so a shared dmsassociated exists, then
 * runs its matching out-DataSet overload, which builds one joined SQL query and asks db for a
 * DataSet. Each returned row is wrapped in a new sqlfileversion that shares this list's db, user
 * and dmsassociated. Set db and loggedinuser before loading, because loadassociated and the query
 * builders read them. Methods return 0 on success and -1 or GetDataSet's nonzero code on failure,
 * and they log caught exceptions instead of rethrowing them.
 */
using System;
using Fendetec.Util;
using Fendetec.Global;
using Fendetec.Security;
using System.Collections;
using System.Data;

namespace Fendetec.DMS.SqlStorage
{
    public class sqlfileversionlist:CollectionBase,IDisposable
    {
        private karomidb obj_db;	
		private user obj_user;
		private dmsassociated obj_associated;
		private bool IsDisposed;
		/// <summary>
		/// True only when loadassociated created obj_associated itself, which means this list owns
		/// that object and Dispose releases it.
		/// </summary>
		private bool initialisation;

        public sqlfileversionlist()
		{

		}

		public karomidb db
		{
			get { return obj_db; }
			set { obj_db=value; }
		}		
		public user loggedinuser
		{
			get { return obj_user; }
			set { obj_user=value; }
		}
		/// <summary>
		/// Reads through obj_associated, so it throws NullReferenceException until dmsassociated is
		/// assigned or loadassociated has run; dmsevents below has the same precondition.
		/// </summary>
		public pageconfig pageconfig
		{
			get { return obj_associated.pageconfig; }
		}	
		public IDMSevents dmsevents
		{
			get { return obj_associated.dmsevents; }
		}
		public dmsassociated dmsassociated
		{
			get { return obj_associated; }
			// Assigning a different instance clears ownership, so Dispose will not dispose an
			// object supplied by a caller; reassigning the same instance keeps the flag as it was.
			set { if (obj_associated!=value) initialisation=false; obj_associated=value; }
		}
		
		public int Add(sqlfileversion item)
		{
			return (List.Add(item));
		}
		public void Remove(sqlfileversion item)
		{
			List.Remove(item);
		}
		public bool Contains(sqlfileversion item)
		{
			return (List.Contains(item));
		}
		public int IndexOf(sqlfileversion item)
		{
			return (List.IndexOf(item));
		}
		public void CopyTo(sqlfileversion[] array,int index)
		{
			List.CopyTo(array,index);
		}
        
		public sqlfileversion this[int index]
		{
			get{return (sqlfileversion)List[index];}
			set {List[index]=(sqlfileversion)value;}
		}	
        
		public ICollection items
		{
			get
			{
				return (List);
			}
		}
		/// <summary>
		/// Does its work lazily: it creates dmsassociated only if none is set, then loads
		/// pageconfig and security only while each is still null, so repeated calls cost nothing
		/// once both are loaded. Returns 0, or -1 after logging an exception.
		/// </summary>
		public int loadassociated()
		{
			int int_ret = 0;
			
			try
			{
				if(  obj_associated==null )
				{
					obj_associated=new dmsassociated();
					obj_associated.db=obj_db;
					obj_associated.loggedinuser=obj_user;
					initialisation=true;
				}
				if( obj_associated.pageconfig==null )
				{
					obj_associated.loadassociated("","2001");
				}
				if( obj_associated.dmssecurity==null )
				{
					obj_associated.loadsecurity();
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Dms.Sqlstorage.boxlist.loadassociated","");
				int_ret=-1;
			}
			return int_ret;
		}
		/// <summary>
		/// Appends to the list rather than replacing its contents, and Add does not check Contains,
		/// so loading twice duplicates entries. For example, a query that returns 3 rows adds 3
		/// items at the end and returns 0.
		/// </summary>
		public int getmajorversions(string str_fileid)
		{
			DataSet obj_dataset=null;
			DataRow obj_datarow; 
			sqlfileversion obj_sqlfileversion;
			int int_ret=-1;
			
			try
			{
				loadassociated();
				// An early return here still passes through finally, which disposes whatever
				// DataSet the overload produced.
				int_ret=getmajorversions(str_fileid,out obj_dataset);
				if( int_ret!=0 )
				{
					return int_ret;
				}
				// Assumes the DataSet has at least one table whenever the overload returned 0.
				if ( obj_dataset.Tables[0].Rows.Count > 0 )
				{
					for(int icounter=0;icounter<obj_dataset.Tables[0].Rows.Count;icounter++)
					{
						obj_sqlfileversion=new sqlfileversion();
						obj_datarow=obj_dataset.Tables[0].Rows[icounter];
						obj_sqlfileversion.db=obj_db;
						obj_sqlfileversion.loggedinuser=obj_user;
						// Hands the new item both the row and the DataSet it came from, before the
						// item receives dmsassociated.
						obj_sqlfileversion.datarow(ref obj_dataset,ref obj_datarow);
						obj_sqlfileversion.dmsassociated=obj_associated;
						Add(obj_sqlfileversion);
						obj_datarow=null;
						obj_sqlfileversion=null;
					}
				}

				// Releases the DataSet on the success path; the finally block covers exceptions
				// and early returns, and its null check skips a second Dispose once the reference
				// is cleared.
				if( obj_dataset!=null )
				{
					obj_dataset.Dispose();
				}
				obj_dataset=null;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.DMS.sqlfileversionlist.getmajorversions","");
				int_ret=-1;
			}
			finally
			{
				if( obj_dataset !=null )
				{
					obj_dataset.Dispose();
				}
				obj_dataset=null;
			}
			return int_ret;
		}
		/// <summary>
		/// Same flow as getmajorversions, but uses the query that keeps every version whose status
		/// is not active-major.
		/// </summary>
		public int getminorversions(string str_fileid)
		{
			DataSet obj_dataset=null;
			DataRow obj_datarow; 
			sqlfileversion obj_sqlfileversion;
			int int_ret=-1;
			
			try
			{
				loadassociated();
				int_ret=getminorversions(str_fileid,out obj_dataset);
				if( int_ret!=0 )
				{
					return int_ret;
				}
				if ( obj_dataset.Tables[0].Rows.Count > 0 )
				{
					for(int icounter=0;icounter<obj_dataset.Tables[0].Rows.Count;icounter++)
					{
						obj_sqlfileversion=new sqlfileversion();
						obj_datarow=obj_dataset.Tables[0].Rows[icounter];
						obj_sqlfileversion.db=obj_db;
						obj_sqlfileversion.loggedinuser=obj_user;
						obj_sqlfileversion.datarow(ref obj_dataset,ref obj_datarow);
						obj_sqlfileversion.dmsassociated=obj_associated;
						Add(obj_sqlfileversion);
						obj_datarow=null;
						obj_sqlfileversion=null;
					}
				}

				if( obj_dataset!=null )
				{
					obj_dataset.Dispose();
				}
				obj_dataset=null;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.DMS.sqlfileversionlist.getminorversions","");
				int_ret=-1;
			}
			finally
			{
				if( obj_dataset !=null )
				{
					obj_dataset.Dispose();
				}
				obj_dataset=null;
			}
			return int_ret;
		}
		/// <summary>
		/// Builds one SELECT for the file's versions whose status equals active-major. It
		/// inner-joins kb_file, kb_folder, kb_box (limited to db's tenant) and kb_repository, and
		/// left-joins portal_user and kb_contentmap so versions with no matching user or extension
		/// mapping still appear. Rows are ordered by version_no ascending. Database prefixes and
		/// the nolock text come from db. Single quotes in the file id are doubled, so O'Neil
		/// becomes O''Neil.
		/// </summary>
		public int getmajorversions(string str_fileid,out DataSet obj_dataset)
        {
            obj_dataset = null;
			int int_ret=-1;
			string str_selectstring="";
			obj_dataset=null;
			
			try
			{
				loadassociated();
                str_selectstring = "Select " + this.getselectedcolumns + " from " + obj_db.datadb + "kb_version kb_version " + obj_db.nolock + " inner join " + obj_db.datadb + "kb_file kb_file " + obj_db.nolock + " on kb_version.fileid = '" + str_fileid.Replace("'", "''") + "' and kb_version.status = " + ((int)(Fendetec.DMS.dmsenum.filestatus.filestatus_activemajor)).ToString() + " and kb_file.fileid=kb_version.fileid " + " inner join " + obj_db.datadb + "kb_folder kb_folder " + obj_db.nolock + " on kb_folder.folderid=kb_file.folderid " + " inner join " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " on kb_box.box_id=kb_folder.box_id and kb_box.tenant_id='" + obj_db.tenantid + "' " + " inner join " + obj_db.configdb + "kb_repository kb_repository " + obj_db.nolock + " on kb_repository.repository_id=kb_box.repository_id " + " left outer join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on kb_version.user_kid=portal_user.user_kid " + " left outer join " + obj_db.defaultdb + "kb_contentmap kb_contentmap " + obj_db.nolock + " on kb_file.extension=kb_contentmap.extension order by kb_version.version_no";
                int_ret=obj_db.GetDataSet(str_selectstring,out obj_dataset);
				if( int_ret!=0)
				{
					return int_ret;
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.DMS.sqlfileversionlist.getmajorversions",str_selectstring);
				int_ret=-1;
			}
			return int_ret;
		}
        
		public int getminorversions(string str_fileid,out DataSet obj_dataset)
        {
            obj_dataset = null;
			int int_ret=-1;
			string str_selectstring="";
			obj_dataset=null;
			
			try
			{
				loadassociated();
                // Identical to the major query except for the <> status test, so the two result
                // sets never share a row.
                str_selectstring = "Select " + this.getselectedcolumns + " from " + obj_db.datadb + "kb_version kb_version " + obj_db.nolock + " inner join " + obj_db.datadb + "kb_file kb_file " + obj_db.nolock + " on kb_version.fileid = '" + str_fileid.Replace("'", "''") + "' and kb_version.status <> " + ((int)(Fendetec.DMS.dmsenum.filestatus.filestatus_activemajor)).ToString() + " and kb_file.fileid=kb_version.fileid " + " inner join " + obj_db.datadb + "kb_folder kb_folder " + obj_db.nolock + " on kb_folder.folderid=kb_file.folderid " + " inner join " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " on kb_box.box_id=kb_folder.box_id and kb_box.tenant_id='" + obj_db.tenantid + "' " + " inner join " + obj_db.configdb + "kb_repository kb_repository " + obj_db.nolock + " on kb_repository.repository_id=kb_box.repository_id " + " left outer join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on kb_version.user_kid=portal_user.user_kid " + " left outer join " + obj_db.defaultdb + "kb_contentmap kb_contentmap " + obj_db.nolock + " on kb_file.extension=kb_contentmap.extension order by kb_version.version_no";
                int_ret=obj_db.GetDataSet(str_selectstring,out obj_dataset);
				if( int_ret!=0)
				{
					return int_ret;
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.DMS.sqlfileversionlist.getminorversions",str_selectstring);
				int_ret=-1;
			}
			return int_ret;
		}
        /// <summary>
        /// Loads the file through a temporary sqlfile that shares this list's context and returns
        /// that file's usertype string. On an exception it logs through errorlogger and returns an
        /// empty string.
        /// </summary>
        private string getusertype(string str_fileid)
        {
            string _usertype = "";
            sqlfile obj_sqlfile = null;
            try
            {
                obj_sqlfile = new sqlfile();
                obj_sqlfile.db = this.obj_db;
                obj_sqlfile.loggedinuser = this.obj_user;
                obj_sqlfile.dmsassociated = this.obj_associated;
                obj_sqlfile.load(str_fileid);
                if (obj_sqlfile != null)
                {
                    _usertype = obj_sqlfile.usertype();
                    obj_sqlfile.Dispose();
                }
                obj_sqlfile = null;
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            return _usertype;
        }
		/// <summary>
		/// Same append-and-wrap flow as the other loaders, driven by the overload that may or may
		/// not filter on status.
		/// </summary>
		public int getallversions(string str_fileid)
		{
			DataSet obj_dataset=null;
			DataRow obj_datarow; 
			sqlfileversion obj_sqlfileversion;
			int int_ret=-1;

			try
			{
				loadassociated();
				int_ret=getallversions(str_fileid,out obj_dataset);
				if( int_ret!=0 )
				{
					return int_ret;
				}
				if ( obj_dataset.Tables[0].Rows.Count > 0 )
				{
					for(int icounter=0;icounter<obj_dataset.Tables[0].Rows.Count;icounter++)
					{
						obj_sqlfileversion=new sqlfileversion();
						obj_datarow=obj_dataset.Tables[0].Rows[icounter];
						obj_sqlfileversion.db=obj_db;
						obj_sqlfileversion.loggedinuser=obj_user;
						obj_sqlfileversion.datarow(ref obj_dataset,ref obj_datarow);
						obj_sqlfileversion.dmsassociated=obj_associated;
						Add(obj_sqlfileversion);
						obj_datarow=null;
						obj_sqlfileversion=null;
					}
				}

				if( obj_dataset!=null )
				{
					obj_dataset.Dispose();
				}
				obj_dataset=null;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.DMS.sqlfileversionlist.getallversions","");
				int_ret=-1;
			}
			finally
			{
				if( obj_dataset !=null )
				{
					obj_dataset.Dispose();
				}
				obj_dataset=null;
			}
			return int_ret;
		}
		/// <summary>
		/// Applies no status filter unless the file's user type is "2016"; in that case the
		/// active-major condition is added to the kb_file join. For example, with "2016" it returns
		/// the same rows as getmajorversions, while any other value, including the empty string
		/// getusertype returns on failure, returns every version of the file.
		/// </summary>
		public int getallversions(string str_fileid,out DataSet obj_dataset)
        {
            obj_dataset = null;
            int int_ret = -1;
            string selectstring = string.Empty;
            
			try
			{
				loadassociated();
                string _usertype = this.getusertype(str_fileid);                
                string _status_criteria = "";
                if (_usertype == "2016")
                {
                    _status_criteria = " and kb_version.status = " + ((int)dmsenum.filestatus.filestatus_activemajor).ToString() ?? "";
                }
                selectstring = "Select " + this.getselectedcolumns + " from " + obj_db.datadb + "kb_version kb_version " + obj_db.nolock + " inner join " + obj_db.datadb + "kb_file kb_file " + obj_db.nolock + " on kb_version.fileid = '" + str_fileid.Replace("'", "''") + "' and kb_file.fileid=kb_version.fileid " + _status_criteria + " inner join " + obj_db.datadb + "kb_folder kb_folder " + obj_db.nolock + " on kb_folder.folderid=kb_file.folderid " + " inner join " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " on kb_box.box_id=kb_folder.box_id and kb_box.tenant_id='" + obj_db.tenantid + "' " + " inner join " + obj_db.configdb + "kb_repository kb_repository " + obj_db.nolock + " on kb_repository.repository_id=kb_box.repository_id " + " left outer join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on kb_version.user_kid=portal_user.user_kid " + " left outer join " + obj_db.defaultdb + "kb_contentmap kb_contentmap " + obj_db.nolock + " on kb_file.extension=kb_contentmap.extension order by kb_version.version_no";
                int_ret=obj_db.GetDataSet(selectstring,out obj_dataset);
				if( int_ret!=0)
				{
					return int_ret;
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.DMS.sqlfileversionlist.getallversions",selectstring);
				int_ret=-1;
			}
			return int_ret;
		}

		/// <summary>
		/// Creates a throwaway sqlfileversion just to read its column list, then disposes it, so
		/// every query build does this once.
		/// </summary>
		private string getselectedcolumns
		{
			get
			{
				string str_ret="";
				sqlfileversion obj_sqlfileversion=new sqlfileversion();
				obj_sqlfileversion.db=obj_db;
				obj_sqlfileversion.loggedinuser=obj_user;
				str_ret=obj_sqlfileversion.selectedcolumns;
				obj_sqlfileversion.Dispose();
				return str_ret;
			}
		}
	
		/// <summary>
		/// Empties the list from the last index down to the first, so each removal leaves the
		/// remaining indexes unchanged.
		/// </summary>
		private void disposechilds()
		{
			if( List.Count > 0 )
			{
				if( List.Count > 0 )
				{
					for(int icounter=List.Count-1;icounter>=0;icounter--)
					{
						List.Remove(List[icounter]);
					}
				}
			}
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Releases managed state only when called with true. IsDisposed is set only on that path,
		/// so the finalizer's false call changes nothing and a later Dispose() still runs in full.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if (!IsDisposed)
			{
				if (disposedStatus)
				{
					disposechilds();
					// Disposes dmsassociated only when this list created it; a caller-supplied
					// instance is just dropped.
					if ( initialisation==true && obj_associated!=null )
					{
						obj_associated.Dispose();
					}
					obj_associated=null;
					obj_user=null;
					obj_db=null;
					IsDisposed = true;
				}
			}
		}
		~sqlfileversionlist()
		{
			Dispose(false);
		}
    }
}
