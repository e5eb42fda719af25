// Stand-in for the SAP connector the library's sapprovider calls. No SAP system can be reached from
// this installation, so open and every data call throw; sapprovider then returns its error code -1
// with the message. Only the members sapprovider calls are here.
using System;
using System.Data;

namespace FendetecSAPProvider
{
    public class SAPConnectionProvider
    {
        /// <summary>
        /// The connection string is left out of the message: it may hold a password.
        /// </summary>
        private static Exception unreachable()
        {
            return new InvalidOperationException("No SAP server is reachable from this installation.");
        }

        public void open(string str_connstr, ref string str_msg)
        {
            throw unreachable();
        }

        public void getrecordcount(string str_sql, string str_xml, ref string str_return, ref string str_msg) { throw unreachable(); }
        public void getdataset(string str_sql, string str_xml, ref DataSet obj_dataset, ref string str_msg) { throw unreachable(); }
        public void getcolumndetail(string str_sql, ref DataSet obj_dataset, ref string str_msg) { throw unreachable(); }
        public void getpagingdataset(string str_sql, string str_xml, int int_start, int int_endrecord, ref DataSet obj_dataset, ref string str_msg) { throw unreachable(); }
        public void getprocedureparameters(string str_procedurename, ref string[] arr_parametername, ref string[] arr_datatype, ref string[] arr_size, ref string str_msg) { throw unreachable(); }
        public void gettable(ref DataSet obj_dataset, ref string str_msg) { throw unreachable(); }
        public void gettablelist(string str_tablename, string str_tableclass, ref DataSet obj_dataset, ref string str_msg) { throw unreachable(); }
        public void getexternalcolumnname(string str_procedurename, ref DataSet obj_dataset, ref string str_msg) { throw unreachable(); }
        public void Execute(string str_sql, ref string str_msg) { throw unreachable(); }

        /// <summary>
        /// Nothing was opened, so there is nothing to close.
        /// </summary>
        public void close()
        {
        }
    }
}
