/*
 * A typed collection of contenttype objects built on CollectionBase, plus loaders for the content
 * type catalogue and for one object's associated content types. Each loader has a dataset overload
 * that builds and runs the SQL. A filling overload wraps each returned row in a new contenttype
 * through datarow and appends it. The column list comes from a short-lived contenttype's
 * selectedcolumns, so the query returns the columns that datarow reads. db and loggedinuser must
 * be set first, and contentid can narrow the catalogue query to one id.
 */
using System;
using System.Data;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.DMS
{
	
	public class contenttypelist : System.Collections.CollectionBase, IDisposable
	{
		
        private karomidb			    obj_db;
        private user                    obj_user;
        bool                            IsDisposed = false;
        /// <summary>
        /// Set-only filter for getitems; null or empty means no id filter.
        /// </summary>
        string                          str_contentid;
        public contenttypelist()		
		{
			
		}
		public void Dispose()
        {               
            Dispose(true);            
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing detaches all items from the list and then drops the database and user
        /// references.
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
        public karomidb  db
		{
			set{obj_db	=	value;}
			get{return obj_db;}
		}
        public user loggedinuser
        {
            set { obj_user = value; }
            get { return obj_user; }
        }
        public string contentid
        {
            set { str_contentid = value; }
        }

		public int Add(contenttype item)
		{
			return List.Add(item);
		}

		public void Remove(contenttype item)
		{
			List.Remove(item);
		}

		public bool Contains(contenttype item)
		{
			return List.Contains(item) ;
		}
	  
		public int IndexOf(contenttype item)
		{
			return List.IndexOf(item);
		}

		public void CopyTo(contenttype[] array, int index)
		{
			List.CopyTo(array, index);
		}
		
		public contenttype this[int index]
		{ 
			get { return (contenttype) List[index];}
			set { List[index] = value;} 
		}

		/// <summary>
		/// Exposes the live underlying list, so changes made through the collection show up here.
		/// </summary>
		public System.Collections.ICollection items
		{
			get{return List;}
		}

		private static string sqlvalue(string str_value)
		{
			if (str_value == null) { return ""; }
			return str_value.Replace("'", "''");
		}

		
		/// <summary>
		/// Appends the matching catalogue entries to the current contents without clearing them
		/// first, so a second call adds duplicates. Returns 0 when no rows match.
		/// </summary>
		public int getitems(string str_search)
		{
			DataSet			obj_searchds=null;
			DataRow			obj_row;
			contenttype		kast_item;
			int				int_rslt=-1;


			try
			{
                int_rslt = getitems(str_search, out obj_searchds);
                if (int_rslt != 0) { return int_rslt; }
                // A zero status is taken to mean a dataset was returned; a null dataset would
                // throw here and be reported as -1.
                if (obj_searchds.Tables[0].Rows.Count > 0)
				{
                    for (int i = 0; i < obj_searchds.Tables[0].Rows.Count; i++)
					{
						kast_item=new contenttype();
						obj_row = obj_searchds.Tables[0].Rows[i];
						kast_item.db = obj_db;
						kast_item.loggedinuser = obj_user;
                        kast_item.datarow(ref obj_searchds, ref obj_row);
						this.Add(kast_item);
						obj_row=null;
						kast_item=null;
						
					}
					
				}
				// The finally block repeats this cleanup, so the dataset is also released when an
				// exception skips this line.
				if(obj_searchds!=null){obj_searchds.Dispose();}obj_searchds=null;
				int_rslt=0;
			}
			catch(Exception ex)
			{
                obj_db.logerror(ex, "Fendetec.DMS.contenttypelist.getitems", ""); int_rslt = -1;
			}
			finally
			{
                if (obj_searchds != null) { obj_searchds.Dispose(); } obj_searchds = null; kast_item = null;
			}

			return int_rslt;
        }
        
		/// <summary>
		/// Selects catalogue rows whose type_name contains str_search (an N literal, for Unicode)
		/// and appends the id filter with "and" or "where" depending on whether a search clause
		/// exists. Example: search "doc" and contentid "7" give "... where (type_name like
		/// N'%doc%') and kb_contenttypes.content_typeid = '7' order by type_name". The inner join
		/// drops types whose addedby has no portal_user row. A null search throws inside the try
		/// and returns -1.
		/// </summary>
		public int getitems(string str_search, out DataSet obj_dataset)
        {
            string sqlcmd = ""; string link = ""; string columns;
            int err = -1;
            obj_dataset = null;            
            try
            {

                contenttype one = new contenttype();
                one.db = obj_db;
                one.loggedinuser = obj_user;
                columns = one.selectedcolumns;
                one.Dispose();

                if (str_search != "")
                {
                    // Only quotes are escaped; % and _ in the search text still act as LIKE
                    // wildcards.
                    link = " where (type_name like N'%" + str_search.Replace("'", "''") + "%')";
                                       
                }

                sqlcmd = "Select " + columns + " " +
                    "from " +
                    obj_db.configdb + "kb_contenttypes kb_contenttypes " + obj_db.nolock +
                    " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid = kb_contenttypes.addedby " +
                    link;

                if (str_contentid != "" && str_contentid!=null)
                {
                    if (link != "")
                        sqlcmd += " and kb_contenttypes.content_typeid = '" + str_contentid.Replace("'", "''") + "'";
                    else
                        sqlcmd += " Where kb_contenttypes.content_typeid = '" + str_contentid.Replace("'", "''") + "'";
                }

                sqlcmd += " order by type_name";
                err = obj_db.GetDataSet(sqlcmd, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.contenttypelist.getitems", sqlcmd);
                err = -1;
            }
            return err;
        }

		
		/// <summary>
		/// Appends the content types linked to one object, in the same way the search-based
		/// getitems builds contenttype objects from rows.
		/// </summary>
		public int  getrepositoryitems(string str_objectid, string str_objecttype)
        {
			DataSet			obj_searchds=null;
			DataRow			obj_row;
			contenttype		kast_item;
			int				int_rslt=-1;


			try
			{
				
				 int_rslt=getrepositoryitems(str_objectid,str_objecttype,out obj_searchds );
				if(int_rslt!=0){return int_rslt;}
                if (obj_searchds.Tables[0].Rows.Count > 0)
				{
                    for (int i = 0; i < obj_searchds.Tables[0].Rows.Count; i++)
					{
						kast_item=new contenttype();
						obj_row = obj_searchds.Tables[0].Rows[i];
						kast_item.db = obj_db;
						kast_item.loggedinuser = obj_user;
                        kast_item.datarow(ref obj_searchds, ref obj_row);
						this.Add(kast_item);
						obj_row=null;
						kast_item=null;						
					}					
				}
				if(obj_searchds!=null){obj_searchds.Dispose();}obj_searchds=null;
				int_rslt=0;
			}
			catch(Exception ex)
			{
                obj_db.logerror(ex, "Fendetec.DMS.contenttypelist.getrepositoryitems", ""); int_rslt = -1;
			}
			finally
			{
                if (obj_searchds != null) { obj_searchds.Dispose(); } obj_searchds = null; kast_item = null;
			}

			return int_rslt;
        }

        /// <summary>
        /// Chooses the repository link table for "2001" and the data link table otherwise, then
        /// joins the catalogue and portal_user on added_by. Links whose content type or adding user
        /// has no row are left out. Results are ordered by type name.
        /// </summary>
        public int getrepositoryitems(string str_objectid, string str_objecttype, out DataSet obj_dataset)
        {
            string sqlcmd = ""; string columns;
            int err = -1;
            obj_dataset = null;

            try
            {

                contenttype one = new contenttype();
                one.db = obj_db;
                one.loggedinuser = obj_user;
                columns = one.selectedcolumns;
                one.Dispose();

                if (str_objecttype == "2001")
                {
                    sqlcmd = "select " + columns + " " + 
                         "from " +  obj_db.configdb + "kb_rep_contenttype kb_rep_contenttype " + obj_db.nolock +
                          " inner join " + obj_db.configdb + "kb_contenttypes kb_contenttypes " + obj_db.nolock + " on kb_rep_contenttype.content_typeid = kb_contenttypes.content_typeid" +
                          " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid = kb_rep_contenttype.added_by" +
                          " where object_id='" + sqlvalue(str_objectid) + "' and object_typeid='" + sqlvalue(str_objecttype)+"'" +
                           " order by kb_contenttypes.type_name";

                }
                else
                {

                    sqlcmd = "select " + columns + " " + 
                         "from " + obj_db.datadb + "kb_ref_contenttype kb_ref_contenttype " + obj_db.nolock +
                         " inner join " + obj_db.configdb + "kb_contenttypes kb_contenttypes " + obj_db.nolock + " on kb_ref_contenttype.content_typeid = kb_contenttypes.content_typeid" +
                         " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid = kb_ref_contenttype.added_by" +
                         " where object_id='" + sqlvalue(str_objectid) + "' and object_typeid='" + sqlvalue(str_objecttype)+"'" +
                          " order by kb_contenttypes.type_name";
                   
                }
                err = obj_db.GetDataSet(sqlcmd, out obj_dataset);
            }
            catch (Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.DMS.contenttypelist.getrepositoryitems", "");
                err = -1;
            }
            return err;
        }



        /// <summary>
        /// Returns the linked rows as XML produced by obj_db.getdataset_itemxml. When there are no
        /// rows, str_xml stays empty and the status is still 0.
        /// </summary>
        public int getrepositoryitems(string str_objectid, string str_objecttype,out string str_xml)
        {
            str_xml = "";
            DataSet obj_ds = null;
            int int_rslt = -1;



            try
            {


                int_rslt = getrepositoryitems(str_objectid, str_objecttype, out obj_ds);
                if (int_rslt != 0) { return int_rslt; }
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
                obj_db.logerror(ex, "Fendetec.DMS.contenttypelist.getrepositoryitems", "");
                int_rslt = -1;
            }
            finally
            {
                if (obj_ds != null) { obj_ds.Dispose(); }
                obj_ds = null;
            }
            return int_rslt;
        }

		/// <summary>
		/// Removes items from last to first so the indexes still to be visited stay valid. The
		/// items are only detached, not disposed.
		/// </summary>
		void disposechilds()
		{
			if(List.Count>0)
			{
				
				for(int i=List.Count-1;i>=0;i--)
				{
					
				  
					List.Remove(List[i]);
				}
				
			}

		}

        ~contenttypelist()
        {
            Dispose(false);
        }

	}
}
