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
    /// Basic type safe class for handling collections of mail cc objects
    /// </summary>
    public class workflowmailcclist : System.Collections.CollectionBase, IDisposable
    {
        /// <summary>
        /// The cc recipients of one mail in one instance. Rows are read from the scripts model when
        /// it already holds them; otherwise they come from the configuration database and are
        /// stored there.
        /// </summary>
        private karomidb obj_db;
        private user obj_user;
        private bool IsDisposed;
        private workfunction obj_workfunction;
        private ICollection mCol;
        
        private workflowmail obj_mail;
        private workflowscripts obj_scripts;
        /// <summary>
        /// These flags mark the functions and scripts objects this list created itself. Only those
        /// are disposed; objects set from outside stay with the caller.
        /// </summary>
        private bool bool_functioninit;
        private bool bool_scriptinit;

        private string str_mailid = "";
        private string str_instanceid = "";




		/// <summary>
		/// Constructor for the function
		/// </summary>
		public workflowmailcclist()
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
        /// Gets or sets the workfunction object
        /// </summary>
        /// <value>The functions.</value>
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
        /// Sets the mail id
        /// </summary>
        public string mailid
        {
            // This is the filter for the cached rows, for the database query and for every item
            // added.
            set { str_mailid = value; }
        }

        /// <summary>
        /// Sets the instance id
        /// </summary>
        public string instanceid
        {
            set { str_instanceid = value; }
        }

        /// <summary>
        /// Sets the  workfunction  object
        /// </summary>
        /// <value>The workfunction.</value>
        public workfunction workfunction
        {
            // Writes the same field as functions. The ownership flag is not set, so an object
            // passed in here is not disposed by this list.
            set { obj_workfunction = value; }

        }

        /// <summary>
        /// Sets the workflow  mail  object
        /// </summary>
        public workflowmail mail
        {
            set { obj_mail = value; }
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
                obj_workfunction = new workfunction();
                // Uses db and loggedinuser as they are now, so set both before calling.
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
        /// loads the scripts for an instance
        /// </summary>
        /// <param name="str_definitionid"></param>
        /// <param name="str_defversionid"></param>
        /// <returns></returns>
        public int initialise_scripts(string str_definitionid, string str_defversionid)
        {
            int i = 0;
            try
            {
               // Receives the current functions object, so that object must exist before this
               // runs.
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
        /// To initialise the mail cc definitions
        /// </summary>
        /// <returns></returns>
        public int load_bymail(bool bool_overwrite)
        {
            int i = 0;
            string str_xml = null;
            bool bool_exist = false;
            LantaNia.form obj_form = null;
            try
            {
                // Without overwrite, rows already cached in scripts for this mail are reused and
                // the database is not read.
                if (bool_overwrite == false && obj_scripts != null)
                {
                    i = obj_scripts.instanceexist("mailcc", "mailid", str_mailid, out bool_exist);
                    if (i != 0)
                        return i;

                    if (bool_exist == true)
                    {
                        i = this.initmails();
                        return i;
                    }
                }

                // Reached when overwrite is requested, when no scripts object is set, or when
                // scripts holds no mailcc row for this mail.
                i = this.get_mailcc(str_instanceid, str_mailid, out str_xml, out bool_exist);
                if (i != 0)
                    return i;
                // With no rows, nothing is inserted, no item is added and 0 is returned.
                if (bool_exist == true)
                {
                    //Insert the everything in scripts
                    i = obj_scripts.addform("/model/instance[@id='mailcc' and  mailid[.='" + this.str_mailid + "']]", str_xml, "/model", false,"",out obj_form);
                    if (i != 0)
                        return i;

                    i = this.initmails();
                    // Disposed and cleared here so that the finally block does not dispose it a
                    // second time.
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
                // Also frees the form on the early return after addform and when an exception is
                // thrown.
                if (obj_form != null)
                    obj_form.Dispose();
                obj_form = null;

            }
            return i;
        }


        /// <summary>
        /// Adds the mail cc to the collection
        /// </summary>
        public int Add(workflowmailcc item)
        {
            // CollectionBase does not check for duplicates, so the same item can be added twice.
            return List.Add(item);
        }

        /// <summary>
        /// Removes an item from the collection
        /// </summary>
        public void Remove(workflowmailcc item)
        {
            List.Remove(item);
        }

        /// <summary>
        /// The function checks whether the instance is in the collection
        /// </summary>
        public bool Contains(workflowmailcc item)
        {
            return List.Contains(item);
        }

        /// <summary>
        /// The function checks for the index of the item
        /// </summary>
        public int IndexOf(workflowmailcc item)
        {
            return List.IndexOf(item);
        }

        /// <summary>
        /// Copies the items to an array
        /// </summary>
        public void CopyTo(workflowmailcc[] array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// The instance object for the specified index
        /// </summary>
        public workflowmailcc this[int index]
        {
            // An index outside 0 to Count-1 throws ArgumentOutOfRangeException from the underlying
            // list.
            get { return (workflowmailcc)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Gets the user defined collection
        /// </summary>
        public ICollection items
        {
            // Returns the underlying list itself, not a copy.
            get { return List; }
        }

        /// <summary>
        /// To add the data from the ds to the collection
        /// </summary>
        /// <returns></returns>
        private int add_collection(string mailcc_id)
        {
            int i = 0;
            workflowmailcc obj_mailccs = null;
            try
            {
                // Each item shares this list's db, user, scripts and functions. Its own ownership
                // flags stay false, so disposing an item leaves them alone. A mail set on the list
                // is shared too; without one, each item loads and owns its own.
                obj_mailccs = new workflowmailcc();
                obj_mailccs.db = obj_db;
                obj_mailccs.loggedinuser = this.obj_user;
                obj_mailccs.scripts = this.obj_scripts;
                obj_mailccs.instanceid = this.str_instanceid;
                obj_mailccs.mailid = this.str_mailid;
                obj_mailccs.mailccid = mailcc_id;
                obj_mailccs.functions = this.obj_workfunction;
                obj_mailccs.mail = this.obj_mail;
                // Returns 0 even when the row is missing from scripts; such an item is still
                // added, with empty recipient values.
                i = obj_mailccs.loadmailcc_instance();
                // An item that fails to load is not added.
                if (i != 0)
                    return i;
                

                //And then finally add this object to the collection
                this.Add(obj_mailccs);
                return 0;
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;
            }
            return i;
        }

        /// <summary>
        /// To initialise all the mail ccs
        /// </summary>
        /// <returns></returns>
        private int initmails()
        {
            int i = 0;

            string str_id = null;
            int int_count = 0;
            int int_tracker = 0;
            LantaNia.form obj_form = null;
            try
            {
                // Each cached row for this mail supplies only its mailccid. The item then looks up
                // its own row again by mail id and mailccid.
                obj_form = this.obj_scripts.formsbyname("mailcc", "mailid",this.str_mailid , "");

                if (obj_form != null)
                {
                    int_count = obj_form.items.Count;
                    if (int_count > 0)
                    {
                        for (int_tracker = 0; int_tracker < int_count; int_tracker++)
                        {
                            str_id = obj_form.items[int_tracker].elements["mailccid"].value;
                            // An item that fails is left out, and the loop still goes on to the
                            // next row.
                            i = this.add_collection(str_id);
                            // Each row form is disposed as soon as its id has been read.
                            obj_form.items[int_tracker].Dispose();
                        }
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
        /// Gets the list of mail cc that belongs to the mail
        /// </summary>
        /// <param name="str_instanceid"></param>
        /// <param name="str_mailid"></param>
        /// <param name="str_xml"></param>
        /// <param name="bool_exist"></param>
        /// <returns></returns>
        private int get_mailcc(string str_instanceid, string str_mailid, out string str_xml, out bool bool_exist)
        {
            int i = 0;
            string sqlstr = "";
            str_xml = "";

            bool_exist = false;
            try
            {
                // Created only to read its column list, then disposed at once.
                workflowmailcc obj_mailcc = new workflowmailcc();
                string selectcolumns = obj_mailcc.selectedcolumns;
                obj_mailcc.Dispose();
                // Quotes are doubled for the SQL literals and null becomes empty, so an id of a'b
                // is sent as 'a''b'. The joins take the instance's package, its current definition
                // version, this mail's cc rows in that version and, for each one, the participant
                // row of the same version.
                sqlstr = "select " + selectcolumns + " from " + obj_db.datadb + "wf_instance wf_instance " + obj_db.nolock + " inner join " + obj_db.datadb + "wf_package wf_package " + obj_db.nolock + " on wf_instance.instance_id='" + (str_instanceid ?? "").Replace("'", "''") + "' and wf_instance.package_id=wf_package.package_id  inner join " + obj_db.configdb + "wf_defver_mailcc wf_defver_mailcc " + obj_db.nolock + " on wf_package.cur_versionid=wf_defver_mailcc.def_versionid  and wf_defver_mailcc.mail_id='" + (str_mailid ?? "").Replace("'", "''") + "'   inner join " + obj_db.configdb + "wf_defver_participant wf_defver_participant " + obj_db.nolock + " on wf_defver_mailcc.participant_id=wf_defver_participant.participant_id and wf_package.cur_versionid=wf_defver_participant.def_versionid ";

                i = obj_db.getmodelxml(sqlstr, "mailcc", out str_xml, out bool_exist);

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
            this.Dispose(true);
            GC.SuppressFinalize(this);
            
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            if (this.IsDisposed == false)
            {
                if (disposedStatus == true)
                {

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


                    // The mail is only cleared, never disposed, because it is always supplied from
                    // outside.
                    obj_mail = null;
                    obj_scripts = null;
                    obj_workfunction = null;
                    obj_db = null;
                    obj_user = null;
                    IsDisposed = true;
                }
            }
        }

        ~workflowmailcclist()
        {
            // Nothing is released from the finalizer; only an explicit Dispose frees the owned
            // objects.
            this.Dispose(false);
        }
        #endregion
    }
}
