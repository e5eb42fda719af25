/*
 * Keeps a typed list of templatefile objects and runs list queries over kb_template_files joined
 * to kb_file and kb_template. The getitems and getall overloads taking only a search string fill
 * the list: they call the matching DataSet-returning overload, wrap each row in a templatefile
 * through datarow with the same db and user, then dispose the DataSet. The remaining overloads
 * return raw DataSets or XML and leave the list alone. The write-only templateid filter is read by
 * every query except getbyalltemplates, and db must be set before any query runs.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Security;
using System.Data;
namespace Fendetec.DMS
{
    public class templatefilelist : System.Collections.CollectionBase, IDisposable
	{
		#region -----------------------Attributes--------------------------
        private Fendetec.Util.karomidb obj_db = null;
        private Fendetec.Security.user obj_user = null;
        private bool IsDisposed = false;
        /// <summary>
        /// Template filter; an empty value means no template condition in getitems and getall, but
        /// getbytemplate always applies it, so there an empty value matches template_id ''.
        /// </summary>
        private string str_templateid = "";
		#endregion--------------------------------------------------------
		#region -----------------------Constructor-------------------------
        public templatefilelist()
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
        public string templateid
        {
            set { str_templateid = value; }
        }
        /// <summary>
        /// List comes from CollectionBase; these members add typed signatures around it.
        /// </summary>
        public int Add(templatefile item)
        {
            return (List.Add(item));
        }
        public void Remove(templatefile item)
        {
            List.Remove(item);
        }
        public bool Contains(templatefile item)
        {
            return (List.Contains(item));
        }
        public int IndexOf(templatefile item)
        {
            return List.IndexOf(item);
        }
        public void CopyTo(templatefile[] array, int index)
        {
            List.CopyTo(array, index);
        }
        /// <summary>
        /// The getter casts each entry, so any non-templatefile object placed in List through items
        /// or the base class would throw InvalidCastException here.
        /// </summary>
        public templatefile this[int index]
        {
            get
            {
                return (templatefile)List[index];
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
        /// Appends to whatever the list already holds without clearing it, so a second call adds
        /// the same rows again. A query with no rows still returns 0.
        /// </summary>
        public int getitems(string str_search)
        {
            DataSet obj_dataset = null;
            DataRow obj_row;
            templatefile obj_item = null;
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
                        obj_item = new templatefile();
                        obj_row = obj_dataset.Tables[0].Rows[int_cnt];
                        obj_item.db = obj_db;
                        obj_item.loggedinuser = obj_user;
                        // datarow copies the row into the item's own DataSet, which is why the
                        // shared DataSet can be disposed in finally without affecting the items.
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
                obj_db.logerror(ex_error, "Fendetec.DMS.templatefilelist.getitems", "");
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
        /// Runs the getitems query with no search text, still limited by templateid when set, and
        /// converts the rows to XML with getdataset_itemxml; with no rows str_xml stays empty and 0
        /// is returned.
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
                obj_db.logerror(ex_error, "Fendetec.DMS.templatefilelist.getitems(out str_xml)", "");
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
        /// The column list is read from a short-lived templatefile, so rows arrive in the column
        /// order that templatefile's accessors and datarow expect.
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
                templatefile tfile=new templatefile();
                tfile.db=obj_db;
                tfile.loggedinuser=obj_user;
                str_selectedcolumn=tfile.selectedcolumn;
                tfile.Dispose();
                if (str_search != "")
                {
                    // Each filter ends with " and " because it is spliced into the ON clause ahead
                    // of the kb_file condition; with search x and template T the clause reads
                    // title like N'%x%' and template_id='T' and kb_file.fileid =
                    // kb_template_files.file_id.
                    str_search_temp=" kb_template_files.title like N'%"+str_search.Replace("'","''")+"%' and ";
                }
				if (str_templateid != "" && str_templateid!=null)
                {
					str_search_temp=str_search_temp+ " kb_template_files.template_id='"+str_templateid.Replace("'","''") +"' and ";
                }
                // kb_file is joined inner, unlike templatefile.load, so template files without an
                // uploaded file do not appear in these results.
                str_query = "Select " + str_selectedcolumn + " from " + obj_db.datadb + "kb_template_files kb_template_files" + obj_db.nolock + "inner join " + obj_db.datadb + "kb_file kb_file" + obj_db.nolock + "on " + str_search_temp + " kb_file.fileid = kb_template_files.file_id inner join " + obj_db.datadb + "kb_template kb_template" + obj_db.nolock + " on kb_template_files.template_id=kb_template.template_id ";
                str_query += " order by kb_template_files.title";
                int_flag = obj_db.GetDataSet(str_query, out obj_dataset);
            }
            catch (Exception ex_error)
            {
                obj_db.logerror(ex_error, "Fendetec.DMS.templatefilelist.getitems", str_query);
                int_flag = -1;
            }
            return int_flag;
        }
		/// <summary>
		/// Same flow as getitems(string): appends one templatefile per row, returns 0 on no rows
		/// and disposes the DataSet afterwards.
		/// </summary>
		public int getall(string str_search)
		{
			DataSet obj_dataset=null;
			DataRow obj_row;
			templatefile obj_item=null;
			int int_flag=-1;
			try
			{
				
				int_flag = getall(str_search,out obj_dataset);
				if(int_flag != 0)
				{
					return int_flag;
				}
				if(obj_dataset.Tables[0].Rows.Count>0)
				{
					for(int int_cnt=0; int_cnt<obj_dataset.Tables[0].Rows.Count; int_cnt++)
					{
						obj_item = new templatefile();
						obj_row=obj_dataset.Tables[0].Rows[int_cnt];
						obj_item.db=obj_db;
						obj_item.loggedinuser=obj_user;
						obj_item.datarow(ref obj_dataset,ref obj_row);
						Add(obj_item);
						obj_row=null;
						obj_item=null;
					}
				}
				int_flag=0;		
			}
			catch (Exception ex_error)
			{
                obj_db.logerror(ex_error, "Fendetec.DMS.templatefilelist.getall", "");
				int_flag=-1;
			}
			finally
			{
				if(obj_dataset!=null)
				{
					obj_dataset.Clear();
					obj_dataset.Dispose();
				}
				obj_dataset=null;
				obj_item=null;
			}
			return int_flag;
		}
        public int getall(string str_search, out DataSet obj_dataset)
        {
            string str_query = "";
            string str_search_temp = "";
            string str_selectedcolumn = "";
            int int_flag = -1;
            obj_dataset = null;
            try
            {
                templatefile tfile=new templatefile();
                tfile.db=obj_db;
                tfile.loggedinuser=obj_user;
                str_selectedcolumn=tfile.selectedcolumn;
                tfile.Dispose();
                if (str_search != "")
                {
					str_search_temp="  kb_template_files.title like N'%"+str_search.Replace("'","''") +"%' and ";
                }
                 // The separate branches for an empty or non-empty search build the same text that
                 // plain concatenation would, matching getitems.
                 if (str_templateid != "" && str_templateid!=null)
                {
                    if (str_search_temp != "" && str_search_temp != null)
                    {
                        str_search_temp = str_search_temp + " kb_template_files.template_id='" + str_templateid.Replace("'", "''") + "' and ";
                    }
                    else
                    {
                        str_search_temp = " kb_template_files.template_id='" + str_templateid.Replace("'", "''") + "' and ";
                    }
                }
                str_query = "select " + str_selectedcolumn + " from " + obj_db.datadb + "kb_template_files kb_template_files" + obj_db.nolock + " inner join " + obj_db.datadb + "kb_file kb_file" + obj_db.nolock + " on " + str_search_temp + " kb_file.fileid = kb_template_files.file_id inner join " + obj_db.datadb + "kb_template kb_template" + obj_db.nolock + " on kb_template_files.template_id=kb_template.template_id";
                str_query += " order by kb_template_files.title";
                int_flag = obj_db.GetDataSet(str_query, out obj_dataset);
            }
            catch (Exception ex_error)
            {
                obj_db.logerror(ex_error, "Fendetec.DMS.templatefilelist.getall", str_query);
                int_flag = -1;
            }
            return int_flag;
        }
        /// <summary>
        /// Returns every template file with its template name, ordered by template name; there is
        /// no kb_file join, so entries without an uploaded file are included, templateid is ignored
        /// and the list is not filled.
        /// </summary>
        public int getbyalltemplates(out DataSet obj_dataset)
        {
            string str_query = "";
            int int_flag = -1;
            obj_dataset = null;
            try
            {
                str_query = "Select kb_template_files.item_id,kb_template_files.template_id,kb_template_files.title,kb_template_files.file_id,kb_template.template_name from " + obj_db.datadb + "kb_template_files kb_template_files" + obj_db.nolock + "inner join " + obj_db.datadb + "kb_template kb_template" + obj_db.nolock + "on kb_template_files.template_id = kb_template.template_id order by kb_template.template_name";
                int_flag = obj_db.GetDataSet(str_query, out obj_dataset);
            }
            catch (Exception ex_error)
            {
                obj_db.logerror(ex_error, "Fendetec.DMS.templatefilelist.getbyalltemplates", str_query);
                int_flag = -1;
            }
            return int_flag;
        }
		/// <summary>
		/// Always filters by the templateid filter; if it was set to null, Replace throws and -1 is
		/// returned after logging. Here the search text begins with " and " because it follows the
		/// template condition inside the ON clause.
		/// </summary>
		public int getbytemplate(string str_search, out DataSet obj_dataset)
		{
			obj_dataset=null;
			string str_query="";
			string str_search_temp="";
			string str_selectedcolumn="";
			int int_flag=-1;
			try
			{
                templatefile tfile=new templatefile();
                tfile.db=obj_db;
                tfile.loggedinuser=obj_user;
                str_selectedcolumn=tfile.selectedcolumn;
                tfile.Dispose();
				if (str_search!="")
				{
					str_search_temp = " and kb_template_files.title like N'%" + str_search.Replace("'","''") + "%'";
				}
                str_query = "Select " + str_selectedcolumn + " from " + obj_db.datadb + "kb_template_files kb_template_files" + obj_db.nolock + "inner join " + obj_db.datadb + "kb_file kb_file" + obj_db.nolock + "on kb_template_files.template_id='" + str_templateid.Replace("'", "''") + "' " + str_search_temp + " and kb_file.fileid = kb_template_files.file_id  inner join " + obj_db.datadb + "kb_template kb_template" + obj_db.nolock + " on kb_template_files.template_id=kb_template.template_id ";
                str_query += " order by kb_template_files.title";
                int_flag = obj_db.GetDataSet(str_query, out obj_dataset);
			}
			catch (Exception ex_error)
			{
                obj_db.logerror(ex_error, "Fendetec.DMS.templatefilelist.getbytemplate", str_query);
				int_flag=-1;
			}
			return int_flag;
		}
        /// <summary>
        /// Walks from the last index down so each removal does not shift the entries still to be
        /// visited; items are only dropped from the list, not disposed.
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
        /// Dispose(true) empties the list and drops the db and user references; the finalizer's
        /// Dispose(false) does nothing.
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
        ~templatefilelist()
        {
            Dispose(false);
        }
    }
}
