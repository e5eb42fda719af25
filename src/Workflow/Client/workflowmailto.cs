/*
 * Represents one direct recipient of a workflow mail as it is stored in the scripts model. A
 * caller sets db, the user, the mail id through mail_instanceid and the recipient id through
 * mailtoid, sets up or attaches a workfunction and a workflowscripts object, and then calls
 * loadmailto_instance. That call looks up the 'mailto' model instance that has both ids, caches it
 * as a form and, if no parent mail was given, builds and loads one. Getters for the recipient's
 * user, type, description, location and department read the cached form and fall back to empty or
 * 0 when nothing matched. Dispose frees what this object created.
 */
namespace Fendetec.Workflow.Client
{
    using System;
    using System.Web;
    using Fendetec.Workflow.Client;
    using Fendetec.Security;
    using Fendetec.Util;
    using Fendetec;
    using Microsoft.CSharp;
    using System.CodeDom.Compiler;
    using System.Xml.XPath;


    /// <summary>
    /// Summary description for workflowmailto.
    /// </summary>
    public class workflowmailto : IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        /// <summary>
        /// Set once by Dispose(true), after which further calls do nothing.
        /// </summary>
        private bool IsDisposed;
        private string str_instanceid = "";
        private string str_mailtoid;
        private string str_mailid;
        private workfunction obj_workfunction;
        private workflowscripts obj_scripts;
        /// <summary>
        /// Holds the outcome of the latest lookup; every getter that reads obj_scriptmailto tests
        /// it first.
        /// </summary>
        private bool bool_exists;
        private workflowmail obj_mail; 
        /// <summary>
        /// Cached form for the matched mailto instance; it is swapped on each successful lookup and
        /// always disposed by this class.
        /// </summary>
        private LantaNia.form obj_scriptmailto;

        /// <summary>
        /// True only for objects created inside this instance, which lets Dispose skip objects
        /// handed in through setters.
        /// </summary>
        private bool bool_functioninit;
        private bool bool_scriptinit;
        private bool bool_mailinit;


        /// <summary>
		/// Constructor for the function
		/// </summary>
		public workflowmailto()
		{
		}

