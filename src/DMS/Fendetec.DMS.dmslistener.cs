/*
 * Receives messaging events and, for file objects, turns them into commits of pending document
 * changes or approval responses. invoke handles only object type "2002" and passes it to
 * fileevents. fileevents reads the package id and status from the event XML through getstatusid,
 * loads the file through a repository built from the db and loggedinuser properties, and calls the
 * commit picked by the event id. Both properties must be set before invoke. Outcomes are
 * Errors.ecode values; invoke logs exceptions and turns them into eError.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Security.AccessControl;
using System.Security.Principal;
using Fendetec.Global;
using Fendetec.Security;
using Fendetec.Util;
using Fendetec.Messaging;


namespace Fendetec.DMS
{	
	public class dmslistener : IFendetecListener, IDisposable
	{
		#region "Declarations"
		/// <summary>
		/// Supplied by the caller through db and loggedinuser and passed to every repository, file
		/// and approval object created here.
		/// </summary>
		private karomidb obj_db;
		private user obj_user;
		private bool IsDisposed;
		#endregion

		#region "Default Declarations"
		/// <summary>
		/// Backing storage for the properties below; invoke does not read these fields and fills
		/// its own out values with empty strings.
		/// </summary>
		private string str_srcmoduleid = "";
		private string str_srcobjectid = string.Empty;
		private string str_srcobjecttype = string.Empty;
		private string str_srceventid = string.Empty;
		private string str_em_eventid = "";
		private string str_em_eventby = "";
		private string str_em_eventdate = "";
		private string str_relatedobjectid = "";
		private string str_relatedobjecttype = "";
		private string str_relatedmsgeventid = "";

		#endregion

		#region "Constructor"
		public dmslistener()
		{
		}

		#endregion

		#region "Properties"
		public karomidb db
		{
			get
			{
				return (this.obj_db);
			}
			set
			{
				this.obj_db = value;
			}
		}

		public user loggedinuser
		{
			get
			{
				return (this.obj_user);
			}
			set
			{
				this.obj_user = value;
			}
		}

		public string sourcemoduleid
		{
			get
			{
				return (this.str_srcmoduleid);
			}
			set
			{
				this.str_srcmoduleid = value;
			}
		}

		public string sourceobjectid
		{
			get
			{
				return (this.str_srcobjectid);
			}
			set
			{
				this.str_srcobjectid = value;
			}
		}

		public string sourceobjecttype
		{
			get
			{
				return (this.str_srcobjecttype);
			}
			set
			{
				this.str_srcobjecttype = value;
			}
		}

		public string sourceeventid
		{
			get
			{
				return (this.str_srceventid);
			}
			set
			{
				this.str_srceventid = value;
			}
		}
		public string emeventid
		{
			get
			{
				return (this.str_em_eventid);
			}
			set
			{
				this.str_em_eventid = value;
			}
		}
		public string emeventby
		{
			get
			{
				return (this.str_em_eventby);
			}
			set
			{
				this.str_em_eventby = value;
			}
		}

		public string emeventdate
		{
			get
			{
				return (this.str_em_eventdate);
			}
			set
			{
				this.str_em_eventdate = value;
			}
		}
		public string relatedobjectid
		{
			get
			{
				return (this.str_relatedobjectid);
			}
			set
			{
				this.str_relatedobjectid = value;
			}
		}
		public string relatedobjecttype
		{
			get
			{
				return (this.str_relatedobjecttype);
			}
			set
			{
				this.str_relatedobjecttype = value;
			}
		}
		public string msgeventid
		{
			get
			{
				return (this.str_relatedmsgeventid);
			}
			set
			{
				this.str_relatedmsgeventid = value;
			}
		}

		#endregion

		#region "Local Methods"
		/// <summary>
		/// Pulls objectid, statustext and statusid from /Event/source in the XML. A statusid that
		/// is not an integer, such as "abc" or an empty value, gives -1, while "3" gives 3. The
		/// result is eError only when an exception is thrown, which is logged first.
		/// </summary>
		private int getstatusid(string str_xmldata,out string str_packageid,out string str_text,out int int_statusid)
		{
			int int_retval = (int)Errors.ecode.eOK;

			str_text = "";
			str_packageid = "";
			int_statusid = 0;

			try
			{
				string str_statusid = "";

				xmlutil.getvalue(str_xmldata, "/Event/source/objectid", out str_packageid);
				xmlutil.getvalue(str_xmldata, "/Event/source/statustext",out str_text);
				xmlutil.getvalue (str_xmldata, "/Event/source/statusid", out str_statusid);
				if (!int.TryParse(str_statusid, out int_statusid)) 
				{
					int_statusid = -1;
				}

			}
			catch (Exception e)
			{
				obj_db.logerror(e, "Fendetec.Messaging.msglistener.getstatusid", "");
				int_retval = (int)Errors.ecode.eError;
			}
			return int_retval;
		}

		/// <summary>
		/// Runs one file event inside a transaction. An unknown event id keeps the eOK from
		/// getstatusid, so the method commits and returns eOK without changing anything.
		/// </summary>
		private int fileevents(string str_objectid,string str_eventid, string str_xmldata)
		{
			int int_retval = (int)Errors.ecode.eError;

			string str_statustext = "";
			string str_packageid = "";
			int int_statusid = 0;
			int_retval = getstatusid(str_xmldata, out str_packageid, out str_statustext, out int_statusid);
			if (int_retval == (int)Errors.ecode.eError) {return int_retval;}

			Log.Debug("statusid : " + int_statusid + ", packageid : " + str_packageid + ",text : " + str_statustext);

			string str_eventdata = "";

			str_eventdata = glbfunctions.geteventdataxml(str_xmldata);

			SqlStorage.sqlfile obj_file = null;
			SqlStorage.sqlrepository obj_repo = new SqlStorage.sqlrepository();
			
			obj_repo.db = obj_db;
			obj_repo.loggedinuser = obj_user;
			
			// Loading the file and reading its title happen before the try below, so an exception
			// here goes straight to invoke.
			obj_file = obj_repo.getfile(str_objectid);
			Log.Debug("File name : " + obj_file.title);

			bool bool_tranflag = false;
			// A transactionstatus of 1 means a caller already holds a transaction; then this
			// method neither begins nor ends one and leaves the outcome to that caller.
			if (obj_db.transactionstatus != 1)
			{
				bool_tranflag = true;
				obj_db.begintran();
			}
			
			try
			{
			// Event ids map to actions: 2E0630 commits a new document, 2E0631 a checkout, 2E0632 a
			// checkin and 2E0633 a publish, while 2E0331 records an approval response; each gets
			// the package id, status id and status text.
			if (str_eventid == "2E0630")
			{
				int_retval = obj_file.commitnewdocument(str_packageid,int_statusid,str_statustext);
			}
			else if (str_eventid == "2E0631")
			{
				int_retval = obj_file.commitcheckout(str_packageid, int_statusid, str_statustext);
			}
			else if (str_eventid == "2E0632")
			{
				int_retval = obj_file.commitcheckin(str_packageid, int_statusid, str_statustext);
			}
			else if (str_eventid == "2E0633")
			{
				int_retval = obj_file.commitpublish(str_packageid,int_statusid,str_statustext);
			}
			else if (str_eventid == "2E0331") {
				SqlStorage.approval obj_approval = new SqlStorage.approval();
				obj_approval.db = obj_db;
				obj_approval.loggedinuser = obj_user;
				int_retval = obj_approval.setresponse (str_packageid, int_statusid, str_statustext);
				obj_approval.Dispose ();
			}
			Log.Debug("The file checkin or checkout or publish status :  " + int_retval.ToString());
			if(bool_tranflag)
			{
				// Only eOK commits; any other code, such as eError from a commit method, rolls
				// back.
				if(int_retval == (int)Errors.ecode.eOK)
				{
					obj_db.committran();
				}
				else
				{
					obj_db.rollbacktran();
				}
			}
			}
			catch
			{
				// Rolls back only a transaction opened here, then rethrows so invoke logs the
				// exception and returns eError.
				if(bool_tranflag)
				{
					obj_db.rollbacktran();
				}
				throw;
			}
			finally
			{
				obj_file.Dispose();
				obj_file = null;
				obj_repo.Dispose();
			}

			return int_retval;
		}
		
		#endregion

		#region "IFendetecListener Interface Implementation"
		/// <summary>
		/// Entry point for the messaging layer. The out values always come back empty, and object
		/// types other than "2002" are ignored with eOK.
		/// </summary>
		public int invoke(string str_moduleid, string str_objectid, string str_objecttype, string str_eventid, string str_xmldata,  out string str_sourceobjectid, out string str_sourcemoduleid, out string str_sourceeventid)
		{
			str_sourceobjectid = string.Empty;
			str_sourcemoduleid = string.Empty;
			str_sourceeventid = string.Empty;

			int int_retval = (int)Errors.ecode.eOK;

			try
			{
				Log.Debug("The dmslistener are started");
				if (str_objecttype == "2002")
				{
					int_retval = fileevents(str_objectid, str_eventid, str_xmldata);
				}
				
			}
			catch(Exception e)
			{
				obj_db.logerror(e, "Fendetec.Messaging.msglistener.invoke", "");
				int_retval = (int)Errors.ecode.eError;
			}
			
			return (int_retval);
		}

		/// <summary>
		/// Always returns -1, whatever the arguments.
		/// </summary>
		public int response(string str_moduleid,string str_objectid ,string str_objecttype, string str_eventid, string str_xmldata)
        {
            return (-1);
        }
		#endregion

		#region "IDisposable Support"
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// With true it only clears the db and user references without disposing those objects;
		/// with false nothing happens.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if(!IsDisposed)
			{
				if (disposedStatus)
				{
					obj_db = null;
					obj_user = null;
					IsDisposed=true;
				}					
			}
		}

		~dmslistener()
        {
            Dispose(false);
        }
		#endregion
	}
}
