/*
 * Reads and writes the link between a DMS object and its versioning configuration row. load joins
 * kb_config with kb_ref_config for one object id into a DataSet, and the read-only properties read
 * that result's first row by column position. save either adds a new config row plus its link or
 * updates the loaded config and writes the link again. raisevent posts the row as an event
 * message. Callers set db and loggedinuser first, and edit, getconfig and raisevent depend on a
 * row already being present through load or datarow.
 */
using System;
using System.Data;

using Fendetec.Global;
using Fendetec.Security;
using Fendetec.Util;


namespace Fendetec.DMS
{	
	public class dmsrefconfiguration : IDisposable
	{
		#region "Declarations"
		private karomidb obj_db;
		private user obj_user;
		/// <summary>
		/// Holds either the result of load or the single row copied in by datarow; every property
		/// below reads only the first row of the first table.
		/// </summary>
		private DataSet obj_dataset;
		private bool IsDisposed;
		#endregion

		#region "Constructor"
		public dmsrefconfiguration()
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
		#endregion

		#region "Local Properties"
		/// <summary>
		/// Clone copies the parent's schema without its rows, so after ImportRow this instance
		/// holds exactly that one row, separate from the parent dataset.
		/// </summary>
		internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
		{
			this.obj_dataset = obj_parentdataset.Clone();
			this.obj_dataset.Tables[0].ImportRow(obj_row);
		}
		
		/// <summary>
		/// False both when nothing has been loaded and when load found no row for the object.
		/// </summary>
		public bool ifexists
		{
			get
			{
				if(this.obj_dataset != null && this.obj_dataset.Tables[0].Rows.Count > 0)
				{
					return(true);
				}
				return(false);
			}
		}
		
		/// <summary>
		/// Columns are read by position in the order of the select in load: configid 0, objectid 1,
		/// objecttype 2, inherit 3. Each of these properties returns null when no row is present.
		/// </summary>
		public string configid
		{
			get
			{
				if(this.ifexists)
				{
					return(this.obj_dataset.Tables[0].Rows[0][0].ToString());
				}
				return(null);
			}
		}
		
		public string objectid
		{
			get
			{
				if(this.ifexists)
				{
					return(this.obj_dataset.Tables[0].Rows[0][1].ToString());
				}
				return(null);
			}
		}
		
		public string objecttype
		{
			get
			{
				if(this.ifexists)
				{
					return(this.obj_dataset.Tables[0].Rows[0][2].ToString());
				}
				return(null);
			}
		}
		
		public string inherit
		{
			get
			{
				if(this.ifexists)
				{
					return(this.obj_dataset.Tables[0].Rows[0][3].ToString());
				}
				return(null);
			}
		}

		#endregion

		#region "Local Methods"
		/// <summary>
		/// Needs a loaded row: it reads row 0 directly and has no try block, so with no row the
		/// exception reaches the caller. The row becomes xform XML inside an Event message of
		/// object type 2007, and the result is eOK whatever addevent does.
		/// </summary>
		public int raisevent(string str_actionid)
		{
			//The event structure for adding the reference configuration createdfor audittrail where the listener process for 3rd party process 
			string str_xmlevent = "";
			xform.converttoxform(this.obj_dataset.Tables[0].Rows[0],"dmsrefconfiguration",out str_xmlevent);
			bool bool_tranisinprogress = false;
			string str_message = "<Event><source><objectid>" + this.configid + "</objectid><objecttype>2007</objecttype><actionid>" + str_actionid + "</actionid><model>" + str_xmlevent + "</model></source></Event>";
			Fendetec.Messaging.eventms obj_tempevent = null;
			Fendetec.Messaging.eventms obj_event = new Fendetec.Messaging.eventms();
			obj_event.db = obj_db;
			obj_event.loggedinuser = obj_user;
			obj_event.addevent ("2", this.configid, "2007", str_actionid, 3, "", str_message, out obj_tempevent,out bool_tranisinprogress);
			// Any event object handed back by addevent is disposed here, since it is not returned
			// to the caller.
			if (obj_tempevent != null)
			{
				obj_tempevent.Dispose ();
			}
			obj_tempevent = null;
			obj_event.Dispose ();
			return((int)Errors.ecode.eOK);
		}

