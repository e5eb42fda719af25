/*
 * Runs report queries over one OLE DB connection and returns the rows as DataSets, building the
 * SQL from an XML model whose /model node holds Query, Fields, Conditions, Orders and Parameters.
 * For a plain query, getsqldataset has createsql wrap the model's CommandText as a derived table
 * aliased a, together with the field list, condition text and order. It then passes the SQL
 * through a placeholder formatter carrying the current user and db, and fills either all rows or
 * one counted page. For a stored procedure, getproceduredataset builds an exec statement from
 * parameter values and can narrow and sort the returned rows in memory. open must run before any
 * query, and close or Dispose releases the shared connection.
 */
using System;
using System.Data;
using System.Xml;
using Fendetec.Security;
using Fendetec.Util;
using System.Collections;
using System.Data.OleDb;

namespace Fendetec
{
	namespace Application
	{
		/// <summary>
		/// Public data methods report success as 0 and failure as -1, with the exception text in
		/// str_msg. The XML-building helpers instead log and rethrow, so getcolumndetail turns
		/// their errors into -1, while createsql, getsqldataset and getproceduredataset let them
		/// reach the caller.
		/// </summary>
		public class sqloledbprovider : IDataProviders,IDisposable
		{
			/// <summary>
			/// Set by open, used by every query method, and closed, disposed and nulled by close.
			/// </summary>
			private OleDbConnection obj_con;
			/// <summary>
			/// Set only on the Dispose(true) path, so the close done there happens at most once.
			/// </summary>
			private bool IsDisposed=false;
			/// <summary>
			/// Handed to the placeholder formatter in getformattedsql together with obj_user; set
			/// both before calling getsqldataset.
			/// </summary>
			private karomidb obj_db;			
			private user obj_user;			
			public karomidb db
			{
				set
				{
					this.obj_db=value;
				}
				get
				{
					return this.obj_db;
				}
			}			
			public user user
			{
				set
				{
					this.obj_user=value;
				}
				get
				{
					return this.obj_user;
				}
			}						
			public sqloledbprovider()
			{
			}
			
			/// <summary>
			/// Replaces obj_con with a new connection built from the string and opens it. On
			/// failure the message comes back in str_msg, the error is logged and -1 is returned.
			/// </summary>
			public int open(string str_connstr,out string str_msg)
			{
				int int_return=-1;		
		
				try
				{				
					obj_con = new OleDbConnection(str_connstr);
					obj_con.Open();
					str_msg="";
					int_return=0;			
				}
				catch(Exception e)
				{			
					str_msg=e.Message;
					int_return=-1;
					errorlogger.logerror(e);
				}		
				return int_return;						
			}

			/// <summary>
			/// Runs the query and returns the first column of the first row as text; for example, a
			/// count query yielding 137 gives "137". With no rows str_return stays empty and the
			/// result is still 0. Nulling the command and reader after disposal makes the finally
			/// block skip them on success.
			/// </summary>
			private int getrecordcount(string str_sql,out string str_return,out string str_msg)			
			{								
				str_msg="";												
				str_return="";
				OleDbCommand obj_command=null;
				OleDbDataReader obj_dr=null;
				int int_return=-1;
				try
				{				
					obj_command = new OleDbCommand();
					obj_command.Connection=obj_con;
					obj_command.CommandText =str_sql;
					
					obj_dr = obj_command.ExecuteReader();
					if(obj_dr.Read())
						str_return=obj_dr.GetValue(0).ToString();
					
					obj_dr.Close();

					str_msg="";					
					obj_command.Dispose();
					obj_command=null;	

					obj_dr.Dispose();
					obj_dr=null;	

										
					int_return=0;
				}
				catch(Exception e)
				{			
					str_msg=e.Message;					
					int_return=-1;
					errorlogger.logerror(e);
				}
				finally
				{
					if(obj_command!=null)
						obj_command.Dispose();
					obj_command=null;
					if(obj_dr!=null)
						obj_dr.Dispose();
					obj_dr=null;
				}			
				return int_return;					
			}

			/// <summary>
			/// Fills every row of the query into a new DataSet through an adapter on the shared
			/// connection. If Fill fails, obj_dataset is the DataSet created before Fill, not null.
			/// </summary>
			private int getdataset(string str_sql,out DataSet obj_dataset,out string str_msg)
			{
				str_msg="";
				obj_dataset=null;
				OleDbDataAdapter obj_DataAdapter =null;																
				int int_return=-1;
				
				try
				{				
					obj_dataset=new DataSet();
					
					obj_DataAdapter = new OleDbDataAdapter (str_sql,obj_con);
					obj_DataAdapter.Fill(obj_dataset);					
					
					str_msg="";										
					if(obj_DataAdapter!=null)
						obj_DataAdapter.Dispose();			
					obj_DataAdapter=null;	
					int_return=0;
				}
				catch(Exception e)
				{			
					str_msg=e.Message;					
					int_return=-1;
					errorlogger.logerror(e);
				}
				finally
				{
					if(obj_DataAdapter!=null)
						obj_DataAdapter.Dispose();
					obj_DataAdapter=null;
				}			
				return int_return;		
			}


