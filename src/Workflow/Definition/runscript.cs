/*
 * Locates the "Scripts" extended attribute node of a workflow definition, either at process level
 * or for one activity, and keeps the script language name in lower case. As in the other
 * definition classes, db, loggedinuser, definitionid and versionno are set, then
 * initialise_function loads the definition through a new deffunction. After that, load_byprocess
 * or load_byactivity stores the matching node, or xmlscript supplies one directly. ifexists
 * reports whether a node is held.
 */
using System;
using System.Xml;

using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Workflow.Definition
{
    public class runscript:IDisposable
    {
        private deffunction obj_function = null;
        /// <summary>
        /// Null until a load method finds a node or xmlscript sets one.
        /// </summary>
        private XmlNode obj_scriptnode = null;
        private karomidb obj_db = null;
        private user obj_user = null;
        private int int_versionno = 0;
        private bool IsDisposed = false;
        /// <summary>
        /// Marks obj_function as created by initialise_function, so Dispose leaves alone one
        /// supplied through functions.
        /// </summary>
        private bool initialisation = false;
        private string str_definitionid = "";
        private string str_processid = "";
        private string str_activityid = "";
        /// <summary>
        /// Default language, already lower case like every value stored through the language
        /// property.
        /// </summary>
        private string str_language = "vbscript";


        public runscript()
        {
        }
        #region declarations
        public karomidb db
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
        public user loggedinuser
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
        public int versionno
        {
            get
            {
                return int_versionno;
            }
            set
            {
                int_versionno = value;
            }
        }
        public string definitionid
        {
            get
            {
                return str_definitionid;
            }
            set
            {
                str_definitionid = value;
            }
        }
        public string processid
        {
            get
            {
                return str_processid;
            }
            set
            {
                str_processid = value;
            }
        }
        public string activityid
        {
            get
            {
                return str_activityid;
            }
            set
            {
                str_activityid = value;
            }
        }
        public string language
        {
            get
            {
                return str_language;
            }
            set
            {
                // Stored in lower case, so "JScript" is kept as "jscript". A null value throws
                // NullReferenceException here.
                str_language = value.ToLower();
            }
        }
        public XmlNode xmlscript
        {
            set
            {
                obj_scriptnode = value;
            }
        }
        public string message
        {
            get
            {
                return "";
            }
        }
        #endregion
        #region initialisation mtthod
        /// <summary>
        /// Must follow setting db, loggedinuser, definitionid and versionno, since they are all
        /// passed to deffunction before loaddefinition runs. The load methods return -1 while
        /// obj_function is null.
        /// </summary>
        public void initialise_function()
        {
            obj_function = new deffunction();
            obj_function.db = obj_db;
            obj_function.loggedinuser = obj_user;
            obj_function.definitionid = definitionid;
            obj_function.versionno = versionno;
            obj_function.loaddefinition();
            initialisation = true;
        }
        #endregion
        public bool ifexists
        {
            get
            {

                if (obj_scriptnode != null)
                {
                    return true;
                }
                return false;
            }
        }
        private string script_seperator
        {
            get
            {
                string str_script = "";
                if (language == "jscript" || language == "javascript")
                {
                    str_script = "'";
                }
                else
                {
                    str_script = "\"";
                }
                return str_script;
            }
        }
        public int load_byprocess()
        {
            int int_return = -1;
            try
            {
                if (obj_function != null)
                {
                    // Looks only under the process's own ExtendedAttributes, so activity-level
                    // scripts are not found here. It returns 0 when a node was found and stored,
                    // and -1 otherwise.
                    obj_function.getxmlnode("/Package/WorkflowProcesses/WorkflowProcess[@Id='" + processid + "']/ExtendedAttributes/ExtendedAttribute[@Name='Scripts']", out obj_scriptnode);
                    if (obj_scriptnode != null)
                    {
                        int_return = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defscript.load_byprocess", "");
            }
            return int_return;
        }
        public int load_byactivity()
        {
            int int_return = -1;
            try
            {
                if (obj_function != null)
                {
                    // Needs both processid and activityid, because the path runs through that
                    // process's activity. A Scripts attribute at process level does not match it.
                    obj_function.getxmlnode("/Package/WorkflowProcesses/WorkflowProcess[@Id='" + processid + "']/Activities/Activity[@Id='" + activityid + "']/ExtendedAttributes/ExtendedAttribute[@Name='Scripts']", out obj_scriptnode);
                    if (obj_scriptnode != null)
                    {
                        int_return = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defscript.load_byactivity", "");
            }
            return int_return;
        }

        public int addcode(string str_script)
        {
            return 0;
        }
        public int loadxml(string str_modelxml, string str_docname)
        {
            return 0;
        }
        public int get_modelxml(string str_docname, out string str_model)
        {
            str_model = "";
            int int_ret = -1;

            try
            {
                int_ret = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "", "Fendetec.Workflow.Definition.defscript.get_modelxml()");
            }
            return int_ret;
        }
        private int load_script(string str_scriptfolder)
        {
            int int_ret = 0;
            try
            {
                if (str_scriptfolder != "")
                {
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Defition.defscript.load_script()", "");
            }
            return int_ret;
        }
        public int execute(string str_script, bool isobject, ref string str_result)
        {
            int int_return = -1;
            try
            {

                int_return = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Defition.defscript.runscript()", "");
            }
            return int_return;

        }
        #region Dispose
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus == true)
                {
                    // Only the Dispose call depends on initialisation; obj_function is cleared
                    // regardless. The script node is only dereferenced, not altered, and the
                    // finalizer's false argument skips this block.
                    if (initialisation == true)
                        if (obj_function != null) { obj_function.Dispose(); } obj_function = null;
                    obj_user = null;
                    obj_db = null;
                    obj_scriptnode = null;
                   
                    obj_function = null;
                    IsDisposed = true;
                }
            }
        }
        ~runscript()
        {
            Dispose(false);
        }
        #endregion
    }
}
