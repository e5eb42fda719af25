// Stand-in for the Oracle connector the library's oraclenetprovider calls. No Oracle server can be
// reached from this installation, so open and every data call throw; oraclenetprovider then
// returns its error code with the message. Only the members oraclenetprovider calls are here.
using System;
using System.Data;

namespace FendetecOracleProvider
{
    public class OracleProvider
    {
        /// <summary>
        /// The connection string is left out of the message: it may hold a password.
        /// </summary>
        private static Exception unreachable()
        {
            return new InvalidOperationException("No Oracle server is reachable from this installation.");
        }

        public void open(string str_connstr)
        {
            throw unreachable();
        }

        public void getcolumndetail(string str_sql, ref DataSet obj_dataset) { throw unreachable(); }
        public void getprocedureparameters(string str_procedurename, ref string[] arr_parametername, ref string[] arr_datatype, ref string[] arr_size) { throw unreachable(); }
        public void gettable(ref DataSet obj_dataset) { throw unreachable(); }
        public void getexternalcolumnname(string str_procedurename, ref DataSet obj_dataset) { throw unreachable(); }
        public void Execute(string str_sql) { throw unreachable(); }

        /// <summary>
        /// Nothing was opened, so there is nothing to close.
        /// </summary>
        public void close()
        {
        }
    }
}
