/*
 * Implements IDataProviders by passing connection, metadata and execution calls to a wrapped
 * FendetecOracleProvider.OracleProvider, and builds report SQL from a model XML document. open
 * must run first, because it creates the wrapped object that the delegating methods and close use.
 * Most delegating methods turn an exception into -1 with the message in str_msg, while the
 * SQL-building helpers log and rethrow. getcolumndetail writes a Fields description of a query's
 * columns. createsql reads that same Fields shape, together with Query, Conditions and Orders,
 * from a model document to produce a select query and a count query, which getsqldataset formats
 * through placeholder.
 */
using System;
using System.Collections;
using System.Data;

using System.Linq;
using System.Xml;
using FendetecOracleProvider;
using Fendetec.Util;
using Fendetec.Global;
using Fendetec.Security;

namespace Fendetec.Application
{
    public class oraclenetprovider : IDataProviders, IDisposable
    {
        #region Private  Variables
        /// <summary>
        /// Null until open runs, and replaced by a new object on each call to open.
        /// </summary>
        private FendetecOracleProvider.OracleProvider obj_provider;
        private bool IsDisposed;
        /// <summary>
        /// db and user are used only by getformattedsql, which hands them to placeholder.
        /// </summary>
        private karomidb obj_db;
        private user obj_user;
        #endregion

        #region Public Properties
        public karomidb db { 
                     get {return obj_db;}
                     set {obj_db=value;}
        }
        public user user { 
                     get {return obj_user;}
                     set {obj_user=value;}
        }
        #endregion

        #region consrructor
        public oraclenetprovider()
        {
        }
        #endregion

        #region public Functions

        /// <summary>
        /// This Function is used to open an Oracle Connection Object
        /// </summary>
        /// <param name="str_connstr"></param>
        /// <param name="str_msg"></param>
        /// <returns></returns>
        public int  open(string str_connstr,out string str_msg)
        {
              str_msg="";
              int int_ret=-1;
            try
            {

                   // The connection string goes to the provider unchanged. If open throws, -1 and
                   // the message are returned, and obj_provider keeps the object whose open
                   // failed.
                   obj_provider = new FendetecOracleProvider.OracleProvider();
                   obj_provider.open(str_connstr);
                   int_ret = 0;
            }
            catch (Exception ex)
            {
                   str_msg = ex.Message;
                   int_ret = -1;
                   errorlogger.logerror(ex);
            }
            return int_ret;
                  
            
        }

