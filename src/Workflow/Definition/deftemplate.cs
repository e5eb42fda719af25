namespace Fendetec.Workflow.Definition 
{ 
		using System; 
		using System.Data; 
		using System.Xml; 
		using Fendetec.Util;
		using Fendetec.Security;
		using Fendetec.Global;
		using System.IO;


		/// <summary>
		/// Definition templaate Provides Definition Module DataAccessRative Layer
		/// </summary>
	public class deftemplate:IDisposable  
	{
		karomidb obj_db;
		user obj_user;
       	deffunction obj_function;
		DataSet obj_dataset;
		bool IsDisposed;
		bool initialisation ;
		int int_versionno ;
		/// <summary>
		/// deftemplate creates the deftempalte instance
		/// </summary>
		public deftemplate()
		{
		}

		/// <summary>
		/// db line set the db object and Returns if a  db exists 
		/// </summary>
		public karomidb db
		{
			set
			{
                obj_db = value;
			}
			get
			{
				return obj_db;
			}
		}
		/// <summary>
		/// user line set the loggedinuser object and Returns if a  loggedinuser exists 
		/// </summary>
		public user loggedinuser
		{
			set
			{
				obj_user=value;
			}
			get
			{
				return obj_user;
			}
		}
		public deffunction functions
		{
			set
			{
				obj_function=value;
			}
			get
			{
				return obj_function;
			}
		}
		/// <summary>
		/// escapesql : doubles the quotes of the given value for use in a sql literal
		/// </summary>
		/// <param name="str_value">string parameter</param>
		/// <returns>The escaped value, empty for null</returns>
		private static string escapesql(string str_value)
		{
			if (str_value==null)
			{
				return "";
			}
			return str_value.Replace("'","''");
		}
		/// <summary>
		/// initialise_function : Initialize the parameter
		/// </summary>
		/// <param name="str_definitionid">string parameter</param>
		private void initialise_function(string str_definitionid)
		{
			obj_function = new  deffunction();
			obj_function.db=obj_db;
			obj_function.loggedinuser=obj_user;
			obj_function.definitionid=str_definitionid;
			obj_function.loaddefinition();
			initialisation=true;
		}
		/// <summary>
		/// createdefinition: create the definition using the given parameter
		/// </summary>
		/// <param name="str_definitionid">string parameter</param>
		/// <param name="str_definitionname">string parameter</param>
		/// <param name="str_definitionxml">string parameter</param>
		/// <param name="int_definition_limit">int parameter</param>
		/// <param name="int_definition_duration">int parameter</param>
		/// <param name="int_definition_durationunit">int parameter</param>
		/// <param name="int_definition_mode">int parameter</param>
		/// <param name="str_category">string parameter</param>
		/// <param name="int_defversionno">int parameter</param>
		/// <param name="str_deflocaleid">string parameter</param>
		/// <returns>A integer is returned as the result of  Create  definition</returns>
		private int createdefinition(string str_definitionid,string str_definitionname,string str_definitionxml,int int_definition_limit,int int_definition_duration,int int_definition_durationunit,int int_definition_mode,string  str_category,int int_defversionno,string str_deflocaleid)
		{
			string str_sqlcmd ="";
			string str_userid ="";
			int int_result =-1;
			try
			{
				str_userid =obj_user.user_kid ;
				str_sqlcmd ="insert into " + obj_db.configdb +"wf_definition" + obj_db.rowlock + "(definition_name,definition_id,definition_createdate," ;
				str_sqlcmd = str_sqlcmd + "definition_creator,definition_mode,definition_limit,definition_duration,definition_duration_unit,definition_xml ," ;
				str_sqlcmd = str_sqlcmd + "definition_editedby,def_category,def_versionno,tenant_id,definition_localeid) values " ;
				str_sqlcmd = str_sqlcmd + "(N'" + str_definitionname.Replace("'","''") + "','" + escapesql(str_definitionid) + "',getdate(),'" + str_userid.Replace("'","''") + "'," + int_definition_mode + "," + int_definition_limit + "," + int_definition_duration + "," + int_definition_durationunit + ",N'" ;
				str_sqlcmd = str_sqlcmd + str_definitionxml.Replace("'","''") + "','" + str_userid.Replace("'","''") + "',N'" + str_category.Replace("'","''") + "'," + int_defversionno +",'"+ obj_db.tenantid +"','"+escapesql(str_deflocaleid)+"')" ;
				int_result = obj_db.Execute(str_sqlcmd);			
			}
			catch(Exception obj_e)
			{
				obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.createdefinition","");
			}
			return int_result  ;
		}
		/// <summary>
		/// createstartactivity: create the start activity
		/// </summary>
		/// <param name="str_definitionid">string parameter</param>
		/// <param name="str_startextendattribute">string parameter</param>
		/// <param name="str_endextendattribute">string parameter</param>
		/// <param name="int_processtype">int parameter</param>
		/// <returns>A integer is returned as the result of  Create  start activity</returns>
		private int createstartactivity(string str_definitionid,string str_startextendattribute,string str_endextendattribute,int int_processtype)
		{
			defprocess obj_definition = null;
			int int_result= -1;
			try
			{
				 initialise_function(str_definitionid);
         		 obj_definition=new defprocess();
				 obj_definition.db=obj_db;
				 obj_definition.loggedinuser=obj_user;
				obj_definition.functions=obj_function;
				obj_definition.load(str_definitionid);
				if (obj_definition.ifexists==true)
				 	{
				 	obj_definition.createstartactivity(str_startextendattribute,str_endextendattribute);
				 	int_result=obj_definition.system_adddataparam();
					}
     	     	obj_definition.Dispose();
				obj_definition=null;
			}
			 catch(Exception obj_e)
			{
				obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.createstartactivity","");
			}
			return int_result ;

		}
		/// <summary>
		/// createdefinitionxml : create the definitionxml
		/// </summary>
		/// <param name="str_definitionid">string parameter</param>
		/// <param name="str_definitionname">string parameter</param>
		/// <param name="str_definitionvendor">string parameter</param>
		/// <param name="str_category">string parameter</param>
		/// <param name="str_defxml">out string parameter</param>
		private void createdefinitionxml(string str_definitionid,string str_definitionname,string str_definitionvendor,string str_category,out string str_defxml)
		{
			str_defxml="" ;
			try
			{
				str_defxml ="<?xml version=\"1.0\" ?>" ;
				str_defxml = str_defxml + "<Package " ;
				str_defxml = str_defxml + "name=\"" + glbfunctions.encodexml(str_definitionname) +  "\" id=\"" + glbfunctions.encodexml(str_definitionid) + "\">" ;
				str_defxml = str_defxml + "<PackageHeader>" ;
				str_defxml = str_defxml + "<XPDLVersion>0.09</XPDLVersion>" ;
				str_defxml = str_defxml + "<Vendor>" + glbfunctions.encodexml(str_definitionvendor) + "</Vendor>" ;
				str_defxml = str_defxml + "<Created>" + glbfunctions.encodexml(obj_user.user_kid) + "</Created>" ;
				str_defxml = str_defxml + "<Category>" + glbfunctions.encodexml(str_category) + "</Category>" ;
				str_defxml = str_defxml + "</PackageHeader>" ;
				str_defxml = str_defxml + "<ConformanceClass GraphConformance=\"NON_BLOCKED\" />" ;
				str_defxml = str_defxml + "<Script Type=\"text/vbscript\" /> " ;
				str_defxml = str_defxml + "<WorkflowProcesses>" ;
				str_defxml = str_defxml + "<WorkflowProcess Id=\"" + glbfunctions.encodexml(str_definitionid) + "\" Name=\"" + glbfunctions.encodexml(str_definitionname) + "\" AccessLevel=\"PUBLIC\">" ;
				str_defxml = str_defxml + "<DataFields/>" ;
				str_defxml = str_defxml + "<Applications/>" ;
				str_defxml = str_defxml + "<Activities/>" ;
				str_defxml = str_defxml + "<Transitions/>" ;
				str_defxml = str_defxml + "<Participants/>" ;
				str_defxml = str_defxml + "<FormalParameters/>" ;
				str_defxml = str_defxml + "<ExtendedAttributes><ExtendedAttribute Name=\"Exceptions\" /></ExtendedAttributes>" ;
				str_defxml = str_defxml + "</WorkflowProcess>" ;
				str_defxml = str_defxml + "</WorkflowProcesses>" ;
				str_defxml = str_defxml + "</Package>" ;
			}
			catch(Exception obj_e)
			{
				obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.create_definition_xml","");
			}
		}
		/// <summary>
		/// adddefinition : add the definition using the given parameters
		/// </summary>
		/// <param name="str_definitionid">string parameter</param>
		/// <param name="str_definitionname">string parameter</param>
		/// <param name="str_definitionvendor">string parameter</param>
		/// <param name="int_definitionlimit">int parameter</param>
		/// <param name="int_definitionduration">int parameter</param>
		/// <param name="int_definitiondurationunit">int parameter</param>
		/// <param name="str_startextendattribute">string parameter</param>
		/// <param name="str_endextendattribute">string parameter</param>
		/// <param name="int_processtype">int parameter</param>
		/// <param name="str_categoryid">string parameter</param>
		/// <param name="str_customscript">string parameter</param>
		/// <param name="int_defversionno">int parameter</param>
		/// <param name="str_deflocaleid">string parameter</param>
		/// <returns>A integer is returned as the result of  adding  definition</returns>
		public int adddefinition(string str_definitionid,string str_definitionname,string str_definitionvendor,int int_definitionlimit,int int_definitionduration,int int_definitiondurationunit,string str_startextendattribute,string str_endextendattribute,int int_processtype,string str_categoryid,string str_customscript,int int_defversionno,string str_deflocaleid)
		{
			definitionpackage obj_def = null;
			string str_xml = "";
			string str_sqlcmd = "";
			string str_eventxml ="" ;
			string str_inportxml = "";
			int int_result = -1;
			try
			{
				 createdefinitionxml(str_definitionid,str_definitionname,str_definitionvendor,str_categoryid,out str_xml);
				 int_result=createdefinition(str_definitionid,str_definitionname,str_xml,int_definitionlimit,int_definitionduration,int_definitiondurationunit,0,str_categoryid,int_defversionno,str_deflocaleid);
				 if (int_result==0)
				 	{
				 	 createstartactivity(str_definitionid,str_startextendattribute,str_endextendattribute,int_processtype);
					 obj_def=new definitionpackage();
			         obj_def.db=obj_db;
			         obj_def.loggedinuser=obj_user;
			         obj_def.definitionid=str_definitionid;
			         obj_def.functions=functions;
			         obj_def.load();
					 int_result=obj_def.system_adddataparam();
					 int_result=obj_function.definition_savexml();
					 if (int_result!=0)
					 {
					 	return int_result;
					 }
                    str_sqlcmd="update " + obj_db.configdb +"wf_definition" + obj_db.rowlock + "set custom_scriptpath=N'" + str_customscript.Replace("'","''") + "' where definition_id='" + escapesql(str_definitionid) + "'" ;
					int_result=obj_db.Execute(str_sqlcmd);
					 if (int_result!=0)
					 {
					 	return int_result;
					 }
					 int_result=obj_function.instancexml(str_definitionid,out str_inportxml,out str_eventxml);
					 if (int_result!=0)
					 {
					 	return int_result;
					 }
					 int_result=raisevent("09E0004",str_definitionid,str_eventxml);
				}
			}
			catch(Exception obj_e)
			{
				 obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.adddefinition","");
			}
			finally
			{
				if (obj_def!=null)
				{
					obj_def.Dispose();
				}
				obj_def=null;
			}
			return int_result;
		}
		
		/// <summary>
		/// adddefinition : add the defintion using the given parameters
		/// </summary>
		/// <param name="str_definitionname">string parameter</param>
		/// <param name="str_definitionvendor">string parameter</param>
		/// <param name="int_definitionlimit">int parameter</param>
		/// <param name="int_definitionduration">int parameter</param>
		/// <param name="int_definitiondurationunit">int parameter</param>
		/// <param name="str_startextendattribute">string parameter</param>
		/// <param name="str_endextendattribute">string parameter</param>
		/// <param name="int_processtype">int parameter</param>
		/// <param name="str_categoryid">string parameter</param>
		/// <param name="str_customscript">string parameter</param>
		/// <param name="int_defversionno">int parameter</param>
		/// <param name="str_definitionid">out string parameter</param>
		/// <returns>A integer is returned as the result of  adding  definition</returns>
		public int adddefinition(string str_definitionname,string str_definitionvendor,int int_definitionlimit,int int_definitionduration,int int_definitiondurationunit,string str_startextendattribute,string str_endextendattribute,int int_processtype,string str_categoryid,string str_customscript,int int_defversionno,out string str_definitionid)
		{
			str_definitionid="";
			string str_sqlcmd = "";
			string str_errmsg = "";
			int int_count = -1;
			int int_result =-1;
			try
			{
				if (glbfunctions.ValidateParameter(str_definitionname, true, true, true, 60) == false) 
				{
					return (901701);
				}
				str_sqlcmd="select count(*) from " + obj_db.configdb + "wf_definition" + obj_db.nolock + "where definition_name=N'" + str_definitionname.Replace("'","''")  + "'"; 
				int_result=obj_db.GetSingleValue(str_sqlcmd,0,out str_errmsg);
				if(int_result!=0)
				{
					return int_result;
				}
				int.TryParse(str_errmsg,out int_count);
					if (int_count > 0)
					{
							return 901702;
					}
				
				str_definitionid=glbfunctions.getuniquenumber(obj_user.user_kid) ;
				int_result=adddefinition(str_definitionid,str_definitionname,str_definitionvendor,int_definitionlimit,int_definitionduration,int_definitiondurationunit,str_startextendattribute,str_endextendattribute,int_processtype,str_categoryid,str_customscript,int_defversionno,obj_user.localeid.ToString());
			}
			catch(Exception obj_e)
			{
				 obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.adddefinition","");
			}
			return int_result;
		}
		/// <summary>
		/// adddefinition : add the defintion using the given parameters
		/// </summary>
		/// <param name="str_actionid">string parameter</param>
		/// <param name="str_definitionid">string parameter</param>
		/// <param name="str_instancexml">string parameter</param>
		/// <returns>A integer is returned as the result of  adding  definition</returns>
		public int raisevent(string str_actionid,string str_definitionid,string str_instancexml)
		{
			string str_xml ="" ;
			string str_moduleid ="" ;
			string str_objecttype ="" ;
			string str_message ="" ;
			Fendetec.Messaging.eventms obj_event =null;
			bool  bln_export =false;
			int int_result = -1;
			try
			{
				 str_moduleid="9";
				 str_objecttype="9001" ;
				 str_message="Definition is Added" ;
				 str_xml ="<Event>" ;
				 str_xml =str_xml + "<source>" ;
				 str_xml =str_xml + "<objectid>" + str_definitionid +"</objectid>" ;
				 str_xml =str_xml + "<objecttype>" + str_objecttype + "</objecttype>" ;
				 str_xml =str_xml + "<actionid>" + str_actionid +"</actionid>" ;
				 str_xml =str_xml + "<model>" + str_instancexml + "</model>" ;
				 str_xml =str_xml + "</source>" ;
				 str_xml = str_xml + "</Event>";
				Fendetec.Messaging.eventms obj_eventms = new  Fendetec.Messaging.eventms(){db=obj_db,loggedinuser=obj_user};
				int_result=obj_eventms.addevent(str_moduleid,str_definitionid,str_objecttype,str_actionid,5,str_message,str_xml,out obj_event,out bln_export);
				 if(obj_event!=null)
					 obj_event.Dispose();
					 obj_event=null;
				obj_eventms.Dispose();
			}
			catch(Exception obj_e)
			{
				 obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.raisevent","");
			}
			return int_result;
		}
		#region
		/// <summary>
		/// datarow : create the new table of given properties
		/// </summary>
		/// <param name="obj_parentdataset">ref DataSet parameter</param>
		/// <param name="obj_row">ref DataRow parameter</param>
		internal void datarow(ref DataSet obj_parentdataset,ref  DataRow obj_row)
		{
			obj_dataset=obj_parentdataset.Clone();
			obj_dataset.Tables[0].ImportRow(obj_row) ;
		}
		/// <summary>
		/// Returns the  definition name
		/// </summary>
		public string name
		{
			get 
			{
				if (ifexists==true) 
					return obj_dataset.Tables[0].Rows[0][0].ToString();
				return null;
			}
		}
		/// <summary>
		/// Returns the  definition  id
		/// </summary>
		public string id
		{
			get 
			{
				if (ifexists==true) 
					return obj_dataset.Tables[0].Rows[0][1].ToString();
				return null;
			}
		}
	
		/// <summary>
		/// Returns the  definition  createddate
		/// </summary>
		public string createddate
		{
			get 
			{
				if (ifexists==true) 
					return obj_dataset.Tables[0].Rows[0][2].ToString();
				return null;
			}
		}
		/// <summary>
		/// Returns the  definition  creator
		/// </summary>
		public string creator
		{
			get 
			{
				if (ifexists==true) 
					return obj_dataset.Tables[0].Rows[0][3].ToString();
				return null;
			}
		}
		/// <summary>
		/// Returns the  definition  mode
		/// </summary>
		public int mode
		{
			get 
			{
				if (ifexists==true) 
					return Convert.ToInt32(obj_dataset.Tables[0].Rows[0][4].ToString());
				return 0;
			}
		}
		/// <summary>
		/// Returns the  definition limit
		/// </summary>
		public  int limit
		{
			get 
			{
				int int_result=0;
				if (ifexists==true) 
				{
					int.TryParse(obj_dataset.Tables[0].Rows[0][5].ToString(),out int_result);
					return int_result;
				}					
				return int_result;
			}
		}
		/// <summary>
		/// Returns the  definition  duration
		/// </summary>
		public int duration
		{
			get 
			{
				int int_result=0;
				if (ifexists==true) 
				{
					int.TryParse(obj_dataset.Tables[0].Rows[0][6].ToString(),out int_result);
					return int_result;
				}
				return int_result;
			}
		}
		/// <summary>
		/// Returns the  definition  durationunit
		/// </summary>
		public int durationunit
		{
			get 
			{
				int int_result=0;
				if (ifexists==true) 
				{
					int.TryParse(obj_dataset.Tables[0].Rows[0][7].ToString(),out int_result);
					return int_result;
				}
				return int_result;
			}
		}
		/// <summary>
		/// Returns the  definition   editedby
		/// </summary>
		public string editedby
		{
			get 
			{
				if (ifexists==true) 
					return obj_dataset.Tables[0].Rows[0][8].ToString();
				return null;
			}
		}
		/// <summary>
		/// Returns the  definition  xml
		/// </summary>
		public string definitionxml
		{
			get 
			{
				if (ifexists==true) 
					return obj_dataset.Tables[0].Rows[0][9].ToString();
				return null;
			}
		}
		/// <summary>
		/// Returns the  definition version
		/// </summary>
		public int version
		{
			get 
			{
				int int_result=0;
				if (ifexists==true) 
				{
					int.TryParse(obj_dataset.Tables[0].Rows[0][10].ToString(),out int_result);
					return int_result;
				}
				return int_result;
			}
		}
		/// <summary>
		/// Returns the  definition  category
		/// </summary>
		public string category
		{
			get 
			{
				if (ifexists==true) 
					return obj_dataset.Tables[0].Rows[0][11].ToString();
				return null;
			}
		}
		/// <summary>
		/// Returns the  definition  module linked
		/// </summary>
		public int modulelinked
		{
			get 
			{
				int int_result=0;
				if (ifexists==true) 
				{
					int.TryParse(obj_dataset.Tables[0].Rows[0][12].ToString(),out int_result);
					return int_result;
				}
				return int_result;
			}
		}
		/// <summary>
		/// Returns the  definition display type
		/// </summary>
		public int displaytype
		{
			get 
			{
				int int_result=0;
				if (ifexists==true) 
				{
					int.TryParse(obj_dataset.Tables[0].Rows[0][13].ToString(),out int_result);
					return int_result;
				}
				return int_result;
			}
		}

		/// <summary>
		/// Returns the  definition  ishidden
		/// </summary>
		public int ishidden
		{
			get 
			{
				int int_result=0;
				if (ifexists==true) 
				{
					int.TryParse(obj_dataset.Tables[0].Rows[0][14].ToString(),out int_result);
					return int_result;
				}
				return int_result;
			}
		}

		/// <summary>
		/// Returns the  definition  imagepath
		/// </summary>
		public string imagepath
		{
			get 
			{
				if (ifexists==true) 
					return obj_dataset.Tables[0].Rows[0][15].ToString();
				return null;
			}
		}
		/// <summary>
		/// Returns the  definition  description
		/// </summary>
		public string description
		{
			get 
			{
				if (ifexists==true) 
					return obj_dataset.Tables[0].Rows[0][16].ToString();
				return null;
			}
		}
		/// <summary>
		/// Returns the  definition  customscriptpath
		/// </summary>
		public string customscriptpath
		{
			get 
			{
				if (ifexists==true) 
					return obj_dataset.Tables[0].Rows[0][17].ToString();
				return null;
			}
		}
		/// <summary>
		/// Returns the  definition  deftype
		/// </summary>
		public int deftype
		{
			get 
			{
				int  int_result=0;
				if (ifexists==true) 
				{
					int.TryParse(obj_dataset.Tables[0].Rows[0][18].ToString(),out int_result);
					return int_result;
				}
				return int_result;
			}
		}
		
			/// <summary>
		/// Returns the  definition  defversion
		/// </summary>
		public int defversionno
		{
			get 
			{
				int  int_result =3;
				if (ifexists==true) 
				{
					int.TryParse(obj_dataset.Tables[0].Rows[0][19].ToString(),out int_result);
					return int_result;
				}
				return int_result;
			}
		}
		
		/// <summary>
		/// Returns the  definition  reference code dll path
		/// </summary>
		public string refered_dllpath
		{
			get 
			{
				if (ifexists==true)
				{ 
					if(obj_dataset.Tables[0].Rows[0][20]!=null)
					{
						return obj_dataset.Tables[0].Rows[0][20].ToString();
					}
					else
					{
						return "";
					}
				}
				return "";
			}
		}
		/// <summary>
		/// Returns the  definition  deflocaleId
		/// </summary>
		public string definitionlocaleid
		{
			get 
			{
				if (ifexists==true) 
					return obj_dataset.Tables[0].Rows[0][21].ToString();
				return "";
			}
		}
	/// <summary>
		/// Returns if the object exists; 
		/// </summary>
		public bool ifexists
		{
			get
			{
				if (obj_dataset!=null  && obj_dataset.Tables[0].Rows.Count>0) 
					return true;
				else
					return false;
			}
		}

		/// <summary>
		/// Returns the selected columns to the calling fucntion
		/// </summary>
		public string  selectedcolumns
		{
			get 
			{
				return "definition_name,definition_id,definition_createdate,definition_creator,definition_mode,definition_limit,definition_duration,definition_duration_unit,definition_editedby,definition_xml,definition_version,def_category,module_linked,display_type,ishidden,image_path,def_description,custom_scriptpath,def_type,def_versionno,refered_dllpath,definition_localeid" ;
			}
		}

		#endregion
		/// <summary>
		/// load : Gets the  definition for the given parameter
		/// </summary>
		/// <param name="str_definitionid">string parameter</param>
		/// <returns>A integer is returned as the result of loading the definition </returns>
		public int load(string str_definitionid)
		{

			string str_sqlcmd="" ;
			int int_result = -1 ;
			try
			{
				str_sqlcmd="Select " + selectedcolumns + " from " + obj_db.configdb + "wf_definition definition " + obj_db.nolock  ;
				str_sqlcmd =str_sqlcmd + " Where definition.definition_id = '" + escapesql(str_definitionid) +"' and tenant_id='"+ obj_db.tenantid +"' ";
				int_result =obj_db.GetDataSet(str_sqlcmd,out obj_dataset) ;
			}
			catch(Exception obj_e)
			{
				 obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.load",str_sqlcmd); 
			}
			return  int_result ;
		}	
		/// <summary>
		/// importcsfile : imports the csfile using the given 
		/// </summary>
		/// <param name="str_definitionid">string parameter</param>
		/// <param name="str_scripts">string parameter</param>
		/// <returns>A integer is returned as the result of import csfile</returns>
		public int importcsfile(string str_definitionid,string str_scripts)
		{
			int int_result=-1;
			string str_filename = obj_db.serverconfig.storagefolderpath()+ "\\definition\\"+ str_definitionid + "\\Class\\"+"custom.cs"; 
			try
			{
				if (!isindefinitionfolder(str_filename))
				{
					return int_result;
				}
				if (!Directory.Exists(this.obj_db.serverconfig.storagefolderpath() + "\\definition\\" + str_definitionid))
				{
					this.copyv4scripts(str_definitionid);
				}
				if (str_scripts != "") 
				{
					if (System.IO.File.Exists(str_filename)) 
						System.IO.File.Delete(str_filename);
					System.IO.StreamWriter obj_stream = new System.IO.StreamWriter(str_filename, true);
					obj_stream.WriteLine(str_scripts);
					obj_stream.Close();
					int_result=0;
				}
			}
			catch(Exception obj_e)
			{
				errorlogger.logerror(obj_e);
			}
			return int_result;
		}	
		/// <summary>
		/// exportcsfile : exports the csfile using the given path
		/// </summary>
		/// <param name="str_path">string parameter</param>
		/// <returns>A integer is returned as the result of export csfile</returns>
		public int exportcsfile(string str_path)
		{
			int int_result=0;
			string str_filename="";
			try
			{
				str_filename=this.obj_db.serverconfig.storagefolderpath()+ "\\definition\\"+ id + "\\Class\\"+"custom.cs";
				if (System.IO.File.Exists(str_filename)) 
				{
					string str_text="";
					StreamReader obj_source = new StreamReader(str_filename);
					str_text=obj_source.ReadToEnd();
					obj_source.Close();
					obj_source.Dispose();
					FileStream obj_fs = new FileStream(str_path +"\\" + id + ".cs" , FileMode.CreateNew , FileAccess.Write );
					StreamWriter obj_sw = new StreamWriter(obj_fs);
					obj_sw.BaseStream.Seek(0, SeekOrigin.End);
					obj_sw.Write(str_text);
					obj_sw.Flush();
					obj_sw.Close();
					obj_sw.Dispose();
					obj_fs.Close();
					obj_fs.Dispose();
				}
			}
			catch(Exception obj_e)
			{
				obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.exportcsfile","") ;
				int_result=-1;
			}
			return int_result;
		}		
		/// <summary>
		/// export : export the definition
		/// </summary>
		/// <param name="str_xml">out string parameter</param>
		/// <returns>A integer is returned as the result of exporting  definition</returns>
		public int export(out string str_xml)
		{
			str_xml="";
			string str_securityxml = "";
			string str_objecttype = "";
			string str_allocvxml = "";
			string str_tagxml="";
			int int_result = -1;
			try
			{
				int_result=getlinkdata(out str_allocvxml, out str_objecttype);
				if (int_result!=0)
				{
					return int_result;
				}
				str_xml="<Object id=\"" + glbfunctions.encodexml(id) + "\" type=\"" + glbfunctions.encodexml("9001") + "\" versionid=\"" + glbfunctions.encodexml(str_allocvxml) + "\">";
				str_xml=str_xml + "<Definition name=\"" + glbfunctions.encodexml(name) + "\" version = \"" + version + "\" createdby=\"" + glbfunctions.encodexml(creator) + "\" mode=\"" + mode + "\" limit = \"" + limit + "\" duration=\"" + duration + "\" durationunit = \"" + durationunit + "\" editedby = \"" + glbfunctions.encodexml(editedby)  + "\" xml = '" + glbfunctions.encodexml(definitionxml) + "' category=\"" + glbfunctions.encodexml(category)  + "\"  modulelinked = \"" + modulelinked + "\" displaytype = \"" + displaytype + "\" ishidden = \"" + ishidden + "\" imagepath = \"" + glbfunctions.encodexml(imagepath) + "\" description=\"" + glbfunctions.encodexml(description)  + "\" custom_scriptpath=\"" + glbfunctions.encodexml(customscriptpath) + "\" def_versionno=\"" + glbfunctions.encodexml(defversionno.ToString()) + "\" deflocaleid=\"" + glbfunctions.encodexml(definitionlocaleid) + "\">";
				getsecurityxml(out str_securityxml);
				str_xml=str_xml + str_securityxml;
				getglobltag(out str_tagxml);
				str_xml=str_xml + str_tagxml;
				str_xml=str_xml + "</Definition>";
				str_xml=str_xml + "</Object>";

			}
			catch(Exception obj_e)
			{
				 obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.export","");
			}
			return int_result;
		}
		/// <summary>
		/// getglobltag : gets the globaltag
		/// </summary>
		/// <param name="str_tagsxml">out string parameter</param>
		/// <returns>A integer is returned as the result of  getting glob tag</returns>
		private int getglobltag(out string str_tagsxml)
		{
			int int_result = 0;
			str_tagsxml="";
			DataSet obj_dataset = null ;
			globaltagbytag obj_tag = new globaltagbytag();
			obj_tag.db =obj_db;
			obj_tag.loggedinuser =obj_user;
			obj_tag.objectid = id;
			obj_tag.objecttype = "9001";
			obj_tag.getlangtag(out obj_dataset);
			obj_tag.Dispose();
			if (obj_dataset != null) 
			{
				if (obj_dataset.Tables[0].Rows.Count > 0) 
				{
					str_tagsxml="<tags>";
					for(int int_counter=0;int_counter<obj_dataset.Tables[0].Rows.Count;int_counter++)
					{
						DataRow obj_row=obj_dataset.Tables[0].Rows[int_counter]; 
						str_tagsxml=str_tagsxml + "<tag tagname=\"" + glbfunctions.encodexml(obj_dataset.Tables[0].Rows[int_counter][0].ToString())  + "\" " + getlangtags(ref obj_row,int_counter) + " ></tag>";
					}
					str_tagsxml=str_tagsxml + "</tags>";
				}
				obj_dataset.Clear();
				obj_dataset.Dispose();
			}
			obj_dataset=null;			
			return int_result;
		}
		/// <summary>
		/// getlangtags : gets the langtags
		/// </summary>
		/// <param name="obj_row">ref DataRow parameter</param>
		/// <param name="int_index">int parameter</param>
		/// <returns>A string is returned as the result of the langtags</returns>
		private string getlangtags(ref DataRow obj_row,int int_index)
		{
			string str_xml="";
			string str_tagtext="";
			DataSet obj_dataset = null;
			getportallanguages(out obj_dataset);
			if (obj_dataset!=null)
				 {
				 if (obj_dataset.Tables[0].Rows.Count>0)
					 {
					  for (int int_counter=0;int_counter<obj_dataset.Tables[0].Rows.Count;int_counter++)
							{
							 str_tagtext=obj_row["lang_" + obj_dataset.Tables[0].Rows[int_counter][0].ToString()].ToString();
							 str_xml=str_xml + "lang_" + obj_dataset.Tables[0].Rows[int_counter][0].ToString() + "=\"" + glbfunctions.encodexml(str_tagtext) +"\" ";
							}
					 }
				 obj_dataset.Clear();
				 obj_dataset.Dispose();
				 }
			obj_dataset=null;			
			return str_xml;
		}
		/// <summary>
		/// getportallanguages : gets the portallanguges
		/// </summary>
		/// <param name="obj_ds">out DataSet parameter</param>
		private void getportallanguages(out DataSet obj_ds)
		{
				obj_ds=null;
				Fendetec.Portal.portallanguage obj_language = new Fendetec.Portal.portallanguage();
				obj_language.db=obj_db;
				obj_language.getportallanguages(out obj_ds);
				obj_language.Dispose();
		}
		/// <summary>
		/// getlinkdata : gets the linkdata using the given parameters
		/// </summary>
		/// <param name="str_versionid">out string parameter</param>
		/// <param name="str_objecttype">out string parameter</param>
		/// <returns>A integer is returned as the result of  getting linkdata</returns>
		private int getlinkdata(out string str_versionid, out string str_objecttype)
		{
			str_versionid="";
			str_objecttype="";
			DataSet obj_dataset = null;
			string str_sqlcmd="";
			int int_result = -1;
			try
			{
				str_sqlcmd="Select version_id,object_type from " + obj_db.configdb + "appl_link_data " + obj_db.nolock + " Where link_data = '" + id + "'";
				int_result=obj_db.GetDataSet(str_sqlcmd,out obj_dataset);
				if (obj_dataset!=null)
				{
					if (obj_dataset.Tables[0].Rows.Count>0)
					{
						str_versionid=obj_dataset.Tables[0].Rows[0][0].ToString();
						str_objecttype=obj_dataset.Tables[0].Rows[0][1].ToString();
					}
					obj_dataset.Clear();
					obj_dataset.Dispose();
				}
				obj_dataset=null;
			}
			catch(Exception obj_e)
			{
				obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.getlinkdata",str_sqlcmd);
			}
			finally
			{
				if (obj_dataset!=null)
				{
					obj_dataset.Clear();
					obj_dataset.Dispose();
				}
				obj_dataset=null;
			}

			return int_result;
		}
		/// <summary>
		/// getsecurityxml : gets the securityxml
		/// </summary>
		/// <param name="str_securityxml">out string parameter</param>
		/// <returns>A integer is returned as the result of  getting securityxml</returns>
		private int getsecurityxml(out string str_securityxml)
		{
			str_securityxml="";
			string str_accessxml = "";
			int int_result = -1;
			try
			{
				deftemplateclient obj_client =new deftemplateclient();
				obj_client.db=obj_db;
				obj_client.loggedinuser=obj_user;
				obj_client.load(id);
				obj_client.getaccessxml(out str_accessxml);
				obj_client.Dispose();
				str_securityxml="<Security>";
				str_securityxml=str_securityxml + str_accessxml;
				str_securityxml=str_securityxml + "</Security>";
			}
			catch(Exception obj_e)
			{
				 obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.getsecurityxml","");
			}
			return int_result;
		}
		/// <summary>
		/// export : export  the definition
		/// </summary>
		/// <param name="str_path">string parameter</param>
		/// <returns>A integer is returned as the result of export definition</returns>
		public int export(string str_path)
		{
			string str_exportxml = "";
			string str_filename = "";
			try
			{
				export(out str_exportxml);
				str_filename = str_path + "\\" + id + ".xml";
				addfile(str_filename,str_exportxml);
			}
			catch(Exception obj_e)
			{
				 obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.export","");
			}
			return 0;
		}
		/// <summary>
		/// addfile : add the file using the given parameters
		/// </summary>
		/// <param name="str_filename">string parameter</param>
		/// <param name="str_xml">string parameter</param>
		/// <returns>A integer is returned as the result of  adding  file</returns>
		private int addfile(string str_filename,string str_xml)
		{
			int int_result = 0;
			try
			{
				if (str_xml!=null && str_xml!="")
				{
					if (System.IO.File.Exists(str_filename)) 
						System.IO.File.Delete (str_filename);
					FileStream obj_fs = new FileStream(str_filename , FileMode.CreateNew , FileAccess.Write );
					StreamWriter obj_sw = new StreamWriter(obj_fs);
					obj_sw.BaseStream.Seek(0, SeekOrigin.End);
					obj_sw.Write(str_xml);
					obj_sw.Flush();
					obj_sw.Close();
					obj_sw.Dispose();
					obj_fs.Close();
					obj_fs.Dispose();
				}
			}
			catch(Exception obj_e)
			{
				obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.addfile","");
			}
			return int_result;
		}
		/// <summary>
		/// getformsbyid : gets the forms
		/// </summary>
		/// <param name="obj_ds">out DataSet parameter</param>
		/// <returns>A integer is returned as the result of getting forms</returns>
		public int getformsbyid(out DataSet obj_ds)
		{
			obj_ds=null;
			int int_result=-1;
			string sqlcmd="";
			try
			{
				sqlcmd=" select distinct form_version_id from " + obj_db.configdb + "wf_definition_form wf_definition_form " + obj_db.nolock + " where process_id in (select process_id from " + obj_db.configdb + "wf_definition_process wf_definition_process " + obj_db.nolock + " where wf_definition_process.definition_id='" + id + "')" ;
				int_result =obj_db.GetDataSet(sqlcmd,out obj_ds) ;
			}
			catch(Exception obj_e)
			{
				obj_db.logerror(obj_e,"Fendetec.Workflow.definition.getformsbyid",sqlcmd) ;
			}
			return int_result;
		}
		/// <summary>
		/// exportforms : export the forms using the given parameters
		/// </summary>
		/// <param name="str_path">string parameter</param>
		/// <param name="obj_zipnode">XmlNode parameter</param>
		/// <returns>A integer is returned as the result of exporting  forms</returns>
		public int exportforms(string str_path,XmlNode obj_zipnode)
		{
			DataSet obj_ds = null;
			string str_sqlcmd = "";
			int int_result = -1;
			try
			{
				str_sqlcmd = "select distinct form_version.version_id from " + obj_db.configdb + "wf_definition_form wf_definition_form " + this.obj_db.nolock +
					" inner join " + obj_db.configdb + "wf_definition_process wf_definition_process " + obj_db.nolock + 
					" on wf_definition_process.definition_id='" + id + "' and wf_definition_process.process_id=wf_definition_form.process_id " +
					" inner join " + obj_db.configdb + "form_version form_version " + obj_db.nolock + " on wf_definition_form.form_version_id=form_version.version_id";
				int_result=obj_db.GetDataSet(str_sqlcmd,out obj_ds);
				Fendetec.Forms.publishform obj_template = new Fendetec.Forms.publishform();
				obj_template.db=obj_db;
				obj_template.loggedinuser=obj_user;
				if (obj_ds!=null)
				{
					if (obj_ds.Tables[0].Rows.Count>0)
					{
						for(int int_counter=0;int_counter<obj_ds.Tables[0].Rows.Count;int_counter++)
						{
							obj_template.loadby_version(obj_ds.Tables[0].Rows[int_counter][0].ToString());
							obj_template.export(str_path);
						}
					}
					obj_ds.Clear();
					obj_ds.Dispose();
				}
				obj_ds=null;
				obj_template.Dispose();
				obj_template=null;
			}
			catch(Exception obj_e)
			{
				obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.exportforms","");
			}
			finally
			{
				if (obj_ds!=null)
				{
					obj_ds.Dispose();
				}
				obj_ds=null;
			}

			return int_result;
		}
		/// <summary>
		/// exportobjects : exports the objects by giving the path and the dataset is used   for bulkexport 
		/// </summary>
		/// <param name="str_path">string parameter</param>
		/// <param name="obj_ds">ref DataSet parameter</param>
		/// <returns>A integer is returned as the result of exporting  objects</returns>
		public int exportobjects(string str_path,ref DataSet obj_ds)
		{
			int int_result = -1;
			DataSet obj_finalds = null;
			try
			{
				int_result=getobjects(ref obj_ds,out obj_finalds);
				if (obj_finalds!=null)
				{
					if (obj_finalds.Tables[0].Rows.Count>0)
					{
						string str_id = "";
						for(int int_counter=0;int_counter<obj_finalds.Tables[0].Rows.Count;int_counter++)
						{
							str_id=obj_finalds.Tables[0].Rows[int_counter][1].ToString();
							int_result=load(str_id);
							if (int_result!=0)
							{
								return int_result;
							}
							export(str_path);
						}
					}
					obj_finalds.Clear();
					obj_finalds.Dispose();
				}
				obj_finalds=null;
			}
			catch(Exception obj_e)
			{
				 obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.exportobjects","");
			}
			finally
			{
				if (obj_finalds!=null)
				{
					obj_finalds.Dispose();
				}
				obj_finalds=null;
			}
			return int_result;
		}

		/// <summary>
		/// getobjects :gets the objects using the given parameters
		/// </summary>
		/// <param name="obj_ds">ref DataSet parameter</param>
		/// <param name="obj_formds">out DataSet parameter</param>
		/// <returns>A integer is returned as the result of  getting objects</returns>
		public int getobjects(ref DataSet obj_ds,out DataSet obj_formds)
		{
				int int_result = -1;
				string sqlcmd="";
				string str_objectid="";
				obj_formds=null;
				try
				{
					if (obj_ds.Tables[0].Rows.Count>0)
					{
						for (int int_counter=0;int_counter<Convert.ToInt32(obj_ds.Tables[0].Rows.Count);int_counter++)
						{
							if (int_counter==0)
							{
								str_objectid="'" + escapesql(obj_ds.Tables[0].Rows[int_counter][0].ToString()) + "'";
							}	
							else if (int_counter!=0)
							{
								str_objectid=str_objectid + " , '" + escapesql(obj_ds.Tables[0].Rows[int_counter][0].ToString()) + "'";
							}
						}
					}
					if (obj_ds.Tables[0].Rows.Count>0)
					{
						sqlcmd="select " + allobjectscolumn + " from " + this.obj_db.configdb + "wf_definition wf_definition " + this.obj_db.nolock + " where definition_id in (" + str_objectid + ") order by definition_name " ;
						int_result =obj_db.GetDataSet(sqlcmd,out obj_formds) ;
					}
					else
					{
						int_result=-1;
					}
				}
				catch(Exception obj_e)
				{
					obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.getobjects","");
				}
				return int_result;
		}
		/// <summary>
		/// import : import the definition using the given parameters
		/// </summary>
		/// <param name="str_xml">string parameter</param>
		/// <param name="str_errdescription">out string parameter</param>
		/// <returns>A integer is returned as the result of importing  definition</returns>
		public int import(string str_xml,out string str_errdescription)
		{
			str_errdescription="";
			XmlDocument obj_xmldoc = null ;
			XmlNode obj_importnode = null ;
			string str_definitionid = "";
			string str_version = "";
			string str_securityxml = "";
			int int_result = -1;
			try
			{
				obj_xmldoc =new XmlDocument();
				obj_xmldoc.XmlResolver=null;
				obj_xmldoc.LoadXml(str_xml);
				obj_importnode=obj_xmldoc.SelectSingleNode("//Object");
				xmlutil.getattribute(null,obj_importnode,"id",out str_definitionid);
				int_result=load(str_definitionid);
				if (int_result!=0)
				{
					return int_result;
				}
				if (ifexists==true)
				{
					int_result=editdefinition(obj_xmldoc);
					if (int_result!=0)
					{
						return int_result;
					}

				}
				else
				{
					int_result=adddefinition(obj_xmldoc);
					if (int_result!=0)
					{
						return int_result;
					}
				}
				int_result=addlangtags(obj_xmldoc);
				if (int_result!=0)
				{
					return int_result;
				}
				int_result=savetemplate(str_definitionid, out str_errdescription);
				if (int_result!=0)
				{
					return int_result;
				}
				str_securityxml=obj_xmldoc.SelectSingleNode("//Object/Definition/Security").InnerXml.ToString();
				deftemplateclient obj_client = new deftemplateclient();
				obj_client.db=obj_db;
				obj_client.loggedinuser=obj_user;
				obj_client.load(id);
				int_result=obj_client.addsecurity(str_securityxml);
				obj_client.Dispose();
				obj_importnode=null;
				obj_xmldoc=null;
				obj_importnode=null;
			}
			catch(Exception obj_e)
			{
				obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.import","");
			}
			return int_result;
		}
		/// <summary>
		/// addlangtags : add the langtags using the given xmldoc
		/// </summary>
		/// <param name="obj_xmldoc">XmlDocument parameter</param>
		/// <returns>A integer is returned as the result of  adding  langtags</returns>
		private int addlangtags(XmlDocument  obj_xmldoc)
		{
			int int_result = 0;
			try
			{
				XmlNode obj_rootnode = obj_xmldoc.SelectSingleNode("//Object/Definition/tags");
				if (obj_rootnode!=null)
				{
					globaltagbytag obj_tags = new globaltagbytag();
					obj_tags.db=obj_db;
					obj_tags.loggedinuser=obj_user;
					obj_tags.objectid=id;
					obj_tags.objecttype="9001";
					obj_tags.importtag(ref obj_rootnode);
					obj_tags.Dispose();
					}
				obj_rootnode=null;
			}
			catch(Exception obj_e)
			{
				obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.addlangtags","");
				int_result =-1;
			}
			return int_result;
		}
		/// <summary>
		/// editdefinition : edit the given definition
		/// </summary>
		/// <param name="obj_xmldoc">XmlDocument parameter</param>
		/// <returns>A integer is returned as the result of editing  definition</returns>
		private int editdefinition(XmlDocument obj_xmldoc)
		{
			int int_exist = -1 ;
			try
			{
				int_exist=getdefinitiondetails(obj_xmldoc,"Edit",id);
			}
			catch(Exception obj_e)
			{
				obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.editdefinition","");
			}
			return int_exist;
		}
		/// <summary>
		/// adddefinition :add the given definition
		/// </summary>
		/// <param name="obj_xmldoc">XmlDocument parameter</param>
		/// <returns>A integer is returned as the result of  adding  definition</returns>
		private int adddefinition(XmlDocument obj_xmldoc)
		{
			XmlNode obj_importnode = null ;
			string str_definitionid = "";
			int int_exist = -1 ;
			try
			{
				obj_importnode=obj_xmldoc.SelectSingleNode("//Object");
				xmlutil.getattribute(null, obj_importnode, "id" , out str_definitionid);
				obj_importnode = null ;
				int_exist=getdefinitiondetails(obj_xmldoc,"Add",str_definitionid);
			}
			catch(Exception obj_e)
			{
				obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.adddefinition","");
			}
			return int_exist;
		}
		/// <summary>
		/// getdefinitiondetails	: gets the definition details using the given parameters
		/// </summary>
		/// <param name="obj_xmldoc">XmlDocument parameter</param>
		/// <param name="str_action">string parameter</param>
		/// <param name="str_definitionid">string parameter</param>
		/// <returns></returns>
		private int getdefinitiondetails(XmlDocument obj_xmldoc, string str_action,string str_definitionid)
		{
			int int_result = -1;
			string str_definitionname="";
			string str_definitionvendor="";
			string str_definitioncreator="";
			string str_definitionmode="";
			string str_definitionlimit="";
			string str_definitionduration="";
			string str_definitiondurationunit="";
			string str_definitioneditedby="";
			string str_defxml="";
			string str_category="";
			string str_modulelinked="";
			string str_displaytype="";
			string str_ishidden="";
			string str_imagepath="";
			string str_definitiondescription="";
			string str_customscriptpath="";
			string str_definitionversionno="";
			string  str_deflocaleid="";
			int int_definitionmode = 0;
			int int_defversionno = 3;
			try
			{
				XmlNode obj_importnode = obj_xmldoc.SelectSingleNode("//Object/Definition");
				xmlutil.getattribute(null, obj_importnode, "name", out str_definitionname);
				xmlutil.getattribute(null, obj_importnode, "version", out str_definitionvendor);
				xmlutil.getattribute(null, obj_importnode, "createdby", out str_definitioncreator);
				xmlutil.getattribute(null, obj_importnode, "mode", out str_definitionmode);
				xmlutil.getattribute(null, obj_importnode, "limit", out str_definitionlimit);
				xmlutil.getattribute(null, obj_importnode, "duration", out str_definitionduration);
				xmlutil.getattribute(null, obj_importnode, "durationunit", out str_definitiondurationunit);
				xmlutil.getattribute(null, obj_importnode, "editedby", out str_definitioneditedby);
				xmlutil.getattribute(null, obj_importnode, "xml", out str_defxml);
				xmlutil.getattribute(null, obj_importnode, "category", out str_category);
				xmlutil.getattribute(null, obj_importnode, "modulelinked", out str_modulelinked);
				xmlutil.getattribute(null, obj_importnode, "displaytype", out str_displaytype);
				xmlutil.getattribute(null, obj_importnode, "ishidden", out str_ishidden);
				xmlutil.getattribute(null, obj_importnode, "imagepath", out str_imagepath);
				xmlutil.getattribute(null, obj_importnode, "description", out str_definitiondescription);
				xmlutil.getattribute(null, obj_importnode, "custom_scriptpath", out str_customscriptpath);
				xmlutil.getattribute(null, obj_importnode, "def_versionno", out str_definitionversionno);
				xmlutil.getattribute(null, obj_importnode, "deflocaleid", out str_deflocaleid);
				if (!int.TryParse(str_definitionversionno,out int_defversionno ))
				{
					int_defversionno = 3;
				}
				if (int_defversionno != 3 && int_defversionno != 4)
				{
					int_defversionno = 3;
				}
				int.TryParse(str_ishidden,out int_definitionmode);
				str_definitioncreator=checkUserId(str_definitioncreator);
				if (str_definitioneditedby!="")
				{
					str_definitioneditedby=checkUserId(str_definitioneditedby);
				}
				obj_importnode=null;
				if (str_action=="Edit")
				{
					int_result=edit(str_definitionname,str_definitiondescription,str_customscriptpath,str_category,str_defxml,int_definitionmode,int_defversionno);
				}
				else
				{
					int_result=addtemplate(str_definitionid,str_definitionname,str_category,"",str_definitioncreator,"","",str_defxml,str_customscriptpath,int_defversionno,str_deflocaleid);
					if (int_result!=0)
					{
						return int_result;
					}
					int_result=load(str_definitionid);
				}

			}
			catch(Exception obj_e)
			{
				obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.getdefinitiondetails","");
			}
			return int_result;
		}
		/// <summary>
		/// checkUserId : parse and check  the userId using the given parameter
		/// </summary>
		/// <param name="str_userid">string parameter</param>
		/// <returns></returns>
		private string checkUserId(string str_userid)
		{
			string str_result = "" ;
			try
			{
				str_result=obj_user.getdefaultcreator(str_userid);
			}
			catch(Exception obj_e)
			{
				obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.checkUserId","");
			}
			return str_result;
		}
		/// <summary>
		/// edit : edit the definition
		/// </summary>
		/// <param name="str_name">string parameter</param>
		/// <param name="str_description">string parameter</param>
		/// <param name="str_customscriptpath">string parameter</param>
		/// <param name="str_defcategory">string parameter</param>
		/// <param name="str_xml">string parameter</param>
		/// <param name="int_ishidden">int parameter</param>
		/// <param name="int_defversionno">int parameter</param>
		/// <returns>A integer is returned as the result of edited defintion</returns>
		public int edit(string str_name,string str_description,string str_customscriptpath,string str_defcategory,string str_xml,int int_ishidden,int int_defversionno)
		{
			int int_result = -1;
			string str_sqlcmd = "";
			string str_name1 = "";
			string str_xml1 = "";
			string str_xml2 = "";
			
			try
			{
				if (glbfunctions.ValidateParameter(str_name, true, true, true, 60) == false) 
				{
					return 2;
				}
				str_sqlcmd = "select count(*) from " + obj_db.configdb + "wf_definition  " + obj_db.nolock + " where  definition_name='" + str_name.Replace("'","''") + "' and definition_id <> '" + id + "'";
				int_result=obj_db.GetSingleValue(str_sqlcmd,0,out str_name1);
				if (int_result!=0)
				{
					return int_result;
				}
				if (Convert.ToInt32(str_name1) > 0) 
				{
					return 1;
				}
				str_sqlcmd = "update " +  obj_db.configdb + "wf_definition " + obj_db.rowlock + " set definition_name=N'" + str_name.Replace("'","''") + "',custom_scriptpath='" + str_customscriptpath.Replace("'","''") + "',def_description=N'" + str_description.Replace("'","''") + "',def_category=N'" + str_defcategory.Replace("'","''") + "',ishidden=" + int_ishidden + ",def_versionno=" + int_defversionno+" where definition_id = '" + id + "'";
				int_result=obj_db.Execute(str_sqlcmd);
				if (int_result!=0)
				{
					return int_result;
				}
				if (str_xml=="")
				{
					str_xml2 = definitionxml ;
				}
				else
				{
					str_xml2 = str_xml;
				}
				str_xml1=updatepackagename(str_xml2,str_name);	
				int_result=updatewfxml(str_xml1,id);
				if (int_result!=0)
				{
					return int_result;
				}
			}
			catch(Exception obj_e)
			{
				 obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.edit","");
			}
			return int_result;
		}

		/// <summary>
		/// updatepackagename: update the package name with the new one 
		/// </summary>
		/// <param name="str_xml">string parameter</param>
		/// <param name="str_name">string parameter</param>
		///<returns>A string is returned as the result of  updating  packagename</returns>
		private string updatepackagename(string str_xml,string str_name)
		{
			string str_xml1="";
			try
			{
				if (str_xml!="")
				{
					XmlDocument obj_xmldoc = new XmlDocument();
					obj_xmldoc.XmlResolver=null;
					obj_xmldoc.LoadXml(str_xml);
					XmlNode obj_node = obj_xmldoc.SelectSingleNode("/Package");
					if (obj_node!=null)
					{
						xmlutil.setattribute(null,obj_node,"name",str_name);
					}
					obj_node=null;
					str_xml1=obj_xmldoc.OuterXml;
				}
			}
			catch(Exception obj_e)
			{
				obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.updatepackagename","");
			}
			return str_xml1;
		}
		/// <summary>
		/// addtemplate : creates the template using the given parameters
		/// </summary>
		/// <param name="str_definitionid">string parameter</param>
		/// <param name="str_definitionname">string parameter</param>
		/// <param name="str_categoryid">string parameter</param>
		/// <param name="str_definitionvendor">string parameter</param>
		/// <param name="str_definitioncreator">string parameter</param>
		/// <param name="str_startextended">string parameter</param>
		/// <param name="str_endextended">string parameter</param>
		/// <param name="str_defxml">string parameter</param>
		/// <param name="str_customscriptpath">string parameter</param>
		/// <param name="int_defversionno">int parameter</param>
		/// <param name="str_deflocaleid">string parameter</param>
		/// <returns>A integer is returned as the result of adding  template</returns>
		public int addtemplate(string str_definitionid,string str_definitionname,string str_categoryid,string str_definitionvendor,string str_definitioncreator,string str_startextended,string str_endextended,string str_defxml,string str_customscriptpath,int int_defversionno,string str_deflocaleid)
		{
			string str_sqlcmd = "";
			string str_errmsg = "";
			int int_count=0;
			int int_result = -1;
			try
			{
				if (glbfunctions.ValidateParameter(str_definitionname, true, true, true, 60) == false) 
				{
					return (2);
				}
				str_sqlcmd ="select count(definition_id) from " + obj_db.configdb +"wf_definition" + obj_db.nolock + "where definition_name=N'" + str_definitionname.Replace("'","''") + "'";
				int_result=obj_db.GetSingleValue(str_sqlcmd,0,out str_errmsg);
				if (int_result!=0)
				{
					return int_result;
				}
				int.TryParse(str_errmsg,out int_count);
				if (int_count==0)
				{
					int_result= (adddefinition(str_definitionid,str_definitionname,str_definitionvendor,1,1,1,str_startextended,str_endextended,1,str_categoryid,str_customscriptpath,int_defversionno,str_deflocaleid)) ;
					if (int_result!=0)
					{
						return int_result;
					}
					int_result=(updatewfxml(str_defxml,str_definitionid));
				}
				else
				{
					int_result=wfconstants.WF_DEF_EXISTALREADY;
				}
			}
			catch(Exception obj_e)
			{
				obj_db.logerror(obj_e,"Fendetec.Workflow.Definition.deftemplate.addtemplate",str_sqlcmd);
			}
			return int_result;
		}
		/// <summary>
		/// updatewfxml : update the wf xml using the given xml
		/// </summary>
		/// <param name="str_xml">string parameter</param>
		/// <param name="str_defid">string parameter</param>
		/// <returns></returns>
		private int updatewfxml(string str_xml, string str_defid)
		{
			int int_result = -1; 
			string str_selectcmd = "" ;
			try
			{
				str_selectcmd = "update " + obj_db.configdb + "wf_definition "  + obj_db.rowlock  + " set definition_xml = N'" + str_xml.Replace("'","''") + "' where definition_id = '" + escapesql(str_defid) + "' ";
				int_result = obj_db.Execute(str_selectcmd);
			}
			catch (Exception obj_e)
			{
				obj_db.logerror(obj_e, "Fendetec.Workflow.Definition.deftemplate.updatewfxml", str_selectcmd);
			}
			return int_result ;
		}
		#region "tPortal.PublishObjects.Interface.IPublishingMethods Members"
		/// <summary>
		/// allobjectscolumn : gives the columns for the selction
		/// </summary>
		public string allobjectscolumn
		{
			get
			{
				return "definition_id \"primaryid\",definition_id \"objectid\",definition_name \"objectname\",definition_name \"displayname\",definition_creator \"createdby\",definition_createdate \"createddate\",convert(int,definition_mode) \"mode\",convert(int,module_linked) \"module_linked\",cast('9001' as varchar(20)) \"objecttype\",cast('9' as varchar(20)) \"moduleid\"" ;
			}
		}
		#endregion
		/// <summary>
		/// copyv4scripts : copy the scripts from the v4scripts
		/// </summary>
		/// <param name="str_definitionid">string parameter</param>
		public void copyv4scripts(string str_definitionid)
		{
			string str_sourcePath = this.obj_db.serverconfig.storagefolderpath() + "\\definition\\sample";
			string str_destinationPath = this.obj_db.serverconfig.storagefolderpath() + "\\definition\\" + str_definitionid;
			DirectoryInfo sourceDir = new DirectoryInfo(str_sourcePath);
			DirectoryInfo destinationDir = new DirectoryInfo(str_destinationPath);
			try
			{
				if (!isindefinitionfolder(str_destinationPath))
				{
					return;
				}
				this.CopyDirectory(sourceDir, destinationDir);
			}
			catch (Exception obj_e)
			{
				errorlogger.logerror(obj_e);
			}
		}
		/// <summary>
		/// isindefinitionfolder : checks that the given path lies below the definition storage folder
		/// </summary>
		/// <param name="str_path">string parameter</param>
		/// <returns>true if the path resolves inside the definition folder</returns>
		private bool isindefinitionfolder(string str_path)
		{
			string str_base = System.IO.Path.GetFullPath(this.obj_db.serverconfig.storagefolderpath() + "\\definition\\");
			if (!str_base.EndsWith("\\"))
			{
				str_base = str_base + "\\";
			}
			string str_full = System.IO.Path.GetFullPath(str_path);
			return str_full.StartsWith(str_base, StringComparison.OrdinalIgnoreCase) && str_full.Length > str_base.Length;
		}
		/// <summary>
		/// CopyDirectory : copy the directory using the given path
		/// </summary>
		/// <param name="source">DirectoryInfo parameter</param>
		/// <param name="destination">DirectoryInfo parameter</param>
		private void CopyDirectory(DirectoryInfo source, DirectoryInfo destination)
		{
			try
			{
				if (!destination.Exists)
				{
					destination.Create();
				}
				FileInfo[] x_files = source.GetFiles();
				for (int i = 0; i < x_files.Length; i++)
				{
					x_files[i].CopyTo(System.IO.Path.Combine(destination.FullName, x_files[i].Name));
				}
				DirectoryInfo[] diSourceSubDir = source.GetDirectories();

				for (int j = 0; j < diSourceSubDir.Length; j++)
				{
					string nextTargetSubDir = System.IO.Path.Combine(destination.FullName, diSourceSubDir[j].Name);
					this.CopyDirectory(diSourceSubDir[j], new DirectoryInfo(nextTargetSubDir));
				}
			}
			catch (Exception obj_e)
			{
				errorlogger.logerror(obj_e);
			}
		}
		/// <summary>
		/// savetemplate : save the function using the given parameters
		/// </summary>
		/// <param name="str_definitionid">string parameter</param>
		/// <param name="str_errormsg">out string parameter</param>
		/// <returns></returns>
		public int savetemplate(string str_definitionid, out string str_errormsg)
		{
			str_errormsg = "";
			int int_result = -1;
			defsavedefinition obj_template = null;
			string str_errordesc = "";
			try
			{
				obj_template = new defsavedefinition();
				obj_template.db = obj_db;
				obj_template.loggedinuser = obj_user;
				obj_template.definitionid = str_definitionid;
				obj_template.refererddllpath = refered_dllpath;
				obj_template.initialise_function();
				int_result = obj_template.save(out str_errordesc);
				obj_template.Dispose();
				obj_template = null;
			}
			catch (Exception obj_e)
			{
				obj_db.logerror(obj_e, "Fendetec.Workflow.Definition.deftemplate.savetemplate","");
			}
			finally
			{
				if (obj_template != null)
				{
					obj_template.Dispose();
				}
				obj_template = null;
			}

			return int_result;
		}

		/// <summary>
		/// cancel : cancel 
		/// </summary>
		/// <returns>A integer is returned as the result of  cancel </returns>
		public int cancel()
		{
			string str_sqlcmd = "";
			string str_definition_xml = "";
			int int_version = -1;
			int int_result = -1;
			try
			{
				if (ifexists == true)
				{
					int_version = version;
					if (int_version != 0)
					{
						str_sqlcmd = "select definition_xml from " + obj_db.configdb + "wf_definition_version wf_definition_version " + obj_db.nolock + 
							" where definition_id='" + id + "' and version_no=" + int_version;
						int_result = obj_db.GetSingleValue(str_sqlcmd, 0, out str_definition_xml);
						if (int_result != 0)
						{
							return int_result;
						}
						str_sqlcmd = "update " + obj_db.configdb + "wf_definition " + obj_db.rowlock + " set definition_mode=2,definition_editedby='' where definition_id='" + id + "'";
						obj_db.Execute(str_sqlcmd);
						if (str_definition_xml != "" && str_definition_xml != null)
						{
							int_result = updatewfxml(str_definition_xml, id);
							if (int_result != 0)
							{
								return int_result;
							}
						}
					}
				}
			}
			catch (Exception obj_e)
			{
				obj_db.logerror(obj_e, "Fendetec.Workflow.Definition.deftemplate.cancel", str_sqlcmd);
			}
			return int_result;
		}
		/// <summary>
		/// getDefFormParameters : get the deff form paramters
		/// </summary>
		/// <param name="obj_dataset">out DataSet parameter</param>
		/// <returns>A integer is returned as the result of  getting def form paramters</returns>
		public int getDefFormParameters(out DataSet obj_dataset)
		{
			int int_result = -1;
			string str_sqlcmd = "";
			obj_dataset = null;
			try
			{
				str_sqlcmd = "select distinct parameter_id from " + obj_db.configdb + "wf_definition_parameter wf_definition_parameter " + obj_db.nolock + " where wf_definition_parameter.process_id='" + id + "' and parameter_type=1 and ismultiple=0";
				int_result = obj_db.GetDataSet(str_sqlcmd, out obj_dataset);
			}
			catch (Exception obj_e)
			{
				obj_db.logerror(obj_e, "Fendetec.Workflow.definition.getDefFormParameters", str_sqlcmd);
				int_result = -1;
			}
			return int_result;
		}
		/// <summary>
		/// getversions : gets the versions
		/// </summary>
		/// <param name="obj_dataset">out DataSet parameter</param>
		/// <returns>A integer is returned as the result of  getting versions</returns>
		public int  getversions(out DataSet obj_dataset)
		{
			string str_sqlcmd="";
			obj_dataset=null;
			int int_result=0;
			try
			{
				str_sqlcmd="select wf_definition.definition_id,wf_definition.definition_name from " + obj_db.configdb + "wf_definition " + obj_db.dbalias + " wf_definition " + obj_db.nolock +" where tenant_id='"+ obj_db.tenantid +"' order by definition_name";
				int_result =obj_db.GetDataSet(str_sqlcmd,out  obj_dataset);
			}
			catch (Exception obj_e)
			{
					errorlogger.logerror(obj_e);
			}
			return int_result;

		}
		/// <summary>
		/// checkedituser : check the edited user with the given userid
		/// </summary>
		/// <param name="str_userkid">string parameter</param>
		/// <returns>A boolean is returned as the result of chekedituser</returns>
		public bool checkedituser(string str_userkid)
		{
			bool bln_result=false;
			int int_noofrows=0;
			string str_sqlcmd="";
			string str_result="";
			try
			{
				str_sqlcmd="select count(*) from " + obj_db.configdb + "wf_definition wf_definition " + obj_db.nolock + " where definition_id='" + id.Replace("'","''") + "' and definition_editedby='" + str_userkid.Replace("'","''") + "'" ;
				obj_db.GetSingleValue(str_sqlcmd,0,out str_result);
				int.TryParse(str_result,out int_noofrows);
				if (int_noofrows==1)
				{
					bln_result=true;
				}
			}
			catch(Exception obj_e)
			{
				obj_db.logerror(obj_e,"Fendetec.Workflow.definition.checkedituser",str_sqlcmd);
			}
			return bln_result;
		}
		#region "Dispose"
		/// <summary>
		/// Dispose : The Resources used by the object are set free by Dispose method
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// Use SupressFinalize in case a subclass
			//Take this object of the finalization queue of the garbage collector
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose : This Dispose methods helps to control the unmanaged resources
		/// </summary>
		/// <param name="disposedStatus">Parameter containg a bool value</param>
		protected virtual void Dispose(bool disposedStatus)
		{
			if (!IsDisposed)
			{
				if (disposedStatus)
				{
					if (initialisation == true)
					{
						if(obj_function!=null)
						{
							obj_function.Dispose();
						}
					}
					obj_function = null;
					if(obj_dataset!=null)
					{
							obj_dataset.Clear();
							obj_dataset.Dispose();
					}
					obj_dataset=null;
					obj_user=null;
					obj_db=null;
					IsDisposed = true;
				}
			}
		}
		/// <summary>
		/// This desctructor is activated by the Garbage Collector thread to dispose
		/// Unmanaged resources used by the object
		/// </summary>
		~ deftemplate()
		{
			Dispose(false);
		}
		#endregion
}
} 
