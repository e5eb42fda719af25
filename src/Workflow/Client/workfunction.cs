/*
 * Holds helper routines that the workflow client classes share through one workfunction object:
 * error logging, assembly and trimming of model XML, saving form data and models, participant
 * checks and messaging calls to the database. Callers set db and loggedinuser before use, since
 * most methods read obj_db and several read obj_user.user_kid. Most methods return an int code, 0
 * on success and -1 after an exception is caught and logged, with other nonzero values passed on
 * from the calls they make; results come back through out parameters. The model XML handled here
 * is a model root holding instance elements told apart by their id attribute and, for forms, by a
 * no attribute.
 */
namespace Fendetec.Workflow.Client
{
	using System;
	using System.Xml;
	using Fendetec.Util;
	using Fendetec.Security;
	using Fendetec.Forms;
	using System.Data;

	/// <summary>
	/// Summary description for workfunction.
	/// </summary>
	public class workfunction
	{
		private karomidb obj_db=null;
		private user obj_user=null;
		bool IsDisposed=false;
		int int_transaction=0;

		public workfunction()
		{
		}


		public karomidb db
		{
			get
			{
				return obj_db;
			}
			set
			{
				obj_db=value;
			}
		}

		public user loggedinuser
		{
			get
			{
				return obj_user;
			}
			set
			{
				obj_user=value;
			}
		}



		#region "Generic Functions"
		/// <summary>
		/// Writes the exception to errorlogger and to the database log, so obj_db must be set
		/// before any catch block in this class runs.
		/// </summary>
		internal void logerror(Exception ex,string str_functionname="")
		{
			errorlogger.logerror(ex);
			obj_db.logerror(ex,str_functionname,"");
		}

		/// <summary>
		/// Parses str_xml and appends under obj_parent either its root element (ifaddroot true) or
		/// each element child of the root (false). For "&lt;a&gt;&lt;b/&gt;&lt;c/&gt;&lt;/a&gt;",
		/// true appends a and false appends b and c; obj_child ends as the last appended node. A
		/// null parent does nothing and returns 0.
		/// </summary>
		internal int addelement(XmlNode obj_parent,string str_xml,bool ifaddroot,out XmlNode obj_child)
		{
			obj_child=null;
			int int_return=0;
			try 
			{
				XmlDocument obj_doc=null;
				XmlNode obj_node=null;
				XmlNodeList list_node=null;

				if(obj_parent!=null)
				{
					obj_doc=new XmlDocument();
					obj_doc.LoadXml(str_xml);
					if(obj_doc.HasChildNodes)
					{
						obj_node=obj_doc.DocumentElement;
						if(ifaddroot)
						{
							xmlutil.appendnode(null,obj_parent,obj_node,out obj_child);
						}
						else
						{
							list_node=obj_node.SelectNodes("*");
							if(list_node.Count>0)
							{
								foreach(XmlNode child in list_node)
								{
									xmlutil.appendnode(null,obj_parent,child,out obj_child);
								}
							}
							list_node=null;
						}
						obj_node=null;
					}
					obj_doc=null;
				}
			}
			catch (Exception ex)
			{		
				logerror(ex,"Fendetec.Workflow.Client.workfunction.addelement()");
				int_return=-1;
			}
			return int_return;
		}
		
		/// <summary>
		/// str_query must select exactly one node of the model; otherwise str_resultxml stays
		/// empty. The user's profile children are appended under that node, and the result is that
		/// node's inner XML rather than the whole model.
		/// </summary>
		internal int modelxml_addprofile(string str_modelxml,string str_query, string str_userid, out string str_resultxml)
		{
			str_resultxml="";
			int int_return=0;
			try
			{
				XmlNode node=null;
				XmlNodeList list=null;
				string str_xml="";

				XmlNode outnode=null;

				XmlDocument obj_doc=new XmlDocument();
				obj_doc.LoadXml(str_modelxml);
				if(obj_doc.HasChildNodes)
				{
					list=obj_doc.SelectNodes(str_query);
					if(list.Count==1)
					{
						node=list[0];
						int_return=user_profilexml(str_userid,out str_xml);
						if(str_xml!="")
						{
							addelement(node,str_xml,false,out outnode);
						}
						outnode=null;
						str_resultxml=node.InnerXml;
						node=null;
					}
					list=null;
				}
				obj_doc=null;


			}
			catch (Exception ex)
			{		
				logerror(ex,"Fendetec.Workflow.Client.workfunction.modelxml_addprofile()");
				int_return=-1;
			}
			return int_return;
		}

