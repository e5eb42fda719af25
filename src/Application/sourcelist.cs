using System;
using System.Collections.Generic;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Application
{
    /// <summary>
    /// The source triggers of rules, read as a DataSet in source.selectedcolumns order, the
    /// counterpart of destinationlist.
    /// </summary>
    public class sourcelist : IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        private string str_objecttype = "";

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
        /// Held like destinationlist.objecttype, which its query does not read either: rule.getsource
        /// passes a module id here.
        /// </summary>
        public string objecttype
        {
            set { str_objecttype = value; }
        }

        /// <summary>
        /// An empty rule id or search drops that filter; the search matches trigger names.
        /// </summary>
        public int getitems(string str_ruleid, string str_search, out DataSet obj_dataset)
        {
            List<object> lst_values = new List<object>();
            source obj_source = new source();
            string str_sql = "select " + obj_source.selectedcolumns + " from " + obj_db.configdb + "portal_msg_rule_master portal_msg_rule_master " + obj_db.nolock +
                " inner join " + obj_db.configdb + "portal_msg_rule_rules portal_msg_rule_rules " + obj_db.nolock + " on portal_msg_rule_rules.event_type_id=portal_msg_rule_master.event_type_id where 1=1";
            obj_source.Dispose();
            if (!string.IsNullOrEmpty(str_ruleid))
            {
                str_sql = str_sql + " and portal_msg_rule_master.event_type_id=?";
                lst_values.Add(str_ruleid);
            }
            if (!string.IsNullOrEmpty(str_search))
            {
                str_sql = str_sql + " and portal_msg_rule_rules.trigger_name like ?";
                lst_values.Add("%" + str_search + "%");
            }
            return applsql.getdataset(obj_db, str_sql + " order by portal_msg_rule_rules.trigger_name", lst_values, out obj_dataset);
        }

        public void Dispose()
        {
            obj_db = null;
            obj_user = null;
        }
    }
}
