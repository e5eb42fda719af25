/*
 * Represents one kb_content row as a document's content, whose bytes live either in the database
 * (storage type 1, read through SQL Server FILESTREAM) or as a file under a storage folder
 * (storage type 2). The caller sets db, loggedinuser, dmsassociated, storagetype and storagepath,
 * then fills the private one-row DataSet with load (by row GUID) or datarow (from an existing
 * row). The getters read that row by column position. The changing methods (update, rename, trash,
 * copydata, uploadstatus, addcontent) build SQL against obj_db and, for storage type 2, call
 * fileoperation on filefullpath; they return 0 on success, the failing call's code otherwise, and
 * -1 after logging a caught exception. Database content reads open a second connection through
 * Open and release it with close, while viewersetting is computed once, on first use, from
 * fileaccesslist and the extension mapping tables.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Data;
using System.Data.OleDb;
using Fendetec.Util;
namespace Fendetec.DMS.SqlStorage
{
/// <summary>
/// Holds state for a single content row, so each row needs its own instance; copydata builds a
/// second instance for the source row rather than reusing this one.
/// </summary>
public class sqlcontent:IDisposable, IFileContent  {
    /// <summary>
    /// Main connection used by load, the update statements and error logging; its serverconfig also
    /// supplies the connection string for the separate connections opened by Open.
    /// </summary>
    private karomidb obj_db = null;
    private Fendetec.Security.user obj_user;
    /// <summary>
    /// One-row copy of the content record, null until load or datarow runs; column order comes from
    /// selectedcolumns: 0 ROWGUID, 1 contentlength, 2 contenttype, 3 extension, 4 file_name, 5
    /// dbpath.
    /// </summary>
    private DataSet obj_dataset = null;
    /// <summary>
    /// Root folder for storage type 2; filestoragepath appends "_dms_prop" to it, and file names
    /// are resolved below that.
    /// </summary>
    private string str_storagepath = "";
    private dmsassociated obj_associated = null;
    private bool IsDisposed = false;
    /// <summary>
    /// Built on the first read of viewersetting and then reused until Dispose clears it.
    /// </summary>
    private viewersetting obj_viewersetting = null;
    /// <summary>
    /// 1 selects database storage and 2 selects file-system storage; any other value makes content
    /// null, actualcontentlength 0, fileexist false and update a no-op returning 0.
    /// </summary>
    private int int_storagetype = 0;
    //---------------------------------------
    private string str_repositoryid = "";
    private string str_contenttypeid = "";
    private string str_usertype = "";
    //---------------------------------------
    public sqlcontent() 
    {
      
           

    }
    //---------------------------------------------
    public karomidb db
    {
        set
        {
            obj_db = value;

        }
        get
        {
            return obj_db;
        }


    }
    //-----------------------------------------------
    public Fendetec.Security.user loggedinuser
    {
        set
        {
            obj_user = value;
        }
        get
        {
            return obj_user;
        }

    }
    //-----------------------------------------
    internal void datarow(ref DataSet obj_parentdataset, ref DataRow obj_row)
    {
        // Clone copies only the schema, so the new table starts empty and ends up holding just the
        // imported row; the parent's columns must follow the order the getters index. The parent
        // DataSet needs at least one table.
        obj_dataset = obj_parentdataset.Clone();

        // ImportRow adds a copy of the row's values, so this instance then reads only its own
        // table.
        obj_dataset.Tables[0].ImportRow(obj_row);/*imports the row into the current DataSet*/

    }
    //-----------------------------------------------
    public dmsassociated dmsassociated
    {
        set
        {
            obj_associated = value;
        }
        get
        {
            return obj_associated;
        }

    }
    public Fendetec.Global.pageconfig pageconfig
    {
        get
        {
            // obj_associated must be set through dmsassociated before this or dmsevents is read,
            // since the getter dereferences it directly.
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
    public int storagetype
    {

        set
        {
            // No range check is made here; values other than 1 or 2 fall through every
            // storage-type branch in the class.
            int_storagetype = value;
        }
        get
        {
            return int_storagetype;
        }

    }

    //--------------------
    public string storagepath 
    { 
        get 
        {
    
            return (str_storagepath);
            
        }        
        set 
        {
            str_storagepath = value;
        }
       
    }
    internal string repositoryid
    {
        set
        {
            str_repositoryid = value;
        }
        get
        {
            return str_repositoryid;
        }

    }
    internal string contenttypeid
    {
        set
        {
            str_contenttypeid = value;
        }
        get
        {
            return str_contenttypeid;
        }

    }

    internal string usertype
    {
        set
        {
            str_usertype = value;
        }
        get
        {
            return str_usertype;
        }

    }

    /// <summary>
    /// True only when load or datarow left at least one row; a load whose GUID matched nothing
    /// leaves an empty table and gives false, the same as a null DataSet.
    /// </summary>
    public bool ifexists
    {
        get {
            if (obj_dataset != null)
            {
                if (obj_dataset.Tables[0].Rows.Count > 0)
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
    public bool iffileexist
    {
        get
        {
            bool tempReturn = false;
            // For storage type 1 an existing row is taken as enough; for type 2 the file must also
            // exist at filefullpath, and any other type yields false.
            if (ifexists)
            {
                
                if (storagetype == 1)
                {
                    tempReturn = true;


                }
                else if (storagetype == 2)
                {
                    if (File.Exists(filefullpath))
                    {
                        tempReturn = true;
                    }
                    



                }
            }
            return tempReturn;
        

        }

    }
     public bool fileexist
    {
        get
        {
            bool tempReturn = false;
            // Unlike iffileexist, no loaded row is required; with no row, filename returns "" and
            // the type 2 path ends in a separator, which File.Exists does not report as an
            // existing file.
            if (storagetype == 1)
            {
                tempReturn = true;


            }
            else if (storagetype == 2)
            {
                tempReturn = File.Exists(filefullpath);



            }
            return tempReturn;
        }
    }
   
    public string id
    {
        get
        {   
            // A null DataSet gives "", but a loaded DataSet with no rows still reaches Rows[0], so
            // callers test ifexists before reading id.
            if (obj_dataset != null )
            {

                return obj_dataset.Tables[0].Rows[0][0].ToString();

            }
            else
            {
                return "";
            
            }

        }


    }
    //--------------------------
    public byte[] content 
    { 
        get 
        {
            byte[] content=null;
            // Dispatches on storage type; null comes back for other types and whenever the chosen
            // reader logs an error.
            if (storagetype == 1)
            {
                
                content= getdatabasecontent();
            
            
            }
            else if (storagetype == 2)
            {
                content = getfilesystemcontent();
            
            }
            return content;
        } 
    }
    //-------------------
    public long actualcontentlength 
    { 
        get 
        {
            long contentlength = 0;
            // Measures the real stored size, either DATALENGTH in the database or the file's
            // length on disk, as opposed to contentlength, which echoes the value recorded in the
            // row.
            if (storagetype == 1)
            {
                //code with datalength

                contentlength = getdatabasecontentlength();

            
            }
            else if (storagetype == 2)
            {
                //code to get the  length from the file 
                contentlength = glbfunctions.getfilelength(filefullpath);

            
            }

            return contentlength;
        } 
    }
    //---------------
    private byte[] getfilesystemcontent()
    {
        // Reads the whole file into memory in one call; filefullpath must resolve for storage type
        // 2.
        return Util.glbfunctions.readByteArrayFromFile(filefullpath);
    
    }
    //-------------------------------------------
    public long getdatabasecontentlength()
    {
        string sqlstmt = "";
        DataSet obj_dataset = null;
        long contentlength = 0;
        karomidb dmsdb = null;

        try
        {
            dmsdb = Open();
            // Open returns null after logging its own failure, so 0 here means either empty
            // content or an unavailable connection.
            if (dmsdb == null)
            {
                return 0;
            
            }
            // The wrapper reports its state as text, so it is compared against the enum's name
            // "Open".
            if (dmsdb.state == ConnectionState.Open.ToString())
            {
                sqlstmt = "SELECT SUM(DATALENGTH(content)) as trans "
                            + " FROM " + obj_db.datadb + "kb_content " + obj_db.nolock +
                            " where  ROWGUID = '" + id + "'";
                dmsdb.begintran();
                dmsdb.GetDataSet(sqlstmt, out obj_dataset);

                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {

                        // When no row matches, SUM yields NULL, whose text is ""; TryParse fails
                        // and the length stays 0, whereas a 5000-byte content column gives "5000"
                        // and 5000.
                        if (long.TryParse(obj_dataset.Tables[0].Rows[0][0].ToString(), out contentlength) == false)
                        {
                            contentlength = 0;

                        }
                       
                    }


                }
                close( ref  dmsdb);

            }
        }
        catch (Exception ex)
        {
            obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlcontent.getdatabasecontent", sqlstmt);
        }
        return contentlength;
    }
    /// <summary>
    /// Reads database-stored bytes through SQL Server FILESTREAM: PathName() gives the blob's path,
    /// and GET_FILESTREAM_TRANSACTION_CONTEXT() the token SqlFileStream needs, both fetched on a
    /// separate connection inside its own transaction. Returns null when the connection fails, no
    /// path is found or an exception is logged.
    /// </summary>
    public byte[] getdatabasecontent()
    {
        string sqlstmt = "";
        byte[] fileContent = null;
        DataSet obj_dataset = null;
        string DataFilePath="";
        Byte[] TransactionContext  = null;

        karomidb dmsdb = null;

        
        try
        {


            dmsdb = Open();
            if (dmsdb == null)
            {
                return null;
            
            }
            if (dmsdb.state == ConnectionState.Open.ToString())
            {


                sqlstmt = "SELECT content.PathName() as  path, GET_FILESTREAM_TRANSACTION_CONTEXT() as trans "
                            + " FROM " + obj_db.datadb + "kb_content " + obj_db.nolock +
                            " where  ROWGUID = '" + id + "'";
                // GET_FILESTREAM_TRANSACTION_CONTEXT returns a token only inside an active
                // transaction, so the transaction must begin before the query runs.
                dmsdb.begintran();
                dmsdb.GetDataSet(sqlstmt, out obj_dataset);

                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {

                        DataFilePath = obj_dataset.Tables[0].Rows[0][0].ToString();
                        // The cast to byte[] needs a non-null context; a DBNull value throws here
                        // and the catch logs it and returns null.
                        TransactionContext  = (Byte[]) obj_dataset.Tables[0].Rows[0][1];
                        DataFilePath = obj_dataset.Tables[0].Rows[0][0].ToString();



                    }


                }
                // A NULL or empty PathName skips the read, leaving fileContent null, but the
                // transaction is still committed below.
                if (DataFilePath != "" && DataFilePath != null)
                {
                FileAccess FileAccess = FileAccess.Read;
                string contenttype = this.contenttype;
                // SqlFileStream uses the path and the transaction token together; it is valid only
                // while the transaction on dmsdb stays open, which is why the commit comes after
                // the using block.
                using (Stream streamHandle = new System.Data.SqlTypes.SqlFileStream(DataFilePath, TransactionContext, FileAccess))
                {
                    // The buffer size comes from actualcontentlength, which for storage type 1
                    // calls getdatabasecontentlength and opens another connection of its own; a
                    // length of 0 gives an empty array and the loop below never runs.
                    fileContent = new byte[actualcontentlength];
                    int offset = 0;
                    int bytesread = 0;
                    // Read may return fewer bytes than asked, so the loop advances offset until
                    // the buffer is full or Read returns 0. For example, with 10000 bytes and
                    // 4096-byte reads, offsets go 0, 4096, 8192, then 10000 and the loop stops.
                    while (offset < fileContent.Length && (bytesread = streamHandle.Read(fileContent, offset, fileContent.Length - offset)) > 0)
                    {
                        offset += bytesread;
                    }

                    streamHandle.Close();

                }
                }
                // Ends the transaction that supplied the FILESTREAM context; the stream has
                // already been closed by the using block.
                dmsdb.committran();
                close(ref dmsdb);

            
            }
        }
        catch (System.Exception ex)
        {
            obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlcontent.getdatabasecontent", sqlstmt);
        }

        
        return fileContent;
    }
    //---------------------
    /// <summary>
    /// This is used to open a separate connection to the dms database.
    /// </summary>
    /// <returns></returns>
    private karomidb Open()
    {
        // Builds a new connection wrapper for the dms database from the main connection's company
        // id and the enterprise directory, opening it with serverconfig.dms_conn and the same
        // database type.
        karomidb dmsdb = null;


        try
        {

            dmsdb = new Fendetec.Util.karomidb(obj_db.companyid, Util.glbfunctions.karomienterprisedirectory());
            dmsdb.open(obj_db.serverconfig.dms_conn, obj_db.dbtype);



            return dmsdb;

        }
        catch (System.Exception ex)
        {
            Util.errorlogger.logmessage("connection: unable to open the dms connection");
            obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlcontent.getdatabasecontent", "");

            // On failure the process's Windows account name is logged next to the error, since
            // opening the connection can depend on that account; the identity object is disposed
            // right after use.
            WindowsIdentity user = WindowsIdentity.GetCurrent();

            
            
            Util.errorlogger.logmessage("username:" +  user.Name );
            user.Dispose();
            user = null;
            if (dmsdb != null)
            {
                // A wrapper that was created but failed to open is disposed, and null is returned
                // so callers can test for it.
                dmsdb.Dispose();
            }
            dmsdb = null;



        }
        return dmsdb;



    }
    //----------------------
    private void close(ref Fendetec.Util.karomidb obj_connection)
    {
        // Taking the argument by ref lets close also null out the caller's variable; a null
        // argument just leaves the variable null.
        if (obj_connection != null)
        {   
            obj_connection.close();
            obj_connection.Dispose();
        }
        obj_connection = null;
    }
    //----------------------------------------
    public long contentlength
    {
        get
        {
            if (ifexists)
            {

                // Reads the contentlength column recorded in the row, not the measured size; the
                // column's text must parse as a 64-bit number.
                return  Convert.ToInt64(obj_dataset.Tables[0].Rows[0][1].ToString() );
            
            }
            else
            {
                return 0;
            
            }

        }
    
    }
    //---------------------
    public string contenttype
    {
        get
        {
            if (ifexists)
            {

                // Returns null when no row is loaded; copydata turns that null into "" before
                // building SQL.
                return obj_dataset.Tables[0].Rows[0][2].ToString();

            }
            else
            {
                return null;

            }

        }

    }
    //------------------------
    public string extension
    {
        get
        {
            if (ifexists)
            {

                return (obj_dataset.Tables[0].Rows[0][3].ToString());

            }
            else
            {
                return null;

            }

        }

    }
    //-----------------------
    public string filename
    {
        get
        {
            if (ifexists)
            {
                return (obj_dataset.Tables[0].Rows[0][4].ToString());
            }
            else
            {
                return "";

            }

        }

    }
    
//---------------------------
    public string filestoragepath
    {
        get
        {
            // For example, storagepath "D:\store" gives "D:\store\_dms_prop"; every type 2 file
            // lives directly or below this folder.
            return (this.storagepath + "\\" + "_dms_prop");
        
        }

    }
    //---------------------------------------
    public string filefullpath
    {

        get
        {
            string filepath = "";
            // Storage type 2 joins the folder and file name, for example
            // "D:\store\_dms_prop\report.pdf"; every other type returns the dbpath column, which
            // needs a loaded row at Rows[0].
            if (int_storagetype == 2)
            {
                filepath = filestoragepath + "\\" + filename;
            }
            else
            {
                filepath = obj_dataset.Tables[0].Rows[0][5].ToString();
            
            }
            return (filepath);
        }

    }
    //------------------------
    public string documenttype
    {
        // Constant; no other kind of document is produced here.
        get { return ("native"); }
        

    }
    //---------------------------------------
    public bool isnative
    {
        get { return (true); }


    }
    //---------------------------------------------
    private string selectedcolumns
    {
        get {

            // The getters read columns by position, so this order must stay in step with
            // contentlength, contenttype, extension, filename and filefullpath.
            string strcolumns = "kb_content.ROWGUID,kb_content.contentlength,"
                         + "kb_content.contenttype,kb_content.extension,"
                         + "kb_content.file_name";

            // When database storage is not supported, an empty literal takes the place of
            // PathName() so the result still has six columns and index 5 exists.
            if (obj_db.serverconfig.supportdbstorage() == 1)
            {
                strcolumns = strcolumns + ",content.PathName() as 'dbpath'";

            }
            else
            {
                strcolumns = strcolumns + ",'' as 'dbpath'";
            }          
                        

            return strcolumns;
        
        }


    }
    
//-------------
    public viewersetting viewersetting { 
        get {
            // obj_viewersetting is created at the start of loadviewersetting, so even a failed
            // load leaves a non-null object and no retry happens on later reads.
            if (obj_viewersetting == null)
            {
                loadviewersetting();
            
            }
            return obj_viewersetting;
        }

    }

   /// <summary>
   /// Fills obj_viewersetting in two steps: it first asks fileaccesslist for a viewer URL matching
   /// the repository, content type, user type and extension, then reads the extension's content
   /// map, extension map and viewer rows. The fileaccesslist URL wins, and the mapped viewer_url is
   /// used only when the first is empty. Returns the GetDataSet result, or -1 after logging.
   /// </summary>
   private int loadviewersetting()
    {

        int retval = 0;
        try
        {
            obj_viewersetting = new viewersetting();
            obj_viewersetting.initialised = true;
            string strviewerurl = "";
            fileaccesslist obj_fileaccesslist = new fileaccesslist();
            obj_fileaccesslist.db = obj_db;
            obj_fileaccesslist.loggedinuser = obj_user;
            // The code returned here is overwritten by the GetDataSet call below, so only the
            // second query's result reaches the caller.
            retval = obj_fileaccesslist.getmatchingviewer(this.repositoryid, this.contenttypeid, this.usertype, this.extension, out strviewerurl);
            obj_fileaccesslist.Dispose();
            if (strviewerurl != null && strviewerurl != "")
            {
                obj_viewersetting.fileurl = strviewerurl;
                obj_viewersetting.fileurlexist = true;
            
            }
//---------------------------------------------------

            string strstmt = "select kb_viewer.viewer_url,kb_contentmap.contenttype,kb_contentmap.def_attach from " 
                + obj_db.defaultdb + "kb_contentmap kb_contentmap " + obj_db.nolock +
                
                "   left outer join " 
                + obj_db.defaultdb + "kb_extensionmap kb_extensionmap " + obj_db.nolock +  
                " on kb_contentmap.extension='" + this.extension.Replace("'", "''") + "' and  " +
                "kb_contentmap.extension=kb_extensionmap.extension" +
                " left outer join " + 
                obj_db.defaultdb + "kb_viewer kb_viewer " + obj_db.nolock  +
                "" +
                " on kb_extensionmap.viewer_id=kb_viewer.viewer_id where kb_contentmap.extension='"
                + this.extension.Replace("'", "''") + "'";
            DataSet ds = null;
            retval = obj_db.GetDataSet(strstmt,out ds);
            if (ds != null)
            {
                // When the extension has no content map row, mimetype and defaultdisposition keep
                // whatever viewersetting sets by default.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (strviewerurl == null || strviewerurl == "")
                    {
                        strviewerurl = ds.Tables[0].Rows[0][0].ToString();
                    }
                    if (strviewerurl != null && strviewerurl != "")
                    {
                        obj_viewersetting.fileurl = strviewerurl;
                        obj_viewersetting.fileurlexist = true;
                    }


                    string mimetypestr = ds.Tables[0].Rows[0][1].ToString();
                    if (mimetypestr == "")
                    {
                        // An empty contenttype in the content map falls back to the generic binary
                        // MIME type.
                        mimetypestr = "application/octet-stream";
                    }
                   
                    
                    obj_viewersetting.mimetype = mimetypestr;
                    // def_attach decides the disposition through defaultdisposition.
                    obj_viewersetting.defaultdisposition = defaultdisposition(ds.Tables[0].Rows[0][2].ToString());

                }
                ds.Dispose();

            }

            ds = null;
           
        }
        catch (System.Exception objexp)
        {
            obj_db.logerror(objexp, "Fendetec.Dms.Sqlstorage.sqlfile.loadviewersetting", "");
            retval = -1;
        }
        return retval;



    }
   /// <summary>
   /// Maps the def_attach text to a disposition: "0", "" and non-numeric text become "inline"
   /// because they end up as 0; any other integer, such as "1" or "-2", gives "attachment".
   /// </summary>
   private string defaultdisposition(string str_data)
   {
       string str_dispositon = "attachment";
       int int_convertednumber = 0;
       if (int.TryParse(str_data, out int_convertednumber) == false)
       {
           int_convertednumber = 0;
       }
       if (int_convertednumber == 0)
       {
           str_dispositon = "inline";
       }
       return str_dispositon;
   


   }
    //------------
    /// <summary>
    /// This is used to load the content record from sql server.
    /// </summary>
    /// <returns></returns>
    public int load(string str_rowcontentid)
    {
        int retval = 0;

        string sqlstmt = "";
        try
        {


            
            
            if (str_rowcontentid != "" && str_rowcontentid!=null)
            {
                sqlstmt = "Select " + this.selectedcolumns + " from " + obj_db.datadb + "kb_content kb_content " + obj_db.nolock + " where kb_content.ROWGUID = '" + str_rowcontentid.Replace("'", "''") + "'";
                // Passing the field as the out target replaces any earlier DataSet on this
                // instance.
                retval = obj_db.GetDataSet(sqlstmt, out this.obj_dataset);
                if (retval != 0)
                {

                    return retval;
                }

                


            }           
        }
        catch (System.Exception ex)
        {
            obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlcontent.load", sqlstmt);
            retval = -1;
        }

        return retval;





    }
    //-------------------------
    public int copydata(string str_sourcecontentid)
    {
        string str_contenttype;
        string str_extension;
        int int_returnvalue = 0;
        string transactionconstraint = "";
        sqlcontent obj_sourcecontent = new sqlcontent();
        try
        {

            obj_sourcecontent.db = this.obj_db;
            obj_sourcecontent.loggedinuser = this.obj_user;
            obj_sourcecontent.dmsassociated = this.dmsassociated;
            obj_sourcecontent.storagetype = this.storagetype;
            obj_sourcecontent.storagepath = this.storagepath;
            int_returnvalue = obj_sourcecontent.load(str_sourcecontentid);
            if (int_returnvalue != 0)
            {
                return int_returnvalue;
            }
            // Only the source's existence is checked; this instance's own row is taken as given.
            if (obj_sourcecontent.ifexists == true)
            {

                str_contenttype = obj_sourcecontent.contenttype;
                if (str_contenttype == null)
                {
                    str_contenttype = "";
                }

                str_extension = obj_sourcecontent.extension;
                if (str_extension == null)
                {
                    str_extension = "";
                }
                
                
                   // The copy follows this instance's storage type, and the source was set up with
                   // the same type, so both sides are read and written the same way.
                   if (storagetype == 1)
                    {

                        int_returnvalue = copydatadatabasesystem(str_contenttype, ref obj_sourcecontent, str_extension);

                    }
                    else if (storagetype == 2)
                    {
                        int_returnvalue = copydatafilesystem(str_contenttype, str_extension, ref obj_sourcecontent);
                    }
                    if (int_returnvalue != 0)
                    {
                        return (int_returnvalue);
                    }
                


            }
            else
            {
                // Returned when the source GUID matched no row.
                int_returnvalue = 206001;
            }
            // Setting the variable to null after disposing keeps the finally block from disposing
            // it a second time.
            obj_sourcecontent.Dispose();
            obj_sourcecontent = null;
        }
        catch (Exception ex)
        {
            obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlcontent.copydata", transactionconstraint);
            int_returnvalue = -1;

        }
		finally{
			// Covers the early returns and exceptions above, which skip the dispose at the end of
			// the try block.
			if (obj_sourcecontent != null)
            {
				//during errors
                obj_sourcecontent.Dispose();
            }
            obj_sourcecontent = null;
		}

        return int_returnvalue;
    }
    //---------------
    private int copydatadatabasesystem(string str_contenttype, ref sqlcontent obj_content, string str_extension)
    {
        string  sqlstmt = "";
        int  retvalue = 0;
        try
        {

      
            
            // The content column is copied server-side by a subquery, so the bytes never pass
            // through this process; contentlength comes from the source row's recorded value
            // rather than a measured size.
            sqlstmt ="update "+ obj_db.datadb + "kb_content " + obj_db.rowlock + " set content=(select content from " + obj_db.datadb + "kb_content " + obj_db.nolock + " where ROWGUID='" + obj_content.id.ToString() + "')" +
                ",contenttype='" + str_contenttype.Replace("'", "''") + "' " +
                ",contentlength=" + obj_content.contentlength +
                " , extension='" + str_extension.Replace("'", "''") + "'" +   
                " where  ROWGUID='" + id.ToString() + "'";
            retvalue = obj_db.Execute(sqlstmt);
           
        }

        catch (Exception ex)
        {
            obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlcontent.copydatadatabasesystem", sqlstmt);
            retvalue = -1;
        }
        return retvalue;
    }
    private int copydatafilesystem(string str_contenttype,  string str_extension,ref sqlcontent obj_content)
    {
        int retval = 0;
        fileoperation fo = null;
        string sqlstmt = "";

        try
        {


            // The row's metadata is written before the file is copied, so when the copy fails its
            // code is returned while the row already carries the source's type, length and
            // extension.
            sqlstmt = "update " + obj_db.datadb + "kb_content " + obj_db.rowlock +
            " set " +
            " contenttype='" + str_contenttype.Replace("'", "''") + "' " +
            ",contentlength=" + obj_content.contentlength +
            " , extension='" + str_extension.Replace("'", "''") + "'" +
            " where  ROWGUID='" + id.ToString() + "'";
            retval = obj_db.Execute(sqlstmt) ;

            if (retval != 0)
            {
                return (retval);
            }
            fo = new fileoperation();
            fo.db = obj_db;
            fo.loggedinuser = obj_user;

            // Copies from the source instance's resolved path to this instance's path; both use
            // the same storage folder because copydata copied storagepath.
            retval = fo.copyfile(obj_content.filefullpath, this.filefullpath);
            fo.Dispose();
            fo = null;


            if (retval != 0)
            {
                return retval;
            }
            retval = 0;

            
        }
        catch (Exception ex)
        {
            obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlcontent.copydatafilesystem", "");
            retval = -1;
            // Disposed and nulled here as well, so the finally block finds null and does nothing
            // more.
            if (fo != null)
            {
                fo.Dispose();
            }
            fo = null;
        }
		finally{
            if (fo != null)
            {
                fo.Dispose();
            }
            fo = null;
		}

        return retval;


    }
	
	//-----------
	//------
	public int rename(string str_newname)
    {
        string sqlstmt = String.Empty;
        int retvalue = 0;
        fileoperation fo = null;

        try
        {
            if (this.ifexists == true)
            {
                if (storagetype == 2)
                {
                    string str_newpath = filestoragepath + "\\" + str_newname;
                    // For example, "..\x.pdf" resolves above the storage folder and is refused,
                    // while "sub\x.pdf" stays inside and is allowed.
                    if (!isinsidestoragepath(str_newpath))
                    {
                        return -1;
                    }
                    fo = new fileoperation();
                    fo.db = this.obj_db;
                    fo.loggedinuser = this.obj_user;
                    retvalue = fo.renamefile(this.filefullpath , str_newpath, true);
                    fo.Dispose();
                    fo = null;
                    // If the file rename fails, the row is left unchanged and the file-operation
                    // code is returned.
                    if (retvalue != 0)
                    {
                        return retvalue;
                    }
                }



                // The extension is taken from the new name so that extension and file_name stay
                // consistent.
                string extension = Util.glbfunctions.getFileExtension(str_newname);

                // The N prefix makes these Unicode literals, so file names outside the database
                // code page keep their characters.
                sqlstmt = "update " + obj_db.datadb + "kb_content " + obj_db.rowlock +
                    "  set file_name=N'" + str_newname.Replace("'", "''")
                    + "',extension=N'" + extension.Replace("'", "''") + "'"
                    + "  where ROWGUID = '" + id + "'";


                retvalue = obj_db.Execute(sqlstmt);
                if (retvalue != 0)
                {
                    return retvalue;
                }

            }
        }
        catch (Exception ex)
        {
            obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlcontent.rename", sqlstmt);
            retvalue = -1;

            if (fo != null)
            {
                fo.Dispose();
            }
            fo = null;
        }
        finally
        {
            if (fo != null)
            {
                fo.Dispose();
            }
            fo = null;
        }

        return retvalue;

    }
    
    
    
    /// <summary>
    /// Resolves both paths with GetFullPath so ".." segments are collapsed before comparing. The
    /// base gets one trailing separator, which means "D:\store\_dms_prop2\a" does not match
    /// "D:\store\_dms_prop\", and the length test rejects the base folder itself. The comparison
    /// ignores case.
    /// </summary>
    private bool isinsidestoragepath(string str_path)
    {
        string basepath = Path.GetFullPath(filestoragepath).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
        string fullpath = Path.GetFullPath(str_path);
        return fullpath.StartsWith(basepath, StringComparison.OrdinalIgnoreCase) && fullpath.Length > basepath.Length;
    }

    /// <summary>
    /// This method will delete the physical file and the entry in the database too.
    /// </summary>
    /// <returns></returns>
    public int trash()
    {
        string sqlstmt = String.Empty;
        int retvalue = 0;


        try
        {
            // With no loaded row, nothing is deleted and 0 is returned.
            if (this.ifexists == true)
            {
                if (storagetype == 2)
                {

                    retvalue = this.trashfilesystem();

    

                    // When trashing the file fails, the row is kept and the file-operation code is
                    // returned, so the row is removed only after its file has been handled.
                    if (retvalue != 0)
                    {
                        return retvalue;
                    }
                }
                sqlstmt = "delete from " + obj_db.datadb + "kb_content " + obj_db.rowlock +
                " Where ROWGUID = '" + id + "'";

                retvalue = obj_db.Execute(sqlstmt);
                if (retvalue != 0)
                {
                    return retvalue;
                }


            }

        }
        catch (Exception ex)
        {
            obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlcontent.trash", sqlstmt);
            retvalue = -1;

        }
        return retvalue;
    }
    //------------
    /// <summary>
    /// This method will move the file in physical file system file.
    /// </summary>
    /// <returns></returns>
    private int trashfilesystem()
    {
        int retval = 0;
        fileoperation fo = null;

            //===============================================
        try
        {
                fo = new fileoperation();
                fo.db = obj_db;
                fo.loggedinuser = obj_user;
                retval = fo.trashfile(this.filefullpath);
                fo.Dispose();
                fo = null;
                if (retval != 0)
                {

                    return retval;
                }
        }
        catch (System.Exception ex)
        {
            obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlcontent.trashfilesystemcontent", "");
            retval = -1;
        }
		finally{
            if (fo != null)
            {
                fo.Dispose();
            }
            fo = null;
		}
        //================================= 
		
        return retval;

    }
    
    /// <summary>
    /// Replaces the whole content. Storage type 1 parses id as a Guid, which throws and yields -1
    /// when it is not a GUID, then writes from start index 0; storage type 2 overwrites the file;
    /// other storage types return 0 without changes.
    /// </summary>
    public int update( ref byte[] byt_content, long long_contentlength, string str_contenttype,string str_extension)
    {
        int returnvalue = 0;
        String sqlstmt = "";

        try
        {

            if (this.storagetype == 1)
            {
                Guid obj_guid = Guid.Parse(id);
                returnvalue = this.UpdateFileStreamContent(obj_guid, ref byt_content, 0, long_contentlength, str_contenttype,str_extension);



            }
            else if (storagetype == 2)
            {

                returnvalue = this.updatefilesystemcontent(ref byt_content,  long_contentlength, str_contenttype,str_extension);





            }

            
            
            
            
           
   
        }
        catch (System.Exception ex)
        {
            obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlcontent.update", sqlstmt);
            returnvalue = -1;
        }
        return returnvalue;

    }
    /// <summary>
    /// Writes content from a start index. For storage type 1 any index above 0 means "append": the
    /// existing bytes are read and the new ones placed after them, and the index value itself is
    /// not used as an offset. For storage type 2 the index is passed on to the file write.
    /// </summary>
    public int update(ref byte[] byt_content, long long_startindex, long long_contentlength, string str_contenttype, string str_extension)
    {
        int returnvalue = 0;
        String sqlstmt = "";

        try
        {
            if (this.storagetype == 1)
            {
                Guid obj_guid = Guid.Parse(id);
                returnvalue = this.UpdateFileStreamContent(obj_guid, ref byt_content, long_startindex, long_contentlength, str_contenttype, str_extension);



            }
            else if (storagetype == 2)
            {
                returnvalue = this.updatefilesystemcontent(ref byt_content, long_startindex, long_contentlength, str_contenttype, str_extension);





            }           
        }
        catch (System.Exception ex)
        {
            obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlcontent.update", sqlstmt);
            returnvalue = -1;
        }
        return returnvalue;
    
    }
    //---------------------------------
    public int uploadstatus(int int_uploadstatus)
    {
        int returnvalue = 0;
        String sqlstmt = "";

        try
        {
            sqlstmt = "Update " + obj_db.datadb + "kb_content " + obj_db.rowlock +
                       " set uploadstatus = "+ int_uploadstatus  + 
                    " Where ROWGUID = '" + id + "'";
            returnvalue = obj_db.Execute(sqlstmt);
            if (returnvalue != 0)
            {
                return returnvalue;
            }
        }
        catch (System.Exception ex)
        {
            obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlcontent.uploadstatus", sqlstmt);
            returnvalue = -1;
        }
        return returnvalue;

    }
    /// <summary>
    /// Writes the content column through an OleDb command on the main connection, enlisted in
    /// obj_db's current transaction. Succeeds only when exactly one row is affected, so a GUID with
    /// no row returns -1. contentlength is set from the argument, not from the length of the bytes
    /// written.
    /// </summary>
    private int UpdateFileStreamContent(Guid obj_guid, ref byte[] byt_content, long long_startindex, long long_contentlength, String str_contenttype, string str_extension)
    {
        int retvalue = 0;
        String transactionConstraint = "";
        byte[] b;
        OleDbCommand command = obj_db.connection.CreateCommand();
        try
        {
            if (long_startindex > 0)
            {
                // Reads the current bytes over a separate connection; a null result makes the
                // Length access throw, and the catch returns -1.
                byte[] ByteArray_1 = this.getdatabasecontent();

                // For example, 1000 existing bytes plus a 500-byte chunk produce a 1500-byte
                // array, with the chunk copied in at offset 1000.
                b = new byte[ByteArray_1.Length + byt_content.Length];
                System.Buffer.BlockCopy(ByteArray_1, 0, b, 0, ByteArray_1.Length);
                System.Buffer.BlockCopy(byt_content, 0, b, ByteArray_1.Length, byt_content.Length);

            }
            else
            {
                b = byt_content;
            }

            // OleDb binds parameters by position, so the single "?" takes the one parameter added
            // below, whatever its name.
            transactionConstraint = "Update " + obj_db.datadb + "kb_content " + obj_db.rowlock +
                                        " set content = ?,contentlength = " + long_contentlength +
                                        ",extension='" + str_extension.Replace("'", "''") +
                                        "',contenttype='" + str_contenttype.Replace("'", "''") +
                                        "' Where ROWGUID =  '" + obj_guid + "'";


            command.CommandText = transactionConstraint;
            // The command must join the connection's open transaction, or the provider rejects it
            // when one is active.
            obj_db.assigntransaction(ref command);
            command.Parameters.AddWithValue("content", b);

            if (command.ExecuteNonQuery() == 1)
            {
                retvalue = 0;
            }
            else
            {
                retvalue = -1;
            }

        }

        catch (Exception ex)
        {
            obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlcontent.UpdateFileStreamContent", transactionConstraint);
            retvalue = -1;

        }
		finally{
            // The command is created before the try block, so it is always disposed here.
            command.Dispose();
            command = null;
		}
        return retvalue;

    }
    /// <summary>
    /// Updates the row's metadata first and then overwrites the whole file; when the metadata
    /// update fails, the file is not touched.
    /// </summary>
    private int updatefilesystemcontent(ref Byte[] byt_content, long long_contentlength, string str_contenttype,string str_extension)
    {
        string sqlstmt = "";
        int retval = 0;
        fileoperation fo = null;

        try
        {


            sqlstmt =   "Update " + obj_db.datadb + "kb_content " + obj_db.rowlock +
                        " set contentlength = " + long_contentlength +
                        ",extension='" + str_extension.Replace("'","''") +
                        "',contenttype='" + str_contenttype.Replace("'","''") +
                        "' Where ROWGUID = '" + id + "'";
            retval = obj_db.Execute(sqlstmt);
            if (retval != 0)
            {
                return retval;
            }
            fo = new fileoperation();
            fo.db = obj_db;
            fo.loggedinuser = obj_user ;
            retval = fo.updatefile(this.filefullpath,ref byt_content);
            fo.Dispose();
            fo = null;
         }

        catch (Exception ex)
        {
             obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlcontent.updatefilesystemcontent", sqlstmt);
             retval = -1;
             if (fo != null)
             {
                 fo.Dispose();
             }
             fo = null;
        }
		 finally
			{
				if (fo != null)
				{
					fo.Dispose();
				}
				fo = null;
			}
        return retval;


    }
    private int updatefilesystemcontent(ref Byte[] byt_content, long long_startindex, long long_contentlength, string str_contenttype, string str_extension)
    {
        string sqlstmt = "";
        int retval = 0;
        fileoperation fo = null;

        try
        {


            sqlstmt = "Update " + obj_db.datadb + "kb_content " + obj_db.rowlock +
                        " set contentlength = " + long_contentlength +
                        ",extension='" + str_extension.Replace("'", "''") +
                        "',contenttype='" + str_contenttype.Replace("'", "''") +
                        "' Where ROWGUID = '" + id + "'";
            retval = obj_db.Execute(sqlstmt);
            if (retval != 0)
            {
                return retval;
            }
            fo = new fileoperation();
            fo.db = obj_db;
            fo.loggedinuser = obj_user;
            // A start index above 0 writes at that offset in the existing file, while 0 or less
            // rewrites the file from the beginning.
            if (long_startindex > 0)
            {
                retval = fo.updatefile(this.filefullpath, long_startindex, ref byt_content);
            }
            else
            {
                retval = fo.updatefile(this.filefullpath, ref byt_content);

            }
            fo.Dispose();
            fo = null;

        }

        catch (Exception ex)
        {
            obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlcontent.updatefilesystemcontent", sqlstmt);
            retval = -1;
            if (fo != null)
            {
                fo.Dispose();
            }
            fo = null;
        }
		finally
		
		{
            if (fo != null)
            {
                fo.Dispose();
            }
            fo = null;
		}

        return retval;


    }
    //======================

    //-------------------------
    public int addcontent(string str_contentid,long long_contentlength, string str_contenttype, string str_filename)
    {
        int retval = 0;
        string sqlstmt = "";
        string extension = "";
        string strcount = "";
        
        try
        {
            

            extension = Util.glbfunctions.getFileExtension(str_filename);
            sqlstmt = "select count(*) from "  + obj_db.datadb +  "kb_content where ROWGUID='" + str_contentid.Replace("'", "''") + "'";
            retval = obj_db.GetSingleValue(sqlstmt, 0, out strcount);
            if (retval != 0)
            {
                return (retval);
            }
            // GetSingleValue returns the count as text, so it is converted before the comparison.
            if ((Convert.ToInt32(strcount)) == 0)
            {
                sqlstmt = "Insert into " + obj_db.datadb + "kb_content " + obj_db.rowlock + " (ROWGUID,contentlength,contenttype,file_name,extension) values ('" + str_contentid.Replace("'", "''") + "'," + long_contentlength + ",N'" + str_contenttype.Replace("'", "''") + "',N'" + str_filename.Replace("'", "''") + "',N'" + extension.Replace("'", "''") + "')";
                retval = obj_db.Execute(sqlstmt);
                if (retval != 0)
                {
                    return retval;
                }
            }

        }
        catch (Exception ex)
        {
            obj_db.logerror(ex, "Fendetec.DMS.sqlfileversion.addcontent", sqlstmt);

            retval = -1;
        }

        return (retval);
    }

    /// <summary>
    /// Changes only file_name and only for storage type 2; other types return 0 untouched. Unlike
    /// rename, the extension and the physical file are left as they are.
    /// </summary>
    internal int updatefilename(string str_filename)
    {
        int retvalue = 0;
        string sqlstmt = "";
        try
        {
            if (storagetype ==  2)
            {
                sqlstmt = "update " + obj_db.datadb + "kb_content " + obj_db.rowlock +
                    " set file_name='" + str_filename.Replace("'", "''") +
                    "' where ROWGUID='" + id.Replace("'", "''") + "' ";
                retvalue = obj_db.Execute(sqlstmt);
                if (retvalue != 0)
                {
                    return retvalue;
                }
            }
            
        }
        catch (Exception ex)
        {
            obj_db.logerror(ex,"Fendetec.DMS.sqlfileversion.updatefilename",sqlstmt);
            retvalue = -1;
        }
        return retvalue;
    }

    /// <summary>
    /// Moves the physical file from filefullpath into str_path under the same file name; the row is
    /// not changed and no storage-type check is made here.
    /// </summary>
    public int moveto(string str_path)
    {
        int retvalue = 0;

        fileoperation fo = null;
        try
        {
            
            //================================================================

            fo = new fileoperation();
            fo.db = obj_db;
            fo.loggedinuser = obj_user;
            retvalue = fo.movefile(filefullpath, str_path +"\\"+ filename);
            fo.Dispose();
            fo = null;
            
        }

        catch (Exception ex)
        {
            obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.sqlfilecontent.movetobin", "");
            retvalue = -1;
            if (fo != null)
            {
                fo.Dispose();
            }
            fo = null;
            
        }
        finally
        {
            if (fo != null)
            {
                fo.Dispose();
            }
            fo = null;
        }
        return retvalue;
    }
    //move the file to the correct location
    public int restorefrombin(string str_path)
    {
        int retvalue = 0;
        fileoperation fo = null;
        try
        {
            
            //================================================================

                fo = new fileoperation();
                fo.db = obj_db;
                fo.loggedinuser = obj_user;
                retvalue = fo.movefile(str_path + "\\" + filename, filefullpath);
                fo.Dispose();
                fo = null;

            //====================================		
        }

        catch (Exception ex)
        {
            obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.sqlfilecontent.restorefrombin", "");
            retvalue = -1;
            if (fo != null)
            {
                fo.Dispose();
            }
            fo = null;

        }
        finally
        {
            if (fo != null)
            {
                fo.Dispose();
            }
            fo = null;
        }
        return retvalue;
    }
   //-------------dispose------------------
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    protected virtual void Dispose (bool disposedStatus)
    {
        // Repeated calls do nothing once IsDisposed is set; after disposal obj_db is null, so
        // methods that log or query through it throw.
        if (IsDisposed == false)
        {
            // The finalizer path passes false, so nothing is released there and IsDisposed stays
            // false.
            if (disposedStatus == true)
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;      
                obj_associated = null;
                obj_user = null;
                obj_db = null;
                obj_viewersetting = null;
                IsDisposed = true;


                
            
            }
        }
    }
    //---------------------
    ~sqlcontent( )
    {
        // Runs only when Dispose was never called, because Dispose suppresses finalization.
        Dispose(false);

    }
    
    
} //end of class
} //end of namespace
