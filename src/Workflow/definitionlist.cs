/*
 * Loads workflow definition records from the database into a typed collection. It can filter them
 * by a name search, or restrict them to definitions the logged-in user holds rights on. Each
 * loader that fills the list calls an overload with an out DataSet. That overload builds SQL from
 * the db object's database prefixes, a tenant condition and a definition's column list. The loader
 * then turns each returned row into a definition that shares the list's db and user. Both db and
 * loggedinuser must be set before loading, because query building, child objects and error logging
 * all read them.
 */
using System;
using System.Data;
using System.Web;
using System.Collections.Generic;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Management;
using System.Collections;
using System.Net.Mail;
using System.Web.Mail;
using Fendetec.Security;
using Fendetec.Util;
using System.Web.UI;
using System.Xml.Linq;
using System.Linq;
using Newtonsoft.Json;
using System.Dynamic;

namespace Fendetec.Workflow
{
	#region definitionlist
    /// <summary>
    /// Typed collection over CollectionBase's inner list; entries are expected to be definition
    /// objects, since the indexer casts every read.
    /// </summary>
    public class definitionlist : CollectionBase, IDisposable
    {
        #region properties


        /// <summary>
        /// Source of database prefixes, lock hints, tenant id, query execution and error logging;
        /// it is handed to each loaded definition and cleared on Dispose.
        /// </summary>
        private karomidb obj_db;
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
        /// <summary>
        /// Handed to each loaded definition; its user_kid drives the rights filter in
        /// getauthoriseditems.
        /// </summary>
        private user obj_user;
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
        #endregion
        #region constructor
        public definitionlist()
        {
        }
        #endregion
        #region transaction
        /// <summary>
        /// Returns the zero-based position the item was stored at.
        /// </summary>
        public int Add(definition item)
        {
            return List.Add(item);
        }
        public void Remove(definition item)
		{
			List.Remove(item);
        }
        public bool Contains(definition item)
		{
			return List.Contains(item);
        }
		public int IndexOf(definition item)
		{
			return List.IndexOf(item);
        }
        public void CopyTo(definition[] array, int index)
		{
			List.CopyTo(array, index);
        }
        public definition this[int index]
        {
			get
			{
				return (definition)List[index];
			}
			set
			{
				List[index] = value;
			}
        }		
        /// <summary>
        /// Exposes the inner list as a plain ICollection so callers can enumerate it without the
        /// typed indexer.
        /// </summary>
        public System.Collections.ICollection items
        {
            get
            {
                return List;
            }
        }
        #endregion
        #region dispose
        /// <summary>
        /// Set only by Dispose(true), so a finalizer run leaves it false.
        /// </summary>
        private bool IsDisposed = false;
        
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion
        #region Tenant
        /// <summary>
        /// A definition qualifies if its tenant_id equals the current tenant, or if its id appears
        /// as link_data in an appl_link_data row with object_type '9001' whose version_id is mapped
        /// to the current tenant in appl_tenant_map. The result is used as the first ON condition
        /// of the portal_user join in both queries.
        /// </summary>
        private string gettenantcondition()
        {
            return "(definition.tenant_id='" + obj_db.tenantid + "' or definition_id in (select appl_link_data.link_data from " + obj_db.configdb + "appl_link_data " + obj_db.nolock + " inner join " + obj_db.configdb + "appl_tenant_map " + obj_db.nolock + " on " + " appl_tenant_map.tenant_id='" + obj_db.tenantid + "' and appl_tenant_map.appl_versionid=appl_link_data.version_id and appl_link_data.object_type='9001'))";
        }
        #endregion
        #region GetItems

