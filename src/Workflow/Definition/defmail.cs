/*
 * Wraps one Email element stored under a process's 'Mails' extended attribute and gives read and
 * write access to its Name attribute and to its Attachment, Body, Subject, To and Cc children. The
 * node is either assigned through xmlmail or found by loadmail, using processid together with a
 * mail id. While the node is null, getters return empty strings and setters do nothing. The helper
 * is either shared through functions or built by initialise_function. mailto and mailcc pass the
 * To and Cc text to a participant list for resolution.
 */
using System;
using System.Xml;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Workflow.Definition
{
	public class defmail : IDisposable
	{
	
		private deffunction	obj_function;
		private XmlNode		obj_xmlmail;
		private karomidb			obj_db;
		private user		obj_loggedinuser;
		private	bool		IsDisposed;
		/// <summary>
		/// Set only by initialise_function, so Dispose frees only a helper that was created here.
		/// </summary>
		private bool		initialisation;
		private	int			int_versionno;
		private string		str_definitionid="";
		private	string		str_processid="";

		/// <summary>
		/// Default constructor of class defmail
		/// <para><br>Parameters : None</br></para>
		/// </summary>
		public defmail()
		{
		}

		public karomidb db
		{
			set
			{
				obj_db		= value;
			}
			get
			{
				return obj_db;
			}
		}

		public user loggedinuser
		{
			set
			{
				obj_loggedinuser	= value;
			}
			get
			{
				return obj_loggedinuser;
			}
		}

		public deffunction functions
		{
			get
			{
				return obj_function;
			}
			set
			{
				obj_function	= value;
			}
		}

		/// <summary>
		/// db, loggedinuser and definitionid must be set first, because they are copied into the
		/// new helper before it loads the definition.
		/// </summary>
		public void initialise_function()
		{
			obj_function	= new deffunction();
			obj_function.db	= obj_db;
			obj_function.loggedinuser		= obj_loggedinuser;
			obj_function.definitionid	= this.definitionid;
			obj_function.loaddefinition();
			initialisation	= true;
		}


		public string definitionid
		{
			get
			{
				return	str_definitionid;
			}
			set
			{
				str_definitionid		= value;
			}
		}

		public string processid
		{
			get
			{
				return str_processid;
			}
			set
			{
				str_processid			=value;
			}
		}
		
		public int versionno
		{
			get
			{
				return	int_versionno;
			}
			set
			{
				int_versionno		= value;
			}
		}

		public XmlNode xmlmail
		{
			set
			{
				obj_xmlmail			= value;
			}
			get
			{
				return obj_xmlmail;
			}
		}

		// Public Properties
		public bool ifexists
		{
			get
			{
				if (obj_xmlmail!=null)
					return true;
				else
					return false;
			}
		}


		public string mailid
		{
			get
			{
				string str_mailid="";

				if (this.ifexists)
					Util.xmlutil.getattribute(null,obj_xmlmail,"Id",out str_mailid);

				return str_mailid;
			}
		}

		public string name 
		{
			set 
			{
				string mailname="";
				mailname = value;
				if (this.ifexists) 
				{
					Fendetec.Util.xmlutil.setattribute(null,obj_xmlmail,"Name",mailname);
				}
			}
			get 
			{
				string str_name = "";
				if (this.ifexists) 
				{
					Fendetec.Util.xmlutil.getattribute(null,obj_xmlmail,"Name",out str_name);
				}
				
				return str_name;
			}
		}


		/// <summary>
		/// Uses an absolute path from /Package, so processid must be set before calling. A failed
		/// lookup leaves any previously held node in place, so ifexists can stay true.
		/// </summary>
		public void loadmail(string str_mailid)
		{
			XmlNode obj_node=null;
			
			try
			{
				if (obj_function!=null)
				{
					obj_function.getxmlnode("/Package/WorkflowProcesses/WorkflowProcess[@Id=" + xpathliteral(processid) +  "]/ExtendedAttributes/ExtendedAttribute[@Name='Mails']/Email[@Id=" + xpathliteral(str_mailid) + "]",out obj_node);
					if (obj_node!=null) obj_xmlmail = obj_node;
				}
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Defintion.mail.loadmail","");
			}
		}

		/// <summary>
		/// Makes an XPath literal: single quotes if possible, otherwise double quotes, otherwise
		/// concat() when both kinds of quote appear.
		/// </summary>
		private static string xpathliteral(string str_value)
		{
			if (str_value==null) str_value="";
			if (str_value.IndexOf('\'')<0) return "'" + str_value + "'";
			if (str_value.IndexOf('"')<0) return "\"" + str_value + "\"";
			return "concat('" + str_value.Replace("'","',\"'\",'") + "')";
		}

		/// <summary>
		/// Deletes any existing child with this name before adding the new one, so each property is
		/// held in one element. The value is XML-encoded, but the element name is used exactly as
		/// passed.
		/// </summary>
		private void set_property(string str_property,string str_value)
		{
			XmlNode obj_node=null;
			string str_xml="";

			try
			{
				str_xml="<" + str_property + ">" + glbfunctions.encodexml(str_value) + "</" + str_property + ">";
				obj_function.deletenode(ref  obj_xmlmail,str_property);
				obj_function.addelement(ref  obj_xmlmail,str_xml,out obj_node);
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Defintion.mail.set_property","");
			}
		}



		//////// Attachment Properties
		public string mail_attachment
		{
			// Returns the InnerText of the first Attachment child. The other mail getters work the
			// same way, and each returns an empty string when the child or the node is missing.
			get
			{
				string str_value="";
				XmlNode obj_node=null;
			
				if (this.ifexists)
				{
					obj_function.getelement(ref  obj_xmlmail,"Attachment",out obj_node);

					if (obj_node!=null)
						str_value		= obj_node.InnerText;
				}

				obj_node=null;

				return str_value;
			}
			set
			{
				if (this.ifexists)
				{
					set_property("Attachment",value);
				}
			}
		}

		//////// Body Properties
		public string mail_body
		{
			get
			{
				string str_value="";
				XmlNode obj_node=null;
			
				if (this.ifexists)
				{
					obj_function.getelement(ref  obj_xmlmail,"Body",out obj_node);

					if (obj_node!=null)
						str_value		= obj_node.InnerText;
				}

				obj_node=null;

				return str_value;
			}
			set
			{
				if (this.ifexists)
				{
					set_property("Body",value);
				}
			}
		}

		////////// Subject Properties
		public string mail_subject
		{
			get
			{
				XmlNode obj_node=null;
				string str_value="";
			
				if (this.ifexists)
				{
					obj_function.getelement(ref obj_xmlmail,"Subject",out obj_node);

					if (obj_node!=null)
						str_value		= obj_node.InnerText;
				}

				obj_node=null;

				return str_value;
			}
			set
			{
				if (this.ifexists)
				{
					set_property("Subject",value);
				}
			}
		}

		//////////// To Propertiers
		public string mail_to
		{
			get
			{
				string str_value="";
				XmlNode obj_node=null;
			
				if (this.ifexists)
				{
					obj_function.getelement(ref  obj_xmlmail,"To",out obj_node);

					if (obj_node!=null)
						str_value		= obj_node.InnerText;
				}

				obj_node=null;

				return str_value;
			}
			set
			{
				if (this.ifexists)
				{
					set_property("To",value);
				}
			}
		}

		///////////// CC Properties
		public string mail_cc
		{
			get
			{
				string str_value="";
				XmlNode obj_node=null;
			
				if (this.ifexists)
				{
					obj_function.getelement(ref  obj_xmlmail,"Cc",out obj_node);

					if (obj_node!=null)
						str_value		= obj_node.InnerText;
				}

				obj_node=null;

				return str_value;
			}
			set
			{
				if (this.ifexists)
				{
					set_property("Cc",value);
				}
			}
		}

		/// <summary>
		/// Builds a participant list that shares this mail's context and passes the current To text
		/// to getperformers. The out value is null only if the constructor threw.
		/// </summary>
		public void mailto(out defparticipantlist obj_defparticipantlist)
		{
			obj_defparticipantlist	= null;

			try
			{
				obj_defparticipantlist				= new defparticipantlist();
				obj_defparticipantlist.db			= this.obj_db;
				obj_defparticipantlist.loggedinuser	= this.obj_loggedinuser;
				obj_defparticipantlist.definitionid	= definitionid;
				obj_defparticipantlist.processid	= processid;
				obj_defparticipantlist.functions	= obj_function;
				obj_defparticipantlist.getperformers(mail_to);
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Defintion.defmail.mailto","");
			}
		}
		/// <summary>
		/// Same as mailto, but resolves the Cc text.
		/// </summary>
		public void mailcc(out defparticipantlist obj_defparticipantlist)
		{
			obj_defparticipantlist	= null;

			try
			{
				obj_defparticipantlist				= new defparticipantlist();
				obj_defparticipantlist.db			= this.obj_db;
				obj_defparticipantlist.loggedinuser	= this.obj_loggedinuser;
				obj_defparticipantlist.definitionid	= definitionid;
				obj_defparticipantlist.processid	= processid;
				obj_defparticipantlist.functions	= obj_function;
				obj_defparticipantlist.getperformers(mail_cc);
			}
			catch (Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Defintion.defmail.mailcc","");
			}
		}


		#region Delete functions

		/// <summary>
		/// Deletes the mail from the process
		/// </summary>
		public void delete()
		{
			// Removes the Email element from its parent. The local reference is kept, so ifexists
			// still reports true afterwards.
			if (this.ifexists)
				obj_xmlmail.ParentNode.RemoveChild(obj_xmlmail);
		}
		#endregion

		#region IDisposable
		/// <summary>
		/// To cleanup the member variable
		/// </summary>
		protected virtual void Dispose ( bool disposedStatus )
		{
			// Runs only once and only on explicit disposal. Clears every reference, and disposes
			// the helper only when it was created here.
			if (!IsDisposed)
			{
				if (disposedStatus)
				{
					// Clean up your Custom Managed Resources 
					if (initialisation==true && obj_function!=null) obj_function.Dispose();
					obj_function			= null;
					obj_xmlmail				= null;
					obj_loggedinuser		= null;
					obj_db					= null;
					IsDisposed				= true;
				}
			}
		} 
		/// <summary>
		/// Releases the resources held by the class
		/// </summary>
		public void Dispose()
		{
			 Dispose(true);
			GC.SuppressFinalize(this);
		}

		~defmail()
		{
			Dispose(false);
		}

		#endregion
	}
}
