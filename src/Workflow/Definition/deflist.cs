using System;
using System.Collections;
using System.Xml;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Workflow.Definition
{
    /// <summary>
    /// Shared part of defformlist, defexceptionlist and defdeadlinelist: the items of one process
    /// (activityid "") or of one of its activities, read from the definition document held by
    /// functions. Set db, loggedinuser, definitionid, processid and activityid, then call
    /// initialise_function or set functions. Dispose releases the items, and the deffunction only
    /// when initialise_function created it.
    /// </summary>
    public abstract class deflist : CollectionBase, IDisposable
    {
        private bool initialisation;
        private bool IsDisposed;

        public karomidb db { get; set; }
        public user loggedinuser { get; set; }
        public deffunction functions { get; set; }
        public string definitionid { get; set; } = "";
        public string processid { get; set; } = "";
        public string activityid { get; set; } = "";

        public void initialise_function()
        {
            functions = new deffunction();
            functions.db = db;
            functions.loggedinuser = loggedinuser;
            functions.definitionid = definitionid;
            functions.loaddefinition();
            initialisation = true;
        }

        /// <summary>The node of the process, or of its activity when activityid is set; null when not found.</summary>
        protected XmlNode owner()
        {
            XmlNode obj_node = null;
            if (functions != null)
                functions.getxmlnode("/Package/WorkflowProcesses/WorkflowProcess[@Id='" + processid + "']" + (activityid == "" || activityid == null ? "" : "/Activities/Activity[@Id='" + activityid + "']"), out obj_node);
            return obj_node;
        }

        /// <summary>Adds one item per node at str_xpath under obj_parent, built by obj_create.</summary>
        protected void fill(XmlNode obj_parent, string str_xpath, Func<XmlNode, IDisposable> obj_create, string str_context)
        {
            XmlNodeList obj_nodes = null;
            try
            {
                if (functions != null) functions.getxmlnodelist(ref obj_parent, str_xpath, out obj_nodes);
                if (obj_nodes != null)
                    foreach (XmlNode obj_node in obj_nodes) List.Add(obj_create(obj_node));
            }
            catch (Exception e)
            {
                db.logerror(e, str_context, "");
            }
        }

        public void Dispose()
        {
            if (!IsDisposed)
            {
                for (int i = List.Count - 1; i >= 0; i--)
                {
                    if (List[i] != null) ((IDisposable)List[i]).Dispose();
                    List.RemoveAt(i);
                }
                if (initialisation && functions != null) functions.Dispose();
                functions = null;
                loggedinuser = null;
                db = null;
                IsDisposed = true;
            }
            GC.SuppressFinalize(this);
        }
    }
}
