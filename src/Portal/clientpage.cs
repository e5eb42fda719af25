/*
 * Loads one portal page record and exposes its columns as read-only properties. The record is
 * either queried by page id, joined to its creator and to an optional localized name tag, or
 * copied in from a row the caller already holds. Callers must set db and loggedinuser before
 * calling load, because the query is built from the database prefixes and the user's locale. Every
 * property first checks ifexists and returns a default of null, 0 or 1 when no row is loaded.
 * Dispose releases the held DataSet.
 */
#region DLL_REFERENCES
using System;
using System.Data;
#endregion

namespace Fendetec.Portal
{
    public class clientpage : IDisposable
    {
        #region DLL_PROPERTIES

        private Fendetec.Util.karomidb obj_db;

        public Fendetec.Util.karomidb db
        {
            get { return this.obj_db; }
            set { this.obj_db = value; }
        }

        private DataSet obj_dataset;

        private Fendetec.Security.user obj_user;

        public Fendetec.Security.user loggedinuser
        {
            get { return this.obj_user; }
            set { this.obj_user = value; }
        }

        #endregion

        #region DLL_FUNCTIONS

        /// <summary>
        /// Clone copies only the schema, so after ImportRow the copied row is the only row, and the
        /// properties read it as row 0. The parent dataset needs a first table whose schema matches
        /// obj_row.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            this.obj_dataset = obj_parentdataset.Clone();
            this.obj_dataset.Tables[0].ImportRow(obj_row);
        }

        public clientpage()
        {

        }

        /// <summary>
        /// Returns whatever GetDataSet returns. If anything throws, the error and the query text
        /// are logged and -1 is returned.
        /// </summary>
        public int load(string str_pageid)
        {
            string str_query = "";
            int int_retVal = -1;
            try
            {
                // The property getters read some columns by position, so keep this select order:
                // page_name is 0, page_id is 1, page_descr is 3, page_type is 4, page_url is 5 and
                // openin is 7. Coalesce falls back to page_name when the user's lang_ column is
                // null or no PAGE_NAME tag row exists. The left outer join keeps pages that have
                // no tag.
                str_query = "select coalesce(portal_tags.lang_" + this.obj_user.localeid + ",page_name) as 'page_name',"
                    + "page_id,page_created_date page_created_date,page_descr,page_type,page_url,portal_user.user_lastname,openin,portal_pages.tenant_id, portal_pages.access_type,portal_pages.page_localeid "
                    + "from " + this.obj_db.configdb + "portal_pages portal_pages " + this.obj_db.nolock + ""
                    + " inner join " + this.obj_db.sessiondb + "portal_user portal_user " + this.obj_db.nolock + ""
                    + " on portal_pages.page_creator = portal_user.user_kid"
                    + " and page_id='" + str_pageid.Replace("'", "''") + "' "
                    + " left outer join " + this.obj_db.configdb + "portal_tags " + this.obj_db.dbalias + " portal_tags " + this.obj_db.nolock + ""
                    + " on portal_tags.object_id=portal_pages.page_id"
                    + " and portal_tags.tag_name='PAGE_NAME'";
                // The out parameter replaces obj_dataset, so an earlier load or datarow copy is no
                // longer visible through the properties.
                int_retVal = this.obj_db.GetDataSet(str_query, out this.obj_dataset);
            }
            catch (Exception myerror)
            {
                this.obj_db.logerror(myerror, "Fendetec.Portal.page.load", str_query);
                int_retVal = -1;
            }
            return int_retVal;
        }

