/*
 * Manages e-mail templates stored in portal_msg_email_template, with their recipient rows in
 * portal_msg_email_template_to and attachment rows in portal_msg_email_tempattach, by building SQL
 * text run through obj_db. Callers set db and loggedinuser first. load, loadbyname or datarow then
 * fill obj_dataset, whose first row backs every read property and supplies the id used by the
 * edit, delete, recipient and attachment methods. Adding and editing run their SQL, reload the row
 * and finish through raisevent; delete also raises an event, using the row it still holds. Export
 * turns each template, with its recipients and attachments, into one Object XML document, and
 * import reads that shape back, replacing a same-tenant template that has the same id.
 */
using System;
using System.Data;
using System.Xml;
using System.IO;
using System.Security.Cryptography;

namespace Fendetec.Messaging
{
	/// <summary>
	/// Summary description for email.
	/// </summary>
	public class emailtemplate : IDisposable, Fendetec.Global.IFendetecObject
	{
	/// <summary>
	/// Supplies GetDataSet, GetSingleValue, Execute and logerror, plus the configdb and sessiondb
	/// name prefixes, the nolock/rowlock hints and the tenantid spliced into the statements; it
	/// must be set through db before any data method, since most catch blocks also call it.
	/// </summary>
	private Fendetec.Util.karomidb obj_db;
	/// <summary>
	/// Holds the currently loaded template; every read property and every method keyed on id reads
	/// row 0 of its first table, so replacing it through load, loadbyname or datarow changes which
	/// template later calls act on.
	/// </summary>
	private System.Data.DataSet obj_dataset;
	/// <summary>
	/// Its user_kid seeds getuniquenumber for new template, recipient and attachment ids, and it is
	/// handed to the event and module helpers, so it must be set before rows are added.
	/// </summary>
	private Fendetec.Security.user obj_user;
		
		#region Constructor/Destructor
		public emailtemplate()
		{
		}
		#endregion
		
		#region Properties

		public Fendetec.Util.karomidb db
		{
			set
			{
				obj_db = value;
			}
			get
			{
				return obj_db;
			}
		}
		public Fendetec.Security.user loggedinuser
		{
			set
			{
				obj_user = value;
			}
			get
			{
				return obj_user;
			}
		}
		#endregion
		/// <summary>
		/// Makes this instance represent one row of a dataset loaded elsewhere: Clone copies only
		/// the parent's schema and ImportRow adds a copy of the given row, so the index-based
		/// properties return the right fields only when that schema follows the selectedcolumns
		/// order.
		/// </summary>
		internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
		{
			obj_dataset = obj_parentdataset.Clone();
			obj_dataset.Tables[0].ImportRow(obj_row);
		}

		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
		/// becomes O''Neil; null passes through unchanged and concatenates as an empty string.
		/// </summary>
		private static string sqlsafe(string str_value)
		{
			if(str_value == null)
			{
				return str_value;
			}
			return str_value.Replace("'","''");
		}
		
		/// <summary>
		/// Column list for getallobjects, aliased to the generic primaryid, objectid, objectname,
		/// displayname, createdby and createddate names, with constant mode, module_linked,
		/// objecttype and moduleid values; createdby needs the portal_user join in the query that
		/// uses it.
		/// </summary>
		public string allobjectscolumn
		{
			get
			{
				return "portal_msg_email_template.template_id \"primaryid\",portal_msg_email_template.template_id \"objectid\",portal_msg_email_template.template_name \"objectname\",portal_msg_email_template.template_name \"displayname\",portal_user.user_lastname \"createdby\",portal_msg_email_template.template_created_date \"createddate\",0 \"mode\",0 \"module_linked\",cast('2201' as varchar(20)) \"objecttype\",cast('22' as varchar(20)) \"moduleid\"";
			}
		}
		//22E007
		public Int32 raisevent(string str_actionid)
		{
			// Stays -1 if anything throws, including when no template is loaded and Rows[0] cannot
			// be read.
			Int32 int_retval = -1; 
			
			try
			{
				string str_eventxml;
				// Serializes the held row into the model XML embedded below; because the dataset
				// outlives the database row, delete can still raise its event after the row is
				// gone.
				Fendetec.Util.xform.converttoxform(obj_dataset.Tables[0].Rows[0],"email", out str_eventxml);
				
				bool bool_isdestsave = false;
				string str_source = "<Event>" +
							"<source>" +
								"<objectid>" + id + "</objectid>" +
								"<objecttype>2201</objecttype>" +
								"<actionid>" + str_actionid + "</actionid>" +
								"<model>" + str_eventxml + "</model>" +
							"</source>" +
						"</Event>";
				Fendetec.Messaging.eventms obj_event=null;
				Fendetec.Messaging.eventms obj_eventms = new Fendetec.Messaging.eventms();
				obj_eventms.db =obj_db;
				obj_eventms.loggedinuser =obj_user;
				// Any nonzero result from addevent is reported to the caller as 221071.
				int_retval = obj_eventms.addevent("22",id,"2201",str_actionid,3,"",str_source,out obj_event,out bool_isdestsave);
				if(int_retval!=0)
				{
					int_retval=221071;
					return int_retval;
				}
				if(obj_event!=null)
				{
					obj_event.Dispose();
				}
				obj_event=null;
				obj_eventms.Dispose();
				obj_eventms=null;							
				
				int_retval = 0;
			}
			catch(Exception obj_err)
			{
				obj_db.logerror(obj_err,"Fendetec.Messaging.email.raisevent","");
			}

			return int_retval;
		}
		
