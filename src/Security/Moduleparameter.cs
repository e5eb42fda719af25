/*
 * Keeps the registry of role parameters in portal_role_parameter along with the data tables each
 * parameter owns. add validates its inputs, takes the next id as max(parameter_id)+1 and passes to
 * process_param. process_param runs check_createparameter, creates the master and user tables,
 * inserts the registry row, adds the role column to every table listed in portal_role_tables and
 * seeds the user table. deleteParameter goes the other way: it drops both tables, drops the key
 * column from the listed tables and deletes the registry row. usermodulelist loads registry rows
 * into usermodules items. db must be set before any call, and the add and delete paths also read
 * loggedinuser.
 */
using System;
using System.Data;
using Fendetec.Util;

namespace Fendetec.Security
{
	#region usermodules
	/// <summary>
	///		App Parameter
	/// </summary>
	public class moduleparameter : IDisposable
	{
		/// <summary>
		/// Connection object that supplies database prefixes, lock hints and the tenant id, runs
		/// every query and logs errors.
		/// </summary>
		private karomidb	obj_db;
		/// <summary>
		/// Private copy of one row made by datarow; it is disposed in Dispose(true).
		/// </summary>
		private DataSet		obj_dataset;
		/// <summary>
		/// process_param reads user_kid from this user, so loggedinuser must be set before add is
		/// called.
		/// </summary>
		private user		obj_user;
		private	bool		IsDisposed;	        //To detect redundant calls

		#region "Constructor"
		/// <summary>
		/// Construtor
		/// </summary>
		public moduleparameter()
		{}
		#endregion

		#region "Properties"
		/// <summary>
		///		Gets or sets the db
		/// </summary>
		public karomidb db
		{
			get
			{
				return obj_db;
			}
			set
			{
				obj_db = value;
			}
		} 
		/// <summary>
		///		Gets or sets the User object
		/// </summary>
		public user loggedinuser
		{
			get
			{
				return obj_user;
			}
			set
			{
				obj_user = value;
			}
		} 
		#endregion

		#region "Function"

		/// <summary>
		/// Clones only the schema of the parent data set and then imports the single row into table
		/// 0. This object therefore holds its own copy of that row, apart from the parent's other
		/// rows.
		/// </summary>
		internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
		{
			obj_dataset = obj_parentdataset.Clone();
			obj_dataset.Tables[0].ImportRow(obj_row);
		}

		/// <summary>
		/// Create new Parameter
		/// </summary>
		/// <param name="str_paramname">The Param Name</param>
		/// <returns>
		///		0		-	Success
		///		Error	-	Failure
		/// </returns>
		public int add(string str_paramlabel,string str_paramname, string str_tablename, string str_pkeyname, string str_displayname, string str_rolename,
						string str_usertblename,string str_addurl,string str_userurl,int int_paramstatus,int int_iscustom)
		{
			int		status		=	-1;
			string	strqry		=	"";
			string	strValue	=	"";
			
			try
			{
				// Inputs are checked in order and the first failure returns its own code, from
				// 3001 for the label to 3007 for the user table name. str_addurl and str_userurl
				// are not checked here.
				if(!glbfunctions.ValidateParameter(str_paramlabel,true,true,true,100))
				{
					return 3001;
				}
				if(!glbfunctions.ValidateParameter(str_paramname,true,true,true,50))
				{
					return 3002;
				}
				if(!glbfunctions.ValidateParameter(str_tablename,true,true,true,50))
				{
					return 3003;
				}
				if(!glbfunctions.ValidateParameter(str_pkeyname,true,true,true,30))
				{
					return 3004;
				}
				if(!glbfunctions.ValidateParameter(str_displayname,true,true,true,50))
				{
					return 3005;
				}
				if(!glbfunctions.ValidateParameter(str_rolename,true,true,true,30))
				{
					return 3006;
				}
                if (!glbfunctions.ValidateParameter(str_usertblename, true, true, true, 50))
				{
					return 3007;
				}

				// The new id is one above the current maximum, so a maximum of 41 gives 42. The
				// same value is later written as order_id, which puts new parameters after older
				// ones in the ordered lists.
				strqry = "select max(parameter_id)+1 from " +  obj_db.defaultdb + "portal_role_parameter " + obj_db.nolock ;
				status	= obj_db.GetSingleValue(strqry,0,out strValue);
				if (status != 0)
				{
					return status;
				}
				int int_paramid;
				// If the value does not parse as an integer, TryParse leaves int_paramid at 0 and
				// processing goes on with that id.
				int.TryParse(strValue,out int_paramid);
				status = process_param(str_paramlabel,int_paramid,str_paramname,str_tablename,str_pkeyname,str_displayname,str_rolename,str_usertblename,str_addurl,str_userurl,int_paramstatus,int_iscustom);
			}
			catch(Exception ex)
			{
				// Errors are logged with the last query and rethrown, so callers of add get the
				// exception rather than a status code.
				obj_db.logerror(ex,"Fendetec.Security.moduleparameter.add()",strqry);
				throw;
			}
			return status;
		}

