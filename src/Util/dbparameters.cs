using System.Data;
using System.Data.OleDb;

namespace Fendetec.Util
{
    /// <summary>
    /// Runs SQL whose values travel as OleDb ? parameters, bound by position in the order given,
    /// on the karomidb connection (reopened when closed) and inside its open transaction. A failure
    /// throws, as karomidb.Execute and GetDataSet do.
    /// </summary>
    internal static class dbparameters
    {
        internal static OleDbCommand command(karomidb obj_db, string str_sql, params object[] obj_values)
        {
            if (obj_db.connection.State == ConnectionState.Closed)
            {
                obj_db.connection.Open();
            }
            OleDbCommand obj_command = obj_db.connection.CreateCommand();
            obj_db.assigntransaction(ref obj_command);
            obj_command.CommandText = str_sql;
            for (int int_i = 0; int_i < obj_values.Length; int_i++)
            {
                obj_command.Parameters.AddWithValue("p" + int_i, obj_values[int_i] ?? "");
            }
            return obj_command;
        }

        internal static int execute(karomidb obj_db, string str_sql, params object[] obj_values)
        {
            using (OleDbCommand obj_command = command(obj_db, str_sql, obj_values))
            {
                obj_command.ExecuteNonQuery();
            }
            return 0;
        }

        internal static int getdataset(karomidb obj_db, string str_sql, out DataSet obj_dataset, params object[] obj_values)
        {
            obj_dataset = new DataSet();
            using (OleDbCommand obj_command = command(obj_db, str_sql, obj_values))
            using (OleDbDataAdapter obj_adapter = new OleDbDataAdapter(obj_command))
            {
                obj_adapter.Fill(obj_dataset);
            }
            return 0;
        }
    }
}