			/// <summary>
			/// Same fill as getdataset, then describes the first table's columns as field XML in
			/// str_columnxml. An error from buildfldxml is caught here and returned as -1 with its
			/// message.
			/// </summary>
			public int getcolumndetail(string str_sql,out string str_columnxml,out DataSet obj_dataset,out string str_msg)
			{
				str_msg="";
				str_columnxml="";
				obj_dataset=null;
				OleDbDataAdapter obj_DataAdapter =null;																
				int int_return=-1;
				try
				{				
					obj_dataset=new DataSet();
					
					obj_DataAdapter = new OleDbDataAdapter (str_sql,obj_con);
					obj_DataAdapter.Fill(obj_dataset);					
										
					str_msg="";					
										
					if(obj_DataAdapter!=null)
						obj_DataAdapter.Dispose();			
					obj_DataAdapter=null;	

					//buildxml for column header
					buildfldxml(ref obj_dataset, out str_columnxml);
					int_return=0;
				}
				catch(Exception e)
				{			
					str_msg=e.Message;					
					int_return=-1;
					errorlogger.logerror(e);
				}
				finally
				{
					if(obj_DataAdapter!=null)
						obj_DataAdapter.Dispose();
					obj_DataAdapter=null;
				}			
				return int_return;		
			}							



			/// <summary>
			/// Produces a Fields element with one Field per column of the first table, in ordinal
			/// order. Its DataField, Type and Scale children are the ones getcolumnsql, getdatatype
			/// and getscale later read from /model/Fields/Field. Type is the .NET type name such as
			/// Int32 or Decimal, which getdatatype matches after lowercasing. Every value passes
			/// through glbfunctions.encodexml before it is placed in the markup.
			/// </summary>
			private void buildfldxml(ref DataSet obj_dsbuild ,out string str_fldxml)
			{
				str_fldxml="";
				try
				{
					// The second test holds for any count, so the block runs whenever a first
					// table exists and gives an empty Fields element for zero columns. With no
					// tables at all, Tables[0] throws, and the error is logged and rethrown.
					if (obj_dsbuild.Tables[0].Columns.Count >0 || obj_dsbuild.Tables[0].Columns.Count.ToString()!=null)
					{
						str_fldxml=str_fldxml+"<Fields>";
						for(int int_count=0;int_count<obj_dsbuild.Tables[0].Columns.Count;int_count++)
						{
							// Name and id carry the column name and its zero-based ordinal; for
							// example, a third column Amount gives Name="Amount" id="2".
							str_fldxml=str_fldxml+"<Field Name=\""+glbfunctions.encodexml(obj_dsbuild.Tables[0].Columns[int_count].ColumnName)+"\" id=\""+glbfunctions.encodexml(obj_dsbuild.Tables[0].Columns[int_count].Ordinal.ToString())+"\">";				
							str_fldxml=str_fldxml+"<DataField>"+glbfunctions.encodexml(obj_dsbuild.Tables[0].Columns[int_count].ColumnName)+"</DataField>";		
							str_fldxml=str_fldxml+"<Type>"+glbfunctions.encodexml(obj_dsbuild.Tables[0].Columns[int_count].DataType.Name)+"</Type>";
							str_fldxml=str_fldxml+"<MaxLength>"+glbfunctions.encodexml(obj_dsbuild.Tables[0].Columns[int_count].MaxLength.ToString())+"</MaxLength>";		
							str_fldxml=str_fldxml+"<DisplayName>"+glbfunctions.encodexml(obj_dsbuild.Tables[0].Columns[int_count].ColumnName)+"</DisplayName>";		
							str_fldxml=str_fldxml+"<Visible>False</Visible>";		
							str_fldxml=str_fldxml+"<Scale></Scale>";		
							str_fldxml=str_fldxml+"<QueryName></QueryName>";		
							str_fldxml=str_fldxml+"</Field>";		
						}
						str_fldxml=str_fldxml+"</Fields>";
					}
				}
				catch(Exception e)
				{
					errorlogger.logerror(e);
					throw;
				}
			}							