        /// <summary>
        /// The database object
        /// </summary>
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }


        /// <summary>
        /// The logged in user object
        /// </summary>
        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }

        /// <summary>
        /// Gets or sets the scripts object
        /// </summary>
        /// <value>The scripts.</value>
        public workflowscripts scripts
        {
            get { return obj_scripts; }
            set { obj_scripts = value; }

        }


        /// <summary>
        /// Gets or sets the workfunction to be used
        /// </summary>
        /// <value>The functions.</value>
        public workfunction functions
        {
            get { return obj_workfunction; }
            set { obj_workfunction = value; }
        }

        
         /// <summary>
        /// Returns the model xml if the scripts object is available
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
        /// Sets the instance running all the scripts
        /// </summary>
        /// <value>The instanceid.</value>
        public string instanceid
        {
            set { str_instanceid = value; }
        }

        /// <summary>
        /// Sets the mail object
        /// </summary>
        /// <value>The mail.</value>
        public workflowmail mail
        {
            get { return obj_mail; }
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
                // db and user are copied now, so they must be set before this call; it overwrites
                // any workfunction passed through functions and must come before
                // initialise_scripts.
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
        /// To initialise scripts
        /// </summary>
        /// <param name="str_definitionid"></param>
        /// <param name="str_defversionid"></param>
        /// <returns></returns>
        public int initialise_scripts(string str_definitionid, string str_defversionid)
        {
            int i = 0;
            try
            {
                // Takes the workfunction as it stands at this point; bool_scriptinit becomes true
                // only after loadxml completes.
                this.obj_scripts = new workflowscripts(str_definitionid, str_defversionid);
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
        /// Check if the mail to the exists in script
        /// </summary>
        /// <returns></returns>
        private int check_scriptmailto()
        {
            int i = 0;
            try
            {
                // Cleared first so that getters return their defaults unless this lookup succeeds.
                this.bool_exists = false;
                if (this.obj_scripts != null)
                {
                    // For mail id M1 and recipient P3 the path is /model/instance[@id='mailto' and
                    // mailid[.='M1'] and mailtoid[.='P3']]; any nonzero status is returned
                    // unchanged.
                    i = obj_scripts.instanceexist_xsl("/model/instance[@id='mailto' and mailid[.='" + this.str_mailid + "'] and mailtoid[.='" + this.str_mailtoid + "']]", out bool_exists);
                    if (i != 0)
                        return i;

                    if (this.ifexists == true)
                    {
                        // The old form is released before the same path is fetched again, so
                        // reloading does not accumulate forms.
                        if (obj_scriptmailto != null)
                            obj_scriptmailto.Dispose();
                        obj_scriptmailto = null;
                        obj_scriptmailto = obj_scripts.formsbyname("", "", "", "/model/instance[@id='mailto' and mailid[.='" + this.str_mailid + "'] and mailtoid[.='" + this.str_mailtoid + "']]");

                        // A parent mail is built only if none was assigned through mail
                        // beforehand.
                        if (this.obj_mail == null)
                        {
                            i = this.getmail(out obj_mail);
                            if (i != 0)
                                return i;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;
            }
            return i;
        }


        /// <summary>
        /// Gets the mail to
        /// </summary>
        /// <returns></returns>
        public int loadmailto_instance()
        {
            int i = 0;
            try
            {
                // Public entry for the lookup; the scripts object, mail_instanceid and mailtoid
                // must already be set, otherwise ifexists stays false.
                i = this.check_scriptmailto();
                if (i != 0)
                    return i;
               
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;
            }
            return i;
        }

        /// <summary>
        /// Gets whether the model already exists
        /// </summary>
        public bool ifexists
        {
            get { return this.bool_exists; }
        }


        /// <summary>
        /// Gets the mail object
        /// </summary>
        /// <param name="obj_mail"></param>
        /// <returns></returns>
        private int getmail(out workflowmail obj_mail)
        {
            // Here obj_mail is the field passed by reference from check_scriptmailto, so clearing
            // it empties the field before the new mail is created.
            obj_mail = null;
            int i = 0;
            try
            {
                if (this.ifexists == true)
                {
                    obj_mail = new workflowmail();
                    obj_mail.db = this.obj_db;
                    obj_mail.loggedinuser = this.obj_user;
                    obj_mail.functions = obj_workfunction;
                    // No instance id is given to the mail; only the mail id from mail_instanceid
                    // is passed.
                    obj_mail.mailid = mail_instanceid;
                    obj_mail.scripts = this.obj_scripts;

                    i = obj_mail.loadmail(false);

                    // Raised before the status test, so a mail whose load failed is still released
                    // in Dispose.
                    bool_mailinit = true;

                    if (i != 0)
                        return i;

                }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                i = -1;

            }
            return i;

        }



        /// <summary>
        /// Gets or sets the mail id
        /// </summary>
        /// <value>The mail id.</value>
        public string mail_instanceid
        {
            // The only setter for the mail id used in the lookup path and by getmail.
            get { return str_mailid; }
            set { str_mailid = value; }
        }


        /// <summary>
        /// Gets the mailtoid
        /// </summary>
        public string mailtoid
        {
            get
            {
                string retval = "";
                // Reading returns the id stored in the matched form, while writing only sets the
                // key for the next lookup; before a match the getter gives an empty string.
                if (this.ifexists == true)
                {
                    retval = this.obj_scriptmailto.elements["mailtoid"].value;
                }
                return retval;
            }

            set {
                this.str_mailtoid = value;
            }
        }

        /// <summary>
        /// Gets the script object that has the scriptxml to be set
        /// </summary>
        public LantaNia.form scriptmailto
        {
            get { return obj_scriptmailto; }
        }


        /// <summary>
        /// Gets the userrole
        /// </summary>
        public string userrole_id
        {
            get
            {
                string retval = "";
                if (this.ifexists == true)
                {
                    retval = this.obj_scriptmailto.elements["userid"].value;
                }
                return retval;
            }
        }

        /// <summary>
        /// Gets the mailtotype
        /// </summary>
        public int mailto_type
        {
            get
            {
                int  retval = 0;
                if (this.ifexists == true)
                {
                    // A failed parse leaves 0, so "2" yields 2 while a blank or non-numeric type
                    // yields 0, the same as when nothing matched.
                    Int32.TryParse(this.obj_scriptmailto.elements["type"].value, out retval);
                }
                return retval;
            }
        }


        /// <summary>
        /// Gets the mailrole description
        /// </summary>
        public string mailto_description
        {
            get
            {
                string retval = "";
                if (this.ifexists == true)
                {
                    retval = this.obj_scriptmailto.elements["description"].value;
                }
                return retval;
            }
        }

        /// <summary>
        /// Gets the location
        /// </summary>
        public string location
        {
            get
            {
                string retval = "";
                if (this.ifexists == true)
                {
                    retval = this.obj_scriptmailto.elements["location"].value;
                }
                return retval;
            }
        }
        /// <summary>
        /// Gets the department
        /// </summary>
        public string department
        {
            get
            {
                string retval = "";
                if (this.ifexists == true)
                {
                    retval = this.obj_scriptmailto.elements["department"].value;
                }
                return retval;
            }
        }

        /// <summary>
        /// Gets the columns that needs to be selected
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                // Each alias matches an element name the getters read (userid, type, description,
                // location, department, mailtoid), so an alias and its getter must be changed
                // together.
                return "participant_name as userid,participant_type as type,participant_description as description,location_id as location,department_id as department,wf_defver_mailto.participant_id as mailtoid,wf_defver_mailto.mail_id as mailid,wf_package.cur_versionid as curversionid";
            }
        }
        #region IDisposable Members

        /// <summary>
        /// To dispose all the objects
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize prevents the finalizer from running after an explicit dispose.
            this.Dispose(true);
            GC.SuppressFinalize(this);
            
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            // Repeat calls are skipped by IsDisposed, and the finalizer's false argument releases
            // nothing.
            if (this.IsDisposed == false)
            {
                if (disposedStatus == true)
                {

                    // The mail, workfunction and scripts are disposed only if this object created
                    // them; the cached form is always released because this class always obtains
                    // it itself.
                    if (bool_mailinit == true)
                    {
                        if (this.obj_mail != null)
                            obj_mail.Dispose();

                    }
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

                    if (this.obj_scriptmailto != null)
                        obj_scriptmailto.Dispose();
                                     
                    
                    obj_scriptmailto = null;
                    obj_mail = null;
                    obj_scripts = null;
                    obj_workfunction = null;
                    obj_db = null;
                    obj_user = null;
                    IsDisposed = true;
                }
            }
        }

        ~workflowmailto()
        {
            this.Dispose(false);
        }
        #endregion
    }
}
