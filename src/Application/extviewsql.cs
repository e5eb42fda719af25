using System;
using System.Data;
using System.Xml;
using System.Collections;
using Fendetec.Security;
using Fendetec.Global;
using Fendetec.Util;
namespace Fendetec.Application
{
	/// <summary>
	/// Holds one row of portal_sys_views and runs that view's query against the data source
	/// configured for it. Every accessor reads the row at index 0 of the first table.
	/// </summary>
	public class extviewsql: IDisposable,IFendetecObject
	{

		private karomidb obj_db;
		private user obj_user;
		private DataSet obj_dataset;
		private ArrayList arr_inputvariables;
		private bool IsDisposed=false;
		private string str_extraorder="";
		private string str_completewhere="";
		private string str_completeorder="";
		public extviewsql()
		{

		}
		public karomidb db
		{
			set {
			      obj_db = value;
			    }
			get {
			      return obj_db;
			    }
		}

		public user loggedinuser
		{
			set {
			      obj_user = value;
			    }
			get {
			      return obj_user;
			    }
		}

		public ArrayList inputvariables
		{
			set {
			      arr_inputvariables = value;
			    }
			
		}
		public string externalordersql
		{
			set {
			      str_extraorder = value;
			    }
			
		}
		/// <summary>
		/// Clone copies only the schema, so the view then holds just this imported row. Any dataset
		/// loaded earlier is replaced. The parent must use the same column order as the select in
		/// load, because the accessors read by position.
		/// </summary>
		internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
		{
			obj_dataset=obj_parentdataset.Clone();
			obj_dataset.Tables[0].ImportRow(obj_row);
		}
		/// <summary>
		/// Stays false until load or datarow supplies at least one row. Until then every accessor
		/// returns null and sqltype returns 0.
		/// </summary>
		public bool ifexists
		{
			get
			{
				if(obj_dataset!=null && obj_dataset.Tables[0].Rows.Count>0)
					return true;
				else
					return false;
			}
		}
		/// <summary>
		/// These accessors read fixed positions of the select list in load: 0 object_type, 2
		/// view_id, 3 view_name, 5 view_sql, 16 rs_tempxml, 17 rs_xml, 19 display_name, 23
		/// view_description, 25 sqltype. Adding or reordering columns there shifts every index.
		/// </summary>
		public string objecttype
		{
			get
			{
				if(ifexists)
					return obj_dataset.Tables[0].Rows[0][0].ToString();
				else
					return null;
			}
		}
		public string id
		{
			get
			{
				if(ifexists)
					return obj_dataset.Tables[0].Rows[0][2].ToString();
				else
					return null;
			}
		}
		public string name
		{
			get
			{
				if(ifexists)
					return obj_dataset.Tables[0].Rows[0][3].ToString();
				else
					return null;
			}

		}
		public string viewsql
		{
			get
			{
				if(ifexists)
					return obj_dataset.Tables[0].Rows[0][5].ToString();
				else
					return null;
			}
		}
		public string rstempxml
		{
			get
			{
				if(ifexists)
					return obj_dataset.Tables[0].Rows[0][16].ToString();
				else
					return null;
			}
		}
		public string rsxml
		{
			get
			{
				if(ifexists)
					return obj_dataset.Tables[0].Rows[0][17].ToString();
				else
					return null;
			}
		}
		public string displayname
		{
			get
			{
				if(ifexists)
					return obj_dataset.Tables[0].Rows[0][19].ToString();
				else
					return null;
			}
		}
		public string description
		{
			get
			{
				if (ifexists)
					return obj_dataset.Tables[0].Rows[0][23].ToString();
				else
					return null;
			}
		}
		/// <summary>
		/// Falls back to 0 when no row is loaded or the column does not parse as an integer. A
		/// DBNull value gives "" and so also gives 0. getdata takes the stored procedure path only
		/// for 2.
		/// </summary>
		public int sqltype
		{
			get
			{
				int int_stype = 0;
				if(ifexists)
				{
					if (Int32.TryParse(obj_dataset.Tables[0].Rows[0][25].ToString(),out int_stype)==false)
					{
						int_stype = 0;
					}
				}
				return int_stype;
			}
		}
		/// <summary>
		/// Each read returns a new instance with no db or user assigned.
		/// </summary>
		public connection connection
		{
			get
				{
				connection obj_con;
				obj_con=new connection();
				return obj_con;
				}
		}
		/// <summary>
		/// Doubles single quotes so the value stays inside a '...' literal. For example, O'Neil
		/// becomes O''Neil. A null value becomes "". This only holds where the result is placed
		/// between quotes.
		/// </summary>
		private static string sqlescape(string str_value)
		{
			if (str_value == null)
				return "";
			return str_value.Replace("'", "''");
		}
		/// <summary>
		/// Failures are logged here and not rethrown, so callers must check ifexists afterwards.
		/// </summary>
		public void load(string str_extviewid)
		{
			string str_sql="";
			try
			{
			str_sql = "Select object_type," +
				"       item_id," +
				"       view_id," +
				"       view_name," +
				"       view_type," +
				"       view_sql," +
				"       isdefault," +
				"       include_id," +
				"       user_condition," +
				"       count_sql," +
				"       ifredirect," +
				"       view_url," +
				"       order_sql," +
				"       ifbulk," +
				"       iscustom," +
				"       customurl," +
				"       rs_tempxml," +
				"       rs_xml," +
				"       display_type," +
				"       display_name," +
				"       category_id," +
				"       relationship_id," +
				"       view_mode, " +
				"       view_description, " +
				"       view_version, " +
				"       sqltype " +
				"from " + obj_db.configdb + "portal_sys_views " + obj_db.nolock + " where view_id = '" + sqlescape(str_extviewid) + "'";
			obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Application.extviewsql.load",str_sql);
			}
		}
		/// <summary>
		/// Reads rs_xml again from the database instead of using the loaded column 17. It depends
		/// on id, so a row must already be loaded, or the query looks for view_id = ''. Returns -1
		/// if an exception occurred.
		/// </summary>
		private int getpublishedxml(out string str_publxml)
		{
			String str_sql="";
			str_publxml = "";
			int status = -1;
			try
			{
				str_sql = "Select rs_xml from " +
							obj_db.configdb + "portal_sys_views " + obj_db.nolock +
							" Where view_id = '" + sqlescape(id) + "'";
				status = obj_db.GetSingleValue(str_sql, 0, out str_publxml);
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Application.extviewsql.getpublishedxml", str_sql);
			}
			return status;
		}
		/// <summary>
		/// Returns the status 
		/// </summary>
		/// <param name="int_startpage">start page is evaluated while paginating</param>
		/// <param name="int_endrecord">end record is enevaluated while paginating</param>
		/// <param name="str_count">sql to get the count for paging</param>
		/// <param name="obj_dataset">If the sql is succefully eecuted the actual datset with reord wil be placed here</param>
		/// <param name="str_msg">Any error is returned through this output paramter</param>
		/// <param name="str_wheresql">caller specified additional where condicions for the viewsql</param>
		public int getdata(bool bool_showall,bool bool_enablepaging,int int_startpage,int int_endrecord,out string str_count,out DataSet obj_dataset,out string str_msg,string str_wheresql,out bool bool_paged)
		{
			// Passes bool_enablepaging through to the full overload and drops the generated SQL
			// texts.
			bool_paged = false;
			string str_actualsql;
			string str_formatsql;
			int status=-1;
			str_count="";
			str_msg="";
			try
			{
				status = getdata(bool_showall,bool_enablepaging, int_startpage, int_endrecord, out obj_dataset, out str_actualsql, out str_formatsql, out str_count, out str_msg, str_wheresql, out bool_paged);
			}
			catch(Exception ex)
			{
				errorlogger.logerror(ex);
				throw;
			}
			return status;

		}
		/// <summary>
		/// Returns the status 
		/// </summary>
		/// <param name="int_startpage">start page is evaluated while paginating</param>
		/// <param name="int_endrecord">end record is enevaluated while paginating</param>
		/// <param name="str_count">sql to get the count for paging</param>
		/// <param name="obj_dataset">If the sql is succefully eecuted the actual datset with reord wil be placed here</param>
		/// <param name="str_msg">Any error is returned through this output paramter</param>
		/// <param name="str_wheresql">caller specified additional where condicions for the viewsql</param>
		public int getdata(bool bool_showall,int int_startpage,int int_endrecord,out string str_count,out DataSet obj_dataset,out string str_msg,string str_wheresql,out bool bool_paged)
		{
			bool_paged = false;
			string str_actualsql;
			string str_formatsql;
			int status=-1;
			str_count="";
			str_msg="";
			try
			{
				// This overload always passes true for bool_enablepaging.
				status=getdata(bool_showall,true,int_startpage,int_endrecord,out obj_dataset,out  str_actualsql, out  str_formatsql,out str_count,out str_msg,str_wheresql, out bool_paged);
			}
			catch(Exception ex)
			{
				errorlogger.logerror(ex);
				throw;
			}
			return status;

		}

