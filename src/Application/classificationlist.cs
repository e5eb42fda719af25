/*
 * Reads the portal_classification rows whose ids are in the first column of a DataSet, and returns
 * them in the order of that DataSet's rows. getitems builds the in list and its values with
 * applsql.idlist, then adds an order by case that maps each id to its row index. It runs the query
 * through applsql.getdataset, so db must be set before getitems is called. loggedinuser is stored
 * but getitems never reads it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Application
{
    /// <summary>
    /// Reads portal_classification rows for a list of classification ids.
    /// </summary>
    public class classificationlist : IDisposable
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
        /// The classifications whose ids are the first column of obj_ds, in the order of its rows;
        /// -1 and no query when it has no rows.
        /// </summary>
        public int getitems(ref DataSet obj_ds, out DataSet obj_objectds)
        {
            obj_objectds = null;
            List<object> lst_values = new List<object>();
            string str_ids = applsql.idlist(obj_ds, lst_values);
            if (str_ids == "")
            {
                return -1;
            }
            string str_order = "";
            // int_count is read before the loop because the loop appends to lst_values; testing
            // Count in the loop condition would never end.
            int int_count = lst_values.Count;
            for (int i = 0; i < int_count; i++)
            {
                // Each id gets a second marker here, after the markers of the in list, so its
                // value is appended again in the same order. For ids a and b, the values become a,
                // b, a, b and the clause becomes " when ? then 0 when ? then 1".
                str_order = str_order + " when ? then " + i;
                lst_values.Add(lst_values[i]);
            }
            classification obj_classification = new classification();
            string str_sql = "select " + obj_classification.selectedcolumns + " from " + obj_db.configdb + "portal_classification portal_classification " + obj_db.nolock +
                " where portal_classification.classification_id in (" + str_ids + ") order by case portal_classification.classification_id" + str_order + " end";
            obj_classification.Dispose();
            return applsql.getdataset(obj_db, str_sql, lst_values, out obj_objectds);
        }

        public void Dispose()
        {
            obj_db = null;
            obj_user = null;
        }
    }
}
