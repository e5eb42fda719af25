using System;
using System.Xml;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Workflow.Definition;

/// <summary>
///Fendetec.Workflow.Definition namespace is used to handle workflow definitions.
/// </summary>
namespace Fendetec.Workflow.Definition
{
	/// <summary>
	/// Fendetec.Workflow.Definition.defsubflow class is used to perform different operations on subflows.
	/// </summary>
	public class defsubflow : IDisposable
	{
		private deffunction obj_function;
		private XmlNode obj_subflownode;
		private karomidb obj_db;
		private user obj_user;
    private bool IsDisposed;
    private bool initialisation;
    private int int_versionno;
    private string str_definitionid="";
		private string str_processid="";
		private string str_activityid="";


    /// <summary>
		/// The constructor of Fendetec.Workflow.Definition.defsubflow class
		/// </summary>
		public defsubflow()
		{

		}

		/// <summary>
		/// sets fendetec database object to Fendetec.Workflow.Definition.defsubflow.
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
		/// sets logged in user to Fendetec.Workflow.Definition.defsubflow.
		/// </summary>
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

		/// <summary>
		/// returns functions of Fendetec.Workflow.Definition.defsubflow.
		/// </summary>
		public deffunction functions
		{
			set
			{
				obj_function = value; 
			} 
			get
			{
				return obj_function; 
			}
		}

		/// <summary>
		/// returns versionno in Fendetec.Workflow.Definition.defsubflow.
		/// </summary>
		public int versionno
		{
			set
			{
				int_versionno = value; 
			} 
			get
			{
				return int_versionno; 
			}
		}

		/// <summary>
		/// returns definitionid of Fendetec.Workflow.Definition.defsubflow.
		/// </summary>
		public string definitionid
		{
			set
			{
				str_definitionid = value; 
			} 
			get
			{
				return str_definitionid; 
			}
		}

		/// <summary>
		/// returns processid of Fendetec.Workflow.Definition.defsubflow.
		/// </summary>
		public string processid
		{
			set
			{
				str_processid = value; 
			} 
			get
			{
				return str_processid; 
			}
		}

		/// <summary>
		/// returns activityid of Fendetec.Workflow.Definition.defsubflow.
		/// </summary>
		public string activityid
		{
			set
			{
				str_activityid = value; 
			} 
			get
			{
				return str_activityid; 
			}
		}
		
		/// <summary>
		/// Instance of Fendetec.Workflow.Definition.deffunction is created and initialised for persistance use.
		/// </summary>
		public void initialise_function()
		{
			// Needs db, loggedinuser, definitionid and versionno set first, and their values are
			// copied at this call.
			obj_function  = new deffunction();
			obj_function.db  = obj_db;
			obj_function.loggedinuser = obj_user;
			obj_function.definitionid = definitionid;
			obj_function.versionno = versionno;
			obj_function.loaddefinition();
      // Marks the deffunction as created here, so Dispose disposes it. One only handed in through
      // the functions setter is left to its owner.
      this.initialisation = true;
		}

		/// <summary>
		/// returns executiontype of Fendetec.Workflow.Definition.defsubflow.
		/// </summary>
		public int executiontype
		{
			get
			{
				// Reads 0 when not loaded or when Execution is neither SYNCHR nor ASYNCHR.
				int int_type=0;
				string str_executiontype="";
				if(this.ifexists)
				{
					xmlutil.getattribute(null,obj_subflownode,"Execution",out str_executiontype);
					if(str_executiontype== "SYNCHR")
						int_type=(int)param_subflowexecution.synchr;
					else if(str_executiontype=="ASYNCHR")
						int_type=(int)param_subflowexecution.asynchr;
				}
				return int_type;
			}
			set
			{
				if(this.ifexists)
				{
					int int_type=value;
					// Writes only on a change. A value matching neither enum member leaves the
					// attribute as it is.
					if(executiontype !=int_type)
					{
						if(int_type==(int)param_subflowexecution.synchr)
							xmlutil.setattribute(null,obj_subflownode,"Execution","SYNCHR");
						else if(int_type==(int)param_subflowexecution.asynchr)
							xmlutil.setattribute(null,obj_subflownode,"Execution","ASYNCHR");
					}
				}
			}
		}

		/// <summary>
		/// returns id of subflow of Fendetec.Workflow.Definition.defsubflow.
		/// </summary>
		public string subflowid
		{
			get
			{
				string str_id="";
				if(this.ifexists)
				{
					xmlutil.getattribute(null,obj_subflownode,"Id",out str_id);
				}
				return str_id;
			}
			set
			{
				if(this.ifexists)
				{
					xmlutil.setattribute(null,obj_subflownode,"Id",value);
				}
			}
		}

