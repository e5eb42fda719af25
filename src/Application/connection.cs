/*
 * Represents one stored connection definition: a row of appl_conn_master joined with its creator
 * in portal_user and its provider in appl_conn_providers, held in a private DataSet and exposed
 * through read-only properties that read the first row of the first table. The caller sets db, and
 * loggedinuser where needed, before calling load, loadbyname or datarow. edit, delete and export
 * then act on that loaded row, and return norecords if nothing was loaded. SQL text is built by
 * concatenation, with single quotes doubled and rows scoped by obj_db.tenantid and accesstype. The
 * public methods return integer status codes that callers treat as success when 0, and they log
 * exceptions through obj_db instead of throwing. export and import move a definition as an
 * Object/Connection XML fragment.
 */
using System;
using System.Web;
using System.Xml;
using System.Data.SqlClient;
using System.Data;
using Fendetec.Util;
using Fendetec.Global;
using Fendetec.Security;

namespace Fendetec.Application
{
      /// <summary>
      /// Disposable holder of one loaded row; the finalizer path releases nothing, so callers
      /// should call Dispose to release the DataSet.
      /// </summary>
      public class connection:IDisposable,IFendetecObject
	  {
           #region Private Variables
          /// <summary>
          /// Database gateway that supplies the database prefixes, lock hints, tenant id, query and
          /// execute calls, and error logging used by every method. Nothing in this class creates
          /// it, so it must be assigned through db first.
          /// </summary>
          private karomidb obj_db;
          /// <summary>
          /// Logged-in user. add takes the new key seed and the creator key from it, and dsnstring
          /// passes it to placeholder when formatting a tagged DSN.
          /// </summary>
          private user obj_user;
          /// <summary>
          /// Holds the loaded row, filled by load, loadbyname or datarow. Each property reads
          /// Tables[0].Rows[0] at a fixed index, so the position of each column in selectedcolumns
          /// decides what every property returns.
          /// </summary>
          private DataSet obj_dataset;
          /// <summary>
          /// Set only on explicit disposal, so a second Dispose call does nothing.
          /// </summary>
          private bool IsDisposed;
           #endregion
         #region constructor
          /// <summary>
          /// No state is set here; db and loggedinuser are assigned through the properties
          /// afterwards.
          /// </summary>
          public connection()
          {
             
          }
          #endregion

        #region public Property
          public karomidb db { 
                     get {return obj_db;}
                     set {obj_db=value;}
          }
          public user loggedinuser { 
                     get {return obj_user;}
                     set {obj_user=value;}
          }
         #endregion

        #region internal functions
              /// <summary>
              /// Fills this object from a row that was already fetched, without running a query.
              /// Clone copies only the schema of the parent DataSet, and ImportRow then copies the
              /// row's values into the first table. The parent's first table must therefore have
              /// the selectedcolumns layout for the properties to read the right values.
              /// </summary>
              internal void datarow(ref  DataSet obj_parentdataset,ref DataRow obj_row)
              {
                    obj_dataset=obj_parentdataset.Clone();
                    obj_dataset.Tables[0].ImportRow(obj_row);
              }
        #endregion

        #region public Properties

              /// <summary>
              /// True only when a load has produced a DataSet whose first table holds at least one
              /// row. Every other property checks it first, so an unloaded object yields null, 0 or
              /// an empty string instead of throwing. A DataSet with no tables would still throw at
              /// Tables[0].
              /// </summary>
              public bool ifexists
              {
                            get
                            {
                                 if (obj_dataset!=null && obj_dataset.Tables[0].Rows.Count > 0)
                                 {
                                    return true;
                                 }
                                 else
                                 {
                                    return false;
                                 }
                            }
              }
              /// <summary>
              /// Column 0 of selectedcolumns, cm.conn_id. edit, delete and export use it to target
              /// the stored row.
              /// </summary>
              public string id
              {
                  get
                  {
                        if (ifexists)
                        {
                              return (obj_dataset.Tables[0].Rows[0][0].ToString());
                        }
                        else
                        {
                              return null;
                        }
                  }
              }

