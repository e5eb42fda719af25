/*
 * Reads the parameter configuration tables through the karomidb object assigned to db. It returns
 * the pairs of filter and tag, the filter list, the parameter list, and the key map per extension
 * that parameterparser writes. Each query method builds its SQL text, hands it to GetDataSet, and
 * returns that call's code with the rows in its out DataSet. db must be set before any method is
 * called. loggedinuser is stored but never read by these methods.
 */
namespace Fendetec.Handlers
{
    #region using directives

    using System;
    using System.Data;
    using Fendetec.Security;
    using Fendetec.Application;
    using Fendetec.Util;

    #endregion

    public class assetparameters : IDisposable
    {
        #region Variable Declaration

            /// <summary>
            /// Set by the caller through db. Every query puts its configdb text before each table
            /// name and its nolock text after it.
            /// </summary>
            private Fendetec.Util.karomidb obj_db;
            private Fendetec.Security.user obj_user;
            /// <summary>
            /// Set only on the disposing path, so a second Dispose does nothing.
            /// </summary>
            private bool IsDisposed = false;

        #endregion

        #region Constructor

            public assetparameters()
            {
            }

        #endregion

        #region Properties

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

            public int getfilterparameters(out System.Data.DataSet obj_dataset)
            {
                // The out DataSet and the -1 code are set first. A failure anywhere in the try,
                // such as a null db, then leaves the caller with null and -1.
                obj_dataset = null;
                int int_retval = -1;
                string str_query = "";
                try
                {
                    // Each filter parameter row is joined to its parameter for tag_name and to its
                    // filter for filter_name. The inner joins drop rows that lack a match on
                    // either side. Sorting by filter and then tag keeps each filter's tags
                    // together.
                    str_query = " select tag_name,filter_name from " + obj_db.configdb + "kb_dig_filterparams " + obj_db.nolock+ "  " +
                                " inner join " + obj_db.configdb + "kb_dig_parameters "+obj_db.nolock+" on kb_dig_filterparams.param_uniqueid=kb_dig_parameters.unique_id " +
                                " inner join " + obj_db.configdb + "kb_dig_filters "+ obj_db.nolock+" on kb_dig_filterparams.filter_id=kb_dig_filters.filter_id " +
                                " order by filter_name,tag_name" ;
                    int_retval = obj_db.GetDataSet(str_query, out obj_dataset);

                }
                catch (Exception ex)
                {
                    // Errors go to errorlogger, not db.logerror, and are not rethrown, so the
                    // caller sees only the -1 code.
                    errorlogger.logerror(ex);
                }
                return int_retval;
            }

            public int getfilters(out System.Data.DataSet obj_dataset)
            {
                obj_dataset = null;
                int int_retval = -1;
                string str_query = "";
                try
                {
                    // Unsorted, unlike the two parameter queries in this class.
                    str_query = "select filter_id,filter_name,istag from " + obj_db.configdb + "kb_dig_filters  " + obj_db.nolock +"";
                    int_retval = obj_db.GetDataSet(str_query, out obj_dataset);

                }
                catch (Exception ex)
                {
                    errorlogger.logerror(ex);
                }
                return int_retval;
            }

            public int getparameters(out System.Data.DataSet obj_dataset)
            {
                obj_dataset = null;
                int int_retval = -1;
                string str_query = "";
                try
                {
                    // Each parameter comes with istag and datatype, sorted by tag_name.
                    str_query = " select unique_id,tag_name,istag,datatype from " + obj_db.configdb + "kb_dig_parameters " + obj_db.nolock + " order by tag_name";
                    int_retval = obj_db.GetDataSet(str_query, out obj_dataset);

                }
                catch (Exception ex)
                {
                    errorlogger.logerror(ex);
                }
                return int_retval;
            }

            /// <summary>
            /// Returns the parameters mapped to one file extension, with the key and order_id
            /// stored for each. For example, "doc" yields one row per kb_dig_param_wpkey entry
            /// whose extension is "doc".
            /// </summary>
            public int getextensionmap(string str_extension, out System.Data.DataSet obj_dataset)
            {
                obj_dataset = null;
                int int_retval = -1;
                string str_query = "";
                try
                {
                    // A null extension becomes empty text, and each single quote is doubled, so
                    // o'x is written as 'o''x'. The extension test sits in the join condition, so
                    // only parameters that have a mapping come back.
                    str_query = "select tag_name,datatype,param_key,order_id from " + obj_db.configdb + "kb_dig_parameters kb_dig_parameters " + obj_db.nolock +
                                " inner join " + obj_db.configdb + "kb_dig_param_wpkey kb_dig_param_wpkey " + obj_db.nolock + " on  kb_dig_param_wpkey.extension='" + (str_extension ?? "").Replace("'", "''") + "' and kb_dig_param_wpkey.param_uniqueid=kb_dig_parameters.unique_id";
                    int_retval = obj_db.GetDataSet(str_query, out obj_dataset);

                }
                catch (Exception ex)
                {
                    errorlogger.logerror(ex);
                }
                return int_retval;
            }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose(true) does the release, and SuppressFinalize keeps the runtime from finalizing
        /// this object afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path acts, and it drops the references to db and user without
        /// disposing them. Dispose(false) leaves the object untouched and IsDisposed false.
        /// </summary>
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

    }
}