		/// <summary>
		/// GetAttribute returns an empty string when the attribute is missing; a node that is not
		/// an XmlElement makes the cast throw.
		/// </summary>
		public string  getattribute(XmlNode obj_element,string str_name)
		{
			return ((XmlElement)obj_element).GetAttribute(str_name);
		}

		public void setattribute(XmlNode obj_element,string str_name, string str_value)
		{
			((XmlElement)obj_element).SetAttribute(str_name,str_value);
		}

		/// <summary>
		/// Each dataset row is read as column 0 form XML, column 1 instance id and column 2 number.
		/// If the model already holds instances with that id, only a missing no attribute is filled
		/// in; otherwise every /model/instance of the form XML is stamped with the number and
		/// appended to the model root. For row ("&lt;model&gt;&lt;instance
		/// id='f1'/&gt;&lt;/model&gt;", "f1", "0") and a model without f1, the model gains
		/// &lt;instance id="f1" no="0"/&gt;. The full model is returned even for a null or empty
		/// dataset.
		/// </summary>
		internal int getstartform_xml(DataSet obj_dataset,string str_xml, out string str_modelop)
		{
			int int_return=0;
			XmlDocument obj_modeldoc=new XmlDocument();
			XmlDocument obj_formdoc=new XmlDocument();
			XmlNodeList list_nodes=null;
			string str_formxml="";
			str_modelop="";
			bool ifexists=false;
			try 
			{
				obj_modeldoc.LoadXml(str_xml);
				if(obj_dataset!=null && obj_dataset.Tables[0].Rows.Count>0)
				{
					for(int i=0;i<obj_dataset.Tables[0].Rows.Count;i++)
					{
						ifexists=false;
						str_formxml=obj_dataset.Tables[0].Rows[i][0].ToString();

						if(obj_modeldoc.HasChildNodes)
						{
							list_nodes=obj_modeldoc.SelectNodes("/model/instance[@id='" + obj_dataset.Tables[0].Rows[i][1].ToString() + "']");
							if(list_nodes.Count>0)
							{
								foreach(XmlNode node in list_nodes)
								{
									string str_elementno=getattribute(node,"no");
									if(str_elementno=="" || str_elementno==null)
									{
										setattribute(node,"no",obj_dataset.Tables[0].Rows[i][2].ToString());
									}
									ifexists=true;
								}
								list_nodes=null;
							}
						}

						if(!ifexists)
						{
							obj_formdoc.LoadXml(str_formxml);
							if(obj_formdoc.HasChildNodes)
							{
								list_nodes=obj_formdoc.SelectNodes("/model/instance");
								if(list_nodes.Count>0)
								{
									foreach(XmlNode node in list_nodes)
									{
										setattribute(node,"no",obj_dataset.Tables[0].Rows[i][2].ToString());
										XmlNode node1=null;
										addelement(obj_modeldoc.DocumentElement,node.OuterXml,true,out node1);
										node1=null;
									}
								}
							}
						}					

					}
				}
				str_modelop= obj_modeldoc.OuterXml;
				obj_modeldoc=null;
				obj_formdoc=null;
			}
			catch (Exception ex)
			{		
				logerror(ex,"Fendetec.Workflow.Client.workfunction.getstartform_xml()");
				int_return=-1;
			}
			return int_return;
		}


