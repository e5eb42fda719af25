using System;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Forms;
using Fendetec.Workflow;
using Fendetec.DMS.SqlStorage;

namespace Fendetec.Application
{
	/// <summary>
	/// Represents the server that archived data is imported into.
	/// </summary>
	public class destinationserver:IDisposable
	{
		/// <summary>
		/// Owns its own connection to the archival server, opened by openserver and closed by
		/// Dispose.
		/// </summary>
		karomidb obj_db;
		user obj_user;
		bool IsDisposed;

		/// <summary>
		/// Constructor
		/// </summary>
		public destinationserver()
		{			
		}

		/// <summary>
		/// opens connection to the archival server
		/// </summary>
		public void openserver(string str_companyid, string str_tenantdbid, string str_tenantid, string str_installeddir, string str_userid)
		{
			try
			{
				// The job's archival server value is used as the company id. Tenant db id, tenant
				// id and install directory come from the source server's config, and the source
				// job user's id is loaded on the destination.
				obj_db= new karomidb(str_companyid, str_tenantdbid, str_installeddir);
				obj_db.open(obj_db.sessionconn,obj_db.dbtype);
				obj_db.loadtenantdetails(str_tenantid);
				obj_user=new user();
				obj_user.db = obj_db;
				obj_user.loaduser(str_userid);
			}
			catch (Exception e)
			{
				// Logged through errorlogger because obj_db may not have been created yet.
				errorlogger.logerror(e);
				// The callers skip their Dispose when this throws, so the connection made here is
				// closed before the error goes up.
				Dispose();
				throw;
			}
		}

		/// <summary>
		/// Imports an xml to a module
		/// </summary>
		/// <param name="str_objecttype">the objecttype</param>
		/// <param name="str_formversionid">the formversionid</param>
		/// <param name="str_dataxml">the xml data</param>
		/// <param name="str_repositoryid">the repositoryid</param>
		/// <returns>returns 0 if the execution is successful and returns an error code if the execution fails</returns>
		public int importdata(string str_objecttype,string str_formversionid,string str_dataxml,string str_repositoryid) 
		{
			// Type codes match clientarchival.partinvoke. Any other code returns -1.
			int int_retval = -1;
			try
			{
				if (str_objecttype=="1702")	//forms
				{
					int_retval = importformdata(str_formversionid,str_dataxml);
				} 
				else if (str_objecttype=="9001") //workflow
				{
				   int_retval = importwfdata(str_dataxml);
				} 
				else if (str_objecttype=="2001")	//dms
				{
					int_retval = importdmsdata(str_repositoryid,str_dataxml);
				}
			}
			catch (Exception e) 
			{
				obj_db.logerror(e,"Fendetec.Application.destinationserver.importdata","");
			}
			return int_retval;
		}

		private int importdmsdata(string str_repositoryid,string str_dataxml) 
		{
			int int_retval = -1;
			try
			{
				sqlfolder obj_folder = new sqlfolder();
				obj_folder.db = obj_db;
				obj_folder.loggedinuser = obj_user;
				int_retval=obj_folder.importfile(str_repositoryid,str_dataxml, true, true);
				obj_folder.Dispose();
			} 
			catch (Exception e) 
			{
				obj_db.logerror(e,"Fendetec.Application.destinationserver.importwfdata","");
			}
			return int_retval;
		}

		private int importwfdata(string str_dataxml) 
		{
			int int_retval = -1;
			try
			{
				packageimport obj_importwf = new packageimport();
				obj_importwf.db = obj_db;
				obj_importwf.loggedinuser = obj_user;

				int_retval=obj_importwf.import(str_dataxml);
				obj_importwf.Dispose();
			} 
			catch (Exception e) 
			{
				obj_db.logerror(e,"Fendetec.Application.destinationserver.importwfdata","");
			}
			return int_retval;
		}
		/// <summary>
		/// imports a form data
		/// </summary>
		/// <param name="str_formversionid">the formversion</param>
		/// <param name="str_dataxml">the xml data</param>
		/// <returns>returns 0 if the execution is successful and returns an error code if the execution fails</returns>
		private int importformdata(string str_formversionid,string str_dataxml) 
		{
			int int_retval = -1;
			formdata obj_data=null;
			bool bln_tranopen=false;
			try
			{
				formversion obj_version=new formversion();
				obj_version.db = obj_db;
				obj_version.loggedinuser = obj_user;
				obj_version.load(str_formversionid);
				// The form data is added inside a transaction on the destination connection. It is
				// committed only on 0 and rolled back otherwise.
				obj_db.begintran();
				bln_tranopen=true;
				int_retval=obj_version.add(str_dataxml,"0",true,out obj_data);
				if (int_retval==0)  
				{
					obj_db.committran();
				}
				else 
				{
					obj_db.rollbacktran();
				}
				bln_tranopen=false;
				if (obj_data!=null) 
				{
					obj_data.Dispose();
				}
				obj_data=null;
				obj_version.Dispose();
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Application.destinationserver.importformdata","");
				if (bln_tranopen) 
				{
					obj_db.rollbacktran();
				}
			}
			return int_retval;
        }
        /// <summary>
        /// manage the dispose status of the object
        /// </summary>
        /// <param name="disposedStatus">tells whether the object is already disposed</param>
        protected virtual void Dispose(bool disposedStatus) 
		{
			if (!IsDisposed) 
			{
				if (disposedStatus) 
				{
					// Unlike clientarchival, this object created its user and connection, so it
					// closes and disposes them.
					if (obj_user!=null) 
					{
						obj_user.Dispose();
					}
					obj_user=null;
					if (obj_db!=null) 
					{
						obj_db.close();
						obj_db.Dispose();
					}
					obj_db=null;
					IsDisposed=true;
				}
			}
		}

		/// <summary>
		/// Disposes the object
		/// </summary>
		public void Dispose() 
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// destructor
		/// </summary>
		~destinationserver() 
		{
			Dispose(false);
		}
	}
}
