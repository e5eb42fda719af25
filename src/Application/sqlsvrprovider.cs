using System;
using System.Data;
using Fendetec.Util;
using System.Xml;
using System.Collections;
using Fendetec.Security;

namespace Fendetec.Application
{
    /// <summary>
    /// Wraps a single SqlConnection for one caller. Query methods report failure as -1 with the
    /// exception text in str_msg, and success as 0. Methods that read the model XML log errors and
    /// rethrow them instead.
    /// </summary>
    public class sqlsvrprovider : IDataProviders, IDisposable
    {
        /// <summary>
        /// Assigned only by open and cleared by close. Every query method uses it as it is, so open
        /// has to come first. Only Execute reopens a connection left in the Closed state.
        /// </summary>
        System.Data.SqlClient.SqlConnection obj_con;
        
        /// <summary>
        /// Shared by all methods. Each call overwrites it with its own outcome.
        /// </summary>
        int int_status = -1;
        
        /// <summary>
        /// No connection exists until open is called.
        /// </summary>
        public sqlsvrprovider()
        {

        }

        bool IsDisposed = false;
        karomidb _obj_db;
        /// <summary>
        /// Gets or sets the DatabaseType.
        /// </summary>
        public karomidb db
        {
            get
            {
                return _obj_db;
            }
            set
            {
                _obj_db = value;
            }
        }

        user _obj_user;
        /// <summary>
        /// Gets the user.
        /// </summary>
        public user user
        {
            get
            {
                return _obj_user;
            }
            set
            {
                _obj_user = value;
            }
        }


        /// <summary>
        /// To open connection.
        /// </summary>
        /// <param name="str_connstr">connection string.</param>
        /// <returns>int success status<para>if return value is -1, opening connection fails</para><para>if return value is 0, successfull</para></returns>
        public int open(string str_connstr,out string str_msg)
        {
            str_msg = "";
			try
			{
				obj_con = new System.Data.SqlClient.SqlConnection(str_connstr);
				obj_con.Open();
                str_msg = "";
				// 0 means the connection opened; on failure the message is returned in str_msg.
				int_status = 0;
			}
			catch(Exception ex)
			{
                str_msg = ex.Message;
				int_status = -1;
            }
			return int_status;
        }

        /// <summary>
        /// To get the rowcount of the sql
        /// </summary>
        /// <param name="str_sql">SQL statement to get recount</param>
        /// <param name="str_return">out parameter returns the rowcount of the sql</param>
        /// <returns>int success status<para>if return value is -1, failure</para><para>if return value is 0, successfull</para></returns>
        public int getrecordcount(string str_sql,out string str_return,out string str_msg)
        {
            System.Data.SqlClient.SqlCommand obj_command = new System.Data.SqlClient.SqlCommand();
            System.Data.SqlClient.SqlDataReader obj_dr = null;
            str_return="";
            str_msg = "";

            try
			{
                obj_command.Connection=obj_con;
                obj_command.CommandText=str_sql;
                obj_dr=obj_command.ExecuteReader();
				
                // Only the first column of the first row is read, as with a Count(*) query. When
                // there are no rows, str_return stays "".
                if (obj_dr.Read())
				{
                    str_return = obj_dr.GetValue(0).ToString();
				}
                
                obj_dr.Close();
                if (obj_command != null)
                {
                    obj_command.Dispose();
                }
                obj_command = null;
                obj_dr.Dispose();
                obj_dr = null;
                str_msg = "";
				int_status = 0;
            }
            catch (Exception ex)
            {
                str_msg = ex.Message;
                int_status = -1;
            }
            finally
            {
                if (obj_command != null)
                {
                    obj_command.Dispose();
                }
                obj_command = null;
                if (obj_dr != null)
                {
                    obj_dr.Dispose();
                }
                obj_dr = null;
            }
			return int_status;
		}

        public int getcolumndetail(string str_sql, out string str_columnxml, out DataSet obj_dataset, out string str_msg)
        {
            System.Data.SqlClient.SqlDataAdapter obj_dadapter = new System.Data.SqlClient.SqlDataAdapter();
            str_msg = "";
            str_columnxml = "";
            obj_dataset = new DataSet();
            try
            {
                obj_dadapter = new System.Data.SqlClient.SqlDataAdapter(str_sql, obj_con);
                obj_dadapter.Fill(obj_dataset);
                if (obj_dadapter != null)
                {
                    obj_dadapter.Dispose();
                }
                obj_dadapter = null;
                str_msg = "";

                // The DataSet keeps its rows after the adapter is disposed, so the field XML can
                // still be built here.
                buildfldxml(ref obj_dataset, out str_columnxml);

                int_status = 0;
            }
            catch (Exception ex)
            {
                str_msg = ex.Message;
                int_status = -1;
            }
            finally
            {
                if (obj_dadapter != null)
                {
                    obj_dadapter.Dispose();
                }

                obj_dadapter = null;
            }

            return int_status;
        }
        