        public bool ifexists
        {
            get
            {
                // This is true only when the first table holds at least one row. An empty result
                // therefore makes every property fall back to its default.
                if (this.obj_dataset != null && this.obj_dataset.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }


        public string id
        {
            get
            {
                if (this.ifexists)
                {
                    // Reads by ordinal 1, which is page_id in the select list of load.
                    return this.obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                return null;
            }
        }

        public string name
        {
            get
            {
                if (this.ifexists)
                {
                    return this.obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                return null;
            }
        }

        public string description
        {
            get
            {
                if (this.ifexists)
                {
                    return this.obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                return null;
            }
        }

        //1=internl program,2=class module
        public int pagetype
        {
            get
            {
                if (this.ifexists)
                {
                    // Convert.ToInt32 on a non-numeric or empty string throws FormatException.
                    // AccessType uses TryParse and yields 0 instead.
                    return Convert.ToInt32(this.obj_dataset.Tables[0].Rows[0][4].ToString());
                }
                return 0;
            }
        }

        public string pageurl
        {
            get
            {
                if (this.ifexists)
                {
                    return this.obj_dataset.Tables[0].Rows[0][5].ToString();
                }
                return null;
            }
        }

        public string displayurl
        {
            get
            {
                string str_url = "";

                // A pagetype of 2 builds the client default.aspx URL and appends pageid and
                // pagetype=0004. A pagetype of 1 returns the stored url unchanged, and 3 passes it
                // through createurl. Any other value, including the 0 returned when no row is
                // loaded, yields an empty string.
                switch (this.pagetype)
                {
                    //class module
                    case 2:
                        {
                            str_url = obj_db.serverconfig.createurl("/portal/v3/client/default.aspx") + "&pageid=" + id + "&pagetype=0004";
                            break;
                        }
                    //stored program
                    case 1:
                        {
                            str_url = pageurl;
                            break;
                        }
                    //url
                    case 3:
                        {
                            str_url = obj_db.serverconfig.createurl(pageurl);
                            break;
                        }
                }
                return str_url;
            }
        }

        public int openpagein
        {
            get
            {
                if (this.ifexists)
                {
                    // openin is column 7. The default of 1 applies when no row is loaded.
                    return Convert.ToInt32(this.obj_dataset.Tables[0].Rows[0][7].ToString());

                }
                return 1;
            }
        }

        public int AccessType
        {
            get
            {
                if (this.ifexists)
                {
                    int page_type = 0;
                    // When the value is null, empty or non-numeric, TryParse leaves page_type at
                    // 0, so such rows read the same as no access type.
                    int.TryParse(obj_dataset.Tables[0].Rows[0]["access_type"].ToString(), out page_type);
                    return page_type;
                }
                return 0;
            }
        }

        public string pagelocaleid
        {
            get
            {
                if (this.ifexists)
                {
                    // This reads the column by name, not by position, so it does not depend on the
                    // select order.
                    return obj_dataset.Tables[0].Rows[0]["page_localeid"].ToString();
                }
                return null;
            }
        }

        #endregion

        #region DLL_DISPOSE

        //using IDisposable pattern
        //this pattern presents a standard implementation of the disposable pattern for both unmanaged and managed resources

        /// <summary>
        /// this method will do the actual cleaning up of resources.
        /// this methjod will be called internally by class and also be called explicitly to cleanup resources.
        /// </summary>
        /// <param name="disposedStatus"></param>
        protected virtual void Dispose(bool disposedStatus)
        {
            // The IsDisposed guard makes repeated Dispose calls harmless. The flag is set only in
            // the disposing branch, so a finalizer call with false changes nothing.
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    //cleanup should go here
                    obj_user = null;
                    obj_db = null;
                    if (obj_dataset != null)
                    {
                        // The DataSet is disposed here and the field is then cleared, so later
                        // property reads see ifexists as false instead of touching a disposed
                        // object.
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    IsDisposed = true;
                }
            }
        }

        /// <summary>
        /// This public method will be called by methods on a class for explicit dispose of object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // The finalizer is suppressed after cleanup, so it won't run a second, redundant
            // Dispose pass.
            GC.SuppressFinalize(this);
        }

        private bool IsDisposed;

        /// <summary>
        /// A destrutor implementation is also required for finalizing of the class in case it is used externally, then
        /// application forgets to call Dispose method.
        /// </summary>
        ~clientpage()
        {
            // This passes false, so the finalizer leaves the managed fields alone, since they may
            // already be collected.
            this.Dispose(false);
        }
        #endregion
    }
}
