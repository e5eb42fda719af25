/*
 * Maintains the portal_layout rows that place items (a referenced object id and type) at a
 * position and order on one owner object, which is identified by objectid and objecttype. db,
 * objectid and objecttype must be set before any query runs. getitems returns all rows for the
 * owner, add inserts an item only if that same item is not already placed anywhere on the owner,
 * and truncate removes every row for the owner. Database errors are logged and reported as -1.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Portal.Extjs;
using Fendetec.Application;

namespace Fendetec.Portal
{
    public class layout:IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        private string str_objectid;
        private string str_objecttype;

        public karomidb db
        {
            get
            {
                return obj_db;
            }
            set
            {
                obj_db=value;
            }
        }        
        public user loggedinuser
        {
            get
            {
                return obj_user;
            }
            set
            {
                obj_user=value;
            }
        }
        public string objectid
        {
            set
            {
                str_objectid=value;
            }
            get
            {
                return str_objectid;
            }
        }

        public string objecttype
        {
            set
            {
                str_objecttype=value;
            }
            get
            {
                return str_objecttype;
            }
        }

        /// <summary>
        /// Hands the caller a data reader over every position's rows for the owner, ordered only by
        /// order_id, so rows from different positions come back interleaved; the return value is
        /// get_datareader's result code, or -1 after a logged exception.
        /// </summary>
        public int getitems(out OleDbDataReader obj_datareader)
        {
            obj_datareader=null;
            string sqlstr="";
            int int_result=-1;
            try
            {
                sqlstr="select position,robject_id,robject_type,order_id from "+obj_db.configdb+"portal_layout "+obj_db.nolock+" where object_id = '"+this.str_objectid.Replace("'","''")+"' and object_type='"+this.str_objecttype.Replace("'","''")+"' order by order_id";
                int_result=obj_db.get_datareader(sqlstr,out obj_datareader);
                return int_result;
            }
            catch(Exception em) 
            {
                this.obj_db.logerror(em,"Fendetec.Portal.layout.getitems",sqlstr);
                return -1;
            }
        }
        /// <summary>
        /// Adds one item to the owner's layout. It first counts existing rows with the same
        /// referenced id and type, ignoring position and order, and inserts only when the count is
        /// 0. If the item is already present, it returns 0 without inserting; a non-zero code from
        /// the count query is returned immediately.
        /// </summary>
        public int add(int int_position,string str_robjectid,string str_robjecttype,int int_orderid)
        {
            string sqlstr="";
            int int_returnvalue=-1;
            try
            {
                // Null inputs are treated as empty strings in this count query, and single quotes
                // are doubled before they go into the SQL literals.
                sqlstr="select count(*) from "+obj_db.configdb+"portal_layout portal_layout "+obj_db.nolock+" where object_id='"+(objectid??"").Replace("'","''")+"' and object_type='"+(str_objecttype??"").Replace("'","''")+"' and robject_id='"+(str_robjectid??"").Replace("'","''")+"' and robject_type='"+(str_robjecttype??"").Replace("'","''")+"'";
                string str_temp;
                int_returnvalue=obj_db.GetSingleValue(sqlstr,0,out str_temp);
                if(int_returnvalue!=0)
                {
                    return int_returnvalue;
                }
                if(Convert.ToInt32(str_temp)==0)
                {
                    sqlstr="insert into "+obj_db.configdb+"portal_layout "+obj_db.rowlock+" (object_id,object_type,position,robject_id,robject_type,order_id) values('"+(objectid??"").Replace("'","''")+"','"+str_objecttype.Replace("'","''")+"',"+int_position+",'"+str_robjectid.Replace("'","''")+"','"+str_robjecttype.Replace("'","''")+"',"+int_orderid+")";    
                    int_returnvalue=obj_db.Execute(sqlstr);
                }
                return int_returnvalue;
            }
            catch(Exception em) 
            {
                this.obj_db.logerror(em,"Fendetec.Portal.layout.getitems",sqlstr);
                return -1;
            }
        }

        /// <summary>
        /// Deletes every layout row for the owner across all positions, for example to clear a page
        /// before its items are added again through add; it returns the Execute result, or -1 after
        /// a logged exception.
        /// </summary>
        public int truncate()
        {
            int int_result=-1;
            string sqlstr="";
            try
            {
                sqlstr="delete from "+obj_db.configdb+"portal_layout "+obj_db.rowlock+" where object_id = '"+this.str_objectid.Replace("'","''")+"' and object_type='"+this.str_objecttype.Replace("'","''")+"'";
                int_result=obj_db.Execute(sqlstr);
                return int_result;
            }
            catch(Exception em) 
            {
                this.obj_db.logerror(em,"Fendetec.Portal.layout.truncate",sqlstr);
                return -1;
            }
        }
        #region IDisposable Members
        /// <summary>
        /// Drops the references to the database and user objects without disposing them; the
        /// finalizer path changes nothing, and only the first call with true has any effect.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    this.obj_user=null;
                    this.obj_db=null;

                    this.IsDisposed=true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~layout()
        {
            Dispose(false);
        }

        private bool IsDisposed;

        #endregion
    }
}
