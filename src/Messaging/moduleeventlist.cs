/*
 * Loads event rules from portal_msg_sys_event_config into a typed list of moduleevent objects.
 * Each query comes in two forms: an out-DataSet form that builds and runs the SELECT, and a
 * parameterless form that calls it, wraps each returned row in its own moduleevent through
 * datarow, appends it with Add and then disposes the DataSet. The SELECT list comes from
 * moduleevent.selectedcolumns, so every item reads its columns by the same positions. Filters come
 * from write-only properties that must be set before getbysources, getbysourcesoffline or
 * getaudititems, and db must be set before any query. Filling never clears the list, so repeated
 * calls append to it.
 */
using System;
using Fendetec.Security;
using Fendetec.Util;
using System.Data;
using System.Collections;
namespace Fendetec.Messaging
{
	/// <summary>
	/// Summary description for moduleeventlist.
	/// </summary>
    public class moduleeventlist : CollectionBase, IDisposable
    {
        /// <summary>
        /// Shared with each item created here, which uses it for its own later loads, writes and
        /// events.
        /// </summary>
        private karomidb obj_db;
        /// <summary>
        /// Handed to each item, which needs it for add and for raising events.
        /// </summary>
        private user obj_user;
        /// <summary>
        /// Filters set through write-only properties and read only by the query methods; the source
        /// module and event are used by getbysources and getbysourcesoffline, the destination
        /// object id by getaudititems.
        /// </summary>
        private string str_sourcemoduleid;
        private string str_sourceeventid;
        private string str_destmoduleid;
        private string str_destobjecttype;
        private string str_destobjectid;
        private int int_checktype;
        private bool IsDisposed;

        #region Properties

        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }

        /// <summary>
        /// Write-only; the value is read back only by the query methods through the field.
        /// </summary>
        public string sourcemoduleid
        {
            set { str_sourcemoduleid = value; }
        }

        public string sourceeventid
        {
            set { str_sourceeventid = value; }
        }

        public string destmoduleid
        {
            set { str_destmoduleid = value; }
        }

        public string destobjecttype
        {
            set { str_destobjecttype = value; }
        }

        public string destobjectid
        {
            set { str_destobjectid = value; }
        }

        public int checktype
        {
            set { int_checktype = value; }
        }

	#endregion

		#region List management

        /// <summary>
        /// List.Add runs CollectionBase validation, which rejects null with ArgumentNullException,
        /// and returns the new item's index.
        /// </summary>
        public int Add(moduleevent item)
        {
            return List.Add(item);
        }

        /// <summary>
        /// Removes the first matching item; the removed item is not disposed.
        /// </summary>
        public void Remove(moduleevent item)
        {
            List.Remove(item);
        }

        public bool Contains(moduleevent item)
        {
            return List.Contains(item);
        }