        /// <summary>
        /// Appends matching definitions to whatever the list already holds. It returns 0 on success
        /// or the nonzero code from the query overload.
        /// </summary>
        public int getitems(string str_search)
        {
            DataSet dataset = null;
            DataRow objRow; int int_ret = -1;
            definition obj_definition;
            try
            {
                // A failed query returns its code at once; the finally block still disposes any
                // dataset that was produced.
                int_ret = getitems(str_search, out dataset);
                if (int_ret != 0)
                {
                    return int_ret;
                }

                // Zero rows leave the list unchanged and still return 0.
                if (dataset.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dataset.Tables[0].Rows.Count; i++)
                    {
                        obj_definition = new definition();
                        objRow = dataset.Tables[0].Rows[i];
                        obj_definition.db = obj_db;
                        obj_definition.loggedinuser = obj_user;
                        // db and user are assigned first so the definition has them while reading
                        // its row.
                        obj_definition.datarow(ref dataset, ref objRow);
                        this.Add(obj_definition);
                        objRow = null;
                        obj_definition = null;
                    }
                }
                // Setting dataset to null here makes the finally block skip a second disposal.
                if (dataset != null)
                {
                    dataset.Clear();
                    dataset.Dispose();
                }
                dataset = null;
            }

            catch (Exception objException)
            {
                // An exception while building objects is logged and the method returns the code
                // already held, 0 once the query succeeded, keeping any items added so far.
                obj_db.logerror(objException, "Fendetec.Workflow.definitionlist.getitems", "");
            }
            finally
            {
                if (dataset != null)
                {
                    dataset.Clear();
                    dataset.Dispose();
                }
                dataset = null;
            }
            return int_ret;
        }

        /// <summary>
        /// Builds the name-filtered query and runs it. An empty or null search adds no filter. A
        /// search of O'Brien becomes definition_name like N'%O''Brien%', because single quotes are
        /// doubled.
        /// </summary>
        public int getitems(string str_search, out DataSet obj_dataset)
        {
            string strSQL = ""; int int_ret = -1;
            string str_searchstring = "";
            obj_dataset = null;
            try
            {

                /**************************** FOR SEARCHING *************************/
                if (str_search != "" && str_search != null)
                {
                    // str_searchstring is still empty at this point, so the first branch is the
                    // one taken.
                    if (str_searchstring == "")
                        str_searchstring = " ( definition_name like N'%" + str_search.Replace("'", "''") + "%') and ";
                    else
                        str_searchstring = str_searchstring + " ( definition_name like N'%" + str_search.Replace("'", "''") + "%') and ";
                }

                /*************************************************************/
                /*************************  SELECT QUERY  *******************************/

                definition obj_definition = new definition();
                // This temporary definition exists only to supply selectedcolumns and is disposed
                // right after the SQL is built.
                obj_definition.db = obj_db;
                obj_definition.loggedinuser = obj_user;

                // The tenant condition, the optional name filter and the creator match all sit in
                // the ON clause of the inner join. As a result, definitions whose creator has no
                // portal_user row are dropped. The search fragment ends in "and", relying on the
                // creator condition that follows. The left join keeps definitions that have no
                // DEFINITION_NAME tag.
                strSQL = "Select " + obj_definition.selectedcolumns + " from " + obj_db.configdb + "wf_definition definition " +
                         "inner join " + obj_db.sessiondb + " portal_user portal_user " + obj_db.nolock + " on " + gettenantcondition() +
                         " and " + str_searchstring + " definition.definition_creator=portal_user.user_kid " +
                         " left outer join " + obj_db.configdb + "portal_tags " + obj_db.dbalias + " portal_tags " + obj_db.nolock + " on portal_tags.object_id=definition.definition_id and portal_tags.tag_name='DEFINITION_NAME'";
                obj_definition.Dispose(); obj_definition = null;
                /*************************************************************/

                /**************************** FOR SORTING *************************/
                strSQL = strSQL + " order by definition_name ";
                /*************************************************************/

                int_ret = obj_db.GetDataSet(strSQL, out obj_dataset);
                // Any nonzero code from GetDataSet is passed straight back to the caller.
                if (int_ret != 0)
                {
                    return int_ret;
                }
            }
            catch (Exception objException)
            {
                // The SQL text is logged with the exception. The return value stays -1 if the
                // failure came before GetDataSet returned.
                obj_db.logerror(objException, "Fendetec.Workflow.definitionlist.getitems", strSQL);
            }
            return int_ret;
        }
        #endregion
        /// <summary>
        /// Same loading loop as getitems(string), but rows come from the rights-filtered query.
        /// int_type is the minimum security type a right must have.
        /// </summary>
        public int getauthoriseditems(int int_type)
        {
            DataSet dataset = null;
            DataRow objRow; int int_ret = -1;
            definition obj_definition;
            try
            {
                int_ret = getauthoriseditems(int_type, out dataset);
                if (int_ret != 0)
                {
                    return int_ret;
                }

                if (dataset.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dataset.Tables[0].Rows.Count; i++)
                    {
                        obj_definition = new definition();
                        objRow = dataset.Tables[0].Rows[i];
                        obj_definition.db = obj_db;
                        obj_definition.loggedinuser = obj_user;
                        obj_definition.datarow(ref dataset, ref objRow);
                        this.Add(obj_definition);
                        objRow = null;
                        obj_definition = null;
                    }
                }
                if (dataset != null)
                {
                    dataset.Clear();
                    dataset.Dispose();
                }
                dataset = null;
            }

