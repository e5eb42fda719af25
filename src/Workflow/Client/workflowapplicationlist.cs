/*
 * Builds and holds the workflowapplication objects for every application activity of one workflow
 * instance. Set db, loggedinuser and instanceid, call initialise_workfunction and then
 * initialise_scripts, and then call load_byinstance. load_byinstance makes sure an instance
 * exists, then fetches all activity rows in one query through get_ins_applications. It merges them
 * into the shared script model and walks the resulting forms in initapplications, adding one child
 * per form. Each child receives this list's db, user, scripts, instance and functions through
 * setters, so the children share rather than own them.
 */
namespace Fendetec.Workflow.Client
{
	public class workflowapplicationlist :System.Collections.CollectionBase,System.IDisposable
	{
		private Fendetec.Util.karomidb obj_db;
		private Fendetec.Security.user obj_user;
		private bool IsDisposed=false;
		private Fendetec.Workflow.Client.workflowinstance obj_instance;
		private Fendetec.Workflow.Client.workfunction obj_workfunction;
		private Fendetec.Workflow.Client.workflowscripts obj_scripts;
		private bool bool_functioninit=false;
		private bool bool_scriptinit=false;
		private bool bool_instanceinit=false;
		/// <summary>
		/// Drives both the instance lookup and the query filter, so set it before calling
		/// load_byinstance.
		/// </summary>
		private string str_instanceid="";


		#region "constructor"
		public workflowapplicationlist()
		{
		}

		#endregion "constructor"

		#region "Properties"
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



		public Fendetec.Workflow.Client.workfunction functions
		{
			set { obj_workfunction=value;}
		}