		/// <summary>
		/// Column order here fixes the index-based properties below: 0 object_type, 1 object_id, 2
		/// template_id, 3 template_name, 4 an empty user_lastname, 5 created date, 6 subject, 7
		/// body, 8 description, 9 view_id, 10 module_id, 11 isdefault, 12 template_creator;
		/// tenant_id and access_type are read by name.
		/// </summary>
		public string selectedcolumns
		{
			get
			{
				return "portal_msg_email_template.object_type,portal_msg_email_template.object_id,portal_msg_email_template.template_id,portal_msg_email_template.template_name,'' as user_lastname,portal_msg_email_template.template_created_date template_created_date,portal_msg_email_template.message_subject,portal_msg_email_template.message_body,portal_msg_email_template.message_description,portal_msg_email_template.view_id,portal_msg_email_template.module_id,portal_msg_email_template.template_isdefault,portal_msg_email_template.template_creator,portal_msg_email_template.tenant_id,portal_msg_email_template.access_type";
			}
		}
		/// <summary>
		/// Looks up the templates whose ids appear in the first column of obj_ds and returns them
		/// with creator last names, ordered by name; with zero input rows no query runs, the result
		/// stays -1 and obj_emailds stays null.
		/// </summary>
		public int getobjects(ref DataSet obj_ds, out DataSet obj_emailds)
		{
			obj_emailds = null;
			int int_retval = -1;
			string str_sql = string.Empty;
			string str_ids = string.Empty;
			
			try
			{
				if ( obj_ds.Tables[0].Rows.Count>0 )
				{
					// Builds a quoted, comma-separated id list for the IN clause, e.g. rows A1 and
					// B'2 give 'A1' , 'B''2'.
					for( int i=0; i<obj_ds.Tables[0].Rows.Count; i++)
					{
						if ( i==0 )
						{
							str_ids = "'"  + sqlsafe(obj_ds.Tables[0].Rows[i][0].ToString()) + "'" ;
						}
						else
						{
							str_ids = str_ids + " , '"  + sqlsafe(obj_ds.Tables[0].Rows[i][0].ToString()) + "'" ;
						}
					}
				}

				if ( obj_ds.Tables[0].Rows.Count>0 )
				{
					// The inner join drops any template whose template_creator has no portal_user
					// row.
					str_sql = "select template_id \"primaryid\",template_id \"objectid\",template_name \"objectname\"," +
							" template_name \"displayname\"," +
							" portal_user.user_lastname \"createdby\"," +
							" template_created_date \"createddate\"," +
							" 0 \"mode\",cast(0 as int) \"module_linked\",cast('2201' as varchar(20)) \"objecttype\" "+
							" from " + obj_db.configdb + "portal_msg_email_template portal_msg_email_template " + db.nolock +
							" inner join " + obj_db.sessiondb + "portal_user portal_user " + db.nolock + 
							" on portal_user.user_kid = portal_msg_email_template.template_creator "+
						" Where portal_msg_email_template.template_id in (" + str_ids + ")"+
						" order by template_name";

					int_retval = obj_db.GetDataSet(str_sql,out obj_emailds);
				}
			}
			catch(Exception obj_err)
			{
				obj_db.logerror(obj_err,"Fendetec.Messaging.email.getobjects",str_sql);
			}

			return int_retval;
		}
		
		/// <summary>
		/// Fetches one template in the generic list shape; a null or empty id skips the query and
		/// returns -1 with a null dataset.
		/// </summary>
		public int getobject(string str_objectid, out DataSet obj_emailds)
		{
			obj_emailds = null;
			int int_retval = -1;
			string str_sql = "";

			try
			{
				if(str_objectid!=null && str_objectid!="")
				{
					str_sql = "select template_id \"primaryid\",template_id \"objectid\",template_name \"objectname\","+
							" template_name \"displayname\","+
							" portal_user.user_lastname \"createdby\","+
							" template_created_date \"createddate\"," +
							" 0 \"mode\",cast(0 as int) \"module_linked\",cast('2201' as varchar(20)) \"objecttype\" "+
							" from " + obj_db.configdb + "portal_msg_email_template portal_msg_email_template " + db.nolock +
							" inner join " + obj_db.sessiondb + "portal_user portal_user " + db.nolock +
							" on portal_user.user_kid = portal_msg_email_template.template_creator "+
							" Where portal_msg_email_template.template_id ='" + sqlsafe(str_objectid)  + "'";

					int_retval = obj_db.GetDataSet(str_sql,out obj_emailds);
					if(int_retval != 0)
					{
						return int_retval;
					}
				}
			}
			catch(Exception obj_err)
			{
				obj_db.logerror(obj_err,"Fendetec.Messaging.email.getobject",str_sql);
			}

			return int_retval;
		}
		
		/// <summary>
		/// Lists every template in the allobjectscolumn shape, ordered by name; unlike most methods
		/// here, a failure is logged and then rethrown.
		/// </summary>
		public int getallobjects(out DataSet obj_emailds)
		{
			int int_retval = -1;
			string str_sql = "";
			obj_emailds = null;
			
			try
			{
				str_sql = " select " + this.allobjectscolumn + " from " + 
					obj_db.configdb + "portal_msg_email_template portal_msg_email_template " + db.nolock +  
					"  inner join " + obj_db.sessiondb + "portal_user portal_user " + db.nolock + 
					" on portal_user.user_kid = portal_msg_email_template.template_creator "+
					" order by portal_msg_email_template.template_name";

				int_retval = obj_db.GetDataSet(str_sql,out obj_emailds);
				if(int_retval != 0)
				{
					return int_retval;
				}
			}
			catch(Exception obj_err)
			{
				obj_db.logerror(obj_err,"Fendetec.Messaging.email.getallobjects",str_sql);
				throw;
			}

			return int_retval;
		}

		/// <summary>
		/// Writes one XML file per selected template into an EmailTemplate subfolder of str_path,
		/// first deleting that subfolder and everything in it, so earlier exports there are gone
		/// even if a later step fails.
		/// </summary>
		public int exportobjects(string str_path, ref DataSet obj_ds)
		{
			int int_retval = -1;
			DataSet obj_emailds = null;
			
			try
			{
				int_retval = getobjects(ref obj_ds,out obj_emailds);
				if(obj_emailds != null)
				{
					if(obj_emailds.Tables[0].Rows.Count > 0)
					{
						if(System.IO.Directory.Exists(str_path + "\\EmailTemplate"))
						{
							System.IO.Directory.Delete(str_path + "\\EmailTemplate", true);                
						}
						System.IO.Directory.CreateDirectory(str_path + "\\EmailTemplate");
						str_path = str_path + "\\EmailTemplate";
						string str_id = "";
						
						for(int i=0;i<obj_emailds.Tables[0].Rows.Count;i++)
						{
							// Column 1 is the objectid alias, which holds template_id.
							str_id = obj_emailds.Tables[0].Rows[i][1].ToString();
							// Each load replaces obj_dataset, so after the loop this instance
							// holds the last exported template; a failing load returns at once,
							// keeping the files already written.
							int_retval = load(str_id);

							if(int_retval != 0)
							{
								return int_retval;
							}

							// export(path) returns 0 in every case, so a file that could not be
							// written does not stop the loop.
							export(str_path);
						}
					}
					obj_emailds.Dispose();
				}
				obj_emailds = null;
			}
			catch(Exception obj_err)
			{
				obj_db.logerror(obj_err,"Fendetec.Messaging.email.exportobjects","");				
				int_retval = -1;		
				throw;
			}
			finally
			{
				if(obj_emailds != null)
				{
					obj_emailds.Dispose();
				}
				obj_emailds = null;
			}

			return int_retval;
		}

		/// <summary>
		/// Writes the loaded template's XML into str_path as a file named after the template id,
		/// through addfile; errors are logged and 0 is returned regardless.
		/// </summary>
		public int export(string str_path)
		{
			string str_xml="";
			string str_fileName="";

			try
			{
				export(out str_xml);
				str_fileName = str_path + "\\"+ id + ".xml"; 
				this.addfile(str_fileName,str_xml);

			}
			catch(Exception obj_err)
			{
				obj_db.logerror(obj_err,"Fendetec.Messaging.email.export(path)","");
			}
			return 0;
		}

