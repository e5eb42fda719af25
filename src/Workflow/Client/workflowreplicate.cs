/*
 * Replicates a parent work item into child work items, copies the parent's participants,
 * transitions and deadlines to each child, and then activates the children. Callers set db,
 * loggedinuser, functions, scripts, parent_workitemid and parent_workitem before calling
 * checkreplicate. The parent's replicate_key selects the mode. Key 2 repeats while a condition
 * holds and an instance limit is not reached. Key 1 creates one child per value of a named
 * parameter. Each replicate_activity call creates a child through a stored procedure, copies the
 * related rows, records the child's id and index, and bumps the parent's instanceno in the scripts
 * model. activatechilds later loads and activates each recorded child.
 */
using System;
using System.Linq;
using Fendetec;
using Fendetec.Util;
using Fendetec.Security;
using System.Collections;
using System.Data;
namespace Fendetec.Workflow.Client
{
public class workflowreplicate:IDisposable
	{
        private karomidb obj_db;
		private user obj_user;		
		private bool IsDisposed;			
		private workfunction obj_workfunction;
		private workflowscripts obj_scripts;
		private workflowworkitem obj_pworkitem;
		private bool bool_scriptinit=false;
		private string str_parentworkitemid="";
		/// <summary>
		/// The two lists are kept in step. Position i holds a child work item id and the replicate
		/// index it was created with, and activatechilds reads them in pairs.
		/// </summary>
		private ArrayList arr_workitem=new ArrayList();
		private ArrayList arr_index=new ArrayList();
		public workflowreplicate()
		{
		}
     public karomidb db
        {
            get{ return obj_db;}
            set{obj_db=value;}
        }
        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }
		
