/*
 * Keeps connection objects in a typed list built on CollectionBase, and separately runs the query
 * that lists stored connections. The typed Add, Remove, Contains, IndexOf, CopyTo and indexer cast
 * to and from connection over the inner List. getitems returns a DataSet rather than filling this
 * list. db must be set before getitems is called, and disposal empties the list and drops the db
 * and user references.
 */
using System;
using System.Collections;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Global;

namespace Fendetec.Application
{
    public class connectionlist : System.Collections.CollectionBase, IDisposable
    {
        #region Private Variables
        private karomidb obj_db;
        private user obj_user;
        private bool IsDisposed;
        #endregion
        #region constructor
        public connectionlist()
        {

        }
        #endregion


        #region Public Properties
        public karomidb db { 
                     get {return obj_db;}
                     set {obj_db=value;}
        }
        public user loggedinuser { 
                     get {return obj_user;}
                     set {obj_user=value;}
        }
        #endregion

        #region Public Functions
            public int Add(connection item)
            {
                return List.Add(item);
            }
            public void Remove(connection item)
            {
                List.Remove(item);
            }
            public bool Contains(connection item)
            {
                return List.Contains(item);
            }
            public int IndexOf(connection item)
            {
                return List.IndexOf(item);
            }
             public void CopyTo(connection [] array, int index)
            {
              List.CopyTo(array,index);
            }
         #endregion
        #region Public Indexer
            public connection this[int index]
            {
                get { return (connection)List[index]; }
                set { List[index] = value; }
            }
            /// <summary>
            /// Returns the inner IList itself, so changes made through it act on this collection
            /// and bypass the typed methods.
            /// </summary>
            public ICollection items
            {
                get
                {
                    return List;
                }
            }
        #endregion
        #region public Functions
               /// <summary>
               /// Lists every row of appl_conn_master with its creator and provider joined, ordered
               /// by conn_name. Unlike connection.load, it applies no tenant or accesstype filter.
               /// An empty search adds no filter, while a non-empty one matches names that contain
               /// the text. A null search fails at Replace, and that exception, like any other
               /// here, is logged and rethrown.
               /// </summary>
               public int getitems(string str_search,out DataSet obj_dataset)
               {
                    obj_dataset=null;
                    string str_sql="";
                    string str_filter="";
                    int int_ret=-1;

                    try
                    {
                            if (str_search!="")
                            {
                                  str_filter=" where (conn_name like '%" +str_search.Replace("'","''") + "%')";
                            }
                      // A temporary connection supplies selectedcolumns, so the column order
                      // matches the indexes that connection's properties read.
                      connection obj_temp= new connection();
                      obj_temp.db=obj_db;
                      str_sql="Select " + obj_temp.selectedcolumns+ " from " + obj_db.configdb + "appl_conn_master cm " + obj_db.nolock + "inner join " + obj_db.sessiondb + "portal_user portal_user" + obj_db.nolock + "on portal_user.user_kid = cm.created_by "
                                  +"inner join " + obj_db.defaultdb + "appl_conn_providers appl_conn_providers" + obj_db.nolock + "on appl_conn_providers.provider_key = cm.provider "
                                  +str_filter;
                    
                      str_sql+=" order by cm.conn_name";
                      obj_temp.Dispose();
                      obj_temp=null;
                      int_ret=obj_db.GetDataSet(str_sql, out obj_dataset);
                    }
                    catch(Exception ex)
                    {
                            errorlogger.logerror(ex);
                            throw ;
                             
                    }
                    return int_ret;
               }
               #endregion
        #region Private Functions
       /// <summary>
       /// Removes items from the last index down, so the indexes of items not yet visited do not
       /// shift. The connection objects are only removed from the list, not disposed.
       /// </summary>
       private void disposechilds()
       {
            if (List.Count > 0)
            {
                for ( int i=List.Count-1;i>=0;i--)
                {
                    List.Remove(List[i]);
                }
            }
       }

        #endregion

        #region destructor

        /// <summary>
        /// Only explicit disposal empties the list and clears the references. The finalizer path
        /// changes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    disposechilds();
                    obj_user = null;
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
        ~connectionlist()
        {
            Dispose(false);
        }
        #endregion
    }
}
