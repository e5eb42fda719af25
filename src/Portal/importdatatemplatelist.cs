/*
 * A typed collection of importdatatemplate objects that runs the list queries for templates tied
 * to an object id and object type. The overloads without an out DataSet first call their
 * out-DataSet counterpart. They then wrap each returned row in a new importdatatemplate through
 * datarow, append it, and dispose the shared DataSet. db and loggedinuser must be set before a
 * query, and each created item receives both. getalltemplates instead returns a DataSet with a
 * different column layout for name searches.
 */
using System;
using System.Collections;
using System.Data;

namespace Fendetec.Portal
{
    /// <summary>
    /// The loaders append items and never clear the list, so calling a loader twice adds the rows
    /// twice.
    /// </summary>
    public class importdatatemplatelist : System.Collections.CollectionBase, IDisposable
    {
        Fendetec.Util.karomidb obj_db;
        Fendetec.Security.user obj_user;
        bool IsDisposed;

        public Fendetec.Util.karomidb db
        {
            get { return this.obj_db; }
            set { this.obj_db = value; }
        }

        public Fendetec.Security.user loggedinuser
        {
            get { return this.obj_user; }
            set { this.obj_user = value; }
        }

        public importdatatemplatelist() { }

        #region List Functions
        /// <summary>
        /// Typed wrappers over CollectionBase.List; the indexer casts each element back to
        /// importdatatemplate.
        /// </summary>
        public int Add(importdatatemplate item)
        {
            return base.List.Add(item);
        }
        public void Remove(importdatatemplate item)
        {
            base.List.Remove(item);
        }

        public bool Contains(importdatatemplate item)
        {
            return base.List.Contains(item);
        }

        public int IndexOf(importdatatemplate item)
        {
            return base.List.IndexOf(item);
        }

        public void CopyTo(importdatatemplate[] array, int index)
        {
            base.List.CopyTo(array, index);
        }

        public importdatatemplate this[int index]
        {
            get
            {
                return (importdatatemplate)base.List[index];
            }
            set
            {
                base.List[index] = value;
            }
        }

        public ICollection items { get { return base.List; } }
        #endregion

        #region functions to get templa

