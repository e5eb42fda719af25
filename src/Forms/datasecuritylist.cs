/*
 * Loads the security rules of one form version into this collection of datasecurity items. The
 * caller sets db, loggedinuser and formversionid first; getitemsbyitemid(string) then calls its
 * DataSet overload to run the query and turns each returned row into a datasecurity item that
 * shares this list's db and user. Disposing the list removes its items and drops its references to
 * the database and the user.
 */
using System;
using System.Data;
namespace Fendetec.Forms{
	/// <summary>
	/// Summary description for datasecuritylist.
	/// </summary>
	public class datasecuritylist:System.Collections.CollectionBase,IDisposable
	{
		Fendetec.Util.karomidb obj_db=null;
		Fendetec.Security.user obj_user= null;
		public  Fendetec.Util.karomidb db 
		{
			get {return obj_db;}
			set{obj_db =value;} 
		}
		/// <summary>
		///  logged in user
		/// </summary>
		public  Fendetec.Security.user loggedinuser 
		{
			get {return obj_user;}
			set{obj_user =value;} 
		}
		#region "getlistbyses"
		/// <summary>
		/// sets the form versionid used to filter the items collection
		///</summary> 
        public string formversionid
        {
            set { str_formversionid = value; }
        }
		/// <summary>
		/// sets the security id
		///</summary> 
        public string securityid
        {
            set { str_securityid = value; }
        }

		//get the items 
		public  int Add(datasecurity item)
		{
			return List.Add(item);
		}
		public  void Remove(datasecurity item)
		{
			List.Remove(item);
		}
		public  bool Contains(datasecurity item)
		{
			return List.Contains(item);
		}
		public  int IndexOf(datasecurity item)
		{
			return List.IndexOf(item);
		}
		public  void CopyTo(datasecurity[] array,int index)
		{
			List.CopyTo(array,index);
		}
		public datasecurity this[int index]
		{
			get{return (datasecurity) List[index];}
			set{List[index]=value;}
		}
        public System.Collections.ICollection items { get { return List; } }

        /// <summary>
        /// Starts empty, so if formversionid is never set, the query matches rules whose
        /// form_version_id is an empty string.
        /// </summary>
        private string str_formversionid = "";
        private string str_securityid = "";
        public datasecuritylist()
		{
		}
		public int getitemsbyitemid(string str_search)
		{
			DataSet obj_datasetitem;
			getitemsbyitemid("",out obj_datasetitem);	
			// The DataSet overload returns a null dataset when the query throws, so this check
			// also covers the failure case; the method still returns 0.
			if (obj_datasetitem!=null && obj_datasetitem.Tables[0].Rows.Count>0)
			{
				System.Data.DataRow obj_row;
				datasecurity obj_item;
				
				for (int intctr=0;intctr<obj_datasetitem.Tables[0].Rows.Count;intctr++)
				{
					obj_row=obj_datasetitem.Tables[0].Rows[intctr];
					obj_item=new datasecurity();
					obj_item.db=obj_db;
					obj_item.loggedinuser =obj_user;
					// datarow clones the schema and imports only this row, so each item owns a
					// one-row dataset and is unaffected when the shared dataset is disposed below.
					obj_item.datarow(ref obj_datasetitem,ref obj_row);                                               
					this.Add(obj_item);
					obj_item=null;
					obj_row=null;
				}
			}
		if (obj_datasetitem!=null){obj_datasetitem.Dispose();} obj_datasetitem=null;
		return 0;
		}
		public int getitemsbyitemid(string str_search,out DataSet obj_dataset)
		{
			string str_sql=string.Empty;
			int ret=-1;
			obj_dataset=null;
			try
			{
				datasecurity obj_temp=new datasecurity();
				obj_temp.db=obj_db;
				obj_temp.loggedinuser =obj_user;
				// Uses the selectedcolumns order, which puts created_by at index 7 so the item's
				// creator getter works. The inner join with portal_user leaves out rules whose
				// creator has no portal_user row.
				str_sql="select distinct " + obj_temp.selectedcolumns + " from " + obj_db.datadb + "form_data_secmaster form_data_secmaster " + obj_db.nolock +"," + obj_db.sessiondb+ "portal_user portal_user " + obj_db.nolock + 
						" where  form_data_secmaster.form_version_id='" + (str_formversionid ?? "").Replace("'","''") + "' and form_data_secmaster.tenant_id='" + obj_db.tenantid + "' and  portal_user.user_kid=form_data_secmaster.created_by";
				obj_temp.Dispose() ;obj_temp=null;
				str_sql=str_sql + " order by form_data_secmaster.security_name asc  ";
				ret=obj_db.GetDataSet(str_sql,out obj_dataset); 
			}
			catch(System.Exception e)
			{
				 // Errors are only logged, not rethrown, so the caller gets ret -1 and a null
				 // dataset.
				 obj_db.logerror(e,"Fendetec.Application.reportlist.getitemsbyitemid",str_sql);
			}
			return ret;
		}
		#endregion
		#region "IDisposable Members"
		private void disposechilds()
		{
			if (List.Count>0)
			{
				// Walks backwards so that each removal does not shift the positions still to be
				// visited.
				for (int intctr=List.Count-1;intctr>=0;intctr--)
				{
					List.Remove(List[intctr]);
				}
			}
		}
		protected virtual void Dispose(bool disposedStatus)
		{ 
			if (!IsDisposed)
			{
				if (disposedStatus)
				{
					//clean up the children
					disposechilds();
					obj_user=null;
					obj_db=null;
					IsDisposed=true; 
				}
			}
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		~datasecuritylist()
		{
			Dispose(false);
		}
		private bool IsDisposed;
		#endregion
	}
}
