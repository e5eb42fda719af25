/*
 * Represents one cc recipient of a workflow mail as it is held in the scripts model. The caller
 * sets db, the user, the mail id and the cc id, attaches or initialises a workfunction and a
 * workflowscripts object, and then calls loadmailcc_instance. That call finds the matching
 * 'mailcc' instance in the model, keeps it as a form, and loads the parent workflowmail when none
 * was supplied. The read-only getters then take user, type, description, location and department
 * from that form, returning empty or zero until a match has been found. Flags record which helper
 * objects this instance created, so Dispose releases only those plus the cached form.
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
    /// Summary description for workflowmailcc.
    /// </summary>
    public class workflowmailcc: IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        /// <summary>
        /// Set by Dispose(true); once set, later Dispose calls do nothing.
        /// </summary>
        private bool IsDisposed;
        private string str_instanceid = "";
        private string str_mailccid;
        private string str_mailid;
        private workfunction obj_workfunction;
        private workflowscripts obj_scripts;
        /// <summary>
        /// Result of the last model lookup in check_scriptmailto; each element getter checks it
        /// before touching obj_scriptmailcc.
        /// </summary>
        private bool bool_exists;
        private workflowmail obj_mail; 
        /// <summary>
        /// Form holding the matched mailcc instance; it is replaced on each successful lookup and
        /// disposed by this class.
        /// </summary>
        private LantaNia.form obj_scriptmailcc;

        /// <summary>
        /// Ownership flags, set only when this instance created the matching object, so Dispose
        /// leaves objects passed in through the setters alone.
        /// </summary>
        private bool bool_functioninit;
        private bool bool_scriptinit;
        private bool bool_mailinit;


        /// <summary>
		/// Constructor for the function
		/// </summary>
		public workflowmailcc()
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
        /// Shares str_mailid with mail_instanceid, so setting either one changes the mail id used
        /// in the lookup path and by getmail.
        /// </summary>
        public string mailid
        {
            get { return str_mailid; }
            set { str_mailid = value; }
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
            // Copies db and user at call time, so set those first; the new object replaces any
            // workfunction given through functions, and this must run before initialise_scripts,
            // which passes obj_workfunction on. Returns 0, or -1 after logging.
            int i = 0;
            try
            {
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
                // Needs the workfunction already in place because it is copied into the scripts
                // object; the flag is set only after loadxml returns.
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
        /// Check if the mail cc exists in script
        /// </summary>
        /// <returns></returns>
        private int check_scriptmailto()
        {
            int i = 0;
            try
            {
                // Reset first so a skipped or failed lookup leaves every getter returning its
                // empty default.
                this.bool_exists = false;
                if (this.obj_scripts != null)
                {
                    // With mail id M1 and cc id P7 the path is /model/instance[@id='mailcc' and
                    // mailid[.='M1'] and mailccid[.='P7']]; a nonzero status is passed straight
                    // back.
                    i = obj_scripts.instanceexist_xsl("/model/instance[@id='mailcc' and mailid[.='" + this.str_mailid + "'] and mailccid[.='" + this.str_mailccid + "']]", out bool_exists);
                    if (i != 0)
                        return i;

                    if (this.ifexists == true)
                    {
                        // The previous form is disposed before the same path is fetched again, so
                        // repeated loads do not pile up forms.
                        if (obj_scriptmailcc != null)
                            obj_scriptmailcc.Dispose();
                        obj_scriptmailcc = null;
                        obj_scriptmailcc = obj_scripts.formsbyname("", "", "", "/model/instance[@id='mailcc' and mailid[.='" + this.str_mailid + "'] and mailccid[.='" + this.str_mailccid + "']]");

                        // The parent mail is loaded only when the caller has not supplied one
                        // through mail, as workflowmailcclist can do.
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
        /// Gets the mail cc
        /// </summary>
        /// <returns></returns>
        public int loadmailcc_instance()
        {
            int i = 0;
            try
            {
                // The only public way to run the lookup; scripts and both ids must be set
                // beforehand, otherwise bool_exists stays false and the getters return defaults.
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
            // Called with the obj_mail field as the out argument, so this assignment clears the
            // field before a new mail is built.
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
                    // Uses mail_instanceid, which is the same field that mailid sets.
                    obj_mail.mailid = mail_instanceid;
                    obj_mail.scripts = this.obj_scripts;

                    i = obj_mail.loadmail(false);

                    // Set before the status is checked, so a mail whose load failed is still
                    // disposed by Dispose.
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
            get { return str_mailid; }
            set { str_mailid = value; }
        }


        /// <summary>
        /// Gets the mailccid
        /// </summary>
        public string mailccid
        {
            get
            {
                string retval = "";
                // The getter reads the id back from the matched form, while the setter only stores
                // the key for the next lookup; before a match the getter returns an empty string
                // even if a value was set.
                if (this.ifexists == true)
                {
                    retval = this.obj_scriptmailcc.elements["mailccid"].value;
                }
                return retval;
            }

            set {
                this.str_mailccid = value;
            }
        }

        /// <summary>
        /// Gets the script object that has the scriptxml to be set
        /// </summary>
        public LantaNia.form scriptmail
        {
            get { return obj_scriptmailcc; }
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
                    retval = this.obj_scriptmailcc.elements["userid"].value;
                }
                return retval;
            }
        }

        /// <summary>
        /// Gets the mailcctype
        /// </summary>
        public int mailcc_type
        {
            get
            {
                int  retval = 0;
                if (this.ifexists == true)
                {
                    // TryParse leaves 0 on failure, so a type of "3" gives 3, while an empty or
                    // non-numeric value gives 0, the same as having no match.
                    Int32.TryParse(this.obj_scriptmailcc.elements["type"].value, out retval);
                }
                return retval;
            }
        }


        /// <summary>
        /// Gets the mailrole description
        /// </summary>
        public string mailcc_description
        {
            get
            {
                string retval = "";
                if (this.ifexists == true)
                {
                    retval = this.obj_scriptmailcc.elements["description"].value;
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
                    retval = this.obj_scriptmailcc.elements["location"].value;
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
                    retval = this.obj_scriptmailcc.elements["department"].value;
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
                // The aliases are the same names the getters look up in elements (userid, type,
                // description, location, department, mailccid), and workflowmailcclist builds its
                // query from this string, so an alias and its getter must change together.
                return "participant_name as userid,participant_type as type,participant_description as description,location_id as location,department_id as department,wf_defver_mailcc.participant_id as mailccid,wf_defver_mailcc.mail_id as mailid,wf_package.cur_versionid as curversionid";
            }
        }
        #region IDisposable Members

        /// <summary>
        /// To dispose all the objects
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize stops the finalizer from running after an explicit dispose.
            this.Dispose(true);
            GC.SuppressFinalize(this);
            
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            // IsDisposed makes repeat calls do nothing, and only the true path releases anything,
            // so the finalizer's call does no work.
            if (this.IsDisposed == false)
            {
                if (disposedStatus == true)
                {

                    // The mail, workfunction and scripts are disposed only when this instance
                    // created them; the cached form is always disposed because it is always
                    // fetched here.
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

                    if (this.obj_scriptmailcc != null)
                        obj_scriptmailcc.Dispose();
                                     
                    
                    obj_scriptmailcc = null;
                    obj_mail = null;
                    obj_scripts = null;
                    obj_workfunction = null;
                    obj_db = null;
                    obj_user = null;
                    IsDisposed = true;
                }
            }
        }

        ~workflowmailcc()
        {
            this.Dispose(false);
        }
        #endregion
    }
}
