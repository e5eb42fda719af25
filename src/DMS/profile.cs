/*
 * Represents one form-processing profile, a row of kb_formprocess, and runs the import that turns
 * captured XML files into stored documents. A profile gets its data from load, which queries by
 * id, or from datarow, which copies a row handed over by profilelist. Every read-only property
 * then indexes that single row, guarded by ifexists. add, edit, delete and the parameter methods
 * write kb_formprocess and kb_formprocess_param through db, so db and loggedinuser must be set
 * first. add_document builds a settings XML with getxml, reads it back, and passes each XML file
 * in the file location through parseabixml, parsexml and adddocument, which stores the image in a
 * repository folder and moves the files to the backup or error location.
 */
using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.DMS.SqlStorage;

namespace Fendetec.DMS
{
	#region profile class
	/// <summary>
	/// Summary description for profile.
	/// </summary>
	public class profile: IDisposable
	{
		#region Private members declartion
		private karomidb obj_db;
		private user obj_user;
		/// <summary>
		/// Holds the loaded profile as table 0 of a dataset. It is null until load or datarow runs,
		/// and each column property reads row 0 of it.
		/// </summary>
		private DataSet obj_dataset;
		private bool IsDisposed;
		string str_repositoryid;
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

		#region dataRow
		/// <summary>
		/// Gives this profile its own one-row copy of a row from a list query. Clone copies only
		/// the schema and ImportRow then adds the row, so the column indexes match the parent's
		/// select list and the parent dataset can be disposed afterwards.
		/// </summary>
		internal void datarow(ref DataSet obj_parentdataset,ref DataRow obj_row)
		{
				obj_dataset=obj_parentdataset.Clone();
				obj_dataset.Tables[0].ImportRow(obj_row);
		}
		#endregion

		#region selectedcolumn
		/// <summary>
		/// Column list shared by load and profilelist.getallitems. Its order fixes the indexes the
		/// properties read, from 0 for profile_id to 9 for xmlfile_path, so reordering it means
		/// updating every property.
		/// </summary>
		public string selectedcolumn
		{
			get
			{				
				return " kb_formprocess.profile_id,kb_formprocess.profile_name,kb_formprocess.file_location,kb_formprocess.backup_location,kb_formprocess.error_location,kb_formprocess.repository_id,kb_formprocess.storage_path,kb_formprocess.contenttype_id,kb_formprocess.appl_type,kb_formprocess.xmlfile_path";
			}
		}
		#endregion

		#region XMLFilepath
		public string xmlfilepath
		{
			get
			{
				if(ifexists==true)
				{
					// Index 9 is xmlfile_path. Like the other string properties, it yields null
					// when no profile is loaded, while a database null yields an empty string
					// through ToString.
					return obj_dataset.Tables[0].Rows[0][9].ToString();
				}
				else
				{
					return null;
				}
			}		
		}
		#endregion