        public int IndexOf(moduleevent item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(moduleevent[] array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// An index outside 0 to Count-1 throws ArgumentOutOfRangeException.
        /// </summary>
        public moduleevent this[int index]
        {
            get { return (moduleevent)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Exposes the list itself as ICollection for enumeration, so changes to the list show
        /// through it.
        /// </summary>
        public ICollection items
        {
            get { return (ICollection)List; }
        }

		#endregion

        #region operational method

        /// <summary>
        /// method to get the all items of the list object based on paramenters
        /// </summary>
        /// <returns></returns>
        public int getitems()
        {
            DataSet obj_dataset;
            DataRow obj_row;
            moduleevent obj_moduleevent;
            int int_reterrorcode = -1;
            // An empty search adds no name filter, so every rule of the current tenant is loaded,
            // ordered by name.
            int_reterrorcode = getitems("", out obj_dataset);
            if (int_reterrorcode != 0)
            {
                return int_reterrorcode;
            }
            if (obj_dataset != null)
            {
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int int_cnt = 0; int_cnt < obj_dataset.Tables[0].Rows.Count; int_cnt++)
                    {
                        // Each row gets its own moduleevent sharing this list's db and user;
                        // datarow copies the row into the item's own DataSet, so disposing
                        // obj_dataset below leaves the items intact.
                        obj_moduleevent  = new moduleevent();
                        obj_row = obj_dataset.Tables[0].Rows[int_cnt];
                        obj_moduleevent.db = this.obj_db;
                        obj_moduleevent.loggedinuser = this.obj_user;
                        obj_moduleevent.datarow(ref obj_dataset, ref obj_row);
                        this.Add(obj_moduleevent);
                        obj_moduleevent = null;
                        obj_row = null;
                    }
                }
                obj_dataset.Dispose();
            }
            obj_dataset = null;
            return int_reterrorcode;
        }

        /// <summary>
        /// method to get the all items of the list object based on paramenters
        /// </summary>
        /// <param name="str_search">text the event name should contain</param>
        /// <param name="obj_dataset">the result dataset</param>
        /// <returns></returns>
        public int getitems(string str_search, out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_sqlstatement = string.Empty;
            // A throwaway moduleevent is created only to read selectedcolumns and is disposed
            // before the query runs.
            moduleevent obj_moduleevent = new moduleevent();
            obj_moduleevent.db = this.obj_db;
            obj_moduleevent.loggedinuser = this.obj_user;
            str_sqlstatement = "Select " + obj_moduleevent.selectedcolumns;
            str_sqlstatement += " from " + obj_db.datadb + "portal_msg_sys_event_config portal_msg_sys_event_config " + obj_db.nolock + " where tenant_id='" + obj_db.tenantid + "' ";
            // A null or empty search adds no condition; otherwise the escaped text is wrapped in %
            // so it matches anywhere in the name, for example ord matches Order placed, and a % or
            // _ in the text keeps its LIKE meaning.
            if (str_search != "" && str_search != null)
            {
                str_sqlstatement += " and  portal_msg_sys_event_config.event_name like N'%" + moduleevent.sqlescape(str_search) + "%'";
            }
            // Sorting by event name gives the items their order when the parameterless form adds
            // them.
            str_sqlstatement += " order by portal_msg_sys_event_config.event_name";
             obj_moduleevent.Dispose();
             obj_moduleevent = null ;
            return obj_db.GetDataSet(str_sqlstatement, out obj_dataset);
        }


        /// <summary>
        /// method to get the all items of the list object based on From Module and to Module
        /// </summary>
        /// <returns></returns>
        public int getbysources()
        {
            DataSet obj_dataset;
            DataRow obj_row;
            moduleevent obj_moduleevent;
            int int_reterrorcode = -1;
            // A nonzero code returns before any item is added; otherwise each row becomes an item
            // as in getitems.
            int_reterrorcode = getbysources(out obj_dataset);
            if (int_reterrorcode != 0)
            {
                return int_reterrorcode;
            }
            if (obj_dataset != null)
            {
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int int_cnt = 0; int_cnt < obj_dataset.Tables[0].Rows.Count; int_cnt++)
                    {
                        obj_moduleevent = new moduleevent();
                        obj_row = obj_dataset.Tables[0].Rows[int_cnt];
                        obj_moduleevent.db = this.obj_db;
                        obj_moduleevent.loggedinuser = this.obj_user;
                        obj_moduleevent.datarow(ref obj_dataset, ref obj_row);
                        this.Add(obj_moduleevent);
                        obj_moduleevent = null;
                        obj_row = null;
                    }
                }
                obj_dataset.Dispose();
            }
            obj_dataset = null;
            return int_reterrorcode;
        }

