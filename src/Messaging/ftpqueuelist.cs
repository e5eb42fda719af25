/*
 * Typed collection of ftpqueue objects built from the msg_ftpqueue table. getallitems reads every
 * queue row using the column list from ftpqueue. Each row is wrapped in its own ftpqueue that
 * copies this list's db and user, and the shared DataSet is freed afterwards. Set db and
 * loggedinuser before loading, because each child takes them at creation.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Messaging
{
    public class ftpqueuelist:CollectionBase,IDisposable
    {
        karomidb			obj_db;
        user                obj_user;
        bool				IsDisposed;
        string              str_fromdate="";
        string              str_todate="";
        public   ftpqueuelist()
        {
        }
        public karomidb db
        {   get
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
        public string fromdate
        {

            set
            { 
                str_fromdate=value;

            }
        }
        public string todate
        {
            set
            {
                str_todate=value;

            }
        }
        /// <summary>
        /// Returns the index where the underlying list placed the item.
        /// </summary>
        public int Add(ftpqueue item)
        {
            return  List.Add(item);
        }
        public void Remove(ftpqueue item)
        {
            List.Remove(item);
        }
        public  bool Contains(ftpqueue item)
        {
            return List.Contains(item);
        }
        public int IndexOf(ftpqueue item)
        {
            return (List.IndexOf(item));
        }
        public void CopyTo(ftpqueue[] array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Indexes outside 0 to Count-1 throw ArgumentOutOfRangeException from CollectionBase.
        /// </summary>
        public ftpqueue this[int index]
        {
          
            get
            {
                return ( ftpqueue) List[index];
            }
            set
            {
                List[index] = value;
            }
        }
        /// <summary>
        /// Exposes the inner list as ICollection, so callers can count and enumerate it but cannot
        /// add through this reference without a cast.
        /// </summary>
        public ICollection items
        {
            get
            {
                return List;
            }
        }

        /// <summary>
        /// Does not clear the list first, so each call appends one ftpqueue per row. Each child
        /// receives a cloned single-row DataSet through datarow, which is why the shared DataSet
        /// can be cleared and disposed at the end. Returns the code from the query overload.
        /// </summary>
        public int getallitems()
        {
            int	    i_retval=-1;
            DataSet obj_dataset=null;
            i_retval=getallitems(out obj_dataset);
            if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count>0)
            {
                DataRow  obj_row;
                ftpqueue  obj_ftpqueue;
                for(int i=0;i<obj_dataset.Tables[0].Rows.Count;i++)
                {
                    obj_row=obj_dataset.Tables[0].Rows[i];
                    obj_ftpqueue=new ftpqueue();
                    obj_ftpqueue.db=obj_db;
                    obj_ftpqueue.loggedinuser=obj_user;
                    obj_ftpqueue.datarow(ref obj_dataset,ref obj_row);
                    Add(obj_ftpqueue);
                    obj_ftpqueue=null;
                    obj_row=null; 
                }
            }

            if (obj_dataset != null)
            {
                obj_dataset.Clear();
                obj_dataset.Dispose();
            }

            obj_dataset=null;
            return i_retval;
        }
        /// <summary>
        /// No filter is applied, so every queue row is returned. A temporary ftpqueue is created
        /// only to read its column list and is disposed straight away.
        /// </summary>
        public int getallitems(out DataSet obj_dataset)
        {
            obj_dataset=null;
            string str_strsql="";
            int    i_retval=-1;
            try
            {
                ftpqueue iobj=new ftpqueue();
                iobj.db=obj_db;
                str_strsql="select " + iobj.selectedcolumns + " from " + obj_db.datadb + "msg_ftpqueue " + obj_db.nolock ;
                iobj.Dispose();
                iobj=null;
                
                i_retval=obj_db.GetDataSet(str_strsql,out obj_dataset);
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception,"Fendetec.Messaging.ftpqueuelist.getallitems",str_strsql);
            }
            return i_retval;
        }

        /// <summary>
        /// Removes entries from the end back to the start so the remaining indexes stay valid. The
        /// removed ftpqueue objects are dropped from the list but not disposed here.
        /// </summary>
        private void disposechilds()
        {
            if ( List.Count>0)
            {
                for(int i=List.Count-1;i>=0;i--)
                {
                    List.Remove(List[i]);
                }

            }



        }

        protected virtual void Dispose(bool disposedStatus)
        {
            if (IsDisposed==false)
            {
                if (disposedStatus==true)
                {
                    disposechilds();
                    obj_user=null;
                    obj_db=null;
                    IsDisposed=true;
                }
            }  
        } 

        /// <summary>
        /// disposechilds runs here and again inside Dispose(true); the second pass finds the list
        /// already empty.
        /// </summary>
        public void Dispose()
        {   disposechilds();
            Dispose(true);
            GC.SuppressFinalize(this);
        }	
        // the destructor
        ~ftpqueuelist()
        {
            Dispose(false);
        }

    }
}
