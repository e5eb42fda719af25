using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Workflow.Definition;

namespace Fendetec.Workflow.Definition
{
	#region Class defmaillist

	/// <summary>
	/// This contains the class defmaillist which is response to store a list of mails.
	/// The class defmaillist instantiates class defmail.
	/// </summary>
	public class defmaillist : System.Collections.CollectionBase, IDisposable
	{
		private deffunction obj_function;
		private XmlDocument obj_xml;
		private XmlNode obj_mailnode;
		private karomidb obj_db;
		private user obj_loggedinuser;
		private bool IsDisposed;
        private bool initialisation;

		private int int_versionno;
		private string str_definitionid = "";
		private string str_processid = "";

		#region public properties

        /// <summary>
        /// Constructor for class defmaillist. 
        /// </summary>
		public defmaillist()
		{
		}

		/// <summary>
		/// Represents the db object of the DB class Fendetec.Util.karomidb, 
		/// Contains a platform dependent code to connect to the database and execute scripts.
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
		/// Logged in user id
		/// </summary>
		public user loggedinuser
		{
			set
			{
				obj_loggedinuser = value;
			}

            get
            {
                return obj_loggedinuser;
            }
		}
        

		/// <summary>
		/// The definition id of the workflow definition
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
		/// The process id of the workflow process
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
		/// To represent the version number of the defintion.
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
        /// Represents an xml node for the mail definition.
        /// </summary>
        public System.Xml.XmlNode xmlmail
        {
            set
            {
                obj_mailnode = value;
            }

            get
            {
                return obj_mailnode;
            }
        }

		#endregion public properties

		#region list collection methods

        /// <summary>
        /// Adds item to the list collection.
        /// </summary>
        /// <param name="item">of the defmail mail</param>
        /// <returns></returns>
		public int Add(defmail item)
		{
			// Returns the position at which the mail was added.
			return List.Add(item);
		}
		
		/// <summary>
        /// Removes item from the list collection.
		/// </summary>
        /// <param name="item">of the defmail mail</param>
		public void Remove(defmail item)
		{
			List.Remove(item);
		}

		/// <summary>
        /// Indicates whether the item is in the list collection.
		/// </summary>
		/// <param name="item">of the defmail mail</param>
        /// <returns></returns>
		public bool Contains(defmail item)
		{
			return List.Contains(item);
		}

		/// <summary>
        /// Returns the position of the item in the list.
		/// </summary>
        /// <param name="item">of the defmail mail</param>
		/// <returns></returns>
		public int IndexOf(defmail item) 
		{
			return List.IndexOf(item);
		}

		/// <summary>
		/// Copy the array of defmail to this class.
		/// </summary>
		/// <param name="array">of the type defmail</param>
		/// <param name="index">represent the array index</param>
		public void CopyTo(defmail[] array, int index)
		{
			List.CopyTo(array, index);
		}

        /// <summary>
        /// Gets or sets the mail at the given index.
        /// </summary>
        public defmail this[int index]
        {
            get
            {
                return (defmail)List[index];
            }

            set
            {
                List[index] = value;
            }
        }

		/// <summary>
        /// Gets list collection items to this class, Read only property.
		/// </summary>
        public System.Collections.ICollection items
        {
            get
            {
                // CollectionBase.List is this collection itself, so the returned value is live,
                // not a copy.
                return (System.Collections.ICollection)List;
            }
        }
		#endregion list collection methods

		#region    functions class
		
        /// <summary>
        /// Represents the workflow function definition class.
        /// </summary>
        public deffunction functions
        {
            get
            {
                return obj_function;
            }

            set
            {
                obj_function = value;
            }
        }

        /// <summary>
        /// Method will instantiate the function definition class.
        /// </summary>
        public void initialise_function()
        {
            // db, loggedinuser and definitionid must be set before this call, because they are
            // copied into the new deffunction before it loads the definition. The flag marks the
            // deffunction as owned so that Dispose releases it.
            obj_function = new deffunction();
            obj_function.db = obj_db;
            obj_function.loggedinuser = obj_loggedinuser;
            obj_function.definitionid = definitionid;
            obj_function.loaddefinition();
            this.initialisation = true;
        }

        /// <summary>
        /// Method will load all the available mail configurations for the given process id.
        /// </summary>
		public void load_mails()
		{
			XmlNodeList obj_mails = null;

			try
			{
				// Call functional interface defined in function class for querying the xml - start
				if(obj_function != null)
				{
					// processid goes inside a single-quoted XPath literal, so it must not contain
					// a single quote. Nothing is queried until initialise_function has run or
					// functions has been set.
					obj_function.parsexml_collection("/Package/WorkflowProcesses/WorkflowProcess[@Id='" + processid + "']/ExtendedAttributes/ExtendedAttribute[@Name='Mails']/Email", out obj_mails);
					getmailscol(obj_mails);
				}
				// Call functional interface defined in function class for querying the xml - end

                // Close objects and dispose - start
				obj_mails = null;
                // Close objects and dispose - end
			}
			catch(Exception e)
			{
				// Errors are logged through obj_db, so db must be set before loading; otherwise
				// the handler itself throws.
				obj_db.logerror(e, "Fendetec.Workflow.Definition.maillist.load_mails", "");
			}
		}

        /// <summary>
        /// Method will load the given mail id's from the given string separated by comma.
        /// Eg: 1,2,3 etc.,
        /// </summary>
        /// <param name="str_mailids">string separated by comma</param>
		public void loadmail_byids(string str_mailids)
		{
			XmlNode obj_xmlmail = null;

			try
			{
				// Call functional interface defined in function class for querying the xml - start
				if(obj_function != null)
				{
					if(str_mailids != "" && str_mailids != null)
					{
						foreach(string str_mailid in str_mailids.Split(new char[] { ',' }))
						{
							if(str_mailid != "" && str_mailid != null)
							{
								// Passes no node and type 2, so each defmail resolves its own xml
								// through loadmail. Empty entries are skipped and parts are not
								// trimmed: "1,,3" adds two mails and "1, 2" passes " 2".
								add_collection(str_mailid, obj_xmlmail, 2);
							}
						}
					}
				}
				// Call functional interface defined in function class for querying the xml - end
			}
			catch(Exception e)
			{
                obj_db.logerror(e, "Fendetec.Workflow.Definition.maillist.loadmail_byids", "");
			}
		}