              /// <summary>
              /// Column 1, cm.conn_name.
              /// </summary>
              public string name
              {
                   get
                   {
                       if (ifexists)
                       {
                             return (obj_dataset.Tables[0].Rows[0][1].ToString());
                       }
                       else
                       {
                             return null;
                       }
                   }
              }
              /// <summary>
              /// Column 2, cm.dsnstring. Unlike the other string properties, it returns an empty
              /// string rather than null when nothing is loaded.
              /// </summary>
              public string dsnstring
              {
                  get
                  {
                        string str_dsn="";
                        if (ifexists)
                        {
                              str_dsn=obj_dataset.Tables[0].Rows[0][2].ToString();
                              // For a tagged connection the stored text goes through
                              // placeholder.formatsql with the current user and db, so the value
                              // read depends on loggedinuser and differs from the stored text. For
                              // that reason import reads the raw column when it must store the row
                              // again.
                              if (istag==1)
                              {
                                   placeholder obj_placeholder=new placeholder();
                                   obj_placeholder.loggedinuser=obj_user;
                                   obj_placeholder.db=obj_db;
                                   obj_placeholder.formatsql(str_dsn,out str_dsn);
                                   obj_placeholder.Dispose();
                              }
                        }
                        return str_dsn;
                  }
              }
              /// <summary>
              /// Column 3, cm.provider, the key that joins to appl_conn_providers.provider_key.
              /// </summary>
              public string provider
              {
                   get
                   {
                        if (ifexists)
                        {
                              return (obj_dataset.Tables[0].Rows[0][3].ToString());
                        }
                        else
                        {
                              return null;
                        }
                   }
              }
              /// <summary>
              /// Column 6, cm.created_Date, aliased created_date in the query.
              /// </summary>
              public string createddate
              {
                   get
                   {
                        if (ifexists)
                        {
                              return (obj_dataset.Tables[0].Rows[0][6].ToString());
                        }
                        else
                        {
                              return null;
                        }
                   }
              }
              /// <summary>
              /// Column 5, cm.created_by, the creator's key. Column 4, the creator's last name from
              /// portal_user, is selected but no property reads it.
              /// </summary>
              public string createdby
              {
                   get
                   {
                        if (ifexists)
                        {
                              return (obj_dataset.Tables[0].Rows[0][5].ToString());
                        }
                        else
                        {
                              return null;
                        }
                   }
              }
              /// <summary>
              /// Column 7 comes from appl_conn_providers.date_format, so it belongs to the provider
              /// and is shared by every connection using that provider.
              /// </summary>
              public string dateformat
              {
                   get
                   {
                        if (ifexists)
                        {
                              return (obj_dataset.Tables[0].Rows[0][7].ToString());
                        }
                        else
                        {
                              return null;
                        }
                   }
              }
              /// <summary>
              /// Column 8, parsed through its string form. A database NULL becomes an empty string,
              /// which Convert.ToInt32 rejects with a FormatException. An unloaded object returns
              /// 0, so dsnstring then skips formatting.
              /// </summary>
              public int  istag
              {
                   get
                   {
                        if (ifexists)
                        {
                              return (Convert.ToInt32(obj_dataset.Tables[0].Rows[0][8].ToString()));
                        }
                        else
                        {
                              return 0;
                        }
                   }
              }
              /// <summary>
              /// Column 9, parsed the same way as istag.
              /// </summary>
              public int isdefault
              {
                   get
                   {
                        if (ifexists)
                        {
                              return (Convert.ToInt32(obj_dataset.Tables[0].Rows[0][9].ToString()));
                        }
                        else
                        {
                              return 0;
                        }
                   }
              }

             
              /// <summary>
              /// Column list shared by load, loadbyname and connectionlist.getitems. Each property
              /// above reads its column by its position here, so inserting or reordering a column
              /// shifts every property. The trailing space lets load append "from" directly. The
              /// aliases cm, portal_user and appl_conn_providers must be defined by the query that
              /// uses the list.
              /// </summary>
              public string selectedcolumns
              {
                   get
                   {
                        string str_columns="cm.conn_id," +
                                    "cm.conn_name," +
                                    "cm.dsnstring," +
                                    "cm.provider," +
                                    "portal_user.user_lastname," +
                                    "cm.created_by," +
                                    "cm.created_Date created_date," +
                                    "appl_conn_providers.date_format,"+
                                    "cm.istag,"+
                                    "cm.isdefault ";
                        return str_columns;
                   }
              }
         #endregion

