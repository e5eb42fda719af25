using System;
using System.Xml;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Workflow.Definition;


/// <summary>
///Fendetec.Workflow.Definition namespace is used to handle workflow definitions.
/// </summary>
namespace Fendetec.Workflow.Definition
{
	/// <summary>
	/// Fendetec.Workflow.Definition.defscript class is used to perform different operations on a script.
	/// </summary>
	public class defscript : IDisposable
	{
		
		private deffunction obj_function;
		private XmlNode obj_xmlscript;
		private karomidb obj_db;
		private user obj_loggedinuser;
    private bool IsDisposed;
    private bool initialisation;
    private string str_definitionid;
		private string str_processid;
		private string str_activityid;
		private int int_versionno;
  
    
    /// <summary>
		/// The constructor of Fendetec.Workflow.Definition.defscript class
		/// </summary>
		public defscript()
		{



		}

		/// <summary>
		/// sets fendetec database object to Fendetec.Workflow.Definition.defscript.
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
		/// sets logged in user to Fendetec.Workflow.Definition.defscript.
		/// </summary>
		public user loggedinuser
		{
			get
			{
				return obj_loggedinuser;
			}
			set
			{
				obj_loggedinuser=value;
			}
		}

		/// <summary>
		/// returns definitionid of Fendetec.Workflow.Definition.defscript.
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
		/// returns processid of Fendetec.Workflow.Definition.defscript.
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
		/// returns activityid in Fendetec.Workflow.Definition.defscript.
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
		/// returns versionno in Fendetec.Workflow.Definition.defscript.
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
		/// returns function in Fendetec.Workflow.Definition.defscript.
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
		/// sets the xml of script
		/// </summary>
		public XmlNode xmlscript
		{
			set
			{
				obj_xmlscript  = value ; 
			}
		}

		/// <summary>
		/// returns prescript language of Fendetec.Workflow.Definition.defscript.
		/// </summary>
		public string pre_language
		{
			get
			{
				// Every script property reads null and ignores writes until a load call has found
				// the Scripts node. Once loaded, a missing script element reads as an empty
				// string.
				if (this.ifexists)
					return get_language("Pre");
				else
					return null;
			}
			set
			{
				if (this.ifexists)
					set_language("Pre",value);
			}
		}

		/// <summary>
		/// returns postscript language of Fendetec.Workflow.Definition.defscript.
		/// </summary>
		public string post_language
		{
			get
			{
				if (this.ifexists)
					return get_language("Post");
				else 
					return null;
			}
			set
			{
				if (this.ifexists)
					set_language("Post",value);
			}
		}

		/// <summary>
		/// returns duringscript language of Fendetec.Workflow.Definition.defscript.
		/// </summary>
		public string dur_language
		{
			get
			{
				if (this.ifexists)
					return get_language("During");
				else 
					return null;
			}
			set
			{
				if (this.ifexists)
					set_language("During",value);
			}
		}

		/// <summary>
		/// returns condition language of Fendetec.Workflow.Definition.defscript.
		/// </summary>
		public string condition_language
		{
			get
			{
				if (this.ifexists)
					return get_conditionlanguage("Condition");
				else 
					return null;
			}
			set
			{
				if (this.ifexists)
					set_language("Condition",value);
			}
		}


		/// <summary>
		/// returns prescript of Fendetec.Workflow.Definition.defscript.
		/// </summary>
		public string pre_script
		{
			get
			{
				if (this.ifexists)
					return get_script("Pre");
				else 
					return null;
			}
			set
			{
				if (this.ifexists)
					set_script("Pre",value);
			}
		}

		/// <summary>
		/// returns postscript of Fendetec.Workflow.Definition.defscript.
		/// </summary>
		public string post_script
		{
			get
			{
				if (this.ifexists)
					return get_script("Post");
				else 
					return null;
			}
			set
			{
				if (this.ifexists)
					set_script("Post",value);
			}
		}

    /// <summary>
    /// returns postactivation language of Fendetec.Workflow.Definition.defscript.
    /// </summary>
    public string postactivation_lang
    {
      get
      {
        if (this.ifexists)
          return get_language("PostActivation");
        else
          return null;
      }
      set
      {
        if (this.ifexists)
          set_language("PostActivation", value);
      }
    }