			/// <summary>
			/// Fills one page into a table named tabledata. The adapter skips int_start rows and
			/// keeps at most int_pagesize, so start 20 with size 10 yields zero-based result rows
			/// 20 through 29. The server still runs the whole query, and the skipping happens as
			/// the adapter reads.
			/// </summary>
			private int getpagingdataset(string str_sql,int int_start ,int int_pagesize,out DataSet obj_dataset,out string str_msg)
			{				
				obj_dataset=null;
				str_msg="";
				// The command is created from obj_con before the try block, so if open never set a
				// connection, the exception reaches the caller instead of becoming -1.
				OleDbCommand cmd = obj_con.CreateCommand();
				OleDbDataAdapter obj_DataAdapter =null;				
				obj_dataset=new DataSet();

				int int_return=-1;

				try
				{
					obj_DataAdapter = new OleDbDataAdapter ();			
					
					cmd.CommandText = str_sql;
					obj_DataAdapter.SelectCommand = cmd;
					obj_DataAdapter.Fill(obj_dataset, int_start, int_pagesize, "tabledata");
					
					str_msg="";										
					if(obj_DataAdapter!=null)
						obj_DataAdapter.Dispose();			
					obj_DataAdapter=null;

					if(cmd!=null)
						cmd.Dispose();
					cmd=null;
					
					int_return=0;
				}
				catch(Exception e)
				{			
					str_msg=e.Message;
					errorlogger.logerror(e);
					int_return=-1;
				}
				finally
				{
					if(obj_DataAdapter!=null)
						obj_DataAdapter.Dispose();
					obj_DataAdapter=null;
					if(cmd!=null)
						cmd.Dispose();
					cmd=null;
				}			
				return int_return;		 				
			}


			/// <summary>
			/// Derives the procedure's parameters through OleDbCommandBuilder.DeriveParameters and
			/// returns parallel arrays of name, OleDbType name and size, in the order the provider
			/// lists them. If nothing is left after the removal, the arrays stay null and the
			/// result is 0. A derived list with no entries at all makes RemoveAt throw, which is
			/// returned as -1.
			/// </summary>
			public int getprocedureparameters(string str_procedurename,out string[] arr_parametername,out string[] arr_datatype,out string[] arr_size,out string str_msg)
			{
				int int_return=0;
				arr_parametername=null;
				arr_datatype=null;
				arr_size=null;
				str_msg="";

				OleDbCommand obj_command=null;
				int int_count=0;
				int int_rec=0;
				try
				{
					obj_command = new OleDbCommand();
					obj_command.Connection=obj_con;				
					obj_command.CommandType=CommandType.StoredProcedure;
					obj_command.CommandText =str_procedurename;
					OleDbCommandBuilder.DeriveParameters(obj_command);
					
					//Remove First Parameter (return values)
					obj_command.Parameters.RemoveAt(0);
					
					int_count =obj_command.Parameters.Count;
					if(int_count>0)
					{
						arr_parametername=new string[int_count];
						arr_datatype=new string[int_count];
						arr_size=new string[int_count];
						
						foreach(OleDbParameter obj_param in obj_command.Parameters)
						{
							arr_parametername[int_rec]=obj_param.ParameterName;
							arr_datatype[int_rec]=obj_param.OleDbType.ToString();
							arr_size[int_rec]=obj_param.Size.ToString();
							int_rec=int_rec+1;
						}						
					}										
										
					if(obj_command!=null)
						obj_command.Dispose();
					obj_command=null;

					int_return=0;
				}
				catch(Exception e)
				{			
					str_msg=e.Message;
					int_return=-1;
					errorlogger.logerror(e);
				}
				finally
				{					
					if(obj_command!=null)
						obj_command.Dispose();
					obj_command=null;
				}			
				return int_return;		
			}

			/// <summary>
			/// Builds the exec statement, runs it, and returns the rows with their count as text in
			/// str_count. With no where or order text the result is returned as is. Otherwise all
			/// rows are fetched first and then narrowed and sorted in memory by applyfilter, so
			/// str_count counts the filtered rows.
			/// </summary>
			public int getproceduredataset(XmlDocument obj_xmldoc,ArrayList arr_inputvariables,string str_wheresql,string str_ordersql,out string str_procedurequery,out string str_count,out DataSet obj_dataset,out string str_msg)
			{				
				int int_return=0;
				obj_dataset=null;
				str_msg="";				
				str_procedurequery="";

				str_count="";

				int_return=formprocedurequery(arr_inputvariables,obj_xmldoc,out str_procedurequery);
				if(str_procedurequery!="" && int_return ==0)
				{
					//apply filtering if availble
					if(str_wheresql.Trim()!="" || str_ordersql.Trim()!="")
					{
						// Both texts are trimmed and then adapted to DataTable.Select syntax. In
						// the where text the N prefix is dropped and % becomes *, so Name like
						// N'Sm%' becomes Name like 'Sm*'.
						str_wheresql=str_wheresql.Trim();
						// In the order text, a quote followed by a space becomes ] and every
						// remaining quote becomes [, so "Amount" desc becomes [Amount] desc.
						str_ordersql=str_ordersql.Trim();
						
						str_wheresql=str_wheresql.Replace("N'","'");
						str_wheresql=str_wheresql.Replace("%","*");
						
						//clear out paren						
						str_ordersql=str_ordersql.Replace("\" ","] ");
						str_ordersql=str_ordersql.Replace("\"","[");

						//apply filtering
						DataSet obj_dsbeforefilter;
						
						// The unfiltered result is kept only long enough to copy the matching
						// rows, and it is disposed afterwards whether or not filtering succeeded.
						int_return=this.execproceduredataset(str_procedurequery,out obj_dsbeforefilter,out str_msg);						
						if(int_return==0)
							int_return=this.applyfilter(obj_dsbeforefilter,str_wheresql,str_ordersql,out obj_dataset);						
						
							
						if(obj_dsbeforefilter!=null)
						{
							obj_dsbeforefilter.Dispose();
							obj_dsbeforefilter=null;
						}
						
					}
					else
					{
						//just run procedure as it  is
						int_return=this.execproceduredataset(str_procedurequery,out obj_dataset,out str_msg);						
					}

					// A failed run leaves no table, so str_count stays empty; otherwise it holds
					// the first table's row count, for example "42".
					if(obj_dataset!=null && obj_dataset.Tables.Count>0)
					{
						str_count=obj_dataset.Tables[0].Rows.Count.ToString();
					}

				}
				return int_return;
			}