        /// <summary>
        /// Method will add the given xml mail data to a maillist collection.
        /// </summary>
        /// <param name="str_mail_id">string which represents the mail id.</param>
        /// <param name="obj_xmlmail">xml mail node that the list contains.</param>
        /// <param name="int_type">integer value representing the binding type.</param>
		private void add_collection(string str_mail_id, XmlNode obj_xmlmail, int int_type)
		{
			defmail obj_defmail = null;

			try
			{
				obj_defmail = new defmail();
				
				obj_defmail.db = obj_db;
				obj_defmail.loggedinuser = obj_loggedinuser;
				obj_defmail.definitionid = definitionid;
				obj_defmail.processid = processid;
				obj_defmail.functions = obj_function;
				
				obj_defmail.loadmail(str_mail_id);
				// Type 1 comes from the process query and attaches that node. Any other type, as
				// used by loadmail_byids, keeps whatever loadmail set. If loadmail throws, the
				// mail is logged and not added, and the caller's loop goes on.
				if(int_type == 1)
				{
					obj_defmail.xmlmail = obj_xmlmail;
				}
				
				Add(obj_defmail);
			}
			catch(Exception e)
			{
                obj_db.logerror(e, "Fendetec.Workflow.Definition.maillist.add_collection", "");
			}
			finally
			{
				obj_defmail = null;
			}
		}

		/// <summary>
        /// Method will add all the mails of the given process id into a maillist collection.
		/// </summary>
        /// <param name="obj_xmlmailcol">xml node collection to be added into maillist collection</param>
        private void getmailscol(XmlNodeList obj_xmlmailcol)
		{
            string str_mailid = "";

			// A null node list adds nothing.
			if(obj_xmlmailcol != null)
			{
				foreach(XmlNode obj_mailnode in obj_xmlmailcol)
				{
                    // Each Email node's Id is used to build its defmail, and the node itself is
                    // attached as well.
                    xmlutil.getattribute(null, obj_mailnode, "Id", out str_mailid);
                    add_collection(str_mailid, obj_mailnode, 1);
				}
			}
		}

		#endregion functions class

		#region Dispose methods

        /// <summary>
        /// This method will dispose and clear all the maillist collection items.
        /// </summary>
		private void disposechilds()
		{
			if(List.Count > 0)
			{
				// Walks from the last index down so that removing an item never shifts the items
				// not yet visited. Each child is disposed before it leaves the list.
				for(int i = List.Count - 1; i >= 0; i--)
				{
					if(this[i] != null)
					{
						this[i].Dispose();
					}
					List.Remove(List[i]);
				}
			}
		}

