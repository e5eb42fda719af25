/*
 * Represents one alert schedule row and runs it: the row is either loaded by id with a SQL query
 * that joins the creating user, or copied from a list's dataset through datarow. Every getter
 * reads the single row by column position, so the order in selectedcolumns is the contract between
 * the query and the properties. invoke copies the timing fields into a scheduledate, sends the
 * alert emails through partinvoke, then computes the next run time and writes it back with
 * updatenextschedule. db and loggedinuser must be set before load or invoke, since every query and
 * error log goes through db.
 */
using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Application;
namespace Fendetec.Messaging
{
	public class clientalertschedule: IDisposable
	{
		private karomidb obj_db;																						//Database Object
		private user obj_user;																							//Logged in user
		/// <summary>
		/// Filled by load or datarow and owned by this object, which disposes it; getters only ever
		/// read Rows[0] of Tables[0].
		/// </summary>
		private DataSet obj_dataset;																					//Alert Schedule Dataset (Not more than 1 record will be there)
		/// <summary>
		/// Becomes true only on an explicit Dispose; the finalizer path leaves it false.
		/// </summary>
		private bool IsDisposed; 																						//Flag: Has Dispose already been called?
		public clientalertschedule()
		{
		}
		#region "PUBLIC PROPERTIES"
		#region Database - db
		/// <summary>
		/// Database Object 
		/// </summary>
		public karomidb db 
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
		#endregion
		#region Logged-in user - loggedinuser
		/// <summary>
		/// Logged-in user 
		/// </summary>
		public user loggedinuser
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
		#region Dataset - dataset
		/// <summary>
		/// Dataset 
		/// </summary>
		internal void datarow(ref DataSet obj_parentdataset,ref DataRow obj_row)
		{
			// Clone copies the schema but no rows, so ImportRow leaves exactly this one row and
			// the caller's parent dataset can be disposed afterwards. The parent's first table
			// must have the selectedcolumns layout.
			obj_dataset=obj_parentdataset.Clone();
			obj_dataset.Tables[0].ImportRow (obj_row);
		}
		#endregion
		#endregion
		#region "PROPERTIES"
		#region ifexists
		/// <summary>
		///  does object exist 
		/// </summary>
		public bool ifexists
		{
			get 
			{
				// Guards every getter: null until load or datarow has run, and false when load
				// matched no row.
				if(obj_dataset!=null && obj_dataset.Tables[0].Rows.Count>0)
				{
					return true;
				}
				return false;
			}
		}
		#endregion
		#region id
		/// <summary>
		/// Value 
		/// </summary>
		public string  id
		{
			get 
			{
				if (this.ifexists)
				{ 
					// Position 0 is schedule_id, the first entry in selectedcolumns; each getter
					// below uses the next position in that list.
					return obj_dataset.Tables[0].Rows[0][0].ToString ();
				}
				return null;
			}
		}
		#endregion
		#region name
		/// <summary>
		/// Value 
		/// </summary>
		public string  name
		{
			get 
			{
				if (this.ifexists)
				{ 
					return obj_dataset.Tables[0].Rows[0][1].ToString ();
				}
				return null;
			}
		}
		#endregion
		#region applversionid
		/// <summary>
		/// Value 
		/// </summary>
		public string  applversionid
		{
			get 
			{
				if (this.ifexists)
				{ 
					return obj_dataset.Tables[0].Rows[0][2].ToString ();
				}
				return null;
			}
		}
		#endregion
		#region viewid
		/// <summary>
		/// Value 
		/// </summary>
		public string  viewid
		{
			get 
			{
				if (this.ifexists)
				{ 
					return obj_dataset.Tables[0].Rows[0][3].ToString ();
				}
				return null;
			}
		}
		#endregion
		#region templateid
		/// <summary>
		/// Value 
		/// </summary>
		public string  templateid
		{
			get 
			{
				if (this.ifexists)
				{ 
					return obj_dataset.Tables[0].Rows[0][4].ToString ();
				}
				return null;
			}
		}
		#endregion
		#region parameterid
		/// <summary>
		/// Value 
		/// </summary>
		public string  parameterid
		{
			get 
			{
				if (this.ifexists)
				{ 
					return obj_dataset.Tables[0].Rows[0][5].ToString ();
				}
				return null;
			}
		}
		#endregion
		#region startdate
		/// <summary>
		/// Value 
		/// </summary>
		public string  startdate
		{
			get 
			{
				if (this.ifexists)
				{ 
					return obj_dataset.Tables[0].Rows[0][6].ToString ();
				}
				return null;
			}
		}
		#endregion
		#region enddate
		/// <summary>
		/// Value 
		/// </summary>
		public string  enddate
		{
			get 
			{
				if (this.ifexists)
				{ 
					return obj_dataset.Tables[0].Rows[0][7].ToString ();
				}
				return null;
			}
		}
		#endregion
		#region nextschedule
		/// <summary>
		/// Value 
		/// </summary>
		public string  nextschedule
		{
			get 
			{
				if (this.ifexists)
				{ 
					return obj_dataset.Tables[0].Rows[0][8].ToString ();
				}
				return null;
			}
		}
		#endregion
		#region repeattype
		/// <summary>
		/// Value 
		/// </summary>
		public int  repeattype
		{
			get 
			{
				// Returns 0 when nothing is loaded or the cell does not parse: TryParse sets the
				// value to 0 on failure, so a DBNull cell (empty string) or "abc" both give 0.
				Int32 int_value=0;
				if (this.ifexists)
				{ 
					Int32.TryParse(obj_dataset.Tables[0].Rows[0][9].ToString (),out int_value);
					return int_value;
				}
				return int_value;
			}
		}
		#endregion
		#region period
		/// <summary>
		/// Value 
		/// </summary>
		public int  period
		{
			get 
			{
				Int32 int_value=0;
				if (this.ifexists)
				{ 
					Int32.TryParse(obj_dataset.Tables[0].Rows[0][10].ToString (),out int_value);
					return int_value;
				}
				return int_value;
			}
		}
		#endregion
		#region periodtype
		/// <summary>
		/// Value 
		/// </summary>
		public int  periodtype
		{
			get 
			{
				Int32 int_value=0;
				if (this.ifexists)
				{ 
					Int32.TryParse(obj_dataset.Tables[0].Rows[0][11].ToString (),out int_value);
					return int_value;
				}
				return int_value;
			}
		}
		#endregion
		#region monthlydate
		/// <summary>
		/// Value 
		/// </summary>
		public int  monthlydate
		{
			get 
			{
				Int32 int_value=0;
				if (this.ifexists)
				{ 
					Int32.TryParse(obj_dataset.Tables[0].Rows[0][12].ToString (),out int_value);
					return int_value;
				}
				return int_value;
			}
		}
		#endregion
		#region time
		/// <summary>
		/// Value 
		/// </summary>
		public int  time
		{
			get 
			{
				Int32 int_value=0;
				if (this.ifexists)
				{ 
					Int32.TryParse(obj_dataset.Tables[0].Rows[0][13].ToString (),out int_value);
					return int_value;
				}
				return int_value;
			}
		}
		#endregion
		#region createdbylastname
		/// <summary>
		/// Value 
		/// </summary>
		public string  createdbylastname
		{
			get 
			{
				if (this.ifexists)
				{ 
					// Position 14 is user_lastname from the joined user table, not a schedule
					// column, which is why created_by follows at 15.
					return obj_dataset.Tables[0].Rows[0][14].ToString ();
				}
				return null;
			}
		}
		#endregion
		
