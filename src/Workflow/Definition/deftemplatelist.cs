/*
 * Holds a typed list of deftemplate objects built from wf_definition rows of the current tenant.
 * Each fill operation has two overloads. One runs the query and returns the raw DataSet. The other
 * wraps each returned row in a deftemplate through its datarow method, appends it to the list and
 * then disposes the DataSet. getitems lists definitions by creator and name search, and
 * getauthoriseditems lists those the user holds rights to at a minimum security level; both need
 * db and loggedinuser set first.
 */
using System;
using System.Data;

using Fendetec.Util;

using Fendetec.Security;

namespace Fendetec.Workflow.Definition
{
    public class deftemplatelist : System.Collections.CollectionBase, IDisposable
    {
        #region "Private Declarations"
        /// <summary>
        /// Gateway for tenant id, schema prefix, lock hint, queries and error logging; it is also
        /// handed to each deftemplate created here.
        /// </summary>
        karomidb obj_db;
        /// <summary>
        /// Its isadmin flag and user_kid decide which definitions the queries return.
        /// </summary>
        user obj_user;
        bool IsDisposed = false;
        #endregion "Private Declarations"

        #region "Public Properties"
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
        public deftemplatelist()
        {
        }

        /// <summary>
        /// Returns the zero-based index at which the item was appended.
        /// </summary>
        public int Add(deftemplate item)
        {
            return List.Add(item);
        }

        public void Remove(deftemplate item)
        {
            List.Remove(item);
        }

        public bool Contains(deftemplate item)
        {
            return List.Contains(item);
        }