        /// <summary>
        /// Dispose the members of the class.
        /// </summary>
        /// <param name="disposedStatus">true when called from Dispose</param>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // Children are disposed first, while the shared deffunction is still alive.
                    // Only this list decides whether that deffunction is disposed.
                    disposechilds();
                    // close objects and dispose - start
                    if (initialisation && obj_function != null)
                    {
                        obj_function.Dispose();
                    }
                    obj_function = null;
                    obj_loggedinuser = null;
                    obj_db = null;
                    // close objects and dispose - end
                    IsDisposed = true;
                }
            }
        }

        /// <summary>
        /// Dispose the members of the class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already released everything, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the members of the class.
        /// </summary>
        ~defmaillist()
        {
            // Passes false, so nothing is released from the finalizer thread. Referenced objects
            // may already have been finalized, so they are not touched.
            Dispose(false);
        }        
		#endregion Dispose methods
	}

	#endregion maillist mails collection

    #region Class defparameter

    /// <summary>
    /// This class contains the workflow process parameters.
    /// The process definitions contains a list of parameters.
    /// </summary>
    public class defparameter : System.IDisposable
	{
        private deffunction obj_function;
		private XmlNode obj_parameternode;
		private karomidb obj_db;
		private user obj_loggedinuser;
		private bool IsDisposed;
        private bool initialisation;

		private int int_loaded;
		private int int_versionno;
		private string str_definitionid = "";
		private string str_processid = "";

		#region get/set a value from xml
        /// <summary>
        /// Constructor for defparameter class.
        /// </summary>
		public defparameter()
		{
		}
		
		/// <summary>
		/// Represents the db object of the DB class Fendetec.Util.karomidb, 
		/// Contains a platform dependent code to connect to the database and execute scripts.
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
		/// Logged in user id
		/// </summary>
		public user loggedinuser
		{
			set
			{
				obj_loggedinuser = value;
			}

            get
            {
                return obj_loggedinuser;
            }
		}
        
        /// <summary>
        /// Represents the workflow function definition class.
        /// </summary>
        public deffunction functions
        {
            get
            {
                return obj_function;
            }

            set
            {
                obj_function = value;
            }
        }

        /// <summary>
        /// Method will instantiate the function definition class.
        /// </summary>
        public void initialise_function()
        {
            // db, loggedinuser and definitionid must be set before this call, because they are
            // copied into the new deffunction before it loads. The flag makes Dispose release it.
            obj_function = new deffunction();
            obj_function.db = obj_db;
            obj_function.loggedinuser = obj_loggedinuser;
            obj_function.definitionid = definitionid;
            obj_function.loaddefinition();
            this.initialisation = true;
        }

		/// <summary>
		/// The definition id of the workflow definition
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
		/// The process id of the workflow process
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
        /// To represent the version number of the defintion.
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
        /// Represents an xml node for the parameter definition.
        /// </summary>
        public System.Xml.XmlNode xmlparameter
        {
            set
            {
                obj_parameternode = value;
            }

            get
            {
                return obj_parameternode;
            }
        }

        /// <summary>
        /// indicates if the intended xml is loaded.
        /// </summary>
		public bool ifexists
		{
			get
			{
				// Loaded means a node reference is held. The node may already have been detached
				// by delete.
				if(obj_parameternode != null)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

        /// <summary>
        /// indicates the class instance index
        /// </summary>
		public int index
		{
			get
			{
				int int_index = 0;
				string str_index = "";

				if(ifexists == true)
				{
                    xmlutil.getattribute(null, obj_parameternode, "Index", out str_index);
                    // A missing or non-numeric Index gives 0, the same value as when no node is
                    // loaded.
                    int.TryParse(str_index, out int_index);
				}

				return int_index;
			}
		}

        /// <summary>
        /// indicates the class instance parameter id
        /// </summary>
		public string parameterid
		{
			get
			{
				string str_parameterid = "";

				if(ifexists == true)
				{
                    xmlutil.getattribute(null, obj_parameternode, "Id", out str_parameterid);
				}

				return str_parameterid;
			}
		}

		/// <summary>
		/// Ismultiple property indicates a multiple value assigned to the parameter.
		/// </summary>
		public bool ismultiple
		{
			get
			{
				bool ifmultiple = false;

				if(ifexists == true)
				{
					// Only the presence of a Multiple child matters; its content is ignored.
					if(obj_parameternode.SelectNodes("Multiple").Count > 0)
					{
						ifmultiple = true;
					}
					else
					{
						ifmultiple = false;
					}
				}

				return ifmultiple;
			}
			
			set
			{
				// With no node loaded the write is ignored. Otherwise a deffunction must be set,
				// because it adds or deletes the Multiple element.
				if(ifexists == true)
				{
					XmlNode obj_newnode = null;

					if(value == true)
					{
						obj_function.addelement_ifnotexists(ref obj_parameternode, "Multiple", "<Multiple />", out obj_newnode);
					}
					else
					{
						obj_function.deletenode(ref obj_parameternode, "Multiple");
					}
					
					obj_newnode = null;
				}
			}
		}

		/// <summary>
		/// Method to load the parameter depending on the ID of the parameter.
		/// </summary>
		public int loadby_id(string str_parameterid)
		{
			int int_return = -1;
			
			try
			{
				if(obj_function != null)
				{
					obj_function.getxmlnode("/Package/WorkflowProcesses/WorkflowProcess[@Id='" + processid + "']/FormalParameters/FormalParameter[@Id='" + str_parameterid + "']", out obj_parameternode);
					if(obj_parameternode != null)
					{
						// 0 means a node was found, -1 means none was found, no deffunction was
						// set, or the query threw. int_loaded is set even on a miss.
						int_return = 0;
					}
					
					int_loaded = 1;
				}
			}
			catch(Exception e)
			{
                obj_db.logerror(e, "Fendetec.Workflow.Defintion.loadby_id", "");
			}

			return int_return;
		}
		
		/// <summary>
		/// Method to load the parameter depending on the Index of the parameter.
		/// </summary>
		public int loadby_index(int int_parameterindex)
		{
			int int_return = -1;
			
			try
			{
				if(obj_function != null)
				{
					// Index is compared as a number, so the value is not quoted.
					obj_function.getxmlnode("/Package/WorkflowProcesses/WorkflowProcess[@Id='" + processid + "']/FormalParameters/FormalParameter[@Index=" + int_parameterindex + "]", out obj_parameternode);
					if(obj_parameternode != null)
					{
						int_return = 0;
					}
					
					int_loaded = 1;
				}
			}
			catch(Exception e)
			{
                obj_db.logerror(e, "Fendetec.Workflow.Defintion.loadby_id", "");
			}

			return int_return;
		}
		
		/// <summary>
		/// This method will enable/disable form visibility for a parameter node.
		/// </summary>
		/// <param name="str_modulename">The module name of the form, "Leave"</param>
		/// <param name="str_formid">The form id in the module, "FRM19"</param>
		/// <param name="isform">To determine the module is a form or module</param>
		public void set_form(string str_modulename, string str_formid, bool isform)
		{
			XmlNode obj_extendedattributes = null;
			XmlNode obj_parameternew = null;
			XmlNode obj_newchild = null;
			string str_child = "";

			try
			{
				// Without a loaded parameter the call does nothing.
				if(ifexists)
				{
					// Adding element extended attributes - start
					obj_function.addelement_ifnotexists(ref obj_parameternode, "ExtendedAttributes", "<ExtendedAttributes></ExtendedAttributes>", out obj_extendedattributes);
					// Adding element extended attributes - end
					
					if(obj_extendedattributes != null)
					{
						// Deleting the existing extended attributes.
						obj_function.deletenode(ref obj_extendedattributes, "ExtendedAttribute");
						// Delete -end

						// Adding child elements for extended attributes - start
						if(isform == true)
						{
							obj_function.addelement_ifnotexists(ref obj_extendedattributes, "ExtendedAttribute[@Name='Form']", "<ExtendedAttribute Name=\"Form\"></ExtendedAttribute>", out obj_parameternew);
						}
						else if(isform == false)
						{
							obj_function.addelement_ifnotexists(ref obj_extendedattributes, "ExtendedAttribute[@Name='Form']", "<ExtendedAttribute Name=\"Form\"></ExtendedAttribute>", out obj_parameternew);
						}
						// Adding child elements for extended attributes - end

						if(obj_parameternew != null)
						{
							// Construct the child nodes - start
							if(isform == true)
							{
								// Example: ("Leave", "FRM19", true) builds <Form Name="Leave"
								// Id="FRM19" />.
								str_child = "<Form Name=\"" + str_modulename + "\" Id=\"" + str_formid + "\" />";
								obj_function.addelement_ifnotexists(ref obj_parameternew, "Form", str_child, out obj_newchild);
							}
							else
							{
								// A module link carries only the module name and no form id.
								str_child = "<Module Name=\"" + str_modulename + "\" />";
								obj_function.addelement_ifnotexists(ref obj_parameternew, "Module", str_child, out obj_newchild);
							}
							// Construct the child nodes - end
						}
						obj_newchild = null;
						obj_parameternew = null;
					}

					obj_extendedattributes = null;
				}
			}
			catch(Exception e)
			{
                obj_db.logerror(e, "Fendetec.Workflow.Defintion.set_form", "");
			}
		}
		
		/// <summary>
		/// Represents the data type of the parameter.
		/// </summary>
		public int datatype
		{
			get
			{
				XmlNodeList nl = null;

				string str_datatype = "";
				int int_datatype = 0;

				if(ifexists == true)
				{
					nl = obj_parameternode.SelectNodes("DataType/BasicType/@Type");
					// Only exactly one Type attribute is read. A missing, repeated or unknown type
					// gives 0.
					if(nl.Count == 1)
					{
						str_datatype = nl.Item(0).InnerText;

						if(str_datatype == "STRING")
						{
							int_datatype = (int)eunion.varchar;
						}
						else if(str_datatype == "INTEGER")
						{
							int_datatype = (int)eunion.int_32;
						}
						else if(str_datatype == "DATETIME")
						{
							int_datatype = (int)eunion.datetime;
						}
						else if(str_datatype == "BOOLEAN")
						{
							int_datatype = (int)eunion.boolean;
						}
						else if(str_datatype == "CURRENCY")
						{
							int_datatype = (int)eunion.currency;
						}
					}
				
					nl = null;
				}

				return int_datatype;
			}
			
			set
			{
				XmlNodeList nl = null;

				int int_datatype = value;
				string str_datatype = "";

				if(int_datatype == (int)eunion.varchar)
				{
					str_datatype = "STRING";
				}
				else if(int_datatype == (int)eunion.int_32)
				{
					str_datatype = "INTEGER";
				}
				else if(int_datatype == (int)eunion.datetime)
				{
					str_datatype = "DATETIME";
				}
				else if(int_datatype == (int)eunion.boolean)
				{
					str_datatype = "BOOLEAN";
				}
				else if(int_datatype == (int)eunion.currency)
				{
					str_datatype = "CURRENCY";
				}
				
				// No ifexists check: the setter requires a loaded node. It only overwrites an
				// existing Type attribute and never creates one. A value with no mapping writes an
				// empty Type.
				nl = obj_parameternode.SelectNodes("DataType/BasicType/@Type");
				if(nl.Count == 1)
				{
					nl.Item(0).InnerText = str_datatype;
				}

				nl = null;
			}
		}

		/// <summary>
		/// Indicates the mode of the parameter.
		/// 0 - Named, 1 - InOut, 2 - In, 3 - Out
		/// </summary>
		public int mode
		{
			get
			{
				int int_mode = 0;
				string str_mode = "";

				if(ifexists == true)
				{
                    xmlutil.getattribute(null, obj_parameternode, "Mode", out str_mode);
					// A missing or unrecognised Mode reads as NAMED.
					int_mode = (int)epm.NAMED;
					if(str_mode == "INOUT")
					{
						int_mode = (int)epm.INOUT;
					}
					else if (str_mode == "IN")
					{
						int_mode = (int)epm.IN;
					}
					else if (str_mode == "OUT")
					{
						int_mode = (int)epm.OUT;
					}
				}

				return int_mode;
			}

			set
			{
				int int_mode = value;
				string str_mode = "";

				if(int_mode == (int)epm.INOUT)
				{
					str_mode = "INOUT";
				}
				else if (int_mode == (int)epm.IN)
				{
					str_mode = "IN";
				}
				else if (int_mode == (int)epm.OUT)
				{
					str_mode = "OUT";
				}

				// NAMED and unmapped values leave the Mode attribute as it is, so a mode can be
				// changed but not removed here.
				if(str_mode != "")
				{
                    xmlutil.setattribute(null, obj_parameternode, "Mode", str_mode);
				}
			}
		}

		/// <summary>
		/// Method will check whether the parameter is attached with form.
		/// </summary>
		public bool isformparameter
		{
			get
			{
				bool ifparameter = false;
				
				if(ifexists)
				{
					XmlNode obj_xmlformparameter = null;

					// True only when some ExtendedAttribute under the parameter holds a Form
					// element.
					obj_function.getelement(ref obj_parameternode, "ExtendedAttributes/ExtendedAttribute/Form", out obj_xmlformparameter);
					if(obj_xmlformparameter != null)
					{
						ifparameter = true;

						obj_xmlformparameter = null;
					}
				}

				return ifparameter;
			}
		}
		
		/// <summary>
		/// Represents the form id.
		/// </summary>
		public string form_id
		{
			get
			{
				if(ifexists == true)
				{
					XmlNode obj_xmlformparameter = null;
					String str_formid = null;

					// Null when no node is loaded or no Form element exists. A Form element
					// without an Id reads as whatever getattribute returns.
					obj_function.getelement(ref obj_parameternode, "ExtendedAttributes/ExtendedAttribute/Form", out obj_xmlformparameter);
					if(obj_xmlformparameter != null)
					{
                        xmlutil.getattribute(null, obj_xmlformparameter, "Id", out str_formid);
					}

					return str_formid;
				}

				return null;
			}
		}
		#endregion get/set a value from xml
		
		#region functions
		
        /// <summary>
        /// Call this function to save the parameter node to definition class.
        /// </summary>
		public void savedefinition()
		{
			if(obj_function != null)
			{
				// Every edit made through the property setters changes only the in-memory nodes.
				// This call is what persists them, and it does nothing when no deffunction is set.
				obj_function.definition_savexml();
			}
		}
		
        /// <summary>
        /// Delete the current instantiated parameter node from process definition node.
        /// </summary>
		public void delete()
		{
			if(ifexists)
			{
				// Only the in-memory document changes, and it is kept only by savedefinition. The
				// detached node stays referenced, so ifexists still reports true afterwards.
				obj_parameternode.ParentNode.RemoveChild(obj_parameternode);
			}
		}
		
        /// <summary>
        /// This method will release the loaded parameter node.
        /// </summary>
		public void closeparameter()
		{
			// Drops the reference only; the node stays in the definition document.
			obj_parameternode = null;
			int_loaded = 0;
		}
		
		#endregion functions

		#region Dispose methods
        /// <summary>
        /// Dispose the members of the class.
        /// </summary>
        /// <param name="disposedStatus">true when called from Dispose</param>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // close objects and dispose - start
                    if (initialisation && obj_function != null)
                    {
                        obj_function.Dispose();
                    }
                    obj_function = null;
                    obj_loggedinuser = null;
                    obj_db = null;
                    // close objects and dispose - end
                    IsDisposed = true;
                }
            }
        }

        /// <summary>
        /// Dispose the members of the class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already released everything, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the members of the class.
        /// </summary>
        ~defparameter()
        {
            // Passes false, so nothing is released from the finalizer thread.
            Dispose(false);
        }        
		#endregion Dispose methods
	}
	#endregion Class defparameter

    #region Class defparameterlist

    /// <summary>
    /// This class contains process parameters list collection of defparameter defintions.
    /// The list collection adds up all the process parameters into a list.
    /// </summary>
    public class defparameterlist : System.Collections.CollectionBase, IDisposable
	{
        private deffunction obj_function;
		private XmlDocument obj_xml;
		private XmlNode obj_parameternode;
		private karomidb obj_db;
		private user obj_loggedinuser;
		private bool IsDisposed;
        private bool initialisation;

		private int int_versionno;
		private string str_definitionid = "";
		private string str_processid = "";

        #region methods
        /// <summary>
        /// Constructor for a defparameterlist class.
        /// </summary>
		public defparameterlist()
		{
		}

		/// <summary>
		/// Represents the db object of the DB class Fendetec.Util.karomidb, 
		/// Contains a platform dependent code to connect to the database and execute scripts.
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
		/// Logged in user id
		/// </summary>
		public user loggedinuser
		{
			set
			{
				obj_loggedinuser = value;
			}

            get
            {
                return obj_loggedinuser;
            }
		}
        
		/// <summary>
		/// The definition id of the workflow definition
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
		/// The process id of the workflow process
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
		/// To represent the version number of the defintion.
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
        /// Represents the xml node holding the formal parameters of the process.
        /// </summary>
        public System.Xml.XmlNode xmlparameter
        {
            set
            {
                obj_parameternode = value;
            }

            get
            {
                return obj_parameternode;
            }
        }

        #endregion methods

		#region list collection methods

		/// <summary>
		/// Add method will add the list items to the Collection
		/// </summary>
		/// <param name="item">of the defparameter parameter</param>
        /// <returns></returns>
		public int Add(defparameter item)
		{
			// Returns the position at which the parameter was added.
			return List.Add(item);
		}

		/// <summary>
		/// Remove method will remove the list items to the Collection
		/// </summary>
		/// <param name="item">of the defparameter parameter</param>
		public void Remove(defparameter item)
		{
			List.Remove(item);
		}

		/// <summary>
		/// Indicates whether the item is in the Collection
		/// </summary>
		/// <param name="item">of the defparameter parameter</param>
        /// <returns></returns>
		public bool Contains(defparameter item)
		{
			return List.Contains(item);
		}

		/// <summary>
		/// Returns the position of the item in the list.
		/// </summary>
		/// <param name="item">of the defparameter parameter</param>
		/// <returns></returns>
		public int IndexOf(defparameter item) 
		{
			return List.IndexOf(item);
		}

		/// <summary>
		/// Binding the CopyTo from the list collection.
		/// </summary>
		/// <param name="array">of the type defparameter</param>
		/// <param name="index">array index</param>
		public void CopyTo(defparameter[] array, int index)
		{
			List.CopyTo(array, index);
		}

        /// <summary>
        /// Gets or sets the parameter at the given index.
        /// </summary>
        public defparameter this[int index]
        {
            get
            {
                return (defparameter)List[index];
            }

            set
            {
                List[index] = value;
            }
        }

		/// <summary>
        /// Gets list collection items to this class, Read only property.
		/// </summary>
        public System.Collections.ICollection items
		{
            get
            {
                // CollectionBase.List is this collection itself, so the returned value is live,
                // not a copy.
                return (System.Collections.ICollection)List;
            }
		}

		#endregion list collection methods

        #region functions
        /// <summary>
        /// Represents the workflow function definition class.
        /// </summary>
        public deffunction functions
        {
            get
            {
                return obj_function;
            }

            set
            {
                obj_function = value;
            }
        }

        /// <summary>
        /// Method will instantiate the function definition class.
        /// </summary>
        public void initialise_function()
        {
            // db, loggedinuser and definitionid must be set before this call, because they are
            // copied into the new deffunction before it loads. The flag makes Dispose release it.
            obj_function = new deffunction();
            obj_function.db = obj_db;
            obj_function.loggedinuser = obj_loggedinuser;
            obj_function.definitionid = definitionid;
            obj_function.loaddefinition();
            this.initialisation = true;
        }
        #endregion functions

		#region non-public methods
		
		/// <summary>
        /// Method will initialize the process parameters.
		/// </summary>
        public void initialise_parameters()
        {
            if (obj_function != null)
            {
                // The result is kept in obj_parameternode, which ifexists and the lookups below
                // read. Nothing happens when no deffunction is set.
                obj_function.getxmlnode("/Package/WorkflowProcesses/WorkflowProcess[@Id='" + processid + "']/FormalParameters", out obj_parameternode);
            }
        }
		
		/// <summary>
		/// Method will check whether the formal parameters node of the process is loaded, loading it if needed.
		/// </summary>
		public bool ifexists
		{
			get
			{
				bool parameter = false;

				// Reading this property can query the definition: it lazily loads the
				// FormalParameters node on first use. A miss is retried on every read.
				if(obj_parameternode == null)
				{ 
					initialise_parameters();
				}

				if(obj_parameternode != null)
				{ 
					parameter = true;
				}
				
				return parameter;
			}
		}
		
		/// <summary>
		/// Method to add a defparameter class for the given parameter node to the list.
		/// </summary>
		/// <param name="str_parameterid">of the id of the parameter to be added to the list</param>
		/// <param name="obj_xmlparameter">of the xmlNode of the parameter</param>
		private void add_collection(string str_parameterid, XmlNode obj_xmlparameter)
		{
			defparameter obj_defparameter = null;

			try
			{
				obj_defparameter = new defparameter();
				
				// Every child shares this list's deffunction but gets no db or loggedinuser. A
				// child therefore cannot log errors, and it never disposes the shared deffunction
				// because it never ran initialise_function.
				obj_defparameter.functions = obj_function;
				obj_defparameter.definitionid = definitionid;
				obj_defparameter.processid = processid;
				obj_defparameter.xmlparameter = obj_xmlparameter;
				
				Add(obj_defparameter);
				obj_defparameter = null;
			}
			catch(Exception e)
			{
                obj_db.logerror(e, "Fendetec.Workflow.Definition.defparameterlist.add_collection", "");
			}
			finally
			{
				obj_defparameter = null;
			}
		}
		
		#endregion non-public methods

		#region functions

		/// <summary>
		/// This method will add the process parameter collection into the list by loading all the available parameters.
		/// </summary>
		public void getparameter()
		{
            string str_parameterid = "";

			try
			{
				if(this.ifexists)
				{
					foreach(XmlNode obj_parameter in obj_parameternode.SelectNodes("FormalParameter"))
					{
                        xmlutil.getattribute(null, obj_parameter, "Id", out str_parameterid);
                        // Only a null Id skips a parameter; every other value is added.
                        if (str_parameterid != null)
                        { 
						    add_collection(str_parameterid, obj_parameter);
                        }
					}
				}
			}
			catch(Exception e)
			{
                obj_db.logerror(e, "Fendetec.Workflow.Definition.defparameterlist.getparameter", "");
			}
		}

		/// <summary>
		/// This method will get a defparameter class instance of the specified id.
		/// </summary>
		/// <param name="str_parameterid">of the id of the parameter</param>
        /// <returns></returns>
        public defparameter getparameter(string str_parameterid)
		{
			XmlNodeList obj_parameterlist = null;
			XmlNode obj_parameter = null;
			defparameter obj_defparameter = null;

			try
			{
				if(this.ifexists)
				{
					// A parameter is returned only when exactly one FormalParameter has this Id.
					// None or several matches give null.
					obj_parameterlist = obj_parameternode.SelectNodes("FormalParameter[@Id='" + str_parameterid + "']");
					if(obj_parameterlist.Count == 1)
					{
						obj_parameter = obj_parameterlist.Item(0);
						
						// The returned instance is not added to this list, so disposechilds never
						// disposes it. The caller owns it.
						obj_defparameter = new defparameter();
						obj_defparameter.db = obj_db;
						obj_defparameter.loggedinuser = obj_loggedinuser;
						obj_defparameter.definitionid = definitionid;
						obj_defparameter.processid = processid;
						obj_defparameter.functions = obj_function;
						obj_defparameter.xmlparameter = obj_parameter;
						obj_defparameter.loadby_id(str_parameterid);
					}
					
					obj_parameterlist = null;
				}
			}
			catch(Exception e)
			{
                obj_db.logerror(e, "Fendetec.Workflow.Definition.defparameterlist.getparameter", "");
			}

			return obj_defparameter;
		}
		
		/// <summary>
		/// Method will get all the parameters which is under the given form id.
		/// </summary>
		/// <param name="str_formid">of the form id of the parameter</param>
		/// <returns></returns>
		public int getformparameters(string str_formid)
		{
			XmlNode obj_xmlform = null;
			string str_parameterid = "";
			string str_formid_att = "";
			int int_return = -1;

			try
			{
				if(this.ifexists)
				{
					// Matching parameters are appended to whatever the list already holds, so
					// calling this twice adds them twice. Parameters without a Form element are
					// skipped, and the form id compare is exact and case-sensitive.
					foreach(XmlNode obj_parameter in obj_parameternode.SelectNodes("FormalParameter"))
					{
                        xmlutil.getattribute(null, obj_parameter, "Id", out str_parameterid);
                        xmlutil.getnode(null, obj_parameter, "ExtendedAttributes/ExtendedAttribute/Form", out obj_xmlform);
                        if (obj_xmlform != null)
                        { 
                            xmlutil.getattribute(null, obj_xmlform, "Id", out str_formid_att);
                            if (str_formid_att == str_formid)
                            { 
                                add_collection(str_parameterid, obj_parameter);
                            }
                        }
					}
					int_return = 0;
				}

				obj_xmlform = null;
			}
			catch(Exception e)
			{
                obj_db.logerror(e, "Fendetec.Workflow.Definition.defparameterlist.getformparameters", "");
			}
			
			return int_return;
		}

		#endregion functions

		#region Dispose methods
        /// <summary>
        /// This method will dispose and clear all the parameterlist collection items.
        /// </summary>
        private void disposechilds()
        {
            if (List.Count > 0)
            {
                // Walks from the last index down so that removing an item never shifts the items
                // not yet visited. Each child is disposed before it leaves the list.
                for (int i = List.Count - 1; i >= 0; i--)
                {
                    if (this[i] != null)
                    {
                        this[i].Dispose();
                    }
                    List.Remove(List[i]);
                }
            }
        }

        /// <summary>
        /// Dispose the members of the class.
        /// </summary>
        /// <param name="disposedStatus">true when called from Dispose</param>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // Children are disposed first, while the shared deffunction is still alive.
                    // Children built by add_collection never dispose it themselves, because their
                    // initialisation flag stays false.
                    disposechilds();
                    // close objects and dispose - start
                    if (initialisation && obj_function != null)
                    {
                        obj_function.Dispose();
                    }
                    obj_function = null;
                    obj_loggedinuser = null;
                    obj_db = null;
                    // close objects and dispose - end
                    IsDisposed = true;
                }
            }
        }

        /// <summary>
        /// Dispose the members of the class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already released everything, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the members of the class.
        /// </summary>
        ~defparameterlist()
        {
            // Passes false, so nothing is released from the finalizer thread.
            Dispose(false);
        }        
		#endregion Dispose methods
	}

	#endregion Parameterlist collection

    #region Class defparticipant
    /// <summary>
    /// This method defparticipant class will hold the process participant defintions.
    /// The process definition contains a list of participants which are instantiated in this class.
    /// </summary>
    public class defparticipant : IDisposable
	{
		private Fendetec.Util.karomidb obj_db;
		private Fendetec.Security.user obj_loggedinuser;
        private deffunction obj_function;
		private XmlNode obj_xmlparticipant;
		private bool IsDisposed;
        private bool initialisation;

		private int int_versionno;
        private string str_definitionid = "";
		private string str_processid = "";

		#region member properties
        /// <summary>
        /// Constructor for defparticipant class.
        /// </summary>
		public defparticipant()
		{
		}
		
		/// <summary>
		/// Represents the db object of the DB class Fendetec.Util.karomidb, 
		/// Contains a platform dependent code to connect to the database and execute scripts.
		/// </summary>
		public Fendetec.Util.karomidb db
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
        /// Logged in user id
        /// </summary>
        public Fendetec.Security.user loggedinuser
		{
			set
			{
				obj_loggedinuser = value;
			}

            get
            {
                return obj_loggedinuser;
            }
		}
        
        /// <summary>
        /// Represents the workflow function definition class.
        /// </summary>
        public deffunction functions
        {
            get
            {
                return obj_function;
            }

            set
            {
                obj_function = value;
            }
        }

		/// <summary>
		/// The definition id of the workflow definition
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
		/// To represent the version number of the defintion.
		/// </summary>
		public int versionno
		{
			// Write-only; nothing in this class reads the value.
			set
			{
				int_versionno = value;
			}
		}

		/// <summary>
		/// The process id of the workflow process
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
        /// Indicates the participant id.
        /// </summary>
        public string participantid
        {
            get
            {
                // Null when no participant node is loaded, unlike "" for a node without an Id.
                if (ifexists == true)
                {
                    string str_participantid = "";
                    xmlutil.getattribute(null, obj_xmlparticipant, "Id", out str_participantid);
                    return str_participantid;
                }

                return null;
            }
        }

        /// <summary>
        /// Represents an xml node for the participant definition.
        /// </summary>
        public System.Xml.XmlNode xmlparticipant
        {
            set
            {
                obj_xmlparticipant = value;
            }
        }
        #endregion member properties

        #region member methods
        /// <summary>
        /// Method will instantiate the function definition class.
        /// </summary>
        public void initialise_function()
        {
            // db, loggedinuser and definitionid must be set before this call, because they are
            // copied into the new deffunction before it loads. The flag makes Dispose release it.
            obj_function = new deffunction();
            obj_function.db = obj_db;
            obj_function.loggedinuser = obj_loggedinuser;
            obj_function.definitionid = definitionid;
            obj_function.loaddefinition();
            this.initialisation = true;
        }

		/// <summary>
		/// Method will check whether the participant xml is loaded.
		/// </summary>
		public bool ifexists
		{
			get
			{
				// Loaded means a node reference is held. The node may already have been detached
				// by delete.
				if(obj_xmlparticipant != null)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Gets the name of the participant as a string.
		/// </summary>
		public string name
		{
			get
			{
				// Null when no participant node is loaded.
				if(ifexists == true)
				{
					string str_participantname = "";
                    xmlutil.getattribute(null, obj_xmlparticipant, "Name", out str_participantname);
					return str_participantname;
				}

				return null;
			}
		}

		/// <summary>
		/// Represents the type of the Participant in an integer.
		/// </summary>
		public int participant_type
		{
			get
			{
				int int_ptype = 0;
				string str_type = "";
				
				// No ifexists check here: reading this with no participant node loaded throws.
				// Only the first ParticipantType counts, and a missing or unknown Type reads as 0.
				XmlNodeList nl_nodes = obj_xmlparticipant.SelectNodes("ParticipantType");
				if(nl_nodes.Count > 0)
				{
					XmlNode nd_node = nl_nodes.Item(0);
                    xmlutil.getattribute(null, nd_node, "Type", out str_type);
					
					if(str_type == "RESOURCE_SET")
					{
						int_ptype = (int)eparticipanttype.ResourceSet;
					}
					else if(str_type == "RESOURCE")
					{
						int_ptype = (int)eparticipanttype.Resource;
					}
					else if(str_type == "ROLE")
					{
						int_ptype = (int)eparticipanttype.Role;
					}
					else if(str_type == "ORGANIZATIONAL_UNIT")
					{
						int_ptype = (int)eparticipanttype.OrganizationalUnit;
					}
					else if(str_type == "HUMAN")
					{
						int_ptype = (int)eparticipanttype.Human;
					}
					else if(str_type == "SYSTEM")
					{
						int_ptype = (int)eparticipanttype.System;
					}
					else if(str_type == "MAILID")
					{
						int_ptype = (int)eparticipanttype.Mailid;
					}

					nd_node = null;
				}

				nl_nodes = null;
				return int_ptype;
			}
			
			set
			{
				string child = "";
				// The getter runs first, so setting the current type leaves the xml untouched. Any
				// other value removes the old ParticipantType and adds a new one.
				if(participant_type != value)
				{
					XmlNode obj_childnode = null;

					obj_function.deletenode(ref obj_xmlparticipant, "ParticipantType");
					child = "<ParticipantType ";
					
					if(value == (int)eparticipanttype.Human)
					{
						child += "Type=\"HUMAN\"";
					}
					else if(value == (int)eparticipanttype.OrganizationalUnit)
					{
						child += "Type=\"ORGANIZATIONAL_UNIT\"";
					}
					else if(value == (int)eparticipanttype.ResourceSet)
					{
						child += "Type=\"RESOURCE_SET\"";
					}
					else if(value == (int)eparticipanttype.Resource)
					{
						child += "Type=\"RESOURCE\"";
					}
					else if(value == (int)eparticipanttype.Role)
					{
						child += "Type=\"ROLE\"";
					}
					else if(value == (int)eparticipanttype.Mailid)
					{
						child += "Type=\"MAILID\"";
					}
					else if(value == (int)eparticipanttype.System)
					{
						child += "Type=\"SYSTEM\"";
					}
					
					// A value with no branch above produces a ParticipantType element with no Type
					// attribute, which reads back as 0.
					child += " />";
					obj_function.addelement(ref obj_xmlparticipant, child, out obj_childnode);					
					obj_childnode = null;
				}
			}
		}

		/// <summary>
		/// Represents the location of the participant.
		/// </summary>
		public string location
		{
			get
			{
				if(ifexists == true)
				{
					string location = "";

					// Location exists only for Role participants. Other types read "" and ignore
					// writes.
					if(participant_type == (int)eparticipanttype.Role)
					{
						XmlNodeList obj_roletype = obj_xmlparticipant.SelectNodes("ExtendedAttributes/ExtendedAttribute/Role");
						if(obj_roletype.Count > 0)
						{
							XmlNode obj_role = obj_roletype.Item(0);
                            xmlutil.getattribute(null, obj_role, "Location", out location);
							
							obj_role = null;
						}

						obj_roletype = null;
					}

					return location;
				}

				return null;
			}
		
			set
			{
				if(ifexists == true)
				{
					if(participant_type == (int)eparticipanttype.Role)
					{
						XmlNode obj_role = null;

						obj_function.getxmlnode(ref obj_xmlparticipant, "ExtendedAttributes/ExtendedAttribute/Role", out obj_role);
						if(obj_role != null)
						{
                            xmlutil.setattribute(null, obj_role, "Location", value);
						}
						else
						{
							// Add role node to the xml - start
							XmlNode obj_childnode=null;

							// With no Role element yet, the template from role_extendedattribute
							// is added. The lookup is then repeated so that Location lands on the
							// new element.
							obj_function.addelement(ref obj_xmlparticipant, role_extendedattribute(), out obj_childnode);					
							obj_childnode = null;

							obj_function.getxmlnode(ref obj_xmlparticipant, "ExtendedAttributes/ExtendedAttribute/Role", out obj_role);
							if(obj_role != null)
							{
                                xmlutil.setattribute(null, obj_role, "Location", value);
							}
							// Add role node to the xml - end
						}

						obj_role = null;
					}
				}
			}
		}
		
		/// <summary>
		/// Represents the department of the participant.
		/// </summary>
		public string department
		{
			get
			{
				if(ifexists == true)
				{
					string department = "";

					// Department exists only for Role participants. Other types read "" and ignore
					// writes.
					if(participant_type == (int)eparticipanttype.Role)
					{
						XmlNodeList obj_roletype = obj_xmlparticipant.SelectNodes("ExtendedAttributes/ExtendedAttribute/Role");
						if(obj_roletype.Count > 0)
						{
							XmlNode obj_role = obj_roletype.Item(0);
                            xmlutil.getattribute(null, obj_role, "Department", out department);
							
							obj_role = null;
						}

						obj_roletype = null;
					}

					return department;
				}

				return null;
			}
		
			set
			{
				if(ifexists == true)
				{
					if(participant_type == (int)eparticipanttype.Role)
					{
						XmlNode obj_role = null;

						obj_function.getxmlnode(ref obj_xmlparticipant, "ExtendedAttributes/ExtendedAttribute/Role", out obj_role);
						if(obj_role != null)
						{
                            xmlutil.setattribute(null, obj_role, "Department", value);
						}
						else
						{
							// Add role node to the xml - start
							XmlNode obj_childnode=null;

							// With no Role element yet, the template from role_extendedattribute
							// is added. The lookup is then repeated so that Department lands on
							// the new element.
							obj_function.addelement(ref obj_xmlparticipant, role_extendedattribute(), out obj_childnode);					
							obj_childnode = null;

							obj_function.getxmlnode(ref obj_xmlparticipant, "ExtendedAttributes/ExtendedAttribute/Role", out obj_role);
							if(obj_role != null)
							{
                                xmlutil.setattribute(null, obj_role, "Department", value);
							}
							// Add role node to the xml - end
						}

						obj_role = null;
					}
				}
			}
		}

		/// <summary>
		/// Indicates the description of the participant.
		/// </summary>
		public string participant_description
		{
			get
			{
				if(ifexists == true)
				{
					string str_participantdescription = "";

					XmlNodeList nl_nodes = null;
					nl_nodes = obj_xmlparticipant.SelectNodes("Description");
					
					if(nl_nodes.Count > 0)
					{
						str_participantdescription = nl_nodes.Item(0).InnerText;
					}

					nl_nodes = null;
					return str_participantdescription;
				}

				return null;
			}
		}

		/// <summary>
		/// Indicates the reference of the participant.
		/// </summary>
		public string participant_reference
		{
			get
			{
				if(ifexists == true)
				{
				}

				return null;
			}
		}
	
		/// <summary>
		/// Indicates the extended attribute of the participant.
		/// </summary>
		public string participant_extended
		{
			get
			{
				if(ifexists == true)
				{
					XmlNodeList nl_nodes = null;
					string str_processdescription = "";

					nl_nodes = obj_xmlparticipant.SelectNodes("ExtendedAttributes");
					if(nl_nodes.Count > 0)
					{
						str_processdescription = nl_nodes.Item(0).InnerXml;
					}

					nl_nodes = null;
					return str_processdescription;
				}

				return null;
			}
		}
		
		/// <summary>
		/// Represents the parameters of the role of the participant.
		/// </summary>
		public string role_parameters
		{
			get
			{
				if(ifexists == true)
				{
					XmlNode obj_role = null;
					
					string str_parameters = "<Parameters>";

					if(participant_type == (int)eparticipanttype.Role)
					{
						obj_function.getxmlnode(ref obj_xmlparticipant, "ExtendedAttributes/ExtendedAttribute/Role", out obj_role);

						if(obj_role != null && obj_role.Attributes.Count > 0)
						{
							for(int i = 0; i < obj_role.Attributes.Count; i++)
							{
								// Location and Department are left out because they have their own
								// properties. Example: Role Location="A" Department="B" Grade="3"
								// gives "<Parameters><Parameter name='Grade' value='3'
								// /></Parameters>".
								if(obj_role.Attributes.Item(i).Name != "Location" && obj_role.Attributes.Item(i).Name != "Department")
								{
									str_parameters += "<Parameter name='" + obj_role.Attributes.Item(i).Name + "' value='" + obj_role.Attributes.Item(i).Value + "' />";
								}
							}
						}
						
						obj_role = null;
					}

					// A participant that is not a Role, or that has no Role element, still yields
					// "<Parameters></Parameters>", never null.
					str_parameters += "</Parameters>";

					return str_parameters;
				}

				return null;
			}
			
			set
			{
				if(ifexists == true)
				{
					if(participant_type == (int)eparticipanttype.Role)
					{
						XmlNode obj_role = null;
						XmlDocument obj_xml_param = new XmlDocument();
						string str_key = "";
						string str_value = "";

						// value must be well-formed XML or LoadXml throws. That exception is not
						// caught here and reaches the caller.
						obj_xml_param.LoadXml(value);

						obj_function.getxmlnode(ref obj_xmlparticipant, "ExtendedAttributes/ExtendedAttribute/Role", out obj_role);
						// Each name/value pair sets or overwrites that attribute on the Role
						// element. Attributes not named in value are kept. Unlike location and
						// department, this setter never creates a missing Role element, so nothing
						// is written when none exists.
						if(obj_role != null && obj_xml_param.OuterXml != "")
						{
						   	foreach(XmlNode obj_xml_paramnode in obj_xml_param.SelectNodes("/Parameters/Parameter"))
							{
                                xmlutil.getattribute(null, obj_xml_paramnode, "name", out str_key);
								xmlutil.getattribute(null, obj_xml_paramnode, "value", out str_value);
								xmlutil.setattribute(null, obj_role, str_key, str_value);
							}
						}

						obj_role = null;
						obj_xml_param = null;
					}
				}
			}
		}
		
		#endregion member methods

		#region non-public methods

		/// <summary>
		/// Method will load the Participant depending on the ID of the Participant.
		/// </summary>
        /// <param name="str_participantid">of the id of the participant</param>
        /// <returns></returns>
		public int loadparticipant(string str_participantid)
		{
			int int_return = -1;

			try
			{
				if(obj_function != null)
				{
					obj_function.getxmlnode("/Package/WorkflowProcesses/WorkflowProcess[@Id='" + processid + "']/Participants/Participant[@Id='" + str_participantid + "']", out obj_xmlparticipant);
					
					// 0 means the query ran, not that a participant was found; check ifexists
					// afterwards. -1 means no deffunction was available or the query threw.
					int_return = 0;
				}
			}
			catch(Exception e)
			{
                obj_db.logerror(e, "Fendetec.Workflow.Definition.defparticipant.loadparticipant", "");
			}

			return int_return;
		}

		/// <summary>
		/// Method will give an xml representative string of the role extendedattrubute of the participant.
		/// </summary>
		/// <returns></returns>
		public string role_extendedattribute()
		{
			// Template with empty Location and Department. The location and department setters add
			// it when a Role participant has no Role element yet, then fill in one attribute.
			string xml = "";

			try
			{
				xml = "<ExtendedAttributes><ExtendedAttribute Name=\"Roledetails\">";
				xml += "<Role Location=\"\" Department=\"\"/>";
				xml += "</ExtendedAttribute></ExtendedAttributes>";
			}
			catch(Exception e)
			{
                obj_db.logerror(e, "Fendetec.Workflow.Definition.defparticipant.role_extendedattribute", "");
			}

			return xml;
		}

		#endregion non-public methods

		#region public methods

		/// <summary>
		/// Method will delete the participant.
		/// </summary>
		/// <returns></returns>
		public int delete()
		{
			int int_return = -1;

			try
			{
				if(ifexists == true)
				{
					// Only the in-memory document changes; the deletion is kept only once the
					// definition is saved through the deffunction. The detached node stays
					// referenced, so ifexists remains true.
					obj_xmlparticipant.ParentNode.RemoveChild(obj_xmlparticipant);
					int_return = 0;
				}
			}
			catch(Exception e)
			{
                obj_db.logerror(e, "Fendetec.Workflow.Definition.defparticipant.delete", "");
			}

			return int_return;
		}

		#endregion public methods

		#region Dispose methods
        /// <summary>
        /// Dispose the members of the class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already released everything, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the members of the class.
        /// </summary>
        /// <param name="disposedStatus">true when called from Dispose</param>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // close objects and dispose - start
                    if (initialisation && obj_function != null)
                    {
                        obj_function.Dispose();
                    }
                    obj_function = null;
                    // Unlike the other classes, this also drops the participant node.
                    obj_xmlparticipant = null;
                    obj_loggedinuser = null;
                    obj_db = null;
                    // close objects and dispose - end
                    IsDisposed = true;
                }
            }
        }

        /// <summary>
        /// Dispose the members of the class.
        /// </summary>
        ~defparticipant()
        {
            // Passes false, so nothing is released from the finalizer thread.
            Dispose(false);
        }
		#endregion Dispose methods
	}
	#endregion defparticipant
}
