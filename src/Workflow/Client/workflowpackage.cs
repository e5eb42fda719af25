/*
 * Loads one workflow package row into the shared workflow script model and drives its lifecycle.
 * loadpackage queries the package together with its public instance, adds it to the model as the
 * workflow instance, checks the tenant and caches that instance as a form. The read-only
 * properties read from this cached form and return empty or zero until a load succeeds. Status
 * changes go both to the cached form and to the database, and activate, complete and updatechange
 * reach the main instance through getpublicinstance. Callers set db and loggedinuser, call
 * initialise_workfunction and initialise_scripts, set packageid, then call loadpackage.
 */
using System;
using System.Data;
using LantaNia;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Messaging;

#pragma warning disable 162,219,78,414

namespace Fendetec.Workflow.Client
{
    public class workflowpackage : IDisposable
	{
		private karomidb obj_db;

		private user obj_user;
		private string str_packageid="";

		private bool IsDisposed;

		private workfunction obj_workfunction;

        private workflowscripts obj_scripts;
		/// <summary>
		/// Mirrors whether the workflow instance is in the model; set by check_scriptpackage and by
		/// get_package, and checked through ifexists by the properties and actions.
		/// </summary>
		private bool bool_exists;
        /// <summary>
        /// Cached form over the model's workflow instance; replaced, after disposing the old one,
        /// each time check_scriptpackage finds the instance, and disposed in Dispose.
        /// </summary>
        private form obj_scriptpackage;

		/// <summary>
		/// Set only when this object created the workfunction or scripts itself, so Dispose
		/// disposes those and merely releases ones assigned through the properties.
		/// </summary>
		private bool bool_functioninit;
		private bool bool_scriptinit;
		// wf_package.package_status (update_status: 1 started, 2 completed).
		public enum PackageStatus { Active = wfconstants.STATUS_ACTIVE, Running = wfconstants.STATUS_ACTIVE, Completed = wfconstants.STATUS_COMPLETE }

		public workflowpackage()
		{
		}


		public karomidb db
		{
			get
			{
				return obj_db;
			}
			set
			{
				obj_db=value;
			}
		}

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

        public workflowscripts scripts
		{
			get
			{
				return obj_scripts;
			}
			set
			{
				obj_scripts=value;
			}
		}

		public workfunction functions
		{
			get
			{
				return obj_workfunction;
			}
			set
			{
				obj_workfunction=value;
			}
		}


		public string modelxml
		{
			get
			{
                 string str="";
                if (obj_scripts != null)
                {
                    str = obj_scripts.model_xml;                	
                }
                return str;
			}
		}




		/// <summary>
		/// Creates a workfunction owned by this object from the current db and user, so those
		/// properties must be set first.
		/// </summary>
		public int initialise_workfunction()
		{
			int retval=0;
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
				retval=-1;
			}
			return retval;
		}

		/// <summary>
		/// Builds the script model for the given definition and version and hands it the current
		/// workfunction, so initialise_workfunction or the functions property must come first for
		/// the scripts to receive it.
		/// </summary>
		public int initialise_scripts(string str_definitionid, string str_defversionid)
		{
			int retval=0;
			try
			{
                obj_scripts = new workflowscripts(str_definitionid, str_defversionid);
				obj_scripts.db=obj_db;
				obj_scripts.functions=obj_workfunction;
				obj_scripts.loggedinuser=obj_user;
				obj_scripts.loadxml("");
				bool_scriptinit=true;
			}
			catch(Exception e)
			{
				obj_workfunction.logerror(e,"");
				retval=-1;
			}
			return retval;
		}

		/// <summary>
		/// Resets ifexists to false, then asks the script model whether a workflow instance exists;
		/// when it does, the cached form is rebuilt from the model. With no scripts ifexists stays
		/// false and 0 is returned.
		/// </summary>
		private int check_scriptpackage()
		{
			int retval=0;
			try
			{
				bool_exists=false;
				if(obj_scripts!=null)
				{
					retval=obj_scripts.instanceexist("workflow","","",out bool_exists);
					if(ifexists)
					{
						if(obj_scriptpackage!=null) obj_scriptpackage.Dispose();
						obj_scriptpackage=null;
						obj_scriptpackage=obj_scripts.formbyname("workflow","","");
					}
				}
			}
			catch(Exception e)
			{
				obj_workfunction.logerror(e,"");
				retval=-1;
			}
			return retval;
		}


