/*
 * Keeps a typed, in-memory list of schedule objects loaded from the appl_schedule table,
 * optionally filtered by a name search. The out-parameter getitems builds and runs the SELECT and
 * returns the raw DataSet. The other getitems overload turns each row into a schedule and adds it
 * to the list. Each schedule gets the db and loggedinuser values held here, so both should be set
 * before loading.
 */
using System;
using System.Collections;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;
namespace Fendetec.Application
{
    /// <summary>
    /// CollectionBase supplies the inner List; the methods below only cast to and from schedule.
    /// </summary>
    public class schedulelist:System.Collections.CollectionBase
    {
        karomidb obj_db;
        user obj_user;
        bool IsDisposed;
        public schedulelist()
		{
		}
        //lookup db class instance
        public karomidb db { get { return this.obj_db; } set { this.obj_db = value; } } 
        //lookup user class instance 
        public user loggedinuser { get { return this.obj_user; } set { this.obj_user = value; } }        
        //add schedule class instance into collection
        public int Add(schedule item)
        {
            return this.List.Add(item);
        }
        //remove schedule class instance from collection
        public void Remove(schedule item)
        {
            this.List.Remove(item);
        }
        //validate schedule  class instance in the collection
        public bool Contains(schedule item)
        {
            return this.List.Contains(item);
        }
        public int IndexOf(schedule item)
        {
            return this.List.IndexOf(item);
        }
        public void CopyTo(schedule[] array, int index)
        {
            this.List.CopyTo(array, index);
        }
        //access each of the object identified by an index numeric
        public schedule this[int index]
        {
            get
            {
                return ((schedule)List[index]);
            }
            set
            {
                List[index] = value;
            }
        }
        public System.Collections.ICollection items{get{return this.List;}}
        //get all schedule for the entity
        public int getitems(string str_search)
        {
            int intRtn = -1;
            DataSet dstmp = null;
            schedule obj_tmp = null;

            try
            {

                // The return value is whatever GetDataSet returned; any exception turns it into
                // -1, even if some items were already added.
                intRtn = this.getitems(str_search,out dstmp);
                DataRow drow;
                if (dstmp != null)
                {
                    if (dstmp.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < dstmp.Tables[0].Rows.Count; i++)
                        {
                            drow = dstmp.Tables[0].Rows[i];
                            obj_tmp = new schedule();
                            // db and user are assigned before datarow is called, so every loaded
                            // item carries the same context as this list.
                            obj_tmp.db = this.obj_db;
                            obj_tmp.loggedinuser = this.obj_user;
                            obj_tmp.datarow(ref dstmp,ref drow);
                            this.Add(obj_tmp);
                            drow = null;
                            obj_tmp = null;
                        }
                    }
                    // The DataSet is disposed once every row has been handed to a schedule, and it
                    // is not returned to the caller.
                    dstmp.Dispose();
                }
                dstmp = null;
            }
            catch (Exception exc)
            {
                this.obj_db.logerror(exc, "Fendetec.Application.schedulelist.getitems(str_search)","");
                intRtn = -1;
            }
            return intRtn;
        }
        //get all schedule for the entity
        public int getitems(string str_search,out DataSet obj_dataset)
        {
            // The out parameter is set before anything can throw, so the caller gets null unless
            // GetDataSet assigns it.
            obj_dataset = null;
            int intRtn = -1;
            string strSQL = "";
            string str_condition = "";
            try
            {
                
                // user possible to search by schedule name
                if (str_search != "" && str_search!=null)
                {
                    // Single quotes are doubled so the text stays inside the N'…' literal; for
                    // example, O'Brien becomes like N'%O''Brien%'.
                    str_condition = "where appl_schedule.schedule_name like N'%" + str_search.Replace("'","''") + "%'";
                }
                // A temporary schedule is created only to read its column list, with db set first,
                // and it is disposed right after.
                schedule obj_schedule = new schedule();
                obj_schedule.db = this.obj_db;
                strSQL = " select " + obj_schedule.selectedcolumn + " from " + this.obj_db.configdb + "appl_schedule appl_schedule " + obj_db.nolock;
                obj_schedule.Dispose();
                obj_schedule = null;
                strSQL = strSQL + "  " + str_condition;
                strSQL += " order by appl_schedule.schedule_name asc ";
                intRtn = this.obj_db.GetDataSet(strSQL, out obj_dataset);
            }
            catch (Exception exc)
            {
                this.obj_db.logerror(exc, "Fendetec.Application.schedulelist.getitems", strSQL);
            }
            return intRtn;
        }
        //remove all child class to free up memory
        void disposechilds()
        {
            // remove all the child
            if (this.List.Count > 0)
            {
                // Removing from the last index down keeps the indexes of the remaining items
                // unchanged during the loop.
                for (int i = List.Count - 1; i >= 0; --i)
                {
                    this.List.Remove(this.List[i]);
                }
            }
        }
        #region Dispose
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposedStatus)
        {
            // IsDisposed is set only on the disposing path, so a second Dispose() does nothing.
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    this.disposechilds();
                    //dispose all the instance (if any)
                    obj_user = null;
                    obj_db = null;

                    IsDisposed = true;
                }
            }
        }
        /// <summary>
        /// Dispose(false) takes no action here, because all cleanup is on the disposing path.
        /// </summary>
        ~schedulelist()
        {
            Dispose(false);
        }
        #endregion
    }
}
