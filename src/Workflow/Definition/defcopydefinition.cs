/*
 * Makes a copy of a stored workflow definition's XML under a new definition id and package name,
 * giving fresh identifiers to the parts inside it. copydefinitionxml reads the source XML from
 * wf_definition and sets the root's id and name. It then gives each WorkflowProcess a new Id and
 * passes that process to updateworkflow. updateworkflow runs a fixed series of passes, each
 * renumbering one kind of element and patching the places that point to the old id. Callers must
 * set db and loggedinuser first, because every pass reads obj_user.user_kid and every failure is
 * logged through obj_db. Each pass catches and logs its own exceptions, so the rewritten XML can
 * come back with only some passes applied.
 */
using Fendetec.Util;
using Fendetec.Security;
using System;
using System.Data;
using System.Xml;

namespace Fendetec.Workflow.Definition
{
	public class defcopydefinition : IDisposable
	{
		/// <summary>
		/// Runs the source query and logs errors for every method. Set it through the db property
		/// before calling copydefinitionxml.
		/// </summary>
		private Fendetec.Util.karomidb obj_db;
		/// <summary>
		/// Its user_kid is passed to getuniquenumber each time a new id is generated.
		/// </summary>
		private Fendetec.Security.user obj_user;
		private System.Data.DataSet obj_dataset;
		/// <summary>
		/// Makes Dispose(bool) clear the references only once.
		/// </summary>
		private bool IsDisposed = false;

		public defcopydefinition()
		{
		}
		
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

		public Fendetec.Security.user loggedinuser
		{
			set
			{
				obj_user = value;
			}
			get
			{
				return obj_user;
			}

		}
		/// <summary>
		/// Function will copy standard xml from package type to 
		/// started package
		/// </summary>
		public int copydefinitionxml(string str_copydefinitionid, 
									string str_newdefinitionid, 
									string str_packagemname,
									out string str_updatedefxml)
		{
			// Keeps -1 only if an exception is thrown before GetSingleValue returns. Otherwise the
			// method returns GetSingleValue's code, even when parsing or rewriting fails later.
			int int_returnvalue = -1;
			string str_actualxml = "";
			// Set to empty first so the caller gets "" whenever an exception happens before
			// OuterXml is read.
			str_updatedefxml = "";		
			string str_sqlstmt = "";
			System.Xml.XmlDocument xd_doc = null;
				
			System.Xml.XmlNodeList xn_procesinstancelist = null;
			System.Xml.XmlNode  xn_procesinstnode = null;
			string str_accesslevel = "";
			string str_procesinstanceid = "";
			string str_newinstanceid = "";
			try
			{
				//get the table data from definiton
				str_sqlstmt = "Select definition_xml from " + obj_db.configdb +
								"wf_definition " + obj_db.nolock +
								"where definition_id='" + 
								str_copydefinitionid.Replace("'", "''") + "'";
                // The query above doubles single quotes in the source id so the id stays inside
                // the SQL literal. configdb and nolock come from the db object and are placed
                // around the table name.
                int_returnvalue = obj_db.GetSingleValue(str_sqlstmt, 0, out str_actualxml);

				//parse the xml
				xd_doc = new System.Xml.XmlDocument();
				// LoadXml throws on an empty or malformed string. The catch below logs it, and the
				// out XML stays "".
				xd_doc.LoadXml(str_actualxml);

				if(xd_doc.HasChildNodes == true)
				{
					//1. change the definition id and package name
					xn_procesinstnode = xd_doc.DocumentElement;
					// The id and name attributes go on the document element itself. The process
					// ids below may reuse str_newdefinitionid.
					xmlutil.setattribute(null, xn_procesinstnode,
										"id", str_newdefinitionid);
					
					xmlutil.setattribute(null, xn_procesinstnode,
										"name", str_packagemname);

					//2. loop thru all processes and change the process id
					xn_procesinstancelist = 
						xn_procesinstnode.SelectNodes("WorkflowProcesses/WorkflowProcess");
					// The processes are found relative to the root, so every WorkflowProcess under
					// WorkflowProcesses is visited once, in document order.
					for (int i = 0; i < xn_procesinstancelist.Count; i++) 
					{
						System.Xml.XmlNode xn_processnode = xn_procesinstancelist.Item(i);
						//get the proces instance id
						xmlutil.getattribute(null, xn_processnode,
											"AccessLevel", out str_accesslevel);

						xmlutil.getattribute(null, xn_processnode,"Id", out str_procesinstanceid);

						// Worked example: with new definition id "D2", a process with AccessLevel
						// "PUBLIC" gets Id "D2". A process with "PRIVATE", any other value, or no
						// value gets a fresh unique number instead.
						if(str_accesslevel == "PUBLIC")
						{
							str_newinstanceid = str_newdefinitionid;
						}
						else
						{
							str_newinstanceid = Fendetec.Util.glbfunctions.getuniquenumber(
													obj_user.user_kid);
						}
						// The new process id is set before the sub-process pass. That pass gets
						// the root, not this process node, so its search covers the whole
						// definition.
						xmlutil.setattribute(null, xn_processnode,
											"Id", str_newinstanceid);
						//update the process instance id for sub process
						updatesubprocessid(ref xn_procesinstnode,
										str_accesslevel, str_newinstanceid);
						//update each activites in process
						updateworkflow(ref xn_processnode);
					}

		            // The result is taken from the document element, so it has no XML declaration.
		            str_updatedefxml = xn_procesinstnode.OuterXml;
		                
					//code to clear the object
					xn_procesinstnode = null;
					xn_procesinstancelist = null;
					xd_doc = null;
				}
            }
			catch(Exception e)
			{
				// The exception is logged and not rethrown, so the caller sees only the return
				// code and whatever is in str_updatedefxml.
				obj_db.logerror(e,
						"Fendetec.Workflow.Definition.defcopydefinition.copydefinitionxml",
						"");
			}
			return int_returnvalue;
		}


