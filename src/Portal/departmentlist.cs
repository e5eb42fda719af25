using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Portal
{
	/// <summary>
	/// A typed collection of department objects for the current tenant. db and loggedinuser are
	/// handed to every department that getitems creates, so set them first.
	/// </summary>
	public class departmentlist:CollectionBase,IDisposable
	{
		#region private/public variables 
		private karomidb obj_db;
		private user obj_user;
		bool IsDisposed=false;
		#endregion
		#region properties
		public karomidb db
		{
			get
			{
				return this.obj_db;
			}
			set
			{
				this.obj_db=value;
			}
		}

		public user loggedinuser
		{
			get
			{
				return this.obj_user;
			}
			set
			{
				this.obj_user=value;
			}
		}
		#endregion

        /// <summary>
        /// This method adds the department value to the collection
        /// </summary>
        /// <param name="item">department value to be appended to collections</param>
        /// <returns>returns the index of the appended collection</returns>
		public int Add(department item)
		{
			return List.Add(item);
		}

        /// <summary>
        /// This method removes the specified item
        /// </summary>
        /// <param name="item">department item to be removed from collection</param>
		public void Remove(department item)
		{
			List.Remove(item);
		}
        /// <summary>
        /// This method checks whether the specified item is present in the collection
        /// </summary>
        /// <param name="item">department item to be checked </param>
        /// <returns>true if the item is contained else false</returns>
		public bool Contains(department item)
		{
			return List.Contains(item);
		}
        /// <summary>
        /// This method gets the index of the specified department node
        /// </summary>
        /// <param name="item">department item whose index is to be fetched</param>
        /// <returns>the index of the specified item in the collection</returns>
		public int IndexOf(department item)
		{
			return List.IndexOf(item);
		}
        /// <summary>
        /// This method is used to copy the items present in the specified collection to the mentioned array from index onwards
        /// </summary>
        /// <param name="array">destination array to which the items needs to be copied to</param>
        /// <param name="index">starting position from which items needs to be written from collection in the array</param>
		public void CopyTo(department[] array, int index) 
		{
			List.CopyTo(array,index);
		}
        /// <summary>
        /// native method to access each department item through indexer elements
        /// </summary>
        /// <param name="index">the position of department item whose value needs to be fetched</param>
        /// <returns>the department item at the specified position</returns>
		public department this[int index]
		{
			get{return (department)List[index];}
			set{List[index]=value;}
		}

        /// <summary>
        /// native method to access all the items within the collection
        /// </summary>
        /// <returns>the collection object</returns>
        public System.Collections.ICollection items
        {
            get
            {
                return List;
            }
            
        }
                
        #region class

        /// <summary>
        /// The is a class constructor of the departmentlist class
        /// </summary>
        public departmentlist()
        {}

        /// <summary>
        /// This function retrieves all the departments whose name matches the search string
        /// </summary>
        /// <param name="str_search">search string for the items to be retrieved</param>
        /// <returns>success/error status</returns>
		public int getitems(string str_search)
		{
			// Appends to the list without clearing it, so a second call adds the same departments
			// again. Each item gets its own copy of its row, so the dataset can be disposed once
			// the loop ends.
			DataSet obj_dataset=null;
			DataRow obj_datarow;
			department obj_department;
			int int_status=-1;

			try
			{
				int_status=this.getitems(str_search,out obj_dataset);
				if(int_status!=0)
				{
					return int_status;
				}
				if(obj_dataset != null)
				{
					if(obj_dataset.Tables[0].Rows.Count>0)
					{
						for (int i=0;i<obj_dataset.Tables[0].Rows.Count;i++)
						{
							obj_datarow =obj_dataset.Tables[0].Rows[i];
							obj_department=new department();
							obj_department.db=obj_db;
							obj_department.loggedinuser =obj_user;
							// datarow copies the row, so the item does not depend on obj_dataset
							// after this call.
							obj_department.datarow(ref obj_dataset,ref obj_datarow);

							this.Add(obj_department);
							obj_department=null;
							obj_datarow=null;
						}
					}
					obj_dataset.Dispose();
				}
				obj_dataset=null;
				return int_status;
			}
			catch(Exception err)
			{
				obj_db.logerror(err,"Fendetec.Tenant.departmentlist.getitems","");
				return int_status;
			}
			finally
			{
				// The dataset is still set here only when an exception skipped the dispose above.
				if(obj_dataset !=null)
				{
					obj_dataset.Dispose();
				}
				obj_dataset=null;
			}
		}
        
        /// <summary>
        /// function to get list of department objects
        /// </summary>
        /// <param name="str_search">search string</param>
        /// <param name="obj_dataset">dataset is returned </param>
        /// <returns>staus of operation</returns>
        public int getitems(string str_search,out DataSet obj_dataset)
        {
            obj_dataset =null;
            string str_sql="";
            int int_status=-1;

            try
            {

                // A temporary department is created only to reuse selectedcolumns, which keeps the
                // column order that department reads by position.
                department obj_department=new department();
                obj_department.db=obj_db;

                str_sql="select "+obj_department.selectedcolumns+" from " +obj_db.datadb+"portal_department portal_department " +obj_db.nolock
                    +" where tenant_id='"+obj_db.tenantid+"' ";
				obj_department.Dispose();
                obj_department=null;

                // An empty search returns every department of the tenant, ordered by name. A
                // search matches anywhere in the name, so ales finds Sales and Wholesales. Only
                // quotes are escaped, so % and _ in the search text act as LIKE wildcards.
                if (str_search!="")
                {
                    str_sql=str_sql +" and portal_department.department_name like '%"+str_search.Replace("'","''")+"%'";
                }
                str_sql+=" order by portal_department.department_name asc  ";

                int_status=obj_db.GetDataSet(str_sql,out obj_dataset);
            }
            catch(Exception err)
            {

                obj_db.logerror(err,"Fendetec.Portal.departmentlist.getitems",str_sql);
            }

            return int_status;

        }
        #endregion
        #region functions
        private void disposechilds()
		{
			if(List.Count>0)
			{
				// Removing from the end keeps the remaining indexes valid while the list shrinks.
				for(int i=List.Count-1;i>=0;i--)
				{
                    List.Remove(List[i]);
				}
			}
		}
		#endregion
		#region overriding dispose function
        		protected virtual void Dispose(bool disposedStatus) 
        {
			if(!this.IsDisposed)
			{
				if(disposedStatus)
				{
					this.disposechilds();
					this.obj_user =null;
					this.obj_db =null;
					this.IsDisposed=true;
				}
			}
		}
		
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

        ~departmentlist()
        {
            Dispose(false);
        }

		#endregion
	}
}