		public int loadpackage(bool bool_overwrite)
        {
            int retval = 0;
            string str_profilecreator = "";
            string str_xml=null;
            form obj_parambyname = null;
            try
            {
                if (bool_overwrite == false)
                {
                    retval = check_scriptpackage();
                    if (retval != 0) return retval;
                    if (ifexists == true)
                    {
                        retval = 0;
                        return retval;
                    }
                }
                // get_package writes straight into bool_exists, so ifexists reflects the query
                // result until the next check_scriptpackage.
                retval = get_package(packageid, out str_xml, out bool_exists);
                if (retval != 0) return retval;
                if (ifexists)
                {
                    retval = obj_scripts.addform("/model/instance[@id='workflow']", str_xml,"/model",false,"",out obj_parambyname);
                    if (retval != 0) return retval;
                    // Re-read so the properties used below, tenantid and package_creator, see the
                    // form just added.
                    retval = check_scriptpackage();
                    if (retval != 0) return retval;
                    if (ifexists)
                    {
                        // A mismatch throws, is logged by the catch and returns -1, with the added
                        // form still in the model.
                        if (tenantid != obj_db.tenantid) throw new Exception("The tenant ids are different");
                        // modelxml_addprofile takes the whole model and returns XML that is loaded
                        // into the cached form; the check after it rebuilds the cache from the
                        // model once more.
                        retval = obj_workfunction.modelxml_addprofile(modelxml, "/model/instance[@id='workflow']", package_creator, out str_profilecreator);
                        if (retval != 0) return retval;
                        obj_scriptpackage.loadxml(str_profilecreator);
                        retval = check_scriptpackage();
                        if (retval != 0) return retval;
                    }
                }
                if (obj_parambyname != null) obj_parambyname.Dispose();
                obj_parambyname = null;
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                retval = -1;
            }
            finally
            {
                if (obj_parambyname != null) obj_parambyname.Dispose();
                obj_parambyname = null;
            }
            return retval;
        }
		public bool ifexists
		{
			get{return bool_exists;}
		}


		public string packageid
		{
			get{return str_packageid;}
			set{str_packageid=value;}
		}


		public string package_name
		{
			get
			{
				string str_packagename="";
                if (ifexists == true) str_packagename = obj_scriptpackage.elements["name"].value;
				return str_packagename;
			}
		}

		public string package_description
		{
			get
			{
				string str_packagedescription="";
                if (ifexists == true) str_packagedescription = obj_scriptpackage.elements["description"].value;
				return str_packagedescription;
			}
		}

		public string package_createddate
		{
			get
			{
				string str_createddate="";
                if (ifexists == true) str_createddate = obj_scriptpackage.elements["createddate"].value;
				return str_createddate;
			}
		}

		public string package_completeddate
		{
			get
			{
				string str_completeddate="";
                if (ifexists == true) str_completeddate = obj_scriptpackage.elements["completeddate"].value;
				return str_completeddate;
			}
		}
		public string package_creator
		{
			get
			{
				string str_createdby="";
                if (ifexists == true) str_createdby = obj_scriptpackage.elements["creatorid"].value;
				return str_createdby;
			}
		}

		/// <summary>
		/// A missing or non-numeric status parses to 0 through TryParse, the same value returned
		/// when no package is loaded.
		/// </summary>
		public int package_status
		{
			get
			{
				int status=0;
				string str_status="";
                if (ifexists == true) str_status = obj_scriptpackage.elements["status"].value;
				int.TryParse(str_status, out status);
				return status;
			}
		}

		public string category
		{
			get
			{
				string str_categoryname="";
                if (ifexists == true) str_categoryname = obj_scriptpackage.elements["category"].value;
				return str_categoryname;
			}
		}

		public string maininstanceid
		{
			get
			{
				string str_instanceid="";
                if (ifexists == true) str_instanceid = obj_scriptpackage.elements["instanceid"].value;
				return str_instanceid;
			}
		}

		public string customstatus
		{
			get
			{
				string str_customstatus="";
                if (ifexists == true) str_customstatus = obj_scriptpackage.elements["customstatus"].value;
				return str_customstatus;
			}
		}

