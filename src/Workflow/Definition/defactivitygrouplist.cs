/*
 * Holds a defactivitygroup for each activity-group element of one workflow process, taken from the
 * process's Activitygroup extended attribute. load_groups asks the deffunction for all Activities
 * elements under that attribute, getgroupscol skips elements without a group_id, and
 * add_collection wraps each remaining element in a group that shares this list's deffunction,
 * definitionid and processid. A deffunction must be set through functions or built by
 * initialise_function, and processid must be set, before load_groups; otherwise nothing is loaded.
 * Disposing the list disposes each group, and it disposes the deffunction only when this list
 * created it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Workflow.Definition
{
    public class defactivitygrouplist : System.Collections.CollectionBase, IDisposable
    {
        private karomidb obj_db;
        private user obj_loggedinuser;
        private deffunction obj_function;
        /// <summary>
        /// Set by initialise_function and tells Dispose that obj_function belongs to this list; the
        /// groups added by add_collection receive the same instance but never dispose it.
        /// </summary>
        private bool initialisation;
        private bool IsDisposed = false;

        private XmlNode obj_xmlgroups;
        private String str_definitionid = "";
        private String str_processid = "";
        private int int_versionno = 0;

        public defactivitygrouplist()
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

        public deffunction functions
        {
            get { return obj_function; }
            set { obj_function = value; }
        }

        public string definitionid
        {
            get { return str_definitionid; }
            set { str_definitionid = value; }
        }
        
        public Int32 versionno
        {
            get { return int_versionno; }
            set { int_versionno = value; }
        }

        public string processid
        {
            get { return str_processid; }
            set { str_processid = value; }
        }

        /// <summary>
        /// db, loggedinuser, definitionid and versionno must be set first, as all four are copied
        /// into the new deffunction before loaddefinition runs.
        /// </summary>
        public void initialise_function()
        {
            obj_function = new deffunction();
            obj_function.db = obj_db;
            obj_function.loggedinuser = obj_loggedinuser;
            obj_function.definitionid = definitionid;
            obj_function.versionno = versionno;
            obj_function.loaddefinition();
            initialisation = true;
        }


        public int Add(defactivitygroup item)
        {
            return (List.Add(item));
        }

        public void Remove(defactivitygroup item)
        {
            List.Remove(item);
        }

        public bool Contains(defactivitygroup item)
        {
            return List.Contains(item);
        }

        public int IndexOf(defactivitygroup item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(defactivitygroup[] array, int index)
        {
            List.CopyTo(array, index);
        }

        public defactivitygroup this[int index]
        {
            get { return (defactivitygroup)List[index]; }
            set { List[index] = value; }
        }

        public System.Collections.ICollection items
        {
            get { return this.List; }
        }

        public void load_groups()
        {
            XmlNodeList obj_xmlcol = null;
            try
            {
                if (obj_function != null)
                {
                    // With an empty or null processid no query runs and obj_xmlcol stays null, so
                    // the method returns without adding groups.
                    if ((processid != "") && (processid != null))
                    {
                        this.obj_function.parsexml_collection("/Package/WorkflowProcesses/WorkflowProcess[@Id='" + processid + "']/ExtendedAttributes/ExtendedAttribute[@Name='Activitygroup']/Activities", out obj_xmlcol);
                    }
                    if (obj_xmlcol != null)
                    {
                        // Groups are appended to existing items, which are not cleared first, so
                        // calling load_groups twice lists every group twice.
                        this.getgroupscol(ref obj_xmlcol);
                        obj_xmlcol = null;
                    }
                }
            }
            catch (Exception e)
            {
                this.obj_db.logerror(e, "Fendetec.Workflow.Definition.defactivitygrouplist.loadprocess", "");
            }
        }

        private void getgroupscol(ref XmlNodeList obj_xmlgroupcol)
        {
            string str_groupid = "";
            try
            {
                foreach (XmlNode obj_xmlgroup in obj_xmlgroupcol)
                {
                    // str_groupid is reassigned on every pass through the out parameter, so a
                    // value cannot carry over from one element to the next; an element whose
                    // group_id is empty or null is skipped.
                    xmlutil.getattribute(null, obj_xmlgroup, "group_id", out str_groupid);
                
                    if ((str_groupid != "") && (str_groupid != null))
                    {
                        add_collection(str_groupid, obj_xmlgroup, 1);
                    }
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Workflow.Definition.defactivitygrouplist.getgroupscol", "");
            }
        }

        private void add_collection(String str_activitygroupid, XmlNode obj_xmlgroup, int int_type)
        {
           defactivitygroup obj_group = null;

           try
           {
               obj_group = new defactivitygroup();
               obj_group.functions = this.obj_function;
               obj_group.definitionid = this.definitionid;
               obj_group.processid = this.processid;
               // int_type 1 hands over the element already found; any other value leaves the group
               // without a node until loadgroup runs.
               if (int_type == 1)
                   obj_group.xmlgroup = obj_xmlgroup;

               // loadgroup searches again by group_id and replaces the node given above with its
               // own result. Its return value is not checked, so the group is added even if that
               // search finds nothing.
               obj_group.loadgroup(str_activitygroupid);
               this.Add(obj_group);
               obj_group = null;
           }
           catch (Exception e)
           {
               obj_db.logerror(e, "Fendetec.Workflow.Definition.defactivitygrouplist.add_collection", "");
           }
       }

        public void Dispose()
        {
            Dispose (true);
            GC.SuppressFinalize(this);
        }

        private void disposechilds()
        {
            int index = 0;
            if (List.Count > 0)
            {
                // Walks from the last index down so each removal never shifts the positions still
                // to be visited; each group is disposed before it is removed.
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
                    // Groups are disposed first. They only borrow the shared deffunction, so it is
                    // still untouched when it is disposed below.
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
        ~defactivitygrouplist()
        {
            Dispose(false);
        }
    }
}
