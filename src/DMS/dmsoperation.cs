/*
 * A facade of file operations over sqlfile and sqlfileversion. It copies a file's native content
 * to a local folder, replaces hidden content from bytes or a local file, and loads a file by id to
 * check it in, check it out, publish it or update its metadata. Each by-id method creates a
 * sqlfile, gives it this object's db and user, loads it, and acts only when ifexists is true,
 * otherwise returning 205007. The sqlfile is disposed before the method returns. An exception is
 * logged through errorlogger, and -1 is returned unless a method has already set a status.
 */
using System;
using Fendetec.DMS.SqlStorage;
using Fendetec.Security;
using Fendetec.Util;


namespace Fendetec.DMS
{
    public class dmsoperation : IDisposable
    {
        /// <summary>
        /// Passed to every sqlfile this class creates; it must be set before any by-id operation.
        /// </summary>
        private karomidb obj_db;
        private user obj_user;
        private bool IsDisposed = false;


        public karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        public user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }

        public int getdmsfilecontent(string str_objectid, string str_objecttype)
        {
            return -1;
        }

        /// <summary>
        /// Reads the whole native content file into memory and writes it to str_localpath + "\" +
        /// title, overwriting any existing file. Example: "C:\out" and "report.pdf" give
        /// "C:\out\report.pdf". Returns 0 only after the write; a missing content object or source
        /// path leaves -1. str_localpath is passed by value, so the combined path is not visible to
        /// the caller.
        /// </summary>
        public int savetolocal(ref sqlfile obj_file, string str_localpath)
        {
            IFileContent obj_content = null; byte[] byt_content = null; long lng_length = 0;

            int int_rslt = -1;

            System.IO.FileStream fs = null;

            try
            {

                if (obj_file.ifexists)
                {
                    obj_content = obj_file.nativecontent;
                    if (obj_content != null)
                    {


                        if (System.IO.File.Exists(obj_content.filefullpath) == true)
                        {

                            fs = new System.IO.FileStream(obj_content.filefullpath, System.IO.FileMode.Open);

                            lng_length = fs.Length;
                            byt_content = new byte[lng_length];

                            // Convert.ToInt32 throws for lengths above int.MaxValue, and the catch
                            // then leaves the result at -1.
                            fs.Read(byt_content, 0, Convert.ToInt32(lng_length));
                            fs.Close();
                            fs.Dispose();
                            str_localpath = str_localpath + "\\" + obj_file.title;

                            fs = new System.IO.FileStream(str_localpath, System.IO.FileMode.Create);
                            fs.Write(byt_content, 0, byt_content.Length);
                            fs.Flush();
                            fs.Close();
                            fs.Dispose();
                            int_rslt = 0;

                        }

                        obj_content.Dispose();
                    }
                }
                else
                {
                    return 205007;
                }


                obj_content = null;
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            finally
            {
                // Releases the content object when an exception prevented the normal dispose
                // above.
                if (obj_content != null) { obj_content.Dispose(); }
                obj_content = null;
            }
            return int_rslt;
        }

        /// <summary>
        /// Passes the given bytes to sqlfile.updatehidden. Null or empty content skips the update
        /// and returns 0, unlike the local-file variants, which return -1 in that case.
        /// </summary>
        public int updatehiddenfiles(ref sqlfile obj_file, string str_foldername, byte[] byt_content)
        {

            int int_rslt = 0;

            try
            {
                if (obj_file.ifexists)
                {


                    if (byt_content != null)
                    {
                        if (byt_content.Length != 0)
                        {
                            int_rslt = obj_file.updatehidden(str_foldername, byt_content);
                        }
                    }
                }
                else
                {
                    return 205007;
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
                int_rslt = -1;
            }

            return int_rslt;
        }
        /// <summary>
        /// Reads the local file at str_tempoutpath and stores its bytes through
        /// sqlfile.updatehidden. A missing or empty local file, or a logged exception, returns -1;
        /// a missing sqlfile record returns 205007.
        /// </summary>
        public int updatedbfromlocal(ref sqlfile obj_file, string str_foldername, string str_tempoutpath)
        {
            byte[] byt_content = null; string str_pdffile = "";
            int int_rslt = -1;

            try
            {
                str_pdffile = str_tempoutpath;
                if (obj_file.ifexists)
                {


                    if (System.IO.File.Exists(str_pdffile) == true)
                    {
                        getlocalpathcontent(str_pdffile, out byt_content);
                        if (byt_content != null)
                        {
                            if (byt_content.Length != 0)
                            {
                                int_rslt = obj_file.updatehidden(str_foldername,byt_content);
                            }
                        }
                    }
                }
                else
                {
                    return 205007;
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }

           return int_rslt;
        }

        /// <summary>
        /// Same as updatedbfromlocal, but it writes into a file version's hidden content.
        /// </summary>
        public int updatesystemfileforversion(ref sqlfileversion obj_fileversion,  string str_foldername, string str_tempoutpath)
        {
            byte[] byt_content = null; string str_pdffile = "";
            int int_rslt = -1;

            try
            {
                str_pdffile = str_tempoutpath;
                if (obj_fileversion.ifexists)
                {


                    if (System.IO.File.Exists(str_pdffile) == true)
                    {
                        getlocalpathcontent(str_pdffile, out byt_content);
                        if (byt_content != null)
                        {
                            if (byt_content.Length != 0)
                            {
                                int_rslt = obj_fileversion.updatehidden(str_foldername, byt_content);
                            }
                        }
                    }
                }
                else
                {
                    return 205007;
                }
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }

            return int_rslt;
        }

        /// <summary>
        /// Resolves the path with GetFullPath and reads the file into a buffer sized to its length.
        /// If the file cannot be opened, the error is logged and byt_content stays null, which
        /// callers treat as nothing to update.
        /// </summary>
        private void getlocalpathcontent(string str_pdffullpath, out byte[] byt_content)
        {
            byt_content = null;
            System.IO.FileStream fs = null;
            try
            {


                fs = new System.IO.FileStream(System.IO.Path.GetFullPath( str_pdffullpath),System.IO.FileMode.Open);
                byt_content = new byte[fs.Length];
                fs.Read(byt_content, 0, Convert.ToInt32(fs.Length));
                fs.Dispose();
                
            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);
            }
            finally
            {
                if (fs != null) {fs.Dispose(); }fs = null;
            }
            
        }


        


        /// <summary>
        /// Loads the file by id and checks it in; the status comes from sqlfile.checkin, or 205007
        /// when the id does not load.
        /// </summary>
        public int checkin(string str_objectid, string str_objecttype)
        {
         
            sqlfile objFile = null;
            int int_rslt = -1;

            try
            {
            
                objFile = new sqlfile();

                objFile.db = obj_db;
                objFile.loggedinuser = obj_user;
                objFile.load(str_objectid);
                if(objFile.ifexists)
                {
                   int_rslt=objFile.checkin("");
                }
                else
                {
                    int_rslt = 205007;
                }
                objFile.Dispose();
                objFile = null;

            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);

            }

            return int_rslt;
        }

        /// <summary>
        /// Checks the file out. The version object that sqlfile.checkout produces is disposed here
        /// and not returned to the caller.
        /// </summary>
        public int checkout(string str_objectid, string str_objecttype)
        {
          
            sqlfile objFile = null; 
            sqlfileversion objVersion = null;
            int int_rslt = -1;

            try
            {

                objFile = new sqlfile();

                objFile.db = obj_db;
                objFile.loggedinuser = obj_user;
                objFile.load(str_objectid);
                if (objFile.ifexists)
                {

                    int_rslt = objFile.checkout("",out objVersion);
                }
                else
                {
                    int_rslt = 205007;
                }
                objFile.Dispose();
                objFile = null;
                if (objVersion != null) { objVersion.Dispose(); } objVersion = null;

            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);

            }

            return int_rslt;
        }

