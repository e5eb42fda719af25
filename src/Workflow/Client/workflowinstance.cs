/*
 * Loads one workflow instance into a shared script model and drives it through activation,
 * transitions, completion and form saving. The caller sets db and loggedinuser, calls
 * initialise_workfunction and initialise_scripts (or assigns functions and scripts), sets
 * instanceid, and then calls loadinstance. loadinstance reads the wf_instance row, adds it to
 * obj_scripts as the 'instance' form, loads the package, rebuilds the combined form model and
 * caches the parameters. After that, properties read fields from the cached instance form, and
 * most members do nothing while ifexists is false. Child objects such as work items, transitions,
 * lists and forms are built on demand with the same db, user, functions and scripts, so they all
 * read and write one model; the int-returning methods catch exceptions, log them and return -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fendetec.Security;
using System.Collections;
using Fendetec.Workflow;
using System.Xml;
using System.Data;
using Fendetec.Util;
using System.Diagnostics;
using LantaNia;


namespace Fendetec.Workflow.Client
{
  /// <summary>
  /// Disposable because it can create and hold the package, parameter list, workfunction and
  /// scripts objects; Dispose(bool) decides which of these it releases.
  /// </summary>
  public  class workflowinstance:IDisposable
   {
      
      /// <summary>
      /// Database handle passed by reference to every helper built here. Its datadb, configdb and
      /// nolock strings are concatenated into the SQL text below, so it must be set before any
      /// load.
      /// </summary>
      Fendetec.Util.karomidb obj_db;
       /// <summary>
       /// Logged-in user handed to each helper object; no code in this class reads it for its own
       /// logic.
       /// </summary>
       Fendetec.Security.user obj_user;
      
           
       
      /// <summary>
      /// Set at the end of Dispose(true), so a second Dispose call does nothing.
      /// </summary>
      bool IsDisposed;

       /// <summary>
       /// Shared helper used for error logging in most catch blocks and for building and saving
       /// form models. It is disposed here only if initialise_workfunction created it.
       /// </summary>
       private workfunction obj_workfunction;

       /// <summary>
       /// Backs ifexists, which gates most members. check_scriptinstance sets it from the script
       /// model, and get_instance also writes it directly through its out parameter.
       /// </summary>
       bool bool_exists;

       /// <summary>
       /// Instance key embedded in every query, stored-procedure call and XPath that concerns this
       /// instance; it stays empty until the caller assigns instanceid.
       /// </summary>
       string str_instanceid = "";
       /// <summary>
       /// Script model that holds the 'instance', 'form' and other entries as forms. Every child
       /// object receives this same reference, so edits made through any of them land in one model.
       /// </summary>
       workflowscripts obj_scripts;

       /// <summary>
       /// Set once by check_scriptinstance through getpackage and then reused. instance_getformxml,
       /// completeinstance, activate, savemodel_totable and the form-saving loops dereference it,
       /// so it must be loaded before they run.
       /// </summary>
       private workflowpackage obj_package;

       /// <summary>
       /// Parameter list cached by loadinstance and read by parameters(key); it is null until then.
       /// </summary>
       private workflowparameterlist obj_param;

       /// <summary>
       /// The 'instance' form for instanceid, fetched by loadscriptinstance. The packageid,
       /// processid, parentid, name, instance_status, formxml and access_type properties read its
       /// elements.
       /// </summary>
       private LantaNia.form obj_scriptinstance;

       /// <summary>
       /// These three flags record which objects this class created itself. Dispose releases only
       /// those and leaves objects assigned through the setters to whoever supplied them.
       /// </summary>
       private bool bool_functioninit;
       private bool bool_scriptinit;

       private bool bool_packageinit;

       /// <summary>
       /// When this is 1, updatechange returns at once. completeinstance sets it for a finished
       /// subflow, so later updatechange calls on this object write nothing.
       /// </summary>
       int int_dontsave = 0;

       /// <summary>
       /// Backs instanceactivated; no other code in this class reads or writes it.
       /// </summary>
       int int_insactivated = 0;
       // wf_instance.instance_status, and what instance_activate is asked to do next.
       public enum WorkflowStatus { Running = wfconstants.STATUS_ACTIVE }
       public enum InstanceActivateType { Next = wfconstants.ACTIVATE_ACTIVITY, Complete = wfconstants.ACTIVATE_INSTANCE }
       
      /// <summary>
      /// Builds an empty instance. db, loggedinuser, functions, scripts and instanceid must be
      /// supplied or initialised before loadinstance, because each initialiser copies the
      /// references it holds at that moment.
      /// </summary>
      public workflowinstance()
      {
          
      }

      /// <summary>
      /// Write-only switch for int_dontsave; any value other than 1 lets updatechange save again.
      /// </summary>
      internal int dontsavedata
      {
          set { int_dontsave = value; }
      }

      internal int instanceactivated
      {
          get{return int_insactivated ; }
          set { int_insactivated = value; }
      }
      #region properties

      public Fendetec.Util.karomidb db
      {
          get { return obj_db; }
          set { obj_db = value; }
      }
      public Fendetec.Security.user loggedinuser
      {
          get { return obj_user; }
          set { obj_user = value; }
      }

      public workflowscripts scripts
      {
          get { return obj_scripts; }
          set { obj_scripts = value; }
      }
      public workfunction functions
      {
          get { return obj_workfunction; }
          set { obj_workfunction = value;}
      }
      
      
      /// <summary>
      /// The whole script model as XML, or an empty string while no scripts object has been set.
      /// </summary>
      public string modelxml
      {
          get
          {
              string str_modelxml = "";
              if (obj_scripts != null)
              {
                  str_modelxml=obj_scripts.model_xml;
              }
              return str_modelxml;
          }
      }
      public string instanceid
        {
            get { return str_instanceid; }
            set { str_instanceid = value; }
        }
        
      #endregion
        #region "Initialise"

     
       
       /// <summary>
       /// Creates the scripts object only on the first call and copies the db, functions and user
       /// references present at that moment, so functions must already be set for the scripts to
       /// receive it. Later calls reuse the same object, but str_xml is loaded into the model on
       /// every call.
       /// </summary>
       public int initialise_scripts(string str_definitionid,string str_defversionid,string str_xml)
        {
            int int_retval = 0;
            try
            {
                if (obj_scripts == null)
                {
                
                    obj_scripts = new workflowscripts(str_definitionid,str_defversionid);
                    obj_scripts.db = obj_db;
                    obj_scripts.functions = obj_workfunction;
                    obj_scripts.loggedinuser = obj_user;
                    // Marks the scripts object as owned, so Dispose will release it.
                    bool_scriptinit = true;
                }   
              
                obj_scripts.loadxml(str_xml);
                    
            }
            catch(Exception e)
            {
                obj_workfunction.logerror(e, "");
                int_retval = -1;
            }
            return int_retval;
        }

       /// <summary>
       /// Replaces obj_workfunction with a new workfunction bound to the current db and user on
       /// each call, and marks it as owned for Dispose.
       /// </summary>
       public int initialise_workfunction()
       {
           int int_retval = 0;
           try
           {
               obj_workfunction = new workfunction();
               obj_workfunction.db = obj_db;
               obj_workfunction.loggedinuser = obj_user;
               bool_functioninit = true;
               

           }
           catch (Exception e)
           {
               obj_workfunction.logerror(e, "");
               int_retval = -1;
           }
           return int_retval;
       }
       
       /// <summary>
       /// Releases any previously loaded instance form, then fetches the current one from the model
       /// by form name 'instance' and key instanceid. On failure the error is only logged and
       /// obj_scriptinstance stays null.
       /// </summary>
       private  void loadscriptinstance()
       {
           try
           {
               if (obj_scriptinstance != null)
               {
                   obj_scriptinstance.Dispose();
               }
               obj_scriptinstance = null;

               obj_scriptinstance = obj_scripts.formbyname("instance", "instanceid", instanceid);
           }
           catch (Exception e)
           {
               obj_workfunction.logerror(e, "");
              
           }
           
            
       }

       /// <summary>
       /// Decides whether the instance is already in the script model. bool_exists is cleared
       /// first, so it stays false when obj_scripts is null. When the entry exists, the instance
       /// form is reloaded and the package is loaded, but the package is loaded only the first
       /// time.
       /// </summary>
       private int check_scriptinstance()
       {
           int int_retval = 0;
           try
           {
               bool_exists = false;
               if (obj_scripts != null)
               {
                   int_retval = obj_scripts.instanceexist("instance", "instanceid",instanceid, out bool_exists);
                   if (int_retval != 0)
                   {return int_retval;}
                   if (bool_exists)
                   {
                       loadscriptinstance(); 
                       
                       // The package is loaded once per object; later checks keep the existing
                       // package even after the instance row has been read again.
                       if (obj_package == null)
                       {
                           int_retval=getpackage(out obj_package);
                       }
                   }
               }
           }
           catch (Exception e)
           {
              obj_workfunction.logerror(e, "");
               int_retval = -1;
           }
           return int_retval;
       }

       /// <summary>
       /// Makes the instance and its forms available in the script model. Without bool_overwrite,
       /// an entry already in the model is reused, and only the parameters (if missing) and the
       /// form list are loaded. With bool_overwrite, or when the model has no entry, the
       /// wf_instance row is read and the full load below runs. If the row is not found, the method
       /// returns 0 with ifexists false.
       /// </summary>
       public int loadinstance(bool bool_overwrite)
       {
           int int_retval = 0;
           string str_xml=null;

           LantaNia.form obj_scriptinst=null;
           workflowformlist obj_forms=null;

           try
           {
               if (!bool_overwrite )
               {
                   int_retval=check_scriptinstance();
                   if (int_retval != 0)
                   {return int_retval;}

                   if (ifexists)
                   {
                       if (obj_param == null)
                       {
                           get_parameters(true,out obj_param);   
                       }

                        // The form list is not kept; it is disposed right after loading.
                        get_forms(false,out obj_forms);	
				
                        if (obj_forms!=null)
				        {
                           obj_forms.Dispose();
				        }
				        obj_forms=null;

                       return int_retval;
                   }
               }

               // Writes the field bool_exists directly through the out parameter, so ifexists now
               // reflects whether the database row was found.
               int_retval = get_instance(instanceid,out str_xml,out bool_exists);
               if (int_retval!=0)
               {return int_retval;}

               if (bool_exists)
               {
                   // Adds the row XML to the model at an XPath keyed on id 'instance' and this
                   // instanceid. check_scriptinstance then finds the entry, sets bool_exists, and
                   // loads the instance form and the package.
                   int_retval=obj_scripts.addform("/model/instance[@id='instance' and instanceid[.='" + instanceid + "']]", str_xml, "/model", false, "", out obj_scriptinst);
                   if (int_retval != 0)
                   { return int_retval;}

                   int_retval = check_scriptinstance();
                   if (int_retval != 0)
                   { return int_retval; }

                   // These steps depend on each other. instance_getformxml needs the package
                   // loaded by check_scriptinstance and stores its result in formxml. load_formxml
                   // then reads formxml back and sinks it into the model.
                   int_retval=instance_getformxml();
                   if (int_retval!=0)
                   {return int_retval;}

                   int_retval = load_formxml();
                   if (int_retval != 0)
                   {
                       return int_retval;
                   }
                   

                  // Parameters and forms are reloaded with overwrite set, so obj_param holds the
                  // list read for the fresh row.
                  get_parameters(true,out obj_param);   
				
				  get_forms(true,out obj_forms);	
				
				if (obj_forms!=null)
				{
                    obj_forms.Dispose();
				}
				obj_forms=null;
				
				if (obj_scriptinst!=null)
				{
                    obj_scriptinst.Dispose();
				}	
				obj_scriptinst=null;

                // Fetches the instance form again after the forms have been sunk into the model.
                loadscriptinstance();
               }
           }
           catch(Exception e)
           {
               obj_workfunction.logerror(e, "");
               int_retval = -1;
           }
           finally
           {

               // The finally block runs on early returns and exceptions too, so the temporary form
               // returned by addform is released on those paths as well.
               if (obj_scriptinst != null)
               {
                   obj_scriptinst.Dispose();
               }
               obj_scriptinst = null;

               if (obj_scriptinst != null)
               {
                   obj_scriptinst.Dispose();
               }
               obj_scriptinst = null;
           }
           return int_retval;
       }

       
       


       /// <summary>
       /// Prepares form XML before it is sunk into the model. Each /model/instance node without a
       /// no attribute gets no='0', which is the same default instance_getformxml uses for a
       /// missing instance number. Example: &lt;model&gt;&lt;instance id='leave'/&gt;&lt;/model&gt;
       /// becomes &lt;model&gt;&lt;instance id='leave' no='0'/&gt;&lt;/model&gt;. Null or empty
       /// XML, or a missing instance, leaves the model unchanged and returns 0.
       /// </summary>
       internal  int initialise_formxml(string str_xml)
       {
           int int_retval = 0;
           try
           {
               if (ifexists == true)
               {
                   if (str_xml != "" && str_xml != null)
                   {
                       XmlDocument xmldoc = new XmlDocument();
                       xmldoc.LoadXml(str_xml);

                       XmlNodeList  objnl = xmldoc.SelectNodes("/model/instance");
                       foreach (XmlNode objn in objnl)
                       {
                           string str_no = "";
                           xmlutil.getattribute(null, objn, "no", out str_no);
                           if (str_no == "" || str_no == null)
                           {
                               xmlutil.setattribute(null, objn, "no", "0");
                           }
                       }
                       str_xml = xmldoc.OuterXml;
                       xmldoc = null;
                       obj_scripts.sinkform(str_xml);

                   }
               }
           }
           catch (Exception e)
           {
               obj_workfunction.logerror(e, "");
               int_retval = -1;
           }
           return int_retval;
           
       }
       
       /// <summary>
       /// Sinks the XML stored in the instance's formxml element into the model.
       /// instance_getformxml has to run first so that the element holds the current forms.
       /// </summary>
       public int load_formxml()
       {
           int int_retval = 0;
           string str_formxml = "";
           try
           {
                if (ifexists == true)
               {

                    str_formxml = formxml;
                    int_retval = initialise_formxml(str_formxml);
				   if (int_retval!=0)
                   {return int_retval;}
                    
               }

           }
           catch (Exception e)
           {
               obj_workfunction.logerror(e, "");
               int_retval = -1;
           }
           return int_retval;

       }


       /// <summary>
       /// Builds the instance's combined form model and stores it in formxml. The query lists every
       /// form version attached to the instance, with its form name and blank form_model. Left
       /// joins on wf_formdatalink (matched on package id, version and instance number) and
       /// form_data_master add any saved model_xml. obj_package must already be loaded.
       /// </summary>
       private int instance_getformxml()
       {
           int int_retval = 0;
           DataSet wkds = null;
           string str_formname = "";

           string str_instanceno = "";
           int int_count = 0;

           string str_query = "";
           string str_modelxml = "";
           string str_xml = "";
           try
           {
               if (ifexists == true)
               {

                   str_query="select form_data_master.model_xml,form_version.form_model,wf_formdatalink.instance_no,form_master.form_name from   "
           +obj_db.datadb  + "wf_instance_form wf_instance_form " +obj_db.nolock+ " inner join "
           +obj_db.configdb + "form_version form_version "+obj_db.nolock+" on  wf_instance_form.instance_id='" +(instanceid ?? "").Replace("'", "''")+ "' and wf_instance_form.form_version_id=form_version.version_id  inner join "+obj_db.configdb + "form_master form_master "+obj_db.nolock+" on form_version.form_id=form_master.form_id  left outer join "
           +obj_db.datadb+"wf_formdatalink wf_formdatalink "+obj_db.nolock+" on wf_formdatalink.item_id='" +(obj_package.packageid ?? "").Replace("'", "''")+ "'  and wf_formdatalink.form_version_id=wf_instance_form.form_version_id and wf_formdatalink.instance_no=wf_instance_form.instance_no left outer join  "
           +obj_db.datadb+"form_data_master form_data_master "+obj_db.nolock+" on wf_formdatalink.master_id = form_data_master.master_id" ;
                 
         
                   int_retval = obj_db.GetDataSet(str_query, out wkds);
                   if (int_retval != 0)
                   {
                       return int_retval;
                   }
                   
                   if (wkds != null)
                   {
                       // Each row contributes one fragment, chosen in this order: saved data when
                       // present, otherwise the form already in the script model, otherwise a
                       // blank instance built from the version's form_model. Example: row A with
                       // saved XML is appended as is. Row B has no link row, so its model_xml and
                       // instance_no are null and its number becomes '0'; if the model has no
                       // instance with that name and no='0', B's blank model is appended.
                       if (wkds.Tables[0].Rows.Count > 0)
                       {
                           str_modelxml = "<model>";
                           int_count = wkds.Tables[0].Rows.Count;

                           for (int i = 0; i < int_count; i++)
                           {
                               str_xml = wkds.Tables[0].Rows[i][0].ToString();
                               str_formname = wkds.Tables[0].Rows[i][3].ToString();
                               str_instanceno = wkds.Tables[0].Rows[i][2].ToString();
                               if (str_instanceno == "" || str_instanceno == null)
                               {
                                   str_instanceno = "0";
                               }

                               if (str_xml != null && str_xml != "")
                               {
                                   str_modelxml = str_modelxml + str_xml;
                               }
                               else
                               {
                                   string str_tempxml = "";

                                   bool bool_retins;

                                   // Checks the model for an instance of this form name and
                                   // number, matching the no attribute that initialise_formxml
                                   // fills in.
                                   int_retval = obj_scripts.instanceexist_xsl("/model/instance[@id='" + str_formname + "' and @no='" + str_instanceno + "']", out bool_retins);
                                   if (int_retval != 0)
                                   { return int_retval; }

                                   if (bool_retins==false )
                                   {
                                       // Column 1 is the version's form_model, turned into a fresh
                                       // instance XML because no saved data and no model entry
                                       // exist.
                                       int_retval = obj_workfunction.getinstancexml(wkds.Tables[0].Rows[i][1].ToString(), out str_tempxml);
                                       if (int_retval != 0)
                                       { return int_retval; }

                                       str_modelxml = str_modelxml + str_tempxml;
                                   }
                                   else
                                   {
                                       // Reuses the form already in the model, so in-memory edits
                                       // win over a blank model when nothing has been saved yet.
                                       int_retval = obj_scripts.getformxml(str_formname, str_instanceno, out str_tempxml);
                                       if (int_retval != 0)
                                       { return int_retval; }

                                       str_modelxml = str_modelxml + str_tempxml;
                                   }


                               }
                           }
                           str_modelxml = str_modelxml + "</model>";
                       }
                       wkds.Clear();
                       wkds.Dispose();
                   }
                   wkds = null;
                  // With no data set, or no rows, this stores an empty string rather than an empty
                  // <model> element.
                  formxml=str_modelxml;
               }
           }
           catch (Exception e)
           {
               obj_workfunction.logerror(e, "");
               int_retval = -1;
           }

           return int_retval;
       }




       /// <summary>
       /// The out parameter shadows the field of the same name, and check_scriptinstance passes the
       /// field itself. The package receives this instance's db, user, functions and scripts and
       /// the packageid read from the instance form, is marked owned for Dispose, and is loaded
       /// without overwrite. Without an instance it comes back null with a return code of 0.
       /// </summary>
       private int getpackage(out workflowpackage obj_package)
       {
           int int_retval = 0;
          obj_package = null;
           try
           {
               if (ifexists)
               {
                   obj_package = new workflowpackage();
                   obj_package.db = obj_db;
                   obj_package.loggedinuser = obj_user;
                   obj_package.functions = obj_workfunction;
                   obj_package.scripts = obj_scripts;
                   obj_package.packageid = packageid;
                   bool_packageinit = true;

                   int_retval = obj_package.loadpackage(false);

               }
           }
           catch (Exception e)
           {
               obj_workfunction.logerror(e, "");
               int_retval = -1;
           }
           return int_retval;
       }

        
       #endregion

      #region Definition

        #region properties

      public bool ifexists
      {
          get
          {
              return bool_exists;
          }
      }

           
      /// <summary>
      /// The instance form's element names come from the column aliases in get_instance, which is
      /// why package_id is read here as 'workflowid'.
      /// </summary>
      public  string packageid
      {
          get
          {
              string str_packageid = "";
              if (ifexists == true)
              {
                  str_packageid = obj_scriptinstance.elements["workflowid"].value;

              }

              return str_packageid;
          }
		
      }

      public string processid
      {
          get
          {
              string str_processid = "";
              if (ifexists == true)
              {
                  str_processid = obj_scriptinstance.elements["processid"].value;

              }

              return str_processid;
          }
      }

      public string parentid
      {
          get
          {
              string str_parentid = "";
              if (ifexists == true)
              {
                  str_parentid = obj_scriptinstance.elements["parentid"].value;

              }

              return str_parentid;
          }
      }

      /// <summary>
      /// Only the value '0' marks a top-level instance; any other parentid, including an empty one,
      /// makes this true.
      /// </summary>
      public bool issubflow
      {
          get
          {
              bool issubflow = false;
              if (ifexists == true)
              {
                  if (parentid != "0")
                  {
                      issubflow = true;
                  }
                  
              }

              return issubflow;
          }


      }

      public string name
      {
          get
          {
              string str_name = "";
              if (ifexists == true)
              {
                  str_name = obj_scriptinstance.elements["name"].value;

              }

              return str_name;
          }
      }

      /// <summary>
      /// Unlike the properties above, these two fetch the instance form from the model on each read
      /// instead of using obj_scriptinstance.
      /// </summary>
      public string definitionid
      {
          get
          {
              string str_definitionid = "";
              if (ifexists == true)
              {
                  str_definitionid = obj_scripts.formbyname("instance", "instanceid", instanceid).elements["definition_id"].value;

              }

              return str_definitionid;
          }
      }
      public string definitionversionid
      {
          get
          {
              string str_defversionid = "";
              if (ifexists == true)
              {
                  str_defversionid = obj_scripts.formbyname("instance", "instanceid", instanceid).elements["cur_versionid"].value;

              }

              return str_defversionid;
          }
      }
      #endregion
      
        /// <summary>
        /// Saves one form's data for this instance. The form is loaded by version and instance
        /// number. Only if it exists is the new XML set on it and written through savemodel_totable
        /// with the current package id. A missing instance or missing form returns 0 without
        /// saving.
        /// </summary>
        public int saveform(string form_versionid, string instance_no, string str_forminstancexml)
       {
           int int_retval = 0;
           workflowform obj_form = null;
           string str_pckg_beforeupdate = "";

           try
           {
               if (ifexists == true)
               {
                   obj_form = new workflowform();
                   obj_form.db = obj_db;
                   obj_form.loggedinuser = obj_user;
                   obj_form.functions = obj_workfunction;
                   obj_form.scripts = obj_scripts;
                   obj_form.form_versionid = form_versionid;
                   obj_form.instanceno = instance_no;
                   obj_form.instanceid=instanceid;


                   int_retval=obj_form.loadform_instance(false);
                   if (int_retval != 0)
                   {return int_retval;}
				
				
				   if (obj_form.ifexists==true)
					{
					   obj_form.form_xml=str_forminstancexml;
					   
					   
					   int_retval=savemodel_totable(form_versionid,instance_no,str_forminstancexml,packageid ,out str_pckg_beforeupdate);

                       if (int_retval != 0)
                       { return int_retval; }
					}
				   }

                   if (obj_form != null)
                   {
                       obj_form.Dispose();
                   }
               
               obj_form = null;
               
           }
           catch (Exception e)
           {
               obj_workfunction.logerror(e, "");
               int_retval = -1;
           }
           return int_retval;

       }


         
        /// <summary>
        /// Reads the status element as an integer; a missing instance or non-numeric text gives 0.
        /// completeinstance and activate compare it with 1, and completeinstance moves it to 2.
        /// </summary>
        public int instance_status
        {
            get
            {
                int int_status=0;
                string str_status = "";
                if (ifexists == true)
                {
                    str_status = obj_scriptinstance.elements["status"].value;

                }
               Int32.TryParse(str_status , out int_status);
               return int_status ;
            }
        }

        /// <summary>
        /// The setter writes nothing while the instance is missing. instance_getformxml stores its
        /// combined form model here.
        /// </summary>
        public string formxml
        {
            get
            {
                string str_forminstancexml = "";
                if (ifexists == true)
                {
                    str_forminstancexml = obj_scriptinstance.elements["formxml"].value;
                }


                return str_forminstancexml;
            }
            set
            {
                if (ifexists == true)
                {
                    obj_scriptinstance.elements["formxml"].value = value;
                      
                }
            }
        } 
    
	
	
	
	
	
	
	

      /// <summary>
      /// Model XML for user forms only. Instances whose id is one of the thirteen system ids listed
      /// (workitem, workflow, instance, mail and the rest) are excluded. completeinstance hands
      /// this XML to the parent work item when a subflow finishes.
      /// </summary>
      public string model_formxml
	  {

          get {
              string str_formxml = "";
              if (ifexists == true)
              {
				
              obj_scripts.model_formxml("/model/instance[@id!='workitem' and @id!='workflow' and @id!='participant' and @id!='form' and @id!='workitemform' and @id!='link' and @id!='parameter' and @id!='instance' and @id!='application' and @id!='deadline'  and @id!='exception'  and @id!='mail'  and @id!='mailto']",out str_formxml) ;
                  
              }

            
              return str_formxml;
          }


	  }

      /// <summary>
      /// Parsed the same way as instance_status: 0 when the instance is missing or the text is not
      /// numeric.
      /// </summary>
      public int access_type
      {
          get
          {
              int int_accesstype = 0;
              string str_accesstype = "";
              if (ifexists == true)
              {
                  str_accesstype = obj_scriptinstance.elements["accesstype"].value;
              }

              Int32.TryParse(str_accesstype, out int_accesstype);
              return int_accesstype;
          }
      }

      /// <summary>
      /// Unlike most members, this builds and loads the work item even when ifexists is false. The
      /// work item is bound to this instance and shares its scripts.
      /// </summary>
      public int get_workitem(string workitem_id, out workflowworkitem obj_workitem)
      {
          int int_retval = 0;
          obj_workitem = null;
          try
          {

              obj_workitem = new  workflowworkitem();
              obj_workitem.db = obj_db;
              obj_workitem.loggedinuser = obj_user;
              obj_workitem.functions = obj_workfunction;
              obj_workitem.workitemid = workitem_id;
              obj_workitem.instance = this;
              obj_workitem.scripts = obj_scripts;
              int_retval = obj_workitem.loadworkitem(false);
          }
          catch (Exception e)
          {
              obj_workfunction.logerror(e, "");
              int_retval = -1;
          }
          return int_retval;
      }

      /// <summary>
      /// Each read builds and loads a new list bound to this instance, or returns null when the
      /// instance is missing. No field here keeps the list, so disposing it is left to the caller.
      /// </summary>
      public System.Collections.ICollection applications
      {
          get
          {
              workflowapplicationlist obj_workapplist=null;
              if (ifexists == true)
              {
                
                   obj_workapplist = new workflowapplicationlist();
                   obj_workapplist.db = obj_db;
                   obj_workapplist.loggedinuser = obj_user;
                  obj_workapplist.instance = this;
                   obj_workapplist.instanceid = instanceid;
                   obj_workapplist.functions = obj_workfunction;

                   obj_workapplist.scripts = obj_scripts;
                  obj_workapplist.load_byinstance();
                   
              }
              
              
              return obj_workapplist;
          }
      }

      /// <summary>
      /// Loads this instance's parameters into a new list through load_byinstance, which takes no
      /// overwrite argument. When the instance is missing, it returns a null list and 0.
      /// </summary>
      private int get_parameters(bool bool_overwrite, out workflowparameterlist obj_parameters)
      {
          obj_parameters = null;
          int int_retval = 0;
          try
          {
              if (ifexists == true)
              {

                  obj_parameters = new workflowparameterlist();
                  obj_parameters.db = obj_db;
                  obj_parameters.loggedinuser = obj_user;
                  obj_parameters.instance = this;
                  obj_parameters.instanceid = instanceid;
                  obj_parameters.functions = obj_workfunction;
                  obj_parameters.scripts = obj_scripts;
                  int_retval = obj_parameters.load_byinstance();
                  
              }


          }
          catch (Exception e)
          {
              obj_workfunction.logerror(e, "");
              int_retval = -1;
          }

          return int_retval;

      }

      
      
      /// <summary>
      /// Unlike get_parameters, this passes bool_overwrite on to loadby_instance. When the instance
      /// is missing, it returns a null list and 0.
      /// </summary>
      private int get_forms(bool bool_overwrite, out workflowformlist obj_forms)
	  {
	  
	    int int_retval = 0;
          obj_forms = null;

		  
		  try
		  {
		   if (ifexists==true)
		  {

              obj_forms = new workflowformlist();
			  obj_forms.db= obj_db;
			  obj_forms.loggedinuser = obj_user;
              obj_forms.instanceid = instanceid;
			  obj_forms.functions=obj_workfunction;

			  obj_forms.scripts=obj_scripts;
			  int_retval=obj_forms.loadby_instance(bool_overwrite);
		  }
		  
		  
		  }
		  catch (Exception e)
		  {
		   obj_workfunction.logerror(e, "");
		   int_retval=-1;
		  }
	  
	   return int_retval;
	  
	  }

      /// <summary>
      /// Builds a fresh form list without overwrite on each read; null when the instance is
      /// missing.
      /// </summary>
      public workflowformlist forms
      {
          get
          {
              workflowformlist obj_forms=null;
              if (ifexists == true)
              {

              get_forms(false, out obj_forms);
              }
            
              
              return obj_forms;
          }
      }

      /// <summary>
      /// Looks the key up in the list cached by loadinstance. Returns null when the instance is
      /// missing or the parameters were never loaded.
      /// </summary>
      public workflowparameter parameters(string str_key)
	  {

          workflowparameter obj_parameter = null;
          if (ifexists == true)
          {
              if (obj_param != null)
              {
                  obj_parameter = obj_param[str_key];
              }
          }

          return obj_parameter;
         
	  }

      /// <summary>
      /// Same pattern as applications, except the list loads with argument true; the caller
      /// receives a new list on each read.
      /// </summary>
      public System.Collections.ICollection exceptions
      {
          get
          {
              workflowexceptionlist obj_exceptions = null;
              if (ifexists == true)
              {

                  obj_exceptions = new workflowexceptionlist();
                  obj_exceptions.db = obj_db;
                  obj_exceptions.loggedinuser = obj_user;
                  obj_exceptions.instance = this;
                  obj_exceptions.instanceid = instanceid;
                  obj_exceptions.functions = obj_workfunction;
                  obj_exceptions.scripts = obj_scripts;
                  obj_exceptions.load_byinstance(true);
                  
              }
              return obj_exceptions;
          }
      }
      /// <summary>
      /// Loads one exception by id for this instance without overwrite. When the instance is
      /// missing, the out value is null and 0 is returned.
      /// </summary>
      public int exception(string exception_id, out workflowexception obj_exception)
      {
          int int_retval = 0;
          obj_exception = null;
          try
          {
              if (ifexists == true)
              {


                  obj_exception = new workflowexception ();
                  obj_exception.db = obj_db;
                  obj_exception.loggedinuser = obj_user;
                  obj_exception.instance = this;
                  obj_exception.functions = obj_workfunction;
                  obj_exception.scripts = obj_scripts;
                  obj_exception.instanceid = instanceid;
                  obj_exception.exceptionid = exception_id;
                  int_retval = obj_exception.loadexception(false);
                  
              }
          }
          catch (Exception e)
          {
              obj_workfunction.logerror(e, "");
              int_retval = -1;
          }
          return int_retval;
      }


      /// <summary>
      /// A new deadline list is loaded with argument true on each read; null when the instance is
      /// missing.
      /// </summary>
      public System.Collections.ICollection deadlines
      {
          get
          {
              workflowdeadlinelist obj_deadline = null;
              if (ifexists == true)
              {
                  obj_deadline = new workflowdeadlinelist();
                  obj_deadline.db = obj_db;
                  obj_deadline.loggedinuser = obj_user;
                  obj_deadline.instance = this;
                  obj_deadline.instanceid = instanceid;
                  obj_deadline.functions = obj_workfunction;
                  obj_deadline.scripts = obj_scripts;
                
                  obj_deadline.load_byinstance(true);
              }
              return obj_deadline;
          }
      }

      
      
      
      /// <summary>
      /// Loads one deadline by its deadline instance id, bound to this instance, without overwrite;
      /// the out value is null when the instance is missing.
      /// </summary>
      public int deadline(string deadline_instanceid, out workflowdeadline  obj_deadline)
      {
          int int_retval = 0;
          obj_deadline = null;
          try
          {
              if (ifexists == true)
              {


                  obj_deadline = new workflowdeadline();
                  obj_deadline.db = obj_db;
                  obj_deadline.loggedinuser = obj_user;
                  obj_deadline.instance = this;
                  obj_deadline.functions = obj_workfunction;
                  obj_deadline.scripts = obj_scripts;
                  obj_deadline.deadline_instanceid = deadline_instanceid;
                  int_retval = obj_deadline.loaddeadline(false);
                  
              }
          }
          catch (Exception e)
          {

              obj_workfunction.logerror(e, "");
              int_retval = -1;
          }
          return int_retval;
      }

      /// <summary>
      /// A new mail list is loaded with argument true on each read; null when the instance is
      /// missing.
      /// </summary>
      public workflowmaillist mails
      {
          get
          {
              workflowmaillist obj_mails = null;
              if (ifexists == true)
              {


                  obj_mails = new workflowmaillist();
                  obj_mails.db = obj_db;
                  obj_mails.loggedinuser = obj_user;
                  obj_mails.instance = this;
                  obj_mails.instanceid = instanceid;
                  obj_mails.functions = obj_workfunction;
                  obj_mails.scripts = obj_scripts;
                  obj_mails.load_byinstance(true);
              }
              return obj_mails;
          }
      }
      /// <summary>
      /// Loads one mail by id for this instance without overwrite; the out value is null when the
      /// instance is missing.
      /// </summary>
      public int mail(string mail_id, out workflowmail  obj_mail)
      {
          int int_retval = 0;
          obj_mail = null;
          try
          {
              if (ifexists == true)
              {

                 obj_mail = new workflowmail();
                  obj_mail.db = obj_db;
                  obj_mail.loggedinuser = obj_user;
                  obj_mail.instance = this;
                  obj_mail.functions = obj_workfunction;
                  obj_mail.scripts = obj_scripts;
                  obj_mail.instanceid = instanceid;
                  obj_mail.mailid = mail_id;
                  int_retval =  obj_mail.loadmail(false);
              }
          }
          catch (Exception e)
          {
              obj_workfunction.logerror(e, "");
              int_retval = -1;
          }
          return int_retval;
      }

      /// <summary>
      /// The package cached by check_scriptinstance; null before an instance has been found.
      /// </summary>
      public workflowpackage package
      {
          get {
              return obj_package;
          }


      }

      
        
        #endregion
        #region"Activity"
       


        /// <summary>
        /// Finds the work item in the parent flow that launched this subflow; wf_subflows maps this
        /// instance id to that work item id. The work item gets its own scripts, initialised from
        /// this instance's definition and version ids, before it loads. For a top-level instance
        /// the method returns 0 with a null work item.
        /// </summary>
        private int  subflow_workitem(out workflowworkitem obj_workitem)
        {
            int int_retval = 0;
            string str_workitemid = "";
            obj_workitem = null;
            try
            {
                if (issubflow)
                {
                    string str_parentid = parentid;
                    int_retval=get_subflow_workitem(instanceid , out str_workitemid );
                    if (int_retval != 0)
                       { return int_retval ; }

                    obj_workitem = new workflowworkitem();
                    obj_workitem.db = obj_db;
                    obj_workitem.loggedinuser = obj_user;
                    obj_workitem.functions = obj_workfunction;
                    obj_workitem.workitemid = str_workitemid;
                    obj_workitem.initialise_scripts(obj_scriptinstance.elements["definition_id"].value, obj_scriptinstance.elements["cur_versionid"].value);
                    int_retval = obj_workitem.loadworkitem(false);
                    if (int_retval != 0)
                    {return int_retval ;}
                
                }

            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                int_retval = -1;
            }
            return int_retval;
        }


        
      
               
         /// <summary>
        /// Completes the running instance.
        /// </summary>
        ///  <param name="transition_instance_id">The instanceid of the transition</param>
        /// <returns>Returns 0 if there is no error</returns>

        public int complete(string transition_instance_id)
        {
            int int_retval = 0;
            try
            {
                if (ifexists == true)
                {
                    int_retval = completeinstance(transition_instance_id, true);
                }

            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                int_retval = -1;
            }
            return int_retval;
        }
        
        /// <summary>
        /// Shared completion path. The package and the instance must both be in status 1; otherwise
        /// the thrown exception is logged and -1 is returned. The status becomes 2, both in the
        /// model and through wf_updatesubflow. A top-level instance then completes its package; a
        /// subflow takes the path below.
        /// </summary>
        internal int completeinstance(string transition_instance_id,bool bool_checkparent)
        {
            int int_retval = 0;
            workflowworkitem obj_workitem;
            try
            {
                if (ifexists == true)
                {
                    if (obj_package.package_status != 1)
                    { throw new Exception("Unable to complete the instance,the package is currently not active"); }

                    if (instance_status != 1)
                    { throw new Exception("Unable to complete the instance,it is currently not active"); }

                    int_retval = updatestatus(2);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                    if (issubflow)
                    {
                        // A subflow saves its pending changes and then blocks further saves on
                        // this object. The flag is set even when the save returned an error.
                        int_retval = updatechange();
						dontsavedata =1;
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }

                        if (bool_checkparent)
                        {
                            int_retval = subflow_workitem(out obj_workitem);
                            if (int_retval != 0)
                            { return int_retval; }

                            // Hands the user-form model of the finished subflow to the parent work
                            // item, then saves the changes of that work item's own instance.
                            int_retval = obj_workitem.subflow_complete(instanceid, model_formxml);
                            if (int_retval != 0)
                            { return int_retval; }

                            int_retval = obj_workitem.instance.updatechange();
                            if (int_retval != 0)
                            { return int_retval; }

                            obj_workitem.Dispose();
                            obj_workitem = null;
                        }

                    }
                    else
                    {
                        int_retval = obj_package.complete();
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }

                    }

                }

            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                int_retval = -1;
            }
            return int_retval;
        }

        /// <summary>
        /// Sets the instance back to status 1 without checking the package. For a subflow, it then
        /// reactivates the work item in the parent flow that launched it.
        /// </summary>
        public int callparent_activity ()
        {
                      int int_retval = 0;
            workflowworkitem obj_workitem;
            try
            {
                if (ifexists == true)
                {
                    int_retval = updatestatus(1);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }
                    if (issubflow)
                    {
                        int_retval = subflow_workitem(out obj_workitem);
                        if (int_retval != 0)
                        { return int_retval; }

                        int_retval = obj_workitem.activate();
                        if (int_retval != 0)
                        { return int_retval; }
                        if (obj_workitem != null)
                        { 
                            obj_workitem.Dispose();
                        
                        }
                        obj_workitem = null;
                        
                      
                    }

       }
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                int_retval = -1;
            }
            return int_retval;
        }

        
          
        
        
        /// <summary>
        /// Starts the instance. The package must be active, and the status is set to 1 only when it
        /// is not already 1. The work item for activity id '1' is then activated, or completed with
        /// no transition for a subflow, and pending changes are saved. If no work item has activity
        /// '1', obj_workitem stays null, the call on it throws, and -1 is returned.
        /// </summary>
        public int activate()
        {
            int int_retval = 0;
            workflowworkitem obj_workitem ; 
            try
            {
                if (ifexists == true)
                {
                     if (obj_package.package_status != 1 )
                   {throw new Exception("Unable to activate the instance,the package is currently not active");}
					
					if (instance_status  != 1)
					{
                    int_retval = updatestatus(1);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }}

                    int_retval = getworkitem_byactivity ("1",out obj_workitem);
                    if (int_retval != 0)
                    {
                        return int_retval;
                    }

                    if (issubflow)
                    {
                        int_retval = obj_workitem.complete("");
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }
                    }
                    else
                    {
                        int_retval = obj_workitem.activate();
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }
                    }

                    if (obj_workitem != null)
                    {
                        obj_workitem.Dispose();
                        
                    }
                    obj_workitem = null;

                    updatechange();


                    
                }

            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                int_retval = -1;
            }
            return int_retval;
        }




        /// <summary>
        /// Looks up the work item id for an activity in this instance. When none is found it
        /// returns 0 with a null work item, so callers have to check for null.
        /// </summary>
        public int getworkitem_byactivity(string activity_id,out workflowworkitem obj_workitem)
        {
            int int_retval = 0;
            string workitemid = "";
            obj_workitem=null ;
            string str_query="";
            try
            {
                if (ifexists == true)
                {

                    str_query = "select workitem_id from " + obj_db.datadb + "wf_workitem " + obj_db.nolock + "  where instance_id='" + (instanceid ?? "").Replace("'", "''") + "' and activity_id='" + (activity_id ?? "").Replace("'", "''") + "'";
                    
                    // The code returned by GetSingleValue is not kept; only the value it produces
                    // decides the next step.
                    obj_db.GetSingleValue(str_query, 0, out workitemid);
                    if (workitemid != "" && workitemid != null)
                    {
                        int_retval=get_workitem (workitemid,out obj_workitem );
                        
                    }

                }

            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                int_retval = -1;
            }
            return int_retval;
        }

        

        /// <summary>
        /// Writes the new status into the instance form of the model, then runs wf_updatesubflow
        /// with the id and the number. It does not check ifexists, so a missing instance form
        /// throws and gives -1.
        /// </summary>
        public int updatestatus(int status)
        {
            int int_retval = 0;
            try
            {
                obj_scripts.formbyname("instance","instanceid",instanceid).elements["status"].value =status.ToString ();
                int_retval = update_subflow(instanceid, status);

            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                int_retval = -1;
            }

            return int_retval;
        }

        /// <summary>
        /// Chooses the routing path. A non-null, non-empty transition_instance_id activates just
        /// that transition with override on; otherwise every outgoing transition of
        /// from_workitem_id is activated. Example: 'T7' goes to activate_transition, while '' or
        /// null goes to activate_transitions.
        /// </summary>
        public  int nextworkitem(string from_workitem_id, bool bypassloopback,string transition_instance_id)
        {
            int int_retval = 0;
            bool bool_transitionprocess=false;
		   //if transition process
            try
            {
                if (transition_instance_id != "")
                {
                    if (transition_instance_id != null)
                    {

                        int_retval = activate_transition(from_workitem_id, transition_instance_id, true);
                        if (int_retval != 0)
                        {
                            return int_retval;
                        }
                        bool_transitionprocess=true;

                    }
                }


                if (bool_transitionprocess==false)
                {
                        int_retval=activate_transitions(from_workitem_id,bypassloopback);
                        if (int_retval!=0)
                        { return int_retval;}
                        
                    }


            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                int_retval = -1;
            }
            return int_retval;
            
        }

        
        /// <summary>
        /// Loads a single transition by its instance id, bound to this instance and its scripts,
        /// then runs template_activate with the override flag.
        /// </summary>
        private int activate_transition(string from_workitem_id, string transition_instance_id,bool bool_override)
        {
            int int_retval = 0;
            
            workflowtransition obj_transition;
            try
            {

              
                        obj_transition = new workflowtransition ();
                        obj_transition.db=obj_db;
						obj_transition.loggedinuser = obj_user;
        				obj_transition.functions=obj_workfunction;
        				obj_transition.transition_instanceid=transition_instance_id;
						obj_transition.scripts = obj_scripts;
						obj_transition.instance = this;


						int_retval=obj_transition.loadtransition (false);
                            
                   if (int_retval!=0)
				   { return int_retval;}
						   
						
						int_retval = obj_transition.template_activate(bool_override);
                        if (int_retval!=0)
                        { return int_retval;}

                        obj_transition.Dispose();
                        obj_transition = null;



            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                int_retval = -1;
            }
            return int_retval;

        }




        /// <summary>
        /// Loads the transitions leaving from_workitem_id, passing bypassloopback to the loader. It
        /// activates each one without override, in list order, and stops at the first nonzero code.
        /// </summary>
        private int activate_transitions(string from_workitem_id, bool bypassloopback)
        {
            int int_retval = 0;
            workflowtransitionlist obj_transitions;
            try
            {

               
                        obj_transitions = new workflowtransitionlist ();
                        obj_transitions.db=obj_db;
						obj_transitions.loggedinuser = obj_user;
        				obj_transitions.functions=obj_workfunction;
						obj_transitions.instance=this;
						obj_transitions.scripts = obj_scripts;
	                    obj_transitions.instanceid = instanceid;


						int_retval=obj_transitions.load_byoutgoinglinks (from_workitem_id,bypassloopback);
                   if (int_retval!=0)
				     { return int_retval;}
						   
						if (obj_transitions!=null)
						{
						if (obj_transitions .items .Count >0)
						{
				            foreach (workflowtransition  obj_trans in obj_transitions.items)
				           {
				              int_retval=obj_trans.template_activate(false);
                            if (int_retval!=0)
                            { return int_retval;}
				          }
				        }
				      obj_transitions.Dispose();
                    }

                    obj_transitions = null;

            }

            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                int_retval = -1;
            }
            return int_retval;
           

        }

        
        
        
        #endregion
        

        #region Changes
        
        
        
        
        /// <summary>
        /// Runs the workflowcheckchange pass over the shared scripts model and returns its code.
        /// Errors here are logged through obj_db instead of obj_workfunction.
        /// </summary>
        private  int checksystemchanges()
        {
               int     int_retval = 0;
            
            try
            {
                workflowcheckchange obj_check;
                obj_check = new workflowcheckchange();
                obj_check.db = obj_db;
                obj_check.loggedinuser = obj_user;
                obj_check .functions = obj_workfunction;
                obj_check .scripts = obj_scripts;
                int_retval = obj_check.check();
                obj_check.Dispose();
                
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Workflow.Client.workflowworkinstance.checksystemchanges()","");
                int_retval = -1;
            }
            return int_retval;
        }


        
        
        /// <summary>
        /// Saves the instance's pending edits: flagged forms first through check_formchanges, then
        /// the remaining model changes through checksystemchanges. The form step writes dataid
        /// values into the model, so those values are present when the system check runs. Nothing
        /// is saved when dontsavedata is 1.
        /// </summary>
        public int updatechange()
        {
             	   int     int_retval=0;
            
            try
            {



                if (int_dontsave == 1 )
                {

					  return int_retval ;
                  
				   }

                if (ifexists == true)
                {
                    int_retval = check_formchanges();
                    if (int_retval != 0)
                    { return int_retval; }
                
                  
                    int_retval = checksystemchanges();
                }

                
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                int_retval = -1;
            }
            return int_retval;
        } 
        
      
        #endregion
        #region Save, Get, Delete

        #region General

        /// <summary>
        /// Reads the instance row joined to its package for the current tenant and turns it into
        /// model XML under id 'instance'. The column aliases become the element names the
        /// properties read: workflowid, processid, name, parentid, status, formxml, accesstype,
        /// definition_id, cur_versionid and others. The query uses instanceid without a null check,
        /// so a null id throws and gives -1.
        /// </summary>
        private int get_instance(string instance_id, out string str_xml, out bool bool_exist)
                {

                    str_xml = "";
                   bool_exist = false;
                    int int_retval = 0;
            
                    try
                    {
                        string str_query = "";

                        str_query = "select wf_instance.package_id as workflowid ,wf_instance.process_id as processid,wf_instance.process_name as name,wf_instance.instance_id as instanceid,wf_instance.parent_instance_id as parentid,wf_instance.instance_status as status,wf_instance.model_xml as formxml,wf_instance.instance_type as type,wf_instance.access_type as accesstype,wf_package.definition_id as definition_id,wf_package.cur_versionid as cur_versionid from "
                        + obj_db.datadb + "wf_instance wf_instance " + obj_db.nolock + " inner join " + obj_db.datadb + "wf_package wf_package " + obj_db.nolock + "  on  wf_instance.instance_id='" + instanceid.Replace("'", "''") + "' and wf_instance.package_id=wf_package.package_id and wf_package.tenant_id='" +obj_db.tenantid + "'";


                        int_retval = obj_db.getmodelxml(str_query, "instance", out str_xml, out bool_exist);
                                
                        
                       
                    }
                    catch (Exception e)
                    {
                        obj_workfunction.logerror(e, "");
                        int_retval = -1;
                    }
                    return int_retval;
                }

        

        /// <summary>
        /// Returns the parent work item id recorded in wf_subflows for the given subflow instance.
        /// </summary>
        private int get_subflow_workitem(string instance_id,out string str_dataid)
        {
            str_dataid = "";
            int int_retval = 0;
            
            try
            {
                string str_query = "";

               
                str_query = "select workitem_id from " + obj_db.datadb + "wf_subflows  where subflow_instance_id='" + instance_id.Replace ("'","''") + "'";
                int_retval = obj_db.GetSingleValue(str_query, 0, out str_dataid);
                
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                int_retval = -1;
            }
            return int_retval;
        }
        
         /// <summary>
         /// Passes the quoted instance id and the bare status number to wf_updatesubflow;
         /// updatestatus calls it after changing the model.
         /// </summary>
         private  int update_subflow(string instance_id, int status)
        {
            int int_retval = 0;

            try
            {
                int_retval = obj_db.ExecuteProcedure(obj_db.datadb + "wf_updatesubflow", "'" + (instance_id ?? "").Replace("'", "''") + "'," + status + "");
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                int_retval = -1;
            }
            return int_retval;
        }
        

        /// <summary>
        /// The procedure receives its arguments in a different order from this method's parameters:
        /// instance, from, to, transition instance id, name, condition_type as a bare number,
        /// display name, and confirm message.
        /// </summary>
        private int db_addtransition(string instance_id, string transition_instance_id, string transition_name, string display_name, string confirm_message, string from_workitem_id, string to_workitem_id,int condition_type)
        {
            int int_retval = 0;
            try
            {
                int_retval = obj_db.ExecuteProcedure(obj_db.datadb + "wf_createtransition", "'" + instance_id.Replace("'", "''") + "','" + from_workitem_id.Replace("'", "''") + "','" + to_workitem_id.Replace("'", "''") + "','" + transition_instance_id.Replace("'", "''") + "','" + transition_name.Replace("'", "''") + "'," + condition_type + ",'" + display_name.Replace("'", "''") + "','" + confirm_message.Replace("'", "''") + "'");
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                int_retval = -1;
            }
            return int_retval;
        }
        /// <summary>
        /// Runs wf_ins_workitem_addrelated with the quoted instance id and work item id, and
        /// returns the procedure's code.
        /// </summary>
        private  int ins_workitem_addrelated(string instance_id,string workitem_id)
        {
            int int_retval = 0;
            try
            {
                int_retval = obj_db.ExecuteProcedure(obj_db.datadb + "wf_ins_workitem_addrelated", "'" + instance_id.Replace("'","''") + "','" + workitem_id.Replace("'","''") + "'");
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                int_retval = -1;
            }
            return int_retval;

            
        }
     
        /// <summary>
        /// The procedure's return code is not kept, so this returns 0 unless an exception is
        /// thrown.
        /// </summary>
        private  int instance_addform(string instance_id ,string form_id)
        {
            int int_retval = 0;
            try
            {
                obj_db.ExecuteProcedure(obj_db.datadb + "wf_ins_addform", "'" + instance_id.Replace("'", "''") + "','" + form_id.Replace("'", "''") +  "'");
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                int_retval = -1;
            }
            return int_retval;
        }

        

      

       

        /// <summary>
        /// Finds the form_data_master id linked to a package, form version and instance number in
        /// wf_formdatalink. Callers treat an empty or null result as no saved data yet.
        /// </summary>
        private int get_pckg_formmasterid(string package_id, string form_version_id, string instance_no, out string data_id)
        {
            data_id = "";
            int int_retval = 0;
            try
            {
                string str_query = "select master_id from " + obj_db.datadb + "wf_formdatalink "+ obj_db.nolock +"  where item_id='" + package_id.Replace("'", "''") + "' and form_version_id='" + form_version_id.Replace("'", "''") + "'  and instance_no='" + instance_no.Replace("'", "''") + "'";
                
                int_retval=obj_db.GetSingleValue(str_query,0,out data_id);
                
            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                int_retval = -1;
            }
            return int_retval;

        }
      /// <summary>
      /// Persists one form's model and keeps the link table and the model in step. The old master
      /// id starts empty, so it is looked up first. save_formmodel receives that id, empty when
      /// there is none, and returns the master id to use. Example: the first save of version V,
      /// number '0', finds no link, so the new id M gets a wf_formdatalink row with item_type 1 and
      /// dataid becomes M. The next save finds M and passes it on, adding no link row.
      /// </summary>
      private int savemodel_totable(string form_version_id, string instance_no, string str_formxml, string str_packageid, out string form_oldmasterid)
        {

            
            form_oldmasterid = "";
            int int_retval = 0;
            string form_newmasterid="";
            string str_query = "";
            DataSet wk_ds=null ;

            try
            {
                       if (form_oldmasterid == "" || form_oldmasterid == null)
                       {
                           int_retval = get_pckg_formmasterid(str_packageid, form_version_id, instance_no, out form_oldmasterid);
                           if (int_retval != 0) 
                           { return int_retval; }
			
					//update xml here=recent master id
                               if (form_oldmasterid != "" && form_oldmasterid != null)
                              {

                                 // Copies the linked id into the matching form entry, so the
                                 // model's dataid matches the link table before saving.
                                 obj_scripts.formbyname_xsl("/model/instance[@id='form' and instanceno='" + instance_no + "' and formversionid[.='" + form_version_id + "']]").elements["dataid"].value = form_oldmasterid;
                              }
               }
					
                   
                   
                       int_retval = obj_workfunction.save_formmodel(form_version_id, str_formxml, form_oldmasterid, instance_no, obj_package.packageid, wk_ds, out form_newmasterid);
                   if (int_retval != 0)
				   {return int_retval; }
				   
				   wk_ds =null;
                    if (form_oldmasterid == "" || form_oldmasterid == null)
                   {
                       // Only a form with no earlier link gets a new wf_formdatalink row, which
                       // ties the package, version and number to the new master id.
                       str_query = "insert into " + obj_db.datadb + "wf_formdatalink " + obj_db.rowlock + " (item_id,form_version_id,item_type,instance_no,master_id) values ('" + str_packageid.Replace("'", "''") + "','" + form_version_id.Replace("'", "''") + "'," + 1 + ",N'" + instance_no.Replace("'", "''") + "','" + form_newmasterid.Replace("'", "''") + "')";
                  
                   int_retval = obj_db.Execute(str_query);
                
                
                       // Writes the new master id into the model, so the next lookup and the
                       // entry's dataid agree.
                       obj_scripts.formbyname_xsl("/model/instance[@id='form' and instanceno='" + instance_no.Replace("'", "''") + "' and formversionid[.='" + form_version_id.Replace("'", "''") + "']]").elements["dataid"].value = form_newmasterid;
                   }



            }
            catch (Exception e)
            {
                obj_workfunction.logerror(e, "");
                int_retval = -1;
            }
            return int_retval;
        }
       
     


       
       
      
       /// <summary>
       /// Saves every form entry of this instance in the model, whatever its change flags, and
       /// clears each Sform flag. Each entry's XML is fetched from scripts by form name and
       /// instance number. A failure stops the loop and returns its code, leaving later forms
       /// unsaved. The package must already be loaded.
       /// </summary>
       public int saveallforms()
       {
           
		   int int_retval =0;
           
           string       str_version_id = "";
			string str_instanceno = "";
			string str_oldmaster = "";
			string str_xml = "";
			string str_packageid = "";
			LantaNia.form obj_forms =null;
			
			
			try
			{
				obj_forms = obj_scripts .formsbyname("","","","/model/instance[@id='form' and instanceid[.='" + instanceid + "']]");
				if (obj_forms!=null)
				{
					int  int_count=obj_forms.items .Count;
				   if (int_count >0)
				   { 
					   str_packageid =obj_package.packageid;
						for (int i=0;i<int_count;i++)
					   {
					   str_version_id =obj_forms.items [i].elements["formversionid"].value ;
						str_instanceno= obj_forms.items[i].elements["instanceno"].value;
						str_oldmaster = obj_forms.items[i].elements["dataid"].value;
						int_retval = obj_scripts.getformxml(obj_forms.items[i].elements["name"].value, str_instanceno,out  str_xml);
						if (int_retval != 0)
						 { return int_retval; }

						// The out argument overwrites str_oldmaster with the id found in the link
						// table.
						int_retval = savemodel_totable(str_version_id, str_instanceno, str_xml, str_packageid, out str_oldmaster);
						if (int_retval != 0)
						{ return int_retval; }
						obj_forms.items[i].removeattribute("Sform");
					        obj_forms.items [i].Dispose();
					 }
				   }
				obj_forms.Dispose();
				}
				obj_forms = null;
			}
			catch (Exception e)                                            
			{
				obj_workfunction.logerror(e, "");
				int_retval=-1;
			}
			return int_retval;
		}
       

        /// <summary>
        /// The same loop as saveallforms, limited to entries flagged Sform='1' or Update='1'. Both
        /// flags are removed after each save, so the next updatechange does not save the form
        /// again. Example: of three forms, only the one with Update='1' is written.
        /// </summary>
        internal int check_formchanges()
       {
           
		   int int_retval =0;
           
           string       str_version_id = "";
			string str_instanceno = "";
			string str_oldmaster = "";
			string str_xml = "";
			string str_packageid = "";
			LantaNia.form obj_forms =null;
			int int_count =0;
			
			try
			{
			obj_forms = obj_scripts .formsbyname("","","","/model/instance[@id='form' and (@Sform='1' or @Update='1') and instanceid[.='" + instanceid + "']]");
				if (obj_forms!=null)
				{
				int_count =obj_forms.items .Count;
				   if (int_count >0)
				   { 
					   str_packageid =obj_package.packageid;
						for (int i=0;i<int_count;i++)
					   {
					   str_version_id =obj_forms.items [i].elements["formversionid"].value ;
						str_instanceno= obj_forms.items[i].elements["instanceno"].value;
						str_oldmaster = obj_forms.items[i].elements["dataid"].value;
						int_retval = obj_scripts.getformxml(obj_forms.items[i].elements["name"].value, str_instanceno,out  str_xml);
						if (int_retval != 0)
						 { return int_retval; }

						int_retval = savemodel_totable(str_version_id, str_instanceno, str_xml, str_packageid, out str_oldmaster);
						if (int_retval != 0)
						{ return int_retval; }
						obj_forms.items[i].removeattribute("Sform");
						obj_forms.items[i].removeattribute("Update");
					


					        obj_forms.items [i].Dispose();
					 }
				   }
				   
				obj_forms.Dispose();
				}
				obj_forms = null;
			}
			catch (Exception e)                                            
			{
				obj_workfunction.logerror(e, "");
				int_retval=-1;
			}
			return int_retval;
		}

        #endregion

      
	   #endregion

        #region dispose
		

	
	    ~workflowinstance()
        {
            // Finalizer calls Dispose(false)  
        Dispose(false);
        }
        
	public void Dispose() 
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
        
	/// <summary>
	/// Dispose() passes true; the finalizer passes false, which touches no managed objects. The
	/// package, which holds references to the workfunction and scripts, is released before them,
	/// and each of these three is released only when this class created it. The parameter list is
	/// created only by get_parameters and is released whenever present.
	/// </summary>
	protected virtual void Dispose(bool disposedStatus)     
	{
		if(!IsDisposed)
		{
		if (disposedStatus)
		{

            if (bool_packageinit)
            {
                if (obj_package != null)
                {
                    obj_package.Dispose();
                }
            }

            if (obj_param != null)
            {
                obj_param.Dispose();
            }

            if (bool_functioninit)
            {
                if (obj_workfunction != null)
                {
                    obj_workfunction.Dispose();
                }
            }

            
        if (bool_scriptinit)
        {
            if (obj_scripts != null)
            {
                obj_scripts.Dispose();
            }
        }
           
         
        
        // All references are dropped, including the borrowed db and user, so any later call on
        // this object finds them null.
        obj_package = null;
        obj_param = null;
        
        
            obj_scripts = null;
           obj_workfunction = null;
            obj_db = null;
            obj_user = null;
        
            IsDisposed = true;
            
		
 		
    }
    }
	
 }

        #endregion

    } 
   }
