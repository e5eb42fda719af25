/*
 * Holds one workflow schedule row from wf_user_schedule, joined with portal_user and
 * wf_definition, in a private DataSet that is filled either by load or by datarow when a
 * designatelist builds it. The read-only properties read columns by position from the first row,
 * and return null or 0 when nothing is loaded. add, edit and delete change the schedule tables
 * through the db object, and add and edit then reload the row before raisevent records an event
 * built from it. db and loggedinuser must be set before any query or write, and failures come back
 * as numeric codes while caught exceptions are only logged.
 */
using System;
using System.Data;

namespace Fendetec.Workflow
{
	public class designate : IDisposable
	{
		#region Variables
		/// <summary>
		/// Supplies the table prefixes, lock hints and tenant id used to build every statement, and
		/// runs the SQL; nothing here works until it is set through db.
		/// </summary>
		Fendetec.Util.karomidb obj_db;
		Fendetec.Security.user obj_user;
		/// <summary>
		/// Table 0 has the column order of selectedcolumns; every accessor and raisevent read row 0
		/// only.
		/// </summary>
		DataSet obj_dataset;
		bool	IsDisposed;
		#endregion

		#region Properties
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
		#endregion

		#region Friends

		/// <summary>
		/// Clone copies only the schema of the parent DataSet, and ImportRow then adds the one row,
		/// so this object owns a single-row copy and can dispose it without touching the parent.
		/// </summary>
		internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
		{
			obj_dataset=obj_parentdataset.Clone();
			obj_dataset.Tables[0].ImportRow(obj_row);
		}
		#endregion

		#region Methods
		public designate()
		{
		}

		/// <summary>
		/// The order here fixes the indexes the properties use: 0 schedule_id, 1 user_lastname, 2
		/// user_kid, 3 from_date, 4 to_date, 5 item_id, 6 isactivate, 7 definition_name;
		/// designatelist reuses it so both paths fill the same shape.
		/// </summary>
		public string selectedcolumns
		{
			get
			{
				return "wf_user_schedule.schedule_id," +
					"portal_user.user_lastname," +
					"wf_user_schedule.user_kid," +
					"wf_user_schedule.from_date," +
					"wf_user_schedule.to_date," +
					"wf_user_schedule.item_id," +
					"wf_user_schedule.isactivate," +
					"wf_definition.definition_name";
			}
		}

		/// <summary>
		/// Replaces the cached DataSet with the query result and returns the GetDataSet code;
		/// quotes are doubled, so an id of a'b is sent as 'a''b'.
		/// </summary>
		public int load(string str_designateid)
		{
			string str_sql=String.Empty;
			str_sql=" select " + selectedcolumns + 
				" from " + obj_db.datadb + "wf_user_schedule wf_user_schedule " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + 
				obj_db.nolock + 
				" on portal_user.user_kid = wf_user_schedule.user_kid " +
				" inner join " + obj_db.configdb + "wf_definition wf_definition " + obj_db.nolock + "on wf_definition.definition_id = wf_user_schedule.item_id " + 
				" where wf_user_schedule.schedule_id = '" + str_designateid.Replace("'","''") + "'";
			return obj_db.GetDataSet(str_sql, out obj_dataset);
		}

		/// <summary>
		/// False both when nothing was loaded and when the query matched no row; every accessor and
		/// edit and delete check it first.
		/// </summary>
		public bool ifexists
		{
			get
			{
				if ((obj_dataset!=null) && (obj_dataset.Tables[0].Rows.Count>0))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		public string id
		{
			get
			{
				if (ifexists)
					return obj_dataset.Tables[0].Rows[0][0].ToString();
				else
					return null;
			}
		}

		/// <summary>
		/// Reads column 2, the user_kid, not the last name at column 1.
		/// </summary>
		public string creator
		{
			get
			{
				if (ifexists)
					return obj_dataset.Tables[0].Rows[0][2].ToString();
				else
					return null;
			}
		}

		public string fromdate
		{
			get
			{
				if (ifexists)
					return obj_dataset.Tables[0].Rows[0][3].ToString();
				else
					return null;
			}
		}

		public string todate
		{
			get
			{
				if (ifexists)
					return obj_dataset.Tables[0].Rows[0][4].ToString();
				else
					return null;
			}
		}

		public string itemid
		{
			get
			{
				if (ifexists)
					return obj_dataset.Tables[0].Rows[0][5].ToString();
				else
					return null;
			}
		}

		/// <summary>
		/// The column is read as a string and converted, so "1" gives 1; returns 0 when no row is
		/// loaded.
		/// </summary>
		public int isactivate
		{
			get
			{
				if (ifexists)
					return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][6].ToString());
				else
					return 0;
			}
		}