        /// <summary>
        /// Loads the file by id and publishes it, returning sqlfile.publish's status or 205007.
        /// </summary>
        public int publish(string str_objectid, string str_objecttype)
        {
            sqlfile objFile = null; 
           
            int int_rslt = -1;

            try
            {

                objFile = new sqlfile();

                objFile.db = obj_db;
                objFile.loggedinuser = obj_user;
                objFile.load(str_objectid);
                if (objFile.ifexists)
                {

                    int_rslt = objFile.publish("");
                }
                else
                {
                    int_rslt = 205007;
                }
                objFile.Dispose();
                objFile = null;
              

            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);

            }

            return int_rslt;
        }

        /// <summary>
        /// Loads the file by id and passes str_metadata unchanged to sqlfile.updatemetadata.
        /// </summary>
        public int updatemetadata(string str_objectid, string str_objecttype,string str_metadata)
        {
            sqlfile objFile = null;

            int int_rslt = -1;

            try
            {

                objFile = new sqlfile();

                objFile.db = obj_db;
                objFile.loggedinuser = obj_user;
                objFile.load(str_objectid);
                if (objFile.ifexists)
                {

                    int_rslt = objFile.updatemetadata(str_metadata);
                }
                else
                {
                    int_rslt = 205007;
                }
                objFile.Dispose();
                objFile = null;


            }
            catch (Exception ex)
            {
                errorlogger.logerror(ex);

            }

            return int_rslt;
        }
        public void Dispose()
        {               
            Dispose(true);            
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only clears the database and user references; the finalizer path does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {

                    obj_db = null;obj_user = null;
                    IsDisposed = true;
                }
            }
        }

        ~dmsoperation()
        {
            Dispose(false);
        }
    }
}
