using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Fendetec.Application
{
    /// <summary>
    /// Turns the rows of a LINQ grouping into a DataTable, as the bubble and scatter series read
    /// it.
    /// </summary>
    public static class datatableextension
    {
        /// <summary>
        /// The table is named str_tablename. Each property of the row type but the last (the group
        /// keys) becomes a column GroupCol1, GroupCol2, ... in declaration order, and the last (the
        /// aggregate) becomes AggCol. A column of a property typed object takes the type of its
        /// first non-null value, so filters and sorts on it compare values, not text.
        /// </summary>
        public static DataTable ToDataTable<T>(this IEnumerable<T> obj_rows, string str_tablename)
        {
            List<T> lst_rows = obj_rows.ToList();
            PropertyInfo[] arr_properties = typeof(T).GetProperties();
            DataTable obj_dt = new DataTable(str_tablename);
            for (int i = 0; i < arr_properties.Length; i++)
            {
                PropertyInfo obj_property = arr_properties[i];
                Type obj_type = obj_property.PropertyType;
                if (obj_type == typeof(object))
                {
                    object obj_first = lst_rows.Select(row => obj_property.GetValue(row, null)).FirstOrDefault(value => value != null);
                    obj_type = obj_first == null ? typeof(string) : obj_first.GetType();
                }
                obj_dt.Columns.Add(i == arr_properties.Length - 1 ? "AggCol" : "GroupCol" + (i + 1), obj_type);
            }
            foreach (T row in lst_rows)
            {
                obj_dt.Rows.Add(arr_properties.Select(property => property.GetValue(row, null) ?? DBNull.Value).ToArray());
            }
            return obj_dt;
        }
    }
}