        private int getrecordcount(string str_sql,out string str_return,out string str_msg)
        {
              str_msg="";
              str_return="";
              int int_ret=-1;
            try
            {
                 int_ret=0;

            }
            catch(Exception ex)
            {
                 str_msg=ex.Message;
                 int_ret=-1;
                 errorlogger.logerror(ex); 
                   
            } 
            return int_ret;
        }
        private int getdataset(string str_sql,out DataSet obj_dataset,out string str_msg)
        {
              str_msg="";
              obj_dataset=null;
              int int_ret=-1;
            try
            {
                 
                 int_ret=0;
                   
            }
            catch(Exception ex)
            {
                 str_msg=ex.Message;
                 int_ret=-1;
                 errorlogger.logerror(ex); 

            }
                 return int_ret;
        }
        public int getcolumndetail(string str_sql,out string str_columnxml,out DataSet obj_dataset,out string str_msg)
        {
                 str_msg="";
                 obj_dataset=null;
                 str_columnxml="";
                 int int_ret=-1;
                  
            try
            {
                 
                 // The provider fills obj_dataset, passed by ref from null, with the query's
                 // columns, and buildfldxml then describes them. If buildfldxml throws, the filled
                 // dataset is still handed back along with -1.
                 obj_provider.getcolumndetail(str_sql,ref obj_dataset);
                 buildfldxml(ref obj_dataset,out str_columnxml );
                 int_ret=0;
            }
            catch (Exception ex)
            {
                 str_msg=ex.Message;
                 int_ret=-1;
                 errorlogger.logerror(ex); 

            }
                 return int_ret;

                 
        }
        /// <summary>
        /// Writes one Field per column of the first table, in column order. id is the ordinal;
        /// Name, DataField and DisplayName are the column name; Type is the short .NET type name;
        /// MaxLength is DataColumn.MaxLength, which is -1 when unset. Visible starts as False, and
        /// Scale and QueryName start empty. For example, a Decimal column PRICE at ordinal 0 gives
        /// Name="PRICE" id="0" with Type Decimal and MaxLength -1.
        /// </summary>
        private void buildfldxml(ref DataSet obj_dsbuild,out string str_fldxml)
        {
                    str_fldxml="";
                    try
                    {
                             // Since Count.ToString() is never null, this test passes for any
                             // existing table. A table with zero columns therefore yields
                             // <Fields></Fields>.
                             if (obj_dsbuild.Tables[0].Columns.Count>0 ||obj_dsbuild.Tables[0].Columns.Count.ToString()!=null)
                             {
                                    str_fldxml=str_fldxml + "<Fields>";
                                    for (int i=0;i<obj_dsbuild.Tables[0].Columns.Count;i++)
                                    {
                                          str_fldxml=str_fldxml + "<Field Name=\"" + glbfunctions.encodexml(obj_dsbuild.Tables[0].Columns[i].ColumnName) + "\" id=\"" + glbfunctions.encodexml( obj_dsbuild.Tables[0].Columns[i].Ordinal.ToString()) + "\">";
                                          str_fldxml=str_fldxml + "<DataField>" + glbfunctions.encodexml(obj_dsbuild.Tables[0].Columns[i].ColumnName) + "</DataField>";
                                          // getdatatype lowercases this text, so Decimal, Int16,
                                          // Int32 and String written here match its cases. Other
                                          // names, such as DateTime or Double, fall to its
                                          // default.
                                          str_fldxml=str_fldxml + "<Type>" + glbfunctions.encodexml(obj_dsbuild.Tables[0].Columns[i].DataType.Name) + "</Type>";
                                          str_fldxml=str_fldxml + "<MaxLength>" + glbfunctions.encodexml(obj_dsbuild.Tables[0].Columns[i].MaxLength.ToString())+"</MaxLength>";
                                          str_fldxml=str_fldxml + "<DisplayName>" + glbfunctions.encodexml(obj_dsbuild.Tables[0].Columns[i].ColumnName)+"</DisplayName>";
                                          str_fldxml=str_fldxml + "<Visible>False</Visible>"; 
                                          // An empty Scale makes getscale return 0, so a column
                                          // that getcolumnsql casts becomes decimal(13,0) unless
                                          // Scale is filled in the model.
                                          str_fldxml=str_fldxml + "<Scale></Scale>"; 
                                          str_fldxml=str_fldxml + "<QueryName></QueryName>"; 
                                          str_fldxml=str_fldxml + "</Field>" ;        
                                    } 
                                    str_fldxml=str_fldxml + "</Fields>";
                             }

                    }
                    catch(Exception ex)
                    {
                             errorlogger.logerror(ex);
                             throw ;

                             
                    }
                    
        }
        

