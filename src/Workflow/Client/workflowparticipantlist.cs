/*
 * Keeps a typed collection of workflowparticipant objects for one work item, built from the
 * participant model held by a workflowscripts instance. Callers set db, loggedinuser and
 * workitemid, then either call initialise_workfunction and initialise_scripts or assign functions
 * and scripts, and only then call load_byworkitem. load_byworkitem reads the work item's
 * wf_participant rows as model XML and merges them into the scripts model as "participant"
 * instances. initparticipants then walks the matching forms, and add_collection builds, loads and
 * appends one participant per form. Integer results are 0 on success, a nonzero code passed up
 * from a helper, or -1 after a caught exception is logged.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Xml;
using Fendetec;
using Fendetec.Util;
using Fendetec.Security;
using LantaNia;
namespace Fendetec.Workflow.Client
{
	public class workflowparticipantlist : CollectionBase,IDisposable
	{
		private karomidb obj_db;
		private user obj_user;
		private bool IsDisposed;				
		private workfunction obj_workfunction;
		private workflowscripts obj_scripts;
		private workflowworkitem obj_workitem;
		/// <summary>
		/// These flags record whether this list created obj_workfunction and obj_scripts itself;
		/// Dispose disposes only those, so objects assigned through the properties are left to
		/// their owner.
		/// </summary>
		private bool bool_functioninit = false;
		private bool bool_scriptinit = false;
		private string str_workitemid = "";
		public workflowparticipantlist()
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
		public  workfunction functions
		{
            get { return obj_workfunction; }
            set { obj_workfunction = value; }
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
		public workflowscripts scripts
		{
			set{obj_scripts=value;}
			get{return obj_scripts;}
		}
		public string workitemid
		{
			set{str_workitemid=value;}
			get{return str_workitemid;}
		}
		public workflowworkitem workitem
		{
			set{obj_workitem=value;}
			
		}
		/// <summary>
		/// The db and user are handed to the new workfunction here, so set db and loggedinuser
		/// before calling.
		/// </summary>
		public int initialise_workfunction()
		{
			int ret=0;
			try
				{
				obj_workfunction=new workfunction();
				obj_workfunction.db=obj_db;
				obj_workfunction.loggedinuser=obj_user;
				bool_functioninit=true;
				}
			catch(Exception e)
				{
				obj_workfunction.logerror(e,"");
				ret=-1;
				}
			return ret;
			
		}
		
		/// <summary>
		/// Call after obj_workfunction exists, because it is passed to the scripts and is also used
		/// to log errors from this method.
		/// </summary>
		public int initialise_scripts(string str_definitionid,string str_defversionid)
		{
			int ret=0;
			try
				{
				obj_scripts=new workflowscripts(str_definitionid,str_defversionid);
				obj_scripts.db=obj_db;
				obj_scripts.functions=obj_workfunction;
				obj_scripts.loggedinuser=obj_user;
				obj_scripts.loadxml("");				
				bool_scriptinit=true;
				}
			catch(Exception e)
				{
				obj_workfunction.logerror(e,"");
				ret=-1;
				}
			return ret;
		}
	
		
		/// <summary>
		/// The flag is ignored; this overload always loads with override status 1.
		/// </summary>
		public int load_byworkitem(bool bool_override)
		{
			int ret=0;
			try
				{
				ret=load_byworkitem(1);
				}
			catch(Exception e)
			{
			obj_workfunction.logerror(e,"");
			ret=-1;
			}
			return ret;
		}
		/// <summary>
		/// Status 1 adds the whole participant XML as one form keyed by workitemid. Status 2 adds
		/// each returned instance separately and skips any whose participantinstanceid is already
		/// in the model. Any other value skips the database and builds the collection from the
		/// model as it stands, without user profiles. For 1 or 2, if the query returns no rows,
		/// nothing is added to the collection.
		/// </summary>
		public int load_byworkitem(int int_overridestatus)
		{
			int ret=0;
			string item_xml="";
			bool bool_exist=false;
			form obj_form=null;

			try
			{
				if(int_overridestatus==1 || int_overridestatus==2)
				{
				ret=get_workitem_participants(workitemid,out item_xml,out bool_exist);
				if(ret!=0)
					{return ret;}
				if(bool_exist)
				{
					if(int_overridestatus==1)
					{
					ret=obj_scripts.addform("/model/instance[@id='participant' and  workitemid[.='" + workitemid + "']]",item_xml,"/model",false,"",out obj_form);					
					if(ret!=0)
						{return ret;}
					}
					else
					{
					 XmlDocument xmldoc = new XmlDocument();
		xmldoc.LoadXml(item_xml);
		if(xmldoc.HasChildNodes)
		{
			// Each instance is wrapped in its own model element so it can be added as a single
			// form.
			XmlNodeList nodelist=xmldoc.SelectNodes("//instance");
			if(nodelist.Count>0)
			{
				foreach(XmlNode node in nodelist)
				{
			string frm="<model>" + node.OuterXml + "</model>";
			string part_id="";
          	xmlutil.getvalue(node,"participantinstanceid",out part_id);
			bool bool_exist1=false;
			// Checking by participantinstanceid keeps repeated status-2 loads from adding the same
			// participant twice.
			obj_scripts.instanceexist_xsl("/model/instance[@id='participant' and  participantinstanceid[.='" + part_id + "']]",out bool_exist1);   
			 if(!bool_exist1)   
			 {
				 ret=obj_scripts.addform("/model/instance[@id='participant' and  participantinstanceid[.='" + part_id + "']]",frm,"/model",false,"",out obj_form);					
				if(ret!=0)
				{return ret;}
				obj_form=null;
			 }

				}
			}
			nodelist=null;
		}
		xmldoc=null;
					}
					// After merging, the collection is rebuilt from the model with user profiles
					// loaded.
					ret=initparticipants(true);
					if(ret!=0)
						{return ret;}
					if(obj_form!=null)
					{obj_form.Dispose();}
					obj_form=null;
				        	}
			}
			else
			{
				initparticipants(false);
			}
			if(obj_form!=null)
		{obj_form.Dispose();}
		obj_form=null;
			}
		catch(Exception e)
		{
		obj_workfunction.logerror(e,"");
		ret=-1;
		}
		finally
		{	
			// Disposes any form still held after an early return or an exception.
			if(obj_form!=null)
			{obj_form.Dispose();}
			obj_form=null;
		}
		return ret;
		}
	
		
        /// <summary>
        /// The participant shares this list's db, user, functions, scripts and work item. A -1 from
        /// loadparticipant is returned without adding; any other result still adds the participant.
        /// </summary>
        private int add_collection(string participant_id,bool load_profile)
		{
			int ret=0;
       		workflowparticipant  obj_participant=null;
       		try
				{
       			obj_participant=new workflowparticipant();
				obj_participant.db=obj_db;
				obj_participant.loggedinuser=obj_user;
       			obj_participant.participant_instanceid=participant_id;
       			obj_participant.functions=obj_workfunction;
				obj_participant.scripts=obj_scripts;
				obj_participant.workitem=obj_workitem;

				ret=obj_participant.loadparticipant(false);
				if(ret==-1)
					return ret;
				if(load_profile)
				{
					obj_participant.load_userprofile();
				}
				this.Add(obj_participant);
				}
			catch(Exception e)
				{
				obj_workfunction.logerror(e,"");
				ret=-1;
				}
       		return ret;
		}
		
		
		/// <summary>
		/// The result of add_collection is not checked, so one participant that fails to load does
		/// not stop the rest. Each item form is disposed after its id is read.
		/// </summary>
		private int initparticipants(bool bool_loadprofile)
		{
			int ret=0;
			string part_id="";
			int int_cnt=0;
			form obj_form=null;
			try{
			obj_form=obj_scripts.formsbyname("participant","workitemid",workitemid,"");
			if(obj_form!=null)
			{
				int_cnt=obj_form.items.Count;
				if(int_cnt>0)
				{
					for(int i=0;i<int_cnt;i++)
					{
						part_id=obj_form.items[i].elements["participantinstanceid"].value;
						add_collection(part_id,bool_loadprofile);
						obj_form.items[i].Dispose();
					}
				}
				obj_form.Dispose();
			}
			obj_form=null;
				}
			catch(Exception e)
				{
				obj_workfunction.logerror(e,"");
				ret=-1;
				}
			return ret;                  						
		}
		 //////////////////
        //collection implementations
        /////////////////    

        // Add

        public int Add(workflowparticipant item)
        {
            return List.Add(item);
        }

        // Remove
        public void Remove(workflowparticipant item)
        {
            List.Remove(item);
        }

        // contains item
        public bool Contains(workflowparticipant item)
        {
            return List.Contains(item);
        }

        // return index of the item
        public int IndexOf(workflowparticipant item)
        {
            return List.IndexOf(item);
        }
        //copy to item array
        public void CopyTo(workflowparticipant[] array, int index)
        {
            List.CopyTo(array, index);
        }

        //get or set item at specified index
        public workflowparticipant this[int index]
        {
            get { return (workflowparticipant)List[index]; }
            set { List[index] = value; }
        }
        /// <summary>
        /// items and participants both return the same underlying list.
        /// </summary>
        public System.Collections.ICollection items
        {
            get { return List; }
        }
		public System.Collections.ICollection participants
        {
            get { return List; }
        }

        // get count of items
        public int Count()
        {
            return List.Count;
        }
		/// <summary>
		/// Column aliases match the element names that load_byworkitem and initparticipants read
		/// back, such as participantinstanceid and workitemid. role_condition can add extra select
		/// columns and a clause that sits between the from and the where. getmodelxml returns the
		/// rows as XML named "participant" and sets bool_exist.
		/// </summary>
		public int get_workitem_participants(string workitem_id,out string str_xml,out bool bool_exist)
		{
			int ret=0;
			string Qry="";
			string str_roleselect="";
			string str_rolewhere="";

			str_xml="";
                        bool_exist=false;
			try
				{
			user obj_user=new user();
			obj_user.db=obj_db;
			obj_user.role_condition("wf_participant",out str_roleselect,out str_rolewhere);
			obj_user.Dispose();
 
			Qry="select workitem_id as 'workitemid',participant_id as 'participantid',participant_name as 'userid',participant_type as 'type',participant_description as 'description',"+
				"location_id as 'participantlocation',department_id as 'participantdepartment',"+
				"participant_instance_id as 'participantinstanceid',participant_ped as 'plannedenddate',participant_aed as 'actualenddate',"+
				"participant_status as 'status',parent_instance_id as 'parentid',wf_participant.deleteflag as 'deleteflag',isldap ";
			if(str_roleselect!="")
			{Qry=Qry+ "," + str_roleselect;}
				Qry=Qry+ " from " + obj_db.datadb+ "wf_participant wf_participant " + obj_db.nolock + "   ";
				
			if(str_rolewhere!="")
			{Qry=Qry + " " + str_rolewhere + " ";}
				Qry=Qry + " where workitem_id='" + sqlsafe(workitem_id) + "'";				
			ret=obj_db.getmodelxml(Qry, "participant",out str_xml,out bool_exist);
				}
			catch(Exception e)
			{
			obj_workfunction.logerror(e,"");
			ret=-1;
			}
			return ret;

			}

		/// <summary>
		/// Null becomes empty, and each single quote is doubled so the value can sit inside a
		/// quoted literal, e.g. O'Neil becomes O''Neil.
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
        /// A call from the finalizer passes false and does nothing. Only Dispose() releases the
        /// helpers, clears the references and marks the list disposed.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus) 
        {
            // dispose out code
            if (!IsDisposed) 
            {
                if (disposedStatus) 
                {
                    //member objects dispose code here 
					if(bool_functioninit)
					{
						if(obj_workfunction!=null)
						{obj_workfunction.Dispose();}
					}
					if(bool_scriptinit)
					{
						if(obj_scripts!=null)
						{obj_scripts.Dispose();}
					}
					obj_workitem=null;
					obj_scripts=null;
					obj_workfunction=null;
					obj_db=null;
					obj_user=null;
                    IsDisposed = true;
                }
            }
        }
        ~workflowparticipantlist() 
        {
            // call the dispose method for garbage collection
            Dispose(false);
        }	
	}
}
