/*
 * Lists the reports of an application version from portal_report_master. The rows are filtered by
 * versionjoin and applsql.where, and each row becomes a report item. The single-argument getitems
 * fills the list by calling the DataSet overload, which builds the query. getobjects instead
 * returns object rows for a given id list and adds nothing to the list. obj_db, obj_user,
 * str_moduleid and str_objectid are inherited from versionobjectlist, so db must be set before any
 * query runs.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Fendetec.Application
{
    /// <summary>
    /// The reports (portal_report_master) of an application version.
    /// </summary>
    public class reportlist : versionobjectlist
    {
        /// <summary>
        /// Adds the reports whose name contains str_search to the list; returns 0 on success.
        /// </summary>
        public int getitems(string str_search)
        {
            DataSet obj_dataset;
            int int_retval = getitems(str_search, out obj_dataset);
            foreach (DataRow obj_row in obj_dataset.Tables[0].Rows)
            {
                // The row is copied into obj_item because datarow takes its row by ref, and a
                // foreach iteration variable cannot be passed by ref.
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

        public int getitems(string str_search, out DataSet obj_dataset)
        {
            List<object> lst_values = new List<object>();
            report obj_report = new report();
            // versionjoin appends its values before applsql.where appends the filter values. This
            // matches the order of the markers in the SQL, where the join comes before the where
            // clause, and OLE DB binds the values by position.
            string str_sql = "select " + obj_report.selectedcolumns + " from " + obj_db.configdb + "portal_report_master portal_report_master " + obj_db.nolock + versionjoin("portal_report_master.report_id", lst_values) +
                applsql.where(obj_db, "portal_report_master", "report_name", str_moduleid, str_search, str_objectid, lst_values) + " order by portal_report_master.report_name";
            obj_report.Dispose();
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
                // When obj_ds has no rows, idlist returns an empty marker list, so no query is run
                // and obj_reportds stays null.
                return -1;
            }
            // The id list is bound inside the inner join condition, so a report is returned only
            // if its created_by matches a portal_user row. mode is converted to int, and
            // module_linked and objecttype are the same fixed values on every row.
            return applsql.getdataset(obj_db, "select portal_report_master.report_id \"primaryid\",portal_report_master.report_id \"objectid\",portal_report_master.report_name \"objectname\",portal_report_master.report_name \"displayname\",portal_user.user_lastname \"createdby\",portal_report_master.created_date \"createddate\",convert(int,portal_report_master.report_mode) \"mode\",cast(0 as int) \"module_linked\",'2102' \"objecttype\" from " + obj_db.configdb + "portal_report_master portal_report_master " + obj_db.nolock +
                " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid=portal_report_master.created_by and portal_report_master.report_id in (" + str_ids + ") order by portal_report_master.report_name", lst_values, out obj_reportds);
        }
    }
}
