/*
 * Builds a typed collection of workflowworkitem objects for one workflow instance. The caller sets
 * db, loggedinuser and instanceid, then calls initialise_workfunction and initialise_scripts
 * before getworkitemlist or getcurrentactivity, because every catch block logs through the
 * workfunction and the list methods read from and write to the scripts model. Each list method
 * queries work item rows as model XML, merges that XML into the scripts as a form, reads the
 * workitem forms back and loads one workflowworkitem per workitemid into the list. The db, user,
 * workfunction, scripts and instance references are handed to every item, and Dispose disposes
 * only the shared objects whose init flag is set.
 */
namespace Fendetec.Workflow.Client
{
	using System;
	using System.Collections;
	using Fendetec.Util;
	using Fendetec.Security;
	using Fendetec.Forms;

	/// <summary>
	/// Summary description for workflowworkitemlist.
	/// </summary>
	public class workflowworkitemlist:CollectionBase, IDisposable
	{
		karomidb obj_db=null;
		user obj_user=null;
		bool IsDisposed;
		workflowinstance obj_instance=null;
		workfunction obj_workfunction=null;
		workflowscripts obj_scripts=null;
		/// <summary>
		/// These flags are raised by initialise_workfunction, initialise_scripts and get_instance.
		/// Dispose disposes a shared object only when its flag is set, so an object supplied only
		/// through a property setter is left to its supplier.
		/// </summary>
		bool bool_functioninit=false;
		bool bool_scriptinit=false;
		bool bool_instanceinit=false;

		/// <summary>
		/// Used both as a SQL literal in the work item queries and inside the XPath that selects
		/// this instance's workitem forms.
		/// </summary>
		string str_instanceid="";

		public workflowworkitemlist()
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

		public workfunction functions
		{
			set
			{
				obj_workfunction=value;
			}
		}

		/// <summary>
		/// Read-only view of the scripts model; returns an empty string until scripts exist.
		/// </summary>
		public string modelxml
		{
			get
			{
				string str_return="";
				if(obj_scripts!=null)
				{
					str_return=obj_scripts.model_xml;
				}

				return str_return;
			}
		}
	
		public workflowscripts scripts
		{
			get
			{
				return obj_scripts;
			}
			set
			{
				obj_scripts=value;
			}
		}

		public string instanceid
		{
			get
			{
				return str_instanceid;
			}
			set
			{
				str_instanceid=value;
			}
		}

		public workflowinstance instance
		{
			set
			{
				obj_instance=value;
			}
		}

		/// <summary>
		/// Returns 0 on success or -1 after logging. The db and user references are copied at this
		/// moment, so set db and loggedinuser first; later changes to those properties do not reach
		/// this workfunction.
		/// </summary>
		public int initialise_workfunction()
		{
			int int_return=0;
			try 
			{
				obj_workfunction=new workfunction();
				obj_workfunction.db=obj_db;
				obj_workfunction.loggedinuser=obj_user;
				bool_functioninit=true;
			}
			catch (Exception ex)
			{		
				obj_workfunction.logerror(ex,"");
				int_return=-1;
			}
			return int_return;
		}
		/// <summary>
		/// Needs the workfunction from initialise_workfunction, which is handed to the scripts, and
		/// loads the scripts' XML straight away. Returns 0, or -1 after logging any exception from
		/// construction or loading.
		/// </summary>
		public int initialise_scripts(string str_definitionid,string str_defversionid)
		{
			int int_return=0;
			try 
			{
				obj_scripts=new workflowscripts(str_definitionid,str_defversionid);
				obj_scripts.db=obj_db;
				obj_scripts.functions=obj_workfunction;
				obj_scripts.loggedinuser=obj_user;
				obj_scripts.loadxml("");
				bool_scriptinit=true;
			}
			catch (Exception ex)
			{		
				obj_workfunction.logerror(ex,"");
				int_return=-1;
			}
			return int_return;
		}

