using System;
using System.Collections.Generic;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Application.Screen
{
    /// <summary>
    /// One screen (object type 2109, a row of appl_screen_master with its creator from
    /// portal_user) held in a one-row DataSet, filled by load or by screenlist through datarow.
    /// </summary>
    public class screen : IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        private DataSet obj_dataset;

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

        /// <summary>
        /// In this order: screen_id, display_name, created_by, the creator's last name.
        /// </summary>
        public string selectedcolumns
        {
            get { return "appl_screen_master.screen_id,appl_screen_master.display_name,appl_screen_master.created_by,portal_user.user_lastname"; }
        }

        internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
        {
            obj_dataset = obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
        }

        public int load(string str_screenid)
        {
            List<object> lst_values = new List<object>();
            lst_values.Add(str_screenid);
            return applsql.getdataset(obj_db, "select " + selectedcolumns + " from " + obj_db.configdb + "appl_screen_master appl_screen_master " + obj_db.nolock +
                " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid=appl_screen_master.created_by where appl_screen_master.screen_id=?", lst_values, out obj_dataset);
        }

        /// <summary>
        /// The loaded screen's parameters as name and xpath pairs (appl_screen_parameters), which
        /// screenmenu writes as attributes of a menu item.
        /// </summary>
        public int getparametermap(out DataSet obj_mapds)
        {
            List<object> lst_values = new List<object>();
            lst_values.Add(obj_dataset == null || obj_dataset.Tables[0].Rows.Count == 0 ? "" : obj_dataset.Tables[0].Rows[0][0].ToString());
            return applsql.getdataset(obj_db, "select parameter_name,xpath from " + obj_db.configdb + "appl_screen_parameters appl_screen_parameters " + obj_db.nolock + " where screen_id=? order by parameter_name", lst_values, out obj_mapds);
        }

        /// <summary>
        /// Object rows (primaryid, objectid, objectname, displayname, createdby, createddate, mode,
        /// module_linked, objecttype, moduleid) as view.getallobjects gives them; a screen keeps no
        /// creation date, so createddate is null.
        /// </summary>
        public int getallobjects(out DataSet obj_screends)
        {
            return objects("", out obj_screends);
        }

        public int getobject(string str_objectid, out DataSet obj_screends)
        {
            return objects(str_objectid, out obj_screends);
        }

        private int objects(string str_objectid, out DataSet obj_screends)
        {
            List<object> lst_values = new List<object>();
            string str_sql = "select screen_id \"primaryid\",screen_id \"objectid\",display_name \"objectname\",display_name \"displayname\",created_by \"createdby\",cast(null as datetime) \"createddate\",0 \"mode\",0 \"module_linked\",cast('2109' as varchar(20)) \"objecttype\",cast('21' as varchar(20)) \"moduleid\" from " + obj_db.configdb + "appl_screen_master appl_screen_master " + obj_db.nolock;
            if (str_objectid != "")
            {
                str_sql = str_sql + " where screen_id=?";
                lst_values.Add(str_objectid);
            }
            return applsql.getdataset(obj_db, str_sql, lst_values, out obj_screends);
        }

        public void Dispose()
        {
            if (obj_dataset != null)
            {
                obj_dataset.Dispose();
            }
            obj_dataset = null;
            obj_db = null;
            obj_user = null;
        }
    }
}