		/// <summary>
		/// The order matters. Activities are renumbered, and their transition From/To values
		/// patched, before transitions get new Ids. Email ids are replaced in exception Mailid text
		/// before the exceptions themselves are renumbered. Exception ids are patched into
		/// deadlines before the deadlines are renumbered. Participants come last, so their ids are
		/// replaced in Performer, email To and escalation text after those elements were already
		/// renumbered.
		/// </summary>
		private void updateworkflow(ref System.Xml.XmlNode obj_node)
		{	
			try
			{

				updateactivity(ref obj_node);
				updatetransitionid(ref obj_node);
				updateapplication(ref obj_node);
				updateemail(ref obj_node);
				updateevent(ref obj_node);
				updatedeadline(ref obj_node);
				updateparticipant(ref obj_node); 				 
			}
			catch(Exception e)
			{
				obj_db.logerror(e, "Fendetec.Workflow.Definition.defcopydefinition.updateworkflow", "");
			}
		}

		/// <summary>
		/// Function will update the subprocessid
		/// Used only in case of private process.
		/// </summary>
		private void updatesubprocessid(ref System.Xml.XmlNode obj_node, 
										string str_accesslevel, 
										string str_newinstanceid)
		{
			System.Xml.XmlNodeList obj_nodelist = null;
			System.Xml.XmlNode obj_childnode = null;
			try
			{
				//check whether private or standard
				if(str_accesslevel == "PRIVATE")
				{
					// Only for a PRIVATE process does anything change. The path starts at the
					// root, so it matches SubFlow elements in every process, but only the first
					// match in document order gets the new Id.
					obj_nodelist = obj_node.SelectNodes("WorkflowProcesses/WorkflowProcess/Activities/Activity/Implementation/SubFlow");
					if(obj_nodelist.Count > 0)
					{
						obj_childnode = obj_nodelist.Item(0);
						xmlutil.setattribute(null,obj_childnode , "Id",str_newinstanceid);
					}
				}
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.Definition.updatesubprocessid","");
			}
		}

