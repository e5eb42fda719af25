/*
 * Wraps one adapter queue row, joined to its event processor, and exposes the row's columns as
 * typed properties read by position. The row comes from load or loadhistory by queue id, or from a
 * parent DataSet row through datarow. add inserts a new queue row and reloads it. invoke sends the
 * stored event XML to an asset processor or asset filter chosen by the destination object type,
 * records any nonzero result on the row, then copies the row to the history table and deletes it
 * from the queue. Zero means success in every returned status, and db and loggedinuser must be set
 * before any database call.
 */
using System;
using System.Data;
using System.Web;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Handlers
{
	public class adapterqueue : IDisposable
	{
		/// <summary>
		/// Database helper shared with every object this class creates; it must be set before load,
		/// add, delete or invoke, since each builds its SQL from it.
		/// </summary>
		private karomidb obj_db;
		/// <summary>
		/// The user's key seeds the ids generated in add and movetohistory, so this must be set
		/// before either runs.
		/// </summary>
		private user obj_user;
		/// <summary>
		/// Backing store for every column getter; load, loadhistory, add and datarow each replace
		/// it, and only row 0 is ever read.
		/// </summary>
		private DataSet obj_dataset;
		private bool IsDisposed = false;

		public karomidb db { get { return obj_db; } set { obj_db = value; } }
		public user loggedinuser { get { return obj_user; } set { obj_user = value; } }

		#region data row level property
		/// <summary>
		/// Clones the parent's schema without its rows and imports just this row, so the instance
		/// owns an independent one-row table with the parent's column order. The parent DataSet can
		/// then be disposed without affecting this instance.
		/// </summary>
		internal void datarow(ref DataSet obj_parentdataset,ref DataRow obj_row)
		{
			obj_dataset = obj_parentdataset.Clone();
			obj_dataset.Tables[0].ImportRow(obj_row);
		}
		/// <summary>
		/// Guards every column getter: with no dataset or zero rows, the string getters return null
		/// and the integer getters return 0 instead of throwing.
		/// </summary>
		public bool ifexists { get { if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0) { return true; } return false; } }
		/// <summary>
		/// Getters read row 0 by ordinal, so they depend on the column order in selectedcolumns;
		/// reordering that list shifts every property.
		/// </summary>
		public string id { get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][0].ToString(); } return null; } }
		public string dest_objectid { get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][1].ToString(); } return null; } }
		public string processor_name { get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][2].ToString(); } return null; } }
		public string dest_objecttype { get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][3].ToString(); } return null; } }
		public string dest_eventid { get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][4].ToString(); } return null; } }
		public string event_xml { get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][5].ToString(); } return null; } }
		public string response_xml { get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][6].ToString(); } return null; } }
		public string event_date { get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][7].ToString(); } return null; } }
		/// <summary>
		/// Integer columns fall back to 0 when no row is loaded or the text does not parse; for
		/// example, a DBNull value gives an empty string and therefore 0.
		/// </summary>
		public int isprocessed { get { int int_isprocessed = 0; if (ifexists && !int.TryParse(obj_dataset.Tables[0].Rows[0][8].ToString(), out int_isprocessed)) { int_isprocessed = 0; } return int_isprocessed; } }
		public int iserror { get { int int_iserror = 0; if (ifexists && !int.TryParse(obj_dataset.Tables[0].Rows[0][9].ToString(), out int_iserror)) { int_iserror = 0; } return int_iserror; } }
		public string error_no { get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][10].ToString(); } return null; } }
		public string error_text { get { if (ifexists) { return obj_dataset.Tables[0].Rows[0][11].ToString(); } return null; } }
		public int serviceid { get { int int_serviceid = 0; if (ifexists && !int.TryParse(obj_dataset.Tables[0].Rows[0][12].ToString(), out int_serviceid)) { int_serviceid = 0; } return int_serviceid; } }
		public int threadid { get { int int_threadid = 0; if (ifexists && !int.TryParse(obj_dataset.Tables[0].Rows[0][13].ToString(), out int_threadid)) { int_threadid = 0; } return int_threadid; } }
        /// <summary>
        /// Also used by adapterqueuelist queries, so rows it passes to datarow line up with the
        /// ordinals above; processor_name comes from the joined portal_eventprocessor table.
        /// </summary>
        public string selectedcolumns { get { return "queue_id,objectid,portal_eventprocessor.processor_name,objecttype,eventid,event_xml,response_xml,event_date,isprocessed,iserror,error_no,error_text,service_id,thread_id"; } }
		#endregion

        /// <summary>
        /// Replaces the backing dataset with the queue row for this id, joined on objectid to its
        /// processor, so a queue row with no matching processor loads as empty and ifexists stays
        /// false. A null id becomes an empty string, and single quotes are doubled. Returns the
        /// GetDataSet status, or -1 if the query throws before a status is returned.
        /// </summary>
        public int load(string str_queueid)
		{
			string cmdSelect = "";
			int int_err = -1;

			try
			{
                cmdSelect = "Select " + selectedcolumns + " from " + obj_db.datadb + "portal_adapterqueue" + obj_db.nolock + "inner join " + obj_db.defaultdb + "portal_eventprocessor" + obj_db.nolock + "on portal_eventprocessor.processor_id=portal_adapterqueue.objectid and queue_id='" + (str_queueid ?? "").Replace("'", "''") + "' order by event_date desc";
				int_err = obj_db.GetDataSet(cmdSelect, out obj_dataset);
				if (int_err != 0)
				{
					return int_err;
				}
			}
			catch (Exception e)
			{
				obj_db.logerror(e,"Fendetec.Handlers.adapterqueue.load",cmdSelect);
			}
			return int_err;
		}

        /// <summary>
        /// Same as load, but reads the history table and also restricts the result to the current
        /// tenant. movetohistory gives the history copy a newly generated queue id, so the id the
        /// row had in the queue does not find it here.
        /// </summary>
        public int loadhistory(string str_queueid)
		{
			int int_err = -1;
			string cmdSelect = "";
			
			try
			{
                cmdSelect = "Select " + selectedcolumns + " from " + obj_db.datadb + "portal_adapterhistory" + obj_db.nolock + "inner join " + obj_db.defaultdb + "portal_eventprocessor" + obj_db.nolock + "on portal_eventprocessor.processor_id=portal_adapterhistory.objectid and queue_id='" + (str_queueid ?? "").Replace("'", "''") + "' and tenant_id='" + obj_db.tenantid + "' order by event_date desc";
					
				int_err = obj_db.GetDataSet(cmdSelect, out obj_dataset);
				if (int_err != 0)
				{
					return int_err;
				}
			}
			catch (Exception e)
			{
				obj_db.logerror(e,"Fendetec.Messaging.email.loadhistory",cmdSelect);
			}
			return int_err;
		}
		
		/// <summary>
		/// Deletes the queue row whose id is the loaded row's first column; with nothing loaded, it
		/// returns -1 without running a query. The dataset is kept, so the properties still return
		/// the deleted values afterwards.
		/// </summary>
		public int delete()
		{
			int int_err = -1;
			string cmdDelete = "";

			try
			{
				if (ifexists)
				{
                    cmdDelete = "delete from " + obj_db.datadb + "portal_adapterqueue " + obj_db.rowlock + " where queue_id = '" + id + "'";
					int_err = obj_db.Execute(cmdDelete);
				}
			}
			catch (Exception e)
			{
				obj_db.logerror(e,"Fendetec.Handlers.adapterqueue.delete",cmdDelete);
			}
			return int_err;
		}

		/// <summary>
		/// Same as delete, but against the history table, which makes it meaningful after
		/// loadhistory, since a history row's queue id differs from the id of the queue row it came
		/// from.
		/// </summary>
		public int deletehistory()
		{
			int int_err = -1;
			string cmdDelete = "";

			try
			{
				if (ifexists)
				{
                    cmdDelete = "delete from " + obj_db.datadb + "portal_adapterhistory " + obj_db.rowlock + " where queue_id = '" + id + "'";
					int_err = obj_db.Execute(cmdDelete);
				}
			}
			catch (Exception e)
			{
				obj_db.logerror(e, "Fendetec.Handlers.adapterqueue.deletehistory", cmdDelete);
			}
			return int_err;
		}

        /// <summary>
        /// Inserts a queue row with a fresh id, the event XML as a Unicode literal and the current
        /// tenant, then reloads it so the properties reflect the stored row, including the
        /// processor name. str_eventxml must be non-null; the other text arguments are turned into
        /// empty strings when null.
        /// </summary>
        public int add(string str_objectid, string str_objecttype, string str_eventid, string str_eventxml)
		{
			string cmdInsert = "";
			string str_queueid="";
			int int_err = -1;

			try
			{	
				// The generated id is kept in a local so the reload below can find the row just
				// inserted.
				str_queueid = glbfunctions.getuniquenumber(obj_user.user_kid);

                cmdInsert = "insert into " + obj_db.datadb + "portal_adapterqueue " + obj_db.rowlock + " (queue_id,objectid,objecttype,eventid,event_xml,tenant_id)  values ('" + str_queueid + "','" + (str_objectid ?? "").Replace("'", "''") + "','" + (str_objecttype ?? "").Replace("'", "''") + "','" + (str_eventid ?? "").Replace("'", "''") + "',N'" + str_eventxml.Replace("'", "''") + "','" + obj_db.tenantid + "')";

				int_err = obj_db.Execute(cmdInsert);
				if (int_err != 0)
				{
					return int_err;
				}

				// Reloading makes id and the other properties refer to the new row; if the
				// inserted objectid matches no processor, the join returns nothing and the
				// instance stays empty.
				int_err = this.load(str_queueid);
				if (int_err != 0)
				{
					return int_err;
				}
			}
			catch (Exception e)
			{
				obj_db.logerror(e,"Fendetec.Handlers.adapterqueue.add",cmdInsert);
			}

			return int_err;
		}

		/// <summary>
		/// Flags the current queue row as failed by setting iserror to 1 and storing the code and
		/// Unicode text. It must run before movetohistory, which copies these columns from the
		/// stored queue row and then deletes it. str_errortext must be non-null.
		/// </summary>
		private int logerror(string str_errorno,string str_errortext)
		{
			string cmdUpdate = "";
			int int_err = -1;

			try
			{					
				cmdUpdate = "update " + obj_db.datadb + "portal_adapterqueue " + obj_db.rowlock + " set iserror=1,error_no='" + str_errorno.Replace("'", "''") + "',error_text=N'" + str_errortext.Replace("'", "''") + "' where queue_id='" + id + "'";
				int_err = obj_db.Execute(cmdUpdate);
				if (int_err != 0)
				{
					return int_err;
				}
			}
			catch (Exception e)
			{
				obj_db.logerror(e,"Fendetec.Handlers.adapterqueue.logerror",cmdUpdate);
			}
			return int_err;
		}

        /// <summary>
        /// Runs the loaded event through its destination and always takes the row out of the queue:
        /// any nonzero result is written to the row, then movetohistory copies it with isprocessed
        /// set to 1. Returns 241001 without touching the database when nothing is loaded. Object
        /// types other than the two handled leave int_err at 0, so those rows move to history as
        /// processed with no error recorded.
        /// </summary>
        public int invoke(bool bool_logenabled)
		{
			assetprocessor obj_assetprocessor = null;
			assetfilters obj_assetfilters = null;
			string str_errortext = "";
			int int_err = 0;

			try
			{
				if (!ifexists) { return 241001; }

				// Only the asset processor branch supplies error text; the filter branch leaves
				// str_errortext empty, so its failures are stored with a code and an empty
				// message.
				if (dest_objecttype == "2401")
				{
					obj_assetprocessor = new assetprocessor();
					obj_assetprocessor.db = this.obj_db;
					obj_assetprocessor.loggedinuser = this.obj_user;
					obj_assetprocessor.load(this.dest_objectid);
					int_err = obj_assetprocessor.invoke(bool_logenabled, this.event_xml, out str_errortext);
					// Disposed and nulled here so the finally block skips it; the finally block
					// covers the case where load or invoke throws first.
					obj_assetprocessor.Dispose();
					obj_assetprocessor = null;
				}
				else if (dest_objecttype == "2402")
				{
					obj_assetfilters = new assetfilters();
					obj_assetfilters.db = this.obj_db;
					obj_assetfilters.loggedinuser = this.obj_user;
					obj_assetfilters.load(this.dest_objectid);
					int_err = obj_assetfilters.invoke(bool_logenabled, this.event_xml);
					obj_assetfilters.Dispose();
					obj_assetfilters = null;
				}

				if (int_err != 0)
				{
					// The results of logerror and movetohistory are discarded; the caller sees
					// only the destination's status.
					this.logerror(int_err.ToString(), str_errortext);
				}
					
				this.movetohistory();
			}
			catch (Exception e)
			{
				obj_db.logerror(e,"Fendetec.Handlers.adapterqueue.invoke","");
				// On an exception the row is still flagged, with -1 as the error number and the
				// exception message as the text, and then moved, so it does not stay in the queue.
				int_err = -1;
				this.logerror(int_err.ToString(), e.Message);
				this.movetohistory();
			}
			finally
			{
				if (obj_assetprocessor != null) { obj_assetprocessor.Dispose(); } obj_assetprocessor = null;
				if (obj_assetfilters != null) { obj_assetfilters.Dispose(); } obj_assetfilters = null;
			}
			return int_err;
		}

		/// <summary>
		/// Copies the current queue row into the history table under a newly generated id, then
		/// deletes it from the queue. The insert and the delete are separate statements: if the
		/// insert fails, the delete is skipped, and if the delete fails, the row is in both tables.
		/// </summary>
		private int movetohistory()
		{
			string cmdInsert = "";
			string str_queueid="";
			int int_err = -1;

			try
			{					
				str_queueid = glbfunctions.getuniquenumber(obj_user.user_kid);

                // Selects from the stored queue row rather than the in-memory copy, so the error
                // columns just written by logerror are carried over, while isprocessed is forced
                // to 1.
                cmdInsert = "insert into " + obj_db.datadb + "portal_adapterhistory " + obj_db.rowlock + " (queue_id,objectid,objecttype,eventid,event_xml,response_xml,event_date,isprocessed,iserror,error_no,error_text,tenant_id)  select '" + str_queueid + "',objectid,objecttype,eventid,event_xml,response_xml,event_date,1,iserror,error_no,error_text,tenant_id from  " + obj_db.datadb + "portal_adapterqueue portal_adapterqueue " + obj_db.nolock + " where queue_id='" + this.id + "' ";
									
				int_err = obj_db.Execute(cmdInsert);
				if (int_err != 0)
				{
					return int_err;
				}

				int_err = this.delete();
				if (int_err != 0)
				{
					return int_err;
				}
			}
			catch (Exception e)
			{
				obj_db.logerror(e,"Fendetec.Handlers.adapterqueue.movetohistory",cmdInsert);
			}
			return int_err;
		}
		
		/// <summary>
		/// Cleanup happens only on the managed path; Dispose(false) from the finalizer does
		/// nothing. IsDisposed is set there, so later Dispose calls are no-ops.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if (!IsDisposed)
			{
				if (disposedStatus)
				{
					obj_user = null;
					obj_db = null;

					if (obj_dataset != null)
					{
						obj_dataset.Dispose();
					}
					obj_dataset = null;
					IsDisposed = true;
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~adapterqueue()
		{
			Dispose(false);
		}
	}
}
