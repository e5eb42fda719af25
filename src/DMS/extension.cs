using System;
using System.Data;
using System.Data.OleDb;

using System.Security.Cryptography;

using Fendetec.Util;

using Fendetec.Security;

namespace Fendetec.DMS {
	/// <summary>
	/// Class extension provides the details of the Extension in the Extension Detail Master
	/// </summary>
	public class extension:IDisposable {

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
			// Clone copies only the schema, so the new DataSet has the same Tables[0] columns and
			// no rows. ImportRow then adds a copy of the given row. Each object ends up with its
			// own one-row table, and the parent DataSet can be disposed afterwards without
			// affecting it.
			obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
		}

		/// <summary>
		/// Returns true if the datarow exists with some data in the object
		/// </summary>
		public bool ifexists
		{
			get {
				// Every read property depends on this check. With no loaded row, id, name and
				// viewerid return null instead of throwing.
				if(obj_dataset!=null && obj_dataset.Tables[0].Rows.Count>0)
					return true;
				return false;
			}
		}

		/// <summary>
		/// Selected columns which can be retrieved from the Extension map table
		/// </summary>
		public string selectedcolumns {
			// The column order is a contract: id, name and viewerid read positions 0, 1 and 2 of
			// this list. Reordering or inserting columns here shifts what those properties return.
			get {return "extension_id,extension,viewer_id";}
		}

		/// <summary>
		/// Loads the values from the table kb_extensionmap based on the extension_id given and updates
		/// the properties of the Fendetec.DMS.extension object
		/// </summary>
		/// <param name="str_extensionid">The extension id of the extension to be read</param>
		/// <returns>Retrun value from the function</returns>
		public int load(string str_extensionid) {
			string str_sql="";
			int ret_val=-1;
			try {
				// Doubling quotes keeps the value inside the SQL literal, so O'x is sent as
				// 'O''x'. A null id is sent as an empty string rather than throwing.
				str_sql="Select "+ selectedcolumns +" from "+obj_db.defaultdb+"kb_extensionmap "+obj_db.nolock+" where extension_id = '"+(str_extensionid??"").Replace("'","''")+"'";
				// Zero from GetDataSet is success. Any other code is passed back to the caller
				// unchanged.
				ret_val = obj_db.GetDataSet(str_sql,out obj_dataset);
				if(ret_val!=0)
					return ret_val;
			}
			catch(Exception obj_exception) {
				// ret_val is not reset here. The caller gets -1 if the exception came before
				// GetDataSet returned, otherwise GetDataSet's own code.
				obj_db.logerror(obj_exception,"load",str_sql);	
			}
			return ret_val;
		}

		/// <summary>
		/// Loads the values from the table kb_extensionmap based on the extensionname given and updates
		/// the properties of the Fendetec.DMS.extension object
		/// </summary>
		/// <param name="str_extension">The extension name for the extension to be loaded</param>
		/// <returns>Retrun value from the function</returns>
		public int loadbyname(string str_extension) {
			string str_sql="";
			int ret_val=-1;
			try {
				// Same as load but keyed on the extension name, which getviewerurl uses to find
				// the row.
				str_sql="Select "+ selectedcolumns +" from "+obj_db.defaultdb+"kb_extensionmap "+obj_db.nolock+" where extension = '"+(str_extension??"").Replace("'","''")+"'";
				ret_val = obj_db.GetDataSet(str_sql,out obj_dataset);
				if(ret_val!=0)
					return ret_val;
			}
			catch(Exception obj_exception) {
				obj_db.logerror(obj_exception,"loadbyname",str_sql);	
			}
			return ret_val;
		}
		
		/// <summary>
		/// readonly. Extension name of the extension
		/// </summary>
		public string name{
			get{ if(ifexists) return obj_dataset.Tables[0].Rows[0][1].ToString(); return null;}
		}
		
		/// <summary>
		/// readonly. Extensionid of the extension
		/// </summary>
		public string id {
			get{ if(ifexists) return obj_dataset.Tables[0].Rows[0][0].ToString(); return null;}
		}

		/// <summary>
		///  Viewer id associated with the extension
		/// </summary>
		public string viewerid {
			get{ if(ifexists) return obj_dataset.Tables[0].Rows[0][2].ToString();return null;}
		}



		/// <summary>
		/// Adds an Extension based on the properties to the table kb_extensionmap on the database
		/// </summary>
		/// <param name="str_extension">Extension Name</param>
		/// <param name="str_viewerid">viewerid associated with the extension</param>
		/// <param name="str_extensionid">By-ref parameter which returns the new extensionid associated with the new extension</param>
		/// <returns>Retrun value from the function</returns>
		public int add(string str_extension,string str_viewerid,out string str_extensionid) {
			
			// An out parameter must be set on every path. Callers therefore see an empty id
			// whenever no row was added, including early error returns.
			str_extensionid="";

			string str_sql="";
			int ret_val=-1;
			string str_flag="";

			try {

				// The checks run in this order: name (limit 10) fails with 209008, then viewer id
				// (limit 30) fails with 209005. If both fail, the caller sees 209008.
				if( !(glbfunctions.ValidateParameter(str_extension,true,true,true,10)) ) {
					return 209008;
				}

				if( !(glbfunctions.ValidateParameter(str_viewerid,true,true,true,30)) ) {
					return 209005;
				}
					
				/* check whether the extension name already exists in the databaase or not */
				str_sql="select count(*) from "+obj_db.defaultdb+"kb_extensionmap "+ obj_db.nolock +" where extension = '"+str_extension.Replace("'","''")+"'";
				// A non-zero code from GetSingleValue is returned before str_flag is parsed. A
				// count above 0 means the name is taken, which returns 209006.
				ret_val=obj_db.GetSingleValue(str_sql,0,out str_flag);
				if( ret_val!=0 )
					return ret_val;
				if( Convert.ToInt32(str_flag)>0 ) {
					return 209006;
				}
                
				//generate the extensionid 
				str_extensionid=glbfunctions.getuniquenumber(obj_user.user_kid);
                
				/* insert a row in the kb_extensionmap */
				str_sql="Insert into "+obj_db.defaultdb+"kb_extensionmap "+ obj_db.rowlock +" (extension_id,extension,viewer_id) Values ('"+str_extensionid+"'," +
				"'"+str_extension.Replace("'","''")+"','"+ (str_viewerid??"").Replace("'","''") +"')";
				// Execute's code becomes the method's result, with 0 meaning success.
				ret_val= obj_db.Execute(str_sql);	
										
			}
			catch(Exception obj_exception) {
				// Any exception is logged with the SQL built so far and reported as -1.
				obj_db.logerror(obj_exception,"add",str_sql);
				ret_val=-1;
			}
			return ret_val;
		}

