/*
 * Holds one row of portal_report_master in a private DataSet and exposes its columns by position
 * through read-only properties. The write methods build SQL text and run it through the karomidb
 * assigned to db. A caller must set db, and loggedinuser for events, rights and access checks,
 * then call load or datarow before anything else, because almost every member reads id or ifexists
 * from that row. Most writes return 0 on success or a numeric status, and several then raise an
 * event through eventms that carries the row as XML. export writes an Object/Report XML document,
 * and import reads the same element paths back to recreate the report.
 */
using System;
using System.Collections;
using System.Data;
using Fendetec.Util;
using System.Xml;
using Fendetec.Security;
using Fendetec.Messaging;
using Fendetec.Application;

namespace Fendetec.Application 
{
	/// <summary>
	/// Implements IDisposable. Dispose releases the loaded DataSet and drops the references to db
	/// and the user, so the instance cannot be used after disposal.
	/// </summary>
	public class report:IDisposable,Fendetec.Global.IFendetecObject
	{
		/// <summary>
		/// Every query and update goes through this object. Its configdb, datadb and defaultdb
		/// prefixes pick the database for each table, and its nolock and rowlock values are put
		/// into the statements as table hints.
		/// </summary>
		private karomidb obj_db;
		public karomidb db
		{
			get
			{
				return this.obj_db;
			}
			set
			{
				this.obj_db=value;
			}
		}

		/// <summary>
		/// Holds a single table whose column order is fixed by selectedcolumns. Every column
		/// property reads Rows[0] by index, so adding or reordering columns in selectedcolumns
		/// shifts every index below.
		/// </summary>
		private DataSet obj_dataset;
		private user obj_user;
		public user loggedinuser
		{
			get
			{
				return this.obj_user;
			}
			set
			{
				this.obj_user=value;
			}
		}
		/// <summary>
		/// Write-only. The value is only read in createsql, where it is passed on to
		/// karomisql.versionid.
		/// </summary>
		public string versionid
		{
			set
			{
				this.str_versionid=value;
			}
		}
		/// <summary>
		/// Write-only. It is passed on to karomisql.moduleid in createsql and nowhere else.
		/// </summary>
		public string moduleid
		{
			set
			{
				this.str_moduleid=value;
			}
		}
		private string str_moduleid;
		private string str_versionid;
		/// <summary>
		/// Stays false until Dispose(true) runs. It keeps a second Dispose call from touching
		/// fields that are already null.
		/// </summary>
		private bool IsDisposed;

		/// <summary>
		/// Builds the row without a query. Clone copies only the parent's table structure, and
		/// ImportRow then adds a copy of the given row. The parent's first table must have the same
		/// column order as selectedcolumns, or every property reads the wrong column.
		/// </summary>
		internal void datarow(ref DataSet obj_parentdataset,ref DataRow obj_row)
		{
			obj_dataset=obj_parentdataset.Clone();
			obj_dataset.Tables[0].ImportRow(obj_row);
		}

		public report()
		{
		}

		/// <summary>
		/// Turns the loaded row into XML with xform.converttoxform under the name "reports", wraps
		/// it with the report id and the action id in an Event document, and registers it through
		/// eventms.addevent. It returns 0 when addevent succeeds and 221071 otherwise. It needs a
		/// loaded row, because Rows[0] is read with no ifexists check.
		/// </summary>
		public int raisevent(string str_actionid)
		{
			int int_ret=-1;
			string str_xml;
			bool bln_childEvent=false;
			xform.converttoxform(obj_dataset.Tables[0].Rows[0],"reports",out str_xml);
			// The objecttype in the event XML and the one passed to addevent are the same literal,
			// so the event's source type and its registration agree.
			string str_eventxml = "<Event><source><objectid>"+this.id+"</objectid><objecttype>2102</objecttype><actionid>"+str_actionid+"</actionid><model>"+str_xml+"</model></source></Event>";
			eventms obj_event = null;
			eventms obj_events = new eventms();
			obj_events.db = obj_db;
			obj_events.loggedinuser = obj_user;
			// The event object created here comes back through the out parameter and is only
			// disposed below. db and loggedinuser are copied onto eventms first because addevent
			// runs under them.
			int_ret = obj_events.addevent("21",this.id,"2102",str_actionid,3,"",str_eventxml,out obj_event,out bln_childEvent);
			if(int_ret!=0)
			{
				// Any non-zero status from addevent is replaced, so callers always see 221071 for
				// a failed event and never the underlying code.
				int_ret=221071;
				return int_ret;
			}
			if(obj_event!=null)
				obj_event.Dispose();
			obj_event=null;
			obj_events.Dispose();
			obj_events=null;
			return int_ret;
		}

		/// <summary>
		/// Defines column positions 0 to 31 for the properties below: report_name is 0, the empty
		/// user_lastname literal is 1, created_date is 2, report_id is 3, and so on up to
		/// report_localeid at 31. Because position 1 is the literal '', lastname is always an empty
		/// string once a row exists.
		/// </summary>
		public string selectedcolumns
		{
			get
			{
				return "portal_report_master.report_name,''"+" as user_lastname"+",portal_report_master.created_Date created_date,portal_report_master.report_id,"+
					"portal_report_master.item_id,portal_report_master.report_type,portal_report_master.object_type,portal_report_master.report_url,portal_report_master.user_condition,"+
					"portal_report_master.relationship_id,portal_report_master.report_desc,portal_report_master.report_xml,portal_report_master.report_sql,portal_report_master.rdlc_path,"+
					"portal_report_master.rdlc_version,portal_report_master.rptviewer_ht,portal_report_master.rptviewer_wt,portal_report_master.runrpt_url,portal_report_master.include_id,portal_report_master.page_id,"+
					"portal_report_master.created_by,portal_report_master.chart_sql,portal_report_master.iscustom,portal_report_master.isdefault,"+
					"portal_report_master.default_report_id,portal_report_master.report_mode,portal_report_master.portal_height,portal_report_master.openin,portal_report_master.filter_position,"+
					"portal_report_master.access_type,portal_report_master.tenant_id,portal_report_master.report_localeid";
			}
		}

		/// <summary>
		/// Replaces the held DataSet with the result of a select by report_id, after doubling any
		/// single quote in the id. A null id turns into an empty literal through string
		/// concatenation, so the query matches report_id = ''. It returns GetDataSet's status.
		/// Finding no row is not an error: the call returns that status and ifexists becomes false.
		/// Exceptions are logged and rethrown.
		/// </summary>
		public int load(string str_reportid)
		{
			string str_sql="";
			int int_ret=-1;
			try
			{
				str_sql="select "+this.selectedcolumns+" from "+obj_db.configdb+"portal_report_master portal_report_master "+this.obj_db.nolock+" where portal_report_master.report_id = '"+(str_reportid==null?str_reportid:str_reportid.Replace("'","''"))+"' ";
				int_ret=this.obj_db.GetDataSet(str_sql,out this.obj_dataset);
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
				throw;
			}
			return int_ret;
		}

		/// <summary>
		/// Runs the same query as load but handles errors differently: the exception is written
		/// through obj_db.logerror together with the SQL, it is not rethrown, and the method
		/// returns -1.
		/// </summary>
		internal int loadreport(string str_reportid)
		{
			string str_sql="";
			int int_ret=-1;
			try
			{
				str_sql="select "+this.selectedcolumns+" from "+obj_db.configdb+"portal_report_master portal_report_master "+this.obj_db.nolock+" where portal_report_master.report_id = '"+(str_reportid==null?str_reportid:str_reportid.Replace("'","''"))+"'";
				int_ret=this.obj_db.GetDataSet(str_sql,out this.obj_dataset);
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Application.report.load",str_sql);
			}
			return int_ret;
		}

