/*
 * Maintains kb_documentgroupextension rows, each linking a doc_groupid to an extension with an
 * orderid. A caller assigns db, then either calls load with a group id or lets datarow copy one
 * row from a dataset it already holds. obj_dataset keeps that result, and groupid, extension and
 * delete work on its first row. trashgroup removes every row of a group. The get methods return
 * rows by group, rows by extension, or the distinct groups that have rows, through out parameters
 * that leave obj_dataset unchanged. String values are quoted with single quotes doubled, and
 * exceptions are logged through db and reported as -1.
 */
using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;


namespace Fendetec.DMS
{
    /// <summary>
    /// documentgrpextension Class
    /// </summary>
    public class documentgrpextension : IDisposable
    {
        /// <summary>
        /// Database object used by every query and every catch block; assign it through db before
        /// calling any other method.
        /// </summary>
        karomidb obj_db = null;
        Fendetec.Security.user obj_user = null;
        /// <summary>
        /// Rows from load or datarow; null until one of them runs. The properties read only its
        /// first row.
        /// </summary>
        DataSet obj_dataset = null;
        bool IsDisposed = false;


        /// <summary>
        /// documentgrpextension Class
        /// </summary>
        public documentgrpextension()
        {
        }

        /// <summary>
        /// Database
        /// </summary>
        public karomidb db
        {
            get
            {
                return this.obj_db;
            }
            set
            {
                this.obj_db = value;
            }
        }

        /// <summary>
        /// Load the details from a data row.
        /// </summary>
        /// <param name="obj_parentdataset"></param>
        /// <param name="obj_row"></param>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            // Clone copies the parent's schema without its rows, and ImportRow adds a copy of
            // obj_row, so the parent dataset stays unchanged. obj_row must fit the schema of the
            // parent's first table. That table also needs doc_groupid at ordinal 0 and extension
            // at ordinal 1 for groupid and extension to read correctly.
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        /// <summary>
        /// Loggedin User
        /// </summary>
        public Fendetec.Security.user loggedinuser
        {
            get
            {
                return this.obj_user;
            }
            set
            {
                this.obj_user = value;
            }
        }

