/*
 * Loads the form data master records of one form version into a list of formdata objects: either
 * all of them, or only those whose data status is locked. Each pair of methods first runs a
 * tenant-filtered query through db into a DataSet. The loader without the out parameter then hands
 * every row to a new formdata via datarow and disposes the set. db must be assigned before any
 * loader runs, and results are appended to whatever the list already holds.
 */
using System;
using System.Data;
using System.Collections;
using Fendetec.Util;
using Fendetec.Security;
using Fendetec.Messaging;

namespace Fendetec.Forms
{
    public class formdatalist : CollectionBase, IDisposable
    {
        karomidb obj_db;
        user obj_user;
        /// <summary>
        /// Holds the current row while it is passed by ref to formdata.datarow. It is cleared after
        /// each hand-off and in Dispose.
        /// </summary>
        DataRow obj_row;
        public bool IsDisposed = false;

        public formdatalist()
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

        public int Add(formdata item)
        {
            return List.Add(item);
        }

        public void Remove(formdata item)
        {
            List.Remove(item);
        }

        public bool Contains(formdata item)
        {
            return List.Contains(item);
        }

        public int IndexOf(formdata item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(formdata[] array, int index)
        {
            List.CopyTo(array, index);
        }

        public formdata this[int index]
        {
            get
            {
                return (formdata)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public ICollection items
        {
            get
            {
                return List;
            }
        }

        /// <summary>
        /// Appends one formdata per master row of the given form version. A nonzero code from the
        /// query returns before anything is added. An exception is logged and rethrown.
        /// </summary>
        public int getitems(string str_formversionid)
        {
            DataSet obj_dataset = null;
            formdata obj_data;
            string str_method = "";
            int n = 0;
            try
            {
                n = getitems(str_formversionid, out obj_dataset);
                if (n != 0)
                {
                    return n;
                }

                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                        {
                            obj_row = obj_dataset.Tables[0].Rows[i];
                            obj_data = new formdata();
                            obj_data.db = obj_db;
                            obj_data.loggedinuser = obj_user;
                            obj_data.datarow(ref obj_dataset, ref obj_row);
                            this.Add(obj_data);
                            obj_row = null;
                            obj_data = null;
                        }
                    }
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.formdatalist.getitems", str_method);  
                n = -1;
                throw;
            }
            return n;
        }

        public int getitems(string str_formversionid , out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_method = "";
            int n = 0;
            try
            {
                // The inner join on created_by leaves out masters whose creator has no portal_user
                // row. Rows come back sorted by the creator's last name, and the form version id
                // is quote-escaped through formdataversion.sqlvalue.
                str_method = "select form_data_master.form_data_id,created_by,created_date,model_xml,form_version_id,instance_no,deleteflag,data_status,current_versionno,portal_user.user_lastname" +
                    " from " + obj_db.datadb + "form_data_master " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user " + obj_db.nolock + " on portal_user.user_kid = form_data_master.created_by and form_data_master.tenant_id='" +
                    obj_db.tenantid + "' where form_version_id ='" + formdataversion.sqlvalue(str_formversionid) + "' order by portal_user.user_lastname";
                n = obj_db.GetDataSet(str_method, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.formdatalist.getitems", str_method);
                n = -1;
                throw;
            }
            return n;
        }

        /// <summary>
        /// Like getitems, but only masters whose data_status equals datastatus.locked, compared as
        /// a quoted value. The select list also adds version_no, updated_by and updated_date, so
        /// the columns after created_date sit at other positions than in getitems.
        /// </summary>
        public int getlockeditems(string str_formversionid, out DataSet obj_dataset)
        {
            string str_method = "";
            int n = 0;
            obj_dataset = null;
            try
            {
                str_method = "select form_data_master.form_data_id,created_by,created_date,version_no,model_xml,updated_by,updated_date,form_version_id,instance_no,deleteflag,data_status,current_versionno,portal_user.user_lastname" +
                    " from " + obj_db.datadb + "form_data_master " + obj_db.nolock + " inner join " + obj_db.sessiondb + "portal_user " + obj_db.nolock + " on " +
                    " portal_user.user_kid = form_data_master.created_by and form_data_master.tenant_id='" +
                    obj_db.tenantid + "' where data_status='" + (int)extensionmethods.datastatus.locked + "' and form_version_id ='" + formdataversion.sqlvalue(str_formversionid) + "' order by portal_user.user_lastname ";
                n = obj_db.GetDataSet(str_method, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.formdatalist.getlockeditems", str_method);
                n = -1;
                throw;
            }
            return n;
        }
        /// <summary>
        /// Same loop as getitems(string). The finally disposes the set on every path, including the
        /// early return on a nonzero code.
        /// </summary>
        public int getlockeditems(string str_formversionid)
        {
            DataSet obj_dataset = null;            
            formdata obj_data;
            int n = 0;
            try
            {
                n = getlockeditems(str_formversionid, out obj_dataset);
                if (n != 0)
                {
                    return n;
                }
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                        {
                            obj_row = obj_dataset.Tables[0].Rows[i];
                            obj_data = new formdata();
                            obj_data.db = obj_db;
                            obj_data.loggedinuser = obj_user;
                            obj_data.datarow(ref obj_dataset, ref obj_row);
                            this.Add(obj_data);
                            obj_row = null;
                            obj_data = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Forms.formdatalist.getlockeditems", "");
                n = -1;
                throw;
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            return n;
        }

        /// <summary>
        /// Walks from the last index down, so each removal leaves the unvisited indexes in place.
        /// The formdata objects themselves are not disposed here.
        /// </summary>
        private void disposechilds()
        {
            if (List.Count > 0)
            {
                for (int i = List.Count - 1; i >= 0; i--)
                {
                    List.Remove(List[i]);
                }
            }
        }

        /// <summary>
        /// Only a true argument clears the list and drops db, user and the scratch row; the
        /// finalizer's false call leaves everything as it is.
        /// </summary>
        public virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    disposechilds();
                    obj_db = null;
                    obj_user = null;
                    obj_row = null;
                    IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~formdatalist()
        {
            Dispose(false);
        }
    }
}
