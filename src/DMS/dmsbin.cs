/*
 * Represents one row of the kb_bin table, which holds a box id, an object id and an object type,
 * along with who removed the object and when. A caller sets db, and loggedinuser before add. It
 * then fills the object either with a load overload, which queries the table into obj_dataset, or
 * with datarow, which copies one row out of a larger result. Every column property checks ifexists
 * and reads from the first row of table 0, returning null when nothing is loaded. add inserts a
 * new row and hands back a freshly loaded dmsbin, while delete removes the held row by its bin_id.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.DMS
{
    public class dmsbin : IDisposable
    {
        /// <summary>
        /// Database helper for every query. It must be set through db before load, add or delete,
        /// because each method builds its SQL from it and also logs through it in its catch block.
        /// </summary>
        karomidb obj_db;
        /// <summary>
        /// Acting user. add reads its user_kid both to generate the new bin id and to fill
        /// deletedby.
        /// </summary>
        user obj_user;
        /// <summary>
        /// Null until load or datarow runs. The properties only ever read row 0 of table 0, so
        /// extra matched rows are ignored.
        /// </summary>
        DataSet obj_dataset;
        private bool IsDisposed = false;

        public dmsbin()
        {

        }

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
        /// Doubles every single quote so a value can sit inside the quoted literals these queries
        /// build, for example a'b becomes a''b. Null passes through, and concatenation turns it
        /// into nothing between the quotes.
        /// </summary>
        private static string sqlsafe(string str_value)
        {
            return str_value == null ? null : str_value.Replace("'", "''");
        }

        /// <summary>
        /// Gives this object its own one-row dataset. Clone copies only the parent's schema, then
        /// ImportRow copies the given row's values into table 0, so later edits to the parent do
        /// not reach this object.
        /// </summary>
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
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Like the other column getters, it returns the value as text. A database null therefore
        /// comes back as an empty string, while null means no row is loaded.
        /// </summary>
        public string id
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0]["bin_id"].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string boxid
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0]["box_id"].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        public string objectid
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0]["object_id"].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        public string objecttype
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0]["object_type"].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public string deletedby
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0]["deletedby"].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Builds and loads a new user on every call, sharing this object's database helper and
        /// keyed by deletedby. The local obj_user hides the field, so loggedinuser is left
        /// unchanged.
        /// </summary>
        public user deletedbyuser
        {
            get
            {
                if (ifexists == true)
                {
                    user obj_user = new user();
                    obj_user.db = obj_db;
                    obj_user.loaduser(deletedby);
                    return obj_user;
                }
                else
                {
                    return null;
                }
            }
        }
        public string deleteddate
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0]["deleteddate"].ToString();
                }
                else
                {
                    return null;
                }
            }
        }


        /// <summary>
        /// Replaces obj_dataset with the rows whose bin_id matches and returns GetDataSet's code
        /// unchanged. An exception is logged with the SQL text and turned into -1. A query that
        /// matches nothing still leaves ifexists false.
        /// </summary>
        public int load(string str_binid)
        {
            int int_value = -1;
            string str_sql = string.Empty;

            try
            {
                str_sql = "Select bin_id,box_id,object_id,object_type,deletedby,deleteddate from " + obj_db.datadb + "kb_bin " + obj_db.nolock + " Where bin_id = '" + sqlsafe(str_binid) + "'";
                int_value = obj_db.GetDataSet(str_sql, out obj_dataset);
                if (int_value != 0)
                {
                    return int_value;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.dmsbin.load", str_sql);
                int_value = -1;
            }
            return int_value;
        }
        /// <summary>
        /// Looks the bin up by box, object and type together rather than by id. If several rows
        /// match, only the first is visible through the properties.
        /// </summary>
        public int load(string str_boxid, string str_objectid, string str_objecttype)
        {
            int int_value = -1;
            string str_sql = string.Empty;

            try
            {
                str_sql = "Select bin_id,box_id,object_id,object_type,deletedby,deleteddate from " + obj_db.datadb + "kb_bin " + obj_db.nolock + " Where box_id = '" + sqlsafe(str_boxid) + "' and object_id = '" + sqlsafe(str_objectid) + "' and object_type ='" + sqlsafe(str_objecttype) + "'";
                int_value = obj_db.GetDataSet(str_sql, out obj_dataset);
                if (int_value != 0)
                {
                    return int_value;
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.dmsbin.load", str_sql);
                int_value = -1;
            }
            return int_value;
        }
        /// <summary>
        /// Validation runs before any database work and stops at the first failing value: box id
        /// returns 204003, object id returns 204001 and object type returns 204002.
        /// </summary>
        public int add(string str_boxid, string str_objectid, string str_objecttype, out dmsbin obj_bin)
        {
            int int_value = -1;
            string str_sql = string.Empty;
            string str_newbinid = string.Empty;
            obj_bin = null;
            try
            {

                if (glbfunctions.ValidateParameter(str_boxid, true, true, true, 30) == false)
                {
                    return 204003;
                }
                if (glbfunctions.ValidateParameter(str_objectid, true, true, true, 30) == false)
                {
                    return 204001;
                }
                if (glbfunctions.ValidateParameter(str_objecttype, true, true, true, 30) == false)
                {
                    return 204002;
                }

                // A null loggedinuser throws here, and the catch logs it and returns -1.
                str_newbinid = glbfunctions.getuniquenumber(obj_user.user_kid);

                // deletedby is the acting user, and deleteddate comes from the database server's
                // getdate(), not from this process's clock.
                str_sql = "Insert into " + obj_db.datadb + "kb_bin " + obj_db.rowlock + "(bin_id,box_id,object_id,object_type,deletedby,deleteddate) Values ('" + sqlsafe(str_newbinid) + "','" + sqlsafe(str_boxid) + "','" + sqlsafe(str_objectid) + "','" + sqlsafe(str_objecttype) + "','" + sqlsafe(obj_user.user_kid) + "',getdate())";

                int_value = obj_db.Execute(str_sql);

                // obj_bin is built and loaded whatever Execute returned, and its load code is not
                // checked. Callers should test the return value and obj_bin.ifexists before
                // relying on it.
                obj_bin = new dmsbin();
                obj_bin.db = obj_db;
                obj_bin.loggedinuser = obj_user;
                obj_bin.load(str_newbinid);
            }

            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.dmsbin.add", str_sql);
                int_value = -1;
            }

            return int_value;
        }
        /// <summary>
        /// Without a loaded row it returns 204004 and runs no query. Otherwise it deletes by the
        /// held id and returns Execute's code. obj_dataset is kept afterwards, so ifexists and the
        /// getters still describe the removed row.
        /// </summary>
        public int delete()
        {
            string str_sql = string.Empty;
            int int_value = -1;
            try
            {
                if (ifexists == false)
                {
                    return 204004;
                }
                str_sql = "Delete from " + obj_db.datadb + "kb_bin " + obj_db.rowlock + " Where bin_id = '" + sqlsafe(id) + "'";
                int_value = obj_db.Execute(str_sql);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.dmsbin.delete", str_sql);
                int_value = -1;
            }

            return int_value;
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs its cleanup at most once, guarded by IsDisposed. The finalizer passes false, which
        /// does nothing here, because the dataset disposal and reference clearing sit only in the
        /// disposing branch.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    this.obj_db = null;
                    this.obj_user = null;
                    if (this.obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    this.obj_dataset = null;
                    IsDisposed = true;
                }
            }
        }
        ~dmsbin()
        {
            this.Dispose(false);
        }
    }
}