        /// <summary>
        /// Build field xml from the dataset 
        /// </summary>
        /// <param name="obj_dsbuild">ref dataset from which field xml is built</param>
        /// <param name="str_fldxml">out paramater which returns the xml string of the dataset</param>
        private void buildfldxml(ref DataSet obj_dsbuild, out string str_fldxml)
        {
            str_fldxml = "";
            try
            {
                if (obj_dsbuild.Tables[0].Columns.Count > 0 || obj_dsbuild.Tables[0].Columns.Count.ToString() != null)
                {
                    str_fldxml = str_fldxml + "<Fields>";
                    // One Field element is written per column of Tables[0]. Name, DataField and
                    // DisplayName all hold the column name, and id holds the column ordinal.
                    // Visible is always False, and Scale and QueryName are always empty. If the
                    // query returned no table, Tables[0] throws; the exception is logged and
                    // rethrown, and getcolumndetail turns it into -1.
                    for (int intCounter = 0; intCounter < obj_dsbuild.Tables[0].Columns.Count; intCounter++)
                    {
                        str_fldxml = str_fldxml + "<Field" +
                            " Name=\"" + glbfunctions.encodexml(obj_dsbuild.Tables[0].Columns[intCounter].ColumnName) + "\"";
                        str_fldxml = str_fldxml + " id=\"" + glbfunctions.encodexml(obj_dsbuild.Tables[0].Columns[intCounter].Ordinal.ToString()) + "\">";
                        str_fldxml = str_fldxml + "<DataField>" + glbfunctions.encodexml(obj_dsbuild.Tables[0].Columns[intCounter].ColumnName) + "</DataField>";
                        str_fldxml = str_fldxml + "<Type>" + glbfunctions.encodexml(obj_dsbuild.Tables[0].Columns[intCounter].DataType.Name) + "</Type>";
                        str_fldxml = str_fldxml + "<MaxLength>" + glbfunctions.encodexml(obj_dsbuild.Tables[0].Columns[intCounter].MaxLength.ToString()) + "</MaxLength>";
                        str_fldxml = str_fldxml + "<DisplayName>" + glbfunctions.encodexml(obj_dsbuild.Tables[0].Columns[intCounter].ColumnName) + "</DisplayName>";
                        str_fldxml = str_fldxml + "<Visible>False</Visible>";
                        str_fldxml = str_fldxml + "<Scale></Scale>";
                        str_fldxml = str_fldxml + "<QueryName></QueryName>";
                        str_fldxml = str_fldxml + "</Field>";
                    }
                    str_fldxml = str_fldxml + "</Fields>";
                }
            }
           catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }      
        }

        /// <summary>
        /// Method declared to achieve the retrieval of the data from database specified
        /// </summary>
        /// <param name="str_sql">sql query to get the recordset</param>
        /// <param name="obj_dataset">out parameter returns the records qualifies for the query</param>
        /// <returns></returns>
        private int getdataset(string str_sql, out DataSet obj_dataset, out string str_msg)
        {
            System.Data.SqlClient.SqlDataAdapter obj_dadapter = new System.Data.SqlClient.SqlDataAdapter();
            str_msg = "";
            obj_dataset = new DataSet();
            try
            {
                obj_dadapter = new System.Data.SqlClient.SqlDataAdapter(str_sql, obj_con);
                obj_dadapter.Fill(obj_dataset);
                if(obj_dadapter!=null)
                {
                    obj_dadapter.Dispose();
                }
                obj_dadapter = null;
                str_msg = "";
                int_status = 0;
            }
            catch(Exception ex)
            {
                str_msg = ex.Message;
                int_status = -1; 
            }
            finally
            {
                if (obj_dadapter != null)
                {
                    obj_dadapter.Dispose();
                }

                obj_dadapter = null;
            }

            return int_status;
        }

        /// <summary>
        /// Method declared to achieve the retrieval of the data from database specified
        /// </summary>
        /// <param name="str_sql">sql query to get the recordset</param>
        /// <param name="obj_dataset">out parameter returns the records qualifies for the query</param>
        /// <param name="int_endrecord">The end recordcount</param>
        /// <param name="int_start">The start of recordcount</param>
        private int getpagingdataset(string str_sql, int int_start, int int_endrecord, out DataSet obj_dataset, out string str_msg)
        {
            // This runs before the try, so a null connection throws here instead of returning -1.
            System.Data.SqlClient.SqlCommand obj_command = obj_con.CreateCommand();
            System.Data.SqlClient.SqlDataAdapter obj_da = new System.Data.SqlClient.SqlDataAdapter();
            str_msg = "";
            obj_dataset = new  DataSet();

            try
            {
                obj_command.CommandText = str_sql;
                obj_da.SelectCommand = obj_command;
                // Fill skips the first int_start rows of the result and keeps at most
                // int_endrecord - int_start rows, in a table named "tabledata". For example, start
                // 40 and end 60 give rows 40 to 59 (zero-based), 20 rows. The server still runs
                // the whole query, and the skipped rows are read and thrown away on the client.
                obj_da.Fill(obj_dataset, int_start, int_endrecord - int_start, "tabledata");


                str_msg = "";

                if (obj_da != null)
                {
                    obj_da.Dispose();
                }

                obj_da = null;

                if (obj_command != null)
                {
                    obj_command.Dispose();
                }

                obj_command = null;

                int_status = 0;
            }
            catch (Exception ex)
            {
                str_msg = ex.Message;
                int_status = -1;
            }
            finally
            {
                if (obj_da != null)
                {
                    obj_da.Dispose();
                }

                obj_da = null;

                if (obj_command != null)
                {
                    obj_command.Dispose();
                }

                obj_command = null;

            }
            return int_status;
        }

        /// <summary>
        /// To close the connection for the database.
        /// </summary>
        /// <returns>int success status<para>if return value is -1, closing connection fails</para><para>if return value is 0, successfull</para></returns>
        public int close()
        {
            try
            {
                if (obj_con != null)
                {
                    if (obj_con.State == ConnectionState.Open)
                    {
                        obj_con.Close();
                        obj_con.Dispose();
                        obj_con = null;
                        int_status = 0;
                    }
                }
            }
            catch (Exception)
            {
                int_status = -1;
            }
            return int_status;
        }