        #region public Functions

              /// <summary>
              /// this function is used to load object properties
              /// </summary>
              /// <param name="str_connid"></param>
              /// <returns></returns>
              public int  load(string str_connid)
              {
                    string str_sql="";
                    // Stays -1 if an exception occurs before GetDataSet returns.
                    int int_ret=-1;
               
                    try
                    {
                              // A row qualifies only if it is visible to this tenant: either the
                              // tenant's own row with accesstype me, or any tenant's row with
                              // accesstype all, permissiongroup or 0. The id and access tests sit
                              // in the ON clause of an inner join, where they filter rows the same
                              // way a WHERE would. A connection whose creator or provider row is
                              // missing is not found. Single quotes in the id are doubled because
                              // it is placed inside a quoted literal.
                              str_sql="Select "+ selectedcolumns
                                        +"from " + obj_db.configdb + "appl_conn_master cm " + obj_db.nolock
                                        +" inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid = cm.created_by "
                                        +"and cm.conn_id='" 
                                        +str_connid.Replace("'","''") 
                                        +"' and ((cm.tenant_id='"+obj_db.tenantid+"' and cm.accesstype="+Convert.ToInt32(connectionaccesstype.me)+") or cm.accesstype in (" 
                                        + Convert.ToInt32(connectionaccesstype.all) +"," 
                                        + Convert.ToInt32(connectionaccesstype.permissiongroup) 
                                        + ",0) ) inner join  " + obj_db.defaultdb + "appl_conn_providers " + obj_db.nolock + " on  appl_conn_providers.provider_key=cm.provider";

                            // The status from GetDataSet becomes the return value. A query that
                            // matches nothing can still succeed, so callers tell "no row" apart
                            // through ifexists, as import does.
                            int_ret=obj_db.GetDataSet(str_sql,out obj_dataset);
                           
                    }
                    catch (Exception ex)
                    {
                    obj_db.logerror(ex, "Fendetec.Application.connection.load", str_sql);
                    }
                   
                    return int_ret;
              }

              /// <summary>
              /// this function is used to load object properties by connection name
              /// </summary>
              /// <param name="str_connectionname"></param>
              /// <returns></returns>
              public int  loadbyname(string str_connectionname)
              {
                    string str_sql="";
                    int  int_ret=-1;
                    
                    try
                    {
                              // Same query as load, but matched on conn_name. If several visible
                              // rows shared a name, the properties would read only the first row
                              // returned.
                              str_sql="Select "+ selectedcolumns
                                        +" from " + obj_db.configdb + "appl_conn_master cm " + obj_db.nolock
                                        +" inner join " + obj_db.sessiondb + "portal_user portal_user " + obj_db.nolock + " on portal_user.user_kid = cm.created_by "
                                        +"and cm.conn_name='" 
                                        +str_connectionname.Replace("'","''")
                                        +"' and ((cm.tenant_id='" + obj_db.tenantid + "' and cm.accesstype=" + Convert.ToInt32(connectionaccesstype.me) +") or cm.accesstype in (" 
                                        + Convert.ToInt32(connectionaccesstype.all) +"," 
                                        + Convert.ToInt32(connectionaccesstype.permissiongroup) 
                                        + ",0) ) inner join  " + obj_db.defaultdb + "appl_conn_providers " + obj_db.nolock + " on  appl_conn_providers.provider_key=cm.provider";

                            int_ret=obj_db.GetDataSet(str_sql,out obj_dataset);
                            if (int_ret!=0)
                            {
                                 return int_ret;
                            }
                    }
                    catch (Exception ex)
                    {
                    obj_db.logerror(ex, "Fendetec.Application.connection.loadbyname", str_sql);
                    }
                   
                  return int_ret;
              }


