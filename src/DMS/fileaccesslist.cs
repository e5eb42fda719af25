/*
 * Keeps an ordered list of fileaccess items and runs the queries that fill it or look up access
 * rules in kb_file_access. Set the db handle and logged-in user first: every query builds its SQL
 * from that handle's datadb, defaultdb and nolock fragments and logs failures through it. The
 * getbyrepository overload without a DataSet runs the one that has it, then turns each row into a
 * fileaccess that shares the same db and user. The matching methods find a folder name or viewer
 * URLs for a repository, content type, user type and extension.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;


namespace Fendetec.DMS   
{
    /// <summary>
    /// Builds on CollectionBase, so List holds untyped objects and the members below add typed
    /// access over it.
    /// </summary>
    public class fileaccesslist : System.Collections.CollectionBase, IDisposable
    {
        #region Variable Declaration

        /// <summary>
        /// Passed to every fileaccess created by the repository load, along with obj_user.
        /// </summary>
        Util.karomidb obj_db;
        Fendetec.Security.user obj_user;
        /// <summary>
        /// Set only by Dispose(true), so disposing twice does the cleanup once.
        /// </summary>
        bool IsDisposed;

        #endregion

        #region Constructor

        public fileaccesslist()
        {
        }

        /// <summary>
        /// Every query method reads datadb, defaultdb and nolock from this handle and logs errors
        /// through it, so assign it before calling any of them.
        /// </summary>
        public Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        public Fendetec.Security.user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }
        #endregion

        #region Default Property & Methods

        /// <summary>
        /// Returns the index the item was stored at, which is the count before the call.
        /// </summary>
        public int Add(fileaccess item)
        {
            return this.List.Add(item);
        }

        public void Remove(fileaccess item)
        {
            this.List.Remove(item);
        }

        public bool Contains(fileaccess item)
        {
            return List.Contains(item);
        }

        public int IndexOf(fileaccess item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(fileaccess[] array, int index)
        {
            List.CopyTo(array, index);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Casts on the way out; an entry of another type put in through List would fail here.
        /// </summary>
        public fileaccess this[int index]
        {
            get { return (fileaccess)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Hands back the underlying list itself, not a snapshot, so later adds and removes show
        /// through it.
        /// </summary>
        public System.Collections.ICollection items
        {
            get { return List; }
        }

        /// <summary>
        /// Gets the column list from a throwaway fileaccess, so the repository query selects the
        /// columns in the order that fileaccess reads its row.
        /// </summary>
        private string selectedcolumns
        {
            get
            {
                string s_col = "";
                fileaccess obj_util = new fileaccess();
                s_col = obj_util.selectedcolumns;
                obj_util.Dispose();
                return s_col;
            }
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside a SQL string literal, and turns null
        /// into an empty string: it's becomes it''s.
        /// </summary>
        private static string sqltext(string str_value)
        {
            return (str_value ?? "").Replace("'", "''");
        }

        #endregion

        #region Publiuc Methods

        /// <summary>
        /// Status codes: -1 if an exception is caught, the inner query's code if it is not 0,
        /// otherwise 0. New items are added after any already in the list.
        /// </summary>
        public int getbyrepository(string str_search, string str_repositoryid)
        {
            DataSet obj_dataset = null;
            DataRow obj_row;
            fileaccess obj_util = null;
            int i_result = -1;
            try
            {
                i_result = getbyrepository(str_search, str_repositoryid, out obj_dataset);
                // A non-zero code from the query is passed straight back, and no items are added.
                if (i_result != 0)
                {
                    return i_result;
                }
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                        {
                            // Each row gets its own fileaccess, which shares this list's db and
                            // user.
                            obj_util = new fileaccess();
                            obj_row = obj_dataset.Tables[0].Rows[i];
                            obj_util.db = obj_db;
                            obj_util.loggedinuser = obj_user;
                            obj_util.datarow(ref obj_dataset, ref obj_row);
                            Add(obj_util);
                            obj_row = null;
                            obj_util = null;
                        }
                    }
                }
                i_result = 0;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.fileaccesslist.getbyrepository", "");
            }
            finally
            {
                // The fetched DataSet is disposed on every path, because the items were already
                // built from its rows.
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
                obj_util = null;
            }
            return i_result;
        }

        /// <summary>
        /// The caller owns the returned DataSet; obj_ds stays null if building the SQL fails before
        /// the query runs.
        /// </summary>
        public int getbyrepository(string str_search, string str_repositoryid, out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = "";
            int i_result = -1;            
            try
            {

                str_sql = "select " + selectedcolumns + " from " + obj_db.datadb + "kb_file_access" + obj_db.nolock + "where repository_id='" + str_repositoryid.Replace("'", "''") + "'";

                // A null or empty search leaves only the repository filter. Otherwise it adds a
                // substring match: search inv gives access_name like N'%inv%'.
                if (str_search != "" && str_search!=null)
                {
                    str_sql = str_sql + " and access_name like N'%" + str_search.Replace("'", "''") + "%'";
                }
               
                i_result = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.fileaccesslist.getbyrepository", str_sql);
            }
            return i_result;
        }


        /// <summary>
        /// Returns every access rule with its folder title and tag flag. The inner join on
        /// kb_sysfolders drops rules whose sysfolder_id has no folder. The left join keeps rules
        /// with no document group and gives them a null group_name.
        /// </summary>
        public int getitems(out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = "";

            int i_result = -1;
            try
            {

                str_sql = "select kb_file_access.access_id,kb_file_access.accessname,kb_file_access.repository_id,kb_file_access.contenttype_id,kb_file_access.document_id,kb_file_access.document_type,kb_file_access.user_type,kb_documentgroup.group_name,kb_file_access.sysfolder_id,kb_sysfolders.folder_title,kb_sysfolders.istag from " + obj_db.datadb + "kb_file_access kb_file_access " + obj_db.nolock +
                " inner join " + obj_db.defaultdb + "kb_sysfolders kb_sysfolders " + obj_db.nolock +
                " on kb_file_access.sysfolder_id=kb_sysfolders.folder_id" +
                " left outer join " + obj_db.defaultdb + "kb_documentgroup kb_documentgroup " + obj_db.nolock +
                " on kb_file_access.document_id=kb_documentgroup.doc_groupid left outer join " + obj_db.defaultdb + "kb_contentmap kb_contentmap " + obj_db.nolock +
                " on kb_file_access.document_id=kb_contentmap.extension";

               
                i_result = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.fileaccesslist.getitems", str_sql);
            }
            return i_result;
        }

        /// <summary>
        /// Matching treats '0' in contenttype_id, user_type or document_id as a wildcard. A rule
        /// with document_type 2015 matches through the groups listed for the extension in
        /// kb_documentgroupextension. One with 2014 matches the extension itself in document_id.
        /// The folder is the one in defaultfolder.
        /// </summary>
        public int getmatchingfolder(string str_repositoryid, string str_contentypeid, string str_usertype, string str_extension,
            out string str_foldername)
        {
            str_foldername = "";
            string str_sql = "";

            int i_result = -1;
            try
            {

                // The sort order decides which matching row comes first: document_type ascending
                // puts '0' before '2014' before '2015', then user_type ascending, then
                // contenttype_id descending.
                str_sql = "select kb_sysfolders.folder_name,kb_file_access.document_type from " + obj_db.datadb + "kb_file_access kb_file_access " + obj_db.nolock +
                " inner join " + obj_db.defaultdb + "kb_sysfolders kb_sysfolders " + obj_db.nolock +
                " on " +
                " kb_file_access.repository_id='" + sqltext(str_repositoryid) + "' and (kb_file_access.contenttype_id='" + sqltext(str_contentypeid) + "' or kb_file_access.contenttype_id='0') " +
                "and (kb_file_access.user_type='" + sqltext(str_usertype) + "' or kb_file_access.user_type='0') and ((kb_file_access.document_id in " +
                "(select doc_groupid from  " + obj_db.defaultdb + "kb_documentgroupextension " + obj_db.nolock + " where extension='" + sqltext(str_extension) + "') " +
                " and kb_file_access.document_type='2015') or (kb_file_access.document_id='" + sqltext(str_extension) + "' and kb_file_access.document_type='2014') or (kb_file_access.document_id='0' and kb_file_access.document_type='0')) " +
                " and kb_file_access.defaultfolder=kb_sysfolders.folder_id order by kb_file_access.document_type asc,kb_file_access.user_type asc,contenttype_id desc";

                i_result = obj_db.GetSingleValue(str_sql, 0, out str_foldername);

                
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.fileaccesslist.getmatchingfolder", str_sql);
            }
            return i_result;
        }





        /// <summary>
        /// Uses the same rule matching and sort order as getmatchingfolder, but joins
        /// kb_file_viewer on defaultviewer to return a viewer URL.
        /// </summary>
        public int getmatchingviewer(string str_repositoryid, string str_contentypeid, string str_usertype, string str_extension,
             out string str_viewerurl)
        {
            str_viewerurl = "";
            string str_sql = "";

            int i_result = -1;
            try
            {

                str_sql = "select kb_file_viewer.viewer_url,kb_file_access.document_type from " + obj_db.datadb + "kb_file_access kb_file_access " + obj_db.nolock +
                " inner join " + obj_db.defaultdb + "kb_file_viewer kb_file_viewer " + obj_db.nolock +
                 " on " +
                 " kb_file_access.repository_id='" + sqltext(str_repositoryid) + "' and (kb_file_access.contenttype_id='" + sqltext(str_contentypeid) + "' or kb_file_access.contenttype_id='0') " +
                  "and (kb_file_access.user_type='" + sqltext(str_usertype) + "' or kb_file_access.user_type='0') and ((kb_file_access.document_id in " +
                  "(select doc_groupid from  " + obj_db.defaultdb + "kb_documentgroupextension " + obj_db.nolock + " where extension='" + sqltext(str_extension) + "') " +
                  " and kb_file_access.document_type='2015') or (kb_file_access.document_id='" + sqltext(str_extension) + "' and kb_file_access.document_type='2014') or (kb_file_access.document_id='0' and kb_file_access.document_type='0')) " +
                   " and kb_file_access.defaultviewer=kb_file_viewer.viewer_id order by kb_file_access.document_type asc,kb_file_access.user_type asc,contenttype_id desc";

                i_result = obj_db.GetSingleValue(str_sql, 0, out str_viewerurl);


            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.fileaccesslist.getmatchingviewer", str_sql);
            }
            return i_result;
        }

        /// <summary>
        /// Uses the same rule filter, but goes through kb_file_access_viewer to return every viewer
        /// linked to each matching rule. The rows are sorted by viewer_name, not by rule
        /// precedence.
        /// </summary>
        public int getallmatchingviewer(string str_repositoryid, string str_contentypeid, string str_usertype, string str_extension,
             out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_sql = "";

            int i_result = -1;
            try
            {

                str_sql = "select kb_file_viewer.viewer_name,kb_file_viewer.viewer_url,kb_file_access.document_type from " + obj_db.datadb + "kb_file_access kb_file_access " + obj_db.nolock +
                " inner join " + obj_db.defaultdb + "kb_file_viewer kb_file_viewer " + obj_db.nolock +
                 " on " +
                 " kb_file_access.repository_id='" + sqltext(str_repositoryid) + "' and (kb_file_access.contenttype_id='" + sqltext(str_contentypeid) + "' or kb_file_access.contenttype_id='0') " +
                  "and (kb_file_access.user_type='" + sqltext(str_usertype) + "' or kb_file_access.user_type='0') and ((kb_file_access.document_id in " +
                  "(select doc_groupid from  " + obj_db.defaultdb + "kb_documentgroupextension " + obj_db.nolock + " where extension='" + sqltext(str_extension) + "') " +
                  " and kb_file_access.document_type='2015') or (kb_file_access.document_id='" + sqltext(str_extension) + "' and kb_file_access.document_type='2014') or (kb_file_access.document_id='0' and kb_file_access.document_type='0')) " +
                  " inner join " + obj_db.datadb + "kb_file_access_viewer kb_file_access_viewer " + obj_db.nolock +
                  " on " +
                  " kb_file_access.access_id=kb_file_access_viewer.access_id and kb_file_access_viewer.viewer_id=kb_file_viewer.viewer_id " +
                  " order by viewer_name";

                i_result = obj_db.GetDataSet(str_sql, out obj_dataset);


            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.fileaccesslist.getallmatchingviewer", str_sql);
            }
            return i_result;
        }

        #endregion

        #region Dispose Code

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path does anything, so the finalizer's Dispose(false) releases
        /// nothing. Items are removed from the list and db and user are cleared before the flag is
        /// set.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    disposechilds();
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;

                }
            }
        }

        /// <summary>
        /// Empties the list by removing from the last index down to 0.
        /// </summary>
        private void disposechilds()
        {
            if (this.List.Count > 0)
            {
                for (int i = this.List.Count - 1; i >= 0; i--)
                {
                    this.List.Remove(this.List[i]);
                }
            }

        }
        #endregion



        ~fileaccesslist()
        {
            Dispose(false);
        }


    }
}