		public Fendetec.Workflow.Client.workflowscripts scripts
		{
			get { return obj_scripts;}
			set { obj_scripts=value;}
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
		public string  instanceid
		{
			get { return str_instanceid;}
			set { str_instanceid=value;}
		}

		public Fendetec.Workflow.Client.workfunction workfunction
		{
			set { obj_workfunction=value;}
		}

		public Fendetec.Workflow.Client.workflowinstance instance
		{
			set { obj_instance=value;}
		}

		#endregion "Properties"

		public int initialise_workfunction()
		{
			int intReturn=0;

			try
			{
				obj_workfunction=new Fendetec.Workflow.Client.workfunction();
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
		/// Always builds a new instance for instanceid and marks it as owned. Returns 0, or -1
		/// after logging a failure.
		/// </summary>
		public int get_instance(out Fendetec.Workflow.Client.workflowinstance obj_instance)
		{
			obj_instance=null;
			int intReturn=0;
			try
			{



				obj_instance=new Fendetec.Workflow.Client.workflowinstance();
				obj_instance.db=obj_db;
				obj_instance.loggedinuser=obj_user;
				obj_instance.functions=obj_workfunction;
				obj_instance.instanceid=this.instanceid;
				obj_instance.scripts=obj_scripts;
				
				obj_instance.loadinstance(false);
				bool_instanceinit=true;
			}
			catch (System.Exception objException)
			{
				obj_workfunction.logerror(objException,"");
				intReturn=-1;
			}
			return intReturn;
		}

		/// <summary>
		/// Returns the first nonzero code from get_instance or the query. No rows means 0 and an
		/// empty list.
		/// </summary>
		public int load_byinstance()
		{
			int intReturn=0;

			string str_xml="";
			bool bool_exists=false;
			LantaNia.form obj_form=null;

			try
			{
				if (obj_instance==null)
				{
					intReturn=get_instance(out obj_instance);
					if (intReturn!=0)
					{
						return intReturn;
					}
				}

				intReturn=get_ins_applications(instanceid,out str_xml,out bool_exists);
				if (intReturn!=0)
				{
					return intReturn;
				}

				if (bool_exists)
				{
					// Merges every application row of the instance at once. The XPath selects
					// application nodes by instanceid.
					obj_scripts.addform("/model/instance[@id='application' and instanceid[.='" + instanceid + "']]",str_xml,"/model",false,"",out obj_form);
					intReturn=initapplications();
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
		/// Builds one child bound to the shared objects. Because its row is already in the model,
		/// loadapplication(false) finds it and returns without a second query.
		/// </summary>
		private int add_collection(string application_id)
		{
			int intReturn=0;
			Fendetec.Workflow.Client.workflowapplication obj_application=null;
			try
			{
				obj_application=new Fendetec.Workflow.Client.workflowapplication();

				obj_application.db=obj_db;
				obj_application.loggedinuser=obj_user;
				obj_application.applicationid=application_id;
				obj_application.instanceid=str_instanceid;
				obj_application.scripts=obj_scripts;
				obj_application.instance=obj_instance;
	
				obj_application.functions=obj_workfunction;

				// Its return code is ignored, so the child is added even if loading failed.
				obj_application.loadapplication(false);
			
				if (obj_application!=null)
				{
					Add(obj_application);
				}
				obj_application=null;
				
			}
			catch (System.Exception objException)
			{
				obj_workfunction.logerror(objException,"");
				intReturn=-1;

			}
			return intReturn;
			
		}

		/// <summary>
		/// Reads each applicationid from the merged application forms for this instance and adds a
		/// child for it. It stops at the first failing add and returns that code, keeping the
		/// children already added.
		/// </summary>
		private int initapplications()
		{
			int intReturn=0;

			string str_applicationid="";

			int int_count=0;

			LantaNia.form obj_formApplications=null;

			try
			{

				obj_formApplications=obj_scripts.formsbyname("application","instanceid",instanceid,"");
				int_count=obj_formApplications.items.Count;

				if (int_count>0)
				{
					for (int intloop=0;intloop<int_count;intloop++)
					{
						str_applicationid=obj_formApplications.items[intloop].elements["applicationid"].value;
						
						intReturn=add_collection(str_applicationid);

						if (intReturn!=0)
						{
							return intReturn;
						}
						// Each form item is disposed once its id has been read.
						obj_formApplications.items[intloop].Dispose();
					}
				}

				obj_formApplications.Dispose();
				obj_formApplications=null;
			}
			catch (System.Exception objException)
			{
				obj_workfunction.logerror(objException,"");
				intReturn=-1;
			}
			
			return intReturn;


		}


		/// <summary>
		/// Typed wrappers over CollectionBase.List.
		/// </summary>
		public int Add(Fendetec.Workflow.Client.workflowapplication item)
		{
			return List.Add(item);
		}

		public void Remove(Fendetec.Workflow.Client.workflowapplication item)
		{
			List.Remove(item);
		}


		public bool Contains(Fendetec.Workflow.Client.workflowapplication item)
		{
			return List.Contains(item);
		}

		public int IndexOf(Fendetec.Workflow.Client.workflowapplication item)
		{
			return List.IndexOf(item);
		}


		public void CopyTo(Fendetec.Workflow.Client.workflowapplication[] array,int index)
		{
			List.CopyTo(array,index);
		}


		public Fendetec.Workflow.Client.workflowapplication this[int index]
		{
			get
			{
				return (Fendetec.Workflow.Client.workflowapplication) List[index];
			}
			set
			{
				List[index]=value;
			}
		}


		/// <summary>
		/// items and applications both return the same underlying List.
		/// </summary>
		public System.Collections.ICollection items
		{
			get
			{
				return List;
			}
		}

		public System.Collections.ICollection applications
		{
			get
			{
				return List;
			}
		}

		public int Count()
		{
			return List.Count;
		}

		
		/// <summary>
		/// Uses the same query as workflowapplication.get_application but without the
		/// application_id filter, so it yields one row per application activity of the instance's
		/// process in the current package version.
		/// </summary>
		private int get_ins_applications(string str_instance_id,out string str_xml,out bool bool_exist)
		{
			str_xml="";
			bool_exist=false;

			int intReturn=0;



			string str_sql="";
			try
			{


				// A temporary application is built only to reuse its column list. All its init
				// flags are false, so disposing it only clears references.
				Fendetec.Workflow.Client.workflowapplication obj_application=new Fendetec.Workflow.Client.workflowapplication();
				string str_selectedcolumns=obj_application.selectedcolumns;
				obj_application.Dispose();
				


				str_sql="select " + str_selectedcolumns;

				str_sql=str_sql + " from " + obj_db.datadb + "wf_instance wf_instance " + obj_db.nolock;

				str_sql=str_sql + " inner join " + obj_db.datadb + "wf_package wf_package " + obj_db.nolock + " on wf_instance.instance_id='" + (str_instance_id ?? "").Replace("'","''") + "' and wf_instance.package_id=wf_package.package_id ";
				str_sql=str_sql + " inner join " + obj_db.configdb + "wf_defver_application wf_defver_application " + obj_db.nolock + " on wf_package.cur_versionid=wf_defver_application.def_versionid ";
				str_sql=str_sql + " and wf_instance.process_id=wf_defver_application.process_id ";


				intReturn=obj_db.getmodelxml(str_sql,"application",out str_xml,out bool_exist);
			}
			catch (System.Exception objException)
			{
				obj_workfunction.logerror(objException,"");
				intReturn=-1;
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
		/// The contained applications are not disposed here. As with workflowapplication, only the
		/// objects this list created, as recorded by the init flags, are disposed.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if(!IsDisposed)
			{
				if (disposedStatus)
				{
					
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

					obj_instance=null;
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
		~workflowapplicationlist()
		{
			Dispose(false);
		}
		#endregion "destructor"


	}
}
