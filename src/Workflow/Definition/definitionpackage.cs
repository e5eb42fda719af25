/*
 * Wraps the Package element of one workflow definition's XML, located by definition id, and edits
 * that element through a deffunction helper. The caller sets db, loggedinuser and definitionid,
 * then calls initialise_function or assigns functions, and then calls load to find the Package
 * node. Until that node is found, ifexists is false and most members do nothing and return
 * defaults. Every process, data-field and list wrapper created here receives the same db, user,
 * helper and definition id, so its edits go into the same in-memory document, which savedefinition
 * persists. Errors are caught and passed to db.logerror instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.Web;
using System.Text;
using Fendetec.Messaging;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Workflow.Definition
{
	public class definitionpackage : IDisposable
	{
		// Class private variables
		private karomidb		obj_db;
		private user			obj_loggedinuser;
		/// <summary>
		/// Helper that holds the loaded definition XML and does all node lookups and edits. It is
		/// shared with every child wrapper this class creates.
		/// </summary>
		private deffunction		obj_function;
		private string			str_definitionid="";
		/// <summary>
		/// The Package node found by load. A null value means nothing is loaded, and ifexists
		/// reports exactly that.
		/// </summary>
		private XmlNode			obj_xmlpackage;
		private bool			IsDisposed;
		/// <summary>
		/// Set only by initialise_function, so Dispose releases a helper built here but leaves
		/// alone one that was assigned through functions.
		/// </summary>
		private bool			initialisation;

		// Public Class Methods
		public definitionpackage()
		{
		}

		public karomidb db
		{
			set
			{
				obj_db		= value;
			}
			get
			{
				return obj_db;
			}
		}

		
		public user loggedinuser
		{
			set
			{
				obj_loggedinuser	= value;
			}
			get
			{
				return obj_loggedinuser;
			}
		}

		public string definitionid
		{
			get
			{
				return str_definitionid;
			}
			set
			{
				str_definitionid	= value;
			}
		}

		public deffunction functions
		{
			get
			{
				return obj_function;
			}
			set
			{
				obj_function	= value;
			}
		}
		
		/// <summary>
		/// db, loggedinuser and definitionid must be set before this call, because they are copied
		/// into the new helper before loaddefinition runs.
		/// </summary>
		public void initialise_function()
		{
			obj_function	= new deffunction();
			obj_function.db	= obj_db;
			obj_function.loggedinuser		= obj_loggedinuser;
			obj_function.definitionid		= this.definitionid;
			obj_function.loaddefinition();
			initialisation	= true;
		}

		// Public Properties
		public bool ifexists
		{
			get
			{
				if (obj_xmlpackage!=null)
					return true;
				else
					return false;
			}
		}

		/// <summary>
		/// Reads and writes the name attribute of the Package node. The getter returns null, not an
		/// empty string, when nothing is loaded.
		/// </summary>
		public string package_name
		{
			set
			{
				if (this.ifexists) Util.xmlutil.setattribute(null,obj_xmlpackage,"name",value);
			}
			get
			{
				if (this.ifexists)
				{
					string str_name="";

					Util.xmlutil.getattribute(null,obj_xmlpackage,"name",out str_name);

					return str_name;
				}
				else
					return null;
			}
		}

		public string category
		{
			set
			{
				if (this.ifexists)
				{
					
					XmlNode obj_package_element=null;
					XmlNode obj_category_element=null;
					// Existing Category elements are removed first, so repeated sets replace the
					// value instead of adding more Category elements under PackageHeader.
					deleteelements("PackageHeader/Category");

					obj_function.getelement(ref obj_xmlpackage,"PackageHeader",out obj_package_element);
					obj_function.addelement(ref obj_package_element,"<Category>"+glbfunctions.encodexml(value)+"</Category>",out obj_category_element);
					
					obj_category_element=null;
					obj_package_element=null;
				}
			}
			get
			{
				if (this.ifexists)
					return elementvalue("PackageHeader/Category");
				else
					return null;
			}
		}

		/// <summary>
		/// Maps an integer to the single child element of the 'display' extended attribute: 1 is
		/// Form, 2 is Flow and 3 is Application.
		/// </summary>
		public int display_type
		{
			set
			{
				if (this.ifexists)
				{
					XmlNode obj_extendedattribute=null;
					XmlNode obj_node=null;

					// Creates ExtendedAttributes and the display attribute if they are missing.
					// The "*" delete then clears any old child, so exactly one marker is added.
					// Any value other than 1, 2 or 3 leaves the attribute empty.
					obj_extendedattribute	= addextendedattribute("display");

					if (obj_extendedattribute!=null)
					{
						obj_function.deletenode(ref  obj_extendedattribute,"*");
						
						if (value==2)
							obj_function.addelement(ref obj_extendedattribute,"<Flow/>",out obj_node);
						else if (value==1)
							obj_function.addelement(ref obj_extendedattribute,"<Form/>",out obj_node);
						else if (value==3)
							obj_function.addelement(ref obj_extendedattribute,"<Application/>",out obj_node);

					}

					obj_extendedattribute	= null; 
					obj_node			= null; 
				}
			}

			get
			{
				int int_value=0;
				
				if (this.ifexists)
				{
					XmlNode obj_node=null;
					string	str_value="";
					
					// Reads the name of the first child of the display attribute. For example, a
					// <Flow/> child gives 2. A missing child reads as 1 (Form), and an
					// unrecognised element name leaves 0. The getter also returns 0 when no
					// package is loaded.
					obj_function.getelement(ref obj_xmlpackage,"ExtendedAttributes/ExtendedAttribute[@Name='display']/*",out obj_node);
				
					if (obj_node!=null)
						str_value=obj_node.Name;

					if (str_value=="" || str_value==null) int_value=1;
					else if (str_value=="Form") int_value=1;	
					else if (str_value=="Flow") int_value=2;
					else if (str_value=="Application") int_value=3;
				
					return int_value;
				}
				else
					return int_value;
			}
		}

		#region process functions
		/// <summary>
		/// Looks for a WorkflowProcess with this Id under WorkflowProcesses. Returns false when no
		/// package is loaded or when the lookup throws.
		/// </summary>
		public bool process_exists(string str_processid)
		{
			bool bool_value=false;
			
			try
			{
				if (this.ifexists)
				{
					XmlNode obj_xmlnode=null;
				
					obj_function.getxmlnode(ref obj_xmlpackage,"WorkflowProcesses/WorkflowProcess[@Id=" + xpathliteral(str_processid) + "]",out obj_xmlnode);

					if (obj_xmlnode!=null) 
						bool_value=true; 
					else 
						bool_value=false;

					obj_xmlnode=null;
				}
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.definitionpackage.process_exists","");
			}

			return bool_value;
		}
		/// <summary>
		/// Turns a value into an XPath string literal so that quotes in ids cannot break the
		/// expression. A value with no single quote is wrapped in single quotes. Otherwise, a value
		/// with no double quote is wrapped in double quotes. If both kinds are present, the value
		/// is split into a concat(); for example, a'b"c becomes concat('a',"'",'b"c'). Null is
		/// treated as an empty string.
		/// </summary>
		private static string xpathliteral(string str_value)
		{
			if (str_value==null) str_value="";
			if (str_value.IndexOf('\'')<0) return "'" + str_value + "'";
			if (str_value.IndexOf('"')<0) return "\"" + str_value + "\"";
			return "concat('" + str_value.Replace("'","',\"'\",'") + "')";
		}

		/// <summary>
		/// Returns the InnerText of the first element matching a path relative to Package. Returns
		/// an empty string when the element is missing, no package is loaded, or the lookup fails.
		/// </summary>
		private string elementvalue(string str_element)
		{
			XmlNode obj_element=null;
			string str_value="";

			try
			{
				if (this.ifexists)
				{
					obj_function.getelement(ref obj_xmlpackage,str_element,out obj_element);

					if (obj_element!=null)
						str_value	= obj_element.InnerText;

					obj_element=null;
				}
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.definitionpackage.elementvalue","");
			}

			return str_value;
		}

		/// <summary>
		/// Ensures that Package has an ExtendedAttributes element and that it contains an
		/// ExtendedAttribute with the given Name, creating each only when absent. Returns that
		/// attribute node, or null when there is no helper or a step fails.
		/// </summary>
		private XmlNode addextendedattribute(string str_name)
		{
			XmlNode obj_node=null;
			XmlNode obj_errorlog=null;
			XmlNode obj_result=null;

			try
			{
				if (obj_function!=null)
				{
					obj_function.addelement_ifnotexists(ref obj_xmlpackage,"ExtendedAttributes","<ExtendedAttributes></ExtendedAttributes>",out obj_node);
					

					if (obj_node!=null)
						obj_function.addelement_ifnotexists(ref obj_node,"ExtendedAttribute[@Name='"+str_name+"']","<ExtendedAttribute Name=\""+ str_name + "\"></ExtendedAttribute>",out obj_errorlog);
				
					obj_result	= obj_errorlog;
					obj_errorlog	= null;
					obj_node			= null;
				}
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.definitionpackage.addextendedattribute","");
			}

			return obj_result;
		}
		
	
		/// <summary>
		/// Builds the XML for a new, empty WorkflowProcess with the given Id, an XML-encoded Name,
		/// PRIVATE access, empty child collections and an Exceptions extended attribute. Returns an
		/// empty string if building it throws.
		/// </summary>
		private  string process_xml(string str_processid,string str_processname)
		{
			StringBuilder obj_xml=null;
			string str_xml="";

			try
			{
				obj_xml=new StringBuilder();

				obj_xml.Append("<WorkflowProcess Id=\"" + str_processid + "\" Name=\"" + glbfunctions.encodexml(str_processname) + "\" AccessLevel=\"PRIVATE\">");
				obj_xml.Append("<DataFields/>");
				obj_xml.Append("<Applications/>");
				obj_xml.Append("<Activities/>");
				obj_xml.Append("<Transitions/>");
				obj_xml.Append("<Participants/>");
				obj_xml.Append("<FormalParameters/>");
				obj_xml.Append("<DataFields/>");
				obj_xml.Append("<ExtendedAttributes><ExtendedAttribute Name=\"Exceptions\"/></ExtendedAttributes>");

				obj_xml.Append("</WorkflowProcess>");


				str_xml	= obj_xml.ToString();

				obj_xml.Remove(0,obj_xml.Length);
				obj_xml	= null;
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.definitionpackage.process_xml","");
			}

			return str_xml;

		}


		/// <summary>
		/// Adds a process only when no WorkflowProcess has the same Name. Otherwise it returns
		/// null, as it does when no package is loaded or WorkflowProcesses is missing.
		/// </summary>
		public defprocess addprocess(string	str_processname,string str_start_extended_attribute,string str_end_extended_attribute,int int_processtype)
		{
			XmlNode obj_processes=null;
			XmlNode obj_xmlprocess=null;
			defprocess obj_defprocess=null;
			string str_processid="";
			string str_xml="";

			try
			{
				if (this.ifexists)
				{
					// loggedinuser must be set, because its user_kid is passed in to generate the
					// new process id. The id is produced before the duplicate-name check and is
					// simply unused when a duplicate exists.
					str_processid	=glbfunctions.getuniquenumber(obj_loggedinuser.user_kid);
        			
					obj_function.getxmlnode(ref obj_xmlpackage,"WorkflowProcesses/WorkflowProcess[@Name='" + glbfunctions.encodexml(str_processname) + "']",out obj_xmlprocess);
        			
					if (obj_xmlprocess==null)
					{
						str_xml	= process_xml(str_processid,str_processname);
                
						obj_function.getxmlnode(ref obj_xmlpackage,"WorkflowProcesses",out obj_processes);

						if (obj_processes!=null)
						{
							obj_function.addelement(ref obj_processes,str_xml,out obj_xmlprocess);
							

							if (obj_xmlprocess!=null)
							{
								obj_defprocess						= new defprocess();
								obj_defprocess.db					= obj_db;
								obj_defprocess.loggedinuser			= obj_loggedinuser;
								obj_defprocess.functions			= obj_function;
								obj_defprocess.xmlprocess			= obj_xmlprocess;
								obj_defprocess.definitionid			= this.definitionid;
								// The new node is loaded back by its fresh id. Only if that
								// succeeds are the type, start activity and system data fields
								// applied, in this order.
								obj_defprocess.load(str_processid);

								if (obj_defprocess.ifexists)
								{
									obj_defprocess.process_type	= int_processtype;
									obj_defprocess.createstartactivity(str_start_extended_attribute,str_end_extended_attribute);
									obj_defprocess.system_adddataparam();
								}
							}
						}
					}
				}
			
				obj_xmlprocess	= null;
				obj_processes		= null;
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.definitionpackage.addprocess","");
			}

			return obj_defprocess;
		}


		/// <summary>
		/// Requests system parameters for the fixed codes shown through the helper. Each row
		/// supplies a name in column 0, a type in column 1 (read as 0 when not numeric) and a
		/// module in column 2. Only rows whose module is "workflow", in any case, become data
		/// fields. adddatafield skips names that already exist, so rerunning adds nothing twice.
		/// Returns the helper's code, or -1 if it threw first.
		/// </summary>
		public int system_adddataparam()
		{
			DataSet obj_dataset=null;
			string str_name="";
			string str_modulename="";
			string str_reference="";
			int int_type=0;
			int int_rcode=-1;
        
			try
			{
				int_rcode=obj_function.getsystemparameters("9001","1,2,3,4,5,6,7,8,16,17,25,26,28",out obj_dataset);
        
				if (int_rcode==0 && obj_dataset!=null)
				{
					if (obj_dataset.Tables[0].Rows.Count>0)
					{
						for(int i=0;i<obj_dataset.Tables[0].Rows.Count;i++)
						{
							str_name		= obj_dataset.Tables[0].Rows[i][0].ToString();
							str_reference	= obj_dataset.Tables[0].Rows[i][1].ToString();
							str_modulename	= obj_dataset.Tables[0].Rows[i][2].ToString();

							int.TryParse(str_reference,out int_type);
            
                            if (str_modulename.ToLower() == "workflow")
							{
								adddatafield(str_name,int_type,str_modulename,false);
							}
						}
					}
					obj_dataset.Clear();
					obj_dataset.Dispose();
				}
				obj_dataset=null;
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.definitionpackage.system_adddataparam","");
			}

			return int_rcode;
		}


		public void appendprocess(string str_processid,string str_processname,string str_processxml)
		{
		}



		/// <summary>
		/// Gets a list of simulations created
		/// </summary>
		/// <param name="str_defid">Defining definitionid</param>
		/// <param name="str_xml">out list of simulations</param>
		/// <returns>execution status</returns>
		public int getsimulationlist(string str_defid, out string str_xml)
		{
			string str_sql = "";
			int int_rcode = -1;
            DataSet obj_dataset = null;
            str_xml = "";

            try
            {
                // Doubles single quotes so the id stays inside the SQL string literal.
                string str_safeid = (str_defid ?? "").Replace("'", "''");

                // Lists the creator's last name, the creation date and the package id for this
                // definition's packages that have istemp set to '1', by joining wf_package to
                // portal_user on the creator.
                str_sql = "select portal_user.user_lastname,package_createddate,package_id " +
                          " from " + obj_db.datadb + "wf_package inner join " +
                          obj_db.sessiondb + "portal_user portal_user on portal_user.user_kid = wf_package.package_creator" +
                          " where definition_id = '" + str_safeid + "' and " + " istemp = '1'";
            
                int_rcode = obj_db.GetDataSet(str_sql, out obj_dataset);
                // Returns the first nonzero code immediately. In that case str_xml may still be
                // empty.
                if (int_rcode != 0) return int_rcode;

                int_rcode = obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                if (int_rcode != 0) return int_rcode;

                if (obj_dataset != null) { obj_dataset.Clear(); obj_dataset.Dispose(); }
                obj_dataset = null;
                

            }
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.definitionpackage.getsimulationlist","");
			}
			return int_rcode;
		}

		/// <summary>
		/// Builds a process list that shares this package's context and fills it. The list is
		/// returned even when it is empty, and is null only if its constructor threw.
		/// </summary>
		public defprocesslist getprocesses()
		{
			defprocesslist obj_defprocesslist=null;

			try
			{
				obj_defprocesslist					= new defprocesslist();
				obj_defprocesslist.db				= obj_db;
				obj_defprocesslist.loggedinuser		= obj_loggedinuser;
				obj_defprocesslist.functions		= obj_function;
				obj_defprocesslist.definitionid		= this.definitionid;
				obj_defprocesslist.initialise_processs();
				obj_defprocesslist.getprocess();
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.definitionpackage.getprocesses","");
			}

			return obj_defprocesslist;
		}

		/// <summary>
		/// Does not check this package's ifexists. Callers must test ifexists on the returned
		/// defprocess.
		/// </summary>
		public defprocess getprocess(string str_processid)
		{
			defprocess obj_defprocess=null;

			try
			{
				obj_defprocess					= new defprocess();
				obj_defprocess.db				= obj_db;
				obj_defprocess.loggedinuser		= obj_loggedinuser;
				obj_defprocess.functions		= obj_function;
				obj_defprocess.definitionid		= this.definitionid;
				obj_defprocess.load(str_processid);
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.definitionpackage.getprocess","");
			}

			return obj_defprocess;
		}
        

		public void deleteprocess(string str_processid)
		{
			defprocess obj_defprocess=null;

			try
			{
				if (this.ifexists)
				{
					// Loads the process, deletes it from the XML only if it was found, and always
					// disposes the wrapper.
					obj_defprocess	= getprocess(str_processid);
					if (obj_defprocess.ifexists)
					{
						obj_defprocess.delete();
					}
					if (obj_defprocess!=null) obj_defprocess.Dispose();
					obj_defprocess	= null;
				}
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.definitionpackage.deleteprocess","");
			}
		}

		/// <summary>
		/// The main process is the one whose Id equals the definition id.
		/// </summary>
		public defprocess mainprocess
		{
			get
			{
				return getprocess(this.definitionid);
			}
		}

		#endregion

		#region Data Param functions
		/// <summary>
		/// Returns the largest Index attribute among the DataField elements under DataFields, or 0
		/// if there are none. Values that cannot be parsed count as 0. For example, indexes 1, 4
		/// and 2 give 4, so the next field gets Index 5.
		/// </summary>
		private int getdataparamindex()
		{
			XmlNodeList obj_indexcol=null;
			string str_param_index;
			int int_index=0;
			int int_newindex=0;
			
			try
			{
				obj_indexcol	= obj_xmlpackage.SelectNodes("DataFields/DataField/@Index");

				foreach (XmlNode obj_parameter in obj_indexcol)
				{
					str_param_index	= obj_parameter.Value;

					if (str_param_index!="" && str_param_index!= null)
					{
						int.TryParse(str_param_index,out int_newindex);
						if (int_index<int_newindex) int_index	= int_newindex;
					}
				}
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.definitionpackage.adddatafield","");
			}

			return int_index;
		}

		/// <summary>
		/// Adds a DataField only when no existing DataField has this Id, and returns null for a
		/// duplicate. The new field gets the highest current Index plus 1; for example, after Index
		/// 3 comes Index 4. The Mode and Type attributes are written empty and are then filled
		/// through the defdatafield wrapper from int_type, the module name and bool_ismultiple.
		/// </summary>
		public defdatafield adddatafield(string str_parametername,int int_type,string str_modulename,bool bool_ismultiple)
		{
			defdatafield obj_parameter=null;
			XmlNode obj_datafieldcol=null;
			XmlNode obj_parameterxml=null;
			StringBuilder obj_xml=null;
			string str_xml="";
			int int_param_index=0;
         
			try
			{
				obj_function.getxmlnode(ref obj_xmlpackage,"DataFields",out obj_datafieldcol);

				if (obj_datafieldcol==null)
				{
					obj_function.addelement_ifnotexists(ref  obj_xmlpackage,"DataFields","<DataFields />",out obj_datafieldcol);
				}
        
				if (obj_datafieldcol!=null)
				{
                    if (obj_function.attributeexist_byvalue(ref  obj_datafieldcol, "DataField/@Id", str_parametername) == false)
                    {
						int_param_index	= getdataparamindex()+1;
            
						obj_xml=new StringBuilder();
                    
						obj_xml.Append("<DataField Id=\"" + glbfunctions.encodexml(str_parametername) + "\" Index=\"" + int_param_index + "\"" + " Mode=\"" + "\">");
						obj_xml.Append("<DataType><BasicType Type=\"\" /></DataType>");
        
						obj_xml.Append("</DataField>");

						str_xml	= obj_xml.ToString();

						obj_xml.Remove(0,obj_xml.Length);
						obj_xml	= null;

						obj_function.addelement(ref obj_datafieldcol,str_xml,out obj_parameterxml);
        
        
						if (obj_parameterxml!=null)
						{
							obj_parameter						= new defdatafield();
							obj_parameter.db					= obj_db;
							obj_parameter.loggedinuser			= obj_loggedinuser;
							obj_parameter.definitionid			= this.definitionid;
							obj_parameter.functions				= obj_function;
							obj_parameter.xmlparameter			= obj_parameterxml;
							obj_parameter.datatype				= int_type;
							obj_parameter.set_module(str_modulename);
                            obj_parameter.ismultiple = bool_ismultiple;
						}
					}
				}
            
				obj_datafieldcol=null;
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.definitionpackage.adddatafield","");
			}

			return obj_parameter;
		}


		/// <summary>
		/// Returns null when no package is loaded. Otherwise returns the data fields loaded for
		/// this definition.
		/// </summary>
		public defdatafieldlist getdatafields()
		{
			defdatafieldlist obj_parameterlist=null;
        
			try
			{
				if (this.ifexists)
				{
					obj_parameterlist					= new defdatafieldlist();
					obj_parameterlist.db				= obj_db;
					obj_parameterlist.loggedinuser		= obj_loggedinuser;
					obj_parameterlist.definitionid		= this.definitionid;
					obj_parameterlist.functions			= obj_function;
                    obj_parameterlist.loadbydefinition();
					obj_parameterlist.getparameters();

				}
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.definitionpackage.getdatafields","");
			}

			return obj_parameterlist;
		}

		#endregion
		// XML Load and Save Functions
		private void deleteelements(string str_elementname)
		{
			try
			{
				obj_function.deletenode(ref obj_xmlpackage,str_elementname);
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.definitionpackage.deleteelements","");
			}
		}
		

		/// <summary>
		/// Selects the /Package element whose id attribute equals definitionid in the helper's
		/// document. Returns 0 when it is found and -1 otherwise, including when no helper has been
		/// set.
		/// </summary>
		public int load()
		{
			int int_rcode=-1;

			try
			{
				if (obj_function!=null)
				{
					obj_function.getxmlnode("/Package[@id=" + xpathliteral(this.definitionid) + "]",out obj_xmlpackage);
					if (obj_xmlpackage!=null)
						int_rcode= 0;
				}
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.definitionpackage.load","");
			}
			return int_rcode;
		}

		/// <summary>
		/// Writes the helper's in-memory XML, including every edit made through these wrappers.
		/// Does nothing when there is no helper.
		/// </summary>
		public void savedefinition()
		{
			try
			{
				if (obj_function!=null)
				{
					obj_function.definition_savexml();
				}
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.definitionpackage.load","");
			}
		}

		/// <summary>
		/// Saves a complete XML string supplied by the caller through the helper, but only when a
		/// package is loaded.
		/// </summary>
		public void savedefinition_xmlstring(string str_definitionxml)
		{
			try
			{
				if (this.ifexists)
				{
					obj_function.definition_save_xmlstring(str_definitionxml);
				}
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.definitionpackage.savedefinition_xmlstring","");
			}
		}

		/// <summary>
		/// Deletes the definition only when no wf_package rows refer to it; otherwise it returns
		/// 901202 and changes nothing. The steps run in order: the delete procedure, then fetching
		/// the instance XML, then raising the deletion event. The first nonzero code stops the
		/// sequence. Returns -1 when no package is loaded.
		/// </summary>
		public int delete()
		{
			string str_value="";
			string str_objecttype="";
			string str_instancexml="";
			int int_rcode=-1;


			try
			{
				string str_id="";

				if (this.ifexists)
				{
					string str_name="";
					string str_safeid = (str_definitionid ?? "").Replace("'", "''");

					obj_db.GetSingleValue("select count(*) from " + obj_db.datadb + "wf_package wf_package " + obj_db.nolock + " where definition_id='" + str_safeid + "'",0,out str_name);

					if(int.Parse(str_name) == 0)
					{
						str_id="'" + str_safeid + "'";

						int_rcode	= obj_db.ExecuteProcedure(obj_db.configdb + "wf_deletedefinition",str_id);

						if (int_rcode!=0) return int_rcode;

						int_rcode	= obj_function.instancexml(definitionid,out str_objecttype,out str_instancexml);

						if (int_rcode!=0) return int_rcode;

						int_rcode	= raisevent("09E0005",str_instancexml,"Definition is Deleted");
					}
					else
					{
						int_rcode = 901202;
					}
				}
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.definitionpackage.delete","");
			}
			return int_rcode;
		}




		/// <summary>
		/// Wraps the definition id, the object type, the action id and the given instance XML
		/// (inserted unencoded as the model) in an Event document. Submits it through
		/// eventms.addevent and returns that call's code.
		/// </summary>
		public int raisevent(string str_actionid,string str_instancexml,string str_logstring)
		{
			string str_id="";
			string objecttype="";
			string str_eventxml="";
			bool bool_flag=false;
			int int_rcode=-1;

			try
			{
				objecttype		= "9";
				str_id			= "9001";

				str_eventxml	= "<Event>" +
									"<source>" +
									"<objectid>" + this.str_definitionid + "</objectid>" +
									"<objecttype>"	+	str_id		+	"</objecttype>" +
									"<actionid>"	+ str_actionid	+ "</actionid>" +
									"<model>"		+ str_instancexml	+	"</model>" +
									"</source>" +
									"</Event>";
                
				eventms obj_result	= null;
				eventms obj_eventms	= null;

				obj_eventms		= new eventms();
				obj_eventms.db	= obj_db;
				obj_eventms.loggedinuser	= obj_loggedinuser;
				int_rcode	= obj_eventms.addevent(objecttype,str_definitionid,str_id,str_actionid,5,str_logstring,str_eventxml,out obj_result,out bool_flag);

				if (obj_result!=null) obj_result.Dispose(); 
				obj_result	= null;
				obj_eventms.Dispose();
            
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.definitionpackage.raisevent","");
			}
			return int_rcode;
		}
		#region  Cleanup Functions
		// Dispose Function
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		// Destructor
		~definitionpackage()
		{
			Dispose(false);
		}

		/// <summary>
		/// Runs only once and only on explicit disposal; the finalizer path does nothing. The
		/// helper is disposed only when initialise_function created it here.
		/// </summary>
		protected virtual void Dispose ( bool disposedStatus )
		{
			if (!IsDisposed)
			{
				if (disposedStatus)
				{
					// Clean up your Custom Managed Resources 
					if (initialisation==true && obj_function!=null) obj_function.Dispose();
					obj_function			= null;
					obj_xmlpackage			= null;
					obj_loggedinuser		= null;
					obj_db					= null;
					IsDisposed				= true;
				}
			}
		} 
		#endregion
	}
}