    /// <summary>
    /// returns postactivation script of Fendetec.Workflow.Definition.defscript.
    /// </summary>
    public string postactivation_script
    {
      get
      {
        if (this.ifexists)
          return get_script("PostActivation");
        else
          return null;
      }
      set
      {
        if (this.ifexists)
          set_script("PostActivation", value);
      }
    }

    /// <summary>
    /// returns dueringscript of Fendetec.Workflow.Definition.defscript.
    /// </summary>
    public string dur_script
		{
			get
			{
				if (this.ifexists)
					return get_script("During");
				else 
					return null;
			}
			set
			{
				if (this.ifexists)
					set_script("During",value);
			}
		}

		/// <summary>
		/// returns conditionscript of Fendetec.Workflow.Definition.defscript.
		/// </summary>
		public string cond_script
		{
			get
			{
				if (this.ifexists)
					return get_script("Condition");
				else 
					return null;
			}
			set
			{
				if (this.ifexists)
					set_script("Condition",value);
			}
		}

		/// <summary>
		/// Instance of Fendetec.Workflow.Definition.deffunction is created and initialised for persistance use.
		/// </summary>
		public void initialise_function()
		{
			// Needs db, loggedinuser, definitionid and versionno set beforehand. Their values are
			// copied now, so later changes to these properties do not reach the deffunction.
			obj_function = new deffunction();
			obj_function.db = obj_db;
			obj_function.loggedinuser = obj_loggedinuser;
			obj_function.definitionid = definitionid;
			obj_function.versionno = versionno;
			obj_function.loaddefinition();
      // Marks the deffunction as created here, so Dispose disposes it. One only handed in through
      // the functions setter is left to its owner.
      this.initialisation = true;
    }
		
		/// <summary>
		/// checks if this script exists.
		/// </summary>
		public bool ifexists
		{
			get
			{
				if(obj_xmlscript != null)
					return true;
				else
					return false;
			}
		}

		/// <summary>
		/// loads the process script for Fendetec.Workflow.Definition.defscript class.
		/// </summary>
		public int load_byprocess()
		{
			// Returns 0 only when the process's Scripts extended attribute is found. It returns -1
			// when functions is unset, the node is missing or the lookup throws. Call
			// initialise_function or set functions first.
			int int_return= -1;
			try
			{
				if(obj_function !=null)
				{
					obj_function.getxmlnode("/Package/WorkflowProcesses/WorkflowProcess[@Id='" 
						+ processid + "']/ExtendedAttributes/ExtendedAttribute[@Name='Scripts']",out obj_xmlscript);
					if(obj_xmlscript!=null)
					{
						int_return= 0;
					}
				}
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.Definition.defscriptlist.load_byprocess()",""); 
			}
			return int_return;
		}

		/// <summary>
		/// loads the activity script for Fendetec.Workflow.Definition.defscript class.
		/// </summary>
		public int load_byactivity()
		{
			// Same contract as load_byprocess but for one activity's Scripts attribute, so both
			// processid and activityid must be set.
			int int_return= -1;
			try
			{
				if(obj_function !=null)
				{
					obj_function.getxmlnode("/Package/WorkflowProcesses/WorkflowProcess[@Id='" 
						+ processid + "']/Activities/Activity[@Id='" + activityid + "']/ExtendedAttributes/ExtendedAttribute[@Name='Scripts']",out obj_xmlscript);
					if(obj_xmlscript!=null)
					{
						int_return= 0;
					}
				}
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.Definition.defscriptlist.load_byactivity()",""); 
			}
			return int_return;
		}
		
		/// <summary>
		/// sets the the language of the script type given.
		///	
		/// </summary>
		///
		///<param name="str_type">
		/// Can assume the following values :
		///	pre : prescript
		///	post: postscript
		///	during : during script
		///	condition :condition script
		/// </param>
		private void set_language(string str_type, string str_language)
		{
			XmlNode obj_newelement= null;
			XmlNode obj_element=null;
			try
			{
				// Updates Language on an existing element of this type, or else appends a new
				// element with an empty body that carries only the language.
				obj_function.getelement(ref obj_xmlscript,str_type,out obj_element);
				if(obj_element!=null)
				{
					xmlutil.setattribute(null,obj_element,"Language",str_language);
				}
				else
				{
					obj_function.addelement(ref obj_xmlscript,"<" + str_type + " Language=\"" + str_language + "\"></" + str_type + ">",out obj_newelement);
				}
				obj_newelement =null;obj_element=null;
			}
			catch (System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.Definition.defscriptlist.set_language()",""); 
			}
		}