            catch (Exception objException)
            {
                obj_db.logerror(objException, "Fendetec.Workflow.definitionlist.getitems", "");
            }
            finally
            {
                if (dataset != null)
                {
                    dataset.Clear();
                    dataset.Dispose();
                }
                dataset = null;
            }
            return int_ret;
        }
        /// <summary>
        /// Builds the query limited to definitions the logged-in user has rights on. Unlike the
        /// search query it adds no ORDER BY.
        /// </summary>
        public int getauthoriseditems(int int_type, out DataSet obj_dataset)
        {
            string strSQL = ""; int int_ret = -1;
            string str_securityusers = "";
            obj_dataset = null;
            try
            {
                // obj_user must be non-null here, since its user_kid is read on the next line.
                usermodules obj_usermodules = new usermodules() { db = obj_db, loggedinuser = obj_user };
                // The extra condition compares user_security_type against int_type. For example,
                // int_type 2 yields user_security_type>=2. The returned fragment is spliced into
                // the definition_id in (...) list below.
                obj_usermodules.securitysql(obj_user.user_kid, "wf_definition_rights", "definition_id", obj_db.datadb, "user_group_id", "user_type", " wf_definition_rights.user_security_type>=" + int_type, out str_securityusers);
                obj_usermodules.Dispose();
                /*************************  SELECT QUERY  *******************************/

                definition obj_definition = new definition();
                obj_definition.db = obj_db;
                obj_definition.loggedinuser = obj_user;

                // The rights list joins the tenant condition and the creator match in the
                // portal_user ON clause, so all three must hold.
                strSQL = "Select " + obj_definition.selectedcolumns + " from " + obj_db.configdb + "wf_definition definition " +
                         "inner join "+obj_db.sessiondb+" portal_user portal_user " +obj_db.nolock+ " on "+ gettenantcondition() +
            " and definition_id in (" + str_securityusers +
                        ") and definition.definition_creator=portal_user.user_kid " +
                        " left outer join " + obj_db.configdb + "portal_tags " + obj_db.dbalias + " portal_tags " + obj_db.nolock + " on portal_tags.object_id=definition.definition_id and portal_tags.tag_name='DEFINITION_NAME'";
                obj_definition.Dispose(); obj_definition = null;
                /*************************************************************/

                int_ret = obj_db.GetDataSet(strSQL, out obj_dataset);
                if (int_ret != 0)
                {
                    return int_ret;
                }
            }
            catch (Exception objException)
            {
                obj_db.logerror(objException, "Fendetec.Workflow.definitionlist.getauthoriseditems", strSQL);
            }
            return int_ret;
        }

        #region privatefunctions

        /// <summary>
        /// Walks from the last index down to 0 so removals never shift entries still to be visited.
        /// Entries are only removed, not disposed.
        /// </summary>
        private void disposechilds()
        {
            if (List.Count > 0)
            {
                if (List.Count > 0)
                {
                    for (int i = List.Count - 1; i >= 0; i--)
                    {
                        List.Remove(List[i]);
                    }
                }
            }
        }

        #endregion
        #region dispose

        /// <summary>
        /// A managed dispose empties the list and drops the db and user references. A call with
        /// false, from the finalizer, does nothing.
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
        /// Runs Dispose(false), which releases nothing. Dispose() suppresses this finalizer once
        /// cleanup has run.
        /// </summary>
        ~definitionlist()
        {
            Dispose(false);
        }
        #endregion
    }
    #endregion
}