        public int IndexOf(deftemplate item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(deftemplate[] array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// The getter casts, so an element stored through the untyped List that is not a
        /// deftemplate makes it throw InvalidCastException.
        /// </summary>
        public deftemplate this[int index]
        {
            get
            {
                return (deftemplate)List[index];
            }
            set
            {
                List[index] = value;
            }
        }
        public System.Collections.ICollection items
        {
            get
            {
                return List;
            }
        }
        #endregion "Public Properties"

        #region "Public Methods"

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Appends one deftemplate per returned row without clearing the list first, so a second
        /// call adds the same rows again. A nonzero code from the query overload is returned with
        /// the list unchanged.
        /// </summary>
        public int getitems(string str_search)
        {
            DataSet obj_dataset = null;
            DataRow obj_row;
            deftemplate obj_item;
            int retvalue = -1;
            try
            {
                retvalue = getitems(str_search, out obj_dataset);
                if (retvalue != 0)
                {
                    return retvalue;
                }
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int int_count = 0; int_count < obj_dataset.Tables[0].Rows.Count; int_count++)
                    {
                        obj_item = new deftemplate();
                        obj_row = obj_dataset.Tables[0].Rows[int_count];
                        obj_item.db = obj_db;
                        obj_item.loggedinuser = obj_user;
                        // Each item receives db and user first, then the shared DataSet together
                        // with its own row.
                        obj_item.datarow(ref obj_dataset, ref obj_row);
                        this.Add(obj_item);
                        obj_row = null;
                        obj_item = null;
                    }
                }
                // The DataSet is released here on the normal path; the finally block repeats this
                // only when an early return or an exception left it set.
                if (obj_dataset != null)
                {
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.definitionlist.getitems", "");
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            return retvalue;
        }
        /// <summary>
        /// The query is always limited to the tenant. For non-administrators it is also limited to
        /// definitions whose creator is the user's user_kid, and for a non-empty str_search to
        /// names containing it, with quotes doubled and an N prefix for a Unicode literal. Example,
        /// non-admin searching pay: where tenant_id='T' and (wf_definition.definition_creator='U')
        /// and ( definition_name like N'%pay%') order by definition_name.
        /// </summary>
        public int getitems(string str_search, out DataSet obj_dataset)
        {
            string str_condition = "";
            string strsql = "";           
            int retvalue = -1;
            obj_dataset = null;
            try
            {                                
                if (obj_user.isadmin == false)
                {
                    str_condition = " and (wf_definition.definition_creator='" + obj_user.user_kid + "')";
                }
                if (str_search != "" && str_search != null)
                {
                    if (str_condition == "")
                    {
                        str_condition = " and ( definition_name like N'%" + str_search.Replace("'", "''") + "%')";
                    }
                    else
                    {
                        str_condition = str_condition + " and ( definition_name like N'%" + str_search.Replace("'", "''") + "%')";
                    }
                }
                // A temporary deftemplate supplies the column list, which keeps the query's
                // columns in step with what deftemplate declares; it is disposed right after.
                deftemplate obj_item = new deftemplate();
                obj_item.db = db;
                obj_item.loggedinuser = loggedinuser;
                string columns = obj_item.selectedcolumns;
                obj_item.Dispose();
                strsql = "select " + columns + " from " + obj_db.configdb + "wf_definition wf_definition " + obj_db.nolock + " where tenant_id='" + obj_db.tenantid + "' ";

                if (str_condition != "")
                {
                    strsql = strsql + str_condition;
                }
                strsql = strsql + " order by definition_name ";
                retvalue = obj_db.GetDataSet(strsql, out  obj_dataset);
                if (retvalue != 0)
                {
                    return retvalue;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.definitionlist.getitems", strsql);
            }
            return retvalue;
        }
        /// <summary>
        /// Uses the same fill-and-append flow as getitems, driven by the rights-based query; it
        /// also appends without clearing.
        /// </summary>
        public int getauthoriseditems(int int_type)
        {
            DataSet obj_dataset = null;
            DataRow obj_row;
            deftemplate obj_item;
            int retvalue = -1;
            try
            {
                retvalue = getauthoriseditems(int_type, out obj_dataset);
                if (retvalue != 0)
                {
                    return retvalue;
                }
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int int_count = 0; int_count < obj_dataset.Tables[0].Rows.Count; int_count++)
                    {
                        obj_item = new deftemplate();
                        obj_row = obj_dataset.Tables[0].Rows[int_count];
                        obj_item.db = obj_db;
                        obj_item.loggedinuser = obj_user;
                        obj_item.datarow(ref obj_dataset, ref obj_row);
                        this.Add(obj_item);
                        obj_row = null;
                        obj_item = null;
                    }
                }
                if (obj_dataset != null)
                {
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.definitionlist.getitems", "");
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            return retvalue;
        }
        /// <summary>
        /// usermodules.securitysql turns the user's rights in wf_definition_rights, filtered to
        /// user_security_type &gt;= int_type, into the text placed inside the IN (...) clause. A
        /// higher int_type narrows the result: with 2, a right stored at addsecurity's default
        /// level 1 is excluded, while a level 2 right such as addeveryone inserts passes.
        /// </summary>
        public int getauthoriseditems(int int_type,out DataSet obj_dataset)
        {            
            string strsql="";
            string str_definitionid = "";
            int retvalue = -1;
            obj_dataset = null;
            try
            {
                usermodules item = new usermodules();
                item.db = db;
                item.loggedinuser = loggedinuser;
                item.securitysql(obj_user.user_kid, "wf_definition_rights", "definition_id", obj_db.datadb, "user_group_id", "user_type", " wf_definition_rights.user_security_type>=" + int_type, out str_definitionid);
                item.Dispose();

                deftemplate nitem = new deftemplate();
                nitem.db = db;
                nitem.loggedinuser = loggedinuser;
                string columns = nitem.selectedcolumns;
                nitem.Dispose();
                
                strsql = "select " + columns + " from " + obj_db.configdb + "wf_definition wf_definition " + obj_db.nolock;
                strsql = strsql + " where tenant_id='" + obj_db.tenantid + "' and definition_id in (" + str_definitionid + ")";
                strsql = strsql + " order by definition_name ";
                retvalue = obj_db.GetDataSet(strsql, out  obj_dataset);
                if (retvalue != 0)
                {
                    return retvalue;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Workflow.definitionlist.getauthoriseditems", strsql);
            }
            return retvalue;
        }
        /// <summary>
        /// Removes items from the last index down, so each removal leaves the indices still to
        /// visit unchanged. Items are only removed from the list; none are disposed.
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
        #endregion "Public Methods"

        #region "Private/Protected"

        /// <summary>
        /// Only the disposing path empties the list and drops db and user; the finalizer's call
        /// with false does nothing.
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
        ~deftemplatelist()
        {
            Dispose(false);
        }
        #endregion "Private/Protected"
    }
}