		/// <summary>
		/// gets the language of the condition script type given.
		/// 
		///
		///<param name="str_type">
		/// Can assume the following values :
		/// condition :condition script
		/// </param>
		/// </summary>
		private string get_conditionlanguage(string str_type)
		{
			string str_result="";
			XmlNode obj_element=null;
			try
			{
				obj_function.getxmlnode(ref obj_xmlscript,str_type,out obj_element);
				if(obj_element!=null)
				{
					xmlutil.getattribute(null,obj_element,"Language",out str_result); 
				}
				obj_element=null;
			}
			catch (System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.Definition.defscriptlist.get_language",""); 
			}
			return str_result;
		}

		/// <summary>
		/// gets the language of the script type given.
		/// 
		///
		///<param name="str_type">
		/// Can assume the following values :
		///	pre : prescript
		///	post: postscript
		///	during : during script
		///	condition :condition script
		/// </param>
		/// </summary>
		private string get_language(string str_type)
		{
			string str_result="";
			XmlNode obj_element=null;
			try
			{
				obj_function.getxmlnode(ref obj_xmlscript,str_type,out obj_element);
				if(obj_element!=null)
				{
					xmlutil.getattribute(null,obj_element,"Language",out str_result); 
				}
				obj_element=null;
			}
			catch (System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.Definition.defscriptlist.get_language",""); 
			}
			return str_result;
		}

		/// <summary>
		/// gets the value of the script type given.
		/// 
		///
		///<param name="str_type">
		/// Can assume the following values :
		///	pre : prescript
		///	post: postscript
		///	during : during script
		///	condition :condition script
		/// </param>
		/// </summary>
		private string get_script(string str_type)
		{
			string str_result="";
			XmlNode obj_element=null;
			try
			{
				obj_function.getxmlnode(ref obj_xmlscript,str_type,out obj_element);
				if(obj_element!=null)
				{
					// InnerText returns the script with XML entities decoded, matching what
					// set_script stores.
					str_result=obj_element.InnerText; 
				}
				obj_element=null;
			}
			catch (System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.Definition.defscriptlist.get_script",""); 
			}
			return str_result;
		}

		/// <summary>
		/// sets the value of the script type given.
		/// 
		///
		///<param name="str_type">
		/// Can assume the following values :
		///	pre : prescript
		///	post: postscript
		///	during : during script
		///	condition :condition script
		/// </param>
		/// </summary>
		private void set_script(string str_type,string str_script)
		{
			XmlNode obj_newelement= null;
			XmlNode obj_element=null;
			try
			{
				obj_function.getelement(ref obj_xmlscript,str_type,out obj_element);
				if(obj_element!=null)
				{
					obj_element.InnerText=str_script;
				}
				else
				{
					// A script element created here defaults to VBScript. A language set earlier
					// through set_language is kept, because the element then already exists. The
					// text is encoded because the markup is built as a string, whereas assigning
					// InnerText above escapes by itself.
					obj_function.addelement(ref obj_xmlscript,"<" + str_type + " Language=\"VBScript\">" +  
						glbfunctions.encodexml(str_script)  + "</" + str_type + ">",out obj_newelement);
				}
				obj_newelement =null;obj_element=null;
			}
			catch (System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.Definition.defscriptlist.set_script()",""); 
			}
		}