              /// <summary>
              /// This function is to get Connection List Id
              /// </summary>
              /// <param name="str_conname"></param>
              /// <returns></returns>
              public string getconnectionid(string str_conname)
              {
                    string str_connid="";
                    string str_sql="";
                   
                    try
                    {
                    // Uses the same visibility rule as load but without the joins. So a connection
                    // whose creator or provider row is missing still yields an id here, even
                    // though load would find nothing for it.
                    str_sql="Select conn_id from " + obj_db.configdb + "appl_conn_master " + obj_db.nolock + " where conn_name='" 
                             + str_conname.Replace("'","''") 
                             +"' and ((tenant_id='" + obj_db.tenantid + "' and accesstype=" + Convert.ToInt32(connectionaccesstype.me) +") or accesstype in (" + Convert.ToInt32(connectionaccesstype.all) +"," 
                             + Convert.ToInt32(connectionaccesstype.permissiongroup) + ",0) )";
                    // Reads column 0 of the first row. The status code is not checked, so callers
                    // receive only the string.
                    obj_db.GetSingleValue(str_sql, 0, out str_connid);
                    }
                    catch(Exception ex)
                    {
                        obj_db.logerror(ex, "Fendetec.Application.connection.getconnectionid", str_sql);
                    }
                   
                    return str_connid;
                
              }

             
              /// <summary>
              /// This function is used to ADD a new connection
              /// </summary>
              /// <param name="str_connname"></param>
              /// <param name="str_dsn"></param>
              /// <param name="str_provider"></param>
              /// <returns></returns>
              public  int add(string str_connname,string str_dsn,string str_provider)
              {
                    string str_connid="";
                    string str_crby="";
                    int int_ret=-1;
                    
                    try
                    {
                    // The new key comes from glbfunctions.getuniquenumber seeded with the user's
                    // key, and the same user is recorded as creator. If loggedinuser is not set,
                    // the resulting exception is logged and -1 is returned.
                    str_connid=glbfunctions.getuniquenumber(obj_user.user_kid);
                    str_crby=obj_user.user_kid;
                    int_ret=addconnection(str_connid,str_connname,str_dsn,str_provider,str_crby);
                    }
                    catch(Exception ex)
                    {
                        obj_db.logerror(ex, "Fendetec.Application.connection.add", "");
                    }
                    return int_ret;
              }



              /// <summary>
              /// Internal function to add a new connection
              /// </summary>
              /// <param name="str_connid"></param>
              /// <param name="str_connname"></param>
              /// <param name="str_dsn"></param>
              /// <param name="str_provider"></param>
              /// <param name="str_crby"></param>
              /// <returns></returns>
              private  int addconnection(string str_connid,string str_connname,string str_dsn,string str_provider,string str_crby)
              {
                    // Shared by add, connxmltodb and the rollback in import, so it takes an
                    // explicit id and creator instead of generating them.
                    string str_ret="";
                    string str_sql="";
                    int int_ret=-1;
                   
                    try
                    {
                            // The name is checked with limit 30 and the DSN with limit 200, before
                            // any query runs. A failing name returns invalidparam and a failing
                            // DSN returns invalidvalue. The provider is not checked.
                            if (!glbfunctions.ValidateParameter(str_connname,true,true,true,30))
                            {
                                  return (int)glbsqlerrorcode.invalidparam;
                            }
                            else if (!glbfunctions.ValidateParameter(str_dsn,true,true,true,200))
                            {
                                  return (int)glbsqlerrorcode.invalidvalue;
                            }
                            // Uniqueness is counted over every row of appl_conn_master, with no
                            // tenant or access filter. A name already used by any tenant therefore
                            // gives dupkey.
                            str_sql="select count(*) from " + obj_db.configdb + "appl_conn_master " + obj_db.nolock + " where conn_name ='" 
                                        + str_connname.Replace("'","''") + "'";
                            int_ret=obj_db.GetSingleValue(str_sql, 0,out str_ret);
                            // If the count query fails, its status is returned and no insert is
                            // attempted.
                            if (int_ret==0)
                            {
                                  if(Convert.ToInt32(str_ret)==0)
                                  {
                                      // The row is stamped with getdate() and the current
                                      // tenantid. istag, isdefault and accesstype are not listed,
                                      // so they take whatever the table supplies for omitted
                                      // columns.
                                      str_sql= "Insert into " + obj_db.configdb + "appl_conn_master " + obj_db.rowlock + " (conn_id,conn_name,dsnstring,provider,created_date,created_by,tenant_id) values ('" 
                                        + str_connid.Replace("'","''") + "','" 
                                        + str_connname.Replace("'","''") + "','" 
                                        + str_dsn.Replace("'","''") + "','" 
                                        + str_provider.Replace("'","''") + "',getdate(),'"
                                        + str_crby.Replace("'","''") + "','" + obj_db.tenantid + "')";
                                      int_ret=obj_db.Execute(str_sql);
                                  }
                                  else
                                  {
                                        int_ret=(int)glbsqlerrorcode.dupkey;
                                  }
                            }
                     }
                     catch(Exception ex)
                     {
                           
                         obj_db.logerror(ex, "Fendetec.Application.connection.addconnection", str_sql);
                     
                     }
                     return int_ret;
              }