		#region Transactional
		/// <summary>
		/// A new id is generated from the logged-in user's kid; the new id and the definition id
		/// may be up to 30 characters and the creator up to 7, and each failed check returns its
		/// own code (903701, 903702, 903703) before any SQL runs. After the insert, the row is
		/// reloaded so raisevent has data to serialize, and the returned code is the one raisevent
		/// gives.
		/// </summary>
		public int add(string str_creatorid, string str_fromdate, string str_todate, string str_definitionid, int int_designatestatus, out string str_designateid)
		{
			int int_errid=-1;
			string str_sql="";
			str_designateid="";
			try
			{
				str_designateid=Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid);
				if (Fendetec.Util.glbfunctions.ValidateParameter(str_designateid,true, true, true, 30) == false)
				{
					return 903701;
				}

				if (Fendetec.Util.glbfunctions.ValidateParameter(str_definitionid,true, true, true, 30) == false)
				{
					return 903702;
				}

				if (Fendetec.Util.glbfunctions.ValidateParameter(str_creatorid,true, true, true, 7) == false)
				{
					return 903703;
				}

				str_sql="insert into " + 
					obj_db.datadb + "wf_user_schedule " + 
					obj_db.rowlock +
					" (schedule_id,user_kid,from_date,to_date,item_id,isactivate,tenant_id)" +
					" values ('" + str_designateid.Replace("'","''") + "','" + str_creatorid.Replace("'","''") + "','" + str_fromdate.Replace("'","''") + "','" + str_todate.Replace("'","''") + "', '" + str_definitionid.Replace("'","''") + "'," +
					int_designatestatus + ",'" + obj_db.tenantid + "')";

				int_errid=obj_db.Execute(str_sql);
				if (int_errid!=0)
				{
					return int_errid;
				}

				int_errid=load(str_designateid);
				int_errid=raisevent("09E0001");
			}
			catch(Exception e)
			{
				Fendetec.Util.errorlogger.logerror(e);
			}
			return int_errid;
		}

		/// <summary>
		/// Needs a loaded row, otherwise 903704; the update is keyed on the cached id, then that id
		/// is reloaded and event 09E0002 is raised. The dates are passed through without
		/// validation.
		/// </summary>
		public int edit(string str_creatorid, string str_fromdate, string str_todate, string str_definitionid, int int_designatestatus)
		{
			int int_errid=-1;
			string str_sql="";
			try
			{
				if (!ifexists)
				{
					return 903704;
				}

				if (Fendetec.Util.glbfunctions.ValidateParameter(str_definitionid,true, true, true, 30) == false)
				{
					return 903702;
				}

				if (Fendetec.Util.glbfunctions.ValidateParameter(str_creatorid,true, true, true, 7) == false)
				{
					return 903703;
				}

				str_sql="update "+ obj_db.datadb + "wf_user_schedule " + obj_db.rowlock +" set user_kid = '" + str_creatorid.Replace("'","''") + 
					"',from_date='" + str_fromdate.Replace("'","''") + 
					"',to_date = '" + str_todate.Replace("'","''") + 
					"',item_id = '" + str_definitionid.Replace("'","''") + 
					"',isactivate=" + int_designatestatus + " where schedule_id = '" + id.Replace("'","''") + "'";
				int_errid=obj_db.Execute(str_sql);
				if (int_errid!=0)
				{
					return int_errid;
				}

				int_errid=load(id);
				int_errid=raisevent("09E0002");
			}
			catch(Exception e)
			{
				Fendetec.Util.errorlogger.logerror(e);
			}
			return int_errid;
		}

		/// <summary>
		/// Removes every allotment for the given schedule id and leaves the schedule row itself in
		/// place; returns the Execute code, or -1 if an exception was logged.
		/// </summary>
		public int truncateusers(string strDesignateId)
		{
			int int_errid=-1;
			string str_sql="";
			try
			{
				str_sql="delete from " + obj_db.datadb + "wf_user_schedule_allot " + obj_db.rowlock +
					" where schedule_id = '" + strDesignateId.Replace("'","''") + "'  ";

				int_errid=obj_db.Execute(str_sql);

			}
			catch(Exception e)
			{
				Fendetec.Util.errorlogger.logerror(e);
			}
			return int_errid;
		}

