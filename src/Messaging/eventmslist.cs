/*
 * Builds and runs SQL queries over the messaging event tables for the tenant set on db, and can
 * hold the results as a typed collection of eventms. getitems filters msg_event_master by the
 * optional object, object type and action set through write-only properties. getevents and
 * gethistory filter msg_event_master or msg_event_history by date range and event id through
 * getwhere, and geterror does the same for msg_event_error. Every query joins portal_user on
 * performed_by, left-joins portal_msg_actions on action_id and sorts newest first. The overloads
 * without an out dataset wrap each row in an eventms that shares db and loggedinuser.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;

namespace Fendetec.Messaging
{
	/// <summary>
	/// db must be set before any query, because every query reads obj_db.tenantid and runs through
	/// obj_db.
	/// </summary>
	public class eventmslist: CollectionBase,IDisposable
	{
		private Fendetec.Util.karomidb obj_db;
		private Fendetec.Security.user obj_user;

		/// <summary>
		/// Null or empty means no filter. str_eventid is read only by getwhere; str_objectid,
		/// str_objecttype and str_actionid are read only by the getitems query.
		/// </summary>
		private string str_objecttype;
		private string str_objectid;
		private string str_eventid;
		private string str_actionid;

        private bool IsDisposed;
		
		public Fendetec.Util.karomidb db{ get { return obj_db; } set { obj_db=value; } }
		public Fendetec.Security.user loggedinuser { get { return obj_user ; } set { obj_user= value ; } }
    
		public string objecttype { set { str_objecttype=value; } }
		public string objectid { set { str_objectid=value; } }
		public string eventid { set { str_eventid=value; } }
		public string actionid { set { str_actionid=value; } }

        public int Add(Fendetec.Messaging.eventms item)
        {
            return List.Add(item);
        }

        public void Remove(Fendetec.Messaging.eventms item)
        {
            List.Remove(item);
        }

        public bool Contains(Fendetec.Messaging.eventms item)
        {
            return List.Contains(item);
        }

        public int IndexOf(Fendetec.Messaging.eventms item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(Fendetec.Messaging.eventms[] array, int index)
        {
            List.CopyTo(array, index);
        }

        public Fendetec.Messaging.eventms this[int index]
        {
            get { return (Fendetec.Messaging.eventms)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Exposes the collection's own list rather than a copy, so later Add and Remove calls are
        /// visible through it.
        /// </summary>
        public System.Collections.ICollection items
        {
            get { return List; }
        }

		/// <summary>
		/// Fills the collection from the query with no row limit. Always returns 0; a failed query
		/// simply adds nothing.
		/// </summary>
		public int getitems(string str_search)
		{
			DataSet obj_dataset=null;

			this.getitems(str_search, out obj_dataset);
			if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count>0)
			{
				foreach (DataRow obj_row in obj_dataset.Tables[0].Rows)
				{
					Fendetec.Messaging.eventms obj_event;
					obj_event=new Fendetec.Messaging.eventms();
					obj_event.db=obj_db;
					obj_event.loggedinuser=obj_user;
			
					// Each eventms takes its values from the row through datarow. Rows are
					// appended after any items already present, since nothing clears the list
					// first.
					obj_event.datarow=obj_row;			
					Add(obj_event);
				}
			}
  
			if (obj_dataset != null)
			{
				obj_dataset.Dispose();
			}
			obj_dataset=null;    

			return 0;
		}

        public int getitems(string str_search, out DataSet obj_dataset)
        {
            // -1 means no row limit, because only a positive count adds a top clause.
            return this.getitems(-1, str_search, out obj_dataset);
        }

        /// <summary>
        /// Builds the where clause in a fixed order: object id, object type, action id, then tenant
        /// id. The first filter starts with where and each later one is joined with and. For
        /// example, with only actionid A set and tenant T, the clause is where
        /// msg_event_master.action_id='A' and msg_event_master.tenant_id='T'. Returns GetDataSet's
        /// status, or -1 if building or running the query throws.
        /// </summary>
        public int getitems(int int_recordcount,string str_search, out DataSet obj_dataset)
		{
			obj_dataset=null;
			string str_sql="";
			string str_where="";
 
			int int_status=-1;

			try
			{
				if(str_objectid!="" && str_objectid!=null)
				{
					// Quote-doubled like the other filter values; unlike them, object_id is not
					// qualified with the table name.
					str_where=" Where object_id='" + str_objectid.Replace("'", "''") + "'";	
				}
              


				if(str_objecttype!="" && str_objecttype!=null)
				{
					if(str_where!="")
					{
						str_where=str_where + " and msg_event_master.object_type='" + str_objecttype.Replace("'", "''") + "'";	
					}
					else
					{
						str_where=" where msg_event_master.object_type='" + str_objecttype.Replace("'", "''") + "'";									
					}		
                }

				if(str_actionid!="" && str_actionid!=null)
				{
					if(str_where!="")
					{
						str_where=str_where + " and msg_event_master.action_id='" + str_actionid.Replace("'", "''") + "'";	
					}
					else
					{
                        str_where = " where msg_event_master.action_id='" + str_actionid.Replace("'", "''") + "'";									
					}		
				}


                // The tenant filter is always appended, so results are limited to obj_db.tenantid.
                if (str_where != "")
                {
                    str_where = str_where + " and msg_event_master.tenant_id='" + obj_db.tenantid + "'";
                }
                else
                {
                    str_where = " where msg_event_master.tenant_id='" + obj_db.tenantid + "'";
                }

                string str_recordcount = "";
                // For example, 1000 adds top 1000 after select; zero or a negative count adds
                // nothing.
                if (int_recordcount > 0)
                {
                    str_recordcount =" top " + int_recordcount;
                }

                // A temporary eventms is created only to read its selectedcolumns for the select
                // list, then disposed.
                eventms obj_eventms = new eventms();
                obj_eventms.db = obj_db;

                str_sql = "select " + str_recordcount +" " + obj_eventms.selectedcolumns + " from " + obj_db.datadb  + "msg_event_master msg_event_master " + obj_db.readcommit + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on msg_event_master.performed_by = portal_user.user_kid left outer join " + obj_db.defaultdb + "portal_msg_actions portal_msg_actions " + obj_db.nolock + " on portal_msg_actions.internal_id = msg_event_master.action_id " + str_where;
                
                //forordering
                str_sql = str_sql + " order by  msg_event_master.event_date desc";
                obj_eventms.Dispose();
                obj_eventms = null;

                int_status = obj_db.GetDataSet(str_sql, out obj_dataset);

			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Messaging.eventmslist.getitems",str_sql);
                
			}
			return int_status;
		}
		
		/// <summary>
		/// Same fill pattern as getitems. Passing an empty to date makes getwhere use the from
		/// string, with 0:00:0 replaced by 23:59:59, as the upper bound. Always returns 0.
		/// </summary>
		public int getevents(string str_datesearch)
		{
			DataSet  obj_dataset=null;

			this.getevents(str_datesearch,"",out obj_dataset);
			if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count>0)
			{
				foreach (DataRow obj_row in obj_dataset.Tables[0].Rows)
				{
					Fendetec.Messaging.eventms obj_event;
					obj_event=new Fendetec.Messaging.eventms();
					obj_event.db=obj_db;
					obj_event.loggedinuser=obj_user;

					obj_event.datarow=obj_row;
			
					Add(obj_event);
				}
			}
  
			if (obj_dataset != null)
			{
				obj_dataset.Dispose();
			}
			obj_dataset=null;    

			return 0;
		}


        /// <summary>
        /// Combines getwhere's date and event filters with the tenant filter on msg_event_master.
        /// Returns GetDataSet's status, or -1 if an exception occurs.
        /// </summary>
        public int getevents(string str_datesearch, string str_todatesearch, out DataSet obj_dataset)
		{
			obj_dataset=null;
			string str_sql="";
			int int_status=-1;
			string str_where="";


			try
			{

				str_where=getwhere(str_datesearch,str_todatesearch);


                if (str_where != "")
                {
                    str_where = str_where + " and msg_event_master.tenant_id='" + obj_db.tenantid + "'";
                }
                else
                {
                    str_where = " where msg_event_master.tenant_id='" + obj_db.tenantid + "'";
                }

                eventms obj_eventms = new eventms();
                obj_eventms.db = obj_db;

                str_sql = " select " + obj_eventms.selectedcolumns + " from " + obj_db.datadb + "msg_event_master msg_event_master " + obj_db.readcommit + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on msg_event_master.performed_by = portal_user.user_kid left outer join " + obj_db.defaultdb + "portal_msg_actions portal_msg_actions " + obj_db.nolock + " on portal_msg_actions.internal_id = msg_event_master.action_id  " + str_where;
				
				//forordering
                str_sql = str_sql + " order by  msg_event_master.event_date desc";


                obj_eventms.Dispose();
                obj_eventms = null;


				int_status=obj_db.GetDataSet(str_sql,out obj_dataset);

			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Messaging.eventmslist.getevents",str_sql);
                
			}
			return int_status;
		}
		
		/// <summary>
		/// Fills the collection from the history query using a single from date; always returns 0.
		/// </summary>
		public int gethistory(string str_datesearch)
		{
			DataSet obj_dataset=null;

			this.gethistory(str_datesearch,"",out obj_dataset);
			if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count>0)
			{
				foreach (DataRow obj_row in obj_dataset.Tables[0].Rows)
				{
					Fendetec.Messaging.eventms obj_event;
					obj_event=new Fendetec.Messaging.eventms();
					obj_event.db=obj_db;
					obj_event.loggedinuser=obj_user;

				
					obj_event.datarow=obj_row;
			
					Add(obj_event);
				}
			}
    
			if (obj_dataset != null)
			{
				obj_dataset.Dispose();
			}
			obj_dataset=null;    

			return 0;
		}

        /// <summary>
        /// Same shape as getevents, but reads msg_event_history from the log database using
        /// historyselectedcolumns, with the tenant column qualified by that table.
        /// </summary>
        public int gethistory(string str_datesearch, string str_todatesearch, out DataSet obj_dataset)
		{
			obj_dataset=null;
			string str_sql="";
			int int_status=-1;
			string str_where="";

			try
			{
				str_where=getwhere(str_datesearch,str_todatesearch);


                if (str_where != "")
                {
                    str_where = str_where + " and msg_event_history.tenant_id='" + obj_db.tenantid + "'";
                }
                else
                {
                    str_where = " where msg_event_history.tenant_id='" + obj_db.tenantid + "'";
                }

                eventms obj_eventms = new eventms();
                obj_eventms.db = obj_db;

                str_sql = " select " + obj_eventms.historyselectedcolumns + " from " + obj_db.logdb + "msg_event_history msg_event_history " + obj_db.readcommit + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on msg_event_history.performed_by = portal_user.user_kid left outer join " + obj_db.defaultdb + "portal_msg_actions portal_msg_actions " + obj_db.nolock + " on portal_msg_actions.internal_id = msg_event_history.action_id  " + str_where;
				
                //forordering
                str_sql = str_sql + " order by  msg_event_history.event_date desc";


                obj_eventms.Dispose();
                obj_eventms = null;


				int_status=obj_db.GetDataSet(str_sql,out obj_dataset);

			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Messaging.eventmslist.gethistory",str_sql);
                
			}
			return int_status;
		}
        

		/// <summary>
		/// Reads msg_event_error with a fixed column list and returns only the dataset; no overload
		/// adds these rows to the collection. Uses nolock on the error table where the other
		/// queries use readcommit.
		/// </summary>
		public int geterror(string str_fromdate, string str_todate,out DataSet obj_dataset)
		{
			obj_dataset=null;
			string str_sql="";
			string str_where="";

			int int_status=-1;
			try
			{
				str_where=getwhere(str_fromdate,str_todate);


                if (str_where != "")
                {
                    str_where = str_where + " and msg_event_error.tenant_id='" + obj_db.tenantid + "'";
                }
                else
                {
                    str_where = " where msg_event_error.tenant_id='" + obj_db.tenantid + "'";
                }


                str_sql = "select portal_msg_actions.action_name,msg_event_error.event_error,msg_event_error.event_log,msg_event_error.event_id,msg_event_error.action_id,msg_event_error.object_id,msg_event_error.object_type,portal_user.user_lastname,msg_event_error.priority,msg_event_error.event_date,msg_event_error.event_isprocessed,msg_event_error.event_log_string,msg_event_error.event_xml,msg_event_error.module_id from " + obj_db.logdb + "msg_event_error msg_event_error " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on msg_event_error.performed_by = portal_user.user_kid left outer join " + obj_db.defaultdb + "portal_msg_actions portal_msg_actions " + obj_db.nolock + " on portal_msg_actions.internal_id = msg_event_error.action_id  " + str_where + " order by  msg_event_error.event_date desc";

				int_status=obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Messaging.eventmslist.geterror",str_sql);
			}
			return int_status;
		}


		/// <summary>
		/// With a from date alone, the range runs from it to the same string with 0:00:0 replaced
		/// by 23:59:59. With both dates the range runs from the from date to the to date; the to
		/// date is ignored when from is empty. An event id adds an event_id test, combined with the
		/// date range in parentheses. Returns an empty string when neither filter applies, so
		/// callers start their own where.
		/// </summary>
		private string getwhere(string str_datesearch, string str_todatesearch)
		{
			string str_where="";
			string str_searchtext="";
			string str_searchtext1="";

            str_searchtext = " event_date ";
			if (str_datesearch!="" && str_datesearch!=null)
			{
				string str_insearchtext=str_datesearch.Replace("0:00:0","23:59:59");
				
				str_searchtext1 = str_searchtext + " between '" + str_datesearch.Replace("'","''") + "' and '" + str_insearchtext.Replace("'","''") + "'";
			}
			if (str_datesearch!="" && str_datesearch!=null && str_todatesearch!="" && str_todatesearch!=null)
			{
				str_searchtext1 = str_searchtext + " between '" + str_datesearch.Replace("'","''") + "' and '" + str_todatesearch.Replace("'","''") + "'";	
			}

            if (str_eventid != "" && str_eventid != null)
			{
                str_where = " Where (event_id = '" + str_eventid.Replace("'","''") + "') ";	
    			if (str_searchtext1!="" && str_searchtext1!=null)
				{
					str_where=str_where + " and (" + str_searchtext1 + ")";
				}
			}
			else
			{
				if (str_searchtext1!="" && str_searchtext1!=null)
				{
					str_where=" Where " + str_searchtext1;
				}
					
				else
				{
					str_where="";
				}
			}

			return str_where;
		}

		public eventmslist()
		{}
        /// <summary>
        /// Removes items from last to first so each removal leaves the remaining indexes unchanged.
        /// Items are only removed from the list, not disposed.
        /// </summary>
        private void disposechilds()
        {
            if (List.Count > 0)
            {
                for (int i = List.Count - 1; i >= 0; i--)
                {
                    List.Remove(List[i]);
                }
            }
        }
        /// <summary>
        /// Only the managed path clears the list and drops the db and user references. Repeat calls
        /// and the finalizer path do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    disposechilds();
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }
        public void Dispose()            
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~eventmslist()
        {
            Dispose(false);
        }
	}

}
