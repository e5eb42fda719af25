/*
 * Maintains kb_dig_param_wpkey, the table that maps an extension and a parameter to a key and an
 * order number; assetparameters.getextensionmap reads it. addparser inserts a key only when no row
 * has the same parameter, order and extension. truncate_parser removes every key for an extension
 * and parameter, and getparsers lists them. db must be set first; loggedinuser is stored but not
 * read here.
 */
namespace Fendetec.Handlers
{
    #region using directives

    using System;
    using System.Data;
    using Fendetec.Util;
    using Fendetec.Security;

    #endregion

    public class parameterparser : IDisposable
    {
        #region Variable Declaration
        
            private Fendetec.Util.karomidb obj_db;
            private Fendetec.Security.user obj_user;
            private bool IsDisposed = false;

        #endregion

        #region Constructor

            public parameterparser()
            {
            }

        #endregion

        #region Mandatory Properties
        
            public Fendetec.Util.karomidb db
            {
                get
                {
                    return obj_db;
                }
                set
                {
                    obj_db = value;
                }
            }

            public Fendetec.Security.user loggedinuser
            {
                get
                {
                    return obj_user;
                }
                set
                {
                    obj_user = value;
                }
            }

        #endregion

        #region Methods
        
            /// <summary>
            /// The column list getparsers selects.
            /// </summary>
            public string selectedcolumns
            {
                get
                {
                    return "extension,param_uniqueid,param_key,order_id";
                }
            }

            /// <summary>
            /// Calling this twice with extension doc, parameter P and order 1 inserts only once.
            /// The second call finds a count of 1 and returns GetSingleValue's code without
            /// inserting. The key is not part of the duplicate test, so a different key for the
            /// same triple is not stored.
            /// </summary>
            public int addparser(string str_paramid,string str_extension, string str_paramkey, int int_orderid)
            {
                string str_query = "";
                string str_result = "";
                int int_retval = -1;
                try
                {
                    str_query = "select count(*) from " + obj_db.configdb + "kb_dig_param_wpkey kb_dig_param_wpkey" + obj_db.nolock + " where param_uniqueid='" + (str_paramid ?? "").Replace("'", "''") + "' and order_id="+int_orderid +" and extension='" + str_extension.Replace("'", "''") + "'";
                    int_retval = obj_db.GetSingleValue(str_query, 0, out str_result);
                    // The insert runs only when the count is 0, and then the return value is
                    // Execute's code.
                    if (Convert.ToInt32(str_result) == 0)
                    {
                        // The key is written as an N'...' literal, so it is sent as Unicode text.
                        str_query = "insert into " + obj_db.configdb + "kb_dig_param_wpkey " + obj_db.rowlock +
                                     " (extension,param_uniqueid,param_key,order_id) values ('" + str_extension.Replace("'", "''") + "','" + str_paramid.Replace("'","''")+"',N'"+str_paramkey.Replace("'", "''")+"',"+int_orderid+")";
                        int_retval = obj_db.Execute(str_query);
                    }
                }
                catch (Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.Handlers.parameterparser.addparams", str_query);
                }
                return int_retval;
            }

            /// <summary>
            /// Deletes every order for the extension and parameter at once. Both arguments must be
            /// non-null because Replace is called on each.
            /// </summary>
            public int truncate_parser(string str_extension,string str_paramid)
            {
                int int_retval = -1;
                string str_query = "";
                try
                {
                    str_query = "delete from " + obj_db.configdb + "kb_dig_param_wpkey " + obj_db.rowlock +
                               " where extension='" + str_extension.Replace("'", "''") + "' and param_uniqueid='"+str_paramid.Replace("'","''")+"'";
                    int_retval = obj_db.Execute(str_query);
                }
                catch (Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.Handlers.parameterparser.truncate_param", str_query);
                }
                return int_retval;
            }

            public int getparsers(string str_extension, string str_paramid, out System.Data.DataSet obj_ds)
            {
                obj_ds = null; 
                int int_retval = -1;
            string str_query = "";
                try
                {
                    // Returns each key row for the extension and parameter pair, with no ORDER BY.
                    str_query = "select "+selectedcolumns +" from " + obj_db.configdb + "kb_dig_param_wpkey " + obj_db.rowlock +
                               " where extension='" + str_extension.Replace("'", "''") + "' and param_uniqueid='" + str_paramid.Replace("'", "''") + "'";
                    int_retval = obj_db.GetDataSet(str_query, out obj_ds);
                }
                catch (Exception ex)
                {
                    obj_db.logerror(ex, "Fendetec.Handlers.parameterparser.getparsers", str_query);
                }
                return int_retval;
            }
        #endregion

        #region IDisposable Members

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            protected virtual void Dispose(bool disposedStatus)
            {
                if (!IsDisposed)
                {
                    if (disposedStatus)
                    {
                        obj_db=null;
                        obj_user=null;
                        IsDisposed = true;
                    }
                }
            }

        #endregion

            /// <summary>
            /// Calls Dispose(false), which changes nothing because only the disposing path clears
            /// fields. Once Dispose has run, SuppressFinalize stops this finalizer.
            /// </summary>
            ~parameterparser()
            {
                Dispose(false);
            }
    }
}
