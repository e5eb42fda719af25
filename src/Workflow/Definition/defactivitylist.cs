/*
 * Builds a list of defactivity objects for the Activity elements of one workflow process in a
 * definition's XML. getactivities finds the process's Activities node through the deffunction if
 * none was supplied through xmlactivity. It then reads each child Activity's Id attribute and
 * wraps the element in a defactivity that shares this list's db, user, deffunction, definitionid
 * and processid. The deffunction comes from functions or from initialise_function and is needed
 * for the lookup by processid. Disposing the list disposes each activity, but the deffunction only
 * when this list created it.
 */
using System;
using System.Collections.Generic;
using Fendetec.Security;
using System.Xml;
using Fendetec.Util;

namespace Fendetec.Workflow.Definition
{
    public class defactivitylist : System.Collections.CollectionBase, IDisposable
    {
        private deffunction obj_function;
        private XmlDocument obj_xml;
        private XmlNode obj_activitynode; 
        private karomidb obj_db;
        private user obj_loggedinuser; 
        private bool IsDisposed = false;
        /// <summary>
        /// Set by initialise_function; only then does Dispose dispose obj_function.
        /// </summary>
        private bool initialisation;
        private string str_definitionid;
        private string str_processid;
        private int int_versionno = 0;

        public defactivitylist()
        { }

        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        public user loggedinuser
        {
            get { return obj_loggedinuser; }
            set { obj_loggedinuser = value; }
        }

        public string definitionid
        {
            get { return str_definitionid; }
            set { str_definitionid = value; }
        }

        public string processid
        {
            get { return str_processid; }
            set { str_processid = value; }
        }

        public int versionno
        {
            get { return int_versionno; }
            set { int_versionno = value; }
        }

        /// <summary>
        /// Lets a caller supply the Activities node directly, so getactivities skips its lookup by
        /// processid.
        /// </summary>
        public XmlNode xmlactivity
        {
            get { return obj_activitynode; }
            set { obj_activitynode = value; }
        }

        public int Add(defactivity item)
        {
            return (List.Add(item));
        }

        public void Remove(defactivity item)
        {
            List.Remove(item);
        }

        public bool Contains(defactivity item)
        {
            return List.Contains(item);
        }

        public int IndexOf(defactivity item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(defactivity[] array, int index)
        {
            List.CopyTo(array, index);
        }

        public defactivity this[int index]
        {
            get { return (defactivity)List[index]; }
            set { List[index] = value; }
        }

        public System.Collections.ICollection items
        {
            get { return this.List; }
        }

        public deffunction functions
        {
            get { return obj_function; }
            set { obj_function = value; }
        }

        public void initialise_function()
        {
            // db, loggedinuser and definitionid must be set first, because they are copied into
            // the new deffunction before loaddefinition runs.
            obj_function = new deffunction();
            obj_function.db = obj_db;
            obj_function.loggedinuser = obj_loggedinuser;
            obj_function.definitionid = definitionid;
            obj_function.loaddefinition();
            initialisation = true;
        }

        public void initialise_activities()
        {
            if (obj_function != null)
            {
                // For processid "P1" the path is
                // /Package/WorkflowProcesses/WorkflowProcess[@Id='P1']/Activities. Without a
                // deffunction obj_activitynode keeps its old value, so if it was null
                // getactivities adds nothing.
                this.obj_function.getxmlnode("/Package/WorkflowProcesses/WorkflowProcess[@Id='" + processid + "']/Activities", out obj_activitynode);
            }
        }

        private int add_collection(string str_activityid, XmlNode obj_xmlactivity)
        {
            int int_success = -1;
            defactivity obj_activity = null;

            try
            {
                obj_activity = new defactivity();
                obj_activity.db = obj_db;
                obj_activity.loggedinuser = obj_loggedinuser;
                obj_activity.functions = obj_function;
                obj_activity.definitionid = definitionid;
                obj_activity.processid = processid;
                // load runs with the id before the enumerated element is assigned, so the element
                // found by getactivities is the last node handed to the activity.
                obj_activity.load(str_activityid);
                obj_activity.xmlactivity = obj_xmlactivity;
                this.Add(obj_activity);
                obj_activity = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Workflow.Definition.defactivitylist.add_collection", "");
            }
            return (int_success);
        }

        public void getactivities()
        {
            string str_activityid = "";
             try
             {
                if (obj_activitynode == null)
                {
                    initialise_activities();
                }
 
                if (obj_activitynode != null)
                {
                    // Only direct Activity children of the Activities node are read; deeper
                    // Activity elements are not.
                    foreach (XmlNode obj_xmlactivity in obj_activitynode.SelectNodes("Activity"))
                    {
                        xmlutil.getattribute(null, obj_xmlactivity, "Id", out str_activityid);
                        // Only a null id is skipped, so an empty string still produces an
                        // activity. Items are appended rather than replaced, so a second call adds
                        // every activity again.
                        if (str_activityid != null)
                        {
                            add_collection(str_activityid, obj_xmlactivity);
                        }
                    }
                }
             }
             
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Workflow.Definition.defactivitylist.getactivities", "");
            }
        }

        private void disposechilds()
        {
            int index = 0;
            if (List.Count > 0)
            {
                // Walks from the last index down so removals never shift positions still to be
                // visited; each activity is disposed before it is removed.
                for (index = List.Count - 1; index >= 0; index--)
                {
                    if (this[index] != null)
                    {
                        this[index].Dispose();
                    }
                    this.List.Remove(this.List[index]);
                }
            }
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    disposechilds();
                    if (initialisation)
                    {
                        if (obj_function != null)
                        {
                            obj_function.Dispose();
                        }
                    }
                    obj_function = null;
                    obj_loggedinuser = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose (true);
            GC.SuppressFinalize(this);
        }

        ~defactivitylist()
        {
            Dispose(false);
        }
    }
}
