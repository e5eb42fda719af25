using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Application
{
    /// <summary>
    /// The reports (portal_report_master) of an application version, in the way of viewlist:
    /// versionid, moduleid and objectid narrow the list when they are not empty.
    /// </summary>
    public class reportlist : CollectionBase, IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        private string str_versionid = "";
        private string str_moduleid = "";
        private string str_objectid = "";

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

        public string versionid
        {
            set { str_versionid = value; }
        }

        public string moduleid
        {
            set { str_moduleid = value; }
        }

        public string objectid
        {
            set { str_objectid = value; }
        }

        public report this[int index]
        {
            get { return (report)List[index]; }
        }

        public ICollection items
        {
            get { return List; }
        }

        /// <summary>
        /// Adds the reports whose name contains str_search to the list; returns 0 on success.
        /// </summary>
        public int getitems(string str_search)
        {
            DataSet obj_dataset;
            int int_retval = getitems(str_search, out obj_dataset);
            foreach (DataRow obj_row in obj_dataset.Tables[0].Rows)
            {
                DataRow obj_item = obj_row;
                report obj_report = new report();
                obj_report.db = obj_db;
                obj_report.loggedinuser = obj_user;
                obj_report.datarow(ref obj_dataset, ref obj_item);
                List.Add(obj_report);
            }
            obj_dataset.Dispose();
            return int_retval;
        }

        /// <summary>
        /// With a versionid only reports linked to that version through appl_link_data are read.
        /// </summary>
        public int getitems(string str_search, out DataSet obj_dataset)
        {
            List<object> lst_values = new List<object>();
            report obj_report = new report();
            string str_sql = "select " + obj_report.selectedcolumns + " from " + obj_db.configdb + "portal_report_master portal_report_master " + obj_db.nolock;
            obj_report.Dispose();
            if (!string.IsNullOrEmpty(str_versionid))
            {
                str_sql = str_sql + " inner join " + obj_db.configdb + "appl_link_data appl_link_data " + obj_db.nolock + " on appl_link_data.version_id=? and appl_link_data.link_data=portal_report_master.report_id";
                lst_values.Add(str_versionid);
            }
            str_sql = str_sql + applsql.where(obj_db, "portal_report_master", "report_name", str_moduleid, str_search, str_objectid, lst_values) + " order by portal_report_master.report_name";
            return applsql.getdataset(obj_db, str_sql, lst_values, out obj_dataset);
        }

        /// <summary>
        /// The object rows (primaryid, objectid, objectname, displayname, createdby, createddate,
        /// mode, module_linked, objecttype) of the reports whose ids are the first column of
        /// obj_ds; -1 and no query when it has no rows.
        /// </summary>
        public int getobjects(DataSet obj_ds, out DataSet obj_reportds)
        {
            obj_reportds = null;
            List<object> lst_values = new List<object>();
            string str_ids = applsql.idlist(obj_ds, lst_values);
            if (str_ids == "")
            {
                return -1;
            }
            return applsql.getdataset(obj_db, "select portal_report_master.report_id \"primaryid\",portal_report_master.report_id \"objectid\",portal_report_master.report_name \"objectname\",portal_report_master.report_name \"displayname\",portal_user.user_lastname \"createdby\",portal_report_master.created_date \"createddate\",convert(int,portal_report_master.report_mode) \"mode\",cast(0 as int) \"module_linked\",'2102' \"objecttype\" from " + obj_db.configdb + "portal_report_master portal_report_master " + obj_db.nolock +
                " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid=portal_report_master.created_by and portal_report_master.report_id in (" + str_ids + ") order by portal_report_master.report_name", lst_values, out obj_reportds);
        }

        /// <summary>
        /// Empties the list and drops db and user; the reports themselves are not disposed.
        /// </summary>
        public void Dispose()
        {
            List.Clear();
            obj_db = null;
            obj_user = null;
        }
    }
}