			/// <summary>
			/// Copies the schema of the source DataSet, then imports into the copy the first-table
			/// rows that match str_where, in str_ordersql order. An empty where keeps every row. On
			/// a bad expression the error is logged, -1 is returned, and obj_result is the empty
			/// schema copy.
			/// </summary>
			private int applyfilter(DataSet obj_dataset,string str_where,string str_ordersql,out DataSet obj_result)
			{
				int int_return=0;
				obj_result=obj_dataset.Clone();

				try
				{
					DataRow[] obj_dr;
					obj_dr=obj_dataset.Tables[0].Select(str_where,str_ordersql);
					
					foreach(DataRow obj_row in obj_dr)
						obj_result.Tables[0].ImportRow(obj_row);
				}
				catch(Exception e)
				{			
					errorlogger.logerror(e);									
					int_return=-1;
				}
				return int_return;
			}
			
			/// <summary>
			/// Runs the exec text through an adapter and fills each result set it returns into a
			/// new DataSet.
			/// </summary>
			private int execproceduredataset(string str_execprocedure,out DataSet obj_dataset,out string str_msg)
			{
				int int_return=-1;
				str_msg="";
				obj_dataset=null;

				OleDbDataAdapter obj_DataAdapter =null;
				try
				{
					obj_DataAdapter= new OleDbDataAdapter (str_execprocedure,obj_con);
					obj_dataset=new DataSet();
					obj_DataAdapter.Fill(obj_dataset);
					
					obj_DataAdapter.Dispose();
					obj_DataAdapter=null;
					
					int_return=0;
				}
				catch(Exception e)
				{			
					str_msg=e.Message;
					int_return=-1;
					errorlogger.logerror(e);
				}
				finally
				{					
					if(obj_DataAdapter!=null)
						obj_DataAdapter.Dispose();
					obj_DataAdapter=null;
				}			
				return int_return;
			}

			/// <summary>
			/// Returns an empty name when the ProcedureName element is absent. A missing model or
			/// Query element throws, and the error is logged and rethrown.
			/// </summary>
			private string getprocedurename(XmlDocument obj_xmldoc)
			{
				string str_procedurename="";
				try
				{
					XmlNode obj_query=obj_xmldoc["model"]["Query"];				
					if(obj_query.SelectNodes("ProcedureName").Count>0)					
						str_procedurename=obj_query.SelectSingleNode("ProcedureName").InnerText;					
				}
				catch(Exception e)
				{
					errorlogger.logerror(e);
					throw;
				}
				return str_procedurename;
			}

			/// <summary>
			/// True when any entry's value slot is non-empty, so a list whose values are all empty
			/// counts as nothing passed. Each entry is cast to a string array.
			/// </summary>
			private bool checkvaluepassed(ArrayList arr_inputvariables)
			{
				bool	bool_return=false;
				if(arr_inputvariables!=null && arr_inputvariables.Count>0)
				{
					foreach(object obj in arr_inputvariables)
					{
						if(((string[])obj)[1].ToString()!="")
							bool_return=true;
					}
				}

				return bool_return;					
			}