		/// <summary>
		/// Returns the status 
		/// </summary>
		/// <param name="int_startpage">start page is evaluated while paginating</param>
		/// <param name="int_endrecord">end record is enevaluated while paginating</param>
		/// <param name="obj_dataset">If the sql is succeffully eecuted the acctual datset with reord wil be placed here</param>
		/// <param name="str_actualsql">The actual sql which is genrated for the given page</param>
		/// <param name="str_formatsql">Before the sql is evaluated the the tokens are replced with the actual values and the result is the format sql</param>
		/// <param name="str_count">sql to get the countfor paging</param>
		/// <param name="str_msg">Any error iwhile is returned through this output paramter</param>
		/// <param name="str_wheresql"> Additional sql while should be appended</param>
		public int getdata(bool bool_showall,bool bool_enablepaging,int int_startpage,int int_endrecord,out DataSet obj_dataset,out string str_actualsql, out string str_formatsql, out string str_count,out string str_msg,string str_wheresql,out bool bool_paged)
		{
			str_count="";
			str_actualsql="";
			str_formatsql="";
			str_msg="";
			obj_dataset=null;
			string str_name="";
			string str_connid="";
			int status=0;
            connection obj_connection = null;
            providers obj_providers = null;
            string str_xml="";
			XmlDocument obj_xmldoc=null;
            bool_paged = false;
            // The steps depend on each other. The published model XML names the connection, the
            // name resolves to a connection id, the loaded connection supplies provider and DSN,
            // and only then is the query run. A result of -1 means the view has no published XML,
            // names no connection, or a step threw. Any other nonzero result before the query
            // comes from the provider's open.
            try
            {
                status = getpublishedxml(out str_xml);

                if (str_xml == "" || str_xml == null)
                {
                    return -1;
                }

                obj_xmldoc = new XmlDocument();
                // Malformed XML throws here and ends in the catch below, which logs the error
                // and returns -1 instead of rethrowing.
                obj_xmldoc.LoadXml(str_xml);

                // Throws when the model has no connectionstring element. That exception is also
                // caught below.
                str_name = getconnection(obj_xmldoc);

                if (str_name == "" || str_name == null)
                {
                    return -1;
                }

                obj_connection = new connection();
                obj_connection.db = obj_db;
                obj_connection.loggedinuser = obj_user;
                str_connid = obj_connection.getconnectionid(str_name);
                obj_connection.load(str_connid);
                obj_providers = new providers(obj_connection.provider);
                status = obj_providers.open(obj_connection.dsnstring, out str_msg);

                if (status != 0)
                {
                    return status;
                }
                if (sqltype == 2)
                {
                    //To get Resultset from Stored Procedure
                    status = obj_providers.getproceduredataset(obj_xmldoc, arr_inputvariables, str_wheresql, str_extraorder, out str_actualsql, out str_count, out obj_dataset, out str_msg);
                    // The procedure path yields a single statement, so the formatted text and the
                    // actual text are the same.
                    str_formatsql = str_actualsql;
                }
                else
                {
                    status = obj_providers.getsqldataset(bool_enablepaging, bool_showall, obj_xmldoc, int_startpage, int_endrecord, str_wheresql, str_extraorder, out obj_dataset, out str_msg, out str_actualsql, out str_formatsql, out str_count);
                }

                obj_xmldoc = null;
				if(obj_connection!=null)
					obj_connection.Dispose();
				obj_connection=null;
                if (obj_providers != null)
                {
                    obj_providers.close();
					obj_providers.Dispose();
               }
                obj_providers = null;
            }
            catch (Exception ex)
			{
                obj_db.logerror(ex, "Fendetec.Application.extviewsql.getdata(bool,int,int,out DataSet,out string,out string,out string,out string,string)", "");
                status = -1;
			}
			return status;
        }