		/// <summary>
		/// Gives each Activity in this process a new unique Id, except Ids "1" and "2", which are
		/// kept. After each renaming it calls updatetransition so that transitions still point to
		/// the renamed activity.
		/// </summary>
		private void updateactivity(ref System.Xml.XmlNode obj_node)
		{
			System.Xml.XmlNodeList obj_nodelist = null;
			System.Xml.XmlNode obj_childnode = null;
			string str_eactivityid = "";
			string str_nactivityid = "";
			try
			{
				obj_nodelist = obj_node.SelectNodes("Activities/Activity");
				for(int i =0; i < obj_nodelist.Count;i++)
				{
					obj_childnode = obj_nodelist.Item(i);
					//get old id
					xmlutil.getattribute(null, obj_childnode, "Id", out str_eactivityid);

					// Example: activities with Ids "1", "2" and "17". Only "17" is replaced, say
					// by N, and transitions with From or To "17" are then changed to N.
					if(str_eactivityid != "1" && str_eactivityid != "2")
					{
						//generate the new id
						str_nactivityid = glbfunctions.getuniquenumber(obj_user.user_kid);
						xmlutil.setattribute(null,obj_childnode,"Id", str_nactivityid);
						
						//call the function to update the transition also
						updatetransition(ref obj_node, str_eactivityid, str_nactivityid);
						}
					}
				}catch(Exception e)
				{
					obj_db.logerror(e,"Fendetec.Workflow.Definition.deftemplate.updateactivity","");
				}
			}

		/// <summary>
		/// Finds the transitions whose From or To equals the old activity id and switches those
		/// ends to the new id. The XPath predicate is built by placing the old id inside quotes.
		/// </summary>
		private void updatetransition(ref System.Xml.XmlNode obj_node, 
										string str_eactivityid, 
										string str_nactivityid)
		{
			System.Xml.XmlNodeList obj_nodelist = null;
			string str_value = "";
			try
			{
				obj_nodelist = obj_node.SelectNodes("Transitions/Transition[@From = '" + 
											str_eactivityid + "' or @To = '" + str_eactivityid + "']");
				if(obj_nodelist.Count > 0)
				{
					foreach(System.Xml.XmlNode obj_childnode in obj_nodelist)
					{
						xmlutil.getattribute(null, obj_childnode, "From", out str_value);
						// A From of "1" or a To of "2" is never rewritten. Example: From="17"
						// To="2" with old id 17 becomes From=N To="2".
						if(str_value != "1" && str_value == str_eactivityid)
						{
							xmlutil.setattribute(null,obj_childnode,"From", str_nactivityid);
						}

						xmlutil.getattribute(null, obj_childnode, "To", out str_value);
						if(str_value != "2" && str_value == str_eactivityid)
						{
							xmlutil.setattribute(null,obj_childnode,"To", str_nactivityid);
						}
					}
				}
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.Definition.defcopydefinition.updatetransition","");
			}

		}
		/// <summary>
		/// Every Transition gets a fresh Id. No other method here looks up transitions by Id, so
		/// nothing else is patched.
		/// </summary>
		private void updatetransitionid(ref System.Xml.XmlNode obj_node)
		{
			System.Xml.XmlNodeList obj_nodelist = null;
			string str_nactivityid = "";
			try
			{
				obj_nodelist = obj_node.SelectNodes("Transitions/Transition");
				if(obj_nodelist.Count > 0)
				{
					foreach(System.Xml.XmlNode obj_childnode in obj_nodelist)
					{
						//generate the new id
						str_nactivityid = glbfunctions.getuniquenumber(obj_user.user_kid);
						xmlutil.setattribute(null, obj_childnode, "Id", str_nactivityid);
					}
				}
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.Definition.defcopydefinition.updatetransitionid","");
			}

		}