			/// <summary>
			/// Builds the word exec, then the procedure name, then one quoted, comma-separated
			/// value per Parameter under /model/Parameters, in document order. Values come either
			/// all from the input list or all from each DefaultValue. Once any input value is
			/// non-empty, a parameter missing from the list gets '' rather than its default. Quotes
			/// are doubled: values 10 and O'Brien give exec proc '10','O''Brien'.
			/// </summary>
			private int formprocedurequery(ArrayList arr_inputvariables,XmlDocument obj_xmldoc,out string str_execprocedure)
			{
				int int_return=0;
				str_execprocedure="";

				string str_parameterCaption="";
				string str_parameterValue="";
				string str_parameterString="";
				
				bool bool_usenewvalues=false;
				XmlNode obj_parentnode=null;
				string str_procedurename="";
				try
				{	
					//procedurename
					str_procedurename=getprocedurename(obj_xmldoc);

					//check whether value passed from server
					bool_usenewvalues=checkvaluepassed(arr_inputvariables);

					XmlNodeList obj_parametersnodes=obj_xmldoc.SelectNodes("/model/Parameters");
					if(obj_parametersnodes.Count>0)
						obj_parentnode=obj_parametersnodes[0];

					str_parameterString="";
					if(obj_parentnode!=null)
					{				
						XmlNodeList obj_xmllist=obj_parentnode.SelectNodes("Parameter");
						if(obj_xmllist!=null)
						{
							int int_count=obj_xmllist.Count;					
							if(int_count>0)
							{
								for(int int_ctrl=0;int_ctrl<int_count;int_ctrl++)
								{									
									xmlutil.getattribute(null,obj_xmllist[int_ctrl],"Name",out str_parameterCaption);
									str_parameterValue="";
									if(bool_usenewvalues ==true)
									{
										//values injected from form layers..get them from array
										str_parameterValue=getvaluefromarray(arr_inputvariables,str_parameterCaption);
									}
									else
									{
										//get from deafualt value
										xmlutil.getvalue(obj_xmllist[int_ctrl],"DefaultValue",out str_parameterValue);
									}
								
									// A Parameter whose Name comes back empty adds no value to the
									// argument list.
									if(str_parameterCaption!="")
									{
										if(str_parameterString!="")
											str_parameterString=str_parameterString+",";
										// A null value is sent as ''.
										if(str_parameterValue==null)
											str_parameterValue="";

										str_parameterString=str_parameterString+"'"+str_parameterValue.Replace("'","''")+"'";
									}
								}
							}
						}
						obj_xmllist=null;
					}
					
					// With no parameters the statement is exec followed by the name and a trailing
					// space.
					str_execprocedure="exec "+str_procedurename+" "+str_parameterString;

					obj_parentnode=null;
					obj_parametersnodes=null;
				}
				catch(Exception e)
				{
					errorlogger.logerror(e);
					throw;
				}
				return int_return;
			}

			/// <summary>
			/// Returns the value of the first entry whose name equals str_parameter exactly, with
			/// case counting, or "" when no entry matches.
			/// </summary>
			private string getvaluefromarray(ArrayList arr_inputvariables,string str_parameter)
			{
				//string[0] colname
				//string[1] value
				string str_return="";
				if(arr_inputvariables!=null && arr_inputvariables.Count>0)
				{
					foreach(string[] arrVariable in arr_inputvariables)
					{
						if(arrVariable[0].ToString()== str_parameter)
						{
							str_return=arrVariable[1].ToString();
							return str_return;
						}
					}
				}
				return str_return;
			}

			//datasource method for procedure(get list of procedure available in the database)
			public int gettable(out DataSet obj_dataset,out string str_msg)
			{
				int int_return=-1;
				str_msg="";
				obj_dataset=null;

				OleDbDataAdapter obj_DataAdapter =null;
				try
				{
					// sys.procedures is the SQL Server catalog view of stored procedures, and the
					// NOLOCK hint reads it without waiting on locks.
					string str_sql="SELECT name FROM sys.procedures with(nolock) order by name asc";

					obj_DataAdapter= new OleDbDataAdapter (str_sql,obj_con);
					obj_dataset=new DataSet();
					obj_DataAdapter.Fill(obj_dataset);
					
					obj_DataAdapter.Dispose();
					obj_DataAdapter=null;
					
					int_return=0;
				}
				catch(Exception e)
				{	
					str_msg=e.Message;
					int_return=-1;
					errorlogger.logerror(e);
				}
				finally
				{					
					if(obj_DataAdapter!=null)
						obj_DataAdapter.Dispose();
					obj_DataAdapter=null;
				}			
				return int_return;			
			}

			/// <summary>
			/// Runs the given statement unchanged and fills its result sets into a new DataSet; no
			/// parameters or filtering are applied.
			/// </summary>
			public int getexternalcolumnname(string str_execprocedure,out DataSet obj_dataset,out string str_msg)
			{
				int int_return=-1;
				str_msg="";
				obj_dataset=null;

				OleDbDataAdapter obj_DataAdapter =null;
				try
				{
				
					obj_DataAdapter= new OleDbDataAdapter(str_execprocedure,obj_con);		
					obj_dataset=new DataSet();
					obj_DataAdapter.Fill(obj_dataset);					
					obj_DataAdapter.Dispose();
					obj_DataAdapter=null;
					
					int_return=0;
				}
				catch(Exception e)
				{	
					str_msg=e.Message;
					int_return=-1;
					errorlogger.logerror(e);
				}
				finally
				{					
					if(obj_DataAdapter!=null)
						obj_DataAdapter.Dispose();
					obj_DataAdapter=null;
				}			
				return int_return;			
			}