		/// <summary>
		/// Expects a root &lt;model&gt; element with a child &lt;connectionstring&gt;. Either
		/// element missing causes an exception, which is logged and rethrown.
		/// </summary>
		private string getconnection(XmlDocument obj_xmldoc)
		{
			string str_name="";
			try
			{
				XmlElement obj_model=(XmlElement)obj_xmldoc["model"];
				str_name=obj_model.SelectSingleNode("connectionstring").InnerText;
			}
			catch(Exception ex)
			{
				errorlogger.logerror(ex);
				throw;
			}
			return str_name;
		}
		/// <summary>
		/// Returns "" when Query has no ProcedureName child. A missing model or Query element
		/// throws.
		/// </summary>
		private string getprocedurename(XmlDocument obj_xmldoc)
		{
			XmlNode obj_node;
			string str_procname="";
			try
			{
				XmlElement obj_model=(XmlElement)obj_xmldoc["model"];
				obj_node=obj_model["Query"];
				if(obj_node.SelectNodes("ProcedureName").Count>0)
					str_procname=obj_node.SelectSingleNode("ProcedureName").InnerText;
			}
			catch(Exception ex)
			{
				errorlogger.logerror(ex);
				throw;
			}
			return str_procname;
		}
		/// <summary>
		/// Builds an IN list from the first column of each row in obj_ds. For rows A and B'C it
		/// produces 'A' , 'B''C'. An empty table returns -1 without querying, since IN () would not
		/// be valid SQL, and obj_formds stays null.
		/// </summary>
		public int getobjects(ref DataSet obj_ds,out DataSet obj_formds)
		{
			obj_formds=null;
			int status=-1;
			string str_sql="";
			string str_inclause="";
			try
			{
				if(obj_ds.Tables[0].Rows.Count>0)
				{
					for(int i=0;i<Convert.ToInt32(obj_ds.Tables[0].Rows.Count);i++)
					{
						if(i==0)
						{
							str_inclause="'"+sqlescape(obj_ds.Tables[0].Rows[i][0].ToString())+"'";
						}
						else if(i!=0)
						{
							str_inclause=str_inclause+" , '" + sqlescape(obj_ds.Tables[0].Rows[i][0].ToString()) + "'";
						}
					}
				}
				if(obj_ds.Tables[0].Rows.Count>0)
				{
					if(obj_user.isadmin==true)
						str_sql="select view_id \"primaryid\",view_id \"objectid\",view_name \"objectname\",display_name \"displayname\",portal_user.user_lastname \"createdby\",created_date \"createddate\",convert(int,view_mode) \"mode\",cast(0 as int) \"module_linked\",'25' \"objecttype\" from " + obj_db.configdb + "portal_sys_views portal_sys_views " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on view_id in (" + str_inclause +") and portal_user.user_kid = portal_sys_views.created_by order by view_name ";
					else
						str_sql="select view_id \"primaryid\",view_id \"objectid\",view_name \"objectname\",display_name \"displayname\",portal_user.user_lastname \"createdby\",created_date \"createddate\",convert(int,view_mode) \"mode\",cast(0 as int) \"module_linked\",'25' \"objecttype\" from " + obj_db.configdb + "portal_sys_views portal_sys_views " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on view_id in (" + str_inclause +") and portal_user.user_kid = portal_sys_views.created_by order by view_name ";
					status=obj_db.GetDataSet(str_sql,out obj_formds);
				}
				else
					status=-1;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Application.extviewsql.getobject","");
			}
			return status;

		}
		/// <summary>
		/// A null or empty id returns -1 and leaves obj_formds null.
		/// </summary>
		public int getobject(string str_objectid,out DataSet obj_formds)
		{
			int status=-1;
			string str_sql="";
			obj_formds=null;
			try
			{
				if(str_objectid!=null && str_objectid != "")
				{
					if(obj_user.isadmin==true)
						str_sql="select view_id \"primaryid\",view_id \"objectid\",view_name \"objectname\",display_name \"displayname\",portal_user.user_lastname \"createdby\",created_date \"createddate\",convert(int,view_mode) \"mode\",cast(0 as int) \"module_linked\",'25' \"objecttype\" from " + obj_db.configdb + "portal_sys_views portal_sys_views " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on view_id = '" + sqlescape(str_objectid) + "' and portal_user.user_kid = portal_sys_views.created_by order by view_name ";
					else
						str_sql="select view_id \"primaryid\",view_id \"objectid\",view_name \"objectname\",display_name \"displayname\",portal_user.user_lastname \"createdby\",created_date \"createddate\",convert(int,view_mode) \"mode\",cast(0 as int) \"module_linked\",'25' \"objecttype\" from " + obj_db.configdb + "portal_sys_views portal_sys_views " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on view_id  = '" + sqlescape(str_objectid) +"' and portal_user.user_kid = portal_sys_views.created_by order by view_name ";
					status=obj_db.GetDataSet(str_sql,out obj_formds);

				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Application.extviewsql.getobject",str_sql);
			}
			return status;

		}

		/// <summary>
		/// Only an explicit Dispose releases anything. The finalizer path does nothing. Clear
		/// empties the list that was handed to inputvariables, because the setter stores the
		/// caller's reference, not a copy.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if(IsDisposed==false)
			{
				if (disposedStatus)
				{
					obj_user=null;
					obj_db=null;
					if (obj_dataset != null)
						obj_dataset.Dispose();
					if (arr_inputvariables != null)
						arr_inputvariables.Clear();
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
		~extviewsql()
		{
			Dispose(false);
		}

	}
}
