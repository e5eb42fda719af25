/*
 * Loads one application activity of a workflow instance into a shared script model and exposes
 * that activity's fields. Callers set db, loggedinuser, applicationid and instanceid, and either
 * hand in scripts, functions and instance or build them with initialise_workfunction and then
 * initialise_scripts. loadapplication queries the activity row through get_application, merges it
 * into the script model with addform, and then calls check_scriptapplication. That call finds the
 * merged form, sets the existence flag and builds a workflowinstance if none was supplied. The
 * getters read that form, activate calls the web service it names, and Dispose releases only what
 * this object created.
 */
namespace Fendetec.Workflow.Client
{
	public class workflowapplication : System.IDisposable
	{
		private Fendetec.Util.karomidb obj_db;
		private Fendetec.Security.user obj_user;
		/// <summary>
		/// Guards Dispose so the owned objects are released at most once.
		/// </summary>
		private bool IsDisposed=false;
		private Fendetec.Workflow.Client.workfunction obj_workfunction;
		private Fendetec.Workflow.Client.workflowscripts obj_scripts;
		/// <summary>
		/// Set by check_scriptapplication and get_application. Every field getter checks it through
		/// ifexists before touching obj_scriptappl.
		/// </summary>
		private bool bool_exists=false;
		private Fendetec.Workflow.Client.workflowinstance obj_instance;
		private Fendetec.Workflow.Client.workflowworkitem obj_workitem;
		private string str_applicationid="";
		/// <summary>
		/// The application form found in the script model. It is null until check_scriptapplication
		/// finds a match.
		/// </summary>
		private LantaNia.form obj_scriptappl;
		/// <summary>
		/// The three init flags record which objects this class created itself. Dispose uses them
		/// to leave alone objects that were passed in through the setters and belong to another
		/// owner.
		/// </summary>
		private bool bool_functioninit=false;
		private bool bool_scriptinit=false;
		private bool bool_instanceinit=false;
		/// <summary>
		/// The raw instance id from the instanceid setter, used for the database query. The
		/// instanceid getter reads the loaded form instead.
		/// </summary>
		private string str_instanceid="";


		#region "constructor"
		public workflowapplication()
		{
		}

		#endregion "constructor"

		public Fendetec.Util.karomidb db
		{
			get { return obj_db;}
			set { obj_db=value;}
		}

		public Fendetec.Security.user loggedinuser
		{
			get { return obj_user;}
			set { obj_user=value;}
		}



		public Fendetec.Workflow.Client.workflowscripts scripts
		{
			get { return obj_scripts;}
			set { obj_scripts=value;}			
		}

		public Fendetec.Workflow.Client.workfunction functions
		{
			get { return obj_workfunction;}
			set { obj_workfunction=value;}			
		}


		public string modelxml
		{
			get
			{
				string str_result="";
				if (obj_scripts!=null)
				{
					str_result=obj_scripts.model_xml;
				}
				return str_result;
			}
		}

		public Fendetec.Workflow.Client.workfunction workfunction
		{
			set { obj_workfunction=value;}
		}


		public Fendetec.Workflow.Client.workflowinstance instance
		{
			get { return obj_instance;}
			set { obj_instance=value;}			
		}

		public Fendetec.Workflow.Client.workflowworkitem workitem
		{
			set { obj_workitem=value;}
		}

		/// <summary>
		/// Creates an owned workfunction from the current db and user. Call it before
		/// initialise_scripts, because that method passes obj_workfunction on to the scripts.
		/// </summary>
		public int initialise_workfunction()
		{
			int intReturn=0;

			try
			{
				obj_workfunction=new workfunction();
				obj_workfunction.db=obj_db;
				obj_workfunction.loggedinuser=obj_user;
				bool_functioninit=true;

			}
			catch (System.Exception objException)
			{
				obj_workfunction.logerror(objException,"");
				intReturn=-1;
			}

			return intReturn;
		}

		/// <summary>
		/// Builds owned scripts for the given definition and version and wires them to db, user and
		/// functions. Returns 0 on success and -1 after logging a failure.
		/// </summary>
		public int initialise_scripts(string str_definitionid,string str_defversionid)
		{
			int intReturn=0;

			try
			{
				obj_scripts=new Fendetec.Workflow.Client.workflowscripts(str_definitionid,str_defversionid);
				obj_scripts.db=obj_db;
				obj_scripts.functions=obj_workfunction;
				obj_scripts.loggedinuser=obj_user;
				obj_scripts.loadxml("");
				bool_scriptinit=true;
			}
			catch (System.Exception objException)
			{
				obj_workfunction.logerror(objException,"");
				intReturn=-1;
			}

			return intReturn;
		}

