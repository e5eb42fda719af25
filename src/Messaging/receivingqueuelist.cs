/*
 * Typed collection of receivingqueue objects read from the sms_received table, optionally limited
 * to a receiveddate range set through fromdate and todate. getallitems gets the column list from a
 * temporary receivingqueue and runs the filtered query. Each row is then wrapped with datarow in a
 * receivingqueue that shares this list's db and user. getitemsbyuser works separately: it returns
 * a DataSet joining one msg_ext_recqueue message to the portal_user rows whose mail id or mobile
 * number equals the sender.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using Fendetec.Util;
using Fendetec.Security;
namespace Fendetec.Messaging
{
     
    public class receivingqueuelist:CollectionBase,IDisposable
    {
        karomidb			obj_db;
        user                obj_user;
        bool				IsDisposed;
        /// <summary>
        /// Both dates must be non-empty before getwhere adds a filter; the setters are write-only.
        /// </summary>
        string              str_fromdate="";
        string              str_todate="";
        public   receivingqueuelist()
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
        public int Add(receivingqueue item)
        {
            return  List.Add(item);
        }
        public void Remove(receivingqueue item)
        {
            List.Remove(item);
        }
        public  bool Contains(receivingqueue item)
        {
            return List.Contains(item);
        }
        public int IndexOf(receivingqueue item)
        {
            return (List.IndexOf(item));
        }
        public void CopyTo(receivingqueue[] array, int index)
        {
            List.CopyTo(array, index);
        }

        public receivingqueue this[int index]
        {
          
            get
            {
                return ( receivingqueue) List[index];
            }
            set
            {
                List[index] = value;
            }
        }
        public ICollection items
        {
            get
            {
                return List;
            }
        }
        /// <summary>
        /// Each read creates a receivingqueue, gives it this list's db and user, takes its column
        /// list and disposes it.
        /// </summary>
        public  string  selectedcolumns
        {
            get
            {
                string str_selectedcolumns="";
                receivingqueue obj_receivingqueue=new receivingqueue();
                obj_receivingqueue.db=obj_db;
                obj_receivingqueue.loggedinuser=obj_user;
                str_selectedcolumns=obj_receivingqueue.selectedcolumns;
                obj_receivingqueue.Dispose();
                return str_selectedcolumns;

            }
        }
        /// <summary>
        /// Appends rather than replaces, adding one receivingqueue per row. The shared DataSet is
        /// disposed only after every row has been handed to datarow.
        /// </summary>
        public int getallitems()
        {
            int	    i_retval=-1;
            DataSet obj_dataset=null;
            i_retval=getallitems(out obj_dataset);
            if (obj_dataset !=null)
            {
                if (obj_dataset.Tables[0].Rows.Count>0)
                {
                    DataRow  obj_row;
                    receivingqueue  obj_receivingqueue;
                    for(int i=0;i<obj_dataset.Tables[0].Rows.Count;i++)
                    {
                        obj_row=obj_dataset.Tables[0].Rows[i];
                        obj_receivingqueue=new receivingqueue();
                        obj_receivingqueue.db=obj_db;
                        obj_receivingqueue.loggedinuser=obj_user;
                        obj_receivingqueue.datarow(ref obj_dataset,ref obj_row);
                        Add(obj_receivingqueue);
                        obj_receivingqueue=null;
                        obj_row=null; 
                    }
                }
                obj_dataset.Dispose();

                
                
               
            }
            
            obj_dataset=null;
            return i_retval;
        }
        /// <summary>
        /// The text from getwhere goes directly after the table hint. When it is empty, every row
        /// of sms_received is returned.
        /// </summary>
        public int getallitems(out DataSet obj_dataset)
        {
            obj_dataset=null;
            string str_strsql="";
            string str_where="";
            int    i_retval=-1;
            try
            {
                str_where=getwhere();
                str_strsql="select " + selectedcolumns + " from " + obj_db.datadb + "sms_received " + obj_db.nolock +str_where;
                i_retval=obj_db.GetDataSet(str_strsql,out obj_dataset);
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception,"Fendetec.Messaging.receivingqueuelist.getallitems",str_strsql);
            }
            return i_retval;
        }

        /// <summary>
        /// Builds an inclusive BETWEEN on receiveddate only when both dates are non-empty; if only
        /// one is set, no filter is added and all rows are read. The date strings are quote-escaped
        /// and passed as literals, so the database interprets their format.
        /// </summary>
        private string getwhere()
        {
            string  str_retval="";
            try
            {
                if (str_fromdate!="" && str_fromdate!=null && str_todate!="" && str_todate!=null)
                {
                    str_retval=" where receiveddate between '" + str_fromdate.Replace("'","''") + "' and '" + str_todate.Replace("'","''") + "'" ;
                }


            }
            catch (Exception obj_exception)
            {
               obj_db.logerror(obj_exception,"Fendetec.Messaging.receivingqueuelist.getallitems","");
            }
            return str_retval; 

        }

        /// <summary>
        /// The inner join keeps a message only if its sender matches a portal user's mail id or
        /// mobile number, and yields one row per matching user. Each row carries that user's
        /// user_kid as userkid. portal_user is qualified with obj_db.sessiondb and the message
        /// table with obj_db.datadb.
        /// </summary>
        public int getitemsbyuser(string str_receivedid,out DataSet obj_dataset)
        {
            obj_dataset=null;
            string str_strsql="";
            int    i_retval=-1;
            try
            {

                str_strsql="select msg_ext_recqueue.receivedid,msg_ext_recqueue.sender,msg_ext_recqueue.sub,msg_ext_recqueue.data,msg_ext_recqueue.comments,msg_ext_recqueue.receiveddate,msg_ext_recqueue.isemail,msg_ext_recqueue.isattachment,portal_user.user_kid as userkid from " + obj_db.datadb + "msg_ext_recqueue msg_ext_recqueue " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_mailid = msg_ext_recqueue.sender  or portal_user.mobileno = msg_ext_recqueue.sender where msg_ext_recqueue.receivedid = '" + str_receivedid.Replace("'","''") + "' " ;

                i_retval=obj_db.GetDataSet(str_strsql,out obj_dataset);
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception,"Fendetec.Messaging.receivingqueuelist.getallitems",str_strsql);
            }
            return i_retval;
        }

        /// <summary>
        /// Removes entries from the end backwards so indexes stay valid; the removed objects are
        /// not disposed.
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
        /// disposechilds runs here and again in Dispose(true); the second pass has nothing left to
        /// remove.
        /// </summary>
        public void Dispose()
        {   disposechilds();
            Dispose(true);
            GC.SuppressFinalize(this);
        }	
        // the destructor
        ~receivingqueuelist()
        {
            Dispose(false);
        }

    }
}
