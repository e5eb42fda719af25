/*
 * Reads, inserts and deletes rows of appl_search_displayfacet, each pairing an object id and type
 * with a facet field. The methods build SQL text and run it through the karomidb assigned to db.
 * Each method doubles apostrophes in string values, prefixes the table with db.configdb and
 * inserts the text of db.nolock or db.rowlock. When the call throws, the method logs the exception
 * and SQL through db.logerror and returns -1, so db must be set before any call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec
{
    public class facets: IDisposable
    {
        private karomidb obj_db;
        private user obj_loggedinuser;
        private DataSet obj_dataset;
        private bool IsDisposed;
        public facets()
        {
        }
        public karomidb db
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
        public user loggedinuser
        {
            get
            {
                return obj_loggedinuser;
            }
            set
            {
                obj_loggedinuser = value;
            }
        }

        /// <summary>
        /// The leading and trailing spaces let the text sit between 'select' and 'from' without
        /// extra separators.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                return " object_id,object_type,facet_field ";
            }
        }
        /// <summary>
        /// Fills the private obj_dataset with every facet row of one object id, whatever its type.
        /// The result is GetDataSet's return value, or -1 if it threw. A value such as ab'c is sent
        /// as 'ab''c'.
        /// </summary>
        public int load(string str_objectid)
        {
            int i_return = -1;
            string s_sql = "";
            try
            {
                s_sql = "select " + selectedcolumns + " from " + obj_db.configdb + "appl_search_displayfacet appl_search_displayfacet " + obj_db.nolock + "where appl_search_displayfacet.object_id='" + str_objectid.Replace("'", "''") + "'";
                i_return = obj_db.GetDataSet(s_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "facets.load", s_sql);
            }
            return i_return;
        }

        /// <summary>
        /// The out parameter hides the field of the same name, so this fills only the caller's
        /// DataSet and leaves load's result untouched. It starts as null.
        /// </summary>
        public int loadfacets(string str_objectid, string str_objecttype, out DataSet obj_dataset)
        {
            int i_return = -1;
            obj_dataset = null;
            string s_sql = "";
            try
            {
                s_sql = "select " + selectedcolumns + " from " + obj_db.configdb + "appl_search_displayfacet appl_search_displayfacet " + obj_db.nolock + "where appl_search_displayfacet.object_id='" + str_objectid.Replace("'", "''") + "' and appl_search_displayfacet.object_type='" + str_objecttype.Replace("'", "''") + "'";
                i_return = obj_db.GetDataSet(s_sql, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "facets.loadfacets", s_sql);
            }
            return i_return;
        }

        /// <summary>
        /// Inserts one row without checking for an existing row. The return value comes from
        /// db.Execute.
        /// </summary>
        public int addfacets(string str_objectid, string str_objecttype, string str_facetfield)
        {
            int i_return = -1;
            string s_sql = "";
            try
            {
                s_sql = "Insert into " + obj_db.configdb + "appl_search_displayfacet" + obj_db.rowlock + "(object_id,object_type,facet_field) values " + "('" + str_objectid.Replace("'", "''") + "'," + "'" + str_objecttype.Replace("'", "''") + "'," + "'" + str_facetfield.Replace("'", "''") + "')";
                i_return = obj_db.Execute(s_sql);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "addfacets", s_sql);
            }
            return i_return;
        }

        /// <summary>
        /// Removes every row for the id and type pair, whatever its facet field.
        /// </summary>
        public int delete(string str_objectid, string str_objecttype)
        {
            int i_return = -1;
            string s_sql = "";
            try
            {
                s_sql = "delete from " + obj_db.configdb + "appl_search_displayfacet " + obj_db.rowlock + "where appl_search_displayfacet.object_id='" + str_objectid.Replace("'", "''") + "'" + " and object_type='" + str_objecttype.Replace("'", "''") + "'";
                i_return = obj_db.Execute(s_sql);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "facets.delete", s_sql);
            }
            return i_return;
        }
        /// <summary>
        /// Disposes the DataSet filled by load and drops the db and user references, so db must be
        /// assigned again before further calls. The finalizer passes false and changes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {

                if (disposedStatus)
                {
                    if (obj_dataset != null)
                    {
                        obj_dataset.Dispose();
                    }
                    obj_dataset = null;
                    obj_loggedinuser = null;
                    obj_db = null;
                    IsDisposed = true;
                }

            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~facets()
        {
            Dispose(false);
        }
    }
}