		/// <summary>
		/// Finds this application in the script model and caches its form. The lookup matches on id
		/// "application" and on applicationid.
		/// </summary>
		private int check_scriptapplication()
		{
			int intReturn=0;

			try
			{
				// Reset first so that a missing scripts object or a thrown exception leaves the
				// flag false, not stale from an earlier check.
				bool_exists=false;

				if (obj_scripts!=null)
				{
					obj_scripts.instanceexist("application","applicationid",this.str_applicationid,out bool_exists);
					if (ifexists)
					{
						obj_scriptappl=obj_scripts.formbyname("application","applicationid",this.applicationid);

						// Only builds an instance when none was supplied, so an instance shared by
						// the owning list is reused. The out argument writes straight into the
						// field.
						if (obj_instance==null)
						{
							intReturn=getinstance(out obj_instance);
						}

					}
				}
			}
			catch (System.Exception objException)
			{
				obj_workfunction.logerror(objException,"");
				intReturn=-1;
			}

			return intReturn;
		}

		/// <summary>
		/// With bool_overwrite false, an application already in the model is reused and no query is
		/// run. With true, or when none is found, the row is fetched and merged. Returns 0 or -1.
		/// </summary>
		public int loadapplication(bool bool_overwrite)
		{
			int intReturn=0;



			string str_xml="";
			LantaNia.form obj_form=null;

			try
			{
				if (!bool_overwrite)
				{
					// The result code is ignored here. Only the flag it sets matters.
					check_scriptapplication();
					if (ifexists)
					{
						return intReturn;
					}
				}


				// Uses the raw str_instanceid, because the instanceid getter only returns a value
				// once the form exists.
				get_application(str_instanceid,str_applicationid,out str_xml,out bool_exists);

				if (ifexists)
				{
					// The XPath selects the application node for this applicationid, which the
					// merged XML supplies through the applicationid column alias.
					obj_scripts.addform("/model/instance[@id='application' and applicationid[.='" + applicationid + "']]",str_xml,"/model",false,"",out obj_form);
					// Re-run so that ifexists and obj_scriptappl reflect the newly merged form.
					check_scriptapplication();
					if (obj_form!=null)
					{
						obj_form.Dispose();
					}
					obj_form=null;
				}

			}
			catch (System.Exception objException)
			{
				obj_workfunction.logerror(objException,"");
				intReturn=-1;
			}
			finally
			{
				if (obj_form!=null)
				{
					obj_form.Dispose();
				}
				obj_form=null;
			}
			return intReturn;
		}

		/// <summary>
		/// Result of the last lookup. It is false before loadapplication, so every getter returns
		/// "" or 0 until then.
		/// </summary>
		public bool ifexists
		{
			get	{ return bool_exists;}
		}

		/// <summary>
		/// The out parameter shadows the field of the same name. It is left null when the
		/// application is not loaded, and the method still returns 0 in that case.
		/// </summary>
		private int getinstance(out Fendetec.Workflow.Client.workflowinstance obj_instance)
		{
			int intReturn=0;

			obj_instance=null;
			try
			{


				if (ifexists)
				{
					obj_instance=new Fendetec.Workflow.Client.workflowinstance();
					obj_instance.db=obj_db;
					obj_instance.loggedinuser=obj_user;
					obj_instance.functions=obj_workfunction;
					// Reads the instance id from the loaded form, which is why the ifexists guard
					// is needed above.
					obj_instance.instanceid=this.instanceid;
					obj_instance.scripts=obj_scripts;
					
					obj_instance.loadinstance(false);
					bool_instanceinit=true;
				}
			}
			catch (System.Exception objException)
			{
				obj_workfunction.logerror(objException,"");
				intReturn=-1;
			}
			return intReturn;


		}

		public string instanceid
		{
			get 
			{ 
				string str_result="";
				if (ifexists)
				{
					str_result=obj_scriptappl.elements["instanceid"].value;
				}

				return str_result;
			}
			set { str_instanceid=value;}
		}

        
        #region "Properties"
		public string applicationid
		{
			get { return this.str_applicationid;}
			set { str_applicationid=value;}
		}

