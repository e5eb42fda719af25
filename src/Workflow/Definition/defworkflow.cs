/*
 * Gives access to the WorkFlow implementation node of one activity in a workflow definition. db,
 * loggedinuser, definitionid and versionno are set first, then initialise_function loads the
 * definition through a new deffunction. loadworkflow finds the node by processid and activityid; a
 * caller can also attach a node through xmlworkflow instead. workflowid, linkparent and delete all
 * act on that node, and return defaults or do nothing when no node is held.
 */
using System;
using System.Xml;

using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Workflow.Definition
{
	public class defworkflow : IDisposable
    {
        private deffunction obj_function = null;
        /// <summary>
        /// The node every accessor reads and writes. Null means nothing is loaded, which ifexists
        /// reports.
        /// </summary>
        private XmlNode obj_workflownode = null;
        private karomidb obj_db = null;
        private user obj_user = null;
        private int int_versionno = 0;
        private bool IsDisposed = false;
        private string str_definitionid = "";
        private string str_processid = "";
        private string str_activityid = "";
        /// <summary>
        /// Marks obj_function as created by initialise_function, so Dispose leaves alone one
        /// supplied through functions.
        /// </summary>
        private bool initialisation = false;
        
        public defworkflow()
		{
        }
        #region Interface Properties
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
        public XmlNode xmlworkflow
        {
            set
            {
                obj_workflownode = value;
            }
        }
        #endregion
        #region initialisation
        /// <summary>
        /// versionno is passed along with the definition id, so deffunction loads that version of
        /// the definition.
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
        public string workflowid
        {
            get
            {
                string str_return = "";
                if (ifexists == true)
                {
                    // Reads and writes the node's Id attribute in place, so setting it changes the
                    // loaded definition document. With no node, the getter returns an empty string
                    // and the setter does nothing.
                    xmlutil.getattribute(null, obj_workflownode, "Id", out str_return);
                }
                return str_return;
            }
            set
            {
                if (ifexists == true)
                {
                    xmlutil.setattribute(null, obj_workflownode, "Id", value);
                }
            }
        }
        public bool ifexists
        {
            get
            {
                bool bool_exists = false;
                if (obj_workflownode != null)
                {
                    bool_exists = true;
                }
                return bool_exists;
            }
        }

        /// <summary>
        /// The parent activity
        /// </summary>
        public int linkparent
        {
            get
            {
                int int_ret = 0;
                if (ifexists == true)
                {
                    string str_link = "";
                    // Example: linkparent="4" gives 4. A missing, empty or non-numeric value gives
                    // 0, because TryParse sets its output to 0 when it fails.
                    xmlutil.getattribute(null, obj_workflownode, "linkparent", out str_link);
                    if (str_link != "" && str_link != null)
                    {
                        int.TryParse(str_link, out int_ret);
                    }
                }
                return int_ret;
            }
        }
        public int loadworkflow()
        {
            int int_ret = -1;
            try
            {
                if (obj_function != null)
                {
                    // processid and activityid are inserted into the XPath inside single quotes,
                    // so the node is found only under that process's activity with a WorkFlow
                    // implementation. The method returns 0 when found, and -1 when obj_function is
                    // null or nothing matches.
                    obj_function.getxmlnode("/Package/WorkflowProcesses/WorkflowProcess[@Id='" + processid + "']/Activities/Activity[@Id='" + activityid + "']/Implementation/WorkFlow", out obj_workflownode);
                    if (obj_workflownode != null)
                    {
                        int_ret = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.Definition.defworkflow.initialise_workflow", "");
            }
            return int_ret;
        }
        #region DELETE,Dispose
        public void delete()
        {
            if (ifexists == true)
            {
                // Detaches the node from its parent in the loaded XML. The field still refers to
                // the detached node, so ifexists stays true afterwards.
                obj_workflownode.ParentNode.RemoveChild(obj_workflownode);
            }
        }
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
                    // Only the Dispose call is guarded by initialisation; obj_function is set to
                    // null in every case, and the finalizer's false argument skips everything.
                    if (initialisation == true)
                        if (obj_function != null) { obj_function.Dispose(); } obj_function = null;
                    obj_user = null;
                    obj_db = null;
                   
                    IsDisposed = true;
                }
            }
        }
        ~defworkflow()
        {
            Dispose(false);
        }
        #endregion
        
	}
}