		/// <summary>
		/// returns name of Fendetec.Workflow.Definition.defsubflow class.
		/// </summary>
		public string name
		{
			get
			{
				string str_name="";
				if(this.ifexists)
				{
					xmlutil.getattribute(null,obj_subflownode,"Name",out str_name);
				}
				return str_name;
			}
		}

		/// <summary>
		/// returns xml of Fendetec.Workflow.Definition.defsubflow class.
		/// </summary>
		public string xml
		{
			get
			{
				string str_xml="";
				if(this.ifexists)
				{
					str_xml=obj_subflownode.OuterXml;
				}
				return str_xml;

			}
		}

		/// <summary>
		/// returns sinktype for the subflow.
		/// </summary>
		public int sinktype
		{
			get
			{
				XmlNode obj_newsink,obj_sink=null;
				int sinktype=1;
				if(this.ifexists)
				{
					// SubFlow sits under Implementation under Activity, as loadsubflow's path
					// shows, so two parents up is the Activity whose Sink attribute is read. It
					// reads 1 when not loaded, when no Sink exists or when the matched child is
					// anything but Parameter, and 2 only for a Parameter child.
					obj_newsink=obj_subflownode.ParentNode.ParentNode;
					obj_function.getelement(ref obj_newsink,"ExtendedAttributes/ExtendedAttribute[@Name='Sink']/*",out obj_sink);	
					if(obj_sink!=null && obj_sink.Name=="Parameter")
						sinktype=2;
					obj_newsink=null;obj_sink = null;
				}
				return sinktype;
			}
			set
			{
				XmlNode obj_sink=null;
				XmlNode obj_temp=null;
				if(this.ifexists)
				{
					XmlNode obj_newsink=null;
					obj_newsink=obj_subflownode.ParentNode.ParentNode;
					// The old Sink attribute is removed before it is re-added, so the previous
					// child is not kept beside the new one. A value other than 1 or 2 leaves an
					// empty Sink attribute.
					obj_function.deletenode(ref obj_newsink,"ExtendedAttributes/ExtendedAttribute[@Name='Sink']");
					addextendedattribute(ref obj_newsink,"Sink",out obj_sink);
					if(value==1)
					{
						if(obj_sink!=null)
							obj_function.addelement_ifnotexists(ref obj_sink,"Form","<Form />",out obj_temp);
					}
					else if(value==2)
					{
						if(obj_sink!=null)
							obj_function.addelement_ifnotexists(ref obj_sink,"Parameter","<Parameter />",out obj_temp);
					}
					obj_temp=null;obj_sink=null;
					obj_newsink=null;
				}
			}
		}

		/// <summary>
		/// returns actual parameters object of Fendetec.Workflow.Definition.defsubflow class.
		/// </summary>
		public defactualparameterlist actualparameters
		{
			get
			{
				defactualparameterlist obj_actualparameters=null;
				if(this.ifexists)
				{
					// A new list is built and filled from the XML on every read, and it is null
					// when no subflow is loaded.
					obj_actualparameters=new defactualparameterlist();
					obj_actualparameters.functions=obj_function;
					obj_actualparameters.xmlparent=obj_subflownode;
					obj_actualparameters.getparameters();
				}
				return obj_actualparameters;
			}
		}
		
		/// <summary>
		/// returns process object of Fendetec.Workflow.Definition.defsubflow class.
		/// </summary>
		public defprocess process
		{
			get
			{
				defprocess obj_subprocess=null;
				string str_subflowid="";
				if(ifexists)
				{
					str_subflowid=subflowid;
					// Returns null when there is no Id. Otherwise a new defprocess, sharing this
					// deffunction and definition id, is loaded for the subflow's Id on every read.
					if(str_subflowid !="" && str_subflowid!=null)
					{
						obj_subprocess=new defprocess();
						obj_subprocess.functions=obj_function;
						obj_subprocess.definitionid=definitionid;
						obj_subprocess.load(str_subflowid);
					}
				}
				return obj_subprocess;
			}
		}

		/// <summary>
		/// checks if this subflow exists.
		/// </summary>
		public bool ifexists
		{
			get
			{
				bool exists=false;
				if(this.obj_subflownode!=null)
					exists = true;
				return exists;
			}
		}