        /// <summary>
        /// To get the parameters of the procedure given
        /// </summary>
        /// <param name="str_procedurename">procedurename for which parameters are to be retrieved</param>
        /// <param name="arr_parametername">out parameter which returns procedure parameter names</param>
        /// <param name="arr_datatype">out parameter which returns procedure parameter datatype</param>
        /// <param name="arr_size">out parameter which returns size of the parameter</param>
        /// <returns>int success status<para>if return value is -1, failure</para><para>if return value is 0, successfull</para></returns>
        public int getprocedureparameters(string str_procedurename, out string[] arr_parametername,out string[] arr_datatype, out string[] arr_size, out string str_msg)
        {
            arr_parametername = null;
            arr_datatype = null;
            arr_size = null;
            str_msg = "";

            System.Data.SqlClient.SqlCommand obj_command = null;
            int int_paramcount = 0;
            int int_count = 0;

            try
            {
                obj_command = new System.Data.SqlClient.SqlCommand();
                obj_command.Connection = obj_con;
                // DeriveParameters works only for StoredProcedure commands, and it queries the
                // server over the open connection.
                obj_command.CommandType = CommandType.StoredProcedure;
                obj_command.CommandText = str_procedurename;

                System.Data.SqlClient.SqlCommandBuilder.DeriveParameters(obj_command);

                // DeriveParameters puts the procedure's return value first in the collection.
                // Removing index 0 leaves only the declared parameters. For a procedure with no
                // parameters the count drops to 0 and the three arrays stay null.
                obj_command.Parameters.RemoveAt(0);
                int_paramcount = obj_command.Parameters.Count;

                if (int_paramcount > 0)
                {
                    arr_parametername = new string[int_paramcount];
                    arr_datatype = new string[int_paramcount];
                    arr_size = new string[int_paramcount];

                    // The three arrays are parallel: index i in each describes the same parameter,
                    // in collection order. The data type is the SqlDbType name, such as
                    // "NVarChar".
                    foreach (System.Data.SqlClient.SqlParameter obj_param in obj_command.Parameters)
                    {
                        arr_parametername[int_count]  = obj_param.ParameterName;
                        arr_datatype[int_count] = obj_param.SqlDbType.ToString();
                        arr_size[int_count] = obj_param.Size.ToString();
                        int_count = int_count + 1;
                    }
                }

                if (obj_command != null)
                {
                    obj_command.Dispose();
                }

                obj_command = null;

                int_status = 0;
            }
            catch(Exception ex)
            {
                str_msg = ex.Message;
                int_status = -1;
            }
            finally
            {
                if (obj_command != null)
                {
                    obj_command.Dispose();
                }

                obj_command = null;

            }
            return int_status;
        }

        /// <summary>
        /// To get the parameters of the procedure given
        /// </summary>
        /// <param name="obj_xmldoc">xml document from which procedure name,parametername list are retrieved</param>
        /// <param name="arr_inputvariables">arraylist of values for input parameters</param>
        /// <param name="str_wheresql">where clause sql of the generated query</param>
        /// <param name="str_ordersql">order by clause sql of the generated query</param>
        /// <param name="str_procedurequery">out parameter which returns procedure query</param>
        /// <param name="str_count">out paramater which returns the record count</param>
        /// <param name="obj_dataset">out paramter which returns outcome of the procedure</param>
        /// <returns>int success status<para>if return value is -1, failure</para><para>if return value is 0, successfull</para></returns> 
        public int getproceduredataset(XmlDocument obj_xmldoc, ArrayList arr_inputvariables,string str_wheresql,string str_ordersql, out string str_procedurequery,out string str_count, out DataSet obj_dataset, out string str_msg)
        {
            int int_opstatus = 0;
            obj_dataset = null;
            str_msg = "";
            str_procedurequery = "";
            str_count = "";


            int_opstatus = formprocedurequery(arr_inputvariables, obj_xmldoc, out str_procedurequery);
            // Errors while reading the XML are logged and rethrown by formprocedurequery, so they
            // reach the caller as exceptions rather than as -1.
            if (str_procedurequery != "" && int_opstatus == 0)
            {
                // str_wheresql and str_ordersql must not be null, because Trim is called on both.
                str_wheresql = str_wheresql.Trim();
                str_ordersql = str_ordersql.Trim();
                if ((str_wheresql != "") || (str_ordersql != ""))
                {
                    // These rewrites turn T-SQL text into DataTable.Select expression syntax. The
                    // N'..' Unicode prefix becomes a plain literal, and the % wildcard becomes *.
                    // For example, Name like N'Ab%' becomes Name like 'Ab*'.
                    str_wheresql = str_wheresql.Replace("N'", "'");
                    str_wheresql = str_wheresql.Replace("%", "*");
                    // The order of these two replaces matters. A closing quote followed by a space
                    // becomes ] first, then every remaining quote becomes [. For example, "Name"
                    // desc becomes [Name] desc. Swapping the two lines would turn both quotes into
                    // [.
                    str_ordersql = str_ordersql.Replace("\" ", "] ");
                    str_ordersql = str_ordersql.Replace("\"", "[");
                    DataSet new_obj_dataset;
                    // The procedure's whole result is fetched, then filtered and sorted in memory.
                    // The where and order text therefore applies to the procedure's output
                    // columns, not to its tables.
                    int_opstatus = execproceduredataset(str_procedurequery, out new_obj_dataset, out str_msg);
                    if (applyfilter(new_obj_dataset, str_wheresql, str_ordersql, out obj_dataset) != 0)
                    {
                        int_opstatus = -1;
                    }
                    // Only the unfiltered copy is disposed. The rows imported into obj_dataset
                    // stay with it.
                    if (new_obj_dataset != null)
                    {
                        new_obj_dataset.Dispose();
                        new_obj_dataset = null;
                    }
                }
                else
                {
                    int_opstatus = execproceduredataset(str_procedurequery, out obj_dataset, out str_msg);
                }

                if (obj_dataset != null && obj_dataset.Tables.Count > 0)
                {
                    // When a filter was applied, this is the row count after filtering.
                    str_count = obj_dataset.Tables[0].Rows.Count.ToString();
                }

            }
            return int_opstatus;
        }