		/// <summary>
		/// For each id in column 0, every model instance with that id is copied into the existing
		/// document after removing existing instances that have the same id and no, where a missing
		/// no counts as "0". If the model has f1 with no 2 and the existing XML has f1 with no 2
		/// and no 3, the no 2 node is replaced and the no 3 node kept. The result is the existing
		/// document's XML.
		/// </summary>
		internal int getsinkform_xml(DataSet obj_dataset,string str_xml, string str_existingxml, out string str_modelop)
		{
			int int_return=0;
			XmlDocument obj_modeldoc=new XmlDocument();
			XmlDocument obj_existingdoc=new XmlDocument();
			XmlNodeList list_nodes=null;
			XmlNode existingnode=null;
			str_modelop="";
			XmlNodeList list_existingnodes=null;
			try
			{
				obj_modeldoc.LoadXml(str_xml);
				obj_existingdoc.LoadXml(str_existingxml);
				existingnode=obj_existingdoc.DocumentElement;

				if(obj_dataset!=null && obj_dataset.Tables[0].Rows.Count>0)
				{
					for(int i=0;i<obj_dataset.Tables[0].Rows.Count;i++)
					{
						string str_newform=obj_dataset.Tables[0].Rows[i][0].ToString();
						string str_existingform=obj_dataset.Tables[0].Rows[i][0].ToString();

						if(obj_modeldoc.HasChildNodes)
						{
							list_nodes=obj_modeldoc.SelectNodes("/model/instance[@id='" + str_newform + "']");
							if(list_nodes.Count>0)
							{
								foreach(XmlNode node in list_nodes)
								{
									string str_elementno=getattribute(node,"no");
									if(str_elementno=="" || str_elementno==null)
									{
										str_elementno="0";
									}

									///check for existing node with matching no.
									list_existingnodes=obj_existingdoc.SelectNodes("/model/instance[@id='" + str_newform + "' and @no='" + str_elementno + "']");
									if(list_existingnodes.Count>0)
									{
										foreach(XmlNode node1 in list_existingnodes)
										{
											node1.ParentNode.RemoveChild(node1);
										}
									}
									list_existingnodes=null;
									
									xmlutil.appendnode(null,existingnode,node.OuterXml.ToString(),"",false);

								}
								list_nodes=null;
							}
						}

					}
				}
				str_modelop= obj_existingdoc.OuterXml;

				existingnode=null;
				obj_modeldoc=null;
				obj_existingdoc=null;
			}
			catch (Exception ex)
			{		
				logerror(ex,"Fendetec.Workflow.Client.workfunction.getsinkform_xml()");
				int_return=-1;
			}
			return int_return;
		}

		/// <summary>
		/// Concatenates the outer XML of every instance element at any depth, in document order; an
		/// empty model gives an empty result.
		/// </summary>
		internal int getinstancexml(string str_modelxml, out string str_instancexml)
		{
			str_instancexml="";
			int int_return=0;
			try
			{
				XmlDocument obj_doc=new XmlDocument();
				if(str_modelxml!="")
				{
					obj_doc.LoadXml(str_modelxml);
					if(obj_doc.HasChildNodes)
					{
						XmlNodeList list_nodes=obj_doc.SelectNodes("//instance");
						if(list_nodes.Count>0)
						{
							foreach(XmlNode node in list_nodes)
							{
								str_instancexml=str_instancexml + node.OuterXml;
							}
						}
						list_nodes=null;
					}
				}
				obj_doc=null;
			}
			catch (Exception ex)
			{		
				logerror(ex,"Fendetec.Workflow.Client.workfunction.getinstancexml()");
				int_return=-1;
			}
			return int_return;
		}

		#endregion 

