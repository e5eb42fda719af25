using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Messaging;

namespace Fendetec.Application
{
    /// <summary>
    /// The email templates (portal_msg_email_template) the tenant may see, as Messaging
    /// emailtemplate items read through emailtemplate.selectedcolumns.
    /// </summary>
    public class emaillisttemplate : CollectionBase, IDisposable
    {
        private karomidb obj_db;
        private user obj_user;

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
        /// Adds the templates whose name contains str_search; returns 0 on success.
        /// </summary>
        public int getitems(string str_search)
        {
            DataSet obj_dataset;
            List<object> lst_values = new List<object>();
            emailtemplate obj_template = new emailtemplate();
            string str_sql = "select " + obj_template.selectedcolumns + " from " + obj_db.configdb + "portal_msg_email_template portal_msg_email_template " + obj_db.nolock +
                applsql.where(obj_db, "portal_msg_email_template", "template_name", "", str_search, "", lst_values) + " order by portal_msg_email_template.template_name";
            obj_template.Dispose();
            int int_retval = applsql.getdataset(obj_db, str_sql, lst_values, out obj_dataset);
            foreach (DataRow obj_row in obj_dataset.Tables[0].Rows)
            {
                DataRow obj_item = obj_row;
                obj_template = new emailtemplate();
                obj_template.db = obj_db;
                obj_template.loggedinuser = obj_user;
                obj_template.datarow(ref obj_dataset, ref obj_item);
                List.Add(obj_template);
            }
            obj_dataset.Dispose();
            return int_retval;
        }

        /// <summary>
        /// Empties the list and drops db and user; the templates themselves are not disposed.
        /// </summary>
        public void Dispose()
        {
            List.Clear();
            obj_db = null;
            obj_user = null;
        }
    }
}
