/*
 * Loads tree records from the configuration database into a typed, in-memory list of tree objects
 * and releases them again. Each loading method has a pair: the out-DataSet overload builds and
 * runs the SQL query, and the string overload calls it, turns each row into a tree through
 * tree.datarow and appends it. The db connection, the logged-in user and, for getitems, the
 * versionid must be set before loading, because each query and each new tree uses them. Status
 * codes come from karomidb: 0 means success, and -1 is the starting value returned when a query
 * never ran.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Linq;
using System.Collections;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Global;
using Fendetec.DMS;
using Fendetec.Workflow;
using Fendetec.Forms;
using Fendetec.DMS.SqlStorage;

namespace Fendetec.Application
{
    /// <summary>
    /// Strongly typed list of tree objects over CollectionBase, so every member works on the
    /// inherited List and accepts or returns tree instead of object.
    /// </summary>
    public class treelist : CollectionBase, IDisposable
    {
        /// <summary>
        /// Connection used to build and run every query and to log errors; each tree created while
        /// loading gets the same instance.
        /// </summary>
        private karomidb obj_db = null;
        /// <summary>
        /// Logged-in user handed to every tree built from a row; the queries here never read it.
        /// </summary>
        private user obj_user = null;
        /// <summary>
        /// Version filter that only getitems(string, out DataSet) reads; a null value is treated as
        /// an empty string when the query is built.
        /// </summary>
        private String str_versionid = null;
        /// <summary>
        /// Set only by Dispose(true), so a second Dispose call skips the cleanup block.
        /// </summary>
        private bool IsDisposed;
        public karomidb db { get { return obj_db; } set { obj_db = value; } }
        public user loggedinuser { get { return obj_user; } set { obj_user = value; } }

        public string versionid { get { return str_versionid; } set { str_versionid = value; } }

        public treelist() { }
        /// <summary>
        /// Returns the index the underlying IList gives the new entry; there is no duplicate check,
        /// so the same tree can be stored twice.
        /// </summary>
        public Int32 Add(tree item)
        {
            return List.Add(item);
        }
        public void Remove(tree item)
        {
            List.Remove(item);
        }
        public Boolean Contains(tree item)
        {
            Boolean result = List.Contains(item);
            return result;
        }
        public Int32 IndexOf(tree item)
        {
            Int32 index = List.IndexOf(item);
            return index;
        }
        public void CopyTo(tree[] array, Int32 index)
        {
            List.CopyTo(array, index);
        }
        /// <summary>
        /// The getter casts the stored object back to tree; the setter replaces the entry at that
        /// index in place.
        /// </summary>
        public tree this[Int32 index]
        {
            get
            {
                return ((tree)(List[index]));
            }
            set
            {
                List[index] = value;
            }
        }
        /// <summary>
        /// CollectionBase.List is the collection itself, so anything done through this property
        /// changes this treelist directly.
        /// </summary>
        public ICollection items
        {
            get
            {
                return (List);
            }
        }




        /// <summary>
        /// Fills the list with the trees of the current version that match str_search and that the
        /// current tenant may see, and returns the status from the query overload. Trees are
        /// appended to whatever the list already holds, because nothing is cleared first.
        /// </summary>
        public int getitems(string str_search)
        {
            Int32 _retval = -1;
            DataSet obj_dataset = null;
            DataRow obj_row;
            tree obj_tree = null;

            try
            {
                _retval = getitems(str_search, out obj_dataset);
                // A nonzero status from the query is passed straight back, and the list is left
                // untouched.
                if (_retval != 0)
                {
                    return (_retval);
                }

                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        for (Int32 int_row = 0; int_row < obj_dataset.Tables[0].Rows.Count; int_row++)
                        {
                            obj_row = obj_dataset.Tables[0].Rows[int_row];
                            // A new tree is built for each row so that each list entry holds its
                            // own row data.
                            obj_tree = new tree();
                            obj_tree.db = obj_db;
                            obj_tree.loggedinuser = obj_user;
                            // db and loggedinuser are set before datarow so the tree already has
                            // them while it reads its fields from the row.
                            obj_tree.datarow(ref obj_dataset, ref obj_row);
                            Add(obj_tree);
                            obj_tree = null;
                            obj_row = null;
                        }
                    }
                    // The dataset is disposed only after every row has been copied into its tree.
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.treelist.getitems()", "");
            }
            return (_retval);
        }



        /// <summary>
        /// Builds the tenant part of the WHERE clause from obj_db.tenanttype. Any tenant sees its
        /// own trees marked mytenantonly plus trees marked alltenant; a tenant that is not the
        /// admin tenant also sees trees marked onlynonsaastenants. For tenantid T1 on the admin
        /// tenant the result has the form ((appl_tree.tenant_id='T1' and
        /// accesstype=&lt;mytenantonly&gt;) or accesstype=&lt;alltenant&gt;).
        /// </summary>
        private string gettenantcondition()
        {
            string str_retvalue = "";

            if (obj_db.tenanttype == (Int32)karomienum.tenanttype.admintenant)
            {
                str_retvalue = "((appl_tree.tenant_id='" + obj_db.tenantid + "' and accesstype=" + (Int32)karomienum.treeaccesstype.mytenantonly + ") or accesstype=" + (Int32)karomienum.treeaccesstype.alltenant + ")";
            }
            else
            {
                str_retvalue = "((appl_tree.tenant_id='" + obj_db.tenantid + "' and accesstype=" + (Int32)karomienum.treeaccesstype.mytenantonly + ") or accesstype in (" + (Int32)karomienum.treeaccesstype.alltenant + "," + (Int32)karomienum.treeaccesstype.onlynonsaastenants + "))";
            }
            return (str_retvalue);
        }



        /// <summary>
        /// Builds the select for trees of versionid joined to their appl_version row, filtered by
        /// name and tenant and sorted by tree_name, then runs it through GetDataSet. A null
        /// str_search is not equal to the empty string, so Replace throws on it, and the catch logs
        /// the query and returns -1.
        /// </summary>
        public int getitems(string str_search, out DataSet obj_dataset)
        {
            obj_dataset = null;
            String str_query = "";
            String str_string = "";
            Int32 _retval = -1;
            try
            {

                // Single quotes are doubled so the term stays inside the literal: O'Neil becomes "
                // and (tree_name like '%O''Neil%')". Any % or _ in the term still acts as a LIKE
                // wildcard.
                if (str_search != "")
                {
                    str_string = " and (tree_name like '%" + str_search.Replace("'", "''") + "%')";
                }  
                 // The temporary tree exists only to supply selectedcolumns, so the column list
                 // matches what tree.datarow later reads; it is disposed right after.
                 tree objtree = new tree();
                 objtree.db = obj_db;
                 // The version and name conditions sit in the ON clause of the inner join, so rows
                 // that fail them are dropped just as a WHERE condition would drop them.
                 str_query = " select " + objtree.selectedcolumns + " from " +  obj_db.configdb + "appl_tree appl_tree " + obj_db.nolock + " inner join " + obj_db.configdb + "appl_version appl_version " + obj_db.nolock + " on appl_tree.version_id='" + (versionid ?? "").Replace("'", "''") + "'" + str_string + " and appl_tree.version_id=appl_version.version_id  where " + gettenantcondition() + " order by appl_tree.tree_name asc";
                 objtree.Dispose();
                objtree = null;
                _retval = obj_db.GetDataSet(str_query, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.treelist.getitems(dataset)", str_query);
            }
            return (_retval);
        }
        /// <summary>
        /// Appends every tree returned by getallitems(out DataSet), with no version or tenant
        /// filter, and returns that query's status.
        /// </summary>
        public int getallitems(string str_search)
        {
            Int32 _retval = -1;
            DataSet obj_dataset = null;
            DataRow obj_row;
            tree obj_tree = null;

            try
            {
                _retval = getallitems(out obj_dataset);
                if (_retval != 0)
                {
                    return (_retval);
                }

                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        for (Int32 int_row = 0; int_row < obj_dataset.Tables[0].Rows.Count; int_row++)
                        {
                            obj_row = obj_dataset.Tables[0].Rows[int_row];
                            obj_tree = new tree();
                            obj_tree.db = obj_db;
                            obj_tree.loggedinuser = obj_user;
                            obj_tree.datarow(ref obj_dataset, ref obj_row);
                            Add(obj_tree);
                            obj_tree = null;
                            obj_row = null;
                        }
                    }
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.treelist.getitems()", "");
            }
            return (_retval);
        }

        /// <summary>
        /// Selects all trees sorted by name, joined to their version in configdb and to their
        /// creator in sessiondb.
        /// </summary>
        public int getallitems(out DataSet obj_dataset)
        {
            obj_dataset = null;
            String str_query = "";
            Int32 _retval = -1;
            try
            {

              
                tree objtree = new tree();
                objtree.db = obj_db;
                // Because both joins are inner joins, a tree appears only if it has a matching
                // appl_version row and its created_by matches a portal_user.user_kid.
                str_query = " select " + objtree.selectedcolumns + " from " + obj_db.configdb + "appl_tree appl_tree " + obj_db.nolock + " inner join " + obj_db.configdb + "appl_version appl_version " + obj_db.nolock + " on appl_tree.version_id=appl_version.version_id  inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid = appl_tree.created_by order by appl_tree.tree_name asc";
                objtree.Dispose();
                objtree = null;
                _retval = obj_db.GetDataSet(str_query, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.treelist.getitems(dataset)", str_query);
            }
            return (_retval);
        }





        /// <summary>
        /// Empties the list from the last index down. Each pass removes one entry, even when the
        /// same tree is stored twice, because Remove drops the first equal entry, so Count passes
        /// leave the list empty. The trees themselves are only removed, not disposed here.
        /// </summary>
        private void disposechilds()
        {
            if (List.Count > 0)
            {
                for (Int32 int_row = List.Count - 1; int_row >= 0; int_row--)
                {
                    List.Remove(List[int_row]);
                }
            }
        }



        #region IDisposable Members

        /// <summary>
        /// Only a call with true clears the list and the db and user references and marks the
        /// object disposed; a call with false changes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {

                    disposechilds();
                    obj_user = null;                    
                    obj_db = null;
                    IsDisposed = true;

                }
            }
        }

        /// <summary>
        /// Clears the list, then runs the Dispose(true) cleanup and suppresses finalization, since
        /// nothing is left for the finalizer to do.
        /// </summary>
        public void Dispose()
        {
            disposechilds();
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Runs only when Dispose was never called, and passes false, so no state is touched.
        /// </summary>
        ~treelist()
        {
            this.Dispose(false);
        }

    }
}