		public string definitionid
		{
			get
			{

				string str_definitionid="";
                if (ifexists == true) str_definitionid = obj_scriptpackage.elements["definitionid"].value;
				return str_definitionid;
			}
		}

        public string cur_versionid
		{
			get
			{

				string str_versionid="";
                if (ifexists == true) str_versionid = obj_scriptpackage.elements["cur_versionid"].value;
				return str_versionid;
			}
		}


		public int customstatusid
		{
			get
			{
				int id=0;
				string str_id="";
                if (ifexists == true) str_id = obj_scriptpackage.elements["customstatusid"].value;
				int.TryParse(str_id, out id);
				return id;
			}
		}
		public string tenantid
		{
			get
			{

				string str_tenantid="";
                if (ifexists == true) str_tenantid = obj_scriptpackage.elements["tenantid"].value;
				return str_tenantid;
			}
		}




		/// <summary>
		/// Marks the package active; with bool_activatestart the main public instance is also
		/// loaded and activated. When no package is loaded nothing happens and 0 is returned.
		/// </summary>
		public int activate(bool bool_activatestart)
		{
			int retval=0;
			workflowinstance obj_instance=null;
			try
			{
				if(ifexists==true)
				{
					retval=update_status((int) workitemstatus.Activate);
					if(retval!=0) return retval;
					if(bool_activatestart)
					{
						retval=getpublicinstance(out obj_instance);
						if(retval!=0) return retval;
						retval=obj_instance.activate();
						if(retval!=0) return retval;
                        if(obj_instance!=null) obj_instance.Dispose();
                        obj_instance = null;
					}
				}
			}
			catch(Exception e)
			{
				obj_workfunction.logerror(e,"");
				retval=-1;
			}
			return retval;
		}

		public int activate()
		{
			int retval=0;
			try
			{
				if(ifexists==true)
				{
					retval=activate(true);
				}
			}
			catch(Exception e)
			{
				obj_workfunction.logerror(e,"");
				retval=-1;
			}
			return retval;
		}

		/// <summary>
		/// Activates the package, then its main instance, then the named workitem of that instance,
		/// in that order; the first non-zero result stops the chain, leaving earlier status changes
		/// applied.
		/// </summary>
		public int activate_byworkitem(string str_workitemid)
		{
			int retval=0;
			workflowworkitem obj_workitem=null;
			workflowinstance obj_instance=null;
			try
			{
				if(ifexists==true)
				{
					retval=update_status((int) workitemstatus.Activate);
					if(retval!=0) return retval;
					retval=getpublicinstance(out obj_instance);
					if(retval!=0) return retval;
					retval=obj_instance.updatestatus((int) workitemstatus.Activate);
					if(retval!=0) return retval;
					retval=obj_instance.get_workitem(str_workitemid, out obj_workitem);
					if(retval!=0) return retval;
					retval=obj_workitem.activate();
					if(retval!=0) return retval;
					if(obj_instance!=null) obj_instance.Dispose();
					obj_instance=null;
					if(obj_workitem!=null) obj_workitem.Dispose();
					obj_workitem=null;
				}
			}
			catch(Exception e)
			{
				obj_workfunction.logerror(e,"");
				retval=-1;
			}
			return retval;
		}

		/// <summary>
		/// Finds through wf_assoc_pack the workitem in a parent package that this package belongs
		/// to, with that parent's definition and current version. Rows with parentid '0' are
		/// excluded, so a package without a parent yields empty strings; only the first matching
		/// row is used, and a null or empty package_id returns 0 without querying.
		/// </summary>
		public int get_workitem(string package_id,
            out string str_workitemid, out string str_parentdefinitionid,out string str_parentversionid)
		{
			int retval=0;
			string str_sql="";
			str_workitemid="";
			str_parentdefinitionid="";
			str_parentversionid="";
			DataSet obj_dataset=null;
			try
			{
				if(package_id!=null && package_id!="")
				{
					str_sql="select a.workitemid,b.definition_id,b.cur_versionid from " + obj_db.datadb + "wf_assoc_pack ";
                    str_sql += " a " + obj_db.nolock + " inner join " + obj_db.datadb + "wf_package ";
                    str_sql += " b " + obj_db.nolock + " on ";
					str_sql+="  a.packageid='" + sqlvalue(package_id) + "' and a.parentid <> '0' and a.parentid=b.package_id";
					retval=obj_db.GetDataSet(str_sql, out obj_dataset);
					if(obj_dataset!=null)
					{
						if(obj_dataset.Tables[0].Rows.Count>0)
						{
							str_workitemid=obj_dataset.Tables[0].Rows[0][0].ToString();
							str_parentdefinitionid=obj_dataset.Tables[0].Rows[0][1].ToString();
                            str_parentversionid = obj_dataset.Tables[0].Rows[0][2].ToString();
						}
						obj_dataset.Dispose();
					}
					obj_dataset=null;
				}
			}
			catch(Exception e)
			{
				obj_workfunction.logerror(e,"");
				retval=-1;
			}
			return retval;
		}