		/// <summary>
		/// Replaces str_filename with the given text: an existing file is deleted first because
		/// FileMode.CreateNew would otherwise throw, and null or empty text leaves any existing
		/// file untouched. Returns 0 even when writing fails, after logging.
		/// </summary>
		private int addfile(string str_filename, string str_xml)
		{
			int int_retval = 0;

			try
			{
				if(str_xml != null && str_xml != "")
				{
					if (System.IO.File.Exists(str_filename)) 
					{
						System.IO.File.Delete(str_filename);
					}
					
					FileStream objstream = new FileStream(str_filename,FileMode.CreateNew,FileAccess.Write);
					StreamWriter objstreamwrite = new StreamWriter(objstream);		
					// The stream is newly created and empty, so seeking to its end leaves the
					// write position at the start.
					objstreamwrite.BaseStream.Seek(0,SeekOrigin.End);
					objstreamwrite.Write(str_xml);
					objstreamwrite.Flush();
					objstreamwrite.Close();
					objstreamwrite.Dispose();
					objstream.Close();
					objstream.Dispose();
				}
			}
			catch(Exception obj_err)
			{
				obj_db.logerror(obj_err,"Fendetec.Forms.publishform.addfile","");
			}

			return int_retval;
		}

		/// <summary>
		/// Replaces obj_dataset with the template whose id matches, in selectedcolumns order;
		/// because of the inner join on portal_user, a template without a matching creator loads as
		/// zero rows, so ifexists is false and edit or delete then return 608.
		/// </summary>
		public int load(string str_templateid)
		{
			string str_sql = "";
			int int_retval = -1;

			try
			{
				str_sql = " select " + this.selectedcolumns + " from " + obj_db.configdb + "portal_msg_email_template portal_msg_email_template " +
						db.nolock + "   " +
					" inner join " + obj_db.sessiondb + "portal_user portal_user  " + db.nolock + 
					" on 	portal_user.user_kid = portal_msg_email_template.template_creator "+		
					" where portal_msg_email_template.template_id = '"+sqlsafe(str_templateid) + "' " +
					"	"+
					" order by template_name asc  ";
			
				int_retval = obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(Exception obj_err)
			{
				obj_db.logerror(obj_err,"Fendetec.Messaging.email.load",str_sql);
			}

			return int_retval;
		}


		/// <summary>
		/// Same as load but matches template_name as a Unicode literal; a null name throws inside
		/// the try, so the result stays -1.
		/// </summary>
		public int loadbyname(string str_name)
		{
			string str_sql = "";
			int int_retval = -1;

			try
			{
				str_sql = " select " + this.selectedcolumns + " from " + obj_db.configdb + "portal_msg_email_template portal_msg_email_template " +
					db.nolock + "   " +
					" inner join " + obj_db.sessiondb + "portal_user portal_user  " + db.nolock + 
					" on 	portal_user.user_kid = portal_msg_email_template.template_creator "+		
					" where portal_msg_email_template.template_name = N'"+str_name.Replace("'","''") + "' " +
					"	"+
					" order by template_name asc  ";
			
				int_retval = obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(Exception obj_err)
			{
				obj_db.logerror(obj_err,"Fendetec.Messaging.email.loadbyname",str_sql);
			}

			return int_retval;
		}

		/// <summary>
		/// True once obj_dataset has at least one row in its first table; every read property
		/// checks it, and edit, delete and deletemailto return 608 when it is false.
		/// </summary>
		public bool ifexists
		{
			get
			{
				if(obj_dataset != null && 
					obj_dataset.Tables[0].Rows.Count > 0)
				{
					return true;
				}
				return false;
			}
		}
		public string objecttype
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][0].ToString();
				}
				return null;
			}
		}
		public string objectid
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][1].ToString();
				}
				return null;
			}
		}
		public string id
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][2].ToString();
				}
				return null;
			}
		}
		public string name
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][3].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// Returns template_creator (index 12), which getemailxml exports as createdby; it is not
		/// the creator's last name.
		/// </summary>
		public string createdby
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][12].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// Index 4 is the literal empty user_lastname column of selectedcolumns, so after load or
		/// loadbyname this is always an empty string.
		/// </summary>
		public string userlastname
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][4].ToString();
				}
				return null;
			}
		}
		public string created_date
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][5].ToString();
				}
				return null;
			}
		}
		public string subject
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][6].ToString();
				}
				return null;
			}
		}

		public string body
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][7].ToString();
				}
				return null;
			}
		}

		public string description
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][8].ToString();
				}
				return null;
			}
		}
		public string viewid
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][9].ToString();
				}
				return null;
			}
		}
		public string moduleid
		{
			get
			{
				if(ifexists)
				{
					return obj_dataset.Tables[0].Rows[0][10].ToString();
				}
				return null;
			}
		}
		/// <summary>
		/// Parses column 11 with Convert.ToInt32, so a value that is not an integer string throws,
		/// including a null column, whose text is empty; 0 when nothing is loaded.
		/// </summary>
		public int isdefault
		{
			get
			{
				if(ifexists)
				{
					return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][11].ToString());
				}
				return 0;
			}
		}
		/// <summary>
		/// Read by column name rather than index, so a row given to datarow must also carry a
		/// tenant_id column.
		/// </summary>
		public string tenantid
		{
			get
			{
				if (ifexists)
				{
					return obj_dataset.Tables[0].Rows[0]["tenant_id"].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// Text that does not parse, including a null column, gives 0 through TryParse.
		/// </summary>
		public int accessType
		{
			get
			{
				if(ifexists)
				{
					int iType = 0;
					int.TryParse(obj_dataset.Tables[0].Rows[0]["access_type"].ToString(), out iType);
					return iType;
				}
				return 0;
			}
		}
		#region DB Functions

		/// <summary>
		/// Inserts a template under a caller-chosen id, then reloads it into obj_dataset and raises
		/// the add event, whose result becomes the return value. Checks run in this order: item id
		/// (602), name (603), creator (606), then a name already used by any template (609).
		/// </summary>
		public int addemailtemplate(string str_templateid,string str_item_id,string str_template_name,string str_msgsub,string str_msgbody,string str_crby,int int_templateisdefault,string str_msgdescr,string str_viewid,string str_moduleid, int int_accesstype,string str_objecttype)
		{
			int int_retval;
			string str_count;
			string str_sql ="";
			int_retval =-1;

			try
			{

				if(! Fendetec.Util.glbfunctions.ValidateParameter(str_item_id,true,false,true,30))
				{
					return 602;
				}
				if(! Fendetec.Util.glbfunctions.ValidateParameter(str_template_name,true,true,true,100))
				{
					return 603;
				}
				if(! Fendetec.Util.glbfunctions.ValidateParameter(str_crby,true,true,true,30))
				{
					return 606;
				}
				
			
				//check if already exists
				str_sql = "select count(*) from " + obj_db.configdb +"portal_msg_email_template "+ obj_db.nolock + " where template_name = N'" + str_template_name.Replace("'","''") + "'";
				// GetSingleValue returns the count as text, parsed below; e.g. one existing row
				// with that name yields 609 before anything is inserted.
				int_retval = obj_db.GetSingleValue(str_sql,0,out str_count);
				if(int_retval != 0)
				{
					return int_retval;
				}
			
				if(Convert.ToInt32(str_count) > 0)
				{
					return 609;
				}

				// The created date comes from the database's getdate() and tenant_id from obj_db,
				// not from the caller.
				str_sql = "insert into " + obj_db.configdb +"portal_msg_email_template " + this.obj_db.rowlock + " " +
										"(template_id,template_name,message_subject,template_creator,template_created_date,template_isdefault,message_body,message_description,object_id,object_type,module_id," +
										"tenant_id,access_type) " +
										"values "+
										"('" + sqlsafe(str_templateid) + "',N'" + str_template_name.Replace("'","''") + "',N'" + str_msgsub.Replace("'","''") + "', '" + sqlsafe(str_crby) + "',getdate()," + int_templateisdefault  + 
										",N'" + str_msgbody.Replace("'","''") + "',N'" + str_msgdescr.Replace("'","''") + "','" + sqlsafe(str_item_id) + "','" + str_objecttype.Replace("'","''") + "','" + str_moduleid.Replace("'","''") + "'," +
										"'" + this.obj_db.tenantid + "'," + int_accesstype + ")"; 

				int_retval = obj_db.Execute(str_sql);
				
				if(int_retval != 0)
				{
					return int_retval;
				}
				
				// Reloading makes this instance represent the new row, which raisevent needs for
				// the id and model it sends.
				int_retval = load(str_templateid);
				if(int_retval != 0)
				{
					return int_retval;
				}

				int_retval = this.raisevent("22E0071");

			}
			catch(Exception obj_err)
			{
				obj_db.logerror(obj_err,"Fendetec.Messaging.email.addemailtemplate",str_sql);
			}

			return int_retval;
			
		}

		/// <summary>
		/// Generates a new template id from the logged-in user's user_kid, returns it through
		/// str_templateid and delegates to the overload above; this overload takes str_objecttype
		/// before int_accesstype. Exceptions are logged and rethrown.
		/// </summary>
		public int addemailtemplate(string str_item_id,string str_template_name,string str_msgsub,string str_msgbody,string str_crby,int int_templateisdefault,string str_msgdescr,string str_viewid,string str_moduleid, string str_objecttype,int int_accesstype, out string str_templateid)
		{
			int int_retval = -1;
			str_templateid = "";
			try
			{
				str_templateid = Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid);

				int_retval = addemailtemplate(str_templateid,str_item_id, str_template_name,str_msgsub,str_msgbody,str_crby,int_templateisdefault,str_msgdescr,str_viewid,str_moduleid,int_accesstype, str_objecttype);
			}
			catch(Exception obj_err)
			{
 				Fendetec.Util.errorlogger.logerror(obj_err);
				throw;
			}
			return int_retval;
		}
		
		/// <summary>
		/// Updates the loaded template in place, reloads it and raises the edit event. Returns 608
		/// when nothing is loaded and 609 when another template already has the new name; the
		/// duplicate check runs before the name is validated, so an invalid name can still come
		/// back as 609.
		/// </summary>
		public int edit(string str_item_id,string str_template_name,string str_msgsub,string str_msgbody,string str_msgdescr, string str_moduleid, string str_objecttype, int int_accesstype)
		{
			int int_retval;
			string str_count;
			string str_sql ="";
			int_retval =-1;
			
			try
			{
				//check if already exists
				if(! ifexists)
				{
					return 608;
				}

				str_sql = "select count(*) from " + this.obj_db.configdb + "portal_msg_email_template " + db.nolock +
						" where template_name = N'" + str_template_name.Replace("'","''")+"' " +
						"and template_id <> '"  + this.id + "' ";
				int_retval = obj_db.GetSingleValue(str_sql,0,out str_count);
				
				if(int_retval != 0)
				{
					return int_retval;
				}
				
				if(Convert.ToInt32(str_count) > 0)
				{
					return 609;
				}

				if(! Fendetec.Util.glbfunctions.ValidateParameter(str_template_name,true,true,true,100))
				{
					return 603;
				}

				// Only rows belonging to obj_db's tenant are updated.
				str_sql = " update " + this.obj_db.configdb + "portal_msg_email_template " + db.rowlock +
							" set template_name = N'" + str_template_name.Replace("'","''") + "' , " + 
							" message_subject = N'" + str_msgsub.Replace("'","''") + "' ,  " + 
							" message_body = N'" + str_msgbody.Replace("'","''") + "' , " +
							" message_description = N'" + str_msgdescr.Replace("'","''") + "',"+
							" object_id='" + sqlsafe(str_item_id) + "',"+
							" object_type='" + sqlsafe(str_objecttype) + "',"+
							" module_id='"+sqlsafe(str_moduleid)+"',"+
							" access_type=" + int_accesstype +
							"  where template_id = '"  + this.id  + "' and tenant_id='" + obj_db.tenantid + "'";

				int_retval = obj_db.Execute(str_sql);

				if(int_retval != 0)
				{
					return int_retval;
				}

				int_retval = load(this.id);
				if(int_retval != 0)
				{
					return int_retval;
				}

				int_retval = this.raisevent("22E0073");
			}

			catch(Exception obj_err)
			{
				obj_db.logerror(obj_err,"Fendetec.Messaging.email.edit",str_sql);
			}

			return int_retval;
			
		}

		/// <summary>
		/// Deletes the loaded template row, then its recipient rows, then raises the delete event;
		/// attachment rows are not touched here, so import removes them separately. obj_dataset is
		/// kept, so id and ifexists still describe the deleted template, which deletemailto and
		/// raisevent rely on.
		/// </summary>
		public int delete()
		{

			string str_sql = "";
			int int_retval = -1;

			try
			{
				if(! ifexists)
				{
					return 608;
				}

				str_sql = "delete from " + obj_db.configdb + "portal_msg_email_template  " + db.rowlock + " where template_id ='" + this.id+ "'";

				int_retval = obj_db.Execute(str_sql);

				if(int_retval != 0)
				{
					return int_retval;
				}


				int_retval = deletemailto();

				if(int_retval != 0)
				{
					return int_retval;
				}

				int_retval = this.raisevent("22E0075");

			}
			catch(Exception obj_err)
			{
				obj_db.logerror(obj_err,"Fendetec.Messaging.email.delete",str_sql);
			}

			return int_retval;
		}


		/// <summary>
		/// Removes all recipient rows of the loaded template; returns 608 when nothing is loaded.
		/// </summary>
		public int deletemailto()
		{
			int int_retval;
			string str_sql;
			
			int_retval = -1;
            str_sql = "";
			
			try
			{
				if(! ifexists)
				{
					return 608;
				}

				str_sql = "delete from " + this.obj_db.configdb + "portal_msg_email_template_to " + this.obj_db.rowlock + " where template_id = '" + this.id + "' ";
				int_retval = obj_db.Execute(str_sql);
				
			}

			catch(Exception obj_err)
			{
				obj_db.logerror(obj_err,"Fendetec.Messaging.email.deletemailto",str_sql);
			}

			return int_retval;

		}


		/// <summary>
		/// Adds one recipient row unless the same template, id and type combination already exists;
		/// in that case the result stays at the count query's 0, so a duplicate counts as success.
		/// </summary>
		public int addparticipant(string str_id,string str_type)
		{
			int int_retval = 0;
			string str_sql = "";
			try
			{
				//check for duplicates
				string str_count = "";
				int int_count = 0;

				str_sql = "select count(*) from " + obj_db.configdb + "portal_msg_email_template_to "+db.nolock+" where template_id='" + this.id + 
					"' and  user_group_id='" + str_id.Replace("'","''") + "' and user_type='" + str_type.Replace("'","''") + "'";

				int_retval = obj_db.GetSingleValue(str_sql,0, out str_count);

				if(int_retval == 0)
				{
					// Count text that does not parse is treated as zero, which leads to an insert.
					if(!int.TryParse(str_count,out int_count))
					{
						int_count = 0;
					}
					
					if ( int_count == 0 )
					{
                        string str_insid = Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid);

						str_sql = "Insert into " + this.obj_db.configdb + "portal_msg_email_template_to " + this.obj_db.rowlock + " (template_id,user_group_id,user_type,instance_id,tenant_id) values ('" +
							this.id + "','" + 
							str_id.Replace("'","''") + "','" +
							str_type.Replace("'","''") + "','" +
                            str_insid + "','" + this.obj_db.tenantid + "')";

						int_retval = obj_db.Execute(str_sql);
					}
				}
			}
			catch(Exception obj_err)
			{
				obj_db.logerror(obj_err,"Fendetec.Messaging.email.addparticipant",str_sql);
			}

			return int_retval;
		}

		/// <summary>
		/// Runs the caller's complete INSERT statement as given; save_members builds these
		/// statements.
		/// </summary>
		public int addparticipant(string str_sqlinsert)
		{
			int int_retval = -1;
			try
			{
				int_retval = obj_db.Execute(str_sqlinsert);
				if(int_retval != 0)
				{
					return int_retval;
				}
			}
			catch(Exception obj_err)
			{
				obj_db.logerror(obj_err,"Fendetec.Messaging.email.addparticipant",str_sqlinsert);
			}
			return int_retval;
		}

		/// <summary>
		/// Replaces the recipient list of the loaded template from XML whose root is items, with
		/// item children that carry type, value and one attribute per module. All existing
		/// recipients are removed first, before the XML is parsed, so malformed XML leaves the
		/// template with none. Returns the result of the last insert, or -1 when no item had a
		/// value.
		/// </summary>
		public int save_members(string str_xml)
		{
			XmlNode obj_node;
			XmlNodeList obj_nlist;
			XmlDocument obj_dom = new XmlDataDocument();
			// With XmlResolver set to null, LoadXml does not fetch external resources.
			obj_dom.XmlResolver = null;
			string str_mode;
			string str_id = "";
			string str_insid;
			int int_retval = -1;
			deletemailto();

			string str_sql, str_values = "";
			Fendetec.Security.usermodulelist obj_modulelist = new Fendetec.Security.usermodulelist();
            System.Collections.ICollection obj_icmodlcol = null;
			
			try
			{
                obj_modulelist.db = this.obj_db;
				obj_modulelist.loggedinuser = this.obj_user;
                obj_modulelist.getmodules();
				obj_icmodlcol = obj_modulelist.items;
				// The column list grows with the modules returned for the logged-in user: with two
				// modules whose columnprimary are a and b, it becomes template_id, user_group_id,
				// user_type, instance_id, a, b, tenant_id.
				str_sql = "Insert into " + this.obj_db.configdb + "portal_msg_email_template_to " + this.obj_db.rowlock + " (template_id,user_group_id,user_type,instance_id";
				if ( obj_icmodlcol != null )
				{
					foreach (Fendetec.Security.usermodules mod in obj_icmodlcol)
					{						
						str_sql += "," + mod.columnprimary;						
					}
				}    
				
				str_sql += ",tenant_id";

				str_sql += ") values ";
				obj_dom.LoadXml(str_xml);
				// The path is relative to the document node, so items must be the root element.
				obj_nlist = obj_dom.SelectNodes("items/item");
				if(obj_nlist.Count> 0)
				{
					for (int i=0;i<obj_nlist.Count;i++)
					{
						obj_node = obj_nlist.Item(i);
						str_insid = Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid);
						
						Fendetec.Util.xmlutil.getattribute(null,obj_node,"type", out str_mode);
						Fendetec.Util.xmlutil.getattribute(null,obj_node,"value", out str_id);
                        
                        // Values follow the column order: template id, value, type, a fresh
                        // instance id, then each module's attribute in the same enumeration order
                        // as the columns, then the tenant.
                        str_values = "('" + this.id.Replace("'","''") + "','" + str_id.Replace("'","''") + "','" + str_mode.Replace("'","''") + "','" + str_insid + "'";

                        if( obj_icmodlcol != null)
						{
							string str_attrvalue="";														
							foreach (Fendetec.Security.usermodules mod in obj_icmodlcol)
							{
								Fendetec.Util.xmlutil.getattribute(null, obj_node, mod.columnprimary, out str_attrvalue);
								str_values = str_values + ",'" + str_attrvalue.Replace("'","''") + "'";
							}							
						}

						str_values = str_values + ",'" + obj_db.tenantid + "')";
						str_values = str_sql + str_values;

						// Items without a value are skipped, though a unique number was already
						// generated for them.
						if(str_id != "")
						{
							int_retval = this.addparticipant(str_values);
						}

				
					}
				}
				obj_icmodlcol = null;
				obj_modulelist.Dispose();
				obj_modulelist = null;
			}
			catch(Exception obj_err)
			{
				Fendetec.Util.errorlogger.logerror(obj_err);
			}
			finally
			{
				if(obj_modulelist != null)
				{
					obj_modulelist.Dispose();
					
				}
				obj_modulelist = null;
				obj_node = null;
				obj_nlist = null;
				obj_dom = null;
			}
			return int_retval;
		}

		/// <summary>
		/// Removes every attachment row of the loaded template id; saveattchments and import call
		/// it before rows are rewritten.
		/// </summary>
		private int deleteattachments()
		{
			int int_retval = -1;
			string str_sql = string.Empty;

			try
			{
				str_sql = "Delete from " + obj_db.configdb + "portal_msg_email_tempattach " + obj_db.rowlock + " Where template_id = '" + id + "'";
				int_retval = obj_db.Execute(str_sql);
			}
			catch(Exception obj_err)
			{
				obj_db.logerror(obj_err,"Fendetec.Messaging.emailtemplate.deleteattachments","");
			}

			return int_retval;
		}

		/// <summary>
		/// Columns 2 and 3 (object_id, object_type) are the ones getattachxml exports.
		/// </summary>
		public int getattachments(out DataSet obj_ds)
		{
			obj_ds = null;
			int int_retval = -1;
			string str_sql = string.Empty;

			try
			{
				str_sql = "Select template_id,attach_id,object_id,object_type,attachment_type from " + obj_db.configdb + "portal_msg_email_tempattach " + obj_db.nolock + " Where template_id = '" + id + "'";
				int_retval = obj_db.GetDataSet(str_sql,out obj_ds);
			}
			catch(Exception obj_err)
			{
				obj_db.logerror(obj_err,"Fendetec.Messaging.emailtemplate.getattachments","");
			}

			return int_retval;
		}

		/// <summary>
		/// Rewrites the attachment list from XML. Existing rows are deleted only when a template is
		/// loaded; then each item becomes a row with a new attach id, its value as object_id, its
		/// type as object_type and an empty attachment_type. Stops at the first failing insert;
		/// with no items the result is 0 after a delete, or -1 when nothing was loaded.
		/// </summary>
		public int saveattchments(string str_xml)
		{
			int int_retval = -1;
			string str_attachid = string.Empty;
			string str_objectid = string.Empty;
			string str_objecttype = string.Empty;
			string str_sql = string.Empty;
			string str_insql = string.Empty;

			try
			{
				if(ifexists)
				{
					int_retval = deleteattachments();
					
					if(int_retval != 0)
					{
						return int_retval;
					}
				}

				XmlDocument obj_xmldoc = new XmlDocument();
				obj_xmldoc.XmlResolver = null;
				obj_xmldoc.LoadXml(str_xml);
				
				// Unlike save_members, this matches items elements anywhere in the document.
				XmlNodeList nlist = obj_xmldoc.SelectNodes("//items/item");
				if(nlist.Count>0)
				{
					// The insert prefix ends with the template id and a comma; each row appends
					// its own remaining values.
					str_sql = "Insert into " + obj_db.configdb + "portal_msg_email_tempattach " + obj_db.rowlock + " (template_id,attach_id,object_id,object_type,attachment_type) Values ('" + this.id + "',";
					foreach(XmlNode xml in nlist)
					{
						str_attachid = Fendetec.Util.glbfunctions.getuniquenumber(this.obj_user.user_kid);
						Fendetec.Util.xmlutil.getattribute(null,xml,"value",out str_objectid);
						Fendetec.Util.xmlutil.getattribute(null,xml,"type",out str_objecttype);
						
						str_insql = str_sql + "'" + str_attachid + "','" + sqlsafe(str_objectid) + "','" + sqlsafe(str_objecttype) + "','')"; 
					
						int_retval = obj_db.Execute(str_insql);

						if(int_retval != 0)
						{
							return int_retval;
						}
					}
				}
				
			}
			catch(Exception obj_err)
			{
				obj_db.logerror(obj_err,"Fendetec.Messaging.emailtemplate.saveattchments","");
			}

			return int_retval;
		}


		/// <summary>
		/// Lists type, id and name of all templates; the out parameter shadows the obj_dataset
		/// field, so the loaded template is not replaced.
		/// </summary>
		public int getversions(out DataSet obj_dataset)
		{
			obj_dataset = null;
			string str_sql = "";
			int int_retval = -1;
			try
			{
				str_sql = "select portal_msg_email_template.object_type,portal_msg_email_template.template_id,portal_msg_email_template.template_name from " + 
					obj_db.configdb + "portal_msg_email_template portal_msg_email_template " + db.nolock +"order by template_name ";
			
				int_retval = obj_db.GetDataSet(str_sql,out obj_dataset);

			}
			catch(Exception obj_err)
			{
				obj_db.logerror(obj_err,"Fendetec.Messaging.email.getversions",str_sql);
			}
			return int_retval;
		}


		/// <summary>
		/// Reads version id and object type from the first appl_link_data row whose link_data
		/// equals this template id; with no matching row the Rows[0] access throws and is logged,
		/// leaving both outputs empty while the GetDataSet code is returned.
		/// </summary>
		private int getlinkdata(out string str_versionid, out string str_objecttype)
		{
			str_versionid = string.Empty;
			str_objecttype = string.Empty;
			int int_retval = -1;
			string str_sql = string.Empty;
			DataSet obj_ds = null;

			try
			{
				str_sql = "Select version_id,object_type from " + obj_db.configdb + "appl_link_data " + obj_db.nolock + " Where link_data = '" + id + "'";
				int_retval = obj_db.GetDataSet(str_sql,out obj_ds);

				if(obj_ds!=null)
				{
					str_versionid = obj_ds.Tables[0].Rows[0][0].ToString();
					str_objecttype = obj_ds.Tables[0].Rows[0][1].ToString();
					obj_ds.Dispose();
				}

				obj_ds = null;
			}
			catch(Exception obj_err)
			{
				obj_db.logerror(obj_err,"Fendetec.Messaging.emailtemplate.getlinkdata",str_sql);
			}
			return int_retval;
		}


		#endregion
		/// <summary>
		/// Wraps the loaded template in an Object element carrying its id and type 2201, followed
		/// by EmailTemplate, Mailto and Attachment sections in that order, the shape import reads
		/// back. The parts' own return codes are not checked, so the result is 0 unless building
		/// the string throws.
		/// </summary>
		public int export(out string str_xml)
		{
			str_xml = "";
			string str_objecttype = string.Empty;
            string str_viewvtype = string.Empty;
			int int_retval = -1;

			DataSet obj_ds = null;
			
			string str_temp ="";
			string str_xmlsec="";
			string str_xmlattach="";

			try
			{
				str_xml = "<Object id=\"" + id + "\" type=\"" + Fendetec.Util.glbfunctions.encodexml("2201") + "\">";
				getemailxml(out str_temp);
				str_xml = str_xml + str_temp;
				getmailtoxml(out str_xmlsec);
				str_xml = str_xml + str_xmlsec;
                getattachxml(out str_xmlattach);
				str_xml = str_xml + str_xmlattach;
				str_xml = str_xml + "</Object>";

				int_retval = 0;
			}
			catch(Exception obj_err)
			{
				Fendetec.Util.errorlogger.logerror(obj_err);
			}
			finally
			{
				if(obj_ds!=null)
				{
					obj_ds.Dispose();
				}
				obj_ds = null;
			}
			return int_retval;
		}

		/// <summary>
		/// Writes the loaded fields as EmailTemplate attributes; the attribute names must match
		/// those getemaildetails reads on import. Only messagebody is delimited by single quotes.
		/// </summary>
		private int getemailxml(out string str_emailxml)
		{
			
			str_emailxml = "";
			int int_retval = 0;

			str_emailxml = "<EmailTemplate name=\"" + Fendetec.Util.glbfunctions.encodexml(this.name) + "\"" +
			
							" messagesubject=\"" + Fendetec.Util.glbfunctions.encodexml(this.subject)+"\"" +
							" createdby =\"" + Fendetec.Util.glbfunctions.encodexml(this.createdby) + "\"" +
							" createddate=\"" + Fendetec.Util.glbfunctions.encodexml(this.created_date) + "\"" +
							" isdefault=\"" + Fendetec.Util.glbfunctions.encodexml(this.isdefault.ToString()) + "\"" +
							" messagebody='" + Fendetec.Util.glbfunctions.encodexml(this.body) + "'" +
							" messagedesc=\"" + Fendetec.Util.glbfunctions.encodexml(this.description) + "\"" +
							" objectid=\"" + Fendetec.Util.glbfunctions.encodexml(this.objectid) + "\"" +
							" objecttype=\"" + Fendetec.Util.glbfunctions.encodexml(this.objecttype) + "\"" +
							" viewid=\"" + Fendetec.Util.glbfunctions.encodexml(this.viewid) + "\"" +
							" moduleid=\"" + Fendetec.Util.glbfunctions.encodexml(this.moduleid) + "\"" +
							" accesstype=\"" + Fendetec.Util.glbfunctions.encodexml(this.accessType.ToString()) + "\"" +
							"></EmailTemplate>";

			return int_retval;
		}

		/// <summary>
		/// Builds the Mailto section from the recipient rows via usermodules.getsetsecurityxml; on
		/// import, addmailto passes its inner XML to save_members, which expects an items root with
		/// item elements carrying type, value and module attributes.
		/// </summary>
		private int getmailtoxml(out string str_securityxml)
		{

			str_securityxml = "";
			int int_retval = -1;
			string str_xml="";
			try
			{
				str_securityxml = "<Mailto>";
				Fendetec.Security.usermodules obj_module = new Fendetec.Security.usermodules();
				obj_module.db = obj_db;
				obj_module.loggedinuser = obj_user;
				// Given the template and recipient tables, the recipient id and type column names,
				// and the key column with this template's id.
				int_retval = obj_module.getsetsecurityxml(obj_db.configdb,"portal_msg_email_template","portal_msg_email_template_to","",obj_db.configdb,"user_group_id","user_type","template_id",id,"",out str_xml);
				obj_module.Dispose();
				str_securityxml = str_securityxml  + str_xml;
				str_securityxml = str_securityxml + "</Mailto>";

			}
			catch(Exception obj_err)
			{
				Fendetec.Util.errorlogger.logerror(obj_err);
			}

			return int_retval;
		}

		/// <summary>
		/// Builds an Attachment section holding items, with one item per attachment row: object_id
		/// goes into both name and value, and object_type into type; on import saveattchments reads
		/// value and type. When getattachments fails, the output holds only the opening Attachment
		/// tag.
		/// </summary>
		private int getattachxml(out string str_attachxml)
		{
			str_attachxml  = "";

			string str_attachid = string.Empty;
			string str_objecttype = string.Empty;
			string str_objectid = string.Empty;

			int int_retval = -1;

			DataSet obj_ds = null;

			try
			{
				str_attachxml = str_attachxml + "<Attachment>";
				int_retval = getattachments(out obj_ds);

				if(int_retval != 0)
				{
					return int_retval;
				}
				if(obj_ds != null)
				{
					str_attachxml = str_attachxml + "<items>";
					if(obj_ds.Tables[0].Rows.Count > 0)
					{
						for(int i=0;i<obj_ds.Tables[0].Rows.Count;i++)
						{
							str_objectid = obj_ds.Tables[0].Rows[i][2].ToString();
							str_objecttype = obj_ds.Tables[0].Rows[i][3].ToString();

							str_attachxml = str_attachxml  + "<item name=\"" + Fendetec.Util.glbfunctions.encodexml(str_objectid) + "\" value = \"" + Fendetec.Util.glbfunctions.encodexml(str_objectid) + "\" type = \"" + Fendetec.Util.glbfunctions.encodexml(str_objecttype) + "\"/>";
						}
					}

					str_attachxml = str_attachxml + "</items>";
					obj_ds.Dispose();
				}

				obj_ds = null;
				str_attachxml = str_attachxml + "</Attachment>";
			}
			catch(Exception obj_err)
			{
				Fendetec.Util.errorlogger.logerror(obj_err);
			}

			return int_retval;
		}

		#region import function
		
		/// <summary>
		/// Imports each file in turn, reading its whole text. The return value reflects only the
		/// last file, and an empty array gives -1; exceptions are logged and rethrown, so the
		/// remaining files are skipped.
		/// </summary>
		public int import(string[] str_filenames)
		{
			int int_retval = -1;
			try
			{
				foreach(string str_file in str_filenames)
				{
					string str_xml="";
					StreamReader obj_stream = new StreamReader(str_file);
					str_xml = obj_stream.ReadToEnd();
					obj_stream.Close();
					obj_stream.Dispose();
					int_retval=import(str_xml);
				}
			}
			catch(Exception obj_err)
			{
				Fendetec.Util.errorlogger.logerror(obj_err);
				throw;
			}
			return int_retval;
		}
		/// <summary>
		/// Imports one Object document: loads the template with the document's id, removes it when
		/// it exists for the current tenant, then recreates it under the same id through addemail.
		/// </summary>
		public int import(string str_xml)
		{
			int int_retval = -1;
			try
			{
				string str_objectid = "";
			
				XmlDocument obj_xmldoc = new XmlDocument();
				obj_xmldoc.XmlResolver = null;
				obj_xmldoc.LoadXml(str_xml);
				
				XmlNode obj_node = obj_xmldoc.SelectSingleNode("//Object");
				Fendetec.Util.xmlutil.getattribute(null,obj_node,"id", out str_objectid);
			
				// A load failure returns here; an id with no row leaves ifexists false and goes
				// straight to addemail.
				int_retval = load(str_objectid);
			
				if(int_retval != 0)
				{
					return int_retval;
				}
			
				// A template with that id owned by another tenant is left alone.
				if(ifexists && tenantid != obj_db.tenantid)
				{
					return -1;
				}

				if(ifexists)
				{
					// delete also removes recipients and raises the delete event but leaves
					// attachments, hence the separate call, which still sees the old id because
					// obj_dataset is kept.
					int_retval = delete();
					if(int_retval != 0)
					{
						return int_retval;
					}

					int_retval = deleteattachments();
					if(int_retval != 0)
					{
						return int_retval;
					}
				}

				int_retval = addemail(obj_xmldoc,str_objectid);

				
				obj_xmldoc = null;
				obj_node = null;
			}
			catch(Exception obj_err)
			{
				Fendetec.Util.errorlogger.logerror(obj_err);
			}
			return int_retval;

		}
			
		/// <summary>
		/// Recreates the template, then its recipients, then its attachments, stopping at the first
		/// nonzero result; the later steps rely on getemaildetails having loaded the new row.
		/// </summary>
		private int addemail(XmlDocument obj_xmldoc, string str_emailid)
		{
			int int_retval = -1;

			try
			{
				int_retval = getemaildetails(obj_xmldoc,"Add",str_emailid);

				if(int_retval != 0)
				{
					return int_retval;
				}


				int_retval = addmailto(obj_xmldoc);

				if(int_retval != 0)
				{
					return int_retval;
				}

                int_retval = addattachment(obj_xmldoc);
			}
			catch(Exception obj_err)
			{
				Fendetec.Util.errorlogger.logerror(obj_err);
			}

			return int_retval;
		}

		/// <summary>
		/// Reads the EmailTemplate attributes and inserts them under str_emailid, so exported ids
		/// are kept across export and import; a name already used by another template gives 609.
		/// </summary>
		private int getemaildetails(XmlDocument obj_xmldoc, string str_action, string str_emailid)
		{
			int int_retval = -1;

			string str_objectid= "";
			string str_name= "";
			string str_messagesubject="";
			string str_messagebody= "";
			string str_messagedescr= "";
			string str_moduleid="";
			string str_objecttype = "";
			string str_createdby="";
			string str_isdefault="";
			string str_viewid = "";
			
			string str_accesstype = "";
			int int_accesstype=0;

			try
			{
				XmlNode obj_xmlnode;
				obj_xmlnode = obj_xmldoc.SelectSingleNode("//Object/EmailTemplate");

				Fendetec.Util.xmlutil.getattribute(null,obj_xmlnode,"name", out str_name);
				Fendetec.Util.xmlutil.getattribute(null,obj_xmlnode,"objectid", out str_objectid);
				Fendetec.Util.xmlutil.getattribute(null,obj_xmlnode,"messagesubject", out str_messagesubject);
				Fendetec.Util.xmlutil.getattribute(null,obj_xmlnode,"messagebody", out str_messagebody);
				Fendetec.Util.xmlutil.getattribute(null,obj_xmlnode,"messagedesc", out str_messagedescr);
				Fendetec.Util.xmlutil.getattribute(null,obj_xmlnode,"moduleid", out str_moduleid);
				Fendetec.Util.xmlutil.getattribute(null,obj_xmlnode,"objecttype", out str_objecttype);
				Fendetec.Util.xmlutil.getattribute(null,obj_xmlnode,"createdby", out str_createdby);
				Fendetec.Util.xmlutil.getattribute(null,obj_xmlnode,"isdefault", out str_isdefault);
                Fendetec.Util.xmlutil.getattribute(null,obj_xmlnode,"viewid", out str_viewid);

				Fendetec.Util.xmlutil.getattribute(null,obj_xmlnode,"accesstype", out str_accesstype);

				// Access type defaults to 1 when it is missing, non-numeric or 0: e.g. 0 and abc
				// both become 1, while 2 stays 2.
				if(!int.TryParse(str_accesstype,out int_accesstype))
				{
					int_accesstype = 1;
				}
				if(int_accesstype == 0)
				{
					int_accesstype = 1;
				}
				
				obj_xmlnode = null;
			
				// isdefault is parsed with Convert.ToInt32, so text that is not an integer throws
				// and is logged, and -1 is returned.
				int_retval = this.addemailtemplate(str_emailid,str_objectid,str_name,str_messagesubject,str_messagebody,str_createdby,Convert.ToInt32(str_isdefault),str_messagedescr,str_viewid,str_moduleid,int_accesstype,str_objecttype);

				if(int_retval != 0)
				{
					return int_retval;
				}
			
				// addemailtemplate has already reloaded the row; the caller sees the result of
				// this second load.
				int_retval = this.load(str_emailid);
			
			}
			catch(Exception obj_err)
			{
				Fendetec.Util.errorlogger.logerror(obj_err);
			}
			return int_retval;
		}

		/// <summary>
		/// Passes the inner XML of Mailto to save_members and reports 0 whatever that returns; a
		/// missing Mailto element throws, is logged and gives -1.
		/// </summary>
		private int addmailto(XmlDocument obj_xmldoc)
		{
			string str_xml = "";
			int int_retval=-1;
			try
			{
				str_xml = obj_xmldoc.SelectSingleNode("//Object/Mailto").InnerXml.ToString();
				int_retval = save_members(str_xml);
				int_retval = 0;
			}
			catch(Exception obj_err)
			{
				Fendetec.Util.errorlogger.logerror(obj_err);
			}
			return int_retval;
		}

		/// <summary>
		/// Handles the Attachment section through saveattchments, reporting 0 on the same terms.
		/// </summary>
		private int addattachment(XmlDocument obj_xmldoc)
		{
			string str_xml = "";
			int int_retval = -1;
			try
			{
				str_xml = obj_xmldoc.SelectSingleNode("//Object/Attachment").InnerXml.ToString();
				int_retval = saveattchments(str_xml);
				int_retval = 0;
			}
			catch(Exception obj_err)
			{
				Fendetec.Util.errorlogger.logerror(obj_err);
			}
			return int_retval;
		}
		#endregion

		#region IDisposable Members
		/// <summary>
		/// Set only by an explicit Dispose, so repeated calls do nothing.
		/// </summary>
		private bool IsDisposed;
		/// <summary>
		/// Drops the db and user references and disposes the held dataset, after which ifexists is
		/// false and every read property returns its default; a call from the finalizer does
		/// nothing.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if (!IsDisposed)
			{
				if(disposedStatus)
				{
					this.obj_user = null;
					obj_db = null;

					if(this.obj_dataset != null)
					{
						this.obj_dataset.Dispose();
					}

					this.obj_dataset = null;
					IsDisposed = true;
				}
			}
		}
		public void Dispose()
		{
			Dispose(true);
			// The finalizer is suppressed because cleanup has already run.
			GC.SuppressFinalize(this);
		}

		~emailtemplate()
		{
			Dispose(false);
		}
		#endregion

	}
}
