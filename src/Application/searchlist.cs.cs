/*
 * Holds a typed list of search objects and fills it by building SQL against
 * portal_sys_search_master joined to appl_link_data. Callers set db, loggedinuser and the
 * write-only moduleid, versionid and objectid filters first, because the query methods read those
 * fields. Every new search item gets the same db and user, and datarow fills it from one result
 * row. The dataset overloads only run the query, while the single-argument overloads also add one
 * item per row. Dispose empties the list and drops the db and user references.
 */
using System;
using System.Collections;
using System.Data;

namespace Fendetec.Application
{
	/// <summary>
	/// Derives from CollectionBase, so each typed member forwards to the inner List; the indexer's
	/// cast assumes only search items were stored.
	/// </summary>
	public class searchlist: System.Collections.CollectionBase
	{
		/// <summary>
		/// Filter values from the write-only properties below. An empty moduleid or objectid adds
		/// no clause in getcondition, while versionid is handled by each query method on its own.
		/// </summary>
		private string str_moduleid="";
		private string str_versionid="";
		private string str_objectid="";
		/// <summary>
		/// Set only by Dispose(true), so later Dispose calls return at once.
		/// </summary>
		private bool IsDisposed = false;

        /// <summary>
        /// Used for every query here and handed to each search item this list creates, so it must
        /// be set before any getitems or getauthorisedsearch call.
        /// </summary>
        private Fendetec.Util.karomidb obj_db;
		public Fendetec.Util.karomidb db
		{
			get{return obj_db;}
			set{obj_db=value;}
		}
		private Fendetec.Security.user obj_user;
		public Fendetec.Security.user loggedinuser
		{
			get{return obj_user;}
			set{obj_user=value;}
		}

		public string versionid { set{ str_versionid=value;}}
		public string moduleid { set{ str_moduleid=value;}}
		public string objectid { set{ str_objectid=value;}}

		public searchlist()
		{
		}

		public int Add(search item)
		{
			return List.Add(item);
		}

		public void Remove(search item)
		{
			List.Remove(item);
		}

		public bool Contains(search item)
		{
			return List.Contains(item);
		}

		public int IndexOf(search item)
		{
			return List.IndexOf(item);
		}

		public void CopyTo(search[] array, int index)
		{
			List.CopyTo(array,index);
		}

        public search this[int index]
        {
            get
            {
                return ((search)List[index]);
            }
            set
            {
                List[index] = value;
            }
        }
        
        /// <summary>
        /// Returns the inner List itself, so callers see later changes to this collection.
        /// </summary>
        public System.Collections.ICollection items
        {
            get { return (List); }
        }

        /// <summary>
        /// The argument goes on as the text filter, matched against searchname with LIKE. The
        /// object filter still comes from the objectid property, because this parameter shadows
        /// that field only inside this method. Returns 0 whatever the query returned.
        /// </summary>
        public int getitems(string str_objectid)
        {
            DataSet ds_user = null;

            //load searches built under a version
            getitems(str_objectid, out ds_user);

            //add each search to the list
            if (ds_user.Tables[0].Rows.Count > 0)
            {
                for (int int_temp = 0; int_temp < ds_user.Tables[0].Rows.Count; int_temp++)
                {
                    DataRow dr = ds_user.Tables[0].Rows[int_temp];

                    search obj_item=new search();
                    obj_item.db=obj_db;
                    obj_item.loggedinuser = obj_user;
                    
                    obj_item.datarow(ref ds_user,ref dr);
                    Add(obj_item);

                    dr=null;
                    obj_item=null;
                }             
            }

            // The null check guards only Dispose; the null assignment runs in any case.
            if(ds_user!=null) ds_user.Dispose();ds_user = null;            
            return 0;
        }

        /// <summary>
        /// Rows owned by the current tenant with access_type 1 always match. Rows with access_type
        /// 2 match for any tenant, and access_type 3 is added unless tenanttype is 5. For tenant id
        /// T1 and tenanttype 4 the text is ((portal_sys_search_master.tenant_id='T1' and
        /// access_type=1) or access_type in (2,3) ).
        /// </summary>
        private string gettenantcondition()
        {
            string str_condition="";
            if (obj_db.tenanttype == 5)
            {
                str_condition = "((portal_sys_search_master.tenant_id='" + obj_db.tenantid + "' and access_type=1) or access_type=2)";
            }
            else
            {
                str_condition = "((portal_sys_search_master.tenant_id='" + obj_db.tenantid + "' and access_type=1) or access_type in (2,3) )";
            }
            return str_condition;
        }