		/// <summary>
		/// For each Application, a new Id is set. Then every Implementation/Tool in this process's
		/// activities whose Id equals the old application id gets the new one. Example: Application
		/// "A5" becomes N, and a Tool with Id "A5" becomes N.
		/// </summary>
		private void updateapplication(ref System.Xml.XmlNode obj_node)
		{
			System.Xml.XmlNodeList obj_nodelist = null;
			System.Xml.XmlNodeList obj_nodelist2 = null;
			System.Xml.XmlNodeList obj_nodelist3 = null;
			string str_eappid = "";
			string str_nappid = "";
			string str_toolid = "";

			try
			{
				obj_nodelist = obj_node.SelectNodes("Applications/Application");
				if(obj_nodelist.Count > 0)
				{
					foreach(System.Xml.XmlNode obj_childnode in obj_nodelist)
					{
						//old id
						xmlutil.getattribute(null, obj_childnode, "Id", out str_eappid);

						//generate the new id
						str_nappid = glbfunctions.getuniquenumber(obj_user.user_kid);
						xmlutil.setattribute(null, obj_childnode, "Id", str_nappid);

						//update in Activitity subsection
						//get all activities
						obj_nodelist2 = obj_node.SelectNodes("Activities/Activity");
						if(obj_nodelist2.Count > 0)
						{
							foreach(System.Xml.XmlNode obj_childnode2 in obj_nodelist2)
							{
								obj_nodelist3 = obj_childnode2.SelectNodes("Implementation/Tool");
								if(obj_nodelist3.Count > 0)
								{
									foreach(System.Xml.XmlNode obj_childnode3 in obj_nodelist3)
									{
										xmlutil.getattribute(null, obj_childnode3, "Id", out str_toolid);
										if(str_toolid == str_eappid)
										{
											xmlutil.setattribute(null, obj_childnode3, "Id", str_nappid);
										}
									}
								}
							}
						}
					}
				}
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.Definition.defcopydefinition.updatetransitionid","");
			}
		}

		/// <summary>
		/// Gives every Email under the "Mails" extended attribute a new Id. Each time, it replaces
		/// every occurrence of the old email id inside the Mailid text of every Exception under
		/// "Exceptions".
		/// </summary>
		private void updateemail(ref System.Xml.XmlNode obj_node)
		{
			System.Xml.XmlNodeList obj_nodelist = null;
			System.Xml.XmlNodeList obj_nodelist2 = null;
			string str_eemailid = "";
			string str_nemailid = "";
			string str_exceptioninfo = "";
			try
			{
				obj_nodelist = obj_node.SelectNodes("ExtendedAttributes/ExtendedAttribute[@Name='Mails']/Email");
				if(obj_nodelist.Count > 0)
				{
					foreach(System.Xml.XmlNode obj_childnode in obj_nodelist)
					{
						//old id
						xmlutil.getattribute(null, obj_childnode, "Id", out str_eemailid);

						//generate the new id
						str_nemailid = glbfunctions.getuniquenumber(obj_user.user_kid);
						xmlutil.setattribute(null, obj_childnode, "Id", str_nemailid);

						obj_nodelist2 = obj_node.SelectNodes("ExtendedAttributes/ExtendedAttribute[@Name='Exceptions']/Exception");
						if(obj_nodelist2.Count > 0)
						{
							foreach(System.Xml.XmlNode obj_childnode2 in obj_nodelist2)
							{
								// If an Exception has no Mailid child, SelectSingleNode returns
								// null and this line throws. The catch then ends the whole pass,
								// and the remaining emails are left with their old ids.
								str_exceptioninfo = obj_childnode2.SelectSingleNode("Mailid").InnerText;
								obj_childnode2.SelectSingleNode("Mailid").InnerText = str_exceptioninfo.Replace(str_eemailid,str_nemailid);
							}
						}	
					}
				}
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.Definition.defcopydefinition.updateemail","");
			}
		}

