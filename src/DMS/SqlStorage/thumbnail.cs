using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.DMS.SqlStorage
{
	/// <summary>
	/// Fendetec.DMS.SqlStorage.thumbnail contains thumbnail record of a
	/// file
	/// </summary>
	public class thumbnail:IDisposable,IFileContent
	{
		/// <summary>
		/// karomidb object
		/// </summary>
		private Fendetec.Util.karomidb obj_db;

		/// <summary>
		/// user object
		/// </summary>
		private Fendetec.Security.user obj_user;

        /// <summary>
        /// Both this and dmsevents need dmsassociated to be set first. Otherwise obj_associated is
        /// null and the access throws.
        /// </summary>
        public Fendetec.Global.pageconfig pageconfig
        {
            get
            {
                return obj_associated.pageconfig;
            }
        }
        public IDMSevents dmsevents
        {
            get
            {
                return obj_associated.dmsevents;
            }
        }
		/// <summary>
		/// storage type
		/// </summary>
		private int int_storagetype=0;

		/// <summary>
		/// associated  object
		/// </summary>
		private dmsassociated obj_associated;

		/// <summary>
		/// DMSassociated property
		/// </summary>
		public dmsassociated dmsassociated
		{
			get{return obj_associated;}
			set{ obj_associated=value;}
		}
	
		/// <summary>
		/// storagetype
		/// </summary>
		public int storagetype
		{
			get{return int_storagetype;}
			set{int_storagetype=value;}
		}
	
		/// <summary>
		/// storagepath
		/// </summary>
		public string storagepath
		{
			get{return str_storagepath;}
			set{str_storagepath=value;}
		}

		/// <summary>
		/// dataset object
		/// </summary>
		private DataSet obj_dataset;

		/// <summary>
		/// whether the object is disposed
		/// </summary>
		private bool IsDisposed=false;


		/// <summary>
		/// viewer settings
		/// </summary>
		private Fendetec.DMS.viewersetting obj_viewersetting;
	
		/// <summary>
		/// object id
		/// </summary>
		private string str_objectid="";

		/// <summary>
		/// objecttype
		/// </summary>
		private string str_objecttype="";

		/// <summary>
		/// storage path
		/// </summary>
		private string str_storagepath="";
	

		/// <summary>
		/// object repository
		/// </summary>
		private string str_repositoryid="";

		/// <summary>
		/// object contenttypeid
		/// </summary>
		private string str_contenttypeid="";

		/// <summary>
		/// usertype 1=admin,0=user
		/// </summary>
		private string str_usertype="";

		/// <summary>
		/// Constructor
		/// </summary>
		public thumbnail()
		{
		}

		/// <summary>
		/// karomidb
		/// </summary>
		public Fendetec.Util.karomidb db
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

		/// <summary>
		/// loggedinuser
		/// </summary>
		public Fendetec.Security.user loggedinuser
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

		/// <summary>
		/// repositoryid
		/// </summary>
		internal string repositoryid
		{
			get{return this.str_repositoryid;}
			set{ this.str_repositoryid=value;}
		}

		/// <summary>
		/// contenttypeid
		/// </summary>
		internal string contenttypeid
		{
			get{return this.str_contenttypeid;}
			set{this.str_contenttypeid=value;}
		}

		/// <summary>
		/// usertype
		/// </summary>
		internal string usertype
		{
			get{return this.str_usertype;}
			set{this.str_usertype=value;}
		}

		/// <summary>
		/// This method sets the dataset and datarow
		/// </summary>
		/// <param name="obj_parentdataset">dataset</param>
		/// <param name="obj_row">datarow</param>
		internal void datarow(ref DataSet obj_parentdataset,ref DataRow obj_row)
		{
			// Clone copies the schema only and ImportRow copies the single row. This object
			// therefore keeps its data after the caller disposes the parent dataset.
			this.obj_dataset=obj_parentdataset.Clone();
			this.obj_dataset.Tables[0].ImportRow(obj_row);
		}

		/// <summary>
		/// id of the thumbnail
		/// </summary>
		public string id
		{
			get 
			{
				if(this.ifexists==true)
				{
					// Positions 0 to 7 follow selectedcolumns: thumb_id, width, height, object_id,
					// object_type, file_name, rendor_original, contentguid. Reordering that list
					// changes what every getter returns.
					return this.obj_dataset.Tables[0].Rows[0][0].ToString();
				}
				else
				{
					return null;
				}
			}
		}
	
		/// <summary>
		/// width of the thumbnail
		/// </summary>
		public int width
		{
			get 
			{
				if(this.ifexists==true)
				{
					return Convert.ToInt32(this.obj_dataset.Tables[0].Rows[0][1].ToString());
				}
				else
				{
					return 0;
				}
			}
		}
		
		/// <summary>
		/// height of the thumbnail
		/// </summary>
		public int height
		{
			get 
			{
				if(this.ifexists==true)
				{
					return Convert.ToInt32(this.obj_dataset.Tables[0].Rows[0][2].ToString());
				}
				else
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// exists
		/// </summary>
		public bool ifexists
		{
			get
			{
				if(this.obj_dataset!=null)
				{
					if(this.obj_dataset.Tables[0].Rows.Count>0)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// documenttype
		/// </summary>
		public string documenttype
		{
			get
			{
				return "thumbnail";
			}
		}

		/// <summary>
		/// isnative
		/// </summary>
		public bool isnative
		{
			get {return false;}
		}

		/// <summary>
		/// objectid
		/// </summary>
		public string objectid
		{
			get
			{
				if(ifexists==true)
				{
					// The getter reads the loaded row, while the setter writes a separate field
					// that only updatestatus uses. After a left-join load with no link row, this
					// getter returns "" even once a value has been set.
					return this.obj_dataset.Tables[0].Rows[0][3].ToString();
				}
				else
				{
					return "";
				}
			}
			set
			{
				this.str_objectid=value;
			}
		}
	
		/// <summary>
		/// objecttype of the parent object
		/// </summary>
		public string objecttype
		{
			get
			{
				if(ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][4].ToString();
				}
				else
				{
					return "";
				}
			}
			set
			{
				this.str_objecttype=value;
			}
		}
		
		/// <summary>
		/// filename
		/// </summary>
		public string filename
		{
			get
			{
				if(ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][5].ToString();
				}
				else
				{
					return "";
				}
			}
		}
	
		/// <summary>
		/// rendoriginal
		/// </summary>
		public int renderoriginal
		{
			get{
				int int_renderoriginal=0;
				if(ifexists==true)
				{
					// A thumbnail size with no link row has DBNull here. That turns into "", fails
					// the parse and yields 0.
					if(!int.TryParse(this.obj_dataset.Tables[0].Rows[0][6].ToString(),out int_renderoriginal))
					{
						int_renderoriginal=0;
					}
				}
				return int_renderoriginal;
			}
		}

		/// <summary>
		/// content guid
		/// </summary>
		public string contentguid
		{
			get
			{
				if(ifexists==true)
				{
					return this.obj_dataset.Tables[0].Rows[0][7].ToString();
				}
				else
				{
					return "";
				}
			}
		}

		/// <summary>
		/// filestoragepath
		/// </summary>
		public string filestoragepath
		{
			get
			{
				// Example: storagepath "D:\store" gives "D:\store\_thumbnail", and filefullpath
				// then gives "D:\store\_thumbnail\a.jpg" for file "a.jpg". An empty storagepath
				// still gives "\_thumbnail", so this value is never empty.
				return this.storagepath+"\\_thumbnail";
			}
		}

		/// <summary>
		/// filefullpath
		/// </summary>
		public string filefullpath
		{
			get
			{
				return filestoragepath+"\\"+filename;
			}
		}
		
		/// <summary>
		/// gets the selected columns to be shown in the datagrid
		/// </summary>
		public string selectedcolumns
		{
			get
			{
				return "kb_thumbnails.thumb_id,kb_thumbnails.width,kb_thumbnails.height,kb_file_thumbnails.object_id,kb_file_thumbnails.object_type,kb_file_thumbnails.file_name,kb_file_thumbnails.rendor_original,kb_file_thumbnails.contentguid";
			}
		}

		/// <summary>
		/// This method gets the content of the file
		/// </summary>
		public byte[] content
		{
			get
			{
				byte[] byt_retval=null;
				// Storage type 2 reads the file at filefullpath and type 1 reads the database
				// content keyed by contentguid. Any other value returns null.
				if(this.storagetype==2)
				{
					byt_retval=getfilesystemcontent();
				}
				else if(this.storagetype==1)
				{
					byt_retval=getdbcontent();
				}
				return byt_retval;
			}
		}

		/// <summary>
		/// This function gets the content from database
		/// </summary>
		/// <returns>byte+array of content or null</returns>
		private byte[] getdbcontent()
		{
			byte[] byt_content=null;
			// Errors are logged and yield null, the same result as a missing content record.
			try
			{
				string str_contentguid=this.contentguid;
				sqlcontent objcontent=new sqlcontent();
				objcontent.db=this.obj_db;
				objcontent.loggedinuser=this.obj_user;
				objcontent.dmsassociated=this.obj_associated;

				objcontent.storagetype=this.storagetype;
				objcontent.repositoryid=this.repositoryid;
				objcontent.contenttypeid=this.contenttypeid;
				objcontent.load(str_contentguid);
				if(objcontent.ifexists==true)
				{
					byt_content=objcontent.content;
				}
				objcontent.Dispose();
				objcontent=null;
			}
			catch(Exception ex)
			{
				errorlogger.logerror(ex);
			}
			return byt_content;
		}

		/// <summary>
		/// contentlength
		/// </summary>
		public long contentlength
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// This method returns the mime-type
		/// </summary>
		public string contenttype
		{
			get
			{
				// Always reports JPEG once a row is loaded, whatever the file extension.
				if(this.ifexists==true)
				{
					return "image/jpeg";
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// viewersetting
		/// </summary>
		public Fendetec.DMS.viewersetting viewersetting
		{
			get
			{
				// Built once on first access from fixed values, without touching the database.
				if(obj_viewersetting==null)
				{
					loadviewersetting();
				}
				return obj_viewersetting;
			}
		}

		/// <summary>
		/// This method loads the viewersettings
		/// </summary>
		/// <returns>0 if success else -1</returns>
		private int loadviewersetting()
		{
			int int_retval=0;
			try
			{
				obj_viewersetting=new viewersetting();
				obj_viewersetting.fileurl="";
				obj_viewersetting.fileurlexist=false;
				obj_viewersetting.mimetype="image/jpeg";
				obj_viewersetting.defaultdisposition="inline";
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Dms.Sqlstorage.sqlfile.loadviewersetting","");
				int_retval=-1;
			}
			return int_retval;
		}

		/// <summary>
		/// This method returns string value of the disposition code
		/// </summary>
		/// <param name="str_data">0 or 1</param>
		/// <returns>attachment or inline</returns>
		private string defaultdisposition(string str_data)
		{
			// Example: "0", "" or "abc" give "inline", while "1" or "7" give "attachment".
			string str_retval="attachment";
			int int_value=0;
			if(!int.TryParse(str_data,out int_value))
			{
				int_value=0;
			}
			if(int_value==0)
			{
				str_retval="inline";
			}
			return str_retval;
		}

		/// <summary>
		/// This method updates the content to currentversion
		/// </summary>
		/// <param name="byt_content">content</param>
		/// <param name="long_startindex">0 to update for complete update</param>
		/// <param name="long_contentlength">length of the content</param>
		/// <param name="str_contenttype">contenttype</param>
		/// <param name="str_extension">extension</param>
		/// <returns>always 0</returns>
		public int update(ref byte[] byt_content,long long_startindex,long long_contentlength,string str_contenttype,string str_extension)
		{
			int int_retval=0;
			return int_retval;
		}

		/// <summary>
		/// This method updates the content to existing thumbnail
		/// </summary>
		/// <param name="byt_content">image</param>
		/// <param name="long_contentlength">contentlength</param>
		/// <param name="str_contenttype">content type</param>
		/// <param name="str_extension">extension</param>
		/// <returns>always 0</returns>
		public int update(ref byte[] byt_content,long long_contentlength,string str_contenttype,string str_extension)
		{
			int int_retval=0;
			
			return int_retval;
		}

		/// <summary>
		/// This method raises a workflow event
		/// </summary>
		/// <param name="str_actionid">actionid of the action to be performed</param>
		/// <returns>always 0</returns>
		public int raisevent(string str_actionid)
		{
			int int_retval=0;
			return int_retval;
		}

		/// <summary>
		/// This method adds a content
		/// </summary>
		/// <param name="str_contentid">contentguid to be created</param>
		/// <param name="long_contentlength">content length</param>
		/// <param name="str_contenttype">mime type</param>
		/// <param name="str_extension">contents extension</param>
		/// <returns>always 0</returns>
		public int addcontent(string str_contentid,long long_contentlength,string str_contenttype,string str_extension)
		{
			int int_retval=0;
			return int_retval;
		}
			
		/// <summary>
		/// This method loads the thumbnail object based on objectid and objecttype
		/// </summary>
		/// <param name="str_thumbid">thumbnail to be loaded</param>
		/// <param name="str_objectid">objectid for which thumbnail need to be loaded</param>
		/// <param name="str_objecttype">objecttype</param>
		/// <returns>0 if success else -1</returns>
		public int loadbyobject(string str_thumbid,string str_objectid,string str_objecttype)
		{
			string str_sql="";
			int int_retval=-1;
			try
			{
				// Clears the previous row first so a failed load leaves ifexists false. The left
				// join returns a row for any existing thumb_id even with no link to this object,
				// so ifexists can be true while filename and contentguid are "". An unknown
				// thumb_id returns no row.
				close();
				str_sql="select "+this.selectedcolumns+" "+
						"from "+obj_db.defaultdb+"kb_thumbnails kb_thumbnails "+obj_db.nolock+" "+
						"left outer join "+obj_db.datadb+"kb_file_thumbnails kb_file_thumbnails "+obj_db.nolock+" "+
						"on kb_file_thumbnails.object_id='"+(str_objectid??"").Replace("'","''")+"' and kb_file_thumbnails.object_type='"+(str_objecttype??"").Replace("'","''")+"' and kb_file_thumbnails.thumb_id=kb_thumbnails.thumb_id "+
						"where kb_thumbnails.thumb_id='"+(str_thumbid??"").Replace("'","''")+"'";
				int_retval=obj_db.GetDataSet(str_sql,out this.obj_dataset);
				if(int_retval!=0)
				{
					return int_retval;
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Dms.Sqlstorage.thumbnail.loadbyobject",str_sql);
				int_retval=-1;
			}
			return int_retval;
		}

		/// <summary>
		/// This method updates the status of this thumbnail
		/// </summary>
		/// <param name="int_taskstatus">0=not avaialble,1=in progress,2-available,3-queue</param>
		/// <returns>0 if success else -1</returns>
		public int updatestatus(int int_taskstatus)
		{
			// Keys on the values given to the objectid and objecttype setters, not on the loaded
			// row, so those setters must be called first. It updates the link row if one exists
			// and otherwise inserts one with a fresh contentguid, empty file_name and
			// rendor_original 0.
			int int_retval=0;
			string str_sql="";
			string str_count="";
			try
			{
				str_sql="Select Count(*) from "+obj_db.datadb+"kb_file_thumbnails "+obj_db.nolock+" "+
						"where object_id='"+(this.str_objectid??"").Replace("'","''")+"' and object_type='"+(this.str_objecttype??"").Replace("'","''")+"' and thumb_id='"+(this.id??"").Replace("'","''")+"' ";
				int_retval=obj_db.GetSingleValue(str_sql,0,out str_count);
				if(int_retval!=0)
				{
					return int_retval;
				}
				if(Convert.ToInt32(str_count)>0)
				{
					str_sql="update "+obj_db.datadb+"kb_file_thumbnails "+obj_db.rowlock+" set task_status="+int_taskstatus+"  where "+
						"object_id='"+this.str_objectid.Replace("'","''")+"' and object_type='"+this.str_objecttype.Replace("'","''")+"' and thumb_id='"+this.id.Replace("'","''")+"' ";
					int_retval=obj_db.Execute(str_sql);
				}
				else
				{
					string str_contentguid=System.Guid.NewGuid().ToString();
					str_sql="insert into "+obj_db.datadb+"kb_file_thumbnails "+obj_db.rowlock+" (object_id,object_type,thumb_id,file_name,rendor_original,task_status,contentguid) values "+
						"('"+this.str_objectid.Replace("'","''")+"','"+this.str_objecttype.Replace("'","''")+"','"+(this.id??"").Replace("'","''")+"','',0,"+int_taskstatus+",'"+str_contentguid+"')";
					int_retval=obj_db.Execute(str_sql);
				}
				// Reloads so that the getters, which update, checkcontent and trash depend on, see
				// the link row. The returned code is the one from this reload.
				int_retval=loadbyobject(this.id,this.str_objectid,this.str_objecttype);

			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Dms.Sqlstorage.thumbnail.updatestatus",str_sql);
				int_retval=-1;
			}
			return int_retval;
		}
		/// <summary>
		/// This method creates the thumbnail
		/// </summary>
		/// <param name="str_filename">file name</param>
		/// <param name="byt_content">content</param>
		/// <param name="int_renderoriginal">render original</param>
		/// <param name="int_taskstatus">task status</param>
		/// <returns>0 if success else -1</returns>
		public int createthumbnails(string str_filename,ref byte[] byt_content,int int_renderoriginal,int int_taskstatus)
		{
			int int_retval=0;
			string str_sql="";
			string str_tmpfilename="";
			long long_contentlength=0;
			try
			{
				// A nonzero renderoriginal skips storing any bytes and only records the file name
				// and status.
				if(int_renderoriginal==0)
				{
					if(this.storagetype==2)
					{
						if(this.filestoragepath!="")
						{
							Fendetec.DMS.SqlStorage.fileoperation objfile=new fileoperation();
							objfile.db=this.db;
							objfile.loggedinuser=this.loggedinuser;
                            // Type 2 writes the bytes to disk as _thumbnail\str_filename under
                            // storagepath.
                            str_tmpfilename = filestoragepath + "\\" + str_filename;
							int_retval=objfile.updatefile(str_tmpfilename,ref byt_content);
							objfile.Dispose();
							if(int_retval!=0)
							{
								return int_retval;
							}
						}
					}
					else
					{
						string str_extension=glbfunctions.getFileExtension(str_filename);
						if(byt_content!=null)
						{
							long_contentlength=byt_content.Length;
						}
						string str_contentguid=this.contentguid;
						// checkcontent may create a content record and write its guid to the link
						// row, reloading this object. contentguid is therefore read again
						// afterwards.
						checkcontent(str_filename,str_contentguid);
						str_contentguid=this.contentguid;
						sqlcontent objcontent=new sqlcontent();
						objcontent.db=this.obj_db;
						objcontent.loggedinuser=this.obj_user;
						objcontent.dmsassociated=this.obj_associated;

						objcontent.storagetype=this.storagetype;
						objcontent.storagepath=this.storagepath;
						objcontent.repositoryid=this.repositoryid;
						objcontent.contenttypeid=this.contenttypeid;
						objcontent.load(str_contentguid);												
						if(objcontent.ifexists==true)
						{
							objcontent.update(ref byt_content,long_contentlength,this.contenttype,str_extension);
						}
						objcontent.Dispose();
						objcontent=null;
					}
				}
				int_retval=update(str_filename,int_renderoriginal,int_taskstatus);
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Dms.Sqlstorage.thumbnail.createthumbnails",str_sql);
				int_retval=-1;
			}
			return int_retval;
		}

		/// <summary>
		/// This method updates the thumbnail
		/// </summary>
		/// <param name="str_filename">file name</param>
		/// <param name="int_renderoriginal">render original</param>
		/// <param name="int_taskstatus">task status</param>
		/// <returns>0 if success else -1</returns>
		private int update(string str_filename, int int_renderoriginal,int int_taskstatus)
		{
			int int_retval=-1;
			string str_sql="";
			// Matches on the loaded row's ids. These are "" when no link row was loaded, and then
			// no row matches.
			try
			{
				str_sql="update "+obj_db.datadb+"kb_file_thumbnails "+obj_db.rowlock+" set file_name='"+str_filename.Replace("'","''")+"',rendor_original="+int_renderoriginal+",task_status="+
					int_taskstatus+"  where object_id='"+this.objectid.Replace("'","''")+"' and object_type='"+this.objecttype.Replace("'","''")+"' and thumb_id='"+this.id.Replace("'","''")+"' ";
				int_retval=obj_db.Execute(str_sql);
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Dms.Sqlstorage.thumbnail.update",str_sql);
				int_retval=-1;
			}
			return int_retval;
		}

		/// <summary>
		/// This method creates the content
		/// </summary>
		/// <param name="str_filename">file name</param>
		/// <param name="str_contentguid">contentguid, will be blank if content is null</param>
		/// <returns>0 if success else -1</returns>
		public int checkcontent(string str_filename,string str_contentguid)
		{
			string str_sql="";
			bool ifnew=false;
			int int_retval=-1;
			try
			{
				sqlcontent objcontent=new sqlcontent();
				objcontent.db=this.obj_db;
				objcontent.loggedinuser=this.obj_user;
				objcontent.dmsassociated=this.obj_associated;

				objcontent.storagetype=this.storagetype;
				objcontent.storagepath=this.storagepath;
				objcontent.repositoryid=this.repositoryid;
				objcontent.contenttypeid=this.contenttypeid;
				// A blank guid gets a new one. A guid given with no content record behind it is
				// reused for the new record.
				if(str_contentguid=="" || str_contentguid==null)
				{
					ifnew=true;
					str_contentguid=System.Guid.NewGuid().ToString();
				}
				else
				{
					int_retval=objcontent.load(str_contentguid);
					if(int_retval!=0)
					{
						return int_retval;
					}
					if(objcontent.ifexists==false)
					{
						ifnew=true;
					}
				}
				

				if (ifnew==true)
				{
					// The record starts with length 0 and an empty type; the caller supplies the
					// bytes afterwards. The file name is passed in the extension slot.
					int_retval=objcontent.addcontent(str_contentguid,0,"",str_filename);
					if(int_retval!=0)
					{
						return int_retval;
					}
					str_sql="update "+obj_db.datadb+"kb_file_thumbnails "+obj_db.rowlock+" set contentguid='"+str_contentguid.Replace("'","''")+
							"' where "+
							"object_id='"+this.objectid.Replace("'","''")+"' and object_type='"+this.objecttype.Replace("'","''")+"' and thumb_id='"+(this.id??"").Replace("'","''")+"'";
					int_retval=obj_db.Execute(str_sql);
					if(int_retval!=0)
					{
						return int_retval;
					}
					// Reloads so that contentguid returns the guid just stored.
					int_retval=this.loadbyobject(this.id,this.objectid,this.objecttype);

				}
				objcontent.Dispose();
				objcontent=null;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.DMS.sqlfileversion.checkcontent",str_sql);
				int_retval=-1;
			}
			return int_retval;
		}

		/// <summary>
		/// This method moves a content to basedirectory
		/// </summary>
		/// <param name="str_path">storage path for content</param>
		/// <returns>0 if success else -1</returns>
		public int moveto(string str_path)
		{
			int int_retval=0;
			Fendetec.DMS.SqlStorage.fileoperation objfile=null;
			try
			{
				// A blank filename does nothing and returns 0.
				if(this.filename!="" && this.filename!=null)
				{
					objfile=new fileoperation();
					objfile.db=this.db;
					objfile.loggedinuser=this.loggedinuser;
					// The target _thumbnail folder is created before the move. storagepath is not
					// changed, so filefullpath still points to the old place until the caller
					// updates it.
					objfile.createpath(str_path+"\\_thumbnail");
					int_retval=objfile.movefile(filefullpath,str_path+"\\_thumbnail\\"+this.filename);
					objfile.Dispose();
				}
				objfile=null;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Dms.Sqlstorage.thumbnail.movetobin","");
				int_retval=-1;
				if(objfile!=null)
				{
					objfile.Dispose();
				}
				objfile=null;
			}
			finally
			{
				if (objfile!=null)
				{
					objfile.Dispose();
				}
				objfile=null;
			}
			return int_retval;
		}


		/// <summary>
		/// This method restores a content from recyclebin
		/// </summary>
		/// <param name="str_path">storage path of the recyclebin(_Bin) from where content will be restored</param>
		/// <returns>0 if success else -1</returns>
		public int restorefrombin(string str_path)
		{
			int int_retval=0;
			Fendetec.DMS.SqlStorage.fileoperation objfile=null;
			try
			{
				if(this.filename!="" && this.filename!=null)
				{
					objfile=new fileoperation();
					objfile.db=this.db;
					objfile.loggedinuser=this.loggedinuser;
					// The source is the file directly under str_path, without a _thumbnail
					// subfolder, and it is moved back to the current filefullpath.
					int_retval=objfile.movefile(str_path+"\\"+this.filename,filefullpath);
					objfile.Dispose();
				}
				objfile=null;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Dms.Sqlstorage.thumbnail.restorefrombin","");
				int_retval=-1;
				if(objfile!=null)
				{
					objfile.Dispose();
				}
				objfile=null;
			}
			finally
			{
				if (objfile!=null)
				{
					objfile.Dispose();
				}
				objfile=null;
			}
			return int_retval;
		}
		/// <summary>
		/// This method trashes the thumbnail
		/// </summary>
		/// <returns>0 if success else -1</returns>
		public int trash()
		{			
			string str_sql=string.Empty;
			int int_retval=0;
			try
			{
				// When nothing is loaded this does nothing and returns 0. Content is trashed
				// before the link row is deleted. The size row in kb_thumbnails is left untouched.
				if(ifexists==true)
				{
					int_retval=trashfilesystem();
					if(int_retval!=0)
					{
						return int_retval;
					}

					str_sql="delete from "+obj_db.datadb+"kb_file_thumbnails "+obj_db.rowlock+" "+
							"where object_id = '"+objectid.Replace("'","''")+"' and object_type = '"+objecttype.Replace("'","''")+"' and thumb_id = '"+id.Replace("'","''")+"' ";
					int_retval=obj_db.Execute(str_sql);
					if(int_retval!=0)
					{
						return int_retval;
					}
				}

			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.DMS.SqlStorage.thumbnail.trash",str_sql);
			int_retval=-1;
			}
			return int_retval;
		}
		/// <summary>
		/// This method trashes the thumbnail content on trash
		/// </summary>
		/// <returns>0 if success else -1</returns>
		private int trashfilesystem()
		{
			int int_retval=0;
			try
			{
				// Goes through sqlcontent whatever the storage type. Errors here are only logged,
				// and the method returns 0.
				sqlcontent objcontent=new sqlcontent();
				objcontent.db=this.obj_db;
				objcontent.loggedinuser=this.obj_user;
				objcontent.dmsassociated=this.obj_associated;

				objcontent.storagetype=this.storagetype;
				objcontent.repositoryid=this.repositoryid;
				objcontent.contenttypeid=this.contenttypeid;
				objcontent.load(this.contentguid);
				if(objcontent.ifexists==true)
				{
					objcontent.trash();
				}
				objcontent.Dispose();
				objcontent=null;

				if(int_retval!=0)
				{
					return int_retval;
				}
				int_retval=0;
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.DMS.SqlStorage.thumbnail.trashfilesystemcontent","");
			}
			return int_retval;
		}
		/// <summary>
		/// This method exports and xml representation of thumbnail properties for migration purpose
		/// </summary>
		/// <param name="str_xml">output xml</param>
		/// <returns>0 if success else -1</returns>
		public int export(out string str_xml)
		{
			str_xml="";
			int int_retval=0;
			string str_contentxml="";
			try
			{
				// With no filename nothing is exported, str_xml stays "" and 0 is returned.
				if(filename!=null && filename!="")
				{
					str_xml="<Object id=\""+glbfunctions.encodexml(this.id)+"\" oid=\""+
						glbfunctions.encodexml(this.objectid)+"\" otype=\""+glbfunctions.encodexml(this.objecttype)+"\" type=\"2020\" >";
					int_retval=getthumbcontentxml(out str_contentxml);
					if(int_retval!=0)
					{
						return int_retval;
					}
					str_xml+=str_contentxml;
					str_xml+="</Object>";
				}
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Dms.Sqlstorage.thumbnail.export","");
				int_retval=-1;
			}
			return int_retval;
		}

		/// <summary>
		/// gets the filesystem content
		/// </summary>
		/// <returns>a byte[] of content</returns>
		private byte[] getfilesystemcontent()
		{
			return glbfunctions.readByteArrayFromFile(this.filefullpath);
		}

		/// <summary>
		/// This method exports and xml representation of content only
		/// </summary>
		/// <param name="str_contentxml">xml content</param>
		/// <returns>0 if success else -1</returns>
		private int getthumbcontentxml(out string str_contentxml)
		{
			str_contentxml="";
			int int_retval=0;

			try
			{
				// Storage type 1 reads the database content and any other type reads from disk. A
				// null array throws on Length and is reported as -1.
				byte[] byt_content=(this.storagetype==dmsconstants.DMS_STORAGE_DB)?getdbcontent():getfilesystemcontent();
				string str_content=Convert.ToBase64String(byt_content,0,byt_content.Length);
				string str_path=this.filefullpath.Replace("\\"+this.filename,"");
				// The bytes are Base64 encoded, then XML-encoded so they fit inside an attribute
				// value.
				str_contentxml="<Content content=\""+glbfunctions.encodexml(str_content)+"\" filename=\""+glbfunctions.encodexml(this.filename)+"\"></Content>";
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"Fendetec.Dms.Sqlstorage.sqlfileversion.getthumbcontentxml","");
				int_retval=-1;
			}
			return int_retval;
		}

		/// <summary>
		/// This method loads the thumbnail sizes
		/// </summary>
		/// <param name="obj_ds">DataSet</param>
		/// <returns>0 if success else -1</returns>
		public int getthumbnailsize(out DataSet obj_ds)
		{
			int int_retval=-1;
			obj_ds=null;
			string str_sql="";
			try
			{
				// Returns every defined size, not only those linked to this object.
				str_sql="select thumb_id,thumb_text from "+obj_db.defaultdb+"kb_thumbnails "+obj_db.nolock+"";
				int_retval=obj_db.GetDataSet(str_sql,out obj_ds);
			}
			catch(Exception ex)
			{
				obj_db.logerror(ex,"getthumbnailsize",str_sql);
				int_retval=-1;
			}
			return int_retval;
		}

        /// <summary>
        /// dispose method
        /// </summary>
        public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// closes the resorset
		/// </summary>
		private void close()
		{
			if(this.obj_dataset!=null)
			{
				this.obj_dataset.Dispose();
			}
			this.obj_dataset=null;
		}

		/// <summary>
		/// Overridden disposed method called by dispose method
		/// </summary>
		/// <param name="disposedStatus">true=disposing</param>
		protected virtual void Dispose(bool disposedStatus)
		{
			// Only an explicit Dispose releases the dataset and references. The finalizer path and
			// repeat calls do nothing.
			if(!this.IsDisposed)
			{
				if(disposedStatus)
				{
					this.obj_associated=null;
					if(this.obj_dataset!=null)
					{
						this.obj_dataset.Dispose();
					}
					this.obj_dataset=null;
					obj_user=null;
					obj_db=null;
					this.IsDisposed=true;
				}
			}
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~thumbnail()
		{
			Dispose(false);
		}
	}
}