        private int getpagingdataset(string str_sql,int int_start,int int_endrecord,out DataSet obj_dataset,out string str_msg)
        {
                    obj_dataset=null;
                    str_msg="";
                    obj_dataset=new DataSet();
                    int int_ret=-1;
  
            try
            {
                 int_ret=0;
                 
            }
            catch(Exception ex)
            {
                 str_msg=ex.Message;
                 errorlogger.logerror(ex); 
                 int_ret=0;
            }
            return int_ret;
                  
        }
        public int getprocedureparameters(string str_procedurename, out string[] arr_parametername, out string[] arr_datatype, out string[] arr_size, out string str_msg)
        {
                    int int_ret=0;
                    arr_parametername=null;
                    arr_datatype=null;
                    arr_size=null;
                    str_msg="";
                 
                    try
                    {
                              // The provider fills three arrays, passed by ref from null, holding
                              // the procedure's parameter names, data types and sizes.
                              obj_provider.getprocedureparameters( str_procedurename,ref arr_parametername, ref arr_datatype, ref arr_size);
                              int_ret=0;
                    }
                    catch(Exception ex)
                    {
                            str_msg=ex.Message;
                            int_ret=-1;
                             errorlogger.logerror(ex);
                   
                    }
                    return int_ret;
        }
        public int getproceduredataset(XmlDocument obj_xmldoc, ArrayList arr_inputvariables, string str_wheresql, string str_ordersql, out string str_procedurequery, out string str_count, out DataSet obj_dataset, out string str_msg)
        {
                    int int_ret=0;
                    obj_dataset=null;
                    str_msg="";
                    str_procedurequery="";
                    str_count="";
                    try
                    {
                          
                       int_ret=0;

                    }
                    catch(Exception ex)
                    {
                              str_msg=ex.Message;
                              int_ret=-1;
                              errorlogger.logerror(ex); 

                    }
                    return int_ret;

         }
         public int gettable(out DataSet obj_dataset,out string str_msg)
         {
                 int int_ret=-1;
                 str_msg="";
                 obj_dataset=null;
                 
                  try
                  {
                       // Delegates to the provider, which fills obj_dataset starting from null.
                       // Failures return -1 with the exception message.
                       obj_provider.gettable(ref obj_dataset);
                       int_ret=0;
                  }
                  catch (Exception ex)
                  {
                       str_msg=ex.Message;
                       int_ret=-1;
                       errorlogger.logerror(ex); 
                  }
                  return int_ret;

         }


        
        public int getexternalcolumnname(string str_execprocedure, out DataSet obj_dataset, out string str_msg)
        {
                   int int_ret=-1;
                   str_msg="";
                   obj_dataset=null;
                   
                  try
                  {
                     // The provider receives the procedure call text and fills obj_dataset with
                     // its result columns.
                     obj_provider.getexternalcolumnname( str_execprocedure, ref obj_dataset);
                     int_ret=0;
                   
                  }
                  catch (Exception ex)
                  {
                      str_msg=ex.Message;
                      int_ret=-1;
                      errorlogger.logerror(ex);
                

                  }
                  return int_ret;
        
         }
         /// <summary>
         /// Unlike the other delegating methods, a failure here is reported only through -1 and
         /// str_msg, without writing to errorlogger.
         /// </summary>
         public int Execute(string str_sql, out string str_msg)
         {
                  str_msg="";
                  int int_ret=-1;
                 
                  try
                  {
                         obj_provider.Execute(str_sql);
                         int_ret=0;
                  }
                  catch (Exception ex)
                  {
                          str_msg=ex.Message;
                          int_ret=-1;
               }
               return int_ret;
        }
        /// <summary>
        /// Runs the SQL through placeholder.formatsql with this object's user and db, using a new
        /// placeholder for each call. It always returns 0, so a formatting failure surfaces only as
        /// an exception.
        /// </summary>
        private int getformattedsql(string str_viewsql,out string str_sql)
        {
                    placeholder obj_placeholder=new placeholder();
                    obj_placeholder.loggedinuser=obj_user;
                    obj_placeholder.db=obj_db;
                    obj_placeholder.formatsql(str_viewsql, out str_sql);
                    obj_placeholder.Dispose();
                    return 0;
        }

        /// <summary>
        /// Has no try/catch, so exceptions from createsql, which logs and then rethrows, reach the
        /// caller. str_actualsql returns the unformatted select and str_formatsql the formatted
        /// one.
        /// </summary>
        public int getsqldataset(bool bool_paged, bool bool_showall, XmlDocument obj_xmldoc,
        int int_start, int int_pagesize, string str_wheresql, string str_extraorder,out DataSet obj_dataset, out string str_msg, out string str_actualsql, out string str_formatsql, out string str_count)
        {
              string str_resultsql="";
              obj_dataset=null;
              string str_countsql="";
              string str_actualresult="";
              str_count="";
              int int_ret=0;
              string str_count_formatsql="";
                       
                            
                            createsql(str_wheresql,str_extraorder, obj_xmldoc, out str_resultsql, out str_countsql);
                                       
                            // Paged mode also formats the count query, and it fetches rows only if
                            // counting succeeds. It then takes either every row (bool_showall) or
                            // the window described by int_start and int_pagesize.
                            if (bool_paged)
                            {
                                      str_actualsql = str_resultsql;
                                      getformattedsql( str_resultsql, out str_actualresult);
                                      str_formatsql = str_actualresult;
                                      getformattedsql(str_countsql, out str_count_formatsql);

                                      // In debug mode both formatted queries are written to the
                                      // log before they run.
                                      if (glbfunctions.debugmode()==glbsqldebugtype.enabled)
                                      {
                                        errorlogger.logmessage(str_formatsql);
                                        errorlogger.logmessage(str_count_formatsql);
                                      }

                                      int_ret = getrecordcount( str_count_formatsql, out str_count, out str_msg);
                                      if (int_ret == 0)
                                      {
                                          if (bool_showall)
                                          {
                                              int_ret = getdataset(str_actualresult, out obj_dataset, out str_msg);
                                          }
                                          else
                                          {
                                              int_ret = getpagingdataset(str_actualresult, int_start, int_pagesize, out obj_dataset, out str_msg);
                                              bool_paged = true;
                                          }
                                      }
                                      
                            }
                            else
                           {
                                   // Non-paged mode leaves str_count empty and runs only the
                                   // select.
                                   str_actualsql = str_resultsql;
                                   getformattedsql(str_resultsql, out str_actualresult);
                                   str_formatsql = str_actualresult;
                                   if (glbfunctions.debugmode()==glbsqldebugtype.enabled)
                                   {
                                         errorlogger.logmessage(str_formatsql);
                                   }
                                   int_ret = getdataset(str_actualresult, out obj_dataset, out str_msg);
                           }
           return int_ret;
            
        }