		/// <summary>
		/// The object id is quoted by doubling single quotes, so a'b is sent as 'a''b', and null is
		/// sent as an empty string. The result replaces any earlier data, and a failing GetDataSet
		/// returns its own code.
		/// </summary>
		public int load(string str_objectid)
		{
			int int_retval = (int)Errors.ecode.eError;
			string str_sql = string.Empty;
			try
			{
				str_sql = "Select refconfig.configid,refconfig.objectid,refconfig.objecttype,refconfig.inherit,config.version,config.majorversionno,config.minorversionno,config.draft,config.checkedout,config.versionhistory from " + obj_db.configdb + "kb_config config " + obj_db.nolock + " inner join " + obj_db.datadb + "kb_ref_config refconfig " + obj_db.nolock + " on config.configid = refconfig.configid Where refconfig.objectid='" + (str_objectid ?? string.Empty).Replace("'", "''") + "'"; 
				int_retval = obj_db.GetDataSet(str_sql,out this.obj_dataset);
				if (int_retval != (int)Errors.ecode.eOK){return (int_retval);}
				
			}
			catch (Exception e)
			{
				obj_db.logerror(e, "Fendetec.DMS.dmsrefconfiguration.load", str_sql);
				int_retval = (int)Errors.ecode.eError;
			}	
			return(int_retval);
		}

		/// <summary>
		/// obj_config is handed back even when its load fails, so the caller disposes it in either
		/// case. With no row loaded, configid is null and that is what load receives.
		/// </summary>
		public int getconfig(out dmsconfiguration obj_config)
		{
			obj_config = null;
			int int_retval = (int)Errors.ecode.eError;
			try
			{
				obj_config = new dmsconfiguration();
				obj_config.db = this.obj_db;
				obj_config.loggedinuser = this.obj_user;
				int_retval = obj_config.load(this.configid);
			}
			catch (Exception e)
			{
				obj_db.logerror(e, "Fendetec.DMS.dmsrefconfiguration.getconfig", "");
				int_retval = (int)Errors.ecode.eError;
			}	
			return(int_retval);
		}

		/// <summary>
		/// A new config is added only when inherit is 1 and no row is loaded; inherit 1 with a row,
		/// or any other inherit value, goes to edit, which works on the loaded configid.
		/// </summary>
		public int save(string str_repositoryid,int int_version,int int_majorverno,int int_minorverno,int int_draft,int int_chkout,int int_verhistory,string str_objectid,string str_objecttype,int int_inherit)
		{
			int int_retval = (int)Errors.ecode.eError;
			try
			{
				if (int_inherit == 1 && this.ifexists == false)
				{
					int_retval = @add(str_repositoryid,int_version,int_majorverno,int_minorverno,int_draft,int_chkout,int_verhistory,str_objectid,str_objecttype,int_inherit);
				}
				else 
				{
					int_retval = edit(str_repositoryid,int_version,int_majorverno,int_minorverno,int_draft,int_chkout,int_verhistory,str_objectid,str_objecttype,int_inherit);
				}
			}
			catch (Exception e)
			{
				obj_db.logerror(e, "Fendetec.DMS.dmsrefconfiguration.save", "");
				int_retval = (int)Errors.ecode.eError;
			}	
			return(int_retval);
		}

		private int @add(string str_repositoryid,int int_version,int int_majorverno,int int_minorverno,int int_draft,int int_chkout,int int_verhistory,string str_objectid,string str_objecttype,int int_inherit)
		{
			int int_retval = (int)Errors.ecode.eError;
			string str_sql = string.Empty;
			string str_configid = string.Empty;
			try
			{
				// The id is generated from the user's kid before the insert so the same value can
				// be written into the link afterwards.
				str_configid = glbfunctions.getuniquenumber(this.obj_user.user_kid);
				str_sql = "Insert into " + obj_db.configdb + "kb_config " + obj_db.rowlock + " (configid,version,majorversionno,minorversionno,draft,checkedout,versionhistory) Values ('" + str_configid + "'," + int_version + "," + int_majorverno + "," + int_minorverno + "," + int_draft + "," + int_chkout + "," + int_verhistory + ")";
				int_retval = obj_db.Execute(str_sql);
				if (int_retval != (int)Errors.ecode.eOK){return (int_retval);}
				// The link is written after the kb_config row with the same configid. Once the
				// insert succeeds, the value returned is that of the link step.
				int_retval = torefconfig(str_repositoryid,str_configid,str_objectid,str_objecttype,int_inherit);
			}
			catch (Exception e)
			{
				obj_db.logerror(e, "Fendetec.DMS.dmsrefconfiguration.add", str_sql);
				int_retval = (int)Errors.ecode.eError;
			}	
			return(int_retval);
		}

