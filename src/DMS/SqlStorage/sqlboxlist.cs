/*
 * Keeps a typed collection of sqlbox objects for one repository, filled from kb_box rows joined to
 * kb_repository. Callers set db, loggedinuser and repositoryid, then call getitems or getallitems.
 * Both first run loadassociated, which builds or reuses one dmsassociated and hands it to every
 * sqlbox created. getitems keeps boxes in the repository that the user owns or whose id is in the
 * list from getchildobjectsql. getallitems keeps every box of the tenant, ordered by name, and the
 * string overload returns that set as XML. Results follow a 0 / -1 convention, with -1 after a
 * logged exception.
 */
using System;
using System.Collections;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Global;
                
namespace Fendetec.DMS.SqlStorage
{
    public class sqlboxlist : CollectionBase, IDisposable
    {
        private karomidb obj_db ;
        private user obj_user ;
        /// <summary>
        /// True only when this list created obj_associated itself, so Dispose disposes it only
        /// then. An object passed in through the setter is left to whoever supplied it.
        /// </summary>
        private bool initialisation = false ;
        private dmsassociated obj_associated = null;
        private bool IsDisposed = false;
        /// <summary>
        /// Write-only; it feeds the page-config load and the repository filter in getitems.
        /// </summary>
        private string str_repositoryid = "";

        public sqlboxlist()
        {
        }

        public karomidb db
        {
            get
            {
                return obj_db ;
            }
            set
            {
                obj_db = value ;
            }
        }

        public user loggedinuser
        {
            get
            {
                return obj_user ;
            }
            set
            {
                obj_user = value ;
            }
        }

        /// <summary>
        /// Reads through obj_associated, so it throws NullReferenceException until loadassociated
        /// or the setter has supplied one; dmsevents below behaves the same way.
        /// </summary>
        public pageconfig pageconfig
        {
            get
            {
                return obj_associated.pageconfig;
            }
        }