		/// <summary>
		/// checks that the given id list holds only numbers or quoted values.
		/// </summary>
		private static bool is_safeidlist(string str_idlist)
		{
			// Each comma-separated item must be either a single-quoted value with no inner quote
			// or backslash, or a whole number that parses as long. For example, "12, 'A1'" passes,
			// "12,,13" fails on the empty item, and "1 or 1=1" fails the parse.
			foreach(string str_item in str_idlist.Split(','))
			{
				string str_id=str_item.Trim();
				if(str_id.Length>=2 && str_id.StartsWith("'") && str_id.EndsWith("'"))
				{
					string str_inner=str_id.Substring(1,str_id.Length-2);
					if(str_inner.IndexOf('\'')>=0 || str_inner.IndexOf('\\')>=0)
						return false;
				}
				else
				{
					long lng_id;
					if(!long.TryParse(str_id,out lng_id))
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// get form parameters for the dataparam.
		/// </summary>
		public int form_parameters(string str_formparam,out DataSet obj_dataset)
		{
			string str_query="";
			obj_dataset=null;
			int int_return=-1;
			try
			{
				// The null test must run before is_safeidlist, whose Split would throw on null. A
				// rejected or empty list returns -1 with a null dataset and runs no query.
				if(str_formparam!="" && str_formparam !=null && is_safeidlist(str_formparam))
				{
					// The list goes into IN (...) as text, not as a parameter, so is_safeidlist is
					// what limits it to numbers and quoted values. Rows need a non-empty parameter
					// display name. Only the form version whose number equals
					// form_master.form_version is joined.
					str_query="select form_master.display_name,parameter_id,form_parameter.display_name,form_master.form_name from " + obj_db.configdb + "form_parameter form_parameter" +
						" inner join " + obj_db.configdb + "form_version form_version on parameter_id in (" + str_formparam + ")and form_parameter.form_version_id=form_version.version_id" +
						" inner join " + obj_db.configdb + "form_master form_master on form_version.form_id=form_master.form_id and form_master.form_version=form_version.version_no"
						+ " where form_parameter.display_name<>'' order by form_master.display_name,parameter_id,form_parameter.display_name";
					// Returns GetDataSet's result, and -1 when the query throws, after logging.
					int_return=obj_db.GetDataSet(str_query,out obj_dataset);
				}
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.Defition.defscript.form_parameters",""); 
			}
			return int_return;
		}
	
		/// <summary>
		/// get workflow parameters for the dataparam.
		/// </summary>
		public int workflow_parameters(string str_dataparam,out DataSet obj_dataset)
		{
			string str_query="";
			obj_dataset=null;
			int int_return=-1;
			try
			{
				if(str_dataparam!="" && str_dataparam !=null && is_safeidlist(str_dataparam))
				{
          // Parameters of param_type 0 take their own display name. Others take the name of the
          // tag with object_type '9', which is null when no such tag exists because of the outer
          // join. Parameters with datatype '4' are left out, and distinct drops repeated rows from
          // the join.
          str_query = "select distinct param_module,parameter_id," +
					" case param_type when 0 then portal_sys_parameters.display_name else portal_sys_tags.display_name end " +
					" display_name,param_module param_module1 from " + obj_db.defaultdb + "portal_sys_parameters portal_sys_parameters" +
					" left outer join " + obj_db.defaultdb + "portal_sys_tags portal_sys_tags on portal_sys_parameters.display_name=portal_sys_tags.tag_name" +
					"  and portal_sys_tags.object_type='9' where parameter_id in (" +
						str_dataparam + ") and portal_sys_parameters.parameter_datatype<>'4' order by param_module,parameter_id";
					int_return=obj_db.GetDataSet(str_query,out obj_dataset);
				}
			}
			catch(System.Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.Defition.defscript.form_parameters",""); 
			}
			return int_return;
		}
	
	#region IDisposable Members
 
 
    /// <summary>
    /// The Dispose method is provided to clean up unmanaged resources and is used internally.
    /// </summary>
    protected virtual void Dispose(bool disposedStatus)
    {
      // A second Dispose does nothing. The finalizer path (false) releases nothing and leaves
      // IsDisposed unset.
      if(!this.IsDisposed)
       {
        if(disposedStatus)
         {
					if(this.initialisation)
					{
						if(this.obj_function != null)
							obj_function.Dispose();
					}
					obj_function = null;
					obj_loggedinuser = null;
					obj_db=null;
          this.IsDisposed = true;
         }
       }
    }

    public void Dispose()
    {
      this.Dispose(true);
      System.GC.SuppressFinalize(this);
    }

    ~defscript()
    {
      this.Dispose(false);
    }
    
    #endregion
	}
}
