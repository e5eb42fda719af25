/*
 * Represents one scheduled archival job as a single-row DataSet and runs it. The row is filled
 * either by load, which queries by archival id, or by datarow, which copies a row from a list
 * query. Typed properties read that row by column position. invoke passes the repeat settings to a
 * scheduledate object and runs the export chosen by object type and destination type. Each export
 * reads the records of the linked view, then either imports them into a destination server or
 * writes them as XML files into a folder. Finally invoke stores the next run date on the archival
 * row.
 */
using System;
using System.IO;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Messaging;

namespace Fendetec.Application
{
	/// <summary>
	/// This class will represent a application archival. 
	/// </summary>
	public class clientarchival : IDisposable
	{
		/// <summary>
		/// Database handle used for every query and error log entry, and handed to each helper
		/// object; it must be set before load or invoke is called.
		/// </summary>
		private karomidb obj_db;
		/// <summary>
		/// Passed as the logged-in user to every helper object; its user_kid also opens the
		/// destination server in the server exports.
		/// </summary>
		private user obj_user;
		/// <summary>
		/// Holds the archival record; every property reads Rows[0] of Tables[0] by column ordinal,
		/// so its column order must match selectedcolumn.
		/// </summary>
		private DataSet obj_dataset;
		/// <summary>
		/// Set once managed cleanup has run, so repeated Dispose calls do nothing.
		/// </summary>
		private bool IsDisposed;

        /// <summary>
		/// Constructor
		/// </summary>
		public clientarchival()
        {
		}

		/// <summary>
		/// the db 
		/// </summary>
		public karomidb db 
		{
			get {return obj_db;}
			set {obj_db = value;}
		}

		/// <summary>
		/// the logged in user
		/// </summary>
		public user loggedinuser 
		{
			get {return obj_user;}
			set {obj_user = value;}
		}

		/// <summary>
		/// Creates a new clientarchival row from a row.
		/// </summary>
		/// <param name="obj_parentdataset">the reference dataset from which the clientloaded was retrieved</param>
		/// <param name="obj_row">the source row to be converted</param>
		internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
		{
			// Clone copies only the schema, and ImportRow then adds the one row. The object
			// therefore owns a one-row dataset, and the caller may dispose the parent dataset
			// afterwards, as clientarchivallist.getitems does.
			obj_dataset = obj_parentdataset.Clone();
			obj_dataset.Tables[0].ImportRow(obj_row);
		}