		/// <summary>
		/// Loads the subflow in Fendetec.Workflow.Definition.defsubflow class
		/// </summary>
		public int loadsubflow()
		{
			// Returns 0 only when the SubFlow node of the given process and activity is found. It
			// returns -1 when functions is unset, the node is missing or the lookup throws.
			int int_return=-1;
			try
			{
				if(obj_function != null)
				{
					obj_function.getxmlnode("/Package/WorkflowProcesses/WorkflowProcess[@Id='" + processid + "']/Activities/Activity[@Id='" + activityid + "']/Implementation/SubFlow"
				, out obj_subflownode);
					if(obj_subflownode!=null)
					{
						int_return= 0;
					}
				}
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.Definition.defsubflow.initialise_subflow",""); 
			}
			return int_return;
		}

		/// <summary>
		/// adds an extendedattribute element in Fendetec.Workflow.Definition.defsubflow.
		///
		///<param name="obj_element">
		/// parent element of  the new extendedattribute element.
		///</param>
		///<param name="str_name">
		/// name of the new extendedattribute element.
		///</param>
		///
		///<param name="obj_extexception">
		/// returns the object of the added extendedattribute.
		///</param>
		/// </summary>
		private int addextendedattribute(ref XmlNode obj_element,string str_name,out XmlNode
			obj_extexception)
		{
			obj_extexception = null;
			XmlNode obj_extexceptions=null;
			int ret=0;
			try
			{
				// Creates the ExtendedAttributes container and the named ExtendedAttribute only
				// when missing, so repeated calls reuse them. It always returns 0, even after a
				// logged exception, so check the out node for null instead.
				obj_function.addelement_ifnotexists(ref obj_element,"ExtendedAttributes",
					"<ExtendedAttributes></ExtendedAttributes>",out	obj_extexceptions);
				if(obj_extexceptions!=null) obj_function.addelement_ifnotexists(ref	obj_extexceptions,
						"ExtendedAttribute[@Name='" +
						str_name + "']","<ExtendedAttribute Name=\"" + str_name +
						"\"></ExtendedAttribute>",out obj_extexception);	obj_extexceptions=null;
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.Definition.defsubflow.addextendedattribute",""); 
			}
			return ret;
		}

		/// <summary>
		/// adds an actualparameter in Fendetec.Workflow.Definition.defsubflow.
		///
		///<param name="str_parameterid">
		/// parameter id of the actualparameter.
		///</param>
		///<param name="str_formalparamid">
		/// formalparameter id of the actualparameter.
		///</param>
		///
		///<param name="obj_actualparameter">
		/// returns the object of the added actualparameter.
		///</param>
		/// </summary>
		public int addactualparameter(string str_parameterid,string str_formalparamid,out defactualparameter obj_actualparameter)
		{
			obj_actualparameter=null;
			XmlNode obj_newparameterlist=null;
			XmlNode obj_subnode=null;
			int int_return=0;
			try
			{
				if(ifexists)
				{
					obj_function.addelement_ifnotexists(ref obj_subflownode,"ActualParameters",
						"<ActualParameters />",out obj_newparameterlist);
					if(obj_newparameterlist!=null) obj_function.addelement(ref obj_newparameterlist,"<ActualParameter Id=\"" +
						glbfunctions.encodexml(str_formalparamid) + "\">" + glbfunctions.encodexml(str_parameterid) + "</ActualParameter>",out obj_subnode);
					if(obj_newparameterlist!=null && obj_subnode!=null)
					{
						obj_actualparameter=new defactualparameter();
						obj_actualparameter.functions=obj_function;
						obj_actualparameter.parameter=obj_subnode;
						obj_actualparameter.xmlparent=obj_newparameterlist;
					}
					obj_subnode=null;obj_newparameterlist=null;
				}
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.Definition.defsubflow.addactualparameter",""); 
			}
			return int_return;
		}

		/// <summary>
		/// deletes the subflow.
		/// </summary>
		public void delete()
		{
			if(ifexists)
			{
				// The node is detached from the document, but the field still holds it, so
				// ifexists keeps returning true and later edits go to the detached node.
				obj_subflownode.ParentNode.RemoveChild(obj_subflownode);
			}
		}

    #region IDisposable Members



    public void Dispose()
    {
      this.Dispose(true);
      System.GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposedStatus)
    {
      // Repeated calls do nothing, and the finalizer path releases nothing.
      if (!this.IsDisposed)
       {
        if(disposedStatus)
         {
           if (this.initialisation)
           {
             if (this.obj_function != null)
               obj_function.Dispose();
           }
           obj_function = null;
           obj_user = null;
           obj_db = null;
					obj_subflownode = null;
					obj_function=null;
					this.IsDisposed = true;
         }
       }
    }

    ~defsubflow()
    {
      this.Dispose(false);
    }
    #endregion
	}
}