		#region Application Type
		public int appl_type
		{
			get
			{
				if(ifexists==true)
				{
					// appl_type is column 8, converted from its string form. When no profile is
					// loaded the property returns 0.
					return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][8].ToString());
				}
				else
				{
					return 0;
				}
			}		
		}
		#endregion

		#region ContentTypeID
		public string contenttypeid
		{
			get
			{
				if(ifexists==true)
				{
					return obj_dataset.Tables[0].Rows[0][7].ToString();
				}
				else
				{
					return null;
				}

			}		
		}
		#endregion

		#region storagepath
		public string  storagepath
		{
			get
			{
				if(ifexists==true)
				{
					// This is the raw stored path; getxml passes the rewritten form from
					// getstoragepath instead.
					return obj_dataset.Tables[0].Rows[0][6].ToString ();
				}
				else
				{
					return null;
				}

			}		
		}
		#endregion

		#region Repositoryid
		public string  repositoryid
		{
			get
			{
				if(ifexists==true)
				{
					return obj_dataset.Tables[0].Rows[0][5].ToString ();
				}
				else
				{
					return null;
				}

			}		
		}
		#endregion

		#region Error Location
		public string errorlocation
		{
			get
			{
				if(ifexists==true)
				{
					return obj_dataset.Tables[0].Rows[0][4].ToString();
				}
				else
				{
					return null;
				}

			}		
		}
		#endregion

		#region Backup Location
		public string backuplocation
		{
			get
			{
				if(ifexists==true)
				{
					return obj_dataset.Tables[0].Rows[0][3].ToString();
				}
				else
				{
					return null;
				}
			}		
		}
		#endregion

		#region FileLocation
		public string filelocation
		{
			get
			{
				if(ifexists==true)
				{
					return obj_dataset.Tables[0].Rows[0][2].ToString (); 
				}
				else
				{
					return null;
				}

			}		
		}
		#endregion

		#region Name
		public string name
		{
			get
			{
				if(ifexists==true)
				{
					return obj_dataset.Tables[0].Rows[0][1].ToString ();
				}
				else
				{
					return null;
				}
			}		
		}
		#endregion

		#region KID
		public string id
		{
			get
			{
				if(ifexists==true)
				{
					// profile_id at index 0. edit, delete and the parameter methods all put this
					// value into their where clauses.
					return obj_dataset.Tables[0].Rows[0][0].ToString ();
				}
				else
				{
					return null;
				}
			}		
		}
		#endregion

		#region Ifexists
		public bool ifexists
		{
			get
			{
				// True only when a dataset is present and its first table has at least one row, so
				// a query that matched no row leaves this false.
				if(obj_dataset !=null && obj_dataset.Tables[0].Rows.Count>0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		#endregion

		#endregion

		#region Constructor
		public profile()
		{
		}
		#endregion

		#region database methods
		
		#region Load Profile
		/// <summary>
		/// Replaces the held dataset with the result of selecting this id. Single quotes are
		/// doubled before the id goes into the literal, so a'b becomes a''b, and a null id becomes
		/// an empty literal. Returns GetDataSet's code, or -1 after logging an exception.
		/// </summary>
		public int load(string str_profileid)
		{
			string str_sql="";
			int int_returncode=-1;             
			try
			{
				str_sql=" select " + selectedcolumn + " from " + obj_db.configdb + "kb_formprocess kb_formprocess " + obj_db.nolock +" where kb_formprocess.profile_id = '"+ (str_profileid == null ? null : str_profileid.Replace("'","''")) +"'";
				int_returncode=obj_db.GetDataSet(str_sql,out obj_dataset);
				if(int_returncode!=0)
				{
					return int_returncode;
				}
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.DMS.profile.load",str_sql);	
				int_returncode=-1;															  
			}
			return int_returncode;
		}
		#endregion

		#region Add Profile
		/// <summary>
		/// Creates a profile under a newly generated id and returns it, loaded, through
		/// obj_profile. The id comes from getuniquenumber on the logged-in user's kid, so
		/// loggedinuser must be set; a null user throws inside the try, and the exception is logged
		/// and -1 returned.
		/// </summary>
		public int add(string str_profilename , string str_filelocation, string str_bkuplocation , string str_errorlocation, string str_repositoryid, string str_storagepath, string str_contenttypeid , int int_type, string str_xmlfilepath , out string str_profileid , out profile obj_profile)
		{
			obj_profile=null;						
			str_profileid="";
			int int_returncode=-1;
			try
			{				
				str_profileid=glbfunctions.getuniquenumber(obj_user.user_kid.ToString());
				int_returncode=add(str_profileid,str_profilename,str_filelocation,str_bkuplocation,str_errorlocation,str_repositoryid,str_storagepath,str_contenttypeid,int_type,str_xmlfilepath,out obj_profile);
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.DMS.profile.add(out str_profileid)","");																				
				int_returncode=-1;
			}
			return int_returncode ;
		}
		#endregion

		#region Add Profile
		/// <summary>
		/// Validates every field in order and returns the code of the first that fails, 170401
		/// through 170409, then 170410 when another profile already has the name. Only after the
		/// insert returns 0 does it build a new profile with the same db and user and load it, so
		/// the returned code is load's.
		/// </summary>
		private int add(string str_profileid,string str_profilename , string str_filelocation, string str_bkuplocation , string str_errorlocation, string str_repositoryid, string str_storagepath, string str_contenttypeid , int int_type, string str_xmlfilepath , out profile obj_profile)
		{
			obj_profile=null;						
			string str_sql="";			
			string str_count="";
			int int_returncode=-1;
			
			try
			{
				if(!glbfunctions.ValidateParameter(str_profileid,true,true,true,30))
				{
					return 170401;
				}

				if(!glbfunctions.ValidateParameter(str_profilename,true,true,false,100))
				{
					return 170402;
				}

				if(!glbfunctions.ValidateParameter(str_filelocation,true,true,false,100))
				{
					return 170403;
				}

				if(!glbfunctions.ValidateParameter(str_bkuplocation , true , true , false , 100))
				{
					return 170404;
				}

				if(!glbfunctions.ValidateParameter(str_errorlocation,true,true,false,100))
				{
					return 170405;
				}
				
				if(!glbfunctions.ValidateParameter(str_repositoryid,true,true,true,30))
				{
					return 170406;
				}

				if(!glbfunctions.ValidateParameter(str_storagepath,true,true,false,100))
				{
					return 170407;
				}

				if(!glbfunctions.ValidateParameter(str_contenttypeid,true,true,true,30))
				{
					return 170408;
				}

				if(!glbfunctions.ValidateParameter(int_type.ToString(),true,true,true,5))
				{
					return 170409;
				}
				

				// Uniqueness check by name across all profiles. The count comes back as text and
				// is converted, so a count of 1 stops the insert with 170410.
				str_sql="select count(profile_name) from " + obj_db.configdb + "kb_formprocess " + obj_db.nolock +" where profile_name = N'" + str_profilename.Replace("'","''") + "'";
				int_returncode=obj_db.GetSingleValue(str_sql,0,out str_count);
				if(Convert.ToInt32(str_count)>0)
				{
					return 170410;
				}
				// Text values go in as N-prefixed literals with quotes doubled; int_type goes in
				// as a bare number.
				str_sql="insert into " + obj_db.configdb + "kb_formprocess " + obj_db.rowlock + " (profile_id,profile_name,file_location,backup_location,error_location,repository_id,storage_path,contenttype_id,appl_type,xmlfile_path) values ('" + str_profileid + "',N'" + str_profilename.Replace("'","''") + "',N'" + str_filelocation.Replace("'","''") + "',N'" + str_bkuplocation.Replace("'","''") + "',N'" + str_errorlocation.Replace("'","''") + "','" + str_repositoryid.Replace("'","''") + "',N'" + str_storagepath.Replace("'","''") + "','" + str_contenttypeid.Replace("'","''") + "'," + int_type + ",N'" + str_xmlfilepath.Replace("'","''") + "')";
				int_returncode=obj_db.Execute(str_sql);										
				if(int_returncode!=0)
				{
					return int_returncode;
				}																

				// The new profile reads its row back from the database instead of reusing the
				// arguments, so its properties show what was stored.
				obj_profile=new profile();
				obj_profile.db=obj_db ;                                
				obj_profile.loggedinuser=obj_user ;										
				int_returncode=obj_profile.load(str_profileid);
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.DMS.profile.add()",str_sql);										
			}
			return int_returncode ;												
		}
		#endregion

		#region Edit Profile
		/// <summary>
		/// Updates the loaded profile's row, keyed by id. It needs a loaded profile, returning
		/// 170411 otherwise, and uses the same validation codes as add, without the id check. The
		/// held dataset is not refreshed, so the properties keep their old values until load is
		/// called again.
		/// </summary>
		public int edit(string str_profilename , string str_filelocation, string str_bkuplocation , string str_errorlocation,string str_repositoryid, string str_storagepath, string str_contenttypeid , int int_type , string str_xmlfilepath)
		{			
			int int_returncode=-1;
			string str_sql="";
			string str_count="";
									
			try
			{
				if(!ifexists)
				{
					return 170411;
				}
				if(!glbfunctions.ValidateParameter(str_profilename,true,true,false,100))
				{
					return 170402;
				}

				if(!glbfunctions.ValidateParameter(str_filelocation,true,true,false,100))
				{
					return 170403;
				}

				if(!glbfunctions.ValidateParameter(str_bkuplocation,true,true,false,100))
				{
					return 170404;
				}

				if(!glbfunctions.ValidateParameter(str_errorlocation,true,true,false,100))
				{
					return 170405;
				}
				
				if(!glbfunctions.ValidateParameter(str_repositoryid,true,true,true,30))
				{
					return 170406;
				}

				if(!glbfunctions.ValidateParameter(str_storagepath,true,true,false,100))
				{
					return 170407;
				}

				if(!glbfunctions.ValidateParameter(str_contenttypeid,true,true,true,30))
				{
					return 170408;
				}

				if(!glbfunctions.ValidateParameter(int_type.ToString(),true,true,true,5))
				{
					return 170409;
				}

															
				// The name check excludes this profile's own id, so saving with an unchanged name
				// does not return 170410.
				str_sql="select count(profile_name) from " + obj_db.configdb + "kb_formprocess  " + obj_db.nolock + " where profile_name = '" + str_profilename.Replace("'","''")+"' and profile_id != '"+ id +"'";
				int_returncode=obj_db.GetSingleValue(str_sql,0,out str_count);
				if(Convert.ToInt32(str_count)>0)
				{
					return 170410;
				}
				
				str_sql="update " + obj_db.configdb + "kb_formprocess " + obj_db.rowlock + "  set profile_name = N'" + str_profilename.Replace("'","''") + "', file_location = N'" + str_filelocation.Replace("'","''") + "',backup_location = N'" + str_bkuplocation.Replace("'","''") + "',error_location = N'" + str_errorlocation.Replace("'","''") + "',repository_id = '" + str_repositoryid.Replace("'","''") + "',storage_path = N'" + str_storagepath.Replace("'","''") + "',contenttype_id = '" + str_contenttypeid.Replace("'","''") + "',appl_type = " + int_type + ",xmlfile_path = N'" + str_xmlfilepath.Replace("'","''") + "' where profile_id = '" + id + "'";
				int_returncode=obj_db.Execute(str_sql);			
				if(int_returncode!=0)
				{
					return int_returncode;
				}
			}
			catch(Exception e)
			{				
				obj_db.logerror(e,"Fendetec.DMS.profile.edit",str_sql);										
				int_returncode=-1;
			}
			return int_returncode;																
		}
		#endregion

		#region Delete Profile
		/// <summary>
		/// Removes the profile row first and its parameter rows second. If the first delete returns
		/// non-zero, the parameters stay in place and that code is returned. The held dataset is
		/// kept, so ifexists remains true afterwards.
		/// </summary>
		public int delete()
		{
			string str_sql="";			
			int int_returncode=-1;
									
			try
			{
				if(!ifexists)
				{
					return 170411;
				}
				str_sql="delete from " + obj_db.configdb+ "kb_formprocess  " + obj_db.rowlock + " where profile_id ='" + id + "'";
				int_returncode=obj_db.Execute(str_sql);									
				if(int_returncode!=0)
				{
					return int_returncode;
				}

				str_sql="delete from " + obj_db.configdb + "kb_formprocess_param  " + obj_db.rowlock + " where profile_id ='" + id + "'";
				int_returncode=obj_db.Execute(str_sql);
			}
			catch(Exception e)
			{				
				obj_db.logerror(e,"Fendetec.DMS.profile.delete",str_sql);										
				int_returncode=-1;
			}
			return int_returncode;																			
		}
		#endregion

		#region Get Profile  Types
		/// <summary>
		/// Lists type_id and type_name from kb_form_process_type. It does not depend on a loaded
		/// profile and leaves obj_ds null when an exception occurs.
		/// </summary>
		public int gettypes(out DataSet obj_ds)
		{
			obj_ds=null;
			string str_sql="";
			int int_returncode=-1;
									
			try
			{
				str_sql="select type_id,type_name from " + obj_db.configdb + "kb_form_process_type " + obj_db.nolock;
				int_returncode=obj_db.GetDataSet(str_sql,out obj_ds);
				if(int_returncode!=0)
				{
					return int_returncode;
				}
			}
			catch(Exception e)
			{				
				obj_db.logerror(e,"Fendetec.DMS.profile.gettypes",str_sql);										
				int_returncode=-1;
			}
			return int_returncode;
		}
		#endregion

		#region Profile Parameters

		#region Get Profile Parameters
		/// <summary>
		/// The out argument shadows the field of the same name, so the held profile row is
		/// untouched. Rows come back ordered by order_id, with formparameter at column 0 and
		/// xmlparameter at column 1, the indexes getparamxml reads. With no profile loaded, id is
		/// null and the query matches profile_id = ''.
		/// </summary>
		public int getparameters(out DataSet obj_dataset)
		{
			obj_dataset=null;
			int int_returncode=-1;
			string str_sql="";
			try
			{				
				str_sql="select formparameter,xmlparameter,order_id from " + obj_db.configdb + "kb_formprocess_param " + obj_db.nolock + " where profile_id='" + id + "' order by order_id";				
				int_returncode=obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.DMS.profile.getparameters",str_sql);										
				int_returncode=-1;
			}
			return int_returncode;
		}
		#endregion

		#region Truncate Params
		/// <summary>
		/// Deletes every parameter row of the loaded profile, or returns 170411 if none is loaded.
		/// </summary>
		public int truncate_param()
		{
			int int_returncode=-1;
			string str_sql="";
			try
			{
				if(!ifexists)
				{
					return 170411;
				}
				str_sql="delete from " + obj_db.configdb+ "kb_formprocess_param " + obj_db.rowlock + " where profile_id = '"+ id +"'";				
				int_returncode=obj_db.Execute(str_sql);
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.DMS.profile.truncate_param",str_sql);										
				int_returncode=-1;
			}
			return int_returncode;
		}
		#endregion

		#region Add Parameter
		/// <summary>
		/// Adds one mapping row with a generated map id. Validation failures return 170412 for the
		/// form parameter, 170413 for the order id and 170414 for the xml parameter, checked in
		/// that order after the 170411 loaded-profile check.
		/// </summary>
		public int addparameter(string str_formparam, string str_xmlparam,int int_orderid)
		{			
			int int_returncode=-1;
			string str_sql="";
			string str_mapid="";
			try
			{
				if(!ifexists)
				{
					return 170411;
				}
				
				if(!glbfunctions.ValidateParameter(str_formparam,true,true,true,200))
				{
					return 170412;
				}

				if(!glbfunctions.ValidateParameter(int_orderid.ToString(),true,true,true,1))
				{
					return 170413;
				}

				if(!glbfunctions.ValidateParameter(str_xmlparam,true,false,false,200))
				{
					return 170414;
				}


				// map_id comes from the same unique-number helper as profile ids, seeded with the
				// user's kid, so loggedinuser must be set.
				str_mapid=glbfunctions.getuniquenumber(obj_user.user_kid);
				
				str_sql="insert into " + obj_db.configdb + "kb_formprocess_param " + obj_db.rowlock +" (profile_id,map_id,formparameter,xmlparameter,order_id) values ('" + id + "','" + str_mapid + "',N'" + str_formparam.Replace("'","''") + "',N'" + str_xmlparam.Replace("'","''") + "'," + int_orderid + ") ";
				int_returncode=obj_db.Execute(str_sql);
				if(int_returncode!=0)
				{
					return int_returncode;
				}
																																			
			}
			catch(Exception e)
			{				
				obj_db.logerror(e,"Fendetec.DMS.profile.addparameter",str_sql);										
				int_returncode=-1;
			}
			return int_returncode;																
		}
		#endregion

		#endregion

		#region Do Abi Scan

		#region Get XML
		/// <summary>
		/// Builds the settings document that add_document reads back, shaped as Abi/Dms with a file
		/// element (location, backup, error), a repository element (id, storagelocation,
		/// contenttypeid) and a parameters element. Attribute values go through encodexml, so
		/// characters such as &amp; or quotes in paths do not break the markup. The returned code
		/// is getparamxml's, and str_xml is still completed when that fails.
		/// </summary>
		public int getxml(out string str_xml)
		{
			str_xml="";
			string str_paramxml="";
			string str_storagelocation="";
			int int_returncode=-1;
			try
			{
				str_xml="<Abi><Dms>" ;
				str_xml = str_xml + "<file location=\"" + glbfunctions.encodexml(filelocation)  + "\" backup=\"" + glbfunctions.encodexml(backuplocation) + "\" error=\"" + glbfunctions.encodexml(errorlocation) + "\" />" ;								

				// storagelocation is the rewritten path from getstoragepath, not the raw
				// storagepath column.
				str_storagelocation=getstoragepath(repositoryid);
				str_xml = str_xml + "<repository id=\"" + glbfunctions.encodexml(repositoryid) + "\" storagelocation=\"" + glbfunctions.encodexml(str_storagelocation)+ "\" contenttypeid=\"" +  glbfunctions.encodexml(contenttypeid) + "\" />";						
				
				int_returncode =getparamxml(out str_paramxml);
				str_xml=str_xml + str_paramxml;

				str_xml = str_xml + "</Dms></Abi>";
			}
			catch(Exception e)
			{				
				obj_db.logerror(e,"Fendetec.DMS.profile.getxml","");										
				int_returncode=-1;
			}
			return int_returncode;																				
		}
		#endregion

		#region Get Storage Path
		/// <summary>
		/// Loads the repository by id and replaces its name followed by a slash in storagepath with
		/// /root/. For example, repository name Archive with storagepath Archive/Invoices gives
		/// /root/Invoices. Every occurrence is replaced, and a path without that text comes back
		/// unchanged.
		/// </summary>
		private string getstoragepath(string str_repositoryid)
		{
			string str_storagelocal ="";						
			adminrepository obj_repository=new adminrepository ();
			obj_repository.db =obj_db;
			obj_repository.loggedinuser=obj_user;
			obj_repository.load(str_repositoryid);
			str_storagelocal = obj_repository.name;
			obj_repository.Dispose();
			return storagepath.Replace(str_storagelocal + "/" ,"/root/");		
		}
		#endregion

		#region Get param Xml
		/// <summary>
		/// Emits one parameter element per mapping row, with xsl taken from xmlparameter and
		/// formparameter from formparameter; getabhimap later matches on formparameter and returns
		/// xsl. With no rows the result is an empty parameters element. If getparameters fails, its
		/// code is returned and str_paramxml stays empty.
		/// </summary>
		private int getparamxml(out string str_paramxml)
		{						
			str_paramxml="";
			DataSet obj_ifSet=null;
			int int_returncode=-1;
			try
			{
				int_returncode=getparameters(out obj_ifSet);
				if(int_returncode!=0)
				{
					return int_returncode;
				}
								
				str_paramxml = "<parameters>" ;
				if(obj_ifSet !=null)
				{
					if(obj_ifSet.Tables[0].Rows.Count>0)
					{
						for(int i=0;i<obj_ifSet.Tables[0].Rows.Count;i++)
						{												
							str_paramxml = str_paramxml + "<parameter xsl=\"" +glbfunctions.encodexml (obj_ifSet.Tables[0].Rows[i][1].ToString())+ "\" formparameter=\"" + glbfunctions.encodexml(obj_ifSet.Tables[0].Rows[i][0].ToString())  +"\"/>";
						}						
					}
					obj_ifSet.Dispose();
				}

				obj_ifSet=null;
				str_paramxml = str_paramxml + "</parameters>" ;		
			}
			catch(Exception e)
			{				
				obj_db.logerror(e,"Fendetec.DMS.profile.getparamxml","");										
				int_returncode=-1;
			}
			return int_returncode;																							
		}
		#endregion

		#region Add Document
		/// <summary>
		/// Entry point of the import. It reparses the getxml output to read the settings back,
		/// loads the content type to get its template XML and parameter table, and opens the
		/// repository box and the folder at the storage location. The file location is scanned only
		/// when both the box and the folder exist.
		/// </summary>
		public int add_document()
		{
			String str_xml="";
			String str_repositoryid="";
			String str_storagepath="";
			String str_filelocation="";
			String str_icontenttypexml="";
			String str_backuplocation="";
			String str_errorlocation="";
			String str_icontenttypeid="";
			int int_returncode=-1;
			sqlfolder obj_IFop=null;
			DataSet obj_icontentparams=null;
			try
			{
				int_returncode=getxml(out str_xml);
				if(int_returncode!=0)
				{
					return int_returncode;
				}

				System.Xml.XmlDocument obj_xmldoc= new System.Xml.XmlDocument();				
				System.Xml.XmlNode obj_appnode=null;
				obj_xmldoc.LoadXml(str_xml);				
				if(obj_xmldoc.HasChildNodes==true)
				{
					// Values read here have been decoded by the XML parser, so paths arrive
					// without the encodexml escaping.
					str_repositoryid=obj_xmldoc.SelectNodes("//Dms/repository/@id").Item(0).InnerText;
					str_icontenttypeid=obj_xmldoc.SelectNodes("//Dms/repository/@contenttypeid").Item(0).InnerText;
					str_storagepath=obj_xmldoc.SelectNodes("//Dms/repository/@storagelocation").Item(0).InnerText;						
					str_filelocation=obj_xmldoc.SelectNodes("//Dms/file/@location").Item(0).InnerText;
					str_backuplocation=obj_xmldoc.SelectNodes("//Dms/file/@backup").Item(0).InnerText ;
					str_errorlocation=obj_xmldoc.SelectNodes("//Dms/file/@error").Item(0).InnerText ;
					// obj_appnode is the parameters element, the map list that getabhimap
					// searches.
					obj_appnode=obj_xmldoc.SelectNodes("//Dms/parameters").Item(0);

					contenttype obj_icontenttype=new contenttype();															
					obj_icontenttype.db=obj_db;
					obj_icontenttype.loggedinuser=obj_user;
					obj_icontenttype.load(str_icontenttypeid);
					str_icontenttypexml=obj_icontenttype.getxml();	
					// parsexml and parserepeat read this table by the isrepeat and parameter_id
					// column names and by index, using 0 as the parameter id, 7 as the template
					// XPath and 13 as a filter.
					int_returncode=obj_icontenttype.getparameters(ref obj_icontentparams);
					if(int_returncode!=0)
					{
						return int_returncode;
					}
					obj_icontenttype.Dispose();
					obj_icontenttype=null;

					sqlbox obj_sqlbox=new sqlbox();															
					obj_sqlbox.db =obj_db;
					obj_sqlbox.loggedinuser =obj_user;
					obj_sqlbox.load(str_repositoryid);
					if(obj_sqlbox.ifexists ==true)
					{
						// The folder is looked up by the rewritten virtual path, such as
						// /root/Invoices.
						obj_IFop=obj_sqlbox.getfolderbyvpath(str_storagepath);
						if(obj_IFop.ifexists==true)
						{							
							int_returncode = parseabilocation(ref obj_appnode,ref obj_IFop,ref obj_icontentparams,str_filelocation,str_icontenttypexml,str_backuplocation,str_errorlocation,str_icontenttypeid); 							
						}
						obj_IFop.Dispose();
						obj_IFop=null;
					
						obj_sqlbox.Dispose();

					}
					obj_sqlbox=null;
				}
				obj_xmldoc=null;
			}
			catch(Exception e)
			{				
				obj_db.logerror(e,"Fendetec.DMS.profile.create_document","");										
				int_returncode=-1;
			}
			return int_returncode;																												
		}
		#endregion

		#region Parse Abiscan Locatoion
		/// <summary>
		/// Processes each *.xml file directly inside the file location, one after another;
		/// subfolders are not searched. The result is the code of the last file, or 0 when there is
		/// none. A missing directory makes GetFiles throw, which is logged and returns -1.
		/// </summary>
		private int parseabilocation(ref System.Xml.XmlNode obj_maplist , ref sqlfolder obj_IFop,ref DataSet obj_parameters,string str_abilocation,string str_contenttypexml,string str_abibacklocation,string str_abierrorlocation,string str_contenttypeid)
		{
			int int_returncode=-1;
			try
			{
				string[] StrFiles=System.IO.Directory.GetFiles(str_abilocation,"*.xml");				
				if(StrFiles.Length!=0)
				{
					for(int i=0;i<StrFiles.Length;i++)
					{		
						int_returncode=parseabixml(ref obj_IFop,StrFiles[i],ref obj_maplist,ref obj_parameters,str_contenttypexml,str_abilocation,str_abibacklocation,str_abierrorlocation,str_contenttypeid);
					}

				}
				else
				{
					int_returncode=0;
				}
			}
			catch(Exception e)
			{				
				obj_db.logerror(e,"Fendetec.DMS.profile.parseabilocation","");										
				int_returncode=-1;
			}
			return int_returncode;																															
		}
		#endregion

		#region Parse Abbyy XML
		/// <summary>
		/// Handles one captured file. A fresh template is parsed from str_contenttypexml on each
		/// call, so values and cloned repeat rows from one file never carry into the next. The
		/// image file name comes from the ImagePath attribute on the root invoice element and stays
		/// empty if that is absent. The filled template's OuterXml becomes the document's metadata.
		/// An exception anywhere below is logged, -1 is returned, and adddocument is not reached.
		/// </summary>
		private int parseabixml(ref sqlfolder obj_IFop,string str_xmlpath , ref System.Xml.XmlNode obj_maplist,ref DataSet obj_parameters,string str_contenttypexml,string str_filelocation,string str_backuplocation,string str_errorlocation,string str_contenttypeid)
		{
			int int_returncode=-1;
			try
			{
				string str_filepath="";
				System.Xml.XmlDocument obj_contenttypexmldoc=new System.Xml.XmlDocument();
				System.Xml.XmlNodeList obj_pathlist;
				obj_contenttypexmldoc.LoadXml(str_contenttypexml);

				//Load output xml(ie. captured xml file to be transformed)
				System.Xml.XmlDocument obj_xmldoc = new System.Xml.XmlDocument();					
				obj_xmldoc.Load(str_xmlpath);		
				if(obj_xmldoc.HasChildNodes==true)
				{
					//To take care of name spaces
					System.Xml.XmlNamespaceManager nsmgr = new System.Xml.XmlNamespaceManager(obj_xmldoc.NameTable);
					// Registers the prefixes used in the ImagePath XPath below; XPath prefixes
					// only resolve through this manager.
					nsmgr.AddNamespace("addData", "http://www.abbyy.com/FlexiCapture/Schemas/Export/AdditionalFormData.xsd");
					nsmgr.AddNamespace("_Invoice_eng", "http://www.abbyy.com/FlexiCapture/Schemas/Export/Invoice_eng.xsd");
					obj_pathlist=obj_xmldoc.SelectNodes("//_Invoice_eng:_Invoice_eng/@addData:ImagePath",nsmgr);
					if(obj_pathlist.Count>0)
					{
						str_filepath=obj_pathlist[0].InnerText;
					}

					//Call function to parse abbyy xml and fill xsl for particular application					
					parsexml(ref obj_contenttypexmldoc,ref obj_maplist,ref obj_xmldoc,ref obj_parameters);
					obj_pathlist=null;

				}										

												
				int_returncode= adddocument(ref obj_IFop,str_xmlpath,str_filepath,obj_contenttypexmldoc.OuterXml,str_filelocation,str_backuplocation,str_errorlocation,str_contenttypeid);									
				obj_contenttypexmldoc=null;
				obj_xmldoc=null;
			}
			catch(Exception e)
			{				
				obj_db.logerror(e,"Fendetec.DMS.profile.parseabixml","");										
				int_returncode=-1;
			}
			return int_returncode;																			
		}
		#endregion

		#region Transform Main XML
		/// <summary>
		/// Copies values from the captured XML into the template. Repeat groups are handled first.
		/// Each non-repeat parameter whose column 13 is empty is then mapped to a captured XPath,
		/// and the text of the first captured match goes into the first template node named by
		/// column 7. A missing map or match leaves the template unchanged. The method always
		/// returns 0.
		/// </summary>
		private int parsexml(ref System.Xml.XmlDocument obj_formxml , ref System.Xml.XmlNode obj_maplist, ref System.Xml.XmlDocument obj_abhixml, ref DataSet obj_parameters)
		{
			string str_elementid="";
			string str_abbyyxpath="";			
			if(obj_parameters!=null)
			{
				string str_repeatid="";
				string str_filter="";

				str_filter="(isrepeat = 1)";
				// Select filters the table on the isrepeat column: 1 here picks repeat groups, and
				// 0 below picks single fields.
				DataRow[] objRow=obj_parameters.Tables[0].Select(str_filter);//Filter for repeat where parameter_id matches the repeatid
				if(objRow.Length!=0)
				{
					for(int i=0;i<objRow.Length;i++)//for each repeat
					{
						// process repeats
						str_repeatid=objRow[i][0].ToString();//Get repeat id
						parserepeat(str_repeatid , objRow[i][7].ToString() , ref obj_formxml,ref obj_maplist,ref obj_abhixml,ref obj_parameters);//Call prepare function for repeat
					}
				}
				objRow=null;

				// process non-repeats
				str_filter="(isrepeat = 0)";
				objRow=obj_parameters.Tables[0].Select(str_filter);//Filter for non-repeats	
				if(objRow.Length!=0)
				{
					for(int i=0;i<objRow.Length;i++)//for each non-repeat
					{
						if((objRow[i][13].ToString()== null || objRow[i][13].ToString()== ""))
						{
							System.Xml.XmlNodeList obj_matchlist;
							string str_xpath="";
							str_elementid=objRow[i][0].ToString();//Parameter name in XSL
							str_xpath=objRow[i][7].ToString();//Parameter name in form
							str_abbyyxpath = getabhimap(ref obj_maplist,str_elementid);//Map name in XSL
							if(str_abbyyxpath!="" && str_abbyyxpath!=null)
							{
								obj_matchlist=obj_abhixml.SelectNodes(str_abbyyxpath);
								if(obj_matchlist.Count>0)
								{

									// The template XPath is searched anywhere in the document by
									// prefixing //, and only the first hit is set.
									System.Xml.XmlNodeList obj_xsllist=obj_formxml.SelectNodes("//"+str_xpath);
									if(obj_xsllist.Count>0)
									{
										obj_xsllist[0].InnerText=obj_matchlist[0].InnerText;
									}
									obj_xsllist=null;
								}
							}
							obj_matchlist=null;
						}
					}
				}
				objRow=null;
			}

			return 0;
		}
		#endregion

		#region Parse Repeat
		/// <summary>
		/// For one repeat group, grows the template to as many rows as the captured XML has
		/// matches, then fills the columns. With 3 matches, the first row under the element named
		/// by str_elementid is copied twice, and the copies get ids 2 and 3. Column parameters are
		/// those whose parameter_id contains the repeat id followed by a dot. The j-th captured
		/// match fills the j-th template node, and matches beyond the number of template nodes are
		/// dropped.
		/// </summary>
		private int parserepeat(string str_repeatid,string str_elementid, ref System.Xml.XmlDocument obj_formxml , ref System.Xml.XmlNode obj_maplist, ref System.Xml.XmlDocument obj_abhixml, ref DataSet obj_parameters)
		{
			string str_filter="";
			string str_abbyyxpath="";
			string str_rowdata="";

			if(str_repeatid!="" && str_repeatid!=null)
			{
				str_abbyyxpath=getabhimap(ref obj_maplist,str_repeatid);//Get that field in abbyy xml
				if(str_abbyyxpath !="" && str_abbyyxpath != null)
				{
					System.Xml.XmlNodeList obj_matchlist=obj_abhixml.SelectNodes(str_abbyyxpath);
					if(obj_matchlist.Count>1)
					{
						System.Xml.XmlNode obj_repeatrow=null;
						str_rowdata=getrepeatxmlrow(ref obj_formxml , str_elementid,ref obj_repeatrow);
						for(int i=1;i<obj_matchlist.Count;i++)
						{
							System.Xml.XmlNode obj_newrow;
							xmlutil.appendnode((System.Xml.XmlNamespaceManager)null,obj_repeatrow,str_rowdata,"",false,out obj_newrow);
							if(obj_newrow!=null)
							{								
								// Added rows are numbered from 2 because the template's existing
								// row counts as the first.
								xmlutil.setattribute(null,obj_newrow,"id",(i+1).ToString());								
							}							
						}
						obj_repeatrow=null;
					}
					obj_matchlist=null;
					str_filter="parameter_id like  '%" + str_repeatid.Replace("'","''") + ".%'";
					DataRow[] obj_rows=obj_parameters.Tables[0].Select(str_filter,"");
					if(obj_rows.Length!=0)
					{
						for(int i=0;i<obj_rows.Length;i++)
						{
							string str_colid=obj_rows[i][0].ToString();
							string str_xformxpath=obj_rows[i][7].ToString();
							string str_abbyxpath=getabhimap(ref obj_maplist,str_colid);
							System.Xml.XmlNodeList obj_matchlist2=obj_abhixml.SelectNodes(str_abbyxpath);
							if(obj_matchlist2.Count>0)
							{
								System.Xml.XmlNodeList obj_xsllist=obj_formxml.SelectNodes("//" + str_xformxpath);
								for(int j=0;j<obj_matchlist2.Count;j++)
								{
									if(obj_xsllist.Count-1>=j)
									{
										obj_xsllist[j].InnerText=obj_matchlist2[j].InnerText;
									}
								}
								obj_xsllist=null;
							}
							obj_matchlist2=null;
						}
					}
					obj_rows=null;									
				}
			}
			return 0;
		}
		#endregion

		#region Get Repeat XML Row
		/// <summary>
		/// Returns the markup of the first row child of the first element with the given name
		/// anywhere in the template, and hands that element back through obj_repeat. If no such row
		/// exists, Item(0) is null and the OuterXml access throws up to parseabixml's handler.
		/// </summary>
		private string getrepeatxmlrow(ref System.Xml.XmlDocument obj_formxml, string str_repeatid , ref System.Xml.XmlNode obj_repeat)
		{
			string str_rowdata="";
			str_rowdata=obj_formxml.SelectNodes("//" + str_repeatid + "/row").Item(0).OuterXml;
			obj_repeat=obj_formxml.SelectNodes("//" + str_repeatid).Item(0);
			return str_rowdata;
		}
		#endregion

		#region Get Abbyy Map
		/// <summary>
		/// Finds the direct child parameter element whose formparameter equals the given id and
		/// returns its xsl attribute, the XPath into the captured XML. Returns an empty string when
		/// nothing matches.
		/// </summary>
		private string getabhimap(ref System.Xml.XmlNode obj_maplist,string str_parameterid)
		{
			string str_abbimapid="";			
			System.Xml.XmlNodeList obj_mapnode=obj_maplist.SelectNodes("parameter[@formparameter='" + str_parameterid + "']");
			if(obj_mapnode.Count>0)
			{
				str_abbimapid=obj_mapnode.Item(0).Attributes["xsl"].Value;								
			}
			obj_mapnode=null;
			return str_abbimapid;			
		}
		#endregion

		#region Add Document
		/// <summary>
		/// Stores one image as a document and files the inputs away. If the image name would
		/// resolve outside the file, backup or error folder, only the metadata file is moved to the
		/// error location and nothing is stored. Otherwise the bytes are added, checked in and
		/// published inside one transaction. On success the image and metadata go to the backup
		/// location; if any step returns non-zero, the transaction is rolled back and both go to
		/// the error location. Returns 0 in every case.
		/// </summary>
		private int adddocument(ref sqlfolder obj_folder, string str_metadatapath ,string str_filename, string str_metadata , string str_filelocation , string str_backuplocation , string str_errorlocation , string str_contenttypeid)
		{						
			string str_filepath=str_filelocation + "\\" + str_filename;
			string str_backuppath="";
			string str_errorpath ="";						
			int int_returncode =-1;
			byte[] bt_bytearray=null;

			if(!isinsidefolder(str_filelocation,str_filename) || !isinsidefolder(str_backuplocation,str_filename) || !isinsidefolder(str_errorlocation,str_filename))
			{
				string str_rejectedmetadatapath = str_metadatapath.Replace(str_filelocation,str_errorlocation);
				movefileto(str_metadatapath ,str_rejectedmetadatapath);
				return 0;
			}

			bt_bytearray = readByteArrayFromFile(str_filepath);

			obj_db.begintran();
			sqlfile obj_file;
			// Each later step runs only if the previous one returned 0, so int_returncode ends as
			// the first failing code or 0.
			int_returncode=obj_folder.addfile(str_filename,"",str_contenttypeid,str_metadata,2,out obj_file);
			if(int_returncode==0)
			{
				if(obj_file!=null)
				{
					int_returncode=obj_file.updatecontent(bt_bytearray,bt_bytearray.Length,glbfunctions.getcontenttypeforfile(str_filename));
					if(int_returncode==0)
					{
						int_returncode = obj_file.checkin("");
						if(int_returncode==0)
						{
							int_returncode=obj_file.publish("");
						}
					}
					obj_file.Dispose();
				}
				obj_file=null;
			}
			if(int_returncode==0)
			{
				obj_db.committran();

				str_backuppath = str_backuplocation + "\\" + str_filename;
				movefileto(str_filepath,str_backuppath);

				string str_backupmetadatapath = str_metadatapath.Replace(str_filelocation,str_backuplocation);
				movefileto(str_metadatapath,str_backupmetadatapath );
				//move metadata path.
			}
			else
			{
				obj_db.rollbacktran();
				
				str_errorpath = str_errorlocation + "\\" + str_filename;
				movefileto(str_filepath ,str_errorpath);

				string str_errormetadatapath = str_metadatapath.Replace(str_filelocation,str_errorlocation);
				movefileto(str_metadatapath ,str_errormetadatapath  );
				//move metadata path.
			}
			bt_bytearray=null;
			return 0;
		}
		#endregion

		#region File Managemnet

		#region Is Inside Folder
		/// <summary>
		/// Resolves both paths and checks, ignoring case, that the file path starts with the folder
		/// path plus a separator. For example, folder C:\in with name ..\x.pdf resolves to C:\x.pdf
		/// and fails, while sub\x.pdf passes. The trailing separator keeps C:\inbox from counting
		/// as inside C:\in. Any exception during resolution counts as outside.
		/// </summary>
		private static bool isinsidefolder(string str_folder, string str_filename)
		{
			try
			{
				string str_basefull = System.IO.Path.GetFullPath(str_folder + "\\");
				string str_full = System.IO.Path.GetFullPath(str_folder + "\\" + str_filename);
				return str_full.StartsWith(str_basefull, StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception)
			{
				return false;
			}
		}
		#endregion

		#region Move File To Location
		private int movefileto(string str_filepath , string str_location)
		{
			// The destination always gets ".fendetec" appended, e.g. C:\bak\inv.pdf becomes
			// C:\bak\inv.pdf.fendetec. File.Move throws if that target already exists, and the
			// exception is not caught here.
			System.IO.File.Move(str_filepath,str_location + ".fendetec");
			return 0;
		}
		#endregion

		#region Read file to byte
		/// <summary>
		/// Reads the whole file in one ReadBytes call sized from FileInfo.Length. Any exception is
		/// swallowed and null is returned.
		/// </summary>
		public byte[] readByteArrayFromFile(string fileName)
		{
			byte[] buff = null;
			try
			{
				System.IO.FileStream fs = new System.IO.FileStream(fileName,System.IO.FileMode.Open,System.IO.FileAccess.Read);
				System.IO.BinaryReader br = new System.IO.BinaryReader(fs);
				long numBytes = new System.IO.FileInfo(fileName).Length;
				buff = br.ReadBytes((int)numBytes);
				fs.Dispose();
			}
			catch (Exception)
			{
			}
			return buff;
		}
		#endregion

		#endregion

		#endregion

		#endregion

		#region IDisposable

		#region Dispose
		/// <summary>
		/// Disposes the held dataset and drops references only when called with true from Dispose.
		/// The finalizer passes false, which does nothing. IsDisposed is set only on the true path,
		/// so a second Dispose does nothing.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if (!this.IsDisposed)
			{
				if(disposedStatus == true)
				{
					obj_user = null;
					obj_db = null;
					if(obj_dataset !=null)
						obj_dataset.Dispose();
					obj_dataset = null;
					IsDisposed = true;
				}
			}
		}
		#endregion

		#region Dispose

		#region Dispose
		public void Dispose() 
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		#endregion

		#region Destructor
		~profile()
		{
			Dispose( false );
		}
		#endregion

		#endregion

		#endregion
	}
	#endregion
}
