using System;
using System.Collections.Generic;
using System.Data;
using Fendetec.Security;

namespace Fendetec.Application
{
    /// <summary>
    /// The views (portal_sys_views) of an application version, or those of an object that the
    /// user may see.
    /// </summary>
    public class viewlist : versionobjectlist
    {
        public view this[int index]
        {
            get { return (view)List[index]; }
        }

        /// <summary>
        /// Adds the views whose name contains str_search to the list; returns 0 on success.
        /// </summary>
        public int getitems(string str_search)
        {
            DataSet obj_dataset;
            int int_retval = getitems(str_search, out obj_dataset);
            fill(obj_dataset);
            return int_retval;
        }

        public int getitems(string str_search, out DataSet obj_dataset)
        {
            return select(str_search, "", out obj_dataset);
        }

        /// <summary>
        /// Adds the views that portal_sys_viewrights grants to the user, through
        /// usermodules.securitysql as clientview.checkaccess does.
        /// </summary>
        public int getauthorisedviews(string str_userid)
        {
            string str_views = "";
            DataSet obj_dataset;
            usermodules obj_modules = new usermodules();
            obj_modules.db = obj_db;
            obj_modules.loggedinuser = obj_user;
            int int_retval = obj_modules.securitysql(str_userid, "portal_sys_viewrights", "view_id", obj_db.datadb, "user_group_id", "user_type", "", out str_views);
            obj_modules.Dispose();
            if (int_retval == 0)
            {
                int_retval = select("", " and portal_sys_views.view_id in (" + str_views + ")", out obj_dataset);
                fill(obj_dataset);
            }
            return int_retval;
        }

        /// <summary>
        /// The object rows (primaryid, objectid, objectname, displayname, createdby, createddate,
        /// mode, module_linked, objecttype) of the views whose ids are the first column of obj_ds;
        /// -1 and no query when it has no rows.
        /// </summary>
        public int getobjects(ref DataSet obj_ds, out DataSet obj_viewds)
        {
            obj_viewds = null;
            List<object> lst_values = new List<object>();
            string str_ids = applsql.idlist(obj_ds, lst_values);
            if (str_ids == "")
            {
                return -1;
            }
            return applsql.getdataset(obj_db, "select portal_sys_views.view_id \"primaryid\",portal_sys_views.view_id \"objectid\",portal_sys_views.view_name \"objectname\",portal_sys_views.display_name \"displayname\",portal_user.user_lastname \"createdby\",portal_sys_views.created_date \"createddate\",convert(int,portal_sys_views.view_mode) \"mode\",cast(0 as int) \"module_linked\",'2101' \"objecttype\" from " + obj_db.configdb + "portal_sys_views portal_sys_views " + obj_db.nolock +
                " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid=portal_sys_views.created_by and portal_sys_views.view_id in (" + str_ids + ") order by portal_sys_views.view_name", lst_values, out obj_viewds);
        }

        private int select(string str_search, string str_condition, out DataSet obj_dataset)
        {
            List<object> lst_values = new List<object>();
            view obj_view = new view();
            string str_sql = "select " + obj_view.selectedcolumns + " from " + obj_db.configdb + "portal_sys_views portal_sys_views " + obj_db.nolock + versionjoin("portal_sys_views.view_id", lst_values) +
                applsql.where(obj_db, "portal_sys_views", "view_name", str_moduleid, str_search, str_objectid, lst_values) + str_condition + " order by portal_sys_views.display_name";
            obj_view.Dispose();
            return applsql.getdataset(obj_db, str_sql, lst_values, out obj_dataset);
        }

        private void fill(DataSet obj_dataset)
        {
            foreach (DataRow obj_row in obj_dataset.Tables[0].Rows)
            {
                DataRow obj_item = obj_row;
                view obj_view = new view();
                obj_view.db = obj_db;
                obj_view.loggedinuser = obj_user;
                obj_view.datarow(ref obj_dataset, ref obj_item);
                List.Add(obj_view);
            }
            obj_dataset.Dispose();
        }
    }
}
