/*
 * Typed collection of smssendhistory records, filled from the sms_sendhistory table and optionally
 * limited to a send date range. getallitems queries through its overload that returns the raw
 * dataset. It then gives each row to a new smssendhistory that copies it, and disposes the shared
 * dataset. fromdate and todate must both be set for the range to apply, and db must be set before
 * loading.
 */
using System;
using System.Collections;
using System.Data;
using Fendetec.Security;
using Fendetec.Util;

namespace Fendetec.Messaging
{
    public class smssendhistorylist :CollectionBase,IDisposable
    {
        private karomidb obj_db;
        private user obj_user;
        private bool IsDisposed = false;

        /// <summary>
        /// Write-only bounds placed into the SQL as text. An empty or null value in either one
        /// turns filtering off.
        /// </summary>
        private string str_fromdate = "";
        private string str_todate = "";
        
        public smssendhistorylist()
		{

		}

		public karomidb db
		{
			get {return obj_db;}
			set {obj_db = value;}
		}

		public user loggedinuser
		{
			get {return obj_user;}
			set {obj_user = value;}
		}

        public string fromdate
        {
            set { str_fromdate = value; }
        }
        public string todate
        {
            set { str_todate = value; }
        }

        public int Add(smssendhistory item)
        {
            return List.Add(item);
        }

        public void Remove(smssendhistory item)
        {
            List.Remove(item);
        }

        public bool Contains(smssendhistory item)
        {
            return List.Contains(item);
        }

        public int IndexOf(smssendhistory item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(smssendhistory[] array, int index)
        {
            List.CopyTo(array, index);
        }

        public smssendhistory this[int index]
        {
            get
            {
                return ((smssendhistory)(List[index]));
            }
            set
            {
                List[index] = value;
            }
        }

        public ICollection items
        {
            get { return List; }
        }

        /// <summary>
        /// Appends to whatever the collection already holds, so a repeated call duplicates the
        /// rows. It returns the query status even when no rows came back.
        /// </summary>
        public int getallitems()
        {
            int int_status = -1;
            DataSet obj_dataset=null;
            int_status=getallitems(out obj_dataset);
            if (obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
            {
                smssendhistory obj_smssendhistory;
                DataRow obj_row;
                for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                {
                    obj_row = obj_dataset.Tables[0].Rows[i];
                    obj_smssendhistory = new smssendhistory();
                    obj_smssendhistory.db = obj_db;
                    obj_smssendhistory.loggedinuser = obj_user;
                    // The item keeps its own copy of the row, so the shared dataset can be
                    // disposed once the loop ends.
                    obj_smssendhistory.datarow(ref obj_dataset, ref obj_row);
                    this.Add(obj_smssendhistory);
                    obj_smssendhistory = null;
                    obj_row = null;
                }
            }
            if (obj_dataset != null)
            {
                obj_dataset.Dispose();
            }
            obj_dataset = null;
            return int_status;
        }

        public int getallitems(out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_sql = "";
            string str_where = "";
            int int_status = -1;
            try
            {
                str_where = this.getwhere();                
                // Created only to supply the column list, so the query returns columns in the
                // order the item properties read them.
                smssendhistory obj_sendqueue = new smssendhistory();
                obj_sendqueue.db = obj_db;
                str_sql = "select "+obj_sendqueue.selectedcolumns+" from " + obj_db.datadb + "sms_sendhistory " + obj_db.nolock + str_where;
                obj_sendqueue.Dispose();
                obj_sendqueue = null;
                int_status = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.smssendhistorylist.getallitems", str_sql);
            }
            return int_status;
        }

        /// <summary>
        /// Both bounds set to A and B give where senddate between 'A' and 'B', inclusive at both
        /// ends. Otherwise the clause is empty and all rows are returned.
        /// </summary>
        private string getwhere()
        {
            string str_sql = "";
            try
            {
                if (str_fromdate != "" && str_fromdate != null && str_todate != "" && str_todate != null)
                {
                    str_sql = " where senddate between '" + str_fromdate.Replace("'","''") + "' and '"+str_todate.Replace("'","''")+"'";
                }
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Messaging.smssendqueuelist.getallitems", "");
            }
            return str_sql;
        }

        /// <summary>
        /// Walks backwards so that each removal leaves the lower indexes still to be visited
        /// unchanged. The removed records are not disposed.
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

		protected  virtual void Dispose(bool disposedStatus)
		{
			if (IsDisposed == false)
			{
				if (disposedStatus == true)
				{
					disposechilds();
					obj_user = null;
					obj_db = null;
					IsDisposed = true;
				}
			}
		}

		/// <summary>
		/// Empties the list before Dispose(true), which calls disposechilds again and then finds
		/// nothing left to remove.
		/// </summary>
		public void Dispose()
		{
			disposechilds();
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~smssendhistorylist()
		{
			Dispose(false);
		}
    }
}