		/// <summary>
		/// Adds one allotment row with type 'u' for the given user; call truncateusers first to
		/// replace the whole set.
		/// </summary>
		public int assignusers(string strDesignateId, string str_userid)
		{
			int int_errid=-1;
			string str_sql="";
			try
			{
				str_sql="insert into " + obj_db.datadb + "wf_user_schedule_allot " + obj_db.rowlock +
					" (schedule_id,alloted_userid,alloted_usertype) " +
					" values ( '" + strDesignateId.Replace("'","''") + "' ," +
					"'" + str_userid.Replace("'","''") + "','u' )";
				int_errid=obj_db.Execute(str_sql);

			}
			catch(Exception e)
			{
				Fendetec.Util.errorlogger.logerror(e);
			}
			return int_errid;
		}

		/// <summary>
		/// The out parameter shadows the field, so the result goes only to the caller and the
		/// cached row is untouched; the filter uses the cached id, so load must run first.
		/// </summary>
		public int getAssignedUsers(out DataSet obj_dataset)
		{
			int int_err=-1;
			string str_sql="";
			obj_dataset=null;
			try
			{
				str_sql=" select wf_user_schedule_allot.alloted_userid,portal_user.user_lastname from " + 
					obj_db.datadb + "wf_user_schedule_allot wf_user_schedule_allot " + 
					obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock +
					" on portal_user.user_kid = wf_user_schedule_allot.alloted_userid where wf_user_schedule_allot.schedule_id = '" + id.Replace("'","''") + "' ";
				int_err=obj_db.GetDataSet(str_sql, out obj_dataset);
			}
			catch(Exception e)
			{
				Fendetec.Util.errorlogger.logerror(e);
			}
			return int_err;
		}

		/// <summary>
		/// Allotments are deleted before the schedule row, and the first non-zero code stops the
		/// sequence. The cached DataSet is kept, which is what lets raisevent still serialize the
		/// deleted row and its id.
		/// </summary>
		public int delete()
		{
			int int_errid=-1;
			string str_sql="";
			try
			{
				if (!ifexists)
				{
					return 903704;
				}

				str_sql=" delete from " + obj_db.datadb + "wf_user_schedule_allot " + obj_db.rowlock +
					" where schedule_id = '" + id.Replace("'","''") + "' ";

				int_errid=obj_db.Execute(str_sql);

				if (int_errid!=0)
					return int_errid;

				str_sql=" delete from " + obj_db.datadb + "wf_user_schedule " + obj_db.rowlock +
					" where schedule_id = '" + id.Replace("'","''") + "' ";

				int_errid=obj_db.Execute(str_sql);
				if (int_errid!=0)
					return int_errid;

				int_errid=raisevent("09E0003");
			}
			catch(Exception e)
			{
				Fendetec.Util.errorlogger.logerror(e);
			}
			return int_errid;
		}

		/// <summary>
		/// Converts row 0 into a "defschedule" model, wraps it in Event XML with object type 9016
		/// and the given action id, and passes it to eventms.addevent under object "9"; any
		/// non-zero result is replaced by 221071. Needs a loaded row.
		/// </summary>
		public int raisevent(string str_actionid)
		{
			int int_errid=-1;
			string str_model;
			bool bl_raisesubscription=false;
			Fendetec.Util.xform.converttoxform(obj_dataset.Tables[0].Rows[0],"defschedule",out str_model);

			string str_data = "<Event><source>" +
				"<objectid>" + id + "</objectid>" +
				"<objecttype>9016</objecttype>" +
				"<actionid>" + str_actionid + "</actionid>" +
				"<model>" + str_model + "</model>" +
				"</source></Event>";
			Fendetec.Messaging.eventms obj_eventms=null;
			Fendetec.Messaging.eventms obj_eventms2=new Fendetec.Messaging.eventms();
			obj_eventms2.db=obj_db;
			obj_eventms2.loggedinuser=obj_user;

			int_errid=obj_eventms2.addevent("9",id,"9016",str_actionid,3,"",str_data,out obj_eventms,out bl_raisesubscription);
			if (int_errid!=0)
			{
				int_errid=221071;//Creating Event failed
				return int_errid;
			}
			if (obj_eventms!=null)
			{
				obj_eventms.Dispose();
			}
			obj_eventms=null;
			obj_eventms2.Dispose();
			obj_eventms2=null;
			return int_errid;
		}
		#endregion
		#endregion
		#region Destructor
		/// <summary>
		/// Only an explicit Dispose clears the references and disposes the DataSet; the finalizer
		/// path does nothing. IsDisposed makes any second call a no-op.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if (!IsDisposed)
			{
				if (disposedStatus)
				{
					obj_user=null;
					obj_db=null;
					if (obj_dataset!=null)
					{
						obj_dataset.Dispose();
					}
					obj_dataset=null;
					IsDisposed=true;
				}
			}
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		~designate()      
		{
			Dispose(false);
		}
		#endregion
	}
}