			/// <summary>
			/// Runs a statement that returns no rows, reopening obj_con first if it is closed.
			/// After close the field is null, so this returns -1 instead of reopening. Unlike the
			/// other methods, a failure here is not logged.
			/// </summary>
			public int Execute(string str_sql,out string str_msg)
			{				
				str_msg="";						
				int int_return=-1;
				OleDbCommand obj_com=new OleDbCommand();

				try
				{
					if(obj_con.State==ConnectionState.Closed)
						obj_con.Open();
					
					obj_com.Connection=obj_con;
					obj_com.CommandText =str_sql;
					obj_com.ExecuteNonQuery();				
										
					int_return=0;
				}
				catch(Exception e)
				{			
					str_msg=e.Message;					
					int_return=-1;
				}	
				finally
				{					
					obj_com.Dispose();
					obj_com=null;
				}		
				return int_return;			
			}
			
			
			/// <summary>
			/// Builds the select list from each DataField in document order. Fields with type code
			/// 1 or 30 from getdatatype are cast to decimal(13, scale) under their own name, so
			/// Amount with Scale 2 gives cast(Amount as decimal(13,2)) Amount. No Field nodes
			/// yields an empty string.
			/// </summary>
			public string getcolumnsql(XmlDocument obj_xmldoc)
			{
				int int_datatype=-1;
				string str_sql="";
				try
				{
					XmlNodeList obj_columNodes=obj_xmldoc.SelectNodes("/model/Fields/Field");

					if(obj_columNodes.Count>0)
					{
						string str_colname="";

						int int_scale=0;
						foreach (XmlNode node in obj_columNodes)
						{
							if(str_sql!="")							
								str_sql=str_sql+",";
						
							str_colname=node.SelectSingleNode("DataField").InnerText;
							int_datatype=getdatatype(node.SelectSingleNode("DataField").InnerText,obj_xmldoc);
							if(int_datatype==1 || int_datatype==30)
							{
								int_scale=getscale(node.SelectSingleNode("DataField").InnerText,obj_xmldoc);
								str_colname="cast(" + str_colname + " as decimal(13," + int_scale + ")) "+ str_colname;
							}

							str_sql=str_sql+str_colname;
						}
					}
					obj_columNodes=null;
				}
				catch(Exception e)
				{
					errorlogger.logerror(e);
					throw;
				}
				return str_sql;
			}

			/// <summary>
			/// Joins the model's Conditions into one where text, taking each condition's text from
			/// karomisql.rep_getwherecondition. A condition's option goes before it only when
			/// earlier text exists, so X then Y with option and gives X and Y, and the first
			/// condition's option is never used. No conditions gives an empty string.
			/// </summary>
			public string getfieldsql(XmlDocument obj_xmldoc)
			{
				karomisql obj_karomisql=new karomisql();

				string str_externalext="";
				try
				{
					XmlNodeList obj_conditionnNodes=obj_xmldoc.SelectNodes("/model/Conditions/Condition");
					
					string str_option="";
					string str_fieldname="";
					string str_operator="";
					string str_conditionExt="";
					string str_customext="";
					string str_condition="";
					string str_renderingfield="";
					if(obj_conditionnNodes.Count>0)
					{						
						int int_type=0;

						foreach (XmlNode node in obj_conditionnNodes)
						{	
							str_option=node.SelectSingleNode("option").InnerText;
							if(str_externalext!="") 
								str_externalext=str_externalext+" "+str_option+" ";

							str_fieldname=node.SelectSingleNode("colname").InnerText;
							str_operator=node.SelectSingleNode("operator").InnerText;
							str_conditionExt=node.SelectSingleNode("condext").InnerText;
							str_customext=node.SelectSingleNode("customext").InnerText;
						
							int_type=getdatatype(str_fieldname,obj_xmldoc);
							
							//get condition external , entry field									
							str_condition="";							
							// str_renderingfield is shared by reference across all conditions and
							// is not reset between them.
							obj_karomisql.rep_getwherecondition(str_fieldname,str_operator,str_conditionExt,str_customext,int_type,"","",out str_condition,ref str_renderingfield);								
							str_externalext=str_externalext+str_condition;
						}

					}

				}
				catch(Exception e)
				{
					errorlogger.logerror(e);
					throw;
				}
				finally
				{
					obj_karomisql.Dispose();
					obj_karomisql=null;
				}
				return str_externalext;
			}

