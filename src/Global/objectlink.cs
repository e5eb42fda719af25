/*
 * Represents a row of portal_item_map, which links a source object (id, type, module) to a related
 * object, and writes new links. The row is held in a private DataSet, filled either by
 * loadbysession or by objectlinklist through datarow. The read-only properties read Rows[0] of its
 * first table and return null when there is no row. add validates and checks for duplicates before
 * inserting, and move points existing links at a different object. load and delete return -1
 * without querying.
 */
using System;
using System.Data;
using Fendetec.Util;

namespace Fendetec.Global
{
    public class objectlink : IDisposable
    {
        #region Class variables

        private karomidb obj_db;
        private Fendetec.Security.user obj_user;
        /// <summary>
        /// Holds the loaded rows. The properties expose only the first row of the first table.
        /// </summary>
        private DataSet obj_dataset;
        private Boolean IsDisposed;
        #endregion

        #region Constructor
        public objectlink()
        {
        }//End constructor
        #endregion

        #region Properties
        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }//End property db

        public Fendetec.Security.user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }//End property loggedinuser

        #endregion

        #region methods
        /// <summary>
        /// Clones the parent DataSet's structure without its rows, then imports only the given row,
        /// so this link keeps its own copy. The parent's data must be in table 0.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }//End datarow

        /// <summary>
        /// True once a DataSet with at least one row is present; every property below returns null
        /// otherwise.
        /// </summary>
        public Boolean ifexists
        {
            get
            {
                if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                    return true;

                return false;
            }
        }//End property ifexists

        public String objectid
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0]["object_id"].ToString();

                return null;
            }
        }//End property objectid

        public String objecttype
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0]["object_type"].ToString();

                return null;
            }
        }//End property objecttype

        public String moduleid
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0]["module_id"].ToString();

                return null;
            }
        }//End property moduleid

        public String relatedid
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0]["related_id"].ToString();

                return null;
            }
        }//End property relatedid

        public String relatedtype
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0]["related_type"].ToString();

                return null;
            }
        }//End property relatedtype

        public String relatedmoduleid
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0]["related_moduleid"].ToString();

                return null;
            }
        }//End property relatedmoduleid

        public String addeddate
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0]["added_date"].ToString();

                return null;
            }
        }//End property addeddate

        /// <summary>
        /// Column list shared by loadbysession and objectlinklist.getitems, so both produce the
        /// table shape these properties read. event_id is selected but has no property here.
        /// </summary>
        public String selectedcolumns
        {
            get
            {
                return "object_id,object_type,module_id,related_id,related_type,related_moduleid,added_date,event_id";
            }
        }//End property selectedcolumns

        #region methods
        /// <summary>
        /// Loads the links for one session and related module. If several rows match, the
        /// properties still report only the first. It returns GetDataSet's code, or -1 after a
        /// logged exception.
        /// </summary>
        public int loadbysession(String str_sessionid, String str_relatedmoduleid)
        {
            String str_sql = "";
            int int_retval = -1;

            try
            {
                str_sql = "select " + selectedcolumns + " from " + obj_db.configdb + "portal_item_map portal_item_map" + obj_db.nolock + " where sessionid = '" + str_sessionid.Replace("'", "''") + "' and related_moduleid = '" + str_relatedmoduleid.Replace("'", "''") + "' ";

                int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (System.Exception Ex)
            {
                obj_db.logerror(Ex, "Fendetec.Global.objectlink.loadbysession", str_sql);
                int_retval = -1;
            }

            return int_retval;
        }//End loadbysession

        public int load()
        {
            String str_sql = String.Empty;

            // Not Implemented.

            return -1;
        }//End not implemented - load

        /// <summary>
        /// The six identity fields each fail with their own code, 10101 to 10106 in parameter
        /// order. An existing identical link returns 10107, and a failing count query returns its
        /// own code. Otherwise add returns Execute's result.
        /// </summary>
        public int add(String str_objectid, String str_objecttype, String str_moduleid,
            String str_relatedid, String str_relatedtype, String str_relatedmoduleid, String str_eventid, String str_relatedeventid, String str_sessionid)
        {
            String str_sql = String.Empty;
            String str_count = String.Empty;
            int int_retval = -1;

            try
            {
                // Only the six identity fields are validated. str_eventid, str_relatedeventid and
                // str_sessionid go straight to Replace, so a null there throws and add returns -1.
                if (glbfunctions.ValidateParameter(str_objectid, true, true, true, 30) == false)
                    return 10101;
                if (glbfunctions.ValidateParameter(str_objecttype, true, true, true, 30) == false)
                    return 10102;
                if (glbfunctions.ValidateParameter(str_moduleid, true, true, true, 30) == false)
                    return 10103;
                if (glbfunctions.ValidateParameter(str_relatedid, true, true, true, 30) == false)
                    return 10104;
                if (glbfunctions.ValidateParameter(str_relatedtype, true, true, true, 30) == false)
                    return 10105;
                if (glbfunctions.ValidateParameter(str_relatedmoduleid, true, true, true, 30) == false)
                    return 10106;

                // The duplicate check covers only the six identity columns, so two links that
                // differ only in event or session ids count as duplicates.
                str_sql = "select Count(*) from " + obj_db.configdb + "portal_item_map " + obj_db.nolock + " where object_id = '" + str_objectid.Replace("'", "''") + "' and object_type = '" + str_objecttype.Replace("'", "''") + "' and module_id = '" + str_moduleid.Replace("'", "''") + "' and related_id = '" + str_relatedid.Replace("'", "''") + "' and related_type = '" + str_relatedtype.Replace("'", "''") + "' and related_moduleid = '" + str_relatedmoduleid.Replace("'", "''") + "'";

                int_retval = obj_db.GetSingleValue(str_sql, 0, out str_count);

                if (int_retval != 0)
                    return int_retval;
                else
                {
                    if (System.Convert.ToInt32(str_count) > 0)
                        return 10107;
                }

                // added_date is set by the database's getdate() at insert time, not by the
                // caller's clock.
                str_sql = "Insert into " + obj_db.configdb + "portal_item_map " + obj_db.rowlock + " (object_id,object_type,module_id,related_id,related_type,related_moduleid,added_date,event_id,related_eventid,sessionid) " +
                    "values ('" + str_objectid.Replace("'", "''") + "','" + str_objecttype.Replace("'", "''") + "','" + str_moduleid.Replace("'", "''") + "','" + str_relatedid.Replace("'", "''") + "','" + str_relatedtype.Replace("'", "''") + "','" + str_relatedmoduleid.Replace("'", "''") + "',getdate(),'" + str_eventid.Replace("'", "''") + "','" + str_relatedeventid.Replace("'", "''") + "','" + str_sessionid.Replace("'", "''") + "' )";

                int_retval = obj_db.Execute(str_sql);

            }
            catch (System.Exception Ex)
            {
                obj_db.logerror(Ex, "Fendetec.Global.objectlink.add", str_sql);
                int_retval = -1;
            }

            return int_retval;
        }//End add

        /// <summary>
        /// Points every link whose object id, type, module and event id match at the new object id
        /// and type; the module id is not changed. It returns Execute's result, or -1 after a
        /// logged exception.
        /// </summary>
        public int move(String str_objectid, String str_objecttype, String str_moduleid,
            String str_eventid, String str_movetoobjectid, String str_movetoobjecttype)
        {
            String str_sql = "";
            int int_retval = 0;

            try
            {
                str_sql = "update " + obj_db.configdb + "portal_item_map " + obj_db.rowlock + " set object_id='" + str_movetoobjectid.Replace("'", "''") + "',object_type='" + str_movetoobjecttype.Replace("'", "''") + "' where object_id='" + str_objectid.Replace("'", "''") + "' and object_type='" + str_objecttype.Replace("'", "''") + "' and module_id='" + str_moduleid.Replace("'", "''") + "' and event_id='" + str_eventid.Replace("'", "''") + "'";

                int_retval = obj_db.Execute(str_sql);
            }
            catch (System.Exception Ex)
            {
                obj_db.logerror(Ex, "Fendetec.Global.objectlink.move", str_sql);
                int_retval = -1;
            }

            return int_retval;
        }//End move

        public int delete()
        {
            String str_sql = String.Empty;

            //Not Implemented.

            return -1;
        }//End delete
        #endregion

        #endregion

        #region IDisposable methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }//End Dispose

        /// <summary>
        /// Only the explicit path drops the references and disposes the held DataSet. The
        /// finalizer's call with false does nothing.
        /// </summary>
        protected virtual void Dispose(Boolean disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus == true)
                {
                    obj_db = null;
                    obj_user = null;

                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }

                    obj_dataset = null;

                    IsDisposed = true;
                }
            }
        }//End Dispose

        ~objectlink()
        {
            Dispose(false);
        }

        #endregion
    }//End class objectlink

}//End namespace Fendetec.Global
