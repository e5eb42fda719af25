using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Application
{
    /// <summary>
    /// The validation rules (portal_msg_rule_master) of an application version, or every rule for
    /// getallitems. Each filled rule gets this list's db and loggedinuser, and rule.selectedcolumns
    /// reads its row, with the creator joined from portal_user as rule.load does.
    /// </summary>
    public class rulelist : CollectionBase, IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        private string str_versionid = "";
        private string str_moduleid = "";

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

        public ICollection items
        {
            get { return List; }
        }

        /// <summary>
        /// Adds every rule, of every version, to the list; resolve.check runs them all.
        /// </summary>
        public int getallitems()
        {
            DataSet obj_dataset;
            int int_retval = select("", false, out obj_dataset);
            fill(obj_dataset);
            return int_retval;
        }

        /// <summary>
        /// Adds the version's rules whose name contains str_search; returns 0 on success.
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
            return select(str_search, true, out obj_dataset);
        }

        /// <summary>
        /// The module filter is on the rule's source object type.
        /// </summary>
        private int select(string str_search, bool bool_version, out DataSet obj_dataset)
        {
            List<object> lst_values = new List<object>();
            rule obj_rule = new rule();
            string str_sql = "select " + obj_rule.selectedcolumns + " from " + obj_db.configdb + "portal_msg_rule_master portal_msg_rule_master " + obj_db.nolock +
                " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid=portal_msg_rule_master.created_by";
            obj_rule.Dispose();
            if (bool_version)
            {
                str_sql = str_sql + " inner join " + obj_db.configdb + "appl_link_data appl_link_data " + obj_db.nolock + " on appl_link_data.version_id=? and appl_link_data.link_data=portal_msg_rule_master.event_type_id";
                lst_values.Add(str_versionid);
            }
            str_sql = str_sql + " where 1=1";
            if (!string.IsNullOrEmpty(str_moduleid))
            {
                str_sql = str_sql + " and portal_msg_rule_master.source_objecttype in (select object_type from " + obj_db.defaultdb + "portal_objectmaster " + obj_db.nolock + " where module_id=?)";
                lst_values.Add(str_moduleid);
            }
            if (!string.IsNullOrEmpty(str_search))
            {
                str_sql = str_sql + " and portal_msg_rule_master.event_name like ?";
                lst_values.Add("%" + str_search + "%");
            }
            return applsql.getdataset(obj_db, str_sql + " order by portal_msg_rule_master.event_name", lst_values, out obj_dataset);
        }

        private void fill(DataSet obj_dataset)
        {
            foreach (DataRow obj_row in obj_dataset.Tables[0].Rows)
            {
                DataRow obj_item = obj_row;
                rule obj_rule = new rule();
                obj_rule.db = obj_db;
                obj_rule.loggedinuser = obj_user;
                obj_rule.datarow(ref obj_dataset, ref obj_item);
                List.Add(obj_rule);
            }
            obj_dataset.Dispose();
        }

        /// <summary>
        /// Drops db and user only: resolve.getrules keeps the items after disposing the list.
        /// </summary>
        public void Dispose()
        {
            obj_db = null;
            obj_user = null;
        }
    }
}