		/// <summary>
		/// Check before creating parameter
		/// </summary>
		/// <param name="str_paramname"></param>
		/// <param name="str_mastertablename"></param>
		/// <param name="str_usertablename"></param>
		/// <param name="int_status"></param>
		/// <returns></returns>
        private bool check_createparameter(string str_paramname, string str_mastertablename, string str_usertablename, string str_pkcolname, out int int_status)
		{
			// Returns true only when every check passes. On false, int_status holds the reason:
			// 3011 for a master table clash, 3012 for a user table clash, 3010 for a duplicate
			// name, 3013 when the key column already exists in a listed table, or a database
			// status.
			bool	bol_return		=	false;
			int_status				=	-1;
			string	strqry			=	"";
			string	str_value		=	"";
			DataSet dsTables		=	null;
			try
			{
				// Both default-table checks compare the master table name: first against
				// table_name, then against user_table, of the non-default rows.
				bol_return = check_defaulttable(str_mastertablename,"table_name");
				if(!bol_return )
				{
					int_status = 3011;
					return bol_return;
				}
				bol_return = check_defaulttable(str_mastertablename,"user_table");
				if(!bol_return)
				{
					int_status = 3012;
					return bol_return;
				}

                // Doubling quotes keeps the name a valid literal, so a'b becomes 'a''b' in the
                // query. A name already in the registry fails with 3010.
                strqry = "select count(*) from " + obj_db.defaultdb + "portal_role_parameter " + obj_db.nolock + " where parameter_name = '" + str_paramname.Replace("'", "''") + "'";
                int_status = obj_db.GetSingleValue(strqry, 0, out str_value);
                if (Convert.ToInt32(str_value) > 0)
				{
					int_status = 3010;
					bol_return = false;
					return bol_return;
				}

				// getDBName keeps only the part of the prefix before the first dot, so
				// information_schema is read in the data database itself. A master table that
				// already exists fails with 3011.
				strqry	= "select count(*) from " + getDBName(obj_db.datadb) + ".information_schema.tables where table_name = '" + str_mastertablename.Replace("'","''") + "'";
				int_status = obj_db.GetSingleValue(strqry,0,out str_value);
				if( Convert.ToInt32(str_value) > 0 )
				{
					int_status = 3011;
					bol_return = false;
					return bol_return;
				}
				strqry	= "select count(*) from " + getDBName(obj_db.datadb) + ".information_schema.tables where table_name = '" + str_usertablename.Replace("'","''") + "'";
				int_status = obj_db.GetSingleValue(strqry,0,out str_value);
				if( Convert.ToInt32(str_value) > 0 )
				{
					int_status = 3012;
					bol_return = false;
					return bol_return;
				}

				// Each table listed in portal_role_tables is searched for a column with the new
				// key name. This matters because deleteParameter later drops a column of that name
				// from all of these tables. The first table that has the column stops the check
				// with 3013, which is logged with the table and column.
				getDBTables(out dsTables);
				for (int int_dup = 0 ; int_dup < dsTables.Tables[0].Rows.Count ;int_dup ++ )
				{
					string strDB	= dsTables.Tables[0].Rows[int_dup][0].ToString();
					string strTable = dsTables.Tables[0].Rows[int_dup][1].ToString();
					// db_name holds a placeholder such as {datadb}, which is resolved here to the
					// real prefix.
					string strCheckDB =  getDataBasename(strDB) ; 
					int_status = check_colnameexistance(strCheckDB,strTable,str_pkcolname);
					if(int_status != 0)
					{
                        obj_db.logerror(int_status.ToString(), "check_colnameexistance", "Table Name :" + strTable + " Column name is :" + str_pkcolname, "");
						bol_return =  false;
						return bol_return;
					}
				}
				// If no tables are listed, the loop never runs and int_status is still the status
				// of the user table query, so success needs that query to have returned 0.
				if(int_status == 0)
				{
					bol_return	=	true;
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Security.moduleparameter.check_createparameter()",strqry);
				throw;
			}
			return bol_return;
		}

		/// <summary>
		/// Get Actual Table names.
		/// </summary>
		/// <param name="str_dbnameplaceholder"></param>
		/// <returns></returns>
		private string getDataBasename(string str_dbnameplaceholder)
		{
			// Maps a placeholder read from portal_role_tables to the matching prefix of obj_db by
			// exact, case-sensitive comparison. Any other text yields an empty string.
			string StrRetVal	= "";
			if(str_dbnameplaceholder	==  "{defaultdb}")
			{
				StrRetVal = obj_db.defaultdb.ToString();
			}
			else if (str_dbnameplaceholder ==  "{datadb}")
			{
				StrRetVal = obj_db.datadb.ToString();
			}
			else if (str_dbnameplaceholder ==  "{configdb}")
			{
				StrRetVal = obj_db.configdb.ToString();
			}
			else if (str_dbnameplaceholder ==  "{logdb}")
			{
				StrRetVal = obj_db.logdb.ToString();
			}
			return StrRetVal;
		}

		/// <summary>
		/// Returns false when str_mastertablename equals, case-sensitively, the str_colname value
		/// of any non-default registry row, and true otherwise. str_colname goes into the query
		/// unquoted, and both calls pass a fixed column name.
		/// </summary>
		private bool check_defaulttable(string str_mastertablename,string str_colname)
		{
			bool	bol_return	=	false;
			string	strqry		=	"";
			DataSet pds_dbtables =	null; 

			try
			{
				strqry	= "select " + str_colname + " from " + obj_db.defaultdb + "portal_role_parameter " + obj_db.nolock + " where isdefault='0'";
				obj_db.GetDataSet(strqry,out pds_dbtables);
				// Returns true when no row with isdefault='0' matches, including when there are
				// no such rows. If the data set is null the result is false.
				if(pds_dbtables != null)
				{
					bol_return = true;
					if (pds_dbtables.Tables[0].Rows.Count > 0 )
					{
						for (int int_dup = 0; int_dup < pds_dbtables.Tables[0].Rows.Count ;int_dup ++ )
						{
							string table_name1 = pds_dbtables.Tables[0].Rows[int_dup][0].ToString();
							if(str_mastertablename == table_name1)
							{
								bol_return =  false;
								return bol_return;
							}
							else
							{
								bol_return =  true;
							}
						}
					}
					pds_dbtables.Dispose();
				}
				pds_dbtables		=	null;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Security.moduleparameter.check_defaulttable()",strqry);
				throw;
			}
			return bol_return;
		}

		/// <summary>
		/// Check the column exists in the database
		/// </summary>
		/// <param name="str_dbname"></param>
		/// <param name="str_tablename"></param>
		/// <param name="str_pkcolname"></param>
		/// <returns></returns>
		private int check_colnameexistance(string str_dbname,string str_tablename,string str_pkcolname)
		{
			// Returns 3013 when the table already has a column named str_pkcolname, and otherwise
			// the status of the count query.
			int		int_status	=	-1;
			string	strqry		=	"";
			string	strValue		=	"";
			try
			{
				// str_dbname is a full prefix from getDataBasename; getDBName cuts it down to the
				// database name before information_schema.
				strqry	= " select count(*) from " + getDBName(str_dbname) + ".information_schema.columns where column_name = '" + str_pkcolname.Replace("'","''") + "' and table_name='"+ str_tablename.Replace("'","''") +"'";
				int_status = obj_db.GetSingleValue(strqry,0,out strValue);
				if( Convert.ToInt32(strValue) > 0 )
				{
					return 3013;
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Security.moduleparameter.check_colnameexistance()",strqry);
				throw;
			}
			return int_status;
		}

		/// <summary>
		/// Create the related table in the given Database
		/// </summary>
		/// <param name="str_paramlabel"></param>
		/// <param name="int_paramid"></param>
		/// <param name="str_paramname"></param>
		/// <param name="str_tablename"></param>
		/// <param name="str_pkeyname"></param>
		/// <param name="str_displayname"></param>
		/// <param name="str_rolename"></param>
		/// <param name="str_usertblename"></param>
		/// <param name="str_addurl"></param>
		/// <param name="str_userurl"></param>
		/// <param name="int_paramstatus"></param>
		/// <param name="int_iscustom"></param>
		/// <returns></returns>
		private  int process_param(string str_paramlabel,int int_paramid,string str_paramname,string str_tablename,string str_pkeyname,string str_displayname,string str_rolename,
									string str_usertblename,string str_addurl,string str_userurl,int int_paramstatus,int int_iscustom)
		{
			// Runs the checks, creates the tables, registers the parameter, extends the listed
			// tables and seeds the user table. It returns at the first nonzero status, and steps
			// already done are not undone.
			int		status		=	-1;
			string	strqry		=	"";
			string	strValue		=	"";
			
			try
			{
				if(!check_createparameter(str_paramname,str_tablename,str_usertblename,str_pkeyname,out status))
				{
					return status;
				}
				else
				{
					// This repeats the name check from check_createparameter, so a row with the
					// same name added between the two still gets 3010.
					strqry = "select count(*) from " + obj_db.defaultdb + "portal_role_parameter " + obj_db.nolock + " where parameter_name = '" + str_paramname.Replace("'","''") + "'";

					status = obj_db.GetSingleValue(strqry,0,out strValue);
					if (Convert.ToInt32(strValue) > 0 )
					{
						return 3010;
					}
					strValue		=	"";
					strqry		= "select count(*) from " + getDBName(obj_db.datadb) + ".information_schema.tables where table_name = '" + str_tablename.Replace("'","''") + "'";
					status	= obj_db.GetSingleValue(strqry,0,out strValue);
					if (Convert.ToInt32(strValue) == 0)
					{
						// The master table has a varchar(30) key column, an nvarchar(200) display
						// column and tenant_id. Its clustered primary key is key plus tenant_id,
						// so the same key can exist once per tenant.
						strqry =  "CREATE TABLE " + obj_db.datadb + "[" + str_tablename.Replace("'","''") + "] (" +
							"[" + str_pkeyname.Replace("'","''") + "] [varchar] (30) NOT NULL ," + 
							"[" + str_displayname.Replace("'","''") + "] [nvarchar] (200) NULL,tenant_id varchar(30) ,"+
							"CONSTRAINT [PK_company_" + str_tablename.Replace("'","''") + "] PRIMARY KEY  CLUSTERED "+
							"("+
							"[" + str_pkeyname.Replace("'","''") + "],tenant_id"+
							")  ON [PRIMARY] "+
							") ON [PRIMARY]";
						status	= obj_db.Execute(strqry);
						
						if (status !=0)
						{
							return 	status;
						}
					}
				  
					strValue		=	"";
					strqry		= "select count(*) from " + getDBName(obj_db.datadb) + ".information_schema.tables where table_name = '" + str_usertblename.Replace("'","''") + "'";
					status	= obj_db.GetSingleValue(strqry,0,out strValue);
					if (Convert.ToInt32(strValue) == 0)
					{
						
						// The user table holds user_kid varchar(3), the key column and tenant_id,
						// all three in the primary key. A user can hold many key values, but each
						// pair only once per tenant.
						strqry =  "CREATE TABLE " + obj_db.datadb + "[" + str_usertblename.Replace("'","''") + "] (" +
							"[user_kid] [varchar] (3) NOT NULL ," + 
							"[" + str_pkeyname.Replace("'","''") + "] [varchar] (30) NOT NULL," +
                            "tenant_id varchar(30) ," +
							"CONSTRAINT [PK_portal_" + str_usertblename.Replace("'","''")+ "] PRIMARY KEY  CLUSTERED "+
							"("+
							"[user_kid],[" + str_pkeyname.Replace("'","''") + "],tenant_id"+
							")  ON [PRIMARY] "+
							") ON [PRIMARY]";
						status	= obj_db.Execute(strqry);
						if (status !=0)
						{
							return 	status;
						}
						
					}
					
					// status here comes from the last step that ran: the user table CREATE if that
					// table was made, otherwise its count query.
					if(status == 0)
					{
                        // order_id takes the parameter id and isdefault is written as 0. The row
                        // is therefore compared in check_defaulttable, and deleteParameter can
                        // remove it later.
                        strqry = "insert into " + obj_db.defaultdb + "portal_role_parameter " + obj_db.rowlock + " (parameter_id,parameter_name,table_name,column_display,column_primary,isdisplay,role_columnname,user_table,iscustom,add_url,user_url,order_id,parameter_label,isdefault) values(" 
                            + int_paramid  +",'" + str_paramname.Replace("'","''") + "','" +str_tablename.Replace("'","''") + "','" +str_displayname.Replace("'","''")+ "','" +str_pkeyname.Replace("'","''") + "'," + int_paramstatus + ",'" + str_rolename.Replace("'","''") + "','" + str_usertblename.Replace("'","''") + "'," +
							int_iscustom +",'" + str_addurl.Replace("'","''") + "','" + str_userurl.Replace("'","''") + "'," + int_paramid + ",'" +str_paramlabel.Replace("'","''")+"',0)";
						status  = obj_db.Execute(strqry);
						if (status !=0)
						{
							return 	status;
						}
					}
					// A role name adds a varchar(30) column of that name to each listed table. A
					// table that already has it gives 3013, and an empty table list gives -1.
					if (str_rolename != "" && str_rolename != null)
					{
						status = altertable(str_rolename);
						if (status !=0)
						{
							return 	status;
						}
					}
					if(str_tablename!="" && str_tablename != null 
						&& str_displayname!="" && str_displayname != null
						&& str_pkeyname!="" && str_pkeyname != null 
						)
					{
                        // The return value of getuniquenumber is not used. The call still
                        // dereferences obj_user, so a missing loggedinuser throws here.
                        glbfunctions.getuniquenumber(obj_user.user_kid);
                        // Seeds the user table with one row of the fixed literal values shown for
                        // the current tenant.
                        strqry = "insert into " + obj_db.datadb + "[" + str_usertblename.Replace("'", "''") + "] ([user_kid],[" + str_pkeyname.Replace("'", "''") + "],tenant_id) values ('000','0000000000000000','" + obj_db.tenantid + "')";
                        status = obj_db.Execute(strqry);
                        if(status !=0)
						{
							return 	status;
						}
					}
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Security.moduleparameter.process_param()",strqry);
				throw;
			}
			return status;
		}

		/// <summary>
		/// Adds str_columnname as varchar(30) to one table, or returns 3013 if the column is
		/// already there. Unlike the add path, errors are logged and turned into -1 rather than
		/// rethrown.
		/// </summary>
		private int param_updaterelated(string str_dbname,string str_tablename,string str_columnname)
		{
			string	str_qry		=	"";
			int		int_retval	=	-1;
			string	str_value		=	"";
			try
			{
				str_qry = " select count(*) from " + getDBName(str_dbname) + ".information_schema.columns where column_name = '" + str_columnname.Replace("'","''") + "' and table_name='"+ str_tablename.Replace("'","''") +"'";
				int_retval = obj_db.GetSingleValue(str_qry,0,out str_value);
				if (Convert.ToInt32(str_value) > 0 )
				{
					return 3013;
				}

				if(Convert.ToInt32(str_value) == 0)
				{
					// The ALTER uses the full prefix str_dbname, while the count above used only
					// the database name from getDBName.
					str_qry = "alter table " + str_dbname  + str_tablename.Replace("'","''") + " add " + str_columnname.Replace("'","''") + " varchar(30)";
                    int_retval = obj_db.Execute(str_qry);
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Security.moduleparameter.param_updaterelated()",str_qry);
				int_retval = -1;
			}
			return int_retval;
		}

		/// <summary>
		/// Function to get table
		/// </summary>
		/// <param name="obj_dataset"></param>
		public void getDBTables(out DataSet obj_dataset)
		{
			// Reads the db_name and table_name pairs from portal_role_tables. On an exception it
			// logs the error and returns with obj_dataset still null.
			obj_dataset = null;
			string str_qry	=	"";
			try
			{
                str_qry = "select db_name,table_name from " + obj_db.defaultdb + "portal_role_tables" + obj_db.nolock;
                obj_db.GetDataSet(str_qry, out obj_dataset);
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Security.moduleparameter.getDBTables()",str_qry);
			}
		}

		/// <summary>
		/// Adds the role column to each listed table in turn and stops at the first nonzero result.
		/// With no rows the starting -1 is returned, and an exception also gives -1.
		/// </summary>
		private int altertable( string str_rolename )
		{
			int		int_retval	=	-1;
			DataSet pds_dbnames		=	null;
			try
			{
				getDBTables(out pds_dbnames);
				for (int int_dup = 0 ; int_dup < pds_dbnames.Tables[0].Rows.Count ;int_dup ++ )
				{
					string strDB	= pds_dbnames.Tables[0].Rows[int_dup][0].ToString();
					string strTable = pds_dbnames.Tables[0].Rows[int_dup][1].ToString();
					string strCheckDB =  getDataBasename(strDB) ; 
					int_retval = param_updaterelated(strCheckDB,strTable,str_rolename);
					if(int_retval != 0)
					{
						return int_retval;
					}


				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Security.moduleparameter.altertable()",String.Empty);
				int_retval = -1;
			}
			return int_retval;
		}

		/// <summary>
		/// Update the status in the db specified
		/// </summary>
		/// <param name="int_parameterid"></param>
		/// <param name="int_paramstatus"></param>
		/// <returns></returns>
		public int updatestatus(int int_parameterid,int int_paramstatus)
		{
			// Sets isdisplay for one parameter, which decides whether getmodules lists it. Both
			// numbers are written as quoted strings: id 7 with status 1 gives isdisplay='1' where
			// parameter_id = '7'.
			string	strqry	= "";
			int		status	=	-1;
			
			try
			{
				strqry	=  "update " +obj_db.defaultdb +  "portal_role_parameter " + obj_db.rowlock + " set isdisplay='" + int_paramstatus +  "' where parameter_id = '" + int_parameterid + "'  ";
				status  = obj_db.Execute(strqry);
				
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Security.moduleparameter.updatestatus()",String.Empty);
				status = -1;
			}
			return status;
		}

		/// <summary>
		/// Delete Parameter
		/// </summary>
		/// <param name="int_parameterid"></param>
		public int deleteParameter(int int_parameterid)
		{
			// Deletes in a fixed order: existence check, default check, master table, user table,
			// key column in the listed tables, then the registry row. A failure returns at once
			// and leaves earlier steps done; any exception gives -1.
			int		status				=	-1;
			string	strqry				=	"";
			string	str_mastertable	=	"";
			string	str_usertable	=	"";
			string	str_pkname			=	"";
			string	str_checkdefault	=	"";
			try
			{
				usermodules	 obj_md			=	new usermodules();
				obj_md.db					=	obj_db;
				obj_md.loggedinuser			=	obj_user;
				obj_md.moduleid				=	int_parameterid.ToString();
				// The table names and key column are read before ifexists is checked. For a
				// missing id they are never used, because 3008 returns first.
				obj_md.loadmodule();											// Load the Parameter Table
				str_mastertable				=	obj_md.tablename;
				str_usertable				=	obj_md.usertable;
				str_pkname					=	obj_md.columnprimary;
				if(!obj_md.ifexists) 							// If Parameter doesnot Exist
				{
					return 3008;								
				}

				strqry = "select isdefault from " + obj_db.defaultdb + "portal_role_parameter " + obj_db.nolock + " where parameter_id = '" + int_parameterid + "'";
				status = obj_db.GetSingleValue(strqry,0,out  str_checkdefault);
				if (status != 0)
				{
					return status;
				}

                // Rows whose isdefault is '1' are refused with 3009. add always writes 0, so
                // parameters created there can be deleted.
                if (str_checkdefault == "1")
				{
					return 3009;								
				}


				strqry = "drop table " + obj_db.datadb  + str_mastertable;
				status = obj_db.Execute(strqry);
				if (status != 0)
				{
					return status;
				}

				strqry = "drop table " + obj_db.datadb  + str_usertable;
				status = obj_db.Execute(strqry);
				if (status != 0)
				{
					return status;
				}
				// Drops the column that has the key column's name from every listed table, the
				// same tables check_createparameter searched for that name when the parameter was
				// created.
				status = dropcolumn(str_pkname);

				if (status != 0)
				{
					return status;
				}

				strqry = "delete from " + obj_db.defaultdb + "portal_role_parameter " + obj_db.rowlock + " where parameter_id = '" + int_parameterid + "'";
				status = obj_db.Execute(strqry);
				if(status != 0)
				{
					return status;
				}

				obj_md.Dispose();
				obj_md						=	null;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Security.moduleparameter.deleteParameter()",String.Empty);
				status = -1;
			}
			return status;
		}

		/// <summary>
		/// Delete the column from the database 
		/// </summary>
		/// <param name="str_colname"></param>
		/// <returns></returns>
		private int dropcolumn(string str_colname)
		{
			// Drops the column from each listed table. Unlike altertable, a failure does not stop
			// the loop: the result is the last nonzero status, or 0 when every drop succeeds or no
			// tables are listed.
			int		int_retval	=	-1;
			int		status		=	0;
			DataSet pds_dbnames		=	null;
			try
			{
				getDBTables(out pds_dbnames);
				for (int int_dup = 0 ; int_dup < pds_dbnames.Tables[0].Rows.Count ;int_dup ++ )
				{
					string strDB	= pds_dbnames.Tables[0].Rows[int_dup][0].ToString();
					string strTable = pds_dbnames.Tables[0].Rows[int_dup][1].ToString();
					string strCheckDB =  getDataBasename(strDB) ; 
					int_retval = dropcolumn(strCheckDB,strTable,str_colname);
					if(int_retval != 0)
					{
						status = int_retval;
					}
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Security.moduleparameter.dropcolumn()",String.Empty);
				int_retval = -1;
			}
			return status;
		}

		/// <summary>
		/// Delete the column from the give database table
		/// </summary>
		/// <param name="str_dbname"></param>
		/// <param name="str_tablename"></param>
		/// <param name="str_columnname"></param>
		/// <returns></returns>
		private int dropcolumn( string str_dbname,string str_tablename,string str_columnname)
		{
			string	str_qry		=	"";
			int		int_retval	=	-1;
			try
			{
				// Removing '..' turns a prefix such as abc.. into abc for the USE statement. The
				// status of the USE is ignored.
				obj_db.Execute("use " + str_dbname.Replace("..",""));
				str_qry = "alter table " + str_dbname + str_tablename.Replace("'","''") + " drop column " +  str_columnname.Replace("'","''");
				int_retval = obj_db.Execute(str_qry);
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Security.moduleparameter.dropcolumn()",str_qry);
				int_retval = -1;
			}
			return int_retval;
		}

		/// <summary>
		/// Get the TableName 
		/// </summary>
		/// <param name="str_database"></param>
		/// <returns></returns>
		private string getDBName(string str_database)
		{
			// Keeps the text before the first dot, so abc.dbo. gives abc and abc.. gives abc. A
			// name with no dot is returned whole.
			string str_retval	=	"";
			string[] str_array  =   str_database.Split('.');
			if(str_array.Length > 0)
			{
				str_retval = str_array[0].ToString();
			}
			return str_retval;
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Only the disposing call does any work: it drops the db and user references, disposes the
		/// row copy and marks the object disposed. The finalizer call does nothing.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if (!IsDisposed)
			{
				if (disposedStatus)
				{
					obj_user		=	null;
					obj_db			=	null;
					if(obj_dataset	!=	null)
					{
						obj_dataset.Dispose();
					}
					obj_dataset		=	null;
					IsDisposed		=	true;
				}
			}
		}

		public	void Dispose()
		{
			Dispose(true);
			// Skips the finalizer once cleanup has already run.
			GC.SuppressFinalize(this);
		}

		~moduleparameter()
		{
			Dispose(false);
		}
		#endregion
	}
	#endregion

	#region usermodulelist
	/// <summary>
	///		Collection of User Modules
	/// </summary>
	public class usermodulelist : System.Collections.CollectionBase,IDisposable
	{
		// Declaration Section
		private karomidb	obj_db;
		/// <summary>
		/// Both references are passed to each usermodules item the loaders create, so db must be
		/// set before loading.
		/// </summary>
		private user		obj_user;
		private	bool		IsDisposed;	        //To detect redundant calls

		/// <summary>
		///		Gets or sets the db
		/// </summary>
		public karomidb db
		{
			get
			{
				return obj_db;
			}
			set
			{
				obj_db = value;
			}
		} 
		/// <summary>
		///		Gets or sets the User object
		/// </summary>
		public user loggedinuser
		{
			get
			{
				return obj_user;
			}
			set
			{
				obj_user = value;
			}
		} 
		
		/// <summary>
		/// Construtor
		/// </summary>
		public usermodulelist()
		{
		}

		/// <summary>
		/// Typed wrappers over CollectionBase.List; the indexer casts each item back to
		/// usermodules.
		/// </summary>
		public int Add(usermodules item)
		{
			return List.Add(item);
		}

		public void Remove(usermodules item)
		{
			List.Remove(item);
		}

		public bool Contains(usermodules item)
		{
			return List.Contains(item);
		}

		public int IndexOf(usermodules item)
		{
			return List.IndexOf(item);
		}
		
		public void CopyTo(usermodules[] array, int index)
		{
			List.CopyTo(array, index);
		}

		public usermodules this[int index]
		{
			get 
			{ 
				return ((usermodules) List[index]); 
			} 

			set 
			{
				List[index] = value;
			}
		}

		public System.Collections.ICollection items
		{
			get
			{
				return List;
			}
		}

		/// <summary>
		/// Function to get all the User Modules
		/// </summary>
		public int getallmodules()
		{
			// Adds one usermodules per registry row without clearing the list first, so a second
			// call adds every row again. Each item receives its row through datarow, and the data
			// set is then disposed. Returns 0 whatever the query status.
			DataSet	pds_modules;
			getallmodules("",out pds_modules);
			if(pds_modules.Tables[0].Rows.Count>0)
			{
				for (int int_row = 0; int_row < pds_modules.Tables[0].Rows.Count; int_row++)
				{
					DataRow pdr_row = pds_modules.Tables[0].Rows[int_row];
					usermodules obj_childmodule = new usermodules();
					obj_childmodule.db			= obj_db;
					obj_childmodule.loggedinuser= obj_user;
					obj_childmodule.datarow(ref pds_modules,ref pdr_row);

					Add(obj_childmodule);
					obj_childmodule = null;
					pdr_row = null;
				}
			}
			if(pds_modules!=null)
			{
				pds_modules.Dispose();
			}
			pds_modules				= null;
			return 0;
		}

		public int getallmodules(string str_search,out DataSet pds_modules)
		{
			string  str_qry		=	"";
			string  str_where	=	"";
			// A temporary usermodules supplies the select column list and is disposed straight
			// away.
			usermodules obj_dummyparam	=	new usermodules();
			obj_dummyparam.db			=	obj_db;
			string  str_columns			= obj_dummyparam.selectedcolumns;
			obj_dummyparam.Dispose();
			// A search term matches parameter_label by substring, so ab gives where
			// (parameter_label like N'%ab%' ). An empty term returns every row, ordered by
			// order_id.
			if(str_search != "")
			{
				str_where = " where (parameter_label like N'%" + str_search.Replace("'","''") + "%' )";
			}
            str_qry = "select " + str_columns + " from " + obj_db.defaultdb + "portal_role_parameter portal_role_parameter " + obj_db.nolock + "  " + str_where + " order by order_id";
			return obj_db.GetDataSet(str_qry,out pds_modules);
		}

		/// <summary>
		/// Function to get all the User Modules
		/// </summary>
		public int getmodules()
		{
			DataSet	pds_modules;
			getmodules("",out pds_modules);
			if(pds_modules.Tables[0].Rows.Count>0)
			{
				for (int int_row = 0; int_row < pds_modules.Tables[0].Rows.Count; int_row++)
				{
					DataRow pdr_row = pds_modules.Tables[0].Rows[int_row];
					usermodules obj_childmodule = new usermodules();
					obj_childmodule.db			= obj_db;
					obj_childmodule.loggedinuser= obj_user;
					obj_childmodule.datarow(ref pds_modules,ref pdr_row);

					Add(obj_childmodule);
					obj_childmodule = null;
					pdr_row = null;
				}
			}
			if(pds_modules!=null)
			{
				pds_modules.Dispose();
			}
			pds_modules				= null;
			return 0;
		}

		/// <summary>
		/// Works like getallmodules but keeps only rows with isdisplay = 1, so the search filter is
		/// joined with and rather than where.
		/// </summary>
		public int getmodules(string str_search,out DataSet pds_modules)
		{
			string  str_qry		=	"";
			string  str_where	=	"";
			usermodules obj_dummyparam	=	new usermodules();
			obj_dummyparam.db			=	obj_db;
			string  str_columns			= obj_dummyparam.selectedcolumns;
			obj_dummyparam.Dispose();
			if(str_search != "")
			{
				str_where = " and (parameter_label like N'%" + str_search.Replace("'","''") + "%' )";
			}
			str_qry = "select " + str_columns + " from " + obj_db.defaultdb + "portal_role_parameter portal_role_parameter " + obj_db.nolock + " where isdisplay = 1 " + str_where + " order by order_id";
			return obj_db.GetDataSet(str_qry,out pds_modules);
		}
		/// <summary>
		///		Method to Dispose the ChildObjects
		/// </summary>
		private void disposechilds()
		{
			// Walks from the last index down so that removals do not shift the items still to be
			// visited. Each non-null item is disposed before it is removed.
			if(List.Count > 0)
			{
				for (int int_counter = List.Count -1 ; int_counter >= 0 ;int_counter --)
				{
					if(this[int_counter] != null)
					{
						this[int_counter].Dispose();
					}
					List.Remove(List[int_counter]);
				}
			}
		}

		/// <summary>
		/// The disposing call disposes and removes every item, then drops the references; the
		/// finalizer call does nothing.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if (!IsDisposed)
			{
				if (disposedStatus)
				{
					disposechilds();
					obj_user		=	null;
					obj_db			=	null;
					IsDisposed		=	true;
				}
			}
		}

		public	void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~usermodulelist()
		{
			Dispose(false);
		}
	}
	#endregion
}