		public string application_description
		{
			get 
			{
				string str_result="";
				if (ifexists)
				{
					str_result=obj_scriptappl.elements["description"].value;
				}
				return str_result;
			}
		}

		public string name
		{
			get 
			{ 
				string str_result="";
				if (ifexists)
				{
					str_result=obj_scriptappl.elements["name"].value;
				}
				return str_result;
			}
		}

		public string uri
		{
			get 
			{ 
				string str_result="";
				if (ifexists)
				{
					str_result=obj_scriptappl.elements["uri"].value;
				}
				return str_result;
			}
		}


		public string application_namespace
		{
			get 
			{ 
				string str_result="";
				if (ifexists)
				{
					str_result=obj_scriptappl.elements["namespace"].value;
				}
				return str_result;
			}
		}



		/// <summary>
		/// Parses the form text with int.TryParse. For example, "30" gives 30, while "" or "abc"
		/// leaves 0. The other timeout getters and waitforresponse work the same way.
		/// </summary>
		public int resolvetimeout
		{
			get 
			{ 
				int int_result=0;
				string str_sql="";
				if (ifexists)
				{
					str_sql=obj_scriptappl.elements["resolvetimeout"].value;
				}
				int.TryParse(str_sql,out int_result);
				return int_result;
				
			}
		}

		public int connecttimeout
		{
			get 
			{ 
				int int_result=0;
				string str_sql="";
				if (ifexists)
				{
					str_sql=obj_scriptappl.elements["connecttimeout"].value;
				}
				int.TryParse(str_sql,out int_result);
				return int_result;
				
			}
		}

		public int sendtimeout
		{
			get 
			{ 
				int int_result=0;
				string str_sql="";
				if (ifexists)
				{
					str_sql=obj_scriptappl.elements["sendtimeout"].value;
				}
				int.TryParse(str_sql,out int_result);
				return int_result;
				
			}
		}

		public int receivetimeout
		{
			get 
			{ 
				int int_result=0;
				string str_sql="";
				if (ifexists)
				{
					str_sql=obj_scriptappl.elements["receivetimeout"].value;
				}
				int.TryParse(str_sql,out int_result);
				return int_result;
				
			}
		}

		public int waittimeout
		{
			get
			{
				int int_result=0;
				string str_sql="";
				if (ifexists)
				{
					str_sql=obj_scriptappl.elements["waittimeout"].value;
				}
				int.TryParse(str_sql,out int_result);
				return int_result;
				
			}
		}

		public int waitforresponse
		{
			get 
			{ 
				int int_result=0;
				string str_sql="";
				if (ifexists)
				{
					str_sql=obj_scriptappl.elements["waitforresponse"].value;
				}
				int.TryParse(str_sql,out int_result);
				return int_result;
				
			}
		}


		public string webserviceid
		{
			get 
			{ 
				string str_result="";
				if (ifexists)
				{
					str_result=obj_scriptappl.elements["webservice_id"].value;
				}
				return str_result;
			}
		}
		

		#endregion "Properties"


		/// <summary>
		/// Runs the external web service named by webserviceid with str_ipxml and returns its code.
		/// If the application or the service is missing, the exception is logged, -1 is returned
		/// and str_opxml stays null.
		/// </summary>
		public int activate(string str_ipxml,out string str_opxml)
		{
			int intReturn=0;
			Fendetec.Handlers.externalwebservice obj_ws=null;
			str_opxml=null;

			try
			{

				if (ifexists)
				{
					obj_ws=new Fendetec.Handlers.externalwebservice();
					obj_ws.db=obj_db;
					obj_ws.loggedinuser=obj_user;
					obj_ws.load(webserviceid);

					if (obj_ws.ifexists)
					{
						intReturn=obj_ws.invoke(str_ipxml,out str_opxml);
					}
					else
					{
						throw new System.Exception("Web service in application activity does not exist.");
					}

					if (obj_ws!=null)
					{
						obj_ws.Dispose();
					}
					obj_ws=null;
				}
				else
				{
					throw new System.Exception("Application activity does not exist.");
				}

			}
			catch (System.Exception objException)
			{
				obj_workfunction.logerror(objException,"");
				intReturn=-1;
			}

			return intReturn;
		}

