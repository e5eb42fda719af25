/*
 * Wraps one dashboard record from the database in read-only typed properties. Either load runs a
 * SQL query that fills a private DataSet and then fetches localized tag values through a global
 * tag object, or datarow copies a single row from a parent DataSet. Every field getter reads a
 * fixed column position in the first row of the first table, so those positions must follow the
 * column order in selectedcolumns. db and loggedinuser must be set before load, name, hasaccess or
 * getdashboardversion is used. Dispose releases the tag object and dataset and clears every
 * reference.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Runtime;
using System.Security.Principal;
using System.Security.Permissions;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Application
{
      /// <summary>
      /// Holds no connection of its own; all database work goes through the karomidb instance
      /// assigned to db.
      /// </summary>
      public class clientdashboard : Fendetec.Global.IFendetecObject,IDisposable
      {
  //Data members
          private karomidb obj_db;
          private user obj_user;
          /// <summary>
          /// Filled by load or datarow; getters only ever read row 0 of table 0, so any further
          /// rows a query returns are ignored.
          /// </summary>
          private DataSet obj_dataset;
          /// <summary>
          /// Stays null until loadassociated creates it; after that it is reused and never
          /// recreated.
          /// </summary>
          private Fendetec.Global.clientglobaltag obj_globaltag;

  /// <summary>
  /// Set only in the managed branch of Dispose(bool), which stops a second Dispose call from
  /// running the cleanup again.
  /// </summary>
  bool IsDisposed=false;

  public clientdashboard()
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

      //Do not store this dataset
      internal void datarow(ref System.Data.DataSet obj_parentdataset,ref DataRow obj_row)
      {
          // Clone copies the schema but no rows, so after ImportRow the dataset holds exactly the
          // given row, and the getters read their columns by position from it.
          obj_dataset = obj_parentdataset.Clone();
          obj_dataset.Tables[0].ImportRow(obj_row);
      }

      /// <summary>
      /// Returns 0 when the tag object already exists, the result of clientglobaltag.load when it
      /// builds one, or -1 if anything throws.
      /// </summary>
      private int loadassociated()
      {
          int i_errorcode = 0;
          try
          {
              if (obj_globaltag == null)
              {
                  obj_globaltag = new Fendetec.Global.clientglobaltag();
                  obj_globaltag.db = obj_db;
                  obj_globaltag.loggedinuser = obj_user;
                  // id reads column 1 of the current row, so this must run after obj_dataset holds
                  // a row; otherwise objectid is null.
                  obj_globaltag.objectid = id;
                  obj_globaltag.objecttype = "2112";
                  i_errorcode = obj_globaltag.load();
              }
          }
          catch (Exception ex)
          {
              obj_db.logerror(ex, "Fendetec.Application.clientsearch.loadassociated", "");
              i_errorcode = -1;
          }
          return i_errorcode;
      }
//Properties
      public bool ifexists
      {
            get
            {
                // Every getter depends on this check, so with no dataset or an empty table they
                // return null for strings and 0 for numbers.
                if(obj_dataset != null && obj_dataset.Tables[0].Rows.Count > 0)
                {
                   return true;
                }
                else
                {
                   return false;
                }

            }
      }
      public string itemid
      {
            get
            {
                 if(ifexists)
                 {
                      return obj_dataset.Tables[0].Rows[0][0].ToString();
                 }
                 else
                 {
                      return null;
                 }
            }
      }
      public string id
      {
            get
            {
                 if(ifexists)
                 {
                      return obj_dataset.Tables[0].Rows[0][1].ToString();
                 }
                 else
                 {
                      return null;
                 }
            }
      }
      public string name
      {
            get
            {
                if (ifexists)
                {
                    if (obj_globaltag == null)
                    {
                        // The error code from loadassociated is ignored here, and getvalue is
                        // called on whatever tag object exists afterwards.
                        loadassociated();
                    }

                    // Looks up a localized name for the user's locale; if the tag returns null or
                    // "", the stored dashboard_name in column 2 is used instead.
                    string tmpvar = obj_globaltag.getvalue(obj_user.localeid.ToString(), "DASHBOARD_NAME");
                    if (tmpvar == "" || tmpvar == null)
                    {
                        tmpvar = obj_dataset.Tables[0].Rows[0][2].ToString();   
                    } 

                    return tmpvar;
                }
                else
                {
                    return null;
                }
            }
      }
     public string createdbyid
     {
            get
            {
                 if(ifexists)
                 {
                      return obj_dataset.Tables[0].Rows[0][3].ToString();
                 }
                 else
                 {
                      return null;
                 }
            }
     }
     public string createdbyname
     {
            get
            {
                 if(ifexists)
                 {
                      // In rows filled by load, column 4 is the constant '' aliased user_lastname,
                      // so this returns "" there.
                      return obj_dataset.Tables[0].Rows[0][4].ToString();
                 }
                 else
                 {
                      return null;
                 }
            }
     }
     public string createdbydate
     {
            get
            {
                 if(ifexists)
                 {
                      return obj_dataset.Tables[0].Rows[0][5].ToString();
                 }
                 else
                 {
                      return null;
                 }
            }
     }
     public string relationshipid
     {
            get
            {
                 if(ifexists)
                 {
                      return obj_dataset.Tables[0].Rows[0][6].ToString();
                 }
                 else
                 {
                      return null;
                 }
            }
     }
     public int dashboardtype
     {
            get
            {
                int i_temp = 0;
                 if(ifexists)
                 {
                      // TryParse sets i_temp to 0 when parsing fails, so an empty or non-numeric
                      // cell gives the same 0 as a missing row.
                      int.TryParse(obj_dataset.Tables[0].Rows[0][7].ToString(), out  i_temp);
                      return i_temp;
                 }
                 else
                 {
                      return i_temp;
                 }
            }
     }
     public int iscustom
     {
            get
            {
                int i_temp = 0;
                if(ifexists)
                 {
                     int.TryParse(obj_dataset.Tables[0].Rows[0][8].ToString(), out i_temp);
                      return i_temp;
                 }
                 else
                 {
                     return i_temp;
                 }
            }
     }
     public string customurl
     {
            get
            {
                 if(ifexists)
                 {
                      return obj_dataset.Tables[0].Rows[0][9].ToString();
                 }
                 else
                 {
                      return null;
                 }
            }
     }
     public int openin
     {
            get
            {
                int i_temp = 0;
                if(ifexists)
                 {
                     int.TryParse(obj_dataset.Tables[0].Rows[0][10].ToString(), out  i_temp);
                      return i_temp;
                 }
                 else
                 {
                      return i_temp;
                 }
            }
     }
     public string xml
     {
            get
            {
                 if(ifexists)
                 {
                      return obj_dataset.Tables[0].Rows[0][11].ToString();
                 }
                 else
                 {
                      return null;
                 }
            }
     }
     public string objecttype
     {
            get
            {
                 if(ifexists)
                 {
                      return obj_dataset.Tables[0].Rows[0][12].ToString();
                 }
                 else
                 {
                      return null;
                 }
            }
     }
     public int defaultcount
     {
            get
            {
                int i_temp = 0;
                if(ifexists)
                 {
                     int.TryParse(obj_dataset.Tables[0].Rows[0][13].ToString(), out  i_temp);
                      return i_temp;
                 }
                 else
                 {
                      return i_temp;
                 }
            }
     }
    public int accesstype
     {
            get
            {
                int i_temp = 0;
                if (ifexists)
                {
                    // TryParse already writes 0 on failure, so this branch leaves i_temp
                    // unchanged; both paths give 0 for unparsable text.
                    if (!int.TryParse(obj_dataset.Tables[0].Rows[0][14].ToString(), out i_temp))
                    {
                         i_temp = 0;
                    }
                    return i_temp;
                }
                else
                {
                      return i_temp;
                }
            }
     }

    public string tenantid
    {
        get
        {
            if (ifexists)
            {
                return obj_dataset.Tables[0].Rows[0][15].ToString();
            }
            else
            {
                return null;
            }
        }
    }

    public string dashlocaleid
    {
        get
        {
            if (ifexists)
            {
                return obj_dataset.Tables[0].Rows[0][16].ToString();
            }
            else
            {
                return null;
            }
        }
    }
      public string selectedcolumns
      {
          get
          {

              // The order here sets the indexes 0 to 16 used by the getters (item_id is 0,
              // dashboard_id is 1, and so on up to dash_localedid at 16); inserting or reordering
              // a column shifts every getter after it.
              return "appl_dashboard_master.item_id,appl_dashboard_master.dashboard_id,appl_dashboard_master.dashboard_name,appl_dashboard_master.created_by,'' as " + "user_lastname" + ",appl_dashboard_master.created_date,appl_dashboard_master.relationship_id,appl_dashboard_master.dashboard_type,appl_dashboard_master.iscustom,appl_dashboard_master.cust_url,appl_dashboard_master.openin,appl_dashboard_master.dashboard_xml,appl_dashboard_master.object_type,appl_dashboard_master.default_count,appl_dashboard_master.access_type,appl_dashboard_master.tenant_id,appl_dashboard_master.dash_localedid";
          }
      }


      public int load(string str_dashboardid)
      {
          string str_sqlquery = "";
          int i_errorcode = -1;
          try
          {
              // Single quotes in the id are doubled and null becomes "", so O'Brien becomes
              // 'O''Brien'. The inner join drops a dashboard whose created_by has no portal_user
              // row, and ifexists is then false.
              str_sqlquery = "select " + selectedcolumns
              + " from " + obj_db.configdb + "appl_dashboard_master appl_dashboard_master "
+ obj_db.nolock + "inner join " + obj_db.sessiondb + "portal_user portal_user" + obj_db.nolock + "on portal_user.user_kid = appl_dashboard_master.created_by and appl_dashboard_master.dashboard_id = '" + (str_dashboardid ?? "").Replace("'", "''") + "'";
              // The code treats 0 as success; tags load only then. Because loadassociated skips an
              // existing tag object, loading a second id on the same instance keeps the first
              // dashboard's tags.
              i_errorcode = obj_db.GetDataSet(str_sqlquery, out obj_dataset);
              if (i_errorcode == 0)
              {
                  i_errorcode = loadassociated();
              }
          }
          catch (Exception ex)
          {
              // The exception is logged, not rethrown; the method then returns i_errorcode, which
              // is still -1 if the exception was thrown before GetDataSet returned.
              obj_db.logerror(ex, "Fendetec.Application.dashboard.load", str_sqlquery);
          }
          return i_errorcode;
      }

      public int getdashboardversion(out string str_versionid)
      {
          str_versionid = "";
          string str_sqlquery = "";
          int i_errorcode = -1;
          try
          {
              // With no row loaded this returns 2509 without querying, and str_versionid stays "".
              if (!ifexists)
              {
                  return 2509;
              }
              // Matches link_data against the dashboard id from column 1 and uses the same object
              // type, 2112, as loadassociated.
              str_sqlquery = "select version_id from " + obj_db.configdb + "appl_link_data " + obj_db.nolock + " where link_data='" + (id ?? "").Replace("'", "''") + "' and object_type='2112'";
              // The single value is read from column 0 of the result; its error code becomes the
              // method's return value.
              i_errorcode = obj_db.GetSingleValue(str_sqlquery, 0, out str_versionid);
          }
          catch (Exception ex)
          {
              obj_db.logerror(ex, "Fendetec.Application.dashboard.getdashboardversion", str_sqlquery);
          }
          return i_errorcode;
      }
      /// <summary>
      /// Builds and runs a fresh rights query on every read; nothing is cached, so repeated reads
      /// hit the database each time.
      /// </summary>
      public bool hasaccess
      {
    	  get
    	  {
              bool b_value=false;
              string str_sqlquery = "";
              // The helper object is only needed to build the SQL text and is disposed as soon as
              // securitysql returns.
              usermodules obj_usermodules = new usermodules();
              obj_usermodules.loggedinuser = obj_user;
              obj_usermodules.db = obj_db;
              // This function appends allowed values lists to the where clause specified.
              obj_usermodules.securitysql(obj_user.user_kid,"appl_dashboard_rights","dashboard_id",obj_db.datadb,"user_group_id","user_type", "appl_dashboard_rights.dashboard_id='" + (id ?? "").Replace("'", "''") + "'", out str_sqlquery);
          
              obj_usermodules.Dispose();

              // This local shadows the field of the same name, so the access check never replaces
              // the loaded dashboard row.
              DataSet obj_dataset = null;
              // The return code is discarded, so any query failure that leaves the dataset null
              // reads as no access.
              obj_db.GetDataSet(str_sqlquery, out obj_dataset);//No db err messages
              if (!(obj_dataset == null))
              {
                  // Access is granted when the rights query returns at least one row.
                  if (obj_dataset.Tables[0].Rows.Count > 0)
                  {
                      b_value=true;
                  }
                  obj_dataset.Dispose();
              }
              obj_dataset = null;
              return b_value;
          }
      }
    #region "IDisposable Members"

    public void Dispose()
    {
        // Suppressing finalization keeps the finalizer from calling Dispose(false) after an
        // explicit Dispose.
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    // Dispose(bool disposing) executes in two distinct scenarios.
    // If disposing equals true, the method has been called directly
    // or indirectly by a user's code. Managed and unmanaged resources
    // can be disposed.
    // If disposing equals false, the method has been called by the
    // runtime from inside the finalizer and you should not reference
    // other objects. Only unmanaged resources can be disposed.
    protected virtual void Dispose(bool disposedStatus)
    {
        // Check to see if Dispose has already been called.
        if (!this.IsDisposed)
        {

            // If disposing equals true, dispose all managed
            // and unmanaged resources.
            if (disposedStatus)
            {
                // Dispose managed resources.
                if (obj_globaltag != null)
                {
                    // Cleanup happens only on the explicit Dispose path; Dispose(false) from the
                    // finalizer does nothing, because this class holds no unmanaged resources of
                    // its own.
                    obj_globaltag.Dispose();
                }
                obj_globaltag = null;

                if (obj_dataset != null)
                {
                    obj_dataset.Dispose();
                }
                obj_dataset = null;
                // With the dataset and references cleared, ifexists returns false and all getters
                // return null or 0 after disposal.
                obj_user = null;
                obj_db = null;
                IsDisposed = true;
            }

           
        }
    }

    // Use C# destructor syntax for finalization code.
    // This destructor will run only if the Dispose method
    // does not get called.
    // It gives your base class the opportunity to finalize.
    // Do not provide destructors in types derived from this class.
    ~clientdashboard()      
    {
        // Do not re-create Dispose clean-up code here.
        // Calling Dispose(false) is optimal in terms of
        // readability and maintainability.
        Dispose(false);
    }
    #endregion

}
}
