using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Fendetec.Security;
using Fendetec.Util;
using Fendetec.Workflow.Definition;

namespace Fendetec.Workflow.Definition
{
    /// <summary>
    /// This class deals with the attributes and commands with respect to the workflow definitions created by a user.
    /// </summary>
    public class defglobal : IDisposable
    {
        // Database operations
        private karomidb obj_db;
        // Defines logged in user
        private user obj_loggedinuser;
        // Local Dataset holding the definition record
        private DataSet obj_dataset;
        // Checks whether we can dispose the created objects.
        private bool IsDisposed = false;      
        
        /// <summary>
        /// Below code defines the backend support for the database column attribute.
        /// </summary>
        public karomidb db
        {
            set
            {
                obj_db = value;
            }
            get
            {
                return obj_db;
            }
        }

        /// <summary>
        /// Below code gets the logged in user.
        /// </summary>
        public user loggedinuser
        {
            set
            {
                obj_loggedinuser = value;
            }
            get
            {
                return obj_loggedinuser;
            }
        }
        /// <summary>
        /// Below code defines a local copy of the definition data set to be used
        /// <param>description : This function imports the given row into a copy of the parent data set's structure</param>
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Clone copies the schema without any rows, so the local copy holds only the imported
            // row. The parent needs at least one table, and the row must fit the columns of its
            // first table.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        
        /// <summary>
        /// Below code checks whether the local copy of the definition data holds a record.
        /// </summary>
        public bool ifexists
        {
            get
            {
                // This is false when datarow has not been called yet. The null test comes first so
                // Tables is never read on a null dataset.
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Selects the columns of the wf definition
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                // Every column is qualified by wf_definition, so any query that uses this list
                // must give the definition table that alias.
                return "wf_definition.definition_id, wf_definition.definition_name, wf_definition.def_category, wf_definition.definition_createdate, wf_definition.definition_creator, wf_definition.definition_mode, wf_definition.definition_editedby, wf_definition.definition_version,wf_definition.def_versionno";

            }
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            // Check to see if Dispose has already been called.
            if (!this.IsDisposed)
            {
                if (disposedStatus == true)
                {
                    obj_loggedinuser = null;
                    obj_db = null;
                    this.IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Below code handles the destruction of created objects.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Take this object off the finalization queue and prevent finalization code for this object from executing a second time.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Implicitly calls the Dispose(false) on garbage collection of all created objects in this class.
        /// </summary>
        
        ~defglobal()
        {
           Dispose(false);
        }

    }
    /// <summary>
    /// Description : This class is a collection of workflow definitions.
    /// </summary>
    public class defgloballist : System.Collections.CollectionBase, IDisposable
    {
        // Database operations
        private karomidb obj_db;
        // Defines logged in user
        private user obj_user;
        // Checks whether we can dispose the created objects.
        private bool IsDisposed = false;
        /// <summary>
        /// Below code defines the backend support for the database column attribute.
        /// </summary>
        public karomidb db
        {
            set
            {
                obj_db = value;
            }
            get
            {
                return obj_db;
            }
        }
        /// <summary>
        /// Below code gets the logged in user.
        /// </summary>
        public user loggedinuser
        {
            set
            {
                obj_user = value;
            }
            get
            {
                return obj_user;
            }
        }
        /// <summary>
        /// Below code assigns an item.
        /// </summary>
        public int Add(defglobal item)
        {
            return (this.List.Add(item));
        }
        /// <summary>
        /// Below code removes an item from the list.
        /// </summary>
        public void Remove(defglobal item)
        {
            this.List.Remove(item);
        }
        /// <summary>
        /// Below code checks if the item already exists in the list.
        /// </summary>
        public bool Contains(defglobal item)
        {
            return (this.List.Contains(item));
        }
        /// <summary>
        /// Below Code checks the index of an item in the collection list.
        /// </summary>
        public int IndexOf(defglobal item)
        {
            return (this.List.IndexOf(item));
        }
        /// <summary>
        /// Below code copies items to a list
        /// </summary>
        public void CopyTo(defglobal[] array, int index)
        {
            this.List.CopyTo(array, index);
        }
        /// <summary>
        /// Below code gets or sets the defglobal item at an index.
        /// </summary>
        public defglobal this[int index]
        {
            get
            {
                // The cast throws if an object of another type was put in through the untyped
                // IList interface.
                return ((defglobal)this.List[index]);
            }
            set
            {
                this.List[index] = value;
            }
        }
        /// <summary>
        /// Below code gets all the items of the Collection list.
        /// </summary>
        public System.Collections.ICollection items
        {
            get
            {
                // This returns the collection's own list, not a copy, so changes made through it
                // change this collection.
                return (this.List);
            }
        }

         
        /// <summary>
        /// Below code defines the template list.
        /// </summary>
        public int get_templatelist(string str_search, out DataSet obj_dataset)
        {
            
            // The out parameter is set first so that it is assigned on every path, including when
            // an exception is caught.
            obj_dataset = null;
            string str_sql = "";
            int defgetlist = -1;

            try
            {
                defglobal obj_workflow = new defglobal();
                obj_workflow.db = obj_db;
                obj_workflow.loggedinuser = obj_user;

                // The left outer join keeps definitions whose editor has no matching portal_user
                // row. For those rows the first and last names come back null.
                str_sql = "select " + obj_workflow.selectedcolumns + " , edituser.user_firstname , edituser.user_lastname from " + obj_db.configdb + "wf_definition wf_definition" + obj_db.nolock + " left outer join " + obj_db.sessiondb + "portal_user edituser " + obj_db.nolock + " on wf_definition.tenant_id='" + obj_db.tenantid + "' and edituser.user_kid=wf_definition.definition_editedby where wf_definition.tenant_id='" + obj_db.tenantid + "' ";
                // The helper object is only needed for the column list, so it is released once the
                // SQL text is built.
                obj_workflow.Dispose();
                obj_workflow = null;

                // An empty search adds no name filter and lists every definition of the tenant. A
                // null search is not equal to "", so it reaches Replace, throws, and ends in the
                // catch with -1.
                if (str_search != "")
                {
                    // Single quotes are doubled to keep the text inside the SQL literal. A % or _
                    // in the search still acts as a LIKE wildcard, so "a_b" also matches "axb".
                    str_sql = str_sql + " and wf_definition.definition_name like '%" + str_search.Replace("'", "''") + "%'";
                }
                str_sql = str_sql + " order by wf_definition.definition_name asc  ";
                
                defgetlist = obj_db.GetDataSet(str_sql, out obj_dataset);

            }
            catch (Exception objException)
            {
                // Errors are logged with the SQL built so far and are not rethrown, so the caller
                // sees -1.
                obj_db.logerror(objException, "Fendetec.Workflow.Definition.defglobalist.get_templatelist", str_sql);
            }
            return (defgetlist);
        }

        /// <summary>
        ///  Below code removes all items from the list.
        /// </summary>
        private void disposechilds()
        {
            int int_i = 0;
            if (List.Count > 0)
            {
                // Walking from the last index down keeps every lower index valid while the list
                // shrinks. Items are only removed, not disposed.
                for (int_i = List.Count - 1; int_i >= 0; int_i--)
                {
                    List.Remove(List[int_i]);
                }
            }
        }
        /// <summary>
        /// Below code checks the disposal status of the created object.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            // Check to see if Dispose has already been called.
            if (!this.IsDisposed)
            {
                // When called from the finalizer nothing is cleared, and IsDisposed stays false.
                if (disposedStatus == true)
                {
                    disposechilds();
                    obj_user = null;
                    obj_db = null;
                    this.IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Below code handles the destruction of created objects.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Take this object off the finalization queue and prevent finalization code for this object from executing a second time.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Implicitly calls the Dispose(false) on garbage collection of all created objects in this class.
        /// </summary>
        ~defgloballist()
        {
            Dispose(false);
        }
    }

}
