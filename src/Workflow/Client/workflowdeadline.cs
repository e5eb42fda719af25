/*
 * Wraps one workflow deadline, chosen by deadline_instanceid, as a form in the shared workflow
 * script model and exposes its columns as typed properties. Callers set db and loggedinuser, call
 * initialise_workfunction and then initialise_scripts, which hands the function object to the
 * scripts, set deadline_instanceid, and then call loaddeadline. loaddeadline reuses a form already
 * in the model or reads the wf_deadline row, adds it to the model as XML, and caches the form
 * together with the owning instance and work item. activate then either completes the work item or
 * raises the deadline's exception and records the outcome in wf_deadline. Methods return 0 on
 * success, -1 after a logged exception, or pass on a callee's nonzero code.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Data.SqlClient;
using System.Xml.Xsl;
using System.Xml.XPath;
using Fendetec.Util;
using Fendetec.Workflow.Client;
using Fendetec.Security;

namespace Fendetec.Workflow.Client
{
  /// <summary>
  /// Implements IDisposable, and the init flags below record which collaborators this object built
  /// itself, so that Dispose releases only those.
  /// </summary>
  public class workflowdeadline : IDisposable
  {
		#region Private Variables
		private karomidb obj_db;
		private user obj_user;
		private bool IsDisposed = false;
		private workfunction obj_workfunction;
		private workflowscripts obj_scripts;
		/// <summary>
		/// Set by the model and database lookups and read through ifexists. While it is false,
		/// every field accessor returns its default, and getinstance, getworkitem and activate do
		/// nothing.
		/// </summary>
		private bool bool_exists=false;
		private workflowinstance obj_instance;
		private workflowworkitem obj_workitem;
		/// <summary>
		/// Cached model form for this deadline, filled by check_scriptdeadline; all field accessors
		/// read its elements, so it must be set whenever bool_exists is true.
		/// </summary>
		private LantaNia.form obj_scriptdeadline;
		/// <summary>
		/// Set only when this object built the collaborator itself. Dispose disposes the instance,
		/// work item, function and scripts objects only when their flag is set, so objects passed
		/// in through the setters are left to their owner.
		/// </summary>
		private bool bool_functioninit=false;
		private bool bool_scriptinit=false;
		private bool bool_instanceinit=false;
		private bool bool_workiteminit=false;
		private string deadline_instance_id="";
		#endregion
		#region Constructor
		public workflowdeadline()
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

		public workflowscripts scripts
		{
			get
			{	return obj_scripts;
			}
			set
			{ 	obj_scripts = value;
			}
		}
		
		public LantaNia.form deadlineobject
		{
			get
			{	return obj_scriptdeadline;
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
		/// <summary>
		/// Empty when no scripts object is attached.
		/// </summary>
		public string modelxml
		{
      get
      {
        string str_modelxml = "";
        if (obj_scripts != null)
          str_modelxml = obj_scripts.model_xml;
        return str_modelxml;
      }
		}
		public string deadline_instanceid
		{
			get
			{
				return deadline_instance_id;
			}
			set
			{
				deadline_instance_id = value;
			}
		}
		public workflowinstance instance
		{
			get
			{
				return obj_instance;
			}
			set
			{
				obj_instance=value;
			}
		}
		/// <summary>
		/// Write-only. A work item set here is used as it is, and check_scriptdeadline then skips
		/// loading one; because bool_workiteminit stays false, Dispose will not dispose it.
		/// </summary>
		public workflowworkitem workitem {
			set {
				obj_workitem = value;
			}
		}
		#endregion
		#region Public Methods


		/// <summary>
		/// Must run after db and loggedinuser are set, since their values are copied at call time;
		/// later changes to those properties do not reach the function object.
		/// </summary>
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
		/// <summary>
		/// Call after initialise_workfunction or the functions setter, because the current function
		/// object is copied into the scripts here.
		/// </summary>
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
		/// Looks up the 'deadline' form whose deadlineinstanceid matches in the script model and
		/// caches it, then loads the instance and work item only if none were supplied. The order
		/// matters: getinstance reads instanceid from the cached form, and getworkitem needs the
		/// instance just loaded. bool_exists is reset first, so without scripts the deadline counts
		/// as absent and 0 is returned.
		/// </summary>
		private int check_scriptdeadline()
		{
			int int_result=0;
			try
			{
				this.bool_exists=false;
				if (obj_scripts!=null)
				{
					int_result=obj_scripts.instanceexist("deadline","deadlineinstanceid",deadline_instance_id,out bool_exists);
					if (int_result!=0)
						return int_result;
					if (ifexists)
					{
						// Must be assigned before getinstance, whose instanceid lookup reads this
						// form.
						obj_scriptdeadline = obj_scripts.formbyname("deadline","deadlineinstanceid",deadline_instance_id);
						if (obj_instance==null)
						{
							int_result=getinstance(out obj_instance);
							if (int_result!=0)
								return int_result;
						}
						if (obj_workitem==null)
						{
							int_result=getworkitem(obj_instance,out obj_workitem);
							if (int_result!=0)
								return int_result;
						}
					}
				}
			}
			catch(Exception ex)
			{
				obj_workfunction.logerror(ex, "");
				int_result =-1;
			}
			return int_result;
		}

		/// <summary>
		/// With bool_overwrite false, a deadline already in the model is reused and the database is
		/// not read. Otherwise, or when the deadline is absent, the wf_deadline row is fetched and
		/// inserted into the model under /model, and check_scriptdeadline runs again to cache the
		/// new form and load the instance and work item. If no row exists, 0 is returned and
		/// ifexists stays false, so the accessors give defaults.
		/// </summary>
		public int loaddeadline(bool bool_overwrite )
		{
			int int_result=0;
			string str_xml="";
			// This local hides the field of the same name: the form returned by addform is
			// disposed here, and the field is filled instead by the following check_scriptdeadline
			// lookup.
			LantaNia.form obj_scriptdeadline = null;
			try
			{
				if (bool_overwrite==false)
				{
					int_result=check_scriptdeadline();
					if (int_result!=0)
						return int_result;
					if (ifexists)
					{
						int_result=0;
						return int_result;
					}
				}
				// The field is passed as the out argument, so ifexists reflects the query result
				// straight away.
				int_result=get_deadline(deadline_instance_id,out str_xml,out bool_exists);
				if (int_result!=0)
					return int_result;
				if (ifexists)
				{
						int_result = obj_scripts.addform("/model/instance[@id='deadline' and deadlineinstanceid[.='"+deadline_instance_id+"']]",str_xml,"/model",false,"",out obj_scriptdeadline);
						if (int_result!=0)
							return int_result;
						// Its result becomes the method's result, so a failure to load the
						// instance or work item is reported even though the form was added.
						int_result=check_scriptdeadline();
						if (obj_scriptdeadline!=null)
							obj_scriptdeadline.Dispose();
						obj_scriptdeadline=null;			
				}
			}
			catch(Exception ex)
			{
				obj_workfunction.logerror(ex, "");			
				int_result =-1;		
			}

			finally
			{
				if (obj_scriptdeadline!=null)
					obj_scriptdeadline.Dispose();
				obj_scriptdeadline=null;			
			}
		return int_result;
		}
		public bool ifexists
		{
			get
			{
				return bool_exists;
			}
		}

		/// <summary>
		/// The out parameter hides the field, but check_scriptdeadline passes the field itself, so
		/// the loaded instance lands there. bool_instanceinit is set even when loadinstance returns
		/// a nonzero code, so Dispose still releases that object.
		/// </summary>
		private int getinstance(out workflowinstance obj_instance) 
		{
			obj_instance = null;
			int int_result=0;
			
			try
			{
				if (ifexists) 
				{
						obj_instance = new workflowinstance();
						obj_instance.db = obj_db;
						obj_instance.loggedinuser=obj_user;
						obj_instance.functions = obj_workfunction;
						obj_instance.instanceid = instanceid;
						obj_instance.scripts = this.obj_scripts;
						int_result = obj_instance.loadinstance(false);
						this.bool_instanceinit=true;
				}
			}
			catch(Exception ex)
			{
				obj_workfunction.logerror(ex, "");
				int_result = -1;
			}
			return int_result;
		}

		/// <summary>
		/// Unlike getinstance, this does not copy db and loggedinuser onto the work item; only the
		/// function object, scripts and instance are set. The ownership flag is set before the load
		/// result is checked.
		/// </summary>
		private int getworkitem(workflowinstance obj_instance,out workflowworkitem obj_workitem) 
		{
			obj_workitem = null;
			int int_result=0;
			try
			{
				if (ifexists) 
				{
					obj_workitem = new workflowworkitem();
					obj_workitem.functions = obj_workfunction;
					obj_workitem.workitemid = workitemid;
					obj_workitem.scripts = obj_scripts;
					obj_workitem.instance = obj_instance;
					int_result = obj_workitem.loadworkitem(false);
					this.bool_workiteminit=true;
					if (int_result!=0)
						return int_result;
				}
			}
			catch(Exception ex)
			{
				obj_workfunction.logerror(ex, "");
				int_result = -1;
			}
			return int_result;
		}
		/// <summary>
		/// Each string accessor returns an empty string while ifexists is false; otherwise it reads
		/// the named element of the cached form directly.
		/// </summary>
		public string instanceid
		{
			get 
			{
				string str_result = "";
				if (ifexists) 
				{
					str_result = obj_scriptdeadline.elements["instanceid"].value;
				}
				return str_result;
			}
		}
		public string workitemid
		{
			get 
			{
				string str_result = "";
				if (ifexists) 
				{
					str_result = obj_scriptdeadline.elements["workitemid"].value;
				}
				return str_result ;
			}
		}
		public string deadlineid
		{
			get 
			{
				string str_result = "";
				if (ifexists) 
				{
					str_result = obj_scriptdeadline.elements["deadlineid"].value;
				}
				return str_result ;
			}
		}
		public string exception_instanceid
		{
			get 
			{
				string str_result = "";
				if (ifexists) 
				{
					str_result = obj_scriptdeadline.elements["exceptioninstanceid"].value;
				}
				return str_result ;
			}
		}
		public string name
		{
			get 
			{
				string str_result = "";
				if (ifexists) 
				{
					str_result = obj_scriptdeadline.elements["name"].value;
				}
				return str_result ;
			}
		}
		

		/// <summary>
		/// The numeric accessors parse with int.TryParse, so an empty or non-numeric value such as
		/// "abc" yields 0, the same as an absent deadline.
		/// </summary>
		public int executiontype
		{
			get 
			{
				int int_result=0;
				if (ifexists)  
				{
					int.TryParse(obj_scriptdeadline.elements["executiontype"].value, out int_result);
				}
				return int_result ;
			}
		}
		public int deadlinetype
		{
			get 
			{   
				int int_result=0;
				if (ifexists)  
				{
					int.TryParse(obj_scriptdeadline.elements["deadlinetype"].value, out int_result);
				}
				return int_result ;
			}
		}
		/// <summary>
		/// When deadlinetype is 1, a fixed code is returned in place of the stored value. For any
		/// other type, including an unparsable one that reads as 0, the stored relative element is
		/// used.
		/// </summary>
		public string relative
		{
			get 
			{
				string int_result="";
				if (ifexists) 
				{
					if (deadlinetype==1) 
					{
						int_result="09007";
					}
					else 
					{
						int_result = obj_scriptdeadline.elements["relative"].value;
					}
				}
				return int_result;
			}
		}
		public int condition
		{
			get 
			{
				int int_result=0;
				if (ifexists) 
				{
					int.TryParse(obj_scriptdeadline.elements["condition"].value, out int_result);
				}
				return int_result ;
			}
		}
		public int conditionunit
		{
			get 
			{
				int int_result=0;
				if (ifexists) 
				{
					int.TryParse(obj_scriptdeadline.elements["conditionunit"].value, out int_result);
				}
				return int_result ;
			}
		}
		public string fixeddate
		{
			get 
			{
				string int_result="";
				if (ifexists) 
				{
					int_result = obj_scriptdeadline.elements["fixeddate"].value;
				}
				return int_result;
			}
		}
		/// <summary>
		/// Needs obj_instance to be loaded whenever ifexists is true. Returns null if the instance
		/// reports a nonzero code; otherwise the cached work item is attached to the exception
		/// before it is returned.
		/// </summary>
		public workflowexception exception
		{
			get 
			{
				workflowexception exc=null;
				if (ifexists) 
				{
					if (obj_instance.exception(this.exception_instanceid,out exc)!=0)
						return null;
					exc.workitem=obj_workitem;
				}
				return exc;		
			}
		}
		/// <summary>
		/// Does nothing and returns 0 when no deadline is loaded. The exception id AUTOCOMPLETEACTI
		/// completes the cached work item instead of raising an exception, and wf_deadline is not
		/// updated in that case.
		/// </summary>
		public int activate() 
		{
			int int_result=0;
			string str_sql ="";
			workflowexception obj_exception=null;

			try
			{
				if (ifexists)
				{
                    if (this.exception_instanceid == "AUTOCOMPLETEACTI")
                    {
                        int_result=obj_workitem.complete("");
                        if (int_result!=0) {
                            return int_result;
                        }
                    }
                    else
                    {
                        obj_exception = exception;
                        // On a nonzero activation code, that code itself is written to
                        // isactivated, and the method returns the update's result rather than the
                        // activation code.
                        int_result = obj_exception.activate(Convert.ToString(this.relative), this.workitemid);
                        if (int_result != 0)
                        {
                            str_sql = "update " + obj_db.datadb + "wf_deadline " + obj_db.rowlock
                            + " set isactivated=" + int_result
                            + " where deadline_instance_id='" + sqlvalue(deadline_instanceid) + "'";
                            int_result = obj_db.Execute(str_sql);
                            return int_result;
                        }

                        // On success the row is marked with isactivated=1, and the exception
                        // object is disposed only after that update succeeds.
                        str_sql = "update " + obj_db.datadb + "wf_deadline " + obj_db.rowlock + " set isactivated=1"
                        + " where deadline_instance_id='" + sqlvalue(deadline_instanceid) + "'";
                        int_result = obj_db.Execute(str_sql);
                        if (int_result!=0)
                        {
                            return int_result;
                        }
                        obj_exception.Dispose();
                        obj_exception = null;
                    }
				}
			}
			catch(Exception ex)
			{
                obj_workfunction.logerror(ex, "");
                int_result = -1;
            }
			return int_result;
		}

		#endregion
		#region Internal Methods


		/// <summary>
		/// Selects the wf_deadline row with column aliases that match the element names the
		/// accessors read, and getmodelxml turns it into 'deadline' XML; bool_exist reports whether
		/// a row came back.
		/// </summary>
		internal int get_deadline(string deadline_instance_id,out string str_xml,out bool bool_exist)
		{
			str_xml ="";
			int int_result=0;
			bool_exist = false;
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
					"  where deadline_instance_id='" + sqlvalue(deadline_instance_id) + "'";							 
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
		/// Doubles each single quote so the value stays inside its SQL string literal, e.g. it's
		/// becomes it''s; null passes through as null.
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
		/// Work happens only when disposedStatus is true, so the finalizer's call with false
		/// changes nothing and leaves IsDisposed false. Collaborators are disposed only if this
		/// object created them, then every reference is cleared, and a second call does nothing.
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
					if (this.bool_instanceinit) {
						if (this.obj_instance != null)
							this.obj_instance.Dispose();
					}
					if (this.bool_workiteminit) {
						if (this.obj_workitem != null)
							this.obj_workitem.Dispose();
					}
					if (this.bool_functioninit)
					{
						if (this.obj_workfunction != null)
							this.obj_workfunction.Dispose();
					}				
					if (this.bool_scriptinit) {
						if (this.obj_scripts != null)
							this.obj_scripts.Dispose();
					}
					// The cached form is disposed without any ownership flag check.
					if (this.obj_scriptdeadline!=null)
						this.obj_scriptdeadline.Dispose();
					this.obj_workitem=null;
					this.obj_instance=null;
					this.obj_scripts=null;
					this.obj_workfunction = null;
					this.obj_scriptdeadline=null;
					this.obj_db = null;
					this.obj_user = null;
					this.IsDisposed = true;
				}
			}
    } 
 

    ~workflowdeadline()
    {        
    	Dispose(false);   
    }

		#endregion
  }
}
