/*
 * Brings stored form data up to date with a changed form model by adding the elements that the new
 * model has and the stored data lacks. update_model reads the current version of every data record
 * for a form version. sink merges missing elements into each record, and any changed XML is
 * written back to both the master and current-version rows. updateversionxml then does the same
 * for every version row of those records. Text recording each added element accumulates in a field
 * and is returned through update_model's log message.
 */
using System;
using System.Data;
using System.Xml;
using Fendetec.Util;
using Fendetec.Application;
using Fendetec.Security;
namespace Fendetec.Forms
{
	public class sinkformdata:IDisposable
	{
		Fendetec.Util.karomidb obj_db;
		Fendetec.Security.user obj_user;
		public Fendetec.Util.karomidb db {  get { return obj_db; } set { obj_db = value; }}
		public Fendetec.Security.user loggedinuser {  get { return obj_user; } set { obj_user = value; }}
		/// <summary>
		/// Filled only by datarow; the same-named locals in update_model and updateversionxml hide
		/// it. It is released in Dispose.
		/// </summary>
		private DataSet obj_dataset;
        public bool IsDisposed;
		/// <summary>
		/// Grows across every sink call on this instance and is never cleared, so a reused object
		/// returns earlier entries too.
		/// </summary>
		string str_logstring="";
		public sinkformdata()
		{}
		/// <summary>
		/// Keeps a copy of the parent's schema holding only the given row, imported into the first
		/// table.
		/// </summary>
		internal void datarow(ref DataSet obj_parentdataset,ref DataRow obj_row)
		{
			obj_dataset=obj_parentdataset.Clone();
			obj_dataset.Tables[0].ImportRow(obj_row);
		}
		/// <summary>
		/// Merges one stored instance element with the instance of the new model. Existing values
		/// are never changed; only missing elements are appended. bool_updated tells the caller
		/// whether to save. It always returns 0, and exceptions are only logged, so the appends
		/// made before a failure can still be saved.
		/// </summary>
		private int sink(string str_table,string str_masterid,string str_formmodel,XmlNode obj_element,ref bool bool_updated)
		{
			XmlDocument xmldoc = new XmlDocument();
			XmlDocument xmlactmodeldoc = new XmlDocument();
			try
			{
				if (str_formmodel!=null && str_formmodel!="")
				{
                    xmldoc.LoadXml(str_formmodel);
					if (xmldoc.HasChildNodes)
					{
						foreach(XmlNode childNode in xmldoc.SelectNodes("/model/instance/*"))
						{
							// When a top-level element is missing entirely, the template copy is
							// appended whole, including any template row children.
							if (obj_element.SelectNodes( childNode.Name).Count==0)
							{
								str_logstring+=" The element "+ childNode.Name+" Appended to master id: "+ str_masterid+" in " + str_table+"<br/>";
                                XmlNode xmlinstance;
                                xmlutil.appendnode(null, obj_element, childNode.OuterXml, "", false, out xmlinstance);
								bool_updated=true;
								xmlinstance=null;	;
							}
							else
							{
								XmlNodeList obj_childrows = childNode.SelectNodes("row/*");
								//will be executed only if row element exists
								if(obj_childrows.Count>0)
								{
									// When the element exists, each of its row children gets any
									// column the template row has and the row lacks. For example,
									// a template row with qty and price adds price to every stored
									// row that has only qty.
									XmlNodeList obj_actchildrows = obj_element.SelectNodes( childNode.Name+"/row" );
									foreach (XmlNode subChildNode in obj_childrows)
									{
										foreach (XmlNode actsubChildNode in obj_actchildrows)
										{
											if (actsubChildNode.SelectNodes(subChildNode.Name).Count==0)
											{
												str_logstring+=" The element "+ subChildNode.Name+" Appended to master id: "+ str_masterid+" in " + str_table+"<br/>";
                                                XmlNode xmlinstance;
                                                xmlutil.appendnode(null, actsubChildNode, subChildNode.OuterXml, "", false, out xmlinstance);
												bool_updated=true;
												xmlinstance=null;	
											}
										}
									}
									obj_actchildrows=null;
								}
								obj_childrows=null;
							}
						}
					}
					xmldoc =null;
				}				
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Forms.sinkformdata.sink","");
			}
			return 0;
		}		
		/// <summary>
		/// Returns the first non-zero database result, or else the updateversionxml result. Any
		/// exception returns -1.
		/// </summary>
		public int update_model(string str_formmodel,string str_formversionid,out string str_logmessage)
		{
			str_logmessage="";
			DataSet obj_dataset=null;
			int int_retval=0;
			string str_modelxml="";
			string str_sql="";
			XmlNodeList xmlinstance;
			XmlDocument xmldoc = new XmlDocument();
			XmlDocument xmlactmodeldoc = new XmlDocument();
			string str_versionid="";
			bool bool_updated=false;
			try
			{			
				// One row per data record, holding its master id and the model XML of its current
				// version. The form version id is quoted by doubling apostrophes.
				str_sql="select form_data_master.master_id,form_data_version.model_xml from "+ obj_db.datadb +"form_data_version form_data_version "+obj_db.nolock+  "inner join "+ obj_db.datadb +"form_data_master form_data_master "+obj_db.nolock+  
					"on form_data_master.form_version_id='"+(str_formversionid ?? "").Replace("'","''")+"' and "+
					"form_data_master.master_id= form_data_version.master_id  and "+
					" form_data_master.current_versionno=form_data_version.version_no" ;
						int_retval=obj_db.GetDataSet(str_sql,out obj_dataset);
					if (int_retval!=0)
					{
						return int_retval;
					}
					if (obj_dataset!=null)
					{
						for(int c =0; c< obj_dataset.Tables[0].Rows.Count; c++)
						{	
							// Column 0 holds master_id here; the variable is used only in log
							// text.
							str_versionid=obj_dataset.Tables[0].Rows[c][0].ToString();
							str_modelxml =obj_dataset.Tables[0].Rows[c][1].ToString();
							if (str_modelxml!=null && str_modelxml !="")
							{
								xmldoc.LoadXml(str_modelxml);
								if (xmldoc.HasChildNodes)
								{
									// Only matches when the stored document's root element is
									// named instance.
									xmlinstance = xmldoc.SelectNodes("/instance");
									if (xmlinstance.Count>0)
									{
										foreach(XmlNode childNode in xmlinstance)
										{
											bool_updated=false;
											sink("Master",str_versionid,str_formmodel,childNode,ref bool_updated);
											if (bool_updated)
											{
												str_sql="";
												str_sql="update "+ obj_db.datadb+"form_data_master "+ obj_db.rowlock+" set model_xml='"+ xmldoc.OuterXml.Replace("'","''")+"' where master_id='"+ obj_dataset.Tables[0].Rows[c][0].ToString()+"'";
												int_retval=obj_db.Execute(str_sql);
												if (int_retval!=0)
												{
													return int_retval;
												}			
												str_sql="";
												// The version row matched is the one holding the
												// master's current version number, the same row that
												// was read.
												str_sql="update "+ obj_db.datadb+"form_data_version "+ obj_db.rowlock+" set model_xml='"+ xmldoc.OuterXml.Replace("'","''")+"' where master_id='"+ obj_dataset.Tables[0].Rows[c][0].ToString()+"' and version_no=(select current_versionno from "+ obj_db.datadb+"form_data_master where master_id='"+ obj_dataset.Tables[0].Rows[c][0].ToString()+"')";
												int_retval=obj_db.Execute(str_sql);
												if (int_retval!=0)
												{
													return int_retval;
												}		
											}
										}
									}
									xmlinstance=null;
								}
								// Clears the shared document before the next row is loaded.
								xmldoc.RemoveAll();
							}
							else
							{
								// A record with no stored model gets the new model's instance
								// element. This requires /model/instance in str_formmodel;
								// otherwise Item(0) is null and the catch returns -1.
								xmlactmodeldoc.LoadXml(str_formmodel);
								str_modelxml =xmlactmodeldoc.DocumentElement.SelectNodes("/model/instance").Item(0).OuterXml;
								str_sql="";
								str_sql="update "+ obj_db.datadb+"form_data_master "+ obj_db.rowlock+" set model_xml='"+ str_modelxml.Replace("'","''")+"' where master_id='"+ obj_dataset.Tables[0].Rows[c][0].ToString()+"'";
								int_retval=obj_db.Execute(str_sql);
								if (int_retval!=0)
								{
									return int_retval;
								}			
								str_sql="";
								str_sql="update "+ obj_db.datadb+"form_data_version "+ obj_db.rowlock+" set model_xml='"+ str_modelxml.Replace("'","''")+"' where master_id='"+ obj_dataset.Tables[0].Rows[c][0].ToString()+"' and version_no=(select current_versionno from "+ obj_db.datadb+"form_data_master where master_id='"+ obj_dataset.Tables[0].Rows[c][0].ToString()+"')";
								int_retval=obj_db.Execute(str_sql);
								if (int_retval!=0)
								{
									return int_retval;
								}								
							}
						}					
						obj_dataset.Clear();
						obj_dataset.Dispose();
					}
					obj_dataset=null;
					xmldoc =null;
					xmlactmodeldoc =null;

					// Runs only after every master row has been handled, and its result replaces
					// int_retval.
					int_retval=updateversionxml(str_formmodel,str_formversionid);
				str_logmessage=str_logstring;
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Forms.sinkformdata.update_model",str_sql);
				int_retval=-1;
			}
			return int_retval;
		}
		/// <summary>
		/// Repeats the merge for every version row of every record of the form version, including
		/// the current ones already updated. It writes only to form_data_version, matched by
		/// version_id from column 0.
		/// </summary>
		private int updateversionxml(string str_formmodel,string str_formversionid)
		{
			DataSet obj_dataset=null;
			int int_retval=0;
			string str_modelxml="";
			string str_sql="";
			XmlNodeList xmlinstance;
			XmlDocument xmldoc = new XmlDocument();
			XmlDocument xmlactmodeldoc = new XmlDocument();
			string str_versionid="";
			bool bool_updated=false;
			try
			{			
				str_sql="select version_id,model_xml from "+ obj_db.datadb +"form_data_version "+obj_db.nolock+  " where master_id in (select master_id from "+ obj_db.datadb +"form_data_master "+obj_db.nolock+ " where form_version_id='"+(str_formversionid ?? "").Replace("'","''")+"')";
			
					int_retval=obj_db.GetDataSet(str_sql,out obj_dataset);
					if (int_retval!=0)
					{
						return int_retval;
					}
					if (obj_dataset!=null)
					{
						for(int c =0; c< obj_dataset.Tables[0].Rows.Count; c++)
						{	
							str_versionid=obj_dataset.Tables[0].Rows[c][0].ToString();
							str_modelxml =obj_dataset.Tables[0].Rows[c][1].ToString();
							if (str_modelxml!=null && str_modelxml !="")
							{
								xmldoc.LoadXml(str_modelxml);
								if (xmldoc.HasChildNodes)
								{
									xmlinstance = xmldoc.SelectNodes("/instance");
									if (xmlinstance.Count>0)
									{
										foreach(XmlNode childNode in xmlinstance)
										{
											bool_updated=false;
											sink("Version",str_versionid,str_formmodel,childNode,ref bool_updated);
											if (bool_updated)
											{
												str_sql="";
												str_sql="update "+ obj_db.datadb+"form_data_version "+ obj_db.rowlock+" set model_xml='"+ xmldoc.OuterXml.Replace("'","''")+"' where version_id='"+ obj_dataset.Tables[0].Rows[c][0].ToString()+"'";
												int_retval=obj_db.Execute(str_sql);
												if (int_retval!=0)
												{
													return int_retval;
												}
											}		
										}
									}
									xmlinstance=null;
								}
								xmldoc.RemoveAll();
							}
							else
							{
								xmlactmodeldoc.LoadXml(str_formmodel);
								str_modelxml =xmlactmodeldoc.DocumentElement.SelectNodes("/model/instance").Item(0).OuterXml;
							
								str_sql="";
								str_sql="update "+ obj_db.datadb+"form_data_version "+ obj_db.rowlock+" set model_xml='"+ str_modelxml.Replace("'","''")+"' where version_id='"+ obj_dataset.Tables[0].Rows[c][0].ToString()+"'";
								int_retval=obj_db.Execute(str_sql);
								if (int_retval!=0)
								{
									return int_retval;
								}								
							}
						}					
						obj_dataset.Clear();
						obj_dataset.Dispose();
					}
					obj_dataset=null;
					xmldoc =null;
					xmlactmodeldoc =null;
				
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Forms.sinkformdata.updateversionxml",str_sql);
				int_retval=-1;
			}
			return int_retval;
		}
		/// <summary>
		/// The finalizer path changes nothing; the explicit path releases the datarow copy and
		/// drops the db and user references.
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
						if (obj_dataset!=null)
						{
							obj_dataset.Clear();
							obj_dataset.Dispose();
						}
						obj_dataset=null;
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
		~sinkformdata()
		{
			Dispose(false);
		}
	}
}
