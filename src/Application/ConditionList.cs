/*
 * Keeps an in-memory list of condition objects for one event, filled from either the rule
 * parameter table or the rule action table. Each public loader calls its out-DataSet overload,
 * which builds the SELECT and runs it through obj_db. The loader then turns every returned row
 * into a condition that shares this list's db and loggedinuser and holds its own one-row copy. db
 * must be set before any loader runs, because both the query and the error log go through it.
 * Loaders append without clearing, so calling both on one list mixes parameter rows and action
 * rows.
 */
using System;
using System.Collections;
using System.Data;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Application
{
    /// <summary>
    /// Typed wrapper over CollectionBase. Add, Remove, Contains, IndexOf, CopyTo and the indexer
    /// all forward to the inner List, and the indexer casts each stored object back to condition.
    /// </summary>
    public class conditionlist : CollectionBase, IDisposable
    {
        /// <summary>
        /// Each new condition gets this reference when it is created, so setting the field later
        /// does not reach conditions already in the list.
        /// </summary>
        private karomidb obj_db;
        private user obj_user;

        // LORMETRA_S30_9 : START

        public conditionlist()
        {
        }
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
        public int Add(condition item)
        {
            return List.Add(item);
        }
        public void Remove(condition item)
        {
            List.Remove(item);
        }
        public Boolean Contains(condition item)
        {
            return (List.Contains(item));
        }
        public int IndexOf(condition item)
        {
            return (List.IndexOf(item));
        }
        public void CopyTo(condition[] array, int index)
        {
            List.CopyTo(array, index);
        }
        public condition this[int index]
        {
            get
            {
                return (condition)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Returns the collection itself, not a snapshot, so it reflects later loads and removals.
        /// </summary>
        public ICollection items
        {
            get
            {
                return (List);
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
        /// it's becomes it''s. Null stays null, and the callers' string concatenation then yields
        /// an empty literal.
        /// </summary>
        private static string sqlescape(string str_value)
        {
            return str_value == null ? null : str_value.Replace("'", "''");
        }


        /// <summary>
        /// Appends one condition per parameter row of the event and returns the fetch code. Any
        /// nonzero code returns at once and leaves the list unchanged. Example: three rows for the
        /// event add three items at the end, each reporting that event through eventid.
        /// </summary>
        public int getparameters(String str_eventid)
        {
            int int_errnum = -1;
            DataSet obj_dataset = null;
            DataRow obj_row;

            condition obj_condition;
           
            try
            {
                int_errnum = getparameters(str_eventid, out obj_dataset);
                // The finally block still runs on this early return, so a dataset handed back
                // together with an error code is disposed.
                if (int_errnum != 0)
                {
                    return int_errnum;
                }

                if (obj_dataset.Tables[0].Rows.Count > 0)
                {

                    for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                    {
                        obj_condition = new condition();
                        obj_row = obj_dataset.Tables[0].Rows[i];
                        obj_condition.db = obj_db;
                        obj_condition.loggedinuser = obj_user;
                        // datarow clones the schema and imports only this row, so each condition
                        // keeps its own copy and the shared dataset can be disposed after the
                        // loop.
                        obj_condition.datarow(ref obj_dataset, ref obj_row);
                        this.Add(obj_condition);
                        obj_row = null;
                        obj_condition = null;
                    }
                }
                // Nulling after Dispose makes the finally check skip a second Dispose of the same
                // dataset.
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception e)
            {
                // The exception is logged, not rethrown. Items added before it stay in the list,
                // and the code from the fetch, normally 0 at this point, is returned.
                obj_db.logerror(e, "Fendetec.Application.conditionlist.getparameters", "");
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            return int_errnum;
        }

        /// <summary>
        /// Selects event_id, parameter_id, condition and columnindex for one event, with
        /// obj_db.configdb in front of the table name and obj_db.nolock after it. Returns the
        /// GetDataSet code, or -1 after logging the SQL text if an exception is thrown.
        /// </summary>
        public int getparameters(String str_eventid, out DataSet obj_dataset)
        {
            obj_dataset = null;
            int int_errnum = -1;
            string str_sqlstmt = "";
            obj_dataset = null;
            try
            {
                str_sqlstmt = "Select event_id,parameter_id,condition,columnindex from " + obj_db.configdb + "portal_msg_rule_parameters "; 
                str_sqlstmt = str_sqlstmt + obj_db.nolock + " Where event_id = '" + sqlescape(str_eventid) + "'";
                int_errnum = obj_db.GetDataSet(str_sqlstmt, out obj_dataset);

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.conditionlist.getparameters", str_sqlstmt);
            }
            return int_errnum;
        }

        /// <summary>
        /// Same flow as getparameters but reads the action table. Each condition's eventid still
        /// comes from column 0, which is event_id here as well.
        /// </summary>
        public int getactions(String str_eventid)
        {
            int int_errnum = -1;
            DataSet obj_dataset = null;
            DataRow obj_row;

            condition obj_condition;

            try
            {
                int_errnum = getactions(str_eventid, out obj_dataset);
                if (int_errnum != 0)
                {
                    return int_errnum;
                }

                if (obj_dataset.Tables[0].Rows.Count > 0)
                {

                    for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                    {
                        obj_condition = new condition();
                        obj_row = obj_dataset.Tables[0].Rows[i];
                        obj_condition.db = obj_db;
                        obj_condition.loggedinuser = obj_user;
                        obj_condition.datarow(ref obj_dataset, ref obj_row);
                        this.Add(obj_condition);
                        obj_row = null;
                        obj_condition = null;
                    }
                }
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.conditionlist.getactions", "");
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            return int_errnum;
        }

        /// <summary>
        /// Selects event_id, parameter_id, action_id and columnindex from the action table for one
        /// event.
        /// </summary>
        public int getactions(String str_eventid, out DataSet obj_dataset)
        {
            obj_dataset = null;
            int int_errnum = -1;
            string str_sqlstmt = "";
            obj_dataset = null;
            try
            {
                str_sqlstmt = "Select event_id,parameter_id,action_id,columnindex from " + obj_db.configdb + "portal_msg_rule_actions "; 
                str_sqlstmt = str_sqlstmt + obj_db.nolock + "Where event_id = '" + sqlescape(str_eventid) + "'";
                int_errnum = obj_db.GetDataSet(str_sqlstmt, out obj_dataset);

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.conditionlist.getactions", str_sqlstmt);
            }
            return int_errnum;
        }

        // LORMETRA_S30_9 : END


        // appdev-en-pcs 071019 #12

        bool IsDisposed = false;
        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        public void Dispose()
        {
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }
        private void disposechilds()
        {
            // Removes items from the last index down, without disposing them. List.Remove drops
            // the first equal entry, so an item added twice loses its earlier copy first. Each
            // pass still shortens the list by one, so the list always ends empty.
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

        /// <summary>
        /// Only the call with true does any work, so the finalizer's false call changes nothing.
        /// IsDisposed is set at the end of that path, which turns a second Dispose into a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            // If you need thread safety, use a lock around these  
            // operations, as well as in your methods that use the resource. 
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    // Dispose all managed resources.
                    disposechilds();

                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }

        ~conditionlist()
        {

            Dispose(false);
        }
        // appdev-en-pcs 071019 #12
    }
}
