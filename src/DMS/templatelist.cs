/*
 * Keeps a typed list of template objects and loads it from kb_template joined to portal_user on
 * the template's addedby user. getitems(string) fills the list through the DataSet-returning
 * overload, giving each template the same db and user and passing its row to template.datarow,
 * then disposes the DataSet; getitems(out string) returns the rows as XML instead. db must be set
 * before any query runs.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Security;
using System.Data;
namespace Fendetec.DMS
{
    public class templatelist : System.Collections.CollectionBase, IDisposable
	{
		#region -----------------------Attributes--------------------------
        private Fendetec.Util.karomidb obj_db = null;
        private Fendetec.Security.user obj_user = null;
        private bool IsDisposed = false;
		#endregion--------------------------------------------------------
		#region -----------------------Constructor-------------------------
        public templatelist()
		{ }
		#endregion------------------------------------------------------------
		public Fendetec.Util.karomidb db
		{
			get{return obj_db;}
			set{obj_db=value;}
		}
		public Fendetec.Security.user loggedinuser
		{
			get{return obj_user;}
			set{obj_user=value;}
		}
        public int Add(template item)
        {
            return (List.Add(item));
        }
        public void Remove(template item)
        {
            List.Remove(item);
        }
        public bool Contains(template item)
        {
            return (List.Contains(item));
        }
        public int IndexOf(template item)
        {
            return List.IndexOf(item);
        }
        public void CopyTo(template[] array, int index)
        {
            List.CopyTo(array, index);
        }
        /// <summary>
        /// The getter casts each entry to template, so any other object placed in List would throw
        /// InvalidCastException here.
        /// </summary>
        public template this[int index]
        {
            get
            {
                return (template)List[index];
            }
            set
            {
                List[index] = value;
            }
            
        }
        public System.Collections.ICollection items
        {
            get { return List; }
        }
        /// <summary>
        /// Appends to the existing items without clearing them, so repeated calls add the same rows
        /// again; a query with no rows still returns 0.
        /// </summary>
        public int getitems(string str_search)
        {
            DataSet obj_dataset = null;
            DataRow obj_row;
            template obj_item = null;
            int int_flag = -1;
            try
            {
                int_flag = getitems(str_search, out obj_dataset);
                if (int_flag != 0)
                {
                    return int_flag;
                }
                if (obj_dataset.Tables[0].Rows.Count > 0)
                {
                    for (int int_cnt = 0; int_cnt < obj_dataset.Tables[0].Rows.Count; int_cnt++)
                    {
                        obj_item = new template();
                        obj_row = obj_dataset.Tables[0].Rows[int_cnt];
                        obj_item.db = obj_db;
                        obj_item.loggedinuser = obj_user;
                        obj_item.datarow(ref obj_dataset, ref obj_row);
                        Add(obj_item);
                        obj_row = null;
                        obj_item = null;
                    }
                }
                int_flag = 0;
            }
            catch (Exception ex_error)
            {
                obj_db.logerror(ex_error, "Fendetec.DMS.templatelist.getitems", "");
                int_flag = -1;
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
                obj_item = null;
            }
            return int_flag;
        }
        /// <summary>
        /// Runs the unfiltered query and converts the rows with getdataset_itemxml; with no rows
        /// str_xml stays empty and 0 is returned.
        /// </summary>
        public int getitems(out string str_xml)
        {
            str_xml = "";
            DataSet obj_dataset = null;
            int int_flag = -1;
            try
            {
                int_flag = getitems("", out obj_dataset);
                if (int_flag != 0)
                {
                    return int_flag;
                }
                if (obj_dataset != null)
                {
                    if (obj_dataset.Tables[0].Rows.Count > 0)
                    {
                        obj_db.getdataset_itemxml(ref obj_dataset, out str_xml);
                    }
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            catch (Exception ex_error)
            {
                obj_db.logerror(ex_error, "Fendetec.DMS.templatelist.getitems(out str_xml)", "");
                int_flag = -1;
            }
            finally
            {
                if (obj_dataset != null)
                {
                    obj_dataset.Clear();
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
            }
            return int_flag;
        }
        /// <summary>
        /// The column list is read from a short-lived template, so rows match what template.datarow
        /// receives. The portal_user join is inner, so a template whose addedby has no matching
        /// user row is not returned.
        /// </summary>
        public int getitems(string str_search, out DataSet obj_dataset)
        {
            string str_query = "";
            string str_search_temp = "";
            string str_selectedcolumn = "";
            int int_flag = -1;
            obj_dataset = null;
            try
            {
                template tfile = new template();
                tfile.db = obj_db;
                tfile.loggedinuser = obj_user;
                str_selectedcolumn = tfile.selectedcolumn;
                tfile.Dispose();
                if (str_search != "")
                {
                    // The search matches any part of template_name and starts with " and " because
                    // it extends the join condition; search abc gives on portal_user.user_kid =
                    // kb_template.addedby and (kb_template.template_name like N'%abc%').
                    str_search_temp = " and (kb_template.template_name like N'%" + str_search.Replace("'", "''") + "%')";
                }
                str_query = "Select " + str_selectedcolumn + " from " + obj_db.datadb + "kb_template kb_template " + obj_db.nolock +" inner join "+obj_db.sessiondb+"portal_user portal_user " + obj_db.nolock+"on portal_user.user_kid = kb_template.addedby " + str_search_temp;
               
                str_query += " order by kb_template.template_name";
                int_flag = obj_db.GetDataSet(str_query, out obj_dataset);
            }
            catch (Exception ex_error)
            {
                obj_db.logerror(ex_error, "Fendetec.DMS.templatelist.getitems", str_query);
                int_flag = -1;
            }
            return int_flag;
        }
        /// <summary>
        /// Removes entries from the last index down so earlier indexes stay valid; the templates
        /// are dropped from the list, not disposed.
        /// </summary>
        private void disposechilds()
        {
            if (List.Count > 0)
            {
                for (int int_cnt = (int)(List.Count - 1); int_cnt >= 0; int_cnt--)
                {
                    List.Remove(List[int_cnt]);
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only Dispose(true) does work: it empties the list and drops the db and user references,
        /// while the finalizer's call does nothing.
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
        ~templatelist()
        {
            Dispose(false);
        }
    }
}