              /// <summary>
              /// This function is used to edit connection definition
              /// </summary>
              /// <param name="str_connname"></param>
              /// <param name="str_dsn"></param>
              /// <param name="str_provider"></param>
              /// <returns></returns>
              public  int edit(string str_connname,string str_dsn,string str_provider)
              {
                    int int_ret=-1;
                    string str_temp="";
                    string str_sql="";
                   
                    try
                    {
                    // Requires a row loaded through load, loadbyname or datarow. The row's id, not
                    // the name passed in, selects what is updated.
                    if (!ifexists)
                    {
                          return (int)glbsqlerrorcode.norecords;
                    }
                    if (!glbfunctions.ValidateParameter(str_connname,true,true,true,30))
                    {
                          return (int)glbsqlerrorcode.invalidparam; 
                    }
                    else if (!glbfunctions.ValidateParameter(str_dsn,true,true,true,200))
                    {
                          return (int)glbsqlerrorcode.invalidvalue; 
                    } 
                    // Counts other rows that already carry the new name, excluding this row by id,
                    // so keeping the current name is not treated as a duplicate. Like
                    // addconnection, this count spans all tenants. If the count fails, its status
                    // is returned.
                    int_ret=obj_db.GetSingleValue("Select count(*) from " + obj_db.configdb + "appl_conn_master " + obj_db.nolock 
                    +" where conn_name ='" + str_connname.Replace("'","''") + "' and conn_id <> '" + this.id.Replace("'","''") + "'"
                    , 0,out str_temp);
                    if (int_ret==0)
                    {
                    // A tagged connection (istag 1) is refused with invalidvalue, even after the
                    // name and DSN have passed validation.
                    if(istag!=1)
                    {
                    if(Convert.ToInt32(str_temp)==0)
                    {
                    // The update is limited to this tenant's row. A connection seen through a
                    // shared accesstype but owned by another tenant is matched by no row, and the
                    // Execute status is returned either way.
                    str_sql= "Update " + obj_db.configdb + "appl_conn_master "
                             + obj_db.rowlock 
                             + " set conn_name = '" + str_connname.Replace("'","''") + "'"
                             + ",dsnstring = '" + str_dsn.Replace("'","''") + "',provider = '" + str_provider.Replace("'","''") + "'"
                             + " where conn_id = '" + this.id.Replace("'","''") + "' and tenant_id='" + obj_db.tenantid + "'";
                    // The loaded DataSet is not refreshed, so the properties keep showing the old
                    // values until the next load.
                    int_ret=obj_db.Execute(str_sql);
                    }
                    else
                    {
                    int_ret=(int)glbsqlerrorcode.dupkey;
                    }
                    }
                    else
                    {
                    int_ret=(int)glbsqlerrorcode.invalidvalue; 
                    }
                    }
                    }
                     catch(Exception ex)
                     {
                           
                         obj_db.logerror(ex, "Fendetec.Application.connection.edit", str_sql);
                     
                     }
                    
                    return int_ret;
              }