		/// <summary>
		/// gets the columns selected for identiying a clientarchival row
		/// </summary>
		public string selectedcolumn
		{
			get 
			{
				// The position of each name here is the ordinal the properties read: archival_id
				// is 0, status 4, portal_user.user_lastname 5 and next_schedule 28. Inserting or
				// moving a column shifts every property after it.
				return "archival_id,applversion_id,archival_name,description,status,portal_user.user_lastname,created_date," +
				"object_type,object_id,view_id,destinationtype,folderpath,archivalserver,start_date,end_date,repeat_type,period,period_type,monthly,time,day1,day2,day3,day4,day5,day6,day7,previous_date,next_schedule";
			}
		}

		
		/// <summary>
		/// tells whether the object is initialized correctly
		/// </summary>
		public  bool ifexists
		{
			get 
			{
				// True only when a dataset has been loaded and its first table has at least one
				// row; load with an unknown id leaves this false.
				if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// the id
		/// </summary>
		public string id
		{
			get 
			{
				if (ifexists) 
				{
					// Ordinal 0 is archival_id; updatenextschedule uses this value in its where
					// clause.
					return obj_dataset.Tables[0].Rows[0][0].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// the applversionid
		/// </summary>
		public string applversionid
		{
			get 
			{
				if (ifexists) 
				{
					return obj_dataset.Tables[0].Rows[0][1].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// the name
		/// </summary>
		public string name
		{
			get 
			{
				if (ifexists) 
				{
					return obj_dataset.Tables[0].Rows[0][2].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// the description
		/// </summary>
		public string description
		{
			get 
			{
				if (ifexists) 
				{
					return obj_dataset.Tables[0].Rows[0][3].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// the schedulestatus
		/// </summary>
		public int schedulestatus
		{
			get 
			{
				if (ifexists) 
				{
					// Unlike the TryParse-based properties, this uses Convert.ToInt32. A DBNull
					// status becomes an empty string here and throws FormatException rather than
					// giving 0.
					return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][4].ToString());
				}
				return 0;
			}
		}

		/// <summary>
		/// the createdby
		/// </summary>
		public string createdby
		{
			get 
			{
				if (ifexists) 
				{
					// Ordinal 5 is portal_user.user_lastname from the join, so this returns the
					// creator's last name, not a user id.
					return obj_dataset.Tables[0].Rows[0][5].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// the createddate
		/// </summary>
		public string createddate
		{
			get 
			{
				if (ifexists) 
				{
					return obj_dataset.Tables[0].Rows[0][6].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// the objecttype
		/// </summary>
		public string objecttype
		{
			get 
			{
				if (ifexists) 
				{
					return obj_dataset.Tables[0].Rows[0][7].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// the objectid
		/// </summary>
		public string objectid
		{
			get 
			{
				if (ifexists) 
				{
					return obj_dataset.Tables[0].Rows[0][8].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// the viewid
		/// </summary>
		public string viewid
		{
			get 
			{
				if (ifexists) 
				{
					return obj_dataset.Tables[0].Rows[0][9].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// the destinationtype
		/// </summary>
		public int destinationtype
		{
			get 
			{
				int int_type=0;
				if (ifexists) 
				{
					// TryParse leaves 0 when the text is not an integer, for example DBNull giving
					// "". A value of 0 matches neither destination branch in partinvoke, so
					// nothing is exported.
					int.TryParse(obj_dataset.Tables[0].Rows[0][10].ToString(),out int_type);
					return int_type;
				}
				return int_type;
			}
		}

		/// <summary>
		/// the folderpath
		/// </summary>
		public string folderpath
		{
			get 
			{
				if (ifexists) 
				{
					return obj_dataset.Tables[0].Rows[0][11].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// the archivalserver
		/// </summary>
		public string archivalserver
		{
			get 
			{
				if (ifexists) 
				{
					return obj_dataset.Tables[0].Rows[0][12].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// the startdate
		/// </summary>
		public string startdate
		{
			get 
			{
				if (ifexists) 
				{
					return obj_dataset.Tables[0].Rows[0][13].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// the enddate
		/// </summary>
		public string enddate
		{
			get 
			{
				if (ifexists) 
				{
					return obj_dataset.Tables[0].Rows[0][14].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// the repeattype
		/// </summary>
		public int repeattype
		{
			get 
			{
				int int_repeattype=0;
				if (ifexists) 
				{
					// The parsed value goes to scheduledate.repeattype in invoke; an unparsable
					// value reaches it as 0.
					int.TryParse(obj_dataset.Tables[0].Rows[0][15].ToString(),out int_repeattype);
					return int_repeattype;
				}
				return int_repeattype;
			}
		}

		/// <summary>
		/// the period
		/// </summary>
		public int period
		{
			get 
			{
				int int_period=0;
				if (ifexists) 
				{
					int.TryParse(obj_dataset.Tables[0].Rows[0][16].ToString(),out int_period);
					return int_period;
				}
				return int_period;
			}
		}

		/// <summary>
		/// the period_type
		/// </summary>
		public int period_type
		{
			get 
			{
				int int_period_type=0;
				if (ifexists) 
				{
					int.TryParse(obj_dataset.Tables[0].Rows[0][17].ToString(),out int_period_type);
					return int_period_type;
				}
				return int_period_type;
			}
		}

		/// <summary>
		/// the monthlydate
		/// </summary>
		public int monthlydate
		{
			get 
			{
				int int_monthlydate=0;
				if (ifexists) 
				{
					int.TryParse(obj_dataset.Tables[0].Rows[0][18].ToString(),out int_monthlydate);
					return int_monthlydate;
				}
				return int_monthlydate;
			}
		}

		/// <summary>
		/// the time
		/// </summary>
		public int time
		{
			get 
			{
				int int_time=0;
				if (ifexists) 
				{
					int.TryParse(obj_dataset.Tables[0].Rows[0][19].ToString(),out int_time);
					// Passed to scheduledate.specifiedhourinaday in invoke.
					return int_time;
				}
				return int_time;
			}
		}
		/// <summary>
		/// the day1
		/// </summary>			
		public int day1
		{
			get 
			{
				int int_period=0;
				if (ifexists) 
				{
					// day1 to day7 (ordinals 20 to 26) are packed in this order into the weekday
					// array given to scheduledate.
					int.TryParse(obj_dataset.Tables[0].Rows[0][20].ToString(),out int_period);
					return int_period;
				}
				return int_period;
			}
		}
		/// <summary>
		/// the day2
		/// </summary>			
		public int day2
		{
			get 
			{
				int int_period=0;
				if (ifexists) 
				{
					int.TryParse(obj_dataset.Tables[0].Rows[0][21].ToString(),out int_period);
					return int_period;
				}
				return int_period;
			}
		}
		/// <summary>
		/// the day3
		/// </summary>			
		public int day3
		{
			get 
			{
				int int_period=0;
				if (ifexists) 
				{
					int.TryParse(obj_dataset.Tables[0].Rows[0][22].ToString(),out int_period);
					return int_period;
				}
				return int_period;
			}
		}
		/// <summary>
		/// the day4
		/// </summary>			
		public int day4
		{
			get 
			{
				int int_period=0;
				if (ifexists) 
				{
					int.TryParse(obj_dataset.Tables[0].Rows[0][23].ToString(),out int_period);
					return int_period;
				}
				return int_period;
			}
		}
		/// <summary>
		/// the day5
		/// </summary>			
		public int day5
		{
			get 
			{
				int int_period=0;
				if (ifexists) 
				{
					int.TryParse(obj_dataset.Tables[0].Rows[0][24].ToString(),out int_period);
					return int_period;
				}
				return int_period;
			}
		}
		/// <summary>
		/// the day6
		/// </summary>			
		public int day6
		{
			get 
			{
				int int_period=0;
				if (ifexists) 
				{
					int.TryParse(obj_dataset.Tables[0].Rows[0][25].ToString(),out int_period);
					return int_period;
				}
				return int_period;
			}
		}
		/// <summary>
		/// the day7
		/// </summary>			
		public int day7
		{
			get 
			{
				int int_period=0;
				if (ifexists) 
				{
					int.TryParse(obj_dataset.Tables[0].Rows[0][26].ToString(),out int_period);
					return int_period;
				}
				return int_period;
			}
		}
		/// <summary>
		/// the previousdate
		/// </summary>			
		public int previousdate
		{
			get 
			{
				int int_time=0;
				if (ifexists) 
				{
					// previous_date is written with getdate() by updatenextschedule; TryParse
					// yields 0 whenever the column text is not a plain integer.
					int.TryParse(obj_dataset.Tables[0].Rows[0][27].ToString(),out int_time);
					return int_time;
				}
				return int_time;
			}
		}
		/// <summary>
		/// the nextschedule
		/// </summary>			
		public int nextschedule
		{
			get 
			{
				int int_time=0;
				if (ifexists) 
				{
					int.TryParse(obj_dataset.Tables[0].Rows[0][28].ToString(),out int_time);
					return int_time;
				}
				return int_time;
			}
		}


        /// <summary>
        /// loads a archival based on id 
        /// </summary>
        /// <param name="str_archivalid">the id</param>
        /// <returns>returns 0 if the execution is successful and returns an error code if the execution fails</returns>
        public int load(string str_archivalid)
		{
			string str_sql="";
			int int_retval=-1;
			try
			{
				// Joins the creator from portal_user, so an archival whose created_by has no
				// matching user returns no row. Single quotes are doubled to keep the id inside
				// the SQL string literal.
				str_sql="select " + selectedcolumn + " from " + obj_db.configdb + "appl_archival_master appl_archival_master " + obj_db.nolock + 
                    " inner join " +  obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid = appl_archival_master.created_by " +
					" where appl_archival_master.archival_id = '" + str_archivalid.Replace("'","''") + "'";
                // Replaces any row already held; the return code from GetDataSet is passed back
                // unchanged.
                int_retval=obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(Exception e)
			{
				// On an exception, such as a null id at Replace, the result stays -1.
				obj_db.logerror(e,"Fendetec.Application.clientarchival.load",str_sql);
			}			
			return int_retval;
		}

        /// <summary>
        /// invokes the archival 
        /// </summary>
        /// <returns>returns 0 if the execution is successful and returns an error code if the execution fails</returns>
        public int invoke() 
		{
            DateTime obj_now = new DateTime();
            DateTime obj_nextscheduledate;
            scheduledate obj_scheduledate = null;
            bool blo_nextscheduledate=false;
            string str_nextscheduledate = "";
            int int_retval = -1;
			try
			{
				// Requires load or datarow to have supplied a row; otherwise returns 1107 without
				// exporting or rescheduling.
				if (!ifexists) 
				{
					return 1107;
				}				 
				// The scheduler gets the same db and user and the row's repeat settings; only its
				// process call is used below.
				obj_scheduledate=new scheduledate();
				obj_scheduledate.db = obj_db;
				obj_scheduledate.loggedinuser=obj_user;
				obj_scheduledate.repeattype=repeattype;
				obj_scheduledate.repeatfrequency=period;
				obj_scheduledate.repeatfrequencytype=period_type;
				obj_scheduledate.specifieddayinmonth=monthlydate;
				obj_scheduledate.specifiedhourinaday=time;
				// Array index 0 holds day1 and index 6 holds day7.
				int[] int_weekdays = {day1,day2,day3,day4,day5,day6,day7};
				obj_scheduledate.specifiedweekdays=int_weekdays;
                // The export runs before the next date is computed, so a run is not skipped if
                // scheduling later fails.
                int_retval = partinvoke();
				// The time is taken after the export, so the next schedule is computed from when
				// the work finished.
				obj_now = System.DateTime.Now;
				obj_scheduledate.process(obj_now,out obj_nextscheduledate,out blo_nextscheduledate);
				if (blo_nextscheduledate) 
				{
					// Formats the date in the database's date format and locale for the update
					// statement. When process gives no next date, the string stays empty.
					date.systemtodb(obj_nextscheduledate,obj_db.DbDateFormat,obj_db.locale,out str_nextscheduledate);
				}
                // When a next date exists, the update's return code replaces the export's code as
                // the value invoke returns.
                if (str_nextscheduledate != "" && str_nextscheduledate!=null) 
				{
					int_retval=updatenextschedule(str_nextscheduledate);
				}
				obj_scheduledate.Dispose();
				obj_scheduledate=null;
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Application.clientarchival.invoke","");
			}			
			return int_retval;
		}

        /// <summary>
        /// Dispatches on objecttype, compared as a string, and then on destinationtype: 2 goes to a
        /// server, 1 to a local folder. A viewid is required because every export reads its records
        /// through that view. Any other combination returns 0 and does nothing.
        /// </summary>
        private int partinvoke()
        {
            int int_retval = 0;
            try
            {
                if (objecttype == "1702") // form
                {
                    if (viewid != "" && viewid!=null)
                    {
                        if (destinationtype == 2)   //server
                        {
                            int_retval = exportformdata();
                        } else if (destinationtype==1)   //local
                        {
                            int_retval = exportformdatalocal(); 
                        }
                    }                    
                }
                else if (objecttype == "9001")  // workflow
                {
                    if (viewid != "" && viewid != null)
                    {
                        if (destinationtype == 2)   //server
                        {
                            int_retval = exportwfdata();
                        }
                        else if (destinationtype == 1)   //local
                        {
                            int_retval = exportwfdatalocal();
                        }
                    }
                }
                else if (objecttype=="2001")    // dms
                {
					if (viewid != "" && viewid!=null)
					{
						if (destinationtype == 2)   //server
						{
							int_retval = exportdmsdata();
						} else if (destinationtype==1)   //local
						{
							int_retval = exportdmsdatalocal();
						}
					} 
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.clientarchival.partinvoke", "");
            }
            return int_retval;
        }

		/// <summary>
		/// Opens one destination server connection for all rows and imports each file's version XML
		/// into the repository named in its row. Only files imported with code 0 are trashed at the
		/// source. The result is the code from the last row processed.
		/// </summary>
		private int exportdmsdata()
		{
			// This local hides the obj_dataset field, so the archival row stays intact and
			// archivalserver still reads the field.
			DataSet obj_dataset=null;
			string str_fileid="";
            string str_repositoryid = "";
			string str_versionxml = "";
			int int_reccount = 0;
			int int_retval = -1;
			try
			{
				int_retval = getviewdataset(out int_reccount,out obj_dataset);
				if (obj_dataset!=null) 
				{
					if (obj_dataset.Tables[0].Rows.Count>0) 
					{
						destinationserver obj_destinationserver = new destinationserver();
						// archivalserver is passed as the company id of the target. The tenant ids
						// and the install directory come from the current connection's server
						// config.
						obj_destinationserver.openserver(archivalserver,obj_db.serverconfig.tenantdbid,obj_db.serverconfig.tenantid,obj_db.serverconfig.karomienterprisedirectory(),obj_user.user_kid);
						for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++) 
						{							
							// The view's dataset must expose table-qualified column names such as
							// "dmsfile.fileid"; a missing column throws and is logged by the catch
							// below.
							str_fileid=obj_dataset.Tables[0].Rows[i]["dmsfile.fileid"].ToString();
                            str_repositoryid = obj_dataset.Tables[0].Rows[i]["dmsfolder.repositoryid"].ToString();
							getdmsfilexml(str_fileid,out str_versionxml);
                            int_retval = obj_destinationserver.importdata(objecttype, "", str_versionxml, str_repositoryid);
                            if (int_retval==0) 
							{
								// The file is trashed only after a successful import, so a failed
								// import leaves the source file in place.
								int_retval=trashdmsdata(str_fileid);
							}
						}
						obj_destinationserver.Dispose();
						obj_destinationserver=null;
					}
					// The dataset belongs to this method, so it is cleared and disposed here,
					// including when it has no rows.
					obj_dataset.Clear();
					obj_dataset.Dispose();
				}
				obj_dataset=null;
			}
			catch (Exception e) 
			{
				obj_db.logerror(e,"Fendetec.Application.clientarchival.exportdmsdata","");
			}
			return int_retval;
		}

		/// <summary>
		/// Writes each file's version XML to folderpath as "&lt;fileid&gt;.xml". Nothing is trashed
		/// for local exports. When folderpath is empty or missing, every row is skipped and the
		/// result remains the code from getviewdataset.
		/// </summary>
		private int exportdmsdatalocal()
		{
			DataSet obj_dataset=null;
			string str_fileid="";
			string str_versionxml = "";
			string str_filename = "";
			int int_reccount = 0;
			int int_retval = -1;
			try
			{
				int_retval = getviewdataset(out int_reccount,out obj_dataset);
				if (obj_dataset!=null) 
				{
					if (obj_dataset.Tables[0].Rows.Count>0) 
					{
						for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++) 
						{							
							str_fileid=obj_dataset.Tables[0].Rows[i]["dmsfile.fileid"].ToString();
							getdmsfilexml(str_fileid,out str_versionxml);
							// The folder is checked for each row, not once, so a folder removed
							// part-way through skips the remaining rows.
							if (folderpath != "" && folderpath !=null && Directory.Exists(folderpath)) 
							{
								// Example: folderpath "C:\arch" and file id "42" give
								// "C:\arch\42.xml".
								str_filename=folderpath+"\\"+str_fileid+".xml";
								int_retval = savefile(str_filename,str_versionxml);								
							}
						}
					}
					obj_dataset.Clear();
					obj_dataset.Dispose();
				}
				obj_dataset=null;
			}
			catch (Exception e) 
			{
				obj_db.logerror(e,"Fendetec.Application.clientarchival.exportdmsdatalocal","");
			}
			return int_retval;
		}

		/// <summary>
		/// Like exportdmsdatalocal, except each row's workflow.workflowid is exported as a workflow
		/// package.
		/// </summary>
		private int exportwfdatalocal()
		{
			DataSet obj_dataset=null;
			string str_disposalid="";
			string str_dataxml = "";
			string str_filename = "";
			int int_reccount = 0;
			int int_retval = -1;
			try
			{
				int_retval = getviewdataset(out int_reccount,out obj_dataset);
				if (obj_dataset!=null) 
				{
					if (obj_dataset.Tables[0].Rows.Count>0) 
					{
						for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++) 
						{							
							str_disposalid=obj_dataset.Tables[0].Rows[i]["workflow.workflowid"].ToString();
							getwfdataxml(str_disposalid,out str_dataxml);
							if (folderpath != "" && folderpath !=null && Directory.Exists(folderpath)) 
							{
								str_filename=folderpath+"\\"+str_disposalid+".xml";
								int_retval = savefile(str_filename,str_dataxml);								
							}
						}
					}
					obj_dataset.Clear();
					obj_dataset.Dispose();
				}
				obj_dataset=null;
			}
			catch (Exception e) 
			{
				obj_db.logerror(e,"Fendetec.Application.clientarchival.exportwfdatalocal","");
			}
			return int_retval;
		}

		/// <summary>
		/// Like exportdmsdatalocal, except each row's fmaster.masterid is exported as form data
		/// XML, named "&lt;masterid&gt;.xml".
		/// </summary>
		private int exportformdatalocal()
		{
			DataSet obj_dataset=null;
			string str_masterid="";
			string str_formversionid="";
			string str_dataxml = "";
			string str_filename = "";
			int int_reccount = 0;
			int int_retval = -1;
			try
			{
				int_retval = getviewdataset(out int_reccount,out obj_dataset);
				if (obj_dataset!=null) 
				{
					if (obj_dataset.Tables[0].Rows.Count>0) 
					{
						for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++) 
						{							
							str_masterid=obj_dataset.Tables[0].Rows[i]["fmaster.masterid"].ToString();
							getformdataxml(str_masterid,out str_formversionid,out str_dataxml);
							if (folderpath != "" && folderpath !=null && Directory.Exists(folderpath)) 
							{
								str_filename=folderpath+"\\"+str_masterid+".xml";
								int_retval = savefile(str_filename,str_dataxml);								
							}
						}
					}
					obj_dataset.Clear();
					obj_dataset.Dispose();
				}
				obj_dataset=null;
			}
			catch (Exception e) 
			{
				obj_db.logerror(e,"Fendetec.Application.clientarchival.exportformdata","");
			}
			return int_retval;
		}

        /// <summary>
        /// Imports each workflow package into the destination server with empty form version and
        /// repository ids. Unlike the form and DMS server exports, it does not trash the source.
        /// The result is the code from the last import.
        /// </summary>
        private int exportwfdata() 
		{
			DataSet obj_dataset=null;
			string str_disposalid="";
			string str_dataxml = "";
			int int_reccount = 0;
			int int_retval = -1;
			try
			{
				int_retval = getviewdataset(out int_reccount,out obj_dataset);
				if (obj_dataset!=null) 
				{
					if (obj_dataset.Tables[0].Rows.Count>0) 
					{
						destinationserver obj_destinationserver = new destinationserver();
						obj_destinationserver.openserver(archivalserver,obj_db.serverconfig.tenantdbid,obj_db.serverconfig.tenantid,obj_db.serverconfig.karomienterprisedirectory(),obj_user.user_kid);
						for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++) 
						{							
							str_disposalid=obj_dataset.Tables[0].Rows[i]["workflow.workflowid"].ToString();
							getwfdataxml(str_disposalid,out str_dataxml);
							int_retval = obj_destinationserver.importdata(objecttype,"",str_dataxml,"");
						}
						obj_destinationserver.Dispose();
						obj_destinationserver=null;
					}
					obj_dataset.Clear();
					obj_dataset.Dispose();
				}
				obj_dataset=null;
			}
			catch (Exception e) 
			{
				obj_db.logerror(e,"Fendetec.Application.clientarchival.exportwfdata","");
			}
			return int_retval;
		}

		/// <summary>
		/// Loads the package by id and exports it only when it exists. Otherwise the XML stays ""
		/// and the load's return code is returned.
		/// </summary>
		private int getwfdataxml(string str_packageid,out string str_dataxml)
		{
			str_dataxml = "";
			int int_retval = -1;
			try
			{
				Fendetec.Workflow.packageexport obj_exportpackage = new Fendetec.Workflow.packageexport();
				obj_exportpackage.db = obj_db;
				obj_exportpackage.loggedinuser = obj_user;
				int_retval=obj_exportpackage.load(str_packageid);
				if (obj_exportpackage.ifexists) 
				{
					int_retval=obj_exportpackage.export(out str_dataxml);
				}
				obj_exportpackage.Dispose();
				obj_exportpackage=null;
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Application.clientarchival.getwfdataxml","");
			}
			return int_retval;
		}


		/// <summary>
		/// Passes each record's form version id so the destination adds the data under that
		/// version. Records are trashed only after an import returns 0.
		/// </summary>
		private int exportformdata() 
		{
			DataSet obj_dataset=null;
			string str_masterid="";
			string str_formversionid="";
			string str_dataxml = "";
			int int_reccount = 0;
			int int_retval = -1;
			try
			{
				int_retval = getviewdataset(out int_reccount,out obj_dataset);
				if (obj_dataset!=null) 
				{
					if (obj_dataset.Tables[0].Rows.Count>0) 
					{
						destinationserver obj_destinationserver = new destinationserver();
						obj_destinationserver.openserver(archivalserver,obj_db.serverconfig.tenantdbid,obj_db.serverconfig.tenantid,obj_db.serverconfig.karomienterprisedirectory(),obj_user.user_kid);
						for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++) 
						{							
							str_masterid=obj_dataset.Tables[0].Rows[i]["fmaster.masterid"].ToString();
							getformdataxml(str_masterid,out str_formversionid,out str_dataxml);
							int_retval = obj_destinationserver.importdata(objecttype,str_formversionid,str_dataxml,"");
							if (int_retval==0) 
							{
								int_retval=trashformdata(str_masterid);
							}
						}
						obj_destinationserver.Dispose();
						obj_destinationserver=null;
					}
					obj_dataset.Clear();
					obj_dataset.Dispose();
				}
				obj_dataset=null;
			}
			catch (Exception e) 
			{
				obj_db.logerror(e,"Fendetec.Application.clientarchival.exportformdata","");
			}
			return int_retval;
		}

		/// <summary>
		/// Loads the DMS file and trashes it only when it exists; otherwise the load's return code
		/// is returned.
		/// </summary>
		private int trashdmsdata(string str_fileid) 
		{
			int int_retval = -1;
			try
			{
				Fendetec.DMS.SqlStorage.sqlfile obj_file=new Fendetec.DMS.SqlStorage.sqlfile();
				obj_file.db = obj_db;
				obj_file.loggedinuser = obj_user;
				int_retval=obj_file.load(str_fileid);
				if (obj_file.ifexists) 
				{
					int_retval=obj_file.trash();
				}
				obj_file.Dispose();
				obj_file=null;
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Application.clientarchival.trashdmsdata","");
			}
			return int_retval;
		}

		/// <summary>
		/// Same load-then-trash pattern for a form data record identified by its master id.
		/// </summary>
		private int trashformdata(string str_masterid) 
		{
			int int_retval = -1;
			try
			{
				//form master
				Fendetec.Forms.formdata obj_formdata=new Fendetec.Forms.formdata();
				obj_formdata.db = obj_db;
				obj_formdata.loggedinuser = obj_user;
				int_retval=obj_formdata.load(str_masterid);
				if (obj_formdata.ifexists) 
				{
					int_retval=obj_formdata.trash();
				}
				obj_formdata.Dispose();
				obj_formdata=null;
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Application.clientarchival.trashformdata","");
			}
			return int_retval;
		}

		/// <summary>
		/// Produces the file's XML through exportxml. A file that is not found leaves the XML
		/// empty, and savefile then writes nothing for it.
		/// </summary>
		private int getdmsfilexml(string str_fileid,out string str_dataxml)
		{
			str_dataxml = "";
			int int_retval = -1;
			try
			{
				Fendetec.DMS.SqlStorage.sqlfile obj_file=new Fendetec.DMS.SqlStorage.sqlfile();
				obj_file.db = obj_db;
				obj_file.loggedinuser = obj_user;
				int_retval=obj_file.load(str_fileid);
				if (obj_file.ifexists) 
				{
					int_retval=obj_file.exportxml(out str_dataxml);
				}
				obj_file.Dispose();
				obj_file=null;
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Application.clientarchival.getdmsfilexml","");
			}
			return int_retval;
		}

		/// <summary>
		/// Reads the record's dataxml and formversionid properties directly, with no export call.
		/// Both stay "" when the master id is not found.
		/// </summary>
		private int getformdataxml(string str_masterid,out string str_formversionid, out string str_dataxml)
		{
			str_dataxml = "";
			str_formversionid="";
			int int_retval = -1;
			try
			{
				//form master
				Fendetec.Forms.formdata obj_formdata=new Fendetec.Forms.formdata();
				obj_formdata.db = obj_db;
				obj_formdata.loggedinuser = obj_user;
				int_retval=obj_formdata.load(str_masterid);
				if (obj_formdata.ifexists) 
				{
					str_dataxml = obj_formdata.dataxml;
					str_formversionid=obj_formdata.formversionid;
				}
				obj_formdata.Dispose();
				obj_formdata=null;
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Application.clientarchival.getformdataxml","");
			}
			return int_retval;
		}

		/// <summary>
		/// Loads the clientview named by viewid and fetches its dataset with the fixed arguments
		/// true, 0 and 100. When the view does not exist, obj_ds stays null and the callers skip
		/// all rows.
		/// </summary>
		private int getviewdataset(out int int_recordcount,out DataSet obj_ds) 
		{
			obj_ds=null;
			int_recordcount = 0;
			string str_reccount = "";
			string str_totalrowscount = "";
			int int_retval = -1;
			try
			{
				clientview obj_clientview = new clientview();
				obj_clientview.db = obj_db;
				obj_clientview.loggedinuser = obj_user;
				int_retval = obj_clientview.load(viewid);
				if (obj_clientview.ifexists) 
				{
					int_retval=obj_clientview.getviewdataset(true,0,100,out str_reccount,out obj_ds,out str_totalrowscount);
				}
				obj_clientview.Dispose();
				obj_clientview=null;
				// The record count text is parsed after the view is disposed; text that is not an
				// integer leaves 0.
				int.TryParse(str_reccount,out int_recordcount);
			} 
			catch (Exception e) 
			{
				obj_db.logerror(e,"Fendetec.Application.clientarchival.getviewdataset","");
			}
			return int_retval;
		}

		/// <summary>
		/// updates the nextscheduled date
		/// </summary>
		/// <param name="str_nextscheduledate">the nextscheduled date</param>
		/// <returns>returns 0 if the execution is successful and returns an error code if the execution fails</returns>
		public int updatenextschedule(string str_nextscheduledate)
		{
			string str_sql="";
			int int_retval=-1;
			try
			{				
				// Needs a loaded row, because the id in the where clause comes from it.
				if (!ifexists) 
				{
					return 1107;
				}
				// Writes next_schedule and sets previous_date to the database server's getdate().
				// clientarchivallist selects rows whose next_schedule is null or not after
				// getdate(), so this value decides when the archival is picked up again.
				str_sql = "update " + obj_db.configdb + "appl_archival_master" + obj_db.rowlock + " set next_schedule='"+str_nextscheduledate.Replace("'","''")+"',previous_date=getdate() where archival_id='" + id + "'";
				int_retval=obj_db.Execute(str_sql);
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Application.clientarchival.updatenextschedule",str_sql);
			}
			return int_retval;
		}

		/// <summary>
		/// Adds a new xml file to the destination folder
		/// </summary>
		/// <param name="str_filename">the filename</param>
		/// <param name="str_xml">the xml</param>
		/// <returns>returns 0 if the execution is successful and returns an error code if the execution fails</returns>
		private int savefile(string str_filename,string str_xml)
		{
			// This value is never changed below, so the method returns 0 even when writing throws;
			// the exception is only logged.
			int int_retval = 0;
			try
			{
				// An empty XML string or an existing file skips the write, so an earlier export is
				// never overwritten. If the file appears between this check and the open,
				// CreateNew throws and the exception is logged.
				if (str_xml!=null && str_xml!="" && !File.Exists(str_filename)) 
				{
					FileStream obj_myfile = new FileStream(str_filename,FileMode.CreateNew, FileAccess.Write);
					StreamWriter obj_streamwriter= new StreamWriter(obj_myfile);
					obj_streamwriter.BaseStream.Seek(0,SeekOrigin.End);
					obj_streamwriter.Write(str_xml);
					obj_streamwriter.Flush();
					// Closing the writer closes the underlying FileStream as well.
					obj_streamwriter.Close();
					obj_streamwriter.Dispose();
					obj_myfile.Close();
					obj_myfile.Dispose();
				}
			} 
			catch (Exception e) 
			{
				obj_db.logerror(e,"Fendetec.Application.clientarchival.addfile","");
			}
			return int_retval;
		}

		/// <summary>
		/// manage the dispose status of the  object 
		/// </summary>
		/// <param name="disposedStatus">tells whether the object is already disposed</param>
		protected virtual void Dispose(bool disposedStatus) 
		{
			// Cleanup runs only through Dispose(); the finalizer passes false, which does nothing
			// here.
			if (!IsDisposed) 
			{
				if (disposedStatus) 
				{
					// The db and user come from the caller through the properties, so they are
					// only released, not disposed; only the dataset owned by this object is
					// disposed.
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

		/// <summary>
		/// Disposes the object
		/// </summary>
		public void Dispose() 
		{
			Dispose(true);
			// The managed state has been released, so the finalizer is not needed.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// destructor
		/// </summary>
		~clientarchival() 
		{
			// Passes false, so no managed objects are touched during finalization.
			Dispose(false);
		}
	}
}