		/// <summary>
		/// Edits the loaded Extension with new details
		/// </summary>
		/// <param name="str_extension">Extension name to be changed to</param>
		/// <param name="str_viewerid">Viewer id to be associated with the extension</param>
		/// <returns>Retrun value from the function</returns>
		public int edit(string str_extension,string str_viewerid) {
			int ret_val=-1;
			string str_sql="";
			string str_flag="";
			try {
				// edit works on a row already loaded by load, loadbyname or datarow. Without one
				// it returns 209007 before any validation.
				if(!ifexists) {
					return 209007;
				}

				// Same limits and codes as add: 209008 for the name, 209005 for the viewer id.
				if( !(glbfunctions.ValidateParameter(str_extension,true,true,true,10)) ) {
					return 209008;
				}

				if( !(glbfunctions.ValidateParameter(str_viewerid,true,true,true,30)) ) {
					return 209005;
				}
				
				/* check whether the extension name already exists in the databaase or not */
                str_sql="select count(extension) from "+obj_db.defaultdb+"kb_extensionmap "+ obj_db.nolock +" where extension = '"+str_extension.Replace("'","''")+"' and extension_id != '"+this.id.Replace("'","''")+"' ";
				// The duplicate check excludes this record's own id, so saving with an unchanged
				// name passes. Example: renaming "pdf" to "pdf" finds only itself, giving a count
				// of 0.
				ret_val=obj_db.GetSingleValue(str_sql,0,out str_flag);
				if( ret_val!=0 )
					return ret_val;
				if( Convert.ToInt32(str_flag)>0 ) {
					return 209006;
				}
                
				/* update a single row in the kb_extensionmap */
				str_sql="update "+obj_db.defaultdb+"kb_extensionmap "+ obj_db.rowlock +" set extension = N'"+ str_extension.Replace("'","''") + "',viewer_id = '" + (str_viewerid??"").Replace("'","''") +"' where extension_id = '" + this.id.Replace("'","''") + "'";
				// The update is keyed on the loaded id. The in-memory row is not refreshed, so
				// name and viewerid keep their old values until reloaded.
				ret_val= obj_db.Execute(str_sql);	

			}
			catch(Exception obj_exception) {
				obj_db.logerror(obj_exception,"edit",str_sql);	
				ret_val=-1;
			}
			return ret_val;
		}
		
		/// <summary>
		/// Deletes an extension item from the table kb_extensionmap
		/// </summary>
		/// <returns>Retrun value from the function</returns>
		public int delete() {
			string str_sql="";
			int ret_val=-1;
			try {
				// A loaded row is required; otherwise the method returns 209007.
				if(!ifexists) {
					return 209007;
				}

				/* delete the record from the database if it exists */
				str_sql="delete from "+ obj_db.defaultdb+"kb_extensionmap "+ obj_db.rowlock+" where extension_id ='"+ this.id.Replace("'","''") +"'";
				// Only the database row is removed. The loaded copy stays, so ifexists and id
				// still report it afterwards.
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
		/// Returns the viewer url associated with the extension
		/// </summary>
		/// <param name="str_extension">The extension for which url to be retrieved</param>
		/// <param name="str_url">By-ref parameter for the viewer url</param>
		/// <returns>Retrun value from the function</returns>
		public int getviewerurl(string str_extension,out string str_url) {
			string str_sql="";
			str_url="";
			int ret_val=-1;

			try {
				// This replaces the row this object holds. Afterwards id, name and viewerid
				// describe the looked-up extension.
				ret_val = loadbyname(str_extension);
				if(ret_val!=0)
					return ret_val;

				viewers obj_viewers=new viewers();
				obj_viewers.db=obj_db;
				obj_viewers.loggedinuser=obj_user;

				// If no extension matched, viewerid is null and viewers.load receives it as null.
				// str_url is read whatever load returns, so it is null when no viewer row was
				// found.
				ret_val = obj_viewers.load(this.viewerid);
				str_url=obj_viewers.viewerurl;
				
				obj_viewers.Dispose();
				obj_viewers=null;

			}
			catch(Exception obj_exception) {
				// str_sql stays empty here because the queries are built inside loadbyname and
				// viewers.load.
				obj_db.logerror(obj_exception,"getviewerurl",str_sql);	
				ret_val=-1;
			}
			return ret_val;
		}

		#region " Instance Disposing Tasks "

		private bool IsDisposed=false;

		protected virtual void Dispose(bool disposedStatus) {
			// The finalizer path (false) releases nothing. IsDisposed is set only on the true
			// path, so an explicit Dispose still cleans up later.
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
		
		~extension() {
			Dispose(false);
		}

		#endregion


	}
}
