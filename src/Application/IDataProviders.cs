/*
 * Declares the internal contract for a data provider. Callers assign a karomidb and a user through
 * set-only properties, then call open with a connection string. They then run queries, procedure
 * lookups and commands, each returning an int with text in an out message, and finish with close
 * and Dispose. Query results come back as DataSet out parameters, and XmlDocument inputs feed both
 * the dataset methods and the two SQL-string builders.
 */
using System;
using Fendetec.Util;
using Fendetec.Security;
using System.Xml;
using System.Data;
using System.Collections;

namespace Fendetec.Application
{
    interface IDataProviders : IDisposable
    {
        /// <summary>
        /// Set-only, so through this interface callers can inject the database object but never
        /// read it back.
        /// </summary>
        karomidb db { set; }
        user user { set; }

        int open(string str_connstr,out string str_msg);
        int getcolumndetail(string str_sql, out string str_columnxml, out DataSet obj_dataset, out string str_msg);
        int getprocedureparameters(string str_procedurename, out string[] arr_parametername, out string[] arr_datatype, out string[] arr_size, out string str_msg);
        int getproceduredataset(XmlDocument obj_xmldoc, ArrayList arr_inputvariables, string str_wheresql, string str_ordersql, out string str_procedurequery, out string str_count, out DataSet obj_dataset, out string str_msg);
        int getsqldataset(bool bool_paged, bool bool_showall, XmlDocument obj_xmldoc, int int_start, int int_pagesize, string str_wheresql, string str_extraorder, out DataSet obj_dataset, out string str_msg, out string str_actualsql, out string str_formatsql, out string str_count);
        int gettable(out DataSet obj_dataset, out string str_msg);
        int getexternalcolumnname(string str_execprocedure, out DataSet obj_dataset, out string str_msg);
        int Execute(string str_sql,out string str_msg);

        string getfieldsql(XmlDocument obj_xmldoc);
        string getcolumnsql(XmlDocument obj_xmldoc);

        int close();
        /// <summary>
        /// Redeclaring Dispose with new gives the interface its own Dispose member, and one public
        /// Dispose on the implementing class satisfies both it and IDisposable.Dispose.
        /// </summary>
        new void Dispose();
    }
}
