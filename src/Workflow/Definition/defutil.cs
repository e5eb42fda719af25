/*
 * Converts participant selections between a flat items XML used by the definer view and the
 * participants stored on a defprocess, and builds the markup for an activity shape.
 * add_participant reads item elements, maps each type code to a numeric participant type, adds the
 * participant to the process and returns the new ids comma-separated. getparticipantxml takes such
 * an id list back and appends matching item elements to a node, resolving user, group, role,
 * location and department names. Both consult the user module list to decide which extra role
 * parameters exist. Errors are logged, not thrown, so partial results can come back.
 */
using System;
using System.Xml;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Portal;


namespace Fendetec.Workflow.Definition
{
	public class defutil:IDisposable
	{
		private karomidb obj_db;
		private user obj_user;
		private bool IsDisposed;
 
		
		public defutil()
		{

		}
 
		#region 'Properties'
		public karomidb db
		{
			get{return this.obj_db;}
			set{this.obj_db=value;}
		}

		public user loggedinuser
		{
			get{return this.obj_user;}
			set{this.obj_user=value;}
		}

		#endregion

		#region 'View Definer'

		/// <summary>
		/// Returns one self-closing table element at the fixed position 30,30; for shape "image" in
		/// any case it carries the image path with width 51 and height 40, otherwise the color with
		/// width and height 0. A null shape makes each ToLower throw: the helpers log and return 0,
		/// and this method logs and returns an empty string.
		/// </summary>
		public string getshape_size(string str_activityshape,string str_activitycolor,string str_imagepath)
		{
			int int_width=0;
			int int_height=0;
			string str_return="";

			 
			try
			{

				int_width=getshapewidth(str_activityshape);
				int_height=getshapeheight(str_activityshape);

				if(str_activityshape.ToLower()=="image")
				{
					 str_return="<table pixelLeft=\"" + 30 + "\" pixelTop=\"" + 30 +  "\" shape=\""+ str_activityshape + "\" image=\"" + str_imagepath + "\" width=\"" + int_width + "\" height=\"" + int_height +  "\" />";
				}
				else
				{
					 str_return="<table pixelLeft=\"" + 30 + "\" pixelTop=\"" + 30 +  "\" shape=\""+ str_activityshape + "\" color=\"" + str_activitycolor + "\" width=\"" + int_width + "\" height=\"" + int_height +  "\" />";
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.defutil.getshape_size","");

			}
			return str_return;
		}

		/// <summary>
		/// 40 for an "image" shape in any case, 0 for every other shape.
		/// </summary>
		private int getshapeheight(string str_activityshape)
		{
			int int_return=0;
			try
			{
				if(str_activityshape.ToLower()=="image")
				{
					int_return=40;
				}

			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.defutil.getshapeheight","");

			}
			return int_return;
		}
		/// <summary>
		/// 51 for an "image" shape in any case, 0 for every other shape.
		/// </summary>
		private int getshapewidth(string str_activityshape)
		{
			int int_return=0;

			try
			{

				
				if(str_activityshape.ToLower()=="image")
				{
					int_return=51;
				}

 
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Workflow.Definition.defutil.getshapewidth","");

			}
			return int_return;
		}

		#endregion

		#region 'Participant Related'
		/// <summary>
		/// Expects an items root with item children, each carrying a type attribute plus value, or
		/// role_id, department_id, location_id and module columns for roles; an input without item
		/// elements returns an empty string.
		/// </summary>
		public string add_participant(string str_xml,ref defprocess obj_defprocess)
		{

			XmlDocument xdoc=null;
			XmlNodeList xnodes=null;
			string str_returnmsg="";
			string str_participantid="";
			string str_nodeparticipant="";
			string str_paricipantvalue="";
			string str_department="";
			string str_location="";

			usermodulelist myusermodulelist=null;
			System.Collections.ICollection mycollection=null;
			defparticipant impparticipant=null;

			string str_participantidentifier="";
			string str_participantidentifier_value="";
			
			string str_participantids="";

			string str_columnprimary="";

			try
			{

				xdoc=new XmlDocument();
				xdoc.LoadXml(str_xml);
				if(xdoc.HasChildNodes)
				{
					xnodes=xdoc.SelectNodes("/items/item");

					if(xnodes.Count>0)
					{

						foreach (XmlNode node in xnodes)
						{
					 
							// A fresh id is generated per item from the logged-in user's id, so
							// loggedinuser must be set; the id finally reported is the one the
							// returned participant holds, which may differ.
							str_participantid=glbfunctions.getuniquenumber(obj_user.user_kid);
							Fendetec.Util.xmlutil.getattribute(null,node,"type",out str_nodeparticipant);

							// Type codes map as u to 5, g to 4, r to 3, res to 2 and m to 7; any
							// other code leaves impparticipant null, so that item adds nothing.
							if(str_nodeparticipant=="u")
							{
								Fendetec.Util.xmlutil.getattribute(null,node,"value",out str_paricipantvalue);
								impparticipant=obj_defprocess.addparticipant(str_paricipantvalue,str_participantid,5,"","","","");
							}
							else if(str_nodeparticipant=="g")
							{
								Fendetec.Util.xmlutil.getattribute(null,node,"value",out str_paricipantvalue);
								impparticipant=obj_defprocess.addparticipant(str_paricipantvalue,str_participantid,4,"","","","");
							}
							else if(str_nodeparticipant=="r")
							{
								Fendetec.Util.xmlutil.getattribute(null,node,"role_id",out str_paricipantvalue);
								Fendetec.Util.xmlutil.getattribute(null,node,"department_id",out str_department);
								Fendetec.Util.xmlutil.getattribute(null,node,"location_id",out str_location);
						
								// The module list is loaded again for every role item and disposed
								// at the end of that item.
								myusermodulelist=new usermodulelist();
								myusermodulelist.db=obj_db;
								myusermodulelist.loggedinuser=this.obj_user;
								myusermodulelist.getmodules();

								mycollection=myusermodulelist.items;

								if(mycollection!=null)
								{
									str_participantidentifier="<Parameters>";

									foreach(usermodules objum in mycollection)
									{
										
										// Modules with parameter id "1" or "2" are left out; every
										// other module contributes one Parameter named by its
										// columnprimary, with the item attribute of that name as
										// value, escaped for the single-quoted attributes, e.g. a
										// primary grade_id with grade_id="7" gives name='grade_id'
										// value='7'.
										if(objum.parameterid!="1" && objum.parameterid!="2")
										{
											str_columnprimary=objum.columnprimary;
											Fendetec.Util.xmlutil.getattribute(null,node,str_columnprimary,out str_participantidentifier_value);
											str_participantidentifier=str_participantidentifier + "<Parameter name='" + System.Security.SecurityElement.Escape(str_columnprimary) + "' value='" + System.Security.SecurityElement.Escape(str_participantidentifier_value) +  "' />";
										}
										objum.Dispose();
									}
							
									str_participantidentifier=str_participantidentifier + "</Parameters>";
								}

								mycollection=null;
								myusermodulelist.Dispose();
								myusermodulelist=null;
		
								impparticipant=obj_defprocess.addparticipant(str_paricipantvalue,str_participantid,3,"",str_location,str_department,str_participantidentifier);
						
							}
							else if(str_nodeparticipant=="res")
							{
								Fendetec.Util.xmlutil.getattribute(null,node,"value",out str_paricipantvalue);
								impparticipant=obj_defprocess.addparticipant(str_paricipantvalue,str_participantid,2,"","","","");

							}
							else if(str_nodeparticipant=="m")
							{
								Fendetec.Util.xmlutil.getattribute(null,node,"value",out str_paricipantvalue);
								impparticipant=obj_defprocess.addparticipant(str_paricipantvalue,str_participantid,7,"","","","");
							}
						

							// Only non-empty ids are joined, with a comma before each id after the
							// first, so ids 11 then 12 give "11,12".
							if(impparticipant!=null)
							{
								str_participantid=impparticipant.participantid;
								if(str_participantid!="" && str_participantid!=null)
								{
									
									if(str_participantids!="")
									{
										str_participantids=str_participantids + ",";
									}
									str_participantids=str_participantids + str_participantid;
								}
								impparticipant.Dispose();
							}

							// Reset so an item of unknown type later in the loop cannot reuse this
							// participant.
							impparticipant=null;

						}
					}


				}

 
			}
			catch(Exception ex)
			{
				// An exception stops the remaining items, but the ids collected so far are still
				// returned.
				errorlogger.logerror(ex);
			}

			return str_participantids;

		}

 

		/// <summary>
		/// Each id in the comma-separated list is looked up on the process, and ids that do not
		/// resolve to an existing participant add nothing; found ones become item elements shaped
		/// like the add_participant input, appended under obj_node.
		/// </summary>
		public void getparticipantxml(ref defprocess obj_defprocess,string str_participantids,ref XmlNode obj_node)
		{
			string str_participant="";
			string str_strippedxml="";
			System.Collections.ICollection mycollection=null;
			string str_columnnames="";
			string str_emptycolumnnames="";

			try
			{
 

				usermodulelist myusermodulelist=new usermodulelist();
				myusermodulelist.db=obj_db;
				myusermodulelist.loggedinuser=this.obj_user;
				myusermodulelist.getmodules();

				mycollection=myusermodulelist.items;

				if(mycollection!=null)
				{
					// Gives every item the same attribute set: non-role items get empty role and
					// role_id, and each module adds an empty pair named by its parametername and
					// columnprimary, e.g. a module grade with primary grade_id adds grade=""
					// grade_id="".
					str_emptycolumnnames=" role=\"\" role_id=\"\" ";

					foreach(usermodules objum in mycollection)
					{
						str_columnnames=str_columnnames + " " + objum.parametername + "=\"\"  " + objum.columnprimary + "=\"\"";
					}
				}

				string[] mycollectionparticipants;
			
				mycollectionparticipants=str_participantids.Split(',');

				if(mycollectionparticipants.Length>0)
				{
					
					for(int idx=0;idx<mycollectionparticipants.Length;idx++)
					{
						str_participant=mycollectionparticipants[idx];

						// The participant is disposed at the end of each pass whether or not it
						// exists.
						defparticipant participant=obj_defprocess.getparticipant(str_participant);

						if(participant.ifexists)
						{

							int int_participanttype=participant.participant_type;
							string str_participantname=participant.name;
							str_strippedxml="";


							// User items use the loaded last name as name and the user id as
							// value, and are built only when the user loads.
							if(int_participanttype==5)
							{
								
								user userloggedin=new user();
								userloggedin.db=this.obj_db;
								userloggedin.loaduser(str_participantname);

								if(userloggedin.ifexists)
								{
									str_strippedxml = "<item name=\"" + glbfunctions.encodexml(userloggedin.lastname) + "\" value=\"" + glbfunctions.encodexml(userloggedin.user_kid) + "\" type=\"u\" " + str_emptycolumnnames + " " + str_columnnames +  "/>";
								}

								userloggedin.Dispose();
								userloggedin=null;
								xmlutil.appendnode((XmlNamespaceManager)null,obj_node,str_strippedxml,"",false);
							}
							else if(int_participanttype==2)
							{
								// Resource and type 7 items use the stored participant name as
								// both name and value.
								str_strippedxml="<item name=\"" + glbfunctions.encodexml(str_participantname) + "\" value=\"" + glbfunctions.encodexml(str_participantname) + "\" type=\"res\" " + str_emptycolumnnames + " " + str_columnnames +  "/>";
								xmlutil.appendnode((XmlNamespaceManager)null,obj_node,str_strippedxml,"",false);
							}
							else if(int_participanttype==7)
							{
								str_strippedxml="<item name=\"" + glbfunctions.encodexml(str_participantname) + "\" value=\"" + glbfunctions.encodexml(str_participantname) + "\" type=\"m\" " + str_emptycolumnnames + " " + str_columnnames +  "/>";
								xmlutil.appendnode((XmlNamespaceManager)null,obj_node,str_strippedxml,"",false);
							}
							else if(int_participanttype==4)
							{
								// Group items are loaded by the stored id and written only when
								// the group exists.
								group objgroup=new group();
								objgroup.db=this.obj_db;
								objgroup.loggedinuser=this.obj_user;
								objgroup.loadbyid(str_participantname);

								if(objgroup.ifexists)
								{
									str_strippedxml = "<item name=\"" + glbfunctions.encodexml(objgroup.groupname) + "\" value=\"" + glbfunctions.encodexml(objgroup.groupid) + "\" type=\"g\" " + str_emptycolumnnames + " " + str_columnnames +  "/>";
									xmlutil.appendnode((XmlNamespaceManager)null,obj_node,str_strippedxml,"",false);
								}

								objgroup.Dispose();
								objgroup=null;

							}
							else if(str_participantname=="0" && int_participanttype==3)
							{
								// Stored role names "0" and "000" are fixed entries tested before
								// the general role branch, so no role is loaded for them; they
								// write role and role_id themselves and leave out the empty
								// placeholders, which would repeat those attributes.
								str_strippedxml="<item name=\"" + glbfunctions.encodexml("Reporting to") + "\" value=\"" + glbfunctions.encodexml(str_participantname) + "\" type=\"r\" role=\"Reporting to\" role_id=\"0\" " + str_columnnames + "/>";
								xmlutil.appendnode((XmlNamespaceManager)null,obj_node,str_strippedxml,"",false);
							}
							else if(str_participantname=="000" && int_participanttype==3)
							{
								str_strippedxml="<item name=\"" + glbfunctions.encodexml("All Roles") + "\" value=\"" + glbfunctions.encodexml(str_participantname) + "\" type=\"r\" role=\"All Roles\" role_id=\"000\" " + str_columnnames + "/>";		
								xmlutil.appendnode((XmlNamespaceManager)null,obj_node,str_strippedxml,"",false);
							}
							else if(int_participanttype==3)
							{
								// General roles are written only when the role loads, with
								// location, department and module attributes added before the
								// element is closed.
								role objrole=new role();
								objrole.db=this.obj_db;
								objrole.loggedinuser=this.obj_user;
								objrole.load(str_participantname);

								if(objrole.ifexists)
								{
									str_strippedxml="<item name=\"" + glbfunctions.encodexml(objrole.rolename) + "\" value=\"" + glbfunctions.encodexml(objrole.roleid) + "\" type=\"r\" role=\"" + glbfunctions.encodexml(objrole.rolename) + "\" role_id=\"" + glbfunctions.encodexml(objrole.roleid) + "\" ";
									
									string str_location="";
									string str_locationname="";
									string str_department="";
									string str_departmentname="";

									str_location=participant.location;
									str_department=participant.department;
									
									// When a stored location or department id loads, its name and
									// loaded id are written; otherwise the stored id is kept with
									// an empty name.
									if(str_location!="" && str_location!=null)
									{
										location objlocation=new location();
										objlocation.db=this.obj_db;
										objlocation.loggedinuser=this.obj_user;
										objlocation.load(str_location);

										if(objlocation.ifexists)
										{
											str_location=objlocation.id;
											str_locationname=objlocation.locationname;
										}
										objlocation.Dispose();
										objlocation=null;
									}

									if(str_department!="" && str_department!=null)
									{
										department objdept=new department();
										objdept.db=this.obj_db;
										objdept.loggedinuser=this.obj_user;
										objdept.load(str_department);

										if(objdept.ifexists)
										{
											str_department=objdept.id;
											str_departmentname=objdept.departmentname;
										}
										objdept.Dispose();
										objdept=null;
									}

									str_strippedxml=str_strippedxml +  " location=\"" + glbfunctions.encodexml(str_locationname) + "\" location_id=\"" + glbfunctions.encodexml(str_location) + "\" department=\"" + glbfunctions.encodexml(str_departmentname) + "\" department_id=\"" + glbfunctions.encodexml(str_department) + "\" ";


									// role_parameters must be loadable XML; if LoadXml throws, the
									// catch ends processing of all remaining ids.
									string str_participantidentifier=participant.role_parameters;
									XmlDocument xdoc=new XmlDocument();
									xdoc.LoadXml(str_participantidentifier);
									

									if(mycollection!=null)
									{
										foreach(usermodules objum in mycollection)
										{
											// Modules named location or department are skipped
											// because those attributes were already written above
											// and repeating them would make the element invalid
											// XML.
											if(objum.parametername!="location" && objum.parametername!="department")
											{

												string str_participantidentifier_value="";
												string str_participantidentifier_dataname="";

												// Only the first matching Parameter's value is used;
												// with no match both the value and the display name
												// stay empty.
												XmlNodeList xnodes= xdoc.SelectNodes("//Parameter[@name='" + objum.columnprimary + "']");
												if(xnodes.Count>0)
												{

													Fendetec.Util.xmlutil.getattribute(null,xnodes[0],"value",out str_participantidentifier_value);
											
												}

												if(str_participantidentifier_value!="")
												{
													
													System.Data.DataSet myds=null;
													// The display name is the second column of the first
													// row the module returns for the value, and stays
													// empty when no rows come back.
													objum.loaddata(str_participantidentifier_value,out myds);
													if(myds!=null)
													{
														if(myds.Tables[0].Rows.Count>0)
														{
															str_participantidentifier_dataname=myds.Tables[0].Rows[0][1].ToString();
														}
														myds.Dispose();
													}
													myds=null;
												}
												str_strippedxml=str_strippedxml + " " + objum.parametername  + "=\"" + glbfunctions.encodexml(str_participantidentifier_dataname) + "\" " + objum.columnprimary + "=\"" + glbfunctions.encodexml(str_participantidentifier_value) + "\" ";

											}
										}
									}
							

									str_strippedxml=str_strippedxml + "/>";

									xmlutil.appendnode((XmlNamespaceManager)null,obj_node,str_strippedxml,"",false);
								}

								objrole.Dispose();
								objrole=null;
							}
						}

						participant.Dispose();
						participant=null;

					}
				}

				mycollection=null;
				myusermodulelist.Dispose();
				myusermodulelist=null;

			}
			catch(Exception ex)
			{
				// An exception stops the remaining ids; items already appended to obj_node stay in
				// place.
				errorlogger.logerror(ex);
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
		/// Drops the references to db and user without disposing them; repeated calls do nothing.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if(!this.IsDisposed)
			{
				if(disposedStatus)
				{

 
					obj_user=null;
	 
					obj_db=null;
		 

					this.IsDisposed=true;

				}
			}
		}

		~defutil()
		{
			Dispose(false);
		}
		#endregion
	}
}