		/// <summary>
		/// Builds an Event document for this package carrying the variable data derived from the
		/// current model; only the custom status text is XML-encoded, the ids are inserted as
		/// given. An exception is logged rather than thrown.
		/// </summary>
		private string geteventxml(string str_objectid, string str_objecttype, string str_eventid)
		{
			string str_xml="";
			string str_controldata="";
			string str_variabledata="";
			try
			{
				str_controldata=modelxml;
				obj_workfunction.get_formandpackagexml(str_controldata, out str_variabledata);

				str_xml="<Event>";
				str_xml+="<source>";
				str_xml+="<objectid>" + str_objectid + "</objectid>";
				str_xml+="<objecttype>" + str_objecttype + "</objecttype>";
				str_xml+="<actionid>"+ str_eventid + "</actionid>";
				str_xml+="<statustext>" + glbfunctions.encodexml(customstatus) + "</statustext>";
				str_xml+="<statusid>" + customstatusid + "</statusid>";
				str_xml+= str_variabledata;
				str_xml+="</source></Event>";
			}
			catch(Exception e)
			{
				obj_workfunction.logerror(e,"");
			}
			return str_xml;
		}


		/// <summary>
		/// Completes the package, queues its completion event and saves the main instance. If the
		/// package was started from a workitem of a parent package and the script's activityid is
		/// not "1", that workitem is loaded, receives this model's data and is completed too. A
		/// non-zero result from any step stops the method there.
		/// </summary>
		public int complete()
		{
			int retval=0;
			workflowworkitem obj_workitem=null;
            string str_previousworkitemid = null;
            string str_xml = "";
            string str_xsl = "";
            string prev_definitionid = "";
            string prev_versionid = "";

			try
			{
				if(ifexists==true)
				{
                    retval = update_status((int)workitemstatus.Complete);
                    if (retval != 0) return retval;
                    retval = raisevent("9E0202");
                    if (retval != 0) return retval;
                    retval = updatechange();
                    if (retval != 0) return retval;
					retval=get_workitem(packageid, out str_previousworkitemid, out prev_definitionid, out prev_versionid);
					if(retval!=0) return retval;
                     if (str_previousworkitemid != "" && str_previousworkitemid != null && obj_scripts.activityid != "1")
                    {
                        obj_workitem= new workflowworkitem();
						obj_workitem.db=obj_db;
						obj_workitem.loggedinuser=obj_user;
						obj_workitem.functions=obj_workfunction;
                        // The workitem is loaded against the parent package's definition and
                        // version, not this package's.
                        obj_workitem.initialise_scripts(prev_definitionid, prev_versionid);	
						obj_workitem.workitemid=str_previousworkitemid;
						retval=obj_workitem.loadworkitem(false);
						if(retval!=0) return retval;
						if(obj_workitem.ifexists==true)
						{
							str_xml="";
							//export form is used rather than modelxml as some some variables or strutures might be
							//defined at workitem level.
                            str_xsl = obj_workitem.formxsl();
                            if (str_xsl != "")
                            {
                                // Transforms this package's model with the workitem's export
                                // stylesheet and sinks the result into the workitem's form data
                                // before completing it; an empty stylesheet skips the copy.
                                obj_scripts.model_formxml(str_xsl, out str_xml);
                                retval = obj_workitem.scripts.sinkform(str_xml);
                                if (retval != 0) return retval;
                            }
							retval=obj_workitem.complete("");
							if(retval!=0) return retval;
							retval=obj_workitem.updatechange();
							if(retval!=0) return retval;
						}
						if(obj_workitem!=null) obj_workitem.Dispose();
						obj_workitem=null;
					}
				}
			}
			catch(Exception e)
			{
				obj_workfunction.logerror(e,"");
				retval=-1;
			}
			return retval;
		}
		public int cancel()
		{
			int retval=0;
			try
			{
				if(ifexists==true)
				{
                    retval = update_status((int)workitemstatus.Cancel);
                    if (retval != 0) return retval;
				}
			}
			catch(Exception e)
			{
				obj_workfunction.logerror(e,"");
				retval=-1;
			}
			return retval;
		}