        /// <summary>
        /// method to get the items from a source and event id
        /// </summary>
        /// <param name="obj_dataset"></param>
        /// <returns></returns>
        public int getbysources(out DataSet obj_dataset)
        {
            obj_dataset = null;
            int int_reterrorcode = -1;
            string str_sqlstatement = string.Empty;
            string str_whereclause = string.Empty;
            try
            {
                // Rows must match the source module and source event set through the properties;
                // an unset filter is escaped to an empty string, so it matches only rows with an
                // empty value, not every row.
                str_whereclause = " and source_moduleid = '" + moduleevent.sqlescape(str_sourcemoduleid) + "' and source_eventid = '" + moduleevent.sqlescape(str_sourceeventid) + "' and tenant_id='" + obj_db.tenantid + "'";
                moduleevent obj_modeventselect = new moduleevent();
                obj_modeventselect.db = this.obj_db;
                obj_modeventselect.loggedinuser = this.obj_user;
                str_sqlstatement = "Select " + obj_modeventselect.selectedcolumns;
                str_sqlstatement += " from " + obj_db.datadb + "portal_msg_sys_event_config portal_msg_sys_event_config " + obj_db.nolock + " where tenant_id='" + obj_db.tenantid + "' " + str_whereclause;
                obj_modeventselect.Dispose();
                obj_modeventselect = null;
                // An exception is logged with the statement built so far, and -1 is returned with
                // obj_dataset still null, so the parameterless form adds nothing.
                int_reterrorcode = obj_db.GetDataSet(str_sqlstatement, out obj_dataset);
            }
            catch (Exception err)
            {
                this.obj_db.logerror(err, "Fendetec.Messaging.moduleeventlist.getbysources(out dataset)", str_sqlstatement);
            }
            return int_reterrorcode;
        }
        
