/*
 * Holds one portal_msg_rule_rules row, which load reads by trigger id into a private DataSet
 * through applsql.getdataset; db must be set before load is called. selectedcolumns gives the
 * column list in a fixed order. versionid and loggedinuser are stored, but no member here reads
 * them. Dispose frees the DataSet and drops the references.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Application
{
    /// <summary>
    /// One source trigger of a rule (a portal_msg_rule_rules row, added by rule.addsourceobj), the
    /// counterpart of destination for portal_msg_rule_dest.
    /// </summary>
    public class source : IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        private DataSet obj_dataset;
        private string str_versionid;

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

        /// <summary>
        /// In this order: trigger_id, trigger_name, xpath, action_id, event_type_id.
        /// </summary>
        public string selectedcolumns
        {
            get { return "portal_msg_rule_rules.trigger_id,portal_msg_rule_rules.trigger_name,portal_msg_rule_rules.xpath,portal_msg_rule_rules.action_id,portal_msg_rule_rules.event_type_id"; }
        }

        public int load(string str_triggerid)
        {
            List<object> lst_values = new List<object>();
            lst_values.Add(str_triggerid);
            // The trigger id is bound to the only marker. load returns the code from
            // applsql.getdataset whether or not a row matches, so it does not show whether the
            // trigger exists.
            return applsql.getdataset(obj_db, "select " + selectedcolumns + " from " + obj_db.configdb + "portal_msg_rule_rules portal_msg_rule_rules " + obj_db.nolock + " where portal_msg_rule_rules.trigger_id=?", lst_values, out obj_dataset);
        }

        public void Dispose()
        {
            // obj_dataset stays null until load runs. Setting it back to null afterwards lets
            // Dispose be called again without disposing the same DataSet twice.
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