        /// <summary>
        /// Fills the collection with the templates the logged-in user may see for the object. The
        /// query's code is ignored and 0 is always returned, so a failed query simply adds nothing.
        /// </summary>
        public int getauthorisedtemplates(string str_objectid, string str_objecttype)
        {
            DataSet obj_dataset = null;
            this.getauthorisedtemplates(str_objectid, str_objecttype, out obj_dataset);
            if (obj_dataset != null)
            {
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int int_row = 0; int_row < obj_dataset.Tables[0].Rows.Count; int_row++)
                    {
                        DataRow datarow_row = obj_dataset.Tables[0].Rows[int_row];
                        importdatatemplate obj_template = new importdatatemplate();
                        obj_template.db = this.obj_db;
                        obj_template.loggedinuser = this.obj_user;
                        // datarow copies the row into the item's own DataSet, so disposing
                        // obj_dataset below leaves the items usable.
                        obj_template.datarow(ref obj_dataset, ref datarow_row);
                        this.Add(obj_template);
                        obj_template = null;
                        datarow_row = null;
                    }
                }
                if (obj_dataset != null)
                    obj_dataset.Dispose();
            }
            obj_dataset = null;
            return 0;
        }

        /// <summary>
        /// Builds the query from importdatatemplate.selectedcolumn so the rows match the positional
        /// getters. It limits the results to template ids from the SQL fragment that
        /// usermodules.securitysql builds for the logged-in user. That fragment is placed inside
        /// in(...), so it must be a query yielding template ids. Results are ordered by
        /// template_name, and exceptions are logged and give -1.
        /// </summary>
        public int getauthorisedtemplates(string str_objectid, string str_objecttype, out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_select = "";
            string str_securitysql = "";
            int int_return = -1;
            try
            {
                // A temporary instance is created only to read selectedcolumn and is disposed at
                // once.
                importdatatemplate obj_template = new importdatatemplate();
                obj_template.db = this.obj_db;
                string str_columns = obj_template.selectedcolumn;
                obj_template.Dispose();

                Fendetec.Security.usermodules obj_module = new Fendetec.Security.usermodules();
                obj_module.loggedinuser = this.obj_user;
                obj_module.db = this.obj_db;
                obj_module.securitysql(this.obj_user.user_kid, "portal_importdata_templaterights", "template_id", this.obj_db.configdb,
                    "user_group_id", "user_type", "", out str_securitysql);
                obj_module.Dispose();

                str_select = "select " + str_columns + " from " + this.obj_db.configdb + "portal_importdata_template portal_importdata_template " + this.obj_db.nolock
                                + " where object_id ='" + str_objectid.Replace("'", "''") + "' and object_type ='" + str_objecttype.Replace("'", "''")
                                + "' and portal_importdata_template.template_id in(" + str_securitysql + ") order by template_name";
                int_return = this.obj_db.GetDataSet(str_select, out obj_dataset);
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Portal.importdatatemplatelist.getauthorisedtemplates", str_select);
                int_return = -1;
            }
            return int_return;
        }
        #endregion

        #region function to get all templates belongs to modules

        /// <summary>
        /// Same fill pattern as getauthorisedtemplates, but with no rights filter and no ordering.
        /// It also returns 0 whatever the query's result.
        /// </summary>
        public int gettemplates(string str_objectid, string str_objecttype)
        {
            DataSet obj_dataset = null;
            this.gettemplates(str_objectid, str_objecttype, out obj_dataset);
            if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
            {
                for (int int_row = 0; int_row < obj_dataset.Tables[0].Rows.Count; int_row++)
                {
                    DataRow datarow_row = obj_dataset.Tables[0].Rows[int_row];
                    importdatatemplate obj_template = new importdatatemplate();
                    obj_template.db = this.obj_db;
                    obj_template.loggedinuser = this.obj_user;
                    obj_template.datarow(ref obj_dataset, ref datarow_row);
                    this.Add(obj_template);
                    obj_template = null;
                    datarow_row = null;
                }
            }
            if (obj_dataset != null)
                obj_dataset.Dispose();
            obj_dataset = null;
            return 0;
        }


        /// <summary>
        /// Unfiltered query by object id and type, using the selectedcolumn layout so the rows can
        /// be wrapped through datarow.
        /// </summary>
        public int gettemplates(string str_objectid, string str_objecttype, out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_select = "";
            int int_return = -1;
            try
            {
                importdatatemplate obj_template = new importdatatemplate();
                obj_template.db = this.obj_db;
                string str_columns = obj_template.selectedcolumn;
                obj_template.Dispose();

                str_select = "select " + str_columns + " from " + this.obj_db.configdb + "portal_importdata_template portal_importdata_template " + this.obj_db.nolock
                                + " where object_id ='" + str_objectid.Replace("'", "''") + "' and object_type ='" + str_objecttype.Replace("'", "''") + "' ";

                int_return = this.obj_db.GetDataSet(str_select, out obj_dataset);
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Portal.importdatatemplatelist.gettemplates", str_select);
                int_return = -1;
            }
            return int_return;
        }
        #endregion

        #region function to get all templates based on search
        /// <summary>
        /// Returns templates whose name contains str_search: "inv" becomes like '%inv%', and an
        /// empty string lists all templates. The columns put portal_user.user_lastname at position
        /// 3 and leave out object_type and processor_id, so these rows must not be passed to
        /// importdatatemplate.datarow, whose getters read by position.
        /// </summary>
        public int getalltemplates(string str_search, out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sqlselect = "";
            string str_sqlwhere = "";
            int int_return = -1;
            try
            {
                //get the columns
                importdatatemplate obj_importdatatemplate = new importdatatemplate();
                obj_importdatatemplate.db = this.obj_db;
                string str_columns = obj_importdatatemplate.selectedcolumn;
                obj_importdatatemplate.Dispose();

                /*select id condition */
                if (str_search != "")
                    str_sqlwhere = " and template_name like '%" + str_search.Replace("'", "''") + "%'";

                // The search condition is appended to the inner join's on clause, where it filters
                // the same way a where clause would. Only templates whose created_by matches a
                // portal_user row in sessiondb appear.
                str_sqlselect = "select template_id,template_name,object_id,portal_user.user_lastname,created_date,template_xml,constraints from " + this.obj_db.configdb + "portal_importdata_template portal_importdata_template " + this.obj_db.nolock
                                        + "inner join " + this.obj_db.sessiondb + "portal_user  portal_user" + this.obj_db.nolock + " on portal_user.user_kid = portal_importdata_template.created_by"
                                        + str_sqlwhere + " order by template_name";
                int_return = this.obj_db.GetDataSet(str_sqlselect, out obj_ds);
            }
            catch (Exception ex)
            {
                this.obj_db.logerror(ex, "Fendetec.Portal.importdatatemplatelist.getalltemplates", str_sqlselect);
            }
            return int_return;
        }
        #endregion

        #region private purpose

        /// <summary>
        /// Empties the list from the last index down, so a removal never shifts an index still to
        /// be visited. The removed items are not disposed here.
        /// </summary>
        private void disposechilds()
        {
            if (this.List.Count > 0)
            {
                for (int forrow = this.List.Count - 1; forrow >= 0; forrow--)
                {
                    this.List.Remove(this.List[forrow]);
                }
            }
        }
        #endregion

        /// <summary>
        /// Only the true path acts: it empties the list, drops db and user, and marks the instance
        /// disposed so later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    this.disposechilds();
                    this.obj_user = null;
                    this.obj_db = null;
                    this.IsDisposed = true;
                }
            }
        }

        public void Dispose()//(overlaoded::Main Dispose Function)
        {

            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~importdatatemplatelist()
        {
            this.Dispose(false);
        }

    }

}