		#region "XML Functions"
		/// <summary>
		/// Builds a start model for a process. The current user's profile document gets
		/// id="workflow" on its root, the instances of str_defaultxml are extracted, and both are
		/// wrapped in one model root. The process's forms are then read from the config database
		/// with columns in the order getstartform_xml expects, so each form missing from the model
		/// is added with no 0.
		/// </summary>
		internal int get_process_model(string str_defaultxml,string process_id, out string str_model)
		{
			int int_return=0;
			str_model="";
			string str_profile="";
			string str_modelprofile="";
			string str_defaultform="";
			string str_processform="";
			XmlDocument docDefault=new XmlDocument();
			XmlNode node=null;
			DataSet forms=null;
			try 
			{
				int_return=user_profilexml(obj_user.user_kid, out str_profile);
				if(str_profile!="" && str_profile!=null)
				{
					docDefault.LoadXml(str_profile);
					if(docDefault.HasChildNodes) 
					{
						node=docDefault.DocumentElement;
						setattribute(node,"id","workflow");
						node=null;
						str_modelprofile=docDefault.OuterXml;
					}
				}
				docDefault=null;


				if(str_defaultxml!="" && str_defaultxml !=null)
				{
					getinstancexml(str_defaultxml, out str_defaultform);
				}

				// With default instances "<instance id='a'/>" and profile P, this gives
				// "<model><instance id='a'/>P</model>".
				str_processform="<model>" + str_defaultform + str_modelprofile + "</model>";							

				obj_db.GetDataSet("select form_version.form_model,form_master.form_name,0 from " + obj_db.configdb + "wf_definition_form wf_definition_form " + obj_db.nolock + "  inner join " + obj_db.configdb + "form_version form_version " + obj_db.nolock + " on wf_definition_form.process_id='" + sqlescape(process_id) + "' and wf_definition_form.form_version_id=form_version.version_id inner join "  + obj_db.configdb + "form_master form_master " + obj_db.nolock + " on form_version.form_id=form_master.form_id" ,out forms);
				
				string str_processmodel="";
				getstartform_xml(forms,str_processform,out str_processmodel);
				str_model=str_processmodel;
				if(forms!=null)
				{
					forms.Clear();
					forms.Dispose();
				}
				forms=null;
			}
			catch (Exception ex)
			{		
				logerror(ex,"Fendetec.Workflow.Client.workfunction.get_process_model()");
				int_return=-1;
			}
			return int_return;
		}
		#endregion

		#region "Save Model"
		/// <summary>
		/// With no master id, a new form data record is added. Otherwise the record is loaded: an
		/// existing record is updated in place and keeps str_masterid, and a missing one is
		/// replaced by a newly added record whose id comes back in form_masterid.
		/// </summary>
		internal int save_formmodel(string form_version_id,string instance_xml,string str_masterid,string instance_no,string str_packageid,DataSet ds_readonly, out string form_masterid)
		{
			form_masterid="";
			int int_return=0;
			formdata obj_formdata=null;
			try 
			{
					if(str_masterid==null || str_masterid=="")
					{
						int_return=adddata(instance_xml,form_version_id,instance_no,out form_masterid);
					}
					else
					{
						obj_formdata=new formdata();
						obj_formdata.db=obj_db;
						obj_formdata.loggedinuser=obj_user;
						obj_formdata.load(str_masterid);
						if(obj_formdata!=null)
						{
							if(obj_formdata.ifexists)
							{
								form_masterid=str_masterid;
								int_return=obj_formdata.updatedata(instance_xml,true);
								if(int_return!=0)
								{
									return int_return;
								}						
							}
							else 
							{
								int_return=adddata(instance_xml,form_version_id,instance_no,out form_masterid);
							}	
							obj_formdata.Dispose();
						}
						else
						{
							int_return=adddata(instance_xml,form_version_id,instance_no,out form_masterid);
							int_return=172154;
						}											
						obj_formdata=null;
					}
			}
			catch (Exception ex)
			{		
				logerror(ex,"Fendetec.Workflow.Client.workfunction.save_formmodel()");
				int_return=-1;
			}
			return int_return;
		}
		