			/// <summary>
			/// Finds the Type of the Field whose DataField matches, lowercases it, and maps string
			/// to 2; decimal, int16 and int32 to 1; and money and smallmoney to 30. Any other type,
			/// or no match, stays 2, and if several Fields match, the last one wins. A name
			/// containing an apostrophe ends the XPath literal early, and the resulting error is
			/// logged and rethrown.
			/// </summary>
			private int getdatatype(string str_colname,XmlDocument obj_xmldoc)
			{
				XmlNodeList obj_columNodes;
				string str_xpath="";
				string str_datatype="";
				int int_datatype=2;
				try
				{
					str_xpath="/model/Fields/Field"+"[DataField[.='"+str_colname+"']]";					
					obj_columNodes=obj_xmldoc.SelectNodes(str_xpath);					
					if(obj_columNodes.Count>0)
					{																								
						foreach(object obj in obj_columNodes)
							str_datatype=((XmlNode)obj).SelectSingleNode("Type").InnerText;												
					}
					str_datatype=str_datatype.ToLower();

					if(str_datatype=="string")
						int_datatype=2;	//string
					else if(str_datatype=="decimal")//decimal
						int_datatype=1;	
					else if(str_datatype=="int16")//smallint
						int_datatype=1;	
					else if(str_datatype=="int32")//int
						int_datatype=1;								
					else if(str_datatype=="money")//money
						int_datatype=30;	
					else if(str_datatype=="smallmoney")//smallmoney
						int_datatype=30;	
				
					obj_columNodes=null;
				}
				catch(Exception e)
				{
					errorlogger.logerror(e);
					throw;
				}
				return int_datatype;
			}

			/// <summary>
			/// Reads the Scale text of the first matching Field. Empty, missing or non-numeric text
			/// gives 0, so "2" gives 2 and "two" gives 0.
			/// </summary>
			private int getscale(string str_colname,XmlDocument obj_xmldoc)
			{
				XmlNodeList obj_columNodes;				
				string str_xpath="";
				string str_datatype="";
				int int_scale=0;
				try
				{
					str_xpath="/model/Fields/Field"+"[DataField[.='"+str_colname+"']]"+"/Scale";
					obj_columNodes=obj_xmldoc.SelectNodes(str_xpath);					
					if(obj_columNodes.Count>0)
					{						
						str_datatype=obj_columNodes[0].InnerText;
					}
					
					if( str_datatype!="" && !Int32.TryParse(str_datatype,out int_scale))
						int_scale=0;
				
					obj_columNodes=null;
				}
				catch(Exception e)
				{
					errorlogger.logerror(e);
					throw;
				}
				return int_scale;
			}



			/// <summary>
			/// Formats the SQL through a placeholder object given this provider's user and db, and
			/// always returns 0.
			/// </summary>
			private int getformattedsql(string str_viewsql,out string str_sql)
			{
				int int_return=0;
				placeholder obj_placeholder=new placeholder();
				obj_placeholder.loggedinuser=obj_user;
				obj_placeholder.db=obj_db;					
				obj_placeholder.formatsql(str_viewsql,out str_sql);
				obj_placeholder.Dispose();

				return int_return;
			}

			/// <summary>
			/// Builds the result and count SQL, formats both, and runs them. Paged mode counts
			/// first and loads rows only if the count succeeds, taking either all rows
			/// (bool_showall) or int_pagesize rows from int_start. Unpaged mode skips the count and
			/// leaves str_count empty. str_actualsql is the SQL before formatting and str_formatsql
			/// the SQL after.
			/// </summary>
			public int getsqldataset(bool bool_paged,bool bool_showall,XmlDocument obj_xmldoc,int int_start,
				int int_pagesize,string str_wheresql,string str_extraorder,out DataSet obj_dataset,out string	str_msg,
				out string str_actualsql,out string str_formatsql,out string str_count)
			{				
				string str_resultsql="";
				
				obj_dataset=null;
				string 	str_countsql="";
				
				str_count="";

				int int_return=0;
				string str_formattedsql_result="";
				string str_formattedsql_count="";
				createsql(str_wheresql,str_extraorder,obj_xmldoc,out str_resultsql,out str_countsql);				
					
				if(bool_paged)
				{
					str_actualsql=str_resultsql;
					getformattedsql(str_resultsql,out str_formattedsql_result);					
					str_formatsql=str_formattedsql_result;

					getformattedsql(str_countsql,out str_formattedsql_count);
					
					// When debug mode is 1, the formatted SQL is written to the log before it
					// runs.
					if(glbfunctions.debugmode()==1)
					{
						errorlogger.logmessage(str_formatsql);
						errorlogger.logmessage(str_formattedsql_count);
					}

					int_return=this.getrecordcount(str_formattedsql_count,out str_count,out str_msg);		
					if(int_return==0)
					{
						if(bool_showall==true)
						{
							int_return=this.getdataset(str_formattedsql_result,out obj_dataset,out str_msg);								
						}
						else
						{
							int_return=this.getpagingdataset(str_formattedsql_result,int_start,int_pagesize,out obj_dataset,out str_msg);								
							bool_paged=true;
						}
					}
				}
				else
				{					
					str_actualsql=str_resultsql;
					getformattedsql(str_resultsql,out str_formattedsql_result);
					
					str_formatsql=str_formattedsql_result;
					if(glbfunctions.debugmode()==1)
					{
						errorlogger.logmessage(str_formatsql);
					}
					
					int_return=this.getdataset(str_formattedsql_result,out obj_dataset,out str_msg);							
				}
				return int_return;
			}