		#region createdby
		/// <summary>
		/// Value 
		/// </summary>
		public string  createdby
		{
			get 
			{
				if (this.ifexists)
				{ 
					return obj_dataset.Tables[0].Rows[0][15].ToString ();
				}
				return null;
			}
		}
		#endregion
		#region createddate
		/// <summary>
		/// Value 
		/// </summary>
		public string  createddate
		{
			get 
			{
				if (this.ifexists)
				{ 
					return obj_dataset.Tables[0].Rows[0][16].ToString ();
				}
				return null;
			}
		}
		#endregion
		#region day1
		/// <summary>
		/// Value 
		/// </summary>
		public int  day1
		{
			get 
			{
				Int32 int_value=0;
				if (this.ifexists)
				{ 
					Int32.TryParse(obj_dataset.Tables[0].Rows[0][17].ToString (),out int_value);
					return int_value;
				}
				return int_value;
			}
		}
		#endregion
		#region day2
		/// <summary>
		/// Value 
		/// </summary>
		public int  day2
		{
			get 
			{
				Int32 int_value=0;
				if (this.ifexists)
				{ 
					Int32.TryParse(obj_dataset.Tables[0].Rows[0][18].ToString (),out int_value);
					return int_value;
				}
				return int_value;
			}
		}
		#endregion
		#region day3
		/// <summary>
		/// Value 
		/// </summary>
		public int  day3
		{
			get 
			{
				Int32 int_value=0;
				if (this.ifexists)
				{ 
					Int32.TryParse(obj_dataset.Tables[0].Rows[0][19].ToString (),out int_value);
					return int_value;
				}
				return int_value;
			}
		}
		#endregion
		#region day4
		/// <summary>
		/// Value 
		/// </summary>
		public int  day4
		{
			get 
			{
				Int32 int_value=0;
				if (this.ifexists)
				{ 
					Int32.TryParse(obj_dataset.Tables[0].Rows[0][20].ToString (),out int_value);
					return int_value;
				}
				return int_value;
			}
		}
		#endregion
		#region day5
		/// <summary>
		/// Value 
		/// </summary>
		public int  day5
		{
			get 
			{
				Int32 int_value=0;
				if (this.ifexists)
				{ 
					Int32.TryParse(obj_dataset.Tables[0].Rows[0][21].ToString (),out int_value);
					return int_value;
				}
				return int_value;
			}
		}
		#endregion
		#region day6
		/// <summary>
		/// Value 
		/// </summary>
		public int  day6
		{
			get 
			{
				Int32 int_value=0;
				if (this.ifexists)
				{ 
					Int32.TryParse(obj_dataset.Tables[0].Rows[0][22].ToString (),out int_value);
					return int_value;
				}
				return int_value;
			}
		}
		#endregion
		#region day7
		/// <summary>
		/// Value 
		/// </summary>
		public int  day7
		{
			get 
			{
				Int32 int_value=0;
				if (this.ifexists)
				{ 
					Int32.TryParse(obj_dataset.Tables[0].Rows[0][23].ToString (),out int_value);
					return int_value;
				}
				return int_value;
			}
		}
		#endregion
		#region selectedcolumns
		/// <summary>
		/// Selected Columns 
		/// </summary>
		public string  selectedcolumns
		{
			get 
			{
				// The getters index by position, so inserting a column anywhere shifts every later
				// getter. clientalertschedulelist reuses this string for its own query, so both
				// stay in step.
				return "portal_msg_alert_schedule.schedule_id,portal_msg_alert_schedule.schedule_name,portal_msg_alert_schedule.appl_versionid,portal_msg_alert_schedule.view_id,portal_msg_alert_schedule.template_id,portal_msg_alert_schedule.parameter_id,portal_msg_alert_schedule.start_date,portal_msg_alert_schedule.end_date,portal_msg_alert_schedule.next_schedule,portal_msg_alert_schedule.repeat_type,portal_msg_alert_schedule.period,portal_msg_alert_schedule.period_type,portal_msg_alert_schedule.monthly,portal_msg_alert_schedule.time,portal_user.user_lastname,portal_msg_alert_schedule.created_by,portal_msg_alert_schedule.created_date,portal_msg_alert_schedule.day1,portal_msg_alert_schedule.day2,portal_msg_alert_schedule.day3,portal_msg_alert_schedule.day4,portal_msg_alert_schedule.day5,portal_msg_alert_schedule.day6,portal_msg_alert_schedule.day7";
			}
		}
		#endregion
		#endregion
		#region "PUBLIC METHODS"
		#region load
		/// <summary>
		/// Load 
		/// </summary>
		public int load (string  str_scheduleid)
		{
			string str_sql="" ;
			int int_return=-1;
			try
			{
				// Single quotes in the id are doubled so it stays inside the string literal.
				// Because of the inner join, a schedule whose creator is missing from the user
				// table returns no row, and ifexists stays false.
				str_sql="Select " +selectedcolumns+ " from "+obj_db.configdb+"portal_msg_alert_schedule portal_msg_alert_schedule "+obj_db.nolock+"inner join "+obj_db.sessiondb+ "portal_user portal_user"+obj_db.nolock+"on portal_user.user_kid = portal_msg_alert_schedule.created_by and portal_msg_alert_schedule.schedule_id='"+str_scheduleid.Replace ("'","''")+ "'";
				// Returns GetDataSet's status; on an exception the error is logged and -1 is
				// returned.
				int_return=obj_db.GetDataSet(str_sql, out obj_dataset);
			}
			catch (Exception e)
			{
				obj_db.logerror (e, "Fendetec.Messaging.alertschedule.load",str_sql);
			}
			return int_return;
		}
		#endregion
		#region invoke
		/// <summary>
		/// invoke 
		/// </summary>
		public int invoke ()
		{
			DateTime obj_current;obj_current=DateTime.MinValue; DateTime obj_next; scheduledate obj_scheduledate=null; bool bool_next=false; string str_nextscheduledate="";
			int int_return=-1;
			try
			{
				if(!this.ifexists)
				{
					// Returns 2003 when no schedule row is loaded, before anything is sent.
					return 2003;
				}
				
				obj_scheduledate=new scheduledate();
				obj_scheduledate.db=obj_db;
				obj_scheduledate.loggedinuser=obj_user;
				obj_scheduledate.repeattype=this.repeattype;
				obj_scheduledate.repeatfrequency=this.period;
				obj_scheduledate.repeatfrequencytype=this.periodtype;
				obj_scheduledate.specifieddayinmonth=this.monthlydate;
				obj_scheduledate.specifiedhourinaday=this.time;
				// day1 to day7 fill indexes 0 to 6, which scheduledate's weekly mode reads by
				// DayOfWeek, so day1 is Sunday and day7 Saturday.
				int[] arr_specifieddays={this.day1,this.day2,this.day3,this.day4,this.day5,this.day6,this.day7};
				obj_scheduledate.specifiedweekdays=arr_specifieddays;

				// Emails go out before the next run time is computed; this status is returned only
				// if no next-schedule update follows.
				int_return=partinvoke();

				//Get the current datetime
				obj_current=System.DateTime.Now;
				
				// process's own return code is ignored. bool_next stays false for an unknown
				// repeat type, for a failed check (codes 2005 or 2006), or when no weekday is
				// flagged in the coming week; then next_schedule is not updated.
				obj_scheduledate.process(obj_current,out obj_next,out bool_next);
				if(bool_next)
				{
					// Converts the computed time into the database's date format and locale as a
					// string.
					date.systemtodb (obj_next,obj_db.DbDateFormat,obj_db.locale,out str_nextscheduledate);
				}
				

				// Writes back only when the conversion produced a non-empty string; the update's
				// status then becomes the result.
				if(str_nextscheduledate!="" && str_nextscheduledate!=null)
				{
					int_return=updatenextschedule(str_nextscheduledate);
				}
			}
			catch (Exception e)
			{
				obj_db.logerror (e, "Fendetec.Messaging.alertschedule.invoke", "");
			}
			return int_return;		
		}