		/// <summary>
		/// Writes the new status into the cached form and into the database; a value of 0 or below,
		/// or no loaded package, changes nothing and returns 0. E.g. 2 sets the status element to
		/// "2" and runs wf_updatepackage_status for this package with 2.
		/// </summary>
		public int update_status(int  int_updatestatus)
		{
			int retval=0;
            string str_status = "";
			try
			{
                if (ifexists == true)
                {
					if(int_updatestatus==1) str_status="The workflow with name " + package_name + " has been started";
					else if(int_updatestatus==2) str_status="The workflow with name " + package_name + " has been completed";
					else if(int_updatestatus==3) str_status="The workflow with name " + package_name + " has been stopped";
					if(int_updatestatus>0)
					{
                        obj_scriptpackage.elements["status"].value = int_updatestatus.ToString();
						retval=update_package_status(packageid, int_updatestatus);
						if(retval!=0) return retval;
					}
				}
			}
			catch(Exception e)
			{
				obj_workfunction.logerror(e,"");
				retval=-1;
			}
			return retval;
		}
		/// <summary>
		/// Creates an instance sharing this package's db, user, functions and scripts and loads it;
		/// the caller owns the result and disposes it. When no package is loaded obj_instance stays
		/// null and 0 is returned.
		/// </summary>
		public int getinstance(string instance_id, out workflowinstance obj_instance)
		{
			int retval=0;
			obj_instance=null;
			try
			{
				if(ifexists==true)
				{
					obj_instance= new workflowinstance();
					obj_instance.db=obj_db;
					obj_instance.loggedinuser=obj_user;
					obj_instance.functions=obj_workfunction;
					obj_instance.instanceid=instance_id;
                    obj_instance.scripts=obj_scripts;
					obj_instance.loadinstance(false);
				}
			}
			catch(Exception e)
			{
				obj_workfunction.logerror(e,"");
				retval=-1;
			}
			return retval;
		}

		/// <summary>
		/// The main instance is the one joined with public access in get_package, read back from
		/// the instanceid element.
		/// </summary>
		public int getpublicinstance(out workflowinstance obj_instance)
		{
			int retval=0;
			obj_instance=null;
			try
			{
				if(ifexists==true)
				{
					retval=getinstance(maininstanceid, out obj_instance);
				}
			}
			catch(Exception e)
			{
				obj_workfunction.logerror(e,"");
				retval=-1;
			}
			return retval;
		}

		/// <summary>
		/// Saves changes through the main instance, which is created and disposed for this one
		/// call.
		/// </summary>
		public int updatechange()
		{
			int retval=0;
            workflowinstance obj_instance = null;
			string str_controldata="";
			try
			{
				if(ifexists==true)
				{
					str_controldata=modelxml;
					retval=getpublicinstance(out obj_instance);
					if(retval!=0) return retval;
					if(obj_instance!=null) 
					{
						retval=obj_instance.updatechange();
						obj_instance.Dispose();
					}
					obj_instance=null;
				}
			}
			catch(Exception e)
			{
				obj_workfunction.logerror(e,"");
				retval=-1;
			}
			return retval;
		}