		/// <summary>
		/// The guard used by every property and most writes. It is true only when a DataSet is held
		/// and its first table has at least one row. An empty result from load makes it false. It
		/// does not re-query, so it stays true after delete.
		/// </summary>
		public bool ifexists
		{
			get
			{
				if(this.obj_dataset!=null)
				{
					if(this.obj_dataset.Tables[0].Rows.Count>0)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Column 0, report_name. Like every string property below, it returns the column's
		/// ToString() when a row exists, which is an empty string for a DB null, and returns null
		/// when no row is loaded.
		/// </summary>
		public string name
		{
			get
			{
				if(this.ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][0].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// Column 1 is the constant '' from selectedcolumns, so with a row loaded this returns "".
		/// </summary>
		public string lastname
		{
			get
			{
				if(this.ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][1].ToString();
				}
				return null;
			}
		}
		
		/// <summary>
		/// Column 2, the created_date value, formatted by the DataRow value's ToString under the
		/// current culture.
		/// </summary>
		public string createddate
		{
			get
			{
				if(this.ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][2].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// Column 3, report_id. Nearly every SQL statement, the event source and the export use
		/// this value. When no row is loaded it is null, and a null id becomes an empty literal
		/// inside the SQL.
		/// </summary>
		public string id
		{
			get
			{
				if(this.ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][3].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// Column 4, item_id. getparameters and karomisql use it as the form or item the report is
		/// built on.
		/// </summary>
		public string objectid
		{
			get
			{
				if(this.ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][4].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// Column 5, read through Convert.ToInt32 of the text. A non-numeric or empty value, such
		/// as a DB null turned into "", throws FormatException. It returns 0 when no row is loaded.
		/// </summary>
		public int reporttype
		{
			get
			{
				if(this.ifexists==true)
				{
					return Convert.ToInt32(this.obj_dataset.Tables[0].Rows[0][5].ToString());
				}
				return 0;
			}
		}

		/// <summary>
		/// Column 6. getparameters and createsql compare it as text with "25", "2001" and "9001".
		/// add_defaultparameters and importconditions put it into SQL as a number or a quoted
		/// value.
		/// </summary>
		public string objecttype
		{
			get
			{
				if(this.ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][6].ToString();
				}
				return null;
			}
		}

		public string reporturl
		{
			get
			{
				if(this.ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][7].ToString();
				}
				return null;
			}
		}

		public string usercondition
		{
			get
			{
				if(this.ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][8].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// Column 9, relationship_id. When it is non-empty, getparameters loads a relation to widen
		/// the set of form versions it searches.
		/// </summary>
		public string relid
		{
			get
			{
				if(this.ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][9].ToString();
				}
				return null;
			}
		}

		public string description
		{
			get
			{
				if(this.ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][10].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// Column 11, the stored report definition XML. updatexml parses it, so it must be
		/// well-formed before edit is called.
		/// </summary>
		public string reportxml
		{
			get
			{
				if(this.ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][11].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// Column 12, report_sql, which createsql rewrites.
		/// </summary>
		public string reportsql
		{
			get
			{
				if(this.ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][12].ToString();
				}
				return null;
			}
		}
		
		public string rdlcpath
		{
			get
			{
				if(this.ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][13].ToString();
				}
				return null;
			}
		}

		public string rdlcversion
		{
			get
			{
				if(this.ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][14].ToString();
				}
				return null;
			}
		}

		public string rptviewerheight
		{
			get
			{
				if(this.ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][15].ToString();
				}
				return null;
			}
		}

		public string rptviewerwidth
		{
			get
			{
				if(this.ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][16].ToString();
				}
				return null;
			}
		}

		public string runreporturl
		{
			get
			{
				if(this.ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][17].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// Column 18, include_id. It is put into SQL unquoted in add_defaultparameters and
		/// importconditions, and createsql converts it with Convert.ToInt32, so it must hold an
		/// integer.
		/// </summary>
		public string includeid
		{
			get
			{
				if(this.ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][18].ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// Column 19, page_id, which edit writes as a quoted number.
		/// </summary>
		public string pageid
		{
			get
			{
				if(this.ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][19].ToString();
				}
				return null;
			}
		}
		public string createdby
		{
			get
			{
				if(this.ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][20].ToString();
				}
				return null;
			}
		}
		public string chartsql
		{
			get
			{
				if(this.ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][21].ToString();
				}
				return null;
			}
		}
		/// <summary>
		/// Column 22. It uses the same Convert.ToInt32 rule as reporttype: empty or non-numeric
		/// text throws, and no row gives 0.
		/// </summary>
		public int iscustom
		{
			get
			{
				if(this.ifexists==true)
				{
					return Convert.ToInt32(this.obj_dataset.Tables[0].Rows[0][22].ToString());
				}
				return 0;
			}
		}
		/// <summary>
		/// Column 23. Same conversion rule: no row gives 0, and an unparsable value throws.
		/// </summary>
		public int isdefault
		{
			get
			{
				if(this.ifexists==true)
				{
					return Convert.ToInt32(this.obj_dataset.Tables[0].Rows[0][23].ToString());
				}
				return 0;
			}
		}
		public string defaultreportid
		{
			get
			{
				if(this.ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][24].ToString();
				}
				return null;
			}
		}
		/// <summary>
		/// Column 25. Converted the same way as reporttype, so a DB null throws FormatException.
		/// </summary>
		public int reportmode
		{
			get
			{
				if(this.ifexists==true)
				{
					return Convert.ToInt32(this.obj_dataset.Tables[0].Rows[0][25].ToString());
				}
				return 0;
			}
		}
		/// <summary>
		/// Column 26, portal_height, which updateportalheight and fill_reportproperty write.
		/// Converted with Convert.ToInt32, and it returns 0 without a row.
		/// </summary>
		public int portalwebpartheight
		{
			get
			{
				if(this.ifexists==true)
				{
					return Convert.ToInt32(this.obj_dataset.Tables[0].Rows[0][26].ToString());
				}
				return 0;
			}
		}
		/// <summary>
		/// Column 27. When no row exists it returns 1, which is also the value edit falls back to
		/// for an open-in value it does not accept.
		/// </summary>
		public int openreportin
		{
			get
			{
				if(this.ifexists==true)
				{
					return Convert.ToInt32(this.obj_dataset.Tables[0].Rows[0][27].ToString());
				}
				return 1;
			}
		}
		/// <summary>
		/// Returns 1 only when no row is loaded. When a row exists, a failed TryParse still writes
		/// 0 to the out variable, so an empty or non-numeric column gives 0, not 1. For example, ""
		/// gives 0 and "2" gives 2.
		/// </summary>
		public int filterpositionin
		{
			get
			{
				int succReturnValue = 1;
				if (this.ifexists == true)
				{
					int.TryParse(this.obj_dataset.Tables[0].Rows[0][28].ToString(), out succReturnValue);
					return succReturnValue;
				}
				return 1;
			}
		}
		/// <summary>
		/// Returns 0 when no row is loaded and when the column does not parse. For example, ""
		/// gives 0 and "3" gives 3.
		/// </summary>
		public int accesstype
		{
			get
			{
				int succReturnValue = 0;
				if(this.ifexists==true)
				{
					if(!int.TryParse(this.obj_dataset.Tables[0].Rows[0][29].ToString(), out succReturnValue))
					{
						succReturnValue = 0;
					}
				}
				return succReturnValue;
			}
		}
		public string tenantid
		{
			get
			{
				if(this.ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][30].ToString();
				}
				return null;
			}
		}
		public string reportlocaleid
		{
			get
			{
				if(this.ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][31].ToString();
				}
				return null;
			}
		}


		/// <summary>
		/// Asks usermodules.securitysql for the rights query of the logged-in user, limited to this
		/// report's rights rows, and runs it. It is true when the query returns at least one row.
		/// loggedinuser must be set, because user_kid is read from it, and the query runs again on
		/// every read of the property.
		/// </summary>
		public bool hasaccess
		{
			get
			{
				bool bln_access=false;
				string str_securitysql="";
				usermodules obj_usermodules=new usermodules();
				obj_usermodules.loggedinuser=this.obj_user;
				obj_usermodules.db=this.obj_db;
				obj_usermodules.securitysql(obj_user.user_kid,"portal_report_rights","report_id",obj_db.datadb,"user_group_id","user_type","portal_report_rights.report_id='"+this.id+"'",out str_securitysql);
				obj_usermodules.Dispose();
				DataSet obj_tempds = null;
				this.obj_db.GetDataSet(str_securitysql,out obj_tempds);
				if(obj_tempds!=null)
				{
					if(obj_tempds.Tables[0].Rows.Count>0)
						bln_access = true;
					obj_tempds.Dispose();
				}
				obj_tempds=null;
				return bln_access;
			}
		}
		#region delete
		/// <summary>
		/// Returns 907 when no row is loaded. Otherwise it deletes the report from seven tables in
		/// this order: master, parameter, rights (in datadb), condition, orderby, link data with
		/// object type 2102, and layout. Each step runs only if the one before returned 0. The
		/// first non-zero status is returned and the later tables are left alone. After every step
		/// succeeds, it raises the delete event and returns the event's status.
		/// </summary>
		public int delete()
		{
			string str_sql="";
			int int_ret=-1;
			try
			{
				if(this.ifexists==false)
				{
					return 907;
				}
				// The master row is removed first, but id still works for the later statements
				// because it is read from the held DataSet, which this method never reloads.
				str_sql="delete from "+obj_db.configdb+"portal_report_master "+obj_db.rowlock+"  where report_id ='"+this.id+"'";
				int_ret = this.obj_db.Execute(str_sql);
				if(int_ret==0)
				{
					str_sql="delete from "+obj_db.configdb+"portal_report_parameter "+obj_db.rowlock+"  where report_id ='"+this.id+"'";
					int_ret = this.obj_db.Execute(str_sql);
				}
				if(int_ret==0)
				{
					str_sql="delete from "+obj_db.datadb+"portal_report_rights  "+obj_db.rowlock+"  where report_id ='"+this.id+"'";
					int_ret = this.obj_db.Execute(str_sql);
				}
				if(int_ret==0)
				{
					str_sql="delete from "+obj_db.configdb+"portal_report_condition  "+obj_db.rowlock+"  where report_id ='"+this.id+"'";
					int_ret = this.obj_db.Execute(str_sql);
				}
				if(int_ret==0)
				{
					str_sql="delete from "+obj_db.configdb+"portal_report_orderby  "+obj_db.rowlock+"  where report_id ='"+this.id+"'";
					int_ret = this.obj_db.Execute(str_sql);
				}
				if(int_ret==0)
				{
					str_sql="delete from "+obj_db.configdb+"appl_link_data  "+obj_db.rowlock+"  where object_type='2102' and link_data ='"+this.id+"'";
					int_ret = this.obj_db.Execute(str_sql);
				}
				if(int_ret==0)
				{
					str_sql="delete from "+obj_db.configdb+"portal_layout "+obj_db.rowlock+" where robject_id='"+this.id+"' and robject_type='2102'";
					int_ret = this.obj_db.Execute(str_sql);
				}
				if(int_ret!=0)
				{
					return int_ret;
				}
				int_ret = this.raisevent("21E0031");
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
				throw;
			}
			return int_ret;
		}
		#endregion
		/// <summary>
		/// Builds the starting report definition: a ReportHeader filled from the arguments and an
		/// empty ReportData skeleton. Single quotes are doubled before XML encoding, so a name such
		/// as O'Neil is stored as O''Neil inside the XML. Object id and relationship id are put in
		/// as given. Every other string argument must be non-null, because Replace is called on it.
		/// </summary>
		public string initialxml(string str_rptname,string str_reportid,string str_rptdesc,string str_objectid,string str_objecttype,string str_relid,int int_rpttype,string str_customurl,string str_runrpturl)
		{
			// Style is "4" only for type 2. Type 0 and every other type get "2". For example, type
			// 1 gives "2".
			string str_style="2";
			if(int_rpttype==0)
			{
				str_style="2";
			}
			if(int_rpttype==2)
			{
				str_style="4";
			}

			return "<Report name = \""+glbfunctions.encodexml(str_rptname.Replace("'","''"))+"\" id = \""+glbfunctions.encodexml(str_reportid.Replace("'","''"))+"\"><ReportHeader><Description>"+glbfunctions.encodexml(str_rptdesc.Replace("'","''"))+
				"</Description><ObjectId>"+str_objectid+"</ObjectId><ObjectType>"+glbfunctions.encodexml(str_objecttype.Replace("'","''"))+
				"</ObjectType><RelationshipId>"+str_relid+"</RelationshipId><Type id = \""+int_rpttype+"\"><CustomURL>"+glbfunctions.encodexml(str_customurl.Replace("'","''"))+
				"</CustomURL><Runreporturl>"+glbfunctions.encodexml(str_runrpturl.Replace("'","''"))+
				"</Runreporturl></Type></ReportHeader><ReportData><Reporttype><Style>"+str_style+"</Style></Reporttype><Aggregates/><Groupings/><Charts/><SelectCriteria/><Matrix/><Columns/></ReportData></Report>";
		}
		
		/// <summary>
		/// Produces only the ReportHeader element with the same encoding rules as initialxml.
		/// updatexml loads this fragment as its own document to replace the stored header.
		/// </summary>
		private string geteditxml(string str_rptdesc,string str_objectid,string str_objecttype,string str_relid,int int_rpttype,string str_customurl,string str_runrpturl)
		{
			return "<ReportHeader><Description>"+glbfunctions.encodexml(str_rptdesc.Replace("'","''"))+"</Description><ObjectId>"+str_objectid+"</ObjectId><ObjectType>"+glbfunctions.encodexml(str_objecttype.Replace("'","''"))+
				"</ObjectType><RelationshipId>"+str_relid+"</RelationshipId><Type id = \""+int_rpttype+"\"><CustomURL>"+glbfunctions.encodexml(str_customurl.Replace("'","''"))+
				"</CustomURL><Runreporturl>"+glbfunctions.encodexml(str_runrpturl.Replace("'","''"))+
				"</Runreporturl></Type></ReportHeader>";
		}


		/// <summary>
		/// Parses the stored reportxml, adjusts the Style node, replaces every ReportHeader with a
		/// fresh one from geteditxml, and returns the whole document as text. The Style element
		/// must exist, because SelectSingleNode returns null and the following InnerText access
		/// would throw. Malformed stored XML makes LoadXml throw, which edit logs and rethrows.
		/// </summary>
		private string updatexml(string str_rptname,string str_rptdesc,string str_objectid,string str_objecttype,string str_relid,int int_rpttype,string str_customurl,string str_runrpturl)
		{
			string str_reportxml		="";
			string str_rpttype			="";
			XmlDocument obj_xmldocs = new XmlDocument();
			XmlDocument obj_xmltempdoc=new XmlDocument();
			obj_xmldocs.LoadXml(this.reportxml);
			if(obj_xmldocs.HasChildNodes)
			{
				str_rpttype=obj_xmldocs.SelectSingleNode("//Report/ReportData/Reporttype/Style").InnerText.ToString();
				// An empty Style is filled from the type: 0 gives "2" and 2 gives "4". Any other
				// type leaves it empty.
				if(str_rpttype=="" || str_rpttype==null)
				{
					if(int_rpttype==0)
					{
						obj_xmldocs.SelectSingleNode("//Report/ReportData/Reporttype/Style").InnerText="2";
					}
					else if(int_rpttype==2)
					{
						obj_xmldocs.SelectSingleNode("//Report/ReportData/Reporttype/Style").InnerText="4";
					}
				}
				else if(str_rpttype!="" && int_rpttype==2)
				{
					obj_xmldocs.SelectSingleNode("//Report/ReportData/Reporttype/Style").InnerText="4";
				}

				obj_xmltempdoc.LoadXml(geteditxml(str_rptdesc,str_objectid,str_objecttype,str_relid,int_rpttype,str_customurl,str_runrpturl));
				// Removing the existing headers before appending keeps the document at one
				// ReportHeader. The new header is appended after ReportData, so the element order
				// differs from what initialxml produces.
				foreach(XmlNode obj_report in obj_xmldocs.SelectNodes("//Report/ReportHeader"))
				{
					obj_report.ParentNode.RemoveChild(obj_report);				
				}

				XmlNode obj_xmlnode,obj_parentnode;
				obj_parentnode = obj_xmldocs.SelectNodes("//Report").Item(0);
				xmlutil.getattribute(null,obj_parentnode,"name",out str_rptname);
				// ImportNode with deep copy is required, because a node owned by another
				// XmlDocument cannot be appended directly.
				obj_xmlnode = obj_xmldocs.ImportNode(obj_xmltempdoc.DocumentElement,true);
				if(obj_xmlnode!=null)
					obj_parentnode.AppendChild(obj_xmlnode);

				str_reportxml=obj_xmldocs.InnerXml;
			}
			obj_xmldocs=null;
			obj_xmltempdoc=null;
			if(str_reportxml=="" || str_reportxml==null)
			{
				str_reportxml=this.initialxml(str_rptname,this.id,str_rptdesc,str_objectid,str_objecttype,str_relid,int_rpttype,str_customurl,str_runrpturl);
			}
			return str_reportxml;
		}
		#region edit
		/// <summary>
		/// Updates the report's master row and then raises the edit event. It returns 907 when no
		/// row is loaded, then, in order, 904, 903, 910 and 909 when ValidateParameter rejects the
		/// description, name, custom URL or relationship id. Otherwise it returns the update's
		/// status, or the event's status when the update succeeds. Exceptions are logged and
		/// rethrown. Apart from the object id, every string argument must be non-null, because
		/// Replace is called on each one.
		/// </summary>
		public int edit(string str_objectid,string str_rptname,int int_rpttype,string str_relid,string str_rptdesc,string str_customurl,string str_objecttype,string str_runrpturl,int int_pageid,int int_includeid,int int_openin,int int_filterpostion,int int_usercondition,int int_accesstype)
		{
			int int_ret=-1;
			string str_ret;
			string str_sql="";
			string str_xml="";
			
			try
			{
				if(this.ifexists==false)
				{
					return 907;
				}
				if(glbfunctions.ValidateParameter(str_rptdesc, true, false, false, 250) == false)
				{
					return 904;
				}
				if(glbfunctions.ValidateParameter(str_rptname, true, true, false, 50) == false)
					return 903;
				if(glbfunctions.ValidateParameter(str_customurl, true, false, true, 300) == false)
					return 910;
				if(glbfunctions.ValidateParameter(str_relid, true, false, true, 30) == false)
					return 909;

				// Only open-in values 1, 3 and 4 are kept. Any other value, such as 0 or 2, is
				// stored as 1.
				switch(int_openin)
				{
					case 1:
						break;
					case 3:
						break;
					case 4	:
						break;
					default:
						int_openin=1;
						break;
				}
				// The stored XML is rebuilt before the update so that report_xml and the header
				// columns written in the same statement describe the same values.
				str_xml = updatexml(str_rptname, str_rptdesc, str_objectid, str_objecttype, str_relid, int_rpttype, str_customurl, str_runrpturl);
				str_sql = "select count(report_name) from "+obj_db.configdb+"portal_report_master  "+this.obj_db.nolock+" where report_name = '"+str_rptname.Replace("'","''")+"' and report_id != '"+this.id+"' ";
				int_ret=this.obj_db.GetSingleValue(str_sql,0,out str_ret);
				// A null object id becomes an empty literal. The integer arguments are written
				// partly as quoted values and partly as bare numbers, as each column expects.
				str_sql = "update "+obj_db.configdb+"portal_report_master  "+obj_db.rowlock+" set report_name = N'"+str_rptname.Replace("'","''")+"', report_desc = N'"+str_rptdesc.Replace("'","''")+
					"',item_id = '"+(str_objectid==null?str_objectid:str_objectid.Replace("'","''"))+"',relationship_id = '"+str_relid.Replace("'","''")+"',report_type = "+int_rpttype+",report_xml = '"+str_xml.Replace("'","''")+"',report_url = '"+str_customurl.Replace("'","''")+"',runrpt_url = N'"+str_runrpturl.Replace("'","''")+
					"',include_id = '"+int_includeid+"',user_condition='"+int_usercondition+"',page_id='"+int_pageid+"',openin="+int_openin+",filter_position="+int_filterpostion+",access_type="+int_accesstype+
					" where report_id = '"+this.id+"' ";
				int_ret = this.obj_db.Execute(str_sql);
				if(int_ret!=0)
				{
					return int_ret;
				}
				// The event is raised only after the update returned 0. Its status becomes the
				// method's result.
				int_ret = this.raisevent("21E0029");
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
				throw;
			}
			return int_ret;
		}
		#endregion

		/// <summary>
		/// Stores the given XML in report_xml with only its quotes doubled. It does not check
		/// ifexists, so with no row loaded id is null and the update targets report_id = ''. It
		/// returns Execute's status. Exceptions are logged and rethrown.
		/// </summary>
		public int update_reportxml(string str_xml)
		{
			string str_sql="";
			int int_ret=-1;
			try
			{
				XmlDocument obj_xmldoc=new XmlDocument();					

				foreach (XmlNode obj_report in obj_xmldoc.SelectNodes("//Report/ReportData"))
				{
					obj_report.ParentNode.RemoveChild(obj_report);				
				}
				str_sql = "update "+obj_db.configdb+"portal_report_master  "+obj_db.rowlock+"  set report_xml = '"+str_xml.Replace("'","''")+"' where report_id = '"+this.id+"' ";
				int_ret = this.obj_db.Execute(str_sql);
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
				throw;
			}
			return int_ret;
		}
		/// <summary>
		/// Writes portal_height for this report. Unlike most writes here, it logs an exception
		/// through obj_db.logerror with the SQL, does not rethrow, and returns -1.
		/// </summary>
		public int updateportalheight(int int_portalheight)
		{
			string str_sql = string.Empty;
			int int_ret = -1;
			try
			{
				str_sql = "update "+obj_db.configdb+"portal_report_master "+obj_db.rowlock+" set portal_height = "+int_portalheight+" where report_id = '"+this.id+"'";
				int_ret = this.obj_db.Execute(str_sql);
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Application.report.updateportalheight",str_sql);
			}
			return int_ret;
		}
		/// <summary>
		/// Returns 907 when no row is loaded. Otherwise it stores the path with its quotes doubled
		/// and returns Execute's status.
		/// </summary>
		public int update_rdlcpath(string str_rdlcpath)
		{
			string str_sql="";
			int int_ret=-1;
			try
			{
				if(this.ifexists==false)
				{
					return 907;
				}
				str_sql = "update "+obj_db.configdb+"portal_report_master  "+obj_db.rowlock+" set rdlc_path = '"+str_rdlcpath.Replace("'","''")+"' where report_id = '"+this.id+"' ";
				int_ret = this.obj_db.Execute(str_sql);
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
				throw;
			}
			return int_ret;
		}

		/// <summary>
		/// Counts this report's rights rows in datadb and deletes them only when the count query
		/// returned 0 and the count is non-zero. The count covers every tenant, but the delete is
		/// limited to obj_db.tenantid, so rights rows of other tenants stay. If no rows exist it
		/// returns the count query's status, and if no report row is loaded it returns -1.
		/// </summary>
		public int deletereportrights()
		{
			string str_sql="";
			string str_ret="";
			int int_ret=-1;
			if(this.ifexists==true)
			{
				str_sql = "Select Count(*) from " + obj_db.datadb+ "portal_report_rights  " +obj_db.nolock+" where report_id ='"+this.id+"'";
				int_ret=this.obj_db.GetSingleValue(str_sql,0,out str_ret);
				if(Convert.ToInt32(int_ret)==0 && Convert.ToInt32(str_ret)!=0)
				{
					str_sql="Delete from "+obj_db.datadb+"portal_report_rights  "+obj_db.rowlock+" where report_id ='"+this.id+"' and tenant_id='"+this.obj_db.tenantid+"'";
					int_ret = this.obj_db.Execute(str_sql);
					return int_ret;
				}
			}
			return int_ret;
		}

		/// <summary>
		/// Runs a complete insert statement built by the caller, such as addrights or addeveryone,
		/// and returns its status. Exceptions are logged and rethrown.
		/// </summary>
		public int addreportrights(string str_sqlinsert)
		{
			int int_ret = -1;
			try
			{
				int_ret=this.obj_db.Execute(str_sqlinsert);
				if(int_ret!=0)
				{
					return int_ret;
				}
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
				throw;
			}
			return int_ret;
		}

		/// <summary>
		/// Returns 907 when no row is loaded. Otherwise it removes every parameter row of this
		/// report and returns Execute's status.
		/// </summary>
		public int delete_rpt_parameter()
		{
			string str_sql="";
			int int_ret=-1;
			try
			{
				if(this.ifexists==false)
				{
					return 907;
				}
				str_sql="delete from "+this.obj_db.configdb+"portal_report_parameter   "+this.obj_db.rowlock+" where report_id = '"+this.id+"'";
				int_ret = this.obj_db.Execute(str_sql);
				if(int_ret!=0)
				{
					return int_ret;
				}
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
				throw;
			}
			return int_ret;
		}

		/// <summary>
		/// Returns 907 when no row is loaded. Otherwise it removes every condition row of this
		/// report, including defaults and standard filters.
		/// </summary>
		public int delete_rpt_condition()
		{
			string str_sql="";
			int int_ret=-1;
			try
			{
				if(this.ifexists==false)
				{
					return 907;
				}
				str_sql="delete from "+this.obj_db.configdb+"portal_report_condition "+this.obj_db.rowlock+" where report_id = '"+this.id+"'";
				int_ret = this.obj_db.Execute(str_sql);
				if(int_ret!=0)
				{
					return int_ret;
				}
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
				throw;
			}
			return int_ret;
		}

		/// <summary>
		/// Adds a parameter row only when the count query returns "0" for this report and parameter
		/// id. When the parameter already exists, nothing is written and -1 is returned, so a
		/// duplicate looks like a failure to callers. Returns 907 when no row is loaded.
		/// </summary>
		public int fill_parameter(string str_paramid,int int_orderid,int int_isdefault,decimal int_colwidth,string str_dispvalue,int int_paramdtype)
		{
			string str_sql = "";
			string str_ret="0";
			int int_ret = -1;
			try
			{
				if(this.ifexists==false)
				{
					return 907;
				}
				str_sql = "select count(parameter_id) from "+obj_db.configdb+"portal_report_parameter "+obj_db.nolock+" where report_id = '"+id.Replace("'","''")+"' and parameter_id= '"+str_paramid.Replace("'","''")+"'";
				// The count query's own status is not checked. Only the returned text decides
				// whether the insert runs.
				this.obj_db.GetSingleValue(str_sql,0,out str_ret);
				if(str_ret=="0")
				{
					str_sql = " insert into "+this.obj_db.configdb+"portal_report_parameter  " +obj_db.rowlock+" (parameter_id,orderid,isdefault,report_id,col_width,display_value,param_datatype)  values (N'"+str_paramid.Replace("'","''")+"',"+int_orderid+","
						+int_isdefault+",'"+id+"',"+int_colwidth+",N'"+str_dispvalue.Replace("'","''")+"','"+int_paramdtype+"')";
					int_ret = this.obj_db.Execute(str_sql);
				}			
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
				throw;
			}
			return int_ret;
		}

		public int order_parameter(string str_paramid,int int_orderid)
		{
			string str_sql="";
			int int_ret = -1;
			try
			{
				if(this.ifexists==false)
				{
					return 907;
				}
				str_sql = "update "+obj_db.configdb+"portal_report_parameter "+obj_db.rowlock+" set orderid = '"+int_orderid+"' where report_id = '"+this.id+"' and parameter_id = '"+str_paramid.Replace("'","''")+"'";
				int_ret = this.obj_db.Execute(str_sql);
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
				throw;
			}
			return int_ret;
		}

		/// <summary>
		/// Inserts one condition row after the 907 check and the 903 parameter-id validation. The
		/// arguments map to these columns: operator to condition_type, variable to condition_text,
		/// and-or to condition_extend, custom condition to cond_exttype, and configure to
		/// searchable. A null string becomes an empty literal, so a null and-or is stored as N''.
		/// </summary>
		public int fill_condition(string str_parameterid,string str_cond_operator,string str_cond_variable,string str_andor,int int_order,string str_customcondtion,int int_isdefault,string str_condsql,int int_condtype,int int_configure)
		{
			string str_sql="";
			int int_ret=-1;
			try
			{
				if(this.ifexists==false)
				{
					return 907;
				}
				if(glbfunctions.ValidateParameter(str_parameterid, true, true, true, 250) == false)
				{
					return 903;
				}
				str_sql = "Insert into "+this.obj_db.configdb+"portal_report_condition "+this.obj_db.rowlock+" (report_id,parameter_id,condition_type,condition_text,condition_extend,condition_order,cond_exttype,"+
					"isdefault,cond_sql,cond_type,searchable) Values ('"+this.id.Replace("'","''")+"',N'"+(str_parameterid==null?str_parameterid:str_parameterid.Replace("'","''"))+"',N'"+
					(str_cond_operator==null?str_cond_operator:str_cond_operator.Replace("'","''"))+"',N'"+(str_cond_variable==null?str_cond_variable:str_cond_variable.Replace("'","''"))+"',"+
					"N'"+(str_andor==null?str_andor:str_andor.Replace("'","''"))+"',"+int_order+",N'"+(str_customcondtion==null?str_customcondtion:str_customcondtion.Replace("'","''"))+"',"+
					int_isdefault+",N'"+(str_condsql==null?str_condsql:str_condsql.Replace("'","''"))+"',"+int_condtype+","+int_configure+")" ;
				int_ret=this.obj_db.Execute(str_sql);
				if(int_ret!=0)
				{
					return int_ret;
				}

			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
				throw;
			}
			return int_ret;
		}

		/// <summary>
		/// Inserts a standard filter. condition_type is fixed to 'eq', the condition-type argument
		/// goes into condition_text, isdefault is 0 and condition_order is -1. When the parameter
		/// id is empty or null, nothing is inserted and -1 is returned. The condition-type argument
		/// must be non-null.
		/// </summary>
		public int fill_stdfilter(string str_paramid,string str_conditiontype,string str_fromdate,string str_todate,int int_condtype,int int_searchable)
		{
			string str_sql="";
			int int_ret=-1;
			try
			{
				if(this.ifexists==false)
				{
					return 907;
				}
				if(str_paramid!="" && str_paramid!=null)
				{
					str_sql="insert into "+this.obj_db.configdb+"portal_report_condition  "+this.obj_db.rowlock+" (report_id,parameter_id,condition_type,condition_text,isdefault,cond_type,from_date,to_date,condition_order,searchable)  values ('"+
						this.id+"',N'"+str_paramid.Replace("'","''")+"',N'eq',N'"+str_conditiontype.Replace("'","''")+"',0,"+int_condtype+"";
					// An empty date becomes SQL null. A null date skips that test and is written
					// as an empty quoted literal. For example, "" gives null and null gives ''.
					if(str_fromdate=="")
						str_sql=str_sql+",null";
					else
						str_sql=str_sql+",'"+(str_fromdate==null?str_fromdate:str_fromdate.Replace("'","''"))+"'";
					if(str_todate=="")
						str_sql=str_sql+",null";
					else
						str_sql=str_sql+",'"+(str_todate==null?str_todate:str_todate.Replace("'","''"))+"'";
					str_sql=str_sql+",-1,"+int_searchable+")  ";
					int_ret = this.obj_db.Execute(str_sql);
				}
				
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
				throw;
			}
			return int_ret;
		}

		/// <summary>
		/// Writes the viewer size and the portal height in one update. Returns 907 when no row is
		/// loaded.
		/// </summary>
		public int fill_reportproperty(string str_viewerheight,string str_viewerwidth,int int_portalheight)
		{
			string str_sql="";
			int int_ret=-1;
			int vwrheight=10;
			int vwrwidth=10;
			try
			{
				if(this.ifexists==false)
				{
					return 907;
				}
				// The height is parsed after doubling its quotes, and any text that does not parse
				// falls back to 10. For example, "450" gives 450, while "abc" or "4'5" gives 10.
				if(!int.TryParse(str_viewerheight.Replace("'","''"),out vwrheight))
				{
					vwrheight = 10;
				}
				if(!int.TryParse(str_viewerwidth.Replace("'","''"),out vwrwidth))
				{
					vwrwidth = 10;
				}				
				str_sql = "update "+this.obj_db.configdb+"portal_report_master  "+this.obj_db.rowlock+" set rptviewer_ht = '"+vwrheight+"' , rptviewer_wt = '"+str_viewerwidth.Replace("'","''")+"', portal_height = "+int_portalheight+" where report_id = '"+this.id+"'";
				int_ret = this.obj_db.Execute(str_sql);
				
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
				throw;
			}
			return int_ret;
		}

		/// <summary>
		/// Copies every parameter listed in portal_sys_incl_param for this report's object type and
		/// include id, with orderid 0 and isdefault 1. It skips ids the report already has, so a
		/// second call adds nothing new. It returns 205, not 907, when no row is loaded. objecttype
		/// and includeid are inserted unquoted and must be numeric.
		/// </summary>
		public int add_defaultparameters()
		{
			string str_sql="";
			int int_ret=-1;
			if(this.ifexists==false)
			{
				return 205;
			}
			str_sql = "insert into "+this.obj_db.configdb+"portal_report_parameter  "+this.obj_db.rowlock+" (parameter_id,orderid,isdefault,"+
				"report_id)select parameter_id,0,1,N'"+id+"' from "+this.obj_db.defaultdb+"portal_sys_incl_param  where object_type="+
				this.objecttype+" and  include_id="+this.includeid+" and  parameter_id not in (select parameter_id from "+this.obj_db.configdb+
				"portal_report_parameter  where  report_id='"+id+"')";
			int_ret=this.obj_db.Execute(str_sql);
			return int_ret;
		}

		/// <summary>
		/// Returns the report's parameters as nine columns in a fixed order: id, display name,
		/// display type, parameter type, orderid, isdefault, col_width, query name and element id.
		/// createparameters reads them by these positions. For object type "25" only the report's
		/// own rows are read, with constants filling the missing columns. Other types combine
		/// system parameters for the object type with non-repeating form parameters of the item and
		/// of any form versions gathered below.
		/// </summary>
		public int getparameters(out DataSet obj_parameters)
		{
			string strSql;
			string str_objectid = "";
			if(this.objecttype=="25")
			{
				strSql="select distinct portal_report_parameter.parameter_id,portal_report_parameter.display_value,"+
					"portal_report_parameter.param_datatype,0,portal_report_parameter.orderid,0 as isdefault,portal_report_parameter.col_width,'',portal_report_parameter.parameter_id from "+
					this.obj_db.configdb+"portal_report_parameter portal_report_parameter "+this.obj_db.nolock+" where report_id='"+this.id+"' order by orderid";
			}
			else
			{
				// With a relationship id, the relation's child objects for this item are put into
				// an IN list. When getchildobjects returns an empty string, no extra clause is
				// added.
				if(this.relid!=null && this.relid!="")
				{
					relation obj_relation = new relation();
					obj_relation.db=this.obj_db;
					obj_relation.loggedinuser=this.obj_user;
					obj_relation.load(this.relid);
					obj_relation.getchildobjects(this.objectid,this.objecttype,out str_objectid);
					obj_relation.Dispose();
					if(str_objectid!="")
						str_objectid = " or form_parameter.form_version_id in ("+str_objectid+") ";
				}
				// Object types "2001" and "9001" add a subquery that widens the set of form
				// versions, the first through content-type items and the second through workflow
				// process forms. Other types add nothing here.
				if(this.objecttype=="2001")
				{
					str_objectid = str_objectid + " or form_parameter.form_version_id in (select item_id from "+this.obj_db.configdb+"kb_rep_contenttype kb_rep_contenttype inner join "+
						this.obj_db.configdb+"kb_contenttype_items  kb_contenttype_items  on kb_rep_contenttype.object_id='"+this.objectid+
						"' and kb_rep_contenttype.object_typeid='2001' and kb_rep_contenttype.content_typeid= kb_contenttype_items.content_typeid)";
				}
				else if(this.objecttype=="9001")
				{
					str_objectid = str_objectid + " or form_parameter.form_version_id in (select form_version_id from "+this.obj_db.configdb+"wf_definition_process wf_definition_process "+this.obj_db.nolock+" inner join "+
						this.obj_db.configdb+"wf_definition_form wf_definition_form "+this.obj_db.nolock+" on wf_definition_process.definition_id='"+this.objectid+
						"' and wf_definition_process.process_id=wf_definition_form.process_id)";
				}
				strSql="select distinct portal_sys_parameters.parameter_id,portal_sys_parameters.display_name,isdisplay "+this.obj_db.dbalias+" display_type,portal_sys_parameters.param_type,"+
					"portal_report_parameter.orderid,portal_report_parameter.isdefault,portal_report_parameter.col_width"
					+",portal_sys_parameters.query_name,portal_sys_parameters.element_id from "+this.obj_db.configdb+"portal_report_parameter "+this.obj_db.dbalias+" "+
					"portal_report_parameter "+this.obj_db.nolock+" ,"+obj_db.configdb+"portal_report_master "+this.obj_db.dbalias+" portal_report_master "+this.obj_db.nolock+
					" ,"+this.obj_db.defaultdb+"portal_sys_parameters "+this.obj_db.dbalias+" portal_sys_parameters "+this.obj_db.nolock+
					" where  portal_report_master.report_id='"+this.id+"' and portal_report_master.report_id=portal_report_parameter.report_id and   "+
					"portal_sys_parameters.object_type="+this.objecttype+" and portal_report_parameter.parameter_id=portal_sys_parameters.parameter_id "+
					"union all select distinct form_parameter.parameter_id,form_parameter.display_name,form_parameter.parameter_datatype "+this.obj_db.dbalias+" display_type,0 "+this.obj_db.dbalias+" param_type,"+
					"portal_report_parameter.orderid,"+
					"portal_report_parameter.isdefault,portal_report_parameter.col_width,N'' "+this.obj_db.dbalias+" query_name"
					+",form_parameter.element_id from "+this.obj_db.configdb+"portal_report_parameter "+this.obj_db.dbalias+" "+
					"portal_report_parameter "+this.obj_db.nolock+" inner join "+obj_db.configdb+"portal_report_master "+this.obj_db.dbalias+" portal_report_master "+this.obj_db.nolock+
					" on   portal_report_master.report_id='"+this.id+"' and portal_report_master.report_id=portal_report_parameter.report_id   inner join "+
					this.obj_db.configdb+"form_parameter "+this.obj_db.dbalias+" form_parameter "+this.obj_db.nolock+
					" on (form_parameter.form_version_id='"+this.objectid+"' "+str_objectid+") and portal_report_parameter.parameter_id=form_parameter.parameter_id and "+
					"form_parameter.isrepeat=0 "+
					" order by orderid,portal_sys_parameters.parameter_id ";
			}
			// Returns GetDataSet's status. obj_parameters is whatever GetDataSet sets, so callers
			// must also check it for null.
			return this.obj_db.GetDataSet(strSql,out obj_parameters);
		}

		/// <summary>
		/// Copies the template conditions from portal_sys_user_condtable for this object type,
		/// include id and user condition into the report. It returns the count query's status on
		/// failure, otherwise the status of the last insert. Exceptions are logged and not
		/// rethrown.
		/// </summary>
		private int importconditions()
		{
			string str_usercond="";
			string str_rowcount;
			DataSet obj_tempds=null;
			DataRow obj_tempdr;
			int int_ret=-1;
			try
			{
				int_ret = this.obj_db.GetSingleValue("select count(*) from "+this.obj_db.configdb+"portal_report_condition portal_report_condition "+this.obj_db.nolock+" where report_id='"+id.ToString()+"'",0,out str_rowcount);
				if(int_ret!=0)
				{
					return int_ret;
				}
				// When the report already has conditions, each template row is added separately
				// with condition_extend "AND" and condition_order one above the current maximum. A
				// template row is skipped if the report already has a default condition for that
				// parameter. For example, with a maximum order of 3, two new template rows get 4
				// and 5, because the maximum is read again for each insert.
				if(Convert.ToInt32(str_rowcount)>0)
				{
					int_ret = this.obj_db.GetDataSet("select parameter_id,condition_type,condition_text,condition_extend,cond_exttype,cond_sql,cond_type from "+this.obj_db.defaultdb+"portal_sys_user_condtable "+this.obj_db.nolock+" where object_type='"+
						this.objecttype+"' and include_id="+this.includeid+" and condition_id="+this.usercondition+" order by condition_order",out obj_tempds);

					if(obj_tempds!=null)
					{
						for(int int_cnt=0;int_cnt < obj_tempds.Tables[0].Rows.Count;int_cnt++)
						{
							if(str_usercond=="" || str_usercond==null)
							{
								str_usercond="AND";
							}
							obj_tempdr=obj_tempds.Tables[0].Rows[int_cnt];
							// The INSERT ... SELECT groups by report_id, so it yields at most one
							// row, and none when the NOT EXISTS finds an existing default
							// condition for the parameter.
							int_ret = this.obj_db.Execute("insert into "+this.obj_db.configdb+"portal_report_condition "+this.obj_db.rowlock+" (report_id,parameter_id,condition_type,"+
								"condition_text,condition_extend,condition_order,cond_exttype,isdefault,cond_sql,cond_type) select  '"+this.id+"',N'"+obj_tempdr[0]+"',N'"+obj_tempdr[1]+"',N'"+
								obj_tempdr[2]+"',N'"+str_usercond+"',max(condition_order)+1"+",N'"+obj_tempdr[4]+"',1,N'"+obj_tempdr[5].ToString().Replace("'","''")+"',"+
								obj_tempdr[6].ToString().Replace("'","''")+" from "+this.obj_db.configdb+"portal_report_condition where not "+
								"exists (select parameter_id from "+this.obj_db.configdb+"portal_report_condition where report_id='"+this.id+"' and parameter_id='"+
								obj_tempdr[0].ToString()+"'  and isdefault=1) and report_id='"+id.ToString()+"' group by report_id");
							obj_tempdr=null;
						}
						obj_tempds.Dispose();
					}
					obj_tempds=null;
				}
				else
				{
					// When there are no conditions, the template rows are copied in one statement
					// with their own order and extend values, and each is marked isdefault 1.
					int_ret = this.obj_db.Execute("insert into "+this.obj_db.configdb+"portal_report_condition "+
						this.obj_db.rowlock+" (report_id,parameter_id,condition_type,condition_text,condition_extend,"+
						"condition_order,cond_exttype,isdefault,cond_sql,cond_type) "+
						"select '"+id+"',"+
						"parameter_id,condition_type,condition_text,condition_extend,condition_order,cond_exttype,1,cond_sql,cond_type from "+
						this.obj_db.defaultdb+"portal_sys_user_condtable "+
						"where object_type='"+this.objecttype+"' and include_id="+this.includeid+" and condition_id="+this.usercondition+" order by condition_order");
				}
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Application.report.importconditions","");
			}
			return int_ret;
		}

		/// <summary>
		/// Rebuilds report_sql. Returns 907 when no row is loaded. For every object type except
		/// "25", it first adds default parameters and imports template conditions, then has
		/// karomisql build the select statement from this report's parameter, condition and orderby
		/// tables. For "25", the select text stays "", so report_sql is cleared. The return value
		/// is importconditions' status, or -1 for "25". The result of the final update is not
		/// returned.
		/// </summary>
		public int createsql()
		{
			karomisql obj_sql;
			string str_whereclause="";
			string str_orderclause="";
			string str_conditions="";
			string str_chartsql="";
			string str_rowcount="";
			string str_selectsql="";
			string str_groupsql="";
			bool bln_issql = false;
			int int_ret = -1;
			if(ifexists==false)
			{
				return 907;
			}
			if(objecttype!="25")
			{
				if(objecttype=="2001")
				{
					add_defaultparameters();
				}
				else
				{
					add_defaultparameters();
				}
				int_ret = importconditions();

				obj_sql = new karomisql();
				obj_sql.db=this.obj_db;
				obj_sql.loggedinuser = this.obj_user;
				obj_sql.versionid= this.str_versionid;
				obj_sql.moduleid = this.str_moduleid;
				obj_sql.objectid=this.objectid;
				obj_sql.appendwhere = false;
				obj_sql.objecttype=this.objecttype;
				obj_sql.relationshipid=this.relid;
				// includeid must hold an integer, because Convert.ToInt32 throws on empty or
				// non-numeric text.
				obj_sql.includeid=Convert.ToInt32(this.includeid);
				obj_sql.columntable = "portal_report_parameter";
				obj_sql.conditiontable = "portal_report_condition";
				obj_sql.ordertable= "portal_report_orderby";
				obj_sql.primarykey = "report_id";
				obj_sql.primarytable = "portal_report_master";
				obj_sql.createsql(this.id,out str_selectsql,out str_groupsql,out str_conditions,out str_chartsql,out str_orderclause,out bln_issql,out str_whereclause,out str_rowcount);
				obj_sql.Dispose();
			}
			// Written after karomisql is disposed. The select text is the only one of its outputs
			// that is stored.
			str_selectsql = "update "+obj_db.configdb+"portal_report_master  "+this.obj_db.rowlock+" set report_sql=N'"+str_selectsql.Replace("'","''")+"'" +
				"  where report_id ='"+this.id+"'";
			this.obj_db.Execute(str_selectsql);
			return int_ret;
		}

		/// <summary>
		/// Reads the conditions with cond_type 1 or 2 for the listed reports. str_reportids goes
		/// into the IN list as given, so it must already be quoted and comma-separated, as in
		/// 'a','b'. Errors are logged and not rethrown, leaving the dataset null and the result -1.
		/// createconditions relies on this column order.
		/// </summary>
		public int getfilter(string str_reportids,out DataSet obj_dataset)
		{
			obj_dataset=null;
			int int_ret = -1;
			string str_sql="";
			try
			{				
				str_sql = "select parameter_id,condition_extend,condition_text,condition_type,searchable,"+
					"cond_exttype,from_date from_date,to_date to_date,condition_order,isdefault,cond_sql,cond_type,elemindex,data_object,view_id,value_field,text_field,additem_xml from "+
					this.obj_db.configdb+"portal_report_condition  portal_report_condition "+this.obj_db.nolock+" where portal_report_condition.report_id in ("+str_reportids+") and cond_type in (1,2) ";
				int_ret = this.obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
			}
			return int_ret;
		}

		public int getfilter(out DataSet obj_dataset)
		{
			obj_dataset = null;
			int int_ret = -1;
			string str_sql = "";
			try
			{
				// Quoting the single id here gives the list form the overload above expects.
				str_sql = "'"+this.id+"'";
				int_ret = this.getfilter(str_sql,out obj_dataset);
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
				throw;
			}
			return int_ret;
		}

		#region addrights
		/// <summary>
		/// Replaces this report's rights with those in str_xml, read from items/item elements. Each
		/// item carries a type, a value, and one attribute per security module named by its
		/// columnprimary. The insert column list adds one column per module between instance_id and
		/// tenant_id. Existing rights are deleted before any insert. It returns the status of the
		/// last insert, or -1 when there are no items. Exceptions are logged and not rethrown.
		/// </summary>
		public int addrights(string str_xml)
		{
			XmlNode obj_xmlnode;
			XmlNodeList obj_xmlnodelist;
			XmlDocument obj_xmldoc=new XmlDataDocument();
			// With a null XmlResolver the document does not load external resources while parsing
			// the supplied XML.
			obj_xmldoc.XmlResolver=null;
			string str_type="";
			string str_value="";
			string str_sqlinsert="";
			string str_instanceid;
			int int_ret=-1;
			string str_colname;

			string str_values;
			string str_usrid="";
			
			ICollection obj_securities;
			usermodulelist obj_usermdl=new usermodulelist();
			
			try
			{
				obj_usermdl.db=this.obj_db;
				obj_usermdl.loggedinuser=this.obj_user;
				obj_usermdl.getmodules();
				obj_securities=obj_usermdl.items;
				str_sqlinsert = "Insert into "+ this.obj_db.datadb +"portal_report_rights (report_id,user_group_id,user_type,instance_id";
				if(obj_securities!=null)
				{
					foreach(usermodules obj_sec in obj_securities)
					{
						str_sqlinsert = str_sqlinsert + "," + obj_sec.columnprimary;
					}
				}
				str_sqlinsert = str_sqlinsert + ",tenant_id) values ";

				obj_xmldoc.LoadXml(str_xml);
				obj_xmlnodelist = obj_xmldoc.SelectNodes("items/item");
				// The delete runs before the items are checked, so an empty item list removes the
				// tenant's rights and adds none.
				this.deletereportrights();
				
				if(obj_xmlnodelist.Count>0)
				{
					for(int int_cnt=0;int_cnt<obj_xmlnodelist.Count;int_cnt++)
					{
						obj_xmlnode = obj_xmlnodelist.Item(int_cnt);
						// Each item gets a new instance id from the logged-in user's key, so
						// loggedinuser must be set.
						str_instanceid = glbfunctions.getuniquenumber(this.obj_user.user_kid);

						xmlutil.getattribute(null,obj_xmlnode,"type",out str_type);
						xmlutil.getattribute(null,obj_xmlnode,"value",out str_value);
						// An item of type "u" has its value resolved through checkUserId. Every
						// other type, such as "g", is stored with its value unchanged.
						if(str_type == "u")
						{
							str_usrid = this.checkUserId(str_value);
						}
						else
						{
							str_usrid = str_value;
						}
						str_values = "('"+ this.id.Replace("'","''") +"','"+str_usrid.Replace("'","''")+"','"+str_type.Replace("'","''")+"','"+str_instanceid+"'";
						if(obj_securities!=null)
						{
							string str_rypt="";
							foreach(usermodules obj_sec in obj_securities)
							{
								xmlutil.getattribute(null,obj_xmlnode,obj_sec.columnprimary,out str_rypt);
								str_values = str_values + ",'"+str_rypt.Replace("'","''")+"'";
							}
						}
						str_values = str_values + ",'"+this.obj_db.tenantid+"')";
						str_colname = str_sqlinsert + str_values;
						// An item whose user id resolves to "" is skipped, so a failed checkUserId
						// lookup writes no row.
						if(str_usrid!="")
							int_ret = this.addreportrights(str_colname);
					}
				}
				obj_securities=null;
				// Set to null after disposal so the finally block does not dispose it a second
				// time. The finally block still disposes it when an exception skipped this line.
				obj_usermdl.Dispose();
				obj_usermdl=null;
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
			}
			finally
			{
				if(obj_usermdl!=null)
				{
					obj_usermdl.Dispose();
				}
				obj_usermdl=null;
				obj_xmlnode=null;
				obj_xmlnodelist=null;
				obj_xmldoc=null;
			}
			return int_ret;
		}
		#endregion

		/// <summary>
		/// Gives the global group access by inserting one 'g' rights row for the group id from
		/// group.loadglobal. It inserts only when no such row exists for this report, so repeated
		/// calls do not add duplicates. Unlike other members, it returns 0 when no row is loaded.
		/// Exceptions are logged and not rethrown.
		/// </summary>
		public int addeveryone()
		{
			int int_ret = 0;
			string str_sql="";
			string str_groupid="";
			string str_instanceid;
			try
			{
				if(this.ifexists==true)
				{
					group obj_grp=new group();
					obj_grp.db=this.obj_db;
					obj_grp.loadglobal();
					str_groupid = obj_grp.groupid;
					obj_grp.Dispose();
					str_instanceid = glbfunctions.getuniquenumber(this.obj_user.user_kid);
					str_sql = "select count(*) from  "+this.obj_db.datadb+"portal_report_rights portal_report_rights " +this.obj_db.nolock+" where report_id='"+this.id.Replace("'","''")+"' and user_group_id='"+str_groupid+"' and user_type='g'";
					string str_rowcount;
					int_ret=this.obj_db.GetSingleValue(str_sql,0,out str_rowcount);
					if(int_ret!=0)
					{
						return int_ret;
					}
					if(Convert.ToInt32(str_rowcount)==0)
					{
						str_sql = "Insert into "+ this.obj_db.datadb +"portal_report_rights (report_id,user_group_id,user_type,instance_id,tenant_id) values"+
							"('"+this.id+"','"+str_groupid+"','g','"+str_instanceid+"','"+this.obj_db.tenantid+"')";
						int_ret=this.addreportrights(str_sql);
					}
				}
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
			}
			return int_ret;
		}
		/// <summary>
		/// Chooses a page through Appllinks.pageurl: type 0 gives the RDLC page and type 2 gives
		/// the flash page. Any other type gives "".
		/// </summary>
		public string internalreporturl
		{
			get
			{
				string str_ret = "";
				int rpt_type = this.reporttype;
				if(rpt_type == 0)
				{
					str_ret = Appllinks.pageurl("APPLMAP_REPORT_RDLCREPORT");
				}
				else if(rpt_type == 2)
				{
					str_ret = Appllinks.pageurl("APPLMAP_REPORT_FLASHREPORT");
				}
				return str_ret;
			}
		}

		/// <summary>
		/// Type 1 returns the stored custom report URL. Every other type returns runreporturl, or
		/// the display page from Appllinks when that URL is empty or null.
		/// </summary>
		public string displayurl
		{
			get
			{
				string str_ret = "";
				if(this.reporttype==1)
				{
					str_ret = this.reporturl;
				}
				else
				{
					str_ret = this.runreporturl;
					if(str_ret=="" || str_ret==null)
					{
						str_ret = Appllinks.pageurl("APPLMAP_REPORT_DISPLAYREPORT");
					}
				}
				return str_ret;
			}
		}
		/// <summary>
		/// Passes this report's table names and id to usermodules.getsetsecurityxml and returns its
		/// status along with the XML. Exceptions are logged through obj_db.logerror and not
		/// rethrown.
		/// </summary>
		public int getaccessxml(out string str_securityxml)
		{
			str_securityxml=string.Empty;
			int int_ret=-1;
			try
			{
				usermodules obj_usermodules=new usermodules();
				obj_usermodules.db=this.obj_db;
				obj_usermodules.loggedinuser=obj_user;
				int_ret = obj_usermodules.getsetsecurityxml(obj_db.configdb,"portal_report_master","portal_report_rights","",obj_db.datadb,"user_group_id","user_type","report_id",this.id,"",out str_securityxml);
				obj_usermodules.Dispose();
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Application.report.getsecurityxml","");
			}
			return int_ret;
		}
		/// <summary>
		/// Builds the export document in a fixed order: the Object start tag, the Report start tag
		/// with every column as an attribute, Security, Parameters, Conditions, then the closing
		/// tags. import reads these same paths. The export event's status and the security status
		/// are ignored. Any exception is logged and leaves the result empty.
		/// </summary>
		public string export()
		{
			string str_xml=string.Empty;
			string str_accessxml=string.Empty;
			try
			{
				this.getsecurityxml(out str_accessxml);
				System.Text.StringBuilder obj_builder=new System.Text.StringBuilder();
				obj_builder.Append(this.objectstart());
				obj_builder.Append(this.reportattributestart());
				obj_builder.Append(str_accessxml);
				obj_builder.Append(this.createparameters());
				obj_builder.Append(this.createconditions());
				obj_builder.Append(this.reportattributeend());
				obj_builder.Append(this.objectend());
				str_xml = obj_builder.ToString();

				this.raisevent("21E0108");
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Application.report.export","");
			}
			return str_xml;
		}
		/// <summary>
		/// Emits the Object start tag with the report id and the version and type found in
		/// appl_link_data. When getlinkdata does not return 0, the result is an empty string.
		/// </summary>
		private string objectstart()
		{
			string str_startxml = string.Empty;
			string str_objecttype="";
			string str_versionid="";
			try
			{
				if(this.getlinkdata(out str_versionid,out str_objecttype)==0)
				{
					str_startxml = "<Object id=\"" + glbfunctions.encodexml(this.id) + "\" type=\"" + glbfunctions.encodexml(str_objecttype) + "\" versionid=\"" + glbfunctions.encodexml(str_versionid) + "\">";
				}
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Application.report.objectstart","");
			}
			return str_startxml;
		}

		private string objectend()
		{
			return "</Object>";
		}
		/// <summary>
		/// Reads version_id and object_type from the first appl_link_data row linked to this
		/// report. When no row exists, Rows[0] throws. The exception is logged, the out values stay
		/// empty, and the status from GetDataSet, usually 0, is returned.
		/// </summary>
		private int getlinkdata(out string str_versionid,out string str_objecttype)
		{
			str_versionid=string.Empty;
			str_objecttype=string.Empty;
			int int_ret=-1;
			string str_sql=string.Empty;
			DataSet obj_tempds=null;
			try
			{
				str_sql="Select version_id,object_type from "+obj_db.configdb+"appl_link_data "+obj_db.nolock+" Where link_data = '"+this.id+"'";
				int_ret = this.obj_db.GetDataSet(str_sql,out obj_tempds);
				if(obj_tempds!=null)
				{
					str_versionid = obj_tempds.Tables[0].Rows[0][0].ToString();
					str_objecttype = obj_tempds.Tables[0].Rows[0][1].ToString();
					obj_tempds.Dispose();
				}
				obj_tempds=null;
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Application.report.getlinkdata",str_sql);
			}
			return int_ret;
		}
		/// <summary>
		/// Writes each property as an XML-encoded attribute. getreportdetails reads them back by
		/// these names. The name goes out twice, as reportname and name, and import reads
		/// reportname. reportxml and reportrdlc are delimited with single quotes, and reportrdlc
		/// comes from reportrdlc(), which has already encoded it.
		/// </summary>
		private string reportattributestart()
		{
			return "<Report itemid = \"" + glbfunctions.encodexml(this.objectid) +
				"\" createdby = \"" + glbfunctions.encodexml(this.createdby) + 
				"\" createddate = \"" + glbfunctions.encodexml(this.createddate) +
				"\" reportname = \"" + glbfunctions.encodexml(this.name) +
				"\" name = \"" + glbfunctions.encodexml(this.name) +
				"\" reporttype = \"" + glbfunctions.encodexml(this.reporttype.ToString()) +
				"\" objecttype = \"" + glbfunctions.encodexml(this.objecttype) +
				"\" reportsql = \"" + glbfunctions.encodexml(this.reportsql) +
				"\" chartsql = \"" + glbfunctions.encodexml(this.chartsql) +
				"\" includeid = \"" + glbfunctions.encodexml(this.includeid) +
				"\" iscustom = \"" + glbfunctions.encodexml(this.iscustom.ToString()) +
				"\" reporturl = \"" + glbfunctions.encodexml(this.reporturl) +
				"\" defaultreportid = \"" + glbfunctions.encodexml(this.defaultreportid) +
				"\" usercondition = \"" + glbfunctions.encodexml(this.usercondition) +
				"\" relationshipid = \"" + glbfunctions.encodexml(this.relid) +
				"\" reportdescription = \"" + glbfunctions.encodexml(this.description) +
				"\" reportmode = \"" + glbfunctions.encodexml(this.reportmode.ToString()) +
				"\" reportxml = '" + glbfunctions.encodexml(this.reportxml) +
				"' rdlcpath = \"" + glbfunctions.encodexml(this.rdlcpath) +
				"\" rdlcversion = \"" + glbfunctions.encodexml(this.rdlcversion) +
				"\" rptviewerht = \"" + glbfunctions.encodexml(this.rptviewerheight) +
				"\" rptviewerwt = \"" + glbfunctions.encodexml(this.rptviewerwidth) +
				"\" runrpturl = \"" + glbfunctions.encodexml(this.runreporturl) +
				"\" pageid = \"" + glbfunctions.encodexml(this.pageid) +
				"\" openreportin = \"" + glbfunctions.encodexml(this.openreportin.ToString()) +
				"\" filterpositionin = \"" + glbfunctions.encodexml(this.filterpositionin.ToString()) +
				"\" accesstype=\"" + glbfunctions.encodexml(this.accesstype.ToString()) +
				"\" reportrdlc = '"+this.reportrdlc()+"' >";
		}
		
		private string reportattributeend()
		{
			return "</Report>";
		}
		/// <summary>
		/// Wraps getaccessxml's output in a Security element. addsecurity later passes that
		/// element's inner XML to addrights, which selects items/item, so the access XML must have
		/// an items root.
		/// </summary>
		private int getsecurityxml(out string str_securityxml)
		{
			str_securityxml=string.Empty;
			int int_ret=-1;
			try
			{
				string str_reportsec=string.Empty;
				str_securityxml="<Security>";
				int_ret=this.getaccessxml(out str_reportsec);
				str_securityxml=str_securityxml+str_reportsec;
				str_securityxml=str_securityxml+"</Security>";
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Application.report.getsecurityxml","");
			}
			return int_ret;
		}
		/// <summary>
		/// Returns an empty string when getparameters fails. Otherwise it returns a Parameters
		/// element, which may be empty. Only rows whose column 5 (isdefault) converts to 0 are
		/// written. The data type attribute comes from column 3 and the element id from column 8.
		/// </summary>
		private string createparameters()
		{
			string str_parameterxml=string.Empty;
			DataSet obj_dataset = null;

			if(this.getparameters(out obj_dataset)==0 && obj_dataset != null)
			{
				str_parameterxml = str_parameterxml + "<Parameters>";
				if(obj_dataset.Tables[0].Rows.Count>0)
				{
					for(int int_cnt=0;int_cnt < obj_dataset.Tables[0].Rows.Count;int_cnt++)
					{
						if(Convert.ToInt32(obj_dataset.Tables[0].Rows[int_cnt][5].ToString())==0)
						{
							str_parameterxml = str_parameterxml +"<Parameter id=\""+glbfunctions.encodexml(obj_dataset.Tables[0].Rows[int_cnt][0].ToString()) +"\" colwidth=\""+
								glbfunctions.encodexml(obj_dataset.Tables[0].Rows[int_cnt][6].ToString()) +"\" displayvalue=\""+glbfunctions.encodexml(obj_dataset.Tables[0].Rows[int_cnt][1].ToString()) +
								"\" parameterdatatype =\""+glbfunctions.encodexml(obj_dataset.Tables[0].Rows[int_cnt][3].ToString()) +
								"\" orderid=\""+glbfunctions.encodexml(obj_dataset.Tables[0].Rows[int_cnt][4].ToString()) +
								"\" isdefault=\""+ glbfunctions.encodexml(obj_dataset.Tables[0].Rows[int_cnt][5].ToString())+
								"\" elementid=\""+ glbfunctions.encodexml(obj_dataset.Tables[0].Rows[int_cnt][8].ToString())+"\"></Parameter>";    
						}
					}
				}
				str_parameterxml = str_parameterxml + "</Parameters>";
			}
			return str_parameterxml;
		}
		/// <summary>
		/// Returns an empty string when getfilter fails. Otherwise it returns a Conditions element
		/// with one Condition per row. conditiontype carries column 3 (condition_type) and condtype
		/// carries column 11 (cond_type). addcondition reads them under these same names.
		/// conditionorder, isdefault, condtype and searchable are written without encoding.
		/// </summary>
		private string createconditions()
		{
			string str_conditionxml=string.Empty;
			DataSet obj_dataset=null;
			string str_paramid=string.Empty;
			string str_condtype=string.Empty;
			string str_condtext=string.Empty;
			string str_condextend=string.Empty;
			string str_condorder=string.Empty;
			string str_condexttype=string.Empty;
			string str_isdefault=string.Empty;
			string str_condsql=string.Empty;
			string str_condoperator=string.Empty;
			string str_fromdate=string.Empty;
			string str_todate=string.Empty;
			string str_searchable=string.Empty;
			if(this.getfilter(out obj_dataset)==0 && obj_dataset!=null)
			{
				str_conditionxml = str_conditionxml + "<Conditions>";
				if(obj_dataset.Tables[0].Rows.Count>0)
				{
					for(int int_cnt=0;int_cnt < obj_dataset.Tables[0].Rows.Count;int_cnt++)
					{
						str_paramid = obj_dataset.Tables[0].Rows[int_cnt][0].ToString();
						str_condextend = obj_dataset.Tables[0].Rows[int_cnt][1].ToString();
						str_condtext = obj_dataset.Tables[0].Rows[int_cnt][2].ToString();
						str_condtype = obj_dataset.Tables[0].Rows[int_cnt][3].ToString();
						str_searchable = obj_dataset.Tables[0].Rows[int_cnt][4].ToString();
						str_condexttype =obj_dataset.Tables[0].Rows[int_cnt][5].ToString();
						str_fromdate = obj_dataset.Tables[0].Rows[int_cnt][6].ToString();
						str_todate = obj_dataset.Tables[0].Rows[int_cnt][7].ToString();
						str_condorder = obj_dataset.Tables[0].Rows[int_cnt][8].ToString();
						str_isdefault = obj_dataset.Tables[0].Rows[int_cnt][9].ToString();
						str_condsql = obj_dataset.Tables[0].Rows[int_cnt][10].ToString();
						str_condoperator = obj_dataset.Tables[0].Rows[int_cnt][11].ToString();
						str_conditionxml = str_conditionxml + "<Condition parameterid = \""+glbfunctions.encodexml(str_paramid)+
							"\" conditiontype = \""+glbfunctions.encodexml(str_condtype)+ "\" conditiontext = \""+glbfunctions.encodexml(str_condtext)+"\" conditionextend = \""+glbfunctions.encodexml(str_condextend)+"\" conditionorder = \""+str_condorder+
							"\" objecttype = \""+objecttype+"\" condexttype = \""+glbfunctions.encodexml(str_condexttype)+"\" isdefault = \""+str_isdefault+"\" condsql = \""+glbfunctions.encodexml(str_condsql)+"\" condtype = \""+str_condoperator+"\" fromdate = \""+
							glbfunctions.encodexml(str_fromdate)+"\" todate = \""+glbfunctions.encodexml(str_todate)+"\"  searchable = \""+str_searchable+"\"/>";
					}
				}
				str_conditionxml = str_conditionxml + "</Conditions>";
			}
			return str_conditionxml;
		}
		/// <summary>
		/// Reads installdir\storage\rdlc\&lt;id&gt;.rdlc when the file exists and returns its XML
		/// encoded for use inside an attribute. A missing file gives "".
		/// </summary>
		private string reportrdlc()
		{
			string storagepath=this.obj_db.serverconfig.installdir.ToString()+"\\storage\\rdlc\\"+this.id+".rdlc";
			string str_result="";
			if(System.IO.File.Exists(storagepath))
			{
				XmlDataDocument docRDLC=new XmlDataDocument();
				docRDLC.Load(storagepath);
				XmlNamespaceManager ns = new System.Xml.XmlNamespaceManager(docRDLC.NameTable);
				ns.AddNamespace("ns","http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition");

				str_result = glbfunctions.encodexml(docRDLC.InnerXml);
			}
			return str_result;
		}
		/// <summary>
		/// Recreates a report from an exported document. It reads the Object id and versionid,
		/// loads that id, and deletes the existing report when found. Then it runs addreport, the
		/// import event, addsecurity, addparameters and addcondition, stopping at the first
		/// non-zero status. Success returns addcondition's status. Exceptions are logged and not
		/// rethrown.
		/// </summary>
		public int import(string str_path,string str_xml)
		{
			int int_ret=-1;
			try
			{
				string str_versionid="";
				string str_reportid="";
				XmlDocument obj_xmldoc=new XmlDocument();
				obj_xmldoc.XmlResolver=null;
				obj_xmldoc.LoadXml(str_xml);
				XmlNode obj_objectnode=obj_xmldoc.SelectSingleNode("//Object");
				xmlutil.getattribute(null,obj_objectnode,"id",out str_reportid);
				xmlutil.getattribute(null,obj_objectnode,"versionid",out str_versionid);
				// A failed load stops the import. Finding no row is not a failure here; it only
				// skips the delete.
				int_ret = this.load(str_reportid);
				if(int_ret!=0)
				{
					return int_ret;
				}
				if(ifexists==true)
				{
					int_ret = this.delete();
					if(int_ret!=0)
					{
						return int_ret;
					}
				}
				// After this call the instance holds the newly created report, because
				// getreportdetails calls load with its id. The later steps therefore write to the
				// new report.
				int_ret = this.addreport(obj_xmldoc,str_reportid,str_versionid,str_path);
				if(int_ret!=0)
				{
					return int_ret;
				}
				int_ret = this.raisevent("21E0109");
				if(int_ret!=0)
				{
					return int_ret;
				}
				int_ret = this.addsecurity(obj_xmldoc);
				if(int_ret!=0)
				{
					return int_ret;
				}
				int_ret = this.addparameters(obj_xmldoc);
				if(int_ret!=0)
				{
					return int_ret;
				}
				int_ret = this.addcondition(obj_xmldoc);
				obj_xmldoc=null;
				obj_objectnode=null;

			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
			}
			return int_ret;
		}

		/// <summary>
		/// Calls getreportdetails with the "Add" action and returns its status.
		/// </summary>
		private int addreport(XmlDocument obj_xmldoc,string str_reportid,string str_versionid,string str_path)
		{
			int int_ret=-1;
			try
			{
				int_ret=this.getreportdetails(obj_xmldoc,"Add",str_versionid,str_reportid,str_path);
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
			}
			return int_ret;
		}

		private int editreport(XmlDocument obj_xmldoc)
		{
			int int_ret=-1;
			try
			{
				int_ret = this.getreportdetails(obj_xmldoc,"Edit","","","");
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
			}
			return int_ret;
		}
		
		/// <summary>
		/// Reads the Report attributes and creates the report through version.addreport under the
		/// given version. It then loads the new report into this instance, stores its report XML,
		/// saves the RDLC file under the new id and records that path. It returns addreport's
		/// status. The statuses of the steps after it are not checked.
		/// </summary>
		private int getreportdetails(XmlDocument obj_xmldoc,string str_action,string str_versionid,string str_reportid,string str_path)
		{
			report obj_report;
			int int_ret=-1;
			string reportid			=	"";
			string objecttype		=	"";
			string itemid			=	"";
			string createdby		=	"";
			string reportname		=	"";
			string reportsql		=	"";
			string reporturl		=	"";
			string relationshipid	=	"";
			string reportdescription	=	"";
			string reporttype		=	"";
			string includeid		=	"";
			string usercondition	=	"";
			string reportxml = "";
			string pageid = "";
			string openreportin = "";
			string rdlcpath = "";
			string filterpositionin = "";
			string reportrdlc = "";
			string str_creatorid = "";
			
			string strAccessType="";
			int int_actype=0,int_fltpos=1;
			try
			{
				XmlNode obj_objectnode=obj_xmldoc.SelectSingleNode("//Object");
				xmlutil.getattribute(null,obj_objectnode,"id",out reportid);
				
				obj_objectnode=obj_xmldoc.SelectSingleNode("//Object/Report");
				xmlutil.getattribute(null,obj_objectnode,"objecttype",out objecttype);
				xmlutil.getattribute(null,obj_objectnode,"itemid",out itemid);
				xmlutil.getattribute(null,obj_objectnode,"createdby",out createdby);
				xmlutil.getattribute(null,obj_objectnode,"reportname",out reportname);
				xmlutil.getattribute(null,obj_objectnode,"reportsql",out reportsql);
				xmlutil.getattribute(null,obj_objectnode,"reporturl",out reporturl);
				xmlutil.getattribute(null,obj_objectnode,"relationshipid",out relationshipid);
				xmlutil.getattribute(null,obj_objectnode,"reportdescription",out reportdescription);
				xmlutil.getattribute(null,obj_objectnode,"reporttype",out reporttype);
				xmlutil.getattribute(null,obj_objectnode,"includeid",out includeid);
				xmlutil.getattribute(null,obj_objectnode,"usercondition",out usercondition);
				xmlutil.getattribute(null,obj_objectnode,"reportxml",out reportxml);
				xmlutil.getattribute(null,obj_objectnode,"reportrdlc",out reportrdlc);
				xmlutil.getattribute(null,obj_objectnode,"pageid",out pageid);
				xmlutil.getattribute(null,obj_objectnode,"openreportin",out openreportin);
				xmlutil.getattribute(null,obj_objectnode,"rdlcpath",out rdlcpath);
				xmlutil.getattribute(null,obj_objectnode,"filterpositionin",out filterpositionin);
				xmlutil.getattribute(null,obj_objectnode,"accesstype",out strAccessType);
				obj_objectnode=null;
				
				// A filter position that does not parse becomes 0, because TryParse writes 0 on
				// failure.
				int.TryParse(filterpositionin, out int_fltpos);
				// An access type that is missing, not numeric, or 0 is stored as 1. For example,
				// "0" gives 1, "x" gives 1 and "2" gives 2.
				if(!int.TryParse(strAccessType, out int_actype))
				{
					int_actype = 1;
				}
				if(int_actype==0)
					int_actype = 1;
				str_creatorid = checkUserId(createdby);
				version obj_version = new version();
				obj_version.db = this.obj_db;
				obj_version.loggedinuser = this.obj_user;
				obj_version.load(str_versionid);
				// reporttype, pageid, includeid, usercondition and openreportin must be numeric
				// text. An empty attribute makes Convert.ToInt32 throw, and the catch below turns
				// that into a return of -1.
				int_ret = obj_version.addreport(str_reportid,itemid,str_creatorid,reportname,Convert.ToInt32(reporttype), objecttype, 
					relationshipid,reportdescription,reporturl,str_versionid,reporturl,Convert.ToInt32(pageid),
					Convert.ToInt32(includeid),Convert.ToInt32(usercondition),Convert.ToInt32(openreportin),int_fltpos,reportsql,1,int_actype,out obj_report);

				this.load(obj_report.id);
				this.update_reportxml(reportxml);

				// The file name uses the id of the report just created, not the id from the
				// document.
				rdlcpath = obj_db.serverconfig.storagefolderpath()+"\\rdlc\\"+obj_report.id+".rdlc";
				this.saverdlcfile(rdlcpath,reportrdlc);
				this.update_rdlcpath(rdlcpath);
				obj_version.Dispose();
				obj_xmldoc=null;
				obj_objectnode=null;
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
			}
			return int_ret;
		}
		/// <summary>
		/// Does nothing for empty or null text. Otherwise it parses the text, which throws on
		/// malformed XML, and writes it to the path with XmlDocument.Save, replacing any existing
		/// file.
		/// </summary>
		private void saverdlcfile(string str_rdlcpath,string str_rdlcxml)
		{
			if(str_rdlcxml!="" && str_rdlcxml!=null)
			{
				XmlDocument obj_rdlc=new XmlDocument();
				obj_rdlc.XmlResolver=null;
				obj_rdlc.LoadXml(str_rdlcxml);
				obj_rdlc.Save(str_rdlcpath);
			}
		}
		/// <summary>
		/// The document must contain //Object/Report/Security. Without it, SelectSingleNode returns
		/// null, the exception is logged and -1 is returned.
		/// </summary>
		private int addsecurity(XmlDocument obj_xmldoc)
		{
			string str_xml = "";
			int int_ret=-1;
			try
			{
				str_xml=obj_xmldoc.SelectSingleNode("//Object/Report/Security").InnerXml.ToString();
				int_ret = this.addrights(str_xml);
				if(int_ret!=0)
				{
					return int_ret;
				}
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
			}
			return int_ret;
		}
		/// <summary>
		/// Deletes every parameter row of the current report, then adds each Parameter element
		/// through fill_parameter. Since the rows were just removed, every element is inserted. The
		/// loop does not stop on a failed row, and the last row's status is returned. With no
		/// Parameter elements, the delete's status is returned.
		/// </summary>
		private int addparameters(XmlDocument obj_xmldoc)
		{
			string str_xml = "";
			int int_ret = -1;
			try
			{
				str_xml = "delete from  "+obj_db.configdb+"portal_report_parameter "+obj_db.rowlock+" where report_id = '"+this.id+"'";
				int_ret = this.obj_db.Execute(str_xml);
				if(int_ret!=0)
				{
					return int_ret;
				}
					
				XmlNodeList obj_nodelist = obj_xmldoc.SelectNodes("//Object/Report/Parameters/Parameter");
				if(obj_nodelist.Count>0)
				{
					foreach(XmlNode obj_node in obj_nodelist)
					{
						string paramid=		"";
						string colwidth =	"";
						string displayvalue =	"";
						string orderid =		"";
						string parameterdatatype =	"";
						string isdefault	=	"";
						xmlutil.getattribute(null,obj_node,"id",out paramid);
						xmlutil.getattribute(null,obj_node,"colwidth",out colwidth);
						xmlutil.getattribute(null,obj_node,"displayvalue",out displayvalue);
						xmlutil.getattribute(null,obj_node,"orderid",out orderid);
						xmlutil.getattribute(null,obj_node,"parameterdatatype",out parameterdatatype);
						xmlutil.getattribute(null,obj_node,"isdefault",out isdefault);
						// An empty or missing colwidth becomes 20. orderid, isdefault and
						// parameterdatatype must be numeric, or Convert throws.
						if(colwidth=="" || colwidth==null)
						{
							colwidth = "20";
						}
						int_ret= this.fill_parameter(paramid,Convert.ToInt32(orderid),Convert.ToInt32(isdefault),Convert.ToDecimal(colwidth),displayvalue,Convert.ToInt32(parameterdatatype));
					}
				}
				obj_nodelist = null;
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
			}
			return int_ret;
		}
		/// <summary>
		/// Deletes every condition row of the current report, then inserts each Condition element
		/// through fill_condition. As with parameters, the last row's status is returned and a
		/// failed row does not stop the loop.
		/// </summary>
		private int addcondition(XmlDocument obj_xmldoc)
		{
			string str_xml = "";
			int int_ret = -1;
			try
			{
				str_xml = "delete from  "+obj_db.configdb+"portal_report_condition "+obj_db.rowlock+" where report_id = '"+this.id+"'";
				int_ret = this.obj_db.Execute(str_xml);
				if(int_ret!=0)
				{
					return int_ret;
				}

				XmlNodeList obj_nodelist = obj_xmldoc.SelectNodes("//Object/Report/Conditions/Condition");
				if(obj_nodelist.Count>0)
				{
					foreach(XmlNode obj_node in obj_nodelist)
					{
						string parameterid		=	"";
						string condoperator		=	"";
						string condtext			=	"";
						string condextend		=	"";
						string condorder		=	"";
						string condexttype		=	"";
						string isdefault		=	"";
						string condsql		=	"";
						string condtype		=	"";
						string fromdate			=	"";
						string todate			=	"";
						string searchable		=	"";
						xmlutil.getattribute(null,obj_node,"parameterid",out parameterid);
						xmlutil.getattribute(null,obj_node,"conditiontype",out condoperator);
						xmlutil.getattribute(null,obj_node,"conditiontext",out condtext);
						xmlutil.getattribute(null,obj_node,"conditionextend",out condextend);
						xmlutil.getattribute(null,obj_node,"conditionorder",out condorder);
						xmlutil.getattribute(null,obj_node,"condexttype",out condexttype);
						xmlutil.getattribute(null,obj_node,"isdefault",out isdefault);
						xmlutil.getattribute(null,obj_node,"condsql",out condsql);
						xmlutil.getattribute(null,obj_node,"condtype",out condtype);
						xmlutil.getattribute(null,obj_node,"fromdate",out fromdate);
						xmlutil.getattribute(null,obj_node,"todate",out todate);
						xmlutil.getattribute(null,obj_node,"searchable",out searchable);
						// The argument order matches fill_condition: conditiontype becomes the
						// operator, conditionextend the and-or value, condexttype the custom
						// condition, condtype the condition type and searchable the configure
						// flag.
						int_ret = this.fill_condition(parameterid,condoperator,condtext,condextend,Convert.ToInt32(condorder),
							condexttype,Convert.ToInt32(isdefault),condsql,Convert.ToInt32(condtype),Convert.ToInt32(searchable));
					}
				}
				obj_nodelist = null;
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
			}
			return int_ret;
		}

		/// <summary>
		/// Maps a user id through the logged-in user's getdefaultcreator. An exception is logged
		/// and gives "", which addrights treats as "skip this item".
		/// </summary>
		private string checkUserId(string str_userid)
		{
			string str_usrid = "";
			try
			{
				str_usrid = obj_user.getdefaultcreator(str_userid);
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
			}
			return str_usrid;
		}
		/// <summary>
		/// Sets the element index, data object, view, value field, text field and add-item XML on
		/// every condition row of this report with the given parameter id. Every string argument
		/// must be non-null, because Replace is called on each. Exceptions are logged and -1 is
		/// returned.
		/// </summary>
		public int update_confogurefilter(string str_parameterid,int int_elemeindex,string str_dataobject,string str_viewid,string str_valuefield,string str_textfield,string str_additemxml)
		{
			int int_ret = -1;
			string str_sql="";
			try
			{
				str_sql = "update "+obj_db.configdb+"portal_report_condition "+obj_db.rowlock+" set elemindex = "+int_elemeindex+",data_object = '"+str_dataobject.Replace("'","''")+
						  "',view_id = '"+str_viewid.Replace("'","''")+"',value_field = N'"+str_valuefield.Replace("'","''")+"',text_field = N'"+
						  str_textfield.Replace("'","''")+"',additem_xml='"+str_additemxml.Replace("'","''")+"' where report_id = '"+this.id.Replace("'","''")+"' and parameter_id = '"+str_parameterid.Replace("'","''")+"' ";
				int_ret = obj_db.Execute(str_sql);			
				
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
			}
			return int_ret;
		}

		/// <summary>
		/// Only the call from Dispose() does any work: it disposes the DataSet, clears the
		/// references and marks the object disposed. The finalizer passes false, which does
		/// nothing, since only managed objects are held.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if(!IsDisposed)
			{
				if (disposedStatus)
				{
					if(this.obj_dataset!=null)
					{
						this.obj_dataset.Dispose();
					}
					this.obj_dataset=null;
					this.obj_user=null;
					this.obj_db=null;
					IsDisposed=true;
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			// With the work already done, SuppressFinalize stops the finalizer from running later
			// for this instance.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Runs only when Dispose was never called, and passes false, so no managed object is
		/// touched from the finalizer thread.
		/// </summary>
		~report()
		{
			Dispose(false);
		}
	}
}