		/// <summary>
		/// Starts at -1 and passes on any nonzero code from loading the form version or adding the
		/// data. On success str_masterid holds the new record's id.
		/// </summary>
		private int adddata(string str_xml,string formversionid,string instance_no, out string str_masterid)
		{
			str_masterid="";
			int int_return=-1;
			formdata obj_formdata=null;
			formversion obj_formversion=new formversion();
			try 
			{
				obj_formversion.db=obj_db;
				obj_formversion.loggedinuser=obj_user;
				
				int_return=obj_formversion.load(formversionid);
				if(int_return!=0)
				{
					return int_return;
				}
				int_return=obj_formversion.add(str_xml,instance_no,false, out obj_formdata);
				if(int_return !=0)
				{
					return int_return;
				}
				if(obj_formdata!=null)
				{
					str_masterid=obj_formdata.id;
					obj_formdata.Dispose();
				}
				obj_formdata=null;
				obj_formversion.Dispose();
				obj_formversion=null;
			}
			catch (Exception ex)
			{		
				logerror(ex,"Fendetec.Workflow.Client.workfunction.adddata");
				int_return=-1;
			}
			return int_return;
		}
			
		/// <summary>
		/// Logs through obj_db directly instead of logerror, and returns the profile string
		/// produced by the user object for user_id.
		/// </summary>
		internal int user_profilexml(string user_id, out string str_xml)
		{
			str_xml="";
			int int_return=0;
			try
			{
				user users=new user();
				users.db=obj_db;
				str_xml=users.user_profile(user_id);
				users.Dispose();
				users=null;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Client.workfunction.user_profilexml()","");
				int_return=-1;
			}
			return int_return;
		}

		/// <summary>
		/// Quotes are doubled in both values and model_xml is sent as an N'' literal so Unicode
		/// text is kept; the rowlock hint follows the table name. Returns Execute's code.
		/// </summary>
		internal int workitem_savemodel(string workitem_id, string model_xml)
		{
			int int_return=0;
			try
			{
				///Update Master
				int_return=obj_db.Execute("update " + obj_db.datadb + "wf_workitem " + obj_db.rowlock + " set model_xml=N'" + model_xml.Replace("'","''") + "' where workitem_id='" + workitem_id.Replace("'","''") + "'");
			}
			catch (Exception ex)
			{		
				logerror(ex,"Fendetec.Workflow.Client.workfunction.workitem_savemodel()");
				int_return=-1;
			}
			return int_return;
		}

		/// <summary>
		/// Same update as workitem_savemodel, applied to the instance row.
		/// </summary>
		internal int instance_savemodel(string instance_id, string model_xml)
		{
			int int_return=0;
			try
			{
				///Update Master
				int_return=obj_db.Execute("update " + obj_db.datadb + "wf_instance " + obj_db.rowlock + " set model_xml=N'" + model_xml.Replace("'","''") + "' where instance_id='" + instance_id.Replace("'","''") + "'");
			}
			catch (Exception ex)
			{		
				logerror(ex,"Fendetec.Workflow.Client.workfunction.instance_savemodel()");
				int_return=-1;
			}
			return int_return;
		}
		#endregion

		#region "Utility Functions"
		private static string sqlescape(string str_value)
		{
			if(str_value==null)
			{
				return null;
			}
			return str_value.Replace("'","''");
		}

		/// <summary>
		/// str_query is evaluated relative to obj_model, and each matching node is detached from
		/// its own parent.
		/// </summary>
		private int model_removeinstance(XmlNode obj_model,string str_query)
		{
			int int_return=0;
			try
			{
				XmlNodeList list=obj_model.SelectNodes(str_query);
				if(list.Count>0)
				{
					foreach(XmlNode node in list)
					{
						node.ParentNode.RemoveChild(node);
					}
				}
				list=null;
			}
			catch (Exception ex)
			{		
				logerror(ex,"Fendetec.Workflow.Client.workfunction.model_removeinstance()");
				int_return=-1;
			}
			return int_return;
		}

