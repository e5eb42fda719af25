using System;
using System.Collections.Generic;
using System.Data;

namespace Fendetec.Application
{
    /// <summary>
    /// The validation rules (portal_msg_rule_master) of an application version, or every rule for
    /// getallitems, read through rule.selectedcolumns with the creator joined from portal_user as
    /// rule.load does. The module filter is on the rule's source object type.
    /// </summary>
    public class rulelist : versionobjectlist
    {
        /// <summary>
        /// Adds every rule, of any version, to the list; resolve.check runs them all.
        /// </summary>
        public int getallitems()
        {
            DataSet obj_dataset;
            int int_retval = select("", false, out obj_dataset);
            fill(obj_dataset);
            return int_retval;
        }

        /// <summary>
        /// Adds the rules whose name contains str_search; returns 0 on success.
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

        private int select(string str_search, bool bool_version, out DataSet obj_dataset)
        {
            List<object> lst_values = new List<object>();
            rule obj_rule = new rule();
            string str_sql = "select " + obj_rule.selectedcolumns + " from " + obj_db.configdb + "portal_msg_rule_master portal_msg_rule_master " + obj_db.nolock +
                " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid=portal_msg_rule_master.created_by" +
                (bool_version ? versionjoin("portal_msg_rule_master.event_type_id", lst_values) : "") + " where 1=1";
            obj_rule.Dispose();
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
    }
}
