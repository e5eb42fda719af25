using System;
using System.Collections.Generic;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Application
{
    /// <summary>
    /// Look-ups karomisql needs while it builds a view's SQL.
    /// </summary>
    public class viewutil : IDisposable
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
        /// The column that identifies a row of the object type's include (portal_sys_include
        /// unique_inclcolumn); for forms it holds the {fmastertable} placeholder. "" when the
        /// include has none.
        /// </summary>
        public int getkeyelement(string str_objecttype, int int_includeid, out string str_keyelement)
        {
            DataSet obj_dataset;
            List<object> lst_values = new List<object>();
            lst_values.Add(str_objecttype);
            lst_values.Add(int_includeid);
            str_keyelement = "";
            int int_retval = applsql.getdataset(obj_db, "select unique_inclcolumn from " + obj_db.defaultdb + "portal_sys_include " + obj_db.nolock + " where object_type=? and include_id=?", lst_values, out obj_dataset);
            if (obj_dataset.Tables[0].Rows.Count > 0)
            {
                str_keyelement = obj_dataset.Tables[0].Rows[0][0].ToString();
            }
            obj_dataset.Dispose();
            return int_retval;
        }

        public void Dispose()
        {
            obj_db = null;
            obj_user = null;
        }
    }
}
