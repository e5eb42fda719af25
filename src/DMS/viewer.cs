using System;
using System.Data;
using System.Data.OleDb;

using System.Security.Cryptography;

using Fendetec.Util;

using Fendetec.Security;

namespace Fendetec.DMS {
	/// <summary>
	/// Class viewer provides the details of the Viewer in the Viewer Detail Master
	/// </summary>
	public class viewers:IDisposable {

		private karomidb obj_db;
		private user obj_user;
		private DataSet obj_dataset;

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
		/// Returns a DataSet object with a single datarow in the Datatable[0]
		/// </summary>
		/// <param name="obj_parentdataset">The DataSet objet used to get the datarow from</param>
		/// <param name="obj_row">The DataRow object in the DataSet Tables[0]</param>
		internal void datarow(ref DataSet obj_parentdataset,ref DataRow obj_row) {
			// Clone copies only the schema, then ImportRow adds a copy of the row. The viewer
			// keeps its own one-row table, independent of the parent DataSet.
			obj_dataset = obj_parentdataset.Clone();
			obj_dataset.Tables[0].ImportRow(obj_row);
		}
		
		/// <summary>
		/// Returns true if the datarow exists with some data in the object
		/// </summary>
		public bool ifexists
		{
			get {
				// Without a loaded row, id, name and viewerurl return null.
				if(obj_dataset!=null && obj_dataset.Tables[0].Rows.Count>0)
					return true;
				return false;
			}
		}

		/// <summary>
		/// Selected columns which can be retrieved from Viewer table
		/// </summary>
		public string selectedcolumns {
			// The column order is a contract: id, name and viewerurl read positions 0, 1 and 2.
			get {return "viewer_id,viewer_name,viewer_url";}
		}
		
		/// <summary>
		/// Loads the values from the table kb_viewer based on the viewerid given and updates
		/// the properties of the Fendetec.DMS.viewers object
		/// </summary>
		/// <param name="str_viewerid">The viewer id of the viewer to be read</param>
		/// <returns>Retrun value from the function</returns>
		public int load(string str_viewerid) {
			string str_sql="";
			int ret_val=-1;
			try {
				// Quotes are doubled to stay inside the literal. A null id is sent as an empty
				// string, which is what getviewerurl passes when no extension matched.
				str_sql="Select "+ selectedcolumns +" from "+obj_db.defaultdb+"kb_viewer kb_viewer "+obj_db.nolock+" where viewer_id = '"+(str_viewerid??"").Replace("'","''")+"'";
				ret_val = obj_db.GetDataSet(str_sql,out obj_dataset);
				if(ret_val!=0)
					return ret_val;
			}
			catch(Exception obj_exception) {
				obj_db.logerror(obj_exception,"load",str_sql);	
			}
			// If an exception occurred, the code is -1 when it came before GetDataSet returned,
			// otherwise GetDataSet's code.
			return ret_val;
		}

		/// <summary>
		/// readonly. Name of the viewer
		/// </summary>
		public string name{
			get{ if(ifexists) return obj_dataset.Tables[0].Rows[0][1].ToString(); return null;}
		}
		
		/// <summary>
		/// readonly. Viwerid of the viewer
		/// </summary>
		public string id {
			get{ if(ifexists) return obj_dataset.Tables[0].Rows[0][0].ToString(); return null;}
		}
		
		/// <summary>
		///  readonly. viewerurl of the viewer
		/// </summary>
		public string viewerurl {
			get{ if(ifexists) return obj_dataset.Tables[0].Rows[0][2].ToString();return null;}
		}

		/// <summary>
		/// Adds a viewer based on the properties to the table kb_viewer on the database
		/// </summary>
		/// <param name="str_viewername">Viewer Name</param>
		/// <param name="str_viewerurl">viewerurl associated with the viewername</param>
		/// <param name="str_viewerid">By-ref parameter which returns the new viewerid associated with the new viewername</param>
		/// <returns>Retrun value from the function</returns>
		public int add(string str_viewername,string str_viewerurl,out string str_viewerid) {
			
			// Set first so every early return leaves an empty id.
			str_viewerid="";

			string str_sql="";
			int ret_val=-1;
			string str_flag="";

			try {

				// The checks run in this order: name (limit 200) fails with 209003, then URL
				// (limit 1000) fails with 209004. A duplicate name returns 209001.
				if( !(glbfunctions.ValidateParameter(str_viewername,true,true,true,200)) ) {
					return 209003;
				}

				if( !(glbfunctions.ValidateParameter(str_viewerurl,true,true,true,1000)) ) {
					return 209004;
				}
					
				/* check whether the viewer name already exists in the databaase or not */
				str_sql="select count(*) from "+obj_db.defaultdb+"kb_viewer "+ obj_db.nolock +" where viewer_name = '"+str_viewername.Replace("'","''")+"'";
				ret_val=obj_db.GetSingleValue(str_sql,0,out str_flag);
				if( ret_val!=0 )
					return ret_val;
				if( Convert.ToInt32(str_flag)>0 ) {
					return 209001;
				}
                
				//generate the viewerid 
				str_viewerid=glbfunctions.getuniquenumber(obj_user.user_kid);
                
				/* insert a row in the kb_viewer */
				str_sql="Insert into "+obj_db.defaultdb+"kb_viewer "+ obj_db.rowlock +" (viewer_name,viewer_id,viewer_url) Values (N'"+str_viewername.Replace("'","''")+"'," +
				"'"+str_viewerid+"','"+str_viewerurl.Replace("'","''") +"')";
				ret_val= obj_db.Execute(str_sql);	
										
			}
			catch(Exception obj_exception) {
				obj_db.logerror(obj_exception,"add",str_sql);
				ret_val=-1;
			}
			return ret_val;
		}