		/// <summary>
		/// Passes a URL through placeholder.formatdbcredentials, logging any failure through
		/// obj_db.
		/// </summary>
		private int getformatteduri(string str_url,out string str_formattedurl)
		{
			int intReturn=-1;
			str_formattedurl="";

			try
			{

				Fendetec.Application.placeholder obj_ph=new  Fendetec.Application.placeholder();
				obj_ph.db=obj_db;
				obj_ph.loggedinuser=obj_user;
				obj_ph.formatdbcredentials(str_url,out str_formattedurl);
				obj_ph.Dispose();
			}
			catch (System.Exception objException)
			{
				obj_db.logerror(objException,"Fendetec.WebService.clientwebservice.getformatteduri","");
			}
			return intReturn;



		}

		/// <summary>
		/// Each alias matches an element name that the getters read. For example, application_id
		/// becomes applicationid and timeout_connect becomes connecttimeout. waitforresponse is
		/// always the constant 1, and the list is also reused by workflowapplicationlist.
		/// </summary>
		public string selectedcolumns
		{
			get
			{
				string str_sql="";
				str_sql=" wf_instance.instance_id as instanceid,application_id as applicationid,application_name as name,application_description as description,application_uri as uri,application_namespace as namespace,timeout_resolve as resolvetimeout,timeout_connect as connecttimeout,timeout_send as sendtimeout,timeout_receive  as receivetimeout,wait_timeout  as waittimeout,1 as 'waitforresponse',webservice_id";
				return str_sql;
			}
		}

		/// <summary>
		/// Looks up one activity row. The instance is joined to its package, then to the activity
		/// definition for the package's current version and the instance's process, filtered by
		/// application_id. Single quotes are doubled before the values are embedded in the SQL.
		/// </summary>
		private int get_application(string str_instanceid,string application_id,out string str_xml,out bool bool_exist)
		{
			int intReturn=0;
			str_xml="";
			bool_exist=false;


			try
			{
				string str_sql="";
				str_sql="select " + selectedcolumns;
				str_sql=str_sql + " from " + obj_db.datadb + "wf_instance wf_instance " + obj_db.nolock;
				str_sql=str_sql + " inner join " + obj_db.datadb + "wf_package wf_package " + obj_db.nolock + " on wf_instance.instance_id='" + (str_instanceid ?? "").Replace("'","''") + "' and wf_instance.package_id=wf_package.package_id ";
				str_sql=str_sql + " inner join " + obj_db.configdb + "wf_defver_application wf_defver_application " + obj_db.nolock + " on wf_package.cur_versionid=wf_defver_application.def_versionid ";
				str_sql=str_sql + " and wf_instance.process_id=wf_defver_application.process_id and wf_defver_application.application_id='" + (application_id ?? "").Replace("'","''") + "'";


				// getmodelxml fills str_xml and bool_exist from the result, tagged as
				// "application".
				intReturn=obj_db.getmodelxml(str_sql,"application",out str_xml,out bool_exist);
			}
			catch (System.Exception objException)
			{
				obj_workfunction.logerror(objException,"");
				intReturn=0;
			}

			return intReturn;
			
		}



		#region "destructor"
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only the explicit Dispose path does anything. The finalizer passes false and leaves the
		/// shared objects untouched.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if(!IsDisposed)
			{
				if (disposedStatus)
				{

					// The flags keep shared objects from being disposed here. For example, scripts
					// handed in by workflowapplicationlist leave bool_scriptinit false, so they
					// stay alive for the list.
					if (bool_instanceinit && obj_instance!=null)
					{
						obj_instance.Dispose();
					}

					if (bool_functioninit && obj_workfunction!=null)
					{
						obj_workfunction.Dispose();
					}

					if (bool_scriptinit && obj_scripts!=null)
					{
						obj_scripts.Dispose();
					}

					obj_scriptappl=null;
					obj_instance=null;
					obj_workitem=null;
					obj_scripts=null;
					obj_workfunction=null;
					obj_db=null;
					obj_user=null;
					IsDisposed=true;
				}
			}
		}

		#endregion "destructor"



		#region "destructor"
		~workflowapplication()
		{
			Dispose(false);
		}
		#endregion "destructor"



	}
}