                /// <summary>
        /// method to get the all items of the list object based on From Module and to Module
        /// </summary>
        /// <returns></returns>
        public int getbysourcesoffline()
        {
            DataSet obj_dataset;
            DataRow obj_row;
            moduleevent obj_moduleevent;
            int int_reterrorcode = -1;
            // Same filling steps as getbysources, using the query built by
            // getbysourcesoffline(out).
            int_reterrorcode = getbysourcesoffline(out obj_dataset);
            if (int_reterrorcode != 0)
            {
                return int_reterrorcode;
            }
            if (obj_dataset != null)
            {
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int int_cnt = 0; int_cnt < obj_dataset.Tables[0].Rows.Count; int_cnt++)
                    {
                        obj_moduleevent = new moduleevent();
                        obj_row = obj_dataset.Tables[0].Rows[int_cnt];
                        obj_moduleevent.db = this.obj_db;
                        obj_moduleevent.loggedinuser = this.obj_user;
                        obj_moduleevent.datarow(ref obj_dataset, ref obj_row);
                        this.Add(obj_moduleevent);
                        obj_moduleevent = null;
                        obj_row = null;
                    }
                }
                obj_dataset.Dispose();
            }
            obj_dataset = null;
            return int_reterrorcode;
        }

        /// <summary>
        /// method to get the items from a source and event id
        /// </summary>
        /// <param name="obj_dataset"></param>
        /// <returns></returns>
        public int getbysourcesoffline(out DataSet obj_dataset)
        {
            obj_dataset = null;
            int int_reterrorcode = -1;
            string str_sqlstatement = string.Empty;
            string str_whereclause = string.Empty;
            try
            {
                // Filters on source module, source event and tenant as getbysources does, but as
                // the statement's whole where clause.
                str_whereclause = " where source_moduleid = '" + moduleevent.sqlescape(str_sourcemoduleid) + "' and source_eventid = '" + moduleevent.sqlescape(str_sourceeventid) + "' and tenant_id='" + obj_db.tenantid + "'";
                moduleevent obj_modeventselect = new moduleevent();
                obj_modeventselect.db = this.obj_db;
                obj_modeventselect.loggedinuser = this.obj_user;
                str_sqlstatement = "Select " + obj_modeventselect.selectedcolumns;
                str_sqlstatement += " from " + obj_db.datadb + "portal_msg_sys_event_config portal_msg_sys_event_config " + obj_db.nolock + str_whereclause;
                obj_modeventselect.Dispose();
                obj_modeventselect = null;
                int_reterrorcode = obj_db.GetDataSet(str_sqlstatement, out obj_dataset);
            }
            catch (Exception err)
            {
                this.obj_db.logerror(err, "Fendetec.Messaging.moduleeventlist.getbysources(out dataset)", str_sqlstatement);
            }
            return int_reterrorcode;
        }





        /// <summary>
        /// method to get the all items of the list object based on From Module and to Module
        /// </summary>
        /// <returns></returns>
        public int getaudititems()
        {
            DataSet obj_dataset;
            DataRow obj_row;
            moduleevent obj_moduleevent;
            int int_reterrorcode = -1;
            // Fills from the audit query; with no destination object id set this adds every rule
            // of the tenant.
            int_reterrorcode = getaudititems(out obj_dataset);
            if (int_reterrorcode != 0)
            {
                return int_reterrorcode;
            }
            if (obj_dataset != null)
            {
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int int_cnt = 0; int_cnt < obj_dataset.Tables[0].Rows.Count; int_cnt++)
                    {
                        obj_moduleevent = new moduleevent();
                        obj_row = obj_dataset.Tables[0].Rows[int_cnt];
                        obj_moduleevent.db = this.obj_db;
                        obj_moduleevent.loggedinuser = this.obj_user;
                        obj_moduleevent.datarow(ref obj_dataset, ref obj_row);
                        this.Add(obj_moduleevent);
                        obj_moduleevent = null;
                        obj_row = null;
                    }
                }
                obj_dataset.Dispose();
            }
            obj_dataset = null;
            return int_reterrorcode;
        }

        /// <summary>
        /// method to get the items from a source and event id
        /// </summary>
        /// <param name="obj_dataset"></param>
        /// <returns></returns>
        public int getaudititems(out DataSet obj_dataset)
        {
            obj_dataset = null;
            int int_reterrorcode = -1;
            string str_sqlstatement = string.Empty;
            string str_whereclause = string.Empty;
            try
            {

                // Without a destination object id only the tenant condition applies, so every rule
                // of the tenant is returned.
                if (str_destobjectid != null && str_destobjectid != "")
                {
                    str_whereclause = " and dest_objectid = '" + str_destobjectid.Replace("'","''") + "'";
                }
                // Calls the private helper below, which returns the same column list as
                // moduleevent.selectedcolumns.
                str_sqlstatement = "Select " + this.selectedcolumns();
                str_sqlstatement += " from " + obj_db.datadb + "portal_msg_sys_event_config portal_msg_sys_event_config " + obj_db.nolock + " where tenant_id='" + obj_db.tenantid + "' " + str_whereclause;
                int_reterrorcode = obj_db.GetDataSet(str_sqlstatement, out obj_dataset);
            }
            catch (Exception err)
            {
                this.obj_db.logerror(err, "Fendetec.Messaging.moduleeventlist.getaudititems(out dataset)", str_sqlstatement);
            }
            return int_reterrorcode;
        }

        
        /// <summary>
        /// method to construct the selected columns sql
        /// </summary>
        /// <returns></returns>
        private string  selectedcolumns()
        {
            // Creates and disposes a moduleevent only to read its fixed column list; no db is
            // needed for that.
            string str_temp = "";
            moduleevent obj_selectmoduleevent = new moduleevent();
            str_temp = obj_selectmoduleevent.selectedcolumns;
            obj_selectmoduleevent.Dispose();
            return str_temp;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// method to dispose off the child ojects
        /// </summary>
        private void disposechilds()
        {
            // Walks from the last index down so each removal does not shift the positions still to
            // be visited; items are only removed, not disposed.
            if (List.Count > 0)
            {
                for (int intcount = (List.Count - 1); intcount >= 0; intcount--)
                {
                    List.Remove(List[intcount]);
                }
            }
        }
                
        /// <summary>
        /// Only explicit disposal empties the list and drops db and user; the finalizer passes
        /// false and does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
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

        public void Dispose()
        {
            Dispose(true);
            // SuppressFinalize keeps the finalizer from running after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        // Use C# destructor syntax for finalization code.
        ~moduleeventlist()
        {
            Dispose(false);
        }
        #endregion
    }
}