              /// <summary>
              /// This function is used to delete connection definition
              /// </summary>
              /// <returns></returns>
              public  int delete()
              {
                    string str_sql="";
                    int int_ret=-1;
                   
                    try
                    {
                    if (!ifexists)
                    {
                          return (int)glbsqlerrorcode.norecords;
                    }
                   
                    // Scoped to this tenant, like edit. The DataSet is not cleared, so ifexists
                    // stays true afterwards, and import relies on that to restore the old
                    // definition.
                    str_sql="delete from " + obj_db.configdb + "appl_conn_master " + obj_db.rowlock 
                    +" where conn_id ='" + this.id.Replace("'","''") + "' and tenant_id='" + obj_db.tenantid + "'";
                    int_ret=obj_db.Execute(str_sql);
                    }
                    catch(Exception ex)
                    {
                             
                     obj_db.logerror(ex, "Fendetec.Application.connection.delete", str_sql);
                        
                    }
                    return int_ret;
              }
              
             
             /// <summary>
             /// function to export connection
             /// </summary>
             /// <param name="str_xml"></param>
             /// <returns></returns>
             public int  export(out string  str_xml)
             {
                    str_xml="";
                    // Starts at 0, so the success path needs no assignment.
                    int int_ret=0;
                   
                    try
                    {
                    if (!ifexists)
                    {
                          return (int)glbsqlerrorcode.norecords;
                    }
                    // Builds an Object element carrying the id and the numeric
                    // objecttype.connection as type. It wraps a Connection element whose
                    // attributes are the name, dsnstring, provider, createdby and createddate
                    // properties, each passed through glbfunctions.encodexml. Because the
                    // dsnstring property is used, a tagged connection exports its formatted DSN.
                    str_xml="<Object id=\"" + glbfunctions.encodexml(this.id) + "\" type=\"" + glbfunctions.encodexml(Convert.ToInt32(objecttype.connection).ToString()) + "\" >";
                    str_xml+="<Connection name=\"" + glbfunctions.encodexml(name) + "\" dsnstring=\"" + glbfunctions.encodexml(dsnstring) + "\" provider=\"" + glbfunctions.encodexml(provider);
                    str_xml+="\" createdby=\"" + glbfunctions.encodexml(createdby) + "\" createddate=\"" + glbfunctions.encodexml(createddate) + "\" ></Connection>";
                    str_xml+="</Object>";
                     
                    }
                    catch(Exception ex)
                    {
                            
                      obj_db.logerror(ex, "Fendetec.Application.connection.export", "");
                     
                    }
                    return int_ret;
             }