		/// <summary>
		/// The column aliases become the element names of the workflow instance that the properties
		/// read, e.g. package_name as name feeds package_name. The package must belong to the
		/// connection's tenant and have a public instance; category is always returned empty.
		/// </summary>
		private int get_package(string package_id, out string str_xml, out bool bool_exist)
        {
            int retval = 0;
            string str_sql = null;
            str_xml = "";
            bool_exist = false;
            try
            {
                str_sql = "select wf_package.package_name as name,wf_package.package_description as description,wf_package.package_createddate as createddate,";
                str_sql += "wf_package.package_completeddate as completeddate,wf_package.package_status as status,wf_package.package_creator as creatorid,wf_package.package_id as workflowid,";
                str_sql += "wf_package.definition_id as definitionid,wf_package.planned_enddate as plannedenddate,wf_package.estimated_enddate as estimatedenddate, '' as category,";
                str_sql += "wf_instance.instance_id as instanceid,wf_package.custom_status as customstatus,wf_package.custom_statusid as customstatusid,";
                str_sql += "wf_package.cur_versionid as 'cur_versionid',wf_package.tenant_id as tenantid ";
                str_sql += "from " + obj_db.datadb + "wf_package wf_package," + obj_db.datadb + "wf_instance wf_instance where wf_package.package_id='" + sqlvalue(package_id) + "' and wf_package.tenant_id='" + sqlvalue(obj_db.tenantid) + "' ";
                str_sql += "and wf_package.package_id=wf_instance.package_id and wf_instance.access_type=" + (int) workitemaccess.publictouser + "";
                retval = obj_db.getmodelxml(str_sql, "workflow", out str_xml, out bool_exist);
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                retval = -1;
            }
            return retval;
        }

        private int update_package_status(string package_id, int int_updatestatus)
        {
            int retval = 0;
            try
            {
                // The arguments are passed as one string, e.g. package id abc and status 2 give
                // 'abc',2.
                retval = obj_db.ExecuteProcedure(obj_db.datadb + "wf_updatepackage_status", "'" + sqlvalue(package_id) + "'," + int_updatestatus + "");
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                retval = -1;
            }
            return retval;
        }

        /// <summary>
        /// Prepares a value for use between single quotes in SQL text by doubling each quote, e.g.
        /// it's becomes it''s; null becomes an empty string.
        /// </summary>
        private static string sqlvalue(string value)
        {
            if (value == null) return "";
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Queues an event for this package with the given action id and an empty model element,
        /// then links it to the package's definition. Any non-zero result from addevent is replaced
        /// by 221071. There is no try block, so exceptions reach the caller, which for complete
        /// means its catch.
        /// </summary>
        public int raisevent(string str_actionid)
        {
            int retval = -1;
            string str_xml = "";
            // Shadows the ifexists property; it only receives addevent's output.
            bool ifexists = false;
            string str_eventxml = "<Event><source><objectid>" + packageid + "</objectid><objecttype>9011</objecttype><actionid>" + str_actionid + "</actionid><model>" + str_xml + "</model></source></Event>";
            eventms obj_eventms = null;
            eventms obj_event = new eventms();
            obj_event.db = obj_db;
            obj_event.loggedinuser = obj_user;
            retval = obj_event.addevent("9", packageid,"9011", str_actionid,(int)messagestatus.Queued,"", str_eventxml, out obj_eventms, out ifexists);
            if (retval != 0)
            {
                retval = 221071;
                return retval;
            }
            if (obj_eventms != null)
            {
                obj_eventms.addobjects(definitionid, "9001");
                obj_eventms.Dispose();
            }
            obj_eventms = null;
            obj_event.Dispose();
            obj_event = null;
            return retval;
        }
		public void Dispose()
		{
			Dispose(true);
			// remove me from the Finalization queue 
			// since I have already been disposed
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Disposes the workfunction and scripts only when this object created them, and always
		/// disposes the cached form; the finalizer path does nothing.
		/// </summary>
		protected virtual void Dispose(bool disposedStatus)
		{
			if(!IsDisposed)
			{
				if(disposedStatus)
				{
					//cleanup managed objects by calling their dispose methods
					if(bool_functioninit && obj_workfunction!=null)
					{
						obj_workfunction.Dispose();
					}
					if(bool_scriptinit && obj_scripts!=null)
					{
						obj_scripts.Dispose();
					}
                    if (obj_scriptpackage != null) obj_scriptpackage.Dispose();
                    obj_scriptpackage = null;
					obj_scripts=null;
					obj_workfunction=null;
					obj_db=null;
					obj_user=null;
					IsDisposed=true;
				}
			}
		}

		//destructor
		~workflowpackage()
		{
			Dispose(false);
		}
	}
}
