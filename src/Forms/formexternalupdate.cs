/*
 * Adds one row of submitted form data to an external table by running a command built from the
 * form's parameter mapping. updateexternal loads the form version and its publish settings, then
 * hands the submitted XML to getexecprocedure. getexecprocedure asks the publish connection for
 * the parameter names of the procedure named by the form table. It maps each name through the
 * version's external XML to a node in the data, validates the value with getelementvalue, and
 * joins the results into one text command. insertexternalxml then runs that command on the same
 * connection. The db and loggedinuser properties must be set first, because every helper object
 * takes them.
 */
using System;
using System.Data;
using System.Xml;
using Fendetec.Util;
using Fendetec.Application;
using Fendetec.Security;
namespace Fendetec.Forms
{
	public class formexternalupdate:IDisposable
	{
		/// <summary>
		/// Type codes that the datatype attribute of a mapping parameter is compared with; any
		/// other code passes its value through unchecked.
		/// </summary>
		const int datatype_int=1;
		const int datatype_nvarchar=2;
		const int datatype_datetime=4;
		const int datatype_decimal=30;
		Fendetec.Util.karomidb obj_db;
		Fendetec.Security.user obj_user;
		/// <summary>
		/// Both properties are copied into each formversion, publishform and connection that this
		/// class creates.
		/// </summary>
		public Fendetec.Util.karomidb db {  get { return obj_db; } set { obj_db = value; }}
		public Fendetec.Security.user loggedinuser {  get { return obj_user; } set { obj_user = value; }}
		public bool IsDisposed;
		public formexternalupdate()
		{}
		/// <summary>
		/// Returns the loadby_form result when str_xml is empty, else the getexecprocedure result.
		/// Exceptions are logged and the last value set is returned.
		/// </summary>
		public int updateexternal(string str_formversionid,string str_xml)
		{
			int int_retval=0;
			string str_sql="";
			formversion obj_formversion=null;
			publishform obj_publish=null;
			DataSet obj_dataset=null;
			XmlDocument obj_xml=null;
			try
			{
				obj_formversion=new formversion();
				obj_formversion.db=obj_db;
				obj_formversion.loggedinuser=obj_user;
				obj_formversion.load(str_formversionid);
				obj_publish=new publishform();
				obj_publish.db=obj_db;
				obj_publish.loggedinuser=obj_user;
				int_retval=obj_publish.loadby_form(obj_formversion.formid);
				if (str_xml!="" && str_xml!=null)
				{
					obj_xml=new XmlDocument();
					obj_xml.LoadXml(str_xml);
					int_retval=getexecprocedure(ref obj_xml,obj_publish.formtablename,obj_publish.connectionname,ref obj_dataset,obj_formversion.externalxml,out str_sql);
					// A non-zero result means a value failed validation, so the partly built
					// command is not run.
					if (int_retval==0 && str_sql!="" && str_sql!=null)
					{
						insertexternalxml(obj_publish.connectionname, str_sql);
					}
				}
				obj_formversion.Dispose();
				obj_formversion=null;
				obj_publish.Dispose();
				obj_publish=null;
				obj_xml=null;
				if (obj_dataset!=null)
				{
					obj_dataset.Clear();
					obj_dataset.Dispose();
				}
				obj_dataset=null;
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
			}
			return int_retval;
		}
		/// <summary>
		/// Opens the provider named by the stored connection and runs str_sql. The command runs
		/// only when open returns 0 and leaves no error text. Execute's result text is not
		/// inspected, and both objects are disposed even after an exception.
		/// </summary>
		void insertexternalxml(string str_connectionid,string str_sql)
		{
			string str_result =string.Empty;
			connection obj_connection =null;
			providers obj_provider = null;
			try
			{
				obj_connection = new connection();
				obj_connection.db =obj_db;
				obj_connection.loggedinuser = obj_user;
				obj_connection.load(str_connectionid);
				obj_provider = new providers(obj_connection.provider);
				if (obj_provider.open(obj_connection.dsnstring, out str_result) ==0 && str_result==string.Empty)
				{
					obj_provider.Execute(str_sql,out str_result);
				}
			}
			catch(Exception e)
		    {
		     errorlogger.logerror(e);
		    }
			finally
			{
				if (obj_connection!=null)
				{
					obj_connection.Dispose();
				}
				obj_connection = null;
				if(obj_provider!=null)
				{
					obj_provider.Dispose();
				}
				obj_provider = null;
			}
		}
		/// <summary>
		/// Builds str_sql as the table name, a space, then comma-separated literals in the order
		/// the database lists the procedure's parameters. For example, table ordersave with an
		/// nvarchar name Ann and an int qty 12 gives: ordersave N'Ann','12'. It returns 0 when all
		/// values pass, else the getelementvalue code. str_sql stays empty when the mapping XML is
		/// empty or no parameters come back.
		/// </summary>
		int getexecprocedure(ref XmlDocument obj_dataxml, string str_tablename,string str_connectionid,ref DataSet obj_paramds,string str_externalxml,out string str_sql)
		{
            str_sql = ""; 
			string str_updatequery="";
			string str_kysid="";
			string str_orgvalue="";
			string str_actvalue="";
			string str_param_ddty="";
			string str_param_id="";
			string str_paramname="";
			string[] str_value=null;
			int int_retval=0;
			XmlDocument obj_externalxml=null;
			try
			{
				if(str_externalxml!="" && str_externalxml!=null)
				{
					obj_externalxml = new XmlDocument();
					obj_externalxml.LoadXml(str_externalxml);
					if (obj_externalxml.HasChildNodes)
					{
						// The table name is passed as the procedure name whose parameters are
						// read.
						getprocparameters(str_connectionid,str_tablename,out str_value);
						if (str_value!=null && str_value.Length!=0 )
						{
							for(int intCount =0;intCount<str_value.Length;intCount++)
							{
								str_kysid = "";
								str_param_id = "";
								str_param_ddty = "";
								str_orgvalue="";
								str_actvalue="";
								str_paramname="";
								str_paramname=str_value[intCount].ToString();
								XmlNode obj_param=obj_externalxml.SelectSingleNode("//parameter[@parametername='"+str_paramname+"']") ; 
                                xmlutil.getattribute(null, obj_param, "parametername", out str_kysid);
                                xmlutil.getattribute(null, obj_param, "id", out str_param_id);
                                xmlutil.getattribute(null, obj_param, "datatype", out str_param_ddty);
								// The id formxml stands for the whole submitted document, quoted
								// and wrapped in a model element, instead of a single value.
								if(str_param_id=="formxml")
								{
									if (str_updatequery!="")
									{
										str_updatequery +=",";
									}
									str_updatequery += "'<model>"+obj_dataxml.OuterXml.Replace("'", "''")+"</model>'";
								}
								else
								{
									// str_kysid is overwritten with the element name that
									// getnodevalue derives, and that name appears in validation
									// log entries.
									str_orgvalue = getnodevalue(ref obj_dataxml, out str_kysid, str_param_id);
									// An empty or non-numeric datatype throws here. The outer
									// catch logs it before str_sql is assigned, so the method
									// returns 0 with an empty command and nothing runs.
									int_retval=getelementvalue(str_orgvalue,str_kysid,System.Convert.ToInt32(str_param_ddty),out str_actvalue);
								    if (int_retval==0)
								    {
									    if (str_updatequery!="")
									    {
										    str_updatequery +=",";
									    }
									    if (str_actvalue==null)
									    {
										    str_updatequery += "NULL";
									    }
									    else if (System.Convert.ToInt32(str_param_ddty)==datatype_nvarchar)
									    {
                                            str_updatequery += "N'" + str_actvalue.Replace("'", "''") + "'";
									    }
									    else
									    {
                                            str_updatequery += "'" + str_actvalue.Replace("'", "''") + "'";
									    }
								    }
								    else
								    {
									    // Stops at the first invalid value. The literals gathered
									    // so far still reach str_sql, but the non-zero return
									    // keeps the caller from running it.
									    break;
								    }
								}
								obj_param=null;
							}						
						}
						str_value=null;
						if (str_updatequery!="")
						{
							str_sql=str_tablename+" "+str_updatequery;
						}
					}
					obj_externalxml=null;
				}
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
			}
			return int_retval;
		}
		/// <summary>
		/// Leaves arr_parametername null if the connection fails to open or an exception is thrown;
		/// the caller treats null and empty the same way.
		/// </summary>
		void getprocparameters(string str_connectionid,string str_procedurename,out string[] arr_parametername)
		{
			arr_parametername=null;
			string str_dberror="";
			string[] str_paramdirection=null;
			string[] str_paramtype=null;
			connection obj_connection = null;
			providers obj_dbprovider = null;
			try
			{	
				obj_connection =new connection();
				obj_connection.db=obj_db;
				obj_connection.loggedinuser = obj_user;
				obj_connection.load(str_connectionid);
				obj_dbprovider = new providers(obj_connection.provider);
				if (obj_dbprovider.open(obj_connection.dsnstring, out str_dberror) ==0 && str_dberror==string.Empty)
				{
					obj_dbprovider.getprocedureparameters(str_procedurename, out arr_parametername, out str_paramdirection, out str_paramtype, out str_dberror);
					str_paramdirection=null;
					str_paramtype=null;
				}
			}
			catch(Exception e)
			{
				errorlogger.logerror(e);
			}
			finally
			{
				if (obj_connection!=null)
				{
					obj_connection.Dispose();
				}
				obj_connection = null;
				if(obj_dbprovider!=null)
				{
					obj_dbprovider.Dispose();
				}
				obj_dbprovider = null;
			}
		}
		/// <summary>
		/// Checks one raw value against its type code and returns the text to quote. An empty or
		/// null input yields null, which becomes SQL NULL. Failures are logged through obj_db and
		/// return 172505 for numbers or 172506 for dates.
		/// </summary>
		int getelementvalue(string str_acutalvalue,string str_elementname,int int_elementdatatype,out string str_elementvalue)
		{
			str_elementvalue="";
			int int_returnvalue=0;
			try
			{
				if(str_acutalvalue!="" && str_acutalvalue!=null)
				{
					str_elementvalue=str_acutalvalue;
					if(int_elementdatatype==datatype_int)
					{
						decimal dec_result;
						// An int value is checked with decimal.TryParse, so 3.5 passes unchanged.
						if( decimal.TryParse(str_elementvalue, out dec_result))
						{
							int_returnvalue=0;
						}
						else
						{
							obj_db.logerror(Convert.ToString(172505),"Fendetec.Forms.updateform.getelementvalue","Element Name :"+str_elementname+" Value is :"+str_elementvalue,"");
							return 172505;
						}
					}
					else if(int_elementdatatype==datatype_decimal)
					{
						decimal dec_result;
						// Commas are removed only for the check, so 1,234.50 passes but the
						// original text with the comma is returned.
						if( decimal.TryParse(str_elementvalue.Replace(",",""), out  dec_result))
						{
							int_returnvalue=0;
						}
						else
						{
							obj_db.logerror(Convert.ToString(172505),"Fendetec.Forms.updateform.getelementvalue","Element Name :"+str_elementname+" Value is :"+str_elementvalue,"");
							return 172505;
						}
					}
					else if(int_elementdatatype==datatype_datetime)
					{
						string str_inputformat=obj_db.InputDateFormat;			
						// A date valid in the database's input format is rewritten into the
						// database date format; the rewritten text is what gets quoted.
						if(Fendetec.Util.date.isvalidinputformat(str_elementvalue,str_inputformat,obj_db.SysDateFormat,obj_db.locale,false))
						{
							string str_outputvalue="";
							Fendetec.Util.date.inputtodb(str_elementvalue,str_inputformat,obj_db.SysDateFormat,obj_db.DbDateFormat,obj_db.locale,out str_outputvalue);
							str_elementvalue=str_outputvalue;
							int_returnvalue=0;
						}
						else
						{
							obj_db.logerror(Convert.ToString(172506),"Fendetec.Forms.updateform.getelementvalue","Element Name :"+str_elementname+" Value is :"+str_elementvalue,"");
							return 172506;
						}
					}
					else
					{
						int_returnvalue=0;
					}
				}
				else
				{
					str_elementvalue=null;
					int_returnvalue=0;
				}
			}
			catch(Exception e)
			{
				// Any exception yields -1 unless a code was already set.
				if (int_returnvalue==0)
				{
					int_returnvalue=-1;
				}
				obj_db.logerror(e,"Fendetec.Forms.formexternalupdate.getelementvalue"+str_elementname,"");
			}
			return int_returnvalue;
		}
		/// <summary>
		/// Takes the text after the last dot of the parameter id as an element name and returns the
		/// inner text of the first element with that name anywhere in the document. For example,
		/// order.customer.zip reads the first zip element. It returns an empty string when no
		/// element matches.
		/// </summary>
		string getnodevalue( ref XmlDocument obj_dataxml, out string str_elementid,string str_parameterid)
		{
			str_elementid="";
			string str_outvalue="";
			string[] str_arys = str_parameterid.Split('.');
			str_elementid = str_arys[str_arys.Length-1];   
			XmlNodeList xmlnodelist=obj_dataxml.SelectNodes("//"+str_elementid);
			if(xmlnodelist.Count>0)
			{
				str_outvalue=xmlnodelist[0].InnerText;
			}
			xmlnodelist=null;
			return str_outvalue;
		}
		/// <summary>
		/// Only the explicit Dispose path drops the db and user references and marks the object
		/// disposed; the finalizer path changes nothing.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			try
			{
				if (IsDisposed == false)
				{
					if (disposedStatus == true)
					{
						obj_db=null;
						obj_user=null;
						IsDisposed = true;
					}
				}
			}
            finally
			{}
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		~formexternalupdate()
		{
			Dispose(false);
		}
	}
}