		/// <summary>
		/// Updates the kb_config row of the loaded configid, then writes the link again through
		/// torefconfig with that same id; a failed update returns before the link is touched.
		/// </summary>
		private int edit(string str_repositoryid,int int_version,int int_majorverno,int int_minorverno,int int_draft,int int_chkout,int int_verhistory,string str_objectid,string str_objecttype,int int_inherit)
		{
			int int_retval = (int)Errors.ecode.eError;
			string str_sql = string.Empty;
			try
			{
				str_sql = "Update " + obj_db.configdb + "kb_config " + obj_db.rowlock + " set version = " + int_version + ",majorversionno = " + int_majorverno + ",minorversionno = " + int_minorverno + ",draft = " + int_draft + ",checkedout = " + int_chkout + ",versionhistory = " + int_verhistory + " Where configid = '" + this.configid + "'";
				int_retval = obj_db.Execute(str_sql);
				if (int_retval != (int)Errors.ecode.eOK){return (int_retval);}
				int_retval = torefconfig(str_repositoryid,this.configid,str_objectid,str_objecttype,int_inherit);
			}
			catch (Exception e)
			{
				obj_db.logerror(e, "Fendetec.DMS.dmsrefconfiguration.edit", str_sql);
				int_retval = (int)Errors.ecode.eError;
			}	
			return(int_retval);
		}

		/// <summary>
		/// Loads the repository and writes the link on the object named by the type: 2001 the
		/// repository itself, 2003 a folder, 2002 a file. Any other type writes nothing and returns
		/// eError.
		/// </summary>
		private int torefconfig(string str_repositoryid,string str_configid,string str_objectid,string str_objecttype,int int_inherit)
		{
			SqlStorage.sqlrepository obj_repository = new SqlStorage.sqlrepository();
			int int_retval = (int)Errors.ecode.eError;
			try
			{
				obj_repository.db = obj_db;
				obj_repository.loggedinuser = obj_user;
				obj_repository.load(str_repositoryid);
				if (str_objecttype == "2001")
				{
					int_retval = obj_repository.addrefconfig(str_configid,int_inherit);
				}
				else if (str_objecttype == "2003")
				{
					SqlStorage.sqlfolder obj_folder = obj_repository.getfolder(str_objectid);
					int_retval = obj_folder.addrefconfig(str_configid,int_inherit);
					obj_folder.Dispose();
				}
				else if (str_objecttype == "2002")
				{
					SqlStorage.sqlfile obj_file = obj_repository.getfile(str_objectid);
					int_retval = obj_file.addrefconfig(str_configid,int_inherit);
					obj_file.Dispose();
				}
				obj_repository.Dispose();
				obj_repository = null;
			}
			catch (Exception e)
			{
				obj_db.logerror(e, "Fendetec.DMS.dmsrefconfiguration.torefconfig","");
				int_retval = (int)Errors.ecode.eError;
			}	
			return(int_retval);
		}
		#endregion
		#region "IDisposable Support"
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// With true it disposes the dataset and drops the db and user references without disposing
		/// them; with false nothing happens.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if(!IsDisposed)
			{
				if (disposedStatus)
				{
					this.obj_db = null;
					this.obj_user = null;
					if (this.obj_dataset != null) {this.obj_dataset.Dispose();}
					this.obj_dataset = null;
					IsDisposed=true;
				}					
			}
		}

		~dmsrefconfiguration()
        {
            Dispose(false);
        }
		#endregion
	}
}