        /// <summary>
        /// The model's Query text is wrapped as a derived table aliased a, so the columns,
        /// conditions and ordering refer to its output names. Example: CommandText select * from
        /// emp, String fields ENAME and JOB, no Conditions or Orders, and external where JOB='X'
        /// give Select ENAME,JOB from (select * from emp) a  where JOB='X', plus the same Count(*)
        /// query.
        /// </summary>
        public void createsql(string str_externalwhere,string str_extraorder,XmlDocument obj_xmldoc, out string str_resultsql, out string str_countsql)
        {
                    string str_querysql="";
                    string str_columnsql="";
                    string str_fieldsql="";
                    string str_ordersql="";
                    str_resultsql="";
                    str_countsql="";
                    try
                    {
                                 str_querysql = getquerysql( obj_xmldoc);
                                 str_columnsql = getcolumnsql( obj_xmldoc);
                                 str_fieldsql = getfieldsql( obj_xmldoc);
                                 // A non-empty str_extraorder replaces the model's Orders entirely
                                 // rather than adding to them.
                                 if ((str_extraorder=="" || str_extraorder==null))
                                 {
                                        str_ordersql = getordersql( obj_xmldoc);
                                 }
                                 else
                                 {
                                         str_ordersql=str_extraorder;
                                 }

                                 // The external filter is ANDed after the model conditions without
                                 // added parentheses. An OR in either part therefore combines with
                                 // the AND by normal SQL precedence.
                                 if (str_externalwhere!="" && str_externalwhere!=null)
                                 {
                                    if (str_fieldsql!="" && str_fieldsql!=null)
                                    {
                                        str_fieldsql=str_fieldsql +" and " + str_externalwhere;
                                    }
                                    else
                                    {
                                        str_fieldsql=str_externalwhere;
                                    }
                                 }

                                 str_resultsql = "Select " + str_columnsql + " from (" + str_querysql + ") a ";
                                 // The count query gets the same filter but no order by.
                                 str_countsql = "Select Count(*) from (" + str_querysql + ") a ";
                                 if (str_fieldsql != "")
                                 {
                                      str_resultsql = str_resultsql + " where " + str_fieldsql;
                                      str_countsql = str_countsql + " where " + str_fieldsql;
                                 }
                                 if (str_ordersql != "")
                                 {
                                      str_resultsql = str_resultsql + " order by " + str_ordersql;
                                 }
          }
          catch(Exception ex)
          {
                   errorlogger.logerror(ex);
                   throw ;
          }
        }

        private string getordersql(XmlDocument obj_xmldoc)
        {
                    XmlNodeList obj_nodelist;
                    string str_ordersql="";
                    string str_col;
                    string str_type;
           
                    try
                    {
                             // Joins each Order as colname followed by coltype, separated by
                             // commas; for example, ENAME with asc and SAL with desc give ENAME
                             // asc,SAL desc. An Order missing either child throws, and the
                             // exception is logged and rethrown.
                             obj_nodelist=obj_xmldoc.SelectNodes("/model/Orders/Order");
                             if (obj_nodelist.Count > 0)
                             {
                                  foreach (XmlNode obj_node in 	obj_nodelist)
                                  {
                                     if (str_ordersql!="")
                                     {
                                      str_ordersql=str_ordersql + ",";
                                     }
                                      str_col=obj_node.SelectSingleNode("colname").InnerText;
                                      str_type=obj_node.SelectSingleNode("coltype").InnerText;
                                      str_ordersql=str_ordersql + str_col + " " + str_type;
                                  }
                             }
                    }
                    catch(Exception ex)
                    {
                             errorlogger.logerror(ex);
                             throw;

                    }
                    return str_ordersql;
        }