		/// <summary>
		/// Fetches the view's data and sends one template resolution per distinct value of the
		/// column named by parameterid. Without a parameter column the whole dataset goes in one
		/// call. Returns getviewdataset's status.
		/// </summary>
		private int partinvoke()
		{
			DataSet obj_data=null; int int_return=0; 
			try
			{
				int_return=getviewdataset(out obj_data);

				if(int_return==0 && obj_data!=null) //Got datasource
				{
					string str_parameter=this.parameterid;
					if(str_parameter!=null && str_parameter!="")
					{
						DataTable dtb_parameter=new DataTable();
						// ToTable with distinct set to true keeps one row per value. For column
						// values A, A, B this gives two groups, and the first group resolves with
						// two rows.
						dtb_parameter=obj_data.Tables[0].DefaultView.ToTable (true,new string[]{str_parameter});
						
						if (dtb_parameter.Rows.Count>0) //Multiple emails to send
						{
							string str_paramvalue ="";
							for(int i=0;i<dtb_parameter.Rows.Count;i++)
							{
								DataRow[] arr_filtered;
								DataSet obj_newdata;
								str_paramvalue=dtb_parameter.Rows[i][0].ToString();
								// The filter compares the parameter column with the current value,
								// doubling single quotes in the value so the expression stays a
								// valid string literal.
								arr_filtered=obj_data.Tables[0].Select(str_parameter + "='" + str_paramvalue.Replace ("'","''")+"'","");
								// A schema-only copy receives the matching rows, so each template
								// call sees just its own group.
								obj_newdata=obj_data.Clone();
								if(arr_filtered.Length!=0)
								{
									for(int j=0;j<arr_filtered.Length;j++)
									{
										obj_newdata.Tables[0].ImportRow(arr_filtered[j]);
									}

									//Invoke template for the data
									invokeemailtemplate(this.templateid,ref obj_newdata);
								}
								if(obj_newdata!=null){obj_newdata.Dispose ();}
								obj_newdata=null;arr_filtered=null;
							}
						}
						if(dtb_parameter!=null){dtb_parameter.Dispose ();}
						dtb_parameter=null;
					}
					else //One Email to send
					{
						// An empty view sends nothing.
						if(obj_data.Tables[0].Rows.Count>0)
						{
							invokeemailtemplate(this.templateid,ref obj_data);
						}
					}
					if(obj_data!=null){obj_data.Dispose ();}
					obj_data=null;
				}
			}
			catch (Exception e)
			{
				obj_db.logerror (e, "Fendetec.Messaging.alertschedule.partinvoke", "");
			}
			return int_return;		
		}