		/// <summary>
		/// Strips the system instances (workitem, workflow, participant, form, link, parameter,
		/// instance, application, workitemform) from the first model root, so only form data
		/// instances remain. An empty or null model gives an empty result.
		/// </summary>
		internal int get_formxml(string str_modelxml, out string str_xml)
		{
			str_xml="";
			int int_return=0;
			try
			{
				if(str_modelxml!="" && str_modelxml!=null)
				{
					XmlDocument obj_doc=new XmlDocument();
					obj_doc.LoadXml(str_modelxml);
					if(obj_doc.HasChildNodes)
					{
						XmlNodeList list=obj_doc.SelectNodes("/model");
						if(list.Count>0)
						{
							XmlNode node=list[0];
							model_removeinstance(node,"instance[@id='workitem' or @id='workflow' or @id='participant' or @id='form' or @id='link' or @id='parameter' or @id='instance' or @id='application' or @id='workitemform']");
						}
						list=null;
					}
					str_xml=obj_doc.OuterXml;
					obj_doc=null;
				}
			}
			catch (Exception ex)
			{		
				logerror(ex,"Fendetec.Workflow.Client.workfunction.get_formxml()");
				int_return=-1;
			}
			return int_return;
		}

		/// <summary>
		/// Same as get_formxml except that the workflow instance is kept.
		/// </summary>
		internal int get_formandpackagexml(string str_modelxml, out string str_xml)
		{
			str_xml="";
			int int_return=0;
			try
			{
				if(str_modelxml!="" && str_modelxml!=null)
				{
					XmlDocument obj_doc=new XmlDocument();
					obj_doc.LoadXml(str_modelxml);
					if(obj_doc.HasChildNodes)
					{
						XmlNodeList list=obj_doc.SelectNodes("/model");
						if(list.Count>0)
						{
							XmlNode node=list[0];
							model_removeinstance(node,"instance[@id='workitem'  or @id='participant' or @id='form' or @id='link' or @id='parameter' or @id='instance' or @id='application' or @id='workitemform']");
						}
						list=null;
					}
					str_xml=obj_doc.OuterXml;
					obj_doc=null;
				}
			}
			catch (Exception ex)
			{		
				logerror(ex,"Fendetec.Workflow.Client.workfunction.get_formandpackagexml()");
				int_return=-1;
			}
			return int_return;
		}

		#endregion


		internal int calculate_date(int workitem_limit, int workitem_limit_type, string dt_dateofaction, out string dt_enddate)
		{
			dt_enddate="";
			return 0;
		}

		/// <summary>
		/// user_type 3 with str_param "0" resolves the logged-in user's reporting line from
		/// obj_reportuser; any other 3 resolves the role named by str_param within the location,
		/// department and condition dataset. user_type 4 resolves the group named by str_param. Any
		/// other type leaves obj_userds null and returns 0.
		/// </summary>
		internal int participant_resolverole(int user_type, string str_param, string location_id,string department_id, DataSet obj_rolecondds, bool isldap, DataSet obj_reportuser, out DataSet obj_userds)
		{
			obj_userds=null;
			int int_return=0;

			try 
			{
				usermodules obj_usermodule=new usermodules();
				obj_usermodule.db=obj_db;
				obj_usermodule.loggedinuser=obj_user;
				if(user_type==3)
				{
					if(str_param=="0")
					{
						int_return=obj_usermodule.resolvereportingto(obj_user.user_kid,obj_reportuser, out  obj_userds);
					}
					else
					{
						int_return=obj_usermodule.resolverole(obj_user.user_kid,str_param,location_id,department_id,obj_rolecondds,out obj_userds);
					}
					
				}
				else if(user_type==4)
				{
						 int_return=obj_usermodule.resolvegroup(str_param, out obj_userds);
				}
				obj_usermodule.Dispose();
				obj_usermodule=null;
			}
			catch (Exception ex)
			{		
				logerror(ex,"Fendetec.Workflow.Client.workfunction.participant_resolverole()");
				int_return=-1;
			}
			return int_return;
			
		}

		/// <summary>
		/// Checks the logged-in user against a role (user_type 3, which may update arr_rolecond
		/// through ref) or a group (user_type 4). For other types bool_check stays false.
		/// </summary>
		internal int participant_chkuser(int user_type, string str_param, string location_id,string department_id, ref DataSet arr_rolecond,out bool bool_check)
		{
			bool_check=false;
			int int_return=0;
			try 
			{
				user obj_checkuser=new user();
				obj_checkuser.db=obj_db;
				if(user_type==3)
				{
					obj_checkuser.checkuser_inrole(obj_user.user_kid,str_param,location_id,department_id,ref arr_rolecond,out bool_check);
				}
				else if(user_type==4)
				{
					obj_checkuser.checkuser_ingroup(obj_user.user_kid,str_param,out bool_check);
				}
				obj_checkuser=null;
			}
			catch (Exception ex)
			{		
				logerror(ex,"Fendetec.Workflow.Client.workfunction.participant_chkuser()");
				int_return=-1;
			}
			return int_return;	
		}

