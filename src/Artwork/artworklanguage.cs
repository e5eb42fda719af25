/*
 * Reads rows of the artwork_languages table through the object held in the db property, and turns
 * them into languageinfo objects. Each query method builds a select over the same six columns,
 * doubling single quotes in each filter value through sqlvalue, and runs it with GetDataSet. It
 * then copies the first table's rows into languageinfo objects with ToString. The key lookups
 * return the first matching row or an empty languageinfo, and the list methods return one object
 * per row. Dispose clears the db reference on its first explicit call only.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

namespace Fendetec.Artwork
{
    public class artworklanguage
    {
        /// <summary>
        /// Every query reads its table prefix and suffix from this object and runs through it; it
        /// stays null until the db property is set.
        /// </summary>
        Fendetec.Util.karomidb obj_db;
        /// <summary>
        /// Set only by Dispose(true), so a second explicit Dispose does nothing.
        /// </summary>
        bool IsDisposed = false;

       


        public artworklanguage()
        { 
        }
        /// <summary>
        /// Assign this before calling any query method, since each one dereferences it while
        /// building its query. If it is null, the resulting exception is caught inside the method
        /// and an empty result is returned.
        /// </summary>
        public Fendetec.Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        /// <summary>
        /// 跳脫查詢字串中的單引號
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string sqlvalue(string value)
        {
            // A null value becomes an empty string in the filter. For example, O'Neil becomes
            // O''Neil, which the SQL string literal reads back as O'Neil.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 取得語系值
        /// </summary>
        /// <param name="languageid"></param>
        /// <param name="keyname"></param>
        /// <returns></returns>
        public languageinfo getvaluebykeyname(string languageid, string keyname)
        {
            StringBuilder obj_query = new StringBuilder();
            DataSet obj_ds = null;

            // Created before the try block so that the caller gets an object, never null, even
            // when no row matches or the query fails.
            languageinfo obj_value = new languageinfo();
            try
            {
                //組合查詢字串
                obj_query.Append("select language_id,keyname,keyvalue,objecttype,objectname,isdisplay");
                // datadb is joined directly to the table name with no separator, so any separator
                // it needs must be part of its value.
                obj_query.Append(" from " + obj_db.datadb + "artwork_languages " + obj_db.nolock);

                obj_query.Append(" where language_id='" + sqlvalue(languageid) + "'");
                obj_query.Append(" and keyname='" + sqlvalue(keyname) + "'");


                // The data set comes back through the out parameter; only null is checked, and
                // Tables[0] is then assumed to exist.
                obj_db.GetDataSet(obj_query.ToString(), out obj_ds);
                if (obj_ds != null)
                {
                    // With several matching rows, only the first is used, and since the query has
                    // no order by, which row that is depends on the database.
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        obj_value.Languageid = obj_ds.Tables[0].Rows[0]["language_id"].ToString();
                        obj_value.KeyName = obj_ds.Tables[0].Rows[0]["keyname"].ToString();
                        obj_value.KeyValue = obj_ds.Tables[0].Rows[0]["keyvalue"].ToString();
                        obj_value.ObjectType = obj_ds.Tables[0].Rows[0]["objecttype"].ToString();
                        obj_value.ObjectName = obj_ds.Tables[0].Rows[0]["objectname"].ToString();
                        obj_value.IsDisplay = obj_ds.Tables[0].Rows[0]["isdisplay"].ToString();
                    }
                    // The row values have already been copied as strings, so the returned object
                    // does not depend on the data set once it is released.
                    obj_ds.Clear();
                    obj_ds.Dispose();
                }
                obj_ds = null;
                return obj_value;
            }
            catch (Exception ex)
            {
               // The error is logged and not rethrown, so the caller gets whatever fields were set
               // before the failure.
               Fendetec.Util.errorlogger.logerror(ex);
            }
            return obj_value;
        }


        /// <summary>
        /// 取得語系值
        /// </summary>
        /// <param name="languageid"></param>
        /// <param name="keyname"></param>
        /// <returns></returns>
        public languageinfo getvaluebyobjectname(string languageid, string keyname,string objectname)
        {
            // Works like getvaluebykeyname with an extra objectname filter, so a key shared by
            // several objects resolves to the row of one object. Here any exception is discarded
            // without logging, and the empty or partly filled object is returned.
            StringBuilder obj_query = new StringBuilder();
            DataSet obj_ds = null;

            languageinfo obj_value = new languageinfo();
            try
            {
                //組合查詢字串
                obj_query.Append("select language_id,keyname,keyvalue,objecttype,objectname,isdisplay");
                obj_query.Append(" from " + obj_db.datadb + "artwork_languages " + obj_db.nolock);

                obj_query.Append(" where language_id='" + sqlvalue(languageid) + "'");
                obj_query.Append(" and keyname='" + sqlvalue(keyname) + "'");
                obj_query.Append(" and objectname='" + sqlvalue(objectname) + "'");


                obj_db.GetDataSet(obj_query.ToString(), out obj_ds);
                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        obj_value.Languageid = obj_ds.Tables[0].Rows[0]["language_id"].ToString();
                        obj_value.KeyName = obj_ds.Tables[0].Rows[0]["keyname"].ToString();
                        obj_value.KeyValue = obj_ds.Tables[0].Rows[0]["keyvalue"].ToString();
                        obj_value.ObjectType = obj_ds.Tables[0].Rows[0]["objecttype"].ToString();
                        obj_value.ObjectName = obj_ds.Tables[0].Rows[0]["objectname"].ToString();
                        obj_value.IsDisplay = obj_ds.Tables[0].Rows[0]["isdisplay"].ToString();
                    }
                    obj_ds.Clear();
                    obj_ds.Dispose();
                }
                obj_ds = null;
                return obj_value;
            }
            catch (Exception)
            {
            }
            return obj_value;
        }
        /// <summary>
        /// 取一語系下某物件的所有值
        /// </summary>
        /// <param name="languageid"></param>
        /// <param name="objectname"></param>
        /// <returns></returns>
        public List<languageinfo> getvaluebyobject(string languageid,string objectname)
        {
            StringBuilder obj_query = new StringBuilder();
            DataSet obj_ds = null;

            // Created before the try block so that an empty list, not null, is returned when no
            // rows match, the data set is null, or the query fails.
            List<languageinfo> obj_listvalue = new List<languageinfo>() ;
            try
            {
                //組合查詢字串
                obj_query.Append("select language_id,keyname,keyvalue,objecttype,objectname,isdisplay");
                obj_query.Append(" from " + obj_db.datadb + "artwork_languages " + obj_db.nolock);

                obj_query.Append(" where language_id='" + sqlvalue(languageid) + "'");
                obj_query.Append(" and objectname='" + sqlvalue(objectname) + "'");


                obj_db.GetDataSet(obj_query.ToString(), out obj_ds);
                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        // Rows are added in the order the data set holds them; with no order by,
                        // that order is whatever the database returns.
                        for(int ikey=0;ikey<obj_ds.Tables[0].Rows.Count;ikey++)
                        {
                            // A fresh languageinfo for each row keeps list entries from sharing
                            // one instance.
                            languageinfo obj_value = new languageinfo();
                            obj_value.Languageid = obj_ds.Tables[0].Rows[ikey]["language_id"].ToString();
                            obj_value.KeyName = obj_ds.Tables[0].Rows[ikey]["keyname"].ToString();
                            obj_value.KeyValue = obj_ds.Tables[0].Rows[ikey]["keyvalue"].ToString();
                            obj_value.ObjectType = obj_ds.Tables[0].Rows[ikey]["objecttype"].ToString();
                            obj_value.ObjectName = obj_ds.Tables[0].Rows[ikey]["objectname"].ToString();
                            obj_value.IsDisplay = obj_ds.Tables[0].Rows[ikey]["isdisplay"].ToString();

                            obj_listvalue.Add(obj_value);
                            obj_value = null;
                        }
                    }
                    obj_ds.Clear();
                    obj_ds.Dispose();
                }
                obj_ds = null;
                // If an exception occurs partway through the loop, the list returned at the end
                // keeps the rows added before it.
                return obj_listvalue;
            }
            catch (Exception)
            {
            }
            return obj_listvalue;
        }
        /// <summary>
        /// 取值
        /// </summary>
        /// <returns></returns>
        public List<languageinfo> getvalues()
        {
            StringBuilder obj_query = new StringBuilder();
            DataSet obj_ds = null;


            List<languageinfo> obj_listvalue = new List<languageinfo>();
            try
            {
                //組合查詢字串
                obj_query.Append("select language_id,keyname,keyvalue,objecttype,objectname,isdisplay");
                // No where clause is added and nolock is not appended, so this returns every row
                // for every language and object.
                obj_query.Append(" from " + obj_db.datadb + "artwork_languages " );

                obj_db.GetDataSet(obj_query.ToString(), out obj_ds);
                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        for (int ikey = 0; ikey < obj_ds.Tables[0].Rows.Count; ikey++)
                        {
                            languageinfo obj_value = new languageinfo();
                            obj_value.Languageid = obj_ds.Tables[0].Rows[ikey]["language_id"].ToString();
                            obj_value.KeyName = obj_ds.Tables[0].Rows[ikey]["keyname"].ToString();
                            obj_value.KeyValue = obj_ds.Tables[0].Rows[ikey]["keyvalue"].ToString();
                            obj_value.ObjectType = obj_ds.Tables[0].Rows[ikey]["objecttype"].ToString();
                            obj_value.ObjectName = obj_ds.Tables[0].Rows[ikey]["objectname"].ToString();
                            obj_value.IsDisplay = obj_ds.Tables[0].Rows[ikey]["isdisplay"].ToString();

                            obj_listvalue.Add(obj_value);
                            obj_value = null;
                        }
                    }
                    obj_ds.Clear();
                    obj_ds.Dispose();
                }
                obj_ds = null;
                return obj_listvalue;
            }
            catch (Exception)
            {
            }
            return obj_listvalue;
        }

        //disposed function
        /// <summary>
        /// 釋放
        /// </summary>
        /// <param name="disposedStatus"></param>
        protected virtual void Dispose(bool disposedStatus)
        {
            // Only the explicit path (true) clears obj_db and sets the flag; the finalizer path
            // (false) changes nothing.
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// 釋放
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Suppressing finalization after an explicit Dispose keeps the finalizer from running
            // again for this instance.
            GC.SuppressFinalize(this);
        }
        ~artworklanguage()
        {
            // Passes false so that the finalizer touches no other managed object.
            Dispose(false);
        }
    }
}