		/// <summary>
		/// Joins one clause with and for each non-empty argument, doubling single quotes in each
		/// value. Module M1 with text ab and no object id gives the objecttype subquery for M1 and
		/// searchname like N'%ab%'. With all three empty it returns an empty string, and callers
		/// then add no where.
		/// </summary>
		private string getcondition(string str_moduleid, string str_text, string str_objectid)
		{
			string condition="";
			string str_operator="";
			if(str_moduleid!="" && str_moduleid!=null)
			{
                condition = " portal_sys_search_master.objecttype in (select object_type from " + obj_db.defaultdb + "portal_objectmaster where module_id='" + str_moduleid.Replace("'", "''") + "')";
                str_operator = " and ";
			}

			if(str_text!="" && str_text!=null)
			{
                condition = condition + str_operator + " portal_sys_search_master.searchname like N'%" + str_text.Replace("'", "''") + "%'";
                str_operator = " and ";
			}

			if(str_objectid!="" && str_objectid!=null)
			{
                condition = condition + str_operator + " portal_sys_search_master.item_id = '" + str_objectid.Replace("'", "''") + "'";
			}
			return condition;
		}
		/// <summary>
		/// Joins each search to its appl_link_data row for the set version and puts the tenant
		/// condition inside the on clause. It then appends getcondition's where clause and sorts by
		/// searchname. A null version id is treated as empty. Errors are logged and rethrown, and
		/// the return value is GetDataSet's code.
		/// </summary>
		public  int getitems(string str_srch, out DataSet obj_dataset)
		{
			string str_sql ;
			int int_retval;
			string condition="";
			int_retval=-1;
			// Created only to read selectedcolumns, so this query returns the column set defined
			// by the search class; it is disposed as soon as the select text is built.
			search obj_search=new search();
			obj_search.db=obj_db;
			obj_search.loggedinuser=obj_user;
			try
			{
				condition=getcondition(str_moduleid,str_srch,str_objectid);

                str_sql="select " + obj_search.selectedcolumns + " from " + obj_db.configdb + "portal_sys_search_master " + "portal_sys_search_master " + obj_db.nolock +
					    "inner join " + obj_db.configdb + "appl_link_data appl_link_data " + obj_db.nolock +
					    "on appl_link_data.version_id = '" + (str_versionid ?? "").Replace("'", "''") + "' " +
					    " and portal_sys_search_master.search_id=appl_link_data.link_data and " + gettenantcondition();
				   obj_search.Dispose();obj_search=null;

				if(condition!="")
				{
					str_sql = str_sql + " where " + condition;
				}

				str_sql = str_sql + " order by portal_sys_search_master.searchname asc ";
				int_retval=obj_db.GetDataSet(str_sql,out obj_dataset);
			}
			catch(Exception e)
			{
                Fendetec.Util.errorlogger.logerror(e);
                throw;
            }
			return int_retval;
		}

        /// <summary>
        /// Takes ids from the first column of obj_ds, doubling inner quotes, so a and b'c become
        /// 'a' , 'b''c'. It selects those searches under fixed aliases with objecttype '2104' and
        /// mode 0, adding the creator's last name from portal_user. The inner join drops searches
        /// whose createdby has no user row. With no input rows it returns -1 and a null dataset.
        /// </summary>
        public int getobjects(ref DataSet obj_ds, out DataSet obj_searchds)
        { 
            obj_searchds = null;
			int functionreturnvalue=-1;
			string str_sql="";
			string id="";
			if(obj_ds.Tables[0].Rows.Count>0)
			{
				for(int i=0;i<System.Convert.ToInt32(obj_ds.Tables[0].Rows.Count);i++)
				{
					if(i==0)
					{
						id="'" + obj_ds.Tables[0].Rows[i][0].ToString().Replace("'", "''") + "'";
					}
					else
					{
						id=id + " , '" + obj_ds.Tables[0].Rows[i][0].ToString().Replace("'", "''") + "'";
					}
				}
			}

			if(obj_ds.Tables[0].Rows.Count>0)
			{
                str_sql = "select portal_sys_search_master.search_id \"primaryid\",portal_sys_search_master.search_id \"objectid\",portal_sys_search_master.searchname \"objectname\",portal_sys_search_master.searchname \"displayname\",portal_user.user_lastname \"createdby\",portal_sys_search_master.createddate  \"createddate\",0 \"mode\",0 \"module_linked\",'2104' \"objecttype\"   from " + obj_db.configdb + "portal_sys_search_master portal_sys_search_master " + obj_db.nolock +
                    " inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + 
                    " on portal_sys_search_master.search_id in (" + id + ") and " +
                    " portal_user.user_kid = portal_sys_search_master.createdby ";
				functionreturnvalue=obj_db.GetDataSet(str_sql,out obj_searchds);			
			}
			else
			{
				functionreturnvalue=-1;
			}
			return functionreturnvalue;
        }

