/*
 * Wraps one row of msg_ftpsetting, which holds the connection details (user id, password, site,
 * port, home path, role) that ftpqueue.ftpsetting loads for a queue. load or datarow fills a
 * private DataSet, and its first row backs the column accessors, each returning null until a row
 * exists. add inserts a new setting, useridexist checks whether a user id is already used by
 * another setting, and edit updates the loaded setting and reloads it. db must be set before any
 * of these calls.
 */
using System;
using System.Data;
using System.Data.OleDb;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Messaging
{
     
	public class ftpsetting:IDisposable
	{
        karomidb			obj_db;
        DataSet             obj_dataset;
        user                obj_user;
        bool			    IsDisposed;
          public ftpsetting()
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
        /// Copies a single row the same way as ftpqueue.datarow: the schema is cloned and one row
        /// imported, so this object no longer depends on the parent DataSet.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset,ref DataRow obj_row)

        {
            obj_dataset =obj_parentdataset.Clone();
            obj_dataset.Tables[0].ImportRow(obj_row);
            

        }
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
        /// Indexes follow selectedcolumns: 0 setting_id, 1 userid, 2 password, 3 ftp_site, 4
        /// ftp_port, 5 home_path, 6 user_role.
        /// </summary>
        public string   settingid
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

        public string   userid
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

        /// <summary>
        /// Returns the stored column text unchanged; add and edit write whatever password string
        /// they receive.
        /// </summary>
        public string password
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

        public string ftp_site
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
            
        /// <summary>
        /// The port is returned as text and is not parsed here.
        /// </summary>
        public string ftp_port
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
            
        public string home_path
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



        public string user_role
        {
            get
            {
                if (ifexists == true)
                {
                    return obj_dataset.Tables[0].Rows[0][6].ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        

        /// <summary>
        /// Changing this order changes which column each accessor returns.
        /// </summary>
        public  string selectedcolumns
        {
            get
            {
                return  "setting_id"
        +	",userid"
        +	",password"
        +	",ftp_site"
        +	",ftp_port"
	    +   ",home_path,user_role"
		;
            }
        }
        
	    /// <summary>
	    /// Replaces obj_dataset with the setting row for the id and returns GetDataSet's code. A
	    /// null id throws on Replace; this is logged, -1 is returned and any earlier row stays
	    /// loaded.
	    /// </summary>
	    public int load(string str_settingid)
	    {
	        string str_strsql="";
            int i_retval=-1;
		    try
		    {
			    str_strsql="select " + selectedcolumns + " from " + obj_db.datadb + "msg_ftpsetting " + obj_db.nolock  +" where setting_id = '" + str_settingid.Replace("'","''") + "'";
			    i_retval=obj_db.GetDataSet(str_strsql,out obj_dataset);
			    return i_retval;
		    }
		    catch (Exception obj_exception)
		    {
			    obj_db.logerror(obj_exception,"Fendetec.Messaging.ftpsetting.load",str_strsql );
			    return i_retval;
		    }
	    }

        /// <summary>
        /// Counts settings that use the given userid, excluding the given setting id when one is
        /// passed so an edit does not collide with its own row. Example: a userid used only by
        /// setting 5 gives true when str_setting_id is empty and false when it is 5. An unparseable
        /// count becomes 0, and any exception returns false.
        /// </summary>
        public bool useridexist(string str_setting_id,string str_userid)
        {
            string str_strsql="";
            bool   b_retval=false;
            try
            {
                string str_returnvalue="";
                str_strsql="select count(*) from msg_ftpsetting " + obj_db.nolock  +" where userid='" + str_userid.Replace("'"  ,"''")  + "'" ;
                if (str_setting_id!="" && str_setting_id!=null)
                {
                    str_strsql=str_strsql +" and setting_id<>'" + str_setting_id.Replace("'"  ,"''")  + "'" ;
                }
                obj_db.GetSingleValue(str_strsql,0,out str_returnvalue);

                int  i_retval=0;
                if (int.TryParse(str_returnvalue,out  i_retval)==false)
                {
                    i_retval=0 ;
                }

                if (i_retval>0)
                {
                    b_retval=true;
                }
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception,"Fendetec.Messaging.ftpsetting.useridexist",str_strsql );

            }
            return b_retval;
         }

        /// <summary>
        /// Inserts a new setting row. Setting id and role may be null and are stored as empty; the
        /// other arguments must be non-null, otherwise Replace throws, the error is logged and -1
        /// is returned. Nothing here checks useridexist or loads the new row into this object.
        /// </summary>
        public int add(string str_setting_id,string str_userid,string str_encpassword,string str_ftp_site, string str_homepath,string str_ftp_port,string str_user_role)
        {
            string str_strsql="";
            int    i_retval=-1;
            try
            {
                str_strsql="insert into msg_ftpsetting " + obj_db.rowlock +" (setting_id,userid,password,ftp_site,home_path,ftp_port,user_role) values ('" + (str_setting_id ?? "").Replace("'","''")  + "','" + str_userid.Replace("'","''") 
                   + "','" + str_encpassword.Replace("'","''") + "','" + str_ftp_site.Replace("'","''") + "','" + str_homepath.Replace("'","''") + "','" + str_ftp_port.Replace("'","''") + "','" + (str_user_role ?? "").Replace("'","''") + "')";
                i_retval=obj_db.Execute(str_strsql);

            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception,"Fendetec.Messaging.ftpsetting.load",str_strsql );
                
            }


            return i_retval;
        }

        /// <summary>
        /// Returns -1 without touching the database unless a row is loaded. The update targets the
        /// loaded settingid, and the reload afterwards refreshes the accessors; the reload's result
        /// is not checked.
        /// </summary>
        public int edit(string str_userid,string str_encpassword,string str_ftp_site, string str_homepath,string str_ftp_port,string str_user_role)
        {
            string str_strsql="";
            int    i_retval=-1;
            try
            {
                if (ifexists==true)
                {
                    str_strsql="update msg_ftpsetting  " + obj_db.rowlock + " set userid='" + str_userid.Replace("'","''")  + "',password='" + str_encpassword.Replace("'","''") 
                        + "',ftp_site='" + str_ftp_site.Replace("'","''") + "',home_path='" + str_homepath.Replace("'","''") + "',ftp_port='" + str_ftp_port.Replace("'","''") + "',user_role='" + (str_user_role ?? "").Replace("'","''") + "' where setting_id='" + settingid.Replace("'","''") + "'";
                    i_retval=obj_db.Execute(str_strsql);
                    load(settingid);
                }
            }
            catch (Exception obj_exception)
            {
                obj_db.logerror(obj_exception,"Fendetec.Messaging.ftpsetting.load",str_strsql );
                
            }


            return i_retval;
        }







	    /// <summary>
	    /// Cleanup matches ftpqueue: only the explicit true path releases the DataSet and the
	    /// references.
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
            GC.SuppressFinalize(this);
        }	
        ~ftpsetting()
        {
            Dispose(false);
        }
   }
}
