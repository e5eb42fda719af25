/*
 * Wraps one row of the msg_ftpqueue table. load or datarow fills a private DataSet, and the first
 * row of its first table backs every column accessor, so each accessor returns null until a row is
 * present. The db and loggedinuser properties must be set before any database call, and
 * loggedinuser also feeds the unique-number generator that makes new queue ids. add inserts a
 * queue header and hands back a freshly loaded ftpqueue for it. additem, getitems, movetohistory
 * and movetoerror then act on the loaded id, and the two move methods copy header-plus-item rows
 * into a history or error table before delete removes the queue rows.
 */
using System;
using System.Data;
using System.Data.OleDb;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Messaging
{
     
	public class ftpqueue:IDisposable
	{
        /// <summary>
        /// Connection helper used for every query here; it is only ever assigned through the db
        /// property, never created in this class.
        /// </summary>
        karomidb			obj_db;
        /// <summary>
        /// Holds the loaded row. It is null until load or datarow runs, and null again after
        /// Dispose(true).
        /// </summary>
        DataSet             obj_dataset;
        user                obj_user;
        /// <summary>
        /// Set by Dispose(true) so that later Dispose calls do nothing.
        /// </summary>
        bool			    IsDisposed;
          public ftpqueue()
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

        /// <summary>
        /// Clones only the schema of the parent DataSet and imports the single row into the clone's
        /// first table. This object then keeps its own copy, so the parent can be cleared or
        /// disposed afterwards. The row must belong to a table shaped like the parent's first
        /// table.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset,ref DataRow obj_row)

        {
            obj_dataset =obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
            

        }
        /// <summary>
        /// True only when a DataSet is loaded and its first table has at least one row; every
        /// column accessor checks this before reading row 0.
        /// </summary>
        public bool ifexists
        {
            get
            {
                if (obj_dataset!=null)
                {
                     if (obj_dataset.Tables[ 0].Rows.Count>0)
                     {
                         return true;
                     }
                }
                return false;
            }
        }
        /// <summary>
        /// Column positions follow selectedcolumns: 0 ftp_Setting_id, 1 queue_id, 2 added_date, 3
        /// added_by, 4 Action_type, 5 ftp_Path. Reordering that list shifts every accessor.
        /// </summary>
        public string   ftp_Setting_id
        {
            get
            {
                if (ifexists==true)
                {
                    return obj_dataset.Tables[0].Rows[0][0].ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns queue_id; additem, getitems, both move methods and delete build their WHERE
        /// clauses from this value.
        /// </summary>
        public string   id
        {
            get
            {
                if (ifexists==true)
                {
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                }
                else
                {
                    return null;
                }
            }
        }



        public string addeddate
        {
            get
            {
                if (ifexists==true )
                {
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                }
                else
                {
                    return null;
                }
            }
        }


        public string addedby
        {
            get
            {
                if (ifexists==true )
                {
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                }
                else
                {
                    return null;
                }
            }
        }


        public string Action_type
        {
            get
            {
                if (ifexists==true )
                {
                    return obj_dataset.Tables[0].Rows[0][4].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        public string ftp_Path
        {
            get
            {
                if (ifexists==true )
                {
                    return obj_dataset.Tables[0].Rows[0][5].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        
        

        /// <summary>
        /// Each read builds a new ftpsetting with this object's db and user and loads it by
        /// ftp_Setting_id. With no queue row loaded, the id is null, so that load throws inside its
        /// own catch and the returned setting has ifexists false. Nothing here disposes the
        /// returned object.
        /// </summary>
        public ftpsetting ftpsetting
        {
            get
            {
                Fendetec.Messaging.ftpsetting setting=new ftpsetting();
                setting.db=obj_db;
                setting.loggedinuser=obj_user;
                setting.load(ftp_Setting_id);
                return setting;
            }
        }

        /// <summary>
        /// Column list shared by load and by ftpqueuelist.getallitems; its order fixes the indexes
        /// the accessors read.
        /// </summary>
        public  string selectedcolumns
        {
            get
            {
                return  "ftp_Setting_id"
        +	",queue_id"
        +	",added_date"
        +	",added_by"
        +	",Action_type"
	    +   ", ftp_Path"
		;
            }
        }
        
	    /// <summary>
	    /// Replaces obj_dataset with the query result for one queue_id and returns GetDataSet's
	    /// code. Single quotes in the id are doubled so it stays one literal. A null id throws on
	    /// Replace, which is logged, and the method returns -1 with the earlier dataset left in
	    /// place.
	    /// </summary>
	    public int load(string str_queueid)
	    {
	        string str_strsql="";
            int i_retval=-1;
		    try
		    {
			    str_strsql="select " + selectedcolumns + " from " + obj_db.datadb + "msg_ftpqueue " + obj_db.nolock  +" where queue_id = '" + str_queueid.Replace("'","''") + "'";
			    i_retval=obj_db.GetDataSet(str_strsql,out obj_dataset);
			    return i_retval;
		    }
		    catch (Exception obj_exception)
		    {
			    obj_db.logerror(obj_exception,"Fendetec.Messaging.ftpqueue.load",str_strsql );
			    return i_retval;
		    }
	    }


        /// <summary>
        /// Generates a new queue id from the logged-in user's user_kid and passes it to the full
        /// add overload. If loggedinuser is not set, the resulting exception is logged and -1 is
        /// returned with obj_queue null.
        /// </summary>
        public int add(string str_settingid,string str_addedby,string str_Action_type,string str_ftp_Path,string str_Vendor_Name,string str_requestno,string str_comment,out ftpqueue obj_queue)
        {
            int i_retval=-1;
            obj_queue=null;
            string str_strsql="";
            try
            {
               
                // str_strsql holds the generated queue id here, not SQL text.
                str_strsql=Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid);
                
                i_retval=add(str_strsql,str_settingid,str_addedby,str_Action_type,str_ftp_Path,str_Vendor_Name,str_requestno,str_comment, out obj_queue);
                return i_retval;
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception,"Fendetec.Messaging.ftpqueue.add","" );
                return i_retval;
            }
        }


	    /// <summary>
	    /// Inserts one header row, with added_date set by the server's getdate(), then builds and
	    /// loads a new ftpqueue for the id so the caller sees the stored values. The reload runs
	    /// whatever Execute returned; if nothing was inserted, obj_queue.ifexists is false. Queue
	    /// id and action type may be null and are then stored as empty. The other text arguments
	    /// must be non-null, otherwise Replace throws, obj_queue stays null and -1 is returned.
	    /// </summary>
	    public int add(string str_queueid, string str_settingid,string str_addedby,string str_Action_type,string str_ftp_Path,string str_Vendor_Name,string str_requestno,string str_comment, out ftpqueue obj_queue)
	    {
		    int i_retval=-1;
            string str_strsql="";
		    obj_queue=null;
		    try
		    {
			  
			    // comment and request_no are written as N'' literals so Unicode text is kept. The
			    // value order must match the column list, where vendor_name, comment and
			    // request_no come last in that order.
			    str_strsql="insert into " + obj_db.datadb + "msg_ftpqueue " + obj_db.rowlock +" (ftp_Setting_id"
				    +	",queue_id"
				    +	",added_date"
				    +	",added_by"
				    +	",Action_type"
				    +   ", ftp_Path, vendor_name,comment,request_no) " 
				    +	" values ("
				    + "'"+ str_settingid.Replace("'","''") + "'"
				    + ",'"+ (str_queueid ?? "").Replace("'","''") + "'"       
				    + ",getdate()" 
				    + ",'" + str_addedby.Replace("'","''") + "'"
				    + ",'" + (str_Action_type ?? "").Replace("'","''") + "'"
				    + ",'" + str_ftp_Path.Replace("'","''") + "'"
                    + ",'" + str_Vendor_Name.Replace("'","''") +"'"
                    +",N'" + str_comment.Replace("'","''") +"'"
                    + ",N'" + str_requestno.Replace("'","''") +"'"
				    +" )";  
			    i_retval=obj_db.Execute(str_strsql);
			    obj_queue=new ftpqueue();
			    obj_queue.db=obj_db;
			    obj_queue.loggedinuser=obj_user;
			    obj_queue.load(str_queueid);
			    return i_retval;
		    }
		    catch (Exception obj_exception)
		    {
			    obj_db.logerror(obj_exception,"Fendetec.Messaging.ftpqueue.Add",str_strsql);
			    return i_retval;
		    }		
	    }

	    /// <summary>
	    /// Adds one item row under this queue's id, so load, datarow or add must have produced a
	    /// loaded row first. With no row, id is null and the concatenation writes an empty
	    /// queue_id. The path is stored as a Unicode literal.
	    /// </summary>
	    public int additem(string str_dms_objectid, string str_dms_objecttype,string str_path)
	    {
		    int i_retval=-1;
            string str_strsql="";
		    try
		    {
			    str_strsql="insert into " + obj_db.datadb + "msg_ftpqueueitems " + obj_db.rowlock +" (queue_id"
				    +	",dms_objectid"
				    +	",dms_objecttype"
				    +	",ftp_path" 
				    +	" )" 
				    + " values (" 
				    + "'" + id + "'"
				    + ",'" + str_dms_objectid.Replace("'","''") + "'"
				    + ",'" + str_dms_objecttype.Replace("'","''") + "'"
                    + ",N'" + str_path.Replace("'","''")  +"'"
				    +" )";  
			    i_retval=obj_db.Execute(str_strsql);
			    return i_retval;
		    }
		    catch (Exception obj_exception)
		    {
			    obj_db.logerror(obj_exception,"Fendetec.Messaging.ftpqueue.additem",str_strsql);
			    return i_retval;
		    }
	    }


        /// <summary>
        /// Returns every item row for the loaded queue id through obj_ds. If an exception occurs,
        /// obj_ds stays null and -1 is returned.
        /// </summary>
        public int getitems(out DataSet obj_ds)
        {
            int i_retval=-1;
            string str_strsql="";
            obj_ds=null;
            try
            {

                
                str_strsql="select queue_id,dms_objectid,dms_objecttype,ftp_path from " + obj_db.datadb + "msg_ftpqueueitems where queue_id='" + id + "'"   ;
                i_retval=obj_db.GetDataSet(str_strsql,out obj_ds);


            }
            catch (Exception obj_exception)
            {
                 obj_db.logerror(obj_exception,"Fendetec.Messaging.ftpqueue.additem",str_strsql);
            }
            return i_retval;
        }

	    /// <summary>
	    /// Copies the loaded queue into msg_ftphistory and then deletes it. The copied rows get a
	    /// newly generated queue id, so history rows never carry the queue's own id. Only a zero
	    /// result from Execute lets delete run; any other value is returned and the queue rows stay
	    /// in place.
	    /// </summary>
	    public int movetohistory()
	    {
		    string str_strsql="";
            string str_queueid="";
		    int i_retval=-1;
		    try
		    {

                str_queueid=Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid);
			    // The inner join yields one row per item, and none when the queue has no items.
			    // ftp_Path comes from the item row, while action, setting, dates, comment and
			    // request number are repeated from the header.
			    str_strsql="insert into " + obj_db.datadb + "msg_ftphistory "  + obj_db.rowlock +" (queue_id"
					+	",Action_type"
					+	",ftp_Setting_id"
					+	",ftp_Path"
					+   ",dms_objectid"
					+	",dms_objecttype"	
					+	",added_date"
					+	",added_by"
                    +   ",comment"
                    +   ",request_no"
					+	" ) " 
				+	" select " 
                    + "'" + str_queueid + "' as queue_id"
					+	",Action_type"
					+   ",ftp_Setting_id"
					+	",msg_ftpqueueitems.ftp_Path"
					+	",dms_objectid"
                    +	",dms_objecttype"
					+	",added_date"
					+	",added_by"
                    +   ",comment"
                    +	", request_no"
					+	" from " + obj_db.datadb + "msg_ftpqueue " + obj_db.nolock +"  inner join "+ obj_db.datadb + "msg_ftpqueueitems " + obj_db.nolock +" on msg_ftpqueue.queue_id='" + id + "'" 
					+	" and msg_ftpqueue.queue_id=msg_ftpqueueitems.queue_id";

			    i_retval=obj_db.Execute(str_strsql);
			    if (i_retval!=0)
			    {
				    return i_retval;
			    }
			    i_retval=delete();
			    return i_retval;
		    }
		    catch (Exception obj_exception)
		    {
			    obj_db.logerror(obj_exception,"Fendetec.Messaging.ftpqueue.movetohistory",str_strsql);
			    return i_retval;
		    }
	    }

         /// <summary>
         /// Follows the same flow as movetohistory but writes to msg_ftperror. Every copied row
         /// also gets the error code as a numeric literal and the description as a quote-escaped
         /// Unicode literal. A null description throws before any SQL runs; it is logged and -1 is
         /// returned.
         /// </summary>
         public int movetoerror(int int_errorcode,string str_errordesc)
	    {
		    string str_strsql="";
            string str_queueid="";
		    int i_retval=-1;
		    try
		    {
                str_queueid=Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid);
			    str_strsql="insert into " + obj_db.datadb + "msg_ftperror "  + obj_db.rowlock +" (queue_id"
					+	",Action_type"
					+	",ftp_Setting_id"
					+	",ftp_Path"
					+   ",dms_objectid"
					+	",dms_objecttype"	
					+	",added_date"
					+	",added_by"
                    + 	",error_no"
                    + 	",error_desc"
                    +   ",comment"
                    +   ",request_no"
					+	" ) " 
				+	" select " 
                    + "'" + str_queueid + "' as queue_id"
					+	",Action_type"
					+   ",ftp_Setting_id"
					+	",msg_ftpqueueitems.ftp_Path"
					+	",dms_objectid"
                    +	",dms_objecttype"
					+	",added_date"
					+	",added_by"
                    + "," + int_errorcode 
                    + ",N'" + str_errordesc.Replace("'","''") + "'"
                    + ",comment"
                    + ",request_no "
					+	" from " + obj_db.datadb + "msg_ftpqueue " + obj_db.nolock +"  inner join "+ obj_db.datadb + "msg_ftpqueueitems " + obj_db.nolock +" on msg_ftpqueue.queue_id='" + id + "'" 
					+	" and msg_ftpqueue.queue_id=msg_ftpqueueitems.queue_id";

			    i_retval=obj_db.Execute(str_strsql);
			    if (i_retval!=0)
			    {
				    return i_retval;
			    }
			    i_retval=delete();
			    return i_retval;
		    }
		    catch (Exception obj_exception)
		    {
			    obj_db.logerror(obj_exception,"Fendetec.Messaging.ftpqueue.movetoerror",str_strsql);
			    return i_retval;
		    }
	    }

        /// <summary>
        /// Deletes the item rows before the header row for the loaded id. The returned value comes
        /// from the second Execute, because the first result is overwritten. Only the move methods
        /// call this, after their copy returned zero.
        /// </summary>
        private int delete()
        {
            string str_strsql="";
            int i_retval=-1;
            try
            {
                str_strsql="delete from " + obj_db.datadb + "msg_ftpqueueitems " +  obj_db.rowlock +" where queue_id = '" + id + "'" ;  

                i_retval=obj_db.Execute(str_strsql);
                str_strsql="delete from " + obj_db.datadb + "msg_ftpqueue " +  obj_db.rowlock +" where queue_id = '" + id + "'" ;  

                i_retval=obj_db.Execute(str_strsql);
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception,"Fendetec.Messaging.ftpqueue.delete",str_strsql);
 
            }
            return i_retval;

        }

	    /// <summary>
	    /// Releases the references and the DataSet only when called with true; the finalizer passes
	    /// false, which does nothing. IsDisposed is set only on the true path, so a repeated
	    /// Dispose() is a no-op.
	    /// </summary>
	    protected virtual void Dispose(bool disposedStatus)
	    {
		    if (IsDisposed==false)
		    {
			    if (disposedStatus==true)
			    {
				    obj_user=null;
				    obj_db=null;
                    if (obj_dataset !=null)
                    {
                        obj_dataset.Clear();
                        obj_dataset.Dispose();
                    }
                    obj_dataset=null;
				    IsDisposed=true;
			    }
		    }
	    }

        public void Dispose()
        {
  
            Dispose(true);
            // Skips the finalizer because cleanup has already run.
            GC.SuppressFinalize(this);
        }	
        ~ftpqueue()
        {
            Dispose(false);
        }
   }
}
