/*
 * Holds a typed list of version objects and fills it with the application versions a given user
 * may view. The one-argument getauthorisedversions calls the out-DataSet overload, which joins
 * appl_master, portal_user and appl_version, narrows the result to applid when it is set and to
 * the version ids built by Security.usermodules, then runs the query on db. Each result row
 * becomes a version that shares this list's db and loggedinuser, so both should be set before
 * loading. Dispose empties the list and drops those references.
 */
using System;
using System.Data;
using System.Collections;

//for db
using Fendetec.Util;

namespace Fendetec.Application
{
	public class versionlist : CollectionBase, IDisposable
	{
		private karomidb obj_db;
		private Security.user obj_user;
		private string str_applid;
		private bool IsDisposed = false;
		public karomidb db
		{
			get { return obj_db; }
			set { obj_db = value; }
		}
		public Security.user loggedinuser
		{
			get { return obj_user; }
			set { obj_user = value; }
		}
		public string applid
		{
			// Write-only; when it is empty or null, the query has no application filter.
			set { str_applid = value; }
		}
		public versionlist()
		{
				
		}
		public int Add(version item)
		{
			return List.Add(item);
		}
		public void Remove(version item)
		{ 
			List.Remove(item);
		}
		public bool Contains( version item )
		{
			return List.Contains(item);
		}
		public int IndexOf(version item)
		{
			return List.IndexOf(item);

		}
		public void CopyTo(version[] array, int index)
		{
			List.CopyTo(array, index);
		}
		public version this[int index] 
		{
			get 
			{
				return (version)List[index];
			}
			set
			{
				List[index]=value;
			}
		}
		public System.Collections.ICollection items
		{
			get 
			{
				return List;
			}
		}
		/// <summary>
		/// Appends to whatever the list already holds rather than replacing it, and returns 0 in
		/// every case.
		/// </summary>
		public int getauthorisedversions(string str_userid) //gets all appl versions which are allowed for the user to view
		{
			DataSet obj_dataset = null;
			getauthorisedversions(str_userid, out obj_dataset);
			
			if(obj_dataset.Tables[0].Rows.Count > 0)
			{
				for(int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
				{
					DataRow obj_row = obj_dataset.Tables[0].Rows[i];
					version obj_version = new version();
					// Each version shares the list's db and user, and datarow receives the whole
					// dataset together with its row.
					obj_version.db = obj_db;
					obj_version.loggedinuser = obj_user;
					obj_version.datarow(ref obj_dataset, ref obj_row);
					this.Add(obj_version);
					obj_version = null;
					obj_row = null;
				}
			}
			// The dataset is cleared and disposed only after its rows have been copied into
			// version objects.
			if(obj_dataset != null)
			{
				obj_dataset.Clear();
				obj_dataset.Dispose();
			}
			obj_dataset = null;
			return 0;
		}
		public int getauthorisedversions(string str_userid, out DataSet obj_dataset) //gets all appl version which are allowed for the user to view
		{
			obj_dataset = null;
			string str_cmd;
			// This temporary version only supplies selectedcolumns for the query and is disposed
			// once the query has run.
			version obj_version = new version();
			obj_version.db = this.obj_db;
			str_cmd = " select " + obj_version.selectedcolumns + " from "; 
			str_cmd += obj_db.configdb + "appl_master appl_master " + obj_db.nolock +"  ";
			str_cmd += " inner join "  + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on ";
			str_cmd +="  portal_user.user_kid = appl_master.created_by  ";
			str_cmd += " inner join " + obj_db.configdb + "appl_version appl_version " + obj_db.nolock + 
					" on appl_version.appl_id = appl_master.appl_id and appl_master.version_no=appl_version.version_no ";
			
			if(str_applid != "" && str_applid != null)
			{
				// Single quotes are doubled so the value stays inside the SQL literal, so a'b
				// becomes a''b; the condition is added to the join's on clause, before the where.
				str_cmd +=" and appl_version.appl_id ='" + str_applid.Replace("'", "''") + "'";
			}
			// Only the versions that appl_rights grants to str_userid (see version.addrights).
			string str_versions = "";
			Security.usermodules obj_modules = new Security.usermodules();
			obj_modules.db = obj_db;
			obj_modules.loggedinuser = obj_user;
			obj_modules.securitysql(str_userid, "appl_rights", "version_id", obj_db.datadb, "user_group_id", "user_type", "", out str_versions);
			obj_modules.Dispose();
			// str_versions is inserted as the body of the in list, so it must already be a
			// comma-separated list of ids or a subquery.
			str_cmd +=" where appl_version.version_id in (" + str_versions + ")";
			str_cmd +=" order by appl_master.appl_name";
			obj_db.GetDataSet(str_cmd, out obj_dataset);
			obj_version.Dispose();
			obj_version = null;
			return 0;
		}

		private void disposechilds()
		{
			//the collection
			if(this.List.Count>0)
			{
				// Removes items from the end backward so the indexes still to be visited stay
				// valid.
				for (int i = this.List.Count - 1; i >= 0; i--)
				{
					this.List.Remove(this.List[i]);
				}
			}
		}
		/// <summary>
		/// Only a call with true does the work and sets IsDisposed; later calls, and the
		/// finalizer's call with false, change nothing.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if(!IsDisposed)
			{
				if (disposedStatus)
				{
					disposechilds();
					this.obj_user = null;
					this.obj_db = null;
					IsDisposed = true;                                                            
				}
			}
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		//unmanaged resources
		~versionlist()
		{
			//call dispose with false(for unmanaged resources)
			Dispose(false);
		}
	}
}