		/// <summary>
		/// A new workflowinstance is built and stored in the field, wired to the shared db, user,
		/// workfunction, instanceid and scripts. The flag is raised before loadinstance, so Dispose
		/// still cleans the instance up if loading fails; the method returns loadinstance's code.
		/// </summary>
		public int get_instance(workflowinstance obj_instance)
		{
			int int_return=0;
			try 
			{
				obj_instance=new workflowinstance();
				this.obj_instance=obj_instance;
				obj_instance.db=obj_db;
				obj_instance.loggedinuser=obj_user;
				obj_instance.functions=obj_workfunction;
				obj_instance.instanceid=str_instanceid;
				obj_instance.scripts=obj_scripts;
				bool_instanceinit=true;
				int_return =obj_instance.loadinstance(false);
			}
			catch (Exception ex)
			{		
				obj_workfunction.logerror(ex,"");
				int_return=-1;
			}
			return int_return;
		}

		/// <summary>
		/// Creates the instance on first use, then fetches every work item row of the instance as
		/// model XML. When rows exist, addform merges the XML into the scripts model and
		/// initworkitem turns each workitem form into a list entry. A nonzero code from any step is
		/// returned at once, and the finally block disposes the form handed back by addform on
		/// every path.
		/// </summary>
		public int getworkitemlist()
		{
			int int_return=0;
			string  str_xml=null;
			bool bool_exist=true;
			string str_workid="";
			LantaNia.form obj_form=null;
			try 
			{
				if(obj_instance==null)
				{
					get_instance(obj_instance);
				}
				int_return=get_workitems(instanceid,out str_xml, out bool_exist, out str_workid);
				if(int_return!=0)
				{
					return int_return;
				}
				if(bool_exist)
				{
					// With instanceid "42" the selector is /model/instance[@id='workitem' and
					// instanceid[.='42']], so only this instance's workitem nodes are replaced
					// under /model.
					int_return=obj_scripts.addform("/model/instance[@id='workitem' and instanceid[.='" +  instanceid + "']]",str_xml,"/model",false,"",out obj_form);
					if(int_return!=0)
					{
						return int_return;
					}

					int_return=initworkitem("instanceid",instanceid);
				
					// Disposed and nulled here so the finally block does not dispose the same form
					// a second time.
					if(obj_form!=null)
						obj_form.Dispose();
					obj_form=null;
				}
			}
			catch (Exception ex)
			{		
				obj_workfunction.logerror(ex,"");
				int_return=-1;
			}
			finally
			{
				if(obj_form!=null)
					obj_form.Dispose();
				obj_form=null;
			}
			return int_return;
		}

		/// <summary>
		/// Same steps as getworkitemlist. The query differs only in the workitem_status=1 condition
		/// added as its where clause.
		/// </summary>
		public int getcurrentactivity()
		{
			int int_return=0;
			string  str_xml=null;
			bool bool_exist=true;
			string str_workid="";
			LantaNia.form obj_form=null;
			try 
			{
				if(obj_instance==null)
				{
					get_instance(obj_instance);
				}
				// Calls the private overload, whose query adds the status filter.
				int_return=getcurrentactivity(instanceid,out str_xml, out bool_exist, out str_workid);
				if(int_return!=0)
				{
					return int_return;
				}
				if(bool_exist)
				{
					int_return=obj_scripts.addform("/model/instance[@id='workitem' and instanceid[.='" +  instanceid + "']]",str_xml,"/model",false,"",out obj_form);
					if(int_return!=0)
					{
						return int_return;
					}

					int_return=initworkitem("instanceid",instanceid);
				
					if(obj_form!=null)
						obj_form.Dispose();
					obj_form=null;
				}
			}
			catch (Exception ex)
			{		
				obj_workfunction.logerror(ex,"");
				int_return=-1;
			}
			finally
			{
				if(obj_form!=null)
					obj_form.Dispose();
				obj_form=null;
			}
			return int_return;
		}
		

	

		/// <summary>
		/// The new item shares every reference this list holds. It is added to the list even when
		/// loadworkitem returns a nonzero code, and that code is still passed back to the caller.
		/// </summary>
		private int add_collection(string workitem_id)
		{
			int int_return=0;
			workflowworkitem obj_workitem=null;
			try 
			{
				obj_workitem=new workflowworkitem();
				obj_workitem.db=obj_db;
				obj_workitem.loggedinuser=obj_user;	
				obj_workitem.workitemid=workitem_id;	
				obj_workitem.scripts=obj_scripts;
				obj_workitem.instance=obj_instance;
				obj_workitem.functions=obj_workfunction;
				int_return=obj_workitem.loadworkitem(false);
				if(obj_workitem!=null)
				{
					Add(obj_workitem);
				}
				
			}
			catch (Exception ex)
			{		
				obj_workfunction.logerror(ex,"");
				int_return=-1;
			}
			return int_return;
		}