		/// <summary>
		/// Renumbers each Exception under "Exceptions". Any Deadline in this process's activities
		/// whose ExceptionName text exactly equals the old Id gets the new one.
		/// </summary>
		private void updateevent(ref System.Xml.XmlNode obj_node)
		{
			System.Xml.XmlNodeList obj_nodelist = null;
			System.Xml.XmlNodeList obj_nodelist2 = null;
			string str_exceptionname = "";
			string str_nexceptionname = "";
			try
			{
				obj_nodelist = obj_node.SelectNodes("ExtendedAttributes/ExtendedAttribute[@Name='Exceptions']/Exception");
				if(obj_nodelist.Count > 0)
				{
					foreach(System.Xml.XmlNode obj_childnode in obj_nodelist)
					{
						//old name
						xmlutil.getattribute(null, obj_childnode, "Id", out str_exceptionname);

						//generate the new name
						str_nexceptionname = glbfunctions.getuniquenumber(obj_user.user_kid);
						xmlutil.setattribute(null, obj_childnode, "Id", str_nexceptionname);
						
						obj_nodelist2 = obj_node.SelectNodes("Activities/Activity");
						if(obj_nodelist2.Count > 0)
						{
							foreach(System.Xml.XmlNode obj_childnode2 in obj_nodelist2)
							{
								foreach(System.Xml.XmlNode obj_childnode3 in  obj_childnode2.SelectNodes("Deadline"))
								{
									// A Deadline with no ExceptionName child throws here, and the
									// catch stops the remaining exceptions from being renumbered.
									if(obj_childnode3.SelectSingleNode("ExceptionName").InnerText == str_exceptionname)
									{
										obj_childnode3.SelectSingleNode("ExceptionName").InnerText = str_nexceptionname;
									}
								}
							}
							obj_nodelist2 = null;
						}
					}
					obj_nodelist = null;
				}
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.Definition.defcopydefinition.updateevent","");
			}
		}

		/// <summary>
		/// Gives every Deadline in every activity a fresh Id. This runs after updateevent, which
		/// matched deadlines by ExceptionName text, not by Id.
		/// </summary>
		private void updatedeadline(ref System.Xml.XmlNode obj_node)
		{
			System.Xml.XmlNodeList obj_nodelist = null;
			string str_deadlinename = "";
			string str_ndeadlinename = "";
			try
			{
				obj_nodelist = obj_node.SelectNodes("Activities/Activity/Deadline");
				if(obj_nodelist.Count > 0)
				{
					foreach(System.Xml.XmlNode obj_childnode in obj_nodelist)
					{
						//old name
						xmlutil.getattribute(null, obj_childnode, "Id", out str_deadlinename);

						//generate the new name
						str_ndeadlinename = glbfunctions.getuniquenumber(obj_user.user_kid);
						xmlutil.setattribute(null, obj_childnode, "Id", str_ndeadlinename);
		
					}
					obj_nodelist = null;
				}
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.Definition.defcopydefinition.updatedeadline","");
			}
		}