		internal int calculate_planned(string package_id, int int_datetype)
		{
			return 0;
		}

		/// <summary>
		/// Creates a unique id from the user and database, then calls the msg_addevent procedure
		/// with positional arguments. logstring and event_xml go in as N'' literals with doubled
		/// quotes, int_checkxml as a bare number and the tenant id last.
		/// </summary>
		internal int messaging_addevent(string action_id, string user_kid, string object_id, string object_type,string logstring, string event_xml,int int_checkxml)
		{
			int int_return=0;
			string str_id="";
			try 
			{
				str_id=glbfunctions.getuniquenumber(obj_user.user_kid,obj_db);
				int_return=obj_db.ExecuteProcedure(obj_db.datadb + "msg_addevent","'" + str_id  + "','" + sqlescape(action_id) + "','" + sqlescape(object_id) + "','" + sqlescape(object_type) + "','" + sqlescape(user_kid) + "',5,N'" + logstring.Replace("'","''") + "',N'" + event_xml.Replace("'","''") + "',9,'',''," + int_checkxml + ",'"  +  obj_db.tenantid + "'");
			}
			catch (Exception ex)
			{		
				logerror(ex,"Fendetec.Workflow.Client.workfunction.messaging_addevent()");
				int_return=-1;
			}
			return int_return;
		}

		/// <summary>
		/// Does nothing and returns 0 unless both parent and package ids are non-empty. If the
		/// parent has no project row yet, a root row is inserted that makes the parent its own
		/// project, so the first child of P first creates a row with projectid P;
		/// wf_addchildpackage then links the package under the parent, project and work item.
		/// </summary>
		public int add_assoc_id(string str_parentid,string str_associationid, string str_packageid, string str_workitemid)
		{
			int int_return=0;
			string str_projectid="";
			string str_query="";
			try
			{
				if(str_parentid!=null && str_packageid!=null && str_parentid!="" && str_packageid!="")
				{
					str_query="select projectid from " + obj_db.datadb + "wf_assoc_pack wf_assoc_pack " + obj_db.nolock + " where packageid='" + sqlescape(str_parentid) + "'";
					int_return=obj_db.GetSingleValue(str_query,0,out str_projectid);
					if(int_return!=0)
					{
						return int_return;
					}
					if(str_projectid=="" || str_projectid==null)
					{
						str_query="insert into " + obj_db.datadb + "wf_assoc_pack " + obj_db.rowlock + " (parentid,associd,packageid,lid,rid,projectid) values('0','','" +  sqlescape(str_parentid) + "',0,1,'" +  sqlescape(str_parentid) + "')";
						int_return=obj_db.Execute(str_query);
						if(int_return!=0)
						{
							return int_return;
						}
						str_projectid=str_parentid;
					}
					int_return=obj_db.ExecuteProcedure(obj_db.datadb + "wf_addchildpackage","'" + sqlescape(str_associationid) + "','" + sqlescape(str_packageid)+ "','" + sqlescape(str_parentid) + "','" + sqlescape(str_projectid) + "', '" + sqlescape(str_workitemid) + "'");
				}
			}
			catch (Exception ex)
			{		
				logerror(ex,"Fendetec.Workflow.Client.workfunction.add_assoc_id()");
				int_return=-1;
			}
			return int_return;

		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only drops the db and user references; neither object is disposed here.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if(!IsDisposed)
			{
				if(disposedStatus)
				{
					obj_db=null;
					obj_user=null;

					IsDisposed=true;
				}
			}			
		}
		~workfunction()
		{
			Dispose(false);
		}

	}
}
