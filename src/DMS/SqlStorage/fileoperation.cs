/*
 * Performs file-system work for document storage: writing whole or partial file contents, copying,
 * moving and renaming, creating folders, and moving files or folders into a timestamped trash
 * folder. Each public method catches its own exceptions, logs them through db with a label and the
 * paths involved, and returns -1. A result of 0 means success or, in several methods, that the
 * source did not exist and nothing was done. db must be set before a trash call, since the trash
 * root comes from its serverconfig, and before any failure can be logged. The trash methods go
 * through movetodatetimefolder, which builds the folder with createfolder and then calls movefile
 * or movefolder.
 */
using System;
using System.IO;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.DMS.SqlStorage
{
    public class fileoperation : IDisposable
    {
        private karomidb obj_db = null;
        private user obj_user = null ;
        private bool IsDisposed = false;
        /// <summary>
        /// Chunk size used by the offset overload of updatefile when copying content to disk. For
        /// example, a 2.5 MB piece is written as 1 MB, 1 MB and then 0.5 MB.
        /// </summary>
        const int bufSize = 1024 * 1024; // 1 MB

        public fileoperation()
        {
        }

        public karomidb db
        {
            get
            {
                return obj_db;
            }
            set
            {
                obj_db = value;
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
                obj_user = value;
            }
        }

        /// <summary>
        /// Replaces the whole file: an existing file is truncated to zero length, a missing one is
        /// created, and the array is written from offset 0. An empty array leaves an existing file
        /// empty.
        /// </summary>
        public int updatefile(string str_filepath, ref byte[] byt_content)
        {
            int result = 0;
            FileStream obj_filestream = null;
            try
            {
                if (File.Exists(str_filepath))
                {
                    // FileMode.Truncate requires the file to exist, which is why existence is
                    // checked first. OpenOrCreate alone would keep old bytes beyond the new
                    // content's length.
                    obj_filestream = new FileStream(str_filepath, System.IO.FileMode.Truncate, System.IO.FileAccess.Write);
                }
                else
                {
                    obj_filestream = new System.IO.FileStream(str_filepath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                }

                System.IO.BinaryWriter fileobj = new System.IO.BinaryWriter(obj_filestream);
                fileobj.Write(byt_content);
                fileobj.Flush();
                fileobj.Close();
                obj_filestream.Close();
                obj_filestream.Dispose();
                obj_filestream = null;
                result = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.fileoperation.updatefile", str_filepath);
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// Writes one piece of an upload at long_startindex, creating the file if needed. Bytes
        /// after the written range are kept, so a piece never shortens the file. An empty array
        /// returns -1 without opening the file.
        /// </summary>
        public int updatefile(string str_filepath, long long_startindex, ref byte[] byt_content)
        {
            int result = 0;
            Stream streamToRead = null;
            try
            {
                if (byt_content.Length != 0)
                {
                    streamToRead = new MemoryStream(byt_content);
                }
                if (streamToRead != null)
                {
                    FileInfo fi = new FileInfo(str_filepath);

                    // FileShare.Read lets others read the file while this piece is written but
                    // blocks a second writer.
                    using (FileStream fs = fi.Open(FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read))
                    {
                        // A start index past the current end only logs a message; the seek still
                        // goes there and the write extends the file. For example, writing a
                        // 100-byte piece at 2000 into a 1000-byte file leaves the file 2100 bytes
                        // long, with a gap from 1000 to 2000.
                        if (fs.Length < long_startindex)
                        {
                            errorlogger.logmessage("Previous piece of file was not uploaded. " + str_filepath);
                        }
                        fs.Seek(long_startindex, SeekOrigin.Begin);
                        byte[] buffer = new byte[bufSize];
                        int readLen;

                        while ((readLen = streamToRead.Read(buffer, 0, bufSize)) > 0)
                        {
                            fs.Write(buffer, 0, readLen);
                            fs.Flush();
                        }
                    }
                }
                else
                {
                    result = -1;
                    return result;
                }

                if (streamToRead != null)
                {
                    streamToRead.Close();
                    streamToRead.Dispose();
                }
                streamToRead = null;
                result = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.fileoperation.updatefile = stream,", str_filepath);
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// Overwrites an existing destination. A missing source returns 0 with nothing copied.
        /// </summary>
        public int copyfile(string str_filepath, string str_destfilename)
        {
            int result = 0;
            try
            {
                if (File.Exists(str_filepath))
                {
                    if (!System.IO.File.Exists(str_destfilename))
                    {
                        System.IO.File.Copy(str_filepath, str_destfilename);
                    }
                    else
                    {
                        System.IO.File.Copy(str_filepath, str_destfilename, true);
                    }
                }
                result = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.fileoperation.copyfile", str_filepath + "-" + str_destfilename);
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Moves an existing file to the trash folder. A missing file returns 0 and nothing
        /// happens.
        /// </summary>
        public int trashfile(string str_filepath)
        {
            int result = 0;
            try
            {
                if (File.Exists(str_filepath))
                {
                    movetodatetimefolder(str_filepath, obj_db.serverconfig.karomienterprisedirectory(), false);
                }
                result = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.fileoperation.trashfile", str_filepath);
                result = -1;
            }
            return result;            
        }
        /// <summary>
        /// With bool_log true this behaves like the one-argument overload. With false the file is
        /// deleted outright and no trash copy is kept.
        /// </summary>
        public int trashfile(string str_filepath, bool bool_log)
        {
            int result = 0;
            try
            {
                if (bool_log)
                {
                    if (File.Exists(str_filepath))
                    {
                        movetodatetimefolder(str_filepath, obj_db.serverconfig.karomienterprisedirectory(), false);
                    }
                }
                else
                {
                    System.IO.File.Delete(str_filepath);
                }
                result = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.fileoperation.trashfile", str_filepath);
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Moves a file or folder to &lt;str_logfolder&gt;dmsbin\&lt;timestamp&gt;\ under its own
        /// name. str_logfolder is joined without a separator, so it must end with a backslash.
        /// Failures are only logged and nothing is returned, so the calling trash methods still
        /// report 0.
        /// </summary>
        private void movetodatetimefolder(string str_deletefolder, string str_logfolder, bool bool_isfolder)
        {
            string str_parentfolder = "";
            try
            {
                // Parts are not zero-padded and resolve to the second. Month 3, day 4, hour 9,
                // minute 5 and second 7 give "3-4-<year>-9-5-7". Two items with the same name
                // trashed within one second target the same path, and the second move is caught
                // and logged by movefile or movefolder.
                string str_folder = DateTime.Now.Month + "-" + DateTime.Now.Day + "-" + DateTime.Now.Year + "-" + DateTime.Now.Hour + "-" + DateTime.Now.Minute + "-" + DateTime.Now.Second;

                str_parentfolder = str_logfolder + @"dmsbin\" + str_folder;
                createfolder(str_logfolder + @"dmsbin\", str_folder);
                
                // Guards against createfolder failing, since createfolder logs its errors rather
                // than throwing.
                if (System.IO.Directory.Exists(str_parentfolder))
                {
                    if (bool_isfolder)
                    {
                        // DirectoryInfo.Name gives the last path segment; the file branch uses it
                        // too, so "C:\data\a.txt" yields "a.txt".
                        System.IO.DirectoryInfo obj_dir = new System.IO.DirectoryInfo(str_deletefolder);
                        string destfolder = obj_dir.Name;
                        movefolder(str_deletefolder, str_parentfolder + "\\" + destfolder);
                    }
                    else
                    {
                        System.IO.DirectoryInfo obj_dir = new System.IO.DirectoryInfo(str_deletefolder);
                        string destfile = obj_dir.Name;
                        movefile(str_deletefolder, str_parentfolder + "\\" + destfile);
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.fileoperation.createdatetimefolder", str_parentfolder);
            }
        }

        public int trashfolder(string str_path)
        {
            int result = 0;
            try
            {
                if (System.IO.Directory.Exists(str_path))
                {
                    movetodatetimefolder(str_path, obj_db.serverconfig.karomienterprisedirectory(), true);
                }
                result = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.fileoperation.trashfolder", str_path);
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Counts only files at the top level. A folder that holds only subfolders counts as empty
        /// and is trashed with them.
        /// </summary>
        public int trashfolderifempty(string str_path)
        {
            int result = 0;
            try
            {
                if (System.IO.Directory.Exists(str_path) &&  System.IO.Directory.GetFiles(str_path).Length == 0)
                {
                    movetodatetimefolder(str_path, obj_db.serverconfig.karomienterprisedirectory(), true);
                }
                result = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.fileoperation.trashfolderifempty(string str_path)", str_path);
                result = -1;
            }
            return result;
        }

        public int movefile(string str_sourcefile, string str_destinationfile)
        {
            int result = 0;
            try
            {
                if (System.IO.File.Exists(str_sourcefile))
                {
                    System.IO.File.Move(str_sourcefile, str_destinationfile);
                }
                result = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.fileoperation.movefile", str_sourcefile + "-" + str_destinationfile);
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Directory.Move throws if the destination already exists; that case is logged and returns
        /// -1.
        /// </summary>
        public int movefolder(string str_sourceolder, string str_destinationfolder)
        {
            int result = 0;
            try
            {
                if (System.IO.Directory.Exists(str_sourceolder))
                {
                    System.IO.Directory.Move(str_sourceolder, str_destinationfolder);
                }
                result = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.fileoperation.movefolder", str_sourceolder + "-" + str_destinationfolder);
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// With bool_checkexist true, a missing source returns 0 and nothing happens. With false,
        /// File.Move throws on it and the method returns -1.
        /// </summary>
        public int renamefile(string str_oldfilepath, string str_newfilepath, bool bool_checkexist)
        {
            int result = 0;
            try
            {
                if (bool_checkexist)
                {
                    if (File.Exists(str_oldfilepath))
                    {
                        System.IO.File.Move(str_oldfilepath, str_newfilepath);
                    }
                }
                else
                {
                    System.IO.File.Move(str_oldfilepath, str_newfilepath);
                }
                result = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.fileoperation.rename", str_oldfilepath + "-" + str_newfilepath);
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// With the check on and the old folder missing, the new folder is created empty instead.
        /// Either way, success leaves str_newpath present.
        /// </summary>
        public int renamefolder(string str_oldpath, string str_newpath, bool bool_checkexist)
        {
            int result =  -1 ;
            try
            {
                if (bool_checkexist)
                {
                    if (Directory.Exists(str_oldpath))
                    {
                        System.IO.Directory.Move(str_oldpath, str_newpath);
                    }
                    else
                    {
                        System.IO.Directory.CreateDirectory(str_newpath);
                    }
                }
                else
                {
                    System.IO.Directory.Move(str_oldpath, str_newpath);
                }
                result = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.fileoperation.rename", str_oldpath + "-" + str_newpath);
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// CreateDirectory also creates any missing parent folders. An existing path returns 0.
        /// </summary>
        public int createpath(string str_path)
        {
            int result = 0;
            try
            {
                if (!System.IO.Directory.Exists(str_path))
                {
                    System.IO.Directory.CreateDirectory(str_path);
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.fileoperation.createpath", str_path);
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Path.Combine adds a separator when str_path lacks one; a rooted str_foldername replaces
        /// str_path entirely.
        /// </summary>
        public int createfolder(string str_path, string str_foldername)
        {
            int result = 0;
            string str_fullpath = "";

            try
            {
                str_fullpath = System.IO.Path.Combine(str_path, str_foldername);
                if (!System.IO.Directory.Exists(str_fullpath))
                {
                    System.IO.Directory.CreateDirectory(str_fullpath);
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.fileoperation.createfolder", str_path + "-" + str_foldername);
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Only drops the db and user references; neither object is disposed here.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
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

        ~fileoperation()
        {
            Dispose(false);
        }

    }
}