			/// <summary>
			/// Assembles Select with the columns from the derived table (CommandText) a, then adds
			/// where and order by. The count query uses the same table and where but no order by.
			/// Model conditions and the external where are joined with and, so A=1 plus B=2 gives
			/// where A=1 and B=2. A non-empty str_extraorder replaces the model's Orders entirely.
			/// </summary>
			public void createsql(string str_externalwhere,string str_extraorder,XmlDocument obj_xmldoc,out string str_resultsql,out string	str_countsql)
			{
				string 	str_querysql="";
				string 	str_columnsql="";
				string 	str_wheresql="";
				string 	str_ordersql="";
				str_resultsql="";
				str_countsql="";

				try
				{
					str_querysql=getquerysql(obj_xmldoc);
					str_columnsql=getcolumnsql(obj_xmldoc);
					str_wheresql=getfieldsql(obj_xmldoc);	
					
					if(str_extraorder=="" || str_extraorder==null)				
						str_ordersql=getordersql(obj_xmldoc);
					else
						str_ordersql=str_extraorder;		

					//wheresql on master view
					if(str_externalwhere!="" && str_externalwhere!=null)
					{
						if(str_wheresql!="" && str_wheresql!=null)
							str_wheresql=str_wheresql+" and "+str_externalwhere;					
						else
							str_wheresql=str_externalwhere;
					}

					str_resultsql="Select "+str_columnsql+" from ("+str_querysql+") a ";							
					str_countsql="Select Count(*) from ("+str_querysql+") a ";							
					if(str_wheresql!="")
					{
						str_resultsql=str_resultsql+" where "+str_wheresql;						
						str_countsql=str_countsql+" where "+str_wheresql;						
					}

					if(str_ordersql!="")
					{
						str_resultsql=str_resultsql+" order by "+str_ordersql;						
					}
				}
				catch(Exception e)
				{
					errorlogger.logerror(e);
					throw;
				}
			}

			/// <summary>
			/// Joins each Order's colname and coltype as comma-separated pairs, for example Name
			/// asc,Amount desc. No Order nodes gives an empty order.
			/// </summary>
			private string getordersql(XmlDocument obj_xmldoc)
			{
				string str_columnname="";
				string str_ordersql="";
				string str_ordertype="";
								
				try
				{
					XmlNodeList obj_orderNodes=obj_xmldoc.SelectNodes("/model/Orders/Order");
					
					if(obj_orderNodes.Count>0)
					{
						foreach (XmlNode node in obj_orderNodes)
						{
							if(str_ordersql!="")
								str_ordersql=str_ordersql+",";								

							str_columnname=node.SelectSingleNode("colname").InnerText;
							str_ordertype=node.SelectSingleNode("coltype").InnerText;							
							str_ordersql=str_ordersql+str_columnname+" "+str_ordertype;
						}
					}
				}
				catch(Exception e)
				{
					
					errorlogger.logerror(e);
					throw;
				}
				return str_ordersql;
			}

			/// <summary>
			/// A missing CommandText or Query element throws, and the error is logged and rethrown.
			/// </summary>
			private string getquerysql(XmlDocument obj_xmldoc)
			{
				
				string str_querysql="";
				try
				{				
					str_querysql=obj_xmldoc["model"]["Query"].SelectSingleNode("CommandText").InnerText;
				}
				catch(Exception e)
				{
					errorlogger.logerror(e);
					throw;
				}
				return str_querysql;
			}			

			/// <summary>
			/// Closes the connection if it is open, then disposes it and nulls the field. A later
			/// call finds no connection and returns 0, and query methods fail until open runs
			/// again.
			/// </summary>
			public int close()
			{
				int int_return=0;
				try
				{									
					if(obj_con!=null)
					{
						if (obj_con.State==ConnectionState.Open)
						{
							obj_con.Close();
							int_return=0;
						}
						obj_con.Dispose();
					}
					obj_con=null;					
				}
				catch(Exception e)
				{			
					errorlogger.logerror(e);
					int_return=-1;	
				}	
				return int_return;			
			}
			
			/// <summary>
			/// Only the disposing path does work: it closes the connection and marks the instance
			/// disposed, so repeated Dispose calls close only once. The finalizer path leaves the
			/// connection alone.
			/// </summary>
			protected virtual void Dispose(bool disposedStatus)
			{
				if(IsDisposed==false)
				{
					if (disposedStatus==true)
					{
						close();											

						IsDisposed=true;
					}
				}
			}

			/// <summary>
			/// Runs only when Dispose was not called, because Dispose suppresses finalization, and
			/// it does no cleanup.
			/// </summary>
			~sqloledbprovider()
			{
				Dispose(false);
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}			

		}	
	}
}