		public workflowscripts scripts
		{
			set{obj_scripts=value;}
			get{return obj_scripts;}
		}
		public  workfunction functions
		{
        	set{ obj_workfunction = value;}
        	get { return obj_workfunction; }
		}
		public string modelxml
		{
			get
			{
				string xml="";	
				if(obj_scripts!=null)
				{			
				xml=obj_scripts.model_xml;
				}
				return xml;
			}
		}
		public string parent_workitemid
		{
			set{str_parentworkitemid=value;}
		}
		public workflowworkitem parent_workitem
		{
			set{obj_pworkitem=value;}
		}
		 /// <summary>
		 /// For each wf_deadline row of the parent, a new unique id is made and the procedure
		 /// receives the source deadline id, the new id and the child id. The first nonzero result
		 /// stops the loop and is returned.
		 /// </summary>
		 private int witem_adddeadline(string workitem_id)
		{
			int ret=0;
			DataSet dset=null;
			string deadline_instance_id="";
			string Qry="";
			try{
			Qry="select deadline_instance_id from " + obj_db.datadb + "wf_deadline " + obj_db.nolock + " where  workitem_id='" + sqlsafe(str_parentworkitemid) + "'";
			ret=obj_db.GetDataSet(Qry,out dset);
			if(ret!=0)
				return ret;
			if(dset!=null)
			{
				if(dset.Tables[0].Rows.Count>0)
				{
					for(int i=0;i<dset.Tables[0].Rows.Count;i++)
					{
						deadline_instance_id=Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid,obj_db);
						ret=obj_db.ExecuteProcedure(obj_db.datadb + "wf_witem_repadddeadline","'" + sqlsafe(dset.Tables[0].Rows[i][0].ToString()) + "','" + sqlsafe(deadline_instance_id) + "','" + sqlsafe(workitem_id) + "'");
						if(ret!=0)
						return ret;
					}
				}
				dset.Clear();
				dset.Dispose();
			}
			dset=null;
			}
			catch(Exception e)
			{obj_workfunction.logerror(e,"");ret=-1;}
			return ret;
		}
		/// <summary>
		/// Same pattern as witem_adddeadline, over transitions whose from_workitem_id is the
		/// parent.
		/// </summary>
		private int witem_addtransition(string workitem_id)
		{
			int ret=0;
			DataSet dset=null;
			string transition_instance_id=null;
			try{
			ret=obj_db.GetDataSet("select transition_instance_id from " + obj_db.datadb + "wf_transition " + obj_db.nolock + "  where  from_workitem_id='" + sqlsafe(str_parentworkitemid) + "'",out dset);
			if(ret!=0)
				return ret;
			if(dset!=null)
			{
				if(dset.Tables[0].Rows.Count>0)
				{
					for(int i=0;i<dset.Tables[0].Rows.Count;i++)
					{
						transition_instance_id=Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid,obj_db);
						ret=obj_db.ExecuteProcedure(obj_db.datadb + "wf_witem_repaddtransition","'" + sqlsafe(dset.Tables[0].Rows[i][0].ToString()) + "','" + sqlsafe(transition_instance_id) + "','" + sqlsafe(workitem_id) + "'");
						if(ret!=0)
						return ret;
					}
				}
				dset.Clear();
				dset.Dispose();
			}
			dset=null;
			}
			catch(Exception e)
			{obj_workfunction.logerror(e,"");ret=-1;}
			return ret;
		}
		/// <summary>
		/// Does nothing when no workfunction is set. Each parent participant in Declare status is
		/// copied into a new row for the child under a fresh participant_instance_id, and only the
		/// listed columns are set by the insert.
		/// </summary>
		private int witem_addparticipant(string workitem_id)
		{
			int ret=0;
			DataSet dset=null;
			string Qry="";
			string part_instanceid=null;
			try{
				if(obj_workfunction!=null)
				{
				ret=this.get_witemparticipants(str_parentworkitemid, out dset);
				if(ret!=0)
					return ret;
				if(dset!=null)
				{
					if(dset.Tables[0].Rows.Count>0)
					{
						for(int i=0;i<dset.Tables[0].Rows.Count;i++)
						{
				part_instanceid=Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid,obj_db);
				Qry="insert into " + obj_db.datadb + "wf_participant " + obj_db.rowlock +
					" (workitem_id,participant_id,participant_name,participant_type,participant_description,location_id,department_id,participant_instance_id) " +
					"select '" + sqlsafe(workitem_id) + "',participant_id,participant_name,participant_type,participant_description,location_id,department_id,'" + sqlsafe(part_instanceid) + "'" +
					" from " + obj_db.datadb + "wf_participant " + obj_db.nolock + " where  participant_instance_id='" + sqlsafe(dset.Tables[0].Rows[i][0].ToString()) + "'";
							ret=obj_db.Execute(Qry);
						}
					}
					dset.Clear();
					dset.Dispose();
				}
				dset=null;
				}
			}
			catch(Exception e)
			{obj_workfunction.logerror(e,"");ret=-1;}
			return ret;
		}
		/// <summary>
		/// replicateindex is set on the shared scripts before each child loads, so that child's
		/// load and activate see the index it was created with. Every child shares the parent's
		/// instance and this scripts object. A failure returns at once, leaving the remaining
		/// children unactivated.
		/// </summary>
		public int activatechilds()
		{
			int ret=0;
			string str_wid="";
			int int_index=0;
			try
			{
			if(arr_workitem.Count>0)
			{
				for(int i=0;i<arr_workitem.Count;i++)
				{
				str_wid=Convert.ToString(arr_workitem[i]);
				 int_index=Convert.ToInt32(arr_index[i]);
				obj_scripts.replicateindex=int_index.ToString();
				workflowworkitem obj_workitem=new workflowworkitem();
				obj_workitem.db=obj_db;
				obj_workitem.loggedinuser=obj_user;
				obj_workitem.functions=obj_workfunction;
				obj_workitem.workitemid=str_wid;
				obj_workitem.instance=obj_pworkitem.instance;
				obj_workitem.scripts=obj_scripts;
				ret=obj_workitem.loadworkitem(true);
				if(ret!=0)
				return ret;
				ret=obj_workitem.activate();
				if(ret!=0)
				return ret;
				obj_workitem.Dispose();
				obj_workitem=null;
				}
			}
			}
			catch(Exception e)
				{obj_workfunction.logerror(e,"");ret=-1;}
			return ret;
		}
		/// <summary>
		/// With key 1, the index is checked against replicate_max only after the child is created.
		/// For example, with 5 parameter values and replicate_max 2, children 0, 1 and 2 are made
		/// before the break. With key 2, the index comes from scripts.replicateindex, and an
		/// unparsable value stops the loop. For other keys nothing is replicated, but
		/// activatechilds still runs over whatever has been recorded.
		/// </summary>
		public int checkreplicate()
		{			
			int ret=0;
			bool bool_check=false;
			int instanceno=0;
			int rkey=0;
			int int_paracnt=0;
			int int_index=0;
			workflowparameter obj_param=null;
			try
			{
			instanceno=obj_pworkitem.replicate_max;
			rkey=obj_pworkitem.replicate_key;			
			if(rkey==2)
			{
				ret=check_condition(out bool_check);
				if(ret!=0)
				return ret;
				if(!int.TryParse(obj_scripts.replicateindex,out int_index))
					bool_check=false;
				while(bool_check)
				{
					ret=replicate_activity(int_index);
					if(ret!=0)
					return ret;
					ret=check_condition(out bool_check);
					if(ret!=0)
					return ret;
					if(!int.TryParse(obj_scripts.replicateindex,out int_index))
						bool_check=false;
					else
					{
						if(int_index>=instanceno)
						bool_check=false;
					}
				}
			}
			else if(rkey==1)
			{
			obj_param=obj_pworkitem.instance.parameters(obj_pworkitem.replicate_parameter);
			int_paracnt=obj_param.parametercount;
			if(int_paracnt>0)
			{
				int_index=0;
				for(;int_index<int_paracnt;int_index++)
				{
					obj_scripts.replicateindex=int_index.ToString();
					ret=replicate_activity(int_index);
					if(ret!=0)
					return ret;
					if(int_index>=instanceno)
					break;
     			}
     		}
			if(obj_param!=null)
			{obj_param.Dispose();}
			obj_param=null;
			}
			if(ret!=0)
			return ret;
			ret=activatechilds();
			}
			catch(Exception e)
			{
			obj_workfunction.logerror(e,"");
			ret=-1;
			}
			return ret;
		}
		/// <summary>
		/// The index is passed to the procedure as a quoted value. Participants are copied only for
		/// atype 3 with task implementation, and deadlines only when the parent has one. The child
		/// is recorded only after every copy succeeds.
		/// </summary>
		private int replicate_activity(int int_index)
		{	
			int ret=0;		
			string str_instanceid="";

			try
				{
				str_instanceid=Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid,obj_db);				
				ret=obj_db.ExecuteProcedure(obj_db.datadb + "wf_witem_" + "addreplicated" ,"'" + sqlsafe(str_parentworkitemid) + "','" + sqlsafe(str_instanceid) + "','" + int_index + "'");
				
				if(ret!=0)
					{return ret;}
				if(obj_pworkitem.atype==3 && obj_pworkitem.implementation==(int)WorkImplementEnum.task)
				{
					ret=witem_addparticipant(str_instanceid);
					if(ret!=0)
					return ret;

				}
				ret=witem_addtransition(str_instanceid);
				if(ret!=0)
				return ret;
				if(obj_pworkitem.hasdeadline)
				{
					ret=witem_adddeadline(str_instanceid);
					if(ret!=0)
						return ret;
				}
				arr_workitem.Add(str_instanceid);
				arr_index.Add(int_index);
				// Reads the parent form's instanceno, adds 1 and writes it back, e.g. "2" becomes
				// "3".
				obj_scripts.formbyname("workitem","workitemid",str_parentworkitemid).elements["instanceno"].value=(Convert.ToInt32(obj_scripts.formbyname("workitem","workitemid",str_parentworkitemid).elements["instanceno"].value)+1).ToString();
				
				}
			catch(Exception e)
				{
				obj_workfunction.logerror(e,"");
				ret=-1;
				}
			return ret;
		}
		/// <summary>
		/// The script function name is built from the parent's ids, e.g. processid 7 and activityid
		/// 12 give activity_7_12_replicate.
		/// </summary>
		private int checkfunction(out bool bool_checkbool)
		{
		bool_checkbool=false;
		int ret=0;
			try
			{
			string str_funname="activity_" + obj_pworkitem.processid + "_" + obj_pworkitem.activityid + "_replicate";
                        ret = obj_scripts.executecondition(str_funname, out bool_checkbool);  
			}
			catch(Exception e)
			{
			obj_workfunction.logerror(e,"");
			ret=-1;
			}
		return ret;
		}
		/// <summary>
		/// Starts as true. A non-empty replicate_cond replaces that with the script's answer. The
		/// result is then forced to false once the parent's instanceno has reached max_instanceno.
		/// </summary>
		private int check_condition(out bool bool_check)
		{			
			bool_check=false;
			int ret=0;
			int int_maxinstance=0;
			int int_instanceno=0;
			string str_condition="";
			int_maxinstance=obj_pworkitem.max_instanceno;
			int_instanceno=obj_pworkitem.instanceno;
			str_condition=obj_pworkitem.replicate_cond;
			bool_check=true;

			try{
			if(str_condition!="" && str_condition!=null)
			{
				ret=checkfunction(out bool_check);
				if(ret!=0)
					return ret;
			}
			if(bool_check)
			{
				if(int_instanceno>=int_maxinstance)
				bool_check=false;					
			}
			return ret;
			}
			catch(Exception e)
				{
				obj_workfunction.logerror(e,"");
				ret=-1;
				}
			return ret;
		}
		/// <summary>
		/// Returns only participants whose status is Declare, which are the ones
		/// witem_addparticipant copies.
		/// </summary>
		public int get_witemparticipants(string workitem_id, out DataSet obj_data)
		{
			int ret=0;
			obj_data=null;
	        string Qry="";
            try
			{
            Qry = "select participant_instance_id from " + obj_db.datadb + "wf_participant " + obj_db.nolock + "  where  workitem_id='" + sqlsafe(workitem_id) + "' and participant_status=" + (int)WorkParticipantStatusEnum.Declare + "";
			ret=obj_db.GetDataSet(Qry,out obj_data);
			}
			catch(Exception e)
			{obj_workfunction.logerror(e,"");ret=-1;}
			return ret;
		}
		/// <summary>
		/// Null becomes empty and single quotes are doubled, as in the participant list.
		/// </summary>
		private static string sqlsafe(string str_value)
		{
			if(str_value==null)
				return "";
			return str_value.Replace("'","''");
		}
		public void Dispose() 
		{
			Dispose(true); 
			GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only drops references. Every helper here is assigned by the caller, so none is disposed.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus) 
        {
            // dispose out code
            if (!IsDisposed) 
            {
                if (disposedStatus) 
                {

                    //member objects dispose code here 
					obj_scripts=null;
					obj_workfunction=null;
					obj_pworkitem=null;
					obj_db=null;
					obj_user=null;

                    IsDisposed = true;
                }
            }
        }
        ~workflowreplicate() {
            // call the dispose method for garbage collection
            Dispose(false);
        }
	}
}