		/// <summary>
		/// Edits a Viewer details in the database using the properties entered
		/// </summary>
		/// <param name="str_viewername">Viewer name to be changed to</param>
		/// <param name="str_viewerurl">Viewer url to be changed to</param>
		/// <returns>Retrun value from the function</returns>
		public int edit(string str_viewername,string str_viewerurl) {
			int ret_val=-1;
			string str_sql="";
			string str_flag="";
			try {
				if(!ifexists) {
					// Without a loaded row this returns 7004, a different code from the 209002
					// that delete and getnoofextensions return.
					return 7004;
				}

				if( !(glbfunctions.ValidateParameter(str_viewername,true,true,true,200)) ) {
					return 209003;
				}

				if( !(glbfunctions.ValidateParameter(str_viewerurl,true,true,true,1000)) ) {
					return 209004;
				}
				
				/* check whether the viewer name already exists in the databaase or not */
				str_sql="select count(viewer_name) from "+obj_db.defaultdb+"kb_viewer "+ obj_db.nolock +" where viewer_name = '"+str_viewername.Replace("'","''")+"' and viewer_id != '"+this.id.Replace("'","''")+"' ";
				// Excluding this record's own id lets an unchanged name be saved without a false
				// duplicate.
				ret_val=obj_db.GetSingleValue(str_sql,0,out str_flag);
				if( ret_val!=0 )
					return ret_val;
				if( Convert.ToInt32(str_flag)>0 ) {
					return 209001;
				}
                
				/* update a single row in the kb_viewer */
				str_sql="update "+obj_db.defaultdb+"kb_viewer "+ obj_db.rowlock +" set viewer_name = N'"+ str_viewername.Replace("'","''") + "',viewer_url = '" + str_viewerurl.Replace("'","''") +"' where viewer_id = '" + this.id.Replace("'","''") + "'";
				// Keyed on the loaded id. The in-memory row keeps the old name and URL until
				// reloaded.
				ret_val= obj_db.Execute(str_sql);	

			}
			catch(Exception obj_exception) {
				obj_db.logerror(obj_exception,"edit",str_sql);	
				ret_val=-1;
			}
			return ret_val;
		}
		
		/// <summary>
		/// Deletes a viewer item from the table kb_viewer
		/// </summary>
		/// <returns>Retrun value from the function</returns>
		public int delete() {
			string str_sql="";
			int ret_val=-1;
			try {
				if(!ifexists) {
					return 209002;
				}

				/* delete the record from the database if it exists */
				str_sql="delete from "+ obj_db.defaultdb+"kb_viewer "+ obj_db.rowlock+" where viewer_id ='"+ this.id.Replace("'","''") +"'";
				// Only kb_viewer is touched. kb_extensionmap rows holding this viewer_id stay, and
				// getnoofextensions lists them.
				ret_val= obj_db.Execute(str_sql);
				if(ret_val!=0) {		
					return ret_val;
				}
			}
			catch(Exception obj_exception) {
				obj_db.logerror(obj_exception,"delete",str_sql);
				ret_val=-1;
			}
			return ret_val;
		}

		/// <summary>
		/// Returns a dataset of extensions which have this viewer associated with them
		/// </summary>
		/// <param name="obj_dataset">The dataset containing the extension records</param>
		/// <returns>Retrun value from the function</returns>
		public int getnoofextensions(out DataSet obj_dataset) {
			// The out DataSet is set before the 209002 check, so callers get null on that path.
			obj_dataset=null;
			string str_sql="";
			int ret_val=-1;
			try {

				if(!ifexists) {
					return 209002;
				}

				// This returns the matching rows rather than a number. The count is
				// Tables[0].Rows.Count.
				str_sql="select extension,viewer_id from "+obj_db.defaultdb+"kb_extensionmap "+obj_db.nolock+" where viewer_id ='"+this.id.Replace("'","''")+"'";
				ret_val = obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(Exception obj_exception) {
				obj_db.logerror(obj_exception,"getnoofextensions",str_sql);
				ret_val=-1;
			}
			return ret_val;
		}


		#region " Instance Disposing Tasks "

		private bool IsDisposed=false;

		protected virtual void Dispose(bool disposedStatus) {
			// The finalizer path (false) releases nothing. IsDisposed changes only on the true
			// path.
			if (!IsDisposed) {
				if (disposedStatus) {
					obj_user=null;
					obj_db=null;
					if(obj_dataset!=null)
						obj_dataset.Dispose();
					obj_dataset=null;
					IsDisposed=true;
				}
			}
		}

		/// <summary>
		/// To be used when the calling function does not explicitly calls for garbage collection
		/// on the object
		/// </summary>
		public void Dispose() {
			Dispose(true);
			// Cleanup is already done, so the finalizer is not needed.
			GC.SuppressFinalize(this);
		}
		
		~viewers() {
			Dispose(false);
		}

		#endregion


	}
}
