/*
 * Wraps one WorkflowProcess element of a workflow definition XML package and offers operations to
 * read and edit it: activities, transitions, participants, data fields, formal parameters,
 * applications, and entries kept under ExtendedAttributes such as exceptions, mails, forms,
 * scripts, deadlines, invisible parameters and activity groups. A caller sets db, loggedinuser and
 * definitionid, then either calls initialise_function to create and load a deffunction helper or
 * assigns functions directly, and only then calls load with a process id to find the node. Many
 * members test ifexists first and do nothing, or return null or -1, when no node is held. Child
 * objects are built by copying this object's db, user, helper, definition id and process id into a
 * new wrapper, then loading it by id or pointing it at a freshly appended XmlNode. The operation
 * methods catch exceptions and pass them to db.logerror instead of throwing, so callers must check
 * return codes or null results.
 */
using System;
using System.Xml;
using System.Data;
using System.Text;

using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Workflow.Definition
{
	/// <summary>
	/// Implements IDisposable so that a helper this object created itself in initialise_function is
	/// released with it; the child wrappers its methods return are not tracked here.
	/// </summary>
	public class defprocess :IDisposable
	{
		/// <summary>
		/// Shared deffunction helper: each child wrapper built below receives this same instance,
		/// and many XML lookups and appends go through it. It must be set, through
		/// initialise_function or the functions property, before load or any editing call.
		/// </summary>
		deffunction obj_function;
		/// <summary>
		/// Written only through the versionno setter; no member here reads it back.
		/// </summary>
		int int_versionno;
		/// <summary>
		/// The WorkflowProcess element found by load or assigned through xmlprocess. Null means no
		/// process is held, which ifexists reports and which many members check before doing
		/// anything.
		/// </summary>
		XmlNode obj_processnode;
		/// <summary>
		/// Definition id handed to the helper and to the child wrappers; an empty string until a
		/// caller sets it.
		/// </summary>
		string str_definition_id = "";
		karomidb obj_db;
		user obj_user;

		/// <summary>
		/// Guards Dispose(bool) so that its release work runs once.
		/// </summary>
		bool IsDisposed;
		/// <summary>
		/// Set only by initialise_function. Dispose uses it to release the helper only when this
		/// object created it, so a helper assigned through the functions property is left to
		/// whoever owns it.
		/// </summary>
		bool initialisation;

		public defprocess()
		{
		}

		#region "Declaration"
		public karomidb db{get{return obj_db;}set{obj_db = value;}}

		public user loggedinuser{get{return obj_user;}set{obj_user = value;}}

		public deffunction functions{get{return obj_function;} set{obj_function = value;}}
		public XmlNode xmlprocess{get{return obj_processnode;}set{obj_processnode = value;}}
		public bool ifexists{get{if(obj_processnode!=null){return true;}return false;}}

		public string definitionid{get{return str_definition_id;} set{str_definition_id=value;}}

		/// <summary>
		/// Read from the node's Id attribute on every access, so each child wrapper gets the value
		/// current at the time it is built; an empty string when no node is held.
		/// </summary>
		public string processid
		{
			get
			{
				string str_ret = "";

				if(ifexists == true)
				{
					xmlutil.getattribute(null, obj_processnode, "Id", out str_ret);
				}
				return str_ret;
			}
		}
		public int versionno{set{int_versionno=value;}}

		/// <summary>
		/// Creates a fresh helper, passes it the database, user and definition id, and lets
		/// loaddefinition fetch the definition. So definitionid, db and loggedinuser must be set
		/// before this call, and load must come after it, because load searches through the helper.
		/// </summary>
		public void initialise_function()
		{
			obj_function = new deffunction();
			obj_function.db = obj_db;
			obj_function.loggedinuser = obj_user;
			obj_function.definitionid = definitionid;
			obj_function.loaddefinition();
			initialisation = true;
		}
		/// <summary>
		/// Without a node the getter returns an empty string and the setter drops the value without
		/// any error.
		/// </summary>
		public string name{get{string str_ret=""; if(ifexists == true){xmlutil.getattribute(null, obj_processnode, "Name", out str_ret);} return str_ret;} set{if(ifexists == true){xmlutil.setattribute(null, obj_processnode, "Name",value);}}}
		/// <summary>
		/// OuterXml of the process element including all its children; an empty string when no node
		/// is held.
		/// </summary>
		public string xml{get{string str_ret=""; if(ifexists == true){str_ret = obj_processnode.OuterXml;} return str_ret;}}
		
		#endregion

		#region "Process Element"
		public int accesslevel
		{
			get
			{
				// Maps the AccessLevel attribute to a code: "PUBLIC" gives 1, "PRIVATE" gives 2,
				// and a missing attribute, a value in other casing or any other text gives 0, as
				// does having no node.
				int int_ret = 0;
				string str_val = "";

				if(ifexists == true)
				{
					xmlutil.getattribute(null, obj_processnode, "AccessLevel", out str_val);
					if(str_val == "PUBLIC")
					{
						int_ret = 1;
					}
					else if(str_val =="PRIVATE")
					{
						int_ret = 2;
					}
				}
				return int_ret;
			}
		}
		public bool ismain
		{
			get
			{
				// True only when accesslevel is 1; a level of 0 or 2 gives false. So a process
				// without an AccessLevel attribute counts as not main, and delete will remove it.
				bool bool_ret = false;

				if(ifexists == true)
				{
					if(accesslevel == 1)
					{
						bool_ret = true;
					}
					else if(accesslevel == 2)
					{
						bool_ret = false;
					}
				}
				return bool_ret;
			}
		}

		/// <summary>
		/// The process kind is stored as the element name of the first child under the
		/// ExtendedAttribute named Type: a Dynamic element means 2 and a Template element means 1.
		/// addactivity and deleteactivity only let ordinary activities change when this reads 1.
		/// </summary>
		public int process_type
		{
			get
			{
				string str_value = "";
				// Defaults to 1, so a process with no Type attribute, or with a child of another
				// name, reads as a template.
				int int_ret = 1;

				if(ifexists == true)
				{
					XmlNode obj_node = null;
					xmlutil.getnode(null, obj_processnode, "ExtendedAttributes/ExtendedAttribute[@Name='Type']/*", out obj_node);
					if(obj_node != null)
					{
						str_value = obj_node.Name;
					}
					if(str_value == "Dynamic")
					{
						int_ret = 2;
					}
					else if(str_value == "Template")
					{
						int_ret = 1;
					}
				}

				return int_ret;
			}

			set
			{
				// Ensures the Type extended attribute exists, removes all child elements from it,
				// then appends one marker element, so the stored type replaces the old one instead
				// of adding to it. The setter calls obj_function directly, so the helper must be
				// set.
				if(ifexists == true)
				{
					XmlNode obj_node = null;
					XmlNodeList obj_nodelist = null;
					XmlNode obj_tempnode = null;
					string str_content="";

					addextendedattribute("Type", out obj_node);
					if(obj_node!=null)
					{
						// Only 1 and 2 produce markup; for any other value str_content stays empty
						// while the earlier marker is still removed below.
						if(value == 2)
						{
							str_content = "<Dynamic/>";
						}
						else if(value == 1)
						{
							str_content = "<Template/>";
						}

						// The child elements are first collected into a list and then removed one
						// by one in a loop over that list.
						obj_function.getxmlnodelist(ref obj_node, "*", out obj_nodelist);
						if(obj_nodelist != null)
						{
							if(obj_nodelist.Count > 0)
							{
								foreach(XmlNode obj_xmlnode in obj_nodelist)
								{
									obj_xmlnode.ParentNode.RemoveChild(obj_xmlnode);
								}
							}
						}
						
						obj_function.appendnode(ref obj_node, str_content, "", false, out obj_tempnode);
					}
					obj_node = null;
					obj_nodelist = null;
				}
			}
		}

		/****************************************
		 * loading a process
		 ************************************/
		public int load(string str_processid)
		{
			// Returns -1 for a null or empty id or when an exception is logged, and 0 once the
			// lookup ran, even if nothing matched; callers then test ifexists to learn whether a
			// process was found. The search runs in the definition the helper loaded, so
			// initialise_function or the functions property must come first.
			int int_ret = -1;
			try
			{
				if(str_processid!="" && str_processid != null)
				{
					// Single quotes in the id are doubled before it goes into the quoted XPath
					// predicate. The result, found node or null, is written straight into
					// obj_processnode and replaces any node held before.
					obj_function.getxmlnode("/Package/WorkflowProcesses/WorkflowProcess[@Id='" + str_processid.Replace("'","''") + "']", out obj_processnode );
					int_ret = 0;
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.load", "");
			}
			return int_ret;
		}

		#endregion

		#region "Activity"

		/***********************************************
		 * creating the start activity
		 * ********************************************/
		public void createstartactivity(string str_startextendattribute, string str_endextendattribute)
		{
			// Adds the two fixed activities of a process: Id "1" named Start and Id "2" named End.
			// These ids pass addactivity even when the process is not a template, since
			// addactivity exempts them from that test. Both get the same start mode, finish mode,
			// type and implementation values; they differ in the shape string taken from the
			// matching argument and in the second settransition argument. Each wrapper is disposed
			// right away, leaving only its XML in the process.
			defactivity obj_activity = null;
			try
			{
				obj_activity = addactivity("1", "Start");
				if(obj_activity != null)
				{
					obj_activity.description = "";
					obj_activity.startmode = 2;
					obj_activity.finishmode = 2;
					obj_activity.shape_size = str_startextendattribute;
					obj_activity.atype = 3;
					obj_activity.implementation = 1;
					obj_activity.settransition(2, 1, null);
					obj_activity.Dispose();
				}

				obj_activity = null;
				obj_activity = addactivity("2", "End");
				if(obj_activity != null)
				{
					obj_activity.description = "";
					obj_activity.startmode = 2;
					obj_activity.finishmode = 2;
					obj_activity.shape_size = str_endextendattribute;
					obj_activity.atype = 3;
					obj_activity.implementation = 1;
					obj_activity.settransition(2, 0, null);
					obj_activity.Dispose();
				}
				obj_activity = null;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.createstartactivity", "");
			}
		}

		/// <summary>
		/// Builds an empty Activity element; the id and the name both pass through encodexml, so
		/// quotes or angle brackets in either stay inside the attribute. Further content is added
		/// later through the defactivity wrapper.
		/// </summary>
		string activity_xml(string str_activityid, string str_activityname)
		{
			return "<Activity Id=\"" + glbfunctions.encodexml(str_activityid) + "\" Name=\"" + glbfunctions.encodexml(str_activityname) 
				+ "\">"
			+ "</Activity>";
		}

		/**********************************************
		 * adding an activity to the process
		 * ********************************************/
		public defactivity addactivity(string str_activityid, string str_activityname)
		{
			// Returns null when no process is held, and also for any id other than "1" or "2" when
			// process_type is not 1, so ordinary activities can only be added to template
			// processes. The element is appended under the Activities child; when there is no such
			// child nothing is appended and null comes back.
			defactivity obj_ret = null;
			XmlNode obj_node = null;
			string str_append="";

			try
			{
				if(this.ifexists == true)
				{
					if((str_activityid != "1" && str_activityid != "2"))
					{
						if(this.process_type != 1)
						{
							return obj_ret;
						}
					}
					str_append = activity_xml(str_activityid, str_activityname);
					xmlutil.getnode(null, obj_processnode, "Activities", out obj_node);
					if(obj_node != null)
					{
						// The cast of null selects the XmlNamespaceManager overload of
						// xmlutil.appendnode.
						xmlutil.appendnode((XmlNamespaceManager)null, obj_node, str_append, "", false);

						obj_ret = new defactivity();
						obj_ret.db = this.db;
						obj_ret.loggedinuser = this.loggedinuser;
						obj_ret.definitionid = this.definitionid;
						obj_ret.functions = this.functions;

						obj_ret.processid = this.processid;
						// The wrapper is given the Activities container node before load is called
						// with the new id.
						obj_ret.xmlactivity = obj_node;

						obj_ret.load(str_activityid);
					
					}
					obj_node = null;
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.addactivity", "");
			}
			return obj_ret;
		}

		/************************************************
		 * fetching all the activities
		 * *********************************************/
		public defactivitylist getactivities()
		{
			// Null when no process is held; otherwise a list primed with the shared helper and the
			// ids, which fills itself in its own getactivities call.
			defactivitylist obj_activitylist = null;

			try
			{
				if(ifexists == true)
				{
					obj_activitylist = new defactivitylist();
					obj_activitylist.db = obj_db;
					obj_activitylist.loggedinuser = obj_user;
					obj_activitylist.functions = obj_function;
					obj_activitylist.definitionid = definitionid;
					obj_activitylist.processid = processid;
					obj_activitylist.getactivities();
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getactivities", "");
			}
			return obj_activitylist;
		}

		/*********************************************
		 * gets an activity using the activity id
		 * ********************************************/
		public defactivity getactivity(string str_activityid)
		{
			// The wrapper is returned even when no activity has this id; callers such as
			// deleteactivity test its ifexists. Without a process the result is null.
			defactivity obj_ret = null;

			try
			{
				if(ifexists == true)
				{
					obj_ret = new defactivity();
					obj_ret.db = obj_db;
					obj_ret.loggedinuser = obj_user;

					obj_ret.functions = obj_function;
					obj_ret.definitionid = definitionid;
					obj_ret.processid = processid;

					obj_ret.load(str_activityid);
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getactivity", "");
			}
			return obj_ret;
		}

		/***********************************************
		 * deletes an activity from a process
		 * *********************************************/
		public int deleteactivity(string str_activityid)
		{
			// Returns -1 without acting when no process is held, when process_type is not 1, or
			// when the id is "1" or "2", the fixed Start and End activities. Otherwise the result
			// is what defactivity.delete returns, or -1 when no activity has that id.
			defactivity obj_act = null;
			int int_ret = -1;

			try
			{
				if(ifexists == true)
				{
					if(this.process_type != 1)
					{
						return int_ret;
					}

					if(str_activityid=="1" || str_activityid=="2")
					{
						return int_ret;
					}

					obj_act = getactivity(str_activityid);
					if(obj_act.ifexists == true)
					{
						int_ret = obj_act.delete();						
					}
				}
				obj_act = new defactivity();
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.deleteactivity", "");
			}
			return int_ret;
		}
		#endregion

		#region "Transition"
		/// <summary>
		/// Id, From and To are written without encoding, so they must already be valid attribute
		/// text; only the name and the description pass through encodexml, and the description
		/// becomes a child element. On an exception the error is logged and an empty string is
		/// returned.
		/// </summary>
		string transition_xml(string str_transitionid, string str_fromactivityid, string str_toactivityid, string str_transitionname, string str_transitiondesc)
		{
			StringBuilder obj_varxml = null;
			string str_ret="";

			try
			{
				obj_varxml = new StringBuilder();
				obj_varxml.Append("<Transition Id=\"" + str_transitionid + "\" From=\"" + str_fromactivityid + "\" To=\"" + str_toactivityid + "\" Name=\"" + glbfunctions.encodexml(str_transitionname) +"\">");
				obj_varxml.Append("<Description>" + glbfunctions.encodexml(str_transitiondesc) + "</Description>");
				obj_varxml.Append("</Transition>");
				
				str_ret = obj_varxml.ToString();
				obj_varxml = null;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.transition_xml", "");
			}
			return str_ret;
		}

		/******************************************
		 * adding a transition between process
		 **************************************/
		public int addtransition(string str_transitionid, string str_fromactivityid, string str_toactivityid, string str_transitionname, string str_transitiondesc, out deftransition obj_transition)
		{
			// Return codes: -1 when the From activity does not exist, 901403 when the source is
			// the End activity "2", 901406 when source and target are the same id, and 0 in every
			// other case, including a successful append, an empty id or no process. So success is
			// shown by obj_transition being non-null, which happens only when the helper reports
			// the appended node.
			int int_ret = 0;
			obj_transition = null;
			XmlNode obj_xmlnode = null;
			XmlNodeList obj_xmlnodelist = null;
			defactivity obj_activity = null;
			string str_xml = "";

			try
			{
				if(ifexists == true)
				{
					// Trimming runs before the emptiness test, so an id of spaces only counts as
					// empty and the trimmed ids are what get stored. A null id raises at Trim; the
					// catch logs it and 0 is returned.
					str_fromactivityid = str_fromactivityid.Trim();
					str_toactivityid = str_toactivityid.Trim();
					str_transitionname = str_transitionname.Trim();

					if(str_fromactivityid != "" && str_fromactivityid != null && str_toactivityid != "" && str_toactivityid != null)
					{
						// Activity "2" is the End activity created by createstartactivity, so it
						// may not be a transition source. This test runs before the same-id test,
						// so from "2" to "2" returns 901403.
						if(str_fromactivityid == "2")
						{
							return 901403;
						}

						if(str_fromactivityid == str_toactivityid)
						{
							return 901406;
						}
						obj_activity = new defactivity();
						obj_activity.db = obj_db;
						obj_activity.loggedinuser = obj_user;
						obj_activity.functions = functions;
						obj_activity.definitionid = definitionid;
						obj_activity.processid = processid;

						// One wrapper serves both ends: it is loaded with the From id and tested,
						// then loaded again with the To id.
						obj_activity.load(str_fromactivityid);
						if(obj_activity.ifexists == true)
						{
							obj_activity.load(str_toactivityid);
						}
						else
						{
							// The finally block disposes the wrapper on this early return.
							return -1;
						}
						obj_activity.Dispose();
						obj_activity = null;

						obj_function.getxmlnodelist(ref obj_processnode, "Transitions", out obj_xmlnodelist);
						if(obj_xmlnodelist != null)
						{
							// Only the first Transitions element of the process receives the new
							// transition.
							XmlNode obj_varnode = obj_xmlnodelist.Item(0) as XmlNode;

							str_xml = transition_xml(str_transitionid, str_fromactivityid, str_toactivityid, str_transitionname, str_transitiondesc);

							obj_function.appendnode(ref obj_varnode, str_xml, "", false, out obj_xmlnode);

							if(obj_xmlnode != null)
							{
								obj_transition = new deftransition();
								obj_transition.db = obj_db;
								obj_transition.loggedinuser = obj_user;
								obj_transition.definitionid = definitionid;
								obj_transition.functions = functions;
								obj_transition.processid = processid;
								obj_transition.xmltransition = obj_xmlnode;
							}
						}
						obj_xmlnode = null;
						obj_xmlnodelist = null;
					}
					else
					{
						return int_ret;
					}
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.addtransition", "");
			}
			finally
			{
				// Covers the early returns and exceptions; on the normal path the wrapper was
				// already disposed and set to null above.
				if(obj_activity!=null)
				{
					obj_activity.Dispose();
				}
				obj_activity = null;
			}
			return int_ret;
		}

		/**********************************************
		 * getting all transitions
		 * *******************************************/
		public deftransitionlist gettransitions()
		{
			// No ifexists test here, unlike getactivities, so without a process the list is built
			// with an empty process id.
			deftransitionlist obj_transitionlist = null;

			try
			{
				obj_transitionlist = new deftransitionlist();
				obj_transitionlist.db = obj_db;
				obj_transitionlist.loggedinuser = obj_user;
				obj_transitionlist.functions = obj_function;
				obj_transitionlist.definitionid = definitionid;
				obj_transitionlist.processid = processid;
				obj_transitionlist.gettransitions();
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.gettransitions", "");
			}
			return obj_transitionlist;
		}

		/***********************************************
		 * getting a transition
		 * ******************************************/
		public deftransition gettransition(string str_transitionid)
		{
			// Returns a wrapper whether or not the id matched; the caller tests its ifexists, as
			// deletetransition does.
			deftransition obj_transition = null;
			
			try
			{
				obj_transition = new deftransition();
				obj_transition.db = obj_db;
				obj_transition.loggedinuser = obj_user;
				obj_transition.definitionid = definitionid;
				obj_transition.functions = functions;
				obj_transition.processid = processid;
				obj_transition.load(str_transitionid);
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.gettransition", "");
			}
			return obj_transition;
		}

		/********************************************
		 * deleting a transition
		 * *****************************************/
		public void deletetransition(string str_transitionid)
		{
			// Deletes only when the transition exists and disposes the wrapper in both cases;
			// nothing reports whether a transition was removed.
			deftransition obj_transition = null;
			
			try
			{
				obj_transition = gettransition(str_transitionid);
				if(obj_transition.ifexists==true)
				{
					obj_transition.delete();
				}
				obj_transition.Dispose();
				obj_transition = null;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.deletetransition", "");
			}
		}
		#endregion

		#region "Dynamic process"
		/***************************************************
		 * Adding a transition for a dynamic process
		 * ************************************************/
		public void dynamic_addtransition(string str_transitionid, string str_transitionname, string str_transitiondesc, int int_transitiontype, out deftransition obj_transition)
		{
			// Acts only when process_type equals processtype.MSProject. It appends a transition
			// with empty From and To attributes, so it is not tied to any activity here, and sets
			// transition_type from the argument on the wrapper. In every other case obj_transition
			// stays null.
			obj_transition = null;
			XmlNodeList obj_xmlnodelist = null;
			XmlNode obj_xmlnode = null;
			string str_xml="";

			try
			{
				if(ifexists == true)
				{
					if(process_type == (int)processtype.MSProject)
					{
						str_transitionname = str_transitionname.Trim();
						obj_function.getxmlnodelist(ref obj_processnode, "Transitions", out obj_xmlnodelist);
						if(obj_xmlnodelist != null)
						{
							XmlNode obj_varnode = obj_xmlnodelist.Item(0) as XmlNode;

							str_xml = transition_xml(str_transitionid, "", "", str_transitionname, str_transitiondesc);

							obj_function.appendnode(ref obj_varnode, str_xml, "", false, out obj_xmlnode);
							if(obj_xmlnode != null)
							{
								obj_transition = new deftransition();
								obj_transition.db = obj_db;
								obj_transition.loggedinuser = obj_user;
								obj_transition.definitionid = definitionid;
								obj_transition.functions = functions;
								obj_transition.processid = processid;
								obj_transition.xmltransition = obj_xmlnode;
								obj_transition.transition_type = int_transitiontype;
							}
						}
					}
					obj_xmlnode = null;
					obj_xmlnodelist = null;
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.dynamic_addtransition", "");
			}
		}
		#endregion

		#region Participant
		public defparticipantlist getparticipants()
		{
			// Builds the list without checking for a process and fills it through
			// getprocessparticipants.
			defparticipantlist obj_participantlist = null;
			try
			{
				obj_participantlist = new defparticipantlist();
				obj_participantlist.db = obj_db;
				obj_participantlist.loggedinuser = obj_user;
				obj_participantlist.definitionid = definitionid;
				obj_participantlist.functions = functions;
				obj_participantlist.processid = processid;
				obj_participantlist.getprocessparticipants();
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getparticipants", "");
			}
			return obj_participantlist;
		}

		public string getparticipant_byname(string str_participantname, int int_participanttype, string str_participantlocation, string str_participantdept, string str_modulexml)
		{
			// Looks a participant up by name together with type, location, department and module
			// XML, returning its participantid, or an empty string when none matches or an error
			// is logged. The participant and the list are disposed before returning, so only the
			// id leaves this method.
			string str_ret = "";
			defparticipant obj_part=null;
			try
			{
				defparticipantlist obj_list = new defparticipantlist();
				obj_list.db = obj_db;
				obj_list.loggedinuser = obj_user;
				obj_list.definitionid = definitionid;
				obj_list.processid = processid;
				obj_list.functions = functions;

				obj_part = obj_list.getparticipant_byname(str_participantname, int_participanttype, str_participantlocation, str_participantdept, str_modulexml);
				if(obj_part != null)
				{
					if(obj_part.ifexists == true)
					{
						str_ret = obj_part.participantid;
					}
					obj_part.Dispose();
				}
				obj_part = null;
				obj_list.Dispose();
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getparticipant_byname", "");
			}
			return str_ret;
		}

		public defparticipant getparticipant(string str_participantid)
		{
			// Returns the wrapper after loadparticipant; no ifexists test is made here.
			defparticipant obj_participant = null;
			try
			{
				obj_participant = new defparticipant();
				obj_participant.db = obj_db;
				obj_participant.loggedinuser = obj_user;

				obj_participant.definitionid = definitionid;
				obj_participant.functions = functions;
				obj_participant.processid = processid;
				obj_participant.loadparticipant(str_participantid);
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getparticipant", "");
			}
			return obj_participant;
		}

		public defparticipant addparticipant(string str_participantname, string str_participantid, int int_participanttype, string str_participantdescription, string str_participantlocation, string str_participantdepartment, string str_modulexml)
		{
			// When getparticipant_byname finds a match on name, type, location, department and
			// module XML, that participant is returned and the given id is not used. Otherwise a
			// Participant with an empty ParticipantType and the encoded description is appended
			// under Participants, and type, location, department and role parameters are then set
			// through the wrapper. Null comes back when there is no Participants element or
			// nothing was appended.
			XmlNode obj_xmlnode = null;
			XmlNode obj_newnode = null;
			defparticipant obj_participant = null;
			string str_xml = "";
			string str_partid = "";

			try
			{
				str_partid = getparticipant_byname(str_participantname, int_participanttype, str_participantlocation, str_participantdepartment, str_modulexml);
				if(str_partid == "" || str_partid == null)
				{
					obj_function.getxmlnode(ref obj_processnode, "Participants", out obj_newnode);
					if(obj_newnode != null)
					{
						// The name is encoded; the id goes in as given, so it must already be
						// valid attribute text.
						str_xml = "<Participant Name=\"" + glbfunctions.encodexml(str_participantname) + "\" Id=\"" + str_participantid + "\">";
						str_xml = str_xml + "<ParticipantType Type=\"\" />";
						str_xml = str_xml + "<Description>" + glbfunctions.encodexml(str_participantdescription) + "</Description>";
						str_xml = str_xml + "</Participant>";
					
						obj_function.addelement(ref obj_newnode, str_xml, out obj_xmlnode);
						if(obj_xmlnode != null)
						{
							obj_participant = new defparticipant();
							obj_participant.definitionid = definitionid;
							obj_participant.processid = processid;
							obj_participant.functions = obj_function;
							obj_participant.xmlparticipant = obj_xmlnode;
							obj_participant.participant_type = int_participanttype;
							obj_participant.location = str_participantlocation;
							obj_participant.department = str_participantdepartment;
							obj_participant.role_parameters = str_modulexml;
						}
					}
					obj_newnode = null;
				}
				else
				{
					obj_participant = this.getparticipant(str_partid);
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.addparticipant", "");
			}
			return obj_participant;
		}
		#endregion

		#region "DataFields"
		public defdatafieldlist getdatafields()
		{
			// loadbyprocess runs before getparameters on the same list; no process check is made
			// here.
			defdatafieldlist obj_datafieldlist=null;
			try
			{
				obj_datafieldlist = new defdatafieldlist();
				obj_datafieldlist.db = obj_db;
				obj_datafieldlist.loggedinuser = obj_user;
				obj_datafieldlist.functions = obj_function;
				obj_datafieldlist.definitionid = definitionid;
				obj_datafieldlist.processid = processid;
				obj_datafieldlist.loadbyprocess();
				obj_datafieldlist.getparameters();
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getdatafields", "");
			}
			return obj_datafieldlist;
		}

		int getdataparamindex()
		{
			// Returns the highest Index attribute among the DataField elements, or 0 when there
			// are none. A value that does not parse leaves int_sum at 0 and so never raises the
			// maximum. Example: indexes 1, 4 and 2 give 4, so adddatafield numbers the next field
			// 5.
			int int_val = 0;
			int int_sum = 0;
			try
			{
				// SelectNodes runs directly on the process node, so with no node held the call
				// raises and the catch logs it, returning 0.
				foreach(XmlNode obj_tempnode in obj_processnode.SelectNodes("DataFields/DataField/@Index"))
				{
					int.TryParse(obj_tempnode.Value, out int_sum);
					if(int_val < int_sum)
					{
						int_val = int_sum;
					}
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getdataparamindex", "");
			}
			return int_val;
		}

		public int adddatafield(string str_parametername, int int_type, string str_modulename, bool bool_ismultiple)
		{
			// Returns -1 when there is no DataFields element, when a DataField with this Id exists
			// already, or when nothing was appended; 0 once the field is added and set up. The new
			// element starts with empty Mode and BasicType Type attributes, and datatype, module
			// and ismultiple are then set through a defdatafield wrapper that is disposed
			// afterwards, leaving only its XML.
			int int_ret = -1;
			XmlNode obj_processdatafields = null;
			XmlNode obj_varnode=null;
			StringBuilder obj_append=null;
			string str_append="";
			int int_parmindex = 0;

			try
			{
				obj_function.getxmlnode(ref obj_processnode, "DataFields", out obj_processdatafields);
				if(obj_processdatafields != null)
				{
					// Duplicates are found by comparing the Id attribute values with the raw
					// parameter name.
					if(obj_function.attributeexist_byvalue(ref obj_processdatafields, "DataField/@Id", str_parametername) == false)
					{						
						int_parmindex = getdataparamindex() + 1;

						obj_append = new StringBuilder();
						obj_append.Append("<DataField Id=\"" + glbfunctions.encodexml(str_parametername) + "\" Index=\"" + int_parmindex + "\" Mode=\"" + "\">");

						obj_append.Append("<DataType><BasicType Type=\"\" /></DataType>");
						obj_append.Append("</DataField>");
						
						str_append = obj_append.ToString();
						obj_append = null;

						obj_function.addelement(ref obj_processdatafields, str_append, out obj_varnode);	
						if(obj_varnode != null)
						{
							defdatafield obj_datafield = new defdatafield();
							obj_datafield.db = obj_db;
							obj_datafield.loggedinuser = obj_user;
							obj_datafield.definitionid = definitionid;
							obj_datafield.functions = obj_function;
							obj_datafield.xmlparameter = obj_varnode;

							obj_datafield.datatype = int_type;
							obj_datafield.set_module(str_modulename);
							obj_datafield.ismultiple = bool_ismultiple;
							obj_datafield.Dispose();
							int_ret = 0;
						}
					}
				}
				
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.adddatafield", "");
			}
			return int_ret;
		}
		#endregion

		#region "Parameters"
		public void getparameters(out defparameterlist obj_parameterlist)
		{
			// The out list stays null unless a process is held; initialise_parameters runs before
			// getparameter on it.
			obj_parameterlist = null;
			try
			{
				if(ifexists == true)
				{
					obj_parameterlist = new defparameterlist();
					obj_parameterlist.db = obj_db;
					obj_parameterlist.loggedinuser = obj_user;
					obj_parameterlist.definitionid = definitionid;
					obj_parameterlist.processid = processid;
					obj_parameterlist.functions = obj_function;
					obj_parameterlist.initialise_parameters();
					obj_parameterlist.getparameter();
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getparameters", "");
			}
		}

		public void getformparameters(string str_formid, out defparameterlist obj_parameterlist)
		{
			// Prepares the list the same way as getparameters, but fills it only with the
			// parameters of the given form id.
			obj_parameterlist = null;
			try
			{
				if(ifexists == true)
				{
					obj_parameterlist = new defparameterlist();
					obj_parameterlist.db = obj_db;
					obj_parameterlist.loggedinuser = obj_user;
					obj_parameterlist.definitionid = definitionid;
					obj_parameterlist.processid = processid;
					obj_parameterlist.functions = obj_function;
					obj_parameterlist.initialise_parameters();

					obj_parameterlist.getformparameters(str_formid);
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getparameters", "");
			}
		}

		int getparamindex()
		{
			// Parses the Index of each FormalParameter into int_val in document order, so the
			// value returned is the one parsed from the last of them; 0 when there are none or
			// that last one does not parse.
			int int_val = 0;
			try
			{
				foreach(XmlNode obj_tempnode in obj_processnode.SelectNodes("FormalParameters/FormalParameter/@Index"))
				{
					int.TryParse(obj_tempnode.InnerText, out int_val);
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getparamindex", "");
			}
			return int_val;
		}

		public void addparameter(string str_parametername, int int_mode, int int_type, string str_modulename, bool ismultiple, string str_formid, bool isform)
		{
			// Adds a FormalParameter only when none with the same Id exists. Its Index is one more
			// than getparamindex gives; it starts with empty Mode and BasicType Type, and mode,
			// datatype, form link and ismultiple are then set through a defparameter wrapper.
			// Nothing is returned, so a caller cannot tell an added parameter from a skipped one.
			string str_append="";
			XmlNode obj_processparameters = null;
			XmlNode obj_varnode=null;
			defparameter obj_parameter=null;
			int int_parmindex = 0;

			try
			{
				if(ifexists == true)
				{
					obj_function.getelement(ref obj_processnode, "FormalParameters", out obj_processparameters);
					if(obj_processparameters != null)
					{
						if(obj_function.attributeexist_byvalue(ref obj_processparameters,"FormalParameter/@Id", str_parametername) == false)
						{
							int_parmindex = getparamindex() + 1;
							
							str_append = "<FormalParameter Id=\"" + glbfunctions.encodexml(str_parametername) + "\" Index=\"" + int_parmindex + "\" Mode=\"" + "\">";
							str_append = str_append + "<DataType><BasicType Type=\"\"/></DataType>";
							str_append = str_append + "</FormalParameter>";
							
							obj_function.addelement(ref obj_processparameters, str_append, out obj_varnode);
							if(obj_varnode != null)
							{
								obj_parameter = new defparameter();
								obj_parameter.db = obj_db;
								obj_parameter.loggedinuser = obj_user;

								obj_parameter.functions = obj_function;
								obj_parameter.processid = processid;
								obj_parameter.definitionid = definitionid;
								obj_parameter.xmlparameter = obj_varnode;
								obj_parameter.mode = int_mode;
								obj_parameter.datatype = int_type;
								obj_parameter.set_form(str_modulename, str_formid, isform);
								obj_parameter.ismultiple = ismultiple;
							}
							obj_parameter.Dispose();
							obj_parameter = null;
							obj_varnode = null;
						}
					}
					obj_processparameters = null;
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.load", "");
			}
		}

		public defparameter getparameter(int int_parameterindex)
		{
			// Looks the parameter up by its numeric Index rather than by its Id.
			defparameter obj_param=null;
			try
			{
				if(ifexists == true)
				{
					obj_param = new defparameter();
					obj_param.functions = obj_function;
					obj_param.definitionid = definitionid;
					obj_param.processid = processid;
					obj_param.loadby_index(int_parameterindex);
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getparameter", "");
			}
			return obj_param;
		}

		public int deleteparameter(int int_parameterindex)
		{
			// Returns 0 only when a parameter at this index existed and delete was called on it,
			// otherwise -1; the value delete might give is not used.
			int int_ret = -1;
			defparameter obj_parameter=null;

			try
			{
				if(ifexists == true)
				{
					obj_parameter = getparameter(int_parameterindex);
					if(obj_parameter != null)
					{
						if(obj_parameter.ifexists == true)
						{
							obj_parameter.delete();
							int_ret = 0;
						}
					}
					obj_parameter.Dispose();
					obj_parameter = null;
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.deleteparameter", "");
			}
			return int_ret;
		}

		#endregion

		#region "Applications"
		public void addapplication(string str_appname, string str_appid, string str_appdesc, string str_externallocation, string str_webserviceid, string str_inputparameters, string str_outputparameters, string str_externalnamespace, string str_externalxref)
		{
			// Appends an Application with encoded name, description and web service id under the
			// Applications element; the id goes in unencoded. The external reference and the input
			// and output parameter strings are not written here but handed to the new
			// defapplication wrapper. Nothing is returned.
			XmlNode obj_applications=null;
			XmlNode obj_newnode=null;
			string str_append="";
			defapplication obj_application=null;
			try
			{
				if(this.ifexists == true)
				{
					obj_function.getelement(ref obj_processnode, "Applications", out obj_applications);
					if(obj_applications != null)
					{
						// An application is skipped when one with the same Name already exists.
						if(obj_function.attributeexist_byvalue(ref obj_applications, "Application/@Name", str_appname) == false)
						{
							str_append = "<Application Id=\"" + str_appid + "\" Name=\"" + glbfunctions.encodexml(str_appname) + "\">";
							str_append = str_append + "<Description>" + glbfunctions.encodexml(str_appdesc) + "</Description>";

							str_append = str_append + "<WebserviceID>" + glbfunctions.encodexml(str_webserviceid) + "</WebserviceID>";
							str_append = str_append + "</Application>";
							obj_function.addelement(ref obj_applications, str_append, out obj_newnode);
							if(obj_newnode != null)
							{
								obj_application = new defapplication();
								obj_application.db = obj_db;
								obj_application.loggedinuser = obj_user;

								obj_application.functions = obj_function;
								obj_application.definitionid = definitionid;
								obj_application.processid = processid;
								obj_application.xmlapplication = obj_newnode;
								obj_application.update_reference(str_externallocation, str_externalnamespace, str_externalxref);
								obj_application.addparameters(str_inputparameters, str_outputparameters);
							}
						}
					}
					obj_newnode = null;
					obj_applications = null;
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.addapplication", "");
			}
		}

		public void getapplications(out defapplicationlist obj_defapplicationlist)
		{
			// The out list stays null unless a process is held.
			obj_defapplicationlist = null;
			try
			{
				if(ifexists == true)
				{
					obj_defapplicationlist = new defapplicationlist();
					obj_defapplicationlist.db = obj_db;
					obj_defapplicationlist.loggedinuser = obj_user;
					obj_defapplicationlist.definitionid = definitionid;
					obj_defapplicationlist.functions = obj_function;
					obj_defapplicationlist.processid = processid;
					obj_defapplicationlist.getapplications();
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getapplications", "");
			}
		}

		public defapplication getapplication(string str_appid)
		{
			// Gives the wrapper the process node itself before loadapplication. Returns null when
			// no process is held; otherwise the wrapper, whether or not the id matched.
			defapplication obj_application=null;
			try
			{
				if(ifexists == true)
				{
					obj_application = new defapplication();
					obj_application.db = obj_db;
					obj_application.loggedinuser = obj_user;

					obj_application.functions = obj_function;
					obj_application.definitionid = definitionid;
					obj_application.processid = processid;
					obj_application.xmlapplication = obj_processnode;
					
					obj_application.loadapplication(str_appid);
				}
				else{return null;}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getapplication", "");
			}
			return obj_application;
		}

		public void deleteapplication(string str_applicationid)
		{
			// Deletes only when getapplication yields an application whose ifexists is true.
			defapplication obj_application = null;
			try
			{
				if(ifexists == true)
				{
					obj_application = getapplication(str_applicationid);
					if(obj_application.ifexists == true)
					{
						obj_application.delete();
					}
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.deleteapplication", "");
			}
		}
		#endregion

		#region "Exceptions"
		void addextendedattribute(string str_name, out XmlNode obj_xmlextexception)
		{
			// Makes sure the process has an ExtendedAttributes element and within it an
			// ExtendedAttribute whose Name is str_name, passing that inner node back, or null if
			// the outer element could not be obtained. The name goes unescaped into an XPath
			// predicate and into markup; each call in this class passes a fixed literal such as
			// "Type", "Exceptions" or "Forms". Unlike the public operations, this has no try/catch
			// of its own.
			XmlNode obj_exceptionnode = null;
			obj_xmlextexception=null;

			obj_function.addelement_ifnotexists(ref obj_processnode, "ExtendedAttributes", "<ExtendedAttributes></ExtendedAttributes>", out obj_exceptionnode);
			if(obj_exceptionnode != null)
			{
				obj_function.addelement_ifnotexists(ref obj_exceptionnode,"ExtendedAttribute[@Name='" + str_name + "']","<ExtendedAttribute Name=\"" + str_name + "\"></ExtendedAttribute>", out obj_xmlextexception);
			}
			obj_exceptionnode = null;
		}

		string exception_xml(string str_exceptionname, string str_exceptionid, string str_exceptiondescription)
		{
			// Builds an Exception element with encoded name and description, an unencoded id, and
			// empty Escalate/Performer and Mailid elements that are filled later through
			// defexception.
			string str_append = "";
			try
			{
				str_append = "<Exception Name=\"" + glbfunctions.encodexml(str_exceptionname) + "\" Id=\"" + str_exceptionid + "\">";
				
				str_append = str_append + "<Description>" + glbfunctions.encodexml(str_exceptiondescription) + "</Description>";

				str_append = str_append + "<Escalate><Performer></Performer></Escalate>";
				str_append = str_append + "<Mailid></Mailid>";
				
				str_append = str_append + "</Exception>";
				
				return str_append;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.exception_xml", "");
			}
			return str_append;
		}

		public defexception addexception(string str_exceptionname, string str_exceptionid, string str_exceptiondescription)
		{
			// Appends under the Exceptions extended attribute and returns null when no process is
			// held or nothing was appended. The wrapper receives both the process node as its
			// parent and the new Exception element.
			XmlNode obj_exceptionnode = null;
			XmlNode obj_newnode = null;
			defexception obj_exception = null;			
			string str_append = "";
			
			try
			{
				if(ifexists == true)
				{
					str_append = exception_xml(str_exceptionname, str_exceptionid, str_exceptiondescription);

					addextendedattribute("Exceptions", out obj_exceptionnode);
					if(obj_exceptionnode != null)
					{
						obj_function.appendnode(ref obj_exceptionnode, str_append, "", false, out obj_newnode);
					}
					if(obj_newnode != null)
					{
						obj_exception = new defexception();
						obj_exception.db = obj_db;
						obj_exception.loggedinuser = obj_user;
						obj_exception.definitionid = definitionid;
						obj_exception.processid = processid;
						obj_exception.functions = obj_function;
						obj_exception.xmlparent = obj_processnode;
						obj_exception.xmlexception = obj_newnode;
					}
					obj_newnode = null;
					obj_exceptionnode = null;
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.addexception", "");
			}
			return obj_exception;
		}
		#endregion

		#region "Mail Activity"
		string mail_xml(string str_mailid, string str_mailname, string str_mailto, string str_mailcc, string str_mailsubject, string str_mailbody, string str_attachmentxml)
		{
			// To and Cc are inserted without encoding, so they must already be valid element
			// content; subject, body and attachment XML are encoded, so the attachment sits in its
			// element as escaped text rather than as child elements.
			string str_append = "";
			
			try
			{
				str_append = "<Email Id=\"" + str_mailid + "\" Name=\"" + glbfunctions.encodexml(str_mailname) + "\">";
				
				str_append = str_append + "<To>" + str_mailto + "</To>";
				str_append = str_append + "<Cc>" + str_mailcc + "</Cc>";

				str_append = str_append + "<Subject>" + glbfunctions.encodexml(str_mailsubject) + "</Subject>";

				str_append = str_append + "<Body>" + glbfunctions.encodexml(str_mailbody) + "</Body>";
				str_append = str_append + "<Attachment>" + glbfunctions.encodexml(str_attachmentxml) + "</Attachment>";
				str_append = str_append + "</Email>";
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.mail_xml", "");
			}
			return str_append;
		}

		public defmail addmail(string str_mailname, string str_mailid, string str_mailto, string str_mailcc, string str_mailsubject, string str_mailbody, string str_attachmentxml)
		{
			// Appends the Email element under the Mails extended attribute. The wrapper is created
			// whenever that container exists, and its xmlmail is the container node; the appended
			// Email element is held only in obj_newnode.
			XmlNode obj_exceptionnode = null;
			XmlNode obj_newnode = null;
			defmail obj_mail = null;			
			string str_append = "";
			
			try
			{
				if(ifexists == true)
				{
					str_append = mail_xml(str_mailid, str_mailname, str_mailto, str_mailcc, str_mailsubject, str_mailbody, str_attachmentxml);

					
					addextendedattribute("Mails", out obj_exceptionnode);
					if(obj_exceptionnode != null)
					{
						obj_function.appendnode(ref obj_exceptionnode, str_append, "", false, out obj_newnode);
				
						obj_mail = new defmail();
						obj_mail.db = obj_db;
						obj_mail.loggedinuser = obj_user;
						obj_mail.definitionid = definitionid;
						obj_mail.processid = processid;
						obj_mail.functions = obj_function;
						obj_mail.xmlmail = obj_exceptionnode;
					}
					obj_newnode = null;
					obj_exceptionnode = null;
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.addmail", "");
			}
			return obj_mail;
		}
		#endregion

		#region "Get Process Exceptions"
		public defexception getexception(string str_exceptionid)
		{
			// The wrapper gets the process node as parent before loadexception; it is returned
			// whether or not the id matched.
			defexception obj_defexception=null;
			try
			{
				if(ifexists == true)
				{
					obj_defexception = new defexception();
					obj_defexception.db = obj_db;
					obj_defexception.loggedinuser = obj_user;

					obj_defexception.definitionid = definitionid;
					obj_defexception.processid = processid;
					obj_defexception.functions = obj_function;
					obj_defexception.xmlparent = obj_processnode;
					obj_defexception.loadexception(str_exceptionid);
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getexception", "");
			}
			return obj_defexception;
		}

		public void deleteexception(string str_exceptionid)
		{
			// Deletes only when the exception exists, and disposes the wrapper in both cases.
			defexception obj_defexception=null;
			try
			{
				if(ifexists == true)
				{
					obj_defexception = getexception(str_exceptionid);
					if(obj_defexception.ifexists == true)
					{
						obj_defexception.delete();
					}
					obj_defexception.Dispose();
					obj_defexception = null;
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.deleteexception", "");
			}
		}

		public defexceptionlist getexceptions()
		{
			// activityid is set to an empty string for this process-level list.
			defexceptionlist obj_defexceptionlist=null;
			try
			{
				if(ifexists == true)
				{
					obj_defexceptionlist = new defexceptionlist();
					obj_defexceptionlist.db = obj_db;
					obj_defexceptionlist.loggedinuser = obj_user;
					obj_defexceptionlist.functions = obj_function;
					obj_defexceptionlist.definitionid = definitionid;
					obj_defexceptionlist.processid = processid;
					obj_defexceptionlist.activityid="";
					obj_defexceptionlist.getexceptions();
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getexceptions", "");
			}
			return obj_defexceptionlist;
		}
		#endregion

		#region "Get Process Mail"
		public defmaillist getmails()
		{
			// The list stays null unless a process is held, and fills itself through load_mails.
			defmaillist obj_defmaillist=null;
			try
			{
				if(ifexists == true)
				{
					obj_defmaillist = new defmaillist();
					obj_defmaillist.db = obj_db;
					obj_defmaillist.loggedinuser = obj_user;
					obj_defmaillist.functions = obj_function;
					obj_defmaillist.definitionid = definitionid;
					obj_defmaillist.processid = processid;
					obj_defmaillist.load_mails();
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getmails", "");
			}
			return obj_defmaillist;
		}

		public defmail getmail(string str_mailid)
		{
			// No process check is made; the wrapper is returned after loadmail.
			defmail obj_mail = null;
			try
			{
				obj_mail = new defmail();
				obj_mail.db = obj_db;
				obj_mail.loggedinuser = obj_user;

				obj_mail.definitionid = definitionid;
				obj_mail.functions = obj_function;
				obj_mail.processid = processid;
				obj_mail.loadmail(str_mailid);
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getmail", "");
			}
			return obj_mail;
		}
		#endregion

		#region "Preview Form"
		public void addpreviewform(string str_formname, string str_formid)
		{
		}
		int addformparameter(string str_formname, string str_formid)
		{
			// Turns each row of the form's field table into a FormalParameter: column 0 is the
			// name, column 1 the type number and column 2 a multiple flag, where any non-empty
			// text counts as true. Only the first table is read. Example: a row ("Amount", "3",
			// "") becomes addparameter("Amount", 1, 3, form name, false, form id, true); an
			// existing Id is skipped by addparameter. The result is the helper's getformparameters
			// code, not the outcome of the adds.
			DataSet obj_dataset = null;
			bool bool_multiple = false;
			string str_name="";
			string str_multiple="";
			string str_formtype="";
			int int_type=0;
			int int_ret = -1;

			try
			{
				int_ret = obj_function.getformparameters(str_formid, out obj_dataset);
				if(obj_dataset != null)
				{
					for(int int_index=0;int_index < obj_dataset.Tables[0].Rows.Count;int_index++)
					{
						str_name=obj_dataset.Tables[0].Rows[int_index][0].ToString();
						str_formtype=obj_dataset.Tables[0].Rows[int_index][1].ToString();
						str_multiple=obj_dataset.Tables[0].Rows[int_index][2].ToString();
						if((str_multiple != "") && (str_multiple != null))
						{
							bool_multiple = true;
						}
						else
						{
							bool_multiple = false;
						}
						// A type that does not parse becomes 0.
						int.TryParse(str_formtype, out int_type);
						addparameter(str_name, 1, int_type, str_formname, bool_multiple, str_formid, true);
					}
					obj_dataset.Clear();
					obj_dataset.Dispose();
				}
				obj_dataset = null;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.addformparameter", "");
			}
			return int_ret;
		}

		public defform addform(string str_formname, string str_formid)
		{
			// Adds a self-closing Form element under the Forms extended attribute through
			// addelement_ifnotexists, selected by Id, then registers the form's fields as process
			// parameters through addformparameter. The name is encoded; the id goes unescaped into
			// both the XPath and the markup. Null when no process is held or no node was obtained.
			defform obj_form=null;
			XmlNode obj_formsnode=null;
			XmlNode obj_newnode=null;
			string str_append = "";

			try
			{
				if(ifexists == true)
				{
					addextendedattribute("Forms", out obj_formsnode);
					if(obj_formsnode != null)
					{
						str_append = "<Form Name=\"" + glbfunctions.encodexml(str_formname) + "\" Id=\"" + str_formid + "\" />";
						obj_function.addelement_ifnotexists(ref obj_formsnode,"Form[@Id='" + str_formid + "']", str_append ,out obj_newnode);
					}
					if(obj_newnode != null)
					{
						obj_form = new defform();
						obj_form.db = obj_db;
						obj_form.loggedinuser = obj_user;
						obj_form.definitionid = definitionid;
						obj_form.processid = processid;
						obj_form.activityid = "";
						obj_form.functions = obj_function;
						obj_form.xmlparentform = obj_processnode;
						obj_form.xmlform = obj_newnode;
					
						addformparameter(str_formname, str_formid);
					}
					obj_formsnode = null;
					obj_newnode = null;
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.addform", "");
			}
			return obj_form;
		}

		public int getforms(out defformlist obj_formlist)
		{
			// Returns 0 with a filled list when a process is held, otherwise -1 with a null list.
			obj_formlist = null;
			int int_ret = -1;
			try
			{
				if(ifexists == true)
				{
					obj_formlist = new defformlist();
					obj_formlist.db = obj_db;
					obj_formlist.loggedinuser = obj_user;

					obj_formlist.functions = obj_function;
					obj_formlist.definitionid = definitionid;
					obj_formlist.processid = processid;
					obj_formlist.activityid = "";
					obj_formlist.parent = obj_processnode;
					obj_formlist.getforms();
					int_ret = 0;
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getforms()", "");
			}
			return int_ret;
		}

		public defform getform(string str_formid)
		{
			// No process check is made; the wrapper gets the process node as parent form node and
			// is returned after loadform.
			defform obj_form=null;
			try
			{
				obj_form = new defform();
				obj_form.db = obj_db;
				obj_form.loggedinuser = obj_user;
				obj_form.functions = obj_function;
				obj_form.definitionid = definitionid;
				obj_form.processid = processid;
				obj_form.activityid = "";
				obj_form.xmlparentform = obj_processnode;
				obj_form.loadform(str_formid);
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getform", "");
			}

			return obj_form;
		}
		public void getpreviewforms()
		{
		}
		public void getpreviewform()
		{
		}
		#endregion

		#region "Documents"
		public void adddocument()
		{
		}
		public void getdocuments()
		{
		}
		public void getdocument()
		{
		}
		#endregion

		#region "Scripts"
		public defscript getscripts()
		{
			// Builds a single defscript loaded by process rather than a list, without checking for
			// a process.
			defscript obj_script = null;
			try
			{
				obj_script = new defscript();
				obj_script.db = obj_db;
				obj_script.loggedinuser = obj_user;
				obj_script.definitionid = definitionid;
				obj_script.processid = processid;
				obj_script.functions = obj_function;
				obj_script.load_byprocess();
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getscripts", "");
			}
			return obj_script;
		}

		public defscript addscripts(
			string str_prelanguage, string str_prescript,
			string str_postlanguage, string str_postscript
			)
		{
			// Points a new defscript at the Scripts extended attribute and sets the pre and post
			// language and script through it; null when no process is held or the container could
			// not be obtained.
			defscript obj_script = null;
			XmlNode obj_xmlscript=null;

			try
			{
				if(ifexists == true)
				{
					addextendedattribute("Scripts", out obj_xmlscript);
					if(obj_xmlscript != null)
					{
						obj_script = new defscript();
						obj_script.db = obj_db;
						obj_script.loggedinuser = obj_user;
						obj_script.definitionid = definitionid;
						obj_script.processid = processid;
						obj_script.functions = obj_function;
						obj_script.xmlscript = obj_xmlscript;

						obj_script.pre_language = str_prelanguage;
						obj_script.pre_script = str_prescript;
						obj_script.post_language = str_postlanguage;
						obj_script.post_script = str_postscript;
					}
				}
				obj_xmlscript = null;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.addscripts", "");
			}
			return obj_script;
		}
		#endregion

		#region "Deadline"
		public defdeadline adddeadline(string str_deadlinename, string str_deadlineid)
		{
			// Appends a Deadline element with encoded name and unencoded id under the Deadlines
			// extended attribute; null when no process is held or nothing was appended.
			XmlNode obj_extndedattribute=null;
			XmlNode obj_outputnode=null;
			defdeadline obj_deadline=null;
			string str_append = "";

			try
			{
				if(ifexists == true)
				{
					str_append = "<Deadline Name=\"" + glbfunctions.encodexml(str_deadlinename) + "\" Id=\"" + str_deadlineid + "\" />";

					addextendedattribute("Deadlines", out obj_extndedattribute);
					if(obj_extndedattribute != null)
					{
						obj_function.appendnode(ref obj_extndedattribute, str_append, "", false, out obj_outputnode);
					}
					if(obj_outputnode != null)
					{
						obj_deadline = new defdeadline();
						obj_deadline.db = obj_db;
						obj_deadline.loggedinuser = obj_user;
						obj_deadline.processid = processid;
						obj_deadline.activityid = "";
						obj_deadline.functions = obj_function;
						obj_deadline.xmldeadline = obj_outputnode;
					}
				}
				obj_extndedattribute = null;
				obj_outputnode = null;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.adddeadline", "");
			}

			return obj_deadline;
		}

		public defdeadline getdeadline(string str_deadlineid)
		{
			// load_byactivity is called with the deadline id while activityid is an empty string.
			defdeadline obj_deadline = null;
			try
			{
				if(ifexists == true)
				{
					obj_deadline = new defdeadline();
					obj_deadline.db = obj_db;
					obj_deadline.loggedinuser = obj_user;

					obj_deadline.processid = processid;
					obj_deadline.activityid = "";
					obj_deadline.functions = obj_function;
					obj_deadline.load_byactivity(str_deadlineid);
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getdeadline", "");
			}
			return obj_deadline;
		}

		public void deletedeadline(string str_deadlineid)
		{
			// Deletes only when the deadline exists, and disposes the wrapper in both cases.
			defdeadline obj_deadline=null;
			try
			{
				if(ifexists == true)
				{
					obj_deadline = getdeadline(str_deadlineid);
					if(obj_deadline.ifexists == true)
					{
						obj_deadline.delete();
					}
					obj_deadline.Dispose();
					obj_deadline = null;
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.deletedeadline", "");
			}
		}
		#endregion

		#region "get system parameters"
		public int system_adddataparam()
		{
			// Fetches system parameters from the helper with the fixed arguments shown and adds a
			// data field for each row, except rows whose module (column 2) is workflow; column 0
			// is the name and column 1 the type. A non-zero fetch result is returned at once.
			// Otherwise the result is that of the last adddatafield call: with rows A then B,
			// where B already exists, -1 is returned although A was added. With no rows it returns
			// 0.
			DataSet obj_dataset = null;
			string str_name ="";
			string str_modulename ="";
			int int_type=0;
			int int_ret = -1;

			try
			{
				int_ret = obj_function.getsystemparameters(
					"9001", 
					"1,2,3,4,5,6,7,8,16,17,25,26,28",
					out obj_dataset);
				if(int_ret != 0){return int_ret;}
				if(obj_dataset != null)
				{
					if(obj_dataset.Tables[0].Rows.Count >0)
					{
						for(int int_index=0;int_index < obj_dataset.Tables[0].Rows.Count;int_index++)
						{
							// Lowercasing makes the workflow test case-insensitive, and the module
							// name is also passed on in lower case.
							str_modulename = obj_dataset.Tables[0].Rows[int_index][2].ToString().ToLower();
							if (str_modulename == "workflow")
								continue;
							
							str_name = obj_dataset.Tables[0].Rows[int_index][0].ToString();
							int.TryParse(obj_dataset.Tables[0].Rows[int_index][1].ToString(), out int_type);
							int_ret = adddatafield(str_name, int_type, str_modulename, false);
						}
					}
					obj_dataset.Clear();
					obj_dataset.Dispose();
				}
				obj_dataset = null;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.systemadddataparam", "");
			}
			return int_ret;
		}
		#endregion

		#region "USER MODEL for AH"
		public string model_xml
		{
			// Collects the ids of the process forms into a quoted, comma-separated list and asks
			// the helper for the process model built from it; forms "F1" and "F2" give 'F1','F2'.
			// With no forms the list is an empty string. Null when no process is held.
			// parse_script feeds this XML to the script engine.
			get
			{
				defformlist obj_formlist=null;
				if(ifexists == true)
				{
					string str_formids="";
					string str_xml="";

					getforms(out obj_formlist);
					foreach(defform obj_form in obj_formlist)
					{
						if(str_formids == "")
						{
							str_formids = "'" + obj_form.formid + "'";
						}
						else
						{
							str_formids = str_formids + ",'" + obj_form.formid + "'";
						}
						obj_form.Dispose();
					}
					obj_formlist.Dispose();
					obj_formlist = null;
					
					obj_function.get_process_model(str_formids, out str_xml);
					return str_xml;
				}
				return null;
			}
		}
		#endregion

		#region "Get Process deadlines"
		public defdeadlinelist getdeadlines()
		{
			// No process check is made; the list gets an empty activityid and fills itself through
			// getdeadlines.
			defdeadlinelist obj_defdeadlinelist=null;
			try
			{
				obj_defdeadlinelist = new defdeadlinelist();
				obj_defdeadlinelist.functions = obj_function;
				obj_defdeadlinelist.definitionid = definitionid;
				obj_defdeadlinelist.processid = processid;
				obj_defdeadlinelist.activityid="";
				obj_defdeadlinelist.getdeadlines();
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getdeadlines", "");
			}
			return obj_defdeadlinelist;
		}
		#endregion

		#region "Save Def. xml"
		public void savedefinition()
		{
			// Hands the definition to the helper's definition_savexml; does nothing when no helper
			// is set.
			try
			{
				if(obj_function != null)
				{
					obj_function.definition_savexml();
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.savedefinition", "");
			}
		}
		#endregion

		#region "delete"
		public void delete()
		{
			// Removes the process element from its parent only when it is not the main process;
			// nothing is returned. obj_processnode still points at the detached node afterwards,
			// so ifexists keeps reporting true.
			try
			{
				if(ifexists == true)
				{
					if(ismain != true)
					{
						obj_processnode.ParentNode.RemoveChild(obj_processnode);
					}
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.delete", "");
			}
		}
		#endregion

		#region "PARSE Script"
		public int parse_script(string str_script, string str_language)
		{
			// Loads the model XML into a runscript under the name "document", sets the language
			// and returns what addcode gives for the script; -1 when no process is held or an
			// error is logged.
			int int_ret= -1;
			try
			{
				if(ifexists == true)
				{
					runscript obj_script = new runscript();
					obj_script.functions = obj_function;
					obj_script.loadxml(this.model_xml, "document");
					obj_script.language = str_language;
					int_ret = obj_script.addcode(str_script);
					obj_script.Dispose();
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.parse_script", "");
			}
			return int_ret;
		}
		#endregion

		#region "Invisible parameters"
		public definvisibleparam addinvisibleparameter(string str_parameterid)
		{
			// Looks the Parameter up by its text value through addelement_ifnotexists under the
			// Invisible extended attribute. The id goes unescaped into the markup and inside
			// quotes in the XPath. The wrapper gets both the new node and its container.
			definvisibleparam obj_parameter=null;
			XmlNode obj_extatt=null;
			XmlNode obj_newnode=null;
			string str_append="";

			try
			{
				if(ifexists == true)
				{
					str_append = "<Parameter>" + str_parameterid + "</Parameter>";
					
					addextendedattribute("Invisible", out obj_extatt);
					if(obj_extatt != null)
					{
						obj_function.addelement_ifnotexists(ref obj_extatt, "Parameter[.='" + str_parameterid + "']", str_append , out obj_newnode);
					}
					if(obj_newnode != null)
					{
						obj_parameter = new definvisibleparam();
						obj_parameter.functions = obj_function;
						obj_parameter.xmlparameter = obj_newnode;
						obj_parameter.xmlparent = obj_extatt;
					}
					obj_extatt = null;
					obj_newnode = null;
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.parse_script", "");
			}
			return obj_parameter;
		}
		public definvisibleparamlist getinvisibleparameters()
		{
			// The Invisible container is looked up here but not created, so it can be null when no
			// invisible parameter was added; the list gets it as its parent either way.
			XmlNode obj_invisibleparameters=null;
			definvisibleparamlist obj_parameters=null;

			try
			{
				if(ifexists == true)
				{
					obj_function.getxmlnode(ref obj_processnode, "ExtendedAttributes/ExtendedAttribute[@Name='Invisible']", out obj_invisibleparameters);
					obj_parameters = new definvisibleparamlist();
					obj_parameters.db = obj_db;
					obj_parameters.loggedinuser = obj_user;
					obj_parameters.functions = obj_function;
					obj_parameters.xmlparent = obj_invisibleparameters;
					obj_parameters.getparameters();
					obj_invisibleparameters = null;
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getinvisibleparameters", "");
			}
			return obj_parameters;
		}
		#endregion

		#region "ACTIVITY GROUPING"
		public defactivitygroup addgroup(string str_groupid, string str_groupname, string str_groupdesc, string str_activities)
		{
			// Appends an Activities element under the Activitygroup extended attribute, with the
			// group id, encoded name and encoded description as attributes and the encoded
			// activity list as text. The returned group wraps the Activitygroup container and is
			// loaded by group id. No process check is made here.
			XmlNode obj_extatt = null;
			XmlNode obj_newnode = null;
			StringBuilder obj_appendfrag = null;

			defactivitygroup obj_group = null;

			try
			{
				addextendedattribute("Activitygroup", out obj_extatt);
				if(obj_extatt != null)
				{
					obj_appendfrag = new StringBuilder();
					obj_appendfrag.Append("<Activities ");
					obj_appendfrag.Append("group_id=\"" + str_groupid + "\" ");
					obj_appendfrag.Append("group_name=\"" + glbfunctions.encodexml(str_groupname) + "\" ");
					obj_appendfrag.Append("group_desc=\"" + glbfunctions.encodexml(str_groupdesc) + "\" ");
					obj_appendfrag.Append(">");
					obj_appendfrag.Append(glbfunctions.encodexml(str_activities));
					obj_appendfrag.Append("</Activities>");
					obj_function.addelement(ref obj_extatt, obj_appendfrag.ToString(), out obj_newnode);
					obj_appendfrag=null;
				}
				if(obj_newnode != null)
				{
					obj_group = new defactivitygroup();
					obj_group.definitionid = definitionid;
					obj_group.processid = processid;
					obj_group.functions = obj_function;
					obj_group.xmlgroup = obj_extatt;
					obj_group.loadgroup(str_groupid);
				}
				obj_extatt = null;
				obj_newnode = null;
				obj_appendfrag = null;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.addgroup", "");
			}
			return obj_group;
		}

		public defactivitygrouplist getgroups()
		{
			// No process check is made; the list fills itself through load_groups.
			defactivitygrouplist obj_grouplist=null;

			try
			{
				obj_grouplist = new defactivitygrouplist();
				obj_grouplist.db = obj_db;
				obj_grouplist.loggedinuser = obj_user;
				obj_grouplist.definitionid = definitionid;
				obj_grouplist.functions = obj_function;
				obj_grouplist.processid = processid;
				obj_grouplist.load_groups();
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getgroups", "");
			}
			return obj_grouplist;
		}

		public defactivitygroup getgroup(string str_groupid)
		{
			// Only the definition id and helper are passed on before loadgroup; null when no
			// process is held.
			defactivitygroup obj_group=null;

			try
			{
				if(ifexists == true)
				{
					obj_group = new defactivitygroup();
					obj_group.definitionid = definitionid;
					obj_group.functions = obj_function;
					obj_group.loadgroup(str_groupid);
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.getgroup", "");
			}
			return obj_group;
		}

		public void deletegroup(string str_groupid)
		{
			// Deletes only when the group exists, and disposes the wrapper in both cases.
			defactivitygroup obj_group=null;
			try
			{
				obj_group = getgroup(str_groupid);
				if(obj_group.ifexists == true)
				{
					obj_group.delete();
				}
				obj_group.Dispose();
				obj_group = null;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex, "Fendetec.Workflow.Definition.defprocess.deletegroup", "");
			}
		}
		#endregion

		#region IDisposable Members
		public void Dispose()
		{
			Dispose(true);
			// Suppress finalization.
			GC.SuppressFinalize(this);
		}

		// If disposing equals true, the method has been called directly
		// or indirectly by a user's code and managed resources are released.
		protected virtual void Dispose(bool disposedStatus)
		{

			// Check to see if Dispose has already been called.
			if(!this.IsDisposed)
			{
				// Only the direct Dispose call reaches this branch. It releases the helper only
				// when initialise_function created it here, then clears the references to helper,
				// user and database; the process node is kept. IsDisposed is set only on this
				// path.
				if(disposedStatus)
				{
					// Dispose managed resources.
					if(initialisation == true)
					{
						if(obj_function!=null)
						{
							obj_function.Dispose();
						}
					}
					this.obj_function = null;
					this.obj_user = null;
					this.obj_db = null;

					IsDisposed = true;

				}
			}

		}
		~defprocess()
		{
			// Dispose(false) releases nothing, because all the release work sits in the disposing
			// branch.
			Dispose(false);
		}
		#endregion
	}
}
