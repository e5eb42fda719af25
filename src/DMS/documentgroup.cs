using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;


namespace Fendetec.DMS
{
	/// <summary>
	/// documentgroup Class
	/// </summary>
	public class documentgroup : IDisposable
	{
		/// <summary>
		/// Wraps one kb_documentgroup row (a named group of extensions), loaded either by id or
		/// copied from a row of a list dataset.
		/// </summary>
		karomidb obj_db = null;
		Fendetec.Security.user obj_user=null;
		DataSet obj_dataset=null;
		bool IsDisposed=false;

		 
		/// <summary>
		/// documentgroup Class
		/// </summary>
		public documentgroup()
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
		internal void datarow(ref DataSet obj_parentdataset,ref DataRow obj_row)
		{
			// Clone copies the schema but no rows, so after ImportRow this object holds exactly
			// the one given row as row 0. obj_row must come from a table with the same layout as
			// table 0 of the parent dataset.
			obj_dataset=obj_parentdataset.Clone();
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
        /// documentgroup selected columns
        /// </summary>        
        public string selectedcolumns
        {
            get
            {
                // Positional contract for the accessors: doc_groupid is index 0 and group_name is
                // index 1. istag is selected but has no accessor in this class.
                return "doc_groupid,group_name,istag";
            }
        }

        /// <summary>
        /// Load the documentgroup details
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
                str_sql = "Select " + selectedcolumns + " from " + obj_db.defaultdb + "kb_documentgroup " + obj_db.nolock + " where doc_groupid='"+str_groupid.Replace("'","''")+"'";
                int_ret = obj_db.GetDataSet(str_sql, out obj_dataset);
                // A non-zero status from GetDataSet is passed through unchanged. A zero status
                // with no rows still leaves ifexists false.
                if (int_ret != 0) return int_ret;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.documentgroup.load", str_sql);
            }
            return int_ret;
        }

        /// <summary>
        /// Group name
        /// </summary>
        public string groupname
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// Group id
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
        /// Get Document Group List
        /// </summary>
        /// <param name="obj_ds">Dataset which holds the output</param>
        /// <returns>Integer</returns>
        public int getdocumentgrouplist(out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = "";
            int int_ret = -1;
            try
            {
                str_sql = "select " + selectedcolumns + " from " + obj_db.defaultdb + "kb_documentgroup " + obj_db.nolock + " order by group_name";
                int_ret = obj_db.GetDataSet(str_sql, out obj_ds);
                if (int_ret != 0) return int_ret;

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.documentgroup.getdocumentgrouplist", str_sql);
                int_ret = -1;
            }
            return int_ret;
        }

        /// <summary>
        /// Get Document Group Objects
        /// </summary>
        /// <param name="obj_ds">Dataset which holds the output</param>
        /// <returns>Integer</returns>
        public int getdocumentgroupobjects(out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = "";
            int int_ret = -1;
            try
            {
                // Same objectid/objectname/objecttype shape as contentmap.getcontentmapobjects,
                // with a different literal objecttype. Rows are sorted by name, not by id.
                str_sql = "select doc_groupid \"objectid\",group_name \"objectname\",cast('2015' as varchar(20)) \"objecttype\" from " + obj_db.defaultdb + "kb_documentgroup " + obj_db.nolock + " order by group_name";
                int_ret = obj_db.GetDataSet(str_sql, out obj_ds);
                if (int_ret != 0) return int_ret;

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.documentgroup.getdocumentgroupobjects", str_sql);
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
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    this.obj_user = null;
                    this.obj_db = null;
                    if (this.obj_dataset != null) this.obj_dataset.Dispose();
                    this.obj_dataset = null;
                    // The flag is set only on an explicit Dispose, so a second Dispose call does
                    // nothing. The finalizer path (false) never touches managed fields.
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
        ~documentgroup()
        {
            // Maintenance Tip: Do not change this method, Put cleanup code in Dispose(bool disposedStatus) method  
            Dispose(false);
        }
    }
}
