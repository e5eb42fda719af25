/*
 * Loads a compiled script library for one workflow definition version and runs its methods against
 * an XML model document. The caller sets db, loggedinuser and functions, then calls loadxml.
 * loadxml builds the document and, the first time the library file is found, creates instances of
 * the library's customscript and systemscript classes. executecondition and executecode pass the
 * current document, db and user into those instances again, then call a named systemscript method
 * by reflection. Every failure is logged through the workfunction and turned into a -1 result
 * code, and the remaining members read or change forms in the shared document.
 */
using System;
using System.IO;
using Fendetec.Util;
using Fendetec.Security;
using System.Management;
using LantaNia;
using System.Data.SqlClient;
using System.Reflection;
using System.Xml.XPath;
using System.Xml.Serialization;


namespace Fendetec.Workflow.Client
{
    /// <summary>
    /// Result codes follow one convention throughout: 0 means success or nothing to do, and -1
    /// means an exception was caught and logged.
    /// </summary>
    public class workflowscripts:IDisposable
    {
        Util.karomidb obj_db;
        Security.user obj_user;
        /// <summary>
        /// Every catch block logs through this, so it must be assigned before any method that can
        /// fail is called.
        /// </summary>
        private workfunction obj_workfunction; 
        bool IsDisposed;
        /// <summary>
        /// Stays 0 until loadxml finishes its try block and then becomes 1; model_xml and sinkform
        /// check it before touching the document.
        /// </summary>
        int int_loaded = 0;
        private document document ;
        /// <summary>
        /// Members of the dynamic script objects are resolved at run time, so the loaded classes
        /// must expose setdocument, db, loggedinuser and Dispose, and systemscript must also expose
        /// setcustomscript.
        /// </summary>
        private dynamic obj_customscript ;
        private dynamic obj_systemcript ;
        /// <summary>
        /// The systemscript Type is kept beside its instance so that methods can be invoked on it
        /// by name through InvokeMember.
        /// </summary>
        Type obj_systemtype ;
        Assembly obj_assembly;
        string str_definitionid = "";
        string str_definitionversionid = "";
        string str_instanceactivityid = "";
        /// <summary>
        /// Set only when the library file exists and its types were enumerated; while it stays
        /// false, each loadxml call tries to load the library again.
        /// </summary>
        bool bool_libraryloaded = false;
        /// <summary>
        /// The two ids become folder names in the path of the script library, so they must match
        /// the storage layout.
        /// </summary>
        public workflowscripts(string str_defid,string str_defversionid)
        {
            str_definitionid = str_defid;
            str_definitionversionid = str_defversionid;
        }
        public string activityid
        {
            get
            {
                return str_instanceactivityid ;
            }
            set
            {
                str_instanceactivityid = value;
            }
        }
        public Fendetec.Util.karomidb db
        {
            get
            {
                return obj_db;
            }

            set
            {
                obj_db = value;
            }
        }
        public Fendetec.Security.user loggedinuser
        {
            get
            {
                return obj_user;
            }

            set
            {
                obj_user = value;
            }
        }
        public document getdocument 
        {
            get { return document; }
        }
        public Fendetec.Workflow.Client.workfunction functions
        {
            get { return obj_workfunction; }
            set { obj_workfunction = value; }
        }
        public  string model_xml 
        {
            get
            {
                string str_xml = "";
                // Before a successful loadxml this returns an empty string instead of touching the
                // null document.
                if (int_loaded == 1)
                {
                    str_xml = document.xml;
                }
                return str_xml;
            }
        }
        internal void model_formxml(string str_xslquery, out string str_xml)
        {
            str_xml = document.forms.getxml(str_xslquery);
        }
        private void loadworkflowscripts(document obj_document)
        {
            try
            {
                // For definition id "7" and version id "3", the path ends in
                // \definition\7\Release\3\workflowscripts.dll under the configured storage folder.
                string str_fullpath = obj_db.serverconfig.storagefolderpath() + "\\definition\\" + str_definitionid + "\\Release\\" + str_definitionversionid + "\\workflowscripts.dll";
                if (File.Exists(str_fullpath))
                {
                    obj_assembly = System.Reflection.Assembly.LoadFile(str_fullpath);
                    // Classes are matched by simple name without regard to case or namespace; if
                    // two classes share a name, the one enumerated last replaces the earlier
                    // instance.
                    foreach (Type type in obj_assembly.GetTypes())
                    {
                        
                        if (type.IsClass == true)
                        {
                            if (type.Name.ToLower() == "customscript")
                            {
                                obj_customscript = Activator.CreateInstance(type);
                            }
                            else if (type.Name.ToLower() == "systemscript")
                            {
                                obj_systemtype = type;
                                obj_systemcript = Activator.CreateInstance(type);
                            }
                        }
                    }
                    // The flag is set even when neither class was found, so the file is not
                    // searched again; setdocument then skips the missing script objects.
                    bool_libraryloaded = true;
                    setdocument(obj_document);
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged here, so loadxml still marks the document as loaded when
                // the library fails to load.
                obj_workfunction.logerror(ex, "");
            }
        }
        private void setdocument(document obj_document)
        {
            try
            {
                // customscript is wired first so that the same instance can be handed to
                // systemscript through setcustomscript below.
                if (obj_customscript != null)
                {
                    obj_customscript.setdocument = obj_document;
                    obj_customscript.db = obj_db;
                    obj_customscript.loggedinuser = obj_user;
                }


                if (obj_systemcript != null )
                {
                    obj_systemcript.setdocument = obj_document;
                    obj_systemcript.setcustomscript = obj_customscript;
                    obj_systemcript.db = obj_db;
                    obj_systemcript.loggedinuser = obj_user;
                }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
            }
        }
        internal void setcurrentaction(string str_action)
        {
            try
            {
                // Before loadxml the document is null, so this assignment throws and the error is
                // only logged; the two setters below behave the same way.
                document.currentaction = str_action;
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
            }
        }
        internal void setcurrentobject(LantaNia.form obj_object)
        {
            try
            {
                document.currentobject  = obj_object;
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
            }
        }
        internal void setcurrentworkitem(string str_workitemid)
        {
            try
            {
                // The current work item is resolved from the forms in the "workitem" module whose
                // workitemid key equals the given id, with no XSL filter.
                document.currentworkitem  = document.forms.getformbyname("workitem", "workitemid",str_workitemid,"");
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
            }
        }
        /// <summary>
        /// Unlike the setter, the getter has no try block, so reading it before loadxml throws to
        /// the caller.
        /// </summary>
        internal string replicateindex
        {
            get
            {
                return document.replicateindex;
            }
            set
            {
                try
                {
                    document.replicateindex = value;
                }
                catch (Exception ex)
                {
                    obj_workfunction.logerror(ex, "");
                }
            }
        }

        /// <summary>
        /// bool_output is true only when the invoked method returns a value whose string form
        /// parses as a boolean true, such as True; a return of 1 gives "1", which fails to parse,
        /// so the output stays false.
        /// </summary>
        internal int executecondition(string str_fuction, out bool bool_output)
        {
            int int_result = 0;
            bool_output = false;
            try
            {
                if (obj_systemcript != null)
                {
                    // Each call pushes the document again, so a script sees whichever document the
                    // most recent loadxml created, even though the library was bound to an earlier
                    // one.
                    setdocument(this.document);
                    // No argument array is passed, so the named method must be callable without
                    // parameters.
                    Object obj_output = obj_systemtype.InvokeMember(str_fuction, BindingFlags.InvokeMethod, null, obj_systemcript, null);
                    if (obj_output != null)
                    {
                        if (!bool.TryParse(obj_output.ToString(), out bool_output))
                        {
                            bool_output = false;
                        }
                    }
                    obj_output = null;
                }
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_result = -1;
            }
            return int_result;
        }
        /// <summary>
        /// Works like executecondition but discards the invoked method's return value; without a
        /// systemscript instance it returns 0 and does nothing.
        /// </summary>
        internal int executecode(string str_fuction)
        {
            int int_result = 0;
            try
            {
                if (obj_systemcript != null)
                {
                    this.setdocument(this.document);
                    obj_systemtype.InvokeMember(str_fuction, BindingFlags.InvokeMethod, null, obj_systemcript, null);
                }

            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_result = -1;
            }
            return int_result ;
        }
        public int loadxml(string str_xml)
        {
            int int_result = 0;
            try
            {
                document  = new document( );
                document.db = obj_db;
                document.loggedinuser = obj_user;
                // An empty string starts an empty model whose root element is model, so later
                // XPath queries rooted at /model still apply.
                if (str_xml != "")
                {
                    document.loadxml(str_xml);
                }
                else
                {
                    document.loadxml("<model/>");
                }
                // Only the first successful library load creates script instances; later calls
                // reuse them and rely on setdocument to bind the new document.
                if (bool_libraryloaded == false)
                {
                    loadworkflowscripts(document);
                }
                int_loaded = 1;
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_result = -1;
            }
            return int_result;
        }
        private int runscript(string str_methodname, out string str_return)
        {
            str_return = "";
            int int_result = 0;
            try
            {
                int_result = 0;
            }
            catch (System.Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_result = -1;
            }
            return int_result;
        }
        /// <summary>
        /// Lookup by module, key and value; it passes an empty XSL query, while formbyname_xsl
        /// passes only the query and leaves the other three arguments empty.
        /// </summary>
        public form formbyname(string str_module, string str_key, string str_value)
        {
            return document.forms.getformbyname(str_module, str_key, str_value,"");
        }
        public form formbyname_xsl(string str_xslquery)
        {
            return document.forms.getformbyname("", "", "", str_xslquery);
        }
        public form formsbyname(string str_module, string str_key, string str_value,string str_xslquery)
        {
            return document.forms.getformsbyname(str_module, str_key, str_value,str_xslquery);
        }
        public form formsbyname_xsl(string str_xslquery)
        {
            return document.forms.getformsbyname("", "", "", str_xslquery);
        }
        /// <summary>
        /// On failure the out form stays null and the result is -1; the delete query, added XML,
        /// add XSL, root flag and filter are passed unchanged to the form collection.
        /// </summary>
        public int addform(string str_delxslquery, string str_xml, string str_addxsl, bool ifaddroot, string str_xslfilter, out form obj_scriptform)
        {
            obj_scriptform = null;
            int int_result = 0;
            try
            {
                obj_scriptform  = document.forms.addform(str_delxslquery, str_xml, str_addxsl, ifaddroot, str_xslfilter);
               
                int_result = 0;
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_result = -1;
            }
        return int_result;
        }
        public int reloadform()
        {
            int int_result = 0;
            try
            {
                // Open forms are closed before the reload so that the reload starts from the
                // document's state and not from forms still held open.
                document.closeforms();
                document.reloadform();
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_result = -1;
            }
            return int_result;
        }
        public int sinkform(string str_xml)
        {
            int int_result = 0;
            try
            {
                // Returns 0 without doing anything until loadxml has succeeded, so callers cannot
                // tell a skipped sink from a completed one by the result.
                if (int_loaded == 0)
                {
                    return 0;
                }
                document.forms.sinkform( str_xml);
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_result = -1;
            }
            return int_result;
        }
        /// <summary>
        /// An instance exists only if the lookup returns a form with at least one item; a null form
        /// or an empty item list both give false with result 0.
        /// </summary>
        public int instanceexist(string instance_name, string str_key, string str_value, out bool bool_exist)
        {
            bool_exist = false;
            int int_result = 0;
            try
            {
                form obj_findform = formbyname(instance_name, str_key,str_value);
                if (obj_findform != null)
                {
                    if (obj_findform.items.Count > 0)
                    {
                        bool_exist = true;
                    }
                }
                obj_findform =null;
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_result = -1;
            }
            return int_result;
        }
        /// <summary>
        /// Same test as instanceexist but through the multi-form XSL lookup, so any matching
        /// instance counts.
        /// </summary>
        public int instanceexist_xsl(string str_xsl, out bool bool_exist)
        {
            bool_exist = false;
            int int_result = 0;
            try
            {
                form obj_findform = formsbyname_xsl( str_xsl);
                if (obj_findform != null)
                {
                    if (obj_findform.items.Count > 0)
                    {
                        bool_exist = true;
                    }
                }
                obj_findform = null;
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_result = -1;
            }
            return int_result;
        }
        internal int getformxml(string str_name, string str_instanceno, out string str_formxml)
        {
            str_formxml = "";
            int int_result = 0;
            try
            {
                // For name "order" and number "2" the query is /model/instance[@id='order' and
                // @no='2'], which selects instance elements directly under the model root.
                string str_xslquery = "/model/instance[@id='" + str_name + "' and @no='" + str_instanceno + "']";
                form obj_form = formsbyname_xsl(str_xslquery);
                if (obj_form != null)
                {
                    // If no form is returned, the output stays an empty string and the result is
                    // still 0.
                    str_formxml = obj_form.xml;
                }
                obj_form = null;
            }
            catch (Exception ex)
            {
                obj_workfunction.logerror(ex, "");
                int_result = -1;
            }
            return int_result;
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Managed references are released only when called from Dispose; the finalizer passes
        /// false and does nothing, and a second Dispose call finds IsDisposed set and returns.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_db = null;
                    obj_user =null;
                    obj_workfunction = null;
                    if (document != null)
                    {
                        document.Dispose();
                    }
                    document = null;
                    if (obj_customscript != null)
                    {
                        // Dispose is called dynamically, so a script class without a Dispose
                        // method raises a runtime binder error here.
                        obj_customscript.Dispose();
                    }
                    obj_customscript = null;

                    if (obj_systemcript != null)
                    {
                        obj_systemcript.Dispose() ;
                    }
                    obj_systemcript = null;
                    obj_assembly = null;
                    obj_systemtype = null;
                    IsDisposed = true;
                }
            }
        }
        ~workflowscripts()
        {
            Dispose(false);
        }
    }
}
