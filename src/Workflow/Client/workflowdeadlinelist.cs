/*
 * Holds a list of workflowdeadline objects for one workflow instance or one work item, built on
 * CollectionBase. It is set up like a single deadline: db and loggedinuser first, then
 * initialise_workfunction and initialise_scripts, then the instance id or a work item id before
 * loading. load_byinstance and load_byworkitem first look for matching deadline forms in the
 * shared script model; otherwise they read wf_deadline rows and add them to the model.
 * initdeadlines then creates one child per matching form, and each child receives this list's db,
 * user, scripts, function object, instance and work item.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Security.Principal;
using Fendetec.Util;
using Fendetec.Workflow.Client;
using Fendetec.Security;



namespace Fendetec.Workflow.Client
{
    /// <summary>
    /// Dispose releases only the function and scripts objects this list created; the contained
    /// deadlines are neither disposed nor removed.
    /// </summary>
    public class workflowdeadlinelist : CollectionBase , IDisposable
	{
		#region Private Variables
		private karomidb obj_db;
		private user obj_user;
		private bool IsDisposed = false;
		/// <summary>
		/// Set through the write-only instanceid property and used only by load_byinstance, so it
		/// must be set before that call.
		/// </summary>
		private string instance_id;
		private workfunction obj_workfunction;
		/// <summary>
		/// The instance and work item given through the setters are handed to every child, which
		/// then skips loading its own; when none is given, each child loads and owns its own
		/// copies.
		/// </summary>
		private workflowinstance obj_instance;
		private workflowscripts obj_scripts;
		private workflowworkitem obj_workitem;
		private bool bool_functioninit=false;
		private bool bool_scriptinit=false;
		#endregion
		#region Constructor
		public workflowdeadlinelist()
		{
		}
		#endregion
		#region Public Properties

		public karomidb db
		{
			get
			{	return obj_db;
			}
			set
			{ 	obj_db = value;
			}
		}

		public user loggedinuser
		{
			get
			{	return obj_user;
			}
			set
			{ 	obj_user = value;
			}
		}
		public workfunction functions
		{
			get
			{
				return obj_workfunction;
			}
			set
			{
				obj_workfunction = value;
			}
		}
		public workflowscripts scripts
		{
			get
			{	return obj_scripts;
			}
			set
			{ 	obj_scripts = value;
			}
		}
		public string modelxml
		{
			get
			{
				string str_modelxml="";
				if (obj_scripts!=null)
					str_modelxml=obj_scripts.model_xml;
				return str_modelxml;
			}
		}
		
		public string instanceid
		{
			set
			{
				instance_id = value;
			}
		}

		/// <summary>
		/// Write-only alias for the functions setter. Both replace the same field without setting
		/// bool_functioninit, so Dispose leaves that object alone.
		/// </summary>
		public workfunction workfunction
		{
			set
			{
				obj_workfunction=value;
			}
		}
		public workflowinstance instance
		{
			set
			{
				obj_instance=value;
			}
		}
		public workflowworkitem workitem
		{
			set
			{
				obj_workitem = value;
			}
		}
		#endregion
		#region Public Methods


		public int initialise_workfunction()
		{
			int int_result=0;
			try
			{
				obj_workfunction = new workfunction();
				obj_workfunction.db = obj_db;
				obj_workfunction.loggedinuser = obj_user;
				this.bool_functioninit=true;
			}
			catch(Exception ex)
			{
				obj_workfunction.logerror(ex, "");
				int_result =-1;
			}
		return int_result;
		}

		public int initialise_scripts(string str_definitionid,string str_defversionid)
		{
			int int_result=0;
			try
			{
				obj_scripts=new workflowscripts(str_definitionid,str_defversionid);
				obj_scripts.db=obj_db;
				obj_scripts.functions=obj_workfunction;
				obj_scripts.loggedinuser=obj_user;
				obj_scripts.loadxml("");
				this.bool_scriptinit=true;
			}
			catch(Exception ex){
				obj_workfunction.logerror(ex, "");
				int_result =-1;
			}
			return int_result;
		}

		/// <summary>
		/// With bool_overwrite false and a matching form already in the model, the list is filled
		/// from the model and the method returns without touching the database, even if nothing was
		/// added. Otherwise the work item's wf_deadline rows are queried, inserted into the model
		/// under /model, and read back through initdeadlines. When no rows come back, 0 is returned
		/// and the list is unchanged.
		/// </summary>
		public int load_byworkitem(string workitem_id,bool bool_overwrite)
		{
			int int_result=0;
			string str_xml="";
			bool bool_exists=false;
			LantaNia.form obj_scriptdeadlinelist = null;
			try
			{
				if (bool_overwrite==false)
				{
					if (this.obj_scripts!=null)
					{
						int_result=obj_scripts.instanceexist("deadline","workitemid",workitem_id,out bool_exists);
						if (int_result!=0)
							return int_result;
						if (bool_exists)
						{
							int_result=this.initdeadlines("workitemid",workitem_id);
							return int_result;
						}
					}
				}
				int_result=get_witem_deadlines(workitem_id,out str_xml,out bool_exists);
				if (int_result!=0)
					return int_result;
				if (bool_exists)
				{
						int_result = obj_scripts.addform("/model/instance[@id='deadline' and  workitemid[.='"+workitem_id+"']]",str_xml,"/model",false,"",out obj_scriptdeadlinelist);
						if (int_result!=0)
							return int_result;
						int_result=this.initdeadlines("workitemid",workitem_id);
						if (obj_scriptdeadlinelist!=null)
							obj_scriptdeadlinelist.Dispose();
						obj_scriptdeadlinelist=null;
				}
			}
			catch(Exception ex)
			{
				obj_workfunction.logerror(ex, "");			
				int_result =-1;		
			}

			finally
			{
				if (obj_scriptdeadlinelist!=null)
					obj_scriptdeadlinelist.Dispose();
				obj_scriptdeadlinelist=null;			
			}
		return int_result;
		}

		/// <summary>
		/// Unlike load_byworkitem, a model hit ends the call only if it adds entries or fails.
		/// instanceexist matches any deadline form with this instanceid, but initdeadlines skips
		/// forms that have a workitemid. For example, if the model holds only two work-item
		/// deadlines for the instance, Count stays the same and the database is queried for
		/// instance-level rows.
		/// </summary>
		public int load_byinstance(bool bool_overwrite)
		{
			int int_result=0;
			string str_xml="";
			bool bool_exists=false;
			LantaNia.form obj_scriptdeadlinelist = null;
			try
			{
				if (bool_overwrite==false)
				{
					if (this.obj_scripts!=null)
					{
						int_result=obj_scripts.instanceexist("deadline","instanceid",instance_id,out bool_exists);
						if (int_result!=0)
							return int_result;
						if (bool_exists)
						{
							int int_before=this.Count;
							int_result=this.initdeadlines("instanceid",instance_id);
							if (int_result!=0 || this.Count>int_before)
								return int_result;
						}
					}
				}
				// The XML added below holds only rows without a work item, because
				// get_ins_deadlines filters them out in SQL.
				int_result=get_ins_deadlines(instance_id,out str_xml,out bool_exists);
				if (int_result!=0)
					return int_result;
				if (bool_exists)
				{
						int_result = obj_scripts.addform("/model/instance[@id='deadline' and  instanceid[.='"+instance_id+"']]",str_xml,"/model",false,"",out obj_scriptdeadlinelist);
						if (int_result!=0)
							return int_result;
						int_result=this.initdeadlines("instanceid",instance_id);
						if (obj_scriptdeadlinelist!=null)
							obj_scriptdeadlinelist.Dispose();
						obj_scriptdeadlinelist=null;
				}
			}
			catch(Exception ex)
			{
				obj_workfunction.logerror(ex, "");							
				int_result =-1;		
			}
			finally
			{
				if (obj_scriptdeadlinelist!=null)
					obj_scriptdeadlinelist.Dispose();
				obj_scriptdeadlinelist=null;			
			}
		return int_result;
		}

		/// <summary>
		/// Builds a child for one deadline instance id and shares this list's collaborators with
		/// it. loaddeadline(true) makes the child read its own wf_deadline row again and add it to
		/// the model, even though the caller found it there. A child whose load fails is not added,
		/// and its code stops the caller's loop.
		/// </summary>
		private int add_collection(string deadline_id) 
		{
			int int_result=0;
			workflowdeadline obj_deadline=null;
			try
			{
				obj_deadline = new workflowdeadline();
				obj_deadline.db = obj_db;
				obj_deadline.loggedinuser=obj_user;
				obj_deadline.scripts = this.obj_scripts;
				obj_deadline.deadline_instanceid=deadline_id;
				obj_deadline.functions=obj_workfunction;
				obj_deadline.instance=obj_instance;
				obj_deadline.workitem=obj_workitem;
				int_result=obj_deadline.loaddeadline(true);
				if (int_result!=0)
					return int_result;
				this.Add(obj_deadline);
			}
			catch(Exception ex)
			{
				obj_workfunction.logerror(ex, "");
				int_result = -1;
			}
			return int_result;
		}
		/// <summary>
		/// Adds one entry per model form whose str_key equals str_value, in model order; keyed by
		/// instanceid, forms with a work item are skipped. The list
		/// is not cleared first, so loading twice appends duplicates. The first failure stops the
		/// loop and keeps the entries added so far.
		/// </summary>
		private int initdeadlines(string str_key,string str_value)
		{
			int int_result=0;
			string str_deadlineid="";
			int int_count=0;
			LantaNia.form obj_form=null;
			try
			{
					// formsbyname returns one form whose items are the matching deadline forms; a
					// null scripts object throws here, and the catch returns -1.
					obj_form=this.obj_scripts.formsbyname("deadline",str_key,str_value,"");
					int_count = obj_form.items.Count;
					if (int_count >0)
					{
						for (int int_loop=0;int_loop<int_count;int_loop++)
						{
							if (str_key=="instanceid" && obj_form.items[int_loop].elements["workitemid"]!=null && obj_form.items[int_loop].elements["workitemid"].value!=null && obj_form.items[int_loop].elements["workitemid"].value.Length>0)
								continue;
							// The deadlineinstanceid element is the key each child uses to load
							// itself.
							str_deadlineid= obj_form.items[int_loop].elements["deadlineinstanceid"].value;
							int_result = this.add_collection(str_deadlineid);
							if (int_result !=0)
								return int_result;
						}
					}		
					obj_form=null;
			}
			catch(Exception ex)
			{
				obj_workfunction.logerror(ex, "");
				int_result = -1;
			}
			return int_result;
		}

		/// <summary>
		/// Returns the index of the new entry in the underlying list.
		/// </summary>
		public int Add(workflowdeadline item) 
		{   
			return (List.Add(item));
		}
		public void Remove(workflowdeadline item) 
		{   
			List.Remove(item);
		}
		public bool Contains(workflowdeadline item) 
		{   
			return List.Contains(item);
		}
		public int IndexOf(workflowdeadline item) 
		{   
			return List.IndexOf(item);
		}
		public void CopyTo(workflowdeadline[] array, int index) 
		{   
			List.CopyTo(array, index);
		}

		public workflowdeadline this[int index] 
		{   
			get 
			{
				return (workflowdeadline)List[index];
			}
			set 
			{                
				List[index] = value;            
			}
		}

		/// <summary>
		/// Exposes the underlying list itself, so changes made through it change this collection.
		/// </summary>
		public System.Collections.ICollection items 
		{                
			get 
			{
				return (List);
			}
		}
		#endregion
		#region Internal Methods

		/// <summary>
		/// Selects only the instance's rows whose workitem_id is empty or null, matching the forms
		/// that initdeadlines keeps when keyed by instanceid; the aliases match the element names
		/// workflowdeadline reads.
		/// </summary>
		private int get_ins_deadlines(string instance_id,out string str_xml,out bool bool_exist)
		{
			str_xml ="";
			bool_exist = false;
			int int_result=0;
			string str_sql ="";
			try
			{
				str_sql = "select instance_id as instanceid,"
					+ "workitem_id as workitemid,"
					+ "deadline_instance_id as deadlineinstanceid,"
					+ "deadline_id as deadlineid,"
					+ "exception_instance_id as exceptioninstanceid ,"
					+ "deadline_name as name,"
					+ "execution_type as executiontype,"
					+ "deadline_type as deadlinetype,"
					+ "deadline_relative as relative,"
					+ "deadline_condition as condition,"
					+ "deadline_condition_unit as conditionunit,"
					+ "deadline_fixeddate as fixeddate"
					+ " from " + obj_db.datadb + "wf_deadline wf_deadline " + obj_db.nolock +
					" where instance_id='" + sqlvalue(instance_id) + "' and (workitem_id='' or workitem_id is null)";							 
				int_result = obj_db.getmodelxml(str_sql,"deadline", out str_xml,out bool_exist);
				
			}
			catch(Exception ex)
			{
				obj_workfunction.logerror(ex, "");
				int_result = -1;
			}
			return int_result;
		}
		/// <summary>
		/// Selects every row for the work item, with the same column aliases as the instance query.
		/// </summary>
		private int get_witem_deadlines(string workitem_id,out string str_xml,out bool bool_exist)
		{
			str_xml ="";
			bool_exist = false;
			int int_result=0;
			string str_sql ="";
			try
			{
				str_sql = "select instance_id as instanceid,"
					+ "workitem_id as workitemid,"
					+ "deadline_instance_id as deadlineinstanceid,"
					+ "deadline_id as deadlineid,"
					+ "exception_instance_id as exceptioninstanceid ,"
					+ "deadline_name as name,"
					+ "execution_type as executiontype,"
					+ "deadline_type as deadlinetype,"
					+ "deadline_relative as relative,"
					+ "deadline_condition as condition,"
					+ "deadline_condition_unit as conditionunit,"
					+ "deadline_fixeddate as fixeddate"
					+ " from " + obj_db.datadb + "wf_deadline wf_deadline " + obj_db.nolock +
					"  where workitem_id='" + sqlvalue(workitem_id) + "'";							 
				int_result = obj_db.getmodelxml(str_sql,"deadline", out str_xml,out bool_exist);
				
			}
			catch(Exception ex)
			{
				obj_workfunction.logerror(ex, "");
				int_result = -1;
			}
			return int_result;
		}

		/// <summary>
		/// The same quoting helper as in workflowdeadline: each single quote is doubled and null
		/// passes through.
		/// </summary>
		private static string sqlvalue(string str_value)
		{
			if (str_value == null)
				return null;
			return str_value.Replace("'", "''");
		}
		#endregion
		#region IDisposable Methods
		public void Dispose()
		{
			Dispose(true); 
			//Take this object off the finalization queue and prevent finalization code 
			//for this object from executing a second time.
			System.GC.SuppressFinalize(this); 
		}
	
		/// <summary>
		/// As in workflowdeadline, only a call with true does anything, and a second call is
		/// ignored. The instance and work item are only dereferenced, never disposed, since this
		/// list does not create them.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			// Process only if mananged and unmanaged resources have  
			// not been disposed of.
			if (!this.IsDisposed)
			{
				if (disposedStatus)
				{
					// Dispose managed resources that are being used in this class  
					if (this.bool_functioninit)
					{
						if (this.obj_workfunction != null)
							this.obj_workfunction.Dispose();
					}
					if (this.bool_scriptinit) 
					{
						if (this.obj_scripts!=null)
							this.obj_scripts.Dispose();
					}
					this.obj_workitem=null;
					this.obj_instance=null;
					this.obj_scripts=null;
					this.obj_workfunction = null;
					this.obj_db = null;
					this.obj_user = null;
					this.IsDisposed = true;
				}
			}
    } 
 

    ~workflowdeadlinelist()
    {        
    	Dispose(false);   
    }


		#endregion
	}
}