		/// <summary>
		/// The ref parameter shadows the field of the same name, so resolve works on the group's
		/// data, not on the schedule row.
		/// </summary>
		private int invokeemailtemplate(string str_templateid,ref DataSet obj_dataset)
		{
			int int_return=0; clientemailtemplate obj_template=new clientemailtemplate();
			try
			{
				obj_template.db=obj_db;
				obj_template.loggedinuser=obj_user;
				obj_template.sourceobjectid=this.viewid;
				obj_template.sourceobjecttype="2101";
				// The template is resolved only when it loads with status 0; otherwise the load
				// status is returned.
				int_return=obj_template.load(str_templateid);
				if(int_return==0)
				{
					int_return=obj_template.resolve(obj_dataset);
				}
				obj_template.Dispose ();
				obj_template=null;
			}
			catch (Exception e)
			{
				obj_db.logerror (e, "Fendetec.Messaging.alertschedule.invokeemailtemplate", "");
			}
			return int_return;		
		}

		private int getviewdataset(out DataSet obj_ds)
		{
			int int_return=-1; string str_xmlds=""; obj_ds=null; string str_primarycolumn="";
			try
			{
				clientview obj_view=new  clientview ();
				obj_view.db=this.obj_db;
				obj_view.loggedinuser=this.obj_user;
				obj_view.load(viewid);
				// Only the dataset is used; the XML and primary-column outputs are discarded.
				int_return=obj_view.getviewdataset(true,0,30,out str_xmlds,out obj_ds,out str_primarycolumn);
				obj_view.Dispose();
			}
			catch (Exception e)
			{
				obj_db.logerror (e, "Fendetec.Messaging.alertschedule.invoke", "");
			}
			return int_return;		
		}
		#endregion