		/// <summary>
		/// Asks the scripts for every "workitem" form whose str_key field equals instance_id and
		/// loads one list entry per form from its workitemid element. With two matching forms,
		/// add_collection runs twice; the first nonzero result ends the loop and is returned.
		/// </summary>
		private int initworkitem(string str_key, string instance_id)
		{
			int int_return=0;
			string str_workitemid="";
			int int_count=0;
			LantaNia.form forms=null;
			try 
			{
				forms=obj_scripts.formsbyname("workitem",str_key,instance_id,"");
				int_count=forms.items.Count;
				if(int_count>0)
				{
					for(int i=0;i<int_count;i++)
					{
						str_workitemid=((LantaNia.form)forms.items[i]).elements["workitemid"].value;
						int_return=add_collection(str_workitemid);
						if(int_return!=0)
						{
							return int_return;
						}
						((LantaNia.form)forms.items[i]).Dispose();
					}
				}
				forms.Dispose();
			}
			catch (Exception ex)
			{		
				obj_workfunction.logerror(ex,"");
				int_return=-1;
			}

			return int_return;
		}





		/// <summary>
		/// Returns the index at which the item was stored by the underlying IList.
		/// </summary>
		public int Add(workflowworkitem item)
		{
			return List.Add(item);
		}
		public void Remove(workflowworkitem item)
		{
			List.Remove(item);
		}
		public bool Contains(workflowworkitem item)
		{
			return List.Contains(item);
		}
		public int IndexOf(workflowworkitem item)
		{
			return List.IndexOf(item);
		}
		public void CopyTo(workflowworkitem[] array,int index)
		{
			List.CopyTo(array,index);
		}

		/// <summary>
		/// The getter casts, so a foreign object placed in the list through the setter or the base
		/// IList makes the getter throw InvalidCastException.
		/// </summary>
		public workflowworkitem this[int index]
		{
			get
			{
				return (workflowworkitem) List[index];
			}
			set
			{
				List[index]=value;
			}
		}
		
		/// <summary>
		/// items and transitions both expose the same inner list of work items.
		/// </summary>
		public ICollection items
		{
			get
			{
				return List;
			}
		}

		public ICollection transitions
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
		/// Doubles single quotes for use inside a SQL string literal, so O'Neil becomes O''Neil;
		/// null passes through as null.
		/// </summary>
		private static string sqlescape(string str_value)
		{
			if(str_value==null)
			{
				return null;
			}
			return str_value.Replace("'","''");
		}

		/// <summary>
		/// Takes the column list from a temporary workflowworkitem, then selects the instance's
		/// work items joined to their instance and to a package of the current tenant. The two left
		/// outer joins attach script and replicate rows from the config database for the package's
		/// current version, process and activity, and a work item with no such rows is still
		/// returned. getmodelxml fills the XML, the exists flag and the work id.
		/// </summary>
		private int get_workitems(string str_instanceid,out string str_xml ,out bool bool_exist, out string str_workid)
		{
			str_xml="";
			str_workid="";
			bool_exist=false;
			string sel_columns="";
			int int_return=0;
			string str_query="";
			try 
			{
				workflowworkitem obj_workitem=new workflowworkitem();
				obj_workitem.db=obj_db;
				sel_columns=obj_workitem.selectedcolumns;
				obj_workitem.Dispose();

				// datadb and configdb are prefixed to each table name and the nolock hint follows
				// each alias, so the statement adapts to the database layout held by obj_db.
				str_query="select " + sel_columns + " from " + obj_db.datadb + "wf_workitem wf_workitem " + obj_db.nolock + " inner join "  + obj_db.datadb + "wf_instance wf_instance " + obj_db.nolock + " on wf_workitem.instance_id='" +  sqlescape(str_instanceid) + "' and wf_workitem.instance_id=wf_instance.instance_id  inner join " + obj_db.datadb + "wf_package wf_package " + obj_db.nolock + " on wf_instance.package_id=wf_package.package_id and wf_package.tenant_id='" + obj_db.tenantid + "' "; 
				str_query= str_query + " left outer join " +  obj_db.configdb + "wf_definitionver_scripts wf_definitionver_scripts " + obj_db.nolock + " on "; 
				str_query= str_query + " wf_package.cur_versionid=wf_definitionver_scripts.def_versionid and wf_definitionver_scripts.process_id=wf_instance.process_id and ";
				str_query= str_query + " wf_definitionver_scripts.activity_id=wf_workitem.activity_id ";
				str_query= str_query + " left outer join " +  obj_db.configdb + "wf_defver_activity_replicate wf_defver_activity_replicate " + obj_db.nolock + " on "; 
				str_query= str_query + " wf_package.cur_versionid=wf_defver_activity_replicate.def_versionid and wf_defver_activity_replicate.process_id=wf_instance.process_id and ";
				str_query= str_query + " wf_defver_activity_replicate.activity_id=wf_workitem.activity_id ";
		
				int_return=obj_db.getmodelxml(str_query,"workitem","workitemid",out  str_xml, out bool_exist,out str_workid);

			}
			catch (Exception ex)
			{		
				obj_workfunction.logerror(ex,"");
				int_return=-1;
			}

			return int_return;
		}

