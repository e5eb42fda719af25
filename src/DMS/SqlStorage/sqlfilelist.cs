/*
 * Loads file records from a SQL Server database into a typed collection of sqlfile objects, scoped
 * to one box and usually one folder. Callers set db and loggedinuser, then boxid and folderid, and
 * may supply a dmsassociated. A fetch method's out-DataSet overload builds one SELECT string and
 * runs it through obj_db.GetDataSet. The matching plain overload wraps each returned row in a
 * sqlfile that shares this list's db, user and dmsassociated, then appends it. Every method
 * returns 0 on success and a nonzero code on failure, with exceptions logged through
 * obj_db.logerror; Dispose empties the list and disposes dmsassociated only if this list created
 * it.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Data;
using System.Security.Cryptography;
using Fendetec.Util;
using Fendetec.Security;
namespace Fendetec.DMS.SqlStorage
{
    /// <summary>
    /// A strongly typed collection of sqlfile built on CollectionBase. Items are only ever
    /// appended, so calling two fetch methods in a row leaves the rows of both in the list.
    /// </summary>
    public class sqlfilelist : System.Collections.CollectionBase, IDisposable
    {
        /// <summary>
        /// Every query and every catch block dereferences this, so it must be set before any fetch
        /// or loadassociated call. It is also handed to each sqlfile the list creates.
        /// </summary>
        private karomidb obj_db ;
        /// <summary>
        /// The user handed to each sqlfile and to a dmsassociated that loadassociated creates.
        /// </summary>
        private user obj_user ;
        /// <summary>
        /// One instance shared by this list and every sqlfile it creates. It comes either from the
        /// dmsassociated setter or from loadassociated.
        /// </summary>
        private dmsassociated obj_associated;
        /// <summary>
        /// Written only through the folderid setter and spliced into queries through sqlescape, so
        /// a null value becomes an empty string in the SQL.
        /// </summary>
        private string str_folderid;
        /// <summary>
        /// Written only through the boxid setter. Most queries pass it through sqlescape, but
        /// getfilesbyfoldervpath calls Replace on it directly, so a null box id makes that method
        /// return -1.
        /// </summary>
        private string str_boxid;
        /// <summary>
        /// True only when loadassociated created obj_associated itself. Dispose reads this flag to
        /// decide whether the list owns that object and should dispose it.
        /// </summary>
        private bool initialisation = false;
        /// <summary>
        /// Set once the managed cleanup in Dispose(bool) has run, so later Dispose calls do
        /// nothing.
        /// </summary>
        private bool IsDisposed = false ;
        /// <summary>
        /// Does no setup; db, loggedinuser, boxid and folderid must be assigned through the
        /// properties before any query runs.
        /// </summary>
        public sqlfilelist()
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
        /// <summary>
        /// Read straight from obj_associated, so this throws NullReferenceException until
        /// dmsassociated has been set or loadassociated has created it.
        /// </summary>
        public Fendetec.Global.pageconfig pageconfig
        {
            get
            {
                return obj_associated.pageconfig ;
            }
        }
        /// <summary>
        /// Same dependency as pageconfig: valid only once obj_associated exists.
        /// </summary>
        public IDMSevents dmsevents
        {
            get { return obj_associated.dmsevents; }
        }
        /// <summary>
        /// Set this before any fetch call to share an existing instance. loadassociated then skips
        /// creating one, initialisation stays false, and Dispose leaves the supplied object
        /// undisposed.
        /// </summary>
        public dmsassociated dmsassociated {
            get { return obj_associated; }
            set { obj_associated = value; }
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
        /// Write-only; the value is read back only inside the SQL builders.
        /// </summary>
        public string folderid
        {
            set
            {
                str_folderid = value;
            }
        }
        /// <summary>
        /// Write-only; it restricts every query except getthumbitems to a single box.
        /// </summary>
        public string boxid
        {
            set
            {
                str_boxid = value;
            }
        }
        /// <summary>
        /// The typed wrappers below pass straight through to CollectionBase.List. Add returns the
        /// zero-based index of the new item.
        /// </summary>
        public int Add(sqlfile item)
        {
            return List.Add(item);
        }
        public void Remove(sqlfile item)
        {
            List.Remove(item);
        }
        public bool Contains(sqlfile item)
        {
            return List.Contains(item);
        }
        public int IndexOf(sqlfile item)
        {
            return List.IndexOf(item);
        }
        public void CopyTo(sqlfile[] array, int index)
        {
            List.CopyTo(array, index);
        }
        /// <summary>
        /// The getter casts the stored object back to sqlfile. An index outside 0..Count-1 throws
        /// ArgumentOutOfRangeException from the underlying list.
        /// </summary>
        public sqlfile this[int index]
        {
            get
            {
                return (sqlfile)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Exposes the underlying list as an untyped ICollection, for callers that only enumerate
        /// or count.
        /// </summary>
        public System.Collections.ICollection items
        {
            get { return List; }
        }
        
        /// <summary>
        /// Makes sure obj_associated exists, has page configuration and has security loaded. Each
        /// step runs only while its part is still null, so repeated calls from the fetch methods
        /// cost little after the first. It returns 0, or -1 after logging any exception.
        /// </summary>
        public int loadassociated()
        {
            int int_return = 0;
            try
            {
                // Creates the shared object only when none was supplied. The new object gets the
                // same db and user, and initialisation records that this list now owns it.
                if (obj_associated == null)
                {
                    obj_associated = new dmsassociated();
                    obj_associated.db = obj_db;
                    obj_associated.loggedinuser = obj_user;
                    initialisation = true;
                }
                if (obj_associated.pageconfig == null)
                {
                    // The page configuration is loaded with an empty first argument and the code
                    // "2001"; both are passed through unchanged.
                    obj_associated.loadassociated("", "2001");
                }
                if (obj_associated.dmssecurity == null)
                {
                    // dmssecurity must be loaded before the out-DataSet overloads run, because
                    // they call its getchildobjectsql.
                    obj_associated.loadsecurity();
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Dms.Sqlstorage.boxlist.loadassociated", "");

                int_return = -1;
            }
            return int_return;
        }
        /// <summary>
        /// Turns the rows from getitems(str_search, out DataSet) into sqlfile items appended in
        /// title order. For example, three matching rows add three items at the current end of the
        /// list. It returns the first nonzero code from the query or from any item's
        /// loadassociated; items added before such a failure stay in the list.
        /// </summary>
        public int getitems(string str_search)
        {
            DataSet obj_dataset = null;
            DataRow obj_datarow;
            sqlfile obj_sqlfile;
            int int_result= -1;
            try
            {
                // The return value is not checked here. If setup failed, the nonzero code or the
                // exception from the overload below is what ends up being returned.
                loadassociated();
                int_result = this.getitems(str_search, out obj_dataset);
                if (int_result != 0)
                {
                    return int_result;
                }
                // This assumes a result code of 0 always comes with a non-null DataSet that has at
                // least one table.
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                    {
                        obj_sqlfile = new sqlfile();
                        obj_datarow = obj_dataset.Tables[0].Rows[i];
                        obj_sqlfile.db=obj_db ;
                        obj_sqlfile.loggedinuser = obj_user;
                        // The new sqlfile fills itself from this row; the whole DataSet is passed
                        // alongside the row.
                        obj_sqlfile.datarow(ref obj_dataset, ref obj_datarow);

                        // Every item references the same dmsassociated as the list, not a copy of
                        // it.
                        obj_sqlfile.dmsassociated = obj_associated;
                        // A nonzero code from any item stops the load immediately; the finally
                        // block still disposes the DataSet.
                        int_result = obj_sqlfile.loadassociated();
                        if (int_result != 0)
                        {
                            return int_result;
                        }
                        this.Add(obj_sqlfile);
                        obj_datarow = null;
                        obj_sqlfile = null;
                    }
                }
                // Normal-path release. After this obj_dataset is null, so the finally block only
                // has work to do after an early return or an exception.
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfilelist.getitems", "");
                int_result = -1;
            }
            finally
            {
                // Runs on every exit path, including the early returns inside the loop, so the
                // DataSet is never left undisposed by this method.
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            return int_result;
        }
        /// <summary>
        /// Builds the folder listing query and returns GetDataSet's code, leaving obj_dataset null
        /// whenever it returns early. The result covers files in the configured box and folder that
        /// have not expired, have binflag 0, appear in the security list and match the optional
        /// title search.
        /// </summary>
        public int getitems(string str_search,out DataSet obj_dataset)
        {
            string str_sql = "";
            string str_searchsql = "";
            string str_childobjectids;
            int int_result = -1;
            obj_dataset = null;
            try
            {
                loadassociated();
                // Asks security for the id list this user may see in the box and folder, using the
                // code "2002". The returned text goes verbatim inside "fileid in ( ... )", and a
                // nonzero code is passed straight back.
                int_result = obj_associated.dmssecurity.getchildobjectsql(str_boxid, str_folderid, "2002", out str_childobjectids);
                if (int_result != 0)
                {
                    return int_result;
                }
                // An empty string adds no filter. A null search makes Replace throw, which the
                // catch turns into -1. Quotes are doubled before wrapping, so O'Brien becomes "
                // and (title like '%O''Brien%')".
                if (str_search != "")
                {
                    str_searchsql = " and (title like '%" + str_search.Replace("'", "''") + "%')";
                }
                // This instance exists only to read its selectedcolumns list and is disposed right
                // after the string is built.
                sqlfile cc = new sqlfile();
                // kb_file is joined to kb_folder for the given box and folder, then to kb_box
                // limited to obj_db.tenantid, then to kb_repository. The left joins to
                // kb_contentmap (by extension) and portal_user (by addedby) keep files that have
                // no match there. Table names get obj_db's database prefix strings and the
                // obj_db.nolock text.
                str_sql = "Select " + cc.selectedcolumns + " from " + obj_db.datadb + "kb_file kb_file" + obj_db.nolock +
                " inner join  " + obj_db.datadb + "kb_folder kb_folder" + obj_db.nolock + " on kb_folder.box_id='" + sqlescape(this.str_boxid) +
                "' and kb_file.folderid='" + sqlescape(str_folderid) + "' and kb_file.folderid=kb_folder.folderid and (kb_file.doc_expiry is null or kb_file.doc_expiry>=getdate()) " +
                " and (kb_file.fileid in (" + str_childobjectids + ")) " + str_searchsql + " and kb_file.binflag = 0 " +
                " inner join " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " on kb_folder.box_id=kb_box.box_id and kb_box.tenant_id='" + obj_db.tenantid + "' " +
                " inner join " + obj_db.configdb + "kb_repository kb_repository " + obj_db.nolock + " on kb_repository.repository_id = kb_box.repository_id " +
                " left outer join " + obj_db.defaultdb + "kb_contentmap kb_contentmap " + obj_db.nolock + " on kb_file.extension=kb_contentmap.extension " +
                " left outer join " + obj_db.sessiondb + "portal_user au " + obj_db.nolock + " on kb_file.addedby=au.user_kid   order by kb_file.title" ;
                cc.Dispose();
                cc = null;
                // The list's own code becomes this method's result; on success obj_dataset belongs
                // to the caller, who must dispose it.
                int_result=obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfilelist.getitems", str_sql);
                int_result = -1;
            }
            return int_result;
        }
        /// <summary>
        /// Same row-to-item flow as getitems, fed by the word-document variant of the query.
        /// </summary>
        public int getworditems(string str_search)
        {
            DataSet obj_dataset = null;
            DataRow obj_datarow;
            sqlfile obj_sqlfile;
            int int_result = -1;
            try
            {
                loadassociated();
                int_result = this.getworditems(str_search, out obj_dataset);
                if (int_result != 0)
                {
                    return int_result;
                }
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                    {
                        obj_sqlfile = new sqlfile();
                        obj_datarow = obj_dataset.Tables[0].Rows[i];
                        obj_sqlfile.db = obj_db;
                        obj_sqlfile.loggedinuser = obj_user;
                        obj_sqlfile.datarow(ref obj_dataset, ref obj_datarow);

                        obj_sqlfile.dmsassociated = obj_associated;
                        int_result = obj_sqlfile.loadassociated();
                        if (int_result != 0)
                        {
                            return int_result;
                        }
                        this.Add(obj_sqlfile);
                        obj_datarow = null;
                        obj_sqlfile = null;
                    }
                }
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfilelist.getworditems", "");
                int_result = -1;
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            return int_result;
        }
        /// <summary>
        /// Identical to getitems(str_search, out DataSet) except for one extra condition. That
        /// condition keeps only files whose extension is listed in kb_documentgroupextension under
        /// one fixed doc_groupid.
        /// </summary>
        public int getworditems(string str_search, out DataSet obj_dataset)
        {
            string str_sql = "";
            string str_searchsql = "";
            string str_childobjectids;
            int int_result = -1;
            obj_dataset = null;
            try
            {
                loadassociated();
                // Same security id list as the other filtered queries; a nonzero code is returned
                // before any SQL is built.
                int_result = obj_associated.dmssecurity.getchildobjectsql(str_boxid, str_folderid, "2002", out str_childobjectids);
                if (int_result != 0)
                {
                    return int_result;
                }
                // Same quoting rule as in getitems: quotes doubled and the term wrapped in % on
                // both sides.
                if (str_search != "")
                {
                    str_searchsql = " and (title like '%" + str_search.Replace("'", "''") + "%')";
                }
                sqlfile cc = new sqlfile();
                // The extra condition is an IN subquery placed in the kb_folder join condition,
                // right after the binflag test. The joins and ordering are otherwise unchanged.
                str_sql = "Select " + cc.selectedcolumns + " from " + obj_db.datadb + "kb_file kb_file" + obj_db.nolock +
                " inner join  " + obj_db.datadb + "kb_folder kb_folder" + obj_db.nolock + " on kb_folder.box_id='" + sqlescape(this.str_boxid) +
                "' and kb_file.folderid='" + sqlescape(str_folderid) + "' and kb_file.folderid=kb_folder.folderid and (kb_file.doc_expiry is null or kb_file.doc_expiry>=getdate()) " +
                " and kb_file.fileid in (" + str_childobjectids + ") " + str_searchsql + " and kb_file.binflag = 0" +
                " and kb_file.extension in (select extension from " + obj_db.defaultdb + "kb_documentgroupextension where doc_groupid='00110R5F61AR7VS1') " +
                " inner join " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " on kb_folder.box_id=kb_box.box_id and kb_box.tenant_id='" + obj_db.tenantid + "' " +
                " inner join " + obj_db.configdb + "kb_repository kb_repository " + obj_db.nolock + " on kb_repository.repository_id = kb_box.repository_id " +
                " left outer join " + obj_db.defaultdb + "kb_contentmap kb_contentmap " + obj_db.nolock + " on kb_file.extension=kb_contentmap.extension " +
                " left outer join " + obj_db.sessiondb + "portal_user au " + obj_db.nolock + " on kb_file.addedby=au.user_kid   order by kb_file.title";
                cc.Dispose();
                cc = null;
                int_result = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfilelist.getworditems", str_sql);
                int_result = -1;
            }
            return int_result;
        }

        /// <summary>
        /// Same row-to-item flow as getitems, fed by getallcurrentitems(str_search, out DataSet),
        /// which applies neither the security id list nor the expiry check.
        /// </summary>
        public int getallcurrentitems(string str_search)
        {
            DataSet obj_dataset = null;
            DataRow obj_datarow;
            sqlfile obj_sqlfile;
            int int_result = -1;
            try
            {
                loadassociated();
                int_result = this.getallcurrentitems(str_search, out obj_dataset);
                if (int_result != 0)
                {
                    return int_result;
                }
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                    {
                        obj_sqlfile = new sqlfile();
                        obj_datarow = obj_dataset.Tables[0].Rows[i];
                        obj_sqlfile.db = obj_db;
                        obj_sqlfile.loggedinuser = obj_user;
                        obj_sqlfile.datarow(ref obj_dataset, ref obj_datarow);

                        obj_sqlfile.dmsassociated = obj_associated;
                        int_result = obj_sqlfile.loadassociated();
                        if (int_result != 0)
                        {
                            return int_result;
                        }
                        this.Add(obj_sqlfile);
                        obj_datarow = null;
                        obj_sqlfile = null;
                    }
                }
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfilelist.getallcurrentitems", "");
                int_result = -1;
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            return int_result;
        }
        /// <summary>
        /// Lists every file in the configured box and folder that has binflag 0, including expired
        /// documents. It does not call getchildobjectsql, so the result is not limited by the
        /// security id list.
        /// </summary>
        public int getallcurrentitems(string str_search, out DataSet obj_dataset)
        {
            string str_sql = "";
            string str_searchsql = "";
            int int_return = -1;
            obj_dataset = null;
            try
            {
                // Called even though this overload never touches dmssecurity. A plain-overload
                // caller then finds obj_associated ready to hand to each item.
                loadassociated();
                if (str_search != "")
                {
                    str_searchsql = " and (title like '%" + str_search.Replace("'", "''") + "%')";
                }
                sqlfile cc = new sqlfile();
                // Compared with getitems, the doc_expiry and fileid conditions are absent; the
                // box, folder, tenant and binflag restrictions remain.
                str_sql = "Select " + cc.selectedcolumns + " from " + obj_db.datadb + "kb_file kb_file" + obj_db.nolock +
                " inner join  " + obj_db.datadb + "kb_folder kb_folder" + obj_db.nolock + " on kb_folder.box_id='" + sqlescape(this.str_boxid) +
                "' and kb_file.folderid='" + sqlescape(str_folderid) + "' and kb_file.folderid=kb_folder.folderid  " + str_searchsql + " and kb_file.binflag = 0 " +
                " inner join " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " on kb_folder.box_id=kb_box.box_id and kb_box.tenant_id='" + obj_db.tenantid + "' " +
                " inner join " + obj_db.configdb + "kb_repository kb_repository " + obj_db.nolock + " on kb_repository.repository_id = kb_box.repository_id " +
                " left outer join " + obj_db.defaultdb + "kb_contentmap kb_contentmap " + obj_db.nolock + " on kb_file.extension=kb_contentmap.extension " +
                " left outer join " + obj_db.sessiondb + "portal_user au " + obj_db.nolock + " on kb_file.addedby=au.user_kid order by kb_file.title";
                cc.Dispose();
                cc = null;
                int_return = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfilelist.getallcurrentitems", str_sql);
                int_return = -1;
            }
            return int_return;
        }

        /// <summary>
        /// Same as getitems(str_search, out DataSet) with one more condition that keeps only rows
        /// whose current_state is 1 or 2.
        /// </summary>
        public int getcheckedoutfiles(string str_search, out DataSet obj_dataset)
        {
            string str_sql = "";
            string str_searchsql = "";
            string str_childobjectids;
            int int_return = -1;
            obj_dataset = null;
            try
            {
                loadassociated();
                // The security id list is required here as in getitems; a nonzero code ends the
                // call with obj_dataset null.
                int_return = obj_associated.dmssecurity.getchildobjectsql(str_boxid, str_folderid, "2002", out str_childobjectids);
                if (int_return != 0)
                {
                    return int_return;
                }
                if (str_search != "")
                {
                    str_searchsql = " and (title like '%" + str_search.Replace("'", "''") + "%')";
                }
                sqlfile cc = new sqlfile();
                // The current_state test sits in the kb_folder join condition next to the expiry
                // and fileid tests. Because it is an inner join, failing rows are dropped.
                str_sql = "Select " + cc.selectedcolumns + " from " + obj_db.datadb + "kb_file kb_file" + obj_db.nolock +
                " inner join  " + obj_db.datadb + "kb_folder kb_folder" + obj_db.nolock + " on kb_folder.box_id='" + sqlescape(this.str_boxid) +
                "' and kb_file.folderid='" + sqlescape(str_folderid) + "' and kb_file.folderid=kb_folder.folderid and (kb_file.doc_expiry is null or kb_file.doc_expiry>=getdate()) " +
                " and kb_file.current_state in (1,2) and (kb_file.fileid in (" + str_childobjectids + ")) " + str_searchsql + " and kb_file.binflag = 0 " +
                " inner join " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " on kb_folder.box_id=kb_box.box_id and kb_box.tenant_id='" + obj_db.tenantid + "' " +
                " inner join " + obj_db.configdb + "kb_repository kb_repository " + obj_db.nolock + " on kb_repository.repository_id = kb_box.repository_id " +
                " left outer join " + obj_db.defaultdb + "kb_contentmap kb_contentmap " + obj_db.nolock + " on kb_file.extension=kb_contentmap.extension " +
                " left outer join " + obj_db.sessiondb + "portal_user au " + obj_db.nolock + " on kb_file.addedby=au.user_kid   order by kb_file.title";
                cc.Dispose();
                cc.Dispose();
                cc = null;
                int_return = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfilelist.getcheckedoutfiles", str_sql);
                int_return = -1;
            }
            return int_return;
        }
        /// <summary>
        /// Same row-to-item flow as getitems, fed by getcheckedoutfiles(str_search, out DataSet).
        /// </summary>
        public int getcheckedoutfiles(string str_search)
        {
            DataSet obj_dataset = null;
            DataRow obj_datarow;
            sqlfile obj_sqlfile;
            int int_return = -1;
            try
            {
                loadassociated();
                // A nonzero code from the query is returned as is, and the list is left unchanged.
                int_return = this.getcheckedoutfiles(str_search, out obj_dataset);
                if (int_return != 0)
                {
                    return int_return;
                }
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                    {
                        obj_sqlfile = new sqlfile();
                        obj_datarow = obj_dataset.Tables[0].Rows[i];
                        obj_sqlfile.db = obj_db;
                        obj_sqlfile.loggedinuser = obj_user;
                        obj_sqlfile.datarow(ref obj_dataset, ref obj_datarow);

                        obj_sqlfile.dmsassociated = obj_associated;
                        int_return = obj_sqlfile.loadassociated();
                        if (int_return != 0)
                        {
                            return int_return;
                        }
                        this.Add(obj_sqlfile);
                        obj_sqlfile = null;
                        obj_datarow = null;
                    }
                }
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfilelist.getcheckedoutfiles", "");
                int_return = -1;
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            return int_return;
        }

        /// <summary>
        /// Same as getitems(str_search, out DataSet) but keeps only rows whose current_state equals
        /// 3.
        /// </summary>
        public int getcheckedinfiles(string str_search, out DataSet obj_dataset)
        {
            string str_sql = "";
            string str_searchsql = "";
            string str_childobjectids;
            int int_return = -1;
            obj_dataset = null;
            try
            {
                loadassociated();
                // The id list from security limits the result exactly as in the other filtered
                // queries.
                int_return = obj_associated.dmssecurity.getchildobjectsql(str_boxid, str_folderid, "2002", out str_childobjectids);
                if (int_return != 0)
                {
                    return int_return;
                }
                if (str_search != "")
                {
                    str_searchsql = " and (title like '%" + str_search.Replace("'", "''") + "%')";
                }
                sqlfile cc = new sqlfile();
                // Only the current_state condition differs from getcheckedoutfiles.
                str_sql = "Select " + cc.selectedcolumns + " from " + obj_db.datadb + "kb_file kb_file" + obj_db.nolock +
                " inner join  " + obj_db.datadb + "kb_folder kb_folder" + obj_db.nolock + " on kb_folder.box_id='" + sqlescape(this.str_boxid) +
                "' and kb_file.folderid='" + sqlescape(str_folderid) + "' and kb_file.folderid=kb_folder.folderid and (kb_file.doc_expiry is null or kb_file.doc_expiry>=getdate()) " +
                " and kb_file.current_state=3 and (kb_file.fileid in (" + str_childobjectids + ")) " + str_searchsql + " and kb_file.binflag = 0 " +
                " inner join " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " on kb_folder.box_id=kb_box.box_id and kb_box.tenant_id='" + obj_db.tenantid + "' " +
                " inner join " + obj_db.configdb + "kb_repository kb_repository " + obj_db.nolock + " on kb_repository.repository_id = kb_box.repository_id " +
                " left outer join " + obj_db.defaultdb + "kb_contentmap kb_contentmap " + obj_db.nolock + " on kb_file.extension=kb_contentmap.extension " +
                " left outer join " + obj_db.sessiondb + "portal_user au " + obj_db.nolock + " on kb_file.addedby=au.user_kid   order by kb_file.title";
                cc.Dispose();
                cc.Dispose();
                cc = null;
                int_return = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfilelist.getcheckedinfiles", str_sql);
                int_return = -1;
            }
            return int_return;
        }
        /// <summary>
        /// Same row-to-item flow as getitems, fed by getcheckedinfiles(str_search, out DataSet).
        /// </summary>
        public int getcheckedinfiles(string str_search)
        {
            DataSet obj_dataset = null;
            DataRow obj_datarow;
            sqlfile obj_sqlfile;
            int int_return = -1;
            try
            {
                loadassociated();
                // On a nonzero code nothing is added and the finally block finds obj_dataset still
                // null.
                int_return = this.getcheckedinfiles(str_search, out obj_dataset);
                if (int_return != 0)
                {
                    return int_return;
                }
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                    {
                        obj_sqlfile = new sqlfile();
                        obj_datarow = obj_dataset.Tables[0].Rows[i];
                        obj_sqlfile.db = obj_db;
                        obj_sqlfile.loggedinuser = obj_user;
                        obj_sqlfile.datarow(ref obj_dataset, ref obj_datarow);

                        obj_sqlfile.dmsassociated = obj_associated;
                        int_return = obj_sqlfile.loadassociated();
                        if (int_return != 0)
                        {
                            return int_return;
                        }
                        this.Add(obj_sqlfile);
                        obj_sqlfile = null;
                        obj_datarow = null;
                    }
                }
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfilelist.getcheckedoutfiles", "");
                int_return = -1;
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            return int_return;
        }

        /// <summary>
        /// Same as getitems(str_search, out DataSet) but keeps only rows whose current_state equals
        /// 4.
        /// </summary>
        public int getpublishedfiles(string str_search, out DataSet obj_dataset)
        {
            string str_sql = "";
            string str_searchsql = "";
            string str_childobjectids;
            int int_return = -1;
            obj_dataset = null;
            try
            {
                loadassociated();
                // The security id list applies here as well; a nonzero code is returned before any
                // SQL is built.
                int_return = obj_associated.dmssecurity.getchildobjectsql(str_boxid, str_folderid, "2002", out str_childobjectids);
                if (int_return != 0)
                {
                    return int_return;
                }
                if (str_search != "")
                {
                    str_searchsql = " and (title like '%" + str_search.Replace("'", "''") + "%')";
                }
                sqlfile cc = new sqlfile();
                // Only the current_state value differs from the checked-in and checked-out
                // queries.
                str_sql = "Select " + cc.selectedcolumns + " from " + obj_db.datadb + "kb_file kb_file" + obj_db.nolock +
                " inner join  " + obj_db.datadb + "kb_folder kb_folder" + obj_db.nolock + " on kb_folder.box_id='" + sqlescape(this.str_boxid) +
                "' and kb_file.folderid='" + sqlescape(str_folderid) + "' and kb_file.folderid=kb_folder.folderid and (kb_file.doc_expiry is null or kb_file.doc_expiry>=getdate()) " +
                " and kb_file.current_state=4 and (kb_file.fileid in (" + str_childobjectids + ")) " + str_searchsql + " and kb_file.binflag = 0 " +
                " inner join " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " on kb_folder.box_id=kb_box.box_id and kb_box.tenant_id='" + obj_db.tenantid + "' " +
                " inner join " + obj_db.configdb + "kb_repository kb_repository " + obj_db.nolock + " on kb_repository.repository_id = kb_box.repository_id " +
                " left outer join " + obj_db.defaultdb + "kb_contentmap kb_contentmap " + obj_db.nolock + " on kb_file.extension=kb_contentmap.extension " +
                " left outer join " + obj_db.sessiondb + "portal_user au " + obj_db.nolock + " on kb_file.addedby=au.user_kid   order by kb_file.title";
                cc.Dispose();
                cc.Dispose();
                cc = null;
                int_return = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfilelist.getcheckedinfiles", str_sql);
                int_return = -1;
            }
            return int_return;
        }
        /// <summary>
        /// Same row-to-item flow as getitems, fed by getpublishedfiles(str_search, out DataSet).
        /// </summary>
        public int getpublishedfiles(string str_search)
        {
            DataSet obj_dataset = null;
            DataRow obj_datarow;
            sqlfile obj_sqlfile;
            int int_return = -1;
            try
            {
                loadassociated();
                // Any nonzero code from the query is passed back without adding items.
                int_return = this.getpublishedfiles(str_search, out obj_dataset);
                if (int_return != 0)
                {
                    return int_return;
                }
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                    {
                        obj_sqlfile = new sqlfile();
                        obj_datarow = obj_dataset.Tables[0].Rows[i];
                        obj_sqlfile.db = obj_db;
                        obj_sqlfile.loggedinuser = obj_user;
                        obj_sqlfile.datarow(ref obj_dataset, ref obj_datarow);

                        obj_sqlfile.dmsassociated = obj_associated;
                        int_return = obj_sqlfile.loadassociated();
                        if (int_return != 0)
                        {
                            return int_return;
                        }
                        this.Add(obj_sqlfile);
                        obj_sqlfile = null;
                        obj_datarow = null;
                    }
                }
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfilelist.getcheckedoutfiles", "");
                int_return = -1;
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            return int_return;
        }


        /// <summary>
        /// Same row-to-item flow as getitems, fed by the box-wide query in
        /// getcurrentitems(str_search, out DataSet).
        /// </summary>
        public int getcurrentitems(string str_search)
        {
            DataSet obj_dataset = null;
            DataRow obj_datarow;
            sqlfile obj_sqlfile;
            int int_result = -1;
            try
            {
                loadassociated();
                int_result = this.getcurrentitems(str_search, out obj_dataset);
                if (int_result != 0)
                {
                    return int_result;
                }
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                    {
                        obj_sqlfile = new sqlfile();
                        obj_datarow = obj_dataset.Tables[0].Rows[i];
                        obj_sqlfile.db = obj_db;
                        obj_sqlfile.loggedinuser = obj_user;
                        obj_sqlfile.datarow(ref obj_dataset, ref obj_datarow);

                        obj_sqlfile.dmsassociated = obj_associated;
                        int_result = obj_sqlfile.loadassociated();
                        if (int_result != 0)
                        {
                            return int_result;
                        }
                        this.Add(obj_sqlfile);
                        obj_datarow = null;
                        obj_sqlfile = null;
                    }
                }
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfilelist.getcurrentitems", "");
                int_result = -1;
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            return int_result;
        }
        /// <summary>
        /// Lists unexpired files with binflag 0 across every folder of the configured box, because
        /// str_folderid is not used. No security id list is applied.
        /// </summary>
        public int getcurrentitems(string str_search, out DataSet obj_dataset)
        {
            string str_sql = "";
            string str_searchsql = "";
            int int_result = -1;
            obj_dataset = null;
            try
            {
                loadassociated();
                if (str_search != "")
                {
                    str_searchsql = " and (title like '%" + str_search.Replace("'", "''") + "%')";
                }
                sqlfile cc = new sqlfile();
                // The kb_file-to-kb_folder join matches on box id and folderid only. doc_expiry is
                // left unqualified and resolves to whichever joined table has that column.
                str_sql = "Select " + cc.selectedcolumns + " from " + obj_db.datadb + "kb_file kb_file" + obj_db.nolock +
                " inner join " + obj_db.datadb + "kb_folder kb_folder" + obj_db.nolock + " on kb_folder.box_id='" + sqlescape(this.str_boxid) +
                "' and kb_file.folderid = kb_folder.folderid " + str_searchsql + " and kb_file.binflag = 0 and (doc_expiry is null or doc_expiry>=getdate()) " +
                " inner join " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " on kb_folder.box_id=kb_box.box_id and kb_box.tenant_id='" + obj_db.tenantid + "' " +
                " inner join " + obj_db.configdb + "kb_repository kb_repository " + obj_db.nolock + " on kb_repository.repository_id = kb_box.repository_id " +
                " left outer join " + obj_db.defaultdb + "kb_contentmap kb_contentmap " + obj_db.nolock + " on kb_file.extension=kb_contentmap.extension " +
                " left outer join " + obj_db.sessiondb + "portal_user au " + obj_db.nolock + " on kb_file.addedby=au.user_kid order by kb_file.title";
                cc.Dispose();
                cc = null;
                int_result = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfilelist.getcurrentitems", str_sql);
                int_result = -1;
            }
            return int_result;
        }
        /// <summary>
        /// Loads every file of the box into the list. Unlike the other loaders, it does not call
        /// loadassociated on each sqlfile, so items carry only their row data and the shared
        /// dmsassociated.
        /// </summary>
        public int getallfiles()
        {
            DataSet obj_dataset = null;
            DataRow obj_datarow = null;
            sqlfile obj_sqlfile = null;
            int int_result = -1;
            try
            {
                loadassociated();
                // A nonzero code returns before anything is added.
                int_result = this.getallfiles(out obj_dataset);
                if (int_result != 0)
                {
                    return int_result;
                }
                // The null check lets a successful call that produced no DataSet return 0 with
                // nothing added.
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                        {
                            obj_sqlfile = new sqlfile();
                            obj_datarow = obj_dataset.Tables[0].Rows[i];
                            obj_sqlfile.db = obj_db;
                            obj_sqlfile.loggedinuser = obj_user;
                            obj_sqlfile.datarow(ref obj_dataset, ref obj_datarow);

                            obj_sqlfile.dmsassociated = obj_associated;
                            this.Add(obj_sqlfile);
                            obj_datarow = null;
                            obj_sqlfile = null;
                        }
                    }
                    // Disposed here on the normal path; this method has no finally block, so this
                    // line is the only release.
                    obj_dataset.Dispose();
                    obj_dataset = null;
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfilelist.getallfiles", "");
                int_result = -1;
            }
            return int_result;
        }
        /// <summary>
        /// Lists all files in every folder of the configured box, with no binflag, expiry, security
        /// or search filter, ordered by title.
        /// </summary>
        public int getallfiles(out DataSet obj_dataset)
        {
            obj_dataset = null;
            int int_result = -1;
            string str_sql = string.Empty;
            try
            {
                loadassociated();
                // The column list comes from fileselectedcolumns, which sets db and user on its
                // sqlfile before reading selectedcolumns.
                str_sql = "Select " + this.fileselectedcolumns + " from " + obj_db.datadb + "kb_file kb_file" + obj_db.nolock +
                " inner join " + obj_db.datadb + "kb_folder kb_folder" + obj_db.nolock + " on kb_folder.box_id='" + sqlescape(this.str_boxid) +
                "' and kb_file.folderid = kb_folder.folderid" + 
                " inner join " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " on kb_folder.box_id=kb_box.box_id and kb_box.tenant_id='" + obj_db.tenantid + "' " +
                " inner join " + obj_db.configdb + "kb_repository kb_repository " + obj_db.nolock + " on kb_repository.repository_id = kb_box.repository_id " +
                " left outer join " + obj_db.defaultdb + "kb_contentmap kb_contentmap " + obj_db.nolock + " on kb_file.extension=kb_contentmap.extension " +
                " left outer join " + obj_db.sessiondb + "portal_user au " + obj_db.nolock + " on kb_file.addedby=au.user_kid order by kb_file.title";
                int_result = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfilelist.getallfiles(out Dataset)", str_sql);
                int_result = -1;
            }
            return int_result;
        }
        /// <summary>
        /// Builds a throwaway sqlfile that carries this list's db and user, reads its
        /// selectedcolumns text, then disposes it.
        /// </summary>
        private string fileselectedcolumns
        {
            get
            {
                string str_columns = "";
                sqlfile cc = new sqlfile();
                cc.db = obj_db;
                cc.loggedinuser = obj_user;
                str_columns = cc.selectedcolumns;
                cc.Dispose();
                return str_columns;
            }
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside its SQL string literal, and turns null
        /// into an empty string. For example, a'b becomes a''b.
        /// </summary>
        private static string sqlescape(string str_value)
        {
            return str_value == null ? "" : str_value.Replace("'", "''");
        }
        /// <summary>
        /// Runs the managed cleanup, then tells the GC that the finalizer no longer needs to run.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Walks from the last index down to 0 so earlier indices stay valid while items are
        /// removed. It only drops references; the sqlfile objects themselves are not disposed here.
        /// </summary>
        private void disposechilds()
        {
            if (List.Count > 0)
            {
                if (List.Count > 0)
                {
                    for (int i = List.Count - 1; i >= 0; i--)
                    {
                        List.Remove(List[i]);
                    }
                }
            }
        }
        /// <summary>
        /// Same row-to-item flow as getitems, but this method does not call the list's
        /// loadassociated first. If no dmsassociated was set or loaded earlier, each item gets null
        /// as its dmsassociated before its own loadassociated runs.
        /// </summary>
        public int getthumbitems()
        {
            DataSet obj_dataset = null;
            DataRow obj_datarow;
            sqlfile obj_sqlfile;
            int int_result = -1;
            try
            {
                // A nonzero code from the query is returned immediately.
                int_result = this.getthumbitems(out obj_dataset);
                if (int_result != 0)
                {
                    return int_result;
                }
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                    {
                        obj_sqlfile = new sqlfile();
                        obj_datarow = obj_dataset.Tables[0].Rows[i];
                        obj_sqlfile.db = obj_db;
                        obj_sqlfile.loggedinuser = obj_user;
                        obj_sqlfile.datarow(ref obj_dataset, ref obj_datarow);

                        obj_sqlfile.dmsassociated = obj_associated;
                        int_result = obj_sqlfile.loadassociated();
                        if (int_result != 0)
                        {
                            return int_result;
                        }
                        this.Add(obj_sqlfile);
                        obj_datarow = null;
                        obj_sqlfile = null;
                    }
                }
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfilelist.getthumbitems", "");
                int_result = -1;
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            return int_result;
        }
        /// <summary>
        /// Lists files with binflag 0 and thumb_create 1 across every box of the tenant, ignoring
        /// boxid and folderid. There is no search, expiry or security filter.
        /// </summary>
        public int getthumbitems(out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_sql = "";
            int int_result = -1;
            try
            {
                sqlfile cc = new sqlfile();
                // Unlike the other queries this one has no kb_contentmap join. The file conditions
                // sit in the kb_folder join condition.
                str_sql = "Select " + cc.selectedcolumns + " from " + obj_db.datadb + "kb_file kb_file" + obj_db.nolock +
                " inner join " + obj_db.datadb + "kb_folder kb_folder" + obj_db.nolock + " on kb_file.binflag = 0 and kb_file.thumb_create=1 and kb_file.folderid = kb_folder.folderid " + 
                " inner join " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " on kb_folder.box_id=kb_box.box_id and kb_box.tenant_id='" + obj_db.tenantid + "' " +
                " inner join " + obj_db.configdb + "kb_repository kb_repository " + obj_db.nolock + " on kb_repository.repository_id = kb_box.repository_id " +
                " left outer join " + obj_db.sessiondb + "portal_user au " + obj_db.nolock + " on kb_file.addedby=au.user_kid  order by kb_file.title";
                cc.Dispose();
                
                cc = null;
                int_result = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfilelist.getthumbitems", str_sql);
                int_result = -1;
            }
            return int_result;
        }

    

        /// <summary>
        /// Returns, as XML in str_xml, the title and fileid of files with binflag 0 whose folder in
        /// the configured box has the given vpath and binflag 0. str_xml stays empty when no rows
        /// match or the query fails.
        /// </summary>
        public int getfilesbyfoldervpath(string str_vpath,out string str_xml)
        {
            str_xml = "";
            string str_sql = "";
            DataSet obj_dataset = null;
            int int_result = -1;
            try
            {
                // The vpath and box id are quote-escaped. The folder lookup is a subquery, so
                // several folders sharing that vpath all contribute their files.
                str_sql = "select title,fileid from " + obj_db.datadb + "kb_file kb_file "+ obj_db.nolock + " where folderid in (select folderid from " + obj_db.datadb + "kb_folder kb_folder "+ obj_db.nolock + " where vpath='" + sqlescape(str_vpath) + "' and kb_folder.box_id='" + this.str_boxid.Replace("'","''") + "' and kb_folder.binflag=0) and kb_file.binflag=0";
                int_result = obj_db.GetDataSet(str_sql, out obj_dataset);
                // A nonzero code from GetDataSet is returned with str_xml still empty.
                if (int_result != 0)
                {
                    return int_result;
                }
                if (obj_dataset != null)
                {
                    // The XML conversion runs only when the first table has rows.
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);

                    }
                    obj_dataset.Dispose();

                }
                obj_dataset = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.DMS.SqlStorage.sqlfilelist.getfilesbyfoldervpath(out str_xml)", "");
                int_result = -1;
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            return int_result;
        }
        /// <summary>
        /// Only the explicit Dispose path (disposedStatus true) does any work: it empties the list,
        /// disposes dmsassociated only if initialisation shows this list created it, and clears db,
        /// user and dmsassociated. When disposedStatus is false nothing happens and IsDisposed
        /// stays false.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    this.disposechilds();
                    // A dmsassociated supplied through the setter is not disposed here; the code
                    // that supplied it keeps that responsibility.
                    if (initialisation)
                    {
                        if (obj_associated != null)
                        {
                            obj_associated.Dispose();
                        }
                    }
                    // Cleared whether or not it was disposed, so the list drops its reference
                    // either way.
                    obj_associated = null;
                    obj_user = null;
                    obj_db = null;
                    // Set last so that a second Dispose call skips all of the above.
                    this.IsDisposed = true;


                }
            }
        }
        /// <summary>
        /// Runs only if Dispose() was never called, and because it passes false it performs no
        /// cleanup.
        /// </summary>
        ~sqlfilelist()
        {
            this.Dispose(false);

        }
    }
}
