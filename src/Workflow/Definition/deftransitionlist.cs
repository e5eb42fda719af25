/*
 * Holds the transitions of one workflow process, read from a package definition XML, as a typed
 * collection of deftransition items. A caller sets db, loggedinuser, definitionid, versionno and
 * processid. It then either calls initialise_function to create and load a deffunction, or assigns
 * one through functions. loadtransition uses that deffunction to find the process's Transitions
 * node, and gettransitions or getactivitytransition load one deftransition per selected Transition
 * Id. Errors are logged through db instead of being thrown, so db must be set before these calls.
 */
using System;
using System.Xml;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Workflow.Definition
{

	public class deftransitionlist:System.Collections.CollectionBase,IDisposable
	{
		#region 'Variable Declaration'
		private karomidb obj_db;
		private user obj_loggedinuser;
		private deffunction obj_function;
		private string str_definitionid="";
		private int int_versionno;
		private string str_processid="";
		private XmlNode obj_xmltransitions;
		private bool IsDisposed;
		private bool initialisation;
		#endregion

		#region 'Constrauctor'
		public deftransitionlist()
		{
		}
		#endregion

		#region 'Properties'

		public karomidb db
		{
			get {return this.obj_db;}
			set {this.obj_db=value;}
		}

		public user loggedinuser
		{
			get {return this.obj_loggedinuser;}
			set {this.obj_loggedinuser=value;}
		}

		public deffunction functions
		{
			get {return this.obj_function;}
			set {this.obj_function=value;}
		}

		public string definitionid
		{
			get {return this.str_definitionid;}
			set {this.str_definitionid=value;}
		}

		public int versionno
		{
			get {return this.int_versionno;}
			set {this.int_versionno=value;}
		}

		public string processid
		{
			get {return this.str_processid;}
			set {this.str_processid=value;}
		}

		#endregion

		/// <summary>
		/// Builds the deffunction from this list's current db, user, definitionid and versionno, so
		/// those must be set first; setting initialisation marks the deffunction as owned here,
		/// which is what lets Dispose release it.
		/// </summary>
		public void initialise_function()
		{
			obj_function=new deffunction();
			obj_function.db=obj_db;
			obj_function.loggedinuser=obj_loggedinuser;
			obj_function.definitionid=definitionid;
			obj_function.versionno=versionno;
			obj_function.loaddefinition();
			initialisation=true;
		}

		/// <summary>
		/// True once the Transitions node has been found by loadtransition or supplied through the
		/// transitions setter.
		/// </summary>
		public bool ifexists
		{
			get
			{
				bool blnreturn=false;
				if(obj_xmltransitions!=null)
				{
					blnreturn=true;
				}
				return blnreturn;
			}
		}

		#region 'Collection Methods'
		public int Add(deftransition item)
		{
			return List.Add(item);
		}

		public void Remove(deftransition item)
		{
			List.Remove(item);
		}	

		public bool Contains(deftransition item)
		{
			return List.Contains(item);
		}

		public int IndexOf(deftransition item)
		{
			return List.IndexOf(item);
		}

		public void CopyTo(deftransition[] array,int index)
		{
			List.CopyTo(array,index);
		}

		public deftransition this[int index]
		{
			get
			{
				return (deftransition)List[index];
			}
			set 
			{
				List[index]=value;
			}
		}

		public System.Collections.ICollection items
		{
			get {return this.List;}
		}
		#endregion

		#region 'xmlinterface'
		/// <summary>
		/// Supplying the node here skips the lookup, since both get methods call loadtransition
		/// only while this node is still null.
		/// </summary>
		public XmlNode transitions{set{this.obj_xmltransitions=value;}}

		/// <summary>
		/// Leaves the node null when no deffunction is set or processid is empty or null; the get
		/// methods then add nothing.
		/// </summary>
		public void loadtransition()
		{
			try
			{
				if(obj_function!=null && this.processid!="" && this.processid!=null)
				{
					obj_function.getxmlnode("/Package/WorkflowProcesses/WorkflowProcess[@Id="+xpathliteral(processid)+"]/Transitions",out obj_xmltransitions);
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.deftransitionlist.loadprocess","");
			}
		}

		/// <summary>
		/// Wraps a value as an XPath string literal: with no single quote it uses single quotes;
		/// with single but no double quotes it uses double quotes; with both it splits at each
		/// single quote, e.g. a'b"c becomes concat('a',"'",'b"c').
		/// </summary>
		private static string xpathliteral(string str_value)
		{
			if(str_value==null)
			{
				str_value="";
			}
			if(str_value.IndexOf('\'')<0)
			{
				return "'" + str_value + "'";
			}
			if(str_value.IndexOf('"')<0)
			{
				return "\"" + str_value + "\"";
			}
			return "concat('" + str_value.Replace("'","',\"'\",'") + "')";
		}
 
		/// <summary>
		/// Each item shares this list's deffunction and process id and loads itself by transition
		/// id; if creating or loading throws, the error is logged, nothing is added and the
		/// caller's loop goes on to the next node.
		/// </summary>
		private void add_collection(string str_transitionid)
		{
			deftransition objtransition=null;
			try
			{

				objtransition=new deftransition();
				objtransition.functions=obj_function;
				objtransition.definitionid=this.definitionid;

				objtransition.processid=this.processid;
				objtransition.load(str_transitionid);
				this.Add(objtransition);
				objtransition=null;
			
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.deftransitionlist.add_collection","");

			}
		}

		/// <summary>
		/// Adds one item per Transition child; items already in the list are kept, so a second call
		/// adds the same transitions again.
		/// </summary>
		public int gettransitions()
		{
			XmlNodeList xnodes=null;
			string str_transitionid="";
		
			int en=-1;
 
			try
			{

			
				if(obj_xmltransitions==null)
				{
				 loadtransition();
				}

				if(obj_xmltransitions!=null)
				{
					obj_function.getxmlnodelist(ref obj_xmltransitions,"Transition",out xnodes);
				
					
					foreach(XmlNode node in xnodes)
					{
						Fendetec.Util.xmlutil.getattribute(null,node,"Id",out str_transitionid);
					
						add_collection(str_transitionid);
					}
				}

				xnodes=null;

			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.deftransitionlist.gettransitions","");
			}
			return en;
		}


		/// <summary>
		/// Selects transitions whose From or To equals the activity id, so both incoming and
		/// outgoing transitions are added to whatever the list already holds.
		/// </summary>
		public void getactivitytransition(string str_activityid)
		{
			XmlNodeList xnodes=null;

			string str_transitionid="";
 
			try
			{
				if(obj_xmltransitions==null)
				{
					loadtransition();
				}

				if(obj_xmltransitions!=null)
				{
					obj_function.getxmlnodelist(ref obj_xmltransitions,"Transition[@From="+ xpathliteral(str_activityid) + " or @To=" + xpathliteral(str_activityid) + "]",out xnodes);
				
					foreach(XmlNode node in xnodes)
					{
						Fendetec.Util.xmlutil.getattribute(null,node,"Id",out str_transitionid);
						add_collection(str_transitionid);
					}
				}

				xnodes=null;

			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.deftransitionlist.getactivitytransition","");
 
			}
		}


		/// <summary>
		/// Writes the definition back through the shared deffunction; does nothing when none is
		/// set.
		/// </summary>
		public void savedefinition()
		{
			try
			{
				if(obj_function!=null)
				{

					obj_function.definition_savexml();
 
				}


			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.deftransitionlist.savedefinition","");
			}
		}
		#endregion

		#region 'Destructor'
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Walks from the end so each removal leaves the indexes still to be visited unchanged;
		/// each child is disposed before it is removed.
		/// </summary>
		private void disposechilds()
		{	
			if(List.Count>0)
			{
				for(int i=List.Count-1;i>=0;i--)
				{
					
					if(this[i]!=null)
					{
						this[i].Dispose();
					}
 
					List.Remove(List[i]);
				}
 
			}
		}

		/// <summary>
		/// Only a deffunction created by initialise_function is disposed; one assigned through
		/// functions is just dereferenced, and a second call does nothing.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if(!this.IsDisposed)
			{
				if(disposedStatus)
				{
 
 
					this.disposechilds();

					if(this.initialisation && this.obj_function!=null)
					{
						this.obj_function.Dispose();
					}

					obj_function=null;
					obj_xmltransitions=null;
 
					obj_loggedinuser=null;
					obj_db=null;
		 
				 
					this.IsDisposed=true;

				}
			}
		}

		~deftransitionlist()
		{
			Dispose(false);
		}

		#endregion
	}
}
