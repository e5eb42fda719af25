using System;
using Fendetec.Messaging;
using Fendetec.Util;
using Fendetec.Security;
namespace Fendetec.Messaging
{
	/// <summary>
	/// Works out the next run time from a given moment. The repeat type is 1 periodic, 3 daily, 4
	/// weekly or 5 monthly; any other value gives no date.
	/// </summary>
	public class scheduledate : IDisposable
	{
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
				if (disposedStatus)
				{
					//Clean up managed code If explicitly called
					obj_db=null;;
					obj_user=null;;

					IsDisposed=true;
				}
			}
		}

		// This finalizer is called when Garbage collection occurs, but only if
		// the IDisposable.Dispose method wasn't already called.
		~scheduledate()
		{
			Dispose(false);
		}
		#endregion
		#region "Declarations"
		private karomidb obj_db;					//Database Object
		private user obj_user;							//Logged in user
		private bool IsDisposed; 					//Flag: Has Dispose already been called?
		private int int_executiontype;
		private int int_repeatfrequency;
		/// <summary>
		/// This default applies only when repeatfrequencytype is never set. clientalertschedule
		/// always sets it.
		/// </summary>
		private int int_repeatfrequencytype=2;		//Hours
		private int int_runspechourinaday;
		private int int_runspecdayinmonth;
		private int[] int_specifiedweekdays;
		#endregion
		#region "Constructors"
		#region scheduledate() 
		public scheduledate() 
		{
		}
		#endregion
		#endregion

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
		#region repeattype
		public int repeattype
		{
			set
			{
				int_executiontype=value;
			}
		}
		#endregion
		#region repeatfrequency
		public int repeatfrequency
		{
			set
			{
				int_repeatfrequency=value;
			}
		}
		#endregion
		#region repeatfrequencytype
		public int repeatfrequencytype
		{
			set
			{
				int_repeatfrequencytype=value;
			}
		}
		#endregion
		#region specifieddayinmonth
		public int specifieddayinmonth
		{
			set
			{
				int_runspecdayinmonth=value;
			}
		}
		#endregion
		#region specifiedhourinaday
		public int specifiedhourinaday
		{
			set
			{
				int_runspechourinaday=value;
			}
		}
		#endregion
		#region specifiedweekdays
		public int[] specifiedweekdays
		{
			set
			{
				int_specifiedweekdays=value;
			}
		}
		#endregion
		#endregion
		#region "PUBLIC METHODS"
		#region process
		// <summary>
		// Process 
		// </summary>
		public int process (System.DateTime obj_dtin ,out System.DateTime obj_dtnext ,out bool bool_next)
		{
			obj_dtnext=DateTime.MinValue;
			int int_return=-1;bool_next=false;
			try
			{
				// bool_next is true only when obj_dtnext holds a computed date. Otherwise
				// obj_dtnext stays DateTime.MinValue.
				if(int_executiontype==1) //Periodic
				{
					// Codes 1 to 6 pick minutes, hours, days, weeks, months or years. Any other
					// code leaves bool_next false.
					if(int_repeatfrequency<=0)
					{
						return 2005;
					}

					if(int_repeatfrequencytype==1) //Minutes
					{
						obj_dtnext=obj_dtin.AddMinutes (int_repeatfrequency);bool_next=true;
					}
					else if(int_repeatfrequencytype==2) //Hours
					{
						obj_dtnext=obj_dtin.AddHours(int_repeatfrequency);bool_next=true;
					}
					else if(int_repeatfrequencytype==3) //Days
					{
						obj_dtnext=obj_dtin.AddDays(int_repeatfrequency);bool_next=true;
					}
					else if(int_repeatfrequencytype==4) //Weeks
					{
						// For example, a period of 2 with type 4 adds 14 days.
						int int_weeksindays=7*int_repeatfrequency;
						obj_dtnext=obj_dtin.AddDays(int_weeksindays);bool_next=true;
					}
					else if(int_repeatfrequencytype==5) //Months
					{
						obj_dtnext=obj_dtin.AddMonths(int_repeatfrequency);bool_next=true;
					}
					else if(int_repeatfrequencytype==6) //Years
					{
						obj_dtnext=obj_dtin.AddYears(int_repeatfrequency);bool_next=true;
					}
				}
				else if(int_executiontype==3) //Daily
				{
					// An hour of 0 is rejected here and in the weekly and monthly branches, so
					// midnight cannot be chosen as the run hour.
					if(int_runspechourinaday<=0)
					{
						return 2006;
					}

					DateTime obj_dt=new DateTime(obj_dtin.Year,obj_dtin.Month,obj_dtin.Day);
					obj_dt=obj_dt.AddHours(int_runspechourinaday);

					// For a run hour of 14, 09:30 gives 14:00 on the same day, while 15:00 (or
					// exactly 14:00) gives 14:00 on the next day.
					if(obj_dt>obj_dtin) //Later in the day
					{
						obj_dtnext=obj_dt;
					}
					else //On the next day
					{
						obj_dtnext=obj_dt.AddDays(1);
					}
					bool_next=true;
				}
				else if(int_executiontype==4) //Weekly
				{
					if(int_runspechourinaday<=0)
					{
						return 2006;
					}

					DateTime obj_dt=new DateTime(obj_dtin.Year,obj_dtin.Month,obj_dtin.Day);
					obj_dt=obj_dt.AddHours(int_runspechourinaday);
					
					if(int_specifiedweekdays.Length!=0)
					{
						// Checks today and the following seven days, in order. The first day whose
						// flag is exactly 1 wins. Today counts only if the run hour is still
						// ahead.
						for (int i=0;i<8;i++)
						{
							DateTime obj_newdate=obj_dt.AddDays (i);
							int int_dayofweek=(int)obj_newdate.DayOfWeek;
							
							if(int_specifiedweekdays[int_dayofweek]==1)
							{
								if(i==0) //Current Day
								{
										if(obj_dtin<obj_newdate)
										{
											obj_dtnext=obj_newdate;bool_next=true;
											break;
										}
								}
								else
								{
										obj_dtnext=obj_newdate;bool_next=true;
										break;
								}
							}
						}
					}					
				}
				else if(int_executiontype==5) //Monthly
				{
					if(int_runspechourinaday<=0)
					{
						return 2006;
					}
					
					// The day of the month comes from monthlydate, capped at the month's last day. For day 10 at hour 9,
					// a run on the 12th gives the 10th of the next month at 09:00.
					DateTime obj_dt=new DateTime(obj_dtin.Year,obj_dtin.Month,Math.Min(int_runspecdayinmonth,DateTime.DaysInMonth(obj_dtin.Year,obj_dtin.Month)));
					obj_dt=obj_dt.AddHours(int_runspechourinaday);
					
					if(obj_dt>obj_dtin) //Later in the month
					{
						obj_dtnext=obj_dt;
					}
					else //On the next cycle
					{
						DateTime obj_nextmonth=new DateTime(obj_dtin.Year,obj_dtin.Month,1).AddMonths(1);
						obj_dtnext=new DateTime(obj_nextmonth.Year,obj_nextmonth.Month,Math.Min(int_runspecdayinmonth,DateTime.DaysInMonth(obj_nextmonth.Year,obj_nextmonth.Month)));
						obj_dtnext=obj_dtnext.AddHours(int_runspechourinaday);
					}
					bool_next=true;
				}
			}
			catch(Exception e)
			{
				obj_db.logerror (e, "Fendetec.Messaging.scheduledate.process", "");
			}
			return int_return;
		}
		#endregion
		#endregion
	}
}
