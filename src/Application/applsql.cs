using System;
using System.Collections.Generic;
using System.Data;
using Fendetec.Util;

namespace Fendetec.Application
{
    /// <summary>
    /// The query pieces the Application lists share: a select whose values go as OleDb parameters
    /// (OLE DB binds the ? markers by position, so values are added in the order of the markers),
    /// the id list of a DataSet and the filters on module, name, object and tenant.
    /// </summary>
    internal static class applsql
    {
        /// <summary>
        /// Runs str_sql through dbparameters with the values of lst_values. Returns 0, or logs and
        /// rethrows like karomidb.GetDataSet.
        /// </summary>
        internal static int getdataset(karomidb obj_db, string str_sql, List<object> lst_values, out DataSet obj_dataset)
        {
            try
            {
                return dbparameters.getdataset(obj_db, str_sql, out obj_dataset, lst_values.ToArray());
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.applsql.getdataset", str_sql);
                throw;
            }
        }

        /// <summary>
        /// Runs an insert, update or delete the same way and returns 0.
        /// </summary>
        internal static int execute(karomidb obj_db, string str_sql, List<object> lst_values)
        {
            try
            {
                return dbparameters.execute(obj_db, str_sql, lst_values.ToArray());
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Application.applsql.execute", str_sql);
                throw;
            }
        }

        /// <summary>
        /// "?,?,?" for the first column of each row, whose values are added to lst_values; "" for
        /// no rows, so callers run no query then.
        /// </summary>
        internal static string idlist(DataSet obj_ds, List<object> lst_values)
        {
            string str_markers = "";
            foreach (DataRow obj_row in obj_ds.Tables[0].Rows)
            {
                str_markers = str_markers + (str_markers == "" ? "?" : ",?");
                lst_values.Add(obj_row[0].ToString());
            }
            return str_markers;
        }

        /// <summary>
        /// The where clause of a list: the tenant filter on str_table (tenant type 5 sees its own
        /// access type 1 rows and type 2; others also type 3, as in dashboardlist), then each
        /// non-empty filter: the module's object types, the name containing str_search, the item.
        /// </summary>
        internal static string where(karomidb obj_db, string str_table, string str_namecolumn, string str_moduleid, string str_search, string str_objectid, List<object> lst_values)
        {
            string str_where = " where ((" + str_table + ".tenant_id=? and " + str_table + ".access_type=1) or " + str_table + ".access_type in (2" + (obj_db.tenanttype == (int)karomienum.tenanttype.admintenant ? "" : ",3") + "))";
            lst_values.Add(obj_db.tenantid);
            if (!string.IsNullOrEmpty(str_moduleid))
            {
                str_where = str_where + " and " + str_table + ".object_type in (select object_type from " + obj_db.defaultdb + "portal_objectmaster " + obj_db.nolock + " where module_id=?)";
                lst_values.Add(str_moduleid);
            }
            if (!string.IsNullOrEmpty(str_search))
            {
                str_where = str_where + " and " + str_table + "." + str_namecolumn + " like ?";
                lst_values.Add("%" + str_search + "%");
            }
            if (!string.IsNullOrEmpty(str_objectid))
            {
                str_where = str_where + " and " + str_table + ".item_id=?";
                lst_values.Add(str_objectid);
            }
            return str_where;
        }
    }
}