        /// <summary>
        /// Check if exist
        /// </summary>
        /// <returns>bool</returns>
        public bool ifexists
        {
            get
            {
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// documentgrpextension selected columns
        /// </summary>        
        public string selectedcolumns
        {
            get
            {
                // groupid and extension read ordinals 0 and 1, so these columns must stay in this
                // order.
                return "doc_groupid,extension";
            }
        }

        /// <summary>
        /// Load the documentgrpextension details
        /// </summary>
        /// <param name="str_groupid">Group id to load.</param>
        /// <returns>int</returns>
        public int load(string str_groupid)
        {
            string str_sql = "";
            int int_ret = -1;
            try
            {
                //get documentgroup details
                str_sql = "Select " + selectedcolumns + " from " + obj_db.defaultdb + "kb_documentgroupextension " + obj_db.nolock + " where doc_groupid='" + str_groupid.Replace("'", "''") + "'";
                int_ret = obj_db.GetDataSet(str_sql, out obj_dataset);
                if (int_ret != 0) return int_ret;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.documentgrpextension.load", str_sql);
            }
            return int_ret;
        }

        /// <summary>
        /// Extension
        /// </summary>
        public string extension
        {
            get
            {
                // Reads ordinal 1 of the first loaded row; null when nothing is loaded.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// Groupid
        /// </summary>
        public string groupid
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// Add Group and extension
        /// </summary>
        /// <param name="str_extension">Extension to be added</param>
        /// <param name="str_groupid">Groupid</param>
        /// <param name="int_orderid">Orderid</param>
        /// <returns>Integer</returns>
        public int add(string str_extension, string str_groupid, int int_orderid)
        {
            int int_ret = -1;
            string str_sql = "";

            try
            {
                // A failing extension returns 209009 and a failing group id returns 209010, both
                // before any SQL runs; the two checks pass the same ValidateParameter arguments.
                if (!glbfunctions.ValidateParameter(str_extension, true, true, true, 30))
                {
                    return 209009;
                }
                if (!glbfunctions.ValidateParameter(str_groupid, true, true, true, 30))
                {
                    return 209010;
                }
                // orderid is written unquoted as a number and decides the sort order in
                // getgroupitems; add("pdf", "G1", 2) stores the row G1, pdf, 2.
                str_sql = "Insert into " + obj_db.defaultdb + "kb_documentgroupextension " + obj_db.rowlock + " (doc_groupid,extension,orderid) Values ('" + str_groupid.Replace("'", "''") + "','" + str_extension.Replace("'", "''") + "'," + int_orderid + ")";
                int_ret = obj_db.Execute(str_sql);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.documentgrpextension.add", str_sql);
                int_ret = -1;
            }
            return int_ret;
        }

        /// <summary>
        /// Delete Groups and Extension
        /// </summary>
        /// <returns>Integer</returns>
        public int delete()
        {
            string str_sql = "";
            int int_ret = -1;

            try
            {
                // With no row loaded, delete returns 209012 and runs nothing.
                if (!ifexists)
                {
                    return 209012;
                }
                // Removes only the pair from the first loaded row, so other extensions loaded for
                // the same group stay. obj_dataset still holds that row afterwards.
                str_sql = "delete from " + obj_db.defaultdb + "kb_documentgroupextension " + obj_db.rowlock + " where doc_groupid='" + groupid.Replace("'", "''") + "' and extension ='" + extension.Replace("'", "''") + "'";
                int_ret = obj_db.Execute(str_sql);
                if (int_ret != 0) return int_ret;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.documentgrpextension.delete", str_sql);
                int_ret = -1;
            }
            return int_ret;
        }

        /// <summary>
        /// Trash Group
        /// </summary>
        /// <param name="str_groupid">the groupid to be deleted</param>
        /// <returns></returns>
        public int trashgroup(string str_groupid)
        {
            string str_sql = "";
            int int_ret = -1;
            try
            {
                // Deletes every extension linked to the group in one statement. Unlike delete it
                // needs no prior load, and an id with no rows still runs the statement.
                str_sql = "delete from " + obj_db.defaultdb + "kb_documentgroupextension " + obj_db.rowlock + " where doc_groupid='" + str_groupid.Replace("'", "''") + "'";
                int_ret = obj_db.Execute(str_sql);
                if (int_ret != 0) return int_ret;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.documentgrpextension.trashgroup", str_sql);
                int_ret = -1;
            }
            return int_ret;
        }

        /// <summary>
        /// Get Group and Extension Items
        /// </summary>
        /// <param name="str_groupid">Groupid</param>
        /// <param name="obj_dataset">Dataset which holds the output</param>
        /// <returns>Integer</returns>
        public int getgroupitems(string str_groupid, out DataSet obj_dataset)
        {
            string str_sql = "";
            int int_ret = -1;
            obj_dataset = null;
            try
            {
                // The out parameter shares the field's name, so results go to the caller and the
                // loaded row in the field stays as it was. Rows come back sorted by orderid.
                str_sql = "Select " + selectedcolumns + " from " + obj_db.defaultdb + "kb_documentgroupextension " + obj_db.nolock + " where doc_groupid='" + str_groupid.Replace("'", "''") + "'order by orderid";
                int_ret = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.documentgrpextension.getgroupitems", str_sql);
                int_ret = -1;
            }
            return int_ret;
        }

        /// <summary>
        /// Get Groups
        /// </summary>
        /// <param name="obj_dataset">Dataset which holds the output</param>
        /// <returns>Integer</returns>
        public int getgroups(out DataSet obj_dataset)
        {
            string str_sql = "";
            int int_ret = -1;
            obj_dataset = null;
            try
            {
                // The inner join keeps only groups with at least one linked extension, and
                // distinct reports each such group once. group_name comes first and doc_groupid
                // second, unlike selectedcolumns, and no sort order is requested.
                str_sql = "Select distinct kb_documentgroup.group_name,kb_documentgroup.doc_groupid from " + obj_db.defaultdb + "kb_documentgroupextension kb_documentgroupextension " + obj_db.nolock + " inner join " + obj_db.defaultdb + "kb_documentgroup kb_documentgroup " + obj_db.nolock + " on kb_documentgroup.doc_groupid=kb_documentgroupextension.doc_groupid";
                int_ret = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.documentgrpextension.getgroups", str_sql);
                int_ret = -1;
            }
            return int_ret;
        }


        /// <summary>
        /// Get Groups by Extension
        /// </summary>
        /// <param name="str_extension">Extension</param>
        /// <param name="obj_dataset">Dataset which holds the output</param>
        /// <returns>Integer</returns>
        public int getgroupsbyextension(string str_extension, out DataSet obj_dataset)
        {
            string str_sql = "";
            int int_ret = -1;
            obj_dataset = null;
            try
            {
                // Returns every group linked to one extension, in selectedcolumns order; no sort
                // order is requested.
                str_sql = "Select " + selectedcolumns + " from " + obj_db.defaultdb + "kb_documentgroupextension " + obj_db.nolock + " where extension='" + str_extension.Replace("'", "''") + "'";
                int_ret = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.documentgrpextension.getgroupsbyextension", str_sql);
                int_ret = -1;
            }
            return int_ret;
        }

        /// <summary>
        /// Dispose Method
        /// </summary>
        /// <param name="disposedStatus"></param>
        protected virtual void Dispose(bool disposedStatus)
        {
            // IsDisposed is set only on the disposing path, so a second Dispose call does nothing,
            // and the finalizer's call with false releases nothing.
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    this.obj_user = null;
                    this.obj_db = null;
                    if (this.obj_dataset != null) this.obj_dataset.Dispose();
                    this.obj_dataset = null;
                    this.IsDisposed = true;
                }
            }
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        public void Dispose()
        {
            // Dispose of unmanaged resources.
            Dispose(true);
            // Suppress finalization.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~documentgrpextension()
        {
            // Maintenance Tip: Do not change this method, Put cleanup code in Dispose(bool disposedStatus) method  
            Dispose(false);
        }
    }
}
