/*
 * Represents one row of the table that links a template to a titled file, and keeps that row in a
 * private DataSet. The row is filled either by load, which runs a SQL query through the db object,
 * or by datarow, which copies a row from an existing result. The caller must set db and
 * loggedinuser before calling any method. id, templateid, title and fileid read columns of that
 * row, and edit, delete, uploadcontent and updatecontent act on it. uploadcontent finds the
 * template's storage box and folder, creates a file there, and writes the file's id back onto the
 * row inside one transaction. Methods return int status codes and treat 0 as success.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Security;
using System.Data;
namespace Fendetec.DMS
{
	public class templatefile:IDisposable
	{
        #region -------------------------------Attributes-----------------------------------
        /// <summary>
        /// Every query and every helper object created here uses this connection. Methods call it
        /// without a null check, so it must be assigned first.
        /// </summary>
        private Fendetec.Util.karomidb obj_db = null;
        /// <summary>
        /// Passed on to helper objects. add also uses its user_kid to generate the new item id.
        /// </summary>
        private Fendetec.Security.user obj_user = null;
        /// <summary>
        /// Holds the single loaded row. It is null until load or datarow runs, so ifexists is false
        /// before then.
        /// </summary>
        private DataSet obj_dataset = null;
        private bool IsDisposed = false;
		#endregion-----------------------------------------------------------------------------
		#region -------------------------------Constructor---------------------------------
        public templatefile()
		{ }
		#endregion-----------------------------------------------------------------------------
		public Fendetec.Util.karomidb db
		{
			get{return obj_db;}
			set{obj_db=value;}
		}
		public Fendetec.Security.user loggedinuser
		{
			get{return obj_user;}
			set{obj_user=value;}
		}
        /// <summary>
        /// Clone copies only the schema, so after ImportRow the dataset holds just this one row.
        /// The parent dataset must have at least one table.
        /// </summary>
        internal void datarow(ref DataSet obj_parentdataset,ref DataRow obj_row)
		{
			obj_dataset=obj_parentdataset.Clone();
			obj_dataset.Tables[0].ImportRow(obj_row);
		}
		/// <summary>
		/// Gate for every method that changes data: true only when a dataset is loaded and its
		/// first table has a row.
		/// </summary>
		public bool ifexists
		{
			get
			{
				if(obj_dataset!=null)
				{
					if(obj_dataset.Tables[0].Rows.Count>0)
					{
						return true;
					}
				}
				return false;
			}
		}
		/// <summary>
		/// These accessors read row 0 by position, matching the first four entries of
		/// selectedcolumn (item_id, template_id, title, file_id). Reordering that list changes what
		/// they return.
		/// </summary>
		public string id
		{
			get
			{
				if(ifexists)
					return obj_dataset.Tables[0].Rows[0][0].ToString();
                	return null;
			}
		}
        public string templateid
		{
			get
			{
				if(ifexists)
                    return obj_dataset.Tables[0].Rows[0][1].ToString();
                return null;
			}
		}
		public string title
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][2].ToString();
                return null;
            }
		}
		public string fileid
        {
            get
            {
                if (ifexists)
                    return obj_dataset.Tables[0].Rows[0][3].ToString();
                return null;
            }
		}
		/// <summary>
		/// Positions 4 and 5 (kb_file.title and template_url) are fetched by load but no accessor
		/// here exposes them.
		/// </summary>
		public string selectedcolumn
		{
			get
			{
                return "kb_template_files.item_id,kb_template_files.template_id,kb_template_files.title,kb_template_files.file_id,kb_file.title,kb_template.template_url";
			}
		}
		/// <summary>
		/// Maps item rows onto a shared column shape. item_id fills both primaryid and objectid,
		/// and title fills both objectname and displayname. mode and module_linked are constant 0,
		/// and objecttype and moduleid are the constant '0011'.
		/// </summary>
		public string allobjectscolumn
		{
			get
			{
               return "kb_template_files.item_id \"primaryid\",kb_template_files.item_id \"objectid\",kb_template_files.title \"objectname\",kb_template_files.title \"displayname\",portal_user.user_lastname \"createdby\",kb_template.addeddate \"createddate\",0 \"mode\",0 \"module_linked\",cast('0011' as varchar(20)) \"objecttype\",cast('0011' as varchar(20)) \"moduleid\"";
			}
		}
        /// <summary>
        /// Takes item ids from the first column of table 0 of obj_ds and returns the matching rows
        /// in the shared object shape, ordered by title. For example, rows "A" and "B" give the
        /// list 'A' , 'B'. With no input rows no query runs, the method returns -1 and obj_tempds
        /// stays null.
        /// </summary>
        public int getobjects(ref DataSet obj_ds, out DataSet obj_tempds)
        {
            obj_tempds = null;
            string str_query = "";
            string str_objectids = "";
            int int_flag = -1;
            try
            {
                if (obj_ds.Tables[0].Rows.Count > 0)
                {
                    for (int int_cnt = 0; int_cnt < obj_ds.Tables[0].Rows.Count; int_cnt++)
                    {
                        // Single quotes inside each id are doubled so that a value cannot close
                        // the SQL literal.
                        if (int_cnt == 0)
                            str_objectids = "'" + obj_ds.Tables[0].Rows[int_cnt][0].ToString().Replace("'", "''") + "'";
                        else if (int_cnt != 0)
                            str_objectids = str_objectids + " , '" + obj_ds.Tables[0].Rows[int_cnt][0].ToString().Replace("'", "''") + "'";
                    }
                }
                if (obj_ds.Tables[0].Rows.Count > 0)
                {
                    // The IN filter is part of the inner join condition on portal_user. Because it
                    // is an inner join, it still filters the result, and items whose template has
                    // no matching addedby user are left out.
                    str_query = "select " + allobjectscolumn + " from " + obj_db.datadb + "kb_template_files kb_template_files " + obj_db.nolock + "inner join " + obj_db.datadb + "kb_template kb_template" + obj_db.nolock + "on kb_template.template_id = kb_template_files.template_id inner join " + obj_db.sessiondb + "portal_user portal_user" + obj_db.nolock + "on portal_user.user_kid = kb_template.addedby and kb_template_files.item_id in (" + str_objectids + ") order by kb_template_files.title";
                    int_flag = obj_db.GetDataSet(str_query, out obj_tempds);
                    // On success control falls through, and int_flag (0) is returned.
                    if (int_flag != 0)
                        return int_flag;
                }
            }
            catch (Exception ex_error)
            {
                obj_db.logerror(ex_error, "Fendetec.DMS.templatefile.getobjects", str_query);
                int_flag = -1;
            }
            return int_flag;
        }
		/// <summary>
		/// Replaces the held row with the item whose item_id matches. The left join keeps the row
		/// even when no kb_file matches file_id. If nothing matches, ifexists becomes false. An
		/// exception, for example from a null id, is logged and returns -1 unless GetDataSet had
		/// already set the flag.
		/// </summary>
		public int load(string str_itemid)
		{
			string str_query="";
			int int_flag=-1;
			try
			{
				
                str_query = "select " + selectedcolumn + " from " + obj_db.datadb + "kb_template_files kb_template_files" + obj_db.nolock + " inner join " + obj_db.datadb + "kb_template kb_template" + obj_db.nolock + " on kb_template_files.item_id='" + str_itemid.Replace("'", "''") + "' and kb_template_files.template_id=kb_template.template_id left outer  join " + obj_db.datadb + "kb_file kb_file" + obj_db.nolock + " on  kb_file.fileid = kb_template_files.file_id ";
                int_flag = obj_db.GetDataSet(str_query, out obj_dataset);
					
				}
				catch(Exception ex_error)
				{
                    obj_db.logerror(ex_error, "Fendetec.DMS.templatefile1.load", str_query);
				}
				return int_flag;
		}
		/// <summary>
		/// Inserts a new link row for a template and returns a freshly loaded instance in
		/// obj_tfile. Each parameter is checked with ValidateParameter before any query runs, with
		/// 30 and 200 passed as the limits. Failures return 204512 or 204509.
		/// </summary>
		public int add(string str_templateid,string str_title,out templatefile obj_tfile)
		{
            obj_tfile = null;
			string str_query="";
			string str_itemid="";
			string str_rowcount="";
			int int_rowcount=-1;
            int int_flag = -1;
			try
			{
				if(!Fendetec.Util.glbfunctions.ValidateParameter(str_templateid,true,true,true,30))
				{
					return 204512;
				}
				if(!Fendetec.Util.glbfunctions.ValidateParameter(str_title,true,true,true,200))
				{
					return 204509;
				}
                // Duplicate check: a title may appear only once per template. The N prefix keeps
                // the title as Unicode.
                str_query = "Select Count(*) from " + obj_db.datadb + "kb_template_files " + obj_db.nolock + "Where title = N'" + str_title.Replace("'", "''") + "' and template_id='" + str_templateid.Replace("'", "''") + "'";
				int_flag=obj_db.GetSingleValue(str_query,0,out str_rowcount);
				if(int_flag!=(int)0)
				{
					return int_flag;
				}
				// TryParse sets int_rowcount to 0 when parsing fails, so a count that cannot be
				// read counts as no duplicate.
				int.TryParse(str_rowcount,out int_rowcount);
				if(int_rowcount>0)
				{
					return 204507;
				}
				str_itemid=Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid);
                // file_id is left unset here. uploadcontent fills it later.
                str_query = "Insert into " + obj_db.datadb + "kb_template_files" + obj_db.rowlock + "(item_id,template_id,title) values ('" + str_itemid + "','" + str_templateid.Replace("'", "''") + "',N'" + str_title.Replace("'", "''") + "')";
				int_flag=obj_db.Execute(str_query);
				if(int_flag!=(int)0)
				{
					return int_flag;
				}
                // The new instance shares this connection and user. The return value of load is
                // not checked, so add's result reflects the insert only.
                obj_tfile = new templatefile();
                obj_tfile.db = obj_db;
                obj_tfile.loggedinuser = obj_user;
                obj_tfile.load(str_itemid);
			}
			catch (Exception ex_error)
			{
                obj_db.logerror(ex_error, "Fendetec.DMS.templatefile.add", str_query);
				int_flag=-1;
			}
			return int_flag;
		}
		/// <summary>
		/// Renames the held row. The duplicate check excludes this row's own item_id, so saving an
		/// unchanged title passes: for title "X" on item 5, only other items titled "X" in the
		/// template count.
		/// </summary>
		public int edit(string str_title)
		{
			string str_query="";
			string str_rowcount="";
			int int_rowcount=-1;
			int int_flag=-1;
			try
			{
				
				if(!ifexists)
				{
					return 204510;
				}
				if(!Fendetec.Util.glbfunctions.ValidateParameter(str_title,true,true,true,200))
				{
					return 204501;
				}
                str_query = "Select Count(*) from " + obj_db.datadb + "kb_template_files " + obj_db.nolock + "Where title = N'" + str_title.Replace("'", "''") + "' and template_id = '" + templateid.Replace("'", "''") + "' and item_id <> '" + id.Replace("'", "''") + "'";
				int_flag=obj_db.GetSingleValue(str_query,0,out str_rowcount);
				if(int_flag!=(int)0)
				{
					return int_flag;
				}
				int.TryParse(str_rowcount,out int_rowcount);
				if(int_rowcount>0)
				{
					return 204511;
				}
                // Only the database row changes. The in-memory title keeps its old value until
                // load runs again.
                str_query = "Update " + obj_db.datadb + "kb_template_files " + obj_db.rowlock + "set title = N'" + str_title.Replace("'", "''") + "' Where template_id = '" + templateid.Replace("'", "''") + "' and item_id = '" + id.Replace("'", "''") + "'";
				int_flag=obj_db.Execute(str_query);
				
			}
			catch (Exception ex_error)
			{
                obj_db.logerror(ex_error, "Fendetec.DMS.templatefile.edit", str_query);
				int_flag=-1;
			}
			return int_flag;
		}
		/// <summary>
		/// Looks up the storage targets first, outside the transaction. It then creates and fills
		/// the file and sets file_id inside one transaction, so both are committed or neither is.
		/// </summary>
		public int uploadcontent(byte[] bytcontent,long long_contentlength,string str_contenttype,string str_filename)
		{
			string str_query="";
			string str_fileid="";
			string str_sqlfolderid="";
			string str_tfboxid="";
			string str_tffolderid="";
			string str_tfcontenttypeid="";
			int int_flag=-1;
			// Records whether begintran ran, so the catch block rolls back only a transaction that
			// was actually opened.
			bool bool_intran=false;
			try
			{
				
				if(!ifexists)
				{
					return 204510;
				}
				// The first out value is the repository id from getdmsobjects. It is held here as
				// str_sqlfolderid and passed on as addcontent's str_repositoryid.
				int_flag=gettemplatedetail(out str_sqlfolderid,out str_tfboxid,out str_tffolderid,out str_tfcontenttypeid);
				if(int_flag!=0)
				{
					return int_flag;
				}

				obj_db.begintran();
				bool_intran=true;
				 int_flag=addcontent(str_sqlfolderid,str_tfboxid,str_tffolderid,str_tfcontenttypeid,bytcontent,long_contentlength,str_contenttype,str_filename,out str_fileid);
				 if (int_flag == 0)
				 {
				     // Links the new file to this row. The in-memory fileid is not refreshed.
				     str_query = "Update " + obj_db.datadb + "kb_template_files" + obj_db.rowlock + "set file_id='" + str_fileid.Replace("'", "''") + "' where item_id='" + id.Replace("'", "''") + "'";
				     int_flag = obj_db.Execute(str_query);
				     if (int_flag == 0)
				     {
				         obj_db.committran();
				     }
				     else
				     {
				         obj_db.rollbacktran();
				     }
				 }
				 else
				 {
				     obj_db.rollbacktran();
				 }
				
			}
			catch (Exception ex_error)
			{
				if(bool_intran)
				{
					obj_db.rollbacktran();
				}
                obj_db.logerror(ex_error, "Fendetec.DMS.templatefile.uploadcontent", str_query);
				int_flag=-1;
			}
			return int_flag;
		}
		/// <summary>
		/// Loads the template named by this row's templateid and reads its box id, content type id
		/// and folder virtual path. It then asks sqlrepository to resolve that path into a
		/// repository id and folder id. The other values it returns (folder id, path, box id) are
		/// discarded. A missing template gives 204506.
		/// </summary>
		private int gettemplatedetail(out string str_repositoryid,out string str_tfboxid,out string str_tffolderid,out string str_tfcontenttypeid)
		{
			str_tfboxid="";
			str_tffolderid="";
			str_tfcontenttypeid="";
            str_repositoryid = "";
			Fendetec.DMS.template obj_template=null;
			Fendetec.DMS.SqlStorage.sqlrepository obj_sqlrepository=null;
			string str_tffoldervpath="";
			string str_sqlfolderid="";
            string str_boxid = "";
            string str_foldervpath = "";
			int int_flag=-1;
			try
			{
				obj_template=new Fendetec.DMS.template();
				obj_template.db=obj_db;
				obj_template.loggedinuser=obj_user;
				int_flag=obj_template.load(templateid);
				if(obj_template.ifexists)
				{
					str_tfboxid=obj_template.tfboxid;
                    str_tfcontenttypeid = obj_template.tfcontenttypeid;
					str_tffoldervpath=obj_template.tffoldervpath;
					obj_sqlrepository=new Fendetec.DMS.SqlStorage.sqlrepository();
					obj_sqlrepository.db=obj_db;
					obj_sqlrepository.loggedinuser=obj_user;
                    int_flag = obj_sqlrepository.getdmsobjects(str_tffoldervpath, out str_sqlfolderid, out str_repositoryid, out  str_foldervpath, out str_tffolderid, out str_boxid);
					// Disposed and set to null at once, so the finally block does not dispose it
					// again.
					obj_sqlrepository.Dispose();
					obj_sqlrepository=null;
				}
				else
				{
					int_flag=204506;
				}
                obj_template.Dispose();
                obj_template = null;
			}
			catch(Exception ex_error)
			{
				// Errors here go to errorlogger rather than db.logerror, so the failing query is
				// not recorded.
				Fendetec.Util.errorlogger.logerror(ex_error);
				int_flag=-1;
			}
			finally
			{
				if(obj_sqlrepository!=null)
				{
					obj_sqlrepository.Dispose();
				}
				obj_sqlrepository=null;
                if (obj_template != null)
                {
                    obj_template.Dispose();
                }
                obj_template = null;
			}
			return int_flag;
		}
		/// <summary>
		/// Creates a file in the template's box. The order is: load the box, build metadata, add
		/// the file, write its bytes, then check it in. The check-in result becomes the return
		/// value. A missing box gives 201004.
		/// </summary>
		private int addcontent(string str_repositoryid,string str_tfboxid,string str_tffolderid,string str_tfcontenttypeid,byte[] bytcontent,long long_contentlength,string str_contenttype,string str_filename,out string str_fileid)
		{
			str_fileid="";
			Fendetec.DMS.SqlStorage.sqlbox obj_sqlbox=null;
			Fendetec.DMS.SqlStorage.sqlfile obj_sqlfile=null;
			string str_metadataxml="";
			int int_flag=-1;
			try
			{
				obj_sqlbox = new Fendetec.DMS.SqlStorage.sqlbox();
				obj_sqlbox.db=obj_db;
				obj_sqlbox.loggedinuser=obj_user;
				obj_sqlbox.load(str_tfboxid);

				if(obj_sqlbox.ifexists)
				{
					// Fetches the folder's metadata XML for the content type. The object type is
					// passed as the fixed string "2003".
					getmetadata(str_repositoryid,str_tffolderid,"2003",str_tfcontenttypeid,out str_metadataxml);
                    int_flag = obj_sqlbox.addfile(str_tffolderid, str_filename, "", str_tfcontenttypeid, str_metadataxml, 2, out obj_sqlfile);
					if(int_flag!=0)
					{
						return int_flag;
					}
					// The id is set before the content is written, so it is filled even if a later
					// step fails. uploadcontent uses it only when the result is 0.
					str_fileid=obj_sqlfile.id;
					int_flag = obj_sqlfile.updatecontent(bytcontent, long_contentlength, str_contenttype);
					if(int_flag!=0)
					{
						return int_flag;
					}
                    int_flag = obj_sqlfile.checkin("");
					obj_sqlfile.Dispose();
					obj_sqlfile=null;
                    
				}
				else
				{
					int_flag=201004;
				}
				
			}
			catch(Exception ex_error)
			{
				Fendetec.Util.errorlogger.logerror(ex_error);
				int_flag=-1;
			}
			finally
			{
				if(obj_sqlbox!=null)
				{
					obj_sqlbox.Dispose();
				}
				obj_sqlbox=null;
			}
			return int_flag;
		}
		/// <summary>
		/// Builds a metadata object for the given repository, object and content type and returns
		/// its dataxml. On an exception the error is logged, and the result stays an empty string,
		/// so addcontent carries on with empty metadata.
		/// </summary>
		private void getmetadata(string str_repositoryid,string str_folderid,string str_objecttype,string str_contenttypeid,out string str_metadataxml)
		{
			str_metadataxml="";
			Fendetec.DMS.metadata obj_metadata=null;
			try
			{
				obj_metadata = new Fendetec.DMS.metadata();
				obj_metadata.db=obj_db;
				obj_metadata.loggedinuser=obj_user;
				obj_metadata.repositoryid=str_repositoryid;
				obj_metadata.objectid=str_folderid;
				obj_metadata.objecttype=str_objecttype;
				obj_metadata.contenttypeid=str_contenttypeid;
				obj_metadata.load();
				str_metadataxml=obj_metadata.dataxml;
                obj_metadata.Dispose();
                obj_metadata = null;
			}
			catch(Exception ex_error)
			{
				Fendetec.Util.errorlogger.logerror(ex_error);
			}
		}
		/// <summary>
		/// Replaces the bytes of the file this row points to. Inside a transaction it checks the
		/// file out, writes the content and checks it in. Any non-zero step rolls back and returns
		/// that code.
		/// </summary>
		public int updatecontent(byte[] bytcontent,long long_contentlength,string str_contenttype)
		{
			Fendetec.DMS.SqlStorage.sqlfile obj_sqlfile = null;
			Fendetec.DMS.SqlStorage.sqlfileversion obj_version = null;
			int int_flag=-1;
			try
			{
				if(!ifexists)
				{
					return 204510;
				}
				obj_sqlfile = new Fendetec.DMS.SqlStorage.sqlfile();
				obj_sqlfile.db=obj_db;
				obj_sqlfile.loggedinuser=obj_user;
				obj_sqlfile.load(fileid);
				// The transaction starts before the existence check, so the missing-file case
				// (204510) also ends with a rollback.
				obj_db.begintran();
				if(obj_sqlfile.ifexists)
				{
					int_flag = obj_sqlfile.checkout("", out obj_version);
					if(int_flag!=0)
					{
						obj_db.rollbacktran();
						return int_flag;
					}
					int_flag = obj_sqlfile.updatecontent(bytcontent, long_contentlength, str_contenttype);
					if(int_flag!=0)
					{
						obj_db.rollbacktran();
						return int_flag;
					}
                    int_flag = obj_sqlfile.checkin("");
					if(int_flag!=0)
					{
						obj_db.rollbacktran();
						return int_flag;
					}
				}
				else
				{
					int_flag=204510;
				}
				if(int_flag==0)
				{
					obj_db.committran();
				}
				else
				{
					obj_db.rollbacktran();
				}
				
				obj_sqlfile.Dispose();
				obj_sqlfile=null;
			}
			catch(Exception ex_error)
			{
                obj_db.logerror(ex_error, "Fendetec.DMS.templatefile.updatecontent", "");
				int_flag=-1;
			}
			finally
			{
				if(obj_sqlfile!=null)
				{
					obj_sqlfile.Dispose();
				}
				obj_sqlfile=null;
			}
			return int_flag;
		}
		/// <summary>
		/// Removes only this link row, matched on both item_id and template_id. The in-memory row
		/// stays, so ifexists remains true afterward.
		/// </summary>
		public int delete()
		{
			string str_query="";
			int int_flag=-1;
			try
			{
				
				if(!ifexists)
				{
					return 204510;
				}
                str_query = "delete from " + obj_db.datadb + "kb_template_files" + obj_db.rowlock + "where item_id='" + id.Replace("'", "''") + "' and template_id='" + templateid.Replace("'", "''") + "'";
				int_flag=obj_db.Execute(str_query);
			}
			catch (Exception ex_error)
			{
                obj_db.logerror(ex_error, "Fendetec.DMS.templatefile.delete", str_query);
			}
			return int_flag;
		}
		/// <summary>
		/// Needs no loaded row. It removes every link row of the given template. A null id throws
		/// inside the try, and the error is logged with -1 returned.
		/// </summary>
		public int deletebytemplate(string str_templateid)
		{
			string str_query="";
			int int_flag=-1;
			try
			{
                str_query = "delete from " + obj_db.datadb + "kb_template_files" + obj_db.rowlock + "where template_id='" + str_templateid.Replace("'", "''") + "'";
				int_flag=obj_db.Execute(str_query);
			}
			catch (Exception ex_error)
			{
                obj_db.logerror(ex_error, "Fendetec.DMS.templatefile.deletebytemplate", str_query);
			}
			return int_flag;
		}
        #region ---------------------------Dispose-----------------------------------
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Cleanup happens only when called with true. It drops the references and clears and
        /// disposes the dataset, after which ifexists is false. IsDisposed is set only in that
        /// branch.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_db = null;
                    obj_user = null;
                    if (obj_dataset != null)
                    { 
                        obj_dataset.Clear(); 
                        obj_dataset.Dispose(); 
                    } 
                    obj_dataset = null;
                    this.IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Calls Dispose(false), which releases nothing because all cleanup sits in the true
        /// branch.
        /// </summary>
        ~templatefile()
        {
            Dispose(false);
        }
        #endregion --------------------------------------------------------------
	}
}