        public string repositoryid
        {
            set
            {
                str_repositoryid = value;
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
        /// Assigning a different object clears initialisation, so Dispose will not dispose it.
        /// Re-assigning the same object keeps the flag.
        /// </summary>
        public dmsassociated dmsassociated
        {
            get
            {
                return obj_associated;
            }
            set
            {
                if (obj_associated != value)
                {
                    initialisation = false;
                }
                obj_associated = value;
            }
        }

        public int Add (sqlbox item)
        {
            return List.Add ((Object) item) ;
        }

        public void Remove (sqlbox item)
        {
            List.Remove ((Object) item) ;
        }

        public Boolean Contains (sqlbox item)
        {
            return List.Contains ((Object) item) ;
        }

        public int IndexOf (sqlbox item)
        {
            return List.IndexOf ((Object) item) ;
        }

        public void CopyTo (sqlbox [] array , int index)
        {
            List.CopyTo (( Array ) array , index) ;
        }
        
        public sqlbox this [ int index ]
        {
            get
            {
                return  ( sqlbox ) List [index] ;
            }

            set
            {
                List [index] = (Object) value ;
            }
        }

        /// <summary>
        /// CollectionBase.List is the collection itself, so changes through this reference affect
        /// this list.
        /// </summary>
        public System.Collections.ICollection items
        {
            get
            {
                return List;
            }
        }

        /// <summary>
        /// Fills in only what is missing: the shared object first, then its page config, then its
        /// security. Sub-call results are ignored, so this returns 0 unless something throws. With
        /// an empty repositoryid the page config stays null and is retried on the next call. Once
        /// loaded, it is not reloaded when repositoryid changes.
        /// </summary>
        public int loadassociated()
        {
            int result = 0;
         
            try
            {
                if (obj_associated == null)
                {
                    obj_associated = new dmsassociated();
                    obj_associated.db = obj_db;
                    obj_associated.loggedinuser = obj_user;
                    initialisation = true;
                }
                if (obj_associated.pageconfig == null)
                {
                    obj_associated.loadassociated(str_repositoryid, "2001");
                }
                if (obj_associated.dmssecurity == null)
                {
                    obj_associated.loadsecurity();
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.boxlist.loadassociated", "");
                result = -1;
            }
            return result;            
        }

        /// <summary>
        /// Appends one sqlbox per row without clearing existing items. It stops at the first box
        /// whose loadassociated fails and returns that code, and boxes added before that point stay
        /// in the list.
        /// </summary>
        public int getitems()
        {
            DataRow obj_row;
            sqlbox obj_box = null;
            DataSet obj_ds = null;
            int result = -1;

            try
            {
                loadassociated();
                result = getitems(out obj_ds);
                if (result != 0) { return result; }
                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        for (int index = 0; index < obj_ds.Tables[0].Rows.Count; index++)
                        {
                            obj_box = new sqlbox();
                            obj_row = obj_ds.Tables[0].Rows[index];
                            obj_box.db = obj_db;
                            obj_box.loggedinuser = obj_user;
                            // Each box gets the whole data set and its row by ref. The shared
                            // object is assigned before the box's own loadassociated runs.
                            obj_box.datarow(ref obj_ds, ref obj_row);
                            obj_box.dmsassociated = obj_associated;
                            result = obj_box.loadassociated();
                            if (result != 0)
                            {
                                return result;
                            }
                            Add(obj_box);
                            obj_box = null;
                            obj_row = null;
                        }
                    }
                    // Cleared and disposed on the normal path; the null assignment after it keeps
                    // the finally block from disposing it again. Early returns and exceptions
                    // reach the finally block instead.
                    obj_ds.Clear();
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlboxlist.getitems", "");
                result = -1;
            }
            finally
            {
                if (obj_ds != null)
                {
                    obj_ds.Clear();
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            return result;
        }

        /// <summary>
        /// Builds the filtered query and returns GetDataSet's result; the code from
        /// getchildobjectsql is overwritten by it. The repository id, user id and tenant id have
        /// their quotes doubled so each stays inside its string literal. allobjects goes into the
        /// IN list as returned.
        /// </summary>
        public int getitems(out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = "";
            int result = -1;
            string allobjects = "";

            try
            {
                loadassociated();
                result = obj_associated.dmssecurity.getchildobjectsql("", str_repositoryid, "2024", out allobjects);
                // datadb and configdb are prefixed directly to the table names, and nolock is the
                // only text between the alias and the next keyword, so nolock must supply the
                // surrounding spaces. This query has no ORDER BY, unlike getallitems.
                str_sql = "Select " + selectedcolumns + " from " + obj_db.datadb + "kb_box kb_box" + obj_db.nolock + "inner join " + obj_db.configdb + "kb_repository kb_repository" + obj_db.nolock + "on kb_box.repository_id='" + str_repositoryid.Replace("'", "''") + "' and kb_repository.repository_id = kb_box.repository_id  and (kb_box.ownerid='" + ("" + obj_user.user_kid).Replace("'", "''") + "' or kb_box.box_id in (" + allobjects + ")) and kb_box.tenant_id='" + ("" + obj_db.tenantid).Replace("'", "''") + "'";
                result = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlboxlist.getitems", str_sql);
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Same loop as the parameterless getitems, but over every box of the tenant sorted by
        /// box_name, with no repository or owner filter.
        /// </summary>
        public int getallitems()
        {
            DataRow obj_row;
            sqlbox obj_box = null;
            DataSet obj_ds = null;
            int result = -1;

            try
            {
                loadassociated();
                result = getallitems(out obj_ds);
                if (result != 0) { return result; }
                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        for (int index = 0; index < obj_ds.Tables[0].Rows.Count; index++)
                        {
                            obj_box = new sqlbox();
                            obj_row = obj_ds.Tables[0].Rows[index];
                            obj_box.db = obj_db;
                            obj_box.loggedinuser = obj_user;
                            obj_box.datarow(ref obj_ds, ref obj_row);
                            obj_box.dmsassociated = obj_associated;
                            result = obj_box.loadassociated();
                            if (result != 0)
                            {
                                return result;
                            }
                            Add(obj_box);
                            obj_box = null;
                            obj_row = null;
                        }
                    }
                    obj_ds.Clear();
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlboxlist.getitems", "");
                result = -1;
            }
            finally
            {
                if (obj_ds != null)
                {
                    obj_ds.Clear();
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            return result;
        }

        public int getallitems(out DataSet obj_ds)
        {
            obj_ds = null;
            string str_sql = "";
            int result = -1;

            try
            {
                loadassociated();
                str_sql = "Select " + selectedcolumns + " from " + obj_db.datadb + "kb_box kb_box" + obj_db.nolock + "inner join " + obj_db.configdb + "kb_repository kb_repository" + obj_db.nolock + "on kb_repository.repository_id = kb_box.repository_id and kb_box.tenant_id='" + ("" + obj_db.tenantid).Replace("'", "''") + "' order by kb_box.box_name asc";
                result = obj_db.GetDataSet(str_sql, out obj_ds);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlboxlist.getallitems", str_sql);
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Reads through getallitems, so the XML covers every box of the tenant in name order
        /// rather than the repository- and owner-filtered set. With no rows, str_xml stays empty
        /// and 0 is returned.
        /// </summary>
        public int getitems(out string str_xml)
        {
            str_xml = "";
            DataSet obj_ds = null;
            int result = -1;

            try
            {
                loadassociated();
                result = getallitems(out obj_ds);
                if (result != 0) { return result; }
                if (obj_ds != null)
                {
                    if (obj_ds.Tables[0].Rows.Count > 0)
                    {
                        obj_db.getdataset_itemxml(ref obj_ds, out str_xml);
                    }
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlboxlist.getitems(out str_xml)", "");
                result = -1;
            }
            finally
            {
                if (obj_ds != null)
                {
                    obj_ds.Dispose();
                }
                obj_ds = null;
            }
            return result;
        }

        /// <summary>
        /// Takes the column list from a temporary sqlbox, so both queries use the same column
        /// definition as sqlbox.
        /// </summary>
        public string selectedcolumns
        {
            get
            {
                string tempselectedcolumns = "";
                sqlbox obj_box = new sqlbox();
                tempselectedcolumns = obj_box.selectedcolumns;
                obj_box.Dispose();
                return tempselectedcolumns;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Removes items from the end backwards so the indexes still to be visited do not shift.
        /// Items are only removed, not disposed.
        /// </summary>
        private void disposechilds()
        {
            if (List.Count > 0)
            {
                if (List.Count > 0)
                {
                    for (int index = List.Count - 1; index >= 0; index--)
                    {
                        List.Remove(List[index]);
                    }
                }
            }
        }        

        /// <summary>
        /// Empties the list, then disposes the shared object only if this list created it.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {

            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    disposechilds();
                    if (initialisation && obj_associated != null) { obj_associated.Dispose(); }
                    obj_associated = null;
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }

        ~sqlboxlist()
        {
          Dispose(false);
        }
    }
}
