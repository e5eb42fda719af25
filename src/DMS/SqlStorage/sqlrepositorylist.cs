/*
 * Keeps a typed list of sqlrepository objects built from kb_repository rows, each joined to the
 * user who added it, the current tenant's default kb_box and its kb_display_config. A caller sets
 * db and loggedinuser, and may also set repositoryid or a shared dmsassociated, before calling a
 * getitems overload. Every overload first calls loadassociated, which creates a dmsassociated when
 * none is set and fills in its page config and security only when they are missing. The string
 * overload wraps each row in a sqlrepository that shares the list's db, user and dmsassociated.
 * The out-string overload returns XML built from the same query. Dispose empties the list and
 * disposes the dmsassociated only when this list created it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.DMS.SqlStorage
{
    public class sqlrepositorylist : System.Collections.CollectionBase, System.IDisposable
    {
        #region declarations


        /// <summary>
        /// Database helper used for every query and error log and handed on to each created
        /// sqlrepository; the methods assume it has been set.
        /// </summary>
        private karomidb obj_db;
        private user obj_user;
        private dmsassociated obj_associated;
        /// <summary>
        /// When non-empty, limits the query to this one repository id. It can only be set, through
        /// repositoryid.
        /// </summary>
        private string str_repositoryid;
        private bool IsDisposed;
        /// <summary>
        /// True only when loadassociated created obj_associated itself; Dispose disposes the
        /// associated object only in that case.
        /// </summary>
        private bool initialisation;
        #endregion

        #region constructor
        public sqlrepositorylist()
            : base()
        {
        }

        #endregion constructor

        #region properties

        public Fendetec.Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db = value; }
        }

        public Fendetec.Security.user loggedinuser
        {
            get { return obj_user; }
            set { obj_user = value; }
        }
        /// <summary>
        /// Reads through obj_associated, so a dmsassociated must be set or loaded first; with none
        /// set this access throws NullReferenceException.
        /// </summary>
        public Fendetec.Global.pageconfig pageconfig
        {
            get { return obj_associated.pageconfig; }
        }

        public IDMSevents dmsevents
        {
            get { return obj_associated.dmsevents; }
        }

        public dmsassociated dmsassociated
        {
            get { return obj_associated; }
            // Assigning a different instance marks it as not owned, so Dispose leaves it alone;
            // assigning the same instance again keeps the current ownership flag.
            set { if (obj_associated != value) initialisation = false; obj_associated = value; }
        }
        #endregion properties

        #region dbmethods
        /// <summary>
        /// Returns 0 on success, or -1 after logging when any step throws. Each step runs only when
        /// its piece is missing, so the repeated calls from the getitems overloads load nothing
        /// twice.
        /// </summary>
        public int loadassociated()
        {
            int int_queryStatus = 0;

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
                    obj_associated.loadassociated("", "2001");
                }
                if (obj_associated.dmssecurity == null)
                {
                    obj_associated.loadsecurity();
                }
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Dms.Sqlstorage.boxlist.loadassociated", "");
                int_queryStatus = -1;
            }
            return int_queryStatus;
        }

        public string repositoryid
        {
            set { str_repositoryid = value; }
        }

        #endregion dbmethods

        #region methods

        /// <summary>
        /// List.Add returns the zero-based index at which the item was stored.
        /// </summary>
        public int Add(sqlrepository item)
        {
            return (List.Add(item));
        }

        public void Remove(sqlrepository item)
        {
            List.Remove(item);
        }

        public bool Contains(sqlrepository item)
        {
            return List.Contains(item);
        }

        public int IndexOf(sqlrepository item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(sqlrepository[] array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// An index outside 0..Count-1 throws ArgumentOutOfRangeException from the underlying list.
        /// </summary>
        public sqlrepository this[int index]
        {
            get { return ((sqlrepository)List[index]); }
            set { List[index] = value; }
        }
        /// <summary>
        /// Exposes the underlying list as ICollection, for counting and enumeration.
        /// </summary>
        public System.Collections.ICollection items
        {
            get { return List; }
        }

        /// <summary>
        /// Runs the query through the out-dataset overload and wraps each row in a sqlrepository,
        /// appending it to this list without clearing earlier entries. Returns that overload's
        /// status when it is non-zero, otherwise 0, or -1 after logging an exception.
        /// </summary>
        public int getitems(string str_search)
        {
            System.Data.DataSet obj_dataset = null;
            System.Data.DataRow obj_row;
            int int_queryStatus = -1;
            sqlrepository obj_repository;
            try
            {
                // Loads the associated data before the items are built, because each item is
                // handed obj_associated.
                this.loadassociated();
                int_queryStatus = getitems(str_search, out obj_dataset);
                if (int_queryStatus != 0)
                {
                    return int_queryStatus;
                }

                if (obj_dataset.Tables[0].Rows.Count > 0)
                {

                    for (int iLoop = 0; iLoop < obj_dataset.Tables[0].Rows.Count; iLoop++)
                    {
                        // Each item gets the list's db, user and dmsassociated, so all items share
                        // one associated instance.
                        obj_repository = new sqlrepository();
                        obj_row = obj_dataset.Tables[0].Rows[iLoop];
                        obj_repository.db = obj_db;
                        obj_repository.loggedinuser = obj_user;
                        obj_repository.datarow(ref obj_dataset, ref obj_row);
                        obj_repository.dmsassociated = obj_associated;
                        obj_repository.loadassociated();
                        this.Add(obj_repository);

                        obj_row = null;
                        obj_repository = null;
                    }
                }
                // The dataset is disposed here on the normal path and the reference is nulled, so
                // the finally block disposes it only when an exception left it set.
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                    obj_dataset = null;

                }
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepositorylist.getitems", "");
                int_queryStatus = -1;
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                    obj_dataset = null;

                }
            }
            return int_queryStatus;
        }

        /// <summary>
        /// Builds one select over kb_repository, with an inner join to portal_user on addedby that
        /// drops repositories whose adding user is not found. It also has outer joins to the
        /// tenant's default kb_box and to kb_display_config, which give nulls when missing.
        /// Database prefixes and the lock hint come from obj_db. Returns GetDataSet's status, or -1
        /// after logging the query text.
        /// </summary>
        public int getitems(string str_search, out System.Data.DataSet obj_dataset)
        {
            string str_query = "";
            int int_queryStatus = -1;
            obj_dataset = null;
            try
            {
                this.loadassociated();

                // A temporary sqlrepository is created only to read its selectedcolumns, and is
                // disposed straight after.
                sqlrepository obj_box = new sqlrepository();
                str_query = "select " + obj_box.selectedcolumns + " from " + obj_db.configdb + "kb_repository kb_repository" + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid=kb_repository.addedby " +
                    " left outer join " + obj_db.datadb + "kb_box kb_box " + obj_db.nolock + " on kb_repository.repository_id=kb_box.repository_id and kb_box.isdefault=1 and kb_box.tenant_id='" + obj_db.tenantid + "' " +
                    " left outer join " + obj_db.datadb + "kb_display_config dispconfig " + obj_db.nolock + " on kb_repository.repository_id = dispconfig.object_id ";
                obj_box.Dispose();
                obj_box = null;

                // Without a repository id every repository is returned. Single quotes are doubled
                // to keep the id inside its SQL literal, so a'b becomes a''b.
                if (str_repositoryid != "" && str_repositoryid != null)
                {
                    if (str_search == "")
                    {
                        str_query = str_query + " where kb_repository.repository_id = '" + str_repositoryid.Replace("'", "''") + "'";

                    }
                    else
                    {
                        str_query = str_query + " where kb_repository.repository_id = '" + str_repositoryid.Replace("'", "''") + "'";

                    }
                }

                // Ordering by repository_name puts both the list and the XML output in name order.
                str_query += " order by repository_name";
                int_queryStatus = obj_db.GetDataSet(str_query, out obj_dataset);
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepositorylist.getitems", str_query);
                int_queryStatus = -1;
            }
            return int_queryStatus;
        }

        /// <summary>
        /// Returns XML for all repositories, limited by repositoryid when set. str_xml stays empty
        /// when the query fails or returns no rows.
        /// </summary>
        public int getitems(out string str_xml)
        {
            str_xml = "";
            System.Data.DataSet obj_dataset = null;
            int int_queryStatus = -1;
            try
            {
                this.loadassociated();
                int_queryStatus = getitems("", out obj_dataset);
                if (int_queryStatus != 0)
                {
                    return int_queryStatus;
                }

                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                    }
                    obj_dataset.Dispose();
                    obj_dataset = null;

                }
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.SqlStorage.sqlrepositorylist.getitems(out str_xml)", "");
                int_queryStatus = -1;
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                    obj_dataset = null;
                }
            }
            return int_queryStatus;
        }
        #endregion methods


        #region Dispose and Destructor and Clone

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Removes items from the last index back to the first. It only detaches them and does not
        /// call Dispose on the sqlrepository objects.
        /// </summary>
        private void disposechilds()
        {
            if (List.Count > 0)
            {
                if (List.Count > 0)
                {

                    for (int iLoop = List.Count - 1; iLoop >= 0; iLoop--)
                    {
                        List.Remove(List[iLoop]);
                    }

                }

            }
        }

        /// <summary>
        /// Only the explicit Dispose path releases anything, so the finalizer's call with false
        /// touches no managed objects. IsDisposed is set only on that path, which makes later
        /// Dispose calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {

            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    disposechilds();

                    // Disposes the associated object only when loadassociated created it here.
                    if (initialisation && obj_associated != null)
                    {
                        obj_associated.Dispose();
                    }
                    obj_associated = null;
                    obj_user = null;
                    obj_db = null;
                    IsDisposed = true;
                }
            }
        }

        ~sqlrepositorylist()
        {
            Dispose(false);
        }

        #endregion //Dispose and Destructor and Clone
    }
}