        /// <summary>
        /// Runs the dataset overload and adds one search per row, as getitems does. Exceptions are
        /// logged and not rethrown, and the query's return code is passed back.
        /// </summary>
        public int getauthorisedsearch(string str_userid)
        {
            DataSet ds_user = null;
            DataRow dr=null;
            search obj_item = null;

            int int_retval = -1;
            try
            {
                //load searches linked to the version
                int_retval = getauthorisedsearch(str_userid,out ds_user);               
                if (ds_user != null)
                {
                    if (ds_user.Tables[0].Rows.Count > 0)
                    {
                        //add each search to the list
                        for (int int_temp = 0; int_temp < ds_user.Tables[0].Rows.Count; int_temp++)
                        {
                            dr = ds_user.Tables[0].Rows[int_temp];

                            obj_item = new search();
                            obj_item.db = obj_db;
                            obj_item.loggedinuser = obj_user;
                            obj_item.datarow(ref ds_user, ref dr);

                            Add(obj_item);
                            obj_item = null;
                            dr = null;

                        }
                    }
                    ds_user.Dispose();
                };
                ds_user = null;
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Applcation.searchlist.getauthorisedsearch", "");
            }
            finally
            {
                if (ds_user != null) ds_user.Dispose();
                ds_user = null;
                dr = null;
            }
            return int_retval;
        }

        /// <summary>
        /// The version filter is added only when versionid is set, and no tenant condition applies,
        /// so with no version every linked search row is returned. Errors are logged with the SQL
        /// text and swallowed. obj_dataset starts null and the result stays -1 when the query never
        /// ran.
        /// </summary>
        public int getauthorisedsearch(string str_userid, out DataSet obj_dataset)
        {
            obj_dataset = null;
            string str_sql = "";
            string condition = "";
            string str_versioncondition = "";
            int int_retval = -1;
            try
            {
                condition = getcondition(str_moduleid,"",str_objectid);
                if (str_versionid != null && str_versionid != "") str_versioncondition = " appl_link_data.version_id = '" + str_versionid.Replace("'", "''") + "' and ";
                search obj_search = new search();
                obj_search.db = obj_db;
                str_sql = " select " + obj_search.selectedcolumns + " from " + obj_db.configdb + "portal_sys_search_master portal_sys_search_master " + obj_db.nolock +
                                        " inner join " + obj_db.configdb + "appl_link_data appl_link_data " + obj_db.nolock +
                                        " on " + str_versioncondition + " portal_sys_search_master.search_id=appl_link_data.link_data";
                              
                obj_search.Dispose();obj_search=null;

                if (condition != "")
                {
                    str_sql = str_sql + " where " + condition;
                }

                str_sql = str_sql + " order by portal_sys_search_master.searchname";
                int_retval = obj_db.GetDataSet(str_sql, out obj_dataset);
            }
            catch (System.Exception ex)
            {
                obj_db.logerror(ex, "Fendetec.Application.searchlist.getauthorisedsearch(string,out DataSet)", str_sql);
            }
            return int_retval;
        }

		#region __destructors__

        /// <summary>
        /// Removes items from the last index down, so each remaining index stays valid; the items
        /// are removed, not disposed.
        /// </summary>
        private void disposechilds()
        {
            if (List.Count > 0)
            {
                for (int int_temp = List.Count - 1; int_temp >= 0; int_temp--)
                {
                    List.Remove(List[int_temp]);
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only a true argument clears anything, so the finalizer's call does nothing, and
        /// IsDisposed turns repeated Dispose calls into no-ops.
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

        ~searchlist()
        {
            Dispose(false);
        }
        #endregion
	}
}