		/// <summary>
		/// For each Participant, sets a new Id and replaces the old id wherever it appears in each
		/// activity's Performer text. Then it calls updateemailparticipants to do the same in email
		/// recipients and escalation performers.
		/// </summary>
		private void updateparticipant(ref System.Xml.XmlNode obj_node)
		{
			System.Xml.XmlNodeList obj_nodelist = null;			
			System.Xml.XmlNodeList obj_nodelist2 = null;			
			System.Xml.XmlNodeList obj_nodelist3 = null;			
			string str_ePID = "";
			string str_nPID = "";

			try
			{
				obj_nodelist = obj_node.SelectNodes("Participants/Participant");
				if(obj_nodelist.Count > 0)
				{
					foreach(System.Xml.XmlNode obj_childnode in obj_nodelist)
					{
						//old id
						xmlutil.getattribute(null, obj_childnode, "Id", out str_ePID);

						//generate the new id
						str_nPID = glbfunctions.getuniquenumber(obj_user.user_kid);
						xmlutil.setattribute(null, obj_childnode, "Id", str_nPID);

						//update in activity
						obj_nodelist2 = obj_node.SelectNodes("Activities/Activity");
						if(obj_nodelist2.Count > 0)
						{
							foreach(System.Xml.XmlNode obj_childnode2 in obj_nodelist2)
							{
								obj_nodelist3 = obj_childnode2.SelectNodes("Performer");
								if(obj_nodelist3.Count > 0)
								{
									foreach(System.Xml.XmlNode obj_childnode3 in obj_nodelist3)
									{
										string str_performer2 = "";
										str_performer2 = obj_childnode3.InnerText;

										// This is a text replace over the whole Performer content,
										// so the old id is replaced even when it is only part of a
										// longer list.
										obj_childnode3.InnerText = str_performer2.Replace(str_ePID, str_nPID);
									}
									obj_nodelist3 = null;
								}
							}
							obj_nodelist2 = null;
						}	
						
						updateemailparticipants(ref obj_node, str_ePID, str_nPID);

					}
					obj_nodelist = null;
				}
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.Definition.defcopydefinition.updateparticipant","");
			}
		}

		/// <summary>
		/// Replaces the old participant id in the To text of each Mails email and in the
		/// Escalate/Performer text of each Exception. A missing To or Escalate/Performer child
		/// makes SelectSingleNode return null, which throws and ends this pass through the catch.
		/// </summary>
		private void updateemailparticipants(ref System.Xml.XmlNode obj_node, string str_ePID, string str_nPID)
		{
			System.Xml.XmlNodeList obj_nodelist = null;
			System.Xml.XmlNodeList obj_nodelist2 = null;
			try
			{
				//update in emails
				obj_nodelist = obj_node.SelectNodes("ExtendedAttributes/ExtendedAttribute[@Name='Mails']/Email");
				if(obj_nodelist.Count > 0)
				{
					foreach(System.Xml.XmlNode obj_childnode in obj_nodelist)
					{								
						string str_performerlist = obj_childnode.SelectSingleNode("To").InnerText;
						obj_childnode.SelectSingleNode("To").InnerText = str_performerlist.Replace(str_ePID, str_nPID);
					}
				}
				obj_nodelist = null;

				//update in escalations
				obj_nodelist2 = obj_node.SelectNodes("ExtendedAttributes/ExtendedAttribute[@Name='Exceptions']/Exception");
				if(obj_nodelist2.Count > 0)
				{
					foreach(System.Xml.XmlNode obj_childnode in obj_nodelist2)
					{				
						string str_Catholist = "";
						str_Catholist = obj_childnode.SelectSingleNode("Escalate/Performer").InnerText;

						obj_childnode.SelectSingleNode("Escalate/Performer").InnerText = str_Catholist.Replace(str_ePID, str_nPID);
					}				
				}
			}
			catch(Exception e)
			{
				obj_db.logerror(e,"Fendetec.Workflow.Definition.defcopydefinition.updateemailparticipants","");
			}
		}

		/// <summary>
		/// After this call obj_db and obj_user are null, so db and loggedinuser must be set again
		/// before copydefinitionxml is used.
		/// </summary>
		public void Dispose()
		{
			// Dispose of the Business Objects
			Dispose(true);
			//tell the garbage collector not to worry anymroe
			GC.SuppressFinalize(this);  
		}

		/// <summary>
		/// Only when called with true are the references cleared and IsDisposed set. The
		/// finalizer's call with false changes nothing.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			// If the class has already been disposed do nothing.
			if (!IsDisposed)
			{
				// If we were called from Dispose and not the destructor.
				if (disposedStatus)
				{
					obj_user = null;
					obj_db = null;

					// Mark ourselves as disposed
					IsDisposed = true;
				}
			}
		}

		/// <summary>
		/// Calls Dispose(false), which leaves all fields as they are.
		/// </summary>
		~defcopydefinition()
		{
			Dispose(false);
		}
	}
}
