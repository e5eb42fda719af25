/*
 * Reads and writes messaging records through a shared karomidb handle that supplies database
 * prefixes, lock hints, tenant data, query execution and error logging. objecteventlist builds SQL
 * against portal_msg_event_config from filter values set on write-only properties, and fills
 * itself with one objectevent per returned row. receivingqueue wraps one row of msg_ext_recqueue.
 * It inserts with a parameterized command, reloads the stored row and hands an XML envelope to
 * eventms, and it can also delete the row or copy it into msg_ext_recqueuehistory.
 * receivingqueueattachment and receivingqueueattachmentlist do the same for
 * msg_ext_recqueue_attach. The db property must be set before any query method runs, and the paths
 * that generate ids also read loggedinuser.user_kid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Messaging
{
    /// <summary>
    /// Typed collection of objectevent on top of CollectionBase. The filter properties are set
    /// first, then one of the paired query methods is called. In each pair, the overload with an
    /// out DataSet builds and runs the SQL, and the other overload calls it and turns every
    /// returned row into an objectevent appended to this list.
    /// </summary>
    public class objecteventlist : System.Collections.CollectionBase, IDisposable
    {
        /// <summary>
        /// Database handle passed on to every objectevent the list creates. It also supplies
        /// configdb, sessiondb, nolock, the tenant values and logerror for the queries below.
        /// </summary>
        private karomidb obj_db;
        private Fendetec.Security.user obj_user;
        /// <summary>
        /// Filter values are held here, and each query treats null differently. getitems and
        /// getitemscreatedbyuser leave out the clause for a null or empty value. getbysources,
        /// getbysourcesoffline, getbymoduleandevents and getevents turn null into '' and still
        /// compare against it.
        /// </summary>
        private string str_sourcemoduleid;
        private string str_sourceobjectid;
        private string str_sourceobjecttype;
        private string str_sourceeventid;
        private string str_destobjecttype;
        private string str_destmoduleid;
        /// <summary>
        /// Set only on an explicit Dispose, so a second call does nothing.
        /// </summary>
        private bool IsDisposed;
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
        public Fendetec.Security.user loggedinuser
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
        /// <summary>
        /// Read only by getbymoduleandevents.
        /// </summary>
        public string sourcemoduleid
        {
            set
            {
                str_sourcemoduleid = value;
            }
        }
        /// <summary>
        /// Read by getitems, getitemscreatedbyuser, getbysources, getbysourcesoffline and
        /// getevents.
        /// </summary>
        public string sourceobjectid
        {
            set
            {
                str_sourceobjectid = value;
            }
        }
        public string sourceobjecttype
        {
            set
            {
                str_sourceobjecttype = value;
            }
        }
        /// <summary>
        /// Read by getbysources, getbysourcesoffline and getbymoduleandevents, always as an exact
        /// match.
        /// </summary>
        public string sourceeventid
        {
            set
            {
                str_sourceeventid = value;
            }
        }
        /// <summary>
        /// Read only by getevents, where it is matched against dest_objecttype.
        /// </summary>
        public string destobjecttype
        {
            set
            {
                str_destobjecttype = value;
            }
        }
        /// <summary>
        /// Optional dest_moduleid filter, used only by getitems and getitemscreatedbyuser.
        /// </summary>
        public string destmoduleid
        {
            set
            {
                str_destmoduleid = value;
            }
        }
        /// <summary>
        /// Returns the index at which CollectionBase stored the item.
        /// </summary>
        public int Add(objectevent item)
        {
            return List.Add(item);
        }
        public void Remove(objectevent item)
        {
            this.List.Remove(item);
        }
        public bool Contains(objectevent item)
        {
            return List.Contains(item);
        }
        public int IndexOf(objectevent item)
        {
            return List.IndexOf(item);
        }
        public void CopyTo(objectevent[] array, int index)
        {
            List.CopyTo(array, index);
        }
        /// <summary>
        /// Index access goes through CollectionBase.List, so an index outside 0..Count-1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public objectevent this[int index]
        {
            get
            {
                return (objectevent)List[index];
            }
            set
            {
                List[index] = value;
            }
        }
        /// <summary>
        /// Returns the collection's own list rather than a snapshot, so changes made through it
        /// show up in this object.
        /// </summary>
        public System.Collections.ICollection items
        {
            get
            {
                return List;
            }
        }
        /// <summary>
        /// Creates a throwaway objectevent with the same db and user only to read its column list,
        /// then disposes it. Every read repeats this, so each query method pays for one temporary
        /// object per call.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                string str_temp = "";
                objectevent obj_temp = new objectevent();
                obj_temp.db = obj_db;
                obj_temp.loggedinuser = obj_user;
                str_temp = obj_temp.selectedcolumns;
                obj_temp.Dispose();
                return str_temp;
            }
        }
        /// <summary>
        /// Builds the parenthesised tenant filter. Rows owned by obj_db.tenantid with tenant access
        /// always pass, and so do rows with global access. For a tenant type other than internaldb,
        /// rows with customer access also pass.
        /// </summary>
        private string gettenantcondition()
        {
            string str_condition = "";
            if (obj_db.tenanttype == (int) enumtenanttype.internaldb)
            {
                // The enum members are cast to int so their numeric values appear in the SQL. For
                // an internaldb tenant the text reads
                // ((portal_msg_event_config.tenant_id='<tenantid>' and access_type=<tenant>) or
                // access_type=<global>).
                str_condition = "((portal_msg_event_config.tenant_id='" + obj_db.tenantid + "' and access_type=" + (int) enumaccesstype.tenant + ") or access_type=" + (int) enumaccesstype.global + ")";
            }
            else
            {
                str_condition = "((portal_msg_event_config.tenant_id='" + obj_db.tenantid + "' and access_type=" + (int) enumaccesstype.tenant + ") or access_type in (" + (int) enumaccesstype.global + "," + (int) enumaccesstype.customer + ") )";
            }
            return str_condition;
        }
        /// <summary>
        /// Runs the query overload and stops with its code if it is not rsp_success. Otherwise it
        /// wraps each row in order, so the list follows the query's event_name ordering.
        /// </summary>
        public int getitems(string str_search)
        {
            DataSet obj_dataset = null;
            DataRow obj_datarow;
            objectevent obj_item = null;
            int r = -1;
            try
            {
                // If the query overload throws internally, it logs the error and returns -1 with a
                // null DataSet, and that -1 is returned here.
                r = getitems(str_search, out obj_dataset);
                if (r != (int)enumresponse.rsp_success)
                {
                    return r;
                }
                if (obj_dataset != null)
                {
                    // Tables[0] is assumed to exist whenever GetDataSet returned a non-null
                    // DataSet.
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                        {
                            obj_item = new objectevent();
                            obj_datarow = obj_dataset.Tables[0].Rows[i];
                            // Each item gets the list's db and user before datarow runs, so it
                            // works against the same handle.
                            obj_item.db = obj_db;
                            obj_item.loggedinuser = obj_user;
                            // Passes the parent DataSet and the current row by ref so the new item
                            // can take its data from that row.
                            obj_item.datarow(ref obj_dataset, ref obj_datarow);
                            this.Add(obj_item);
                            obj_item = null;
                            obj_datarow = null;
                        }
                    }
                    // The DataSet is disposed only after every row has been handed to its item. An
                    // exception in the loop skips this step and goes to the catch, where it is
                    // logged, and the query's return code is still returned.
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.objecteventlist.getitems", "");
            }
            return r;
        }
        /// <summary>
        /// Uses the same optional filters as getitems. It reads portal_msg_event_config alone
        /// without joining portal_user, and keeps only rows whose delflag is 0, plus the tenant
        /// condition. The rows come back ordered by event_name and are not turned into items.
        /// </summary>
        public int getitemscreatedbyuser(string str_search, out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_sql = "";
            string str_condition = "";
            int r = -1;
            try
            {
                // Each clause is added only for a non-null, non-empty value and begins with " and
                // ", so it can follow the fixed where conditions. Single quotes are doubled, so a
                // type value A'B becomes 'A''B' in the SQL.
                if (str_sourceobjectid != null && str_sourceobjectid != "")
                {
                    str_condition = str_condition + " and portal_msg_event_config.source_objectid='" + str_sourceobjectid.Replace("'", "''") + "'";
                }
                if (str_sourceobjecttype != null && str_sourceobjecttype != "")
                {
                    str_condition = str_condition + " and portal_msg_event_config.source_objecttype='" + str_sourceobjecttype.Replace("'", "''") + "'";
                }
                if (str_destmoduleid != null && str_destmoduleid != "")
                {
                    str_condition = str_condition + " and portal_msg_event_config.dest_moduleid='" + str_destmoduleid.Replace("'", "''") + "'";
                }
                // The N prefix makes the pattern a Unicode literal, and % on both sides matches
                // the text anywhere in event_name. A search of abc becomes like N'%abc%'. Any % or
                // _ the user types still act as LIKE wildcards.
                if (str_search != null && str_search != "")
                {
                    str_condition = str_condition + " and portal_msg_event_config.event_name like N'%" + str_search.Replace("'", "''") + "%'";
                }
                str_sql = "Select " + selectedcolumns +
                    " from " + obj_db.configdb + "portal_msg_event_config portal_msg_event_config" + obj_db.nolock +
                    " where portal_msg_event_config.delflag=0 " +
                    " and " + gettenantcondition() + " " +
                    str_condition +
                    " order by portal_msg_event_config.event_name";
                // GetDataSet's return code is passed to the caller unchanged.
                r = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.objecteventlist.getitems", "");
            }
            return r;
        }
        /// <summary>
        /// Uses the same optional filters as getitemscreatedbyuser. It inner-joins portal_user on
        /// user_kid = user_id, so only configs whose user row exists are returned. The tenant
        /// condition and filters sit in the join's on clause, and there is no delflag test.
        /// </summary>
        public int getitems(string str_search, out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_sql = "";
            string str_condition = "";
            int r = -1;
            try
            {
                if (str_sourceobjectid != null && str_sourceobjectid != "")
                {
                    str_condition = str_condition + " and portal_msg_event_config.source_objectid='" + str_sourceobjectid.Replace("'", "''") + "'";
                }
                if (str_sourceobjecttype != null && str_sourceobjecttype != "")
                {
                    str_condition = str_condition + " and portal_msg_event_config.source_objecttype='" + str_sourceobjecttype.Replace("'", "''") + "'";
                }
                if (str_destmoduleid != null && str_destmoduleid != "")
                {
                    str_condition = str_condition + " and portal_msg_event_config.dest_moduleid='" + str_destmoduleid.Replace("'", "''") + "'";
                }
                if (str_search != null && str_search != "")
                {
                    str_condition = str_condition + " and portal_msg_event_config.event_name like N'%" + str_search.Replace("'", "''") + "%'";
                }
                str_sql = "Select " + selectedcolumns +
                    " from " + obj_db.configdb + "portal_msg_event_config portal_msg_event_config" + obj_db.nolock +
                    "inner join " + obj_db.sessiondb + "portal_user portal_user" + obj_db.nolock + "on portal_user.user_kid = portal_msg_event_config.user_id " +
                    " and " + gettenantcondition() + " " +
                    str_condition +
                    " order by portal_msg_event_config.event_name";
                r = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.objecteventlist.getitems", "");
            }
            return r;
        }
        /// <summary>
        /// Loads items matching the exact source object, type and event through getbysources(out),
        /// with the same row-to-item loop as getitems.
        /// </summary>
        public int getbysources()
        {
            int r = -1;
            try
            {
                objectevent obj_item;
                DataSet obj_dataset;
                r = getbysources(out obj_dataset);
                if (r != (int)enumresponse.rsp_success)
                {
                    return r;
                }
                DataRow obj_datarow;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                        {
                            obj_item = new objectevent();
                            obj_datarow = obj_dataset.Tables[0].Rows[i];
                            obj_item.db = obj_db;
                            obj_item.loggedinuser = obj_user;
                            obj_item.datarow(ref obj_dataset, ref obj_datarow);
                            this.Add(obj_item);
                            obj_item = null;
                            obj_datarow = null;
                        }
                    }
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.objecteventlist.getbysources()", "");
            }
            return r;
        }
        /// <summary>
        /// Requires an exact match on source_objectid, source_objecttype and source_eventid. A null
        /// field becomes '', which matches only rows storing an empty string. For example, id 17,
        /// type X and event E give where source_objectid = '17' and source_objecttype = 'X' and
        /// source_eventid = 'E'. No tenant condition or ordering is applied.
        /// </summary>
        public int getbysources(out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = string.Empty;
            string str_conditions = string.Empty;
            int intRetVal = -1;

            try
            {
                str_conditions = " Where source_objectid = '" + (str_sourceobjectid ?? "").Replace("'", "''") + "' and source_objecttype = '" + (str_sourceobjecttype ?? "").Replace("'", "''")
                    + "' and source_eventid = '" + (str_sourceeventid ?? "").Replace("'", "''") + "'";

                str_sql = "Select " + selectedcolumns +
                    " from " + obj_db.configdb + "portal_msg_event_config portal_msg_event_config " + obj_db.nolock +
                    " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock +
                    " on portal_user.user_kid = portal_msg_event_config.user_id " + str_conditions;

                intRetVal = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception ex)
            {
                // The SQL text is logged with the exception, unlike the fill overloads, which log
                // an empty string.
                obj_db.logerror(ex, "Fendetec.Messaging.objecteventlist.getbysources", str_sql);
            }

            return intRetVal;
        }
        /// <summary>
        /// Same fill loop as getbysources, fed by getbysourcesoffline(out). Errors are logged under
        /// the getbysources label.
        /// </summary>
        public int getbysourcesoffline()
        {
            int r = -1;
            try
            {
                objectevent obj_item;
                DataSet obj_dataset;
                r = getbysourcesoffline(out obj_dataset);
                if (r != (int)enumresponse.rsp_success)
                {
                    return r;
                }
                DataRow obj_datarow;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                        {
                            obj_item = new objectevent();
                            obj_datarow = obj_dataset.Tables[0].Rows[i];
                            obj_item.db = obj_db;
                            obj_item.loggedinuser = obj_user;
                            obj_item.datarow(ref obj_dataset, ref obj_datarow);
                            this.Add(obj_item);
                            obj_item = null;
                            obj_datarow = null;
                        }
                    }
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.objecteventlist.getbysources()", "");
            }
            return r;
        }
        /// <summary>
        /// Works like getbysources(out), except that rows stored with source_objectid '0' match any
        /// requested object id. Asking for id 17 returns the rows for '17' together with the '0'
        /// rows of the same type and event.
        /// </summary>
        public int getbysourcesoffline(out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = string.Empty;
            string str_conditions = string.Empty;
            int intRetVal = -1;

            try
            {
                str_conditions = " where (source_objectid = '" + (str_sourceobjectid ?? "").Replace("'", "''") + "' or source_objectid = '0') and source_objecttype = '" + (str_sourceobjecttype ?? "").Replace("'", "''")
                    + "' and source_eventid = '" + (str_sourceeventid ?? "").Replace("'", "''") + "'";

                str_sql = "select " + selectedcolumns +
                    " from " + obj_db.configdb + "portal_msg_event_config portal_msg_event_config " + obj_db.nolock +
                    " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock +
                    " on portal_user.user_kid = portal_msg_event_config.user_id " + str_conditions;

                intRetVal = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.objecteventlist.getbysources", str_sql);
            }

            return intRetVal;
        }
        /// <summary>
        /// Fills the list from getbymoduleandevents(out) with the same per-row loop, and logs under
        /// the getbysources label.
        /// </summary>
        public int getbymoduleandevents()
        {
            int r = -1;
            try
            {
                objectevent obj_item;
                DataSet obj_dataset;
                r = getbymoduleandevents(out obj_dataset);
                if (r != (int)enumresponse.rsp_success)
                {
                    return r;
                }
                DataRow obj_datarow;
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                        {
                            obj_item = new objectevent();
                            obj_datarow = obj_dataset.Tables[0].Rows[i];
                            obj_item.db = obj_db;
                            obj_item.loggedinuser = obj_user;
                            obj_item.datarow(ref obj_dataset, ref obj_datarow);
                            this.Add(obj_item);
                            obj_item = null;
                            obj_datarow = null;
                        }
                    }
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.objecteventlist.getbysources()", "");
            }
            return r;
        }
        /// <summary>
        /// Matches source_moduleid and source_eventid exactly, with null turned into ''. The tenant
        /// condition is then appended with " and ", which works because str_conditions already
        /// opens the where clause.
        /// </summary>
        public int getbymoduleandevents(out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = string.Empty;
            string str_conditions = string.Empty;
            int intRetVal = -1;

            try
            {
                str_conditions = " Where source_moduleid = '" + (str_sourcemoduleid ?? "").Replace("'", "''")
                    + "' and source_eventid = '" + (str_sourceeventid ?? "").Replace("'", "''") + "'";

                str_sql = "Select " + selectedcolumns +
                    " from " + obj_db.configdb + "portal_msg_event_config portal_msg_event_config " + obj_db.nolock +
                    " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock +
                    " on portal_user.user_kid = portal_msg_event_config.user_id " + str_conditions +
                    " and " + gettenantcondition();

                intRetVal = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.objecteventlist.getbymoduleandevents", str_sql);
            }

            return intRetVal;
        }
        /// <summary>
        /// Has no try/catch, so an exception from the query overload's callers or from item
        /// building reaches the caller instead of being logged here.
        /// </summary>
        public int getevents()
        {
            DataSet obj_dataset;
            DataRow obj_datarow;
            objectevent obj_item;
            int r = -1;
            r = getevents(out obj_dataset);
            if (r != (int)enumresponse.rsp_success)
            {
                return r;
            }
            if (obj_dataset != null)
            {
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                    {
                        obj_item = new objectevent();
                        obj_datarow = obj_dataset.Tables[0].Rows[i];
                        obj_item.db = obj_db;
                        obj_item.loggedinuser = obj_user;
                        obj_item.datarow(ref obj_dataset, ref obj_datarow);
                        this.Add(obj_item);
                        obj_item = null;
                        obj_datarow = null;
                    }
                }
                obj_dataset.Dispose();
            }
            obj_dataset = null;
            return r;
        }
        /// <summary>
        /// Filters on source_objectid and dest_objecttype, with null turned into '', plus the
        /// tenant condition. source_objecttype and the event id are not part of this query.
        /// </summary>
        public int getevents(out DataSet obj_ds)
        {
            obj_ds = null;
            int intRetVal = -1;
            string str_sql = "";
            try
            {
                str_sql = "select " + selectedcolumns +
                    " from " + obj_db.configdb + "portal_msg_event_config portal_msg_event_config " + obj_db.nolock +
                    " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock +
                    " on portal_user.user_kid = portal_msg_event_config.user_id" +
                    " where source_objectid = '" + (str_sourceobjectid ?? "").Replace("'", "''") + "'" +
                    " and dest_objecttype= '" + (str_destobjecttype ?? "").Replace("'", "''") + "'" +
                    " and " + gettenantcondition() + " ";
                intRetVal = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.objecteventlist.getevents", str_sql);
            }
            return intRetVal;
        }
        /// <summary>
        /// Walks from the last index down to 0 so each removal does not shift an index still to be
        /// visited. Items are only detached from the list, and their own Dispose is not called
        /// here.
        /// </summary>
        private void disposechilds()
        {
            if (List.Count > 0)
            {
                for (int i = List.Count - 1; i >= 0; i--)
                {
                    List.Remove(List[i]);
                }
            }
        }
        /// <summary>
        /// All the work sits under disposedStatus. A call from the finalizer therefore changes
        /// nothing and leaves IsDisposed false, while an explicit Dispose clears the list and drops
        /// the db and user references.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    disposechilds();
                    IsDisposed = true;
                    obj_user = null;
                    obj_db = null;
                }
            }
        }

        /// <summary>
        /// SuppressFinalize stops the finalizer from running once the object has been disposed
        /// explicitly.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~objecteventlist()
        {
            Dispose(false);
        }
    }
    /// <summary>
    /// Wraps a single row of msg_ext_recqueue held in obj_dataset. The row comes from load, from
    /// datarow when the wrapper is built from a list, or from add, which reloads after inserting.
    /// The getters read by column position, so they depend on the order in selectedcolumns.
    /// </summary>
    public class receivingqueue : IDisposable
    {
        private karomidb obj_db;
        /// <summary>
        /// A DataSet with one table that holds zero or one row for this queue entry. load replaces
        /// it, and Dispose releases it.
        /// </summary>
        private DataSet obj_dataset;
        private Fendetec.Security.user obj_user;
        private bool IsDisposed;
        public receivingqueue()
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
        public Fendetec.Security.user loggedinuser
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
        /// <summary>
        /// Clone copies only the schema, and ImportRow then copies this one row into the new table.
        /// The wrapper keeps its own copy, and the parent DataSet can be disposed afterwards.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        /// <summary>
        /// Every getter checks this first. Without loaded data or without a row, the string getters
        /// return null and the int getters return 0.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Column 0 is receivedid. A DBNull value gives an empty string through ToString, not null.
        /// </summary>
        public string id
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                return null;
            }
        }
        public string sender
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                return null;
            }
        }
        public string sub
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                return null;
            }
        }
        public string data
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                return null;
            }
        }
        public string comments
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// Returns the column value's ToString, so a DateTime column is formatted with the current
        /// thread culture.
        /// </summary>
        public string receiveddate
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][5].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// Column 6 is parsed with int.Parse, so a DBNull value, which becomes an empty string, or
        /// any non-integer text throws FormatException to the caller.
        /// </summary>
        public int isemail
        {
            get
            {
                if (ifexists)
                {
                    return int.Parse(obj_dataset.Tables[0].Rows[0][6].ToString());
                }
                return 0;
            }
        }
        public int isattachment
        {
            get
            {
                if (ifexists)
                {
                    return int.Parse(obj_dataset.Tables[0].Rows[0][7].ToString());
                }
                return 0;
            }
        }
        /// <summary>
        /// The fixed order here is what the positional getters 0 to 7 rely on. movetohistory also
        /// uses this string as the column list of the history table.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                return "receivedid,sender,sub,data,comments,receiveddate,isemail,isattachment";
            }
        }
        /// <summary>
        /// Replaces obj_dataset with the matching row, or with an empty result. A null id is turned
        /// into '', and quotes are doubled before it is embedded.
        /// </summary>
        public int load(string str_receivedid)
        {
            string str_sql = "";
            int r = -1;
            try
            {
                str_sql = " select " + selectedcolumns
                    + " from " + obj_db.datadb + "msg_ext_recqueue " + obj_db.nolock
                    + " where receivedid = '" + (str_receivedid ?? "").Replace("'", "''") + "' ";
                r = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.receivingqueue.load", str_sql);
            }
            return r;
        }

        /// <summary>
        /// Needs a loaded row, because Rows[0] is read without checking ifexists. There is no
        /// try/catch, so exceptions go to the caller. add and delete call it inside their own try
        /// blocks, where such errors are logged.
        /// </summary>
        public int raisevent(string str_actionid)
        {
            int r = -1;
            string str_eventxml;

            bool blnSubmittedFlag = false;

            // The loaded row goes to xform.converttoxform under the name externalmsg. Its output
            // is placed inside <model> without escaping, so it must already be well-formed markup
            // for the envelope to parse.
            xform.converttoxform(obj_dataset.Tables[0].Rows[0], "externalmsg", out str_eventxml);

            // The id and action id are escaped with SecurityElement.Escape, so characters such as
            // <, & or quotes cannot break the envelope. The object type literal matches the one
            // passed to addevent below.
            string str_event =
                   "<Event>" +
                    "<source>" +
                    "<objectid>" + System.Security.SecurityElement.Escape(this.id) + "</objectid>" +
                    "<objecttype>2207</objecttype>" +
                    "<actionid>" + System.Security.SecurityElement.Escape(str_actionid) + "</actionid>" +
                    "<model>" + str_eventxml + "</model>" +
                    "</source>" +
                    "</Event>";

            eventms obj_eventms = null;
            eventms obj_eventmanager = new eventms();
            obj_eventmanager.db = obj_db;
            obj_eventmanager.loggedinuser = obj_user;
            // The literal codes go to eventms.addevent together with the envelope. The created
            // event comes back through obj_eventms, and the submitted flag is received but not
            // read.
            r = obj_eventmanager.addevent("22", this.id, "2207",
                str_actionid, (int)enumsourcetype.realtime, "", str_event, out obj_eventms, out blnSubmittedFlag);

            // Any non-success result from addevent is replaced by rsp_generalevent_adderr, so
            // callers cannot see addevent's original code.
            if (r != (int)enumresponse.rsp_success)
            {
                r = (int)enumresponse.rsp_generalevent_adderr;
                return r;
            }

            if (obj_eventms != null)
            {
                obj_eventms.Dispose();
            }
            obj_eventms = null;
            obj_eventmanager.Dispose();
            obj_eventmanager = null;
            return r;
        }

        /// <summary>
        /// Generates a new receivedid from loggedinuser.user_kid and returns it through
        /// str_receiveid even when the insert fails. If loggedinuser is unset, the exception is
        /// logged, the method returns -1 and the id stays empty.
        /// </summary>
        public int add(string str_sender, string str_subject, string str_data, string str_comments, string str_receiveddate, int int_isemail, int int_isattachment, out string str_receiveid)
        {
            int intRetVal = -1;
            str_receiveid = "";
            try
            {
                str_receiveid = glbfunctions.getuniquenumber(obj_user.user_kid);
                intRetVal = add(str_receiveid, str_sender, str_subject, str_data, str_comments, str_receiveddate, int_isemail, int_isattachment);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.receivingqueue.add", "");
            }
            return intRetVal;
        }
        /// <summary>
        /// Inserts one queue row, reloads it into this wrapper and raises the receive event if the
        /// row is found. The return value is the insert result, not the event result.
        /// </summary>
        public int add(string str_receiveid, string str_sender, string str_subject, string str_data, string str_comments, string str_receiveddate, int int_isemail, int int_isattachment)
        {
            int r = -1;
            string str_sql = "";
            string str_receiveddatedbformat = "";
            OleDbCommand obj_command = null;
            try
            {
                // convert date in dbformat
                str_receiveddatedbformat = converttodbformat(ref obj_db, str_receiveddate);

                obj_command = obj_db.connection.CreateCommand();
                obj_db.assigntransaction(ref obj_command);
                // OleDb binds ? placeholders by position, not by name. The AddWithValue calls
                // below must therefore stay in the same order as the column list.
                str_sql = "insert into " + obj_db.datadb + "msg_ext_recqueue" + obj_db.rowlock + "(receivedid,sender,sub,data,comments,receiveddate,isemail,isattachment)" +
                    " values (?,?,?,?,?,?,?,?)";
                obj_command.CommandText = str_sql;
                obj_command.Parameters.AddWithValue("receivedid", str_receiveid ?? "");
                obj_command.Parameters.AddWithValue("sender", str_sender);
                obj_command.Parameters.AddWithValue("sub", str_subject);
                obj_command.Parameters.AddWithValue("data", str_data);
                obj_command.Parameters.AddWithValue("comments", str_comments);
                obj_command.Parameters.AddWithValue("receiveddate", str_receiveddatedbformat);
                obj_command.Parameters.AddWithValue("isemail", int_isemail);
                obj_command.Parameters.AddWithValue("isattachment", int_isattachment);
                r = obj_command.ExecuteNonQuery();
                // ExecuteNonQuery returns the number of affected rows. Exactly 1 is mapped to
                // rsp_success, and any other count, such as 0, is returned as is.
                if (r == 1)
                {
                    r = (int)enumresponse.rsp_success;
                }
                obj_command.Dispose();
                obj_command = null;
                // load after save
                load(str_receiveid);
                // Reloading makes id and the event model reflect the stored row. When the reload
                // finds nothing, no event is raised.
                if (ifexists)
                {
                    raisevent("22E0401");
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.receivingqueue.Add", str_sql);
            }
            return r;
        }
        /// <summary>
        /// Null or empty input gives an empty string. Otherwise the text is parsed with the culture
        /// named by obj_db.locale, ignoring user overrides, so the day/month order follows that
        /// locale. It is then rewritten through date.systemtoinput using DbDateFormat and
        /// exportlocale. Text that cannot be parsed throws FormatException to the caller.
        /// </summary>
        private string converttodbformat(ref karomidb obj_db, string str_input)
        {
            string str_output = "";
            if (str_input != "" && str_input != null)
            {
                System.Globalization.DateTimeFormatInfo dtfi = new System.Globalization.CultureInfo(obj_db.locale, false).DateTimeFormat;
                date.systemtoinput(DateTime.Parse(str_input, dtfi), obj_db.DbDateFormat, obj_db.exportlocale, out str_output);
            }
            return str_output;
        }
        /// <summary>
        /// Does nothing and returns -1 unless a row is loaded. The delete event is raised before
        /// the SQL runs, so the event model still carries the row's data. The return value is
        /// obj_db.Execute's result.
        /// </summary>
        public int delete()
        {
            string str_sql = "";
            int intRetVal = -1;
            try
            {
                if (this.ifexists)
                {
                    if (ifexists)
                    {
                        raisevent("22E0403");
                    }
                    str_sql = "delete from " + obj_db.datadb + "msg_ext_recqueue " + obj_db.rowlock + " where receivedid = '" + (this.id ?? "").Replace("'", "''") + "'";
                    intRetVal = obj_db.Execute(str_sql);
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.receivingqueue.delete", str_sql);
            }
            return intRetVal;
        }
        /// <summary>
        /// Copies the loaded row into msg_ext_recqueuehistory under a new id generated from
        /// loggedinuser, with getdate() as its receiveddate. It then calls delete, which also
        /// raises the delete event and removes the original. The delete runs only when Execute's
        /// result equals rsp_success.
        /// </summary>
        public int movetohistory()
        {
            string str_sql = "";
            string str_uuid = "";
            int intRetVal = -1;
            try
            {
                str_uuid = glbfunctions.getuniquenumber(obj_user.user_kid);
                // The history insert takes its column list from selectedcolumns, so the select
                // list must keep the same eight positions: new id, five copied columns with
                // getdate() in place of receiveddate, then isemail and isattachment.
                str_sql = "insert into " + obj_db.datadb + "msg_ext_recqueuehistory " + obj_db.rowlock + " (" + selectedcolumns
                            + ") select '" + str_uuid + "',sender,sub,data,comments,getdate(),isemail,isattachment from "
                            + obj_db.datadb + "msg_ext_recqueue " + obj_db.nolock + " where receivedid = '" + (this.id ?? "").Replace("'", "''") + "'";
                intRetVal = obj_db.Execute(str_sql);
                if (intRetVal != (int)enumresponse.rsp_success)
                {
                    return intRetVal;
                }
                intRetVal = this.delete();
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.receivingqueue.movetohistory", str_sql);
            }
            return intRetVal;
        }
        /// <summary>
        /// Only an explicit Dispose releases the DataSet and drops the references. A call from the
        /// finalizer leaves everything untouched.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_user = null;
                    obj_db = null;
                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~receivingqueue()
        {
            Dispose(false);
        }
    }
    /// <summary>
    /// Wraps one row of msg_ext_recqueue_attach. Metadata is read by position from the loaded row,
    /// while content is fetched from the database again on every access.
    /// </summary>
    public class receivingqueueattachment : IDisposable
    {
        private karomidb obj_db;
        private DataSet obj_dataset;
        private Fendetec.Security.user obj_user;
        private bool IsDisposed;
        public receivingqueueattachment()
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
        public Fendetec.Security.user loggedinuser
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
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }
        public bool ifexists
        {
            get
            {
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Column 0 of selectedcolumns. Column 2 holds content, which the getters skip in favour of
        /// getcontent.
        /// </summary>
        public string receivedid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                return null;
            }
        }
        public string title
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// Each read runs a fresh query, so a caller that needs the bytes more than once should
        /// keep the returned array.
        /// </summary>
        public byte[] content
        {
            get
            {
                return getcontent();
            }
        }
        /// <summary>
        /// Returns null when no row is loaded, when the query finds nothing, or when an error is
        /// logged. The command is created before the try block, so a failure in CreateCommand
        /// reaches the caller.
        /// </summary>
        private byte[] getcontent()
        {
            byte[] bytRetval = null;
            string str_sql = "";
            // create command on the connection
            OleDbCommand obj_queryexec = obj_db.connection.CreateCommand();
            try
            {
                if (ifexists)
                {
                    // assign transaction if any
                    obj_db.assigntransaction(ref obj_queryexec);

                    // firstly get query
                    str_sql = "select content " +
                        " from " + obj_db.datadb + "msg_ext_recqueue_attach " + obj_db.nolock +
                        " where attachmentid='" + this.attachmentid + "'";

                    // run query
                    obj_queryexec.CommandText = str_sql;
                    using (OleDbDataReader dr = obj_queryexec.ExecuteReader())
                    {
                        // Only the first matching row is read. A DBNull content value is not null,
                        // so the byte[] cast throws InvalidCastException, which the catch logs
                        // before returning null.
                        if (dr.HasRows)
                        {
                            dr.Read();
                            if (dr.GetValue(0) != null)
                            {
                                bytRetval = (byte[])dr.GetValue(0);
                            }
                        }
                    }
                }
                if (obj_queryexec != null)
                {
                    obj_queryexec.Dispose();
                }
                obj_queryexec = null;
            }
            catch (Exception ex)
            {
                // log error
                obj_db.logerror(ex, "Fendetec.Messaging.receivingqueueattachment.getcontent", "");
            }
            return bytRetval;
        }
        /// <summary>
        /// Column 3 of selectedcolumns.
        /// </summary>
        public string contenttype
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// Column 4 of selectedcolumns. getcontent and delete use it to find the stored row again.
        /// </summary>
        public string attachmentid
        {
            get
            {
                if (ifexists)
                {
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                }
                return null;
            }
        }
        public string selectedcolumns
        {
            get
            {
                return "receivedid,title,content,contenttype,attachmentid";
            }
        }
        /// <summary>
        /// Replaces obj_dataset with the matching attachment row. A null id throws on Replace
        /// inside the try, so the error is logged and -1 is returned.
        /// </summary>
        public int load(string str_attachmentid)
        {
            string str_sql = "";
            int r = -1;
            try
            {
                str_sql = "select " + selectedcolumns
                    + " from " + obj_db.datadb + "msg_ext_recqueue_attach " + obj_db.nolock
                    + " where attachmentid = '" + str_attachmentid.Replace("'", "''") + "' ";
                r = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.receivingqueueattachment.load", str_sql);
            }
            return r;
        }
        /// <summary>
        /// Inserts one attachment under a new attachmentid generated from loggedinuser.user_kid.
        /// That id is not returned to the caller, and this wrapper is not loaded afterwards. As in
        /// receivingqueue.add, the parameters must follow the column order of the ? placeholders.
        /// </summary>
        public int add(string str_receivedid, string str_title, byte[] byt_content, string str_contenttype)
        {
            OleDbCommand obj_command = null;
            string str_sql = "";
            string str_uuid = "";
            int intRetVal = -1;
            try
            {
                str_uuid = glbfunctions.getuniquenumber(obj_user.user_kid);
                // Assign Connection
                obj_command = obj_db.connection.CreateCommand();
                obj_db.assigntransaction(ref obj_command);

                str_sql = "Insert into " + obj_db.datadb + "msg_ext_recqueue_attach " + obj_db.rowlock + " (receivedid,title,content,contenttype,attachmentid) " +
                    " values (?,?,?,?,?)";
                obj_command.CommandText = str_sql;
                // Assign parameters
                obj_command.Parameters.AddWithValue("receivedid", str_receivedid);
                obj_command.Parameters.AddWithValue("title", str_title);
                obj_command.Parameters.AddWithValue("content", byt_content);
                obj_command.Parameters.AddWithValue("contenttype", str_contenttype);
                obj_command.Parameters.AddWithValue("attachmentid", str_uuid);
                intRetVal = obj_command.ExecuteNonQuery();
                // A single affected row becomes rsp_success, and any other count is returned
                // unchanged.
                if (intRetVal == 1)
                {
                    intRetVal = (int)enumresponse.rsp_success;
                }

                // dispose command
                obj_command.Dispose();
                obj_command = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.receivingqueueattachment.add", "");
            }
            return intRetVal;
        }
        /// <summary>
        /// Returns -1 without touching the database unless a row is loaded. Otherwise it returns
        /// obj_db.Execute's result for the delete by attachmentid.
        /// </summary>
        public int delete()
        {
            string str_sql = "";
            int intRetVal = -1;
            try
            {
                if (ifexists)
                {

                    str_sql = "delete from " + obj_db.datadb + "msg_ext_recqueue_attach " + obj_db.rowlock + " where attachmentid = '" + this.attachmentid + "'";
                    intRetVal = obj_db.Execute(str_sql);
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.receivingqueueattachment.delete", str_sql);
            }
            return intRetVal;
        }
        /// <summary>
        /// Follows the same pattern as the other classes: the DataSet and references are released
        /// only on an explicit Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_user = null;
                    obj_db = null;
                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~receivingqueueattachment()
        {
            Dispose(false);
        }
    }
    /// <summary>
    /// Collection of receivingqueueattachment filled by getitems for one receivedid. Each item gets
    /// the list's db and user and a private copy of its row.
    /// </summary>
    public class receivingqueueattachmentlist : System.Collections.CollectionBase, IDisposable
    {
        private karomidb obj_db;
        private Fendetec.Security.user obj_user;
        private bool IsDisposed;
        private string str_fromdate = "";
        private string str_todate = "";
        public receivingqueueattachmentlist()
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
        public Fendetec.Security.user loggedinuser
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
        public string fromdate
        {
            set
            {
                str_fromdate = value;
            }
        }
        public string todate
        {
            set
            {
                str_todate = value;
            }
        }
        public int Add(receivingqueueattachment item)
        {
            return List.Add(item);
        }
        public void Remove(receivingqueueattachment item)
        {
            List.Remove(item);
        }
        public bool Contains(receivingqueueattachment item)
        {
            return List.Contains(item);
        }
        public int IndexOf(receivingqueueattachment item)
        {
            return List.IndexOf(item);
        }
        public void CopyTo(receivingqueueattachment[] array, int index)
        {
            List.CopyTo(array, index);
        }
        public receivingqueueattachment this[int index]
        {
            get
            {
                return (receivingqueueattachment)List[index];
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
        /// <summary>
        /// Creates a throwaway receivingqueueattachment only to read its column list. That list
        /// includes content, so getitems loads every attachment's bytes into the item DataSets as
        /// well.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                string str_temp = "";
                receivingqueueattachment obj_receivingqueueattachment_temp = new receivingqueueattachment();
                obj_receivingqueueattachment_temp.db = obj_db;
                obj_receivingqueueattachment_temp.loggedinuser = obj_user;
                str_temp = obj_receivingqueueattachment_temp.selectedcolumns;
                obj_receivingqueueattachment_temp.Dispose();
                return str_temp;
            }
        }
        /// <summary>
        /// Unlike objecteventlist, it does not check the query's return code before filling. When
        /// the query fails, the DataSet stays null and nothing is added, and the code is still
        /// returned.
        /// </summary>
        public int getitems(string str_receivedid)
        {
            int r = -1;
            DataSet obj_dataset = null;
            r = getitems(str_receivedid, out obj_dataset);
            if (obj_dataset != null)
            {
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                    {
                        DataRow obj_datarow = obj_dataset.Tables[0].Rows[i];
                        receivingqueueattachment obj_item = new receivingqueueattachment();
                        obj_item.db = obj_db;
                        obj_item.loggedinuser = obj_user;
                        // datarow copies the schema and this row into the item, so disposing
                        // obj_dataset below does not affect the items.
                        obj_item.datarow(ref obj_dataset, ref obj_datarow);
                        this.Add(obj_item);
                        obj_item = null;
                        obj_datarow = null;
                    }
                }
                obj_dataset.Dispose();
            }
            obj_dataset = null;
            return r;
        }
        /// <summary>
        /// Returns every attachment row with this receivedid, in no specified order. A null
        /// receivedid throws on Replace inside the try, so the error is logged and -1 is returned.
        /// </summary>
        public int getitems(string str_receivedid, out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_sql = "";
            int r = -1;
            try
            {
                str_sql = "select " + selectedcolumns
                    + " from " + obj_db.datadb + "msg_ext_recqueue_attach " + obj_db.nolock
                    + " where receivedid = '" + str_receivedid.Replace("'", "''") + "'";
                r = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Messaging.receivingqueueattachmentlist.getitems", str_sql);
            }
            return r;
        }
        /// <summary>
        /// Removes items from the end toward the start so the remaining indices stay valid. The
        /// items themselves are not disposed.
        /// </summary>
        private void disposechilds()
        {
            if (List.Count > 0)
            {
                for (int i = List.Count - 1; i >= 0; i--)
                {
                    List.Remove(List[i]);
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
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// disposechilds runs here and again inside Dispose(true). The second pass finds the list
        /// already empty, so nothing more happens.
        /// </summary>
        public void Dispose()
        {
            disposechilds();
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~receivingqueueattachmentlist()
        {
            Dispose(false);
        }
    }
}