        /// <summary>
        /// Apply Filter
        /// </summary>
        /// <param name="obj_dataset">DataSet object parameter which has data to be filtered</param>
        /// <param name="str_where">string parameter which holds where clause</param>
        /// <param name="str_ordersql">string parameter which holds order by clause</param>
        /// <param name="obj_result">out parameter which retun filtered dataset</param>
        /// <returns>int success status<para>if return value is -1,failed op</para><para>if return value is 0, successful op</para></returns> 
        private int applyfilter(DataSet obj_dataset, string str_where, string str_ordersql, out DataSet obj_result)
        {
            int intopstatus = 0;
            // Clone copies the schema and no rows. Only Tables[0] is filtered, so any other tables
            // in the result stay empty. If Select throws, the caller still gets this empty clone,
            // with -1.
            obj_result = obj_dataset.Clone();
            try
            {
                // The filter and sort use DataColumn expression syntax. An empty filter keeps
                // every row, and the rows are imported in the sorted order. An invalid expression
                // is logged, and the method returns -1.
                DataRow[] arr_resultrows = obj_dataset.Tables[0].Select(str_where, str_ordersql);
                foreach (DataRow dr in arr_resultrows)
                {
                    obj_result.Tables[0].ImportRow(dr);
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                intopstatus = -1;
            }
            return intopstatus;
        }

        /// <summary>
        /// Execs the procedure dataset.
        /// </summary>
        /// <param name="str_execprocedure">The SP query to be executed.</param>
        /// <param name="obj_dataset">out paramter returns the dataset.</param>
        /// <returns>int success status<para>if return value is -1, failure</para><para>if return value is 0, successfull</para></returns> 
        public int execproceduredataset(string str_execprocedure, out DataSet obj_dataset, out string str_msg)
        {
            int int_opstatus = 0;
            str_msg = "";
            obj_dataset = null;

            System.Data.SqlClient.SqlDataAdapter obj_da = new System.Data.SqlClient.SqlDataAdapter();


            try
            {
                obj_da = new System.Data.SqlClient.SqlDataAdapter(str_execprocedure, obj_con);
                obj_dataset = new DataSet();
                obj_da.Fill(obj_dataset);

                if (obj_da != null)
                {
                    obj_da.Dispose();
                }

                obj_da = null;
                int_opstatus = 0;
            }
            catch (Exception ex)
            {
                str_msg = ex.Message;
                int_opstatus = -1;
            }
            finally
            {
                if (obj_da != null)
                {
                    obj_da.Dispose();
                }

                obj_da = null;

            }


            return int_opstatus;
        }


        /// <summary>
        /// To retrieve the procedure name from the programmemxml
        /// </summary>
        /// <param name="obj_xmldoc">input parameter xmldoc from which the PROCEDURENAME node is searched and value retrieved</param>
        /// <returns>return value string which has the procedurename</returns>
        private string getprocedurename(XmlDocument obj_xmldoc)
        {
            XmlNode obj_xnode;
            string str_procedurename = "";
            try
            {

                // The indexers return the first child element with that name. A missing model or
                // Query element throws; the exception is logged and rethrown. A missing
                // ProcedureName gives "".
                obj_xnode = obj_xmldoc["model"]["Query"];
                if (obj_xnode.SelectNodes("ProcedureName").Count > 0)
                {
                    str_procedurename = obj_xnode.SelectSingleNode("ProcedureName").InnerText;
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }
            return str_procedurename;
        }


        /// <summary>
        /// To validate whether the arraylist of input parameter values has atleast one value.
        /// </summary>
        /// <param name="arr_inputvariables">arraylist of input parameter values</param>
        /// <returns>bool value <para>if true - one value exist atleast for a parameter</para><para>if false - no input values</para></returns>
        private bool checkvaluepassed(ArrayList arr_inputvariables)
        {
            bool bool_value = false;
            if (arr_inputvariables != null && arr_inputvariables.Count > 0)
            {
                foreach (object obj in arr_inputvariables)
                {
                    // Every element of the list must be a string[] with the name at [0] and the
                    // value at [1]. Any other element type throws InvalidCastException.
                    if (((string[])obj)[1].ToString() != "")
                    {
                        bool_value = true;
                    }
                }
            }

            return bool_value;
        }

        /// <summary>
        /// To formulate the sp query from the  programmemxml  and input parameter values
        /// </summary>
        /// <param name="arr_inputvariables">arraylist of input values to the parameters</param>
        /// <param name="obj_xmldoc">xmldoc from which parameter names and procedurename are retrieved to formulate the query</param>
        /// <param name="str_execprocedure">out parameter which returns the formulated procedure query</param>
        /// <returns>int success status<para>if return value is -1, failure</para><para>if return value is 0, successfull</para></returns> 
        public int formprocedurequery(ArrayList arr_inputvariables,XmlDocument obj_xmldoc, out string str_execprocedure)
        {
            int int_opstatus = 0;
            str_execprocedure = "";
            string str_parametername = "";
            string str_parameter = "";
            string str_params = "";
            bool bool_value = false;
            XmlNode obj_xnode_params = null;
            string str_procedurename = "";
            try
            {

                str_procedurename = getprocedurename(obj_xmldoc);

                bool_value = checkvaluepassed(arr_inputvariables);

                // Only the first /model/Parameters node is used.
                XmlNodeList obj_nodelist = obj_xmldoc.SelectNodes("/model/Parameters");
                if (obj_nodelist.Count > 0)
                {
                    obj_xnode_params = obj_nodelist[0];
                }
                str_params = "";
                if (obj_xnode_params != null)
                {
                    XmlNodeList objXMLNodelist = obj_xnode_params.SelectNodes("Parameter");
                    if (objXMLNodelist != null)
                    {
                        int int_paramcount = objXMLNodelist.Count;
                        if (int_paramcount > 0)
                        {

                            for (int i = 0; i < int_paramcount; i++)
                            {
                                xmlutil.getattribute(null, 
                                    objXMLNodelist[i], 
                                    "Name", 
                                    out str_parametername);

                                str_parameter = "";

                                // Input values are all-or-nothing. If any entry in the list has a
                                // non-empty value, every parameter takes its value from the list,
                                // and names missing from the list get "". Only when no value is
                                // supplied at all are the DefaultValue nodes used.
                                if (bool_value)
                                {
                                    str_parameter = getvaluefromarray(arr_inputvariables, str_parametername);
                                }
                                else
                                {
                                    xmlutil.getvalue(objXMLNodelist[i], "DefaultValue", out str_parameter);
                                }

                                if (str_parametername != "")
                                {
                                    if (str_params != "")
                                    {
                                        str_params += ",";
                                    }

                                    // A null value becomes the empty literal ''.
                                    if (str_parameter == null)
                                    {
                                        str_parameter = "";
                                    }

                                    // Each value is sent as a quoted string literal, with embedded
                                    // quotes doubled. For example, O'Brien becomes 'O''Brien'.
                                    // Values are passed by position in Parameter node order,
                                    // without names. A node with an empty Name is left out, which
                                    // moves every later value one position forward.
                                    str_params = str_params + "'" + str_parameter.Replace("'", "''") + "'";
                                }
                            }
                        }
                    }
                    objXMLNodelist = null;
                }
                // With no parameters this is "exec name " with a trailing space.
                str_execprocedure = "exec " + str_procedurename + " " + str_params;
                obj_xnode_params = null;
                obj_nodelist = null;
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }
            return int_opstatus;
        }

        /// <summary>
        /// To get the value from teh array list for the corresponding parameter
        /// </summary>
        /// <param name="arr_inputvariables">arraylist of input parameter values</param>
        /// <param name="str_parameter">parameter for which corresponding value is searched in the list</param>
        /// <returns>value for the parameter string</returns>
        private string getvaluefromarray(ArrayList arr_inputvariables,string str_parameter)
        {
            string str_value = "";
            
            if (arr_inputvariables != null && arr_inputvariables.Count > 0)
            {
                foreach (string[] str in arr_inputvariables)
                {
                    // The name comparison is case-sensitive and the first match wins. A name that
                    // is not in the list gives "".
                    if (str[0].ToString() == str_parameter)
                    {
                        str_value = str[1].ToString();
                        return str_value;
                    }
                }
            }

            return str_value;

        }

        /// <summary>
        /// To get the stored procedure names from the database
        /// </summary>
        /// <param name="obj_dataset">out parameter which returns the procedure names</param>
        /// <returns>int success status<para>if return value is -1,fails in retrieving procedure names</para><para>if return value is 0,successfull</para></returns>
        public int gettable(out DataSet obj_dataset,out string str_msg)
        {
            System.Data.SqlClient.SqlDataAdapter obj_dadapter = new System.Data.SqlClient.SqlDataAdapter();
            str_msg = "";
            obj_dataset = new DataSet();
            try
            {
                // The nolock hint reads the catalog without taking shared locks. Only the names
                // are returned, in ascending order.
                obj_dadapter = new System.Data.SqlClient.SqlDataAdapter("SELECT name FROM sys.procedures " +
                    "with(nolock) order by name asc", obj_con);
                obj_dadapter.Fill(obj_dataset);
                if (obj_dadapter != null)
                {
                    obj_dadapter.Dispose();
                }
                obj_dadapter = null;
                str_msg = "";
                int_status = 0;
            }
            catch (Exception ex)
            {
                str_msg = ex.Message;
                int_status = -1; 
            }
            finally
            {
                if (obj_dadapter != null)
                {
                    obj_dadapter.Dispose();
                }

                obj_dadapter = null;
            }
            return int_status;
        }

        /// <summary>
        /// gets the column details retruned by the procedure.
        /// </summary>
        /// <param name="str_execprocedure">The SP query for which the column details are needed.</param>
        /// <param name="obj_dataset">out paramter returns the dataset.</param>
        /// <returns>int success status<para>if return value is -1, failure</para><para>if return value is 0, successfull</para></returns>     
        public int getexternalcolumnname(string str_execprocedure, out DataSet obj_dataset, out string str_msg)
        {
            System.Data.SqlClient.SqlDataAdapter obj_dadapter = new System.Data.SqlClient.SqlDataAdapter();
            str_msg = "";
            obj_dataset = new DataSet();

            try
            {

                obj_dadapter = new System.Data.SqlClient.SqlDataAdapter(str_execprocedure, obj_con);
                obj_dadapter.Fill(obj_dataset);


                if (obj_dadapter != null)
                {
                    obj_dadapter.Dispose();
                }

                obj_dadapter = null;


                str_msg = "";
                int_status = 0;
            }
            catch (Exception ex)
            {
                str_msg = ex.Message;
                int_status = -1;
            }
            finally
            {
                if (obj_dadapter != null)
                {
                    obj_dadapter.Dispose();
                }

                obj_dadapter = null;

            }
            return int_status;
        }


        /// <summary>
        /// To execute the sql
        /// </summary>
        /// <param name="str_sql">string parameter which holds sql else procedureexecution query</param>
        /// <param name="str_msg">out parameter which returns the message for the execution</param>
        /// <returns>int success status<para>if return value is -1,failure in executing queries</para><para>if return value is 0,successfull</para></returns>
        public int Execute(string str_sql,out string str_msg)
        {
            str_msg = "";
            int int_opstatus = -1;
            System.Data.SqlClient.SqlCommand obj_command = new System.Data.SqlClient.SqlCommand();

            try
            {

                if (obj_con.State == ConnectionState.Closed)
                {
                    obj_con.Open();
                }

                obj_command.Connection = obj_con;
                obj_command.CommandText = str_sql;
                // The affected-row count is discarded, so 0 only means no exception was raised.
                obj_command.ExecuteNonQuery();
                int_opstatus = 0;
            }
            catch (Exception ex)
            {
                str_msg = ex.Message;
                int_opstatus = -1;
            }
            finally
            {
                obj_command.Dispose();
                obj_command = null;
            }

            return int_opstatus;
        }

        /// <summary>
        /// To parse and format the sql given 
        /// </summary>
        /// <param name="str_viewsql">string parameter which contains the sql to be formatted</param>
        /// <param name="str_sql">out parameter which returns the formatted sql</param>
        /// <returns>int success status<para>if return value is -1, failure</para><para>if return value is 0, successfull</para></returns>
        private int getformattedsql(string str_viewsql, out string str_sql)
        {
            placeholder obj_ph = new placeholder();
            // The provider's user and db are handed to the formatter before formatting. The method
            // returns 0 whatever the outcome.
            obj_ph.loggedinuser = _obj_user;
            obj_ph.db = _obj_db;
            obj_ph.formatsql(str_viewsql, out str_sql);
            obj_ph.Dispose();
            return 0;
        }

        /// <summary>
        /// To get paged message dataset
        /// </summary>
        /// <param name="bool_paged">return true if paged else false</param>
        /// <param name="bool_showall">return true if reg else false</param>
        /// <param name="obj_xmldoc">input xml document for getting sql query</param>
        /// <param name="int_start">paging start no</param>
        /// <param name="int_pagesize">page size</param>
        /// <param name="str_wheresql">where clause</param>
        /// <param name="str_extraorder">order by</param>
        /// <param name="obj_dataset">dataset</param>
        /// <param name="str_msg">outputs the message</param>
        /// <param name="str_actualsql">outputs the sql query</param>
        /// <param name="str_formatsql">outoput the formatted sql query</param>
        /// <param name="str_count">outputs the singlton value</param>
        /// <returns>int success status<para>if return value is -1, failure</para><para>if return value is 0, successfull</para></returns>
        public int getsqldataset(bool bool_paged, bool bool_showall, XmlDocument obj_xmldoc, int int_start, int int_pagesize, string str_wheresql, string str_extraorder, out DataSet obj_dataset, out string str_msg, out string str_actualsql, out string str_formatsql, out string str_count)
        {
            string str_sql = "";
            obj_dataset = null;
            string strQuery="";
            string str_countsql="";
            str_count = "";
            int int_op = 0;

            // Both the data statement and the count statement are built before the branch, and
            // only the paged path uses the count.
            createsql(str_wheresql,str_extraorder,obj_xmldoc, out str_sql, out str_countsql);

            if (bool_paged)
            {
                // str_actualsql gets the unformatted text, and str_formatsql the formatted one.
                str_actualsql = str_sql;

                getformattedsql(str_sql, out strQuery);
                str_formatsql = strQuery;

                // str_sql is reused here to hold the formatted count query.
                getformattedsql(str_countsql, out str_sql);
                if (glbfunctions.debugmode() == 1)
                {
                    errorlogger.logmessage(str_formatsql);
                    errorlogger.logmessage(str_sql);
                }
                // The count runs first and covers every row that matches the conditions, not just
                // one page. Data is fetched only if the count succeeded.
                int_op = getrecordcount(str_sql, out str_count, out str_msg);
                if (int_op == 0)
                {
                    if (bool_showall)
                    {
                        // With showall, every row is returned, but the total count is still filled
                        // in.
                        int_op = getdataset(strQuery, out obj_dataset, out str_msg);
                    }
                    else
                    {
                        // The end is passed as int_start + int_pagesize, so Fill receives
                        // int_pagesize as its row count. For example, start 40 and page size 20
                        // give an end of 60 and 20 rows.
                        int_op = getpagingdataset(strQuery, int_start, int_start + int_pagesize, out obj_dataset, out str_msg);
                        bool_paged = true;
                    }
                }
            }
            else
            {
                // On the unpaged path no count query runs, so str_count stays "".
                str_actualsql = str_sql;
                getformattedsql(str_sql, out strQuery);
                str_formatsql = strQuery;
                if (glbfunctions.debugmode() == 1)
                {
                    errorlogger.logmessage(str_formatsql);
                }
                int_op = getdataset(strQuery, out obj_dataset, out str_msg);
            }

            return int_op;
        }

        /// <summary>
        /// to create the sql query from the xmldocument given
        /// </summary>
        /// <param name="str_externalwhere">where sql</param>
        /// <param name="str_extraorder">order by sql</param>
        /// <param name="obj_xmldoc">input xml document from which query details are retrieved</param>
        /// <param name="str_resultsql">output sql query</param>
        /// <param name="str_countsql">output count sql query</param>
        public void createsql(string str_externalwhere, string str_extraorder, XmlDocument obj_xmldoc, out string str_resultsql, out string str_countsql)
        {
            string strQuery = "";
            string strColumnsql = "";
            string str_sql = "";
            string strOrderby = "";

            str_resultsql = "";
            str_countsql = "";

            try
            {
                strQuery = getquerysql(obj_xmldoc);
                strColumnsql = getcolumnsql(obj_xmldoc);
                str_sql = getfieldsql(obj_xmldoc);

                // A caller-supplied order replaces the XML order entirely; it is not appended to
                // it.
                if ((str_extraorder == "") || (str_extraorder == null))
                {
                    strOrderby = getordersql(obj_xmldoc);
                }
                else
                {
                    strOrderby = str_extraorder;
                }

                if (str_externalwhere != "" && str_externalwhere != null)
                {
                    if (str_sql != "" && str_sql != null)
                    {
                        // The external clause is ANDed onto the XML conditions without adding
                        // parentheses. Because AND binds tighter than OR, a caller whose clause
                        // contains OR must parenthesize it.
                        str_sql = str_sql + " and " + str_externalwhere;
                    }
                    else
                    {
                        str_sql = str_externalwhere;
                    }
                }

                // The stored query is wrapped as the derived table "a". The column list,
                // conditions and order then refer to its output columns. Because of this, the
                // inner CommandText cannot carry its own ORDER BY without TOP.
                str_resultsql = "Select " + strColumnsql + " from (" + strQuery + ") a ";
                // The count query reuses the same conditions and leaves the order out, since
                // ordering does not change a count.
                str_countsql = "Select Count(*) from (" + strQuery + ") a ";
                if (str_sql != "")
                {
                    str_resultsql = str_resultsql + " where " + str_sql;
                    str_countsql = str_countsql + " where " + str_sql;
                }

                if (strOrderby != "")
                {
                    str_resultsql = str_resultsql + " order by " + strOrderby;
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }
        }

        /// <summary>
        /// to get order by sql clause from the xml doc.
        /// </summary>
        /// <param name="obj_xmldoc">input xml document.</param>
        /// <returns>String order by sql</returns>
        private string getordersql(XmlDocument obj_xmldoc)
        {
            XmlNodeList obj_nodelist;
            string str_colname, str_ordertype;
            string strver = "";

            try
            {
                obj_nodelist = obj_xmldoc.SelectNodes("/model/Orders/Order");
                if (obj_nodelist.Count > 0)
                {
                    foreach (XmlNode objXMLNode in obj_nodelist)
                    {
                        if (strver != "")
                        {
                            strver = strver + ",";
                        }
                        // Each Order node needs colname and coltype children; a missing one throws
                        // and is logged. The result looks like "colA asc,colB desc".
                        str_colname = objXMLNode.SelectSingleNode("colname").InnerText;
                        str_ordertype = objXMLNode.SelectSingleNode("coltype").InnerText;
                        strver = strver + str_colname + " " + str_ordertype;
                    }
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }

            return strver;
        }

        /// <summary>
        /// To get the Query part of sql clause from the xml doc.
        /// </summary>
        /// <param name="obj_xmldoc">input xml document.</param>
        /// <returns>String query sql</returns>
        private string getquerysql(XmlDocument obj_xmldoc)
        {
            string str_querysql = "";
            try
            {
                str_querysql = obj_xmldoc["model"]["Query"].SelectSingleNode("CommandText").InnerText;
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }

            return str_querysql;
        }

        /// <summary>
        /// To get the column part of the sql.
        /// </summary>
        /// <param name="obj_xmldoc">input xml document.</param>
        /// <returns>String colum sql</returns>
        public string getcolumnsql(XmlDocument obj_xmldoc)
        {
            int int_datatype;
            XmlNodeList obj_nodelist;
            string strColumnsql = "";
            string str_colname = "";

            try
            {
                // The order of the Field nodes sets the order of the select list.
                obj_nodelist = obj_xmldoc.SelectNodes("/model/Fields/Field");
                if (obj_nodelist.Count > 0)
                {
                    foreach (XmlNode objXMLNode in obj_nodelist)
                    {
                        if (strColumnsql != "")
                        {
                            strColumnsql = strColumnsql + ",";
                        }
                        str_colname = objXMLNode.SelectSingleNode("DataField").InnerText;
                        int_datatype = getdatatype(objXMLNode.SelectSingleNode("DataField").InnerText, obj_xmldoc);
                        // The codes 1 (numeric) and 30 (money) come from getdatatype.
                        if (int_datatype == 1 || int_datatype == 30)
                        {
                            int int_scale = getscale(objXMLNode.SelectSingleNode("DataField").InnerText, obj_xmldoc);
                            // The cast is aliased back to the column's own name, so the result
                            // column keeps its name. For example, Scale 2 on Price gives
                            // cast(Price as decimal(13,2)) Price. The precision is fixed at 13,
                            // and the scale is 0 when the Scale element is missing or not an
                            // integer.
                            str_colname = "cast(" + str_colname + " as decimal(13," + int_scale + ")) " + str_colname;
                        }
                        strColumnsql = strColumnsql + str_colname;
                    }
                }
                obj_nodelist = null;
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }

            return strColumnsql;
        }

        /// <summary>
        /// To get the where part of the sql.
        /// </summary>
        /// <param name="obj_xmldoc">input xml document.</param>
        /// <returns>String sql whrerpart</returns>
        public string getfieldsql(XmlDocument obj_xmldoc)
        {
            karomisql obj_karomisql = new karomisql();
            XmlNodeList obj_nodelist;
            string str_colname, str_opreator, str_condition, str_customext;
            int int_datatype;
            string strSql = "";
            string str_option = "";
            string str_fieldSql;
            string strTimeDiff = "";

            try
            {
                obj_nodelist = obj_xmldoc.SelectNodes("/model/Conditions/Condition");
                if (obj_nodelist.Count > 0)
                {
                    foreach (XmlNode node in obj_nodelist)
                    {
                        // Every condition must have an option node, but the option is only placed
                        // between conditions, so the first condition's option is never used. For
                        // example, conditions A (and) and B (or) give "A or B".
                        str_option = node.SelectSingleNode("option").InnerText;
                        if (strSql != "")
                        {
                            strSql = strSql + " " + str_option + " ";
                        }

                        str_colname = node.SelectSingleNode("colname").InnerText;
                        str_opreator = node.SelectSingleNode("operator").InnerText;
                        str_condition = node.SelectSingleNode("condext").InnerText;
                        str_customext = node.SelectSingleNode("customext").InnerText;
                        int_datatype = getdatatype(str_colname, obj_xmldoc);
                        
				        str_fieldSql = "";
                      
                        // The same strTimeDiff variable is passed to every call, so any value one
                        // call leaves in it is seen by the next condition.
                        obj_karomisql.rep_getwherecondition(str_colname, str_opreator, str_condition, str_customext, int_datatype, "", "", out str_fieldSql, ref strTimeDiff);
                        strSql = strSql + str_fieldSql;
                        
                    }
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }
            finally
            {
                // The helper is disposed even when the exception is rethrown.
                obj_karomisql.Dispose();
                obj_karomisql = null;
            }
            return strSql;
        }

        /// <summary>
        /// To get the datatype of the field given
        /// </summary>
        /// <param name="str_colname">string parameter which holds the field name</param>
        /// <param name="obj_xmldoc">input xml document based on which datatype is found out</param>
        /// <returns>int datatype<para>if return value is 2, the datatype type of the field is string</para><para>if return value is 1, the datatype type of the field is numeric</para><para>if return value is 30, the datatype type of the field is money</para></returns>
        private int getdatatype(string str_colname, XmlDocument obj_xmldoc)
        {
            XmlNodeList obj_nodelist;
            string str_xpath;
            string strDataType = "";
            int int_datatype = 2;

            try
            {
                str_xpath = "/model/Fields/Field[DataField[.='" + str_colname + "']]";
                obj_nodelist = obj_xmldoc.SelectNodes(str_xpath);
                if (obj_nodelist.Count > 0)
                {
                    // When several Field nodes share this DataField, the last one's Type wins.
                    foreach (object obj in obj_nodelist)
                    {
                        strDataType = ((XmlNode)obj).SelectSingleNode("Type").InnerText;
                    }
                }

                // The comparison ignores case, so type names such as "Int32" or "Decimal", as
                // written by buildfldxml, match here. Any type not listed below, for example Int64
                // or Double, is treated as a string (2).
                strDataType = strDataType.ToLower();


                if (strDataType == "string")
                {
                    int_datatype = 2;
                }
                else if (strDataType == "decimal")
                {
                    int_datatype = 1;
                }
                else if (strDataType == "int16")
                {
                    int_datatype = 1;
                }
                else if (strDataType == "int32")
                {
                    int_datatype = 1;
                }
                else if (strDataType == "money")
                {
                    int_datatype = 30;
                }
                else if (strDataType == "smallmoney")
                {
                    int_datatype = 30;
                }


                obj_nodelist = null;
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }

            return int_datatype;
        }

        /// <summary>
        /// To get the scale of the field given
        /// </summary>
        /// <param name="str_colname">string parameter which holds the field name</param>
        /// <param name="obj_xmldoc">input xml document based on which scale is found out</param>
        /// <returns>int scale</returns>
        private int getscale(string str_colname, XmlDocument obj_xmldoc)
        {
            XmlNodeList obj_nodelist;
            string str_xpath;

            string strScript = "";
            int int_scale = 0;

            try
            {
                // Only the first matching Scale node is read.
                str_xpath = "/model/Fields/Field[DataField[.='" + str_colname + "']]/Scale";
                obj_nodelist = obj_xmldoc.SelectNodes(str_xpath);
                if (obj_nodelist.Count > 0)
                {
                    strScript = obj_nodelist[0].InnerText;
                }
                if (strScript != "")
                {
                    // For example, a Scale of "abc" gives 0.
                    if (int.TryParse(strScript, out int_scale) == false)
                    {
                        int_scale = 0;
                    }
                }
                obj_nodelist = null;
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                throw;
            }
            return int_scale;
        }

        /// <summary>
        /// This is called to dispose the connection when the application exits.
        /// </summary>
        /// <param name="disposedStatus">if disposing, boolean is true, else false</param>
        protected virtual void Dispose(bool disposedStatus)
        {
            // If not called from finalize (meaning that the method was called from the code)
            if (!IsDisposed)
            {
                // From the finalizer nothing is released, because the connection may already have
                // been finalized. IsDisposed also stays false in that case.
                if (disposedStatus)
                {
                    //Release Managed Resources ////////////////////////
                    close();

                    // This is set only on the disposing path, so repeated Dispose calls close the
                    // connection once.
                    this.IsDisposed = true;
                }
            }
        }

        ~sqlsvrprovider()
        {
            Dispose(false); // Will not be called by GC if already disposed
        }

        /// <summary>
        /// This is called to dispose the connection when the application exits.
        /// </summary>
        public void Dispose()
        {
            // Call Dispose
            Dispose(true);

            // Prevent the object from being placed on the finalization queue.
            GC.SuppressFinalize(this);
        }

    }     
}