		#region updatenextschedule
		/// <summary>
		/// Update Next Schedule 
		/// </summary>
		public int updatenextschedule (string str_nextscheduledate)
		{
			string str_sql=""; int int_return=-1;
			try
			{
				if(!this.ifexists)
				{
					// Returns 2003 when no row is loaded, as invoke does.
					return 2003;
				}
				// previous_date takes the database server's getdate(). clientalertschedulelist
				// picks schedules whose next_schedule is null or not later than getdate(), so this
				// row comes due again only after the new time passes.
				str_sql="update " + obj_db.configdb+ "portal_msg_alert_schedule"+obj_db.rowlock +" set next_schedule='"+str_nextscheduledate.Replace("'","''")+"',previous_date=getdate() where schedule_id='"+this.id.Replace("'","''")+"'";
				int_return=obj_db.Execute(str_sql);
			}
			catch (Exception e)
			{
				obj_db.logerror (e, "Fendetec.Messaging.alertschedule.updatenextschedule",str_sql);
			}
			return int_return;
		}
		#endregion

		#region getparts
		/// <summary>
		/// Get Parts 
		/// </summary>
		private int getparts (string  str_dbdatetime,out System.DateTime obj_dt)
		{
			obj_dt=DateTime.MinValue;
			int int_year=0, int_month=0, int_day=0, int_hour=0, int_minute=0, int_second=0 ;
			string str_date="", str_time="";int int_return=-1;string[] arr_time,arr_date,arr_datetime;
			try
			{
				//Bust the xmldate
				arr_datetime=str_dbdatetime.Split (new Char [] {' '});
				// Requires exactly one space between the date and the time; any other shape leaves
				// -1 and MinValue.
				if(arr_datetime.Length==2)
				{
					str_date=arr_datetime[0];	
					str_time=arr_datetime[1];	
							
					// The date is split on the database's separator and read as year, month, day
					// in that order; it must have exactly three parts.
					arr_date=str_date.Split(obj_db.DbDateSep.ToCharArray());
					if(arr_date.Length==3)
					{
						Int32.TryParse(arr_date[0],out int_year);
						Int32.TryParse(arr_date[1],out int_month);
						Int32.TryParse(arr_date[2],out int_day);
					}
					else
					{
						return int_return;
					}

					arr_time=str_time.Split(new char[] {':'});
					// At least hour and minute are needed; seconds are ignored and stay 0.
					// "14:30:15" gives 14:30:00.
					if(arr_time.Length>=2)
					{
						Int32.TryParse(arr_time[0],out int_hour);
						Int32.TryParse(arr_time[1],out int_minute);
					}
					else
					{
						return int_return;
					}
					
					// Parts that failed TryParse are 0, so a month or day of 0 makes this
					// constructor throw; the catch logs it and -1 is returned.
					obj_dt=new DateTime (int_year, int_month,int_day, int_hour, int_minute,int_second);
					int_return=0;
				}
			}
			catch(Exception e)
			{
				errorlogger.logerror (e);
			}
			return int_return;
		}
		#endregion
		#endregion
		#region "Dispose Methods"

		public void Dispose()
		{
			// Dispose of the managed and unmanaged resources
			Dispose(true);

			// Tell the garbage collector that the object doesn't require any
			// cleanup when collected since Dispose was called explicitly.
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposedStatus)
		{
			// Be sure we aren't already Disposed; this allows us to call
			// Dispose more than one time with no ill effect.
			if (! IsDisposed)
			{
				// Cleanup happens only on an explicit Dispose; the finalizer passes false and
				// releases nothing.
				if (disposedStatus)
				{
					//Clean up managed code If explicitly called
					obj_user=null;
					obj_db=null;
					// The dataset belongs to this object, either the load result or the copy made
					// in datarow, so disposing it here does not affect a caller's parent dataset.
					if(obj_dataset!=null){obj_dataset.Dispose();}
					obj_dataset=null;
				
					IsDisposed=true;
				}
			}
		}

		// This finalizer is called when Garbage collection occurs, but only if
		// the IDisposable.Dispose method wasn't already called.
		~clientalertschedule()
		{
			// Dispose(false) leaves managed references alone, since they may already be finalized.
			Dispose(false);
		}
		#endregion
	}
}