        private string getquerysql(XmlDocument obj_xmldoc)
        {
                    string str_querysql="";
           
                    try
                    {
                              // Takes CommandText from the Query child of the root model element.
                              // The indexers return null when model or Query is missing, which
                              // throws here and is logged and rethrown.
                              str_querysql=obj_xmldoc["model"]["Query"].SelectSingleNode("CommandText").InnerText;
                    }
                    catch(Exception ex)
                    {
                           errorlogger.logerror(ex);
                           throw;

                    }
                    return str_querysql;
        }
        /// <summary>
        /// Lists each Field's DataField in document order. Columns whose type getdatatype maps to
        /// decimaltype or monetarytype are cast to decimal with precision 13 and the Field's Scale,
        /// keeping the original name as the alias. Example: DataField AMT with Type Money and Scale
        /// 2 gives cast(AMT as decimal(13,2)) AMT.
        /// </summary>
        public string getcolumnsql(XmlDocument obj_xmldoc)
        {
                     int int_cnt;
                     XmlNodeList obj_nodelist;
                     string str_columnsql="";
                     string str_fieldname="";

                    try
                    {
                              obj_nodelist=obj_xmldoc.SelectNodes("/model/Fields/Field");
                              if (obj_nodelist.Count >0)
                              {
                                    foreach (XmlNode obj_node in obj_nodelist)
                                    {
                                       if (str_columnsql!="")
                                       {
                                            str_columnsql=str_columnsql + ",";
                                       }
                                       str_fieldname=obj_node.SelectSingleNode("DataField").InnerText;
                                       int_cnt=getdatatype(obj_node.SelectSingleNode("DataField").InnerText,obj_xmldoc);
                                       if (int_cnt==(int)glbdatatypes.decimaltype || int_cnt==(int)glbdatatypes.monetarytype)
                                       {
                                           int int_cnt1 = getscale( obj_node.SelectSingleNode("DataField").InnerText, obj_xmldoc);
                                           str_fieldname = "cast(" + str_fieldname + " as decimal(13," + int_cnt1 + ")) " + str_fieldname;
                                       }
          
                                       str_columnsql=str_columnsql + str_fieldname;
                                    }
                              }
                              obj_nodelist=null;

                    }
                    catch(Exception ex)
                    {
                                errorlogger.logerror(ex);
                                throw;

                    }
                    return str_columnsql;
        }
        /// <summary>
        /// Each Condition's option text joins it to the previous one, so the first Condition's
        /// option is read but not placed. Each fragment comes from karomisql.rep_getwherecondition,
        /// using the column's type from getdatatype. str_values is passed by ref across all
        /// conditions, but only str_where is returned.
        /// </summary>
        public string getfieldsql(XmlDocument obj_xmldoc)
        {
                    karomisql obj_wheresql=new karomisql();
                    XmlNodeList obj_nodelist;
                    string str_col;
                    string str_opr;
                    string str_condext;
                    string str_customext;
                    int int_type;
                    string str_option="";
                    string str_where="";
                    string str_temp="";
                    string str_values="";

                    try
                    {
                             obj_nodelist=obj_xmldoc.SelectNodes("/model/Conditions/Condition");
                             if (obj_nodelist.Count >0)
                             {
                                    foreach (XmlNode obj_node in obj_nodelist)
                                    {
                                         str_option=obj_node.SelectSingleNode("option").InnerText;
                                         if (str_where!="")
                                         {
                                            str_where=str_where + " " + str_option + " ";
                                         }
                                         str_col=obj_node.SelectSingleNode("colname").InnerText;
                                         str_opr=obj_node.SelectSingleNode("operator").InnerText;
                                         str_condext=obj_node.SelectSingleNode("condext").InnerText;
                                         str_customext=obj_node.SelectSingleNode("customext").InnerText;
                                         int_type=getdatatype(str_col, obj_xmldoc);
                                         str_temp="";
                                         obj_wheresql.rep_getwherecondition(str_col, str_opr, str_condext, str_customext, int_type, "", "", out str_temp,ref str_values);
                                         str_where+=str_temp;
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
                             // The karomisql helper is disposed even when a condition throws.
                             obj_wheresql.Dispose();
                             obj_wheresql=null;
                    }
                    return str_where;
        }
        /// <summary>
        /// Finds Field elements whose DataField equals the column name and uses the lowercased Type
        /// of the last match. string returns 2; decimal, int16 and int32 return 1; money and
        /// smallmoney return monetarytype. Any other type, or no matching Field, keeps the default
        /// 2. Example: Type Int32 becomes int32 and returns 1.
        /// </summary>
        private int getdatatype(string str_colname, XmlDocument obj_xmldoc)
        {
                    XmlNodeList obj_nodelist;
                    string str_sql;
                    string str_type="";
                    int int_type=2;
           
                    try
                    {
                            str_sql="/model/Fields/Field[DataField[.='" + str_colname + "']]";
                            obj_nodelist=obj_xmldoc.SelectNodes(str_sql);
                            if(obj_nodelist.Count>0)
                            {
                                   foreach(XmlNode obj_node in obj_nodelist)
                                   {
                                          str_type=obj_node.SelectSingleNode("Type").InnerText;
                                   }
                            }
                            str_type=str_type.ToLower();
                           if (str_type=="string")
                           {
                               int_type=2;
                           }
                           else if (str_type=="decimal")
                           {
                               int_type=1;
                           }
                           else if (str_type=="int16")
                           {
                               int_type=1;
                           }
                           else if (str_type=="int32")
                           {
                               int_type=1;
                           }
                           else if (str_type == "money")
                           {
                               int_type = (int)glbdatatypes.monetarytype;
                           }
                           else if (str_type == "smallmoney")
                           {
                               int_type = (int)glbdatatypes.monetarytype;
                           }
                          
                           obj_nodelist=null;
                    }
                    catch(Exception ex)
                    {
                             errorlogger.logerror(ex);
                             throw ;

                    }
                    return int_type;
        }

        /// <summary>
        /// Reads the Scale of the first matching Field. A missing or empty Scale leaves 0, and text
        /// that is not an integer also gives 0. Example: "2" returns 2, while "x" returns 0.
        /// </summary>
        private int getscale(string str_colname, XmlDocument obj_xmldoc)
        {
                    XmlNodeList obj_nodelist;
                    string str_sql;
                    string str_scale = "";
                    int int_scale=0;

                    try
                    {
                            str_sql = "/model/Fields/Field[DataField[.='" + str_colname + "']]/Scale";
                            obj_nodelist = obj_xmldoc.SelectNodes(str_sql);
                            if (obj_nodelist.Count > 0)
                            {
                                 str_scale=obj_nodelist[0].InnerText;
                            }
                            if ((str_scale != "" && (!(str_scale == null))) && int.TryParse(str_scale, out int_scale) == false)
                            {
                                int_scale = 0;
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
        /// Closing before open finds obj_provider null; the exception is logged and -1 is returned.
        /// Dispose calls this method, so disposing an instance that was never opened logs that
        /// error.
        /// </summary>
        public int close()
        {
                   int int_ret=0;
                  
                   try
                   {
                         obj_provider.close();
                   }
                   catch(Exception ex)
                   {
                         errorlogger.logerror(ex);
                         int_ret=-1;
                   }
                   return int_ret;
        }

         #endregion


        #region destructor

             /// <summary>
             /// Closes the provider on explicit disposal only. The finalizer's Dispose(false) does
             /// nothing, and IsDisposed makes a second Dispose call skip the close.
             /// </summary>
             protected virtual void Dispose(bool disposedStatus)
             {
               if (!IsDisposed)
               {
                if (disposedStatus)
                 {
                      close();
                  
                   IsDisposed=true;
                 }
               }
             }
             ~oraclenetprovider()
             {
               Dispose(false);
             }
             public void  Dispose()
             {
               Dispose(true);
               GC.SuppressFinalize(this);
             }
             #endregion
    }
}
