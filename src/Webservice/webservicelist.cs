/*
 * Collects clientwebservice objects for web service records, optionally filtered by a name
 * fragment and ordered by name. getitems(string) runs the query through the out-DataSet overload.
 * It then gives each row its own clientwebservice, which shares this list's db and logged-in user,
 * and appends it. db must be set before querying. Disposing removes the entries from the list
 * without disposing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Collections;
namespace Fendetec.Webservice
{
    public class webservicelist : CollectionBase, IDisposable
    {

        private Fendetec.Util.karomidb obj_db = null;
        private Fendetec.Security.user obj_user = null;
        private bool IsDisposed = false;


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
        /// Returns the index at which the item was placed.
        /// </summary>
        public Int32 Add(clientwebservice item)
        {
            return base.List.Add(item);
        }

        public void Remove(clientwebservice item)
        {
            base.List.Remove(item);
        }

        public bool Contains(clientwebservice item)
        {
            return base.List.Contains(item);
        }

        public int IndexOf(clientwebservice item)
        {
            return base.List.IndexOf(item);
        }

        public void CopyTo(clientwebservice[] array, int index)
        {
            base.List.CopyTo(array, index);
        }

        public clientwebservice this[int index]
        {
            get
            {
                return (clientwebservice)List[index];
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

        public webservicelist()
        {

        }

        public int getitems(string str_search)
        {
            DataSet obj_dataset = null;
            DataRow obj_row;
            clientwebservice obj_client;

            int int_err = -1;

            try
            {


                // Existing entries are not cleared, so each call appends to what earlier calls
                // added.
                int_err = getitems(str_search, out obj_dataset);
                if (int_err != 0)
                    return int_err;

                if (obj_dataset != null)
                {

                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < obj_dataset.Tables[0].Rows.Count; i++)
                        {
                            obj_row = obj_dataset.Tables[0].Rows[i];

                            obj_client = new clientwebservice();
                            obj_client.db = obj_db;
                            obj_client.loggedinuser = obj_user;
                            // datarow gives the item its own copy of this row, which is why the
                            // shared DataSet can be disposed once the loop ends.
                            obj_client.datarow(ref obj_dataset, ref obj_row);
                            this.Add(obj_client);
                            obj_client = null;

                            obj_row = null;
                        }
                    }
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Webservice.webservicelist.getitems", "");
            }
            finally
            {
                // Also covers the early return and exception paths, so the DataSet is disposed
                // however the method leaves.
                if (obj_dataset != null)
                    obj_dataset.Dispose();
                obj_dataset = null;
            }
            return int_err;
        }


        public int getitems(string str_search, out DataSet obj_dataset)
        {
            obj_dataset = null;

            string str_sql = "";

            int int_err = -1;

            try
            {

                // A temporary clientwebservice supplies only the column list, keeping this select
                // in step with its positional accessors.
                clientwebservice obj_webservice = new clientwebservice();
                obj_webservice.db = obj_db;

                str_sql = "select " + obj_webservice.selectedcolumns + " from " + obj_db.configdb + "portal_webservice portal_webservice" + obj_db.nolock;
                obj_webservice.Dispose();
                obj_webservice = null;

                // An empty search string adds no filter. Otherwise, for example, pay gives like
                // '%pay%', matching names that contain pay anywhere. No tenant condition is
                // applied here.
                if (str_search != "")
                    str_sql = str_sql + " where portal_webservice.webservice_name like '%" + str_search.Replace("'", "''") + @"%'";

                str_sql += " " +
                @"order by portal_webservice.webservice_name asc  ";

                int_err = obj_db.GetDataSet(str_sql, out obj_dataset);

            }
            catch (Exception e)
            {
                obj_db.logerror(e, "Fendetec.Webservice.webservicelist.getitems", str_sql);
            }

            return int_err;
        }

        private void disposechilds()
        {
            if (List.Count > 0)
            {
                // Walks backwards so that each removal does not shift the indexes still to be
                // visited; items are removed, not disposed.
                for (int i = List.Count - 1; i >= 0; i--)
                {
                    List.Remove(List[i]);
                }
            }
        }
        /// <summary>
        /// Passing false, as the finalizer does, does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    disposechilds();

                    obj_user = null;
                    obj_db = null;
                    this.IsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~webservicelist()
        {
            this.Dispose(false);
        }

    }






}