             /// <summary>
             /// function to import connection
             /// </summary>
             /// <param name="str_xml"></param>
             /// <returns></returns>
             public int import(string str_xml)
             {
                    int int_ret=-1;
                    XmlDocument obj_xmldoc;
                    XmlNode obj_xmlnode=null;
                    string str_connid="";
                  
                    try
                    {
                    obj_xmldoc = new XmlDocument();
                    // With no resolver, LoadXml does not fetch external DTDs or entities
                    // referenced by the document.
                    obj_xmldoc.XmlResolver = null;
                    obj_xmldoc.LoadXml(str_xml);
                    // The id attribute of the first Object element anywhere in the document
                    // decides which existing row is replaced. The Connection element is read later
                    // by connxmltodb.
                    obj_xmlnode=obj_xmldoc.SelectSingleNode("//Object");
                    xmlutil.getattribute(null,obj_xmlnode,"id", out str_connid);
                    // load applies the tenant and access filters. An id that is not visible to
                    // this tenant therefore counts as absent, and the import goes straight to the
                    // insert.
                    int_ret=load(str_connid);
                    if (int_ret!=0)
                    {
                          return int_ret;
                    }
                    else
                    {
                            // An existing row is deleted first so addconnection can insert again
                            // under the same id. If the delete fails, import stops and returns
                            // that status.
                            if (ifexists)
                             {
                                int_ret=delete();
                                if (int_ret!=0)
                                 {
                                    return int_ret;
                                 }
                             }
                            // Inserts using the id from the XML together with the name, DSN,
                            // provider and creator given in it.
                            int_ret=connxmltodb(str_connid,obj_xmldoc);
                            // If the insert fails, the old definition is added back from the
                            // DataSet still held in memory, since delete left it in place. The raw
                            // column 2 is used instead of dsnstring so that a tagged DSN is stored
                            // unformatted. The re-add gets a new created date, and its result is
                            // not checked, so import still returns the failure code from
                            // connxmltodb.
                            if (int_ret!=0 && ifexists)
                            {
                                addconnection(this.id,name,obj_dataset.Tables[0].Rows[0][2].ToString(),provider,createdby);
                            }
                     }
                    obj_xmldoc=null;
                    obj_xmlnode=null;
                    }
                    catch(Exception ex)
                    {
                             
                    obj_db.logerror(ex, "Fendetec.Application.connection.import", "");
                      
                    }
                    finally
                    {
                             obj_xmldoc=null;
                             obj_xmlnode=null;

                    }
                    return int_ret;

             }

             /// <summary>
             /// CONNECTION XMLTODB
             /// </summary>
             /// <param name="str_connectionid"></param>
             /// <param name="obj_xmldoc"></param>
             /// <returns></returns>
             private int connxmltodb(string str_connectionid,XmlDocument obj_xmldoc)
             {
                    int int_ret=-1;
                    XmlNode obj_xmlnode=null;
                    string str_connname="";
                    string str_dsnstring="";
                    string str_provider="";
                    string str_createdby="";
                   
                    try
                    {

                        // Reads the name, dsnstring, provider and createdby attributes of the
                        // first Connection element below an Object. The exported createddate is
                        // not read, because addconnection stamps the current date.
                        obj_xmlnode=obj_xmldoc.SelectSingleNode("//Object//Connection");
                        xmlutil.getattribute(null,obj_xmlnode,"name",out str_connname);
                        xmlutil.getattribute(null,obj_xmlnode,"dsnstring",out str_dsnstring);
                        xmlutil.getattribute(null,obj_xmlnode,"provider",out str_provider);
                        xmlutil.getattribute(null,obj_xmlnode,"createdby",out str_createdby);
                        // The creator is taken from the XML rather than from loggedinuser.
                        int_ret=addconnection(str_connectionid,str_connname,str_dsnstring,str_provider,str_createdby);
                        obj_xmlnode=null;
                    }
                    catch(Exception ex)
                    {
                        obj_db.logerror(ex, "Fendetec.Application.connection.connxmltodb", "");
                   
                    }
                    finally
                    {
                         obj_xmlnode=null;
                    }
                    return int_ret;

             }
             #endregion


        #region destructor

             /// <summary>
             /// Only the disposedStatus true path does any work: it drops the user and db
             /// references and disposes the DataSet. The finalizer's Dispose(false) therefore does
             /// nothing. After disposal every property reports "not loaded", and any method that
             /// reaches obj_db throws on the null reference, including inside its own catch block.
             /// </summary>
             protected virtual void Dispose(bool disposedStatus)
             {
               if (!IsDisposed)
               {
                if (disposedStatus)
                 {
                       obj_user=null;
                       obj_db=null;
                       if (obj_dataset!=null)
                       {
                            obj_dataset.Dispose();
                       }
                      obj_dataset=null;
                      IsDisposed=true;
                 }
               }
             }
             public void  Dispose()
             {
               Dispose(true);
               // The finalizer would have no work left, so it is skipped.
               GC.SuppressFinalize(this);
             }
             ~connection()
             {
               Dispose(false);
             }
           #endregion

        }

}
