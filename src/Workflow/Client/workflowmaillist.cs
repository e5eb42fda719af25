/*
 * Keeps the workflowmail objects of one workflow instance in a dictionary keyed by mail id. Once
 * db, user, instance id, a workfunction and a scripts object are set, load_byinstance either
 * reuses 'mail' instances already in the scripts model or queries the database for the instance's
 * mail definitions, adds that xml to the model, and then walks the model to build one loaded
 * workflowmail per entry. Each mail shares this list's db, user, scripts, workfunction and
 * instance. Failures are logged through the workfunction and returned as a nonzero status rather
 * than thrown; only the indexers throw.
 */
namespace Fendetec.Workflow.Client
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using Fendetec.Workflow.Client;
    using Fendetec.Security;
    using Fendetec.Util;
    using Fendetec;
    using Microsoft.CSharp;
    using System.CodeDom.Compiler;
    using System.Xml.XPath;
    using System.Collections;

    /// <summary>
    /// Basic type safe class for handling collections of mail objects
    /// </summary>
    public class workflowmaillist : System.Collections.DictionaryBase, IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        private bool IsDisposed;
        private workfunction obj_workfunction;
        private ICollection mCol;
        /// <summary>
        /// Passed on to each mail created in add_collection; it is not owned here, so Dispose only
        /// drops the reference.
        /// </summary>
        private workflowinstance obj_instance;
        private workflowscripts obj_scripts;

        private string instance_id = "";
        /// <summary>
        /// Set only for objects this list built itself; Dispose releases just those.
        /// </summary>
        private bool bool_functioninit;
        private bool bool_scriptinit;




		/// <summary>
		/// Constructor for the function
		/// </summary>
		public workflowmaillist()
		{
		}


        /// <summary>
        /// Gets or sets the  database object
        /// </summary>
        /// <value>The db.</value>
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }


        /// <summary>
        /// Gets or sets the logged in user
        /// </summary>
        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }

           /// <summary>
        /// Gets or sets the  workfunction  object
        /// </summary>
        /// <value>The workfunction.</value>
        public workfunction functions
        {
            get { return obj_workfunction; }
            set { obj_workfunction = value; }
        }


        /// <summary>
        /// Gets or Sets the workflow scripts
        /// </summary>
        public workflowscripts scripts
        {
            get { return obj_scripts; }
            set { obj_scripts = value; }

        }

        /// <summary>
        /// Gets the model xml
        /// </summary>
        public string modelxml
        {
            get
            {
                string retval = "";
                if (obj_scripts != null)
                {
                    retval = obj_scripts.model_xml;
                }

                return retval;
            }
        }
        /// <summary>
        /// Sets the instance id
        /// </summary>
        /// <value>The instanceid.</value>
        public string instanceid
        {
            set { instance_id = value; }
        }

        /// <summary>
        /// Sets the  workfunction  object
        /// </summary>
        /// <value>The workfunction.</value>
        public workfunction workfunction
        {
            set { obj_workfunction = value; }

        }

        /// <summary>
        /// Sets the workflow instance object
        /// </summary>
        public workflowinstance instance
        {
            set { obj_instance = value; }
        }

        /// <summary>
        /// To initialise workfunctions object
        /// </summary>
        /// <returns></returns>
        public int initialise_workfunction()
        {
            int i = 0;
            try
            {
                // Reads db and user at this moment, so they must be set first; this must also run
                // before initialise_scripts, which copies obj_workfunction into the scripts
                // object.
                obj_workfunction = new workfunction();
                obj_workfunction.db = obj_db;
                obj_workfunction.loggedinuser = obj_user;
                bool_functioninit = true;
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;
            }

            return i;
        }

        /// <summary>
        /// To initialise scripts for an instance
        /// </summary>
        /// <param name="str_definitionid"></param>
        /// <param name="str_defversionid"></param>
        /// <returns></returns>
        public int initialise_scripts(string str_definitionid, string str_defversionid)
        {
            int i = 0;
            try
            {
               // Loads the model xml for the given definition and version; the flag is set only
               // once loadxml has returned.
               obj_scripts = new workflowscripts(str_definitionid, str_defversionid);
                obj_scripts.db = this.obj_db;
                obj_scripts.functions = this.obj_workfunction;
                obj_scripts.loggedinuser = this.obj_user;
                obj_scripts.loadxml("");

                bool_scriptinit = true;

            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;
            }

            return i;
        }


        /// <summary>
        /// To initialise the mail definitions
        /// </summary>
        /// <returns></returns>
        public int load_byinstance(bool bool_overwrite)
        {
            int i = 0;
            string str_xml = null;
            bool bool_exist = false;
            LantaNia.form obj_form = null;
            try
            {
                // Without overwrite, an existing 'mail' entry for this instance in the model means
                // the database is skipped and the collection is built from the model alone; with
                // overwrite the query always runs.
                if (bool_overwrite == false && obj_scripts != null)
                {
                    i = obj_scripts.instanceexist("mail", "instanceid", this.instance_id, out bool_exist);
                    if (i != 0)
                        return i;

                    if (bool_exist == true)
                    {
                        i = this.initmails();
                        return i;
                    }
                }
                // This branch writes into obj_scripts, so a scripts object must be attached even
                // when overwrite is true.
                i = this.get_ins_mails(this.instance_id, out str_xml, out bool_exist);
                if (i != 0)
                    return i;
                // When the query finds nothing the method returns 0 and the collection stays as it
                // was.
                if (bool_exist == true)
                {
                    //Insert the everything in scripts
                    i = obj_scripts.addform("/model/instance[@id='mail' and  instanceid[.='" + this.instance_id + "']]", str_xml, "/model", false,"",out obj_form);
                    if (i != 0)
                        return i;

                    // The status of initmails becomes the result of this method.
                    i = this.initmails();
                    if (obj_form != null)
                        obj_form.Dispose();
                    obj_form = null;


                }

            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;
            }
            finally
            {
                // Disposes the form on the early-return and exception paths as well.
                if (obj_form != null)
                    obj_form.Dispose();
                obj_form = null;
            }
            return i;
        }



        /// <summary>
        /// To  add an entry to the collection
        /// </summary>
        /// <param name="str_id"></param>
        /// <param name="item"></param>
        public void Add(string str_id, workflowmail item)
        {
            // The store is Hashtable-backed, so a duplicate mail id or a null key throws; inside
            // add_collection that is logged and turned into -1.
            this.Dictionary.Add(str_id, item);
        }

        /// <summary>
        /// To check whether the id exists in the collection
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool Contains(string key)
        {
            return this.Dictionary.Contains(key);
        }

        /// <summary>
        /// To retreive a mail based on the string id
        /// </summary>
        public workflowmail this[string key]
        {
            get
            {
                try
                {
                    // A missing key and any other lookup failure, such as a null key, both surface
                    // as a plain Exception that carries the key.
                    if (this.Dictionary.Contains(key))
                        return (workflowmail)this.Dictionary[key];
                    else
                        throw new Exception("Unable to retereive mail  with id:" + key);
                }
                catch (Exception)
                {

                    throw new Exception("Unable to retereive mail with id:" + key);
                }
            }
        }

        /// <summary>
        ///  To retreive a mail based on the index
        /// </summary>
        public workflowmail this[int index]
        {
            get
            {
                try
                {
                    // Copies all keys on every call, so each lookup takes time linear in the
                    // count; the position follows the Hashtable's key order, which is not
                    // insertion order, so an index only refers to the same mail while the contents
                    // stay unchanged. An index out of range becomes an Exception naming it.
                    string[] arr = new string[this.Dictionary.Count];
                    Dictionary.Keys.CopyTo(arr, 0);
                    string key = arr[index];
                    return (workflowmail)this.Dictionary[key];
                }
                catch (Exception)
                {

                    throw new Exception("Unable to retereive mail in index:" + index.ToString());
                }
            }
        }

        /// <summary>
        /// To remove an item from the collection based on the id
        /// </summary>
        /// <param name="str_id"></param>
        public void Remove(string str_id)
        {
            Dictionary.Remove(str_id);
        }


        /// <summary>
        /// To add the data from the ds to the collection
        /// </summary>
        /// <returns></returns>
        private int add_collection(string mail_id)
        {
            int i = 0;

            try
            {
                // Each mail gets this list's shared objects and is loaded with loadmail(false)
                // before it is added, so a mail that fails to load never enters the collection and
                // its status is returned.
                workflowmail obj_mail = new workflowmail();
                obj_mail.db = obj_db;
                obj_mail.loggedinuser = this.obj_user;
                obj_mail.scripts = this.obj_scripts;
                obj_mail.instanceid = this.instance_id;
                obj_mail.mailid = mail_id;
                obj_mail.functions = this.obj_workfunction;
                obj_mail.instance = this.obj_instance;
                i = obj_mail.loadmail(false);
                if (i != 0)
                    return i;
                
                //And then finally add this object to the collection
                this.Add(mail_id, obj_mail);
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;
            }
            return i;
        }


        /// <summary>
        /// To initialise all the mails
        /// </summary>
        /// <returns></returns>
        private int initmails()
        {
            int i = 0;

            string mail_id = null;
            int int_count = 0;
            int int_tracker = 0;
            LantaNia.form obj_form = null;
            try
            {
                // Reads every 'mail' instance for this instance id back from the model, whether it
                // was already there or has just been added by load_byinstance.
                obj_form = this.obj_scripts.formsbyname("mail", "instanceid", this.instance_id, "");

                int_count = obj_form.items.Count;
                if (int_count > 0)
                {
                    // Stops at the first mail that fails and returns its status; mails added
                    // before it stay in the collection.
                    for (int_tracker = 0; int_tracker < int_count; int_tracker++)
                    {
                        mail_id = obj_form.items[int_tracker].elements["mailid"].value;
                        i = this.add_collection(mail_id);
                        if (i != 0)
                            return i;
                        // Each item form is disposed once its id has been read and its mail has
                        // been built.
                        obj_form.items[int_tracker].Dispose();
                    }
                    obj_form.Dispose();
                }

                obj_form = null;

            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;
            }
            return i;

        }

        /// <summary>
        /// Gets the list of mail that belongs to the instance
        /// </summary>
        /// <param name="instance_id"></param>
        /// <param name="str_xml"></param>
        /// <param name="bool_exist"></param>
        /// <returns></returns>
        private int get_ins_mails(string instance_id,out string str_xml, out bool bool_exist)
        {

            str_xml = "";
            bool_exist = false;
            int i = 0;
            string sqlstr = "";
            try
            {
                // A temporary workflowmail supplies the column list and is disposed at once.
                workflowmail obj_mail = new workflowmail();
                string selectcolumns = obj_mail.selectedcolumns;
                obj_mail.Dispose();
                // Joins the instance to its package, then to the mail definitions of the package's
                // current version for the instance's process. Single quotes in the id are doubled
                // and a null id becomes empty; datadb and configdb prefix the data and
                // configuration tables, and nolock follows each alias.
                sqlstr = "select " + selectcolumns + " from " + obj_db.datadb + "wf_instance wf_instance " + obj_db.nolock + " inner join " + obj_db.datadb + "wf_package wf_package " + obj_db.nolock + " on wf_instance.instance_id='" + (instance_id ?? "").Replace("'", "''") + "' and wf_instance.package_id=wf_package.package_id  inner join " + obj_db.configdb + "wf_defver_mail wf_defver_mail " + obj_db.nolock + " on wf_package.cur_versionid=wf_defver_mail.def_versionid  and wf_instance.process_id=wf_defver_mail.process_id";
                // Turns the rows into model xml under the name 'mail'; bool_exist decides whether
                // load_byinstance adds anything to the model.
                i =  obj_db.getmodelxml(sqlstr, "mail", out str_xml,out bool_exist);
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;
            }
            return i;
        }
        #region IDisposable Members

        /// <summary>
        /// To dispose all the objects
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize stops the finalizer from running after an explicit call.
            this.Dispose(true);
            GC.SuppressFinalize(this);
            
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            // Guarded by IsDisposed, and only the true path releases anything, so the finalizer's
            // call does no work.
            if (this.IsDisposed == false)
            {
                if (disposedStatus == true)
                {

                    // The workfunction and scripts are disposed only when this list created them;
                    // objects attached through setters are just dereferenced.
                    if (bool_functioninit == true)
                    {
                        if (this.obj_workfunction != null)
                            obj_workfunction.Dispose();
                    }
                    if (bool_scriptinit == true)
                    {
                        if (this.obj_scripts != null)
                            obj_scripts.Dispose();
                    }

                    obj_instance = null;
                    obj_scripts = null;
                    obj_workfunction = null;
                    obj_db = null;
                    obj_user = null;
                    IsDisposed = true;
                }
            }
        }

        ~workflowmaillist()
        {
            this.Dispose(false);
        }


        #endregion
    }
}
