/*
 * Reads and writes rows of the kb_contentmap table, which pairs a file extension with a content
 * type, a def_attach flag and an application name. A caller assigns db and then calls load with an
 * extension. The result stays in obj_dataset: ifexists, extension and contenttype read its first
 * row, and edit and delete act on the row that load found. The list methods hand back their own
 * DataSet through an out parameter and leave obj_dataset untouched. Query methods pass on the
 * database object's integer code, treating 0 as success, and log exceptions through db instead of
 * throwing them.
 */
using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.DMS
{
    /// <summary>
    /// contentmap class
    /// </summary>
    public class contentmap : IDisposable
    {
        /// <summary>
        /// Database object behind every query. Assign it through db before calling any method that
        /// builds SQL, because the catch blocks also log through it.
        /// </summary>
        private karomidb obj_db;
        /// <summary>
        /// Logged-in user as set through loggedinuser; the methods here only store it and clear it
        /// on dispose.
        /// </summary>
        private Fendetec.Security.user obj_user;       
        /// <summary>
        /// Result of the last load call, shared by ifexists, extension, contenttype, edit and
        /// delete; null until load has run.
        /// </summary>
        private DataSet obj_dataset = null;
        private bool IsDisposed;

        /// <summary>
        /// Initialize the contentmap object.
        /// </summary>
        public contentmap()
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
        /// contentmap selected columns
        /// </summary>        
        public string selectedcolumns
        {
            get
            {
                // Column order matters: extension and contenttype read ordinals 0 and 1 of this
                // list, so inserting a column ahead of them would change what those properties
                // return.
                return "extension,contenttype,def_attach,applicationname";
            }
        }


        /// <summary>
        /// Load the contentmap details
        /// </summary>
        /// <param name="str_extension">Extension to load.</param>
        /// <returns>int</returns>
        public int load(string str_extension)
        {
            string str_sql = "";
            int int_ret = -1;
            try
            {
                //get contentmap details
                str_sql = "select " + selectedcolumns + " from "+ obj_db.defaultdb + "kb_contentmap kb_contentmap" + obj_db.nolock + " where kb_contentmap.extension = '" + str_extension.Replace("'", "") + "'";
                // The whole result replaces obj_dataset even when it has no rows, and ifexists
                // then reports false.
                int_ret = obj_db.GetDataSet(str_sql, out obj_dataset);
                if (int_ret != 0) return int_ret;
            }
            catch (Exception e)
            {
                // The exception is logged together with the SQL text, and the method reports -1.
                obj_db.logerror(e, "Fendetec.DMS.contentmap.load", str_sql);
                int_ret = -1;
            }
            return int_ret;
        }

        /// <summary>
        /// Check if exist
        /// </summary>
        /// <returns>bool</returns>
        public bool ifexists
        {
            get
            {
                // Tables[0] is read without checking the table count, so the stored dataset must
                // hold at least one table. A load that matched nothing leaves zero rows and gives
                // false.
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Extension
        /// </summary>
        public string extension
        {
            get
            {
                // Returns the stored extension of the first loaded row, or null when load has
                // found no row.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// Content Type
        /// </summary>
        public string contenttype
        {
            get
            {
                // Reads ordinal 1, the contenttype column of selectedcolumns; null when no row is
                // loaded.
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// Get Contentmap List
        /// </summary>
        /// <param name="obj_ds">Dataset which holds the output</param>
        /// <returns>Integer</returns>
        public int getcontentmap(out DataSet obj_ds)
        {
             obj_ds = null;
            string str_sql = "";
            int int_ret = -1;
            try
            {
                // Returns every row sorted by extension, with columns in selectedcolumns order;
                // the result goes only to the caller.
                str_sql = "Select " + selectedcolumns + " from " + obj_db.defaultdb + "kb_contentmap " + obj_db.nolock + " order by extension";
                int_ret = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception e)
            {
                // After a logged exception the method returns -1, because int_ret is only replaced
                // once GetDataSet returns.
                obj_db.logerror(e, "Fendetec.DMS.contentmap.getcontentmap", str_sql);
            }
            return int_ret;
        }

        /// <summary>
        /// Get Contentmap Objects
        /// </summary>
        /// <param name="obj_ds">Dataset which holds the output</param>
        /// <returns>Integer</returns>
        public int getcontentmapobjects(out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = "";
            int int_ret = -1;
            try
            {
                // Each row is shaped into objectid, objectname and objecttype columns. The
                // extension fills both the id and the name, and objecttype is the same constant
                // text on every row.
                str_sql = "Select extension \"objectid\",extension \"objectname\",cast('2014' as varchar(20)) \"objecttype\" from " + obj_db.defaultdb + "kb_contentmap " + obj_db.nolock + " order by extension";
                int_ret = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contentmap.getcontentmapobjects", str_sql);
            }
            return int_ret;
        }

        /// <summary>
        /// Add Contentmap
        /// </summary>
        /// <param name="str_extension">Extension</param>
        /// <param name="str_contenttype">Contenttype</param>
        /// <returns>Integer</returns>
        public int add(string str_extension, string str_contenttype)
        {
            int int_ret = -1;
            string str_sql = "";
            string str_count = "";
            try
            {
                // An empty content type becomes application/octet-stream before validation, so
                // add("bin", "") stores bin with that type; null is left as it is.
                if (str_contenttype == "")
                    str_contenttype = "application/octet-stream";
                // An extension failing ValidateParameter returns 209018 and a content type failing
                // it returns 209021, before any query runs.
                if (!glbfunctions.ValidateParameter(str_extension, true, true, true, 30))
                {
                    return 209018;
                }
                if (!glbfunctions.ValidateParameter(str_contenttype, true, true, false, 50))
                {
                    return 209021;
                }
                // Counts rows that already hold this extension; here single quotes are doubled, so
                // the value is compared as given.
                str_sql="Select Count(*) from " + obj_db.defaultdb + "kb_contentmap  " + obj_db.nolock +" where extension ='" + str_extension.Replace("'", "''")+ "'";
                int_ret=(obj_db.GetSingleValue(str_sql,0,out str_count));
                // A count above zero returns 209019, and nothing is inserted.
                if (Convert.ToInt32(str_count) > 0)
                {
                    return 209019;
                }
                // New rows get def_attach '0' and no applicationname; quotes are removed from both
                // values before they are stored.
                str_sql = "insert into " + obj_db.defaultdb + "kb_contentmap "+ obj_db.rowlock+"(extension,contenttype,def_attach) values ('" + str_extension.Replace("'", "") + "','" + str_contenttype.Replace("'", "") + "','0') ";
                // The result of Execute becomes the return value and replaces the code from the
                // count query.
                int_ret = obj_db.Execute(str_sql);
            }
            catch (Exception e) 
            {
                obj_db.logerror(e, "Fendetec.DMS.contentmap.add", str_sql);
            }
            return int_ret;

        }

        /// <summary>
        /// Edit Contentmap
        /// </summary>
        /// <param name="str_extension">Extension</param>
        /// <param name="str_contenttype">Contenttype</param>
        /// <returns>Integer</returns>
        public int edit(string str_extension, string str_contenttype)
        {
            int int_ret = -1;
            string str_sql = "";

            try
            {
                // Validation returns the same codes as add, but an empty content type is not
                // defaulted here.
                if (!glbfunctions.ValidateParameter(str_extension, true, true, true, 30))
                {
                    return 209018;
                }
                if (!glbfunctions.ValidateParameter(str_contenttype, true, true, false, 50))
                {
                    return 209021;
                }
                // The where clause targets the row found by the last load, through this.extension,
                // so load must run first: edit("jpeg", "image/jpeg") after load("jpg") renames jpg
                // to jpeg. With no row loaded, this.extension is null and the Replace call throws;
                // the exception is logged and -1 returned.
                str_sql = "update " + obj_db.defaultdb + "kb_contentmap " + obj_db.rowlock+ " set extension = '" + str_extension.Replace("'", "") + "',contenttype = '" + str_contenttype.Replace("'", "") + "' where extension = '" + this.extension.Replace("'", "") + "' ";
                // obj_dataset is not reloaded, so extension and contenttype still show the old
                // values after a successful edit.
                int_ret = obj_db.Execute(str_sql);

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contentmap.edit", str_sql);
            }
            return int_ret;
        }

        /// <summary>
        /// Delete Contentmap
        /// </summary>
        /// <returns>Integer</returns>
        public int delete()
        {
            int int_ret = -1;
            string str_sql = "";

            try
            {
                // delete needs a prior successful load; with no row loaded it returns 209020 and
                // issues no SQL.
                if (!ifexists)
                    return 209020;
                // Removes rows whose extension equals the loaded one, with quotes doubled;
                // obj_dataset still holds the deleted row afterwards.
                str_sql = "delete from " + obj_db.defaultdb + "kb_contentmap " + obj_db.rowlock + " where extension = '" + this.extension.Replace("'", "''") + "' ";
                int_ret = obj_db.Execute(str_sql);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contentmap.edit", str_sql);
            }
            return int_ret;
        }


        /// <summary>
        /// Get Contentmap Items
        /// </summary>
        /// <param name="str_search">Search keyword</param>
        /// <param name="obj_ds">Dataset which holds the output</param>
        /// <returns>Integer</returns>
        public int getitems(string str_search, out DataSet obj_ds)
        {
            string str_sql = "";
            string str_where = "";
            obj_ds = null;
            int int_ret = -1;

            try
            {
                // An empty search lists every row. Otherwise it matches extensions containing the
                // text, so "doc" finds both doc and docx. A null search fails at Replace, is
                // logged, and returns -1.
                if (str_search != "")
                {
                    str_where = " where (kb_contentmap.extension like N'%" + str_search.Replace("'", "''") + "%')";
                }
                str_sql = "select " + selectedcolumns + " from " + obj_db.defaultdb + "kb_contentmap kb_contentmap" + obj_db.nolock + " " + str_where;
                str_sql = str_sql + " order by extension";
                int_ret = obj_db.GetDataSet(str_sql, out obj_ds);
                if (int_ret != 0) return int_ret;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.adminrepository.getitems", str_sql);
                int_ret = -1;
            }
            return int_ret;
        }

        /// <summary>
        /// Get contentmap entries that have an application name
        /// </summary>
        /// <param name="obj_ds">Dataset which holds the output</param>
        /// <returns>Integer</returns>
        public int getapplicationname(out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = "";
            int int_ret = -1;
            try
            {
                // Only rows that have an applicationname are returned, sorted by extension.
                str_sql = "Select " + selectedcolumns + " from " + obj_db.defaultdb + "kb_contentmap " + obj_db.nolock + " where applicationname is not null order by extension";
                int_ret = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.contentmap.getapplicationname", str_sql);
            }
            return int_ret;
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
        /// Dispose Method
        /// </summary>
        /// <param name="disposedStatus"></param>
        protected virtual void Dispose(bool disposedStatus)
        {
            // Only the disposing path clears references and disposes the dataset, so the
            // finalizer's call with false releases nothing.
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                   this.obj_db = null;
                   this.obj_user = null;
                   if (this.obj_dataset != null) this.obj_dataset.Dispose();
                   this.obj_dataset = null;
                }
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~contentmap()
        {
            // Maintenance Tip: Do not change this method, Put cleanup code in Dispose(bool disposedStatus) method  
            Dispose(false);
        }
    }
}