		/// <summary>
		/// Same joins as get_workitems, limited to rows with workitem_status=1.
		/// </summary>
		private int getcurrentactivity(string str_instanceid,out string str_xml ,out bool bool_exist, out string str_workid)
		{
			str_xml="";
			str_workid="";
			bool_exist=false;
			string sel_columns="";
			int int_return=0;
			string str_query="";
			try 
			{
				workflowworkitem obj_workitem=new workflowworkitem();
				obj_workitem.db=obj_db;
				sel_columns=obj_workitem.selectedcolumns;
				obj_workitem.Dispose();

				str_query="select " + sel_columns + " from " + obj_db.datadb + "wf_workitem wf_workitem " + obj_db.nolock + " inner join "  + obj_db.datadb + "wf_instance wf_instance " + obj_db.nolock + " on wf_workitem.instance_id='" +  sqlescape(str_instanceid) + "' and wf_workitem.instance_id=wf_instance.instance_id  inner join " + obj_db.datadb + "wf_package wf_package " + obj_db.nolock + " on wf_instance.package_id=wf_package.package_id and wf_package.tenant_id='" + obj_db.tenantid + "' "; 
				str_query= str_query + " left outer join " +  obj_db.configdb + "wf_definitionver_scripts wf_definitionver_scripts " + obj_db.nolock + " on "; 
				str_query= str_query + " wf_package.cur_versionid=wf_definitionver_scripts.def_versionid and wf_definitionver_scripts.process_id=wf_instance.process_id and ";
				str_query= str_query + " wf_definitionver_scripts.activity_id=wf_workitem.activity_id ";
				str_query= str_query + " left outer join " +  obj_db.configdb + "wf_defver_activity_replicate wf_defver_activity_replicate " + obj_db.nolock + " on "; 
				str_query= str_query + " wf_package.cur_versionid=wf_defver_activity_replicate.def_versionid and wf_defver_activity_replicate.process_id=wf_instance.process_id and ";
				str_query= str_query + " wf_defver_activity_replicate.activity_id=wf_workitem.activity_id where wf_workitem.workitem_status=1";
		
				int_return=obj_db.getmodelxml(str_query,"workitem","workitemid",out  str_xml, out bool_exist,out str_workid);

			}
			catch (Exception ex)
			{		
				obj_workfunction.logerror(ex,"");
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
		/// The finalizer passes false, so it touches no other object. IsDisposed is set only on the
		/// true path, which makes repeated Dispose calls do nothing.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if(!IsDisposed)
			{
				if(disposedStatus)
				{
					
					// Disposes the instance, then the workfunction, then the scripts, each only
					// when this list created it.
					if(bool_instanceinit && obj_instance!=null)
					{
						obj_instance.Dispose();
					}

					if(bool_functioninit && obj_workfunction!=null)
					{
						obj_workfunction.Dispose();
					}

					if(bool_scriptinit && obj_scripts!=null)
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
		~workflowworkitemlist()
		{
			Dispose(false);
		}

	

	}



}
